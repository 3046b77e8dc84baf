/*
 * Holds connection settings as plain settable values: a server IP address, two port numbers, and
 * send and receive timeout values, with defaults supplied by the constructor. Nothing here opens a
 * connection or checks any value.
 */
namespace Bus.Public
{
    /// <summary>
    /// ServerCommParaEntity 的摘要说明。
    /// </summary>
    public class ServerCommParaEntity
    {
        private string m_sIpAddress;				//服务器IP
        private int m_iMachinePort;				//表机端口
        private int m_iClientPort;              ///客户端端口
        private int m_iSendout;					//发送超时
        private int m_iReadout;					//接收超时

        public string IpAddress
        {
            set
            {
                m_sIpAddress = value;
            }
            get
            {
                return m_sIpAddress;
            }
        }
        public int MachinePort
        {
            set
            {
                m_iMachinePort = value;
            }
            get
            {
                return m_iMachinePort;
            }
        }
        public int ClientPort
        {
            set
            {
                m_iClientPort = value;
            }
            get
            {
                return m_iClientPort;
            }
        }
        public int Sendout
        {
            set
            {
                m_iSendout = value;
            }
            get
            {
                return m_iSendout;
            }
        }
        public int Readout
        {
            set
            {
                m_iReadout = value;
            }
            get
            {
                return m_iReadout;
            }
        }

        /// <summary>
        /// 默认地址：127.0.0.1  9001
        /// </summary>
        public ServerCommParaEntity()
        {
            // The defaults are the loopback address, ports 9001 and 9002, a Sendout of 60000 and a
            // Readout of 0. Callers that need other values must overwrite them after construction.
            m_sIpAddress = "127.0.0.1";
            m_iMachinePort = 9001;
            m_iSendout = 60000;
            m_iReadout = 0;
            m_iClientPort = 9002;
        }
    }
}
