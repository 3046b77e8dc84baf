/*
 * Tailors shared meter screens to one meter model by overriding base hooks for four windows: price
 * definition, account definition, selling, and card issuing. For each window it lays out the
 * controls, checks the typed values, and rounds entity fields. It also builds card and account
 * entities from form input and database rows. Display text and units come from the inherited
 * m_clsIniFile, and every lookup goes through the inherited m_clsDbOperate. The card kind list
 * filled in SetViewForm(frmCardDef), the index-to-code switch in GetCardEntity(frmCardDef) and the
 * code switch in FillView must stay in step, because a combo position becomes a code and the code
 * picks the rows shown.
 */
using System;
using System.Windows.Forms;

using Bus.Entity;

using Brametia.Files;

using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// ralsalia
    /// </summary>
    public sealed class Meter_YA870 : Meter_Base
    {
        #region 价格定义

        /// <summary>
        /// 设置窗体控件样式
        /// </summary>
        /// <param name="frmPriceDef">价格定义窗口</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //隐藏无用控件
            frmPriceDef.grpEleLevel.Visible = false;
            // With the level and date groups hidden, the form only shows the tier prices, ton
            // limits and other fees that CheckText and CheckInputKey below work on.
            frmPriceDef.grpDate.Visible = false;

            // Shows the second price group with a third tier (base, price) and a second ton limit,
            // because CheckText reads txtBase3, txtPrice3 and txtTon2 and would check hidden boxes
            // otherwise.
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

            //设置控符
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                    //单位
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                    //单位
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                    //单位
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                    //单位
            // The two ton unit labels use the Units2 key, and every base, price and other label
            // uses Units12. Each label makes its own ReadFile call on the same key.
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();                       //单位
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                     //单位
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();                       //单位
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                     //单位
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                    //单位
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();                     //单位

            //重新设置位置
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            // Both buttons are pinned at y=460 and grpPrice1 at y=50. Only the X coordinates are
            // kept from the designer layout.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            // The height is reduced from its current value rather than set, so calling this method
            // twice on the same form shrinks grpPrice2 by 300 pixels in total.
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

            // The price length selector is hidden, and its index is forced below, so the length
            // never depends on user choice for this meter.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // SelectedIndex 2 needs at least three items in cboPriceLen, otherwise WinForms throws
            // ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        /// <summary>
        /// 检查非法文字
        /// </summary>
        /// <param name="frmPriceDef">价格定义窗口</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Checks run in a fixed order, and the first failure shows its message and returns
            // false, so the user sees one problem at a time. The limit text is appended to the
            // message, for example "99.99". double.Parse is called directly, so empty or
            // non-numeric text throws FormatException instead of returning false.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Trim makes a box holding only spaces count as empty. The base text itself is never
            // parsed here.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The limit is inclusive: 99.99 passes and 100 fails. Negative values pass this check.
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Ton limits are capped at 99 whole units, so 99 passes but 99.5 fails. Whole numbers
            // are also enforced by CheckInputKey's 0 digits and FormatEntity's F0.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon2.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The zero checks come after the range checks, so a price of 0 first passes the 99.99
            // test and is then rejected here. Only tiers 2 and 3 must be non-zero, so Price1 may
            // be 0.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 格式化价格实体
        /// </summary>
        /// <param name="clsPrice">价格实体类</param>
        /// <returns>具体表类中实现</returns>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds each field by formatting it as text and parsing it back with the current
            // culture on both sides, so the round trip also holds where the decimal separator is a
            // comma. For example 3.14159 becomes "3.14" and then 3.14.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            // Ton values round to whole numbers, so 12.6 becomes "13" and then 13, in line with
            // the 0-digit input rule.
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
        }

        /// <summary>
        /// 检验输入的字符长度
        /// </summary>
        /// <param name="frmPriceDef">价格定义窗口</param>
        /// <param name="txtTextBox">输入的文本框</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Controls are matched by Name, not by reference, so the result depends on the passed
            // box having the same Name as the form's control. The box is rejected (false) when
            // CheckBit returns true. Base and other boxes are called with 2 and ton boxes with 0,
            // matching the F2 and F0 rounding in FormatEntity.
            if ((frmPriceDef.txtBase1.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }

            if ((frmPriceDef.txtBase3.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }

            // Price boxes do not appear in this list, so for them the method falls through to
            // true.
            if ((frmPriceDef.txtTon1.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if ((frmPriceDef.txtTon2.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            // The two "other" boxes follow the same 2-digit rule as the base boxes, matching their
            // F2 rounding.
            if ((frmPriceDef.txtOther1.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }

            if ((frmPriceDef.txtOther2.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region 账户定义

        /// <summary>
        /// 设置窗体控件样式
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗口</param>
        /// <returns>具体表类中实现</returns>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first so the shared layout exists, and then the steps below
            // override what this meter needs.
            base.SetViewForm(frmAccountDef);   //先执行父类的SetViewForm方法使其父类的所有类型的表都可以支持

            // The meter number list is emptied here and hidden at the end, so no meter number can
            // be picked in this window.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Only one block entry is added, so a selected block always has index 0. CheckText
            // turns that index into the AK_Block value "1".
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // No AccountKind row with this AK_Id means a new account kind is being created.
            // Defaults are filled in, and PasswordChar '\0' shows the password as plain text so it
            // can be read before saving.
            if (!(m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())))
            {
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtWeakPrompt.Text = "10";
                frmAccountDef.txtSysPsw.Text = "87654321";
                frmAccountDef.txtSysPsw.PasswordChar = '\0';
                // A new account kind takes the selected meter kind text as its default name.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                // For an existing account kind the system password is masked with '*' and
                // disabled, so it cannot be changed in this window.
                frmAccountDef.txtSysPsw.PasswordChar = '*';
                frmAccountDef.txtSysPsw.Enabled = false;
            }

            // The single block entry cannot be changed by the user.
            frmAccountDef.cboBlock.Enabled = false;

            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");                  //单位
            // Masking with '-' together with Enabled=false hides the value and keeps it read-only.
            // The same pattern is used for the stored amount, strong prompt and level boxes.
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");                  //单位
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");                    //单位
            frmAccountDef.txtWeakPrompt.Enabled = false;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");                      //单位
            // Over-flat is the one amount box left editable, and it is the only box CheckInputKey
            // and FormatEntity handle for this window.
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");                  //单位
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // The level has no unit, so its label is set to an empty string rather than read from
            // the ini file.
            frmAccountDef.lblEleLevelUnits.Text = "";                                                            //单位
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            // The system code stays editable, and CheckText limits it to at most 9999.
            frmAccountDef.txtSysCode.Enabled = true;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 检查非法文字
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗口</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The arrays line up by position. Field i is compared with value i using kind i, and
            // the terms are joined by logic i, whose last entry is empty. Here that gives
            // AK_MeterId in (21) and AK_Block equal to the block number.
            string[] strTableArray = { "AccountKind" };
            string[] strField = { "AK_MeterId", "AK_Block" };
            // SelectedIndex+1 gives "1" for the single block entry. With nothing selected it would
            // give "0".
            string[] strValue = { "(21)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strLogic = { "and", "" };
            string[] strKind = { " in ", "=" };

            // The duplicate check runs only when the AK_Id is not yet stored. It rejects a new
            // account kind if another row already has the same AK_MeterId set and block, while
            // edits to an existing kind skip it.
            if (!(m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())))
            {
                if (m_clsDbOperate.CheckRecord(strTableArray, strField, strKind, strValue, strLogic))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // Over-flat may be at most 9999, and 9999 itself passes. Non-numeric text throws from
            // double.Parse.
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The empty check comes before int.Parse, so an empty system code shows a message
            // instead of throwing. Text is not trimmed here, so spaces count toward the length.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The two password checks are ordered so an empty password gets its own message before
            // the exact-length rule.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The password must be exactly 8 characters, for example 7 or 9 characters fail. Its
            // content is not checked to be numeric here.
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 格式化账户实体
        /// </summary>
        /// <param name="clsAccountKind">账户实体类</param>
        /// <returns>具体表类中实现</returns>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Only over-flat is rounded, to a whole number, matching CheckInputKey's 0 digits for
            // txtOverFlat. For example 12.6 is stored as 13.
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// 检验输入的字符长度
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗口</param>
        /// <param name="txtTextBox">输入的文本框</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Only txtOverFlat has a digit rule in this window, and any other box returns true.
            if ((frmAccountDef.txtOverFlat.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region 售电

        /// <summary>
        /// 设置窗体控件样式
        /// </summary>
        /// <param name="frmSellDef">售电窗口</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            //先执行父类的SetFormView方法使其父类的所有类型的表都可以支持
            base.SetFormView(frmSellDef);

            //设置用户状态信息
            frmSellDef.lstvAccount.Clear();

            //用户KEY
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            //账户种类Id
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // ListView.Clear above removes columns as well as items, so these eight headers are
            // rebuilt on each call without duplicates. The card balance and total headers get the
            // Units1 and Units2 texts appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // The five condition positions pair up as U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = the account kind id, U_Id = the user id, and AC_Enabled = 1.
            // strMultOption joins them with "and", and its last entry is empty. GetAccountEntity
            // repeats this same set of conditions.
            string[] strMultTable = {"UserInfo", "Account", "Price"};
            string[] strMultField = {"*"};
            string[] strMultOption = {"and", "and", "and", "and", ""};
            string[] strMultResult = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strMultValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strMultKind = { "=", "=", "=", "=", "=" };
            string strMultOrderBy = "order by U_Id";
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(strMultTable, strMultField, strMultResult, strMultKind, strMultValue, strMultOption, strMultOrderBy))
            {
                // Only the first row is read, so at most one list item is added. With no enabled
                // account for this user and kind, the list keeps only its headers.
                if (clsDbDataReader.Read())
                {
                    ListViewItem lviAddList = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDbDataReader["AC_BrushFlag"]).Trim());
                    // Tag keeps the raw brush flag number next to its display name, so later code
                    // can use it without mapping the name back. The direct (int) unboxing needs
                    // the column to come back as Int32, otherwise it throws InvalidCastException.
                    lviAddList.Tag = (int)clsDbDataReader["AC_BrushFlag"];
                    // Card balance shows two decimals, the meter number is zero-padded to seven
                    // digits (123 becomes "0000123"), and the total shows one decimal.
                    lviAddList.SubItems.Add(double.Parse(clsDbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    lviAddList.SubItems.Add(int.Parse(clsDbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lviAddList.SubItems.Add(double.Parse(clsDbDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    lviAddList.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDbDataReader["AC_MotStatus"]).Trim());
                    lviAddList.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDbDataReader["AC_OverFlat"]).Trim());
                    lviAddList.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDbDataReader["AC_Electric"]).Trim());
                    // The last column, headed with the AC_StallStatus text, is filled from
                    // AC_OtherFlag through MotFlagToName.
                    lviAddList.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsDbDataReader["AC_OtherFlag"]).Trim());
                }
            }

            // The sale is entered as money. The amount box is visible but disabled and the amount
            // combo is hidden, so txtMoney is what CheckText and CardLeave read.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// 检查新卡有效性
        /// </summary>
        /// <param name="frmSellDef">售电窗口</param>
        /// <param name="clsCardEntity">卡片实体</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only a card whose kind code is 0 counts as a new card. Code 0 is what
            // GetCardEntity(frmCardDef) writes for the first card kind entry.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查非法文字
        /// </summary>
        /// <param name="frmSellDef">售电窗口</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
          // iBit is the number of decimals allowed. A separator is rejected when it sits before
          // position iLen-iBit-1. For "12.345" the length is 6, so the limit is 3 and the '.' at
          // index 2 fails. For "12.34" the limit is 2, so index 2 passes, and "12.3" or "12" also
          // pass.
          int iBit = 2;
          int iLen = frmSellDef.txtMoney.Text.Trim().Length;

          // A comma is held to the same two-decimal rule as a dot, so either separator is checked.
          // IndexOf returns -1 when the character is absent, and the >= 0 test lets that case
          // through.
          if (frmSellDef.txtMoney.Text.IndexOf(',') < iLen - iBit - 1
              && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
          {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
          }
          if (frmSellDef.txtMoney.Text.IndexOf('.') < iLen - iBit - 1
              && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
          {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
          }

          // The range test runs after the separator tests, so the text is only parsed once its
          // shape has been checked. 999.99 passes and 1000 fails.
          if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > 999.99)
          {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
          }
         
          return true;
        }

        /// <summary>
        /// 获取卡片实体信息
        /// </summary>
        /// <param name="frmSellDef">售电窗口</param>
        /// <param name="clsDetailEntity">售电详细实体</param>
        /// <param name="iMeterNo">表ID</param>
        /// <returns>具体表类中实现</returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the card written during a sale. The kind code 1 set below is the code
            // FillView shows with the UserCard label. The system password is found by account kind
            // name, unlike GetCardEntity(frmCardDef), which looks it up by id. Money and both
            // saving counters are copied from the sale detail.
            CardEntity clsCardEntity = new CardEntity();

            //表Id
            clsCardEntity.m_iMeterNo = iMeterNo;
            //发卡种类
            clsCardEntity.m_iCardKind = 1;
            //获取发卡系统密码
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            //剩余金额
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            //售电次数
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            //总购电次数
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = clsDetailEntity.TotalSavingNo;

            //价格种类Id
            int iPriceKindId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            // The price kind name in the combo is mapped to its P_Id. If no Price row matches, the
            // five price fields keep the values a new CardEntity gives them.
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKindId.ToString(), "order by P_Id"))
            {
                if (clsDbDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(clsDbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(clsDbDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(clsDbDataReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(clsDbDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(clsDbDataReader["P_Ton2"].ToString().Trim());
                }
            }

            // Only the meter number, kind, system password, write values and price values are set
            // here. The time fields and the other system fields are left as a new CardEntity has
            // them.
            return clsCardEntity;
        }

        /// <summary>
        /// 获取新表序号
        /// </summary>
        /// <param name="frmSellDef">售电窗口</param>
        /// <returns>新表序号</returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random rnd = new Random();
            // rnd.Next(25) returns 0 to 24, so iStepMax is a multiple of 2000 from 0 to 48000. For
            // example 7 gives 14000.
            int iStepMax = rnd.Next(25) * 2000;

            // The value from GetMaxValue is increased by one and cast to int to give the new meter
            // number.
            return (int)(m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iStepMax) + 1);
        }

        /// <summary>
        /// 获取卡留余额
        /// </summary>
        /// <param name="frmSellDef">售电窗口</param>
        /// <returns>具体表类中实现</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the same money text that CheckText validated. Non-numeric text throws from
            // double.Parse.
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// 获取账户实体信息
        /// </summary>
        /// <param name="clsCardEntity">卡片实体</param>
        /// <param name="iAccKindId">账户种类Id</param>
        /// <returns>账户实体</returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Builds the account from three lookups in order: user id by meter number, then
            // account and price ids, then the stored account row. Card values then override the
            // stored state when the meter has written back.
            AccountEntity clsAccountEntity = new AccountEntity();

            //用户KEY
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDbDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(clsDbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    // With no enabled account for this meter, UserId is -1. That -1 then goes into
                    // the condition values below, so the id lookups search for user -1.
                    clsAccountEntity.UserId = -1;
                }
            }

            // These are the same five conditions as in SetFormView, with the user id found above
            // in the fourth position.
            string[] strMultTable = { "UserInfo", "Account", "Price" };
            string[] strMultResult = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strMultValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strMultOption = { "and", "and", "and", "and", "" };
            string[] strMultKind = { "=", "=", "=", "=", "=" };

            // AC_Id and P_Id are read with the same condition set, one call each, and each result
            // is parsed with int.Parse.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strMultTable, "AC_Id", strMultResult, strMultKind, strMultValue, strMultOption, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strMultTable, "P_Id", strMultResult, strMultKind, strMultValue, strMultOption, "-1"));
            // The meter number comes from the card, not from the database, so it is set even when
            // no account row is found.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            //数据库中的账户状态
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (clsDbDataReader.Read())
                {
                    clsAccountEntity.MotStatus = (int)clsDbDataReader["AC_MotStatus"];
                    clsAccountEntity.OverFlat = (int)clsDbDataReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)clsDbDataReader["AC_Electric"];
                    clsAccountEntity.TotalAmount = double.Parse(clsDbDataReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.OtherFlag = (int)clsDbDataReader["AC_OtherFlag"];
                    clsAccountEntity.Enabled = (int)clsDbDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsDbDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(clsDbDataReader["AC_StartCode"].ToString());
                }
            }

            //刷卡标志
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            // A return flag of 1 means the card carries status read back from the meter. The
            // stored values loaded just above are then replaced, which is why the database read
            // comes first. MeterSn, StartCode and Enabled always keep their database values.
            if (clsAccountEntity.BrushFlag == 1)
            {
                //卡中返写的表状态
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // Without a read-back, the card still holds the money that was written, so that
                // money becomes the card balance. With a read-back the balance is 0.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }

            return clsAccountEntity;
        }

        #endregion

        #region 发卡

        /// <summary>
        /// 设置窗体控件样式
        /// </summary>
        /// <param name="frmCardDef">发卡窗口</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base layout is applied first, and then the price kind controls are shown for
            // this meter.
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;

            // The list view moves down 25 pixels from its current position, so each call moves it
            // further down.
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // The eight entries are added in a fixed order. GetCardEntity maps positions 0 to 7 to
            // kind codes 0, 2, 3, 4, 5, 6, 7 and 10, and CheckText treats position 1 (the set
            // card) as the one needing a price kind.
            frmCardDef.cboCardKind.Items.Clear();
            //------------------只有新建账户的卡片-------------------
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            //------------------账户卡种类-------------------
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // The price list holds every P_Name for this account kind, in P_Id order.
            // GetCardEntity later maps the chosen name back to its id with
            // PriceEntityCtr.NameToId.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (clsDbDataReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(clsDbDataReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// 检查非法文字
        /// </summary>
        /// <param name="frmCardDef">发卡窗口</param>
        /// <returns>具体表类中实现</returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
          // Only the set card (position 1) carries prices, so only it requires a price kind
          // selection. Every other kind passes with no price chosen.
          if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
          {
             MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
             return false;
          }

          return true;
        }

        /// <summary>
        /// 获取卡片实体信息
        /// </summary>
        /// <param name="frmCardDef">发卡窗口</param>
        /// <returns>具体表类中实现</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // The four system values are read by account kind id, one GetFieldValue call each, and
            // each result is trimmed and parsed.
            CardEntity clsCardEntity = new CardEntity();

            //账户种类Id
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            //获取发卡系统密码
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // Date parts come from dtpDate and time parts from dtpTime, so the card time is put
            // together from two separate pickers.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // The combo position is turned into a card kind code. Code 1 is skipped here because
            // the sale path writes it for user cards. With nothing selected the index is -1, which
            // falls to the default and gives code -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    {
                        //新用户卡
                        clsCardEntity.m_iCardKind = 0;
                        break;
                    }
                case 1:
                    {
                        //设置卡
                        clsCardEntity.m_iCardKind = 2;
                        break;
                    }
                case 2:
                    {
                        //清零卡
                        clsCardEntity.m_iCardKind = 3;
                        break;
                    }
                case 3:
                    {
                        //检查卡
                        clsCardEntity.m_iCardKind = 4;
                        break;
                    }
                case 4:
                    {
                        //状态卡
                        clsCardEntity.m_iCardKind = 5;
                        break;
                    }
                case 5:
                    {
                        //充值卡
                        clsCardEntity.m_iCardKind = 6;
                        break;
                    }
                case 6:
                    {
                        //对时卡
                        clsCardEntity.m_iCardKind = 7;
                        break;
                    }
                // The eighth entry maps to code 10, not 8. FillView has a matching case 10.
                case 7:
                    {
                        //结费卡
                        clsCardEntity.m_iCardKind = 10;
                        break;
                    }
                // Code -1 reaches FillView's default branch, which shows the unknown card label.
                default:
                    {
                        //未知卡
                        clsCardEntity.m_iCardKind = -1;
                        break;
                    }
            }

            //获取价格Id
            int iPriceKindId = -1;
            // An empty price combo leaves iPriceKindId at -1, and the Price lookup below then runs
            // with P_Id = -1.
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceKindId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

            // When no row is read, the price fields keep the values a new CardEntity gives them.
            // Tier 1 to 3 prices and both ton limits are copied. FillView shows only Ton1, Price1
            // and Price2 for a set card.
            using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKindId.ToString(), "order by P_Id"))
            {
                if (clsDbDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(clsDbDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(clsDbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(clsDbDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(clsDbDataReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(clsDbDataReader["P_Ton2"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 在窗体上显示卡片信息
        /// </summary>
        /// <param name="frmCardDef">发卡窗口</param>
        /// <param name="clsCardEntity">卡片实体</param>
        /// <returns>具体表类中实现</returns>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared first, so each call shows only the current card. Every kind gets
            // a card kind row, and some kinds add system, price or time rows after it.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem lviTempData;
            // These cases use the same codes as GetCardEntity, so a new kind code needs a case
            // here as well as an entry in the index switch.
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case 1:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                case 2:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is zero-padded to four digits, so 781 shows as "0781",
                        // and the password is padded to eight digits. Over-flat and weak prompt
                        // show no decimals, followed by the Units1 text.
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        //价格区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        // Prices show three decimals, so 0.45 appears as "0.450". They are shown
                        // under the P_Base1 and P_Base2 labels, and Ton1 shows no decimals with
                        // the Units2 text.
                        lviTempData.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F3") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F3") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        break;
                    }
                case 3:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 4:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 5:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 6:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                // Code 7 lists the system code and then six time rows, year to second, each
                // labelled with a Units21 to Units26 text and shown without padding.
                case 7:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        //时间区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                // Code 10 shows the same system code row as the clear, check, status and value
                // cards.
                case 10:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                        //系统区
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lviTempData.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                // Any code without a case, including -1, shows only the card kind row with the
                // unknown card label.
                default:
                    {
                        //卡片种类
                        lviTempData = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lviTempData.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }

        #endregion

        #region 可能会由SQL串或者函数调用到

        /// <summary>
        /// 得到单位名称
        /// </summary>
        /// <returns>具体表类中实现</returns>
        public override string GetUnits()
        {
            // Units2 is the same unit text used for the ton labels, the total amount header and
            // the sale amount label.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 转换表格式以便显示
        /// </summary>
        /// <param name="dValue">任意文本格式</param>
        /// <returns>具体表类中实现</returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are shown with exactly two decimals, so 12.5 becomes "12.50" and 7 becomes
            // "7.00".
            return dValue.ToString("F2");
        }

        #endregion
    }
}
