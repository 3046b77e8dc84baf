using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmAreaDef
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAreaDef));
            this.panel1 = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.grpAreaInfo = new GroupBox();
            this.lblAreaId = new Label();
            this.txtAreaId = new TextBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblParent = new Label();
            this.txtParent = new TextBox();
            this.lblWSysKind = new Label();
            this.cboWSysKind = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.panel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.grpAreaInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grpAreaInfo);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(420, 260);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.picLog);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.BackColor = Color.Black;
            this.pnlTop.BorderStyle = BorderStyle.FixedSingle;
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(420, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(364, 28);
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // picLog
            // 
            this.picLog.BackColor = Color.Transparent;
            this.picLog.BackgroundImage = ((Image)(resources.GetObject("picLog.BackgroundImage")));
            this.picLog.BackgroundImageLayout = ImageLayout.Stretch;
            this.picLog.Dock = DockStyle.Left;
            this.picLog.InitialImage = null;
            this.picLog.Location = new Point(0, 0);
            this.picLog.Name = "picLog";
            this.picLog.Size = new Size(26, 28);
            this.picLog.TabStop = false;
            // 
            // pnlOper
            // 
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.BackColor = Color.Transparent;
            this.pnlOper.Dock = DockStyle.Right;
            this.pnlOper.Location = new Point(390, 0);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new Size(28, 28);
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.picClose.Image = ((Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new Point(6, 5);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(16, 16);
            this.picClose.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picClose.TabStop = false;
            // 
            // grpAreaInfo
            // 
            this.grpAreaInfo.Controls.Add(this.lblAreaId);
            this.grpAreaInfo.Controls.Add(this.txtAreaId);
            this.grpAreaInfo.Controls.Add(this.lblName);
            this.grpAreaInfo.Controls.Add(this.txtName);
            this.grpAreaInfo.Controls.Add(this.lblParent);
            this.grpAreaInfo.Controls.Add(this.txtParent);
            this.grpAreaInfo.Controls.Add(this.lblWSysKind);
            this.grpAreaInfo.Controls.Add(this.cboWSysKind);
            this.grpAreaInfo.Location = new Point(15, 10);
            this.grpAreaInfo.Name = "grpAreaInfo";
            this.grpAreaInfo.Size = new Size(390, 170);
            this.grpAreaInfo.TabStop = false;
            // 
            // lblAreaId
            // 
            this.lblAreaId.AutoSize = true;
            this.lblAreaId.Location = new Point(15, 31);
            this.lblAreaId.Name = "lblAreaId";
            // 
            // txtAreaId
            // 
            this.txtAreaId.Location = new Point(120, 28);
            this.txtAreaId.Name = "txtAreaId";
            this.txtAreaId.ReadOnly = true;
            this.txtAreaId.Size = new Size(250, 24);
            this.txtAreaId.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(15, 65);
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(120, 62);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(250, 24);
            this.txtName.TabIndex = 1;
            // 
            // lblParent
            // 
            this.lblParent.AutoSize = true;
            this.lblParent.Location = new Point(15, 99);
            this.lblParent.Name = "lblParent";
            // 
            // txtParent
            // 
            this.txtParent.Location = new Point(120, 96);
            this.txtParent.Name = "txtParent";
            this.txtParent.ReadOnly = true;
            this.txtParent.Size = new Size(250, 24);
            this.txtParent.TabIndex = 2;
            // 
            // lblWSysKind
            // 
            this.lblWSysKind.AutoSize = true;
            this.lblWSysKind.Location = new Point(15, 133);
            this.lblWSysKind.Name = "lblWSysKind";
            this.lblWSysKind.Visible = false;
            // 
            // cboWSysKind
            // 
            this.cboWSysKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboWSysKind.FormattingEnabled = true;
            this.cboWSysKind.Location = new Point(120, 130);
            this.cboWSysKind.Name = "cboWSysKind";
            this.cboWSysKind.Size = new Size(250, 25);
            this.cboWSysKind.TabIndex = 3;
            this.cboWSysKind.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(80, 198);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(110, 40);
            this.btnOk.TabIndex = 4;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(230, 198);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(110, 40);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAreaDef
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(420, 290);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmAreaDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.grpAreaInfo.ResumeLayout(false);
            this.grpAreaInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.pnlOper.ResumeLayout(false);
            this.pnlOper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public Panel panel1;
        private Panel pnlTop;
        public Label lblTitle;
        public PictureBox picLog;
        public Panel pnlOper;
        public PictureBox picClose;
        public GroupBox grpAreaInfo;
        public Label lblAreaId;
        public TextBox txtAreaId;
        public Label lblName;
        public TextBox txtName;
        public Label lblParent;
        public TextBox txtParent;
        public Label lblWSysKind;
        public ComboBox cboWSysKind;
        public Button btnOk;
        public Button btnCancel;
    }
}
