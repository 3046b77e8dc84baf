/*
 * Runs the gift-money top-up screen. A customer's details are shown, the requested gift is checked
 * against account expiry and a monthly limit, and the gift is then written both to the Detail
 * table and onto the customer's card. InitFormView resets and locks the shared sell form,
 * SetFormView fills customer data, the price plan and the meter-specific layout, and CheckText
 * gates the write. btnWrite_Click calls CheckText and validates the card. It then builds the
 * database row through GetDetailEntity and the card image from the base record plus the gift, and
 * stores both inside one transaction. SetFormView, CheckText, GetDetailEntity and the write
 * handler each derive the meter kind from cboAccountKind's text.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using App.View;

using Bus.Entity;
using Bus.Meter;
using Bus.Card;

using Bus.Public;
using System.Data.OleDb;
using Bus.Customer;


namespace App.Controller
{
	/// <summary>
	/// FreeChargeCtr 的摘要说明。
	/// </summary>
	public sealed class FreeChargeCtr : SellDefCtr
	{
		/// <summary>
		/// Resets the form for gift use: base setup first, then titles from the ini file, then
		/// inputs locked and customer fields emptied so nothing from a previous customer remains
		/// visible.
		/// </summary>
		protected override void InitFormView()//初始化View
		{
			base.InitFormView();//调用基类方法

			m_frmSellDef.lblTitle.Text	= m_clsIniFile.ReadFile("frmSellDef","frmFreeCharge");
			m_frmSellDef.lblAmount.Text	= m_clsIniFile.ReadFile("frmSellDef","lblAmount").Trim();
			m_frmSellDef.lblMoney.Text	= m_clsIniFile.ReadFile("frmSellDef","lblMoney").Trim();

			// The write and print buttons and all amount and plan selectors start disabled, and
			// btnWrite_Click re-locks the same set after a successful write.
			m_frmSellDef.btnWrite.Enabled		= false;
			m_frmSellDef.btnPrint.Enabled		= false;
			m_frmSellDef.txtAmount.Enabled		= false;
			m_frmSellDef.txtMoney.Enabled		= false;
			m_frmSellDef.cboAmount.Enabled		= false;
			m_frmSellDef.cboPriceKind.Enabled	= false;
			m_frmSellDef.cboAccountKind.Enabled	= false;

			// The no-charge and replacement-meter controls are hidden in this mode.
			m_frmSellDef.chkNoCharge.Visible				= false;
			m_frmSellDef.lblNewMeterSn.Visible				= false;
			m_frmSellDef.txtNewMeterSn.Visible				= false;


			m_frmSellDef.txtMeterSn.Enabled			= false;

			m_frmSellDef.cboPriceKind.Items.Clear();
			m_frmSellDef.cboAmount.Items.Clear();
			m_frmSellDef.cboAccountKind.Items.Clear();

			m_frmSellDef.lstvAccount.Clear();

			m_frmSellDef.txtAmount.Text	= "";
			m_frmSellDef.txtMoney.Text	= "";

			m_frmSellDef.txtName.Text		= "";
			m_frmSellDef.txtUserId.Text		= "";
			m_frmSellDef.txtAddress.Text	= "";
			m_frmSellDef.txtArea.Text		= "";
			m_frmSellDef.txtPhone.Text		= "";
		}
		protected override void SetFormView()//初始界面显示
		{
			// Holds the customer's U_AreaId value, not a user id; it stays -1 when m_iUserId
			// matches no UserInfo row, and AreaEntityCtr.IdToName then receives -1.
			int		iUserId=-1;

			#region 显示个人信息
			using(DbDataReader dbRead=m_clsDbOperate.GetRecord("UserInfo","*","U_Id","=",m_iUserId.ToString(),"order by U_Id"))//读出当前户号
			{
				if(dbRead.Read())
				{
					m_frmSellDef.txtPhone.Text		= dbRead["U_Phone"].ToString().Trim();
					m_frmSellDef.txtName.Text		= dbRead["U_Name"].ToString().Trim();
					// D8 pads the id to eight digits, so 123 shows as 00000123; later methods
					// parse it back with int.Parse.
					m_frmSellDef.txtUserId.Text		= ((int)dbRead["U_Id"]).ToString("D8").Trim();
					m_frmSellDef.txtAddress.Text	= dbRead["U_Address"].ToString().Trim();
					iUserId							= int.Parse(dbRead["U_AreaId"].ToString().Trim());
				}
			}

			m_frmSellDef.txtArea.Text	= AreaEntityCtr.IdToName(iUserId).Trim();//区域名称
			#endregion

			// Without a selected account kind, neither the price plan nor the meter kind can be
			// looked up, so the method stops before base.SetFormView runs.
			if(m_frmSellDef.cboAccountKind.SelectedIndex==-1) return;

			#region 得到价格方案
			m_frmSellDef.cboPriceKind.Items.Clear();
			int iKindId=AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

			// Joins the user to its enabled accounts and their price plans for the selected
			// account kind. Only the first row by P_Id is used, so the list holds at most one
			// plan, and that name drives every later price lookup by P_Name.
			using(DbDataReader dbRead=m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price"},new string[]{"*"},
				new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
				new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iKindId.ToString(),m_iUserId.ToString(),"1"},
				new string[]{"and","and","and","and",""},"order by P_Id"))//读出默认价表
			{
				if(dbRead.Read())
				{
					m_frmSellDef.cboPriceKind.Items.Add(dbRead["P_Name"].ToString().Trim());//价格方案名称
					m_frmSellDef.cboPriceKind.SelectedIndex	= 0;
				}
			}


			#endregion

			#region 得到表类型
			// Maps the account kind name to its meter kind; the meter object adjusts the form for
			// that type before the base class finishes the view.
			int iMeterKindId	= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterId","AK_Name","=",m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()),"-1"));
			Meter_Base clsMeter	= MeterFactoty.Create(iMeterKindId);
			clsMeter.SetFormView(m_frmSellDef);
			#endregion

			base.SetFormView();//调用基类方法
		}

		/// <summary>
		/// Shows a message and returns false at the first failed rule. Rules run in this order:
		/// base checks, account expiry, meter-specific checks, then the monthly gift limit.
		/// </summary>
		protected override bool CheckText()		//用户输入的合法性
		{
			if(!base.CheckText()) return false;
			// Looks for the customer's enabled WAccount row whose user has U_WStatus 1; when none
			// exists, the expiry check is skipped.
			using(DbDataReader dbRead	= m_clsDbOperate.GetRecord(new string[]{"UserInfo","WAccount"},new string[]{"*"},
				  new string[]{"WA_UserId","WA_UserId","U_WStatus","WA_Enabled"},
				  new string[]{"=","=","=","="},new string[]{"U_Id",int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(),"1","1"},
				  new string[]{"and","and","and",""},""))//读出当前卡信息
			{	
				if(dbRead.Read())
				{
					DateTime dt		=DateTime.Parse(dbRead["WA_EndDate"].ToString());
					// Truncating the end date to midnight makes the account count as expired from
					// the first moment of its end date, not after that day.
					DateTime dtEnd	=DateTime.Parse(dt.ToString("yyyy-MM-dd")+" 00:00:00");

					if(DateTime.Now>dtEnd)
					{
						MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message75").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return false;
					}
				
				}
			}
			//检查表类型的正确性
			int iMeterKindId=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterId","AK_Name","=",m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()),"-1"));
			Meter_Base clsMeter=MeterFactoty.Create(iMeterKindId);
			if(!clsMeter.CheckText(m_frmSellDef))
			{
				return false;
			}

			// Any operator whose rank is not 0 is accepted here without the monthly limit check.
			if(OperatorEntityCtr.CurOperator.OperatorRank!=0)
			{
				return true;
			}

			//检查限充功能
			double dLimitMoney = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_LimitMoney","P_Name","=",
					m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()),"-1"));

			// The month window runs from the first of this month to the first of next month;
			// because the query uses <= on the end, a record stamped exactly at that next midnight
			// is also counted.
			string sBeginTime=DateTime.Now.ToString("yyyy-MM").Trim()+"-01 00:00:00";
			string sEndTime=DateTime.Now.AddMonths(1).ToString("yyyy-MM").Trim()+"-01 00:00:00";
			int iKindId=AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

			double dTotalMoney=0;

			// Sums this user's charge money of kinds 13, 14 and 23 for the selected account kind
			// within the month. 23 is the kind this class writes, so earlier gifts this month
			// count toward the limit.
			using(DbDataReader dbRead1=m_clsDbOperate.GetRecord(new string[]{"Detail","Account","Price","DetailKind"},new string[]{"sum(D_ChargeMoney) As TotalChargeMoney"},
				new string[]{"D_KindId","D_AccountId","AC_PriceId","AC_UserId","P_AccKindId","D_HappenDate","D_HappenDate","D_KindId"},
				new string[]{"=","=","=","=","=",">=","<=","in"},
				new string[]{"DK_Id","AC_Id","P_Id",int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(),iKindId.ToString(),m_clsDbOperate.ToDbDateTime(sBeginTime),m_clsDbOperate.ToDbDateTime(sEndTime),"(13,14,23)"},
				new string[]{"and","and","and","and","and","and","and",""},""))    //读出数据
			{
				// SUM over no rows yields a database null whose text is empty, so the total stays
				// 0 instead of failing in double.Parse.
				if(dbRead1.Read() && dbRead1["TotalChargeMoney"].ToString().Length>0)
				{
					dTotalMoney=double.Parse(dbRead1["TotalChargeMoney"].ToString());
				}
			}

			double dChargeMoney=double.Parse(m_frmSellDef.txtMoney.Text.Trim());
			// Example: with a limit of 500 and 450 already given this month, a request for 60
			// makes 510 and is refused, while 50 makes exactly 500 and passes.
			if(dTotalMoney+dChargeMoney>dLimitMoney)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message10").Trim()+dLimitMoney.ToString().Trim()+m_clsIniFile.ReadFile("Units","Units1").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds the row inserted into Detail for this gift. It starts from the base entity,
		/// overrides amounts, balances and fee splits with form values and price plan fields, and
		/// marks the row as kind 23.
		/// </summary>
		protected override DetailEntity GetDetailEntity()
		{
			DetailEntity clsDetail=new DetailEntity();
			clsDetail=base.GetDetailEntity();

			#region 得到需要写入卡中的返写记录
			// The new id is the current largest D_Id plus one, so 1000 becomes 1001.
			clsDetail.Id				= m_clsDbOperate.GetMaxValue("Detail","D_Id",0)+1;
			clsDetail.ChargeAmount		= double.Parse(m_frmSellDef.txtAmount.Text.Trim());
			clsDetail.ChargeMoney		= double.Parse(m_frmSellDef.txtMoney.Text.Trim());
			clsDetail.Balance			= double.Parse(m_frmSellDef.txtBalance.Text.Trim());
			clsDetail.LastBalance		= double.Parse(m_frmSellDef.txtLastBalance.Text.Trim());

			//藉由价格方案参数、用户面积，得到各项金额
			double dSquare	= double.Parse(m_clsDbOperate.GetFieldValue("UserInfo","U_Square","U_Id","=",int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(),"-1"));
			int iMeterKindId= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterId","AK_Name","=",m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()),"-1"));
			Meter_Base clsMeter=MeterFactoty.Create(iMeterKindId);
		
			//价格方案默认价格
			double dBase1=double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Base1","P_Name","=",
				m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()),"-1"));

			// The meter object prices each fee from the user's area, the charge amount and a unit
			// price from the plan; the four GetMoney calls differ only in that unit price.
			clsDetail.BaseMoney			= clsMeter.GetMoney(dSquare,double.Parse(m_frmSellDef.txtAmount.Text.Trim()),dBase1);

			//计算提价系数费
			double dPriceRate = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_PriceRate","P_Name","=",
				m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()),"-1"));
			
			// The surcharge unit price is the base price times the rate above 100 percent. With
			// P_Base1 2.0 and P_PriceRate 120 it is 2.0 × (1.2 − 1) = 0.4; a rate of 100 gives 0,
			// and a rate below 100 gives a negative amount.
			clsDetail.PriceRateMoney		= clsMeter.GetMoney(dSquare,double.Parse(m_frmSellDef.txtAmount.Text.Trim()),dBase1*(dPriceRate/100-1));//价格系数费


			//计算其它费1
			double dOther1 = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Other1","P_Name","=",
				m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()),"-1"));
			clsDetail.OtherMoney1		= clsMeter.GetMoney(dSquare,double.Parse(m_frmSellDef.txtAmount.Text.Trim()),dOther1);

			//计算其它费2
			double dOther2 = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Other2","P_Name","=",
				m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()),"-1"));
			clsDetail.OtherMoney2		= clsMeter.GetMoney(dSquare,double.Parse(m_frmSellDef.txtAmount.Text.Trim()),dOther2);

			clsDetail.BrushFlag			= 0;
			clsDetail.NewFlag			= true;

			clsDetail.KindId			= 23;//赠送金额
			clsDetail.OperatorId        = OperatorEntityCtr.CurOperator.Id;

			#endregion

			return clsDetail;
		}

		/// <summary>
		/// Validates input and the card, then stores the gift in the database and on the card
		/// together, so a card write the operator abandons leaves no committed row.
		/// </summary>
		protected override void btnWrite_Click(object sender, System.EventArgs e)
		{
			try
			{
				DetailEntity		clsWriteDetail	= new DetailEntity();//卡写入时的记录实体
				CardEntity			clsCard			= new CardEntity();
				#region 检查用户输入值的正确性
				if(!CheckText()) return;//检查用户的输入
				if(MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message12").Trim()
					                        +m_frmSellDef.cboAccountKind.Text.Trim()+'\r'+m_clsIniFile.ReadFile("frmSellDef","Message13").Trim(),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
				{
					return;
				}
				#endregion

				int iMeterKindId	= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterId","AK_Name","=",
					m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()),"-1"));
				Meter_Base clsMeter	= MeterFactoty.Create(iMeterKindId);

				#region 读卡
				// The meter kind's system id selects the card reader implementation used for both
				// reading and writing.
				int iSysId	= int.Parse(m_clsDbOperate.GetFieldValue("MeterKind","MK_SysId","MK_Id","=",iMeterKindId.ToString(),"-1"));
				Card_Base clsCardBase = CardFactory.Create(iSysId);//卡读写处理类
				if(!clsCardBase.ReadCardData(ref clsCard))	//读卡
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message8").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}
				if(clsCard.m_iCardKind!=1)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message22").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}

				// Finds the owner of the enabled account bound to the card's meter number; that
				// owner must be the customer on screen.
				int iUserId	= int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"Account"},"AC_UserId",
					new string[]{"AC_MeterNo","AC_Enabled"},new string[]{"=","="},
					new string[]{clsCard.m_iMeterNo.ToString(),"1"},new string[]{"and",""},"-1"));
				if(iUserId!=int.Parse(m_frmSellDef.txtUserId.Text.Trim()))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message23").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}
				// The first row of the account list must carry the card's meter number in its
				// third column. With an empty list, Items[0] throws and the outer catch reports
				// the error.
				if(int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim())!=clsCard.m_iMeterNo)//表编号
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message34").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}

				if(int.Parse(m_frmSellDef.lstvAccount.Items[0].Tag.ToString().Trim())==1)//提价锁
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message25").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}

				#endregion

				// clsWriteDetail is the new kind-23 row for the database; clsDetail below is the
				// base record with the gift added, used only to build the card image.
				clsWriteDetail			= GetDetailEntity();

				DetailEntity clsDetail= new DetailEntity();
				clsDetail=base.GetDetailEntity();

				//累积赠送
				clsDetail.ChargeAmount= clsDetail.ChargeAmount+double.Parse(m_frmSellDef.txtAmount.Text.Trim());
				// Example: a base record holding 100 money plus a 30 gift gives 130 on the card.
				clsDetail.ChargeMoney = clsDetail.ChargeMoney+double.Parse(m_frmSellDef.txtMoney.Text.Trim());
				clsDetail.NewFlag     = true;

				clsCard	= clsMeter.GetCardEntity(m_frmSellDef,clsDetail,clsCard.m_iMeterNo);

				// The base record must be of kind 16. This check runs after the card image is
				// built but before the transaction starts, so a refusal leaves both the database
				// and the card untouched.
				if(clsDetail.KindId!=16)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message61").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				#region 写入数据库＆卡
				try
				{
					// The transaction is stored on the shared DBOper.Server object, and both
					// inserts below run while it is open.
					DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
					
					DetailEntityCtr.Insert(clsWriteDetail);
					OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,clsWriteDetail.KindId);

					// Retries the card write until it succeeds or the operator answers No. No
					// rolls back both inserts, and the commit happens only after a successful
					// write.
					while(!clsCardBase.WriteCardData(clsCard))//写卡
					{
						if(MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message39").Trim(),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
						{
							DBOper.Server.Transaction.Rollback();
							return;
						}
					}

					DBOper.Server.Transaction.Commit();
				}
				catch(Exception ce)
				{
					// An exception during the inserts or the card write rolls the transaction back
					// and returns early, leaving the form's inputs as they were.
					MessageBox.Show(ce.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					DBOper.Server.Transaction.Rollback();
					return;
				}

				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message26").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);

				// When running against a server database, a differential backup follows each
				// committed gift.
				if(DBOper.IsServer)
				{
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);
				}
				#endregion
				
				// After success the inputs are locked so the same entry is not written again from
				// this screen, and only printing is left enabled.
				m_frmSellDef.btnWrite.Enabled		= false;
				m_frmSellDef.cboAccountKind.Enabled	= false;
				m_frmSellDef.txtAmount.Enabled		= false;
				m_frmSellDef.txtMoney.Enabled		= false;
				m_frmSellDef.cboAmount.Enabled		= false;
				m_frmSellDef.btnPrint.Enabled		= true;	
			}
			catch(Exception se)
			{
				// Catches failures from parsing form fields, list rows and lookups anywhere in the
				// handler and shows the message to the operator.
				MessageBox.Show(se.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
		}
	}
}
