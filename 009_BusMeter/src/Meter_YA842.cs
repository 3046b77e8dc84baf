/*
 * Implements one meter family's behaviour as a set of overrides of Meter_Base hooks. The hooks lay
 * out and validate the price, account-kind, selling and card forms, and convert between card
 * entities and database account records. Data comes from m_clsDbOperate and display text from
 * m_clsIniFile, both used here but not declared in this class. The account kinds handled here are
 * those with AK_MeterId in (5,6,7,8), and each one is bound to a block from 1 to 4. That block
 * number decides which of the card's four meter parameter groups is written during a sale and read
 * back in GetAccountEntity. A sale turns a preset amount into a level with GetLevel, and the
 * read-back turns the level into an amount by indexing m_iAmount, so the two must stay in step.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using App.View;
using Bus.Entity;

namespace Bus.Meter 
{
    //电度表类，由Meter_Base派生
    public sealed class Meter_YA842 : Meter_Base
    { 
        /// <summary>
        /// Table of the fifteen preset sale amounts. An entry's index is the level written to a
        /// card. SetFormView lists the entries in index order and GetAccountEntity indexes the
        /// table by a level read from the card.
        /// </summary>
        private int[] m_iAmount;//预置金额数组

        //构造函数
        public Meter_YA842()
        {
            // The order of entries matters. Index i must equal what GetLevel returns for
            // m_iAmount[i]: 800 sits at index 8 and GetLevel(800) returns 8, so adding or
            // reordering entries means changing GetLevel and the loop bound of 15 in SetFormView
            // as well.
            m_iAmount = new int[] { 0, 10, 50, 100, 200, 300, 400, 500, 800, 1000, 2000, 3000, 4000, 5000,6000};
        }

        //写表时，计算表级数的函数
        private int GetLevel(int iAmount)
        {
            // Inverse of m_iAmount. Only the fifteen exact preset values map to a level from 0 to
            // 14, and any other amount gives -1. GetCardEntity casts ChargeAmount to int before
            // calling, so 500.7 becomes 500 and gives level 7, while 499 gives -1.
            switch (iAmount)
            {
                case 0: return 0;
                case 10: return 1;
                case 50: return 2;
                case 100: return 3;
                case 200: return 4;
                case 300: return 5;
                case 400: return 6;
                case 500: return 7;
                case 800: return 8;
                case 1000: return 9;
                case 2000: return 10;
                case 3000: return 11;
                case 4000: return 12;
                case 5000: return 13;
                case 6000: return 14;
                default: return -1;
            }
        }

        //电价参数设置界面
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {           
            // This family shows a single flat price, so the second price group, the date group and
            // the level group are hidden.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // All four unit labels take the same Units16 entry from the ini file.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units16").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units16").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units16").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units16").Trim();
            // Moves the remaining price group up to y=100 and the OK and Cancel buttons to y=400
            // to close the space left by the hidden groups. Each control keeps its X position.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The price-length combo is hidden, but its index is still set to 0 so any code that
            // reads it gets the first entry instead of -1.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        //设置电价参数有效值
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Only txtPrice1 gets an upper bound of 999.99. The text goes straight to
            // double.Parse, which throws on text that is not a number. The message is the Message5
            // text with the limit appended.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        //电价参数格式化
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds each fee to two decimals by formatting with "F2" and parsing back, e.g.
            // 12.346 becomes "12.35" and then 12.35. Both steps use the current culture, so the
            // round trip is consistent.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        //Key输入，判断小数点后保留几位
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            //基本费
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 2)) return false;
            //代收费
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 2)) return false;
            //代收费
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 2)) return false;

            // Each of the three fee boxes is checked with two decimal places, and a true result
            // from CheckBit rejects the key. txtPrice1 is not in the list, so keys in that box
            // fall through to true here.
            return true;
        }

        //设置账户类别界面
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // Runs the shared base layout first so that the family-specific settings below
            // override it.
            base.SetViewForm(frmAccountDef);

            // The meter-number combo is emptied here and hidden at the end of this method.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Four block choices in order. CheckText later uses SelectedIndex + 1 as the block
            // number, so the first entry is block 1.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // Looks up the first account kind of this family by AK_Id. If one exists, its password
            // is shown masked and locked, so every new kind in the family gets the same password.
            // If none exists, the literal default is shown in clear text and can be edited.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ",
                "(5,6,7,8)", "order by AK_Id"))
            {
                if (clsDataReader.Read())
                {
                    // "D8" pads to eight digits, e.g. 1234 becomes "00001234". This matches the
                    // exact length of 8 that CheckText requires.
                    frmAccountDef.txtSysPsw.Text = ((int)clsDataReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // An AK_Id that already exists means an existing kind is being edited, so its block is
            // locked. For a new kind the block stays selectable and the limit, system code and
            // name get starting values, with the name taken from the meter-kind combo.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            //月限购量
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units11");
            // The four amount fields share the Units11 label and stay editable. The strong prompt
            // and the level field are disabled.
            frmAccountDef.txtLimitAmount.Enabled = true;
            
            //月开户量
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units11");
            frmAccountDef.txtStoredAmount.Enabled = true;
            //月弱提示量
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units11");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            //月透支量
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units11");
            frmAccountDef.txtOverFlat.Enabled = true;
            //月强提示量
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units11");
            frmAccountDef.txtStrongPrompt.Enabled = false;
            //电价级数
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.Enabled = false;
            //通讯地址
            frmAccountDef.lblMaxAmount.Visible = false;
            // The max-amount controls are hidden, but txtSysCode is enabled here whether or not
            // the kind already exists.
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;
            //其他
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        //所有账户类别参数进行有效性判断
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // These parallel arrays build one condition set: key i is compared with value i using
            // operator i and joined to the next condition by logic i, and the last logic entry is
            // empty. The result reads AK_MeterId in (5,6,7,8) and AK_Block = selected block.
            string[] strTableName = { "AccountKind" };
            string[] strKeyName = { "AK_MeterId", "AK_Block" };
            string[] strValue = { "(5,6,7,8)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strLogic = { "and", "" };
            string[] strIns = { " in ", "=" };
            // Only a new kind (its AK_Id is not yet stored) goes through the block test. It is
            // refused when another kind of this family already uses the chosen block, so adding a
            // kind cannot reuse a block.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
                if (m_clsDbOperate.CheckRecord(strTableName, strKeyName, strIns, strValue, strLogic))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            //月限购量
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999d)
            {
                // Upper bounds are 999 for the monthly limit and 99 for the stored amount, weak
                // prompt and overdraft. Each message appends its limit, and double.Parse throws if
                // a box holds text that is not a number.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //月开户量
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "" ,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //月弱提示量
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //月透支量
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99d)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //通讯地址
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // The system code must be non-empty and no greater than 9999, so FillView can show
                // it as four digits with "D4".
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            //参数密码
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                // The password must be present and exactly eight characters. This matches the "D8"
                // form used in SetViewForm and FillView.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        //数值格式化
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds the four amounts to whole numbers with an "F0" format-and-parse round trip,
            // e.g. 12.6 becomes "13" and then 13.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        //账户类别参数KEYPRESS判断
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // The four amount boxes accept no decimal places, which matches the whole-number
            // rounding in FormatEntity.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 0)) return false;
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 0)) return false;
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 0)) return false;
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name) if (this.CheckBit(txtTextBox, 0)) return false;
            return true;
        }

        //设置售电界面
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // Runs the base setup first. ListView.Clear then removes both the columns and the
            // items, so the column set below is rebuilt from scratch on every call.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws if the user id box is empty or not a number.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // The account kind id is resolved from the name shown in the combo.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            //账户信息字段初始化
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units10").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() +
                                               m_clsIniFile.ReadFile("Units", "Units10").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
            
            // Builds the join of UserInfo, Account and Price from positional pairs of strJoinKey
            // and strKeyValue: U_Id=AC_UserId, AC_PriceId=P_Id, P_AccKindId=kind id, U_Id=user id
            // and AC_Enabled=1.
            string[] strTableName = { "*" };
            string[] strGroup = { "UserInfo", "Account", "Price" };//底层连接
            string[] strJoinKey = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };//底层连接关键字
            string[] strKeyValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strLogic = { "and", "and", "and", "and", "" };
            string[] strIns = { "=", "=", "=", "=", "=" };
            string strOrderBy = "order by U_Id";
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(strGroup, strTableName, strJoinKey,
                strIns, strKeyValue, strLogic, strOrderBy))
            {
                // Only the first matching row is shown. When nothing matches, the list keeps its
                // columns and has no rows.
                if (clsDataReader.Read())
                {
                    ListViewItem clsItem;
                    //添加账户信息
                    clsItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDataReader["AC_BrushFlag"]).Trim());
                    // The Tag keeps the raw brush-flag integer, while the item text shows its
                    // name.
                    clsItem.Tag = (int)clsDataReader["AC_BrushFlag"];
                    // Amounts are shown as whole numbers and the meter number is padded to seven
                    // digits, e.g. 42 becomes "0000042".
                    clsItem.SubItems.Add((double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim())).ToString("F0").Trim());
                    clsItem.SubItems.Add((int.Parse(clsDataReader["AC_MeterNo"].ToString().Trim())).ToString("D7").Trim());
                    clsItem.SubItems.Add((double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim())).ToString("F0").Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDataReader["AC_MotStatus"]).Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDataReader["AC_OverFlat"]).Trim());
                    clsItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDataReader["AC_Electric"]).Trim());
                    // The last column, whose header comes from the AC_StallStatus entry, is filled
                    // from AC_OtherFlag through MotFlagToName.
                    clsItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsDataReader["AC_OtherFlag"]).Trim());
                }
            }
            //设置界面控件显示
            frmSellDef.txtAmount.Visible = false;
            // The free-entry amount box is hidden and disabled. The sale amount is picked from
            // cboAmount instead.
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = false;

            frmSellDef.cboAmount.Visible = true;
            frmSellDef.cboAmount.Enabled = true;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units10");
            frmSellDef.cboAmount.Items.Clear();

            // The bound 15 equals the length of m_iAmount, so combo index i shows the amount for
            // level i.
            for (int i = 0; i < 15; ++i)
            {
                frmSellDef.cboAmount.Items.Add(m_iAmount[i].ToString());
            }
        }

        /// <summary>
        /// The answer depends on the card kind. For kind 0, a blank new card, it is accepted only
        /// when the user has no enabled account in this meter family. For kind 1, the card's meter
        /// number must equal the user's stored AC_MeterNo. Every other kind returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());            
            string strMeterNo = "AC_MeterNo";

            // strTableName holds the joined tables and strGroup holds the join keys; they are
            // paired with strKeyValue by position. The conditions are U_Id=AC_UserId,
            // AC_PriceId=P_Id, P_AccKindId=AK_Id, AK_MeterId in (5,6,7,8), U_Id=user id and
            // AC_Enabled=1.
            string[] strTableName = { "UserInfo", "Account", "Price", "AccountKind" };//底层连接
            string[] strGroup = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };//底层连接关键字
            string[] strKeyValue = { "AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", iUserId.ToString(), "1" };
            string[] strIns = { "=", "=", "=", " in ", "=", "=" };
            string[] strLogic = { "and", "and", "and", "and", "and", "" };    

            if (clsCardEntity.m_iCardKind == 0)//新开用户卡
            {
                if (m_clsDbOperate.CheckRecord(strTableName, strGroup, strIns, strKeyValue, strLogic)) return false;
                return true;
            }
            if (clsCardEntity.m_iCardKind == 1)//原表卡
            {
                // When no account row is found, the default "-1" parses to -1, so the card matches
                // only if its meter number is -1.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(strTableName, strMeterNo, 
                    strGroup, strIns, strKeyValue, strLogic, "-1"))) return false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the monthly limit of the selected kind by name, with ToDbString preparing the name
        /// for the query. The entered amount must not exceed that limit. If the kind is not found
        /// the limit is -1, so even an amount of 0 is refused, because 0 &gt; -1.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());            
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        //根据账户生成相应卡类别
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the card for a sale. The kind is set to 1, and the block and password are
            // read from the selected account kind. Only the parameter group matching the block
            // receives the saving level and number; the other three are left as constructed.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", 
                "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                // The charge is truncated to int before the lookup, so a charge of 200 gives level
                // 4. A block outside 1 to 4, including the default -1, writes no level at all.
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel = GetLevel((int)(clsDetailEntity.ChargeAmount));
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel = GetLevel((int)(clsDetailEntity.ChargeAmount));
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel = GetLevel((int)(clsDetailEntity.ChargeAmount));
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel = GetLevel((int)(clsDetailEntity.ChargeAmount));
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            return clsCardEntity;
        }

        //获取表计算机号
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Returns the meter number of the user's enabled account in this family if one exists.
            // Otherwise it derives a new number.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] strTableName = { "*" };
            string[] strGroup = { "UserInfo", "Account", "Price", "AccountKind" };//底层连接
            string[] strJoinKey = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };//底层连接关键字
            string[] strKeyValue = { "AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", iUserId.ToString(), "1" };
            string[] strLogic = { "and", "and", "and", "and", "and", "" };
            string[] strIns = { "=", "=", "=", " in ", "=", "=" };
            string strOrderBy = "order by U_Id";
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(strGroup, strTableName, strJoinKey,
                strIns, strKeyValue, strLogic, strOrderBy))
            {
                if(clsDataReader.Read())
                {
                    // The return happens inside the using block, so the reader is still disposed.
                    return (int)clsDataReader["AC_MeterNo"];
                }
            }

            // A new Random is created on each call, so its seed comes from the clock.
            Random clsRadom = new Random();
            int iMeterNo;

            // Next(25) yields 0 to 24, so iMeterNo is a multiple of 2000 from 0 to 48000, e.g. 7
            // gives 14000. That value goes to GetMaxValue, and the method returns the result plus
            // 1.
            iMeterNo = clsRadom.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iMeterNo)+1;
        }

        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is the parsed amount box. double.Parse throws if the box is empty.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        //根据账户生成账户实体表参数类
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Rebuilds an account from a card read back from the meter. It finds the enabled
            // account by meter number, then its AC_Id and P_Id through the kind join, then the
            // stored status fields. Last, it takes values from the card section that matches the
            // kind's block.
            AccountEntity clsAccountEntity = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                iAccKindId.ToString(), "-1"));

            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId",
                "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(clsDataReader["AC_UserId"].ToString());
                }
                else
                {
                    // A user id of -1 is carried into the join below, so unless some user has id
                    // -1, AC_Id and P_Id fall back to their default of -1.
                    clsAccountEntity.UserId = -1;
                }
            }

            string[] strTableName = { "UserInfo", "Account", "Price" };//底层连接
            string[] strJoinKey = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };//底层连接关键字
            string[] strKeyValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strLogic = { "and", "and", "and", "and", "" };
            string[] strIns = { "=", "=", "=", "=", "=" };

            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "AC_Id", strJoinKey,
                strIns, strKeyValue, strLogic, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "P_Id", strJoinKey,
                strIns, strKeyValue, strLogic, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // With Id at -1 the lookup normally finds no row, and the status fields keep their
            // AccountEntity defaults.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=",
                clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsDataReader.Read())
                {
                    clsAccountEntity.MotStatus = (int)clsDataReader["AC_MotStatus"];
                    clsAccountEntity.OverFlat = (int)clsDataReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)clsDataReader["AC_Electric"];
                    clsAccountEntity.OtherFlag = (int)clsDataReader["AC_OtherFlag"];
                    clsAccountEntity.LeaveAmount = double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.Enabled = (int)clsDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(clsDataReader["AC_StartCode"].ToString());
                }
            }

            //落在第1块表
            if (iBlock == 1)
            {
                // A return flag of 1 means the card carries readings from the meter. Those
                // readings replace the stored status, and the leftover amount gets a sign from
                // OverFlat: 0 keeps it, anything else negates it, so a reading of 35 with OverFlat
                // 1 is stored as -35. The card balance is then 0.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                //清卡标志
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                    //正透
                    if (clsAccountEntity.OverFlat == 0)
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    // Without readings, the card balance is the preset amount for the level the
                    // card still holds, e.g. level 9 gives 1000. The level has to lie between 0
                    // and 14 to index m_iAmount.
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel];
                }
            }
            //落在第2块表
            else if (iBlock == 2)
            {
                // Blocks 2 to 4 repeat the block 1 logic on their own parameter group. A block
                // outside 1 to 4 leaves BrushFlag and CardLeave at their defaults.
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                //清卡标志
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
                    //正透
                    if (clsAccountEntity.OverFlat == 0)
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel];
                }
            }
            //落在第3块表
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                //清卡标志
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
                    //正透
                    if (clsAccountEntity.OverFlat == 0)
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel];
                }
            }
            //落在第4块表
            else if (iBlock == 4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                //清卡标志
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
                    //正透
                    if (clsAccountEntity.OverFlat == 0)
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    else
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel];
                }
            }

            return clsAccountEntity;
        }

        //设置卡参数界面
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // Runs the base setup first, then lists eight card kinds. Their order must match the
            // index switch in GetCardEntity.
            base.SetViewForm(frmCardDef);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            // Selects the first kind so the combo never starts with no selection.
            if (frmCardDef.cboCardKind.Items.Count > 0) frmCardDef.cboCardKind.SelectedIndex = 0;
        }

        //根据卡参数生成模块用卡类
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            // Every system parameter comes from the account kind row named in txtAccountKind. A
            // missing field parses as -1.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw",
                "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount",
                "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
                "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
                "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            //表参数设置
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 5 | ((clsCardEntity.m_iOperateBlock - 1) << 4);
            // The date parts come from dtpDate and the time parts from dtpTime.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            //卡操作标志
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                // Maps combo index 0 to 7 to card kinds 0, 2, 3, 4, 5, 6, 7 and 10. Kind 1 cannot
                // be picked here, because the sale path in the other GetCardEntity sets it. No
                // selection, index -1, gives kind -1.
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
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 10;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        //设置具体卡参数
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Clears the list first, so each call shows just one card. Every case starts with a
            // card-kind row, and kinds outside the listed cases, including -1, are shown as an
            // unknown card.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem clsListViewItem;
            switch (clsCardEntity.m_iCardKind)
            {
                //新建用户卡
                case 0:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                //原表卡
                case 1:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // Kind 1, the card made by a sale, is labelled with the UserCard entry.
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                //参数卡
                case 2:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The system code is padded to four digits, e.g. 7 becomes "0007", and the
                    // password to eight. The four amount rows that follow are whole numbers with
                    // the Units11 suffix.
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units11").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units11").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units11").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") +
                        m_clsIniFile.ReadFile("Units", "Units11").Trim());
                    break;
                //清零卡
                case 3:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The clear, check, status, value and clearing cards each show just the kind
                    // and the system code.
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                //查询卡
                case 4:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                //状态卡
                case 5:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                //明码卡
                case 6:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                //时间卡
                case 7:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    // The time card adds six rows, from year down to second, labelled with entries
                    // Units21 to Units26 and shown as plain integers.
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                //清算卡
                case 10:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    clsListViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        //设置计量单位
        public override string GetUnits()
        {
            // Returns the same Units10 unit label that the sell screen uses for its amount column
            // and amount box.
            return m_clsIniFile.ReadFile("Units", "Units10").Trim();
        }

        //计量格式化
        public override string FormatAmount(double dValue)
        {
            // Amounts for this family are shown without decimals, e.g. 1234.6 becomes "1235".
            return dValue.ToString("F0");
        }     
    }
}
