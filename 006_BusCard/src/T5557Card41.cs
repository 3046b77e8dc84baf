/*
 * Converts between CardEntity and the struct of the T5557Card41.dll card format, calling that
 * DLL's WriteCard and ReadCard directly. Unlike the other formats here, the meter number and
 * system code pass as plain integers. Quantities are fixed-point: the card amount, system limits
 * and tons in tenths, prices in hundredths, with ReadCardData dividing by the same factors. The
 * meter kind and system code sit at the top of the struct, and the system code is read back for
 * every card kind. Each method returns true only when the DLL returns 0 and turns any exception
 * into false.
 */
using System;

using System.Runtime.InteropServices;//引用DLL
using Bus.Public;
using Bus.Entity;

namespace Bus.Card
{ 
    /// <summary>
    /// No access modifier, so the class is internal to its assembly, unlike the public card classes
    /// beside it.
    /// </summary>
    class T5557Card41 : Card_Base
    {
        /// <summary>
        /// Marshaled in declaration order with nested structs inline; field order and Int32 widths
        /// must stay as declared or every later field shifts for the DLL.
        /// </summary>
        public struct CardDataStruct  //卡结构
        {
            public Int32 iCardKind;
            public Int32 iMeterKind;
            public Int32 iSysCode;
            public Int32 iSupper;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public PriceParaStruct srtPricePara;
            public OtherParaStruct srtOtherPara;
        }
        public struct UserParaStruct  //用户结构
        {
            public Int32 iUserNo;
            public Int32 iAmount;
            public Int32 iSavingNo;
            public Int32 iLowMoney;
            public Int32 iLowAmount;
            public ReturnValueStruct srtReturnValue;
        }
        /// <summary>
        /// Filled only by ReadCard; WriteCardData sends it zeroed.
        /// </summary>
        public struct ReturnValueStruct
        {
            public Int32 iTotalAmount;
            public Int32 iOverFlat;
            public Int32 iMagneticStatus;
            public Int32 iElectric;
            public Int32 iOpenStatus;
            public Int32 iCloseStatus;
            public Int32 iUserFlag;
            public Int32 iSetFlag;
            public Int32 iFlag;
            public Int32 iUserAmount;
            public Int32 iUserAmount1;
            public Int32 iUserAmount2;
            public Int32 iUserAmount3;
            public Int32 iUserAmount4;
            public Int32 iUserAmount5;
            public Int32 iYear;
            public Int32 iMonth;
            public Int32 iDay;
        }
        public struct SysParaStruct  //系统结构
        {
            public Int32 iOverFlat;
            public Int32 iLimitAmount;
            public Int32 iStoredAmount;
            public Int32 iWeakPrompt;
        }
        public struct PriceParaStruct
        {
            public Int32 iTon1;
            public Int32 iTon2;
            public Int32 iPrice1;
            public Int32 iPrice2;
            public Int32 iPrice3;
        }
        public struct OtherParaStruct //其它参数结构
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
        /// WriteCard gets a copy of the struct and ReadCard gets it by ref to fill; 0 is the only
        /// return treated as success.
        /// </summary>
        [DllImport("T5557Card41.dll")]
        static extern Int32 WriteCard(CardDataStruct srtCardData);
        [DllImport("T5557Card41.dll")]
        static extern Int32 ReadCard(ref CardDataStruct srtCardData);
        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        override public bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts zeroed, so the return-value block and the two trailing amounts of
            // srtOtherPara reach the card as 0.
            CardDataStruct srtCardData = new CardDataStruct();          
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;

                // Meter kind and system code go out as plain integers; ReadCardData copies the
                // system code back unchanged.
                srtCardData.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
                srtCardData.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                srtCardData.iSupper = 0;
                // The meter number passes through with no hex reinterpretation or marker bits, so
                // 1234 is stored as 1234 and read back as 1234.
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // Amount goes out in tenths, rounded with ties to even: 12.34 becomes 123, and
                // ReadCardData returns 12.3.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                // The low limits are rounded to whole numbers with no scaling.
                srtCardData.srtUserPara.iLowAmount = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dLowAmount);
                srtCardData.srtUserPara.iLowMoney = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dLowMoney);                    

                // Only two year digits go out: 2024 becomes 24, and a later read of a system card
                // returns 24.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // System amounts go out in tenths: a limit of 50.5 becomes 505, and ReadCardData
                // divides each by 10.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 10);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);

                // Prices go out in hundredths and tons in tenths: price 3.45 becomes 345 and ton
                // 10.5 becomes 105; ReadCardData reverses both.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100);
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1 * 10);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2 * 10);  
                
                //写卡
                if (WriteCard( srtCardData) == 0)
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
        override public bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();           
            try
            {                
                // Nothing is set before the call; the DLL fills the whole struct through the ref.
                if (ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // Copied before the kind check, so the system code updates for user and system
                    // cards alike.
                    clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.iSysCode;

                    // Kind 1 is a user card; any other kind value takes the system branch.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Total and user amounts arrive in tenths: 123 reads as 12.3.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtReturnValue.iUserAmount / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtReturnValue.iUserAmount1 / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtReturnValue.iUserAmount2 / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtReturnValue.iUserAmount3 / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtReturnValue.iUserAmount4 / (double)10;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtReturnValue.iUserAmount5 / (double)10;
                        // Status flags are copied as raw integers with no mapping, unlike the
                        // error-code mapping of the other formats.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = srtCardData.srtUserPara.srtReturnValue.iSetFlag;

                        // Divides by 10 to undo the tenths used by WriteCardData.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount / (double)10;                       
                    }
                    else
                    {
                        // System amounts come back from tenths: 505 reads as 50.5.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount / (double)10;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat / (double)10;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt / (double)10;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount / (double)10;

                        // Year stays as the two digits stored on the card.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        // Tons come back from tenths and prices from hundredths: 105 reads as 10.5
                        // and 345 as 3.45.
                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon1 / (double)10;
                        clsCardEntity.m_clsPricePara.m_dTon2 = srtCardData.srtPricePara.iTon2 / (double)10;

                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / (double)100;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / (double)100;
                        clsCardEntity.m_clsPricePara.m_dPrice3 = srtCardData.srtPricePara.iPrice3 / (double)100;
                        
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

     
    }
}
