/*
 * Sends one request frame to a meter over TCP or a serial port and unpacks the reply into the
 * properties of a MeterCommEntity. OperateMeter picks the request bytes for the entity's
 * CurJobOperKind. GroupFrame wraps them in a frame addressed by MeterNo. The ExcuteComm overload
 * chosen by CommKind sends the frame and polls for data until Timeout runs out, appending each
 * chunk to one 2048-byte buffer and passing it to CheckComm. CheckComm finds a complete frame with
 * the expected reply command, checksum and address, and moves it to the buffer's start so
 * OperateMeter can decode BCD fields at fixed offsets. All of these read and write the entity
 * passed in as a parameter, not the instance the method is called on.
 */
using System;
using Brametia.Communications;
using System.Net.Sockets;



namespace Bus.Public
{
    /// <summary>
    /// MeterCommEntity 的摘要说明。
    /// </summary>
    public sealed class MeterCommEntity
    {
        /// <summary>
        /// Chooses the ExcuteComm overload in OperateMeter: TcpComm goes over CurTcpClient, and
        /// every other value goes over CurSerialComm.
        /// </summary>
        private CommKind m_eCommKind;
        /// <summary>
        /// Polling budget for both ExcuteComm overloads. They poll every 500 ms while i*500 &lt;
        /// Timeout, so the value is compared in milliseconds. The constructor leaves it at 0, and
        /// at 0 or below no poll happens and the job returns Failed.
        /// </summary>
        private int m_iTimeout;
        /// <summary>
        /// The constructor does not assign this, so it must be set before a job runs with a
        /// CommKind other than TcpComm.
        /// </summary>
        private SerialComm m_CurSerialComm;
        /// <summary>
        /// The constructor creates this without connecting it. This class never connects or closes
        /// it; the TCP ExcuteComm only hands it to a new TcpComm on each call.
        /// </summary>
        private TcpClient m_CurTcpClient;

        private JobOperKind m_eCurJobOperKind;   ///当前数据读取类型
        /// <summary>
        /// Used both as the frame address in GroupFrame and as the reply filter in CheckComm. The
        /// value -1 sends zero address bytes and turns the reply address check off. ReadValue
        /// overwrites it with the eight digits the meter reports.
        /// </summary>
        private long m_iMeterNo;               ///表号
        private int m_iMachineAddress;         ///设备编码
        /// <summary>
        /// Sent, truncated to a byte, as the third data byte of ReadMeter and ReadValue requests.
        /// </summary>
        private int m_iMachineLine;			///终端类型
        private int m_iD0D1;	    ///D0D1
        private int m_iKind;    	///表类型
        private int m_iUnits;   	///表助记符
        /// <summary>
        /// Filled only by ReadMeter, from reply bytes 14..17 with a unit code in byte 18.
        /// </summary>
        private double m_dTotalColAmount;

        private double m_dTotalAmount;		///表累计用量
        private double m_dTotalMoveAmount;	///仪表累计流量
        private double m_dMoveSpeed;		///仪表瞬时流量
        private double m_dInTemperature;	///仪表进口温度
        private double m_dOutTemperature;	///仪表出口温度
        private double m_dLeaveAmount;		///仪表剩余气量
        private DateTime m_dtCloseDateTime;	///仪表上次关阀时间
        private DateTime m_dtMeterDateTime;	///仪表日历时钟
        /// <summary>
        /// Set by ReadValue to a value from 0 to 4, derived from bits 4, 5 and 1 of reply byte 35;
        /// the decoding is shown there.
        /// </summary>
        private int m_iMotStatus;			///仪表当前电池状态
        private string m_sMeterStatus;
        ///表状态

        public CommKind CommKind
        {
            set
            {
                m_eCommKind = value;
            }
            get
            {
                return m_eCommKind;
            }
        }
        public int Timeout
        {
            set
            {
                m_iTimeout = value;
            }
            get
            {
                return m_iTimeout;
            }
        }
        public SerialComm CurSerialComm
        {
            set
            {
                m_CurSerialComm = value;
            }
            get
            {
                return m_CurSerialComm;
            }
        }
        public TcpClient CurTcpClient
        {
            set
            {
                m_CurTcpClient = value;
            }
            get
            {
                return m_CurTcpClient;
            }
        }

        public JobOperKind CurJobOperKind
        {
            set
            {
                m_eCurJobOperKind = value;
            }
            get
            {
                return m_eCurJobOperKind;
            }
        }
        public long MeterNo
        {
            set
            {
                m_iMeterNo = value;
            }
            get
            {
                return m_iMeterNo;
            }
        }
        public int MachineAddress
        {
            set
            {
                m_iMachineAddress = value;
            }
            get
            {
                return m_iMachineAddress;
            }
        }
        public int MachineLine
        {
            set
            {
                m_iMachineLine = value;
            }
            get
            {
                return m_iMachineLine;
            }
        }
        public int D0D1
        {
            set
            {
                m_iD0D1 = value;
            }
            get
            {
                return m_iD0D1;
            }
        }
        public int Kind
        {
            set
            {
                m_iKind = value;
            }
            get
            {
                return m_iKind;
            }
        }
        public int Units
        {
            set
            {
                m_iUnits = value;
            }
            get
            {
                return m_iUnits;
            }
        }
        public double TotalColAmount
        {
            set
            {
                m_dTotalColAmount = value;
            }
            get
            {
                return m_dTotalColAmount;
            }
        }
        public double TotalAmount
        {
            set
            {
                m_dTotalAmount = value;
            }
            get
            {
                return m_dTotalAmount;
            }
        }
        public double TotalMoveAmount
        {
            set
            {
                m_dTotalMoveAmount = value;
            }
            get
            {
                return m_dTotalMoveAmount;
            }
        }
        public double InTemperature
        {
            set
            {
                m_dInTemperature = value;
            }
            get
            {
                return m_dInTemperature;
            }
        }
        public double OutTemperature
        {
            set
            {
                m_dOutTemperature = value;
            }
            get
            {
                return m_dOutTemperature;
            }
        }
        public double MoveSpeed
        {
            set
            {
                m_dMoveSpeed = value;
            }
            get
            {
                return m_dMoveSpeed;
            }
        }
        public double LeaveAmount
        {
            set
            {
                m_dLeaveAmount = value;
            }
            get
            {
                return m_dLeaveAmount;
            }
        }
        public int MotStatus
        {
            set
            {
                m_iMotStatus = value;
            }
            get
            {
                return m_iMotStatus;
            }
        }
        public string MeterStatus
        {
            set
            {
                m_sMeterStatus = value;
            }
            get
            {
                return m_sMeterStatus;
            }
        }
        public DateTime CloseDateTime
        {
            set
            {
                m_dtCloseDateTime = value;
            }
            get
            {
                return m_dtCloseDateTime;
            }
        }
        public DateTime MeterDateTime
        {
            set
            {
                m_dtMeterDateTime = value;
            }
            get
            {
                return m_dtMeterDateTime;
            }
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MeterCommEntity()
        {
            // The defaults are TCP with a fresh client and the ReadMeter job. Timeout stays 0, so
            // it must be set before OperateMeter or the call returns Failed without waiting for a
            // reply.
            m_eCommKind = CommKind.TcpComm;
            m_CurTcpClient = new TcpClient();
            m_eCurJobOperKind = JobOperKind.ReadMeter;
            m_iMeterNo = 0;
            m_iMachineAddress = 0;
            m_iD0D1 = 0;

            m_iKind = 0x10;
            m_iUnits = 0x00;
            m_dLeaveAmount = 0;
            m_iMotStatus = 0;
            m_sMeterStatus = "";
            // Both times hold the construction time until a successful ReadValue replaces them.
            m_dtMeterDateTime = DateTime.Now;
            m_dtCloseDateTime = System.DateTime.Now;
        }

        /// <summary>
        /// 表通讯主函数
        /// </summary>
        /// <param name="clsMeterCommEntity"></param>
        /// <returns></returns>
        public JobResult OperateMeter(MeterCommEntity clsMeterCommEntity)
        {
            // The buffers are 2048 bytes because ExcuteComm clears, and CheckComm scans, exactly
            // 2048 entries of the read buffer; a shorter array would throw there.
            byte[] btGroupedData = new byte[2048];
            byte[] btReadData = new byte[2048];
            int iReadLen = 0;
            int iGroupLen = 0;
            byte[] btData = new byte[2048];
            int iDataLen;
            JobResult eResult = JobResult.Success;
            System.String sDateTime;
            System.String sDateTime1;

            /// <summary>
            /// 功能：
            ///		读表底半层所有信息：余量信息、日期信息、档位信息
            ///		读表当前时钟
            ///		读激活状态
            /// </summary>
            try
            {
                // GroupFrame writes only the bytes it counts in iGroupLen, so the rest of the
                // frame buffer is zeroed here.
                for (int i = 0; i < 2048; i++)
                {
                    btGroupedData[i] = 0;
                }

                // Each case builds its data bytes, frames them with a command byte and sends them.
                // It expects a reply whose command byte is the request's command plus 0x80: 0x01
                // gives 0x81, 0x03 gives 0x83, 0x17 gives 0x97 and 0x16 gives 0x96.
                switch (clsMeterCommEntity.CurJobOperKind)
                {
                    case JobOperKind.ReadMeter:
                        iDataLen = 3;		//数据长度
                        btData[0] = 0x90;	//写入类型,写入B0
                        btData[1] = 0x1f;	//数据标识1
                        btData[2] = (byte)clsMeterCommEntity.MachineLine;	//终端类型
                        // Command 0x01 with three data bytes gives a 19-byte frame: 3 preamble
                        // bytes, 3 data bytes and 13 bytes of header and trailer.
                        GroupFrame(clsMeterCommEntity, (byte)0x01, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x81, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x81, btReadData, ref iReadLen);
                        }
                        // On failure nothing is decoded, and the entity's values keep whatever
                        // they held before.
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }

                        // After CheckComm the reply frame starts at index 0 with 0x68, so data
                        // byte k sits at btReadData[11 + k]. Four bytes are combined from the
                        // highest index down, each worth two decimal digits. Example: BCDToInt
                        // values 0, 0, 12, 34 from bytes 22, 21, 20, 19 give 1234.
                        clsMeterCommEntity.TotalAmount = Algorithm.BCDToInt(btReadData[22]);
                        clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount * 100 + Algorithm.BCDToInt(btReadData[21]);
                        clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount * 100 + Algorithm.BCDToInt(btReadData[20]);
                        clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount * 100 + Algorithm.BCDToInt(btReadData[19]);
                        // Byte 23 selects a scale, and every branch first removes two implied
                        // decimals. With raw 1234, 0x02 gives 0.01234, 0x08 gives 12340 and 0x0a
                        // gives 1234000. 0x01 gives 12.34 / 3600000, and an unlisted code leaves
                        // 12.34.
                        switch (btReadData[23])
                        {
                            case 0x02:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 / 1000.0;
                                break;
                            case 0x08:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 * 1000.0;
                                break;
                            case 0x0a:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 * 100000;
                                break;
                            case 0x01:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 / 3600000.0;
                                break;
                            case 0x0b:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 / 3600.0;
                                break;
                            case 0x0e:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 / 3.6;
                                break;
                            case 0x11:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 / 0.0036;
                                break;
                            case 0x13:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0 / 0.000036;
                                break;
                            default:
                                clsMeterCommEntity.TotalAmount = clsMeterCommEntity.TotalAmount / 100.0;
                                break;
                        }
                        // Uses the same four-byte BCD layout and the same scale table as
                        // TotalAmount, with bytes 14..17 and unit byte 18.
                        clsMeterCommEntity.TotalColAmount = Algorithm.BCDToInt(btReadData[17]);
                        clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount * 100 + Algorithm.BCDToInt(btReadData[16]);
                        clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount * 100 + Algorithm.BCDToInt(btReadData[15]);
                        clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount * 100 + Algorithm.BCDToInt(btReadData[14]);
                        switch (btReadData[18])
                        {
                            case 0x02:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 / 1000.0;
                                break;
                            case 0x08:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 * 1000.0;
                                break;
                            case 0x0a:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 * 100000;
                                break;
                            case 0x01:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 / 3600000.0;
                                break;
                            case 0x0b:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 / 3600.0;
                                break;
                            case 0x0e:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 / 3.6;
                                break;
                            case 0x11:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 / 0.0036;
                                break;
                            case 0x13:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0 / 0.000036;
                                break;
                            default:
                                clsMeterCommEntity.TotalColAmount = clsMeterCommEntity.TotalColAmount / 100.0;
                                break;
                        }

                        // Bytes 34..37 carry two implied decimals. Only unit code 0x29 in byte 38
                        // scales the value further, by dividing by 1000: raw 1234 with 0x29 gives
                        // 0.01234.
                        clsMeterCommEntity.TotalMoveAmount = Algorithm.BCDToInt(btReadData[37]);
                        clsMeterCommEntity.TotalMoveAmount = clsMeterCommEntity.TotalMoveAmount * 100 + Algorithm.BCDToInt(btReadData[36]);
                        clsMeterCommEntity.TotalMoveAmount = clsMeterCommEntity.TotalMoveAmount * 100 + Algorithm.BCDToInt(btReadData[35]);
                        clsMeterCommEntity.TotalMoveAmount = clsMeterCommEntity.TotalMoveAmount * 100 + Algorithm.BCDToInt(btReadData[34]);
                        switch (btReadData[38])
                        {
                            case 0x29:
                                clsMeterCommEntity.TotalMoveAmount = clsMeterCommEntity.TotalMoveAmount / 100.0 / 1000.0;
                                break;
                            default:
                                clsMeterCommEntity.TotalMoveAmount = clsMeterCommEntity.TotalMoveAmount / 100.0;
                                break;
                        }

                        // Value in bytes 29..32 with four implied decimals. Example: 0x00 0x00
                        // 0x12 0x34 give 1234, which is 0.1234. Unit code 0x32 in byte 33 scales
                        // it down by a further 1000.
                        clsMeterCommEntity.MoveSpeed = Algorithm.BCDToInt(btReadData[32]);
                        clsMeterCommEntity.MoveSpeed = clsMeterCommEntity.MoveSpeed * 100 + Algorithm.BCDToInt(btReadData[31]);
                        clsMeterCommEntity.MoveSpeed = clsMeterCommEntity.MoveSpeed * 100 + Algorithm.BCDToInt(btReadData[30]);
                        clsMeterCommEntity.MoveSpeed = clsMeterCommEntity.MoveSpeed * 100 + Algorithm.BCDToInt(btReadData[29]);
                        switch (btReadData[33])
                        {
                            case 0x32:
                                clsMeterCommEntity.MoveSpeed = clsMeterCommEntity.MoveSpeed / 10000.0 / 1000.0;
                                break;
                            default:
                                clsMeterCommEntity.MoveSpeed = clsMeterCommEntity.MoveSpeed / 10000.0;
                                break;
                        }

                        // Three bytes with two implied decimals: BCDToInt values 0, 23, 45 from
                        // bytes 41, 40, 39 give 2345, stored as 23.45. No sign is decoded, so only
                        // non-negative values come out.
                        clsMeterCommEntity.InTemperature = Algorithm.BCDToInt(btReadData[41]);
                        clsMeterCommEntity.InTemperature = clsMeterCommEntity.InTemperature * 100 + Algorithm.BCDToInt(btReadData[40]);
                        clsMeterCommEntity.InTemperature = clsMeterCommEntity.InTemperature * 100 + Algorithm.BCDToInt(btReadData[39]);
                        clsMeterCommEntity.InTemperature = clsMeterCommEntity.InTemperature / 100.0;

                        // Same layout as InTemperature, using bytes 42..44.
                        clsMeterCommEntity.OutTemperature = Algorithm.BCDToInt(btReadData[44]);
                        clsMeterCommEntity.OutTemperature = clsMeterCommEntity.OutTemperature * 100 + Algorithm.BCDToInt(btReadData[43]);
                        clsMeterCommEntity.OutTemperature = clsMeterCommEntity.OutTemperature * 100 + Algorithm.BCDToInt(btReadData[42]);
                        clsMeterCommEntity.OutTemperature = clsMeterCommEntity.OutTemperature / 100.0;
                        return JobResult.Success;
                    ///读取值
                    case JobOperKind.ReadValue:
                        // Same request as ReadMeter except the first data byte, 0x91 instead of
                        // 0x90; its reply is decoded with a different layout below.
                        iDataLen = 3;		//数据长度
                        btData[0] = 0x91;	//写入类型,写入B0
                        btData[1] = 0x1f;	//数据标识1
                        btData[2] = (byte)clsMeterCommEntity.MachineLine;	//终端类型
                        GroupFrame(clsMeterCommEntity, (byte)0x01, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x81, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x81, btReadData, ref iReadLen);
                        }
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }

                        // The meter number is replaced by the eight digits in bytes 14..17, so
                        // later frames are addressed with this value.
                        clsMeterCommEntity.MeterNo = Algorithm.BCDToInt(btReadData[17]);
                        clsMeterCommEntity.MeterNo = clsMeterCommEntity.MeterNo * 100 + Algorithm.BCDToInt(btReadData[16]);
                        clsMeterCommEntity.MeterNo = clsMeterCommEntity.MeterNo * 100 + Algorithm.BCDToInt(btReadData[15]);
                        clsMeterCommEntity.MeterNo = clsMeterCommEntity.MeterNo * 100 + Algorithm.BCDToInt(btReadData[14]);

                        // Stored as the raw byte value, not BCD-decoded: a byte of 0x25 gives 37.
                        clsMeterCommEntity.LeaveAmount = btReadData[18];

                        // The close date comes from bytes 19..21 as year within the century, month
                        // and day, with a fixed "20" prefix, giving "20YY-MM-DD". A string that
                        // does not parse, such as one with month 13, falls back to 1999-01-01.
                        try
                        {
                            sDateTime = "20" + Algorithm.BCDToInt(btReadData[19]).ToString("D2") + "-" + Algorithm.BCDToInt(btReadData[20]).ToString("D2") + "-" + Algorithm.BCDToInt(btReadData[21]).ToString("D2");
                            clsMeterCommEntity.CloseDateTime = DateTime.Parse(sDateTime);
                        }
                        catch
                        {
                            clsMeterCommEntity.CloseDateTime = DateTime.Parse("1999-1-1");
                        }

                        // For the meter clock, bytes 26 and 27 give the two leading and two
                        // trailing year digits, 28 and 29 the month and day, and 32..34 the hour,
                        // minute and second. Bytes 30 and 31 are not used. If the string does not
                        // parse, the PC's current time is stored instead.
                        try
                        {
                            sDateTime1 =
                                Algorithm.BCDToInt(btReadData[26]).ToString("D2") + Algorithm.BCDToInt(btReadData[27]).ToString("D2") + "-" +
                                Algorithm.BCDToInt(btReadData[28]).ToString("D2") + "-" + Algorithm.BCDToInt(btReadData[29]).ToString("D2") + " " +
                                Algorithm.BCDToInt(btReadData[32]).ToString("D2") + ":" + Algorithm.BCDToInt(btReadData[33]).ToString("D2") + ":" +
                                Algorithm.BCDToInt(btReadData[34]).ToString("D2");

                            clsMeterCommEntity.MeterDateTime = DateTime.Parse(sDateTime1);
                        }
                        catch
                        {
                            clsMeterCommEntity.MeterDateTime = DateTime.Now;
                        }

                        clsMeterCommEntity.MeterStatus = "";
                        byte btState;
                        int iBit4, iBit5, iBit1;
                        // Only bits 4, 5 and 1 of status byte 35 are used. Exactly one of bits 4
                        // and 5 must be set for states 0..3, and bit 1 then adds 1. Example: 0x12
                        // has bits 4 and 1 set and gives 1, 0x22 gives 3, and 0x30 or 0x00 give 4.
                        btState = btReadData[35];
                        iBit4 = (btState & 0x10) >> 4;
                        iBit5 = (btState & 0x20) >> 5;
                        iBit1 = (btState & 0x02) >> 1;

                        if (iBit4 == 1 && iBit5 == 0)
                        {
                            if (iBit1 == 0)
                            {
                                clsMeterCommEntity.MotStatus = 0; // 未闭合，未激活
                            }
                            else
                            {
                                clsMeterCommEntity.MotStatus = 1; // 未闭合，已激活
                            }
                        }
                        else if (iBit4 == 0 && iBit5 == 1)
                        {
                            if (iBit1 == 0)
                            {
                                clsMeterCommEntity.MotStatus = 2; // 闭合，未激活
                            }
                            else
                            {
                                clsMeterCommEntity.MotStatus = 3; // 闭合，已激活
                            }
                        }
                        else
                        {
                            clsMeterCommEntity.MotStatus = 4; // 异常状态
                        }
                        return JobResult.Success;

                    ///读表机地址
                    case JobOperKind.ReadMachine:
                        // Command 0x03 with fixed data bytes. MeterNo still addresses the frame
                        // and filters the reply unless it is -1.
                        iDataLen = 3;		//数据长度
                        btData[0] = 0x81;	//写入类型,写入B0
                        btData[1] = 0x0b;	//数据标识1
                        btData[2] = 0x00;	//终端类型
                        GroupFrame(clsMeterCommEntity, (byte)0x03, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x83, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x83, btReadData, ref iReadLen);
                        }
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }

                        // The machine address is the eight digits in bytes 2..5, the first four
                        // bytes of the reply's address field, with byte 5 most significant.
                        clsMeterCommEntity.MachineAddress = Algorithm.BCDToInt(btReadData[5]);
                        clsMeterCommEntity.MachineAddress = clsMeterCommEntity.MachineAddress * 100 + Algorithm.BCDToInt(btReadData[4]);
                        clsMeterCommEntity.MachineAddress = clsMeterCommEntity.MachineAddress * 100 + Algorithm.BCDToInt(btReadData[3]);
                        clsMeterCommEntity.MachineAddress = clsMeterCommEntity.MachineAddress * 100 + Algorithm.BCDToInt(btReadData[2]);

                        return JobResult.Success;

                    ///开阀
                    case JobOperKind.OpenValue:
                        // OpenValue, CloseValue and CancelValue send the same 4-byte command 0x17
                        // frame and differ only in data byte 3 (0x55, 0x99 or 0xaa). A matching
                        // reply is enough for Success; none of its data is read.
                        iDataLen = 4;		//数据长度
                        btData[0] = 0xa0;	//写入类型,写入B0
                        btData[1] = 0x17;	//数据标识1
                        btData[2] = 0x00;	//终端类型
                        btData[3] = 0x55;
                        GroupFrame(clsMeterCommEntity, 0x17, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x97, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x97, btReadData, ref iReadLen);
                        }
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }
                        return JobResult.Success;

                    ///关阀
                    case JobOperKind.CloseValue:
                        iDataLen = 4;		//数据长度
                        btData[0] = 0xa0;	//写入类型,写入B0
                        btData[1] = 0x17;	//数据标识1
                        btData[2] = 0x00;	//终端类型
                        btData[3] = 0x99;
                        GroupFrame(clsMeterCommEntity, 0x17, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x97, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x97, btReadData, ref iReadLen);
                        }
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }
                        return JobResult.Success;

                    case JobOperKind.CancelValue:
                        iDataLen = 4;		//数据长度
                        btData[0] = 0xa0;	//写入类型,写入B0
                        btData[1] = 0x17;	//数据标识1
                        btData[2] = 0x00;	//终端类型
                        btData[3] = 0xaa;
                        GroupFrame(clsMeterCommEntity, 0x17, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x97, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x97, btReadData, ref iReadLen);
                        }
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }
                        return JobResult.Success;

                    ///校时
                    case JobOperKind.CheckTime:
                        // Twenty-seven data bytes: three header bytes, twelve fixed bytes, the PC
                        // clock as seven BCD bytes at 16..22, then four zero bytes. Year / 100 and
                        // Year % 100 split the four-digit year into two two-digit groups.
                        iDataLen = 27;		//数据长度
                        btData[0] = 0xa1;	//写入类型,写入B0
                        btData[1] = 0x16;	//数据标识1
                        btData[2] = 0x00;	//终端类型
                        btData[3] = 0x80;
                        btData[4] = 0x00;
                        btData[5] = 0x00;
                        btData[6] = 0x00;
                        btData[7] = 0x00;
                        btData[8] = 0x00;
                        btData[9] = 0x00;
                        btData[10] = 0x00;
                        btData[11] = 0x00;
                        btData[12] = 0x00;
                        btData[13] = 0x00;
                        btData[14] = 0x00;
                        btData[15] = 0x00;
                        btData[16] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Year / 100);
                        btData[17] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Year % 100);
                        btData[18] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Month);
                        btData[19] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Day);
                        btData[20] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Hour);
                        btData[21] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Minute);
                        btData[22] = (byte)Algorithm.IntToBCD(System.DateTime.Now.Second);
                        btData[23] = 0x00;
                        btData[24] = 0x00;
                        btData[25] = 0x00;
                        btData[26] = 0x00;
                        GroupFrame(clsMeterCommEntity, 0x16, btData, iDataLen, btGroupedData, ref iGroupLen);
                        if (clsMeterCommEntity.CommKind == CommKind.TcpComm)
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurTcpClient, clsMeterCommEntity, btGroupedData, iGroupLen, 0x96, btReadData, ref iReadLen);
                        }
                        else
                        {
                            eResult = ExcuteComm(clsMeterCommEntity.CurSerialComm, clsMeterCommEntity, btGroupedData, iGroupLen, 0x96, btReadData, ref iReadLen);
                        }
                        if (eResult != JobResult.Success)
                        {
                            return eResult;
                        }
                        return JobResult.Success;

                    // Any other job kind returns Failed without sending anything.
                    default:
                        return JobResult.Failed;
                }
            }
            catch
            {
                // Any exception escaping the cases is reported as Unknow instead of being thrown
                // to the caller.
                return JobResult.Unknow;
            }
        }


        /// <summary>
        /// 组帧
        /// </summary>
        /// <param name="clsMeterCommEntity"></param>
        /// <param name="btCMD"></param>
        /// <param name="btData"></param>
        /// <param name="iDataLen"></param>
        /// <param name="btGroupData"></param>
        /// <param name="iGroupLen"></param>
        private void GroupFrame(MeterCommEntity clsMeterCommEntity, byte btCMD, byte[] btData, int iDataLen, byte[] btGroupData, ref int iGroupLen)
        {
            byte[] btTemp = new byte[2048];

            int i, j;
            // Frame layout: three 0xfe bytes, 0x68, 0x22, seven address bytes, the command, the
            // data length, the data, a checksum and 0x16. The total length is 3 + iDataLen + 13,
            // so three data bytes give 19.
            int iPrecharge = 3;

            for (i = 0; i < iPrecharge; i++)
            {
                btGroupData[i] = 0xfe;
            }

            btGroupData[iPrecharge] = 0x68;
            btGroupData[iPrecharge + 1] = 0x22;

            // A MeterNo of -1 sends seven zero address bytes; CheckComm also skips the reply
            // address check for -1.
            if (clsMeterCommEntity.MeterNo == -1)
            {
                btGroupData[iPrecharge + 2] = 0x00;
                btGroupData[iPrecharge + 3] = 0x00;
                btGroupData[iPrecharge + 4] = 0x00;
                btGroupData[iPrecharge + 5] = 0x00;
                btGroupData[iPrecharge + 6] = 0x00;
                btGroupData[iPrecharge + 7] = 0x00;
                btGroupData[iPrecharge + 8] = 0x00;
            }
            else
            {
                // Address bytes go least significant first: offset +2 holds bits 0..7 of
                // IntToBCD(MeterNo) and +8 holds bits 48..55. CheckComm reads reply addresses in
                // the same order.
                btGroupData[iPrecharge + 2] = (byte)(Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff);
                btGroupData[iPrecharge + 3] = (byte)((Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff00) >> 8);
                btGroupData[iPrecharge + 4] = (byte)((Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff0000) >> 16);
                btGroupData[iPrecharge + 5] = (byte)((Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff000000L) >> 24);
                btGroupData[iPrecharge + 6] = (byte)((Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff00000000L) >> 32);
                btGroupData[iPrecharge + 7] = (byte)((Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff0000000000L) >> 40);
                btGroupData[iPrecharge + 8] = (byte)((Algorithm.IntToBCD(clsMeterCommEntity.MeterNo) & 0xff000000000000L) >> 48);
            }

            btGroupData[iPrecharge + 9] = btCMD;
            // The length is stored in one byte, so iDataLen must stay below 256; the callers here
            // use at most 27.
            btGroupData[iPrecharge + 10] = (byte)iDataLen;

            for (i = 0; i < iDataLen; i++)
            {
                btGroupData[iPrecharge + 11 + i] = btData[i];
            }

            // The checksum covers the iDataLen + 11 bytes from 0x68 through the last data byte.
            // They are copied out so that Cal_Sum starts at 0x68 and not at the preamble, and
            // CheckComm verifies replies over the same span.
            for (j = 0; j < iDataLen + 11; j++)
            {
                btTemp[j] = btGroupData[iPrecharge + j];
            }
            btGroupData[iPrecharge + iDataLen + 11] = Algorithm.Cal_Sum(btTemp, iDataLen + 11);
            btGroupData[iPrecharge + iDataLen + 12] = 0x16;

            iGroupLen = iPrecharge + iDataLen + 13;
        }


        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="clsSerialComm"></param>
        /// <param name="clsMeterCommEntity"></param>
        /// <param name="btSendData"></param>
        /// <param name="iSendLen"></param>
        /// <param name="btReturnOrder"></param>
        /// <param name="btReadData"></param>
        /// <param name="iReadLen"></param>
        /// <returns></returns>
        private JobResult ExcuteComm(SerialComm clsSerialComm, MeterCommEntity clsMeterCommEntity,
            byte[] btSendData, int iSendLen, byte btReturnOrder, byte[] btReadData, ref int iReadLen)
        {
            int j;
            // With iRetryOut at 1 the outer loop runs once, so the request is written a single
            // time.
            int iRetryOut = 1;
            int i, iReceiveLen;

            int iTemp = 0;
            byte[] btTemp = new byte[2048];

            try
            {
                for (j = 0; j < iRetryOut; j++)
                {
                    int iCurIndex = 0;

                    // Clears exactly 2048 entries, so btReadData must be at least that long. The
                    // zeroing also lets CheckComm treat a missing 0x16 end byte as data not yet
                    // received.
                    for (i = 0; i < 2048; i++)
                    {
                        btReadData[i] = 0;
                    }

                    System.Threading.Thread.Sleep(500);
                    clsSerialComm.WriteData(btSendData, iSendLen);

                    // Polls every 500 ms while i*500 < Timeout: a Timeout of 3000 gives polls at i
                    // = 0..5, about three seconds in all. A Timeout of 0 skips polling, and the
                    // method returns Failed.
                    for (i = 0; i * 500 < clsMeterCommEntity.Timeout; i++)
                    {
                        System.Threading.Thread.Sleep(500);
                        if ((iReceiveLen = clsSerialComm.WaitingForData()) > 0)
                        {
                            // Each chunk is appended at iCurIndex so a frame split over several
                            // polls is rebuilt. CheckComm rescans the whole buffer from the start
                            // each time.
                            iReceiveLen = Math.Min(iReceiveLen, btTemp.Length);
                            clsSerialComm.ReadData(btTemp, iReceiveLen);
                            for (int k = 0; k < iReceiveLen && iCurIndex < btReadData.Length; k++)
                            {
                                btReadData[iCurIndex++] = btTemp[k];
                            }
                            iTemp = CheckComm(btReadData, btReturnOrder, ref iReadLen, clsMeterCommEntity.MeterNo);

                            // 0 means a complete matching frame and 2 means keep waiting. Any
                            // other code from CheckComm (bad checksum, oversize, busy or refused)
                            // ends polling and gives Failed.
                            if (iTemp == 0)
                            {
                                return JobResult.Success;
                            }
                            else if (iTemp != 2)
                            {
                                break;
                            }
                        }
                    }

                    if (i >= 10)
                    {
                        break;
                    }
                }

                return JobResult.Failed;
            }
            catch
            {
                // Exceptions from the port, including those from a null CurSerialComm, are
                // reported as Disconnect.
                return JobResult.Disconnect;
            }
        }


        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="clsTcpClient"></param>
        /// <param name="clsMeterCommEntity"></param>
        /// <param name="btSendData"></param>
        /// <param name="iSendLen"></param>
        /// <param name="btReturnOrder"></param>
        /// <param name="btReadData"></param>
        /// <param name="iReadLen"></param>
        /// <returns></returns>
        private JobResult ExcuteComm(TcpClient clsTcpClient, MeterCommEntity clsMeterCommEntity,
            byte[] btSendData, int iSendLen, byte btReturnOrder, byte[] btReadData, ref int iReadLen)
        {
            int j;
            int iRetryOut = 1;
            int i;

            int iTemp = 0;
            byte[] btTemp = new byte[2048];

            // A new TcpComm wraps the caller's TcpClient on every call; nothing here closes it.
            TcpComm clsTcpComm = new TcpComm();

            try
            {
                clsTcpComm.OpneFile(clsTcpClient);

                for (j = 0; j < iRetryOut; j++)
                {
                    int iCurIndex = 0;

                    for (i = 0; i < 2048; i++)
                    {
                        btReadData[i] = 0;
                    }

                    // Unlike the serial overload, this one does not sleep before writing the
                    // request.
                    clsTcpComm.WriteData(btSendData, iSendLen);

                    for (i = 0; i * 500 < clsMeterCommEntity.Timeout; i++)
                    {
                        System.Threading.Thread.Sleep(500);
                        if (clsTcpComm.WaitingForData() > 0)
                        {
                            // Reads at most 2048 bytes per poll; the copy stops once btReadData is
                            // full.
                            int iReceiveLen = clsTcpComm.ReadData(btTemp, 2048);
                            for (int k = 0; k < iReceiveLen && k < btTemp.Length && iCurIndex < btReadData.Length; k++)
                            {
                                btReadData[iCurIndex++] = btTemp[k];
                            }
                            iTemp = CheckComm(btReadData, btReturnOrder, ref iReadLen, clsMeterCommEntity.MeterNo);

                            // Unlike the serial overload, CheckComm codes 3 and 4 map to Buzy and
                            // Disconnect; code 1 ends polling and gives Failed.
                            if (iTemp == 0)
                            {
                                return JobResult.Success;
                            }
                            else if (iTemp == 2)
                            {
                                continue;
                            }
                            else if (iTemp == 3)
                            {
                                return JobResult.Buzy;
                            }
                            else if (iTemp == 4)
                            {
                                return JobResult.Disconnect;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    if (i >= 10)
                    {
                        break;
                    }
                }
                return JobResult.Failed;
            }
            catch
            {
                return JobResult.Disconnect;
            }
        }


        /// <summary>
        /// Searches btReadData for a reply frame. It returns 0 when a frame matches, after copying
        /// it to the front of btReadData and setting iReadLen. It returns 1 for a frame too long to
        /// fit or with a bad checksum, 2 when no usable frame is there yet, 3 for command byte 0xff
        /// and 4 for 0xee. Frames with another command byte, or with another address unless
        /// iAddress is -1, are stepped over, and the search continues after them.
        /// </summary>
        private int CheckComm(byte[] btReadData, byte btReturnOrder, ref int iReadLen, long iAddress)
        {
            Algorithm clsAlgorithm = new Algorithm();
            int iCurIndex = 0;
            int i;
            byte[] btTemp = new byte[2048];
            int iHeadIndex;
            int iDataLen;

            byte[] btOneFrame = new byte[2048];

            while (true)
            {
                // Once the stepped-over frames reach the buffer end, the caller is told to keep
                // waiting.
                if (iCurIndex >= 2048)
                {
                    return 2;
                }
                // Copies the unscanned part to the front of btTemp so that the offsets below are
                // relative to the frame head.
                for (i = 0; i < 2048 - iCurIndex; i++)
                {
                    btTemp[i] = btReadData[iCurIndex + i];
                }


                ///搜索起始位置
                for (iHeadIndex = 0; iHeadIndex < 2048; iHeadIndex++)
                {
                    if (btTemp[iHeadIndex] == 0x68)
                    {
                        break;
                    }
                }
                if (iHeadIndex > 128)
                {
                    return 2;
                }
                // Byte +10 is the data length, so the frame runs from the head to head + len + 12,
                // which is len + 13 bytes. Example: with len 3 the end byte sits at head + 15.
                iDataLen = btTemp[iHeadIndex + 10];
                if (iHeadIndex + iDataLen + 12 >= 2048)
                {//没收完数据
                    return 1;
                }
                // The caller zeroes the buffer before reading, so a tail not yet received reads as
                // 0 here and returns 2, and polling goes on.
                if (btTemp[iHeadIndex + iDataLen + 12] != 0x16)
                {
                    return 2;
                }


                for (i = 0; i < iDataLen + 11; i++)
                {
                    btOneFrame[i] = btTemp[iHeadIndex + i];
                }
                // Checks the checksum over the same span that GroupFrame uses when building a
                // request.
                if (btTemp[iHeadIndex + iDataLen + 11] != Algorithm.Cal_Sum(btOneFrame, iDataLen + 11))
                {//校验和不正确
                    return 1;
                }

                if (btTemp[iHeadIndex + 9] == 0xff)
                {
                    return 3;
                }
                if (btTemp[iHeadIndex + 9] == 0xee)
                {
                    return 4;//表拒绝指令
                }
                // A frame with another command byte is stepped over: iCurIndex moves len + 13 past
                // its head, and the loop searches again.
                if (btTemp[iHeadIndex + 9] != btReturnOrder)
                {
                    iCurIndex = iCurIndex + iHeadIndex + iDataLen + 13;
                    continue;
                }
                if (iAddress != -1)
                {
                    long iMeterAddress = 0;

                    // Reply address digits come from five bytes, with head+6 most significant.
                    // Only ten digits are compared, so iAddress is reduced modulo 10^10: a MeterNo
                    // of 123456789012 is matched against 3456789012.
                    iMeterAddress = Algorithm.BCDToInt(btTemp[iHeadIndex + 6]);
                    iMeterAddress = iMeterAddress * 100 + Algorithm.BCDToInt(btTemp[iHeadIndex + 5]);
                    iMeterAddress = iMeterAddress * 100 + Algorithm.BCDToInt(btTemp[iHeadIndex + 4]);
                    iMeterAddress = iMeterAddress * 100 + Algorithm.BCDToInt(btTemp[iHeadIndex + 3]);
                    iMeterAddress = iMeterAddress * 100 + Algorithm.BCDToInt(btTemp[iHeadIndex + 2]);
                    if (iMeterAddress != iAddress % 10000000000)
                    {
                        // A frame from another meter is stepped over in the same way as one with
                        // the wrong command.
                        iCurIndex = iCurIndex + iHeadIndex + iDataLen + 13;
                    }
                    else break;
                }
                else break;
            }

            // Moves the matched frame to index 0 of btReadData so callers can use fixed offsets
            // from the 0x68 byte. Bytes after iReadLen keep the received data.
            iReadLen = iDataLen + 13;
            for (i = 0; i < iReadLen; i++)
            {
                btReadData[i] = btTemp[iHeadIndex + i];
            }
            return 0;
        }
    }
}
