/*
 * Builds a borderless price-management window: a left toolbar of five text buttons, an
 * account-kind tree beside it, and a details-view price list filling the rest. The controls are
 * public fields, so other code fills them and handles clicks.
 */
namespace App.View
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 价格模块:视图层之价格管理界面类
    /// </summary>
    public class frmPriceMgt : Form
    {
        private IContainer components;
        public ImageList imgPrice;
        public TreeView trevAccountKind;
        public ImageList imgAccountKind;
        public ToolStrip tbrPricelMgt;
        public ToolStripButton btnCreatePrice;
        public ToolStripButton btnModifyPrice;
        public ToolStripButton btnReturn;
        public ListView lstvPrice;
        public ColumnHeader clmName;
        public ColumnHeader clmPrice;
        public ColumnHeader clmAccountKind;
        public ColumnHeader clmUpdateDate;
        public ToolStripButton btnDeletePrice;
        public ToolStripButton btnChangePrice;
        public ColumnHeader clmEnabled;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;

        protected override void Dispose(bool disposing)
        {
            // The container owns both image lists, so disposing it frees them; this runs only on
            // an explicit Dispose, not on finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are added as list, tree, then toolbar. WinForms docks the last-added first, so
        /// the toolbar sits leftmost, the tree next, and the list fills the remainder.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPriceMgt));
            this.imgPrice = new ImageList(this.components);
            this.trevAccountKind = new TreeView();
            this.imgAccountKind = new ImageList(this.components);
            this.tbrPricelMgt = new ToolStrip();
            this.btnCreatePrice = new ToolStripButton();
            this.btnChangePrice = new ToolStripButton();
            this.btnModifyPrice = new ToolStripButton();
            this.btnDeletePrice = new ToolStripButton();
            this.btnReturn = new ToolStripButton();
            this.lstvPrice = new ListView();
            this.clmName = new ColumnHeader();
            this.clmPrice = new ColumnHeader();
            this.clmAccountKind = new ColumnHeader();
            this.clmEnabled = new ColumnHeader();
            this.clmUpdateDate = new ColumnHeader();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.tbrPricelMgt.SuspendLayout();
            base.SuspendLayout();
            this.imgPrice.ImageStream = ((ImageListStreamer) resources.GetObject("imgPrice.ImageStream"));
            this.imgPrice.TransparentColor = Color.Transparent;
            this.imgPrice.Images.SetKeyName(0, "右侧小图标.png");
            this.trevAccountKind.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.trevAccountKind.Dock = DockStyle.Left;
            this.trevAccountKind.Font = new Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.trevAccountKind.ForeColor = Color.Black;
            this.trevAccountKind.ImageIndex = 0;
            this.trevAccountKind.ImageList = this.imgAccountKind;
            this.trevAccountKind.Location = new Point(0x72, 0);
            this.trevAccountKind.Name = "trevAccountKind";
            this.trevAccountKind.SelectedImageIndex = 0;
            this.trevAccountKind.ShowLines = false;
            this.trevAccountKind.Size = new Size(0xe7, 0x234);
            this.trevAccountKind.TabIndex = 0x1c;
            this.imgAccountKind.ImageStream = ((ImageListStreamer) resources.GetObject("imgAccountKind.ImageStream"));
            this.imgAccountKind.TransparentColor = Color.Transparent;
            this.imgAccountKind.Images.SetKeyName(0, "账户1.png");
            this.tbrPricelMgt.BackColor = Color.Transparent;
            this.tbrPricelMgt.BackgroundImage = (Image) resources.GetObject("tbrPricelMgt.BackgroundImage");
            this.tbrPricelMgt.BackgroundImageLayout = ImageLayout.Stretch;
            this.tbrPricelMgt.Dock = DockStyle.Left;
            this.tbrPricelMgt.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrPricelMgt.ImageScalingSize = new Size(0x40, 0x40);
            this.tbrPricelMgt.Items.AddRange(new ToolStripItem[] { this.btnCreatePrice, this.toolStripSeparator1, this.btnChangePrice, this.toolStripSeparator2, this.btnModifyPrice, this.toolStripSeparator3, this.btnDeletePrice, this.toolStripSeparator4, this.btnReturn });
            this.tbrPricelMgt.Location = new Point(0, 0);
            this.tbrPricelMgt.Name = "tbrPricelMgt";
            this.tbrPricelMgt.Size = new Size(0x72, 0x234);
            this.tbrPricelMgt.TabIndex = 0x1b;
            this.btnCreatePrice.AutoToolTip = false;
            this.btnCreatePrice.BackColor = Color.Transparent;
            this.btnCreatePrice.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnCreatePrice.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnCreatePrice.Font = new Font("Tahoma", 18f);
            this.btnCreatePrice.ForeColor = Color.Black;
            this.btnCreatePrice.ImageTransparentColor = Color.Transparent;
            this.btnCreatePrice.Name = "btnCreatePrice";
            this.btnCreatePrice.Size = new Size(0x6f, 0x21);
            this.btnCreatePrice.Text = "添加价格";
            this.btnCreatePrice.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnChangePrice.AutoToolTip = false;
            this.btnChangePrice.BackColor = Color.Transparent;
            this.btnChangePrice.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnChangePrice.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnChangePrice.Font = new Font("Tahoma", 18f);
            this.btnChangePrice.ForeColor = Color.Black;
            this.btnChangePrice.ImageTransparentColor = Color.Transparent;
            this.btnChangePrice.Name = "btnChangePrice";
            this.btnChangePrice.Size = new Size(0x6f, 0x21);
            this.btnChangePrice.Text = "价格调整";
            this.btnChangePrice.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnModifyPrice.AutoToolTip = false;
            this.btnModifyPrice.BackColor = Color.Transparent;
            this.btnModifyPrice.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnModifyPrice.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnModifyPrice.Font = new Font("Tahoma", 18f);
            this.btnModifyPrice.ForeColor = Color.Black;
            this.btnModifyPrice.ImageTransparentColor = Color.Transparent;
            this.btnModifyPrice.Name = "btnModifyPrice";
            this.btnModifyPrice.Size = new Size(0x6f, 0x21);
            this.btnModifyPrice.Text = "修改价格";
            this.btnModifyPrice.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnDeletePrice.AutoToolTip = false;
            this.btnDeletePrice.BackColor = Color.Transparent;
            this.btnDeletePrice.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnDeletePrice.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnDeletePrice.Font = new Font("Tahoma", 18f);
            this.btnDeletePrice.ForeColor = Color.Black;
            this.btnDeletePrice.ImageTransparentColor = Color.Transparent;
            this.btnDeletePrice.Name = "btnDeletePrice";
            this.btnDeletePrice.Size = new Size(0x6f, 0x21);
            this.btnDeletePrice.Text = "删除价格";
            this.btnDeletePrice.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnReturn.AutoToolTip = false;
            this.btnReturn.BackColor = Color.Transparent;
            this.btnReturn.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnReturn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnReturn.Font = new Font("Tahoma", 18f);
            this.btnReturn.ForeColor = Color.Black;
            this.btnReturn.ImageTransparentColor = Color.Transparent;
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new Size(0x6f, 0x21);
            this.btnReturn.Text = "返回";
            this.btnReturn.TextImageRelation = TextImageRelation.ImageAboveText;
            this.lstvPrice.Activation = ItemActivation.TwoClick;
            this.lstvPrice.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.lstvPrice.Columns.AddRange(new ColumnHeader[] { this.clmName, this.clmPrice, this.clmAccountKind, this.clmEnabled, this.clmUpdateDate });
            this.lstvPrice.Dock = DockStyle.Fill;
            this.lstvPrice.Font = new Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lstvPrice.ForeColor = Color.Black;
            this.lstvPrice.FullRowSelect = true;
            this.lstvPrice.Location = new Point(0x159, 0);
            this.lstvPrice.MultiSelect = false;
            this.lstvPrice.Name = "lstvPrice";
            this.lstvPrice.Size = new Size(0x1bd, 0x234);
            this.lstvPrice.SmallImageList = this.imgPrice;
            this.lstvPrice.TabIndex = 30;
            this.lstvPrice.UseCompatibleStateImageBehavior = false;
            this.lstvPrice.View = View.Details;
            this.clmName.Text = "价格名称";
            this.clmName.TextAlign = HorizontalAlignment.Center;
            this.clmName.Width = 120;
            this.clmPrice.Text = "单价";
            this.clmPrice.TextAlign = HorizontalAlignment.Center;
            this.clmPrice.Width = 120;
            this.clmAccountKind.Text = "所属帐户";
            this.clmAccountKind.TextAlign = HorizontalAlignment.Center;
            this.clmAccountKind.Width = 150;
            this.clmEnabled.Text = "可用状态";
            this.clmEnabled.TextAlign = HorizontalAlignment.Center;
            this.clmEnabled.Width = 100;
            this.clmUpdateDate.Text = "更新日期";
            this.clmUpdateDate.TextAlign = HorizontalAlignment.Center;
            this.clmUpdateDate.Width = 150;
            this.toolStripSeparator1.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator1.ForeColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(0x6f, 6);
            this.toolStripSeparator2.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator2.ForeColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(0x6f, 6);
            this.toolStripSeparator3.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator3.ForeColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(0x6f, 6);
            this.toolStripSeparator4.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator4.ForeColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(0x6f, 6);
            base.AutoScaleDimensions = new SizeF(8f, 17f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new Size(790, 0x234);
            base.Controls.Add(this.lstvPrice);
            base.Controls.Add(this.trevAccountKind);
            base.Controls.Add(this.tbrPricelMgt);
            this.Font = new Font("Tahoma", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "frmPriceMgt";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "参数管理";
            this.tbrPricelMgt.ResumeLayout(false);
            this.tbrPricelMgt.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public frmPriceMgt()
        {
            this.InitializeComponent();
        }

        private void trevAccountKind_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }
    }
}
