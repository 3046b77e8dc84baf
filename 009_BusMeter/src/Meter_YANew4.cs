using System;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using Bus.Entity;
using System.Data;
using App.View;
namespace Bus.Meter
{
    /// <summary>
    /// 电表：新燕IV型系统电表
    /// </summary>
    public sealed class Meter_YANew4 : Meter_Base
    {
        /// <summary>
        /// Rearranges the price form for three price tiers with two tier boundaries. It hides the
        /// level and date groups, shows the third base and price fields and the second ton field,
        /// sets unit labels, and moves the groups and buttons to fixed positions.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;

            //价格
            frmPriceDef.grpPrice2.Visible = true;
            // CheckText requires txtBase3 to be non-empty and txtPrice3 to be non-zero, so these
            // fields must stay visible for the user to fill them.
            frmPriceDef.txtBase3.Visible = true;
            frmPriceDef.lblBase3.Visible = true;
            frmPriceDef.lblBaseUnits3.Visible = true;
            frmPriceDef.txtPrice3.Visible = true;
            frmPriceDef.lblPrice3.Visible = true;
            frmPriceDef.lblPriceUnits3.Visible = true;

            // txtTon2 is range-checked in CheckText and filtered in CheckInputKey together with
            // txtTon1.
            frmPriceDef.txtTon2.Visible = true;
            frmPriceDef.lblTon2.Visible = true;
            frmPriceDef.lblTonUnits2.Visible = true;

            //单位
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Every price, base and other label takes the Units12 text, and both ton labels take
            // Units2, the same text GetUnits returns. Each label reads the ini entry again rather
            // than reusing one value.
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            //其它
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            // grpPrice2 is shortened by 150 from whatever height it has when this runs, while the
            // Y positions of both groups and of the buttons are absolute values.
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;

            // Both buttons go to Y 460, below grpPrice2, which now starts at Y 300.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

            //无效
            frmPriceDef.lblPriceLen.Visible = false;
            // The length selector is hidden but still set to index 2, so its selection is fixed
            // rather than left to the user. The combo must hold at least three items, or the
            // assignment throws ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;

        }

        /// <summary>
        /// Validates the price form in a fixed order and stops at the first failure, showing that
        /// field's ini message and returning false. True means every check passed. Prices are
        /// capped at 99.99 and ton boundaries at 999.9. Base 2 and base 3 must be non-empty, and
        /// price 2 and price 3 must be non-zero. Price 1 may be zero, and base 1 is not checked.
        /// Example: txtPrice2 "0" passes the 99.99 cap but is refused later by the Message31 check.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            //与时间有关的项目限制
            //尖峰
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                // Each range message is the ini text for that field followed by the limit as text,
                // for example Message5 followed by 99.99.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            //平段
            //基准电价不能为零
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            //低谷谷
            //基准电价不能为零
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            //阶梯起始点电量输入限制
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // The zero checks come after all the range checks, so a price over 99.99 in one box is
            // reported before a zero in another.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds stored values by formatting and then re-parsing. Money-like fields keep two
        /// decimals and ton boundaries keep one. These match the 2 and 1 that CheckInputKey passes
        /// to CheckBit for the base, other and ton boxes. Example: a Base1 of 0.5678 formats as
        /// "0.57" and is stored back as 0.57, and a Ton1 of 120.04 becomes 120.0. ToString and
        /// Parse both use the current culture, so the decimal separator stays consistent through
        /// the round trip.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));

            // Ton boundaries keep one decimal, the same precision as the 999.9 cap in CheckText.
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F1"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F1"));

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
        }
        /// <summary>
        /// Identifies the box by comparing Name strings, then returns false when CheckBit reports
        /// true for it. It passes 2 for the base and other boxes and 1 for the ton boxes. Any box
        /// not listed, including txtPrice1 to txtPrice3, returns true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase3.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmPriceDef.txtTon2.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the shared base setup first, then limits the block combo to one entry and sets
        /// defaults and enabled states. Whether the kind is new depends on a lookup of txtId in
        /// AccountKind.AK_Id. With no record, the kind gets an editable system code, a preset limit
        /// and system code, and a name copied from the meter kind combo. An existing kind keeps its
        /// system code read-only.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            // Clearing before adding keeps the combo at exactly one item, even after repeated
            // calls. cboBlock is disabled below, so this single entry is the only block. CheckText
            // turns its selected index into AK_Block as index + 1.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                //是否为初始设置帐户,唯一的
                frmAccountDef.cboMeterNum.Enabled = true;
                // The default 9999 stays under the 99999.9 cap that CheckText applies to this box.
                frmAccountDef.txtLimitAmount.Text = "9999";

                frmAccountDef.txtSysCode.Enabled = true;
                // 7781 is written as a literal default. Only a new kind may edit it; an existing
                // kind locks it in the else branch.
                frmAccountDef.txtSysCode.Text = "7781";

                // The new kind starts with the same name as the text in cboMeterKind.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }

            // The system password, strong prompt and level boxes are disabled and masked with '-',
            // so their contents show as dashes and cannot be edited here.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;

            // The limit, stored, weak prompt and over-flat amounts share the Units1 label and stay
            // editable. These are the four boxes that CheckText range-checks and CheckInputKey
            // filters.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // The level box gets no unit text.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // The max amount and meter number controls are hidden for this meter. cboMeterNum is
            // hidden even when the new-kind branch above enabled it.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// For a new kind only, refuses a second AccountKind row with the same meter id set and
        /// block; existing kinds skip that duplicate check. It then range-checks the four amounts,
        /// stopping at the first value over its cap and showing the ini message followed by the
        /// cap.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // The parallel arrays pair AK_MeterId with the operator " in " and the value "(63)",
            // and pair AK_Block with "=" and the selected index plus one, joined by "and". With
            // index 0 the block value is "1"; with no selection (-1) it is "0".
            string[] strTableNames = new string[] { "AccountKind" };
            string[] strFieldNames = new string[] { "AK_MeterId", "AK_Block" };
            string[] strValues = new string[] { "(63)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strJunctions = new string[] { "and", "" };
            string[] strLocations = new string[] { " in ", "=" };
            //修改，不检测
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                if (m_clsDbOperate.CheckRecord(strTableNames, strFieldNames, strLocations, strValues, strJunctions))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            // The limit amount may go up to 99999.9, while the other three amounts stop at 999.9.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // The stored, weak prompt and over-flat amounts share the 999.9 cap, each with its own
            // message key.
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Rounds the four amount fields to one decimal by formatting and parsing, the same
        /// precision CheckInputKey uses for their boxes. Example: a WeakPrompt of 10.26 is stored
        /// as 10.3.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }
        /// <summary>
        /// Passes 1 to CheckBit for the limit, weak prompt, over-flat and stored amount boxes,
        /// matched by Name, and returns false when it reports true. Every other box returns true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            //额定巡用电量输入限制
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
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
            return true;
        }
        /// <summary>
        /// After the base setup, rebuilds the account list with fourteen columns and fills at most
        /// one row. That row is the first enabled account, in U_Id order, of the user in txtUserId
        /// whose price belongs to the account kind in cboAccountKind. It then switches the sale
        /// inputs to a free amount box with money entry enabled.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            //帐户类型下帐户信息
            frmSellDef.lstvAccount.Clear();
            // ListView.Clear removes both items and columns, so the columns added below are not
            // duplicated across calls. txtUserId must hold an integer, and AccountKindEntityCtr
            // turns the account kind name into an id.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The column order here must match the item text and sub-items added below. The order
            // is flag, card balance, meter number, date, total, user amount, five sub-amounts, and
            // then the three status fields. Amount headers get Units2 appended, and the card
            // balance header gets Units1.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);
            // The query joins UserInfo, Account and Price using parallel lists of left operands,
            // operators, right operands and junctions. Read together, they give U_Id = AC_UserId
            // and AC_PriceId = P_Id as join conditions. P_AccKindId, U_Id and AC_Enabled are then
            // matched to the kind id, the user id and 1, all joined by "and".
            string[] strFieldNameList = new string[] { "*" };
            string[] strTableNameList = new string[] { "UserInfo", "Account", "Price" };
            string[] strJunctionList1 = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldValueList1 = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strJunctionList2 = new string[] { "and", "and", "and", "and", "" };
            string[] strOrgList = new string[] { "=", "=", "=", "=", "=" };
            string strTail = "order by U_Id";
            using (DbDataReader dr = m_clsDbOperate.GetRecord(strTableNameList, strFieldNameList, strJunctionList1, strOrgList, strFieldValueList1, strJunctionList2, strTail))
            {
                // Only the first row is shown, even if the user has several enabled accounts under
                // this kind. With none, the list keeps its headers and has no rows.
                if (dr.Read())
                {
                    // The item keeps the raw AC_BrushFlag value in Tag, while its text is the
                    // display name from BrushFlagToName. The status columns are cast straight to
                    // int, so those database columns must hold integer values.
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dr["AC_BrushFlag"]).Trim());
                    item.Tag = (int)dr["AC_BrushFlag"];
                    item.SubItems.Add(double.Parse(dr["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // Meter numbers are padded to seven digits, so 42 shows as 0000042. Amounts
                    // show one decimal, and the date shows as yyyy-MM-dd.
                    item.SubItems.Add(int.Parse(dr["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    item.SubItems.Add(DateTime.Parse(dr["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    item.SubItems.Add(double.Parse(dr["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(dr["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(dr["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(dr["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(dr["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(dr["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(double.Parse(dr["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dr["AC_OverFlat"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int)dr["AC_Electric"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)dr["AC_MagneticStatus"]).Trim());
                }
            }

            // The free-typed amount box replaces the amount combo. Its unit label is Units2, the
            // text GetUnits returns.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }
        /// <summary>
        /// Accepts the card only when its kind code is 0. GetCardEntity gives that code to the
        /// first card-kind entry, and FillView shows it as NewCard. Any other code returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Limits how many digits may follow a separator, then caps the money by the account kind's
        /// limit. A separator at index i passes when i is at least the trimmed length - iCurrency -
        /// 1, so at most iCurrency digits may follow it. Money allows one digit: "12.5" has length
        /// 4 and limit 2, and '.' at 2 passes, while "12.55" has limit 3 and is refused. Amount
        /// allows two: "12.55" passes, but "12.555" has limit 3 with '.' at 2 and is refused. With
        /// no separator, IndexOf gives -1 and no message is shown.
        /// </summary>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            int iCurrency = 1;  //货币符号位
            int iLength = frmSellDef.txtMoney.Text.Trim().Length;
            if (frmSellDef.txtMoney.Text.IndexOf(',') < iLength - iCurrency - 1 && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                // The message appends the allowed digit count and Units6 to Message18. The amount
                // box uses Message17 instead.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iCurrency.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < iLength - iCurrency - 1 && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iCurrency.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            iCurrency = 2;  //货币符号位
            iLength = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLength - iCurrency - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iCurrency.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLength - iCurrency - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iCurrency.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // The limit is the AK_LimitAmount of the AccountKind row whose AK_Name matches the
            // combo text, which is passed through ToDbString before the lookup. Money equal to the
            // limit passes; only greater values are refused.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a user card for a sale, with code 1, which FillView shows as UserCard. The meter
        /// number comes from the caller, and the written amount and saving number come from the
        /// sale detail. The system code comes from the account kind named in the combo. The three
        /// prices and two tier boundaries come from the Price row named in cboPriceKind. If no
        /// Price row is read, the price fields keep the values a new CardEntity starts with.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            // GetAccountEntity copies this m_dAmount into CardLeave when the card comes back with
            // a return flag other than 1.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Sale cards and the service cards built in GetCardEntity(frmCardDef) both set meter
            // kind 1.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dr.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dr["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dr["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dr["P_Price3"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dr["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dr["P_Ton2"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Returns one more than the maximum AC_MeterNo reported by GetMaxValue. Its third argument
        /// is a random multiple of 2000 from 0 to 48000. Example: if Next(25) returns 3, 6000 is
        /// passed, and a reported maximum of 1234 gives meter number 1235. A new Random with the
        /// default seed is created on every call.
        /// </summary>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            Random Rnd = new Random();
            int iRowIndex = Rnd.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iRowIndex) + 1;
        }
        /// <summary>
        /// The card balance for a sale is the money typed in txtMoney, parsed as a double. This is
        /// the same box that CheckText caps by the kind's limit.
        /// </summary>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// Merges stored account data with what a card reports. It first finds the enabled account
        /// for the card's meter number to get the user id, or -1 when none is found. It then
        /// resolves AC_Id and P_Id through the same three-table conditions as SetFormView and loads
        /// that Account row. When the card's return flag is 1, the meter's read-back values
        /// overwrite the stored status, date and amounts.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();

            // The tail adds an AC_Enabled = 1 condition, and only the first matching row supplies
            // the user id.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dr.Read())
                {
                    clsAccountEntity.UserId = int.Parse(dr["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            string[] strTableNameList = new string[] { "UserInfo", "Account", "Price" };
            string[] strJunctionList1 = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldValueList1 = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strJunctionList2 = new string[] { "and", "and", "and", "and", "" };
            string[] strOrgList = new string[] { "=", "=", "=", "=", "=" };
            // AC_Id and P_Id are read by two calls with the same conditions, and each result is
            // parsed with int.Parse. AC_Id then selects the Account row loaded below.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableNameList, "AC_Id", strJunctionList1, strOrgList, strFieldValueList1, strJunctionList2, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableNameList, "P_Id", strJunctionList1, strOrgList, strFieldValueList1, strJunctionList2, "-1"));
            // MeterNo is taken from the card, not from the database.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // If no Account row is read, the status, date and amount fields keep the values a new
            // AccountEntity starts with.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (dr.Read())
                {
                    clsAccountEntity.OverFlat = (int)dr["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)dr["AC_Electric"];
                    clsAccountEntity.MagneticStatus = (int)dr["AC_MagneticStatus"];
                    clsAccountEntity.BrushDate = DateTime.Parse(dr["AC_BrushDate"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(dr["AC_TotalAmount"].ToString());
                    clsAccountEntity.UserAmount = double.Parse(dr["AC_UserAmount"].ToString());

                    clsAccountEntity.UserAmount1 = double.Parse(dr["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = double.Parse(dr["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = double.Parse(dr["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = double.Parse(dr["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = double.Parse(dr["AC_UserAmount5"].ToString());

                    clsAccountEntity.Enabled = (int)dr["AC_Enabled"];
                    clsAccountEntity.MeterSn = dr["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(dr["AC_StartCode"].ToString());
                }
            }

            // The return flag decides which source wins. With 1, the meter's readings replace the
            // stored ones and CardLeave is set to 0. With any other value, the stored readings
            // stay and CardLeave records the amount written to the card. Example: a flag of 0 with
            // a written amount of 50 gives CardLeave 50 and keeps the stored totals.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                //刷卡
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;

                clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;

                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                //售电
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccountEntity;
        }

        /// <summary>
        /// After the base setup, shows the price kind selector and moves the card info list 25
        /// pixels down from its current position. It then fills the card kind and price kind
        /// combos.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // The order of these six entries is the index mapping used by GetCardEntity: 0
            // NewCard→0, 1 SetCard→2, 2 ClearCard→3, 3 CheckCard→4, 4 ValueCard→6, 5 TimeCard→7.
            // Reordering them changes the codes written to cards.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // Price kinds are limited to Price rows whose P_AccKindId matches the kind named in
            // txtAccountKind, listed in P_Id order. GetCardEntity maps the chosen name back to an
            // id with PriceEntityCtr.NameToId.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (dr.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dr["P_Name"].ToString().Trim());
                }
            }
        }
        /// <summary>
        /// Only the SetCard entry (index 1) needs a price kind, because its code 2 is the kind
        /// FillView shows with price and ton values. Other kinds pass without a selection.
        /// </summary>
        public override bool CheckText(App.View.frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1)
            {
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a service card. Every kind gets meter kind 1, the system code and four amounts of
        /// the account kind named in txtAccountKind, and the date and time from the pickers. Price
        /// values are added when a price kind is chosen. The card kind code comes from the combo
        /// index through the switch below. An index outside 0 to 5, such as -1 with nothing
        /// selected, gives -1, which FillView shows as UnknowCard.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            //卡信息
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
            // Each AccountKind field is fetched by its own lookup on AK_Id and then parsed, so
            // each of these columns must yield numeric text.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // The date parts come from dtpDate and the time parts from dtpTime, so each picker
            // contributes only its own half. FillView shows all six parts for a TimeCard.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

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
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            // With no price kind text, the id stays -1 and is queried as is. The price fields are
            // set only if a row is read.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0) iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dr.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dr["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dr["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dr["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dr["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dr["P_Price3"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Clears the card info list and adds label and value rows for the card's kind code. Every
        /// kind starts with a CardKind row naming it. SetCard (2) adds the system code, four
        /// amounts, prices and boundaries. ClearCard, CheckCard and ValueCard add only the system
        /// code. TimeCard adds the system code and six date and time parts. Any other code shows
        /// UnknowCard. The system code is padded to four digits, so 81 shows as 0081.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem item;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    // Amounts show one decimal with Units1 appended. The row order is limit,
                    // stored, over-flat, then weak prompt.
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    // The rows labelled by the P_Base1 to P_Base3 keys carry m_dPrice1 to
                    // m_dPrice3 with two decimals and Units1, interleaved with the two boundaries.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    // Boundaries are shown with F0, so a stored 120.4 appears as 120, even though
                    // FormatEntity keeps one decimal.
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                case 3:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 4:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 6:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 7:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    // The six time rows are labelled with Units21 to Units26 and show the raw
                    // integers without padding, so a month of 3 shows as 3.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                default:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }

        }
        /// <summary>
        /// Returns the trimmed Units2 text, the same unit this class shows for ton boundaries and
        /// sale amounts.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        /// <summary>
        /// Formats with two fixed decimals in the current culture, so 3.14159 becomes 3.14 and 5
        /// becomes 5.00.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }

    }
}
