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
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picLog = new System.Windows.Forms.PictureBox();
            this.pnlOper = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.grpUserInfo = new System.Windows.Forms.GroupBox();
            this.lblUserId = new System.Windows.Forms.Label();
            this.txtUserId = new System.Windows.Forms.TextBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblArea = new System.Windows.Forms.Label();
            this.txtArea = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.lblDeviceNo = new System.Windows.Forms.Label();
            this.txtDeviceNo = new System.Windows.Forms.TextBox();
            this.lblDeviceAddress = new System.Windows.Forms.Label();
            this.txtDeviceAddress = new System.Windows.Forms.TextBox();
            this.lblTotalChargeCount = new System.Windows.Forms.Label();
            this.lblTotalChargeAmount = new System.Windows.Forms.Label();
            this.grpAccount = new System.Windows.Forms.GroupBox();
            this.lblAccountKind = new System.Windows.Forms.Label();
            this.cboAccountKind = new System.Windows.Forms.ComboBox();
            this.lblPriceKind = new System.Windows.Forms.Label();
            this.cboPriceKind = new System.Windows.Forms.ComboBox();
            this.lblNewPriceKind = new System.Windows.Forms.Label();
            this.cboNewPriceKind = new System.Windows.Forms.ComboBox();
            this.lblMeterSn = new System.Windows.Forms.Label();
            this.txtMeterSn = new System.Windows.Forms.TextBox();
            this.lblNewMeterSn = new System.Windows.Forms.Label();
            this.txtNewMeterSn = new System.Windows.Forms.TextBox();
            this.lblOldCode = new System.Windows.Forms.Label();
            this.txtOldCode = new System.Windows.Forms.TextBox();
            this.lblNewCode = new System.Windows.Forms.Label();
            this.txtNewCode = new System.Windows.Forms.TextBox();
            this.lblRemark = new System.Windows.Forms.Label();
            this.txtRemark = new System.Windows.Forms.TextBox();
            this.lblMachineName = new System.Windows.Forms.Label();
            this.cboMachineName = new System.Windows.Forms.ComboBox();
            this.grpSaving = new System.Windows.Forms.GroupBox();
            this.lblAmount = new System.Windows.Forms.Label();
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.cboAmount = new System.Windows.Forms.ComboBox();
            this.lblAmountUnits = new System.Windows.Forms.Label();
            this.lblMoney = new System.Windows.Forms.Label();
            this.txtMoney = new System.Windows.Forms.TextBox();
            this.lblMoneyUnits = new System.Windows.Forms.Label();
            this.lblLastBalance = new System.Windows.Forms.Label();
            this.txtLastBalance = new System.Windows.Forms.TextBox();
            this.lblBalance = new System.Windows.Forms.Label();
            this.txtBalance = new System.Windows.Forms.TextBox();
            this.lblSavingNo = new System.Windows.Forms.Label();
            this.numSavingNo = new System.Windows.Forms.NumericUpDown();
            this.lblBeginDate = new System.Windows.Forms.Label();
            this.dtpBeginDate = new System.Windows.Forms.DateTimePicker();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.chkNoCharge = new System.Windows.Forms.CheckBox();
            this.chkStoredAmount = new System.Windows.Forms.CheckBox();
            this.grpNewUserInfo = new System.Windows.Forms.GroupBox();
            this.lblNewUserId = new System.Windows.Forms.Label();
            this.txtNewUserId = new System.Windows.Forms.TextBox();
            this.lblNewName = new System.Windows.Forms.Label();
            this.txtNewName = new System.Windows.Forms.TextBox();
            this.lblNewAddress = new System.Windows.Forms.Label();
            this.txtNewAddress = new System.Windows.Forms.TextBox();
            this.tabShowInfo = new System.Windows.Forms.TabControl();
            this.pgeShowAccount = new System.Windows.Forms.TabPage();
            this.lstvAccount = new System.Windows.Forms.ListView();
            this.pgeShowDetail = new System.Windows.Forms.TabPage();
            this.lstvDetail = new System.Windows.Forms.ListView();
            this.clmPrice = new System.Windows.Forms.ColumnHeader();
            this.clmMoney = new System.Windows.Forms.ColumnHeader();
            this.clmAmount = new System.Windows.Forms.ColumnHeader();
            this.clmLastBalance = new System.Windows.Forms.ColumnHeader();
            this.clmBalance = new System.Windows.Forms.ColumnHeader();
            this.clmSavingNo = new System.Windows.Forms.ColumnHeader();
            this.clmDetailKind = new System.Windows.Forms.ColumnHeader();
            this.clmHappenDate = new System.Windows.Forms.ColumnHeader();
            this.clmRemark = new System.Windows.Forms.ColumnHeader();
            this.pgeChangeMeterInfo = new System.Windows.Forms.TabPage();
            this.lstvChangeMeterInfo = new System.Windows.Forms.ListView();
            this.clmDetailId = new System.Windows.Forms.ColumnHeader();
            this.clmOldMeterSn = new System.Windows.Forms.ColumnHeader();
            this.clmOldCode = new System.Windows.Forms.ColumnHeader();
            this.clmNewMeterSn = new System.Windows.Forms.ColumnHeader();
            this.clmNewCode = new System.Windows.Forms.ColumnHeader();
            this.clmChangeDate = new System.Windows.Forms.ColumnHeader();
            this.clmChangeRemark = new System.Windows.Forms.ColumnHeader();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnReturn = new System.Windows.Forms.Button();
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
            this.panel1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(875, 590);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.picLog);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.BackColor = System.Drawing.Color.Black;
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(875, 30);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(819, 28);
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picLog
            // 
            this.picLog.BackColor = System.Drawing.Color.Transparent;
            this.picLog.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picLog.BackgroundImage")));
            this.picLog.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picLog.Dock = System.Windows.Forms.DockStyle.Left;
            this.picLog.InitialImage = null;
            this.picLog.Location = new System.Drawing.Point(0, 0);
            this.picLog.Name = "picLog";
            this.picLog.Size = new System.Drawing.Size(26, 28);
            this.picLog.TabStop = false;
            // 
            // pnlOper
            // 
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.BackColor = System.Drawing.Color.Transparent;
            this.pnlOper.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlOper.Location = new System.Drawing.Point(845, 0);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new System.Drawing.Size(28, 28);
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picClose.Image = ((System.Drawing.Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((System.Drawing.Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new System.Drawing.Point(6, 5);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(16, 16);
            this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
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
            this.grpUserInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpUserInfo.Location = new System.Drawing.Point(8, 5);
            this.grpUserInfo.Name = "grpUserInfo";
            this.grpUserInfo.Size = new System.Drawing.Size(280, 300);
            this.grpUserInfo.TabStop = false;
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.BackColor = System.Drawing.Color.Transparent;
            this.lblUserId.Location = new System.Drawing.Point(10, 28);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Size = new System.Drawing.Size(40, 17);
            // 
            // txtUserId
            // 
            this.txtUserId.Location = new System.Drawing.Point(100, 25);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.Size = new System.Drawing.Size(100, 24);
            this.txtUserId.TabIndex = 0;
            // 
            // btnQuery
            // 
            this.btnQuery.BackColor = System.Drawing.Color.Transparent;
            this.btnQuery.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnQuery.Location = new System.Drawing.Point(205, 24);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(65, 26);
            this.btnQuery.TabIndex = 1;
            this.btnQuery.UseVisualStyleBackColor = false;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Location = new System.Drawing.Point(10, 58);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(40, 17);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(100, 55);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(170, 24);
            this.txtName.TabIndex = 2;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.BackColor = System.Drawing.Color.Transparent;
            this.lblAddress.Location = new System.Drawing.Point(10, 88);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(40, 17);
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(100, 85);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(170, 24);
            this.txtAddress.TabIndex = 3;
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.BackColor = System.Drawing.Color.Transparent;
            this.lblArea.Location = new System.Drawing.Point(10, 118);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(40, 17);
            // 
            // txtArea
            // 
            this.txtArea.Location = new System.Drawing.Point(100, 115);
            this.txtArea.Name = "txtArea";
            this.txtArea.Size = new System.Drawing.Size(170, 24);
            this.txtArea.TabIndex = 4;
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.BackColor = System.Drawing.Color.Transparent;
            this.lblPhone.Location = new System.Drawing.Point(10, 148);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(40, 17);
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(100, 145);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(170, 24);
            this.txtPhone.TabIndex = 5;
            // 
            // lblDeviceNo
            // 
            this.lblDeviceNo.AutoSize = true;
            this.lblDeviceNo.BackColor = System.Drawing.Color.Transparent;
            this.lblDeviceNo.Location = new System.Drawing.Point(10, 178);
            this.lblDeviceNo.Name = "lblDeviceNo";
            this.lblDeviceNo.Size = new System.Drawing.Size(40, 17);
            // 
            // txtDeviceNo
            // 
            this.txtDeviceNo.Location = new System.Drawing.Point(100, 175);
            this.txtDeviceNo.Name = "txtDeviceNo";
            this.txtDeviceNo.Size = new System.Drawing.Size(170, 24);
            this.txtDeviceNo.TabIndex = 6;
            // 
            // lblDeviceAddress
            // 
            this.lblDeviceAddress.AutoSize = true;
            this.lblDeviceAddress.BackColor = System.Drawing.Color.Transparent;
            this.lblDeviceAddress.Location = new System.Drawing.Point(10, 208);
            this.lblDeviceAddress.Name = "lblDeviceAddress";
            this.lblDeviceAddress.Size = new System.Drawing.Size(40, 17);
            // 
            // txtDeviceAddress
            // 
            this.txtDeviceAddress.Location = new System.Drawing.Point(100, 205);
            this.txtDeviceAddress.Name = "txtDeviceAddress";
            this.txtDeviceAddress.Size = new System.Drawing.Size(170, 24);
            this.txtDeviceAddress.TabIndex = 7;
            // 
            // lblTotalChargeCount
            // 
            this.lblTotalChargeCount.AutoSize = true;
            this.lblTotalChargeCount.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalChargeCount.Location = new System.Drawing.Point(10, 238);
            this.lblTotalChargeCount.Name = "lblTotalChargeCount";
            this.lblTotalChargeCount.Size = new System.Drawing.Size(40, 17);
            // 
            // lblTotalChargeAmount
            // 
            this.lblTotalChargeAmount.AutoSize = true;
            this.lblTotalChargeAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalChargeAmount.Location = new System.Drawing.Point(10, 268);
            this.lblTotalChargeAmount.Name = "lblTotalChargeAmount";
            this.lblTotalChargeAmount.Size = new System.Drawing.Size(40, 17);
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
            this.grpAccount.BackColor = System.Drawing.Color.Transparent;
            this.grpAccount.Location = new System.Drawing.Point(296, 5);
            this.grpAccount.Name = "grpAccount";
            this.grpAccount.Size = new System.Drawing.Size(280, 300);
            this.grpAccount.TabStop = false;
            // 
            // lblAccountKind
            // 
            this.lblAccountKind.AutoSize = true;
            this.lblAccountKind.BackColor = System.Drawing.Color.Transparent;
            this.lblAccountKind.Location = new System.Drawing.Point(10, 28);
            this.lblAccountKind.Name = "lblAccountKind";
            this.lblAccountKind.Size = new System.Drawing.Size(40, 17);
            // 
            // cboAccountKind
            // 
            this.cboAccountKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccountKind.FormattingEnabled = true;
            this.cboAccountKind.Location = new System.Drawing.Point(100, 25);
            this.cboAccountKind.Name = "cboAccountKind";
            this.cboAccountKind.Size = new System.Drawing.Size(170, 25);
            this.cboAccountKind.TabIndex = 8;
            // 
            // lblPriceKind
            // 
            this.lblPriceKind.AutoSize = true;
            this.lblPriceKind.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceKind.Location = new System.Drawing.Point(10, 58);
            this.lblPriceKind.Name = "lblPriceKind";
            this.lblPriceKind.Size = new System.Drawing.Size(40, 17);
            // 
            // cboPriceKind
            // 
            this.cboPriceKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPriceKind.FormattingEnabled = true;
            this.cboPriceKind.Location = new System.Drawing.Point(100, 55);
            this.cboPriceKind.Name = "cboPriceKind";
            this.cboPriceKind.Size = new System.Drawing.Size(170, 25);
            this.cboPriceKind.TabIndex = 9;
            // 
            // lblNewPriceKind
            // 
            this.lblNewPriceKind.AutoSize = true;
            this.lblNewPriceKind.BackColor = System.Drawing.Color.Transparent;
            this.lblNewPriceKind.Location = new System.Drawing.Point(10, 88);
            this.lblNewPriceKind.Name = "lblNewPriceKind";
            this.lblNewPriceKind.Size = new System.Drawing.Size(40, 17);
            this.lblNewPriceKind.Visible = false;
            // 
            // cboNewPriceKind
            // 
            this.cboNewPriceKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNewPriceKind.FormattingEnabled = true;
            this.cboNewPriceKind.Location = new System.Drawing.Point(100, 85);
            this.cboNewPriceKind.Name = "cboNewPriceKind";
            this.cboNewPriceKind.Size = new System.Drawing.Size(170, 25);
            this.cboNewPriceKind.TabIndex = 10;
            this.cboNewPriceKind.Visible = false;
            // 
            // lblMeterSn
            // 
            this.lblMeterSn.AutoSize = true;
            this.lblMeterSn.BackColor = System.Drawing.Color.Transparent;
            this.lblMeterSn.Location = new System.Drawing.Point(10, 118);
            this.lblMeterSn.Name = "lblMeterSn";
            this.lblMeterSn.Size = new System.Drawing.Size(40, 17);
            // 
            // txtMeterSn
            // 
            this.txtMeterSn.Location = new System.Drawing.Point(100, 115);
            this.txtMeterSn.Name = "txtMeterSn";
            this.txtMeterSn.Size = new System.Drawing.Size(170, 24);
            this.txtMeterSn.TabIndex = 11;
            // 
            // lblNewMeterSn
            // 
            this.lblNewMeterSn.AutoSize = true;
            this.lblNewMeterSn.BackColor = System.Drawing.Color.Transparent;
            this.lblNewMeterSn.Location = new System.Drawing.Point(10, 148);
            this.lblNewMeterSn.Name = "lblNewMeterSn";
            this.lblNewMeterSn.Size = new System.Drawing.Size(40, 17);
            // 
            // txtNewMeterSn
            // 
            this.txtNewMeterSn.Location = new System.Drawing.Point(100, 145);
            this.txtNewMeterSn.Name = "txtNewMeterSn";
            this.txtNewMeterSn.Size = new System.Drawing.Size(170, 24);
            this.txtNewMeterSn.TabIndex = 12;
            // 
            // lblOldCode
            // 
            this.lblOldCode.AutoSize = true;
            this.lblOldCode.BackColor = System.Drawing.Color.Transparent;
            this.lblOldCode.Location = new System.Drawing.Point(10, 178);
            this.lblOldCode.Name = "lblOldCode";
            this.lblOldCode.Size = new System.Drawing.Size(40, 17);
            this.lblOldCode.Visible = false;
            // 
            // txtOldCode
            // 
            this.txtOldCode.Location = new System.Drawing.Point(100, 175);
            this.txtOldCode.Name = "txtOldCode";
            this.txtOldCode.Size = new System.Drawing.Size(170, 24);
            this.txtOldCode.TabIndex = 13;
            this.txtOldCode.Visible = false;
            // 
            // lblNewCode
            // 
            this.lblNewCode.AutoSize = true;
            this.lblNewCode.BackColor = System.Drawing.Color.Transparent;
            this.lblNewCode.Location = new System.Drawing.Point(10, 208);
            this.lblNewCode.Name = "lblNewCode";
            this.lblNewCode.Size = new System.Drawing.Size(40, 17);
            this.lblNewCode.Visible = false;
            // 
            // txtNewCode
            // 
            this.txtNewCode.Location = new System.Drawing.Point(100, 205);
            this.txtNewCode.Name = "txtNewCode";
            this.txtNewCode.Size = new System.Drawing.Size(170, 24);
            this.txtNewCode.TabIndex = 14;
            this.txtNewCode.Visible = false;
            // 
            // lblRemark
            // 
            this.lblRemark.AutoSize = true;
            this.lblRemark.BackColor = System.Drawing.Color.Transparent;
            this.lblRemark.Location = new System.Drawing.Point(10, 238);
            this.lblRemark.Name = "lblRemark";
            this.lblRemark.Size = new System.Drawing.Size(40, 17);
            this.lblRemark.Visible = false;
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new System.Drawing.Point(100, 235);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new System.Drawing.Size(170, 24);
            this.txtRemark.TabIndex = 15;
            this.txtRemark.Visible = false;
            // 
            // lblMachineName
            // 
            this.lblMachineName.AutoSize = true;
            this.lblMachineName.BackColor = System.Drawing.Color.Transparent;
            this.lblMachineName.Location = new System.Drawing.Point(10, 268);
            this.lblMachineName.Name = "lblMachineName";
            this.lblMachineName.Size = new System.Drawing.Size(40, 17);
            // 
            // cboMachineName
            // 
            this.cboMachineName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMachineName.FormattingEnabled = true;
            this.cboMachineName.Location = new System.Drawing.Point(100, 265);
            this.cboMachineName.Name = "cboMachineName";
            this.cboMachineName.Size = new System.Drawing.Size(170, 25);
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
            this.grpSaving.BackColor = System.Drawing.Color.Transparent;
            this.grpSaving.Location = new System.Drawing.Point(584, 5);
            this.grpSaving.Name = "grpSaving";
            this.grpSaving.Size = new System.Drawing.Size(280, 300);
            this.grpSaving.TabStop = false;
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblAmount.Location = new System.Drawing.Point(10, 28);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(40, 17);
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(100, 25);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(120, 24);
            this.txtAmount.TabIndex = 17;
            this.txtAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cboAmount
            // 
            this.cboAmount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAmount.FormattingEnabled = true;
            this.cboAmount.Location = new System.Drawing.Point(100, 25);
            this.cboAmount.Name = "cboAmount";
            this.cboAmount.Size = new System.Drawing.Size(120, 25);
            this.cboAmount.TabIndex = 18;
            this.cboAmount.Visible = false;
            // 
            // lblAmountUnits
            // 
            this.lblAmountUnits.AutoSize = true;
            this.lblAmountUnits.BackColor = System.Drawing.Color.Transparent;
            this.lblAmountUnits.Location = new System.Drawing.Point(225, 28);
            this.lblAmountUnits.Name = "lblAmountUnits";
            this.lblAmountUnits.Size = new System.Drawing.Size(40, 17);
            // 
            // lblMoney
            // 
            this.lblMoney.AutoSize = true;
            this.lblMoney.BackColor = System.Drawing.Color.Transparent;
            this.lblMoney.Location = new System.Drawing.Point(10, 58);
            this.lblMoney.Name = "lblMoney";
            this.lblMoney.Size = new System.Drawing.Size(40, 17);
            // 
            // txtMoney
            // 
            this.txtMoney.Location = new System.Drawing.Point(100, 55);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(120, 24);
            this.txtMoney.TabIndex = 19;
            this.txtMoney.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMoneyUnits
            // 
            this.lblMoneyUnits.AutoSize = true;
            this.lblMoneyUnits.BackColor = System.Drawing.Color.Transparent;
            this.lblMoneyUnits.Location = new System.Drawing.Point(225, 58);
            this.lblMoneyUnits.Name = "lblMoneyUnits";
            this.lblMoneyUnits.Size = new System.Drawing.Size(40, 17);
            // 
            // lblLastBalance
            // 
            this.lblLastBalance.AutoSize = true;
            this.lblLastBalance.BackColor = System.Drawing.Color.Transparent;
            this.lblLastBalance.Location = new System.Drawing.Point(10, 88);
            this.lblLastBalance.Name = "lblLastBalance";
            this.lblLastBalance.Size = new System.Drawing.Size(40, 17);
            // 
            // txtLastBalance
            // 
            this.txtLastBalance.Location = new System.Drawing.Point(100, 85);
            this.txtLastBalance.Name = "txtLastBalance";
            this.txtLastBalance.Size = new System.Drawing.Size(170, 24);
            this.txtLastBalance.TabIndex = 20;
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.BackColor = System.Drawing.Color.Transparent;
            this.lblBalance.Location = new System.Drawing.Point(10, 118);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(40, 17);
            // 
            // txtBalance
            // 
            this.txtBalance.Location = new System.Drawing.Point(100, 115);
            this.txtBalance.Name = "txtBalance";
            this.txtBalance.Size = new System.Drawing.Size(170, 24);
            this.txtBalance.TabIndex = 21;
            // 
            // lblSavingNo
            // 
            this.lblSavingNo.AutoSize = true;
            this.lblSavingNo.BackColor = System.Drawing.Color.Transparent;
            this.lblSavingNo.Location = new System.Drawing.Point(10, 148);
            this.lblSavingNo.Name = "lblSavingNo";
            this.lblSavingNo.Size = new System.Drawing.Size(40, 17);
            this.lblSavingNo.Visible = false;
            // 
            // numSavingNo
            // 
            this.numSavingNo.Location = new System.Drawing.Point(100, 145);
            this.numSavingNo.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numSavingNo.Name = "numSavingNo";
            this.numSavingNo.Size = new System.Drawing.Size(170, 24);
            this.numSavingNo.TabIndex = 22;
            this.numSavingNo.Visible = false;
            // 
            // lblBeginDate
            // 
            this.lblBeginDate.AutoSize = true;
            this.lblBeginDate.BackColor = System.Drawing.Color.Transparent;
            this.lblBeginDate.Location = new System.Drawing.Point(10, 178);
            this.lblBeginDate.Name = "lblBeginDate";
            this.lblBeginDate.Size = new System.Drawing.Size(40, 17);
            // 
            // dtpBeginDate
            // 
            this.dtpBeginDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpBeginDate.Location = new System.Drawing.Point(100, 175);
            this.dtpBeginDate.Name = "dtpBeginDate";
            this.dtpBeginDate.Size = new System.Drawing.Size(170, 24);
            this.dtpBeginDate.TabIndex = 23;
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoSize = true;
            this.lblEndDate.BackColor = System.Drawing.Color.Transparent;
            this.lblEndDate.Location = new System.Drawing.Point(10, 208);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(40, 17);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new System.Drawing.Point(100, 205);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(170, 24);
            this.dtpEndDate.TabIndex = 24;
            // 
            // chkNoCharge
            // 
            this.chkNoCharge.AutoSize = true;
            this.chkNoCharge.BackColor = System.Drawing.Color.Transparent;
            this.chkNoCharge.Location = new System.Drawing.Point(10, 235);
            this.chkNoCharge.Name = "chkNoCharge";
            this.chkNoCharge.Size = new System.Drawing.Size(40, 21);
            this.chkNoCharge.TabIndex = 25;
            this.chkNoCharge.UseVisualStyleBackColor = false;
            // 
            // chkStoredAmount
            // 
            this.chkStoredAmount.AutoSize = true;
            this.chkStoredAmount.BackColor = System.Drawing.Color.Transparent;
            this.chkStoredAmount.Location = new System.Drawing.Point(10, 265);
            this.chkStoredAmount.Name = "chkStoredAmount";
            this.chkStoredAmount.Size = new System.Drawing.Size(40, 21);
            this.chkStoredAmount.TabIndex = 26;
            this.chkStoredAmount.UseVisualStyleBackColor = false;
            // 
            // grpNewUserInfo
            // 
            this.grpNewUserInfo.Controls.Add(this.lblNewUserId);
            this.grpNewUserInfo.Controls.Add(this.txtNewUserId);
            this.grpNewUserInfo.Controls.Add(this.lblNewName);
            this.grpNewUserInfo.Controls.Add(this.txtNewName);
            this.grpNewUserInfo.Controls.Add(this.lblNewAddress);
            this.grpNewUserInfo.Controls.Add(this.txtNewAddress);
            this.grpNewUserInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpNewUserInfo.Location = new System.Drawing.Point(584, 5);
            this.grpNewUserInfo.Name = "grpNewUserInfo";
            this.grpNewUserInfo.Size = new System.Drawing.Size(280, 300);
            this.grpNewUserInfo.TabStop = false;
            this.grpNewUserInfo.Visible = false;
            // 
            // lblNewUserId
            // 
            this.lblNewUserId.AutoSize = true;
            this.lblNewUserId.BackColor = System.Drawing.Color.Transparent;
            this.lblNewUserId.Location = new System.Drawing.Point(10, 28);
            this.lblNewUserId.Name = "lblNewUserId";
            this.lblNewUserId.Size = new System.Drawing.Size(40, 17);
            // 
            // txtNewUserId
            // 
            this.txtNewUserId.Location = new System.Drawing.Point(100, 25);
            this.txtNewUserId.Name = "txtNewUserId";
            this.txtNewUserId.Size = new System.Drawing.Size(170, 24);
            this.txtNewUserId.TabIndex = 27;
            // 
            // lblNewName
            // 
            this.lblNewName.AutoSize = true;
            this.lblNewName.BackColor = System.Drawing.Color.Transparent;
            this.lblNewName.Location = new System.Drawing.Point(10, 58);
            this.lblNewName.Name = "lblNewName";
            this.lblNewName.Size = new System.Drawing.Size(40, 17);
            // 
            // txtNewName
            // 
            this.txtNewName.Location = new System.Drawing.Point(100, 55);
            this.txtNewName.Name = "txtNewName";
            this.txtNewName.Size = new System.Drawing.Size(170, 24);
            this.txtNewName.TabIndex = 28;
            // 
            // lblNewAddress
            // 
            this.lblNewAddress.AutoSize = true;
            this.lblNewAddress.BackColor = System.Drawing.Color.Transparent;
            this.lblNewAddress.Location = new System.Drawing.Point(10, 88);
            this.lblNewAddress.Name = "lblNewAddress";
            this.lblNewAddress.Size = new System.Drawing.Size(40, 17);
            // 
            // txtNewAddress
            // 
            this.txtNewAddress.Location = new System.Drawing.Point(100, 85);
            this.txtNewAddress.Name = "txtNewAddress";
            this.txtNewAddress.Size = new System.Drawing.Size(170, 24);
            this.txtNewAddress.TabIndex = 29;
            // 
            // tabShowInfo
            // 
            this.tabShowInfo.Controls.Add(this.pgeShowAccount);
            this.tabShowInfo.Controls.Add(this.pgeShowDetail);
            this.tabShowInfo.Controls.Add(this.pgeChangeMeterInfo);
            this.tabShowInfo.Location = new System.Drawing.Point(8, 312);
            this.tabShowInfo.Name = "tabShowInfo";
            this.tabShowInfo.SelectedIndex = 0;
            this.tabShowInfo.Size = new System.Drawing.Size(856, 215);
            this.tabShowInfo.TabIndex = 30;
            // 
            // pgeShowAccount
            // 
            this.pgeShowAccount.Controls.Add(this.lstvAccount);
            this.pgeShowAccount.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pgeShowAccount.Location = new System.Drawing.Point(4, 26);
            this.pgeShowAccount.Name = "pgeShowAccount";
            this.pgeShowAccount.Padding = new System.Windows.Forms.Padding(3);
            this.pgeShowAccount.Size = new System.Drawing.Size(848, 185);
            // 
            // lstvAccount
            // 
            this.lstvAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvAccount.FullRowSelect = true;
            this.lstvAccount.GridLines = true;
            this.lstvAccount.Location = new System.Drawing.Point(3, 3);
            this.lstvAccount.Name = "lstvAccount";
            this.lstvAccount.Size = new System.Drawing.Size(842, 178);
            this.lstvAccount.TabIndex = 31;
            this.lstvAccount.UseCompatibleStateImageBehavior = false;
            this.lstvAccount.View = System.Windows.Forms.View.Details;
            // 
            // pgeShowDetail
            // 
            this.pgeShowDetail.Controls.Add(this.lstvDetail);
            this.pgeShowDetail.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pgeShowDetail.Location = new System.Drawing.Point(4, 26);
            this.pgeShowDetail.Name = "pgeShowDetail";
            this.pgeShowDetail.Padding = new System.Windows.Forms.Padding(3);
            this.pgeShowDetail.Size = new System.Drawing.Size(848, 185);
            // 
            // lstvDetail
            // 
            this.lstvDetail.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmPrice,
            this.clmMoney,
            this.clmAmount,
            this.clmLastBalance,
            this.clmBalance,
            this.clmSavingNo,
            this.clmDetailKind,
            this.clmHappenDate,
            this.clmRemark});
            this.lstvDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvDetail.FullRowSelect = true;
            this.lstvDetail.GridLines = true;
            this.lstvDetail.Location = new System.Drawing.Point(3, 3);
            this.lstvDetail.Name = "lstvDetail";
            this.lstvDetail.Size = new System.Drawing.Size(842, 178);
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
            this.pgeChangeMeterInfo.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pgeChangeMeterInfo.Location = new System.Drawing.Point(4, 26);
            this.pgeChangeMeterInfo.Name = "pgeChangeMeterInfo";
            this.pgeChangeMeterInfo.Padding = new System.Windows.Forms.Padding(3);
            this.pgeChangeMeterInfo.Size = new System.Drawing.Size(848, 185);
            // 
            // lstvChangeMeterInfo
            // 
            this.lstvChangeMeterInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmDetailId,
            this.clmOldMeterSn,
            this.clmOldCode,
            this.clmNewMeterSn,
            this.clmNewCode,
            this.clmChangeDate,
            this.clmChangeRemark});
            this.lstvChangeMeterInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvChangeMeterInfo.FullRowSelect = true;
            this.lstvChangeMeterInfo.GridLines = true;
            this.lstvChangeMeterInfo.Location = new System.Drawing.Point(3, 3);
            this.lstvChangeMeterInfo.Name = "lstvChangeMeterInfo";
            this.lstvChangeMeterInfo.Size = new System.Drawing.Size(842, 178);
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
            this.btnRead.BackColor = System.Drawing.Color.Transparent;
            this.btnRead.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnRead.Location = new System.Drawing.Point(250, 537);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(120, 40);
            this.btnRead.TabIndex = 34;
            this.btnRead.UseVisualStyleBackColor = false;
            // 
            // btnWrite
            // 
            this.btnWrite.BackColor = System.Drawing.Color.Transparent;
            this.btnWrite.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnWrite.Location = new System.Drawing.Point(400, 537);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(120, 40);
            this.btnWrite.TabIndex = 35;
            this.btnWrite.UseVisualStyleBackColor = false;
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnPrint.Location = new System.Drawing.Point(550, 537);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(120, 40);
            this.btnPrint.TabIndex = 36;
            this.btnPrint.UseVisualStyleBackColor = false;
            // 
            // btnReturn
            // 
            this.btnReturn.BackColor = System.Drawing.Color.Transparent;
            this.btnReturn.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnReturn.Location = new System.Drawing.Point(700, 537);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(120, 40);
            this.btnReturn.TabIndex = 37;
            this.btnReturn.UseVisualStyleBackColor = false;
            // 
            // frmSellDef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 620);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmSellDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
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

        public System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlTop;
        public System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.PictureBox picLog;
        public System.Windows.Forms.Panel pnlOper;
        public System.Windows.Forms.PictureBox picClose;
        public System.Windows.Forms.GroupBox grpUserInfo;
        public System.Windows.Forms.Label lblUserId;
        public System.Windows.Forms.TextBox txtUserId;
        public System.Windows.Forms.Button btnQuery;
        public System.Windows.Forms.Label lblName;
        public System.Windows.Forms.TextBox txtName;
        public System.Windows.Forms.Label lblAddress;
        public System.Windows.Forms.TextBox txtAddress;
        public System.Windows.Forms.Label lblArea;
        public System.Windows.Forms.TextBox txtArea;
        public System.Windows.Forms.Label lblPhone;
        public System.Windows.Forms.TextBox txtPhone;
        public System.Windows.Forms.Label lblDeviceNo;
        public System.Windows.Forms.TextBox txtDeviceNo;
        public System.Windows.Forms.Label lblDeviceAddress;
        public System.Windows.Forms.TextBox txtDeviceAddress;
        public System.Windows.Forms.Label lblTotalChargeCount;
        public System.Windows.Forms.Label lblTotalChargeAmount;
        public System.Windows.Forms.GroupBox grpAccount;
        public System.Windows.Forms.Label lblAccountKind;
        public System.Windows.Forms.ComboBox cboAccountKind;
        public System.Windows.Forms.Label lblPriceKind;
        public System.Windows.Forms.ComboBox cboPriceKind;
        public System.Windows.Forms.Label lblNewPriceKind;
        public System.Windows.Forms.ComboBox cboNewPriceKind;
        public System.Windows.Forms.Label lblMeterSn;
        public System.Windows.Forms.TextBox txtMeterSn;
        public System.Windows.Forms.Label lblNewMeterSn;
        public System.Windows.Forms.TextBox txtNewMeterSn;
        public System.Windows.Forms.Label lblOldCode;
        public System.Windows.Forms.TextBox txtOldCode;
        public System.Windows.Forms.Label lblNewCode;
        public System.Windows.Forms.TextBox txtNewCode;
        public System.Windows.Forms.Label lblRemark;
        public System.Windows.Forms.TextBox txtRemark;
        public System.Windows.Forms.Label lblMachineName;
        public System.Windows.Forms.ComboBox cboMachineName;
        public System.Windows.Forms.GroupBox grpSaving;
        public System.Windows.Forms.Label lblAmount;
        public System.Windows.Forms.TextBox txtAmount;
        public System.Windows.Forms.ComboBox cboAmount;
        public System.Windows.Forms.Label lblAmountUnits;
        public System.Windows.Forms.Label lblMoney;
        public System.Windows.Forms.TextBox txtMoney;
        public System.Windows.Forms.Label lblMoneyUnits;
        public System.Windows.Forms.Label lblLastBalance;
        public System.Windows.Forms.TextBox txtLastBalance;
        public System.Windows.Forms.Label lblBalance;
        public System.Windows.Forms.TextBox txtBalance;
        public System.Windows.Forms.Label lblSavingNo;
        public System.Windows.Forms.NumericUpDown numSavingNo;
        public System.Windows.Forms.Label lblBeginDate;
        public System.Windows.Forms.DateTimePicker dtpBeginDate;
        public System.Windows.Forms.Label lblEndDate;
        public System.Windows.Forms.DateTimePicker dtpEndDate;
        public System.Windows.Forms.CheckBox chkNoCharge;
        public System.Windows.Forms.CheckBox chkStoredAmount;
        public System.Windows.Forms.GroupBox grpNewUserInfo;
        public System.Windows.Forms.Label lblNewUserId;
        public System.Windows.Forms.TextBox txtNewUserId;
        public System.Windows.Forms.Label lblNewName;
        public System.Windows.Forms.TextBox txtNewName;
        public System.Windows.Forms.Label lblNewAddress;
        public System.Windows.Forms.TextBox txtNewAddress;
        public System.Windows.Forms.TabControl tabShowInfo;
        public System.Windows.Forms.TabPage pgeShowAccount;
        public System.Windows.Forms.ListView lstvAccount;
        public System.Windows.Forms.TabPage pgeShowDetail;
        public System.Windows.Forms.ListView lstvDetail;
        public System.Windows.Forms.ColumnHeader clmPrice;
        public System.Windows.Forms.ColumnHeader clmMoney;
        public System.Windows.Forms.ColumnHeader clmAmount;
        public System.Windows.Forms.ColumnHeader clmLastBalance;
        public System.Windows.Forms.ColumnHeader clmBalance;
        public System.Windows.Forms.ColumnHeader clmSavingNo;
        public System.Windows.Forms.ColumnHeader clmDetailKind;
        public System.Windows.Forms.ColumnHeader clmHappenDate;
        public System.Windows.Forms.ColumnHeader clmRemark;
        public System.Windows.Forms.TabPage pgeChangeMeterInfo;
        public System.Windows.Forms.ListView lstvChangeMeterInfo;
        public System.Windows.Forms.ColumnHeader clmDetailId;
        public System.Windows.Forms.ColumnHeader clmOldMeterSn;
        public System.Windows.Forms.ColumnHeader clmOldCode;
        public System.Windows.Forms.ColumnHeader clmNewMeterSn;
        public System.Windows.Forms.ColumnHeader clmNewCode;
        public System.Windows.Forms.ColumnHeader clmChangeDate;
        public System.Windows.Forms.ColumnHeader clmChangeRemark;
        public System.Windows.Forms.Button btnRead;
        public System.Windows.Forms.Button btnWrite;
        public System.Windows.Forms.Button btnPrint;
        public System.Windows.Forms.Button btnReturn;
    }
}
