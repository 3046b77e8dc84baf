/*
 * Adapts a shared meter base class to one kind of card meter across four WinForms screens: price
 * definition, account-kind definition, selling, and card operations. For each screen it shows,
 * hides and moves controls, fills labels from INI-backed text, checks typed values against fixed
 * upper limits, and rounds entity fields to the decimals that screen's input checks allow. When
 * selling, it builds a card entity from the Price and AccountKind tables, then rebuilds the
 * account entity from the Account table. Values read back from the card override those table
 * values when the card's return flag is 1. On the card screen, GetCardEntity turns a combo index
 * into a card-kind code and FillView turns that code back into display rows, so the combo items,
 * the switch and FillView must stay in step. The class declares no fields and works only through
 * the inherited m_clsIniFile and m_clsDbOperate members.
 */
using System;
using System.Windows.Forms;

using Bus.Entity;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;

using App.View;
using System.Drawing;
using System.Data.Common;


namespace Bus.Meter
{


    /// <summary>

    /// YA2卡表的类，继承公共表类

    /// </summary>

    public sealed class Meter_YANew2 : Meter_Base
    {

        #region 参数设置界面相关功能


        /// <summary> 

        /// 设置参数设置窗口的属性

        /// </summary>

        /// <param name="frmPriceDef"></param>

        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //参数，隐藏日期隔离

            frmPriceDef.grpEleLevel.Visible = false;

            // The date group is hidden along with the electricity-level group, so this meter
            // kind's price screen offers no date-based separation of prices.
            frmPriceDef.grpDate.Visible = false;

            // The third-tier and second-threshold controls are switched on because CheckText
            // requires txtBase3 and parses txtPrice3 and txtTon2; if they stayed hidden they would
            // still be validated, with no way to fill them.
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



            // Price, base and "other" labels all use the Units12 text, and only the two ton labels
            // use Units2. Each assignment reads the INI key again rather than reusing a value.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();

            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();


            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();


            // Positions are absolute pixel values: grpPrice1 at y=50, grpPrice2 at y=300, and the
            // buttons at y=460. Moving one of these without the others can make the groups and
            // buttons overlap.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);

            frmPriceDef.grpPrice2.Location = new Point(frmPriceDef.grpPrice2.Location.X, 300);

            // The height is reduced relative to its current value, so calling this method twice on
            // the same form instance shrinks grpPrice2 by 150 pixels twice.
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;



            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);

            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);



            // The price-length selector is hidden, yet its value is still fixed below so anything
            // reading cboPriceLen sees a known choice.
            frmPriceDef.lblPriceLen.Visible = false;

            frmPriceDef.cboPriceLen.Visible = false;

            // Forcing SelectedIndex to 2 picks the third item. The combo must already hold at
            // least three items, or WinForms throws ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.SelectedIndex = 2;

        }



        /// <summary> 

        /// 检测参数设置窗口上的文本字段的值的合法性

        /// </summary>

        /// <param name="frmPriceDef"></param>

        /// <returns></returns>

        public override bool CheckText(frmPriceDef frmPriceDef)
        {           

            // Checks run in a fixed order, and the first failure shows its message and returns
            // false, so the user sees one problem at a time. double.Parse throws FormatException
            // on empty or non-numeric text, so these fields must already hold numbers when this
            // runs.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {

                // The message is the INI text with the limit appended, e.g. Message5 followed by
                // "99.99". The same pattern repeats for every upper-bound check below.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }
            // txtBase2 and txtBase3 are only tested for being non-empty and are never parsed here.
            // txtBase1 and the Other fields are not tested at all by this method.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            // Each of the three prices is capped at 99.99, which fits the two-decimal rounding
            // FormatEntity applies to them.
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }


            // Both ton thresholds are capped at 999.9, one decimal, matching the F1 rounding of
            // Ton1 and Ton2 in FormatEntity.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            // The zero checks come after the upper-bound checks, so "0" in txtPrice2 passes the
            // 99.99 test and is rejected here. Price1 has no zero check and may be 0.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }



            // Reaching this line means every price, base and ton rule above passed.
            return true;

        }



        /// <summary>

        /// 规范数据库中的数据，使与卡表同步

        /// </summary>

        /// <param name="clsPrice"></param>

        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded by formatting it to a fixed-decimal string and parsing it
            // back, e.g. 3.14159 becomes "3.14" and then 3.14. Both steps use the current culture,
            // so the round trip stays consistent within one culture setting.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));

            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));

            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));

            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));

            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));

            // Ton thresholds keep one decimal instead of two, e.g. 12.36 becomes "12.4" and then
            // 12.4, matching CheckBit(txtTextBox, 1) for the ton boxes in CheckInputKey.
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F1"));

            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F1"));

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));

            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));

            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));

        }



        /// <summary>

        /// 检测按键

        /// </summary>

        /// <param name="frmPriceDef"></param>

        /// <param name="txtTextBox"></param>

        /// <returns></returns>

        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {

            // Boxes are matched by control Name rather than by reference. When CheckBit returns
            // true for a matched box, the method returns false at once.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {

                if (CheckBit(txtTextBox, 2))
                {

                    return false;

                }

            }

            // The second CheckBit argument is 2 for the base and other boxes and 1 for the ton
            // boxes, the same decimal counts FormatEntity rounds them to.
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {

                if (CheckBit(txtTextBox, 2))
                {

                    return false;

                }

            }

            if (frmPriceDef.txtBase3.Name == txtTextBox.Name)
            {

                if (CheckBit(txtTextBox, 2))
                {

                    return false;

                }

            }

            // Ton boxes use 1 here, unlike the base boxes above.
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {

                if (CheckBit(txtTextBox, 1))
                {

                    return false;

                }

            }

            if (frmPriceDef.txtTon2.Name == txtTextBox.Name)
            {

                if (CheckBit(txtTextBox, 1))
                {

                    return false;

                }

            }

            // The Other boxes are checked here even though SetViewForm only relabels their units.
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



            // Price boxes and any box not named above fall through to true, so no CheckBit test
            // applies to them here.
            return true;

        }

        #endregion

        #region  帐户设置界面相关功能



        /// <summary>

        /// 设置用户设置窗口的属性

        /// </summary>

        /// <param name="frmAccountDef"></param>

        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first, so the assignments below are applied after whatever it
            // sets on the same controls.
            base.SetViewForm(frmAccountDef);

            // The block combo is reduced to one entry and disabled further down. CheckText uses
            // SelectedIndex + 1 as the block value, which gives 1 when that entry is selected and
            // 0 when nothing is selected.
            frmAccountDef.cboBlock.Items.Clear();

            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());



            // No AccountKind row with this id means a new definition is being entered. Defaults
            // are filled in: limit 9999, a fixed system code, and the name copied from the
            // meter-kind combo.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {

                // cboMeterNum is enabled here but hidden unconditionally at the end of this
                // method, so it is never usable on this screen.
                frmAccountDef.cboMeterNum.Enabled = true;

                frmAccountDef.txtLimitAmount.Text = "9999";

                frmAccountDef.txtSysCode.Enabled = true;

                frmAccountDef.txtSysCode.Text = "7781";

                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();

            }

            else
            {

                // For an existing account kind the system code is locked, so a stored definition
                // keeps its code.
                frmAccountDef.txtSysCode.Enabled = false;

            }

            // The system password, strong prompt and electricity level are masked with '-' and
            // disabled, so they are shown but cannot be edited. CheckText does not validate them.
            frmAccountDef.txtSysPsw.Enabled = false;

            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;



            // The four editable amount fields share the Units1 label and are enabled. These are
            // the fields CheckText and CheckInputKey check.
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

            frmAccountDef.lblEleLevelUnits.Text = "";

            frmAccountDef.txtEleLevel.PasswordChar = '-';

            frmAccountDef.txtEleLevel.Enabled = false;

            // The maximum-amount and meter-number controls are hidden for this meter kind.
            frmAccountDef.lblMaxAmount.Visible = false;

            frmAccountDef.lblMaxAmountUnits.Visible = false;

            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = false;

            frmAccountDef.lblMeterNum.Visible = false;

        }



        /// <summary>

        /// 检测用户设置窗口上的文本字段的值的合法性

        /// </summary>

        /// <param name="frmAccountDef"></param>

        /// <returns></returns>

        public override bool CheckText(frmAccountDef frmAccountDef)
        {

            // Parallel arrays describe a two-condition query: AK_MeterId in (53) and AK_Block =
            // index + 1. strSpace supplies the joining word after each condition, with an empty
            // string after the last one.
            string[] strTable = new string[1] { "AccountKind" };

            string[] strField = new string[2] { "AK_MeterId", "AK_Block" };

            // With the single block entry selected, SelectedIndex 0 becomes the value "1".
            string[] strFieldValue = new string[2] { "(53)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };

            string[] strSpace = new string[2] { "and", "" };

            string[] strOperator = new string[2] { " in ", "=" };



            // The duplicate check runs only when this id is not yet stored. A new account kind is
            // rejected if another one already uses the same meter id and block, which keeps at
            // most one definition per meter id and block.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {

                //新增用户号

                if (m_clsDbOperate.CheckRecord(strTable, strField, strOperator, strFieldValue, strSpace))
                {

                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return false;

                }

            }



            // The limit amount may go up to 99999.9 and the other three amounts up to 999.9.
            // Parsing throws on empty text, so all four boxes must hold numbers.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }              

            // The strong prompt and electricity level are not checked because they are disabled on
            // this screen.
            return true;

        }



        /// <summary>

        /// 规范数据库中的数据，使与卡表同步

        /// </summary>

        /// <param name="clsAccountKind"></param>

        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {

            // All four account amounts keep one decimal, e.g. 9999.46 becomes "9999.5" and then
            // 9999.5, matching CheckBit(txtTextBox, 1) in CheckInputKey.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));

            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));

            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));

            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));

        }



        /// <summary> 

        /// 检测输入的数值是否合法

        /// </summary>

        /// <param name="frmAccountDef"></param>

        /// <param name="txtTextBox"></param>

        /// <returns></returns>

        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {

            // Only the four editable amount boxes are matched. Any other box returns true.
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

            // No matched box was rejected by CheckBit.
            return true;

        }



        #endregion

        #region  售电界面相关功能

        /// <summary>

        /// 售电窗口上的相关设置

        /// </summary>

        /// <param name="frmSellDef"></param>

        public override void SetFormView(frmSellDef frmSellDef)
        {

            // ListView.Clear removes both items and columns, so the 14 columns below are rebuilt
            // on every call. The row added later supplies exactly one text plus 13 subitems, in
            // the same order as the columns.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();



            // int.Parse throws if the user id box is empty or not a number, so a user must be
            // loaded before this runs.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            // The account kind is resolved by name through AccountKindEntityCtr and then used as
            // the P_AccKindId filter in the join.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);

            // The remaining-card-value column carries Units1, and the amount columns below carry
            // Units2.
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

            // The join arrays pair up in order: U_Id = AC_UserId, AC_PriceId = P_Id, P_AccKindId =
            // kind id, U_Id = user id, AC_Enabled = 1. Each condition is joined to the next by
            // "and", and the last one by an empty string.
            string[] strFieldName = new string[] { "*" };

            string[] strTableName = new string[] { "UserInfo", "Account", "Price" };

            string[] strJoinField = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };

            string[] strJoinValue = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };

            string[] strJoinSpace = new string[] { "and", "and", "and", "and", "" };

            string[] strJoinOplogic = new string[] { "=", "=", "=", "=", "=" };

            string strOrder = "order by U_Id";

            DbDataReader DbReader = m_clsDbOperate.GetRecord(strTableName, strFieldName, strJoinField, strJoinOplogic, strJoinValue, strJoinSpace, strOrder);

            try
            {

                // Only the first matching row is read, so at most one enabled account is listed
                // even if the join returns more.
                if (DbReader.Read())
                {

                    // The direct (int) casts require these columns to come back as Int32, or an
                    // InvalidCastException is thrown. Tag keeps the raw flag so code can use the
                    // number instead of the display name.
                    ListViewItem ListItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)DbReader["AC_BrushFlag"]).Trim());

                    ListItem.Tag = (int)DbReader["AC_BrushFlag"];

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());

                    // The meter number is zero-padded to seven digits, e.g. 42 is shown as
                    // "0000042".
                    ListItem.SubItems.Add(int.Parse(DbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());

                    // The brush date is shown as year-month-day, e.g. "2000-01-31".
                    ListItem.SubItems.Add(DateTime.Parse(DbReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());

                    ListItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());



                    // OverFlat, Electric and MagneticStatus are stored as codes and turned into
                    // display names through AccountEntityCtr.
                    ListItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)DbReader["AC_OverFlat"]).Trim());

                    ListItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)DbReader["AC_Electric"]).Trim());

                    ListItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)DbReader["AC_MagneticStatus"]).Trim());

                }

            }

            finally
            {

                // The reader is disposed in finally so it is released even if a parse or cast
                // above throws.
                if (DbReader != null)
                    DbReader.Dispose();

            }



            // This meter sells by amount typed into txtAmount. The amount combo is hidden, and the
            // unit label uses the same Units2 text as the amount columns.
            frmSellDef.txtAmount.Visible = true;

            frmSellDef.txtAmount.Enabled = true;

            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");

        }



        /// <summary>

        /// 检测是否为新卡

        /// </summary>

        /// <param name="frmSellDef"></param>

        /// <param name="clsCardEntity"></param>

        /// <returns></returns>

        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {

            // Only card-kind code 0 counts as a new card. Code 0 is also what the card screen
            // assigns to its first item, while sale cards are built with code 1.
            if (clsCardEntity.m_iCardKind != 0)
            {

                return false;

            }

            return true;

        }



        /// <summary>

        /// 检测售电窗口上的文本字段的值的合法性

        /// </summary>

        /// <param name="frmSellDef"></param>

        /// <returns></returns>

        public override bool CheckText(frmSellDef frmSellDef)
        {

            // The separator test limits digits after the decimal point, not before it. For
            // txtMoney with limit 1, "1.2" has length 3, so 3 - 1 - 1 = 1, and index 1 is not
            // below 1, so it passes. "1.23" gives 4 - 2 = 2, and index 1 is below 2, so it is
            // rejected.
            int iMaxBefore = 1; //最大整数位数

            int iTextLegth = frmSellDef.txtMoney.Text.Trim().Length;

            // Both ',' and '.' are tested, so either character counts as the decimal separator.
            // The IndexOf >= 0 term skips text with no separator.
            if (frmSellDef.txtMoney.Text.IndexOf(',') < (iTextLegth - iMaxBefore - 1) && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iMaxBefore.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (frmSellDef.txtMoney.Text.IndexOf('.') < (iTextLegth - iMaxBefore - 1) && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iMaxBefore.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            // The amount field allows two digits after the separator, e.g. "5.25" passes and
            // "5.255" is rejected.
            iMaxBefore = 2; //最大整数位数

            iTextLegth = frmSellDef.txtAmount.Text.Trim().Length;

            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iTextLegth - iMaxBefore - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iMaxBefore.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iTextLegth - iMaxBefore - 1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iMaxBefore.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            // The money limit is the AK_LimitAmount of the account kind selected by name.
            // ToDbString is applied to the name before it is put into the lookup.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",

                                               m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Money equal to the limit passes and only larger values fail, e.g. with the default
            // limit 9999, "9999" is accepted and "9999.1" is not.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message20") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }

            return true;

        }



        /// <summary>

        /// 得到卡的实体，用于操作卡

        /// </summary>

        /// <param name="iMeterNo"></param>

        /// <returns></returns>

        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {

            // A sale card is built with card-kind 1 and meter kind 1. The write amount comes from
            // the detail's ChargeMoney, and GetAccountEntity later reads it back as CardLeave.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;

            clsCardEntity.m_iCardKind = 1;

            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;

            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            // The system code is looked up by the account kind's name, the same key CheckText uses
            // for the money limit.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=",

                                                         m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            // The tariff is resolved from the price combo's name. When no Price row matches, the
            // price and ton fields keep whatever CardEntity sets by default.
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

            using (DbDataReader DbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {

                if (DbReader.Read())
                {

                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(DbReader["P_Price1"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(DbReader["P_Price2"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(DbReader["P_Price3"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(DbReader["P_Ton1"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(DbReader["P_Ton2"].ToString().Trim());

                }

            }

            return clsCardEntity;

        }



        /// <summary>

        /// 得到新建表的表内码

        /// </summary>

        /// <returns></returns>

        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // r.Next(25) returns 0 to 24, so the value passed to GetMaxValue is a multiple of 2000
            // from 0 to 48000, e.g. a draw of 3 passes 6000. The result of GetMaxValue plus one
            // becomes the new meter number.
            Random r = new Random();
            int m_iRan;
            m_iRan = r.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", m_iRan) + 1;

        }



        /// <summary>

        /// 得到充值剩余的值

        /// </summary>

        /// <returns></returns>

        public override double CardLeave(frmSellDef frmSellDef)
        {

            // The remaining card value equals the money typed for this sale. Parsing throws on
            // empty text, so CheckText must run first.
            return double.Parse(frmSellDef.txtMoney.Text.Trim());

        }



        /// <summary>

        /// 得到账户实体，用于售电 

        /// </summary>

        /// <param name="clsCardEntity"></param>

        /// <returns></returns>

        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {

            AccountEntity clsAccountEntity = new AccountEntity();



            // The enabled account for this meter number supplies the user id. When there is none,
            // UserId becomes -1, and that value is used in the join below.
            using (DbDataReader DbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {

                if (DbReader.Read())
                {

                    clsAccountEntity.UserId = int.Parse(DbReader["AC_UserId"].ToString());

                }

                else
                {

                    clsAccountEntity.UserId = -1;

                }

            }

            // These arrays hold, in order, the tables, the join fields and the join values, laid
            // out like the join in SetFormView. They are passed positionally to GetFieldValue,
            // whatever their names suggest.
            string[] strFieldName = new string[] { "UserInfo", "Account", "Price" };

            string[] strTableName = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };

            string[] strJoinField = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };

            string[] strJoinSpace = new string[] { "and", "and", "and", "and", "" };

            string[] strJoinOplogic = new string[] { "=", "=", "=", "=", "=" };



            // AC_Id and P_Id are read from the same join. int.Parse requires each result to be
            // numeric text.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strFieldName, "AC_Id", strTableName, strJoinOplogic, strJoinField, strJoinSpace, "-1"));

            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strFieldName, "P_Id", strTableName, strJoinOplogic, strJoinField, strJoinSpace, "-1"));

            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;



            // The stored account state is loaded first, so every field keeps its database value
            // unless the card data below replaces it.
            using (DbDataReader DbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {

                if (DbReader.Read())
                {

                    clsAccountEntity.OverFlat = (int)DbReader["AC_OverFlat"];

                    clsAccountEntity.Electric = (int)DbReader["AC_Electric"];

                    clsAccountEntity.MagneticStatus = (int)DbReader["AC_MagneticStatus"];

                    clsAccountEntity.BrushDate = DateTime.Parse(DbReader["AC_BrushDate"].ToString());

                    clsAccountEntity.TotalAmount = double.Parse(DbReader["AC_TotalAmount"].ToString());

                    clsAccountEntity.UserAmount = double.Parse(DbReader["AC_UserAmount"].ToString());

                    clsAccountEntity.UserAmount1 = double.Parse(DbReader["AC_UserAmount1"].ToString());

                    clsAccountEntity.UserAmount2 = double.Parse(DbReader["AC_UserAmount2"].ToString());

                    clsAccountEntity.UserAmount3 = double.Parse(DbReader["AC_UserAmount3"].ToString());

                    clsAccountEntity.UserAmount4 = double.Parse(DbReader["AC_UserAmount4"].ToString());

                    clsAccountEntity.UserAmount5 = double.Parse(DbReader["AC_UserAmount5"].ToString());

                    clsAccountEntity.Enabled = (int)DbReader["AC_Enabled"];

                    // MeterSn, StartCode and Enabled always come from the database, because the
                    // card branch below never sets them.
                    clsAccountEntity.MeterSn = DbReader["AC_MeterSn"].ToString().Trim();

                    clsAccountEntity.StartCode = double.Parse(DbReader["AC_StartCode"].ToString());

                }

            }



            // A return flag of 1 means the card carries meter readings. Those readings replace the
            // database values and CardLeave becomes 0. Any other flag keeps the database readings
            // and sets CardLeave to the amount written to the card, e.g. 50 for a 50 charge.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

            if (clsAccountEntity.BrushFlag == 1)
            {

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

                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;

            }

            // The returned entity mixes lookup ids, stored or card-read readings, and the
            // remaining value chosen above.
            return clsAccountEntity;

        }
        #endregion

        #region  卡操作界面相关功能

        /// <summary>

        /// 设置卡操作窗口的属性

        /// </summary>

        /// <param name="frmCardDef"></param>

        public override void SetViewForm(frmCardDef frmCardDef)
        {

            // The list view is pushed 25 pixels down to make room for the price selector. Because
            // the move is relative, each call on the same form moves it again.
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;

            frmCardDef.cboPriceKind.Visible = true;

            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            frmCardDef.cboCardKind.Items.Clear();

            // These six entries are in the order GetCardEntity's switch expects: index 0 to 5 maps
            // to card-kind 0, 2, 3, 4, 6 and 7. Adding or reordering entries needs the same change
            // there and in FillView.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());

            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            // The first entry (new card) is selected by default whenever the list is non-empty.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }


            int iAccId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            frmCardDef.cboPriceKind.Items.Clear();



            // The price combo lists the names of this account kind's Price rows in P_Id order.
            // GetCardEntity later turns the chosen name back into an id.
            DbDataReader DbReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccId.ToString(), "order by P_Id");

            try
            {

                while (DbReader.Read())
                {

                    frmCardDef.cboPriceKind.Items.Add(DbReader["P_Name"].ToString().Trim());

                }

            }

            finally
            {

                if (DbReader != null)
                    DbReader.Dispose();

            }



        }



        /// <summary>

        /// 检测卡的参数界面上的参数

        /// </summary>

        /// <param name="frmCardDef"></param>

        /// <returns></returns>

        public override bool CheckText(frmCardDef frmCardDef)
        {

            // Index 1 is the set-card entry, which becomes card-kind 2 and carries price data, so
            // a price must be chosen for it. Other kinds may leave the price empty.
            if ((frmCardDef.cboCardKind.SelectedIndex == 1) && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {

                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;

            }  

            // Card kinds other than set-card pass without further checks.
            return true;

        }



        /// <summary>

        /// 根据卡实体设计界面上的卡实体

        /// </summary>

        /// <param name="frmCardDef"></param>

        /// <returns></returns>

        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {

            CardEntity clsCardEntity = new CardEntity();

            // The account kind is looked up by the name shown in txtAccountKind, and every
            // AccountKind field below is read by that id.
            int iAccId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=",

                                                         iAccId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=",

                                                                   iAccId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=",

                                                                    iAccId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=",

                                                                  iAccId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=",

                                                                iAccId.ToString(), "-1").Trim());

            // The date comes from dtpDate and the time of day from dtpTime, so the two pickers are
            // combined into one timestamp for the card.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;

            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;

            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;

            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;

            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;

            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;



            // An index outside 0 to 5, including -1 when nothing is selected, gives card-kind -1,
            // which FillView shows as an unknown card.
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



            // With no price chosen, the id stays -1 for the query. When no row matches, the price
            // and ton fields keep CardEntity's defaults.
            int iPriceId = -1;

            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {

                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());

            }

            DbDataReader DbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id");

            try
            {

                if (DbReader.Read())
                {

                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(DbReader["P_Ton1"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(DbReader["P_Ton2"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(DbReader["P_Price1"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(DbReader["P_Price2"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(DbReader["P_Price3"].ToString().Trim());

                }

            }

            finally
            {

                if (DbReader != null)
                    DbReader.Dispose();

            }

            return clsCardEntity;

        }



        /// <summary>

        /// 填充卡操作窗口上的卡参数

        /// </summary>

        /// <param name="frmCardDef"></param>

        /// <param name="clsCardEntity"></param>

        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The card-kind code picks which rows are listed, and the list is cleared first so
            // rows never build up across calls. Code 5 is not handled and falls to the
            // unknown-card row.
            ListViewItem ListItem;

            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {

                case 0:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());

                    break;

                // Code 1 is the sale card built on the sell screen, and only its kind is shown.
                case 1:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());

                    break;

                // The set card shows system parameters and then the tariff, alternating price and
                // threshold: Price1, Ton1, Price2, Ton2, Price3.
                case 2:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                    // The system code is zero-padded to four digits, e.g. 781 is shown as "0781".
                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());



                    // Each price value is shown under the matching P_Base label text, with two
                    // decimals and the Units1 suffix.
                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());

                    // Ton thresholds are shown with no decimals even though they are stored with
                    // one, e.g. 12.4 is shown as "12".
                    ListItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    break;

                // The clear, check and value cards show only their kind and system code.
                case 3:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;

                case 4:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;

                case 6:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;

                // The time card also lists year, month, day, hour, minute and second, each under a
                // Units21 to Units26 label, as plain unpadded numbers.
                case 7:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());



                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());

                    ListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());

                    break;

                // Any other code, including -1 from GetCardEntity, is shown as an unknown card.
                default:

                    ListItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                    ListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());

                    break;

            }

        }

        /// <summary>

        /// 返回表的单位

        /// </summary>

        /// <returns></returns>

        public override string GetUnits()
        {

            // The meter's unit is the Units2 text, the same one used for ton thresholds and amount
            // columns.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();

        }



        /// <summary>

        /// 规范金额的显示   

        /// </summary>

        /// <param name="dValue"></param>

        /// <returns></returns>

        public override string FormatAmount(double dValue)
        {

            // Amounts are shown with two fixed decimals, e.g. 3.4 becomes "3.40".
            return dValue.ToString("F2");

        }
        #endregion       
    }

}
