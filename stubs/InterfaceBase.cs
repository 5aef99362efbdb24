// Stand-in for the node framework's TelteRo.Fusion.Interface.Base, which can't be had: only the
// members that the node, the start and the tests call.
using System.Collections.Generic;

namespace TelteRo.Fusion.Interface.Base
{
    public interface IStateKeyValue
    {
    }

    public class cStateKey
    {
        public string m_sName;

        public cStateKey(string name)
        {
            m_sName = name;
        }
    }

    public enum eStateStatus
    {
        Stopped,
        Running
    }

    public class cStateStatus
    {
        public eStateStatus m_eStateStatus;
    }

    public enum eLogLevel
    {
        Info,
        Exception
    }

    public interface IConnectorBase
    {
        /// <summary>
        /// The far end of this connector.
        /// </summary>
        object GetRemoteConnector();
    }

    public interface IStateNodeType
    {
        void SetUNodeTypeName(string name);
        void SetShortName(string name);
        void SetLongName(string name);
        void SetIsVirtual(bool isVirtual);
        void SetNumInstanceMin(int count);
        void SetNumInstanceMax(int count);
        void SetCustomProperty(string key, object value);
    }

    /// <summary>
    /// A node type that keeps what it is given, so the host can read it back.
    /// </summary>
    public class cStateNodeType : IStateNodeType
    {
        public string m_sUNodeTypeName;
        public string m_sShortName;
        public string m_sLongName;
        public bool m_bIsVirtual;
        public int m_nNumInstanceMin;
        public int m_nNumInstanceMax;
        public Dictionary<string, object> m_dictCustomProperties = new Dictionary<string, object>();
        public List<string> m_listSupportedConnectorTypes = new List<string>();

        public void SetUNodeTypeName(string name)
        {
            m_sUNodeTypeName = name;
        }

        public void SetShortName(string name)
        {
            m_sShortName = name;
        }

        public void SetLongName(string name)
        {
            m_sLongName = name;
        }

        public void SetIsVirtual(bool isVirtual)
        {
            m_bIsVirtual = isVirtual;
        }

        public void SetNumInstanceMin(int count)
        {
            m_nNumInstanceMin = count;
        }

        public void SetNumInstanceMax(int count)
        {
            m_nNumInstanceMax = count;
        }

        public void SetCustomProperty(string key, object value)
        {
            m_dictCustomProperties[key] = value;
        }
    }
}
