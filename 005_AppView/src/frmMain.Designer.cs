using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.pMain = new Panel();
            this.pnlNav = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picMinimized = new PictureBox();
            this.picMaximized = new PictureBox();
            this.picClose = new PictureBox();
            this.btnUserMgt = new PictureBox();
            this.btnSellMgt = new PictureBox();
            this.btnPriceMgt = new PictureBox();
            this.btnAccountMgt = new PictureBox();
            this.btnQueryMgt = new PictureBox();
            this.btnOperatorMgt = new PictureBox();
            this.timAutoBackup = new Timer(this.components);
            this.pnlNav.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMaximized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUserMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSellMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPriceMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAccountMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQueryMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOperatorMgt)).BeginInit();
            this.SuspendLayout();
            // 
            // pMain
            // 
            this.pMain.BackColor = Color.FromArgb(224, 224, 224);
            this.pMain.Dock = DockStyle.Fill;
            this.pMain.Location = new Point(0, 104);
            this.pMain.Name = "pMain";
            this.pMain.Size = new Size(880, 556);
            // 
            // pnlNav
            // 
            this.pnlNav.Controls.Add(this.btnUserMgt);
            this.pnlNav.Controls.Add(this.btnSellMgt);
            this.pnlNav.Controls.Add(this.btnPriceMgt);
            this.pnlNav.Controls.Add(this.btnAccountMgt);
            this.pnlNav.Controls.Add(this.btnQueryMgt);
            this.pnlNav.Controls.Add(this.btnOperatorMgt);
            this.pnlNav.BackColor = Color.White;
            this.pnlNav.Dock = DockStyle.Top;
            this.pnlNav.Location = new Point(0, 30);
            this.pnlNav.Name = "pnlNav";
            this.pnlNav.Size = new Size(880, 74);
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
            this.pnlTop.Size = new Size(880, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(780, 28);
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
            this.pnlOper.Controls.Add(this.picMaximized);
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.BackColor = Color.Transparent;
            this.pnlOper.Dock = DockStyle.Right;
            this.pnlOper.Location = new Point(806, 0);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new Size(72, 28);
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
            // picMaximized
            // 
            this.picMaximized.BackgroundImage = ((Image)(resources.GetObject("picMaximized.BackgroundImage")));
            this.picMaximized.BackgroundImageLayout = ImageLayout.Stretch;
            this.picMaximized.Image = ((Image)(resources.GetObject("picMaximized.Image")));
            this.picMaximized.InitialImage = ((Image)(resources.GetObject("picMaximized.InitialImage")));
            this.picMaximized.Location = new Point(28, 5);
            this.picMaximized.Name = "picMaximized";
            this.picMaximized.Size = new Size(16, 16);
            this.picMaximized.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMaximized.TabStop = false;
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.picClose.Image = ((Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new Point(50, 5);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(16, 16);
            this.picClose.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picClose.TabStop = false;
            // 
            // btnUserMgt
            // 
            this.btnUserMgt.BackgroundImage = ((Image)(resources.GetObject("btnUserMgt.BackgroundImage")));
            this.btnUserMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnUserMgt.Image = ((Image)(resources.GetObject("btnUserMgt.Image")));
            this.btnUserMgt.InitialImage = ((Image)(resources.GetObject("btnUserMgt.InitialImage")));
            this.btnUserMgt.Location = new Point(10, 5);
            this.btnUserMgt.Name = "btnUserMgt";
            this.btnUserMgt.Size = new Size(64, 64);
            this.btnUserMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnUserMgt.TabStop = false;
            // 
            // btnSellMgt
            // 
            this.btnSellMgt.BackgroundImage = ((Image)(resources.GetObject("btnSellMgt.BackgroundImage")));
            this.btnSellMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSellMgt.Image = ((Image)(resources.GetObject("btnSellMgt.Image")));
            this.btnSellMgt.InitialImage = ((Image)(resources.GetObject("btnSellMgt.InitialImage")));
            this.btnSellMgt.Location = new Point(84, 5);
            this.btnSellMgt.Name = "btnSellMgt";
            this.btnSellMgt.Size = new Size(64, 64);
            this.btnSellMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnSellMgt.TabStop = false;
            // 
            // btnPriceMgt
            // 
            this.btnPriceMgt.BackgroundImage = ((Image)(resources.GetObject("btnPriceMgt.BackgroundImage")));
            this.btnPriceMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnPriceMgt.Image = ((Image)(resources.GetObject("btnPriceMgt.Image")));
            this.btnPriceMgt.InitialImage = ((Image)(resources.GetObject("btnPriceMgt.InitialImage")));
            this.btnPriceMgt.Location = new Point(158, 5);
            this.btnPriceMgt.Name = "btnPriceMgt";
            this.btnPriceMgt.Size = new Size(64, 64);
            this.btnPriceMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnPriceMgt.TabStop = false;
            // 
            // btnAccountMgt
            // 
            this.btnAccountMgt.BackgroundImage = ((Image)(resources.GetObject("btnAccountMgt.BackgroundImage")));
            this.btnAccountMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAccountMgt.Image = ((Image)(resources.GetObject("btnAccountMgt.Image")));
            this.btnAccountMgt.InitialImage = ((Image)(resources.GetObject("btnAccountMgt.InitialImage")));
            this.btnAccountMgt.Location = new Point(232, 5);
            this.btnAccountMgt.Name = "btnAccountMgt";
            this.btnAccountMgt.Size = new Size(64, 64);
            this.btnAccountMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnAccountMgt.TabStop = false;
            // 
            // btnQueryMgt
            // 
            this.btnQueryMgt.BackgroundImage = ((Image)(resources.GetObject("btnQueryMgt.BackgroundImage")));
            this.btnQueryMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnQueryMgt.Image = ((Image)(resources.GetObject("btnQueryMgt.Image")));
            this.btnQueryMgt.InitialImage = ((Image)(resources.GetObject("btnQueryMgt.InitialImage")));
            this.btnQueryMgt.Location = new Point(306, 5);
            this.btnQueryMgt.Name = "btnQueryMgt";
            this.btnQueryMgt.Size = new Size(64, 64);
            this.btnQueryMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnQueryMgt.TabStop = false;
            // 
            // btnOperatorMgt
            // 
            this.btnOperatorMgt.BackgroundImage = ((Image)(resources.GetObject("btnOperatorMgt.BackgroundImage")));
            this.btnOperatorMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnOperatorMgt.Image = ((Image)(resources.GetObject("btnOperatorMgt.Image")));
            this.btnOperatorMgt.InitialImage = ((Image)(resources.GetObject("btnOperatorMgt.InitialImage")));
            this.btnOperatorMgt.Location = new Point(380, 5);
            this.btnOperatorMgt.Name = "btnOperatorMgt";
            this.btnOperatorMgt.Size = new Size(64, 64);
            this.btnOperatorMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnOperatorMgt.TabStop = false;
            // 
            // timAutoBackup
            // 
            this.timAutoBackup.Enabled = true;
            this.timAutoBackup.Interval = 3600000;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(880, 660);
            this.Controls.Add(this.pMain);
            this.Controls.Add(this.pnlNav);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.btnOperatorMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQueryMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAccountMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPriceMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSellMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUserMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMaximized)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).EndInit();
            this.pnlOper.ResumeLayout(false);
            this.pnlOper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlNav.ResumeLayout(false);
            this.pnlNav.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public Panel pMain;
        private Panel pnlNav;
        private Panel pnlTop;
        public Label lblTitle;
        public PictureBox picLog;
        public Panel pnlOper;
        public PictureBox picMinimized;
        public PictureBox picMaximized;
        public PictureBox picClose;
        public PictureBox btnUserMgt;
        public PictureBox btnSellMgt;
        public PictureBox btnPriceMgt;
        public PictureBox btnAccountMgt;
        public PictureBox btnQueryMgt;
        public PictureBox btnOperatorMgt;
        public Timer timAutoBackup;
    }
}
