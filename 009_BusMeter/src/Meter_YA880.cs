/*
 * Adapts the shared meter screens and card records to one meter model by overriding Meter_Base
 * hooks, grouped by screen: price scheme setup, account kind setup, selling to a card, reading a
 * returned card, building operator cards, and report formatting. Each screen has a SetViewForm or
 * SetFormView call that hides, relabels and fills controls using text from m_clsIniFile section
 * and key pairs. A CheckText validator shows an ini message and returns false at the first bad
 * field. FormatEntity or GetCardEntity then turns the checked input into an entity. Database
 * access goes through m_clsDbOperate, and every DbDataReader opened here is disposed by a using
 * block or a try/finally.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;

using Bus.Entity;
using Bus.Public;
using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed set of model-specific overrides with no fields of its own; m_clsIniFile,
    /// m_clsDbOperate and CheckBit are used unqualified, so they come from Meter_Base.
    /// </summary>
    public sealed class Meter_YA880 :							 Meter_Base
		{
        #region 参数设置模块
        // 设定视图
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Only two price tiers are used here. The electricity level and date groups are
            // hidden, and so are the third base and price controls and the second tonnage
            // controls, which leaves one tonnage threshold between tier 1 and tier 2.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpPrice2.Visible = true;
            frmPriceDef.txtBase3.Visible = false;
            frmPriceDef.lblBase3.Visible = false;
            frmPriceDef.lblBaseUnits3.Visible = false;
            frmPriceDef.txtPrice3.Visible = false;
            frmPriceDef.lblPrice3.Visible = false;
            frmPriceDef.lblPriceUnits3.Visible = false;
            frmPriceDef.txtTon2.Visible = false;
            frmPriceDef.lblTon2.Visible = false;
            frmPriceDef.lblTonUnits2.Visible = false;
            // Every price, base and other unit label shows the Units12 text. Only the tonnage
            // label uses Units2, the same unit GetUnits returns for reports.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // With the hidden groups gone, the two price groups move to fixed Y positions 50 and
            // 300, the second shrinks by 150 pixels, and both buttons sit at Y 460. These are
            // absolute coordinates, so a change to the designer layout means these numbers must be
            // checked as well.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The price length selector is hidden but still set to its second entry, so the form
            // keeps a fixed price-length choice that the user cannot change.
            frmPriceDef.cboPriceLen.SelectedIndex = 1;
        }

        // 价格确认
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Checks run in a fixed order and stop at the first failure, showing that check's ini
            // message. Each double.Parse needs the box to already hold numeric text; empty or
            // non-numeric text throws a FormatException rather than returning false.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                // The limit is appended to the ini text, so the message reads as the prompt
                // followed by 999.999.
                string s = m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999";
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Base 2 only has to be non-empty here. Its decimal places are limited through
            // CheckInputKey, and its value is rounded in FormatEntity.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 999.999)
            {
                string s = m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "999.999";
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The first tonnage threshold may be up to 9999. It is kept to a whole number by the
            // F0 rounding in FormatEntity.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 9999)
            {
                string s = m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "9999";
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // A zero second-tier price is refused. A zero first-tier price passes, because
            // txtPrice1 only has the 999.999 upper bound.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 格式化输入之后的实体
        /// </summary>
        /// <param name="clsPrice">实体</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded by formatting it and parsing it back. F3 keeps three decimals,
            // so 1.23456 becomes "1.235" and then 1.235. Both steps use the current culture, so
            // the decimal separator stays consistent through the round trip.
            clsPrice.Base1 = Convert.ToDouble(clsPrice.Base1.ToString("F3"));
            clsPrice.Base2 = Convert.ToDouble(clsPrice.Base2.ToString("F3"));
            clsPrice.Other1 = Convert.ToDouble(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = Convert.ToDouble(clsPrice.Other2.ToString("F3"));
            // Ton1 uses F0 and is rounded to a whole number, so 12.7 becomes "13" and then 13.
            clsPrice.Ton1 = Convert.ToDouble(clsPrice.Ton1.ToString("F0"));
            clsPrice.Price1 = Convert.ToDouble(clsPrice.Price1.ToString("F3"));
            clsPrice.Price2 = Convert.ToDouble(clsPrice.Price2.ToString("F3"));
        }

        /// <summary>
        /// 检查输入键
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // The box is identified by its control Name, and any box not listed here, such as the
            // price boxes, passes with true. A listed box is rejected when CheckBit returns true
            // for the given digit count: 3 for base and other fields, 0 for tonnage. These counts
            // match the F3 and F0 rounding in FormatEntity.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region 账户参数设置模块
        // 设置视图
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // Base setup runs first, so every assignment below takes precedence over it.
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Items.Clear();
            // 设置表序列号
            frmAccountDef.cboBlock.Items.Clear();
            // The block list gets a single entry and is then disabled. CheckText's block number,
            // SelectedIndex + 1, is therefore 1 when that entry is selected and 0 when nothing is.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // When no AccountKind row has this id, the kind is treated as new. Default values go
            // into the prompt, system code and password boxes, the password is shown in plain
            // text, and the name is copied from the meter kind. An existing kind instead masks the
            // password and locks it against editing.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.txtWeakPrompt.Text = "10";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtSysPsw.Text = "87654321";
                frmAccountDef.txtSysPsw.PasswordChar = '\0';
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysPsw.PasswordChar = '*';
                frmAccountDef.txtSysPsw.Enabled = false;
            }
            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            // Fields this model does not use are disabled and given '-' as their password
            // character, so any value they hold appears only as dashes.
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            // The weak prompt box is locked, so a new kind keeps the default filled in above.
            // Over-flat and the system code remain editable.
            frmAccountDef.txtWeakPrompt.Enabled = false;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;

        }

        /// <summary>
        /// 检查文本输入
        /// </summary>
        /// <returns>true正确，没填写返回true；false错误</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //检查读卡区的卡区号是否被占用
            string[] straTable = { "AccountKind" };
            // Builds the conditions AK_MeterId in (10) and AK_Block = selected block + 1 for the
            // array form of CheckRecord. The arrays are matched by position, and the last logic
            // sign is empty to end the condition.
            string[] straField = { "AK_MeterId", "AK_Block" };
            string[] comValue = { "(10)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] logicSign = { "and", "" };
            string[] compareSign = { " in ", "=" };
            // Only a new kind, one with no row for this id, is refused when another kind of this
            // model already uses the same block. Editing an existing kind skips this check.
            if ((!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
                && (m_clsDbOperate.CheckRecord(straTable, straField, compareSign, comValue, logicSign)))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Over-flat must parse and be at most 9999; FormatEntity later rounds it to a whole
            // number.
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                string strMsg = m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "9999";
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The system code must be present and no more than 9999, and Int32.Parse needs integer
            // text here.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                string strMsg = m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999";
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The password must be exactly eight characters. The empty case gets its own message
            // before the length check.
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

        // 格式化输入的实体
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds over-flat to a whole number, so 250.6 becomes 251, matching the 0 digit count
            // passed to CheckBit for this box.
            clsAccountKind.OverFlat = Convert.ToDouble(clsAccountKind.OverFlat.ToString("F0"));
        }

        // 输入限制判断
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Only the over-flat box is restricted, to 0 decimal digits; every other box passes
            // with true.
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

        #region 选卡区模块
        // 设置视图
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // Base setup runs first, then the account list is rebuilt from scratch with this
            // model's columns.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // Int32.Parse needs a numeric user id in txtUserId. The account kind name is turned
            // into its id so that only prices of this kind are matched.
            int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Eight columns are added in the same order the row below fills them. The card-leave
            // and total amount headers have their unit text appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            DbDataReader myDbDataReader;
            // Joins UserInfo, Account and Price on U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = kind id, U_Id = user id and AC_Enabled = 1. The five conditions are
            // paired by position and joined by and.
            string[] straTable = { "UserInfo", "Account", "Price" };
            string[] straField = { "*" };
            string[] strFieldTogether = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strCompareSign = { "=", "=", "=", "=", "=" };
            string[] strCompareValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strLogicSign = { "and", "and", "and", "and", "" };
            string orderby = "order by U_Id";
            myDbDataReader = m_clsDbOperate.GetRecord(straTable, straField, strFieldTogether, 
                strCompareSign, strCompareValue, strLogicSign, orderby);
            
            try
            {
                // Only the first matching row is added to the list, ordered by U_Id.
                if (myDbDataReader.Read())
            {
                ListViewItem myListViewItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)myDbDataReader["AC_BrushFlag"]).Trim());
                // Tag keeps the raw brush flag number beside the name shown in the first column.
                myListViewItem.Tag = (int)myDbDataReader["AC_BrushFlag"];
                myListViewItem.SubItems.Add(Double.Parse(myDbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                // The meter number is padded to seven digits, so 1234 shows as 0001234. Card leave
                // shows two decimals and total amount one.
                myListViewItem.SubItems.Add(Int32.Parse(myDbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                myListViewItem.SubItems.Add(Double.Parse(myDbDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                myListViewItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)myDbDataReader["AC_MotStatus"]).Trim());
                myListViewItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)myDbDataReader["AC_OverFlat"]).Trim());
                myListViewItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)myDbDataReader["AC_Electric"]).Trim());
                myListViewItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)myDbDataReader["AC_OtherFlag"]).Trim());
            }
            }
            finally
            {
                // The reader is disposed even when a column cast or parse above throws.
                if (myDbDataReader != null) myDbDataReader.Dispose();
            }
            // Selling here uses typed amount and money. The preset amount list is hidden, and
            // amounts are labelled with Units2.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        // 检查表卡的合法性
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // GetCardEntity for selling writes kind 1, so a card already sold is refused here
            // along with every other kind except 0.
            if (clsCardEntity.m_iCardKind != 0)             // 正确卡种为0：新卡
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查账户参数合法性
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // Money and amount may have at most two digits after a ',' or '.'. The separator must
            // not appear before index length - 3. For "12.345" (length 6) the dot is at index 2,
            // which is below 3, so it is refused. For "12.34" (length 5) the dot is at index 2,
            // which is not below 2, so it passes. When there is no separator, IndexOf returns -1
            // and the >= 0 test excludes it.
            int iDigital = 2;
            int iLength = frmSellDef.txtMoney.Text.Trim().Length;
            if (frmSellDef.txtMoney.Text.IndexOf(',') < iLength - iDigital - 1 && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                string s = m_clsIniFile.ReadFile("frmSellDef", "Message18") + iDigital.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6");
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < iLength - iDigital - 1 && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                string s = m_clsIniFile.ReadFile("frmSellDef", "Message18") + iDigital.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6");
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The same two-digit rule is applied to the amount box, with its own message.
            iDigital = 2;
            iLength = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLength - iDigital - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                string s = m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDigital.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6");
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLength - iDigital - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                string s = m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDigital.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6");
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Convert.ToDouble(frmSellDef.txtMoney.Text.Trim()) > 999.99)
            {
                string s = m_clsIniFile.ReadFile("frmSellDef", "Message19") + ("999.99");
                MessageBox.Show(s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        // 获取售电卡
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, Int32 iMeterNo)
        {
            // Builds a kind 1 card holding the meter number, the system password, this sale's
            // charge money and saving counters, and the chosen price scheme.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            // The password is looked up by account kind name, with "-1" passed to GetFieldValue as
            // the fallback. Int32.Parse then needs a numeric result.
            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = clsDetailEntity.TotalSavingNo;
            // If no Price row matches the selected scheme, the price fields keep their CardEntity
            // defaults.
            Int32 iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader myDbDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (myDbDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = Double.Parse(myDbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = Double.Parse(myDbDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = Double.Parse(myDbDataReader["P_Ton1"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        // 获取表号
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // random.Next(25) gives 0 to 24, so the offset passed to GetMaxValue is a multiple of
            // 2000 from 0 to 48000; for example, 7 gives 14000. The value GetMaxValue returns,
            // plus one, becomes the new meter number.
            System.Random random = new Random();
            int iRandom = random.Next(25) * 2000;   // 左闭右开
            return (Int32)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iRandom) + 1;
        }

        #region 获取卡内金额
        /// <summary>
        /// 获取卡内金额
        /// </summary>
        /// <param name="frmSellDef">售电窗体</param>
        /// <returns>卡内金额</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is the money typed for this sale; it throws if the box does not
            // hold numeric text.
            return Double.Parse(frmSellDef.txtMoney.Text.Trim());
        }
        #endregion
        #endregion

        #region 表卡区模块
        // 获取账户实体
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, Int32 iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            // Finds the enabled account that has the card's meter number. When there is none,
            // UserId becomes -1, and the joined lookups below filter on that value.
            using (DbDataReader myDbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=",
                clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (myDbDataReader.Read())
                {
                    clsAccountEntity.UserId = Int32.Parse(myDbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            DbDataReader myDbDataReader1;
            string[] straTable = { "UserInfo", "Account", "Price" };
            string[] strFieldResult = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldApply = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strLogicSign = { "and", "and", "and", "and", "" };
            string[] strCompareSign = { "=", "=", "=", "=", "=" };
            // AC_Id and P_Id come from the same five-condition join used in SetFormView, with "-1"
            // as the fallback passed to GetFieldValue.
            clsAccountEntity.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(straTable,"AC_Id",strFieldResult,strCompareSign,strFieldApply,strLogicSign, "-1"));
            clsAccountEntity.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(straTable, "P_Id", strFieldResult, strCompareSign, strFieldApply, strLogicSign, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The status fields, totals, meter serial and start code are then read from the
            // Account row with that id.
            myDbDataReader1 = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id");
            
            try
            {
            if (myDbDataReader1.Read())
            {
                clsAccountEntity.MotStatus = (int)myDbDataReader1["AC_MotStatus"];
                clsAccountEntity.OverFlat = (int)myDbDataReader1["AC_OverFlat"];
                clsAccountEntity.Electric = (int)myDbDataReader1["AC_Electric"];
                clsAccountEntity.TotalAmount = Double.Parse(myDbDataReader1["AC_TotalAmount"].ToString());
                clsAccountEntity.OtherFlag = (int)myDbDataReader1["AC_OtherFlag"];
                clsAccountEntity.Enabled = (int)myDbDataReader1["AC_Enabled"];
                clsAccountEntity.MeterSn = myDbDataReader1["AC_MeterSn"].ToString().Trim();
                clsAccountEntity.StartCode = Double.Parse(myDbDataReader1["AC_StartCode"].ToString());
            }
            }
            finally
            {
                if (myDbDataReader1 != null) myDbDataReader1.Dispose();
            }
            // The card's return flag decides which source wins. With flag 1, the meter readings
            // carried on the card replace the database status and total, and card leave is set to
            // 0. With any other flag, the database values remain and card leave is the money
            // written to the card.
            clsAccountEntity.BrushFlag = (Int32)clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)                            // 采购时用读表值
            {

                clsAccountEntity.MotStatus = (Int32)clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.OverFlat = (Int32)clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = (Int32)clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.TotalAmount = (Double)clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.OtherFlag = (Int32)clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {                                                               // 补卡不改变以下项目
                clsAccountEntity.CardLeave = (Double)clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }
            return clsAccountEntity;
        }
        #endregion

        #region 表卡操作模块
        // 设定视图
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // Base setup runs first. This override then shows the price scheme selector and moves
            // the card info list down 25 pixels below it.
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            // 设置操作种类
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
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            // 设置价格方案
            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader myDbDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=",
                iAccKindId.ToString(), "order by P_Id"))
            {
                while (myDbDataReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(myDbDataReader["P_Name"].ToString().Trim());
                }
            }
        }

        // 判断输入正确性
        public override bool CheckText(frmCardDef frmCardDef)
        {
            // Only the second entry, the set card, requires a price scheme. This matches FillView,
            // which shows price values only for kind 2.
            if (frmCardDef.cboCardKind.SelectedIndex == 1)
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), ""
                        , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            return true;
        }

        // 获取操作卡的数据
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // System parameters are read from the AccountKind row of the form's account kind, each
            // with "-1" as the fallback. Date and time are copied from the two pickers for every
            // card kind.
            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Maps list position to card kind: 0 to 0, 1 to 2, 2 to 3 and so on up to 6 to 7, then
            // 7 to 10 and 8 to 100. Kind 1 is skipped because it is the kind written when selling.
            // No selection (-1) gives kind -1.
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
                case 3:
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 10;
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = 100;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            // With no scheme chosen, the id stays -1, and the price fields keep their CardEntity
            // defaults unless a Price row has that id.
            Int32 iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader myDbDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (myDbDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = Double.Parse(myDbDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = Double.Parse(myDbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = Double.Parse(myDbDataReader["P_Price2"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        // 界面更新
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Clears the list, then adds rows for the card kind. Every branch starts with a card
            // kind row. The set card adds system and price values, the time card adds the date and
            // time parts, and the other operator cards add the system code. Kinds without a case,
            // including 100 from the last list entry, get the unknown card row.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case 1:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                case 2:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is padded to four digits and the password to eight, so
                        // 42 shows as 0042.
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")
                            + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")
                            + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        // Price values show three decimals followed by the Units1 text, and the
                        // threshold shows as a whole number followed by Units2.
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F3")
                            + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0")
                            + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F3")
                            + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        break;
                    }
                case 3:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 4:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 5:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 6:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 7:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        // Date and time parts are shown unpadded, so a month of 3 appears as 3.
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                case 10:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                        myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        myListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                default:
                    {
                        ListViewItem myListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        myListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }
        #endregion
        #region 用于报表模块
        // 获取基本单位
        public override string GetUnits()
        {
            // Reports use the Units2 text, the same unit used in this file for tonnage and total
            // amount.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        // 格式化读取的电量
        public override string FormatAmount(double dValue)
        {
            // Amounts show two decimals, so 3.14159 becomes "3.14".
            return dValue.ToString("F2");
        }
        #endregion
    }
}
