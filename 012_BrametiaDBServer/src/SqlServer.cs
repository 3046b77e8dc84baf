/*
 * Connects to SQL Server through the same OLE DB classes as the Access server, differing mainly in
 * how the connection string is built. The execute methods create commands on the shared connection
 * and attach the current transaction, which stays null until a caller assigns Transaction.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;

namespace Brametia.DBServer
{
	/// <summary>
	/// SQLServer操作类使用OLEDB提供器实现
	/// </summary>
	public sealed class SqlServer : DbServer
	{
		public SqlServer()
		{
			m_Connection = new OleDbConnection();
		}

		public override string BuildConnectionStr(string sServer, string sPort, string sDataBase,
													string sUser, string sPsw, bool bIntegrated,
													 bool bIsServer)
		{    
			//声明字符串
			string connectionStr;
            
			//使用网络集成验证
			if(bIntegrated)
			{
				//初始化字符串
				connectionStr = "Provider=SQLOLEDB.1;";
				// With SSPI no user or password is written, and the login of the running process
				// is used.
				connectionStr += "Integrated Security=SSPI;";   // 使用集成验证SSPI
				connectionStr += "Persist Security Info=False;";

				//设置数据库
				connectionStr += "Initial Catalog=" + sDataBase.Trim();

                //检查这是不是服务器
				if(bIsServer)
				{
					// When this machine is the server, sServer and sPort are ignored and (local)
					// is used.
					connectionStr += ";Data Source=(local)";
				}
				else
				{
					// Host and port are joined with a comma, e.g. server dbhost and port 1433 give
					// Data Source=dbhost,1433.
					connectionStr += ";Data Source=" + sServer.Trim() + "," + sPort.Trim();
				}
			}
			else
			{
				//初始化字符串
				connectionStr = "Provider=SQLOLEDB.1;";
				// sUser, sPsw, sDataBase, sServer and sPort are all trimmed, so none of them may
				// be null.
				connectionStr += "User ID=" + sUser.Trim();
				connectionStr += ";Password=" + sPsw.Trim();
				connectionStr += ";Persist Security Info=False;";

				//设置数据库
				connectionStr += "Initial Catalog=" + sDataBase.Trim();

                //检查这是不是服务器
				if(bIsServer)
				{
					connectionStr += ";Data Source=(local)";
				}
				else
				{
					connectionStr += ";Data Source=" + sServer.Trim() + "," + sPort.Trim();
				}
			}

			return connectionStr;
		}

		public override DbDataReader ExecuteQueryCmd(string sSqlText)
		{
			//初始化查询命令
			OleDbCommand queryCmd = (OleDbCommand)m_Connection.CreateCommand();
            
			queryCmd.CommandType = CommandType.Text;
			queryCmd.CommandText = sSqlText;
			// A null transaction casts to null, so the command then runs outside any transaction.
			queryCmd.Transaction = (OleDbTransaction)m_Transaction;

			//执行查询
			return queryCmd.ExecuteReader();
		}

		public override void ExecuteNoQueryCmd(string sSqlText)
		{
			//初始化查询命令
			OleDbCommand noQueryCmd = (OleDbCommand)m_Connection.CreateCommand();
            
			noQueryCmd.CommandType = CommandType.Text;
			noQueryCmd.CommandText = sSqlText;
			noQueryCmd.Transaction = (OleDbTransaction)m_Transaction;

			//执行查询
			noQueryCmd.ExecuteNonQuery();
		}

		public override DataSet ExecuteYesQueryCmd(string sSqlText)
		{
			//初始化查询命令
			OleDbDataAdapter adptQueryCmd = new OleDbDataAdapter(sSqlText,(OleDbConnection)m_Connection);
			// Fill opens the connection only if it is closed; an open connection is used and left
			// open.
			adptQueryCmd.SelectCommand.Transaction = (OleDbTransaction)m_Transaction;

			//创建数据集
			DataSet dstQueryCmd	= new DataSet(); 
            
			//执行查询
			adptQueryCmd.Fill(dstQueryCmd);
            
			// 返回查询结果
			return dstQueryCmd;
		}
	}
}
