/*
 * Converts a CardEntity to and from the flat integer struct exchanged with the native WriteCard
 * and ReadCard functions of T5557Card29.dll. WriteCardData fills the system, time, user and price
 * parts of a zeroed struct. It scales money to hundredths and prices to thousandths, re-reads
 * decimal-looking codes as hex, and reports success only when the native call returns 0.
 * ReadCardData sends only the serial port and lets ReadCard fill the rest by reference. It then
 * undoes the same scalings, copying back one of two field groups depending on the card kind the
 * card reports. Any exception in either method becomes false.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

using Bus.Entity;
using Bus.Public;

using Brametia.Files;

namespace Bus.Card
{
    /// <summary>
    /// Overrides the two Card_Base methods and holds no fields, so each call works only on its own
    /// local struct.
    /// </summary>
    public class T5557Card29 : Card_Base
    {
        /// <summary>
        /// C# structs use sequential layout by default, so the order and types of these fields,
        /// including those inside the nested structs, form the binary layout the DLL reads.
        /// Reordering or adding a field shifts every later field.
        /// </summary>
        protected struct CardDataStruct
        {
            /// <summary>串口号</summary>
            public int iPort;
            /// <summary>设置卡密码</summary>
            public int iSysPsw;

            /// <summary>读写卡类别</summary>
            public int iCardKind;
            /// <summary>系统参数</summary>
            public SysParaStruct srtSysPara;
            /// <summary>用户参数</summary>
            public UserParaStruct srtUserPara;
            /// <summary>价格参数</summary>
            public PriceParaStruct srtPricePara;
            /// <summary>其它参数</summary>
            public OtherParaStruct srtOtherPara;
        }
        /// <summary>
        /// WriteCardData fills only the six time fields, so iTotalAmount and iDemoAmount reach the
        /// DLL as zero.
        /// </summary>
        protected struct OtherParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
            /// <summary>累计金额</summary>
            public int iTotalAmount;
            /// <summary>演示数量</summary>
            public int iDemoAmount;
        }
        protected struct PriceParaStruct
        {
            /// <summary>阶梯气量</summary>
            public int iTon;
            /// <summary>第1阶梯气价</summary>
            public int iPrice1;
            /// <summary>第2阶梯气价</summary>
            public int iPrice2;
        }
        /// <summary>
        /// Nested inside UserParaStruct and filled by ReadCard; WriteCardData leaves it all zero.
        /// </summary>
        protected struct ReturnParaStruct
        {
            public int iMotStatus;          //电机状态 0-正转停 1-正转开 2-反转开 3-反转停
            public int iOverFlat;           //透支阀值
            public int iElectric;           //标志电 0-无电 1-有电
            /// <summary>读卡标识: 0-读卡错误码有效 1-读卡错误码无效</summary>
            public int iErrorFlag;
            /// <summary>读卡错误码(读卡错误码每字节为1位)</summary>
            public int iErrorCode;
            public int iTotalAmount;        //累计用量  0.01
            public int iFlag;               //返回标志（表内操作与卡操作）
        }
        protected struct SysParaStruct
        {
            /// <summary>区域号</summary>
            public int iSysCode;
            public int iOverFlat;           //透支阀值
        }
        /// <summary>
        /// iMoney is in hundredths of the entity's money value: WriteCardData multiplies by 100 and
        /// ReadCardData divides by 100.
        /// </summary>
        protected struct UserParaStruct
        {
            /// <summary>购气卡计数</summary>
            public int iCardNo;
            /// <summary>气表号</summary>
            public int iUserNo;
            /// <summary>用户购气金额(气表结构定义一致)</summary>
            public int iMoney;
            /// <summary>单个用户的售气计数增量1-59</summary>
            public int iSavingNo;
            /// <summary>集中式售气计数</summary>
            public int iTotalSavingNo;
            /// <summary>返回信息</summary>
            public ReturnParaStruct srtReturnValue;
        }

        /// <summary>
        /// WriteCard receives a copy of the struct, so nothing the DLL changes comes back. ReadCard
        /// takes it by reference, so the fields the DLL fills land in the caller's struct.
        /// </summary>
        [DllImport("T5557Card29.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);
        [DllImport("T5557Card29.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts all-zero, so any field not set below, such as the return block, reaches the
            // DLL as 0.
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The password's decimal digits are re-read as hex: 1234 becomes 0x1234, that is
                // 4660. A negative value prints with a minus sign, which makes the parse throw,
                // and the catch returns false.
                srtCardData.iSysPsw = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), NumberStyles.AllowHexSpecifier);
                // The port number comes back as text from the registry helper and is parsed as a
                // decimal integer. Text that does not parse throws, and the method returns false.
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                // Same hex reinterpretation as the password, so a system code of 10 is sent as
                // 0x10, that is 16.
                srtCardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), NumberStyles.AllowHexSpecifier);
                // Convert.ToInt32 rounds a double to the nearest integer with halves going to the
                // even one, so 2.5 becomes 2 and 3.5 becomes 4. Values outside int range throw.
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);

                // Only the last two digits of the year are sent; ReadCardData copies them back
                // without restoring the century.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                // The meter number's decimal digits are read as hex and the top bit is forced on:
                // 12345678 becomes 0x12345678, then 0x92345678. Nine or more digits overflow and
                // throw.
                srtCardData.srtUserPara.iUserNo = unchecked((int)0x80000000) | Convert.ToInt32(clsCardEntity.m_iMeterNo.ToString(), 16);
                // The card counter is always written as zero.
                srtCardData.srtUserPara.iCardNo = 0;
                // Money goes out in hundredths: 25.5 becomes 2550.
                srtCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney * 100);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                srtCardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;

                // Prices go out in thousandths: 2.5 becomes 2500, and ReadCardData divides by 1000
                // to restore it.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 1000);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 1000);
                // The step volume is only rounded, not scaled.
                srtCardData.srtPricePara.iTon = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);

                // The native function signals success with 0; any other return code becomes false
                // with no detail kept.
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
            // Zero-initialised; only the port is set before the call, and ReadCard fills the
            // remaining fields through the reference.
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                if (ReadCard(ref srtCardData) == 0)
                {
                    // The kind is copied back on every successful read before the branch, so the
                    // caller learns it whichever group of fields follows.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // Kind 1 copies the meter number, the return block and the money. Any other
                    // kind copies the system, time and price fields instead. The other group of
                    // entity fields keeps its previous values.
                    if (srtCardData.iCardKind == 1)
                    {
                        // Masks off the flag bit set in WriteCardData, then reverses the hex
                        // trick: 0x92345678 becomes "12345678", which parses to 12345678. Hex
                        // digits A to F make int.Parse throw, and the method returns false.
                        clsCardEntity.m_iMeterNo = int.Parse((srtCardData.srtUserPara.iUserNo & 0x7fffffff).ToString("X8"));
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Total usage is read in hundredths, so 125 becomes 1.25.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)(srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 100.0);
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // An error code of exactly 1 maps to 0; any other value, including 0, maps
                        // to 1.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = srtCardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1;
                        // Money comes back from hundredths: 2550 becomes 25.5.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = (double)(srtCardData.srtUserPara.iMoney / 100.0);
                    }
                    else
                    {
                        try
                        {
                            // Reverses the hex reinterpretation from WriteCardData: 0x1234 is
                            // printed as "00001234" and parsed as decimal 1234. Any hex digit A to
                            // F makes the parse throw.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srtCardData.iSysPsw.ToString("X8"));
                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            // If either parse throws, both the password and the system code are
                            // reset to 0, even one that had already parsed.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }
                        // The overdraft threshold returns unscaled, matching the plain rounding on
                        // write.
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        // The struct has no field for this value, so a fixed 10.0 is set on every
                        // such read.
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = 10.0;

                        // The year stays as the two digits stored on the card.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon;
                        // Prices come back from thousandths: 2500 becomes 2.5.
                        clsCardEntity.m_clsPricePara.m_dPrice1 = (double)(srtCardData.srtPricePara.iPrice1 / 1000.0);
                        clsCardEntity.m_clsPricePara.m_dPrice2 = (double)(srtCardData.srtPricePara.iPrice2 / 1000.0);
                    }
                    // True means only that the native read returned 0, whichever branch ran.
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
