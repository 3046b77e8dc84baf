namespace Bus.Entity
{
    /// <summary>
    /// 摘要：Machine类
    /// </summary>
    public class MachineEntity
    {
        /// <summary>
        /// 字段：整机Id
        /// </summary>
        private int m_iId;
        /// <summary>
        /// 字段：整机名称
        /// </summary>
        private string m_sName;
        /// <summary>
        /// 字段：地址
        /// </summary>
        private int m_iAddress;
        /// <summary>
        /// 字段：上位机设置的地址
        /// </summary>
        private string m_sSetupAddress;
        /// <summary>
        /// 字段：备注
        /// </summary>
        private string m_sRemark;
        /// <summary>
        /// 字段：D0D1
        /// </summary>
        private int m_iD0D1;
        /// <summary>
        /// 字段：表类型
        /// </summary>
        private int m_iKind;
        /// <summary>
        /// 字段：计量数
        /// </summary>
        private int m_iUnits;
        /// <summary>
        /// 字段：通讯方式
        /// </summary>
        private int m_iCommKind;
        /// <summary>
        /// 字段：串口
        /// </summary>
        private int m_iSerialPort;
        /// <summary>
        /// 字段：Baud率
        /// </summary>
        private int m_iBaudRate;
        /// <summary>
        /// 字段：奇偶标识
        /// </summary>
        private int m_iParity;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MachineEntity()
        {
            // Each string starts as an empty string, not null, so MachineEntityCtr can trim Name
            // on a freshly built object without a NullReferenceException.
            m_iId = 0;
            m_sName = "";
            m_iAddress = 0;
            m_sSetupAddress = "";
            m_sRemark = "";
            m_iD0D1 = 0;
            // Kind starts at 32, not 0, so code that treats 0 as "unset" will not see a new
            // machine's kind as unset.
            m_iKind = 32;
            m_iUnits = 0;
            m_iCommKind = 0;
            // Port 1, 2400 baud and Parity 0 give a new object a complete serial setting even if
            // the caller never sets one.
            m_iSerialPort = 1;
            m_iBaudRate = 2400;
            m_iParity = 0;
        }
        /// <summary>
        /// 属性：整机Id
        /// </summary>
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }
        /// <summary>
        /// 属性：整机名称
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            // The setter accepts null, but MachineEntityCtr's Insert and Update then throw when
            // they trim the name.
            set { m_sName = value; }
        }
        /// <summary>
        /// 属性：地址
        /// </summary>
        public int Address
        {
            get { return m_iAddress; }
            set { m_iAddress = value; }
        }
        /// <summary>
        /// 属性：上位机设置的地址
        /// </summary>
        public string SetupAddress
        {
            get { return m_sSetupAddress; }
            set { m_sSetupAddress = value; }
        }
        /// <summary>
        /// 属性：备注
        /// </summary>
        public string Remark
        {
            get { return m_sRemark; }
            set { m_sRemark = value; }
        }
        /// <summary>
        /// 属性：D0D1
        /// </summary>
        public int D0D1
        {
            // MachineEntityCtr's Insert and Update never write D0D1, Kind, Units, SetupAddress or
            // Remark, so values set on these properties are not stored by those methods.
            get { return m_iD0D1; }
            set { m_iD0D1 = value; }
        }

        /// <summary>
        /// 属性：表类型
        /// </summary>
        public int Kind
        {
            get { return m_iKind; }
            set { m_iKind = value; }
        }
        /// <summary>
        /// 属性：计量数
        /// </summary>
        public int Units
        {
            get { return m_iUnits; }
            set { m_iUnits = value; }
        }
        /// <summary>
        /// 属性：通讯方式
        /// </summary>
        public int CommKind
        {
            get { return m_iCommKind; }
            set { m_iCommKind = value; }
        }
        /// <summary>
        /// 属性：通讯口
        /// </summary>
        public int SerialPort
        {
            get { return m_iSerialPort; }
            set { m_iSerialPort = value; }
        }
        /// <summary>
        /// 属性：波特率
        /// </summary>
        public int BaudRate
        {
            get { return m_iBaudRate; }
            set { m_iBaudRate = value; }
        }
        /// <summary>
        /// 属性： 奇偶标识
        /// </summary>
        public int Parity
        {
            get { return m_iParity; }
            set { m_iParity = value; }
        }
    }
}
