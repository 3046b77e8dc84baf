/*
 * Sets up the shared sell form to replace a user's card, prefilling amount and money from the
 * user's latest matching detail record. InitFormView loads the user and the kinds of that user's
 * enabled accounts. A change of kind, or toggling the no-charge box, runs SetFormView and then
 * refills amount and money. btnWrite_Click reads the inserted card and asks the user to confirm
 * the list of kinds that share its card type and meter number. For each of those kinds it selects
 * the kind, builds a detail through GetDetailEntity from the form as it now stands, and writes the
 * card. Each kind's detail insert and card write happen inside one transaction.
 */
using System;
using System.Windows.Forms;
using App.View;
using Bus.Entity;
using Bus.Card;
using Bus.Meter;
using Bus.Customer;
using Bus.Public;

namespace App.Controller
{
    public sealed class ChangeCardCtr : SellDefCtr
    {
        protected override void InitFormView()
        {
            base.InitFormView();
            // The title is used exactly as read from the ini file, while the amount and money
            // labels are trimmed.
            m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmChangeCard");
            m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblChangCardAmount").Trim();
            m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblChangeCardMoney").Trim();

            // Remark and the no-charge box are shown for this operation. The box starts unchecked
            // so amounts are prefilled rather than zeroed, and print stays disabled until a write
            // succeeds.
            m_frmSellDef.lblRemark.Visible = true;
            m_frmSellDef.txtRemark.Visible = true;
            m_frmSellDef.btnRead.Visible = false;
            m_frmSellDef.btnWrite.Enabled = true;
            m_frmSellDef.btnPrint.Enabled = false;
            m_frmSellDef.cboPriceKind.Enabled = false;
            m_frmSellDef.chkNoCharge.Visible = true;
            m_frmSellDef.chkNoCharge.Checked = false;
            m_frmSellDef.lblNewMeterSn.Visible = false;
            m_frmSellDef.txtNewMeterSn.Visible = false;
            m_frmSellDef.txtMeterSn.Enabled = false;

            // All three buttons move 80 pixels left to close the gap left by the hidden read
            // button.
            m_frmSellDef.btnWrite.Location = new System.Drawing.Point(m_frmSellDef.btnWrite.Location.X- 80, m_frmSellDef.btnWrite.Location.Y);
            m_frmSellDef.btnPrint.Location = new System.Drawing.Point(m_frmSellDef.btnPrint.Location.X - 80, m_frmSellDef.btnPrint.Location.Y);
            m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 80, m_frmSellDef.btnReturn.Location.Y);

            // Stays -1 if the user has no UserInfo row, and that -1 is then passed to
            // AreaEntityCtr.IdToName.
            int iAreaId = -1;
            System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id");
            using (dbReader)
            {
                if (dbReader.Read())
                {
                    m_frmSellDef.txtPhone.Text = dbReader["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = dbReader["U_Name"].ToString().Trim();
                    m_frmSellDef.txtUserId.Text = ((int)dbReader["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = dbReader["U_Address"].ToString().Trim();
                    iAreaId = int.Parse(dbReader["U_AreaId"].ToString().Trim());
                }
            }
            m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();

            // Lists the kinds of the user's enabled accounts through U_Id = AC_UserId, AC_PriceId
            // = P_Id, P_AccKindId = AK_Id, U_Id = current user and AC_Enabled = 1.
            string[] aryFieldList = {"*"};
            string[] aryTableList = {"UserInfo","Account","Price","AccountKind"};
            string[] aryLinkFieldList = {"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
            string[] aryMatchStrList = {"AC_UserId","P_Id","AK_Id",m_iUserId.ToString(),"1"};
            string[] aryLinkStrList = { "and", "and", "and", "and","" };
            string[] aryOperatorList = { "=", "=", "=", "=","=" };
            string strRestriction = "order by AK_Id";
            dbReader = m_clsDbOperate.GetRecord(
                aryTableList, aryFieldList, aryLinkFieldList,
                aryOperatorList, aryMatchStrList, aryLinkStrList, strRestriction);
            using (dbReader)
            {
                while (dbReader.Read())
                {
                    m_frmSellDef.cboAccountKind.Items.Add(dbReader["AK_Name"].ToString().Trim());
                }
            }

            // Selecting the first kind raises SelectedIndexChanged; with no enabled accounts the
            // index stays -1.
            if (m_frmSellDef.cboAccountKind.Items.Count > 0)
            {
                m_frmSellDef.cboAccountKind.SelectedIndex = 0;
            }
        }

        protected override void SetFormView()
        {
            // Without a selected kind nothing on the form is changed, not even the buttons.
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
            {
                return;
            }

            m_frmSellDef.cboPriceKind.Items.Clear();

            // Only the first price row by P_Id for the chosen kind is loaded and selected.
            int iAccountKind = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            string[] aryFieldList = { "*" };
            string[] aryTableList = { "UserInfo", "Account", "Price" };
            string[] aryLinkFieldList = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] aryMatchStrList = { "AC_UserId", "P_Id", iAccountKind.ToString(),m_iUserId.ToString(),"1" };
            string[] aryLinkStrList = { "and", "and", "and", "and","" };
            string[] aryOperatorList = { "=", "=", "=", "=","=" };
            string strRestriction = "order by P_Id";
            System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(
                aryTableList, aryFieldList, aryLinkFieldList,
                aryOperatorList, aryMatchStrList, aryLinkStrList, strRestriction);
            using (dbReader)
            {
                if (dbReader.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
            }

            // The kind's AK_MeterId picks the meter layout; a missing row falls back to -1.
            int iMeterKind = int.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base meter = MeterFactoty.Create(iMeterKind);
            meter.SetFormView(m_frmSellDef);

            // Amount and money are shown but locked, because cboAccountKind_SelectedIndexChanged
            // fills them from the last detail, or zeroes them for no charge.
            m_frmSellDef.txtAmount.Enabled = false;
            m_frmSellDef.txtMoney.Enabled = false;
            m_frmSellDef.cboAmount.Visible = false;
            m_frmSellDef.txtAmount.Visible = true;

            // Balances are hidden after base.SetFormView so this later assignment wins over
            // whatever the base set.
            base.SetFormView();

            m_frmSellDef.lblLastBalance.Visible = false;
            m_frmSellDef.lblBalance.Visible = false;
            m_frmSellDef.txtLastBalance.Visible = false;
            m_frmSellDef.txtBalance.Visible = false;
        }
        
        /// <summary>
        /// Adds nothing to the base checks and returns exactly what base.CheckText returns.
        /// </summary>
        protected override bool CheckText()
        {
            if (!base.CheckText())
            {
                return false;
            }
            
            return true;
        }

        protected override DetailEntity GetDetailEntity()
        {
            // The new entity is replaced at once by the base one, so any field not set below, such
            // as AccountId, comes from the base.
            DetailEntity detailEntity = new DetailEntity();

            detailEntity = base.GetDetailEntity();

            // Both values are parsed from the locked text boxes; empty or non-numeric text throws
            // FormatException, which the calling handler's catch shows.
            detailEntity.ChargeAmount = double.Parse(m_frmSellDef.txtAmount.Text.Trim());
            detailEntity.ChargeMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
            // The next id is the current largest D_Id plus one, with 0L passed to GetMaxValue as
            // its default.
            detailEntity.Id = m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0L) + 1L;
            // One more than the base's card update number, so 4 becomes 5.
            detailEntity.CardUpdateNo = detailEntity.CardUpdateNo + 1;
            detailEntity.NewFlag = true;

            // KindId 15 is also the code logged for the operator in btnWrite_Click, and it appears
            // in the D_KindId list that prefills amounts.
            detailEntity.KindId = 15;

            // The user's U_Square, with a fallback of -1, is passed together with the amount and a
            // rate to meter.GetMoney for every money part below.
            double dXiaoQu = double.Parse(m_clsDbOperate.GetFieldValue(
                "UserInfo", "U_Square", "U_Id", "=", m_frmSellDef.txtUserId.Text.Trim(), "-1"));

            int iMeterKind = int.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base meter = MeterFactoty.Create(iMeterKind);

            // Every price column is looked up by the selected price name, and each money part is
            // meter.GetMoney(U_Square, amount, rate).
            double dPrice = double.Parse(m_clsDbOperate.GetFieldValue(
                "Price", "P_Base1", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            detailEntity.BaseMoney = meter.GetMoney(dXiaoQu,
                double.Parse(m_frmSellDef.txtAmount.Text.Trim()),dPrice);

            double dPriceRate = double.Parse(m_clsDbOperate.GetFieldValue(
                "Price", "P_PriceRate", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // The rate part uses only the excess over P_Base1: with P_Base1 2.5 and P_PriceRate
            // 120 the rate is 2.5 × (1.2 − 1) = 0.5 per unit. A P_PriceRate of 100 gives 0, and
            // anything below 100 gives a negative rate.
            detailEntity.PriceRateMoney = meter.GetMoney(dXiaoQu,
                double.Parse(m_frmSellDef.txtAmount.Text.Trim()),dPrice * ((dPriceRate / 100) - 1));

            double dOther1 = double.Parse(m_clsDbOperate.GetFieldValue(
                "Price", "P_Other1", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            detailEntity.OtherMoney1 = meter.GetMoney(dXiaoQu,
                double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dOther1);

            double dOther2 = double.Parse(m_clsDbOperate.GetFieldValue(
                "Price", "P_Other2", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            detailEntity.OtherMoney2 = meter.GetMoney(dXiaoQu,
                double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dOther2);

            detailEntity.OperatorId = OperatorEntityCtr.CurOperator.Id;

            detailEntity.Remark = m_frmSellDef.txtRemark.Text.Trim();

            // BrushFlag records the no-charge choice: 1 when checked, otherwise 0.
            if (m_frmSellDef.chkNoCharge.Checked)
            {
                detailEntity.BrushFlag = 1;
            }
            else
            {
                detailEntity.BrushFlag = 0;
            }

            return detailEntity;
        }

        protected override void chkNoCharge_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling no charge reruns the kind handler, so amounts are fetched again and then
            // either zeroed or left as fetched.
            cboAccountKind_SelectedIndexChanged(sender, e);
        }

        protected override void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SetFormView runs first so cboPriceKind holds the chosen kind's price before its
                // id is looked up.
                SetFormView();

                int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                int iPriceKind = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                // Joins Account to Detail on AC_Id = D_AccountId and limits the rows to this user,
                // this price id, enabled accounts and a D_KindId in the listed set, using the in
                // operator.
                string[] aryFieldList = { "*" };
                string[] aryTableList = { "UserInfo", "Account","Price", "Detail" };
                string[] aryLinkFieldList = { "U_Id", "AC_PriceId", "AC_Id", "U_Id", "P_Id", "D_KindId","AC_Enabled" };
                string[] aryMatchStrList = { "AC_UserId", "P_Id", "D_AccountId",iUserId.ToString(),iPriceKind.ToString(),"(13,14,15,16,22,23,47)","1" };
                string[] aryLinkStrList = { "and", "and", "and", "and", "and","and","" };
                string[] aryOperatorList = { "=", "=", "=", "=", "=","in","="};
                string strRestriction;

                // The order clause comes from the customer class picked by the ini CustomerKind
                // (default 0). Only the first row is read, so that order decides which detail
                // prefills the form.
                int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                Customer_Base customer = CustomerFactoty.Create(iCustomerKind);
                strRestriction = customer.GetOrderFieldForDetail();
                System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(
                    aryTableList, aryFieldList, aryLinkFieldList,
                    aryOperatorList, aryMatchStrList, aryLinkStrList, strRestriction);
                using (dbReader)
                {
                    if (dbReader.Read())
                    {
                        // Values are parsed and formatted again, so 12.50 shows as 12.5. With no
                        // row, the boxes keep their previous text.
                        m_frmSellDef.txtAmount.Text = double.Parse(dbReader["D_ChargeAmount"].ToString()).ToString();
                        m_frmSellDef.txtMoney.Text = double.Parse(dbReader["D_ChargeMoney"].ToString()).ToString();
                    }
                }

                // Zeroing after the lookup lets no charge override the fetched values, so the
                // detail stores 0 with BrushFlag 1.
                if (m_frmSellDef.chkNoCharge.Checked)
                {
                    m_frmSellDef.txtAmount.Text = "0";
                    m_frmSellDef.txtMoney.Text = "0";
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void btnWrite_Click(object sender, EventArgs e)
        {
            try
            {
                DetailEntity detailEntity = new DetailEntity();
                CardEntity cardEntity = new CardEntity();

                // Checks run before the card is touched; a failed check returns here without a
                // message of its own.
                if (!CheckText())
                {
                    return;
                }
                
                // Card type is derived in two steps: the account kind name gives AK_MeterId, then
                // MeterKind gives MK_SysId for that meter id; a -1 fallback at either step is
                // parsed and passed on.
                int iMeterKind = int.Parse(m_clsDbOperate.GetFieldValue(
                    "AccountKind", "AK_MeterId", "AK_Name", "=",
                    m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                int iCardKind = int.Parse(m_clsDbOperate.GetFieldValue(
                    "MeterKind", "MK_SysId", "MK_Id", "=", iMeterKind.ToString(), "-1"));
                Card_Base card = CardFactory.Create(iCardKind);
                // The card must be readable and its m_iCardKind must be 0; otherwise an ini
                // message is shown and nothing is written.
                if (!card.ReadCardData(ref cardEntity))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (cardEntity.m_iCardKind != 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message31").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Built for the kind selected now; its AccountId gives the AC_MeterNo that every
                // kind is compared against below.
                detailEntity = GetDetailEntity();

                int accountMeterSn = int.Parse(m_clsDbOperate.GetFieldValue(
               "Account", "AC_MeterNo", "AC_Id", "=", detailEntity.AccountId.ToString(), "-1").Trim());
                               

                string strOldKind = m_frmSellDef.cboAccountKind.Text.Trim();
                   string strChangeKind = m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim();
                // Each item is selected in turn, which raises SelectedIndexChanged for that kind.
                // A kind is listed when its card type equals the inserted card's type and the
                // first account's meter number equals the third column of lstvAccount's first row.
                // An empty lstvAccount makes Items[0] throw, which ends the write in the outer
                // catch.
                for (int iIndex = 0; iIndex < m_frmSellDef.cboAccountKind.Items.Count; iIndex++)
                {
                    m_frmSellDef.cboAccountKind.SelectedIndex = iIndex;
                    int iMeterKind1 = int.Parse(m_clsDbOperate.GetFieldValue(
                   "AccountKind", "AK_MeterId", "AK_Name", "=",
                   m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                    int iCardKind1 = int.Parse(m_clsDbOperate.GetFieldValue(
                        "MeterKind", "MK_SysId", "MK_Id", "=", iMeterKind1.ToString(), "-1"));

                    if (iCardKind == iCardKind1 && accountMeterSn == int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim()))
                    {
                        strChangeKind = strChangeKind + m_frmSellDef.cboAccountKind.Text.Trim() + ",";
                    }
                }
                // IndexOf returns -1 if the name is missing, and setting that index clears the
                // selection.
                m_frmSellDef.cboAccountKind.SelectedIndex = m_frmSellDef.cboAccountKind.Items.IndexOf(strOldKind);
                // (char)13 puts the question on its own line under the list of kinds; answering No
                // stops before anything is written.
                if (MessageBox.Show(strChangeKind + (char)13 + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim(), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                strOldKind = m_frmSellDef.cboAccountKind.Text.Trim();
                // Second pass with the same test. Each matching kind is selected first, so
                // GetDetailEntity and meter1 use that kind's price, amounts and meter.
                for (int iIndex = 0; iIndex < m_frmSellDef.cboAccountKind.Items.Count; iIndex++)
                {
                    m_frmSellDef.cboAccountKind.SelectedIndex = iIndex;
                    int iMeterKind1 = int.Parse(m_clsDbOperate.GetFieldValue(
                         "AccountKind", "AK_MeterId", "AK_Name", "=",
                         m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base meter1 = MeterFactoty.Create(iMeterKind1);

                    int iCardKind1 = int.Parse(m_clsDbOperate.GetFieldValue(
                        "MeterKind", "MK_SysId", "MK_Id", "=", iMeterKind1.ToString(), "-1"));
                    if (iCardKind == iCardKind1 && accountMeterSn == int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim()))
                    {
                        detailEntity = GetDetailEntity();
                        // Unlike the test above, the card data uses the meter number of this
                        // kind's own account.
                        int accountMeterSn1 = int.Parse(m_clsDbOperate.GetFieldValue(
                            "Account", "AC_MeterNo", "AC_Id", "=", detailEntity.AccountId.ToString(), "-1").Trim());
                        cardEntity = meter1.GetCardEntity(m_frmSellDef, detailEntity, accountMeterSn1);

                        // Card data is built and updated before the transaction opens, so a
                        // failure here writes no rows for this kind.
                        meter1.UpdateCardEntity(ref cardEntity);
                        try
                        {
                            // The detail insert and the operator log share one transaction,
                            // committed only after the card write succeeds. A failed write or any
                            // exception rolls back this kind's rows and returns at once, so kinds
                            // handled earlier stay committed and the selection is not restored.
                            DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                            DetailEntityCtr.Insert(detailEntity);
                            // The operator record uses the detail's KindId, which is 15.
                            OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,
                                detailEntity.KindId);

                            //更新卡内信息
                            if (!card.WriteCardData(cardEntity))
                            {
                                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message11").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                DBOper.Server.Transaction.Rollback();
                                return;
                            }

                            DBOper.Server.Transaction.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            DBOper.Server.Transaction.Rollback();
                            return;
                        }
                    }
                }
                // Restores the kind chosen before the loops; then come the success message, the
                // server's differential backup, a fresh layout, and printing enabled.
                m_frmSellDef.cboAccountKind.SelectedIndex = m_frmSellDef.cboAccountKind.Items.IndexOf(strOldKind);

               MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message5").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);
                }
                SetFormView();
                m_frmSellDef.btnPrint.Enabled = true;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
