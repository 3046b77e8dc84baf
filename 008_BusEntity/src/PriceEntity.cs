using System;

namespace Bus.Entity
{
    /// <summary>
    /// 摘要：Price类
    /// </summary>
    public class PriceEntity
    {
        /// <summary>
        /// The table and column names are kept in one place for other code. ACC_KIND names the
        /// column behind AccKindId. Being const, these values are compiled into callers, which must
        /// be rebuilt if a value changes.
        /// </summary>
        public const string TABLE_NAME = "Price", KEY_FIELD = "P_Id", ACC_KIND = "P_AccKindId";
        /// <summary>
        /// 字段：执行方式Id
        /// </summary>
        private int m_iId;
        /// <summary>
        /// 字段：执行方式
        /// </summary>
        private string m_sName;
        /// <summary>
        /// 字段：时段起始点1
        /// </summary>
        private double m_dBase1;
        /// <summary>
        /// 字段：时段电量1
        /// </summary>
        private double m_dTon1;
        /// <summary>
        /// 字段：时段起始点2
        /// </summary>
        private double m_dBase2;
        /// <summary>
        /// 字段：时段电量2
        /// </summary>
        private double m_dTon2;
        /// <summary>
        /// 字段：时段起始点3
        /// </summary>
        private double m_dBase3;
        /// <summary>
        /// 字段：时段电量3
        /// </summary>
        private double m_dTon3;
        /// <summary>
        /// 字段：时段起始点4
        /// </summary>
        private double m_dBase4;
        /// <summary>
        /// 字段：时段电量4
        /// </summary>
        private double m_dTon4;
        /// <summary>
        /// 字段：时段起始点5
        /// </summary>
        private double m_dBase5;
        /// <summary>
        /// 字段：时段电量5
        /// </summary>
        private double m_dTon5;
        /// <summary>
        /// 字段：时段起始点6
        /// </summary>
        private double m_dBase6;
        /// <summary>
        /// 字段：保留1
        /// </summary>
        private double m_dOher1;
        /// <summary>
        /// 字段：保留2
        /// </summary>
        private double m_dOther2;
        /// <summary>
        /// 字段：第一费率电价
        /// </summary>
        private double m_dPrice1;
        /// <summary>
        /// 字段：第二费率电价
        /// </summary>
        private double m_dPrice2;
        /// <summary>
        /// 字段：第三费率电价
        /// </summary>
        private double m_dPrice3;
        /// <summary>
        /// 字段：第四费率电价
        /// </summary>
        private double m_dPrice4;
        /// <summary>
        /// 字段：第五费率电价
        /// </summary>
        private double m_dPrice5;
        /// <summary>
        /// 字段：第六费率电价
        /// </summary>
        private double m_dPrice6;
        /// <summary>
        /// 字段：调价时间
        /// </summary>
        private DateTime m_dtPriceDate;
        /// <summary>
        /// 字段：阶梯限量
        /// </summary>
        private double m_dLimitMoney;
        /// <summary>
        /// 字段：开户时间
        /// </summary>
        private DateTime m_dtOpenDate;
        /// <summary>
        /// 字段：有效开始时间
        /// </summary>
        private DateTime m_dtBeginDate;
        /// <summary>
        /// 字段：有效结束时间
        /// </summary>
        private DateTime m_dtEndDate;
        /// <summary>
        /// 字段：销号时间
        /// </summary>
        private DateTime m_dtCloseDate;
        /// <summary>
        /// 字段：电能等级
        /// </summary>
        private int m_iEleLevel;
        /// <summary>
        /// 字段：执行次序
        /// </summary>
        private int m_iOrder;
        /// <summary>
        /// 字段：开户地区费率
        /// </summary>
        private int m_iOpenRate;
        /// <summary>
        /// 字段：执行单价费率
        /// </summary>
        private double m_dPriceRate;
        /// <summary>
        /// 字段：缴费年限(RegMap最低3位。0:上月 1:下月 2:下年)
        /// </summary>
        private int m_iPriceLen;
        /// <summary>
        /// 字段：走字率
        /// </summary>
        private int m_iEleRate;
        /// <summary>
        /// 字段：账户类别Id
        /// </summary>
        private int m_iAccKindId;
        /// <summary>
        /// 字段：最低缴费金额
        /// </summary>
        private double m_dLowMoney;
        /// <summary>
        /// 字段：最低缴费电量
        /// </summary>
        private double m_dLowAmount;
        /// <summary>
        /// 字段：成功标志
        /// </summary>
        private int m_iEnabled;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public PriceEntity()
        {
            // Every number starts at 0 and every date at the current time. Name starts empty
            // rather than null, so trimming it does not throw.
            m_iId = 0;
            m_sName = "";
            m_dBase1 = 0;
            m_dTon1 = 0;
            m_dBase2 = 0;
            m_dTon2 = 0;
            m_dBase3 = 0;
            m_dTon3 = 0;
            m_dBase4 = 0;
            m_dTon4 = 0;
            m_dBase5 = 0;
            m_dTon5 = 0;
            // There are six Base and six Price values but only five Ton values, so code that walks
            // them as tiers must not expect a Ton6.
            m_dBase6 = 0;
            m_dOher1 = 0;
            m_dOther2 = 0;
            m_dPrice1 = 0;
            m_dPrice2 = 0;
            m_dPrice3 = 0;
            m_dPrice4 = 0;
            m_dPrice5 = 0;
            m_dPrice6 = 0;
            // Each date reads the clock separately, so the five defaults can differ by a few ticks
            // and should not be assumed equal.
            m_dtPriceDate = DateTime.Now;
            m_dLimitMoney = 0;
            m_dtOpenDate = DateTime.Now;
            m_dtBeginDate = DateTime.Now;
            m_dtEndDate = DateTime.Now;
            m_dtCloseDate = DateTime.Now;
            m_iEleLevel = 0;
            m_iOrder = 0;
            m_iOpenRate = 0;
            m_dPriceRate = 0;
            m_iPriceLen = 0;
            m_iEleRate = 0;
            m_iAccKindId = 0;
            m_dLowAmount = 0;
            m_dLowMoney = 0;
            // Enabled starts at 0 for every new object.
            m_iEnabled = 0;
        }
        /// <summary>
        /// 属性：执行方式Id
        /// </summary>
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }
        /// <summary>
        /// 属性：执行方式
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }
        /// <summary>
        /// 属性：时段起始点1
        /// </summary>
        public double Base1
        {
            get { return m_dBase1; }
            set { m_dBase1 = value; }
        }
        /// <summary>
        /// 属性：时段电量1
        /// </summary>
        public double Ton1
        {
            get { return m_dTon1; }
            set { m_dTon1 = value; }
        }
        /// <summary>
        /// 属性：时段起始点2
        /// </summary>
        public double Base2
        {
            get { return m_dBase2; }
            set { m_dBase2 = value; }
        }
        /// <summary>
        /// 属性：时段电量2
        /// </summary>
        public double Ton2
        {
            get { return m_dTon2; }
            set { m_dTon2 = value; }
        }
        /// <summary>
        /// 属性：时段起始点3
        /// </summary>
        public double Base3
        {
            get { return m_dBase3; }
            set { m_dBase3 = value; }
        }
        /// <summary>
        /// 属性：时段电量3
        /// </summary>
        public double Ton3
        {
            get { return m_dTon3; }
            set { m_dTon3 = value; }
        }
        /// <summary>
        /// 属性：时段起始点4
        /// </summary>
        public double Base4
        {
            get { return m_dBase4; }
            set { m_dBase4 = value; }
        }
        /// <summary>
        /// 属性：时段电量4
        /// </summary>
        public double Ton4
        {
            get { return m_dTon4; }
            set { m_dTon4 = value; }
        }
        /// <summary>
        /// 属性：时段起始点5
        /// </summary>
        public double Base5
        {
            get { return m_dBase5; }
            set { m_dBase5 = value; }
        }
        /// <summary>
        /// 属性：时段电量5
        /// </summary>
        public double Ton5
        {
            get { return m_dTon5; }
            set { m_dTon5 = value; }
        }

        /// <summary>
        /// 属性：时段起始点6
        /// </summary>
        public double Base6
        {
            get { return m_dBase6; }
            set { m_dBase6 = value; }
        }
        /// <summary>
        /// 属性：保留1
        /// </summary>
        public double Other1
        {
            get { return m_dOher1; }
            set { m_dOher1 = value; }
        }
        /// <summary>
        /// 属性：保留2
        /// </summary>
        public double Other2
        {
            get { return m_dOther2; }
            set { m_dOther2 = value; }
        }
        /// <summary>
        /// 属性：第一费率电价
        /// </summary>
        public double Price1
        {
            get { return m_dPrice1; }
            set { m_dPrice1 = value; }
        }
        /// <summary>
        /// 属性：第二费率电价
        /// </summary>
        public double Price2
        {
            get { return m_dPrice2; }
            set { m_dPrice2 = value; }
        }
        /// <summary>
        /// 属性：第三费率电价
        /// </summary>
        public double Price3
        {
            get { return m_dPrice3; }
            set { m_dPrice3 = value; }
        }
        /// <summary>
        /// 属性：第四费率电价
        /// </summary>
        public double Price4
        {
            get { return m_dPrice4; }
            set { m_dPrice4 = value; }
        }
        /// <summary>
        /// 属性：第五费率电价
        /// </summary>
        public double Price5
        {
            get { return m_dPrice5; }
            set { m_dPrice5 = value; }
        }
        /// <summary>
        /// 属性：第六费率电价
        /// </summary>
        public double Price6
        {
            get { return m_dPrice6; }
            set { m_dPrice6 = value; }
        }
        /// <summary>
        /// 属性：调价时间
        /// </summary>
        public DateTime PriceDate
        {
            get { return m_dtPriceDate; }
            set { m_dtPriceDate = value; }
        }
        /// <summary>
        /// 属性：阶梯限量
        /// </summary>
        public double LimitMoney
        {
            get { return m_dLimitMoney; }
            set { m_dLimitMoney = value; }
        }
        /// <summary>
        /// 属性：开户时间 
        /// </summary>
        public DateTime OpenDate
        {
            get { return m_dtOpenDate; }
            set { m_dtOpenDate = value; }
        }
        /// <summary>
        /// 属性：有效开始时间 
        /// </summary>
        public DateTime BeginDate
        {
            // None of the date setters checks order, so BeginDate later than EndDate is accepted
            // as it stands.
            get { return m_dtBeginDate; }
            set { m_dtBeginDate = value; }
        }
        /// <summary>
        /// 属性：有效结束时间 
        /// </summary>
        public DateTime EndDate
        {
            get { return m_dtEndDate; }
            set { m_dtEndDate = value; }
        }
        /// <summary>
        /// 属性：销号时间 
        /// </summary>
        public DateTime CloseDate
        {
            get { return m_dtCloseDate; }
            set { m_dtCloseDate = value; }
        }
        /// <summary>
        /// 属性：电能等级
        /// </summary>
        public int EleLevel
        {
            get { return m_iEleLevel; }
            set { m_iEleLevel = value; }
        }
        /// <summary>
        /// 属性：执行次序
        /// </summary>
        public int Order
        {
            get { return m_iOrder; }
            set { m_iOrder = value; }
        }
        /// <summary>
        /// 属性：开户地区费率
        /// </summary>
        public int OpenRate
        {
            get { return m_iOpenRate; }
            set { m_iOpenRate = value; }
        }
        /// <summary>
        /// 属性：执行单价（费率）
        /// </summary>
        public double PriceRate
        {
            // PriceRate holds fractions, while OpenRate and EleRate are whole numbers. A
            // fractional value stored in those two must be converted by the caller first.
            get { return m_dPriceRate; }
            set { m_dPriceRate = value; }
        }
        /// <summary>
        /// 属性：缴费年限
        /// </summary>
        public int PriceLen
        {
            // The setter stores the whole int. Nothing here masks it to the low three bits, so any
            // masking is up to the caller.
            get { return m_iPriceLen; }
            set { m_iPriceLen = value; }
        }
        /// <summary>
        /// 属性：走字率
        /// </summary>
        public int EleRate
        {
            get { return m_iEleRate; }
            set { m_iEleRate = value; }
        }
        /// <summary>
        /// 属性：账户类别Id
        /// </summary>
        public int AccKindId
        {
            get { return m_iAccKindId; }
            set { m_iAccKindId = value; }
        }
        /// <summary>
        /// 属性：最低缴费限制金额
        /// </summary>
        public double LowMoney
        {
            get { return m_dLowMoney; }
            set { m_dLowMoney = value; }
        }
        /// <summary>
        /// 属性：最低缴费限制电量
        /// </summary>
        public double LowAmount
        {
            get { return m_dLowAmount; }
            set { m_dLowAmount = value; }
        }
        /// <summary>
        /// 属性：成功标志
        /// </summary>
        public int Enabled
        {
            // Enabled is a plain int. Any value is accepted, not just 0 and 1.
            get { return m_iEnabled; }
            set { m_iEnabled = value; }
        }
    }
}
