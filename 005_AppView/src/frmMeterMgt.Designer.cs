using System.Drawing;
using System.Windows.Forms;

namespace App.View
{
    partial class frmMeterMgt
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMeterMgt));
            this.tbrMeterMgt = new ToolStrip();
            this.btnReadMeter = new ToolStripDropDownButton();
            this.btnReadInfo = new ToolStripMenuItem();
            this.btnReadAmount = new ToolStripMenuItem();
            this.btnReadChargeAmount = new ToolStripMenuItem();
            this.btnReadTotalAmount = new ToolStripMenuItem();
            this.btnReadLeaveAmount = new ToolStripMenuItem();
            this.btnReadOverflatAmount = new ToolStripMenuItem();
            this.btnReadValue = new ToolStripMenuItem();
            this.btnReadStatus = new ToolStripMenuItem();
            this.btnValueCtr = new ToolStripDropDownButton();
            this.btnCloseValue = new ToolStripMenuItem();
            this.btnOpenValue = new ToolStripMenuItem();
            this.btnCancelFlag = new ToolStripMenuItem();
            this.btnMachineOper = new ToolStripDropDownButton();
            this.btnAddNode = new ToolStripMenuItem();
            this.btnDeleteNode = new ToolStripMenuItem();
            this.btnReadMachine = new ToolStripMenuItem();
            this.btnCheckTime = new ToolStripButton();
            this.btnReadTime = new ToolStripButton();
            this.btnStop = new ToolStripButton();
            this.btnExit = new ToolStripButton();
            this.pnlFind = new Panel();
            this.lblField = new Label();
            this.cboField = new ComboBox();
            this.lblValue = new Label();
            this.txtValue = new TextBox();
            this.btnQuery = new Button();
            this.chkSelect = new CheckBox();
            this.lblMachine = new Label();
            this.cboMachine = new ComboBox();
            this.txtIPAddress = new TextBox();
            this.txtPort = new TextBox();
            this.trevArea = new TreeView();
            this.lstvUser = new ListView();
            this.timComm = new Timer(this.components);
            this.nicoMeterMgt = new NotifyIcon(this.components);
            this.nicoComm1 = new NotifyIcon(this.components);
            this.nicoComm2 = new NotifyIcon(this.components);
            this.imlUser = new ImageList(this.components);
            this.tbrMeterMgt.SuspendLayout();
            this.pnlFind.SuspendLayout();
            this.SuspendLayout();
            this.tbrMeterMgt.Items.AddRange(new ToolStripItem[] { this.btnReadMeter, this.btnValueCtr, this.btnMachineOper, this.btnCheckTime, this.btnReadTime, this.btnStop, this.btnExit });
            this.tbrMeterMgt.Dock = DockStyle.Left;
            this.tbrMeterMgt.Font = new Font("Tahoma", 18F);
            this.tbrMeterMgt.GripStyle = ToolStripGripStyle.Hidden;
            this.tbrMeterMgt.Location = new Point(0, 0);
            this.tbrMeterMgt.Name = "tbrMeterMgt";
            this.tbrMeterMgt.Size = new Size(128, 640);
            this.tbrMeterMgt.TabIndex = 0;
            this.btnReadMeter.DropDownItems.AddRange(new ToolStripItem[] { this.btnReadInfo, this.btnReadAmount, this.btnReadChargeAmount, this.btnReadTotalAmount, this.btnReadLeaveAmount, this.btnReadOverflatAmount, this.btnReadValue, this.btnReadStatus });
            this.btnReadMeter.Name = "btnReadMeter";
            this.btnReadMeter.Size = new Size(125, 33);
            this.btnReadInfo.Name = "btnReadInfo";
            this.btnReadInfo.Size = new Size(230, 30);
            this.btnReadAmount.Name = "btnReadAmount";
            this.btnReadAmount.Size = new Size(230, 30);
            this.btnReadChargeAmount.Name = "btnReadChargeAmount";
            this.btnReadChargeAmount.Size = new Size(230, 30);
            this.btnReadTotalAmount.Name = "btnReadTotalAmount";
            this.btnReadTotalAmount.Size = new Size(230, 30);
            this.btnReadLeaveAmount.Name = "btnReadLeaveAmount";
            this.btnReadLeaveAmount.Size = new Size(230, 30);
            this.btnReadOverflatAmount.Name = "btnReadOverflatAmount";
            this.btnReadOverflatAmount.Size = new Size(230, 30);
            this.btnReadValue.Name = "btnReadValue";
            this.btnReadValue.Size = new Size(230, 30);
            this.btnReadStatus.Name = "btnReadStatus";
            this.btnReadStatus.Size = new Size(230, 30);
            this.btnValueCtr.DropDownItems.AddRange(new ToolStripItem[] { this.btnCloseValue, this.btnOpenValue, this.btnCancelFlag });
            this.btnValueCtr.Name = "btnValueCtr";
            this.btnValueCtr.Size = new Size(125, 33);
            this.btnCloseValue.Name = "btnCloseValue";
            this.btnCloseValue.Size = new Size(230, 30);
            this.btnOpenValue.Name = "btnOpenValue";
            this.btnOpenValue.Size = new Size(230, 30);
            this.btnCancelFlag.Name = "btnCancelFlag";
            this.btnCancelFlag.Size = new Size(230, 30);
            this.btnMachineOper.DropDownItems.AddRange(new ToolStripItem[] { this.btnAddNode, this.btnDeleteNode, this.btnReadMachine });
            this.btnMachineOper.Name = "btnMachineOper";
            this.btnMachineOper.Size = new Size(125, 33);
            this.btnAddNode.Name = "btnAddNode";
            this.btnAddNode.Size = new Size(230, 30);
            this.btnDeleteNode.Name = "btnDeleteNode";
            this.btnDeleteNode.Size = new Size(230, 30);
            this.btnReadMachine.Name = "btnReadMachine";
            this.btnReadMachine.Size = new Size(230, 30);
            this.btnCheckTime.Name = "btnCheckTime";
            this.btnCheckTime.Size = new Size(125, 33);
            this.btnReadTime.Name = "btnReadTime";
            this.btnReadTime.Size = new Size(125, 33);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(125, 33);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(125, 33);
            this.pnlFind.Controls.Add(this.lblField);
            this.pnlFind.Controls.Add(this.cboField);
            this.pnlFind.Controls.Add(this.lblValue);
            this.pnlFind.Controls.Add(this.txtValue);
            this.pnlFind.Controls.Add(this.btnQuery);
            this.pnlFind.Controls.Add(this.chkSelect);
            this.pnlFind.Controls.Add(this.lblMachine);
            this.pnlFind.Controls.Add(this.cboMachine);
            this.pnlFind.Controls.Add(this.txtIPAddress);
            this.pnlFind.Controls.Add(this.txtPort);
            this.pnlFind.Dock = DockStyle.Top;
            this.pnlFind.Name = "pnlFind";
            this.pnlFind.Size = new Size(100, 85);
            this.pnlFind.TabIndex = 1;
            this.lblField.Location = new Point(15, 15);
            this.lblField.Name = "lblField";
            this.lblField.Size = new Size(80, 20);
            this.cboField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboField.Location = new Point(95, 12);
            this.cboField.Name = "cboField";
            this.cboField.Size = new Size(150, 25);
            this.cboField.TabIndex = 0;
            this.lblValue.Location = new Point(260, 15);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(80, 20);
            this.txtValue.Location = new Point(340, 12);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(150, 24);
            this.txtValue.TabIndex = 1;
            this.btnQuery.Location = new Point(505, 8);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new Size(100, 32);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.UseVisualStyleBackColor = true;
            this.chkSelect.Location = new Point(15, 50);
            this.chkSelect.Name = "chkSelect";
            this.chkSelect.Size = new Size(150, 24);
            this.chkSelect.TabIndex = 3;
            this.lblMachine.Location = new Point(175, 53);
            this.lblMachine.Name = "lblMachine";
            this.lblMachine.Size = new Size(80, 20);
            this.cboMachine.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMachine.Location = new Point(255, 50);
            this.cboMachine.Name = "cboMachine";
            this.cboMachine.Size = new Size(150, 25);
            this.cboMachine.TabIndex = 4;
            this.txtIPAddress.Location = new Point(420, 50);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new Size(130, 24);
            this.txtIPAddress.TabIndex = 5;
            this.txtPort.Location = new Point(560, 50);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new Size(60, 24);
            this.txtPort.TabIndex = 6;
            this.trevArea.BackColor = Color.FromArgb(224, 224, 224);
            this.trevArea.Dock = DockStyle.Left;
            this.trevArea.HideSelection = false;
            this.trevArea.Name = "trevArea";
            this.trevArea.Size = new Size(200, 100);
            this.trevArea.TabIndex = 2;
            this.lstvUser.CheckBoxes = true;
            this.lstvUser.Dock = DockStyle.Fill;
            this.lstvUser.FullRowSelect = true;
            this.lstvUser.GridLines = true;
            this.lstvUser.Location = new Point(0, 0);
            this.lstvUser.MultiSelect = false;
            this.lstvUser.Name = "lstvUser";
            this.lstvUser.Size = new Size(100, 100);
            this.lstvUser.TabIndex = 3;
            this.lstvUser.UseCompatibleStateImageBehavior = false;
            this.lstvUser.View = System.Windows.Forms.View.Details;
            this.lstvUser.SmallImageList = this.imlUser;
            // Row states by ImageIndex: 0 idle, 1 done, 2 failed, 3 in progress, 4 not set up / not saved.
            this.imlUser.Images.AddRange(new Image[] { (Image)resources.GetObject("imlUser.Image0"), (Image)resources.GetObject("imlUser.Image1"),
                (Image)resources.GetObject("imlUser.Image2"), (Image)resources.GetObject("imlUser.Image3"), (Image)resources.GetObject("imlUser.Image4") });
            this.timComm.Interval = 500;
            this.timComm.Tag = "0";
            this.nicoComm1.Icon = ((Icon)(resources.GetObject("nicoComm1.Icon")));
            this.nicoComm2.Icon = ((Icon)(resources.GetObject("nicoComm2.Icon")));
            // 
            // frmMeterMgt
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(880, 640);
            this.Controls.Add(this.lstvUser);
            this.Controls.Add(this.trevArea);
            this.Controls.Add(this.pnlFind);
            this.Controls.Add(this.tbrMeterMgt);
            this.Font = new Font("Tahoma", 10.5F);
            this.Name = "frmMeterMgt";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.tbrMeterMgt.ResumeLayout(false);
            this.tbrMeterMgt.PerformLayout();
            this.pnlFind.ResumeLayout(false);
            this.pnlFind.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private ToolStrip tbrMeterMgt;
        public ToolStripDropDownButton btnReadMeter;
        public ToolStripMenuItem btnReadInfo;
        public ToolStripMenuItem btnReadAmount;
        public ToolStripMenuItem btnReadChargeAmount;
        public ToolStripMenuItem btnReadTotalAmount;
        public ToolStripMenuItem btnReadLeaveAmount;
        public ToolStripMenuItem btnReadOverflatAmount;
        public ToolStripMenuItem btnReadValue;
        public ToolStripMenuItem btnReadStatus;
        public ToolStripDropDownButton btnValueCtr;
        public ToolStripMenuItem btnCloseValue;
        public ToolStripMenuItem btnOpenValue;
        public ToolStripMenuItem btnCancelFlag;
        public ToolStripDropDownButton btnMachineOper;
        public ToolStripMenuItem btnAddNode;
        public ToolStripMenuItem btnDeleteNode;
        public ToolStripMenuItem btnReadMachine;
        public ToolStripButton btnCheckTime;
        public ToolStripButton btnReadTime;
        public ToolStripButton btnStop;
        public ToolStripButton btnExit;
        private Panel pnlFind;
        public Label lblField;
        public ComboBox cboField;
        public Label lblValue;
        public TextBox txtValue;
        public Button btnQuery;
        public CheckBox chkSelect;
        public Label lblMachine;
        public ComboBox cboMachine;
        public TextBox txtIPAddress;
        public TextBox txtPort;
        public TreeView trevArea;
        public ListView lstvUser;
        public Timer timComm;
        public NotifyIcon nicoMeterMgt;
        public NotifyIcon nicoComm1;
        public NotifyIcon nicoComm2;
        public ImageList imlUser;
    }
}
