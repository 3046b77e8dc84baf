/*
 * Adjusts the shared Meter_Base forms and card data for one meter model, overriding its hooks for
 * the price, account-kind, sell and card forms. Each hook reads captions and units from the
 * inherited INI reader and settings from the database. Account kinds for this model are matched
 * with AK_MeterId in (28) and addressed by a block number from 1 to 12. The sell path reads the
 * selected account kind, builds a CardEntity whose per-block write fields carry the charge, and
 * later maps a returned card back into an AccountEntity. Block numbers, meter-number codes and
 * card-kind indexes must stay in step across every method that switches on them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using Brametia.DBServer;
using Brametia.Files;

using App.View;
using Bus.Public;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// 预付费电子水表
    /// </summary>
    public sealed class Meter_YD811 : Meter_Base
    {
        #region 售水价格设置

        /// <summary>
        /// 设置界面
        /// </summary>
        /// <param name="frmPriceDef"></param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // The second price, date and level groups are hidden, so grpPrice1 is the only price
            // group left on this form, and CheckText below reads txtPrice1 alone.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            
            // All four unit captions read the same Units12 key, so base, other and price amounts
            // carry one unit; changing that INI key relabels all four at once.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // grpPrice1 moves to a fixed Y of 100 and both buttons to Y 400, each keeping its own
            // X. These are absolute pixel positions, so they must change if the form's layout or
            // the hidden groups change.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100 );
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);
            // The price-length label and selector are hidden for this meter type.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The hidden selector is still set to its first entry, leaving SelectedIndex at 0
            // rather than -1; setting SelectedIndex to 0 throws ArgumentOutOfRangeException if the
            // combo holds no items.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 检查售水价格界面
        /// </summary>
        /// <param name="frmPriceDef"></param>
        /// <returns></returns>
        public override  bool CheckText(frmPriceDef frmPriceDef)
        {
            // Double.Parse uses the current culture and throws FormatException on empty or
            // non-numeric text, so an empty box raises an exception here rather than a message.
            // The bound is inclusive: 999.99 passes, 1000 fails and shows Message5 followed by the
            // bound.
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                //价格单位(元/立方米)小于
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Returning false ends the check at this rule; txtPrice1 is the only field bounded
                // by this method.
                return false;
            }

            // Reached only when the price is at most 999.99.
            return true;
        }

        /// <summary>
        /// 格式化售水价格数据
        /// </summary>
        /// <param name="clsPrice"></param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each amount is rounded to two decimals by formatting with F2 and parsing the text
            // back, e.g. 3.456 becomes "3.46" and then 3.46. Both steps use the current culture,
            // so the round trip stays consistent where the decimal separator is a comma.
            clsPrice.Base1 = Double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = Double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = Double.Parse(clsPrice.Other2.ToString("F2"));
            // Price1 gets the same rounding, matching the two-decimal 999.99 bound in CheckText;
            // fields not named in this method keep whatever precision they had.
            clsPrice.Price1 = Double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// 检查数据输入
        /// </summary>
        /// <param name="frmPriceDef"></param>
        /// <param name="txtTextBox"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Text boxes are matched by Name rather than by reference, so any box whose Name
            // equals txtBase1's takes this rule. The && short-circuits, so CheckBit runs only for
            // a box whose Name matched; a true result makes the method return false. The argument
            // 2 matches the F2 rounding in FormatEntity.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2) == true)
            {
                return false;
            }

            // txtOther1 gets the same test with the same argument 2.
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2) == true)
            {
                return false;
            }

            // txtOther2 likewise; each if returns on its own, so the first matching name decides
            // the result.
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2) == true)
            {
                return false;
            }

            // Any other box, txtPrice1 included, is accepted here without a CheckBit test.
            return true;
        }

        #endregion

        #region 售水方式设置

        /// <summary>
        /// 设置界面
        /// </summary>
        /// <param name="frmAccountDef"></param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base set-up runs first, so every assignment below takes precedence over anything
            // the base does to the same controls; moving this call lower would let the base
            // overwrite them.
            base.SetViewForm(frmAccountDef);
            
            //表档类型
            frmAccountDef.cboMeterNum.Items.Clear();
            // Items are cleared before adding, so repeated calls don't duplicate them. The order
            // matters: SetFormView and both GetCardEntity overloads map an AK_MeterNum of 0, 1 and
            // 2 to 1, 10 and 100, the same order as these three entries.
            frmAccountDef.cboMeterNum.Items.Add("1");
            frmAccountDef.cboMeterNum.Items.Add("10");
            frmAccountDef.cboMeterNum.Items.Add("100");

            //冲表块号
            frmAccountDef.cboBlock.Items.Clear();
            // Twelve block captions are loaded. CheckText treats SelectedIndex + 1 as the AK_Block
            // value, so entry 0 is block 1 and entry 11 is block 12, the range the block switches
            // elsewhere in this class handle.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            // The INI keys skip Num5, so this fifth entry reads key Num6 while sitting at index 4,
            // which CheckText turns into block 5; from here on each key suffix is one above the
            // block number.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num6").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num7").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num8").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num9").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num10").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num11").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num12").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num13").Trim());

            //系统密码
            using (DbDataReader r = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(28)", "order by AK_Id"))
            {
                // A row here means an account kind under AK_MeterId in (28) already exists, so the
                // system-code box is locked and its text is not touched by this method.
                if (r.Read())
                {
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    // With no such account kind yet, the box is enabled and prefilled with the
                    // literal "7781"; CheckText then requires a non-empty code no greater than
                    // 9999.
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            //判断当前功能状态
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == true)//更新
            {
                // An AccountKind row with AK_Id equal to txtId exists, so this is an edit: block
                // and meter-number choices are locked. CheckText's block-uniqueness test also runs
                // only when no such row exists.
                frmAccountDef.cboBlock.Enabled = false;
                frmAccountDef.cboMeterNum.Enabled = false;
            }
            else//添加
            {
                // No row has this AK_Id, so a new kind is being added and the block choice is
                // open.
                frmAccountDef.cboBlock.Enabled = true;

                // The limit is prefilled with 65535, the largest value CheckText accepts for it.
                frmAccountDef.txtLimitAmount.Text = "65535";
                frmAccountDef.cboMeterNum.Enabled = true;

                // The new kind's name defaults to the text of the selected meter kind.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }


            //系统密码
            frmAccountDef.txtSysPsw.Enabled = false;
            // The password box is disabled and masked with '-'; nothing in this method sets its
            // text.
            frmAccountDef.txtSysPsw.PasswordChar = '-';


            //预置金额
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // The limit box takes the Units2 caption and stays editable, whether adding or
            // editing; CheckText bounds it at 65535 and FormatEntity rounds it to a whole number.
            frmAccountDef.txtLimitAmount.Enabled = true;

            //储存余额
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // The stored amount is masked and disabled, so it can't be typed on this form.
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;

            //报警预付
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // The warning amount is editable with the Units2 caption, bounded at 65535 in
            // CheckText and rounded by FormatEntity.
            frmAccountDef.txtWeakPrompt.Enabled = true;

            //允许透支
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // The overdraft amount gets the same treatment as the warning amount.
            frmAccountDef.txtOverFlat.Enabled = true;

            //阀门断阀
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            // Masked and disabled like the stored amount; only its unit caption is set.
            frmAccountDef.txtStrongPrompt.Enabled = false;

            //闭阀流量
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            // The level box has an empty unit caption and is masked and disabled, so it takes no
            // input here.
            frmAccountDef.txtEleLevel.Enabled = false;

            //截缓流量
            frmAccountDef.lblMaxAmount.Visible = false;
            // The maximum-amount label, unit and box are hidden and the meter-number pair shown in
            // their place; these are the only Visible changes this method makes on the
            // account-kind form.
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = true;
            frmAccountDef.lblMeterNum.Visible = true;
        }

        /// <summary>
        /// 检查售水方式界面
        /// </summary>
        /// <param name="frmAccountDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Only when adding (no AK_Id match) does this reject a block already used by another
            // account kind under AK_MeterId in (28). The block tested is SelectedIndex + 1, so
            // picking the third entry tests AK_Block = 3; with nothing selected the index is -1
            // and the test becomes AK_Block = 0.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false
                && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" }, new string[] {"(28)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }) == true)
            {
                // Message15 is shown alone, with no bound appended, and the check stops.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Double.Parse throws FormatException on an empty or non-numeric box, so these bounds
            // assume a number is present. Each bound is inclusive: 65535 passes, 65536 fails.
            if (Double.Parse(frmAccountDef.txtLimitAmount.Text) > 65535)
            {
                //预置金额小于
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Same inclusive 65535 bound for the warning amount, reported with Message7.
            if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 65535)
            {
                //报警预付费金额小于
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // And for the overdraft amount, with Message8. The three are checked in the order
            // limit, warning, overdraft, and only the first failure's message is shown.
            if (Double.Parse(frmAccountDef.txtOverFlat.Text) > 65535)
            {
                //透支金额小于
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //系统密码
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                //本功能不允许为空
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The empty test comes before Int32.Parse, so an empty code gives Message11 rather
                // than an exception; non-numeric text still throws at the parse below.
                return false;
            }

            // Int32.Parse accepts leading zeros, so "0099" passes as 99; the bound is inclusive,
            // 9999 passes and 10000 fails.
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                //系统密码小于
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
             
            // All rules passed. The block check ran first, so a duplicate block is reported before
            // any amount problem.
            return true;
        }

        /// <summary>
        /// 格式化售水方式数据
        /// </summary>
        /// <param name="clsAccountKind"></param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Whole-number rounding by F0 formatting and parsing back, e.g. 120.7 formats as "121"
            // and is stored as 121; this matches argument 0 in CheckInputKey below and the F0
            // display of amounts elsewhere in this class.
            clsAccountKind.LimitAmount = Double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = Double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            // Only these three amounts are rounded; the system code is an integer already, checked
            // by Int32.Parse in CheckText.
            clsAccountKind.OverFlat = Double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// 检查数据输入
        /// </summary>
        /// <param name="frmAccountDef"></param>
        /// <param name="txtTextBox"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Same Name-matching rule as the price form, but CheckBit gets 0 for the limit,
            // warning and overdraft boxes, the three values FormatEntity rounds with F0.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            // The warning box, same argument 0.
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            // The overdraft box, same argument 0; the && keeps CheckBit from running for boxes
            // that didn't match.
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            // Boxes other than the three above are accepted without a CheckBit test.
            return true;
        }

        #endregion

        #region 售水设置

        /// <summary>
        /// 设置界面
        /// </summary>
        /// <param name="frmSellDef"></param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base set-up runs before the account list is rebuilt, so its settings for the
            // shared controls are overridden below.
            base.SetFormView(frmSellDef);

            //加载当前水表信息
            frmSellDef.lstvAccount.Clear();

            // Int32.Parse throws on an empty or non-numeric user id, so this method needs a user
            // already filled in on the form.
            int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            // The account kind id comes from the selected name and is used in the join below as
            // the P_AccKindId filter.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // ListView.Clear removed both items and columns, so the nine columns are added again
            // on every call without duplicates. Amount headers get the Units2 caption appended;
            // widths are in pixels.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LastSaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim(), 150);

            // Divisor applied to AC_DecimalBit when the remaining, overdraft and total columns are
            // built; set by the switch below.
            Double dValue;

            // The divisor comes from AK_MeterNum of the kind whose name matches the selection.
            // int.Parse needs the returned text to be an integer; if GetFieldValue hands back its
            // "-1" argument, that lands in the default case.
            switch (int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")))
            {
                case 0:
                    // Codes 0, 1 and 2 give divisors 1, 10 and 100, in the order of the
                    // meter-number items set on the account-kind form.
                    dValue = 1.0D;
                    break;
                case 1:
                    dValue = 10.0D;
                    break;
                case 2:
                    dValue = 100.0D;
                    break;
                default:
                    // Any other code, -1 included, divides by 1000.
                    dValue = 1000.0D;
                    break;
            }

            // Joins UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId = P_Id, then
            // keeps rows for the selected account kind, the given user and AC_Enabled = 1. The
            // using block disposes the reader even if a parse below throws.
            using (DbDataReader r = m_clsDbOperate.GetRecord
                          (
                          new string[] { "UserInfo", "Account", "Price" },
                          new string[] { "*" },
                          new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                          new string[] { "=", "=", "=", "=", "=" },
                          new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), iUserId.ToString(), "1" },
                          new string[] { "and", "and", "and", "and", "" },
                          "order by U_Id"))
            {
                // Only the first row is shown; with no enabled account of this kind for the user,
                // the list holds headers only.
                if (r.Read())
                {
                    // The first column shows the caption for AC_BrushFlag, while Tag keeps the raw
                    // number for later use; the (int) casts throw InvalidCastException unless the
                    // column holds a boxed Int32.
                    ListViewItem itmX = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)r["AC_BrushFlag"]).Trim());
                    itmX.Tag = (int)r["AC_BrushFlag"];
                    // The card amount is shown as a whole number; going through ToString and
                    // Double.Parse accepts any numeric column type.
                    itmX.SubItems.Add(Double.Parse(r["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // The meter number is zero-padded to nine digits, e.g. 12345 shows as
                    // 000012345.
                    itmX.SubItems.Add(int.Parse(r["AC_MeterNo"].ToString().Trim()).ToString("D9").Trim());
                    // The last saved amount, as a whole number.
                    itmX.SubItems.Add(Double.Parse(r["AC_LastSaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    // Exactly one of the remaining and overdraft columns carries a value: when
                    // AC_LeaveAmount is 0 the remaining column shows "0" and the overdraft column
                    // takes the fractional part, otherwise the reverse.
                    if (Double.Parse(r["AC_LeaveAmount"].ToString().Trim()) == 0)
                    {
                        itmX.SubItems.Add("0");
                        // Overdraft gains DecimalBit / divisor: with AK_MeterNum 2 (divisor 100),
                        // overdraft 3 and DecimalBit 25, this shows 3 + 0.25 = 3.25.
                        itmX.SubItems.Add((Double.Parse(r["AC_OverflatAmount"].ToString().Trim()) + Double.Parse(r["AC_DecimalBit"].ToString().Trim()) / dValue).ToString("F2").Trim());
                    }
                    else
                    {
                        // Remaining loses DecimalBit / divisor: remaining 50, DecimalBit 25 and
                        // divisor 100 give 50 - 0.25 = 49.75.
                        itmX.SubItems.Add((Double.Parse(r["AC_LeaveAmount"].ToString().Trim()) - Double.Parse(r["AC_DecimalBit"].ToString().Trim()) / dValue).ToString("F2").Trim());
                        // The overdraft column shows "0" on this path.
                        itmX.SubItems.Add("0");
                    }

                    // The charge is shown as a whole number with no fractional part added.
                    itmX.SubItems.Add(Double.Parse(r["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    // The total adds the same fraction: total 500, DecimalBit 25, divisor 100 give
                    // 500.25.
                    itmX.SubItems.Add((Double.Parse(r["AC_TotalAmount"].ToString().Trim()) + Double.Parse(r["AC_DecimalBit"].ToString().Trim()) / dValue).ToString("F2").Trim());
                    // The saving count is parsed as int and shown without padding.
                    itmX.SubItems.Add(int.Parse(r["AC_SavingNo"].ToString().Trim()).ToString());
                }
            }


            //显示上次剩余和本次剩余项
            frmSellDef.lblLastBalance.Visible = true;
            // The last-balance and new-balance labels and boxes are shown for this meter type.
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;

            //本次卡费
            frmSellDef.txtAmount.Visible = true;
            // The amount is typed into txtAmount, which CheckText and CardLeave both parse; the
            // money box is enabled too.
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            // The preset-amount combo is hidden, so txtAmount is the only amount input.
            frmSellDef.cboAmount.Visible = false;

            //卡费单位
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// 检查新卡
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Parsed first because both card branches filter by this user; empty or non-numeric
            // text throws FormatException.
            int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());

            // A blank card is accepted only when the user has no enabled account joined through
            // Price to an AccountKind with AK_MeterId in (28); an existing account makes this
            // return false.
            if (clsCardEntity.m_iCardKind == (int)CardType.NewCard)
            {
                // The four-table join chains U_Id = AC_UserId, AC_PriceId = P_Id and P_AccKindId =
                // AK_Id, then filters on the meter-id list, the user and AC_Enabled = 1, every
                // condition joined with and.
                if (m_clsDbOperate.CheckRecord(
                          new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                          new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                          new string[] { "=", "=", "=", " in ", "=", "=" },
                          new string[] { "AC_UserId", "P_Id", "AK_Id", "(28)", iUserId.ToString(), "1" },
                          new string[] { "and", "and", "and", "and", "and", "" }) == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (clsCardEntity.m_iCardKind == (int)CardType.UserCard)
            {
                // A user card passes only if its meter number equals AC_MeterNo of the user's
                // enabled account found by the same join. If GetFieldValue returns its "-1"
                // argument, only a card whose meter number is -1 would match.
                if (clsCardEntity.m_iMeterNo != Int32.Parse(m_clsDbOperate.GetFieldValue(
                          new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                          "AC_MeterNo",
                          new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                          new string[] { "=", "=", "=", " in ", "=", "=" },
                          new string[] { "AC_UserId", "P_Id", "AK_Id", "(28)", iUserId.ToString(), "1" },
                          new string[] { "and", "and", "and", "and", "and", "" }, "-1")))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // Any card kind other than new or user card fails this check.
            return false;
        }

        /// <summary>
        /// 检查界面
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // No decimal places are allowed for the amount: with iBit 0 a separator can only sit
            // at the last position.
            int iBit = 0;
            // Length of the trimmed text; the IndexOf calls below search the untrimmed text.
            int iIndex = frmSellDef.txtAmount.Text.Trim().Length;

            // A comma before the last character is rejected: in "12,5" (length 4) the comma is at
            // 2, below 4 - 0 - 1 = 3, so Message15 is shown. "12," passes because 2 is not below
            // 2. IndexOf finds only the first comma.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iIndex - iBit - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)//小数位
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The same test for a point, e.g. "7.50" fails while "75" passes; both separators are
            // tested so either one is caught.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iIndex - iBit - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)//小数位
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }


            // The upper bound is AK_LimitAmount of the account kind with the selected name;
            // Double.Parse throws if that text is not a number.
            Double dValue = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Only a strictly larger amount fails, so an amount equal to the limit, e.g. 65535 for
            // a kind saved with the preset value, is allowed.
            if (Double.Parse(frmSellDef.txtAmount.Text.Trim()) > dValue)
            {
                // The message gets the limit appended in default double format.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dValue.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取卡数据
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsDetailEntity"></param>
        /// <param name="iMeterNo"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the card for a sale: a user card for the given meter number, filled with the
            // account kind's system settings and, for its block only, the charge details.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = (int)CardType.UserCard;

            // Each setting is read by a separate query keyed on the selected AK_Name; Int32.Parse
            // and Double.Parse throw on text that isn't a number.
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // m_iOperateBlock picks which of the twelve meter-parameter sets receives the charge
            // below.
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Same mapping as SetFormView: codes 0, 1, 2 give 1, 10, 100 and anything else 1000;
            // here the result is stored in m_iMeterNum rather than used as a divisor.
            switch (int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1")))
            {
                case 0:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1;
                    break;
                case 1:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 10;
                    break;
                case 2:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 100;
                    break;
                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1000;
                    break;
            }


            // Only the parameter set whose number equals the block gets NewFlag, ChargeAmount and
            // SavingNo from the detail record; the other eleven are left as constructed.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                // Block 1 writes into m_clsMeterPara1; each later branch makes the same three
                // assignments on its own numbered set.
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 5)
            {
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 6)
            {
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 7)
            {
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 8)
            {
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 9)
            {
                clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 10)
            {
                clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 11)
            {
                clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 12)
            {
                // Block 12 is the last one handled; a block of 0, -1 or above 12 matches no
                // branch.
                clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            // The entity is returned even when no branch ran; then only the system settings, card
            // kind and meter number are filled.
            return clsCardEntity;
        }

        /// <summary>
        /// 获取新表表身号
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Parsed up front; the lookup below reuses the user's existing meter number if there
            // is one.
            int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());

            using (DbDataReader r = m_clsDbOperate.GetRecord
                          (
                          new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                          new string[] { "*" },
                          new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                          new string[] { "=", "=", "=", " in ", "=", "=" },
                          new string[] { "AC_UserId", "P_Id", "AK_Id", "(28)", iUserId.ToString(), "1" },
                          new string[] { "and", "and", "and", "and", "and", "" },
                          "order by U_Id"))
            {
                // An enabled account of this meter type already gives the user a meter number, so
                // that number is returned unchanged and no new one is made.
                if (r.Read())
                {
                    // Returning from inside the using block still disposes the reader; the (int)
                    // cast needs AC_MeterNo to be a boxed Int32.
                    return (int)r["AC_MeterNo"];
                }
            }

            //计算初值
            Random clsRandom = new Random();
            // With no existing account a new number is derived: Random.Next(25) yields 0 to 24, so
            // the seed is a multiple of 2000 from 0 to 48000 (a 7 gives 14000). That seed goes to
            // GetMaxValue for AC_MeterNo, and one is added to what it returns.
            int iInitValue = clsRandom.Next(25) * 2000;

            //查询最大值
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iInitValue) + 1;
        }

        /// <summary>
        /// 获取卡费
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override Double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the typed amount as a double; empty or non-numeric text throws
            // FormatException, and CheckText parses the same text with the same call.
            return Double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// 获取表信息
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <param name="iAccKindId"></param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Combines the stored account for the card's meter number with what the card carries
            // for the account kind's block.
            AccountEntity clsAccountEntity = new AccountEntity();

            // The block of the given account kind decides which meter-parameter set is read at the
            // end.
            int iBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

            // Finds the enabled account holding the card's meter number; only AC_UserId is
            // requested.
            using (DbDataReader r = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (r.Read())
                {
                    clsAccountEntity.UserId = Int32.Parse(r["AC_UserId"].ToString());
                }
                else
                {
                    // No enabled account has this meter number, so UserId becomes -1 and the joins
                    // below filter on user -1.
                    clsAccountEntity.UserId = -1;
                }
            }

            // Id comes from the same three-table join as SetFormView, filtered by kind, user and
            // AC_Enabled = 1; Int32.Parse turns the "-1" argument into -1 if GetFieldValue hands
            // it back.
            clsAccountEntity.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id",
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "" }, "-1"));
            // PriceId is read by a second, separate query with the same filter.
            clsAccountEntity.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id",
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "" }, "-1"));

            // The meter number is taken from the card, not from the database row.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // Loads the stored amounts of the account found above; if no row matches the Id, these
            // fields keep the values new AccountEntity gave them.
            using (DbDataReader r = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (r.Read())
                {
                    clsAccountEntity.LastSaveAmount = Double.Parse(r["AC_LastSaveAmount"].ToString());
                    clsAccountEntity.LeaveAmount = Double.Parse(r["AC_LeaveAmount"].ToString());
                    clsAccountEntity.ChargeAmount = Double.Parse(r["AC_ChargeAmount"].ToString());
                    clsAccountEntity.TotalAmount = Double.Parse(r["AC_TotalAmount"].ToString());
                    clsAccountEntity.OverflatAmount = Double.Parse(r["AC_OverflatAmount"].ToString());
                    // DecimalBit is stored alongside the amounts; SetFormView divides it by the
                    // meter-number divisor for display.
                    clsAccountEntity.DecimalBit = Double.Parse(r["AC_DecimalBit"].ToString());
                    clsAccountEntity.SavingNo = Int32.Parse(r["AC_SavingNo"].ToString());
                    // The (int) cast needs AC_Enabled to be a boxed Int32.
                    clsAccountEntity.Enabled = (int)r["AC_Enabled"];
                    clsAccountEntity.MeterSn = r["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = Double.Parse(r["AC_StartCode"].ToString());
                }
            }

            // Card data is applied after the database values, so a card with readings replaces the
            // stored amounts; reversing these two steps would let the database win.
            if (iBlock == 1)
            {
                // BrushFlag takes m_iReturnFlag of the block's parameter set. A value of 1 selects
                // the read parameters; any other value keeps the stored amounts and reports the
                // written charge instead.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo;
                    // CardLeave is 0 whenever the read parameters were taken.
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    // Otherwise CardLeave is the amount written for this block, e.g. the
                    // ChargeAmount that the sell overload of GetCardEntity put in m_dAmount, and
                    // the database amounts stay.
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                // Blocks 2 to 12 repeat the same steps on their numbered parameter set.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 5)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara5.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 6)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara6.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 7)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara7.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 8)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara8.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 9)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara9.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 10)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara10.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 11)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara11.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 12)
            {
                // Block 12 is the last; for any other block value BrushFlag and CardLeave keep
                // their defaults.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara12.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LastSaveAmount = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dLastAmount;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.DecimalBit = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dDecimalBit;
                    clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_iSavingNo;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_dAmount;
                }
            }

            // The entity holds ids from the join, amounts from the database or the card, and the
            // block's flag.
            return clsAccountEntity;
        }

        #endregion

        #region 发卡设置

        /// <summary>
        /// 设置界面
        /// </summary>
        /// <param name="frmCardDef"></param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base runs first; the card-kind list below replaces whatever items the combo
            // held.
            base.SetViewForm(frmCardDef);
            
            // These six entries follow the order GetCardEntity maps SelectedIndex 0 to 5 onto card
            // kinds; changing one without the other produces the wrong kind. No user-card entry is
            // offered here.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                // The first entry, the new card, starts selected.
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 获取卡数据
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Builds a card from the card form: system settings from the account kind named in
            // txtAccountKind, time from the two pickers and the kind from the combo.
            CardEntity clsCardEntity = new CardEntity();

            // The id is resolved once and each setting is then read by AK_Id, whereas the sell
            // overload queries by AK_Name.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // Int32.Parse and Double.Parse throw if a fetched value is empty or not numeric.
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // AK_MeterNum is read as a code and mapped below.
            int iDataType = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // Codes 0, 1, 2 become 1, 10, 100; any other, -1 included, becomes 1000, as in the
            // sell overload.
            switch (iDataType)
            {
                case 0:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1;
                    break;
                case 1:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 10;
                    break;
                case 2:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 100;
                    break;
                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1000 ;
                    break;
            }


            // Year, month and day come from dtpDate and hour, minute and second from dtpTime,
            // combined field by field; e.g. the 3rd of a month with a time of 14:05:09 gives day
            // 3, hour 14, minute 5, second 9.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // SelectedIndex 0 to 5 follow the item order set in SetViewForm.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)CardType.NewCard;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (int)CardType.SetCard;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (int)CardType.ClearCard;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (int)CardType.CheckCard;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (int)CardType.ValueCard;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (int)CardType.TimeCard;
                    break;
                default:
                    // No selection (index -1) or any other index gives card kind -1.
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // Unlike the sell overload, this card gets no meter number, system code or block write
            // values.
            return clsCardEntity;
        }

        /// <summary>
        /// 刷新卡数据
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <param name="clsCardEntity"></param>
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            // Only the block is refreshed, from the account kind named in txtAccountKind; every
            // other field of the card is left unchanged.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

        }

        /// <summary>
        /// 填充设置界面数据
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <param name="clsCardEntity"></param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Items.Clear keeps the columns, so only the rows are rebuilt on each call.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem itmX;

            // Every branch first adds a card-kind row with that kind's caption; the user-card and
            // time-card branches add more rows after it.
            switch (clsCardEntity.m_iCardKind)
            {
                // New cards show only the card-kind row.
                case (int)CardType.NewCard:
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case (int)CardType.UserCard:
                    // User cards get the card-kind row, then the meter number and the block's
                    // data.
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());

                    // The meter number is padded to nine digits, e.g. 42 shows as 000000042.
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                    itmX.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D9"));
                    // The block is reloaded from the account kind named on the form and written
                    // into the entity passed in, before the switch below reads it.
                    int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
                    clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

                    // Blocks 1 to 12 each show their own parameter set; any other block adds
                    // nothing after the meter number.
                    switch (clsCardEntity.m_iOperateBlock)
                    {
                        case 1:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            // The flag's caption comes from BrushFlagToName, as in the sell list.
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara1.m_iReturnFlag).Trim());
                            // A flag of 0 shows only the amount written to the card; any other
                            // value shows the five readings.
                            if (clsCardEntity.m_clsMeterPara1.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                // Amounts here use default ToString with no fixed decimals, unlike
                                // the F0 and F2 formats of the sell list.
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                // Last, remaining, charge, total and overdraft readings each get a
                                // row, captioned from the Account section.
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        // Blocks 2 to 11 repeat the case 1 layout on their numbered parameter set.
                        case 2:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara2.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara2.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 3:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara3.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara3.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 4:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara4.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara4.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 5:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara5.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara5.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 6:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara6.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara6.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 7:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara7.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara7.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 8:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara8.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara8.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 9:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara9.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara9.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara9.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara9.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 10:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara10.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara10.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara10.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara10.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        case 11:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara11.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara11.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara11.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara11.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                        // Block 12, the last one handled.
                        case 12:
                            itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                            itmX.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsMeterPara12.m_iReturnFlag).Trim());
                            if (clsCardEntity.m_clsMeterPara12.m_iReturnFlag == 0)
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara12.m_clsWritePara.m_dAmount.ToString());
                            }
                            else
                            {
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dLastAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dLeaveAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dChargeAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dTotalAmount.ToString());
                                itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                                itmX.SubItems.Add(clsCardEntity.m_clsMeterPara12.m_clsReadPara.m_dOverflatAmount.ToString());
                            }
                            break;
                    }

                    // Ends the user-card branch after the block rows.
                    break;
                // Set, clear, check and value cards show only the card-kind row.
                case (int)CardType.SetCard:
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    break;
                case (int)CardType.ClearCard:
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;
                case (int)CardType.CheckCard:
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    break;
                case (int)CardType.ValueCard:
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;
                // Time cards add six rows, year through second, captioned by keys Units21 to
                // Units26 and taken from m_clsTimePara.
                case (int)CardType .TimeCard:
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    // Values are shown unpadded, e.g. month 3 as "3" and minute 5 as "5".
                    itmX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString() );
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    itmX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    itmX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    itmX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    itmX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    itmX.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                default:
                    // Any kind not matched above is shown with the UnknowCard caption.
                    itmX = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itmX.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        #endregion

        #region 格式化操作

        /// <summary>
        /// 获取单位
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // The unit caption is Units2, the key used for the amount labels and column headers
            // throughout this class.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 格式化数据
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are formatted with no decimals, e.g. 1234.6 becomes "1235", consistent with
            // the F0 rounding of account-kind amounts.
            return dValue.ToString("F0");
        }

        #endregion
    }
}
