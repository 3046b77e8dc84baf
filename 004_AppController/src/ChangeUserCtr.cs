/*
 * Moves a user's enabled accounts onto another user ID, kind by account kind, inside one database
 * transaction. InitFormView fills the user details and the account kinds, and each selection
 * change runs SetFormView to reload the price and the meter-specific layout. btnWrite_Click runs
 * CheckText and then looks at every account kind. For each one whose meter system ID and meter
 * number match the selected one, it copies the old account to the new user, disables the original
 * and writes one detail record for each side. The price name in cboPriceKind, refilled by
 * SetFormView, drives GetAccountEntity, GetDetailEntity and GetNewDetailEntity, so those lookups
 * follow the current combo selection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Meter;
using Bus.Public;

namespace App.Controller {
    /// <summary>
    /// 更改主卡用户信息控制器
    /// </summary>
    public sealed class ChangeUserCtr : SellDefCtr {
        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void InitFormView() {
            // The base view is built first, and the lines below then override its captions and
            // visibility for this screen.
            base.InitFormView();
            // Both captions come from the frmSellDef section of the ini file, under the keys
            // frmChangeUser and btnOk.
            m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmChangeUser");//界面标题
            m_frmSellDef.btnWrite.Text = m_clsIniFile.ReadFile("frmSellDef", "btnOk").Trim();//更改按钮标题

            m_frmSellDef.btnRead.Visible = false;//销户读卡按钮
            // The confirm button starts disabled; later code enables and disables it around
            // new-user validation.
            m_frmSellDef.btnWrite.Enabled = false;//确认按钮访问属性
            m_frmSellDef.btnPrint.Visible = false;//发票/凭证打印按钮
            m_frmSellDef.cboPriceKind.Enabled = false;//价格类型访问属性
            m_frmSellDef.chkNoCharge.Visible = false;//不赊欠复选按钮
            m_frmSellDef.lblNewMeterSn.Visible = false;//表计标签
            m_frmSellDef.txtNewMeterSn.Visible = false;//表计表身号览框
            m_frmSellDef.txtMeterSn.Enabled = false;//表计显示框标题

            //初始化坐标
            m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 80, m_frmSellDef.btnReturn.Location.Y);
            // The return and confirm buttons both move 80 pixels left from wherever they currently
            // sit, so the shift is relative, not absolute.
            m_frmSellDef.btnWrite.Location = new System.Drawing.Point(m_frmSellDef.btnWrite.Location.X - 80, m_frmSellDef.btnWrite.Location.Y);
            // The value stays -1 if no UserInfo row matches m_iUserId, and that -1 is still passed
            // to AreaEntityCtr.IdToName below.
            int iAreaId = -1;
            //显示用户基本信息
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id")) {
                if (dbReader.Read()) {
                    m_frmSellDef.txtPhone.Text = dbReader["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = dbReader["U_Name"].ToString().Trim();
                    // D8 pads the numeric ID to eight digits, so user 123 shows as 00000123.
                    m_frmSellDef.txtUserId.Text = ((int)dbReader["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = dbReader["U_Address"].ToString().Trim();
                    // int.Parse throws if U_AreaId is empty or null, and the exception goes to the
                    // caller of InitFormView.
                    iAreaId = int.Parse(dbReader["U_AreaId"].ToString().Trim());
                }
            }
            m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();

            //取得用户账户可换表计种类
            string[] sField = { "*" };
            string[] sTableField = { "UserInfo", "Account", "Price", "AccountKind" };
            // The relation arrays line up by index. U_Id pairs with AC_UserId, AC_PriceId with
            // P_Id and P_AccKindId with AK_Id as join columns, then U_Id with this user and
            // AC_Enabled with 1 as literals.
            string[] sRelationField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sRelationValue = { "AC_UserId", "P_Id", "AK_Id", m_iUserId.ToString(), "1" };
            string[] sLogic = { "and", "and", "and", "and", "" };
            string[] sCompare = { "=", "=", "=", "=", "=" };
            string sOrderClause = "order by AK_Id";

            // Adds one combo entry per joined row, ordered by AK_Id, so only kinds that have an
            // enabled account for this user are listed. A kind that appears in several matching
            // rows is added again each time.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(sTableField, sField, sRelationField, sCompare, sRelationValue, sLogic, sOrderClause)) {
                while (dbReader.Read()) {
                    m_frmSellDef.cboAccountKind.Items.Add(dbReader["AK_Name"].ToString().Trim());
                }
            }
            // With no matching rows the combo stays empty with no selection, and SetFormView then
            // returns early.
            if (m_frmSellDef.cboAccountKind.Items.Count > 0) {
                m_frmSellDef.cboAccountKind.SelectedIndex = 0;
            }
            m_frmSellDef.grpNewUserInfo.Visible = true;
            m_frmSellDef.grpSaving.Visible = false;
        }
        /// <summary>
        /// 设置界面
        /// </summary>
        protected override void SetFormView() {
            // Nothing to reload until an account kind is selected.
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1) {
                return;
            }

            m_frmSellDef.cboPriceKind.Items.Clear();
            // The selected kind name is turned back into its ID, so the price query can filter
            // P_AccKindId by a literal value.
            int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());//帐户种类

            //取得最近的价格类型
            string[] sField = { "*" };
            string[] sTableField = { "UserInfo", "Account", "Price" };
            string[] sRelationField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            // Same join shape as in InitFormView, but the third value is the literal kind ID
            // instead of the AK_Id column, so only prices of the selected kind match.
            string[] sRelationValue = { "AC_UserId", "P_Id", iAccountKindId.ToString(), m_iUserId.ToString(), "1" };
            string[] sLogic = { "and", "and", "and", "and", "" };
            string[] sCompare = { "=", "=", "=", "=", "=" };
            string sOrderClause = "order by P_Id";

            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(sTableField, sField, sRelationField, sCompare, sRelationValue, sLogic, sOrderClause)) {
                // Only the first row, the lowest P_Id, is taken, so cboPriceKind holds at most one
                // price and that price is selected.
                if (dbReader.Read()) {
                    m_frmSellDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
            }

            //更改新的后台处理接口
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base meterBase = MeterFactoty.Create(iMeterId);
            meterBase.SetFormView(m_frmSellDef);

            // Balance fields are hidden after the base call, so they end up hidden whatever
            // base.SetFormView does to them.
            base.SetFormView();

            m_frmSellDef.lblLastBalance.Visible = false;
            m_frmSellDef.lblBalance.Visible = false;
            m_frmSellDef.txtLastBalance.Visible = false;
            m_frmSellDef.txtBalance.Visible = false;
        }
        /// <summary>
        /// 检测输入项是否正确
        /// </summary>
        /// <returns>true：正确/false：错误</returns>
        protected override bool CheckText() {
            // Base validation runs first, and a failure there skips the duplicate-account query.
            if (!base.CheckText()) {
                return false;
            }

            //检测是否存在该用户
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            // The meter ID is resolved to its MeterKind system ID, so accounts on any meter of the
            // same system count as the same kind.
            int iMeterKindSysId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMeterId.ToString(), "-1"));
            string[] sTableField = { "UserInfo", "Account", "Price", "AccountKind", "MeterKind" };
            // Here sField holds the condition columns, seven of them, matched by index to the
            // seven values. The conditions join the five tables, require the selected system ID,
            // the typed new user ID and an enabled account.
            string[] sField = { "U_Id", "AC_PriceId", "MK_SysId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] sRelationValue = { "AC_UserId", "P_Id", iMeterKindSysId.ToString(), "AK_Id", "MK_Id", m_frmSellDef.txtNewUserId.Text.Trim(), "1" };
            string[] sLogic = { "and", "and", "and", "and", "and", "and", "" };
            string[] sCompare = { "=", "=", "=", "=", "=", "=", "=" };

            // A match means the new user already has an enabled account of the same meter system.
            // The new-user fields are then cleared and reopened for input, confirm is disabled,
            // and the check fails.
            if (m_clsDbOperate.CheckRecord(sTableField, sField, sCompare, sRelationValue, sLogic)) {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message57").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_frmSellDef.txtNewName.Text = "";
                m_frmSellDef.txtNewAddress.Text = "";
                m_frmSellDef.txtNewUserId.Enabled = true;
                m_frmSellDef.btnWrite.Enabled = false;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 从账户类中获取账户实体
        /// </summary>
        /// <returns>账户类实体</returns>
        private AccountEntity GetAccountEntity() {
            AccountEntity accountEntity = new AccountEntity();
            //获取价格编码
            int iPriceId = Bus.Entity.PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            string[] sTableField = { "Account" };
            string[] sField = { "*" };
            string[] sRelationField = { "AC_UserId", "AC_PriceId", "AC_Enabled" };
            string[] sLogic = { "and", "and", "" };
            string[] sCompare = { "=", "=", "=" };
            string[] sRelationValue = { m_iUserId.ToString(), iPriceId.ToString(), "1" };
            string sOrderClause = "Order by AC_Id";

            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(sTableField, sField, sRelationField, sCompare, sRelationValue, sLogic, sOrderClause)) {
                if (dbReader.Read()) {
                    accountEntity.Id = int.Parse(dbReader["AC_Id"].ToString());
                    accountEntity.UserId = int.Parse(dbReader["AC_UserId"].ToString());
                    accountEntity.PriceId = int.Parse(dbReader["AC_PriceId"].ToString());
                    accountEntity.MeterNo = int.Parse(dbReader["AC_MeterNo"].ToString());
                    accountEntity.MotStatus = int.Parse(dbReader["AC_MotStatus"].ToString());
                    accountEntity.OverFlat = int.Parse(dbReader["AC_OverFlat"].ToString());
                    accountEntity.Electric = int.Parse(dbReader["AC_Electric"].ToString());
                    accountEntity.UserFlag = int.Parse(dbReader["AC_UserFlag"].ToString());
                    accountEntity.ChargeAmount = double.Parse(dbReader["AC_ChargeAmount"].ToString());
                    accountEntity.TotalAmount = double.Parse(dbReader["AC_TotalAmount"].ToString());
                    accountEntity.LeaveAmount = double.Parse(dbReader["AC_LeaveAmount"].ToString());
                    accountEntity.StallStatus = int.Parse(dbReader["AC_StallStatus"].ToString());
                    accountEntity.MagneticStatus = int.Parse(dbReader["AC_MagneticStatus"].ToString());
                    accountEntity.MagneticCount = int.Parse(dbReader["AC_MagneticCount"].ToString());
                    accountEntity.LowTensionCount = int.Parse(dbReader["AC_LowTensionCount"].ToString());
                    accountEntity.DecimalBit = double.Parse(dbReader["AC_DecimalBit"].ToString());
                    accountEntity.BrushFlag = int.Parse(dbReader["AC_BrushFlag"].ToString());
                    accountEntity.CardLeave = double.Parse(dbReader["AC_CardLeave"].ToString());
                    accountEntity.OpenDate = DateTime.Parse(dbReader["AC_OpenDate"].ToString());
                    accountEntity.BeginDate = DateTime.Parse(dbReader["AC_BeginDate"].ToString());
                    accountEntity.EndDate = DateTime.Parse(dbReader["AC_EndDate"].ToString());
                    accountEntity.BrushDate = DateTime.Parse(dbReader["AC_BrushDate"].ToString());
                    accountEntity.SavingNo = int.Parse(dbReader["AC_SavingNo"].ToString());
                    accountEntity.UpdateNo = int.Parse(dbReader["AC_UpdateNo"].ToString());
                    accountEntity.OverflatAmount = double.Parse(dbReader["AC_OverflatAmount"].ToString());
                    accountEntity.TotalUserTon = double.Parse(dbReader["AC_TotalUserTon"].ToString());
                    accountEntity.MeterCode = double.Parse(dbReader["AC_MeterCode"].ToString());
                    accountEntity.LastSaveDate = DateTime.Parse(dbReader["AC_LastSaveDate"].ToString());
                    accountEntity.UserAmount = double.Parse(dbReader["AC_UserAmount"].ToString());
                    accountEntity.UserAmount1 = double.Parse(dbReader["AC_UserAmount1"].ToString());
                    accountEntity.UserAmount2 = double.Parse(dbReader["AC_UserAmount2"].ToString());
                    accountEntity.UserAmount3 = double.Parse(dbReader["AC_UserAmount3"].ToString());
                    accountEntity.UserAmount4 = double.Parse(dbReader["AC_UserAmount4"].ToString());
                    accountEntity.UserAmount5 = double.Parse(dbReader["AC_UserAmount5"].ToString());
                    accountEntity.UserAmount6 = double.Parse(dbReader["AC_UserAmount6"].ToString());
                    accountEntity.UserAmount7 = double.Parse(dbReader["AC_UserAmount7"].ToString());
                    accountEntity.UserAmount8 = double.Parse(dbReader["AC_UserAmount8"].ToString());
                    accountEntity.UserAmount9 = double.Parse(dbReader["AC_UserAmount9"].ToString());
                    accountEntity.UserAmount10 = double.Parse(dbReader["AC_UserAmount10"].ToString());
                    accountEntity.UserAmount11 = double.Parse(dbReader["AC_UserAmount11"].ToString());
                    accountEntity.UserAmount12 = double.Parse(dbReader["AC_UserAmount12"].ToString());
                    accountEntity.DeviceNo = long.Parse(dbReader["AC_DeviceNo"].ToString());
                    accountEntity.DeviceAddress = int.Parse(dbReader["AC_DeviceAddress"].ToString());
                    accountEntity.MachineId = int.Parse(dbReader["AC_MachineId"].ToString());
                    accountEntity.OtherFlag = int.Parse(dbReader["AC_OtherFlag"].ToString());
                    accountEntity.EleLevel = double.Parse(dbReader["AC_EleLevel"].ToString());
                    accountEntity.SetFlag = int.Parse(dbReader["AC_SetFlag"].ToString());
                    accountEntity.Enabled = int.Parse(dbReader["AC_Enabled"].ToString());
                    accountEntity.StartCode = double.Parse(dbReader["AC_StartCode"].ToString());
                    // The meter serial is the only column kept as text, trimmed.
                    accountEntity.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                }
            }
            return accountEntity;
        }
        /// <summary>
        /// 从主卡中获取旧主卡详细信息
        /// </summary>
        /// <returns>详细信息实体</returns>
        protected override DetailEntity GetDetailEntity() {
            DetailEntity detailEntity = new DetailEntity();
            //获取价格编码
            int iPriceId = Bus.Entity.PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            string sField = "AC_Id";
            string[] sTableName = { "Account" };
            string[] sRelationField = { "AC_UserId", "AC_PriceId", "AC_Enabled" };
            string[] sRelationValue = { m_iUserId.ToString(), iPriceId.ToString(), "1" };
            string[] sLogic = { "and", "and", "" };
            string[] sCompare = { "=", "=", "=" };

            // The new detail ID is one above the current maximum D_Id; for example, a maximum of
            // 57 gives 58.
            detailEntity.Id = (long)(m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0) + 1);
            // AC_Id of the old user's enabled account at the shown price is stored as AccountId,
            // with -1 when nothing matches.
            detailEntity.AccountId = int.Parse(m_clsDbOperate.GetFieldValue(sTableName, sField, sRelationField, sCompare, sRelationValue, sLogic, "-1").Trim());
            // Only the user value is replaced, so the second lookup finds the new user's enabled
            // account at the same price. Its AC_Id goes into TotalSavingNo.
            sRelationValue[0] = m_frmSellDef.txtNewUserId.Text.Trim();
            detailEntity.TotalSavingNo = int.Parse(m_clsDbOperate.GetFieldValue(sTableName, sField, sRelationField, sCompare, sRelationValue, sLogic, "-1").Trim());
            detailEntity.SavingNo = 0;
            detailEntity.ChargeAmount = 0;
            detailEntity.ChargeMoney = 0;
            detailEntity.Balance = 0;
            detailEntity.LastBalance = 0;
            detailEntity.BaseMoney = 0;
            detailEntity.PriceRateMoney = 0;
            detailEntity.OtherMoney1 = 0;
            detailEntity.OtherMoney2 = 0;
            detailEntity.CardUpdateNo = 0;
            detailEntity.PriceUpdateNo = 0;
            detailEntity.BrushFlag = 0;
            detailEntity.NewFlag = false;
            detailEntity.KindId = 46;//更改构成表计主(副)卡
            detailEntity.OperatorId = OperatorEntityCtr.CurOperator.Id;//操作员编码
            return detailEntity;
        }
        /// <summary>
        /// 从主卡中获取新主卡详细信息
        /// </summary>
        /// <returns>详细信息实体</returns>
        private DetailEntity GetNewDetailEntity() {
            DetailEntity detailEntity = new DetailEntity();
            detailEntity = base.GetDetailEntity();
            int iPriceId = Bus.Entity.PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            // int.Parse throws if the new user ID box is empty or not numeric.
            int iUserId = int.Parse(m_frmSellDef.txtNewUserId.Text.Trim());
            string sField = "AC_Id";
            string[] sTableName = { "Account" };
            string[] sRelationField = { "AC_UserId", "AC_PriceId", "AC_Enabled" };
            string[] sRelationValue = { iUserId.ToString(), iPriceId.ToString(), "1" };
            string[] sLogic = { "and", "and", "" };
            string[] sCompare = { "=", "=", "=" };
            // The ID is read again from the maximum D_Id, so this must run before any other detail
            // insert in the same pass.
            detailEntity.Id = (long)(m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0) + 1);
            detailEntity.AccountId = int.Parse(m_clsDbOperate.GetFieldValue(sTableName, sField, sRelationField, sCompare, sRelationValue, sLogic, "-1").Trim());
            detailEntity.BrushFlag = 0;
            detailEntity.KindId = 47;//构成表计主(副)卡
            detailEntity.OperatorId = OperatorEntityCtr.CurOperator.Id;//操作员编码
            return detailEntity;
        }
        /// <summary>
        /// After the price and layout are reloaded for the new kind, amount and money reset to zero
        /// and printing is disabled.
        /// </summary>
        protected override void cboAccountKind_SelectedIndexChanged(Object sender, System.EventArgs e) {
            try {
                SetFormView();
                m_frmSellDef.txtAmount.Text = "0";
                m_frmSellDef.txtMoney.Text = "0";
                m_frmSellDef.btnPrint.Enabled = false;
            } catch (Exception ee) {
                MessageBox.Show(ee.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 确认按钮事件处理函数
        /// </summary>
        protected override void btnWrite_Click(Object sender, System.EventArgs e) {
            // The outer handler catches errors raised outside the transaction: validation, the
            // meter lookups, the success message, the backup and the final refresh.
            try {
                AccountEntity accountEntity = new AccountEntity();//构成表计主(副)卡账户信息
                AccountEntity newUserAccountEntity = new AccountEntity();//更改后主卡账户信息
                DetailEntity detailEntity = new DetailEntity();//更改构成表计主(副)卡详细信息
                DetailEntity newDetailEntity = new DetailEntity();//更改后主卡详细信息
                // Validation happens before the transaction starts, so a rejected new user ID
                // leaves the database untouched.
                if (!CheckText()) {
                    return;
                }
                //获取表计类型
                int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                int iMeterKindSysId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMeterId.ToString(), "-1"));
                //创建表计接口
                MeterFactoty.Create(iMeterId);
                //增加事务
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try {
                    detailEntity = GetDetailEntity();
                    // iMeterNo is the meter number of the old user's account at the currently
                    // shown price. It is the reference every kind is compared against below.
                    int iMeterNo = int.Parse(m_clsDbOperate.GetFieldValue("Account", "AC_MeterNo", "AC_Id", "=", detailEntity.AccountId.ToString(), "-1").Trim());
                    string sAKName = m_frmSellDef.cboAccountKind.Text.Trim();
                    string sMessage = m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim();
                    // This first pass only builds the confirmation text. It selects each kind in
                    // turn and lists those on the same meter system whose reference meter number
                    // equals the third column of the first row in lstvAccount. An empty list view
                    // throws here and triggers the rollback below.
                    for (int i = 0; i < m_frmSellDef.cboAccountKind.Items.Count; i++) {
                        m_frmSellDef.cboAccountKind.SelectedIndex = i;
                        int iMI = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                        int iMK = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMI.ToString(), "-1"));
                        if (iMeterKindSysId == iMK && iMeterNo == int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim())) {
                            sMessage = sMessage + m_frmSellDef.cboAccountKind.Text.Trim() + ",";
                        }
                    }
                    // Restores the operator's original kind by name after the scan moved the
                    // selection.
                    m_frmSellDef.cboAccountKind.SelectedIndex = m_frmSellDef.cboAccountKind.Items.IndexOf(sAKName);
                    // Message12, the matching kind names each followed by a comma, and Message13
                    // are shown; No rolls back the still-empty transaction.
                    if (MessageBox.Show(sMessage + '\r' + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        DBOper.Server.Transaction.Rollback();
                        return;
                    }
                    sAKName = m_frmSellDef.cboAccountKind.Text.Trim();
                    //构成表计主（副）卡
                    for (int i = 0; i < m_frmSellDef.cboAccountKind.Items.Count; i++) {
                        // Selecting each kind in turn matters because GetAccountEntity,
                        // GetNewDetailEntity and GetDetailEntity all read the price shown in
                        // cboPriceKind.
                        m_frmSellDef.cboAccountKind.SelectedIndex = i;
                        accountEntity = GetAccountEntity();
                        // Both entities come from the same old account row: one is kept to
                        // disable, and the other becomes the copy for the new user.
                        newUserAccountEntity = GetAccountEntity();
                        int iMI = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                        MeterFactoty.Create(iMI);
                        int iMK = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMI.ToString(), "-1"));
                        // Same match test as in the confirmation pass, so exactly the kinds listed
                        // to the operator are changed.
                        if (iMeterKindSysId == iMK && iMeterNo == int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim())) {
                            // The copy gets a fresh account ID, one above the current maximum
                            // AC_Id (a maximum of 120 gives 121), the new user's ID and an enabled
                            // flag.
                            newUserAccountEntity.Id = (int)m_clsDbOperate.GetMaxValue("Account", "AC_Id", 0) + 1;
                            newUserAccountEntity.UserId = int.Parse(m_frmSellDef.txtNewUserId.Text.Trim());
                            newUserAccountEntity.Enabled = 1;
                            AccountEntityCtr.Insert(newUserAccountEntity);
                            //路径新主卡的详细信息表
                            newDetailEntity = GetNewDetailEntity();
                            DetailEntityCtr.Insert(newDetailEntity);
                            //改构成表计的主副卡
                            detailEntity = GetDetailEntity();
                            accountEntity.Enabled = 0;
                            AccountEntityCtr.Update(accountEntity);
                            DetailEntityCtr.Insert(detailEntity);

                            //更新用户主(副)卡标记
                            m_clsDbOperate.UpdateRecord("UserInfo", "U_Status", "2", "U_Id", "=", newUserAccountEntity.UserId.ToString());

                            //插入更改主卡操作日志
                            OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, detailEntity.KindId);
                        }
                    }
                    //作销户标志
                    using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_UserId", "=", m_iUserId.ToString(), "and AC_Enabled = 1")) {
                        if (!dbReader.Read()) {
                            m_clsDbOperate.UpdateRecord("UserInfo", "U_Status", "1", "U_Id", "=", m_iUserId.ToString());
                        }
                    }
                    // All changes for every kind commit together; a failure at any step before
                    // this undoes them all.
                    DBOper.Server.Transaction.Commit();
                } catch (Exception ee) {
                    DBOper.Server.Transaction.Rollback();
                    MessageBox.Show(ee.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Message62 reports success, and it only shows after the commit.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message62").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                //如果是服务器进行一次差异备份
                if (DBOper.IsServer) {
                    // On a server installation the differential backup runs after the commit and
                    // outside the transaction. A failure here reaches the outer catch without
                    // undoing the change.
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                // The form is refreshed for the current kind, and the new-user box reopens with
                // confirm disabled for the next change.
                SetFormView();
                m_frmSellDef.btnWrite.Enabled = false;
                m_frmSellDef.txtNewUserId.Enabled = true;
            } catch (Exception ee) {
                MessageBox.Show(ee.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
