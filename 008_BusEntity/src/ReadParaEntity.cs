/*
 * Holds one set of values returned from a meter: status flags and counters as ints, amounts as
 * doubles, two dates and thirteen monthly usage values. The constructor zeroes every numeric field
 * and sets both dates to the current local time. Instances live inside MeterParaEntity and
 * OtherParaEntity.
 */
using System;

namespace Bus.Entity
{
    public sealed class ReadParaEntity
    {
        /// <summary>
        /// Status values are plain ints; the constructor's 0 is the only value assigned to them
        /// here.
        /// </summary>
        public int m_iMotStatus;			//阀门状态
        public int m_iOverFlat;		    //透支标志
        public int m_iElectric;				//电池不足
        public int m_iUserFlag;	            //用户密钥标志
        public double m_dLastAmount;		//上次购气量
        public double m_dChargeAmount;		//购气量
        public double m_dTotalAmount;	    //累计购气量
        public double m_dTotalUserTon;      //累计量
        public double m_dLeaveAmount;		//剩余金额
        public double m_dOverflatAmount;    //透支点金额
        /// <summary>
        /// The meter code is held as a double, so a code with more significant digits than a double
        /// can represent exactly (about 15 to 17) would be rounded.
        /// </summary>
        public double m_dMeterCode;			//返写表号
        public int m_iStallStatus;			//脉冲失速
        public int m_iMagneticStatus;		//磁干扰状态
        public int m_iMagneticCount;	    //磁干扰次数	
        public int m_iLowTensionCount;		//低电压次数
        public double m_dDecimalBit;		//返回小数位数标志
        public int m_iSavingNo;		        //高身份认证码
        public int m_iUpdateNo;			    //密钥修改次数
        public DateTime m_dtBurshDate;	    //最后刷卡日期
        public DateTime m_dtLastSaveDate;	//上次保存日期
        public int m_iOtherFlag;	        //返回其他信息标志   
        public int m_iSetFlag;		        //表参数设置标志
        /// <summary>
        /// Thirteen usage fields whose suffix runs one behind the month named in their comments:
        /// m_dUserAmount is month 1 and m_dUserAmountN is month N+1, so m_dUserAmount3 holds month
        /// 4 and m_dUserAmount12 holds month 13.
        /// </summary>
        public double m_dUserAmount;		//第1月使用量
        public double m_dUserAmount1;		//第2月使用量
        public double m_dUserAmount2;		//第3月使用量
        public double m_dUserAmount3;		//第4月使用量
        public double m_dUserAmount4;		//第5月使用量
        public double m_dUserAmount5;		//第6月使用量
        public double m_dUserAmount6;		//第7月使用量
        public double m_dUserAmount7;		//第8月使用量
        public double m_dUserAmount8;		//第9月使用量
        public double m_dUserAmount9;		//第10月使用量
        public double m_dUserAmount10;		//第11月使用量
        public double m_dUserAmount11;		//第12月使用量
        public double m_dUserAmount12;		//第13月使用量

        public ReadParaEntity()
        {
            this.m_iMotStatus = 0;
            this.m_iOverFlat = 0;
            this.m_iElectric = 0;
            this.m_iUserFlag = 0;
            this.m_dLastAmount = 0.0;
            this.m_dChargeAmount = 0.0;
            this.m_dTotalAmount = 0.0;
            this.m_dTotalUserTon = 0.0;
            this.m_dLeaveAmount = 0.0;
            this.m_dOverflatAmount = 0.0;
            this.m_dMeterCode = 0.0;
            this.m_iStallStatus = 0;
            this.m_iMagneticStatus = 0;
            this.m_iMagneticCount = 0;
            this.m_iLowTensionCount = 0;
            this.m_dDecimalBit = 0.0;
            this.m_iSavingNo = 0;
            this.m_iUpdateNo = 0;
            // Each DateTime.Now call reads the clock again, so the two dates can differ by a few
            // ticks.
            this.m_dtBurshDate = DateTime.Now;
            this.m_dtLastSaveDate = DateTime.Now;
            this.m_iOtherFlag = 0;
            this.m_iSetFlag = 0;
            this.m_dUserAmount = 0.0;
            this.m_dUserAmount1 = 0.0;
            this.m_dUserAmount2 = 0.0;
            this.m_dUserAmount3 = 0.0;
            this.m_dUserAmount4 = 0.0;
            this.m_dUserAmount5 = 0.0;
            this.m_dUserAmount6 = 0.0;
            this.m_dUserAmount7 = 0.0;
            this.m_dUserAmount8 = 0.0;
            this.m_dUserAmount9 = 0.0;
            this.m_dUserAmount10 = 0.0;
            this.m_dUserAmount11 = 0.0;
            this.m_dUserAmount12 = 0.0;
        }
    }
}
