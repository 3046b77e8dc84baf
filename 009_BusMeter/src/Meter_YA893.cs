/*
 * Adapts the Meter_Base hooks for one meter model on four screens: price definition, account kind
 * definition, selling, and card writing. Each screen is prepared by a SetViewForm or SetFormView
 * override and checked by a CheckText override, which shows a message from m_clsIniFile and
 * returns false at the first failure. The price and account screens also get FormatEntity rounding
 * and CheckInputKey per-box digit rules. The sale and card overrides read tables through
 * m_clsDbOperate and fill CardEntity objects with system, price, time and write parameters.
 * GetAccountEntity turns a card read back from the meter into an AccountEntity. Nearly all visible
 * text comes from the INI file, so labels change with that file and not with this code.
 */
using System;
using System.Data.Common;
using App.View;
using System.Windows.Forms;
using Brametia.DBServer;
using Bus.Entity;

namespace Bus.Meter
{
	/// <summary>
	/// Sealed override of Meter_Base that holds only this model's choices; any hook it leaves alone
	/// keeps the base behaviour.
	/// </summary>
	public sealed class Meter_YA893 : Meter_Base
	{
		#region 价格参数
		//价格界面设置
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			// The level and date groups are hidden, and the second price group with its third tier
			// is shown, so this model edits three prices split by two ton thresholds (Ton1, Ton2).
			frmPriceDef.grpEleLevel.Visible			= false;
			frmPriceDef.grpDate.Visible				= false;
			frmPriceDef.grpPrice2.Visible			= true;

			frmPriceDef.txtBase3.Visible			= true;
			frmPriceDef.lblBase3.Visible			= true;
			frmPriceDef.lblBaseUnits3.Visible		= true;
			frmPriceDef.txtPrice3.Visible			= true;			
			frmPriceDef.lblPrice3.Visible			= true;
			frmPriceDef.lblPriceUnits3.Visible		= true;
			
			frmPriceDef.txtTon2.Visible				= true;
			frmPriceDef.lblTon2.Visible				= true;
			frmPriceDef.lblTonUnits2.Visible		= true;
						
			// The price, base and other boxes take their unit text from Units12, and the ton boxes
			// take theirs from Units2. The INI file is read again for every label, so editing that
			// file changes all of them together.
			frmPriceDef.lblPriceUnits2.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits3.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits1.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();	
			frmPriceDef.lblOtherUnits2.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblTonUnits1.Text			= m_clsIniFile.ReadFile("Units","Units2").Trim();
			frmPriceDef.lblBaseUnits2.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblTonUnits2.Text			= m_clsIniFile.ReadFile("Units","Units2").Trim();
			frmPriceDef.lblBaseUnits3.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();

			// The price groups are pinned at Y 50 and Y 300, and grpPrice2 is 150 pixels shorter
			// than its designer height. The OK and Cancel buttons move to Y 460 to sit under the
			// shrunken layout.
			frmPriceDef.grpPrice1.Location			= new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,50);
			frmPriceDef.grpPrice2.Location			= new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X,300);
			frmPriceDef.grpPrice2.Height			= frmPriceDef.grpPrice2.Height-150;

			frmPriceDef.btnOk.Location				= new System.Drawing.Point(frmPriceDef.btnOk.Location.X,460);
			frmPriceDef.btnCancel.Location			= new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,460);

			// The price-length selector is hidden but still set to index 2, so any code that reads
			// cboPriceLen later sees that fixed choice and not a user one.
			frmPriceDef.lblPriceLen.Visible			= false;
			frmPriceDef.cboPriceLen.Visible			= false;
			frmPriceDef.cboPriceLen.SelectedIndex	= 2;
		}
		
		//检查价格界面	
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// The checks run in a fixed order and stop at the first failure. Prices may be at most
			// 99.99 and tons at most 255. Base2 and Base3 must not be blank, and Price2 and Price3
			// must not be zero. Each box is read with double.Parse, so a blank or non-numeric box
			// makes that call throw instead of showing a message.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>99.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"99.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// The blank test on Base2 comes before Price2 is parsed. The message key differs from
			// the price-limit messages so the user can tell which box failed.
			if(frmPriceDef.txtBase2.Text.Trim().Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message20"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmPriceDef.txtPrice2.Text)>99.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message8")+"99.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmPriceDef.txtBase3.Text.Trim().Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message21"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmPriceDef.txtPrice3.Text)>99.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message9")+"99.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// The ton limit is 255, so a value such as 256 is refused, while 255.4 passes this
			// test and is only rounded later by FormatEntity.
			if(double.Parse(frmPriceDef.txtTon1.Text)>255)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message6")+"255","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			if(double.Parse(frmPriceDef.txtTon2.Text)>255)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message7")+"255","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// Zero is refused only for the second and third prices. Price1 is bounded above but
			// may be 0.
			if(double.Parse(frmPriceDef.txtPrice2.Text)==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message31"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmPriceDef.txtPrice3.Text)==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message32"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
		
		//格式化价格实体
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Each value is rounded by formatting and then parsing again. With "F2", 1.256 becomes
			// "1.26" and then 1.26. With "F0", a ton of 12.7 becomes 13. Prices and bases keep two
			// decimals and tons become whole numbers, which matches the digit rules in
			// CheckInputKey.
			clsPrice.Base1							= double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Base2							= double.Parse(clsPrice.Base2.ToString("F2"));
			clsPrice.Base3							= double.Parse(clsPrice.Base3.ToString("F2"));
			clsPrice.Other1							= double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2							= double.Parse(clsPrice.Other2.ToString("F2"));

			clsPrice.Ton1							= double.Parse(clsPrice.Ton1.ToString("F0"));
			clsPrice.Ton2							= double.Parse(clsPrice.Ton2.ToString("F0"));

			clsPrice.Price1							= double.Parse(clsPrice.Price1.ToString("F2"));
			clsPrice.Price2							= double.Parse(clsPrice.Price2.ToString("F2"));
			clsPrice.Price3							= double.Parse(clsPrice.Price3.ToString("F2"));
		}
		
		//检查价格界面输入关键字
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			//保留两位小数		
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name)
			{
				// The result is the reverse of CheckBit. A true from CheckBit makes this method
				// return false. Base, Other and Price-related boxes pass 2 and ton boxes pass 0.
				// The boxes are matched by Name, so renaming a control in the designer silently
				// drops its rule and the final return true applies.
				if(CheckBit(txtTextBox,2))						
					return false;
				else
					return true;
			}
			if(frmPriceDef.txtBase2.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))						
					return false;
				else
					return true;
			}
			if(frmPriceDef.txtBase3.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))
					return false;
				else
					return true;
			}
			//取整数
			if(frmPriceDef.txtTon1.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))						
					return false;
				else
					return true;
			}
			if(frmPriceDef.txtTon2.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))						
					return false;
				else
					return true;
			}
			if(frmPriceDef.txtOther1.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))						
					return false;
				else
					return true;
			}
			if(frmPriceDef.txtOther2.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))						
					return false;
				else
					return true;
			}
			// Any box not listed here, including the price boxes, is accepted with no digit
			// restriction.
			return true;		
		}
		#endregion

		#region 账户参数
		//帐户界面设置
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			// The base setup runs first, so every setting below overrides whatever Meter_Base did
			// to the same controls.
			base.SetViewForm(frmAccountDef);

			// The meter-number list is emptied and hidden. The block list gets a single entry and
			// is then disabled, so an account kind of this model always has that one block.
			frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());
			// CheckRecord on AK_Id decides between a new and an existing account kind. A new one
			// gets default SysCode and SysPsw text shown in clear (PasswordChar '\0') and takes
			// its name from the meter kind. An existing one has its SysPsw masked with '*' and
			// locked.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.txtSysCode.Text			= "7781";
				frmAccountDef.txtSysPsw.Text			= "87654321";
				frmAccountDef.txtSysPsw.PasswordChar	= '\0';
				frmAccountDef.txtName.Text				= frmAccountDef.cboMeterKind.Text.Trim();
			}
			else
			{
				frmAccountDef.txtSysPsw.PasswordChar	= '*';
				frmAccountDef.txtSysPsw.Enabled			= false;
			}
			frmAccountDef.cboBlock.Enabled				= false;
			frmAccountDef.lblLimitAmountUnits.Text		= m_clsIniFile.ReadFile("Units","Units1");
			// Boxes this model does not use are disabled and masked with '-', so their content
			// shows only as dashes. WeakPrompt and OverFlat stay editable and are the only amounts
			// this model stores for an account kind.
			frmAccountDef.txtLimitAmount.PasswordChar	= '-';
			frmAccountDef.txtLimitAmount.Enabled   		= false;
			frmAccountDef.lblStoredAmountUnits.Text		= m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtStoredAmount.PasswordChar	= '-';
			frmAccountDef.txtStoredAmount.Enabled		= false;
			
			frmAccountDef.lblWeakPromptUnits.Text		= m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtWeakPrompt.Enabled			= true;
			frmAccountDef.lblOverFlatUnits.Text			= m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtOverFlat.Enabled			= true;
			frmAccountDef.lblStrongPromptUnits.Text		= m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtStrongPrompt.PasswordChar	= '-';
			frmAccountDef.txtStrongPrompt.Enabled		= false;
			
			// The level box has no unit text and is masked and disabled like the other unused
			// boxes.
			frmAccountDef.lblEleLevelUnits.Text			= "";
			frmAccountDef.txtEleLevel.PasswordChar		= '-';
			frmAccountDef.txtEleLevel.Enabled			= false;
			
			frmAccountDef.lblMaxAmount.Visible			= false;
			frmAccountDef.lblMaxAmountUnits.Visible		= false;
			frmAccountDef.txtMaxAmount.Visible			= false;
			frmAccountDef.txtSysCode.Enabled			= true;
			frmAccountDef.cboMeterNum.Visible 			= false;
			frmAccountDef.lblMeterNum.Visible 			= false;
		}
		//检查账户界面
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			// These parallel arrays describe one condition for CheckRecord: AK_MeterId in (12) and
			// AK_Block = selected block index + 1. With the single block entry selected, that is
			// AK_Block = 1. With nothing selected, it is 0. Index i of strField, strSymbol,
			// strValue and strLogic belongs to the same clause, so all four arrays must keep the
			// same length and order.
			string[] strTable					= {"AccountKind"},strField	   			= {"AK_MeterId","AK_Block"};
			string[] strValue			
												= {"(12)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()},
													strLogic   = {"and",""},strSymbol   = {" in ","="};
			// The duplicate test runs only when the AK_Id is not yet stored. Editing an existing
			// account kind skips it, so a kind cannot collide with itself.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				if(m_clsDbOperate.CheckRecord(strTable,strField,strSymbol,strValue,strLogic))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}
			// WeakPrompt and OverFlat may be at most 9999. These checks come before the SysCode
			// and SysPsw checks, so their messages appear first.
			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmAccountDef.txtOverFlat.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			// SysCode must be present and at most 9999 once parsed as an int, so "10000" is
			// refused and "0042" passes as 42.
			if(frmAccountDef.txtSysCode.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			if(int.Parse(frmAccountDef.txtSysCode.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmAccountDef.txtSysPsw.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			// SysPsw is checked by length only and must be exactly 8 characters. This matches the
			// "D8" padding used when a set card shows the value.
			if(frmAccountDef.txtSysPsw.Text.Length != 8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		//格式化账户实体
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{ 
			// WeakPrompt and OverFlat are rounded to whole numbers by the same format-and-parse
			// round trip, so 120.6 is stored as 121. This matches the integer-only keys that
			// CheckInputKey allows.
			clsAccountKind.WeakPrompt					=	double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat						=	double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}
		//检查账户界面输入关键字
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			//判断只能输入整数
			if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))						
					return false;
				else
					return true;
			}
			if(frmAccountDef.txtOverFlat.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))						
					return false;
				else
					return true;
			}
			return true;
		}
		#endregion

		#region 售水参数
		//售水主界面初始化
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// The list view is rebuilt from scratch after the base setup. The user id comes from
			// txtUserId through int.Parse, and iPriceId comes from AccountKindEntityCtr.NameToId
			// applied to the account kind name.
			base.SetFormView(frmSellDef);

			frmSellDef.lstvAccount.Clear();
			int		iUserId			= int.Parse(frmSellDef.txtUserId.Text.Trim());
			int		iPriceId		= AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			// Eight columns are added, in the same order as the eight values added for the record
			// below. The card-leave column appends the Units1 text to its header and the
			// total-amount column appends Units2.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units1"),130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2"),150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_StallStatus").Trim(),80);

			// The parallel arrays express a join with a filter: U_Id = AC_UserId, AC_PriceId =
			// P_Id, P_AccKindId = iPriceId, U_Id = the user id, and AC_Enabled = 1. Each position
			// in strSTable pairs with the same position in strSymbol, strSValue and strLogic.
			string[]		strField		= {"*"},		strTable		= {"UserInfo","Account","Price"};
			string[]		strSTable		= {"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},	
							strSValue		= {"AC_UserId","P_Id",iPriceId.ToString(),iUserId.ToString(),"1"};
			string[]		strLogic		= {"and","and","and","and",""},strSymbol		= {"=","=","=","=","="};

			string		strReverse		= "order by U_Id";
			using(DbDataReader clsRecord	= m_clsDbOperate.GetRecord(strTable,strField,strSTable,strSymbol,strSValue,strLogic,strReverse))
			{
				// Only the first matching row is shown, because Read is called once.
				if(clsRecord.Read())
				{
					// The row's display text is the brush-flag name, and Tag keeps the raw flag
					// value. CardLeave is shown with two decimals and TotalAmount with one. The
					// meter number is zero-padded to seven digits, so 123 shows as "0000123". The
					// last column is filled from AC_OtherFlag through MotFlagToName.
					ListViewItem clsListViewItem	= frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsRecord["AC_BrushFlag"]).Trim());
					clsListViewItem.Tag				= (int)clsRecord["AC_BrushFlag"];
					clsListViewItem.SubItems.Add(double.Parse(clsRecord["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
					clsListViewItem.SubItems.Add(int.Parse(clsRecord["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
					clsListViewItem.SubItems.Add(double.Parse(clsRecord["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsRecord["AC_MotStatus"]).Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsRecord["AC_OverFlat"]).Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsRecord["AC_Electric"]).Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsRecord["AC_OtherFlag"]).Trim());
				}
			}
			// The amount box is shown but disabled and only the money box is editable, so a sale
			// on this model is entered as money. The amount combo is hidden.
			frmSellDef.txtAmount.Visible		= true;
			frmSellDef.txtAmount.Enabled		= false;
			frmSellDef.txtMoney.Enabled			= true;
			frmSellDef.cboAmount.Visible 		= false;
			frmSellDef.lblAmountUnits.Text		= m_clsIniFile.ReadFile("Units","Units2");
		}
		//检查新卡
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			// Only a card whose kind is 0 is accepted as a new card. That is the kind
			// GetCardEntity for the card screen writes for the first entry of cboCardKind.
			if(clsCardEntity.m_iCardKind!=0)
				return false;
			return true;
		}
		//检查售水界面
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// iType is the number of decimals allowed. A separator ("," or ".") at an index below
			// length - 3 means more than two digits follow it. Trace "12.345": the length is 6,
			// the limit is 6 - 2 - 1 = 3, and the '.' index 2 is below 3, so it is refused. For
			// "12.34" the limit is 2, index 2 is not below it, and the value passes.
			int			iType		= 2;
			int			iLength		= frmSellDef.txtMoney.Text.Trim().Length;
			if(frmSellDef.txtMoney.Text.IndexOf(',')<iLength-iType-1 && frmSellDef.txtMoney.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message18")+iType.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtMoney.Text.IndexOf('.')<iLength-iType-1 && frmSellDef.txtMoney.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message18")+iType.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			// After the decimal checks, the money must not exceed 999.99. It is parsed from the
			// trimmed text.
			if(double.Parse(frmSellDef.txtMoney.Text.Trim())>999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+"999.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
		//获取售水卡信息
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
		{
			// A sale card is built with kind 1 and the given meter number. SysPsw is looked up by
			// account kind name, and the charge money, saving number and total saving number are
			// copied from the detail entity.
			CardEntity				clsCardEntity		= new CardEntity();
			clsCardEntity.m_iMeterNo					= iMeterNo;
			clsCardEntity.m_iCardKind					= 1;
			clsCardEntity.m_clsSystemPara.m_iSysPsw			= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney		= clsDetailEntity.ChargeMoney;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo	= clsDetailEntity.TotalSavingNo;

			// The tier prices and ton thresholds are read from the Price row whose id matches the
			// selected price name. If no row is found, these fields keep the values a new
			// CardEntity starts with.
			int			iPriceId		= PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

			using(DbDataReader clsRecord	= m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if(clsRecord.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1					= double.Parse(clsRecord["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2					= double.Parse(clsRecord["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3					= double.Parse(clsRecord["P_Price3"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon1					= double.Parse(clsRecord["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2					= double.Parse(clsRecord["P_Ton2"].ToString().Trim());
				}
			}
			return clsCardEntity;
		}
		//获取新表号
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			// Random.Next(25) yields 0 to 24, so the value passed to GetMaxValue is a multiple of
			// 2000 from 0 to 48000. For example, 3 gives 6000. The new meter number is whatever
			// GetMaxValue returns for AC_MeterNo with that value, plus one.
			Random		clsRandom		= new Random();
			int			iMeterId		= clsRandom.Next(25)*2000;
			return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",(long)iMeterId)+1;
		}
		//获取投资器剩余金额
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The amount left on the card is taken as the money just typed, so CheckText must have
			// passed first or this parse can throw.
			return double.Parse(frmSellDef.txtMoney.Text.Trim());
		}
		//获取账户实体
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
		{
			AccountEntity			clsAccount		= new AccountEntity();
			// The owning user is found by the card's meter number among enabled accounts. If no
			// account matches, UserId becomes -1, which then drives the join below.
			using(DbDataReader	clsRecord		= m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(clsRecord.Read())
				{
					clsAccount.UserId			= int.Parse(clsRecord["AC_UserId"].ToString());
				}
				else
				{
					clsAccount.UserId			= -1;
				}
			}

			string[]				strField		= {"*"},			strTable	= {"UserInfo","Account","Price"};
			string[]				strSTable		= {"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
									strSValue		= {"AC_UserId","P_Id",iAccKindId.ToString(),clsAccount.UserId.ToString(),"1"};
			string[]				strLogic		= {"and","and","and","and",""},					strSymbol	= {"=","=","=","=","="};

			// The same join as in SetFormView, keyed by iAccKindId and the found user, yields both
			// AC_Id and P_Id. The final "-1" argument is passed to GetFieldValue as well.
			clsAccount.Id							= int.Parse(m_clsDbOperate.GetFieldValue(strTable,"AC_Id",strSTable,strSymbol,strSValue,strLogic,"-1"));
			clsAccount.PriceId						= int.Parse(m_clsDbOperate.GetFieldValue(strTable,"P_Id",strSTable,strSymbol,strSValue,strLogic,"-1"));
			clsAccount.MeterNo						= clsCardEntity.m_iMeterNo;
			// The stored status, total, other flag, enabled state, serial and start code are
			// loaded first. The card data below can then replace part of them.
			using(DbDataReader	clsRecord1			= m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccount.Id.ToString(),"order by AC_Id"))
			{
				if(clsRecord1.Read())
				{
					clsAccount.MotStatus				= (int)clsRecord1["AC_MotStatus"];
					clsAccount.OverFlat					= (int)clsRecord1["AC_OverFlat"];
					clsAccount.Electric					= (int)clsRecord1["AC_Electric"];
					clsAccount.TotalAmount				= double.Parse(clsRecord1["AC_TotalAmount"].ToString());
					clsAccount.OtherFlag				= (int)clsRecord1["AC_OtherFlag"];
					clsAccount.Enabled					= (int)clsRecord1["AC_Enabled"];
					clsAccount.MeterSn					= clsRecord1["AC_MeterSn"].ToString().Trim();
					clsAccount.StartCode				= double.Parse(clsRecord1["AC_StartCode"].ToString());
				}
			}
			// The return flag from the card decides where the state comes from. When it is 1, the
			// meter's read-back status, total and other flag replace the stored ones, and
			// CardLeave becomes 0. Otherwise the database values stay, and CardLeave is the money
			// written to the card.
			clsAccount.BrushFlag					= clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			if(clsAccount.BrushFlag==1)
			{
				clsAccount.MotStatus					= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
				clsAccount.OverFlat						= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
				clsAccount.Electric						= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
				clsAccount.TotalAmount					= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccount.OtherFlag					= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
				clsAccount.CardLeave					= 0;
			}
			else
			{
				clsAccount.CardLeave					= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
			}
			return clsAccount;
		}
		#endregion

		#region 写卡参数
		//写卡页面初始化
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// The price selector is shown, and the card-info list moves down 25 pixels to make
			// room for it.
			base.SetViewForm(frmCardDef);
			frmCardDef.lblPriceKind.Visible			= true;
			frmCardDef.cboPriceKind.Visible			= true;
			frmCardDef.lstvCardInfo.Location		= new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,frmCardDef.lstvCardInfo.Location.Y+25);

			// The order of these nine entries is what the switch in GetCardEntity maps from
			// SelectedIndex to a card kind. Inserting or reordering an entry changes which kind is
			// written. The first entry is selected by default.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard16").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard32").Trim());
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex	= 0;
			}

			// The price list is filled with the names of every Price row belonging to the account
			// kind, in P_Id order.
			int					iAccountId			= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			frmCardDef.cboPriceKind.Items.Clear();
			using(DbDataReader	clsRecord			= m_clsDbOperate.GetRecord("Price","P_Name","P_AccKindId","=",iAccountId.ToString(),"order by P_Id"))
			{
				while(clsRecord.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(clsRecord["P_Name"].ToString().Trim());
				}
			}
		}
		//检查写卡界面
		public override bool CheckText(frmCardDef frmCardDef)
		{
			// Index 1 is the set card, which carries the price table. It cannot be built without a
			// selected price, so that case alone is refused here.
			if(frmCardDef.cboCardKind.SelectedIndex==1 && frmCardDef.cboPriceKind.SelectedIndex<0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef","Message9"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}
		//写卡信息
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity				clsCardEntity			= new CardEntity();

			int						iCodeId					= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			// The system parameters are read row by row from AccountKind for the id that matches
			// the account kind name. Each value is parsed after trimming.
			clsCardEntity.m_clsSystemPara.m_iSysPsw				= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Id","=",iCodeId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode				= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",iCodeId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt				= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iCodeId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat				= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",iCodeId.ToString(),"-1").Trim());

			// The date comes from dtpDate and the time of day from dtpTime. Only the time card
			// display below shows these values.
			clsCardEntity.m_clsTimePara.m_iYear						= frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth					= frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay						= frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour						= frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute					= frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond					= frmCardDef.dtpTime.Value.Second;

			// The list index is translated to the card kind code: 0→0, 1→2, 2→3, 3→4, 4→5, 5→6,
			// 6→7, 7→10 and 8→100. Index 8 therefore gives 100, and any index outside 0 to 8,
			// including -1 for no selection, gives -1.
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0:	clsCardEntity.m_iCardKind		= 0;  break;
				case 1:	clsCardEntity.m_iCardKind		= 2;  break;
				case 2:	clsCardEntity.m_iCardKind		= 3;  break;
				case 3:	clsCardEntity.m_iCardKind		= 4;  break;
				case 4:	clsCardEntity.m_iCardKind		= 5;  break;
				case 5:	clsCardEntity.m_iCardKind		= 6;  break;
				case 6:	clsCardEntity.m_iCardKind		= 7;  break;
				case 7:	clsCardEntity.m_iCardKind		= 10;  break;
				case 8:	clsCardEntity.m_iCardKind		= 100;  break;
				default:	clsCardEntity.m_iCardKind	= -1;  break;
			}
			// With no price chosen, iPriceId stays -1, which is passed to the lookup below as the
			// P_Id to match. The price fields are then filled only if a row is read.
			int						iPriceId				= -1;
			if(frmCardDef.cboPriceKind.Text.Trim().Length>0)
			{
				iPriceId											= PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}
			using(DbDataReader	clsRecord						= m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if(clsRecord.Read())
				{
					clsCardEntity.m_clsPricePara.m_dTon1	= double.Parse(clsRecord["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2	= double.Parse(clsRecord["P_Ton2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice1	= double.Parse(clsRecord["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2	= double.Parse(clsRecord["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3	= double.Parse(clsRecord["P_Price3"].ToString().Trim());
				}
			}
			return clsCardEntity;
		}
		//填充写卡界面
		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			// The list is cleared and rebuilt for the card kind. Kind 0 and kind 1 show only their
			// kind name. Kinds 3 to 6 and 10 add the system code, and kind 7 adds the full date
			// and time. Kind 100 and any kind without a case fall to the unknown-card row.
			frmCardDef.lstvCardInfo.Items.Clear();
			ListViewItem		clsListViewItem;
			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
				break;
				case 1:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
				break;
				case 2:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					// The set card shows the system code padded to four digits, so 42 appears as
					// "0042", and SysPsw padded to eight. OverFlat and WeakPrompt appear as whole
					// numbers with Units1. Then come the three prices with two decimals and the
					// two ton thresholds as whole numbers, in tier order.
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysPsw").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")+m_clsIniFile.ReadFile("Units","Units1").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units1").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Base1").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2")+m_clsIniFile.ReadFile("Units","Units1").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Ton1").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Base2").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2")+m_clsIniFile.ReadFile("Units","Units1").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Ton2").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Base3").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2")+m_clsIniFile.ReadFile("Units","Units1").Trim());
				break;
				case 3:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
				break;
				case 4:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
				break;
				case 5:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
				break;
				case 6:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
				break;
				case 7:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					// The time card lists year, month, day, hour, minute and second. Their row
					// labels are the Units21 to Units26 texts, and the values are unpadded, so 5
					// minutes shows as "5".
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
				break;
				case 10:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
				break;
				default:
					clsListViewItem	= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
				break;
			}
		}
		#endregion

		#region 系统参数
		//获取单位
		public override string GetUnits()
		{
			// The unit text is read from Units2, the same key used above for the ton and amount
			// labels.
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}
		//格式化金额
		public override string FormatAmount(double dValue)
		{
			// Amounts always show two decimals, so 3.456 becomes "3.46" and 7 becomes "7.00".
			return dValue.ToString("F2");
		}
		#endregion
	}
}
