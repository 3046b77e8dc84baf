/*
 * Connects a card reader's native library and a serial-attached meter to the shared CardEntity
 * model. WriteCardData and ReadCardData pack or unpack a CardDataStruct that is passed to the
 * DkCard26.dll entry points, turning decimal amounts into integer hundredths (tenths for the level
 * factor) and back. OperateMeter builds a request with GroupFrame and sends it through ExcuteComm,
 * which opens the serial port, waits for a reply and has CheckComm find, check and left-align the
 * frame. OperateMeter then decodes BCD fields at fixed offsets from the start of the frame. The
 * card calls take their port number from the registry, and the meter calls take theirs from the
 * database.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Brametia.Communications;
using Brametia.DBServer;

using Bus.Entity;
using Bus.Public;

namespace Bus.Card
{
    /// <summary>
    /// Card implementation in which card I/O goes through two native functions and meter queries go
    /// through the m_clsSerialComm instance below.
    /// </summary>
    public class DkCard26 : Card_Base
    {
        /// <summary>
        /// The constructor creates this object, but the port itself is opened and closed inside
        /// each ExcuteComm call, so no port stays open between meter queries.
        /// </summary>
        public SerialComm m_clsSerialComm;

        /// <summary>
        /// Passed to the native library with the default sequential struct layout, so the order and
        /// Int32 type of every field, nested structs included, fix the binary layout the DLL sees;
        /// reordering or retyping a field changes what the library reads.
        /// </summary>
        protected struct CardDataStruct
        {
            /// <summary>
            /// Filled from the registry value SerialPort, or 0 when that value is absent.
            /// </summary>
            public Int32 iPort;                     //COM端口号
            /// <summary>
            /// Set by reading the decimal text of the configured password as hexadecimal, so a
            /// stored 1234 arrives here as 0x1234, which is 4660.
            /// </summary>
            public Int32 iSysPsw;                //4位系统密码短整数
            /// <summary>
            /// ReadCardData unpacks kind 1 as a user card and treats every other value as a
            /// parameter card.
            /// </summary>
            public Int32 iCardKind;              //卡型1,2,3
            
            public SysParaStruct srtSysPara;    //系统参数，系统卡用
            public UserParaStruct srtUserPara;  //用户参数，用户卡用
            public OtherParaStruct srtOtherPara;//其他参数，电量,在非转卡时用有读参数用
        }

        /// <summary>
        /// Money-like amounts travel as hundredths (value × 100) and iLevel as tenths (value × 10);
        /// ReadCardData divides by the same factors.
        /// </summary>
        protected struct SysParaStruct
        {
            public Int32 iLimitAmount;           //限量
            public Int32 iStoredAmount;          //存储电量
            public Int32 iWeakPrompt;            //欠费报警　
            public Int32 iStrongPrompt;          //欠费停电
            public Int32 iOverFlat;              //超标记
            public Int32 iLevel;                 //电量因素
            public Int32 iEleNum;                //表号
        }

        /// <summary>
        /// iAmount is in hundredths; the nested return block is filled only by ReadCard.
        /// </summary>
        protected struct UserParaStruct
        {
            public Int32 iUserNo;               //表号
            public Int32 iNewFlag;               //补卡
            public Int32 iAmount;                //购电金额		
            public Int32 iSavingNo;              //手册号
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// ReadCardData copies iFlag to m_iReturnFlag unchanged and divides the amount fields by
        /// 100.0.
        /// </summary>
        protected struct ReturnValueStruct
        {
            public Int32 iSavingNo;              //手册号
            public Int32 iUserFlag;              //用户标识
            public Int32 iSetFlag;               //参数设置标识
            public Int32 iLeaveAmount;           //剩余金额
            public Int32 iTotalAmount;           //累计金额
            public Int32 iChargeAmount;          //累计金额
            public Int32 iFlag;                  //返回值
        }

        /// <summary>
        /// Read back only for cards whose kind is not 1; amount fields are in hundredths.
        /// </summary>
        protected struct OtherParaStruct
        {
            public Int32 iUserFlag;              //用户标识
            public Int32 iLeaveAmount;           //剩余金额
            public Int32 iSavingNo;              //手册号
            public Int32 iQueryFlag;             //查询标识
            public Int32 iChargeAmount;          //累计金额
            public Int32 iTotalAmount;           //累计金额
            public Int32 iSetFlag;               //参数设置标识
        }

        /// <summary>
        /// The struct is passed by value, so nothing the library changes comes back; WriteCardData
        /// treats a return of 0 as success.
        /// </summary>
        [DllImport("DkCard26.dll", CharSet = CharSet.Auto)]
        private static extern Int32 WriteCard(CardDataStruct srtCardData);//写卡

        /// <summary>
        /// Passed by reference, so the library can read iPort and fill the other fields in place.
        /// </summary>
        [DllImport("DkCard26.dll", CharSet = CharSet.Auto)]
        private static extern Int32 ReadCard(ref CardDataStruct srtCardData);//读卡

        public DkCard26()
        {
            m_clsSerialComm = new SerialComm();//实例化串口通信类
        }

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="clsCardEntity">卡实体类</param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts zeroed, so the other-parameter block and any field not set below reach the
            // library as 0.
            CardDataStruct srtCardData = new CardDataStruct();

            // Any exception is caught and reported as false, for example a non-numeric password or
            // registry value, an amount outside the Int32 range, or a DllNotFoundException.
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                //密码两种输入方式
                srtCardData.iSysPsw = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
                srtCardData.iPort = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                // Cast to int. ReadCardData puts this field back into m_iDeviceNo for kind 1 and
                // into m_iMeterNo for other kinds.
                srtCardData.srtUserPara.iUserNo = (int)clsCardEntity.m_iDeviceNo;    //用户号, 1卡和2卡
                //系统参数, 1,2,3卡
                srtCardData.srtSysPara.iLimitAmount = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 100);
                // Like the limit amount above, each amount is multiplied by 100 and rounded by
                // Convert.ToInt32 (to the nearest value, ties to even), so 12.34 becomes 1234.
                srtCardData.srtSysPara.iStoredAmount = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 100);
                srtCardData.srtSysPara.iWeakPrompt = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 100);
                srtCardData.srtSysPara.iStrongPrompt = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt * 100);
                // Scaled by 10 rather than 100, so a factor of 1.5 is written as 15.
                srtCardData.srtSysPara.iLevel = System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel * 10);
                // Passed without scaling.
                srtCardData.srtSysPara.iEleNum = clsCardEntity.m_clsSystemPara.m_iMeterNum;
                //1卡参数
                if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag == true)
                {
                    // The boolean becomes 1 or 0 for the native side.
                    srtCardData.srtUserPara.iNewFlag = 1;
                }
                else
                {
                    srtCardData.srtUserPara.iNewFlag = 0;
                }
                // Purchase amount in hundredths; 50.5 becomes 5050.
                srtCardData.srtUserPara.iAmount = System.Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 100);
                srtCardData.srtUserPara.iSavingNo =  clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // Only a return code of 0 counts as success; every other code gives false, and the
                // code itself is not kept.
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
                return false;
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Zeroed; only iPort is set before the native call fills the rest.
            CardDataStruct srtCardData = new CardDataStruct();
            
            try
            {
                //读卡准备
                srtCardData.iPort = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                //读卡
                if (ReadCard(ref srtCardData) == 0)
                {
                    // The card kind is copied whatever its value, before the branch below.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    // Kind 1 is unpacked as a user card; any other value the library returns takes
                    // the parameter-card branch.
                    if (srtCardData.iCardKind == 1)
                    {
                        // Used below as the AC_DeviceNo value in the meter-number lookup.
                        clsCardEntity.m_iDeviceNo = (int)srtCardData.srtUserPara.iUserNo;   //用户号

                        //通过电表的产权号读出电表号
                        string[] strFields = new string[1] { "AC_MeterNo" };
                        // The condition, value, operator and connector arrays below are matched by
                        // index: condition i is compared with value i using operator i and
                        // followed by connector i. All four must keep the same length, and the
                        // last connector is empty because nothing follows it.
                        string[] strTables = new string[3] { "Account", "Price", "AccountKind" };
                        string[] strConditions = new string[5] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_DeviceNo", "AC_Enabled" };
                        // The literal "40" is the same AK_MeterId value that ExcuteComm uses to
                        // find the serial port.
                        string[] strValues = new string[5] { "P_Id", "AK_Id", "40", clsCardEntity.m_iDeviceNo.ToString(), "1" };
                        string[] strOperates = new string[5] { "=", " = ", "=", "=", "=" };
                        string[] strAfters = new string[5] { "and", "and", "and", "and", "" };
                        DbOperate dboOperate = ServerFactory.CreateB(DBOper.Server);
                        // Ordered by AC_Id, so when several rows match, the first one read
                        // supplies the meter number.
                        DbDataReader dbreader = dboOperate.GetRecord(strTables, strFields, strConditions, strOperates, strValues, strAfters, "order by AC_Id");
                        // The using block disposes the reader even if Read or the conversion
                        // throws.
                        using (DbDataReader myDataReader = dbreader)
                        {
                            if (dbreader.Read())
                            {
                                // A DBNull here makes Convert.ToInt32 throw, and the outer catch
                                // turns that into false.
                                clsCardEntity.m_iMeterNo = Convert.ToInt32(dbreader["AC_MeterNo"]);
                            }
                            else
                            {
                                // When no enabled account matches, the meter number is set to 0
                                // and the read still succeeds.
                                clsCardEntity.m_iMeterNo = 0;
                            }
                        }
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Dividing by 100.0 rather than 100 avoids integer division: 1234 becomes
                        // 12.34, not 12.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount / 100.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 100.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtReturnValue.iChargeAmount / 100.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.srtReturnValue.iSavingNo;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtReturnValue.iUserFlag;
                        // The purchase amount stored on the card is read back into the write
                        // parameters.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount / 100.0;
                    }
                    else
                    {
                        // For non-user cards, the number the card carries goes into m_iMeterNo
                        // instead of m_iDeviceNo.
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;        //表号
                        //系统参数
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount / 100.0;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt / 100.0;
                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtCardData.srtSysPara.iStrongPrompt / 100.0;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount / 100.0;
                        // Reverses the ×10 used when writing, so 15 becomes 1.5.
                        clsCardEntity.m_clsSystemPara.m_dEleLevel = srtCardData.srtSysPara.iLevel / 10.0;
                        //其他参数
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = srtCardData.srtOtherPara.iQueryFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = srtCardData.srtOtherPara.iSetFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = srtCardData.srtOtherPara.iUserFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = srtCardData.srtOtherPara.iChargeAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = srtCardData.srtOtherPara.iTotalAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtCardData.srtOtherPara.iLeaveAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtCardData.srtOtherPara.iSavingNo;
                    }

                    // Returns true for any card kind once ReadCard has returned 0.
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
        /// 操作电表(读电量)
        /// </summary>
        /// <returns></returns>
        public override bool OperateMeter(ref CardEntity clsCardEntity)
        {
            // All buffers are 256 bytes, and CheckComm copies exactly 256 bytes from the reply
            // buffer, so btReadData must not be made smaller.
            byte[] btGroupData = new byte[256];
            byte[] btReadData = new byte[256];
            int iReadLen = 0;
            int iGroupLen = 0;
            byte[] btData = new byte[256];

            try
            {
                // Here the card kind selects which meter request is sent. Kinds 1 and 4 decode
                // data from the reply; kinds 2 and 3 only need a valid reply.
                switch (clsCardEntity.m_iCardKind)
                {
                    case 1:     //购电卡(GB)
                        int iLen1 = 4;
                        btData[0] = Convert.ToByte('3');
                        btData[1] = Convert.ToByte('3');
                        btData[2] = Convert.ToByte('4');
                        btData[3] = Convert.ToByte('3');
                        // Command 0x11 with a 4-byte data field; ExcuteComm accepts only a reply
                        // whose command byte is 0x91.
                        GroupFrame(clsCardEntity.m_iDeviceNo, 0x11, btData, iLen1, btGroupData, ref iGroupLen);
                        if (ExcuteComm(clsCardEntity.m_iDeviceNo, btGroupData, iGroupLen, 0x91, btReadData, ref iReadLen))
                        {
                            //售电量
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = Algorithm.BCDToInt((byte)(btReadData[17] - 0x33));
                            // The value is four little-endian BCD bytes at frame offsets 14–17,
                            // each with 0x33 removed first. Example: [17..14] =
                            // 0x33,0x33,0x45,0x66 become 00,00,12,33, which gives
                            // ((0·100+0)·100+12)·100+33 = 1233.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[16] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[15] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[14] - 0x33));
                            // The final division makes the lowest BCD byte the hundredths, so 1233
                            // becomes 12.33.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount / 100;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case 2:     //494备电／主电
                        // Command 0x14 with 14 data bytes; kinds 2 and 3 differ only in the last
                        // two bytes. Success means a valid 0x94 reply came back from this device;
                        // nothing is copied into the entity.
                        int iLen2 = 14;
                        btData[0] = Convert.ToByte('C');
                        btData[1] = Convert.ToByte('7');
                        btData[2] = Convert.ToByte('3');
                        btData[3] = Convert.ToByte('7');
                        btData[4] = Convert.ToByte('3');
                        btData[5] = Convert.ToByte('D');
                        btData[6] = Convert.ToByte('D');
                        btData[7] = Convert.ToByte('D');
                        btData[8] = Convert.ToByte('3');
                        btData[9] = Convert.ToByte('3');
                        btData[10] = Convert.ToByte('3');
                        btData[11] = Convert.ToByte('3');
                        btData[12] = Convert.ToByte(0x88);     //校验，低字节+0x33
                        btData[13] = Convert.ToByte('f');
                        GroupFrame(clsCardEntity.m_iDeviceNo, 0x14, btData, iLen2, btGroupData, ref iGroupLen);
                        if (ExcuteComm(clsCardEntity.m_iDeviceNo, btGroupData, iGroupLen, 0x94, btReadData, ref iReadLen))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case 3:     //575主电
                        int iLen3 = 14;
                        btData[0] = Convert.ToByte('C');
                        btData[1] = Convert.ToByte('7');
                        btData[2] = Convert.ToByte('3');
                        btData[3] = Convert.ToByte('7');
                        btData[4] = Convert.ToByte('3');
                        btData[5] = Convert.ToByte('D');
                        btData[6] = Convert.ToByte('D');
                        btData[7] = Convert.ToByte('D');
                        btData[8] = Convert.ToByte('3');
                        btData[9] = Convert.ToByte('3');
                        btData[10] = Convert.ToByte('3');
                        btData[11] = Convert.ToByte('3');
                        btData[12] = Convert.ToByte(0x99);     //校验，低字节+0x33
                        btData[13] = Convert.ToByte(0xCC);
                        GroupFrame(clsCardEntity.m_iDeviceNo, 0x14, btData, iLen3, btGroupData, ref iGroupLen);
                        if (ExcuteComm(clsCardEntity.m_iDeviceNo, btGroupData, iGroupLen, 0x94, btReadData, ref iReadLen))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case 4:     //读表数据卡
                        // Uses the same command and reply code as kind 1 with a different 4-byte
                        // data field, and decodes a longer reply at consecutive offsets.
                        int iLen4 = 4;
                        btData[0] = Convert.ToByte('2');
                        btData[1] = Convert.ToByte('2');
                        btData[2] = Convert.ToByte('4');
                        btData[3] = Convert.ToByte('3');
                        GroupFrame(clsCardEntity.m_iDeviceNo, 0x11, btData, iLen4, btGroupData, ref iGroupLen);
                        if (ExcuteComm(clsCardEntity.m_iDeviceNo, btGroupData, iGroupLen, 0x91, btReadData, ref iReadLen))
                        {
                            //剩余电量
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = Algorithm.BCDToInt((byte)(btReadData[17] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[16] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[15] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[14] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount / 100;

                            //售电量
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = Algorithm.BCDToInt((byte)(btReadData[21] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[20] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[19] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100 + Algorithm.BCDToInt((byte)(btReadData[18] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount / 100;

                            //购电次数
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = Algorithm.BCDToInt((byte)(btReadData[23] - 0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo * 100 + Algorithm.BCDToInt((byte)(btReadData[22] - 0x33));

                            //报警电量
                            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = Algorithm.BCDToInt((byte)(btReadData[27] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = clsCardEntity.m_clsSystemPara.m_dStrongPrompt * 100 + Algorithm.BCDToInt((byte)(btReadData[26] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = clsCardEntity.m_clsSystemPara.m_dStrongPrompt * 100 + Algorithm.BCDToInt((byte)(btReadData[25] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = clsCardEntity.m_clsSystemPara.m_dStrongPrompt * 100 + Algorithm.BCDToInt((byte)(btReadData[24] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = clsCardEntity.m_clsSystemPara.m_dStrongPrompt / 100;

                            //欠费电量
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Algorithm.BCDToInt((byte)(btReadData[31] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 100 + Algorithm.BCDToInt((byte)(btReadData[30] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 100 + Algorithm.BCDToInt((byte)(btReadData[29] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 100 + Algorithm.BCDToInt((byte)(btReadData[28] - 0x33));
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = clsCardEntity.m_clsSystemPara.m_dWeakPrompt / 100;

                            // Byte 32, after removing 0x33, is a bit field: bit 0 is the user
                            // flag, bit 1 the set flag, bit 3 the motor status, bit 4 the over
                            // flag, and bits 5 and up the stall status. Example: 0x5E − 0x33 =
                            // 0x2B = 0010 1011b gives 1, 1, 1, 0 and 1.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = (btReadData[32] - 0x33) & 0x01;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = ((btReadData[32] - 0x33) & 0x02) >> 1;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = ((btReadData[32] - 0x33) & 0x08) >> 3;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = ((btReadData[32] - 0x33) & 0x10) >> 4;
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus = (btReadData[32] - 0x33) >> 5;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    // Unknown kinds return false without opening the port.
                    default:
                        return false;
                }
            }
            catch
            {
                // ExcuteComm rethrows database, port and parsing errors, and they all end here as
                // false.
                return false;
            }
        }

        /// <summary>
        /// 组帧
        /// </summary>
        /// <param name="btCMD"></param>
        /// <param name="btData"></param>
        /// <param name="btGroupData"></param>
        /// <param name="iGroupLen"></param>
        private void GroupFrame(Int64 iDeviceNo, byte btCMD, byte[] btData, int iDataLen, byte[] btGroupData, ref int iGroupLen)
        {
            // Scratch copy of the frame header and data, used only for the checksum.
            byte[] btDataTemp = new byte[256];

            // Frame layout: 0x68, six address bytes, 0x68, command, length, data, checksum, 0x16.
            // CheckComm expects this same layout in the reply.
            btGroupData[0] = 0x68;
            // The device number is converted once per byte, and each byte holds two decimal
            // digits, lowest byte first. ExcuteComm rebuilds the number from reply bytes 6 down to
            // 1 in the matching order.
            btGroupData[1] = (byte)(((Algorithm.IntToBCD(iDeviceNo) & 0x000000ff) >> 0) & 0xff);
            btGroupData[2] = (byte)(((Algorithm.IntToBCD(iDeviceNo) & 0x0000ff00) >> 8) & 0xff);
            btGroupData[3] = (byte)(((Algorithm.IntToBCD(iDeviceNo) & 0x00ff0000) >> 16) & 0xff);
            btGroupData[4] = (byte)(((Algorithm.IntToBCD(iDeviceNo) & 0xff000000) >> 24) & 0xff);
            btGroupData[5] = (byte)(((Algorithm.IntToBCD(iDeviceNo) & 0xff00000000) >> 32) & 0xff);
            btGroupData[6] = (byte)(((Algorithm.IntToBCD(iDeviceNo) & 0xff0000000000) >> 40) & 0xff);
            btGroupData[7] = 0x68;
            btGroupData[8] = btCMD;
            // The length must fit in one byte, and 12 + iDataLen must stay within the 256-byte
            // buffer.
            btGroupData[9] = (byte)(iDataLen);
            for (int i = 0; i < iDataLen; i++)
            {
                btGroupData[10 + i] = btData[i];
            }

            // The checksum covers every byte before its own position, headers and address
            // included.
            for (int i = 0; i < 10 + iDataLen; i++)
            {
                btDataTemp[i] = btGroupData[i];
            }
            btGroupData[10 + iDataLen] = Algorithm.Cal_Sum(btDataTemp, 10 + iDataLen);
            btGroupData[11 + iDataLen] = 0x16;
            // Four data bytes give a 16-byte frame, with the checksum at index 14 and 0x16 at
            // index 15.
            iGroupLen = 12 + iDataLen;
        }

        private bool ExcuteComm(Int64 iDeviceNo, byte[] btSendData, int iSendLen, byte btReturnOrder, byte[] btReadData, ref int iReadLen)
        {
            int i, j;
            int iBufferCount = 0;
            byte[] bytebuffer = new byte[256];
            int iComNo;

            DbOperate dboOperate = ServerFactory.CreateB(DBOper.Server);
            // The port comes from the database with a default of "0", plus 1, so a stored 0 opens
            // port 1. This lookup and Open run outside the try, so their exceptions go straight to
            // the caller.
            iComNo = int.Parse(dboOperate.GetFieldValue("AccountKind", "AK_SerialPort", "AK_MeterId", "=", "40", "0")) + 1;
            m_clsSerialComm.Open(iComNo, 1200, 1, 1);
            try
            {
            // At most two sends, each followed by up to ten polls 300 ms apart. In the worst case
            // that is about 2 × (300 + 10 × 300) ms, or 6.6 s, plus any time spent reading.
            for (i = 0; i < 2; i++)//2 times
            {
                System.Threading.Thread.Sleep(300);  //those time constraints must be in.
                // iReadCount restarts at 0 for each send, so a retry overwrites the previous
                // attempt's bytes from index 0.
                Int32 iReadCount = 0;
                int iReadCountTime = 0;
                m_clsSerialComm.WriteData(btSendData, iSendLen);

                for (j = 0; j < 10; j++)
                {
                    System.Threading.Thread.Sleep(300);  //those time constraints must be in.

                    // Once data is waiting, chunks are appended until nothing more arrives after a
                    // 300 ms pause or five chunks have been read in this attempt.
                    if ((iBufferCount = m_clsSerialComm.WaitingForData()) > 0)
                    {
                        do
                        {
                            m_clsSerialComm.ReadData(bytebuffer, iBufferCount);

                            for (int k = 0; k < iBufferCount; k++)
                            {
                                btReadData[iReadCount++] = bytebuffer[k];
                            }

                            System.Threading.Thread.Sleep(300);  //those time constraints must be in.
                            iReadCountTime++;
                        }
                        while ((iBufferCount = m_clsSerialComm.WaitingForData()) > 0 && iReadCountTime < 5);

                        // A frame that fails the check ends the polling for this send and moves
                        // straight to the next send.
                        if (CheckComm(btReadData, btReturnOrder, ref iReadLen) == false)
                        {
                            break;
                        }

                        // After CheckComm left-aligns the frame, offsets 1–6 hold the address; the
                        // highest byte, offset 6, is read first so that the number is built up in
                        // decimal.
                        Int64 iTemp = 0;
                        iTemp = Algorithm.BCDToInt(btReadData[6]);
                        iTemp = iTemp * 100 + Algorithm.BCDToInt(btReadData[5]);
                        iTemp = iTemp * 100 + Algorithm.BCDToInt(btReadData[4]);
                        iTemp = iTemp * 100 + Algorithm.BCDToInt(btReadData[3]);
                        iTemp = iTemp * 100 + Algorithm.BCDToInt(btReadData[2]);
                        iTemp = iTemp * 100 + Algorithm.BCDToInt(btReadData[1]);
                        // A reply from a different device also abandons this attempt.
                        if (iTemp != iDeviceNo)
                        {
                            break;
                        }

                        // The port is closed on every exit: success, after both attempts fail, and
                        // in the catch before rethrowing.
                        m_clsSerialComm.Close();
                        return true;
                    }
                }
            }
            }
            catch
            {
                m_clsSerialComm.Close();
                throw;
            }
            m_clsSerialComm.Close();
            return false;
        }

        private bool CheckComm(byte[] btReadData, byte btReturnOrder, ref int iReadLen)
        {
            int iHead = 0;
            int iDataLen = 0;
            byte[] bt = new Byte[256];
            byte[] btRead = new Byte[256];
            
            // Works on a 256-byte copy and writes back to btReadData only after every check
            // passes.
            for (int i = 0; i < 256; i++)
            {
                btRead[i] = btReadData[i];
            }

	        //寻找帧头
	        for (iHead = 0; iHead < 256; iHead++)
	        {
		        // Only the first 0x68 is tried. If it is not the real header, the later checks
		        // reject the frame instead of searching further.
		        if (btRead[iHead] == 0x68)
		        {
			        break;
		        }
	        }
        	
	        //判断返回数据长度，是否超过帧最长度（帧头＋11个字节＋数据域）
	        if (iHead > 128)
	        {
		        // This also rejects the case where no 0x68 was found, because iHead is then 256.
		        return false;
	        }
        	
	        //判断校验字符
	        iDataLen = btRead[iHead + 9];
	        // The end byte sits at head + length + 11. If a large length byte pushes this index
	        // past 255, an IndexOutOfRangeException is thrown; ExcuteComm rethrows it and
	        // OperateMeter returns false.
	        if (btRead[iHead + iDataLen + 11] != 0x16)
	        {
		        return false;
	        }
	        for (int i = 0; i < iDataLen + 10; i++)
	        {
		        bt[i] = btRead[iHead + i];
	        }
	        // The same checksum GroupFrame uses, taken over head through head + length + 9.
	        if (btRead[iHead + iDataLen + 10] != Algorithm.Cal_Sum(bt, iDataLen + 10))
	        {
		        return false;
	        }
        	
	        //判断返回指令
	        if (btRead[iHead + 8] != btReturnOrder)
	        {
		        return false;
	        }

            // The frame is moved to index 0 so that the fixed offsets used by ExcuteComm and
            // OperateMeter count from the first 0x68. A frame found at index 3 with length 0x10 is
            // 28 bytes, copied to indices 0–27.
            iReadLen = iDataLen + 12;
            for (int i = 0; i < iReadLen; i++)
            {
                btReadData[i] = btRead[iHead + i];
            }
	        return true;
        }
    }
}
