using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmWSellMgt
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.tbrWSellMgt = new ToolStrip();
            this.btnAccount = new ToolStripButton();
            this.btnCharge = new ToolStripButton();
            this.btnRequest = new ToolStripButton();
            this.btnOther = new ToolStripButton();
            this.btnOther1 = new ToolStripButton();
            this.btnDestroyed = new ToolStripButton();
            this.btnReturn = new ToolStripButton();
            this.pnlFind = new Panel();
            this.lblField = new Label();
            this.cboField = new ComboBox();
            this.lblValue = new Label();
            this.txtValue = new TextBox();
            this.btnQuery = new Button();
            this.trevArea = new TreeView();
            this.lstvUser = new ListView();
            this.clmID = new ColumnHeader();
            this.clmName = new ColumnHeader();
            this.clmAddress = new ColumnHeader();
            this.clmStatus = new ColumnHeader();
            this.clmPaperwork = new ColumnHeader();
            this.clmPhone = new ColumnHeader();
            this.clmUpdateDate = new ColumnHeader();
            this.tbrWSellMgt.SuspendLayout();
            this.pnlFind.SuspendLayout();
            this.SuspendLayout();
            this.tbrWSellMgt.Items.AddRange(new ToolStripItem[] { this.btnAccount, this.btnCharge, this.btnRequest, this.btnOther, this.btnOther1, this.btnDestroyed, this.btnReturn });
            this.tbrWSellMgt.Dock = DockStyle.Left;
            this.tbrWSellMgt.Font = new Font("Tahoma", 18F);
            this.tbrWSellMgt.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrWSellMgt.Location = new Point(0, 0);
            this.tbrWSellMgt.Name = "tbrWSellMgt";
            this.tbrWSellMgt.Size = new Size(128, 564);
            this.tbrWSellMgt.TabIndex = 0;
            this.btnAccount.Name = "btnAccount";
            this.btnAccount.Size = new Size(125, 33);
            this.btnCharge.Name = "btnCharge";
            this.btnCharge.Size = new Size(125, 33);
            this.btnRequest.Name = "btnRequest";
            this.btnRequest.Size = new Size(125, 33);
            this.btnOther.Name = "btnOther";
            this.btnOther.Size = new Size(125, 33);
            this.btnOther1.Name = "btnOther1";
            this.btnOther1.Size = new Size(125, 33);
            this.btnDestroyed.Name = "btnDestroyed";
            this.btnDestroyed.Size = new Size(125, 33);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new Size(125, 33);
            this.pnlFind.Controls.Add(this.lblField);
            this.pnlFind.Controls.Add(this.cboField);
            this.pnlFind.Controls.Add(this.lblValue);
            this.pnlFind.Controls.Add(this.txtValue);
            this.pnlFind.Controls.Add(this.btnQuery);
            this.pnlFind.Dock = DockStyle.Top;
            this.pnlFind.Name = "pnlFind";
            this.pnlFind.Size = new Size(100, 53);
            this.pnlFind.TabIndex = 1;
            this.lblField.Location = new Point(15, 17);
            this.lblField.Name = "lblField";
            this.lblField.Size = new Size(80, 20);
            this.cboField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboField.Location = new Point(95, 14);
            this.cboField.Name = "cboField";
            this.cboField.Size = new Size(150, 25);
            this.cboField.TabIndex = 0;
            this.lblValue.Location = new Point(260, 17);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(80, 20);
            this.txtValue.Location = new Point(340, 14);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(150, 24);
            this.txtValue.TabIndex = 1;
            this.btnQuery.Location = new Point(505, 10);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new Size(100, 32);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.UseVisualStyleBackColor = true;
            this.trevArea.BackColor = Color.FromArgb(224, 224, 224);
            this.trevArea.Dock = DockStyle.Left;
            this.trevArea.HideSelection = false;
            this.trevArea.Name = "trevArea";
            this.trevArea.Size = new Size(200, 100);
            this.trevArea.TabIndex = 2;
            this.lstvUser.Columns.AddRange(new ColumnHeader[] { this.clmID, this.clmName, this.clmAddress, this.clmStatus, this.clmPaperwork, this.clmPhone, this.clmUpdateDate });
            this.lstvUser.Dock = DockStyle.Fill;
            this.lstvUser.FullRowSelect = true;
            this.lstvUser.GridLines = true;
            this.lstvUser.Location = new Point(0, 0);
            this.lstvUser.MultiSelect = false;
            this.lstvUser.Name = "lstvUser";
            this.lstvUser.Size = new Size(100, 100);
            this.lstvUser.TabIndex = 3;
            this.lstvUser.UseCompatibleStateImageBehavior = false;
            this.lstvUser.View = System.Windows.Forms.View.Details;
            this.clmID.Width = 100;
            this.clmName.Width = 120;
            this.clmAddress.Width = 180;
            this.clmStatus.Width = 80;
            this.clmPaperwork.Width = 120;
            this.clmPhone.Width = 120;
            this.clmUpdateDate.Width = 150;
            // 
            // frmWSellMgt
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(224, 224, 224);
            this.ClientSize = new Size(790, 564);
            this.Controls.Add(this.lstvUser);
            this.Controls.Add(this.trevArea);
            this.Controls.Add(this.pnlFind);
            this.Controls.Add(this.tbrWSellMgt);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmWSellMgt";
            this.tbrWSellMgt.ResumeLayout(false);
            this.tbrWSellMgt.PerformLayout();
            this.pnlFind.ResumeLayout(false);
            this.pnlFind.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private ToolStrip tbrWSellMgt;
        public ToolStripButton btnAccount;
        public ToolStripButton btnCharge;
        public ToolStripButton btnRequest;
        public ToolStripButton btnOther;
        public ToolStripButton btnOther1;
        public ToolStripButton btnDestroyed;
        public ToolStripButton btnReturn;
        private Panel pnlFind;
        public Label lblField;
        public ComboBox cboField;
        public Label lblValue;
        public TextBox txtValue;
        public Button btnQuery;
        public TreeView trevArea;
        public ListView lstvUser;
        public ColumnHeader clmID;
        public ColumnHeader clmName;
        public ColumnHeader clmAddress;
        public ColumnHeader clmStatus;
        public ColumnHeader clmPaperwork;
        public ColumnHeader clmPhone;
        public ColumnHeader clmUpdateDate;
    }
}
