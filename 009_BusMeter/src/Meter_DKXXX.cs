/*
 * Adapts the price, account-kind, selling and card forms, and the records behind them, to this
 * meter through the Meter_Base overrides. For each form a method reshapes its controls, check
 * methods refuse input with message boxes whose text comes from m_clsIniFile, and FormatEntity
 * methods round entity values. Account kinds of this meter are found through AK_MeterId in
 * (50,51). A kind's AK_Block, from 1 to 8, picks which of the card's m_clsMeterPara1 to
 * m_clsMeterPara8 slots a sale writes and GetAccountEntity reads. Card-kind codes 0, 1, 2, 3, 6
 * and 12 link GetCardEntity, CheckNewCard and FillView.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using App.View;
using Bus.Entity;
using Bus.Public;
using Brametia.DBServer;
using Brametia.Files;
using System.Data.Common;

namespace Bus.Meter
{
    /// <summary>
    /// Queries go through the inherited m_clsDbOperate and display text and units through the
    /// inherited m_clsIniFile; the class declares no fields of its own, so each override works only
    /// from the form, the entity it is given and the database.
    /// </summary>
    public sealed class Meter_DKXXX : Meter_Base
    {
        /// <summary>
        /// Reshapes the price form for a single flat price. It hides the second price, date and
        /// level groups, moves the remaining group and the buttons to fixed heights, and gives
        /// every unit label the same text.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels read the same Units14 key, so changing the unit shown for this
            // meter's prices means editing only that one ini entry.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            // Only the Y coordinate is replaced and X is kept from the form's own layout, so
            // grpPrice1 ends up at a height of 100 and both buttons at 400 whatever their original
            // heights were.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The combo box stays hidden, but its selection is forced to the first item, so its
            // SelectedIndex reads 0 rather than -1.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only Price1 is range-checked, matching the single price group left visible by
        /// SetViewForm(frmPriceDef). The bound 999.999 is also appended to the message so the user
        /// sees the ceiling.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Double.Parse uses the current culture and throws on empty or non-numeric text
            // instead of returning false, so this check handles only the out-of-range case.
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds each price value to three decimals by formatting with F3 and parsing the text
        /// back. For example, 1.23449 becomes the string 1.234 and then the double 1.234. Price2 is
        /// not touched, in line with its group being hidden on this meter's form.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = Double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Other1 = Double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = Double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1 = Double.Parse(clsPrice.Price1.ToString("F3"));
        }

        /// <summary>
        /// Returns false when CheckBit reports true for one of the three boxes listed, always
        /// passing 3 as the second argument; any other box, txtPrice1 included, is accepted without
        /// a call. The 3 lines up with the three decimals kept by FormatEntity(PriceEntity).
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by their Name strings rather than by reference, so the comparison
            // depends on the designer names staying distinct.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 3))
                    return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 3))
                    return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 3))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares the account-kind form for this meter after the base setup. It fills the
        /// meter-number and block lists and decides whether the system code is fixed. When txtId is
        /// not yet in AccountKind, it also writes default limit, level and name values.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first, so every setting below overrides whatever the base
            // applied to the same controls.
            base.SetViewForm(frmAccountDef);

            // The four sizes are listed in the same order as the mapping in
            // GetCardEntity(frmCardDef), which turns a stored AK_MeterNum of 0, 1 or 2 into 800,
            // 1600 and 3200, and any other value into 6400.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboMeterNum.Items.Add("800");
            frmAccountDef.cboMeterNum.Items.Add("1600");
            frmAccountDef.cboMeterNum.Items.Add("3200");
            frmAccountDef.cboMeterNum.Items.Add("6400");

            // Eight block entries are read, from keys Num1 to Num4 and Num6 to Num9; key Num5 is
            // not read. CheckText(frmAccountDef) treats list position plus one as the block, so
            // the fifth entry (key Num6) is checked as block 5 and the last (key Num9) as block 8.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num6").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num7").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num8").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num9").Trim());

            // Looks for any account kind with meter id 50 or 51, taking the first by AK_Id. If one
            // exists, its system code is copied and the box is locked, so each further kind of
            // this meter shows that same code; otherwise the box starts at 7781 and stays
            // editable.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("AccountKind", "*",
                  "AK_MeterId", " in ", "(50,51)","order by AK_Id"))
            {
                if (clsDataReader.Read())
                {
                    //系统编码
                    frmAccountDef.txtSysCode.Text = clsDataReader["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    //系统编码
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            // An AK_Id already present means an existing kind is being edited, and its block is
            // then locked. The defaults are written only for a new id, so editing a kind does not
            // replace its loaded values with them.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
               frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                // Defaults for a new kind: the limit 999999 equals the ceiling
                // CheckText(frmAccountDef) allows, the level 20 passes its checks (not 0 and not
                // above 500), and the name is copied from the chosen meter kind.
                frmAccountDef.cboBlock.Enabled = true;

                //限量
                frmAccountDef.txtLimitAmount.Text = "999999";
                //最低电位
                frmAccountDef.txtEleLevel.Text = "20";

                //账户类型名称
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();

            }

            //系统密码
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            // The system password and txtOverFlat are both masked with '-' and disabled, so they
            // are shown but cannot be edited on this form.
            frmAccountDef.txtSysPsw.Enabled = false;
            //限量
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            // The limit, alarm, weak and strong amount boxes all get the Units4 label and stay
            // editable. Their upper bounds are enforced in CheckText(frmAccountDef), and
            // whole-number rounding is applied in FormatEntity(AccountKindEntity).
            frmAccountDef.txtLimitAmount.Enabled = true;
            //报警
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;
            //弱报
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            //欠费
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            //强报
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;

            //最大可购电费
            frmAccountDef.lblMaxAmount.Visible = false;
            // The maximum-amount label, unit and box are hidden for this meter, and nothing in
            // this class reads txtMaxAmount.
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            //最低电压
            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units", "Units19");
            // The level box uses the Units19 label and stays editable; CheckText(frmAccountDef)
            // rejects 0 and any value above 500.
            frmAccountDef.txtEleLevel.Enabled = true;

            //机身号
            frmAccountDef.cboMeterNum.Visible = true;
            // Meter-number selection is shown; its four items were filled at the start of this
            // method.
            frmAccountDef.lblMeterNum.Visible = true;
        }

        /// <summary>
        /// Validates the account-kind form and returns false after showing the first message that
        /// applies. The checks run in a fixed order: a duplicate block for a new kind, then the
        /// limit, alarm, weak and strong amounts, then the level, and last the system code.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            string[] strTableList ={ "AccountKind" };
            string[] strFieldList ={ "AK_MeterId", "AK_Block" };
            // Read position by position, the arrays pair AK_MeterId with in (50,51) and AK_Block
            // with = SelectedIndex + 1, joined by "and". With nothing selected SelectedIndex is
            // -1, which gives block 0.
            string[] strJudgmentList ={ "(50,51)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strJournalList={"and", ""};
            string[] strSysmbolList={" in ", "="};

            // The duplicate-block test runs only when txtId is not yet a stored AK_Id, which is
            // the same condition under which SetViewForm(frmAccountDef) leaves the block box
            // enabled.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()))
            {
                // Rejects a new kind when another kind of meter id 50 or 51 already uses that
                // block, so two kinds of this meter are not created on one block through this
                // form.
                if (m_clsDbOperate.CheckRecord(strTableList,
                       strFieldList, strSysmbolList, strJudgmentList, strJournalList))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            //限量
            if (Double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
            {
                // The limit and the alarm amount share the ceiling 999999, which is appended to
                // the message. Values are compared before any rounding, so 999999.4 is rejected
                // here even though F0 would turn it into 999999.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //警告
            if (Double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //弱报
            if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                // The weak and strong prompts have the lower ceiling 9999, again appended to their
                // messages.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //强报
            if (Double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999",
                   "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //最低电压
            if (Double.Parse(frmAccountDef.txtEleLevel.Text) > 500)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "500",
                   "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Zero gets its own message, so the level passes only when it is non-zero and not
            // above 500.
            if (Double.Parse(frmAccountDef.txtEleLevel.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message29"),
                   "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //系统编码不能为空
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // The empty test comes before the Int32.Parse calls below, which would throw on an
                // empty string rather than show this message.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //系统编码
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                // Codes above 9999 are refused, which keeps accepted codes within the four digits
                // that FillView prints with D4.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") +
                    "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //系统编码不重复
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) == 6902)
            {
                // The code 6902 is refused outright, and the number is appended to the message.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") +
                    "6902", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds the five account-kind values to whole numbers by formatting with F0 and parsing
        /// back, so 1234.4 becomes 1234. This matches the 0 that CheckInputKey(frmAccountDef)
        /// passes to CheckBit.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = Double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = Double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = Double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = Double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
            clsAccountKind.EleLevel = Double.Parse(clsAccountKind.EleLevel.ToString("F0"));
        }

        /// <summary>
        /// Returns false when CheckBit reports true for any of the five amount and level boxes,
        /// always with 0 as the second argument. Other boxes, such as txtSysCode, pass without a
        /// call.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                    return false;
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox,0))
                    return false;
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                    return false;
            }

            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                    return false;
            }
            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the selling screen for the current user and account kind. It recreates the
        /// account list's columns, shows the first matching enabled account as one row, and turns
        /// on the balance and amount controls.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes the columns as well as the items, which is why all eight
            // columns are added again below on every call.
            frmSellDef.lstvAccount.Clear();

            // Int32.Parse throws if the user id box is empty or not a number, so a user id must
            // already be in the form before this runs.
            Int32 intUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The column order fixes the sub-item order below: brush flag, card balance, meter
            // number and status, then the four amounts. The amount headers get the Units4 text
            // appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus1").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);

            string[] strSqlColumnList ={ "*" };
            string[] strTableList ={ "UserInfo", "Account", "Price" };
            string[] strFieldList ={ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id","AC_Enabled" };
            // Read position by position, the arrays give U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = the chosen kind id, U_Id = the user id and AC_Enabled = 1. Only
            // enabled accounts of this user under that kind match.
            string[] strJudgmentList ={ "AC_UserId", "P_Id", iAccKindId.ToString(), intUserId.ToString(),"1" };
            string[] strJournalList={"and", "and", "and", "and",""};
            string[] strSysmbolList={"=", "=", "=", "=","="};
            string strCondition = "order by U_Id";

            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(strTableList,
                 strSqlColumnList, strFieldList, strSysmbolList, strJudgmentList, strJournalList, strCondition))
            {
                // Only the first row is shown even if several accounts match. With no match the
                // list keeps its headers but has no rows.
                if (clsDataReader.Read())
                {
                    ListViewItem clsListViewItem = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName((int)clsDataReader["AC_BrushFlag"]).Trim());
                    // The numeric brush flag is stored in the item's Tag, while the item text
                    // carries the name produced by BrushFlagToName.
                    clsListViewItem.Tag = (int)clsDataReader["AC_BrushFlag"];
                    // Each amount passes through string, Double and F0, so 12.4 shows as 12. The
                    // meter number is padded with D6, so 42 shows as 000042.
                    clsListViewItem.SubItems.Add(Double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    clsListViewItem.SubItems.Add(Int32.Parse(clsDataReader["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    clsListViewItem.SubItems.Add(AccountEntityCtr.GetFlagToName((int)clsDataReader["AC_MotStatus"]).Trim());
                    clsListViewItem.SubItems.Add(Double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsListViewItem.SubItems.Add(Double.Parse(clsDataReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsListViewItem.SubItems.Add(Double.Parse(clsDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsListViewItem.SubItems.Add(Double.Parse(clsDataReader["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                }
            }

            // The balance boxes are shown and the sale amount is typed into txtAmount, with
            // cboAmount hidden. CheckText(frmSellDef) and CardLeave both read txtAmount.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
        }

        /// <summary>
        /// Decides whether the card on the selling form may be used for this user. A new card (kind
        /// 0) is accepted only if the user has no enabled account of meter id 50 or 51. A user card
        /// (kind 1) is accepted only if its meter number equals that account's AC_MeterNo.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            Int32 intUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            string strGetFieldValue = "AC_MeterNo";

            string[] strTableList ={ "UserInfo", "Account", "Price", "AccountKind" };
            string[] strFieldList ={ "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id","AC_Enabled" };
            // The join is the same as in the selling list plus AccountKind on AK_Id, limited to
            // AK_MeterId in (50,51); the user id and AC_Enabled = 1 take the last two positions.
            string[] strJudgmentList ={ "AC_UserId", "P_Id", "AK_Id", "(50,51)", intUserId.ToString(),"1" };
            string[] strSysmbolList={"=", "=", "=", " in ", "=","="};
            string[] strJournalList={"and", "and", "and","and", "and",""};

            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(strTableList, strFieldList, strSysmbolList,
                    strJudgmentList, strJournalList))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // GetFieldValue is given the default "-1" for the case where nothing matches, so
                // without an account the card's meter number is compared with -1.
                Int32 intMeterNo = Int32.Parse(m_clsDbOperate.GetFieldValue(strTableList, strGetFieldValue,
                    strFieldList, strSysmbolList, strJudgmentList, strJournalList, "-1"));

                if (clsCardEntity.m_iMeterNo != intMeterNo)
                    return false;
                else
                    return true;
            }

            // Kinds 2, 3, 6, 12 and any unknown code all reach this point and are refused.
            return false;
        }

        /// <summary>
        /// Checks the amount typed for a sale. A comma or point is allowed only as the last
        /// character, and the value must not exceed the kind's AK_LimitAmount.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int intStart = 0;

            int intLen = frmSellDef.txtAmount.Text.Trim().Length;
            // With intStart at 0, the test is index >= 0 and index < length - 1. In "12,5" the
            // comma is at 2 and the length is 4, so 2 < 3 rejects it. In "12," the comma is at 2
            // and the length is 3, so 2 < 2 fails and the text passes this check.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < intLen - intStart - 1 &&
                frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            else if (frmSellDef.txtAmount.Text.IndexOf('.') < intLen - intStart - 1 &&
                frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                // The point is tested the same way, but only when the comma test did not already
                // reject the text; both cases show the same message.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //限量
            Double dbLimit = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The limit is looked up by kind name. If no kind matches, the "-1" default makes
            // every amount of 0 or more exceed it, and the message then shows -1.
            if (Double.Parse(frmSellDef.txtAmount.Text.Trim()) > dbLimit)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dbLimit.ToString(),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares a user card (kind 1) for a sale from the given meter number and the kind's
        /// block, system code, limit and prompt values. The detail record's charge amount and
        /// saving number go into the slot that matches the block.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();


            clsCardEntity.m_iMeterNo = iMeterNo;
            // Kind 1 is the code CheckNewCard compares meter numbers for and FillView labels as
            // UserCard. Each system value below comes from its own GetFieldValue call keyed by
            // AK_Name, so a missing kind gives a block of -1.
            clsCardEntity.m_iCardKind = 1;

            //操作块
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            //系统编码
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            //限量
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            //弱报
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            //强报
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Blocks 1 to 8 each select one m_clsMeterParaN write slot, and only ChargeAmount and
            // SavingNo are copied into it. Any other block value, such as -1, leaves every slot
            // untouched.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 5)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 6)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 7)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 8)
            {
                //赊账金额
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                //缓冲区数据标志
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Returns the meter number of the user's enabled account of meter id 50 or 51 if there is
        /// one; otherwise it returns a new number built from GetMaxValue.
        /// </summary>
        public override Int32 GetNewMeterNo(frmSellDef frmSellDef)
        {
            Int32 intUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());

            string[] strSqlColumnList = { "*" };
            string[] strTableList = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] strFieldList = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id","AC_Enabled" };
            string[] strJudgmentList = { "AC_UserId", "P_Id", "AK_Id", "(50,51)", intUserId.ToString(),"1" };
            string[] strJournalList = { "and", "and", "and", "and", "and","" };
            string[] strSysmbolList = { "=", "=", "=", " in ", "=","=" };
            string strCondition = "order by U_Id";

            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(
                strTableList, strSqlColumnList, strFieldList, strSysmbolList, strJudgmentList,
                strJournalList, strCondition))
            {
                // An existing account keeps its number. The (Int32) cast unboxes the field, so
                // AC_MeterNo must come back as a 32-bit integer.
                if (clsDataReader.Read())
                {
                    return (Int32)clsDataReader["AC_MeterNo"];
                }
            }

            Random r1 = new Random();
            // Next(25) returns 0 to 24, so minValue is a multiple of 2000 between 0 and 48000; a
            // draw of 3, for example, gives 6000.
            int minValue = (r1.Next(25)) * 2000;

            // The new number is one more than what GetMaxValue returns for AC_MeterNo when given
            // that minValue.
            return (Int32)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", minValue) + 1;
        }

        /// <summary>
        /// The card balance for a sale is the amount in txtAmount, parsed with the current culture.
        /// Text that Double.Parse cannot read throws instead of returning a value.
        /// </summary>
        public override Double CardLeave(frmSellDef frmSellDef)
        {
            //卡余额
            return Double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Builds the account record after a card is read. It finds the user by the card's meter
        /// number and loads the account's stored values, then the card slot for the kind's block
        /// overrides them when that slot's return flag is 1.
        /// </summary>
        public override AccountEntity  GetAccountEntity(CardEntity clsCardEntity, Int32 iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();

            // The block chooses which m_clsMeterParaN slot is read further down. A missing kind
            // yields -1, which matches no slot and leaves BrushFlag and CardLeave unset here.
            Int32 iBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
                "AK_Id", "=", iAccKindId.ToString(), "-1"));

            // Only an enabled account with this meter number counts. UserId becomes -1 when none
            // is found, and that -1 is then used as the user id in the lookups below.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId",
                    "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
            {
                if (clsDataReader.Read())
                {
                    clsAccountEntity.UserId = Int32.Parse(clsDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // This is the same user, price and kind join as the selling list, now keyed by the
            // user found from the card. AC_Id and P_Id both fall back to -1 when nothing matches.
            string[] strDbFieldList = { "U_Id", "AC_PriceId", "P_AccKindId","U_Id","AC_Enabled" };
            string[] strDbTableList = { "UserInfo", "Account", "Price" };
            string[] strJudgmentList = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strJournalList = { "and", "and", "and","and", "" };
            string[] strSysmbolList = { "=", "=", "=","=", "=" };

            clsAccountEntity.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(strDbTableList, "AC_Id",
                strDbFieldList, strSysmbolList, strJudgmentList, strJournalList, "-1"));

            clsAccountEntity.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(strDbTableList,
                "P_Id", strDbFieldList, strSysmbolList, strJudgmentList, strJournalList, "-1"));

            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // The stored values are loaded before the slot is examined, so a slot whose flag is
            // not 1 leaves these database amounts in place.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(
                   "Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsDataReader.Read())
                {
                    clsAccountEntity.MotStatus = (Int32)clsDataReader["AC_MotStatus"];
                    clsAccountEntity.LeaveAmount = Double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.ChargeAmount = Double.Parse(clsDataReader["AC_ChargeAmount"].ToString());
                    clsAccountEntity.TotalAmount = Double.Parse(clsDataReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.OverflatAmount = Double.Parse(clsDataReader["AC_OverflatAmount"].ToString());
                    clsAccountEntity.Enabled = (Int32)clsDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = Double.Parse(clsDataReader["AC_StartCode"].ToString());
                }
            }

            if (iBlock == 1)
            {
                // BrushFlag comes from the slot's m_iReturnFlag. When it is 1, the slot's read
                // values replace the amounts just loaded and CardLeave is set to 0. Otherwise
                // CardLeave takes the slot's written amount; for block 3 with flag 0 and a written
                // amount of 50, for example, CardLeave is 50 and the stored amounts stay.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                // Blocks 2 to 8 repeat the block 1 steps, each with its own m_clsMeterParaN slot.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 5)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara5.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 6)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara6.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 7)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara7.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 8)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara8.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    //卡余额
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
                }
            }

            return clsAccountEntity;
        }

        /// <summary>
        /// Trims the card form: it hides the date-time group, moves the three buttons up by 50
        /// pixels from their current heights, and lists the five card kinds.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.grpDateTime.Visible = false;

            frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);

            //卡种类
            frmCardDef.cboCardKind.Items.Clear();
            // Item order matters because GetCardEntity(frmCardDef) maps list positions 0 to 4 to
            // card-kind codes 0, 2, 3, 6 and 12.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

            // The entry read from key NewCard becomes the starting selection.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a card from the account kind named on the card form and the kind chosen in
        /// cboCardKind. Each system value is fetched by kind id in its own query with "-1" as the
        /// fallback, and the chosen list position becomes the card-kind code.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            //操作块
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //系统编码
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //限量
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //报警
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //弱报
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //强报
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //最低电压定值
            clsCardEntity.m_clsSystemPara.m_dEleLevel = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_EleLevel", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            //机身号位数
            Int32 iMeterNum = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // AK_MeterNum is mapped, not copied: 0, 1 and 2 give 800, 1600 and 3200, and any other
            // value, including the -1 fallback, gives 6400.
            switch (iMeterNum)
            {
                case 0:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 800;
                    break;
                case 1:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1600;
                    break;
                case 2:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 3200;
                    break;
                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 6400;
                    break;
            }

            // Meter kind is set to 1 on every card built by this method.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            // The positions follow the five items added in SetViewForm(frmCardDef); position 3
            // (key ValueCard), for example, gives code 6. No selection (-1) gives -1, which
            // FillView shows as an unknown card.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = 0;//初始卡
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = 2;//设置卡
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = 3;//清除卡
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = 6;//充值卡
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 12;//查询卡
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;//未知
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Lists a card's contents as label/value rows, with labels from the ini file and values
        /// from the entity. The rows depend on m_iCardKind, using the same codes the GetCardEntity
        /// overloads produce.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            ListViewItem clsListViewItem;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                // A user card shows only its kind row; no values are listed for it here.
                case 1:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // A set card shows the full system parameters, with amounts formatted with F0 and
                // followed by the Units4 text.
                case 2:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // D4 pads the system code to four digits, so 781 becomes 0781.
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim());
                    // m_iMeterNum is an integer, so F0 prints it as a plain number, such as 1600.
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterNum.ToString("F0"));

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                    // The block is printed as stored, without a lookup of its list name.
                    clsListViewItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());

                    break;
                // Clear and value cards show only their kind and system code.
                case 3:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 6:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // A query card always shows its system code and query flag. The meter details
                // follow only when m_iQueryFlag is not 0.
                case 12:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    clsListViewItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind",
                            "AK_StrongPrompt").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        // The saving number and the three amounts below come from m_clsOtherPara's
                        // read values, not from m_clsSystemPara.
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString(
                            "F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString(
                            "F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(
                            m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                        clsListViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString(
                            "F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus1").Trim());
                        clsListViewItem.SubItems.Add(AccountEntityCtr.GetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                    }
                    break;
                // Any other code, including -1 from an empty selection, shows the UnknowCard text.
                default:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// Units4 is the same unit text that this class appends to amount headers, labels and card
        /// rows.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }

        /// <summary>
        /// Amounts are shown as whole numbers, so 12.4 becomes 12. This matches the F0 formatting
        /// used in the selling list and in FormatEntity(AccountKindEntity).
        /// </summary>
        public override string FormatAmount(Double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
