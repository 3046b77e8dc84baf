// Stand-in for the Grid++Report 6 designer ActiveX control (Axgrdes6Lib.AxGRDesigner): a plain control that
// shows the bound report's template text for editing; Post puts the edits into the report, Reload shows the
// report's template again.
using System.Windows.Forms;
using gregn6Lib;

namespace Axgrdes6Lib
{
    public class AxGRDesigner : Panel
    {
        private TextBox m_txtTemplate = new TextBox();
        private GridppReport m_clsReport;

        public AxGRDesigner()
        {
            m_txtTemplate.Multiline = true;
            m_txtTemplate.ScrollBars = ScrollBars.Both;
            m_txtTemplate.Dock = DockStyle.Fill;
            Controls.Add(m_txtTemplate);
        }

        public GridppReport Report
        {
            get { return m_clsReport; }
            set { m_clsReport = value; Reload(); }
        }

        public void Post()
        {
            if (m_clsReport != null) ((GridppReportClass)m_clsReport).LoadFromText(m_txtTemplate.Text);
        }

        public void Reload()
        {
            m_txtTemplate.Text = m_clsReport == null ? "" : ((GridppReportClass)m_clsReport).TemplateText();
        }
    }
}
