// Stand-in for the Grid++Report 6 print-preview ActiveX control (Axgregn6Lib.AxGRPrintViewer): a plain control
// that shows the bound report, filled and with its detail rows, as read-only text when started.
using System.Windows.Forms;
using gregn6Lib;

namespace Axgregn6Lib
{
    public class AxGRPrintViewer : Panel
    {
        private TextBox m_txtReport = new TextBox();

        public GridppReport Report;

        public AxGRPrintViewer()
        {
            m_txtReport.Multiline = true;
            m_txtReport.ReadOnly = true;
            m_txtReport.ScrollBars = ScrollBars.Both;
            m_txtReport.Dock = DockStyle.Fill;
            Controls.Add(m_txtReport);
        }

        public void Start()
        {
            m_txtReport.Text = ((GridppReportClass)Report).ReportText();
        }
    }
}
