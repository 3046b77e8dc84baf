using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmWAccount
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWAccount));
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.panel1 = new Panel();
            this.grpWAccount = new GroupBox();
            this.lblUserId = new Label();
            this.txtUserId = new TextBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblPaperwork = new Label();
            this.txtPaperwork = new TextBox();
            this.lblPhone = new Label();
            this.txtPhone = new TextBox();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.lblSquare = new Label();
            this.txtSquare = new TextBox();
            this.lblPrice = new Label();
            this.txtPrice = new TextBox();
            this.lblBeginDate = new Label();
            this.dtpBeginDate = new DateTimePicker();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.pnlTop.SuspendLayout();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.panel1.SuspendLayout();
            this.grpWAccount.SuspendLayout();
            this.SuspendLayout();
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.BackColor = Color.Black;
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(720, 30);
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
            this.panel1.Controls.Add(this.grpWAccount);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(720, 230);
            this.panel1.TabIndex = 1;
            this.grpWAccount.Controls.Add(this.lblUserId);
            this.grpWAccount.Controls.Add(this.txtUserId);
            this.grpWAccount.Controls.Add(this.lblName);
            this.grpWAccount.Controls.Add(this.txtName);
            this.grpWAccount.Controls.Add(this.lblPaperwork);
            this.grpWAccount.Controls.Add(this.txtPaperwork);
            this.grpWAccount.Controls.Add(this.lblPhone);
            this.grpWAccount.Controls.Add(this.txtPhone);
            this.grpWAccount.Controls.Add(this.lblAddress);
            this.grpWAccount.Controls.Add(this.txtAddress);
            this.grpWAccount.Controls.Add(this.lblSquare);
            this.grpWAccount.Controls.Add(this.txtSquare);
            this.grpWAccount.Controls.Add(this.lblPrice);
            this.grpWAccount.Controls.Add(this.txtPrice);
            this.grpWAccount.Controls.Add(this.lblBeginDate);
            this.grpWAccount.Controls.Add(this.dtpBeginDate);
            this.grpWAccount.Location = new Point(15, 10);
            this.grpWAccount.Name = "grpWAccount";
            this.grpWAccount.Size = new Size(690, 150);
            this.grpWAccount.TabIndex = 0;
            this.grpWAccount.TabStop = false;
            this.lblUserId.Location = new Point(15, 33);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Size = new Size(85, 20);
            this.txtUserId.Location = new Point(100, 30);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.ReadOnly = true;
            this.txtUserId.Size = new Size(125, 24);
            this.txtUserId.TabIndex = 0;
            this.lblName.Location = new Point(240, 33);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(85, 20);
            this.txtName.Location = new Point(325, 30);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new Size(125, 24);
            this.txtName.TabIndex = 1;
            this.lblPaperwork.Location = new Point(465, 33);
            this.lblPaperwork.Name = "lblPaperwork";
            this.lblPaperwork.Size = new Size(85, 20);
            this.txtPaperwork.Location = new Point(550, 30);
            this.txtPaperwork.Name = "txtPaperwork";
            this.txtPaperwork.ReadOnly = true;
            this.txtPaperwork.Size = new Size(125, 24);
            this.txtPaperwork.TabIndex = 2;
            this.lblPhone.Location = new Point(15, 73);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new Size(85, 20);
            this.txtPhone.Location = new Point(100, 70);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.ReadOnly = true;
            this.txtPhone.Size = new Size(125, 24);
            this.txtPhone.TabIndex = 3;
            this.lblAddress.Location = new Point(240, 73);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(85, 20);
            this.txtAddress.Location = new Point(325, 70);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.ReadOnly = true;
            this.txtAddress.Size = new Size(125, 24);
            this.txtAddress.TabIndex = 4;
            this.lblSquare.Location = new Point(15, 113);
            this.lblSquare.Name = "lblSquare";
            this.lblSquare.Size = new Size(85, 20);
            this.txtSquare.Location = new Point(100, 110);
            this.txtSquare.Name = "txtSquare";
            this.txtSquare.Size = new Size(125, 24);
            this.txtSquare.TabIndex = 5;
            this.lblPrice.Location = new Point(240, 113);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new Size(85, 20);
            this.txtPrice.Location = new Point(325, 110);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(125, 24);
            this.txtPrice.TabIndex = 6;
            this.lblBeginDate.Location = new Point(465, 113);
            this.lblBeginDate.Name = "lblBeginDate";
            this.lblBeginDate.Size = new Size(85, 20);
            this.dtpBeginDate.Format = DateTimePickerFormat.Short;
            this.dtpBeginDate.Location = new Point(550, 110);
            this.dtpBeginDate.Name = "dtpBeginDate";
            this.dtpBeginDate.Size = new Size(125, 24);
            this.dtpBeginDate.TabIndex = 7;
            this.btnOk.Location = new Point(455, 175);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(120, 40);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.Location = new Point(585, 175);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 40);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmWAccount
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(720, 260);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmWAccount";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlOper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.panel1.ResumeLayout(false);
            this.grpWAccount.ResumeLayout(false);
            this.grpWAccount.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Panel pnlTop;
        public Label lblTitle;
        private Panel pnlOper;
        public PictureBox picClose;
        private Panel panel1;
        public GroupBox grpWAccount;
        public Label lblUserId;
        public TextBox txtUserId;
        public Label lblName;
        public TextBox txtName;
        public Label lblPaperwork;
        public TextBox txtPaperwork;
        public Label lblPhone;
        public TextBox txtPhone;
        public Label lblAddress;
        public TextBox txtAddress;
        public Label lblSquare;
        public TextBox txtSquare;
        public Label lblPrice;
        public TextBox txtPrice;
        public Label lblBeginDate;
        public DateTimePicker dtpBeginDate;
        public Button btnOk;
        public Button btnCancel;
    }
}
