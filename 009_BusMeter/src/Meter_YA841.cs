/*
 * Adapts the shared meter base class to one card meter model by overriding the setup, validation
 * and card-building hooks of the price, account-kind, sell and card-issuing forms. Labels and
 * messages come from m_clsIniFile keys. Records are read and checked through m_clsDbOperate, with
 * account kinds limited to AK_MeterId 5 to 8, and a new kind must take an unused operating block
 * from 1 to 4. The fixed table m_iAmount ties the sell path together: SetFormView offers its
 * amounts, and GetCardEntity(frmSellDef...) uses GetLevel to write the chosen amount's index into
 * the parameter group of the kind's block. GetAccountEntity later maps a level read back from the
 * card to an amount, or takes status and balance from the card when it carries meter readings.
 * Card issuing builds a CardEntity from the kind's stored system parameters and the form's date
 * and time, and FillView lists the fields of the chosen card kind.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// 电表YA841
    /// </summary>
    public sealed class Meter_YA841 : Meter_Base
    {
        /// <summary>
        /// Fifteen purchase amounts in ascending order, where the position of an amount is its
        /// purchase level. SetFormView lists them in the sell form's amount combo.
        /// GetCardEntity(frmSellDef...) turns a charge amount into its index through GetLevel.
        /// GetAccountEntity indexes this array with the level read back from a card, so that level
        /// has to lie between 0 and 14.
        /// </summary>
        private int[] m_iAmount;

        /// <summary>
        /// Builds the amount table once per instance; no other member of the class assigns
        /// m_iAmount afterwards.
        /// </summary>
        public Meter_YA841()
        {
            // Changing, adding or reordering an entry here needs the same change in GetLevel's
            // switch and in the fixed count of 15 used by SetFormView's loop, because all three
            // assume this exact layout.
            m_iAmount = new int[]
                {0,1,5,10,20,30,40,50,80,100,200,300,400,500,600};
        }

      /// <summary>
      /// Inverse of m_iAmount: returns the index at which an amount sits, so 30 gives 5 and 600
      /// gives 14. Amounts not in the table, such as 25 or 81, fall to the default branch and give
      /// -1. Callers pass the charge amount after an int cast, which drops any fraction first, so
      /// 80.9 becomes 80 and maps to level 8.
      /// </summary>
      private int GetLevel(int iAmount)
        {
            switch (iAmount)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 5:
                    return 2;
                case 10:
                    return 3;
                case 20:
                    return 4;
                case 30:
                    return 5;
                case 40:
                    return 6;
                case 50:
                    return 7;
                case 80:
                    return 8;
                case 100:
                    return 9;
                case 200:
                    return 10;
                case 300:
                    return 11;
                case 400:
                    return 12;
                case 500:
                    return 13;
                case 600:
                    return 14;
                default:
                    break;
            }
            // Reached only for amounts with no matching case; -1 is not a valid index into
            // m_iAmount.
            return -1;
        }

        #region Bus.Meter.Meter_Base重写方法

        #region frmPriceDef表单

        /// <summary>
        /// 设置价格定义表单
        /// </summary>
        /// <param name="frmPriceDef">价格定义表单</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // 不显示第二种价格
            frmPriceDef.grpPrice2.Visible = false;
            // 不显示结算日
            frmPriceDef.grpDate.Visible = false;
            // 不显示囤积自动结转金额
            frmPriceDef.grpEleLevel.Visible = false;
            // 设置第二种价格单位
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // The second other-price label, the first price label and the base price label all
            // read the same Units12 key as the first, so all four show one unit text. The second
            // price group is hidden, but its label is still filled.
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // 设置价格1单位
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // 设置底价单位
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // 设置第一次售电价格框位置
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
            // 设置确定按钮位置
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            // 设置取消按钮位置
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);
            // 不显示价格精度
            frmPriceDef.lblPriceLen.Visible = false;
            // The precision label and combo are hidden, yet index 0 is selected below, which fixes
            // the precision choice that the user can no longer change on this form.
            frmPriceDef.cboPriceLen.Visible = false;
            // 设置价格精度
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 检查文本框
        /// </summary>
        /// <param name="frmPriceDef">价格定义表单</param>
        /// <returns></returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // 检查合法值
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // Only txtPrice1 is range-checked here, and the limit is appended to the ini
                // message text. The parse runs before the comparison, so empty or non-numeric text
                // raises FormatException instead of reaching this message.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // A value such as 1000 stops validation here; 999.99 itself passes because the
                // test is strictly greater than.
                return false;
            }
            // No other price box is validated by this override.
            return true;
        }

        /// <summary>
        /// Rounds four price fields to two decimals by formatting with F2 and parsing the result
        /// back, so 3.14159 becomes "3.14" and then 3.14. Both the formatting and the parse use the
        /// current culture, so the round trip reads its own output. Price1 is rounded here although
        /// CheckInputKey does not list txtPrice1.
        /// </summary>
        public override void FormatEntity(ref Bus.Entity.PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// Applies CheckBit with 2 to the base price box and the two other-price boxes, and returns
        /// false when CheckBit returns true for the box being typed in. Any other box, including
        /// txtPrice1, gets true without a check. Boxes are matched by their Name strings, not by
        /// reference.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // 底价
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                    return false;
            }
            // 第一种价格
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                    return false;
            }
            // 第二种价格
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2))
                    return false;
            }
            return true;
        }

        #endregion

        #region AccountKindinfo表单

        /// <summary>
        /// 设置账户类型表单
        /// </summary>
        /// <param name="frmAccountDef">账户类型表单</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first, so any property it sets that is also set below ends with
            // this method's value; keep that order. After the key is loaded, the txtId lookup
            // tells edit from new: an existing AccountKind id locks the block choice, while a new
            // id unlocks it and fills a default limit, area code and a name copied from the meter
            // kind combo. The remaining lines set the Units2 labels, lock the strong prompt and
            // carry-over fields, and hide the maximum amount and meter number controls.
            base.SetViewForm(frmAccountDef);
            // 清空表计号
            frmAccountDef.cboMeterNum.Items.Clear();
            // 清空操作模块
            frmAccountDef.cboBlock.Items.Clear();
            // 添加1#模块
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            // 添加2#模块
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            // 添加3#模块
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            // 添加4#模块
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            // 获得第一条记录,读取密钥
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("AccountKind",
                "*", "AK_MeterId", " in ", "(5,6,7,8)", "order by AK_Id"))
            {
                // All account kinds in the AK_MeterId 5 to 8 group share one key. When any such
                // row exists, the row with the lowest AK_Id supplies it. The key is shown as eight
                // digits with leading zeros, so 1234 becomes "00001234", and it is masked and
                // locked.
                if (dbReader.Read())
                {
                    // 赋值密钥
                    frmAccountDef.txtSysPsw.Text =
                        ((int) dbReader["AK_SysPsw"]).ToString("D8").Trim();
                    // 隐藏密钥
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    // 密钥不可修改
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    // No account kind of this group exists yet, so a fixed default key is offered.
                    // Once a kind has been saved, later calls find a row and show the stored key
                    // instead.
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    // A PasswordChar of '\0' turns masking off, so the default key is readable
                    // even if an earlier call on the same form set the mask.
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    // Enabled so that the default key can be replaced before the first kind is
                    // saved.
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }
            // 如果是修改,那么操作模块不可选
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", 
                frmAccountDef.txtId.Text.Trim()))
            {
                //操作模块不可选
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                // 操作模块可选
                frmAccountDef.cboBlock.Enabled = true;
                // 限定金额
                frmAccountDef.txtLimitAmount.Text = "999";
                // 设置区域码
                frmAccountDef.txtSysCode.Text = "7781";
                // 账户类型名称取表计类型
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // 设置限定金额单位
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // 限定金额可以修改
            frmAccountDef.txtLimitAmount.Enabled = true;
            // 设置囤积金额单位
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // 囤积金额可以修改
            frmAccountDef.txtStoredAmount.Enabled = true;
            // 设置弱提醒金额单位
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // 弱提醒金额可以修改
            frmAccountDef.txtWeakPrompt.Enabled = true;
            // 设置透支金额单位
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // 透支金额可以修改
            frmAccountDef.txtOverFlat.Enabled = true;
            // 强提醒金额单位
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // 强提醒金额不可以修改
            frmAccountDef.txtStrongPrompt.Enabled = false;
            // 设置自动结转单位
            frmAccountDef.lblEleLevelUnits.Text = "";
            // 自动结转金额不可以修改
            frmAccountDef.txtEleLevel.Enabled = false;
            // 隐藏最大电量
            frmAccountDef.lblMaxAmount.Visible = false;
            // 隐藏最大电量单位
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            // 隐藏最大电量
            frmAccountDef.txtMaxAmount.Visible = false;
            // 区域码可以修改
            frmAccountDef.txtSysCode.Enabled = true;
            //隐藏表计号
            frmAccountDef.cboMeterNum.Visible = false;
            //隐藏表计号文本框
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 检查账户类型文本框
        /// </summary>
        /// <param name="frmAccountDef">账户类型表单</param>
        /// <returns></returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // 查询操作模块
            string[] strField = {"AccountKind"};
            // The arrays line up by position: each index pairs a field, an operator and a value,
            // and strLogical holds the word between one pair and the next, empty after the last.
            // Here that means AK_MeterId in the group, and AK_Block equal to the selected block.
            // strField holds the table name passed to CheckRecord.
            string[] strCondition1 = {"AK_MeterId", "AK_Block"};
            // SelectedIndex + 1 turns the combo position into the stored block number, so position
            // 2 queries block "3"; with nothing selected, -1 + 1 gives "0".
            string[] strValue = {"(5,6,7,8)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString()};
            string[] strLogical = {"and", ""};
            string[] strOperate = {" in ", "="};
            // The duplicate-block test applies only to a new kind. When txtId already names an
            // AccountKind row, SetViewForm has locked the block combo and this check is skipped,
            // so editing a kind does not collide with its own record.
            if ((!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", 
                "=", frmAccountDef.txtId.Text.Trim())) && 
                m_clsDbOperate.CheckRecord(
                strField, strCondition1, strOperate,strValue, strLogical))
            {
                // 操作模块唯一,不允许重复定义
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Each failed check shows one message and returns at once, so only the first
                // problem, in this order, is reported.
                return false;
            }
            // 检查合法值,限定金额
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999)
            {
                // The limits use strictly greater than: a limit amount of 999 passes and 1000
                // fails. The three amounts below are capped at 99 in the same way.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999",
                                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查合法值,囤积金额
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99",
                                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查合法值,弱提醒金额
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99",
                                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查合法值,透支金额
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99",
                                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查区域码
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // An empty area code is caught here because the int.Parse below would throw on
                // empty text.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查区域码合法性
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                // Only the upper bound of 9999 is enforced, which fits the four digits FillView
                // prints with D4; non-digit text still makes int.Parse throw.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查密钥
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                // An empty key gets its own message before the length test below.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // 检查密钥合法性
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                // The key must be exactly eight characters long, the width SetViewForm produces
                // with D8; this test counts characters and does not test for digits.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Every check passed, and the block uniqueness query ran before any field was parsed.
            return true;
        }

        /// <summary>
        /// Rounds the four amounts to whole numbers through an F0 format and a parse, so 12.6 is
        /// stored as 13. These are the same four fields that CheckInputKey passes to CheckBit with
        /// 0.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// Follows the same pattern as the price form, with 0 passed to CheckBit for the limit,
        /// overdraft, stored and weak prompt boxes. The area code, key and any other box return
        /// true unchecked.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // 限定金额
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            // 透支金额
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            // 囤积金额
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            // 弱提醒金额
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                    return false;
            }
            // Boxes other than the four amount boxes reach this line and are accepted.
            return true;
        }
        #endregion

        #region SellCardInfo表单

        /// <summary>
        /// 设置售电卡表单
        /// </summary>
        /// <param name="frmSellDef">售电卡表单</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first. The list is then cleared completely, columns included,
            // before eight columns are added. The sub-items added for the account row below follow
            // this column order, so both must change together. txtUserId must hold an integer, or
            // the int.Parse below throws.
            base.SetFormView(frmSellDef);
            // 清空账户列表
            frmSellDef.lstvAccount.Clear();
            // 账户信息,用户编号
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // 账户类型
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // 增加移动标志列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            // 增加卡内余额列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 130);
            // 增加表计号列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            // 增加账户余额列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 150);
            // 增加表计状态列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            // 增加透支标志列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            // 增加停送电标志列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            // 增加其他状态列
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
            // Joins UserInfo, Account and Price on U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = the selected kind id, U_Id = the user id and AC_Enabled = 1, all
            // linked with and. The first two values are column names; the rest are literal values.
            string[] strField = { "*" };
            string[] strTable = {"UserInfo", "Account", "Price"};
            string[] strCondition = {"U_Id", "AC_PriceId", "P_AccKindId","U_Id", "AC_Enabled"};
            string[] strValue = {"AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1"};
            string[] strLogical = {"and", "and", "and", "and", ""};
            string[] strOperate = {"=", "=", "=", "=", "="};
            // Sorting by U_Id only orders the rows; the reader below shows just the first one.
            string strSql = "order by U_Id";
            // 取得账户记录
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(strTable, strField, strCondition, strOperate, strValue,strLogical, strSql))
            {
                // At most one account row is shown. With no enabled account for this user and
                // kind, the list keeps its columns and gets no items.
                if (dbReader.Read())
                {
                    // 显示第一个账户
                    ListViewItem litvItem = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName((int) dbReader["AC_BrushFlag"]).Trim());
                    // The raw AC_BrushFlag integer is kept in Tag, so the numeric flag stays
                    // available from the item while the visible text is the translated name.
                    litvItem.Tag = (int) dbReader["AC_BrushFlag"];
                    // Card and account balances are shown as whole numbers through F0.
                    litvItem.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // The meter number is padded to seven digits, so 42 appears as "0000042".
                    litvItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    litvItem.SubItems.Add(double.Parse(dbReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    litvItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int) dbReader["AC_MotStatus"]).Trim());
                    litvItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int) dbReader["AC_OverFlat"]).Trim());
                    litvItem.SubItems.Add(AccountEntityCtr.ElectricToName((int) dbReader["AC_Electric"]).Trim());
                    // The last column is filled from AC_OtherFlag.
                    litvItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int) dbReader["AC_OtherFlag"]).Trim());
                }
            }
            // 隐藏充值金额文本框
            frmSellDef.txtAmount.Visible = false;
            // 充值金额文本框不可用
            frmSellDef.txtAmount.Enabled = false;
            // 金额文本框不可用
            frmSellDef.txtMoney.Enabled = false;
            // 显示充值金额组合框
            frmSellDef.cboAmount.Visible = true;
            // 充值金额组合框可用
            frmSellDef.cboAmount.Enabled = true;
            // 设置充值金额单位
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // 清除组合框选项
            frmSellDef.cboAmount.Items.Clear();
            // 显示充值金额
            for (int i = 0; i < 15; i++)
            {
                // Entry i of the combo is m_iAmount[i], so a combo position equals the purchase
                // level that GetLevel later computes from the chosen amount; entry 8 shows "80".
                // The loop bound 15 is the table length written out.
                frmSellDef.cboAmount.Items.Add(m_iAmount[i].ToString());
            }
        }

        /// <summary>
        /// 检查用户卡或新卡
        /// </summary>
        /// <param name="frmSellDef">售电卡表单</param>
        /// <param name="clsCardEntity">读取的卡片信息类</param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Decides whether a card read in the sell form fits this user. Kind 0 passes only when
            // the user has no enabled account in the AK_MeterId 5 to 8 group. Kind 1 passes only
            // when the card's meter number equals the stored AC_MeterNo. Every other kind fails.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            //表计号字段
            string strIdKey = "AC_MeterNo";
            // 查询语句
            string[] strTable = { "UserInfo", "Account", "Price", "AccountKind" };
            // Compared with SetFormView's query, this join adds AccountKind through P_AccKindId =
            // AK_Id and restricts AK_MeterId to the group, so accounts under other meter types do
            // not count.
            string[] strCondition = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId",
                                        "U_Id", "AC_Enabled"};
            string[] strValue = {"AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)",
                                    iUserId.ToString(), "1"};
            string[] strOperate = { "=", "=", "=", " in ", "=","=" };
            string[] strLogical = { "and", "and", "and", "and", "and", "" };
            // m_iCardKind follows the codes of GetCardEntity(frmCardDef) and the sell path: 0 for
            // a new card and 1 for a user card.
            if (clsCardEntity.m_iCardKind == 0)
            {
                // 新卡不允许存在记录
                if (m_clsDbOperate.CheckRecord(strTable, strCondition, strOperate,
                    strValue, strLogical))
                {
                    // A blank card is refused when the user already has an enabled account in this
                    // group.
                    return false;
                }
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                //卡片中的表计号与数据库记录不一致返回FALSE
                if (clsCardEntity.m_iMeterNo != 
                    int.Parse(m_clsDbOperate.GetFieldValue(strTable, strIdKey, strCondition,
                                                           strOperate, strValue, strLogical, "-1")))
                {
                    // The looked-up AC_MeterNo text, fetched with "-1" as the last argument, is
                    // parsed and compared with the card's number. A card holding 1234 against a
                    // stored 1235 is refused, and text int.Parse cannot read throws.
                    return false;
                }
            }
            else
            {
                // Any card kind other than 0 or 1, such as a set or clear card, is refused for
                // selling.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查文本框
        /// </summary>
        /// <param name="frmSellDef">售电卡表单</param>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // 最大充值金额
            double dMaxAmount =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                    "AK_Name", "=", m_clsDbOperate.ToDbString(
                    frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The maximum comes from AK_LimitAmount of the kind whose AK_Name equals the combo
            // text. With a limit of 999, an entry of 999 passes and 1000 shows the message with
            // the limit appended.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dMaxAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") +
                    dMaxAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置卡参数
        /// </summary>
        /// <param name="frmSellDef">售电卡表单</param>
        /// <param name="clsDetailEntity">交易记录类</param>
        /// <param name="iMeterNo">表计号</param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // 定义卡对象
            CardEntity clsCardEntity = new CardEntity();
            // 表计号
            clsCardEntity.m_iMeterNo = iMeterNo;
            // 卡类型:用户卡
            clsCardEntity.m_iCardKind = 1;
            // 操作模块
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_Block", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // 系统密钥
            clsCardEntity.m_clsSystemPara.m_iSysPsw =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(
                frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // 根据读卡模块定义读卡参数
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                // 购电档位
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel =
                    GetLevel((int)clsDetailEntity.ChargeAmount);
                // 囤积购电次数
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = 
                    clsDetailEntity.SavingNo;
           }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                // 购电档位
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel =
                    GetLevel((int)clsDetailEntity.ChargeAmount);
                // 囤积购电次数
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = 
                    clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                // 购电档位
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel =
                    GetLevel((int)clsDetailEntity.ChargeAmount);
                // 囤积购电次数
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = 
                    clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                // 购电档位
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel =
                    GetLevel((int)clsDetailEntity.ChargeAmount);
                // 囤积购电次数
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo =
                    clsDetailEntity.SavingNo;
            }
            // The returned card is a user card (kind 1) carrying the meter number and the block
            // and key of the selected kind. Only the parameter group of that block receives the
            // saving level from GetLevel and the saving count. A charge of 80 gives level 8, while
            // a charge not in m_iAmount gives -1. A block outside 1 to 4 leaves every group
            // untouched.
            return clsCardEntity;
        }

        /// <summary>
        /// 获得新的表计号
        /// </summary>
        /// <param name="frmSellDef">售电卡界面传递对象</param>
        /// <returns></returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Returns the existing meter number when the user already has an enabled account in
            // the AK_MeterId 5 to 8 group; otherwise it derives a new number. txtUserId must parse
            // as an integer.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            Random clsRandom;
            int iDie;
            int iMaxNo;
            // 查询语句
            string[] strField = { "*" };
            string[] strTable = { "UserInfo", "Account", "Price", "AccountKind" };
            // This is the same join and filter as CheckNewCard, read here through GetRecord so
            // that the full row is available.
            string[] strCondition = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId",
                                        "U_Id", "AC_Enabled"};
            string[] strValue = {"AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", 
                                    iUserId.ToString(), "1"};
            string[] strOperate = { "=", "=", "=", " in ", "=","=" };
            string[] strLogical = { "and", "and", "and", "and", "and", "" };
            string strSql = "order by U_Id";
            // 取得账户记录
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord(strTable, strField, strCondition,
                strOperate, strValue, strLogical, strSql))
            {
                // The first matching row decides: its AC_MeterNo is returned unchanged and no
                // random draw happens.
                if (dbReader.Read())
                {
                    // 已有账户,返回原表计号
                    iMaxNo = (int)dbReader["AC_MeterNo"];
                    return iMaxNo;
                }
            }
            // 定义随机数
            clsRandom = new Random();
            // Next(25) yields 0 to 24, so the base is a multiple of 2000 from 0 to 48000; a draw
            // of 3 gives 6000.
            iDie = clsRandom.Next(25) * 2000;
            // 获得表计号编号，0000 -48000
            iMaxNo = (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iDie) + 1;
            // The result is one more than what GetMaxValue returns for AC_MeterNo with that base.
            // A new Random object is made on each call.
            return iMaxNo;
        }

        /// <summary>
        /// 写卡金额
        /// </summary>
        /// <param name="frmSellDef">售电卡界面</param>
        /// <returns></returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the amount text parsed as a double, with no rounding and no level lookup;
            // CheckText(frmSellDef) compares the same text to the kind's limit.
            return (double.Parse(frmSellDef.txtAmount.Text.Trim()));
        }

        /// <summary>
        ///  获得账户对象
        /// </summary>
        /// <param name="clsCardEntity">卡片对象</param>
        /// <param name="iAccKindId">账户类型</param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // 记录账户信息
            AccountEntity clsAccEntity = new AccountEntity();
            // 操作模块
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
                     "AK_Id", "=", iAccKindId.ToString(), "-1"));
            // 查询语句
            // 获得用户编号
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", 
                "=",clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // The user id comes from the first enabled Account row whose AC_MeterNo equals the
                // card's meter number.
                if (dbReader.Read())
                {
                    clsAccEntity.UserId = int.Parse(dbReader["AC_UserId"].ToString());
                }
                else
                {
                    // With no such account the user id is -1, and that value is then used as a
                    // literal in the join below.
                    clsAccEntity.UserId = -1;
                }
            }
            // 通过用户编号获得账户信息
            string[] strTable = { "UserInfo", "Account", "Price" };
            // The join has the same shape as SetFormView's, filled with this kind id and the user
            // id found above.
            string[] strCondition = {
                                        "U_Id",
                                            "AC_PriceId",
                                            "P_AccKindId",
                                        "U_Id", "AC_Enabled"};
            string[] strValue = {"AC_UserId",
                                            "P_Id",
                                            iAccKindId.ToString(),
                                            clsAccEntity.UserId.ToString(),
                                        "1"};
            string[] strLogical = { "and", "and", "and", "and", "" };
            string[] strOperate = {
                                      "=",
                                          "=",
                                          "=",
                                      "=", "="};
            // 获得账户基本信息
            clsAccEntity.Id = int.Parse(
                m_clsDbOperate.GetFieldValue(strTable, "AC_Id", strCondition,
                strOperate, strValue, strLogical, "-1"));
            // AC_Id and P_Id are read by two separate lookups over the same join. Both pass "-1"
            // as the last argument, and both text results go through int.Parse.
            clsAccEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id", 
                                                strCondition, strOperate, strValue, strLogical, "-1"));
            // 表计号
            clsAccEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // 通过账户ID获得账户状态
            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Account",
                "*", "AC_Id", "=", clsAccEntity.Id.ToString(), "order by  AC_Id"))
            {
                // Loads state and amounts from the Account row with this AC_Id. If no row is read,
                // these fields keep whatever the new AccountEntity held. These are the database
                // values before the card's own data is applied below.
                if (dbReader.Read())
                {
                    // 状态与金额
                    clsAccEntity.MotStatus = (int)dbReader["AC_MotStatus"];
                    clsAccEntity.OverFlat = (int)dbReader["AC_OverFlat"];
                    clsAccEntity.Electric = (int)dbReader["AC_Electric"];
                    clsAccEntity.OtherFlag = (int)dbReader["AC_OtherFlag"];
                    // The balance and start code are converted through their text with
                    // double.Parse. The flag casts unbox directly, so those columns must come back
                    // as 32-bit integers.
                    clsAccEntity.LeaveAmount = double.Parse(dbReader["AC_LeaveAmount"].ToString());
                    clsAccEntity.Enabled = (int)dbReader["AC_Enabled"];
                    // The meter serial is kept as trimmed text.
                    clsAccEntity.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                    clsAccEntity.StartCode = double.Parse(dbReader["AC_StartCode"].ToString());
                }
            }
            // 根据操作模块设置返写参数
            if (iBlock == 1)
            {
                // 移动标志
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                // A return flag of 1 means the card carries readings in this block. They replace
                // the stored status flags, and the card's amount replaces the stored balance.
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                    // The card's amount carries no sign here, and OverFlat decides it: 25 with
                    // OverFlat 0 stays 25, and with OverFlat 1 it becomes -25.
                    if (clsAccEntity.OverFlat == 0)
                        clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    // No purchase remains on the card in this case, so CardLeave is 0.
                    clsAccEntity.CardLeave = 0;
                }

                else
                {
                    // Otherwise CardLeave is the amount at the card's saving level, so level 8
                    // gives 80; the level has to lie between 0 and 14.
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 2)
            {
                // 移动标志
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                // Blocks 2 to 4 repeat the block 1 logic on m_clsMeterPara2, 3 and 4; a change to
                // one branch needs the same change in the others.
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccEntity.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
                    if (clsAccEntity.OverFlat == 0)
                        clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }

                else
                {
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 3)
            {
                // 移动标志
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccEntity.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
                    if (clsAccEntity.OverFlat == 0)
                        clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }

                else
                {
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 4)
            {
                // 移动标志
                clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (clsAccEntity.BrushFlag == 1)
                {
                    clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccEntity.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
                    if (clsAccEntity.OverFlat == 0)
                        clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccEntity.CardLeave = 0;
                }

                else
                {
                    clsAccEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel];
                }
            }
            // If iBlock is not between 1 and 4, this method does not assign BrushFlag or
            // CardLeave.
            return clsAccEntity;
        }
        #endregion

        #region CardInfo的Load_Event

        /// <summary>
        /// 设置发卡界面
        /// </summary>
        /// <param name="frmCardDef">发卡界面</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The card kinds are added in a fixed order, and GetCardEntity(frmCardDef) maps their
            // positions to card kind codes; inserting or moving an item here shifts that mapping.
            base.SetViewForm(frmCardDef);
            // 清空
            frmCardDef.cboCardKind.Items.Clear();
            // 添加新卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            // 添加设置卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            // 添加清零卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            // 添加检定卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            // 添加状态卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            // 添加赊欠卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            // 添加校时卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            // 添加结算卡
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            // 选中第一个卡类型
            if (frmCardDef.cboCardKind.Items.Count > 0)
                frmCardDef.cboCardKind.SelectedIndex = 0;
        }

        /// <summary>
        /// 建卡操作
        /// </summary>
        /// <param name="frmCardDef">发卡界面</param>
        /// <returns>卡对象</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // 定义卡对象
            CardEntity clsCardEntity = new CardEntity();
            // 读取账户类型所在的操作模块
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // All system parameters come from the AccountKind row whose id NameToId returns for
            // txtAccountKind, and each value is a separate lookup that is trimmed and parsed. The
            // meter kind set after them is (block − 1) shifted left by four: block 1 gives 0, 2
            // gives 16, 3 gives 32 and 4 gives 48.
            clsCardEntity.m_iOperateBlock =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 设定系统参数
            // 读取账户类型密码
            clsCardEntity.m_clsSystemPara.m_iSysPsw =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 客户区域码
            clsCardEntity.m_clsSystemPara.m_iSysCode =
                int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 限定金额
            clsCardEntity.m_clsSystemPara.m_dLimitAmount =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 囤积金额
            clsCardEntity.m_clsSystemPara.m_dStoredAmount =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 弱提示金额
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 透支金额
            clsCardEntity.m_clsSystemPara.m_dOverFlat =
                double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
                "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // 表计种类
            clsCardEntity.m_clsSystemPara.m_iMeterKind =
                ((clsCardEntity.m_iOperateBlock - 1) << 4);
            // 设置校时参数
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            // The date parts come from dtpDate and the time parts from dtpTime; only the date of
            // one picker and the time of the other are used.
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Combo positions 0 to 7 map to kind codes 0, 2, 3, 4, 5, 6, 7 and 10. Code 1, the
            // user card, is not offered here; GetCardEntity(frmSellDef...) produces it. No
            // selection (-1), or any other index, gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    // 新卡
                    clsCardEntity.m_iCardKind = 0;
                    break;
                case 1:
                    // 设置卡
                    clsCardEntity.m_iCardKind = 2;
                    break;
                case 2:
                    // 清零卡
                    clsCardEntity.m_iCardKind = 3;
                    break;
                case 3:
                    // 检定卡
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:
                    // 状态卡
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 5:
                    // 赊欠卡
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 6:
                    // 校时卡
                    clsCardEntity.m_iCardKind = 7;
                    break;
                // Position 7 maps to code 10, not 8.
                case 7:
                    // 结算卡
                    clsCardEntity.m_iCardKind = 10;
                    break;
                default:
                    // 未知卡
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            // Every parameter is filled whatever kind was chosen; FillView decides which of them
            // are shown.
            return clsCardEntity;
        }

        /// <summary>
        /// 填充产生卡片信息
        /// </summary>
        /// <param name="frmCardDef">发卡界面</param>
        /// <param name="clsCardEntity">卡片对象</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // 清空显示内容
            frmCardDef.lstvCardInfo.Items.Clear();
            // Rebuilds the list from the card kind code. Each case first adds a card-kind row,
            // then the parameters that kind carries. The codes are those of
            // GetCardEntity(frmCardDef), plus 1 for a user card.
            switch (clsCardEntity.m_iCardKind)
            {
                // For a new card only its kind row is added.
                case 0:
                    // 卡类型
                    ListViewItem litvNewCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvNewCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                // Code 1, the user card, also shows only its kind row.
                case 1:
                    // 卡类型
                    ListViewItem litvUserCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvUserCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // A set card shows the full system parameters: area code, key, overdraft, weak
                // prompt, limit and stored amounts.
                case 2:
                    // 卡类型
                    ListViewItem litvSetCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvSetCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    // 客户区域码
                    ListViewItem litvSysCode = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The area code is padded to four digits, so 781 shows as "0781".
                    litvSysCode.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    // 系统密钥
                    ListViewItem litvSysPsw = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    // The key appears in this list as eight padded digits with no masking.
                    litvSysPsw.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    // 透支金额
                    ListViewItem litvOverFlat = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    // The four amounts are printed as whole numbers with F0, followed by the
                    // Units2 text, so an overdraft of 50 shows as "50" and the unit.
                    litvOverFlat.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    // 弱提示金额
                    ListViewItem litvWeakPromte = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    litvWeakPromte.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    // 限定金额
                    ListViewItem litvLimitAmount = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    litvLimitAmount.SubItems.Add(
                        (clsCardEntity.m_clsSystemPara.m_dLimitAmount).ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    // 囤积金额
                    ListViewItem litvStoredAmount = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    litvStoredAmount.SubItems.Add(
                        (clsCardEntity.m_clsSystemPara.m_dStoredAmount).ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    break;
                // Clear, check, status, credit and clearing cards each show only their kind and
                // area code.
                case 3:
                    // 卡类型
                    ListViewItem litvClearCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvClearCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    // 客户区域码
                    ListViewItem litvSysCode1 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    litvSysCode1.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 4:
                    // 卡类型
                    ListViewItem litvCheckCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvCheckCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    // 客户区域码
                    ListViewItem litvSysCode2 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    litvSysCode2.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 5:
                    // 卡类型
                    ListViewItem litvStatusCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvStatusCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    // 客户区域码
                    ListViewItem litvSysCode3 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    litvSysCode3.SubItems.Add
                        (clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 6:
                    // 卡类型
                    ListViewItem litvValueCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvValueCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    // 客户区域码
                    ListViewItem litvSyCode4 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    litvSyCode4.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // A time card adds the six date and time parts from m_clsTimePara, with row
                // captions taken from Units21 to Units26. The parts are printed without padding,
                // so 5 minutes shows as "5".
                case 7:
                    // 卡类型
                    ListViewItem litvTimeCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvTimeCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    // 客户区域码
                    ListViewItem litvSysCode5 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    litvSysCode5.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    // 年
                    ListViewItem litvYear = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    litvYear.SubItems.Add(
                        clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    // 月
                    ListViewItem litvMonth = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    litvMonth.SubItems.Add(
                        clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    // 日
                    ListViewItem litvDay = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    litvDay.SubItems.Add(
                        clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    // 时
                    ListViewItem litvHour = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    litvHour.SubItems.Add(
                        clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    // 分
                    ListViewItem litvMinute = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    litvMinute.SubItems.Add(
                        clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    // 秒
                    ListViewItem litvSecond = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    litvSecond.SubItems.Add(
                        clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                // Code 10 shows the ClearingCard text, which is a separate key from the ClearCard
                // text used for code 3.
                case 10:
                    // 卡类型
                    ListViewItem litvClearCard1 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvClearCard1.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                    // 客户区域码
                    ListViewItem litvSysCode6 = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    litvSysCode6.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // Any other code, including -1 from an unmatched combo position, shows the
                // UnknowCard text.
                default:
                    // 卡类型
                    ListViewItem litvUnknowCard = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    litvUnknowCard.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// 获得基本单位
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // Units2 is the same unit text used for the amount labels and list columns elsewhere
            // in this class.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        #endregion

        /// <summary>
        /// 格式化显示金额
        /// </summary>
        /// <param name="dValue">金额值</param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are shown without decimals, so 12.7 appears as "13", in line with the F0
            // rounding used by the FormatEntity override for account kinds.
            return dValue.ToString("F0");
        }
        #endregion

    }
}
