using System;

namespace Bus.Entity
{
    /// <summary>
    /// 摘要：WAccount类
    /// </summary>
    public class WAccountEntity
    {
        /// <summary>
        /// 字段：帐户Id
        /// </summary>
        private int m_iId;
        /// <summary>
        /// 字段：用户Id
        /// </summary>
        private int m_iUserId;
        /// <summary>
        /// 字段：使用面积
        /// </summary>
        private double m_dSquare;
        /// <summary>
        /// 字段：单价
        /// </summary>
        private double m_dPrice;
        /// <summary>
        /// 字段：开始日期
        /// </summary>
        private DateTime m_dtBeginDate;
        /// <summary>
        /// 字段：截止日期
        /// </summary>
        private DateTime m_dtEndDate;
        /// <summary>
        /// 字段：余额
        /// </summary>
        private double m_dBalance;
        /// <summary>
        /// 字段：成功标志
        /// </summary>
        private int m_iEnabled;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public WAccountEntity()
        {
            // BeginDate and EndDate read the clock separately, so EndDate can be a few ticks later
            // than BeginDate rather than equal. The numbers and Enabled all start at 0.
            m_iId = 0;
            m_iUserId = 0;
            m_dSquare = 0;
            m_dPrice = 0;
            m_dtBeginDate = DateTime.Now;
            m_dtEndDate = DateTime.Now;
            m_iEnabled = 0;
            m_dBalance = 0;
        }
        /// <summary>
        /// 属性：帐户Id
        /// </summary>
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }
        /// <summary>
        /// 属性：用户Id
        /// </summary>
        public int UserId
        {
            get { return m_iUserId; }
            set { m_iUserId = value; }
        }
        /// <summary>
        /// 属性：使用面积
        /// </summary>
        public double Square
        {
            get { return m_dSquare; }
            set { m_dSquare = value; }
        }
        /// <summary>
        /// 属性：单价
        /// </summary>
        public double Price
        {
            get { return m_dPrice; }
            set { m_dPrice = value; }
        }
        /// <summary>
        /// 属性：开始时间
        /// </summary>
        public DateTime BeginDate
        {
            // Neither date setter checks order, so BeginDate after EndDate is accepted.
            get { return m_dtBeginDate; }
            set { m_dtBeginDate = value; }
        }
        /// <summary>
        /// 属性：截止时间
        /// </summary>
        public DateTime EndDate
        {
            get { return m_dtEndDate; }
            set { m_dtEndDate = value; }
        }
        /// <summary>
        /// 属性：余额
        /// </summary>
        public double Balance
        {
            get { return m_dBalance; }
            set { m_dBalance = value; }
        }
        /// <summary>
        /// 属性：成功标志
        /// </summary>
        public int Enabled
        {
            get { return m_iEnabled; }
            set { m_iEnabled = value; }
        }
    }
}
