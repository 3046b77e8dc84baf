/*
 * Driver for a water-card type built on T5557Card6.dll. WriteCardData packs a CardEntity into the
 * native struct, and ReadCardData unpacks what the card returns. System password, system code and
 * meter number are kept in the entity as decimal integers whose digits are sent to the card as
 * hexadecimal, and the meter number also gets its top bit set on write. Money and prices travel in
 * hundredths, while prompt and overload amounts and tier tonnages go unscaled. A native result of
 * 0 means success, and other results and exceptions give false.
 */
using System;

using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// T5557Card6 水卡驱动
    /// </summary>
    public class T5557Card6 : Card_Base
    {
        #region "API"

        /// <summary>
        /// 写卡信息
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card6.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// 读卡信息
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card6.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #endregion

        #region "方法"

        /// <summary>
        /// 写卡信息
        /// </summary>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Fields not set below, including the return block, go to the native call as zero.
            CardDataStruct CardData = new CardDataStruct();
            // Hex parsing failures, conversion overflow, a null entity part or a missing DLL all
            // end in the catch and a false result.
            try
            {
                //将需要写入卡中的信息，赋给CardData变量
                CardData.iCardKind = clsCardEntity.m_iCardKind;

                // The password's decimal digits are read as hex, so 1234 becomes 0x1234 (4660). A
                // negative value, or one with more than eight digits, throws and the write fails.
                // The system code below and the meter number further down are converted the same
                // way, and the meter number then gets 0x80000000 set, so 123 becomes 0x80000123.
                CardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                //系统参数
                CardData.srtSysPara.iSysCode = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Prompt and overload amounts are rounded to whole units with no scale factor.
                CardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                CardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                //其它参数
                CardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                // The year was reduced to two digits just above, so 2024 is sent as 24.
                CardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                CardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                CardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                CardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                CardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                //用户编号
                CardData.srtUserPara.iUserNo = (Int32)(0x80000000 | UInt32.Parse(clsCardEntity.m_iMeterNo.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier));
                //卡号         
                CardData.srtUserPara.iCardNo = 0;
                //用户依次钱包
                CardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney * 100);
                //存储单号
                CardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                //总存储单号
                CardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;
                //阶梯价格
                CardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);
                // Prices go in hundredths (2.5 becomes 250), while the tier tonnages on the
                // following lines are only rounded.
                CardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100);
                CardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100);
                CardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
                CardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);

                // The struct is passed by value, and success rests on the native return code 0
                // alone.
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
            // ReadCard fills this struct in place. The entity is changed only when that call
            // returns 0.
            CardDataStruct CardData = new CardDataStruct();
            try
            {
                if (ReadCard(ref CardData) == 0)
                {
                    // Kind 1 takes the user branch. Any other kind, including 0, takes the else
                    // branch.
                    clsCardEntity.m_iCardKind = CardData.iCardKind;
                    //用户卡
                    if (CardData.iCardKind == 1)
                    {
                        // Masking drops the top bit set on write, then the hex digits are
                        // read back as decimal: 0x80000123 gives "00000123" and 123. Hex digits
                        // A-F throw and fall to the outer catch.
                        clsCardEntity.m_iMeterNo = Int32.Parse((CardData.srtUserPara.iUserNo & 0x7FFFFFFF).ToString("X8"));
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = CardData.srtUserPara.srtReturnValue.iFlag;
                        // The total is read in tenths, so 125 becomes 12.5.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)(CardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = CardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = CardData.srtUserPara.srtReturnValue.iElectric;

                        // m_iOtherFlag becomes 0 for error code 1 and 1 for any other code,
                        // including 0. The money below comes back from hundredths, so 1234 gives
                        // 12.34.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = CardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1;
                        //重写本地
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = (double)(CardData.srtUserPara.iMoney / 100.0);

                    }
                    else
                    {
                        //系统码
                        try
                        {
                            // Reverses the write conversion: hex digits are printed and then
                            // parsed as decimal. So 0x1234 prints as "00001234" and gives 1234,
                            // and system code 0x0101 prints as "0101" and gives 101.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(CardData.iSysPsw.ToString("X8"));
                            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(CardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            // Any hex digit from A to F makes the decimal parse fail. Both values
                            // are then zeroed, and the rest of the settings are still read.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;

                        }
                        // Overload and prompt amounts come back unscaled, as they were written.
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = (double)CardData.srtSysPara.iOverFlat;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = CardData.srtSysPara.iWeakPrompt;
                        //时钟参数
                        clsCardEntity.m_clsTimePara.m_iYear = CardData.srtOtherPara.iYear;
                        // The year stays two-digit, so a card written with 2024 reads back 24.
                        clsCardEntity.m_clsTimePara.m_iMonth = CardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = CardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = CardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = CardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = CardData.srtOtherPara.iSec;
                        //阶梯价格
                        clsCardEntity.m_clsPricePara.m_dTon1 = (double)CardData.srtPricePara.iTon1;
                        // Tonnages are unscaled, while the prices below come back from hundredths,
                        // so 250 gives 2.5.
                        clsCardEntity.m_clsPricePara.m_dTon2 = (double)CardData.srtPricePara.iTon2;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = (double)(CardData.srtPricePara.iPrice1 / 100.0);
                        clsCardEntity.m_clsPricePara.m_dPrice2 = (double)(CardData.srtPricePara.iPrice2 / 100.0);
                        clsCardEntity.m_clsPricePara.m_dPrice3 = (double)(CardData.srtPricePara.iPrice3 / 100.0);


                    }
                    return true;
                }
                // A non-zero native result leaves the entity as it was passed in.
                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region "私有结构体"

        /// <summary>
        /// 系统参数
        /// </summary>
        private struct SysParaStruct
        {
            //系统代码 
            public Int32 iSysCode;
            //弱告警金额
            public Int32 iWeakPrompt;
            //过载
            public Int32 iOverFlat;

        }

        /// <summary>
        /// 用户参数    
        /// </summary>
        private struct UserParaStruct
        {
            //卡号 
            public Int32 iCardNo;
            //用户号
            public Int32 iUserNo;
            //用户一次钱包
            public Int32 iMoney;
            //用户存储单号    
            public Int32 iSavingNo;
            //总存储单号   
            public Int32 iTotalSavingNo;
            //返回值
            public ReturnParaStruct srtReturnValue;
        }

        /// <summary>
        /// 返回值
        /// </summary>
        private struct ReturnParaStruct
        {
            //阀门状态
            public Int32 iMotStatus;
            //过载    
            public Int32 iOverFlat;
            //电量计数
            public Int32 iElectric;
            //存储标志
            public Int32 iErrorFlag;
            //异常错误码
            public Int32 iErrorCode;
            //总购量
            public Int32 iTotalAmount;
            //返回标志     
            public Int32 iFlag;
        }

        /// <summary>
        /// 阶梯价格    
        /// </summary>
        private struct PriceParaStruct
        {
            /// <summary>
            /// Whole-unit tier tonnages; the prices that follow are in hundredths.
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
        private struct OtherParaStruct
        {
            /// <summary>
            /// Clock fields shared by write and read, with the year in two-digit form. As in every
            /// struct here, the fields are Int32 in sequential order and must match the native
            /// layout, where iSysPsw comes before iCardKind.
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
        private struct CardDataStruct
        {
            //系统密码
            public Int32 iSysPsw;
            //卡类型（1-用户卡 254-系统卡 255-功能卡 0-未初始化{卡也不是}）
            public Int32 iCardKind;
            //系统参数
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
