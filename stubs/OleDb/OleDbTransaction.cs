// Stand-in for System.Data.OleDb.OleDbTransaction: a Mono.Data.Sqlite transaction on the connection of
// OleDbConnection. Once committed or rolled back it is finished: its Connection is null, a second Commit
// or Rollback throws, and a command that still holds it runs outside it (see OleDbCommand).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class OleDbTransaction : DbTransaction
	{
		private OleDbConnection m_clsConnection;
		private readonly SqliteTransaction m_clsTransaction;
		private readonly IsolationLevel m_eIsolationLevel;

		internal OleDbTransaction(OleDbConnection clsConnection, SqliteTransaction clsTransaction)
		{
			m_clsConnection = clsConnection;
			m_clsTransaction = clsTransaction;
			m_eIsolationLevel = clsTransaction.IsolationLevel;
		}

		protected override DbConnection DbConnection
		{
			get { return m_clsConnection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return m_eIsolationLevel; }
		}

		public override void Commit()
		{
			CheckActive();
			m_clsTransaction.Commit();
			m_clsConnection = null;
		}

		public override void Rollback()
		{
			CheckActive();
			m_clsTransaction.Rollback();
			m_clsConnection = null;
		}

		private void CheckActive()
		{
			if (m_clsConnection == null || m_clsConnection.Sqlite == null)
				throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
		}

		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing && m_clsConnection != null && m_clsConnection.Sqlite != null) Rollback();
			base.Dispose(bDisposing);
		}
	}
}
