/*
 * Adapts the shared meter base to one meter model by configuring four WinForms dialogs: price,
 * account kind, sell and card definition. Each dialog is set up by a SetViewForm or SetFormView
 * override. When the user confirms, CheckText validates the input and returns false after showing
 * the first failing message. FormatEntity then rounds the entity values, and GetCardEntity and
 * GetAccountEntity assemble card and account data from form fields, database rows and card
 * contents. All captions and messages come from the inherited m_clsIniFile, and all queries go
 * through the inherited m_clsDbOperate. Account amounts are whole numbers capped at 255, and price
 * figures keep five decimals.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;

using Bus.Entity;
using Bus.Public;
using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// A sealed override set with no fields of its own; every method works only on the form or
    /// entity passed in, plus the inherited ini and database helpers.
    /// </summary>
    public sealed class Meter_R201A11 : Meter_Base
    {
        #region ---------------price---------------

        //setting the contorl visible or unvisible
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // The level-based and second-price groups are hidden, so only grpPrice1 and the date
            // group stay in play, and the layout below is rebuilt around them.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpPrice2.Visible = false;

            frmPriceDef.grpDate.Visible = true;
            // The close-date picker is hidden here, so CheckText validates only the open, begin
            // and end pickers.
            frmPriceDef.lblClose.Visible = false;
            frmPriceDef.dtClose.Visible = false;
            // The begin label takes its caption from the ini Price section instead of its designer
            // text.
            frmPriceDef.lblBegin.Text = m_clsIniFile.ReadFile("Price", "P_BeginDate").Trim(); //Used Date

            // All four unit labels read the same Units17 key, so every price, base and other value
            // is shown in one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();

            // The groups and buttons get fixed Y positions (50, 300, 460) and keep their X, which
            // closes the gaps left by the hidden groups.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpDate.Location = new Point(frmPriceDef.grpDate.Location.X, 300);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The combo is hidden but still forced to its first entry, so later code reading it
            // sees index 0. Setting index 0 throws ArgumentOutOfRangeException if the combo has no
            // items.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        //Check the input data after user typed"OK"
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            //Check the number of Price format
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // Only an upper bound is enforced; zero or negative prices pass. Double.Parse
                // throws FormatException on empty or non-numeric text, so callers must ensure the
                // box holds a number.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //Check the valid date of Open
            if (frmPriceDef.dtpOpen.Value.Year < 2000)
            {
                // The checks run in a fixed order and the first failure returns. Each of the three
                // pickers must fall in the years 2000 to 2099 inclusive.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", 
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The message text comes from the ini file and the bound is appended as a literal,
            // e.g. the Message12 text followed by "2099".
            if (frmPriceDef.dtpOpen.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", 
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //Check the valid date of Begin
            if (frmPriceDef.dtpBegin.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", 
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmPriceDef.dtpBegin.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", 
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //Check the valid date of End
            if (frmPriceDef.dtpEnd.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", 
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmPriceDef.dtpEnd.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", 
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //The open date must lie between the begin date and the end date
            if (frmPriceDef.dtpOpen.Value.Date > frmPriceDef.dtpEnd.Value.Date
                || frmPriceDef.dtpOpen.Value.Date <  frmPriceDef.dtpBegin.Value.Date)
            {
                // The comparison uses only the date parts, and both ends are inclusive. For
                // example, begin 2020-01-01, end 2020-12-31 and open 2021-01-05 fails, while open
                // equal to either end passes.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message13"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Reached only when the price and all three dates pass, in which case the caller may
            // go on to FormatEntity.
            return true;
        }

        //Format the data of PriceEntity
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to five decimals by formatting and parsing it back, e.g.
            // 1.234567 becomes "1.23457" and then 1.23457. ToString and Parse both use the current
            // culture, so the decimal separator survives the round trip.
            clsPrice.Base1 = Double.Parse(clsPrice.Base1.ToString("F5"));
            clsPrice.Other1 = Double.Parse(clsPrice.Other1.ToString("F5"));
            clsPrice.Other2 = Double.Parse(clsPrice.Other2.ToString("F5"));
            clsPrice.Price1 = Double.Parse(clsPrice.Price1.ToString("F5"));
        }

        //Check the textBox is accord the key rule
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // The digit argument 5 matches the five decimals kept by FormatEntity for these
            // fields. A box is refused only when it is one of the three named ones and CheckBit
            // returns true.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }

            // Text boxes not listed above, including txtPrice1, are always accepted by this
            // method.
            return true;
        }

        #endregion

        #region ---------------AccountKind---------------

        //Setting the visible or unvisible of control
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first, so every assignment below overrides whatever the base
            // configured on the shared dialog.
            base.SetViewForm(frmAccountDef);

            //method
            frmAccountDef.cboMeterNum.Items.Clear();
            // The block combo gets exactly one entry and is disabled further down, which leaves
            // the user no block choice.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            //if user type new record ,the following control display orginal data.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // The default of 255 equals the upper bound CheckText enforces on this field.
                frmAccountDef.txtLimitAmount.Text = "255";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // System code, system password, strong prompt and level boxes are disabled and masked
            // with '-', so their contents are neither editable nor readable here.
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;

            // Limit, stored, weak-prompt and over-flat amounts share the Units8 unit and stay
            // editable; these four are the fields CheckText and FormatEntity handle.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // The level unit label is blanked, and the max-amount and meter-number controls are
            // hidden entirely.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        //Check the input of AccountKind window. if the input data is validate
        //return true,else return false;
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //check the valid of name and the number of block
            string[] strTables1 = new string[] { "AccountKind" };
            // The arrays are paired by position. Here that pairs AK_MeterId with " in " and
            // "(13)", and AK_Block with "=" and the block number, joined by "and".
            string[] strField1 = new string[] { "AK_MeterId", "AK_Block" };
            // The block number is the selected index plus one, e.g. index 0 gives "1"; with
            // nothing selected, -1 + 1 yields "0".
            string[] strValue1 = new string[] { "(13)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strConnect1 = new string[] { "and", "" };
            string[] strOperater1 = new string[] { " in ", "=" };
            // The duplicate check applies only to new records. If no row has this id but another
            // row already uses meter id 13 in the chosen block, Message15 is shown and saving
            // stops.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())
                && m_clsDbOperate.CheckRecord(strTables1, strField1, strOperater1, strValue1, strConnect1))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //check the valid of limit amount
            if (Double.Parse(frmAccountDef.txtLimitAmount.Text) > 255)
            {
                // Each of the four amounts is capped at 255 with no lower bound. Double.Parse
                // throws on empty or non-numeric text.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "255",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //check the valid of store amount
            if (Double.Parse(frmAccountDef.txtStoredAmount.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "255",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //check the valid of prompt amount
            if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "255",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //check the valid of over flat amount
            if (Double.Parse(frmAccountDef.txtOverFlat.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "255",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Reached only after the duplicate check and all four caps pass.
            return true;
        }

        //Format the data of AccountKindEntity
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // F0 rounds each amount to a whole number through a string round trip, e.g. 12.7
            // becomes 13 and 12.3 becomes 12, which matches the whole-unit display elsewhere.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        //Check the textBox is accord the key rule
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // The digit argument 0 pairs with the whole-number rounding in FormatEntity. Any of
            // the four amount boxes is refused when CheckBit returns true for it.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }

            // All other boxes on the account-kind dialog pass unconditionally.
            return true;
        }

        #endregion

        #region ---------------Sell---------------

        //setitng the visible of controls
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first; everything after it rebuilds the account list and the
            // amount controls for this meter.
            base.SetFormView(frmSellDef);

            // ListView.Clear removes columns as well as items, so the twelve columns must be added
            // again on every call or the list would have none.
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is empty or non-numeric, so the form must
            // already hold a valid user before this runs.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            #region Create columns

            // The column order here must match the order of the SubItems added below; adding or
            // moving one column means moving its SubItem too.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() 
                                                + m_clsIniFile.ReadFile("Units", "Units8"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() 
                                                + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() 
                                                + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() 
                                                + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() 
                                                + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BeginDate").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim(), 150); 
            #endregion

            // The arrays are paired by position to form join and filter conditions. The values
            // "AC_UserId" and "P_Id" are column names, so U_Id = AC_UserId and AC_PriceId = P_Id
            // link the three tables. The remaining pairs restrict the result to this account kind,
            // this user and enabled accounts.
            string[] strFields = new string[] { "*" };
            string[] strTables = new string[] { "UserInfo", "Account", "Price" };
            string[] strFields1 = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", 
                                                 "U_Id", "AC_Enabled" };
            string[] strValues1 = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), 
                                                 iUserId.ToString(), "1" };
            string[] strConnect1 = new string[] { "and", "and", "and", "and", "" };
            string[] strOper1 = new string[] { "=", "=", "=", "=", "=" };
            // Results are ordered by U_Id, but only the first row is shown because the reader is
            // advanced once.
            string strCommand = "order by U_Id";

            using (DbDataReader dr = m_clsDbOperate.GetRecord(strTables, strFields, strFields1,
                                      strOper1, strValues1, strConnect1, strCommand))
            {
                // With no matching enabled account the list keeps its columns and stays empty.
                if (dr.Read())
                {
                    // The (int) casts unbox directly, so they throw InvalidCastException unless
                    // the column comes back as a 32-bit integer.
                    ListViewItem lvi = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName(
                        (int)dr["AC_BrushFlag"]).Trim());
                    // The raw brush flag is kept in Tag, so other code can read the number without
                    // mapping the display name back.
                    lvi.Tag = (int)dr["AC_BrushFlag"];
                    // Card leave shows two decimals; the four amounts below show none, e.g. 12.345
                    // appears as "12.35" here but 12.7 as "13" below.
                    lvi.SubItems.Add(double.Parse(dr["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    // D7 pads the meter number to seven digits, e.g. 42 becomes "0000042".
                    lvi.SubItems.Add(int.Parse(dr["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lvi.SubItems.Add(double.Parse(dr["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(double.Parse(dr["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(double.Parse(dr["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(double.Parse(dr["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(AccountEntityCtr.ElectricToName((int)dr["AC_Electric"]).Trim());
                    lvi.SubItems.Add(AccountEntityCtr.MotFlagToName((int)dr["AC_MotStatus"]).Trim());
                    // The dates are parsed from their database text and redisplayed as yyyy-MM-dd;
                    // a null column would make DateTime.Parse throw.
                    lvi.SubItems.Add(DateTime.Parse(dr["AC_OpenDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lvi.SubItems.Add(DateTime.Parse(dr["AC_BeginDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lvi.SubItems.Add(DateTime.Parse(dr["AC_EndDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                }
            }

            // The free-text amount box replaces the amount combo, and the money box is disabled,
            // so the amount is the only input CheckText and CardLeave read.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
        }

        //Check whether the card is a new card
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only a card whose kind value is 0 counts as new; any other kind, including the kind
            // 1 set by GetCardEntity below, returns false.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }

            return true;
        }

        //检查txtAmount里的内容是否合法.
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // With iDownPointNum at 0, a separator fails only when it sits before the last
            // character. For "12.5" (length 4), '.' is at 2 < 3 and is rejected; for "12." it is
            // at 2, not < 2, and passes. Text with no separator passes.
            int iDownPointNum = 0;
            int iLength = frmSellDef.txtAmount.Text.Trim().Length;
            //检查是否有小数点.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLength - iDownPointNum - 1
                && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // Periods and commas are checked separately with the same rule, so either can serve as
            // the separator being tested.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLength - iDownPointNum - 1
                && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The limit is looked up by account-kind name, with the name quoted through
            // ToDbString. The text that comes back is trimmed and parsed, so a non-numeric result
            // throws here.
            double dLimitAmount  = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                                   "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Amounts equal to the limit pass; for example, with a limit of 255, 255 passes and
            // 300 shows Message19 followed by "255".
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }

            return true;
        }

        //Get CardEntity. 
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds a fresh kind-1 card for the sale. Write parameters come from the detail
            // entity, and system and date parameters come from the database for the chosen price
            // and account kind.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            // The new flag, charge amount and saving number are copied unchanged from the detail
            // entity supplied by the caller.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag
                = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount
                = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo
                = clsDetailEntity.SavingNo;
            // The price order is read by price name. int.Parse throws if the returned text is not
            // an integer.
            clsCardEntity.m_clsSystemPara.m_iOrder = int.Parse(
                m_clsDbOperate.GetFieldValue("Price", "P_Order", "P_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboPriceKind.Text.Trim()), "-1"));

            // The limit, over-flat and weak-prompt values each take a separate lookup by
            // account-kind name; the stored amount is not set on this path.
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            // The price id comes from the price name and selects the row whose three dates are
            // copied onto the card.
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "*",
                   "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                // If no price row matches, the date parameters stay as the new CardEntity left
                // them.
                if (dr.Read())
                {
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(dr["P_OpenDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(dr["P_BeginDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(dr["P_EndDate"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        //Get a MeterNo .This MeterNo is max MeterNo
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Next(25) returns 0 to 24, so the value passed to GetMaxValue is a multiple of 2000
            // from 0 to 48000; a draw of 3 gives 6000.
            Random ran = new Random();
            int iRand = ran.Next(25) * 2000;

            // The meter number returned is one more than the value GetMaxValue reports for
            // AC_MeterNo.
            return (int)(m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iRand)) + 1;
        }

        //process card lave
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the typed amount as the card leave; it relies on CheckText having accepted
            // the text, since Double.Parse throws otherwise.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        #endregion

        #region ---------------CardDef---------------

        //setting the visible or unvisible of control
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base setup runs first; this override then shows the price-kind row and refills
            // both combos.
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;

            // The info list moves down 25 pixels to make room for the now-visible price-kind
            // controls.
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, 
                frmCardDef.lstvCardInfo.Location.Y + 25); 

            // The order of these five entries fixes the indexes used elsewhere: 0 new, 1 set, 2
            // clear, 3 value, 4 time. Both CheckText and the switch in GetCardEntity rely on this
            // order.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                // The first entry, the new card, is selected by default.
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            //load price kind.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // Only price kinds belonging to the account kind shown on the form are listed, in P_Id
            // order, so the combo may end up empty.
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "P_Name",
                                                              "P_AccKindId", "=", iAccKindId.ToString(),
                                                              "order by P_Id"))
            {
                while (dr.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dr["P_Name"].ToString().Trim());
                }
            }
        }

        //Check the input of CardDef window. if the input data is validate
        //return true,else return false;
        public override bool CheckText(frmCardDef frmCardDef)
        {
            //if cardkind == write price
            if (frmCardDef.cboCardKind.SelectedIndex == 1
                && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                // Index 1 is the set card from the fixed list above, and it writes price dates, so
                // it cannot proceed without a price kind selected.
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Every other card kind passes without further checks.
            return true;
        }

        //Get CardEntity by view
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Builds a card from the dialog. Amount limits come from the account kind, the clock
            // from the pickers, dates from the selected price, and the kind from the combo index.
            CardEntity clsCardEntity = new CardEntity();

            //get the limit amount stored max amount and prompt amount
            int iAkId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // The account-kind values are looked up by id here, unlike the sell path, which looks
            // them up by name; the stored amount is included.
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue
                        ("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAkId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue
                        ("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAkId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue
                        ("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAkId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue
                        ("AccountKind", "AK_OverFlat", "AK_Id", "=", iAkId.ToString(), "-1").Trim());

            //Get date
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            //get open、used、value date
            int iPriceId = -1;
            // With no price text the id stays -1, and the lookup below then finds a row only if
            // one has id -1; otherwise the dates keep their defaults.
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "*",
                                             "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dr.Read())
                {
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(dr["P_BeginDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(dr["P_OpenDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(dr["P_EndDate"].ToString().Trim());
                }
            }

            // The index follows the combo order set in SetViewForm; any other index, including -1
            // when nothing is selected, gives UNKNOW_CARD.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0: //new card
                    clsCardEntity.m_iCardKind = CardEntity.CardKindType.NEW_CARD;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = CardEntity.CardKindType.SET_CARD;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = CardEntity.CardKindType.CLEAR_CARD;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = CardEntity.CardKindType.value_CARD;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = CardEntity.CardKindType.TIME_CARD;
                    break;
                default:
                    clsCardEntity.m_iCardKind = CardEntity.CardKindType.UNKNOW_CARD;
                    break;
            }

            return clsCardEntity;
        }

        // Fill control with data and show CardEntity
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Items are cleared but the columns stay, and each case adds a first row pairing the
            // CardKind caption with the kind's name.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case CardEntity.CardKindType.NEW_CARD:
                    ListViewItem lviNewCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviNewCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                // USER_CARD is not offered in the dialog's combo but still gets its own label when
                // such a card is shown.
                case CardEntity.CardKindType.USER_CARD:
                    ListViewItem lviUserCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviUserCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case CardEntity.CardKindType.SET_CARD:
                    ListViewItem lviSetCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviSetCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    // A set card also lists its four amounts as whole numbers with the Units8
                    // suffix, followed by its begin, end and open dates as yyyy-MM-dd.
                    ListViewItem lktOverflat = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    lktOverflat.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") 
                                            + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                    ListViewItem lktWeakPrompt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lktWeakPrompt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") 
                                               + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                    ListViewItem lktLimitAmount = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    lktLimitAmount.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") 
                                               + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                    ListViewItem lktStoredAmount = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    lktStoredAmount.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") 
                                               + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                    ListViewItem lktAC_BeginDate = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BeginDate").Trim());
                    lktAC_BeginDate.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtBeginDate.ToString("yyyy-MM-dd"));

                    ListViewItem lktAC_EndDate = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim());
                    lktAC_EndDate.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtEndDate.ToString("yyyy-MM-dd"));

                    ListViewItem lktAC_OpenDate = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim());
                    lktAC_OpenDate.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtOpenDate.ToString("yyyy-MM-dd"));
                    break;
                case CardEntity.CardKindType.CLEAR_CARD:
                    ListViewItem lviClearCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviClearCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;
                case CardEntity.CardKindType.value_CARD:
                    ListViewItem lviValueCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviValueCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;
                case CardEntity.CardKindType.TIME_CARD:
                    ListViewItem lviTimeCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTimeCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    // A time card lists each clock part on its own row, captioned by Units21 to
                    // Units26, with plain integers, e.g. 9 rather than 09.
                    ListViewItem lktYear = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    lktYear.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                    ListViewItem lktMonth = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    lktMonth.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                    ListViewItem lktDay = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    lktDay.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    ListViewItem lktHour = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    lktHour.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                    ListViewItem lktMinite = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    lktMinite.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    
                    ListViewItem lktSecond = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    lktSecond.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                default:
                    // Any kind not handled above, including UNKNOW_CARD, is shown with the
                    // UnknowCard label.
                    ListViewItem lviOtherCard = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviOtherCard.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        public override string GetUnits()
        {
            // Units8 is the same unit suffix used for account amounts throughout this class.
            return m_clsIniFile.ReadFile("Units", "Units8").Trim();
        }

        public override string FormatAmount(double dValue)
        {
            // Amounts are shown as whole numbers, e.g. 12.7 becomes "13".
            return dValue.ToString("F0");
        }

        #endregion

        #region ---------------Account---------------

        //Get account. The accountEntity depend CardEntity
        public override AccountEntity GetAccountEntity(Bus.Entity.CardEntity clsCardEntity, int iAccKindId)
        {   
            // Builds the account for the card's meter. Ids come from the database, and balances
            // come from the database row or, for a returned card, from the values the meter wrote
            // back.
            AccountEntity clsAccountEntiry = new AccountEntity();

            //get userid
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", 
                                     clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // Only enabled accounts are searched by meter number; if none matches, the user id
                // is -1 and the joined lookups below run with that value.
                if (dr.Read())
                {
                    clsAccountEntiry.UserId = int.Parse(dr["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntiry.UserId = -1;
                }
            }

            //init account entity
            string[] strFields = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            // These arrays are the same join as in the sell view, but here strFields holds the
            // condition columns and strFields1 holds the values, the reverse of the names used
            // there.
            string[] strTables = new string[] { "UserInfo", "Account", "Price" };
            string[] strFields1 = new string[] {"AC_UserId", "P_Id", iAccKindId.ToString(),
                                                clsAccountEntiry.UserId.ToString(), "1"};
            string[] strConnect1 = new string[] { "and", "and", "and", "and", "" };
            string[] strOper1 = new string[] { "=", "=", "=", "=", "=" };

            // The account id and price id each take a separate query over the same conditions.
            // int.Parse throws if either returns non-integer text.
            clsAccountEntiry.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTables, "AC_Id", strFields, strOper1, 
                                  strFields1, strConnect1, "-1"));
            clsAccountEntiry.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTables, "P_Id", strFields, strOper1,
                                        strFields1, strConnect1, "-1"));
            // The meter number is copied from the card, so it is kept even when no account
            // matched.
            clsAccountEntiry.MeterNo = clsCardEntity.m_iMeterNo;
            // The stored account row supplies the defaults. The (int) casts need 32-bit integer
            // columns, and MeterSn and StartCode are set only from this row.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=",
                                     clsAccountEntiry.Id.ToString(), "order by AC_Id"))
            {
                if (dr.Read())
                {
                    clsAccountEntiry.Electric = (int)dr["AC_Electric"];
                    clsAccountEntiry.MotStatus = (int)dr["AC_MotStatus"];
                    clsAccountEntiry.LeaveAmount = double.Parse(dr["AC_LeaveAmount"].ToString());
                    clsAccountEntiry.TotalAmount = double.Parse(dr["AC_TotalAmount"].ToString());
                    clsAccountEntiry.ChargeAmount = double.Parse(dr["AC_ChargeAmount"].ToString());
                    clsAccountEntiry.OverflatAmount = double.Parse(dr["AC_OverflatAmount"].ToString());
                    clsAccountEntiry.Enabled = (int)dr["AC_Enabled"];
                    clsAccountEntiry.MeterSn = dr["AC_MeterSn"].ToString().Trim();
                    clsAccountEntiry.StartCode = double.Parse(dr["AC_StartCode"].ToString());
                }
            }
            // The card's return flag decides below whether the card's read-back values replace the
            // database balances.
            clsAccountEntiry.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;//1=re card,0=new card
            // The dates always come from the card, not from the account row.
            clsAccountEntiry.OpenDate = clsCardEntity.m_clsDatePara.m_dtOpenDate;
            clsAccountEntiry.BeginDate = clsCardEntity.m_clsDatePara.m_dtBeginDate;
            clsAccountEntiry.EndDate = clsCardEntity.m_clsDatePara.m_dtEndDate;

            // For a returned card, the read parameters overwrite the database values and the card
            // leave becomes 0. For example, a meter reporting 40 left gives LeaveAmount 40 and
            // CardLeave 0. Any other flag keeps the database values and records the written charge
            // as the card leave.
            if (clsAccountEntiry.BrushFlag == 1) //card lave information.
            {
                clsAccountEntiry.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntiry.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntiry.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                clsAccountEntiry.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntiry.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                clsAccountEntiry.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                clsAccountEntiry.CardLeave = 0;
            }
            else
            {
                //charge amount
                clsAccountEntiry.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }

            return clsAccountEntiry;
        }

        public override double GetMoney(double dSquare, double dAmount, double dPrice)
        {
            // Multiplies the three inputs with no rounding, e.g. 2 × 10 × 1.5 = 30.
            return (dSquare * dAmount * dPrice);
        }

        #endregion
    }
}
