/*
 * Supplies this meter kind's versions of the Meter_Base hooks for four forms: price definition,
 * account kind definition, selling and card making. For each form, a view method sets up and
 * labels the controls. A CheckText method then validates input in a fixed order and stops at the
 * first failure, showing a message box. Price and account kinds also get a keystroke check and a
 * rounding step. Selling and card making turn form input and database rows into a CardEntity, and
 * GetAccountEntity merges a stored account row with data a card returns. Labels and messages come
 * from the inherited m_clsIniFile and queries go through the inherited m_clsDbOperate.
 */
using System;
using App.View;
using Bus.Entity;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed, and every member below overrides a base hook. The class declares no fields, so all
    /// of its state lives in the forms, the entities and the two inherited helpers.
    /// </summary>
    public sealed class Meter_YANew9 : Meter_Base
    {
        //操作价格
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Sets up the price form for a three-tier scheme: the electricity level and date
            // groups are hidden, and the third base and price fields plus the second ton field are
            // shown. The form then carries three prices separated by two ton thresholds, which is
            // exactly what GetCardEntity later copies onto a card.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpPrice2.Visible = true;
            frmPriceDef.txtBase3.Visible = true;
            frmPriceDef.lblBase3.Visible = true;
            frmPriceDef.lblBaseUnits3.Visible = true;
            frmPriceDef.txtPrice3.Visible = true;
            frmPriceDef.lblPrice3.Visible = true;
            frmPriceDef.lblPriceUnits3.Visible = true;
            frmPriceDef.txtTon2.Visible = true;
            frmPriceDef.lblTon2.Visible = true;
            frmPriceDef.lblTonUnits2.Visible = true;
            // Every price, base and other label takes the Units12 text, and only the two ton
            // labels take Units2. Changing a unit means editing these ini keys, not the form
            // designer.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // The groups and buttons get absolute Y positions of 50, 300 and 460, overriding the
            // designer layout. grpPrice2 also loses 150 pixels of height, so a 400 pixel group
            // becomes 250. Each call subtracts another 150, so the final height depends on how
            // many times this runs on one form.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);
            // The price length choice is hidden from the user but still forced to index 2, so
            // anything reading cboPriceLen gets its third entry. The combo must already hold at
            // least three items, or setting SelectedIndex throws ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        /// <summary>
        /// Checks run top to bottom and the first failing one shows its message and returns false,
        /// so the order decides which message the user sees. Each price is capped at 99.99 and each
        /// ton threshold at 999.9, and Base2 and Base3 only have to be non-empty. The fields are
        /// read with double.Parse, so empty or non-numeric text throws a FormatException instead of
        /// returning false.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // The message text is the ini message with the limit appended. A price of 100 fails
            // here, while 99.99 passes.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The zero checks come after the range checks and cover only Price2 and Price3, so a
            // Price1 of 0 is accepted.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds by formatting to a fixed number of decimals and parsing back: two decimals for
        /// base, other and price values, one for tons. For example, 1.236 becomes "1.24" and then
        /// 1.24, and a ton of 12.34 becomes 12.3. Both steps use the current culture, so the round
        /// trip stays consistent.
        /// </summary>
        public override void FormatEntity(ref Bus.Entity.PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));      
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F1"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F1"));            
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
        }

        /// <summary>
        /// Returns false when CheckBit reports true for one of the listed boxes. Boxes are matched
        /// by Name rather than by reference. The second argument follows the decimals FormatEntity
        /// keeps: 2 for base and other fields, 1 for tons. Any box not listed, including all three
        /// price boxes, always gets true here.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase3.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name && CheckBit(txtTextBox,1))
            {
                return false;
            }
            if (frmPriceDef.txtTon2.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the base setup first, then replaces the block list with a single entry from
        /// Block/Num5 and disables the combo. As a result, CheckText's block value always comes
        /// from that one entry or from no selection.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // When no AccountKind row has this id, the kind is treated as new and gets defaults:
            // limit amount 9999, system code 7781, and the name copied from the meter kind combo.
            // An existing kind keeps its stored system code and the box is locked against edits.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The password, strong prompt and electricity level boxes are disabled and masked with
            // '-', so their values are neither shown nor editable for this meter. The limit,
            // stored, weak prompt and over-flat amounts stay editable and take the Units1 label.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
          
            // Max amount and meter number are hidden. For a new kind, cboMeterNum was enabled
            // above but stays invisible because of this step.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// For a new kind id only, the check rejects the save when any AccountKind row already has
        /// AK_MeterId in (68) and AK_Block equal to the selected block index plus one. The arrays
        /// pair each field with its operator and value by position, joined by "and". With the
        /// single block entry selected, index 0 gives "1". With nothing selected, -1 plus 1 gives
        /// "0".
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            string[] sTableNames = new string[] { "AccountKind" };
            string[] sFieldNames = new string[] { "AK_MeterId", "AK_Block" };
            string[] sFieldValues = new string[] { "(68)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] sAndOr = new string[] { "and", "" };
            string[] sOperators = new string[] { " in ", "=" };
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())
                && m_clsDbOperate.CheckRecord(sTableNames, sFieldNames, sOperators, sFieldValues, sAndOr))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Range checks run in order, with the limit capped at 99999.9 and the other three at
            // 999.9. The 9999 default set in SetViewForm passes. Empty text makes double.Parse
            // throw rather than fail the check.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four editable amounts to one decimal by a format and parse round trip, so
        /// 12.34 is stored as 12.3. This matches the one-decimal keystroke rule in CheckInputKey.
        /// </summary>
        public override void FormatEntity(ref Bus.Entity.AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }

        /// <summary>
        /// All four editable amount boxes use CheckBit with 1, the same single decimal FormatEntity
        /// keeps. Any other box returns true.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            return true;
        }

        //操作卖电
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first. ListView.Clear then removes every existing column and
            // item, so the twenty columns below are rebuilt from scratch each time.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is empty or not a number. The account kind id is
            // resolved from the combo's display name.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Columns are added in a fixed order, and later code relies on their positions. Index
            // 4 is the total, indexes 5 to 16 are UserAmount1 to UserAmount12, and indexes 17 to
            // 19 are the three status columns.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);
            // Joins UserInfo, Account and Price, pairing each field with its value by position.
            // The conditions are U_Id with AC_UserId, AC_PriceId with P_Id, P_AccKindId with the
            // kind id, U_Id with the user id, and AC_Enabled with 1. Only the first row is read,
            // so the list shows at most one account.
            using (DbDataReader objReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                                                                       new string[] { "*" },
                                                                       new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                       new string[] { "=", "=", "=", "=", "=" },
                                                                       new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                                                                       new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                if (objReader.Read())
                {
                    // The first cell shows the brush flag as a name, while Tag keeps the raw
                    // integer for code that needs the value rather than the text.
                    ListViewItem objItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)objReader["AC_BrushFlag"]).Trim());
                    objItem.Tag = (int)objReader["AC_BrushFlag"];
                    objItem.SubItems.Add(double.Parse(objReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // The meter number is shown zero-padded to seven digits, so 123 appears as
                    // "0000123".
                    objItem.SubItems.Add(int.Parse(objReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    DateTime dtBrushDate = DateTime.Parse(objReader["AC_BrushDate"].ToString().Trim());
                    // The brush date is shown as year and month only. Headers 5 to 16 are renamed
                    // to the twelve months before it, so column 5 (UserAmount1) is the month
                    // before the brush month and column 16 is twelve months before it. AddMonths
                    // carries across year boundaries. Without a matching row, the headers keep
                    // their ini labels.
                    objItem.SubItems.Add(dtBrushDate.ToString("yyyy-MM"));
                    frmSellDef.lstvAccount.Columns[5].Text = dtBrushDate.AddMonths(-1).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[6].Text = dtBrushDate.AddMonths(-2).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[7].Text = dtBrushDate.AddMonths(-3).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[8].Text = dtBrushDate.AddMonths(-4).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[9].Text = dtBrushDate.AddMonths(-5).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[10].Text = dtBrushDate.AddMonths(-6).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[11].Text = dtBrushDate.AddMonths(-7).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[12].Text = dtBrushDate.AddMonths(-8).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[13].Text = dtBrushDate.AddMonths(-9).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[14].Text = dtBrushDate.AddMonths(-10).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[15].Text = dtBrushDate.AddMonths(-11).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[16].Text = dtBrushDate.AddMonths(-12).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    // The total and monthly amounts are shown as whole numbers with F0, and
                    // subitems are added in the same order as the columns so each value lands
                    // under its header.
                    objItem.SubItems.Add(double.Parse(objReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount6"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount7"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount8"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount9"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount10"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount11"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(double.Parse(objReader["AC_UserAmount12"].ToString().Trim()).ToString("F0").Trim());
                    objItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)objReader["AC_OverFlat"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)objReader["AC_Electric"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)objReader["AC_MagneticStatus"]).Trim());
                }
            }
            // Selling on this meter uses a typed amount in txtAmount rather than the cboAmount
            // list, with the amount shown in Units2.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// Only a card whose kind is 0 is accepted as new. FillView labels kind 0 as NewCard, and
        /// any other kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, Bus.Entity.CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Limits decimals by the position of the first separator. If a ',' or '.' sits before
        /// index length - decimals - 1, there are too many digits after it. Money allows one
        /// decimal and amount allows two. For example, with two decimals, "12.345" has length 6 and
        /// limit 3, and '.' at 2 fails; "12.34" has limit 2 and passes. Text without a separator
        /// has IndexOf -1, which the second condition excludes.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iDecimals = 1;
            int iLen = frmSellDef.txtMoney.Text.Trim().Length;
            if ((frmSellDef.txtMoney.Text.IndexOf(',') < iLen - iDecimals - 1)
                && (frmSellDef.txtMoney.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iDecimals.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < iLen - iDecimals - 1
                && (frmSellDef.txtMoney.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iDecimals.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            iDecimals = 2;
            iLen = frmSellDef.txtAmount.Text.Trim().Length;
            if ((frmSellDef.txtAmount.Text.IndexOf(',') < iLen - iDecimals - 1)
                && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDecimals.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLen - iDecimals - 1
                && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDecimals.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The account kind's AK_LimitAmount is looked up by name, quoted through ToDbString.
            // Money above the limit is rejected, and money equal to it is accepted. With a limit
            // of 9999, 10000 fails and 9999 passes.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message20") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the card written at sale time. Its kind code is 1, which FillView shows as
        /// UserCard, and the amount written is the detail's ChargeMoney with its saving number. The
        /// system code comes from the account kind looked up by name, and the meter kind is set to
        /// 1.
        /// </summary>
        public override Bus.Entity.CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity,int iMeterNo)
        {
            Bus.Entity.CardEntity clsCardEntity = new Bus.Entity.CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
            // Prices and ton thresholds come from the Price row named in cboPriceKind. If no row
            // matches, those fields keep whatever a new CardEntity holds.
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader objReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (objReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(objReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(objReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(objReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(objReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(objReader["P_Ton2"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Picks a random multiple of 2000 between 0 and 48000, since Next(25) returns 0 to 24; a
        /// draw of 3 gives 6000. That value is passed as the third argument to GetMaxValue, and the
        /// result plus one is the new meter number.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random RD = new Random();
            int i1 = RD.Next(25);
            i1 = i1 * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", i1) + 1;
        }

        /// <summary>
        /// The balance recorded for the card is exactly the money typed into the sell form, parsed
        /// from trimmed text.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// Builds the account record after a card operation, in four ordered steps. First it finds
        /// the user owning an enabled account with this meter number, using -1 when there is none.
        /// Next it resolves the account and price ids through the same join used in SetFormView.
        /// Then it loads the stored account row. Finally it may overwrite that row with what the
        /// card returned. The user lookup has to come first because both join queries filter on
        /// UserId.
        /// </summary>
        public override AccountEntity GetAccountEntity(Bus.Entity.CardEntity clsCardEntity,int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            using (DbDataReader objReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (objReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(objReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }
            // Both lookups use the kind id and the UserId found above with AC_Enabled 1. They
            // return AC_Id and P_Id respectively, and the final "-1" argument is passed to each.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                     "AC_Id",
                                                                     new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                     new string[] { "=", "=", "=", "=", "=" },
                                                                     new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                                                     new string[] { "and", "and", "and", "and", "" },
                                                                     "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                     "P_Id",
                                                                     new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                     new string[] { "=", "=", "=", "=", "=" },
                                                                     new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                                                     new string[] { "and", "and", "and", "and", "" },
                                                                     "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The stored row is read by the resolved account id. When no row matches, the fields
            // keep the defaults of a new AccountEntity.
            using (DbDataReader objReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (objReader.Read())
                {
                    clsAccountEntity.OverFlat = (int)objReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)objReader["AC_Electric"];
                    clsAccountEntity.MagneticStatus = (int)objReader["AC_MagneticStatus"];
                    clsAccountEntity.BrushDate = DateTime.Parse(objReader["AC_BrushDate"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(objReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.UserAmount1 = double.Parse(objReader["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = double.Parse(objReader["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = double.Parse(objReader["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = double.Parse(objReader["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = double.Parse(objReader["AC_UserAmount5"].ToString());
                    clsAccountEntity.UserAmount6 = double.Parse(objReader["AC_UserAmount6"].ToString());
                    clsAccountEntity.UserAmount7 = double.Parse(objReader["AC_UserAmount7"].ToString());
                    clsAccountEntity.UserAmount8 = double.Parse(objReader["AC_UserAmount8"].ToString());
                    clsAccountEntity.UserAmount9 = double.Parse(objReader["AC_UserAmount9"].ToString());
                    clsAccountEntity.UserAmount10 = double.Parse(objReader["AC_UserAmount10"].ToString());
                    clsAccountEntity.UserAmount11 = double.Parse(objReader["AC_UserAmount11"].ToString());
                    clsAccountEntity.UserAmount12 = double.Parse(objReader["AC_UserAmount12"].ToString());
                    clsAccountEntity.Enabled = (int)objReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = objReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(objReader["AC_StartCode"].ToString());
                }
            }
            // The card's return flag becomes BrushFlag. A value of 1 means the card brought meter
            // readings back, and those replace the stored values just loaded.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                // The card's fields are offset by one from the account's: m_dUserAmount goes to
                // UserAmount1, m_dUserAmount1 to UserAmount2, and so on up to m_dUserAmount11 to
                // UserAmount12.
                clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;
                clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7;
                clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8;
                clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9;
                clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10;
                clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11;
                // After a returned card, the recorded card balance is 0. Otherwise it is the
                // amount that GetCardEntity wrote to the card.
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccountEntity;
        }

        //操作卡片
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // After the base setup, the price kind selector is shown and the info list moves down
            // 25 pixels to make room for it.
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            // The seven card kinds are added in a fixed order, and CheckText and the switch in
            // GetCardEntity depend on their indexes: 0 NewCard, 1 SetCard, 2 ClearCard, 3
            // CheckCard, 4 ValueCard, 5 TimeCard, 6 StopCard.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StopCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            // The price list holds only the price names belonging to the form's account kind,
            // ordered by P_Id. The list is cleared first, so repeated calls do not duplicate
            // entries.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader objReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccountKindId.ToString(), "order by P_Id"))
            {
                while (objReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(objReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Only index 1, the SetCard entry, requires a price kind, because that is the card kind
        /// whose prices FillView lists. Every other kind passes.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1)
            {
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the system parameters from the AccountKind row with the form's kind id. It takes
        /// the date from dtpDate and the time of day from dtpTime, so the two pickers are combined.
        /// </summary>
        public override Bus.Entity.CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            Bus.Entity.CardEntity clsCardEntity = new Bus.Entity.CardEntity();
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the combo index to the card kind code that FillView switches on: 0→0, 1→2, 2→3,
            // 3→4, 4→6, 5→7, 6→14. No selection gives -1, which FillView shows as UnknowCard. Code
            // 1 is not offered here, because the sell form's GetCardEntity produces it.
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
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 14;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            // With no price kind chosen, the id stays -1 and is used in the query. If no Price row
            // matches, the price fields keep their CardEntity defaults.
            int iPriceKingId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceKingId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader objReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKingId.ToString(), "order by P_Id"))
            {
                if (objReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(objReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(objReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(objReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(objReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(objReader["P_Price3"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Clears the list and always writes the card kind as the first row. SetCard (2) then lists
        /// the system amounts and the three prices with two tons. ClearCard, CheckCard, ValueCard
        /// and StopCard add only the system code, and TimeCard adds the code plus each time part.
        /// Any unlisted kind, 5 included, shows UnknowCard.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, Bus.Entity.CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    ListViewItem lstvNewCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvNewCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    ListViewItem lstvUserCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvUserCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    ListViewItem lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvSetCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The system code is zero-padded to four digits, so 7781 stays "7781" and 12
                    // becomes "0012".
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    // Prices are shown with two decimals plus Units1, and tons as whole numbers
                    // plus Units2. They alternate price, ton, price, ton, price to follow the tier
                    // order.
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    lstvSetCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    lstvSetCardInfo.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                case 3:
                    ListViewItem lstvClearCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvClearCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    lstvClearCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lstvClearCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 4:
                    ListViewItem lstvCheckCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCheckCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    lstvCheckCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lstvCheckCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 6:
                    ListViewItem lstvValueCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvValueCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    lstvValueCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lstvValueCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 7:
                    ListViewItem lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvTimeCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    // Time parts are shown without padding, so a minute of 5 appears as "5", each
                    // labelled by its own Units2x ini key.
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    lstvTimeCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    lstvTimeCardInfo.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                case 14:
                    ListViewItem lstvStopCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvStopCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StopCard").Trim());
                    lstvStopCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lstvStopCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    ListViewItem lstvUnknowCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvUnknowCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        public override string GetUnits()
        {
            // Returns the Units2 text, the same unit the sell form uses for amounts and the ton
            // labels use on the price form.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        public override string FormatAmount(double dValue)
        {
            // Always keeps two decimals, so 3.5 becomes "3.50". This matches the two-decimal limit
            // the sell form's CheckText puts on txtAmount.
            return dValue.ToString("F2");
        }
    }
}
