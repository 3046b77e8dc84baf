/*
 * Adapts the shared price, account-kind, selling and card forms to one meter family by overriding
 * Meter_Base hooks. These hooks lay out controls, validate typed values, round entity fields, and
 * build or read CardEntity objects. On the price and account-kind forms, CheckInputKey limits
 * decimal places per box, CheckText enforces upper bounds and FormatEntity rounds to the same
 * places, so all three agree on precision. Data flows from AccountKind, Account, Price and
 * UserInfo rows, read through m_clsDbOperate, into card and account entities, and labels and
 * messages come from m_clsIniFile. Most account lookups restrict AK_MeterId to the same five
 * listed ids.
 */
using System;
using Bus.Public;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using System.Windows.Forms;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed, so these overrides are the final behaviour for this meter; no fields are declared
    /// here, and every lookup goes through the inherited m_clsIniFile and m_clsDbOperate.
    /// </summary>
    public sealed class Meter_DCXXX : Meter_Base
    {
        /// <summary>
        /// Lays out the price form for a single flat price by hiding the second price group, the
        /// announcement date and the tier panel.
        /// </summary>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            //第二档、公告时间不可用
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;

            //设置阶梯价格面板不可用
            frmPriceDef.grpEleLevel.Visible = false;

            //设置文本
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            //调整面板位置
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);

            //调整按纽位置
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            //初始化 
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Only txtPrice1 has an upper bound here: 999.999, the largest value with the three
        /// decimals used by CheckInputKey and FormatEntity. For example, 1000 shows Message5
        /// followed by "999.999" and returns false. double.Parse uses the current culture and
        /// throws on empty or non-numeric text.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds each price field to three places by formatting with "F3" and parsing back, e.g.
        /// 1.23456 becomes "1.235" and then 1.235. Both steps use the current culture, so the
        /// separator survives the round trip.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
        }

        /// <summary>
        /// Matches the box being edited by comparing control Name strings. It returns false as soon
        /// as CheckBit reports true for the base or either other-charge box, each with three
        /// places. Any other box, txtPrice1 included, returns true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the account-kind form after the base layout: it fills the meter-count and block
        /// choices, takes the system password from an existing row if there is one, and sets
        /// defaults only when the id in txtId has no AccountKind row yet.
        /// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            //调用基类方法
            base.SetViewForm(frmAccountDef);

            //加载账户类表信息
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboMeterNum.Items.Add("800");
            frmAccountDef.cboMeterNum.Items.Add("1600");
            frmAccountDef.cboMeterNum.Items.Add("3200");
            frmAccountDef.cboMeterNum.Items.Add("6400");
            //加载所属区域信息 
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            
            // Looks for any AccountKind row whose AK_MeterId is one of the five listed ids, in
            // AK_Id order. Only the first row is read, so every such kind is shown the same system
            // password.
            using (System.Data.Common.DbDataReader clsRecord =
                m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(31,32,33,34,35)", "order by AK_Id"))
            {
                if (clsRecord.Read() == true)
                {
                    // An existing password is shown as an eight-digit, zero-padded number (e.g.
                    // 1234 becomes "00001234"), masked and locked, which also meets CheckText's
                    // eight-character rule.
                    frmAccountDef.txtSysPsw.Text = ((int)clsRecord["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // With no such row yet, a fixed eight-digit default is shown in clear text,
                    // since PasswordChar 0 turns masking off, and it is left editable.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = Convert.ToChar(0);
                    frmAccountDef.txtSysPsw.Enabled = true;

                }
            }
            // A false result means txtId names no existing account kind, so a new kind is being
            // created.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()) == false)
            {
                // A new kind starts in the second block (index 1, checked as block 2 by CheckText)
                // with a limit of 999999 and a name copied from the chosen meter kind. The meter
                // count can be chosen only while the kind is new.
                frmAccountDef.cboBlock.SelectedIndex = 1;
                frmAccountDef.txtLimitAmount.Text = "999999";
                frmAccountDef.cboMeterNum.Enabled =true;
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.cboMeterNum.Enabled = false;
            }
            // The block box is locked in both cases, so a new kind is always checked against block
            // 2.
            frmAccountDef.cboBlock.Enabled = false;
            // Money labels use Units4 and the level label uses Units5, the same units FillView
            // shows for these values.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            // Over-flat and system code are locked and masked with '-' characters.
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units", "Units5");
            frmAccountDef.txtEleLevel.Enabled = true;
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';

            //二期工程改造成的
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            //关于表数的改变
            frmAccountDef.cboMeterNum.Visible = true;
            frmAccountDef.lblMeterNum.Visible = true;
        }

        

        /// <summary>
        /// This meter reports a fixed sub-meter number of 1.
        /// </summary>
        public override int GetSubMeterNo()
        {
            return 1;
        }

        /// <summary>
        /// Validates the account-kind form in order and stops at the first failure with its own
        /// message: first a duplicate block for a new kind, then five upper bounds, then the
        /// password length.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // Only for a new kind: another AccountKind row with one of the five meter ids in the
            // same block makes the entry a duplicate. For example, block index 1 searches AK_Block
            // = 2. Editing an existing kind skips this check.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()) == false)
            {
                if (m_clsDbOperate.CheckRecord(
                    new string[] { "AccountKind" },
                    new string[] { "AK_MeterId", "AK_Block" },
                    new string[] { " in ", "=" },
                    new string[] { "(31,32,33,34,35)", "" + (frmAccountDef.cboBlock.SelectedIndex + 1) },
                    new string[] { "and", "" }) == true)
                {
                    MessageBox.Show(m_clsIniFile .ReadFile("frmAccountDef","Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            // The four money fields are capped at 999999.99 and the level at 999.9, matching the
            // two and one decimal places allowed by CheckInputKey and kept by FormatEntity.
            // double.Parse throws on empty or non-numeric text.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999.99)
            {
                MessageBox.Show(m_clsIniFile .ReadFile("frmAccountDef","Message5") + "999999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999.99)
            {
                MessageBox.Show(m_clsIniFile .ReadFile("frmAccountDef","Message6") + "999999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999999.99)
            {
                MessageBox.Show(m_clsIniFile .ReadFile("frmAccountDef","Message7") + "999999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 999999.99)
            {
                MessageBox.Show(m_clsIniFile .ReadFile("frmAccountDef","Message9") + "999999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //账户信息
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //账户密码要求8位
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the four money fields to two places and the level to one through a
        /// format-and-parse round trip. For example, 12.3456 becomes "12.35" and then 12.35, and a
        /// level of 5.67 becomes 5.7.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F2"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F2"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F2"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F2"));
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F1"));
        }

        /// <summary>
        /// Follows the same pattern as the price form, with two places for the money boxes and one
        /// for txtEleLevel. It returns false when CheckBit reports true for the matched box, and
        /// true for any other box.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Prepares the selling form: it rebuilds the account list columns, shows at most one row
        /// for the current user's enabled account under the chosen kind, then shows the balance and
        /// amount fields.
        /// </summary>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            //父类方法
            base.SetFormView(frmSellDef);

            //账户信息列表
            frmSellDef.lstvAccount.Clear();

            //目标账户
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            // Money column headers append the Units4 text, the same unit that GetUnits returns.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);            
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);


            // Joins user, account and price rows under five conditions: the user owns the account,
            // the account uses the price, the price belongs to the chosen kind, the user id
            // matches, and the account is enabled. The field, operator, value and connector arrays
            // line up by position.
            using (System.Data.Common.DbDataReader clsRecord =
                m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                    new string[] { "*" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "" + iAccKindId, "" + iUserId, "1" },
                    new string[] { "and", "and", "and", "and", "" },
                    "order by U_Id"))
            {
                // Only the first row is shown; if there is no row, the list keeps its headers
                // only.
                if (clsRecord.Read() == true)
                {
                    System.Windows.Forms.ListViewItem lstvInfo = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsRecord["AC_BrushFlag"]).Trim());
                    // The raw brush flag is kept in Tag while the cell shows its name.
                    lstvInfo.Tag = (int)clsRecord["AC_BrushFlag"];
                    // Amounts are shown with two decimals, and the meter number is zero-padded to
                    // eight digits, e.g. 4521 as "00004521".
                    lstvInfo.SubItems.Add(double.Parse(clsRecord["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    lstvInfo.SubItems.Add(int.Parse(clsRecord["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    lstvInfo.SubItems.Add(double.Parse(clsRecord["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
                    lstvInfo.SubItems.Add(double.Parse(clsRecord["AC_ChargeAmount"].ToString().Trim()).ToString("F2").Trim());                    
                    lstvInfo.SubItems.Add(double.Parse(clsRecord["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    lstvInfo.SubItems.Add(AccountEntityCtr.UserFlagToName((int)clsRecord["AC_UserFlag"]).Trim());
                    lstvInfo.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsRecord["AC_MotStatus"]).Trim());
                }
            }

            //显示余额字段
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;

            //显示预计金额
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;

            //隐藏其它控件
            frmSellDef.cboAmount.Visible = false;

            //单位
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");                        
        }

        /// <summary>
        /// Decides whether an inserted card fits the current user. Card kind 0 is accepted only
        /// when the user has no enabled account with one of the five meter ids yet. Kind 1 is
        /// accepted only when its meter number equals that account's AC_MeterNo. Any other kind is
        /// rejected.
        /// </summary>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string strTargetField = "AC_MeterNo";
            if (clsCardEntity.m_iCardKind == 0)
            {
                // Adding AccountKind to the join chain requires the price's kind to carry one of
                // the listed meter ids.
                if (m_clsDbOperate.CheckRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" }) == true)
                {
                    return false;
                }
                return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // The string returned by GetFieldValue, called with "-1" as its last argument, is
                // parsed with int.Parse and compared with the card's meter number; for example,
                // card 1001 against a stored 1002 gives false.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    strTargetField,
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                   new string[] { "=", "=", "=", " in ", "=", "=" },
                   new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" },
                   new string[] { "and", "and", "and", "and", "and", "" }, "-1")))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the sale amount in two steps: it must have at most two decimals, and it must not
        /// exceed the account kind's AK_LimitAmount.
        /// </summary>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            int iDot = 2;
            int iLen = frmSellDef.txtAmount.Text.Trim().Length;
            // A separator is too early when its index is below length minus three. For "12.345"
            // (length 6) the dot is at index 2 and 2 < 3, so it is rejected. For "12.34" the dot
            // is also at 2 but 2 < 2 is false, so it passes. A missing separator gives -1 and
            // fails the second test. Comma and dot are each tested the same way.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLen - iDot - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDot + m_clsIniFile.ReadFile("Units", "Units6"),
                    "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLen - iDot - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDot + m_clsIniFile.ReadFile("Units", "Units6"),
                    "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            // The limit is looked up by the kind's name, quoted with ToDbString, and the message
            // appends the limit value itself.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount,
                    "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the user card written during a sale: kind 1 with the given meter number, system
        /// parameters copied from the AccountKind row named in cboAccountKind, and the amount, new
        /// flag and saving number taken from the sale detail.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            //目标卡
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            // Meter kind 2 is the same value that UpdateCardEntity and the card form's
            // GetCardEntity set.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;

            //账户类表信息
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Unlike the fields above, this value is parsed without Trim.
            int iMeterNum = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            // Converts the stored index into a meter count, e.g. 1 gives 1600; 3 and any other
            // value, -1 included, give 6400.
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

            //卡内数据参数
            clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            return clsCardEntity;
        }

        /// <summary>
        /// Returns the meter number of the user's enabled account whose kind has one of the five
        /// meter ids; with no such account, a new number is made from a database maximum.
        /// </summary>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            using (System.Data.Common.DbDataReader clsRecord =
                m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                    new string[] { "*" },
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", " in ", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" },
                    new string[] { "and", "and", "and", "and", "and", "" },
                    "order by U_Id"))
            {
                if (clsRecord.Read() == true)
                {
                    // The using block disposes the reader even when returning from inside it.
                    return (int)clsRecord["AC_MeterNo"];
                }
            }

            //未获得，新生成一个
            Random clsRandom = new Random();
            int iRandom = clsRandom.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iRandom) + 1;
            
        }

        /// <summary>
        /// The amount to leave on the card is the typed sale amount as is, with no rounding;
        /// CheckText has already limited it to two decimals.
        /// </summary>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Rebuilds an account entity from a card that was read. The owner is found by meter
        /// number, the account and price ids by owner and kind, and the stored amounts from the
        /// Account row; card values then override them when the return flag is 1.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccEntity = new AccountEntity();

            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

            //找出该表是否有户名
            using (System.Data.Common.DbDataReader clsRecord = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                "and AC_Enabled = 1"))
            {
                if (clsRecord.Read() == true)
                {
                    clsAccEntity.UserId = int.Parse(clsRecord["AC_UserId"].ToString());
                }
                else
                {
                    //没有户名，是新表
                    clsAccEntity.UserId = -1;
                }
            }

            //账户信息
            clsAccEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), "" + clsAccEntity.UserId, "1" },
                new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), "" + clsAccEntity.UserId, "1" },
                new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccEntity.MeterNo = clsCardEntity.m_iMeterNo;

            //卡内信息
            using (System.Data.Common.DbDataReader clsRecord = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsRecord.Read())
                {
                    clsAccEntity.LeaveAmount = double.Parse(clsRecord["AC_LeaveAmount"].ToString());
                    clsAccEntity.ChargeAmount = double.Parse(clsRecord["AC_ChargeAmount"].ToString());
                    clsAccEntity.TotalAmount = double.Parse(clsRecord["AC_TotalAmount"].ToString());
                    clsAccEntity.UserFlag = (int)clsRecord["AC_UserFlag"];
                    clsAccEntity.MotStatus = (int)clsRecord["AC_MotStatus"];
                    clsAccEntity.Enabled = (int)clsRecord["AC_Enabled"];
                    clsAccEntity.MeterSn = clsRecord["AC_MeterSn"].ToString().Trim();
                    clsAccEntity.StartCode = double.Parse(clsRecord["AC_StartCode"].ToString());
                }
            }

                
            // With return flag 1, amounts and statuses read from the card replace the stored ones
            // and CardLeave is set to 0. Otherwise the stored values stay and CardLeave is the
            // amount written at sale time.
            clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
            if (clsAccEntity.BrushFlag == 1)
            {
                //卡内金额
                clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                clsAccEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                clsAccEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                clsAccEntity.UserFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag;
                clsAccEntity.CardLeave = 0;
            }
            else
            {
                clsAccEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
            }
            return clsAccEntity;
        }

        /// <summary>
        /// Lays out the card form by hiding the date group, moving the three buttons up 50 pixels,
        /// and listing four card kinds whose positions GetCardEntity maps to kind codes.
        /// </summary>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            //父类方法
            base.SetViewForm(frmCardDef);

            //不使用卡日期时间
            frmCardDef.grpDateTime.Visible = false;

            //向上移动
            frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // The four adds above leave Count at 4, so the first kind is always selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 更新卡实体属性值
        /// </summary>		
        public override void UpdateCardEntity(App.View.frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            // Updates only the operating block, taken from the kind named in txtAccountKind, and
            // meter kind 2; all other card fields stay as they were.
            int iId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;
        }

        /// <summary>
        /// Builds a card from the AccountKind row named in txtAccountKind, including the stored
        /// amount that the sale card does not set, and maps the chosen list position to a card kind
        /// code.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;

            // Positions 0 to 3 (new, set, clear and query, as loaded by SetViewForm) become codes
            // 0, 2, 3 and 12, and no selection gives -1. FillView reads the same codes.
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
                    clsCardEntity.m_iCardKind = 12;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Lists the card's contents by kind code. New, user and clear cards show only their kind,
        /// a set card adds its system parameters, and a query card adds status details when its
        /// query flag is non-zero. Any other code shows the UnknowCard text.
        /// </summary>
        public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            System.Windows.Forms.ListViewItem lstvCardInfo;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;

                case 1://若是用户卡
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;

                case 2://若是系统卡
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    // Money values use two decimals plus Units4 and the level uses one decimal
                    // plus Units5, matching the account-kind form.
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F2")
                        + m_clsIniFile.ReadFile("Units", "Units4").Trim());


                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F2") +
                        m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                    lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1") +
                        m_clsIniFile.ReadFile("Units", "Units5").Trim());

                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F2") +
                        m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F2") +
                        m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    break;

                case 3://若是清零卡
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;

                case 12:
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    lstvCardInfo.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    // A query flag of 0 shows only the flag name, while any other value adds the
                    // meter number and the readings.
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F2")
                            + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2")
                            + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        // A non-zero over-flat flag shows the leave amount negated, e.g. 12.5 is
                        // shown as "-12.50".
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2")
                                + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        else
                        {
                            lstvCardInfo.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2")
                                + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }

                        // The level comes from the system parameters, not from the query readings.
                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1")
                            + m_clsIniFile.ReadFile("Units", "Units5").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));


                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));


                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.MotStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));


                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.StallStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iStallStatus));
                    }
                    break;
                default:
                    lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }

        }

        /// <summary>
        /// Returns the money unit text, the same Units4 text used for the sell form's columns and
        /// amount label.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }

        /// <summary>
        /// Formats money with two decimals, matching the money fields elsewhere here; e.g. 7 gives
        /// "7.00".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }
    }
}
