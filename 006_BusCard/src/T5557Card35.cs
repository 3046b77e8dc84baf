/*
 * Converts between the CardEntity model and a flat struct of integers that is handed to the
 * WriteCard and ReadCard exports of T5557Card35.dll. Writing copies entity values into the struct
 * and calls the DLL once; amounts are scaled by 10 and prices by 100 so that decimals travel as
 * whole numbers. Reading calls the DLL to fill an empty struct. Only when the DLL returns 0 does
 * it copy back either the user-card return values or the system, time and price fields, dividing
 * by the same factors. Both methods turn a nonzero DLL result or any exception into false.
 */
using System;
using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// Declares its own nested structs instead of using the ones in Card4, so its native layout is
    /// independent of Card4's.
    /// </summary>
    class T5557Card35 : Card_Base
    {
        /// <summary>
        /// Marshaled with sequential layout in declaration order, so field order and count here
        /// must match what the DLL reads and writes. Adding, removing or reordering a field shifts
        /// every later field the DLL sees.
        /// </summary>
        public struct CardDataStruct
        {
            public int iCardKind;                        //卡片类型
            public int iMeterKind;                       //厂家
            public int iSysCode;                         //系统代码
            public int iSupper;                          //供电方代码
            public SysParaStruct srtSysPara;             //系统参数
            public UserParaStruct srtUserPara;           //客户参数
            public PriceParaStruct srtPricePara;         //价格参数
            public OtherParaStruct srtOtherPara;         //其他参数
        };

        public struct SysParaStruct
        {
            /// <summary>
            /// All four values are kept in tenths: WriteCardData multiplies by 10 and ReadCardData
            /// divides by 10.0.
            /// </summary>
            public int iOverFlat;                        //超户板值
            public int iLimitAmount;                     //限额用气量
            public int iStoredAmount;                    //保底用气量
            public int iWeakPrompt;                      //余气不足报警值
        };

        public struct UserParaStruct
        {
            public int iUserNo;                          //客户号
            public int iAmount;                          //充值量
            public int iSavingNo;                        //储值序号
            /// <summary>
            /// Only the DLL fills this on read; WriteCardData leaves it all zero from the struct
            /// initializer.
            /// </summary>
            public ReturnValueStruct srtReturnValue;                   //回读值
        };

        public struct PriceParaStruct
        {
            /// <summary>
            /// Step thresholds are in tenths and the three unit prices are in hundredths.
            /// </summary>
            public int iTon1;                            //下一阶梯数值
            public int iTon2;                            //下二阶梯数值
            public int iPrice1;                          //本阶梯单价
            public int iPrice2;                          //下一阶梯单价
            public int iPrice3;                          //下二阶梯单价
        };

        public struct OtherParaStruct
        {
            /// <summary>
            /// iYear holds only the last two digits. WriteCardData never sets iTotalAmount or
            /// iDemoAmount, and ReadCardData does not copy them back.
            /// </summary>
            public int iYear;                            //年
            public int iMonth;                           //月
            public int iDay;                             //日
            public int iHour;                            //时
            public int iMin;                             //分
            public int iSec;                             //秒
            public int iTotalAmount;                     //总量
            public int iDemoAmount;                      //示值
        };

        public struct ReturnValueStruct
        {
            /// <summary>
            /// ReadCardData copies the amount fields here divided by 10.0 and the status and flag
            /// fields unchanged. It does not copy iOpenStatus, iCloseStatus or the three date
            /// fields to the entity.
            /// </summary>
            public int iTotalAmount;                    //IC卡已经使用的用气量总和
            public int iOverFlat;                       //IC卡超户板值
            public int iMagneticStatus;                 //强磁攻击标记，查表10-15强磁攻击标记值表
            public int iElectric;                       //IC卡剩余电池电压,单位是 0.1V
            public int iOpenStatus;                     //IC卡开阀状态,查表10-16开阀状态值表
            public int iCloseStatus;                    //IC卡关阀状态,查表10-16开阀状态值表
            public int iUserFlag;                       //IC卡的用户操作的动作有效标记
            public int iSetFlag;                        //IC卡的用户设置的数值有效性标记
            public int iFlag;                           //IC卡是否是新卡的标记
            public int iUserAmount;                     //IC卡此次插入蓝牙卡表表读出的反馈值结果报文，表示上次同张IC卡插入后本次充入的值
            public int iUserAmount1;                     //IC卡剩余总金额,单位为 0.1 (立方米或度)。
            public int iUserAmount2;                     //IC卡第一阶梯气量，单位为 0.1 立方米。
            public int iUserAmount3;                     //IC卡第二阶梯气量，单位为 0.1 立方米。
            public int iUserAmount4;                     //IC卡第三阶梯气量，单位为 0.1 立方米。
            public int iUserAmount5;                     //IC卡剩余气量，单位为 0.1 立方米
            public int iYear;                           //开阀时间卡中存储的编辑年
            public int iMonth;                          //开阀时间卡中存储的编辑月
            public int iDay;                            //开阀时间卡中存储的编辑日
        };
        /// <summary>
        /// No EntryPoint is given, so each import binds to the export named like the method. A
        /// missing DLL or export throws at call time, and both callers catch that and return false.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card35.dll")]
        static extern int WriteCard(CardDataStruct srtCardData);

        [System.Runtime.InteropServices.DllImport("T5557Card35.dll")]
        static extern int ReadCard(ref CardDataStruct srtCardData);

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts from an all-zero struct, so every field not assigned below, such as the
            // return values and totals, reaches the DLL as 0.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;

                srtCardData.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
                srtCardData.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                srtCardData.iSupper = 0;
                // Convert.ToInt32 rounds to the nearest integer, with ties going to the even
                // value, and does not truncate. 12.34 times 10 evaluates to 123.39999999999999 and
                // is sent as 123. A result too large for int throws OverflowException, which the
                // catch turns into false.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 10);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);

                // Prices use a factor of 100, unlike the amounts. 0.29 times 100 evaluates to
                // 28.999999999999996, which rounds to 29, where a cast would give 28.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100);
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1 * 10);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2 * 10);

                // Only two year digits are stored, so 2024 is written as 24. ReadCardData returns
                // that 24 without adding the century back.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;

                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                // The meter number goes to the card unchanged here, unlike Card4, which reads its
                // digits as hex and sets the top bit.
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // Success is a return of 0; every other value is reported as false.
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
                // Any exception, whether from a null entity member, a conversion overflow or a
                // failed DLL load, ends in false.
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
            // Any field the DLL leaves unset comes back as 0 from this zeroed struct.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                // The entity is touched only when the DLL returns 0. On any other result it keeps
                // its previous values.
                if (ReadCard(ref srtCardData) == 0)
                {
                    // Card kind and system code are copied for every card type. The system code
                    // comes back exactly as stored, with no hex conversion.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.iSysCode;
                    // Kind 1 is a user card and fills the meter number and return values. Every
                    // other kind fills system, time and price settings, so each read leaves the
                    // other group of entity fields as it was.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Dividing by 10.0 keeps the fraction: a stored 1234 gives 123.4, where
                        // integer division would give 123.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = srtCardData.srtUserPara.srtReturnValue.iUserAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtReturnValue.iUserAmount1 / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtReturnValue.iUserAmount2 / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtReturnValue.iUserAmount3 / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtReturnValue.iUserAmount4 / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtReturnValue.iUserAmount5 / 10.0;

                        // These values are copied unscaled, so iOverFlat stays a whole number
                        // here, while the system-card path divides its iOverFlat by 10.0.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = srtCardData.srtUserPara.srtReturnValue.iSetFlag;
                        // The recharge amount comes back in the same tenths it was written in, so
                        // 20.5 written as 205 reads back as 20.5.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount/10.0;
                    }
                    else
                    {
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount / 10.0;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat / 10.0;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt / 10.0;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount / 10.0;


                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;

                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        // Thresholds are divided by 10.0 and prices by 100.0, reversing the
                        // factors used in WriteCardData.
                        clsCardEntity.m_clsPricePara.m_dTon1 = srtCardData.srtPricePara.iTon1 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dTon2 = srtCardData.srtPricePara.iTon2 / 10.0;
                        clsCardEntity.m_clsPricePara.m_dPrice1 = srtCardData.srtPricePara.iPrice1 / 100.0;
                        clsCardEntity.m_clsPricePara.m_dPrice2 = srtCardData.srtPricePara.iPrice2 / 100.0;
                        clsCardEntity.m_clsPricePara.m_dPrice3 = srtCardData.srtPricePara.iPrice3 / 100.0;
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
                // If an exception is thrown partway, entity fields already assigned keep their new
                // values and the method still returns false.
                return false;
            }
        }
    }
}
