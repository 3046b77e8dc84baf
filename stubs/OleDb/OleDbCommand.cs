// Stand-in for System.Data.OleDb.OleDbCommand: runs the text on the SQLite connection of OleDbConnection.
// The SQL Server and Jet forms the code sends that SQLite lacks are taken here:
//   select ... from [master.dbo.]sysdatabases    -> a table of the catalogs (*.db) in the catalog folder
//   CREATE DATABASE [X] ...                      -> a new empty file X.db
//   IF EXISTS (...) EXEC sp_detach_db 'X', ...   -> X.db moved aside to X.db.detached
//   BACKUP DATABASE X TO DISK='f' WITH ...       -> a copy of X.db at f (full and differential alike)
//   delete T where ...                           -> delete from T where ...
//   #yyyy-MM-dd HH:mm:ss# (Jet date literal)     -> 'yyyy-MM-dd HH:mm:ss'
//   'date as DateTime.ToString() writes it'      -> 'yyyy-MM-dd HH:mm:ss' (SQL Server converts such text)
//   int IDENTITY(1,1) [PRIMARY KEY]              -> INTEGER PRIMARY KEY AUTOINCREMENT
//   a number run into the next word (5order by)  -> 5 order by
// SQLite transactions belong to the connection, so the transaction set on a command is only kept: a
// finished one left on a command is ignored, as OLE DB does.
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class OleDbCommand : DbCommand
	{
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
		private const string Name = @"(?:\[((?:[^\]]|\]\])+)\]|([^\s\[\];]+))";
		private static readonly Regex s_rxCreate = new Regex(@"^\s*CREATE\s+DATABASE\s+" + Name, Options);
		private static readonly Regex s_rxDetach = new Regex(@"\bEXEC(?:UTE)?\s+sp_detach_db\s+N?'((?:[^']|'')*)'", Options);
		private static readonly Regex s_rxBackup = new Regex(@"^\s*BACKUP\s+DATABASE\s+" + Name + @"\s+TO\s+DISK\s*=\s*N?'((?:[^']|'')*)'", Options);
		private static readonly Regex s_rxSysDatabases = new Regex(@"\b(?:master\s*\.\s*dbo\s*\.\s*)?sysdatabases\b", Options);
		private static readonly Regex s_rxDelete = new Regex(@"(^|;)(\s*delete\s+)(?!from\b)(?=[\w\[])", Options);
		private static readonly Regex s_rxJetDate = new Regex(@"#(\d{4}-\d{1,2}-\d{1,2}(?: \d{1,2}:\d{2}:\d{2})?)#", Options);
		private static readonly Regex s_rxIdentity = new Regex(@"\bint\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY)?", Options);
		private static readonly Regex s_rxNumberWord = new Regex(@"(?<![\w.])(\d+(?:\.\d+)?)(?![eE][+-]?\d|[xX])(?=[A-Za-z_])", Options);
		private static readonly Regex s_rxQuoteOrComment = new Regex(@"'(?:[^']|'')*'?|--[^\n]*|/\*(?:.|\n)*?(?:\*/|$)", RegexOptions.Singleline);
		private static readonly Regex s_rxTextDate = new Regex(@"^\d{1,4}[/.]\d{1,2}[/.]\d{1,4} \d{1,2}:\d{2}:\d{2}(?: ?[AP]M)?$", Options);

		private OleDbConnection m_clsConnection;
		private DbTransaction m_clsTransaction;
		private readonly SqliteCommand m_clsCommand = new SqliteCommand();
		private string m_sCommandText = "";
		private CommandType m_eCommandType = CommandType.Text;

		public OleDbCommand()
		{
		}

		public OleDbCommand(string sCommandText, OleDbConnection clsConnection)
		{
			m_sCommandText = sCommandText ?? "";
			m_clsConnection = clsConnection;
		}

		public override string CommandText
		{
			get { return m_sCommandText; }
			set { m_sCommandText = value ?? ""; }
		}

		public override int CommandTimeout
		{
			get { return m_clsCommand.CommandTimeout; }
			set { m_clsCommand.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return m_eCommandType; }
			set { m_eCommandType = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection
		{
			get { return m_clsConnection; }
			set { m_clsConnection = (OleDbConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return m_clsCommand.Parameters; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return m_clsTransaction; }
			set { m_clsTransaction = value; }
		}

		public override void Cancel()
		{
			m_clsCommand.Cancel();
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return m_clsCommand.CreateParameter();
		}

		public override int ExecuteNonQuery()
		{
			string sSql = Translate();
			return sSql == null ? -1 : m_clsCommand.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader clsReader = ExecuteDbDataReader(CommandBehavior.Default))
			{
				return clsReader.Read() ? clsReader.GetValue(0) : null;
			}
		}

		public new OleDbDataReader ExecuteReader()
		{
			return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior eBehavior)
		{
			string sSql = Translate();
			if (sSql == null) m_clsCommand.CommandText = "select 1 where 0";
			return new OleDbDataReader(m_clsCommand.ExecuteReader(eBehavior));
		}

		/// <summary>
		/// Carries out the statements that act on database files and returns null for them; otherwise sets
		/// the SQLite form of the text on the inner command and returns it
		/// </summary>
		private string Translate()
		{
			if (m_clsConnection == null || m_clsConnection.Sqlite == null)
				throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
			if (m_eCommandType != CommandType.Text) throw new NotSupportedException(m_eCommandType.ToString());
			m_clsCommand.Connection = m_clsConnection.Sqlite;

			string sSql = m_sCommandText;
			Match clsMatch;
			if ((clsMatch = s_rxCreate.Match(sSql)).Success)
			{
				string sFile = OleDbConnection.CatalogFile(NameOf(clsMatch));
				if (File.Exists(sFile)) throw new InvalidOperationException("Database '" + NameOf(clsMatch) + "' already exists.");
				Directory.CreateDirectory(Path.GetDirectoryName(sFile));
				SqliteConnection.CreateFile(sFile);
				return null;
			}
			if ((clsMatch = s_rxDetach.Match(sSql)).Success)
			{
				string sFile = OleDbConnection.CatalogFile(clsMatch.Groups[1].Value.Replace("''", "'"));
				if (File.Exists(sFile))
				{
					File.Delete(sFile + ".detached");
					File.Move(sFile, sFile + ".detached");
				}
				return null;
			}
			if ((clsMatch = s_rxBackup.Match(sSql)).Success)
			{
				File.Copy(OleDbConnection.CatalogFile(NameOf(clsMatch)),
					OleDbConnection.LocalPath(clsMatch.Groups[3].Value.Replace("''", "'")), true);
				return null;
			}

			// The rest is rewritten outside the quoted literals and comments (and for dates inside literals)
			StringBuilder sbSql = new StringBuilder();
			bool bSysDatabases = false;
			int iStart = 0;
			while (iStart < sSql.Length)
			{
				Match clsNext = s_rxQuoteOrComment.Match(sSql, iStart);
				int iNext = clsNext.Success ? clsNext.Index : sSql.Length;
				string sPart = sSql.Substring(iStart, iNext - iStart);
				bSysDatabases |= s_rxSysDatabases.IsMatch(sPart);
				sPart = s_rxSysDatabases.Replace(sPart, "sysdatabases");
				sPart = s_rxDelete.Replace(sPart, "$1$2from ");
				sPart = s_rxJetDate.Replace(sPart, "'$1'");
				sPart = s_rxIdentity.Replace(sPart, "INTEGER PRIMARY KEY AUTOINCREMENT");
				sPart = s_rxNumberWord.Replace(sPart, "$1 ");
				sbSql.Append(sPart);
				if (!clsNext.Success) break;

				string sToken = clsNext.Value;
				DateTime dtValue;
				if (sToken.Length > 2 && sToken[0] == '\'' && s_rxTextDate.IsMatch(sToken.Substring(1, sToken.Length - 2))
					&& DateTime.TryParse(sToken.Substring(1, sToken.Length - 2), CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue))
					sToken = "'" + dtValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
				sbSql.Append(sToken);
				iStart = iNext + clsNext.Length;
			}

			if (bSysDatabases) FillSysDatabases();
			m_clsCommand.CommandText = sbSql.ToString();
			return m_clsCommand.CommandText;
		}

		private static string NameOf(Match clsMatch)
		{
			return clsMatch.Groups[1].Success ? clsMatch.Groups[1].Value.Replace("]]", "]") : clsMatch.Groups[2].Value;
		}

		/// <summary>
		/// sysdatabases as a temporary table: master and every catalog file in the catalog folder
		/// </summary>
		private void FillSysDatabases()
		{
			using (SqliteCommand clsFill = m_clsConnection.Sqlite.CreateCommand())
			{
				clsFill.CommandText = "create temp table if not exists sysdatabases (name varchar(128)); delete from temp.sysdatabases; " +
					"insert into temp.sysdatabases (name) values ('master')";
				clsFill.ExecuteNonQuery();
				clsFill.CommandText = "insert into temp.sysdatabases (name) values (@name)";
				SqliteParameter clsName = clsFill.CreateParameter();
				clsName.ParameterName = "@name";
				clsFill.Parameters.Add(clsName);
				foreach (string sFile in Directory.GetFiles(OleDbConnection.CatalogFolder(), "*.db"))
				{
					clsName.Value = Path.GetFileNameWithoutExtension(sFile);
					clsFill.ExecuteNonQuery();
				}
			}
		}

		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing) m_clsCommand.Dispose();
			base.Dispose(bDisposing);
		}
	}
}
