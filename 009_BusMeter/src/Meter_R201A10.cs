/*
 * Adapts the shared meter screens and card data to one meter model by overriding Meter_Base hooks
 * for four windows: price definition, account kind definition, selling, and card making. Each
 * window's hooks follow one pattern. SetViewForm or SetFormView lays out and labels the controls,
 * and CheckText validates entries, showing a message before returning false. FormatEntity or
 * FormatAmount rounds values to this model's precision, and CheckInputKey filters key presses by
 * text box. Labels and messages come through the inherited m_clsIniFile and table data through
 * m_clsDbOperate. Prices keep five decimals, while account and sell amounts are whole numbers held
 * under a 255 ceiling set in the account window.
 */
using System;
using App.View;
using Bus.Entity;
using System.Windows.Forms;
using System.Data.Common;
using System.Drawing;

namespace Bus.Meter
{
    /// <summary>
    /// V2.0 费控级联新系统 的摘要说明
    /// </summary>
    public sealed class Meter_R201A10 : Meter_Base
    {
        #region frmPriceDef窗口
        /// <summary>
        /// 设置PriceDef窗口标签及文本框为有效或无效，并按照该表具参数设置其中标签文字。
        /// </summary>
        /// <param name="frmPriceDef"></param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Hides the second price group and the electricity-level group so that only one flat
            // price plus the date group is offered; the close date label and picker are hidden as
            // well, and CheckText below never reads a close date.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = true;
            frmPriceDef.lblClose.Visible = false;
            frmPriceDef.dtClose.Visible = false;
            // The begin-date label text comes from the Price section of the ini file, while all
            // four unit labels below read the same Units17 entry, so price, base and other charges
            // are shown in one unit.
            frmPriceDef.lblBegin.Text = m_clsIniFile.ReadFile("Price", "P_BeginDate").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            // The fixed Y positions 50, 300 and 460 restack the visible groups once the hidden
            // ones are gone: price group on top, date group below it, and both buttons on one row
            // at the bottom.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpDate.Location = new Point(frmPriceDef.grpDate.Location.X, 300);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);
            // The price-length choice is hidden and kept on its first entry; setting SelectedIndex
            // to 0 needs the combo box to already hold at least one item.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 参数合理性判断。
        /// </summary>
        /// <returns>所有参数都在正常范围无冲突时返回<code>true</code>，否则返回<code>false</code>。</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Checks run in a fixed order and stop at the first failure, so only one message is
            // shown per call. double.Parse throws a FormatException on empty or non-numeric text
            // rather than returning false. Example: 1000 fails with message 5 followed by
            // "999.99", while 999.99 passes.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // Each message is the ini text with the limit appended as a literal, so the shown
                // bound and the tested bound are written separately and must be changed together.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Each of the three pickers (open, begin, end) is held to the years 2000 through 2099.
            // Message 11 names the lower bound and message 12 the upper one, and a year of 1999
            // fails here before any ordering check runs.
            if (frmPriceDef.dtpOpen.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmPriceDef.dtpOpen.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmPriceDef.dtpBegin.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmPriceDef.dtpBegin.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmPriceDef.dtpEnd.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmPriceDef.dtpEnd.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }


            // Only the date parts are compared, so the time of day on the pickers does not matter.
            // The opening date must fall inside the begin-to-end range, both ends included.
            // Example: begin on the 1st and end on the 31st of one month, with opening on the 1st
            // of the next month, fails because open is later than end.
            if (frmPriceDef.dtpOpen.Value.Date > frmPriceDef.dtpEnd.Value.Date ||
                frmPriceDef.dtpOpen.Value.Date < frmPriceDef.dtpBegin.Value.Date)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message13"), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据该表具实际读写的精度，修改参数精度
        /// </summary>
        /// <param name="clsPrice"></param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to five decimals by formatting with "F5" and parsing back, so
            // 1.234567 becomes "1.23457" and then 1.23457. Format and parse both use the current
            // culture, so the round trip reads back the same decimal separator it wrote. Price2
            // and Other fields beyond these four are not touched.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F5"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F5"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F5"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F5"));
        }

        /// <summary>
        /// 判断该输入事件是否有效。不适用的textbox的KeyPress将会被屏蔽
        /// </summary>
        /// <param name="frmPriceDef"></param>
        /// <param name="txtTextBox"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // The box is recognised by comparing control names, not references. A box whose name
            // matches none of the three always allows the key, which includes the price box
            // itself.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                // The 5 passed to CheckBit matches the five decimals kept by FormatEntity above;
                // whenever CheckBit returns true for the box, the key press is refused by
                // returning false.
                if (CheckBit(txtTextBox, 5))
                    return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 5))
                    return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 5))
                    return false;
            }

            return true;
        }
        #endregion

        #region frmAccountDef窗口

        /// <summary>
        /// 设置AccountDef窗口标签及文本框为有效或无效，并按照该表具参数设置其中标签文字。
        /// </summary>
        /// <param name="frmAccountDef"></param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // Base layout runs first so the settings below override it. Both the meter-number and
            // block lists are emptied, and the block list gets exactly one entry, so the block
            // index used in CheckText is 0 when that entry is selected.
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // Defaults are filled only when no AccountKind row already has the ID in txtId, that
            // is when a new kind is being defined; for an existing kind, the limit and name boxes
            // are left as they are.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // 255 is the same ceiling CheckText enforces on the four amounts, so a new kind
                // starts at the largest allowed limit. The name defaults to the chosen meter
                // kind's text.
                frmAccountDef.txtLimitAmount.Text = "255";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // System code, system password, strong prompt and electricity level are disabled and
            // masked with '-', so their contents can be neither edited nor read on screen. The
            // block list is also locked to its single entry.
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;

            // Units8 labels the four editable amounts, the same unit text used for amounts in the
            // sell and card windows of this class.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtLimitAmount.Enabled=true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // Max amount and meter number controls are hidden; the meter-number list was already
            // cleared above, so it holds nothing for this model.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 参数合理性判断。
        /// </summary>
        /// <returns>所有参数都在正常范围无冲突时返回<code>true</code>，否则返回<code>false</code>。</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Five parallel arrays describe one condition for CheckRecord. By position, AK_MeterId
            // is tested with " in " against "(14)" and joined by "and" to AK_Block "=" the
            // selected block number. The block number is SelectedIndex plus 1, so the only list
            // entry, index 0, gives "1", and no selection, index -1, gives "0".
            string[] strTableName = { "AccountKind" };
            string[] strFieldName = { "AK_MeterId", "AK_Block" };
            string[] strOperateSign = { " in ", "=" };
            string[] strContent = { "(14)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strRelation = { "and", "" };

            // The duplicate test applies only to a new kind. If any AccountKind row already
            // matches the meter-id and block condition above, message 15 is shown and the entry is
            // refused; editing an existing kind skips this test.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                if (m_clsDbOperate.CheckRecord(strTableName, strFieldName, strOperateSign, strContent, strRelation))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // The four amounts are capped at 255 each and checked in the order limit, stored, weak
            // prompt, over-flat. 255 passes and 256 fails with the matching message plus "255". An
            // empty or non-numeric entry makes double.Parse throw instead of returning false.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "255", "",
                                     MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "255", "",
                                     MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "255", "",
                                     MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "255", "",
                                     MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据该表具实际读写的精度，修改参数精度
        /// </summary>
        /// <param name="clsAccountKind"></param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // "F0" rounds each amount to a whole number before it is kept: 12.6 formats as "13"
            // and parses back to 13. This matches the 0 passed to CheckBit for the same four boxes
            // in CheckInputKey.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// 判断该输入事件是否有效。不适用的textbox的KeyPress将会被屏蔽
        /// </summary>
        /// <param name="frmAccountDef"></param>
        /// <param name="txtTextBox"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // The 0 passed to CheckBit corresponds to the whole numbers kept by FormatEntity. As
            // in the price window, boxes are matched by control name, and any other box always
            // allows the key.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            return true;
        }

        #endregion

        #region frmSellDef窗口

        /// <summary>
        /// 设置Sell窗口标签及文本框为有效或无效，并按照该表具参数设置其中标签文字。
        /// </summary>
        /// <param name="frmSellDef"></param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The account list is rebuilt from scratch: ListView.Clear removes both the old
            // columns and the old items before the twelve columns below are added. int.Parse
            // throws if the user ID box is empty, so a user must already be chosen.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            int m_iUserInfoId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Amount column headers get the Units8 text appended, while flag, status, meter number
            // and date columns carry no unit; widths are in pixels.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BeginDate").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim(), 150);

            string[] filed;
            string[] tabname;
            string[] relation;
            string[] constrain;
            string[] operatesign;
            string[] equalsign;
            string sequence;

            // The arrays are laid out in parallel for GetRecord, so entry i pairs relation[i] with
            // equalsign[i] and constrain[i] and joins to the next entry with operatesign[i]. Read
            // together, they link UserInfo to Account by user ID and Account to Price by price ID.
            // They keep only rows whose price belongs to the selected account kind, whose user is
            // this user and whose account is enabled.
            filed = new string[1];
            filed[0] = "*";
            tabname = new string[3];
            tabname[0] = "UserInfo";
            tabname[1] = "Account";
            tabname[2] = "Price";
            relation = new string[5];
            relation[0] = "U_Id";
            relation[1] = "AC_PriceId";
            relation[2] = "P_AccKindId";
            relation[3] = "U_Id";
            relation[4] = "AC_Enabled";
            constrain = new string[5];
            constrain[0] = "AC_UserId";
            constrain[1] = "P_Id";
            constrain[2] = iAccKindId.ToString();
            constrain[3] = m_iUserInfoId.ToString();
            constrain[4] = "1";
            operatesign = new string[5];
            operatesign[0] = "and";
            operatesign[1] = "and";
            operatesign[2] = "and";
            operatesign[3] = "and";
            operatesign[4] = "";
            equalsign = new string[5];
            equalsign[0] = "=";
            equalsign[1] = "=";
            equalsign[2] = "=";
            equalsign[3] = "=";
            equalsign[4] = "=";
            // Rows come back ordered by U_Id, but only the first row read is shown below, so at
            // most one account appears in the list.
            sequence = "order by U_Id";

            using (DbDataReader drTemp = m_clsDbOperate.GetRecord(tabname, filed, relation, equalsign, constrain, operatesign, sequence))
            {
                if (drTemp.Read())
                {
                    // The display name of the brush flag fills the first column, while the raw
                    // flag number is kept in the item's Tag. The (int) casts expect those columns
                    // to come back as Int32 values.
                    ListViewItem viewitem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)drTemp["AC_BrushFlag"]).Trim());
                    viewitem.Tag = (int)drTemp["AC_BrushFlag"];
                    // Columns are formatted as follows. Card leave has two decimals, the meter
                    // number is padded to seven digits (42 becomes "0000042"), the four amounts
                    // are whole numbers, and the three dates use yyyy-MM-dd. Each value goes
                    // through ToString and then Parse before formatting.
                    viewitem.SubItems.Add(double.Parse(drTemp["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    viewitem.SubItems.Add(int.Parse(drTemp["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    viewitem.SubItems.Add(double.Parse(drTemp["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    viewitem.SubItems.Add(double.Parse(drTemp["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                    viewitem.SubItems.Add(double.Parse(drTemp["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    viewitem.SubItems.Add(double.Parse(drTemp["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    viewitem.SubItems.Add(AccountEntityCtr.ElectricToName((int)drTemp["AC_Electric"]).Trim());
                    viewitem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)drTemp["AC_MotStatus"]).Trim());
                    viewitem.SubItems.Add(DateTime.Parse(drTemp["AC_OpenDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    viewitem.SubItems.Add(DateTime.Parse(drTemp["AC_BeginDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    viewitem.SubItems.Add(DateTime.Parse(drTemp["AC_EndDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                }
            }

            // The sold amount is typed into txtAmount rather than picked from cboAmount, and the
            // money box is disabled, so the sale is entered by amount, labelled with Units8.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
        }

        /// <summary>
        /// 检验在该表户下建立新表号的卡的合法性
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only a card whose kind is NEWCARD is accepted for a new meter number; every other
            // kind returns false.
            if (clsCardEntity.m_iCardKind != (int)CardKindEntityCtr.Kind.NEWCARD)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 参数合理性判断。
        /// </summary>
        /// <returns>所有参数都在正常范围无冲突时返回<code>true</code>，否则返回<code>false</code>。</returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // i_a is always 0, so this test reduces to finding ',' anywhere before the last
            // character. The index is taken on the untrimmed text, while the length comes from the
            // trimmed text. Example: "1,2" has ',' at 1, below 3 - 0 - 1 = 2, so it is rejected,
            // while "12," has ',' at 2, not below 2, so it passes this check.
            int i_a = 0;
            int i_len = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (i_len - i_a - 1) &&
            frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The same rule applies to '.', which keeps the sold amount a whole number. "12.5" has
            // '.' at 2, below 4 - 1 = 3, so it is rejected with message 15, while a trailing point
            // as in "12." gets past this check.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < (i_len - i_a - 1) &&
                   frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The limit is looked up in AccountKind by the selected kind name, quoted through
            // ToDbString. The amount may equal the limit but not exceed it: with a limit of 255,
            // an entry of 255 passes and 256 fails with message 19 followed by the limit.
            double d = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                                                "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + d.ToString(), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 实例化用户卡
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsDetailEntity"></param>
        /// <param name="iMeterNo"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the card written for a sale. Its kind is USERINFO, and the write parameters
            // (new flag, charge amount, saving number) come from the detail record passed in.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = (int)CardKindEntityCtr.Kind.USERINFO;

            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            // Price order and three AccountKind values (limit, over-flat, weak prompt) are each
            // fetched by name from the sell form's combo boxes, one query per value. Unlike
            // GetCardEntity for the card window, stored amount is not filled here.
            clsCardEntity.m_clsSystemPara.m_iOrder = int.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Order",
                                                    "P_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                                                            "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
                                                            "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
                                                            "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            // Dates come from the Price row whose ID matches the chosen price name. If no row is
            // read, the card's date fields keep whatever the new CardEntity set.
            using (DbDataReader drTemp = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (drTemp.Read())
                {
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(drTemp["P_OpenDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(drTemp["P_BeginDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(drTemp["P_EndDate"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 取得一个新表号
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // The starting value is a random multiple of 2000 from 0 to 48000, since Next(25)
            // returns 0 to 24. That value is passed to GetMaxValue, and the result plus one
            // becomes the new meter number. Example: Next returns 3, so 6000 is passed and the
            // returned value is increased by 1.
            Random ran = new Random();
            int iNo = ran.Next(25);
            iNo = iNo * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iNo) + 1;
        }

        /// <summary>
        /// 购表所充电量
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override Double CardLeave(frmSellDef frmSellDef)
        {
            // Parses the same txtAmount text that CheckText validates. The text is read again on
            // every call, and double.Parse throws on empty or non-numeric text.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// 实例化AccountEntity
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <param name="iAccKindId"></param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // The entity is built from three lookups in order. First comes the user of the enabled
            // account holding this meter number. Next, the account and price IDs are found through
            // the joined condition, and then the rest of that account row is read. Card data then
            // overrides some of those fields at the end.
            Bus.Entity.AccountEntity clsAccountEntity = new Bus.Entity.AccountEntity();
            using (DbDataReader drTemp = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=",
                                                            clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // With no enabled account for the meter number, UserId becomes -1, and that value
                // is placed unchanged into the condition built below.
                if (drTemp.Read())
                {
                    clsAccountEntity.UserId = int.Parse(drTemp["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // The five arrays follow the same positional layout as in SetFormView, under other
            // names. filed holds the three table names, tabname the left-hand fields, constrain
            // the right-hand values, relation the joining words and operatesign the comparison
            // signs.
            string[] filed;
            string[] tabname;
            string[] relation;
            string[] constrain;
            string[] operatesign;
            filed = new string[3];
            filed[0] = "UserInfo";
            filed[1] = "Account";
            filed[2] = "Price";
            tabname = new string[5];
            tabname[0] = "U_Id";
            tabname[1] = "AC_PriceId";
            tabname[2] = "P_AccKindId";
            tabname[3] = "U_Id";
            tabname[4] = "AC_Enabled";
            constrain = new string[5];
            constrain[0] = "AC_UserId";
            constrain[1] = "P_Id";
            constrain[2] = iAccKindId.ToString();
            constrain[3] = clsAccountEntity.UserId.ToString();
            constrain[4] = "1";
            relation = new string[5];
            relation[0] = "and";
            relation[1] = "and";
            relation[2] = "and";
            relation[3] = "and";
            relation[4] = "";
            operatesign = new string[5];
            operatesign[0] = "=";
            operatesign[1] = "=";
            operatesign[2] = "=";
            operatesign[3] = "=";
            operatesign[4] = "=";

            // The same joined condition is queried twice, once for AC_Id and once for P_Id, each
            // with "-1" as the last argument. The meter number is taken straight from the card.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(filed, "AC_Id", tabname, operatesign, constrain, relation, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(filed, "P_Id", tabname, operatesign, constrain, relation, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // Loads the stored meter state for that account ID. If no row is read, these nine
            // fields keep the values the new entity started with.
            using (DbDataReader drTemp = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (drTemp.Read())
                {
                    clsAccountEntity.Electric = (int)drTemp["AC_Electric"];
                    clsAccountEntity.MotStatus = (int)drTemp["AC_MotStatus"];
                    clsAccountEntity.LeaveAmount = double.Parse(drTemp["AC_LeaveAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(drTemp["AC_TotalAmount"].ToString());
                    clsAccountEntity.ChargeAmount = double.Parse(drTemp["AC_ChargeAmount"].ToString());
                    clsAccountEntity.OverflatAmount = double.Parse(drTemp["AC_OverflatAmount"].ToString());
                    clsAccountEntity.Enabled = (int)drTemp["AC_Enabled"];
                    clsAccountEntity.MeterSn = drTemp["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(drTemp["AC_StartCode"].ToString());
                }
            }
            // Brush flag and the three dates always come from the card, not from the account row
            // read above.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            clsAccountEntity.OpenDate = clsCardEntity.m_clsDatePara.m_dtOpenDate;
            clsAccountEntity.BeginDate = clsCardEntity.m_clsDatePara.m_dtBeginDate;
            clsAccountEntity.EndDate = clsCardEntity.m_clsDatePara.m_dtEndDate;
            //如果购表卡有余量信息时,以该下表机的参数作为该表具的参数
            if (clsAccountEntity.BrushFlag == 1)
            {
                // When the card's brush flag is 1, the five meter readings on the card replace the
                // values from the database, and card leave is set to 0. Any other flag keeps the
                // database readings and records the written amount as card leave.
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;//当用户用于买的方式购电时为买量，或者用钱买表时为卖表前余量
            }

            return clsAccountEntity;
        }

        /// <summary>
        /// 计算费用
        /// </summary>
        /// <param name="dSquare"></param>
        /// <param name="dAmount"></param>
        /// <param name="dPrice"></param>
        /// <returns></returns>
        public override double GetMoney(double dSquare, double dAmount, double dPrice)
        {
            // The cost is the plain product of the three inputs with no rounding, for example 2 ×
            // 10 × 0.5 = 10.
            return dSquare * dAmount * dPrice;
        }
        #endregion

        #region frmCardDef窗口

        /// <summary>
        /// 设置CardDef窗口标签及文本框为有效或无效，并按照该表具参数设置其中标签文字。
        /// </summary>
        /// <param name="frmCardDef"></param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The price-kind label and list are shown, and the card list is moved down 25 pixels
            // below them.
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            // The five card kinds are added in a fixed order. Their indexes 0 to 4 must match the
            // switch in GetCardEntity and the index 1 test in CheckText, so reordering these lines
            // changes which kind is written. The count test that follows always passes, since five
            // items were just added.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // Price kinds are listed only for the account kind named in txtAccountKind, in P_Id
            // order. The list is cleared first so repeated calls do not duplicate names.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader drTemp = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (drTemp.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(drTemp["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// 参数合理性判断。
        /// </summary>
        /// <returns>所有参数都在正常范围无冲突时返回<code>true</code>，否则返回<code>false</code>。</returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            // Index 1 is the set card, which FillView shows with price dates, so a price kind must
            // be selected for it; the other kinds pass without one.
            if (frmCardDef.cboCardKind.SelectedIndex == 1 &&
                frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 实例化CardEntity
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // The four AccountKind values are read by ID here, while the sell window reads them by
            // name. Each value is trimmed before parsing.
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // The date comes from dtpDate and the time of day from dtpTime, split into six integer
            // fields that FillView lists for a time card.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // With no price kind chosen, -1 is used as the ID. The read below still runs with that
            // ID, and when it finds no row, the date fields keep the new card's values.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

            using (DbDataReader drTemp = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (drTemp.Read())
                {
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(drTemp["P_BeginDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(drTemp["P_OpenDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(drTemp["P_EndDate"].ToString().Trim());
                }
            }
            // Maps the combo index back to a card kind in the same order the items were added in
            // SetViewForm; -1 covers no selection.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0: clsCardEntity.m_iCardKind = (int)CardKindEntityCtr.Kind.NEWCARD; break;
                case 1: clsCardEntity.m_iCardKind = (int)CardKindEntityCtr.Kind.UPDATECARD; break;
                case 2: clsCardEntity.m_iCardKind = (int)CardKindEntityCtr.Kind.CLEARCARD; break;
                case 3: clsCardEntity.m_iCardKind = (int)CardKindEntityCtr.Kind.VALUECARD; break;
                case 4: clsCardEntity.m_iCardKind = (int)CardKindEntityCtr.Kind.TIMECARD; break;
                default: clsCardEntity.m_iCardKind = -1; break;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// 填充listview
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <param name="clsCardEntity"></param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Each row pairs an ini label with a value. The list is cleared first so only the
            // current card's rows appear.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                /*标识为用户卡*/
                case (int)CardKindEntityCtr.Kind.NEWCARD:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }
                    break;

                // USERINFO is the kind GetCardEntity in the sell window gives a sold card, so this
                // branch shows those cards.
                case (int)CardKindEntityCtr.Kind.USERINFO:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }
                    break;

                case (int)CardKindEntityCtr.Kind.UPDATECARD:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        // Amounts are shown as whole numbers followed by the Units8 text, and the
                        // three dates use yyyy-MM-dd.
                        lt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BeginDate").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtBeginDate.ToString("yyyy-MM-dd"));
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtEndDate.ToString("yyyy-MM-dd"));
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtOpenDate.ToString("yyyy-MM-dd"));
                    }
                    break;

                case (int)CardKindEntityCtr.Kind.CLEARCARD:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    }
                    break;

                case (int)CardKindEntityCtr.Kind.VALUECARD:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    }
                    break;

                case (int)CardKindEntityCtr.Kind.TIMECARD:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                        // Labels Units21 to Units26 head the year, month, day, hour, minute and
                        // second values, which are shown as plain integers without padding, so 5
                        // minutes shows as "5".
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                        lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lt.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    }
                    break;

                // Any other kind, including -1 from an unselected combo box in GetCardEntity, is
                // shown with the UnknowCard label.
                default:
                    {
                        ListViewItem lt = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lt.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    }
                    break;
            }
        }

        /// <summary>
        /// 取得该表具读写量的单位
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // Returns the same Units8 text used for every amount label in this class.
            return m_clsIniFile.ReadFile("Units", "Units8").Trim();
        }

        /// <summary>
        /// 数据格式检验及转换
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
            // "F0" rounds to a whole number, so 12.6 gives "13" and 12.4 gives "12", matching the
            // whole-number amounts kept by the account FormatEntity.
            return dValue.ToString("F0");
        }
        #endregion
    }
}
