using System;

namespace Bus.Customer
{
    /// <summary>
    /// Data holder for one row of the Invoice table, written by InvoiceEntityCtr.
    /// </summary>
    public class InvoiceEntity
    {
        /// <summary>
        /// Id, Enabled and HappenDate are value types, so when unset they read 0, 0 and
        /// DateTime.MinValue rather than empty.
        /// </summary>
        private int      m_iId;                   //编号
        /// <summary>
        /// Every string field starts as "", so a getter returns null only if a caller has set null;
        /// no setter checks its value.
        /// </summary>
        private string   m_sInvoiceCode = "";     //发票代码
        private string   m_sUserId = "";          //客户编号
        private string   m_sUserName = "";        //客户姓名
        private string   m_sUserAddress = "";     //地址
        private string   m_sPriceKind = "";       //价格类型
        /// <summary>
        /// Amount, prices, money and balances are kept as text. Nothing here parses or checks them,
        /// so callers must convert them and reject bad input themselves.
        /// </summary>
        private string   m_sAmount = "";          //购买量
        private string   m_sBasePrice = "";       //基本单价
        private string   m_sBaseMoney = "";       //基本金额
        /// <summary>
        /// The base amount is held three times (BaseMoney, small form, big form). Each setter
        /// changes only its own field, so callers must keep the three in step.
        /// </summary>
        private string   m_sSmallBaseMoney = "";  //基本金额(小写)
        private string   m_sBigBaseMoney = "";    //基本金额(大写)
        /// <summary>
        /// LastBalance and Balance are independent strings. Nothing here derives one from the other
        /// or from the money fields.
        /// </summary>
        private string   m_sLastBalance = "";     //上次余额
        private string   m_sBalance = "";         //余额
        private string   m_sBaseInvoiceNo = "";   //基本费发票号
        private string   m_sOtherPrice = "";      //附加单价
        private string   m_sOtherMoney = "";      //附加金额
        /// <summary>
        /// The additional amount has the same three forms as the base amount, and the same rule
        /// applies: set all of them together.
        /// </summary>
        private string   m_sSmallOtherMoney = ""; //附加金额(小写)
        private string   m_sBigOtherMoney = "";   //附加金额(大写)
        private string   m_sOtherInvoiceNo = "";  //附加费发票号
        private string   m_sOperator = "";        //操作员
        /// <summary>
        /// HappenDate is DateTime.MinValue until set, which a database date column may refuse.
        /// </summary>
        private DateTime m_dtHappenDate;          //发生日期
        private int      m_iEnabled;              //有效标志
        private string   m_sUserKind = "";        //客户类型
        private string   m_sUserSquare = "";      //面积
        private string   m_sPaperWater = "";      //客户档案
        private string   m_sRate = "";            //费率

        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }

        public string InvoiceCode
        {
            get { return m_sInvoiceCode; }
            set { m_sInvoiceCode = value; }
        }

        public string UserId
        {
            get { return m_sUserId; }
            set { m_sUserId = value; }
        }

        public string UserName
        {
            get { return m_sUserName; }
            set { m_sUserName = value; }
        }

        public string UserAddress
        {
            get { return m_sUserAddress; }
            set { m_sUserAddress = value; }
        }

        public string PriceKind
        {
            get { return m_sPriceKind; }
            set { m_sPriceKind = value; }
        }

        public string Amount
        {
            get { return m_sAmount; }
            set { m_sAmount = value; }
        }

        public string BasePrice
        {
            get { return m_sBasePrice; }
            set { m_sBasePrice = value; }
        }

        public string BaseMoney
        {
            get { return m_sBaseMoney; }
            set { m_sBaseMoney = value; }
        }

        public string SmallBaseMoney
        {
            get { return m_sSmallBaseMoney; }
            set { m_sSmallBaseMoney = value; }
        }

        public string BigBaseMoney
        {
            get { return m_sBigBaseMoney; }
            set { m_sBigBaseMoney = value; }
        }

        public string LastBalance
        {
            get { return m_sLastBalance; }
            set { m_sLastBalance = value; }
        }

        public string Balance
        {
            get { return m_sBalance; }
            set { m_sBalance = value; }
        }

        public string BaseInvoiceNo
        {
            get { return m_sBaseInvoiceNo; }
            set { m_sBaseInvoiceNo = value; }
        }

        public string OtherPrice
        {
            get { return m_sOtherPrice; }
            set { m_sOtherPrice = value; }
        }

        public string OtherMoney
        {
            get { return m_sOtherMoney; }
            set { m_sOtherMoney = value; }
        }

        public string SmallOtherMoney
        {
            get { return m_sSmallOtherMoney; }
            set { m_sSmallOtherMoney = value; }
        }

        public string BigOtherMoney
        {
            get { return m_sBigOtherMoney; }
            set { m_sBigOtherMoney = value; }
        }

        public string OtherInvoiceNo
        {
            get { return m_sOtherInvoiceNo; }
            set { m_sOtherInvoiceNo = value; }
        }

        public string Operator
        {
            get { return m_sOperator; }
            set { m_sOperator = value; }
        }

        public DateTime HappenDate
        {
            get { return m_dtHappenDate; }
            set { m_dtHappenDate = value; }
        }

        public int Enabled
        {
            get { return m_iEnabled; }
            set { m_iEnabled = value; }
        }

        public string UserKind
        {
            get { return m_sUserKind; }
            set { m_sUserKind = value; }
        }

        public string UserSquare
        {
            get { return m_sUserSquare; }
            set { m_sUserSquare = value; }
        }

        public string PaperWater
        {
            get { return m_sPaperWater; }
            set { m_sPaperWater = value; }
        }

        public string Rate
        {
            get { return m_sRate; }
            set { m_sRate = value; }
        }
    }
}
