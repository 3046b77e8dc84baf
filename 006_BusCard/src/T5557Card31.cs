/*
 * Converts between CardEntity and the native struct of the T5557Card31.dll card format, calling
 * that DLL's WriteCard and ReadCard directly rather than through Card13. WriteCardData zeroes a
 * struct, copies system limits, the clock and the meter number tagged with two high bits, then
 * writes. ReadCardData reads with no port set and unpacks user readings, including a last-use
 * date, for kind 1, or system settings otherwise. Apart from the total amount read in tenths,
 * amounts cross as unscaled whole numbers. Each method returns true only when the DLL returns 0
 * and turns any exception into false.
 */
using System;
using System.Runtime.InteropServices;//引用DLL
using Brametia.Files;
using Bus.Public;
using Bus.Entity;

namespace Bus.Card
{
    public class T5557Card31 : Card_Base
    {
        /// <summary>
        /// Marshaled in declaration order with nested structs inline, so field order and Int32
        /// widths must stay as declared; unlike Card13's layout there is no port field, so nothing
        /// is set before a read.
        /// </summary>
        private struct CardDataStruct  //卡结构
        {
            public Int32 iSysPsw;
            public Int32 iCardKind;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        }
        private struct UserParaStruct  //用户结构
        {
            public Int32 iUserNo;
            public Int32 iAmount;
            public Int32 iSavingNo;
            public ReturnParaStruct srtReturnValue;
        }
        /// <summary>
        /// Only ReadCard fills this; WriteCardData sends it zeroed along with srtOtherPara's two
        /// amount fields.
        /// </summary>
        private struct ReturnParaStruct
        {
            public Int32 iMotStatus;
            public Int32 iOverFlat;
            public Int32 iElectric;
            public Int32 iErrorFlag;
            public Int32 iErrorCode;
            public Int32 iLeaveAmount;
            public Int32 iTotalAmount;
            public Int32 iAmount;
            public Int32 iAmount1;
            public Int32 iAmount2;
            public Int32 iAmount3;
            public Int32 iAmount4;
            public Int32 iAmount5;
            public Int32 iLastYear;
            public Int32 iLastMonth;
            public Int32 iLastDay;
            public Int32 iFlag; //标注，补卡=2,换表补卡=3,补卡不能再用，换表补卡用时补删除
        }
        private struct SysParaStruct  //系统结构
        {
            public Int32 iSysCode;     
            public Int32 iOverFlat;
            public Int32 iLimitAmount;
            public Int32 iStoredAmount;
            public Int32 iWeakPrompt;
            public Int32 iStrongPrompt;
        }
        private struct OtherParaStruct //其它参数结构
        {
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
        /// Bound by export name to T5557Card31.dll. WriteCard gets a copy of the struct, ReadCard
        /// gets it by ref to fill, and 0 is the only return treated as success.
        /// </summary>
        [DllImport("T5557Card31.dll")]
        private static extern Int32 WriteCard(CardDataStruct srtCardData);
        [DllImport("T5557Card31.dll")]
        private static extern Int32 ReadCard(ref CardDataStruct srtCardData);
 
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        override public bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();           
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // Decimal digits of the entity value are reread as hex: password 5678 goes out as
                // 0x5678. A negative value or more than eight digits throws, and the write returns
                // false.
                srtCardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);

                // Same reinterpretation for the system code: 12 goes out as 0x12.
                srtCardData.srtSysPara.iSysCode = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Limits and prompts are rounded to whole numbers, ties to even, with no scaling,
                // and ReadCardData copies them back unchanged, so 7.6 returns as 8.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                srtCardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);

                // Only two year digits are written: 2024 goes out as 24, and a later read of a
                // system card returns 24.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // -1073741824 is 0xC0000000, the top two bits. They are OR-ed over the meter
                // number's digits reread as hex, so 1234 goes out as 0xC0001234; a negative meter
                // number throws and the write returns false.
                srtCardData.srtUserPara.iUserNo = -1073741824 | (Int32)UInt32.Parse(clsCardEntity.m_iMeterNo.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier); ;
                // Amount is rounded to a whole number with no scaling; ReadCardData divides it by
                // 1, so whole units come back.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // Any nonzero DLL code becomes false without being passed on.
                if (WriteCard(srtCardData) == 0)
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
        /// 读卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        override public bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            string strTime;

            try
            {
                // Nothing is set before the call; the DLL fills the struct through the ref.
                if (ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Kind 1 takes the user-card branch; every other kind value is read as a
                    // system card.
                    if (srtCardData.iCardKind == 1)
                    {
                        // Masking with 0x3FFFFFFF drops the two marker bits set on write. The
                        // hex text is then parsed as decimal, so 0xC0001234 becomes "00001234" and
                        // then 1234. Hex letters in the digits make int.Parse throw, and the whole
                        // read returns false.
                        clsCardEntity.m_iMeterNo = int.Parse((srtCardData.srtUserPara.iUserNo & 0x3FFFFFFF).ToString("X8"));

                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Leave amount and the five user amounts copy across unscaled, while total
                        // amount alone is in tenths: 125 reads as 12.5.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtReturnValue.iAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtReturnValue.iAmount1;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtReturnValue.iAmount2;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtReturnValue.iAmount3;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtReturnValue.iAmount4;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtReturnValue.iAmount5;

                        try
                        {
                            // Builds a "20yy-mm-dd" string with two-digit padding: year 24, month
                            // 3, day 7 gives "2024-03-07". A value that does not make a valid
                            // date, such as month 0, makes Parse throw, and the fallback date
                            // below is used while the read goes on.
                            strTime = "20" + srtCardData.srtUserPara.srtReturnValue.iLastYear.ToString("D2") + "-"
                                + srtCardData.srtUserPara.srtReturnValue.iLastMonth.ToString("D2") + "-" + srtCardData.srtUserPara.srtReturnValue.iLastDay.ToString("D2");
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strTime);
                        }
                        catch
                        {
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01 01:00:00");
                        }
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // Error code 1 maps to flag 0; any other code, including 0, maps to 1.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = srtCardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount / (double)1;
                    }
                    else //系统卡
                    {
                        try
                        {
                            // Undoes the hex reinterpretation: 0x5678 prints as "00005678" and
                            // parses as 5678. Hex letters make Parse throw, and both values fall
                            // back to 0 without failing the read.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srtCardData.iSysPsw.ToString("X8"));
                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;

                        }
                        // System values return exactly as stored, with no scaling, mirroring
                        // WriteCardData.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtCardData.srtSysPara.iStrongPrompt;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

                        // Year stays as the card's two digits.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
                    }                    
                    // True once the DLL read succeeds, even if the codes or the date took their
                    // fallbacks.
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
    }
}
