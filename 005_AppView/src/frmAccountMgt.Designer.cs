using System.Drawing;
using System.Windows.Forms;
namespace App.View
{
    partial class frmAccountMgt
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAccountMgt));
            this.imgAccount = new ImageList(this.components);
            this.lstvAccount = new ListView();
            this.tbrAccountMgt = new ToolStrip();
            this.btnCreateAccount = new ToolStripButton();
            this.btnModifyAccount = new ToolStripButton();
            this.btnDeleteAccount = new ToolStripButton();
            this.btnCardMgt = new ToolStripButton();
            this.btnReadCard = new ToolStripButton();
            this.btnReturn = new ToolStripButton();
            this.tbrAccountMgt.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgAccount
            // 
            this.imgAccount.ImageStream = ((ImageListStreamer)(resources.GetObject("imgAccount.ImageStream")));
            this.imgAccount.Images.SetKeyName(0, "account");
            this.imgAccount.TransparentColor = Color.Transparent;
            // 
            // lstvAccount
            // 
            this.lstvAccount.BackColor = Color.FromArgb(224, 224, 224);
            this.lstvAccount.Dock = DockStyle.Fill;
            this.lstvAccount.LargeImageList = this.imgAccount;
            this.lstvAccount.Location = new Point(128, 0);
            this.lstvAccount.MultiSelect = false;
            this.lstvAccount.Name = "lstvAccount";
            this.lstvAccount.Size = new Size(662, 564);
            this.lstvAccount.SmallImageList = this.imgAccount;
            this.lstvAccount.TabIndex = 0;
            this.lstvAccount.UseCompatibleStateImageBehavior = false;
            // 
            // tbrAccountMgt
            // 
            this.tbrAccountMgt.Items.AddRange(new ToolStripItem[] {
            this.btnCreateAccount,
            this.btnModifyAccount,
            this.btnDeleteAccount,
            this.btnCardMgt,
            this.btnReadCard,
            this.btnReturn});
            this.tbrAccountMgt.BackColor = Color.Silver;
            this.tbrAccountMgt.Dock = DockStyle.Left;
            this.tbrAccountMgt.Font = new Font("Tahoma", 18F);
            this.tbrAccountMgt.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrAccountMgt.Location = new Point(0, 0);
            this.tbrAccountMgt.Name = "tbrAccountMgt";
            this.tbrAccountMgt.Size = new Size(128, 564);
            this.tbrAccountMgt.TabIndex = 1;
            // 
            // btnCreateAccount
            // 
            this.btnCreateAccount.AutoToolTip = false;
            this.btnCreateAccount.Name = "btnCreateAccount";
            this.btnCreateAccount.Size = new Size(125, 33);
            // 
            // btnModifyAccount
            // 
            this.btnModifyAccount.AutoToolTip = false;
            this.btnModifyAccount.Name = "btnModifyAccount";
            this.btnModifyAccount.Size = new Size(125, 33);
            // 
            // btnDeleteAccount
            // 
            this.btnDeleteAccount.AutoToolTip = false;
            this.btnDeleteAccount.Name = "btnDeleteAccount";
            this.btnDeleteAccount.Size = new Size(125, 33);
            // 
            // btnCardMgt
            // 
            this.btnCardMgt.AutoToolTip = false;
            this.btnCardMgt.Name = "btnCardMgt";
            this.btnCardMgt.Size = new Size(125, 33);
            // 
            // btnReadCard
            // 
            this.btnReadCard.AutoToolTip = false;
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new Size(125, 33);
            // 
            // btnReturn
            // 
            this.btnReturn.AutoToolTip = false;
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new Size(125, 33);
            // 
            // frmAccountMgt
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(790, 564);
            this.Controls.Add(this.lstvAccount);
            this.Controls.Add(this.tbrAccountMgt);
            this.Font = new Font("Tahoma", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmAccountMgt";
            this.tbrAccountMgt.ResumeLayout(false);
            this.tbrAccountMgt.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public ImageList imgAccount;
        public ListView lstvAccount;
        public ToolStrip tbrAccountMgt;
        public ToolStripButton btnCreateAccount;
        public ToolStripButton btnModifyAccount;
        public ToolStripButton btnDeleteAccount;
        public ToolStripButton btnCardMgt;
        public ToolStripButton btnReadCard;
        public ToolStripButton btnReturn;
    }
}
