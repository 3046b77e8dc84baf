using System;
using System.Windows.Forms;

namespace Bus.Customer
{
    /// <summary>
    /// frmInputInvoice with the buyer type as well; on OK m_sCurUserKind holds its code "01" to "04",
    /// the codes InvoiceExporter writes.
    /// </summary>
    public class frmInputInvoice1 : frmInputInvoice
    {
        public System.Windows.Forms.ComboBox cboUserKind;
        public System.Windows.Forms.Label lblUserKind;

        /// <summary>
        /// This default "01" stays in effect unless OK is clicked.
        /// </summary>
        public string m_sCurUserKind = "01";

        public frmInputInvoice1()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Index 0 to 3 gives "01" to "04". The list starts at index 0, so "00" arises only if
            // the selection is cleared.
            m_sCurUserKind = (cboUserKind.SelectedIndex + 1).ToString("D2");
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.cboUserKind = new System.Windows.Forms.ComboBox();
            this.lblUserKind = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboUserKind
            // 
            this.cboUserKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUserKind.Items.AddRange(new object[] { "其他个人", "工商户", "企业", "行政事业单位及其他" });
            this.cboUserKind.Location = new System.Drawing.Point(300, 25);
            this.cboUserKind.Name = "cboUserKind";
            this.cboUserKind.Size = new System.Drawing.Size(120, 20);
            this.cboUserKind.TabIndex = 64;
            this.cboUserKind.SelectedIndex = 0;
            // 
            // lblUserKind
            // 
            this.lblUserKind.AutoSize = true;
            this.lblUserKind.BackColor = System.Drawing.Color.Transparent;
            this.lblUserKind.Location = new System.Drawing.Point(297, 10);
            this.lblUserKind.Name = "lblUserKind";
            this.lblUserKind.Size = new System.Drawing.Size(65, 12);
            this.lblUserKind.TabIndex = 63;
            this.lblUserKind.Text = "购买方类型";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmInputInvoice1
            // 
            this.Controls.Add(this.cboUserKind);
            this.Controls.Add(this.lblUserKind);
            this.Name = "frmInputInvoice1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
