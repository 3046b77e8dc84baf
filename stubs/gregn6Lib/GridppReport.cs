// Stand-in for Grid++Report 6 (the COM report renderer and printer gregn6Lib), which does not run here.
// A template (.grf) is plain text, one item a line: "Title <text>", "Memo <name>=<text>" (a memo box and its
// text) and "Column <field>" (a column of the detail grid); lines starting with ';' are remarks.
// Print and PrintPreview write the filled report as text, one new file each, into the folder named by the
// environment variable CCMS_PRINTER (default "Printed" in the current folder): the title, every memo box as
// "name=text", then the detail grid's rows, read by running Recordset.QuerySQL through OleDb on the
// database that Recordset.ConnectionString names.
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Text;

namespace gregn6Lib
{
    public interface IGridppReport
    {
        void LoadFromFile(string FileName);
        void SaveToFile(string FileName);
        GRControl ControlByName(string Name);
        GRDetailGrid DetailGrid { get; }
        void Print(bool ShowPrintDialog);
        void PrintPreview(bool ShowModal);
    }

    public interface GridppReport : IGridppReport
    {
    }

    public class GRMemoBox
    {
        public string Text = "";
    }

    public class GRControl
    {
        public string Name;
        public GRMemoBox AsMemoBox = new GRMemoBox();
    }

    public class GRRecordset
    {
        public string ConnectionString = "";
        public string QuerySQL = "";
    }

    public class GRDetailGrid
    {
        public List<string> Columns = new List<string>();
        public GRRecordset Recordset = new GRRecordset();
    }

    public class GridppReportClass : GridppReport
    {
        private string m_sTitle = "";
        private List<GRControl> m_lstControls = new List<GRControl>();
        private GRDetailGrid m_clsDetailGrid = new GRDetailGrid();

        public GRDetailGrid DetailGrid
        {
            get { return m_clsDetailGrid; }
        }

        /// <summary>The named control, or null when the template has none of that name.</summary>
        public GRControl ControlByName(string Name)
        {
            return m_lstControls.Find(c => string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        public void LoadFromFile(string FileName)
        {
            LoadFromText(File.ReadAllText(FileName, Encoding.UTF8));
            if (m_sTitle == "") m_sTitle = Path.GetFileNameWithoutExtension(FileName);
        }

        public void SaveToFile(string FileName)
        {
            File.WriteAllText(FileName, TemplateText(), new UTF8Encoding(false));
        }

        /// <summary>
        /// ShowPrintDialog is ignored and nothing reaches a printer, whereas Grid++Report shows the
        /// print dialog when it is true. PrintPreview likewise ignores ShowModal and opens no
        /// preview window.
        /// </summary>
        public void Print(bool ShowPrintDialog)
        {
            WriteReport("print");
        }

        public void PrintPreview(bool ShowModal)
        {
            WriteReport("preview");
        }

        internal void LoadFromText(string sText)
        {
            m_sTitle = "";
            m_lstControls.Clear();
            m_clsDetailGrid.Columns.Clear();
            foreach (string sRaw in sText.Split('\n'))
            {
                string sLine = sRaw.TrimEnd('\r');
                if (sLine.StartsWith("Title "))
                    m_sTitle = sLine.Substring(6).Trim();
                else if (sLine.StartsWith("Column "))
                    m_clsDetailGrid.Columns.Add(sLine.Substring(7).Trim());
                else if (sLine.StartsWith("Memo "))
                {
                    int iEq = sLine.IndexOf('=');
                    GRControl clsControl = new GRControl();
                    clsControl.Name = (iEq < 0 ? sLine.Substring(5) : sLine.Substring(5, iEq - 5)).Trim();
                    clsControl.AsMemoBox.Text = iEq < 0 ? "" : sLine.Substring(iEq + 1);
                    m_lstControls.Add(clsControl);
                }
            }
        }

        internal string TemplateText()
        {
            StringBuilder sbText = new StringBuilder();
            sbText.Append("Title ").Append(m_sTitle).Append("\r\n");
            foreach (GRControl clsControl in m_lstControls)
                sbText.Append("Memo ").Append(clsControl.Name).Append('=').Append(clsControl.AsMemoBox.Text).Append("\r\n");
            foreach (string sColumn in m_clsDetailGrid.Columns)
                sbText.Append("Column ").Append(sColumn).Append("\r\n");
            return sbText.ToString();
        }

        private void WriteReport(string sKind)
        {
            string sFolder = Environment.GetEnvironmentVariable("CCMS_PRINTER");
            if (string.IsNullOrEmpty(sFolder)) sFolder = Path.Combine(Directory.GetCurrentDirectory(), "Printed");
            string sText = ReportText();
            Directory.CreateDirectory(sFolder);
            string sStem = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + sKind + "-" + m_sTitle;
            string sFile = Path.Combine(sFolder, sStem + ".txt");
            for (int i = 2; File.Exists(sFile); i++) sFile = Path.Combine(sFolder, sStem + "-" + i + ".txt");
            File.WriteAllText(sFile, sText, new UTF8Encoding(false));
        }

        /// <summary>The filled report as text: title, memo boxes, then the detail grid's rows.</summary>
        internal string ReportText()
        {
            StringBuilder sbText = new StringBuilder();
            sbText.Append(m_sTitle).Append("\r\n");
            foreach (GRControl clsControl in m_lstControls)
                sbText.Append(clsControl.Name).Append('=').Append(clsControl.AsMemoBox.Text).Append("\r\n");
            if (m_clsDetailGrid.Recordset.QuerySQL.Trim() != "")
            {
                using (OleDbConnection clsConnection = new OleDbConnection(m_clsDetailGrid.Recordset.ConnectionString))
                {
                    clsConnection.Open();
                    OleDbCommand clsCommand = clsConnection.CreateCommand();
                    clsCommand.CommandText = m_clsDetailGrid.Recordset.QuerySQL;
                    using (OleDbDataReader clsReader = clsCommand.ExecuteReader())
                    {
                        List<string> lstColumns = new List<string>(m_clsDetailGrid.Columns);
                        if (lstColumns.Count == 0)
                            for (int i = 0; i < clsReader.FieldCount; i++) lstColumns.Add(clsReader.GetName(i));
                        sbText.Append(string.Join("\t", lstColumns.ToArray())).Append("\r\n");
                        while (clsReader.Read())
                        {
                            List<string> lstValues = new List<string>();
                            foreach (string sColumn in lstColumns)
                            {
                                int iField = FieldIndex(clsReader, sColumn);
                                lstValues.Add(iField < 0 ? "" : clsReader.GetValue(iField).ToString().Trim());
                            }
                            sbText.Append(string.Join("\t", lstValues.ToArray())).Append("\r\n");
                        }
                    }
                }
            }
            return sbText.ToString();
        }

        private static int FieldIndex(OleDbDataReader clsReader, string sColumn)
        {
            for (int i = 0; i < clsReader.FieldCount; i++)
                if (string.Equals(clsReader.GetName(i), sColumn, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }
}
