/*
 * Adapts the shared meter screens and card data to one meter family whose purchase amounts are
 * picked from a fixed table of sixteen steps instead of being typed freely. The price,
 * account-kind, sale and card-management forms each get overrides. A SetViewForm or SetFormView
 * call lays out the controls, CheckText and CheckInputKey validate input, and FormatEntity rounds
 * values before they are stored. On a sale, GetNewMeterNo and CheckNewCard tie the card to the
 * user's enabled account. GetCardEntity turns the charged amount into a table index written to the
 * card's block, and GetAccountEntity reads a returned card back, turning that index into an amount
 * through the same table. Account-kind queries are limited to rows whose AK_MeterId is in the set
 * (5,6,7,8), and message texts come from the ini file.
 */
using System;
using Brametia.DBServer;
using Brametia.Files;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// 电表 类别 DAE00 选电卡
    /// </summary>
    public sealed class Meter_DAE00 : Meter_Base
    {
        /// <summary>
        /// Amount table shared by the sale and card code: the array index is the level stored on
        /// the card and the value is the amount, so index 3 means 20. It has 16 entries, indices 0
        /// to 15, matching GetLevel case for case.
        /// </summary>
        private int[] m_iAmount;
        /// <summary>
        /// Fills the amount table once per instance, so every later lookup by level sees the same
        /// sixteen values in ascending order.
        /// </summary>
        public Meter_DAE00()
        {
            m_iAmount = new int[] { 0, 5, 10, 20, 30, 50, 80, 100, 200, 300, 500, 800, 1000, 2000, 3000, 5000 };
        }
        /// <summary>
        /// Inverse of m_iAmount: maps an exact table amount to its index, for example 50 to 5 and
        /// 5000 to 15. Any amount not in the table, such as 25 or a negative value, yields -1, and
        /// nothing here rejects that value before it is written to a card.
        /// </summary>
        private int GetLevel(int iAmount)
        {
            switch (iAmount)
            {
                case 0:
                    return 0;
                case 5:
                    return 1;
                case 10:
                    return 2;
                case 20:
                    return 3;
                case 30:
                    return 4;
                case 50:
                    return 5;
                case 80:
                    return 6;
                case 100:
                    return 7;
                case 200:
                    return 8;
                case 300:
                    return 9;
                case 500:
                    return 10;
                case 800:
                    return 11;
                case 1000:
                    return 12;
                case 2000:
                    return 13;
                case 3000:
                    return 14;
                case 5000:
                    return 15;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// 设置 费率定义 界面
        /// </summary>
        /// <param name="frmPriceDef">费率定义界面</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // This family uses a single price, so the second price group, the date group and the
            // electricity-level group are hidden. The unit labels below all show the same Units14
            // text.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            // With the other groups hidden, the remaining price group is moved up to y = 100 and
            // both buttons to y = 400, keeping each control's current X.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // The price-length selector is hidden but still set to its first entry, so code that
            // reads its selected index later gets 0 rather than -1.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// 检查 费率定义 界面 文本框
        /// </summary>
        /// <param name="frmPriceDef">费率定义界面</param>
        /// <returns>bool</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Only Price1 has an upper bound here, 999.999. double.Parse uses the current culture
            // and throws on empty or non-numeric text, so the box must hold a number before this
            // is called.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                // The limit value is appended to the ini message text, so the text is expected to
                // read as a prefix to the number.
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 格式化费率定义实体 数值
        /// </summary>
        /// <param name="clsPrice">费率定义实体</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to three decimals by formatting with "F3" and parsing back,
            // for example 1.23456 becomes "1.235" and then 1.235. Both steps use the current
            // culture, so the decimal separator matches on the round trip.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
        }
        /// <summary>
        /// 检查 费率定义 界面 文本框键盘输入
        /// </summary>
        /// <param name="frmPriceDef">费率定义界面</param>
        /// <param name="txtTextBox">文本框控件</param>
        /// <returns>bool</returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // Text boxes are matched by Name rather than by reference. For Base1, Other1 and
            // Other2, a true result from the base CheckBit with argument 3 makes this method
            // return false. Any other box, including the price box, falls through to true.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 3))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name
               && CheckBit(txtTextBox, 3))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name
               && CheckBit(txtTextBox, 3))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置 账户定义 界面
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first and this override then replaces the block and
            // meter-number choices, so the order of these calls must be kept.
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Four block entries are added in order, so SelectedIndex 0 to 3 corresponds to blocks
            // 1 to 4. CheckText stores SelectedIndex + 1 as the block number.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // Looks up account kinds of this family ordered by AK_Id. When one exists, the first
            // row's system password is shown zero-padded to eight digits, for example 1234 as
            // "00001234", and the box is masked and locked, so a new kind reuses that password.
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(5,6,7,8)", "order by AK_Id"))
            {
                if (clsDbDataReader.Read())
                {
                    frmAccountDef.txtSysPsw.Text = ((int)clsDbDataReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // When no kind of this family exists yet, a default eight-digit password is
                    // shown unmasked and editable. CheckText later requires exactly eight
                    // characters.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }
            // If the id in the form already exists, the form is editing an existing kind, so its
            // block is locked. Otherwise it is a new kind: the block stays selectable and the
            // limit, system code and name get defaults, with the name taken from the meter-kind
            // text.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // Every amount field in this family uses the Units4 unit. The limit, stored,
            // weak-prompt, over-flat and strong-prompt boxes are enabled whether the kind is new
            // or existing.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            // The electricity level does not apply to this family: its unit label is blanked, and
            // the box is masked with '-' and disabled.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;


            // The maximum-amount and meter-number controls are hidden for this family. The system
            // code stays editable even for an existing kind.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;
        }
        /// <summary>
        /// 检查 账户定义 界面 文本框
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        /// <returns>bool</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // These arrays form one condition: AK_MeterId in (5,6,7,8) and AK_Block = chosen
            // block. strPres supplies the joining word after each term, and the last term is empty
            // because nothing follows it.
            string[] strTables = { "AccountKind" };
            string[] strFields = { "AK_MeterId", "AK_Block" };
            // The block number is SelectedIndex + 1, so the third entry gives "3". With nothing
            // selected the index is -1, which gives "0".
            string[] strDatas = { "(5,6,7,8)", ((int)(frmAccountDef.cboBlock.SelectedIndex + 1)).ToString() };
            string[] strPres = { "and", "" };
            string[] strLinks = { " in ", "=" };

            // For a new kind only, the block must not already be used by another kind of this
            // family. An existing kind skips this check, so re-saving it does not collide with
            // itself.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())
                && m_clsDbOperate.CheckRecord(strTables, strFields, strLinks, strDatas, strPres))
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // Beyond the uniqueness check, the block must be the third entry (index 2), so any
            // other choice is rejected with Message26.
            if (frmAccountDef.cboBlock.SelectedIndex != 2)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message26"), "",
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // Range checks run in a fixed order and stop at the first failure: limit up to 9999,
            // stored up to 99, weak prompt up to 79, over-flat up to 99 and strong prompt up to
            // 15. Each double.Parse throws on empty or non-numeric text instead of showing a
            // message.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 79)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "79", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 15)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "15", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // The system code must be non-empty and at most 9999. The length test runs first, so
            // int.Parse is never reached with an empty string, though other non-numeric text still
            // throws.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // The password must be non-empty and exactly eight characters. It is checked as text
            // only, so "00001234" passes.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "",
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "",
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 格式化账户定义实体 数值
        /// </summary>
        /// <param name="clsAccountKind">账户定义实体</param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // All amounts in this family are whole numbers, so each is rounded through "F0" and
            // parsed back, for example 12.7 becomes "13" and then 13.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
        }
        /// <summary>
        /// 检查 账户定义 界面 文本框键盘输入
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        /// <param name="txtTextBox">文本框控件</param>
        /// <returns>bool</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // For the limit, stored, weak-prompt and over-flat boxes, a true result from the base
            // CheckBit with argument 0 makes this method return false. The strong-prompt box and
            // all other boxes return true.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置 售电 界面
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // Clear on a ListView removes both columns and items, so the columns are rebuilt below
            // for this family after the base layout has run.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws if the user-id box is empty or non-numeric, so a user must already
            // be chosen when this method is called.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);

            // These arrays express a join of UserInfo, Account and Price. The conditions are U_Id
            // = AC_UserId, AC_PriceId = P_Id, P_AccKindId = the chosen kind, U_Id = the user and
            // AC_Enabled = 1, each joined by "and".
            string[] strValue = { "*" };
            string[] strTablesName = { "UserInfo", "Account", "Price" };
            string[] strLines = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strValues = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strPres = { "and", "and", "and", "and", "" };
            string[] strLinks = { "=", "=", "=", "=", "=" };
            string strText = "order by U_Id";
            
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(strTablesName, strValue, strLines, strLinks, strValues, strPres, strText))
            {
                // Only the first matching account is shown. The raw brush flag is kept in Tag for
                // later code, and the meter number is padded to seven digits, for example 42 as
                // "0000042". Amounts are shown as whole numbers.
                if (clsDbDataReader.Read())
                {
                    System.Windows.Forms.ListViewItem itmAccount = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDbDataReader["AC_BrushFlag"]).Trim());
                    itmAccount.Tag = (int)clsDbDataReader["AC_BrushFlag"];
                    itmAccount.SubItems.Add(double.Parse(clsDbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    itmAccount.SubItems.Add(int.Parse(clsDbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    itmAccount.SubItems.Add(double.Parse(clsDbDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    itmAccount.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDbDataReader["AC_MotStatus"]).Trim());
                    itmAccount.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDbDataReader["AC_OverFlat"]).Trim());
                    itmAccount.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDbDataReader["AC_Electric"]).Trim());
                }
            }

            // Free amount entry is replaced by a drop-down of table amounts. The amount text box
            // and the money box are disabled, and the hidden amount box is left in place.
            frmSellDef.txtAmount.Visible = false;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = true;
            frmSellDef.cboAmount.Enabled = true;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");

            frmSellDef.cboAmount.Items.Clear();
            // The loop stops at index 14, so the choices run from 0 to 3000. The table's last
            // entry, 5000, is still readable by GetLevel and by level 15 in GetAccountEntity.
            for (int i = 0; i < 15; i++)
            {
                frmSellDef.cboAmount.Items.Add(m_iAmount[i].ToString());
            }
        }
        /// <summary>
        /// 检查 售电 发新卡时 插入 电表 卡的逻辑 功能
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <param name="clsCardEntity">卡实体</param>
        /// <returns>bool</returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // The arrays below describe the user's enabled account joined through Price to an
            // AccountKind with AK_MeterId in (5,6,7,8), using the same condition layout as the
            // sale queries.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string strFiledN = "AC_MeterNo";
            string[] strTablesS = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] strLinesS = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] strValuesS = { "AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", iUserId.ToString(), "1" };
            string[] strSymbolsS = { "=", "=", "=", " in ", "=", "=" };
            string[] strPressS = { "and", "and", "and", "and", "and", "" };

            // Card kind 0 is accepted only when the user has no such enabled account yet, so a
            // blank card is issued only once per user.
            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(strTablesS, strLinesS, strSymbolsS, strValuesS, strPressS))
                {
                    return false;
                }
                return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // Card kind 1 is accepted only when the meter number read from the card equals the
                // account's AC_MeterNo for this user. Any other card kind is rejected.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(strTablesS, strFiledN, strLinesS, strSymbolsS, strValuesS, strPressS, "-1")))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查 售电 文本框
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns>bool</returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // The limit is read from the account kind chosen by name, and the entered amount may
            // not exceed it, for example 3000 against a limit of 9999 passes. Both parses throw on
            // non-numeric text.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取 发送卡 的卡实体信息
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <param name="clsDetailEntity">具体信息实体</param>
        /// <param name="iMeterNo">电表号</param>
        /// <returns>CardEntity</returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds a user card, kind 1, for the given meter number. The block and system
            // password are looked up from the account kind named in the form.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Only the parameter slot matching the kind's block gets the saving level and saving
            // number. The cast truncates the amount, so 20.9 becomes 20, which is level 3, while
            // 25 becomes -1. A block outside 1 to 4 writes nothing.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            return clsCardEntity;
        }
        /// <summary>
        /// 获取 发送卡 的电表号
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns>int</returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Reuses the meter number of the user's existing enabled account of this family when
            // one exists, so a reissued card keeps the same meter.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] strValue = { "*" };
            string[] strTables = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] strFields = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] strDatas = { "AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", iUserId.ToString(), "1" };
            string[] strLinks = { "=", "=", "=", " in ", "=", "=" };
            string[] strPres = { "and", "and", "and", "and", "and", "" };
            string strText = "order by U_Id";

            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(strTables, strValue, strFields, strLinks, strDatas, strPres, strText))
            {
                if (clsDbDataReader.Read())
                {
                    return (int)clsDbDataReader["AC_MeterNo"];
                }
            }
            // Otherwise the returned number is one more than the value GetMaxValue gives for
            // Account.AC_MeterNo with a start value iValue. rnd.Next(25) returns 0 to 24, so
            // iValue is one of 0, 2000, and so on up to 48000.
            Random rnd = new Random();
            int iValue = rnd.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;
        }
        /// <summary>
        /// 获取写卡剩余金额
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns></returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the amount box parsed as a number and throws if the box is empty or
            // non-numeric.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// 获取 客户账号实体
        /// </summary>
        /// <param name="clsCardEntity">卡片实体</param>
        /// <param name="iAccKindId">账号类别ID</param>
        /// <returns>客户账号实体</returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Rebuilds the account from a card that has been read back. The steps run in order:
            // the block comes from the kind, the owner from the meter number, then the account and
            // price ids, then the stored row, then the card data.
            AccountEntity clsAccEntity = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                            iAccKindId.ToString(), "-1"));
            // Finds the enabled account that owns the card's meter number. With no match, UserId
            // is -1 and the joins below are run with that id.
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=",
                        clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDbDataReader.Read())
                {
                    clsAccEntity.UserId = int.Parse(clsDbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccEntity.UserId = -1;
                }
            }
            string[] strTablesName = { "UserInfo", "Account", "Price" };
            string[] strFields = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strDatas = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccEntity.UserId.ToString(), "1" };
            string[] strPres = { "and", "and", "and", "and", "" };
            string[] strLinks = { "=", "=", "=", "=", "=" };
            // The account id and price id come from the same user, kind and enabled join used on
            // the sale screen.
            clsAccEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTablesName, "AC_Id", strFields, strLinks, strDatas, strPres, "-1"));
            clsAccEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTablesName, "P_Id", strFields, strLinks, strDatas, strPres, "-1"));

            clsAccEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The stored account row supplies the default status and amounts, and the card data
            // for the block may then overwrite them.
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=",
                        clsAccEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsDbDataReader.Read())
                {
                    clsAccEntity.MotStatus = (int)clsDbDataReader["AC_MotStatus"];
                    clsAccEntity.OverFlat = (int)clsDbDataReader["AC_OverFlat"];
                    clsAccEntity.Electric = (int)clsDbDataReader["AC_Electric"];
                    clsAccEntity.LeaveAmount = double.Parse(clsDbDataReader["AC_LeaveAmount"].ToString());
                    clsAccEntity.Enabled = (int)clsDbDataReader["AC_Enabled"];
                    clsAccEntity.MeterSn = clsDbDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccEntity.StartCode = double.Parse(clsDbDataReader["AC_StartCode"].ToString());
                }
            }
            // When the block's return flag is 1, the card carries meter readings: these replace
            // the stored status, over-flat, electric state and remaining amount, and CardLeave is
            // 0.
            if (iBlock == 1)
            {
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }
                else
                {
                    // Otherwise the card still holds an unused purchase, and CardLeave is the
                    // table amount for its saving level, for example level 3 gives 20. A level
                    // outside 0 to 15, such as -1 from GetLevel, throws IndexOutOfRangeException.
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 2)
            {
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }
                else
                {
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 3)
            {
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }
                else
                {
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 4)
            {
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }
                else
                {
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel];
                }
            }
            return clsAccEntity;
        }
        /// <summary>
        /// 设置 卡片管理 界面
        /// </summary>
        /// <param name="frmCardDef">卡片管理界面</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // Hides the date group and moves the three buttons up 50 pixels to close the gap. The
            // card-kind list is then rebuilt with three entries, and their order fixes the mapping
            // in GetCardEntity.
            base.SetViewForm(frmCardDef);
            frmCardDef.grpDateTime.Visible = false;
            frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            if(frmCardDef.cboCardKind.Items.Count>0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 获取 卡片管理 的卡实体
        /// </summary>
        /// <param name="frmCardDef">卡片管理界面</param>
        /// <returns>CardEntity</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Fills the card's system parameters from the account kind whose id matches the name
            // in the form. Each lookup is a separate query with "-1" as its final argument, and
            // each parse throws on non-numeric text.
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            // The meter kind is always set to 1 for cards built here, whatever entry is selected.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
            // Maps the list position to a card kind: 0 stays 0, 1 becomes 2 and 2 becomes 3. Kind
            // 1 is the user card built by the sale path and cannot be chosen here, and no
            // selection gives -1.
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
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }
        /// <summary>
        /// 读取 卡片管理 的卡信息，显示 到界面
        /// </summary>
        /// <param name="frmCardDef">卡片管理界面</param>
        /// <param name="clsCardEntity">卡片实体</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Rows are cleared and refilled according to the card kind, so kinds 0 to 3 match the
            // codes used in GetCardEntity and CheckNewCard. Any other value shows the unknown-card
            // label.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    System.Windows.Forms.ListViewItem itmAccount = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmAccount.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    System.Windows.Forms.ListViewItem itmUserAccount = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmUserAccount.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // Kind 2 shows the full system parameters: the code padded to four digits, for
                // example 12 as "0012", the password padded to eight digits, and the amounts as
                // whole numbers followed by the Units4 unit.
                case 2:
                    System.Windows.Forms.ListViewItem itmSetAccount = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmSetAccount.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    System.Windows.Forms.ListViewItem itmSysCode = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    itmSysCode.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    System.Windows.Forms.ListViewItem itmSysPsw = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    itmSysPsw.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    System.Windows.Forms.ListViewItem itmOverFlat = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    itmOverFlat.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    System.Windows.Forms.ListViewItem itmWeakPrompt = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    itmWeakPrompt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    System.Windows.Forms.ListViewItem itmStrongPrompt = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    itmStrongPrompt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    System.Windows.Forms.ListViewItem itmLimitAmount = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    itmLimitAmount.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    System.Windows.Forms.ListViewItem itmStoredAmount = frmCardDef.lstvCardInfo.Items.Add(
                       m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    itmStoredAmount.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    break;
                // Kind 3 shows only the system code, padded to four digits.
                case 3:
                    System.Windows.Forms.ListViewItem itmClear = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmClear.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    System.Windows.Forms.ListViewItem itmClearCode = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    itmClearCode.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    System.Windows.Forms.ListViewItem itmUnknow = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmUnknow.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        /// <summary>
        /// 得到 基本计量单位
        /// </summary>
        /// <returns>string</returns>
        public override string GetUnits()
        {
            // Returns the same Units4 unit used for every amount label in this family.
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }
        /// <summary>
        /// 格式化金额
        /// </summary>
        /// <param name="dValue">金额</param>
        /// <returns>string</returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are shown with no decimals, for example 12.6 becomes "13", matching the
            // whole-number rounding in the account FormatEntity.
            return dValue.ToString("F0");
        }
    }
}
