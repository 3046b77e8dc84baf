using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    public class frmSellMgt : Form
    {
        public frmSellMgt()
        {
            InitializeComponent();
        }

        private void frmSellMgt_Load(object sender, EventArgs e)
        {
        }

        #region 释放使用资源
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 窗体初始化方法
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSellMgt));
            this.imgUser = new System.Windows.Forms.ImageList(this.components);
            this.imgArea = new System.Windows.Forms.ImageList(this.components);
            this.btnAccount = new System.Windows.Forms.ToolStripButton();
            this.btnCharge = new System.Windows.Forms.ToolStripButton();
            this.btnModify = new System.Windows.Forms.ToolStripButton();
            this.btnDestroyed = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnUserDestroyed = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCardDestroyed = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAdvanced = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnChangeCard = new System.Windows.Forms.ToolStripMenuItem();
            this.btnChangeMeter = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFreeCharge = new System.Windows.Forms.ToolStripMenuItem();
            this.btnBill = new System.Windows.Forms.ToolStripMenuItem();
            this.btnBillDesign = new System.Windows.Forms.ToolStripMenuItem();
            this.btnReturn = new System.Windows.Forms.ToolStripButton();
            this.tbrSellMgt = new System.Windows.Forms.ToolStrip();
            this.cboField = new System.Windows.Forms.ComboBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblField = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.btnQuery = new System.Windows.Forms.Button();
            this.pnlFind = new System.Windows.Forms.Panel();
            this.trevArea = new System.Windows.Forms.TreeView();
            this.clmID = new System.Windows.Forms.ColumnHeader();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.clmAddress = new System.Windows.Forms.ColumnHeader();
            this.clmStatus = new System.Windows.Forms.ColumnHeader();
            this.clmPaperwork = new System.Windows.Forms.ColumnHeader();
            this.clmPhone = new System.Windows.Forms.ColumnHeader();
            this.clmUpdateDate = new System.Windows.Forms.ColumnHeader();
            this.lstvUser = new System.Windows.Forms.ListView();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbrSellMgt.SuspendLayout();
            this.pnlFind.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgUser
            // 
            this.imgUser.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgUser.ImageStream")));
            this.imgUser.TransparentColor = System.Drawing.Color.Transparent;
            this.imgUser.Images.SetKeyName(0, "2用户管理1.png");
            // 
            // imgArea
            // 
            this.imgArea.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgArea.ImageStream")));
            this.imgArea.TransparentColor = System.Drawing.Color.Transparent;
            this.imgArea.Images.SetKeyName(0, "区域未选中状态1.png");
            this.imgArea.Images.SetKeyName(1, "区域选中的状态1.png");
            // 
            // btnAccount
            // 
            this.btnAccount.AutoToolTip = false;
            this.btnAccount.BackColor = System.Drawing.Color.Transparent;
            this.btnAccount.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAccount.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnAccount.ForeColor = System.Drawing.Color.Black;
            this.btnAccount.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnAccount.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnAccount.Name = "btnAccount";
            this.btnAccount.Size = new System.Drawing.Size(121, 33);
            this.btnAccount.Text = "开户";
            this.btnAccount.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnCharge
            // 
            this.btnCharge.AutoToolTip = false;
            this.btnCharge.BackColor = System.Drawing.Color.Transparent;
            this.btnCharge.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnCharge.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnCharge.ForeColor = System.Drawing.Color.Black;
            this.btnCharge.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnCharge.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnCharge.Name = "btnCharge";
            this.btnCharge.Size = new System.Drawing.Size(121, 33);
            this.btnCharge.Text = "充值";
            this.btnCharge.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnModify
            // 
            this.btnModify.AutoToolTip = false;
            this.btnModify.BackColor = System.Drawing.Color.Transparent;
            this.btnModify.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnModify.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnModify.ForeColor = System.Drawing.Color.Black;
            this.btnModify.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnModify.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(121, 33);
            this.btnModify.Text = "充值修改";
            this.btnModify.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnDestroyed
            // 
            this.btnDestroyed.AutoToolTip = false;
            this.btnDestroyed.BackColor = System.Drawing.Color.Transparent;
            this.btnDestroyed.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnDestroyed.DropDownItems.AddRange(new ToolStripItem[]
			                                         	{
			                                         		this.btnUserDestroyed,
			                                         		this.btnCardDestroyed
			                                         	});
            this.btnDestroyed.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnDestroyed.ForeColor = System.Drawing.Color.Black;
            this.btnDestroyed.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDestroyed.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnDestroyed.Name = "btnDestroyed";
            this.btnDestroyed.Size = new System.Drawing.Size(121, 33);
            this.btnDestroyed.Text = "销户";
            this.btnDestroyed.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnUserDestroyed
            // 
            this.btnUserDestroyed.BackColor = System.Drawing.Color.Transparent;
            this.btnUserDestroyed.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnUserDestroyed.ForeColor = System.Drawing.Color.Black;
            this.btnUserDestroyed.ImageScaling = ToolStripItemImageScaling.None;
            this.btnUserDestroyed.ImageTransparentColor = System.Drawing.Color.DarkCyan;
            this.btnUserDestroyed.Name = "btnUserDestroyed";
            this.btnUserDestroyed.Size = new System.Drawing.Size(158, 34);
            this.btnUserDestroyed.Text = "户注销";
            this.btnUserDestroyed.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnCardDestroyed
            // 
            this.btnCardDestroyed.BackColor = System.Drawing.Color.Transparent;
            this.btnCardDestroyed.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnCardDestroyed.ForeColor = System.Drawing.Color.Black;
            this.btnCardDestroyed.ImageScaling = ToolStripItemImageScaling.None;
            this.btnCardDestroyed.Name = "btnCardDestroyed";
            this.btnCardDestroyed.Size = new System.Drawing.Size(158, 34);
            this.btnCardDestroyed.Text = "卡注销";
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.AutoToolTip = false;
            this.btnAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.btnAdvanced.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAdvanced.DropDownItems.AddRange(new ToolStripItem[]
			                                        	{
			                                        		this.btnChangeCard,
			                                        		this.btnChangeMeter,
			                                        		this.btnFreeCharge,
			                                        		this.btnBill,
			                                        		this.btnBillDesign
			                                        	});
            this.btnAdvanced.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnAdvanced.ForeColor = System.Drawing.Color.Black;
            this.btnAdvanced.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdvanced.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(121, 33);
            this.btnAdvanced.Text = "高级功能";
            this.btnAdvanced.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnChangeCard
            // 
            this.btnChangeCard.BackColor = System.Drawing.Color.Transparent;
            this.btnChangeCard.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnChangeCard.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnChangeCard.ForeColor = System.Drawing.Color.Black;
            this.btnChangeCard.ImageScaling = ToolStripItemImageScaling.None;
            this.btnChangeCard.ImageTransparentColor = System.Drawing.Color.DarkCyan;
            this.btnChangeCard.Name = "btnChangeCard";
            this.btnChangeCard.Size = new System.Drawing.Size(206, 34);
            this.btnChangeCard.Text = "补卡";
            this.btnChangeCard.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnChangeMeter
            // 
            this.btnChangeMeter.BackColor = System.Drawing.Color.Transparent;
            this.btnChangeMeter.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnChangeMeter.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnChangeMeter.ForeColor = System.Drawing.Color.Black;
            this.btnChangeMeter.ImageScaling = ToolStripItemImageScaling.None;
            this.btnChangeMeter.Name = "btnChangeMeter";
            this.btnChangeMeter.Size = new System.Drawing.Size(206, 34);
            this.btnChangeMeter.Text = "换表";
            // 
            // btnFreeCharge
            // 
            this.btnFreeCharge.BackColor = System.Drawing.Color.Transparent;
            this.btnFreeCharge.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnFreeCharge.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnFreeCharge.ForeColor = System.Drawing.Color.Black;
            this.btnFreeCharge.ImageScaling = ToolStripItemImageScaling.None;
            this.btnFreeCharge.Name = "btnFreeCharge";
            this.btnFreeCharge.Size = new System.Drawing.Size(206, 34);
            this.btnFreeCharge.Text = "表清零充值";
            // 
            // btnBill
            // 
            this.btnBill.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnBill.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnBill.ImageScaling = ToolStripItemImageScaling.None;
            this.btnBill.Name = "btnBill";
            this.btnBill.Size = new System.Drawing.Size(206, 34);
            this.btnBill.Text = "补打票据";
            // 
            // btnBillDesign
            // 
            this.btnBillDesign.BackColor = System.Drawing.Color.Transparent;
            this.btnBillDesign.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnBillDesign.ForeColor = System.Drawing.Color.Black;
            this.btnBillDesign.ImageScaling = ToolStripItemImageScaling.None;
            this.btnBillDesign.Name = "btnBillDesign";
            this.btnBillDesign.Size = new System.Drawing.Size(206, 34);
            this.btnBillDesign.Text = "票据设计";
            // 
            // btnReturn
            // 
            this.btnReturn.AutoToolTip = false;
            this.btnReturn.BackColor = System.Drawing.Color.Transparent;
            this.btnReturn.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnReturn.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnReturn.ForeColor = System.Drawing.Color.Black;
            this.btnReturn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnReturn.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(121, 33);
            this.btnReturn.Text = "返回";
            this.btnReturn.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // tbrSellMgt
            // 
            this.tbrSellMgt.BackColor = System.Drawing.Color.Transparent;
            this.tbrSellMgt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbrSellMgt.BackgroundImage")));
            this.tbrSellMgt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tbrSellMgt.Dock = System.Windows.Forms.DockStyle.Left;
            this.tbrSellMgt.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrSellMgt.ImageScalingSize = new Size(64, 64);
            this.tbrSellMgt.Items.AddRange(new ToolStripItem[]
			                               	{
			                               		this.btnAccount,
			                               		this.toolStripSeparator1,
			                               		this.btnCharge,
			                               		this.toolStripSeparator2,
			                               		this.btnModify,
			                               		this.toolStripSeparator5,
			                               		this.btnDestroyed,
			                               		this.toolStripSeparator4,
			                               		this.btnAdvanced,
			                               		this.toolStripSeparator3,
			                               		this.btnReturn
			                               	});
            this.tbrSellMgt.Location = new System.Drawing.Point(0, 0);
            this.tbrSellMgt.Name = "tbrSellMgt";
            this.tbrSellMgt.Padding = new System.Windows.Forms.Padding(0);
            this.tbrSellMgt.Size = new System.Drawing.Size(128, 564);
            this.tbrSellMgt.TabIndex = 20;
            // 
            // cboField
            // 
            this.cboField.BackColor = System.Drawing.Color.White;
            this.cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboField.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboField.ForeColor = System.Drawing.Color.Black;
            this.cboField.FormattingEnabled = true;
            this.cboField.Location = new System.Drawing.Point(114, 13);
            this.cboField.Name = "cboField";
            this.cboField.Size = new System.Drawing.Size(171, 25);
            this.cboField.TabIndex = 11;
            // 
            // txtValue
            // 
            this.txtValue.BackColor = System.Drawing.Color.White;
            this.txtValue.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtValue.ForeColor = System.Drawing.Color.Black;
            this.txtValue.Location = new System.Drawing.Point(401, 13);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(171, 24);
            this.txtValue.TabIndex = 12;
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.BackColor = System.Drawing.Color.Transparent;
            this.lblField.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblField.ForeColor = System.Drawing.Color.Black;
            this.lblField.Location = new System.Drawing.Point(23, 16);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(64, 17);
            this.lblField.TabIndex = 13;
            this.lblField.Text = "选择条件";
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.BackColor = System.Drawing.Color.Transparent;
            this.lblValue.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.ForeColor = System.Drawing.Color.Black;
            this.lblValue.Location = new System.Drawing.Point(304, 16);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(64, 17);
            this.lblValue.TabIndex = 14;
            this.lblValue.Text = "查询内容";
            // 
            // btnQuery
            // 
            this.btnQuery.BackColor = System.Drawing.Color.Transparent;
            this.btnQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnQuery.BackgroundImage")));
            this.btnQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnQuery.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnQuery.ForeColor = System.Drawing.Color.Black;
            this.btnQuery.Location = new System.Drawing.Point(600, 7);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(103, 34);
            this.btnQuery.TabIndex = 53;
            this.btnQuery.Text = "查询";
            this.btnQuery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnQuery.UseVisualStyleBackColor = false;
            // 
            // pnlFind
            // 
            this.pnlFind.BackColor = System.Drawing.Color.Transparent;
            this.pnlFind.Controls.Add(this.btnQuery);
            this.pnlFind.Controls.Add(this.lblValue);
            this.pnlFind.Controls.Add(this.lblField);
            this.pnlFind.Controls.Add(this.txtValue);
            this.pnlFind.Controls.Add(this.cboField);
            this.pnlFind.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFind.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlFind.ForeColor = System.Drawing.Color.White;
            this.pnlFind.Location = new System.Drawing.Point(128, 0);
            this.pnlFind.Name = "pnlFind";
            this.pnlFind.Size = new System.Drawing.Size(662, 53);
            this.pnlFind.TabIndex = 21;
            // 
            // trevArea
            // 
            this.trevArea.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.trevArea.Dock = System.Windows.Forms.DockStyle.Left;
            this.trevArea.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trevArea.ForeColor = System.Drawing.Color.Black;
            this.trevArea.HotTracking = true;
            this.trevArea.ImageIndex = 0;
            this.trevArea.ImageList = this.imgArea;
            this.trevArea.LineColor = System.Drawing.Color.White;
            this.trevArea.Location = new System.Drawing.Point(128, 53);
            this.trevArea.Name = "trevArea";
            this.trevArea.SelectedImageIndex = 1;
            this.trevArea.Size = new System.Drawing.Size(226, 511);
            this.trevArea.TabIndex = 22;
            // 
            // clmID
            // 
            this.clmID.Text = "用户编号";
            this.clmID.Width = 100;
            // 
            // clmName
            // 
            this.clmName.Text = "姓名";
            this.clmName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmName.Width = 120;
            // 
            // clmAddress
            // 
            this.clmAddress.Text = "地址";
            this.clmAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmAddress.Width = 180;
            // 
            // clmStatus
            // 
            this.clmStatus.Text = "用户状态";
            this.clmStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmStatus.Width = 80;
            // 
            // clmPaperwork
            // 
            this.clmPaperwork.Text = "证件号";
            this.clmPaperwork.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmPaperwork.Width = 120;
            // 
            // clmPhone
            // 
            this.clmPhone.Text = "联系电话";
            this.clmPhone.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmPhone.Width = 120;
            // 
            // clmUpdateDate
            // 
            this.clmUpdateDate.Text = "更新日期";
            this.clmUpdateDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.clmUpdateDate.Width = 150;
            // 
            // lstvUser
            // 
            this.lstvUser.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.lstvUser.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lstvUser.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
			                               	{
			                               		this.clmID,
			                               		this.clmName,
			                               		this.clmAddress,
			                               		this.clmStatus,
			                               		this.clmPaperwork,
			                               		this.clmPhone,
			                               		this.clmUpdateDate
			                               	});
            this.lstvUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvUser.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstvUser.ForeColor = System.Drawing.Color.Black;
            this.lstvUser.FullRowSelect = true;
            this.lstvUser.Location = new System.Drawing.Point(354, 53);
            this.lstvUser.MultiSelect = false;
            this.lstvUser.Name = "lstvUser";
            this.lstvUser.Size = new System.Drawing.Size(436, 511);
            this.lstvUser.SmallImageList = this.imgUser;
            this.lstvUser.TabIndex = 23;
            this.lstvUser.UseCompatibleStateImageBehavior = false;
            this.lstvUser.View = System.Windows.Forms.View.Details;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(127, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(127, 6);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator3.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(127, 6);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator4.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(127, 6);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator5.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(127, 6);
            // 
            // frmSellMgt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(790, 564);
            this.Controls.Add(this.lstvUser);
            this.Controls.Add(this.trevArea);
            this.Controls.Add(this.pnlFind);
            this.Controls.Add(this.tbrSellMgt);
            this.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "frmSellMgt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "充值管理";
            this.Load += new System.EventHandler(this.frmSellMgt_Load);
            this.tbrSellMgt.ResumeLayout(false);
            this.tbrSellMgt.PerformLayout();
            this.pnlFind.ResumeLayout(false);
            this.pnlFind.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components;
        public ToolStrip tbrSellMgt;
        public ColumnHeader clmID;
        public ColumnHeader clmName;
        public ColumnHeader clmAddress;
        public ColumnHeader clmStatus;
        private ToolStripSeparator toolStripSeparator5;
        public ColumnHeader clmPaperwork;
        public ColumnHeader clmPhone;
        public ColumnHeader clmUpdateDate;
        private ToolStripSeparator toolStripSeparator4;
        public ComboBox cboField;
        public TextBox txtValue;
        public Label lblField;
        public Label lblValue;
        public Button btnQuery;
        public Panel pnlFind;
        public TreeView trevArea;
        public ListView lstvUser;
        public ImageList imgUser;
        public ImageList imgArea;
        private ToolStripSeparator toolStripSeparator1;
        public ToolStripButton btnAccount;
        private ToolStripSeparator toolStripSeparator2;
        public ToolStripButton btnCharge;
        private ToolStripSeparator toolStripSeparator3;
        public ToolStripButton btnReturn;
        public ToolStripButton btnModify;
        public ToolStripDropDownButton btnDestroyed;
        public ToolStripMenuItem btnUserDestroyed;
        public ToolStripMenuItem btnCardDestroyed;
        public ToolStripDropDownButton btnAdvanced;
        public ToolStripMenuItem btnChangeCard;
        public ToolStripMenuItem btnChangeMeter;
        public ToolStripMenuItem btnFreeCharge;
        public ToolStripMenuItem btnBill;
        public ToolStripMenuItem btnBillDesign;
        #endregion
    }
}
