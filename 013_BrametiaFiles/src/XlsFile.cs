#region Naminespace
using System;
#endregion

namespace Brametia.Files
{
	/// <summary>
	/// Operate Excel XLS File
	/// </summary>
	public class XlsFile
	{
		#region Filed parameters
		/// <summary>
		/// Each instance starts its own Excel process in the constructor, and only Close ends it,
		/// so every instance needs exactly one Close call.
		/// </summary>
		private Microsoft.Office.Interop.Excel.ApplicationClass m_xlsApplication;
		private Microsoft.Office.Interop.Excel.Workbook m_xlsWorkbook;
		private Microsoft.Office.Interop.Excel.Worksheet m_xlsWorksheet;
		private string m_sCurFileName;
		[System.Runtime.InteropServices.DllImport("User32.dll",CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int GetWindowThreadProcessId(IntPtr hwnd,out int ID);
		#endregion
	
		#region Read only
		/// <summary>
		///  Gets the UsedRows on the current worksheet.
		/// </summary>
		public int UsedRows
		{ 
			// Counts rows of the used range, which begins at the first used cell and not always at
			// row 1, so it need not equal the last used row number.
			get{ return m_xlsWorksheet.UsedRange.Rows.Count; }
		}
		/// <summary>
		///  Gets the UsedColumns of the current worksheet.
		/// </summary>
		public int UsedColumns
		{ 
			get{ return m_xlsWorksheet.UsedRange.Columns.Count; }
		}
		#endregion
	
		#region Public methods
		/// <summary>
		/// Construction function
		/// </summary>
		public XlsFile()
		{
			// Starting the automation server here means even an instance that never opens a file
			// leaves a running Excel process until Close is called.
			m_xlsApplication=new Microsoft.Office.Interop.Excel.ApplicationClass();
		}
		/// <summary>
		///  Create a XLS file, the default worksheet is "Sheet1" 
		/// </summary>
		/// <param name="sFileName">Excel Book file Name</param>
		public void Create(string sFileName)
		{
			m_xlsWorkbook=m_xlsApplication.Workbooks.Add(
				Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
			// The workbook already holds one sheet from the template, so after this Add it has
			// two, and the added sheet becomes the current one.
			m_xlsWorksheet=(Microsoft.Office.Interop.Excel.Worksheet)m_xlsWorkbook.Worksheets.Add(objMiss,objMiss,objMiss,objMiss);
			m_sCurFileName=sFileName;
		}
		/// <summary>
		/// Create a XLS file and named.
		/// </summary>
		/// <param name="sFileName">XLS Worksheet file name</param>
		/// <param name="sWorksheetName">Named the new worksheet file name.</param>
		public void Create(string sFileName, string sWorksheetName)
		{
			m_xlsWorkbook=m_xlsApplication.Workbooks.Add(
				Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
			m_xlsWorksheet=(Microsoft.Office.Interop.Excel.Worksheet)m_xlsWorkbook.Worksheets.Add(objMiss,objMiss,objMiss,objMiss);
			// Renaming fails if another sheet already has this name or the name is not allowed by
			// Excel.
			m_xlsWorksheet.Name=sWorksheetName;
			m_sCurFileName=sFileName;			
		}
		/// <summary>
		/// Open a exist Excel XLS file
		/// </summary>
		/// <param name="sFileName">XLS Book file name</param>
		public void Open(string sFileName)
		{
			// Passes false for UpdateLinks, true for IgnoreReadOnlyRecommended and true for
			// Editable. The current file name is set here, so Save after Open writes to this file.
			m_xlsWorkbook=m_xlsApplication.Workbooks.Open(
				sFileName,objMiss,false,objMiss,objMiss,objMiss,true,objMiss,objMiss,
				true,objMiss,objMiss,objMiss,objMiss,objMiss);
			m_xlsWorksheet=(Microsoft.Office.Interop.Excel.Worksheet)m_xlsWorkbook.Sheets[1];
			m_sCurFileName=sFileName;
		}
		/// <summary>
		/// Open a exist Excel XLS file
		/// </summary>
		/// <param name="strFileName">XLS Book file name</param>
		/// <param name="strWorksheet">exist worksheet name.</param>
		public bool Open(string strFileName, string strWorksheet)
		{
			m_xlsWorkbook=m_xlsApplication.Workbooks.Open(
				strFileName,objMiss,false,objMiss,objMiss,objMiss,true,objMiss,objMiss,
				true,objMiss,objMiss,objMiss,objMiss,objMiss);
			// Throws when no sheet has this name, so the method never returns false.
			m_xlsWorksheet=(Microsoft.Office.Interop.Excel.Worksheet)m_xlsWorkbook.Sheets[strWorksheet];
			m_sCurFileName=strFileName;
			return true;	
		}
		/// <summary>
		/// Read the Excel cell
		/// </summary>
		/// <param name="iRow">Cell's xValue.</param>
		/// <param name="iColumn">Cell's yValue.</param>
		public object Read(int iRow, int iColumn)
		{
			// Row and column are 1-based, and a value below 1 gives null rather than an error.
			if(iRow<=0||iColumn<=0||m_xlsWorksheet==null) return null;
			return ((Microsoft.Office.Interop.Excel.Range)m_xlsWorksheet.Cells[iRow,iColumn]).Value2;
		}
		/// <summary>
		/// Read the Excel cell
		/// </summary>
		/// <param name="sRow">Cell's Row name.</param>
		/// <param name="sColumn">Cell's Column name.</param>
		public object Read(string sRow,string sColumn)
		{
			if(m_xlsWorksheet==null) return null;
			// Builds an A1-style address with the column first: row "3" and column "B" give "B3".
			string sRange=sColumn+sRow;
			return m_xlsWorksheet.get_Range(sRange,sRange).Value2;
		}
		/// <summary>
		/// Read a range by these two cells.
		/// </summary>
		/// <param name="sLeftTopCell">Left-Top cell name eg:="A1".</param>
		/// <param name="sRightButtomCell">Right-Buttom cell name eg:="B1".</param>
		public object ReadRange(string sLeftTopCell, string sRightButtomCell)
		{
			if(m_xlsWorksheet==null) return null;
			// For a range of more than one cell, Value2 comes back as a two-dimensional array
			// indexed from 1.
			return m_xlsWorksheet.get_Range(sLeftTopCell,sRightButtomCell).Value2;
		}
		/// <summary>
		/// Write a string to the cell.
		/// </summary>
		/// <param name="iRow">Cell's xValue.</param>
		/// <param name="iColumn">Cell's yValue.</param>
		public void Write(int iRow, int iColumn,object objValue)
		{
			((Microsoft.Office.Interop.Excel.Range)m_xlsWorksheet.Cells[iRow,iColumn]).Value2=objValue;
		}
		/// <summary>
		/// Write a string to the cell.
		/// </summary>
		/// <param name="sRow">Cell's Row name.</param>
		/// <param name="sColumn">Cell's Column name.</param>
		public void Write(string sRow, string sColumn,object objValue)
		{
			// Unlike Read, there is no null check here, so calling this before Create or Open
			// throws.
			string sRange=sColumn+sRow;
			m_xlsWorksheet.get_Range(sRange,sRange).Value2=objValue;
		}
		/// <summary>
		/// Write a string to speicfied range.
		/// </summary>
		/// <param name="sLeftTopCell">Left-Top cell name eg:="A1".</param>
		/// <param name="sRightButtomCell">Right-Buttom cell name eg:="B1".</param>
		public void WriteRange(string sLeftTopCell, string sRightButtomCell,object objValue)
		{
			m_xlsWorksheet.get_Range(sLeftTopCell,sRightButtomCell).Value2=objValue;
		}
		/// <summary>
		/// Save the Excel file under the current file name.
		/// </summary>
		public void Save()
		{
			// Uses SaveAs under the name given to Create or Open, and does nothing when no workbook is
			// open.
			if(m_xlsWorkbook!=null)
				m_xlsWorkbook.SaveAs(m_sCurFileName,objMiss,objMiss,objMiss,objMiss,objMiss,
									 Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,objMiss,
									 objMiss,objMiss,objMiss,objMiss);
		}
        /// <summary>
		/// Close the workbook and Excel.Application
		/// </summary>
		public void Close()
		{
			// Discards unsaved changes, so call Save first.
			m_xlsWorkbook.Close(false,objMiss,objMiss);
            m_xlsApplication.Quit();
            // Quit alone may leave the process running while COM references are still held, so the
            // process is found through the main window handle and killed. The handle must be read
            // while the application object is still alive.
            IntPtr t = new IntPtr(m_xlsApplication.Hwnd);
            int k = 0;
            GetWindowThreadProcessId(t,out k); 
            System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(k);
            // Kills whichever process owns that window, including any other workbooks it had open.
            p.Kill();
		    m_xlsWorkbook=null;
		    m_xlsApplication=null;
		}
		#endregion
	
		/// <summary>
		/// Passed for each optional COM parameter so that Excel uses its own default.
		/// </summary>
		private object objMiss = System.Type.Missing;
	}    
}    
