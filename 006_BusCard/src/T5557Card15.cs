/*
 * Maps CardEntity data to and from the integer layout of T5557Card15.dll, which holds system
 * parameters, a user block with meter readback, tiered prices and a clock. WriteCardData fills
 * every section whatever the card kind, scaling prices and tier thresholds by 10 so that one
 * decimal place survives as an integer, then calls WriteCard. ReadCardData lets ReadCard fill a
 * zeroed struct and always copies the card kind and system code. For kind 1 it then copies the
 * user readback; for any other kind it copies the stored amount, clock and prices, dividing the
 * scaled values by 10 again. A non-zero native result or any exception yields false.
 */
using System;
using System.Runtime.InteropServices;  //DLL
using Bus.Entity;
using Bus;
namespace Bus.Card
{
    /// <summary>
    /// The nested structs are protected, so a derived class can see these layouts, but the two
    /// DllImport methods are private to this class.
    /// </summary>
    public class T5557Card15 : Card_Base
    {
        #region 结构定义

        /// <summary>
        /// 卡数据结构
        /// </summary>

        protected struct CardDataStruct
        {
            /// <summary>
            /// Native code reads these sections in declaration order (sequential layout by
            /// default), so the order sys, user, price, other must match the DLL. The same holds
            /// inside each nested struct.
            /// </summary>
            public int iCardKind;				//0系统卡，1用户卡
            public SysParaStruct srtSysPara;		//系统参数结构
            public UserParaStruct srtUserPara;	//用户参数结构
            public PriceParaStruct srtPricePara;	//价格参数结构
            public OtherParaStruct srtOtherPara;	//其它参数结构
        }

        /// <summary>
        /// 系统参数结构
        /// </summary>
        protected struct SysParaStruct
        {
            public int iSysCode;	//系统代码
            public int iLimitAmount;//透支金额
            public int iStoredAmount;//最大购电量
            public int iWeakPrompt;    //弱电提示值
            /// <summary>
            /// WriteCardData fills iOverFlat from m_dOverFlat, but ReadCardData does not read it
            /// back from here. The readback m_iOverFlat comes from ReturnValueStruct.iOverFlat.
            /// </summary>
            public int iOverFlat;     //过零触发电平
        }

        /// <summary>
        /// 用户参数结构
        /// </summary>
        protected struct UserParaStruct
        {
            public int iUserNo;	//用户号
            public int iMoney;	//余额
            public int iSavingNo;//转存次数
            /// <summary>
            /// Only ReadCard fills this record; WriteCardData sends it as all zeros.
            /// </summary>
            public ReturnValueStruct srtReturnValue;	//返回数据
        }
        /// <summary>
        /// 返回数据结构
        /// </summary>
        protected struct ReturnValueStruct
        {
            /// <summary>
            /// ReadCardData copies every field here except iUserFlag and iSetFlag. It merges
            /// iOpenStatus and iCloseStatus into one stall flag, and the three date fields into a
            /// DateTime.
            /// </summary>
            public int iTotalAmount;   //电表总电量
            public int iOverFlat;  //最近一次拔卡清零前电量
            public int iMagneticStatus;//电磁阀状态
            public int iElectric;	//是否带电
            public int iOpenStatus;//开阀状态
            public int iCloseStatus ;//关阀状态
            public int iUserFlag;//用户号
            public int iSetFlag;//参数设置标记
            public int iFlag;	//刷卡结果
            public int iUserAmount1;	//购 电 量
            public int iUserAmount2;	//购 电 量
            public int iUserAmount3;	//购 电 量
            public int iUserAmount4;	//购电 量
            public int iUserAmount5;	//购电 量
            public int iUserAmount6;	//购电量
            public int iYear;      //年
            public int iMonth;      //月
            public int iDay;      //日
        }

        /// <summary>
        /// 价格参数结构
        /// </summary>
        protected struct PriceParaStruct
        {
            /// <summary>
            /// Tier thresholds and prices are carried in tenths: WriteCardData multiplies by 10 and
            /// ReadCardData divides by 10.0.
            /// </summary>
            public int iTon1;   //阶梯1
            public int iTon2;   //阶梯2
            public int iTon3;   //阶梯3
            public int iTon4;   //阶梯4
            public int iPrice1;	//电费单价1
            public int iPrice2;	//电费单价2
            public int iPrice3;	//电费单价3
            public int iPrice4;	//电费单价4
            public int iPrice5;	//电费单价5
        }

        /// <summary>
        /// 其它参数结构
        /// </summary>
        protected struct OtherParaStruct
        {
            public int iYear;      //年
            public int iMonth;      //月
            public int iDay;      //日
            public int iHour;      //时
            public int iMin;      //分
            public int iSec;      //秒
            /// <summary>
            /// This class neither writes nor reads this iTotalAmount, so it is sent as 0.
            /// </summary>
            public int iTotalAmount;   //电表总电量
        }

        #endregion

        #region DLL导入

        [DllImport("T5557Card15.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card15.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #endregion

        /// <summary>
        /// 写卡数据
        /// </summary>
        /// <param name="clsCardEntity">参数数据</param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData=new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                srtCardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                // Convert.ToInt32 rounds these system values to whole numbers (ties to even), so
                // any fraction is lost before the write.
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                // The user, system and price sections are filled whatever m_iCardKind holds, and
                // all of them go to the DLL in one call.
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                srtCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                // Prices are sent in tenths. For example, 1.25 * 10 = 12.5, which Convert.ToInt32
                // rounds to the even 12, so it reads back as 1.2. A scaled value beyond int range
                // throws, and the write returns false.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 10);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 10);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 10);
                srtCardData.srtPricePara.iPrice4 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice4 * 10);
                srtCardData.srtPricePara.iPrice5 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice5 * 10);
                // Tier thresholds use the same scaling: 7.5 is sent as 75 and comes back as 7.5.
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1 * 10);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2 * 10);
                srtCardData.srtPricePara.iTon3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon3 * 10);
                srtCardData.srtPricePara.iTon4 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon4 * 10);
                if (T5557Card15.WriteCard(srtCardData) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读卡数据
        /// </summary>
        /// <param name="clsCardEntity">参数数据</param>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                // ReadCard fills the zeroed struct in place, so any field it leaves alone reads as
                // 0.
                if (T5557Card15.ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // The card kind and system code are copied before branching, so every
                    // successful read updates them.
                    clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.srtSysPara.iSysCode;
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;

                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = Convert.ToDouble(srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // The six user amounts are copied as whole numbers with no scaling, unlike
                        // the total above.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtReturnValue.iUserAmount1;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtReturnValue.iUserAmount2;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtReturnValue.iUserAmount3;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtReturnValue.iUserAmount4;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtReturnValue.iUserAmount5;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6 = srtCardData.srtUserPara.srtReturnValue.iUserAmount6;
                        // This inner try keeps a bad date from failing the read: the fields above
                        // are already copied, and the method still returns true.
                        try
                        {
                            // Each part is padded to two digits (5 → "05") and the year gets a
                            // "20" prefix. A zeroed month or day, or a year of three or more
                            // digits, gives a string that DateTime.Parse rejects.
                            string strDate = "20" + srtCardData.srtUserPara.srtReturnValue.iYear.ToString("D2") + "-" + srtCardData.srtUserPara.srtReturnValue.iMonth.ToString("D2") + "-" + srtCardData.srtUserPara.srtReturnValue.iDay.ToString("D2");
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strDate);
                        }
                        catch
                        {
                            // The fixed fallback date marks a card date that could not be parsed.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01");
                        }
                        // Stall status is 1 when either the open or the close status equals 1. Any
                        // other combination, including values other than 0 and 1, gives 0.
                        if ((srtCardData.srtUserPara.srtReturnValue.iOpenStatus == 1) || (srtCardData.srtUserPara.srtReturnValue.iCloseStatus == 1))
                        {
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus = 1;
                        }
                        else
                        {
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus =0;
                        }
                        // The balance is copied unscaled, matching WriteCardData, which sends
                        // m_dMoney rounded to an integer.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney=srtCardData.srtUserPara.iMoney;
                    }
                    else
                    {
                        // Every kind other than 1 takes this branch, not just 0.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
                        // The year comes back as the two digits the card holds, because
                        // WriteCardData stored m_iYear % 100.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon1 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dTon2 = srtCardData.srtPricePara.iTon2 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dTon3 = srtCardData.srtPricePara.iTon3 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dTon4 = srtCardData.srtPricePara.iTon4 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice3 = srtCardData.srtPricePara.iPrice3 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice4 = srtCardData.srtPricePara.iPrice4 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice5 = srtCardData.srtPricePara.iPrice5 / 10.0;
                    }
                    return true;
                
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // An exception after ReadCard succeeds still returns false, but any fields already
                // copied into the entity stay changed.
                return false;
            }
        }
    }
}
