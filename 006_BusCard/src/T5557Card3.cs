/*
 * Maps CardEntity data to and from the layout of T5557Card3.dll, whose user section holds three
 * meter records next to shared system and readback sections. WriteCardData always fills the card
 * kind, block, system code, system parameters and user number. It then copies an amount and saving
 * count only into the meter record chosen by m_iOperateBlock. ReadCardData lets ReadCard fill a
 * zeroed struct. For card kind 1 it copies all three records into m_clsMeterPara1 to 3; for any
 * other kind it copies system parameters and the OtherParaStruct readback into m_clsSystemPara and
 * m_clsOtherPara. A non-zero native result or any exception yields false.
 */
using System;
using System.Runtime.InteropServices;  //DLL
using Bus.Entity;
using Bus;
namespace Bus.Card
{
    public class T5557Card3 : Card_Base
    {
        #region 缁撴瀯瀹氫箟
        
        /// <summary>
        /// 鍗℃暟鎹粨鏋?
        /// </summary>
        private struct CardDataStruct
        {
            /// <summary>
            /// Field order is the native layout, and iBlock and iSysCode sit between iCardKind and
            /// srtSysPara. Moving or adding a field shifts everything after it.
            /// </summary>
            public int iCardKind;				//0绯荤粺鍗★紝1鐢ㄦ埛鍗?
            /// <summary>
            /// Filled from m_iOperateBlock, which WriteCardData also uses to choose which of the
            /// three meter records to fill.
            /// </summary>
            public int iBlock;             //1琛ㄧず鍙啓绗竴琛ㄤ綅|2琛ㄧず鍙啓绗簩琛ㄤ綅|3琛ㄧず涓夎〃浣嶅潎鎿嶄綔
            public int iSysCode;           //绯荤粺浠ｇ爜
            public SysParaStruct srtSysPara;		//绯荤粺鍙傛暟缁撴瀯
            public UserParaStruct srtUserPara;	//鐢ㄦ埛鍙傛暟缁撴瀯
            public OtherParaStruct srtOtherPara;	//鍏跺畠鍙傛暟缁撴瀯
        }


        /// <summary>
        /// 鐢ㄦ埛鍙傛暟缁撴瀯
        /// </summary>
        private struct UserParaStruct
        {
            public int iUserNo;	//鐢ㄦ埛鍙?
            /// <summary>
            /// Three copies of MeterParaStruct are laid out back to back, and the DLL tells them
            /// apart only by position.
            /// </summary>
            public MeterParaStruct srtFirstMeter;//绗竴琛?
            public MeterParaStruct srtSecondMeter;//绗簩琛?
            public MeterParaStruct srtThirdMeter;//绗笁琛?	
        }

        /// <summary>
        /// 鐢ㄦ埛涓嶅悓鐢垫〃缁撴瀯
        /// </summary>
        private struct MeterParaStruct
        {
            public int iAmount; //璐↌閲?
            public int iSavingNo;//杞瓨娆℃暟
            /// <summary>
            /// Only ReadCard fills this; WriteCardData sends every meter's return record as zeros.
            /// </summary>
            public ReturnParaStruct srtReturnValue;	//杩斿洖鏁版嵁
        }

        /// <summary>
        /// 绯荤粺鍙傛暟缁撴瀯
        /// </summary>
        private struct SysParaStruct
        {
            /// <summary>
            /// iWarnAmount is written from m_dWeakPrompt and read back into it, so its entity name
            /// differs from its name here.
            /// </summary>
            public int iWarnAmount; //寮虹數棰勮
            public int iMeterKind; //琛ㄨ淇″彿绫诲瀷
            public int iLimitAmount;//閫忔摑閲戦
            public int iStoredAmount;//璧添剤
        }
        /// <summary>
        /// 杩斿洖鏁版嵁缁撴瀯
        /// </summary>
        private struct ReturnParaStruct
        {
            public int iStallStatus ;//寮€鍏抽樀鐩栫姸鎬?鍏抽椄 1 寮€闃€
            public int iElectric;//鏄惁甯︾數
            public int iSetFlag;//鍙傛暟璁剧疆鏍囧織
            public int iUserFlag;//鐢ㄦ埛鍙?
            public int iMagneticStatus;//鐢垫瀛愭槸鍚﹀尮閰嶏紙1:鍖归厤0:涓嶆纭級
            /// <summary>
            /// iLeaveAmount goes unscaled into m_dLeaveAmount. ReadCardData does not read iSetFlag
            /// or iUserFlag from this record.
            /// </summary>
            public int iLeaveAmount;//鍓╀綑閲戦锛堣鍗″墿浣欓噾棰濓紝閲戦搧搴旇鏈夎〃鍙傛暟瀹炴椂鏌ヨ閲戦锛?
            public int iFlag;	//鍒峰崱缁撴灉
        }

        /// <summary>
        /// 鍏跺畠鍙傛暟缁撴瀯
        /// </summary>
        private struct OtherParaStruct
        {
            /// <summary>
            /// WriteCardData never fills this struct, so it goes out as zeros. On a non-user read,
            /// every field except iLimitAmount is copied out.
            /// </summary>
            public int iLeaveAmount;	//鍓╀綑閲戦
            /// <summary>
            /// No value read in this class is scaled by iDecimalBit; it is passed to the entity as
            /// a plain number.
            /// </summary>
            public int iDecimalBit ;  //灏忔暟浣?
            public int iLimitAmount;    //閫忔摑閲戦 
            public int iTotalAmount;   //琛ㄥ綋鍓嶇疮璁＄數闄?
            public int iChangeFlag;    //鍙樻洿鏍囧織
            public int iSavingNo; //杞瓨娆℃暟
            public int iStallStatus;//寮€鍏抽樀鐩栫姸鎬?鍏抽椄 1 寮€闃€
            public int iElectric;//鏄惁甯︾數
            public int iSetFlag;//鍙傛暟璁剧疆鏍囧織
            public int iUserFlag;//鐢ㄦ埛鍙?
            public int iMagneticStatus;//鐢垫瀛愭槸鍚﹀尮閰嶏紙1:鍖归厤0:涓嶆纭級
            public int iQueryFlag;//琛ㄥ綋鍓嶉噺浜夋娴嬫爣蹇?
            public int iOverflatAmount;//琛ㄤ笂娆℃嫈鍗￠€€琛ㄥ墿浣欓噾棰?
        }
        #endregion

        #region DLL寮曞叆

        [DllImport("T5557Card3.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        [DllImport("T5557Card3.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);
         
        #endregion

        /// <summary>
        /// 鍐欏崱鏁版嵁
        /// </summary>
        /// <param name="clsCardEntity">鍙傛暟鏁版嵁</param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // The block number is sent as given, even when it is not 1, 2 or 3.
                srtCardData.iBlock=clsCardEntity.m_iOperateBlock;
                srtCardData.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                // Convert.ToInt32 rounds to whole numbers (ties to even), and an out-of-range
                // value throws and turns the write into false.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
                srtCardData.srtSysPara.iWarnAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // Only the chosen record gets an amount and saving count, and the other two stay
                // 0. With block 2, only m_clsMeterPara2 is read, so the other meter objects are
                // not touched. Any value outside 1 to 3 fills no record at all.
                if (clsCardEntity.m_iOperateBlock == 1)
                {
                    // Amounts are rounded to integers: 10.5 becomes 10 and 11.5 becomes 12.
                    srtCardData.srtUserPara.srtFirstMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 2)
                {
                    srtCardData.srtUserPara.srtSecondMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 3)
                {
                    srtCardData.srtUserPara.srtThirdMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
                }
                if (T5557Card3.WriteCard(srtCardData) == 0)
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
        /// 璇诲崱鏁版嵁
        /// </summary>
        /// <param name="clsCardEntity">鍙傛暟鏁版嵁</param>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                if (T5557Card3.ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // Only kind 1 copies the meter records. Every other kind takes the else
                    // branch, which also sets the meter number and system code.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.iSysCode;
                        // All three records are copied, whichever block the entity last wrote.
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;

                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iStallStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iElectric;
                        // Dividing an int by 1 leaves it unchanged, so the card amount is stored
                        // as a whole number: 37 becomes 37.0.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtFirstMeter.iAmount / 1;
                        
                        clsCardEntity.m_clsMeterPara2.m_iReturnFlag = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iStallStatus;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtSecondMeter.iAmount / 1;
                        
                        clsCardEntity.m_clsMeterPara3.m_iReturnFlag = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iStallStatus;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtThirdMeter.iAmount/1;
                        
                    }
                    else
                    {
                        // System values come straight from the card's integers, so a limit entered
                        // as 12.6 is written as 13 and reads back as 13.
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.iSysCode;
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWarnAmount;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;
                        clsCardEntity.m_clsSystemPara.m_iMeterKind= srtCardData.srtSysPara.iMeterKind;
                        // The card's OtherParaStruct readback goes to m_clsOtherPara, not to any
                        // meter record.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtCardData.srtOtherPara.iSavingNo;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = srtCardData.srtOtherPara.iTotalAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtCardData.srtOtherPara.iLeaveAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dDecimalBit = srtCardData.srtOtherPara.iDecimalBit;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount = srtCardData.srtOtherPara.iOverflatAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iStallStatus = srtCardData.srtOtherPara.iStallStatus;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric = srtCardData.srtOtherPara.iElectric;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = srtCardData.srtOtherPara.iSetFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = srtCardData.srtOtherPara.iUserFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus = srtCardData.srtOtherPara.iMagneticStatus;
                        // m_iQueryFlag and m_iChangeFlag are set directly on m_clsOtherPara rather
                        // than on its read parameters.
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = srtCardData.srtOtherPara.iQueryFlag;
                        clsCardEntity.m_clsOtherPara.m_iChangeFlag = srtCardData.srtOtherPara.iChangeFlag;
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
                // If m_clsMeterPara2 or 3 is null on a user card, the copy throws partway through.
                // Earlier fields stay updated while the method returns false.
                return false;
            }
        }
    }
}
