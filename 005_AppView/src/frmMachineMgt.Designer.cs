using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmMachineMgt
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
            this.lstvMachine = new ListView();
            this.btnCreateMachine = new Button();
            this.btnModifyMachine = new Button();
            this.btnReturn = new Button();
            this.btnDeviceMgt = new Button();
            this.btnDatabaseSet = new Button();
            this.SuspendLayout();
            this.lstvMachine.Location = new Point(12, 12);
            this.lstvMachine.MultiSelect = false;
            this.lstvMachine.Name = "lstvMachine";
            this.lstvMachine.Size = new Size(576, 340);
            this.lstvMachine.TabIndex = 0;
            this.lstvMachine.UseCompatibleStateImageBehavior = false;
            this.lstvMachine.View = System.Windows.Forms.View.List;
            this.btnDeviceMgt.Location = new Point(12, 365);
            this.btnDeviceMgt.Name = "btnDeviceMgt";
            this.btnDeviceMgt.Size = new Size(90, 40);
            this.btnDeviceMgt.TabIndex = 4;
            this.btnDeviceMgt.UseVisualStyleBackColor = true;
            this.btnDatabaseSet.Location = new Point(108, 365);
            this.btnDatabaseSet.Name = "btnDatabaseSet";
            this.btnDatabaseSet.Size = new Size(90, 40);
            this.btnDatabaseSet.TabIndex = 5;
            this.btnDatabaseSet.UseVisualStyleBackColor = true;
            this.btnCreateMachine.Location = new Point(208, 365);
            this.btnCreateMachine.Name = "btnCreateMachine";
            this.btnCreateMachine.Size = new Size(120, 40);
            this.btnCreateMachine.TabIndex = 1;
            this.btnCreateMachine.UseVisualStyleBackColor = true;
            this.btnModifyMachine.Location = new Point(338, 365);
            this.btnModifyMachine.Name = "btnModifyMachine";
            this.btnModifyMachine.Size = new Size(120, 40);
            this.btnModifyMachine.TabIndex = 2;
            this.btnModifyMachine.UseVisualStyleBackColor = true;
            this.btnReturn.Location = new Point(468, 365);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new Size(120, 40);
            this.btnReturn.TabIndex = 3;
            this.btnReturn.UseVisualStyleBackColor = true;
            // 
            // frmMachineMgt
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(600, 420);
            this.Controls.Add(this.lstvMachine);
            this.Controls.Add(this.btnCreateMachine);
            this.Controls.Add(this.btnModifyMachine);
            this.Controls.Add(this.btnReturn);
            this.Controls.Add(this.btnDeviceMgt);
            this.Controls.Add(this.btnDatabaseSet);
            this.Font = new Font("Tahoma", 10.5F);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMachineMgt";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public ListView lstvMachine;
        public Button btnCreateMachine;
        public Button btnModifyMachine;
        public Button btnReturn;
        public Button btnDeviceMgt;
        public Button btnDatabaseSet;
    }
}
