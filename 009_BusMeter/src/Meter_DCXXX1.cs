/*
 * Configures the screens and card data for one meter type, a single-phase multi-rate energy meter,
 * inside a larger meter framework built on a shared base class. The overrides come in groups, one
 * per form: price, account kind, selling, card setup and query. Each group usually has a layout
 * method, a text or key check that rejects bad input with an INI-sourced message, and a rounding
 * step before saving. Every label, unit and message comes from the INI reader in m_clsIniFile, and
 * all stored data goes through m_clsDbOperate. Selling builds a CardEntity from the form and the
 * AccountKind row. After the card is used, GetAccountEntity merges what the card returned with the
 * stored Account row.
 */
namespace Bus.Meter
{
	using System;
	using System.Windows.Forms;
	using App.View;
	using Bus.Entity;
	using Bus.Public;

	// 单一相复费率电能表
	public sealed class Meter_DCXXX1 : Meter_Base
	{
		//**************************配置价格参数窗口界面***************************
		// 设置价格参数窗口界面
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
            // 不设价格2,不设时段价格3,无黑白名单
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // 读INI文件中的电能表单位
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();

            // With the second-price, period and level groups hidden, grpPrice1 is moved to the
            // absolute Y of 100 and both buttons to Y 400, keeping their X. This closes the space
            // the hidden groups leave.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);

            // 单一相复正式版价格小数点保留3位
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The length combo is hidden but still given index 0, so any code that reads
            // cboPriceLen finds its first entry selected instead of no selection.
            frmPriceDef.cboPriceLen.SelectedIndex=0;	
		}

		// 检查价格参数窗口输入文本
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// Only Price1 is range-checked here: 999.999 passes and 1000 fails. double.Parse
			// throws FormatException on non-numeric text, so the box must already hold a number.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
			{
				// The message is the INI text for this form with the limit appended, so the user
				// sees the ceiling.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}

			return(true);
		}

		// 格式化价格实体类数据
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Each value is rounded to three decimals by formatting with "F3" and parsing back.
			// For example, 1.23456 becomes "1.235" and then 1.235. Formatting and parsing both use
			// the current culture, so the decimal separator survives the round trip.
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
		}
		
		// 检查参数输入窗口小数点后的位数
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			// 示数
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name && this.CheckBit(txtTextBox,3))
			{
				// Boxes are matched by Name, not by reference. CheckBit gets the box and the digit
				// count 3; when it returns true for the matching box, this method returns false.
				return(false);
			}
			
			// 其它1、2
			if(frmPriceDef.txtOther1.Name==txtTextBox.Name && this.CheckBit(txtTextBox,3))
			{
				// Other1 and Other2 use the same three-digit limit as Base1, which matches the
				// "F3" rounding in FormatEntity.
				return(false);
			}
			if(frmPriceDef.txtOther2.Name==txtTextBox.Name && this.CheckBit(txtTextBox,3))
			{
				return(false);
			}

			// A box not listed above, txtPrice1 included, always gets true here, whatever CheckBit
			// would report for it.
			return(true);
		}

		//*************************购电参数窗口界面******************************
		// 设置用户帐户窗口界面
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			// 基准界面处理
			base.SetViewForm(frmAccountDef);

			// 设置电能表表型
			frmAccountDef.cboMeterNum.Items.Clear();			
			// The meter types are listed in the same order that the AK_MeterNum switches in both
			// GetCardEntity overloads decode: 0 to 800, 1 to 1600, 2 to 3200, and anything else to
			// 6400.
			frmAccountDef.cboMeterNum.Items.Add("800");
			frmAccountDef.cboMeterNum.Items.Add("1600");		
			frmAccountDef.cboMeterNum.Items.Add("3200");		
			frmAccountDef.cboMeterNum.Items.Add("6400");		

			// 设置民用表
			frmAccountDef.cboBlock.Items.Clear();
			// Only one block entry is offered, and cboBlock is disabled further down. CheckText
			// turns its SelectedIndex plus one into the AK_Block value it searches for.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());			

            // This reads the first AccountKind row whose AK_MeterId is 40, ordered by AK_Id. The
            // using block disposes the reader even if a later line throws.
            using(System.Data.Common.DbDataReader objGet=this.m_clsDbOperate.GetRecord("AccountKind","*","AK_MeterId"," in ","(40)","order by AK_Id"))
            {
                if(objGet.Read())
                {
                    // The stored password is cast to int and zero-padded to eight digits, so 1234
                    // shows as "00001234". That passes the eight-character test in CheckText. The
                    // box is then masked and locked so the stored value is kept.
                    frmAccountDef.txtSysPsw.Text = ((int)objGet["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar='*';//密码只允许输入8位数字
                    frmAccountDef.txtSysPsw.Enabled=false;
                }
                else
                {                
                    // When no such row exists, a fixed default is shown. Setting PasswordChar to
                    // '\0' turns masking off, and the box stays editable.
                    frmAccountDef.txtSysPsw.Text = "87654321"; 
                    frmAccountDef.txtSysPsw.PasswordChar='\0';//密码只允许输入8位数字
                    frmAccountDef.txtSysPsw.Enabled=true;
                }
            }
			
			// An AK_Id that already exists means an existing kind is being edited, so its meter
			// type stays fixed. A new id instead gets a limit of 999999 and a name copied from
			// cboMeterKind as starting values.
			if(this.m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboMeterNum.Enabled=false;
			}
			else
			{
				frmAccountDef.txtLimitAmount.Text = "999999";

                // 单相复费率表允许更改表型
                frmAccountDef.cboMeterNum.Enabled=true;
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}

			// 设置民用表
			frmAccountDef.cboBlock.Enabled=false;

			// 设置参数单位
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units4");
			// Amount-like fields take their unit label from Units4 and EleLevel from Units5,
			// matching the two-decimal and one-decimal rules used in the checks and in
			// FormatEntity.
			frmAccountDef.txtLimitAmount.Enabled=true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units4");
			frmAccountDef.txtStoredAmount.Enabled=true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units4");
			frmAccountDef.txtWeakPrompt.Enabled=true;
			
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units4");
			// Like txtSysCode below, the overdraft box is disabled and masked with '-', so its
			// content shows only as dashes and cannot be edited.
			frmAccountDef.txtOverFlat.PasswordChar='-';//允许透支的变量，固定设为-
			frmAccountDef.txtOverFlat.Enabled=false;

			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units4");
			frmAccountDef.txtStrongPrompt.Enabled=true;
			frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units","Units5");
			frmAccountDef.txtEleLevel.Enabled=true;
			frmAccountDef.txtSysCode.Enabled=false;
			
			// 电能表系统密码默认显示为“-”
			frmAccountDef.txtSysCode.PasswordChar='-';

			// 隐藏最大金额参数
			frmAccountDef.lblMaxAmount.Visible = false;
			// The maximum-amount label, unit and box are all hidden, and no check in this class
			// reads txtMaxAmount.
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;

			// 显示表型和端口
			frmAccountDef.cboMeterNum.Visible = true;
			frmAccountDef.lblMeterNum.Visible = true;
			frmAccountDef.cboSerialPort.Visible = true;
			frmAccountDef.lblSerialPort.Visible = true;
		}
		
		// 检查用户帐户窗口输入文本
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			// The duplicate-block test runs only when the id is not yet stored, so editing an
			// existing kind skips it.
			if(!this.m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				// The parallel arrays build AK_MeterId in (29,40,48) and AK_Block equal to the
				// block index plus one. For example, the first entry searches block "1". Any
				// matching kind causes a refusal with Message15.
				if(this.m_clsDbOperate.CheckRecord(new string[]{"AccountKind"},new string[]{"AK_MeterId","AK_Block"},new string[]{" in ","="},new string[]{"(29,40,48)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()},new string[]{"and",""}))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),
						"",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return(false);
				}
			}

			// 金额参数不能大于999999
			if(double.Parse(frmAccountDef.txtLimitAmount.Text)>999999.99)
			{
				// The four amount fields share the ceiling 999999.99, so 999999.99 passes and
				// 1000000 fails. Each field has its own message key, and checking stops at the
				// first field that fails.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"999999.99",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			if(double.Parse(frmAccountDef.txtStoredAmount.Text)>999999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"999999.99",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>999999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"999999.99",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			if(double.Parse(frmAccountDef.txtStrongPrompt.Text)>999999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message9")+"999999.99",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			// EleLevel has a lower ceiling of 999.9, which fits its one-decimal format.
			if(double.Parse(frmAccountDef.txtEleLevel.Text)>999.9)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message10")+"999.9",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}

			// 系统密码不能为空
			if(frmAccountDef.txtSysPsw.Text.Length<=0)
			{
				// An empty password gets its own message before the length test. That test then
				// demands exactly eight characters and counts characters only.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			if(frmAccountDef.txtSysPsw.Text.Length!=8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}

			return(true);
		}

		// 格式化购电参数实体类数据
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// Values are rounded by format-and-parse, as in the price overload: two decimals for
			// the amounts and one for EleLevel. For example, 12.345 becomes 12.35 and 3.26 becomes
			// 3.3.
			clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F2"));
			clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F2"));
			clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F2"));
			clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F2"));
			clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F1"));
		}

		// 检查参数输入窗口小数点后的位数
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			// 参数1-5
			if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				// The digit limits here match the rounding in FormatEntity: two for the four
				// amount boxes and one for txtEleLevel. Any other box returns true.
				return(false);
			}
			if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return(false);
			}
			if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return(false);
			}
			if(frmAccountDef.txtStrongPrompt.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return(false);
			}
			if(frmAccountDef.txtEleLevel.Name==txtTextBox.Name && this.CheckBit(txtTextBox,1))
			{
				return(false);
			}

			return(true);
		}

		//*************************售电卡参数窗口界面****************************
		// 设置售电参数窗口界面
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// 基准界面处理
			base.SetFormView(frmSellDef);

			// 设置ListView界面
			frmSellDef.lstvAccount.Clear();

			// 读取客户ID和购电类别ID
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			// The user id is parsed from txtUserId with int.Parse, which throws if the text is not
			// an integer. The kind id is resolved from the combo's name through NameToId. Both ids
			// feed the account query below.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			// 设置客户帐户列表列头
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			// Column order matters: brush flag, card balance, meter number, remaining, charged,
			// total, user flag, status, overdraft. CheckText reads the meter number back as
			// SubItems[2]. The amount headers get the Units4 suffix.
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units4"),130);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_UserFlag").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),80);

			// 读取客户帐户信息
            int iMachineId=-1;
            // The arrays join UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId =
            // P_Id. They then filter by kind id, user id and AC_Enabled = 1.
            using(System.Data.Common.DbDataReader objGet=this.m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price"},new string[]{"*"},new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="}
                ,new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),iUserId.ToString(),"1"},new string[]{"and","and","and","and",""},"order by U_Id"))
            {
                if(objGet.Read())
                {
                    // Only the first row is read. The item text shows the brush-flag name, while
                    // Tag keeps the raw integer flag.
                    ListViewItem objItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)objGet["AC_BrushFlag"]).Trim());
                    objItem.Tag = (int)objGet["AC_BrushFlag"];
                    objItem.SubItems.Add(double.Parse(objGet["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
                    // The meter number is zero-padded to eight digits, so 42 shows as "00000042".
                    objItem.SubItems.Add(int.Parse(objGet["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    objItem.SubItems.Add(double.Parse(objGet["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
                    objItem.SubItems.Add(double.Parse(objGet["AC_ChargeAmount"].ToString().Trim()).ToString("F2").Trim());
                    objItem.SubItems.Add(double.Parse(objGet["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    objItem.SubItems.Add(AccountEntityCtr.UserFlagToName((int)objGet["AC_UserFlag"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.GetFlagToName((int)objGet["AC_MotStatus"]).Trim());
                    objItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)objGet["AC_OverFlat"]).Trim());

                    // 表型表位取客户帐户最后的
                    frmSellDef.txtDeviceNo.Text = long.Parse(objGet["AC_DeviceNo"].ToString().Trim()).ToString("D12").Trim();
                    // iMachineId keeps the stored machine so the combo can be set after the reader
                    // is closed. It stays -1 when no account row was read.
                    iMachineId = int.Parse(objGet["AC_MachineId"].ToString().Trim());

                    // 设置表位文本框和表型下拉框勾选性
                    frmSellDef.txtDeviceNo.Enabled = false;
                    frmSellDef.cboMachineName.Enabled = false;
                }
                else
                {
                    // 表号
                    frmSellDef.txtDeviceNo.Text = this.m_clsDbOperate.GetMidValue(new string[]{"Account","Price","AccountKind"},"AC_DeviceNo",new string[]{"AC_PriceId","P_AccKindId","AK_MeterId","AC_Enabled"}
                        ,new string[]{"=","=","in","="},
                        new string[]{"P_Id","AK_Id","(29,40)","1"},
                        new string[]{"and","and","and",""},"order by AC_DeviceNo",(long)1).ToString("D12");

                    // 设置表位文本框和表型下拉框勾选性
                    frmSellDef.txtDeviceNo.Enabled = true;
                    // When no enabled account exists for this user and kind, the device number
                    // above comes from GetMidValue over enabled accounts whose kind has meter id
                    // 29 or 40, padded to twelve digits. Both the box and the machine combo stay
                    // editable.
                    frmSellDef.cboMachineName.Enabled = true;
                }
            }

            // 设置表型下拉框
            if(iMachineId!=-1)
            {
                // The machine id is turned into its name and looked up in the combo. If the name
                // is not in the list, IndexOf gives -1, which clears the selection, and CheckText
                // then refuses the sale with Message42.
                frmSellDef.cboMachineName.SelectedIndex = frmSellDef.cboMachineName.Items.IndexOf(MachineEntityCtr.IdToName(iMachineId).Trim());
            }

			// 设置输入文本框最大长度
			frmSellDef.txtDeviceNo.MaxLength = 12;

			// 显示示数及金额文本框
			frmSellDef.lblLastBalance.Visible = true;
			// Both balance labels and boxes are made visible for this meter type.
			frmSellDef.lblBalance.Visible = true;
			frmSellDef.txtLastBalance.Visible = true;
			frmSellDef.txtBalance.Visible = true;

			// 显示购电金额文本框
			frmSellDef.txtAmount.Visible=true;

			// 不隐藏售电金额框，设置为勾选状态
			frmSellDef.txtAmount.Enabled=true;
			frmSellDef.txtMoney.Enabled=true;
			// The amount is typed into txtAmount rather than picked from cboAmount, and its unit
			// label is Units4, the same unit GetUnits returns.
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units4");

			// 显示表号文本框
			frmSellDef.lblDeviceNo.Visible = true;
			frmSellDef.txtDeviceNo.Visible = true;
			// This meter is identified by device number only, so the address row is hidden.
			frmSellDef.lblDeviceAddress.Visible = false;
			frmSellDef.txtDeviceAddress.Visible = false;

			// 显示表型下拉框
			frmSellDef.lblMachineName.Visible = true;
			frmSellDef.cboMachineName.Visible = true;
		}

		// 检查是否为新卡
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			// 如果表内无信息则为新卡，否则为老用户卡，不能用来买电
			if(clsCardEntity.m_iCardKind!=ConstCard.NewCard)
			{
				// Any card kind other than ConstCard.NewCard, including a user card, gives false.
				return(false);
			}

			return(true);
		}

		// 检查售电窗口输入文本
		public override bool CheckText(frmSellDef frmSellDef)
		{
			int	iDecimal = 2;
            // The length is taken from trimmed text. A separator is accepted only in the last
            // three positions. For example, "12.345" has length 6 and '.' at 2; since 2 < 6-2-1 =
            // 3, it is rejected. "12.34" gives 2 < 2, which is false, so it passes. Text with no
            // separator gives -1, which the >= 0 test excludes.
            int iLength = frmSellDef.txtAmount.Text.Trim().Length;
			// 小数点后的位数不能大于2
			if(frmSellDef.txtAmount.Text.IndexOf(',')<(iLength-iDecimal-1) && frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				// The message combines the INI text, the allowed digit count and the Units6 label.
				// The comma test and the dot test share it.
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iDecimal+m_clsIniFile.ReadFile("Units","Units6"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			// 小数点后的位数不能大于2
			if(frmSellDef.txtAmount.Text.IndexOf('.')<(iLength-iDecimal-1) && frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iDecimal+m_clsIniFile.ReadFile("Units","Units6"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			
			// 取透支额度
			double dAmount=double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_LimitAmount","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			// 只能买0~透支值之间的电量
			if(double.Parse(frmSellDef.txtAmount.Text.Trim())>dAmount)
			{
				// The ceiling is AK_LimitAmount of the kind selected by name, quoted through
				// ToDbString. An amount equal to the limit passes, and the message appends the
				// limit itself.
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19") + dAmount.ToString(),
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}

			// 表号不能为空
			if(frmSellDef.txtDeviceNo.Text.Length<=0)
			{
				// An empty device box is refused before long.Parse is reached below.
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message37"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}
			// 表号不能大于999999999999
			if(long.Parse(frmSellDef.txtDeviceNo.Text)>999999999999)
			{
				// The largest accepted device number is twelve nines, which matches MaxLength 12
				// set in SetFormView.
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message63") + "999999999999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(false);
			}

			// 客户帐户内无记录或只有老表允许买后表，无老表记录入买新表的电
            if(frmSellDef.lstvAccount.Items.Count<=0)
            {
                // An empty list means this user has no enabled account of this kind. The sale is
                // then refused if any enabled account whose kind has meter id 29 or 40 already
                // uses the typed device number.
                if(
                    this.m_clsDbOperate.CheckRecord(new string[]{"Account","Price","AccountKind"},
                    new string[]{"AC_PriceId","P_AccKindId","AK_MeterId","AC_Enabled","AC_DeviceNo"},
                    new string[]{"=","=","in","=","="},
                    new string[]{"P_Id","AK_Id","(29,40)","1",
                             long.Parse(frmSellDef.txtDeviceNo.Text.Trim()).ToString()},
                    new string[]{"and","and","and","and",""}
                    ))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message35"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);   
                    return(false);
                }
            }
            else
            {
                // 只允许轮换相同表的购电
                long iDeviceNo = long.Parse(this.m_clsDbOperate.GetFieldValue(new string[]{"Account"},"AC_DeviceNo",new string[]{"AC_MeterNo","AC_Enabled"},
                    new string[]{"=","="},
                    new string[]{frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim(),"1"},
                    new string[]{"and",""},"-1"));
                
                // With an existing account, its device number is fetched by the meter number shown
                // in SubItems[2]. Keeping that same device always passes. A different device
                // passes only if no enabled account with meter id 29 or 40 already holds it.
                if( (iDeviceNo != long.Parse(frmSellDef.txtDeviceNo.Text.Trim())) &&
                    (this.m_clsDbOperate.CheckRecord(new string[]{"Account","Price","AccountKind"},
                    new string[]{"AC_PriceId","P_AccKindId","AK_MeterId","AC_Enabled","AC_DeviceNo"},
                    new string[]{"=","=","in","=","="},
                    new string[]{"P_Id","AK_Id","(29,40)","1",
                             long.Parse(frmSellDef.txtDeviceNo.Text.Trim()).ToString()},
                    new string[]{"and","and","and","and",""}
                    )))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message35"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);   
                    return(false);
                }
            }

			// 表型不能为空
			if(frmSellDef.cboMachineName.SelectedIndex<0)
			{
                // 表型
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message42"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				// A machine must be selected. This also catches the case where SetFormView could
				// not find the stored machine's name.
				return(false);
			}

			return(true);
		}

		//*************************购电卡操作过程中使用******************************

		// 由客户categoryID，明细表、物理表ID、类型ID获得卡的实体类
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
		{
			// A fresh user card is built from the form, the AccountKind row and this purchase.
			CardEntity clsCardEntity = new CardEntity();

			// 电表参数用实体类
			clsCardEntity.m_iMeterNo = iMeterNo;
            // The device number comes from the text box that CheckText validated, and the kind is
            // fixed to UserCard.
            clsCardEntity.m_iDeviceNo = long.Parse(frmSellDef.txtDeviceNo.Text.Trim());
            clsCardEntity.m_iCardKind = ConstCard.UserCard;

			// 系统参数用实体类
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_SysPsw","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			// Each system parameter is fetched by its own query on the kind's name. Unlike the
			// card-setup overload, m_dStoredAmount is not filled in here.
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_LimitAmount","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_WeakPrompt","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_StrongPrompt","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_EleLevel","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			// The stored meter-number code is decoded in the combo's order: 2 gives 3200, and 3 or
			// any unknown code gives 6400.
			switch(int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_MeterNum","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1")))
			{
				case 0:clsCardEntity.m_clsSystemPara.m_iMeterNum=800;break;
    	   		case 1:clsCardEntity.m_clsSystemPara.m_iMeterNum=1600;break;
    	   		case 2:clsCardEntity.m_clsSystemPara.m_iMeterNum=3200;break;
    	   		default:clsCardEntity.m_clsSystemPara.m_iMeterNum=6400;break;
			}

			// 购电数据用实体类
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
			// The purchase part of the card copies the new-meter flag, the charged amount and the
			// purchase counter from the detail record.
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

			return(clsCardEntity);
		}

		// 得到最大的表号
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			/** 用数据库操作的话，人太多会出现一个表号对应多个表位的问题，设置随机起始值规避
			 ** 获得最大的 */
			Random rd = new Random();
			// Next(25) returns 0 to 24, so rdNum is a multiple of 2000 from 0 to 48000. For
			// example, 3 gives 6000.
			int num = rd.Next(25);
			int rdNum = num*2000;

			// rdNum is passed to GetMaxValue for AC_MeterNo, and one is added to the result after
			// it is cast to int.
			return((int)this.m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",(long)rdNum)+1);
		}

		// 得到购电金额
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The typed amount is returned as a number. Like CheckText, this needs txtAmount to
			// parse, so it should run after that check.
			return(double.Parse(frmSellDef.txtAmount.Text.Trim()));
		}

		// 得到实体类，客户帐户ID，客户ID，表号，本次购电量，累计购电量，
		// 剩余电量，透支标志，用户标志，状态字，表累计购电量，表剩余电量
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
		{
			AccountEntity clsAccEntity = new AccountEntity();
			int iMeterId = int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_Block","AK_Id","=",
				iAccKindId.ToString(),"-1"));
			
			// 得到用户ID
            using(System.Data.Common.DbDataReader objGet=this.m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
            {
                if(objGet.Read())
                {
                    // The user is found through the enabled account that holds the card's meter
                    // number. With no such account the meter is new, and UserId becomes -1.
                    clsAccEntity.UserId = int.Parse(objGet["AC_UserId"].ToString());
                }
                else // 新表
                {
                    clsAccEntity.UserId = -1;
                }
            }

			// 得到客户帐户参数
            clsAccEntity.Id = int.Parse(this.m_clsDbOperate.GetFieldValue(
                new string[]{"UserInfo","Account","Price"},"AC_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
                new string[]{"=","=","=","=","="},
                new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccEntity.UserId.ToString(),"1"},
                new string[]{"and","and","and","and",""},"-1"));
            // Id and PriceId come from two separate runs of the same join used in SetFormView,
            // filtered by kind id and the UserId found above.
            clsAccEntity.PriceId = int.Parse(this.m_clsDbOperate.GetFieldValue(
                new string[]{"UserInfo","Account","Price"},"P_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
                new string[]{"=","=","=","=","="},
                new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccEntity.UserId.ToString(),"1"},
                new string[]{"and","and","and","and",""},"-1"));
            // The meter number is always taken from the card, not from the stored row.
            clsAccEntity.MeterNo = clsCardEntity.m_iMeterNo;

			// 得到旧卡数据
            using(System.Data.Common.DbDataReader objGet=this.m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccEntity.Id.ToString(),"order by  AC_Id"))
            {
                // The stored row supplies the old values. If no row matches, those fields keep
                // whatever the new AccountEntity was created with.
                if(objGet.Read())
                {
                    clsAccEntity.LeaveAmount = double.Parse(objGet["AC_LeaveAmount"].ToString());
                    clsAccEntity.ChargeAmount = double.Parse(objGet["AC_ChargeAmount"].ToString());
                    clsAccEntity.TotalAmount = double.Parse(objGet["AC_TotalAmount"].ToString());
                    clsAccEntity.UserFlag = (int)objGet["AC_UserFlag"];
                    clsAccEntity.MotStatus = (int)objGet["AC_MotStatus"];
                    clsAccEntity.OverFlat = (int)objGet["AC_OverFlat"];
                    clsAccEntity.Enabled = (int)objGet["AC_Enabled"];
                    clsAccEntity.MeterSn = objGet["AC_MeterSn"].ToString().Trim();
                    clsAccEntity.StartCode = double.Parse(objGet["AC_StartCode"].ToString());
                    // The device number is parsed as double and then cast to long, so text such as
                    // "123.0" still converts.
                    clsAccEntity.DeviceNo = (long)double.Parse(objGet["AC_DeviceNo"].ToString());
                    clsAccEntity.MachineId = (int)objGet["AC_MachineId"];
                }
            }

			// 写新卡数据共用部分
			clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

			// 升级
			if(clsAccEntity.BrushFlag==1)
			{
				// A return flag of 1 makes the meter's own readings on the card replace the stored
				// charged, total, status, user and overdraft values.
				clsAccEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
				clsAccEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
				clsAccEntity.UserFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
				clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;

				// The meter reports remaining energy without a sign. A non-zero overdraft flag
				// makes it negative, so a reading of 12.5 with OverFlat 1 is stored as -12.5.
				if(clsAccEntity.OverFlat== 0)
				{
					clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				}
				else
				{
					clsAccEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				}

				// 表内剩余量写完清零
				clsAccEntity.CardLeave = 0;
			}
			else
			{
				// 购电量
				clsAccEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
			}

			// For any other flag the stored readings stay as they are, and CardLeave is the amount
			// written to the card. For example, a 50.00 purchase gives a CardLeave of 50.
			return(clsAccEntity);
		}
		//*************************参数设置窗口界面******************************

		// 设置卡参数窗口界面
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// 基准界面处理
			base.SetViewForm(frmCardDef);

			// 对卡类型界面进行处理
			frmCardDef.grpDateTime.Visible=false;
			// With the date-time group hidden, the three buttons move up by 50 pixels from their
			// designer positions.
			frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X,frmCardDef.btnWriteCard.Location.Y-50);
			frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X,frmCardDef.btnReadCard.Location.Y-50);
			frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X,frmCardDef.btnReturn.Location.Y-50);

			// 将不用的卡界面列表删除
			frmCardDef.cboCardKind.Items.Clear();
			// Four kinds are listed in the order that GetCardEntity decodes by index: new, set,
			// clear and query.
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex=0;
			}
		}

		//*************************参数设置电卡操作过程中使用*********************

		// 通过界面获得卡的实体类
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity = new CardEntity();

			// 系统参数用实体类
			int iAccKindId=AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

			// These lookups use the kind id resolved from txtAccountKind. StoredAmount is read as
			// well, because FillView shows it for a set card.
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_SysPsw","AK_Id","=",
				iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_LimitAmount","AK_Id","=",
				iAccKindId.ToString(),"-1").Trim());			
			clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_StoredAmount","AK_Id","=",
				iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_WeakPrompt","AK_Id","=",
				iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_StrongPrompt","AK_Id","=",
				iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_EleLevel","AK_Id","=",
				iAccKindId.ToString(),"-1").Trim());
			// The meter-number code is looked up by kind name rather than by id, then decoded with
			// the same mapping as the selling overload.
			int iMeterNum=int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind","AK_MeterNum","AK_Name","=",
				this.m_clsDbOperate.ToDbString((object)frmCardDef.txtAccountKind.Text.Trim()),"-1"));
			switch(iMeterNum)
			{
				case 0:clsCardEntity.m_clsSystemPara.m_iMeterNum=800;break;
				case 1:clsCardEntity.m_clsSystemPara.m_iMeterNum=1600;break;
				case 2:clsCardEntity.m_clsSystemPara.m_iMeterNum=3200;break;
				default:clsCardEntity.m_clsSystemPara.m_iMeterNum=6400;break;
			}

			// 设置卡类型
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
				// Indexes 0 to 2 map to ConstCard values. The query entry maps to the literal 12,
				// which FillView handles as a query card, and index 4 maps to 11.
				case 0://newcard
					clsCardEntity.m_iCardKind = ConstCard.NewCard;
					break;
				case 1://setcard
    	   			clsCardEntity.m_iCardKind = ConstCard.SetCard;
					break;
				case 2://clearcard
    				clsCardEntity.m_iCardKind = ConstCard.ClearCard;
					break;
				case 3://querycard
    				clsCardEntity.m_iCardKind = 12;
					break;
				case 4://querycardall
    				clsCardEntity.m_iCardKind = 11;
					break;
				default:
					// No selection gives SelectedIndex -1, and any index not listed above ends up
					// as kind -1.
					clsCardEntity.m_iCardKind = -1;
					break;
			}

			return(clsCardEntity);
		}

		// 根据卡类型在界面上显示卡信息
		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			// The list is rebuilt on each call. Its first row always pairs the card-kind label
			// with the name of the kind found.
			frmCardDef.lstvCardInfo.Items.Clear();
			ListViewItem objItem;
			
			switch(clsCardEntity.m_iCardKind)
			{
				// 显示新卡信息
				case ConstCard.NewCard:
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					objItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				// 显示用户卡信息（无价格）
				case ConstCard.UserCard:
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					objItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				// 显示参数卡信息
				case ConstCard.SetCard:
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					objItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					// 剩余电量报警
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
					// 剩余电量自动拉闸
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind","AK_StrongPrompt").Trim());
					objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
					// 跳闸报警电量
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind","AK_EleLevel").Trim());
					objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1")+m_clsIniFile.ReadFile("Units","Units5").Trim());
					// 允许透支最大金额
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
					// 报警透支金额
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
					break;
				// 显示购电清零卡的信息
				case ConstCard.ClearCard:
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					objItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					break;
				// 显示查询卡个人信息
				case 12:
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					objItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
					// 有新卡信息
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim());		
					// The brush-flag row is always shown. The detail rows follow only when
					// m_iQueryFlag is not zero.
					objItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));	
					// 起始电量
					if(clsCardEntity.m_clsOtherPara.m_iQueryFlag!=0)
					{
						// 表号
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_DeviceNo").Trim());		
						// The device number is padded to twelve digits, as on the selling form.
						objItem.SubItems.Add(clsCardEntity.m_iDeviceNo.ToString("D12"));
						// 购电次数
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_SavingNo").Trim());		
						objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());	
						// 累计购电量
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim());		
						objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
						// 总累计购电量
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim());		
						objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
						// 剩余电量
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim());					
						// The sign rule is the same as in GetAccountEntity: a non-zero overdraft
						// flag shows the remaining amount as negative, so 8.00 is displayed as
						// -8.00.
						if(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat==0)
						{
							objItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
						}
						else
						{
							objItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2")+m_clsIniFile.ReadFile("Units","Units4").Trim());
						}
						// 【跳闸报警电量】，【设置标志】，【用户标志】，【电能表运行状态】，【允许透支标志】
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind","AK_EleLevel").Trim());					
						// The trip level comes from the system parameters, while the flags after
						// it come from the query data on the card.
						objItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1")+m_clsIniFile.ReadFile("Units","Units5").Trim());
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_SetFlag").Trim());					
						objItem.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_UserFlag").Trim());			
						objItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim());					
						objItem.SubItems.Add(AccountEntityCtr.GetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
						objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim());					
						objItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
					}
					break;
				default:
					// Any kind without its own case above, including -1, shows the unknown-card
					// label.
					objItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					objItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
			}
		}

		//***********************查询报表窗口界面***************************

		// 设置查询报表显示界面
		public override void SetViewForm(frmQueryMgt frmQueryMgt)
		{
			// Both query buttons are made visible for this meter type, and nothing else on the
			// query form changes.
			frmQueryMgt.btnUserAmount.Visible = true;
			frmQueryMgt.btnNoQuery.Visible = true;
		}

		//*********************基本信息**************************************

		// 获取电能表单位
		public override string GetUnits()
		{
			// 得到INI文件中的电能单位
			return(m_clsIniFile.ReadFile("Units","Units4").Trim());
		}

		// 金额统一保留2位小数
		public override string FormatAmount(double dValue)
		{
			// Amounts are formatted to two decimals in the current culture, so 12.5 becomes
			// "12.50". This matches the "F2" used for amounts throughout this class.
			return(dValue.ToString("F2"));
		}
	}
}
