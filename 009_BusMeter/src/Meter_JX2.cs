/*
 * Specialises the Meter_Base hooks for one meter type across four screens (price definition,
 * account-kind definition, charging and selling, card-kind operations), plus the unit and number
 * format used when printing. Every method reads labels, units and messages from m_clsIniFile and
 * queries or checks records through m_clsDbOperate. Account kinds of this meter are picked out by
 * AK_MeterId in (73,74). Each kind owns one of four blocks, AK_Block 1 to 4, which selects which
 * of the card's four meter parameter slots is written or read. Amounts on screen and in the
 * database are ten times the amount on the card: selling divides by 10 and reading back multiplies
 * by 10.
 */
using System;
using Bus.Public;
using Bus.Entity;
using App.View;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;
namespace Bus.Meter
{
	/// <summary>电表</summary>
	public sealed class Meter_JX2 : Meter_Base
	{

		#region 电源电价
		/// <summary>
		/// 设置界面
		/// </summary>
		/// <param name="frmPriceDef">界面</param>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			// Only the first price group stays on screen. The second price group, the date group
			// and the level group are hidden, and the remaining group and buttons are moved up to
			// close the gap.
			frmPriceDef.grpPrice2.Visible=false;
			frmPriceDef.grpDate.Visible=false;
			frmPriceDef.grpEleLevel.Visible=false;
			// All four unit labels take the same Units12 entry, so base, other and price values
			// are shown in one unit.
			frmPriceDef.lblOtherUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Fixed Y positions put grpPrice1 at 100 and both buttons at 400; each X is kept from
            // the designer.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);

            // The price-length selector is hidden but still set to its first entry, so it holds
            // index 0 instead of the unselected -1.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		/// <summary>
		/// 检验界面输入
		/// </summary>
		/// <param name="frmPriceDef">界面</param>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{

			// Only Price1 is range-checked. A value of 1000 fails and shows the Message5 text
			// followed by 999.999, while 999.999 itself passes.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				return false;
			}
			return true;
		}

		/// <summary>
		/// 格式化实体
		/// </summary>
		/// <param name="clsPrice">实体</param>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Each value is rounded to three decimals by formatting with F3 and parsing back:
			// 1.23456 becomes "1.235" and then 1.235. Only these four fields are rounded.
			clsPrice.Base1=double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Other1=double.Parse(clsPrice.Other1.ToString("F3"));
			clsPrice.Other2=double.Parse(clsPrice.Other2.ToString("F3"));
			clsPrice.Price1=double.Parse(clsPrice.Price1.ToString("F3"));
		}

		/// <summary>
		/// 输入时检测界面
		/// </summary>
		/// <param name="frmPriceDef">界面</param>
		/// <param name="txtTextBox">当前文本框</param>
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			// Text boxes are matched by Name, not by reference. For the base box and both
			// other-value boxes, CheckBit is called with 3, and a true result makes the method
			// return false. Every other box is accepted.
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,3)==true)
				{
					return false;
				}
			}
			if(frmPriceDef.txtOther1.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,3)==true)
				{
					return false;
				}
			}
			if(frmPriceDef.txtOther2.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,3)==true)
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		#region 用电卡户

		/// <summary>
		/// 设置界面
		/// </summary>
		/// <param name="frmAccountDef">界面</param>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{			
			// The base setup runs first; after that, the meter-number list is emptied and the
			// block choices are rebuilt, so these lists hold only what is added here.
			base.SetViewForm(frmAccountDef);
			frmAccountDef.cboMeterNum.Items.Clear();

			frmAccountDef.cboBlock.Items.Clear();		
			// The four block entries are added in order. CheckText turns SelectedIndex into the
			// block number by adding one, so entry 0 is block 1 and entry 3 is block 4.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num3").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num4").Trim());
			// Looks at this meter's account kinds ordered by AK_Id. If any exists, the first one's
			// AK_SysPsw is shown zero-padded to eight digits (123 gives "00000123"), masked and
			// locked, so a new kind takes over that value. If none exists, a default eight-digit
			// value is filled in, shown in clear and left editable.
			using(DbDataReader clsDbDataReader=m_clsDbOperate.GetRecord("AccountKind","*","AK_MeterId"," in ","(73,74)","order by AK_Id"))
			{
				if (clsDbDataReader.Read() )
				{
					frmAccountDef.txtSysPsw.Text=((int)clsDbDataReader["AK_SysPsw"]).ToString("D8").Trim();
					frmAccountDef.txtSysPsw.PasswordChar='*';
					frmAccountDef.txtSysPsw.Enabled =false;
				}
				else
				{
					frmAccountDef.txtSysPsw.Text="87654321";
					frmAccountDef.txtSysPsw.PasswordChar='\0';
					frmAccountDef.txtSysPsw.Enabled =true;
				}
			}
			// An AK_Id already in AccountKind means an existing kind is being edited, so its block
			// is locked. Otherwise the form is for a new kind and gets a default limit, a default
			// system code and a name copied from the meter-kind box.
			if(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim())==true)
			{
				frmAccountDef.cboBlock.Enabled=false;
			}
			else
			{
				frmAccountDef.cboBlock.Enabled=true;
				frmAccountDef.txtLimitAmount.Text="9999";
				frmAccountDef.txtSysCode.Text="7781";
				frmAccountDef.txtName.Text=frmAccountDef.cboMeterKind.Text.Trim();
			}
			// Limit, stored, weak-prompt and over-flat amounts share the Units34 unit and stay
			// editable. Strong prompt and level are masked with '-' and disabled.
			frmAccountDef.lblLimitAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units34");
			frmAccountDef.txtLimitAmount.Enabled =true;
			frmAccountDef.lblStoredAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units34");
			frmAccountDef.txtStoredAmount.Enabled =true;
			frmAccountDef.lblWeakPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units34");
			frmAccountDef.txtWeakPrompt.Enabled =true;
			frmAccountDef.lblOverFlatUnits.Text=m_clsIniFile.ReadFile("Units","Units34");
			frmAccountDef.txtOverFlat.Enabled =true;
			frmAccountDef.lblStrongPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units34");
			frmAccountDef.txtStrongPrompt.PasswordChar='-';
			frmAccountDef.txtStrongPrompt.Enabled =false;
			frmAccountDef.lblEleLevelUnits.Text="";
			frmAccountDef.txtEleLevel.PasswordChar='-';
			frmAccountDef.txtEleLevel.Enabled =false;

			// The maximum-amount row and the meter-number selector are hidden for this meter.
			frmAccountDef.lblMaxAmount.Visible=false;
			frmAccountDef.lblMaxAmountUnits.Visible=false;
			frmAccountDef.txtMaxAmount.Visible=false;

			frmAccountDef.txtSysCode.Enabled=true;

			frmAccountDef.cboMeterNum.Visible=false;
			frmAccountDef.lblMeterNum.Visible=false;
		}

		/// <summary>
		/// 检验界面输入
		/// </summary>
		/// <param name="frmAccountDef">界面</param>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{

			// The block check applies only to a new kind. If another kind of this meter already
			// holds block SelectedIndex+1, Message15 is shown and saving is refused. Editing an
			// existing kind skips this check.
			if(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim())==false)
			{
				if(m_clsDbOperate.CheckRecord(new string[]{"AccountKind"},new string[]{"AK_MeterId","AK_Block"},new string[]{" in ","="},new string[]{"(73,74)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()},new string[]{"and",""})==true)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}

			// Range limits are checked in order and the first failure is reported: the limit
			// amount must be at most 9999, and the stored, weak-prompt and over-flat amounts at
			// most 99 each.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text)>9999)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtStoredAmount.Text)>99)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>99)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtOverFlat.Text)>99)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// The system code must be non-empty and at most 9999. The system password must have
			// exactly eight characters, matching the D8 format used when it is displayed.
			if(frmAccountDef.txtSysCode.Text.Length<=0)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(int.Parse(frmAccountDef.txtSysCode.Text)>9999)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmAccountDef.txtSysPsw.Text.Length<=0)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmAccountDef.txtSysPsw.Text.Length!=8)
			{
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// 格式化实体
		/// </summary>
		/// <param name="clsAccountKind">实体</param>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// Rounds the four amounts to whole numbers through an F0 round trip: 12.6 becomes 13.
			clsAccountKind.LimitAmount=double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount=double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
			clsAccountKind.WeakPrompt=double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat=double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}

		/// <summary>
		/// 输入时检测界面
		/// </summary>
		/// <param name="frmAccountDef">界面</param>
		/// <param name="txtTextBox">当前文本框</param>
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			// Uses the same Name matching as the price form, but CheckBit is called with 0 for the
			// four amount boxes. A true result makes the method return false; other boxes are
			// accepted.
			if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,0)==true)
				{
					return false;
				}
			}
			if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,0)==true)
				{
					return false;
				}
			}
			if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,0)==true)
				{
					return false;
				}
			}
			if(frmAccountDef.txtOverFlat.Name==txtTextBox.Name)
			{
				if(this.CheckBit(txtTextBox,0)==true)
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region 充电售电

		/// <summary>
		/// 将界面设置成初始界面
		/// </summary>
		/// <param name="frmSellDef">界面</param>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// Clear() on the list view removes both its columns and its items, so the columns are
			// rebuilt on every call.
			base.SetFormView(frmSellDef);
			frmSellDef.lstvAccount.Clear();
			// Joins UserInfo, Account and Price to find the user's enabled account (user from
			// txtUserId) whose price belongs to the account kind named in cboAccountKind. Only the
			// first row returned is shown.
			using(DbDataReader clsDbDataReader=m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price"},new string[]{"*"},new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim()).ToString(),int.Parse(frmSellDef.txtUserId.Text.Trim()).ToString(),"1"},new string[]{"and","and","and","and",""},"order by U_Id"))
			{
				//初始化
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
				// Column order here must match the sub-item order below: brush flag, card amount,
				// meter number, remaining amount, then four status texts. The two amount headers
				// get the Units2 unit appended.
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(),130);
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(),150);
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(),80);
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),80);
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(),80);
				frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_StallStatus").Trim(),80);

				//查找信息
				if(clsDbDataReader.Read() )
				{
					ListViewItem clsListViewItem;
					// The first cell shows the brush-flag name, while Tag keeps the raw integer
					// flag.
					clsListViewItem=frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDbDataReader["AC_BrushFlag"]).Trim());
					clsListViewItem.Tag=(int)clsDbDataReader["AC_BrushFlag"];
					// Amounts are shown as whole numbers and the meter number is padded to seven
					// digits: 1234 shows as "0001234".
					clsListViewItem.SubItems.Add(double.Parse(clsDbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
					clsListViewItem.SubItems.Add(int.Parse(clsDbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
					clsListViewItem.SubItems.Add(double.Parse(clsDbDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDbDataReader["AC_MotStatus"]).Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDbDataReader["AC_OverFlat"]).Trim());
					clsListViewItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDbDataReader["AC_Electric"]).Trim());
					// The last column is filled from AC_OtherFlag through MotFlagToName.
					clsListViewItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsDbDataReader["AC_OtherFlag"]).Trim());
				}
			}
			// Selling on this meter takes a typed amount. The amount box is shown and editable,
			// money entry is disabled and the amount drop-down is hidden.
			frmSellDef.txtAmount.Visible=true;
			frmSellDef.txtAmount.Enabled=true;
			frmSellDef.txtMoney.Enabled=false;
			frmSellDef.cboAmount.Visible=false;
			frmSellDef.lblAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
		}

		/// <summary>
		/// 检查新卡
		/// </summary>
		/// <param name="frmSellDef">界面</param>
		/// <param name="clsCardEntity">卡体实体</param>
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			// Decides by card kind whether the inserted card may be used for the user in
			// txtUserId. Kind 0 (new card) passes only when the user has no enabled account under
			// a kind of this meter. Any kind other than 0 or 1 fails.
			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
				{
					//新卡
					if(m_clsDbOperate.CheckRecord(new string[]{"UserInfo","Account","Price","AccountKind"},new string[]{"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"},new string[]{"=","=","="," in ","=","="},new string[]{"AC_UserId","P_Id","AK_Id","(73,74)",int.Parse(frmSellDef.txtUserId.Text.Trim()).ToString(),"1"},new string[]{"and","and","and","and","and",""})==true)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				// Kind 1 repeats the same join and reads that account's AC_MeterNo; a card whose
				// meter number differs is refused.
				case 1:
				{
					//卡匹配
					//增加卡匹配检查
					if(clsCardEntity.m_iMeterNo!=int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price","AccountKind"},"AC_MeterNo",new string[]{"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"},new string[]{"=","=","="," in ","=","="},new string[]{"AC_UserId","P_Id","AK_Id","(73,74)",int.Parse(frmSellDef.txtUserId.Text.Trim()).ToString(),"1"},new string[]{"and","and","and","and","and",""},"-1")))
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				default:
				{
					return false;
				}
			}
		}

		/// <summary>
		/// 检查售电界面
		/// </summary>
		/// <param name="frmSellDef">界面</param>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			
			// With no decimals allowed, a comma or dot placed before the last character is
			// refused. For "12.5", the dot is at index 2, which is below 4-0-1=3, so Message15 is
			// shown.
			int iDecimalLen=0;
			int iAllLen=frmSellDef.txtAmount.Text.Trim().Length;

			if(frmSellDef.txtAmount.Text.IndexOf(',')<iAllLen-iDecimalLen-1 &&frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtAmount.Text.IndexOf('.')<iAllLen-iDecimalLen-1 &&frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			else
			{
				//检查自动购电信息
				double dLimit=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

				// The typed amount may be up to ten times the kind's AK_LimitAmount, matching the
				// tenfold scale used when writing the card. With a limit of 9999, the largest
				// accepted amount is 99990. The message shows the unscaled limit.
				if(double.Parse(frmSellDef.txtAmount.Text.Trim())>dLimit*10)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dLimit.ToString(),"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				// The amount is truncated to an integer and must be a multiple of 10, so it
				// divides evenly when GetCardEntity writes ChargeAmount/10. For example, 120
				// passes and 125 shows Message76.
				int iTxtAmount=(int)double.Parse(frmSellDef.txtAmount.Text.Trim());
				if(iTxtAmount%10 != 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message76"),"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 获取卡体信息
		/// </summary>
		/// <param name="iMeterNo">表号</param>
		/// <returns>卡体信息</returns>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
		{
			// Builds a user card (kind 1) for the given meter number. The block and system
			// password are looked up by the account-kind name on the form.
			CardEntity clsCardEntity=new CardEntity();

			clsCardEntity.m_iMeterNo=iMeterNo;
			clsCardEntity.m_iCardKind=1;
			clsCardEntity.m_iOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name","=",m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Name","=",m_clsDbOperate.ToDbString((object)frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			// Only the slot matching the kind's block receives the write data: the amount divided
			// by 10 (a ChargeAmount of 120 writes 12), the saving number and a close date of 0. A
			// block outside 1 to 4 leaves every slot as constructed.
			if(clsCardEntity.m_iOperateBlock==1)
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/10;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;

				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate=0;
			}
			else if(clsCardEntity.m_iOperateBlock==2)
			{
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/10;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate=0;
			}
			else if(clsCardEntity.m_iOperateBlock==3)
			{
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/10;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;

				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate=0;
			}
			else if(clsCardEntity.m_iOperateBlock==4)
			{
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount/10;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate=0;
			}

			return clsCardEntity;
		}

		/// <summary>
		/// 为用户卡匹配推卡
		/// </summary>
		/// <param name="frmSellDef">界面</param>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			// Uses the same join as CheckNewCard. An existing enabled account of this meter for
			// the user keeps its AC_MeterNo, taken from the first row.
			using(DbDataReader clsDbDataReader=m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price","AccountKind"},new string[]{"*"},new string[]{"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"},new string[]{"=","=","="," in ","=","="},new string[]{"AC_UserId","P_Id","AK_Id","(73,74)",int.Parse(frmSellDef.txtUserId.Text.Trim()).ToString(),"1"},new string[]{"and","and","and","and","and",""},"order by U_Id"))
			{
				if(clsDbDataReader.Read())
				{
					//查找到末层帐户
					return (int)clsDbDataReader["AC_MeterNo"];
				}
				else
				{
					//产生新帐户
					Random clsRandom=null;
					// Otherwise a new meter number is made. Next(25) gives 0 to 24, so iRandom is
					// a multiple of 2000 from 0 to 48000; it is passed to GetMaxValue on
					// Account.AC_MeterNo, and one is added to the result.
					clsRandom=new Random();
					int iRandom = clsRandom.Next(25)*2000;
					return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",(long)iRandom)+1;
				}
			}
		}

		/// <summary>
		/// 计算剩余量
		/// </summary>
		/// <param name="frmSellDef">界面</param>
		/// <returns>剩余量</returns>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The card balance is the typed amount as entered, still in the tenfold screen scale.
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// 获取账户
		/// </summary>
		/// <param name="clsCardEntity">卡体</param>
		/// <param name="iAccKindId">户类</param>
		/// <returns>账户</returns>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
		{
			// Rebuilds the account after a card is read. The block is looked up from the kind id
			// first, because it decides which card slot is read below.
			AccountEntity clsAccountEntity=new AccountEntity();
			int iOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iAccKindId.ToString(),"-1"));

			// The owner is the enabled account holding the card's meter number. If none is found,
			// UserId is -1, and that value goes into the Id and PriceId lookups below.
			using(DbDataReader clsDbDataReader=m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(clsDbDataReader.Read())
				{
					clsAccountEntity.UserId=int.Parse(clsDbDataReader["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId=-1;
				}
			}
			// Id and PriceId come from the same join, restricted to the kind id, the user and
			// enabled accounts.
			clsAccountEntity.Id=int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},"AC_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"},new string[]{"and","and","and","and",""},"-1"));
			clsAccountEntity.PriceId=int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},"P_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"},new string[]{"and","and","and","and",""},"-1"));
			clsAccountEntity.MeterNo=clsCardEntity.m_iMeterNo;
			// Stored status and balance values are loaded first, so they stand when the card
			// carries no meter read-back.
			using(DbDataReader clsDbDataReader=m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by  AC_Id"))
			{
				if(clsDbDataReader.Read() )
				{
					clsAccountEntity.MotStatus=(int)clsDbDataReader["AC_MotStatus"];
					clsAccountEntity.OverFlat=(int)clsDbDataReader["AC_OverFlat"];
					clsAccountEntity.Electric=(int)clsDbDataReader["AC_Electric"];
					clsAccountEntity.OtherFlag=(int)clsDbDataReader["AC_OtherFlag"];
					clsAccountEntity.LeaveAmount=double.Parse(clsDbDataReader["AC_LeaveAmount"].ToString());
					clsAccountEntity.Enabled=(int)clsDbDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn=clsDbDataReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode=double.Parse(clsDbDataReader["AC_StartCode"].ToString());
				}
			}
			
			// A return flag of 1 in the block's slot means the card came back from the meter. Its
			// read-back status replaces the stored values, and CardLeave is set to 0. Its
			// remaining amount is multiplied by 10 and negated when OverFlat is non-zero: 3.5 with
			// OverFlat 1 gives -35. Otherwise CardLeave is the written amount times 10. For any
			// other block, BrushFlag and CardLeave are not assigned here.
			if(iOperateBlock==1)
			{
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount*10;
					}
					else
					{
						clsAccountEntity.LeaveAmount=(-clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*10;
					}
					clsAccountEntity.CardLeave=0;
				}
				else
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount*10;
				}
			}
			else if(iOperateBlock==2)
			{
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount*10;
					}
					else
					{
						clsAccountEntity.LeaveAmount=(-clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount)*10;
					}
					clsAccountEntity.CardLeave=0;
				}
				else
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount*10;
				}
			}
			else if(iOperateBlock==3)
			{
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount*10;
					}
					else
					{
						clsAccountEntity.LeaveAmount=(-clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount)*10;
					}
					clsAccountEntity.CardLeave=0;
				}
				else
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount*10;
				}
			}
			else if(iOperateBlock==4)
			{
				clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
					if(clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount*10;
					}
					else
					{
						clsAccountEntity.LeaveAmount=(-clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount)*10;
					}
					clsAccountEntity.CardLeave=0;
				}
				else
				{
					clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount*10;
				}
			}

			return clsAccountEntity;
		}
		#endregion

		#region 卡类型操作

		/// <summary>
		/// 设置卡类型界面
		/// </summary>
		/// <param name="frmCardDef">界面</param>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// The entry order fixes the meaning of SelectedIndex in GetCardEntity, which maps
			// positions 0 to 7 onto card kind codes. Adding or moving an entry shifts every code
			// after it.
			base.SetViewForm(frmCardDef);
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard16").Trim());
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
		/// 获取卡类型
		/// </summary>
		/// <param name="frmCardDef">界面</param>
		/// <returns>卡类型</returns>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			// Fills a card from the account kind named on the form: the block, the system password
			// and code, and the four amount settings.
			CardEntity clsCardEntity=new CardEntity();

			int iAccKindId=AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
			// Meter kind puts 9 in the low bits and block minus one from bit 4 upward. Block 1
			// gives 9, and block 3 gives (2<<4)|9 = 41.
			clsCardEntity.m_clsSystemPara.m_iMeterKind=9|(clsCardEntity.m_iOperateBlock-1)<<4;

			//初始化时间

			clsCardEntity.m_clsTimePara.m_iYear=frmCardDef.dtpDate.Value.Year;
			// Date parts come from dtpDate and time parts from dtpTime, so the two pickers combine
			// into one clock value.
			clsCardEntity.m_clsTimePara.m_iMonth=frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay=frmCardDef.dtpDate.Value.Day;

			clsCardEntity.m_clsTimePara.m_iHour=frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute=frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond=frmCardDef.dtpTime.Value.Second;
			// Maps the combo position to a card kind code. Position 0 gives 0, positions 1 to 6
			// give 2 to 7 in order, position 7 gives 100, and no selection or any other index
			// gives -1.
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
				//用卡类型区分
				case 0:
				{
					//新卡
					clsCardEntity.m_iCardKind=0;
					break;
				}
				case 1:
				{
					//设定
					clsCardEntity.m_iCardKind=2;
					break;
				}
				case 2:
				{
					//清除
					clsCardEntity.m_iCardKind=3;
					break;
				}
				case 3:
				{
					//检查
					clsCardEntity.m_iCardKind=4;
					break;
				}
				case 4:
				{
					//状态
					clsCardEntity.m_iCardKind=5;
					break;
				}
				case 5:
				{
					//数据
					clsCardEntity.m_iCardKind=6;
					break;
				}
				case 6:
				{
					//时钟
					clsCardEntity.m_iCardKind=7;
					break;
				}
				case 7:
				{
					//新卡
					clsCardEntity.m_iCardKind=100;
					break;
				}
				default:
				{
					clsCardEntity.m_iCardKind=-1;
					break;
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// 将卡转成可以显示的界面形式
		/// </summary>
		/// <param name="frmCardDef">界面</param>
		/// <param name="clsCardEntity">卡体实体</param>
		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			// The list is cleared first, then label/value rows are added according to m_iCardKind.
			// Every kind starts with a card-kind row. Kinds 3 to 7 and 10 add the system code,
			// kind 2 adds all system settings and kind 7 also adds the date and time. Kinds not
			// listed get the unknown-card label.
			frmCardDef.lstvCardInfo.Items.Clear();
			ListViewItem clsListViewItem;
			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				}
				case 1:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				}
				case 2:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					// The system code is padded to four digits and the password to eight, so 42
					// shows as "0042". The amount settings are shown as whole numbers with the
					// Units34 unit.
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysPsw").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")+m_clsIniFile.ReadFile("Units","Units34").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units34").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units34").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units34").Trim());
					break;
				}
				case 3:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 4:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 5:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 6:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				case 7:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					// Time parts are shown without padding: a month of 3 shows as "3".
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				}
				case 10:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				}
				default:
				{
					clsListViewItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
				}
			}
		}
		#endregion

		#region 打印
		/// <summary>
		/// Printed amounts use the same Units2 unit as the amount columns on the sell screen.
		/// </summary>
		public override string GetUnits()
		{
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}
		/// <summary>
		/// Printed amounts are whole numbers: 12.6 prints as "13".
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			return dValue.ToString("F0");
		}
		#endregion
	}
}
