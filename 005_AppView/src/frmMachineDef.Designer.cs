using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmMachineDef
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
            this.grpMachineInfo = new GroupBox();
            this.lblMachineId = new Label();
            this.txtMachineId = new TextBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.grpMachineInfo.SuspendLayout();
            this.SuspendLayout();
            this.grpMachineInfo.Controls.Add(this.lblMachineId);
            this.grpMachineInfo.Controls.Add(this.txtMachineId);
            this.grpMachineInfo.Controls.Add(this.lblName);
            this.grpMachineInfo.Controls.Add(this.txtName);
            this.grpMachineInfo.Controls.Add(this.lblAddress);
            this.grpMachineInfo.Controls.Add(this.txtAddress);
            this.grpMachineInfo.Location = new Point(12, 12);
            this.grpMachineInfo.Name = "grpMachineInfo";
            this.grpMachineInfo.Size = new Size(376, 160);
            this.grpMachineInfo.TabIndex = 0;
            this.grpMachineInfo.TabStop = false;
            this.lblMachineId.Location = new Point(15, 33);
            this.lblMachineId.Name = "lblMachineId";
            this.lblMachineId.Size = new Size(170, 20);
            this.txtMachineId.Enabled = false;
            this.txtMachineId.Location = new Point(190, 30);
            this.txtMachineId.Name = "txtMachineId";
            this.txtMachineId.Size = new Size(165, 24);
            this.txtMachineId.TabIndex = 0;
            this.lblName.Location = new Point(15, 78);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(170, 20);
            this.txtName.Location = new Point(190, 75);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(165, 24);
            this.txtName.TabIndex = 1;
            this.lblAddress.Location = new Point(15, 123);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(170, 20);
            this.txtAddress.Location = new Point(190, 120);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(165, 24);
            this.txtAddress.TabIndex = 2;
            this.btnOk.Location = new Point(138, 185);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(120, 40);
            this.btnOk.TabIndex = 1;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.Location = new Point(268, 185);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 40);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmMachineDef
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 240);
            this.Controls.Add(this.grpMachineInfo);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMachineDef";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.grpMachineInfo.ResumeLayout(false);
            this.grpMachineInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public GroupBox grpMachineInfo;
        public Label lblMachineId;
        public TextBox txtMachineId;
        public Label lblName;
        public TextBox txtName;
        public Label lblAddress;
        public TextBox txtAddress;
        public Button btnOk;
        public Button btnCancel;
    }
}
