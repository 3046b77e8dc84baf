using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmDesignBill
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDesignBill));
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.pnlOper = new Panel();
            this.picMinimized = new PictureBox();
            this.picMaximized = new PictureBox();
            this.picClose = new PictureBox();
            this.tbrDesignBill = new ToolStrip();
            this.btnLookBill = new ToolStripButton();
            this.btnOpenBill = new ToolStripButton();
            this.btnSaveBill = new ToolStripButton();
            this.btnOtherSaveBill = new ToolStripButton();
            this.btnReturn = new ToolStripButton();
            this.axgDesignBillViewer = new Axgrdes6Lib.AxGRDesigner();
            this.OpenDesignBill = new OpenFileDialog();
            this.SaveDesignBill = new SaveFileDialog();
            this.pnlTop.SuspendLayout();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMaximized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.tbrDesignBill.SuspendLayout();
            this.SuspendLayout();
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.BackColor = Color.Black;
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(800, 30);
            this.pnlTop.TabIndex = 0;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.pnlOper.Controls.Add(this.picMinimized);
            this.pnlOper.Controls.Add(this.picMaximized);
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.Dock = DockStyle.Right;
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new Size(75, 30);
            this.picMinimized.BackgroundImage = ((Image)(resources.GetObject("picMinimized.BackgroundImage")));
            this.picMinimized.BackgroundImageLayout = ImageLayout.Stretch;
            this.picMinimized.Image = ((Image)(resources.GetObject("picMinimized.Image")));
            this.picMinimized.InitialImage = ((Image)(resources.GetObject("picMinimized.InitialImage")));
            this.picMinimized.Location = new Point(6, 7);
            this.picMinimized.Name = "picMinimized";
            this.picMinimized.Size = new Size(16, 16);
            this.picMinimized.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMinimized.TabStop = false;
            this.picMaximized.BackgroundImage = ((Image)(resources.GetObject("picMaximized.BackgroundImage")));
            this.picMaximized.BackgroundImageLayout = ImageLayout.Stretch;
            this.picMaximized.Image = ((Image)(resources.GetObject("picMaximized.Image")));
            this.picMaximized.InitialImage = ((Image)(resources.GetObject("picMaximized.InitialImage")));
            this.picMaximized.Location = new Point(29, 7);
            this.picMaximized.Name = "picMaximized";
            this.picMaximized.Size = new Size(16, 16);
            this.picMaximized.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMaximized.TabStop = false;
            this.picClose.BackgroundImage = ((Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.picClose.Image = ((Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new Point(52, 7);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(16, 16);
            this.picClose.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picClose.TabStop = false;
            this.tbrDesignBill.Items.AddRange(new ToolStripItem[] { this.btnLookBill, this.btnOpenBill, this.btnSaveBill, this.btnOtherSaveBill, this.btnReturn });
            this.tbrDesignBill.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrDesignBill.Location = new Point(0, 30);
            this.tbrDesignBill.Name = "tbrDesignBill";
            this.tbrDesignBill.Size = new Size(800, 25);
            this.tbrDesignBill.TabIndex = 1;
            this.btnLookBill.Name = "btnLookBill";
            this.btnOpenBill.Name = "btnOpenBill";
            this.btnSaveBill.Name = "btnSaveBill";
            this.btnOtherSaveBill.Name = "btnOtherSaveBill";
            this.btnReturn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnReturn.Image = ((Image)(resources.GetObject("btnReturn.Image")));
            this.btnReturn.Name = "btnReturn";
            this.axgDesignBillViewer.Dock = DockStyle.Fill;
            this.axgDesignBillViewer.Location = new Point(0, 55);
            this.axgDesignBillViewer.Name = "axgDesignBillViewer";
            this.axgDesignBillViewer.Size = new Size(800, 505);
            this.axgDesignBillViewer.TabIndex = 2;
            // 
            // frmDesignBill
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 560);
            this.Controls.Add(this.axgDesignBillViewer);
            this.Controls.Add(this.tbrDesignBill);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmDesignBill";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlOper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMinimized)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMaximized)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.tbrDesignBill.ResumeLayout(false);
            this.tbrDesignBill.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Panel pnlTop;
        public Label lblTitle;
        private Panel pnlOper;
        public PictureBox picMinimized;
        public PictureBox picMaximized;
        public PictureBox picClose;
        private ToolStrip tbrDesignBill;
        public ToolStripButton btnLookBill;
        public ToolStripButton btnOpenBill;
        public ToolStripButton btnSaveBill;
        public ToolStripButton btnOtherSaveBill;
        public ToolStripButton btnReturn;
        public Axgrdes6Lib.AxGRDesigner axgDesignBillViewer;
        public OpenFileDialog OpenDesignBill;
        public SaveFileDialog SaveDesignBill;
    }
}
