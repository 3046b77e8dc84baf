/*
 * Maps a CardEntity to and from CardDataStruct and exchanges it with the WriteCard and ReadCard
 * functions exported by T5557Card42.dll, which it calls directly rather than through subclass
 * hooks. WriteCardData scales amounts and tonnages to tenths and prices to hundredths before the
 * write. ReadCardData divides them back after the read and picks user-card or system-card fields
 * by iCardKind. Both methods treat a native status of 0 as success and turn any exception into
 * false.
 */
using System;
using System.Runtime.InteropServices;

using Bus.Entity;
using Bus.Card;

namespace Bus.Card
{
    /// <summary>
    /// Unlike Card24, the system code is passed through unchanged, and no serial port or password
    /// is supplied before a read.
    /// </summary>
    class T5557Card42 : Card_Base
    {
        /// <summary>
        /// Marshaled whole to the native functions, so field order and Int32 widths across all
        /// nested structs make up the layout they expect; moving a field shifts every later one.
        /// </summary>
        public struct CardDataStruct
        {
            public Int32 iCardKind; //卡类型
            public Int32 iSysCode; //系统代码
            /// <summary>
            /// WriteCardData always sends 0 here, and ReadCardData does not copy it back.
            /// </summary>
            public Int32 iSupper;  //超能控制器 1用 0不用
            public Int32 iSubNo;   //子编号
            public T5557Card42.SysParaStruct srtSysPara; //系统参数
            public T5557Card42.UserParaStruct srtUserPara; //用户参数
            public T5557Card42.PriceParaStruct srtPricePara;//价格参数
            public T5557Card42.OtherParaStruct srtOtherPara; //其它参数
        }
        /// <summary>
        /// Every field here is stored in tenths: 12.5 becomes 125.
        /// </summary>
        public struct SysParaStruct
        {
            public Int32 iOverFlat; //最高存量                       
            public Int32 iLimitAmount; //限制量                        
            public Int32 iStoredAmount; //欠费存量                       
            public Int32 iWeakPrompt; //欠费提示量  
        }
        public struct UserParaStruct
        {
            public Int32 iUserNo; //用户编码
            public Int32 iAmount; //购水后阀门金额
            public Int32 iSavingNo; //购水次数
            public T5557Card42.ReturnValueStruct srtReturnValue; //回传值
        }
        /// <summary>
        /// ReadCardData copies the total, the purchase amounts, the status values and iFlag from
        /// here into the user-card fields; iOpenStatus, iCloseStatus and the date fields stay only
        /// in the struct.
        /// </summary>
        public struct ReturnValueStruct
        {
            public Int32 iTotalAmount; //最高存量                       
            public Int32 iOverFlat; //仪器状态
            public Int32 iMagneticStatus; //磁场状态（注意：干簧管的打开和关闭，与强弱没有关系）
            public Int32 iElectric; //电量状态
            public Int32 iOpenStatus; //打开阀门状态(Bit1:阀门是否打开 Bit2:开阀的时候阀门是否 处于关闭状态 (为了站点处理应按 如下返回：)
            public Int32 iCloseStatus; //关闭阀门状态(Bit1:低压原因引起阀门关闭 Bit2:控制器协议规定需要关 闭阀门 Bit3:欠费需要关闭阀门 Bit4:气检(水检)卡需要开启水 阀，在规定时间内没有开启，所 以关闭水阀或检定完成自动关 阀)
            public Int32 iUserFlag; //表是否购买过水（0：没有，1：有）
            public Int32 iSetFlag; //强开阀标志（0为没有，1为已经有了）
            public Int32 iFlag; //标志（1：表示正常，2：是用户卡，3：是流量计检测等卡，4：是调试卡）
            public Int32 iUserAmount; //本次购水量
            public Int32 iUserAmount1; //本次购水量
            public Int32 iUserAmount2; //本次购水量
            public Int32 iUserAmount3; //本次购水量
            public Int32 iUserAmount4; //本次购水量
            public Int32 iUserAmount5; //本次购水量
            public Int32 iYear; //年
            public Int32 iMonth; //月
            public Int32 iDay; //天
        }
        public struct PriceParaStruct
        {
            public Int32 iTon1; //阶梯一吨数
            public Int32 iTon2; //阶梯二吨数
            public Int32 iPrice1; //阶梯一价格
            public Int32 iPrice2; //阶梯二价格
            public Int32 iPrice3; //阶梯三价格
        }
        /// <summary>
        /// WriteCardData sets only the date and time here and leaves the other fields zero;
        /// ReadCardData likewise copies back only the date and time.
        /// </summary>
        public struct OtherParaStruct
        {
            public Int32 iYear; //年
            public Int32 iMonth; //月
            public Int32 iDay; //日
            public Int32 iHour; //时
            public Int32 iMin; //分
            public Int32 iSec; //秒
            public Int32 iTotalAmount; //剩余量
            public Int32 iDemoAmount; //试用量
            public Int32 iVoltage1; //低压
            public Int32 iVoltage2; //极高
            public Int32 iConstant; //定值
            public Int32 iVoltage3; //偏高
            public Int32 iVoltage4; //报警电压
            public Int32 iVoltage5; //光伏
            public Int32 iVoltage6; //中压
            public Int32 iElectric1; //过流1
            public Int32 iElectric2; //过流2
            public Int32 iElectric3; //过流3
            public Int32 iElectric4; //过流4
            public Int32 iTime1; //延时1
            public Int32 iTime2; //延时2
        }
        /// <summary>
        /// Called directly by the methods below; the struct goes by value for the write and by
        /// reference for the read, which is how the native side returns data.
        /// </summary>
        [DllImport("T5557Card42.dll", EntryPoint = "WriteCard")]
        static extern Int32 WriteCard(T5557Card42.CardDataStruct srtCardData);
        [DllImport("T5557Card42.dll", EntryPoint = "ReadCard")]
        static extern Int32 ReadCard(ref T5557Card42.CardDataStruct srtCardData);
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Freshly constructed, so every field not set below, including the return values and
            // the voltage, current and delay settings, reaches the native write as zero.
            T5557Card42.CardDataStruct _Data = new T5557Card42.CardDataStruct();
            try
            {
                _Data.iCardKind = clsCardEntity.m_iCardKind;
                // The sub number comes from the entity's device address.
                _Data.iSubNo = clsCardEntity.m_iDeviceAddress;
                // Copied without the hex rereading that Card24 applies, so 1234 is sent as 1234.
                _Data.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                _Data.iSupper = 0;
  
  
                // Quantities go in tenths, rounded to nearest: 12.34 becomes 123 and reads back as
                // 12.3.
                _Data.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10);
                _Data.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10);
                _Data.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 10);
                _Data.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);
                // Prices use hundredths instead: 2.35 becomes 235.
                _Data.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);
                _Data.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100);
                _Data.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100);
                _Data.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1 * 10);
                _Data.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2 * 10);
                // Only the last two digits of the year are written: 2024 becomes 24.
                _Data.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                _Data.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                _Data.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                _Data.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                _Data.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                _Data.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                _Data.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // The purchase amount goes in tenths from m_dAmount, the same field that
                // ReadCardData refills from iAmount.
                _Data.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
                _Data.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                
                // Only a zero status from the native write counts as success.
                if (WriteCard(_Data) == 0)
                {
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Passed to the read with every field zero; nothing is preset, unlike the serial port
            // and password in Card24.
            T5557Card42.CardDataStruct _Data = new T5557Card42.CardDataStruct();
            try
            {
                if (ReadCard(ref _Data) == 0)
                {
                    clsCardEntity.m_iCardKind = _Data.iCardKind;
                    // The system code is copied for both card kinds, before the branch.
                    clsCardEntity.m_clsSystemPara.m_iSysCode = _Data.iSysCode;
                    // Kind 1 takes the user-card path; any other kind goes to the else branch.
                    if (_Data.iCardKind == 1)//用户卡
                    {
                        clsCardEntity.m_iMeterNo = _Data.srtUserPara.iUserNo;
                        // The return flag comes from iFlag, and unlike Card24 the read fields
                        // below are copied whatever its value.
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = _Data.srtUserPara.srtReturnValue.iFlag;
                        // Dividing by 10.0 rather than 10 keeps the tenth: 125 becomes 12.5.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = _Data.srtUserPara.srtReturnValue.iTotalAmount/10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = _Data.srtUserPara.srtReturnValue.iUserAmount/10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = _Data.srtUserPara.srtReturnValue.iUserAmount1/10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = _Data.srtUserPara.srtReturnValue.iUserAmount2/10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = _Data.srtUserPara.srtReturnValue.iUserAmount3/10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = _Data.srtUserPara.srtReturnValue.iUserAmount4/10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = _Data.srtUserPara.srtReturnValue.iUserAmount5/10.0;
                        // Status codes are copied without scaling.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = _Data.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = _Data.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = _Data.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = _Data.srtUserPara.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = _Data.srtUserPara.srtReturnValue.iSetFlag;
                        // The post-purchase amount goes back into the write-side field, so writing
                        // the same entity straight away sends 12.5 back as 125.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = _Data.srtUserPara.iAmount/10.0;
                    }
                    else//系统卡
                    {
                        // System limits return from tenths: 125 becomes 12.5.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = _Data.srtSysPara.iStoredAmount/10.0;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = _Data.srtSysPara.iOverFlat/10.0;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = _Data.srtSysPara.iWeakPrompt/10.0;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = _Data.srtSysPara.iLimitAmount/10.0;
                        // The year stays two-digit, as it was written.
                        clsCardEntity.m_clsTimePara.m_iYear = _Data.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = _Data.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay =_Data.srtOtherPara.iDay ;
                        clsCardEntity.m_clsTimePara.m_iHour = _Data.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute =_Data.srtOtherPara.iMin ;
                        clsCardEntity.m_clsTimePara.m_iSecond =_Data.srtOtherPara.iSec ;
                        // Tonnages return from tenths and prices from hundredths, matching the
                        // scaling used on write.
                        clsCardEntity.m_clsPricePara.m_dTon1 = _Data.srtPricePara.iTon1/10.0;
                        clsCardEntity.m_clsPricePara.m_dTon2 = _Data.srtPricePara.iTon2/10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = _Data.srtPricePara.iPrice1/100.0;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = _Data.srtPricePara.iPrice2/100.0;
                        clsCardEntity.m_clsPricePara.m_dPrice3 = _Data.srtPricePara.iPrice3/100.0;
                    }
                    // True means the native read succeeded and the chosen branch's fields were
                    // copied.
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
    }
}
