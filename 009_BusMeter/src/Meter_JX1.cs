/*
 * Supplies the per-meter behaviour that frmPriceDef, frmAccountDef, frmSellDef and frmCardDef
 * reach through the Meter_Base overrides. Each form has a set-up method that shows, hides, labels
 * and pre-fills controls, and a CheckText validator that stops at the first bad field with a
 * message box and returns false. Some forms also have a CheckInputKey filter and a FormatEntity
 * rounding step. Price values are kept to two decimals and account amounts to whole numbers,
 * matching the CheckBit arguments 2 and 0. The selling and card paths share one rule: an account
 * kind's AK_Block, 1 to 4 from the four cboBlock entries, chooses which of the card's
 * m_clsMeterPara1 to m_clsMeterPara4 is written or read. Database access goes through
 * m_clsDbOperate, and every user-visible text comes from m_clsIniFile sections such as Units,
 * CardKind and the form names.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using System.Drawing;

using App.View;
using Bus.Entity;
namespace Bus.Meter
{
    /// <summary>
    /// 1类低压表
    /// </summary>
    public sealed class Meter_JX1 : Meter_Base
    {

        /// <summary>
        /// Lays out the price form for a single flat price. The peak-price, time-period and
        /// step-level groups are hidden, and all four unit labels show the same Units12 text. The
        /// remaining price group and the OK and Cancel buttons move to fixed vertical positions but
        /// keep their X, and the precision selector is hidden.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //	是否有尖峰价
            frmPriceDef.grpPrice2.Visible = false;

            //	有无时段表
            frmPriceDef.grpDate.Visible = false;

            //	有无阶梯表
            frmPriceDef.grpEleLevel.Visible = false;

            //	单位标签
            frmPriceDef.lblOtherUnits1.Text = (m_clsIniFile.ReadFile("Units", "Units12")).Trim();
            frmPriceDef.lblOtherUnits2.Text = (m_clsIniFile.ReadFile("Units", "Units12")).Trim();
            frmPriceDef.lblPriceUnits1.Text = (m_clsIniFile.ReadFile("Units", "Units12")).Trim();
            frmPriceDef.lblBaseUnits1.Text = (m_clsIniFile.ReadFile("Units", "Units12")).Trim();

            //	控件位置
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
            // Both buttons get the same y of 400, so they stay on one row, further down than the
            // price group placed at y = 100.
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);

            //	精度
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // Assumes cboPriceLen already holds at least one item; the hidden selector is pinned
            // to its first entry, which the user cannot change while it is hidden.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only txtPrice1 is range-checked here. txtBase1, txtOther1 and txtOther2 are not checked;
        /// they are routed through CheckBit in CheckInputKey instead.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Double.Parse throws FormatException on empty or non-numeric text, so the field must
            // hold a number before this runs; 999.99 passes and 1000 fails.
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // The limit is appended to the Message5 text, so the prompt ends with the largest
                // allowed value.
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmPriceDef", "Message5")) + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds each of the four price fields to two decimals by formatting with F2 and parsing
        /// the text back; for example 3.14159 becomes "3.14" and then 3.14. Both steps use the
        /// current culture, so the round trip agrees, and the assignments go through the ref
        /// parameter so the caller's variable sees them.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = //	精度
            Double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = //	精度
            Double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = //	精度
            Double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = //	精度
            Double.Parse(clsPrice.Price1.ToString("F2"));

        }

        /// <returns> 是否取消掉该按键事件 </returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Returns false, which keeps the key, only when the box is txtBase1, txtOther1 or
            // txtOther2 and CheckBit(txtTextBox, 2) is true. Boxes are matched by Name rather than
            // by reference.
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
            // Reached both for a box that matches none of the three names, such as txtPrice1, and
            // for a listed box whose CheckBit test failed.
            return true;
        }


        /// <summary>
        /// Sets up the account-kind form after the base set-up. It refills the block list, decides
        /// whether the system password can be edited, fills defaults when the kind is new, and
        /// enables, masks or hides the amount fields.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            // cboMeterNum is emptied here and hidden at the end of the method.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Num1 to Num4 are added in this order, so SelectedIndex 0 to 3 becomes AK_Block 1 to
            // 4 in CheckText; reordering them changes which block that check tests.
            frmAccountDef.cboBlock.Items.Add((m_clsIniFile.ReadFile("Block", "Num1")).Trim());
            frmAccountDef.cboBlock.Items.Add((m_clsIniFile.ReadFile("Block", "Num2")).Trim());
            frmAccountDef.cboBlock.Items.Add((m_clsIniFile.ReadFile("Block", "Num3")).Trim());
            frmAccountDef.cboBlock.Items.Add((m_clsIniFile.ReadFile("Block", "Num4")).Trim());
            // Looks for an existing account kind whose AK_MeterId is in (73,74), lowest AK_Id
            // first; when one exists, its password is shown instead of a default.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(73,74)", "order by AK_Id"))
            {
                if (dr.Read() == true)
                {
                    // The cast assumes AK_SysPsw comes back as an int. D8 left-pads it to eight
                    // digits, for example 1234 becomes "00001234", which also meets the
                    // eight-character rule in CheckText.
                    frmAccountDef.txtSysPsw.Text = ((int)dr["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // With no such kind yet, a default password is proposed in clear text ('\0'
                    // turns masking off) and left editable.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // An AK_Id that is already stored means an existing kind is being edited, so its block
            // is locked. A new kind gets default limit and system code values, and its name is
            // copied from cboMeterKind.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                // Both defaults lie inside the CheckText limits: 9999 is exactly the largest limit
                // amount, and 7781 is under the 9999 system-code cap.
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            //	单位标签
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // StrongPrompt and EleLevel stay visible but disabled, with '-' masking whatever text
            // they hold.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            // The maximum-amount row is hidden entirely, unlike the two disabled fields above it.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.txtSysCode.Enabled = true;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account-kind form in a fixed order and returns false at the first failure,
        /// after a message box. An empty or non-numeric amount or system code makes Double.Parse or
        /// Int32.Parse throw rather than show a message.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // These parallel arrays describe a lookup for a kind with AK_MeterId in (73,74) and
            // AK_Block equal to the selected block. Entries at the same index belong together, and
            // the last link is empty; a SelectedIndex of -1 would give block "0".
            String[] sqlTable ={ "AccountKind" };
            String[] sqlWhereColumn ={ "AK_MeterId", "AK_Block" };
            String[] sqlWhereValue ={ "(73,74)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            String[] sqlWhereColLink ={ "and", "" };
            String[] sqlWhereLink ={ " in ", "=" };
            // The duplicate test runs only when txtId is not yet in AccountKind, so editing an
            // existing kind is not blocked by its own row.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            //新增客户时需要判断	
            {
                if (m_clsDbOperate.CheckRecord(sqlTable, sqlWhereColumn, sqlWhereLink, sqlWhereValue, sqlWhereColLink))
                {
                    System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message15")), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // Limits: limit amount at most 9999, and stored amount, weak prompt and over-flat at
            // most 99 each. A value equal to its limit passes, and negative values are not
            // rejected here.
            if (Double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message5")) + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (Double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message6")) + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message7")) + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (Double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message8")) + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Length is checked before Int32.Parse, so an empty system code shows Message11
            // instead of throwing; "10000" then fails the 9999 cap.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message11")), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message12")) + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The password must be present and exactly eight characters long; whether they are
            // digits is not checked here.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message13")), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmAccountDef", "Message14")), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds the four amount fields to whole numbers with an F0 format and parse; for example
        /// 12.6 becomes "13" and then 13. This matches the 0 passed to CheckBit for the same
        /// fields.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = Double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = Double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = Double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = Double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }
        /// <returns> 是否取消掉该按键事件 </returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Same pattern as the price form: it returns false to keep the key only for the four
            // amount boxes when CheckBit(txtTextBox, 0) is true. Every other box, and a failed
            // CheckBit, returns true.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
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

        /// <summary>
        /// Fills the sell form's account list for the selected user and account kind, then shows
        /// the balance and amount inputs. ListView.Clear removes columns as well as items, so the
        /// eight columns are re-added on every call.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {

            base.SetFormView(frmSellDef);

            //	显示表状态
            frmSellDef.lstvAccount.Clear();
            // Int32.Parse throws if txtUserId is empty or not a whole number, so a user must be
            // selected before this runs.
            int iId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_BrushFlag")).Trim(), 80);
            // The two amount headers have the Units2 text appended, while the other headers are
            // used as they are; widths are in pixels.
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_CardLeave")).Trim() + (m_clsIniFile.ReadFile("Units", "Units2")).Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_MeterNo")).Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_LeaveAmount")).Trim() + (m_clsIniFile.ReadFile("Units", "Units2")).Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_MotStatus")).Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_OverFlat")).Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_Electric")).Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add((m_clsIniFile.ReadFile("Account", "AC_StallStatus")).Trim(), 80);

            // Joins UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId = P_Id. It then
            // filters to the chosen account kind, this user id and AC_Enabled = 1; "AC_UserId" and
            // "P_Id" here are column names, while the other values are literals.
            String[] sqlCols ={ "*" };
            String[] sqlFroms ={ "UserInfo", "Account", "Price" };
            String[] sqlWhereCol ={ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            String[] sqlWhereColValue ={ "AC_UserId", "P_Id", iAccKindId.ToString(), iId.ToString(), "1" };
            String[] sqlWhereLink ={ "and", "and", "and", "and", "" };
            String[] sqlWhereOp ={ "=", "=", "=", "=", "=" };
            String strOrder = "order by U_Id";
            using (DbDataReader client = m_clsDbOperate.GetRecord(sqlFroms, sqlCols, sqlWhereCol, sqlWhereOp, sqlWhereColValue, sqlWhereLink, strOrder))
            {
                // Only the first matching row is listed, even if the user has more than one
                // enabled account of this kind.
                if (client.Read() == true)
                {
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)client["AC_BrushFlag"]).Trim());
                    // Tag keeps the raw AC_BrushFlag number alongside the display name shown in
                    // the first column.
                    item.Tag = (int)client["AC_BrushFlag"];
                    // Amounts are parsed from their text and shown with no decimals. The meter
                    // number is padded to seven digits, for example 42 becomes "0000042".
                    item.SubItems.Add((Double.Parse(client["AC_CardLeave"].ToString().Trim()).ToString("F0")).Trim());
                    item.SubItems.Add((Int32.Parse(client["AC_MeterNo"].ToString().Trim()).ToString("D7")).Trim());
                    item.SubItems.Add((Double.Parse(client["AC_LeaveAmount"].ToString().Trim()).ToString("F0")).Trim());
                    item.SubItems.Add(AccountEntityCtr.MotStatusToName((int)client["AC_MotStatus"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)client["AC_OverFlat"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int)client["AC_Electric"]).Trim());
                    // The last column, headed by the AC_StallStatus text, is filled from
                    // AC_OtherFlag through MotFlagToName.
                    item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)client["AC_OtherFlag"]).Trim());

                }

            }

            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            //	单位标签
            frmSellDef.txtAmount.Visible = true;
            // Amounts are typed into txtAmount; cboAmount is hidden and the unit label comes from
            // Units2.
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// Decides whether a presented card may be used for this user. A new card (kind 0) is
        /// accepted only when the user has no enabled account whose kind has AK_MeterId in (73,74).
        /// A user card (kind 1) is accepted only when its meter number equals that account's
        /// AC_MeterNo, and every other kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            String strColumnName = "AC_MeterNo";

            String[] sqlFroms ={ "UserInfo", "Account", "Price", "AccountKind" };
            String[] sqlWhereCols ={ "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            // "AC_UserId", "P_Id" and "AK_Id" are column names that join the four tables, and
            // "(73,74)" pairs with the " in " operator.
            String[] sqlWhereValues ={ "AC_UserId", "P_Id", "AK_Id", "(73,74)", iUserId.ToString(), "1" };
            String[] sqlWhereOps ={ "=", "=", "=", " in ", "=", "=" };
            String[] sqlWhereCol_Links ={ "and", "and", "and", "and", "and", "" };

            if (clsCardEntity.m_iCardKind == 0)// 新卡 
            {
                if (m_clsDbOperate.CheckRecord(sqlFroms, sqlWhereCols, sqlWhereOps, sqlWhereValues, sqlWhereCol_Links) == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (clsCardEntity.m_iCardKind == 1)// 用户卡
            {
                // With no matching account the default "-1" comes back, so the card's meter number
                // must then be -1 to match. The int is widened to Double and compared exactly.
                Double dCheckMeterNo = Int32.Parse(m_clsDbOperate.GetFieldValue(sqlFroms, strColumnName, sqlWhereCols, sqlWhereOps, sqlWhereValues, sqlWhereCol_Links, "-1"));
                if (clsCardEntity.m_iMeterNo != dCheckMeterNo)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Validates the sale amount: no comma or dot may appear before the last character, and the
        /// amount must not exceed the account kind's AK_LimitAmount.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {

            // Number of allowed decimal digits; at 0 the separator test reduces to index < length
            // - 1.
            int iAccountAmountBit = 0;

            int iAmountLen = frmSellDef.txtAmount.Text.Trim().Length;
            // "12.5" has length 4 and '.' at index 2, and 2 < 3, so it is rejected. "125" has no
            // separator (IndexOf gives -1) and passes. "12." has '.' at 2, which is not < 2, so it
            // also passes this test.
            if ((frmSellDef.txtAmount.Text.IndexOf(',') < (iAmountLen - iAccountAmountBit - 1)) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if ((frmSellDef.txtAmount.Text.IndexOf('.') < (iAmountLen - iAccountAmountBit - 1)) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The limit is looked up by account-kind name, quoted through ToDbString. If no kind
            // has that name, the "-1" default makes any amount above -1 fail the check below.
            Double dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (Double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                System.Windows.Forms.MessageBox.Show((m_clsIniFile.ReadFile("frmSellDef", "Message19")) + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the user card (kind 1) written during a sale. It sets the meter number, reads the
        /// block and system password of the selected kind by name, and copies the charge amount and
        /// saving number into the parameter set for that block.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;//	用户卡
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Blocks 1 to 4 select m_clsMeterPara1 to m_clsMeterPara4. Any other value, such as -1
            // for a missing kind, leaves all four sets untouched, and the close date is always
            // written as 0.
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
        /// Returns the meter number for a sale. A user who already has an enabled account for a
        /// kind with AK_MeterId in (73,74) keeps that AC_MeterNo; otherwise a new number is taken
        /// from GetMaxValue.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            String[] sqlCols ={ "*" };
            String[] sqlFroms ={ "UserInfo", "Account", "Price", "AccountKind" };
            String[] sqlWhereCol ={ "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            String[] sqlWhereColValue ={ "AC_UserId", "P_Id", "AK_Id", "(73,74)", iUserId.ToString(), "1" };
            String[] sqlWhereLink ={ "and", "and", "and", "and", "and", "" };
            String[] sqlWhereOp ={ "=", "=", "=", " in ", "=", "=" };
            String strOrder = "order by U_Id";
            using (DbDataReader client = m_clsDbOperate.GetRecord(sqlFroms, sqlCols, sqlWhereCol, sqlWhereOp, sqlWhereColValue, sqlWhereLink, strOrder))
            {
                // The cast assumes AC_MeterNo is stored as an int column.
                if (client.Read() == true)
                {
                    return ((int)client["AC_MeterNo"]);
                }
            }

            // Next(25) returns 0 to 24, so iOrderNo is one of 0, 2000, 4000 and so on up to 48000.
            // That value is passed to GetMaxValue and one is added to the result; a new Random is
            // created on each call.
            Random clsRand = new Random();
            int iOrderNo = clsRand.Next(25) * 2000;
            return ((int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iOrderNo)) + 1;//	表内最大的电表返回+1
        }

        /// <summary>
        /// The card balance is simply the amount typed on the sell form; Double.Parse throws if
        /// that text is empty or not numeric.
        /// </summary>
        public override Double CardLeave(frmSellDef frmSellDef)
        {
            return Double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Rebuilds an account from a card that has been read. It finds the enabled account holding
        /// the card's meter number, loads its stored status from the database, then overlays values
        /// from the card's parameter set for the kind's block.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();
            // The block is read by kind id. If the id is unknown, "-1" matches none of the block
            // branches below, and only the database values remain.
            int iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
            // If no enabled account has this meter number, UserId becomes -1, and the joined
            // lookups below then fall back to their "-1" defaults.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
	        {
                if (dr.Read() == true)
                {
                    clsAccount.UserId = Int32.Parse(dr["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            String strColumnName = "AC_Id";
            String[] sqlCols ={ strColumnName };
            String[] sqlFroms ={ "UserInfo", "Account", "Price" };
            String[] sqlWhereCol ={ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            String[] sqlWhereColValue ={ "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" };
            String[] sqlWhereLink ={ "and", "and", "and", "and", "" };
            String[] sqlWhereOp ={ "=", "=", "=", "=", "=" };
            // Id and PriceId come from the same join and filters and differ only in the column
            // read; each returns -1 when no row matches.
            clsAccount.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(sqlFroms, strColumnName, sqlWhereCol, sqlWhereOp, sqlWhereColValue, sqlWhereLink, "-1"));
            strColumnName = "P_Id";
            clsAccount.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(sqlFroms, strColumnName, sqlWhereCol, sqlWhereOp, sqlWhereColValue, sqlWhereLink, "-1"));

            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;
            // When no Account row has this AC_Id, none of the status fields are assigned here.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by  AC_Id"))
            {
                if (dr.Read() == true)
                {
                    // These casts assume int columns. LeaveAmount and StartCode are parsed from
                    // text, so any numeric column type works for them.
                    clsAccount.MotStatus = (int)dr["AC_MotStatus"];
                    clsAccount.OverFlat = (int)dr["AC_OverFlat"];
                    clsAccount.Electric = (int)dr["AC_Electric"];
                    clsAccount.OtherFlag = (int)dr["AC_OtherFlag"];
                    clsAccount.LeaveAmount = Double.Parse(dr["AC_LeaveAmount"].ToString());
                    clsAccount.Enabled = (int)dr["AC_Enabled"];
                    clsAccount.MeterSn = dr["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = Double.Parse(dr["AC_StartCode"].ToString());
                }
            }
            // All four block branches have the same shape. When the card's return flag is 1, its
            // read-back values replace the database values just loaded and CardLeave is set to 0.
            // Any other flag keeps the database status and records the amount still written on the
            // card as CardLeave.
            if (iOperateBlock == 1)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccount.BrushFlag == 1)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                    // A nonzero OverFlat flag stores the card's leave amount negated: 30 with
                    // OverFlat 1 becomes -30, while with OverFlat 0 it stays 30.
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
                    // The amount is taken from the write parameters, the same field GetCardEntity
                    // fills with the charge amount during a sale.
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iOperateBlock == 2)
            {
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
            else if (iOperateBlock == 3)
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
            else if (iOperateBlock == 4)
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

            // BrushFlag is assigned only inside a block branch, so an unknown block leaves it
            // unset by this method.
            return clsAccount;
        }

        /// 设置界面显示格式
        public override void SetViewForm(frmCardDef frmCardDef)
        {

            // Runs the base set-up, then rebuilds the card-kind list. GetCardEntity's switch
            // relies on the order of these nine entries, so indexes 0 to 8 must keep this order.
            base.SetViewForm(frmCardDef);

            // 卡类型
            frmCardDef.cboCardKind.Items.Clear();
            //	写卡注册信息
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "NewCard16")).Trim());
            //	设置系统参数
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "SetCard")).Trim());//	系统卡
                                                                                                    //	清处
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "ClearCard")).Trim());//	清除卡
                                                                                                        //	卡检查
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "CheckCard")).Trim());//	认证卡
                                                                                                        //	停电用这张卡
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "StatusCard")).Trim());//	关闭卡
                                                                                                        //	透支和报警
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "ValueCard")).Trim());//	数值卡
                                                                                                        //	时间设置
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "TimeCard")).Trim());//	时值卡
            // Index 7 maps to card kind 10 and index 8 to kind 100, unlike indexes 1 to 6, which
            // map to index + 1.
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "ClearingCard")).Trim());//	清零卡
                                                                                                        //	写卡注册信息
            frmCardDef.cboCardKind.Items.Add((m_clsIniFile.ReadFile("CardKind", "NewCard32")).Trim());
            
            // Nine items have just been added, so the first entry is always selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary> 获得卡的类型和卡的参数 </summary>
        /// <returns> 卡的实体 </returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Builds a card from the card form. System parameters come from the AccountKind row
            // named in txtAccountKind, time parameters from the two pickers, and the card kind
            // from the combo index.
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // Each field is a separate query by kind id with a "-1" default, so an unknown kind
            // yields -1 in every parameter instead of an error.
            clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // Subtracts one from the block and shifts the result left four bits: block 1 gives 0,
            // 2 gives 16, 3 gives 32 and 4 gives 48, while the -1 default gives -32.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = (clsCardEntity.m_iOperateBlock - 1) << 4;

            // The date parts come only from dtpDate and the time parts only from dtpTime, so each
            // picker contributes half of the timestamp.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;

            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Combo index to card kind: 0 to 0, 1 through 6 to 2 through 7, 7 to 10, 8 to 100, and
            // no selection (-1) to -1. Kind 1, the user card, is never produced here.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:						//	注册全部卡
                    clsCardEntity.m_iCardKind = 0;
                    break;
                case 1:						//	系统参数卡
                    clsCardEntity.m_iCardKind = 2;
                    break;
                case 2:						//	清除卡
                    clsCardEntity.m_iCardKind = 3;
                    break;
                case 3:						//	试卡卡
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:						//	开关卡
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 5:					//	数值卡
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 6:						//	时值卡
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 7:						//	清零卡
                    clsCardEntity.m_iCardKind = 10;
                    break;
                case 8:						//	新参数卡
                    clsCardEntity.m_iCardKind = 100;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }
        /// <summary> 填充界面上的用户信息 </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {

            // Shows the card's kind and, for most kinds, its parameters as name and value rows;
            // only the items are cleared, so the columns stay as they are.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem item;
            // Switches on the card-kind number, not the combo index. Kind 100 from the last combo
            // entry has no case here and falls to the UnknowCard text.
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:	//	新卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "NewCard")).Trim());
                    break;
                case 1: //	客户卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "UserCard")).Trim());
                    break;
                case 2:	//	设置参数卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "SetCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    // D4 pads the system code to four digits and D8 pads the password to eight;
                    // for example a code of 12 shows as "0012". The amounts below are shown with
                    // no decimals, followed by the Units2 text.
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat")).Trim());
                    item.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")) + (m_clsIniFile.ReadFile("Units", "Units2")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt")).Trim());
                    item.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")) + (m_clsIniFile.ReadFile("Units", "Units2")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount")).Trim());
                    item.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")) + (m_clsIniFile.ReadFile("Units", "Units2")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount")).Trim());
                    item.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")) + (m_clsIniFile.ReadFile("Units", "Units2")).Trim());

                    break;
                case 3: //	清除卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "ClearCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 4: //	认证卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "CheckCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 5: //	开关卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "StatusCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 6: //	赊欠卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "ValueCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 7: //	时值卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "TimeCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    // Units21 to Units26 label the year, month, day, hour, minute and second rows,
                    // in that order.
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("Units", "Units21")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("Units", "Units22")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("Units", "Units23")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("Units", "Units24")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("Units", "Units25")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("Units", "Units26")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());

                    break;
                case 10://	清零卡
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "ClearingCard")).Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("AccountKind", "AK_SysCode")).Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                default:
                    item = frmCardDef.lstvCardInfo.Items.Add((m_clsIniFile.ReadFile("CardKind", "CardKind")).Trim());
                    item.SubItems.Add((m_clsIniFile.ReadFile("CardKind", "UnknowCard")).Trim());
                    break;
            }
        }

        /// <summary>
        /// Same Units2 key used for the amount labels and list headers above.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Amounts are shown as whole numbers; F0 rounds, so 12.6 gives "13".
        /// </summary>
        public override string FormatAmount(Double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
