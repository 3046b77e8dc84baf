using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmDatabaseSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDatabaseSet));
            this.panel1 = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.lblServer = new Label();
            this.txtServer = new TextBox();
            this.lblPort = new Label();
            this.txtPort = new TextBox();
            this.lblDatabase = new Label();
            this.txtDatabase = new TextBox();
            this.chkIsServer = new CheckBox();
            this.lblDatabasePath = new Label();
            this.txtDatabasePath = new TextBox();
            this.btnBrowse = new Button();
            this.grpLogin = new GroupBox();
            this.rdoWindows = new RadioButton();
            this.rdoSql = new RadioButton();
            this.lblUser = new Label();
            this.txtUser = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.btnExit = new Button();
            this.fldDatabasePath = new FolderBrowserDialog();
            this.panel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.grpLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblServer);
            this.panel1.Controls.Add(this.txtServer);
            this.panel1.Controls.Add(this.lblPort);
            this.panel1.Controls.Add(this.txtPort);
            this.panel1.Controls.Add(this.lblDatabase);
            this.panel1.Controls.Add(this.txtDatabase);
            this.panel1.Controls.Add(this.chkIsServer);
            this.panel1.Controls.Add(this.lblDatabasePath);
            this.panel1.Controls.Add(this.txtDatabasePath);
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Controls.Add(this.grpLogin);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(480, 440);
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
            this.pnlTop.Size = new Size(480, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(424, 28);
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
            this.pnlOper.Location = new Point(450, 0);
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
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new Point(25, 18);
            this.lblServer.Name = "lblServer";
            // 
            // txtServer
            // 
            this.txtServer.Location = new Point(150, 15);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(290, 24);
            this.txtServer.TabIndex = 0;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new Point(25, 52);
            this.lblPort.Name = "lblPort";
            // 
            // txtPort
            // 
            this.txtPort.Location = new Point(150, 49);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new Size(290, 24);
            this.txtPort.TabIndex = 1;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new Point(25, 86);
            this.lblDatabase.Name = "lblDatabase";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new Point(150, 83);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new Size(290, 24);
            this.txtDatabase.TabIndex = 2;
            // 
            // chkIsServer
            // 
            this.chkIsServer.AutoSize = true;
            this.chkIsServer.Location = new Point(25, 120);
            this.chkIsServer.Name = "chkIsServer";
            this.chkIsServer.TabIndex = 3;
            this.chkIsServer.UseVisualStyleBackColor = true;
            // 
            // lblDatabasePath
            // 
            this.lblDatabasePath.AutoSize = true;
            this.lblDatabasePath.Location = new Point(25, 153);
            this.lblDatabasePath.Name = "lblDatabasePath";
            // 
            // txtDatabasePath
            // 
            this.txtDatabasePath.Location = new Point(150, 150);
            this.txtDatabasePath.Name = "txtDatabasePath";
            this.txtDatabasePath.Size = new Size(210, 24);
            this.txtDatabasePath.TabIndex = 4;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(365, 149);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 26);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.UseVisualStyleBackColor = true;
            // 
            // grpLogin
            // 
            this.grpLogin.Controls.Add(this.rdoWindows);
            this.grpLogin.Controls.Add(this.rdoSql);
            this.grpLogin.Controls.Add(this.lblUser);
            this.grpLogin.Controls.Add(this.txtUser);
            this.grpLogin.Controls.Add(this.lblPassword);
            this.grpLogin.Controls.Add(this.txtPassword);
            this.grpLogin.Location = new Point(25, 190);
            this.grpLogin.Name = "grpLogin";
            this.grpLogin.Size = new Size(425, 160);
            this.grpLogin.TabStop = false;
            // 
            // rdoWindows
            // 
            this.rdoWindows.AutoSize = true;
            this.rdoWindows.Checked = true;
            this.rdoWindows.Location = new Point(15, 28);
            this.rdoWindows.Name = "rdoWindows";
            this.rdoWindows.TabIndex = 6;
            this.rdoWindows.TabStop = true;
            this.rdoWindows.UseVisualStyleBackColor = true;
            // 
            // rdoSql
            // 
            this.rdoSql.AutoSize = true;
            this.rdoSql.Location = new Point(220, 28);
            this.rdoSql.Name = "rdoSql";
            this.rdoSql.TabIndex = 7;
            this.rdoSql.UseVisualStyleBackColor = true;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new Point(15, 68);
            this.lblUser.Name = "lblUser";
            // 
            // txtUser
            // 
            this.txtUser.Location = new Point(125, 65);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(280, 24);
            this.txtUser.TabIndex = 8;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(15, 104);
            this.lblPassword.Name = "lblPassword";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(125, 101);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(280, 24);
            this.txtPassword.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(110, 370);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(110, 40);
            this.btnOk.TabIndex = 10;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnExit
            // 
            this.btnExit.Location = new Point(260, 370);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(110, 40);
            this.btnExit.TabIndex = 11;
            this.btnExit.UseVisualStyleBackColor = true;
            // 
            // fldDatabasePath
            // 
            // 
            // frmDatabaseSet
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 470);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmDatabaseSet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.grpLogin.ResumeLayout(false);
            this.grpLogin.PerformLayout();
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
        public Label lblServer;
        public TextBox txtServer;
        public Label lblPort;
        public TextBox txtPort;
        public Label lblDatabase;
        public TextBox txtDatabase;
        public CheckBox chkIsServer;
        public Label lblDatabasePath;
        public TextBox txtDatabasePath;
        public Button btnBrowse;
        public GroupBox grpLogin;
        public RadioButton rdoWindows;
        public RadioButton rdoSql;
        public Label lblUser;
        public TextBox txtUser;
        public Label lblPassword;
        public TextBox txtPassword;
        public Button btnOk;
        public Button btnExit;
        public FolderBrowserDialog fldDatabasePath;
    }
}
