/*
 * Adapts the shared price, account-kind, sale and card forms to one meter family, which several
 * queries pick out by the AccountKind meter-id list (1,2,3,4,18,41,58,61) and by a card block
 * number 1 to 4 stored in AK_Block. Each form gets a view-setup override and a CheckText override
 * that shows a message and returns false on the first failed rule; the price and account-kind
 * forms also get a FormatEntity override that rounds values before saving. During a sale,
 * GetCardEntity divides the form amount by 100 into the block's write area, and GetAccountEntity
 * multiplies card amounts by 100 again. The block read from AccountKind decides which of the
 * card's four parameter areas is written or read, so account kind, card and account must agree on
 * it. Texts come from the INI file through m_clsIniFile and data through m_clsDbOperate, both
 * base-class fields.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
	/// <summary>
	/// Meter_YA868 的摘要说明。
	/// </summary>
	public class Meter_YA868:Meter_Base
	{
		/// <summary>
		/// 功能摘要:价格界面设置
		/// </summary>
		/// <param name="frmPriceDef">价格窗体</param>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			// Only the first price group is used for this meter, so the second price group, the
			// date group and the level group are hidden.
			frmPriceDef.grpPrice2.Visible=false;
			frmPriceDef.grpDate.Visible=false;
			frmPriceDef.grpEleLevel.Visible=false;

			// All four unit labels read the same Units15 key, so every price value on this form
			// carries one unit.
			frmPriceDef.lblOtherUnits1.Text=m_clsIniFile.ReadFile("Units","Units15").Trim();
			frmPriceDef.lblOtherUnits2.Text=m_clsIniFile.ReadFile("Units","Units15").Trim();
			frmPriceDef.lblPriceUnits1.Text=m_clsIniFile.ReadFile("Units","Units15").Trim();
			frmPriceDef.lblBaseUnits1.Text=m_clsIniFile.ReadFile("Units","Units15").Trim();
			// The remaining group is moved up to y=100 and both buttons to y=400 to close the
			// space left by the hidden groups; X positions are kept.
			frmPriceDef.grpPrice1.Location=new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100); 
			frmPriceDef.btnOk.Location=new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
			frmPriceDef.btnCancel.Location=new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);

			// The price-length selector is hidden, but index 0 is still selected, so code that
			// later reads it sees the first entry instead of no selection.
			frmPriceDef.lblPriceLen.Visible=false;
			frmPriceDef.cboPriceLen.Visible=false;
			frmPriceDef.cboPriceLen.SelectedIndex=0;

		}

		/// <summary>
		/// 功能摘要:检查输入的数据是否合法
		/// </summary>
		/// <param name="frmPriceDef">价格窗体</param>
		/// <returns>-t-为通过检查;-f-没有通过检查</returns>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// Only the first price is range-checked, against the same three-decimal ceiling that
			// FormatEntity rounds to; the limit is appended to the INI message so the user sees
			// it.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
			{
				MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 功能摘要:实体类转换
		/// </summary>
		/// <param name="clsPrice">价格实体类</param>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Rounds each value by formatting it with three decimals and parsing it back, e.g.
			// 1.23456 becomes "1.235" and then 1.235, so saved prices match the precision that
			// CheckInputKey allows.
			clsPrice.Base1=double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Other1=double.Parse(clsPrice.Other1.ToString("F3"));
			clsPrice.Other2=double.Parse(clsPrice.Other2.ToString("F3"));
			clsPrice.Price1=double.Parse(clsPrice.Price1.ToString("F3"));
		}

		/// <summary>
		/// 功能摘要:检查中文输入法输入的数据
		/// </summary>
		/// <param name="frmPriceDef">价格窗体</param>
		/// <param name="txtTextBox">文本框对象</param>
		/// <returns>正确-false;错误-true</returns>
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			// The return value is inverted: false means accepted. It is false only when the box is
			// one of the three listed and CheckBit returns true for three digits. Any other box,
			// or a listed box that CheckBit rejects, falls through to true.
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,3))
				{
					return false;
				}
			}//更改容量电费

			if(frmPriceDef.txtOther1.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,3))
				{
					return false;
				}
			}//峰电价

			if(frmPriceDef.txtOther2.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,3))
				{
					return false;
				}
			}//谷电价

			//否则
			return true;
		}

		/// <summary>
		/// 功能摘要:用户界面设置
		/// </summary>
		/// <param name="frmAccountDef">用户窗体</param>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			//公用设置
			base.SetViewForm(frmAccountDef);
			//特殊化界面控制
			frmAccountDef.cboMeterNum.Items.Clear();
			// The four block entries are added in order, so SelectedIndex 0 to 3 stands for
			// AK_Block 1 to 4; CheckText relies on this when it uses SelectedIndex+1.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num3").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num4").Trim());

			// Reads the first account kind of this meter family by AK_Id. If one exists, its
			// password is shown padded to eight digits (1234 becomes "00001234"), masked and
			// locked, so every further kind of this family takes over the first kind's password.
			using(DbDataReader dbDataReader=m_clsDbOperate.GetRecord("AccountKind","*","AK_MeterId"," in ","(1,2,3,4,18,41,58,61)","order by AK_Id"))
			{
				if(dbDataReader.Read())
				{
					frmAccountDef.txtSysPsw.Text=((int)dbDataReader["AK_SysPsw"]).ToString("D8").Trim();
					frmAccountDef.txtSysPsw.PasswordChar='*';
					frmAccountDef.txtSysPsw.Enabled=false;
				}
				else
				{
					//默认值
					frmAccountDef.txtSysPsw.Text="87654321";
					// With no account kind of this family yet, the default password is shown
					// unmasked and editable, since this becomes the first kind's password.
					frmAccountDef.txtSysPsw.PasswordChar='\0';
					frmAccountDef.txtSysPsw.Enabled=true;
				}
			}


			// An existing AK_Id means the record is being edited: its block can no longer change.
			// For a new record the block is selectable and the limit, system code and name get
			// starting values.
			if(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				//修改记录情况下
				frmAccountDef.cboBlock.Enabled=false;
			}
			else
			{
				//保存记录情况下
				frmAccountDef.cboBlock.Enabled=true;
				// These starting values stay within the CheckText limits: 9999 is the largest
				// limit amount accepted and 7781 is below the 9999 system-code ceiling.
				frmAccountDef.txtLimitAmount.Text="9999";
				frmAccountDef.txtSysCode.Text="7781";
				frmAccountDef.txtName.Text=frmAccountDef.cboMeterKind.Text.Trim();
			}

			// Every amount field on this form shares the Units28 label and stays editable.
			frmAccountDef.lblLimitAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units28");
			frmAccountDef.txtLimitAmount.Enabled=true;

			frmAccountDef.lblStoredAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units28");
			frmAccountDef.txtStoredAmount.Enabled=true;

			frmAccountDef.lblWeakPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units28");
			frmAccountDef.txtWeakPrompt.Enabled=true;

			frmAccountDef.lblOverFlatUnits.Text=m_clsIniFile.ReadFile("Units","Units28");
			frmAccountDef.txtOverFlat.Enabled=true;

			frmAccountDef.lblStrongPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units28");
			// The strong-prompt and level boxes are masked with '-' and disabled, so their values
			// are neither shown nor entered for this meter.
			frmAccountDef.txtStrongPrompt.PasswordChar='-';
			frmAccountDef.txtStrongPrompt.Enabled=false;

			frmAccountDef.lblEleLevelUnits.Text="";
			frmAccountDef.txtEleLevel.PasswordChar='-';
			frmAccountDef.txtEleLevel.Enabled=false;

			// The maximum-amount row and the meter-number selector are hidden after being cleared
			// above, so this form never offers a meter number for this meter.
			frmAccountDef.lblMaxAmount.Visible=false;
			frmAccountDef.lblMaxAmountUnits.Visible=false;
			frmAccountDef.txtMaxAmount.Visible=false;

			frmAccountDef.txtSysCode.Enabled=true;

			frmAccountDef.cboMeterNum.Visible=false;
			frmAccountDef.lblMeterNum.Visible=false;
		}

		/// <summary>
		/// 功能摘要:检查输入的数据是否合法
		/// </summary>
		/// <param name="frmAccountDef">用户窗体</param>
		/// <returns>-t-为通过检查;-f-没有通过检查</returns>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			// The five arrays are read by position as one condition list: AK_MeterId in the family
			// list, and AK_Block = selected block. "and" joins the first condition to the second,
			// and the last logic entry is empty because nothing follows.
			string[] usTableNames={"AccountKind"};
			string[] usFieldNames={"AK_MeterId","AK_Block"};
			string[] usValues={"(1,2,3,4,18,41,58,61)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()};
			string[] usLogics={"and",""};
			string[] usRelations={" in ","="};
			// Applies only to a new record (AK_Id not yet stored): it is refused when another kind
			// of this family already holds the chosen block. Records created through this form
			// therefore keep one kind per block.
			if((!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
				&&(m_clsDbOperate.CheckRecord(usTableNames,usFieldNames,usRelations,usValues,usLogics)))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			// The limit amount may reach 9999, while stored amount, weak prompt and overdraft stop
			// at 99; each limit is appended to its message.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			if(double.Parse(frmAccountDef.txtStoredAmount.Text)>99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			if(double.Parse(frmAccountDef.txtOverFlat.Text)>99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			// The system code must be non-empty before int.Parse runs on it; the 9999 ceiling
			// matches the four-digit D4 display in FillView.
			if(frmAccountDef.txtSysCode.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			if(int.Parse(frmAccountDef.txtSysCode.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			// The empty check runs first so that a blank password gets its own message before the
			// eight-character rule, which matches the D8 form used for reading and display.
			if(frmAccountDef.txtSysPsw.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			if(frmAccountDef.txtSysPsw.Text.Length!=8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			return true;
		}

		/// <summary>
		/// 功能摘要:实体类转换
		/// </summary>
		/// <param name="clsAccountKind">参数类实体类</param>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// F0 rounding keeps these four amounts whole numbers, matching the zero-digit CheckBit
			// calls in CheckInputKey, e.g. 12.6 is saved as 13.
			clsAccountKind.LimitAmount=double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount=double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
			clsAccountKind.WeakPrompt=double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat=double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}

		/// <summary>
		/// 功能摘要:检查中文输入法输入的数据
		/// </summary>
		/// <param name="frmAccountDef">用户界面</param>
		/// <param name="txtTextBox">文本框对象</param>
		/// <returns>正确-false;错误-true</returns>
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			// Same inverted result as the price overload: false means the key is accepted. The
			// four amount boxes are checked with zero digits; any other box returns true.
			if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}//购电限值

			if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}//剩余电费预存值

			if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}//剩余电费报警值

			if(frmAccountDef.txtOverFlat.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}//透支金额

			return true;
		}

		/// <summary>
		/// 功能摘要:售电界面设置
		/// </summary>
		/// <param name="frmSellDef">售电窗体</param>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// The base setup runs first so the list view and amount controls below override
			// whatever it set.
			base.SetFormView(frmSellDef);
			//gpgAccount初始化
			frmSellDef.lstvAccount.Clear();

			// txtUserId must hold an integer here; the user id and the account kind chosen on the
			// form restrict the query below to one user's accounts of that kind.
			int iUserId=int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccountKind=AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			// Eight columns are added in the same order as the sub-items filled below; changing
			// one list needs the same change in the other.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units9").Trim(),130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units9").Trim(),150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_StallStatus").Trim(),80);
			// Parallel arrays read by position: U_Id=AC_UserId, AC_PriceId=P_Id, P_AccKindId=kind
			// id, U_Id=user id and AC_Enabled=1. The first three values are column names, so they
			// join the three tables and the last two filter them.
			string[] usAccountColums={"*"};
			string[] usAccountTables={"UserInfo","Account","Price"};	
			string[] usAccountFields={"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};	
			string[] usAccountValues={"AC_UserId","P_Id",iAccountKind.ToString(),iUserId.ToString(),"1"};
			string[] usAccountLogics={"and","and","and","and",""};
			string[] usAccountRelation={"=","=","=","=","="};

			string usOrderBy="order by U_Id";

			using(DbDataReader dbDataReader=m_clsDbOperate.GetRecord(usAccountTables,usAccountColums,usAccountFields,usAccountRelation,usAccountValues,usAccountLogics,usOrderBy))
			{
				// Only the first matching row is shown; with no enabled account the list stays
				// empty after its columns are added.
				if(dbDataReader.Read())
				{
					ListViewItem lsvItem=frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbDataReader["AC_BrushFlag"]).Trim());
					// The raw brush-flag number is kept in Tag, because the item text holds only
					// its display name.
					lsvItem.Tag=(int)dbDataReader["AC_BrushFlag"];
					// Amounts are shown with no decimals and the meter number padded to seven
					// digits, e.g. 123 becomes "0000123".
					lsvItem.SubItems.Add(double.Parse(dbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
					lsvItem.SubItems.Add(int.Parse(dbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
					lsvItem.SubItems.Add(double.Parse(dbDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
					lsvItem.SubItems.Add (AccountEntityCtr.MotStatusToName((int)dbDataReader["AC_MotStatus"]).Trim());
					lsvItem.SubItems.Add (AccountEntityCtr.OverFlatToName((int)dbDataReader["AC_OverFlat"]).Trim());
					lsvItem.SubItems.Add (AccountEntityCtr.ElectricToName((int)dbDataReader["AC_Electric"]).Trim());
					// The last column, headed by AC_StallStatus, is filled from AC_OtherFlag
					// through MotFlagToName.
					lsvItem.SubItems.Add (AccountEntityCtr.MotFlagToName((int)dbDataReader["AC_OtherFlag"]).Trim());
				}
			}

			// The sale is entered as an amount in the text box; the money box is disabled and the
			// amount combo hidden, so CardLeave and CheckText read txtAmount alone.
			frmSellDef.txtAmount.Visible=true;
			frmSellDef.txtAmount.Enabled=true;
			frmSellDef.txtMoney.Enabled=false;
			frmSellDef.cboAmount.Visible=false;
			frmSellDef.lblAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units9");
		}

		/// <summary>
		/// 功能摘要:检查购电时选择用户类型的规则
		/// </summary>
		/// <param name="frmSellDef">售电窗体</param>
		/// <param name="clsCardEntity">卡片类实体类</param>
		/// <returns>可进行新购电-true;否则-false</returns>
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			// The six parallel conditions join UserInfo, Account, Price and AccountKind and keep
			// only this user's enabled accounts whose kind belongs to this meter family.
			int iUserId=int.Parse(frmSellDef.txtUserId.Text.Trim());
			string usColumnName="AC_MeterNo";
			//若为建户售电
			string[] usTableNames={"UserInfo","Account","Price","AccountKind"};
			string[] usFieldNames={"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"};
			string[] usValues={"AC_UserId","P_Id","AK_Id","(1,2,3,4,18,41,58,61)",iUserId.ToString(),"1"};
			string[] usLogics={"and","and","and","and","and",""};
			string[] usRelations={"=","=","="," in ","=","="};

                            
			// Card kind 0 means opening an account: it is allowed only when the user has no
			// enabled account of this family yet.
			if(clsCardEntity.m_iCardKind==0)
			{
				if(m_clsDbOperate.CheckRecord(usTableNames,usFieldNames,usRelations,usValues,usLogics))
				{
					return false;
				}
				return true;
			}//建户
			else if(clsCardEntity.m_iCardKind==1)
			{
					// Card kind 1 means a repeat purchase: the card's meter number must equal
					// AC_MeterNo of the user's enabled account. The lookup's last argument is
					// "-1", which parses to -1 when it is returned.
					if(clsCardEntity.m_iMeterNo!=int.Parse
					(m_clsDbOperate.GetFieldValue(usTableNames,usColumnName,usFieldNames,usRelations,usValues,usLogics,"-1")))
				{
					return false;
				}//不符
				return true;
			}//重购
			else
			{
				// Any other card kind is refused for a sale.
				return false;
			}//否则
		}

		/// <summary>
		/// 功能摘要:检查输入的金额
		/// </summary>
		/// <param name="frmSellDef">售电窗体</param>
		/// <returns>正确-true;错误-false</returns>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// With iDot at 0 the limit below is the last position of the trimmed text. A comma or
			// point before it is refused, e.g. "1,000" has its comma at index 1 < 4, while "100."
			// has its point at index 3, which is not below 3, and passes.
			int iDot=0;	//小数点后的位数
			int iStr=frmSellDef.txtAmount.Text.Trim().Length;
			if(frmSellDef.txtAmount.Text.IndexOf(',')<(iStr-iDot-1)&&frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}//退出循环

			if(frmSellDef.txtAmount.Text.IndexOf('.')<(iStr-iDot-1)&&frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}//退出循环
			// The limit comes from AK_LimitAmount of the account kind named on the form;
			// ToDbString turns the name into a value usable in the condition.
			double dPriceLimit=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			// The typed amount is compared against the limit times 100, e.g. a limit of 9999
			// allows at most 999900. The message shows the limit without the factor.
			if(double.Parse(frmSellDef.txtAmount.Text.Trim())>dPriceLimit*100)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dPriceLimit.ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			//判断售电金额小数位是否等于0
			int iTemp=(int)double.Parse(frmSellDef.txtAmount.Text.Trim());
			// The whole part must be a multiple of 100, e.g. 1500 passes and 1550 fails, so
			// dividing by 100 in GetCardEntity gives a whole card amount.
			if(iTemp%100!=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message67"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			return true;
        	    
		}

		/// <summary>
		/// 功能摘要:获取卡片实体类
		/// </summary>
		/// <param name="frmSellDef">售电窗体</param>
		/// <param name="clsDetailEntity">明细实体类</param>
		/// <param name="iMeterNo">表钢号</param>
		/// <returns>卡片类实体类</returns>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
		{
			// Sale cards are always built as kind 1, the kind CheckNewCard treats as a repeat
			// purchase.
			CardEntity clsCardEntity=new CardEntity();
			clsCardEntity.m_iMeterNo=iMeterNo;
			clsCardEntity.m_iCardKind=1;
			// Block and system password come from the AccountKind row whose name is on the form; a
			// block outside 1 to 4 leaves every parameter area below unset.
			clsCardEntity.m_iOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			
			if(clsCardEntity.m_iOperateBlock==1)
			{
				// The stored charge is divided by 100 for the card, e.g. 1500 becomes 15;
				// GetAccountEntity multiplies by 100 when the card is read back. The close date is
				// always written as 0.
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/100;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate=0;
			}//块1数据
			else if(clsCardEntity.m_iOperateBlock==2)
			{
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/100;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate=0;
			}//块2数据
			else if(clsCardEntity.m_iOperateBlock==3)
			{
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/100;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate=0;
			}//块3数据
			else if(clsCardEntity.m_iOperateBlock==4)
			{
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/100;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate=0;
			}//块4数据
					
			return clsCardEntity;
		}

		/// <summary>
		/// 功能摘要:取得新表钢号
		/// </summary>
		/// <param name="frmSellDef">售电窗体</param>
		/// <returns>新表钢号</returns>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			// A user who already has an enabled account of this family keeps its meter number, so
			// a re-issued card matches the meter.
			int iUserId=int.Parse(frmSellDef.txtUserId.Text.Trim());
			string[] usAccountColums={"*"};
			string[] usAccountTables={"UserInfo","Account","Price","AccountKind"};
			string[] usAccountFields={"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"};
			string[] usAccountValues={"AC_UserId","P_Id","AK_Id","(1,2,3,4,18,41,58,61)",iUserId.ToString(),"1"};
			string[] usAccountLogics={"and","and","and","and","and",""};
			string[] usAccountRelation={"=","=","="," in ","=","="};
			string usOrderBy="order by U_Id";
			using(DbDataReader dbDataReader=m_clsDbOperate.GetRecord(usAccountTables,usAccountColums,usAccountFields,usAccountRelation,usAccountValues,usAccountLogics,usOrderBy))
			{
				if(dbDataReader.Read())
				{
					return (int)dbDataReader["AC_MeterNo"];
				}//存在则返回表钢号
			}

			// Otherwise a random multiple of 2000 from 0 to 48000 (Next(25) yields 0 to 24) is
			// passed to GetMaxValue for AC_MeterNo, and one is added to the value it returns.
			Random clsRandom=new Random();
			int iPos=(clsRandom.Next(25))*2000;
			return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",iPos)+1;
		}

		/// <summary>
		/// 功能摘要:获取购电金额
		/// </summary>
		/// <param name="frmSellDef">售电窗体</param>
		/// <returns>购电金额</returns>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The amount is returned exactly as typed; CheckText has already required its whole
			// part to be a multiple of 100.
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// 功能摘要:获取帐户实体类
		/// </summary>
		/// <param name="clsCardEntity">卡片类实体类</param>
		/// <param name="iAccKindId">用户类型编号</param>
		/// <returns>帐户实体类</returns>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
		{
			AccountEntity clsAccountEntity=new AccountEntity();
			// The block of the given account kind decides which of the card's four parameter areas
			// is read below.
			int usOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
				"AK_Block","AK_Id","=",iAccKindId.ToString(),"-1"));
			// The user is found through the enabled account holding the card's meter number;
			// without one, UserId is set to -1 and the later lookups use that value.
			using(DbDataReader dbDataReader=m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(dbDataReader.Read())
				{
					clsAccountEntity.UserId=int.Parse(dbDataReader["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId=-1;
				}
			}
			
			// The account id and price id are looked up with the same join as SetFormView, limited
			// to this kind and user; "-1" is passed as the lookup's last argument.
			string[] usAccountTables={"UserInfo","Account","Price"};
			string[] usAccountFields={"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] usAccountValues={"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"};
			string[] usAccountLogics={"and","and","and","and",""};
			string[] usAccountRelation={"=","=","=","=","="};		
            			clsAccountEntity.Id=int.Parse(m_clsDbOperate.GetFieldValue(usAccountTables,"AC_Id",usAccountFields,usAccountRelation,usAccountValues,usAccountLogics,"-1"));
			clsAccountEntity.PriceId=int.Parse(m_clsDbOperate.GetFieldValue(usAccountTables,"P_Id",usAccountFields,usAccountRelation,usAccountValues,usAccountLogics,"-1"));
			clsAccountEntity.MeterNo=clsCardEntity.m_iMeterNo;

			// Stored account values are loaded first, so any field the card does not supply keeps
			// its database value.
			using(DbDataReader dbDataReader=m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by  AC_Id"))
			{
				if(dbDataReader.Read())
				{
					clsAccountEntity.MotStatus=(int)dbDataReader["AC_MotStatus"];
					clsAccountEntity.OverFlat=(int)dbDataReader["AC_OverFlat"];
					clsAccountEntity.Electric=(int)dbDataReader["AC_Electric"];
					clsAccountEntity.OtherFlag=(int)dbDataReader["AC_OtherFlag"];
					clsAccountEntity.LeaveAmount=double.Parse(dbDataReader["AC_LeaveAmount"].ToString());
					clsAccountEntity.Enabled=(int)dbDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn=dbDataReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode=double.Parse(dbDataReader["AC_StartCode"].ToString());
				}
			}

			// BrushFlag 1 means the card carries data read back from the meter: status fields
			// replace the stored ones and CardLeave is set to 0. Otherwise only the amount written
			// for sale is taken, times 100, e.g. 15 becomes 1500.
			if(usOperateBlock==1)
			{
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)	//检查卡数据
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
					// The card holds the remaining amount without a sign; a non-zero OverFlat
					// marks it as overdraft, e.g. 12.5 with OverFlat 1 gives -1250, and with
					// OverFlat 0 gives 1250.
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount*100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount*100;
					}
					clsAccountEntity.CardLeave=0;
				}
				else	//售电卡数据
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount*100;
				}
			}//块1数据
			else if(usOperateBlock==2)
			{
				// Block 2 repeats block 1's rules on the second parameter area.
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)	//检查卡数据
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount*100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount*100;
					}
					clsAccountEntity.CardLeave=0;
				}
				else	//售电卡数据
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount*100;
				}
			}//块2数据
			else if(usOperateBlock==3)
			{
				// Block 3 repeats block 1's rules on the third parameter area.
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)	//检查卡数据
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount*100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount*100;
					}
					clsAccountEntity.CardLeave=0;
				}
				else	//售电卡数据
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount*100;
				}
			}//块3数据
			else if(usOperateBlock==4)
			{
				// Block 4 repeats block 1's rules on the fourth parameter area; a block outside 1
				// to 4 leaves BrushFlag and the card amounts as the stored row left them.
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)	//检查卡数据
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount*100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount*100;
					}
					clsAccountEntity.CardLeave=0;
				}
				else	//售电卡数据
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount*100;
				}
			}//块4数据

			return clsAccountEntity;
		}

		/// <summary>
		/// 功能摘要:卡务界面设置
		/// </summary>
		/// <param name="frmCardDef">卡务窗体</param>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			base.SetViewForm(frmCardDef);

			// The order of these eight entries is what GetCardEntity's switch maps to card kinds,
			// so adding or moving one needs the same change there.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard16").Trim());//权限卡
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard32").Trim());
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex=0;
			}
		}

		/// <summary>
		/// 功能摘要:获取卡片实体类
		/// </summary>
		/// <param name="frmCardDef">卡务窗体</param>
		/// <returns>卡片实体类</returns>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			// Every system parameter comes from the AccountKind row whose id NameToId gives for
			// the kind on the form; the card therefore carries that kind's code, password, amounts
			// and block.
			CardEntity clsCardEntity=new CardEntity();

			int iId=AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Id","=",iId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",iId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id","=",iId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id","=",iId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",iId.ToString(),"-1").Trim());
			// Shift binds tighter than |, so the block minus one goes into the high nibble, e.g.
			// block 1 gives 0x06 and block 3 gives 0x06|0x20 = 0x26.
			clsCardEntity.m_clsSystemPara.m_iMeterKind=0x06 | (clsCardEntity.m_iOperateBlock-1)<<4; 
			// The date parts come from dtpDate and the time parts from dtpTime, so both pickers
			// feed one timestamp.
			clsCardEntity.m_clsTimePara.m_iYear=frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth=frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay=frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour=frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute=frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond=frmCardDef.dtpTime.Value.Second;

			// Maps list position to card kind: 0 to 0, then 1 to 6 to kinds 2 to 7, and 7 to 100.
			// Kind 1 is never produced here, as GetCardEntity for sales creates it. With no
			// selection the index is -1 and so is the kind.
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0:		//新卡
					clsCardEntity.m_iCardKind=0;
					break;
				case 1:		//设置卡
					clsCardEntity.m_iCardKind=2;
					break;
				case 2:		//清零卡
					clsCardEntity.m_iCardKind=3;
					break;
				case 3:		//抄表卡
					clsCardEntity.m_iCardKind=4;
					break;
				case 4:		//状态控制卡
					clsCardEntity.m_iCardKind=5;
					break;
				case 5:		//数值费率设置卡
					clsCardEntity.m_iCardKind=6;
					break;
				case 6:		//时间设置卡
					clsCardEntity.m_iCardKind=7;
					break;
				case 7:		//新卡32字节
					clsCardEntity.m_iCardKind=100;
					break;
				default:
					clsCardEntity.m_iCardKind=-1;
					break;
			}
			return clsCardEntity;
		}

		/// <summary>
		/// 功能摘要:卡务信息输出显示
		/// </summary>
		/// <param name="frmCardDef">卡务窗体</param>
		/// <param name="clsCardEntity">卡片实体类</param>
		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			// The list is cleared first, so each call shows only the card just passed in.
			frmCardDef.lstvCardInfo.Items.Clear();

			// Each kind adds a row naming the card type; kinds 2 to 7 and 10 also show the system
			// code as four digits. Kind 100, -1 and any other value reach the default and are
			// shown as unknown.
			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
				{
					//卡类型
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				}
				case 1:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				}
				case 2:
				{
					//卡类型
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					//系统编号
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					// The setting card shows code and password padded to 4 and 8 digits, e.g. code
					// 12 as "0012", and its four amounts with no decimals and the Units28 label
					// used on the account-kind form.
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					//系统密码
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysPsw").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
					//透支金额
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")+m_clsIniFile.ReadFile("Units","Units28").Trim());
					//报警电费
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units28").Trim());
					//电价限值
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units28").Trim());
					//预存电费
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units28").Trim());
					break;
				}
				case 3:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 4:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
					
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;				
				}
				case 5:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
					
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 6:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
					
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 7:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
					
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					
					// The time card's date and time parts are shown unpadded, each under its own
					// unit label Units21 to Units26.
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				}
				case 10:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());
					
					lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					lsvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				default:
				{
					ListViewItem lsvItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					lsvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
				}
			}
		}

		/// <summary>
		/// 功能摘要:单位设置
		/// </summary>
		/// <returns>初始化客户类型金额类界面时使用数据</returns>
		public override string GetUnits()
		{
			// Units9 is the same unit that the sale form shows next to the amount and in its
			// amount columns.
			return m_clsIniFile.ReadFile("Units","Units9").Trim();
		}

		/// <summary>
		/// 功能摘要:数据格式化
		/// </summary>
		/// <param name="dValue">需格式化的数值</param>
		/// <returns>格式化后的数据</returns>
		public override string FormatAmount(double dValue)
		{
			// Amounts are shown with no decimals, e.g. 1250.4 becomes "1250", matching the whole
			// amounts used elsewhere in this class.
			return dValue.ToString("F0");
		}
	}
}
