/*
 * Holds one row of the Account table in memory and writes it back, alongside a static helper class
 * that turns numeric flags into display text. AccountEntity is a plain holder whose properties
 * read and write private fields with no checks. AccountEntityCtr opens a database operator and an
 * INI resource file once, in its static constructor, and all later calls share those two objects.
 * Insert and Update build a column-name array and a value array that must line up by position,
 * then pass both to the database operator. The ToName helpers choose one of two INI keys,
 * depending on whether the value is zero.
 */
using System;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;

namespace Bus.Entity
{
	/// <summary>
	/// AccountEntity 账户数据表
	/// </summary>
	public class AccountEntity
	{
		/// <summary>
		/// Column-name constants for the Account table. Insert and Update spell their column names
		/// and the table name as string literals instead of using these, so renaming a column means
		/// editing both places.
		/// </summary>
		public const string TABLE_NAME = "Account", KEY_FIELD = "AC_Id", USER_ID = "AC_UserId", PRICE_ID = "AC_PriceId",
			METER_NO = "AC_MeterNo", ENABLED = "AC_Enabled";
		//刷卡标志 AC_BrushFlag: 0 卡未在表上刷过, 1 表已回写
		public enum EnumBrushFlag { Type_New = 0, Type_Read = 1 }
		/// <summary>
		/// Row key, written to AC_Id. Insert stores whatever value is here, 0 if the caller never
		/// set it. Update never writes it back and uses it only to find the row.
		/// </summary>
		private int m_iId;
		private int m_iUserId;
		private int m_iPriceId;
		/// <summary>
		/// Stored and written as an int. Its column name is also exposed as the METER_NO constant.
		/// </summary>
		private int m_iMeterNo;
		private int m_iSavingNo;
		private int m_iUpdateNo;
		private int m_iMotStatus;
		private int m_iOverFlat;
		private int m_iElectric;
		private int m_iUserFlag;
		/// <summary>
		/// The money-like and reading values from here on are held as double. Insert and Update
		/// turn them into text through ToDbString.
		/// </summary>
		private double m_dChargeAmount;
		private double m_dTotalAmount;
		private double m_dLeaveAmount;
		private double m_dOverflatAmount;
		private double m_dTotalUserTon;
		private double m_dMeterCode;
		private int m_iStallStatus;
		private int m_iMagneticStatus;
		private int m_iMagneticCount;
		private int m_iLowTensionCount;
		/// <summary>
		/// Kept as a double even though its name says bit. It is stored and written unchanged, like
		/// every other field.
		/// </summary>
		private double m_dDecimalBit;
		/// <summary>
		/// Meant to hold the values of EnumBrushFlag, but the field is a plain int, so any integer
		/// is accepted. BrushFlagToName treats every nonzero value the same as 1.
		/// </summary>
		private int m_iBrushFlag;
		private double m_dCardLeave;
		/// <summary>
		/// Five date fields. The constructor sets each one to the current local time, so a new
		/// entity never carries DateTime.MinValue here unless a caller assigns it.
		/// </summary>
		private DateTime m_dtOpenDate;
		private DateTime m_dtBeginDate;
		private DateTime m_dtEndDate;
		private DateTime m_dtBrushDate;
		private DateTime m_dtLastSaveDate;
		private double m_dLastSaveAmount;
		/// <summary>
		/// Thirteen amount fields, UserAmount and then UserAmount1 to UserAmount12. Insert and
		/// Update write them in exactly this order, one column each.
		/// </summary>
		private double m_dUserAmount;
		private double m_dUserAmount1;
		private double m_dUserAmount2;
		private double m_dUserAmount3;
		private double m_dUserAmount4;
		private double m_dUserAmount5;
		private double m_dUserAmount6;
		private double m_dUserAmount7;
		private double m_dUserAmount8;
		private double m_dUserAmount9;
		private double m_dUserAmount10;
		private double m_dUserAmount11;
		private double m_dUserAmount12;
		/// <summary>
		/// The only long field. Its property and its value slot in Insert and Update also use long,
		/// so numbers above int.MaxValue, 2147483647, survive the round trip.
		/// </summary>
		private long m_iDeviceNo;
		private int m_iDeviceAddress;
		private int m_iMachineId;
		private int m_iOtherFlag;
		/// <summary>
		/// Public field, so code can change it directly or through the EleLevel property. Both
		/// paths read and write the same storage.
		/// </summary>
		public double m_dEleLevel;
		private int m_iSetFlag;
		private int m_iEnabled;
		private double m_dStartCode;
		/// <summary>
		/// The only string field. The constructor starts it at an empty string rather than null.
		/// </summary>
		private string m_MeterSn;

		/// <summary>
		/// Every property below is a direct get/set over its field, with no validation, conversion
		/// or change tracking. Setting a value only changes memory until Insert or Update is
		/// called.
		/// </summary>
		public int Id
		{
			get { return m_iId; }
			set { m_iId = value; }
		}
		public int UserId
		{
			get { return m_iUserId; }
			set { m_iUserId = value; }
		}
		public int PriceId
		{
			get { return m_iPriceId; }
			set { m_iPriceId = value; }
		}
		public int SavingNo
		{
			get { return m_iSavingNo; }
			set { m_iSavingNo = value; }
		}
		public int UpdateNo
		{
			get { return m_iUpdateNo; }
			set { m_iUpdateNo = value; }
		}
		public int MeterNo
		{
			get { return m_iMeterNo; }
			set { m_iMeterNo = value; }
		}
		public int MotStatus
		{
			get { return m_iMotStatus; }
			set { m_iMotStatus = value; }
		}
		public int OverFlat
		{
			get { return m_iOverFlat; }
			set { m_iOverFlat = value; }
		}
		public int Electric
		{
			get { return m_iElectric; }
			set { m_iElectric = value; }
		}
		public int UserFlag
		{
			get { return m_iUserFlag; }
			set { m_iUserFlag = value; }
		}
		public double ChargeAmount
		{
			get { return m_dChargeAmount; }
			set { m_dChargeAmount = value; }
		}
		public double TotalAmount
		{
			get { return m_dTotalAmount; }
			set { m_dTotalAmount = value; }
		}
		public double LeaveAmount
		{
			get { return m_dLeaveAmount; }
			set { m_dLeaveAmount = value; }
		}
		public double OverflatAmount
		{
			get { return m_dOverflatAmount; }
			set { m_dOverflatAmount = value; }
		}
		public double TotalUserTon
		{
			get { return m_dTotalUserTon; }
			set { m_dTotalUserTon = value; }
		}
		public double MeterCode
		{
			get { return m_dMeterCode; }
			set { m_dMeterCode = value; }
		}
		public int StallStatus
		{
			get { return m_iStallStatus; }
			set { m_iStallStatus = value; }
		}
		public int MagneticStatus
		{
			get { return m_iMagneticStatus; }
			set { m_iMagneticStatus = value; }
		}
		public int MagneticCount
		{
			get { return m_iMagneticCount; }
			set { m_iMagneticCount = value; }
		}
		public int LowTensionCount
		{
			get { return m_iLowTensionCount; }
			set { m_iLowTensionCount = value; }
		}
		public double DecimalBit
		{
			get { return m_dDecimalBit; }
			set { m_dDecimalBit = value; }
		}
		public int BrushFlag
		{
			get { return m_iBrushFlag; }
			set { m_iBrushFlag = value; }
		}
		public double CardLeave
		{
			get { return m_dCardLeave; }
			set { m_dCardLeave = value; }
		}
		public DateTime OpenDate
		{
			get { return m_dtOpenDate; }
			set { m_dtOpenDate = value; }
		}
		public DateTime BeginDate
		{
			get { return m_dtBeginDate; }
			set { m_dtBeginDate = value; }
		}
		public DateTime EndDate
		{
			get { return m_dtEndDate; }
			set { m_dtEndDate = value; }
		}
		public DateTime BrushDate
		{
			get { return m_dtBrushDate; }
			set { m_dtBrushDate = value; }
		}
		public DateTime LastSaveDate
		{
			get { return m_dtLastSaveDate; }
			set { m_dtLastSaveDate = value; }
		}
		public double LastSaveAmount
		{
			get { return m_dLastSaveAmount; }
			set { m_dLastSaveAmount = value; }
		}
		public double UserAmount
		{
			get { return m_dUserAmount; }
			set { m_dUserAmount = value; }
		}
		public double UserAmount1
		{
			get { return m_dUserAmount1; }
			set { m_dUserAmount1 = value; }
		}
		public double UserAmount2
		{
			get { return m_dUserAmount2; }
			set { m_dUserAmount2 = value; }
		}
		public double UserAmount3
		{
			get { return m_dUserAmount3; }
			set { m_dUserAmount3 = value; }
		}
		public double UserAmount4
		{
			get { return m_dUserAmount4; }
			set { m_dUserAmount4 = value; }
		}
		public double UserAmount5
		{
			get { return m_dUserAmount5; }
			set { m_dUserAmount5 = value; }
		}
		public double UserAmount6
		{
			get { return m_dUserAmount6; }
			set { m_dUserAmount6 = value; }
		}
		public double UserAmount7
		{
			get { return m_dUserAmount7; }
			set { m_dUserAmount7 = value; }
		}
		public double UserAmount8
		{
			get { return m_dUserAmount8; }
			set { m_dUserAmount8 = value; }
		}
		public double UserAmount9
		{
			get { return m_dUserAmount9; }
			set { m_dUserAmount9 = value; }
		}
		public double UserAmount10
		{
			get { return m_dUserAmount10; }
			set { m_dUserAmount10 = value; }
		}
		public double UserAmount11
		{
			get { return m_dUserAmount11; }
			set { m_dUserAmount11 = value; }
		}
		public double UserAmount12
		{
			get { return m_dUserAmount12; }
			set { m_dUserAmount12 = value; }
		}
		public long DeviceNo
		{
			get { return m_iDeviceNo; }
			set { m_iDeviceNo = value; }
		}
		public int DeviceAddress
		{
			get { return m_iDeviceAddress; }
			set { m_iDeviceAddress = value; }
		}
		public int MachineId
		{
			get { return m_iMachineId; }
			set { m_iMachineId = value; }
		}
		public int OtherFlag
		{
			get { return m_iOtherFlag; }
			set { m_iOtherFlag = value; }
		}
		/// <summary>
		/// Reads and writes the public m_dEleLevel field, so a direct field write shows up here as
		/// well.
		/// </summary>
		public double EleLevel
		{
			get { return m_dEleLevel; }
			set { m_dEleLevel = value; }
		}
		public int SetFlag
		{
			get { return m_iSetFlag; }
			set { m_iSetFlag = value; }
		}
		/// <summary>
		/// Stored as an int. Its column name is also exposed as the ENABLED constant.
		/// </summary>
		public int Enabled
		{
			get { return m_iEnabled; }
			set { m_iEnabled = value; }
		}
		public double StartCode
		{
			get { return m_dStartCode; }
			set { m_dStartCode = value; }
		}
		public string MeterSn
		{
			get { return m_MeterSn; }
			set { m_MeterSn = value; }
		}
		/// <summary>
		/// AccountEntity
		/// </summary>
		public AccountEntity()
		{
			// Resets every numeric field to 0 explicitly, even though C# fields already start at
			// 0, and sets the dates to the current time.
			m_iId						= 0;
			m_iUserId					= 0;
			m_iPriceId					= 0;
			m_iMeterNo					= 0;
			m_iSavingNo					= 0;
			m_iUpdateNo					= 0;
			m_iMotStatus				= 0;
			m_iOverFlat					= 0;
			m_iElectric					= 0;
			m_iUserFlag					= 0;
			m_dChargeAmount				= 0;
			m_dTotalAmount				= 0;
			m_dLeaveAmount				= 0;
			m_dOverflatAmount			= 0;
			m_dTotalUserTon				= 0;
			m_dMeterCode				= 0;
			m_iStallStatus				= 0;
			m_iMagneticStatus			= 0;
			// m_iLowTensionCount is not assigned in this constructor, but as a class field it
			// already starts at 0, so a new entity still inserts 0 for AC_LowTensionCount.
			m_iMagneticCount			= 0;
			m_dDecimalBit				= 0;
			m_iBrushFlag				= 0;
			m_dCardLeave				= 0;
			// DateTime.Now is read separately for each date field, so the five values can differ
			// by a few ticks when the clock advances between lines.
			m_dtOpenDate				= DateTime.Now;
			m_dtBeginDate				= DateTime.Now;
			m_dtEndDate					= DateTime.Now;
			m_dtBrushDate				= DateTime.Now;
			m_dtLastSaveDate			= DateTime.Now;
			m_dLastSaveAmount			= 0;
			m_dUserAmount				= 0;
			m_dUserAmount1				= 0;
			m_dUserAmount2				= 0;
			m_dUserAmount3				= 0;
			m_dUserAmount4				= 0;
			m_dUserAmount5				= 0;
			m_dUserAmount6				= 0;
			m_dUserAmount7				= 0;
			m_dUserAmount8				= 0;
			m_dUserAmount9				= 0;
			m_dUserAmount10				= 0;
			m_dUserAmount11				= 0;
			m_dUserAmount12				= 0;
			m_iDeviceNo					= 0;
			m_iDeviceAddress			= 0;
			m_iMachineId				= 0;
			m_iOtherFlag				= 0;
			m_dEleLevel					= 0;
			m_iSetFlag					= 0;
			m_iEnabled					= 0;
			m_dStartCode				= 0;
			// Starting from an empty string means MeterSn is non-null on a new entity, until a
			// caller assigns null to it.
			m_MeterSn					= "";

		}
	}//end of class
	/// <summary>
	/// AccountEntityCtr 的摘要说明。
	/// </summary>
	public class AccountEntityCtr
	{
		/// <summary>
		/// Rereadcard has the value 1, the same number as EnumBrushFlag.Type_Read in AccountEntity.
		/// The two enums are separate types, so a cast to int is needed to compare them.
		/// </summary>
		public enum BrushFlag { Rereadcard = 1 }
		/// <summary>
		/// Shared by every static method in this class. It is created once, in the static
		/// constructor, and never replaced.
		/// </summary>
		static private DbOperate m_clsDbOperate;
		/// <summary>
		/// Source of every display string returned by the ToName helpers. Each helper reads it
		/// again per call and does not cache the result.
		/// </summary>
		static private IniFile m_clsIniFile;
		/// <summary>
		/// 基本静态参数初始化
		/// </summary>
		static AccountEntityCtr()
		{
			// Runs once, before the first use of any static member of this class. If either line
			// throws, the type initializer fails and every later call into this class throws
			// TypeInitializationException.
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
			// The INI path is the application directory joined directly with FileOper.ResFileName.
			// No separator is added here, so the directory string must already end in one if the
			// file name lacks a leading one.
			m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
		}

		/// <summary>
		/// 改变标志中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string ChangeFlagToName(int iValue)
		{
			// All the ToName helpers share one pattern: zero reads the first key, and any other
			// value, including negatives, reads the second. The result is trimmed of surrounding
			// whitespace.
			string strName = "";

			// ChangeFlagToName(0) reads AccountStatus/Status15, while ChangeFlagToName(1) or
			// ChangeFlagToName(-3) both read Status16.
			if (iValue == 0)
			{
				strName = m_clsIniFile.ReadFile("AccountStatus", "Status15").Trim();
			}
			else
			{
				strName = m_clsIniFile.ReadFile("AccountStatus", "Status16").Trim();
			}
			return strName;
		}
		/// <summary>
		/// 设置标志中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string SetFlagToName(int iValue)
		{
			string strName = "";

			// Zero reads AccountStatus/Status17. Every other value reads Status18.
			if (iValue == 0)
			{
				strName = m_clsIniFile.ReadFile("AccountStatus", "Status17").Trim();
			}
			else
			{
				strName = m_clsIniFile.ReadFile("AccountStatus", "Status18").Trim();
			}
			return strName;
		}
		/// <summary>
        /// 执行标志中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string ExcuteFlagToName(int iValue)
		{
			string strName = "";

			// Here the higher key goes to zero: 0 reads AccountStatus/Status20 and any nonzero
			// value reads Status19. This is the reverse of the order used by the neighbouring
			// helpers.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status20").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status19").Trim();
			}
			return strName;
		}
		
		/// <summary>
		/// 开户标志中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string BrushFlagToName(int iValue)
		{
			string strName = "";

			// Used for the brush flag: 0, Type_New, reads AccountStatus/Status1. 1, Type_Read, and
			// any other nonzero value read Status2.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status1").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status2").Trim();
			}
			return strName;
		}
		/// <summary>
        /// 表阀状态中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string MotStatusToName(int iValue)
		{
			string strName = "";

			// MotStatusToName(0) reads AccountStatus/Status3, and MotStatusToName(2) reads
			// Status4, because only zero is tested.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status3").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status4").Trim();
			}
			return strName;
		}
		/// <summary>
        /// 透支状态中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string OverFlatToName(int iValue)
		{
			string strName = "";

			// Zero reads AccountStatus/Status5. Every other value reads Status6.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status5").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status6").Trim();
			}
			return strName;
		}

		/// <summary>
        /// 用水状态中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string ElectricToName(int iValue)
		{
			string strName = "";

			// AccountStatus/Status7 is the zero-case text for five helpers: this one,
			// StallStatusToName, AlarmToName, MotFlagToName and MagneticStatusToName. Editing that
			// INI entry changes all five.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status7").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status8").Trim();
			}
			return strName;
		}
		/// <summary>
        /// 私自使用中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string StallStatusToName(int iValue)
		{
			string strName = "";

			// Shares the Status7 zero text. Nonzero values read AccountStatus/Status9.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status7").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status9").Trim();
			}
			return strName;
		}
		/// <summary>
        /// 报警状态中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string AlarmToName(int iValue)
		{
			string strName = "";

			// Shares the Status7 zero text. Nonzero values read AccountStatus/Status14.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status7").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status14").Trim();
			}
			return strName;
		}
		/// <summary>
        /// 表阀动作中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string MotFlagToName(int iValue)
		{
			string strName = "";

			// Shares the Status7 zero text. Nonzero values read AccountStatus/Status11.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status7").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status11").Trim();
			}
			return strName;
		}
		/// <summary>
		/// 取气状态中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string GetFlagToName(int iValue)
		{
			string strName = "";

			// Zero reads AccountStatus/Status12. Every other value reads Status13.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status12").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status13").Trim();
			}
			return strName;
		}
        /// <summary>
        /// 遭受磁攻击中文描述
        /// </summary>
        /// <param name="iValue"></param>
        /// <returns></returns>
        static public string MagneticStatusToName(int iValue)
        {
            string strName = "";

            // Shares the Status7 zero text. Nonzero values read AccountStatus/Status10.
            if (iValue == 0)
            {
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status7").Trim();
            }
            else
            {
                strName = m_clsIniFile.ReadFile("AccountStatus", "Status10").Trim();
            }
            return strName;
        }

		/// <summary>
        /// 账户类型中文描述
		/// </summary>
		/// <param name="iValue"></param>
		/// <returns></returns>
		static public string UserFlagToName(int iValue)
		{
			string strName = "";

			// The only helper that reads the UserKind section instead of AccountStatus: zero reads
			// UserKind/Status1 and nonzero reads UserKind/Status2.
			if (iValue == 0)
			{
                strName = m_clsIniFile.ReadFile("UserKind", "Status1").Trim();
			}
			else
			{
                strName = m_clsIniFile.ReadFile("UserKind", "Status2").Trim();
			}
			return strName;
		}
        /// <summary>
        /// 账户插入操作
        /// </summary>
        /// <param name="clsAccount">账户实体类</param>
        static public void Insert(AccountEntity clsAccount)
        {
            // Writes a new Account row from every field of the entity, including Id, which it
            // takes from the entity as-is. It then adds creation and update times taken from the
            // clock at the moment of the call.
            string strCurrentDate;
            string[] sField;
            string[] sValue;

            // Formatted with a 24-hour clock, so a call at 3:05:09 in the afternoon yields the
            // time part "15:05:09". The same string fills both AC_CreateDate and AC_UpdateDate, so
            // a fresh row has the two values equal.
            DateTime dtNow = DateTime.Now;
            strCurrentDate = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

            // Column order here must match the value order below, slot for slot. There are 53
            // entries: 51 entity columns from AC_Id through AC_MeterSn, then AC_CreateDate and
            // AC_UpdateDate. Adding a column means inserting a name here and a value at the same
            // index below.
            sField = new string[]{"AC_Id",
                                   "AC_UserId" ,
                                   "AC_PriceId" ,
                                   "AC_MeterNo" ,
                                   "AC_SavingNo" ,
                                   "AC_UpdateNo" ,
                                   "AC_MotStatus" ,
                                   "AC_OverFlat" ,
                                   "AC_Electric" ,
                                   "AC_UserFlag" ,
                                   "AC_ChargeAmount" ,
                                   "AC_TotalAmount" ,
                                   "AC_LeaveAmount" ,
                                   "AC_OverflatAmount" ,
                                   "AC_TotalUserTon" ,
                                   "AC_MeterCode" ,
                                   "AC_StallStatus" ,
                                   "AC_MagneticStatus" ,
                                   "AC_MagneticCount" ,
                                   "AC_LowTensionCount" ,
                                   "AC_DecimalBit" ,
                                   "AC_BrushFlag" ,
                                   "AC_CardLeave" ,
                                   "AC_OpenDate" ,
                                   "AC_BeginDate" ,
                                   "AC_EndDate" ,
                                   "AC_BrushDate" ,
                                   "AC_LastSaveDate" ,
                                   "AC_LastSaveAmount" ,
                                   "AC_UserAmount" ,
                                   "AC_UserAmount1" ,
                                   "AC_UserAmount2" ,
                                   "AC_UserAmount3" ,
                                   "AC_UserAmount4" ,
                                   "AC_UserAmount5" ,
                                   "AC_UserAmount6" ,
                                   "AC_UserAmount7" ,
                                   "AC_UserAmount8" ,
                                   "AC_UserAmount9" ,
                                   "AC_UserAmount10" ,
                                   "AC_UserAmount11" ,
                                   "AC_UserAmount12" ,
                                   "AC_DeviceNo" ,
                                    "AC_DeviceAddress" ,
                                    "AC_MachineId" ,
                                    "AC_OtherFlag" ,
                                    "AC_EleLevel" ,
                                    "AC_SetFlag" ,
                                    "AC_Enabled" ,
                                    "AC_StartCode" ,
                                    "AC_MeterSn" ,
                                    "AC_CreateDate" ,
                                    "AC_UpdateDate"};

            // The 53 values in the same order as the names above. DateTime properties go through
            // ToDbDateTime and the rest through ToDbString. The last two pass the formatted time
            // string to ToDbDateTime instead of a DateTime.
            sValue = new string[] {m_clsDbOperate.ToDbString(clsAccount.Id),
                                   m_clsDbOperate.ToDbString(clsAccount.UserId),
                                   m_clsDbOperate.ToDbString(clsAccount.PriceId),
                                   m_clsDbOperate.ToDbString(clsAccount.MeterNo),
                                   m_clsDbOperate.ToDbString(clsAccount.SavingNo),
                                   m_clsDbOperate.ToDbString(clsAccount.UpdateNo),
                                   m_clsDbOperate.ToDbString(clsAccount.MotStatus),
                                   m_clsDbOperate.ToDbString(clsAccount.OverFlat),
                                   m_clsDbOperate.ToDbString(clsAccount.Electric),
                                   m_clsDbOperate.ToDbString(clsAccount.UserFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.ChargeAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.TotalAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.LeaveAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.OverflatAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.TotalUserTon),
                                   m_clsDbOperate.ToDbString(clsAccount.MeterCode),
                                   m_clsDbOperate.ToDbString(clsAccount.StallStatus),
                                   m_clsDbOperate.ToDbString(clsAccount.MagneticStatus),
                                   m_clsDbOperate.ToDbString(clsAccount.MagneticCount),
                                   m_clsDbOperate.ToDbString(clsAccount.LowTensionCount),
                                   m_clsDbOperate.ToDbString(clsAccount.DecimalBit),
                                   m_clsDbOperate.ToDbString(clsAccount.BrushFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.CardLeave),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.OpenDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.BeginDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.EndDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.BrushDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.LastSaveDate),
                                   m_clsDbOperate.ToDbString(clsAccount.LastSaveAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount1),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount2),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount3),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount4),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount5),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount6),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount7),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount8),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount9),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount10),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount11),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount12),
                                   m_clsDbOperate.ToDbString(clsAccount.DeviceNo),
                                   m_clsDbOperate.ToDbString(clsAccount.DeviceAddress),
                                   m_clsDbOperate.ToDbString(clsAccount.MachineId),
                                   m_clsDbOperate.ToDbString(clsAccount.OtherFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.EleLevel),
                                   m_clsDbOperate.ToDbString(clsAccount.SetFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.Enabled),
                                   m_clsDbOperate.ToDbString(clsAccount.StartCode),
                                   m_clsDbOperate.ToDbString(clsAccount.MeterSn),
                                   m_clsDbOperate.ToDbDateTime(strCurrentDate),
                                   m_clsDbOperate.ToDbDateTime(strCurrentDate)};

            // The table name is given as the literal "Account", which equals TABLE_NAME.
            m_clsDbOperate.InsertRecord("Account", sField, sValue);

        }
        /// <summary>
        /// 账户更新操作
        /// </summary>
        /// <param name="clsAccount">账户实体类</param>
        static public void Update(AccountEntity clsAccount)
        {
            // Rewrites every column of the row whose AC_Id equals the entity's Id and stamps
            // AC_UpdateDate with the current time. AC_Id and AC_CreateDate are not in the column
            // list, so this call leaves both unchanged.
            string strCurrentDate;
            string[] sField;
            string[] sValue;

            string[] strKeyName;
            string[] strKeyChar;
            string[] strKeyValue;
            string[] strOrderField;

            DateTime dtNow = DateTime.Now;
            strCurrentDate = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

            // 51 column names: the 50 entity columns after AC_Id, in the same order Insert uses,
            // followed by AC_UpdateDate. They must stay aligned index for index with the values
            // below.
            sField = new string[]{
                                    "AC_UserId" ,
                                "AC_PriceId" ,
                                    "AC_MeterNo" ,
                                "AC_SavingNo" ,
                                    "AC_UpdateNo" ,
                                "AC_MotStatus" ,
                                   "AC_OverFlat" ,
                                    "AC_Electric" ,
                                "AC_UserFlag" ,
                                   "AC_ChargeAmount" ,
                                    "AC_TotalAmount" ,
                                "AC_LeaveAmount" ,
                                   "AC_OverflatAmount" ,
                                    "AC_TotalUserTon" ,
                                "AC_MeterCode" ,
                                   "AC_StallStatus" ,
                                    "AC_MagneticStatus" ,
                                "AC_MagneticCount" ,
                                   "AC_LowTensionCount" ,
                                    "AC_DecimalBit" ,
                                "AC_BrushFlag" ,
                                   "AC_CardLeave" ,
                                    "AC_OpenDate" ,
                                "AC_BeginDate" ,
                                   "AC_EndDate" ,
                                    "AC_BrushDate" ,
                                "AC_LastSaveDate" ,
                                   "AC_LastSaveAmount" ,
                                    "AC_UserAmount" ,
                                "AC_UserAmount1" ,
                                   "AC_UserAmount2" ,
                                    "AC_UserAmount3" ,
                                "AC_UserAmount4" ,
                                   "AC_UserAmount5" ,
                                    "AC_UserAmount6" ,
                                "AC_UserAmount7" ,
                                   "AC_UserAmount8" ,
                                    "AC_UserAmount9" ,
                                "AC_UserAmount10" ,
                                   "AC_UserAmount11" ,
                                    "AC_UserAmount12" ,
                                "AC_DeviceNo" ,
                                    "AC_DeviceAddress" ,
                                    "AC_MachineId" ,
                                    "AC_OtherFlag" ,
                                    "AC_EleLevel" ,
                                    "AC_SetFlag" ,
                                    "AC_Enabled" ,
                                    "AC_StartCode" ,
                                    "AC_MeterSn" ,
                                    "AC_UpdateDate"};

            // Values in the same order as the names above. The final slot is the formatted current
            // time for AC_UpdateDate.
            sValue = new string[] { 
                                   m_clsDbOperate.ToDbString(clsAccount.UserId),
                                   m_clsDbOperate.ToDbString(clsAccount.PriceId),
                                   m_clsDbOperate.ToDbString(clsAccount.MeterNo),
                                   m_clsDbOperate.ToDbString(clsAccount.SavingNo),
                                   m_clsDbOperate.ToDbString(clsAccount.UpdateNo),
                                   m_clsDbOperate.ToDbString(clsAccount.MotStatus),
                                   m_clsDbOperate.ToDbString(clsAccount.OverFlat),
                                   m_clsDbOperate.ToDbString(clsAccount.Electric),
                                   m_clsDbOperate.ToDbString(clsAccount.UserFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.ChargeAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.TotalAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.LeaveAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.OverflatAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.TotalUserTon),
                                   m_clsDbOperate.ToDbString(clsAccount.MeterCode),
                                   m_clsDbOperate.ToDbString(clsAccount.StallStatus),
                                   m_clsDbOperate.ToDbString(clsAccount.MagneticStatus),
                                   m_clsDbOperate.ToDbString(clsAccount.MagneticCount),
                                   m_clsDbOperate.ToDbString(clsAccount.LowTensionCount),
                                   m_clsDbOperate.ToDbString(clsAccount.DecimalBit),
                                    m_clsDbOperate.ToDbString(clsAccount.BrushFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.CardLeave),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.OpenDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.BeginDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.EndDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.BrushDate),
                                   m_clsDbOperate.ToDbDateTime(clsAccount.LastSaveDate),
                                   m_clsDbOperate.ToDbString(clsAccount.LastSaveAmount),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount),
                                    m_clsDbOperate.ToDbString(clsAccount.UserAmount1),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount2),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount3),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount4),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount5),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount6),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount7),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount8),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount9),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount10),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount11),
                                   m_clsDbOperate.ToDbString(clsAccount.UserAmount12),
                                    m_clsDbOperate.ToDbString(clsAccount.DeviceNo),
                                   m_clsDbOperate.ToDbString(clsAccount.DeviceAddress),
                                   m_clsDbOperate.ToDbString(clsAccount.MachineId),
                                   m_clsDbOperate.ToDbString(clsAccount.OtherFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.EleLevel),
                                   m_clsDbOperate.ToDbString(clsAccount.SetFlag),
                                   m_clsDbOperate.ToDbString(clsAccount.Enabled),
                                   m_clsDbOperate.ToDbString(clsAccount.StartCode),
                                   m_clsDbOperate.ToDbString(clsAccount.MeterSn),
                                    m_clsDbOperate.ToDbDateTime(strCurrentDate)};

            // Three parallel single-entry arrays that together describe the row condition AC_Id =
            // Id. The key value is produced with Id.ToString() and does not go through ToDbString
            // like the column values do.
            strKeyName = new string[] { "AC_Id"};
            strKeyChar = new string[] { "=" };
            strKeyValue = new string[] { clsAccount.Id.ToString() };
            // The order-field argument is passed as an array holding one empty string.
            strOrderField = new string[]{""};

            // Uses the literal table name "Account", the same value as TABLE_NAME.
            m_clsDbOperate.UpdateRecord("Account", sField, sValue, strKeyName, strKeyChar,
                strKeyValue, strOrderField);

        }
	}
}
