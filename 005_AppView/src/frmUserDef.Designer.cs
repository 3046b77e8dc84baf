using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmUserDef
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserDef));
            this.panel1 = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.grpUserInfo = new GroupBox();
            this.lblUserId = new Label();
            this.txtUserId = new TextBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.lblPhone = new Label();
            this.txtPhone = new TextBox();
            this.lblPaperwork = new Label();
            this.txtPaperwork = new TextBox();
            this.lblArea = new Label();
            this.cboArea = new ComboBox();
            this.lblSquare = new Label();
            this.txtSquare = new TextBox();
            this.lblStatus = new Label();
            this.txtStatus = new TextBox();
            this.lblRemark = new Label();
            this.txtRemark = new TextBox();
            this.chkIsPublish = new CheckBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.panel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.grpUserInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grpUserInfo);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(450, 440);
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
            this.pnlTop.Size = new Size(450, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(394, 28);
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
            this.pnlOper.Location = new Point(420, 0);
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
            // grpUserInfo
            // 
            this.grpUserInfo.Controls.Add(this.lblUserId);
            this.grpUserInfo.Controls.Add(this.txtUserId);
            this.grpUserInfo.Controls.Add(this.lblName);
            this.grpUserInfo.Controls.Add(this.txtName);
            this.grpUserInfo.Controls.Add(this.lblAddress);
            this.grpUserInfo.Controls.Add(this.txtAddress);
            this.grpUserInfo.Controls.Add(this.lblPhone);
            this.grpUserInfo.Controls.Add(this.txtPhone);
            this.grpUserInfo.Controls.Add(this.lblPaperwork);
            this.grpUserInfo.Controls.Add(this.txtPaperwork);
            this.grpUserInfo.Controls.Add(this.lblArea);
            this.grpUserInfo.Controls.Add(this.cboArea);
            this.grpUserInfo.Controls.Add(this.lblSquare);
            this.grpUserInfo.Controls.Add(this.txtSquare);
            this.grpUserInfo.Controls.Add(this.lblStatus);
            this.grpUserInfo.Controls.Add(this.txtStatus);
            this.grpUserInfo.Controls.Add(this.lblRemark);
            this.grpUserInfo.Controls.Add(this.txtRemark);
            this.grpUserInfo.Controls.Add(this.chkIsPublish);
            this.grpUserInfo.Location = new Point(15, 10);
            this.grpUserInfo.Name = "grpUserInfo";
            this.grpUserInfo.Size = new Size(420, 355);
            this.grpUserInfo.TabStop = false;
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.Location = new Point(15, 31);
            this.lblUserId.Name = "lblUserId";
            // 
            // txtUserId
            // 
            this.txtUserId.Location = new Point(120, 28);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.ReadOnly = true;
            this.txtUserId.Size = new Size(280, 24);
            this.txtUserId.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(15, 63);
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(120, 60);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(280, 24);
            this.txtName.TabIndex = 1;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new Point(15, 95);
            this.lblAddress.Name = "lblAddress";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new Point(120, 92);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(280, 24);
            this.txtAddress.TabIndex = 2;
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new Point(15, 127);
            this.lblPhone.Name = "lblPhone";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new Point(120, 124);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(280, 24);
            this.txtPhone.TabIndex = 3;
            // 
            // lblPaperwork
            // 
            this.lblPaperwork.AutoSize = true;
            this.lblPaperwork.Location = new Point(15, 159);
            this.lblPaperwork.Name = "lblPaperwork";
            // 
            // txtPaperwork
            // 
            this.txtPaperwork.Location = new Point(120, 156);
            this.txtPaperwork.Name = "txtPaperwork";
            this.txtPaperwork.Size = new Size(280, 24);
            this.txtPaperwork.TabIndex = 4;
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Location = new Point(15, 191);
            this.lblArea.Name = "lblArea";
            // 
            // cboArea
            // 
            this.cboArea.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboArea.FormattingEnabled = true;
            this.cboArea.Location = new Point(120, 188);
            this.cboArea.Name = "cboArea";
            this.cboArea.Size = new Size(280, 25);
            this.cboArea.TabIndex = 5;
            // 
            // lblSquare
            // 
            this.lblSquare.AutoSize = true;
            this.lblSquare.Location = new Point(15, 223);
            this.lblSquare.Name = "lblSquare";
            // 
            // txtSquare
            // 
            this.txtSquare.Location = new Point(120, 220);
            this.txtSquare.Name = "txtSquare";
            this.txtSquare.Size = new Size(280, 24);
            this.txtSquare.TabIndex = 6;
            this.txtSquare.TextAlign = HorizontalAlignment.Right;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(15, 255);
            this.lblStatus.Name = "lblStatus";
            // 
            // txtStatus
            // 
            this.txtStatus.Location = new Point(120, 252);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new Size(280, 24);
            this.txtStatus.TabIndex = 7;
            // 
            // lblRemark
            // 
            this.lblRemark.AutoSize = true;
            this.lblRemark.Location = new Point(15, 287);
            this.lblRemark.Name = "lblRemark";
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new Point(120, 284);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new Size(280, 24);
            this.txtRemark.TabIndex = 8;
            // 
            // chkIsPublish
            // 
            this.chkIsPublish.AutoSize = true;
            this.chkIsPublish.Location = new Point(15, 316);
            this.chkIsPublish.Name = "chkIsPublish";
            this.chkIsPublish.TabIndex = 9;
            this.chkIsPublish.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(95, 380);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(110, 40);
            this.btnOk.TabIndex = 10;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(245, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(110, 40);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmUserDef
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(450, 470);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmUserDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.grpUserInfo.ResumeLayout(false);
            this.grpUserInfo.PerformLayout();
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
        public GroupBox grpUserInfo;
        public Label lblUserId;
        public TextBox txtUserId;
        public Label lblName;
        public TextBox txtName;
        public Label lblAddress;
        public TextBox txtAddress;
        public Label lblPhone;
        public TextBox txtPhone;
        public Label lblPaperwork;
        public TextBox txtPaperwork;
        public Label lblArea;
        public ComboBox cboArea;
        public Label lblSquare;
        public TextBox txtSquare;
        public Label lblStatus;
        public TextBox txtStatus;
        public Label lblRemark;
        public TextBox txtRemark;
        public CheckBox chkIsPublish;
        public Button btnOk;
        public Button btnCancel;
    }
}
