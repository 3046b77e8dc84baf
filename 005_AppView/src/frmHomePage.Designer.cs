using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmHomePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHomePage));
            this.panel1 = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picMinimized = new PictureBox();
            this.picClose = new PictureBox();
            this.btnUserMgt = new PictureBox();
            this.btnSellMgt = new PictureBox();
            this.btnPriceMgt = new PictureBox();
            this.btnAccountMgt = new PictureBox();
            this.btnQueryMgt = new PictureBox();
            this.btnWSellMgt = new PictureBox();
            this.panel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUserMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSellMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPriceMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAccountMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQueryMgt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnWSellMgt)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnUserMgt);
            this.panel1.Controls.Add(this.btnSellMgt);
            this.panel1.Controls.Add(this.btnPriceMgt);
            this.panel1.Controls.Add(this.btnAccountMgt);
            this.panel1.Controls.Add(this.btnQueryMgt);
            this.panel1.Controls.Add(this.btnWSellMgt);
            this.panel1.BackColor = Color.White;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(800, 470);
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
            this.pnlTop.Size = new Size(800, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(722, 28);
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
            this.pnlOper.Location = new Point(748, 0);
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
            // btnUserMgt
            // 
            this.btnUserMgt.BackgroundImage = ((Image)(resources.GetObject("btnUserMgt.BackgroundImage")));
            this.btnUserMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnUserMgt.Image = ((Image)(resources.GetObject("btnUserMgt.Image")));
            this.btnUserMgt.InitialImage = ((Image)(resources.GetObject("btnUserMgt.InitialImage")));
            this.btnUserMgt.Location = new Point(40, 150);
            this.btnUserMgt.Name = "btnUserMgt";
            this.btnUserMgt.Size = new Size(128, 128);
            this.btnUserMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnUserMgt.TabStop = false;
            // 
            // btnSellMgt
            // 
            this.btnSellMgt.BackgroundImage = ((Image)(resources.GetObject("btnSellMgt.BackgroundImage")));
            this.btnSellMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSellMgt.Image = ((Image)(resources.GetObject("btnSellMgt.Image")));
            this.btnSellMgt.InitialImage = ((Image)(resources.GetObject("btnSellMgt.InitialImage")));
            this.btnSellMgt.Location = new Point(188, 150);
            this.btnSellMgt.Name = "btnSellMgt";
            this.btnSellMgt.Size = new Size(128, 128);
            this.btnSellMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnSellMgt.TabStop = false;
            // 
            // btnPriceMgt
            // 
            this.btnPriceMgt.BackgroundImage = ((Image)(resources.GetObject("btnPriceMgt.BackgroundImage")));
            this.btnPriceMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnPriceMgt.Image = ((Image)(resources.GetObject("btnPriceMgt.Image")));
            this.btnPriceMgt.InitialImage = ((Image)(resources.GetObject("btnPriceMgt.InitialImage")));
            this.btnPriceMgt.Location = new Point(336, 150);
            this.btnPriceMgt.Name = "btnPriceMgt";
            this.btnPriceMgt.Size = new Size(128, 128);
            this.btnPriceMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnPriceMgt.TabStop = false;
            // 
            // btnAccountMgt
            // 
            this.btnAccountMgt.BackgroundImage = ((Image)(resources.GetObject("btnAccountMgt.BackgroundImage")));
            this.btnAccountMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAccountMgt.Image = ((Image)(resources.GetObject("btnAccountMgt.Image")));
            this.btnAccountMgt.InitialImage = ((Image)(resources.GetObject("btnAccountMgt.InitialImage")));
            this.btnAccountMgt.Location = new Point(484, 150);
            this.btnAccountMgt.Name = "btnAccountMgt";
            this.btnAccountMgt.Size = new Size(128, 128);
            this.btnAccountMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnAccountMgt.TabStop = false;
            // 
            // btnQueryMgt
            // 
            this.btnQueryMgt.BackgroundImage = ((Image)(resources.GetObject("btnQueryMgt.BackgroundImage")));
            this.btnQueryMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnQueryMgt.Image = ((Image)(resources.GetObject("btnQueryMgt.Image")));
            this.btnQueryMgt.InitialImage = ((Image)(resources.GetObject("btnQueryMgt.InitialImage")));
            this.btnQueryMgt.Location = new Point(632, 150);
            this.btnQueryMgt.Name = "btnQueryMgt";
            this.btnQueryMgt.Size = new Size(128, 128);
            this.btnQueryMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnQueryMgt.TabStop = false;
            // 
            // btnWSellMgt
            // 
            this.btnWSellMgt.BackgroundImage = ((Image)(resources.GetObject("btnWSellMgt.BackgroundImage")));
            this.btnWSellMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnWSellMgt.Image = ((Image)(resources.GetObject("btnWSellMgt.Image")));
            this.btnWSellMgt.InitialImage = ((Image)(resources.GetObject("btnWSellMgt.InitialImage")));
            this.btnWSellMgt.Location = new Point(336, 300);
            this.btnWSellMgt.Name = "btnWSellMgt";
            this.btnWSellMgt.Size = new Size(128, 128);
            this.btnWSellMgt.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnWSellMgt.TabStop = false;
            // 
            // frmHomePage
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 500);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmHomePage";
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.btnQueryMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnWSellMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAccountMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPriceMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSellMgt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUserMgt)).EndInit();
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
        public PictureBox btnUserMgt;
        public PictureBox btnSellMgt;
        public PictureBox btnPriceMgt;
        public PictureBox btnAccountMgt;
        public PictureBox btnQueryMgt;
        public PictureBox btnWSellMgt;
    }
}
