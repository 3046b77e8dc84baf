/*
 * Builds SQL text by concatenating table names, field names, condition parts and value literals,
 * and hands it to the DbServer in m_clsDbServer. Every method uses that field without a null
 * check, so the DbServer property has to be set first. Condition arrays are combined position by
 * position as condition, operator, value and relation, stopping at the shortest array. Helpers
 * that read their own results close the reader with using, while GetRecord returns readers still
 * open for the caller to dispose. Subclasses supply backups and the literal syntax for their
 * database.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Brametia.DBServer
{
    /// <summary>
    /// 这是一个数据库操作基类，它提供了数据库操作的大量基础方法，比数据库连接类更为复杂
    /// 在该类实现中，使用SQL语句而不是存储过程对数据库进行操作
    /// 该类功能完备，使用简单，是Fra.DBServer 类集的核心
    /// </summary>
    public abstract class DbOperate
	{
		//数据库连接
		protected DbServer m_clsDbServer;

		/// <summary>
		/// 提供全部和差异备份的内部抽象方法
		/// 处理SQL和Access备份的实质性不同,因此在内部使用单独的方法处理
		/// </summary>
		/// <param name="sDataBaseName">数据库名称(SQL) 或完整路径(Access)</param>
		/// <param name="sDataBackupName">备份名称(SQL)或完整路径(Access)</param>
		public abstract void BackupByDiff(string sDataBaseName,string sDataBackupName);
		/// <summary>
		/// Counterpart of BackupByDiff that writes a full backup; the parameters mean the same.
		/// </summary>
		public abstract void BackupByFull(string sDataBaseName,string sDataBackupName);
        
		/// <summary>
		/// 将一个普通对象转换成数据库识别的字符串(文本)
		/// </summary>
		/// <param name="Value">需要转换的对象</param>
		/// <returns></returns>
		public abstract string ToDbString(object Value);   
		/// <summary>
		/// Both shown subclasses parse Value's text as a date and format it as yyyy-MM-dd HH:mm:ss
		/// inside their own delimiters.
		/// </summary>
		public abstract string ToDbDateTime(object Value);

		/// <summary>
		///  获取或设置数据操作类当前所基于的数据服务器
		/// </summary>
		public DbServer DbServer
		{
			get { return m_clsDbServer;	}
			set	{ m_clsDbServer = value; }
		}

		/// <summary>
		/// 方法一：数据库操作方法，获取数据表中的唯一编号的最大值
		/// </summary>
		/// <param name="sTableName">数据表名</param>
		/// <param name="sFiled">唯一编号字段</param>
		/// <param name="iDefault">默认唯一编号最大值</param>
		/// <returns></returns>
		public long GetMaxValue(string sTableName, string sFiled, long iDefault)
		{
			//初始化
			long	iMxValue	= 0;
			// The reader is declared outside using only so the using statement can assign it; it
			// is disposed when the block ends, including on the early return.
			System.Data.Common.DbDataReader	dtrTemp = null;

			//创建SQL语句
			string	sySQL	= "select max(" + sFiled + ") as MaxValue from " + sTableName;

			// 获取数据
			using (dtrTemp = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				// 判断记录集是否为空
				if (!dtrTemp.Read())
				{
					// No row came back at all, so the default is returned.
					return iDefault;
				}

				// MAX over an empty table still yields one row holding DBNull, whose ToString is
				// empty; e.g. an empty table with iDefault 0 returns 0.
				if (dtrTemp["MaxValue"].ToString() == "")
				{
					iMxValue = iDefault;
				}
				else
				{
					// long.Parse accepts only integer text, so a stored value such as 12.5 throws
					// FormatException.
					iMxValue = long.Parse(dtrTemp["MaxValue"].ToString());
				}
			}

			//返回最大值
			return iMxValue;
		}

		/// <summary>
		/// 方法二：数据库操作方法(SQL Server版)，查找出表中从起始编号开始尚未使用的最小编号
		/// </summary>
		/// <param name="sTableName">表名</param>
		/// <param name="sFiled">要检查的字段</param>
		/// <param name="iStart">起始编号</param>
		/// <returns></returns>
		public long GetMidValue(string sTableName, string sFiled, long iStart)
		{
			//初始化
			System.Data.Common.DbDataReader	dtrTemp = null;
			
			//创建SQL语句
			string								sySQL	= "select " + sFiled + " from " + sTableName + " order by  " + sFiled;

			// 获取数据
			using (dtrTemp = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				//遍历所有记录
				while(dtrTemp.Read())
				{
					// Parsing through Double accepts text such as 3.0 and truncates toward zero on
					// the cast; a NULL in the field gives empty text, which Double.Parse rejects.
					long iValue = (long)Double.Parse(dtrTemp[0].ToString());
					// Values below iStart are skipped, which also skips duplicates of a value
					// already matched, since iStart has moved past them.
					if(iValue < iStart) continue;
					// The select sorts ascending, so the first value above iStart marks a gap;
					// e.g. values 1,2,3,5 with iStart 2 advance to 3 and 4, then 5 breaks and 4 is
					// returned.
					if(iValue != iStart) break;
					iStart++;
				}
			}

			// With an empty table or no gap, the result is iStart as given or one past the last
			// consecutive value.
			return iStart;
		}

		//方法2重载--Access 版
		public long GetMidValue(string[] sTables,string sField,string[] sConditions,string[] sOperates,
			string[] sValues,string[] sRelations,string sOther,long iStart)
		{
			//初始化
			System.Data.Common.DbDataReader	dtrTemp = null;
			
			//创建SQL语句
			string		sySQL	= "select " + sField + " from ";
            
			// Tables are comma-joined into the from clause; e.g. {"a","b"} gives from a,b.
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}
            
			// The where keyword is always written, so with no conditions sOther has to supply the
			// condition text.
			sySQL += " where ";
			// Each position adds condition, operator, value and relation with trailing spaces;
			// e.g. {"x","y"}, {"=",">"}, {"1","2"}, {"and",""} gives where x = 1 and y > 2. The
			// last relation is appended too, so it is normally empty.
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i] + " "
					+ sOperates[i] + " "
					+ sValues[i] + " "
					+ sRelations[i] + " ";
			}
            
			// Here no order by is added, so sOther has to sort sField ascending for the gap scan
			// below to find the smallest free number.
			sySQL += sOther;

			// 获取数据
			using(dtrTemp = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				//遍历所有记录
				while(dtrTemp.Read())
				{
					// Same gap scan as the single-table overload: skip values below iStart,
					// advance on each match, stop at the first gap.
					long iValue = (long)Double.Parse(dtrTemp[0].ToString());
					if(iValue < iStart) continue;
					if(iValue != iStart) break;
					iStart++;
				}
			}
            
			//返回未使用的最小编号
			return iStart;
		}

		/// <summary>
		/// 方法三：获取记录集中某个字段的最小值
		/// </summary>
		/// <param name="sTableName">表名</param>
		/// <param name="sFiled">字段</param>
		/// <param name="iDefault">默认最小值</param>
		/// <returns></returns>
		public long GetMinValue(string sTableName, string sFiled, long iDefault)
		{
			//初始化
			long					iMaxValue	= 0;
			// The alias MinVaule is read back with the same spelling in both lookups below, so a
			// rename has to change all three places.
			System.Data.Common.DbDataReader	dtrTemp = null;
			
			//创建SQL语句
			string					sySQL		= "select min(" + sFiled + ") as MinVaule from " + sTableName;

			// 获取数据
			using (dtrTemp = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				// 判断记录集是否为空
				if (!dtrTemp.Read())
				{
					// Only reached when the reader has no row at all.
					return iDefault;
				}

				// MIN over an empty table returns one DBNull row, whose empty text selects
				// iDefault.
				if (dtrTemp["MinVaule"].ToString() == "")
				{
					iMaxValue = iDefault;
				}
				else
				{
					// The field has to hold integer values, since long.Parse throws on fractional
					// or non-numeric text.
					iMaxValue = long.Parse(dtrTemp["MinVaule"].ToString());
				}
			}

			//返回最小值
			return iMaxValue;
		}
        
		/*
		 * 以下是独立的数据库查询方法
		 * 共计11个方法，其中GetRecord(5个)和GetRecords(5个)各自功能相似，GetRecord
		 * 返回的是只读记录集，速率快，只能顺序遍历，GetRecords返回的是DataSet，可以遍
		 * 历，但速率慢
		 * 这些方法与其它方法无关
		 */

		/// <summary>
		/// 方法一：数据库操作方法，查询一个表中的所有字段，返回SQL内部只读结果集
		/// </summary>
		/// <param name="sTableName">表名</param>
		/// <param name="sOther">其它子句</param>
		/// <returns></returns>
		public System.Data.Common.DbDataReader GetRecord(string sTableName, string sOther)
		{
			//创建SQL语句
			string	sySQL	= "select * from " + sTableName + " " + sOther;
            
			// The reader is returned open on the shared connection; the caller reads it and
			// disposes it.
			return m_clsDbServer.ExecuteQueryCmd(sySQL);
		}

		// 方法一重载
		public System.Data.Common.DbDataReader GetRecord(string sqlText)
		{
			// Runs caller-written SQL unchanged and returns the open reader.
			return m_clsDbServer.ExecuteQueryCmd(sqlText);
		}

		/// <summary>
		/// 方法二：数据库操作方法，查询一个表中的所有字段，返回DataSet可更新结果集
		/// </summary>
		/// <param name="sTableName">表名</param>
		/// <param name="sOther">其它子句</param>
		/// <returns></returns>
		public DataSet GetRecords(string sTableName, string sOther)
		{
			// sOther follows after one space and can carry a where, order by or other trailing
			// clause.
			string	sySQL	= "select * from " + sTableName + " " + sOther;

			// 返回记录集
			return m_clsDbServer.ExecuteYesQueryCmd(sySQL);
		}

		// 方法二重载
		public DataSet GetRecords(string sSqlText)
		{
			// The DataSet comes back fully filled, so no reader stays open after this call.
			return m_clsDbServer.ExecuteYesQueryCmd(sSqlText);
		}
        
		/// <summary>
		///  方法三：获取数据表中指定字段的条目数据集
		/// </summary>
		/// <param name="sTableName">表名</param>
		/// <param name="sField">字段</param>
		/// <param name="sOther">其它子句</param>
		/// <returns></returns>
		public System.Data.Common.DbDataReader GetRecord(string sTableName, string sField, string sOther)
		{
			// sField can be a comma-separated list, since it is inserted as is.
			string	sySQL	= "select " + sField + " from " + sTableName + " " + sOther;

			// As with the other GetRecord overloads, the caller disposes the returned reader.
			return m_clsDbServer.ExecuteQueryCmd(sySQL);
		}

		//方法三重载--返回可更新记录集
		public DataSet GetRecords(string sTableName, string sField, string sOther)
		{
			// Same text as the matching GetRecord overload, but the result is read into a DataSet.
			string	sySQL	= "select " + sField + " from " + sTableName + " " + sOther;

			// All rows are loaded into memory before returning.
			return m_clsDbServer.ExecuteYesQueryCmd(sySQL);
		}
        
		/// <summary>
		/// 方法4：数据库操作方法，获取数据表中满足单个条件的指定字段的条目数据集
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sField">字段</param>
		/// <param name="sCondition">条件</param>
		/// <param name="sOperate">操作</param>
		/// <param name="sValue">值</param>
		/// <param name="sOther">其它子句</param>
		/// <returns></returns>
		public System.Data.Common.DbDataReader GetRecord(string sTable, string sField, string sCondition,
			string sOperate, string sValue, string sOther)
		{
			// sValue is inserted as is, so text or dates must already be literals, for example
			// from ToDbString or ToDbDateTime.
			string	sySQL	= "select " + sField + " from " + sTable + " where " + sCondition + " " + sOperate + " " + sValue + " " + sOther;
            
			// Returns the open reader for the caller to dispose.
			return m_clsDbServer.ExecuteQueryCmd(sySQL);
		}

		//方法4重载--返回可更新记录集
		public DataSet GetRecords(string sTable, string sField, string sCondition,
			string sOperate, string sValue, string sOther)
		{
			// Same single-condition text as the GetRecord overload above.
			string	sySQL	= "select " + sField + " from " + sTable + " where " + sCondition + " " + sOperate + " " + sValue + " " + sOther;
            
			// The whole result is loaded into the DataSet.
			return m_clsDbServer.ExecuteYesQueryCmd(sySQL);
		}
        
		/// <summary>
		/// 方法5：数据库操作方法，获取关联数据表中符合条件的条目数据集
		/// </summary>
		/// <param name="sTables">表名</param>
		/// <param name="sFields">字段</param>
		/// <param name="sConditions">条件</param>
		/// <param name="sOperates">操作符</param>
		/// <param name="sValues">值</param>
		/// <param name="sRelations">关系</param>
		/// <param name="sOther">其它子句</param>
		/// <returns></returns>
		public string GetQueryString(string[] sTables,string[] sFields,string[] sConditions,string[] sOperates,
			string[] sValues,string[] sRelations,string sOther)
		{
			// Returns the same select text that the array overloads of GetRecord and GetRecords
			// build, without running it.
			string sySQL = "select ";
			// Fields are comma-joined, e.g. {"a.id","b.name"} gives select a.id,b.name.
			for(int i=0;i<sFields.Length;i++)
			{
				if(i == 0)
					sySQL += sFields[i];
				else
					sySQL = sySQL + "," + sFields[i];
			}

			// Several tables are listed with commas, so any join condition has to come from the
			// condition arrays.
			sySQL += " from ";
			// An empty sTables array leaves the from clause empty.
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}

			// The where keyword is always written, even when every condition array is empty.
			sySQL += " where ";
			// The loop stops at the shortest of the four arrays, so extra entries in longer arrays
			// are dropped without error.
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i] + " "
					+ sOperates[i] + " "
					+ sValues[i] + " "
					+ sRelations[i] + " ";
			}

			// sOther is appended right after the last relation's trailing space.
			sySQL += sOther;

			// Callers can inspect or extend this text before running it through GetRecord(string)
			// or GetRecords(string).
			return sySQL;
		}

		//方法5重载--返回数据集只读记录集
		public System.Data.Common.DbDataReader GetRecord(string[] sTables,string[] sFields,string[] sConditions,
			string[] sOperates,string[] sValues,string[] sRelations,string sOther)
		{
			//创建SQL语句
			string	sySQL	= "select ";
			// Builds the same text as GetQueryString, then runs it as a reader.
			for(int i=0;i<sFields.Length;i++)
			{
				if(i == 0)
					sySQL += sFields[i];
				else
					sySQL = sySQL + "," + sFields[i];
			}

			// Tables are comma-joined as in GetQueryString.
			sySQL += " from ";
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}

			// As elsewhere, the final relation entry is appended too, so it is normally empty.
			sySQL += " where ";
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i] + " "
					+ sOperates[i] + " "
					+ sValues[i] + " "
					+ sRelations[i] + " ";
			}

			// sOther can add ordering or grouping after the conditions.
			sySQL += sOther;
            
			// 返回只读记录集
			return m_clsDbServer.ExecuteQueryCmd(sySQL);
		}

		//方法5重载--返回数据集可更新记录集
		public DataSet GetRecords(string[] sTables,string[] sFields,string[] sConditions,
			string[] sOperates,string[] sValues,string[] sRelations,string sOther)
		{
			//创建SQL语句
			string	sySQL	= "select ";
			// Builds the same text as GetQueryString, then fills a DataSet from it.
			for(int i=0;i<sFields.Length;i++)
			{
				if(i == 0)
					sySQL += sFields[i];
				else
					sySQL = sySQL + "," + sFields[i];
			}

			// Tables are comma-joined into the from clause.
			sySQL += " from ";
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}

			// The where keyword is written even with no conditions.
			sySQL += " where ";
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i] + " "
					+ sOperates[i] + " "
					+ sValues[i] + " "
					+ sRelations[i]+ " ";
			}

			// sOther ends the statement, e.g. an order by clause.
			sySQL += sOther;

			// 返回可更新记录集
			return m_clsDbServer.ExecuteYesQueryCmd(sySQL);
		}

		/*
		 * 以下是独立的的数据库检查,查询与更新方法
		 * 共计13个方法
		 * 这些方法与内部方法无关
		 */

		/// <summary>
		/// 方法一： 数据库操作方法，检查数据表中是否存在满足条件的记录(单个表无关系运算)
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sCondition">条件</param>
		/// <param name="sOperate">操作</param>
		/// <param name="sValue">值</param>
		/// <returns></returns>
		public bool CheckRecord(string sTable, string sCondition, string sOperate, string sValue)
		{
			//初始化
			System.Data.Common.DbDataReader dtrResult	= null;

			//创建SQL语句
			string	sySQL	= "select * from " + sTable + " where " + sCondition + " " + sOperate + " " + sValue;

			// 获取数据
			using (dtrResult = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				// 判断记录集
				if (dtrResult.Read()) return true;
				else return false;
			}
		}

		/// <summary>
		/// 方法二：数据库操作方法，检查数据表中是否存在满足条件的记录(组合关系完成)
		/// </summary>
		/// <param name="sTables">表名</param>
		/// <param name="sConditions">条件</param>
		/// <param name="sOperates">操作</param>
		/// <param name="sValues">值</param>
		/// <param name="sRelations">关系</param>
		/// <returns></returns>
		public bool CheckRecord(string[] sTables, string[] sConditions, string[] sOperates,
			string[] sValues, string[] sRelations)
		{
			//初始化
			System.Data.Common.DbDataReader dtrResult = null;

			//创建SQL语句
			string								sySQL	= "select * from ";
            
			// Builds the same from and where clauses as the other array methods but appends no
			// sOther; the result is true as soon as one row can be read.
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}
            
			// With no conditions the statement ends in a bare where.
			sySQL += " where ";
			// The relation at the last position should be empty, because nothing follows it in
			// this statement.
			for(int i = 0; i < sConditions.Length && i < sValues.Length && i < sOperates.Length && i < sRelations.Length; i++)
			{
				sySQL = sySQL + sConditions[i]+ " "
					+ sOperates[i]+ " "
					+ sValues[i]+ " "
					+ sRelations[i] + " ";
			}

			// 获取数据
			using (dtrResult = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				// 判断记录集
				if (dtrResult.Read()) return true;
				else return false;
			}
		}

		/// <summary>
		/// 方法三：数据库操作方法，从数据库按照条件获取单个字段值(单个表)
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sField">字段</param>
		/// <param name="sCondition">条件</param>
		/// <param name="sOperate">操作</param>
		/// <param name="sValue">值</param>
		/// <param name="sDefault">空值</param>
		/// <returns></returns>
		public string GetFieldValue(string sTable, string sField, string sCondition,
			string sOperate, string sValue, string sDefault = "")
		{
			//初始化
			String								sReturn;
			// Only the first column of the first row is read and further rows are ignored; a NULL
			// in that column becomes empty text through ToString, not sDefault.
			System.Data.Common.DbDataReader	dtrResult = null;
			
			//创建SQL语句
			string	sySQL	= "select " + sField + " from " + sTable +
				" where " + sCondition + " " + sOperate + " " + sValue;

			// 获取数据
			using (dtrResult = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				//读取一条记录
				if (dtrResult.Read())
				{
					// Both the field text and the default are trimmed before returning.
					sReturn = dtrResult[0].ToString().Trim();
				}
				else
				{
					// The default is used only when no row matches; sDefault has to be non-null
					// because it is trimmed.
					sReturn = sDefault.Trim();
				}
			}

			//返回值
			return sReturn;
		}
        
		/// <summary>
		/// 方法四：数据库操作方法，从数据库按照条件获取单个字段值(关联数据表)
		/// </summary>
		/// <param name="sTables">表名</param>
		/// <param name="sField">字段</param>
		/// <param name="sConditions">条件</param>
		/// <param name="sOperates">操作</param>
		/// <param name="sValues">值</param>
		/// <param name="sRelations">关系</param>
		/// <param name="sDefault">缺省值</param>
		/// <returns></returns>
		public string GetFieldValue(string[] sTables, string sField, string[] sConditions,
			string[] sOperates, string[] sValues, string[] sRelations, string sDefault = "")
		{
			//初始化
			String							sReturn;
			// Same as the single-table overload, but the from and where clauses come from arrays.
			System.Data.Common.DbDataReader	dtrResult = null;
			
			//创建SQL语句
			string	sySQL	= "select " + sField + " from ";

			// Tables are comma-joined, so joining them relies on the conditions.
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}
            
			// The where keyword is always written, so at least one condition is expected.
			sySQL += " where ";
			// Stops at the shortest of the four condition arrays.
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i]+ " "
					+ sOperates[i]+ " "
					+ sValues[i]+ " "
					+ sRelations[i] + " ";
			}
            
			// 获取数据
			using (dtrResult = m_clsDbServer.ExecuteQueryCmd(sySQL))
			{
				//读取一条记录
				if (dtrResult.Read())
				{
					// Returns the first column of the first row, trimmed.
					sReturn = dtrResult[0].ToString().Trim();
				}
				else
				{
					// sDefault is trimmed as well, so surrounding spaces never reach the caller.
					sReturn = sDefault.Trim();
				}
			}

			//返回值
			return sReturn;
		}

		//方法四重载--用于特殊情况下的条件查询
		public string GetFieldValue(string[] sTables, string sField, string[] sConditions,string[] sOperates,
			string[] sValues,string[] sRelations, string sDefault,string sOther)
		{
			//初始化
			String							sReturn;
			// Unlike the previous overload, sOther is appended after the conditions and sDefault
			// has no default value.
			System.Data.Common.DbDataReader	dtrResult = null;
			
			//创建SQL语句
			string	sySQL	= "select " + sField + " from ";

			// Tables are comma-joined into the from clause.
			for(int i=0;i<sTables.Length;i++)
			{
				if(i == 0)
					sySQL += sTables[i];
				else
					sySQL = sySQL + "," + sTables[i];
			}
            
			// With empty condition arrays, sOther has to provide the condition that follows where.
			sySQL += " where ";
			// Each position adds condition, operator, value and relation.
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i]+ " "
					+ sOperates[i]+ " "
					+ sValues[i]+ " "
					+ sRelations[i] + " ";
			}

			// sOther can order the rows, which decides which row's value is returned.
			sySQL += sOther;
            
			// 获取数据
			using (dtrResult = m_clsDbServer.ExecuteQueryCmd(sySQL)) 
			{
				//读取一条记录
				if (dtrResult.Read())
				{
					// The value comes from the first row only.
					sReturn = dtrResult[0].ToString().Trim();
				}
				else
				{
					// Used only when the query returns no row.
					sReturn = sDefault.Trim();
				}
			}

			//返回值
			return sReturn;
		}

		/// <summary>
		/// 方法五：数据库操作方法，向数据表中增加一条记录
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sFields">字段</param>
		/// <param name="sValues">值</param>
		public void InsertRecord(string sTable, string[] sFields, string[] sValues)
		{
			//创建SQL语句
			string	sySQL	= "insert into " + sTable + " (";
            
			// Field names and values are joined in separate loops with no length check, so sFields
			// and sValues must match in count and order.
			for(int i=0;i<sFields.Length;i++)
			{
				if(i == 0)
					sySQL += sFields[i];
				else
					sySQL = sySQL + "," + sFields[i];
			}
            
			// Values go in as is, so text has to be quoted beforehand, e.g. with ToDbString.
			sySQL += ") values (";
            
			// e.g. table T, fields {"id","name"} and values {"1","'x'"} give insert into T
			// (id,name) values (1,'x').
			for(int i=0;i<sValues.Length;i++)
			{
				if(i == 0)
					sySQL = sySQL + sValues[i];
				else
					sySQL = sySQL + "," + sValues[i];
			}
            
			// Closes the values list; an empty sValues leaves it empty.
			sySQL += ")";
            
			// Runs inside the current transaction if the DbServer has one.
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}

		// 方法5重载--使用完整的Sql语句操作数据库
		public void InsertRecord(string sqlText)
		{
			// Runs caller-written SQL unchanged.
			m_clsDbServer.ExecuteNoQueryCmd(sqlText);
		}

		/// <summary>
		/// 方法六：数据库操作方法，根据条件更新数据记录(组合条件)
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sFields">字段</param>
		/// <param name="sNewValues">新值</param>
		/// <param name="sConditions">条件</param>
		/// <param name="sOperates">操作符</param>
		/// <param name="sValues">值</param>
		/// <param name="sRelations">关系</param>
		public void UpdateRecord(string sTable, string[] sFields, string[] sNewValues,
			string[] sConditions, string[] sOperates, string[] sValues, string[] sRelations)
		{
			//创建SQL语句
			string	sySQL	= "Update " + sTable + " Set ";
            
			// Pairs stop at the shorter of sFields and sNewValues; e.g. {"a","b"} with {"1","2"}
			// gives Set a=1,b=2.
			for(int i=0;i<sFields.Length && i<sNewValues.Length;i++)
			{
				if (i == 0)
				{
					sySQL = sySQL + sFields[i] + "=" + sNewValues[i];
				}
				else
				{
					sySQL = sySQL + "," +sFields[i] + "=" + sNewValues[i];
				}
			}
			// The where keyword is always written, so at least one condition is expected.
			sySQL += " where ";

			// The last relation entry is appended as well and is normally empty.
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i]+ " "
					+ sOperates[i]+ " "
					+ sValues[i]+ " "
					+ sRelations[i] + " ";
			}
            
			// Runs as a non-query; the number of rows changed is not returned.
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}

		/// <summary>
		/// 方法七：数据库操作方法，根据条件更新数据记录(单个条件)
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sField">字段</param>
		/// <param name="sNewValue">新值</param>
		/// <param name="sCondition">条件</param>
		/// <param name="sOperate">操作符</param>
		/// <param name="sValue">值</param>
		public void UpdateRecord(string sTable, string sField, string sNewValue,
			string sCondition, string sOperate, string sValue)
		{
			//创建SQL语句
			string	sySQL	= "Update " + sTable + " Set " + sField + "=" + sNewValue + " where " + sCondition + " " + sOperate + " " + sValue;

			// sNewValue and sValue go into the text unchanged, so both must already be literals.
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}

		// 方法六重载--使用完整的Sql语句操作数据库
		public void UpdateRecord(string sqlText)
		{
			// Runs caller-written SQL unchanged.
			m_clsDbServer.ExecuteNoQueryCmd(sqlText);
		}

		/// <summary>
		/// 方法八：数据库操作方法，根据条件删除数据记录(单个条件)
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sCondition">条件</param>
		/// <param name="sOperate">操作符</param>
		/// <param name="sValue">值</param>
		public void DeleteRecord(string sTable, string sCondition, string sOperate, string sValue)
		{
			//创建SQL语句
			string	sySQL	= "Delete from " + sTable + " Where " + sCondition + " " + sOperate + " " + sValue;

			// sValue has to be a ready literal, as in the other single-condition methods.
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}

		// 方法八重载--使用完整的Sql语句操作数据库
		public void DeleteRecord(string sqlText)
		{
			// Runs caller-written SQL unchanged.
			m_clsDbServer.ExecuteNoQueryCmd(sqlText);
		}

		/// <summary>
		/// 方法九：数据库操作方法，根据条件删除数据记录(组合条件)
		/// </summary>
		/// <param name="sTable">表名</param>
		/// <param name="sConditions">条件</param>
		/// <param name="sValues">值</param>
		/// <param name="sOperates">操作符</param>
		/// <param name="sRelations">关系</param>
		public void DeleteRecord(string sTable, string[] sConditions, string[] sValues, string[] sOperates, string[] sRelations)
		{
			//创建SQL语句
			string	sySQL	= "Delete from " + sTable + " Where ";
            
			// The parameters arrive as conditions, values, operators and relations, a different
			// order from the other array methods, yet the text is still built as condition,
			// operator, value, relation.
			for(int i=0;i<sConditions.Length && i<sValues.Length && i<sOperates.Length && i<sRelations.Length;i++)
			{
				sySQL = sySQL + sConditions[i]+ " "
					+ sOperates[i]+ " "
					+ sValues[i]+ " "
					+ sRelations[i] + " ";
			}
            
			// Runs as a non-query inside the current transaction, if any.
			m_clsDbServer.ExecuteNoQueryCmd(sySQL);
		}
	}
}
