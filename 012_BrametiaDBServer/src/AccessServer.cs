/*
 * Runs SQL text against an Access database over an OLE DB connection created in the constructor.
 * The base class ConnectDataBase builds the connection string here and opens that shared
 * connection. Each execute method then creates a command on it, attaches whatever transaction the
 * base class currently holds, and returns a reader, a filled DataSet, or nothing.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using System.Data;

namespace Brametia.DBServer
{ 
	/// <summary>
	/// Access操作类
	/// </summary>
	public sealed class AccessServer : DbServer
	{
		public AccessServer()
		{
			m_Connection = new OleDbConnection();
		}

		public override string BuildConnectionStr(string sServer, string sPort, string sDataBase,
													string sUser, string sPsw, bool bIntegrated,
													bool bIsServer)
		{
            // Only the database path and password go into the string; server, port, user and both
            // flags are ignored.
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDataBase + ";Jet OLEDB:DataBase Password=" + sPsw;
		}

		public override DbDataReader ExecuteQueryCmd(string sSqlText)
		{
			//初始化查询命令
			OleDbCommand queryCmd = (OleDbCommand)m_Connection.CreateCommand();
            
			queryCmd.CommandType = CommandType.Text;
			queryCmd.CommandText = sSqlText;
			// A null m_Transaction casts to null, so the command then runs outside any
			// transaction.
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
			OleDbDataAdapter adptQueryCmd = new OleDbDataAdapter(sSqlText,
				(OleDbConnection)m_Connection);
			// Fill opens the connection only if it is closed, so an already open connection is
			// used and left open.
			adptQueryCmd.SelectCommand.Transaction = (OleDbTransaction)m_Transaction;

			//创建数据集
			DataSet dstQueryCmd	= new DataSet(); 
            
			//执行查询
			adptQueryCmd.Fill(dstQueryCmd);
            
			// 返回结果
			return dstQueryCmd;
		}
	}
}
