/*
 * Adapts four shared screens to one meter model by overriding Meter_Base hooks that lay out,
 * check, round and fill data: the price definition, account kind, card selling and card reading
 * forms. Each screen follows the same path. SetViewForm or SetFormView arranges controls and
 * labels, CheckInputKey screens one text box at a time, CheckText runs ordered range checks that
 * stop at the first failure with a message box, and FormatEntity rounds entity values. The card
 * paths build a CardEntity from AccountKind and Price rows plus form input, and GetAccountEntity
 * maps a card back onto an Account row. All screen text is read through m_clsIniFile and all data
 * through m_clsDbOperate, both inherited from the base class. The stored AK_MeterNum value works
 * as a list index (0, 1 or 2 for "0.1", "1", "10"), which the card paths turn into 1, 2 or 4 and
 * FillView turns back into the same text.
 */
using System;
using Bus.Public;
using Bus.Entity;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// XG410表具数据的处理类。
    /// </summary>
    public sealed class Meter_XG410:Meter_Base
    {
        #region 价格设置窗体
        /// <summary>
        /// 设置价格配置窗体。
        /// </summary>
        /// <param name="frmPriceDef"></param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //初始化窗体。
            frmPriceDef.grpEleLevel.Visible = false;
            // Hiding grpEleLevel and grpDate and showing the second price group leaves this model
            // with three price rows (Price1 to Price3) and two ton thresholds (Ton1, Ton2), which
            // are the fields CheckText and FormatEntity work on.
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpPrice2.Visible = true;
            // The third base, price and ton controls are switched on one by one, because they sit
            // inside groups whose other controls keep their designer visibility.
            frmPriceDef.txtBase3.Visible = true;
            frmPriceDef.lblBase3.Visible = true;
            frmPriceDef.lblBaseUnits3.Visible = true;
            frmPriceDef.txtPrice3.Visible = true;
            frmPriceDef.lblPrice3.Visible = true;
            frmPriceDef.lblPriceUnits3.Visible = true;
            frmPriceDef.txtTon2.Visible = true;
            frmPriceDef.lblTon2.Visible = true;
            frmPriceDef.lblTonUnits2.Visible = true;


            //初始化控件。
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Every unit label is filled from the "Units" section of the INI file and trimmed. Key
            // Units12 goes to the price, base and other labels, while key Units2 goes to the ton
            // labels.
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Units2 is the same key that GetUnits returns, so the ton labels show the same unit
            // that the rest of this class uses for quantities.
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();


            // Absolute layout: grpPrice1 moves to y=50, grpPrice2 to y=300 and becomes 150 pixels
            // shorter, and both buttons go to y=460, while each X comes from the designer. These
            // numbers assume the designer sizes, so moving controls in the designer means changing
            // them here too.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            // The OK and Cancel buttons share the same Y value so they stay in one row under the
            // shortened grpPrice2.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

            //储气管道压力校正系数无。
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The hidden combo is still given index 2 so that any code reading it later gets a set
            // value. The combo must hold at least three items or this assignment throws
            // ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        /// <summary>
        /// 检测价格配置窗体的字符串是否在范围之内。
        /// </summary>
        /// <param name="frmPriceDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // The checks run in a fixed order and stop at the first failure. Each one shows the
            // INI message, with the limit text added after it where there is one, and then returns
            // false. The price and ton boxes go straight into double.Parse, so they must already
            // hold numeric text or a FormatException is thrown instead of a message. For example,
            // 999.9 passes and 1000 fails.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.9)
            {
                // The limit is joined onto the message as the literal "999.9", so changing the
                // comparison value also means changing this string.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.9", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The base boxes are only checked for being empty after trimming. Their numeric range
            // is limited while typing, through CheckInputKey.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Price2 gets the same 999.9 ceiling as Price1 but its own message key.
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "999.9", "", 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Base3 is needed only because the third price row is shown for this model in
            // SetViewForm.
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The third price has the same ceiling. Because a value over the limit is reported
            // here first, a later zero check never sees it.
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "999.9", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false; 
            }

            // Ton thresholds are compared as doubles against 255.0, so 255 passes and 255.5 or 256
            // fails. Typing is already held to whole numbers for these boxes through
            // CheckInputKey.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 255.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "255", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false; 
            }

            // The second threshold uses the same 255 limit with its own message key.
            if (double.Parse(frmPriceDef.txtTon2.Text) > 255.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "255", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false; 
            }

            // A zero Price2 or Price3 is rejected, but Price1 may be zero. The zero test comes
            // after the upper limit checks, so a price of 0 reaches it only when every earlier
            // rule has passed.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false; 
            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false; 
            }

            // True is returned only when every rule above has passed.
            return true;
        }

        /// <summary>
        /// 把价格配置实体类格式化。
        /// </summary>
        /// <param name="clsPrice">价格配置实体类</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded by formatting and parsing it again. F1 keeps one decimal, so
            // 12.36 becomes "12.4" and then 12.4. Both calls use the current culture, so the text
            // always parses back.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F1"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F1"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F1"));
            // The "other" amounts are rounded to one decimal, like the base values, even though
            // SetViewForm does not show or hide their boxes.
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F1"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F1"));
            // Ton thresholds are rounded to whole numbers with F0. For example, 12.7 becomes 13,
            // which matches the 0 passed to CheckBit for the ton boxes in CheckInputKey.
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
            // Prices keep one decimal after this step, even though FillView shows them with two
            // (F2), so a stored 3.45 shows as "3.50" only if it was rounded to 3.5 here.
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F1"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F1"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F1"));
        }

        /// <summary>
        /// 检测首次输入的字符串是否合法。
        /// </summary>
        /// <param name="frmPriceDef">价格配置窗体</param>
        /// <param name="txtTextBox">文本框</param>
        /// <returns>合法，返回 True，非法，返回 False</returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // The box that raised the event is found by comparing control names, not references,
            // so the designer names must stay unique. A true result from CheckBit makes this
            // method return false at once.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                // The base, other and ton boxes are passed to CheckBit with either 1 or 0. The
                // value given follows the decimals that FormatEntity keeps: 1 for F1 fields and 0
                // for F0 fields.
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }


            if (frmPriceDef.txtBase3.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }

            
            // Both ton boxes use 0, the same as the whole-number rounding that FormatEntity
            // applies to Ton1 and Ton2.
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            
            if (frmPriceDef.txtTon2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            
            // The two "other" boxes use 1, like the base boxes, matching their one-decimal
            // rounding in FormatEntity.
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }

            // Any box not named above, the price boxes for example, is accepted here without a
            // CheckBit test.
            return true;
        }
        #endregion

        #region 账户设置窗体
        /// <summary>
        /// 设置账户配置窗体。
        /// </summary>
        /// <param name="frmAccountDef">账户配置窗体</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout is applied first, and everything after it overrides or adds to that
            // layout for this model.
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Visible = true;
            // The three meter-number choices are added without a Clear, unlike cboBlock, so a form
            // must go through this method only once. Their order gives the index that the card
            // paths read as 0, 1 or 2.
            frmAccountDef.cboMeterNum.Items.Add("0.1");
            frmAccountDef.cboMeterNum.Items.Add("1");
            frmAccountDef.cboMeterNum.Items.Add("10");
            frmAccountDef.lblMeterNum.Visible = true;
            // The block list is cleared and given a single INI entry, then disabled further down.
            // Its SelectedIndex + 1 becomes the AK_Block value that CheckText tests for
            // duplicates.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());



            // If no AccountKind row has this AK_Id, the form is treated as a new entry. It gets
            // default limit, code and password text, and the code and password stay editable and
            // readable with PasswordChar '\0'. An existing entry instead locks them and masks the
            // password with '*'.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.txtLimitAmount.Text = "990000";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtSysPsw.Text = "87654321";
                frmAccountDef.txtSysPsw.PasswordChar = '\0';
                // A new entry takes its name from the meter kind combo text, so that combo must
                // already be filled when this runs.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();


                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysPsw.Enabled = true;
            }
            else 
            {

                // For an existing entry the code and password are shown but cannot be changed,
                // which keeps the values already used to build cards through GetCardEntity.
                frmAccountDef.txtSysCode.Enabled = false;
                frmAccountDef.txtSysPsw.Enabled = false;
                frmAccountDef.txtSysPsw.PasswordChar = '*';

            }

            // The block list always stays locked, so the one INI entry added above is the only
            // block that can be saved.
            frmAccountDef.cboBlock.Enabled = false;
            // Limit amount, stored amount, weak prompt and over flat each get an INI label, Units1
            // as their unit label and an enabled text box. The limit label reads key
            // AK_LimitAmount2 while the other three read keys ending in 1.
            frmAccountDef.lblLimitAmount.Text = m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount2");
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;

            
            // The stored amount has no upper check in CheckInputKey, only the 999999 ceiling in
            // CheckText.
            frmAccountDef.lblStoredAmount.Text = m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount1");
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;

            
            // Weak prompt and over flat are the two boxes that CheckInputKey and FormatEntity
            // limit to whole numbers.
            frmAccountDef.lblWeakPrompt.Text = m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt1");
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            
            frmAccountDef.lblOverFlat.Text = m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat1");
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;


            // The strong prompt box is disabled and masked with '-', so any text it holds shows
            // only as dashes.
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';

            // The level box gets an empty unit label and the same disabled, dash-masked look as
            // the strong prompt box.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.Enabled = false;
            frmAccountDef.txtEleLevel.PasswordChar = '-';

            // The maximum amount label, unit and box are hidden together, so CheckText never reads
            // that field.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
        }

        /// <summary>
        /// 检测账户配置窗体中保存的字符串是否合法。
        /// </summary>
        /// <param name="frmAccountDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //修改时，表具规格表本身不需要对比。，。
            string[] sTableName = new string[] { "AccountKind" };
            // These parallel arrays build one condition by position: AK_MeterId in (11) and
            // AK_Block = block index + 1. Each field, judge, value and joining word must stay at
            // the same index. With block index 0 the value is "1"; with no selection it becomes
            // "0".
            string[] sField = new string[] { "AK_MeterId", "AK_Block" };
            string[] sValue = new string[] { "(11)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] sAndOr = new string[] { "and", "" };
            // The " in " judge carries spaces on both sides because the value "(11)" is a list
            // rather than one value.
            string[] sJudge = new string[] { " in ", "=" };

            // The duplicate check runs only for a new entry, when no row has this AK_Id. While
            // editing, the entry's own row would match the condition, so it is skipped.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                //表存在？。
                if (m_clsDbOperate.CheckRecord(sTableName, sField, sJudge, sValue, sAndOr))
                {
                    // A match means an AccountKind row already exists for this meter id and block,
                    // so saving stops with message 15.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // The amount limits follow in order: limit 6553500, stored 999999, weak prompt 65535
            // and over flat 65535. Each limit passes at equality, so 65535 is accepted and 65536
            // is not.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 6553500.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "6553500", "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999", "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Weak prompt and over flat share the 65535 ceiling, and typing already keeps them to
            // whole numbers.
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 65535.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "65535",  "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 65535.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "65535",  "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            // The empty check comes before int.Parse, so empty code text gives a message instead
            // of a parse exception. Code text that is not numeric still reaches int.Parse.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"),  "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The system code is parsed as an int and must be 9999 or less. For example, 9999
            // passes and 10000 fails. Values with fewer digits are zero-padded to four when
            // FillView shows them (D4).
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999",  "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"),  "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The password must be exactly eight characters long. Its characters are not checked
            // here, but GetCardEntity later reads AK_SysPsw through int.Parse, so the stored text
            // must be numeric.
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"),  "",
                                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            // True is returned only when every rule above has passed. The duplicate rule counts
            // only for new entries.
            return true;
        }

        /// <summary>
        /// 把账户实体类格式化。
        /// </summary>
        /// <param name="clsAccountKind"></param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Only the weak prompt and over flat are rounded to whole numbers (for example 120.6
            // becomes 121). The other amounts on the entity keep their decimals.
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// 检测账户配置窗体中首次输入的字符串是否合法。
        /// </summary>
        /// <param name="frmAccountDef">账户配置窗体</param>
        /// <param name="txtTextBox">文本框</param>
        /// <returns>合法，返回 True，非法，返回 False</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            //判断输入的字符串是否超出范围
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                // Only the weak prompt and over flat boxes are checked while typing, both with 0,
                // the same as their F0 rounding in FormatEntity. Any other box returns true.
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
        #endregion

        #region 卡片管理窗体
        /// <summary>
        /// 设置卡片管理窗体。
        /// </summary>
        /// <param name="frmSellDef"></param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first. ListView.Clear then removes both the columns and the
            // items, so the columns below can be rebuilt without doubling.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();

            // The user id box must hold an integer, or int.Parse throws before the list is built.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            //账户信息加载。
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            // Eighteen columns are added: brush flag, card leave (Units1), meter number, brush
            // date, total amount (Units2), the combined user amount and user amounts 1 to 12. The
            // order must match the order of the SubItems added below, or values appear under the
            // wrong headings.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + 
                                               m_clsIniFile.ReadFile("Units", "Units1").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + 
                                               m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);

            // The unit text for the user amount columns is added without a Trim, unlike the unit
            // text for the total amount column.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units2"), 120);

            //账户信息。
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                                                                new string[] { "*" },
                                                                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                new string[] { "=", "=", "=", "=", "=" },
                                                                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1"},
                                                                new string[] { "and", "and", "and", "and", "" },
                                                                "order by U_Id"))
            {
                // The query joins UserInfo, Account and Price. The user, price link, account kind,
                // chosen user id and AC_Enabled = 1 are matched position by position across the
                // field, judge, value and joining-word arrays. An if is used instead of a loop, so
                // at most one row (the first in U_Id order) is shown.
                if (dbReader.Read())
                {
                    // The item text is the display name of the brush flag, and Tag keeps the raw
                    // integer so other code can use the flag without turning the name back into a
                    // number.
                    ListViewItem lstvItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.
                                                                             BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                    lstvItem.Tag = (int)dbReader["AC_BrushFlag"]; 
                    // Card leave is shown as a whole number (F0) and the meter number is
                    // zero-padded to eight digits (D8), so 123 shows as "00000123".
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    // The brush date must parse as a DateTime or this throws, and it is shown as
                    // yyyy-MM-dd.
                    lstvItem.SubItems.Add(DateTime.Parse(dbReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    // The total amount keeps one decimal (F1), while the combined and monthly user
                    // amounts are shown as whole numbers (F0).
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount6"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount7"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount8"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount9"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount10"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount11"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount12"].ToString().Trim()).ToString("F0").Trim());
                }
            }


            // The amount box is shown but disabled and money is typed into txtMoney. The quantity
            // combo is hidden, so for this model a sale is entered only as money.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;
            // The amount unit label uses Units2, the same key that GetUnits returns.
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");

        }


        /// <summary>
        /// 检测当前卡片是否符合条件。
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            //是不是新卡。
            if (clsCardEntity.m_iCardKind != (int)EnumCardType.Type_NewCard)
            {
                // Only a card whose kind is Type_NewCard can be sold; any other kind returns
                // false.
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// 检测编辑出得窗体的字符串是否合法。
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {

            // iPoiintNum is 0, so both separator tests only ask whether ',' or '.' appears before
            // the last character. For example, "12.5" has length 4 and '.' at index 2, which is
            // less than 3, so it is rejected. "125." has '.' at index 3, so it passes this test.
            int iPoiintNum = 0;
            int iValue = frmSellDef.txtMoney.Text.Trim().Length;

            // IndexOf returns -1 when the character is absent, so the second condition (>= 0)
            // keeps text without a comma from being rejected.
            if (frmSellDef.txtMoney.Text.IndexOf(',') < (iValue - iPoiintNum - 1) && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message16"), "",
                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The same test for '.' means only whole amounts, or text that ends with the
            // separator, reach the limit check below.
            if (frmSellDef.txtMoney.Text.IndexOf('.') < (iValue - iPoiintNum - 1) && frmSellDef.txtMoney.Text.IndexOf('.') >= 0 )
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message16"), "", 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The purchase limit is read from the AccountKind row whose AK_Name equals the chosen
            // account kind, and the returned text is trimmed before parsing.
            double dLimit = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                                                            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            //当前输入的金额，是不是超出限购量。
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimit)
            {
                // The limit is added to the message with the default double format, so a stored
                // 500 shows as "500".
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimit.ToString(), "", 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // True is returned only after both separator tests and the limit test have passed.
            return true;
        }

        /// <summary>
        /// 获取当前卡片的初始卡片类。
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            //卡片类。
            CardEntity clsCardEntity = new CardEntity();
            // The card is put together from four sources: the meter number passed in, the
            // AccountKind row found by the chosen kind name, the DetailEntity for the sale and the
            // Price row for the chosen price kind. Every GetFieldValue call is a separate lookup
            // by the same name.
            int iMeterNum = 0;

            //写卡数据。
            clsCardEntity.m_iMeterNo = iMeterNo;
            // Sold cards are always written as user cards, although CheckNewCard lets only new
            // cards through to a sale.
            clsCardEntity.m_iCardKind = (int)EnumCardType.Type_UserCard;

            //系统。
            clsCardEntity.m_clsSystemPara.m_iSysPsw = 
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=",
                                                       m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // The system code and password come from the AccountKind row as integers, so the
            // eight-character password that the account form requires must be all digits.
            clsCardEntity.m_clsSystemPara.m_iSysCode =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=",
                                                        m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dOverFlat =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=",
                                                        m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = 
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=",
                                                        m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // The purchase limit written to the card is the same AK_LimitAmount that CheckText
            // used to reject larger sums.
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = 
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                                                        m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // AK_MeterNum holds the list index from the account form (0 for "0.1", 1 for "1", 2
            // for "10"), and the code below turns it into the card value.
            iMeterNum = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Name", "=",
                                                               m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            //WriteCardPara
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;


            // The mapping is 0 to 1, 1 to 2 and anything else to 4. Any stored value other than 0
            // or 1, not only 2, writes 4. FillView reads 1, 2 and other values back as "0.1", "1"
            // and "10".
            if (iMeterNum == 0)
            {
                clsCardEntity.m_clsSystemPara.m_iMeterNum = 1;
            }
            else if (iMeterNum == 1)
            {
                clsCardEntity.m_clsSystemPara.m_iMeterNum = 2;
            }
            else 
            {
                clsCardEntity.m_clsSystemPara.m_iMeterNum = 4;
            }
            // The money, saving number and total saving number are copied from the DetailEntity,
            // so the caller must fill that entity before building the card.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = clsDetailEntity.TotalSavingNo;

            //当前价格类型的详细参数。
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            // The price id comes from the chosen price kind name. If no Price row is read, the
            // five price fields keep whatever values CardEntity starts with.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dbReader.Read())
                {
                    // Unlike the card form version of GetCardEntity, this version does not set
                    // m_dStoredAmount, so a sold card keeps that field's starting value.
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbReader["P_Ton2"].ToString().Trim());
                }

            }

            // The entity is returned unwritten; writing it to the card is left to the caller.
            return clsCardEntity;
        }

        /// <summary>
        /// 获取新的表号。
        /// </summary>
        /// <param name="frmSellDef">编辑卡片窗体。</param>
        /// <returns></returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // A new Random is made on every call. Next(25) gives 0 to 24, so the start value
            // passed on is one of 0, 2000, ..., 48000. For example, 3 gives 6000.
            Random clsRMD = new Random();
            int iStart = clsRMD.Next(25);

            // The result is the value that GetMaxValue returns for AC_MeterNo with that start,
            // plus 1, cast to int.
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iStart * 2000) + 1;
        }

        /// <summary>
        /// 获取当前写入卡片的金额。
        /// </summary>
        /// <param name="frmSellDef">编辑卡片窗体。</param>
        /// <returns>返回当前写入卡片的金额。</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The text parsed here is the same txtMoney text that CheckText has already checked
            // against the separator and limit rules.
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// 根据当前卡片类的类型，获取账户实体类
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <param name="iAccKindId"></param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // The account is found in three steps. First the user is found by the card's meter
            // number among enabled accounts, then the account and price ids are found through the
            // same join used in SetFormView, and then the full Account row is loaded. The card's
            // own readings replace the stored values last.
            AccountEntity clsAccountEntity = new AccountEntity();
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", 
                                                                    clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dbReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(dbReader["AC_UserId"].ToString());
                }
                else 
                {
                    // When no enabled account has this meter number, UserId becomes -1. The join
                    // lookups below then run with user id -1.
                    clsAccountEntity.UserId = -1;
                }
            }

            // The account id and price id come from two lookups with the same conditions,
            // differing only in the column returned, so both must find the same row.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo", "Account", "Price"}, "AC_Id",
                                                               new string[]{ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, 
                                                               new string[]{"=", "=", "=", "=", "="}, 
                                                               new string[]{ "AC_UserId",
                                                                             "P_Id", 
                                                                             iAccKindId.ToString(),
                                                                             clsAccountEntity.UserId.ToString(), 
                                                                             "1"},
                                                                new string[]{"and", "and", "and", "and", ""}, 
                                                                "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id",
                                                               new string[]{ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, 
                                                               new string[]{"=", "=", "=", "=", "="}, 
                                                               new string[]{ "AC_UserId",
                                                                             "P_Id", 
                                                                             iAccKindId.ToString(),
                                                                             clsAccountEntity.UserId.ToString(), 
                                                                             "1"},
                                                                new string[]{"and", "and", "and", "and", ""}, 
                                                                "-1"));
            // The meter number is taken from the card, not from the database, so it is set even
            // when no Account row is found.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The stored Account row provides the values used when the card did not return
            // readings. If no row is read, those fields keep their starting values.
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (dbReader.Read())
                {
                    clsAccountEntity.BrushDate = DateTime.Parse(dbReader["AC_BrushDate"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(dbReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.UserAmount = double.Parse(dbReader["AC_UserAmount"].ToString());
                    clsAccountEntity.UserAmount1 = double.Parse(dbReader["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = double.Parse(dbReader["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = double.Parse(dbReader["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = double.Parse(dbReader["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = double.Parse(dbReader["AC_UserAmount5"].ToString());
                    clsAccountEntity.UserAmount6 = double.Parse(dbReader["AC_UserAmount6"].ToString());
                    clsAccountEntity.UserAmount7 = double.Parse(dbReader["AC_UserAmount7"].ToString());
                    clsAccountEntity.UserAmount8 = double.Parse(dbReader["AC_UserAmount8"].ToString());
                    clsAccountEntity.UserAmount9 = double.Parse(dbReader["AC_UserAmount9"].ToString());
                    clsAccountEntity.UserAmount10 = double.Parse(dbReader["AC_UserAmount10"].ToString());
                    clsAccountEntity.UserAmount11 = double.Parse(dbReader["AC_UserAmount11"].ToString());
                    clsAccountEntity.UserAmount12 = double.Parse(dbReader["AC_UserAmount12"].ToString());
                    // AC_Enabled is cast straight to int, so the column must come back as a boxed
                    // Int32 or the cast throws.
                    clsAccountEntity.Enabled = (int)dbReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(dbReader["AC_StartCode"].ToString());
                }
            }

            // The brush flag comes from the card's return flag. Only Type_Read replaces the stored
            // date and amounts with the card readings.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == (int)AccountEntity.EnumBrushFlag.Type_Read)
            {
                // The date, total and all thirteen user amounts are copied from the card's read
                // block, replacing the values loaded from the Account row.
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;
                clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7;
                clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8;
                clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9;
                clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10;
                clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11;
                clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount12;
                // After a read, CardLeave is set to 0.0. In every other case it is the money
                // written to the card.
                clsAccountEntity.CardLeave = 0.0;
            }
            else 
            {
                // For any flag other than Type_Read, the stored date and amounts stay as loaded
                // and only the written money is recorded.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }
            return clsAccountEntity;
        }

        #endregion

        #region 读取卡片管理
        /// <summary>
        /// 设置读卡管理窗体。
        /// </summary>
        /// <param name="frmCardDef">读卡管理窗体。</param>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            // The base layout is applied first. The meter-number combo is then shown locked to the
            // value stored for the form's account kind.
            base.SetViewForm(frmCardDef);

            //账户种类配置的分量器。
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // The meter-number controls are placed at fixed coordinates with a width of 107,
            // independent of the designer layout.
            frmCardDef.lblMeterNum.Visible = true;
            frmCardDef.cboMeterNum.Visible = true;
            frmCardDef.cboMeterNum.Enabled = false;
            frmCardDef.lblMeterNum.Location = new System.Drawing.Point(265, 25);
            frmCardDef.cboMeterNum.Location = new System.Drawing.Point(267, 45);
            frmCardDef.cboMeterNum.Width = 107;
            // The three choices are added in the same order as on the account form, so the stored
            // index chooses the same text. They are added without a Clear.
            frmCardDef.cboMeterNum.Items.Add("0.1");
            frmCardDef.cboMeterNum.Items.Add("1");
            frmCardDef.cboMeterNum.Items.Add("10");
            frmCardDef.lblMeterNum.Text = m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim();
            // The stored AK_MeterNum is used directly as SelectedIndex. It must be -1, 0, 1 or 2,
            // or setting it throws ArgumentOutOfRangeException.
            frmCardDef.cboMeterNum.SelectedIndex = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Id", "=", 
                                                                                          iAccountKindId.ToString(), "-1").Trim());

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            // The card list is moved down 25 pixels from its current place, so calling this twice
            // on one form moves it twice.
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // The eight card kinds are added in a fixed order. GetCardEntity's switch and
            // CheckText's test for index 1 depend on this order, so inserting or reordering items
            // needs both changed too.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
            // The count is always 8 after the adds above, so the first kind (the new card) starts
            // selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // Only price kinds linked to this account kind are listed, in P_Id order, and the list
            // is cleared first so repeated loads do not add duplicates.
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccountKindId.ToString(), "order by P_Id"))
            {
                while (dbReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// 检测输入的字符串是否合法。
        /// </summary>
        /// <param name="frmCardDef">读卡管理窗体。</param>
        /// <returns>合法，返回 True。 非法，返回 False。</returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            //如果选择设置卡片类型，首次判断价格配置信息，是否选择
            if (frmCardDef.cboCardKind.SelectedIndex == 1)
            {
                // Index 1 is the set-card entry in the list order from SetViewForm, and only that
                // kind needs a price kind to be chosen.
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "",
                                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            // Every other card kind passes without any check.
            return true;
        }

        /// <summary>
        /// 获取当前结构的初始卡片实体。
        /// </summary>
        /// <param name="frmCardDef">读卡管理窗体。</param>
        /// <returns>返回当前卡片结构的初始值。</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // This builds the card that the reading form will write. It works like the selling
            // version, but it looks up AccountKind by id instead of name, also sets StoredAmount,
            // takes the meter number from the combo and adds date and time.
            CardEntity clsCardEntity = new CardEntity();
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            //系统参数。
            clsCardEntity.m_clsSystemPara.m_iSysPsw =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            // Each system field is a separate lookup on the same AK_Id. The code and password are
            // parsed as integers, and the amounts as doubles.
            clsCardEntity.m_clsSystemPara.m_iSysCode =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dWeakPrompt =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dOverFlat =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            // The stored amount is set only on this path. The selling version of GetCardEntity
            // leaves it at its starting value.
            clsCardEntity.m_clsSystemPara.m_dStoredAmount =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dLimitAmount =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            // The combo index gives the same 0 to 1, 1 to 2, other to 4 mapping as the sale path.
            // The index was set from AK_MeterNum in SetViewForm, so both paths agree for one
            // account kind.
            if (frmCardDef.cboMeterNum.SelectedIndex == 0)
            {
                clsCardEntity.m_clsSystemPara.m_iMeterNum = 1;
            }
            else if (frmCardDef.cboMeterNum.SelectedIndex == 1)
            {
                clsCardEntity.m_clsSystemPara.m_iMeterNum = 2;
            }
            else 
            {
                clsCardEntity.m_clsSystemPara.m_iMeterNum = 4;
            }

            //时间信息
            clsCardEntity.m_clsTimePara.m_iYear = (int)frmCardDef.dtpDate.Value.Year;
            // Year, month and day are read from the date picker, and hour, minute and second from
            // a separate time picker, so both pickers must be set before the card is built.
            clsCardEntity.m_clsTimePara.m_iMonth = (int)frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = (int)frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = (int)frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = (int)frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = (int)frmCardDef.dtpTime.Value.Second;

            // The cases follow the item order set in SetViewForm. With no selection (index -1) or
            // any other index, the kind becomes -1, which FillView shows as an unknown card.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_NewCard; break;
                case 1: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_SetCard; break;
                case 2: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_ClearCard; break;
                case 3: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_CheckCard; break;
                case 4: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_StatusCard; break;
                case 5: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_ValueCard; break;
                case 6: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_TimeCard; break;
                case 7: clsCardEntity.m_iCardKind = (int)EnumCardType.Type_ChangeCard; break;
                default: clsCardEntity.m_iCardKind = -1; break;
            }

            // With no price kind text, the id stays -1. The query still runs, and the price fields
            // are set only when a row is read.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dbReader.Read())
                {
                    // All five price fields are filled from the one row, in a different order from
                    // the selling version but with the same result.
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbReader["P_Price3"].ToString().Trim());
                }
            }


            // The entity is returned to the caller unwritten; UpdateCardEntity can later refresh
            // the password on it.
            return clsCardEntity;
        }

        /// <summary>
        /// 界面显示读取出来的信息值。
        /// </summary>
        /// <param name="frmCardDef">读卡管理窗体。</param>
        /// <param name="clsCardEntity">卡片实体类。</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared and filled with one label/value row per field. Every branch
            // starts with a "card kind" row, and most kinds show only that row.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem clsItem = null;

            switch (clsCardEntity.m_iCardKind)
            {
                   //新卡标志。
                case (int)EnumCardType.Type_NewCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // A new card has nothing else to show beyond its kind.
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                    //用户卡标志。
                case (int)EnumCardType.Type_UserCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                    //参数设置卡
                case (int)EnumCardType.Type_SetCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // A set card also shows its system limits with Units1, and then three prices
                    // (F2, Units1) and two ton thresholds (F0, Units2) in the order price, ton,
                    // price, ton, price.
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    //透支下限。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    // Amounts are shown as whole numbers (F0), so a stored 120.6 shows as "121"
                    // followed by the unit.
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    //透支报警值。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    //限购量。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());


                    //气价一价格
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    // Prices use two decimals here, so 3.5 shows as "3.50", while the price form
                    // keeps only one decimal.
                    clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    //气价二价格
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    //气价三价格
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    break;
                    //清 零 卡
                case (int)EnumCardType.Type_ClearCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // Clear, check, status and value cards show only their kind name.
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;
                    //检 测 卡
                case (int)EnumCardType.Type_CheckCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    break;
                    //状态检测。
                case (int)EnumCardType.Type_StatusCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    break;
                    //数 值 卡
                case (int)EnumCardType.Type_ValueCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;
                    //时间调整卡
                case (int)EnumCardType.Type_TimeCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    // A time card shows six rows, year through second, each labeled with an INI
                    // Units key from Units21 to Units26 and shown with default integer formatting.
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                    //密码更换卡
                case (int)EnumCardType.Type_ChangeCard:
                    //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // A change card always shows its query flag name. The full card contents
                    // follow only when that flag is not Type_New.
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());

                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    //判断标志。
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != (int)AccountEntity.EnumBrushFlag.Type_New)
                    {
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is zero-padded to four digits (42 shows as "0042") and
                        // the meter number to eight.
                        clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));


                        //透支下限。
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        // The system limits and the meter-number row repeat the set-card layout,
                        // but their values come from the card's system block.
                        clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        //透支报警值。
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        //限购量。
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim());
                        // Converts the meter-number value read from the card back into the text
                        // shown to the user. Only 1 and 2 are tested here, and every other value
                        // is shown as "10".
                        if (clsCardEntity.m_clsSystemPara.m_iMeterNum == 1)
                        {
                            clsItem.SubItems.Add("0.1");
                        }
                        else if (clsCardEntity.m_clsSystemPara.m_iMeterNum == 2)
                        {
                            clsItem.SubItems.Add("1");
                        }
                        else
                        {
                            clsItem.SubItems.Add("10");
                        }


                        //气价一价格
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        // The prices and thresholds appear in the same order and format as in the
                        // set-card branch.
                        clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        //气价二价格
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        //气价三价格
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        // The remaining rows come from the card's read block,
                        // m_clsOtherPara.m_clsReadPara: leave amount (F0, Units1), brush date,
                        // saving number and total amount (F1, Units2).
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dtBurshDate.ToString("yyyy-MM-dd"));
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim());
                        // The combined and twelve monthly user amounts follow, each as a whole
                        // number with Units2, matching the column order used on the selling form.
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount3.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount4.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount5.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount6.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount7.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount8.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount9.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount10.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount11.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim());
                        clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount12.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    }
                    break;
                    //未知卡片。
                default:
                       //卡片类型。
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // Any kind not matched above, including the -1 that GetCardEntity gives for no
                    // selection, is shown as an unknown card.
                    clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }


        /// <summary>
        /// 根据当前的卡片，更新其他的信息。
        /// </summary>
        /// <param name="frmCardDef">读卡管理窗体。</param>
        /// <param name="clsCardEntity">卡片实体类。</param>
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            // Only the system password is refreshed, read again from the AccountKind row for the
            // form's account kind id. Every other field of the passed entity stays as it was.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
        }
        #endregion

        #region 公共处理函数

        /// <summary>
        /// 获取单位。
        /// </summary>
        /// <returns>返回气量的单位</returns>
        public override string GetUnits()
        {
            // Units2 is the quantity unit used for the ton labels, the sale amount label and the
            // quantity rows on the card list.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 格式化百分表金额值。
        /// </summary>
        /// <param name="dValue">金额值。</param>
        /// <returns>返回百分表格式化后的字符串。</returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are shown with two decimals, so 3.456 becomes "3.46" and 12 becomes "12.00".
            return dValue.ToString("F2");
        }

        #endregion

    }
}
