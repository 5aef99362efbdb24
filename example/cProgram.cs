using System;
using TelteRo.Fusion.Connector.LogClient;
using TelteRo.Fusion.Interface.Base;
using TelteRo.Nodes.Managers1;
using cRequest =
    TelteRo.Fusion.Interface.ConnectorGroup1.cIConnectorLogClientConsumerExternal_OutputLogMessage_Request;

namespace TelteRo.Fusion.Node.LogDispatcher.Example
{
    // The start: does the host's part for one cNodeLogDispatcher through the stand-ins in stubs/
    public static class cProgram
    {
        public static void Main(string[] args)
        {
            cNodeLogDispatcher node = new cNodeLogDispatcher();
            node.InitNodeConstructor(null);

            // Print the node type it registered
            cStateNodeType nodeType = node.GetNodeType();
            Console.WriteLine("Node type: " + nodeType.m_sUNodeTypeName + " (" +
                nodeType.m_sShortName + "): " + nodeType.m_sLongName);
            Console.WriteLine("  IsVirtual " + nodeType.m_bIsVirtual + ", instances " +
                nodeType.m_nNumInstanceMin + " to " + nodeType.m_nNumInstanceMax + ", Version " +
                nodeType.m_dictCustomProperties["Version"] + ", connector types " +
                string.Join(", ", nodeType.m_listSupportedConnectorTypes));

            // The console log client holds one message for each line of standard input
            cNodeItem nodeItem = node.GetNodeItem();
            cLogClientConnector consumer = cLogClientConnector.Attach(nodeItem,
                "TelteRo.Fusion.Connector.LogClientConsole.Consumer");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                consumer.m_queueWaiting.Enqueue(new cRequest(eLogLevel.Info, line));
            }
            cLogClientConnector.Attach(nodeItem, "TelteRo.Fusion.Connector.LogClientConsole.Producer");
            cLogClientConnector.Attach(nodeItem, "TelteRo.Fusion.Connector.LogClientFile.Producer");

            // Post each argument in process
            foreach (string arg in args)
            {
                ((ILogMemoryQueue)node).PostLogMessage(new cRequest(eLogLevel.Info, arg));
            }

            // Run passes until the node asks to exit or no message waits at the consumer
            nodeItem.RequestStateStatus(eStateStatus.Running);
            bool bNeedToExit;
            do
            {
                bNeedToExit = node.RunningNode();
            }
            while (!bNeedToExit && consumer.m_queueWaiting.Count > 0);
            nodeItem.RequestStateStatus(eStateStatus.Stopped);
        }
    }
}
