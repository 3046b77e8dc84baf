namespace App.View
{
    partial class frmQueryMgt
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.GroupBox grpQuery;
        public System.Windows.Forms.ComboBox cboArea;
        public System.Windows.Forms.Label lblArea;
        public System.Windows.Forms.ComboBox cboOperator;
        public System.Windows.Forms.Label lblOperator;
        public System.Windows.Forms.ComboBox cboPriceKind;
        public System.Windows.Forms.Label lblPriceKind;
        public System.Windows.Forms.GroupBox grpDetailKind;
        public System.Windows.Forms.CheckBox chkDestroyed;

        public System.Windows.Forms.CheckBox chkChangeMeter;

        public System.Windows.Forms.CheckBox chkChangeCard;
        public System.Windows.Forms.CheckBox chkCharge;
        public System.Windows.Forms.CheckBox chkAccount;
        public System.Windows.Forms.Label lblValue;
        public System.Windows.Forms.Label lblField;
        public System.Windows.Forms.TextBox txtValue;
        public System.Windows.Forms.ComboBox cboField;
        public System.Windows.Forms.GroupBox grpDate;
        public System.Windows.Forms.DateTimePicker dtpEnd;
        public System.Windows.Forms.DateTimePicker dtpBegin;
        public System.Windows.Forms.ComboBox cboAccountKind;
        public System.Windows.Forms.Label lblAccountKind;
        public System.Windows.Forms.ToolStrip tbrQuery;
        public System.Windows.Forms.ToolStripButton btnDetail;
        public System.Windows.Forms.ToolStripButton btnReturn;
        public System.Windows.Forms.Label lblEnd;
        public System.Windows.Forms.Label lblBegin;
        public System.Windows.Forms.CheckBox chkFreeCharge;
        public System.Windows.Forms.ToolStripButton btnUserAmount;
        public System.Windows.Forms.ToolStripButton btnNoQuery;
        public System.Windows.Forms.ToolStripDropDownButton btnSummary;
        public System.Windows.Forms.ToolStripMenuItem btnSummaryByArea;
        public System.Windows.Forms.ToolStripMenuItem btnSummaryByOper;
    

        public System.Windows.Forms.ToolStripDropDownButton btnUserQuery;

        public System.Windows.Forms.ToolStripMenuItem btnPublishUser;
      
        public System.Windows.Forms.ToolStripMenuItem btnChangeUser;
       
        public System.Windows.Forms.Button btnQuery;
        public System.Windows.Forms.GroupBox grpQueryAmount;
        public System.Windows.Forms.Label lblAmount;
        public System.Windows.Forms.TextBox txtAmount;
        public System.Windows.Forms.ComboBox cboIndex;
        public System.Windows.Forms.ToolStripMenuItem btnNoCharge;
        public System.Windows.Forms.ToolStripDropDownButton btnWSummary;
        public System.Windows.Forms.ToolStripMenuItem btnSummaryByCharge;
        public System.Windows.Forms.ToolStripMenuItem btnSummaryByOther;
        public System.Windows.Forms.ToolStripMenuItem btnWDetail;
        public System.Windows.Forms.ToolStripMenuItem btnWOther;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    


      
      
       
    
     

       
       

      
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

       
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQueryMgt));
            this.grpQuery = new System.Windows.Forms.GroupBox();
            this.grpQueryAmount = new System.Windows.Forms.GroupBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.cboIndex = new System.Windows.Forms.ComboBox();
            this.lblAmount = new System.Windows.Forms.Label();
            this.cboArea = new System.Windows.Forms.ComboBox();
            this.grpDate = new System.Windows.Forms.GroupBox();
            this.lblEnd = new System.Windows.Forms.Label();
            this.lblBegin = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpBegin = new System.Windows.Forms.DateTimePicker();
            this.lblArea = new System.Windows.Forms.Label();
            this.cboOperator = new System.Windows.Forms.ComboBox();
            this.lblOperator = new System.Windows.Forms.Label();
            this.cboPriceKind = new System.Windows.Forms.ComboBox();
            this.lblPriceKind = new System.Windows.Forms.Label();
            this.grpDetailKind = new System.Windows.Forms.GroupBox();
            this.chkFreeCharge = new System.Windows.Forms.CheckBox();
            this.chkDestroyed = new System.Windows.Forms.CheckBox();
            this.chkChangeMeter = new System.Windows.Forms.CheckBox();
            this.chkChangeCard = new System.Windows.Forms.CheckBox();
            this.chkCharge = new System.Windows.Forms.CheckBox();
            this.chkAccount = new System.Windows.Forms.CheckBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.cboField = new System.Windows.Forms.ComboBox();
            this.cboAccountKind = new System.Windows.Forms.ComboBox();
            this.lblAccountKind = new System.Windows.Forms.Label();
            this.tbrQuery = new System.Windows.Forms.ToolStrip();
            this.btnDetail = new System.Windows.Forms.ToolStripButton();
            this.btnSummary = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnSummaryByArea = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSummaryByOper = new System.Windows.Forms.ToolStripMenuItem();
            this.btnWSummary = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnWDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.btnWOther = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSummaryByCharge = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSummaryByOther = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUserQuery = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnChangeUser = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPublishUser = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNoCharge = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUserAmount = new System.Windows.Forms.ToolStripButton();
            this.btnNoQuery = new System.Windows.Forms.ToolStripButton();
            this.btnReturn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         
            this.grpQuery.SuspendLayout();
            this.grpQueryAmount.SuspendLayout();
            this.grpDate.SuspendLayout();
            this.grpDetailKind.SuspendLayout();
            this.tbrQuery.SuspendLayout();
            this.SuspendLayout();
      
            // grpQuery
            // 
            this.grpQuery.BackColor = System.Drawing.Color.Transparent;
            this.grpQuery.Controls.Add(this.grpQueryAmount);
            this.grpQuery.Controls.Add(this.cboArea);
            this.grpQuery.Controls.Add(this.grpDate);
            this.grpQuery.Controls.Add(this.lblArea);
            this.grpQuery.Controls.Add(this.cboOperator);
            this.grpQuery.Controls.Add(this.lblOperator);
            this.grpQuery.Controls.Add(this.cboPriceKind);
            this.grpQuery.Controls.Add(this.lblPriceKind);
            this.grpQuery.Controls.Add(this.grpDetailKind);
            this.grpQuery.Controls.Add(this.lblValue);
            this.grpQuery.Controls.Add(this.lblField);
            this.grpQuery.Controls.Add(this.txtValue);
            this.grpQuery.Controls.Add(this.cboField);
          
            this.grpQuery.Controls.Add(this.cboAccountKind);
            this.grpQuery.Controls.Add(this.lblAccountKind);
            this.grpQuery.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpQuery.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpQuery.ForeColor = System.Drawing.Color.Black;
            this.grpQuery.Location = new System.Drawing.Point(153, 0);
            this.grpQuery.Name = "grpQuery";
            this.grpQuery.Size = new System.Drawing.Size(1157, 257);
            this.grpQuery.TabIndex = 70;
            this.grpQuery.TabStop = false;
            this.grpQuery.Text = "查询条件";
            // 
            // grpQueryAmount
            // 
            this.grpQueryAmount.Controls.Add(this.btnQuery);
            this.grpQueryAmount.Controls.Add(this.txtAmount);
            this.grpQueryAmount.Controls.Add(this.cboIndex);
            this.grpQueryAmount.Controls.Add(this.lblAmount);
            this.grpQueryAmount.ForeColor = System.Drawing.Color.Black;
            this.grpQueryAmount.Location = new System.Drawing.Point(866, 23);
            this.grpQueryAmount.Name = "grpQueryAmount";
            this.grpQueryAmount.Size = new System.Drawing.Size(374, 104);
            this.grpQueryAmount.TabIndex = 98;
            this.grpQueryAmount.TabStop = false;
            this.grpQueryAmount.Text = "用户稽查";
            // 
            // btnQuery
            // 
            this.btnQuery.BackColor = System.Drawing.Color.Transparent;
            this.btnQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnQuery.BackgroundImage")));
            this.btnQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnQuery.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold);
            this.btnQuery.ForeColor = System.Drawing.Color.Black;
            this.btnQuery.Location = new System.Drawing.Point(263, 42);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(103, 34);
            this.btnQuery.TabIndex = 101;
            this.btnQuery.Text = "查询";
            this.btnQuery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnQuery.UseVisualStyleBackColor = false;
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(143, 49);
            this.txtAmount.MaxLength = 8;
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(100, 24);
            this.txtAmount.TabIndex = 100;
            this.txtAmount.Text = "0";
            // 
            // cboIndex
            // 
            this.cboIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIndex.FormattingEnabled = true;
            this.cboIndex.Items.AddRange(new object[] {
            ">",
            "<",
            "=",
            ">=",
            "<="});
            this.cboIndex.Location = new System.Drawing.Point(35, 48);
            this.cboIndex.Name = "cboIndex";
            this.cboIndex.Size = new System.Drawing.Size(82, 25);
            this.cboIndex.TabIndex = 99;
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(34, 28);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(50, 17);
            this.lblAmount.TabIndex = 98;
            this.lblAmount.Text = "购买量";
            // 
            // cboArea
            // 
            this.cboArea.BackColor = System.Drawing.Color.White;
            this.cboArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArea.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboArea.ForeColor = System.Drawing.Color.Black;
            this.cboArea.FormattingEnabled = true;
            this.cboArea.Location = new System.Drawing.Point(59, 212);
            this.cboArea.Name = "cboArea";
            this.cboArea.Size = new System.Drawing.Size(141, 25);
            this.cboArea.TabIndex = 93;
            // 
            // grpDate
            // 
            this.grpDate.BackColor = System.Drawing.Color.Transparent;
            this.grpDate.Controls.Add(this.lblEnd);
            this.grpDate.Controls.Add(this.lblBegin);
            this.grpDate.Controls.Add(this.dtpEnd);
            this.grpDate.Controls.Add(this.dtpBegin);
            this.grpDate.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDate.ForeColor = System.Drawing.Color.Black;
            this.grpDate.Location = new System.Drawing.Point(42, 23);
            this.grpDate.Name = "grpDate";
            this.grpDate.Size = new System.Drawing.Size(483, 80);
            this.grpDate.TabIndex = 78;
            this.grpDate.TabStop = false;
            this.grpDate.Text = "选择时间段";
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.BackColor = System.Drawing.Color.Transparent;
            this.lblEnd.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnd.ForeColor = System.Drawing.Color.Black;
            this.lblEnd.Location = new System.Drawing.Point(263, 23);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(64, 17);
            this.lblEnd.TabIndex = 92;
            this.lblEnd.Text = "结束日期";
            // 
            // lblBegin
            // 
            this.lblBegin.AutoSize = true;
            this.lblBegin.BackColor = System.Drawing.Color.Transparent;
            this.lblBegin.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBegin.ForeColor = System.Drawing.Color.Black;
            this.lblBegin.Location = new System.Drawing.Point(19, 23);
            this.lblBegin.Name = "lblBegin";
            this.lblBegin.Size = new System.Drawing.Size(64, 17);
            this.lblBegin.TabIndex = 91;
            this.lblBegin.Text = "开始日期";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Font = new System.Drawing.Font("Arial", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpEnd.Location = new System.Drawing.Point(264, 43);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(185, 24);
            this.dtpEnd.TabIndex = 75;
            // 
            // dtpBegin
            // 
            this.dtpBegin.Font = new System.Drawing.Font("Arial", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpBegin.Location = new System.Drawing.Point(19, 43);
            this.dtpBegin.Name = "dtpBegin";
            this.dtpBegin.Size = new System.Drawing.Size(186, 24);
            this.dtpBegin.TabIndex = 73;
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArea.ForeColor = System.Drawing.Color.Black;
            this.lblArea.Location = new System.Drawing.Point(58, 190);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(64, 17);
            this.lblArea.TabIndex = 94;
            this.lblArea.Text = "所属区域";
            // 
            // cboOperator
            // 
            this.cboOperator.BackColor = System.Drawing.Color.White;
            this.cboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOperator.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboOperator.ForeColor = System.Drawing.Color.Black;
            this.cboOperator.FormattingEnabled = true;
            this.cboOperator.Location = new System.Drawing.Point(306, 212);
            this.cboOperator.Name = "cboOperator";
            this.cboOperator.Size = new System.Drawing.Size(140, 25);
            this.cboOperator.TabIndex = 91;
            // 
            // lblOperator
            // 
            this.lblOperator.AutoSize = true;
            this.lblOperator.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOperator.ForeColor = System.Drawing.Color.Black;
            this.lblOperator.Location = new System.Drawing.Point(303, 190);
            this.lblOperator.Name = "lblOperator";
            this.lblOperator.Size = new System.Drawing.Size(50, 17);
            this.lblOperator.TabIndex = 92;
            this.lblOperator.Text = "操作员";
            // 
            // cboPriceKind
            // 
            this.cboPriceKind.BackColor = System.Drawing.Color.White;
            this.cboPriceKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPriceKind.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboPriceKind.ForeColor = System.Drawing.Color.Black;
            this.cboPriceKind.FormattingEnabled = true;
            this.cboPriceKind.Location = new System.Drawing.Point(304, 152);
            this.cboPriceKind.Name = "cboPriceKind";
            this.cboPriceKind.Size = new System.Drawing.Size(142, 25);
            this.cboPriceKind.TabIndex = 89;
            // 
            // lblPriceKind
            // 
            this.lblPriceKind.AutoSize = true;
            this.lblPriceKind.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceKind.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPriceKind.ForeColor = System.Drawing.Color.Black;
            this.lblPriceKind.Location = new System.Drawing.Point(303, 131);
            this.lblPriceKind.Name = "lblPriceKind";
            this.lblPriceKind.Size = new System.Drawing.Size(64, 17);
            this.lblPriceKind.TabIndex = 90;
            this.lblPriceKind.Text = "价格类型";
            // 
            // grpDetailKind
            // 
            this.grpDetailKind.BackColor = System.Drawing.Color.Transparent;
            this.grpDetailKind.Controls.Add(this.chkFreeCharge);
            this.grpDetailKind.Controls.Add(this.chkDestroyed);
        
            this.grpDetailKind.Controls.Add(this.chkChangeMeter);
            this.grpDetailKind.Controls.Add(this.chkChangeCard);
            this.grpDetailKind.Controls.Add(this.chkCharge);
            this.grpDetailKind.Controls.Add(this.chkAccount);
            this.grpDetailKind.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDetailKind.ForeColor = System.Drawing.Color.Black;
            this.grpDetailKind.Location = new System.Drawing.Point(541, 23);
            this.grpDetailKind.Name = "grpDetailKind";
            this.grpDetailKind.Size = new System.Drawing.Size(319, 104);
            this.grpDetailKind.TabIndex = 88;
            this.grpDetailKind.TabStop = false;
            this.grpDetailKind.Text = "操作类型";
            // 
            // chkFreeCharge
            // 
            this.chkFreeCharge.AutoSize = true;
            this.chkFreeCharge.Checked = true;
            this.chkFreeCharge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFreeCharge.ForeColor = System.Drawing.Color.Black;
            this.chkFreeCharge.Location = new System.Drawing.Point(179, 77);
            this.chkFreeCharge.Name = "chkFreeCharge";
            this.chkFreeCharge.Size = new System.Drawing.Size(83, 21);
            this.chkFreeCharge.TabIndex = 5;
            this.chkFreeCharge.Text = "免费充值";
            this.chkFreeCharge.UseVisualStyleBackColor = true;
            // 
            // chkDestroyed
            // 
            this.chkDestroyed.AutoSize = true;
            this.chkDestroyed.Checked = true;
            this.chkDestroyed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDestroyed.ForeColor = System.Drawing.Color.Black;
            this.chkDestroyed.Location = new System.Drawing.Point(49, 79);
            this.chkDestroyed.Name = "chkDestroyed";
            this.chkDestroyed.Size = new System.Drawing.Size(55, 21);
            this.chkDestroyed.TabIndex = 4;
            this.chkDestroyed.Text = "销户";
            this.chkDestroyed.UseVisualStyleBackColor = true;
            // 
            // chkChangeMeter
            // 
            this.chkChangeMeter.AutoSize = true;
            this.chkChangeMeter.Checked = true;
            this.chkChangeMeter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkChangeMeter.ForeColor = System.Drawing.Color.Black;
            this.chkChangeMeter.Location = new System.Drawing.Point(179, 50);
            this.chkChangeMeter.Name = "chkChangeMeter";
            this.chkChangeMeter.Size = new System.Drawing.Size(55, 21);
            this.chkChangeMeter.TabIndex = 3;
            this.chkChangeMeter.Text = "换表";
            this.chkChangeMeter.UseVisualStyleBackColor = true;
            // 
            // chkChangeCard
            // 
            this.chkChangeCard.AutoSize = true;
            this.chkChangeCard.Checked = true;
            this.chkChangeCard.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkChangeCard.ForeColor = System.Drawing.Color.Black;
            this.chkChangeCard.Location = new System.Drawing.Point(49, 52);
            this.chkChangeCard.Name = "chkChangeCard";
            this.chkChangeCard.Size = new System.Drawing.Size(55, 21);
            this.chkChangeCard.TabIndex = 2;
            this.chkChangeCard.Text = "补卡";
            this.chkChangeCard.UseVisualStyleBackColor = true;
            // 
            // chkCharge
            // 
            this.chkCharge.AutoSize = true;
            this.chkCharge.Checked = true;
            this.chkCharge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCharge.ForeColor = System.Drawing.Color.Black;
            this.chkCharge.Location = new System.Drawing.Point(179, 23);
            this.chkCharge.Name = "chkCharge";
            this.chkCharge.Size = new System.Drawing.Size(55, 21);
            this.chkCharge.TabIndex = 1;
            this.chkCharge.Text = "充值";
            this.chkCharge.UseVisualStyleBackColor = true;
            // 
            // chkAccount
            // 
            this.chkAccount.AutoSize = true;
            this.chkAccount.Checked = true;
            this.chkAccount.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAccount.ForeColor = System.Drawing.Color.Black;
            this.chkAccount.Location = new System.Drawing.Point(49, 26);
            this.chkAccount.Name = "chkAccount";
            this.chkAccount.Size = new System.Drawing.Size(55, 21);
            this.chkAccount.TabIndex = 0;
            this.chkAccount.Text = "开户";
            this.chkAccount.UseVisualStyleBackColor = true;
            
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.BackColor = System.Drawing.Color.Transparent;
            this.lblValue.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.ForeColor = System.Drawing.Color.Black;
            this.lblValue.Location = new System.Drawing.Point(538, 190);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(106, 17);
            this.lblValue.TabIndex = 82;
            this.lblValue.Text = "需要查询的内容";
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.BackColor = System.Drawing.Color.Transparent;
            this.lblField.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblField.ForeColor = System.Drawing.Color.Black;
            this.lblField.Location = new System.Drawing.Point(538, 130);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(64, 17);
            this.lblField.TabIndex = 81;
            this.lblField.Text = "高级查询";
            // 
            // txtValue
            // 
            this.txtValue.BackColor = System.Drawing.Color.White;
            this.txtValue.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtValue.ForeColor = System.Drawing.Color.Black;
            this.txtValue.Location = new System.Drawing.Point(538, 212);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(184, 24);
            this.txtValue.TabIndex = 80;
            // 
            // cboField
            // 
            this.cboField.BackColor = System.Drawing.Color.White;
            this.cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboField.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboField.ForeColor = System.Drawing.Color.Black;
            this.cboField.FormattingEnabled = true;
            this.cboField.Location = new System.Drawing.Point(538, 152);
            this.cboField.Name = "cboField";
            this.cboField.Size = new System.Drawing.Size(184, 25);
            this.cboField.TabIndex = 79;
            // 
            // cboAccountKind
            // 
            this.cboAccountKind.BackColor = System.Drawing.Color.White;
            this.cboAccountKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccountKind.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboAccountKind.ForeColor = System.Drawing.Color.Black;
            this.cboAccountKind.FormattingEnabled = true;
            this.cboAccountKind.Location = new System.Drawing.Point(61, 152);
            this.cboAccountKind.Name = "cboAccountKind";
            this.cboAccountKind.Size = new System.Drawing.Size(139, 25);
            this.cboAccountKind.TabIndex = 74;
            // 
            // lblAccountKind
            // 
            this.lblAccountKind.AutoSize = true;
            this.lblAccountKind.BackColor = System.Drawing.Color.Transparent;
            this.lblAccountKind.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccountKind.ForeColor = System.Drawing.Color.Black;
            this.lblAccountKind.Location = new System.Drawing.Point(58, 131);
            this.lblAccountKind.Name = "lblAccountKind";
            this.lblAccountKind.Size = new System.Drawing.Size(64, 17);
            this.lblAccountKind.TabIndex = 75;
            this.lblAccountKind.Text = "帐户类型";
            // 
            // tbrQuery
            // 
            this.tbrQuery.BackColor = System.Drawing.Color.Transparent;
            this.tbrQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbrQuery.BackgroundImage")));
            this.tbrQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tbrQuery.Dock = System.Windows.Forms.DockStyle.Left;
            this.tbrQuery.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbrQuery.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrQuery.ImageScalingSize = new System.Drawing.Size(64, 64);
            this.tbrQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnDetail,
            this.toolStripSeparator1,
            this.btnSummary,
            this.toolStripSeparator2,
            this.btnWSummary,
            this.toolStripSeparator3,
            this.btnUserQuery,
            this.toolStripSeparator4,
            this.btnUserAmount,
            this.btnNoQuery,
            this.btnReturn});
            this.tbrQuery.Location = new System.Drawing.Point(0, 0);
            this.tbrQuery.Name = "tbrQuery";
            this.tbrQuery.Size = new System.Drawing.Size(153, 432);
            this.tbrQuery.TabIndex = 71;
          
            // 
            // btnDetail
            // 
            this.btnDetail.AutoToolTip = false;
            this.btnDetail.BackColor = System.Drawing.Color.Transparent;
        
            this.btnDetail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDetail.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnDetail.ForeColor = System.Drawing.Color.Black;
            this.btnDetail.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnDetail.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(144, 33);
            this.btnDetail.Text = "明细查询";
            this.btnDetail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
          
            // 
            // btnSummary
            // 
            this.btnSummary.AutoToolTip = false;
            this.btnSummary.BackColor = System.Drawing.Color.Transparent;
            this.btnSummary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSummary.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSummaryByArea,
            this.btnSummaryByOper});
            this.btnSummary.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnSummary.ForeColor = System.Drawing.Color.Black;
            this.btnSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSummary.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnSummary.Name = "btnSummary";
            this.btnSummary.Size = new System.Drawing.Size(144, 33);
            this.btnSummary.Text = "汇总统计";
            this.btnSummary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
          
            // 
            // btnSummaryByArea
            // 
            this.btnSummaryByArea.BackColor = System.Drawing.Color.White;
            this.btnSummaryByArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSummaryByArea.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnSummaryByArea.ForeColor = System.Drawing.Color.Black;
            this.btnSummaryByArea.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSummaryByArea.Name = "btnSummaryByArea";
            this.btnSummaryByArea.Size = new System.Drawing.Size(302, 34);
            this.btnSummaryByArea.Text = "区域销售统计汇总";
            // 
            // btnSummaryByOper
            // 
            this.btnSummaryByOper.BackColor = System.Drawing.Color.White;
            this.btnSummaryByOper.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSummaryByOper.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnSummaryByOper.ForeColor = System.Drawing.Color.Black;
            this.btnSummaryByOper.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSummaryByOper.Name = "btnSummaryByOper";
            this.btnSummaryByOper.Size = new System.Drawing.Size(302, 34);
            this.btnSummaryByOper.Text = "操作员销售统计汇总";
            // 
            // btnWSummary
            // 
            this.btnWSummary.AutoToolTip = false;
            this.btnWSummary.BackColor = System.Drawing.Color.Transparent;
            this.btnWSummary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnWSummary.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnWDetail,
            this.btnWOther,
            this.btnSummaryByCharge,
            this.btnSummaryByOther});
            this.btnWSummary.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnWSummary.ForeColor = System.Drawing.Color.Black;
            this.btnWSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnWSummary.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnWSummary.Name = "btnWSummary";
            this.btnWSummary.Size = new System.Drawing.Size(144, 33);
            this.btnWSummary.Text = "物业费统计";
            this.btnWSummary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnWDetail
            // 
            this.btnWDetail.BackColor = System.Drawing.Color.White;
            this.btnWDetail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnWDetail.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnWDetail.ForeColor = System.Drawing.Color.Black;
            this.btnWDetail.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnWDetail.Name = "btnWDetail";
            this.btnWDetail.Size = new System.Drawing.Size(278, 34);
            this.btnWDetail.Text = "物业费明细";
            // 
            // btnWOther
            // 
            this.btnWOther.BackColor = System.Drawing.Color.White;
            this.btnWOther.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnWOther.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnWOther.ForeColor = System.Drawing.Color.Black;
            this.btnWOther.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnWOther.Name = "btnWOther";
            this.btnWOther.Size = new System.Drawing.Size(278, 34);
            this.btnWOther.Text = "其他费明细";
            // 
            // btnSummaryByCharge
            // 
            this.btnSummaryByCharge.BackColor = System.Drawing.Color.White;
            this.btnSummaryByCharge.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSummaryByCharge.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnSummaryByCharge.ForeColor = System.Drawing.Color.Black;
            this.btnSummaryByCharge.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSummaryByCharge.Name = "btnSummaryByCharge";
            this.btnSummaryByCharge.Size = new System.Drawing.Size(278, 34);
            this.btnSummaryByCharge.Text = "物业费统计报表";
            // 
            // btnSummaryByOther
            // 
            this.btnSummaryByOther.BackColor = System.Drawing.Color.White;
            this.btnSummaryByOther.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSummaryByOther.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnSummaryByOther.ForeColor = System.Drawing.Color.Black;
            this.btnSummaryByOther.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSummaryByOther.Name = "btnSummaryByOther";
            this.btnSummaryByOther.Size = new System.Drawing.Size(278, 34);
            this.btnSummaryByOther.Text = "其他费用统计报表";
            // 
            // btnUserQuery
            // 
            this.btnUserQuery.AutoToolTip = false;
            this.btnUserQuery.BackColor = System.Drawing.Color.Transparent;
            this.btnUserQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnUserQuery.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnChangeUser,
            this.btnPublishUser,
            this.btnNoCharge});
            this.btnUserQuery.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnUserQuery.ForeColor = System.Drawing.Color.Black;
            this.btnUserQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUserQuery.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnUserQuery.Name = "btnUserQuery";
            this.btnUserQuery.Size = new System.Drawing.Size(144, 33);
            this.btnUserQuery.Text = "用户查询";
            this.btnUserQuery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnChangeUser
            // 
            this.btnChangeUser.BackColor = System.Drawing.Color.White;
            this.btnChangeUser.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChangeUser.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnChangeUser.ForeColor = System.Drawing.Color.Black;
            this.btnChangeUser.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnChangeUser.Name = "btnChangeUser";
            this.btnChangeUser.Size = new System.Drawing.Size(254, 34);
            this.btnChangeUser.Text = "用户过户查询";
            // 
            // btnPublishUser
            // 
            this.btnPublishUser.BackColor = System.Drawing.Color.White;
            this.btnPublishUser.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPublishUser.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnPublishUser.ForeColor = System.Drawing.Color.Black;
            this.btnPublishUser.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnPublishUser.Name = "btnPublishUser";
            this.btnPublishUser.Size = new System.Drawing.Size(254, 34);
            this.btnPublishUser.Text = "用户帐户查询";
            // 
            // btnNoCharge
            // 
            this.btnNoCharge.BackColor = System.Drawing.Color.White;
            this.btnNoCharge.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNoCharge.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnNoCharge.ForeColor = System.Drawing.Color.Black;
            this.btnNoCharge.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnNoCharge.Name = "btnNoCharge";
            this.btnNoCharge.Size = new System.Drawing.Size(254, 34);
            this.btnNoCharge.Text = "未充值用户查询";
            // 
            // btnUserAmount
            // 
            this.btnUserAmount.AutoToolTip = false;
            this.btnUserAmount.BackColor = System.Drawing.Color.Transparent;
        
            this.btnUserAmount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnUserAmount.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnUserAmount.ForeColor = System.Drawing.Color.Black;
            this.btnUserAmount.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnUserAmount.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnUserAmount.Name = "btnUserAmount";
            this.btnUserAmount.Size = new System.Drawing.Size(144, 33);
            this.btnUserAmount.Text = "用量查询";
            this.btnUserAmount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnNoQuery
            // 
            this.btnNoQuery.AutoToolTip = false;
            this.btnNoQuery.BackColor = System.Drawing.Color.Transparent;
 
            this.btnNoQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        
            this.btnNoQuery.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnNoQuery.ForeColor = System.Drawing.Color.Black;
            this.btnNoQuery.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnNoQuery.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnNoQuery.Name = "btnNoQuery";
            this.btnNoQuery.Size = new System.Drawing.Size(144, 33);
            this.btnNoQuery.Text = "未抄表查询";
            this.btnNoQuery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // btnReturn
            // 
            this.btnReturn.AutoToolTip = false;
            this.btnReturn.BackColor = System.Drawing.Color.Transparent;
        
            this.btnReturn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReturn.Font = new System.Drawing.Font("Tahoma", 18F);
            this.btnReturn.ForeColor = System.Drawing.Color.Black;
            this.btnReturn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnReturn.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(144, 33);
            this.btnReturn.Text = "返回";
            this.btnReturn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(150, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(150, 6);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator3.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(150, 6);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator4.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(150, 6);
            // 
            // frmQueryMgt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1310, 432);
            this.Controls.Add(this.grpQuery);
            this.Controls.Add(this.tbrQuery);
            this.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "frmQueryMgt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "明细查询";
            this.grpQuery.ResumeLayout(false);
            this.grpQuery.PerformLayout();
            this.grpQueryAmount.ResumeLayout(false);
            this.grpQueryAmount.PerformLayout();
            this.grpDate.ResumeLayout(false);
            this.grpDate.PerformLayout();
            this.grpDetailKind.ResumeLayout(false);
            this.grpDetailKind.PerformLayout();
            this.tbrQuery.ResumeLayout(false);
            this.tbrQuery.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
