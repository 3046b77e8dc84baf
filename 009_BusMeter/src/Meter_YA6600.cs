/*
 * Supplies the YA6600 meter's behaviour to the shared price, account-kind, sale and card forms by
 * overriding Meter_Base hooks. Each form hands itself to an override that lays out controls,
 * checks typed values, or rounds entity fields before they are used. On the sale side,
 * GetCardEntity builds the card to write, and GetAccountEntity turns a card read back from the
 * meter into an account record from the database and the card. On the card side, the combo order
 * set in SetViewForm decides the card-kind codes that GetCardEntity picks and FillView shows
 * again. All labels and messages come from the shared m_clsIniFile, and all lookups go through
 * m_clsDbOperate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed subclass whose overrides replace or extend the base layout and checks for this one
    /// meter model; where an override calls base first, the base layout is set before this class
    /// adjusts it.
    /// </summary>
    public sealed class Meter_YA6600 : Meter_Base
    {
        #region 价格相关
        /// <summary>
        /// Lays out the price form for a single-price meter: the second price, date and level
        /// groups are hidden, and the first price group and the buttons are moved up to close the
        /// gap.
        /// </summary>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // All four unit labels read the same Units12 key, so the base, other and price fields
            // share one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Only the Y coordinate changes; each control keeps its own X, so the form's
            // horizontal layout is left as designed.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The length combo is hidden but still set to its first entry, so it has a defined
            // selection when the form is read.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// Checks only the first price, because the second price group is hidden for this meter;
        /// 999.99 passes and 1000 shows Message5 with the limit and returns false.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // double.Parse throws on text it cannot read, such as an empty box, so this check
            // assumes the key filter has already kept the box numeric.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the price fields to two decimals by going through a string, so the stored value
        /// equals what "F2" would display; for example 3.14159 becomes "3.14" and then 3.14.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Price2 is not rounded here, in line with the hidden second price group.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// Key filter for the price form: for the base and the two other-charge boxes it passes 2
        /// to CheckBit and rejects the key when CheckBit returns true; every other box, including
        /// Price1, always accepts the key here.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by Name, not by reference, so two controls with the same name
            // would both take this branch.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #region 用户相关
        /// <summary>
        /// Sets up the account-kind form after the base layout. A kind id not yet in AccountKind
        /// gets editable defaults, while an existing kind keeps its stored password masked and
        /// locked.
        /// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            // The meter-number combo is emptied and later hidden, and the block combo gets exactly
            // one entry, so a user cannot pick a second block.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // CheckRecord is asked whether an AccountKind row with AK_Id equal to the typed id
            // exists; the defaults below are filled in only when it does not.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // Default limit 9999 is the largest value CheckText accepts for the limit amount,
                // so a new kind passes that check unchanged.
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtSysPsw.Text = "87654321";
                frmAccountDef.txtLimitAmount.Text = "9999";
                // PasswordChar '\0' turns masking off, so the default password is shown in plain
                // text while the kind is still new.
                frmAccountDef.txtSysPsw.PasswordChar = '\0';
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                // For a saved kind the password is masked and the box disabled, so it cannot be
                // changed from this form.
                frmAccountDef.txtSysPsw.PasswordChar = '*';
                frmAccountDef.txtSysPsw.Enabled = false;
            }
            // The only block entry cannot be changed; CheckText still derives the block number
            // from this combo's index.
            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // The strong-prompt and level boxes are masked with '-' and disabled, so they show no
            // readable value and take no input for this meter.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            // The system code stays editable for both new and saved kinds, unlike the password.
            frmAccountDef.txtSysCode.Enabled = true;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Validates the account-kind form in a fixed order and stops at the first failure, showing
        /// that rule's message and returning false. Only a new kind is checked for duplicates; the
        /// numeric limits and code and password rules apply to every save.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // These parallel arrays build one condition: AK_MeterId in (47) and AK_Block equal to
            // the block number, where the block is the combo index plus one, so the first entry
            // gives "1".
            string[] arrFeildName = { "AccountKind" };
            string[] arrFeildName1 = { "AK_MeterId", "AK_Block" };
            string[] arrFeildValue1 = { "(47)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] arrConnect1 = { "and", "" };
            string[] arrSel1 = { " in ", "=" };
            // The duplicate test runs only when the typed id is not yet saved, so editing an
            // existing kind does not clash with its own row.
            if ((!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
                && (m_clsDbOperate.CheckRecord(arrFeildName, arrFeildName1, arrSel1, arrFeildValue1, arrConnect1)))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Upper bounds: the limit is at most 9999, and the stored, weak-prompt and over-flat
            // amounts at most 99 each; for example a stored amount of 100 is rejected with
            // Message6.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // An empty system code is rejected before int.Parse is reached; without this order,
            // empty text would make int.Parse throw instead of showing Message11.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The code must be no more than 9999, which keeps it within the four digits FillView
            // prints with "D4".
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The password must be exactly eight characters, which fits the eight-digit "D8"
            // format used when a set card is displayed; "1234567" fails with Message14.
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the four account-kind amounts to whole numbers through "F0", so 12.6 is stored as
        /// 13 and matches what the form and cards display.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }
        /// <summary>
        /// Key filter for the account-kind form: the four amount boxes pass 0 to CheckBit, while
        /// the price form passes 2, in line with the whole-number rounding in FormatEntity above.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 购电相关
        /// <summary>
        /// Prepares the sale form: it rebuilds the account list view with sixteen columns, fills at
        /// most one row for the selected user and account kind, and shows the balance and amount
        /// boxes for entering a whole amount.
        /// </summary>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // The user id box must hold an integer; int.Parse throws on anything else before any
            // column is added.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Column order must match the order of the item text and sub-items added below; the
            // item text fills the first column and each SubItems.Add fills the next one.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // The parallel arrays join UserInfo, Account and Price as U_Id = AC_UserId and
            // AC_PriceId = P_Id and P_AccKindId = kind id and U_Id = user id and AC_Enabled = 1,
            // so only enabled accounts of this user under this kind match.
            using (System.Data.Common.DbDataReader clsDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                // An if rather than a loop, so at most the first matching row is shown even if
                // several accounts match.
                if (clsDataReader.Read())
                {
                    ListViewItem newLVI = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDataReader["AC_BrushFlag"]).Trim());
                    // The raw brush flag is kept in Tag, while the item text holds its display
                    // name.
                    newLVI.Tag = (int)clsDataReader["AC_BrushFlag"];
                    // Card-leave, leave and user amounts are shown as whole numbers, for example
                    // 25.6 as "26", using the same "F0" rule as FormatAmount.
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // The meter number is zero-padded to seven digits, so 123 shows as "0000123".
                    newLVI.SubItems.Add(int.Parse(clsDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    newLVI.SubItems.Add(DateTime.Parse(clsDataReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    // The total amount alone keeps one decimal, for example 120.44 as "120.4".
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount"].ToString().Trim()).ToString("F0").Trim());
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    newLVI.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    newLVI.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDataReader["AC_MotStatus"]).Trim());
                    newLVI.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDataReader["AC_OverFlat"]).Trim());
                    newLVI.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDataReader["AC_Electric"]).Trim());
                    // The last column is filled from AC_OtherFlag through MotFlagToName.
                    newLVI.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsDataReader["AC_OtherFlag"]).Trim());
                }
            }

            // The balance boxes are shown and the amount is typed into txtAmount; the amount combo
            // is hidden, so CardLeave and CheckText read the text box.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }
        /// <summary>
        /// Accepts a card only when its kind is 0, the code the card form assigns to its first
        /// entry, NewCard; every other kind returns false.
        /// </summary>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks the sale amount. A comma or a dot is allowed only as the last character, and the
        /// amount may not exceed the limit stored for the chosen account kind.
        /// </summary>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            int iStart = 0;
            // iStart is 0, so the comparisons below reduce to position < length - 1, meaning the
            // separator is not the last character.
            int iEnd = frmSellDef.txtAmount.Text.Trim().Length;
            // Worked case: "12.5" has length 4 and its dot at index 2, and 2 < 3, so it is
            // rejected; "12." has its dot at index 2 with length 3, and 2 < 2 is false, so it
            // passes. A missing separator gives -1 and also passes.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iEnd - iStart - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iEnd - iStart - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The limit is read by account-kind name, with the name passed through ToDbString; for
            // example a limit of 9999 rejects an amount of 10000 with Message19 followed by
            // "9999".
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the card written for a sale: kind 1, the given meter number, the kind's system
        /// password, and the charge amount and saving number from the detail record.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            // Kind 1 is the card FillView lists as UserCard; the card form never produces it, so
            // only this sale path does.
            clsCardEntity.m_iCardKind = 1;
            // The password is looked up by account-kind name, unlike the card-form overload below,
            // which looks it up by id.
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            // CustomerKind is read from the CustomerInfo section, and "0" is passed as the
            // fallback to ReadFile.
            int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
            // Both conditions must hold: a detail kind of 13, which is also the code the card form
            // gives its SuperValueCard entry, and customer kind 6. Then the kind's stored amount
            // is taken off the written amount, for example a charge of 100 with a stored amount of
            // 20 writes 80.
            if (clsDetailEntity.KindId == 13 && iCustomerKind == 6)
            {
                //补写超值写卡，补偿可用金额
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount -= double.Parse((m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "0")).Trim());
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Picks a number for a new meter: the random value goes to GetMaxValue as the third
        /// argument, and one is added to the returned value.
        /// </summary>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            Random rnd = new Random();
            // Next(25) yields 0 to 24, so the value is a multiple of 2000 from 0 to 48000; for
            // example a draw of 3 gives 6000.
            int new_AC_MeterNo = rnd.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", new_AC_MeterNo) + 1;
        }
        /// <summary>
        /// The card leave is the typed sale amount itself; the caller relies on CheckText having
        /// already accepted the text, or double.Parse throws.
        /// </summary>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// Builds the account record after a card is read. It finds the enabled account that owns
        /// the card's meter number, loads that row from the database, then replaces the stored
        /// values with the meter's readings when the card reports a brush flag of 1.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
            // Looks up the owner of the card's meter number among enabled accounts; only the first
            // row read is used.
            using (System.Data.Common.DbDataReader clsUserInfo = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsUserInfo.Read())
                {
                    clsAccount.UserId = int.Parse(clsUserInfo["AC_UserId"].ToString());
                }
                else
                {
                    // With no enabled account for this meter, the user id becomes -1, which then
                    // flows into the Id and PriceId lookups below.
                    clsAccount.UserId = -1;
                }
            }
            // Id and PriceId use the same join and conditions as the sale list, with the user id
            // found above, so both come from the same account and price row.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // The full Account row fills every field first, so when the brush flag is not 1 the
            // record keeps the database values.
            using (System.Data.Common.DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by  AC_Id"))
            {
                if (clsDataReader.Read())
                {
                    clsAccount.MotStatus = (int)clsDataReader["AC_MotStatus"];
                    clsAccount.OverFlat = (int)clsDataReader["AC_OverFlat"];
                    clsAccount.Electric = (int)clsDataReader["AC_Electric"];
                    clsAccount.OtherFlag = (int)clsDataReader["AC_OtherFlag"];
                    clsAccount.BrushDate = DateTime.Parse(clsDataReader["AC_BrushDate"].ToString());
                    clsAccount.TotalAmount = double.Parse(clsDataReader["AC_TotalAmount"].ToString());
                    clsAccount.LeaveAmount = double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
                    clsAccount.UserAmount = double.Parse(clsDataReader["AC_UserAmount"].ToString());
                    clsAccount.UserAmount1 = double.Parse(clsDataReader["AC_UserAmount1"].ToString());
                    clsAccount.UserAmount2 = double.Parse(clsDataReader["AC_UserAmount2"].ToString());
                    clsAccount.UserAmount3 = double.Parse(clsDataReader["AC_UserAmount3"].ToString());
                    clsAccount.UserAmount4 = double.Parse(clsDataReader["AC_UserAmount4"].ToString());
                    clsAccount.UserAmount5 = double.Parse(clsDataReader["AC_UserAmount5"].ToString());
                    clsAccount.Enabled = (int)clsDataReader["AC_Enabled"];
                    clsAccount.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(clsDataReader["AC_StartCode"].ToString());
                }
            }
            // A brush flag of 1 means the card carries meter readings back; those readings
            // overwrite the statuses, brush date, totals and user amounts loaded above.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccount.BrushFlag == 1)
            {
                clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccount.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccount.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccount.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccount.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccount.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccount.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccount.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                // The leave amount is stored signed: with OverFlat 0 it is kept as read, otherwise
                // it is negated, so a read value of 30 with OverFlat 1 is stored as -30.
                if (clsAccount.OverFlat == 0)
                {
                    clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                // After a read-back, the card holds no unspent amount, so CardLeave is zero.
                clsAccount.CardLeave = 0.0;
            }
            else
            {
                // Without readings, the card still holds what was written, so CardLeave is the
                // amount set by the sale's GetCardEntity.
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccount;
        }
        #endregion

        #region 补写卡相关
        /// <summary>
        /// Fills the card-kind combo with nine entries after the base layout and selects the first
        /// one. The order of these Add calls is the index order that GetCardEntity maps to
        /// card-kind codes, so reordering them changes which card is written.
        /// </summary>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            // The list is cleared first, so calling this more than once does not duplicate
            // entries.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SuperValueCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Builds a service card from the card form: it copies the account kind's system parameters
        /// from AccountKind by id, the date and time from the two pickers, and the card kind from
        /// the selected combo index.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // Each parameter is a separate lookup on the same id, and each result is trimmed and
            // parsed as a number.
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers
            // are combined into one time stamp.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the combo position to a card-kind code. The codes are not the indexes, for
            // example index 1 gives 2 and index 7 gives 10, and codes 1, 8, 9, 11 and 12 are never
            // produced here.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = 0;//新卡
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = 2;//设置参数
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = 3;//清零清剩余金额
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = 4;//请读卡器回读补充信息
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 5;//状态卡
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 6;//赊销卡
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 7;//对时卡
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 10;//电量清零卡
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = 13;
                    break;
                // No selection, index -1, gives kind -1, which FillView shows as an unknown card.
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Shows a card's contents in the info list: the list is cleared, then one row names the
        /// card kind and, depending on the kind, further rows list its parameters.
        /// </summary>
        public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            // The cases follow the codes used above, including 1 for the user card written on a
            // sale; any other code falls to default.
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }
                    break;
                case 1:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }
                    break;
                // The set card lists every system parameter; the amounts use "F0" with the Units2
                // unit, so an over-flat of 5 shows as "5" followed by that unit.
                case 2:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // "D4" pads the system code to four digits, so 12 shows as "0012"; "D8"
                        // does the same to eight digits for the password.
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    }
                    break;
                case 3:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 4:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 5:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 6:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                // The time card adds one row for each of the six time parts, each labelled from
                // Units21 to Units26 in the same order as the parts.
                case 7:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    }
                    break;
                case 10:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 13:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SuperValueCard").Trim());
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                // Codes with no case, including -1 from an empty selection, get a single row
                // showing UnknowCard.
                default:
                    ListViewItem lvItemDef = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvItemDef.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The unit for this meter is Units2, the same key used for the amount labels and column
        /// headers above.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        /// <summary>
        /// Amounts are shown as whole numbers, for example 12.7 as "13", which matches the "F0"
        /// rounding used when saving account-kind amounts.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
