/*
 * Converts a card entity to and from the native block of T5557Card5.dll, with a hex encoding of
 * several numeric identifiers. WriteCardData reads the decimal digits of the system password,
 * system code and meter number as hexadecimal. It also sets the top bit of the meter number,
 * scales prices to tenths and passes the block by value. ReadCardData fills a zeroed block, then
 * copies meter return data for card kind 1, or system, time and price settings for any other kind,
 * turning hex digits back into decimal. A nonzero native return or any exception gives false.
 */
using System;
using System.Runtime.InteropServices;
using Bus.Public;
using Bus.Entity;

namespace Bus.Card
{
    public class T5557Card5 : Card_Base
    {
        struct SysParaStruct
        {
            public int iSysCode;
            public int iWeakPrompt;
            public int iOverFlat;
        }
        struct ReturnParaStruct
        {
            public int iMotStatus;
            public int iOverFlat;
            public int iElectric;
            public int iErrorFlag;
            public int iErrorCode;
            public int iTotalAmount;
            public int iFlag;
        };
        struct UserParaStruct
        {
            public int iCardNo;
            public int iUserNo;
            public int iMoney;
            public int iSavingNo;
            public int iTotalSavingNo;
            public ReturnParaStruct srtReturnValue;
        };
        struct PriceParaStruct
        {
            public int iTon1;
            public int iTon2;
            public int iPrice1;
            public int iPrice2;
            public int iPrice3;
        };
        struct OtherParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
            public int iTotalAmount;
            public int iDemoAmount;
        };
        /// <summary>
        /// Marshalled as consecutive ints in declaration order, nested structs included, so this
        /// layout has to match the native block.
        /// </summary>
        struct CardDataStruct
        {
            public int iSysPsw;
            public int iCardKind;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public PriceParaStruct srtPricePara;
            public OtherParaStruct srtOtherPara;
        };

        [DllImport("T5557Card5.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card5.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The decimal digits are read as hex, e.g. a password of 1234 becomes 0x1234 =
                // 4660. A negative value prints a leading minus sign, which fails to parse and
                // makes the write return false.
                srtCardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                srtCardData.srtSysPara.iSysCode = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Weak prompt and iOverFlat are written as rounded whole numbers with no scaling.
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                
                // Year is cut to two digits, e.g. 2031 becomes 31.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // Meter digits are parsed as hex and the top bit is ORed in, e.g. 12345678 becomes
                // 0x92345678, a negative int. A meter number with more than eight digits exceeds
                // UInt32 and throws OverflowException, so the write returns false.
                srtCardData.srtUserPara.iUserNo = unchecked((int)0x80000000) | (int)UInt32.Parse(clsCardEntity.m_iMeterNo.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Card number is always 0, and money is a rounded whole number with no scaling.
                srtCardData.srtUserPara.iCardNo = 0;
                srtCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                srtCardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;

                // Prices go on the card in tenths, e.g. 2.3 becomes 23, while tonnage stays in
                // whole units.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 10.0);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 10.0);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 10.0);
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);

                if (T5557Card5.WriteCard(srtCardData) == 0)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Zeroed first, so fields the native call does not fill read as 0.
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                if (T5557Card5.ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Card kind 1 carries the meter's returned data; other kinds carry system,
                    // time and price settings.
                    if (srtCardData.iCardKind == 1)
                    {
                        // The top bit is masked off and the hex digits are read back as
                        // decimal, which reverses the encoding in WriteCardData; a number with a
                        // hex letter in it throws, and the read returns false.
                        clsCardEntity.m_iMeterNo = Int32.Parse((srtCardData.srtUserPara.iUserNo & 0x7FFFFFFF).ToString("X8"));
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Total amount is stored in tenths, e.g. 123 gives 12.3; money is taken
                        // unscaled, matching the write.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // The other flag is 0 only when the error code is exactly 1, and 1 for
                        // every other code, including 0.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = (srtCardData.srtUserPara.srtReturnValue.iErrorCode == 1) ? 0 : 1;

                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = (double)srtCardData.srtUserPara.iMoney;
                    }
                    else
                    {
                        // The inner try keeps a bad conversion from failing the whole read.
                        // ToString("X8") followed by Int32.Parse turns 0x1234 back into 1234, but
                        // a value with a hex letter throws, and then both password and system code
                        // are set to 0 even if only one failed.
                        try
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(srtCardData.iSysPsw.ToString("X8"));
                            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }

                        // System values and tonnage are copied unscaled and prices are divided by
                        // 10.0, mirroring WriteCardData; the year stays two-digit.
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = (double)srtCardData.srtSysPara.iOverFlat;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = (double)srtCardData.srtSysPara.iWeakPrompt;

                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        clsCardEntity.m_clsPricePara.m_dTon1 = (double)srtCardData.srtPricePara.iTon1;
                        clsCardEntity.m_clsPricePara.m_dTon2 = (double)srtCardData.srtPricePara.iTon2;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = (double)srtCardData.srtPricePara.iPrice1 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = (double)srtCardData.srtPricePara.iPrice2 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice3 = (double)srtCardData.srtPricePara.iPrice3 / 10.0;
                    }

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }        
    }
}
