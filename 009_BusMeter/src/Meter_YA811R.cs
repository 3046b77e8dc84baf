/*
 * Adapts the shared meter base to one meter model for four forms: price, account kind, selling and
 * card management. It sets up each form's controls, checks the typed values and rounds entity
 * values before they are stored. It also builds the card data to write and merges database account
 * rows with what a card reads back. Labels and messages come from m_clsIniFile, and every lookup
 * goes through m_clsDbOperate against the AccountKind, Account, UserInfo and Price tables. The
 * stored AK_MeterNum is turned into a multiplier in three places (sell list, sell card, card
 * manage), always as 0→1, 1→10, 2→100 and anything else→1000, so a change to one mapping must be
 * made in all three.
 */
#region Using directives
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using Bus.Entity;
using App.View;
#endregion

namespace Bus.Meter
{
    /// <summary>
    /// Sealed override of Meter_Base. Each method replaces a base hook for one form. Account and
    /// sell amounts are whole numbers in Units2; only prices carry two decimals.
    /// </summary>
    public sealed class Meter_YA811R : Meter_Base
    {
        //price 文本框设置
        override public void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Only one price tier is used, so the second price group, the date group and the level
            // group are hidden.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // All four unit labels read the same Units12 key, so base, other and price values show
            // one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // With the groups above hidden, the remaining price group and the buttons are moved to
            // fixed heights (100 and 400) to close the gap.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The length combo is hidden but still set to its first entry, so code that reads it
            // gets a defined value. This throws if the combo has no items.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        //检查用户输入的数据是否合法
        override public bool CheckText(frmPriceDef frmPriceDef)
        {
            // Only Price1 has an upper bound, and equal to 999.99 passes. Negative values are not
            // rejected here. double.Parse throws on blank or non-numeric text, so callers must
            // make sure the box holds a number.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        //格式化数据
        override public void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds each price to two decimals by formatting and parsing again, e.g. 3.14159 →
            // "3.14" → 3.14. Format and parse both use the current culture, so the round trip
            // stays consistent.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));

        }
        //检查输入的数字是否合法
        override public bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // Controls are matched by Name, not by reference. A true result from CheckBit with 2
            // rejects the key for the base and the two other-price boxes. Price1 is not checked
            // here, and any other box is accepted.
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

        //account 文本框设置
        override public void SetViewForm(frmAccountDef frmAccountDef)
        {
            // Base setup runs first, so every setting below overrides what the base did.
            base.SetViewForm(frmAccountDef);
            // The multiplier list is rebuilt on each call so entries do not pile up when the form
            // is set up again.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboMeterNum.Items.Add("1");
            frmAccountDef.cboMeterNum.Items.Add("10");
            frmAccountDef.cboMeterNum.Items.Add("100");
            frmAccountDef.cboBlock.Items.Clear();
            // Only one block entry is offered, and the combo is disabled further down. The block
            // used in CheckText is therefore this entry's index plus one.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // No AccountKind row with this id means a new kind. Its multiplier stays editable, the
            // limit defaults to the 65535 ceiling enforced in CheckText, and the name copies the
            // meter kind. An existing kind keeps its multiplier locked.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "65535";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
                
            }
            else
            {
                frmAccountDef.cboMeterNum.Enabled = false;	
            }
            // System code, password, strong prompt and level are shown masked and read-only for
            // this meter. The block cannot be changed.
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;
            // Every amount field the user may edit uses the Units2 unit, the same unit that
            // GetUnits returns.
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
            // The max-amount row is hidden and the multiplier row is shown.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = true;
            frmAccountDef.lblMeterNum.Visible = true;
        }
        //检查用户输入的数据是否合法
        override public bool CheckText(frmAccountDef frmAccountDef)
        {
            // Only for a new kind, and only when a row with AK_MeterId in (17) already uses the
            // same block, the kind is rejected. The block value is SelectedIndex + 1, so the
            // single entry gives "1"; with no selection it gives "0".
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" }, new string[] { "(17)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }) == true)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Each of the four amounts is capped at 65535, and the cap itself passes. A blank box
            // makes double.Parse throw before any message is shown.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 65535.00)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 65535.00)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 65535.00)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 65535.00)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        //格式化数据
        override public void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Account amounts are whole numbers. Each is rounded by an F0 round trip, e.g. 12.6 →
            // "13" → 13.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
        }
        //检查输入的数字是否合法
        override public bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // CheckBit with 0 is used for all four amount boxes. A true result rejects the key,
            // and boxes not listed are always accepted.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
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
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            return true;
        }
        //sell 文本框设置
        override public void SetFormView(frmSellDef frmSellDef)
        {
            // ListView.Clear removes both items and columns, so the eight columns below are added
            // again without duplicates on each call.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is empty or non-numeric.
            int userId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int accKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // The column order must match the order in which sub-items are added to the row
            // further down.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticCount").Trim(), 80);
            // The decimal remainder in AC_DecimalBit is divided by this scale. Example:
            // AK_MeterNum 2 → 100, so a remainder of 30 adds 0.30. A -1 or any value above 2 falls
            // to 1000.
            double dScale = 1;
            switch (int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")))
            {
                case 0: dScale = 1;
                    break;
                case 1: dScale = 10;
                    break;
                case 2: dScale = 100;
                    break;
                default: dScale = 1000;
                    break;
            }

            // Joins UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId = P_Id. It is
            // filtered to this account kind, this user and enabled accounts. Only the first
            // matching row is shown.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", accKindId.ToString(), userId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                if (clsDataReader.Read())
                {
                    // The raw brush flag is kept in Tag, while the visible text is its display
                    // name.
                    ListViewItem itemX = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDataReader["AC_BrushFlag"]).Trim());
                    itemX.Tag = clsDataReader["AC_BrushFlag"];
                    itemX.SubItems.Add(double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    // The meter number is padded to eight digits, e.g. 123 → "00000123".
                    itemX.SubItems.Add(int.Parse(clsDataReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    // Only one of the remaining and overdraft columns is non-zero. With
                    // LeaveAmount 0, Overflat 5, DecimalBit 30 and scale 100, the overdraft shows
                    // 5.30. With LeaveAmount 20, the remaining amount shows 20 − 0.30 = 19.70.
                    if (double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()) == 0)
                    {
                        itemX.SubItems.Add("0");
                        itemX.SubItems.Add((double.Parse(clsDataReader["AC_OverflatAmount"].ToString().Trim()) + double.Parse(clsDataReader["AC_DecimalBit"].ToString().Trim()) / dScale).ToString("F2").Trim());
                    }
                    else
                    {
                        itemX.SubItems.Add((double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()) - double.Parse(clsDataReader["AC_DecimalBit"].ToString().Trim()) / dScale).ToString("F2").Trim());
                        itemX.SubItems.Add("0");
                    }
                    // The total adds the same scaled remainder, e.g. 150 + 30/100 → "150.30". The
                    // charge amount is shown as a whole number.
                    itemX.SubItems.Add((double.Parse(clsDataReader["AC_TotalAmount"].ToString().Trim()) + double.Parse(clsDataReader["AC_DecimalBit"].ToString().Trim()) / dScale).ToString("F2").Trim());
                    itemX.SubItems.Add(double.Parse(clsDataReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    // A direct cast to int throws InvalidCastException if the column is not stored
                    // as an int.
                    itemX.SubItems.Add(((int)clsDataReader["AC_MagneticCount"]).ToString());
                }
            }
            // For this meter the amount is typed freely into txtAmount. The preset amount combo is
            // hidden, and both balance fields are shown.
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
        //检查该卡能否用与本表
        override public bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only card kind 0 is accepted. Card management lists that kind first (NewCard), and
            // FillView shows it under the same label.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }
        //检查用户输入的内容是否合法
        override public bool CheckText(frmSellDef frmSellDef)
        {
            // i stays 0, so both checks reject a separator that is not the last character of the
            // trimmed text. Example: "12.5" has '.' at index 2, and 2 < 3, so it is rejected.
            // "12." has '.' at 2, which is not < 2, so it passes. In effect, whole amounts only.
            int i;
            i = 0;
            int iDWLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iDWLen - i - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iDWLen - i - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            double dLimitAmount;
            // The limit is read by account kind name. double.Parse throws if the lookup result is
            // not numeric.
            dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // An amount equal to the limit is allowed; only larger amounts are refused.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show((m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        //获取 卡 信息
        override public CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the user card (kind 1) to write. The charge, saving number and new flag come
            // from the sale detail, and the limits and overdraft come from the selected account
            // kind. The four lookups hit the same AccountKind row separately.
            CardEntity clsCardInfo = new CardEntity();
            clsCardInfo.m_iMeterNo = iMeterNo;
            clsCardInfo.m_iCardKind = 1;
            clsCardInfo.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardInfo.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            clsCardInfo.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardInfo.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardInfo.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardInfo.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            // Meter kind 1 is also written by the card-manage GetCardEntity, so cards from both
            // paths carry the same value.
            clsCardInfo.m_clsSystemPara.m_iMeterKind = 1;
            // Same multiplier mapping as the sell list: 0→1, 1→10, 2→100, otherwise 1000.
            switch (int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")))
            {
                case 0:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 1;
                    break;
                case 1:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 10;
                    break;
                case 2:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 100;
                    break;
                default:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 1000;
                    break;
            }
            return clsCardInfo;
        }

        //获取 新表号
        override public int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Picks one of 25 starting points, 0 to 24 times 2000, e.g. Next gives 3 → 6000. It
            // then returns one more than what GetMaxValue yields for AC_MeterNo from that start.
            Random random = new Random();
            int MeterMark;
            MeterMark = (random.Next(25)) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)MeterMark) + 1;
        }

        //计算 卡金额
        override public double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is the typed amount as is. This throws on blank text, so CheckText
            // must run first.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        //获取 账户信息
        override public AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Finds the user of the enabled account with this meter number. UserId is -1 when none
            // matches, and the later lookups then use -1 as the user.
            AccountEntity clsTemp = new AccountEntity();
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDataReader.Read())
                {
                    clsTemp.UserId = int.Parse(clsDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsTemp.UserId = -1;
                }
            }

            // Shared filter for the two lookups below, the same join as the sell list: this kind,
            // this user, enabled accounts.
            string[] dsrTables = { "UserInfo", "Account", "Price" };
            string[] dsrFields = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] dsrTands = { "=", "=", "=", "=", "=" };
            string[] dsrTValues = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsTemp.UserId.ToString(), "1" };
            string[] dsrLogics = { "and", "and", "and", "and", "" };

            // Id and PriceId are parsed from the results. The Id then selects the full Account
            // row.
            clsTemp.Id = int.Parse(m_clsDbOperate.GetFieldValue(dsrTables, "AC_Id", dsrFields, dsrTands, dsrTValues, dsrLogics, "-1"));
            clsTemp.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(dsrTables, "P_Id", dsrFields, dsrTands, dsrTValues, dsrLogics, "-1"));
            clsTemp.MeterNo = clsCardEntity.m_iMeterNo;
            // If no row matches, the fields keep their defaults from the new AccountEntity.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsTemp.Id.ToString(), "order by AC_Id"))
            {
                if (clsDataReader.Read())
                {
                    clsTemp.MagneticCount = (int)clsDataReader["AC_MagneticCount"];
                    clsTemp.LeaveAmount = double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
                    clsTemp.TotalAmount = double.Parse(clsDataReader["AC_TotalAmount"].ToString());
                    clsTemp.OverflatAmount = double.Parse(clsDataReader["AC_OverflatAmount"].ToString());
                    clsTemp.ChargeAmount = double.Parse(clsDataReader["AC_ChargeAmount"].ToString());
                    clsTemp.DecimalBit = double.Parse(clsDataReader["AC_DecimalBit"].ToString());
                    clsTemp.Enabled = (int)clsDataReader["AC_Enabled"];
                    clsTemp.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
                    clsTemp.StartCode = double.Parse(clsDataReader["AC_StartCode"].ToString());
                }
            }

            // The database values are loaded first so that, when the card returns flag 1, the
            // meter readings from the card overwrite them and CardLeave is cleared. With any other
            // flag, the stored values stay and CardLeave is the amount being written.
            clsTemp.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsTemp.BrushFlag == 1)
            {
                clsTemp.MagneticCount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount;
                clsTemp.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                clsTemp.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsTemp.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                clsTemp.DecimalBit = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dDecimalBit;
                clsTemp.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                clsTemp.CardLeave = 0;
            }
            else
            {
                clsTemp.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsTemp;
        }

        //cardmanage 文本框设置
        override public void SetViewForm(frmCardDef frmCardDef)
        {
            // The order of these six entries is the index order mapped to card kinds in
            // GetCardEntity below. Reordering them changes which kind is written.
            base.SetViewForm(frmCardDef);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim()); 
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim()); 
            // Six entries were just added, so this always selects the first one.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        //获取卡参数
        override public CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardInfo = new CardEntity();
            int acckindId;
            // The kind id is looked up from the account kind name in the text box. The four
            // amounts are then read by that id.
            acckindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardInfo.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", acckindId.ToString(), "-1").Trim());
            clsCardInfo.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", acckindId.ToString(), "-1").Trim());
            clsCardInfo.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", acckindId.ToString(), "-1").Trim());
            clsCardInfo.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", acckindId.ToString(), "-1").Trim());
            int MeterNum;
            MeterNum = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Id", "=", acckindId.ToString(), "-1").Trim());
            // Same multiplier mapping as in the sell path: 0→1, 1→10, 2→100, otherwise 1000.
            switch (MeterNum)
            {
                case 0:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 1;
                    break;
                case 1:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 10;
                    break;
                case 2:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 100;
                    break;
                default:
                    clsCardInfo.m_clsSystemPara.m_iMeterNum = 1000;
                    break;
            }
            clsCardInfo.m_clsSystemPara.m_iMeterKind = 1;
            // The date parts come from the date picker and the time parts from the separate time
            // picker.
            clsCardInfo.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardInfo.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardInfo.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardInfo.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardInfo.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardInfo.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second; 
            // Combo index 0 to 5 maps to card kinds 0, 2, 3, 4, 6 and 7, matching the FillView
            // cases. Kind 1 is not offered here. No selection gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardInfo.m_iCardKind = 0;
                    break;
                case 1:
                    clsCardInfo.m_iCardKind = 2;
                    break;
                case 2:
                    clsCardInfo.m_iCardKind = 3;
                    break;
                case 3:
                    clsCardInfo.m_iCardKind = 4;
                    break;
                case 4:
                    clsCardInfo.m_iCardKind = 6;
                    break;
                case 5:
                    clsCardInfo.m_iCardKind = 7;
                    break;
                default:
                    clsCardInfo.m_iCardKind = -1;
                    break;
            }                      
            return clsCardInfo;
        }
        //填写卡信息
        public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
        {
            // Items are cleared first so each read replaces the previous display. Columns are left
            // as they are.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem itemX;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // Kind 2 also lists the overdraft, weak prompt, limit and stored amounts as whole
                // numbers in Units2. The multiplier is shown as stored.
                case 2:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterNum.ToString());
                    break;
                case 3:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;
                case 4:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    break;
                case 6:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;
                // Kind 7 also lists the six time parts, each labelled by a Units21 to Units26 key.
                case 7:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    itemX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                // Any kind without a case, including -1 or 5, is shown as unknown.
                default:
                    itemX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        //获取单位
        override public string GetUnits() 
        {
            // Same Units2 unit used for the account and sell amount labels.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        //格式化数据
        override public string FormatAmount(double dValue)
        {
            // Amounts are shown as whole numbers, matching the F0 rounding in FormatEntity for
            // account kinds.
            return (dValue.ToString("F0"));
        }
    }
}
