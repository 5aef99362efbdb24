/*
 * Declares one method through which callers post a log output request for later dispatch.
 */
using TelteRo.Fusion.Interface.ConnectorGroup1;

namespace TelteRo.Fusion.Node.LogDispatcher
{
    public interface ILogMemoryQueue
    {
        void PostLogMessage(
            cIConnectorLogClientConsumerExternal_OutputLogMessage_Request request);
    }
}
