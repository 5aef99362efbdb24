// Stand-in for the log-client nodes on the far end of the LogClientFile/Console/Msmq/Smtp/Remoting
// connectors, which can't be had: one connector whose far end is itself.
using System;
using System.Collections.Generic;
using TelteRo.Fusion.Interface.Base;
using TelteRo.Fusion.Interface.ConnectorGroup1;
using TelteRo.Nodes.Managers1;
using cRequest =
    TelteRo.Fusion.Interface.ConnectorGroup1.cIConnectorLogClientConsumerExternal_OutputLogMessage_Request;

namespace TelteRo.Fusion.Connector.LogClient
{
    public class cLogClientConnector :
        IConnectorBase,
        IConnectorLogClientProducerExternal,
        IConnectorLogClientConsumerExternal
    {
        #region Members
        public string m_sConnectorType;

        // Handed out in order by ReceiveLogMessage
        public Queue<cRequest> m_queueWaiting = new Queue<cRequest>();

        // Sent here through OutputLogMessage, in order
        public List<cRequest> m_listSent = new List<cRequest>();
        #endregion

        #region Public
        public cLogClientConnector(string connectorType)
        {
            m_sConnectorType = connectorType;
        }

        /// <summary>
        /// The host's side: a new log client attached to the node as that connector type.
        /// </summary>
        public static cLogClientConnector Attach(cNodeItem nodeItem, string connectorType)
        {
            cLogClientConnector connector = new cLogClientConnector(connectorType);
            nodeItem.AttachConnector(connectorType, connector);
            return connector;
        }

        public object GetRemoteConnector()
        {
            return this;
        }

        public cRequest ReceiveLogMessage(TimeSpan timeout)
        {
            return m_queueWaiting.Count > 0 ? m_queueWaiting.Dequeue() : null;
        }

        public void OutputLogMessage(cRequest request)
        {
            m_listSent.Add(request);
            Console.WriteLine(m_sConnectorType + ": " + request.m_sText);
        }
        #endregion
    }
}
