using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmOperLog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOperLog));
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.panel1 = new Panel();
            this.grpInfo = new GroupBox();
            this.lblOperator = new Label();
            this.cboOperator = new ComboBox();
            this.lblDate = new Label();
            this.dtpBegin = new DateTimePicker();
            this.lblTo = new Label();
            this.dtpEnd = new DateTimePicker();
            this.lstvOperLog = new ListView();
            this.clmId = new ColumnHeader();
            this.clmName = new ColumnHeader();
            this.clmOperator = new ColumnHeader();
            this.clmHappenDate = new ColumnHeader();
            this.btnQuery = new Button();
            this.btnReturn = new Button();
            this.pnlTop.SuspendLayout();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.panel1.SuspendLayout();
            this.grpInfo.SuspendLayout();
            this.SuspendLayout();
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.BackColor = Color.Black;
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(640, 30);
            this.pnlTop.TabIndex = 0;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.Dock = DockStyle.Right;
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new Size(29, 30);
            this.picClose.BackgroundImage = ((Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.picClose.Image = ((Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new Point(6, 7);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(16, 16);
            this.picClose.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picClose.TabStop = false;
            this.panel1.Controls.Add(this.grpInfo);
            this.panel1.Controls.Add(this.lstvOperLog);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.btnReturn);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(640, 480);
            this.panel1.TabIndex = 1;
            this.grpInfo.Controls.Add(this.lblOperator);
            this.grpInfo.Controls.Add(this.cboOperator);
            this.grpInfo.Controls.Add(this.lblDate);
            this.grpInfo.Controls.Add(this.dtpBegin);
            this.grpInfo.Controls.Add(this.lblTo);
            this.grpInfo.Controls.Add(this.dtpEnd);
            this.grpInfo.Location = new Point(15, 10);
            this.grpInfo.Name = "grpInfo";
            this.grpInfo.Size = new Size(610, 70);
            this.grpInfo.TabIndex = 0;
            this.grpInfo.TabStop = false;
            this.lblOperator.Location = new Point(10, 31);
            this.lblOperator.Name = "lblOperator";
            this.lblOperator.Size = new Size(70, 20);
            this.cboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboOperator.Location = new Point(80, 28);
            this.cboOperator.Name = "cboOperator";
            this.cboOperator.Size = new Size(130, 25);
            this.cboOperator.TabIndex = 0;
            this.lblDate.Location = new Point(220, 31);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new Size(60, 20);
            this.dtpBegin.Format = DateTimePickerFormat.Short;
            this.dtpBegin.Location = new Point(280, 28);
            this.dtpBegin.Name = "dtpBegin";
            this.dtpBegin.Size = new Size(130, 24);
            this.dtpBegin.TabIndex = 1;
            this.lblTo.Location = new Point(415, 31);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new Size(30, 20);
            this.dtpEnd.Format = DateTimePickerFormat.Short;
            this.dtpEnd.Location = new Point(450, 28);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new Size(145, 24);
            this.dtpEnd.TabIndex = 2;
            this.lstvOperLog.Columns.AddRange(new ColumnHeader[] { this.clmId, this.clmName, this.clmOperator, this.clmHappenDate });
            this.lstvOperLog.FullRowSelect = true;
            this.lstvOperLog.GridLines = true;
            this.lstvOperLog.Location = new Point(15, 90);
            this.lstvOperLog.MultiSelect = false;
            this.lstvOperLog.Name = "lstvOperLog";
            this.lstvOperLog.Size = new Size(610, 330);
            this.lstvOperLog.TabIndex = 1;
            this.lstvOperLog.UseCompatibleStateImageBehavior = false;
            this.lstvOperLog.View = System.Windows.Forms.View.Details;
            this.clmId.Width = 80;
            this.clmName.Width = 160;
            this.clmOperator.Width = 150;
            this.clmHappenDate.Width = 180;
            this.btnQuery.Location = new Point(375, 430);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new Size(120, 40);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnReturn.Location = new Point(505, 430);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new Size(120, 40);
            this.btnReturn.TabIndex = 3;
            this.btnReturn.UseVisualStyleBackColor = true;
            // 
            // frmOperLog
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 510);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmOperLog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlOper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.panel1.ResumeLayout(false);
            this.grpInfo.ResumeLayout(false);
            this.grpInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Panel pnlTop;
        public Label lblTitle;
        private Panel pnlOper;
        public PictureBox picClose;
        private Panel panel1;
        public GroupBox grpInfo;
        public Label lblOperator;
        public ComboBox cboOperator;
        public Label lblDate;
        public DateTimePicker dtpBegin;
        public Label lblTo;
        public DateTimePicker dtpEnd;
        public ListView lstvOperLog;
        public ColumnHeader clmId;
        public ColumnHeader clmName;
        public ColumnHeader clmOperator;
        public ColumnHeader clmHappenDate;
        public Button btnQuery;
        public Button btnReturn;
    }
}
