/*
 * Pairs a return flag with one write block and one read block; the constructor allocates both, so
 * each of CardEntity's twelve meters gets its own independent pair.
 */
namespace Bus.Entity
{
    public sealed class MeterParaEntity
    {
        public int m_iReturnFlag;			 //表返回标志
        public WriteParaEntity m_clsWritePara;						//表写数据区  
        public ReadParaEntity m_clsReadPara;						//表返回数据区

        public MeterParaEntity()
        {
            this.m_iReturnFlag = 0;
            this.m_clsWritePara = new WriteParaEntity();
            this.m_clsReadPara = new ReadParaEntity();
        }
    }
}
