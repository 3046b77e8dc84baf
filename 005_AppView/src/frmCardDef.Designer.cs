using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    public partial class frmCardDef : Form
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCardDef));
            this.grpCardInfo = new System.Windows.Forms.GroupBox();
            this.cboMeterNum = new System.Windows.Forms.ComboBox();
            this.lblMeterNum = new System.Windows.Forms.Label();
            this.nudCheckCount = new System.Windows.Forms.NumericUpDown();
            this.lblCheckCount = new System.Windows.Forms.Label();
            this.cboPriceKind = new System.Windows.Forms.ComboBox();
            this.lblPriceKind = new System.Windows.Forms.Label();
            this.txtDeviceNo = new System.Windows.Forms.TextBox();
            this.lblDeviceNo = new System.Windows.Forms.Label();
            this.lstvCardInfo = new System.Windows.Forms.ListView();
            this.clmCardPara = new System.Windows.Forms.ColumnHeader();
            this.clmCardText = new System.Windows.Forms.ColumnHeader();
            this.btnWriteCard = new System.Windows.Forms.Button();
            this.btnReadCard = new System.Windows.Forms.Button();
            this.btnReturn = new System.Windows.Forms.Button();
            this.lblAccountKind = new System.Windows.Forms.Label();
            this.txtAccountKind = new System.Windows.Forms.TextBox();
            this.lblCardKind = new System.Windows.Forms.Label();
            this.cboCardKind = new System.Windows.Forms.ComboBox();
            this.grpDateTime = new System.Windows.Forms.GroupBox();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.lblTime = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.lblDate = new System.Windows.Forms.Label();
            this.grpUpdate = new System.Windows.Forms.GroupBox();
            this.txtTotaAmount = new System.Windows.Forms.TextBox();
            this.lblTotalAmount = new System.Windows.Forms.Label();
            this.txtLeaveAmount = new System.Windows.Forms.TextBox();
            this.lblLeaveAmount = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picLog = new System.Windows.Forms.PictureBox();
            this.pnlOper = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpCardInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCheckCount)).BeginInit();
            this.grpDateTime.SuspendLayout();
            this.grpUpdate.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpCardInfo
            // 
            this.grpCardInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpCardInfo.Controls.Add(this.cboMeterNum);
            this.grpCardInfo.Controls.Add(this.lblMeterNum);
            this.grpCardInfo.Controls.Add(this.nudCheckCount);
            this.grpCardInfo.Controls.Add(this.lblCheckCount);
            this.grpCardInfo.Controls.Add(this.cboPriceKind);
            this.grpCardInfo.Controls.Add(this.lblPriceKind);
            this.grpCardInfo.Controls.Add(this.txtDeviceNo);
            this.grpCardInfo.Controls.Add(this.lblDeviceNo);
            this.grpCardInfo.Controls.Add(this.lstvCardInfo);
            this.grpCardInfo.Location = new System.Drawing.Point(29, 64);
            this.grpCardInfo.Name = "grpCardInfo";
            this.grpCardInfo.Size = new System.Drawing.Size(420, 326);
            this.grpCardInfo.TabIndex = 0;
            this.grpCardInfo.TabStop = false;
            this.grpCardInfo.Text = "卡片信息";
            // 
            // cboMeterNum
            // 
            this.cboMeterNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMeterNum.FormattingEnabled = true;
            this.cboMeterNum.Location = new System.Drawing.Point(48, 45);
            this.cboMeterNum.Name = "cboMeterNum";
            this.cboMeterNum.Size = new System.Drawing.Size(165, 25);
            this.cboMeterNum.TabIndex = 71;
            // 
            // lblMeterNum
            // 
            this.lblMeterNum.AutoSize = true;
            this.lblMeterNum.BackColor = System.Drawing.Color.Transparent;
            this.lblMeterNum.Location = new System.Drawing.Point(48, 24);
            this.lblMeterNum.Name = "lblMeterNum";
            this.lblMeterNum.Size = new System.Drawing.Size(50, 17);
            this.lblMeterNum.TabIndex = 70;
            this.lblMeterNum.Text = "表常数";
            // 
            // nudCheckCount
            // 
            this.nudCheckCount.Location = new System.Drawing.Point(231, 45);
            this.nudCheckCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudCheckCount.Name = "nudCheckCount";
            this.nudCheckCount.Size = new System.Drawing.Size(143, 24);
            this.nudCheckCount.TabIndex = 65;
            this.nudCheckCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblCheckCount
            // 
            this.lblCheckCount.AutoSize = true;
            this.lblCheckCount.BackColor = System.Drawing.Color.Transparent;
            this.lblCheckCount.Location = new System.Drawing.Point(228, 25);
            this.lblCheckCount.Name = "lblCheckCount";
            this.lblCheckCount.Size = new System.Drawing.Size(64, 17);
            this.lblCheckCount.TabIndex = 63;
            this.lblCheckCount.Text = "检查数量";
            // 
            // cboPriceKind
            // 
            this.cboPriceKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPriceKind.FormattingEnabled = true;
            this.cboPriceKind.Location = new System.Drawing.Point(48, 44);
            this.cboPriceKind.Name = "cboPriceKind";
            this.cboPriceKind.Size = new System.Drawing.Size(165, 25);
            this.cboPriceKind.TabIndex = 62;
            // 
            // lblPriceKind
            // 
            this.lblPriceKind.AutoSize = true;
            this.lblPriceKind.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceKind.Location = new System.Drawing.Point(45, 25);
            this.lblPriceKind.Name = "lblPriceKind";
            this.lblPriceKind.Size = new System.Drawing.Size(64, 17);
            this.lblPriceKind.TabIndex = 61;
            this.lblPriceKind.Text = "价格类型";
            // 
            // txtDeviceNo
            // 
            this.txtDeviceNo.Location = new System.Drawing.Point(48, 46);
            this.txtDeviceNo.MaxLength = 12;
            this.txtDeviceNo.Name = "txtDeviceNo";
            this.txtDeviceNo.Size = new System.Drawing.Size(165, 24);
            this.txtDeviceNo.TabIndex = 60;
            this.txtDeviceNo.Text = "1";
            this.txtDeviceNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblDeviceNo
            // 
            this.lblDeviceNo.AutoSize = true;
            this.lblDeviceNo.BackColor = System.Drawing.Color.Transparent;
            this.lblDeviceNo.Location = new System.Drawing.Point(45, 26);
            this.lblDeviceNo.Name = "lblDeviceNo";
            this.lblDeviceNo.Size = new System.Drawing.Size(64, 17);
            this.lblDeviceNo.TabIndex = 59;
            this.lblDeviceNo.Text = "设备编号";
            // 
            // lstvCardInfo
            // 
            this.lstvCardInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmCardPara,
            this.clmCardText});
            this.lstvCardInfo.FullRowSelect = true;
            this.lstvCardInfo.Location = new System.Drawing.Point(48, 46);
            this.lstvCardInfo.Name = "lstvCardInfo";
            this.lstvCardInfo.Size = new System.Drawing.Size(326, 244);
            this.lstvCardInfo.TabIndex = 0;
            this.lstvCardInfo.UseCompatibleStateImageBehavior = false;
            this.lstvCardInfo.View = System.Windows.Forms.View.Details;
            // 
            // clmCardPara
            // 
            this.clmCardPara.Text = "数据项";
            this.clmCardPara.Width = 120;
            // 
            // clmCardText
            // 
            this.clmCardText.Text = "数据内容";
            this.clmCardText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmCardText.Width = 180;
            // 
            // btnWriteCard
            // 
            this.btnWriteCard.BackColor = System.Drawing.Color.Transparent;
            this.btnWriteCard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnWriteCard.BackgroundImage")));
            this.btnWriteCard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnWriteCard.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnWriteCard.ForeColor = System.Drawing.Color.Black;
            this.btnWriteCard.Location = new System.Drawing.Point(174, 477);
            this.btnWriteCard.Name = "btnWriteCard";
            this.btnWriteCard.Size = new System.Drawing.Size(128, 50);
            this.btnWriteCard.TabIndex = 56;
            this.btnWriteCard.Text = "写卡";
            this.btnWriteCard.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWriteCard.UseVisualStyleBackColor = false;
            // 
            // btnReadCard
            // 
            this.btnReadCard.BackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReadCard.BackgroundImage")));
            this.btnReadCard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReadCard.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReadCard.ForeColor = System.Drawing.Color.Black;
            this.btnReadCard.Location = new System.Drawing.Point(29, 477);
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new System.Drawing.Size(128, 50);
            this.btnReadCard.TabIndex = 55;
            this.btnReadCard.Text = "读卡";
            this.btnReadCard.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnReadCard.UseVisualStyleBackColor = false;
            // 
            // btnReturn
            // 
            this.btnReturn.BackColor = System.Drawing.Color.Transparent;
            this.btnReturn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReturn.BackgroundImage")));
            this.btnReturn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReturn.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnReturn.ForeColor = System.Drawing.Color.Black;
            this.btnReturn.Location = new System.Drawing.Point(321, 477);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(128, 50);
            this.btnReturn.TabIndex = 54;
            this.btnReturn.Text = "返回";
            this.btnReturn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnReturn.UseVisualStyleBackColor = false;
            // 
            // lblAccountKind
            // 
            this.lblAccountKind.AutoSize = true;
            this.lblAccountKind.BackColor = System.Drawing.Color.Transparent;
            this.lblAccountKind.Location = new System.Drawing.Point(26, 14);
            this.lblAccountKind.Name = "lblAccountKind";
            this.lblAccountKind.Size = new System.Drawing.Size(64, 17);
            this.lblAccountKind.TabIndex = 57;
            this.lblAccountKind.Text = "帐户类型";
            // 
            // txtAccountKind
            // 
            this.txtAccountKind.Enabled = false;
            this.txtAccountKind.Location = new System.Drawing.Point(29, 34);
            this.txtAccountKind.Name = "txtAccountKind";
            this.txtAccountKind.Size = new System.Drawing.Size(201, 24);
            this.txtAccountKind.TabIndex = 58;
            // 
            // lblCardKind
            // 
            this.lblCardKind.AutoSize = true;
            this.lblCardKind.BackColor = System.Drawing.Color.Transparent;
            this.lblCardKind.Location = new System.Drawing.Point(255, 14);
            this.lblCardKind.Name = "lblCardKind";
            this.lblCardKind.Size = new System.Drawing.Size(50, 17);
            this.lblCardKind.TabIndex = 59;
            this.lblCardKind.Text = "卡类型";
            // 
            // cboCardKind
            // 
            this.cboCardKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCardKind.FormattingEnabled = true;
            this.cboCardKind.Location = new System.Drawing.Point(258, 34);
            this.cboCardKind.Name = "cboCardKind";
            this.cboCardKind.Size = new System.Drawing.Size(191, 25);
            this.cboCardKind.TabIndex = 60;
            // 
            // grpDateTime
            // 
            this.grpDateTime.BackColor = System.Drawing.Color.Transparent;
            this.grpDateTime.Controls.Add(this.dtpTime);
            this.grpDateTime.Controls.Add(this.lblTime);
            this.grpDateTime.Controls.Add(this.dtpDate);
            this.grpDateTime.Controls.Add(this.lblDate);
            this.grpDateTime.ForeColor = System.Drawing.Color.Black;
            this.grpDateTime.Location = new System.Drawing.Point(29, 396);
            this.grpDateTime.Name = "grpDateTime";
            this.grpDateTime.Size = new System.Drawing.Size(420, 75);
            this.grpDateTime.TabIndex = 124;
            this.grpDateTime.TabStop = false;
            this.grpDateTime.Text = "校时卡参数";
            // 
            // dtpTime
            // 
            this.dtpTime.CustomFormat = "";
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(229, 43);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(158, 24);
            this.dtpTime.TabIndex = 125;
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(226, 23);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(36, 17);
            this.lblTime.TabIndex = 124;
            this.lblTime.Text = "时间";
            // 
            // dtpDate
            // 
            this.dtpDate.Location = new System.Drawing.Point(12, 43);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(175, 24);
            this.dtpDate.TabIndex = 123;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(9, 23);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(36, 17);
            this.lblDate.TabIndex = 122;
            this.lblDate.Text = "日期";
            // 
            // grpUpdate
            // 
            this.grpUpdate.BackColor = System.Drawing.Color.Transparent;
            this.grpUpdate.Controls.Add(this.txtTotaAmount);
            this.grpUpdate.Controls.Add(this.lblTotalAmount);
            this.grpUpdate.Controls.Add(this.txtLeaveAmount);
            this.grpUpdate.Controls.Add(this.lblLeaveAmount);
            this.grpUpdate.ForeColor = System.Drawing.Color.Black;
            this.grpUpdate.Location = new System.Drawing.Point(29, 396);
            this.grpUpdate.Name = "grpUpdate";
            this.grpUpdate.Size = new System.Drawing.Size(420, 75);
            this.grpUpdate.TabIndex = 125;
            this.grpUpdate.TabStop = false;
            this.grpUpdate.Text = "修改数据卡参数";
            // 
            // txtTotaAmount
            // 
            this.txtTotaAmount.Location = new System.Drawing.Point(231, 45);
            this.txtTotaAmount.MaxLength = 12;
            this.txtTotaAmount.Name = "txtTotaAmount";
            this.txtTotaAmount.Size = new System.Drawing.Size(171, 24);
            this.txtTotaAmount.TabIndex = 66;
            this.txtTotaAmount.Text = "0";
            this.txtTotaAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTotalAmount
            // 
            this.lblTotalAmount.AutoSize = true;
            this.lblTotalAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalAmount.Location = new System.Drawing.Point(228, 25);
            this.lblTotalAmount.Name = "lblTotalAmount";
            this.lblTotalAmount.Size = new System.Drawing.Size(50, 17);
            this.lblTotalAmount.TabIndex = 65;
            this.lblTotalAmount.Text = "累计量";
            // 
            // txtLeaveAmount
            // 
            this.txtLeaveAmount.Location = new System.Drawing.Point(29, 45);
            this.txtLeaveAmount.MaxLength = 12;
            this.txtLeaveAmount.Name = "txtLeaveAmount";
            this.txtLeaveAmount.Size = new System.Drawing.Size(169, 24);
            this.txtLeaveAmount.TabIndex = 64;
            this.txtLeaveAmount.Text = "0";
            this.txtLeaveAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblLeaveAmount
            // 
            this.lblLeaveAmount.AutoSize = true;
            this.lblLeaveAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblLeaveAmount.Location = new System.Drawing.Point(26, 25);
            this.lblLeaveAmount.Name = "lblLeaveAmount";
            this.lblLeaveAmount.Size = new System.Drawing.Size(50, 17);
            this.lblLeaveAmount.TabIndex = 63;
            this.lblLeaveAmount.Text = "剩余量";
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Black;
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.picLog);
            this.pnlTop.Controls.Add(this.pnlOper);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(476, 30);
            this.pnlTop.TabIndex = 126;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(26, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(419, 28);
            this.lblTitle.TabIndex = 12;
            this.lblTitle.Text = "智能仪表管理系统V3.3";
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
            this.picLog.TabIndex = 11;
            this.picLog.TabStop = false;
            // 
            // pnlOper
            // 
            this.pnlOper.BackColor = System.Drawing.Color.Transparent;
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlOper.Location = new System.Drawing.Point(445, 0);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new System.Drawing.Size(29, 28);
            this.pnlOper.TabIndex = 9;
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
            this.picClose.TabIndex = 6;
            this.picClose.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblAccountKind);
            this.panel1.Controls.Add(this.grpCardInfo);
            this.panel1.Controls.Add(this.grpUpdate);
            this.panel1.Controls.Add(this.btnReturn);
            this.panel1.Controls.Add(this.grpDateTime);
            this.panel1.Controls.Add(this.btnReadCard);
            this.panel1.Controls.Add(this.cboCardKind);
            this.panel1.Controls.Add(this.btnWriteCard);
            this.panel1.Controls.Add(this.lblCardKind);
            this.panel1.Controls.Add(this.txtAccountKind);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(476, 534);
            this.panel1.TabIndex = 127;
            // 
            // frmCardDef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(476, 564);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "frmCardDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpCardInfo.ResumeLayout(false);
            this.grpCardInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCheckCount)).EndInit();
            this.grpDateTime.ResumeLayout(false);
            this.grpDateTime.PerformLayout();
            this.grpUpdate.ResumeLayout(false);
            this.grpUpdate.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).EndInit();
            this.pnlOper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public System.Windows.Forms.Button btnWriteCard;
        public System.Windows.Forms.Button btnReadCard;
        public System.Windows.Forms.Button btnReturn;
        public System.Windows.Forms.ColumnHeader clmCardPara;
        public System.Windows.Forms.ColumnHeader clmCardText;
        public System.Windows.Forms.ListView lstvCardInfo;
        public System.Windows.Forms.GroupBox grpCardInfo;
        public System.Windows.Forms.Label lblAccountKind;
        public System.Windows.Forms.TextBox txtAccountKind;
        public System.Windows.Forms.Label lblCardKind;
        public System.Windows.Forms.ComboBox cboCardKind;
        public System.Windows.Forms.GroupBox grpDateTime;
        public System.Windows.Forms.DateTimePicker dtpTime;
        public System.Windows.Forms.Label lblTime;
        public System.Windows.Forms.DateTimePicker dtpDate;
        public System.Windows.Forms.Label lblDate;
        public System.Windows.Forms.GroupBox grpUpdate;
        public System.Windows.Forms.TextBox txtTotaAmount;
        public System.Windows.Forms.Label lblTotalAmount;
        public System.Windows.Forms.TextBox txtLeaveAmount;
        public System.Windows.Forms.Label lblLeaveAmount;
        public System.Windows.Forms.TextBox txtDeviceNo;
        public System.Windows.Forms.Label lblDeviceNo;
        public System.Windows.Forms.ComboBox cboPriceKind;
        public System.Windows.Forms.Label lblPriceKind;
        public System.Windows.Forms.Label lblCheckCount;
        public System.Windows.Forms.NumericUpDown nudCheckCount;
        public System.Windows.Forms.ComboBox cboMeterNum;
        public System.Windows.Forms.Label lblMeterNum;
        private System.Windows.Forms.Panel pnlTop;
        public System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.PictureBox picLog;
        public System.Windows.Forms.Panel pnlOper;
        public System.Windows.Forms.PictureBox picClose;
        public System.Windows.Forms.Panel panel1;
    }
}
