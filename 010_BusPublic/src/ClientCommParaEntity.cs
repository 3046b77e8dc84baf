/*
 * Holds the settings a client needs to talk over TCP or a serial line, plus two message counters,
 * as plain get/set properties over private fields. The constructor gives every field a default, so
 * a new instance is usable without further setup.
 */
namespace Bus.Public
{
	public class ClientCommParaEntity
	{
		private string m_sIpAddress;
		private int m_iServerPort;
		/// <summary>
		/// No unit is set here; the constructor's default is 6000.
		/// </summary>
		private int m_iTimeout;
		private int m_iSerialPort;
		private int m_iBaudRate;
		/// <summary>
		/// Parity is kept as a plain integer code, not an enum, with 0 as the default.
		/// </summary>
		private int m_iParity;
		/// <summary>
		/// The two counters only store what callers set; nothing in this class increments them.
		/// </summary>
		private int m_iLoopCount;
		private int m_iSendCount;
		/// <summary>
		/// TCP通讯的IpAddress
		/// </summary>
		public string IpAddress
		{
			get{return m_sIpAddress;}
			set{m_sIpAddress=value;}
		}

		/// <summary>
		/// TCP通讯的Port
		/// </summary>
		public int ServerPort
		{
			get{return m_iServerPort;}
			set{m_iServerPort=value;}
		}

		/// <summary>
		/// TCP通讯的Timeout
		/// </summary>
		public int Timeout
		{
			get{return m_iTimeout;}
			set{m_iTimeout=value;}
		}

		/// <summary>
		/// 串口通讯的端口号
		/// </summary>
		public int SerialPort
		{
			get{return m_iSerialPort;}
			set{m_iSerialPort=value;}
		}

		/// <summary>
		/// 串口通讯的波特率
		/// </summary>
		public int BaudRate
		{
			get{return m_iBaudRate;}
			set{m_iBaudRate=value;}
		}
		/// <summary>
		/// 串口通讯的校验位
		/// </summary>
		public int Parity
		{
			get{return m_iParity;}
			set{m_iParity=value;}
		}

		/// <summary>
		/// 通讯的正确报文次数
		/// </summary>
		public int LoopCount
		{
			get{return m_iLoopCount;}
			set{m_iLoopCount=value;}
		}
		/// <summary>
		/// 通讯的差错报文次数
		/// </summary>
		public int SendCount
		{
			get{return m_iSendCount;}
			set{m_iSendCount=value;}
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		public ClientCommParaEntity()
		{
			m_sIpAddress="127.0.0.1";
			// The port is set through its property rather than the field, but the setter only
			// assigns, so the effect is the same.
			ServerPort=9002;
			m_iTimeout=6000;
			m_iSerialPort=1;
			m_iBaudRate=2400;
			m_iParity=0;
			m_iSendCount=0;
			m_iLoopCount=0;
		}
	}
}
