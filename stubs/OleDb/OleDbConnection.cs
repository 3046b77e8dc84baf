// Stand-in for System.Data.OleDb.OleDbConnection (Mono does not implement OLE DB, and neither SQL Server
// nor Jet runs here). The connection is a SQLite database opened through Mono.Data.Sqlite:
//   Provider=SQLOLEDB...;Initial Catalog=X  -> the file X.db in the folder named by CCMS_SQL_DIR
//                                               (default: the current folder); "master" is an in-memory database
//   Provider=Microsoft.Jet.OLEDB...;Data Source=path -> the SQLite file at that path
// As with the real servers, a database that does not exist cannot be opened.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class OleDbConnection : DbConnection
	{
		private string m_sConnectionString = "";
		private string m_sDatabase = "";
		private string m_sDataSource = "";
		private bool m_bSqlServer;
		private SqliteConnection m_clsSqlite;

		public OleDbConnection()
		{
		}

		public OleDbConnection(string sConnectionString)
		{
			m_sConnectionString = sConnectionString;
		}

		public override string ConnectionString
		{
			get { return m_sConnectionString; }
			set { m_sConnectionString = value ?? ""; }
		}

		public override string Database
		{
			get { return m_sDatabase; }
		}

		public override string DataSource
		{
			get { return m_sDataSource; }
		}

		public override string ServerVersion
		{
			get { return m_clsSqlite == null ? "" : m_clsSqlite.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return m_clsSqlite == null ? ConnectionState.Closed : m_clsSqlite.State; }
		}

		/// <summary>
		/// True for a SQLOLEDB connection, false for Jet
		/// </summary>
		internal bool IsSqlServer
		{
			get { return m_bSqlServer; }
		}

		internal SqliteConnection Sqlite
		{
			get { return m_clsSqlite; }
		}

		public override void Open()
		{
			if (m_clsSqlite != null) throw new InvalidOperationException("The connection is already open.");

			DbConnectionStringBuilder clsBuilder = new DbConnectionStringBuilder();
			clsBuilder.ConnectionString = m_sConnectionString;
			m_bSqlServer = Value(clsBuilder, "Provider").StartsWith("SQLOLEDB", StringComparison.OrdinalIgnoreCase);

			string sFile;
			if (m_bSqlServer)
			{
				m_sDatabase = Value(clsBuilder, "Initial Catalog");
				sFile = IsMaster(m_sDatabase) ? ":memory:" : CatalogFile(m_sDatabase);
			}
			else
			{
				m_sDatabase = Value(clsBuilder, "Data Source");
				sFile = LocalPath(m_sDatabase);
			}
			m_sDataSource = sFile;

			if (sFile != ":memory:" && !File.Exists(sFile))
			{
				throw new InvalidOperationException(m_bSqlServer
					? "Cannot open database \"" + m_sDatabase + "\" requested by the login. The login failed."
					: "Could not find file '" + m_sDatabase + "'.");
			}

			SqliteConnection clsSqlite = new SqliteConnection("Data Source=" + sFile + ";Default Timeout=10");
			clsSqlite.Open();
			m_clsSqlite = clsSqlite;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
		}

		public override void Close()
		{
			if (m_clsSqlite == null) return;
			m_clsSqlite.Dispose();
			m_clsSqlite = null;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
		}

		public override void ChangeDatabase(string sDatabase)
		{
			throw new NotSupportedException();
		}

		public new OleDbCommand CreateCommand()
		{
			return new OleDbCommand("", this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			if (m_clsSqlite == null) throw new InvalidOperationException("The connection is not open.");
			return new OleDbTransaction(this, m_clsSqlite.BeginTransaction());
		}

		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing) Close();
			base.Dispose(bDisposing);
		}

		/// <summary>
		/// The folder that holds the SQL Server catalogs
		/// </summary>
		internal static string CatalogFolder()
		{
			string sFolder = Environment.GetEnvironmentVariable("CCMS_SQL_DIR");
			return string.IsNullOrEmpty(sFolder) ? Directory.GetCurrentDirectory() : LocalPath(sFolder);
		}

		internal static string CatalogFile(string sDatabase)
		{
			return Path.Combine(CatalogFolder(), sDatabase.Trim() + ".db");
		}

		internal static bool IsMaster(string sDatabase)
		{
			return string.Equals(sDatabase.Trim(), "master", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Windows paths from the code (backslashes) as paths of this machine; SQLite opens files itself
		/// </summary>
		internal static string LocalPath(string sPath)
		{
			return Path.DirectorySeparatorChar == '/' ? sPath.Trim().Replace('\\', '/') : sPath.Trim();
		}

		private static string Value(DbConnectionStringBuilder clsBuilder, string sKey)
		{
			object objValue;
			return clsBuilder.TryGetValue(sKey, out objValue) && objValue != null ? objValue.ToString().Trim() : "";
		}
	}
}
