/*
 * Runs a card-based sale screen. An abstract controller creates the frmSellDef window, wires its
 * controls to the handlers below, and leaves the actual card write to a subclass through
 * btnWrite_Click. On load, InitFormView fills captions from the ini resource file and the machine
 * list from the database, then SetFormView loads the account, change-meter rows and charge totals
 * for the user in txtUserId. Reading a card finds the user and the account kinds bound to the
 * card's meter number, rebuilds each account through the meter logic and enables writing. Typing
 * an amount or a money value recomputes the other from the selected price, and when balances are
 * shown it folds in the last stored balance. The handlers share the ini file, the database
 * operator and the form, and they pick customer and meter behaviour per call from factories keyed
 * by ini and database values.
 */
using System;
using Brametia.DBServer;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;
using Brametia.Files;
using Bus.Customer;
using App.View;
using Bus.Entity;
using Bus.Card;
using Bus.Meter;
using Bus.Public;

namespace App.Controller
{
    /// <summary>
    /// Subclasses must supply btnWrite_Click and may override the virtual handlers. Every handler
    /// wired in the constructor works on the one form held in m_frmSellDef.
    /// </summary>
    public abstract class SellDefCtr
    {
        //操作员号
        protected int m_iUserId;

        //Ini文件灵活控制
        protected IniFile m_clsIniFile;

        //数据库操作器
        protected DbOperate m_clsDbOperate;

        //收费窗体
        protected frmSellDef m_frmSellDef;
        /// <summary>
        /// Holds the negated click point from MouseDown, so adding it to the screen cursor position
        /// in MouseMove places the form relative to where it was grabbed.
        /// </summary>
        private Point m_clsMouseOff;//鼠标相对窗体的偏移量
        /// <summary>
        /// Only a left-button press on the title label while the form is not maximized sets this
        /// flag, and MouseUp clears it. MouseMove moves the form only while it is true.
        /// </summary>
        private bool m_bLeftFlag;//鼠标左键被按下的标志
  
        //写卡按纽单击
        protected abstract void btnWrite_Click(object sender, EventArgs e);
       
        //窗体成员访问
        public frmSellDef SellDefForm
        {
            // A form assigned through this setter gets none of the handlers wired in the
            // constructor, because those stay attached to the form created there.
            set { m_frmSellDef = value; }
            get { return this.m_frmSellDef; }
        }
        
        //用户操作员
        public int UserId
        {
            // Starts at -1 from the constructor. btnRead_Click overwrites it with the U_Id of the
            // first enabled account that matches the card's meter number.
            set { m_iUserId = value; }
            get { return m_iUserId; }
        }

        //构造函数
        public SellDefCtr()
        {
            //初始化窗体
            m_iUserId = -1;
            // The form is created here rather than passed in, so all the event wiring below
            // targets this instance.
            m_frmSellDef = new frmSellDef();

            FormCtr.LoadSpecialEfficacy(m_frmSellDef);

            //Ini文件灵活控制
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);

            //创建数据库操作器
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            //事件互联
            m_frmSellDef.btnReturn.Click += new EventHandler(btnReturn_Click);
            // Load runs InitFormView and then SetFormView, so the captions and the machine list
            // exist before any account data is shown.
            m_frmSellDef.Load += new EventHandler(m_frmSellDef_Load);
            m_frmSellDef.cboAccountKind.SelectedIndexChanged += new EventHandler(cboAccountKind_SelectedIndexChanged);
            // txtAmount, txtMoney, txtOldCode and txtNewCode share the decimal filter
            // txtText_KeyPress. The device number, device address, new user id and saving number
            // boxes use the digits-only txtText1_KeyPress.
            m_frmSellDef.txtAmount.KeyPress += new KeyPressEventHandler(txtText_KeyPress);
            m_frmSellDef.txtMoney.KeyPress += new KeyPressEventHandler(txtText_KeyPress);
            // The KeyUp handlers recompute the paired field after each key, so amount and money
            // follow each other in both directions.
            m_frmSellDef.txtMoney.KeyUp += new KeyEventHandler(txtMoney_KeyUp);
            m_frmSellDef.txtAmount.KeyUp += new KeyEventHandler(txtAmount_KeyUp);
            m_frmSellDef.txtAmount.MouseDown += new MouseEventHandler(txtAmount_MouseDown);
            m_frmSellDef.txtMoney.MouseDown += new MouseEventHandler(txtMoney_MouseDown);
            // btnWrite_Click is abstract, so the subclass override is what runs when this button
            // is clicked.
            m_frmSellDef.btnWrite.Click += new EventHandler(btnWrite_Click);
            m_frmSellDef.cboAmount.SelectedIndexChanged += new EventHandler(cboAmount_SelectedIndexChanged);
            m_frmSellDef.btnRead.Click += new EventHandler(btnRead_Click);
            m_frmSellDef.btnPrint.Click += new EventHandler(btnPrint_Click);
            // Both date pickers share one handler, which turns the day count between them into an
            // amount.
            m_frmSellDef.dtpBeginDate.ValueChanged += new EventHandler(dtpDate_ValueChanged);
            m_frmSellDef.dtpEndDate.ValueChanged += new EventHandler(dtpDate_ValueChanged);
            m_frmSellDef.txtDeviceNo.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmSellDef.txtDeviceAddress.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmSellDef.cboMachineName.SelectedIndexChanged += new EventHandler(cboMachineName_SelectedIndexChanged);
            m_frmSellDef.txtNewUserId.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmSellDef.btnQuery.Click += new EventHandler(btnQuery_Click);
            m_frmSellDef.chkNoCharge.CheckedChanged += new EventHandler(chkNoCharge_CheckedChanged);
            m_frmSellDef.numSavingNo.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmSellDef.txtNewCode.KeyPress += new KeyPressEventHandler(txtText_KeyPress);
            m_frmSellDef.txtOldCode.KeyPress += new KeyPressEventHandler(txtText_KeyPress);

            // The title label and the close picture act as the window frame: the three mouse
            // handlers drag the form and picClose closes it.
            m_frmSellDef.picClose.Click += new EventHandler(picClose_Click);
            m_frmSellDef.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            m_frmSellDef.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            m_frmSellDef.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
        }

        //设置窗体显示
        protected virtual void SetFormView()
        {
            // The totals stay at zero when no account is found or when it has no charge rows of
            // the counted kinds.
            double dTotalChargeAmount = 0;
            int iTotalChargeCount = 0;

            bool bExistAccount = false;
            // The account kind id comes from the combo text, so every query below matches only the
            // kind currently selected.
            int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            int iUserId;

            //查询账户
            if (int.TryParse(m_frmSellDef.txtUserId.Text.Trim(), out iUserId))
            {
                // Empty or non-numeric text in txtUserId skips this lookup and leaves
                // bExistAccount false. Control then goes to the else branch, which shows bare
                // captions and clears the detail list.
                string[] aField = { "*" };
                string[] aTable = { "UserInfo", "Account", "Price" };
                // The join, relation, value and logic arrays line up by position: U_Id = AC_UserId
                // and AC_PriceId = P_Id and P_AccKindId = the selected kind and U_Id = the entered
                // user and AC_Enabled = 1.
                string[] aJoinField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
                string[] aValue = { "AC_UserId", "P_Id", iAccountKindId.ToString(), iUserId.ToString(), "1" };
                string[] aLogic = { "and", "and", "and", "and", "" };
                string[] aRelation = { "=", "=", "=", "=", "=" };
                string sPostfix = "order by U_Id";
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable, aField, aJoinField, aRelation, aValue, aLogic, sPostfix))
                {
                    // Only the first row in U_Id order is used, and it fills the meter serial and
                    // start code boxes.
                    if (clsDataReader.Read())
                    {
                        int.Parse(clsDataReader["AC_Id"].ToString());

                        //找到账户
                        bExistAccount = true;
                        m_frmSellDef.txtMeterSn.Text = clsDataReader["AC_MeterSn"].ToString();
                        m_frmSellDef.txtOldCode.Text = clsDataReader["AC_StartCode"].ToString();
                    }
                }
            }

            //找到账户
            if (bExistAccount)
            {
                //客户订制接口
                int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                // The customer kind is read from the ini file on each call, with 0 as the default.
                // A value that is not an integer makes int.Parse throw, and the calling handler
                // reports that in a message box.
                Customer_Base clsCustomerBase = CustomerFactoty.Create(iCustomerKind);

                // The customer's ordering string is stored in lstvDetail.Tag and is also the
                // postfix of the change-meter query below.
                m_frmSellDef.lstvDetail.Tag = clsCustomerBase.GetOrderFieldForDetail();
                clsCustomerBase.SetFormView(m_frmSellDef);

                //显示客户详细资料
                string[] aField1 = { "*" };
                // Lists the detail rows whose D_KindId is in the set (16) for this user and
                // account kind, and puts them into the change-meter list rather than lstvDetail.
                string[] aTable1 = { "Detail", "Account", "Price", "DetailKind" };
                string[] aJoinField1 = { "D_KindId", "D_AccountId", "AC_PriceId", "AC_UserId", "P_AccKindId", "D_KindId" };
                string[] aValue1 = { "DK_Id", "AC_Id", "P_Id", iUserId.ToString(), iAccountKindId.ToString(), "(16)" };
                string[] aLogic1 = { "and", "and", "and", "and", "and", "" };
                string[] aRelation1 = { "=", "=", "=", "=", "=", "in" };
                string sPostfix1 = clsCustomerBase.GetOrderFieldForDetail();
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable1, aField1, aJoinField1, aRelation1, aValue1, aLogic1, sPostfix1))
                {
                    // The list is cleared first, so repeated calls replace the rows instead of
                    // appending to them.
                    m_frmSellDef.lstvChangeMeterInfo.Items.Clear(); 
                    while (clsDataReader.Read())
                    {
                        ListViewItem clsListVItem = new ListViewItem();
                        // The first column shows D_Id as text, while Tag keeps the same value
                        // parsed as a long.
                        clsListVItem = m_frmSellDef.lstvChangeMeterInfo.Items.Add(clsDataReader["D_Id"].ToString().Trim());
                        clsListVItem.Tag = long.Parse(clsDataReader["D_Id"].ToString().Trim());
                        clsListVItem.SubItems.Add(clsDataReader["D_OldMeterSn"].ToString().Trim());
                        // The old and new codes go through double.Parse and back, which drops
                        // formatting: "12.50" shows as 12.5. A non-numeric code throws out of this
                        // method.
                        clsListVItem.SubItems.Add(double.Parse(clsDataReader["D_OldCode"].ToString().Trim()).ToString());
                        clsListVItem.SubItems.Add(clsDataReader["D_NewMeterSn"].ToString().Trim());
                        clsListVItem.SubItems.Add(double.Parse(clsDataReader["D_NewCode"].ToString().Trim()).ToString());
                        clsListVItem.SubItems.Add(clsDataReader["D_HappenDate"].ToString().Trim());
                        clsListVItem.SubItems.Add(clsDataReader["D_Remark"].ToString().Trim());
                    }
                }

                //统计总水量
                string[] aField3 = { "sum(D_ChargeAmount) As TotalChargeAmount", "count(*) As TotalChargeCount" };
                // The sum and count cover detail kinds 13, 14 and 23 only, so these totals are not
                // drawn from the rows shown in the change-meter list.
                string[] aTable3 = { "Detail", "Account", "Price", "DetailKind" };
                string[] aJoinField3 = { "D_KindId", "D_AccountId", "AC_PriceId", "AC_UserId", "P_AccKindId", "D_KindId" };
                string[] aValue3 = { "DK_Id", "AC_Id", "P_Id", iUserId.ToString(), iAccountKindId.ToString(), "(13,14,23)" };
                string[] aLogic3 = { "and", "and", "and", "and", "and", "" };
                string[] aRelation3 = { "=", "=", "=", "=", "=", "in" };
                string sPostfix3 = "";
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable3, aField3, aJoinField3, aRelation3, aValue3, aLogic3, sPostfix3))
                {
                    if (clsDataReader.Read())
                    {
                        // With no matching rows, SUM comes back as a database null, which converts
                        // to an empty string. The length test then keeps both totals at zero
                        // instead of passing it to double.Parse.
                        if (clsDataReader["TotalChargeAmount"].ToString().Length > 0)
                        {
                            dTotalChargeAmount = double.Parse(clsDataReader["TotalChargeAmount"].ToString());
                            // The (int) cast unboxes, so the provider must return COUNT as a
                            // 32-bit integer, or an InvalidCastException is raised.
                            iTotalChargeCount = (int)clsDataReader["TotalChargeCount"];
                        }
                    }
                }

                // Each total label is its ini caption followed by the number. For example, three
                // matching rows show the count caption followed by 3.
                m_frmSellDef.lblTotalChargeCount.Text = 
                    m_clsIniFile.ReadFile("frmSellDef", "lblTotalChargeCount").Trim() +
                    iTotalChargeCount.ToString();

                m_frmSellDef.lblTotalChargeAmount.Text = 
                    m_clsIniFile.ReadFile("frmSellDef", "lblTotalChargeAmount").Trim() + 
                    dTotalChargeAmount.ToString();
            }
            else
            {
                // Without an account, the labels show only their captions and the detail list is
                // emptied, but the change-meter list keeps its old rows.
                m_frmSellDef.lblTotalChargeCount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblTotalChargeCount").Trim();
                m_frmSellDef.lblTotalChargeAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblTotalChargeAmount").Trim();

                m_frmSellDef.lstvDetail.Items.Clear();
            }
        }

        //初始化窗体控件
        protected virtual void InitFormView()
        {
            //初始化标签控件
            m_frmSellDef.btnQuery.Text = m_clsIniFile.ReadFile("frmSellDef", "btnQuery").Trim();
            m_frmSellDef.btnRead.Text = m_clsIniFile.ReadFile("frmSellDef", "btnRead").Trim();
            m_frmSellDef.btnWrite.Text = m_clsIniFile.ReadFile("frmSellDef", "btnWrite").Trim();
            m_frmSellDef.btnPrint.Text = m_clsIniFile.ReadFile("frmSellDef", "btnPrint").Trim();
            m_frmSellDef.btnReturn.Text = m_clsIniFile.ReadFile("frmSellDef", "btnReturn").Trim();
            m_frmSellDef.grpUserInfo.Text = m_clsIniFile.ReadFile("frmSellDef", "grpUserInfo").Trim();
            m_frmSellDef.grpNewUserInfo.Text = m_clsIniFile.ReadFile("frmSellDef", "grpNewUserInfo").Trim();
            m_frmSellDef.grpAccount.Text = m_clsIniFile.ReadFile("frmSellDef", "grpAccount").Trim();

            // Captions come from the ini file, keyed by table and column names, so relabelling the
            // form means editing the ini file rather than this code.
            m_frmSellDef.lblUserId.Text = m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();
            m_frmSellDef.lblName.Text = m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim();
            m_frmSellDef.lblAddress.Text = m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
            m_frmSellDef.lblArea.Text = m_clsIniFile.ReadFile("UserInfo", "U_AreaId").Trim();
            m_frmSellDef.lblPhone.Text = m_clsIniFile.ReadFile("UserInfo", "U_Phone").Trim();
            m_frmSellDef.lblRemark.Text = m_clsIniFile.ReadFile("UserInfo", "U_Remark").Trim();

            // The new-user labels reuse the same UserInfo keys as the current-user labels, so both
            // groups always show the same captions.
            m_frmSellDef.lblNewUserId.Text = m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();
            m_frmSellDef.lblNewName.Text = m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim();
            m_frmSellDef.lblNewAddress.Text = m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
          
            m_frmSellDef.lblAccountKind.Text = m_clsIniFile.ReadFile("Price", "P_AccKindId").Trim();
            m_frmSellDef.lblPriceKind.Text = m_clsIniFile.ReadFile("Account", "AC_PriceId").Trim();
            m_frmSellDef.lblMoneyUnits.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            m_frmSellDef.lblBeginDate.Text = m_clsIniFile.ReadFile("frmSellDef", "lblBeginDate").Trim();
            m_frmSellDef.lblEndDate.Text = m_clsIniFile.ReadFile("frmSellDef", "lblEndDate").Trim();

            m_frmSellDef.lblDeviceNo.Text = m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim();
            m_frmSellDef.lblDeviceAddress.Text = m_clsIniFile.ReadFile("Account", "AC_DeviceAddress").Trim();
            m_frmSellDef.lblNewPriceKind.Text = m_clsIniFile.ReadFile("frmSellDef", "lblNewPriceKind").Trim();
            m_frmSellDef.lblNewMeterSn.Text = m_clsIniFile.ReadFile("frmSellDef", "lblNewMeterSn").Trim();
            m_frmSellDef.lblMeterSn.Text = m_clsIniFile.ReadFile("Account", "AC_MeterSn").Trim();
            m_frmSellDef.lblMachineName.Text = m_clsIniFile.ReadFile("Account", "AC_MachineId").Trim();

            m_frmSellDef.clmAmount.Text = m_clsIniFile.ReadFile("Detail", "D_ChargeAmount").Trim();
            m_frmSellDef.clmMoney.Text = m_clsIniFile.ReadFile("Detail", "D_ChargeMoney").Trim();
            m_frmSellDef.clmBalance.Text = m_clsIniFile.ReadFile("Detail", "D_Balance").Trim();
            m_frmSellDef.clmLastBalance.Text = m_clsIniFile.ReadFile("Detail", "D_LastBalance").Trim();
            m_frmSellDef.clmPrice.Text = m_clsIniFile.ReadFile("Price", "P_Price1").Trim();
            m_frmSellDef.clmDetailKind.Text = m_clsIniFile.ReadFile("Detail", "D_KindId").Trim();
            m_frmSellDef.clmHappenDate.Text = m_clsIniFile.ReadFile("Detail", "D_HappenDate").Trim();
            m_frmSellDef.clmRemark.Text = m_clsIniFile.ReadFile("Detail", "D_Remark").Trim();

            // These lines set the captions only; SetFormView appends the numbers to them later.
            m_frmSellDef.lblTotalChargeAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblTotalChargeAmount").Trim();
            m_frmSellDef.lblTotalChargeCount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblTotalChargeCount").Trim();

            // lblRemark is reset here from the frmSellDef section. This overrides the U_Remark
            // caption given to it above, because the later assignment wins.
            m_frmSellDef.lblAmountUnits.Text = "";
            m_frmSellDef.lblRemark.Text = m_clsIniFile.ReadFile("frmSellDef", "lblRemark").Trim();
            m_frmSellDef.chkNoCharge.Text = m_clsIniFile.ReadFile("frmSellDef", "chkNoCharge").Trim();

            m_frmSellDef.lblLastBalance.Text = m_clsIniFile.ReadFile("frmSellDef", "lblLastBalance").Trim();
            m_frmSellDef.lblBalance.Text = m_clsIniFile.ReadFile("frmSellDef", "lblBalance").Trim();
            m_frmSellDef.lblSavingNo.Text = m_clsIniFile.ReadFile("frmSellDef", "lblSavingNo").Trim();
            m_frmSellDef.clmSavingNo.Text = m_clsIniFile.ReadFile("Detail", "D_SavingNo").Trim();
            
            m_frmSellDef.pgeShowAccount.Text = m_clsIniFile.ReadFile("frmSellDef", "pgeShowAccount").Trim();
            m_frmSellDef.pgeShowDetail.Text = m_clsIniFile.ReadFile("frmSellDef", "pgeShowDetail").Trim();

            m_frmSellDef.pgeChangeMeterInfo.Text = m_clsIniFile.ReadFile("frmSellDef", "pgeChangeMeterInfo").Trim();
            m_frmSellDef.lblNewCode.Text = m_clsIniFile.ReadFile("Detail", "D_NewCode").Trim();
            m_frmSellDef.lblOldCode.Text = m_clsIniFile.ReadFile("frmSellDef", "lblStartCode").Trim();

            // Setting the pickers can raise ValueChanged and run dtpDate_ValueChanged. Both dates
            // are today, so txtAmount becomes 0, and txtAmount_KeyUp returns early if no price
            // kind is selected.
            m_frmSellDef.dtpBeginDate.Value = DateTime.Now;
            m_frmSellDef.dtpEndDate.Value = DateTime.Now;

            m_frmSellDef.chkStoredAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "chkStoredAmount").Trim();

            m_frmSellDef.clmDetailId.Text = m_clsIniFile.ReadFile("Detail", "D_Id").Trim();
            m_frmSellDef.clmOldMeterSn.Text = m_clsIniFile.ReadFile("Detail", "D_OldMeterSn").Trim();
            m_frmSellDef.clmOldCode.Text = m_clsIniFile.ReadFile("Detail", "D_OldCode").Trim();
            m_frmSellDef.clmNewMeterSn.Text = m_clsIniFile.ReadFile("Detail", "D_NewMeterSn").Trim();
            m_frmSellDef.clmNewCode.Text = m_clsIniFile.ReadFile("Detail", "D_NewCode").Trim();
            m_frmSellDef.clmChangeDate.Text = m_clsIniFile.ReadFile("Detail", "D_HappenDate").Trim();
            m_frmSellDef.clmChangeRemark.Text = m_clsIniFile.ReadFile("Detail", "D_Remark").Trim();

            //初始仪表信息
            m_frmSellDef.cboMachineName.Items.Clear();
            // The machine combo is cleared and refilled from the Machine table in M_Id order, so
            // combo positions follow M_Id order.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Machine","Order by M_Id"))
            {
                while (clsDataReader.Read())
                {
                    m_frmSellDef.cboMachineName.Items.Add(clsDataReader["M_Name"].ToString().Trim());
                }
            }	

            // Overrides can change these visibility defaults. The KeyUp handlers use balances only
            // while lblBalance is visible, and this method does not change that label.
            m_frmSellDef.grpNewUserInfo.Visible = false;
            m_frmSellDef.grpSaving.Visible = true;
            m_frmSellDef.chkStoredAmount.Visible = false;
        }

        //检查录入参数
        protected virtual bool CheckText()
        {
            //权限判断
            //表名
            string[] aTable = { "Area_Operator" };
            //查询字段
            string[] aField = { "AO_AreaId", "AO_OperatorId" };
            //表达式参数值
            string[] aValue = { m_clsDbOperate.GetFieldValue("UserInfo", "U_AreaId", "U_Id", "=", int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "-1"), OperatorEntityCtr.CurOperator.Id.ToString() };
            //表达式联系
            string[] aLogic = { "and", "" };
            //表达式关系
            string[] aRelation = { "=", "=" };

            // Building aValue calls int.Parse on txtUserId, so empty or non-numeric text throws
            // before any message and the caller has to catch it. The area id falls back to -1 for
            // an unknown user. CheckRecord looks for an Area_Operator row that pairs that area
            // with the current operator, and a match stops the check with Message58.
            if (m_clsDbOperate.CheckRecord(aTable, aField, aRelation, aValue, aLogic))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message58"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The remaining checks run in order and only the first failure is reported. Each is
            // tested on trimmed text, so a box holding only spaces counts as empty.
            if (m_frmSellDef.cboAccountKind.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message1"), "",
                   MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (m_frmSellDef.cboPriceKind.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message2"), "",
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (m_frmSellDef.txtAmount.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message3"), "",
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (m_frmSellDef.txtMoney.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message4"), "",
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //账户开关
            int iStatus = int.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id", "=", int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "1"));
            // An unknown user reads as the default "1", so only a stored status of 5 blocks the
            // sale here.
            if (iStatus == 5)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message48"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Reaching this line means every check passed. The method reads the form and the
            // database but changes neither.
            return true;
        }

        //得到账户实体
        private AccountEntity GetAccountEntity(CardEntity clsCardEntity,string sAccountName)
        {
            // Called from btnRead_Click once per account kind found for the card. The meter kind
            // comes from AccountKind by the kind name, or -1 when no kind has that name.
            // MeterFactoty picks the meter logic, and that object builds the entity from the card
            // data and the account kind id, replacing the blank entity created here.
            AccountEntity clsAccountEntity = new AccountEntity();

            //查询指定账户类型常规参数设置
            int iMeterKindId = int.Parse(
                m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(sAccountName.Trim()), "-1"));
            int iAccountKindId = AccountKindEntityCtr.NameToId(sAccountName.Trim());
            Meter_Base clsMeterBase = MeterFactoty.Create(iMeterKindId);
            clsAccountEntity = clsMeterBase.GetAccountEntity(clsCardEntity, iAccountKindId);

            return clsAccountEntity;
        }

        //得到收费实体
        protected virtual DetailEntity GetDetailEntity()
        {
            // Returns the user's first detail row of kinds 13, 14, 15, 16, 22, 23 and 47 for the
            // selected price, under the customer's ordering. When no row exists, only the two
            // balances are set to zero and every other field keeps its default.
            DetailEntity clsDetailEntity = new DetailEntity();

            //得到输入信息
            int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
            // int.Parse on txtUserId throws on empty text, so a user must be loaded before this is
            // called.
            int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());

            //查询用户最后一次交易历史记录这次交易的时间差
            string[] aField = { "*" };
            string[] aTable = { "UserInfo", "Account", "Price", "Detail" };
            string[] aJoinField = { "U_Id", "AC_PriceId", "AC_Id", "U_Id", "P_Id", "D_KindId", "AC_Enabled" };
            string[] aValue = { "AC_UserId", "P_Id", "D_AccountId", iUserId.ToString(), iPriceId.ToString(), "(13,14,15,16,22,23,47)", "1" };
            string[] aLogic = { "and", "and", "and", "and", "and", "and", "" };
            string[] aRelation = { "=", "=", "=", "=","=", "in", "=" };
            // The postfix comes from the customer object, so which row is read first depends on
            // the customer kind configured in the ini file.
            int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
            Customer_Base clsCustomerBase = CustomerFactoty.Create(iCustomerKind);
            string sPostfix = clsCustomerBase.GetOrderFieldForDetail();

            //得到客户上次结余量
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable, aField, aJoinField, aRelation, aValue, aLogic, sPostfix))
            {
                if (clsDataReader.Read())
                {
                    clsDetailEntity.Id = long.Parse(clsDataReader["D_Id"].ToString());
                    // These (int) casts unbox directly, so each of these columns must come back as
                    // a 32-bit integer. The money columns go through text and double.Parse
                    // instead.
                    clsDetailEntity.AccountId = (int)clsDataReader["D_AccountId"];
                    clsDetailEntity.SavingNo = (int)clsDataReader["D_SavingNo"];
                    clsDetailEntity.TotalSavingNo = (int)clsDataReader["D_TotalSavingNo"];
                    clsDetailEntity.ChargeAmount = double.Parse(clsDataReader["D_ChargeAmount"].ToString());
                    clsDetailEntity.ChargeMoney = double.Parse(clsDataReader["D_ChargeMoney"].ToString());
                    clsDetailEntity.BaseMoney = double.Parse(clsDataReader["D_BaseMoney"].ToString());
                    clsDetailEntity.OtherMoney1 = double.Parse(clsDataReader["D_OtherMoney1"].ToString());
                    clsDetailEntity.OtherMoney2 = double.Parse(clsDataReader["D_OtherMoney2"].ToString());
                    clsDetailEntity.PriceRateMoney = double.Parse(clsDataReader["D_PriceRateMoney"].ToString());
                    clsDetailEntity.CardUpdateNo = (int)clsDataReader["D_CardUpdateNo"];
                    clsDetailEntity.PriceUpdateNo = (int)clsDataReader["D_PriceUpdateNo"];
                    clsDetailEntity.KindId = (int)clsDataReader["D_KindId"];
                    clsDetailEntity.OperatorId = (int)clsDataReader["D_OperatorId"];
                    clsDetailEntity.LastBalance = double.Parse(clsDataReader["D_LastBalance"].ToString());
                    clsDetailEntity.Balance = double.Parse(clsDataReader["D_Balance"].ToString());
                    clsDetailEntity.BrushFlag = (int)clsDataReader["D_BrushFlag"];
                }
                else
                {
                    clsDetailEntity.LastBalance = 0;
                    clsDetailEntity.Balance = 0;
                }
            }

            return clsDetailEntity;

        }

        /// <summary>
        /// InitFormView runs first, so the labels and machine list exist before SetFormView fills
        /// in account data. An exception from either is shown in a message box instead of escaping
        /// the Load event.
        /// </summary>
        protected virtual void m_frmSellDef_Load(object sender, EventArgs e)
        {
            try
            {
                InitFormView();
                SetFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Counts whole days between the picker dates, ignoring time of day. For example, a begin
        /// on the 1st and an end on the 4th gives 3, and an end before the begin gives a negative
        /// count.
        /// </summary>
        protected virtual void dtpDate_ValueChanged(object sender, EventArgs e)
        {
            //计算天数
            TimeSpan clsTimeSpan = new TimeSpan();
            clsTimeSpan = m_frmSellDef.dtpEndDate.Value.Date - m_frmSellDef.dtpBeginDate.Value.Date;
            int iTimeSpan = clsTimeSpan.Days;
            m_frmSellDef.txtAmount.Text = iTimeSpan.ToString();
            // txtAmount_KeyUp gets null for its key arguments and never reads them, so this call
            // recomputes the money from the new day count.
            txtAmount_KeyUp(sender, null);
        }

        /// <summary>
        /// Changing the account kind reloads the account view, clears the amount, money and amount
        /// choice, and disables printing.
        /// </summary>
        protected virtual void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SetFormView();
                m_frmSellDef.txtAmount.Text = "";
                m_frmSellDef.txtMoney.Text = "";
                // Setting SelectedIndex to -1 can raise cboAmount_SelectedIndexChanged, which
                // copies the now-empty combo text into txtAmount and clears the money through the
                // amount handler.
                m_frmSellDef.cboAmount.SelectedIndex = -1;
                m_frmSellDef.btnPrint.Enabled = false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        protected virtual void chkNoCharge_CheckedChanged(object sender, EventArgs e)
        {
         
        }

        /// <summary>
        /// Looks up the meter kind for the selected account kind, or -1 when the name is unknown.
        /// The meter object made from it derives the device address from the form's current
        /// contents.
        /// </summary>
        protected virtual void cboMachineName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //查询指定账户类型常规参数设置
                int iMeterKindId = int.Parse(
                    m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                Meter_Base clsMeterBase = MeterFactoty.Create(iMeterKindId);
                m_frmSellDef.txtDeviceAddress.Text = clsMeterBase.GetDeviceAddress(m_frmSellDef).ToString();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            
        }

        protected virtual void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // iFind records whether any charge row exists; without one, the operator gets
                // Message41 and nothing is printed.
                bool iFind = false;

                //得到客户信息和一些默认参数
                int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                // iAccountId holds the id that AccountKindEntityCtr.NameToId returns for the
                // selected account kind text, and it is passed on to PrintInvoice.
                int iAccountId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
                long iDetalId=0;

                //查询最近一条收费记录
                string[] aField = { "*" };
                string[] aTable = { "UserInfo", "Account", "Price", "Detail" };
                string[] aJoinField = { "U_Id", "AC_PriceId", "AC_Id", "U_Id", "P_Id", "D_KindId", "AC_Enabled" };
                // The kind list here (13, 14, 15, 16, 23) leaves out 22 and 47 from
                // GetDetailEntity's list. Rows are ordered by D_HappenDate descending, so the
                // newest matching row supplies the detail id.
                string[] aValue = { "AC_UserId", "P_Id", "D_AccountId", iUserId.ToString(), iPriceId.ToString(), "(13,14,15,16,23)", "1" };
                string[] aLogic = { "and", "and", "and", "and", "and", "and", "" };
                string[] aRelation = { "=", "=", "=", "=", "=", "in","=" };
                string sPostfix = "order by D_HappenDate Desc";

                //得到客户上次结余量
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable, aField, aJoinField, aRelation, aValue, aLogic, sPostfix))
                {
                    if (clsDataReader.Read())
                    {
                        iDetalId = long.Parse(clsDataReader["D_Id"].ToString());
                        iFind = true;
                    }
                }

                if (!iFind)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message41").Trim(), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //发票打印确认
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message33"), "",
                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    //客户订制接口
                    int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                    Customer_Base clsCustomerBase = CustomerFactoty.Create(iCustomerKind);
                    // Printing runs only after a Yes answer. The customer object receives the
                    // user, price, account kind and detail ids and does the printing.
                    clsCustomerBase.PrintInvoice(iUserId, iPriceId, iAccountId, iDetalId);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        protected virtual void btnRead_Click(object sender, EventArgs e)
        {
            CardEntity clsCardEntity = new CardEntity();

            try
            {
                // Controls are disabled and lists cleared before anything is read, so a failure at
                // any later step leaves the form emptied with writing disabled.
                m_frmSellDef.btnWrite.Enabled=false;
                m_frmSellDef.btnPrint.Enabled = false;
                m_frmSellDef.txtAmount.Enabled = false;
                m_frmSellDef.txtMoney.Enabled = false;
                m_frmSellDef.cboAmount.Enabled = false;
                m_frmSellDef.cboAccountKind.Enabled = false;

                m_frmSellDef.cboPriceKind.Items.Clear();
                m_frmSellDef.cboAmount.Items.Clear();
                m_frmSellDef.cboAccountKind.Items.Clear();

                m_frmSellDef.lstvAccount.Clear();

                m_frmSellDef.txtAmount.Text = "";
                m_frmSellDef.txtMoney.Text = "";
                m_frmSellDef.cboAmount.SelectedIndex = -1;
                
                m_frmSellDef.txtName.Text = "";
                // txtUserId is cleared here. SetFormView, called further down, finds an account
                // only if this box holds an integer by the time it runs.
                m_frmSellDef.txtUserId.Text = "";
                m_frmSellDef.txtAddress.Text = "";
                m_frmSellDef.txtPhone.Text = "";
                m_frmSellDef.txtArea.Text = "";

                //判断注册表是否设置了卡表的机玉类型,若没有则提示用户返回;若设置继续
                int iReaderKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
                int iUserSysKind = CardFactory.GetUserSysKind(iReaderKind);
                // A result of -1 from GetUserSysKind means there is no card system for this reader
                // kind, which is reported with Message21.
                if (iUserSysKind == -1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message21").Trim(), "", 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                Card_Base clsCardBase = CardFactory.Create(iUserSysKind);

                //读卡
                if (!clsCardBase.ReadCardData(ref clsCardEntity))
                {
                    // ReadCardData fills clsCardEntity through ref. A false result means the card
                    // could not be read, and Message8 is shown.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "", 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //1.卡分类检查
                if (clsCardEntity.m_iCardKind != 1)
                {
                    // Only card kind 1 is accepted; any other value ends the read with Message22.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message22").Trim(), "", 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //查询卡序列
                string[] aField1 = { "*" };
                // Finds the owner of the card's meter number among enabled accounts whose user
                // status is 2 or 5, taking the first in AC_Id order. No match also ends the read
                // with Message22.
                string[] aTable1 = { "UserInfo", "Account" };
                string[] aJoinField1 = { "U_Id", "AC_MeterNo", "AC_Enabled","U_Status" };
                string[] aValue1 = { "AC_UserId", clsCardEntity.m_iMeterNo.ToString(), "1","(2,5)" };
                string[] aLogic1 = { "and", "and", "and","" };
                string[] aRelation1 = { "=", "=", "=","in" };
                string sPostfix1 = "order by AC_Id";
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable1, aField1, aJoinField1, aRelation1, aValue1, aLogic1, sPostfix1))
                {
                    if (clsDataReader.Read())
                    {
                        // m_iUserId, exposed as UserId, carries this user into the account-kind
                        // query below.
                        m_iUserId = (int)clsDataReader["U_Id"];
                    }
                    else
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message22").Trim(), "", 
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }


                //查询卡可能对应的账户类型
                string[] aField2 = { "*" };
                // The kinds offered belong to this user and meter number, come from enabled
                // accounts, and have a meter kind whose MK_SysId equals the card system in use.
                // They are ordered by AK_Id.
                string[] aTable2 = { "UserInfo", "Account", "Price", "AccountKind","MeterKind" };
                string[] aJoinField2 = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "MK_SysId", "AC_Enabled", "AC_MeterNo" };
                string[] aValue2 = { "AC_UserId", "P_Id", "AK_Id", "MK_Id", m_iUserId.ToString(), iUserSysKind.ToString(), "1", clsCardEntity.m_iMeterNo.ToString() };
                string[] aLogic2 = { "and", "and", "and", "and", "and", "and","and", "" };
                string[] aRelation2 = { "=", "=", "=", " = ", "=", "=","=", "=" };
                string sPostfix2 = "order by AK_Id";
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable2, aField2, aJoinField2, aRelation2, aValue2, aLogic2, sPostfix2))
                {
                    // The combo is cleared again right before filling, so it holds exactly the
                    // rows of this query.
                    m_frmSellDef.cboAccountKind.Items.Clear();
                    while (clsDataReader.Read())
                    {
                        m_frmSellDef.cboAccountKind.Items.Add(clsDataReader["AK_Name"].ToString().Trim());
                    }
                }

                //2.权限检查客户卡权限
                if (m_frmSellDef.cboAccountKind.Items.Count > 0)
                {
                    // Selecting index 0 raises cboAccountKind_SelectedIndexChanged, which runs
                    // SetFormView and clears the inputs before the loop below.
                    m_frmSellDef.cboAccountKind.SelectedIndex = 0;
                }
                // For each account kind found, the meter logic rebuilds the account entity from
                // the card data and AccountEntityCtr.Update saves it. An exception on one kind
                // skips the kinds after it.
                for (int i = 0; i < m_frmSellDef.cboAccountKind.Items.Count; i++)
                {
                    AccountEntity clsAccountEntity = new AccountEntity();
                    clsAccountEntity = GetAccountEntity(clsCardEntity, m_frmSellDef.cboAccountKind.Items[i].ToString().Trim());
                    AccountEntityCtr.Update(clsAccountEntity);
                }

                // SetFormView runs once more after the updates, so the view reflects the saved
                // account data.
                SetFormView();

                // Only these two controls are re-enabled. The amount box, money box, amount choice
                // and print button stay disabled as far as this method goes.
                m_frmSellDef.btnWrite.Enabled = true;
                m_frmSellDef.cboAccountKind.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Closes the form, the same as picClose_Click.
        /// </summary>
        protected virtual void btnReturn_Click(object sender, EventArgs e)
        {
            m_frmSellDef.Close();
        }

        /// <summary>
        /// A right click only shows Message7 and does nothing else with the box.
        /// </summary>
        protected virtual void txtAmount_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message7").Trim(), "",
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Shows the same right-click message as the amount box.
        /// </summary>
        protected virtual void txtMoney_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message7").Trim(), "",
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Computes money from the typed amount and, when lblBalance is visible, shows the last
        /// stored balance. dtpDate_ValueChanged and cboAmount_SelectedIndexChanged also call it
        /// directly with a null KeyEventArgs, which works because e is never read.
        /// </summary>
        protected virtual void txtAmount_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Nothing is computed until a price kind is chosen, because the price is looked up
                // by its name.
                if (m_frmSellDef.cboPriceKind.SelectedIndex == -1)
                {
                    return;
                }

                if (m_frmSellDef.txtAmount.Text.Trim().Length > 0)
                {
                    //查询账户类型
                    int iMeterKind = int.Parse(
                        m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base clsMeterBase = MeterFactoty.Create(iMeterKind);
                    // A lone separator cannot be parsed as a number, so both boxes are cleared
                    // instead of letting double.Parse throw.
                    if (m_frmSellDef.txtAmount.Text.Trim() == "."
                          || m_frmSellDef.txtAmount.Text.Trim() == ",")
                    {
                        m_frmSellDef.txtMoney.Text = "";
                        m_frmSellDef.txtAmount.Text = "";
                        return;
                    }
                    double dRate = double.Parse(
                          m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                    // The price is P_Price1 found by price name, or -1 when no price has that
                    // name. The square value is U_Square of the current user, also -1 when the
                    // user is unknown.
                    double dPrice = double.Parse(
                          m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                    double dAmount = double.Parse(m_frmSellDef.txtAmount.Text.Trim());
                    double dSquare = double.Parse(
                          m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=", int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "-1"));

                    // The result of GetMoney is rounded to two decimals through F2 text and parsed
                    // back, which also drops trailing zeros: 12.5 becomes "12.50" and then shows
                    // as 12.5.
                    m_frmSellDef.txtMoney.Text =
                        double.Parse(clsMeterBase.GetMoney(dSquare, dAmount, dPrice).ToString("F2").Trim()).ToString();
                    // Both balances reset to 0 on every key and are filled again only when the
                    // balance label is visible.
                    m_frmSellDef.txtBalance.Text = "0";
                    m_frmSellDef.txtLastBalance.Text = "0";

                    //显示客户结余量信息
                    if (m_frmSellDef.lblBalance.Visible)
                    {
                        //得到输入信息
                        DetailEntity clsDetailEntity = new DetailEntity();
                        int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                        int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                        string[] aField = { "*" };
                        string[] aTable = { "UserInfo", "Account", "Price", "Detail" };
                        string[] aJoinField = { "U_Id", "AC_PriceId", "AC_Id", "U_Id", "P_Id", "D_KindId", "AC_Enabled" };
                        // Repeats GetDetailEntity's query for the first row of the same kinds
                        // under the customer's ordering, but keeps only the two balances.
                        string[] aValue = { "AC_UserId", "P_Id", "D_AccountId", iUserId.ToString(), iPriceId.ToString(), "(13,14,15,16,22,23,47)", "1" };
                        string[] aLogic = { "and", "and", "and", "and", "and", "and","" };
                        string[] aRelation = { "=", "=", "=", "=", "=", "in","=" };
                        
                        int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                        Customer_Base clsCustomerBase = CustomerFactoty.Create(iCustomerKind);
                        string sPostfix = clsCustomerBase.GetOrderFieldForDetail();

                        //得到客户上次结余量
                        using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable, aField, aJoinField, aRelation, aValue, aLogic, sPostfix))
                        {
                            if (clsDataReader.Read())
                            {
                                clsDetailEntity.LastBalance = double.Parse(clsDataReader["D_LastBalance"].ToString());
                                clsDetailEntity.Balance = double.Parse(clsDataReader["D_Balance"].ToString());
                            }
                            else
                            {
                                clsDetailEntity.LastBalance = 0;
                                clsDetailEntity.Balance = 0;
                            }
                        }

                        // Both boxes show the stored Balance of that row, because no units are
                        // split off from the money here. The row's LastBalance is read but not
                        // displayed.
                        double dLastBalance = clsDetailEntity.Balance;
                        m_frmSellDef.txtLastBalance.Text = dLastBalance.ToString();
                        m_frmSellDef.txtBalance.Text = dLastBalance.ToString();
                    }
                }
                else
                {
                    m_frmSellDef.txtMoney.Text = "";
                    m_frmSellDef.txtAmount.Text = "";
                }

            }
            catch (Exception ex)
            {
                // On any failure the message is shown and only txtAmount is cleared, so txtMoney
                // keeps its previous text.
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
                m_frmSellDef.txtAmount.Text = "";
            }
        }

        //cboAmount选择改变,针对IC卡收费或其他
        protected virtual void cboAmount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the chosen amount into the text box and reuses the amount handler, passing
            // null for the unused key arguments.
            m_frmSellDef.txtAmount.Text = m_frmSellDef.cboAmount.Text.Trim();

            //引发txtAmount_KeyUp事件
            txtAmount_KeyUp(sender, null);
        }

        /// <summary>
        /// Works the opposite way to txtAmount_KeyUp: it computes the amount from the typed money
        /// and the price. With balances shown, it converts money plus the last balance into whole
        /// units and a remainder.
        /// </summary>
        protected virtual void txtMoney_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_frmSellDef.cboPriceKind.SelectedIndex == -1)
                {
                    return;
                }

                if (m_frmSellDef.txtMoney.Text.Trim().Length > 0)
                {
                    if (m_frmSellDef.txtMoney.Text.Trim() == "."
                         || m_frmSellDef.txtMoney.Text.Trim() == ",")
                    {
                        m_frmSellDef.txtMoney.Text = "";
                        m_frmSellDef.txtAmount.Text = "";
                        return;
                    }

                    //查询账户类型
                    int iMeterKind = int.Parse(
                        m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base clsMeterBase = MeterFactoty.Create(iMeterKind);

                    double dRate = double.Parse(
                          m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                    double dPrice = double.Parse(
                          m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                    double dMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());

                    // The amount is money divided by price, rounded to two decimals, so 10 at a
                    // price of 4 gives 2.5. With the balance label visible, this value is replaced
                    // further down.
                    m_frmSellDef.txtAmount.Text =
                        double.Parse((dMoney / dPrice).ToString("F2").Trim()).ToString();
                    m_frmSellDef.txtBalance.Text = "0";
                    m_frmSellDef.txtLastBalance.Text = "0";

                    //显示客户结余量信息
                    if (m_frmSellDef.lblBalance.Visible)
                    {
                        //得到输入信息
                        DetailEntity clsDetailEntity = new DetailEntity();
                        int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                        int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                        string[] aField = { "*" };
                        string[] aTable = { "UserInfo", "Account", "Price", "Detail" };
                        string[] aJoinField = { "U_Id", "AC_PriceId", "AC_Id", "U_Id", "P_Id", "D_KindId", "AC_Enabled" };
                        string[] aValue = { "AC_UserId", "P_Id", "D_AccountId", iUserId.ToString(), iPriceId.ToString(), "(13,14,15,16,22,23,47)", "1" };
                        string[] aLogic = { "and", "and", "and", "and", "and", "and","" };
                        string[] aRelation = { "=", "=", "=", "=", "=", "in","=" };
                        int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                        Customer_Base clsCustomerBase = CustomerFactoty.Create(iCustomerKind);
                        string sPostfix = clsCustomerBase.GetOrderFieldForDetail();

                        //得到客户上次结余量
                        using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(aTable, aField, aJoinField, aRelation, aValue, aLogic, sPostfix))
                        {
                            if (clsDataReader.Read())
                            {
                                clsDetailEntity.LastBalance = double.Parse(clsDataReader["D_LastBalance"].ToString());
                                clsDetailEntity.Balance = double.Parse(clsDataReader["D_Balance"].ToString());
                            }
                            else
                            {
                                clsDetailEntity.LastBalance = 0;
                                clsDetailEntity.Balance = 0;
                            }
                        }

                        // The previous row's Balance becomes the carried-in amount for this sale.
                        double dLastBalance = clsDetailEntity.Balance;
                        m_frmSellDef.txtLastBalance.Text = dLastBalance.ToString();
                        //输入的金额加上上次结余量得到总金额
                        long a = System.Convert.ToInt64(dPrice * 100000);
                        long b = System.Convert.ToInt64((dMoney + dLastBalance) * 100000);
                        // Continuing that example, b % a = 130000, so the balance is 1.3, and b /
                        // a = 4 whole units. A price of zero makes a zero, so % throws
                        // DivideByZeroException, which the catch reports.
                        double balance = (b % a) / 100000.0;
                        m_frmSellDef.txtBalance.Text = balance.ToString();
                        // This overwrites the two-decimal amount set above with the whole-unit
                        // count.
                        m_frmSellDef.txtAmount.Text = (b / a).ToString().Trim();

                    }
                }
                else
                {
                    m_frmSellDef.txtAmount.Text = "";
                    m_frmSellDef.txtMoney.Text = "";
                }

            }
            catch (Exception ex)
            {
                // On any failure only txtMoney is cleared, so txtAmount keeps what it last held.
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
                m_frmSellDef.txtMoney.Text = "";
            }
        }
        /// <summary>
        /// Digits-only filter: any key other than 0 to 9 or Backspace (char 8) is replaced with
        /// char 0, so the control does not insert it.
        /// </summary>
        protected virtual void txtText1_KeyPress(object sender, KeyPressEventArgs e)
        {
             try
            {
   
             //只能输入数字或Backspace键
                if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8)
                {
                    e.KeyChar = (char)0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
    

        }

        /// <summary>
        /// Decimal filter: digits, '.', ',' and Backspace pass. At most one separator of either
        /// kind is allowed, and none into an empty box.
        /// </summary>
        protected virtual void txtText_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                //只能输入数字,.小数点,,逗号或Backspace键
                if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '.' && e.KeyChar != ',' && e.KeyChar != (char)8)
                {
                    // A rejected key becomes char 0. The checks below act only on '.' and ',', so
                    // char 0 passes through them unchanged.
                    e.KeyChar = (char)0;
                }

                // Backspace skips all separator rules, so deleting always works.
                if (e.KeyChar != (char)8)
                {
                    TextBox txtText = (TextBox)(sender);
                    // A second ',' or '.' is refused when the same character is already in the
                    // box, so typing '.' into "12.5" does nothing.
                    if (txtText.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == ',')
                    {
                        e.KeyChar = (char)0;
                        return;
                    }
                    if (txtText.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == '.')
                    {
                        e.KeyChar = (char)0;
                        return;
                    }
                    // Mixing separators is also refused: '.' is blocked once ',' is present, and
                    // ',' is blocked once '.' is present.
                    if (txtText.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == '.' && txtText.Text.IndexOf(',') >= 0)
                    {
                        e.KeyChar = (char)0;
                        return;
                    }
                    if (txtText.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == ',' && txtText.Text.IndexOf('.') >= 0)
                    {
                        e.KeyChar = (char)0;
                        return;
                    }

                    // A separator cannot start the number, so ".5" has to be typed as "0.5".
                    if ((e.KeyChar == '.' && txtText.Text.Trim().Length <= 0)
                        || (e.KeyChar == ',' && txtText.Text.Trim().Length <= 0))
                    {
                        e.KeyChar = (char)0;
                        return;
                    }
                    // Either separator is typed as the machine's decimal separator, the one the amount
                    // conversions read, so "12,5" is not read as 125.
                    if (e.KeyChar == '.' || e.KeyChar == ',')
                    {
                        // Only the first character of the culture's separator string is used, and
                        // the checks above test the typed key before this swap.
                        e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "",
                   MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Checks the id typed in txtNewUserId as a second user, different from the current one,
        /// and shows that user's name and address. Only a successful lookup enables btnWrite and
        /// locks the id box.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                //得到输入内容
                if (m_frmSellDef.txtNewUserId.Text.Trim().Length <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message52").Trim(), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_frmSellDef.btnWrite.Enabled = false;
                    m_frmSellDef.txtNewName.Text = "";
                    m_frmSellDef.txtNewAddress.Text = "";
                    return;
                }
                int iUserId = int.Parse(m_frmSellDef.txtNewUserId.Text.Trim());
                // int.Parse on txtUserId throws when no user is loaded, and the catch then
                // disables writing.
                if (iUserId == int.Parse(m_frmSellDef.txtUserId.Text.Trim()))
                {

                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message54").Trim(), "",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_frmSellDef.txtNewName.Text = "";
                    m_frmSellDef.txtNewAddress.Text = "";
                    m_frmSellDef.btnWrite.Enabled = false;
                    return;
                }

                //非正常状态的客户不能补气
                int iUserStatus = int.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id", "=", iUserId.ToString().Trim(), "0").Trim());
                // A user with no row reads as the default "0", so it is refused with Message55
                // like any status other than 1 or 2.
                if (!(iUserStatus == 1 || iUserStatus == 2))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message55"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //查找用户名称
                using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", iUserId.ToString(), "order by U_Id"))
                {
                    // The name and address come from the first UserInfo row for that id.
                    if (clsDataReader.Read())
                    {
                        m_frmSellDef.txtNewName.Text = clsDataReader["U_Name"].ToString().Trim();
                        m_frmSellDef.txtNewAddress.Text = clsDataReader["U_Address"].ToString().Trim();
                        m_frmSellDef.btnWrite.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message53").Trim(), "",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        m_frmSellDef.txtNewName.Text = "";
                        m_frmSellDef.txtNewAddress.Text = "";
                        m_frmSellDef.btnWrite.Enabled = false;
                        return;
                    }
                }
                // Locking the id box keeps the checked id from changing afterwards; nothing in
                // this method unlocks it.
                m_frmSellDef.txtNewUserId.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                m_frmSellDef.btnWrite.Enabled = false;
            }


        }

        /// <summary>
        /// Has the same effect as the return button.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            m_frmSellDef.Close();
        }

        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // A maximized form is never dragged, so the press is ignored and no drag starts.
            if (m_frmSellDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)//只有在左键被按下时才移动窗体 
            {
                // e.X and e.Y are measured from the title label's top-left corner, not the form's,
                // and the negated point becomes the offset added during moves.
                m_clsMouseOff = new Point(0 - e.X, 0 - e.Y); //得到变量的值   
                m_bLeftFlag = true;                  //点击左键按下时标注为true;   
            }
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmSellDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (m_bLeftFlag == true)
            {
                // Control.MousePosition is in screen coordinates, as is Location for a top-level
                // form. A cursor at (300, 200) with offset (-40, -10) moves the form to (260,
                // 190).
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
                m_frmSellDef.Location = mouseSet;
            }

        }

        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_frmSellDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            // Releasing the button ends the drag, so later mouse moves leave the form where it is.
            if (m_bLeftFlag == true)
            {
                m_bLeftFlag = false;
            }
        }

    }
}
