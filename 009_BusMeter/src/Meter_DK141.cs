/*
 * Customises the shared form and card handling for one family of prepaid IC-card meters, whose
 * account kinds are recognised by AK_MeterId in (24,25,46) and whose account amounts are kept and
 * shown as whole numbers in the Units4 unit. Each override receives a form from the view layer and
 * either lays out its controls, validates its text, or turns it into an entity for the price,
 * account-kind, sales and card forms. On the sales side, GetNewMeterNo, CheckNewCard and
 * GetCardEntity(frmSellDef, ...) prepare a card whose write data goes into one of eight
 * meter-parameter slots, chosen by the account kind's AK_Block. GetAccountEntity later reads that
 * same slot back into an AccountEntity. On the card form, GetCardEntity(frmCardDef) maps the four
 * operation entries added by SetViewForm(frmCardDef) to card kinds 0, 2, 3 and 12, and FillView
 * labels those kinds plus kind 1. All labels and messages come from the inherited ini reader
 * m_clsIniFile, and all data comes from m_clsDbOperate.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;

using Bus;
using Bus.Public;
using Bus.Entity;
using App;
using App.View;
using Brametia.DBServer;
using Brametia.Files;

namespace Bus.Meter
{
    /// <summary>
    /// IC卡预付费电能表业务逻辑类--DK141
    /// </summary>
    public sealed class Meter_DK141: Meter_Base
    {
       
        /// <summary>
        /// 设置价表定义窗体
        /// </summary>
        /// <param name="frmPriceDef">价表定义窗体</param>
        override public void SetViewForm(frmPriceDef frmPriceDef)
        {
            //第一套
            //第二套、季节表、峰谷表 隐藏
            frmPriceDef.grpPrice2.Visible = false;
            // grpDate and grpEleLevel are hidden along with the second price group, so grpPrice1
            // is the only price group left for input; CheckText and FormatEntity below deal only
            // with that group's price and the base and other amounts.
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            //设置其它量的显示单位
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            // All four unit labels use the same Units14 entry, read from the ini file once per
            // label, so changing that one key changes every unit shown on this form.
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            //收起第二套单价
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            // grpPrice1 is pinned to y=100 and both buttons to y=400. These are absolute
            // positions, not offsets, so calling this method again produces the same layout; only
            // the designer's X positions are kept.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // The price-length selector is hidden, but it is still forced to index 0 below, so any
            // code reading cboPriceLen later sees its first option.
            frmPriceDef.lblPriceLen.Visible=false;
            frmPriceDef.cboPriceLen.Visible=false;
                        
            // Setting SelectedIndex to 0 requires cboPriceLen to already hold at least one item;
            // on an empty list WinForms throws ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.SelectedIndex=0;
        }
        
        /// <summary>
        /// 数据合法性验证
        /// </summary>
        /// <param name="frmPriceDef">价表定义窗体</param>
        /// <returns>处理结果</returns>
        override public bool CheckText(frmPriceDef frmPriceDef)
        {
            //第一档单价
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                // Only the first-tier price is bounded: 999.999 passes and 1000 fails, with the
                // ini text Message5 followed by the limit. double.Parse throws a FormatException
                // on empty or non-numeric text instead of returning false, so this check relies on
                // the box already holding a number.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // No lower bound is tested, so zero and negative prices both reach this return.
            return true;
        }
        
        /// <summary>
        /// 格式化业务逻辑对象
        /// </summary>
        /// <param name="clsPrice">价表业务逻辑对象</param>
        override public void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to three decimals by formatting it with F3 and parsing it
            // back. For example, 1.23456 becomes "1.235" and then 1.235. Both steps use the
            // current culture, so the round trip stays consistent. Base1, Other1, Other2 and
            // Price1 are the only fields changed.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3").Trim());

            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3").Trim());
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3").Trim());

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3").Trim());
        }

        /// <summary>
        /// 验证文本框的输入情况
        /// </summary>
        /// <param name="frmPriceDef">价表定义窗体</param>
        /// <param name="txtTextBox">窗体中的输入框</param>
        /// <returns>处理结果</returns>
        override public bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            //限制文本框中的小数位数
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3) == true)
            {
                // Boxes are matched by comparing control names. txtBase1, txtOther1 and txtOther2
                // are each passed to CheckBit with a digit count of 3, and a true result makes the
                // method return false at once; txtPrice1 is not among them and falls through to
                // true.
                return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3) == true)
            {
                return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 3) == true)
            {
                return false;
            }

            // Every box not named above gets true, so this method puts no limit on it.
            return true;
        }
       
        /// <summary>
        /// 设置用户工具定义窗体
        /// </summary>
        /// <param name="frmAccountDef">用户工具定义窗体</param>
        override public void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first; the lines below run after it and therefore win wherever
            // they set the same control property.
            base.SetViewForm(frmAccountDef);
            // The four meter counts are added in the order 800, 1600, 3200, 6400.
            // GetCardEntity(frmCardDef) turns a stored AK_MeterNum of 0, 1, 2 and anything else
            // into these same four counts, so keep this order in step with that switch.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboMeterNum.Items.Add("800");
            frmAccountDef.cboMeterNum.Items.Add("1600");
            frmAccountDef.cboMeterNum.Items.Add("3200");
            frmAccountDef.cboMeterNum.Items.Add("6400");

            // Eight block names are listed, from keys Num1 to Num4 and Num6 to Num9, with Num5
            // absent. CheckText compares AK_Block with SelectedIndex + 1, so the fifth entry (key
            // Num6) is tested as block 5 and the last (key Num9) as block 8, the upper end of the
            // range GetCardEntity handles.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num6").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num7").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num8").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num9").Trim());  

            // Only the first row of the account kinds in this meter family is used, ordered by
            // AK_Id. When one exists, the system code of the lowest-numbered kind is shown and the
            // box is disabled, so the user cannot type a different code for this family.
            using (DbDataReader reader = m_clsDbOperate.GetRecord("AccountKind",
                                                                  "*",
                                                                  "AK_MeterId", " in ", "(24,25,46)",
                                                                  "order by AK_Id"))
            {
                if (reader.Read() == true)
                {
                    frmAccountDef.txtSysCode.Text = reader["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    // When no kind of this family exists yet, the literal 7781 is proposed and the
                    // box is left editable. CheckText later accepts any non-empty integer up to
                    // 9999 except 6902.
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            // A row with the form's AK_Id already existing means an existing kind is being edited,
            // and its block can then no longer be changed. Otherwise the kind is new and gets the
            // defaults below, with its name copied from the selected meter kind.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == true)
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;

                // Defaults for a new kind: a limit of 99999, exactly the largest value CheckText
                // accepts for txtLimitAmount, and an electricity level of 20, which is non-zero
                // and within CheckText's upper bound of 500.
                frmAccountDef.txtLimitAmount.Text = "99999";
                frmAccountDef.txtEleLevel.Text = "20";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // The system password box is disabled and masked with '-', so its content can be
            // neither edited nor read on this form.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            // The amount labels all use Units4, the same unit that GetUnits returns and that the
            // sales and card views append; only the electricity level below uses Units19.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            // txtOverFlat is masked and disabled, unlike the other amount boxes, which stay
            // enabled for input.
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;

            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units", "Units19");
            frmAccountDef.txtEleLevel.Enabled = true;

            // The maximum-amount row is hidden entirely and the meter-count row is shown, so
            // cboMeterNum, filled above, is the value the user sets on this form instead.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = true;
            frmAccountDef.lblMeterNum.Visible = true;
        }

        /// <summary>
        /// 数据合法性验证
        /// </summary>
        /// <param name="frmAccountDef">用户工具定义窗体</param>
        /// <returns>处理结果</returns>
        override public bool CheckText(frmAccountDef frmAccountDef)
        {
            //同一种类的用户控制中再增加时验证是否存在多个块中的工具
            string[] sFieldNameArr_AccountKind = { "AccountKind" };
            // Read index by index, these parallel arrays form the condition AK_MeterId in
            // (24,25,46) and AK_Block = selected index + 1 on table AccountKind. For example,
            // choosing the third block entry tests AK_Block = 3.
            string[] sFieldNameArr_AccountKindKey = { "AK_MeterId", "AK_Block" };
            string[] sValueArr_AccountKindKey = { "(24,25,46)", frmAccountDef.cboBlock.SelectedIndex + 1 + "" };
            string[] sLinkOpArr_AccountKindKey = { "and", "" };
            string[] sCompareOpArr_AccountKindKey = { " in ", "=" };

            // The duplicate-block test runs only for a new kind, meaning no row with this AK_Id
            // exists yet. This matches SetViewForm disabling cboBlock when an existing kind is
            // edited. A new kind is refused when any kind of this family already uses the same
            // block.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                if (m_clsDbOperate.CheckRecord(sFieldNameArr_AccountKind, sFieldNameArr_AccountKindKey, sCompareOpArr_AccountKindKey, sValueArr_AccountKindKey, sLinkOpArr_AccountKindKey) == true)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            //透支费用
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999d)
            {
                // These are upper bounds only: limit and stored amounts up to 99999, and weak and
                // strong prompts up to 9999; for example, 99999 passes and 100000 fails. Each
                // value goes through double.Parse, which throws on empty or non-numeric text
                // instead of showing a message. The order of the checks decides which message the
                // user sees first.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //回写上限
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99999d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //弱电报警
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;	
            }

            //强电报警
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //电能量
            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 500d)
            {
                // The electricity level must be non-zero and at most 500. It is tested in two
                // steps so each case has its own message: Message10 with the bound, and Message29
                // alone. Negative values pass both tests.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "500", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtEleLevel.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message29"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //系统编码
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // The system code is tested for emptiness before int.Parse, which would otherwise
                // throw on an empty box. Other non-integer text, such as "12.5", still makes
                // int.Parse throw. Values up to 9999 pass, including 0 and negative numbers.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            
            // 6902 is refused as a system code even though it is within range; the message ends
            // with the value itself.
            if (int.Parse(frmAccountDef.txtSysCode.Text) == 6902)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30")+"6902", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // True is returned only after the block test (for new kinds) and every range test
            // above have passed.
            return true;
        }

        /// <summary>
        /// 格式化业务逻辑对象
        /// </summary>
        /// <param name="clsAccountKind">工具业务逻辑对象</param>
        override public void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Each amount is rounded to a whole number by formatting it with F0 and parsing it
            // back. For example, 12.7 becomes "13" and then 13. These are the same five fields
            // that CheckInputKey below passes to CheckBit with a digit count of 0.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0").Trim());
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0").Trim());
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0").Trim());
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0").Trim());
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F0").Trim());
        }
       
        /// <summary>
        /// 验证文本框的输入情况
        /// </summary>
        /// <param name="frmAccountDef">用户工具定义窗体</param>
        /// <param name="txtTextBox">窗体中的输入框</param>
        /// <returns>处理结果</returns>
        override public bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            //用来验证当文本框中只允许输入整数
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                // Five boxes are checked with CheckBit and a digit count of 0: the limit, stored,
                // weak-prompt, strong-prompt and electricity-level amounts. A true result from
                // CheckBit makes the method return false immediately.
                return false;
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name && CheckBit(txtTextBox, 0) == true)
            {
                return false;
            }

            // Any box not named above, such as txtSysCode, gets true from this method.
            return true;
        }
        
        /// <summary>
        /// 设置售电帐户窗体
        /// </summary>
        /// <param name="frmSellDef">售电帐户窗体</param>
        override public void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first. Then lstvAccount.Clear removes both the items and the
            // columns, so the seven columns below are the only ones and can be added again on
            // every call without piling up.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();
            // int.Parse throws when the user ID box is empty or not an integer, so a user must
            // already be shown on the form. The account kind ID is looked up from the selected
            // kind's name through AccountKindEntityCtr.NameToId.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Widths are in pixels. The five amount columns have the Units4 unit appended to their
            // header text; the brush-flag and meter-number columns do not.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);

            // Read index by index, the arrays join UserInfo, Account and Price on U_Id =
            // AC_UserId, AC_PriceId = P_Id, P_AccKindId = the selected kind, U_Id = this user and
            // AC_Enabled = 1. The last link entry is empty because no condition follows it.
            string[] sFieldNameArr = { "*" };
            string[] sTableNameArr = { "UserInfo", "Account", "Price" };
            string[] sFieldNameArr_UserPrice = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sValueArr_UserPrice = { "AC_UserId", "P_Id", "" + iAccKindId, "" + iUserId, "1" };
            string[] sLinkOpArr_UserPrice = { "and", "and", "and", "and", "" };
            string[] sCompareOpArr_UserPrice = { "=", "=", "=", "=", "=" };
            string m_strOrderClause = "order by U_Id";

            // The using block disposes the reader after at most one row has been read from it.
            using (DbDataReader readerAccount = m_clsDbOperate.GetRecord(sTableNameArr, sFieldNameArr,
                                                                         sFieldNameArr_UserPrice, sCompareOpArr_UserPrice, sValueArr_UserPrice, sLinkOpArr_UserPrice,
                                                                         m_strOrderClause))
            {
                // Only the first matching row is shown, so at most one account line appears. With
                // no enabled account, the list keeps just its headers.
                if (readerAccount.Read() == true)
                {
                    // The item text is the brush flag's display name, while Tag keeps the raw
                    // integer. The casts require AC_BrushFlag to come back as a 32-bit integer;
                    // otherwise an InvalidCastException is thrown.
                    ListViewItem clsAccountItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)readerAccount["AC_BrushFlag"]).Trim());
                    clsAccountItem.Tag = (int)readerAccount["AC_BrushFlag"];
                    // Amounts are parsed from the reader's text and shown as whole numbers with
                    // F0. The meter number is padded to six digits with D6, so 2001 becomes
                    // "002001". A DBNull value turns into an empty string, which the Parse calls
                    // reject with a FormatException.
                    clsAccountItem.SubItems.Add(double.Parse(readerAccount["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    clsAccountItem.SubItems.Add(int.Parse(readerAccount["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    clsAccountItem.SubItems.Add(double.Parse(readerAccount["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsAccountItem.SubItems.Add(double.Parse(readerAccount["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsAccountItem.SubItems.Add(double.Parse(readerAccount["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    clsAccountItem.SubItems.Add(double.Parse(readerAccount["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                }
            }

            // The balance fields are shown, the free-text amount box is used and the amount combo
            // is hidden, so CheckText and CardLeave read the amount from txtAmount.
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
        /// 新表前的检测
        /// </summary>
        /// <param name="frmSellDef">售电帐户窗体</param>
        /// <param name="clsCardEntity">卡对象</param>
        /// <returns>验证结果</returns>
        override public bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // The arrays add AccountKind to the join used in SetFormView and restrict it to
            // AK_MeterId in (24,25,46), for the user in txtUserId and enabled accounts only. The
            // compare-operator array ends with a trailing comma, which C# array initializers
            // allow.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string sFieldLabel = "AC_MeterNo";
            string[] sFieldNameArr = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] sFieldNameArr_UserPrice = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] sValueArr_UserPrice = { "AC_UserId", "P_Id", "AK_Id", "(24,25,46)", "" + iUserId, "1" };
            string[] sLinkOpArr_UserPrice = { "and", "and", "and", "and", "and", "" };
            string[] sCompareOpArr_UserPrice = { "=", "=", "=", " in ", "=", "=", };

            // Card kind 0, the kind GetCardEntity(frmCardDef) produces for the first operation
            // entry, passes only while the user has no enabled account of this family; an existing
            // account makes it fail.
            if (clsCardEntity.m_iCardKind == 0)
            {
                if (m_clsDbOperate.CheckRecord(sFieldNameArr, sFieldNameArr_UserPrice, sCompareOpArr_UserPrice, sValueArr_UserPrice, sLinkOpArr_UserPrice) == true)
                {
                    return false;
                }

                return true;
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // For card kind 1, the meter number on the card must equal the AC_MeterNo stored
                // for the user's enabled account. int.Parse is applied to the returned text, so a
                // non-numeric result throws rather than returning false.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(sFieldNameArr, sFieldLabel,
                                                                               sFieldNameArr_UserPrice, sCompareOpArr_UserPrice, sValueArr_UserPrice, sLinkOpArr_UserPrice,
                                                                               "-1")))
                {
                    return false;
                }

                return true;
            }

            // Every other card kind, including 2, 3, 12 and -1, fails this check.
            return false;
        }

        /// <summary>
        /// 数据合法性验证
        /// </summary>
        /// <param name="frmSellDef">售电帐户窗体</param>
        /// <returns>处理结果</returns>
        override public bool CheckText(frmSellDef frmSellDef)
        {
            // Because iDotCount stays 0, the test rejects a comma or period found at an index
            // below the trimmed length minus one. For example, "12.5" has its period at index 2
            // with length 4; since 2 < 3, it is rejected. "12." has its period at index 2 with
            // length 3; since 2 is not below 2, it passes. "125" has no separator and passes.
            int iDotCount = 0;
            int iTextCount = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iTextCount - iDotCount - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmSellDef.txtAmount.Text.IndexOf('.') < iTextCount - iDotCount - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The ceiling is the AK_LimitAmount of the account kind selected by name, quoted with
            // ToDbString. The amount may equal the ceiling but not exceed it: with a limit of
            // 99999, an amount of 99999 passes and 100000 is refused, with the limit shown. Both
            // values go through double.Parse, which throws on non-numeric text.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 售电处理;根据帐户表提取给卡对象赋值
        /// </summary>
        /// <param name="frmSellDef">售电帐户窗体</param>
        /// <param name="clsDetailEntity">日报业务逻辑对象</param>
        /// <param name="iMeterNo">表号</param>
        /// <returns>卡业务逻辑对象</returns>
        override public CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // The card is built as kind 1 for the meter number passed in. The block, system code,
            // limit and both prompt levels are each fetched by a separate AccountKind query on the
            // selected kind's name. Unlike GetCardEntity(frmCardDef), this method does not read
            // AK_StoredAmount, AK_EleLevel or AK_MeterNum.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            // Each field is parsed from the text GetFieldValue returns, so a non-numeric value
            // throws here instead of producing a default.
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            //写卡
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                // The sale's new flag, charge amount and saving number go into exactly one of the
                // eight meter-parameter slots, the one whose number equals AK_Block; for example,
                // block 3 fills m_clsMeterPara3 only. GetAccountEntity picks its slot by the same
                // block number, so the two chains of branches must stay in step.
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

            // With a block outside 1 to 8, no slot receives the sale data, but the card is still
            // returned with its meter number, kind, block and system parameters set.
            return clsCardEntity;
        }

        /// <summary>
        /// 获取表号：用户已有帐户时返回该帐户的表号，否则在随机起点之上取最大的表号加1
        /// </summary>
        /// <param name="frmSellDef">售电帐户窗体</param>
        /// <returns>新的表号</returns>
        override public int GetNewMeterNo(frmSellDef frmSellDef)
        {
            //当前用户编号
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            //表计号
            int iMeterNo=2001;

            //查询当前用户下的表计号
            string[] sFieldNameArr = { "*" };
            // This is the same join as in CheckNewCard: the user's enabled accounts whose kind
            // belongs to meter IDs 24, 25 or 46.
            string[] sTableNameArr = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] sFieldNameArr_UserPrice = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] sValueArr_UserPrice = { "AC_UserId", "P_Id", "AK_Id", "(24,25,46)", "" + iUserId, "1" };
            string[] sLinkOpArr_UserPrice = { "and", "and", "and", "and", "and", "" };
            string[] sCompareOpArr_UserPrice = { "=", "=", "=", " in ", "=", "=", };
            string m_strOrderClause = "order by U_Id";

            using (DbDataReader reader = m_clsDbOperate.GetRecord(sTableNameArr, sFieldNameArr, sFieldNameArr_UserPrice, sCompareOpArr_UserPrice, sValueArr_UserPrice, sLinkOpArr_UserPrice, m_strOrderClause))
            {
                // A user who already has such an account gets that account's meter number back, so
                // repeated sales reuse one number. The cast requires AC_MeterNo to be a 32-bit
                // integer.
                if (reader.Read() == true)
                {
                    iMeterNo = (int)reader["AC_MeterNo"];
                    return iMeterNo;
                }
                else//原来的售电表清空了
                {
                    // Otherwise a start value p is drawn. Random.Next(25) yields 0 to 24, so p is
                    // one of 0, 2000, 4000 … 48000; for example, a draw of 7 gives 14000. p is
                    // passed to GetMaxValue together with the Account table and the AC_MeterNo
                    // column, and one is added to the result after casting it to int.
                    Random r =new Random();
                    int p=r.Next(25) * 2000;
                    //原来的售电表清空了，查询当前可用的表之上最大的表号再加上1
                    iMeterNo = (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", p) + 1; 
                    return iMeterNo;
                }
            }
        }

        /// <summary>
        /// 获取当前购电量
        /// </summary>
        /// <param name="frmSellDef">售电帐户窗体</param>
        /// <returns>当前购电量</returns>
        override public double CardLeave(frmSellDef frmSellDef)
        {
            // The amount comes straight from txtAmount, the box SetFormView leaves visible.
            // double.Parse throws on empty or non-numeric text, so this relies on the text already
            // being numeric.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        
        /// <summary>
        /// 获取实体对象，卡中的读取回来的值赋给实体对象
        /// </summary>
        /// <param name="clsCardEntity">卡业务逻辑对象</param>
        /// <param name="iAccKindId">账户工具ID</param>
        /// <returns>账户业务逻辑对象</returns>
        override public AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // The account is built from three sources, in order: the user who owns the card's
            // meter number, the stored Account row, and finally the card's own slot for the kind's
            // block, whose read values replace the stored amounts when that slot's return flag is
            // 1.
            AccountEntity clsAccountEntity = new AccountEntity();

            //这是账户要存储的块类型
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",iAccKindId.ToString(), "-1"));

            //从数据库中得到表关联的用户

            using (DbDataReader readerAccount = m_clsDbOperate.GetRecord("Account", "AC_UserId",
                                                                         "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                                                                         "and AC_Enabled = 1"))
            {
                // The user is found by the card's meter number among enabled accounts. With no
                // match, UserId becomes -1, and that value is used as-is in the join below.
                if (readerAccount.Read() == true)
                {
                    clsAccountEntity.UserId = int.Parse(readerAccount["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }            

            //根据用户ID、工具ID检索帐户ID
            string[] sFieldNameArr = { "UserInfo", "Account", "Price" };
            // Read index by index, the arrays join UserInfo, Account and Price for this user, the
            // given account kind and AC_Enabled = 1. AC_Id and P_Id are then fetched by two
            // separate queries with the same condition, and each is parsed with int.Parse.
            string[] sFieldNameArr_UserPrice = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sValueArr_UserPrice = { "AC_UserId", "P_Id", "" + iAccKindId, "" + clsAccountEntity.UserId, "1" };
            string[] sLinkOpArr_UserPrice = { "and", "and", "and", "and", "" };
            string[] sCompareOpArr_UserPrice = { "=", "=", "=", "=", "=" };

            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(sFieldNameArr, "AC_Id", sFieldNameArr_UserPrice, sCompareOpArr_UserPrice, sValueArr_UserPrice, sLinkOpArr_UserPrice, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(sFieldNameArr, "P_Id", sFieldNameArr_UserPrice, sCompareOpArr_UserPrice, sValueArr_UserPrice, sLinkOpArr_UserPrice, "-1"));

            // The meter number is copied from the card, not from the database.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
             
            //扣费
            using (DbDataReader readerAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                // The stored Account row supplies the amounts, enabled flag, meter serial and
                // start code. When no row has this ID, none of these are assigned here.
                if (readerAccount.Read() == true)
                {
                    clsAccountEntity.LeaveAmount = double.Parse(readerAccount["AC_LeaveAmount"].ToString());
                    clsAccountEntity.ChargeAmount = double.Parse(readerAccount["AC_ChargeAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(readerAccount["AC_TotalAmount"].ToString());
                    clsAccountEntity.OverflatAmount = double.Parse(readerAccount["AC_OverflatAmount"].ToString());
                    // AC_Enabled is cast directly to int, so the column must come back as a 32-bit
                    // integer; the other numbers are parsed from their text.
                    clsAccountEntity.Enabled = (int)readerAccount["AC_Enabled"];
                    clsAccountEntity.MeterSn = readerAccount["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(readerAccount["AC_StartCode"].ToString());
                }
            }

            // Block numbers 1 to 8 select m_clsMeterPara1 to 8, the same mapping used when writing
            // the card. When the slot's return flag is 1, the four amounts read from the card
            // replace the stored ones and CardLeave becomes 0. Otherwise the stored amounts stay
            // and CardLeave takes the slot's written amount; for example, flag 0 with a written
            // amount of 300 gives CardLeave 300. A block outside 1 to 8 leaves BrushFlag and
            // CardLeave unassigned here.
            if (iBlock == 1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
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
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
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
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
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
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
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
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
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
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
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
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
                }
            }

            // The entity is returned whether or not a user and an account row were found.
            return clsAccountEntity;
        }

        /// <summary>
        /// 设置读写卡窗体
        /// </summary>
        /// <param name="frmCardDef">读写卡窗体</param>
        override public void SetViewForm(frmCardDef frmCardDef)
        {
            // The base setup runs first. Then the date and time group is hidden and the three
            // buttons are moved 50 pixels up from where they currently are. The move is relative,
            // so each further call shifts them another 50 pixels.
            base.SetViewForm(frmCardDef);

            //日期和时间不需要
            frmCardDef.grpDateTime.Visible = false;

            //按钮上移
            frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);

            //操作类型
            frmCardDef.cboCardKind.Items.Clear();
            // The entries are added in this order because GetCardEntity(frmCardDef) maps
            // SelectedIndex 0, 1, 2 and 3 to card kinds 0, 2, 3 and 12. FillView labels those
            // kinds with the same NewCard, SetCard, ClearCard and QueryCard keys.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // The count check guards the SelectedIndex = 0 assignment, which would throw on an
            // empty list; with four items just added, it selects the first entry, NewCard.
            if (frmCardDef.cboCardKind.Items.Count > 0)
                frmCardDef.cboCardKind.SelectedIndex = 0;
        }

        /// <summary>
        /// 根据读写卡窗体的设置情况来设置卡对象的属性
        /// </summary>
        /// <param name="frmCardDef">读写卡窗体</param>
        /// <returns>卡业务逻辑对象</returns>
        override public CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            //写卡前从帐户定义表赋值
            CardEntity clsCardEntity = new CardEntity();
            // The account kind is looked up by the name shown in txtAccountKind. Each AccountKind
            // field is then fetched by that ID in its own query and parsed, so a non-numeric
            // stored value throws here.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            int iMeterNum = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // AK_MeterNum values 0, 1 and 2 become 800, 1600 and 3200 meters; every other value,
            // such as 3 or -1, becomes 6400. These are the four counts that
            // SetViewForm(frmAccountDef) lists in cboMeterNum.
            switch (iMeterNum)
            {
                case 0: clsCardEntity.m_clsSystemPara.m_iMeterNum = 800; break;
                case 1: clsCardEntity.m_clsSystemPara.m_iMeterNum = 1600; break;
                case 2: clsCardEntity.m_clsSystemPara.m_iMeterNum = 3200; break;
                default: clsCardEntity.m_clsSystemPara.m_iMeterNum = 6400; break;
            }
            // The meter kind is fixed at 1 in this class; UpdateCardEntity sets the same value
            // after a card is read.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            // Combo index to card kind: 0 maps to 0, 1 to 2, 2 to 3 and 3 to 12. No selection
            // (index -1) maps to -1, which FillView shows as an unknown card and CheckNewCard
            // rejects.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0: clsCardEntity.m_iCardKind = 0;
                    break;
                case 1: clsCardEntity.m_iCardKind = 2;
                    break;
                case 2: clsCardEntity.m_iCardKind = 3;
                    break;
                case 3: clsCardEntity.m_iCardKind = 12;
                    break;
                default: clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 填充读写卡窗体
        /// </summary>
        /// <param name="frmCardDef">读写卡窗体</param>
        /// <param name="clsCardEntity">卡业务逻辑对象</param>
        override public void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared first, so each call shows only the given card. Every case starts
            // with a card-kind row whose text key matches the kind.
            frmCardDef.lstvCardInfo.Items.Clear();

            ListViewItem item;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0: //新表前
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1: //用户
                    // A user card shows only this kind row; no amounts are listed for kind 1.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2: //参数
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    // A parameter card shows its system code padded to four digits with D4 (781
                    // becomes "0781"), four amounts as whole numbers with the Units4 unit
                    // appended, the meter count and the block number.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim());
                    // m_iMeterNum is an integer, so F0 prints it without decimals, for example
                    // 1600.
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterNum.ToString("F0"));

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                    item.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
                    break;
                case 3: //参数清除
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                    // A clearing card shows only its kind and its four-digit system code.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 12: //状态查询

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    // A query card always shows its system code and the name of its query flag.
                    // The eight detail rows below appear only when that flag is non-zero. They
                    // take the meter number (six digits), limit and prompts from the system
                    // parameters, and the saving number and three amounts from m_clsOtherPara's
                    // read data.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    item.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0) //可用
                    {
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    }
                    break;
                // Any other kind, including the -1 produced when no operation is selected, is
                // listed as an unknown card with no further rows.
                default: item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// 读取参数后个性化处理数据
        /// </summary>
        /// <param name="frmCardDef">读写卡窗体</param>
        /// <param name="clsCardEntity">卡业务逻辑对象</param>
        override public void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            // Whatever meter kind was read from the card is reset to 1, the value
            // GetCardEntity(frmCardDef) also writes, so entities from both paths carry the same
            // meter kind.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
        }

        /// <summary>
        /// 单位
        /// </summary>
        /// <returns>单位名称</returns>
        public override string GetUnits()
        {
            // Units4 is the unit appended to every account amount this class shows in its sales,
            // account-kind and card views.
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }

        /// <summary>
        /// 格式化金额
        /// </summary>
        /// <param name="dValue">金额</param>
        /// <returns>格式化后的金额</returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are printed without decimals and the fraction is rounded; for example, 12.6
            // gives "13" and 12.4 gives "12". This matches the F0 formatting used for amounts
            // elsewhere in this class.
            return dValue.ToString("F0");
        }
    }
}
