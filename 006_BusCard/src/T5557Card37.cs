/*
 * Moves a card entity to and from a T5557 card through two native calls, WriteCard and ReadCard,
 * using a fixed block of ints laid out by the nested structs. WriteCardData packs the card kind,
 * meter number, end date and current time into the block and passes it by value. ReadCardData lets
 * the native side fill a zeroed block and copies fields back only for card kind 1. Both return
 * true only when the native call returns 0, and any exception becomes false.
 */
using System.Runtime.InteropServices;
using Bus.Public;
using Bus.Entity;

namespace Bus.Card
{
    class T5557Card37 : Card_Base
    {
        struct ReturnValueStruct
        {
            public int iFlag;
        };
        struct UserParaStruct
        {
            public int iUserNo;
            public ReturnValueStruct srtReturnValue;
        };
        struct DateParaStruct
        {
            public int iEndYear;
            public int iEndMonth;
            public int iEndDay;
        };
        struct OtherParaStruct
        {
            public int iDemoDay;
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
        };
        /// <summary>
        /// The nested structs are marshalled in declaration order as consecutive ints, so field
        /// order and count must match the block the native library expects; adding or moving a
        /// field shifts every later value.
        /// </summary>
        struct CardDataStruct
        {
            public int iCardKind;
            public UserParaStruct srtUserPara;
            public DateParaStruct srtDatePara;
            public OtherParaStruct srtOtherPara;
        };

        [DllImport("T5557Card37.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card37.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;

                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;

                // Only the last two digits of the year are written, e.g. 2031 becomes 31; iDemoDay
                // and the return flag are never set here, so they go to the card as 0.
                srtCardData.srtDatePara.iEndYear = clsCardEntity.m_clsDatePara.m_dtEndDate.Year % 100;
                srtCardData.srtDatePara.iEndMonth = clsCardEntity.m_clsDatePara.m_dtEndDate.Month;
                srtCardData.srtDatePara.iEndDay = clsCardEntity.m_clsDatePara.m_dtEndDate.Day;

                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

                if (T5557Card37.WriteCard(srtCardData) == 0)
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
            CardDataStruct srtCardData = new CardDataStruct();

            try
            {
                if (T5557Card37.ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // The end date is packed into one decimal yymmdd number and stored as the
                        // amount, e.g. 31, 6 and 15 give 31*10000 + 6*100 + 15 = 310615.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtDatePara.iEndYear * 10000 + srtCardData.srtDatePara.iEndMonth * 100 + srtCardData.srtDatePara.iEndDay;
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
