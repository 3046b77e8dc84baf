/*
 * Turns a CardEntity into the fixed integer layout that T5557Card14.dll expects, and back again,
 * so this card type can be used through Card_Base. WriteCardData copies the card kind, meter
 * number, end date, amount, saving count, limit and clock into a zeroed CardDataStruct and hands
 * it to WriteCard. ReadCardData lets ReadCard fill a zeroed struct, then copies user fields back
 * only for card kind 1. Both methods report a non-zero native result, or any exception, as false.
 */
using System;
using System.Runtime.InteropServices;  //DLL
using Bus.Entity;
using Bus;
namespace Bus.Card
{
    class T5557Card14 : Card_Base
    {
        #region 结构定义

        /// <summary>
        /// 卡数据结构
        /// </summary>
        private struct CardDataStruct
        {
            /// <summary>
            /// The struct is marshalled to native code, and C# structs default to sequential
            /// layout, so this field order and nesting are the layout the DLL reads. Adding,
            /// removing or reordering a field shifts every value after it.
            /// </summary>
            public int iCardKind;				//0系统卡，1用户卡
            public UserParaStruct srtUserPara;	//用户参数结构
            public DateParaStruct srtDatePara;	//日期参数结构
            public OtherParaStruct srtOtherPara;	//其它参数结构
        }


        /// <summary>
        /// 用户参数结构
        /// </summary>
        private struct UserParaStruct
        {
            public int iUserNo;	//用户号
            public int iAmount;	//余额
            public int iSavingNo;//转存次数
            public int iLimitAmount;//透支金额
            public ReturnValueStruct srtReturnValue;	//返回数据
        }

        /// <summary>
        /// 返回数据结构
        /// </summary>
        private struct ReturnValueStruct
        {
            public int iFlag;	//刷卡结果
        }

        /// <summary>
        /// 日期参数结构
        /// </summary>
        private struct DateParaStruct
        {
            public int iEndYear;      //年
            public int iEndMonth;      //月
            public int iEndDay;      //日
           }

        /// <summary>
        /// 其它参数结构
        /// </summary>
        private struct OtherParaStruct
        {
            /// <summary>
            /// WriteCardData never assigns iDemoDay, so it always goes out as 0 from the zeroed
            /// struct.
            /// </summary>
            public int iDemoDay;    //试用天数
            public int iYear;      //年
            public int iMonth;      //月
            public int iDay;      //日
            public int iHour;      //时
            public int iMin;      //分
            public int iSec;      //秒

        }

        #endregion

        #region DLL导入

        /// <summary>
        /// WriteCard receives a copy of the struct. ReadCard takes it by ref so the DLL can fill it
        /// in place. Both callers treat a return of 0 as success.
        /// </summary>
        [DllImport("T5557Card14.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card14.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);
         
        #endregion

        /// <summary>
        /// 写卡数据
        /// </summary>
        /// <param name="clsCardEntity">参数数据</param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // Year % 100 drops the century: a year ending in 87 is sent as 87, and one ending
                // in 05 is sent as 5.
                srtCardData.srtDatePara.iEndYear = clsCardEntity.m_clsDatePara.m_dtEndDate.Year%100;
                srtCardData.srtDatePara.iEndMonth = clsCardEntity.m_clsDatePara.m_dtEndDate.Month;
                srtCardData.srtDatePara.iEndDay = clsCardEntity.m_clsDatePara.m_dtEndDate.Day;
                // Convert.ToInt32 rounds to the nearest integer with ties to even (2.5 → 2, 3.5 →
                // 4). A value outside int range throws OverflowException, which the catch turns
                // into false before the DLL is called.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                srtCardData.srtUserPara.iLimitAmount= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);               
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear%100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                if (T5557Card14.WriteCard(srtCardData) == 0)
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
                // A missing DLL (DllNotFoundException) or a null sub-object of the entity ends up
                // here too, and the caller only sees false.
                return false;
            }
        }

        /// <summary>
        /// 读卡数据
        /// </summary>
        /// <param name="clsCardEntity">参数数据</param>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                if (T5557Card14.ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // For any kind other than 1, only m_iCardKind is updated, and the rest of the
                    // entity keeps its earlier values.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag=srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // The card's integer amount is stored unscaled, so 150 on the card becomes
                        // 150.0.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount;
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
