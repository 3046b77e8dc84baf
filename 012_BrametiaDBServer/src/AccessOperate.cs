/*
 * Supplies the Access dialect for DbOperate: a full backup copies the database file, strings
 * become quoted literals, and dates are wrapped in # signs.
 */
using System;
using Brametia.Files;

namespace Brametia.DBServer
{
	/// <summary>
	/// 这是一个数据库操作类，它实现了使用SQL的数据库操作对象，可以操作Access数据库
	/// </summary>
	public sealed class AccessOperate : DbOperate
	{
		public override void BackupByDiff(string sDataBaseName, string sDataBackupName)
		{
		}

		public override void BackupByFull(string sDataBaseName, string sDataBackupName)
		{
			// 复制Access盘文件备份数据
			FileOperate.CopyFile(sDataBaseName, sDataBackupName);
		}

		public override string ToDbString(object Value)
		{
			// Doubling each single quote keeps the value inside one literal, e.g. it's becomes
			// 'it''s'.
			return "'" + Value.ToString().Trim().Replace("'", "''") + "'";
		}

		public override string ToDbDateTime(object Value)
		{
			return "#" + DateTime.Parse(Value.ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss") + "#";
		}
	}
}
