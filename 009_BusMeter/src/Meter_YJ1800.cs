/*
 * Adapts the shared price, account-kind, sale and card screens to one meter model. It reshapes
 * each form, checks input against this model's limits, rounds entity values to fixed decimals, and
 * builds or reads back CardEntity objects. Display text and units come from m_clsIniFile, and data
 * comes from the UserInfo, Account, Price and AccountKind tables through m_clsDbOperate. Several
 * methods call the base version first and then override its settings, so that order must be kept.
 * The card-kind numbers chosen in GetCardEntity for frmCardDef are the same ones FillView switches
 * on, and kind 1 is built only by the sale path.
 */
using System;
using System.Windows.Forms;
using App.View;
using Bus.Entity;
using Bus.Public;

namespace Bus.Meter
{
	//-----延吉市1800表控制类-----
	public sealed class Meter_YJ1800 : Meter_Base
	{
		/// <summary>
		/// Hides the second price, date and level groups, then moves the remaining price group to
		/// y=100 and both buttons to y=400 so the form closes the gap. All four unit labels get the
		/// same Units12 text.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible = false;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;
			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();		//电价
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();		//电价
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();		//电价
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();		//电价
			frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
			frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
			frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);
			// The price-length combo is hidden but still set to index 0, so it keeps a selection.
			// Setting index 0 throws ArgumentOutOfRangeException if the combo has no items.
			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// double.Parse throws FormatException on empty or non-numeric text. Only an upper
			// bound is checked, so 99.99 passes, 100 is rejected, and negative values pass.
			if(double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)	//电价
			{
				// The message text is followed by the limit itself, so the user sees the maximum
				// that was exceeded.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}				
			return true;
		}
		
		/// <summary>
		/// Rounds each value to two decimals by formatting with "F2" and parsing the text back, for
		/// example 0.456 becomes "0.46" and then 0.46. Both steps use the current culture, so the
		/// round trip reads back its own output. Price1 gets the same rounding even though
		/// CheckInputKey does not filter its box.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
		}

		/// <summary>
		/// Boxes are matched by Name, not by reference, so two controls that share a name would be
		/// treated alike. A true result from CheckBit makes this method return false. Any box not
		/// listed, including txtPrice1, returns true.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			if(frmPriceDef.txtBase1.Name == txtTextBox.Name)
			{
				// The 2 passed here matches the two decimals FormatEntity keeps for this field.
				if(CheckBit(txtTextBox,2))
				{
					return false;
				}
			}
			if(frmPriceDef.txtOther1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))
				{
					return false;
				}
			}
			if(frmPriceDef.txtOther2.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))
				{
					return false;
				}
			}
			return true;
		}
		//----------售电管理类--------------------
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			// The base setup runs first, and every line after it overrides part of what it set.
			base.SetViewForm(frmAccountDef);
			frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboBlock.Items.Clear();
			// Two block entries are added in a fixed order. CheckText turns SelectedIndex into
			// AK_Block as index + 1, so the first entry is block 1 and the second is block 2.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
			// When no AccountKind row has this id, the record is new and gets defaults: a 9999
			// limit and the meter-kind text as its name. Existing records keep their loaded
			// values.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.txtLimitAmount.Text = "9999";
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}
			// The system code and system password are disabled and shown masked with '-'. The
			// strong-prompt and level boxes below get the same treatment, so none of them can be
			// edited for this model.
			frmAccountDef.txtSysCode.Enabled = false;
			frmAccountDef.txtSysCode.PasswordChar = '-';
			frmAccountDef.txtSysPsw.Enabled = false;
			frmAccountDef.txtSysPsw.PasswordChar = '-';
			frmAccountDef.cboBlock.Enabled = false;
			// Limit, stored amount, weak prompt and over-flat stay editable, and each shows the
			// Units2 label. CheckText gives each of them its own upper bound.
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");	//元
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");	//元
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units2");		//元
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units2");		//元
			frmAccountDef.txtOverFlat.Enabled = true;
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units2");	//元
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled = false;
			
			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled = false;
			
			// The maximum-amount and meter-number controls are hidden. The meter-number combo was
			// cleared above, so it holds no stale entries while hidden.
			frmAccountDef.lblMaxAmount.Visible = false;
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;
			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
		}

		/// <summary>
		/// Always 0, because this model has no sub-meter numbering.
		/// </summary>
		public override int GetSubMeterNo()
		{
			return 0;
		}

		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			// This check runs only for a new id, and edits of an existing kind skip it. It rejects
			// the new kind when another AccountKind with AK_MeterId 37 or 38 already uses the same
			// block. The parallel arrays give one condition per index, and the last joining word
			// is empty. If cboBlock has no selection, index -1 becomes block "0".
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id", "=", frmAccountDef.txtId.Text.Trim())
				&& m_clsDbOperate.CheckRecord(new string[]{"AccountKind"},
				new string[]{"AK_MeterId","AK_Block"},new string[]{" in ","="},new string[]{"(37,38)",(frmAccountDef.cboBlock.SelectedIndex + 1).ToString()},new string[]{"and",""}))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// Each bound is tested only from above: limit 9999, stored amount 999.9, weak prompt
			// 99, over-flat 99. An empty box throws from double.Parse before any message is shown.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds the account-kind values to the same precision the form accepts: limit, weak
		/// prompt and over-flat to whole numbers, and stored amount to one decimal. For example,
		/// 12.34 stored becomes 12.3, and 12.6 weak prompt becomes 13.
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
			clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}

		/// <summary>
		/// Uses the same name-matching rule as the price version. The digit arguments 0, 1, 0, 0
		/// match the F0, F1, F0, F0 rounding in FormatEntity.
		/// </summary>
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			if(frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}
			if(frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,1))
				{
					return false;
				}
			}
			if(frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}
			if(frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}
			return true;
		}

		//-----售电类----
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// ListView.Clear removes columns as well as items. That is why all eleven columns are
			// added again on every call.
			base.SetFormView(frmSellDef);
			frmSellDef.lstvAccount.Clear();
			// int.Parse throws if the user-id box is empty or not a whole number.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			// The column order here must match the order of the sub-items added to lviItem below.
			// Otherwise values land under the wrong headings.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units","Units3"), 130, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(), 100, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units","Units3"), 150, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units","Units3"), 150, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushDate").Trim(), 150, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserFlag").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MagneticStatus").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MagneticCount").Trim(), 80, HorizontalAlignment.Left);
			
			// Joins user, account and price on U_Id = AC_UserId and AC_PriceId = P_Id. It then
			// filters by the selected account kind, this user id and AC_Enabled = 1, with one
			// condition per index of the parallel arrays.
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price"},
				new string[]{"*"},
				new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"}, new string[]{"=","=","=","=","="}, 
				new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),iUserId.ToString(), "1"},
				new string[]{"and","and","and","and",""},
				"order by U_Id"))
			{
				// Only the first matching row is shown, even if the user has several enabled
				// accounts of this kind.
				if(drRecord.Read())
				{
					// The item text is the brush-flag name, while Tag keeps the raw integer so
					// later code can read the flag without parsing the name back. Each (int) cast
					// throws InvalidCastException unless the column value is a boxed Int32.
					ListViewItem lviItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)drRecord["AC_BrushFlag"]).Trim());
					lviItem.Tag = (int)drRecord["AC_BrushFlag"];
					// The formats used are: card leave with one decimal, meter number padded to
					// eight digits (123 becomes "00000123"), the two amounts with two decimals,
					// and the date as yyyy-MM-dd.
					lviItem.SubItems.Add(double.Parse(drRecord["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
					lviItem.SubItems.Add(int.Parse(drRecord["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
					lviItem.SubItems.Add(double.Parse(drRecord["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
					lviItem.SubItems.Add(double.Parse(drRecord["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
					lviItem.SubItems.Add(DateTime.Parse(drRecord["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
					lviItem.SubItems.Add(AccountEntityCtr.UserFlagToName((int)drRecord["AC_UserFlag"]).Trim());
					lviItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)drRecord["AC_OverFlat"]).Trim());
					lviItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)drRecord["AC_Electric"]).Trim());
					lviItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)drRecord["AC_MagneticStatus"]).Trim());
					lviItem.SubItems.Add(drRecord["AC_MagneticCount"].ToString());
				}
			}
			
			// This model sells by amount typed into txtAmount, so the amount combo is hidden and
			// the balance fields are shown.
			frmSellDef.lblLastBalance.Visible = true;
			frmSellDef.lblBalance.Visible = true;
			frmSellDef.txtLastBalance.Visible = true;
			frmSellDef.txtBalance.Visible = true;
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = true;
			frmSellDef.txtMoney.Enabled = true;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
		}
		
		/// <summary>
		/// Card kind 0 is accepted only when the user has no enabled account on an AccountKind
		/// whose AK_MeterId is 37 or 38. Kind 1 is accepted only when the card's meter number
		/// equals that account's AC_MeterNo. Every other kind returns false.
		/// </summary>
		public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			if(clsCardEntity.m_iCardKind == 0)
			{
				if(m_clsDbOperate.CheckRecord(new string[]{"UserInfo","Account","Price","AccountKind"},
					new string[]{"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"},
					new string[]{"=","=","="," in ","=","="},
					new string[]{"AC_UserId","P_Id","AK_Id","(37,38)",iUserId.ToString(),"1"},
					new string[]{"and","and","and","and","and",""}))
				{
					return false;
				}
				return true;
			}
			if(clsCardEntity.m_iCardKind == 1)
			{
				string strKeyField = "AC_MeterNo";
				// GetFieldValue takes "-1" as its last argument, and int.Parse must be able to
				// read whatever text it returns.
				if(clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price","AccountKind"},
					strKeyField,
					new string[]{"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"},
					new string[]{"=","=","="," in ","=","="},
					new string[]{"AC_UserId","P_Id","AK_Id","(37,38)",iUserId.ToString(),"1"},
					new string[]{"and","and","and","and","and",""}, "-1")))
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public override bool CheckText(frmSellDef frmSellDef)
		{
			// Both the comma and the period are checked, so either separator is limited to one
			// digit after it. With iByte = 1, "12.34" has length 5 and the period at index 2,
			// which is less than 5-1-1 = 3, so it is rejected. "12.3" gives 2 < 2, which is false,
			// so it passes.
			int iByte = 1;
			int iLen = frmSellDef.txtAmount.Text.Trim().Length;
			//小数点如果存在必须是1位
			if(frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - iByte - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17") + iByte + m_clsIniFile.ReadFile("Units","Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			//小数点如果存在必须是1位
			if(frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - iByte - 1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17") + iByte + m_clsIniFile.ReadFile("Units","Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			//充值金额不可大于电表最大表底
			double dAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount",
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			if(double.Parse(frmSellDef.txtAmount.Text.Trim()) > dAmount)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19") + dAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}			
			return true;
		}

		/// <summary>
		/// Builds the kind-1 card that CheckNewCard's second branch compares against. Block, limit,
		/// weak prompt and over-flat each take a separate AccountKind query by kind name. The write
		/// parameters are copied from the detail entity.
		/// </summary>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			//充值卡
			CardEntity clsCardEntity = new CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;
			clsCardEntity.m_iOperateBlock = int.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount",
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt",
																"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat",
			    															"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			
			//电价
			int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
			// If no Price row matches iPriceId, m_dPrice1 keeps whatever value CardEntity was
			// constructed with.
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord("Price", 
				"*",
				"P_Id", "=", iPriceId.ToString(),
				"order by P_Id"))
			{
				if(drRecord.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(drRecord["P_Price1"].ToString().Trim());				//电价
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// Returns the same txtAmount value that CheckText checked. It throws if the box is empty.
		/// </summary>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// Reuses the meter number of the user's existing enabled account on an AccountKind whose
		/// AK_MeterId is 37 or 38. Only when there is none does it make a new number.
		/// </summary>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price","AccountKind"},
				new string[]{"*"},
				new string[]{"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"},
				new string[]{"=","=","="," in ","=","="},
				new string[]{"AC_UserId","P_Id","AK_Id","(37,38)",iUserId.ToString(),"1"},
				new string[]{"and","and","and","and","and",""},
				"order by U_Id"))
			{
				if(drRecord.Read())
				{
					return (int)drRecord["AC_MeterNo"];
				}
			}
			
			// Random.Next(25) returns 0 to 24, so iValue is a multiple of 2000 from 0 to 48000.
			// For example, 7 gives 14000. The result is GetMaxValue for AC_MeterNo with that
			// value, cast to int, plus one.
			Random nRdm = new Random();
			int iValue = nRdm.Next(25) * 2000;
			return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;	
		}

		/// <summary>
		/// Rebuilds an AccountEntity from a card that was read back. It finds the user from the
		/// card's meter number, then the account and its price, then loads the stored row. If the
		/// card reports brush flag 1, the stored fields are replaced with the card's read values.
		/// </summary>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			AccountEntity clsAccount = new AccountEntity();
			int iOperateBlock = int.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
			// Only enabled accounts are matched. A meter number with no enabled account leaves
			// UserId at -1, and the later queries then use "-1" as the user id.
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord("Account",
				"AC_UserId",
				"AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
				"and AC_Enabled = 1"))
			{
				if(drRecord.Read())
				{
					clsAccount.UserId = int.Parse(drRecord["AC_UserId"].ToString());
				}
				else
				{
					clsAccount.UserId = -1;
				}
			}
			// Id and PriceId come from two separate queries with the same join on user, account
			// kind and enabled flag. Both depend on UserId having been set just above.
			clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},
				"AC_Id",
				new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},
				new string[]{"AC_UserId","P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1"},
				new string[]{"and","and","and","and",""},"-1"));
			clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},
				"P_Id",
				new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},
				new string[]{"AC_UserId","P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1"},
				new string[]{"and","and","and","and",""},"-1"));
			clsAccount.MeterNo = clsCardEntity.m_iMeterNo;
			// If no row matches Id, the fields below keep their AccountEntity defaults.
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord("Account","*",
				"AC_Id","=",clsAccount.Id.ToString(),
				"order by AC_Id"))
			{
				if(drRecord.Read())
				{
					clsAccount.UserFlag = (int)drRecord["AC_UserFlag"];
					clsAccount.OverFlat = (int)drRecord["AC_OverFlat"];
					clsAccount.Electric = (int)drRecord["AC_Electric"];
					clsAccount.MagneticStatus = (int)drRecord["AC_MagneticStatus"];
					clsAccount.MagneticCount = (int)drRecord["AC_MagneticCount"];
					clsAccount.LeaveAmount = double.Parse(drRecord["AC_LeaveAmount"].ToString());
					clsAccount.TotalAmount = double.Parse(drRecord["AC_TotalAmount"].ToString());
					clsAccount.BrushDate = DateTime.Parse(drRecord["AC_BrushDate"].ToString());
					clsAccount.Enabled = (int)drRecord["AC_Enabled"];
					clsAccount.MeterSn = drRecord["AC_MeterSn"].ToString().Trim();
					clsAccount.StartCode = double.Parse(drRecord["AC_StartCode"].ToString());
				}
			}
			// Brush flag 1 means the card's read-back data replaces the stored state, and
			// CardLeave is set to 0. Any other flag keeps the stored values and sets CardLeave to
			// the amount written to the card.
			clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			//用户补卡修改帐户信息
			if(clsAccount.BrushFlag == 1)
			{
				clsAccount.UserFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
				clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
				clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
				clsAccount.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
				clsAccount.MagneticCount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount;
				clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccount.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
				// The card stores the leave amount without a sign, and a non-zero OverFlat marks
				// it as owed. For example, a read of 12.5 with OverFlat 1 is stored as -12.5.
				if(clsAccount.OverFlat == 0)
				{
					clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				}
				else
				{
					clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				}
				clsAccount.CardLeave = 0;
			}
			else
			{
				clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
			}

			return clsAccount;
		}

		//-----售电界面类----
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// After the base setup, the price-kind controls are shown and the card list moves down
			// 25 pixels to make room for them.
			base.SetViewForm(frmCardDef);
			frmCardDef.lblPriceKind.Visible = true;
			frmCardDef.cboPriceKind.Visible = true;
			frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,
				frmCardDef.lstvCardInfo.Location.Y + 25);

			// The order of these eight entries fixes the index-to-card-kind mapping in
			// GetCardEntity and the index-1 check in CheckText. Reordering them changes which card
			// is written.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ChangeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
			if(frmCardDef.cboCardKind.Items.Count > 0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}
			
			// Fills the price choices for this form's account kind, in P_Id order. Clearing first
			// stops repeated calls from adding duplicate entries.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			frmCardDef.cboPriceKind.Items.Clear();
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord("Price", 
				"P_Name",
				"P_AccKindId","=", iAccKindId.ToString(),
				"order by P_Id"))
			{
				while(drRecord.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(drRecord["P_Name"].ToString().Trim());
				}
			}
		}

		public override bool CheckText(frmCardDef frmCardDef)
		{
			// Index 1 is the set card, which carries a price, so a price kind must be selected
			// before it can be made. The other kinds pass without a price.
			if(frmCardDef.cboCardKind.SelectedIndex == 1)
			{
				if(frmCardDef.cboPriceKind.SelectedIndex < 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef","Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Refreshes only the operate block from the account kind on the form. Every other field of
		/// the card is left as it was.
		/// </summary>
		public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
		{
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
		}

		/// <summary>
		/// Builds a card from the form. The system parameters each come from a separate AccountKind
		/// query by id. Date parts are taken from dtpDate and time parts from dtpTime.
		/// </summary>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity = new CardEntity();
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_SysPsw",
				"AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_LimitAmount",
				"AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_StoredAmount",
				"AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_WeakPrompt",
				"AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_OverFlat",
				"AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
			//Card Kind
			switch(frmCardDef.cboCardKind.SelectedIndex)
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
					clsCardEntity.m_iCardKind = 4;
					break;
				case 4:
					clsCardEntity.m_iCardKind = 6;
					break;
				case 5:
					clsCardEntity.m_iCardKind = 7;
					break;
				case 6:
					clsCardEntity.m_iCardKind = 11;
					break;
				case 7:
					clsCardEntity.m_iCardKind = 12;
					break;
				default:
					clsCardEntity.m_iCardKind = -1;
					break;
			}
			//电价
			int iPriceId = -1;
			if(frmCardDef.cboPriceKind.Text.Trim().Length > 0)
			{
				iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}
			using(System.Data.Common.DbDataReader drRecord = m_clsDbOperate.GetRecord("Price", 
				"*",
				"P_Id", "=", iPriceId.ToString(),
				"order by P_Id"))
			{
				if(drRecord.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(drRecord["P_Price1"].ToString().Trim());				//电价
				}
			}
			return clsCardEntity;
		}

		/// <summary>
		/// Lists the card's fields by kind, after clearing the list so rows never accumulate. The
		/// set card (2) shows its system parameters and price, and the time card (7) shows each
		/// time part.
		/// </summary>
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			frmCardDef.lstvCardInfo.Items.Clear();
			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
					ListViewItem lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				case 1:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				// For the set card, the price row is labelled with the P_Base1 text, while kinds
				// 11 and 12 label the same value with P_Price1.
				case 2:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units","Units2").Trim());		//元
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());	//元
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());		//元
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());	//元
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Base1").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units","Units12").Trim());		//第一档电价单位
					break;
				case 3:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					break;
				case 4:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
					break;
				case 6:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
					break;
				case 7:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					lviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				// Kinds 11 and 12 show the same detail block, but only when their change or query
				// flag is non-zero. With a zero flag, only the kind and the flag name appear.
				case 11:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ChangeCard").Trim());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim());
					lviItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));
					if(clsCardEntity.m_clsOtherPara.m_iChangeFlag != 0)					
					{
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());		//元
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());		//元
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());	//元
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Price1").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units","Units12").Trim());		//第一档电价单位
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_SavingNo").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());						//赊欠次数
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim());
						//欠费帐户
						if(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)						
						{
							lviItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + 
								m_clsIniFile.ReadFile("Units","Units2").Trim());																//元
						}
						else
						{
							lviItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + 
								m_clsIniFile.ReadFile("Units","Units2").Trim());																//元
						}
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));					//欠费标志
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));				//供电状态
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MagneticStatus").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));		//磁卡状态
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_UserFlag").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));					//用户标志
					}
					break;
				case 12:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim());
					lviItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
					if(clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)					
					{
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());		//元
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());		//元
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());	//元
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Price1").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units","Units12").Trim());		//第一档电价单位
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_SavingNo").Trim());
						lviItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());						//赊欠次数
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim());
						//欠费帐户
						if(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)						
						{
							lviItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + 
								m_clsIniFile.ReadFile("Units","Units2").Trim());																//元
						}
						else
						{
							lviItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + 
								m_clsIniFile.ReadFile("Units","Units2").Trim());																//元
						}
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));					//欠费标志
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));				//供电状态
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MagneticStatus").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));		//磁卡状态
						lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_UserFlag").Trim());
						lviItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));					//用户标志
					}
					break;
				// Any kind not listed, including -1 from GetCardEntity, is shown as an unknown
				// card.
				default:
					lviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
			}
		}

		/// <summary>
		/// Returns the Units2 text, the same unit this class uses for the sale amount label.
		/// </summary>
		public override string GetUnits()
		{
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}

		/// <summary>
		/// Formats to one decimal, matching the one-digit limit in CheckText. For example, 12.34
		/// becomes "12.3".
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			return dValue.ToString("F1");
		}
	}
}
