/*
 * Holds two query counters, a flag and a ReadParaEntity of its own, separate from every meter's
 * read block; all start at zero or freshly allocated.
 */
namespace Bus.Entity
{
    public sealed class OtherParaEntity
    {
        public int m_iQueryFlag;				//其它读标志
        public int m_iQueryCount;				//其它读次数
        public int m_iChangeFlag;				//用户锁定卡解锁标志
        public ReadParaEntity m_clsReadPara;					//返回数据区

        public OtherParaEntity()
        {
            this.m_iQueryFlag = 0;
            this.m_iQueryCount = 0;
            this.m_iChangeFlag = 0;
            this.m_clsReadPara = new ReadParaEntity();
        }
    }
}
