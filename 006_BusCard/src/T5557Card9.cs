/*
 * Converts a CardEntity to and from the flat integer record that the WriteCard and ReadCard
 * exports of T5557Card9.dll exchange. WriteCardData fills that record from the entity, rescaling
 * prices, reading decimal digits as hex nibbles and flagging the meter number, then hands it to
 * the native write. ReadCardData lets the native read fill a zeroed record and, when that returns
 * 0, copies values back: user and meter readings for card kind 1, and system, clock and price
 * settings for any other kind. Both methods return true only when the native call returns 0 and no
 * exception escapes.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

using Bus.Entity;
using System.Windows.Forms;

namespace Bus.Card
{
    public class T5557Card9:Card_Base
    {
        #region 模块级成员
        /// <summary>
        /// The write takes the record by value; the read takes it by reference so the native call
        /// can fill the caller's struct.
        /// </summary>
        [DllImport("T5557Card9.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card9.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);
        #endregion

        #region 函数体
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
                                    
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The decimal digits are reread as hex, so 12345678 becomes 0x12345678. A negative
                // value, or one longer than eight digits, throws, and the catch turns that into
                // false.
                srtCardData.iSysPsw = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), NumberStyles.AllowHexSpecifier);
                srtCardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), NumberStyles.AllowHexSpecifier);
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even one (2.5 gives 2, 3.5 gives 4). Values outside the int range throw.
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                // Only two digits are kept, so 2024 is stored as 24. ReadCardData copies the
                // two-digit year back without adding a century.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                // For example, meter 12345678 is read as 0x12345678, and ORing in the top bit
                // gives 0x92345678. The unchecked cast turns that into a negative int.
                srtCardData.srtUserPara.iUserNo = (int)(uint.Parse(clsCardEntity.m_iMeterNo.ToString(),NumberStyles.AllowHexSpecifier) | 0x80000000);
                srtCardData.srtUserPara.iCardNo = 0;
                // Money is rounded to a whole unit and not scaled, unlike the prices below.
                // ReadCardData copies it back unscaled.
                srtCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                srtCardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;
                // Prices are stored in thousandths, so 3.45 becomes 3450. ReadCardData divides by
                // 1000.0 to undo this.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1*1000);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2*1000);
                srtCardData.srtPricePara.iTon = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);           

                // Only 0 counts as success. Any other native code gives false, and the code itself
                // is not passed on.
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

        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // The struct starts with every field zeroed before the native read fills it.
            CardDataStruct srtCardData = new CardDataStruct();
                        
            try
            {
                if (ReadCard( ref srtCardData) == 0)
                {
                    // The card kind is stored even though the other entity fields are then filled
                    // for only one branch. Fields in the branch not taken keep their earlier
                    // values.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    if ( srtCardData.iCardKind == 1)
                    {
                        // Reverses the write by masking off the top bit and reading the hex
                        // digits back as decimal. Digits A to F make int.Parse throw, and the
                        // outer catch then returns false.
                        clsCardEntity.m_iMeterNo = int.Parse((srtCardData.srtUserPara.iUserNo & 0x7fffffff).ToString("X8"));
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // The meter total is stored in tenths, so 1234 is read as 123.4.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = Convert.ToDouble( srtCardData.srtUserPara.srtReturnValue.iTotalAmount)/10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // An error code of 1 maps to 0, and any other code maps to 1.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = (srtCardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1);
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.iMoney;
                    }
                    else 
                    {
                        // This try is nested so that a bad system code zeroes these two fields
                        // without failing the whole read. A record value of 0x1234ABCD prints as
                        // "1234ABCD", which int.Parse rejects, so both fields are set to 0 even
                        // when the first one parsed.
                        try
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srtCardData.iSysPsw.ToString("X8"));
                            // X4 pads to at least four digits and prints more when needed. For
                            // example, 0x0012 becomes "0012" and then 12.
                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse( srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        // The weak-prompt value is not taken from the card; a fixed 10 is set
                        // instead.
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = 10;
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / 1000.0d;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / 1000.0d;
                    }
                    // Any kind other than 1, including 0 in an unfilled record, takes the settings
                    // branch and still reports success.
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
        #endregion

        #region 结构体
        /// <summary>
        /// The field order and types set the marshalled memory layout. There are 28 32-bit ints in
        /// all, with nested structs laid out inline, for a total of 112 bytes.
        /// </summary>
        private struct CardDataStruct
        {
            public int iSysPsw;
            public int iCardKind;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public PriceParaStruct srtPricePara;
            public OtherParaStruct srtOtherPara;
        }                        

        private struct UserParaStruct
        {
            public int iCardNo;
            /// <summary>
            /// This holds the meter number in hex-nibble form with the top bit set by
            /// WriteCardData.
            /// </summary>
            public int iUserNo;
            public int iMoney;
            public int iSavingNo;
            public int iTotalSavingNo;
            public ReturnParaStruct srtReturnValue;
        }

        private struct OtherParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
            public int iTotalAmount;
            public int iDemoAmount;
        }

        private struct PriceParaStruct
        {
            public int iTon;
            public int iPrice1;
            public int iPrice2;
        }

        private struct ReturnParaStruct
        {
            public int iMotStatus;
            public int iOverFlat;
            public int iElectric;
            public int iErrorFlag;
            public int iErrorCode;
            /// <summary>
            /// The total is in tenths of the unit that ReadCardData exposes.
            /// </summary>
            public int iTotalAmount;
            public int iFlag;
        }

        private struct SysParaStruct
        {
            /// <summary>
            /// This holds the system code with its decimal digits packed as hex nibbles, so code
            /// 1234 is stored as 0x1234.
            /// </summary>
            public int iSysCode;
            public int iWeakPrompt;
            public int iOverFlat;
        }
        #endregion
    }
}
