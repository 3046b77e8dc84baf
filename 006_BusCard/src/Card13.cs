/*
 * Converts between the CardEntity model and the native CardDataStruct for one card format, while
 * subclasses supply WriteCard and ReadCard bound to a reader's DLL. WriteCardData flattens the
 * entity into scaled integers and hex-reinterpreted codes, then calls WriteCard. ReadCardData sets
 * the serial port, calls ReadCard, and unpacks user-card fields for kind 1 or system-card fields
 * otherwise. Both return true only when the native call returns 0 and turn any exception into
 * false, and Create picks the subclass from the configured reader kind.
 */
using System;

using Bus.Public;
using Brametia.Files;
using Bus.Entity;

namespace Bus.Card
{
    public abstract class Card13 : Card_Base
    {
        /// <summary>
        /// Passed to native code with its nested structs laid out inline; fields marshal in
        /// declaration order, so reordering them or changing an Int32 width shifts every later
        /// field the DLL reads or writes.
        /// </summary>
        protected struct CardDataStruct  //卡结构
        {
            public Int32 iPort;
            public Int32 iSysPsw;
            public Int32 iCardKind;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public PriceParaStruct srtPricePara;
            public OtherParaStruct srtOtherPara;
        }
        protected struct UserParaStruct  //用户结构
        {
            public Int32 iCardNo;
            public Int32 iUserNo;
            public Int32 iMoney;
            public Int32 iSavingNo;
            public Int32 iTotalSavingNo;
            public ReturnParaStruct srtReturnValue;
        }
        protected struct ReturnParaStruct
        {
            public Int32 iMotStatus;
            public Int32 iOverFlat;
            public Int32 iElectric;
            public Int32 iErrorFlag;
            public Int32 iErrorCode;
            public Int32 iTotalAmount;
            public Int32 iFlag; //标注，补卡=2,换表补卡=3,补卡不能再用，换表补卡用时补删除
        }
        protected struct SysParaStruct  //系统结构
        {
            public Int32 iSysCode;
            public Int32 iOverFlat;
        }
        protected struct PriceParaStruct
        {
            public Int32 iTon1;
            public Int32 iTon2;
            public Int32 iPrice1;
            public Int32 iPrice2;
            public Int32 iPrice3;
        }
        protected struct OtherParaStruct //其它参数结构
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
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        protected abstract Int32 WriteCard(CardDataStruct srtCardData);       
        /// <summary>
        /// WriteCard receives a copy of the struct, while ReadCard takes it by ref so the native
        /// side can fill it; both return 0 on success, which is all the callers check.
        /// </summary>
        protected abstract Int32 ReadCard(ref CardDataStruct srtCardData);        

        override public bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts zeroed, so fields not set below, such as the whole srtReturnValue and
            // srtOtherPara's two amounts, reach the card as 0.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The entity's decimal digits are reread as hex: a password of 1234 goes out as
                // 0x1234 (4660). A negative value or more than eight digits makes Parse throw, so
                // the write returns false.
                srtCardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // The serial port comes from the registry with "0" as the default; a non-numeric
                // entry throws and the write returns false.
                srtCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                // Same digit reinterpretation as the password: a code of 12 goes out as 0x12 (18).
                srtCardData.srtSysPara.iSysCode = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Convert.ToInt32 rounds to the nearest whole number with ties to even, so 2.5
                // becomes 2 and 3.5 becomes 4.
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);

                // Only the last two digits of the year are written: 2024 goes out as 24, and a
                // later system-card read returns 24 with no century added.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear%100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // Int32.MinValue sets only the top bit, 0x80000000. For example, 1234 becomes
                // 0x80001234. ReadCardData masks the top bit back off.
                srtCardData.srtUserPara.iUserNo = Int32.MinValue | (Int32)UInt32.Parse(clsCardEntity.m_iMeterNo.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier); ;
                srtCardData.srtUserPara.iCardNo = 0;
                // Money is written in hundredths: 12.34 becomes 1234, and ReadCardData divides by
                // 100.
                srtCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney*100);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                srtCardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;

                // Prices go out in thousandths, 2.5 becoming 2500, while tons below are only
                // rounded; ReadCardData divides prices by 1000.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 1000);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 1000);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 1000);
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);

                // Only a native return of 0 counts as success; other codes become false and are
                // not passed on.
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

        override public bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            
            try
            {
                //取串口号
                srtCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                // Only the port is set before the call; the DLL fills everything else through the
                // ref.
                if (ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Kind 1 is unpacked as a user card; any other kind value takes the
                    // system-card branch.
                    if (srtCardData.iCardKind == 1)
                    {
                        // Clears the top bit set by WriteCardData and parses the hex text as
                        // decimal: 0x80001234 gives "00001234" and then 1234. Hex letters in the
                        // digits make Parse throw, so the read returns false.
                        clsCardEntity.m_iMeterNo = int.Parse((srtCardData.srtUserPara.iUserNo & 0x7FFFFFFF).ToString("X8"));

                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Total amount arrives in tenths: 125 reads as 12.5.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        // An error code of exactly 1 maps to flag 0; every other code, including
                        // 0, maps to 1.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = srtCardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.iMoney / (double)100;
                    }
                    else //系统卡
                    {
                        try
                        {
                            // Reverses the write-side reinterpretation: 0x1234 prints as
                            // "00001234" and parses as 1234. If the hex text holds letters, Parse
                            // throws and both fields fall back to 0 while the read still succeeds.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srtCardData.iSysPsw.ToString("X8"));
                            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
                        }
                        catch
                        {
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
                            clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
                        }
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        // Set to 10 whatever the card holds.
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = 10;

                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon1;
                        // Prices come back from thousandths: 2500 reads as 2.5.
                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / (double)1000;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / (double)1000;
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
        /// Chooses the subclass from the ReaderKind registry value, passing the DefaultReader entry
        /// of the application's resource INI file as the registry read's third argument. Nothing
        /// here catches parse errors, so a non-numeric value throws out of Create.
        /// </summary>
        public static Card13 Create()
        {
           IniFile cls = new IniFile( FileOperate.GetApplicationDir() + FileOper.ResFileName);
           int iKind = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", cls.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

           // Reader kind 6 selects BkCard13; any other number, including 0, selects T5557Card13.
           if (iKind == 6)
           {
               return new BkCard13();
           }
           else
           {
               return new T5557Card13();
           }          
        }
    }
}
