/*
 * Adapts the shared price, account-kind, sale and card forms to one meter model by overriding
 * Meter_Base hooks, most of which receive the form they work on. Every override reads display text
 * and units through the inherited m_clsIniFile and queries tables such as AccountKind, Price,
 * Account and UserInfo through the inherited m_clsDbOperate. The form-setup overrides hide, move
 * and refill controls, the CheckText overrides enforce numeric ranges, and FormatEntity rounds
 * values to matching precision. On the sale and card forms, GetCardEntity assembles a CardEntity
 * from database rows and form input, FillView lists a CardEntity's fields by card kind, and
 * GetAccountEntity merges values carried by a card into an AccountEntity.
 */
using System;
using App.View;
using Brametia.DBServer;
using Bus.Entity;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Brametia.Files;

namespace Bus.Meter
{
    /// <summary>
    /// 预付费自动转换器，一级表
    /// </summary>
    public sealed class Meter_YJ1810 : Meter_Base
    {
        #region frmPriceDef
        /// <summary>
        /// Lays out the price form for one price. It hides the second price group, the date group
        /// and the electric-level group, and gives four unit labels the Units12 text. It moves the
        /// first price group up to y=100 and both buttons to y=400, so the hidden groups leave no
        /// gap.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // One chained assignment gives the price label, both other-charge labels and the base
            // unit label the same trimmed text.
            frmPriceDef.lblPriceUnits1.Text = frmPriceDef.lblOtherUnits1.Text = frmPriceDef.lblOtherUnits2.Text = frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // With the combo hidden, the user cannot change it, so the first entry is fixed here.
            // Setting index 0 needs the combo to hold at least one item.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Accepts only a first price of at most 99.99. For example, 99.99 passes, while 100 shows
        /// Message5 and returns false. txtPrice1 must hold text that double.Parse accepts in the
        /// current culture, otherwise a FormatException escapes.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                // The limit is appended to the ini message text, so the dialog shows the message
                // followed by 99.99.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to two decimals by formatting with F2 and parsing back. For
            // example, 0.5678 becomes "0.57" and then 0.57. Both steps use the current culture, so
            // the round trip stays consistent.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// Matches the given box by control Name. It returns false when the box is the base box or
        /// one of the two other-charge boxes and CheckBit(..., 2) holds; any other box, txtPrice1
        /// included, returns true. The 2 equals the two decimals FormatEntity keeps for these
        /// fields.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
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
        #endregion

        #region frmAccountDef
        /// <summary>
        /// Runs the base setup first, so the settings below take precedence over it. System code,
        /// system password, strong prompt and electric level are disabled and masked with '-'.
        /// Limit, stored amount, weak prompt and over-flat stay editable, with Units2 labels. The
        /// maximum amount and meter number controls are hidden.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // The block combo is refilled with exactly two names from the Block section, so
            // SelectedIndex + 1 can only be 1 or 2 once something is selected.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            // CheckRecord tests for an existing AccountKind row with this AK_Id. The defaults
            // below are only filled in for a kind not yet stored, so an existing kind keeps its
            // own limit and name.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // 9999 is also the highest limit CheckText accepts, so an untouched default passes
                // validation.
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            // The block combo is disabled without a selection being set here. CheckText reads its
            // SelectedIndex plus one as the block number.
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
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Reports one sub-meter regardless of any form state.
        /// </summary>
        public override int GetSubMeterNo()
        {
            return 1;
        }

        /// <summary>
        /// Validation runs in order and stops at the first failure, showing the matching ini
        /// message and returning false. For a kind not yet stored, it first rejects a block already
        /// in use: another AccountKind whose AK_MeterId is in (37,38) and whose AK_Block equals the
        /// selected index plus one. For example, the second block entry gives "2". Then the limit
        /// must be at most 9999, the stored amount at most 999.9, and the weak prompt and over-flat
        /// at most 99 each.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The parallel arrays give the table names, then a field, operator, value and
            // connector for each condition. AK_MeterId " in " "(37,38)" is joined by "and" to
            // AK_Block "=" block, and the final connector is empty.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())
                && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" },
                new string[] { " in ", "=" }, new string[] { "(37,38)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // All four boxes must hold parseable numbers; double.Parse throws a FormatException
            // for empty or non-numeric text.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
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
            return true;
        }

        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds to the precision the checks above allow. Limit, weak prompt and over-flat
            // become whole numbers (F0), and the stored amount keeps one decimal (F1). For
            // example, a stored amount of 12.34 becomes 12.3, and a limit of 250.6 becomes 251.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// Returns false when CheckBit holds for one of the four editable amount boxes; other boxes
        /// return true. The second argument is 0 for the whole-number fields and 1 for the stored
        /// amount, the same decimal counts FormatEntity uses.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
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
            return true;
        }
        #endregion

        #region frmSellDef
        /// <summary>
        /// Builds the account list for one user and the selected account kind, after the base
        /// setup. ListView.Clear drops both columns and items, so the eleven columns are re-added
        /// on each call. Their headers come from the Account section of the ini file, and the three
        /// amount columns get the Units3 suffix.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // txtUserId must hold an integer and cboAccountKind a name that NameToId resolves,
            // since both feed the query below.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Column widths are fixed in pixels: 80 for the flag columns, 100 for the meter
            // number, and 130 to 150 for amounts and the date.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticCount").Trim(), 80);
            // Joins UserInfo, Account and Price by pairing U_Id with AC_UserId and AC_PriceId with
            // P_Id. It then filters on P_AccKindId equal to the kind id, U_Id equal to this user,
            // and AC_Enabled = 1.
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                // Only the first row is read, so the list shows at most one account. With no
                // matching row, the list keeps only its headers.
                if (ObjDataReader.Read())
                {
                    // Subitems must be added in the same order as the column headers above. Tag
                    // keeps the raw brush-flag number beside its display name.
                    ListViewItem Item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName(((int)ObjDataReader["AC_BrushFlag"])).Trim());
                    Item.Tag = (int)ObjDataReader["AC_BrushFlag"];
                    // Numeric columns are parsed from the reader's text and reformatted, so a
                    // value that does not parse throws here. Card leave shows one decimal, and the
                    // two amount columns show two.
                    Item.SubItems.Add(double.Parse(ObjDataReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // D8 zero-pads the meter number to eight digits; for example, 1234 shows as
                    // 00001234.
                    Item.SubItems.Add(int.Parse(ObjDataReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    Item.SubItems.Add(double.Parse(ObjDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
                    Item.SubItems.Add(double.Parse(ObjDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    // The brush date shows only its day part, in yyyy-MM-dd form.
                    Item.SubItems.Add(DateTime.Parse(ObjDataReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    Item.SubItems.Add(AccountEntityCtr.UserFlagToName(((int)ObjDataReader["AC_UserFlag"])).Trim());
                    Item.SubItems.Add(AccountEntityCtr.OverFlatToName(((int)ObjDataReader["AC_OverFlat"])).Trim());
                    Item.SubItems.Add(AccountEntityCtr.ElectricToName(((int)ObjDataReader["AC_Electric"])).Trim());
                    Item.SubItems.Add(AccountEntityCtr.MagneticStatusToName(((int)ObjDataReader["AC_MagneticStatus"])).Trim());
                    Item.SubItems.Add(ObjDataReader["AC_MagneticCount"].ToString());
                }
            }
            //显示上次余额 当前余额
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            // Amount is typed into txtAmount rather than picked from cboAmount; CheckText and
            // CardLeave on this form both read this text box.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// Decides by card kind whether a card fits this user's sale. Kind 0, which FillView labels
        /// NewCard, is accepted only when the user has no enabled account whose kind has AK_MeterId
        /// in (37,38). Kind 1, labelled UserCard, is accepted only when the card's meter number
        /// equals that account's AC_MeterNo. Every other kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string sField = "AC_MeterNo";
            if (0 == clsCardEntity.m_iCardKind)
            {
                if (m_clsDbOperate.CheckRecord(
                   new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                   new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                   new string[] { "=", "=", "=", " in ", "=", "=" },
                   new string[] { "AC_UserId", "P_Id", "AK_Id", "(37,38)", iUserId.ToString(), "1" },
                   new string[] { "and", "and", "and", "and", "and", "" }))
                {
                    return false;
                }
                return true;
            }
            else if (1 == clsCardEntity.m_iCardKind)
            {
                // The stored AC_MeterNo is fetched with the same join and filters as the kind 0
                // check. It is parsed as an int before being compared with the card's meter
                // number.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(
                    new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                   sField,
                   new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                   new string[] { "=", "=", "=", " in ", "=", "=" },
                   new string[] { "AC_UserId", "P_Id", "AK_Id", "(37,38)", iUserId.ToString(), "1" },
                   new string[] { "and", "and", "and", "and", "and", "" },
                   "-1")))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// iBalance is the number of decimal places allowed in the typed amount. A separator found
        /// before position length-2 means more than one digit follows it. For example, "12.34" has
        /// '.' at index 2, and 2 &lt; 5-1-1 = 3, so it is rejected; "12.3" gives 2 &lt; 2, which is
        /// false, so it passes. Both ',' and '.' are tested, and text with neither separator passes
        /// this part.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iBalance = 1;
            int iAmount = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iAmount - iBalance - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iBalance.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            else if (frmSellDef.txtAmount.Text.IndexOf('.') < iAmount - iBalance - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iBalance.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The kind's AK_LimitAmount is looked up by name, quoted with ToDbString. The typed
            // amount must not exceed it: with a limit of 9999, 9999 passes, while 10000 shows
            // Message19 with the limit appended.
            double dLimit = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")).Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimit)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimit.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a user card (kind 1) for a sale. Block, limit, weak prompt and over-flat come
        /// from the AccountKind row named in cboAccountKind, one lookup per field. Only P_Price1 is
        /// taken from the selected Price row.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            // Each AccountKind field is a separate GetFieldValue call keyed by the quoted kind
            // name and parsed from trimmed text; a non-numeric value throws a FormatException.
            clsCardEntity.m_iOperateBlock = int.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
              "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
              "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
              "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
              "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")).Trim());
            // The write parameters come from the DetailEntity of this sale: the new-card flag, the
            // amount charged and the saving number.
            clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                // If the price name matches no Price row, m_dPrice1 keeps whatever value a new
                // CardEntity starts with.
                if (ObjDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(ObjDataReader["P_Price1"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Returns the typed amount as a double. CheckText on the same form limits it to one
        /// decimal and to the kind's limit.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Reuses the AC_MeterNo of the user's existing enabled account whose kind has AK_MeterId
        /// in (37,38), so that account keeps its number.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            //检查此用户下，此表类型号是否存在此客户，如果客户不存在，使用新表号。
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord(
                new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", " in ", "=", "=" },
                new string[] { "AC_UserId", "P_Id", "AK_Id", "(37,38)", iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                if (ObjDataReader.Read())
                {
                    // The column is cast straight to int, so AC_MeterNo must come back as a 32-bit
                    // integer.
                    return (int)ObjDataReader["AC_MeterNo"];
                }
            }
            // Otherwise a new number is generated. Random.Next(25) gives 0 to 24, so the base is a
            // multiple of 2000 from 0 to 48000; for example, 3 gives 6000. That base is passed as
            // GetMaxValue's third argument for Account.AC_MeterNo, and one is added to the result.
            System.Random rdm = new System.Random();
            int iMeterNo = rdm.Next(25) * 2000;
            return ((int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iMeterNo) + 1);
        }

        /// <summary>
        /// Maps a card back to an account. The enabled Account row with the card's meter number
        /// supplies the user id, or -1 when there is none. AC_Id and P_Id are then fetched for that
        /// user under kind iAccKindId. Stored columns load first, and the card's return flag then
        /// decides whether the card's read values overwrite them.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
            // Here the trailing argument adds the AC_Enabled = 1 filter rather than an order
            // clause.
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (ObjDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(ObjDataReader["AC_UserId"].ToString());
                }
                else//不属于任何客户，此表为新表
                {
                    clsAccountEntity.UserId = -1;
                }
            }
            // The user id found above, which may be -1, goes into the join, and the result is
            // parsed as an int.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }, "-1"));
            // Uses the same join and filters as the AC_Id lookup, so both ids come from the same
            // matching account.
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // Reads every stored column of the account by AC_Id. If no row is read, these fields
            // keep the initial values of the new AccountEntity.
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (ObjDataReader.Read())
                {
                    clsAccountEntity.UserFlag = (int)ObjDataReader["AC_UserFlag"];
                    clsAccountEntity.OverFlat = (int)ObjDataReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)ObjDataReader["AC_Electric"];
                    clsAccountEntity.MagneticStatus = (int)ObjDataReader["AC_MagneticStatus"];
                    clsAccountEntity.MagneticCount = (int)ObjDataReader["AC_MagneticCount"];
                    clsAccountEntity.LeaveAmount = double.Parse(ObjDataReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(ObjDataReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.BrushDate = DateTime.Parse(ObjDataReader["AC_BrushDate"].ToString());
                    clsAccountEntity.Enabled = (int)ObjDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = ObjDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(ObjDataReader["AC_StartCode"].ToString());
                }
            }
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
            // Only when the card's return flag is 1 are the card's read parameters copied over the
            // stored flags, total amount, brush date and remaining amount. In that case CardLeave
            // is set to 0.
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.UserFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.MagneticCount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticCount;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate;
                // A non-zero over-flat flag negates the remaining amount read from the card; for
                // example, 5.00 with OverFlat 1 becomes -5.00. FillView applies the same sign
                // rule.
                if (clsAccountEntity.OverFlat == 0)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                }
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // Without a return flag of 1, the stored row is kept and CardLeave records the
                // amount written to the card.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
            }
            return clsAccountEntity;
        }
        #endregion

        #region frmCardDef
        /// <summary>
        /// After the base setup, shows the price kind controls and moves the card info list 25
        /// pixels down to make room for them. The card kind combo is refilled with eight entries in
        /// a fixed order. GetCardEntity maps each index to a card code, and CheckText treats index
        /// 1 as the set card, so the order here must stay in step with both.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            frmCardDef.cboCardKind.Items.Clear();
            //填空卡类型
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // The eight entries just added make the count above zero, so the first kind is
            // selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            // Reads only P_Name for the form's account kind and adds each row in P_Id order, so
            // the combo lists prices in P_Id order.
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (ObjDataReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(ObjDataReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Index 1 is the SetCard entry. That card carries a price, which FillView shows for code
        /// 2, so a price kind must be chosen before it is built; every other kind passes.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (1 == frmCardDef.cboCardKind.SelectedIndex && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only refreshes m_iOperateBlock from the AK_Block of the form's account kind. Every other
        /// field of the passed card is left as it was.
        /// </summary>
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
            "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
        }

        /// <summary>
        /// Builds a card from the form's account kind and controls. Block, system password, limit,
        /// stored amount, weak prompt and over-flat are read one field at a time from the
        /// AccountKind row by id.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
                "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw",
                "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount",
                "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
                "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(((string)m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
                "AK_Id", "=", iAccKindId.ToString(), "-1")).Trim());
            // Date and time come from two separate pickers: year, month and day from dtpDate, and
            // hour, minute and second from dtpTime.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the combo index to the card code FillView switches on. Index 0 gives 0, 1 gives
            // 2, 2 gives 3, 3 gives 4, 4 gives 6, 5 gives 7, 6 gives 11 and 7 gives 12; no
            // selection (index -1) gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = 0; break;
                case 1:
                    clsCardEntity.m_iCardKind = 2; break;
                case 2:
                    clsCardEntity.m_iCardKind = 3; break;
                case 3:
                    clsCardEntity.m_iCardKind = 4; break;
                case 4:
                    clsCardEntity.m_iCardKind = 6; break;
                case 5:
                    clsCardEntity.m_iCardKind = 7; break;
                case 6:
                    clsCardEntity.m_iCardKind = 11; break;
                case 7:
                    clsCardEntity.m_iCardKind = 12; break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            // With no price kind chosen, the id stays -1 and is still used in the query. If no row
            // is read, m_dPrice1 keeps the new CardEntity's value.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader ObjDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (ObjDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(ObjDataReader["P_Price1"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Lists a card's contents as name/value rows after clearing the list. Every case starts
        /// with a CardKind row naming the card. Set, time, change and query cards add detail rows,
        /// and any code without a case, such as 5 or -1, shows UnknowCard.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                // Codes 0, 1, 3, 4 and 6 show only the kind row, labelled with the NewCard,
                // UserCard, ClearCard, CheckCard and ValueCard text respectively.
                case 0://空卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case 1://使用卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                // The set card shows its parameters with the precision the account-kind form
                // keeps. Stored amount has one decimal; weak prompt, over-flat and limit are whole
                // numbers in Units2; the price has two decimals in Units12.
                case 2://设置卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units12").Trim());
                        break;
                    }
                case 3://清零卡(重置帐户)
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                        break;
                    }
                case 4://校验卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                        break;
                    }
                case 6://数据转移卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                        break;
                    }
                // Each time part gets its own row, labelled from Units21 for the year down to
                // Units26 for the second.
                case 7://校时卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        Item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                // A zero change flag shows only the flag row, named through BrushFlagToName as in
                // the sale list. Any other value adds the meter number, system parameters, price,
                // saving number, remaining amount and the four status flags read from the card.
                case 11://换表卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                        Item.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));
                        if (clsCardEntity.m_clsOtherPara.m_iChangeFlag != 0)
                        {
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                            Item.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Price1").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units12").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                            // Same sign rule as GetAccountEntity: a non-zero over-flat flag shows
                            // the remaining amount negated, so 5 shows as -5.00.
                            if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                            {
                                Item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            }
                            else
                            {
                                Item.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            }
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                            Item.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
                            Item.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
                            Item.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                            Item.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                        }
                        break;
                    }
                // Shows the same rows as the change card, gated on the query flag instead of the
                // change flag.
                case 12://查表卡
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
                        Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                        Item.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                        if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                        {
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                            Item.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Price1").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units12").Trim());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                            Item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                            // Negates the remaining amount when the over-flat flag is set, as for
                            // the change card.
                            if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                            {
                                Item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            }
                            else
                            {
                                Item.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                            }
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                            Item.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
                            Item.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
                            Item.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
                            Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                            Item.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                        }
                        break;
                    }
                default:
                    {
                        ListViewItem Item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        Item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }

        /// <summary>
        /// The amount unit for this meter comes from the Units2 ini entry, the same text used for
        /// the account-kind and sale amount labels.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Amounts are shown with one decimal; for example, 12.34 becomes "12.3". This matches the
        /// one-decimal limit CheckText sets on typed amounts in the sale form.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F1");
        }
        #endregion
    }
}
