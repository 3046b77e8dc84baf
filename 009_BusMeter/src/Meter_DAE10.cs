/*
 * Adapts the shared price, account-kind, selling and card-making forms to one family of prepaid
 * meters, whose records are picked out by a fixed list of AK_MeterId values, and converts between
 * those forms, the database and card entities. The overrides split the work by form: SetViewForm
 * and SetFormView lay a form out, CheckInputKey and CheckText validate what was typed,
 * FormatEntity rounds an entity, and the card methods either build a CardEntity or turn a read
 * card back into an AccountEntity. All methods share the inherited INI reader for captions and
 * units and the inherited database helper for lookups. Amounts are kept as whole numbers, prices
 * at three decimals and EleLevel at one decimal.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Both the class and its overrides are sealed. The same meter-id list appears in
    /// SetViewForm(frmAccountDef), CheckText(frmAccountDef), CheckNewCard and GetNewMeterNo, so a
    /// change to the family must be made in all four places.
    /// </summary>
    public sealed class Meter_DAE10 : Meter_Base
    {
       
        #region 电费管理
        /// <summary>
        /// Reduces the price form to a single flat price. The second price table, the date table
        /// and the level group are hidden. The remaining price group and the buttons are moved to
        /// fixed Y positions (100 and 400) so the shortened form has no gap. All four unit labels
        /// get the same Units14 caption.
        /// </summary>
        public sealed override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // 电价管理：隐藏时间表，隐藏电量级别，将价格表1调整到电价管理的主界面，将价格表2和时间表设为不可见
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            // 表具类型对于电价参数不做有效性区分，所有类型统一调控
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The length combo is hidden but still given index 0, so it carries its first entry as
            // the selection instead of none (-1).
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only Price1 gets an upper bound here. Base1, Other1 and Other2 are limited only by
        /// CheckInputKey. double.Parse throws FormatException for empty or non-numeric text instead
        /// of returning false.
        /// </summary>
        public sealed override bool CheckText(frmPriceDef frmPriceDef)
        {
            if(double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds each price field to three decimals by formatting with F3 and parsing back, so
        /// 1.23456 becomes "1.235" and then 1.235. Formatting and parsing both use the current
        /// culture, so the decimal separator survives the round trip.
        /// </summary>
        public sealed override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
        }

        /// <summary>
        /// Returns false for Base1, Other1 or Other2 when CheckBit(box, 3) is true. The 3 matches
        /// the F3 rounding in FormatEntity. Any other box, Price1 included, returns true, so Price1
        /// is bounded only by CheckText.
        /// </summary>
        public sealed override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
            {
                    return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
            {
                    return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
            {
                    return false;
            }
            return true;
        }
        #endregion

        #region 帐户管理
        /// <summary>
        /// Turns the Id box text into an integer string for the AK_Id lookups. " 12 " gives "12",
        /// while empty or non-numeric text gives "-1", so the lookup always receives a number.
        /// </summary>
        private static string ToIdValue(string sText)
        {
            int iValue;
            return int.TryParse(sText.Trim(), out iValue) ? iValue.ToString() : "-1";
        }

        /// <summary>
        /// Prepares the account-kind form in three steps. First it refills the block combo with
        /// four INI captions. Next it decides how the system password box behaves, based on
        /// existing records. Last it switches between edit and new mode depending on whether the Id
        /// already exists. The base layout is applied first so the changes made here take
        /// precedence.
        /// </summary>
        public sealed override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            // 页面预处理，清除并添加控件选项
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            // Reads the kinds of this meter family in AK_Id order and uses only the first row.
            // When such a kind exists, its stored password is shown zero-padded to eight digits
            // (1234 becomes "00001234"), masked and locked, so a new kind is offered the same
            // password as the first one. Otherwise a default is shown in clear text and left
            // editable.
            using (DbDataReader DR_Record = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(1,2,3,4,18,41,58,61)", "order by AK_Id"))
            {
                if (DR_Record.Read())
                {
                    // The (int) cast needs AK_SysPsw to come back as a 32-bit integer; any other
                    // column type throws InvalidCastException.
                    frmAccountDef.txtSysPsw.Text = ((int)DR_Record["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    // A PasswordChar of '\0' turns masking off, so the default is readable and can
                    // be changed.
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }
            // 页面布置
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", ToIdValue(frmAccountDef.txtId.Text)))
                frmAccountDef.cboBlock.Enabled = false;
            else
            {
                // Reached only when no kind with this Id exists yet. The block can still be
                // chosen, the limit and system code get starting values, and the name is copied
                // from the selected meter kind. For an existing kind the block combo stays locked,
                // because CheckText checks for block clashes only when a kind is created.
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // DAE 电量显示差异化修改
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            // The LimitAmount, StoredAmount, OverFlat and StrongPrompt boxes are enabled with
            // Units4 labels. For WeakPrompt only its unit label is enabled. EleLevel uses Units29.
            // The maximum amount and meter number controls are hidden for this family.
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.lblWeakPromptUnits.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units", "Units29");
            frmAccountDef.txtEleLevel.Enabled = true;
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;
        }

        /// <summary>
        /// Validates in form order and stops at the first failure, showing an INI message with the
        /// limit appended. For a new kind (Id not found) it first refuses a block already used by
        /// another kind of this family. Existing kinds skip that check because their block combo is
        /// locked.
        /// </summary>
        public sealed override bool CheckText(frmAccountDef frmAccountDef)
        {
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", ToIdValue(frmAccountDef.txtId.Text)))
            {
                // 基本属性检查
                string[] SM_Table = new string[] { "AccountKind" };
                // The arrays are index-aligned: entry i pairs a column, an operator and a value,
                // and the relation joins it to the next entry; the last relation is empty. The
                // block is the combo index plus one, so the first entry is block 1.
                string[] SM_Column = new string[] { "AK_MeterId", "AK_Block" };
                string[] SM_Value = new string[] { "(1,2,3,4,18,41,58,61)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
                string[] SM_Relation = new string[] {"and", ""};
                string[] SM_Operatic = new string[] {" in ", "="};
                if (m_clsDbOperate.CheckRecord(SM_Table, SM_Column, SM_Operatic, SM_Value, SM_Relation))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            // 各属性范围检查
            // DAE 电量显示差异化修改
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Besides LimitAmount's 9999, StoredAmount, WeakPrompt, OverFlat and StrongPrompt are
            // capped at 99 and EleLevel at 9.9. Each test compares the parsed double, so 99.4 also
            // fails.
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 99.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 9.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "9.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // An empty system code gets its own message before int.Parse runs, because int.Parse
            // throws on empty text. The next check caps the code at 9999, which is four digits.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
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
            // The password must be exactly eight characters, matching the D8 padding used when an
            // existing password is shown.
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds amounts to whole numbers and EleLevel to one decimal by formatting and parsing
        /// back. For example, StoredAmount 12.7 becomes "13" and then 13, and EleLevel 3.46 becomes
        /// 3.5. These precisions match the CheckBit arguments 0 and 1 in CheckInputKey.
        /// </summary>
        public sealed override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // DAE 电量显示差异化修改
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F1"));
        }

        /// <summary>
        /// Uses the same rule as the price form: returns false when CheckBit is true for the box,
        /// with 0 for the five amount boxes and 1 for EleLevel. The system code and password boxes
        /// always return true.
        /// </summary>
        public sealed override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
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
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            return true;
        }
        #endregion 帐户管理
 
        #region 售电管理
        /// <summary>
        /// Rebuilds the account list for the entered user and account kind. ListView.Clear removes
        /// columns as well as items, so the four headers are added again on every call at fixed
        /// pixel widths.
        /// </summary>
        public sealed override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            // 重建帐户列表，并显示余额控件
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user Id box is empty or not a number. The account kind is
            // resolved from its displayed name.
            int m_iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int m_iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // 生成listview标题
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim(),150);
            // Joins UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId = P_Id. It then
            // filters by the price's account kind, the user and enabled accounts.
            string[] SM_Table = new string[] { "UserInfo", "Account", "Price" };
            string[] SM_Column = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] SM_Value = new string[] { "AC_UserId", "P_Id", m_iAccKindId.ToString(), m_iUserId.ToString(), "1" };
            string[] SM_Relation = new string[] { "and", "and", "and", "and", "" };
            string[] SM_Operatic = new string[] { "=", "=", "=", "=", "=" };
            string SM_Else = "order by U_Id";
            using (DbDataReader DR_Account = m_clsDbOperate.GetRecord(SM_Table, new string[] { "*" }, SM_Column, SM_Operatic, SM_Value, SM_Relation, SM_Else))
            {
                // Only the first matching account is listed. The brush flag is shown by name with
                // its raw number kept in Tag. The meter number is zero-padded to seven digits (123
                // becomes "0000123"), and both amounts are rounded to whole units.
                if (DR_Account.Read())
                {
                    ListViewItem listItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)DR_Account["AC_BrushFlag"]).Trim());
                    listItem.Tag = (int)DR_Account["AC_BrushFlag"];
                    listItem.SubItems.Add(double.Parse(DR_Account["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    listItem.SubItems.Add(int.Parse(DR_Account["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    listItem.SubItems.Add(double.Parse(DR_Account["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                }
            }
            // DAE 总表显示
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            // DAE 电量显示差异化修改
            frmSellDef.txtAmount.Visible = true;
            // Sales are entered as an amount in a free text box with a Units4 label instead of
            // through the amount combo. Both the amount and money boxes are editable, and the
            // last-balance and balance fields shown above are made visible.
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
        }

        /// <summary>
        /// Decides whether a card fits the user's current account of this meter family. A new card
        /// (kind 0) passes only when the user has no enabled account of the family. A user card
        /// (kind 1) passes only when its meter number equals that account's AC_MeterNo. Any other
        /// card kind returns false.
        /// </summary>
        public sealed override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int m_iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string SR_Else = "AC_MeterNo";

            // 初始化操作使用的数组
            string[] SM_Table = new string[] { "UserInfo", "Account", "Price", "AccountKind" };
            // Extends the selling join with AccountKind on P_AccKindId = AK_Id and restricts
            // AK_MeterId to the family list, so accounts of other meter families are not counted.
            string[] SM_Column = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] SM_Value = new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", m_iUserId.ToString(), "1" };
            string[] SM_Operatic = new string[] { "=", "=", "=", " in ", "=", "=" };
            string[] SM_Relation = new string[] { "and", "and", "and", "and", "and", "" };
            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(SM_Table, SM_Column, SM_Operatic, SM_Value, SM_Relation))
                    return false;
                else
                    return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // Reads AC_MeterNo, named by SR_Else, through the same join as the kind-0 check.
                // int.Parse throws if the returned text is not numeric.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(SM_Table, SR_Else, SM_Column, SM_Operatic, SM_Value, SM_Relation, "-1")))
                    return false;
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the sale amount typed on the selling form and shows the INI message on the first
        /// failure.
        /// </summary>
        public sealed override bool CheckText(frmSellDef frmSellDef)
        {
            int m_iNumber = 0;

            // DAE 增减用电量小数位数
            int m_iLen = frmSellDef.txtAmount.Text.Trim().Length;
            // With m_iNumber at 0 no decimals are allowed, so a comma or dot may appear only as
            // the last character. For "12.5" the length is 4 and the dot is at 2; since 2 < 4 - 1
            // the amount is rejected. For "12." the dot at 2 is not below 3, so it passes.
            if ((frmSellDef.txtAmount.Text.IndexOf(',') < (m_iLen - (m_iNumber + 1))) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ((frmSellDef.txtAmount.Text.IndexOf('.') < (m_iLen - (m_iNumber + 1))) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The limit is AK_LimitAmount of the account kind named in the combo, and the name
            // goes through ToDbString before entering the query. An amount equal to the limit is
            // accepted; only a larger one is refused.
            double m_dLimit = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > m_dLimit)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + m_dLimit.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        #endregion

        #region 元表管理
        /// <summary>
        /// Builds a user card (kind 1) for a sale. The meter number comes from the caller, and the
        /// block and system password come from the account kind named on the form. The sale's
        /// ChargeAmount and SavingNo go only into the meter parameter set matching the block, with
        /// close date 0. A block outside 1 to 4 leaves all four sets untouched.
        /// </summary>
        public sealed override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();            
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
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
        /// Returns the meter number of the user's existing enabled account of this family, found
        /// through the same four-table join as CheckNewCard. Only when there is none is a new
        /// number produced from GetMaxValue plus one.
        /// </summary>
        public sealed override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int m_iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] SM_Table = new string[] { "UserInfo", "Account", "Price", "AccountKind" };
            string[] SM_Column = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] SM_Value = new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", m_iUserId.ToString(), "1" };
            string[] SM_Operatic = new string[] { "=", "=", "=", " in ", "=", "=" };
            string[] SM_Relation = new string[] { "and", "and", "and", "and", "and", "" };
            string SM_Else = "order by U_Id";
            using (DbDataReader DR_Account = m_clsDbOperate.GetRecord(SM_Table, new string[] { "*" }, SM_Column, SM_Operatic, SM_Value, SM_Relation, SM_Else))
            {
                if (DR_Account.Read())
                {
                    return (int)DR_Account["AC_MeterNo"];
                }
            }
            // A new Random is created on each call. Next(25) yields 0 to 24, so the floor argument
            // passed to GetMaxValue is one of 0, 2000 and so on up to 48000; a roll of 7, for
            // example, gives 14000.
            Random random = new Random();
            int iMeterNoMin = random.Next(25) * 2000;
            return ((int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iMeterNoMin) + 1);
        }

        /// <summary>
        /// The card balance for a sale is the typed amount, not the money, and is parsed the same
        /// way CheckText parsed it.
        /// </summary>
        public sealed override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Rebuilds account data after a card is read. The user is found from the card's meter
        /// number among enabled accounts. The account Id and price Id then come from that user's
        /// enabled account of the given kind, and the stored row supplies the leave amount, enabled
        /// flag, serial and start code. Finally, the card's parameter set for the kind's block
        /// decides the brush flag and amounts.
        /// </summary>
        public sealed override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAE_Account = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
            using (DbDataReader DR_AccountInfo = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (DR_AccountInfo.Read())
                {
                    clsAE_Account.UserId = int.Parse(DR_AccountInfo["AC_UserId"].ToString());
                }
                else
                {
                    // No enabled account uses the card's meter number, so -1 is carried into the
                    // following join as the user value.
                    clsAE_Account.UserId = -1;
                }
            }
            string[] SM_Table = new string[] { "UserInfo", "Account", "Price" };
            string[] SM_Column = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] SM_Value = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAE_Account.UserId.ToString(), "1" };
            string[] SM_Relation = new string[] { "and", "and", "and", "and", "" };
            string[] SM_Operatic = new string[] { "=", "=", "=", "=", "=" };
            // Id and PriceId are read from the same join with two separate queries.
            clsAE_Account.Id = int.Parse(m_clsDbOperate.GetFieldValue(SM_Table, "AC_Id", SM_Column, SM_Operatic, SM_Value, SM_Relation, "-1"));
            clsAE_Account.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(SM_Table, "P_Id", SM_Column, SM_Operatic, SM_Value, SM_Relation, "-1"));
            clsAE_Account.MeterNo = clsCardEntity.m_iMeterNo;
            using (DbDataReader DR_Account = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAE_Account.Id.ToString(), "order by AC_Id"))
            {
                if (DR_Account.Read())
                {
                    // The stored leave amount is only a starting value; a return flag of 1 below
                    // replaces it with the card's reading.
                    clsAE_Account.LeaveAmount = double.Parse(DR_Account["AC_LeaveAmount"].ToString());
                    clsAE_Account.Enabled = (int)DR_Account["AC_Enabled"];
                    clsAE_Account.MeterSn = DR_Account["AC_MeterSn"].ToString().Trim();
                    clsAE_Account.StartCode = double.Parse(DR_Account["AC_StartCode"].ToString());
                }
            }
            // For the kind's block, a return flag of 1 takes the leave amount read back from the
            // card and sets CardLeave to 0. Any other flag keeps the stored leave amount and
            // records the amount written to the card as CardLeave. A block outside 1 to 4 leaves
            // BrushFlag and CardLeave unset here.
            if (iBlock == 1)
            {
                clsAE_Account.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAE_Account.BrushFlag == 1)
                {
                    clsAE_Account.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAE_Account.CardLeave = 0;
                }
                else
                {
                    clsAE_Account.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                clsAE_Account.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAE_Account.BrushFlag == 1)
                {
                    clsAE_Account.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAE_Account.CardLeave = 0;
                }
                else
                {
                    clsAE_Account.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 3)
            {
                clsAE_Account.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAE_Account.BrushFlag == 1)
                {
                    clsAE_Account.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAE_Account.CardLeave = 0;
                }
                else
                {
                    clsAE_Account.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 4)
            {
                clsAE_Account.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (clsAE_Account.BrushFlag == 1)
                {
                    clsAE_Account.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAE_Account.CardLeave = 0;
                }
                else
                {
                    clsAE_Account.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            return clsAE_Account;
        }
        #endregion

        #region 制卡管理
        /// <summary>
        /// Applies the base layout, hides the date-time group and lifts the three buttons by 50
        /// pixels into the freed space. The card kind combo is refilled with four entries in a
        /// fixed order, which GetCardEntity maps to card kinds 0, 2, 3 and 100.
        /// </summary>
        public sealed override void SetViewForm(frmCardDef frmCardDef)
        {
            // 按图样重新布局
            base.SetViewForm(frmCardDef);
            frmCardDef.grpDateTime.Visible = false;
            frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard16").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard32").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
                frmCardDef.cboCardKind.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads each system parameter of the account kind named on the form with its own
        /// GetFieldValue query, all keyed by AK_Id.
        /// </summary>
        public sealed override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // DAE 电量显示差异化修改
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // EleLevel is the last value read. The meter kind computed next packs the block into
            // the high nibble as 0x01 | ((block - 1) << 4), so block 1 gives 0x01 and block 3
            // gives 0x21.
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 此处直接设置系统参数--基本表标志
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 0x01 | ((clsCardEntity.m_iOperateBlock - 1) << 4);
            // 以下计算制卡类型
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                // Maps combo index to card kind: index 0 gives 0, 1 gives 2, 2 gives 3 and 3 gives
                // 100. No selection (-1) or any other index gives -1.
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
                    clsCardEntity.m_iCardKind = 100;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Shows a card that was read, always starting with a card kind row. A set card (kind 2)
        /// adds its system code (4 digits), password (8 digits), amounts with Units4, and EleLevel
        /// with one decimal and Units29. A clear card (kind 3) adds only the system code. Kind 100,
        /// which GetCardEntity can produce, falls to the default branch and gets the unknown label.
        /// </summary>
        public sealed override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem listItem;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    // 设置卡显示系统参数
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    // DAE 电量显示差异化修改
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units29").Trim());
                    break;
                case 3:
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// Returns the unit caption for amounts on this meter family, the same Units4 key used by
        /// the form labels.
        /// </summary>
        public sealed override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }
        /// <summary>
        /// Formats amounts as whole units, consistent with the F0 rounding in FormatEntity: 12.4
        /// gives "12" and 12.6 gives "13".
        /// </summary>
        public sealed override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }
        #endregion 制卡管理
    }
}
