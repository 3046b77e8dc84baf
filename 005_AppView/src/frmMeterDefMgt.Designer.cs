using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmMeterDefMgt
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
            this.lblArea = new Label();
            this.txtArea = new TextBox();
            this.lblUserId = new Label();
            this.txtUserId = new TextBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.lblPhone = new Label();
            this.txtPhone = new TextBox();
            this.lblMachineName = new Label();
            this.cboMachineName = new ComboBox();
            this.lblDeviceNo = new Label();
            this.txtDeviceNo = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblArea.Location = new Point(15, 18);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new Size(120, 20);
            this.lblArea.Text = "Area";
            this.txtArea.Location = new Point(140, 15);
            this.txtArea.Name = "txtArea";
            this.txtArea.ReadOnly = true;
            this.txtArea.Size = new Size(225, 24);
            this.txtArea.TabIndex = 0;
            this.lblUserId.Location = new Point(15, 58);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Size = new Size(120, 20);
            this.lblUserId.Text = "User number";
            this.txtUserId.Location = new Point(140, 55);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.ReadOnly = true;
            this.txtUserId.Size = new Size(225, 24);
            this.txtUserId.TabIndex = 1;
            this.lblName.Location = new Point(15, 98);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(120, 20);
            this.lblName.Text = "User name";
            this.txtName.Location = new Point(140, 95);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new Size(225, 24);
            this.txtName.TabIndex = 2;
            this.lblAddress.Location = new Point(15, 138);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(120, 20);
            this.lblAddress.Text = "Address";
            this.txtAddress.Location = new Point(140, 135);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.ReadOnly = true;
            this.txtAddress.Size = new Size(225, 24);
            this.txtAddress.TabIndex = 3;
            this.lblPhone.Location = new Point(15, 178);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new Size(120, 20);
            this.lblPhone.Text = "Phone";
            this.txtPhone.Location = new Point(140, 175);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.ReadOnly = true;
            this.txtPhone.Size = new Size(225, 24);
            this.txtPhone.TabIndex = 4;
            this.lblMachineName.Location = new Point(15, 218);
            this.lblMachineName.Name = "lblMachineName";
            this.lblMachineName.Size = new Size(120, 20);
            this.lblMachineName.Text = "Concentrator";
            this.cboMachineName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMachineName.Location = new Point(140, 215);
            this.cboMachineName.Name = "cboMachineName";
            this.cboMachineName.Size = new Size(225, 25);
            this.cboMachineName.TabIndex = 5;
            this.lblDeviceNo.Location = new Point(15, 258);
            this.lblDeviceNo.Name = "lblDeviceNo";
            this.lblDeviceNo.Size = new Size(120, 20);
            this.lblDeviceNo.Text = "Device number";
            this.txtDeviceNo.Location = new Point(140, 255);
            this.txtDeviceNo.Name = "txtDeviceNo";
            this.txtDeviceNo.Size = new Size(225, 24);
            this.txtDeviceNo.TabIndex = 6;
            this.btnOk.Location = new Point(115, 295);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(120, 40);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.Location = new Point(245, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 40);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmMeterDefMgt
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 350);
            this.Controls.Add(this.lblArea);
            this.Controls.Add(this.txtArea);
            this.Controls.Add(this.lblUserId);
            this.Controls.Add(this.txtUserId);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.lblMachineName);
            this.Controls.Add(this.cboMachineName);
            this.Controls.Add(this.lblDeviceNo);
            this.Controls.Add(this.txtDeviceNo);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMeterDefMgt";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Label lblArea;
        public TextBox txtArea;
        private Label lblUserId;
        public TextBox txtUserId;
        private Label lblName;
        public TextBox txtName;
        private Label lblAddress;
        public TextBox txtAddress;
        private Label lblPhone;
        public TextBox txtPhone;
        private Label lblMachineName;
        public ComboBox cboMachineName;
        private Label lblDeviceNo;
        public TextBox txtDeviceNo;
        public Button btnOk;
        public Button btnCancel;
    }
}
