/*
 * Holds one set of SQL Server connection settings in static fields, shared by the whole process,
 * and uses them to create, fill and upgrade the application database. Server must be assigned
 * before any method runs, because every method works through m_clsDbServer. CreateDatabase stores
 * its trimmed arguments in the static fields and connects to master. It then creates the database,
 * reconnects to the new database and runs the schema script in a transaction. UpdateDatabase and
 * UpgradeDatabase expect Server to be connected to the application database already. Each one does
 * its work inside a single transaction on that connection and returns false after rolling back.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using Brametia.Files;
using Brametia.DBServer;

namespace Bus.Public
{
	/// <summary>
	/// 数据库操作类
	/// </summary>
	public sealed class DBOper
	{
		/// <summary>
		/// Primary connection object; the transaction is placed in its Transaction property, so
		/// callers outside this class can see it.
		/// </summary>
		private static DbServer m_clsDbServer;                  //数据库
		private static DbServer m_clsDbServerOther;             //数据库
		private static bool m_bIntegrated;						//是否集成登录
		private static bool m_bIsServer;                        //是否远程登录
		private static string m_sServerName;					//服务器名
		private static string m_sServerPort;					//服务器端口
		private static string m_sUserName;						//用户名
		private static string m_sUserPsw;						//用户密码
		private static string m_sDatabaseName;					//数据库名
		/// <summary>
		/// Built by CreateDatabase by plain concatenation, so the path must end with a separator:
		/// path "D:\Data\" and name "Bus" give "D:\Data\Bus_Full.bak".
		/// </summary>
		private static string m_sFullBackupName;                //备份文件名
		/// <summary>
		/// Built the same way as the full backup name, with the suffix "_Diff.bak"; nothing in this
		/// class reads it.
		/// </summary>
		private static string m_sDiffBackupName;                //增量备份文件名

		/// <summary>
		/// Must be set to a constructed DbServer before CreateDatabase, UpdateDatabase or
		/// UpgradeDatabase is called, otherwise their first use of m_clsDbServer throws
		/// NullReferenceException.
		/// </summary>
		public static Brametia.DBServer.DbServer Server
		{
			get
			{
				return m_clsDbServer;
			}
			set
			{
				m_clsDbServer=value;
			}
		}

		public static Brametia.DBServer.DbServer ServerOther
		{
			get
			{
				return m_clsDbServerOther;
			}
			set
			{
				m_clsDbServerOther=value;
			}
		}

		/// <summary>
		/// Passed to every ConnectDataBase call made by CreateDatabase; CreateDatabase overwrites
		/// it from its bIntegrated argument.
		/// </summary>
		public static bool Integrated
		{
			get
			{
				return m_bIntegrated;
			}
			set
			{
				m_bIntegrated=value;
			}
		}

		/// <summary>
		/// CreateDatabase sets this from bIsServer, passes it to ConnectDataBase and reads it at
		/// the end to decide whether to take a full backup.
		/// </summary>
		public static bool IsServer
		{
			get
			{
				return m_bIsServer;
			}
			set
			{
				m_bIsServer=value;
			}
		}

		public static string ServerName
		{
			get
			{
				return m_sServerName;
			}
			set
			{
				m_sServerName=value;
			}
		}

		public static string ServerPort
		{
			get
			{
				return m_sServerPort;
			}
			set
			{
				m_sServerPort=value;
			}
		}

		public static string UserName
		{
			get
			{
				return m_sUserName;
			}
			set
			{
				m_sUserName=value;
			}
		}

		public static string UserPsw
		{
			get
			{
				return m_sUserPsw;
			}
			set
			{
				m_sUserPsw=value;
			}
		}

		/// <summary>
		/// Holds the trimmed name from CreateDatabase; that method reads it back through this
		/// property when it starts the full backup.
		/// </summary>
		public static string DatabaseName
		{
			get
			{
				return m_sDatabaseName;
			}
			set
			{
				m_sDatabaseName=value;
			}
		}

		/// <summary>
		/// Read by CreateDatabase as the target file for the full backup taken when IsServer is
		/// true.
		/// </summary>
		public static string FullBackupName
		{
			get
			{
				return m_sFullBackupName;
			}
			set
			{
				m_sFullBackupName=value;
			}
		}

		public static string DiffBackupName
		{
			get
			{
				return m_sDiffBackupName;
			}
			set
			{
				m_sDiffBackupName=value;
			}
		}

		/// <summary>
		/// SQL字符串常量转义
		/// </summary>
		private static string ToSqlText(string sValue)
		{
			// Doubles each single quote so the value can sit inside a '...' SQL literal: O'Neil
			// becomes O''Neil. Null gives an empty string rather than an exception.
			return sValue==null ? "" : sValue.Replace("'","''");
		}

		/// <summary>
		/// SQL标识符转义
		/// </summary>
		private static string ToSqlName(string sValue)
		{
			// Doubles each closing bracket so the value can sit inside a [...] identifier: a]b
			// becomes a]]b, which SQL Server reads back as the name a]b. Null gives an empty
			// string.
			return sValue==null ? "" : sValue.Replace("]","]]");
		}
	
		
		/// <summary>
		/// 创建数据库
		/// </summary>
		/// <param name="sServer">服务器名</param>
		/// <param name="sPort">端口</param>
		/// <param name="sDatabase">数据库名</param>
		/// <param name="sUser">用户名</param>
		/// <param name="sPassword">密码</param>
		/// <param name="bIntegrated">是否集成登录</param>
		/// <param name="bIsServer">是否远程</param>
		/// <param name="sDatabasePath">数据库路径</param>
		/// <returns>成功返回true,失败返回false</returns>
		public static bool CreateDatabase(string sServer,string sPort,string sDatabase,
										string sUser,string sPassword,
										bool bIntegrated,bool bIsServer,string sDatabasePath)
		{
			// Built from the current server object; this method uses it only for the optional full
			// backup at the end.
			DbOperate clsDbCommon=ServerFactory.CreateB(m_clsDbServer);
			// The resource INI file supplies the text of the overwrite prompt shown below.
			IniFile iniSet=new IniFile(FileOperate.GetApplicationDir().Trim()+FileOper.ResFileName.Trim());

			// Trim is called on every string argument, so none of them may be null. The trimmed
			// values stay in the static fields for later callers and for the backup step.
			DBOper.m_sServerName=sServer.Trim();
			DBOper.m_sDatabaseName=sDatabase.Trim();
			DBOper.m_sServerPort =sPort.Trim();
			DBOper.m_sUserName=sUser.Trim();
			DBOper.m_sUserPsw=sPassword.Trim();
			DBOper.m_bIntegrated=bIntegrated;
			DBOper.m_bIsServer=bIsServer;
			// Example: sDatabasePath "D:\Data\" and sDatabase " Bus " give "D:\Data\Bus_Full.bak",
			// because the name was trimmed on the line above.
			DBOper.m_sFullBackupName = sDatabasePath.Trim()+m_sDatabaseName+"_Full.bak";
			DBOper.m_sDiffBackupName = sDatabasePath.Trim()+m_sDatabaseName+"_Diff.bak";;

			// Connects to master because the target database may not exist yet; the existence
			// check and CREATE DATABASE must run outside it.
			m_clsDbServer.ConnectDataBase(m_sServerName,m_sServerPort,"master",m_sUserName,m_sUserPsw,m_bIntegrated,m_bIsServer);

			string sCommand;
			
			// The name is escaped as a literal, so a quote in the database name does not end the
			// string early.
			sCommand="select * from sysdatabases where name = '"+ToSqlText(m_sDatabaseName.Trim())+"'";
			using(DbDataReader clsReader=m_clsDbServer.ExecuteQueryCmd(sCommand))
			{
				// Any row means a database of that name already exists, so the user must agree
				// before it is replaced.
				if(clsReader.Read())
				{
					//数据库服务器{0}上已存在{1}数据库，是否覆盖原有数据库？
					if(MessageBox.Show(iniSet.ReadFile("frmDatabaseSet","Message16"),"", 
						MessageBoxButtons.YesNo,MessageBoxIcon.Question)!=DialogResult.Yes)
					{
						// Answering No returns before anything is changed on the server; the
						// connection is left pointing at master.
						return false;
					}
					// sp_detach_db removes the database from the server so its name can be created
					// again; IF EXISTS repeats the check in case it vanished after the query
					// above. The 'true' argument is @skipchecks, which skips the statistics update
					// before the detach.
					sCommand = "IF EXISTS (SELECT name FROM master.dbo.sysdatabases WHERE name =N'"+ToSqlText(m_sDatabaseName.Trim())+"') EXEC sp_detach_db '";
					sCommand = sCommand + ToSqlText(m_sDatabaseName.Trim())+"', 'true'";

					m_clsDbServer.ExecuteNoQueryCmd(sCommand);
				}
			}

			//创建数据库
			sCommand="CREATE DATABASE ["+ToSqlName(m_sDatabaseName)+"]  ON (NAME = N'"+ToSqlText(m_sDatabaseName)+"_Data', " +
				"FILENAME = N'"+ToSqlText(sDatabasePath)+ToSqlText(m_sDatabaseName)+"_Data.MDF'";
			// Data file starts at 10 MB and the log at 5 MB, each growing by 10%. With path
			// "D:\Data\" and name "Bus", the files are D:\Data\Bus_Data.MDF and
			// D:\Data\Bus_Log.LDF; the bracketed name uses ToSqlName and the file names use
			// ToSqlText.
			sCommand=sCommand+", SIZE = 10, FILEGROWTH = 10%) LOG ON (NAME = N'"+ToSqlText(m_sDatabaseName)+"_Log', " +
				"FILENAME = N'"+ToSqlText(sDatabasePath)+ToSqlText(m_sDatabaseName)+"_Log.LDF'";
			// Chinese_PRC_CI_AS makes text comparison case-insensitive and accent-sensitive for
			// every table the script creates, unless a column sets its own collation.
			sCommand=sCommand+", SIZE = 5, FILEGROWTH = 10%) COLLATE Chinese_PRC_CI_AS";

			// Not inside the try block, so a failed CREATE DATABASE raises an exception to the
			// caller instead of returning false.
			m_clsDbServer.ExecuteNoQueryCmd(sCommand);

			// The connection to master is closed before the new one is opened, and the thread
			// blocks for 5000 ms between the two.
			m_clsDbServer.DisconnectDataBase();
			System.Threading.Thread.Sleep(5000);
			// Reconnecting to the new database is what makes the schema script below run inside it
			// and not inside master.
			m_clsDbServer.ConnectDataBase(m_sServerName,m_sServerPort,m_sDatabaseName,m_sUserName,m_sUserPsw,m_bIntegrated,m_bIsServer);

			// The whole script file, Database\CCMS_DB.sql under the application directory, is sent
			// as one command.
			sCommand=FileOperate.ReadFile(FileOperate.GetApplicationDir().Trim()+"Database\\CCMS_DB.sql");
			try
			{
				// Storing the transaction on the server object ties the script to it; if any part
				// fails, no part of the script stays applied.
				m_clsDbServer.Transaction = m_clsDbServer.Conection.BeginTransaction();
				m_clsDbServer.ExecuteNoQueryCmd(sCommand);
				m_clsDbServer.Transaction.Commit();
			}
			catch
			{
				// Rollback undoes only the script; the database made by CREATE DATABASE remains on
				// the server.
				m_clsDbServer.Transaction.Rollback();
				return false;
			}
			
			// Reads the flag stored from bIsServer above; when false, the method returns true
			// without a backup.
			if(IsServer)
			{
				// Uses the names set earlier in this method, so it backs up the database that was
				// just created.
				clsDbCommon.BackupByFull(DBOper.DatabaseName,DBOper.FullBackupName);
			}
			return true;
		
		}


		/// <summary>
		/// 更新数据库
		/// </summary>
		/// <returns>成功返回true,失败返回false</returns>
		public static bool UpdateDatabase()
		{
			// Expects Server to be connected to the application database already; this method
			// opens no connection of its own.
			DbOperate clsDbCommon=ServerFactory.CreateB(m_clsDbServer);
			// Names come from the resource INI file, so the lookup tables end up holding the same
			// display text as that file.
			IniFile iniSet=new IniFile(FileOperate.GetApplicationDir().Trim()+FileOper.ResFileName.Trim());

			try
			{
				// Every UpdateRecord call below runs in this one transaction. One failure rolls
				// back all the renames, not only the row that failed.
				DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();

				//抄表明细类型
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind1").Trim()),"DK_ID","=","1");
				// Each call writes the INI value of key KindN in section DetailKind to the row
				// whose DK_ID is N; for example, Kind3 goes to DK_ID 3. The ID list jumps from 26
				// to 39 and skips 42 and 44, so those rows keep their current names.
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind2").Trim()),"DK_ID","=","2");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind3").Trim()),"DK_ID","=","3");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind4").Trim()),"DK_ID","=","4");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind5").Trim()),"DK_ID","=","5");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind6").Trim()),"DK_ID","=","6");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind7").Trim()),"DK_ID","=","7");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind8").Trim()),"DK_ID","=","8");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind9").Trim()),"DK_ID","=","9");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind10").Trim()),"DK_ID","=","10");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind11").Trim()),"DK_ID","=","11");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind12").Trim()),"DK_ID","=","12");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind13").Trim()),"DK_ID","=","13");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind14").Trim()),"DK_ID","=","14");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind15").Trim()),"DK_ID","=","15");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind16").Trim()),"DK_ID","=","16");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind17").Trim()),"DK_ID","=","17");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind18").Trim()),"DK_ID","=","18");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind19").Trim()),"DK_ID","=","19");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind20").Trim()),"DK_ID","=","20");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind21").Trim()),"DK_ID","=","21");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind22").Trim()),"DK_ID","=","22");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind23").Trim()),"DK_ID","=","23");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind24").Trim()),"DK_ID","=","24");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind25").Trim()),"DK_ID","=","25");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind26").Trim()),"DK_ID","=","26");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind39").Trim()),"DK_ID","=","39");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind40").Trim()),"DK_ID","=","40");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind41").Trim()),"DK_ID","=","41");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind43").Trim()),"DK_ID","=","43");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind45").Trim()),"DK_ID","=","45");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind46").Trim()),"DK_ID","=","46");
				clsDbCommon.UpdateRecord("DetailKind","DK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("DetailKind","Kind47").Trim()),"DK_ID","=","47");


				//抄表器类型
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind1").Trim()),"MK_ID","=","1");
				// Same pattern for MeterKind: key KindN goes to MK_ID N, for IDs 1 to 59 and 61 to
				// 74. MK_ID 60 is not updated.
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind2").Trim()),"MK_ID","=","2");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind3").Trim()),"MK_ID","=","3");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind4").Trim()),"MK_ID","=","4");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind5").Trim()),"MK_ID","=","5");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind6").Trim()),"MK_ID","=","6");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind7").Trim()),"MK_ID","=","7");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind8").Trim()),"MK_ID","=","8");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind9").Trim()),"MK_ID","=","9");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind10").Trim()),"MK_ID","=","10");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind11").Trim()),"MK_ID","=","11");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind12").Trim()),"MK_ID","=","12");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind13").Trim()),"MK_ID","=","13");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind14").Trim()),"MK_ID","=","14");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind15").Trim()),"MK_ID","=","15");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind16").Trim()),"MK_ID","=","16");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind17").Trim()),"MK_ID","=","17");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind18").Trim()),"MK_ID","=","18");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind19").Trim()),"MK_ID","=","19");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind20").Trim()),"MK_ID","=","20");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind21").Trim()),"MK_ID","=","21");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind22").Trim()),"MK_ID","=","22");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind23").Trim()),"MK_ID","=","23");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind24").Trim()),"MK_ID","=","24");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind25").Trim()),"MK_ID","=","25");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind26").Trim()),"MK_ID","=","26");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind27").Trim()),"MK_ID","=","27");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind28").Trim()),"MK_ID","=","28");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind29").Trim()),"MK_ID","=","29");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind30").Trim()),"MK_ID","=","30");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind31").Trim()),"MK_ID","=","31");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind32").Trim()),"MK_ID","=","32");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind33").Trim()),"MK_ID","=","33");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind34").Trim()),"MK_ID","=","34");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind35").Trim()),"MK_ID","=","35");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind36").Trim()),"MK_ID","=","36");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind37").Trim()),"MK_ID","=","37");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind38").Trim()),"MK_ID","=","38");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind39").Trim()),"MK_ID","=","39");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind40").Trim()),"MK_ID","=","40");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind41").Trim()),"MK_ID","=","41");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind42").Trim()),"MK_ID","=","42");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind43").Trim()),"MK_ID","=","43");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind44").Trim()),"MK_ID","=","44");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind45").Trim()),"MK_ID","=","45");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind46").Trim()),"MK_ID","=","46");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind47").Trim()),"MK_ID","=","47");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind48").Trim()),"MK_ID","=","48");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind49").Trim()),"MK_ID","=","49");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind50").Trim()),"MK_ID","=","50");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind51").Trim()),"MK_ID","=","51");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind52").Trim()),"MK_ID","=","52");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind53").Trim()),"MK_ID","=","53");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind54").Trim()),"MK_ID","=","54");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind55").Trim()),"MK_ID","=","55");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind56").Trim()),"MK_ID","=","56");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind57").Trim()),"MK_ID","=","57");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind58").Trim()),"MK_ID","=","58");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind59").Trim()),"MK_ID","=","59");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind61").Trim()),"MK_ID","=","61");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind62").Trim()),"MK_ID","=","62");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind63").Trim()),"MK_ID","=","63");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind64").Trim()),"MK_ID","=","64");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind65").Trim()),"MK_ID","=","65");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind66").Trim()),"MK_ID","=","66");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind67").Trim()),"MK_ID","=","67");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind68").Trim()),"MK_ID","=","68");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind69").Trim()),"MK_ID","=","69");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind70").Trim()),"MK_ID","=","70");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind71").Trim()),"MK_ID","=","71");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind72").Trim()),"MK_ID","=","72");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind73").Trim()),"MK_ID","=","73");
				clsDbCommon.UpdateRecord("MeterKind","MK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("MeterKind","Kind74").Trim()),"MK_ID","=","74");

				//用户类型
				clsDbCommon.UpdateRecord("UserKind","UK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("UserKind","Status1").Trim()),"UK_ID","=","1");
				// UserKind uses keys Status1 to Status5, not KindN; StatusN goes to UK_ID N.
				clsDbCommon.UpdateRecord("UserKind","UK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("UserKind","Status2").Trim()),"UK_ID","=","2");
				clsDbCommon.UpdateRecord("UserKind","UK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("UserKind","Status3").Trim()),"UK_ID","=","3");
				clsDbCommon.UpdateRecord("UserKind","UK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("UserKind","Status4").Trim()),"UK_ID","=","4");
				clsDbCommon.UpdateRecord("UserKind","UK_Name",clsDbCommon.ToDbString(iniSet.ReadFile("UserKind","Status5").Trim()),"UK_ID","=","5");

				// Commits only after all the DetailKind, MeterKind and UserKind updates have run.
				DBOper.Server.Transaction.Commit();
			}
			catch
			{
				// Any exception from the INI reads or the updates ends here. The caller gets false
				// and no names are changed.
				DBOper.Server.Transaction.Rollback();
				return false;
			}

			return true;
		}

        /// <summary>
        /// Picks an upgrade path by server type: SqlType runs an upgrade script, while any other
        /// type only stamps a version row in SysKind. Both expect Server to be connected to the
        /// application database.
        /// </summary>
        public static bool UpgradeDatabase(DbServerType ServerType)
        {
            string sCommand="";

            if(ServerType==DbServerType.SqlType)
            {
                ServerFactory.CreateB(m_clsDbServer);
                // Opens the system INI file (SysFileName), not the resource file, because the
                // version number is recorded there.
                IniFile iniSet=new IniFile(FileOperate.GetApplicationDir().Trim()+FileOper.SysFileName.Trim());
                string sSql;
                // Database\CCMS_Upgrade.sql under the application directory is read whole and run
                // as one command.
                sSql=FileOperate.ReadFile(FileOperate.GetApplicationDir().Trim()+"Database\\CCMS_Upgrade.sql");
                try
                { 
                    // The script runs under one transaction, so a failing statement leaves the
                    // database as it was before the upgrade.
                    DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();
                    DBOper.Server.ExecuteNoQueryCmd(sSql);
                    DBOper.Server.Transaction.Commit();
                    // The version is written to the INI only after the commit, so a script that
                    // fails leaves the recorded version unchanged.
                    iniSet.WirteFile("SystemInfo","VerInfo","V1.01");
                }
                catch
                {
                    DBOper.Server.Transaction.Rollback();
                    return false;
                }
                return true;
            }
            else
            {
                string sVer;
                sVer="";
                try
                {
                    DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();

                    //是否存在现有版本信息
                    sCommand="select * from SysKind where SK_Id = 9000";
                    // SysKind row 9000 holds the database version text; if it is missing, it is
                    // inserted before the update below.
                    using (DbDataReader RecordReader=DBOper.Server.ExecuteQueryCmd(sCommand))
                    {
                        if(!RecordReader.Read())
                        {
                            // The insert uses the same text as the later update, so a new row and
                            // an existing row end with the same value.
                            sCommand="Insert Into SysKind (SK_Id,SK_Name) Values (9000, 'V3.43')";
                            DBOper.Server.ExecuteNoQueryCmd(sCommand);
                        }
                    }

                    sCommand="select * from SysKind where SK_Id = 9000";
                    // Reads the row again after the possible insert; when this runs, row 9000
                    // exists either way.
                    using (DbDataReader RecordReader=DBOper.Server.ExecuteQueryCmd(sCommand))
                    {
                        if(RecordReader.Read())
                        {
                            sVer=RecordReader["SK_Name"].ToString().Trim();
                        }
                    }

                    // Whatever version was stored before, row 9000 holds 'V3.43' once this
                    // commits.
                    sCommand="Update SysKind Set SK_Name = 'V3.43' where SK_Id=9000";
                    DBOper.Server.ExecuteNoQueryCmd(sCommand);

                    // The insert and the update are committed together. A failure in either one
                    // leaves SysKind as it was.
                    DBOper.Server.Transaction.Commit();
                }
                catch
                {
                    // Rolls back the insert and the update, then returns false; no version change
                    // remains in SysKind.
                    DBOper.Server.Transaction.Rollback();
                    return false;
                }
                return true;
            }
        }
	}
}
