/*
 * Converts a CardEntity to and from the integer struct exchanged with the native WriteCard and
 * ReadCard functions of T5557Card7.dll. WriteCardData copies system, time, user and three date
 * values into a zeroed struct, rounding the double amounts to whole integers and cutting years to
 * two digits. It succeeds only when the native call returns 0. ReadCardData lets ReadCard fill a
 * zeroed struct by reference and rebuilds the three dates from their two-digit parts. It then
 * copies back either the meter return values or the system and time values, depending on the card
 * kind. No serial port or password is sent, and any exception becomes false.
 */
using System;
using System.Runtime.InteropServices;

using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// Overrides the two Card_Base methods and holds no fields, so each call works only on its own
    /// local struct.
    /// </summary>
    public sealed class T5557Card7 : Card_Base
    {
        /// <summary>
        /// Sequential layout by default, so the field order here and inside each nested struct is
        /// the binary layout the DLL reads. Unlike the struct in T5557Card29 it has no port or
        /// password fields.
        /// </summary>
        private struct CardDataStruct
        {
            /// <summary>读写卡动作标志</summary>
            public int iCardKind;
            /// <summary>用户参数</summary>
            public UserParaStruct srtUserPara;
            /// <summary>系统参数</summary>
            public SysParaStruct srtSysPara;
            /// <summary>日期参数</summary>
            public DateParaStruct srtDatePara;
            /// <summary>其他参数</summary>
            public OtherParaStruct srtOtherPara;
        }
        /// <summary>
        /// Each date is split into a two-digit year, a month and a day, which WriteCardData
        /// produces and ReadCardData reassembles.
        /// </summary>
        private struct DateParaStruct
        {
            public int iOpenYear;
            public int iOpenMonth;
            public int iOpenDay;
            public int iBeginYear;
            public int iBeginMonth;
            public int iBeginDay;
            public int iEndYear;
            public int iEndMonth;
            public int iEndDay;
        }
        /// <summary>
        /// WriteCardData fills only the six time fields. The readings, thresholds and counters here
        /// stay zero on write, and ReadCardData does not copy them back.
        /// </summary>
        private struct OtherParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
            public int iOverHour;
            public int iMotStatus;          //电机状态 0-正转停 1-正转开 2-反转开 3-反转停
            public int iElectric;           //标志电 0-无电 1-有电
            public int iOpenValue;          //开阀阀值
            public int iCloseValue;         //关阀阀值
            public int iWeakPrompt;         //欠费阀值
            public int iOverFlat;           //透支阀值
            public int iLimitAmount;        //0.001
            public int iLeaveAmount;        //0.01
            public int iTotalAmount;        //0.01
            public int iChargeAmount;       //0.01
            public int iSavingNo;           //当前购电次数
            public int iChangeFlag;
        }
        /// <summary>
        /// Filled by ReadCard and copied into the entity's read parameters when the kind is 1; the
        /// open and close thresholds are not copied.
        /// </summary>
        private struct ReturnValueStruct
        {               //返回值
            public int iLeaveAmount;        //剩余金额  0.01
            public int iTotalAmount;        //累计用量  0.01
            public int iChargeAmount;       //累计充值金额              0.01
            public int iOverflatAmount;     //透支金额
            public int iMotStatus;          //电机状态 0-正转停 1-正转开 2-反转开 3-反转停
            public int iElectric;           //标志电 0-无电 1-有电
            public int iOpenValue;          //开阀阀值
            public int iCloseValue;         //关阀阀值
            public int iFlag;//返回标志（表内操作与卡操作）
        }
        /// <summary>
        /// iOrder is written but never read back. The other four values are rounded on write and
        /// copied back as whole numbers.
        /// </summary>
        private struct SysParaStruct
        {
            public int iOverFlat;           //透支阀值
            public int iLimitAmount;        //0.001
            public int iStoredAmount;       //0.01
            public int iWeakPrompt;         //欠费阀值
            public int iOrder;              //表的排序号
        }
        private struct UserParaStruct
        {
            public int iNewFlag;            //0-改写  1-新用户
            public int iUserNo;
            public int iAmount;             //万经元
            public int iSavingNo;           //购电次数
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// WriteCard receives a copy of the struct; ReadCard gets it by reference, so the DLL's
        /// values land in the caller's struct.
        /// </summary>
        [DllImport("T5557Card7.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);
        [DllImport("T5557Card7.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // All-zero start, so the return block and the other-parameter counters reach the DLL
            // as 0.
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;

                srtCardData.srtSysPara.iOrder = clsCardEntity.m_clsSystemPara.m_iOrder;
                // Convert.ToInt32 rounds to the nearest integer with halves going to the even one,
                // so 2.5 becomes 2 and 3.5 becomes 4. No unit scaling is applied, and values
                // outside int range throw.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);

                // Two-digit year; ReadCardData copies it back without the century.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // Maps the flag to the 1 or 0 the struct expects.
                if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
                {
                    srtCardData.srtUserPara.iNewFlag = 1;
                }
                else
                {
                    srtCardData.srtUserPara.iNewFlag = 0;
                }
                // The meter number goes out unchanged, and ReadCardData copies it back unchanged.
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // The amount is rounded to a whole number with no scaling.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // Years keep two digits, so a year ending in 05 is sent as 5; the reader's D2
                // format restores the leading zero.
                srtCardData.srtDatePara.iOpenYear = clsCardEntity.m_clsDatePara.m_dtOpenDate.Year % 100;
                srtCardData.srtDatePara.iOpenMonth = clsCardEntity.m_clsDatePara.m_dtOpenDate.Month;
                srtCardData.srtDatePara.iOpenDay = clsCardEntity.m_clsDatePara.m_dtOpenDate.Day;

                srtCardData.srtDatePara.iBeginYear = clsCardEntity.m_clsDatePara.m_dtBeginDate.Year % 100;
                srtCardData.srtDatePara.iBeginMonth = clsCardEntity.m_clsDatePara.m_dtBeginDate.Month;
                srtCardData.srtDatePara.iBeginDay = clsCardEntity.m_clsDatePara.m_dtBeginDate.Day;

                srtCardData.srtDatePara.iEndYear = clsCardEntity.m_clsDatePara.m_dtEndDate.Year % 100;
                srtCardData.srtDatePara.iEndMonth = clsCardEntity.m_clsDatePara.m_dtEndDate.Month;
                srtCardData.srtDatePara.iEndDay = clsCardEntity.m_clsDatePara.m_dtEndDate.Day;

                // Zero from the DLL is success; any other code becomes false.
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
                // Overflow from rounding and errors loading or calling the DLL end here as false.
                return false;
            }
        }

        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            // Reused for each of the three date strings.
            string strDate;

            try
            {
                // Nothing is set before the call, so the DLL receives an all-zero struct to fill.
                if (ReadCard(ref srtCardData) == 0)
                {
                    // Copied on every successful read, so the caller can tell which group of
                    // fields follows.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // Kind 1 copies the user and return values plus the dates. Any other kind
                    // copies the dates plus the system and time values. In both cases the other
                    // group of entity fields keeps its previous values.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        // Return values are copied as the raw integers from the card, with no
                        // division.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtReturnValue.iOverflatAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount;
                        try
                        {
                            // Builds the text "20" followed by the two-digit year, month and day.
                            // Stored years 0 to 99 therefore map into 2000 to 2099 before
                            // DateTime.Parse reads the result.
                            strDate = "20" + srtCardData.srtDatePara.iOpenYear.ToString("D2") + "-" + srtCardData.srtDatePara.iOpenMonth.ToString("D2") + "-" + srtCardData.srtDatePara.iOpenDay.ToString("D2");
                            clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(strDate);

                            strDate = "20" + srtCardData.srtDatePara.iBeginYear.ToString("D2") + "-" + srtCardData.srtDatePara.iBeginMonth.ToString("D2") + "-" + srtCardData.srtDatePara.iBeginDay.ToString("D2");
                            clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(strDate);

                            strDate = "20" + srtCardData.srtDatePara.iEndYear.ToString("D2") + "-" + srtCardData.srtDatePara.iEndMonth.ToString("D2") + "-" + srtCardData.srtDatePara.iEndDay.ToString("D2");
                            clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(strDate);
                        }
                        catch
                        {
                            // Any failure among the three parses, such as a month of 0, sets all
                            // three dates to 1900-01-01 and discards dates that had already
                            // parsed.
                            clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse("1900-01-01");
                            clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse("1900-01-01");
                            clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse("1900-01-01");
                        }
                    }
                    else
                    {
                        // Same date rebuilding and fallback as the kind 1 branch.
                        try
                        {
                            strDate = "20" + srtCardData.srtDatePara.iOpenYear.ToString("D2") + "-" + srtCardData.srtDatePara.iOpenMonth.ToString("D2") + "-" + srtCardData.srtDatePara.iOpenDay.ToString("D2");
                            clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(strDate);

                            strDate = "20" + srtCardData.srtDatePara.iBeginYear.ToString("D2") + "-" + srtCardData.srtDatePara.iBeginMonth.ToString("D2") + "-" + srtCardData.srtDatePara.iBeginDay.ToString("D2");
                            clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(strDate);

                            strDate = "20" + srtCardData.srtDatePara.iEndYear.ToString("D2") + "-" + srtCardData.srtDatePara.iEndMonth.ToString("D2") + "-" + srtCardData.srtDatePara.iEndDay.ToString("D2");
                            clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(strDate);
                        }
                        catch
                        {
                            clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse("1900-01-01");
                            clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse("1900-01-01");
                            clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse("1900-01-01");
                        }

                        // System values return as whole-number doubles, with no scaling; iOrder is
                        // not read back.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

                        // The year stays as the two digits stored on the card.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
                    }
                    // True reports only that ReadCard returned 0.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Exceptions outside the guarded date parses end here as false.
                return false;
            }
        }
    }
}
