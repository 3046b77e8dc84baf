/*
 * Moves card data between the program's CardEntity and a set of plain value structs that a
 * concrete reader subclass fills or consumes. WriteCardData copies system parameters, clock
 * fields, the user number and the write parameters of the one meter picked by m_iOperateBlock into
 * a fresh CardDataStruct, then passes it to the abstract WriteCard. ReadCardData sends only the
 * port and block number to ReadCard and copies whatever comes back into the entity, choosing what
 * to copy by the returned card kind. Both paths read the serial port number from the local-machine
 * registry, and both report any nonzero backend status or any exception as false. Create picks the
 * subclass from a reader kind stored in the registry, falling back to a value from an INI file.
 */
using System;
using Bus.Entity;
using Brametia.Files;
using Bus.Public;

namespace Bus.Card
{
    /// <summary>
    /// Holds the shared mapping logic; a subclass only supplies WriteCard and ReadCard, which work
    /// purely on CardDataStruct, so it never touches CardEntity directly.
    /// </summary>
    public abstract class Card18 : Card_Base
    {
        

        /// <summary>
        /// Single value passed to the backend. Because it is a struct made with new, every field
        /// starts at zero, so anything WriteCardData does not set reaches WriteCard as zero.
        /// </summary>
        protected struct CardDataStruct
        {
            /// <summary>
            /// Serial port number, parsed from the registry value SerialPort on both the write and
            /// the read path; it is "0" when the value is missing.
            /// </summary>
            public int iPort;
            /// <summary>
            /// Input on write, taken from the entity; output on read, set by ReadCard. On read it
            /// decides whether meter data or time data is copied back.
            /// </summary>
            public int iCardKind;
            /// <summary>
            /// Meter slot taken from m_iOperateBlock; WriteCardData fills the meter with this same
            /// number, and ReadCardData passes it to ReadCard unchanged.
            /// </summary>
            public int iBlock;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        }

        protected struct SysParaStruct
        {
            /// <summary>
            /// The three amount fields are rounded from the entity's values by Convert.ToInt32,
            /// while iMeterNum and iSysCode are copied as they are.
            /// </summary>
            public int iLimitAmount;
            public int iWeakPrompt;
            public int iOverFlat;
            public int iMeterNum;
            public int iSysCode;
        }
        /// <summary>
        /// Twelve fixed meter slots rather than an array, so each slot is reached by name.
        /// WriteCardData fills at most one of them, and ReadCardData copies all twelve back when
        /// the card kind is 1.
        /// </summary>
        protected struct UserParaStruct
        {
            public int iUserNo;
            /// <summary>
            /// Shared by all twelve slots. On write it takes its value from the selected meter's
            /// m_bNewFlag, so only one meter's flag can travel per call.
            /// </summary>
            public int iNewFlag;
            public MeterParaStruct srtMeter1;
            public MeterParaStruct srtMeter2;
            public MeterParaStruct srtMeter3;
            public MeterParaStruct srtMeter4;
            public MeterParaStruct srtMeter5;
            public MeterParaStruct srtMeter6;
            public MeterParaStruct srtMeter7;
            public MeterParaStruct srtMeter8;
            public MeterParaStruct srtMeter9;
            public MeterParaStruct srtMeter10;
            public MeterParaStruct srtMeter11;
            public MeterParaStruct srtMeter12;
        }

        /// <summary>
        /// iAmount and iSavingNo are the values sent on write. srtReturnValue is only read back
        /// from the backend and is never set by WriteCardData.
        /// </summary>
        protected struct MeterParaStruct
        {
            /// <summary>
            /// On read this value is copied into the meter's write parameters, not its read
            /// parameters.
            /// </summary>
            public int iAmount;
            public int iSavingNo;
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// Values reported by ReadCard for one meter. ReadCardData copies each one field by field
        /// into the matching meter's m_clsReadPara, plus iFlag into m_iReturnFlag.
        /// </summary>
        protected struct ReturnValueStruct
        {
            public int iLastAmount;
            public int iTotalAmount;
            public int iLeaveAmount;
            public int iChargeAmount;
            public int iOverFlatAmount;
            /// <summary>
            /// Copied unchanged into m_dDecimalBit. No amount in this class is scaled by it.
            /// </summary>
            public int iDecimalBit;
            /// <summary>
            /// On read this one, not MeterParaStruct.iSavingNo, is copied into
            /// m_clsReadPara.m_iSavingNo.
            /// </summary>
            public int iSavingNo;
            public int iFlag;
        }
        /// <summary>
        /// Of these fields, this class reads or writes only the six time fields. The amount, query
        /// and demo fields go to WriteCard as zero and are not copied back after ReadCard.
        /// </summary>
        protected struct OtherParaStruct
        {
            public int iLastAmount;
            public int iTotalAmount;
            public int iLeaveAmount;
            public int iChargeAmount;
            public int iOverFlatAmount;
            public int iDecimalBit;
            public int iQueryFlag;
            public int iDemoAmount;
            /// <summary>
            /// Written as the entity's year modulo 100, so only two digits are sent. On read the
            /// value is copied back as the backend returns it.
            /// </summary>
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
        }

        #region Abstract Methods

        /// <summary>
        /// Receives the struct by value, so changes the implementation makes to it are not seen by
        /// WriteCardData. A return of 0 is treated as success, and any other value as failure.
        /// </summary>
        protected abstract int WriteCard(CardDataStruct srtCardData);
        /// <summary>
        /// Takes the struct by ref so the implementation can fill iCardKind, the meter return
        /// values and the time fields. A return of 0 is treated as success; only then is anything
        /// copied into the entity.
        /// </summary>
        protected abstract int ReadCard(ref CardDataStruct srtCardData);
        #endregion //Abstract Methods

        #region InterfaceMethods
        /// <summary>
        /// Builds the outgoing struct from the entity in a fixed order: kind, block, port, system
        /// parameters, time, user number, then the selected meter. It makes a single WriteCard
        /// call, made even when the block number matches no meter.
        /// </summary>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                srtCardData.iBlock = clsCardEntity.m_iOperateBlock;
                // Int32.Parse throws if the registry string is not a whole number. The catch below
                // turns that into a false result before WriteCard is ever called.
                srtCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                // Convert.ToInt32 rounds a fractional amount to the nearest integer, with halfway
                // values going to the even one: 12.5 becomes 12 and 13.5 becomes 14. A value
                // beyond the int range throws OverflowException, which ends in false.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
                srtCardData.srtSysPara.iMeterNum = clsCardEntity.m_clsSystemPara.m_iMeterNum;
                srtCardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                // Only the last two digits of the year are kept. A four-digit year ending in 07 is
                // sent as 7, and a two-digit year passes through unchanged.
                srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                // The entity's meter number is sent as the user number. ReadCardData copies it
                // back into m_iMeterNo only when the card kind is 1.
                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                // Selects one of twelve identical branches by block number. For block 3, only
                // srtMeter3 and iNewFlag are set, and the other eleven slots stay zero. A block
                // outside 1 to 12 sets no meter and leaves iNewFlag at 0, yet WriteCard still
                // runs.
                if (clsCardEntity.m_iOperateBlock == 1)
                {
                    // The boolean becomes 1 or 0 because the struct carries only ints.
                    if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    // Rounded the same way as the system amounts. An amount of 99.5 is sent as
                    // 100, and a fractional part other than exactly one half rounds to the nearer
                    // integer.
                    srtCardData.srtUserPara.srtMeter1.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter1.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 2)
                {
                    if (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    // Each branch reads its own m_clsMeterParaN and writes its own srtMeterN. When
                    // adding or changing a slot, keep the numbers matched in all three places: the
                    // condition, the source and the target.
                    srtCardData.srtUserPara.srtMeter2.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter2.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 3)
                {
                    if (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter3.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter3.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 4)
                {
                    if (clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter4.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter4.iSavingNo = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 5)
                {
                    if (clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter5.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter5.iSavingNo = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 6)
                {
                    if (clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter6.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter6.iSavingNo = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 7)
                {
                    if (clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter7.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter7.iSavingNo = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 8)
                {
                    if (clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter8.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter8.iSavingNo = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 9)
                {
                    if (clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter9.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter9.iSavingNo = clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 10)
                {
                    if (clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter10.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter10.iSavingNo = clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 11)
                {
                    if (clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    srtCardData.srtUserPara.srtMeter11.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter11.iSavingNo = clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_iSavingNo;
                }
                else if (clsCardEntity.m_iOperateBlock == 12)
                {
                    if (clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_bNewFlag)
                    {
                        srtCardData.srtUserPara.iNewFlag = 1;
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag = 0;
                    }
                    // Last slot. Blocks above 12, as well as 0 and negative blocks, fall through
                    // to here without any meter data.
                    srtCardData.srtUserPara.srtMeter12.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_dAmount);
                    srtCardData.srtUserPara.srtMeter12.iSavingNo = clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_iSavingNo;
                }
                // Any nonzero status, negative or positive, is reported only as false. The caller
                // gets no status code.
                if (WriteCard(srtCardData)==0)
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
                // Catches every exception, whether from parsing, rounding, a missing sub-object of
                // the entity or WriteCard itself. The caller sees only false.
                return false;
            }
        }
        /// <summary>
        /// Sets only the port and block, lets ReadCard fill the rest, and copies results into the
        /// entity only after a zero status. The entity is left untouched when the status is
        /// nonzero.
        /// </summary>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Starts zeroed, so any field ReadCard does not set arrives in the entity as 0.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                // The block is passed to the backend, but the copy below does not depend on it.
                // For card kind 1 all twelve meters are copied whatever block was requested.
                srtCardData.iBlock = clsCardEntity.m_iOperateBlock;

                // ReadCard fills the struct in place through ref; the copy steps below read from
                // that filled struct.
                if (ReadCard(ref srtCardData)==0)
                {
                    // Copied on every successful read, before the kind-specific branch, so the
                    // entity always carries the kind the backend reported.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // Kind 1 copies the user number and all twelve meters but leaves the time
                    // fields alone. Every other kind copies only the time fields, so the entity's
                    // meter data keeps whatever it held before.
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        // The same nine assignments repeat for each meter. Eight are the return
                        // values, copied into read parameters and m_iReturnFlag, and the ninth is
                        // the stored amount.
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iFlag;
                        // The int values from the struct are assigned straight into the entity's
                        // read fields; no scaling is applied.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iSavingNo;
                        // Multiplying by 1.0 and dividing by 1 only converts the int to a double
                        // without changing it, so 250 becomes 250.0. The value goes into
                        // m_clsWritePara, so after a read the write amount mirrors the card's
                        // stored amount.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter1.iAmount*1.0)/1);

                        // Meter 2 follows exactly the pattern of meter 1; meters 3 to 12 below
                        // repeat it with their own slot numbers.
                        clsCardEntity.m_clsMeterPara2.m_iReturnFlag = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter2.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter2.iAmount*1.0)/1);

                        clsCardEntity.m_clsMeterPara3.m_iReturnFlag = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter3.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter3.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara4.m_iReturnFlag = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter4.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter4.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara5.m_iReturnFlag = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter5.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter5.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara6.m_iReturnFlag = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter6.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter6.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara7.m_iReturnFlag = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter7.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter7.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara8.m_iReturnFlag = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter8.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter8.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara9.m_iReturnFlag = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter9.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter9.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara10.m_iReturnFlag = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter10.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter10.iAmount * 1.0) / 1);

                        clsCardEntity.m_clsMeterPara11.m_iReturnFlag = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter11.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter11.iAmount * 1.0) / 1);

                        // Twelfth and last slot; there is no loop, so the number of meters copied
                        // is fixed by these blocks.
                        clsCardEntity.m_clsMeterPara12.m_iReturnFlag = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iOverFlatAmount;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dLastAmount = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iLastAmount;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dDecimalBit = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iDecimalBit;
                        clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtMeter12.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_dAmount = (double)((srtCardData.srtUserPara.srtMeter12.iAmount * 1.0) / 1);
                    }
                    else
                    {
                        // Nothing here restores the century dropped by WriteCardData. The entity
                        // gets the year exactly as the backend set it.
                        clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
                    }
                    // Reached only after a zero status. The entity has then been updated with
                    // either the meter group or the time group.
                    return true;
                }
                // A nonzero status returns here before any field of the entity is assigned.
                return false;
            }
            catch
            {
                // An exception raised partway through the copy leaves earlier assignments in
                // place. The entity can then be partly updated even though the result is false.
                return false;
            }
        }

        /// <summary>
        /// Factory for the concrete reader class. It reads the INI default first and then the
        /// registry, and unlike the two data methods it does not catch exceptions, so a bad value
        /// propagates to the caller.
        /// </summary>
        public static Card18 Create()
        {
            // The path is joined by plain string concatenation with no separator added. The
            // directory string or the file name must therefore supply the path separator.
            IniFile cmdIni = new IniFile(FileOperate.GetApplicationDir()+ FileOper.ResFileName);
            // The INI value CustomerInfo/DefaultReader, trimmed and defaulting to "0", serves only
            // as the fallback for the registry value ReaderKind. When the registry has a value,
            // that value wins. A non-numeric result makes Int32.Parse throw.
            int iKind = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", cmdIni.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
            // Only reader kind 5 selects MhCard18.
            if(iKind==5)
                return new MhCard18() ;
            // Every other kind, including the default 0 and any unknown number, gets DkCard18.
            return new DkCard18() ;
        }
        #endregion //InterfaceMethods
    }
}
