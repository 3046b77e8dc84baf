using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmLogin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogin));
            this.panel1 = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picMinimized = new PictureBox();
            this.picClose = new PictureBox();
            this.lblInfo = new Label();
            this.cboName = new ComboBox();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.btnModifyPassword = new Button();
            this.btnExit = new Button();
            this.panel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblInfo);
            this.panel1.Controls.Add(this.cboName);
            this.panel1.Controls.Add(this.txtPassword);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnModifyPassword);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(420, 230);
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
            this.lblTitle.Size = new Size(342, 28);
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
            this.pnlOper.Controls.Add(this.picMinimized);
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.BackColor = Color.Transparent;
            this.pnlOper.Dock = DockStyle.Right;
            this.pnlOper.Location = new Point(368, 0);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new Size(50, 28);
            // 
            // picMinimized
            // 
            this.picMinimized.BackgroundImage = ((Image)(resources.GetObject("picMinimized.BackgroundImage")));
            this.picMinimized.BackgroundImageLayout = ImageLayout.Stretch;
            this.picMinimized.Image = ((Image)(resources.GetObject("picMinimized.Image")));
            this.picMinimized.InitialImage = ((Image)(resources.GetObject("picMinimized.InitialImage")));
            this.picMinimized.Location = new Point(6, 5);
            this.picMinimized.Name = "picMinimized";
            this.picMinimized.Size = new Size(16, 16);
            this.picMinimized.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMinimized.TabStop = false;
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.picClose.Image = ((Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new Point(28, 5);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(16, 16);
            this.picClose.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picClose.TabStop = false;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new Point(25, 15);
            this.lblInfo.Name = "lblInfo";
            // 
            // cboName
            // 
            this.cboName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboName.FormattingEnabled = true;
            this.cboName.Location = new Point(90, 55);
            this.cboName.Name = "cboName";
            this.cboName.Size = new Size(240, 25);
            this.cboName.TabIndex = 0;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(90, 95);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(240, 24);
            this.txtPassword.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(25, 150);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(115, 40);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnModifyPassword
            // 
            this.btnModifyPassword.Location = new Point(150, 150);
            this.btnModifyPassword.Name = "btnModifyPassword";
            this.btnModifyPassword.Size = new Size(115, 40);
            this.btnModifyPassword.TabIndex = 3;
            this.btnModifyPassword.UseVisualStyleBackColor = true;
            // 
            // btnExit
            // 
            this.btnExit.Location = new Point(275, 150);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(115, 40);
            this.btnExit.TabIndex = 4;
            this.btnExit.UseVisualStyleBackColor = true;
            // 
            // frmLogin
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(420, 260);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmLogin";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).EndInit();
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
        public PictureBox picMinimized;
        public PictureBox picClose;
        public Label lblInfo;
        public ComboBox cboName;
        public TextBox txtPassword;
        public Button btnOk;
        public Button btnModifyPassword;
        public Button btnExit;
    }
}
