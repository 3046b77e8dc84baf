using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmOperDef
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOperDef));
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.panel1 = new Panel();
            this.grpOperInfo = new GroupBox();
            this.lblId = new Label();
            this.txtId = new TextBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblLoginKind = new Label();
            this.cboLoginKind = new ComboBox();
            this.tabOperRank = new TabControl();
            this.pgeRank = new TabPage();
            this.pgeAreaRank = new TabPage();
            this.trevArea = new TreeView();
            this.chkMeterMgt = new CheckBox();
            this.chkAccount = new CheckBox();
            this.chkSetCard = new CheckBox();
            this.chkClearCard = new CheckBox();
            this.chkPrice = new CheckBox();
            this.chkArea = new CheckBox();
            this.chkUser = new CheckBox();
            this.chkModifyCharge = new CheckBox();
            this.chkChangeCard = new CheckBox();
            this.chkChangeMeter = new CheckBox();
            this.chkDestroyed = new CheckBox();
            this.chkPriceType = new CheckBox();
            this.chkFreeCharge = new CheckBox();
            this.chkOperatorRank = new CheckBox();
            this.chkUserCtr = new CheckBox();
            this.chkChangeUser = new CheckBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.pnlTop.SuspendLayout();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.panel1.SuspendLayout();
            this.grpOperInfo.SuspendLayout();
            this.tabOperRank.SuspendLayout();
            this.pgeRank.SuspendLayout();
            this.pgeAreaRank.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = Color.Black;
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(520, 30);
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
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.Controls.Add(this.grpOperInfo);
            this.panel1.Controls.Add(this.tabOperRank);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(520, 530);
            this.panel1.TabIndex = 1;
            // 
            // grpOperInfo
            // 
            this.grpOperInfo.Controls.Add(this.lblId);
            this.grpOperInfo.Controls.Add(this.txtId);
            this.grpOperInfo.Controls.Add(this.lblName);
            this.grpOperInfo.Controls.Add(this.txtName);
            this.grpOperInfo.Controls.Add(this.lblPassword);
            this.grpOperInfo.Controls.Add(this.txtPassword);
            this.grpOperInfo.Controls.Add(this.lblLoginKind);
            this.grpOperInfo.Controls.Add(this.cboLoginKind);
            this.grpOperInfo.Location = new Point(15, 10);
            this.grpOperInfo.Name = "grpOperInfo";
            this.grpOperInfo.Size = new Size(490, 125);
            this.grpOperInfo.TabIndex = 0;
            this.grpOperInfo.TabStop = false;
            this.lblId.Location = new Point(15, 30);
            this.lblId.Name = "lblId";
            this.lblId.Size = new Size(90, 20);
            this.txtId.Enabled = false;
            this.txtId.Location = new Point(105, 27);
            this.txtId.Name = "txtId";
            this.txtId.Size = new Size(130, 24);
            this.txtId.TabIndex = 0;
            this.lblName.Location = new Point(250, 30);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(90, 20);
            this.txtName.Location = new Point(340, 27);
            this.txtName.MaxLength = 20;
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(135, 24);
            this.txtName.TabIndex = 1;
            this.lblPassword.Location = new Point(15, 75);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(90, 20);
            this.txtPassword.Location = new Point(105, 72);
            this.txtPassword.MaxLength = 20;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(130, 24);
            this.txtPassword.TabIndex = 2;
            this.lblLoginKind.Location = new Point(250, 75);
            this.lblLoginKind.Name = "lblLoginKind";
            this.lblLoginKind.Size = new Size(90, 20);
            this.cboLoginKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboLoginKind.Location = new Point(340, 72);
            this.cboLoginKind.Name = "cboLoginKind";
            this.cboLoginKind.Size = new Size(135, 25);
            this.cboLoginKind.TabIndex = 3;
            // 
            // tabOperRank
            // 
            this.tabOperRank.Controls.Add(this.pgeRank);
            this.tabOperRank.Controls.Add(this.pgeAreaRank);
            this.tabOperRank.Location = new Point(15, 145);
            this.tabOperRank.Name = "tabOperRank";
            this.tabOperRank.SelectedIndex = 0;
            this.tabOperRank.Size = new Size(490, 310);
            this.tabOperRank.TabIndex = 1;
            this.pgeRank.Controls.Add(this.chkMeterMgt);
            this.pgeRank.Controls.Add(this.chkAccount);
            this.pgeRank.Controls.Add(this.chkSetCard);
            this.pgeRank.Controls.Add(this.chkClearCard);
            this.pgeRank.Controls.Add(this.chkPrice);
            this.pgeRank.Controls.Add(this.chkArea);
            this.pgeRank.Controls.Add(this.chkUser);
            this.pgeRank.Controls.Add(this.chkModifyCharge);
            this.pgeRank.Controls.Add(this.chkChangeCard);
            this.pgeRank.Controls.Add(this.chkChangeMeter);
            this.pgeRank.Controls.Add(this.chkDestroyed);
            this.pgeRank.Controls.Add(this.chkPriceType);
            this.pgeRank.Controls.Add(this.chkFreeCharge);
            this.pgeRank.Controls.Add(this.chkOperatorRank);
            this.pgeRank.Controls.Add(this.chkUserCtr);
            this.pgeRank.Controls.Add(this.chkChangeUser);
            this.pgeRank.Name = "pgeRank";
            this.pgeRank.TabIndex = 0;
            this.chkMeterMgt.Location = new Point(20, 15);
            this.chkMeterMgt.Name = "chkMeterMgt";
            this.chkMeterMgt.Size = new Size(220, 24);
            this.chkMeterMgt.TabIndex = 0;
            this.chkAccount.Location = new Point(20, 47);
            this.chkAccount.Name = "chkAccount";
            this.chkAccount.Size = new Size(220, 24);
            this.chkAccount.TabIndex = 1;
            this.chkSetCard.Location = new Point(20, 79);
            this.chkSetCard.Name = "chkSetCard";
            this.chkSetCard.Size = new Size(220, 24);
            this.chkSetCard.TabIndex = 2;
            this.chkClearCard.Location = new Point(20, 111);
            this.chkClearCard.Name = "chkClearCard";
            this.chkClearCard.Size = new Size(220, 24);
            this.chkClearCard.TabIndex = 3;
            this.chkPrice.Location = new Point(20, 143);
            this.chkPrice.Name = "chkPrice";
            this.chkPrice.Size = new Size(220, 24);
            this.chkPrice.TabIndex = 4;
            this.chkArea.Location = new Point(20, 175);
            this.chkArea.Name = "chkArea";
            this.chkArea.Size = new Size(220, 24);
            this.chkArea.TabIndex = 5;
            this.chkUser.Location = new Point(20, 207);
            this.chkUser.Name = "chkUser";
            this.chkUser.Size = new Size(220, 24);
            this.chkUser.TabIndex = 6;
            this.chkModifyCharge.Location = new Point(20, 239);
            this.chkModifyCharge.Name = "chkModifyCharge";
            this.chkModifyCharge.Size = new Size(220, 24);
            this.chkModifyCharge.TabIndex = 7;
            this.chkChangeCard.Location = new Point(250, 15);
            this.chkChangeCard.Name = "chkChangeCard";
            this.chkChangeCard.Size = new Size(220, 24);
            this.chkChangeCard.TabIndex = 8;
            this.chkChangeMeter.Location = new Point(250, 47);
            this.chkChangeMeter.Name = "chkChangeMeter";
            this.chkChangeMeter.Size = new Size(220, 24);
            this.chkChangeMeter.TabIndex = 9;
            this.chkDestroyed.Location = new Point(250, 79);
            this.chkDestroyed.Name = "chkDestroyed";
            this.chkDestroyed.Size = new Size(220, 24);
            this.chkDestroyed.TabIndex = 10;
            this.chkPriceType.Location = new Point(250, 111);
            this.chkPriceType.Name = "chkPriceType";
            this.chkPriceType.Size = new Size(220, 24);
            this.chkPriceType.TabIndex = 11;
            this.chkFreeCharge.Location = new Point(250, 143);
            this.chkFreeCharge.Name = "chkFreeCharge";
            this.chkFreeCharge.Size = new Size(220, 24);
            this.chkFreeCharge.TabIndex = 12;
            this.chkOperatorRank.Location = new Point(250, 175);
            this.chkOperatorRank.Name = "chkOperatorRank";
            this.chkOperatorRank.Size = new Size(220, 24);
            this.chkOperatorRank.TabIndex = 13;
            this.chkUserCtr.Location = new Point(250, 207);
            this.chkUserCtr.Name = "chkUserCtr";
            this.chkUserCtr.Size = new Size(220, 24);
            this.chkUserCtr.TabIndex = 14;
            this.chkChangeUser.Location = new Point(250, 239);
            this.chkChangeUser.Name = "chkChangeUser";
            this.chkChangeUser.Size = new Size(220, 24);
            this.chkChangeUser.TabIndex = 15;
            this.pgeAreaRank.Controls.Add(this.trevArea);
            this.pgeAreaRank.Name = "pgeAreaRank";
            this.pgeAreaRank.TabIndex = 1;
            this.trevArea.CheckBoxes = true;
            this.trevArea.Dock = DockStyle.Fill;
            this.trevArea.Name = "trevArea";
            this.trevArea.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(255, 470);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(120, 40);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.Location = new Point(385, 470);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 40);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmOperDef
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 560);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmOperDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnlTop.ResumeLayout(false);
            this.pnlOper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.panel1.ResumeLayout(false);
            this.grpOperInfo.ResumeLayout(false);
            this.grpOperInfo.PerformLayout();
            this.tabOperRank.ResumeLayout(false);
            this.pgeRank.ResumeLayout(false);
            this.pgeAreaRank.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private Panel pnlTop;
        public Label lblTitle;
        private Panel pnlOper;
        public PictureBox picClose;
        private Panel panel1;
        public GroupBox grpOperInfo;
        public Label lblId;
        public TextBox txtId;
        public Label lblName;
        public TextBox txtName;
        public Label lblPassword;
        public TextBox txtPassword;
        public Label lblLoginKind;
        public ComboBox cboLoginKind;
        public TabControl tabOperRank;
        private TabPage pgeRank;
        private TabPage pgeAreaRank;
        public TreeView trevArea;
        public CheckBox chkMeterMgt;
        public CheckBox chkAccount;
        public CheckBox chkSetCard;
        public CheckBox chkClearCard;
        public CheckBox chkPrice;
        public CheckBox chkArea;
        public CheckBox chkUser;
        public CheckBox chkModifyCharge;
        public CheckBox chkChangeCard;
        public CheckBox chkChangeMeter;
        public CheckBox chkDestroyed;
        public CheckBox chkPriceType;
        public CheckBox chkFreeCharge;
        public CheckBox chkOperatorRank;
        public CheckBox chkUserCtr;
        public CheckBox chkChangeUser;
        public Button btnOk;
        public Button btnCancel;
    }
}
