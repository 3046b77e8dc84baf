// Stands in for Microsoft.Office.Interop.Excel (Excel automation), which 013 XlsFile drives; Excel
// is not served here. Only the members XlsFile calls. Cells are held in memory as Excel holds
// Value2: numbers as double, TRUE/FALSE as bool, other text as string. SaveAs writes the workbook
// as tab-separated text, each sheet a line "#sheet<TAB>name" followed by its rows from row 1
// (\t, \n, \r, \\ and a leading # escaped with a backslash); Open reads that back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlWBATemplate { xlWBATWorksheet = -4167 }

	public enum XlSaveAsAccessMode { xlNoChange = 1 }

	/// <summary>
	/// The automation server. It runs as a process of its own (lasting until it is killed or this
	/// program ends), and its main window's handle is that process's id.
	/// </summary>
	public class ApplicationClass
	{
		private Process m_clsProcess;
		private Workbooks m_clsWorkbooks = new Workbooks();

		public ApplicationClass()
		{
			ProcessStartInfo info = new ProcessStartInfo("tail", "--pid=" + Process.GetCurrentProcess().Id + " -f /dev/null");
			info.UseShellExecute = false;
			m_clsProcess = Process.Start(info);
		}
		public Workbooks Workbooks
		{
			get { return m_clsWorkbooks; }
		}
		public int Hwnd
		{
			get { return m_clsProcess.Id; }
		}
		/// <summary>
		/// Closes the workbooks without saving; the process stays until it is killed.
		/// </summary>
		public void Quit()
		{
			m_clsWorkbooks.m_lstBooks.Clear();
		}
	}

	public class Workbooks
	{
		internal List<Workbook> m_lstBooks = new List<Workbook>();

		/// <summary>
		/// A new workbook with one empty worksheet, "Sheet1".
		/// </summary>
		public Workbook Add(object Template)
		{
			if (!(Template is XlWBATemplate)) throw new NotSupportedException("Only a new worksheet template.");
			Workbook book = new Workbook(this);
			book.Worksheets.Add(null, null, null, null);
			m_lstBooks.Add(book);
			return book;
		}
		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
			object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
		{
			Workbook book = new Workbook(this);
			Worksheet sheet = null;
			int iRow = 0;
			foreach (string sLine in File.ReadAllLines(Filename, Encoding.UTF8))
			{
				if (sLine.StartsWith("#sheet\t"))
				{
					sheet = (Worksheet)book.Worksheets.Add(null, null, null, null);
					book.Worksheets.m_lstSheets.Remove(sheet);
					book.Worksheets.m_lstSheets.Add(sheet);
					sheet.Name = sLine.Substring(7);
					iRow = 0;
					continue;
				}
				if (sheet == null) throw new COMException("Not a workbook: " + Filename);
				iRow++;
				string[] sFields = sLine.Split('\t');
				for (int iColumn = 1; iColumn <= sFields.Length; iColumn++)
					sheet.SetCell(iRow, iColumn, Unescape(sFields[iColumn - 1]));
			}
			if (sheet == null) throw new COMException("Not a workbook: " + Filename);
			book.Worksheets.m_clsActive = book.Worksheets.m_lstSheets[0];
			m_lstBooks.Add(book);
			return book;
		}
		private static string Unescape(string sField)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < sField.Length; i++)
			{
				char c = sField[i];
				if (c == '\\' && i + 1 < sField.Length)
				{
					c = sField[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public class Workbook
	{
		private Workbooks m_clsOwner;
		private Sheets m_clsSheets = new Sheets();

		internal Workbook(Workbooks clsOwner)
		{
			m_clsOwner = clsOwner;
		}
		public Sheets Worksheets
		{
			get { return m_clsSheets; }
		}
		public Sheets Sheets
		{
			get { return m_clsSheets; }
		}
		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
			object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
			object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Worksheet sheet in m_clsSheets.m_lstSheets)
			{
				sb.Append("#sheet\t").Append(sheet.Name).Append('\n');
				int iRows = 0, iColumns = 0;
				foreach (KeyValuePair<int, int> cell in sheet.m_dicCells.Keys)
				{
					iRows = Math.Max(iRows, cell.Key);
					iColumns = Math.Max(iColumns, cell.Value);
				}
				for (int iRow = 1; iRow <= iRows; iRow++)
				{
					for (int iColumn = 1; iColumn <= iColumns; iColumn++)
					{
						if (iColumn > 1) sb.Append('\t');
						sb.Append(Escape(sheet.GetCell(iRow, iColumn)));
					}
					sb.Append('\n');
				}
			}
			File.WriteAllText((string)Filename, sb.ToString(), new UTF8Encoding(false));
		}
		/// <summary>
		/// Closes without saving.
		/// </summary>
		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			m_clsOwner.m_lstBooks.Remove(this);
		}
		private static string Escape(object objValue)
		{
			if (objValue == null) return "";
			if (objValue is bool) return (bool)objValue ? "TRUE" : "FALSE";
			if (objValue is double) return ((double)objValue).ToString("R", CultureInfo.InvariantCulture);
			string s = ((string)objValue).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
			return s.StartsWith("#") ? "\\" + s : s;
		}
	}

	public class Sheets
	{
		internal List<Worksheet> m_lstSheets = new List<Worksheet>();
		internal Worksheet m_clsActive;
		private int m_iAdded;

		/// <summary>
		/// Adds a worksheet before the active one and makes it active, named as Excel numbers them.
		/// </summary>
		public object Add(object Before, object After, object Count, object Type)
		{
			Worksheet sheet = new Worksheet(this, "Sheet" + (++m_iAdded));
			m_lstSheets.Insert(m_clsActive == null ? 0 : m_lstSheets.IndexOf(m_clsActive), sheet);
			m_clsActive = sheet;
			return sheet;
		}
		public object this[object Index]
		{
			get
			{
				if (Index is string)
				{
					foreach (Worksheet sheet in m_lstSheets)
						if (string.Equals(sheet.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) return sheet;
				}
				else
				{
					int i = Convert.ToInt32(Index);
					if (i >= 1 && i <= m_lstSheets.Count) return m_lstSheets[i - 1];
				}
				throw new COMException("Invalid index.", unchecked((int)0x8002000B));
			}
		}
	}

	public class Worksheet
	{
		private Sheets m_clsSheets;
		private string m_sName;
		internal Dictionary<KeyValuePair<int, int>, object> m_dicCells = new Dictionary<KeyValuePair<int, int>, object>();

		internal Worksheet(Sheets clsSheets, string sName)
		{
			m_clsSheets = clsSheets;
			m_sName = sName;
		}
		public string Name
		{
			get { return m_sName; }
			set
			{
				foreach (Worksheet sheet in m_clsSheets.m_lstSheets)
					if (sheet != this && string.Equals(sheet.m_sName, value, StringComparison.OrdinalIgnoreCase))
						throw new COMException("Cannot rename a sheet to the same name as another sheet.");
				if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(@"\/?*[]:".ToCharArray()) >= 0)
					throw new COMException("The sheet name is not valid.");
				m_sName = value;
			}
		}
		public Range Cells
		{
			get { return new Range(this, 1, 1, 1048576, 16384); }
		}
		/// <summary>
		/// The smallest range holding every used cell; A1 on an empty sheet.
		/// </summary>
		public Range UsedRange
		{
			get
			{
				if (m_dicCells.Count == 0) return new Range(this, 1, 1, 1, 1);
				int iTop = int.MaxValue, iLeft = int.MaxValue, iBottom = 0, iRight = 0;
				foreach (KeyValuePair<int, int> cell in m_dicCells.Keys)
				{
					iTop = Math.Min(iTop, cell.Key);
					iBottom = Math.Max(iBottom, cell.Key);
					iLeft = Math.Min(iLeft, cell.Value);
					iRight = Math.Max(iRight, cell.Value);
				}
				return new Range(this, iTop, iLeft, iBottom - iTop + 1, iRight - iLeft + 1);
			}
		}
		/// <summary>
		/// The range between two A1-style cells ("B3"), or the one range Cell1 names ("A1:B3").
		/// </summary>
		public Range get_Range(object Cell1, object Cell2)
		{
			string[] sCells = ((string)Cell1).Split(':');
			string sLast = Cell2 is string ? (string)Cell2 : sCells[sCells.Length - 1];
			int iRow1, iColumn1, iRow2, iColumn2;
			ParseCell(sCells[0], out iRow1, out iColumn1);
			ParseCell(sLast, out iRow2, out iColumn2);
			return new Range(this, Math.Min(iRow1, iRow2), Math.Min(iColumn1, iColumn2),
				Math.Abs(iRow2 - iRow1) + 1, Math.Abs(iColumn2 - iColumn1) + 1);
		}
		private static void ParseCell(string sCell, out int iRow, out int iColumn)
		{
			string s = sCell.Replace("$", "").Trim().ToUpperInvariant();
			int i = 0;
			iColumn = 0;
			while (i < s.Length && s[i] >= 'A' && s[i] <= 'Z') iColumn = iColumn * 26 + s[i++] - 'A' + 1;
			if (iColumn == 0 || iColumn > 16384 || !int.TryParse(s.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out iRow) || iRow < 1)
				throw new COMException("Not a cell: " + sCell);
		}
		internal object GetCell(int iRow, int iColumn)
		{
			object objValue;
			m_dicCells.TryGetValue(new KeyValuePair<int, int>(iRow, iColumn), out objValue);
			return objValue;
		}
		/// <summary>
		/// Stores a value as Excel does for Value2: numbers and dates become double, text that
		/// reads as a number or as TRUE/FALSE becomes that, and null or "" empties the cell.
		/// </summary>
		internal void SetCell(int iRow, int iColumn, object objValue)
		{
			KeyValuePair<int, int> key = new KeyValuePair<int, int>(iRow, iColumn);
			double d;
			if (objValue is DateTime) objValue = ((DateTime)objValue).ToOADate();
			else if (objValue is string)
			{
				string s = (string)objValue;
				if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) objValue = d;
				else if (string.Equals(s, "TRUE", StringComparison.OrdinalIgnoreCase)) objValue = true;
				else if (string.Equals(s, "FALSE", StringComparison.OrdinalIgnoreCase)) objValue = false;
				else if (s.Length == 0) objValue = null;
			}
			else if (objValue != null && !(objValue is bool)) objValue = Convert.ToDouble(objValue, CultureInfo.InvariantCulture);
			if (objValue == null) m_dicCells.Remove(key);
			else m_dicCells[key] = objValue;
		}
	}

	public class Range
	{
		private Worksheet m_clsSheet;
		private int m_iRow, m_iColumn, m_iRows, m_iColumns, m_iCount;

		internal Range(Worksheet clsSheet, int iRow, int iColumn, int iRows, int iColumns)
		{
			m_clsSheet = clsSheet;
			m_iRow = iRow;
			m_iColumn = iColumn;
			m_iRows = iRows;
			m_iColumns = iColumns;
			m_iCount = iRows * iColumns;
		}
		/// <summary>
		/// The cell at a 1-based row and column counted from this range's top-left cell.
		/// </summary>
		public object this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(m_clsSheet, m_iRow + Convert.ToInt32(RowIndex) - 1, m_iColumn + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
		}
		public Range Rows
		{
			get { Range rows = new Range(m_clsSheet, m_iRow, m_iColumn, m_iRows, m_iColumns); rows.m_iCount = m_iRows; return rows; }
		}
		public Range Columns
		{
			get { Range columns = new Range(m_clsSheet, m_iRow, m_iColumn, m_iRows, m_iColumns); columns.m_iCount = m_iColumns; return columns; }
		}
		public int Count
		{
			get { return m_iCount; }
		}
		/// <summary>
		/// One cell's value, or for several cells a two-dimensional array indexed from 1. A value
		/// set on several cells fills each from the array at the same place (a one-dimensional
		/// array fills every row), or with the same value.
		/// </summary>
		public object Value2
		{
			get
			{
				if (m_iRows == 1 && m_iColumns == 1) return m_clsSheet.GetCell(m_iRow, m_iColumn);
				object[,] values = (object[,])Array.CreateInstance(typeof(object), new int[] { m_iRows, m_iColumns }, new int[] { 1, 1 });
				for (int i = 1; i <= m_iRows; i++)
					for (int j = 1; j <= m_iColumns; j++)
						values[i, j] = m_clsSheet.GetCell(m_iRow + i - 1, m_iColumn + j - 1);
				return values;
			}
			set
			{
				Array array = value as Array;
				for (int i = 0; i < m_iRows; i++)
					for (int j = 0; j < m_iColumns; j++)
					{
						object objValue = value;
						if (array != null && array.Rank == 2)
						{
							int r = array.GetLowerBound(0) + i, c = array.GetLowerBound(1) + j;
							objValue = r <= array.GetUpperBound(0) && c <= array.GetUpperBound(1) ? array.GetValue(r, c) : null;
						}
						else if (array != null)
							objValue = j < array.Length ? array.GetValue(array.GetLowerBound(0) + j) : null;
						m_clsSheet.SetCell(m_iRow + i, m_iColumn + j, objValue);
					}
			}
		}
	}
}
