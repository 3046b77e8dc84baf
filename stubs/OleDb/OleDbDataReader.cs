// Stand-in for System.Data.OleDb.OleDbDataReader: reads a Mono.Data.Sqlite reader. SQLite gives whole
// numbers as Int64 where the column is not declared int (count(*), sum(), identity ids); they come back as
// Int32 where they fit, as SQL Server's int does, unless the column is declared bigint. Columns of
// expressions have no declared type and take each row's own type (object).
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class OleDbDataReader : DbDataReader
	{
		private readonly SqliteDataReader m_clsReader;

		internal OleDbDataReader(SqliteDataReader clsReader)
		{
			m_clsReader = clsReader;
		}

		public override int Depth { get { return m_clsReader.Depth; } }
		public override int FieldCount { get { return m_clsReader.FieldCount; } }
		public override bool HasRows { get { return m_clsReader.HasRows; } }
		public override bool IsClosed { get { return m_clsReader.IsClosed; } }
		public override int RecordsAffected { get { return m_clsReader.RecordsAffected; } }
		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

		public override bool Read() { return m_clsReader.Read(); }
		public override bool NextResult() { return m_clsReader.NextResult(); }
		public override void Close() { m_clsReader.Close(); }
		public override DataTable GetSchemaTable() { return m_clsReader.GetSchemaTable(); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override string GetName(int ordinal) { return m_clsReader.GetName(ordinal); }
		public override int GetOrdinal(string name) { return m_clsReader.GetOrdinal(name); }
		public override string GetDataTypeName(int ordinal) { return m_clsReader.GetDataTypeName(ordinal); }
		public override bool IsDBNull(int ordinal) { return m_clsReader.IsDBNull(ordinal); }

		public override Type GetFieldType(int ordinal)
		{
			if (m_clsReader.GetDataTypeName(ordinal) == "") return typeof(object);
			Type clsType = m_clsReader.GetFieldType(ordinal);
			return clsType == typeof(long) && !IsBigInt(ordinal) ? typeof(int) : clsType;
		}

		public override object GetValue(int ordinal)
		{
			object objValue = m_clsReader.GetValue(ordinal);
			if (objValue is long && (long)objValue >= int.MinValue && (long)objValue <= int.MaxValue && !IsBigInt(ordinal))
				return (int)(long)objValue;
			return objValue;
		}

		public override int GetValues(object[] values)
		{
			int iCount = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < iCount; i++) values[i] = GetValue(i);
			return iCount;
		}

		/// <summary>
		/// The typed getters convert through Convert here, so a long column read with GetInt32
		/// works and DBNull read with GetString gives an empty string. The real OleDbDataReader
		/// converts nothing and throws InvalidCastException when the column holds another type.
		/// </summary>
		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
		public override Guid GetGuid(int ordinal) { return m_clsReader.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			return m_clsReader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{
			return m_clsReader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		private bool IsBigInt(int ordinal)
		{
			return m_clsReader.GetDataTypeName(ordinal).StartsWith("bigint", StringComparison.OrdinalIgnoreCase);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_clsReader.Dispose();
			base.Dispose(disposing);
		}
	}
}
