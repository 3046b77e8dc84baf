/*
 * Overrides Meter_Base hooks to lay out, validate and fill the price, account-kind, sale and card
 * forms, reading every label and message text from m_clsIniFile and every account lookup or update
 * through m_clsDbOperate. Each form gets a layout hook, a validation hook and, for the price and
 * account forms, an entity-formatting hook. On the sale side, the account list, the new card, the
 * account end date and the account entity all come from the same UserInfo–Account–Price join,
 * keyed by user id, account kind id and AC_Enabled = 1. The card side maps combo positions to card
 * kind codes and maps those codes back to display names.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
	public sealed class Meter_R201C10 : Meter_Base
	{
		#region 电价表
		#region 设置视图窗体
		/// <summary>
		/// Hides the peak/valley, date and over-capacity groups. Then it pulls the price group up
		/// to y = 100 and the OK/Cancel buttons to y = 400 so the layout closes the gap. All four
		/// unit labels get the same Units17 text.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible		= false; //隐藏峰谷电价
			frmPriceDef.grpDate.Visible			= false; //隐藏日期
			frmPriceDef.grpEleLevel.Visible		= false; //隐藏超容量电价
			frmPriceDef.lblOtherUnits1.Text		= m_clsIniFile.ReadFile("Units","Units17").Trim();
			frmPriceDef.lblOtherUnits2.Text		= m_clsIniFile.ReadFile("Units","Units17").Trim();
			frmPriceDef.lblPriceUnits1.Text		= m_clsIniFile.ReadFile("Units","Units17").Trim();
			frmPriceDef.lblBaseUnits1.Text		= m_clsIniFile.ReadFile("Units","Units17").Trim();
			frmPriceDef.grpPrice1.Location		= new Point(frmPriceDef.grpPrice1.Location.X,100); //上移电价组
			frmPriceDef.btnOk.Location			= new Point(frmPriceDef.btnOk.Location.X,400); //确定
			frmPriceDef.btnCancel.Location		= new Point(frmPriceDef.btnCancel.Location.X,400); //取消
			frmPriceDef.lblPriceLen.Visible		= false; //白客户价格长度
			frmPriceDef.cboPriceLen.Visible		= false; //白客户价格长度
			// Setting SelectedIndex to 0 throws if cboPriceLen holds no items, so the combo must
			// already be filled when this runs.
			frmPriceDef.cboPriceLen.SelectedIndex = 0; //充值价格切换间隔
		}
		#endregion

		#region 界面合法性检查
		/// <summary>
		/// Only txtPrice1 is range-checked. A value such as 1000 shows Message5 with the 999.99
		/// limit and blocks saving. Text that is not a number makes double.Parse throw instead of
		/// returning false.
		/// </summary>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			if(double.Parse(frmPriceDef.txtPrice1.Text)>999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk); //输入不能大于
				return false;
			}
			return true;
		}
		#endregion

		#region 格式化实体
		/// <summary>
		/// Rounds each value to five decimals by a string round-trip, e.g. 1.234567 becomes
		/// "1.23457" and then 1.23457. Fields not listed here keep their full precision.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1		= double.Parse(clsPrice.Base1.ToString("F5"));
			clsPrice.Other1		= double.Parse(clsPrice.Other1.ToString("F5"));
			clsPrice.Other2		= double.Parse(clsPrice.Other2.ToString("F5"));
			clsPrice.Price1		= double.Parse(clsPrice.Price1.ToString("F5"));
		}
		#endregion

		#region 文本框输入检查
		/// <summary>
		/// Boxes are matched by Name rather than by reference. Base1, Other1 and Other2 are refused
		/// when CheckBit reports true for a limit of 5, and every other box is accepted.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,5))
					return false;
			}
			if(frmPriceDef.txtOther1.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,5))
					return false;
			}
			if(frmPriceDef.txtOther2.Name==txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,5))
					return false;
			}
			return true;
		}
		#endregion
		#endregion

		#region 账户类别
		#region 设置视图窗体
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			base.SetViewForm(frmAccountDef);

			//仪表编号
			frmAccountDef.cboMeterNum.Items.Clear();
			//表套
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());

			base.SetViewForm(frmAccountDef);

			//仪表编号
			frmAccountDef.cboMeterNum.Items.Clear();
			//表套
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());

			// A new kind has no AccountKind row for this id yet, so its name defaults to the
			// selected meter kind text. An existing kind keeps its stored name.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.txtName.Text			= frmAccountDef.cboMeterKind.Text.Trim();
			}

			//系统代码
			frmAccountDef.txtSysCode.Enabled	= false;
			// The sensitive amount and code fields below are disabled and masked with '-', so they
			// can neither be read on screen nor edited for this meter.
			frmAccountDef.txtSysCode.PasswordChar = '-';
			frmAccountDef.txtSysPsw.Enabled		= false;
			frmAccountDef.txtSysPsw.PasswordChar = '-';
			//表套
			frmAccountDef.cboBlock.Enabled		= false;
			//最大费用
			frmAccountDef.lblLimitAmountUnits.Text= m_clsIniFile.ReadFile("Units","Units8"); //"元"
			frmAccountDef.txtLimitAmount.PasswordChar = '-';
			frmAccountDef.txtLimitAmount.Enabled= false;
			//存储费用
			frmAccountDef.lblStoredAmountUnits.Text= m_clsIniFile.ReadFile("Units","Units8"); //"元"
			frmAccountDef.txtStoredAmount.PasswordChar = '-';
			frmAccountDef.txtStoredAmount.Enabled= false;
			//弱提示
			frmAccountDef.lblWeakPromptUnits.Text= m_clsIniFile.ReadFile("Units","Units8"); //"元"
			frmAccountDef.txtWeakPrompt.PasswordChar = '-';
			frmAccountDef.txtWeakPrompt.Enabled	= false;
			//透支恢复限
			frmAccountDef.lblOverFlatUnits.Text	= m_clsIniFile.ReadFile("Units","Units8"); //"元"
			frmAccountDef.txtOverFlat.PasswordChar = '-';
			frmAccountDef.txtOverFlat.Enabled	= false;
			//强提示
			frmAccountDef.lblStrongPromptUnits.Text= m_clsIniFile.ReadFile("Units","Units8"); //"元"
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled= false;
			//电能等级
			frmAccountDef.lblEleLevelUnits.Text	= ""; 
			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled	= false;
			//最大剩余
			frmAccountDef.lblMaxAmount.Visible	= false;
			frmAccountDef.lblMaxAmountUnits.Visible	= false;
			frmAccountDef.txtMaxAmount.Visible	= false;
			//仪表编号
			frmAccountDef.cboMeterNum.Visible	= false;
			frmAccountDef.lblMeterNum.Visible	= false;
		}
		#endregion

		#region 界面合法性检查
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			string[]m_TableName		= {"AccountKind"};
			string[]m_TableField	= {"AK_MeterId", "AK_Block"};
			// Values pair with fields by index: AK_MeterId goes with " in " "(59)", and AK_Block
			// goes with "=" and the block number. With the single block item selected,
			// SelectedIndex 0 gives "1". With nothing selected, -1 + 1 gives "0".
			string[]m_TableValue	= {"(59)",Convert.ToString(frmAccountDef.cboBlock.SelectedIndex+1)};
			string[]m_TableOperate	= {"and", ""};
			string[]m_TableLogic	= {" in ", "="};

			// The duplicate check runs only when the id is not yet in AccountKind. Editing an
			// existing kind therefore never hits Message15, while a second new kind for the same
			// meter id and block does.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				if(m_clsDbOperate.CheckRecord(m_TableName,m_TableField,m_TableLogic,m_TableValue,m_TableOperate))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk); //该表类型已存在，不能重复添加
					return false;
				}
			}
			return true;
		}
		#endregion

		#region 格式化实体
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			//不需要转换
		}
		#endregion

		#region 文本框输入检查
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			//不需要检查
			return true;
		}
		#endregion

		#endregion

		#region 购电类别
		#region 设置视图窗体
		/// <summary>
		/// Rebuilds the account list from scratch: Clear removes the columns as well as the items,
		/// so the three columns are added again.
		/// </summary>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			base.SetFormView(frmSellDef);

			frmSellDef.lstvAccount.Clear(); //账户信息
			// int.Parse throws if txtUserId is empty or not numeric.
			int iUserId			= int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccKindId		= (AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim()));
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeaveDate").Trim(),130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
			// The arrays are read position by position as field, logic, value and joiner. U_Id =
			// AC_UserId and AC_PriceId = P_Id join the tables, P_AccKindId filters on the kind,
			// U_Id on the user and AC_Enabled = 1 on enabled accounts.
			string[] TableName	 = {"UserInfo","Account","Price"};
			string[] TableField  = {"U_Id", "AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] TableValue  = {"AC_UserId","P_Id",iAccKindId.ToString(),iUserId.ToString(),"1"};
			string[] TableOper   = {"and","and","and","and",""};
			string[] TableLogic	 = {"=","=","=","=","="};
			string[] ReField	 = {"*"};
			string m_Where		 ="order by U_Id";

			using(DbDataReader m_DbDataReader=m_clsDbOperate.GetRecord(TableName,ReField,TableField,TableLogic,TableValue,TableOper,m_Where))
			{
				// Only the first matching row is shown, so the list holds at most one account.
				if(m_DbDataReader.Read())
				{					
					ListViewItem item=frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)m_DbDataReader["AC_BrushFlag"]).Trim());
					// The raw brush flag is kept in Tag, and the visible text is its display name.
					item.Tag=(int)m_DbDataReader["AC_BrushFlag"];
					// The card balance is shown with no decimals, e.g. 12.6 shows as "13". The
					// meter number is zero-padded to six digits, e.g. 42 shows as "000042".
					item.SubItems.Add(double.Parse(m_DbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
					item.SubItems.Add(int.Parse(m_DbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
				}
			}
			// The amount is shown but not editable. The date pickers are shown because this
			// meter's sale sets an end date instead of a quantity from cboAmount.
			frmSellDef.txtAmount.Visible		= true;
			frmSellDef.txtAmount.Enabled		= false;
			frmSellDef.txtMoney.Enabled			= false;					
			frmSellDef.cboAmount.Visible		= false;
			frmSellDef.dtpBeginDate.Visible		= true;
			frmSellDef.lblBeginDate.Visible		= true;
			frmSellDef.lblEndDate.Visible		= true;
			frmSellDef.dtpEndDate.Visible		= true;
			frmSellDef.lblAmountUnits.Text		= m_clsIniFile.ReadFile("Units","Units8"); //元
		}
		#endregion
		
		#region 检查新卡
		/// <summary>
		/// Only a card whose kind is 0 (new card) is accepted for a first sale.
		/// </summary>
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			if(clsCardEntity.m_iCardKind!=0)
				return false;
			return true;
		}
		#endregion

		#region 界面合法性检查
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// With m_iLeftLen at 0, the tests below refuse a comma or point anywhere except the
			// last character. For "12.5" (length 4) the point sits at index 2, which is less than
			// 3, so it is rejected. "12." passes, and so do plain digits.
			int m_iLeftLen	= 0;//左侧需要的输入位数
			int m_iInLen	= frmSellDef.txtAmount.Text.Trim().Length;//输入的候补电量
			if((frmSellDef.txtAmount.Text.IndexOf(',')<(m_iInLen-m_iLeftLen-1))&&(frmSellDef.txtAmount.Text.IndexOf(',')>=0))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk); //输入格式不正确
				return false;
			}
			if((frmSellDef.txtAmount.Text.IndexOf('.')<(m_iInLen-m_iLeftLen-1))&&(frmSellDef.txtAmount.Text.IndexOf('.')>=0))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk); //输入格式不正确
				return false;
			}
			// The limit tested is 9999.00. A value of 10000 is rejected with Message19, and text
			// double.Parse cannot read throws.
			if(double.Parse(frmSellDef.txtAmount.Text.Trim())>9999.00)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+"99999",
					"",
					MessageBoxButtons.OK,MessageBoxIcon.Asterisk); //输入不能大于
				return false;
			}
			return true;
		}
		#endregion

		#region 获得新卡实体
		/// <summary>
		/// Builds a kind-1 card carrying the meter number and the chosen end date. It also writes
		/// that end date to the account as a side effect, so calling it changes the database even
		/// if the card is never written.
		/// </summary>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
		{
			CardEntity clsCardEntity		= new CardEntity();
			clsCardEntity.m_iMeterNo		= iMeterNo;
			clsCardEntity.m_iCardKind		= 1;
			clsCardEntity.m_clsDatePara.m_dtEndDate= frmSellDef.dtpEndDate.Value;
			string[] TableName	 = {"UserInfo","Account","Price"};
			string[] TableField  = {"U_Id", "AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			
			string[] TableValue  = {"AC_UserId","P_Id",AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim()).ToString(),
				frmSellDef.txtUserId.Text.Trim(),"1"};
			string[] TableOper   = {"and","and","and","and",""};
			string[] TableLogic	 = {"=","=","=","=","="};
			// GetFieldValue is given "-1" as its fallback. If no enabled account matches, the id
			// becomes -1 and the update below targets AC_Id = -1.
			int m_iAccountId	 = int.Parse(m_clsDbOperate.GetFieldValue(TableName,"AC_Id",TableField,TableLogic,TableValue,TableOper,"-1"));

			m_clsDbOperate.UpdateRecord("Account","AC_EndDate",m_clsDbOperate.ToDbDateTime(frmSellDef.dtpEndDate.Value.ToString()),"AC_Id","=",m_iAccountId.ToString());
			return clsCardEntity;
		}
		#endregion

		#region 获得新卡表号
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			Random random		= new Random(); 
			// random.Next(25) yields 0 to 24, so iVal is a multiple of 2000 from 0 to 48000, e.g.
			// 7 gives 14000. The new number is one more than what GetMaxValue returns for
			// AC_MeterNo with that value.
			int iVal			= random.Next(25)*2000;
			return ((int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",iVal)+1);
		}
		#endregion

		#region 转换卡剩余
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// Returns the typed amount unchanged, so txtAmount must already hold a number that
			// CheckText has passed.
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}
		#endregion

		#region 获得账户实体
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
		{
			AccountEntity clsAccountEntity	= new AccountEntity();
			// Finds the owner through the card's meter number among enabled accounts. UserId
			// becomes -1 when there is no match, and the join below then finds nothing.
			using(DbDataReader m_DbDataReader=m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(m_DbDataReader.Read())
				{
					clsAccountEntity.UserId=int.Parse(m_DbDataReader["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId		= -1;
				}
			}
            string[] TableName = { "UserInfo", "Account", "Price" };
            string[] TableField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] TableValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] TableOper = { "and", "and", "and", "and", "" };
            string[] TableLogic = { "=", "=", "=", "=", "=" };
			// Account id and price id come from the same join with "-1" as their fallback. Each
			// one is a separate query, so both rely on the join giving one row.
			clsAccountEntity.Id					= int.Parse(m_clsDbOperate.GetFieldValue(TableName,"AC_Id",TableField,TableLogic,TableValue,TableOper,"-1"));
			clsAccountEntity.PriceId			= int.Parse(m_clsDbOperate.GetFieldValue(TableName,"P_Id",TableField,TableLogic,TableValue,TableOper,"-1"));
			clsAccountEntity.MeterNo			= (int)clsCardEntity.m_iMeterNo;

			using(DbDataReader m_DbDataReader=m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by AC_Id"))
			{
				if((m_DbDataReader.Read()))
				{
					// The stored dates, enabled flag, serial and start code are copied only if the
					// account row exists; otherwise they keep AccountEntity's defaults.
					clsAccountEntity.EndDate	= DateTime.Parse(m_DbDataReader["AC_EndDate"].ToString());
					clsAccountEntity.Enabled	= (int)m_DbDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn	= m_DbDataReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode	= double.Parse(m_DbDataReader["AC_StartCode"].ToString());
				}
			}
			clsAccountEntity.BrushFlag			= (int)clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			// A return flag of 1 clears the card balance to 0. Any other flag takes the amount
			// written to the card.
			if(clsAccountEntity.BrushFlag==1)
			{
				clsAccountEntity.CardLeave		= 0;
			}
			else
			{
				clsAccountEntity.CardLeave		= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
			}
			return clsAccountEntity;
		}
		#endregion

		#region 获取金额
		public override double GetMoney(double dSquare,double dAmount,double dPrice)
		{
			// Plain product of the three inputs, e.g. 2 × 50 × 0.6 = 60.
			return dSquare*dAmount*dPrice;
		}
		#endregion
		#endregion

		#region 卡处理类
		#region 设置视图窗体
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			base.SetViewForm(frmCardDef);

			//操作类别
			frmCardDef.cboCardKind.Items.Clear();
			// The order of these five items fixes the combo indexes that GetCardEntity maps to
			// card kinds. Reordering them changes which card is produced.
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim()); // 新卡
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim()); // 设置卡
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim()); // 清零卡
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim()); // 补量卡
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim()); // 补时卡
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex	= 0;
			}
		}
		#endregion

		#region 取得卡信息
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity	= new CardEntity();
			// The date comes from dtpDate and the time of day from dtpTime, so both pickers feed
			// one timestamp.
			clsCardEntity.m_clsTimePara.m_iYear			=(int)(frmCardDef.dtpDate.Value.Year);
			clsCardEntity.m_clsTimePara.m_iMonth		=(int)(frmCardDef.dtpDate.Value.Month);
			clsCardEntity.m_clsTimePara.m_iDay			=(int)(frmCardDef.dtpDate.Value.Day);
			clsCardEntity.m_clsTimePara.m_iHour			=(int)(frmCardDef.dtpTime.Value.Hour);
			clsCardEntity.m_clsTimePara.m_iMinute		=(int)(frmCardDef.dtpTime.Value.Minute);
			clsCardEntity.m_clsTimePara.m_iSecond		=(int)(frmCardDef.dtpTime.Value.Second);
			// Combo positions map to card kinds 0→0, 1→2, 2→3, 3→6 and 4→7. Kinds 1, 4 and 5 are
			// never produced here, and no selection (-1) gives -1.
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
			case 0: //新卡
				clsCardEntity.m_iCardKind	= 0;
				break;
			case 1: //设置
				clsCardEntity.m_iCardKind	= 2;
				break;
			case 2: //清零
				clsCardEntity.m_iCardKind	= 3;
				break;
			case 3: //补充气量
				clsCardEntity.m_iCardKind	= 6;
				break;
			case 4: //补充时间
				clsCardEntity.m_iCardKind	= 7;
				break;
			default:
				clsCardEntity.m_iCardKind	= -1;
				break;
			}
			return clsCardEntity;
		}
		#endregion

		#region 填充卡信息视图
		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			frmCardDef.lstvCardInfo.Items.Clear();

			// Shows one row naming the card kind. Kind 1 (user card) is shown even though the
			// combo cannot make it, and any code without a case, such as 4, 5 or -1, shows as
			// unknown.
			switch(clsCardEntity.m_iCardKind)
			{
			case 0:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());//新卡
				}
				break;
			case 1:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());//用户卡
				}
				break;
			case 2:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());//设置卡
				}
				break;
			case 3:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());//清零卡
				}
				break;
			case 6:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());//补量卡
				}
				break;
			case 7:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());//补时卡
				}
				break;
			default:
				{
					ListViewItem m_item			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());//卡类型
					m_item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());//未知卡
				}
				break;
			}
		}
		#endregion

		#region 单位
		public override string GetUnits()
		{
			return m_clsIniFile.ReadFile("Units","Units8").Trim(); //元
		}
		#endregion
        
		#region 格式化金额
		public override string FormatAmount(double dValue)
		{
			// Amounts are shown with no decimals, e.g. 12.6 becomes "13".
			return dValue.ToString("F0");
		}
		#endregion

		#endregion
	}
}
