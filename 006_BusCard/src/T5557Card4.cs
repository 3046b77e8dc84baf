/*
 * Packs CardEntity values into the integer struct that the card DLLs read and write, and unpacks
 * them again. Each subclass binds the abstract WriteCard and ReadCard to its own DLL. Create picks
 * the subclass from a ReaderKind setting whose fallback comes from an ini file. WriteCardData
 * fills the struct, including the serial port, and makes one DLL call. ReadCardData sets the port,
 * calls the DLL and copies back either user-card or system-card fields. Both report a nonzero DLL
 * result or any exception as false.
 */
using System;
using Bus.Entity;
using Brametia.Files;
using Bus.Public;

namespace Bus.Card
{
    /// <summary>
    /// Subclasses supply only the two native calls. Every scaling and encoding rule lives here, so
    /// a change applies to BkCard4 and T5557Card4 alike.
    /// </summary>
    public abstract class Card4 : Card_Base
    {
        /// <summary>
        /// Marshaled with sequential layout, so the field order here and in the nested structs is
        /// the binary contract with the DLLs. iPort is filled before the native call on both read
        /// and write.
        /// </summary>
        protected struct CardDataStruct
        {
            public int iPort;                            //端口号
            public int iSysPsw;                          //系统密码
            public int iCardKind;                        //卡类型

            public SysParaStruct srtSysPara;             //系统参数
            public UserParaStruct srtUserPara;           //客户参数
            public PriceParaStruct srtPricePara;         //价格参数
            public OtherParaStruct srtOtherPara;         //其他参数
        };

        protected struct SysParaStruct
        {
            public int iSysCode;                         //系统代码
            public int iOverFlat;                        //超户板值
        };

        protected struct UserParaStruct
        {
            public int iCardNo;                          //卡号
            public int iUserNo;                          //客户号
            public int iMoney;                           //充值金额
            public int iSavingNo;                        //储值序号
            public int iTotalSavingNo;                   //总储值序号
            public ReturnParaStruct srtReturnValue;      //回读值
        };

        protected struct PriceParaStruct
        {
            public int iTon;                             //阶梯数
            public int iPrice1;                           //单价
            public int iPrice2;                          //第二阶梯单价
        };

        protected struct OtherParaStruct
        {
            public int iYear;                            //年
            public int iMonth;                           //月
            public int iDay;                             //日
            public int iHour;                            //时
            public int iMin;                             //分
            public int iSec;                             //秒
            public int iTotalAmount;                     //总量
            public int iDemoAmount;                      //示值

        };

        /// <summary>
        /// ReadCardData copies all of these except iErrorFlag, and it turns iErrorCode into a 0 or
        /// 1 flag instead of copying it.
        /// </summary>
        protected struct ReturnParaStruct
        {
            public int iMotStatus;                       //马达状态
            public int iOverFlat;                        //超户板值
            public int iElectric;                        //电池电压
            public int iErrorFlag;                       //检错标志
            public int iErrorCode;                       //错误代码
            public int iTotalAmount;                     //累计金额
            public int iFlag;                            //新旧卡标志
        };
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="srtCardData"></param>
        /// <returns></returns>
        protected abstract int WriteCard(CardDataStruct srtCardData);
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="srtCardData"></param>
        /// <returns></returns>
        protected abstract int ReadCard(ref CardDataStruct srtCardData);
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts zeroed, so the return values and the two totals reach the DLL as 0.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The password's decimal digits are read as hex, so 12345678 is sent as
                // 0x12345678, and ReadCardData reverses this with X8. A negative value, or more
                // than eight digits, throws and the write returns false.
                srtCardData.iSysPsw = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);

                // The port text must be a decimal integer; anything else throws and the write
                // returns false.
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0")); //读卡串口
                // The system code gets the same hex reading: 12 is sent as 0x12, then reads back
                // through X4 as 0012, which parses to 12.
                srtCardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Rounded to a whole number with no scale factor, so 2.5 is sent as 2 under
                // round-half-to-even.
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat); 

                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;

                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // OR-ing with int.MinValue sets the top bit over the hex-read meter number, so
                // 12345678 becomes 0x92345678. Eight digits still fit, but nine overflow and the
                // write fails.
                srtCardData.srtUserPara.iUserNo = int.MinValue | int.Parse(clsCardEntity.m_iMeterNo.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                srtCardData.srtUserPara.iCardNo = 0;
                // Money is sent in hundredths, so 12.34 becomes 1234. The rounding of
                // Convert.ToInt32 absorbs floating-point error such as 0.29 times 100 evaluating
                // to 28.999999999999996.
                srtCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney * 100);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                srtCardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;

                // Prices are sent in thousandths, so 2.345 is sent as 2345 and read back divided
                // by 1000.0. iTon takes m_dTon1 rounded to a whole number.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 1000);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 1000);
                srtCardData.srtPricePara.iTon = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);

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
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                // The read needs the same port setting, so a bad value fails the read before the
                // DLL is called.
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0")); //读卡串口
                if (ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Kind 1 is read as a user card and every other kind as a system card. Each
                    // path leaves the other group of entity fields unchanged.
                    if (srtCardData.iCardKind == 1)
                    {
                        // This reverses the write. The top bit is masked off, the value is
                        // formatted as eight hex digits, and those digits are parsed as decimal.
                        // For example, 0x92345678 gives 12345678. Digits A to F make Parse throw,
                        // and the read then returns false.
                        clsCardEntity.m_iMeterNo = int.Parse((srtCardData.srtUserPara.iUserNo & 0x7FFFFFFF).ToString("X8"));
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // The total comes back in tenths, so 1234 gives 123.4, while the money
                        // field below is in hundredths.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // m_iOtherFlag becomes 0 when the error code is 1, and 1 for every other
                        // code, including 0.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = srtCardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.iMoney / 100.0;
                    }
                    else
                    {
                        // The inner try lets a system card still load when its password or code
                        // holds hex digits A to F. Both values fall back to 0 and the rest of the
                        // read continues.
                        try
                        {
                            // X8 turns 0x12345678 into the text 12345678, which parses as decimal
                            // 12345678, undoing the hex reading done on write.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srtCardData.iSysPsw.ToString("X8"));
                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }

                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        // The struct has no low-balance field, so every system-card read sets this
                        // warning value to 10.
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = 10;

                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;

                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / 1000.0;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / 1000.0;
                    }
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
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static Card4 Create()
        {

            // The ini path is built from the application directory and FileOper.ResFileName. Its
            // trimmed CustomerInfo DefaultReader value is passed as the fallback for the
            // ReaderKind lookup.
            IniFile clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);

            int iDefaultReader = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

            // Reader kind 6 selects BkCard4 and any other number selects T5557Card4. A non-numeric
            // setting makes int.Parse throw out of Create, since nothing here catches it.
            if (iDefaultReader == 6)
            {
                return new BkCard4();
            }
            else
            {
                return new T5557Card4();
            }

        }
    }

    /// <summary>
    /// Binds the abstract calls to T5557Card4.dll. The explicit EntryPoint lets the underscored C#
    /// names import the exports named WriteCard and ReadCard.
    /// </summary>
    public class T5557Card4 : Card4
    {
        [System.Runtime.InteropServices.DllImport("T5557Card4.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("T5557Card4.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int _ReadCard(ref CardDataStruct srtCardData);

        protected override int WriteCard(CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
    }
}
