/*
 * Holds one operator record as a value object: an int id, a name, a password and eighteen further
 * int values, each behind a plain get/set property. There is no database code in this file.
 * Nothing here limits what the int fields may contain or checks them against each other.
 */
namespace Bus.Entity
{            
    /// <summary>
    /// Entity class mapped to Operator;
    /// </summary>
    public class OperatorEntity
    {

        /// <summary>
        /// Each field pairs one to one with the property of the same stem, for example m_iAreaRank
        /// with AreaRank. No setter validates or changes its value.
        /// </summary>
        private int    m_iId;                     //操作员ID
        private string m_sName;                   //操作员  
        /// <summary>
        /// Kept exactly as assigned. This class does no hashing, trimming or other processing of
        /// it.
        /// </summary>
        private string m_sPassword;               //操作员密码
        /// <summary>
        /// The fields from here down to m_iLoginKind are ints, not bools, so any integer can be
        /// stored. The class gives no particular value a meaning and does not compare them.
        /// </summary>
        private int    m_iMeterRank;              //表类信息常修改权利
        private int    m_iAccountRank;            //账户类型常修改权利
        private int    m_iSetCard;                //售气权限
        private int    m_iClearCard;              //清卡
        private int    m_iPriceRank;              //价格类型常修改权利
        private int    m_iAreaRank;               //地区信息常修改权利
        private int    m_iUserRank;               //客户信息常修改权利
        private int    m_iModifyCharge;           //可修改费用
        private int    m_iChangeCard;             //换卡权限
        private int    m_iChangeMeter;            //换表
        private int    m_iDestroyed;              //销户
        private int    m_iPriceType;              //价格类型
        private int    m_iFreeCharge;             //免费充值
        private int    m_iOperatorRank;           //操作员常修改权利
        private int    m_iUserCtr;                //客户管理
        private int    m_iChangeUser;             //换户
        private int    m_iLoginKind;              //登录权限
        /// <summary>
        /// Unlike the others, this value has no role shown in this class. It is stored and returned
        /// as set, starting at the constructor's zero.
        /// </summary>
        private int    m_iRandom;                 //物理卡序列号
    


        public int Id
        {
            get	{ return m_iId; }
            set { m_iId	= value;}
        }

        public string Name
        {
            get	{ return m_sName; }
            set { m_sName = value; }
        }

        public string Password
        {
            get	{ return m_sPassword; }
            set	{ m_sPassword = value; }
        }

        public int MeterRank
        {
            get	{ return m_iMeterRank; }
            set	{ m_iMeterRank = value; }
        }

        public int AccountRank
        {
            get	{ return m_iAccountRank; }
            set { m_iAccountRank = value; }
        }

        public int SetCard
        {
            get	{ return m_iSetCard; }
            set { m_iSetCard = value; }
        }

        public int ClearCard
        {
            get	{ return m_iClearCard; }
            set	{ m_iClearCard = value; }
        }

        public int PriceRank
        {
            get	{ return m_iPriceRank; }
            set	{ m_iPriceRank = value; }
        }

        public int AreaRank
        {
            get { return m_iAreaRank; }
            set	{ m_iAreaRank = value; }
        }

        public int UserRank
        {
            get	{ return m_iUserRank; }
            set	{ m_iUserRank = value; }
        }

        public int ModifyCharge
        {
            get	{ return m_iModifyCharge; }
            set	{ m_iModifyCharge = value; }
        }

        public int ChangeCard
        {
            get { return m_iChangeCard; }
            set	{ m_iChangeCard = value; }
        }

        public int ChangeMeter
        {
            get { return m_iChangeMeter; }
            set { m_iChangeMeter = value; }
        }

        public int Destroyed
        {
            get { return m_iDestroyed; }
            set { m_iDestroyed = value; }
        }

        public int PriceType
        {
            get { return m_iPriceType; }
            set { m_iPriceType = value; }
        }

        public int FreeCharge
        {
            get { return m_iFreeCharge; }
            set { m_iFreeCharge = value; }
        }

        public int OperatorRank
        {
            get { return m_iOperatorRank; }
            set { m_iOperatorRank = value; }
        }

        public int UserCtr
        {
            get { return m_iUserCtr; }
            set { m_iUserCtr = value; }
        }

        public int ChangeUser
        {
            get { return m_iChangeUser; }
            set { m_iChangeUser = value; }
        }

        public int LoginKind
        {
            get { return m_iLoginKind; }
            set { m_iLoginKind = value; }
        }

        public int Random
        {
            get { return m_iRandom; }
            set { m_iRandom = value; }
        }
    


        /// <summary>
        /// 构造函数
        /// </summary>
        public OperatorEntity()
        {
            // Every int starts at 0 and both strings at "", so a new entity never has a null Name
            // or Password. Anything that reads the flags before they are set sees 0.
            m_iId = 0;
            m_sName = "";
            m_sPassword = "";
            m_iMeterRank = 0;
            m_iAccountRank = 0;
            m_iSetCard = 0;
            m_iClearCard = 0;
            m_iPriceRank = 0;
            m_iAreaRank = 0;
            m_iUserRank = 0;
            m_iModifyCharge = 0;
            m_iChangeCard = 0;
            m_iChangeMeter = 0;
            m_iDestroyed = 0;
            m_iPriceType = 0;
            m_iFreeCharge = 0;
            m_iOperatorRank = 0;
            m_iUserCtr = 0;
            m_iChangeUser = 0;
            m_iLoginKind = 0;
            m_iRandom = 0;
        }
    }
}
