// Stand-in for System.Data.OleDb.OleDbDataAdapter: fills a DataSet from the select of an OleDbCommand
// (the filling itself is DbDataAdapter's).
using System.Data.Common;

namespace System.Data.OleDb
{
	internal sealed class OleDbDataAdapter : DbDataAdapter
	{
		public OleDbDataAdapter(string sSelectCommandText, OleDbConnection clsConnection)
		{
			SelectCommand = new OleDbCommand(sSelectCommandText, clsConnection);
		}
	}
}
