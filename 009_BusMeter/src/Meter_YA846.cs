/*
 * Supplies the meter-specific behaviour behind the price, account-kind, sale and card forms. It
 * lays out each form, validates and restricts what is typed, rounds entities before they are
 * stored, and converts between form fields, database rows and CardEntity objects. The account-kind
 * queries in SetViewForm, CheckText, CheckNewCard and GetNewMeterNo all filter on the same fixed
 * AK_MeterId list, so that list must change everywhere at once. The AK_Block number, 1 to 4, picks
 * which of the card's four meter parameter sets is written in GetCardEntity(frmSellDef) and read
 * in GetAccountEntity. Texts and units come from m_clsIniFile and queries go through
 * m_clsDbOperate, both inherited from Meter_Base.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using Bus.Entity;
using Brametia.DBServer;

namespace Bus.Meter
{
    /// <summary>
    /// 说明：普通直板机的方法类
    /// </summary>
    public sealed class Meter_YA846 : Bus.Meter.Meter_Base
    {
        /// <summary>
        /// 设置价格窗体的显示布局
        /// </summary>
        /// <param name="frmPriceDef">普通直板机的界面</param>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            // Hides grpPrice2, grpDate and grpEleLevel, leaving grpPrice1 as the only price group;
            // the controls below are then moved to fixed positions.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels read the same Units12 key, so the base, price and both other
            // charges are shown in one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Only the Y coordinates change: grpPrice1 goes to y=100 and both buttons to y=400,
            // and each control keeps its current X.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // cboPriceLen is hidden but still set to index 0, so any later read of it sees the
            // first entry. The combo must hold at least one item here, or setting SelectedIndex to
            // 0 throws ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// 检查界面上各个文本框的合法性
        /// </summary>
        /// <param name="frmPriceDef">普通直板机的界面</param>
        /// <returns>返回true则可以进行购电，否则不可以</returns>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // Only txtPrice1 is range-checked, against 999.99: 999.99 passes and 1000 fails.
            // double.Parse uses the current culture and throws on empty or non-numeric text
            // instead of showing a message, so the box must already hold a number when this runs.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // The INI message is followed by the bound itself so the user sees the limit;
                // returning false tells the caller the form is not acceptable.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 将记录格式化为要求的格式
        /// </summary>
        /// <param name="clsPrice">写入卡片的参数</param>
        public override void FormatEntity(ref Bus.Entity.PriceEntity clsPrice)
        {
            // Each field is rounded to two decimals by formatting with F2 and parsing the result
            // back. For example, 3.14159 becomes "3.14" and then 3.14. Both steps use the current
            // culture, so the decimal separator survives the round trip. The rounded values are
            // written through the ref parameter.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// 对输入的内容进行限制
        /// </summary>
        /// <param name="frmPriceDef">普通直板机的界面</param>
        /// <param name="txtTextBox">当前文本框</param>
        /// <returns>如果返回true则可输入，否则不能输入</returns>
        public override bool CheckInputKey(
            App.View.frmPriceDef frmPriceDef,
            System.Windows.Forms.TextBox txtTextBox)
        {
            // Text boxes are matched by Name, not by reference. For txtBase1, txtOther1 and
            // txtOther2, CheckBit is called with 2, the same decimal count FormatEntity keeps with
            // F2, and a true result refuses the input. Any other text box is always accepted.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2)) return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2)) return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2)) return false;
            }

            return true;
        }

        /// <summary>
        /// 设置用户卡窗体的显示布局
        /// </summary>
        /// <param name="frmAccountDef">普通直板机的界面</param>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            // The base layout runs first, so every setting below is applied after it.
            base.SetViewForm(frmAccountDef);

            // cboMeterNum is emptied here and hidden at the end of the method, so it offers no
            // choices for this meter type.
            frmAccountDef.cboMeterNum.Items.Clear();

            // cboBlock gets four entries in a fixed order. CheckText maps SelectedIndex + 1 to
            // AK_Block, so the first entry is block 1 and the fourth is block 4, matching the four
            // meter parameter sets handled in GetCardEntity and GetAccountEntity.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            /// 读取第一个类型的相应参数
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord("AccountKind", "*",
                    "AK_MeterId", " in ", "(1,2,3,4,18,41,58,61)", "order by AK_Id"))
            {
                // The query returns the account kinds whose AK_MeterId is in the fixed list,
                // ordered by AK_Id, and only the first row is read. Once any such kind exists, its
                // AK_SysPsw is shown masked and locked, so the user cannot change it here. The
                // value is cast to int and padded to eight digits, e.g. 1234 becomes "00001234",
                // which passes the eight-character check in CheckText.
                if (clsReader.Read())
                {
                    frmAccountDef.txtSysPsw.Text = ((int)clsReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // When no kind of this group exists yet, an eight-character default is filled
                    // in, shown unmasked ('\0' turns masking off) and left editable.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            /// 如果类型还没加，则限额等为默认值，否则设置为不可访问
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // A txtId already present as AK_Id means an existing kind is being edited, so its
                // block is locked. CheckText looks for block clashes only when the id is new, so
                // the lock keeps an edited kind from moving onto a taken block without that check.
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;

                // These are the defaults for a new kind. 9999 is the largest limit CheckText
                // accepts, and 7781 is under its 9999 system-code bound, so an untouched form
                // passes both checks. txtName starts as the selected meter kind text.
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            /// 相应参数的单位设置
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // The limit, stored, weak-prompt and over-flat fields all use the Units2 unit and stay
            // editable. These are the four values CheckText bounds and FormatEntity rounds to
            // whole numbers.
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.Enabled = true;

            /// 普通直板机没有电位器和拉闸
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // txtStrongPrompt and txtEleLevel are disabled and masked with '-', so any value they
            // hold shows only as dashes. Neither CheckText nor FormatEntity touches either field.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            /// 普通直板机只有一个数据区域
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            // txtSysCode stays editable for both new and existing kinds, unlike cboBlock.
            frmAccountDef.txtSysCode.Enabled = true;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 检查界面上各个文本框的合法性
        /// </summary>
        /// <param name="frmAccountDef">普通直板机的界面</param>
        /// <returns>返回true则可以进行购电，否则不可以</returns>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            //新增情况则检查此块号是否已加
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // For a new kind only, this looks for another kind in the same AK_MeterId list
                // whose AK_Block equals SelectedIndex + 1; for example, the third cboBlock entry
                // checks block 3. The arrays line up by position, one entry per condition, and the
                // last connector is empty because nothing follows. A hit rejects the form, so a
                // new kind of this group cannot take a block that is already used.
                if (m_clsDbOperate.CheckRecord(
                    new string[] { "AccountKind" }, 
                    new string[] { "AK_MeterId", "AK_Block" }, 
                    new string[] { " in ", "=" }, 
                    new string[] { "(1,2,3,4,18,41,58,61)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, 
                    new string[] { "and", "" }))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            //数值越界检查
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                // The checks run in a fixed order and stop at the first failure, each showing its
                // INI message with the bound appended. The limit may be at most 9999, and the
                // stored amount, weak prompt and over-flat may be at most 99 each. The values are
                // parsed as double, so 99.5 fails the 99 bound while 99 passes; empty or
                // non-numeric text makes double.Parse throw.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The system code is tested for emptiness before int.Parse runs, so an empty box gets
            // its own message instead of an exception. The code must then be at most 9999: 7781
            // passes and 10000 fails.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The password must be non-empty and exactly eight characters long. The D8 formatting
            // and the default value in SetViewForm both produce eight characters, so either of
            // them passes.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将记录格式化为要求的格式
        /// </summary>
        /// <param name="clsAccountKind">写入卡片的参数</param>
        public override void FormatEntity(ref Bus.Entity.AccountKindEntity clsAccountKind)
        {
            // Rounds the four amounts to whole numbers by formatting with F0 and parsing the
            // result back, e.g. 12.7 becomes "13" and then 13. This matches the zero-decimal
            // CheckBit call in CheckInputKey and the F0 display in FillView.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// 对输入的内容进行限制
        /// </summary>
        /// <param name="frmAccountDef">普通直板机的界面</param>
        /// <param name="txtTextBox">当前文本框</param>
        /// <returns>如果返回true则可输入，否则不能输入</returns>
        public override bool CheckInputKey(
            App.View.frmAccountDef frmAccountDef,
            System.Windows.Forms.TextBox txtTextBox)
        {
            // This follows the same pattern as the price form, but CheckBit is called with 0 for
            // the four amount boxes, matching the whole-number rounding in FormatEntity. Other
            // boxes are always accepted.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0)) return false;
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0)) return false;
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0)) return false;
            }

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0)) return false;
            }

            return true;
        }

        /// <summary>
        /// 购电设置窗体的界面显示设置
        /// </summary>
        /// <param name="frmSellDef">普通直板机的用户卡界面</param>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            // ListView.Clear removes both the items and the columns of lstvAccount, so the eight
            // columns added below do not pile up when the form is set up again. int.Parse needs
            // txtUserId to hold an integer, and NameToId turns the selected kind name into the id
            // used in the query.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();

            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Column order matters, because the sub-items added for the record below follow it
            // exactly, ending with the AC_OtherFlag value under the AC_StallStatus heading. The
            // two amount headings get the Units2 unit appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // Joins UserInfo, Account and Price. The arrays line up by position. The first two
            // conditions compare against column names (U_Id with AC_UserId, AC_PriceId with P_Id),
            // and the rest limit the rows to this account kind, this user and enabled accounts.
            // The last connector is empty because no condition follows it.
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "order by U_Id"))
            {
                // Only the first matching row is shown, so the list holds at most one account. The
                // item's Tag keeps the raw AC_BrushFlag integer, while its text holds the display
                // name.
                if (clsReader.Read())
                {
                    ListViewItem clsItem = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName((int)clsReader["AC_BrushFlag"]).Trim());

                    clsItem.Tag = (int)clsReader["AC_BrushFlag"];
                    // Amounts are parsed from the column's string form and shown as whole numbers
                    // with F0. The meter number is padded to seven digits with D7, e.g. 123
                    // becomes "0000123".
                    clsItem.SubItems.Add(double.Parse(clsReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    clsItem.SubItems.Add(int.Parse(clsReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    clsItem.SubItems.Add(double.Parse(clsReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsReader["AC_MotStatus"]).Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsReader["AC_OverFlat"]).Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsReader["AC_Electric"]).Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsReader["AC_OtherFlag"]).Trim());
                }
            }

            // Whether or not the query found a row, the balance fields and the amount box are
            // shown and enabled and cboAmount is hidden. Purchases are therefore typed as free
            // amounts in the Units2 unit.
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
        /// 判断此卡是不是新卡
        /// </summary>
        /// <param name="frmSellDef">普通直板机的用户卡界面</param>
        /// <param name="clsCardEntity">数据方法里的写入参数</param>
        /// <returns></returns>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // int.Parse needs txtUserId to hold an integer. The id limits both queries below to
            // this user's enabled accounts in this meter group.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            string strColumn = "AC_MeterNo";

            // A card of kind 0 counts as new only when the user has no enabled account that joins
            // through Price and AccountKind to the AK_MeterId list. If such an account exists,
            // false is returned.
            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(
                    new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" }))
                {
                    return false;
                }

                return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // Kind 1 is the kind GetCardEntity(frmSellDef) writes. That card is accepted only
                // when its meter number equals the AC_MeterNo stored for the user's enabled
                // account in this group. The GetFieldValue result, requested with "-1" as its last
                // argument, is parsed with int.Parse and so must be an integer string.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(
                    new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    strColumn,
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" }, "-1")))
                {
                    return false;
                }

                return true;
            }

            // Any card kind other than 0 and 1 always returns false here.
            return false;
        }

        /// <summary>
        /// 检查界面上各个文本框的合法性
        /// </summary>
        /// <param name="frmSellDef">普通直板机的用户卡界面</param>
        /// <returns>返回true则可以进行购电，否则不可以</returns>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {/// 检查输入是否符合要求
            // With iPoint at 0, both tests below reject a separator found at any index from 0 up
            // to length - 2. For "12.5", '.' is at 2 and the length is 4, and 2 < 3, so the amount
            // is refused. For "12.", '.' is at 2, which is not below 2, so it passes. For "125",
            // IndexOf gives -1, so it passes. Only the first occurrence of each separator is
            // examined.
            int iPoint = 0;
            int iPreDecimal = frmSellDef.txtAmount.Text.Trim().Length;

            /// 逗号和点号都需检查
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iPreDecimal - iPoint - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmSellDef.txtAmount.Text.IndexOf('.') < iPreDecimal - iPoint - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The purchase limit is the AK_LimitAmount of the kind whose AK_Name equals the
            // selected name, which goes through ToDbString before entering the query. The typed
            // amount must not exceed it: with a limit of 9999, 9999 passes and 10000 shows the
            // message with the limit appended.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 得到购电卡序列化的类
        /// </summary>
        /// <param name="frmSellDef">普通直板机的用户卡界面</param>
        /// <param name="clsDetailEntity">本次购电卡的记录内容</param>
        /// <returns>返回CardEntity类</returns>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, Bus.Entity.DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds a user card of kind 1, the kind CheckNewCard compares by meter number. The
            // block and system password are looked up by AK_Name from the selected kind.
            CardEntity  clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Blocks 1 to 4 write ChargeAmount and SavingNo into m_clsMeterPara1 to
            // m_clsMeterPara4 respectively, with m_iCloseDate set to 0. Any other block value
            // leaves all four sets untouched, but the entity is still returned.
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
        /// 得到用户表号
        /// </summary>
        /// <param name="frmSellDef">普通直板机的用户卡界面</param>
        /// <returns>返回表号</returns>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            // The query finds the user's enabled account in this AK_MeterId group and returns its
            // AC_MeterNo, so repeated sales to the same user keep the same meter number.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string strColumn = "AC_MeterNo";

            using (DbDataReader clsReader = m_clsDbOperate.GetRecord(
                    new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    new string[] { "*" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" },
                    "order by U_Id"))
            {
                if (clsReader.Read())
                {
                    return (int)clsReader[strColumn];
                }
            }

            // With no such account, a new number is formed. Random.Next(25) yields 0 to 24, and
            // times 2000 that gives one of 0, 2000, … 48000, which is passed to GetMaxValue for
            // AC_MeterNo. One is added to its result, so a returned 4005 gives 4006.
            Random clsRandom = new Random();
            int iMod = clsRandom.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", strColumn, iMod) + 1;
        }

        /// <summary>
        /// 得到购电量
        /// </summary>
        /// <param name="frmSellDef">普通直板机的用户卡界面</param>
        /// <returns>返回购或退的电量</returns>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            // Returns the typed text parsed as a double, without the whole-number rounding that
            // FormatAmount applies for display.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// 通过用户卡判断操作属性，得到账户序列化的类
        /// </summary>
        /// <param name="clsCardEntity">数据方法里的写入参数</param>
        /// <param name="iAccKindId">账户类型编号</param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Rebuilds an account from a card read back from the meter. Database values are loaded
            // first, then the values the card reports for the kind's block overwrite them, so
            // these two steps must stay in this order.
            AccountEntity clsAccount = new AccountEntity();

            // iBlock is the AK_Block of the given kind and selects which of m_clsMeterPara1 to
            // m_clsMeterPara4 is read. A value outside 1 to 4 leaves BrushFlag and CardLeave
            // unset.
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", 
                "AK_Id", "=", iAccKindId.ToString(), "-1"));

            using (DbDataReader clsReader = m_clsDbOperate.GetRecord("Account", "AC_UserId",
                    "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // The owner is the enabled account that holds the card's meter number. With no
                // match, UserId becomes -1, and the lookups below then use -1 as the user id.
                if (clsReader.Read())
                {
                    clsAccount.UserId = int.Parse(clsReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            // AC_Id and P_Id come from the same join that SetFormView uses, narrowed to this kind
            // and this user. Each is parsed with int.Parse from a GetFieldValue call that gets
            // "-1" as its last argument.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "AC_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "P_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // Loads the stored status fields, leave amount, enabled flag, meter serial and start
            // code for that AC_Id. If no row matches, these keep whatever values the AccountEntity
            // already held.
            using (DbDataReader clsReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=",
                clsAccount.Id.ToString(), "order by  AC_Id"))
            {
                if (clsReader.Read())
                {
                    clsAccount.MotStatus = (int)clsReader["AC_MotStatus"];
                    clsAccount.OverFlat = (int)clsReader["AC_OverFlat"];
                    clsAccount.Electric = (int)clsReader["AC_Electric"];
                    clsAccount.OtherFlag = (int)clsReader["AC_OtherFlag"];
                    clsAccount.LeaveAmount = double.Parse(clsReader["AC_LeaveAmount"].ToString());
                    clsAccount.Enabled = (int)clsReader["AC_Enabled"];
                    clsAccount.MeterSn = clsReader["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(clsReader["AC_StartCode"].ToString());
                }
            }

            if (iBlock == 1)
            {
                // BrushFlag copies the block's m_iReturnFlag. When it is 1, the card carries
                // readings: the status fields come from m_clsReadPara, and LeaveAmount is
                // m_dLeaveAmount when OverFlat is 0 but negated otherwise, so 30 with OverFlat 1
                // gives -30; CardLeave is then 0. Any other flag keeps the database values and
                // sets CardLeave to the amount written on the card.
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;

                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccount.CardLeave = 0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                // Blocks 2, 3 and 4 repeat the block 1 logic on m_clsMeterPara2, m_clsMeterPara3
                // and m_clsMeterPara4, so a change to one branch must be made in all four.
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;

                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;

                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }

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

                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;

                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccount.CardLeave = 0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 4)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;

                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;

                    if (clsAccount.OverFlat == 0)
                    {
                        clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccount.CardLeave = 0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }

            return clsAccount;
        }

        /// <summary>
        /// 设置用户卡窗体的显示布局
        /// </summary>
        /// <param name="frmCardDef">普通直板机的界面</param>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            // Nine card kinds are listed. Their order is tied to the index switch in
            // GetCardEntity(frmCardDef), so inserting or reordering entries here changes which
            // card kind code is produced.
            base.SetViewForm(frmCardDef);

            /// 初始化读取信息的类型
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard16").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard32").Trim());

            // The first entry is preselected whenever the list holds items, which it always does
            // after the nine adds above.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 得到复行卡序列化的类
        /// </summary>
        /// <param name="frmCardDef">普通直板机的用户卡界面</param>
        /// <returns>返回CardEntity类</returns>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            CardEntity  clsCardEntity = new CardEntity ();
            // The kind id comes from the name in txtAccountKind, and each AccountKind field is
            // fetched by its own query on AK_Id. Every result is trimmed and then parsed, so a
            // non-numeric value throws.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // m_iMeterKind holds block - 1 shifted left by four bits: block 1 gives 0, block 2
            // gives 16, block 3 gives 32 and block 4 gives 48.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = (clsCardEntity.m_iOperateBlock - 1) << 4;

            // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers
            // together give one point in time on the card.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Maps the combo position to a card kind code. Positions 0 to 6 give 0, 2, 3, 4, 5, 6
            // and 7; code 1, the user card, is not offered here. Position 7 gives 10 and position
            // 8 gives 100. No selection (SelectedIndex -1) gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0: clsCardEntity.m_iCardKind = 0;
                    break;
                case 1: clsCardEntity.m_iCardKind = 2;
                    break;
                case 2: clsCardEntity.m_iCardKind = 3;
                    break;
                case 3: clsCardEntity.m_iCardKind = 4;
                    break;
                case 4: clsCardEntity.m_iCardKind = 5;
                    break;
                case 5: clsCardEntity.m_iCardKind = 6;
                    break;
                case 6: clsCardEntity.m_iCardKind = 7;
                    break;
                case 7: clsCardEntity.m_iCardKind = 10;
                    break;
                case 8: clsCardEntity.m_iCardKind = 100;
                    break;
                default: clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 按类型把数据写入表格
        /// </summary>
        /// <param name="frmCardDef">普通直板机的用户卡界面</param>
        /// <param name="clsCardEntity">数据方法里的写入参数</param>
        public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared and refilled on every call. Each kind first adds a CardKind row
            // naming the card. Kinds 2 to 7 and 10 also add AK_SysCode padded to four digits, e.g.
            // 81 becomes "0081".
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case 0:// 新卡
                    ListViewItem clsItem0 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem0.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;

                case 1:// 用户卡
                    ListViewItem clsItem1 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem1.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;

                // The settings card also shows the password padded to eight digits and the four
                // amounts as whole numbers with the Units2 unit. These are the same values
                // GetCardEntity(frmCardDef) loads from AccountKind.
                case 2:// 设置参数卡
                    ListViewItem clsItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem2.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    ListViewItem clsItem3 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem3.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    ListViewItem clsItem4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    clsItem4.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));

                    ListViewItem clsItem5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    clsItem5.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    ListViewItem clsItem6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    clsItem6.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    ListViewItem clsItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    clsItem7.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    ListViewItem clsItem8 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    clsItem8.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    break;

                case 3:// 清零卡
                    ListViewItem clsItem9 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem9.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                    ListViewItem clsItem10 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem10.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;

                case 4:// 检查卡
                    ListViewItem clsItem11 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem11.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                    ListViewItem clsItem12 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem12.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;

                case 5:// 状态卡
                    ListViewItem clsItem13 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem13.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());

                    ListViewItem clsItem14 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem14.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;

                case 6:// 数值卡
                    ListViewItem clsItem15 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem15.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                    ListViewItem clsItem16 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem16.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;

                // The time card lists the year, month, day, hour, minute and second unpadded, each
                // labelled with one of the Units21 to Units26 texts.
                case 7:// 时间卡
                    ListViewItem clsItem17 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem17.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    ListViewItem clsItem18 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem18.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    ListViewItem clsItem19 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    clsItem19.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                    ListViewItem clsItem20 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    clsItem20.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                    ListViewItem clsItem21 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    clsItem21.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    ListViewItem clsItem22 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    clsItem22.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                    ListViewItem clsItem23 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    clsItem23.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                    ListViewItem clsItem24 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    clsItem24.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;

                case 10:// 价格清算卡
                    ListViewItem clsItem25 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem25.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

                    ListViewItem clsItem26 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsItem26.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;

                // Any code without its own case, including -1, shows the UnknowCard text.
                default:// 未知卡
                    ListViewItem clsItem27 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem27.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// 得到单位
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // Returns the same Units2 text that labels the amount fields and list columns above.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 格式化显示金额
        /// </summary>
        /// <param name="dValue">要格式化的数值</param>
        /// <returns>返回格式化之后的金额字符串</returns>
        public override string FormatAmount(double dValue)
        {
            // Shows amounts as whole numbers, matching the F0 rounding used across this class;
            // 12.6 gives "13".
            return dValue.ToString("F0");
        }
    }
}
