/*
 * Exchanges card data with the native T5557Card43.dll for a card holding a system block and user
 * records for four meters. WriteCardData builds a zeroed CardDataStruct from a CardEntity. It
 * reparses the password, system code and meter number from decimal digits as hex, and scales level
 * and maximum amount by ten. It fills only the meter slot named by m_iOperateBlock, then calls
 * WriteCard. ReadCardData lets ReadCard fill the struct and, by card kind, copies back either all
 * four meter records or the system and time values, undoing the hex and scaling steps. A nonzero
 * native result or any exception yields false.
 */
using System;
using Bus.Entity;
using System.Runtime.InteropServices;

namespace Bus.Card
{
    public class T5557Card43 : Card_Base
    {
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

        /// <summary>
        /// Per-meter results filled by ReadCard; WriteCardData never sets them, so they are sent as
        /// zero.
        /// </summary>
        private struct ReturnParaStruct
        {
            public int iMotStatus;
            public int iOverFlat;
            public int iElectric;
            public int iErrorFlag;
            public int iErrorCode;
            public int iLeaveAmount;
            public int iFlag;
        }

        /// <summary>
        /// One meter slot of the user block. UserParaStruct holds four of them, and a write fills
        /// only the one picked by m_iOperateBlock.
        /// </summary>
        private struct MeterParaStruct
        {
            public int iAmount;
            public int iSavingNo;
            public int iCloseDate;
            public ReturnParaStruct srtReturnValue;
        }

        private struct SysParaStruct
        {
            public int iSysCode;
            public int iOverFlat;
            public int iLevel;
            public int iMeterKind;
            public int iLimitAmount;
            public int iStoredAmount;
            public int iWeakPrompt;
            public int iStrongPrompt;
            public int iMaxAmount;
        }

        private struct UserParaStruct
        {
            public int iCardNo;
            public int iUserNo;
            public MeterParaStruct srtFirstMeter;
            public MeterParaStruct srtSecondMeter;
            public MeterParaStruct srtThirdMeter;
            public MeterParaStruct srtFourthMeter;
        }

        /// <summary>
        /// Handed whole to the DLL; fields are laid out in declaration order, so order and int size
        /// here and in every nested struct must match the native layout. iBlock carries the same
        /// slot number that selects which meter struct WriteCardData fills.
        /// </summary>
        private struct CardDataStruct
        {
            public int iSysPsw;
            public int iCardKind;
            public int iBlock;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        }



        /// <summary>
        /// By value: the DLL receives a copy and nothing comes back.
        /// </summary>
        [DllImport("T5557Card43.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// By ref so the DLL can fill the caller's struct; 0 is treated as success.
        /// </summary>
        [DllImport("T5557Card43.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #region 重载父方法
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity">卡的信息</param>
        /// <returns>写卡是否成功</returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // All fields start at zero, so unselected meter slots, every return block and the two
            // unset OtherParaStruct amounts are sent as 0.
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                //卡类型
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;

                //要操作的数据块
                srtCardData.iBlock = clsCardEntity.m_iOperateBlock;

                //系统密码
                srtCardData.iSysPsw = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);

                // Like the password above, the stored value's decimal digits are reparsed as hex:
                // a system code of 1234 becomes 0x1234 (4660), and a password of 12345678 becomes
                // 0x12345678. A minus sign, or more than eight digits, makes int.Parse throw and
                // the write returns false. ReadCardData reverses both with ToString("X8") and
                // ToString("X4").
                srtCardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);

                // Convert.ToInt32 rounds to the nearest int with ties to even; an out-of-range
                // value throws and the write returns false.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);

                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);

                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);

                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);

                srtCardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);

                // Level is sent in tenths: 2.5 becomes 25, and 2.46 gives 24.6, which rounds to
                // 25. ReadCardData divides by 10.0, so the second case reads back as 2.5.
                srtCardData.srtSysPara.iLevel = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel * 10);
                
                srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;

                // Maximum amount is also sent in tenths: 99.9 becomes 999 after rounding, and
                // ReadCardData divides it back by 10.0.
                srtCardData.srtSysPara.iMaxAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dMaxAmount*10.0);
                
                // Only the two-digit year is stored: 2024 goes out as 24 and reads back as 24.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;

                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;

                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;

                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;

                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;

                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // The meter number's decimal digits are parsed as hex, then the top two bits are
                // forced on: 1001 becomes 0x1001 and is sent as 0xC0001001. Numbers from 40000000
                // up reach into those top bits and are masked away on read. Nine or more digits
                // overflow UInt32, and the write returns false.
                srtCardData.srtUserPara.iUserNo = unchecked((int)0xc0000000) | (int)UInt32.Parse(clsCardEntity.m_iMeterNo.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                                
                // The card number is always sent as 0.
                srtCardData.srtUserPara.iCardNo = 0;

                // Only the slot matching m_iOperateBlock gets amount, saving number and close
                // date, each from the matching m_clsMeterPara object; the other slots stay zero. A
                // block number outside 1 to 4 fills no slot, but the write still goes ahead.
                if (clsCardEntity.m_iOperateBlock == 1)
                {
                    srtCardData.srtUserPara.srtFirstMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                    srtCardData.srtUserPara.srtFirstMeter.iCloseDate = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate;
                }
                else if (clsCardEntity.m_iOperateBlock == 2)
                {
                    srtCardData.srtUserPara.srtSecondMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
                    srtCardData.srtUserPara.srtSecondMeter.iCloseDate = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate;
                }
                else if (clsCardEntity.m_iOperateBlock == 3)
                {
                    srtCardData.srtUserPara.srtThirdMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
                    srtCardData.srtUserPara.srtThirdMeter.iCloseDate = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate;
                }
                else if (clsCardEntity.m_iOperateBlock == 4)
                {
                    srtCardData.srtUserPara.srtFourthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtFourthMeter.iSavingNo = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
                    srtCardData.srtUserPara.srtFourthMeter.iCloseDate = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate;
                }
                // Zero from the DLL means success; any other code becomes false and is not kept.
                int iResult = WriteCard(srtCardData);

                if (iResult == 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // Parse failures from the hex recoding, rounding overflow, null entity parts and
                // DLL load errors all end here as false.
                return false;
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="clsCardEntity">卡的信息</param>
        /// <returns>读卡是否成功</returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                int iResult = ReadCard(ref srtCardData);

                if (iResult == 0)
                {
                    // Stored before branching, so callers can tell whether meter fields or system
                    // fields were refreshed below.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    if (srtCardData.iCardKind == 1)
                    {
                        // Reverses the write: the top two bits are masked off, the rest is
                        // printed as eight hex digits and parsed as a decimal number, so
                        // 0xC0012345 becomes 12345. A digit A to F makes int.Parse throw and the
                        // whole read returns false.
                        clsCardEntity.m_iMeterNo = int.Parse((0x3fffffff & srtCardData.srtUserPara.iUserNo).ToString("X8"));

                        // All four meter records are copied the same way, whatever block was last
                        // written. The returned fields land in m_clsReadPara, and the amount and
                        // close date land in m_clsWritePara.
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iElectric;
                        // An error code of 1 gives 0, and any other code, including 0, gives 1.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = (srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iErrorCode==1)?0:1;
                        // Dividing by 1.0 only turns the int into a double; there is no scaling,
                        // so 500 reads back as 500.0.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtFirstMeter.iAmount / 1.0;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate = srtCardData.srtUserPara.srtFirstMeter.iCloseDate;

                        clsCardEntity.m_clsMeterPara2.m_iReturnFlag = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag = (srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iErrorCode == 1) ? 0 : 1;
                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtSecondMeter.iAmount / 1.0;
                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate = srtCardData.srtUserPara.srtSecondMeter.iCloseDate;

                        clsCardEntity.m_clsMeterPara3.m_iReturnFlag = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag = (srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iErrorCode == 1) ? 0 : 1;
                        clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtThirdMeter.iAmount / 1.0;
                        clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate = srtCardData.srtUserPara.srtThirdMeter.iCloseDate;

                        clsCardEntity.m_clsMeterPara4.m_iReturnFlag = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag = (srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iErrorCode == 1) ? 0 : 1;
                        clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtFourthMeter.iAmount / 1.0;
                        clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate = srtCardData.srtUserPara.srtFourthMeter.iCloseDate;
                    }
                    else
                    {
                        // Decodes by printing the values as hex and parsing that text as decimal:
                        // 0x12345678 becomes 12345678, and 0x1234 becomes 1234.
                        try
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srtCardData.iSysPsw.ToString("X8"));

                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            // If either hex text contains a digit A to F, both values fall back to
                            // 0, even a password that had already parsed, and the read still
                            // returns true.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;

                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }
                        

                        // The amounts and prompts are widened from int to double as they are,
                        // without the tenths scaling used for maximum amount and level.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;

                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;

                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;

                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtCardData.srtSysPara.iStrongPrompt;

                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

                        // Tenths back to units: 999 becomes 99.9.
                        clsCardEntity.m_clsSystemPara.m_dMaxAmount = srtCardData.srtSysPara.iMaxAmount/10.0;
                        
                        // Tenths back to units: 25 becomes 2.5.
                        clsCardEntity.m_clsSystemPara.m_dEleLevel = srtCardData.srtSysPara.iLevel / 10.0;
                        
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;

                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;

                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;

                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;

                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;

                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
                    }
                    
                    // True means the DLL read succeeded and one of the two branches copied its
                    // values.
                    return true;
                }
                // A nonzero DLL result returns before any entity field changes.
                return false;
            }
            catch
            {
                // A throw after m_iCardKind was set, such as the meter number parse failing,
                // leaves the entity partly updated while returning false.
                return false;
            }
        }

        #endregion

    }
}
