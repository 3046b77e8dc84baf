/*
 * Specializes the shared meter base for the 4442E family, whose account kinds are the AccountKind
 * rows with AK_MeterId in (54,55,56,57). Each override takes one of four forms (price definition,
 * account-kind definition, selling, card read/write). It then reshapes that form, checks its
 * input, rounds an entity before it is stored, or moves values between the database, the form and
 * a CardEntity. The forms share state through the AccountKind table: the block, system code and
 * limits set on the account-kind form are read back by name or id when a sale builds a card and
 * when the card form builds one. Several overrides call the base version first and then replace
 * its settings, so that order must be kept. Amounts in this family are whole numbers (F0), while
 * price values keep four decimals (F4).
 */
using System;
using Bus.Entity;
using Bus.Public;
using System.Drawing;
using System.Windows.Forms;
using App.View;
using System.Data.Common;

namespace Bus.Meter
{
    /// <summary>
    /// 电表厂家和电表类型都为4442E的操作类
    /// </summary>
    public sealed class Meter_4442E : Meter_Base
    {
        #region 重写Meter_Base中的方法

        /******************************** 重写参数定义界面 ********************************/
        #region 重写参数定义界面

        /// <summary>
        /// 将参数定义窗体设置为符合特定电表条件的界面
        /// </summary>
        /// <param name="frmPriceDef">参数定义窗体类的实例对象</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Only the first price group stays visible; the second price group, the date group and
            // the level group are hidden, and the fixed positions set below assume these groups
            // are gone.
            frmPriceDef.grpPrice2.Visible = false;

            frmPriceDef.grpDate.Visible = false;

            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels read the same key, Units14, so price, base and both other
            // charges show one shared unit; changing that key changes all four labels together.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            // Keeps the current X and pins the first price group at Y=100, so it moves up into the
            // space the hidden groups leave.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);

            // Both buttons are pinned at the same Y=400, so OK and Cancel stay on one row below
            // the moved price group.
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);

            // Price length is not a user choice for this meter, so its label and combo are hidden.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // Forces the first entry whatever was chosen before; a ComboBox throws
            // ArgumentOutOfRangeException when SelectedIndex is set to 0 with no items, so
            // cboPriceLen must already hold at least one entry.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 检查窗体上参数定义内容是否合法
        /// </summary>
        /// <param name="frmPriceDef">参数定义窗体类的实例对象</param>
        /// <returns>检查结果标识</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // 检查参数值是否合法
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.9999D)
            {
                // Only the upper bound is checked, and the limit is appended to the ini prompt;
                // double.Parse throws FormatException on empty or non-numeric text, so txtPrice1
                // must already hold a number when this runs.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // false stops the save once the message has been shown; the final true means the
                // bound check passed.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 按一定格式设置参数定义实体类的值
        /// </summary>
        /// <param name="clsPrice">参数定义实体类的实例对象</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds to four decimals by formatting with F4 and parsing back, e.g. 1.23456 becomes
            // "1.2346" and then 1.2346; both calls use the current culture, so the parse reads the
            // same separator that the format wrote.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F4"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F4"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F4"));
            // Price1 gets the same rounding, so the stored value has no more precision than the
            // 999.9999 that CheckText accepts.
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F4"));
        }

        /// <summary>
        /// 检查参数定义窗体上输入的小数位数是否合法
        /// </summary>
        /// <param name="frmPriceDef">参数定义窗体类的实例对象</param>
        /// <param name="txtTextBox">当前输入的文本框</param>
        /// <returns>检查结果标识</returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by Name, not by reference; each of the three boxes is passed to
            // CheckBit with 4, the same number of decimals that FormatEntity keeps.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 4))
            {
                // The method returns false for this box when CheckBit reports true; the remaining
                // tests are then skipped.
                return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 4))
            {
                return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 4))
            {
                return false;
            }

            // A box not named above, or one for which CheckBit reports false, falls through to
            // true; txtPrice1 is not in this list and is bounded only by CheckText.
            return true;
        }

        #endregion
        /******************************** 重写参数定义界面 ********************************/


        /******************************** 重写账户定义界面 ********************************/
        #region 重写账户定义窗体

        /// <summary>
        /// 将账户定义窗体设置为符合特定电表条件的界面
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗体类的实例对象</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // 先将界面恢复为通用模式的设置
            base.SetViewForm(frmAccountDef);

            // 设置表位号选择项
            frmAccountDef.cboMeterNum.Items.Clear();
            // The four choices are added in the order 800, 1600, 3200, 6400, which gives indexes 0
            // to 3. The card-form GetCardEntity maps AK_MeterNum values 0, 1 and 2, and anything
            // else, to E800, E1600, E3200 and E6400 in that same order.
            frmAccountDef.cboMeterNum.Items.Add("800");
            frmAccountDef.cboMeterNum.Items.Add("1600");
            frmAccountDef.cboMeterNum.Items.Add("3200");
            frmAccountDef.cboMeterNum.Items.Add("6400");

            // 没有曲线数据下载块
            frmAccountDef.cboBlock.Items.Clear();
            // Three block choices replace the base list; CheckText turns the selected index into a
            // block number by adding 1, so the first entry here is block 1 and the third is block
            // 3.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());

            // 取得该种电表类型对应的系统代码
            using (DbDataReader readerRece = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(54,55,56,57)", "order by AK_Id"))
            {
                // The reader holds AccountKind rows whose AK_MeterId is 54, 55, 56 or 57, ordered
                // by AK_Id. Only the first row is read, so every later kind of this family takes
                // the system code of the lowest-id kind.
                if (readerRece.Read())
                {
                    // Copying the existing code and disabling the box keeps every kind created
                    // afterwards on the same system code.
                    frmAccountDef.txtSysCode.Text = readerRece["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    // With no kind of this family in the table yet, the box gets the literal
                    // "7781" and stays editable, so the first kind can choose its own code.
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            // A row with this AK_Id means an existing kind is being edited, so its block is
            // locked; CheckText tests block use only for ids that are not yet stored.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {

                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                // A new kind gets an editable block and default values: the limit 999999 is the
                // largest CheckText accepts, and the level 20 is nonzero and under the 500 bound
                // that CheckText enforces.
                frmAccountDef.cboBlock.Enabled = true;

                //　账户金额参数
                frmAccountDef.txtLimitAmount.Text = "999999";
                frmAccountDef.txtEleLevel.Text = "20";

                // The name defaults to the trimmed meter-kind text, which the user can still
                // overwrite before saving.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            //　用户密钥密钥不需要输入
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            // The key box is masked with '-' and disabled, so no key can be typed for this meter.
            frmAccountDef.txtSysPsw.Enabled = false;

            // 以下响应通知都需要
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            // Limit, stored amount, weak prompt and strong prompt all take Units4, the unit that
            // GetUnits also returns, and each box is enabled explicitly after the base setup has
            // run.
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            
            // 屏蔽透支电量参数
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");


            // The overflat amount keeps its unit label but is masked with '-' and disabled, so it
            // is shown but not edited on this form.
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;

            // 以下响应通知都需要
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;

            // The level uses a unit key of its own, Units19, unlike the amount fields above it.
            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units", "Units19");
            frmAccountDef.txtEleLevel.Enabled = true;

            // The maximum-amount label, its unit and its box are all hidden for this meter.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;

            frmAccountDef.txtMaxAmount.Visible = false;

            // 因为电能需要能显示表位
            frmAccountDef.cboMeterNum.Visible = true;
            // The meter-number selector and its label are made visible after the base setup; the
            // card form later reads AK_MeterNum for this family.
            frmAccountDef.lblMeterNum.Visible = true;
        }

        /// <summary>
        /// 检查窗体上账户定义内容是否合法
        /// </summary>
        /// <param name="frmAccountDef">参数定义窗体类的实例对象</param>
        /// <returns>检查结果标识</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // 检查账号在系统中是否存在
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) &&
                m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" }, new string[] { "(54,55,56,57)", ((int)(frmAccountDef.cboBlock.SelectedIndex + 1)).ToString() }, new string[] { "and", "" }))
            {
                // Only for an id not yet stored, the second CheckRecord looks for a kind with
                // AK_MeterId in (54,55,56,57) and AK_Block equal to SelectedIndex+1. For example,
                // picking the second block item searches for AK_Block = 2. A hit means that block
                // is already used by this family, so the save is refused.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // 检查参数值是否合法
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999D)
            {
                // From here on each check parses a text box; double.Parse throws FormatException
                // on empty or non-numeric text. The limit amount may be at most 999999.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999D)
            {
                // The stored amount has the same 999999 bound as the limit, with its own message,
                // Message6.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999D)
            {
                // The weak prompt may be at most 9999, four digits instead of six.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999D)
            {
                // The strong prompt has the same 9999 bound; checks run in order and stop at the
                // first failure, so only one message appears per save.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 500D)
            {
                // A level above 500 is refused, and the bound is appended to the message.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "500", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtEleLevel.Text) == 0D)
            {
                // A level of exactly zero is refused with a message of its own, Message29, which
                // has no number appended.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message29"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmAccountDef.txtSysCode.Text.Length <= 0) 
            {
                // The length test runs before int.Parse, so an empty code shows a message instead
                // of throwing FormatException.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                // int.Parse accepts only whole numbers that fit in int, so text such as "12a"
                // still throws; codes up to 9999 pass, matching the four-digit D4 display in
                // FillView.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if ((int.Parse(frmAccountDef.txtSysCode.Text )) == 6902)
            {
                // The single value 6902 is refused even though it lies within range.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") + "6902", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // Reached only after every check above has passed.
            return true;
        }

        /// <summary>
        /// 按一定格式设置账户定义实体类的值
        /// </summary>
        /// <param name="clsAccountKind">账户定义实体类的实例对象</param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds each amount to a whole number by formatting with F0 and parsing back, e.g.
            // 2.6 becomes "3" and then 3.0; this matches the zero-decimal check in CheckInputKey.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
            // The level is rounded the same way as the amounts.
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F0"));
        }

        /// <summary>
        /// 检查账户定义窗体上输入的小数位数是否合法
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗体类的实例对象</param>
        /// <param name="txtTextBox">当前输入的文本框</param>
        /// <returns>检查结果标识</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // All five amount and level boxes are checked with 0 decimals, matching the
            // whole-number rounding in FormatEntity; boxes are matched by Name.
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

            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }

            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }

            // Boxes not listed above, or ones for which CheckBit reports false, return true.
            return true;
        }

        #endregion
        /******************************** 重写账户定义界面 ********************************/

        /******************************** 重写送电操作 ********************************/
        #region 重写送电操作

        /// <summary>
        /// 将送电操作界面设置为符合特定电表条件的界面
        /// </summary>
        /// <param name="frmSellDef">送电操作窗体类的实例对象</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // 先将界面恢复为通用模式的设置
            base.SetFormView(frmSellDef);

            // 设置用户账户列表界面
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is empty or not a number; the kind id comes from
            // the combo text through AccountKindEntityCtr.NameToId.
            int iUserID = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindID = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // ListView.Clear removed both the items and the columns, so all eight columns are
            // added again on each call. They follow the order of the sub-items filled below, and
            // the five amount headers get the Units4 suffix.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus1").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);

            // Read index by index, the arrays give U_Id = AC_UserId and AC_PriceId = P_Id and
            // P_AccKindId = kind id and U_Id = user id and AC_Enabled = 1, joined by funcNames;
            // the empty last joiner ends the chain.
            string[] tableNames = { "UserInfo", "Account", "Price" };
            string[] fieldNames = { "*" };
            string[] fieldNames1 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] DataArray = { "AC_UserId", "P_Id", iAccKindID.ToString(), iUserID.ToString(), "1" };
            string[] funcNames = { "and", "and", "and", "and", "" };
            string[] Condition = { "=", "=", "=", "=", "=" };
            string OrderCols = "order by U_Id";
            using (DbDataReader readerRece = m_clsDbOperate.GetRecord(tableNames, fieldNames, fieldNames1, Condition, DataArray, funcNames, OrderCols))
            {
                // 填充用户账户列表
                if (readerRece.Read())
                {
                    // Only the first matching row is shown. The flag's display name fills the
                    // first column and its raw int goes into Tag; the (int) casts need the columns
                    // to come back as boxed ints.
                    ListViewItem lstItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)readerRece["AC_BrushFlag"]).Trim());
                    lstItem.Tag = (int)readerRece["AC_BrushFlag"];
                    // Amounts are shown as whole numbers with F0, and the meter number is padded
                    // to six digits with D6, e.g. 42 becomes "000042".
                    lstItem.SubItems.Add(double.Parse(readerRece["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    lstItem.SubItems.Add(int.Parse(readerRece["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    lstItem.SubItems.Add(AccountEntityCtr.GetFlagToName((int)readerRece["AC_MotStatus"]).Trim());
                    lstItem.SubItems.Add(double.Parse(readerRece["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstItem.SubItems.Add(double.Parse(readerRece["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstItem.SubItems.Add(double.Parse(readerRece["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstItem.SubItems.Add(double.Parse(readerRece["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                }
            }

            // 以下响应通知都需要
            frmSellDef.lblLastBalance.Visible = true;
            // The balance labels and boxes are shown again after the base setup.
            frmSellDef.lblBalance.Visible = true;

            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;

            // The amount is typed into txtAmount, the text that CheckText and CardLeave parse, so
            // the combo alternative is hidden.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;
            // The amount unit is Units4, the same unit used on the account-kind form.
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
        }

        /// <summary>
        /// 检查窗体新购内容是否合法
        /// </summary>
        /// <param name="frmSellDef">送电操作窗体类的实例对象</param>
        /// <param name="clsCardEntity">卡操作实体类的实例对象</param>
        /// <returns>检查结果标识</returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // int.Parse throws if the user id box is empty or not a number.
            int iUserID = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string strField = "AC_MeterNo";
            // Four tables are joined: user to account, account to price and price to account kind,
            // limited to this family's meter ids, this user and enabled accounts.
            string[] tableNames = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] fieldNames = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] DataArray = { "AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserID.ToString(), "1" };
            string[] Condition = { "=", "=", "=", " in ", "=", "=" };
            string[] funcNames = { "and", "and", "and", "and", "and", "" };

            // For a new card the check passes only when no such account exists, so a user who
            // already has an enabled account of this family is refused a second new card.
            if (clsCardEntity.m_iCardKind == (int)CardKind.新卡)
            {
                if (m_clsDbOperate.CheckRecord(tableNames, fieldNames, Condition, DataArray, funcNames))
                    return false;
                else
                    return true;
            }
            else if (clsCardEntity.m_iCardKind == (int)CardKind.补卡)
            {
                // For a reissued card the meter number on the card must equal the AC_MeterNo
                // stored for the user's enabled account; int.Parse throws if the returned text is
                // not an integer.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(tableNames, strField, fieldNames, Condition, DataArray, funcNames, "-1")))
                    return false;
                else
                    return true;

            }
            // Every other card kind fails this check.
            return false;
        }

        /// <summary>
        /// 检查窗体上送电操作内容是否合法
        /// </summary>
        /// <param name="frmSellDef">送电操作窗体类的实例对象</param>
        /// <returns>检查结果标识</returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // A comma is refused unless it is the last character of the trimmed text. For example,
            // "12,5" has the comma at index 2, below 3 (length 4 minus 1), so it fails, while
            // "125," has it at 3 and passes this test.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < frmSellDef.txtAmount.Text.Trim().Length - 1 &&
                frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The same rule applies to '.', so no fraction digits can follow it: "12.5" fails,
            // while "12." passes this test.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < frmSellDef.txtAmount.Text.Trim().Length - 1 &&
                frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The limit is read by AK_Name, which is passed through ToDbString; if the lookup
            // yields -1, every non-negative amount is above it and is refused.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                // The limit is appended with the default double format, e.g. 999999.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Reached only when the separator and limit checks all pass.
            return true;
        }

        /// <summary>
        /// 取得送电操作中卡操作实体类的实例对象
        /// </summary>
        /// <param name="frmSellDef">送电操作窗体类的实例对象</param>
        /// <param name="clsDetailEntity">账户交易明细类的实例对象</param>
        /// <param name="iMeterNo">送电操作的表号</param>
        /// <returns>卡操作实体类实体类</returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // A new CardEntity is built on each call; only the fields set below are filled from
            // this form and the database.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            // Every card built here is given the kind 电量卡, whatever kind of card was read before.
            clsCardEntity.m_iCardKind = (int)CardKind.电量卡;
            // Block, system code, limit and both prompts come from the AccountKind row named in
            // the combo, through five separate queries on the same name; the parses throw if a
            // value is not numeric.
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Only the block set for the account kind receives the charge amount and saving
            // number; the other two blocks keep what a new CardEntity starts with, and a block
            // outside 1 to 3 gets nothing.
            if (clsCardEntity.m_iOperateBlock == (int)DataBlockKind.数据块1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == (int)DataBlockKind.数据块2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == (int)DataBlockKind.数据块3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            // The card carries the system parameters for every block, but write values only for
            // the chosen one.
            return clsCardEntity;
        }

        /// <summary>
        /// 取得送电操作的新表号
        /// </summary>
        /// <param name="frmSellDef">送电操作窗体类的实例对象</param>
        /// <returns>新的电表表号</returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // int.Parse throws if the user id box is empty or not a number.
            int iUserID = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] tableNames = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] fieldNames = { "*" };
            string[] fieldNames1 = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] DataArray = { "AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserID.ToString(), "1" };
            string[] Condition = { "=", "=", "=", " in ", "=", "=" };
            string[] funcNames = { "and", "and", "and", "and", "and", "" };
            string OrderCols = "order by U_Id";
            using (DbDataReader readerRece = m_clsDbOperate.GetRecord(tableNames, fieldNames, fieldNames1, Condition, DataArray, funcNames, OrderCols))
            {
                // If this user already has an enabled account of this family, its stored
                // AC_MeterNo is reused; returning from inside the using block still disposes the
                // reader.
                if (readerRece.Read())
                {
                    return (int)readerRece["AC_MeterNo"];
                }
            }

            // With no such account, a new number is built from GetMaxValue over AC_MeterNo, plus
            // 1.
            Random curRandom = new Random();
            // Next(25) yields 0 to 24, so iNum is a multiple of 2000 from 0 to 48000, e.g. 7 gives
            // 14000; it is passed as GetMaxValue's third argument.
            int iNum = curRandom.Next(25) * 2000;
            // The result of GetMaxValue is cast to int before 1 is added.
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iNum) + 1;

        }

        /// <summary>
        /// 计算送电金额
        /// </summary>
        /// <param name="frmSellDef">送电操作窗体类的实例对象</param>
        /// <returns>送电金额</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The sell amount is the trimmed txtAmount text parsed as a double; CheckText applies
            // its separator and limit checks to this same box.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// 取得送电操作中账户实体类的实例对象
        /// </summary>
        /// <param name="clsCardEntity">卡操作实体类的实例对象</param>
        /// <param name="iAccKindId">账户类别记录ID</param>
        /// <returns>账户实体类的实例对象</returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // A new AccountEntity is filled first from the database and then, depending on the
            // card's return flag, from the card.
            AccountEntity clsAccount = new AccountEntity();


            // The kind's block decides below which of the card's three parameter sets is read;
            // int.Parse throws on non-integer text.
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));


            using (DbDataReader readerUsr = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // The user is the owner of the enabled account whose AC_MeterNo equals the card's
                // meter number; only the first row is used.
                if (readerUsr.Read())
                {
                    clsAccount.UserId = int.Parse(readerUsr["AC_UserId"].ToString());
                }
                else
                {
                    // With no owner found, UserId is -1, and that value is used as the user id in
                    // the lookup below.
                    clsAccount.UserId = -1;

                }
            }

            // This is the same five-condition join as in SetFormView, but keyed by the owner found
            // from the card instead of by the form.
            string[] tableNames = { "UserInfo", "Account", "Price" };
            string[] fieldNames = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] DataArray = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" };
            string[] funcNames = { "and", "and", "and", "and", "" };
            string[] Condition = { "=", "=", "=", "=", "=" };
            // Account id and price id come from two queries with identical conditions.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(tableNames, "AC_Id", fieldNames, Condition, DataArray, funcNames, "-1"));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(tableNames, "P_Id", fieldNames, Condition, DataArray, funcNames, "-1"));

            // The meter number comes from the card, not from the database row.
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // The stored row fills status, amounts, enabled flag, serial and start code; the
            // status and amounts stay unless the card's flag below is BrushFlag.User.
            using (DbDataReader readerAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by  AC_Id"))
            {
                if (readerAccount.Read())
                {
                    // The (int) casts need AC_MotStatus and AC_Enabled to come back as boxed ints.
                    clsAccount.MotStatus = (int)readerAccount["AC_MotStatus"];
                    clsAccount.LeaveAmount = double.Parse(readerAccount["AC_LeaveAmount"].ToString());
                    clsAccount.ChargeAmount = double.Parse(readerAccount["AC_ChargeAmount"].ToString());
                    clsAccount.TotalAmount = double.Parse(readerAccount["AC_TotalAmount"].ToString());
                    clsAccount.OverflatAmount = double.Parse(readerAccount["AC_OverflatAmount"].ToString());
                    clsAccount.Enabled = (int)readerAccount["AC_Enabled"];
                    clsAccount.MeterSn = readerAccount["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(readerAccount["AC_StartCode"].ToString());
                }
            }

            // For block 1, a return flag equal to BrushFlag.User means the status and amounts read
            // from the card replace the database values and CardLeave is 0. Any other flag keeps
            // the database values and takes CardLeave from the amount written to that block.
            if (iBlock == (int)DataBlockKind.数据块1)
            {
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccount.BrushFlag == (int)BrushFlag.User)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;

                    //新用户卡
                    clsAccount.CardLeave = 0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }

            }
            else if (iBlock == (int)DataBlockKind.数据块2)
            {
                // Block 2 follows the same rule using m_clsMeterPara2.
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccount.BrushFlag == (int)BrushFlag.User)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;

                    //新用户卡
                    clsAccount.CardLeave = 0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == (int)DataBlockKind.数据块3)
            {
                // Block 3 follows the same rule using m_clsMeterPara3; a block outside 1 to 3
                // leaves BrushFlag and CardLeave unset.
                clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccount.BrushFlag == (int)BrushFlag.User)
                {
                    clsAccount.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;

                    //新用户卡
                    clsAccount.CardLeave = 0;
                }
                else
                {
                    clsAccount.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }

            // The returned entity mixes database values with card values, depending on the block
            // and its flag.
            return clsAccount;
        }

        #endregion
        /******************************** 重写送电操作 ********************************/

        /******************************** 重写卡片读写界面 ********************************/
        #region 重写卡片读写窗体

        /// <summary>
        /// 将卡片读写窗体设置为符合特定电表条件的界面
        /// </summary>
        /// <param name="frmCardDef">卡片读写窗体类的实例对象</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base setup runs first; the changes below depend on it.
            base.SetViewForm(frmCardDef);

            // The date/time group is hidden and the three buttons move up 50 pixels from where
            // they are; the moves are relative, so a second call on the same form shifts them
            // another 50.
            frmCardDef.grpDateTime.Visible = false;
            frmCardDef.btnWriteCard.Location = new Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);

            // Five card kinds are listed in an order that GetCardEntity relies on: index 0 NewCard
            // as 新卡, 1 SetCard as 设置卡, 2 ClearCard as 清零卡, 3 ValueCard as 参数卡, 4 QueryCard as 回收卡.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                // The first kind, the new card, is selected by default.
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 取得卡片读写操作的卡实体类的实例对象
        /// </summary>
        /// <param name="frmCardDef">卡片读写窗体类的实例对象</param>
        /// <returns>卡实体类的实例对象</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            // The kind id is looked up from the read-only account-kind text box, not from a combo.
            int iAccKindID = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // Seven AccountKind fields are read by id; block and system code are parsed as ints
            // and the rest as doubles, and each parse throws on non-numeric text.
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());

            // AK_MeterNum values 0, 1 and 2 map to E800, E1600 and E3200; any other value, -1
            // included, falls to E6400.
            int iMeterNum = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Id", "=", iAccKindID.ToString(), "-1").Trim());
            switch (iMeterNum)
            {
                case 0:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = (int)MeterNum.E800;
                    break;

                case 1:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = (int)MeterNum.E1600;
                    break;

                case 2:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = (int)MeterNum.E3200;
                    break;

                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = (int)MeterNum.E6400;
                    break;
            }

            // m_iMeterKind is set to 1 for every card built from this form.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            // The selected index becomes the card kind in the order of the combo; no selection
            // (-1) or an index past 4 gives the kind -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)CardKind.新卡;
                    break;

                case 1:
                    clsCardEntity.m_iCardKind = (int)CardKind.设置卡;
                    break;

                case 2:
                    clsCardEntity.m_iCardKind = (int)CardKind.清零卡;
                    break;

                case 3:
                    clsCardEntity.m_iCardKind = (int)CardKind.参数卡;
                    break;

                case 4:
                    clsCardEntity.m_iCardKind = (int)CardKind.回收卡;
                    break;

                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 将卡片读写得到的卡实体类的值填充到界面
        /// </summary>
        /// <param name="frmCardDef">卡片读写窗体类的实例对象</param>
        /// <param name="clsCardEntity">卡实体类的实例对象</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Only the items are cleared, so the columns stay; each branch adds rows of label and
            // value.
            frmCardDef.lstvCardInfo.Items.Clear();

            ListViewItem lstItem;
            //新卡
            if (clsCardEntity.m_iCardKind == (int)CardKind.新卡)
            {
                // A new card shows a single row, its kind.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            }
            else if (clsCardEntity.m_iCardKind == (int)CardKind.电量卡)
            {
                // An 电量卡 is shown with the UserCard label and no other rows.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
            }
            //设置卡
            else if (clsCardEntity.m_iCardKind == (int)CardKind.设置卡)
            {
                // A setting card shows the system code padded to four digits with D4, e.g. 42
                // becomes "0042". It then shows the stored amount, the limit and both prompts with
                // Units4, and then the meter number and block.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim());
                // m_iMeterNum is an int, so F0 prints it with no decimals.
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterNum.ToString("F0"));

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                // The block is shown as its plain number.
                lstItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
            }
            // 清零卡
            else if (clsCardEntity.m_iCardKind == (int)CardKind.清零卡)
            {
                // A clearing card shows only its kind and the system code.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
            }
            //参数卡
            else if (clsCardEntity.m_iCardKind == (int)CardKind.参数卡)
            {
                // A parameter card also shows only its kind, labelled ValueCard, and the system
                // code.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
            }
            //回收卡
            else if (clsCardEntity.m_iCardKind == (int)CardKind.回收卡)
            {
                // A 回收卡 is shown with the QueryCard label, the same pairing the combo uses at
                // index 4.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                // The query flag is cast to int and shown by name through BrushFlagToName.
                lstItem.SubItems.Add(AccountEntityCtr.BrushFlagToName((int)clsCardEntity.m_clsOtherPara.m_iQueryFlag));


                // With the flag BrushFlag.Promotion, only the kind, code and flag rows appear; any
                // other flag adds the meter number, system limits and the values read from the
                // card.
                if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != (int)BrushFlag.Promotion)
                {
                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                    // The meter number is padded to six digits, as in the sell list.
                    lstItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                    // The saving number is shown as a plain int, without units.
                    lstItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                    lstItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                    lstItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                    lstItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus1").Trim());
                    // The motor status is shown by name through GetFlagToName.
                    lstItem.SubItems.Add(AccountEntityCtr.GetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                }
            }
            else
            {
                // Any kind not matched above, including -1, is shown as UnknowCard.
                lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
            }
        }

        #endregion
        /******************************** 重写卡片读写界面 ********************************/


        /******************************** 重写客户服务系统界面 ********************************/
        #region 重写客户服务系统界面

        /// <summary>
        /// 取得单位
        /// </summary>
        /// <returns>单位</returns>
        public override string GetUnits()
        {
            // Returns Units4, the same unit used by the amount labels on the other forms.
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }

        /// <summary>
        /// 格式化金额
        /// </summary>
        /// <param name="dValue">值</param>
        /// <returns>格式化后的字符串</returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are shown as whole numbers, e.g. 1234.4 becomes "1234", matching the F0
            // rounding in FormatEntity.
            return dValue.ToString("F0");
        }

        #endregion
        /******************************** 重写客户服务系统界面 ********************************/

        #endregion
    }
}
