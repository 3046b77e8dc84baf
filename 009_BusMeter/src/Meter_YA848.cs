/*
 * Adapts the shared price, account-kind, selling and card forms to the account kinds whose
 * AK_MeterId is in the list (1,2,3,4,18,41,58,61), by overriding the Meter_Base methods. Each
 * override may call the base version first. It then shows, hides or relabels controls, checks
 * typed text, rounds entity fields, and reads records through m_clsDbOperate and label text
 * through m_clsIniFile. Each account kind owns one of four card blocks (AK_Block 1 to 4), and that
 * block number decides which m_clsMeterPara1..4 set a card write fills and a card read is taken
 * from. On the sell form, CheckNewCard and GetNewMeterNo run the same four-table join,
 * GetCardEntity fills the block's write set, and GetAccountEntity reads the block's returned
 * values back. On the card form, the combo order set in SetViewForm must match the index switch in
 * GetCardEntity.
 */
using System;
using System.Windows.Forms;
using Brametia.Files;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed override set used by every form below; it keeps no state of its own beyond the
    /// m_clsIniFile and m_clsDbOperate members it reads from the base class.
    /// </summary>
    public sealed class Meter_YA848:Meter_Base
    {
        /// <summary>
        /// 设置视图窗体参数
        /// </summary>
        /// <param name="frmPriceDef">价格视图窗体</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //隐藏部分控件
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            //设置部分控件的显示文本
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Only the Y coordinate changes: the first price group moves to y=100 and both buttons
            // to y=400, each keeping its current X.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            // The price-length selector is hidden but still given index 0, so its SelectedIndex
            // reads 0 rather than -1 while it is out of view.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 检查视图窗体中的文本内容是否合法
        /// </summary>
        /// <param name="frmPriceDef">价格视图窗体</param>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            //价格文本框
            if(double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // Only txtPrice1 has an upper bound here. double.Parse throws FormatException on
                // empty or non-numeric text before this branch is reached, and a value such as
                // 1000 exceeds 999.99, so it shows Message5 with the limit text appended.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Prices of 999.99 or less pass, including zero and negative values.
            return true;
        }

        /// <summary>
        /// 格式化价格实体
        /// </summary>
        /// <param name="clsPrice">价格实体</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each amount is rounded to two places by formatting with F2 and parsing the text
            // back, so 3.14159 becomes 3.14. Both steps use the current culture, so the decimal
            // separator round-trips.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// 键盘处理函数
        /// </summary>
        /// <param name="frmPriceDef">价格定义窗体</param>
        /// <param name="txtTextBox">文本框</param>
        /// <returns></returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            //开户费文本框
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                // Fields are matched by Name, not by reference. CheckBit gets 2, the same number
                // of places FormatEntity keeps for these fields, and a true result from it makes
                // this method return false.
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            //水价1文本框
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                // Same rule as the base field, for the first other amount.
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            //水价2文本框
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                // Same rule again, for the second other amount.
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            // Any text box not named above passes with true.
            return true;
        }

        /// <summary>
        /// 设置视图窗体参数
        /// </summary>
        /// <param name="frmAccountDef">户头视图窗体</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            //设置基类中的内容
            base.SetViewForm(frmAccountDef);
            //设置控件
            frmAccountDef.cboMeterNum.Items.Clear();
            // The block list is rebuilt from Num1..Num4 in that order. CheckText takes the
            // selected index plus one as the AK_Block value, so index 0 stands for block 1 and
            // index 3 for block 4.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // Loads every account kind whose AK_MeterId is in the fixed list, ordered by AK_Id.
            // Only the first row is read, so the kind with the lowest AK_Id supplies the password
            // shown.
            using (System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(1,2,3,4,18,41,58,61)", "order by AK_Id"))
            {
                if (clsReader.Read())
                {
                    // When such a kind exists, its AK_SysPsw is shown zero-padded to eight digits
                    // (1234 gives 00001234), masked and disabled, so the user cannot edit the
                    // password shown.
                    frmAccountDef.txtSysPsw.Text = ((int)clsReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // When no matching kind exists, a fixed default is shown in clear text ('\0'
                    // removes the mask) and left editable.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // An AK_Id that is already stored means an existing kind is open, so its block is
            // locked. Otherwise the form is prepared for a new kind with default limits.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                // For a new kind the defaults below must stay within the bounds CheckText
                // enforces: 9999 for the limit, a four-digit code, and 9.9 for the no-reason use.
                frmAccountDef.cboBlock.Enabled = true;
                //默认参数
                //限量
                frmAccountDef.txtLimitAmount.Text = "9999";
                //系统代码
                frmAccountDef.txtSysCode.Text = "7781";
                //无故用ML
                frmAccountDef.txtMaxAmount.Text = "9.9";
                // A new kind is named after the meter kind chosen in the combo; the user can still
                // change it.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            //设置部分控件的显示文本
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // (char)45 is the hyphen, so the strong-prompt and level boxes mask their text with
            // dashes and are disabled.
            frmAccountDef.txtStrongPrompt.PasswordChar = (char)45;
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = (char)45;
            frmAccountDef.txtEleLevel.Enabled = false;
            // The no-reason use field and its two labels are made visible and labelled with
            // Units2, because this kind edits it.
            frmAccountDef.lblMaxAmount.Visible = true;
            frmAccountDef.lblMaxAmountUnits.Visible = true;
            frmAccountDef.txtMaxAmount.Visible = true;
            frmAccountDef.lblMaxAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtSysCode.Enabled = true;
            // The meter-number combo, cleared at the start, is hidden along with its label.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account-kind form in a fixed order and stops at the first failure, showing
        /// that check's message and returning false. double.Parse and int.Parse throw on empty or
        /// non-numeric text in any checked box.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //检查基本参数的合法性
            //检查用户序号的有效性
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                // The arrays line up by position: field i is compared to value i with relation i,
                // and link i joins it to the next condition. The condition reads AK_MeterId in
                // (...) and AK_Block = n, with n the selected index plus one (block 2 for index
                // 1).
                string[] sCustomCreateTable = new string[] { "AccountKind" };
                string[] sCustomCreateField = new string[] { "AK_MeterId", "AK_Block" };
                string[] sCustomCreateValue = new string[] { "(1,2,3,4,18,41,58,61)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
                string[] sCustomCreateLink = new string[] { "and", "" };
                string[] sCustomCreateRelation = new string[] { " in ", "=" };

                if (m_clsDbOperate.CheckRecord(sCustomCreateTable, sCustomCreateField, sCustomCreateRelation, sCustomCreateValue, sCustomCreateLink) == true)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            //检查限量的合法性
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > (double)9999)
            {
                // A limit of 10000 fails here, before the stored amount is looked at; exactly 9999
                // passes.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查储值量的合法性
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > (double)99)
            {
                // The stored amount, weak prompt and over-flat days each allow at most 99.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查弱提示的合法性
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > (double)99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查超平日数的合法性
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > (double)99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查最大无故用量的合法性
            if (double.Parse(frmAccountDef.txtMaxAmount.Text) > (double)9.9)
            {
                // The no-reason use allows one decimal, matching F1 in FormatEntity: 9.95 exceeds
                // 9.9 and fails, and 9.9 passes.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message25") + "9.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查系统代码的合法性
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // Empty system code text is caught before int.Parse, which would throw on an empty
                // string.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Codes up to 9999 pass, so a valid code fits the four-digit D4 form FillView shows.
            if (int.Parse(frmAccountDef.txtSysCode.Text) > (int)9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查系统密码的合法性
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The password must be exactly eight characters, the same width as the D8 form
            // SetViewForm fills in.
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four whole-unit amounts to integers with F0 (12.7 becomes 13) and the
        /// no-reason use to one place with F1 (9.94 becomes 9.9). Each value is formatted and
        /// parsed back in the current culture.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.MaxAmount = double.Parse(clsAccountKind.MaxAmount.ToString("F1"));
        }

        /// <summary>
        /// Runs CheckBit on the matching amount box, with 0 for the whole-number fields and 1 for
        /// txtMaxAmount, the same places FormatEntity rounds them to. It returns false when
        /// CheckBit returns true, and true for any other box.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            //限量文本框
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            //储值量文本框
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            //弱提示文本框
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            //超平日数文本框
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            //最大无故用量文本框
            if (frmAccountDef.txtMaxAmount.Name == txtTextBox.Name)
            {
                // Only the no-reason use box gets 1, because it keeps one decimal place.
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设置视图窗体参数
        /// </summary>
        /// <param name="frmSellDef">出售窗体</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            //设置基类中的内容
            base.SetFormView(frmSellDef);
            // ListView.Clear removes the columns as well as the items, so the eight columns are
            // added afresh on every call. The two amount headers have the Units2 unit appended.
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws FormatException if the user id box is empty or not numeric.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            //设置列比
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            //显示器
            string[] sTable = new string[] { "*" };
            // Joins UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId = P_Id. It
            // keeps rows with P_AccKindId equal to the chosen kind, U_Id equal to the user and
            // AC_Enabled = 1.
            string[] sCustomCreateTable = new string[] { "UserInfo", "Account", "Price" };
            string[] sCustomCreateField = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sCustomCreateValue = new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), iUserId.ToString(), "1" };
            string[] sCustomCreateLink = new string[] { "and", "and", "and", "and", "" };
            string[] sCustomCreateRelation = new string[] { "=", "=", "=", "=", "=" };
            string sCustomOrderField = "order by U_Id";
            using (System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord(sCustomCreateTable, sTable, sCustomCreateField, sCustomCreateRelation, sCustomCreateValue, sCustomCreateLink, sCustomOrderField))
            {
                // Only the first matching account is shown. With no row, the list keeps just its
                // headers.
                if (clsReader.Read())
                {
                    // The brush flag is shown by name, while the raw number is kept in Tag beside
                    // it.
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsReader["AC_BrushFlag"]).Trim());
                    item.Tag = (int)clsReader["AC_BrushFlag"];
                    item.SubItems.Add(double.Parse(clsReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // Meter numbers are padded to seven digits, so 1234 shows as 0001234. Both
                    // amount columns show whole numbers through F0.
                    item.SubItems.Add(int.Parse(clsReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    item.SubItems.Add(double.Parse(clsReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsReader["AC_MotStatus"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsReader["AC_OverFlat"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsReader["AC_Electric"]).Trim());
                    // The last column, headed by the AC_StallStatus label, is filled from
                    // AC_OtherFlag through MotFlagToName.
                    item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsReader["AC_OtherFlag"]).Trim());
                }
            }

            //设置基类的内容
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

        /// <summary>
        /// 出售新户检查
        /// </summary>
        /// <param name="frmSellDef">出售窗体</param>
        /// <param name="clsCardEntity">卡实体</param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Parses the user id the same way as SetFormView and throws on empty text.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            // Adds AccountKind through P_AccKindId = AK_Id and limits AK_MeterId to the fixed
            // list. The query therefore finds the user's enabled accounts of any kind in this
            // list, not only the kind in the combo.
            string[] sCustomCreateTable = new string[] { "UserInfo", "Account", "Price","AccountKind" };
            string[] sCustomCreateField = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"};
            string[] sCustomCreateValue = new string[] { "AC_UserId", "P_Id", "AK_Id","(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" };
            string[] sCustomCreateLink = new string[] { "and", "and", "and", "and", "and", ""};
            string[] sCustomCreateRelation = new string[] { "=", "=", "=", " in ", "=", "=" };

            // A new card is allowed only while the user has no such account yet, so the first
            // meter is issued once per user.
            if (clsCardEntity.m_iCardKind == (int)CardKind_YA040.eNEW)
            {
                if (m_clsDbOperate.CheckRecord(sCustomCreateTable, sCustomCreateField,sCustomCreateRelation,sCustomCreateValue,sCustomCreateLink))
                {
                    //电表存在则不允许该操作
                    return false;
                }
                else
                {
                    //电表不存则允许该操作
                    return true;
                }
            }
            else if (clsCardEntity.m_iCardKind == (int)CardKind_YA040.eUSER)
            {
                // A user card passes only when its meter number equals the AC_MeterNo from the
                // same join. For example, card 1234 against a stored 1235 is refused.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(sCustomCreateTable, "AC_MeterNo", sCustomCreateField, sCustomCreateRelation, sCustomCreateValue, sCustomCreateLink, "-1")))
                {
                    //表号不符则不允许该操作
                    return false;
                }
                else
                {
                    //表号相符则允许该操作
                    return true;
                }
            }
            // Every other card kind is refused.
            return false;
        }

        /// <summary>
        /// 检查文本内容是否合法
        /// </summary>
        /// <param name="frmSellDef">出售窗体</param>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            //检查充值量是否合法
            int iCount1 = 0;
            // iCount1 is zero, so the bound is length - 1. A comma or dot anywhere but the last
            // character is refused: in 12.5 the dot is at index 2, below the bound 3, so it fails,
            // while 12. passes.
            int iCount2 = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iCount2 - iCount1 - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iCount2 - iCount1 - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The upper bound is AK_LimitAmount of the kind whose AK_Name matches the combo text,
            // quoted through ToDbString.
            double dLmtAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // An amount of 150 against a limit of 100 shows Message19 followed by 100 and returns
            // false; an amount equal to the limit passes.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLmtAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLmtAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取卡实体
        /// </summary>
        /// <param name="frmSellDef">出售窗体</param>
        /// <param name="clsDetailEntity">交易实体</param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity,int iMeterNo)
        {
            // Builds a user card for the passed meter number. The block and system password come
            // from the account kind named in the combo.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = (int)CardKind_YA040.eUSER;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Only the set for the kind's own block receives the charge amount, the saving number
            // and the eNO_WORK_DAY close date. A block outside 1 to 4 leaves all four write sets
            // as the constructor made them.
            if (clsCardEntity.m_iOperateBlock == 1)//第1区
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate = (int)CloseDate_YA040.eNO_WORK_DAY;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)//第2区
            {
                // Same fields as block 1, written into m_clsMeterPara2.
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate = (int)CloseDate_YA040.eNO_WORK_DAY;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)//第3区
            {
                // Same fields, written into m_clsMeterPara3.
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate = (int)CloseDate_YA040.eNO_WORK_DAY;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)//第4区
            {
                // Same fields, written into m_clsMeterPara4.
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate = (int)CloseDate_YA040.eNO_WORK_DAY;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// 获取新电表号
        /// </summary>
        /// <param name="frmSellDef">出售窗体</param>
        /// <returns></returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Parses the user id; int.Parse throws on empty or non-numeric text.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string sMeterNo;
            //设置定制显示内容
            string[] sTable = new string[] { "*" };
            // Same join and filters as CheckNewCard, so a user who already holds an enabled
            // account in the meter list keeps its meter number.
            string[] sCustomCreateTable = new string[] { "UserInfo", "Account", "Price", "AccountKind" };
            string[] sCustomCreateField = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] sCustomCreateValue = new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" };
            string[] sCustomCreateLink = new string[] { "and", "and", "and", "and", "and", "" };
            string[] sCustomCreateRelation = new string[] { "=", "=", "=", " in ", "=", "=" };
            string sCustomOrderField = "order by U_Id";
            using (System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord(sCustomCreateTable, sTable, sCustomCreateField, sCustomCreateRelation, sCustomCreateValue, sCustomCreateLink, sCustomOrderField))
            {
                if (clsReader.Read())
                {
                    // An existing meter number is turned into text here and parsed back to an int
                    // on return.
                    sMeterNo = ((int)clsReader["AC_MeterNo"]).ToString();
                }
                else
                {
                    // With no account yet, a random base is chosen: Next(25) gives 0 to 24, and
                    // times 2000 that is 0, 2000 and so on up to 48000. For example, 3 gives a
                    // base of 6000, and the method returns GetMaxValue's result for that base plus
                    // one.
                    Random random = new Random();
                    int iBasic1, iBasic2;
                    iBasic1 = random.Next(25) * 2000;
                    iBasic2 = (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iBasic1)+1;
                    return  iBasic2;
                }
            }
            return int.Parse(sMeterNo);
        }

        /// <summary>
        /// 获取卡剩金额
        /// </summary>
        /// <param name="frmSellDef">出售窗体</param>
        /// <returns></returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is simply the typed amount; double.Parse throws on empty or
            // non-numeric text.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// 新卡写入参数
        /// </summary>
        /// <param name="clsCardEntity">卡实体</param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Builds the account record to store after a card operation. It starts from the saved
            // account row and then applies values the card returned for the kind's block.
            AccountEntity clsAccountEntity = new AccountEntity();
            // The block number comes from AK_Block of the passed kind id and picks which
            // m_clsMeterPara set is read below.
            int iOpBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

            // The owner is the user whose enabled account carries the card's meter number. If none
            // is found, UserId is set to -1 and then used as-is in the next query.
            using (System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(clsReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            string[] sCustomCreateTable = new string[] { "UserInfo", "Account", "Price" };
            string[] sCustomCFieldName = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sCustomCreateValue = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] sCustomCreateLink = new string[] { "and", "and", "and", "and", "" };
            string[] sCustomCreateRelation = new string[] { "=", "=", "=", "=", "=" };
            // The account id and price id come from the same three-table join the sell form uses,
            // keyed by kind and user. int.Parse throws if the returned text is not numeric.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(sCustomCreateTable, "AC_Id", sCustomCFieldName, sCustomCreateRelation, sCustomCreateValue, sCustomCreateLink, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(sCustomCreateTable, "P_Id", sCustomCFieldName, sCustomCreateRelation, sCustomCreateValue, sCustomCreateLink, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            //回写参数改变
            using (System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsReader.Read())
                {
                    clsAccountEntity.MotStatus = (int)clsReader["AC_MotStatus"];
                    clsAccountEntity.OverFlat = (int)clsReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)clsReader["AC_Electric"];
                    clsAccountEntity.OtherFlag = (int)clsReader["AC_OtherFlag"];
                    clsAccountEntity.LeaveAmount = double.Parse(clsReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.Enabled = (int)clsReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(clsReader["AC_StartCode"].ToString());
                }
            }
            // When the block's return flag is 1, its read set replaces the four status fields and
            // LeaveAmount, and CardLeave is reset to 0. Otherwise only CardLeave changes, becoming
            // the amount written to that block.
            if (iOpBlock == 1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                    // A non-zero OverFlat stores the reading as negative: a reading of 35 with
                    // OverFlat 1 gives a LeaveAmount of -35, and with OverFlat 0 it stays 35.
                    if (clsAccountEntity.OverFlat == 0)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iOpBlock == 2)
            {
                // Same rules as block 1, reading m_clsMeterPara2.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
                    if (clsAccountEntity.OverFlat == 0)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iOpBlock == 3)
            {
                // Same rules, reading m_clsMeterPara3.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
                    if (clsAccountEntity.OverFlat == 0)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iOpBlock == 4)
            {
                // Same rules, reading m_clsMeterPara4. A block outside 1 to 4 leaves BrushFlag and
                // CardLeave as the constructor set them.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
                    if (clsAccountEntity.OverFlat == 0)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            return clsAccountEntity;
        }

        /// <summary>
        /// 设置视图窗体参数
        /// </summary>
        /// <param name="frmCardDef">卡视图窗体</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            //设置基类中的内容
            base.SetViewForm(frmCardDef);
            //设置概述
            frmCardDef.cboCardKind.Items.Clear();
            // The item order is fixed. GetCardEntity maps SelectedIndex 0 to 8 onto eNEW, eSET,
            // eCLEAR, eCHECK, eSTATE, eVALUE, eTIME, eCLEARING and eLOST, so adding or reordering
            // items here changes which card kind is produced.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard16").Trim()); //新电表写卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());   //参数设置卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());  //清行度卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());  //抄表卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim()); //状态卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());  //回传卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());   //对时卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim()); //结算卡
            // The NewCard32 entry sits at index 8 and is mapped to eLOST.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard32").Trim());//挂失卡
            // Nine items were just added, so the first item is always selected here.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 获取卡参数
        /// </summary>
        /// <param name="frmCardDef">卡视图窗体</param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Fills the system parameters from the kind named in txtAccountKind, with one query
            // per column. Every value goes through Trim and then int.Parse or double.Parse.
            CardEntity clsCardEntity = new CardEntity();
            int iKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dMaxAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MaxAmount", "AK_Id", "=", iKindId.ToString(), "-1").Trim());
            // The block number minus one is shifted left four bits and ORed with eMETER_TYPE:
            // block 3 adds 2 << 4 = 32, and block 1 adds nothing.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = (int)MeterKind_YA040.eMETER_TYPE | ((clsCardEntity.m_iOperateBlock - 1) << 4);
            // The date parts come from dtpDate and the time of day from dtpTime, so the two
            // pickers are combined into one time set.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eNEW;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eSET;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eCLEAR;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eCHECK;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eSTATE;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eVALUE;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eTIME;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eCLEARING;
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = (int)CardKind_YA040.eLOST;
                    break;
                // With no selection (index -1), the card kind is set to -1.
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// 填充视图窗体参数
        /// </summary>
        /// <param name="frmCardDef">卡视图窗体</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Rebuilds the list as name and value rows. Every case starts with a card-kind row
            // whose label and value come from the CardKind section.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem clsListViewItem;
            switch (clsCardEntity.m_iCardKind)
            {
                case (int)CardKind_YA040.eNEW://写卡 新卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());//卡种
                    break;
                case (int)CardKind_YA040.eUSER://用户卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());//卡种
                    break;
                // A set card lists every system parameter. The code is padded to four digits and
                // the password to eight, and the amounts use F0 with the Units2 unit, except the
                // no-reason use, which uses F1.
                case (int)CardKind_YA040.eSET://设置参数卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));//系统密码
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());//超平日数
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());//弱提醒
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());//限量
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());//储值
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_MaxAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dMaxAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());//无故用
                    break;
                // The clear, check, state, value and clearing cards each show only the system code
                // after the kind row.
                case (int)CardKind_YA040.eCLEAR://清零卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    break;
                case (int)CardKind_YA040.eCHECK://抄表卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    break;
                case (int)CardKind_YA040.eSTATE://状态卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    break;
                case (int)CardKind_YA040.eVALUE://数值卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    break;
                // A time card adds six more rows, one for each date and time part, labelled from
                // Units21 to Units26 and shown without padding.
                case (int)CardKind_YA040.eTIME://对时卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());//年
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());//月
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());//日
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());//时
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());//分
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());//秒
                    break;
                case (int)CardKind_YA040.eCLEARING://结算卡
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());//卡种
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));//系统代码
                    break;
                // Any kind without its own case shows the UnknowCard label; eLOST, which
                // GetCardEntity can produce, falls here.
                default:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());//卡种
                    break;
            }
        }

        /// <summary>
        /// 获取单位
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // Returns the same Units2 entry that labels the amount fields on the forms above.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 格式化显示
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
            // Formats amounts as whole numbers: 15.6 gives 16, matching the F0 rounding used for
            // stored amounts.
            return dValue.ToString("F0");
        }
    }
}
