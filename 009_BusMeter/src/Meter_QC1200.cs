/*
 * Adapts the shared meter screens and card handling to one meter model by overriding Meter_Base
 * hooks for four forms: price definition, account-kind definition, selling and card operations.
 * Each override reads its label and message text from m_clsIniFile and its data through
 * m_clsDbOperate, both inherited from the base. A sale passes through SetFormView, CheckNewCard,
 * CheckText and GetCardEntity to build the card to write; GetAccountEntity later turns the card
 * read back into an account record. On the card form, the combo order built in SetViewForm drives
 * the card-kind codes chosen in GetCardEntity, and FillView renders a card by those same codes.
 * Most account-kind queries limit AccountKind rows to AK_MeterId in (31,32,33,34,35), so this
 * group of kinds shares one system password and one set of blocks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Windows.Forms;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed subclass whose members override Meter_Base hooks; each hook receives the live form
    /// and reads or writes its controls directly, so control names here must match the form
    /// designers.
    /// </summary>
    public sealed class Meter_QC1200 : Meter_Base
    {
        #region "Price Operate"
        /// <summary>
        /// Hides the second price, date and level groups and shows only the first price, then
        /// places the first price group at Y 100 and both buttons at Y 400, keeping each control's
        /// X position.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //价格二
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            //设置价格容量单位
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();

            //调整界面设计位置
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // The price length combo is hidden, yet index 0 is still selected so any code that
            // reads it still finds a selection.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// Only Price1 has an upper bound, and the test is inclusive: 99.99 passes, 100 fails with
        /// Message5 followed by the limit. double.Parse throws if the text is empty or not a
        /// number, so the other hooks must keep the box numeric.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Strictly greater than, so the stated limit itself is accepted.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Rounds each value to two decimals by formatting with F2 and parsing back, e.g. 3.14159
        /// becomes "3.14" and then 3.14. Both steps use the current culture, so the round trip
        /// stays consistent; Price2 and any other fields are left as they are.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// Finds the edited box by comparing control names, and for Base1, Other1 and Other2
        /// returns false when CheckBit(box, 2) is true. The 2 matches the two decimals FormatEntity
        /// keeps for these fields; any other box, Price1 included, always returns true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region "AccountKind Operate"
        /// <summary>
        /// Runs the base setup first and then overrides it, so these settings win over the base
        /// class.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            //电表数量
            frmAccountDef.cboMeterNum.Items.Clear();

            //加载电量块
            frmAccountDef.cboBlock.Items.Clear();
            // Four block entries are loaded in order; a block's SelectedIndex plus one is the
            // AK_Block value that CheckText compares, so index 2 stands for block 3.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            //加载系统密码
            using (DbDataReader objRead = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(31,32,33,34,35)", "order by AK_Id"))
            {
                // When a kind already exists, its stored password is shown zero-padded to eight
                // digits (1234 gives "00001234"), masked and locked, so a new kind in the group
                // cannot change it.
                if (objRead.Read())
                {
                    frmAccountDef.txtSysPsw.Text = ((int)objRead["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // With no kind in the group yet, a fixed eight-digit default is shown in plain
                    // text and left editable, so the first kind sets the group password.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    // A PasswordChar of '\0' turns off masking, so the digits are visible.
                    frmAccountDef.txtSysPsw.PasswordChar = '\x0000';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // No row with this AK_Id means a new kind is being added, so defaults are filled in:
            // the third block, a limit of 9999 (the highest value CheckText accepts) and a name
            // copied from the meter-kind combo.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                frmAccountDef.cboBlock.SelectedIndex = 2;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // Locked after any default is set, so the block of an existing kind cannot be changed
            // here.
            frmAccountDef.cboBlock.Enabled = false;
            // All five amount fields share the Units3 unit; the strong prompt and level fields are
            // masked with '-' and disabled instead of being hidden.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            //水表控件隐藏
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            //气表控件隐藏
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';

            //电表数量
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Returns the constant 2 whatever the state of the forms.
        /// </summary>
        public override int GetSubMeterNo()
        {
            return 2;
        }
        /// <summary>
        /// Checks in a fixed order and stops at the first failure, showing one message: block in
        /// use, then the four amount limits, then password length.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Applies only to a new kind (its AK_Id is not found) and fails when any kind in the
            // meter-id group already uses the chosen block, e.g. index 2 checks AK_Block = 3; an
            // existing kind can keep its block.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false
                && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" },
                new string[] { "(31,32,33,34,35)", Convert.ToString(frmAccountDef.cboBlock.SelectedIndex + 1) }, new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The bounds are inclusive: limit up to 9999, stored amount up to 999.9, weak prompt
            // and overdraft up to 99. Each double.Parse throws on empty or non-numeric text.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9" , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99" , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99" , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // An empty password is tested before the length check so it gets its own message; any
            // other length than eight, such as "1234567", gets Message14.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds through string formatting to the same decimals CheckInputKey allows: 12.6 in
        /// LimitAmount becomes 13, 12.34 in StoredAmount becomes 12.3.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }
        /// <summary>
        /// The digit counts passed to CheckBit are 0 for limit, weak prompt and overdraft and 1 for
        /// stored amount, the same counts FormatEntity rounds to; boxes not listed always return
        /// true.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region "Sell Operate"
        /// <summary>
        /// Runs the base form setup first, then rebuilds the account list; ListView.Clear removes
        /// both the columns and the items, so the eleven columns are added again on each call.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is empty or not an integer.
            int i = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Amount column headers add the Units3 unit after their label; the ListViewItem built
            // below must add its sub-items in the same order as these columns.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);      //刷卡标志
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 130); //卡内数量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);       //物理表号
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);       //表内剩余量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);         //表内总量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 150);      //冲正时间
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80);        //用户旗
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);        //透支醒
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);        //电源状态
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);        //继电器状态
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticCount").Trim(), 80);        //继电器动作次数

            // Joins UserInfo, Account and Price through U_Id = AC_UserId and AC_PriceId = P_Id,
            // then filters on this account kind, this user and AC_Enabled = 1; each field is
            // paired with the operator and value at the same index, and the connectors join the
            // pairs.
            using (DbDataReader objRead = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), i.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                // Only the first matching row is shown; without an enabled account the list keeps
                // its columns and no rows.
                if (objRead.Read())
                {
                    ListViewItem objItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)objRead["AC_BrushFlag"]).Trim());
                    // The raw brush flag is kept in Tag so callers can test the number instead of
                    // the translated text.
                    objItem.Tag = (int)objRead["AC_BrushFlag"];
                    // Each value is parsed and reformatted: card balance to one decimal, meter
                    // number zero-padded to eight digits (123 gives "00000123"), amounts to two
                    // decimals, date as yyyy-MM-dd.
                    objItem.SubItems.Add(double.Parse(objRead["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    objItem.SubItems.Add(int.Parse(objRead["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    objItem.SubItems.Add(double.Parse(objRead["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
                    objItem.SubItems.Add(double.Parse(objRead["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    objItem.SubItems.Add(DateTime.Parse(objRead["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    objItem.SubItems.Add(AccountEntityCtr.UserFlagToName((int)objRead["AC_UserFlag"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)objRead["AC_OverFlat"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)objRead["AC_Electric"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)objRead["AC_MagneticStatus"]).Trim());
                    objItem.SubItems.Add(objRead["AC_MagneticCount"].ToString());
                }
            }

            // For this meter the sale is entered as a quantity in txtAmount; the money box is
            // disabled and the amount combo hidden.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
        }
        /// <summary>
        /// Returns true only when the card fits the selected user: a card of kind 0 needs the user
        /// to have no enabled account in the meter-id group, and a card of kind 1 must carry that
        /// account's meter number; every other card kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int i = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string sField = "AC_MeterNo";

            //表存在
            if (clsCardEntity.m_iCardKind == 0)
            {
                // A blank card is refused when an enabled account already exists, so a user with
                // an account cannot be given a second new card here.
                if (m_clsDbOperate.CheckRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", i.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" }))
                {
                    return false;
                }
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // Compares the card's meter number with AC_MeterNo of the user's enabled account;
                // int.Parse throws if the returned text is not an integer.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    sField,
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", i.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" }, "-1")))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Allows at most one digit after a ',' or '.', then checks the amount against the kind's
        /// limit.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iOneBit = 1;
            int iLen = frmSellDef.txtAmount.Text.Trim().Length;
            // With iOneBit 1, a separator is rejected when its index is below length minus 2:
            // "12.34" has length 5 and the point at 2, and 2 < 3 fails; "12.3" has length 4, 2 < 2
            // is false, so it passes. Text with no separator gives -1 and passes.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - iOneBit - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iOneBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - iOneBit - 1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iOneBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The limit is read from AccountKind by the selected kind's name, quoted through
            // ToDbString, so it always reflects the stored AK_LimitAmount.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim())).Trim());
            // Strictly greater fails: with a limit of 9999, 9999 passes and 9999.1 fails with
            // Message19 followed by the limit.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Always builds a card of kind 1 with meter kind 3, looking up each system value
        /// separately from AccountKind by the kind name, and copies the new-card flag, charge
        /// amount and saving number from the sale detail.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_Block",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim())).Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysPsw",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim())).Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 3;
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim())).Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim())).Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim())).Trim());

            clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            //设置卡内价格
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader objRead = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (objRead.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(objRead["P_Price1"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }
        /// <summary>
        /// Returns the amount typed in txtAmount unchanged; double.Parse throws if the box is empty
        /// or non-numeric, so CheckText is expected to have run first.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        #endregion

        #region "Account Operate"
        /// <summary>
        /// Returns the meter number of the user's enabled account in the meter-id group when one
        /// exists, so the same meter is reused.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int i = int.Parse(frmSellDef.txtUserId.Text.Trim());

            //旧表
            using (DbDataReader objRead = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", " in ", "=", "=" },
                new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", i.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                if (objRead.Read())
                {
                    return (int)objRead["AC_MeterNo"];
                }
            }

            //新表
            Random objRandom = new Random();
            int iCycle = objRandom.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iCycle) + 1;
        }
        /// <summary>
        /// Builds the account record after a card is read: the owner is found by the card's meter
        /// number, the ids come from the joined tables, and the stored Account row supplies
        /// defaults that a returned card then overwrites.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            int iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString()));
            // Matches only enabled accounts; when none uses the card's meter number, UserId
            // becomes -1, and the lookups below then search for user -1.
            using (DbDataReader objRead = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (objRead.Read())
                {
                    clsAccount.UserId = int.Parse(objRead["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            // AC_Id and P_Id are found with the same join and filters as the sell form; int.Parse
            // throws if the lookup does not return an integer.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" }));
            // The meter number is taken from the card, not from the database row.
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // Loads the current values of the account found above; when no row is found, every
            // field keeps the AccountEntity default.
            using (DbDataReader objRead = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
            {
                if (objRead.Read())
                {
                    clsAccount.UserFlag = (int)objRead["AC_UserFlag"];
                    clsAccount.OverFlat = (int)objRead["AC_OverFlat"];
                    clsAccount.Electric = (int)objRead["AC_Electric"];
                    clsAccount.MagneticStatus = (int)objRead["AC_MagneticStatus"];
                    clsAccount.MagneticCount = (int)objRead["AC_MagneticCount"];
                    clsAccount.LeaveAmount = double.Parse(objRead["AC_LeaveAmount"].ToString());
                    clsAccount.TotalAmount = double.Parse(objRead["AC_TotalAmount"].ToString());
                    clsAccount.BrushDate = DateTime.Parse(objRead["AC_BrushDate"].ToString());
                    clsAccount.Enabled = (int)objRead["AC_Enabled"];
                    clsAccount.MeterSn = objRead["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(objRead["AC_StartCode"].ToString());
                }
            }

            // A return flag of 1 marks a card that came back from the meter, so the meter's
            // read-back values replace the stored ones and the card balance becomes 0; any other
            // flag keeps the stored values and records the amount written to the card.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
            if (clsAccount.BrushFlag == 1)      //冲正
            {
                clsAccount.UserFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag;
                clsAccount.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                clsAccount.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                clsAccount.MagneticStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticStatus;
                clsAccount.MagneticCount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticCount;
                clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                clsAccount.BrushDate = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate;
                // The meter reports the balance as a magnitude, and a nonzero overdraft flag makes
                // it negative: a read value of 5.2 with OverFlat 1 is stored as -5.2.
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

            return clsAccount;
        }
        #endregion

        #region "Card Operate"
        /// <summary>
        /// Runs the base setup, shows the price kind controls and moves the card list down 25
        /// pixels.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,
                frmCardDef.lstvCardInfo.Location.Y + 25);

            // The order of these eight entries is the order GetCardEntity uses to map
            // SelectedIndex to a card-kind code, so adding, removing or reordering one here must
            // be matched in that switch.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // Eight items have just been added, so the first entry is selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            //加载价格类型
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader objRead = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccountKindId.ToString(), "order by P_Id"))
            {
                while (objRead.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(objRead["P_Name"].ToString().Trim());
                }
            }
        }
        /// <summary>
        /// Only the second card kind needs a price, since that card carries the price shown in
        /// FillView case 2; with no price selected it shows Message9 and returns false.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Overwrites only the operate block, taken from the form's account kind, and the meter
        /// kind 3 on the card passed in; every other field keeps its value.
        /// </summary>
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            //Get Data
            int iAcountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 3;
        }
        /// <summary>
        /// Fills the system values from AccountKind by id, one lookup per field, then adds the date
        /// and time, the card-kind code and the price.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            //Get Data
            int iAcountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_Block",
                "AK_Id",
                "=",
                iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysPsw",
                "AK_Id",
                "=",
                iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount",
                "AK_Id",
                "=",
                iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StoredAmount",
                "AK_Id",
                "=",
                iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt",
                "AK_Id",
                "=",
                iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat",
                "AK_Id",
                "=",
                iAcountKindId.ToString()).Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 3;

            // The date comes from dtpDate and the time of day from dtpTime, so the two pickers are
            // combined into one time.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Maps the combo position to the card-kind code, e.g. index 6 gives 11. Code 1 is
            // never produced here, although FillView shows it for cards that are read; an index
            // out of range gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:     //新卡
                    clsCardEntity.m_iCardKind = 0;
                    break;
                case 1:     //设置卡
                    clsCardEntity.m_iCardKind = 2;
                    break;
                case 2:     //清零卡
                    clsCardEntity.m_iCardKind = 3;
                    break;
                case 3:     //检测卡
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:     //金额卡
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 5:     //时间卡
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 6:     //换表卡
                    clsCardEntity.m_iCardKind = 11;
                    break;
                case 7:     //查询卡
                    clsCardEntity.m_iCardKind = 12;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // With no price name chosen the id stays -1, the query finds no row unless a Price row
            // has P_Id -1, and the card price keeps its starting value.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader objRead = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (objRead.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(objRead["P_Price1"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }
        /// <summary>
        /// Shows a card as name and value rows chosen by its card-kind code; the code values in the
        /// cases must match those set in GetCardEntity.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            //清除CARD列表
            frmCardDef.lstvCardInfo.Items.Clear();

            //显示数据
            switch (clsCardEntity.m_iCardKind)
            {
                // objItem is declared in this first case but, as all switch sections share one
                // scope, the later cases assign to the same variable.
                case 0:
                    //新卡
                    ListViewItem objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    //用户卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // Amounts use the decimals of FormatEntity (stored amount one, the others none)
                // plus the Units3 unit; the price is shown to two decimals with the Units13 unit.
                case 2:
                    //设置卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units13").Trim());
                    break;
                case 3:
                    //清零卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;
                case 4:
                    //检测卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    break;
                case 6:
                    //购电卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;
                // The six time parts are shown as plain integers, each with its own Units label.
                case 7:
                    //时间卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    objItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                // Only the card kind and the flag are shown when m_iChangeFlag is 0; any other
                // value adds the meter data read from the card.
                case 11:
                    //换表卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());

                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    objItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));
                    if (clsCardEntity.m_clsOtherPara.m_iChangeFlag != 0)
                    {
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Price1").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units13").Trim());
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        // Same sign rule as GetAccountEntity: a nonzero overdraft flag shows the
                        // balance as negative, e.g. 5.20 is shown as -5.20.
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        }
                        else
                        {
                            objItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        }
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                    }
                    break;
                // Same layout as the case above, but driven by m_iQueryFlag instead of
                // m_iChangeFlag.
                case 12:
                    //查询卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    objItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Price1").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units13").Trim());
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        }
                        else
                        {
                            objItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                        }
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
                        objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                        objItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                    }
                    break;
                // Any code without a case here, such as 5, 8, 9 or 10, is shown as an unknown
                // card.
                default:
                    //未知卡
                    objItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        /// <summary>
        /// Returns the same Units3 text that labels the amount fields on the other forms.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units3").Trim();
        }
        /// <summary>
        /// Formats to one decimal, the precision the sell form allows, e.g. 12.345 gives "12.3".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F1");
        }
        #endregion
    }
}
