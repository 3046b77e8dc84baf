using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmOperMgt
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
            this.tbrOperMgt = new ToolStrip();
            this.btnCreate = new ToolStripButton();
            this.btnModify = new ToolStripButton();
            this.btnOperatorLog = new ToolStripButton();
            this.btnWriteCard = new ToolStripButton();
            this.btnClearCard = new ToolStripButton();
            this.btnExit = new ToolStripButton();
            this.lstvOper = new ListView();
            this.tbrOperMgt.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbrOperMgt
            // 
            this.tbrOperMgt.Dock = DockStyle.Left;
            this.tbrOperMgt.Font = new Font("Tahoma", 18F);
            this.tbrOperMgt.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrOperMgt.Items.AddRange(new ToolStripItem[] { this.btnCreate, this.btnModify, this.btnOperatorLog, this.btnWriteCard, this.btnClearCard, this.btnExit });
            this.tbrOperMgt.Location = new Point(0, 0);
            this.tbrOperMgt.Name = "tbrOperMgt";
            this.tbrOperMgt.Size = new Size(128, 564);
            this.tbrOperMgt.TabIndex = 0;
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new Size(125, 33);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new Size(125, 33);
            this.btnOperatorLog.Name = "btnOperatorLog";
            this.btnOperatorLog.Size = new Size(125, 33);
            this.btnWriteCard.Name = "btnWriteCard";
            this.btnWriteCard.Size = new Size(125, 33);
            this.btnClearCard.Name = "btnClearCard";
            this.btnClearCard.Size = new Size(125, 33);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(125, 33);
            // 
            // lstvOper
            // 
            this.lstvOper.BackColor = Color.FromArgb(224, 224, 224);
            this.lstvOper.Dock = DockStyle.Fill;
            this.lstvOper.Location = new Point(128, 0);
            this.lstvOper.MultiSelect = false;
            this.lstvOper.Name = "lstvOper";
            this.lstvOper.Size = new Size(662, 564);
            this.lstvOper.TabIndex = 1;
            this.lstvOper.UseCompatibleStateImageBehavior = false;
            // 
            // frmOperMgt
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(224, 224, 224);
            this.ClientSize = new Size(790, 564);
            this.Controls.Add(this.lstvOper);
            this.Controls.Add(this.tbrOperMgt);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmOperMgt";
            this.tbrOperMgt.ResumeLayout(false);
            this.tbrOperMgt.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private ToolStrip tbrOperMgt;
        public ToolStripButton btnCreate;
        public ToolStripButton btnModify;
        public ToolStripButton btnOperatorLog;
        public ToolStripButton btnWriteCard;
        public ToolStripButton btnClearCard;
        public ToolStripButton btnExit;
        public ListView lstvOper;
    }
}
