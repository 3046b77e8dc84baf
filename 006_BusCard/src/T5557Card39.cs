/*
 * Driver for a card type with tiered prices and a clock. It packs a CardEntity into the nested
 * structs, passes them to the WriteCard and ReadCard exports of T5557Card39.dll, and unpacks the
 * result. Amounts, thresholds and tier tonnages travel in tenths and prices in hundredths, while
 * readings from the user branch are taken as raw integers. A successful read copies the card kind
 * and system code, then fills either the meter readings of a user card or the system, clock and
 * price settings of any other card. Native result 0 means success, and any exception or other
 * result gives false.
 */
using System;

using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// T5557Card39
    /// </summary>
    public class T5557Card39 : Card_Base
    {
        #region "API"

        /// <summary>
        /// 写卡信息
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card39.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// 读卡信息
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card39.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #endregion

        #region "方法"

        /// <summary>
        /// 写卡信息
        /// </summary>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Every field not set below starts at zero, including the whole return-value block.
            CardDataStruct CardData = new CardDataStruct();
            // Conversion overflow, a null entity part or a missing native library are all caught
            // and reported as false.
            try
            {
                //将需要写入卡中的信息，赋给CardData变量
                CardData.iCardKind = clsCardEntity.m_iCardKind;

                CardData.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
                CardData.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                // iSupper is always sent as 0 from this method.
                CardData.iSupper = 0;

                //系统参数
                CardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10);
                // System amounts go to the card in tenths, like the limit amount above, so 12.5
                // becomes 125. Convert.ToInt32 rounds halves to even, so 0.25 × 10 = 2.5 becomes
                // 2.
                CardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10);
                CardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 10);
                CardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);
                //阶梯价格
                CardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);
                // Prices are sent in hundredths (3.45 becomes 345), and the tier tonnages on the
                // following lines go in tenths (20.5 becomes 205).
                CardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100);
                CardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100);
                CardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1 * 10);
                CardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2 * 10);

                //时钟参数
                CardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                // The year was cut to two digits just above, so 2024 is written as 24. The rest of
                // the clock is copied unchanged.
                CardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                CardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                CardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                CardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                CardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                //用户参数
                CardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // The amount is sent in tenths, and ReadCardData reads it back by dividing by
                // 10.0.
                CardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
                CardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // The struct is passed by value, so only the return code comes back; 0 means the
                // card was written.
                if (WriteCard(CardData) == 0)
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
        /// 读卡信息
        /// </summary>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // sDate holds the date text built from the two-digit year and month that a user card
            // returns.
            CardDataStruct CardData = new CardDataStruct();
            string sDate;
            try
            {
                // The entity is changed only when the native read returns 0. Otherwise it is left
                // as the caller passed it.
                if (ReadCard(ref CardData) == 0)
                {
                    // The kind and the system code are copied before branching, so they are set
                    // for every card kind.
                    clsCardEntity.m_iCardKind = CardData.iCardKind;
                    //系统码
                    clsCardEntity.m_clsSystemPara.m_iSysCode = CardData.iSysCode;
                    //用户卡
                    if (CardData.iCardKind == 1)
                    {
                        // Kind 1 is a user card. Any other value, including 0, takes the else
                        // branch.
                        clsCardEntity.m_iMeterNo = CardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = CardData.srtUserPara.srtReturnValue.iFlag;
                        // Dividing by 1.0 only converts to double, so these readings keep the
                        // native units with no scaling, unlike the amount written in tenths.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)(CardData.srtUserPara.srtReturnValue.iTotalAmount / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount1 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount2 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount3 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount4 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount5 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount6 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount7 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount8 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount9 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount10 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11 = (double)(CardData.srtUserPara.srtReturnValue.iUserAmount11 / 1.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = CardData.srtUserPara.srtReturnValue.iOverFlat;
                        // Status and flag values are copied as integers without interpretation.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = CardData.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = CardData.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = CardData.srtUserPara.srtReturnValue.iSetFlag;

                        //有些表返回的刷卡日期的年月值有缺失，返回年月值为0，因此此处做容错处理
                        try
                        {
                            // Builds yyyy-MM-dd text with the day fixed at 01. Year 24 and month 3
                            // give "2024-03-01", and D2 padding turns year 5 into "2005".
                            sDate = "20" + CardData.srtUserPara.srtReturnValue.iYear.ToString("D2") + "-" + CardData.srtUserPara.srtReturnValue.iMonth.ToString("D2") + "-01";
                            // A month of 0 gives "2000-00-01", which DateTime.Parse rejects, so
                            // the catch below applies.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse(sDate);
                        }
                        catch
                        {
                            // 1900-01-01 marks a date the card could not supply; the rest of the
                            // read still succeeds.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01");
                        }
                        //重写本地
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = (double)(CardData.srtUserPara.iAmount / 10.0);
                    }
                    else
                    {
                        //系统参数
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = (double)(CardData.srtSysPara.iStoredAmount / 10.0);
                        // Settings come back divided by the factors used when writing: 125 gives
                        // 12.5 for the amounts here, and 205 gives 20.5 for the tonnages below.
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = (double)(CardData.srtSysPara.iOverFlat / 10.0);
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = (double)(CardData.srtSysPara.iWeakPrompt / 10.0);
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = (double)(CardData.srtSysPara.iLimitAmount / 10.0);

                        //时钟参数
                        clsCardEntity.m_clsTimePara.m_iYear = CardData.srtOtherPara.iYear;
                        // The year stays in its two-digit card form, so a card written with 2024
                        // reads back as 24 and the entity year is no longer four digits.
                        clsCardEntity.m_clsTimePara.m_iMonth = CardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = CardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = CardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = CardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = CardData.srtOtherPara.iSec;

                        //阶梯价格
                        clsCardEntity.m_clsPricePara.m_dTon1 = (double)(CardData.srtPricePara.iTon1 / 10.0);
                        clsCardEntity.m_clsPricePara.m_dTon2 = (double)(CardData.srtPricePara.iTon2 / 10.0);
                        // Prices come back from hundredths, so 345 gives 3.45.
                        clsCardEntity.m_clsPricePara.m_dPrice1 = (double)(CardData.srtPricePara.iPrice1 / 100.0);
                        clsCardEntity.m_clsPricePara.m_dPrice2 = (double)(CardData.srtPricePara.iPrice2 / 100.0);
                        clsCardEntity.m_clsPricePara.m_dPrice3 = (double)(CardData.srtPricePara.iPrice3 / 100.0);
                    }
                    return true;
                }
                // Any non-zero native result ends here as false.
                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region "结构体"

        /// <summary>
        /// 系统参数
        /// </summary>
        public struct SysParaStruct
        {
            //拉闸金额
            public Int32 iOverFlat;
            //报警金额
            public Int32 iLimitAmount;
            //预付金额
            public Int32 iStoredAmount;
            //弱告警金额
            public Int32 iWeakPrompt;

        }

        /// <summary>
        /// 用户参数    
        /// </summary>
        public struct UserParaStruct
        {
            //用户号
            public Int32 iUserNo;
            //金额
            public Int32 iAmount;
            //存储单号    
            public Int32 iSavingNo;
            //返回值
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// Holds the readings a user card brings back from the meter. All fields are Int32 in the
        /// sequential order the native code lays them out, so no field can be added or moved unless
        /// the DLL agrees.
        /// </summary>
        public struct ReturnValueStruct
        {
            public Int32 iTotalAmount;
            public Int32 iOverFlat;
            public Int32 iMagneticStatus;
            public Int32 iElectric;
            public Int32 iOpenStatus;
            public Int32 iCloseStatus;
            public Int32 iUserFlag;
            public Int32 iSetFlag;
            public Int32 iFlag;
            public Int32 iUserAmount;
            public Int32 iUserAmount1;
            public Int32 iUserAmount2;
            public Int32 iUserAmount3;
            public Int32 iUserAmount4;
            public Int32 iUserAmount5;
            public Int32 iUserAmount6;
            public Int32 iUserAmount7;
            public Int32 iUserAmount8;
            public Int32 iUserAmount9;
            public Int32 iUserAmount10;
            public Int32 iUserAmount11;
            /// <summary>
            /// The two-digit year and the month of the swipe date, which ReadCardData combines into
            /// the first day of that month.
            /// </summary>
            public Int32 iYear;
            public Int32 iMonth;

        }

        /// <summary>
        /// 阶梯价格    
        /// </summary>
        public struct PriceParaStruct
        {
            /// <summary>
            /// Tier tonnage limits, held on the card in tenths.
            /// </summary>
            public Int32 iTon1;
            public Int32 iTon2;
            //第一阶梯用水单价
            public Int32 iPrice1;
            //第二阶梯用水单价
            public Int32 iPrice2;
            //第三阶梯用水单价
            public Int32 iPrice3;
        }

        /// <summary>
        /// 读取时间信息
        /// </summary>
        public struct OtherParaStruct
        {
            /// <summary>
            /// Clock fields. The year is held as two digits, as WriteCardData writes it.
            /// </summary>
            public Int32 iYear;
            public Int32 iMonth;
            public Int32 iDay;
            public Int32 iHour;
            public Int32 iMin;
            public Int32 iSec;
            public Int32 iTotalAmount;
            public Int32 iDemoAmount;
        }

        /// <summary>
        /// 数据结构
        /// </summary>
        public struct CardDataStruct
        {
            //卡类型（1-用户卡 254-系统卡 255-功能卡 0-未初始化{卡也不是}）
            public Int32 iCardKind;
            //水表类型
            public Int32 iMeterKind;
            //系统参数
            public Int32 iSysCode;
            //系统参数
            public Int32 iSupper;
            //主卡参数
            public SysParaStruct srtSysPara;
            //用户参数
            public UserParaStruct srtUserPara;
            //阶梯价格
            public PriceParaStruct srtPricePara;
            //读取返回、时间
            public OtherParaStruct srtOtherPara;

        }

        #endregion

    }
}
