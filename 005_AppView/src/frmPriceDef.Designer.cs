namespace App.View
{
    partial class frmPriceDef
    {

        #region Windows 窗体设计器生成的代码
        
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPriceDef));
            this.panel1 = new System.Windows.Forms.Panel();
            this.prgPress = new System.Windows.Forms.ProgressBar();
            this.grpPrice2 = new System.Windows.Forms.GroupBox();
            this.lblPriceUnits6 = new System.Windows.Forms.Label();
            this.lblPrice6 = new System.Windows.Forms.Label();
            this.txtPrice6 = new System.Windows.Forms.TextBox();
            this.lblTonUnits5 = new System.Windows.Forms.Label();
            this.txtTon5 = new System.Windows.Forms.TextBox();
            this.lblTon5 = new System.Windows.Forms.Label();
            this.lblBaseUnits6 = new System.Windows.Forms.Label();
            this.txtBase6 = new System.Windows.Forms.TextBox();
            this.lblBase6 = new System.Windows.Forms.Label();
            this.lblPriceUnits5 = new System.Windows.Forms.Label();
            this.lblPrice5 = new System.Windows.Forms.Label();
            this.txtPrice5 = new System.Windows.Forms.TextBox();
            this.lblPriceUnits4 = new System.Windows.Forms.Label();
            this.lblPrice4 = new System.Windows.Forms.Label();
            this.txtPrice4 = new System.Windows.Forms.TextBox();
            this.lblTonUnits4 = new System.Windows.Forms.Label();
            this.txtTon4 = new System.Windows.Forms.TextBox();
            this.lblTon4 = new System.Windows.Forms.Label();
            this.lblBaseUnits5 = new System.Windows.Forms.Label();
            this.txtBase5 = new System.Windows.Forms.TextBox();
            this.lblBase5 = new System.Windows.Forms.Label();
            this.lblTonUnits3 = new System.Windows.Forms.Label();
            this.txtTon3 = new System.Windows.Forms.TextBox();
            this.lblTon3 = new System.Windows.Forms.Label();
            this.lblBaseUnits4 = new System.Windows.Forms.Label();
            this.txtBase4 = new System.Windows.Forms.TextBox();
            this.lblBase4 = new System.Windows.Forms.Label();
            this.lblPriceUnits3 = new System.Windows.Forms.Label();
            this.lblPrice3 = new System.Windows.Forms.Label();
            this.txtPrice3 = new System.Windows.Forms.TextBox();
            this.lblPriceUnits2 = new System.Windows.Forms.Label();
            this.lblPrice2 = new System.Windows.Forms.Label();
            this.txtPrice2 = new System.Windows.Forms.TextBox();
            this.lblTonUnits2 = new System.Windows.Forms.Label();
            this.txtTon2 = new System.Windows.Forms.TextBox();
            this.lblTon2 = new System.Windows.Forms.Label();
            this.lblBaseUnits3 = new System.Windows.Forms.Label();
            this.txtBase3 = new System.Windows.Forms.TextBox();
            this.lblBase3 = new System.Windows.Forms.Label();
            this.lblTonUnits1 = new System.Windows.Forms.Label();
            this.txtTon1 = new System.Windows.Forms.TextBox();
            this.lblTon1 = new System.Windows.Forms.Label();
            this.lblBaseUnits2 = new System.Windows.Forms.Label();
            this.txtBase2 = new System.Windows.Forms.TextBox();
            this.lblBase2 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpDate = new System.Windows.Forms.GroupBox();
            this.txtOpenRate = new System.Windows.Forms.TextBox();
            this.lblOpenNo = new System.Windows.Forms.Label();
            this.dtClose = new System.Windows.Forms.DateTimePicker();
            this.lblClose = new System.Windows.Forms.Label();
            this.rdoYes = new System.Windows.Forms.RadioButton();
            this.rdoNo = new System.Windows.Forms.RadioButton();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.lblEnd = new System.Windows.Forms.Label();
            this.dtpOpen = new System.Windows.Forms.DateTimePicker();
            this.lblOpen = new System.Windows.Forms.Label();
            this.dtpBegin = new System.Windows.Forms.DateTimePicker();
            this.lblBegin = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpEleLevel = new System.Windows.Forms.GroupBox();
            this.lblEleRate = new System.Windows.Forms.Label();
            this.txtEleRate = new System.Windows.Forms.TextBox();
            this.cboEleLevel = new System.Windows.Forms.ComboBox();
            this.lblEleLevel = new System.Windows.Forms.Label();
            this.grpPrice1 = new System.Windows.Forms.GroupBox();
            this.txtLowMoney = new System.Windows.Forms.TextBox();
            this.lblLowMoney = new System.Windows.Forms.Label();
            this.txtLowAmount = new System.Windows.Forms.TextBox();
            this.lblLowAmount = new System.Windows.Forms.Label();
            this.txtOldName = new System.Windows.Forms.TextBox();
            this.lblOldName = new System.Windows.Forms.Label();
            this.nucPriceRate = new System.Windows.Forms.NumericUpDown();
            this.cboPriceLen = new System.Windows.Forms.ComboBox();
            this.lblPriceLen = new System.Windows.Forms.Label();
            this.dtpPriceDate = new System.Windows.Forms.DateTimePicker();
            this.lblPriceDate = new System.Windows.Forms.Label();
            this.lblLimitMoneyUnits = new System.Windows.Forms.Label();
            this.lblLimitMoney = new System.Windows.Forms.Label();
            this.txtLimitMoney = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPriceRate = new System.Windows.Forms.Label();
            this.txtAccountKind = new System.Windows.Forms.TextBox();
            this.lblPriceUnits1 = new System.Windows.Forms.Label();
            this.lblPrice1 = new System.Windows.Forms.Label();
            this.txtPrice1 = new System.Windows.Forms.TextBox();
            this.lblBaseUnits1 = new System.Windows.Forms.Label();
            this.lblOtherUnits2 = new System.Windows.Forms.Label();
            this.txtOther2 = new System.Windows.Forms.TextBox();
            this.lblOther2 = new System.Windows.Forms.Label();
            this.lblOtherUnits1 = new System.Windows.Forms.Label();
            this.txtOther1 = new System.Windows.Forms.TextBox();
            this.lblOther1 = new System.Windows.Forms.Label();
            this.lblAccount = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtBase1 = new System.Windows.Forms.TextBox();
            this.lblBase1 = new System.Windows.Forms.Label();
            this.txtId = new System.Windows.Forms.TextBox();
            this.lblId = new System.Windows.Forms.Label();
            this.pnlOper = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picLog = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.grpPrice2.SuspendLayout();
            this.grpDate.SuspendLayout();
            this.grpEleLevel.SuspendLayout();
            this.grpPrice1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nucPriceRate)).BeginInit();
            this.pnlOper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.prgPress);
            this.panel1.Controls.Add(this.grpPrice2);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.grpDate);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.grpEleLevel);
            this.panel1.Controls.Add(this.grpPrice1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(790, 590);
            this.panel1.TabIndex = 129;
            // 
            // prgPress
            // 
            this.prgPress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.prgPress.Location = new System.Drawing.Point(0, 570);
            this.prgPress.Name = "prgPress";
            this.prgPress.Size = new System.Drawing.Size(788, 18);
            this.prgPress.TabIndex = 134;
            this.prgPress.Visible = false;
            // 
            // grpPrice2
            // 
            this.grpPrice2.BackColor = System.Drawing.Color.Transparent;
            this.grpPrice2.Controls.Add(this.lblPriceUnits6);
            this.grpPrice2.Controls.Add(this.lblPrice6);
            this.grpPrice2.Controls.Add(this.txtPrice6);
            this.grpPrice2.Controls.Add(this.lblTonUnits5);
            this.grpPrice2.Controls.Add(this.txtTon5);
            this.grpPrice2.Controls.Add(this.lblTon5);
            this.grpPrice2.Controls.Add(this.lblBaseUnits6);
            this.grpPrice2.Controls.Add(this.txtBase6);
            this.grpPrice2.Controls.Add(this.lblBase6);
            this.grpPrice2.Controls.Add(this.lblPriceUnits5);
            this.grpPrice2.Controls.Add(this.lblPrice5);
            this.grpPrice2.Controls.Add(this.txtPrice5);
            this.grpPrice2.Controls.Add(this.lblPriceUnits4);
            this.grpPrice2.Controls.Add(this.lblPrice4);
            this.grpPrice2.Controls.Add(this.txtPrice4);
            this.grpPrice2.Controls.Add(this.lblTonUnits4);
            this.grpPrice2.Controls.Add(this.txtTon4);
            this.grpPrice2.Controls.Add(this.lblTon4);
            this.grpPrice2.Controls.Add(this.lblBaseUnits5);
            this.grpPrice2.Controls.Add(this.txtBase5);
            this.grpPrice2.Controls.Add(this.lblBase5);
            this.grpPrice2.Controls.Add(this.lblTonUnits3);
            this.grpPrice2.Controls.Add(this.txtTon3);
            this.grpPrice2.Controls.Add(this.lblTon3);
            this.grpPrice2.Controls.Add(this.lblBaseUnits4);
            this.grpPrice2.Controls.Add(this.txtBase4);
            this.grpPrice2.Controls.Add(this.lblBase4);
            this.grpPrice2.Controls.Add(this.lblPriceUnits3);
            this.grpPrice2.Controls.Add(this.lblPrice3);
            this.grpPrice2.Controls.Add(this.txtPrice3);
            this.grpPrice2.Controls.Add(this.lblPriceUnits2);
            this.grpPrice2.Controls.Add(this.lblPrice2);
            this.grpPrice2.Controls.Add(this.txtPrice2);
            this.grpPrice2.Controls.Add(this.lblTonUnits2);
            this.grpPrice2.Controls.Add(this.txtTon2);
            this.grpPrice2.Controls.Add(this.lblTon2);
            this.grpPrice2.Controls.Add(this.lblBaseUnits3);
            this.grpPrice2.Controls.Add(this.txtBase3);
            this.grpPrice2.Controls.Add(this.lblBase3);
            this.grpPrice2.Controls.Add(this.lblTonUnits1);
            this.grpPrice2.Controls.Add(this.txtTon1);
            this.grpPrice2.Controls.Add(this.lblTon1);
            this.grpPrice2.Controls.Add(this.lblBaseUnits2);
            this.grpPrice2.Controls.Add(this.txtBase2);
            this.grpPrice2.Controls.Add(this.lblBase2);
            this.grpPrice2.Font = new System.Drawing.Font("Arial", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpPrice2.ForeColor = System.Drawing.Color.Black;
            this.grpPrice2.Location = new System.Drawing.Point(13, 241);
            this.grpPrice2.Name = "grpPrice2";
            this.grpPrice2.Size = new System.Drawing.Size(766, 264);
            this.grpPrice2.TabIndex = 130;
            this.grpPrice2.TabStop = false;
            this.grpPrice2.Text = "复费率多段计价";
            // 
            // lblPriceUnits6
            // 
            this.lblPriceUnits6.AutoSize = true;
            this.lblPriceUnits6.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceUnits6.ForeColor = System.Drawing.Color.Black;
            this.lblPriceUnits6.Location = new System.Drawing.Point(638, 234);
            this.lblPriceUnits6.Name = "lblPriceUnits6";
            this.lblPriceUnits6.Size = new System.Drawing.Size(32, 16);
            this.lblPriceUnits6.TabIndex = 146;
            this.lblPriceUnits6.Text = "(元)";
            // 
            // lblPrice6
            // 
            this.lblPrice6.AutoSize = true;
            this.lblPrice6.BackColor = System.Drawing.Color.Transparent;
            this.lblPrice6.ForeColor = System.Drawing.Color.Black;
            this.lblPrice6.Location = new System.Drawing.Point(516, 215);
            this.lblPrice6.Name = "lblPrice6";
            this.lblPrice6.Size = new System.Drawing.Size(76, 16);
            this.lblPrice6.TabIndex = 145;
            this.lblPrice6.Text = "合计价格6:";
            // 
            // txtPrice6
            // 
            this.txtPrice6.BackColor = System.Drawing.Color.White;
            this.txtPrice6.Enabled = false;
            this.txtPrice6.ForeColor = System.Drawing.Color.Black;
            this.txtPrice6.Location = new System.Drawing.Point(519, 232);
            this.txtPrice6.Name = "txtPrice6";
            this.txtPrice6.Size = new System.Drawing.Size(119, 24);
            this.txtPrice6.TabIndex = 144;
            this.txtPrice6.Text = "0";
            this.txtPrice6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTonUnits5
            // 
            this.lblTonUnits5.AutoSize = true;
            this.lblTonUnits5.BackColor = System.Drawing.Color.Transparent;
            this.lblTonUnits5.ForeColor = System.Drawing.Color.Black;
            this.lblTonUnits5.Location = new System.Drawing.Point(141, 234);
            this.lblTonUnits5.Name = "lblTonUnits5";
            this.lblTonUnits5.Size = new System.Drawing.Size(32, 16);
            this.lblTonUnits5.TabIndex = 143;
            this.lblTonUnits5.Text = "(吨)";
            // 
            // txtTon5
            // 
            this.txtTon5.BackColor = System.Drawing.Color.White;
            this.txtTon5.ForeColor = System.Drawing.Color.Black;
            this.txtTon5.Location = new System.Drawing.Point(21, 232);
            this.txtTon5.MaxLength = 8;
            this.txtTon5.Name = "txtTon5";
            this.txtTon5.Size = new System.Drawing.Size(120, 24);
            this.txtTon5.TabIndex = 138;
            this.txtTon5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTon5
            // 
            this.lblTon5.AutoSize = true;
            this.lblTon5.BackColor = System.Drawing.Color.Transparent;
            this.lblTon5.ForeColor = System.Drawing.Color.Black;
            this.lblTon5.Location = new System.Drawing.Point(18, 215);
            this.lblTon5.Name = "lblTon5";
            this.lblTon5.Size = new System.Drawing.Size(76, 16);
            this.lblTon5.TabIndex = 142;
            this.lblTon5.Text = "超出吨限5:";
            // 
            // lblBaseUnits6
            // 
            this.lblBaseUnits6.AutoSize = true;
            this.lblBaseUnits6.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseUnits6.ForeColor = System.Drawing.Color.Black;
            this.lblBaseUnits6.Location = new System.Drawing.Point(385, 235);
            this.lblBaseUnits6.Name = "lblBaseUnits6";
            this.lblBaseUnits6.Size = new System.Drawing.Size(32, 16);
            this.lblBaseUnits6.TabIndex = 141;
            this.lblBaseUnits6.Text = "(元)";
            // 
            // txtBase6
            // 
            this.txtBase6.BackColor = System.Drawing.Color.White;
            this.txtBase6.ForeColor = System.Drawing.Color.Black;
            this.txtBase6.Location = new System.Drawing.Point(265, 232);
            this.txtBase6.MaxLength = 8;
            this.txtBase6.Name = "txtBase6";
            this.txtBase6.Size = new System.Drawing.Size(120, 24);
            this.txtBase6.TabIndex = 139;
            this.txtBase6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBase6
            // 
            this.lblBase6.AutoSize = true;
            this.lblBase6.BackColor = System.Drawing.Color.Transparent;
            this.lblBase6.ForeColor = System.Drawing.Color.Black;
            this.lblBase6.Location = new System.Drawing.Point(264, 215);
            this.lblBase6.Name = "lblBase6";
            this.lblBase6.Size = new System.Drawing.Size(76, 16);
            this.lblBase6.TabIndex = 140;
            this.lblBase6.Text = "基本单价6:";
            // 
            // lblPriceUnits5
            // 
            this.lblPriceUnits5.AutoSize = true;
            this.lblPriceUnits5.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceUnits5.ForeColor = System.Drawing.Color.Black;
            this.lblPriceUnits5.Location = new System.Drawing.Point(639, 190);
            this.lblPriceUnits5.Name = "lblPriceUnits5";
            this.lblPriceUnits5.Size = new System.Drawing.Size(32, 16);
            this.lblPriceUnits5.TabIndex = 137;
            this.lblPriceUnits5.Text = "(元)";
            // 
            // lblPrice5
            // 
            this.lblPrice5.AutoSize = true;
            this.lblPrice5.BackColor = System.Drawing.Color.Transparent;
            this.lblPrice5.ForeColor = System.Drawing.Color.Black;
            this.lblPrice5.Location = new System.Drawing.Point(517, 170);
            this.lblPrice5.Name = "lblPrice5";
            this.lblPrice5.Size = new System.Drawing.Size(76, 16);
            this.lblPrice5.TabIndex = 136;
            this.lblPrice5.Text = "合计价格5:";
            // 
            // txtPrice5
            // 
            this.txtPrice5.BackColor = System.Drawing.Color.White;
            this.txtPrice5.Enabled = false;
            this.txtPrice5.ForeColor = System.Drawing.Color.Black;
            this.txtPrice5.Location = new System.Drawing.Point(520, 186);
            this.txtPrice5.Name = "txtPrice5";
            this.txtPrice5.Size = new System.Drawing.Size(119, 24);
            this.txtPrice5.TabIndex = 135;
            this.txtPrice5.Text = "0";
            this.txtPrice5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPriceUnits4
            // 
            this.lblPriceUnits4.AutoSize = true;
            this.lblPriceUnits4.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceUnits4.ForeColor = System.Drawing.Color.Black;
            this.lblPriceUnits4.Location = new System.Drawing.Point(639, 143);
            this.lblPriceUnits4.Name = "lblPriceUnits4";
            this.lblPriceUnits4.Size = new System.Drawing.Size(32, 16);
            this.lblPriceUnits4.TabIndex = 134;
            this.lblPriceUnits4.Text = "(元)";
            // 
            // lblPrice4
            // 
            this.lblPrice4.AutoSize = true;
            this.lblPrice4.BackColor = System.Drawing.Color.Transparent;
            this.lblPrice4.ForeColor = System.Drawing.Color.Black;
            this.lblPrice4.Location = new System.Drawing.Point(517, 126);
            this.lblPrice4.Name = "lblPrice4";
            this.lblPrice4.Size = new System.Drawing.Size(76, 16);
            this.lblPrice4.TabIndex = 133;
            this.lblPrice4.Text = "合计价格4:";
            // 
            // txtPrice4
            // 
            this.txtPrice4.BackColor = System.Drawing.Color.White;
            this.txtPrice4.Enabled = false;
            this.txtPrice4.ForeColor = System.Drawing.Color.Black;
            this.txtPrice4.Location = new System.Drawing.Point(520, 142);
            this.txtPrice4.Name = "txtPrice4";
            this.txtPrice4.Size = new System.Drawing.Size(118, 24);
            this.txtPrice4.TabIndex = 132;
            this.txtPrice4.Text = "0";
            this.txtPrice4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTonUnits4
            // 
            this.lblTonUnits4.AutoSize = true;
            this.lblTonUnits4.BackColor = System.Drawing.Color.Transparent;
            this.lblTonUnits4.ForeColor = System.Drawing.Color.Black;
            this.lblTonUnits4.Location = new System.Drawing.Point(141, 189);
            this.lblTonUnits4.Name = "lblTonUnits4";
            this.lblTonUnits4.Size = new System.Drawing.Size(32, 16);
            this.lblTonUnits4.TabIndex = 131;
            this.lblTonUnits4.Text = "(吨)";
            // 
            // txtTon4
            // 
            this.txtTon4.BackColor = System.Drawing.Color.White;
            this.txtTon4.ForeColor = System.Drawing.Color.Black;
            this.txtTon4.Location = new System.Drawing.Point(21, 187);
            this.txtTon4.MaxLength = 8;
            this.txtTon4.Name = "txtTon4";
            this.txtTon4.Size = new System.Drawing.Size(120, 24);
            this.txtTon4.TabIndex = 122;
            this.txtTon4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTon4
            // 
            this.lblTon4.AutoSize = true;
            this.lblTon4.BackColor = System.Drawing.Color.Transparent;
            this.lblTon4.ForeColor = System.Drawing.Color.Black;
            this.lblTon4.Location = new System.Drawing.Point(18, 171);
            this.lblTon4.Name = "lblTon4";
            this.lblTon4.Size = new System.Drawing.Size(76, 16);
            this.lblTon4.TabIndex = 130;
            this.lblTon4.Text = "超出吨限4:";
            // 
            // lblBaseUnits5
            // 
            this.lblBaseUnits5.AutoSize = true;
            this.lblBaseUnits5.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseUnits5.ForeColor = System.Drawing.Color.Black;
            this.lblBaseUnits5.Location = new System.Drawing.Point(385, 190);
            this.lblBaseUnits5.Name = "lblBaseUnits5";
            this.lblBaseUnits5.Size = new System.Drawing.Size(32, 16);
            this.lblBaseUnits5.TabIndex = 129;
            this.lblBaseUnits5.Text = "(元)";
            // 
            // txtBase5
            // 
            this.txtBase5.BackColor = System.Drawing.Color.White;
            this.txtBase5.ForeColor = System.Drawing.Color.Black;
            this.txtBase5.Location = new System.Drawing.Point(265, 186);
            this.txtBase5.MaxLength = 8;
            this.txtBase5.Name = "txtBase5";
            this.txtBase5.Size = new System.Drawing.Size(120, 24);
            this.txtBase5.TabIndex = 123;
            this.txtBase5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBase5
            // 
            this.lblBase5.AutoSize = true;
            this.lblBase5.BackColor = System.Drawing.Color.Transparent;
            this.lblBase5.ForeColor = System.Drawing.Color.Black;
            this.lblBase5.Location = new System.Drawing.Point(264, 171);
            this.lblBase5.Name = "lblBase5";
            this.lblBase5.Size = new System.Drawing.Size(76, 16);
            this.lblBase5.TabIndex = 128;
            this.lblBase5.Text = "基本单价5:";
            // 
            // lblTonUnits3
            // 
            this.lblTonUnits3.AutoSize = true;
            this.lblTonUnits3.BackColor = System.Drawing.Color.Transparent;
            this.lblTonUnits3.ForeColor = System.Drawing.Color.Black;
            this.lblTonUnits3.Location = new System.Drawing.Point(141, 142);
            this.lblTonUnits3.Name = "lblTonUnits3";
            this.lblTonUnits3.Size = new System.Drawing.Size(32, 16);
            this.lblTonUnits3.TabIndex = 127;
            this.lblTonUnits3.Text = "(吨)";
            // 
            // txtTon3
            // 
            this.txtTon3.BackColor = System.Drawing.Color.White;
            this.txtTon3.ForeColor = System.Drawing.Color.Black;
            this.txtTon3.Location = new System.Drawing.Point(18, 140);
            this.txtTon3.MaxLength = 8;
            this.txtTon3.Name = "txtTon3";
            this.txtTon3.Size = new System.Drawing.Size(120, 24);
            this.txtTon3.TabIndex = 120;
            this.txtTon3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTon3
            // 
            this.lblTon3.AutoSize = true;
            this.lblTon3.BackColor = System.Drawing.Color.Transparent;
            this.lblTon3.ForeColor = System.Drawing.Color.Black;
            this.lblTon3.Location = new System.Drawing.Point(15, 125);
            this.lblTon3.Name = "lblTon3";
            this.lblTon3.Size = new System.Drawing.Size(76, 16);
            this.lblTon3.TabIndex = 126;
            this.lblTon3.Text = "超出吨限3:";
            // 
            // lblBaseUnits4
            // 
            this.lblBaseUnits4.AutoSize = true;
            this.lblBaseUnits4.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseUnits4.ForeColor = System.Drawing.Color.Black;
            this.lblBaseUnits4.Location = new System.Drawing.Point(385, 142);
            this.lblBaseUnits4.Name = "lblBaseUnits4";
            this.lblBaseUnits4.Size = new System.Drawing.Size(32, 16);
            this.lblBaseUnits4.TabIndex = 125;
            this.lblBaseUnits4.Text = "(元)";
            // 
            // txtBase4
            // 
            this.txtBase4.BackColor = System.Drawing.Color.White;
            this.txtBase4.ForeColor = System.Drawing.Color.Black;
            this.txtBase4.Location = new System.Drawing.Point(263, 140);
            this.txtBase4.MaxLength = 8;
            this.txtBase4.Name = "txtBase4";
            this.txtBase4.Size = new System.Drawing.Size(120, 24);
            this.txtBase4.TabIndex = 121;
            this.txtBase4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBase4
            // 
            this.lblBase4.AutoSize = true;
            this.lblBase4.BackColor = System.Drawing.Color.Transparent;
            this.lblBase4.ForeColor = System.Drawing.Color.Black;
            this.lblBase4.Location = new System.Drawing.Point(264, 125);
            this.lblBase4.Name = "lblBase4";
            this.lblBase4.Size = new System.Drawing.Size(76, 16);
            this.lblBase4.TabIndex = 124;
            this.lblBase4.Text = "基本单价4:";
            // 
            // lblPriceUnits3
            // 
            this.lblPriceUnits3.AutoSize = true;
            this.lblPriceUnits3.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceUnits3.ForeColor = System.Drawing.Color.Black;
            this.lblPriceUnits3.Location = new System.Drawing.Point(639, 88);
            this.lblPriceUnits3.Name = "lblPriceUnits3";
            this.lblPriceUnits3.Size = new System.Drawing.Size(32, 16);
            this.lblPriceUnits3.TabIndex = 119;
            this.lblPriceUnits3.Text = "(元)";
            // 
            // lblPrice3
            // 
            this.lblPrice3.AutoSize = true;
            this.lblPrice3.BackColor = System.Drawing.Color.Transparent;
            this.lblPrice3.ForeColor = System.Drawing.Color.Black;
            this.lblPrice3.Location = new System.Drawing.Point(516, 68);
            this.lblPrice3.Name = "lblPrice3";
            this.lblPrice3.Size = new System.Drawing.Size(76, 16);
            this.lblPrice3.TabIndex = 118;
            this.lblPrice3.Text = "合计价格3:";
            // 
            // txtPrice3
            // 
            this.txtPrice3.BackColor = System.Drawing.Color.White;
            this.txtPrice3.Enabled = false;
            this.txtPrice3.ForeColor = System.Drawing.Color.Black;
            this.txtPrice3.Location = new System.Drawing.Point(520, 85);
            this.txtPrice3.Name = "txtPrice3";
            this.txtPrice3.Size = new System.Drawing.Size(118, 24);
            this.txtPrice3.TabIndex = 117;
            this.txtPrice3.Text = "0";
            this.txtPrice3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPriceUnits2
            // 
            this.lblPriceUnits2.AutoSize = true;
            this.lblPriceUnits2.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceUnits2.ForeColor = System.Drawing.Color.Black;
            this.lblPriceUnits2.Location = new System.Drawing.Point(639, 41);
            this.lblPriceUnits2.Name = "lblPriceUnits2";
            this.lblPriceUnits2.Size = new System.Drawing.Size(32, 16);
            this.lblPriceUnits2.TabIndex = 116;
            this.lblPriceUnits2.Text = "(元)";
            // 
            // lblPrice2
            // 
            this.lblPrice2.AutoSize = true;
            this.lblPrice2.BackColor = System.Drawing.Color.Transparent;
            this.lblPrice2.ForeColor = System.Drawing.Color.Black;
            this.lblPrice2.Location = new System.Drawing.Point(516, 20);
            this.lblPrice2.Name = "lblPrice2";
            this.lblPrice2.Size = new System.Drawing.Size(76, 16);
            this.lblPrice2.TabIndex = 115;
            this.lblPrice2.Text = "合计价格2:";
            // 
            // txtPrice2
            // 
            this.txtPrice2.BackColor = System.Drawing.Color.White;
            this.txtPrice2.Enabled = false;
            this.txtPrice2.ForeColor = System.Drawing.Color.Black;
            this.txtPrice2.Location = new System.Drawing.Point(520, 38);
            this.txtPrice2.Name = "txtPrice2";
            this.txtPrice2.Size = new System.Drawing.Size(118, 24);
            this.txtPrice2.TabIndex = 114;
            this.txtPrice2.Text = "0";
            this.txtPrice2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTonUnits2
            // 
            this.lblTonUnits2.AutoSize = true;
            this.lblTonUnits2.BackColor = System.Drawing.Color.Transparent;
            this.lblTonUnits2.ForeColor = System.Drawing.Color.Black;
            this.lblTonUnits2.Location = new System.Drawing.Point(141, 87);
            this.lblTonUnits2.Name = "lblTonUnits2";
            this.lblTonUnits2.Size = new System.Drawing.Size(32, 16);
            this.lblTonUnits2.TabIndex = 113;
            this.lblTonUnits2.Text = "(吨)";
            // 
            // txtTon2
            // 
            this.txtTon2.BackColor = System.Drawing.Color.White;
            this.txtTon2.ForeColor = System.Drawing.Color.Black;
            this.txtTon2.Location = new System.Drawing.Point(18, 82);
            this.txtTon2.MaxLength = 8;
            this.txtTon2.Name = "txtTon2";
            this.txtTon2.Size = new System.Drawing.Size(120, 24);
            this.txtTon2.TabIndex = 7;
            this.txtTon2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTon2
            // 
            this.lblTon2.AutoSize = true;
            this.lblTon2.BackColor = System.Drawing.Color.Transparent;
            this.lblTon2.ForeColor = System.Drawing.Color.Black;
            this.lblTon2.Location = new System.Drawing.Point(18, 67);
            this.lblTon2.Name = "lblTon2";
            this.lblTon2.Size = new System.Drawing.Size(76, 16);
            this.lblTon2.TabIndex = 112;
            this.lblTon2.Text = "超出吨限2:";
            // 
            // lblBaseUnits3
            // 
            this.lblBaseUnits3.AutoSize = true;
            this.lblBaseUnits3.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseUnits3.ForeColor = System.Drawing.Color.Black;
            this.lblBaseUnits3.Location = new System.Drawing.Point(385, 84);
            this.lblBaseUnits3.Name = "lblBaseUnits3";
            this.lblBaseUnits3.Size = new System.Drawing.Size(32, 16);
            this.lblBaseUnits3.TabIndex = 110;
            this.lblBaseUnits3.Text = "(元)";
            // 
            // txtBase3
            // 
            this.txtBase3.BackColor = System.Drawing.Color.White;
            this.txtBase3.ForeColor = System.Drawing.Color.Black;
            this.txtBase3.Location = new System.Drawing.Point(265, 84);
            this.txtBase3.MaxLength = 8;
            this.txtBase3.Name = "txtBase3";
            this.txtBase3.Size = new System.Drawing.Size(120, 24);
            this.txtBase3.TabIndex = 8;
            this.txtBase3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBase3
            // 
            this.lblBase3.AutoSize = true;
            this.lblBase3.BackColor = System.Drawing.Color.Transparent;
            this.lblBase3.ForeColor = System.Drawing.Color.Black;
            this.lblBase3.Location = new System.Drawing.Point(264, 68);
            this.lblBase3.Name = "lblBase3";
            this.lblBase3.Size = new System.Drawing.Size(76, 16);
            this.lblBase3.TabIndex = 109;
            this.lblBase3.Text = "基本单价3:";
            // 
            // lblTonUnits1
            // 
            this.lblTonUnits1.AutoSize = true;
            this.lblTonUnits1.BackColor = System.Drawing.Color.Transparent;
            this.lblTonUnits1.ForeColor = System.Drawing.Color.Black;
            this.lblTonUnits1.Location = new System.Drawing.Point(141, 40);
            this.lblTonUnits1.Name = "lblTonUnits1";
            this.lblTonUnits1.Size = new System.Drawing.Size(32, 16);
            this.lblTonUnits1.TabIndex = 107;
            this.lblTonUnits1.Text = "(吨)";
            // 
            // txtTon1
            // 
            this.txtTon1.BackColor = System.Drawing.Color.White;
            this.txtTon1.ForeColor = System.Drawing.Color.Black;
            this.txtTon1.Location = new System.Drawing.Point(18, 38);
            this.txtTon1.MaxLength = 8;
            this.txtTon1.Name = "txtTon1";
            this.txtTon1.Size = new System.Drawing.Size(120, 24);
            this.txtTon1.TabIndex = 5;
            this.txtTon1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTon1
            // 
            this.lblTon1.AutoSize = true;
            this.lblTon1.BackColor = System.Drawing.Color.Transparent;
            this.lblTon1.ForeColor = System.Drawing.Color.Black;
            this.lblTon1.Location = new System.Drawing.Point(14, 20);
            this.lblTon1.Name = "lblTon1";
            this.lblTon1.Size = new System.Drawing.Size(76, 16);
            this.lblTon1.TabIndex = 106;
            this.lblTon1.Text = "超出吨限1:";
            // 
            // lblBaseUnits2
            // 
            this.lblBaseUnits2.AutoSize = true;
            this.lblBaseUnits2.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseUnits2.ForeColor = System.Drawing.Color.Black;
            this.lblBaseUnits2.Location = new System.Drawing.Point(385, 40);
            this.lblBaseUnits2.Name = "lblBaseUnits2";
            this.lblBaseUnits2.Size = new System.Drawing.Size(32, 16);
            this.lblBaseUnits2.TabIndex = 104;
            this.lblBaseUnits2.Text = "(元)";
            // 
            // txtBase2
            // 
            this.txtBase2.BackColor = System.Drawing.Color.White;
            this.txtBase2.ForeColor = System.Drawing.Color.Black;
            this.txtBase2.Location = new System.Drawing.Point(264, 37);
            this.txtBase2.MaxLength = 8;
            this.txtBase2.Name = "txtBase2";
            this.txtBase2.Size = new System.Drawing.Size(120, 24);
            this.txtBase2.TabIndex = 6;
            this.txtBase2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBase2
            // 
            this.lblBase2.AutoSize = true;
            this.lblBase2.BackColor = System.Drawing.Color.Transparent;
            this.lblBase2.ForeColor = System.Drawing.Color.Black;
            this.lblBase2.Location = new System.Drawing.Point(262, 19);
            this.lblBase2.Name = "lblBase2";
            this.lblBase2.Size = new System.Drawing.Size(76, 16);
            this.lblBase2.TabIndex = 103;
            this.lblBase2.Text = "基本单价2:";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.White;
            this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.Color.Black;
            this.btnOk.Location = new System.Drawing.Point(152, 511);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(125, 50);
            this.btnOk.TabIndex = 128;
            this.btnOk.Text = "确定";
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = false;
            // 
            // grpDate
            // 
            this.grpDate.BackColor = System.Drawing.Color.Transparent;
            this.grpDate.Controls.Add(this.txtOpenRate);
            this.grpDate.Controls.Add(this.lblOpenNo);
            this.grpDate.Controls.Add(this.dtClose);
            this.grpDate.Controls.Add(this.lblClose);
            this.grpDate.Controls.Add(this.rdoYes);
            this.grpDate.Controls.Add(this.rdoNo);
            this.grpDate.Controls.Add(this.dtpEnd);
            this.grpDate.Controls.Add(this.lblEnd);
            this.grpDate.Controls.Add(this.dtpOpen);
            this.grpDate.Controls.Add(this.lblOpen);
            this.grpDate.Controls.Add(this.dtpBegin);
            this.grpDate.Controls.Add(this.lblBegin);
            this.grpDate.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDate.ForeColor = System.Drawing.Color.Black;
            this.grpDate.Location = new System.Drawing.Point(13, 248);
            this.grpDate.Name = "grpDate";
            this.grpDate.Size = new System.Drawing.Size(760, 125);
            this.grpDate.TabIndex = 132;
            this.grpDate.TabStop = false;
            this.grpDate.Text = "时间信息";
            this.grpDate.Visible = false;
            // 
            // txtOpenRate
            // 
            this.txtOpenRate.BackColor = System.Drawing.Color.White;
            this.txtOpenRate.ForeColor = System.Drawing.Color.Black;
            this.txtOpenRate.Location = new System.Drawing.Point(299, 38);
            this.txtOpenRate.MaxLength = 8;
            this.txtOpenRate.Name = "txtOpenRate";
            this.txtOpenRate.Size = new System.Drawing.Size(136, 24);
            this.txtOpenRate.TabIndex = 12;
            this.txtOpenRate.Text = "100";
            this.txtOpenRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtOpenRate.Visible = false;
            // 
            // lblOpenNo
            // 
            this.lblOpenNo.AutoSize = true;
            this.lblOpenNo.Location = new System.Drawing.Point(297, 20);
            this.lblOpenNo.Name = "lblOpenNo";
            this.lblOpenNo.Size = new System.Drawing.Size(78, 17);
            this.lblOpenNo.TabIndex = 10;
            this.lblOpenNo.Text = "阀门开启度";
            this.lblOpenNo.Visible = false;
            // 
            // dtClose
            // 
            this.dtClose.Location = new System.Drawing.Point(484, 85);
            this.dtClose.Name = "dtClose";
            this.dtClose.Size = new System.Drawing.Size(200, 24);
            this.dtClose.TabIndex = 9;
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Location = new System.Drawing.Point(479, 68);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(92, 17);
            this.lblClose.TabIndex = 8;
            this.lblClose.Text = "试用关阀日期";
            // 
            // rdoYes
            // 
            this.rdoYes.AutoSize = true;
            this.rdoYes.Location = new System.Drawing.Point(300, 85);
            this.rdoYes.Name = "rdoYes";
            this.rdoYes.Size = new System.Drawing.Size(82, 21);
            this.rdoYes.TabIndex = 7;
            this.rdoYes.Text = "关阀计费";
            this.rdoYes.UseVisualStyleBackColor = true;
            // 
            // rdoNo
            // 
            this.rdoNo.AutoSize = true;
            this.rdoNo.Checked = true;
            this.rdoNo.Location = new System.Drawing.Point(300, 40);
            this.rdoNo.Name = "rdoNo";
            this.rdoNo.Size = new System.Drawing.Size(96, 21);
            this.rdoNo.TabIndex = 6;
            this.rdoNo.TabStop = true;
            this.rdoNo.Text = "关阀不计费";
            this.rdoNo.UseVisualStyleBackColor = true;
            // 
            // dtpEnd
            // 
            this.dtpEnd.Location = new System.Drawing.Point(46, 83);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(200, 24);
            this.dtpEnd.TabIndex = 5;
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(42, 68);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(64, 17);
            this.lblEnd.TabIndex = 4;
            this.lblEnd.Text = "结束日期";
            // 
            // dtpOpen
            // 
            this.dtpOpen.Location = new System.Drawing.Point(482, 37);
            this.dtpOpen.Name = "dtpOpen";
            this.dtpOpen.Size = new System.Drawing.Size(200, 24);
            this.dtpOpen.TabIndex = 3;
            // 
            // lblOpen
            // 
            this.lblOpen.AutoSize = true;
            this.lblOpen.Location = new System.Drawing.Point(479, 20);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(64, 17);
            this.lblOpen.TabIndex = 2;
            this.lblOpen.Text = "开阀日期";
            // 
            // dtpBegin
            // 
            this.dtpBegin.Location = new System.Drawing.Point(44, 37);
            this.dtpBegin.Name = "dtpBegin";
            this.dtpBegin.Size = new System.Drawing.Size(201, 24);
            this.dtpBegin.TabIndex = 1;
            // 
            // lblBegin
            // 
            this.lblBegin.AutoSize = true;
            this.lblBegin.Location = new System.Drawing.Point(43, 20);
            this.lblBegin.Name = "lblBegin";
            this.lblBegin.Size = new System.Drawing.Size(64, 17);
            this.lblBegin.TabIndex = 0;
            this.lblBegin.Text = "开始日期";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(490, 512);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 50);
            this.btnCancel.TabIndex = 129;
            this.btnCancel.Text = "取消";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // grpEleLevel
            // 
            this.grpEleLevel.BackColor = System.Drawing.Color.Transparent;
            this.grpEleLevel.Controls.Add(this.lblEleRate);
            this.grpEleLevel.Controls.Add(this.txtEleRate);
            this.grpEleLevel.Controls.Add(this.cboEleLevel);
            this.grpEleLevel.Controls.Add(this.lblEleLevel);
            this.grpEleLevel.Font = new System.Drawing.Font("Arial", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpEleLevel.ForeColor = System.Drawing.Color.Black;
            this.grpEleLevel.Location = new System.Drawing.Point(13, 248);
            this.grpEleLevel.Name = "grpEleLevel";
            this.grpEleLevel.Size = new System.Drawing.Size(766, 114);
            this.grpEleLevel.TabIndex = 133;
            this.grpEleLevel.TabStop = false;
            this.grpEleLevel.Text = "电表参数";
            this.grpEleLevel.Visible = false;
            // 
            // lblEleRate
            // 
            this.lblEleRate.AutoSize = true;
            this.lblEleRate.BackColor = System.Drawing.Color.Transparent;
            this.lblEleRate.ForeColor = System.Drawing.Color.Black;
            this.lblEleRate.Location = new System.Drawing.Point(44, 45);
            this.lblEleRate.Name = "lblEleRate";
            this.lblEleRate.Size = new System.Drawing.Size(50, 16);
            this.lblEleRate.TabIndex = 121;
            this.lblEleRate.Text = "电倍率";
            // 
            // txtEleRate
            // 
            this.txtEleRate.BackColor = System.Drawing.Color.White;
            this.txtEleRate.ForeColor = System.Drawing.Color.Black;
            this.txtEleRate.Location = new System.Drawing.Point(47, 61);
            this.txtEleRate.MaxLength = 8;
            this.txtEleRate.Name = "txtEleRate";
            this.txtEleRate.Size = new System.Drawing.Size(146, 24);
            this.txtEleRate.TabIndex = 4;
            this.txtEleRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cboEleLevel
            // 
            this.cboEleLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEleLevel.FormattingEnabled = true;
            this.cboEleLevel.Items.AddRange(new object[] {
            "5A",
            "10A",
            "15A",
            "20A",
            "25A",
            "30A",
            "35A",
            "40A",
            "50A",
            "60A"});
            this.cboEleLevel.Location = new System.Drawing.Point(300, 61);
            this.cboEleLevel.Name = "cboEleLevel";
            this.cboEleLevel.Size = new System.Drawing.Size(146, 24);
            this.cboEleLevel.TabIndex = 1;
            // 
            // lblEleLevel
            // 
            this.lblEleLevel.AutoSize = true;
            this.lblEleLevel.Location = new System.Drawing.Point(297, 45);
            this.lblEleLevel.Name = "lblEleLevel";
            this.lblEleLevel.Size = new System.Drawing.Size(120, 16);
            this.lblEleLevel.TabIndex = 0;
            this.lblEleLevel.Text = "用电最大负荷限制";
            // 
            // grpPrice1
            // 
            this.grpPrice1.BackColor = System.Drawing.Color.Transparent;
            this.grpPrice1.Controls.Add(this.txtLowMoney);
            this.grpPrice1.Controls.Add(this.lblLowMoney);
            this.grpPrice1.Controls.Add(this.txtLowAmount);
            this.grpPrice1.Controls.Add(this.lblLowAmount);
            this.grpPrice1.Controls.Add(this.txtOldName);
            this.grpPrice1.Controls.Add(this.lblOldName);
            this.grpPrice1.Controls.Add(this.nucPriceRate);
            this.grpPrice1.Controls.Add(this.cboPriceLen);
            this.grpPrice1.Controls.Add(this.lblPriceLen);
            this.grpPrice1.Controls.Add(this.dtpPriceDate);
            this.grpPrice1.Controls.Add(this.lblPriceDate);
            this.grpPrice1.Controls.Add(this.lblLimitMoneyUnits);
            this.grpPrice1.Controls.Add(this.lblLimitMoney);
            this.grpPrice1.Controls.Add(this.txtLimitMoney);
            this.grpPrice1.Controls.Add(this.lblInfo);
            this.grpPrice1.Controls.Add(this.lblPriceRate);
            this.grpPrice1.Controls.Add(this.txtAccountKind);
            this.grpPrice1.Controls.Add(this.lblPriceUnits1);
            this.grpPrice1.Controls.Add(this.lblPrice1);
            this.grpPrice1.Controls.Add(this.txtPrice1);
            this.grpPrice1.Controls.Add(this.lblBaseUnits1);
            this.grpPrice1.Controls.Add(this.lblOtherUnits2);
            this.grpPrice1.Controls.Add(this.txtOther2);
            this.grpPrice1.Controls.Add(this.lblOther2);
            this.grpPrice1.Controls.Add(this.lblOtherUnits1);
            this.grpPrice1.Controls.Add(this.txtOther1);
            this.grpPrice1.Controls.Add(this.lblOther1);
            this.grpPrice1.Controls.Add(this.lblAccount);
            this.grpPrice1.Controls.Add(this.txtName);
            this.grpPrice1.Controls.Add(this.lblName);
            this.grpPrice1.Controls.Add(this.txtBase1);
            this.grpPrice1.Controls.Add(this.lblBase1);
            this.grpPrice1.Controls.Add(this.txtId);
            this.grpPrice1.Controls.Add(this.lblId);
            this.grpPrice1.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpPrice1.ForeColor = System.Drawing.Color.Black;
            this.grpPrice1.Location = new System.Drawing.Point(13, 5);
            this.grpPrice1.Name = "grpPrice1";
            this.grpPrice1.Size = new System.Drawing.Size(766, 226);
            this.grpPrice1.TabIndex = 131;
            this.grpPrice1.TabStop = false;
            this.grpPrice1.Text = "价格信息";
            // 
            // txtLowMoney
            // 
            this.txtLowMoney.BackColor = System.Drawing.Color.White;
            this.txtLowMoney.ForeColor = System.Drawing.Color.Black;
            this.txtLowMoney.Location = new System.Drawing.Point(598, 191);
            this.txtLowMoney.MaxLength = 8;
            this.txtLowMoney.Name = "txtLowMoney";
            this.txtLowMoney.Size = new System.Drawing.Size(74, 24);
            this.txtLowMoney.TabIndex = 152;
            this.txtLowMoney.Text = "0";
            this.txtLowMoney.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtLowMoney.Visible = false;
            // 
            // lblLowMoney
            // 
            this.lblLowMoney.AutoSize = true;
            this.lblLowMoney.BackColor = System.Drawing.Color.Transparent;
            this.lblLowMoney.ForeColor = System.Drawing.Color.Black;
            this.lblLowMoney.Location = new System.Drawing.Point(592, 174);
            this.lblLowMoney.Name = "lblLowMoney";
            this.lblLowMoney.Size = new System.Drawing.Size(64, 17);
            this.lblLowMoney.TabIndex = 153;
            this.lblLowMoney.Text = "保底金额";
            this.lblLowMoney.Visible = false;
            // 
            // txtLowAmount
            // 
            this.txtLowAmount.BackColor = System.Drawing.Color.White;
            this.txtLowAmount.ForeColor = System.Drawing.Color.Black;
            this.txtLowAmount.Location = new System.Drawing.Point(518, 191);
            this.txtLowAmount.MaxLength = 8;
            this.txtLowAmount.Name = "txtLowAmount";
            this.txtLowAmount.Size = new System.Drawing.Size(74, 24);
            this.txtLowAmount.TabIndex = 150;
            this.txtLowAmount.Text = "0";
            this.txtLowAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtLowAmount.Visible = false;
            // 
            // lblLowAmount
            // 
            this.lblLowAmount.AutoSize = true;
            this.lblLowAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblLowAmount.ForeColor = System.Drawing.Color.Black;
            this.lblLowAmount.Location = new System.Drawing.Point(512, 174);
            this.lblLowAmount.Name = "lblLowAmount";
            this.lblLowAmount.Size = new System.Drawing.Size(50, 17);
            this.lblLowAmount.TabIndex = 151;
            this.lblLowAmount.Text = "保底量";
            this.lblLowAmount.Visible = false;
            // 
            // txtOldName
            // 
            this.txtOldName.BackColor = System.Drawing.Color.White;
            this.txtOldName.Enabled = false;
            this.txtOldName.ForeColor = System.Drawing.Color.Black;
            this.txtOldName.Location = new System.Drawing.Point(518, 50);
            this.txtOldName.MaxLength = 20;
            this.txtOldName.Name = "txtOldName";
            this.txtOldName.Size = new System.Drawing.Size(154, 24);
            this.txtOldName.TabIndex = 148;
            this.txtOldName.Visible = false;
            // 
            // lblOldName
            // 
            this.lblOldName.AutoSize = true;
            this.lblOldName.BackColor = System.Drawing.Color.Transparent;
            this.lblOldName.ForeColor = System.Drawing.Color.Black;
            this.lblOldName.Location = new System.Drawing.Point(515, 33);
            this.lblOldName.Name = "lblOldName";
            this.lblOldName.Size = new System.Drawing.Size(69, 17);
            this.lblOldName.TabIndex = 149;
            this.lblOldName.Text = "价格名称:";
            this.lblOldName.Visible = false;
            // 
            // nucPriceRate
            // 
            this.nucPriceRate.BackColor = System.Drawing.Color.White;
            this.nucPriceRate.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nucPriceRate.Location = new System.Drawing.Point(15, 196);
            this.nucPriceRate.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nucPriceRate.Name = "nucPriceRate";
            this.nucPriceRate.ReadOnly = true;
            this.nucPriceRate.Size = new System.Drawing.Size(138, 24);
            this.nucPriceRate.TabIndex = 147;
            this.nucPriceRate.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // cboPriceLen
            // 
            this.cboPriceLen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPriceLen.FormattingEnabled = true;
            this.cboPriceLen.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6"});
            this.cboPriceLen.Location = new System.Drawing.Point(518, 99);
            this.cboPriceLen.Name = "cboPriceLen";
            this.cboPriceLen.Size = new System.Drawing.Size(154, 25);
            this.cboPriceLen.TabIndex = 146;
            this.cboPriceLen.Visible = false;
            // 
            // lblPriceLen
            // 
            this.lblPriceLen.AutoSize = true;
            this.lblPriceLen.Location = new System.Drawing.Point(515, 81);
            this.lblPriceLen.Name = "lblPriceLen";
            this.lblPriceLen.Size = new System.Drawing.Size(50, 17);
            this.lblPriceLen.TabIndex = 145;
            this.lblPriceLen.Text = "阶梯数";
            this.lblPriceLen.Visible = false;
            // 
            // dtpPriceDate
            // 
            this.dtpPriceDate.Location = new System.Drawing.Point(266, 101);
            this.dtpPriceDate.Name = "dtpPriceDate";
            this.dtpPriceDate.Size = new System.Drawing.Size(140, 24);
            this.dtpPriceDate.TabIndex = 144;
            this.dtpPriceDate.Visible = false;
            // 
            // lblPriceDate
            // 
            this.lblPriceDate.AutoSize = true;
            this.lblPriceDate.Location = new System.Drawing.Point(263, 82);
            this.lblPriceDate.Name = "lblPriceDate";
            this.lblPriceDate.Size = new System.Drawing.Size(92, 17);
            this.lblPriceDate.TabIndex = 143;
            this.lblPriceDate.Text = "价格生效日期";
            this.lblPriceDate.Visible = false;
            // 
            // lblLimitMoneyUnits
            // 
            this.lblLimitMoneyUnits.AutoSize = true;
            this.lblLimitMoneyUnits.BackColor = System.Drawing.Color.Transparent;
            this.lblLimitMoneyUnits.ForeColor = System.Drawing.Color.Black;
            this.lblLimitMoneyUnits.Location = new System.Drawing.Point(409, 102);
            this.lblLimitMoneyUnits.Name = "lblLimitMoneyUnits";
            this.lblLimitMoneyUnits.Size = new System.Drawing.Size(32, 17);
            this.lblLimitMoneyUnits.TabIndex = 142;
            this.lblLimitMoneyUnits.Text = "(元)";
            // 
            // lblLimitMoney
            // 
            this.lblLimitMoney.AutoSize = true;
            this.lblLimitMoney.BackColor = System.Drawing.Color.Transparent;
            this.lblLimitMoney.ForeColor = System.Drawing.Color.Black;
            this.lblLimitMoney.Location = new System.Drawing.Point(263, 80);
            this.lblLimitMoney.Name = "lblLimitMoney";
            this.lblLimitMoney.Size = new System.Drawing.Size(97, 17);
            this.lblLimitMoney.TabIndex = 141;
            this.lblLimitMoney.Text = "单次充值限额:";
            // 
            // txtLimitMoney
            // 
            this.txtLimitMoney.BackColor = System.Drawing.Color.White;
            this.txtLimitMoney.ForeColor = System.Drawing.Color.Black;
            this.txtLimitMoney.Location = new System.Drawing.Point(266, 100);
            this.txtLimitMoney.MaxLength = 8;
            this.txtLimitMoney.Name = "txtLimitMoney";
            this.txtLimitMoney.Size = new System.Drawing.Size(140, 24);
            this.txtLimitMoney.TabIndex = 140;
            this.txtLimitMoney.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.ForeColor = System.Drawing.Color.Red;
            this.lblInfo.Location = new System.Drawing.Point(221, 13);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(266, 17);
            this.lblInfo.TabIndex = 135;
            this.lblInfo.Text = "合计价格=基本单价+排污费+其他费用";
            // 
            // lblPriceRate
            // 
            this.lblPriceRate.AutoSize = true;
            this.lblPriceRate.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceRate.ForeColor = System.Drawing.Color.Black;
            this.lblPriceRate.Location = new System.Drawing.Point(12, 179);
            this.lblPriceRate.Name = "lblPriceRate";
            this.lblPriceRate.Size = new System.Drawing.Size(106, 17);
            this.lblPriceRate.TabIndex = 133;
            this.lblPriceRate.Text = "基本单价系数%";
            // 
            // txtAccountKind
            // 
            this.txtAccountKind.BackColor = System.Drawing.Color.White;
            this.txtAccountKind.Enabled = false;
            this.txtAccountKind.ForeColor = System.Drawing.Color.Black;
            this.txtAccountKind.Location = new System.Drawing.Point(265, 50);
            this.txtAccountKind.Name = "txtAccountKind";
            this.txtAccountKind.Size = new System.Drawing.Size(141, 24);
            this.txtAccountKind.TabIndex = 132;
            // 
            // lblPriceUnits1
            // 
            this.lblPriceUnits1.AutoSize = true;
            this.lblPriceUnits1.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceUnits1.ForeColor = System.Drawing.Color.Black;
            this.lblPriceUnits1.Location = new System.Drawing.Point(409, 198);
            this.lblPriceUnits1.Name = "lblPriceUnits1";
            this.lblPriceUnits1.Size = new System.Drawing.Size(32, 17);
            this.lblPriceUnits1.TabIndex = 131;
            this.lblPriceUnits1.Text = "(元)";
            // 
            // lblPrice1
            // 
            this.lblPrice1.AutoSize = true;
            this.lblPrice1.BackColor = System.Drawing.Color.Transparent;
            this.lblPrice1.ForeColor = System.Drawing.Color.Black;
            this.lblPrice1.Location = new System.Drawing.Point(261, 178);
            this.lblPrice1.Name = "lblPrice1";
            this.lblPrice1.Size = new System.Drawing.Size(69, 17);
            this.lblPrice1.TabIndex = 130;
            this.lblPrice1.Text = "合计价格:";
            // 
            // txtPrice1
            // 
            this.txtPrice1.BackColor = System.Drawing.Color.White;
            this.txtPrice1.Enabled = false;
            this.txtPrice1.ForeColor = System.Drawing.Color.Black;
            this.txtPrice1.Location = new System.Drawing.Point(264, 195);
            this.txtPrice1.Name = "txtPrice1";
            this.txtPrice1.Size = new System.Drawing.Size(142, 24);
            this.txtPrice1.TabIndex = 129;
            this.txtPrice1.Text = "0";
            this.txtPrice1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBaseUnits1
            // 
            this.lblBaseUnits1.AutoSize = true;
            this.lblBaseUnits1.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseUnits1.ForeColor = System.Drawing.Color.Black;
            this.lblBaseUnits1.Location = new System.Drawing.Point(159, 151);
            this.lblBaseUnits1.Name = "lblBaseUnits1";
            this.lblBaseUnits1.Size = new System.Drawing.Size(32, 17);
            this.lblBaseUnits1.TabIndex = 128;
            this.lblBaseUnits1.Text = "(元)";
            // 
            // lblOtherUnits2
            // 
            this.lblOtherUnits2.AutoSize = true;
            this.lblOtherUnits2.BackColor = System.Drawing.Color.Transparent;
            this.lblOtherUnits2.ForeColor = System.Drawing.Color.Black;
            this.lblOtherUnits2.Location = new System.Drawing.Point(674, 151);
            this.lblOtherUnits2.Name = "lblOtherUnits2";
            this.lblOtherUnits2.Size = new System.Drawing.Size(32, 17);
            this.lblOtherUnits2.TabIndex = 124;
            this.lblOtherUnits2.Text = "(元)";
            // 
            // txtOther2
            // 
            this.txtOther2.BackColor = System.Drawing.Color.White;
            this.txtOther2.ForeColor = System.Drawing.Color.Black;
            this.txtOther2.Location = new System.Drawing.Point(518, 145);
            this.txtOther2.MaxLength = 8;
            this.txtOther2.Name = "txtOther2";
            this.txtOther2.Size = new System.Drawing.Size(154, 24);
            this.txtOther2.TabIndex = 3;
            this.txtOther2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblOther2
            // 
            this.lblOther2.AutoSize = true;
            this.lblOther2.BackColor = System.Drawing.Color.Transparent;
            this.lblOther2.ForeColor = System.Drawing.Color.Black;
            this.lblOther2.Location = new System.Drawing.Point(516, 128);
            this.lblOther2.Name = "lblOther2";
            this.lblOther2.Size = new System.Drawing.Size(64, 17);
            this.lblOther2.TabIndex = 123;
            this.lblOther2.Text = "其他费用";
            // 
            // lblOtherUnits1
            // 
            this.lblOtherUnits1.AutoSize = true;
            this.lblOtherUnits1.BackColor = System.Drawing.Color.Transparent;
            this.lblOtherUnits1.ForeColor = System.Drawing.Color.Black;
            this.lblOtherUnits1.Location = new System.Drawing.Point(409, 152);
            this.lblOtherUnits1.Name = "lblOtherUnits1";
            this.lblOtherUnits1.Size = new System.Drawing.Size(32, 17);
            this.lblOtherUnits1.TabIndex = 121;
            this.lblOtherUnits1.Text = "(元)";
            // 
            // txtOther1
            // 
            this.txtOther1.BackColor = System.Drawing.Color.White;
            this.txtOther1.ForeColor = System.Drawing.Color.Black;
            this.txtOther1.Location = new System.Drawing.Point(266, 149);
            this.txtOther1.MaxLength = 8;
            this.txtOther1.Name = "txtOther1";
            this.txtOther1.Size = new System.Drawing.Size(140, 24);
            this.txtOther1.TabIndex = 2;
            this.txtOther1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblOther1
            // 
            this.lblOther1.AutoSize = true;
            this.lblOther1.BackColor = System.Drawing.Color.Transparent;
            this.lblOther1.ForeColor = System.Drawing.Color.Black;
            this.lblOther1.Location = new System.Drawing.Point(260, 132);
            this.lblOther1.Name = "lblOther1";
            this.lblOther1.Size = new System.Drawing.Size(55, 17);
            this.lblOther1.TabIndex = 120;
            this.lblOther1.Text = "排污费:";
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.BackColor = System.Drawing.Color.Transparent;
            this.lblAccount.ForeColor = System.Drawing.Color.Black;
            this.lblAccount.Location = new System.Drawing.Point(262, 30);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(64, 17);
            this.lblAccount.TabIndex = 115;
            this.lblAccount.Text = "帐户类型";
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.White;
            this.txtName.ForeColor = System.Drawing.Color.Black;
            this.txtName.Location = new System.Drawing.Point(11, 99);
            this.txtName.MaxLength = 20;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(142, 24);
            this.txtName.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.ForeColor = System.Drawing.Color.Black;
            this.lblName.Location = new System.Drawing.Point(8, 82);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(69, 17);
            this.lblName.TabIndex = 114;
            this.lblName.Text = "价格名称:";
            // 
            // txtBase1
            // 
            this.txtBase1.BackColor = System.Drawing.Color.White;
            this.txtBase1.ForeColor = System.Drawing.Color.Black;
            this.txtBase1.Location = new System.Drawing.Point(13, 149);
            this.txtBase1.MaxLength = 8;
            this.txtBase1.Name = "txtBase1";
            this.txtBase1.Size = new System.Drawing.Size(140, 24);
            this.txtBase1.TabIndex = 1;
            this.txtBase1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBase1
            // 
            this.lblBase1.AutoSize = true;
            this.lblBase1.BackColor = System.Drawing.Color.Transparent;
            this.lblBase1.ForeColor = System.Drawing.Color.Black;
            this.lblBase1.Location = new System.Drawing.Point(10, 130);
            this.lblBase1.Name = "lblBase1";
            this.lblBase1.Size = new System.Drawing.Size(69, 17);
            this.lblBase1.TabIndex = 113;
            this.lblBase1.Text = "基本单价:";
            // 
            // txtId
            // 
            this.txtId.BackColor = System.Drawing.Color.White;
            this.txtId.Enabled = false;
            this.txtId.ForeColor = System.Drawing.Color.Black;
            this.txtId.Location = new System.Drawing.Point(11, 51);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(142, 24);
            this.txtId.TabIndex = 110;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.BackColor = System.Drawing.Color.Transparent;
            this.lblId.ForeColor = System.Drawing.Color.Black;
            this.lblId.Location = new System.Drawing.Point(9, 31);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(69, 17);
            this.lblId.TabIndex = 112;
            this.lblId.Text = "价格编号:";
            // 
            // pnlOper
            // 
            this.pnlOper.BackColor = System.Drawing.Color.Transparent;
            this.pnlOper.Controls.Add(this.picClose);
            this.pnlOper.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlOper.Location = new System.Drawing.Point(754, 0);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new System.Drawing.Size(34, 28);
            this.pnlOper.TabIndex = 9;
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picClose.Image = ((System.Drawing.Image)(resources.GetObject("picClose.Image")));
            this.picClose.InitialImage = ((System.Drawing.Image)(resources.GetObject("picClose.InitialImage")));
            this.picClose.Location = new System.Drawing.Point(8, 6);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(16, 16);
            this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picClose.TabIndex = 6;
            this.picClose.TabStop = false;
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
            this.picLog.Size = new System.Drawing.Size(20, 28);
            this.picLog.TabIndex = 11;
            this.picLog.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(20, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(734, 28);
            this.lblTitle.TabIndex = 12;
            this.lblTitle.Text = "智能仪表管理系统V3.3";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.pnlTop.Size = new System.Drawing.Size(790, 30);
            this.pnlTop.TabIndex = 128;
            // 
            // frmPriceDef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(790, 620);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "frmPriceDef";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "定义价格";
            this.panel1.ResumeLayout(false);
            this.grpPrice2.ResumeLayout(false);
            this.grpPrice2.PerformLayout();
            this.grpDate.ResumeLayout(false);
            this.grpDate.PerformLayout();
            this.grpEleLevel.ResumeLayout(false);
            this.grpEleLevel.PerformLayout();
            this.grpPrice1.ResumeLayout(false);
            this.grpPrice1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nucPriceRate)).EndInit();
            this.pnlOper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLog)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.ProgressBar prgPress;
        public System.Windows.Forms.GroupBox grpPrice2;
        public System.Windows.Forms.Label lblPriceUnits6;
        public System.Windows.Forms.Label lblPrice6;
        public System.Windows.Forms.TextBox txtPrice6;
        public System.Windows.Forms.Label lblTonUnits5;
        public System.Windows.Forms.TextBox txtTon5;
        public System.Windows.Forms.Label lblTon5;
        public System.Windows.Forms.Label lblBaseUnits6;
        public System.Windows.Forms.TextBox txtBase6;
        public System.Windows.Forms.Label lblBase6;
        public System.Windows.Forms.Label lblPriceUnits5;
        public System.Windows.Forms.Label lblPrice5;
        public System.Windows.Forms.TextBox txtPrice5;
        public System.Windows.Forms.Label lblPriceUnits4;
        public System.Windows.Forms.Label lblPrice4;
        public System.Windows.Forms.TextBox txtPrice4;
        public System.Windows.Forms.Label lblTonUnits4;
        public System.Windows.Forms.TextBox txtTon4;
        public System.Windows.Forms.Label lblTon4;
        public System.Windows.Forms.Label lblBaseUnits5;
        public System.Windows.Forms.TextBox txtBase5;
        public System.Windows.Forms.Label lblBase5;
        public System.Windows.Forms.Label lblTonUnits3;
        public System.Windows.Forms.TextBox txtTon3;
        public System.Windows.Forms.Label lblTon3;
        public System.Windows.Forms.Label lblBaseUnits4;
        public System.Windows.Forms.TextBox txtBase4;
        public System.Windows.Forms.Label lblBase4;
        public System.Windows.Forms.Label lblPriceUnits3;
        public System.Windows.Forms.Label lblPrice3;
        public System.Windows.Forms.TextBox txtPrice3;
        public System.Windows.Forms.Label lblPriceUnits2;
        public System.Windows.Forms.Label lblPrice2;
        public System.Windows.Forms.TextBox txtPrice2;
        public System.Windows.Forms.Label lblTonUnits2;
        public System.Windows.Forms.TextBox txtTon2;
        public System.Windows.Forms.Label lblTon2;
        public System.Windows.Forms.Label lblBaseUnits3;
        public System.Windows.Forms.TextBox txtBase3;
        public System.Windows.Forms.Label lblBase3;
        public System.Windows.Forms.Label lblTonUnits1;
        public System.Windows.Forms.TextBox txtTon1;
        public System.Windows.Forms.Label lblTon1;
        public System.Windows.Forms.Label lblBaseUnits2;
        public System.Windows.Forms.TextBox txtBase2;
        public System.Windows.Forms.Label lblBase2;
        public System.Windows.Forms.Button btnOk;
        public System.Windows.Forms.GroupBox grpDate;
        public System.Windows.Forms.TextBox txtOpenRate;
        public System.Windows.Forms.Label lblOpenNo;
        public System.Windows.Forms.DateTimePicker dtClose;
        public System.Windows.Forms.Label lblClose;
        public System.Windows.Forms.RadioButton rdoYes;
        public System.Windows.Forms.RadioButton rdoNo;
        public System.Windows.Forms.DateTimePicker dtpEnd;
        public System.Windows.Forms.Label lblEnd;
        public System.Windows.Forms.DateTimePicker dtpOpen;
        public System.Windows.Forms.Label lblOpen;
        public System.Windows.Forms.DateTimePicker dtpBegin;
        public System.Windows.Forms.Label lblBegin;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.GroupBox grpEleLevel;
        public System.Windows.Forms.Label lblEleRate;
        public System.Windows.Forms.TextBox txtEleRate;
        public System.Windows.Forms.ComboBox cboEleLevel;
        public System.Windows.Forms.Label lblEleLevel;
        public System.Windows.Forms.GroupBox grpPrice1;
        public System.Windows.Forms.TextBox txtLowMoney;
        public System.Windows.Forms.Label lblLowMoney;
        public System.Windows.Forms.TextBox txtLowAmount;
        public System.Windows.Forms.Label lblLowAmount;
        public System.Windows.Forms.TextBox txtOldName;
        public System.Windows.Forms.Label lblOldName;
        public System.Windows.Forms.NumericUpDown nucPriceRate;
        public System.Windows.Forms.ComboBox cboPriceLen;
        public System.Windows.Forms.Label lblPriceLen;
        public System.Windows.Forms.DateTimePicker dtpPriceDate;
        public System.Windows.Forms.Label lblPriceDate;
        public System.Windows.Forms.Label lblLimitMoneyUnits;
        public System.Windows.Forms.Label lblLimitMoney;
        public System.Windows.Forms.TextBox txtLimitMoney;
        public System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.Label lblPriceRate;
        public System.Windows.Forms.TextBox txtAccountKind;
        public System.Windows.Forms.Label lblPriceUnits1;
        public System.Windows.Forms.Label lblPrice1;
        public System.Windows.Forms.TextBox txtPrice1;
        public System.Windows.Forms.Label lblBaseUnits1;
        public System.Windows.Forms.Label lblOtherUnits2;
        public System.Windows.Forms.TextBox txtOther2;
        public System.Windows.Forms.Label lblOther2;
        public System.Windows.Forms.Label lblOtherUnits1;
        public System.Windows.Forms.TextBox txtOther1;
        public System.Windows.Forms.Label lblOther1;
        public System.Windows.Forms.Label lblAccount;
        public System.Windows.Forms.TextBox txtName;
        public System.Windows.Forms.Label lblName;
        public System.Windows.Forms.TextBox txtBase1;
        public System.Windows.Forms.Label lblBase1;
        public System.Windows.Forms.TextBox txtId;
        public System.Windows.Forms.Label lblId;
        public System.Windows.Forms.Panel pnlOper;
        public System.Windows.Forms.PictureBox picClose;
        public System.Windows.Forms.PictureBox picLog;
        public System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.Panel pnlTop;
    }
}
