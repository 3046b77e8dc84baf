/*
 * Configures the shared forms for one meter type and turns their input into card and account data.
 * For the price, account-kind, selling, card and query screens it sets which controls show and
 * what their labels say. It also checks typed numbers against fixed ceilings and rounds entity
 * values to set decimal places. Labels and messages come from m_clsIniFile by section and key, and
 * stored settings come from m_clsDbOperate, mostly the AccountKind table. Card kind codes tie the
 * methods together: the card screen maps combo positions to codes 0, 2, 3, 11, 12, 14 and 8, the
 * selling screen builds kind 1, CheckNewCard accepts only 0, and FillView lays out rows per code.
 */
using System;
using System.Windows.Forms;

using System.Data.Common;

using Bus.Entity;
using Bus.Public;
using Bus.Meter;

using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// Meter_DCE10 的摘要说明。
    /// </summary>
    public sealed class Meter_DCE10 : Meter_Base
    {


        #region 视图对象操作------------------------------------------------------

        /// <summary>
        /// 操作卡管理，表计档案视图
        /// </summary>
        /// <returns></returns>

        public override void SetViewForm(frmAccountMgt frmAccountMgt)
        {
            // Only the read-card button is changed on the account management screen; every other
            // control keeps whatever state the form already gave it.
            frmAccountMgt.btnReadCard.Visible = true;
        }

        #endregion

        #region 价格定义，表计档案操作，售气管理，客户补卡，读卡管理------------

        /// <summary>
        /// 初始化--操作价格定义视图
        /// </summary>
        /// <returns></returns>

        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //设置显示控件
            frmPriceDef.grpPrice2.Visible = false;
            // Only grpPrice1 stays visible, so the screen edits a single price together with its
            // base and two other-fee values.
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            //设置显示数据
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            // All four unit labels read the same Units/Units14 key, so price, base and both
            // other-fee fields show one shared unit text.
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            //设置控件状态
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
            // grpPrice1 moves to y=100 and both buttons to y=400, each keeping its current X
            // position.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            // The price-length selector is hidden, yet its selection is still forced to the first
            // entry. This assignment needs cboPriceLen to already hold at least one item, or
            // setting SelectedIndex to 0 throws.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 价格定义--检查文本框正确输入
        /// </summary>
        /// <returns></returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Only txtPrice1 is range checked here, and the bound is inclusive: 99.9999 passes,
            // 100 fails. double.Parse uses the current culture and throws on empty or non-numeric
            // text, which this method does not catch.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.9999)
            {
                // The message is the frmPriceDef/Message5 text with the limit appended, and the
                // method stops at this first failure.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.9999", "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 价格定义--修正数值格式化
        /// </summary>
        /// <param name="clsPrice"></param>
        /// <returns></returns>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Formatting with "F4" and parsing back rounds each value to four decimals, for
            // example 1.23456 becomes "1.2346" and then 1.2346. That is the same digit count
            // CheckInputKey passes to CheckBit for the base and other-fee boxes.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F4"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F4"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F4"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F4"));
        }

        /// <summary>
        /// 价格定义--检查输入按键
        /// </summary>
        /// <param name="txtTextBox"></param>
        public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
        {
            // Boxes are matched by Name, not by reference. For the base box and both other-fee
            // boxes, CheckBit is asked with 4, and a true result makes this method return false.
            // Any other box, txtPrice1 included, falls through to true.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox,4))
                return false;

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 4))
                return false;

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 4))
                return false;

            return true;
        }

        /// <summary>
        /// 初始化--操作表计档案视图
        /// </summary>
        /// <returns></returns>

        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            //初始化
            base.SetViewForm(frmAccountDef);
            
            //表计号下拉框
            frmAccountDef.cboMeterNum.Items.Clear();

            //频段下拉框
            frmAccountDef.cboBlock.Items.Clear();
            // The block combo holds exactly one entry, read from Block/Num5, and is disabled
            // further down, so the user cannot change the block.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            //表卡系统码
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                // No AccountKind row has this AK_Id, so the record is new: the system code
                // defaults to "1" and stays editable, the name copies the meter-kind combo, and
                // the limit starts at 65535, the same ceiling CheckText enforces. For an existing
                // row the system code is locked instead.
                frmAccountDef.txtSysCode.Text = "1";			//表卡系统码
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();	//名称
                frmAccountDef.txtSysCode.Enabled = true;		//表卡系统码
                frmAccountDef.txtLimitAmount.Text = "65535";		//累购限量
            }
            else
                frmAccountDef.txtSysCode.Enabled = false;		//表卡系统码

            //系统密码
            frmAccountDef.txtSysPsw.Enabled = false;
            // The system password box is disabled and masks any content with '-'.
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            //设置不可用
            frmAccountDef.cboBlock.Enabled = false;			//频段

            //设置单位
            frmAccountDef.lblLimitAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units4");
            // The five amount fields share the Units/Units4 label and are each enabled. The alarm
            // level below uses Units5 instead.
            frmAccountDef.txtLimitAmount.Enabled=true;
            
            frmAccountDef.lblStoredAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units4");
            frmAccountDef.txtStoredAmount.Enabled=true;
            
            frmAccountDef.lblWeakPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units4");
            frmAccountDef.txtWeakPrompt.Enabled=true;
            
            frmAccountDef.lblOverFlatUnits.Text=m_clsIniFile.ReadFile("Units","Units4");
            frmAccountDef.txtOverFlat.Enabled=true;
            
            frmAccountDef.lblStrongPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units4");
            frmAccountDef.txtStrongPrompt.Enabled=true;
           
            // EleLevel is the one field here with the Units5 unit, matching its separate 99.99
            // ceiling and two-decimal rounding.
            frmAccountDef.lblEleLevelUnits.Text=m_clsIniFile.ReadFile("Units","Units5");
            frmAccountDef.txtEleLevel.Enabled=true;

            //设置不存在项目
            frmAccountDef.lblMaxAmount.Visible=false;
            // The maximum-amount field is hidden together with its caption and unit label.
            frmAccountDef.lblMaxAmountUnits.Visible=false;
            frmAccountDef.txtMaxAmount.Visible=false;

            // cboMeterNum was emptied above and is hidden here, as is the serial-port choice with
            // its caption.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
            frmAccountDef.cboSerialPort.Visible = false;
            frmAccountDef.lblSerialPort.Visible = false;
        }

        /// <summary>
        /// 表计档案--检查文本正确输入
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //判断频段是否重复
            if ((!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())) && 
				(m_clsDbOperate.CheckRecord(new string[1]{"AccountKind"}, 
                new string[2] {"AK_MeterId","AK_Block"}, 
                new string[2] { " in ", "=" }, 
				new string[2]{"(27)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()}, 
				new string[2]{"and",""})))
			{
                // This fires only for a new kind (no row with this AK_Id) when an AccountKind row
                // already has AK_MeterId in (27) and AK_Block equal to the selected position plus
                // one. The parallel arrays give table, fields, operators, values and joining words
                // per condition. For example, the first block entry at index 0 is compared as
                // AK_Block = 1. Existing kinds skip this check.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
			}

            //累购限量
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 65535)
            {
                // Each ceiling is inclusive: 65535 passes and 65536 fails. The same 65535 bound
                // applies to stored, weak, overdraft and strong values, checked in that order.
                // Only the first failing field is reported. Unparsable text throws from
                // double.Parse, since this method has no try block.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5")+"65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //存储值
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 65535)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //弱提示
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 65535)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //透支限额
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 65535)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //强提示
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 65535)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //跳闸电量
            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 99.99)
            {
                // The alarm level allows up to 99.99, in line with the two decimals FormatEntity
                // keeps and the 2 passed to CheckBit.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查控件系统密钥
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // Empty system code text is rejected here, before the int.Parse below, which would
                // throw on it.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Only the upper bound is tested: "255" passes and "256" shows Message12 with the
            // limit appended.
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 255)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12")+"255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Reached only after every field passed, in the order written.
            return true;
        }


        /// <summary>
        /// 操作表计档案--修正数值为设备能接受的格式
        /// </summary>
        /// <param name="clsAccountKind"></param>
        /// <returns></returns>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // LimitAmount, WeakPrompt, OverFlat and StrongPrompt are rounded to whole numbers
            // through "F0", for example 12.6 becomes 13. StoredAmount and EleLevel keep two
            // decimals, so 3.456 becomes 3.46. These match the 0 and 2 digit counts CheckInputKey
            // passes for the same boxes.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F2"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F2"));
        }

        /// <summary>
        /// 表计档案--检查输入按键
        /// </summary>
        /// <param name="txtTextBox"></param>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // The same pattern as the price screen: a box matched by Name with a true CheckBit
            // result makes the method return false. Whole-number fields pass 0, and the
            // stored-amount and alarm-level boxes pass 2.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
                return false;

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
                return false;

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
                return false;

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
                return false;

            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
                return false;

            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name && CheckBit(txtTextBox,2))
                return false;

            return true;
        }

        /// <summary>
        /// 售气定义--初始化视图
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            //初始化
            base.SetFormView(frmSellDef);

            //显示参数选项
            frmSellDef.lstvAccount.Clear();
            // txtUserId must hold integer text, or int.Parse throws before any list column is
            // added.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // The account kind id comes from the selected kind name and becomes a filter value in
            // the query below.
            int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Six columns are added in a fixed order with pixel widths. The sub-items filled from
            // the reader must follow the same order, or values land under the wrong headings.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units4").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim(), 150);

            // The query joins UserInfo, Account and Price. It pairs U_Id with AC_UserId and
            // AC_PriceId with P_Id, then filters by P_AccKindId, the user id and AC_Enabled = 1.
            // Each condition takes its field, operator, value and joining word from the same
            // position in the four arrays, and the last joining word is empty.
            using (DbDataReader objRd1 = m_clsDbOperate.GetRecord(
                new string[3] { "UserInfo", "Account", "Price" },
                new string[1] { "*" },
                new string[5] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, 
                new string[5] { "=", "=", "=", "=", "=" },
                new string[5] { "AC_UserId", "P_Id", iAccKindId.ToString(),iUserId.ToString(),"1" }, 
                new string[5] { "and", "and", "and", "and", "" }, 
                "order by U_Id"))
            {
                // Read is called once, not in a loop, so at most the first matching row (ordered
                // by U_Id) appears in the list.
                if (objRd1.Read())
                {
                    // The visible text is the name from BrushFlagToName, while Tag keeps the raw
                    // flag number. The (int) cast unboxes, so AC_BrushFlag must come back as a
                    // 32-bit integer.
                    ListViewItem objLvi = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)objRd1["AC_BrushFlag"]).Trim());
                    objLvi.Tag = (int)objRd1["AC_BrushFlag"];
                    // Card and account amounts are shown with two decimals, so 12.5 is shown as
                    // "12.50".
                    objLvi.SubItems.Add(double.Parse(objRd1["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    // The meter number is padded to five digits, so 42 shows as "00042".
                    objLvi.SubItems.Add(int.Parse(objRd1["AC_MeterNo"].ToString().Trim()).ToString("D5").Trim());
                    objLvi.SubItems.Add(double.Parse(objRd1["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    objLvi.SubItems.Add(double.Parse(objRd1["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
                    objLvi.SubItems.Add(double.Parse(objRd1["AC_OverflatAmount"].ToString().Trim()).ToString("F2").Trim());
                }
            }
            
            //设置不可用
            frmSellDef.lblLastBalance.Visible = true;
            // Balance fields are shown, the amount box is shown and enabled for free typing, and
            // the preset-amount combo is hidden.
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;

            //设置单位
            frmSellDef.lblAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units4");
        }

        /// <summary>
        /// 售气定义--检查卡是否可用
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
        {
			// Only a card whose kind code is 0 counts as usable. A kind 1 card, the code
			// GetCardEntity writes on the selling screen, or any other code is refused.
			if (clsCardEntity.m_iCardKind!=0)
			    return false;
            

			return true;
        }

        /// <summary>
        /// 售气定义--检查控件文本
        /// </summary>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            //小数位

            int iDotFormat = 2;

            //检验经验输入
            int iLen=frmSellDef.txtAmount.Text.Trim().Length;
            // This tests how many digits follow a ',' separator, using the trimmed length. The
            // separator must not sit before length minus 3. Example: "12,345" has length 6 and ','
            // at 2, and 2 < 3, so it is refused. "12,34" has length 5 and 2 is not < 2, so it
            // passes.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLen - iDotFormat - ",".Length && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")+ iDotFormat.ToString()+ m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // This is the same test for '.', so either separator is held to two decimals. Example:
            // "1.234" has length 5 and '.' at 1 < 2, so it is refused.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLen - iDotFormat - ".".Length && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDotFormat.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查又是否大于最大限购量
            double dLimitAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			// The typed amount may equal the kind's AK_LimitAmount but not exceed it. That limit
			// is looked up by the selected kind name, quoted through ToDbString.
			if (double.Parse(frmSellDef.txtAmount.Text.Trim())>dLimitAmount)
			{
                // The message shows the limit through double.ToString with the default format, for
                // example 65535 shows as "65535".
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19")+dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

            return true;
        }

        /// <summary>
        /// 售气定义--产生用户卡
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>

        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity,int iMeterNo)
        {
            // A new card object is filled here and returned without writing to the database.
            CardEntity clsCardEntity = new CardEntity();

            // The meter number is the one the caller passes in, for example a value obtained from
            // GetNewMeterNo.
            clsCardEntity.m_iMeterNo = iMeterNo;
            // Kind code 1 marks the card as a user card. FillView shows code 1 under the UserCard
            // label, and CheckNewCard refuses it.
            clsCardEntity.m_iCardKind = 1;

            // Each system value is a separate GetFieldValue call on the AccountKind row matching
            // the selected name. StoredAmount is not set in this version, unlike the card-screen
            // builder.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The charge amount and saving number come from the sale detail and go into the card's
            // write section.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));


            return clsCardEntity;
        }

        /// <summary>
        /// 售气定义--获取新表号
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>

        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {

            // Next(25) yields 0 to 24, so the starting number is one of 0, 2000, 4000 and so on up
            // to 48000.
            Random objRandom = new Random();
            int iFirstNo=objRandom.Next(25)*2000;

            // The new number is one more than what GetMaxValue returns for AC_MeterNo given that
            // starting number, cast from long to int.
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo",(long)iFirstNo)+1;
        }

        /// <summary>
        /// 售气定义--取得表卡余额
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
				// The card balance is simply the typed amount. CheckText has already limited it to
				// two decimals and to the kind's purchase limit.
				return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        #endregion

        #region 客户卡操作--------------------------------------------------------

        /// <summary>
        /// 售气定义--根据新的客户卡信息产生一个账户对象
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {

            // Builds an account from a card that has been read, combining stored Account columns
            // with values taken from the card.
            AccountEntity clsAccount = new AccountEntity();

            //增加标识字段,计算信息和丢失卡标识

            using (DbDataReader objRd1 = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
            {
                // The first enabled Account row with the card's meter number supplies the user id.
                // Without such a row the user id becomes -1, and the lookups below then search for
                // U_Id = -1.
                if (objRd1.Read())
                    clsAccount.UserId=int.Parse(objRd1["AC_UserId"].ToString());
                else
                    clsAccount.UserId=-1;
            }

            // The same three-table join as the selling list, filtered by kind and user, yields
            // AC_Id. The text returned is parsed as an integer.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(
                new string[3] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[5] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[5] { "=", "=", "=", "=", "=" },
                new string[5] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[5] { "and", "and", "and", "and", "" },
                "-1"));

            // The same join again, this time returning P_Id as the account's price id.
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(
                new string[3] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[5] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[5] { "=", "=", "=", "=", "=" },
                new string[5] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" }, 
                new string[5] { "and", "and", "and", "and", "" }, 
                "-1"));

            // The meter number is taken from the card, not from the database row.
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            // Stored totals and settings are read by AC_Id. If no row matches, these fields keep
            // whatever AccountEntity starts with.
            using (DbDataReader objRd1 = m_clsDbOperate.GetRecord("Account","*", "AC_Id", "=", clsAccount.Id.ToString(),"order by AC_Id"))
            {
                if (objRd1.Read())
                {   
                    clsAccount.TotalAmount = double.Parse(objRd1["AC_TotalAmount"].ToString());
                    clsAccount.LeaveAmount = double.Parse(objRd1["AC_LeaveAmount"].ToString());
                    clsAccount.OverflatAmount = double.Parse(objRd1["AC_OverflatAmount"].ToString());
                    // The (int) cast needs AC_Enabled to come back as a 32-bit integer.
                    clsAccount.Enabled = (int)objRd1["AC_Enabled"];
                    clsAccount.MeterSn = objRd1["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(objRd1["AC_StartCode"].ToString());
                }
            }

            // The card's return flag decides which source wins. With flag 1, the totals read from
            // the meter on the card replace the database values and CardLeave becomes 0.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			if (clsAccount.BrushFlag==1)
			{
				clsAccount.TotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccount.LeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				clsAccount.OverflatAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
				clsAccount.CardLeave=0;
			}
			else
				clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;

            return clsAccount;
        }

        #endregion

        #region 卡片操作----------------------------------------------------------

        /// <summary>
        /// 卡片操作--初始化卡片操作视图
        /// </summary>
        /// <returns></returns>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            //初始化
            base.SetViewForm(frmCardDef);

            // The date-time group is hidden, and the update group plus the device-number field are
            // shown.
            frmCardDef.grpDateTime.Visible = false;
            frmCardDef.grpUpdate.Visible = true;

            frmCardDef.lblDeviceNo.Visible = true;
            frmCardDef.txtDeviceNo.Visible = true;
            // The card info list moves down 25 pixels from its current position, keeping its X.
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            //设置卡类型
            frmCardDef.cboCardKind.Items.Clear();

            // The seven entries must stay in this order. GetCardEntity turns their positions 0 to
            // 6 into kind codes 0, 2, 3, 11, 12, 14 and 8.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TakeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "UpdateCard").Trim());

            // Here the list always holds seven entries, so the first one, the blank card, is
            // selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
                frmCardDef.cboCardKind.SelectedIndex = 0;
        }

        /// <summary>
        /// 卡片操作--检查文本栏正确输入
        /// </summary>
        /// <returns></returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            //捕获输入错误异常
            try
            {
                //表身号
                if (long.Parse(frmCardDef.txtDeviceNo.Text) > 65535)
                {
                    // The device number is parsed as long, so a large input such as "99999999999"
                    // still reaches this test and gets Message5. Text beyond the long range, or
                    // not numeric, throws and ends in the catch.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message5") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                //表身余额
                if (double.Parse(frmCardDef.txtLeaveAmount.Text) > 65535)
                {
                    // The meter balance ceiling 65535 is inclusive.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message6") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                //表身累购量
                if (double.Parse(frmCardDef.txtTotaAmount.Text) > 999999)
                {
                    // The meter total has its own inclusive ceiling of 999999, higher than the
                    // other fields.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message7") + "999999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                return true;
            }
            catch
            {
                // Any parse failure in the three fields, such as empty text or letters, lands here
                // with the generic Message8 and returns false.
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message8"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// 根据卡片操作界面产生卡类对象
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // Builds a card from the card screen, taking system values from the database and meter
            // values from the text boxes.
            CardEntity clsCardEntity = new CardEntity();
           


            // The kind id is resolved from the kind name text box, and every lookup below filters
            // AccountKind by AK_Id rather than by name.
            int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            //设置系统信息

            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // Unlike the selling-screen builder, this one also fills StoredAmount.
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

            //设置表卡信息

            //表身信息
            clsCardEntity.m_iMeterNo = int.Parse(frmCardDef.txtDeviceNo.Text.Trim());

            //表身存储
            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = 1;
            // The read section gets a fixed saving number of 1 and the typed total and balance.
            // The device number fits int because CheckText caps it at 65535.
            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = double.Parse(frmCardDef.txtTotaAmount.Text.Trim());
            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =double.Parse(frmCardDef.txtLeaveAmount.Text.Trim());
            
            //卡片类型
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                // Combo position maps to card kind code: 0→0 blank, 1→2 set, 2→3 clear, 3→11
                // change, 4→12 query, 5→14 take, 6→8 update.
                case 0:
                    clsCardEntity.m_iCardKind = 0; break;
                case 1:
                    clsCardEntity.m_iCardKind = 2; break;
                case 2:
                    clsCardEntity.m_iCardKind = 3; break;
                case 3:
                    clsCardEntity.m_iCardKind = 11; break;
                case 4:
                    clsCardEntity.m_iCardKind = 12; break;
                case 5:
                    clsCardEntity.m_iCardKind = 14; break;
                case 6:
                    clsCardEntity.m_iCardKind = 8; break;
                default:
                    // With no selection (SelectedIndex -1), the kind becomes -1, which FillView
                    // shows as an unknown card.
                    clsCardEntity.m_iCardKind = -1; break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 根据卡片信息，填充视图数据
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            //清除控件内容
            frmCardDef.lstvCardInfo.Items.Clear();

            // Each branch adds a caption row and then replaces objLvi to add its value as that
            // row's sub-item.
            ListViewItem objLvi;

            // Branches cover kind codes 0, 1, 2, 3, 11, 12, 14 and 8. Any other code falls to the
            // unknown-card row.
            switch (clsCardEntity.m_iCardKind)
            {
                // A blank card gets only its kind row.
                case 0:   //空白卡信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;

                // A user card (code 1, as written when selling) also gets only its kind row, with
                // no amounts.
                case 1:   //用户卡信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;   

                // A set card lists the six system values. Stored amount and alarm level use two
                // decimals, and the others are whole numbers, each followed by its unit text.
                case 2:   //设置卡信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

						//存储值
						 objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
						 // F2 shows 10 as "10.00", while the F0 rows below show 10.4 as "10".
						 objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

						//限量
						 objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
						 objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

						//弱提示
						 objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
						 objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

						//强提示
						objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
						objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

						//透支限额
						objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
						objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

						//报警电量
						objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
						objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units5").Trim());

                    break;

                // A clear card shows its system code padded to three digits, so 7 appears as
                // "007".
                case 3:   //清零卡信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    //系统码
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));
                    break;

                // A change card always shows the read flag. The meter details below appear only
                // when m_iQueryFlag is nonzero.
                case 11:  //换表卡
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());

                    //读表标识
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    // The flag name comes from BrushFlagToName applied to m_iQueryFlag, the card's
                    // query flag, rather than to any account field.
                    objLvi.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                    //读表成功则显示以下信
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)  //additional
                    {

                        //丢失标识
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChangeFlag").Trim());
                        // The change-flag name is shown only in this nonzero branch and in the
                        // update-card branch.
                        objLvi.SubItems.Add(AccountEntityCtr.ChangeFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));

                        //机座号
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D5"));

                        //系统码
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));

                        //基本表身信息
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());


                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());

                        //系统信息
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units5").Trim());
                    }

                    break;

                // A query card shows the same flag rule as the change card, and adds the overdraft
                // amount and saving number to the listed values.
                case 12:  //读卡器卡
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                    //读表标识
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    // When the flag is 0, the list ends after this row.
                    objLvi.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                    //读表成功则显示以下信息
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        //机座号
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D5"));

                        //系统码
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));

                        //基本表身信息
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());

                        // The saving number is shown as a plain integer with no padding or unit.
                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                        //附加信息

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                        objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units5").Trim());
                    }

                    break;

                // A take card shows only its count, padded to three digits, so 12 appears as
                // "012".
                case 14:  //打捡卡
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TakeCard").Trim());

                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("frmCardDef", "lblTakeCount").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_iQueryCount.ToString("D3"));
                    break;

                // An update card shows its meter details with no flag test, so these rows always
                // appear for code 8.
                case 8:   //更新卡
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UpdateCard").Trim());

                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChangeFlag").Trim());
                    objLvi.SubItems.Add(AccountEntityCtr.ChangeFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));

                    //机座号
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D5"));

                    //系统码
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));

                    //基本表身信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());


                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());

                    //系统信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                    objLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units5").Trim());
                    break;

                // Any unlisted code, including -1 from an empty selection, is shown as an unknown
                // card.
                default:  //未知卡信息
                    objLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    objLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        #endregion

        #region 查询操作
        /// <summary>
        /// 操作查询管理视图
        /// </summary>
        /// <returns></returns>
        public override void SetViewForm(frmQueryMgt frmQueryMgt)
        {
            // The user-amount and no-query buttons are made visible on the query screen.
            frmQueryMgt.btnUserAmount.Visible = true;

           
            frmQueryMgt.btnNoQuery.Visible = true;


        }
        #endregion


        #region 辅助函数----------------------------------------------------------

        /// <summary>
        /// 获取单位字符串
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // Returns the same Units/Units4 text the amount fields on the other screens use.
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }

        /// <summary>
        /// 按照金额格式要求格式化数值
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
            // Two fixed decimals in the current culture, so 5 becomes "5.00" and 3.456 becomes
            // "3.46".
            return dValue.ToString("F2");
        }

        #endregion
    }

}
