/*
 * Adapts the shared meter screens to one meter model. It lays out and validates the price,
 * account-kind, sale and card forms, rounds entities before they are stored, and builds CardEntity
 * and AccountEntity objects from form input and database rows. The methods for each screen come in
 * groups: SetViewForm or SetFormView arranges the controls, CheckInputKey limits decimals while
 * typing, CheckText validates on submit, and FormatEntity rounds the values. Each override that
 * calls its base method does so first, so its own layout settings win. Text comes from the
 * inherited m_clsIniFile and data from the inherited m_clsDbOperate.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using Bus.Entity;
using App.View;
using Brametia.DBServer;
using Brametia.Files;


namespace Bus.Meter
{
	/// <summary>
	/// Meter_YANew10 对10米型号表的接口
	/// </summary>
	public sealed class Meter_YANew10:Meter_Base
	{	
		/// <summary>
		/// Shows only the first price group and hides the date and level groups. It then pulls the
		/// remaining controls up so the form has no gaps.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible=false;
			frmPriceDef.grpDate.Visible=false;
			frmPriceDef.grpEleLevel.Visible=false;
			// All four unit labels read the same Units12 key, so every price figure on this form
			// shows one unit.
			frmPriceDef.lblOtherUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
			// Moves the single price group up to y=100 and the buttons to y=400, filling the space
			// left by the hidden groups. The X positions stay as designed.
			frmPriceDef.grpPrice1.Location=new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
			frmPriceDef.btnOk.Location=new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
			frmPriceDef.btnCancel.Location=new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);
			frmPriceDef.lblPriceLen.Visible=false;
			frmPriceDef.cboPriceLen.Visible=false;
			// The length combo is hidden, but its selection is still set to the first entry, so
			// code that reads it gets a defined value.
			frmPriceDef.cboPriceLen.SelectedIndex=0;
		}	
		
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// Caps the first price at 99.99, matching the two decimals enforced by CheckInputKey
			// and FormatEntity. Returning false keeps the form open after the message.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>99.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"99.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
	
		/// <summary>
		/// Rounds each price field to two decimals by formatting and parsing it again. For example,
		/// 1.236 becomes "1.24" and then 1.24. Both steps use the current culture, so the value
		/// survives the round trip.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1=double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Other1=double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2=double.Parse(clsPrice.Other2.ToString("F2"));
			clsPrice.Price1=double.Parse(clsPrice.Price1.ToString("F2"));		
		}
	
		/// <summary>
		/// Returns false to reject a keystroke only for the base and two other-fee boxes, and only
		/// when CheckBit flags them with 2. The 2 matches the F2 rounding in FormatEntity. Any
		/// other text box is always accepted.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef,System.Windows.Forms.TextBox txtTextBox)
		{
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if(frmPriceDef.txtOther1.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if(frmPriceDef.txtOther2.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Arranges the account-kind form for this model after the base layout has run. New kinds
		/// get editable defaults, while an existing kind keeps its system code locked.
		/// </summary>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			base.SetViewForm(frmAccountDef);
			//cboblock
			frmAccountDef.cboBlock.Items.Clear();
			// Only one block entry is offered, and the combo is disabled further down, so the
			// block is effectively fixed.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());
			
			// If no AccountKind row has this id, the kind is being created. Defaults are filled in
			// and the system code stays editable. The name is copied from the meter kind text.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboMeterNum.Enabled=true;

				frmAccountDef.txtLimitAmount.Text="9999";
				frmAccountDef.txtSysCode.Enabled=true;
				frmAccountDef.txtSysCode.Text="7781";
				frmAccountDef.txtName.Text=frmAccountDef.cboMeterKind.Text.Trim();
			}
			else
			{
				frmAccountDef.txtSysCode.Enabled=false;
			}
			// The password, strong-prompt and level boxes are masked with '-' and disabled, so
			// this model does not use them.
			frmAccountDef.txtSysPsw.Enabled=false;
			frmAccountDef.txtSysPsw.PasswordChar='-';
			frmAccountDef.cboBlock.Enabled=false;
			frmAccountDef.lblLimitAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtLimitAmount.Enabled=true;
			frmAccountDef.lblStoredAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStoredAmount.Enabled=true;
			frmAccountDef.lblWeakPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtWeakPrompt.Enabled=true;
			frmAccountDef.lblOverFlatUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtOverFlat.Enabled=true;
			frmAccountDef.lblStrongPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStrongPrompt.PasswordChar='-';
			frmAccountDef.txtStrongPrompt.Enabled=false;
			frmAccountDef.lblEleLevelUnits.Text="";
			frmAccountDef.txtEleLevel.PasswordChar='-';
			frmAccountDef.txtEleLevel.Enabled=false;
			// Max amount and meter number are hidden entirely; the meter number combo enabled for
			// new kinds above is hidden here as well.
			frmAccountDef.lblMaxAmount.Visible=false;
			frmAccountDef.lblMaxAmountUnits.Visible=false;
			frmAccountDef.txtMaxAmount.Visible=false;
			frmAccountDef.cboMeterNum.Visible=false;
			frmAccountDef.lblMeterNum.Visible=false;		
		}
		/// <summary>
		/// Validates the account-kind form on submit and stops at the first failure, showing a
		/// message and returning false.
		/// </summary>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			//block name (unique)
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				// The arrays pair up by index into "AK_MeterId in (69) and AK_Block = n", where n
				// is the block combo index plus one. With the single block entry selected, n is 1.
				// A match means the block is already taken, so a new kind is refused.
				if(m_clsDbOperate.CheckRecord(new string[]{"AccountKind"},new string[]{"AK_MeterId","AK_Block"},new string[]{" in ","="},new string[]{"(69)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()},new string[]{"and",""}))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			//limit amount
			if(double.Parse(frmAccountDef.txtLimitAmount.Text)>999999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"999999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			//STORE AMOUNT
			if(double.Parse(frmAccountDef.txtStoredAmount.Text)>999.9)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			//weak prompt
			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>999.9)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			//over flat
			if(double.Parse(frmAccountDef.txtOverFlat.Text)>999.9)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
	
		/// <summary>
		/// Rounds the four amounts to whole numbers by formatting with F0 and parsing again. For
		/// example, 12.7 becomes 13. This matches the 0 passed to CheckBit in CheckInputKey.
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			clsAccountKind.LimitAmount=double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.WeakPrompt=double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat=double.Parse(clsAccountKind.OverFlat.ToString("F0"));
			clsAccountKind.StoredAmount=double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
		}
		/// <summary>
		/// Same pattern as the price form, but the four amount boxes are checked with 0 instead of
		/// 2.
		/// </summary>
		public override bool CheckInputKey(frmAccountDef frmAccountDef,System.Windows.Forms.TextBox txtTextBox)
		{
			if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name && this.CheckBit(txtTextBox,0))
			{
				return false;
			}	
			if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name && this.CheckBit(txtTextBox,0))
			{
				return false;
			}	
			if(frmAccountDef.txtOverFlat.Name==txtTextBox.Name && this.CheckBit(txtTextBox,0))
			{
				return false;
			}	
			if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name && this.CheckBit(txtTextBox,0))
			{
				return false;
			}	
			return true;
		}
		
		/// <summary>
		/// SetFormView 设置frmSell的控件
		/// </summary>
		/// <param name="frmSellDef">frmSellDef</param>
		public override void SetFormView(App.View.frmSellDef frmSellDef)
		{
			// The base runs first. Calling Clear on the ListView then removes both its columns and
			// its items, so every column must be added again below.
			base.SetFormView(frmSellDef);

			frmSellDef.lstvAccount.Clear();
			
			// The user id box must hold an integer, and the account kind id is looked up by the
			// combo text.
			int iUserId=int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccKindId=AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
		
			// Adds 14 columns in a fixed order. The sub-items added from the reader further down
			// must follow this same order.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units2"),130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushDate").Trim(),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount1").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount2").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount3").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount4").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount5").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MagneticStatus").Trim(),80);
			// The link, select and content arrays pair by index into "U_Id=AC_UserId and
			// AC_PriceId=P_Id and P_AccKindId=kind and U_Id=user and AC_Enabled=1". This joins the
			// three tables to the user's enabled account for the chosen kind.
			string[] strFields={"*"};
			string[] strTables={"UserInfo","Account","Price"};
			string[] strLink={"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] strContent={"AC_UserId","P_Id",iAccKindId.ToString(),iUserId.ToString(),"1"};
			string[] strLogic={"and","and","and","and",""};
			string[] strSelect={"=","=","=","=","="};
			
			string strLimit="order by U_Id";
			
			DbDataReader sdrMeter=m_clsDbOperate.GetRecord(strTables,strFields,strLink,strSelect,strContent,strLogic,strLimit);
			try
			{
				// Only the first matching row is shown. If there is no row, the list keeps its
				// columns but has no items.
				if(sdrMeter.Read())
				{
					ListViewItem lviAccount=frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)sdrMeter["AC_BrushFlag"]).Trim());
					// Tag keeps the raw brush flag number next to its display name.
					lviAccount.Tag=(int)sdrMeter["AC_BrushFlag"];
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
					// Pads the meter number to seven digits, so 123 is shown as "0000123". The
					// card balance uses one decimal and the amounts use none.
					lviAccount.SubItems.Add(int.Parse(sdrMeter["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
					lviAccount.SubItems.Add(DateTime.Parse(sdrMeter["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_UserAmount"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(double.Parse(sdrMeter["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
					lviAccount.SubItems.Add(AccountEntityCtr.OverFlatToName((int)sdrMeter["AC_OverFlat"]).Trim());
					lviAccount.SubItems.Add(AccountEntityCtr.ElectricToName((int)sdrMeter["AC_Electric"]).Trim());
					lviAccount.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)sdrMeter["AC_MagneticStatus"]).Trim());
				}
			}
			finally
			{
				if(sdrMeter !=null)
				{
					sdrMeter.Dispose();
				}
			}
			// Shows both balance fields and the free-entry amount box, and hides the preset amount
			// combo.
			frmSellDef.lblLastBalance.Visible=true;	
			frmSellDef.lblBalance.Visible=true;	
			frmSellDef.txtLastBalance.Visible=true;	
			frmSellDef.txtBalance.Visible=true;	
			frmSellDef.txtAmount.Visible=true;				
			frmSellDef.txtAmount.Enabled=true;
			frmSellDef.txtMoney.Enabled=true;
			frmSellDef.cboAmount.Visible=false;
			frmSellDef.lblAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
		}
		/// <summary>
		/// CheckNewCard 检查是否是新情况
		/// </summary>
		/// <param name="clsCardEntity">卡实体类</param>
		/// <returns>true:是新卡情况;false:不是新卡情况</returns>
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			// Only card kind 0 counts as a new card; any other kind returns false.
			if(clsCardEntity.m_iCardKind!=0)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// CheckText checktext
		/// </summary>
		/// <param name="frmSellDef">frmSellDef</param>
		/// <returns>true:check ok;false:checkfail</returns>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// No decimal places are allowed. With a length of n, a ',' or '.' at any position
			// before the last character (index n-1) fails the check. For example, "12.5" has '.'
			// at index 2, which is less than 3, so it is rejected. "12." has '.' at index 2, which
			// is not less than 2, so it passes.
			int iDecimalLen=0;

			int iDotCount=frmSellDef.txtAmount.Text.Trim().Length;
			if(frmSellDef.txtAmount.Text.IndexOf(',')<iDotCount-iDecimalLen-1 && frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iDecimalLen.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtAmount.Text.IndexOf('.')<iDotCount-iDecimalLen-1 && frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iDecimalLen.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			// Reads the limit amount of the selected account kind by name. The amount entered must
			// not exceed this limit.
			double dLimit=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			if(double.Parse(frmSellDef.txtAmount.Text.Trim())>dLimit)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dLimit.ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
		/// <summary>
		/// GetCardEntity 获取卡实体
		/// </summary>
		/// <param name="clsDetailEntity">明细实体类</param>
		/// <param name="iMeterNo">表号</param>
		/// <returns>卡实体类</returns>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
		{
			// Builds a user card that writes the purchased amount and saving number for the given
			// meter. The system code and prices come from the database.
			CardEntity clsCardEntity=new CardEntity();
			clsCardEntity.m_iMeterNo=iMeterNo;
			// Kind 1 is the value FillView shows as a user card, and the meter kind is fixed at 0.
			clsCardEntity.m_iCardKind=1;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
			clsCardEntity.m_clsSystemPara.m_iMeterKind=0;
			// The system code is looked up by the account kind name, quoted with ToDbString.
			clsCardEntity.m_clsSystemPara.m_iSysCode=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			int iPriceId=PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
			// Loads the selected price row. If no row is found, the price fields keep the values
			// the new CardEntity started with.
			using(DbDataReader sdrPrice=m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if(sdrPrice.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1=double.Parse(sdrPrice["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2=double.Parse(sdrPrice["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3=double.Parse(sdrPrice["P_Price3"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon1=double.Parse(sdrPrice["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2=double.Parse(sdrPrice["P_Ton2"].ToString().Trim());
				}		
			}
			return clsCardEntity;
		}
		/// <summary>
		/// GetNewMeterNo 获取新表号
		/// </summary>
		/// <returns></returns>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			// Picks a multiple of 2000 from 0 to 48000 (Next(25) gives 0 to 24) and passes it to
			// GetMaxValue. The result plus one is the new meter number.
			Random clsRandom=new Random();
			int iRandom=clsRandom.Next(25)*2000;

			return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",iRandom)+1;
		}	
	
		/// <summary>
		/// CardLeave 获取写卡时的余量
		/// </summary>
		/// <returns></returns>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The card balance written is exactly the amount typed on the sale form.
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}	
		/// <summary>
		/// GetAccountEntity 获取帐户分录
		/// </summary>
		/// <param name="clsCardEntity">卡实体类</param>
		/// <param name="iAccKindId">帐户类型编号</param>
		/// <returns>帐户实体类</returns>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
		{
			// Rebuilds the account record from what a card reports. Step one finds the user of the
			// enabled account with this meter number, using -1 when there is none.
			AccountEntity clsAccountEntity=new AccountEntity();	
			using(DbDataReader sdrMeter=m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(sdrMeter.Read())
				{
					clsAccountEntity.UserId=int.Parse(sdrMeter["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId=-1;
				}
			}
			// Runs the same three-table join as SetFormView, keyed by the user found above, to get
			// the account id and price id. The arrays here are passed in the link-field position
			// of GetFieldValue.
			string[] strTables={"UserInfo","Account","Price"};
			string[] strFields={"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] strContent={"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"};
			string[] strLogic={"and","and","and","and",""};
			string[] strSelect={"=","=","=","=","="};
			clsAccountEntity.Id=int.Parse(m_clsDbOperate.GetFieldValue(strTables,"AC_Id",strFields,strSelect,strContent,strLogic,"-1"));
			clsAccountEntity.PriceId=int.Parse(m_clsDbOperate.GetFieldValue(strTables,"P_Id",strFields,strSelect,strContent,strLogic,"-1"));
			
			clsAccountEntity.MeterNo=clsCardEntity.m_iMeterNo;
			// Loads the stored account row. Its values are the starting point, and MeterSn,
			// StartCode and Enabled come only from here.
			using(DbDataReader sdrMeter=m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by AC_Id"))
			{
				if(sdrMeter.Read())
				{
					clsAccountEntity.OverFlat=(int)sdrMeter["AC_OverFlat"];
					clsAccountEntity.Electric=(int)sdrMeter["AC_Electric"];
					clsAccountEntity.MagneticStatus=(int)sdrMeter["AC_MagneticStatus"];
					clsAccountEntity.BrushDate=DateTime.Parse(sdrMeter["AC_BrushDate"].ToString());
					clsAccountEntity.TotalAmount=double.Parse(sdrMeter["AC_TotalAmount"].ToString());
					clsAccountEntity.UserAmount=double.Parse(sdrMeter["AC_UserAmount"].ToString());
					clsAccountEntity.UserAmount1=double.Parse(sdrMeter["AC_UserAmount1"].ToString());
					clsAccountEntity.UserAmount2=double.Parse(sdrMeter["AC_UserAmount2"].ToString());
					clsAccountEntity.UserAmount3=double.Parse(sdrMeter["AC_UserAmount3"].ToString());
					clsAccountEntity.UserAmount4=double.Parse(sdrMeter["AC_UserAmount4"].ToString());
					clsAccountEntity.UserAmount5=double.Parse(sdrMeter["AC_UserAmount5"].ToString());
					clsAccountEntity.Enabled=(int)sdrMeter["AC_Enabled"];
					
					clsAccountEntity.MeterSn=sdrMeter["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode=double.Parse(sdrMeter["AC_StartCode"].ToString());
				}
			}
			// The brush flag comes from the card. On a reread card, the usage figures just read
			// from the card replace the stored ones and the card balance becomes 0. Otherwise the
			// balance is the amount written to the card.
			clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			if(clsAccountEntity.BrushFlag ==(int)AccountEntityCtr.BrushFlag.Rereadcard)
			{
				clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
				clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric ;
				clsAccountEntity.MagneticStatus=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
				clsAccountEntity.BrushDate=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
				clsAccountEntity.TotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccountEntity.UserAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
				clsAccountEntity.UserAmount1=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
				clsAccountEntity.UserAmount2=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
				clsAccountEntity.UserAmount3=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
				clsAccountEntity.UserAmount4=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
				clsAccountEntity.UserAmount5=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
				clsAccountEntity.CardLeave=0;
			}
			else
			{
				clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
			}

			return clsAccountEntity;
		}
	
		/// <summary> 
		/// SetViewForm 设置frmCard的控件
		/// </summary>
		/// <param name="frmCardDef">frmCardDef</param>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// The base layout runs first. The price kind controls are then shown, and the info
			// list moves down 25 pixels to make room for them.
			base.SetViewForm(frmCardDef);
			frmCardDef.lblPriceKind.Visible=true;	
			frmCardDef.cboPriceKind.Visible=true;	
			frmCardDef.lstvCardInfo.Location=new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,frmCardDef.lstvCardInfo.Location.Y+25);
			// These six entries must stay in this order, because GetCardEntity maps the selected
			// index 0 to 5 onto card kinds in the same sequence.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex=0;
			}
			// Fills the price combo with the names of the prices that belong to the form's account
			// kind, ordered by price id.
			int iAccountKindId=AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			frmCardDef.cboPriceKind.Items.Clear();
			using(DbDataReader sdrPrice=m_clsDbOperate.GetRecord("Price","P_Name","P_AccKindId","=",iAccountKindId.ToString(),"order by P_Id"))
			{
				while(sdrPrice.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(sdrPrice["P_Name"].ToString().Trim());
				}
			}
		}
		/// <summary>
		/// CheckText 检查TEXT
		/// </summary>
		/// <param name="frmCardDef">卡Form</param>
		/// <returns>true:ok,false:checkfail</returns>
		public override bool CheckText(frmCardDef frmCardDef)
		{
			// When the selected index equals the UserCard value, a price kind must be chosen
			// before the card can be made.
			if(frmCardDef.cboCardKind.SelectedIndex==(int)CardEntityCtr.CardKind.UserCard && frmCardDef.cboPriceKind.SelectedIndex<0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef","Message9"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
		/// <summary>
		/// GetCardEntity 获取卡实体类
		/// </summary>
		/// <param name="frmCardDef">卡Form</param>
		/// <returns>卡实体类</returns>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			// Builds the card to write from the card form. It reads five system parameters of the
			// account kind in separate lookups by id.
			CardEntity clsCardEntity=new CardEntity();
			int iAccountKindId=AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind=0;
			clsCardEntity.m_clsSystemPara.m_iSysCode=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",iAccountKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id","=",iAccountKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id","=",iAccountKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iAccountKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",iAccountKindId.ToString(),"-1").Trim());
			// The date comes from dtpDate and the time of day from dtpTime. A time card carries
			// all six fields.
			clsCardEntity.m_clsTimePara.m_iYear=frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth=frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay=frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour=frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute=frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond=frmCardDef.dtpTime.Value.Second;
			// Maps the combo index to a card kind in the order set by SetViewForm. Any other
			// index, including -1 when nothing is selected, gives UnknowCard.
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0:         //new
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.NewCard;                
					break;
				case 1:         //set
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.SetCard;                
					break;
				case 2:         //clear
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.ClearCard;
					break;
				case 3:         //check
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.CheckCard;
					break;
				case 4:         //value
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.ValueCard;
					break;
				case 5:
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.Time;
					break;
				default:        //unknow
					clsCardEntity.m_iCardKind=(int)CardEntityCtr.CardKind.UnknowCard;                
					break;
			}
			// If no price name is chosen, the id stays -1. The price fields are then filled only
			// if a Price row has that id.
			int iPriceId=-1;
			if(frmCardDef.cboPriceKind.Text.Trim().Length>0)
			{
				iPriceId=PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}
			using(DbDataReader sdrPrice=m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if(sdrPrice.Read())
				{
					clsCardEntity.m_clsPricePara.m_dTon1=double.Parse(sdrPrice["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2=double.Parse(sdrPrice["P_Ton2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice1=double.Parse(sdrPrice["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2=double.Parse(sdrPrice["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3=double.Parse(sdrPrice["P_Price3"].ToString().Trim());
				}		
			}
			return clsCardEntity;
		}
		/// <summary>
		/// FillView 显示卡信息
		/// </summary>
		/// <param name="frmCardDef">卡Form</param>
		/// <param name="clsCardEntity">卡实体类</param>
		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			// Rebuilds the card info list as name and value rows. The rows shown depend on the
			// card kind.
			frmCardDef.lstvCardInfo.Items.Clear();
			switch(clsCardEntity.m_iCardKind)
			{
				case (int)CardEntityCtr.CardKind.NewCard:     //0
					ListViewItem lviCardKind0=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind0.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				case (int)CardEntityCtr.CardKind.UserCard:    //1
					ListViewItem lviCardKind1=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind1.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				case (int)CardEntityCtr.CardKind.SetCard:     //2
					ListViewItem lviCardKind2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind2.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					ListViewItem lviSysCode2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					// The system code is padded to four digits, so 42 is shown as "0042". Amounts
					// are shown as whole numbers and the price with two decimals, each followed by
					// its unit.
					lviSysCode2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					ListViewItem lviLimitAmount2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					lviLimitAmount2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem lviStoredAmount2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					lviStoredAmount2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem lviOverFlat2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					lviOverFlat2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem lviWeakPrompt2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					lviWeakPrompt2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem lviPrice2=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Base1").Trim());
					lviPrice2.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2")+m_clsIniFile.ReadFile("Units","Units1").Trim());
					break;
				case (int)CardEntityCtr.CardKind.ClearCard:    //3
					ListViewItem lviCardKind3=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind3.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					ListViewItem lviSysCode3=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lviSysCode3.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case (int)CardEntityCtr.CardKind.CheckCard:    //4
					ListViewItem lviCardKind4=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind4.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
					ListViewItem lviSysCode4=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lviSysCode4.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case (int)CardEntityCtr.CardKind.ValueCard:   //6
					ListViewItem lviCardKind6=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind6.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
					ListViewItem lviSysCode6=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lviSysCode6.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				// A time card lists its system code and then each of its six time fields, each
				// labelled with its own Units key.
				case (int)CardEntityCtr.CardKind.Time:						//7
					ListViewItem lviCardKind7=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKind7.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
					ListViewItem lviSysCode7=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lviSysCode7.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					ListViewItem lviCardYear=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					lviCardYear.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					ListViewItem lviCardMonth=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					lviCardMonth.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					ListViewItem lviCardDay=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					lviCardDay.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					ListViewItem lviCardHour=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					lviCardHour.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					ListViewItem lviCardMinute=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					lviCardMinute.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					ListViewItem lviCardSecond=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					lviCardSecond.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				// Any kind not handled above shows only an unknown-card row.
				default:
					ListViewItem lviCardKindU=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lviCardKindU.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
			}
		}
		
		/// <summary>
		/// Amount unit used by the shared screens for this model, the same Units2 key shown on the
		/// account and sale forms.
		/// </summary>
		public override string GetUnits()
		{
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}
		/// <summary>
		/// Formats amounts as whole numbers, so 12.6 is shown as "13", in line with the F0 rounding
		/// in FormatEntity.
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			return dValue.ToString("F0");
		}
	}
}
