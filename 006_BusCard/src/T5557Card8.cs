/*
 * Moves card data between a card entity and a native card library through two platform-invoke
 * entry points. WriteCardData flattens the entity's system, time, user and date parameters into a
 * nested struct of ints and hands it to WriteCard. ReadCardData lets ReadCard fill the same struct
 * and copies fields back into the entity, choosing which groups to copy by card kind. Amounts
 * become whole ints and years become two digits on the way out, and dates get a "20" century
 * prefix on the way back. Both methods report a nonzero native result or any exception as false
 * instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// M1卡操作　T5557
    /// </summary>
    public sealed class T5557Card8 : Card_Base
    {

        /// <summary>
        /// The struct is passed by value here, so the library receives a copy and nothing it
        /// changes comes back to the caller.
        /// </summary>
        [DllImport("T5557Card8.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="srtCardData">结构体</param>
        /// <returns>0 -- 成功</returns>
        [DllImport("T5557Card8.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #region 结构体

        /// <summary>
        /// Marshalled sequentially as one flat block of ints, so field order and nesting must match
        /// what the library expects. Reordering fields, or adding one to a nested struct, shifts
        /// every later field it reads.
        /// </summary>
        private struct CardDataStruct
        {
            public int iCardKind;								//卡类型
            public UserParaStruct srtUserPara;					//卡用户参数
            public SysParaStruct srtSysPara;					//卡系统参数
            public DateParaStruct srtDatePara;					//日期参数
            public OtherParaStruct srtOtherPara;					//其它
        }

        /// <summary>
        /// Years are held as two digits (WriteCardData stores Year % 100, so 2024 becomes 24), and
        /// month and day are kept as separate ints.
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
        /// Only iYear through iSec are set on write or copied back on read. The other fields reach
        /// the library as zero because the whole struct starts zero-initialised.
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
            public int iMotStatus;
            public int iElectric;
            public int iOpenValue;
            public int iCloseValue;
            public int iWeakPrompt;
            public int iOverFlat;
            public int iLimitAmount;
            public int iLeaveAmount;
            public int iTotalAmount;
            public int iChargeAmount;
            public int iSavingNo;
            public int iChangeFlag;
        }

        /// <summary>
        /// Nested inside UserParaStruct. ReadCardData copies it into the entity only when the card
        /// kind is 1.
        /// </summary>
        private struct ReturnValueStruct
        {
            public int iLeaveAmount;
            public int iTotalAmount;
            public int iChargeAmount;
            public int iOverflatAmount;
            public int iMotStatus;
            public int iElectric;
            public int iOpenValue;
            public int iCloseValue;
            public int iFlag;
        }

        /// <summary>
        /// iOrder is written from the entity but never copied back by ReadCardData.
        /// </summary>
        private struct SysParaStruct
        {
            public int iOverFlat;					//透支额度
            public int iLimitAmount;					//限用额度
            public int iStoredAmount;					//囤积额度
            public int iWeakPrompt;					//低值报警
            public int iOrder;
        }

        /// <summary>
        /// ReturnValueStruct is embedded inline, so its nine ints sit between iSavingNo and the
        /// system parameters in the marshalled layout.
        /// </summary>
        private struct UserParaStruct
        {
            public int iNewFlag;						//新卡标志
            public int iUserNo;						//用户卡号
            public int iAmount;						//卡上存款
            public int iSavingNo;						//本卡累计存款
            public ReturnValueStruct srtReturnValue;				//返回值参数
        }


        #endregion

        /// <summary>
        /// 写M1卡数据
        /// </summary>
        /// <param name="clsCardEntity">卡信息实体</param>
        /// <returns>成功 -- true，失败 -- false</returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // A new struct zero-initialises every field, so anything not assigned below goes to
            // the library as 0.
            CardDataStruct strData = new CardDataStruct();

            #region 拷贝参数

            // Convert.ToInt32 on a double rounds to the nearest integer with ties to even, so 12.5
            // becomes 12 and 13.5 becomes 14. An amount outside the int range throws, and the
            // catch turns that into false.
            try
            {
                strData.iCardKind = clsCardEntity.m_iCardKind;
                strData.srtSysPara.iOrder = clsCardEntity.m_clsSystemPara.m_iOrder;
                strData.srtSysPara.iLimitAmount = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                strData.srtSysPara.iWeakPrompt = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                strData.srtSysPara.iOverFlat = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                strData.srtSysPara.iStoredAmount = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                // Only the last two digits are kept, so 2024 becomes 24. ReadCardData prefixes
                // "20" when it rebuilds dates, but it does not do that for this time field.
                strData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                strData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                strData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                strData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                strData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                strData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // The card expects the flag as an int, 1 or 0, rather than a bool.
                if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
                {
                    strData.srtUserPara.iNewFlag = 1;
                }
                else
                {
                    strData.srtUserPara.iNewFlag = 0;
                }
                // The card's user number is filled from the entity's meter number.
                strData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                strData.srtUserPara.iAmount = System.Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                strData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                //时间参数

                strData.srtDatePara.iOpenYear = clsCardEntity.m_clsDatePara.m_dtOpenDate.Year % 100;
                // The open, begin and end dates are split the same way, with each year reduced
                // modulo 100.
                strData.srtDatePara.iOpenMonth = clsCardEntity.m_clsDatePara.m_dtOpenDate.Month;
                strData.srtDatePara.iOpenDay = clsCardEntity.m_clsDatePara.m_dtOpenDate.Day;
                strData.srtDatePara.iBeginYear = clsCardEntity.m_clsDatePara.m_dtBeginDate.Year % 100;
                strData.srtDatePara.iBeginMonth = clsCardEntity.m_clsDatePara.m_dtBeginDate.Month;
                strData.srtDatePara.iBeginDay = clsCardEntity.m_clsDatePara.m_dtBeginDate.Day;
                strData.srtDatePara.iEndYear = clsCardEntity.m_clsDatePara.m_dtEndDate.Year % 100;
                strData.srtDatePara.iEndMonth = clsCardEntity.m_clsDatePara.m_dtEndDate.Month;
                strData.srtDatePara.iEndDay = clsCardEntity.m_clsDatePara.m_dtEndDate.Day;


                // Any nonzero return from the library counts as failure. No detail about the cause
                // is kept.
                if (WriteCard(strData) != 0)
                {

                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }

            #endregion

        }

        /// <summary>
        /// 读M1卡数据
        /// </summary>
        /// <param name="clsCardEntity">卡信息实体</param>
        /// <returns>成功 -- true，失败 -- false</returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Starts zeroed, and ReadCard fills it through the ref parameter.
            CardDataStruct strData = new CardDataStruct();
            // strTime is reused for several dates. strTime2 is used only for the begin date in the
            // kind 1 branch.
            String strTime;
            String strTime2;

            try
            {
                // On failure the method returns before touching the entity, so it keeps all its
                // previous values.
                if (ReadCard(ref strData) != 0)
                {
                    return false;
                }

                // The card kind is stored on every successful read, before the branch on its
                // value.
                clsCardEntity.m_iCardKind = strData.iCardKind;

                //如果是水表卡
                if (strData.iCardKind == 1)
                {
                    // For kind 1 the method copies the user number, the return values and the
                    // stored amount, then returns. System and time parameters on the entity keep
                    // whatever values they had before.
                    clsCardEntity.m_iMeterNo = strData.srtUserPara.iUserNo;
                    clsCardEntity.m_clsMeterPara1.m_iReturnFlag = strData.srtUserPara.srtReturnValue.iFlag;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = strData.srtUserPara.srtReturnValue.iElectric;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = strData.srtUserPara.srtReturnValue.iMotStatus;
                    // The int values widen to the entity's double fields without loss.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = strData.srtUserPara.srtReturnValue.iTotalAmount;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = strData.srtUserPara.srtReturnValue.iChargeAmount;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = strData.srtUserPara.srtReturnValue.iLeaveAmount;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = strData.srtUserPara.srtReturnValue.iOverflatAmount;
                    // The card's stored amount is copied into the write parameters, not the read
                    // parameters.
                    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = strData.srtUserPara.iAmount;

                    // As an example, iOpenYear 5, month 3 and day 7 build "2005-03-07". A zero
                    // month or day, or a year above 99, gives a string that DateTime.Parse
                    // rejects.
                    try
                    {
                        strTime = "20" + strData.srtDatePara.iOpenYear.ToString("D2") + "-"
                            + strData.srtDatePara.iOpenMonth.ToString("D2") + "-" + strData.srtDatePara.iOpenDay.ToString("D2");
                        clsCardEntity.m_clsDatePara.m_dtOpenDate = System.DateTime.Parse(strTime);
                        strTime2 = "20" + strData.srtDatePara.iBeginYear.ToString("D2") + "-"
                            + strData.srtDatePara.iBeginMonth.ToString("D2") + "-" + strData.srtDatePara.iBeginDay.ToString("D2");
                        clsCardEntity.m_clsDatePara.m_dtBeginDate = System.DateTime.Parse(strTime2);
                        strTime = "20" + strData.srtDatePara.iEndYear.ToString("D2") + "-"
                            + strData.srtDatePara.iEndMonth.ToString("D2") + "-" + strData.srtDatePara.iEndDay.ToString("D2");
                        clsCardEntity.m_clsDatePara.m_dtEndDate = System.DateTime.Parse(strTime);
                    }
                    catch
                    {
                        // If any one date fails to parse, all three dates are reset to 1900-01-01,
                        // including any that parsed successfully before the failure.
                        clsCardEntity.m_clsDatePara.m_dtOpenDate = System.DateTime.Parse("1900-01-01");
                        clsCardEntity.m_clsDatePara.m_dtBeginDate = System.DateTime.Parse("1900-01-01");
                        clsCardEntity.m_clsDatePara.m_dtEndDate = System.DateTime.Parse("1900-01-01");
                    }

                    // A water-meter card returns true here even if its dates fell back to
                    // 1900-01-01.
                    return true;
                }

                //如果不是水表卡
                try
                {
                    // Other card kinds rebuild the dates the same way, with the same
                    // all-or-nothing fallback. They do not copy user or return values.
                    strTime = "20" + strData.srtDatePara.iOpenYear.ToString("D2") + "-"
                        + strData.srtDatePara.iOpenMonth.ToString("D2") + "-" + strData.srtDatePara.iOpenDay.ToString("D2");
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = System.DateTime.Parse(strTime);
                    strTime = "20" + strData.srtDatePara.iBeginYear.ToString("D2") + "-"
                        + strData.srtDatePara.iBeginMonth.ToString("D2") + "-" + strData.srtDatePara.iBeginDay.ToString("D2");
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = System.DateTime.Parse(strTime);
                    strTime = "20" + strData.srtDatePara.iEndYear.ToString("D2") + "-"
                        + strData.srtDatePara.iEndMonth.ToString("D2") + "-" + strData.srtDatePara.iEndDay.ToString("D2");
                    clsCardEntity.m_clsDatePara.m_dtEndDate = System.DateTime.Parse(strTime);
                }
                catch
                {
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = System.DateTime.Parse("1900-01-01");
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = System.DateTime.Parse("1900-01-01");
                    clsCardEntity.m_clsDatePara.m_dtEndDate = System.DateTime.Parse("1900-01-01");
                }

                //系统参数
                clsCardEntity.m_clsSystemPara.m_dStoredAmount = strData.srtSysPara.iStoredAmount;
                // The card stores these as ints, and they widen into the entity's double fields.
                clsCardEntity.m_clsSystemPara.m_dOverFlat = strData.srtSysPara.iOverFlat;
                clsCardEntity.m_clsSystemPara.m_dWeakPrompt = strData.srtSysPara.iWeakPrompt;
                clsCardEntity.m_clsSystemPara.m_dLimitAmount = strData.srtSysPara.iLimitAmount;


                //时间参数
                clsCardEntity.m_clsTimePara.m_iYear = strData.srtOtherPara.iYear;
                // The year stays two-digit here (24, not 2024), unlike the dates above, which get
                // a "20" prefix.
                clsCardEntity.m_clsTimePara.m_iMonth = strData.srtOtherPara.iMonth;
                clsCardEntity.m_clsTimePara.m_iDay = strData.srtOtherPara.iDay;
                clsCardEntity.m_clsTimePara.m_iHour = strData.srtOtherPara.iHour;
                clsCardEntity.m_clsTimePara.m_iMinute = strData.srtOtherPara.iMin;
                clsCardEntity.m_clsTimePara.m_iSecond = strData.srtOtherPara.iSec;

                // Reaching this point means the read succeeded, whatever happened to the dates.
                return true;
            }
            catch
            {
                // An exception here, such as a null parameter object on the entity, turns into
                // false, but any fields already copied stay on the entity.
                return false;
            }
        }
    }
}
