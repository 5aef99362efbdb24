// Stand-in for the node framework's base class (TelteRo.Fusion.Node.Base.Level10), which can't be
// had: only the members that the node, the start and the tests call.
using System;
using TelteRo.Fusion.Interface.Base;
using TelteRo.Nodes.Managers1;

namespace TelteRo.Fusion.Node.Base.Level10
{
    public class cHelperConnector
    {
        /// <summary>
        /// Records the connector type on that node type.
        /// </summary>
        public void AddSupportedConnectorType(IStateNodeType nodeType, string connectorType)
        {
            ((cStateNodeType)nodeType).m_listSupportedConnectorTypes.Add(connectorType);
        }
    }

    public class cNodeBaseLevel10
    {
        #region Members
        protected cNodeItem m_iNodeItem = new cNodeItem();
        protected cNodeItem m_iNodeBase;
        protected cHelperConnector m_cHelperConnector = new cHelperConnector();
        cStateNodeType m_oStateNodeType = new cStateNodeType();
        #endregion

        #region Public
        public cNodeBaseLevel10()
        {
            // One host-side item holds both the node's properties and its connectors
            m_iNodeBase = m_iNodeItem;
        }

        public virtual void InitNodeConstructor(IStateKeyValue constructorparam)
        {
            // empty
        }

        /// <summary>
        /// What the host fills for this node.
        /// </summary>
        public cNodeItem GetNodeItem()
        {
            return m_iNodeItem;
        }

        public cStateNodeType GetNodeType()
        {
            return m_oStateNodeType;
        }

        /// <summary>
        /// The host's call for one running pass; it returns whether the node needs to exit.
        /// </summary>
        public bool RunningNode()
        {
            return OnRunningNode();
        }
        #endregion

        #region Protected
        protected virtual bool OnRunningNode()
        {
            // No need to exit
            return false;
        }

        protected void OutputLogMessage(eLogLevel logLevel, string text, Exception exception)
        {
            Console.Error.WriteLine(logLevel + ": " + text + ": " + exception.Message);
        }
        #endregion
    }
}
