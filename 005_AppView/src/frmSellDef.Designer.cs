using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmSellDef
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSellDef));
            this.panel1 = new Panel();
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.picLog = new PictureBox();
            this.pnlOper = new Panel();
            this.picClose = new PictureBox();
            this.grpUserInfo = new GroupBox();
            this.lblUserId = new Label();
            this.txtUserId = new TextBox();
            this.btnQuery = new Button();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.lblArea = new Label();
            this.txtArea = new TextBox();
            this.lblPhone = new Label();
            this.txtPhone = new TextBox();
            this.lblDeviceNo = new Label();
            this.txtDeviceNo = new TextBox();
            this.lblDeviceAddress = new Label();
            this.txtDeviceAddress = new TextBox();
            this.lblTotalChargeCount = new Label();
            this.lblTotalChargeAmount = new Label();
            this.grpAccount = new GroupBox();
            this.lblAccountKind = new Label();
            this.cboAccountKind = new ComboBox();
            this.lblPriceKind = new Label();
            this.cboPriceKind = new ComboBox();
            this.lblNewPriceKind = new Label();
            this.cboNewPriceKind = new ComboBox();
            this.lblMeterSn = new Label();
            this.txtMeterSn = new TextBox();
            this.lblNewMeterSn = new Label();
            this.txtNewMeterSn = new TextBox();
            this.lblOldCode = new Label();
            this.txtOldCode = new TextBox();
            this.lblNewCode = new Label();
            this.txtNewCode = new TextBox();
            this.lblRemark = new Label();
            this.txtRemark = new TextBox();
            this.lblMachineName = new Label();
            this.cboMachineName = new ComboBox();
            this.grpSaving = new GroupBox();
            this.lblAmount = new Label();
            this.txtAmount = new TextBox();
            this.cboAmount = new ComboBox();
            this.lblAmountUnits = new Label();
            this.lblMoney = new Label();
            this.txtMoney = new TextBox();
            this.lblMoneyUnits = new Label();
            this.lblLastBalance = new Label();
            this.txtLastBalance = new TextBox();
            this.lblBalance = new Label();
            this.txtBalance = new TextBox();
            this.lblSavingNo = new Label();
            this.numSavingNo = new NumericUpDown();
            this.lblBeginDate = new Label();
            this.dtpBeginDate = new DateTimePicker();
            this.lblEndDate = new Label();
            this.dtpEndDate = new DateTimePicker();
            this.chkNoCharge = new CheckBox();
            this.chkStoredAmount = new CheckBox();
            this.grpNewUserInfo = new GroupBox();
            this.lblNewUserId = new Label();
            this.txtNewUserId = new TextBox();
            this.lblNewName = new Label();
            this.txtNewName = new TextBox();
            this.lblNewAddress = new Label();
            this.txtNewAddress = new TextBox();
            this.tabShowInfo = new TabControl();
            this.pgeShowAccount = new TabPage();
            this.lstvAccount = new ListView();
            this.pgeShowDetail = new TabPage();
            this.lstvDetail = new ListView();
            this.clmPrice = new ColumnHeader();
            this.clmMoney = new ColumnHeader();
            this.clmAmount = new ColumnHeader();
            this.clmLastBalance = new ColumnHeader();
            this.clmBalance = new ColumnHeader();
            this.clmSavingNo = new ColumnHeader();
            this.clmDetailKind = new ColumnHeader();
            this.clmHappenDate = new ColumnHeader();
            this.clmRemark = new ColumnHeader();
            this.pgeChangeMeterInfo = new TabPage();
            this.lstvChangeMeterInfo = new ListView();
            this.clmDetailId = new ColumnHeader();
            this.clmOldMeterSn = new ColumnHeader();
            this.clmOldCode = new ColumnHeader();
            this.clmNewMeterSn = new ColumnHeader();
            this.clmNewCode = new ColumnHeader();
            this.clmChangeDate = new ColumnHeader();
            this.clmChangeRemark = new ColumnHeader();
            this.btnRead = new Button();
            this.btnWrite = new Button();
            this.btnPrint = new Button();
            this.btnReturn = new Button();
            this.panel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.grpUserInfo.SuspendLayout();
            this.grpAccount.SuspendLayout();
            this.grpSaving.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSavingNo)).BeginInit();
            this.grpNewUserInfo.SuspendLayout();
            this.tabShowInfo.SuspendLayout();
            this.pgeShowAccount.SuspendLayout();
            this.pgeShowDetail.SuspendLayout();
            this.pgeChangeMeterInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grpUserInfo);
            this.panel1.Controls.Add(this.grpAccount);
            this.panel1.Controls.Add(this.grpSaving);
            this.panel1.Controls.Add(this.grpNewUserInfo);
            this.panel1.Controls.Add(this.tabShowInfo);
            this.panel1.Controls.Add(this.btnRead);
            this.panel1.Controls.Add(this.btnWrite);
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.btnReturn);
            this.panel1.BackColor = Color.FromArgb(224, 224, 224);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(875, 590);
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
            this.pnlTop.Size = new Size(875, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(819, 28);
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
            this.pnlOper.Location = new Point(845, 0);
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
            this.grpUserInfo.Controls.Add(this.btnQuery);
            this.grpUserInfo.Controls.Add(this.lblName);
            this.grpUserInfo.Controls.Add(this.txtName);
            this.grpUserInfo.Controls.Add(this.lblAddress);
            this.grpUserInfo.Controls.Add(this.txtAddress);
            this.grpUserInfo.Controls.Add(this.lblArea);
            this.grpUserInfo.Controls.Add(this.txtArea);
            this.grpUserInfo.Controls.Add(this.lblPhone);
            this.grpUserInfo.Controls.Add(this.txtPhone);
            this.grpUserInfo.Controls.Add(this.lblDeviceNo);
            this.grpUserInfo.Controls.Add(this.txtDeviceNo);
            this.grpUserInfo.Controls.Add(this.lblDeviceAddress);
            this.grpUserInfo.Controls.Add(this.txtDeviceAddress);
            this.grpUserInfo.Controls.Add(this.lblTotalChargeCount);
            this.grpUserInfo.Controls.Add(this.lblTotalChargeAmount);
            this.grpUserInfo.Location = new Point(8, 5);
            this.grpUserInfo.Name = "grpUserInfo";
            this.grpUserInfo.Size = new Size(280, 300);
            this.grpUserInfo.TabStop = false;
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.Location = new Point(10, 28);
            this.lblUserId.Name = "lblUserId";
            // 
            // txtUserId
            // 
            this.txtUserId.Location = new Point(100, 25);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.Size = new Size(100, 24);
            this.txtUserId.TabIndex = 0;
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new Point(205, 24);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new Size(65, 26);
            this.btnQuery.TabIndex = 1;
            this.btnQuery.UseVisualStyleBackColor = true;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(10, 58);
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(100, 55);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(170, 24);
            this.txtName.TabIndex = 2;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new Point(10, 88);
            this.lblAddress.Name = "lblAddress";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new Point(100, 85);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(170, 24);
            this.txtAddress.TabIndex = 3;
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Location = new Point(10, 118);
            this.lblArea.Name = "lblArea";
            // 
            // txtArea
            // 
            this.txtArea.Location = new Point(100, 115);
            this.txtArea.Name = "txtArea";
            this.txtArea.Size = new Size(170, 24);
            this.txtArea.TabIndex = 4;
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new Point(10, 148);
            this.lblPhone.Name = "lblPhone";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new Point(100, 145);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(170, 24);
            this.txtPhone.TabIndex = 5;
            // 
            // lblDeviceNo
            // 
            this.lblDeviceNo.AutoSize = true;
            this.lblDeviceNo.Location = new Point(10, 178);
            this.lblDeviceNo.Name = "lblDeviceNo";
            // 
            // txtDeviceNo
            // 
            this.txtDeviceNo.Location = new Point(100, 175);
            this.txtDeviceNo.Name = "txtDeviceNo";
            this.txtDeviceNo.Size = new Size(170, 24);
            this.txtDeviceNo.TabIndex = 6;
            // 
            // lblDeviceAddress
            // 
            this.lblDeviceAddress.AutoSize = true;
            this.lblDeviceAddress.Location = new Point(10, 208);
            this.lblDeviceAddress.Name = "lblDeviceAddress";
            // 
            // txtDeviceAddress
            // 
            this.txtDeviceAddress.Location = new Point(100, 205);
            this.txtDeviceAddress.Name = "txtDeviceAddress";
            this.txtDeviceAddress.Size = new Size(170, 24);
            this.txtDeviceAddress.TabIndex = 7;
            // 
            // lblTotalChargeCount
            // 
            this.lblTotalChargeCount.AutoSize = true;
            this.lblTotalChargeCount.Location = new Point(10, 238);
            this.lblTotalChargeCount.Name = "lblTotalChargeCount";
            // 
            // lblTotalChargeAmount
            // 
            this.lblTotalChargeAmount.AutoSize = true;
            this.lblTotalChargeAmount.Location = new Point(10, 268);
            this.lblTotalChargeAmount.Name = "lblTotalChargeAmount";
            // 
            // grpAccount
            // 
            this.grpAccount.Controls.Add(this.lblAccountKind);
            this.grpAccount.Controls.Add(this.cboAccountKind);
            this.grpAccount.Controls.Add(this.lblPriceKind);
            this.grpAccount.Controls.Add(this.cboPriceKind);
            this.grpAccount.Controls.Add(this.lblNewPriceKind);
            this.grpAccount.Controls.Add(this.cboNewPriceKind);
            this.grpAccount.Controls.Add(this.lblMeterSn);
            this.grpAccount.Controls.Add(this.txtMeterSn);
            this.grpAccount.Controls.Add(this.lblNewMeterSn);
            this.grpAccount.Controls.Add(this.txtNewMeterSn);
            this.grpAccount.Controls.Add(this.lblOldCode);
            this.grpAccount.Controls.Add(this.txtOldCode);
            this.grpAccount.Controls.Add(this.lblNewCode);
            this.grpAccount.Controls.Add(this.txtNewCode);
            this.grpAccount.Controls.Add(this.lblRemark);
            this.grpAccount.Controls.Add(this.txtRemark);
            this.grpAccount.Controls.Add(this.lblMachineName);
            this.grpAccount.Controls.Add(this.cboMachineName);
            this.grpAccount.Location = new Point(296, 5);
            this.grpAccount.Name = "grpAccount";
            this.grpAccount.Size = new Size(280, 300);
            this.grpAccount.TabStop = false;
            // 
            // lblAccountKind
            // 
            this.lblAccountKind.AutoSize = true;
            this.lblAccountKind.Location = new Point(10, 28);
            this.lblAccountKind.Name = "lblAccountKind";
            // 
            // cboAccountKind
            // 
            this.cboAccountKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAccountKind.FormattingEnabled = true;
            this.cboAccountKind.Location = new Point(100, 25);
            this.cboAccountKind.Name = "cboAccountKind";
            this.cboAccountKind.Size = new Size(170, 25);
            this.cboAccountKind.TabIndex = 8;
            // 
            // lblPriceKind
            // 
            this.lblPriceKind.AutoSize = true;
            this.lblPriceKind.Location = new Point(10, 58);
            this.lblPriceKind.Name = "lblPriceKind";
            // 
            // cboPriceKind
            // 
            this.cboPriceKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboPriceKind.FormattingEnabled = true;
            this.cboPriceKind.Location = new Point(100, 55);
            this.cboPriceKind.Name = "cboPriceKind";
            this.cboPriceKind.Size = new Size(170, 25);
            this.cboPriceKind.TabIndex = 9;
            // 
            // lblNewPriceKind
            // 
            this.lblNewPriceKind.AutoSize = true;
            this.lblNewPriceKind.Location = new Point(10, 88);
            this.lblNewPriceKind.Name = "lblNewPriceKind";
            this.lblNewPriceKind.Visible = false;
            // 
            // cboNewPriceKind
            // 
            this.cboNewPriceKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboNewPriceKind.FormattingEnabled = true;
            this.cboNewPriceKind.Location = new Point(100, 85);
            this.cboNewPriceKind.Name = "cboNewPriceKind";
            this.cboNewPriceKind.Size = new Size(170, 25);
            this.cboNewPriceKind.TabIndex = 10;
            this.cboNewPriceKind.Visible = false;
            // 
            // lblMeterSn
            // 
            this.lblMeterSn.AutoSize = true;
            this.lblMeterSn.Location = new Point(10, 118);
            this.lblMeterSn.Name = "lblMeterSn";
            // 
            // txtMeterSn
            // 
            this.txtMeterSn.Location = new Point(100, 115);
            this.txtMeterSn.Name = "txtMeterSn";
            this.txtMeterSn.Size = new Size(170, 24);
            this.txtMeterSn.TabIndex = 11;
            // 
            // lblNewMeterSn
            // 
            this.lblNewMeterSn.AutoSize = true;
            this.lblNewMeterSn.Location = new Point(10, 148);
            this.lblNewMeterSn.Name = "lblNewMeterSn";
            // 
            // txtNewMeterSn
            // 
            this.txtNewMeterSn.Location = new Point(100, 145);
            this.txtNewMeterSn.Name = "txtNewMeterSn";
            this.txtNewMeterSn.Size = new Size(170, 24);
            this.txtNewMeterSn.TabIndex = 12;
            // 
            // lblOldCode
            // 
            this.lblOldCode.AutoSize = true;
            this.lblOldCode.Location = new Point(10, 178);
            this.lblOldCode.Name = "lblOldCode";
            this.lblOldCode.Visible = false;
            // 
            // txtOldCode
            // 
            this.txtOldCode.Location = new Point(100, 175);
            this.txtOldCode.Name = "txtOldCode";
            this.txtOldCode.Size = new Size(170, 24);
            this.txtOldCode.TabIndex = 13;
            this.txtOldCode.Visible = false;
            // 
            // lblNewCode
            // 
            this.lblNewCode.AutoSize = true;
            this.lblNewCode.Location = new Point(10, 208);
            this.lblNewCode.Name = "lblNewCode";
            this.lblNewCode.Visible = false;
            // 
            // txtNewCode
            // 
            this.txtNewCode.Location = new Point(100, 205);
            this.txtNewCode.Name = "txtNewCode";
            this.txtNewCode.Size = new Size(170, 24);
            this.txtNewCode.TabIndex = 14;
            this.txtNewCode.Visible = false;
            // 
            // lblRemark
            // 
            this.lblRemark.AutoSize = true;
            this.lblRemark.Location = new Point(10, 238);
            this.lblRemark.Name = "lblRemark";
            this.lblRemark.Visible = false;
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new Point(100, 235);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new Size(170, 24);
            this.txtRemark.TabIndex = 15;
            this.txtRemark.Visible = false;
            // 
            // lblMachineName
            // 
            this.lblMachineName.AutoSize = true;
            this.lblMachineName.Location = new Point(10, 268);
            this.lblMachineName.Name = "lblMachineName";
            // 
            // cboMachineName
            // 
            this.cboMachineName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMachineName.FormattingEnabled = true;
            this.cboMachineName.Location = new Point(100, 265);
            this.cboMachineName.Name = "cboMachineName";
            this.cboMachineName.Size = new Size(170, 25);
            this.cboMachineName.TabIndex = 16;
            // 
            // grpSaving
            // 
            this.grpSaving.Controls.Add(this.lblAmount);
            this.grpSaving.Controls.Add(this.txtAmount);
            this.grpSaving.Controls.Add(this.cboAmount);
            this.grpSaving.Controls.Add(this.lblAmountUnits);
            this.grpSaving.Controls.Add(this.lblMoney);
            this.grpSaving.Controls.Add(this.txtMoney);
            this.grpSaving.Controls.Add(this.lblMoneyUnits);
            this.grpSaving.Controls.Add(this.lblLastBalance);
            this.grpSaving.Controls.Add(this.txtLastBalance);
            this.grpSaving.Controls.Add(this.lblBalance);
            this.grpSaving.Controls.Add(this.txtBalance);
            this.grpSaving.Controls.Add(this.lblSavingNo);
            this.grpSaving.Controls.Add(this.numSavingNo);
            this.grpSaving.Controls.Add(this.lblBeginDate);
            this.grpSaving.Controls.Add(this.dtpBeginDate);
            this.grpSaving.Controls.Add(this.lblEndDate);
            this.grpSaving.Controls.Add(this.dtpEndDate);
            this.grpSaving.Controls.Add(this.chkNoCharge);
            this.grpSaving.Controls.Add(this.chkStoredAmount);
            this.grpSaving.Location = new Point(584, 5);
            this.grpSaving.Name = "grpSaving";
            this.grpSaving.Size = new Size(280, 300);
            this.grpSaving.TabStop = false;
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new Point(10, 28);
            this.lblAmount.Name = "lblAmount";
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new Point(100, 25);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new Size(120, 24);
            this.txtAmount.TabIndex = 17;
            this.txtAmount.TextAlign = HorizontalAlignment.Right;
            // 
            // cboAmount
            // 
            this.cboAmount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAmount.FormattingEnabled = true;
            this.cboAmount.Location = new Point(100, 25);
            this.cboAmount.Name = "cboAmount";
            this.cboAmount.Size = new Size(120, 25);
            this.cboAmount.TabIndex = 18;
            this.cboAmount.Visible = false;
            // 
            // lblAmountUnits
            // 
            this.lblAmountUnits.AutoSize = true;
            this.lblAmountUnits.Location = new Point(225, 28);
            this.lblAmountUnits.Name = "lblAmountUnits";
            // 
            // lblMoney
            // 
            this.lblMoney.AutoSize = true;
            this.lblMoney.Location = new Point(10, 58);
            this.lblMoney.Name = "lblMoney";
            // 
            // txtMoney
            // 
            this.txtMoney.Location = new Point(100, 55);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new Size(120, 24);
            this.txtMoney.TabIndex = 19;
            this.txtMoney.TextAlign = HorizontalAlignment.Right;
            // 
            // lblMoneyUnits
            // 
            this.lblMoneyUnits.AutoSize = true;
            this.lblMoneyUnits.Location = new Point(225, 58);
            this.lblMoneyUnits.Name = "lblMoneyUnits";
            // 
            // lblLastBalance
            // 
            this.lblLastBalance.AutoSize = true;
            this.lblLastBalance.Location = new Point(10, 88);
            this.lblLastBalance.Name = "lblLastBalance";
            // 
            // txtLastBalance
            // 
            this.txtLastBalance.Location = new Point(100, 85);
            this.txtLastBalance.Name = "txtLastBalance";
            this.txtLastBalance.Size = new Size(170, 24);
            this.txtLastBalance.TabIndex = 20;
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Location = new Point(10, 118);
            this.lblBalance.Name = "lblBalance";
            // 
            // txtBalance
            // 
            this.txtBalance.Location = new Point(100, 115);
            this.txtBalance.Name = "txtBalance";
            this.txtBalance.Size = new Size(170, 24);
            this.txtBalance.TabIndex = 21;
            // 
            // lblSavingNo
            // 
            this.lblSavingNo.AutoSize = true;
            this.lblSavingNo.Location = new Point(10, 148);
            this.lblSavingNo.Name = "lblSavingNo";
            this.lblSavingNo.Visible = false;
            // 
            // numSavingNo
            // 
            this.numSavingNo.Location = new Point(100, 145);
            this.numSavingNo.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numSavingNo.Name = "numSavingNo";
            this.numSavingNo.Size = new Size(170, 24);
            this.numSavingNo.TabIndex = 22;
            this.numSavingNo.Visible = false;
            // 
            // lblBeginDate
            // 
            this.lblBeginDate.AutoSize = true;
            this.lblBeginDate.Location = new Point(10, 178);
            this.lblBeginDate.Name = "lblBeginDate";
            // 
            // dtpBeginDate
            // 
            this.dtpBeginDate.Format = DateTimePickerFormat.Short;
            this.dtpBeginDate.Location = new Point(100, 175);
            this.dtpBeginDate.Name = "dtpBeginDate";
            this.dtpBeginDate.Size = new Size(170, 24);
            this.dtpBeginDate.TabIndex = 23;
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoSize = true;
            this.lblEndDate.Location = new Point(10, 208);
            this.lblEndDate.Name = "lblEndDate";
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new Point(100, 205);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new Size(170, 24);
            this.dtpEndDate.TabIndex = 24;
            // 
            // chkNoCharge
            // 
            this.chkNoCharge.AutoSize = true;
            this.chkNoCharge.Location = new Point(10, 235);
            this.chkNoCharge.Name = "chkNoCharge";
            this.chkNoCharge.TabIndex = 25;
            this.chkNoCharge.UseVisualStyleBackColor = true;
            // 
            // chkStoredAmount
            // 
            this.chkStoredAmount.AutoSize = true;
            this.chkStoredAmount.Location = new Point(10, 265);
            this.chkStoredAmount.Name = "chkStoredAmount";
            this.chkStoredAmount.TabIndex = 26;
            this.chkStoredAmount.UseVisualStyleBackColor = true;
            // 
            // grpNewUserInfo
            // 
            this.grpNewUserInfo.Controls.Add(this.lblNewUserId);
            this.grpNewUserInfo.Controls.Add(this.txtNewUserId);
            this.grpNewUserInfo.Controls.Add(this.lblNewName);
            this.grpNewUserInfo.Controls.Add(this.txtNewName);
            this.grpNewUserInfo.Controls.Add(this.lblNewAddress);
            this.grpNewUserInfo.Controls.Add(this.txtNewAddress);
            this.grpNewUserInfo.Location = new Point(584, 5);
            this.grpNewUserInfo.Name = "grpNewUserInfo";
            this.grpNewUserInfo.Size = new Size(280, 300);
            this.grpNewUserInfo.TabStop = false;
            this.grpNewUserInfo.Visible = false;
            // 
            // lblNewUserId
            // 
            this.lblNewUserId.AutoSize = true;
            this.lblNewUserId.Location = new Point(10, 28);
            this.lblNewUserId.Name = "lblNewUserId";
            // 
            // txtNewUserId
            // 
            this.txtNewUserId.Location = new Point(100, 25);
            this.txtNewUserId.Name = "txtNewUserId";
            this.txtNewUserId.Size = new Size(170, 24);
            this.txtNewUserId.TabIndex = 27;
            // 
            // lblNewName
            // 
            this.lblNewName.AutoSize = true;
            this.lblNewName.Location = new Point(10, 58);
            this.lblNewName.Name = "lblNewName";
            // 
            // txtNewName
            // 
            this.txtNewName.Location = new Point(100, 55);
            this.txtNewName.Name = "txtNewName";
            this.txtNewName.Size = new Size(170, 24);
            this.txtNewName.TabIndex = 28;
            // 
            // lblNewAddress
            // 
            this.lblNewAddress.AutoSize = true;
            this.lblNewAddress.Location = new Point(10, 88);
            this.lblNewAddress.Name = "lblNewAddress";
            // 
            // txtNewAddress
            // 
            this.txtNewAddress.Location = new Point(100, 85);
            this.txtNewAddress.Name = "txtNewAddress";
            this.txtNewAddress.Size = new Size(170, 24);
            this.txtNewAddress.TabIndex = 29;
            // 
            // tabShowInfo
            // 
            this.tabShowInfo.Controls.Add(this.pgeShowAccount);
            this.tabShowInfo.Controls.Add(this.pgeShowDetail);
            this.tabShowInfo.Controls.Add(this.pgeChangeMeterInfo);
            this.tabShowInfo.Location = new Point(8, 312);
            this.tabShowInfo.Name = "tabShowInfo";
            this.tabShowInfo.SelectedIndex = 0;
            this.tabShowInfo.Size = new Size(856, 215);
            this.tabShowInfo.TabIndex = 30;
            // 
            // pgeShowAccount
            // 
            this.pgeShowAccount.Controls.Add(this.lstvAccount);
            this.pgeShowAccount.BackColor = Color.FromArgb(224, 224, 224);
            this.pgeShowAccount.Location = new Point(4, 26);
            this.pgeShowAccount.Name = "pgeShowAccount";
            this.pgeShowAccount.Padding = new Padding(3);
            this.pgeShowAccount.Size = new Size(848, 185);
            // 
            // lstvAccount
            // 
            this.lstvAccount.Dock = DockStyle.Fill;
            this.lstvAccount.FullRowSelect = true;
            this.lstvAccount.GridLines = true;
            this.lstvAccount.Location = new Point(3, 3);
            this.lstvAccount.Name = "lstvAccount";
            this.lstvAccount.Size = new Size(842, 178);
            this.lstvAccount.TabIndex = 31;
            this.lstvAccount.UseCompatibleStateImageBehavior = false;
            this.lstvAccount.View = System.Windows.Forms.View.Details;
            // 
            // pgeShowDetail
            // 
            this.pgeShowDetail.Controls.Add(this.lstvDetail);
            this.pgeShowDetail.BackColor = Color.FromArgb(224, 224, 224);
            this.pgeShowDetail.Location = new Point(4, 26);
            this.pgeShowDetail.Name = "pgeShowDetail";
            this.pgeShowDetail.Padding = new Padding(3);
            this.pgeShowDetail.Size = new Size(848, 185);
            // 
            // lstvDetail
            // 
            this.lstvDetail.Columns.AddRange(new ColumnHeader[] {
            this.clmPrice,
            this.clmMoney,
            this.clmAmount,
            this.clmLastBalance,
            this.clmBalance,
            this.clmSavingNo,
            this.clmDetailKind,
            this.clmHappenDate,
            this.clmRemark});
            this.lstvDetail.Dock = DockStyle.Fill;
            this.lstvDetail.FullRowSelect = true;
            this.lstvDetail.GridLines = true;
            this.lstvDetail.Location = new Point(3, 3);
            this.lstvDetail.Name = "lstvDetail";
            this.lstvDetail.Size = new Size(842, 178);
            this.lstvDetail.TabIndex = 32;
            this.lstvDetail.UseCompatibleStateImageBehavior = false;
            this.lstvDetail.View = System.Windows.Forms.View.Details;
            // 
            // clmPrice
            // 
            this.clmPrice.Width = 80;
            // 
            // clmMoney
            // 
            this.clmMoney.Width = 90;
            // 
            // clmAmount
            // 
            this.clmAmount.Width = 90;
            // 
            // clmLastBalance
            // 
            this.clmLastBalance.Width = 90;
            // 
            // clmBalance
            // 
            this.clmBalance.Width = 90;
            // 
            // clmSavingNo
            // 
            this.clmSavingNo.Width = 70;
            // 
            // clmDetailKind
            // 
            this.clmDetailKind.Width = 90;
            // 
            // clmHappenDate
            // 
            this.clmHappenDate.Width = 150;
            // 
            // clmRemark
            // 
            this.clmRemark.Width = 120;
            // 
            // pgeChangeMeterInfo
            // 
            this.pgeChangeMeterInfo.Controls.Add(this.lstvChangeMeterInfo);
            this.pgeChangeMeterInfo.BackColor = Color.FromArgb(224, 224, 224);
            this.pgeChangeMeterInfo.Location = new Point(4, 26);
            this.pgeChangeMeterInfo.Name = "pgeChangeMeterInfo";
            this.pgeChangeMeterInfo.Padding = new Padding(3);
            this.pgeChangeMeterInfo.Size = new Size(848, 185);
            // 
            // lstvChangeMeterInfo
            // 
            this.lstvChangeMeterInfo.Columns.AddRange(new ColumnHeader[] {
            this.clmDetailId,
            this.clmOldMeterSn,
            this.clmOldCode,
            this.clmNewMeterSn,
            this.clmNewCode,
            this.clmChangeDate,
            this.clmChangeRemark});
            this.lstvChangeMeterInfo.Dock = DockStyle.Fill;
            this.lstvChangeMeterInfo.FullRowSelect = true;
            this.lstvChangeMeterInfo.GridLines = true;
            this.lstvChangeMeterInfo.Location = new Point(3, 3);
            this.lstvChangeMeterInfo.Name = "lstvChangeMeterInfo";
            this.lstvChangeMeterInfo.Size = new Size(842, 178);
            this.lstvChangeMeterInfo.TabIndex = 33;
            this.lstvChangeMeterInfo.UseCompatibleStateImageBehavior = false;
            this.lstvChangeMeterInfo.View = System.Windows.Forms.View.Details;
            // 
            // clmDetailId
            // 
            this.clmDetailId.Width = 80;
            // 
            // clmOldMeterSn
            // 
            this.clmOldMeterSn.Width = 110;
            // 
            // clmOldCode
            // 
            this.clmOldCode.Width = 90;
            // 
            // clmNewMeterSn
            // 
            this.clmNewMeterSn.Width = 110;
            // 
            // clmNewCode
            // 
            this.clmNewCode.Width = 90;
            // 
            // clmChangeDate
            // 
            this.clmChangeDate.Width = 150;
            // 
            // clmChangeRemark
            // 
            this.clmChangeRemark.Width = 150;
            // 
            // btnRead
            // 
            this.btnRead.Location = new Point(250, 537);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new Size(120, 40);
            this.btnRead.TabIndex = 34;
            this.btnRead.UseVisualStyleBackColor = true;
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new Point(400, 537);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new Size(120, 40);
            this.btnWrite.TabIndex = 35;
            this.btnWrite.UseVisualStyleBackColor = true;
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new Point(550, 537);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(120, 40);
            this.btnPrint.TabIndex = 36;
            this.btnPrint.UseVisualStyleBackColor = true;
            // 
            // btnReturn
            // 
            this.btnReturn.Location = new Point(700, 537);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new Size(120, 40);
            this.btnReturn.TabIndex = 37;
            this.btnReturn.UseVisualStyleBackColor = true;
            // 
            // frmSellDef
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(875, 620);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmSellDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.pgeChangeMeterInfo.ResumeLayout(false);
            this.pgeChangeMeterInfo.PerformLayout();
            this.pgeShowDetail.ResumeLayout(false);
            this.pgeShowDetail.PerformLayout();
            this.pgeShowAccount.ResumeLayout(false);
            this.pgeShowAccount.PerformLayout();
            this.tabShowInfo.ResumeLayout(false);
            this.grpNewUserInfo.ResumeLayout(false);
            this.grpNewUserInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSavingNo)).EndInit();
            this.grpSaving.ResumeLayout(false);
            this.grpSaving.PerformLayout();
            this.grpAccount.ResumeLayout(false);
            this.grpAccount.PerformLayout();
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
        public Button btnQuery;
        public Label lblName;
        public TextBox txtName;
        public Label lblAddress;
        public TextBox txtAddress;
        public Label lblArea;
        public TextBox txtArea;
        public Label lblPhone;
        public TextBox txtPhone;
        public Label lblDeviceNo;
        public TextBox txtDeviceNo;
        public Label lblDeviceAddress;
        public TextBox txtDeviceAddress;
        public Label lblTotalChargeCount;
        public Label lblTotalChargeAmount;
        public GroupBox grpAccount;
        public Label lblAccountKind;
        public ComboBox cboAccountKind;
        public Label lblPriceKind;
        public ComboBox cboPriceKind;
        public Label lblNewPriceKind;
        public ComboBox cboNewPriceKind;
        public Label lblMeterSn;
        public TextBox txtMeterSn;
        public Label lblNewMeterSn;
        public TextBox txtNewMeterSn;
        public Label lblOldCode;
        public TextBox txtOldCode;
        public Label lblNewCode;
        public TextBox txtNewCode;
        public Label lblRemark;
        public TextBox txtRemark;
        public Label lblMachineName;
        public ComboBox cboMachineName;
        public GroupBox grpSaving;
        public Label lblAmount;
        public TextBox txtAmount;
        public ComboBox cboAmount;
        public Label lblAmountUnits;
        public Label lblMoney;
        public TextBox txtMoney;
        public Label lblMoneyUnits;
        public Label lblLastBalance;
        public TextBox txtLastBalance;
        public Label lblBalance;
        public TextBox txtBalance;
        public Label lblSavingNo;
        public NumericUpDown numSavingNo;
        public Label lblBeginDate;
        public DateTimePicker dtpBeginDate;
        public Label lblEndDate;
        public DateTimePicker dtpEndDate;
        public CheckBox chkNoCharge;
        public CheckBox chkStoredAmount;
        public GroupBox grpNewUserInfo;
        public Label lblNewUserId;
        public TextBox txtNewUserId;
        public Label lblNewName;
        public TextBox txtNewName;
        public Label lblNewAddress;
        public TextBox txtNewAddress;
        public TabControl tabShowInfo;
        public TabPage pgeShowAccount;
        public ListView lstvAccount;
        public TabPage pgeShowDetail;
        public ListView lstvDetail;
        public ColumnHeader clmPrice;
        public ColumnHeader clmMoney;
        public ColumnHeader clmAmount;
        public ColumnHeader clmLastBalance;
        public ColumnHeader clmBalance;
        public ColumnHeader clmSavingNo;
        public ColumnHeader clmDetailKind;
        public ColumnHeader clmHappenDate;
        public ColumnHeader clmRemark;
        public TabPage pgeChangeMeterInfo;
        public ListView lstvChangeMeterInfo;
        public ColumnHeader clmDetailId;
        public ColumnHeader clmOldMeterSn;
        public ColumnHeader clmOldCode;
        public ColumnHeader clmNewMeterSn;
        public ColumnHeader clmNewCode;
        public ColumnHeader clmChangeDate;
        public ColumnHeader clmChangeRemark;
        public Button btnRead;
        public Button btnWrite;
        public Button btnPrint;
        public Button btnReturn;
    }
}
