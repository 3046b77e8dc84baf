/*
 * Converts between a CardEntity and the fixed-layout CARDDATASTRUCT that a native card routine
 * reads and writes, and leaves the native call itself to a subclass through the abstract WriteCard
 * and ReadCard. WriteCardData fills the struct from the entity, scaling amounts and prices into
 * integers, and then calls WriteCard. ReadCardData presets the serial port and system password,
 * calls ReadCard, and copies the results back into the entity, choosing user-card or system-card
 * fields by iCardKind. Both methods return true only when the native call returns 0, and both turn
 * any exception into false. Create always yields a DkCard24.
 */
using System;
using System.Windows.Forms;

using Brametia.Files;
using Bus.Entity;
using Bus.Card;

namespace Bus.Card
{
    /// <summary>
    /// Base class whose subclasses supply only the two native calls; all mapping between entity
    /// fields and struct fields, and every unit conversion, stays in this class.
    /// </summary>
    public abstract class Card24 : Card_Base
    {
        /// <summary>
        /// Passed whole to the native routine, by value on write and by reference on read, so its
        /// field order and Int32 widths, together with those of the nested structs, form the layout
        /// the routine expects; reordering, adding or retyping a field shifts every later field.
        /// </summary>
        public struct CARDDATASTRUCT
        {
            public Int32 iSerialPort;          //通讯口
            public Int32 iSysPsw;              //系统密码
            public Int32 iSysCode;             //系统代码
            public Int32 iRatio;               //表号
            public Int32 iCardKind;            //卡类型
            public SYSPARASTRUCT srtSysPara;   //系统参数
            public USERPARASTRUCT srtUserPara; //用户参数
            public PRICEPARASTRUCT srtPricePara;//基础价格
            public DATEPARASTRUCT srtDataPara;  //日期数据结构
            public OTHERPARASTRUCT srtOtherPara;//其它参数
        }

        /// <summary>
        /// WriteCardData stores iLimitAmount in hundreds of the entity value, while the other three
        /// are only rounded; ReadCardData reverses this by multiplying iLimitAmount by 100.
        /// </summary>
        public struct SYSPARASTRUCT
        {
            public Int32 iStoredAmount;//最高存量
            public Int32 iLimitAmount; //囤积量
            public Int32 iWeakPrompt;  //欠费提示量
            public Int32 iOverFlat;    //报警过零值
        }

        /// <summary>
        /// On write only iUserNo, iNowMoney and iSavingNo are set; iBrushFlag and srtReturnValue
        /// are filled by the native read and decide what ReadCardData copies for a user card.
        /// </summary>
        public struct USERPARASTRUCT
        {
            public Int32 iUserNo;            //用户编码
            public Int32 iNowMoney;          //当前金额
            public Int32 iSavingNo;          //购水次数
            public Int32 iBrushFlag;         //返回标示
            public RETURNVALUESTRUCT srtReturnValue;//返回值
        }

        /// <summary>
        /// Filled by the native read and copied into the entity only when iBrushFlag is 1.
        /// </summary>
        public struct RETURNVALUESTRUCT
        {
            public DATEPARASTRUCT srtReturnDate;   //返回日期
            public Int32 iSavingNo;    //返回的购水次数
            public Int32 iTotalAmount; //总量
            public Int32 iUserAmount;  //本次购水量
            public Int32 iUserAmount1; //本次购水量
            public Int32 iUserAmount2; //本次购水量
            public Int32 iUserAmount3; //本次购水量
            public Int32 iUserAmount4; //本次购水量
            public Int32 iUserAmount5; //本次购水量
            public Int32 iUserAmount6; //本次购水量
            public Int32 iUserAmount7; //本次购水量
            public Int32 iUserAmount8; //本次购水量
            public Int32 iUserAmount9; //本次购水量
            public Int32 iUserAmount10; //本次购水量
            public Int32 iUserAmount11; //本次购水量
            public Int32 iUserAmount12; //本次购水量
        }

        /// <summary>
        /// Prices travel as whole hundredths and tonnages as rounded whole numbers.
        /// </summary>
        public struct PRICEPARASTRUCT
        {
            public Int32 iTon1;   //阶梯一吨数
            public Int32 iTon2;   //阶梯二吨数
            public Int32 iPrice1; //阶梯一价格
            public Int32 iPrice2; //阶梯二价格
            public Int32 iPrice3; //阶梯三价格
        }

        /// <summary>
        /// iYear holds only the last two digits of the year, and ReadCardData prefixes "20" when it
        /// builds dates from it.
        /// </summary>
        public struct DATEPARASTRUCT
        {
            public Int32 iYear;   //年
            public Int32 iMonth;  //月
            public Int32 iDay;    //天
            public Int32 iHour;   //小时
            public Int32 iMin;    //分钟
            public Int32 iSec;    //秒
        }

        /// <summary>
        /// Layout-bound. Of these fields, ReadCardData uses all but iTotalSavingNo.
        /// </summary>
        public struct OTHERPARASTRUCT
        {
            public Int32 iTotalSavingNo;  //总购水次数
            public Int32 iLeaveAmount;    //剩余水量
            public DATEPARASTRUCT srtLastDate; //上次购水日期
            public Int32 iSavingNo;     //购水次数
            public Int32 iTotalAmount;  //总量
            public Int32 iUserAmount;  //本次购水量
            public Int32 iUserAmount1; //本次购水量
            public Int32 iUserAmount2; //本次购水量
            public Int32 iUserAmount3; //本次购水量
            public Int32 iUserAmount4; //本次购水量
            public Int32 iUserAmount5; //本次购水量
            public Int32 iUserAmount6; //本次购水量
            public Int32 iUserAmount7; //本次购水量
            public Int32 iUserAmount8; //本次购水量
            public Int32 iUserAmount9; //本次购水量
            public Int32 iUserAmount10; //本次购水量
            public Int32 iUserAmount11; //本次购水量
            public Int32 iUserAmount12; //本次购水量
            public Int32 iFlag;         //0:表示与上次购水时间不一致 1:表示与上次购水时间一致
        }

        /// <summary>
        /// Implemented by the subclass as the native write; a return of 0 means success, and any
        /// other value makes WriteCardData return false.
        /// </summary>
        protected abstract Int32 WriteCard(CARDDATASTRUCT srtCardData);

        /// <summary>
        /// Native read that fills srtCardData in place; before the call ReadCardData sets only the
        /// serial port and system password, and a return of 0 means success.
        /// </summary>
        protected abstract Int32 ReadCard(ref CARDDATASTRUCT srtCardData);

        //写卡数据
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Freshly constructed, so every field not assigned below, including srtOtherPara and
            // the return values, reaches the native write as zero.
            CARDDATASTRUCT srtCardData = new CARDDATASTRUCT();

            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The decimal digits of the stored value are reread as hexadecimal, so 1234 is
                // sent as 0x1234 (4660); the system code gets the same treatment, and ReadCardData
                // undoes it for the code with ToString("X4"). Text that is not valid hex, such as
                // a negative value, throws and the method returns false.
                srtCardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                srtCardData.iSysCode = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Stored on the card in hundreds: 1500 becomes 15 and reads back as 1500, so only
                // whole hundreds survive a write followed by a read.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount / 100);
                // The weak prompt, zero-crossing alarm and stored amount are rounded to whole
                // numbers with no scaling.
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);
                // Prices become whole hundredths, rounded to nearest: 2.35 becomes 235, and
                // ReadCardData divides by 100.0 to get 2.35 back.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100);
                // Only the last two digits of the year are written: 2024 becomes 24.
                srtCardData.srtDataPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtDataPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtDataPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtDataPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtDataPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtDataPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                // iRatio carries the meter count from the system parameters, and ReadCardData
                // copies it back to the same field.
                srtCardData.iRatio = clsCardEntity.m_clsSystemPara.m_iMeterNum;
                // The port number comes from the registry under Public.FileOper.RegKeyName and
                // defaults to the text "0"; non-numeric registry text makes Int32.Parse throw, and
                // the write then returns false.
                srtCardData.iSerialPort = Int32.Parse(RegEdit.ReadLocalMachine(Public.FileOper.RegKeyName, "SerialPort", "0"));
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // Money is rounded to a whole number without scaling, and ReadCardData copies
                // iNowMoney back unscaled.
                srtCardData.srtUserPara.iNowMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // Only a zero status from the native write counts as success.
                if (this.WriteCard(srtCardData) == 0)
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
                // Any exception while mapping or calling, such as an overflowing conversion or a
                // failed parse, is reported as false with no further detail.
                return false;
            }
        }

        //读卡数据
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            String strDate;
            CARDDATASTRUCT srtCardData = new CARDDATASTRUCT();

            try
            {
                // Only the serial port and password are set before the read; the native routine
                // fills the remaining fields through the reference.
                srtCardData.iSerialPort = Int32.Parse(RegEdit.ReadLocalMachine(Public.FileOper.RegKeyName, "SerialPort", "0"));
                // The password is reread as hex exactly as in WriteCardData.
                srtCardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                if (this.ReadCard(ref srtCardData) == 0)
                {
                    // The card kind is copied on every successful read, before the branch, so
                    // callers see it whichever branch runs.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Kind 1 takes the user-card path; every other kind goes to the else branch.
                    if (srtCardData.iCardKind == 1)//用户卡
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.iNowMoney;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.iBrushFlag;

                        // Return values are copied only when the card reports flag 1; otherwise
                        // the entity keeps whatever read-side values it already held.
                        if (clsCardEntity.m_clsMeterPara1.m_iReturnFlag == 1)
                        {
                            try
                            {
                                // The two-digit year is prefixed with "20": year 5, month 3 and
                                // day 9 give "2005-03-09".
                                strDate = "20" + srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iYear.ToString("D2") + "-" + 
                                    srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iMonth.ToString("D2") + "-" + 
                                    srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iDay.ToString("D2");
                                clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strDate);
                            }
                            catch
                            {
                                // An impossible date, such as month 0 or 13 or day 0, fails to
                                // parse and is replaced by 1900-01-01, so the whole read does not
                                // fail.
                                clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01");
                            }
                            // The total is held in tenths: 1234 becomes 123.4.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = double.Parse(srtCardData.srtUserPara.srtReturnValue.iTotalAmount.ToString()) / 10;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtReturnValue.iSavingNo;
                            // The individual purchase amounts are copied unscaled, unlike the
                            // total.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtReturnValue.iUserAmount;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtReturnValue.iUserAmount1;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtReturnValue.iUserAmount2;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtReturnValue.iUserAmount3;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtReturnValue.iUserAmount4;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtReturnValue.iUserAmount5;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6 = srtCardData.srtUserPara.srtReturnValue.iUserAmount6;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7 = srtCardData.srtUserPara.srtReturnValue.iUserAmount7;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8 = srtCardData.srtUserPara.srtReturnValue.iUserAmount8;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9 = srtCardData.srtUserPara.srtReturnValue.iUserAmount9;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10 = srtCardData.srtUserPara.srtReturnValue.iUserAmount10;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11 = srtCardData.srtUserPara.srtReturnValue.iUserAmount11;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount12 = srtCardData.srtUserPara.srtReturnValue.iUserAmount12;
                        }
                    }
                    else//系统卡
                    {
                        // System cards also copy the user number into the same meter-number field
                        // that user cards use.
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        try
                        {
                            // Reverses the hex rereading done on write: 0x1234 formats as "1234"
                            // and parses back to 1234. A code containing a hex letter, such as
                            // 0x12AB, cannot parse as decimal and becomes 0.
                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srtCardData.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        // The limit amount comes back in whole hundreds: 15 becomes 1500.
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount * 100;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
                        clsCardEntity.m_clsSystemPara.m_iMeterNum = srtCardData.iRatio;
                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon1;
                        clsCardEntity.m_clsPricePara.m_dTon2 = srtCardData.srtPricePara.iTon2;
                        // Prices return from hundredths, so 235 becomes 2.35; dividing by 100.0
                        // keeps the fraction that integer division would drop.
                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / 100.0;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / 100.0;
                        clsCardEntity.m_clsPricePara.m_dPrice3 = srtCardData.srtPricePara.iPrice3 / 100.0;
                        // The year stays in its two-digit card form, 24 rather than 2024, because
                        // no century is added here.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtDataPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtDataPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtDataPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtDataPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtDataPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtDataPara.iSec;
                        // From here on, values come from srtOtherPara and go into the entity's
                        // other-parameter read fields.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtCardData.srtOtherPara.iLeaveAmount;

                        try
                        {
                            // Uses the same "20" prefix and 1900-01-01 fallback as the user-card
                            // return date.
                            strDate = "20" + srtCardData.srtOtherPara.srtLastDate.iYear.ToString("D2") + "-" + 
                                srtCardData.srtOtherPara.srtLastDate.iMonth.ToString("D2") + "-" + 
                                srtCardData.srtOtherPara.srtLastDate.iDay.ToString("D2");
                            clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strDate);
                        }
                        catch
                        {
                            clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01");
                        }
                        // Again stored in tenths, so 1234 reads as 123.4, while the purchase
                        // amounts below stay unscaled.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = double.Parse(srtCardData.srtOtherPara.iTotalAmount.ToString()) / 10;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtCardData.srtOtherPara.iSavingNo;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount = srtCardData.srtOtherPara.iUserAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount1 = srtCardData.srtOtherPara.iUserAmount1;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount2 = srtCardData.srtOtherPara.iUserAmount2;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount3 = srtCardData.srtOtherPara.iUserAmount3;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount4 = srtCardData.srtOtherPara.iUserAmount4;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount5 = srtCardData.srtOtherPara.iUserAmount5;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount6 = srtCardData.srtOtherPara.iUserAmount6;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount7 = srtCardData.srtOtherPara.iUserAmount7;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount8 = srtCardData.srtOtherPara.iUserAmount8;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount9 = srtCardData.srtOtherPara.iUserAmount9;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount10 = srtCardData.srtOtherPara.iUserAmount10;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount11 = srtCardData.srtOtherPara.iUserAmount11;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount12 = srtCardData.srtOtherPara.iUserAmount12;
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = srtCardData.srtOtherPara.iFlag;
                    }
                    // True means the native read succeeded; for a user card whose flag is not 1,
                    // only the kind, meter number, money and flag were updated.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception, such as unparsable registry text, yields false; entity fields
                // assigned before the throw keep their new values.
                return false;
            }
        }

        //创建写卡对象
        public static Card24 Create()
        {
            // DkCard24 is the only concrete type created here, so every caller of Create gets the
            // DkCard24.dll calls.
            return new DkCard24();
        }
    }
}
