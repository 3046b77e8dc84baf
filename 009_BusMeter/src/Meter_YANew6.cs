/*
 * Adapts a shared set of meter screens to one meter model by overriding Meter_Base hooks for a
 * price-definition form, an account-kind form, a sell (top-up) form, a card-operation form and the
 * consumption view. For each form there is a layout hook (SetViewForm or SetFormView), a
 * per-textbox input hook (CheckInputKey), a whole-form validator (CheckText) and, where an entity
 * is saved, a FormatEntity that rounds its numbers. In the sell flow, GetCardEntity builds the
 * data for a card from a charge detail and the chosen price row. GetAccountEntity merges the
 * stored Account row with whatever the card reported back. The card form turns its combo-box
 * choices and date pickers into a CardEntity, and FillView lists that entity's fields. Every label
 * and message text comes from the inherited m_clsIniFile, and every database lookup goes through
 * the inherited m_clsDbOperate.
 */
using System;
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
    /// 亚能6号表。
    /// </summary>
    public sealed class Meter_YANew6 : Meter_Base
    {
        #region FormPriceDef
        // * 窗体显示设置(表价格定义窗口)
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // This model has no electricity-level or date settings, so those groups are hidden.
            // Instead the second price group shows a third base and price plus a second ton
            // breakpoint, giving three price tiers split by two tons.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;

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

            // * 填充 各种位置单位 等控件属性
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Every price, base and other-cost unit label reads the same Units12 entry. Only the
            // ton labels use Units2.
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Ton units come from Units2, the same key that GetUnits returns and that the sell
            // form shows for amounts.
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();            

            // * 显示两套价格设置
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            // The first price group sits at y=50, and the second is placed at y=300 and shortened
            // by 150 pixels. This lets both groups stack above the OK and Cancel buttons, which
            // are moved down to y=460.
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;

            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

            // The price-length chooser is hidden, but index 2 is still selected, so the combo box
            // holds a fixed choice rather than no selection.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        // * 各个 textBox 输入合法值判断(表价格定义窗口)
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // The checks run in a fixed order, and the first failure shows its message and returns
            // false. Each value is parsed with double.Parse, which throws on blank or non-numeric
            // text, so a price or ton box must already hold a number when this runs.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Only the base boxes for tiers 2 and 3 are checked for blank text, and neither is
            // parsed here. Base1 and the other-cost boxes get no check at all.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // All three prices share the 99.99 ceiling, which fits the two decimals allowed by
            // CheckInputKey and kept by FormatEntity.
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

            // Both ton breakpoints share a 999.9 ceiling with one decimal, matching the F1
            // rounding in FormatEntity.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The ceiling checks let 0 through, so the tier-2 and tier-3 prices are tested for
            // zero here. For example, txtPrice2 holding "0.00" parses to 0 and shows Message31.
            // The tier-1 price has no zero check.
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

        // * 格式化对象数据(表价格定义窗口)
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded by formatting it with a fixed number of decimals and parsing
            // the text back. For example, 3.14159 becomes "3.14" and then 3.14. Both steps use the
            // current culture, so the round trip reads back the same number it wrote.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));

            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));

            // Tons keep one decimal, so 12.36 is stored as 12.4. Prices, bases and other costs
            // keep two.
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F1"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F1"));

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
        }

        // * 输入合法性验证(表价格定义窗口)
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // The text box is identified by comparing its Name with each known control. When
            // CheckBit returns true for the given digit count, the method returns false. The count
            // is 2 for base and other-cost boxes and 1 for ton boxes. A box not listed here always
            // gets true.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtBase3.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            // Ton boxes pass 1 to CheckBit, in line with their single decimal elsewhere in this
            // file.
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtTon2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region FormAccountDef
        // * 窗体显示设置(表信息定义窗口)
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first, so everything below overrides what it set.
            base.SetViewForm(frmAccountDef);

            // * 初始化“所在小区”combobox
            frmAccountDef.cboBlock.Items.Clear();
            // The block list is rebuilt with a single entry, and the box is disabled further down,
            // so the user cannot change it. CheckText turns SelectedIndex into block number
            // SelectedIndex + 1.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // If no AccountKind row has this AK_Id, the form is defining a new kind. The
            // meter-number box is enabled, the limit is prefilled with 9999, the system code is
            // prefilled with 7781 and left editable, and the name is copied from the meter kind.
            // For an existing kind, the system code is locked.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The password, strong-prompt and electricity-level boxes are masked with '-' and
            // disabled. Limit, stored amount, weak prompt and over-flat stay editable with Units1
            // labels.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;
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
            // The max-amount controls and the meter-number combo box are hidden outright. This
            // includes cboMeterNum, which the new-kind branch above had just enabled.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        // * 各个 textBox 输入合法值判断(表信息定义窗口)
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // * 不同id条件下要校验小区户数
            string[] sTableName = { "AccountKind" };
            // These parallel arrays describe one AccountKind query. Read position by position,
            // they give AK_MeterId in (65) and AK_Block equal to the block number, joined by
            // "and". The empty last relation ends the chain.
            string[] sFieldName = { "AK_MeterId", "AK_Block" };
            string[] sFieldValue = { "(65)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] sRelation = { "and", "" };
            string[] sSymbol = { " in ", "=" };

            // The block-occupancy check runs only when the id has no AccountKind row yet, so
            // editing an existing kind skips it. If a row with that meter id and block already
            // exists, the new definition is refused with Message15.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                // * 小区户数已经用完的情况下提示不能再定义
                if (m_clsDbOperate.CheckRecord(sTableName, sFieldName, sSymbol, sFieldValue, sRelation) == true)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // The limit amount may go up to 99999.9. The stored amount, weak prompt and over-flat
            // values are each capped at 999.9. As above, double.Parse throws if a box is blank.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        // * 格式化对象数据(表信息定义窗口)
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // All four account-kind amounts keep one decimal through a format-and-parse round
            // trip. For example, 25.55 is formatted with F1 and read back as a one-decimal value.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }

        // * 输入合法性验证(表信息定义窗口)
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // All four amount boxes pass 1 to CheckBit, matching their F1 storage. Any other box
            // returns true.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
        
        #region FormSellDef
        // * 窗体显示设置(表充值窗口)
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // ListView.Clear removes both the columns and the items, so the fourteen columns below
            // are rebuilt on every call rather than piling up.
            base.SetFormView(frmSellDef);

            // * 显示用户表状态信息
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws if the user-id box is blank or not a whole number, so a user must
            // already be loaded into the form.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The columns are added in a fixed order: brush flag, card balance, meter number,
            // brush date, total amount, six user amounts, over-flat, electric and magnetic status.
            // The subitems added further down must follow the same order, or values land under the
            // wrong heading.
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

            // Read position by position, the parallel arrays join three tables. They match U_Id =
            // AC_UserId and AC_PriceId = P_Id, then filter on the account kind, the user id and
            // AC_Enabled = 1, all joined by "and".
            string[] sFieldName = { "*" };
            string[] sTableName = { "UserInfo", "Account", "Price" };
            string[] sRelation1 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sFieldValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] sRelation2 = { "and", "and", "and", "and", "" };
            string[] sSymbol = { "=", "=", "=", "=", "=" };
            string sOther = "order by U_Id";
            using(DbDataReader res = m_clsDbOperate.GetRecord(sTableName, sFieldName, sRelation1, sSymbol, sFieldValue, sRelation2, sOther))
            {
                // Only the first row, in U_Id order, is shown. If nothing matches, the list keeps
                // its headers and has no rows.
                if (res.Read())
                {
                    // The first cell shows the brush flag's display name, while Tag keeps the raw
                    // integer flag.
                    ListViewItem lstvItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)res["AC_BrushFlag"]).Trim());
                    lstvItem.Tag = ((int)res["AC_BrushFlag"]);
                    lstvItem.SubItems.Add(double.Parse(res["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // The meter number is zero-padded to seven digits, so 42 shows as "0000042".
                    // The date shows as year-month-day.
                    lstvItem.SubItems.Add(int.Parse(res["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lstvItem.SubItems.Add(DateTime.Parse(res["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lstvItem.SubItems.Add(double.Parse(res["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(res["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(res["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(res["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(res["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(res["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(res["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)res["AC_OverFlat"]).Trim());
                    lstvItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)res["AC_Electric"]).Trim());
                    lstvItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)res["AC_MagneticStatus"]).Trim());
                }
            }

            // The sale amount is typed into the text box. The amount combo box is hidden, and its
            // units label reads Units2.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        // * 检查拆表还是新卡
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // * 新卡出库
            if (clsCardEntity.m_iCardKind != 0)
            {
                // Only card kind 0 is treated as a new card. Every other kind returns false.
                return false;
            }
            return true;
        }

        // * 各个 textBox 输入合法值判断(表充值窗口)
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // * 验证充值金额位数是否超范围
            int iBit = 1;
            // This counts the digits after a '.' or ',' in the money text, with at most iBit (here
            // 1) allowed. "12.34" has length 5 and separator index 2, and 2 < 5-1-1 = 3, so it is
            // rejected. "12.3" gives 2 < 2, which is false, so it passes. With no separator,
            // IndexOf is -1, and the >= 0 test lets the text through.
            int iLen = frmSellDef.txtMoney.Text.Trim().Length;
            if (frmSellDef.txtMoney.Text.IndexOf(',') < (iLen - iBit-1) && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < (iLen - iBit-1) && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // * 验证售出量位数是否超范围
            
            iBit = 2;
            // The same separator test applies to the sold amount with iBit = 2. "5.678" gives
            // index 1 < 5-2-1 = 2 and is rejected, while "5.67" gives 1 < 1, which is false, and
            // passes.
            iLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - iBit - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - iBit - 1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The limit comes from the AccountKind row whose AK_Name matches the chosen kind, with
            // the name passed through ToDbString. Money above that limit is refused, and the
            // message shows the limit value.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        // * CardEntity 对象 向 CardEntity 对象实例传递数据(表充值窗口)
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // The card being built gets kind 1, which FillView labels as a user card. Its amount
            // and saving number come from the charge detail.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            // The system code is read from AccountKind by name in the same way CheckText reads the
            // limit. The meter kind is set to 3, the same literal that the card form's
            // GetCardEntity uses.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 3;

            int iPriceKindId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

            // The price tiers and tons come from the Price row whose id matches the chosen price
            // name. If no row is read, these fields keep whatever the new CardEntity started with.
            using (DbDataReader res = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKindId.ToString(), "order by P_Id"))
            {
                if (res.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(res["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(res["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(res["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(res["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(res["P_Ton2"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        // * 拆表最大户号
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // * 随机生成户号
            Random RandomData = new Random();
            // Random.Next(25) returns 0 to 24, so iValue is a multiple of 2000 between 0 and
            // 48000. That value goes to GetMaxValue along with the meter-number column, and the
            // result plus one becomes the new meter number.
            int iValue = RandomData.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;
        }

        // * 卡内剩余金额(表充值窗口)
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is simply the money typed into the form, parsed as a double.
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        // * AccountEntity 对象 向 AccountEntity 对象实例传递数据(表充值窗口)
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            // The first step finds the user who owns this meter number among enabled accounts. If
            // there is none, UserId becomes -1 and is used as-is in the queries below.
            using (DbDataReader res = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (res.Read())
                {
                    clsAccount.UserId = int.Parse(res["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            // These are the same three-table join conditions as in SetFormView, keyed on the user
            // found above. The join is queried twice: once for AC_Id and once for P_Id.
            string[] sTableName = { "UserInfo", "Account", "Price" };
            string[] sFieldName1 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sFieldValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" };
            string[] sRelation = { "and", "and", "and","and", "" };
            string[] sSymbol = { "=", "=", "=", "=", "=" };

            // Both lookups pass "-1" as their last argument, and the result is parsed with
            // int.Parse. Any text that is not a whole number would throw here.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(sTableName, "AC_Id", sFieldName1, sSymbol, sFieldValue, sRelation, "-1"));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(sTableName, "P_Id", sFieldName1, sSymbol, sFieldValue, sRelation, "-1"));
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // The stored Account row is loaded by its id to fill every field first. The card's
            // readings can then replace some of them below.
            using (DbDataReader res = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
            {
                if (res.Read())
                {
                    clsAccount.OverFlat = (int)res["AC_OverFlat"];
                    clsAccount.Electric = (int)res["AC_Electric"];
                    clsAccount.MagneticStatus = (int)res["AC_MagneticStatus"];
                    clsAccount.BrushDate = DateTime.Parse(res["AC_BrushDate"].ToString());
                    clsAccount.TotalAmount = double.Parse(res["AC_TotalAmount"].ToString());
                    clsAccount.UserAmount = double.Parse(res["AC_UserAmount"].ToString());
                    clsAccount.UserAmount1 = double.Parse(res["AC_UserAmount1"].ToString());
                    clsAccount.UserAmount2 = double.Parse(res["AC_UserAmount2"].ToString());
                    clsAccount.UserAmount3 = double.Parse(res["AC_UserAmount3"].ToString());
                    clsAccount.UserAmount4 = double.Parse(res["AC_UserAmount4"].ToString());
                    clsAccount.UserAmount5 = double.Parse(res["AC_UserAmount5"].ToString());
                    clsAccount.Enabled = (int)res["AC_Enabled"];
                    clsAccount.MeterSn = res["AC_MeterSn"].ToString().Trim();                    
                    clsAccount.StartCode = double.Parse(res["AC_StartCode"].ToString());

                }
            }
            // The card's return flag becomes the brush flag. When it is 1, the meter readings on
            // the card replace the stored status, date and amounts, and the card balance is set to
            // 0. Otherwise the balance is the amount written to the card. Enabled, MeterSn and
            // StartCode always come from the database row.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccount.BrushFlag == 1)
            {
                clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccount.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccount.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccount.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;

                clsAccount.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccount.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccount.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccount.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccount.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;

                clsAccount.CardLeave = 0;
            }
            else
            {
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccount;
        }
        #endregion

        #region FormCardDef
        // * 窗体显示设置(卡片操作窗口)
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // Starting from the base layout, the price-kind selector is shown and the card-info
            // list is pushed 25 pixels down to make room for it.
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // * 初始化卡片种类
            frmCardDef.cboCardKind.Items.Clear();
            // The order of these six entries is what GetCardEntity's switch maps by index: new,
            // set, clear, check, value, then time. Changing the order here also changes which card
            // kind each choice produces.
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

            // The price combo box lists every Price row belonging to the form's account kind, in
            // P_Id order.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            
            // * 初始化价格策略
            frmCardDef.cboPriceKind.Items.Clear();

            using (DbDataReader res = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (res.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(res["P_Name"].ToString().Trim());
                }
            }
        }

        // * 各个 textBox 输入合法值判断(卡片操作窗口)
        public override bool CheckText(frmCardDef frmCardDef)
        {
            // Only the second card choice (index 1, the set card) needs a price selection.
            // GetCardEntity gives it card kind 2, and FillView lists prices only for that kind.
            if (frmCardDef.cboCardKind.SelectedIndex == 1)
            {
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }

        // * CardEntity 对象 向 CardEntity 对象实例传递数据(卡片操作窗口)
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 3;
            // The five system parameters are read with separate lookups on the same AccountKind
            // id. Each result is parsed, so a lookup that returns non-numeric text throws.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            // The date comes from dtpDate and the time from dtpTime, so each picker contributes
            // only its own part.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;

            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Combo index maps to card kind as 0→0, 1→2, 2→3, 3→4, 4→VALUECARD and 5→TIMECARD.
            // Kind 1 is skipped here; it is the kind the sell form writes. Any other index gives
            // -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:     // * 用户卡
                    clsCardEntity.m_iCardKind = 0;
                    break;
                case 1:     // * 参数卡
                    clsCardEntity.m_iCardKind = 2;
                    break;
                case 2:     // * 清零卡
                    clsCardEntity.m_iCardKind = 3;
                    break;
                case 3:     // * 查询卡
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:     // * 计量卡
                    clsCardEntity.m_iCardKind = (int)CardEntity.CARDKIND.VALUECARD;
                    break;
                case 5:     // * 校时卡
                    clsCardEntity.m_iCardKind = (int)CardEntity.CARDKIND.TIMECARD;
                    break;

                default:    // * 未知卡
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // With no price name selected, the id stays -1 and the query runs with that id. The
            // price fields are filled only if a row is actually read.
            int iPriceKindId = -1;

            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceKindId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

            using (DbDataReader res = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKindId.ToString(), "order by P_Id"))
            {
                if (res.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(res["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(res["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(res["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(res["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(res["P_Price3"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        // * CardEntity 对象 向 实例填充数据(卡片操作窗口)
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is emptied and then filled with label and value rows chosen by card kind.
            // Every kind starts with a card-kind row.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case 1:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                case 2:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is zero-padded to four digits, so 781 shows as "0781".
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        // Limit, stored, over-flat and weak-prompt amounts show one decimal
                        // followed by the Units1 text.
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        // The tier rows use the P_Base1 to P_Base3 label texts but show m_dPrice1
                        // to m_dPrice3 with two decimals. Tons show with no decimals, so 12.7
                        // becomes "13".
                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        break;
                    }
                case 3:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        // Clear, check and value cards show only the system code after the kind
                        // row.
                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 4:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case (int)CardEntity.CARDKIND.VALUECARD:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case (int)CardEntity.CARDKIND.TIMECARD:
                    {
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        // The time card labels its six rows with the Units21 to Units26 texts.
                        // Values print without padding, so month 3 shows as "3".
                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        tmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                default:
                    {
                        // Any kind not matched above falls here, including the -1 that
                        // GetCardEntity assigns for an unknown combo index.
                        ListViewItem tmpItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        tmpItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }
        #endregion

        #region FormConsumeView
        // * 返回表的金额单位
        public override string GetUnits()
        {
            // The consumption view's unit comes from Units2, the same entry the sell form uses for
            // amount columns.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        // * 格式化金额的有效位数。如剩余金额、累计金额
        public override string FormatAmount(double dValue)
        {
            // Amounts in the consumption view keep two decimals, so 3.456 shows as "3.46".
            return dValue.ToString("F2");
        }

        #endregion
    }
}
