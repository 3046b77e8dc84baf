using System;
using System.Windows.Forms;
using Brametia.Files;
using Bus.Public;
using gregn6Lib;

namespace App.Controller
{
    /// <summary>
    /// 报表预览：在预览控件中显示已填好的报表，可从预览打印
    /// </summary>
    public sealed class PrintViewCtr
    {
        private Form m_frmPrintView;
        private Axgregn6Lib.AxGRPrintViewer m_axPrintViewer;
        private ToolStripButton m_btnPrint;
        private GridppReport m_clsReport;
        private IniFile m_clsIniFile;

        public Form PrintViewForm { get { return m_frmPrintView; } }

        public PrintViewCtr(GridppReport clsReport)
        {
            m_clsReport = clsReport;
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_frmPrintView = new Form();
            m_frmPrintView.Size = new System.Drawing.Size(1000, 700);
            m_frmPrintView.StartPosition = FormStartPosition.CenterScreen;
            m_axPrintViewer = new Axgregn6Lib.AxGRPrintViewer();
            m_axPrintViewer.Dock = DockStyle.Fill;
            m_btnPrint = new ToolStripButton(m_clsIniFile.ReadFile("frmPrintView", "btnPrint"));
            ToolStrip tbrPrint = new ToolStrip();
            tbrPrint.Items.Add(m_btnPrint);
            m_frmPrintView.Controls.Add(m_axPrintViewer);
            m_frmPrintView.Controls.Add(tbrPrint);
            m_frmPrintView.Load += new EventHandler(m_frmPrintView_Load);
            m_btnPrint.Click += new EventHandler(btnPrint_Click);
        }

        private void m_frmPrintView_Load(object sender, EventArgs e)
        {
            try
            {
                m_axPrintViewer.Report = m_clsReport;
                m_axPrintViewer.Start();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                m_clsReport.Print(true);
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
