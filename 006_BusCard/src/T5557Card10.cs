/*
 * Exchanges card data with the native T5557Card10.dll through one nested CardDataStruct.
 * WriteCardData copies a CardEntity's system, time and user values into the struct together and
 * passes it to WriteCard. ReadCardData lets ReadCard fill a struct and copies back one group of
 * values chosen by card kind. Kind 1 fills the meter number and the returned meter values; any
 * other kind fills the system and time values. Both methods report a nonzero native result or any
 * exception as false.
 */
using System;
using Bus.Entity;
using System.Runtime.InteropServices;

namespace Bus.Card
{
    internal class T5557Card10 : Card_Base
    {
        private struct OtherParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
        }

        /// <summary>
        /// Filled by ReadCard; WriteCardData never sets it, so it goes out as all zeros from the
        /// freshly created struct.
        /// </summary>
        private struct ReturnValueStruct
        {
            public int iOverflatAmount;
            public int iMagneticCount;
            public int iChargeAmount;
            public int iDecimalBit;
            public int iLeaveAmount;
            public int iTotalAmount;
            public int iFlag;
        }

        private struct SysParaStruct
        {
            public int iRate;
            public int iWeakPrompt;
            public int iOverFlat;
            public int iLimitAmount;
            public int iStoredAmount;
            public int iMeterKind;
        }

        private struct UserParaStruct
        {
            public int iNewFlag;
            public int iUserNo;
            public int iAmount;
            public int iSavingNo;
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// Top-level record handed to the DLL. Struct fields are laid out in declaration order by
        /// default, so reordering or retyping any field here or in a nested struct shifts every
        /// later field the native side sees.
        /// </summary>
        private struct CardDataStruct
        {
            public int iCardKind;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        }

        /// <summary>
        /// Takes the record by value, so the native side gets a copy and nothing it changes comes
        /// back to the caller.
        /// </summary>
        [DllImport("T5557Card10.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// Passed by ref so the DLL can fill the caller's struct; both methods treat a return of 0
        /// as success.
        /// </summary>
        [DllImport("T5557Card10.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #region 重载父方法
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity">卡的信息</param>
        /// <returns>写卡是否成功</returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts with every field zero, so the return-value block and anything not assigned
            // below are sent as 0.
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                //卡类型
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;

                // The card's iRate slot is fed from m_iMeterNum, and ReadCardData copies it back
                // into m_iMeterNum, so the two stay paired.
                srtCardData.srtSysPara.iRate = clsCardEntity.m_clsSystemPara.m_iMeterNum;

                // Convert.ToInt32 rounds to the nearest int with ties to even (12.5 becomes 12,
                // 13.5 becomes 14). A value beyond int range throws OverflowException, which the
                // catch turns into false.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);

                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);

                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);

                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);

                srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;

                // Only the last two digits of the year are written: 2024 goes out as 24, and a
                // later read hands back 24, not 2024.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;

                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;

                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;

                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;

                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;

                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;

                // Only meter parameter set 1 is used, since the struct carries a single user
                // record.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);

                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // The bool is sent as 1 or 0 because the native struct holds it as an int.
                if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
                {
                    srtCardData.srtUserPara.iNewFlag = 1;
                }
                else
                {
                    srtCardData.srtUserPara.iNewFlag = 0;
                }

                // Zero from the DLL means success; any other code becomes false and the code
                // itself is not kept.
                int iResult = WriteCard(srtCardData);

                if (iResult == 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // Any exception ends here as false. Examples are a null sub-object in the entity,
                // or a DLL that cannot be loaded or whose entry point cannot be found.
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
                    // The card kind is stored before branching, so callers can tell which group of
                    // entity fields below was refreshed.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Kind 1 refreshes only the meter number, the returned values and the amount.
                    // Every other kind refreshes only system and time values. Entity fields not
                    // assigned in the chosen branch keep whatever they held before.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Each int is widened to a double field with no scaling, so 350 reads back
                        // as 350.0.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtReturnValue.iMagneticCount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtReturnValue.iOverflatAmount;

                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount;
                    }
                    else
                    {
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;

                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;

                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

                        // The year comes back as the two digits WriteCardData stored, for example
                        // 24.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;

                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;

                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;

                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;

                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;

                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        clsCardEntity.m_clsSystemPara.m_iMeterNum = srtCardData.srtSysPara.iRate;
                    }

                    return true;
                }
                // A nonzero DLL result returns before any entity field is touched.
                return false;
            }
            catch
            {
                // An exception after m_iCardKind was set, such as a null m_clsMeterPara1, leaves
                // the entity partly updated while still returning false.
                return false;
            }
        }

        #endregion
    }
}
