/*
 * Gathers the data for one card into plain public fields: a kind code, addressing numbers, twelve
 * meter parameter blocks and single system, price, date, time and other blocks. The constructor
 * allocates every nested block, so callers can set nested fields such as
 * m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount right after construction without null checks.
 */
namespace Bus.Entity
{
    public sealed class CardEntity
    {
        //卡类型 m_iCardKind: 0 新卡, 1 用户卡, 2 设置卡, 3 清零卡, 4 检查卡, 6 数值卡, 7 校时卡, -1 未知
        public const int NEWCARD = 0, USERCARD = 1, SETCARD = 2, RETCARD = 3, CHECKCARD = 4, VALUECARD = 6, TIMECARD = 7;
        public enum CARDKIND { VALUECARD = 6, TIMECARD = 7 }
        public static class CardKindType
        {
            public const int NEW_CARD = 0, USER_CARD = 1, SET_CARD = 2, CLEAR_CARD = 3, value_CARD = 6, TIME_CARD = 7, UNKNOW_CARD = -1;
        }
        /// <summary>
        /// Holds one of the codes above; the constructor sets 0, which equals NEWCARD and
        /// CardKindType.NEW_CARD.
        /// </summary>
        public int m_iCardKind;							
        /// <summary>
        /// Not set in the constructor, so it starts at the int default 0.
        /// </summary>
        public int m_icheck;
        public int m_iOperateBlock;						
        public int m_iMeterNo;							
        /// <summary>
        /// The device number is a long while the other addressing numbers are ints.
        /// </summary>
        public long m_iDeviceNo;							
        public int m_iDeviceAddress;							
        public int m_iMachineAddress;						
        /// <summary>
        /// Twelve separate fields rather than an array, so code touching every meter must name each
        /// field and cannot loop by index.
        /// </summary>
        public MeterParaEntity m_clsMeterPara1;	                //表参数区
        public MeterParaEntity m_clsMeterPara2;				
        public MeterParaEntity m_clsMeterPara3;				
        public MeterParaEntity m_clsMeterPara4;				
        public MeterParaEntity m_clsMeterPara5;				
        public MeterParaEntity m_clsMeterPara6;				
        public MeterParaEntity m_clsMeterPara7;				
        public MeterParaEntity m_clsMeterPara8;				
        public MeterParaEntity m_clsMeterPara9;				
        public MeterParaEntity m_clsMeterPara10;				
        public MeterParaEntity m_clsMeterPara11;				
        public MeterParaEntity m_clsMeterPara12;				
        public SystemParaEntity m_clsSystemPara;				    //系统参数
        public PriceParaEntity m_clsPricePara;					//价格参数
        public DateParaEntity m_clsDatePara;					//日期参数
        public TimeParaEntity m_clsTimePara;					//时间参数
        public OtherParaEntity m_clsOtherPara;					//其它参数

        public CardEntity()
        {
            this.m_iCardKind = 0;
            this.m_iOperateBlock = 0;
            this.m_iMeterNo = 0;
            this.m_iDeviceNo = 0;
            this.m_iDeviceAddress = 0;
            this.m_iMachineAddress = 0;
            this.m_clsMeterPara1 = new MeterParaEntity();
            this.m_clsMeterPara2 = new MeterParaEntity();
            this.m_clsMeterPara3 = new MeterParaEntity();
            this.m_clsMeterPara4 = new MeterParaEntity();
            this.m_clsMeterPara5 = new MeterParaEntity();
            this.m_clsMeterPara6 = new MeterParaEntity();
            this.m_clsMeterPara7 = new MeterParaEntity();
            this.m_clsMeterPara8 = new MeterParaEntity();
            this.m_clsMeterPara9 = new MeterParaEntity();
            this.m_clsMeterPara10 = new MeterParaEntity();
            this.m_clsMeterPara11 = new MeterParaEntity();
            this.m_clsMeterPara12 = new MeterParaEntity();
            this.m_clsSystemPara = new SystemParaEntity();
            this.m_clsPricePara = new PriceParaEntity();
            this.m_clsDatePara = new DateParaEntity();
            this.m_clsTimePara = new TimeParaEntity();
            this.m_clsOtherPara = new OtherParaEntity();
        }
    }
}
