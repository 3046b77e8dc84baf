/*
 * Adapts the shared price, account-kind, sale and card-definition forms to one meter model, and
 * turns form input and database rows into the entities written to and read from its cards. Each
 * form gets the same pattern of overrides: a view method hides, relabels and repositions controls,
 * a CheckText method validates input and shows an ini-file message on the first failure, and
 * FormatEntity or CheckInputKey limits numeric precision. Labels and messages come from the
 * inherited m_clsIniFile, and lookups go through the inherited m_clsDbOperate. Amounts are kept as
 * whole numbers (format F0) throughout, while price values keep five decimals. The card-kind codes
 * set in GetCardEntity must match the combo order in SetViewForm(frmCardDef), the codes tested in
 * CheckNewCard and the cases in FillView.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;


using App.View;

using Bus.Public;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Every member is an override of Meter_Base. The class declares no fields of its own, so all
    /// of its state lives in the forms, the entities and the database reached through the inherited
    /// members.
    /// </summary>
    public sealed class Meter_R201A12 : Meter_Base
    {
        #region 话费

        /// <summary>
        /// Sets up the price form for a single flat price plus one date window, and pulls the date
        /// and unit captions from the ini file.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Only price group 1 and the date group are used by this meter, so the
            // electricity-level and second-price groups are hidden, and the close-date controls
            // are shown.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = true;
            frmPriceDef.lblClose.Visible = true;
            frmPriceDef.dtClose.Visible = true;

            frmPriceDef.lblBegin.Text = m_clsIniFile.ReadFile("Price", "P_OpenDate1").Trim();
            frmPriceDef.lblClose.Text = m_clsIniFile.ReadFile("Price", "P_CloseDate1").Trim();

            // All four unit labels read the same Units17 key, so price, base and both other fields
            // show the same unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();

            // These fixed y positions (50, 300, 460) stack the price group, the date group and the
            // buttons once the hidden groups are gone. A change to the form layout needs these
            // numbers updated too.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpDate.Location = new Point(frmPriceDef.grpDate.Location.X, 300);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The price-length combo is hidden but still gets index 0, so code that reads it sees
            // a selection rather than -1. WinForms throws ArgumentOutOfRangeException here if the
            // combo has no items.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Validates the price form in a fixed order and stops at the first failing rule, showing
        /// its message and returning false. Returns true only when every rule passes.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // double.Parse throws on empty or non-numeric text, so the text box must already hold
            // a number. The cap is inclusive: 999.99 passes and 999.991 fails.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The open and end dates must both fall in the years 2000 to 2099 inclusive. The
            // matching limit is appended to the ini message.
            if (frmPriceDef.dtpOpen.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmPriceDef.dtpOpen.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmPriceDef.dtpEnd.Value.Year < 2000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmPriceDef.dtpEnd.Value.Year > 2099)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The begin date and the close date must be in the same calendar year, and begin must
            // not be later than close. This comparison includes the time of day because it does
            // not use .Date.
            if (frmPriceDef.dtpBegin.Value.Year != frmPriceDef.dtClose.Value.Year || frmPriceDef.dtpBegin.Value > frmPriceDef.dtClose.Value)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Comparing on .Date ignores the time of day. The open date passes only when it is on
            // or after the close date and on or before the end date. Equal days pass.
            if (frmPriceDef.dtpOpen.Value.Date > frmPriceDef.dtpEnd.Value.Date ||
                frmPriceDef.dtpOpen.Value.Date < frmPriceDef.dtClose.Value.Date)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four price fields to five decimals by formatting with F5 and parsing back.
        /// For example, 0.1234567 becomes "0.12346" and then 0.12346.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F5"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F5"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F5"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F5"));
        }

        /// <summary>
        /// Returns false when the text box being edited is one of the three price fields and
        /// CheckBit(box, 5) is true. Any other box, or a false CheckBit, returns true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by their Name strings, not by reference, so the control names on
            // the form must stay unique.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }

            return true;
        }
        #endregion 话费

        #region 户头

        /// <summary>
        /// Prepares the account-kind form. Block and system code fields are fixed and disabled,
        /// four amount fields are editable, and the other two are masked and disabled.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first, so every assignment below overrides whatever the base
            // method set.
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Items.Clear();

            //表区
            frmAccountDef.cboBlock.Items.Clear();
            // The block combo gets exactly one entry and is disabled at the end of this method.
            // Its SelectedIndex can therefore only be 0 or -1, and CheckText turns that into block
            // value "1" or "0".
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            //户头新增时表头为表型名称,户头修改不改变表头
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // Runs only when no AccountKind row has this AK_Id, which is the new-record case.
                // The limit defaults to 255, the same cap CheckText enforces, and the name copies
                // the meter-kind text, so editing an existing record keeps its stored name.
                frmAccountDef.txtLimitAmount.Text = "255";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // A PasswordChar of '-' replaces the displayed text with dashes, so these disabled
            // fields hide their content as well as blocking input.
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;

            // All five amount labels use the Units8 caption, the same unit that GetUnits returns.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtLimitAmount.Enabled = true;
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

            // The maximum amount and the meter-number controls are hidden. cboMeterNum was also
            // emptied at the start of this method.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account-kind form and stops at the first failing rule. The 255 caps match
        /// the default limit set in SetViewForm.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Checked only for a new record. The record is refused when an AccountKind row already
            // exists with AK_MeterId in (19) and AK_Block equal to the block index plus one. For
            // example, SelectedIndex 0 is compared as "1".
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) &&
                m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" }, new string[] { "(19)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Each of the four amounts must be at most 255. Values are checked one at a time, so
            // only the first one over the cap is reported. Non-numeric text makes double.Parse
            // throw.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four amounts to whole numbers through F0 formatting and parsing back. For
        /// example, 12.6 becomes 13 and 12.4 becomes 12.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// This works like the price-form check but passes 0 to CheckBit, matching the whole-number
        /// rounding in FormatEntity.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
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

            return true;
        }

        #endregion 户头

        #region 购电

        /// <summary>
        /// Rebuilds the account list on the sale form for one user and account kind, then switches
        /// the form to amount entry.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes columns as well as items, so repeated calls rebuild the
            // eleven columns instead of adding more.
            frmSellDef.lstvAccount.Clear();

            // txtUserId must hold an integer, because int.Parse throws on empty or non-numeric
            // text.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The column order here must match the order of the SubItems.Add calls below, since
            // list-view subitems are matched to columns by position.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);                                            //标志
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 130);//剩余金额
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);                                            //表号
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);//上次剩余电量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);//透支电量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);//总累积电量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);//购电量
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);                                             //通断电
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);                                            //磁通开关状态
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim(), 150);                                            //启用日期
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim(), 150);                                             //结束日期

            // The five field, operator and value entries line up by position. They tie UserInfo,
            // Account and Price together and restrict the result to this account kind, this user
            // and AC_Enabled = 1.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                // Only the first matching row is shown, because this uses if rather than while.
                // Other enabled accounts for the same user and kind are not listed.
                if (dbReader.Read())
                {
                    ListViewItem lvItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                    // The tag keeps the raw brush-flag integer, while the visible text is its
                    // display name.
                    lvItem.Tag = (int)dbReader["AC_BrushFlag"];
                    lvItem.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    // D7 pads the meter number with zeros to seven digits. For example, 42 shows
                    // as 0000042.
                    lvItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lvItem.SubItems.Add(double.Parse(dbReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvItem.SubItems.Add(double.Parse(dbReader["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());

                    lvItem.SubItems.Add(double.Parse(dbReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvItem.SubItems.Add(double.Parse(dbReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbReader["AC_Electric"]).ToString().Trim());
                    lvItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)dbReader["AC_MotStatus"]).Trim());
                    // The dates are parsed from the field's string form and shown as yyyy-MM-dd,
                    // dropping the time.
                    lvItem.SubItems.Add(DateTime.Parse(dbReader["AC_OpenDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lvItem.SubItems.Add(DateTime.Parse(dbReader["AC_EndDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                }
            }

            // Sales are entered as an amount: the amount box is enabled, and the money box is
            // disabled rather than hidden.
            frmSellDef.txtAmount.Visible = true;           //电量文本框
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;          //电量组合框
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");  //电量单位
        }

        /// <summary>
        /// Accepts a card as blank only when its kind is 0. This is the code that
        /// GetCardEntity(frmCardDef) assigns to the first card type, NewCard, and that FillView
        /// labels NewCard.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks the purchase amount text, then compares it with the account kind's limit.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iHaveNoFlat = 0;
            int iAmountLen = frmSellDef.txtAmount.Text.Trim().Length;
            // With iHaveNoFlat at 0, a comma is refused anywhere except the last position of the
            // trimmed text. For example, "12,5" (comma at index 2, length 4) fails, while "12,"
            // passes this test. The decimal-point check below works the same way.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iAmountLen - iHaveNoFlat - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iAmountLen - iHaveNoFlat - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The limit is read by account-kind name from AK_LimitAmount, with "-1" passed as the
            // last argument. If the lookup yields -1, any positive amount is over the limit.
            double dAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The comparison is strict, so an amount equal to the limit passes.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dAmount)  //(购电大于总可用电量)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the card to write for a sale. It combines the sale detail, the selected price
        /// level and the account kind's limits, and fills the date window from the selected Price
        /// row.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();

            //表相关
            clsCardEntity.m_iMeterNo = iMeterNo;                                                                                                                                            //表号
            // Kind 1 is the user card that FillView labels UserCard. CheckNewCard accepts only
            // kind 0, so a card written here is not seen as blank again.
            clsCardEntity.m_iCardKind = 1;                                                                                                                                                  //卡类型
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;                                                                                              //新旧户(true-旧户,false-新户)
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;                                                                                          //购电量
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;                                                                                            //流水号
            // The price order is looked up by price name. int.Parse throws if the result is not an
            // integer.
            clsCardEntity.m_clsSystemPara.m_iOrder = int.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Order", "P_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboPriceKind.Text.Trim()), "-1"));                   //电价等级

            // The limit, overdraft and weak-prompt values come from AccountKind by name. The
            // stored amount is not filled on this path, unlike the card-definition GetCardEntity.
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));      //总可用电量
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));          //透支电量
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            //价格相关
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

            // The dates are set only when a Price row with this id exists. Otherwise they keep
            // whatever new CardEntity() gives them.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dbReader.Read())
                {
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(dbReader["P_OpenDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(dbReader["P_BeginDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(dbReader["P_EndDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtCloseDate = DateTime.Parse(dbReader["P_CloseDate"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Returns one more than the value GetMaxValue gives for the AC_MeterNo column, called with
        /// a random third argument.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random rd1 = new Random();
            // Random.Next(25) returns 0 to 24, so iRandom is a multiple of 2000 from 0 to 48000. A
            // new Random is created on every call.
            int iRandom = rd1.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)iRandom) + 1;
        }

        /// <summary>
        /// The card balance on a sale is the typed amount itself, parsed from txtAmount. This
        /// matches the amount-based entry set up in SetFormView.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Assembles the account record after a card operation. It starts from the stored enabled
        /// account for the card's meter number, then overlays the card's dates and either the
        /// values read back from the meter or the amount just written.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            // The user is found from the enabled account with this meter number. When there is
            // none, UserId becomes -1 and the lookups below run with user -1.
            using (DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDbReader.Read())
                {
                    clsAccount.UserId = int.Parse(clsDbReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            // Id and PriceId use the same five-way condition as SetFormView's list, so both refer
            // to the same enabled account of this user and kind. The lookup passes "-1" as its
            // last argument.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // When no Account row matches Id, the stored fields keep their AccountEntity defaults.
            // BrushFlag, the dates and CardLeave are still set below.
            using (DbDataReader dbReader1 = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
            {
                if (dbReader1.Read())
                {
                    clsAccount.Electric = (int)dbReader1["AC_Electric"];
                    clsAccount.MotStatus = (int)dbReader1["AC_MotStatus"];
                    clsAccount.LeaveAmount = double.Parse(dbReader1["AC_LeaveAmount"].ToString());
                    clsAccount.TotalAmount = double.Parse(dbReader1["AC_TotalAmount"].ToString());
                    clsAccount.ChargeAmount = double.Parse(dbReader1["AC_ChargeAmount"].ToString());
                    clsAccount.OverflatAmount = double.Parse(dbReader1["AC_OverflatAmount"].ToString());
                    clsAccount.Enabled = (int)dbReader1["AC_Enabled"];
                    clsAccount.MeterSn = dbReader1["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(dbReader1["AC_StartCode"].ToString());
                }
            }
            // BrushFlag records the card's return flag, and it decides which branch fills the
            // meter values.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            clsAccount.OpenDate = clsCardEntity.m_clsDatePara.m_dtOpenDate;
            clsAccount.EndDate = clsCardEntity.m_clsDatePara.m_dtEndDate;
            // For flag 1, the meter readings on the card replace the stored values and the card
            // balance is 0. Any other flag keeps the stored readings and takes the balance from
            // the written amount.
            if (clsAccount.BrushFlag == 1)
            {
                clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                clsAccount.CardLeave = 0;
            }
            else
            {
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccount;
        }

        /// <summary>
        /// Multiplies the three factors. For example, 2 × 100 × 0.5 gives 50.
        /// </summary>
        public override double GetMoney(double dSquare, double dAmount, double dPrice)
        {
            return dSquare * dAmount * dPrice;
        }

        #endregion

        #region 卡类别

        /// <summary>
        /// Prepares the card-definition form. It lists the five card types and the price levels of
        /// the form's account kind, and moves the info list down to make room for the price-kind
        /// row.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;

            // The 25-pixel shift is applied to the current position, so calling this again moves
            // the list further down.
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            //卡种
            frmCardDef.cboCardKind.Items.Clear();
            // This order (NewCard, SetCard, ClearCard, ValueCard, TimeCard) is the index order
            // that GetCardEntity maps to codes 0, 2, 3, 6 and 7, and that CheckText's index 1
            // refers to.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            //电价等级
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();

            // Price names are listed in P_Id order for this account kind. An account-kind name
            // that maps to no id simply leaves the combo empty.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (dbReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Requires a price level only for index 1, the SetCard entry, whose card carries the Price
        /// dates. Every other card type passes.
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
        /// Builds a card from the card-definition form: system limits from the account kind, clock
        /// fields from the date and time pickers, dates from the chosen Price row, and the kind
        /// code from the combo index.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // These four limits are looked up by AK_Id, unlike the sale path, which looks them up
            // by name.
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // The date comes from dtpDate and the time of day from dtpTime, so both pickers must
            // be set for a time card.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // With no price name, the id stays -1 and the query below asks for P_Id = -1. Unless
            // such a row exists, the dates keep their defaults.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dbReader.Read())
                {
                    clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(dbReader["P_BeginDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(dbReader["P_OpenDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(dbReader["P_EndDate"].ToString().Trim());
                    clsCardEntity.m_clsDatePara.m_dtCloseDate = DateTime.Parse(dbReader["P_CloseDate"].ToString().Trim());
                }
            }

            // The combo index is translated into a card-kind code: 0→0, 1→2, 2→3, 3→6, 4→7, and
            // anything else (such as -1 for no selection) →-1. FillView decodes these same codes.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0: clsCardEntity.m_iCardKind = 0; break;
                case 1: clsCardEntity.m_iCardKind = 2; break;
                case 2: clsCardEntity.m_iCardKind = 3; break;
                case 3: clsCardEntity.m_iCardKind = 6; break;
                case 4: clsCardEntity.m_iCardKind = 7; break;
                default: clsCardEntity.m_iCardKind = -1; break;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Describes a card in the info list as label–value rows chosen by its kind code. Every
        /// kind gets a card-kind row, kind 2 also lists limits and dates, and kind 7 also lists the
        /// clock fields.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }
                    break;
                case 1:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }
                    break;
                case 2:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        // For kind 2, the four limits are shown as whole numbers with the Units8
                        // caption, followed by the end and open dates as yyyy-MM-dd.
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtEndDate.ToString("yyyy-MM-dd"));

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtOpenDate.ToString("yyyy-MM-dd"));
                    }
                    break;
                case 3:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    }
                    break;
                case 6:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    }
                    break;
                case 7:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        // For kind 7, the six clock fields are shown one per row, with captions
                        // from Units21 to Units26.
                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    }
                    break;
                // Any other code, including -1 from GetCardEntity, is shown as an unknown card.
                default:
                    {
                        ListViewItem lvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    }
                    break;
            }
        }

        #endregion 卡类别

        /// <summary>
        /// Returns the Units8 caption, the same unit label used for amounts on the account and sale
        /// forms.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units8").Trim();
        }

        /// <summary>
        /// Amounts are shown without decimals. For example, 12.6 gives "13" and 12.4 gives "12".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
