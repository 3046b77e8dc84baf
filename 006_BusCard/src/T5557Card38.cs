/*
 * Converts a card entity to and from the native block of T5557Card38.dll, where amounts are stored
 * as scaled integers. WriteCardData fills the system, price, time and user sections and passes the
 * block by value. ReadCardData lets the native call fill a zeroed block. It then copies the user
 * section for card kind 1, or the system, time and price sections for any other kind. Meter kind
 * sets the scale: kind 2 keeps amounts unscaled and other kinds use tenths, while kind 4 keeps
 * tonnage unscaled and other kinds use tenths. A nonzero native return or any exception yields
 * false.
 */
using System;
using System.Runtime.InteropServices;
using Bus.Public;
using Bus.Entity;


namespace Bus.Card
{
    class T5557Card38 : Card_Base
    {
        /// <summary>
        /// All four values are tenths of a unit for every meter kind except 2, for which both
        /// WriteCardData and ReadCardData apply no factor.
        /// </summary>
        public struct SysParaStruct
        {
            public int iOverFlat;
            public int iLimitAmount;//0.1
            public int iStoredAmount;//0.1
            public int iWeakPrompt;
        }
        /// <summary>
        /// Filled by the meter and read back from a user card; ReadCardData copies the flags, the
        /// total and the user amounts into the entity, and does not copy the open and close status
        /// or the date fields.
        /// </summary>
        public struct ReturnValueStruct
        {
            public int iTotalAmount;//0.1
            public int iOverFlat;
            public int iMagneticStatus;
            public int iElectric;
            public int iOpenStatus;
            public int iCloseStatus;
            public int iUserFlag;
            public int iSetFlag;
            public int iFlag;
            public int iUserAmount;//0.1
            public int iUserAmount1;//0.1
            public int iUserAmount2;//0.1
            public int iUserAmount3;//0.1
            public int iUserAmount4;//0.1
            public int iUserAmount5;//0.1
            public int iYear;
            public int iMonth;
            public int iDay;
        };
        public struct UserParaStruct
        {
            public int iUserNo;
            public int iAmount; //充值0.1
            public int iSavingNo;
            public ReturnValueStruct srtReturnValue;
        };
        /// <summary>
        /// Prices are always hundredths; tonnage thresholds are tenths except for meter kind 4,
        /// where they are whole units.
        /// </summary>
        public struct PriceParaStruct
        {
            public int iTon1;   //0.1
            public int iTon2;   //0.1
            public int iPrice1; //0.01
            public int iPrice2; //0.01
            public int iPrice3; //0.01
        };
        public struct OtherParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
            public int iTotalAmount;  //总量0.1
            public int iDemoAmount;   //暂停量0.1
        };
        /// <summary>
        /// Fields are marshalled in declaration order as consecutive ints, nested structs included,
        /// so this layout must match the native library's block exactly.
        /// </summary>
        public struct CardDataStruct
        {
            public int iCardKind;
            public int iMeterKind;
            public int iSysCode;
            public int iSupper;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public PriceParaStruct srtPricePara;
            public OtherParaStruct srtOtherPara;
        };

        [DllImport("T5557Card38.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card38.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // Meter kind is taken from the entity here and decides the scaling of every amount
                // below.
                srtCardData.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
                srtCardData.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                srtCardData.iSupper = 0;
                // Kind 2 writes amounts as whole numbers; other kinds multiply by 10, e.g. a limit
                // of 12.3 becomes 123. Convert.ToInt32 rounds to the nearest integer with ties
                // going to the even value, and it throws OverflowException beyond int range, which
                // the catch turns into false.
                if (srtCardData.iMeterKind == 2)
                {
                    srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                    srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                    srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                    srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                }
                else
                {
                    srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10.0);
                    srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10.0);
                    srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 10.0);
                    srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10.0);
                }

                // Prices are stored in hundredths for all meter kinds, e.g. 3.45 becomes 345.
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100.0);
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 100.0);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3 * 100.0);
                // Only meter kind 4 keeps tonnage unscaled: a threshold of 15.5 is written as 155
                // for other kinds but rounded to 16 for kind 4.
                if (srtCardData.iMeterKind == 4)
                {
                    srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
                    srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);
                }
                else
                {
                    srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1 * 10.0);
                    srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2 * 10.0);
                }

                // Two-digit year, e.g. 2031 becomes 31; iTotalAmount and iDemoAmount in this
                // section are left at 0 on write.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // The top-up amount follows the same meter-kind rule as the system values:
                // unscaled for kind 2 and tenths otherwise.
                if (srtCardData.iMeterKind == 2)
                {
                    srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                }
                else
                {
                    srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10.0);
                }
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // The block is marshalled by value, so nothing the native side changes comes back
                // into this copy; a return of 0 means the write succeeded.
                if (T5557Card38.WriteCard(srtCardData) == 0)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }

        }

        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Starts zeroed, so any field the native call leaves alone reads as 0.
            CardDataStruct srtCardData = new CardDataStruct();
            
            try
            {
                if (T5557Card38.ReadCard(ref srtCardData) == 0)
                {
                    // Card kind and system code are copied on every successful read; everything
                    // else depends on the card kind.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.iSysCode;

                    // Card kind 1 carries the meter's return data, which goes into the read
                    // parameters; any other kind carries system, time and price settings instead.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = srtCardData.srtUserPara.srtReturnValue.iSetFlag;

                        // Scale comes from the meter kind stored on the card, not from the entity,
                        // and the meter kind itself is not copied back. For kinds other than 2,
                        // each value is divided by 10.0, e.g. 123 becomes 12.3; dividing by a
                        // double literal avoids integer truncation.
                        if (srtCardData.iMeterKind == 2)
                        {
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)(srtCardData.srtUserPara.srtReturnValue.iTotalAmount );
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount );
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount1 );
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount2 );
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount3 );
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount4 );
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount5 );
                            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = (double)(srtCardData.srtUserPara.iAmount );
                        }
                        else
                        {
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)(srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount1 / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount2 / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount3 / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount4 / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = (double)(srtCardData.srtUserPara.srtReturnValue.iUserAmount5 / 10.0);
                            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = (double)(srtCardData.srtUserPara.iAmount / 10.0);
                        }
                    }
                    else
                    {
                        // Reverses the write-side scaling of the system values: unscaled for kind
                        // 2 and tenths otherwise.
                        if (srtCardData.iMeterKind == 2)
                        {
                            clsCardEntity.m_clsSystemPara.m_dStoredAmount = (double)(srtCardData.srtSysPara.iStoredAmount );
                            clsCardEntity.m_clsSystemPara.m_dOverFlat = (double)(srtCardData.srtSysPara.iOverFlat );
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = (double)(srtCardData.srtSysPara.iWeakPrompt );
                            clsCardEntity.m_clsSystemPara.m_dLimitAmount = (double)(srtCardData.srtSysPara.iLimitAmount );
                        }
                        else
                        {
                            clsCardEntity.m_clsSystemPara.m_dStoredAmount = (double)(srtCardData.srtSysPara.iStoredAmount / 10.0);
                            clsCardEntity.m_clsSystemPara.m_dOverFlat = (double)(srtCardData.srtSysPara.iOverFlat / 10.0);
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = (double)(srtCardData.srtSysPara.iWeakPrompt / 10.0);
                            clsCardEntity.m_clsSystemPara.m_dLimitAmount = (double)(srtCardData.srtSysPara.iLimitAmount / 10.0);
                        }

                        // The year comes back as stored, i.e. the two-digit value WriteCardData
                        // wrote, e.g. 31 rather than 2031.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;

                        // Division by 1.0 only converts to double; kind 4 tonnage is in whole
                        // units and other kinds are in tenths, e.g. 155 becomes 15.5.
                        if (srtCardData.iMeterKind == 4)
                        {
                            clsCardEntity.m_clsPricePara.m_dTon1 = (double)(srtCardData.srtPricePara.iTon1 / 1.0);
                            clsCardEntity.m_clsPricePara.m_dTon2 = (double)(srtCardData.srtPricePara.iTon2 / 1.0);
                        }
                        else
                        {
                            clsCardEntity.m_clsPricePara.m_dTon1 = (double)(srtCardData.srtPricePara.iTon1 / 10.0);
                            clsCardEntity.m_clsPricePara.m_dTon2 = (double)(srtCardData.srtPricePara.iTon2 / 10.0);
                        }
                        // Prices are hundredths for every meter kind, e.g. 345 becomes 3.45.
                        clsCardEntity.m_clsPricePara.m_dPrice1 = (double)(srtCardData.srtPricePara.iPrice1 / 100.0);
                        clsCardEntity.m_clsPricePara.m_dPrice2 = (double)(srtCardData.srtPricePara.iPrice2 / 100.0);
                        clsCardEntity.m_clsPricePara.m_dPrice3 = (double)(srtCardData.srtPricePara.iPrice3 / 100.0);
                    }

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

    }
}
