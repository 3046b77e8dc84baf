/*
 * Supplies the SQL Server dialect for DbOperate. Backups are sent as BACKUP DATABASE statements
 * through the linked server. Values become quoted literals, with commas in non-string values
 * turned into dots first.
 */
using System;

// 引用ADO.NET命名空间
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Brametia.DBServer
{
	/// <summary>
	/// 这是一个数据库操作类，它实现了使用SQL的数据库操作对象，可以操作SQLServer数据库
	/// </summary>
	public sealed class SqlOperate : DbOperate
	{
		/// <summary>
		/// FORMAT starts a new media set at the path, overwriting existing backups there; single
		/// quotes in the path are doubled to keep it one literal.
		/// </summary>
		public override void BackupByDiff(string sDataBaseName,string sDataBackupName)
		{
			//创建SQL语句
			string sySQL =  "BACKUP DATABASE " + sDataBaseName +
				" TO DISK= '" + sDataBackupName.Replace("'", "''") +
				"' WITH FORMAT,DIFFERENTIAL ";

			// 执行SQL语句
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}

		public override void BackupByFull(string sDataBaseName,string sDataBackupName)
		{
			//创建SQL语句
			string sySQL =  "BACKUP DATABASE " + sDataBaseName +
				" TO DISK= '" + sDataBackupName.Replace("'", "''") +
				"' WITH FORMAT";

			// 执行SQL语句
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}

		public override string ToDbString(object Value)
		{
			//发送语句中的数字使用.替换,

			// 初始化数据
			string sValue = Value.ToString().Trim();
			string sCValue = "";

			//转化
			if(Value.GetType().ToString() != "System.String")
			{
				// Only non-string values with a comma change, e.g. a number formatted as 3,5
				// becomes '3.5', while the string "3,5" stays as is; each character is trimmed,
				// which also drops inner spaces.
				if(sValue.Trim().IndexOf(',') != -1)
				{
					for(int i=0;i<sValue.Trim().Length;i++)
					{
						if(sValue.Substring(i,1).Trim() == ",")
						{
							sCValue += ".";
						}
						else
						{
							sCValue += sValue.Substring(i,1).Trim();
						}
					}

					// 返回值
					Value = sCValue;
				}
			}

			return "'" + Value.ToString().Trim().Replace("'", "''") + "'";
		}

		public override string ToDbDateTime(object Value)
		{
			// Dates use plain single quotes here instead of #.
			return "'" + DateTime.Parse(Value.ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss") + "'";
		}
	}
}
