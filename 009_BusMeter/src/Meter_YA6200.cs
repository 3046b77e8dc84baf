/*
 * Adapts the shared meter screens to one meter model: price setup, account-kind setup, card sales
 * and the card-encoder screen each get overrides that show or hide controls, validate input, round
 * entity values and build or display CardEntity objects. All labels and messages come from
 * m_clsIniFile and all database reads go through m_clsDbOperate, both inherited from Meter_Base.
 * On each screen the layout override runs first, CheckInputKey filters keys while typing,
 * CheckText gates saving, and then FormatEntity or GetCardEntity runs. Card kind codes link the
 * screens: sales write kind 1, CheckNewCard accepts only kind 0, and the encoder maps combo
 * positions to codes that FillView turns back into labels.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Bus.Entity;

namespace Bus.Meter
{
	/// <summary>
	/// Meter_YA6200 销售端类。
	/// </summary>
	public sealed class Meter_YA6200 : Meter_Base
	{

		#region 单价设定块
		/// <summary>
		/// 设置单价设定画面样式。
		/// </summary>
		/// <param name="frmPriceDef">单价设定的页面。</param>
		public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
		{
			//隐藏电量等级和时间点控件。
			frmPriceDef.grpEleLevel.Visible = false;
			frmPriceDef.grpDate.Visible = false;

			//显示第2组电价控件，隐藏第3段相关控件。
			frmPriceDef.grpPrice2.Visible = true;
			// Only two price tiers are used by this model, so the third-tier base, price and ton
			// controls are hidden; CheckText and FormatEntity accordingly handle only the first
			// two tiers and Ton1.
			frmPriceDef.txtBase3.Visible = false;
			frmPriceDef.lblBase3.Visible = false;
			frmPriceDef.lblBaseUnits3.Visible = false;
			frmPriceDef.txtPrice3.Visible = false;
			frmPriceDef.lblPrice3.Visible = false;
			frmPriceDef.lblPriceUnits3.Visible = false;
			frmPriceDef.txtTon2.Visible = false;
			frmPriceDef.lblTon2.Visible = false;
			frmPriceDef.lblTonUnits2.Visible = false;
			
			//设置单位。
			frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
			// Only the ton label reads Units2; the other six labels share Units12, so changing
			// that key changes all six at once.
			frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
			frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

			//重新设置控件坐标，让界面更美观一些
			frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
			// The Y positions are fixed values, but the grpPrice2 height is reduced relative to
			// its current value, so calling this method twice on one form would shrink the group
			// twice.
			frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
			frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150; 
			frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
			frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

			// The price-length selector is hidden, yet its SelectedIndex is still set below, so
			// the form carries index 1 and the user cannot change it.
			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;

			//将单价类型设为分时设价。
			frmPriceDef.cboPriceLen.SelectedIndex = 1;
		}


		/// <summary>
		/// 检查单价设定页面的单价数据合法性。
		/// </summary>
		/// <param name="frmPriceDef">单价设定的页面。</param>
		/// <returns>数据是否正确。</returns>
		public override bool CheckText(App.View.frmPriceDef frmPriceDef)
		{
			// Checks run in a fixed order: Price1 at most 999.999, Base2 not blank, Price2 at most
			// 999.999, Ton1 at most 9999, Price2 not zero. The first failure shows its message and
			// returns false, so later fields are not examined; for example, Price1 "1000" fails
			// here even when Price2 is also 0.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
			{
					
				// The limit is appended to the INI message text, so the message must read
				// naturally when followed by the number.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5")+"999.999", "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// Base2 is tested only for being blank after trimming, so a whitespace-only entry
			// counts as blank; its numeric range is not checked here.
			if(frmPriceDef.txtBase2.Text.Trim().Length<=0)
			{
					
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			
			if(double.Parse(frmPriceDef.txtPrice2.Text)>999.999)
			{
					
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8")+"999.999", "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			
			if(double.Parse(frmPriceDef.txtTon1.Text)>9999.0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6")+"9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// Together with the earlier bound, Price2 must lie above 0 and at most 999.999; Price1
			// gets no lower check in this method.
			if(double.Parse(frmPriceDef.txtPrice2.Text)==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;

		}

		/// <summary>
		/// 格式化单价设定的实体类
		/// </summary>
		/// <param name="clsPrice">单价设定的实体类</param>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Each value is rounded by formatting and reparsing, and the results are written back
			// into the entity passed in. F3 keeps three decimals, e.g. 1.23456 becomes "1.235" and
			// then 1.235; Ton1 uses F0, e.g. 12.6 becomes 13. Formatting and parsing both use the
			// current culture, so the round trip is consistent.
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F3"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
			clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
			clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F3"));

	
		}	


		/// <summary>
		/// 检查输入按键的合法性。
		/// </summary>
		/// <param name="frmPriceDef">单价设定的页面。</param>
		/// <param name="txtTextBox">输入按键的文本框对象。</param>
		/// <returns>检查是否通过。</returns>
		public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
		{
			// Boxes are matched by Name, not by reference, and a true result from CheckBit rejects
			// the key. Bases and other charges use 3 and Ton1 uses 0, the same numbers as the
			// F3/F0 formats in FormatEntity. Any other box, including Price1 and Price2, falls
			// through to true.
			if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 3)) return false;
			}		
			if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 3)) return false;								
			}				
			if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 0)) return false;												
			}				
			if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 3)) return false;												
			}				
			if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 3)) return false;												
			}				

			// Reached when no listed box matched or when CheckBit allowed the key.
			return true;
		}
				

		#endregion

		#region 客户设定块
		/// <summary>
		/// 设置客户设定画面样式。
		/// </summary>
		/// <param name="frmAccountDef">客户设定的页面。</param>
		public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
		{
			// The base layout is applied first, so every setting below overrides it.
			base.SetViewForm (frmAccountDef);

			frmAccountDef.cboMeterNum.Items.Clear();

			//在周期下拉框里面显示月周期
			frmAccountDef.cboBlock.Items.Clear();
			// The block combo gets exactly one entry and is disabled below. CheckText converts its
			// SelectedIndex into AK_Block with +1, so the stored block depends on whether this
			// entry is selected.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());

			//如果还没有这个账户类型时，设置一些必要的数据。
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				// When txtId has no AK_Id row, the kind is new. It is prefilled with default
				// prompt, system code and password, the password is shown unmasked ('\0' turns
				// masking off), and the name is copied from the meter-kind combo.
				frmAccountDef.txtWeakPrompt.Text = "10";
				frmAccountDef.txtSysCode.Text = "7781";
				frmAccountDef.txtSysPsw.Text = "87654321";
				frmAccountDef.txtSysPsw.PasswordChar = '\0';
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}
			else
			{
				// An existing kind shows its password masked and locked. The system code stays
				// editable because it is enabled further down.
				frmAccountDef.txtSysPsw.PasswordChar = '*';
				frmAccountDef.txtSysPsw.Enabled = false;
			}

			//设置单位
			frmAccountDef.cboBlock.Enabled = false;
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");

			// PasswordChar '-' masks these disabled boxes, so limit, stored amount, strong prompt
			// and level are neither readable nor editable here. Only txtOverFlat and txtSysCode
			// are left enabled among the amount and system fields.
			frmAccountDef.txtLimitAmount.PasswordChar = '-';
			frmAccountDef.txtLimitAmount.Enabled = false;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");

			frmAccountDef.txtStoredAmount.PasswordChar = '-';
			frmAccountDef.txtStoredAmount.Enabled = false;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");

			// The weak prompt stays visible but disabled, so for a new kind the default filled in
			// above cannot be changed on this screen.
			frmAccountDef.txtWeakPrompt.Enabled = false;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");

			frmAccountDef.txtOverFlat.Enabled = true;
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");

			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled = false;
			// The level unit is blanked because the level box itself is masked and disabled.
			frmAccountDef.lblEleLevelUnits.Text = "";

			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled = false;
			// The max-amount label, unit and box are hidden entirely rather than masked.
			frmAccountDef.lblMaxAmount.Visible = false;

			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;

			frmAccountDef.txtSysCode.Enabled = true;

			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
		}
	

		/// <summary>
		/// 检查客户设定页面上的数据合法性。
		/// </summary>
		/// <param name="frmAccountDef">客户设定的页面。</param>
		/// <returns>数据是否正确。</returns>
		public override bool CheckText(App.View.frmAccountDef frmAccountDef)
		{
			// The parallel arrays build two conditions: AK_MeterId in (45) and AK_Block = block
			// index + 1. The connector array has its last entry empty because nothing follows the
			// last condition. For example, SelectedIndex 0 gives AK_Block "1", and no selection
			// (-1) gives "0".
			string[] strTemp = {"AccountKind"};
			string[] strFields = {"AK_MeterId", "AK_Block"};
			string[] strValues = {"(45)", (frmAccountDef.cboBlock.SelectedIndex+1).ToString()};
			string[] strAndOrs = {"and", ""};
			string[] strOps = {" in ", "="};

			//如果新增时用了相同的表号记录则不能继续。
			if (!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			
				if (m_clsDbOperate.CheckRecord(strTemp,strFields,strOps,strValues,strAndOrs))
				{
					// The outer if has no braces, so the inner if is its whole body. This
					// duplicate check therefore runs only for a new account kind, and editing an
					// existing kind skips it.
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}

			// Next comes OverFlat at most 9999, then SysCode not empty and at most 9999, then
			// SysPsw not empty and exactly 8 characters. For example, a 7-character password
			// passes the emptiness test and fails the length test with Message14.
			if(double.Parse(frmAccountDef.txtOverFlat.Text)>9999.0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8")+"9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmAccountDef.txtSysCode.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(int.Parse(frmAccountDef.txtSysCode.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12")+"9999", "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// The empty check comes before the length check, so a blank password gets its own
			// message. The length counts characters, while GetCardEntity later int.Parses
			// AK_SysPsw and FillView prints it with D8.
			if(frmAccountDef.txtSysPsw.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmAccountDef.txtSysPsw.Text.Length!=8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;

		}

		/// <summary>
		/// 格式化客户设定的实体类。
		/// </summary>
		/// <param name="clsAccountKind">客户设定的实体类</param>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// OverFlat is rounded to a whole number by formatting with F0 and reparsing, e.g. 12.6
			// becomes 13. This matches the 0 passed to CheckBit for txtOverFlat.
			clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
	
		}
		
		
		/// <summary>
		/// 检查输入按键的合法性。
		/// </summary>
		/// <param name="frmAccountDef">客户设定的页面。</param>
		/// <param name="txtTextBox">输入按键的文本框对象。</param>
		/// <returns>检查是否通过。</returns>
		public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
		{						
			// Only txtOverFlat is filtered, with 0 as the CheckBit argument; every other box
			// accepts any key.
			if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 0)) return false;												
			}				
			return true;
		}
		
				
		#endregion

		#region 卡片购电块
		/// <summary>
		/// 设置客户购电画面样式。
		/// </summary>
		/// <param name="frmSellDef">客户购电的页面。</param>
		public override void SetFormView(App.View.frmSellDef frmSellDef)
		{
			// The base layout runs first. ListView.Clear then removes both items and columns, so
			// the columns are rebuilt on every call.
			base.SetFormView (frmSellDef);

			//初始化列表。
			frmSellDef.lstvAccount.Clear();

			//获取客户Id。
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
	
			//获取账户类型Id
			int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			//设置列表的各标题及宽度。
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(), 80);
			// The eight columns are added in the same order the sub-items are filled below. The
			// balance and total-amount headers get the Units1 or Units2 label appended.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units1"), 130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(), 100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_StallStatus").Trim(), 80);
			
			// Selects all columns from UserInfo, Account and Price using parallel arrays. The
			// pairs are U_Id with AC_UserId, AC_PriceId with P_Id, P_AccKindId with the account
			// kind, U_Id with this user, and AC_Enabled with 1. All are joined by "and", and the
			// last connector is empty.
			string[] strTemp = {"*"};
			string[] strTables = {"UserInfo", "Account","Price"};
			string[] strFields = {
										  "U_Id", 
										  "AC_PriceId", 
										  "P_AccKindId", 
										  "U_Id", 
										  "AC_Enabled"
									  };
			string[] strValues = {
										 "AC_UserId",
										 "P_Id",
										 iAccKindId.ToString(),
										 iUserId.ToString(),
										 "1"
									  };
			string[] strPreds = {"and","and","and","and",""};
			string[] strOps = 	  {"=","=","=","=","="};
			string strOrderBy = "order by U_Id";
			using (DbDataReader objDataReader = m_clsDbOperate.GetRecord(strTables,strTemp,strFields,strOps,strValues,strPreds,strOrderBy))
			{
			// Only the first row read is shown, even when the query returns several.
			if (objDataReader.Read())
			{
				// The Tag keeps the raw brush-flag number while the cell shows its name.
				ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)objDataReader["AC_BrushFlag"]).Trim());
				item.Tag = (int)objDataReader["AC_BrushFlag"];
				// The balance is shown with two decimals, the meter number zero-padded to 7 digits
				// (42 becomes "0000042"), and the total amount with one decimal.
				item.SubItems.Add(double.Parse(objDataReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
				item.SubItems.Add(int.Parse(objDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
				item.SubItems.Add(double.Parse(objDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
				item.SubItems.Add(AccountEntityCtr.MotStatusToName((int)objDataReader["AC_MotStatus"]).Trim());
				item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)objDataReader["AC_OverFlat"]).Trim());
				item.SubItems.Add(AccountEntityCtr.ElectricToName((int)objDataReader["AC_Electric"]).Trim());
				// The last column, headed StallStatus, is filled from AC_OtherFlag through
				// MotFlagToName.
				item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)objDataReader["AC_OtherFlag"]).Trim());
			}
				
		}
		
			// The amount box is shown but disabled and the amount combo is hidden. The user enters
			// money only, and CardLeave reads it back.
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = false;
			frmSellDef.txtMoney.Enabled = true;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
		}
		
		/// <summary>
		/// 读表之前的自定义检查。
		/// </summary>
		/// <param name="frmSellDef">客户购电的页面。</param>
		/// <param name="clsCardEntity">卡片的实体类。</param>
		/// <returns>是否符合检查规定。</returns>
		public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			// Only a card reporting kind 0, which FillView labels NewCard, passes. Every other
			// kind is refused, including kind 1 written by GetCardEntity.
			if(clsCardEntity.m_iCardKind!=0)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// 检查客户购电页面上的数据合法性。
		/// </summary>
		/// <param name="frmSellDef">客户购电的页面。</param>
		/// <returns>数据是否正确。</returns>
		public override bool CheckText(App.View.frmSellDef frmSellDef)
		{
			
			// Money may have at most iDotPos = 2 digits after a ',' or '.'. Trace: "12.345" trims
			// to length 6, limit 6-2-1 = 3, '.' at index 2 is below 3, so it is rejected. "12.34"
			// gives limit 2, and index 2 is not below 2, so it is accepted. Text with no separator
			// gives -1 and fails the >= 0 test, so it passes.
			int iDotPos = 2;

			if(frmSellDef.txtMoney.Text.IndexOf(',')<frmSellDef.txtMoney.Text.Trim().Length-iDotPos-1
				&&frmSellDef.txtMoney.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18")+iDotPos.ToString()
					+m_clsIniFile.ReadFile("Units", "Units6"),
					"",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtMoney.Text.IndexOf('.')<frmSellDef.txtMoney.Text.Trim().Length-iDotPos-1
				&&frmSellDef.txtMoney.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18")+iDotPos.ToString()
					+m_clsIniFile.ReadFile("Units", "Units6"),
					"",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// The upper bound is 999.99; no lower bound is checked in this method.
			if(double.Parse(frmSellDef.txtMoney.Text.Trim())>999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19")+"999.99",
					"",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			

			return true;
		}

		/// <summary>
		/// 根据界面，获取开卡实体类。
		/// </summary>
		/// <param name="frmSellDef">客户购电的页面。</param>
		/// <param name="clsDetailEntity">客户购电流水实体类</param>
		/// <param name="iMeterNo">表号</param>
		/// <returns>卡片实体类。</returns>
		public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			// Kind 1 is the code FillView labels UserCard.
			CardEntity clsCardEntity = new CardEntity();
			
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;
			// The system password is looked up by account-kind name, quoted through ToDbString,
			// with "-1" passed as the default value to GetFieldValue.
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Name","=",
				m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
				"-1").Trim());
			// The money and both saving counters come from the sale record the caller prepared.
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = clsDetailEntity.TotalSavingNo;

			// Only Price1, Price2 and Ton1 go on the card, the same tier fields CheckText
			// validates. If no price row is read, they keep the values a new CardEntity starts
			// with.
			int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

			using (DbDataReader objDataReader = m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if (objDataReader.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(objDataReader["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(objDataReader["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(objDataReader["P_Ton1"].ToString().Trim());
					
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// 生成新表号
		/// </summary>
		/// <param name="frmSellDef">客户购电的页面。</param>
		/// <returns>新表号。</returns>
		public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
		{
			// rnd.Next(25) returns 0 to 24, so iRandNum is a multiple of 2000 from 0 to 48000; for
			// example, 7 gives 14000. It is passed to GetMaxValue, and one is added to the
			// returned value to give the new meter number.
			Random rnd = new Random();
			int iRandNum = rnd.Next(25)*2000;

			return (int)(m_clsDbOperate.GetMaxValue("Account","AC_MeterNo", iRandNum))+1;
		}

		/// <summary>
		/// 计算卡里的余额
		/// </summary>
		/// <param name="frmSellDef">客户购电的页面。</param>
		/// <returns>计算余额。</returns>
		public override double CardLeave(App.View.frmSellDef frmSellDef)
		{
			// The whole entered amount is taken as the card balance, parsed from the trimmed money
			// box that CheckText validated.
			return double.Parse(frmSellDef.txtMoney.Text.Trim());
		}

		/// <summary>
		/// 获取账户实体类。
		/// </summary>
		/// <param name="clsCardEntity">卡片的实体类。</param>
		/// <param name="iAccKindId">账户类Id。</param>
		/// <returns>账户实体类</returns>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,  int iAccKindId)
		{
			// Step one finds the user of the enabled account whose AC_MeterNo equals the card's
			// meter number; UserId becomes -1 when no row is read.
			AccountEntity clsAccountEntity =  new AccountEntity();
			
			using (DbDataReader objDataReader = m_clsDbOperate.GetRecord("Account","AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
			{
				if (objDataReader.Read())
				{
					clsAccountEntity.UserId = int.Parse(objDataReader["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId = -1;
				}
			}
			// Step two uses the same joined conditions as SetFormView, but with the user found
			// above, to read AC_Id and P_Id. Each gets the "-1" default when nothing matches.
			string[] strTables = {"UserInfo", "Account","Price"};
			string[] strFields = {
				"U_Id", 
				"AC_PriceId", 
				"P_AccKindId", 
				"U_Id", 
				"AC_Enabled"
			};
			string[] strValues = {
				"AC_UserId",
				"P_Id",
				iAccKindId.ToString(),
				clsAccountEntity.UserId.ToString(),
				"1"
			};
			string[] strPreds = {"and","and","and","and",""};
			string[] strOps = 	  {"=","=","=","=","="};
			
			clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTables, "AC_Id", strFields,strOps,strValues,strPreds,"-1"));
			clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTables, "P_Id", strFields,strOps,strValues,strPreds,"-1"));
	
			clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

			// Step three loads the stored status fields of that account. If no row is read, these
			// fields keep the entity's initial values.
			using (DbDataReader objDataReader = m_clsDbOperate.GetRecord("Account","*", "AC_Id","=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
			{
				if (objDataReader.Read())
				{
					clsAccountEntity.MotStatus = (int)objDataReader["AC_MotStatus"];
					clsAccountEntity.OverFlat = (int)objDataReader["AC_OverFlat"];
					clsAccountEntity.Electric = (int)objDataReader["AC_Electric"];
					clsAccountEntity.TotalAmount = double.Parse(objDataReader["AC_TotalAmount"].ToString());
					clsAccountEntity.OtherFlag = (int)objDataReader["AC_OtherFlag"];
					clsAccountEntity.Enabled = (int)objDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn = objDataReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode = double.Parse(objDataReader["AC_StartCode"].ToString());

				}
			}
			
			// Step four lets the card's return flag choose the data source. With flag 1, status,
			// total amount and other flag come from the card's read block and override the stored
			// values, and the balance becomes 0. Otherwise the stored status is kept and the
			// balance is the money written to the card.
			clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

			if (clsAccountEntity.BrushFlag == 1)
			{            
				
				clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
				clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
				clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
				clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;

				clsAccountEntity.CardLeave = 0;

			}
			else
			{
				clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
			}
			return clsAccountEntity;

		}
		
		#endregion

		#region 编码器块

		/// <summary>
		/// 设置编码器操作界面上部的一个区域的一些控件。
		/// </summary>
		/// <param name="frmCardDef">编码器操作界面。</param>
		public override void SetViewForm(App.View.frmCardDef frmCardDef)
		{
			// The price-kind selector and query count are shown, and the card list is moved down
			// 25 pixels; each call moves it another 25.
			base.SetViewForm (frmCardDef);

			frmCardDef.lblPriceKind.Visible = true;
			frmCardDef.cboPriceKind.Visible = true;
		
			frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y+25);
			frmCardDef.lblCheckCount.Visible = true;
			frmCardDef.nudCheckCount.Visible = true;
			frmCardDef.lblCheckCount.Text = m_clsIniFile.ReadFile("frmCardDef", "lblDemoCount").Trim()+
				m_clsIniFile.ReadFile("Units", "Unit1").Trim();
			// The query count is capped at 99, which bounds m_iQueryCount in GetCardEntity.
			frmCardDef.nudCheckCount.Maximum = new decimal (99);
			// Nine card types are added in a fixed order. GetCardEntity's switch and CheckText's
			// index-1 test depend on this order, so inserting or moving an item requires updating
			// both.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "DemoCard").Trim());

			// After the nine adds this is true whenever any item was added, so the first entry
			// (new card) is preselected.
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}
			// The price combo is refilled with the names of prices whose P_AccKindId matches the
			// kind shown in txtAccountKind, ordered by P_Id.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			
			frmCardDef.cboPriceKind.Items.Clear();
			using (DbDataReader objDataReader = m_clsDbOperate.GetRecord("Price","P_Name", "P_AccKindId","=", iAccKindId.ToString(), "order by P_Id"))
			{
				while (objDataReader.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(objDataReader["P_Name"].ToString().Trim());
				}
			}
		}
		
		/// <summary>
		/// 检查编写卡操作界面的必要的数据合法性。
		/// </summary>
		/// <param name="frmCardDef">编码器操作界面。</param>
		/// <returns>数据是否合法。</returns>
		public override bool CheckText(App.View.frmCardDef frmCardDef)
		{
			
			//如果是设置卡，需要选择单价
			if(frmCardDef.cboCardKind.SelectedIndex==1&&frmCardDef.cboPriceKind.SelectedIndex<0)
			{
				// Index 1 is the SetCard entry in the order built by SetViewForm, and
				// GetCardEntity copies price data onto that kind, so a price must be chosen.
				MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}


		/// <summary>
		/// 根据编写卡操作界面上面的信息，获取卡片的实体类，用于判断卡片的合法性或者读取卡片里的信息。
		/// </summary>
		/// <param name="frmCardDef">编码器操作界面。</param>
		/// <returns>卡片实体类。</returns>
		public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
		{
			// Builds a card from the screen and the database, to be written or compared with a
			// card that was read.
			CardEntity clsCardEntity = new CardEntity();
			
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

			// Four AccountKind fields are read by account-kind id, one query each, with "-1"
			// passed as the default for every field.
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Id","=",
				iAccKindId.ToString(),
				"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",
				iAccKindId.ToString(),
				"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",
				iAccKindId.ToString(),
				"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(
				m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",
				iAccKindId.ToString(),
				"-1").Trim());

			// The date comes from dtpDate and the time from dtpTime, so the two pickers together
			// form one TimePara.
			clsCardEntity.m_clsTimePara.m_iYear = ((DateTime)frmCardDef.dtpDate.Value).Year;
			clsCardEntity.m_clsTimePara.m_iMonth = ((DateTime)frmCardDef.dtpDate.Value).Month;
			clsCardEntity.m_clsTimePara.m_iDay = ((DateTime)frmCardDef.dtpDate.Value).Day;

			clsCardEntity.m_clsTimePara.m_iHour = ((DateTime)frmCardDef.dtpTime.Value).Hour;
			clsCardEntity.m_clsTimePara.m_iMinute = ((DateTime)frmCardDef.dtpTime.Value).Minute;
			clsCardEntity.m_clsTimePara.m_iSecond = ((DateTime)frmCardDef.dtpTime.Value).Second;
			
			// The query count comes from nudCheckCount, whose maximum is set to 99 in SetViewForm.
			clsCardEntity.m_clsOtherPara.m_iQueryCount = (int)frmCardDef.nudCheckCount.Value;
			
			// Maps combo positions to card kind codes: 0→0, 1→2, 2→3, 3→4, 4→5, 5→6, 6→7, 7→10,
			// 8→9. No selection (-1) gives -1, and code 1 (user card) is never produced here.
			// FillView's cases use the same codes; for example, position 7 (ClearingCard) becomes
			// 10.
			switch (frmCardDef.cboCardKind.SelectedIndex)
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
				case 8:
					clsCardEntity.m_iCardKind = 9;
					break;
				default :
					clsCardEntity.m_iCardKind = -1;
					break;
			}
			// With an empty price name the id stays -1. Price fields are filled only if a Price
			// row with that id is read, otherwise they keep their initial values.
			int iPriceId = -1;
			if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
			{
				iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}

			using (DbDataReader objDataReader = m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if (objDataReader.Read())
				{
					clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(objDataReader["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(objDataReader["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(objDataReader["P_Price2"].ToString().Trim());
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// 把从卡片读取的信息填写在界面上。
		/// </summary>
		/// <param name="frmCardDef">编码器操作界面。</param>
		/// <param name="clsCardEntity">卡片实体类。</param>
		public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			// The list is cleared, then one row shows the card-kind label; kinds 2, 7 and 9 add
			// rows with the card's values. The codes match GetCardEntity's mapping plus 1 for user
			// cards, and any other code shows UnknowCard.
			frmCardDef.lstvCardInfo.Items.Clear();
			switch (clsCardEntity.m_iCardKind)
			{
				case 0:
					// The item variable declared in case 0 is reused by the later cases because
					// all switch sections share one scope.
					ListViewItem item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
				case 1:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				case 2:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
					
					// A set card shows the password zero-padded to eight digits (1234 becomes
					// "00001234"), the thresholds with no decimals, the prices with three
					// decimals, and Ton1 with no decimals followed by Units2.
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")+m_clsIniFile.ReadFile("Units", "Units1").Trim());

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units", "Units1").Trim()); 
					
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
					item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F3")+m_clsIniFile.ReadFile("Units", "Units1").Trim());
					
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
					item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0")+m_clsIniFile.ReadFile("Units", "Units2").Trim());

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
					item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F3")+m_clsIniFile.ReadFile("Units", "Units1").Trim());

					break;
				case 3:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
					break;
				case 4:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
					
					break;
				case 5:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
					break;
				case 6:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
					break;
				case 7:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

					// A time card lists each date and time part as an unpadded number under the
					// Units21 to Units26 labels.
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				case 10:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

					break;
				case 9:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "DemoCard").Trim());

					// A demo card shows its query count under the same label used for the count
					// selector.
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("frmCardDef", "lblDemoCount").Trim());
					item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_iQueryCount.ToString());
					break;
				default:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
			}
		}
		#endregion

		/// <summary>
		/// 返回单位。
		/// </summary>
		/// <returns>单位。</returns>
		public override string GetUnits()
		{
			// Units2 is the same key used for the ton label and the sales amount unit.
			return m_clsIniFile.ReadFile("Units", "Units2").Trim();
		}

		/// <summary>
		/// 格式化金额。
		/// </summary>
		/// <param name="dValue">未格式化的金额。</param>
		/// <returns>格式化的金额。</returns>
		public override string FormatAmount(double dValue)
		{
			// Two decimals in the current culture, e.g. 3.456 becomes "3.46".
			return dValue.ToString("F2");
		}
	}
}
