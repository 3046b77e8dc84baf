/*
 * Bridges the program's card entity and a native card-reader library by translating between scaled
 * double values and the fixed-layout integer records that library exchanges. Writing builds one
 * CardDataStruct from the entity, stamps it with the current local time, and hands it by value to
 * the WriteCard export. Reading passes an empty struct by reference to ReadCard and, on a zero
 * status, copies all three meter slots back into the entity. Both directions first take the serial
 * port number from a local-machine registry value, with "0" as the default. Money and prices cross
 * the boundary in thousandths and several volume readings in tenths, so each direction must undo
 * the other's scale.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Bus.Entity ;
using Bus.Public;
using Brametia.Files;

namespace Bus.Card
{
    /// <summary>
    /// 读取卡片类
    /// </summary>
    internal class CRW_Vpud17 : Card_Base 
    {
        /// <summary>
        /// Seven consecutive 32-bit integers with no padding. Sequential layout keeps the field
        /// order identical to the native record, so reordering, adding or widening a field here
        /// shifts every later field of every struct that embeds this one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DateParaStruct
        {
            public Int32 iYear;                     // 年
            public Int32 iMonth;                    // 月 1~12
            public Int32 iDay;                      // 日 1~31
            public Int32 iHour;                     // 小时 0~23
            public Int32 iMin;                      // 分 0~59
            public Int32 iSec;                      // 秒 0~59
            public Int32 iCheckOrder;               // 校验位，等于(年+月+日+小时+分+秒)%256
        }
        /// <summary>
        /// System section of the card, marshalled in declaration order. WriteCardData fills it from
        /// the entity's system parameters, rounding the double amounts to whole integers with no
        /// scaling, and stamps srtSaveTime with the current date and time.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SysParaStruct
        {
            public Int32 iSysCode;                  // 卡片系统代码
            public Int32 iStoredAmount;             // 充值金额
            public Int32 iLimitAmount;              // 限值金额
            public Int32 iWeakPrompt;               // 弱提示剩余金额
            public Int32 iOverFlat;                 // 透支功能 大于０打开透支功能标志反之关闭
            public Int32 iMeterKind;                // 水表类型
            public DateParaStruct srtSaveTime;      // 系统参数设置时间
        }

        /// <summary>
        /// Tariff section holding a current schedule and a pre-set one, each with a count, five
        /// volume thresholds, six prices and a start date. WriteCardData stores prices in
        /// thousandths, so a price of 3.25 becomes 3250, while thresholds are only rounded. Its
        /// size and order fix the offset of nothing after it, but any change still alters the total
        /// record the library reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PriceParaStruct
        {
            public Int32 iLen;                      // 价格更新数
            public Int32 iTon1;                     // 价格Ｉ流量尺限值
            public Int32 iTon2;                     // 价格ＩＩ流量尺限值
            public Int32 iTon3;                     // 价格ＩＩＩ流量尺限值
            public Int32 iTon4;                     // 价格ＩＶ流量尺限值
            public Int32 iTon5;                     // 价格Ｖ流量尺限值
            public Int32 iPrice1;                   // 价格Ｉ
            public Int32 iPrice2;                   // 价格ＩＩ
            public Int32 iPrice3;                   // 价格ＩＩＩ
            public Int32 iPrice4;                   // 价格ＩＶ
            public Int32 iPrice5;                   // 价格Ｖ
            public Int32 iPrice6;                   // 价格Ｖ１
            public DateParaStruct srtBeginTime;     // 价格更新开始时间
            public Int32 iNewLen;                   // 价格预更新数
            public Int32 iNewTon1;                  // 预设价格Ｉ流量尺限值
            public Int32 iNewTon2;                  // 预设价格ＩＩ流量尺限值
            public Int32 iNewTon3;                  // 预设价格ＩＩＩ流量尺限值
            public Int32 iNewTon4;                  // 预设价格ＩＶ流量尺限值
            public Int32 iNewTon5;                  // 预设价格Ｖ流量尺限值
            public Int32 iNewPrice1;                // 预设价格Ｉ
            public Int32 iNewPrice2;                // 预设价格ＩＩ
            public Int32 iNewPrice3;                // 预设价格ＩＩＩ
            public Int32 iNewPrice4;                // 预设价格ＩＶ
            public Int32 iNewPrice5;                // 预设价格Ｖ
            public Int32 iNewPrice6;                // 预设价格Ｖ１
            public DateParaStruct srtNewBeginTime;  // 预设价格开始时间
        }

        /// <summary>
        /// Values the meter writes back onto the card. It has no StructLayout attribute, but C#
        /// structs default to sequential layout, so it is marshalled in declaration order like the
        /// others, and its size sets the offset of every later meter slot. ReadCardData divides the
        /// money fields by 1000 and iTotalUserTon, iMeterCode and the thirteen iUserAmount fields
        /// by 10.
        /// </summary>
        struct ReturnValueStruct
        {
            public Int32 iSavingNo;                 // 储值次数
            public Int32 iPriceUpdateNo;            // 价格更新次数
            public DateParaStruct srtLastDate;      // 最后上卡时间
            public Int32 iLeaveAmount;              // 水卡剩余水费
            public Int32 iTotalAmount;              // 累计充值金额
            public Int32 iTotalUserTon;             // 累计用量
            public Int32 iOverFlat;                 // 透支金额
            public Int32 iMeterCode;                // 水表旧码
            public Int32 iUserAmount;
            public Int32 iUserAmount1;
            public Int32 iUserAmount2;
            public Int32 iUserAmount3;
            public Int32 iUserAmount4;
            public Int32 iUserAmount5;
            public Int32 iUserAmount6;
            public Int32 iUserAmount7;
            public Int32 iUserAmount8;
            public Int32 iUserAmount9;
            public Int32 iUserAmount10;
            public Int32 iUserAmount11;
            public Int32 iUserAmount12;
            public Int32 iMagneticCount;            // 强磁累计次数
            public DateParaStruct srtMagneticDate;  // 最后强磁时间
            public Int32 iMotCount;                 // 买表计量异常次数
            public DateParaStruct srtMotDate;       // 买表计量异常时间
            public DateParaStruct srtElectricDate;  // 卡片最后上电时间
            public DateParaStruct srtReturnDate;    // 返写时间
            public Int32 iFlag;                     // 表具返回值
            public Int32 iMagneticFlag;             // 强磁标志
            public Int32 iElectric;                 // 电池电压
            public Int32 iMotFlag;                  // 买表计量异常标志
            public Int32 iStallStatus;              // 机械表和ＰＣ卡堵转状态
        }
        /// <summary>
        /// One meter slot: the values the program writes (money in thousandths, three counters and
        /// a save time) followed by the values the meter returns. WriteCardData fills only the slot
        /// chosen by the operate block, and ReadCardData copies back all three slots.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MeterParaStruct
        {
            public Int32 iMoney;                    // 写卡金额
            public Int32 iSavingNo;                 // 卡片储值次数
            public Int32 iPriceUpdateNo;            // 卡片价格更新次数
            public Int32 iCardUpdateNo;             // 卡表序列号匹配差值
            public DateParaStruct srtSaveTime;      // 时间
            /// <summary>
            /// Embedded by value, so the whole return record sits inline inside each meter slot
            /// rather than behind a pointer.
            /// </summary>
            public ReturnValueStruct srtReturnValue; // 返回值
        }

        /// <summary>
        /// User number followed by three meter slots laid out back to back; this order is what ties
        /// block numbers 1, 2 and 3 to the first, second and third slot fields in both methods.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct UserParaStruct
        {
            public Int32 iUserNo;                   // 用户编号
            public MeterParaStruct srtFirstMeter;   // 第一表
            public MeterParaStruct srtSecondMeter;  // 第二表
            public MeterParaStruct srtThirdMeter;   // 第三表
        }

        /// <summary>
        /// The complete record exchanged with the native library. iSerialPort is set before both
        /// calls; iCardKind and iBlock are inputs for a write, and after a read iCardKind decides
        /// whether ReadCardData decodes the user and meter data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct CardDataStruct
        {
            public Int32 iSerialPort;               // 使用的串口
            public Int32 iCardKind;                 // 卡片类型
            public Int32 iBlock;                    // 写卡块号
            public SysParaStruct srtSysPara;        // 系统参数
            public UserParaStruct srtUserPara;      // 用户参数
            public PriceParaStruct srtPricePara;    // 价格参数
        }

        /// <summary>
        /// The struct is passed by value, so the library receives a copy and nothing it changes
        /// flows back to the caller; WriteCardData treats a return of 0 as success.
        /// </summary>
        [DllImport("CRW_Vpud17.dll", EntryPoint = "WriteCard")]
        static extern Int32 WriteCard(CardDataStruct srtCardData);
        /// <summary>
        /// Passed by reference so the library can fill the caller's struct in place; ReadCardData
        /// looks at the fields only when this returns 0.
        /// </summary>
        [DllImport("CRW_Vpud17.dll", EntryPoint = "ReadCard")]
        static extern Int32 ReadCard(ref CardDataStruct srtCardData);

        /// <summary>
        /// 写卡
        /// </summary>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // The record starts all zero, so every field not assigned below is sent as zero,
            // including the two meter slots that are not selected and the hour, minute and second
            // of both price start dates.
            CardDataStruct srtCardData = new CardDataStruct();
            // Int32.Parse throws if the registry value holds anything other than an integer, so a
            // malformed SerialPort setting ends the write with an exception instead of a false
            // return.
            srtCardData.iSerialPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
            srtCardData.iCardKind = clsCardEntity.m_iCardKind;
            // The block number travels to the library and also selects, further down, which one of
            // the three meter slots gets populated.
            srtCardData.iBlock = clsCardEntity.m_iOperateBlock;
            //系统参数设置
            srtCardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
            // Convert.ToInt32 on a double rounds to the nearest integer, sending halves to the
            // even neighbour, and throws OverflowException outside the Int32 range. These system
            // amounts are not scaled, so 12.5 becomes 12 and 13.5 becomes 14; any fraction the
            // entity holds is lost.
            srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
            srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount );
            srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt) ;
            srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
            srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
            // The system save time comes from the local clock at the moment of writing, copied one
            // component at a time.
            srtCardData.srtSysPara.srtSaveTime.iYear = DateTime.Now.Year;
            srtCardData.srtSysPara.srtSaveTime.iMonth = DateTime.Now.Month;
            srtCardData.srtSysPara.srtSaveTime.iDay = DateTime.Now.Day ;
            srtCardData.srtSysPara.srtSaveTime.iHour = DateTime.Now.Hour ;
            srtCardData.srtSysPara.srtSaveTime.iMin = DateTime.Now.Minute ;
            srtCardData.srtSysPara.srtSaveTime.iSec = DateTime.Now.Second ;
            // 价格参数设置
            srtCardData.srtPricePara.iLen = clsCardEntity.m_clsPricePara.m_iPriceLen;
            // Volume thresholds are rounded to whole units with no scaling, unlike the prices that
            // follow.
            srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
            srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);
            srtCardData.srtPricePara.iTon3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon3);
            srtCardData.srtPricePara.iTon4 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon4);
            srtCardData.srtPricePara.iTon5 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon5);
            // Prices are sent in thousandths: 3.25 gives 3250. Because the product is a double, a
            // result a hair off a whole number still rounds to that number, and a price with more
            // than three decimals loses the excess.
            srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 1000);
            srtCardData.srtPricePara.iPrice2 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice2 * 1000));
            srtCardData.srtPricePara.iPrice3 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice3 * 1000));
            srtCardData.srtPricePara.iPrice4 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice4 * 1000));
            srtCardData.srtPricePara.iPrice5 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice5 * 1000));
            srtCardData.srtPricePara.iPrice6 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice6 * 1000));
            // Only the calendar date of the price start is copied; the time-of-day fields keep the
            // zero from initialisation.
            srtCardData.srtPricePara.srtBeginTime.iYear = (clsCardEntity.m_clsPricePara.m_dtPriceDate.Year);
            srtCardData.srtPricePara.srtBeginTime.iMonth = (clsCardEntity.m_clsPricePara.m_dtPriceDate.Month);
            srtCardData.srtPricePara.srtBeginTime.iDay = (clsCardEntity.m_clsPricePara.m_dtPriceDate.Day);
            srtCardData.srtPricePara.iLen = clsCardEntity.m_clsPricePara.m_iPriceLen;
            // The pre-set schedule is filled from the same entity thresholds, prices and date as
            // the current one, so both schedules on the card carry identical values after a write.
            srtCardData.srtPricePara.iNewTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
            srtCardData.srtPricePara.iNewTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);
            srtCardData.srtPricePara.iNewTon3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon3);
            srtCardData.srtPricePara.iNewTon4 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon4);
            srtCardData.srtPricePara.iNewTon5 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon5);
            srtCardData.srtPricePara.iNewPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 1000);
            srtCardData.srtPricePara.iNewPrice2 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice2 * 1000));
            srtCardData.srtPricePara.iNewPrice3 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice3 * 1000));
            srtCardData.srtPricePara.iNewPrice4 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice4 * 1000));
            srtCardData.srtPricePara.iNewPrice5 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice5 * 1000));
            srtCardData.srtPricePara.iNewPrice6 = Convert.ToInt32((clsCardEntity.m_clsPricePara.m_dPrice6 * 1000));
            srtCardData.srtPricePara.srtNewBeginTime.iYear = (clsCardEntity.m_clsPricePara.m_dtPriceDate.Year);
            srtCardData.srtPricePara.srtNewBeginTime.iMonth = (clsCardEntity.m_clsPricePara.m_dtPriceDate.Month);
            srtCardData.srtPricePara.srtNewBeginTime.iDay = (clsCardEntity.m_clsPricePara.m_dtPriceDate.Day);
            // 用户参数设置
            srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
            // Only one meter slot is written per call. A block number other than 1, 2 or 3 leaves
            // all three slots zero, and the write still goes ahead with system, price and user
            // number data.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                // Money is written in thousandths from the first meter's write parameters: 50
                // becomes 50000, which ReadCardData later turns back into 50000 / 1000.0 = 50.
                srtCardData.srtUserPara.srtFirstMeter.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney * 1000);
                // The saving, price-update and card-update counters are copied unchanged, with no
                // scaling.
                srtCardData.srtUserPara.srtFirstMeter.iSavingNo = (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo);
                srtCardData.srtUserPara.srtFirstMeter.iPriceUpdateNo = (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iPriceUpdateNo);
                srtCardData.srtUserPara.srtFirstMeter.iCardUpdateNo = (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCardUpdateNo);
                // The per-meter save time is the current local time, taken separately from the
                // system save time above.
                srtCardData.srtUserPara.srtFirstMeter.srtSaveTime.iYear = (DateTime.Now.Year);
                srtCardData.srtUserPara.srtFirstMeter.srtSaveTime.iMonth = (DateTime.Now.Month);
                srtCardData.srtUserPara.srtFirstMeter.srtSaveTime.iDay = (DateTime.Now.Day);
                srtCardData.srtUserPara.srtFirstMeter.srtSaveTime.iHour = (DateTime.Now.Hour);
                srtCardData.srtUserPara.srtFirstMeter.srtSaveTime.iMin = (DateTime.Now.Minute);
                srtCardData.srtUserPara.srtFirstMeter.srtSaveTime.iSec = (DateTime.Now.Second);
            }
            else
                if (clsCardEntity.m_iOperateBlock == 2)
                {
                    // Same mapping as block 1, taken from the second meter's parameters into the
                    // second slot.
                    srtCardData.srtUserPara.srtSecondMeter.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dMoney * 1000);
                    srtCardData.srtUserPara.srtSecondMeter.iSavingNo = (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo);
                    srtCardData.srtUserPara.srtSecondMeter.iPriceUpdateNo = (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iPriceUpdateNo);
                    srtCardData.srtUserPara.srtSecondMeter.iCardUpdateNo = (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCardUpdateNo);
                    srtCardData.srtUserPara.srtSecondMeter.srtSaveTime.iYear = (DateTime.Now.Year);
                    srtCardData.srtUserPara.srtSecondMeter.srtSaveTime.iMonth = (DateTime.Now.Month);
                    srtCardData.srtUserPara.srtSecondMeter.srtSaveTime.iDay = (DateTime.Now.Day);
                    srtCardData.srtUserPara.srtSecondMeter.srtSaveTime.iHour = (DateTime.Now.Hour);
                    srtCardData.srtUserPara.srtSecondMeter.srtSaveTime.iMin = (DateTime.Now.Minute);
                    srtCardData.srtUserPara.srtSecondMeter.srtSaveTime.iSec = (DateTime.Now.Second);
                }
                else
                    if (clsCardEntity.m_iOperateBlock == 3)
                    {
                        // Same mapping again for the third meter and slot; a change to one branch
                        // has to be repeated in the other two.
                        srtCardData.srtUserPara.srtThirdMeter.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dMoney * 1000);
                        srtCardData.srtUserPara.srtThirdMeter.iSavingNo = (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo);
                        srtCardData.srtUserPara.srtThirdMeter.iPriceUpdateNo = (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iPriceUpdateNo);
                        srtCardData.srtUserPara.srtThirdMeter.iCardUpdateNo = (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCardUpdateNo);
                        srtCardData.srtUserPara.srtThirdMeter.srtSaveTime.iYear = (DateTime.Now.Year);
                        srtCardData.srtUserPara.srtThirdMeter.srtSaveTime.iMonth = (DateTime.Now.Month);
                        srtCardData.srtUserPara.srtThirdMeter.srtSaveTime.iDay = (DateTime.Now.Day);
                        srtCardData.srtUserPara.srtThirdMeter.srtSaveTime.iHour = (DateTime.Now.Hour);
                        srtCardData.srtUserPara.srtThirdMeter.srtSaveTime.iMin = (DateTime.Now.Minute);
                        srtCardData.srtUserPara.srtThirdMeter.srtSaveTime.iSec = (DateTime.Now.Second);
                    }
            // Native status 0 means success; every other code becomes false, so the caller cannot
            // tell one failure reason from another.
            return WriteCard(srtCardData) == 0;
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Only the serial port is set before the call; all other fields start at zero, and
            // whatever the library writes into them is what gets copied out.
            CardDataStruct srtCardData = new CardDataStruct();
            // Same registry lookup as in WriteCardData, with the same exception on a non-numeric
            // value.
            srtCardData.iSerialPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
            // A non-zero status skips all copying and returns false, leaving the entity exactly as
            // it was passed in.
            if (ReadCard(ref srtCardData) == 0)
            {
                // The card kind is stored even when it is not 1. In that case nothing else is
                // copied and the method still returns true.
                clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                // Only card kind 1 has its user number and three meter slots decoded below.
                if (srtCardData.iCardKind == 1)
                {
                    clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                    // The meter's return flag goes onto the meter parameters themselves, beside
                    // the read parameters rather than inside them.
                    clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iSavingNo;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUpdateNo = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iPriceUpdateNo;
                    // Money comes back in thousandths: 12345 becomes 12.345. Dividing by 1000.0
                    // rather than 1000 forces floating-point division, which keeps the fraction
                    // that integer division would drop.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount / 1000.0 ;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iTotalAmount / 1000.0;
                    // Total usage comes back in tenths: 1234 becomes 123.4.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalUserTon = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iTotalUserTon / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlat / 1000.0;
                    // The meter code also comes back in tenths, so 56789 becomes 5678.9.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dMeterCode = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMeterCode / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMagneticCount;
                    // All thirteen usage readings, iUserAmount through iUserAmount12, are stored
                    // in tenths and divided by 10.0.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount1 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount2 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount3 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount4 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount5 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount6 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount7 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount8 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount9 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount10 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount11 / 10.0;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount12 = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserAmount12 / 10.0;
                    // Battery, abnormal-metering, magnetic and stall values are copied unscaled as
                    // raw integers.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iElectric;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotFlag;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMagneticFlag;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMagneticCount;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iStallStatus;
                    // Reused for every date conversion of all three meters below.
                    String strDateTime;
                    // Each date is built as "yyyy-MM-dd HH:mm:ss" and then parsed, so an
                    // impossible value such as month 0 or hour 25 makes DateTime.Parse throw and
                    // sends control to the fallback.
                    try
                    {
                        // "D4" and "D2" pad with leading zeros, so month 7 becomes "07". A slot
                        // that was never written holds all zeros and yields "0000-00-00 00:00:00",
                        // which does not parse.
                        strDateTime = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtLastDate.iYear.ToString("D4") + "-" +
                                                                        srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtLastDate.iMonth.ToString("D2") + "-" +
                                                                        srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtLastDate.iDay.ToString("D2");
                        strDateTime = strDateTime + " " + srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtLastDate.iHour.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtLastDate.iMin.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtLastDate.iSec.ToString("D2");
                        // The last-save date is assigned before the return date is attempted, so
                        // if only the return date fails, this value is kept.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtLastSaveDate = DateTime.Parse(strDateTime);
                        strDateTime = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtReturnDate.iYear.ToString("D4") + "-" +
                                                                        srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtReturnDate.iMonth.ToString("D2") + "-" +
                                                                        srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtReturnDate.iDay.ToString("D2");
                        strDateTime = strDateTime + " " + srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtReturnDate.iHour.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtReturnDate.iMin.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.srtReturnDate.iSec.ToString("D2");
                        // Both conversions share one try block; if the last-save date fails, the
                        // return date is never built and control jumps straight to the catch.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strDateTime);
                    }
                    catch (Exception)
                    {
                        // The fallback sets only the return date, to a fixed sentinel. When the
                        // first parse is the one that failed, m_dtLastSaveDate keeps whatever the
                        // entity held before the call.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01 01:00:00");
                    }
                    // Reads back the money last written to this slot, undoing the thousandths
                    // scaling applied in WriteCardData.
                    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.srtFirstMeter.iMoney / 1000.0;

                    // The second meter is decoded with the same field mapping and scale factors as
                    // the first, only from the second slot.
                    clsCardEntity.m_clsMeterPara2.m_iReturnFlag = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iSavingNo;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUpdateNo = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iPriceUpdateNo;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount / 1000.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iTotalAmount / 1000.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalUserTon = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iTotalUserTon / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlat / 1000.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dMeterCode = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMeterCode / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMagneticCount;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount1 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount2 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount3 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount4 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount5 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount6 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount6 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount7 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount7 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount8 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount8 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount9 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount9 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount10 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount10 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount11 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount11 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount12 = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserAmount12 / 10.0;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iElectric;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotFlag;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMagneticFlag;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMagneticCount;
                    clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iStallStatus;
                    // Same date formatting, parse order and partial fallback as for the first
                    // meter.
                    try
                    {
                        strDateTime = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtLastDate.iYear.ToString("D4") + "-" +
                                                                        srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtLastDate.iMonth.ToString("D2") + "-" +
                                                                        srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtLastDate.iDay.ToString("D2");
                        strDateTime = strDateTime + " " + srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtLastDate.iHour.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtLastDate.iMin.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtLastDate.iSec.ToString("D2");
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtLastSaveDate = DateTime.Parse(strDateTime);
                        strDateTime = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtReturnDate.iYear.ToString("D4") + "-" +
                                                                        srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtReturnDate.iMonth.ToString("D2") + "-" +
                                                                        srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtReturnDate.iDay.ToString("D2");
                        strDateTime = strDateTime + " " + srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtReturnDate.iHour.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtReturnDate.iMin.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.srtReturnDate.iSec.ToString("D2");
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strDateTime);
                    }
                    catch (Exception)
                    {
                        // As with the first meter, only the return date falls back to the
                        // sentinel.
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01 01:00:00");
                    }
                    // Money for the second slot, again in thousandths.
                    clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.srtSecondMeter.iMoney / 1000.0;

                    // The third meter repeats the same mapping from the third slot; the three
                    // decoding blocks have to be kept in step.
                    clsCardEntity.m_clsMeterPara3.m_iReturnFlag = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iSavingNo;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUpdateNo = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iPriceUpdateNo;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount / 1000.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iTotalAmount / 1000.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalUserTon = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iTotalUserTon / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlat / 1000.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dMeterCode = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMeterCode / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMagneticCount;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount1 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount2 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount3 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount4 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount5 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount6 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount6 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount7 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount7 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount8 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount8 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount9 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount9 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount10 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount10 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount11 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount11 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount12 = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserAmount12 / 10.0;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iElectric;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotFlag;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMagneticFlag;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMagneticCount;
                    clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iStallStatus;
                    // Same date handling and fallback behaviour as the two meters above.
                    try
                    {
                        strDateTime = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtLastDate.iYear.ToString("D4") + "-" +
                                                                        srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtLastDate.iMonth.ToString("D2") + "-" +
                                                                        srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtLastDate.iDay.ToString("D2");
                        strDateTime = strDateTime + " " + srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtLastDate.iHour.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtLastDate.iMin.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtLastDate.iSec.ToString("D2");
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtLastSaveDate = DateTime.Parse(strDateTime);
                        strDateTime = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtReturnDate.iYear.ToString("D4") + "-" +
                                                                        srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtReturnDate.iMonth.ToString("D2") + "-" +
                                                                        srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtReturnDate.iDay.ToString("D2");
                        strDateTime = strDateTime + " " + srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtReturnDate.iHour.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtReturnDate.iMin.ToString("D2") + ":" +
                                                                 srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.srtReturnDate.iSec.ToString("D2");
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate = DateTime.Parse(strDateTime);
                    }
                    catch (Exception)
                    {
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate = DateTime.Parse("1900-01-01 01:00:00");
                    }
                    // Money for the third slot, again divided by 1000.0.
                    clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dMoney = srtCardData.srtUserPara.srtThirdMeter.iMoney / 1000.0;
                }
                // True here means only that ReadCard returned 0; it does not mean the card kind
                // was 1 or that any date parsed.
                return true;
            }
            else
            {
                // Library read failure; no entity field has been touched at this point.
                return false;
            }
        }
    }
}
