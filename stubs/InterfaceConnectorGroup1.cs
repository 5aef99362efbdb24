// Stand-in for the node framework's TelteRo.Fusion.Interface.ConnectorGroup1, which can't be had:
// only the members that the node, the start and the tests call.
using System;
using TelteRo.Fusion.Interface.Base;

namespace TelteRo.Fusion.Interface.ConnectorGroup1
{
    /// <summary>
    /// One log message.
    /// </summary>
    public class cIConnectorLogClientConsumerExternal_OutputLogMessage_Request
    {
        public eLogLevel m_eLogLevel;
        public string m_sText;

        public cIConnectorLogClientConsumerExternal_OutputLogMessage_Request(
            eLogLevel logLevel, string text)
        {
            m_eLogLevel = logLevel;
            m_sText = text;
        }
    }

    public interface IConnectorLogManagerConsumerInternal
    {
    }

    public interface IConnectorLogClientProducerExternal
    {
        /// <summary>
        /// The next message waiting, or null when none waits.
        /// </summary>
        cIConnectorLogClientConsumerExternal_OutputLogMessage_Request ReceiveLogMessage(
            TimeSpan timeout);
    }

    public interface IConnectorLogClientConsumerExternal
    {
        void OutputLogMessage(
            cIConnectorLogClientConsumerExternal_OutputLogMessage_Request request);
    }
}
