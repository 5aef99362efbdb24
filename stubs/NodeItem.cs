// Stand-in for the node framework's host side (TelteRo.Nodes.Managers1), which can't be had: what
// the host fills for one node and the node reads through m_iNodeItem and m_iNodeBase.
using System.Collections.Generic;
using TelteRo.Fusion.Interface.Base;

namespace TelteRo.Nodes.Managers1
{
    public class cNodeItem
    {
        #region Members
        Dictionary<string, object> m_dictCustomProperties = new Dictionary<string, object>();
        cStateStatus m_oRequestedStateStatus = new cStateStatus();
        List<KeyValuePair<string, IConnectorBase>> m_listConnectors =
            new List<KeyValuePair<string, IConnectorBase>>();
        #endregion

        #region Host
        public void SetCustomProperty(string name, object value)
        {
            m_dictCustomProperties[name] = value;
        }

        public void RequestStateStatus(eStateStatus stateStatus)
        {
            m_oRequestedStateStatus.m_eStateStatus = stateStatus;
        }

        public void AttachConnector(string connectorType, IConnectorBase connector)
        {
            m_listConnectors.Add(new KeyValuePair<string, IConnectorBase>(connectorType, connector));
        }
        #endregion

        #region Node
        public object GetCustomProperty(object node, cStateKey key)
        {
            object value;
            m_dictCustomProperties.TryGetValue(key.m_sName, out value);
            return value;
        }

        public cStateStatus GetCurrentRequestedStateStatus()
        {
            return m_oRequestedStateStatus;
        }

        /// <summary>
        /// The connectors of that type, in the order attached; empty, never null, when there are none.
        /// </summary>
        public IConnectorBase[] GetConnectorBasesLocal(string connectorType)
        {
            return m_listConnectors.FindAll(pair => pair.Key == connectorType)
                .ConvertAll(pair => pair.Value).ToArray();
        }
        #endregion
    }
}
