/*
 * Adapts the shared meter screens to one water-meter card protocol: it lays out and validates the
 * price, account-kind, selling and card-writing forms, and turns between form input, database rows
 * and CardEntity objects. The meter-id list "(1,2,3,4,18,41,58,61)" recurs in several queries and
 * marks which account kinds belong to this meter family. Each account kind owns one of four card
 * blocks, and the block number chosen in the account-kind form picks which m_clsMeterPara1..4 set
 * is filled when selling and which is read back when a card returns. Amounts are handled as whole
 * numbers, and prices are rounded to two decimals.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using Brametia.Files;
using App.View;
using Bus.Public;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// 水表830协议
    /// </summary>
    public sealed class Meter_QA830 : Meter_Base
    {
        #region 售水管理

        /// <summary>
        /// Hides the second-price, date and level groups. It gives all four unit labels the same
        /// ini text, then moves the price group up to y=100 and both buttons to y=400 so the
        /// shorter form has no gaps. The price-length picker is hidden but still set to index 0, so
        /// code that reads it later gets a defined selection.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only the first price is range-checked here. double.Parse throws on empty or non-numeric
        /// text, so the text must already be numeric. For example, 1000 shows the message with
        /// "999.99" appended and returns false, while 999.99 passes.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds each amount to two decimals by formatting with "F2" and parsing back. For
        /// example, 3.14159 becomes "3.14" and then 3.14. Price2 and the other price fields are
        /// left as they are.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// Boxes are matched by Name, not by reference. For the base and the two other-fee boxes, a
        /// true result from CheckBit with 2 rejects the key. Every other box, including the price
        /// box, always accepts it.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if ((frmPriceDef.txtBase1.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 2)))
            {
                return false;
            }

            if ((frmPriceDef.txtOther1.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 2)))
            {
                return false;
            }

            if ((frmPriceDef.txtOther2.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 2)))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 用户管理

        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first, so the changes below override whatever it set.
            base.SetViewForm(frmAccountDef);

            // The meter-number list is cleared and later hidden, so this protocol never offers
            // one.
            frmAccountDef.cboMeterNum.Items.Clear();

            // The four block entries are added in order, so combo index 0..3 stands for block
            // 1..4. CheckText relies on this through SelectedIndex + 1.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // Reads account kinds of this meter family ordered by key, and only the first row is
            // used. Once any such kind exists, its system password is reused for new ones instead
            // of being typed again.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(AccountKindEntity.TABLE_NAME,
                        "*", AccountKindEntity.METER_ID, " in ", "(1,2,3,4,18,41,58,61)", 
                        "order by " + AccountKindEntity.KEY_FIELD))
            {
                if (dbReader.Read())
                {
                    // D8 pads the stored integer to eight digits, for example 1234 becomes
                    // "00001234". This is what lets it pass the eight-character check in
                    // CheckText.
                    frmAccountDef.txtSysPsw.Text = ((int)dbReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // With no existing kind in the family, a default password is shown unmasked
                    // and left editable.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // An existing key in txtId means an existing kind is being edited. Its block is then
            // locked, because cards already written use that block.
            if (m_clsDbOperate.CheckRecord(AccountKindEntity.TABLE_NAME, AccountKindEntity.KEY_FIELD, "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                // For a new kind the block can be chosen, and default limit, system code and name
                // are filled in. The name is copied from the meter-kind combo text.
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";

                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // All four editable amounts share the Units3 label text.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtOverFlat.Enabled = true;

            // The strong-prompt and level fields are masked with '-' and disabled, so this
            // protocol does not let them be entered.
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // Max amount and meter number have no use for this protocol and are hidden.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// The five arrays are parallel, index by index: the first condition is meter id " in " the
        /// family list, joined by "and" to block = chosen block. The last logic entry is empty
        /// because nothing follows it.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            String[] sTables_a = { AccountKindEntity.TABLE_NAME };
            String[] sFields_a = { AccountKindEntity.METER_ID, AccountKindEntity.BLOCK };
            // SelectedIndex + 1 turns the combo position into the stored block number. Index 0
            // gives "1", and no selection (-1) gives "0".
            String[] sValues_a = { "(1,2,3,4,18,41,58,61)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            String[] sLogics_a = { "and", "" };
            String[] sRelations_a = { " in ", "=" };

            // The block-clash check runs only for a new kind, since an edited kind already owns
            // its block. If another kind of the family already uses the block, the form is
            // rejected.
            if (!m_clsDbOperate.CheckRecord(AccountKindEntity.TABLE_NAME, AccountKindEntity.KEY_FIELD, "=", frmAccountDef.txtId.Text.Trim()))
            {
                if (m_clsDbOperate.CheckRecord(sTables_a, sFields_a, sRelations_a, sValues_a, sLogics_a))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // Checks run in a fixed order and stop at the first failure, showing one message and
            // returning false. The limits are 9999 for limit amount and system code, and 99 for
            // stored, weak-prompt and over-flat amounts. Each value goes through double.Parse or
            // int.Parse, which throws on text that is not a number.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The empty check comes before int.Parse, so an empty code shows a message instead of
            // throwing.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The password must be exactly eight characters. An empty one gets its own message
            // first.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four amounts to whole numbers with "F0", for example 12.6 becomes "13" and
        /// then 13. This matches the whole-number checks and display used elsewhere.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// Boxes are matched by Name. For the four amount boxes, CheckBit is called with 0 instead
        /// of the 2 used for prices, and a true result rejects the key.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if ((frmAccountDef.txtLimitAmount.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }

            if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }

            if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }

            if ((frmAccountDef.txtOverFlat.Name == txtTextBox.Name) && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region 售水卡管理

        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes columns as well as items, so the eight columns below are
            // rebuilt on every call instead of piling up.
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws if the user-id box does not hold an integer. The account kind is
            // turned into its id through NameToId on the combo text.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());


            // Column order matters, because the sub-items added for the row below must follow the
            // same order.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
                m_clsIniFile.ReadFile("Units", "Units3").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() +
                m_clsIniFile.ReadFile("Units", "Units3").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // The five conditions are parallel arrays. The first three values are column names,
            // linking user to account, account to price, and price to the chosen account kind; the
            // last two filter on this user and on enabled accounts. Only the first row read is
            // shown.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(new String[] { UserInfoEntity.TABLE_NAME,
                            AccountEntity.TABLE_NAME, PriceEntity.TABLE_NAME },
                    new String[] { "*" },
                    new String[] { UserInfoEntity.KEY_FIELD, AccountEntity.PRICE_ID, PriceEntity.ACC_KIND,
                        UserInfoEntity.KEY_FIELD, AccountEntity.ENABLED },
                    new String[] { "=", "=", "=", "=", "=" },
                    new String[] { AccountEntity.USER_ID, PriceEntity.KEY_FIELD, iAccKindId.ToString(),
                        iUserId.ToString(), "1" }, new String[] { "and", "and", "and", "and", "" },
                    "order by " + UserInfoEntity.KEY_FIELD))
            {
                if (dbReader.Read())
                {
                    ListViewItem lvItem = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                    // The raw brush-flag number is kept in Tag while the text shows its display
                    // name, so other code can read the flag without parsing text.
                    lvItem.Tag = (int)dbReader["AC_BrushFlag"];

                    // Amounts are shown as whole numbers, and the meter number is padded to seven
                    // digits, for example 42 becomes "0000042".
                    lvItem.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    lvItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lvItem.SubItems.Add(double.Parse(dbReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)dbReader["AC_MotStatus"]).Trim());
                    lvItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dbReader["AC_OverFlat"]).Trim());
                    lvItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbReader["AC_Electric"]).Trim());
                    // This last column, headed by the AC_StallStatus text, is filled from
                    // AC_OtherFlag through MotFlagToName.
                    lvItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)dbReader["AC_OtherFlag"]).Trim());
                }
            }

            // Selling is entered as an amount of water: the amount box is shown and enabled, while
            // money entry and the amount combo are turned off.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
        }

        /// <summary>
        /// Returns whether a card may be used for this user. Kind 0 (a new card) passes only if the
        /// user has no enabled account in this meter family. Kind 1 passes only if the card's meter
        /// number equals the stored one. Every other kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            String sField = AccountEntity.METER_NO;
            // The six parallel conditions link user, account, price and account kind through
            // column-name values. They then keep only kinds in the family list, this user and
            // enabled accounts.
            String[] sTables = { UserInfoEntity.TABLE_NAME, AccountEntity.TABLE_NAME, PriceEntity.TABLE_NAME, AccountKindEntity.TABLE_NAME };
            String[] sFields = { UserInfoEntity.KEY_FIELD, AccountEntity.PRICE_ID, PriceEntity.ACC_KIND,
                        AccountKindEntity.METER_ID, UserInfoEntity.KEY_FIELD, AccountEntity.ENABLED };
            String[] sValues = { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" };
            String[] sRelations = { "=", "=", "=", " in ", "=", "=" };
            String[] sLogics = { "and", "and", "and", "and", "and", "" };

            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(sTables, sFields, sRelations, sValues, sLogics))
                {
                    return false;
                }
                return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // GetFieldValue reads AC_MeterNo for the matched account, with "-1" as its last
                // argument. int.Parse of the result is compared with the number read from the
                // card.
                if (clsCardEntity.m_iMeterNo == int.Parse(m_clsDbOperate.GetFieldValue(sTables, sField, sFields,
                                sRelations, sValues, sLogics, "-1")))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool CheckText(frmSellDef frmSellDef)
        {
            // iFlag is 0, so a separator is allowed only as the last trimmed character. For
            // example, "12.5" has '.' at index 2, which is below 4 - 0 - 1 = 3, and is rejected.
            // "12." has it at 2, which is not below 2, and passes.
            int iFlag = 0;
            int iValueLen = frmSellDef.txtAmount.Text.Trim().Length;

            if ((frmSellDef.txtAmount.Text.IndexOf(',') < iValueLen - iFlag - 1) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if ((frmSellDef.txtAmount.Text.IndexOf('.') < iValueLen - iFlag - 1) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The sold amount must not exceed the limit stored for the account kind named in the
            // combo. ToDbString prepares that name for the query, and the message shows the limit.
            String sLimitAmount = m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.LIMIT_AMOUNT, AccountKindEntity.NAME, "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim();
            double dLimitAmount = double.Parse(sLimitAmount);
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the card to write for a sale. The kind is fixed at 1, and the operate block and
        /// system password are looked up by account-kind name. Only the para set matching that
        /// block (1 to 4) gets the charge amount, saving number and a zero close date. A block
        /// outside 1..4 leaves all write parameters as the constructor set them.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.BLOCK, AccountKindEntity.NAME, "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME, 
                AccountKindEntity.SYS_PSW, AccountKindEntity.NAME, "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            if (clsCardEntity.m_iOperateBlock == 1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate = 0;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate = 0;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate = 0;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate = 0;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// The amount left on the card after a sale is taken as the amount typed in the sell form.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Returns the meter number of the user's enabled account in this family if one exists.
        /// This way, a user who already has a meter keeps its number.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(new String[] { UserInfoEntity.TABLE_NAME, 
            AccountEntity.TABLE_NAME, PriceEntity.TABLE_NAME, AccountKindEntity.TABLE_NAME },
                    new String[] { "*" },
                    new String[] { UserInfoEntity.KEY_FIELD, AccountEntity.PRICE_ID, PriceEntity.ACC_KIND,
                        AccountKindEntity.METER_ID, UserInfoEntity.KEY_FIELD, AccountEntity.ENABLED },
                    new String[] { "=", "=", "=", " in ", "=", "=" },
                    new String[] { AccountEntity.USER_ID, PriceEntity.KEY_FIELD, AccountKindEntity.KEY_FIELD, 
                        "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" }, 
                    new String[] { "and", "and", "and", "and", "and", "" },
                    "order by " + UserInfoEntity.KEY_FIELD))
            {
                if (dbReader.Read())
                {
                    return (int)dbReader[AccountEntity.METER_NO];
                }
            }

            // With no existing account, ran.Next(25) gives 0..24, so the seed is a multiple of
            // 2000 from 0 to 48000, for example 7 * 2000 = 14000. The new number is one more than
            // what GetMaxValue returns for AC_MeterNo with that seed as its third argument.
            Random ran = new Random();
            int iMaxMeterNo = ran.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue(AccountEntity.TABLE_NAME, AccountEntity.METER_NO, (long)iMaxMeterNo) + 1;
        }

        /// <summary>
        /// Rebuilds an account from a card that has been read. The block comes from the account
        /// kind, the user from the enabled account holding the card's meter number, and the stored
        /// state from the account row. Then the card's values for that block are laid over it. The
        /// steps must run in this order, because each lookup uses the result of the one before it.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.BLOCK, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1"));

            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(AccountEntity.TABLE_NAME,
                        AccountEntity.USER_ID, AccountEntity.METER_NO, "=", clsCardEntity.m_iMeterNo.ToString(), "and " + AccountEntity.ENABLED + " = 1"))
            {
                if (dbReader.Read())
                {
                    clsAccount.UserId = int.Parse(dbReader[AccountEntity.USER_ID].ToString());
                }
                else
                {
                    // No enabled account has this meter number, so the user id is -1. The two
                    // joins below then find no row and use their "-1" argument.
                    clsAccount.UserId = -1;
                }
            }

            // Account id and price id come from the same join as the sell form, keyed by account
            // kind and the user found above.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new String[] { UserInfoEntity.TABLE_NAME,
                            AccountEntity.TABLE_NAME, PriceEntity.TABLE_NAME },
                    AccountEntity.KEY_FIELD,
                    new String[] { UserInfoEntity.KEY_FIELD, AccountEntity.PRICE_ID, PriceEntity.ACC_KIND,
                        UserInfoEntity.KEY_FIELD, AccountEntity.ENABLED },
                    new String[] { "=", "=", "=", "=", "=" },
                    new String[] { AccountEntity.USER_ID, PriceEntity.KEY_FIELD, iAccKindId.ToString(),
                        clsAccount.UserId.ToString(), "1" }, new String[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new String[] { UserInfoEntity.TABLE_NAME,
                            AccountEntity.TABLE_NAME, PriceEntity.TABLE_NAME },
                    PriceEntity.KEY_FIELD,
                    new String[] { UserInfoEntity.KEY_FIELD, AccountEntity.PRICE_ID, PriceEntity.ACC_KIND,
                        UserInfoEntity.KEY_FIELD, AccountEntity.ENABLED },
                    new String[] { "=", "=", "=", "=", "=" },
                    new String[] { AccountEntity.USER_ID, PriceEntity.KEY_FIELD, iAccKindId.ToString(),
                        clsAccount.UserId.ToString(), "1" }, new String[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // Database values are loaded first, so fields the card does not supply keep their
            // stored state.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(AccountEntity.TABLE_NAME,
                        "*", AccountEntity.KEY_FIELD, "=", clsAccount.Id.ToString(), "order by " + AccountEntity.KEY_FIELD))
            {
                if (dbReader.Read())
                {
                    clsAccount.MotStatus = (int)dbReader["AC_MotStatus"];
                    clsAccount.OverFlat = (int)dbReader["AC_OverFlat"];
                    clsAccount.Electric = (int)dbReader["AC_Electric"];
                    clsAccount.OtherFlag = (int)dbReader["AC_OtherFlag"];
                    clsAccount.LeaveAmount = double.Parse(dbReader["AC_LeaveAmount"].ToString());
                    clsAccount.Enabled = (int)dbReader["AC_Enabled"];
                    clsAccount.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(dbReader["AC_StartCode"].ToString());
                }
            }

            // The block number selects which of the four para sets is read. The four branches do
            // the same steps on different sets, and a block outside 1..4 keeps only the database
            // values.
            if (iBlock == 1)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                // A return flag of 1 means the card carries readings back from the meter. The
                // status flags and remaining amount then replace the stored ones, and CardLeave
                // drops to 0.
                if (clsAccount.BrushFlag == 1)
                {
                    // Block 1 copies OtherFlag from the card, like blocks 2–4.
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;

                    // A non-zero over-flat flag stores the remaining amount as negative. For
                    // example, a reading of 30 with OverFlat 1 gives LeaveAmount -30.
                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount =
                            -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccount.CardLeave = 0.0;
                }
                else
                {
                    // Without returned readings, CardLeave is the amount still written on the
                    // card.
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                // Same steps as block 1, using m_clsMeterPara2.
                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;

                    // A non-zero over-flat flag negates the read amount, as in block 1.
                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount =
                            -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccount.CardLeave = 0.0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 3)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                // Same steps as block 1, using m_clsMeterPara3.
                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;

                    // A non-zero over-flat flag negates the read amount, as in block 1.
                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount =
                            -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccount.CardLeave = 0.0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 4)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                // Same steps as block 1, using m_clsMeterPara4.
                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;

                    // A non-zero over-flat flag negates the read amount, as in block 1.
                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount =
                            -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccount.CardLeave = 0.0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            return clsAccount;
        }
        #endregion

        #region 写卡管理

        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            // The combo order is a contract with GetCardEntity, which turns SelectedIndex into a
            // card-kind code. Reordering these items changes which card gets written.
            frmCardDef.cboCardKind.Items.Clear();

            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard16").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard32").Trim());

            // The first entry is selected whenever items exist, so GetCardEntity does not fall to
            // its -1 default.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a parameter card for the account kind named in txtAccountKind. Block, password,
        /// system code and the four amounts are read by kind id, date and time come from the two
        /// pickers, and the kind code comes from the combo position.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.BLOCK, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.SYS_PSW, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.SYS_CODE, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.LIMIT_AMOUNT, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.STORED_AMOUNT, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.WEAK_PROMPT, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue(AccountKindEntity.TABLE_NAME,
                AccountKindEntity.OVER_FLAT, AccountKindEntity.KEY_FIELD, "=", iAccKindId.ToString(), "-1").Trim());
            // The low bits hold 2, and the zero-based block is shifted into bits 4 and up. For
            // example, block 3 gives 2 | (2 << 4) = 2 | 32 = 34, and block 1 gives 2.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2 | ((clsCardEntity.m_iOperateBlock - 1) << 4);

            // The date parts are taken from dtpDate and the time parts from dtpTime, so the two
            // pickers together make one timestamp.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Maps combo position to card-kind code: 0→0, 1..6→2..7, 7→10 and 8→100. Code 1 is
            // skipped because it is the user card built in GetCardEntity for frmSellDef, and any
            // other position gives -1.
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
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 10;
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = 100;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Rebuilds the info list on every call. Each kind code gets a row naming the card, and
        /// set, clear, check, status, value, time and clearing cards also list the system code.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }
                    break;
                // Code 1 is the user card written when selling, and only its kind name is shown.
                case 1:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }
                    break;
                // The set card shows every system parameter it carries. The code is padded to four
                // digits and the password to eight, and the amounts are whole numbers with the
                // Units3 text.
                case 2:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") +
                            m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") +
                            m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") +
                            m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") +
                            m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    }
                    break;
                case 3:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 4:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 5:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 6:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                // The time card lists each time part with its own unit label, Units21 through
                // Units26, in year-to-second order.
                case 7:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    }
                    break;
                case 10:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                // Codes with no case show the unknown-card row. This includes 100 and -1 from
                // GetCardEntity.
                default:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    }
                    break;
            }
        }
        #endregion

        #region 明细查询

        /// <summary>
        /// Detail queries for this meter use the same Units3 text as the amount fields on the
        /// forms.
        /// </summary>
        public override String GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units3").Trim();
        }

        /// <summary>
        /// Amounts are shown without decimals, for example 12.4 becomes "12".
        /// </summary>
        public override String FormatAmount(Double dValue)
        {
            return dValue.ToString("F0");
        }
        #endregion
    }
}
