/*
 * Adapts the shared price, account-kind, sale and card forms to one meter family by overriding
 * Meter_Base hooks. Each region sets up a form's controls, checks its input, rounds entity values,
 * and maps between the form, database rows and CardEntity. Display texts come from the inherited
 * m_clsIniFile and data from the inherited m_clsDbOperate. Account kinds of this family are picked
 * out by AK_MeterId in (31,32,33,34,35), and the cards built here carry meter kind 4. On the sale
 * form, GetNewMeterNo and GetCardEntity build the card to write, and GetAccountEntity folds what a
 * card returns back into an account record; on the card form, GetCardEntity turns the chosen list
 * entry into a card kind code that FillView later renders.
 */
using System;
using App;
using Bus.Entity;
using App.View;
using System.Windows.Forms;
using Bus.Public;
using Brametia.DBServer;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed subclass whose overrides are reached through Meter_Base; it keeps no state of its own
    /// beyond the inherited ini-file and database helpers.
    /// </summary>
    public sealed class Meter_RCXXX:Meter_Base
    {
        #region frmPriceDef

        /// <summary>
        /// Trims the price form down to a single price group. The second price, date and level
        /// groups are hidden, and the dialog is rearranged around what is left.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels show the same Units15 text. Every price, base and other value
            // on this form therefore shares one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();

            // Only the Y coordinate changes and X is kept. This moves the remaining price group up
            // into the space left by the hidden groups.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);

            // Both buttons go to the same height so they stay on one row below the moved price
            // group.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The length selector is hidden but still given index 0. Any code that reads it later
            // then sees the first entry instead of no selection.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only txtPrice1 is range checked, with 999.999 as an inclusive upper bound. For example,
        /// 999.999 passes and 1000 shows Message5 with the limit appended. double.Parse throws on
        /// empty or non-numeric text, so the text must already be a number when this runs.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds each price field to three decimals by formatting with F3 and parsing back. For
        /// example, 1.23456 becomes "1.235" and then 1.235. The digit count matches the 999.999
        /// bound checked above.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1=double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Other1=double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2=double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1=double.Parse(clsPrice.Price1.ToString("F3"));
        }
        /// <summary>
        /// Returns false when the box is txtBase1, txtOther1 or txtOther2 and CheckBit with 3 holds
        /// for it, and true in every other case. The 3 is the same digit count used by the F3
        /// rounding in FormatEntity. Boxes are matched by Name, not by reference.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region frmAccountDef

        /// <summary>
        /// Runs the base setup first, then overrides it for this meter family. Steps: fill the
        /// block list, decide the system password from existing account kinds, seed defaults for a
        /// new record, and lock or mask the fields this family does not use.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            // The meter-number list is emptied and later hidden, because this family does not pick
            // a sub-meter number on this form.
            frmAccountDef.cboMeterNum.Items.Clear();

            // Four block entries are loaded from the ini file. CheckText turns the selected index
            // into the stored block number by adding one, so index 0 means block 1 and index 3
            // means block 4.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // Looks for any account kind already defined for this family, taking the lowest AK_Id
            // first. When one exists, its AK_SysPsw is reused, so every account kind of the family
            // shows the same password.
            using (System.Data.Common.DbDataReader drAccountKind = m_clsDbOperate.GetRecord("AccountKind", "*",
                "AK_MeterId", " in ", "(31,32,33,34,35)", "order by AK_Id"))
            {
                if (drAccountKind.Read())
                {
                    // The stored integer is zero-padded to eight digits, so 1234 shows as
                    // "00001234". The field is then masked and locked, because the password
                    // already comes from an existing account kind.
                    frmAccountDef.txtSysPsw.Text = ((int)drAccountKind["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // No account kind of this family exists yet, so a default eight-digit password
                    // is offered in plain text and can be edited. It will pass the length check in
                    // CheckText.
                    frmAccountDef.txtSysPsw.Text ="87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // These defaults apply only when txtId does not match an existing AccountKind row,
            // meaning a new record. Existing records keep their loaded values.
            if (!m_clsDbOperate.CheckRecord("AccountKind","AK_Id" ,"=" ,frmAccountDef.txtId.Text.Trim()))
            {
                // Index 3 selects the fourth block entry, which CheckText stores as block 4. The
                // limit starts at 9999, inside the 9999.99 bound, and the name copies the meter
                // kind text.
                frmAccountDef.cboBlock.SelectedIndex = 3;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // The block list is disabled after defaults are set, so a new record always takes the
            // block chosen just above.
            frmAccountDef.cboBlock.Enabled = false;

            // The limit, stored amount and weak prompt fields stay editable and share the Units9
            // unit. These three are the only fields that CheckText range checks and that
            // FormatEntity rounds.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
            // The over-flat, strong-prompt and level fields are disabled and masked with '-'. The
            // user cannot edit them and their contents are not shown.
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Always reports 3 for this meter family, whatever the state of the form.
        /// </summary>
        public override int GetSubMeterNo()
        {
            return 3;
        }
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure with its own ini
        /// message. The order is: free block for a new record, three amount bounds, then the
        /// password. double.Parse throws if any amount box holds non-numeric text.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Fails only for a new record (txtId not yet in AccountKind) when another account kind
            // of this family already uses the selected block. For example, with index 3 selected,
            // the query looks for AK_Block = "4" among meter ids 31 to 35. Because SetViewForm
            // forces index 3, a second new account kind of this family is refused.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",frmAccountDef.txtId.Text.Trim())&&
                m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" },
                 new string[] { " in ", "=" }, new string[] { "(31,32,33,34,35)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() },
                 new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Each amount has an inclusive 9999.99 upper bound. For example, 9999.99 passes and
            // 10000 fails. No lower bound is checked.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 9999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "9999.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The empty check comes before the length check so that an empty password gets its own
            // message (Message13). Any other length than eight gets Message14.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the three editable amounts to two decimals through an F2 round trip. For example,
        /// 12.345 is formatted to two places and parsed back. This matches the two digits passed to
        /// CheckBit in CheckInputKey.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount=double.Parse(clsAccountKind.LimitAmount.ToString("F2"));
            clsAccountKind.StoredAmount=double.Parse(clsAccountKind.StoredAmount.ToString("F2"));
            clsAccountKind.WeakPrompt=double.Parse(clsAccountKind.WeakPrompt.ToString("F2"));
        }
        /// <summary>
        /// Returns false when the box is the limit, stored-amount or weak-prompt field and CheckBit
        /// with 2 holds for it, and true otherwise. Other boxes on the form are never rejected
        /// here.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
               return false;
            }
           return true;
        }

        #endregion

        #region frmSellDef

        /// <summary>
        /// Rebuilds the sale form's account list for the chosen user and account kind, then
        /// switches the input to an amount entry. txtUserId must hold an integer, or int.Parse
        /// throws before any column is added.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes columns as well as items. This is why the full set of twelve
            // columns is added again on every call.
            frmSellDef.lstvAccount.Clear();

            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Column order here must match the order of SubItems added below. The four amount
            // headers get the Units9 unit appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
                m_clsIniFile.ReadFile("Units", "Units9"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() +
                m_clsIniFile.ReadFile("Units", "Units9"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() +
                m_clsIniFile.ReadFile("Units", "Units9"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() +
                m_clsIniFile.ReadFile("Units", "Units9"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // Joins UserInfo, Account and Price by pairing each field with its value: U_Id =
            // AC_UserId, AC_PriceId = P_Id, P_AccKindId = the kind id, U_Id = the user id, and
            // AC_Enabled = 1. Only the first row is shown, so the list holds at most one account.
            using (System.Data.Common.DbDataReader drAccount = m_clsDbOperate.GetRecord(
                new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },  "order by U_Id"))
            {
                if (drAccount.Read())
                {
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)drAccount["AC_BrushFlag"]).Trim());
                    // The raw brush flag is kept in Tag, while the visible text is its translated
                    // name.
                    item.Tag = (int)drAccount["AC_BrushFlag"];
                    item.SubItems.Add(double.Parse(drAccount["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    // The meter number is zero-padded to eight digits, so 123 shows as "00000123".
                    // Amounts are shown with two decimals.
                    item.SubItems.Add(int.Parse(drAccount["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    item.SubItems.Add(double.Parse(drAccount["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
                    item.SubItems.Add(double.Parse(drAccount["AC_ChargeAmount"].ToString().Trim()).ToString("F2").Trim());
                    item.SubItems.Add(double.Parse(drAccount["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    item.SubItems.Add(AccountEntityCtr.UserFlagToName((int)drAccount["AC_UserFlag"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MotStatusToName((int)drAccount["AC_MotStatus"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int)drAccount["AC_Electric"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)drAccount["AC_OverFlat"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)drAccount["AC_MagneticStatus"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.StallStatusToName((int)drAccount["AC_StallStatus"]).Trim());
                }
            }

            // Sales on this meter are entered as an amount. The money box is disabled, and the
            // amount combo is hidden in favour of the text box.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
        }
        /// <summary>
        /// Checks that a card matches the user's current state. Kind 0 is accepted only when the
        /// user has no enabled account of this family. Kind 1 is accepted only when its meter
        /// number equals that account's AC_MeterNo. Any other kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string strSearchField = "AC_MeterNo";

            if (clsCardEntity.m_iCardKind == 0)
            {
                // This six-pair join also brings in AccountKind through P_AccKindId = AK_Id, so
                // only accounts whose kind has AK_MeterId in 31 to 35 count. A match means the
                // user already holds such an account, so kind 0 is refused.
                if (m_clsDbOperate.CheckRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" }, new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" }))
                {
                    return false;
                }
                return true;
            }
            if(clsCardEntity.m_iCardKind ==1)
            {
                // GetFieldValue returns text, which int.Parse converts to compare with the card's
                // meter number. "-1" is the last argument passed to it. A mismatch refuses the
                // card.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price", "AccountKind" },strSearchField,
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" }, new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" },"-1")))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks the sale amount: at most two decimals, then no more than the account kind's
        /// AK_LimitAmount.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iDotBits = 2; 
            int iSizeBits = frmSellDef.txtAmount.Text.Trim().Length;

            // Rejects text with more than iDotBits digits after the first comma. For example,
            // "12,345" has length 6, so the threshold is 6-2-1 = 3 and the comma at index 2 is
            // below it, giving a rejection. "12,34" gives a threshold of 2, and index 2 is not
            // below it, so it passes. Text with no comma gives -1 and skips the check.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iSizeBits - iDotBits - 1 &&
                    frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDotBits.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Same rule for a period, so either separator is held to two decimals. For example,
            // "1.234" has length 5, a threshold of 2, and the period at index 1, so it is
            // rejected.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iSizeBits - iDotBits - 1 &&
               frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDotBits.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
               return false;
            }

            // The limit is looked up by account kind name, quoted through ToDbString. The amount
            // must not exceed it, so an amount equal to the limit passes.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds the user card (kind 1, meter kind 4) to write for a sale. Block, system password,
        /// limit, weak prompt and over-flat values are read from the AccountKind row matching the
        /// selected name, each in a separate query. The new flag, charge amount and saving number
        /// come from the detail entity.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 4;

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=",
                                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=",
                                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=",
                               m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=",
                               m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // These values go into the write parameters of m_clsMeterPara4, the same block whose
            // m_dAmount GetAccountEntity later reads as CardLeave.
            clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            return clsCardEntity;
        }
        /// <summary>
        /// Reuses the meter number of the user's existing enabled account of this family when there
        /// is one. Otherwise it derives a new number from GetMaxValue.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            using (System.Data.Common.DbDataReader drAccount = m_clsDbOperate.GetRecord(
                new string[] { "UserInfo", "Account", "Price", "AccountKind" }, new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", " in ", "=", "=" }, new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                if (drAccount.Read())
                {
                    return (int)drAccount["AC_MeterNo"];
                }
            }
            // r.Next(25) gives 0 to 24, so iStartNo is a multiple of 2000 from 0 to 48000. For
            // example, a draw of 7 gives 14000, which is passed to GetMaxValue, and one is added
            // to its result.
            Random r = new Random();
            int iStartNo = r.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)iStartNo) + 1;
        }

        /// <summary>
        /// The card balance for a sale is the entered amount itself. The text must parse as a
        /// double, or this throws.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Builds the account record for a card returned from the meter. First it finds the owning
        /// user by meter number, then the account and price ids, then the stored account row.
        /// Finally it replaces statuses and amounts with the card's readings when the card reports
        /// them.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                                                iAccKindId.ToString(), "-1"));

            // Only enabled accounts count. When no enabled account carries the card's meter
            // number, UserId becomes -1 and the later lookups use "-1" as the user id.
            using (System.Data.Common.DbDataReader drMeter = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=",
                                        clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (drMeter.Read())
                {
                    clsAccountEntity.UserId = int.Parse(drMeter["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // AC_Id and P_Id come from the same join on user, price, account kind id and enabled
            // flag, each in its own query. "-1" is passed as the last argument, and int.Parse
            // converts the returned text.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id",
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id",
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // Loads the stored balances, statuses, serial number and start code of the account
            // found above. These stand unless the card readings below replace them.
            using (System.Data.Common.DbDataReader drAccount = m_clsDbOperate.GetRecord(
                "Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (drAccount.Read())
                {
                    clsAccountEntity.LeaveAmount = double.Parse(drAccount["AC_LeaveAmount"].ToString());
                    clsAccountEntity.ChargeAmount = double.Parse(drAccount["AC_ChargeAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(drAccount["AC_TotalAmount"].ToString());
                    clsAccountEntity.MotStatus = (int)drAccount["AC_MotStatus"];
                    clsAccountEntity.OverFlat = (int)drAccount["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)drAccount["AC_Electric"];
                    clsAccountEntity.StallStatus = (int)drAccount["AC_StallStatus"];
                    clsAccountEntity.UserFlag = (int)drAccount["AC_UserFlag"];
                    clsAccountEntity.MagneticStatus = (int)drAccount["AC_MagneticStatus"];
                    clsAccountEntity.Enabled = (int)drAccount["AC_Enabled"];
                    clsAccountEntity.MeterSn = drAccount["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(drAccount["AC_StartCode"].ToString());
                }
            }

            // The card's return flag becomes the brush flag, and it decides whether the account
            // takes the card's readings.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;

            // With a brush flag of 1, the meter's readings on the card overwrite the stored
            // statuses and amounts. CardLeave is set to 0 because the meter's values are taken as
            // they are.
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.UserFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iUserFlag;
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                clsAccountEntity.StallStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iStallStatus;
                clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;

                // The card stores the remaining amount unsigned, and a non-zero OverFlat marks it
                // as negative. For example, a reading of 12.5 with OverFlat 1 becomes -12.5.
                // FillView applies the same rule when it displays a query card.
                if (clsAccountEntity.OverFlat == 0)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                }
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // With any other brush flag, the balance still held on the card is the amount
                // written at sale time, taken from m_clsWritePara.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
            }

            return clsAccountEntity;
        }

        #endregion

        #region frmCardDef

        /// <summary>
        /// Fills the card kind list with seven entries. Their order must match the index switch in
        /// GetCardEntity, so adding or moving an entry means changing both.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Updates an existing card in place with the block of the account kind named on the form
        /// and with meter kind 4. Other fields of the card are left unchanged.
        /// </summary>
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                                                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 4;
        }
        /// <summary>
        /// Builds a card from the card form. System parameters come from AccountKind by id, the
        /// time comes from the two pickers, and the kind comes from the selected list entry.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                                                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=",
                               iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=",
                              iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=",
                              iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=",
                              iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 4;

            // The date parts come from dtpDate and the time parts from dtpTime. The two pickers
            // are combined, and no single DateTime is used.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the list index to a card kind code: 0→0, 1→2, 2→3, 3→5, 4→6, 5→7 and 6→12.
            // Kinds 1 and 4 are not offered here. With no selection (index -1) the kind is -1,
            // which FillView shows as an unknown card.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = 0;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = 2;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = 3;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 12;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Lists a card's contents as name/value rows, starting with a card kind row. Items.Clear
        /// keeps the columns and removes only the rows. Kind 1 is handled even though it is not
        /// offered on this form, because it is the kind built for sales.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem item;

            switch (clsCardEntity.m_iCardKind)
            {

                #region  表卡

                case 0:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                #endregion

                #region 分表卡

                case 1:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                #endregion

                #region 设置卡

                case 2:

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    // The setting card also shows weak prompt, limit and stored amount with two
                    // decimals and the Units9 unit. These are the same three values GetCardEntity
                    // reads from AccountKind.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F2") +
                                    m_clsIniFile.ReadFile("Units", "Units9").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F2") +
                                    m_clsIniFile.ReadFile("Units", "Units9").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F2") +
                                    m_clsIniFile.ReadFile("Units", "Units9").Trim());
                    break;
                #endregion 

                #region 清零卡

                case 3:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;
                #endregion 

                #region 状态卡

                case 5:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    break;
                #endregion

                #region 充值卡

                case 6:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;
                #endregion

                #region 时钟卡

                case 7:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    // The clock card adds one row each for year, month, day, hour, minute and
                    // second, labelled from Units21 to Units26.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                #endregion

                #region 查询卡

                case 12:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    item.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    // A query flag of 0 shows only the flag row. Any other value adds twelve rows
                    // of the meter's readings, and the inner break leaves the switch after them.
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F2") +
                                        m_clsIniFile.ReadFile("Units", "Units9").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2") +
                                        m_clsIniFile.ReadFile("Units", "Units9").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        // The leave amount is negated when OverFlat is non-zero, using the same
                        // sign rule as GetAccountEntity.
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") +
                                            m_clsIniFile.ReadFile("Units", "Units9").Trim());
                        }
                        else
                        {
                            item.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") +
                                            m_clsIniFile.ReadFile("Units", "Units9").Trim());
                        }
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim());
                        item.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                        item.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                        item.SubItems.Add(AccountEntityCtr.MotStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                        item.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
                        item.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
                        item.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim());
                        item.SubItems.Add(AccountEntityCtr.StallStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iStallStatus));
                        break; 
                    }
                    break;
                #endregion
                // Any kind code not listed above, including -1, is shown as an unknown card.
                default :
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// The unit text for this meter's amounts is Units9, the same unit used for amount labels
        /// and columns throughout this class.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units9").Trim();
        }

        /// <summary>
        /// Amounts are shown with two decimals. For example, 3.456 becomes "3.46", which matches
        /// the two-decimal rounding and checks used elsewhere in this class.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }

        #endregion
    }
}
