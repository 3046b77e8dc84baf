/*
 * Adapts the shared meter screens to one meter family. It lays out and checks the price,
 * account-kind, selling and function-card forms, and converts between form fields, database rows
 * and CardEntity objects. Every method overrides a Meter_Base hook and uses the inherited
 * m_clsIniFile for captions, units and messages and m_clsDbOperate for queries. Account kinds of
 * this family are found by AK_MeterId in (54,55,56,57), and each is tied to card block 1, 2 or 3;
 * that block decides which of m_clsMeterPara1, 2 or 3 carries a purchase and is read back from a
 * returned card. Prices keep two decimals (F2), while the amounts in the other sections are whole
 * numbers (F0).
 */
using System;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Public;
using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed override set for this meter family. It adds no fields and keeps no state between
    /// calls: every value comes from the form, the INI captions or the database at call time.
    /// </summary>
    public sealed class Meter_4442W : Meter_Base
    {
        #region 电价卡

        /// <summary>
        /// Reduces the price form to a single flat price: the second price group, date group and
        /// level group are hidden, and the first price group and the buttons are moved to fixed Y
        /// positions (100 and 400) so the shortened form has no gaps.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels read the same INI key, Units12, so changing that one entry
            // relabels every price field at once.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text  = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The length combo is hidden, but it still gets index 0 so code that reads
            // SelectedIndex finds a valid entry instead of -1.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only Price1 gets an upper limit (999.99), because it is the only price group left
        /// visible. double.Parse throws FormatException on empty or non-numeric text, so the field
        /// must already hold a number when this runs.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // The INI message text is followed by the limit itself, so the user sees the text
                // with 999.99 after it.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds each price field to two decimals by formatting with F2 and parsing back, for
        /// example 3.14159 becomes "3.14" and then 3.14. Formatting and parsing both use the
        /// current culture, so the round trip stays consistent. Only Base1, Other1, Other2 and
        /// Price1 are touched; the hidden second price group is left as it is.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1  = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// Called for each key press in a price text box. It returns false (reject) when the box is
        /// Base1, Other1 or Other2 and CheckBit with 2 reports a hit; the 2 matches the two
        /// decimals FormatEntity keeps. Controls are matched by Name, not by reference, and any
        /// other box, including txtPrice1, is always accepted here.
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

        #region 开户卡

        /// <summary>
        /// Runs after the base layout so this family's settings override it. It fills the block
        /// list, sets or locks the system code, and enables or hides the amount fields.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            // The meter-number combo is emptied here and hidden at the end of this method, so no
            // stale entries from the base layout stay in it.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // The three block captions are added in order, so SelectedIndex 0, 1 and 2 stand for
            // blocks 1, 2 and 3; CheckText and the AK_Block value rely on that index + 1 mapping.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());

            // Reads the account kinds of this family ordered by AK_Id. If one exists, its system
            // code is copied in and the box is locked, so every kind of the family shares the
            // first kind's code. Only the first row is read.
            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(54,55,56,57)", "order by AK_Id"))
            {
                if (dbDataReader.Read())
                {
                    frmAccountDef.txtSysCode.Text = dbDataReader["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    // With no kind of this family yet, a default code is filled in and left
                    // editable, so the first kind sets the code for the rest.
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            // An existing AK_Id means the kind is being edited. Its block is then locked, because
            // the block fixes which card area the kind's purchases use.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                // New kind: the block can be chosen, the limit defaults to 999999 (the highest
                // value CheckText accepts) and the name is taken from the meter-kind combo.
                frmAccountDef.cboBlock.Enabled = true;

                frmAccountDef.txtLimitAmount.Text = "999999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // The system password and two other fields are disabled and masked with '-', so they
            // show no readable value on this family's form.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.lblLimitAmountUnits.Text  = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled    = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled   = true;
            frmAccountDef.lblWeakPromptUnits.Text   = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled     = true;
            frmAccountDef.lblOverFlatUnits.Text     = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.PasswordChar  = '-';
            frmAccountDef.txtOverFlat.Enabled       = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.Enabled   = true;
            // The level field has no unit here; it is masked and disabled like the over-flat
            // field.
            frmAccountDef.lblEleLevelUnits.Text     = "";
            frmAccountDef.txtEleLevel.PasswordChar  = '-';
            frmAccountDef.txtEleLevel.Enabled       = false;
            
            // Maximum amount and meter number do not apply to this family, so their labels and
            // boxes are hidden instead of just disabled.
            frmAccountDef.lblMaxAmount.Visible      = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible      = false;
            frmAccountDef.cboMeterNum.Visible       = false;
            frmAccountDef.lblMeterNum.Visible       = false;
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, shows its message and returns
        /// false. Most steps sit in their own brace block so each one can reuse local names.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            {
                // The parallel arrays build the condition "AK_MeterId in (54,55,56,57) and
                // AK_Block = n". Field i is compared with operator i to value i and joined to the
                // next term by conjunction i; the last conjunction is empty because nothing
                // follows.
                string[] fldField0 = { "AccountKind" };
                string[] fldField1 = { "AK_MeterId", "AK_Block" };
                string[] fldField2 = { "(54,55,56,57)",
                                       (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
                string[] fldField3 = { "and", ""};
                string[] fldField4 = { " in ", "="};

                // The duplicate-block check only applies to a new kind (its AK_Id not yet stored).
                // If another kind of this family already uses the chosen block, saving is refused,
                // so each block belongs to at most one kind. An edited kind skips this check; its
                // block is locked anyway.
                if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) &&
                    m_clsDbOperate.CheckRecord(fldField0, fldField1, fldField4, fldField2, fldField3))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                // Limit and stored amount allow up to 999999, the warning levels up to 9999. Each
                // uses double.Parse, so an empty or non-numeric box throws instead of showing a
                // message.
                if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                // The empty check must come before the two int.Parse calls below, which would
                // throw on empty text.
                if (frmAccountDef.txtSysCode.Text.Length <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                // The system code is limited to at most four digits, which matches the D4 format
                // FillView uses to show it.
                if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            {
                // This one code value is refused explicitly even though it lies in range.
                if (int.Parse(frmAccountDef.txtSysCode.Text) == 6902)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") + "6902", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rounds the four amount fields to whole numbers with F0 and parses them back, for example
        /// 1234.6 becomes "1235" and then 1235. This matches the integer-only input CheckInputKey
        /// allows.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount  = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt   = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
        }

        /// <summary>
        /// Key-press filter for the account-kind form. The four amount boxes use CheckBit with 0,
        /// matching the whole-number rounding in FormatEntity, and a hit returns false to reject
        /// the key. Other boxes, including the system code, are accepted here.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {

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
            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 售电卡

        /// <summary>
        /// Builds the account list for the current user and account kind after the base layout.
        /// ListView.Clear removes both items and columns, so the eight columns are added again on
        /// every call in a fixed order that the SubItems further down must follow.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
	        base.SetFormView(frmSellDef);

	        frmSellDef.lstvAccount.Clear();
            // The user id box must hold an integer, or int.Parse throws before any query runs.
            int iUserId    = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            // Amount column headers get the Units2 unit appended, the same unit GetUnits returns.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            {
                string[] fldField = { "*" };
                // Joins UserInfo, Account and Price: U_Id = AC_UserId, AC_PriceId = P_Id,
                // P_AccKindId = the selected kind, U_Id = the user and AC_Enabled = 1. The value
                // entries "AC_UserId" and "P_Id" are column names, so the first two terms are join
                // conditions.
                string[] tabTable = { "UserInfo", "Account", "Price" };
                string[] fldField0 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
                string[] fldField1 = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
                string[] fldField2 = { "and", "and", "and", "and", "" };
                string[] fldField3 = { "=", "=", "=", "=", "="};
                string olath = "order by U_Id";
                using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord(tabTable, fldField, fldField0, fldField3, fldField1, fldField2, olath))
                {
                    // Only the first matching row is shown. With no enabled account for this kind
                    // the list keeps its headers and stays empty.
                    if (dbDataReader.Read())
                    {
                        System.Windows.Forms.ListViewItem listViewItem;
                        listViewItem        = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbDataReader["AC_BrushFlag"]).Trim());
                        // The raw brush flag is kept in Tag while the first column shows its name,
                        // so code reading the item can use the number without parsing the caption.
                        listViewItem.Tag    = (int)dbDataReader["AC_BrushFlag"];
                        // Each amount is read as text, parsed and shown with F0. The meter number
                        // is shown with six digits, for example 42 becomes "000042". The (int)
                        // casts on the flag and status columns need those columns to come back as
                        // 32-bit integers, or the cast throws.
                        listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                        listViewItem.SubItems.Add(int.Parse(dbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                        listViewItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)dbDataReader["AC_MotStatus"]).Trim());
                        listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                        listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                        listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                        listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                    }
                }
            }

            // Selling for this family is entered as an amount in the free text box, so both
            // balance rows are shown, amount and money are enabled, and the preset amount combo is
            // hidden.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible    = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible    = true;
            frmSellDef.txtAmount.Visible     = true;
            frmSellDef.txtAmount.Enabled     = true;
            frmSellDef.txtMoney.Enabled      = true;
            frmSellDef.cboAmount.Visible     = false;

            frmSellDef.lblAmountUnits.Text   = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// Decides whether the card in the reader fits the user on the form. The condition is the
        /// same join as in SetFormView, plus AccountKind with AK_MeterId in this family's list,
        /// limited to the user's enabled accounts.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId    = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string fldField1 = "AC_MeterNo";

            string[] tabTable = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] fldField0 = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] fldField2 = { "AC_UserId",
                                   "P_Id",
                                   "AK_Id",
                                   "(54,55,56,57)",
                                   iUserId.ToString(),
                                   "1" };
            string[] fldField3 = { "=", "=", "=", " in ", "=", "="};
            string[] fldField4 = { "and", "and", "and", "and", "and", "" };
            
            // A new card is accepted only when the user has no enabled account of this family yet.
            // An existing account returns false, so a second new card is refused.
            if (clsCardEntity.m_iCardKind == (int)CardKindEnum.CARD_NEW_CARD)
            {
                if (m_clsDbOperate.CheckRecord(tabTable, fldField0, fldField3, fldField2, fldField4))
                {
                    return false;
                }
                return true;
            }
            // A buy card is accepted only if its meter number equals AC_MeterNo of the user's
            // account. When no row exists the lookup returns the default "-1", so a card only
            // matches if it also holds -1.
            if (clsCardEntity.m_iCardKind == (int)CardKindEnum.CARD_BUYOREDIT)
            {
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(tabTable, fldField1, fldField0, fldField3, fldField2, fldField4, "-1")))
                {
                    return false;
                }
                return true;
            }

            // Any other card kind is refused for selling.
            return false;
        }

        public override bool CheckText(frmSellDef frmSellDef)
        {
            // With iBit 0, a ',' or '.' is refused unless it is the last character. For "12.5"
            // (length 4) the '.' is at index 2 and 2 < 3, so it is refused; for "12." the index 2
            // is not below 2, so it passes. This keeps sold amounts whole.
            int iBit = 0;
	        int iLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - iBit - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
	        if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - iBit-1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
	        // The limit comes from the AccountKind row whose name equals the selected kind. If no
	        // row matches, the default "-1" gives -1, and every positive amount is then refused.
	        double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
	        if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                // The message shows the kind's actual limit, so the text changes with the selected
                // kind.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the buy card written for a sale. Block, system code, limit and both warning
        /// levels come from the AccountKind row named in the combo, one query per value; the stored
        /// amount is not set on this card.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo   = iMeterNo;
            clsCardEntity.m_iCardKind  = (int)CardKindEnum.CARD_BUYOREDIT;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt  = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Only the parameter slot of the kind's block gets the charge amount and saving
            // number. A block outside 1 to 3, including -1 when the kind is not found, leaves all
            // three slots as new CardEntity creates them.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount   = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount   = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount   = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            // Meter kind 0 is written on every card this class builds; GetCardEntity for function
            // cards sets the same value.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;

            return clsCardEntity;
        }

        /// <summary>
        /// Returns the meter number for a sale. A user who already has an enabled account of this
        /// family keeps that account's AC_MeterNo, so repeat buys reuse one number.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
	        int intUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
	        {
                string[] fldField = { "*" };
                string[] tabTable = { "UserInfo", "Account", "Price", "AccountKind" };
                string[] fldField0 = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
                string[] fldField2 = { "AC_UserId",
                                       "P_Id",
                                       "AK_Id",
                                       "(54,55,56,57)",
                                       intUserId.ToString(),
                                       "1" };
                string[] fldField3 = { "=", "=", "=", " in ", "=", "="};
                string[] fldField4 = { "and", "and", "and", "and", "and", "" };
                string olath = "order by U_Id";
                using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord(tabTable, fldField, fldField0, fldField3, fldField2, fldField4, olath))
                {
                    // Only the first row is used. The (int) cast needs AC_MeterNo to be stored as
                    // a 32-bit integer.
                    if (dbDataReader.Read())
                        return (int) dbDataReader["AC_MeterNo"];
                }
            }

            // With no account yet, a start value is chosen as a random multiple of 2000 from 0 to
            // 48000 (for example Next returns 3, so the start is 6000). The result is one more
            // than what GetMaxValue returns for AC_MeterNo with that start.
            Random random = new Random();
            int iStartNo = random.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iStartNo) + 1;
        }

        /// <summary>
        /// The value left on the card equals the amount typed in the box. The box must hold a
        /// number, or double.Parse throws.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
	        return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Turns a card read back from the reader into an account record. It finds the account by
        /// the card's meter number, loads its stored values and then, for a returned card, replaces
        /// the meter readings with those on the card.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            // The kind's block decides which of the three parameter slots is read below; -1 when
            // the kind is not found.
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

            // The user is found by meter number among enabled accounts only. With no match UserId
            // becomes -1 and the later lookups find nothing, so Id and PriceId fall back to -1 and
            // the stored values keep their defaults.
            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dbDataReader.Read())
                {
                    clsAccount.UserId = int.Parse(dbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            {
                // Same user, price and kind join as in SetFormView, used to fetch the account id
                // and the price id. Each value costs its own query.
                string[] tabTable = { "UserInfo", "Account", "Price" };
                string[] fldField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
                string[] fldField0 = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" };
                string[] fldField2 = { "and", "and", "and", "and", "" };
                string[] fldRelation = { "=", "=", "=", "=", "=" };

                clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(tabTable, "AC_Id", fldField, fldRelation, fldField0, fldField2, "-1"));
                clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(tabTable, "P_Id", fldField, fldRelation, fldField0, fldField2, "-1"));
                clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

                // Loads the stored state of the account found above. If no row is read these
                // fields keep whatever a new AccountEntity holds. The (int) casts need the status
                // and enabled columns to be 32-bit integers.
                using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by  AC_Id"))
                {
                    if (dbDataReader.Read())
                    {
                        clsAccount.MotStatus = (int)dbDataReader["AC_MotStatus"];
                        clsAccount.LeaveAmount = double.Parse(dbDataReader["AC_LeaveAmount"].ToString());
                        clsAccount.ChargeAmount = double.Parse(dbDataReader["AC_ChargeAmount"].ToString());
                        clsAccount.TotalAmount = double.Parse(dbDataReader["AC_TotalAmount"].ToString());
                        clsAccount.OverflatAmount = double.Parse(dbDataReader["AC_OverflatAmount"].ToString());
                        clsAccount.Enabled = (int)dbDataReader["AC_Enabled"];
                        clsAccount.MeterSn = dbDataReader["AC_MeterSn"].ToString().Trim();
                        clsAccount.StartCode = double.Parse(dbDataReader["AC_StartCode"].ToString());
                    }
                }

                // Each block branch does the same work on its own slot. With BF_RETURN the card
                // carries readings from the meter, so status and the four amounts replace the
                // stored values and CardLeave becomes 0, since the amount is treated as already
                // loaded into the meter. Otherwise the stored values stay and CardLeave is the
                // amount still written on the card.
                if (iBlock == 1)
                {
                    clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                    if (clsAccount.BrushFlag == (int)BrushFlagEnum.BF_RETURN)
                    {
                        clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                        clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                        clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                        clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                        clsAccount.CardLeave = 0;
                    }
                    else
                    {
                        clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                    }
                }
                else if (iBlock == 2)
                {
                    clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                    if (clsAccount.BrushFlag == (int)BrushFlagEnum.BF_RETURN)
                    {
                        clsAccount.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                        clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                        clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                        clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                        clsAccount.CardLeave = 0;
                    }
                    else
                    {
                        clsAccount.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                    }
                }
                else if (iBlock == 3)
                {
                    clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                    if (clsAccount.BrushFlag == (int)BrushFlagEnum.BF_RETURN)
                    {
                        clsAccount.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                        clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                        clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                        clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                        clsAccount.CardLeave = 0;
                    }
                    else
                    {
                        clsAccount.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                    }
                }
            }

            return clsAccount;
        }

        #endregion

        #region 功能卡

        /// <summary>
        /// Lists the six function cards this family offers. Their order is the index order that
        /// GetCardEntity(frmCardDef) maps to card kinds, so adding or moving an entry here needs
        /// the same change in that switch.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
	        base.SetViewForm(frmCardDef);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // The list always has six entries after the adds, so the first card kind is
            // preselected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a function card from the form. System values come from the AccountKind row whose
        /// id matches the kind name in txtAccountKind, and date and time come from two pickers: the
        /// date parts from dtpDate and the clock parts from dtpTime.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // A kind that is not found gives block and system code -1, because the lookup default
            // "-1" is parsed as it stands.
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount  = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt   = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind    = 0;
            clsCardEntity.m_clsTimePara.m_iYear   = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth  = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay    = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour   = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Maps the combo index to a card kind in the order SetViewForm(frmCardDef) added them.
            // With nothing selected, index -1 gives card kind -1, which FillView shows as an
            // unknown card.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)CardKindEnum.CARD_NEW_CARD;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (int)CardKindEnum.CARD_SYSTEM_SET;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (int)CardKindEnum.CARD_SYSTEM_CLEAR;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (int)CardKindEnum.CARD_VALUE_TRAVEL;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (int)CardKindEnum.CARD_TIME_SET;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (int)CardKindEnum.CARD_QUERY_ID;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Lists what a card holds as caption and value rows. The card kind decides which rows
        /// appear; every branch starts with a kind row so the kind is always shown first.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
	        frmCardDef.lstvCardInfo.Items.Clear();
	        System.Windows.Forms.ListViewItem listViewItem;
	        switch (clsCardEntity.m_iCardKind)
	        {
	        case (int)CardKindEnum.CARD_NEW_CARD:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
		        break;
	        // Buy cards only show their kind here; their amounts are not listed.
	        case (int)CardKindEnum.CARD_BUYOREDIT:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
		        break;
	        case (int)CardKindEnum.CARD_SYSTEM_SET:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // System codes are shown with four digits, for example 42 becomes "0042".
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    // The block row shows the raw block number, 1 to 3 for a kind that exists.
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
		        break;
	        case (int)CardKindEnum.CARD_SYSTEM_CLEAR:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
		        break;
	        case (int)CardKindEnum.CARD_VALUE_TRAVEL:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
		        break;
	        case (int)CardKindEnum.CARD_TIME_SET:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    // Date and time parts appear as separate rows, one per INI caption from
                    // Units21 to Units26, without zero padding.
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
		        break;
	        case (int)CardKindEnum.CARD_QUERY_ID:
                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    // The query card's flag decides how much is listed. A flag equal to BF_QUERY
                    // shows only the code and flag; any other flag adds meter number, limits and
                    // the readings from m_clsOtherPara.
                    listViewItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != (int)BrushFlagEnum.BF_QUERY)
                    {
                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                        listViewItem.SubItems.Add(AccountEntityCtr.MotFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                    }
		        break;
	        default:
                    // Any kind not handled above, including -1 from GetCardEntity, is shown as an
                    // unknown card.
                    listViewItem =frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
		        break;
	        }
        }

        /// <summary>
        /// The unit text for this family, the same Units2 entry used on the amount labels of the
        /// other forms.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Amounts are shown as whole numbers: F0 rounds, so 12.7 gives "13".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }

        #endregion
    }
}
