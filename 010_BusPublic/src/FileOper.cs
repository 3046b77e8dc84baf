/*
 * Holds the relative paths of the system's INI files and its registry key name, which the static
 * constructor sets once and which are then exposed read-only. SetDefaultInfo joins the application
 * directory with the parameter file path and writes default database, operator and invoice entries
 * into that file.
 */
using Brametia.Files;

namespace Bus.Public
{
	public sealed class FileOper
	{
		/// <summary>
		/// 系统的资源文件名
		/// </summary>
		private static string m_sResFileName;
		/// <summary>
		/// The static constructor runs before the first access, so these getters never return an
		/// unset value.
		/// </summary>
		public static string ResFileName{get{return m_sResFileName;}}
		/// <summary>
		/// 系统的参数文件名
		/// </summary>
		private static string m_sSysFileName;
		public static string SysFileName{get{return m_sSysFileName;}}
		/// <summary>
		/// 系统的注册表名称
		/// </summary>
		private static string m_sRegKeyName;
		public static string RegKeyName{get{return m_sRegKeyName;}}
		/// <summary>
		/// 系统随机查询资源文件名
		/// </summary>
		private static string m_sRandomFileName;
		public static string RandomFileName{get{return m_sRandomFileName;}}
		/// <summary>
		/// 构造函数
		/// </summary>
		static FileOper()
		{
			//系统的资源文件名
			m_sResFileName="Ini\\ResFile.ini";
			//系统的参数文件名
			m_sSysFileName="Ini\\SysFile.ini";
			//系统随机查询资源文件名
			m_sRandomFileName="Ini\\RandomFile.ini";
			//系统的注册表名
			m_sRegKeyName="SOFTWARE\\CCMS";
		}

		/// <summary>
		/// 设置并写入系统的一些默认值
		/// </summary>
		public static void SetDefaultInfo()
		{
			// SysFileName is appended directly, and no separator is added here.
			IniFile oIni=new IniFile(FileOperate.GetApplicationDir()+FileOper.SysFileName);
			//设置系统的默认数据库
			oIni.WirteFile("DatabaseInfo","Server","(local)");
			// Every value is written as a string, including the port number and the true/false
			// flags.
			oIni.WirteFile("DatabaseInfo","Port","1433");
			oIni.WirteFile("DatabaseInfo","Database","CCMS_DB");
			oIni.WirteFile("DatabaseInfo","User","sa");
			oIni.WirteFile("DatabaseInfo","Password","");
			oIni.WirteFile("DatabaseInfo","Integrated","true");
			oIni.WirteFile("DatabaseInfo","IsServer","true");
			// This stores the application directory as it is at the time of the call.
			oIni.WirteFile("DatabaseInfo","DatabasePath",FileOperate.GetApplicationDir());

			//设置系统的默认操作员
			oIni.WirteFile("OperatorInfo","LastName","admin");

			//设置系统的默认发票号
			oIni.WirteFile("Invoice","InvoiceNo","00000000");
			// Both invoice values are written as zero-filled strings, 8 and 12 characters long.
			oIni.WirteFile("Invoice","InvoiceCode","000000000000");
		}
	}
}
