/*
 * Adapts the shared meter screens and card data to one water meter model. It lays out the price,
 * account-kind, sell and card-issuing forms, checks what is typed into them, and converts between
 * form values, database rows and the CardEntity exchanged with the card. Each override reads its
 * labels and messages through m_clsIniFile and its data through m_clsDbOperate. Account kinds of
 * this model are selected by AK_MeterId in (42), and each kind's AK_Block from 1 to 8 chooses
 * which of the eight m_clsMeterPara slots a sale writes into the card and later reads back.
 * Amounts are kept to one decimal and prices to two, by formatting with F1 or F2.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// 3600SH水表
    /// </summary>
    public sealed class Meter_YJ3600 : Meter_Base
    {
        #region Override Function
        #region define price view function
        /// <summary>
        /// 设置define price界面
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {           
            // The second price group, the date group and the level group are hidden. Only
            // grpPrice1 and the base and other fields stay in use, which is why FormatEntity
            // rounds only Base1, Other1, Other2 and Price1.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // All four unit labels read the same INI entry, Units12, so every price, base and
            // other value on this form is shown in one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // With the upper groups hidden, grpPrice1 moves to y = 100 and both buttons move to y
            // = 400. Each keeps its X position, so only the vertical layout changes.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            // The price-length selector is hidden but still set to its first entry, so anything
            // reading cboPriceLen gets index 0. Setting SelectedIndex to 0 needs the combo to hold
            // at least one item, or WinForms throws ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 强制检验define price界面的合法性
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Double.Parse uses the current culture and throws FormatException on empty or
            // non-numeric text. A price of 999.99 passes; 1000 shows the INI message with "999.99"
            // appended and returns false.
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 格式界面数据为标准数据
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to two decimals by a string round trip: 3.14159 formats as
            // "3.14" under F2 and parses back to 3.14. Both steps use the current culture, so the
            // text always parses back. Because the entity is passed by ref, the caller sees the
            // rounded values even if PriceEntity is a value type.
            clsPrice.Base1 = Double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = Double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = Double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = Double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// 检验在define price界面时，非法的按键输入
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Text boxes are matched by Name rather than by reference. Only txtBase1, txtOther1
            // and txtOther2 are checked, each through CheckBit with argument 2, while the account
            // form passes 1. When CheckBit returns true the key is rejected by returning false.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            // Reached when another text box raised the check, or when CheckBit did not flag the
            // key; either way the input is allowed.
            return true;
        }
        #endregion


        #region define user account view function
        /// <summary>
        /// 设置User Account界面
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // Runs the base setup first, so the assignments below come after it and take
            // precedence for this meter.
            base.SetViewForm(frmAccountDef);
            // Both combo boxes are emptied before the block list is rebuilt, so calling this
            // method again adds no duplicate entries. cboMeterNum is left empty and is hidden
            // further down.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Eight block entries are added from INI keys Num1 to Num4 and Num6 to Num9. CheckText
            // uses SelectedIndex + 1 as the block, so entries map to blocks 1 to 8 by position.
            // For example, the fifth entry, read from key Num6, is block 5, and the last, from
            // Num9, is block 8.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num6").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num7").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num8").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num9").Trim());

            // Reads the AccountKind rows whose AK_MeterId is in (42), ordered by AK_Id. If any
            // exists, the system code of the lowest AK_Id is shown and the field is locked, for a
            // new or an existing kind alike. The using block disposes the reader once the code is
            // read.
            using (DbDataReader objReddader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(42)", "order by AK_Id"))
            {
                if (objReddader.Read())
                {
                    frmAccountDef.txtSysCode.Text = objReddader["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    // 7781 is only a starting value. The field stays editable, and CheckText still
                    // requires it to be non-empty, not above 9999 and not 0.
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            // A row with AK_Id equal to the form's id means an existing kind is being edited, so
            // its block is locked. Locking keeps the card slot chosen through AK_Block by
            // GetCardEntity and GetAccountEntity unchanged for that kind. For a new kind the block
            // can be chosen, the limit defaults to 99999.9 (the largest value CheckText accepts),
            // and the name is prefilled from the meter kind text.
            if (m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "99999.9";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // The system password, overflat and level fields are disabled and masked with '-'. The
            // limit, stored, weak and strong amounts stay editable, and their unit labels show the
            // Units2 entry, the same text GetUnits returns.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            // The level field gets no unit text. The maximum-amount row and the meter-number
            // selector are hidden, so this form offers no meter number choice for this model.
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
        /// 强制检验Add User Account界面的合法性
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // These parallel arrays pair each field with a comparison, a value and a joining word.
            // Together they look for an AccountKind of this meter (AK_MeterId in (42)) whose
            // AK_Block equals the chosen block, SelectedIndex + 1. With the fifth entry selected,
            // the compared value is "5".
            string[] strTable = { "AccountKind" };
            string[] strField = { "AK_MeterId", "AK_Block" };
            string[] strCompare = { " in ", "=" };
            string[] strValue = { "(42)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strLogic = { "and", "" };

            // The duplicate-block test applies only to a new kind: when no row has the form's
            // AK_Id and another kind of this meter already uses the block, the save is refused. An
            // existing kind skips the test; its block combo is locked by SetViewForm.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && m_clsDbOperate.CheckRecord(strTable, strField, strCompare, strValue, strLogic))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The amount checks run in order and stop at the first failure, each showing its INI
            // message with the bound appended. Limit and stored amounts may reach 99999.9; weak
            // and strong prompts may reach 999.9. Double.Parse throws FormatException on empty or
            // non-numeric text, so these lines rely on the boxes holding numbers.
            if (Double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Double.Parse(frmAccountDef.txtStoredAmount.Text) > 99999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }            
            if (Double.Parse(frmAccountDef.txtStrongPrompt.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The system code must be present, at most 9999 and not 0. The length test comes
            // first, so Int32.Parse never sees an empty string. Text such as "0781" parses to 781
            // and passes. Text too large for Int32 throws OverflowException instead of reaching
            // the 9999 message.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") + "0", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Every failing check returns right after its own message, so at most one message is
            // shown per call.
            return true;
        }

        /// <summary>
        /// 格式界面数据为标准数据
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds to one decimal by a string round trip: 99999.94 formats as "99999.9" under F1
            // and parses back to 99999.9. Only the four amounts checked by CheckText are rounded.
            clsAccountKind.LimitAmount = Double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.StoredAmount = Double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = Double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.StrongPrompt = Double.Parse(clsAccountKind.StrongPrompt.ToString("F1"));
        }

        /// <summary>
        /// 检验在Add User Account界面时，非法的按键输入
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Only the limit, stored, weak and strong amount boxes are checked, through CheckBit
            // with argument 1 instead of the 2 used on the price form. When CheckBit returns true
            // the key is rejected; any other box is accepted.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            else if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            else if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            else if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion


        #region sell water
        #region sell water
        /// <summary>
        /// 设置Sell Water界面
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first. ListView.Clear then removes both the items and the
            // columns, so the columns below are rebuilt on each call without duplicates.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id is empty or non-numeric. NameToId turns the chosen
            // account kind name into the id that filters the query below.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            #region columns

            // Eight columns are created in a fixed order, and the row below adds its cells in the
            // same order, so a column and its cell must be moved together. Amount headers get the
            // Units2 text appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);

            #endregion

            // The parallel arrays describe a join over UserInfo, Account and Price. The conditions
            // are U_Id = AC_UserId, AC_PriceId = P_Id, P_AccKindId equal to the chosen kind, U_Id
            // equal to the user and AC_Enabled = 1, joined by "and" and ordered by U_Id.
            string[] strField = { "*" };
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strJoin = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strLogic = { "and", "and", "and", "and", "" };
            string[] strCompare = { "=", "=", "=", "=", "=" };
            string strAppend = "order by U_Id";

            // Only the first matching row is shown. If the user has no enabled account of this
            // kind, the list keeps its headers and no rows.
            using (DbDataReader objReader = m_clsDbOperate.GetRecord(strTable, strField, strJoin, strCompare, strValue, strLogic, strAppend))
            {
                if (objReader.Read())
                {
                    // The item text is the brush flag name, and the Tag keeps the raw flag as an
                    // int, so the flag can be read without parsing the text. The casts require
                    // AC_BrushFlag and AC_MotStatus to come back as Int32, or InvalidCastException
                    // is thrown.
                    ListViewItem objLvi = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((Int32)objReader["AC_BrushFlag"]).Trim());
                    objLvi.Tag = (int)objReader["AC_BrushFlag"];
                    // Amounts are parsed from their text and shown again with one decimal, so
                    // 12.36 appears as "12.4". The meter number is padded to six digits, so 123
                    // appears as "000123".
                    objLvi.SubItems.Add(Double.Parse((objReader["AC_CardLeave"].ToString().Trim())).ToString("F1").Trim());
                    objLvi.SubItems.Add(Int32.Parse(objReader["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    objLvi.SubItems.Add(AccountEntityCtr.MotFlagToName((int)objReader["AC_MotStatus"]).Trim());
                    objLvi.SubItems.Add(Double.Parse((objReader["AC_LeaveAmount"].ToString().Trim())).ToString("F1").Trim());
                    objLvi.SubItems.Add(Double.Parse((objReader["AC_ChargeAmount"].ToString().Trim())).ToString("F1").Trim());
                    objLvi.SubItems.Add(Double.Parse((objReader["AC_TotalAmount"].ToString().Trim())).ToString("F1").Trim());
                    objLvi.SubItems.Add(Double.Parse((objReader["AC_OverflatAmount"].ToString().Trim())).ToString("F1").Trim());
                }
            }
            // The balance and amount fields are shown, and entry goes through the amount text box
            // while the amount combo is hidden. CheckText and CardLeave both read txtAmount.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");           
        }

        /// <summary>
        /// 检查新卡
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Uses the same join as SetFormView, extended to AccountKind through P_AccKindId =
            // AK_Id and limited to AK_MeterId in (42), an enabled account and the given user.
            // strField names the single column fetched for a user card.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string strField = "AC_MeterNo";
            string[] strTable = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] strJoin = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] strValue = { "AC_UserId", "P_Id", "AK_Id", "(42)", iUserId.ToString(), "1" };
            string[] strCompare = { "=", "=", "=", " in ", "=", "=" };
            string[] strLogic = { "and", "and", "and", "and", "and", "" };

            // For a new card (kind 0) the result is true only when the user has no enabled account
            // of this meter yet.
            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(strTable, strJoin, strCompare, strValue, strLogic))
                {
                    return false;
                }
                return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // For a user card (kind 1), the meter number on the card must equal the AC_MeterNo
                // stored for this user. The trailing "-1" is passed to GetFieldValue, and the
                // returned text is parsed with int.Parse before comparing. Any card kind other
                // than 0 or 1 returns false.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(strTable, strField, strJoin, strCompare, strValue, strLogic, "-1")))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 强制检验Sell Water界面的合法性
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // Limits the entered amount to iMax = 1 digit after the separator: a separator is
            // refused when its index is below iLen - iMax - 1. For "12.34", iLen is 5 and the dot
            // is at 2, below 3, so the message shows. For "12.3" the dot is at 2, not below 2, so
            // it passes. With no separator IndexOf gives -1, which the >= 0 test lets through.
            int iMax = 1;
            int iLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLen - iMax - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iMax.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The same test is applied to '.' as to ',', so either separator allows at most one
            // digit after it.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLen - iMax - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iMax.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The upper bound is the AK_LimitAmount of the account kind chosen by name, after the
            // name passes through ToDbString. With a limit of 99999.9, an amount of 100000 is
            // refused and the message shows the limit.
            double dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 返回表卡结构体
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds a user card (kind 1) for a sale. The global parameters come from the
            // AccountKind row whose AK_Name matches the chosen kind, each read by a separate
            // query.
            CardEntity objCardEntity = new CardEntity();

            objCardEntity.m_iMeterNo = iMeterNo;
            objCardEntity.m_iCardKind = 1;
            // int.Parse and double.Parse throw if a returned value, after trimming, is not
            // numeric.
            objCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // AK_Block picks which of the eight meter parameter slots receives the new-card flag,
            // charged amount and saving number from clsDetailEntity; a block of 3 fills only
            // m_clsMeterPara3. A block outside 1 to 8 fills no slot, and the card carries only the
            // global parameters.
            if (objCardEntity.m_iOperateBlock == 1)
            {
                objCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 2)             
            {
                objCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 3)             
            {
                objCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 4)             
            {
                objCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 5)             
            {
                objCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 6)             
            {
                objCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 7)             
            {
                objCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (objCardEntity.m_iOperateBlock == 8)             
            {
                objCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                objCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                objCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            // The meter number and card kind 1 are set on every path, whatever the block.
            return objCardEntity;
        }

        /// <summary>
        /// 获取新的水表号
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Looks for this user's enabled account of this meter, using the same joins as
            // CheckNewCard. If one is found, its existing AC_MeterNo is returned, so the user
            // keeps that number.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] strField = { "*" };
            string[] strTable = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] strJoin = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] strValue = { "AC_UserId", "P_Id", "AK_Id", "(42)", iUserId.ToString(), "1" };
            string[] strCompare = { "=", "=", "=", " in ", "=", "=" };
            string[] strLogic = { "and", "and", "and", "and", "and", "" };
            string strAppend = "order by U_Id";

            using (DbDataReader objReader = m_clsDbOperate.GetRecord(strTable, strField, strJoin, strCompare, strValue, strLogic, strAppend))
            {
                if (objReader.Read())
                {
                    // The cast requires AC_MeterNo to be read as Int32.
                    return (int)objReader["AC_MeterNo"];
                }
            }

            // Otherwise a new number is made. Next(25) gives 0 to 24, so iTemp is a multiple of
            // 2000 from 0 to 48000. iTemp is passed to GetMaxValue along with the table and
            // column, and one is added to the result. For example, with iTemp 6000 and a returned
            // maximum of 6010, the new number is 6011.
            System.Random objRdm = new System.Random();
            int iTemp = objRdm.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iTemp) + 1;
        }

        /// <summary>
        /// 计算Card Leave的公式
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the typed amount as the card leave value. Throws FormatException on empty or
            // non-numeric text.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// 更新User Account的函数
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Rebuilds the account from a card that was read. The block comes from the account
            // kind, the user from the enabled Account row with the card's meter number, and the
            // stored values from the database, which the card's slot data may then replace.
            AccountEntity objAccountEntity = new AccountEntity();
            // The block comes from the kind's id here, while the sale-side GetCardEntity looks it
            // up by kind name. Both read AK_Block from AccountKind.
            int iMeterBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
            using (DbDataReader objReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (objReader.Read())
                {
                    objAccountEntity.UserId = int.Parse(objReader["AC_UserId"].ToString());
                }
                else
                {
                    // With no enabled account for this meter number, the user id is -1, and that
                    // value is used in the join below.
                    objAccountEntity.UserId = -1;
                }
            }

            {
                // Uses the same join as SetFormView, here to fetch the account id and the price id
                // for the user and kind. Both lookups pass "-1" as their last argument and parse
                // the returned text with int.Parse.
                string[] strTable3 = { "UserInfo", "Account", "Price" };
                string[] strJoin = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
                string[] strValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), objAccountEntity.UserId.ToString(), "1" };
                string[] strLogic = { "and", "and", "and", "and", "" };
                string[] strCompare = { "=", "=", "=", "=", "=" };

                objAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTable3, "AC_Id", strJoin, strCompare, strValue, strLogic, "-1"));
                objAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable3, "P_Id", strJoin, strCompare, strValue, strLogic, "-1"));
                objAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
                // Loads the remaining stored fields of that account by AC_Id. If no row matches,
                // these fields keep the values a new AccountEntity starts with.
                using (DbDataReader objReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", objAccountEntity.Id.ToString(), "order by  AC_Id"))
                {
                    if (objReader.Read())
                    {
                        objAccountEntity.MotStatus = (int)objReader["AC_MotStatus"];
                        objAccountEntity.LeaveAmount = double.Parse(objReader["AC_LeaveAmount"].ToString());
                        objAccountEntity.ChargeAmount = double.Parse(objReader["AC_ChargeAmount"].ToString());
                        objAccountEntity.TotalAmount = double.Parse(objReader["AC_TotalAmount"].ToString());
                        objAccountEntity.OverflatAmount = double.Parse(objReader["AC_OverflatAmount"].ToString());
                        objAccountEntity.Enabled = (int)objReader["AC_Enabled"];
                        objAccountEntity.MeterSn = objReader["AC_MeterSn"].ToString().Trim();
                        objAccountEntity.StartCode = double.Parse(objReader["AC_StartCode"].ToString());
                    }
                }
            }

            // The slot chosen by the kind's AK_Block is read. A return flag of 1 copies the status
            // and amounts read from the meter over the database values loaded above, and sets
            // CardLeave to 0. Any other flag keeps the stored values and sets CardLeave to the
            // amount the slot was written with. For a block outside 1 to 8 none of these branches
            // runs.
            if (iMeterBlock == 1)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    // Example: a slot written with 30.0 and not returned gives CardLeave 30.0;
                    // once returned with flag 1, CardLeave is 0.
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 2)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 3)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 4)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 5)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara5.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 6)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara6.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 7)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara7.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount;
                }
            }
            else if (iMeterBlock == 8)
            {
                objAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara8.m_iReturnFlag;
                if (objAccountEntity.BrushFlag == 1)
                {
                    objAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus;
                    objAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
                    objAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
                    objAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
                    objAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
                    objAccountEntity.CardLeave = 0;
                }
                else
                {
                    objAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
                }
            }
            // The entity always carries the card's meter number, even when no enabled account was
            // found and the ids come from the lookups above.
            return objAccountEntity;
        }
        #endregion
        #endregion


        #region send card
        /// <summary>
        /// 设置send card界面
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base setup runs first, then the card kind list is rebuilt. The order of these
            // six entries matters: GetCardEntity maps SelectedIndex 0 to 5 to card kind codes 0,
            // 2, 3, 7, 12 and 5 in exactly this order.
            base.SetViewForm(frmCardDef);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            // Selecting the first entry gives the form a defined choice when it opens; the count
            // test guards against an empty list.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 获取表卡结构体
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Builds a card to issue from the card form. Global parameters come from the
            // AccountKind row whose id matches the kind name, the time from the date and time
            // pickers, and the card kind from the selected entry.
            CardEntity objCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // Unlike the sale-side GetCardEntity, this version also copies AK_StoredAmount, which
            // FillView lists for kind 2. The meter number and slot parameters stay as a new
            // CardEntity sets them.
            objCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            objCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // The date comes from dtpDate and the time of day from dtpTime. For example, the 5th
            // with 14:30:00 gives day 5, hour 14, minute 30, second 0.
            objCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            objCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            objCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            objCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            objCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            objCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the list position to the card kind code that FillView uses: 0→0, 1→2, 2→3, 3→7,
            // 4→12, 5→5. With nothing selected, SelectedIndex is -1, the kind becomes -1, and
            // FillView shows an unknown card.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    objCardEntity.m_iCardKind = 0;
                    break;
                case 1:
                    objCardEntity.m_iCardKind = 2;
                    break;
                case 2:
                    objCardEntity.m_iCardKind = 3;
                    break;
                case 3:
                    objCardEntity.m_iCardKind = 7;
                    break;
                case 4:
                    objCardEntity.m_iCardKind = 12;
                    break;
                case 5:
                    objCardEntity.m_iCardKind = 5;
                    break;
                default:
                    objCardEntity.m_iCardKind = -1;
                    break;
            }

            return objCardEntity;
        }

        /// <summary>
        /// 填充对卡控件
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Clears the list and writes one label/value row per field, chosen by the card kind
            // code. Labels come from the INI file, and amounts get one decimal plus the Units2
            // text. The system code is padded to four digits, so 781 shows as "0781".
            frmCardDef.lstvCardInfo.Items.Clear();

            ListViewItem objLvi;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                // Kind 1 is the user card built by the sale-side GetCardEntity; only its kind is
                // listed.
                case 1:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // Kind 2 lists every global parameter the card carries, followed by the operate
                // block.
                case 2:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
                    break;
                // Kind 3, like kind 5 below, shows only the card kind and the system code.
                case 3:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // Kind 7 lists the six time fields, labelled from Units21 to Units26.
                case 7:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                // Kind 12 always shows the system code and the query flag. The meter number,
                // limits, saving number and read amounts are added only when the flag is nonzero.
                case 12:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    objLvi.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        // The meter number is padded to six digits, as in the sell list.
                        objLvi.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                        objLvi.SubItems.Add(AccountEntityCtr.MotStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                    }
                    break;
                case 5:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // Any other code, including -1 from GetCardEntity, shows a single unknown-card
                // row.
                default:
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        #endregion


        #region other
        /// <summary>
        /// 获取系统单价单位
        /// </summary>
        public override string GetUnits() 
        {
            // Returns the same Units2 text used as the unit label on every amount field of this
            // meter.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 格式化金额
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            // Formats with one decimal, the precision used for amounts throughout this meter:
            // 12.36 gives "12.4" and 5 gives "5.0".
            return dValue.ToString("F1");
        }
        #endregion
        #endregion
    }
}
