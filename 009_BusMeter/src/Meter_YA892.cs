/*
 * Adapts the shared price, account-kind, selling and card-issuing screens to one meter model by
 * overriding Meter_Base hooks. For each screen, a set-view method shows, hides, moves and labels
 * controls, a check method validates the text before saving, and a format method rounds entity
 * values. The sell and card screens then build a CardEntity from the form and the database, and
 * GetAccountEntity turns a card that was read back into an AccountEntity. Captions and messages
 * come from the inherited ini reader m_clsIniFile and records come from the inherited
 * m_clsDbOperate. Every reader returned by m_clsDbOperate is disposed in a finally or using block,
 * so a parse failure still releases it.
 */
using System;
using Brametia.Files;
using App.View;
using Bus.Entity;
using Bus.Public;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Data.Common;
namespace Bus.Meter
{
    /// <summary>
    /// Sealed, so nothing derives further; every method below overrides a Meter_Base member, and
    /// callers holding a Meter_Base reference reach this code through virtual dispatch.
    /// </summary>
    public sealed class Meter_YA892 : Meter_Base 
    {
        #region 与价格相关

        /// <summary>
        /// Lays out the price form for three prices and two Ton quantities. It hides the level and
        /// date groups, shows the third price, third base and second Ton controls, labels the
        /// fields from the ini file, and then moves the groups and buttons to fixed Y positions.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //隐藏不需要的控件
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;

            //显示需要的控件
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

            //设置界面控件单位
            frmPriceDef.lblPriceUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits3.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();

            //设置控件位置
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);

            //设置年月日分秒
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        /// <summary>
        /// Validates the price form in a fixed order and stops at the first failure, showing the
        /// frmPriceDef ini message for that rule with the limit appended where there is one. The
        /// fields go straight into double.Parse, so they must already hold numeric text when this
        /// runs.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            //检查价格上限
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.9)
            {
                // The bound is strict: 999.9 passes and 999.95 fails. The same bound is applied to
                // the second and third prices further down.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.9"
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查价格的最低基值2
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                // Trim makes text of only spaces count as blank, so "  " shows Message20 just like
                // an empty box.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message20")
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查价格上限2
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "999.9"
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查价格的最低基值3
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                // The third base gets the same blank test as the second, with its own message,
                // Message21.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message21")
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查价格上限3
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "999.9"
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
             //检查阶梯量上限1
            if (double.Parse(frmPriceDef.txtTon1.Text) > 255)
            {
                // Ton values may reach 255 inclusive, so 255 passes and 255.5 fails. The Ton
                // fields are rounded to whole numbers later in FormatEntity.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "255"
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //检查阶梯量上限2
            if (double.Parse(frmPriceDef.txtTon2.Text) > 255)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "255"
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            //检查价格2
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                // The zero tests run after the upper-bound tests. A second price of 0 therefore
                // passes the 999.9 check and is rejected here with Message31.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message31")
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
             //检查价格3
            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message32")
                   , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds each price-form value by formatting it as text and parsing it back. Bases, others
        /// and prices keep one decimal, so 1.26 becomes "1.3" and then 1.3. Ton values keep none,
        /// so 12.6 becomes 13. Both steps use the current culture, so the text round-trips whatever
        /// the decimal separator is.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            //格式化价格数据，保留一位小数
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F1"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F1"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F1"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F1"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F1"));
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
            //格式化数据，保留一位小数
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F1"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F1"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F1"));
        }

        /// <summary>
        /// 判断输入的键值东西
        /// </summary>
        /// <param name="frmPriceDef"></param>
        /// <param name="txtTextBox"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Returns false as soon as the box being edited is one of the listed fields and the
            // base CheckBit test for it returns true. Base and other fields pass argument 1 and
            // Ton fields pass 0, matching the one and zero decimals that FormatEntity keeps. Boxes
            // are matched by Name, and any box not listed, including the price boxes, returns
            // true.
            if((frmPriceDef.txtBase1.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 1)== true))
            {
                return false;
            }
             if((frmPriceDef.txtBase2.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 1)== true))
            {
                return false;
            }
              if((frmPriceDef.txtBase3.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 1)== true))
            {
                return false;
            }
               // The two Ton boxes use argument 0 rather than 1.
               if((frmPriceDef.txtTon1.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 0)== true))
            {
                return false;
            }
              if((frmPriceDef.txtTon2.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 0)== true))
            {
                return false;
            }
              if((frmPriceDef.txtOther1.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 1)== true))
            {
                return false;
            }
             if((frmPriceDef.txtOther2.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 1)== true))
            {
                return false;
            }
            return true;
        }

         #endregion

        #region 与账户相关
        
       /// <summary>
       /// 设置账户界面
       /// </summary>
       /// <param name="frmAccountDef"></param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base runs first and both lists are then cleared, so whatever cboMeterNum and
            // cboBlock held is replaced by this override's single block entry.
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            //向cobB表中添加数据
            frmAccountDef.cboBlock.Items.Add(this.m_clsIniFile.ReadFile("Block", "Num5").Trim());
            //获得记录集
            if (!this.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // A new record is detected when no AccountKind row has AK_Id equal to txtId. A new
                // kind gets a fixed system code and password, shows the password without masking,
                // and takes its name from the selected meter kind.
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtSysPsw.Text = "87654321";
                frmAccountDef.txtSysPsw.PasswordChar = '\0';
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                //修改
                frmAccountDef.txtSysPsw.PasswordChar = '*';
                // For an existing kind the password is masked with '*' and the box is locked, so
                // this form cannot change it.
                frmAccountDef.txtSysPsw.Enabled = false;
            }
            //设置无效控件       
            frmAccountDef.cboBlock.Enabled = false;


            //设置控件单位
            frmAccountDef.lblLimitAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            // PasswordChar '-' shows each character of these disabled boxes as a dash, so the
            // stored amount is not readable on screen.
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;

            //设置控件单位
            frmAccountDef.lblStoredAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;

            //设置控件单位
            frmAccountDef.lblWeakPromptUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            // Only WeakPrompt and OverFlat stay editable. These are the two values that CheckText
            // bounds and FormatEntity rounds for this screen.
            frmAccountDef.txtWeakPrompt.Enabled = true;

            //设置控件单位
            frmAccountDef.lblOverFlatUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;

            //设置控件单位
            frmAccountDef.lblStrongPromptUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            //设置控件单位
            frmAccountDef.lblEleLevelUnits.Text = "";
            // The level box is masked and disabled, and its unit label is emptied just above.
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            // The maximum amount controls are hidden for this model rather than disabled.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            //设置界面
            frmAccountDef.txtSysCode.Enabled = true;

            // The meter number picker was emptied earlier and is hidden here, so only the fixed
            // block entry remains visible for choosing.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;

        }

        /// <summary>
        /// 检查文本框
        /// </summary>
        /// <param name="frmAccountDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //先检查数据库中是否有户号
            string[] strTableName = { "AccountKind" };
            // The parallel arrays describe one query. Field i is compared with value i using
            // operator i, and link i joins it to the next condition, giving AK_MeterId in (11) and
            // AK_Block = block. The block value is the combo index plus one, so the single item at
            // index 0 gives "1" and no selection (-1) gives "0".
            string[] strFieldName = { "AK_MeterId", "AK_Block" };
            string[] strFieldValue = { "(11)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strLinkKind = { "and", "" };
            string[] strCompKind = { " in ", "=" };
            // The duplicate message appears only for a new kind (no row with this AK_Id yet) when
            // some row already matches that meter id and block. Editing an existing kind skips
            // this check.
            if (!this.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())
            && this.m_clsDbOperate.CheckRecord(strTableName, strFieldName, strCompKind, strFieldValue, strLinkKind))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Both limits are inclusive at 9999 and are checked before the system code and
            // password.
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The empty test comes before int.Parse, so a blank code shows Message11 instead of
            // reaching the parse. The length is taken without trimming.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message11"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The system code is parsed as an integer, so it must hold whole-number text, and 9999
            // is still allowed.
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message13"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The password must be exactly eight characters. An empty password was already caught
            // above with its own message, so this check sees only lengths 1 to 7 and 9 or more.
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message14"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 格式化报警限和超支限
        /// </summary>
        /// <param name="clsAccountKind"></param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Both limits are rounded to whole numbers through text, for example 120.7 becomes
            // "121" and then 121, matching the argument-0 key filter below.
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// Only WeakPrompt and OverFlat are filtered, both with CheckBit argument 0. Any other box
        /// returns true and accepts the key.
        /// </summary>
        public override  bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 0)== true))
            {
                return false;
            }
             if((frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            && (this.CheckBit(txtTextBox, 0)== true))
            {
                return false;
            }
            return true;
        }
        #endregion
 
        #region 与售电相关

          /// <summary>
       /// 设置界面信息
       /// </summary>
       /// <param name="frmSellDef"></param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // ListView.Clear removes the columns as well as the items, which is why all eight
            // columns are added again on each call after the base set-up.
            base.SetFormView(frmSellDef);
            DbDataReader m_clsSource;
            ListViewItem m_itemLang;
            frmSellDef.lstvAccount.Clear();
            // int.Parse needs a whole number in txtUserId. The account kind is resolved from its
            // display name through AccountKindEntityCtr.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            //获得账户种类
            int iAccountKind = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // The columns are added in the same order as the sub-items filled below. Captions come
            // from the [Account] section, and the amount columns get their unit caption appended.
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80); 
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()
            + this.m_clsIniFile.ReadFile("Units", "Units1"), 130);     
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
           frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()
             + this.m_clsIniFile.ReadFile("Units", "Units2"), 150);           
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
            //设置显示的记录集
            string[] strTableNameS = { "*" };
            // Selects every column from the three tables where U_Id = AC_UserId, AC_PriceId =
            // P_Id, P_AccKindId = kind, U_Id = user and AC_Enabled = 1. Each condition is joined
            // by "and", the last link is empty, and the result is ordered by U_Id. The first two
            // values are column names of the other tables rather than literal values.
            string[] strTableName = { "UserInfo", "Account", "Price" };
            string[] strFieldName = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldValue = { "AC_UserId", "P_Id", iAccountKind.ToString(), iUserId.ToString(), "1" };
            string[] strLinkKind = { "and", "and", "and", "and", "" };
            string[] strCompKind = { "=", "=", "=", "=", "=" };
            string strOrder = "order by U_Id";
            //获得记录集
            m_clsSource = this.m_clsDbOperate.GetRecord( strTableName, strTableNameS, strFieldName, strCompKind, strFieldValue, strLinkKind, strOrder);
            try
            {
                // The reader is read once, so only the first matching row becomes a line, even
                // when a user has several enabled accounts of this kind.
                if (m_clsSource.Read())
                {
                    m_itemLang = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)m_clsSource["AC_BrushFlag"]).Trim());
                    // The display text is the name of the brush flag, while Tag keeps the raw
                    // AC_BrushFlag number next to it.
                    m_itemLang.Tag = (int)m_clsSource["AC_BrushFlag"];
                    // Card leave shows no decimals (12.6 becomes "13"), the meter number is padded
                    // to seven digits (42 becomes "0000042"), and the total shows one decimal
                    // (3.27 becomes "3.3").
                    m_itemLang.SubItems.Add(double.Parse(m_clsSource["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    m_itemLang.SubItems.Add(int.Parse(m_clsSource["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                      m_itemLang.SubItems.Add(double.Parse(m_clsSource["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    m_itemLang.SubItems.Add(AccountEntityCtr.MotStatusToName((int)m_clsSource["AC_MotStatus"]).Trim());
                    m_itemLang.SubItems.Add(AccountEntityCtr.OverFlatToName((int)m_clsSource["AC_OverFlat"]).Trim());
                    m_itemLang.SubItems.Add(AccountEntityCtr.ElectricToName((int)m_clsSource["AC_Electric"]).Trim());
                    // The last cell shows AC_OtherFlag through MotFlagToName under the
                    // AC_StallStatus caption; columns and cells match by position only.
                    m_itemLang.SubItems.Add(AccountEntityCtr.MotFlagToName((int)m_clsSource["AC_OtherFlag"]).Trim());
                }
            }
            finally 
            {
                // Disposing in finally releases the reader even when one of the casts or parses
                // above throws.
                m_clsSource.Dispose();
            }
           
            // The amount box is shown but read-only and the money box is editable, so the sale
            // value is entered as money and CardLeave reads it from txtMoney.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// 检查表  的功能，表是否可以写卡
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Returns true only when the card kind is 0; a card of any other kind is refused for
            // writing.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查文本框数值
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // With iDecimalPos fixed at 0, a ',' or '.' is accepted only as the last character.
            // For "12.5" the length is 4 and '.' at index 2 is less than 3, so it fails. "12." has
            // '.' at index 2, which is not less than 2, so it passes. Text with no separator gives
            // index -1 and passes.
            int iDecimalPos = 0;
            int iLength = frmSellDef.txtMoney.Text.Trim().Length;
            if ((frmSellDef.txtMoney.Text.IndexOf(',') < (iLength - iDecimalPos - 1)) &&
           (frmSellDef.txtMoney.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message16"),
                                          "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ((frmSellDef.txtMoney.Text.IndexOf('.') < (iLength - iDecimalPos - 1)) &&
            (frmSellDef.txtMoney.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message16"),
                   "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The upper bound is inclusive, so 99999 is accepted and anything above it shows
            // Message19.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > 99999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message19") + "99999"
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获得用户卡
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <param name="clsDetailEntity"></param>
        /// <param name="iMeterNo"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the user card written at sale. The meter number comes from the caller and the
            // card kind is UserCard. The system password is looked up by account-kind name,
            // falling back to "-1" so that a missing row parses to -1. The money and saving
            // counters come from clsDetailEntity, and the prices and Ton values come from the
            // chosen price plan.
            CardEntity clsCardEntity = new CardEntity();
            //设置表号
            clsCardEntity.m_iMeterNo = iMeterNo;
            //设置用户卡类型
            clsCardEntity.m_iCardKind = (int)CardKind.UserCard;
            //设置系统参数
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw",
                "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            //设置用户信息
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = clsDetailEntity.TotalSavingNo;
            // The price plan is resolved from its display name. If no Price row has that id, the
            // price fields keep the initial values CardEntity gave them.
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            //设置价格参数
            DbDataReader m_clsRecord = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id");
            try
            {
                if (m_clsRecord.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(m_clsRecord["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(m_clsRecord["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(m_clsRecord["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(m_clsRecord["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(m_clsRecord["P_Ton2"].ToString().Trim());
                }
            }
            finally 
            {
                m_clsRecord.Dispose();
           }
            return clsCardEntity;
        }

        /// <summary>
        /// 根据系统的最大表数目和当前系统中的最大表数
        /// 分配序列号
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Next(25) returns 0 to 24, so iValue is a multiple of 2000 from 0 to 48000; for
            // example, a draw of 3 gives 6000. That value is passed to GetMaxValue for AC_MeterNo,
            // and the result is cast to int and increased by one to give the new meter number.
            Random rndNum = new Random();
            int iValue = rndNum.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;
        }

        /// <summary>
        /// 获得金额
        /// </summary>
        /// <param name="frmSellDef"></param>
        /// <returns></returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the sale money as entered. CheckText has already limited it to 99999 and
            // allowed a separator only in the last position.
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// 由卡建立表信息
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <param name="iAccKindId"></param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Rebuilds an account from a card that was read back. It finds the enabled account for
            // the card's meter number, loads that account's stored row, and then replaces status
            // fields with card values when the card's return flag is 1.
            AccountEntity clsAccountEntity = new AccountEntity();
            //获得用户Id
            DbDataReader m_clsDbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
            "and AC_Enabled = 1");
            using (m_clsDbReader)
            {
                if (m_clsDbReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(m_clsDbReader["AC_UserId"].ToString());
                }
                else
                {
                    // -1 marks that no enabled account has this meter number. The join below then
                    // compares U_Id with -1.
                    clsAccountEntity.UserId = -1;
                }
            }
            //设置显示的记录集
            string[] strTableName = { "UserInfo", "Account", "Price" };
            // This is the same join as in SetFormView, using the kind passed in and the user found
            // above. AC_Id and P_Id are fetched by separate calls, each falling back to "-1", so
            // Id and PriceId are -1 when nothing matches.
            string[] strFieldName = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strLinkKind = { "and", "and", "and", "and", "" };
            string[] strCompKind = { "=", "=", "=", "=", "=" };
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "AC_Id", strFieldName, strCompKind, strFieldValue, strLinkKind, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "P_Id", strFieldName, strCompKind, strFieldValue, strLinkKind, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            //设置显示的记录集
            DbDataReader m_clsSource = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(),
               "order by AC_Id");
            // The stored values come from the Account row with this AC_Id. If the read finds no
            // row, these fields keep AccountEntity's initial values. CardLeave is not loaded from
            // the database; it is set from the card below.
            try 
            { 
            if (m_clsSource.Read())
            {
                clsAccountEntity.MotStatus = (int)m_clsSource["AC_MotStatus"];
                clsAccountEntity.OverFlat = (int)m_clsSource["AC_OverFlat"];
                clsAccountEntity.Electric = (int)m_clsSource["AC_Electric"];
                clsAccountEntity.TotalAmount = double.Parse(m_clsSource["AC_TotalAmount"].ToString());
			    clsAccountEntity.OtherFlag=(int)m_clsSource["AC_OtherFlag"];
		   		clsAccountEntity.Enabled=(int)m_clsSource["AC_Enabled"];
		   		clsAccountEntity.MeterSn=m_clsSource["AC_MeterSn"].ToString().Trim();
				clsAccountEntity.StartCode=double.Parse(m_clsSource["AC_StartCode"].ToString());
            }
            }
             finally 
            {
                m_clsSource.Dispose();
            }
            // When the card's return flag is 1, the status, overflat, electric, total and other
            // flag in m_clsReadPara replace the database values and CardLeave is 0. For any other
            // flag the database values stay and CardLeave takes the money still written on the
            // card.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.OtherFlag =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }
           
            return clsAccountEntity;
        }

        #endregion

        #region  与发卡相关

       /// <summary>
       /// 设置界面控件
       /// </summary>
       /// <param name="frmCardDef"></param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            //调用基类
            base.SetViewForm(frmCardDef);
           // 显示控件
            frmCardDef.lblPriceKind.Visible = true;
            // The price picker is shown, and the info list moves down 25 pixels from its current
            // position, so each call moves it another 25.
            frmCardDef.cboPriceKind.Visible = true;
            //设置控件位置
            frmCardDef.lstvCardInfo.Location =
                new Point(frmCardDef.lstvCardInfo.Location.X,
                frmCardDef.lstvCardInfo.Location.Y + 25);
            // The eight kinds are added in a fixed order. CheckText and GetCardEntity read
            // SelectedIndex as a CardKind01 value, so this order must stay aligned with that enum.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());//加新卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());//设置卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());//抄表卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());//校表卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());//工况卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());//参数卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());//时钟卡
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());//清算卡
            // After eight adds the count is always above zero, so the first kind, NewCard, is
            // preselected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            //设置价格控件数据
            int iAccountKindId = AccountKindEntityCtr.NameToId(
             frmCardDef.txtAccountKind.Text.Trim());
            // The price names of this account kind are listed in P_Id order. GetCardEntity maps
            // the chosen name back to an id through PriceEntityCtr.NameToId.
            frmCardDef.cboPriceKind.Items.Clear();
            DbDataReader m_clsSource = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccountKindId.ToString(),
                    "order by P_Id");
            try
            {
                while (m_clsSource.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(m_clsSource["P_Name"].ToString().Trim());
                }
            }
            finally
            {
                m_clsSource.Dispose();
            }
        }

        /// <summary>
        /// 检查文本框
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <returns></returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            //检查价格控件
            if (frmCardDef.cboCardKind.SelectedIndex == (int)CardKind01.SetCard
                && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                // Only a setting card requires a selected price plan; every other kind passes
                // without one.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmCardDef", "Message9")
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据卡界面获得卡
        /// </summary>
        /// <param name="frmCardDef"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Each system value is read by its own GetFieldValue call for the account kind id,
            // with "-1" as the fallback, so a missing kind yields -1 in every field.
            CardEntity clsCardEntity = new CardEntity();
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            //设置系统参数
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw",
            "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());//系统口令
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
             "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());//系统代码
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
         "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
         "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            //添加时间参数
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            // Hour, minute and second come from dtpTime, while year, month and day above come from
            // dtpDate. The two pickers are combined, and the unused half of each is ignored.
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the combo index to the card kind stored on the card. No selection (-1) or any
            // index outside the eight entries gives UnknowCard.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case (int)CardKind01.NewCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.NewCard;
                    break;
                case (int)CardKind01.SetCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.SetCard;
                    break;
                case (int)CardKind01.ClearCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.ClearCard;
                    break;
                case (int)CardKind01.CheckCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.CheckCard;
                    break;
                case (int)CardKind01.StatusCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.StatusCard;
                    break;
                case (int)CardKind01.ValueCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.ValueCard;
                    break;
                case (int)CardKind01.TimeCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.TimeCard;
                    break;
                case (int)CardKind01.ClearingCard:
                    clsCardEntity.m_iCardKind = (int)CardKind.ClearingCard;
                    break;
                default:
                    clsCardEntity.m_iCardKind = (int)CardKind.UnknowCard;
                    break;
            }
            // iPriceId stays -1 when no plan is chosen, and the query then looks for P_Id = -1.
            // Whenever a row is found, its prices are copied onto the card, whatever the card
            // kind.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            DbDataReader m_clsSource = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(),
                     "order by P_Id");
            try
            {
                if (m_clsSource.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(m_clsSource["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(m_clsSource["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(m_clsSource["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(m_clsSource["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(m_clsSource["P_Price3"].ToString().Trim());
                }
            }
            finally
            {
                m_clsSource.Dispose();
            }
            return clsCardEntity;
        }

        /// <summary>
        /// 添加信息到参数列表
        /// </summary>
        /// <param name="frmCardDef"></param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Clears the list and fills it with caption and value rows for the card kind. Every
            // kind starts with a CardKind row. A setting card adds the system, limit and price
            // values, a time card adds the date and time parts, the other known kinds add the
            // system code, and unknown kinds add only their name.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem m_itemLang;
            switch (clsCardEntity.m_iCardKind)
            {
                case (int)CardKind.NewCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case (int)CardKind.UserCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case (int)CardKind.SetCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The code is padded to four digits (42 becomes "0042") and the password to
                    // eight (1234 becomes "00001234"). The limits below show whole numbers
                    // followed by the Units1 caption.
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")
                        + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")
                        + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    // The rows alternate Price1, Ton1, Price2, Ton2, Price3, and each price is
                    // captioned with the P_Base key of its tier. Prices show one decimal with
                    // Units1, and Ton values show whole numbers with Units2.
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F1")
                        + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0")
                        + this.m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F1")
                        + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0")
                        + this.m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F1")
                        + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                case (int)CardKind.ClearCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.CheckCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.StatusCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.ValueCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.TimeCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    // The date and time parts use the captions Units21 to Units26 and are shown
                    // unpadded, so March appears as "3".
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                     m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                     m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                     m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                     m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                case (int)CardKind.ClearingCard:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    m_itemLang.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    m_itemLang = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    m_itemLang.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// Returns the Units2 caption, the same one that labels the Ton fields, the total-amount
        /// column and the amount box in this meter's screens.
        /// </summary>
        public override string GetUnits()
        {
            return this.m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Formats an amount with two decimals in the current culture, for example 3.456 becomes
        /// "3.46".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }
        #endregion

    }
}
