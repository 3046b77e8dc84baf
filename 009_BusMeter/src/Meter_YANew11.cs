/*
 * Adapts the shared price, account-kind, card-selling and card-making forms to one kind of card
 * meter, and converts between form input, database rows and card images. Each form has a group of
 * overrides: one sets which controls are shown and how they are labelled, one validates the typed
 * values, and some round entities to the digit counts used in validation. For selling, the code
 * lists the user's account, checks the amounts, picks a meter number and builds a user card. It
 * also turns a card read back from the meter into an AccountEntity. Captions come from the
 * inherited m_clsIniFile and records from m_clsDbOperate.
 */
using System;
using Bus.Entity;
using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// 用于处理YA公司生产的IC卡表
    /// 生产日期：2007-10
    /// 用于：485新模式，多套价格，S50卡
    /// </summary>
    public sealed class Meter_YANew11 : Meter.Meter_Base
    {
        /// <summary>
        /// 设置价格设置窗口
        /// </summary>
        /// <param name="clsPriceDef">价格设置窗口对象</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            #region 多套价格

            // The level and date groups are hidden and the third price tier, second tonnage break
            // and low-amount/low-money fields are shown, so the form offers three prices split by
            // two tonnage thresholds.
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
            frmPriceDef.lblLowAmount.Visible = true;
            frmPriceDef.lblLowMoney.Visible = true;
            frmPriceDef.txtLowAmount.Visible = true;
            frmPriceDef.txtLowMoney.Visible = true;
            // Price, base and other-charge labels all read key Units12 and tonnage labels read
            // Units2, so one ini edit changes every matching caption at once.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Fixed Y positions stack the two price groups and lift the buttons to Y 460 after
            // grpPrice2 shrinks by 150; changing the group height without moving the buttons
            // leaves a gap or an overlap.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 050);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

            #endregion

            #region 价格设置时间

            // The price-period selector is hidden but still set to index 2, so whatever reads
            // cboPriceLen always sees that fixed choice; the combo must hold at least three items
            // or setting SelectedIndex throws ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;

            #endregion
        }

        /// <summary>
        /// 检验输入正确性
        /// </summary>
        /// <param name="clsPriceDef">价格设置窗口对象</param>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Checks run in a fixed order and stop at the first failure, so only one message
            // appears per attempt. double.Parse throws on empty or non-numeric text instead of
            // returning false; for example "" in txtPrice1 raises FormatException here.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Base 2 and Base 3 are only checked for being non-blank after trimming; their numeric
            // range is not tested in this method.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Message keys pair with fields: Message5, Message8 and Message9 for prices 1 to 3,
            // Message6 and Message7 for the tonnage limits, with the limit text appended to the
            // message.
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Tonnage limits allow up to 999.9, which matches the single decimal place that
            // FormatEntity keeps for Ton1 and Ton2.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Zero is refused for prices 2 and 3 but not for price 1; a value of 0.00 compares
            // equal to 0 and fails here.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Low money may be at most 99 and low amount at most 15; 15.5 fails because the
            // comparison is on the parsed double, not on whole numbers.
            if (double.Parse(frmPriceDef.txtLowMoney.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message42"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtLowAmount.Text) > 15)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message43"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Reaching this line means every check passed; the form values have not been changed.
            return true;
        }

        /// <summary>
        /// 格式化相应的实体对象
        /// </summary>
        /// <param name="clsPrice">价格类的对象</param>
        /// <remarks>该方法主要用于类接口规定的数据格式转换</remarks>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounding uses a string round trip: 1.236 formats as "1.24" under F2 and parses back
            // to 1.24. Both steps use the current culture, so the decimal separator stays
            // consistent.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            // Tonnage keeps one decimal, e.g. 12.34 becomes "12.3" and then 12.3, matching the
            // one-digit argument that CheckInputKey passes to CheckBit for the tonnage boxes.
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F1"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F1"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
        }

        /// <summary>
        /// 检查输入合法性
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // The box is identified by comparing control names; when a name matches and CheckBit
            // returns true for the given digit count, the method returns false at once and the
            // remaining tests are skipped.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase3.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            // Tonnage boxes pass 1, while base and other-charge boxes pass 2, mirroring the F1 and
            // F2 rounding in FormatEntity.
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmPriceDef.txtTon2.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            // Low amount and low money pass 0, the same argument this class uses for txtMaxAmount
            // on the account form.
            if (frmPriceDef.txtLowAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmPriceDef.txtLowMoney.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }

            // A box that matches none of the listed names, such as txtPrice1, always gets true
            // here.
            return true;
        }

        /// <summary>
        /// 设置规则列表窗口
        /// </summary>
        /// <param name="clsAccountKindDef">价格设置窗口对象</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {

            // The base setup runs first so the settings below override whatever it set on the same
            // controls.
            base.SetViewForm(frmAccountDef);

            // The block list is rebuilt with one entry from Block/Num5; CheckText later turns
            // SelectedIndex 0 into block "1", and no selection (-1) into "0".
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            //如果是添加表记录，则进行如下设置
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // CheckRecord is false when no AccountKind row has this AK_Id, which is treated as
                // adding a new kind: the limit defaults to 9999 and the system code to 7781, and
                // both stay editable.
                frmAccountDef.cboMeterNum.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";

                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";

                // A new kind is named after the meter kind currently shown in cboMeterKind, giving
                // the name field a starting value.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                // For an existing kind the system code is locked, so it cannot be changed after
                // the kind is saved.
                frmAccountDef.txtSysCode.Enabled = false;
            }

            // The system password and the strong prompt and level fields are disabled and masked
            // with '-', so they show a mask instead of their contents.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;

            // Amount labels for limit, stored, weak prompt, over-flat and strong prompt all read
            // Units1 and their boxes are enabled, except the strong prompt box.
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

            //隐藏自动返还最大值设置
            frmAccountDef.lblMaxAmount.Visible = false;
            // The maximum-amount controls are hidden, yet CheckText and CheckInputKey for this
            // form still read txtMaxAmount, so its Text must stay parseable.
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            // The meter-number combo is enabled for new records a few lines above but hidden here,
            // so the user never sees it.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;

        }

        /// <summary>
        /// 检验输入正确性
        /// </summary>
        /// <param name="clsAccountKindDef">价格设置窗口对象</param>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //1、根据帐户类型编号得到所有表对象
            //2、根据表编号和表组得到记录
            //3、检验返回值
            string[] sTable = { "AccountKind" };
            // The five parallel arrays form one condition: AK_MeterId in (70) and AK_Block equal
            // to the selected block number; strType supplies the connector after each term, with
            // "" after the last.
            string[] sKeyCol = { "AK_MeterId", "AK_Block" };
            string[] strOperator = { " in ", "=" };
            // The block number is SelectedIndex plus one; with the single entry selected the
            // parameter is "1".
            string[] strParameter = { "(70)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strType = { "and", "" };

            ///添加计录验证
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && m_clsDbOperate.CheckRecord(sTable, sKeyCol, strOperator, strParameter, strType))
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Limit amount may reach 99999.9, while stored amount, weak prompt and over-flat are
            // capped at 999.9; every cap is inclusive because the test is strictly greater.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Parsing txtMaxAmount runs even though the box is hidden; if its Text is empty
            // double.Parse throws instead of returning false.
            if (double.Parse(frmAccountDef.txtMaxAmount.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message36") + "99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 格式化相应的实体对象
        /// </summary>
        /// <param name="clsPrice">价格类的对象</param>
        /// <remarks>该方法主要用于类接口规定的数据格式转换</remarks>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Amounts keep one decimal and MaxAmount none, e.g. 5.67 becomes 5.7 and a MaxAmount
            // of 3.6 becomes 4, matching the 1 and 0 digit arguments in CheckInputKey below.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
            clsAccountKind.MaxAmount = double.Parse(clsAccountKind.MaxAmount.ToString("F0"));
        }

        /// <summary>
        /// 检查输入合法性
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // As on the price form, a matching box with CheckBit true returns false; limit, weak
            // prompt, over-flat and stored amount pass 1 and the maximum amount passes 0.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtMaxAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            // Boxes not named above, including txtSysCode and txtName, are never refused by this
            // method.
            return true;
        }

        /// <summary>
        /// 设置售卡窗口
        /// </summary>
        /// <param name="clsSell">售卡窗口对象</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // Base setup comes first; ListView.Clear then removes both the items and the columns,
            // so the columns below are not added twice on repeated calls.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();

            // The user id must already be numeric text; an empty box makes int.Parse throw before
            // any columns are built.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Fourteen columns are added and the row below adds its main text plus thirteen
            // subitems in the same order; adding or moving a column without changing the row
            // shifts every value after it.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);

            // Five per-period usage columns follow the total and overall usage columns, each
            // carrying the Units2 suffix.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);

            // Status columns for over-flat, electric and magnetic status show names produced by
            // AccountEntityCtr rather than raw codes.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 080);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 080);

            // The query joins user, account and price rows. The first two parameters, AC_UserId
            // and P_Id, are column names, not literal values; the rest restrict to this account
            // kind, this user and enabled accounts.
            string[] sqlTable = { "UserInfo", "Account", "Price" };
            string[] sqlSelectCol = { "*" };

            string[] strKeyCol = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strParameter = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strType = { "and", "and", "and", "and", "" };
            string[] strOperator = { "=", "=", "=", "=", "=" };

            // The call returns an open reader; the using block disposes it even if a parse below
            // throws.
            string sqlOrder = "order by U_Id";
            System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord(sqlTable, sqlSelectCol, strKeyCol, strOperator, strParameter, strType, sqlOrder);
            using (dbDataReader)
            {
                // Only the first matching row is shown, because this is an if, not a loop; a user
                // with several enabled accounts of this kind still sees one line.
                if (dbDataReader.Read())
                {
                    //在窗口的ListView中显示数据
                    System.Windows.Forms.ListViewItem lvi = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbDataReader["AC_BrushFlag"]).Trim());
                    // The raw brush flag stays in Tag while the visible text holds its display
                    // name, so code reading the item can get the code without mapping the name
                    // back.
                    lvi.Tag = (int)dbDataReader["AC_BrushFlag"];
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // Meter numbers are zero-padded to seven digits, e.g. 123 displays as
                    // "0000123"; dates display as yyyy-MM-dd and amounts with one decimal.
                    lvi.SubItems.Add(int.Parse(dbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lvi.SubItems.Add(DateTime.Parse(dbDataReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());

                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
                    lvi.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());

                    lvi.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dbDataReader["AC_OverFlat"]).Trim());
                    lvi.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbDataReader["AC_Electric"]).Trim());
                    lvi.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)dbDataReader["AC_MagneticStatus"]).Trim());
                }
            }

            // This meter takes a typed amount: the free-entry box is shown and enabled and the
            // preset amount combo is hidden.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// 售卡检查是否是新卡
        /// </summary>
        /// <param name="clsSell">售卡窗口对象</param>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only a card whose kind is NEWCARD passes; a user card or any other kind returns
            // false. The form argument is not read.
            if (clsCardEntity.m_iCardKind != CardEntity.NEWCARD)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检验输入正确性
        /// </summary>
        /// <param name="clsSell">售卡窗口对象</param>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            //整数位控制
            int iLen;
            int iDec;

            // Money may have at most one decimal digit. The test measures the separator's position
            // from the end: for "12.345" the length is 6 and '.' is at 2, and 2 < 6-1-1 = 4 fails;
            // "12.3" gives 2 < 2, which passes.
            iDec = 1;
            iLen = frmSellDef.txtMoney.Text.Trim().Length;
            // The comma is tested the same way as the point, so either character counts as a
            // decimal separator here.
            if (frmSellDef.txtMoney.Text.IndexOf(',') < (iLen - iDec - 1) && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iDec.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < (iLen - iDec - 1) && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iDec.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // Amount may have two decimals: "1.234" has length 5 and '.' at 1, and 1 < 5-2-1 = 2
            // fails, while "1.23" gives 1 < 1 and passes.
            iDec = 2;
            iLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - iDec - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDec.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - iDec - 1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDec.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            //最大量控制
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The limit is the AK_LimitAmount of the account kind named in the combo. Money equal
            // to the limit is allowed, and if the lookup yields -1 any non-negative money fails.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message20") + dLimitAmount.ToString(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }


            return true;
        }

        /// <summary>
        /// 根据用户输入，组合用户卡
        /// </summary>
        /// <param name="frmSellDef">出售窗口</param>
        /// <param name="clsDetailEntity">出售实体类</param>
        /// <param name="iMeterNo">表号</param>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds the user card written at sale time: meter number, card kind, charged amount,
            // saving number, system code, meter kind and the chosen price set.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = CardEntity.USERCARD;

            // The charged money, not the typed amount, goes into the write parameters;
            // GetAccountEntity later reads m_dAmount back as the card balance when the brush flag
            // is not 1.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            // The system code is looked up by account-kind name; a non-numeric value makes
            // int.Parse throw, so the card is never built with a missing code.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // Meter kind is fixed at 1, the same value used when making cards in GetCardEntity for
            // frmCardDef.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

            // The price set is found by the name shown in cboPriceKind; if no Price row matches,
            // the price fields keep their CardEntity defaults.
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dbDataReader.Read())
                {
                    // This version copies the low money and low amount as well as three prices and
                    // two tonnage breaks, so the card carries every tier limit from the price
                    // form.
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbDataReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbDataReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dLowMoney = double.Parse(dbDataReader["P_LowMoney"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dLowAmount = double.Parse(dbDataReader["P_LowAmount"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 用于得到表号
        /// </summary>
        /// <param name="clsSell">出售窗口</param>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random random = new Random();
            // random.Next(25) returns 0 to 24, so the step is a multiple of 2000 between 0 and
            // 48000; for example 3 gives 6000.
            int iStep = random.Next(25) * 2000;

            // The value from GetMaxValue for that step is cast to int and increased by one; for a
            // returned 41 the new meter number is 42.
            return ((int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iStep)) + 1;
        }

        /// <summary>
        /// 用于得到卡值
        /// </summary>
        /// <param name="clsSell">出售窗口</param>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card value is the money box parsed as a double; blank or non-numeric text
            // throws.
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// 转换成帐户类
        /// </summary>
        /// <param name="clsCard">卡</param>
        /// <param name="iAccKindId">帐户类型编号</param>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Fills an account from a card read back at the office: database values first, then
            // card readings on top when the card reports a return.
            AccountEntity clsAccountEntity = new AccountEntity();

            //读取Id
            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // The user is found through the enabled account holding this meter number; with no
                // match UserId becomes -1, which then matches no user in the join below.
                if (dbDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(dbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // The same five-part join as the sale list, but for the user found above; AC_Id and
            // P_Id are read separately with the same conditions and fall back to "-1".
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strKeyCol = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strParameter = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strType = { "and", "and", "and", "and", "" };
            string[] strOperator = { "=", "=", "=", "=", "=" };

            // int.Parse on the returned text throws if the lookup gives a non-numeric value; "-1"
            // parses and leaves Id at -1.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_Id", strKeyCol, strOperator, strParameter, strType, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id", strKeyCol, strOperator, strParameter, strType, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // If Id is -1 or no row matches, Read is false and the stored status, amount and meter
            // serial fields keep their AccountEntity defaults.
            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (dbDataReader.Read())
                {
                    clsAccountEntity.OverFlat = (int)dbDataReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)dbDataReader["AC_Electric"];
                    clsAccountEntity.MagneticStatus = (int)dbDataReader["AC_MagneticStatus"];
                    clsAccountEntity.BrushDate = DateTime.Parse(dbDataReader["AC_BrushDate"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(dbDataReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.UserAmount = double.Parse(dbDataReader["AC_UserAmount"].ToString());
                    clsAccountEntity.UserAmount1 = double.Parse(dbDataReader["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = double.Parse(dbDataReader["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = double.Parse(dbDataReader["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = double.Parse(dbDataReader["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = double.Parse(dbDataReader["AC_UserAmount5"].ToString());
                    clsAccountEntity.Enabled = (int)dbDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = dbDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(dbDataReader["AC_StartCode"].ToString());
                }
            }

            // The brush flag comes from the card, not the database, so the list view shows what
            // the meter last wrote on the card.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

            // With flag 1 the card's read block replaces the database status, date, totals and
            // period usages just loaded, and the card balance is recorded as 0; the database load
            // must run first or these values would be overwritten.
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // Any other flag keeps the database readings and takes the card balance from the
                // write block, the amount GetCardEntity put there at sale time.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }

            return clsAccountEntity;
        }

        /// <summary>
        /// 设置售卡窗口
        /// </summary>
        /// <param name="clsCard">售卡窗口对象</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // After the base setup the price-kind controls are shown and the card list moves down
            // 25 pixels to leave room for them.
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            #region 充值卡类型

            //下拉列表
            frmCardDef.cboCardKind.Items.Clear();
            // The order of these six entries is a contract: GetCardEntity maps SelectedIndex 0 to
            // 5 to NEWCARD, SETCARD, RETCARD, CHECKCARD, VALUECARD and TIMECARD, and CheckText
            // treats index 1 as the setting card.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            // Six items were just added so the count is always above zero here, and the first kind
            // is preselected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            #endregion

            #region 多套价格

            //下拉列表
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // The price list is rebuilt from every Price row of the current account kind, ordered
            // by P_Id; an unknown kind name yields whatever NameToId returns and possibly an empty
            // list.
            frmCardDef.cboPriceKind.Items.Clear();

            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccountKindId.ToString(), "order by P_Id"))
            {
                //依次加入各个价格
                while (dbDataReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dbDataReader["P_Name"].ToString().Trim());
                }
            }

            #endregion
        }


        /// <summary>
        /// 检验输入正确性
        /// </summary>
        /// <param name="clsCard">售卡窗口对象</param>
        public override bool CheckText(frmCardDef frmCardDef)
        {

            // A setting card carries a price set, so with index 1 and no price chosen the method
            // shows Message9 and returns false; other card kinds pass without a price.
            if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        ///  根据窗口当前显示值，返回CardEntity对象
        /// </summary>
        /// <param name="clsCard">充值卡窗口</param>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Builds a card from the account kind, the chosen date and time, the card kind and the
            // selected price set.
            CardEntity clsCardEntity = new CardEntity();

            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
            // Each system parameter is a separate lookup by AK_Id; a kind id that matches nothing
            // depends on the "-1" fallback parsing, which yields -1 for every one of these values.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

            // Date parts come from dtpDate and time parts from dtpTime, so the two pickers are
            // combined field by field rather than from one DateTime.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // SelectedIndex follows the item order set in SetViewForm; no selection (-1) or any
            // other index falls to the default and gives card kind -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = CardEntity.NEWCARD;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = CardEntity.SETCARD;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = CardEntity.RETCARD;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = CardEntity.CHECKCARD;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = CardEntity.VALUECARD;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = CardEntity.TIMECARD;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // Without a price name the id stays -1, the query finds no row and the tonnage and
            // price fields keep their defaults; low money and low amount are not set by this
            // method.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (System.Data.Common.DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (dbDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbDataReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbDataReader["P_Price3"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 根据CardEntity对象填充Card窗口
        /// </summary>
        /// <param name="clsCard">充值卡窗口</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The info list is cleared first so each call shows only the current card; every case
            // starts with a card-kind row, and unknown kinds use the UnknowCard caption.
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case CardEntity.NEWCARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case CardEntity.USERCARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                // Only the setting card shows the system limits and price tiers; system code is
                // always padded to four digits, e.g. 781 shows as "0781".
                case CardEntity.SETCARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        // Prices show two decimals and tonnages none, e.g. a Ton1 of 12.5 displays
                        // as "12" or "13" by F0 rounding, not as 12.5.
                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        break;
                    }
                // The clear, check and value cards show only their kind and the system code.
                case CardEntity.RETCARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case CardEntity.CHECKCARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case CardEntity.VALUECARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case CardEntity.TIMECARD:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        // The time card shows year, month, day, hour, minute and second as
                        // separate rows, labelled by Units21 through Units26.
                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                default:
                    {
                        System.Windows.Forms.ListViewItem lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }

        /// <summary>
        /// 得到表显示的单位，如 度、立方、吨
        /// </summary>
        public override string GetUnits()
        {
            // The unit text is the same Units2 key used for tonnage and usage labels elsewhere in
            // this class.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// 格式化表显示数字的小数点位数
        /// </summary>
        /// <param name="dIntValue"></param>
        public override string FormatAmount(double dValue)
        {
            // Amounts are always formatted with two decimals, e.g. 3.14159 becomes "3.14" and 5
            // becomes "5.00".
            return dValue.ToString("F2");
        }
    }
}
