 /*
  * Runs the shared sell form in a card-destroy mode that books money back out of a user's account.
  * InitFormView relabels the form and locks it. SetFormView fills in the user and, once an account
  * kind is chosen, the price kind and the meter-specific layout. The write button then runs
  * CheckText, the meter's DestroyUser step and the card-ownership checks, and only then builds the
  * account, detail and user entities. In one database transaction it applies the updates and
  * inserts, and it commits only after the card has been rewritten.
  */
 using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Bus.Card;
using Bus.Entity;
using Bus.Public;
using System.Drawing;
using Bus.Meter;
namespace App.Controller
{
    /// <summary>
    /// 作废卡，减少用户账户
    /// </summary>
    public sealed class CardDestroyedCtr : SellDefCtr
    {
        protected override void InitFormView()
        {
            // The base layout is applied first, so every change below overrides whatever the
            // shared sell form set up.
            base.InitFormView();
            // All caption text comes from the ini file's frmSellDef section, so the labels here
            // read as return amount and return money.
            m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmCardDestroyed");
            m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblReturnAmount").Trim();
            m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblReturnMoney").Trim();
            // Writing, amount entry and the combo boxes start locked. SetFormView unlocks amount
            // and money only after an account kind is selected.
            m_frmSellDef.btnWrite.Enabled = false;
            m_frmSellDef.btnPrint.Visible = false;
            m_frmSellDef.txtAmount.Enabled = false;
            m_frmSellDef.txtMoney.Enabled = false;
            m_frmSellDef.cboAmount.Enabled = false;
            m_frmSellDef.cboPriceKind.Enabled = false;
            m_frmSellDef.cboAccountKind.Enabled = false;
            m_frmSellDef.chkNoCharge.Visible = false;
            m_frmSellDef.lblNewMeterSn.Visible = false;
            m_frmSellDef.txtNewMeterSn.Visible = false;
            m_frmSellDef.txtMeterSn.Enabled = false;
            // The buttons are moved relative to their current position: Write by +85 px, Read by
            // +70 px and Return by −70 px horizontally, with Y unchanged.
            m_frmSellDef.btnWrite.Location = new System.Drawing.Point(m_frmSellDef.btnWrite.Location.X + 85, m_frmSellDef.btnWrite.Location.Y);
            m_frmSellDef.btnRead.Location = new System.Drawing.Point(m_frmSellDef.btnRead.Location.X + 70, m_frmSellDef.btnRead.Location.Y);
            m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 70, m_frmSellDef.btnReturn.Location.Y);
            // Clearing these after base.InitFormView discards anything already in them, so the
            // screen shows no user data until one is loaded.
            m_frmSellDef.cboPriceKind.Items.Clear();
            m_frmSellDef.cboAmount.Items.Clear();
            m_frmSellDef.cboAccountKind.Items.Clear();
            m_frmSellDef.lstvAccount.Clear();
            m_frmSellDef.txtAmount.Text = "";
            m_frmSellDef.txtMoney.Text = "";
            m_frmSellDef.txtName.Text = "";
            m_frmSellDef.txtUserId.Text = "";
            m_frmSellDef.txtAddress.Text = "";
            m_frmSellDef.txtArea.Text = "";
            m_frmSellDef.txtPhone.Text = "";
        }

        protected override void SetFormView()
        {
            // Stays −1 if no UserInfo row matches m_iUserId, and −1 is then passed to
            // AreaEntityCtr.IdToName.
            int iAreaId = -1;
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id"))
            {
                // Only the first matching row is read; the user fields are left empty if there is
                // none.
                if (clsReader.Read())
                {
                    m_frmSellDef.txtPhone.Text = clsReader["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = clsReader["U_Name"].ToString().Trim();
                    // The id is zero-padded to eight digits, so user 42 is shown as "00000042".
                    // Later code reads it back with int.Parse, which accepts the leading zeros.
                    m_frmSellDef.txtUserId.Text = ((int)clsReader["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = clsReader["U_Address"].ToString().Trim();
                    iAreaId = int.Parse(clsReader["U_AreaId"].ToString().Trim());
                }
            }
            m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();
            // With no account kind selected, only the user details are shown and the price, meter
            // and amount setup is skipped.
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
            {
                return;
            }
            m_frmSellDef.cboPriceKind.Items.Clear();
            int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            // Reads UserInfo, Account and Price through the paired field conditions, filtered to
            // this user, the selected account kind's price rows and enabled accounts. Only the
            // first row is used, so cboPriceKind ends up with at most one entry.
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), m_iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "order by P_Id"))
            {
                if (clsReader.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(clsReader["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
            }
            // If no account kind matches the name, GetFieldValue returns the "-1" default, which
            // MeterFactoty.Create then receives.
            int iMeterKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base clsMeter = MeterFactoty.Create(iMeterKindId);
            // The meter object adjusts the form first. The lines after it then force amount and
            // money on and hide the date pickers, whatever the meter set.
            clsMeter.SetFormView(m_frmSellDef);
            m_frmSellDef.txtAmount.Enabled = true;
            m_frmSellDef.txtMoney.Enabled = true;
            m_frmSellDef.cboAmount.Visible = false;
            m_frmSellDef.txtAmount.Visible = true;
            m_frmSellDef.dtpBeginDate.Visible = false;
            m_frmSellDef.dtpEndDate.Visible = false;
            m_frmSellDef.lblBeginDate.Visible = false;
            m_frmSellDef.lblEndDate.Visible = false;
            // The balance controls are hidden after base.SetFormView, so any visibility the base
            // gives them is overridden.
            base.SetFormView(); 
            m_frmSellDef.lblLastBalance.Visible = false;
            m_frmSellDef.lblBalance.Visible = false;
            m_frmSellDef.txtLastBalance.Visible = false;
            m_frmSellDef.txtBalance.Visible = false;
        }

        protected override bool CheckText()
        {
            // Base validation runs first, and its failure ends the check.
            if (!base.CheckText())
            {
                return false;
            }
            // The user id is taken from the text box rather than from m_iUserId.
            int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
            // A refund is refused while the user has more than one account kind listed
            // (Message45).
            if (m_frmSellDef.cboAccountKind.Items.Count > 1)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message45").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            int iSellKind = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            double dLastRest = 0;
            // Sums D_ChargeMoney over detail rows whose D_KindId is 13 or 14, on this user's
            // enabled account of the selected kind. With no matching rows, dLastRest stays 0.
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind", "Detail" },
                new string[] { "Sum(D_ChargeMoney) As SumChargeMoney" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AC_Id", "D_KindId", "AK_Id", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "in", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", "AK_Id", "D_AccountId", "(13, 14)", iSellKind.ToString(), iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "and", "and", "and", "" },
                "group by U_Id"))
            {
                if (clsReader.Read())
                {
                    dLastRest = double.Parse(clsReader["SumChargeMoney"].ToString());
                }
            }
            // The refund may not exceed that sum. For example, a sum of 120.5 rejects 130 with
            // Message32 and accepts 120.5. With a sum of 0, any positive amount is rejected. A
            // non-numeric txtMoney makes double.Parse throw.
            if (double.Parse(m_frmSellDef.txtMoney.Text.Trim()) > dLastRest)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message32").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取账户表实体
        /// </summary>
        private AccountEntity GetAccountEntity()
        {
            // Looks up the enabled account's AC_Id and AC_MeterNo for this user and the selected
            // price, and sets every other field to 0 or the current time, including Enabled = 0.
            // If no account matches, both lookups fall back to "-1". The entity is passed to
            // AccountEntityCtr.Update in btnWrite_Click.
            AccountEntity clsEntity = new AccountEntity();

            int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            string strFieldName = "AC_Id";
            string strMeterNo = "AC_MeterNo";
            clsEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
                strFieldName,
                new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
                new string[] { "=", "=", "=" },
                new string[] { m_iUserId.ToString(), iPriceId.ToString(), "1" },
                new string[] { "and", "and", "" },
                "-1").Trim());
            clsEntity.UserId = m_iUserId;
            clsEntity.PriceId = iPriceId;
            // A second query is made with the same conditions as the Id lookup, this time for the
            // meter number.
            clsEntity.MeterNo = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
                strMeterNo,
                new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
                new string[] { "=", "=", "=" },
                new string[] { m_iUserId.ToString(), iPriceId.ToString(), "1" },
                new string[] { "and", "and", "" },
                "-1").Trim());
            clsEntity.MotStatus = 0;
            clsEntity.OverFlat = 0;
            clsEntity.Electric = 0;
            clsEntity.UserFlag = 0;
            clsEntity.ChargeAmount = 0;
            clsEntity.TotalAmount = 0;
            clsEntity.LeaveAmount = 0;
            clsEntity.StallStatus = 0;
            clsEntity.MagneticStatus = 0;
            clsEntity.MagneticCount = 0;
            clsEntity.LowTensionCount = 0;
            clsEntity.DecimalBit = 0;
            clsEntity.BrushFlag = 0;
            clsEntity.CardLeave = 0;
            clsEntity.OpenDate = DateTime.Now;
            clsEntity.BeginDate = DateTime.Now;
            clsEntity.EndDate = DateTime.Now;
            clsEntity.BrushDate = DateTime.Now;
            clsEntity.SavingNo = 0;
            clsEntity.UpdateNo = 0;
            clsEntity.OverflatAmount = 0;
            clsEntity.TotalUserTon = 0;
            clsEntity.MeterCode = 0;
            clsEntity.LastSaveDate = DateTime.Now;
            clsEntity.UserAmount = 0;
            clsEntity.UserAmount1 = 0;
            clsEntity.UserAmount2 = 0;
            clsEntity.UserAmount3 = 0;
            clsEntity.UserAmount4 = 0;
            clsEntity.UserAmount5 = 0;
            clsEntity.UserAmount6 = 0;
            clsEntity.UserAmount7 = 0;
            clsEntity.UserAmount8 = 0;
            clsEntity.UserAmount9 = 0;
            clsEntity.UserAmount10 = 0;
            clsEntity.UserAmount11 = 0;
            clsEntity.UserAmount12 = 0;
            clsEntity.DeviceNo = 0;
            clsEntity.DeviceAddress = 0;
            clsEntity.MachineId = 0;
            clsEntity.OtherFlag = 0;
            clsEntity.EleLevel = 0;
            clsEntity.SetFlag = 0;
            clsEntity.Enabled = 0;
            clsEntity.StartCode = 0;

            return clsEntity;
        }

        /// <summary>
        /// 获取财务明细表
        /// </summary>
        protected override DetailEntity GetDetailEntity()
        {
            // Builds the detail row for this refund. Its fields are filled from the form, the
            // UserInfo and Price tables, and the meter object's GetMoney.
            DetailEntity clsEntity = new DetailEntity();

            int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            string strFieldName = "AC_Id";
            // The new id is the largest existing D_Id plus one, so a maximum of 57 gives 58. The
            // value is read here, before btnWrite_Click opens its transaction.
            clsEntity.Id = m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0) + 1;
            clsEntity.AccountId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
                strFieldName,
                new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
                new string[] { "=", "=", "=" },
                new string[] { m_iUserId.ToString(), iPriceId.ToString(), "1" },
                new string[] { "and", "and", "" },
                "-1").Trim());
            clsEntity.SavingNo = 0 ;
            clsEntity.TotalSavingNo = 0;
            // Amount and money are stored negated, so entering 10 and 35 records −10 and −35. The
            // money components below are still computed from the positive amount.
            clsEntity.ChargeAmount = -double.Parse(m_frmSellDef.txtAmount.Text.Trim());
            clsEntity.ChargeMoney = -double.Parse(m_frmSellDef.txtMoney.Text.Trim());
            clsEntity.Balance = 0;
            clsEntity.LastBalance = 0;
            // The square value is looked up with the text box's user id, in its zero-padded form.
            double dSquare = double.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=", m_frmSellDef.txtUserId.Text.Trim(), "-1"));
            int iMeterKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base clsMeter = MeterFactoty.Create(iMeterKindId);
            double dBaseMoney = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            clsEntity.BaseMoney = clsMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dBaseMoney);
            double dPriceRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // Only the part of the rate above 100 % is charged. With a base of 2 and a rate of
            // 120, GetMoney receives 2 × (120/100 − 1) = 0.4, and a rate of 100 gives 0.
            clsEntity.PriceRateMoney = clsMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dBaseMoney * (dPriceRate / 100 - 1));
            double dOtherMoney1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            clsEntity.OtherMoney1 = clsMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dOtherMoney1);
            double dOtherMoney2 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            clsEntity.OtherMoney2 = clsMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dOtherMoney2);
            clsEntity.CardUpdateNo = 0;
            clsEntity.PriceUpdateNo = 0;
            clsEntity.OldCode = 0;
            clsEntity.NewCode = 0;
            clsEntity.NewMeterSn = "";
            clsEntity.OldMeterSn = "";
            clsEntity.BrushFlag = 0;
            clsEntity.NewFlag = false;
            // Kind 17 marks this detail row, and btnWrite_Click also passes it to
            // OperatorEntityCtr.Insert.
            clsEntity.KindId = 17;
            clsEntity.OperatorId = OperatorEntityCtr.CurOperator.Id;

            return clsEntity;
        }

        /// <summary>
        /// 获取用户基本信息实体
        /// </summary>
        private UserInfoEntity GetUserInfoEntity()
        {
            // Copies the user's row into the entity and sets Status to 1. If there is no row, the
            // entity keeps its defaults. It is written only when this is the user's last enabled
            // account.
            UserInfoEntity clsEntity = new UserInfoEntity();
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString().Trim(), "order by U_Id"))
            {
                if (clsReader.Read())
                {
                    clsEntity.Id = (int)clsReader["U_Id"];
                    clsEntity.Name = clsReader["U_Name"].ToString().Trim();
                    clsEntity.Address = clsReader["U_Address"].ToString().Trim();
                    clsEntity.Square = double.Parse(clsReader["U_Square"].ToString().Trim());
                    clsEntity.Paperwork = clsReader["U_Paperwork"].ToString().Trim();
                    clsEntity.Phone = clsReader["U_Phone"].ToString().Trim();
                    clsEntity.AreaId = (int)clsReader["U_AreaId"];
                    clsEntity.Remark = clsReader["U_Remark"].ToString().Trim();
                    clsEntity.Status = 1;
                }
            }
            return clsEntity;
        }

        protected override void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The view is rebuilt for the new kind, and amount and money are reset to "0". Any
                // exception is shown in a message box rather than propagated.
                SetFormView();
                m_frmSellDef.txtAmount.Text = "0";
                m_frmSellDef.txtMoney.Text = "0";
                m_frmSellDef.btnPrint.Enabled = false;
            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void btnWrite_Click(object sender, EventArgs e)
        {
            try
            {
                AccountEntity clsAcc = new AccountEntity();
                DetailEntity clsDetail = new DetailEntity();
                UserInfoEntity clsUser = new UserInfoEntity();
                CardEntity clsCardEntity = new CardEntity();

                // Validation and the confirmation prompt both run before anything touches the
                // meter, the card or the database.
                if (!CheckText())
                {
                    return;
                }

                // The prompt joins Message12, the account kind name, a carriage return (char 13)
                // and Message13.
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim() + m_frmSellDef.cboAccountKind.Text.Trim() + (char)13 + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim(),
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                int iMeterKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                Meter_Base clsMeter = MeterFactoty.Create(iMeterKindId);
                // The meter-specific destroy step runs before the card is read. If it fails,
                // Message44 is shown and nothing is written.
                if (!clsMeter.DestroyUser(m_frmSellDef))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message44").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The card handler is chosen through MeterKind.MK_SysId of the account kind's
                // meter.
                int iElectricKindId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMeterKindId.ToString(), "-1"));
                Card_Base clsCard = CardFactory.Create(iElectricKindId);
                if (!clsCard.ReadCardData(ref clsCardEntity))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Only a card whose m_iCardKind is 1 is accepted; any other kind gets Message22.
                if (clsCardEntity.m_iCardKind != 1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message22").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The meter number on the card is mapped to the user of the enabled account that
                // owns it. If there is none, the result is −1, which never matches the shown user
                // id.
                int iReadUserId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
                    "AC_UserId",
                    new string[] { "AC_MeterNo", "AC_Enabled" },
                    new string[] { "=", "=" },
                    new string[] { clsCardEntity.m_iMeterNo.ToString(), "1" },
                    new string[] { "and", "" },
                    "-1"));
                if (iReadUserId != int.Parse(m_frmSellDef.txtUserId.Text.Trim()))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message23").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Column 2 of the first account-list row must equal the card's meter number. An
                // empty list throws here, and the outer catch shows the error.
                if (int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim()) !=
                    clsCardEntity.m_iMeterNo)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message34").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The entities are built only after all checks pass and before the transaction
                // starts.
                clsAcc = GetAccountEntity();
                clsDetail = GetDetailEntity();
                clsUser = GetUserInfoEntity();
                // The card contents are rebuilt by the meter from the form and the detail entity,
                // then marked as card kind 0 with m_icheck set to 1.
                clsCardEntity = clsMeter.GetCardEntity(m_frmSellDef, clsDetail, clsCardEntity.m_iMeterNo);
                clsCardEntity.m_iCardKind = 0;
                clsCardEntity.m_icheck = 1;
                int iAccountCout = 0;
                int iPriceID = Bus.Entity.PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                // Counts this user's enabled accounts. If the reader returns no row, the count
                // stays 0.
                using (DbDataReader clsReader = m_clsDbOperate.GetRecord(new string[] { "Account" },
                    new string[] { "Count(*) As AccountCount" },
                    new string[] { "AC_UserId", "AC_Enabled" },
                    new string[] { "=", "=" },
                    new string[] { m_iUserId.ToString(), "1" },
                    new string[] { "and", "" },
                    ""))
                {
                    if (clsReader.Read())
                    {
                        iAccountCout = (int)clsReader["AccountCount"];
                    }
                }
                // Every update and insert below runs on this shared transaction, so each exit path
                // must roll back or commit it.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    // If this is the last enabled account, the user row is also updated, but only
                    // after the operator confirms Message29. Answering No rolls back before
                    // anything is written.
                    if (iAccountCout <= 1)//如果是最后一个用户账户，修改用户状态为无效
                    {
                        if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message29").Trim(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            DBOper.Server.Transaction.Rollback();
                            return;
                        }
                        UserInfoEntityCtr.Update(clsUser);
                    }
                    AccountEntityCtr.Update(clsAcc);
                    DetailEntityCtr.Insert(clsDetail);
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, clsDetail.KindId);
                    // The card write is retried for as long as the operator answers Yes to
                    // Message39. Answering No rolls back the database changes made above.
                    while (!clsCard.WriteCardData(clsCardEntity))
                    {
                        if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message39").Trim(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                        {
                            DBOper.Server.Transaction.Rollback();
                            return;
                        }
                    }
                    // The commit happens only after the card write succeeds, so the booked refund
                    // and the rewritten card go together.
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception clsException)
                {
                    // Any exception inside the transaction rolls it back and ends the handler
                    // without the success message.
                    DBOper.Server.Transaction.Rollback();
                    MessageBox.Show(clsException.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message28").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // A differential backup runs only when DBOper.IsServer is true.
                if (DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                // The form is refreshed from the database, then writing and amount entry are
                // locked again, so the same card cannot be voided twice without reloading.
                SetFormView();
                m_frmSellDef.btnWrite.Enabled = false;
                m_frmSellDef.txtAmount.Enabled = false;
                m_frmSellDef.txtMoney.Enabled = false;
                m_frmSellDef.cboAmount.Enabled = false;
            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } 
    }
}
