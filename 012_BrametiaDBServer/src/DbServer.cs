// 引用ADO.NET命名空间
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Brametia.DBServer
{
    /// <summary>
    /// 这是一个数据库连接类，可以连接SQLServer数据库和Access数据库
    /// 本数据库连接类使用.NET中的ADO.NET类库实现
    /// </summary>
	public abstract class DbServer
	{
		//数据库服务器连接对象
		protected DbConnection m_Connection;

		//当前事物
		protected DbTransaction m_Transaction;

		/// <summary>
		/// 获取数据服务器连接对象
		/// </summary>
		public DbConnection Conection
		{
			get{ return m_Connection; }
		}

		/// <summary>
		///  获取或设置当前事务
		/// </summary>
		public DbTransaction Transaction
		{
			get{ return m_Transaction;	}
			// The executors cast this to the provider's transaction type and attach it to every
			// later command. It must belong to this connection, and it should be cleared after
			// commit or rollback.
			set { m_Transaction = value; }
		}

		/// <summary>
		/// 建立数据连接的连接字符串生成器
		/// </summary>
		/// <param name="sServer">服务器名</param>
		/// <param name="sPort">SQL服务端口</param>
		/// <param name="sDataBase">数据库名</param>
		/// <param name="sUser">用户名</param>
		/// <param name="sPsw">密码</param>
		/// <param name="bIntegrated">使用集成验证</param>
		/// <param name="bIsServer">该服务器是本机数据库</param>
		/// <returns></returns>
		public abstract string BuildConnectionStr(string sServer, string sPort, string sDataBase,
															string sUser, string sPsw, bool bIntegrated,
															bool bIsServer);


		/// <summary>
		/// 以只读快速方式执行查询SQL语句，返回只读结果集
		/// </summary>
		/// <param name="sSqlText">SQL语句</param>
		/// <returns></returns>
		public abstract DbDataReader ExecuteQueryCmd(string sSqlText);

		/// <summary>
		/// 执行非查询SQL语句，不返回查询结果的行
		/// </summary>
		/// <param name="sSqlText">非查询SQL语句</param>
		public abstract void ExecuteNoQueryCmd(string sSqlText);

		/// <summary>
		/// 执行查询SQL语句，返回查询结果的数据集，可对数据集操作,速度慢
		/// </summary>
		/// <param name="sSqlText">查询SQL语句</param>
		/// <returns></returns>
		public abstract DataSet ExecuteYesQueryCmd(string sSqlText);

		/// <summary>
		/// 连接数据库
		/// 当数据服务器已连接时，关闭当前连接，重建连接
		/// </summary>
		/// <param name="sServer">服务器名</param>
		/// <param name="sPort">SQL服务端口</param>
		/// <param name="sDataBase">数据库名</param>
		/// <param name="sUser">用户名</param>
		/// <param name="sPsw">密码</param>
		/// <param name="bIntegrated">使用集成验证</param>
		/// <param name="bIsServer">当前计算机是数据庫服务器</param>
		public void ConnectDataBase(string sServer, string sPort, string sDataBase,
									string sUser, string sPsw, bool bIntegrated,
									bool bIsServer)
		{
			//如果当前是连接的，则先关闭连接
			if(m_Connection.State == ConnectionState.Open) m_Connection.Close();

			//创建连接
			string sConnectStr = BuildConnectionStr(sServer,sPort,
													sDataBase,sUser,
													sPsw,bIntegrated,
													bIsServer);

			// ConnectionString may only be changed while the connection is closed, which is why an
			// open connection is closed first.
			m_Connection.ConnectionString = sConnectStr;
			// Open throws on a bad string or an unreachable server. The connection then stays
			// closed.
			m_Connection.Open();
		}

		/// <summary>
		/// 与数据库断开连接
		/// </summary>
		public void DisconnectDataBase()
		{
			// Only the Open state triggers Close. Calling this on a closed connection does
			// nothing.
			if(m_Connection.State == ConnectionState.Open) m_Connection.Close();
		}
	}
}
