/*
 * Moves data between a card entity object and a native card-reader library. WriteCardData flattens
 * the entity into a fixed-layout struct of integers and passes it to an abstract WriteCard;
 * ReadCardData lets an abstract ReadCard fill that struct and then copies it back into the entity.
 * Money-like values cross the boundary as integer tenths: they are multiplied by 10 going out and
 * divided by 10.0 coming in. The serial port number is read from the registry on every call and
 * set in the struct before the native call. Create picks one of two subclasses, each binding the
 * two calls to same-named exports of a different DLL.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Public;
using Brametia.Communications;
using Brametia.DBServer;
using Brametia.Files;

namespace Bus.Card
{
    /// <summary>
    /// Subclasses supply only the two native calls, and all mapping between entity and struct lives
    /// here, so another reader library needs only another pair of overrides like DkCard27 and
    /// MhCard27.
    /// </summary>
    public abstract class Card27 : Card_Base
    {
        /// <summary>
        /// Receives the filled struct by value and returns the native result code; WriteCardData
        /// treats 0 as success and any other value as failure.
        /// </summary>
        protected abstract int WriteCard(CardDataStruct srtCardData);
        /// <summary>
        /// Must fill the struct passed by reference, whose iPort is already set; ReadCardData
        /// copies fields back into the entity only when this returns 0.
        /// </summary>
        protected abstract int ReadCard(ref CardDataStruct srtCardData);
        /// <summary>
        /// Starts from a new struct, so every field not assigned below reaches the native call as
        /// zero. That includes the seven meter slots other than the chosen one and the read-back
        /// fields of OtherParaStruct. Returns true only when WriteCard returns 0.
        /// </summary>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Declared outside the try so its default all-zero state is the starting point;
            // nothing from a previous call carries over.
            CardDataStruct CardData = new CardDataStruct();
            try
            {
                CardData.iCardKind = clsCardEntity.m_iCardKind;
                CardData.iBlock = clsCardEntity.m_iOperateBlock;
                // The registry value SerialPort defaults to "0" when absent; a non-numeric value
                // makes Int32.Parse throw, and the catch below turns that into false.
                CardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                CardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                // Amounts are sent as integer tenths: 12.3 becomes 123. Convert.ToInt32 rounds
                // halves to even, so 2.25 becomes 22.5 and then 22, not 23. A value too large for
                // an int throws and the write reports false.
                CardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10);
                CardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);
                CardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10);
                CardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt * 10);

                // Only the last two digits of the year are sent, and ReadCardData copies the
                // two-digit value back without restoring a century.
                CardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                CardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                CardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                CardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                CardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                CardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                // The entity's meter number travels as iUserNo in both directions.
                CardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // The block number picks exactly one of the eight meter slots and the matching
                // m_clsMeterParaN on the entity. A block outside 1 to 8 matches no branch, so
                // iNewFlag and all slots stay zero, yet WriteCard is still called.
                if (clsCardEntity.m_iOperateBlock == 1)
                {
                    // The boolean becomes 1 or 0 for the native side; each branch repeats this for
                    // its own meter object.
                    if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    // Same tenths scaling as the system amounts, for example 5.0 becomes 50;
                    // iSavingNo is passed unchanged.
                    CardData.srtUserPara.srtFirstMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 2)
                {
                    if (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    // Second slot; only the slot matching the block number is filled, and the same
                    // pattern holds in each branch below.
                    CardData.srtUserPara.srtSecondMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
                    
                }
                else if (clsCardEntity.m_iOperateBlock == 3)
                {
                    if (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    CardData.srtUserPara.srtThirdMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
                    
                }
                else if (clsCardEntity.m_iOperateBlock == 4)
                {
                    if (clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    CardData.srtUserPara.srtFourthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtFourthMeter.iSavingNo = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 5)
                {
                    if (clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    CardData.srtUserPara.srtFifthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtFifthMeter.iSavingNo = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 6)
                {
                    if (clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    CardData.srtUserPara.srtSixthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtSixthMeter.iSavingNo = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 7)
                {
                    if (clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    CardData.srtUserPara.srtSeventhMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtSeventhMeter.iSavingNo = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 8)
                {
                    if (clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag == true)
                        CardData.srtUserPara.iNewFlag = 1;
                    else
                        CardData.srtUserPara.iNewFlag = 0;
                    CardData.srtUserPara.srtEighthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount * 10);
                    CardData.srtUserPara.srtEighthMeter.iSavingNo = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo;
                }
                
                // The whole result rests on the native return code; the struct passed by value is
                // not read back after the call.
                if (WriteCard(CardData) == 0)
                    return true;
                else
                    return false;
            }
            catch
            {
                // Reached for any exception, such as a bad port value, an amount overflowing int,
                // a null sub-object on the entity or a failing DLL load, so callers cannot tell
                // these apart from a non-zero native result.
                return false;
            }
        }
        /// <summary>
        /// Only iPort is set before the native read; the card kind and every other value come from
        /// ReadCard. The entity is updated in place and true is returned only when ReadCard returns
        /// 0.
        /// </summary>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            CardDataStruct CardData = new CardDataStruct();
            try
            {
                // Same registry lookup and parse rules as in WriteCardData.
                CardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                // When ReadCard returns non-zero, the entity is left untouched and the method
                // returns false.
                if (ReadCard(ref CardData) == 0)
                {
                    // Card kind is copied before branching, so the caller can see which of the two
                    // field sets below was filled.
                    clsCardEntity.m_iCardKind = CardData.iCardKind;
                    // Kind 1 copies the meter number and all eight meter slots; system, time and
                    // other parameters and the operate block on the entity keep whatever they held
                    // before.
                    if (CardData.iCardKind == 1)//按表计
                    {
                        clsCardEntity.m_iMeterNo = CardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
                        // Integer tenths become decimals by dividing by 10.0, so 123 becomes 12.3;
                        // dividing by 10 without the .0 would truncate to 12.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserFlag;
                        // Also refreshes the write-side amount from the slot, so after a read it
                        // holds what the card stores, not what was last prepared for writing.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtFirstMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara2.m_iReturnFlag = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtSecondMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara3.m_iReturnFlag = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtThirdMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara4.m_iReturnFlag = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtFourthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtFourthMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara5.m_iReturnFlag = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtFifthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtFifthMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara6.m_iReturnFlag = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtSixthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtSixthMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara7.m_iReturnFlag = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtSeventhMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtSeventhMeter.iAmount / 10.0;

                        clsCardEntity.m_clsMeterPara8.m_iReturnFlag = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iChargeAmount / 10.0;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iTotalAmount / 10.0;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iUserFlag = CardData.srtUserPara.srtEighthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = CardData.srtUserPara.srtEighthMeter.iAmount / 10.0;
                    }
                    else
                    {
                        // Any other kind fills the system, other and time parameters and the block
                        // number instead of the meter slots, which then stay as they were on the
                        // entity.
                        clsCardEntity.m_iMeterNo = CardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsSystemPara.m_iSysCode = CardData.srtSysPara.iSysCode;
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = CardData.srtSysPara.iStoredAmount / 10.0;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = CardData.srtSysPara.iWeakPrompt / 10.0;
                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt = CardData.srtSysPara.iStrongPrompt / 10.0;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = CardData.srtSysPara.iLimitAmount / 10.0;
                        // The block number read here is the same field that WriteCardData uses to
                        // choose the meter slot.
                        clsCardEntity.m_iOperateBlock = CardData.iBlock;
                        // Same tenths-to-decimal conversion as the system amounts; counters and
                        // flags below are copied unscaled.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = CardData.srtOtherPara.iTotalAmount / 10.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = CardData.srtOtherPara.iLeaveAmount / 10.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = CardData.srtOtherPara.iChargeAmount / 10.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount = CardData.srtOtherPara.iOverFlatAmount / 10.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = CardData.srtOtherPara.iSavingNo;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus = CardData.srtOtherPara.iMotStatus;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = CardData.srtOtherPara.iSetFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = CardData.srtOtherPara.iUserFlag;
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = CardData.srtOtherPara.iQueryFlag;
                        // The year comes back as the two-digit value that was written.
                        clsCardEntity.m_clsTimePara.m_iYear = CardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth=CardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = CardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = CardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = CardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = CardData.srtOtherPara.iSec;
                    }
                    // Returned only after every field for the card kind has been copied.
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                // Because the entity is changed in place, an exception in the middle of copying
                // returns false but leaves any fields assigned before it already updated.
                return false;
            }
        }
        //读写卡读卡机控制,ReaderKind=5时使用MhCard27
        public static Card27 Create()
        {
            // The resource file in the application directory supplies only the fallback reader
            // kind.
            IniFile file = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            // The registry value ReaderKind wins; the ini key DefaultReader under CustomerInfo,
            // trimmed and defaulting to "0", is used only when the registry has none. A
            // non-numeric result throws here, because Create has no catch.
            int CardKind = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", file.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
            if (CardKind == 5)
                return new MhCard27();
            
            // Every reader kind other than 5, including the default 0, gets DkCard27.
            return new DkCard27();
        }
        /// <summary>
        /// Protected, so instances come from Create or from a subclass.
        /// </summary>
        protected Card27()
            : base()
        {
        }
        /// <summary>
        /// Passed directly to the native library; a C# struct gets sequential layout by default, so
        /// the order and int type of the fields here and in the nested structs form the memory
        /// layout the DLL sees, and reordering or adding fields changes what it reads.
        /// </summary>
        protected struct CardDataStruct
        {
            /// <summary>
            /// Filled from the SerialPort registry value before both native calls.
            /// </summary>
            public int iPort;
            /// <summary>
            /// Set from the entity on write and decides which fields ReadCardData copies back.
            /// </summary>
            public int iCardKind;
            /// <summary>
            /// Holds the operate block, expected to be 1 to 8 when a meter slot is written.
            /// </summary>
            public int iBlock;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        };
        /// <summary>
        /// One meter slot; the amount is in integer tenths, and srtReturnValue carries the values
        /// reported back on read.
        /// </summary>
        protected struct MeterParaStruct
        {
            public int iAmount;
            public int iSavingNo;
            public ReturnValueStruct srtReturnValue;
        };
        /// <summary>
        /// Combines read-back counters and flags with the two-digit time fields that WriteCardData
        /// fills.
        /// </summary>
        protected struct OtherParaStruct
        {
            public int iMotStatus;
            public int iSetFlag;
            public int iUserFlag;
            public int iSavingNo;
            /// <summary>
            /// Amount fields here are integer tenths and are divided by 10.0 on read.
            /// </summary>
            public int iTotalAmount;
            public int iLeaveAmount;
            public int iChargeAmount;
            public int iOverFlatAmount;
            public int iQueryFlag;
            public int iMeterCode;
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
        };
        /// <summary>
        /// Per-meter values returned by a read; amounts are integer tenths, and iFlag is copied to
        /// m_iReturnFlag on the entity.
        /// </summary>
        protected struct ReturnValueStruct
        {
            public int iMotStatus;
            public int iSetFlag;
            public int iUserFlag;
            public int iTotalAmount;
            public int iLeaveAmount;
            public int iChargeAmount;
            public int iOverFlatAmount;
            public int iFlag;
        };
        /// <summary>
        /// System-wide limits and prompt levels, each amount in integer tenths except iSysCode.
        /// </summary>
        protected struct SysParaStruct
        {
            public int iSysCode;
            public int iLimitAmount;
            public int iStoredAmount;
            public int iWeakPrompt;
            public int iStrongPrompt;
        };
        /// <summary>
        /// The eight slots follow the block numbers 1 to 8 in order, and both read and write map
        /// them one to one onto m_clsMeterPara1 to m_clsMeterPara8.
        /// </summary>
        protected struct UserParaStruct
        {
            public int iUserNo;
            public int iNewFlag;
            public MeterParaStruct srtFirstMeter;
            public MeterParaStruct srtSecondMeter;
            public MeterParaStruct srtThirdMeter;
            public MeterParaStruct srtFourthMeter;
            public MeterParaStruct srtFifthMeter;
            public MeterParaStruct srtSixthMeter;
            public MeterParaStruct srtSeventhMeter;
            public MeterParaStruct srtEighthMeter;
        };
    }
    /// <summary>
    /// Binds the two abstract calls to the WriteCard and ReadCard exports of DkCard27.dll; this is
    /// the default choice in Create.
    /// </summary>
    public class DkCard27 : Card27
    {
        /// <summary>
        /// The library is loaded on the first call, so a missing DLL shows up only then, as an
        /// exception that WriteCardData and ReadCardData turn into false.
        /// </summary>
        [DllImport("DkCard27.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private extern static int _WriteCard(CardDataStruct srtCardData);
        [DllImport("DkCard27.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private extern static int _ReadCard(ref CardDataStruct srtCardData);
        protected override int WriteCard(CardDataStruct srtCardData)
        {
            // The struct is marshalled by value, so nothing the native side changes in it is seen
            // here.
            return _WriteCard(srtCardData);
        }
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            // Passed by reference so the native side can fill the struct and the caller sees the
            // results.
            return _ReadCard(ref srtCardData);
        }
    }
    /// <summary>
    /// Same contract as DkCard27 but bound to MhCard27.dll; Create returns it only for reader kind
    /// 5.
    /// </summary>
    public class MhCard27 : Card27
    {
        /// <summary>
        /// Both libraries must export the same entry point names and accept the same struct layout,
        /// since they share CardDataStruct.
        /// </summary>
        [DllImport("MhCard27.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private extern static int _WriteCard(CardDataStruct srtCardData);
        [DllImport("MhCard27.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private extern static int _ReadCard(ref CardDataStruct srtCardData);
        protected override int WriteCard(CardDataStruct srtCardData)
        {
            // Struct passed by value; the native result code is returned unchanged.
            return _WriteCard(srtCardData);
        }
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            // Struct passed by reference so the native side can fill it, and the caller sees the
            // filled fields.
            return _ReadCard(ref srtCardData);
        }
    }
}
