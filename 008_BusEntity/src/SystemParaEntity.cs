/*
 * Holds system-wide settings for a card: two int codes, several double amounts and thresholds, and
 * int mode, instruction and meter-count fields, all zero after construction.
 */
namespace Bus.Entity
{
    public sealed class SystemParaEntity
    {
        public int m_iSysPsw;			//系统密码
        public int m_iSysCode;		   //系统编码
        public double m_dLimitAmount;	//报警点气量
        public double m_dStoredAmount;				//储气金额
        public double m_dWeakPrompt;				//弱提示
        public double m_dStrongPrompt;				//强提示
        public double m_dOverFlat;					//提示金额
        public double m_dEleLevel;					//电池低电压
        public int m_iMeterKind;					//采集方式
        public int m_iOrder;						//指令标志
        public double m_dMaxAmount;				    //最大使用点气量
        /// <summary>
        /// Starts at 0; CardEntity always allocates twelve meter blocks whatever this count says,
        /// so it does not size them.
        /// </summary>
        public int m_iMeterNum;					    //使用表数量

        public SystemParaEntity()
        {
            this.m_iSysPsw = 0;
            this.m_iSysCode = 0;
            this.m_dLimitAmount = 0.0;
            this.m_dStoredAmount = 0.0;
            this.m_dWeakPrompt = 0.0;
            this.m_dStrongPrompt = 0.0;
            this.m_dOverFlat = 0.0;
            this.m_dEleLevel = 0.0;
            this.m_iMeterKind = 0;
            this.m_iOrder = 0;
            this.m_dMaxAmount = 0.0;
            this.m_iMeterNum = 0;
        }
    }
}
