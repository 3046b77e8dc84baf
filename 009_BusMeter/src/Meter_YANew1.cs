/*
 * Adapts the shared price, account-kind, selling and card forms to one meter type by overriding
 * Meter_Base hooks, reading all display text from base m_clsIniFile and all stored data through
 * base m_clsDbOperate. For each form, a layout method shows, hides and fills controls. CheckText
 * validates typed values before saving, CheckInputKey limits decimal digits per textbox, and
 * FormatEntity rounds saved values to the same digits. On a sale, SetFormView shows the user's
 * account, CheckText checks the amount against the account kind's limit, and GetCardEntity builds
 * the user card. GetAccountEntity turns a card that has been read back into an account record.
 */
namespace Bus.Meter
{
    using App.View;
    using Bus.Entity;
    using System;
    using System.Data.Common;
    using System.Windows.Forms;

    /// <summary>
    /// Every member overrides Meter_Base and declares no fields, so the only state touched is the
    /// form or entity passed in and the database reached through the base class.
    /// </summary>
    public sealed class Meter_YANew1 : Meter_Base
    {
        /// <summary>
        /// Lays out the price form for a single-price meter: the second price group, date group and
        /// level group are hidden, and the four unit labels all read the same Units12 entry.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.lblOtherUnits1.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // grpPrice1 moves to Y=100 and both buttons to Y=400, while each keeps its designer X
            // position.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            frmPriceDef.lblPriceLen.Visible = false;
            // cboPriceLen is hidden but still set to index 0, so any later read of it sees the
            // first entry; this needs the combo to hold at least one item.
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Accepts the price only when txtPrice1 parses to at most 99.99, so 99.99 passes and 100
        /// fails. Message5 gets the limit text appended, and the text must be numeric or
        /// double.Parse throws before any message appears.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(base.m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four price values to two decimals by formatting with "F2" and parsing back,
        /// so 3.14159 becomes "3.14" and then 3.14. Both steps use the current culture, so the
        /// decimal separator round-trips.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// For txtBase1, txtOther1 and txtOther2 it returns false when base CheckBit with 2 reports
        /// true, the same two decimals FormatEntity keeps. Any other box, txtPrice1 included,
        /// passes, and boxes are matched by Name rather than by reference.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if ((frmPriceDef.txtBase1.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if ((frmPriceDef.txtOther1.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if ((frmPriceDef.txtOther2.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 2))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lays out the account-kind form on top of the base layout. The block combo is reduced to
        /// the single Num5 entry and then disabled. An AK_Id not yet found in AccountKind marks a
        /// new kind, which gets editable fields and starting values; for an existing kind, the
        /// system code is locked.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(base.m_clsIniFile.ReadFile("Block", "Num5").Trim());
            if (!base.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                // Only a new kind receives the starting limit and system code and has its name
                // copied from the meter kind; an existing kind keeps the values already on the
                // form.
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The system password, strong prompt and level boxes are masked with '-' and disabled.
            // The limit, stored, weak-prompt and over-flat boxes stay editable and all show the
            // Units2 label.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text = base.m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = base.m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = base.m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = base.m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = base.m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            // The max amount and meter number controls are hidden; cboMeterNum is enabled above
            // for a new kind but ends up hidden in either case.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account-kind form in a fixed order and stops at the first failure, showing
        /// its message and returning false. For a kind not yet stored, it first rejects the save
        /// when an AccountKind row already has AK_MeterId in (52) and AK_Block equal to the chosen
        /// block. Then the limit must be at most 99999.9, and the stored, weak-prompt and over-flat
        /// amounts at most 999.9 each.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Each index across fieldNames, signs, values and conds forms one condition:
            // AK_MeterId in (52), joined by "and" to AK_Block = block. The last conds entry is
            // empty because nothing follows it.
            string[] columns = new string[] { "AccountKind" };
            string[] fieldNames = new string[] { "AK_MeterId", "AK_Block" };
            // SelectedIndex is zero-based, so the first block gives 1, and no selection (-1) gives
            // 0.
            string[] values = new string[] { "(52)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] conds = new string[] { "and", "" };
            string[] signs = new string[] { " in ", "=" };
            if (!base.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && base.m_clsDbOperate.CheckRecord(columns, fieldNames, signs, values, conds))
            {
                MessageBox.Show(base.m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Each amount must parse as a double. A limit of 100000 shows Message5 with
                // "99999.9" appended, while 99999.9 itself passes because the test is strictly
                // greater.
                double num = double.Parse(frmAccountDef.txtLimitAmount.Text);
                if (num > 99999.9)
                {
                    MessageBox.Show(base.m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    num = double.Parse(frmAccountDef.txtStoredAmount.Text);
                    if (num > 999.9)
                    {
                        MessageBox.Show(base.m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        num = double.Parse(frmAccountDef.txtWeakPrompt.Text);
                        if (num > 999.9)
                        {
                            MessageBox.Show(base.m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            num = double.Parse(frmAccountDef.txtOverFlat.Text);
                            if (num > 999.9)
                            {
                                MessageBox.Show(base.m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // This is reached only when every check has passed; every other
                                // path falls through to return false.
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rounds the four amounts to one decimal through "F1" text, so 12.36 becomes 12.4,
        /// matching the one-digit rule that CheckInputKey applies to these boxes.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }

        /// <summary>
        /// Follows the same pattern as the price form but passes 1 to CheckBit, for the limit,
        /// weak-prompt, over-flat and stored-amount boxes; other boxes always pass.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if ((frmAccountDef.txtLimitAmount.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if ((frmAccountDef.txtOverFlat.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name) && base.CheckBit(txtTextBox, 1))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the account list on the selling form for the user in txtUserId and the account
        /// kind in cboAccountKind. The base layout runs first, so every setting below overrides it.
        /// txtUserId must hold an integer, or int.Parse throws.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            // Clear removes the columns as well as the items, so all 14 columns are added again on
            // each call, in the same order the row's item text and 13 subitems follow.
            frmSellDef.lstvAccount.Clear();
            int id = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int accKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_BrushFlag").ToString().Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_CardLeave").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_MeterNo").ToString().Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_BrushDate").ToString().Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_TotalAmount").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_UserAmount").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_UserAmount1").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_UserAmount2").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_UserAmount3").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_UserAmount4").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_UserAmount5").ToString().Trim() + base.m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_OverFlat").ToString().Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_Electric").ToString().Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(base.m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").ToString().Trim(), 80);
            // The three tables are joined through value strings that name columns, U_Id =
            // AC_UserId and AC_PriceId = P_Id. The rows are then filtered to the price's account
            // kind, this user and enabled accounts.
            string[] columns = new string[] { "*" };
            string[] tableNames = new string[] { "UserInfo", "Account", "Price" };
            string[] fieldNames = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] values = new string[] { "AC_UserId", "P_Id", accKindId.ToString(), id.ToString(), "1" };
            string[] conds = new string[] { "and", "and", "and", "and", "" };
            string[] signs = new string[] { "=", "=", "=", "=", "=" };
            string str = "order by U_Id";
            using (DbDataReader reader = base.m_clsDbOperate.GetRecord(tableNames, columns, fieldNames, signs, values, conds, str))
            {
                // Only the first matching row is shown, even if the query returns more; with no
                // row, the list keeps only its headers.
                if (reader.Read())
                {
                    // The item text is the brush-flag name, while Tag keeps the raw flag value.
                    // The meter number uses "D7", so 123 shows as "0000123"; amounts use "F1" and
                    // the date uses "yyyy-MM-dd".
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int) reader["AC_BrushFlag"]).Trim());
                    item.Tag = (int) reader["AC_BrushFlag"];
                    item.SubItems.Add(double.Parse(reader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(int.Parse(reader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    item.SubItems.Add(DateTime.Parse(reader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    item.SubItems.Add(double.Parse(reader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(reader["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(reader["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(reader["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(reader["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(reader["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(reader["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int) reader["AC_OverFlat"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int) reader["AC_Electric"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int) reader["AC_MagneticStatus"]).Trim());
                }
            }
            // The balance fields and the free-text amount box are shown and enabled while the
            // amount combo is hidden, so the amount is typed in rather than chosen.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = base.m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// A card counts as new only when its kind code is 0, the code GetCardEntity(frmCardDef)
        /// assigns to the first card-kind entry.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            return (clsCardEntity.m_iCardKind == 0);
        }

        /// <summary>
        /// Checks the typed amount. At most num (1) digit may follow a ',' or '.' separator, and
        /// the value must not exceed the AK_LimitAmount of the selected account kind.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int num = 1;
            int length = frmSellDef.txtAmount.Text.Trim().Length;
            // Trace: "12.34" has length 5 and '.' at 2, and 2 < 5-1-1 = 3, so it is rejected with
            // Message17, "1" and Units6. "12.3" has '.' at 2, which is not < 2, so it passes; text
            // with no separator gives -1 and also passes.
            if (((frmSellDef.txtAmount.Text.IndexOf(',') < ((length - num) - 1)) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0)) || ((frmSellDef.txtAmount.Text.IndexOf('.') < ((length - num) - 1)) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0)))
            {
                MessageBox.Show(base.m_clsIniFile.ReadFile("frmSellDef", "Message17") + num.ToString() + base.m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // The limit is looked up by account kind name through ToDbString. An amount equal
                // to the limit is accepted: with a limit of 500, 500 passes and 500.1 shows
                // Message19 with 500 appended.
                double limitAmount = double.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", base.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
                if (double.Parse(frmSellDef.txtAmount.Text.Trim()) <= limitAmount)
                {
                    return true;
                }
                MessageBox.Show(base.m_clsIniFile.ReadFile("frmSellDef", "Message19") + limitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return false;
        }

        /// <summary>
        /// Builds the user card written on a sale with kind code 1, meter kind 0, the given meter
        /// number, and the charge amount and saving number from the detail record. The system code
        /// comes from AccountKind by the selected account kind name. The tier prices and tons come
        /// from the Price row named in cboPriceKind; if that row is not read, the price fields keep
        /// what the CardEntity constructor set.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity entity = new CardEntity();
            entity.m_iMeterNo = iMeterNo;
            entity.m_iCardKind = 1;
            entity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            entity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            entity.m_clsSystemPara.m_iMeterKind = 0;
            entity.m_clsSystemPara.m_iSysCode = int.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", base.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            int id = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader reader = base.m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", id.ToString(), "order by P_Id"))
            {
                if (reader.Read())
                {
                    entity.m_clsPricePara.m_dPrice1 = double.Parse(reader["P_Price1"].ToString().Trim());
                    entity.m_clsPricePara.m_dPrice2 = double.Parse(reader["P_Price2"].ToString().Trim());
                    entity.m_clsPricePara.m_dPrice3 = double.Parse(reader["P_Price3"].ToString().Trim());
                    entity.m_clsPricePara.m_dTon1 = double.Parse(reader["P_Ton1"].ToString().Trim());
                    entity.m_clsPricePara.m_dTon2 = double.Parse(reader["P_Ton2"].ToString().Trim());
                }
            }
            return entity;
        }

        /// <summary>
        /// Picks a random base from 0 to 48000 in steps of 2000, since Next(25) gives 0 to 24 times
        /// 2000 (0x7d0). It returns one more than GetMaxValue reports for AC_MeterNo with that
        /// base, so a draw of 3 passes 6000.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random random = new Random();
            int num = random.Next(0x19) * 0x7d0;
            return (int) (base.m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long) num) + 1L);
        }

        /// <summary>
        /// The card balance on a sale equals the typed amount, parsed after trimming, so the text
        /// must be numeric.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Rebuilds an account from a card that has been read back. It finds the user of the
        /// enabled account with this meter number (-1 when none), uses the same join as the selling
        /// list to get AC_Id and P_Id, and loads that account's stored fields. The card's return
        /// flag then decides whether the card or the stored row supplies the usage figures.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity entity = new AccountEntity();
            using (DbDataReader reader = base.m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (reader.Read())
                {
                    entity.UserId = int.Parse(reader["AC_UserId"].ToString());
                }
                else
                {
                    entity.UserId = -1;
                }
            }
            string[] tableNames = new string[] { "UserInfo", "Account", "Price" };
            string[] fieldNames = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] values = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), entity.UserId.ToString(), "1" };
            string[] conds = new string[] { "and", "and", "and", "and", "" };
            string[] signs = new string[] { "=", "=", "=", "=", "=" };
            // GetFieldValue is called twice with identical conditions, once per column, and each
            // result must parse as an int.
            entity.Id = int.Parse(base.m_clsDbOperate.GetFieldValue(tableNames, "AC_Id", fieldNames, signs, values, conds, "-1"));
            entity.PriceId = int.Parse(base.m_clsDbOperate.GetFieldValue(tableNames, "P_Id", fieldNames, signs, values, conds, "-1"));
            entity.MeterNo = clsCardEntity.m_iMeterNo;
            // Stored values load first, so they stand when the card carries no readings; Enabled,
            // MeterSn and StartCode come only from this row.
            using (DbDataReader reader2 = base.m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", entity.Id.ToString(), "order by AC_Id"))
            {
                if (reader2.Read())
                {
                    entity.OverFlat = (int) reader2["AC_OverFlat"];
                    entity.Electric = (int) reader2["AC_Electric"];
                    entity.MagneticStatus = (int) reader2["AC_MagneticStatus"];
                    entity.BrushDate = DateTime.Parse(reader2["AC_BrushDate"].ToString());
                    entity.TotalAmount = double.Parse(reader2["AC_TotalAmount"].ToString());
                    entity.UserAmount = double.Parse(reader2["AC_UserAmount"].ToString());
                    entity.UserAmount1 = double.Parse(reader2["AC_UserAmount1"].ToString());
                    entity.UserAmount2 = double.Parse(reader2["AC_UserAmount2"].ToString());
                    entity.UserAmount3 = double.Parse(reader2["AC_UserAmount3"].ToString());
                    entity.UserAmount4 = double.Parse(reader2["AC_UserAmount4"].ToString());
                    entity.UserAmount5 = double.Parse(reader2["AC_UserAmount5"].ToString());
                    entity.Enabled = (int) reader2["AC_Enabled"];
                    entity.MeterSn = reader2["AC_MeterSn"].ToString().Trim();
                    entity.StartCode = double.Parse(reader2["AC_StartCode"].ToString());
                }
            }
            // When the return flag is 1, the card's read values replace the stored ones and
            // CardLeave becomes 0. Any other flag keeps the stored values and sets CardLeave to
            // the amount in the card's write section.
            entity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (entity.BrushFlag == 1)
            {
                entity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                entity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                entity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                entity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                entity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                entity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                entity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                entity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                entity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                entity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                entity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                entity.CardLeave = 0.0;
            }
            else
            {
                entity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return entity;
        }

        /// <summary>
        /// Shows the price-kind selector and moves lstvCardInfo down 25 pixels (0x19), keeping its
        /// X. The card-kind combo gets six entries whose indexes GetCardEntity(frmCardDef) maps to
        /// card codes. The price combo lists the P_Name values for the account kind in
        /// txtAccountKind, ordered by P_Id.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 0x19);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            // After the six Add calls the count is six, so the first entry is always selected
            // here.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            int num = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader reader = base.m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", num.ToString(), "order by P_Id"))
            {
                while (reader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(reader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Card-kind index 1, the set card, is the only kind whose FillView display includes a
        /// price, so it is refused without a price selection; the other kinds always pass.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if ((frmCardDef.cboCardKind.SelectedIndex == 1) && (frmCardDef.cboPriceKind.SelectedIndex < 0))
            {
                MessageBox.Show(base.m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a management card from the card form. System parameters come from the AccountKind
        /// row matching txtAccountKind, the date and time from the two pickers, the kind code from
        /// the combo index and the prices from the chosen Price row. Each AccountKind column is
        /// fetched by its own GetFieldValue call and must parse as a number.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity entity = new CardEntity();
            int id = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            entity.m_clsSystemPara.m_iMeterKind = 0;
            entity.m_clsSystemPara.m_iSysCode = int.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", id.ToString(), "-1").Trim());
            entity.m_clsSystemPara.m_dLimitAmount = double.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", id.ToString(), "-1").Trim());
            entity.m_clsSystemPara.m_dStoredAmount = double.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", id.ToString(), "-1").Trim());
            entity.m_clsSystemPara.m_dWeakPrompt = double.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", id.ToString(), "-1").Trim());
            entity.m_clsSystemPara.m_dOverFlat = double.Parse(base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", id.ToString(), "-1").Trim());
            // The date parts come from dtpDate and the time parts from dtpTime, so each picker
            // contributes only its own half.
            entity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            entity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            entity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            entity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            entity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            entity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the combo index to a card code: 0→0, 1→2, 2→3, 3→4, 4→6, 5→7, and anything else
            // →-1. Code 1 is left to GetCardEntity(frmSellDef), and FillView switches on these
            // same codes.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    entity.m_iCardKind = 0;
                    break;

                case 1:
                    entity.m_iCardKind = 2;
                    break;

                case 2:
                    entity.m_iCardKind = 3;
                    break;

                case 3:
                    entity.m_iCardKind = 4;
                    break;

                case 4:
                    entity.m_iCardKind = 6;
                    break;

                case 5:
                    entity.m_iCardKind = 7;
                    break;

                default:
                    entity.m_iCardKind = -1;
                    break;
            }
            // With no price name, the id stays -1 and the lookup runs with P_Id = -1; the price
            // fields change only if a row is read.
            int priceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                priceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader reader = base.m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", priceId.ToString(), "order by P_Id"))
            {
                if (reader.Read())
                {
                    entity.m_clsPricePara.m_dTon1 = double.Parse(reader["P_Ton1"].ToString().Trim());
                    entity.m_clsPricePara.m_dTon2 = double.Parse(reader["P_Ton2"].ToString().Trim());
                    entity.m_clsPricePara.m_dPrice1 = double.Parse(reader["P_Price1"].ToString().Trim());
                    entity.m_clsPricePara.m_dPrice2 = double.Parse(reader["P_Price2"].ToString().Trim());
                    entity.m_clsPricePara.m_dPrice3 = double.Parse(reader["P_Price3"].ToString().Trim());
                }
            }
            return entity;
        }

        /// <summary>
        /// Lists a card's contents as name/value rows after clearing the list. Each known kind code
        /// returns from its own case, while any other code, including -1 and 5, falls through to a
        /// single UnknowCard row. Kinds 0 and 1 show only the kind name, kinds 3, 4 and 6 add the
        /// system code, and kinds 2 and 7 add more rows.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem item;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    return;
                }
                case 1:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    return;
                }
                case 2:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // "D4" pads the system code to four digits, so 42 shows as "0042".
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + base.m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + base.m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + base.m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + base.m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    // The set card shows m_dPrice1 under the P_Base1 label with two decimals and
                    // Units1, unlike the one-decimal Units2 amounts above it.
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + base.m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    return;
                }
                case 3:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    return;
                }
                case 4:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    return;
                }
                case 6:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    return;
                }
                case 7:
                {
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    // The time card shows year, month, day, hour, minute and second, one per row,
                    // labelled Units21 to Units26 and unpadded, so minute 5 shows as "5".
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    return;
                }
            }
            item = frmCardDef.lstvCardInfo.Items.Add(base.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
            item.SubItems.Add(base.m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
        }

        /// <summary>
        /// Returns the trimmed Units2 text, the same unit shown beside the account-kind and sale
        /// amounts above.
        /// </summary>
        public override string GetUnits()
        {
            return base.m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Amounts show one decimal, so 12.36 becomes "12.4", matching the rounding FormatEntity
        /// applies to account kinds.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F1");
        }
    }
}
