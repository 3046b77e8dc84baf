/*
 * Stores a clock time as six separate ints, all zero after construction. Unlike DateParaEntity it
 * is not filled from the clock, and passing these zeros unchanged to the DateTime constructor
 * throws ArgumentOutOfRangeException.
 */
namespace Bus.Entity
{
    public sealed class TimeParaEntity
    {
        public int m_iYear;					    //年	
        public int m_iMonth;					//月
        public int m_iDay;						//日
        public int m_iHour;					//时
        public int m_iMinute;					//分
        public int m_iSecond;					//秒

        public TimeParaEntity()
        {
            this.m_iYear = 0;
            this.m_iMonth = 0;
            this.m_iDay = 0;
            this.m_iHour = 0;
            this.m_iMinute = 0;
            this.m_iSecond = 0;
        }
    }
}
