/*
 * Driver for one card type. It copies a CardEntity into a flat block of 32-bit integers, hands the
 * block to the native WriteCard or ReadCard export of T5557Card28.dll, and copies the results
 * back. Money and stored amounts travel unscaled, the level travels in tenths and the price in
 * hundredths, and the read side divides by the same factors. A native result of 0 means success,
 * and any other result or any exception makes the method return false. The nested structs must
 * match the native layout field by field.
 */
using System;

using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// T5557Card28 5557卡
    /// </summary>
    internal class T5557Card28 : Card_Base
    {
        #region "API"

        /// <summary>
        /// 写卡信息
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card28.dll", EntryPoint = "WriteCard")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// 读卡信息
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card28.dll", EntryPoint = "ReadCard")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        #endregion

        #region "方法"

        /// <summary>
        /// 写卡信息
        /// </summary>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts from an all-zero struct, so fields this method does not set, such as the
            // return values and query results, reach the native call as 0.
            CardDataStruct CardData = new CardDataStruct();
            // The catch-all turns conversion overflow, a null sub-object in the entity or a
            // failure to load the native library into a plain false.
            try
            {
                //将需要写入卡中的信息，赋给CardData变量
                CardData.iCardKind = clsCardEntity.m_iCardKind;

                //用户参数
                CardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // The card takes the new-user flag as an integer, 1 for true and 0 for false.
                if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
                {
                    CardData.srtUserPara.iNewFlag = 1;
                }
                else
                {
                    CardData.srtUserPara.iNewFlag = 0;
                }
                // Convert.ToInt32 rounds halves to the even neighbour, so 10.5 is written as 10
                // and 11.5 as 12. Values past the Int32 range throw and end in false.
                CardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
                CardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                //系统参数
                CardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                CardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                CardData.srtSysPara.iStrongAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
                CardData.srtSysPara.iWeakAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                // The level is sent in tenths and, on the next line, the price in hundredths: 2.5
                // becomes 25 and 0.56 becomes 56. ReadCardData divides by the same factors.
                CardData.srtSysPara.iLevel = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel * 10);
                //价格
                CardData.srtSysPara.iPrice = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);


                // The struct is passed by value, so nothing the native side writes into it comes
                // back; only the return code is checked.
                if (WriteCard(CardData) == 0)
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
        /// 读卡信息
        /// </summary>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // ReadCard is given the struct by reference and fills it. The entity is touched only
            // when that call reports 0.
            CardDataStruct CardData = new CardDataStruct();
            try
            {
                if (ReadCard(ref CardData) == 0)
                {
                    // Kind 1 takes the user branch. Every other value, including 0 for an
                    // uninitialised card, takes the else branch and is still reported as a
                    // successful read.
                    clsCardEntity.m_iCardKind = CardData.iCardKind;
                    //用户卡
                    if (CardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = CardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = CardData.srtUserPara.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtReturnValue.iUserFlag;
                        // The money field comes back without scaling, matching how WriteCardData
                        // sent it, and overwrites the local write amount.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = CardData.srtUserPara.srtReturnValue.iOverFlat;
                        //重写本地
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = CardData.srtUserPara.iMoney;
                    }
                    else
                    {
                        clsCardEntity.m_iMeterNo = CardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsSystemPara.m_iSysCode = CardData.srtSysPara.iSysCode;
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = CardData.srtSysPara.iStoredAmount;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = CardData.srtSysPara.iWeakAmount;
                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt = CardData.srtSysPara.iStrongAmount;
                        // Dividing by 10.0 and 100.0 keeps the fraction: 25 gives 2.5 and 56 gives
                        // 0.56, where integer division would give 2 and 0.
                        clsCardEntity.m_clsSystemPara.m_dEleLevel = (double)(CardData.srtSysPara.iLevel / 10.0);
                        clsCardEntity.m_clsPricePara.m_dPrice1 = (double)(CardData.srtSysPara.iPrice / 100.0);

                        //回显功能卡的查询结果
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = CardData.srtOtherPara.iTotalAmount;
                        // The query results of a non-user card are copied into m_clsOtherPara
                        // rather than into the meter parameters.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = CardData.srtOtherPara.iLeaveAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = CardData.srtOtherPara.iSavingNo;
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = CardData.srtOtherPara.iQueryFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat = CardData.srtOtherPara.iOverFlat;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus = CardData.srtOtherPara.iMotStatus;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = CardData.srtOtherPara.iSetFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = CardData.srtOtherPara.iUserFlag;
                    }
                    return true;
                }
                // A non-zero native result leaves the entity unchanged.
                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region "私有结构体"

        /// <summary>
        /// 系统参数
        /// </summary>
        private struct SysParaStruct
        {
            //系统代码 
            public Int32 iSysCode;
            //弱告警金额
            public Int32 iWeakAmount;
            //强告警金额
            public Int32 iStrongAmount;
            //最大存储金额
            public Int32 iStoredAmount;
            //限电级差 
            public Int32 iLevel;
            //单价
            public Int32 iPrice;

        }

        /// <summary>
        /// 用户参数    
        /// </summary>
        private struct UserParaStruct
        {
            //用户号
            public Int32 iUserNo;
            //新用户标志
            public Int32 iNewFlag;
            //金额（保存到表计的时候保存金额）
            public Int32 iMoney;
            //存储单号    
            public Int32 iSavingNo;
            //返回值
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// 返回值
        /// </summary>
        private struct ReturnValueStruct
        {
            //阀门状态 
            public Int32 iMotStatus;
            /// <summary>
            /// These structs use the default sequential layout and hold only Int32 fields. Their
            /// order must match the native definition, because adding, removing or reordering a
            /// field shifts every later value.
            /// </summary>
            public Int32 iSetFlag;
            //用户标志
            public Int32 iUserFlag;
            //过载标志
            public Int32 iOverFlat;
            //累计购电量 
            public Int32 iTotalAmount;
            //剩余可用金额
            public Int32 iLeaveAmount;
            //保存单号    
            public Int32 iSavingNo;
            /// <summary>
            /// Copied to m_iReturnFlag of the first meter parameters when a user card is read.
            /// </summary>
            public Int32 iFlag;
        }

        /// <summary>
        /// 功能卡查询返回
        /// </summary>
        private struct OtherParaStruct
        {
            /// <summary>
            /// Filled by ReadCard for non-user cards and copied into m_clsOtherPara together with
            /// the other query fields.
            /// </summary>
            public Int32 iLeaveAmount;
            //累计购电量
            public Int32 iTotalAmount;


            public Int32 iSavingNo;

            //阀门状态 
            public Int32 iMotStatus;

            public Int32 iSetFlag;
            public Int32 iUserFlag;
            //过载标志
            public Int32 iOverFlat;
            public Int32 iQueryFlag;

            public Int32 iReturnFlag;
        }

        /// <summary>
        /// 数据结构
        /// </summary>
        private struct CardDataStruct
        {
            //卡类型（1-用户卡 254-系统卡 255-功能卡 0-未初始化{卡也不是}）
            public Int32 iCardKind;
            //系统参数
            public SysParaStruct srtSysPara;
            //用户参数
            public UserParaStruct srtUserPara;
            //功能卡查询返回
            public OtherParaStruct srtOtherPara;

        }

        #endregion

    }
}
