/*
 * Builds a fixed-size window whose seven-column details list shows card records, with read, save
 * and return buttons beneath it. The import group box and the docked progress bar start hidden, so
 * other code must set their Visible property before they appear.
 */
namespace App.View {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmCardQuery : Form {
        private IContainer components;
        public Button btnSaveCard;
        public Button btnReadCard;
        public Button btnReturn;
        public ColumnHeader clmUserName;
        public ColumnHeader clmAreaName;
        public ColumnHeader clmMeterNo;
        public ColumnHeader clmLeaveAmount;
        public ColumnHeader clmTotalAmount;
        public ImageList imgUser;
        public ColumnHeader clmAddress;
        public ListView lstCardInfo;
        public ColumnHeader clmPriceName;
        public Button btnExport;
        public DateTimePicker dtpEndExport;
        public Label lblEndExport;
        public DateTimePicker dtpBeginExport;
        public Label lblBeginExport;
        public GroupBox grpExport;
        public ProgressBar prgExport;
        public Label lblInfo;

        /// <summary>
        /// Releases the container that owns the image list; the other controls are disposed through
        /// the form's Controls collection by the base call.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCardQuery));
            this.lstCardInfo = new ListView();
            this.clmUserName = new ColumnHeader();
            this.clmAddress = new ColumnHeader();
            this.clmAreaName = new ColumnHeader();
            this.clmMeterNo = new ColumnHeader();
            this.clmLeaveAmount = new ColumnHeader();
            this.clmTotalAmount = new ColumnHeader();
            this.clmPriceName = new ColumnHeader();
            this.imgUser = new ImageList(this.components);
            this.btnSaveCard = new Button();
            this.btnReadCard = new Button();
            this.btnReturn = new Button();
            this.grpExport = new GroupBox();
            this.lblInfo = new Label();
            this.btnExport = new Button();
            this.dtpEndExport = new DateTimePicker();
            this.lblEndExport = new Label();
            this.dtpBeginExport = new DateTimePicker();
            this.lblBeginExport = new Label();
            this.prgExport = new ProgressBar();
            this.grpExport.SuspendLayout();
            base.SuspendLayout();
            ListView.ColumnHeaderCollection columns = this.lstCardInfo.Columns;
            ColumnHeader[] values = new ColumnHeader[] { this.clmUserName, this.clmAddress, this.clmAreaName, this.clmMeterNo, this.clmLeaveAmount, this.clmTotalAmount, this.clmPriceName };
            columns.AddRange(values);
            this.lstCardInfo.FullRowSelect = true;
            this.lstCardInfo.Location = new System.Drawing.Point(1, -2);
            this.lstCardInfo.MultiSelect = false;
            this.lstCardInfo.Name = "lstCardInfo";
            this.lstCardInfo.Size = new System.Drawing.Size(792, 370);
            this.lstCardInfo.SmallImageList = this.imgUser;
            this.lstCardInfo.TabIndex = 0;
            this.lstCardInfo.UseCompatibleStateImageBehavior = false;
            this.lstCardInfo.View = System.Windows.Forms.View.Details;
            this.clmUserName.Text = "用户名称";
            this.clmUserName.Width = 120;
            this.clmAddress.Text = "用户地址";
            this.clmAddress.TextAlign = HorizontalAlignment.Center;
            this.clmAddress.Width = 180;
            this.clmAreaName.Text = "所属区域";
            this.clmAreaName.TextAlign = HorizontalAlignment.Center;
            this.clmAreaName.Width = 120;
            this.clmMeterNo.Text = "用户表号";
            this.clmMeterNo.TextAlign = HorizontalAlignment.Center;
            this.clmMeterNo.Width = 100;
            this.clmLeaveAmount.Text = "剩余使用量";
            this.clmLeaveAmount.TextAlign = HorizontalAlignment.Center;
            this.clmLeaveAmount.Width = 120;
            this.clmTotalAmount.Text = "累计使用量";
            this.clmTotalAmount.TextAlign = HorizontalAlignment.Center;
            this.clmTotalAmount.Width = 120;
            this.clmPriceName.Text = "价格名称";
            this.clmPriceName.TextAlign = HorizontalAlignment.Center;
            this.clmPriceName.Width = 120;
            this.imgUser.ImageStream = (ImageListStreamer)resources.GetObject("imgUser.ImageStream");
            this.imgUser.TransparentColor = System.Drawing.Color.Transparent;
            this.imgUser.Images.SetKeyName(0, "classy_icons_283.png");
            this.btnSaveCard.BackColor = System.Drawing.Color.SteelBlue;
            this.btnSaveCard.Font = new System.Drawing.Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.btnSaveCard.ForeColor = System.Drawing.Color.White;
            this.btnSaveCard.Image = (Image)resources.GetObject("btnSaveCard.Image");
            this.btnSaveCard.Location = new System.Drawing.Point(0x13d, 0x187);
            this.btnSaveCard.Name = "btnSaveCard";
            this.btnSaveCard.Size = new System.Drawing.Size(0x87, 0x32);
            this.btnSaveCard.TabIndex = 0x3b;
            this.btnSaveCard.Text = "保存数据";
            this.btnSaveCard.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSaveCard.UseVisualStyleBackColor = false;
            this.btnReadCard.BackColor = System.Drawing.Color.SteelBlue;
            this.btnReadCard.Font = new System.Drawing.Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.btnReadCard.ForeColor = System.Drawing.Color.White;
            this.btnReadCard.Image = (Image)resources.GetObject("btnReadCard.Image");
            this.btnReadCard.Location = new System.Drawing.Point(110, 0x187);
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new System.Drawing.Size(0x87, 0x32);
            this.btnReadCard.TabIndex = 0x3a;
            this.btnReadCard.Text = "读抄表卡";
            this.btnReadCard.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnReadCard.UseVisualStyleBackColor = false;
            this.btnReturn.BackColor = System.Drawing.Color.SteelBlue;
            this.btnReturn.Font = new System.Drawing.Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.btnReturn.ForeColor = System.Drawing.Color.White;
            this.btnReturn.Image = (Image)resources.GetObject("btnReturn.Image");
            this.btnReturn.Location = new System.Drawing.Point(0x20c, 0x187);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(0x87, 0x32);
            this.btnReturn.TabIndex = 0x39;
            this.btnReturn.Text = "返回";
            this.btnReturn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnReturn.UseVisualStyleBackColor = false;
            this.grpExport.BackColor = System.Drawing.Color.Transparent;
            this.grpExport.Controls.Add(this.lblInfo);
            this.grpExport.Controls.Add(this.btnExport);
            this.grpExport.Controls.Add(this.dtpEndExport);
            this.grpExport.Controls.Add(this.lblEndExport);
            this.grpExport.Controls.Add(this.dtpBeginExport);
            this.grpExport.Controls.Add(this.lblBeginExport);
            this.grpExport.ForeColor = System.Drawing.Color.Black;
            this.grpExport.Location = new System.Drawing.Point(1, 0x1ca);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(0x315, 0x4c);
            this.grpExport.TabIndex = 0x3d;
            this.grpExport.TabStop = false;
            this.grpExport.Text = "导入服务器";
            this.grpExport.Visible = false;
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Location = new System.Drawing.Point(0x252, 0x29);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0x40, 0x11);
            this.lblInfo.TabIndex = 0x40;
            this.lblInfo.Text = "结束日期";
            this.btnExport.BackColor = System.Drawing.Color.SteelBlue;
            this.btnExport.Font = new System.Drawing.Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.btnExport.ForeColor = System.Drawing.Color.White;
            this.btnExport.Image = (Image)resources.GetObject("btnExport.Image");
            this.btnExport.Location = new System.Drawing.Point(0x1b6, 0x17);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(0x81, 0x35);
            this.btnExport.TabIndex = 0x3f;
            this.btnExport.Text = "导入";
            this.btnExport.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnExport.UseVisualStyleBackColor = false;
            this.dtpEndExport.Location = new System.Drawing.Point(0xe6, 0x2c);
            this.dtpEndExport.Name = "dtpEndExport";
            this.dtpEndExport.Size = new System.Drawing.Size(0xb7, 0x18);
            this.dtpEndExport.TabIndex = 0x3e;
            this.lblEndExport.AutoSize = true;
            this.lblEndExport.Location = new System.Drawing.Point(0xe3, 0x18);
            this.lblEndExport.Name = "lblEndExport";
            this.lblEndExport.Size = new System.Drawing.Size(0x40, 0x11);
            this.lblEndExport.TabIndex = 0x3d;
            this.lblEndExport.Text = "结束日期";
            this.dtpBeginExport.Location = new System.Drawing.Point(0x12, 0x2c);
            this.dtpBeginExport.Name = "dtpBeginExport";
            this.dtpBeginExport.Size = new System.Drawing.Size(0xb5, 0x18);
            this.dtpBeginExport.TabIndex = 60;
            this.lblBeginExport.AutoSize = true;
            this.lblBeginExport.Location = new System.Drawing.Point(15, 0x15);
            this.lblBeginExport.Name = "lblBeginExport";
            this.lblBeginExport.Size = new System.Drawing.Size(0x40, 0x11);
            this.lblBeginExport.TabIndex = 0x3b;
            this.lblBeginExport.Text = "开始日期";
            this.prgExport.Dock = DockStyle.Bottom;
            this.prgExport.Location = new System.Drawing.Point(0, 540);
            this.prgExport.Name = "prgExport";
            this.prgExport.Size = new System.Drawing.Size(790, 0x18);
            this.prgExport.TabIndex = 0x3e;
            this.prgExport.Visible = false;
            base.AutoScaleDimensions = new SizeF(8f, 17f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new System.Drawing.Size(790, 0x234);
            base.ControlBox = false;
            base.Controls.Add(this.prgExport);
            base.Controls.Add(this.grpExport);
            base.Controls.Add(this.btnSaveCard);
            base.Controls.Add(this.btnReadCard);
            base.Controls.Add(this.btnReturn);
            base.Controls.Add(this.lstCardInfo);
            base.Font = new System.Drawing.Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Margin = new Padding(4);
            base.MaximizeBox = false;
            base.Name = "frmCardQuery";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "抄表管理";
            this.grpExport.ResumeLayout(false);
            this.grpExport.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// InitializeComponent must run first, because every public control field stays null until
        /// it does.
        /// </summary>
        public frmCardQuery() {
            this.InitializeComponent();
        }
    }
}
