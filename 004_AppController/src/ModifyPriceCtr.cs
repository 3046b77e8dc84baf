/*
 * Drives the price-change screen on the shared sell form. It reuses that form by hiding the
 * controls it does not need, loading the user's details and listing the account kinds in which the
 * user holds an enabled account. For the chosen kind it shows the current price and the enabled
 * prices the user can move to. InitFormView fills the account-kind list first, and SetFormView
 * rebuilds the price lists and the button state whenever the kind changes and after each save. On
 * Write, CheckText validates the input, the current enabled Account row is read into an entity,
 * and one transaction disables that row, inserts a copy with the new price, and adds a Detail
 * record and an operator entry.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Bus.Entity ;
using Bus.Meter ;
using Bus.Public ;


namespace App.Controller
{
	/// <summary>
	/// ModifyPrice 的摘要说明。
	/// </summary>
	public sealed class ModifyPriceCtr:SellDefCtr
	{
        

		/// <summary>
		/// 窗口初始化
		/// </summary>
		protected override void InitFormView()
		{
			// The base call runs first so the settings below override the layout it prepares.
			base.InitFormView();

			m_frmSellDef.lblTitle.Text  = m_clsIniFile.ReadFile("frmSellDef","frmModifyPrice");
			m_frmSellDef.btnWrite.Text  = m_clsIniFile.ReadFile("frmSellDef","btnOk").Trim();
			m_frmSellDef.btnRead.Visible = false;

			// Write starts disabled; SetFormView enables it only when the user has an enabled
			// account of the selected kind.
			m_frmSellDef.btnWrite.Enabled = false;
			m_frmSellDef.btnPrint.Visible = false;

			m_frmSellDef.cboPriceKind.Enabled = false;
			m_frmSellDef.chkNoCharge.Visible  = false;

			m_frmSellDef.lblNewMeterSn.Visible = false;
			m_frmSellDef.txtNewMeterSn.Visible = false;
			m_frmSellDef.txtMeterSn.Visible    = false;
			m_frmSellDef.lblMeterSn.Visible    = false;

			// Both buttons move 80 pixels left on the same row, so an X of 400 becomes 320 while Y
			// is kept.
			m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 80, m_frmSellDef.btnReturn.Location.Y);
			m_frmSellDef.btnWrite.Location = new System.Drawing.Point(m_frmSellDef.btnWrite.Location.X - 80, m_frmSellDef.btnWrite.Location.Y);
			// Stays -1 when no UserInfo row matches, and that -1 is then what IdToName receives
			// below.
			int iAreaId = -1;
            IDataReader pDR = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id");

			if(pDR.Read())
			{

                m_frmSellDef.txtPhone.Text = pDR["U_Phone"].ToString().Trim();
                m_frmSellDef.txtName.Text  = pDR["U_Name"].ToString().Trim();
                // U_Id is cast straight to int and padded to eight digits, so 42 shows as
                // 00000042; CheckText parses this text back to 42.
                m_frmSellDef.txtUserId.Text = ((int)pDR["U_Id"]).ToString("D8").Trim();
				m_frmSellDef.txtAddress.Text = pDR["U_Address"].ToString().Trim();
				// U_AreaId goes through a string and int.Parse, so a non-numeric or empty value
				// throws here.
				iAreaId = int.Parse(pDR["U_AreaId"].ToString().Trim());
			}
			// The first reader is closed before pDR is reused for the join query.
			pDR.Close();
            m_frmSellDef.txtArea.Text = Bus.Entity.AreaEntityCtr.IdToName(iAreaId).Trim();

			string[] sField       = new string[1];
			string[] sTable       = new string[4];
			string[] sCondFldName = new string[5];
			string[] sCondFldValue= new string[5];
			string[] sCondLogic   = new string[5];
			string[] sCondType    = new string[5];

			sField[0]       = "*";
			sTable[0]       = "UserInfo";
			sTable[1]       = "Account";
			sTable[2]       = "Price";
			sTable[3]       = "AccountKind";

			// Conditions are read pairwise across sCondFldName, sCondType and sCondFldValue. The
			// first three compare a column with another column, linking UserInfo, Account, Price
			// and AccountKind, and the last two keep only this user's rows with AC_Enabled = 1.
			sCondFldName[0]  = "U_Id";
			sCondFldName[1]  = "AC_PriceId";
			sCondFldName[2]  = "P_AccKindId";
			sCondFldName[3]  = "U_Id";
			sCondFldName[4]  = "AC_Enabled";

			sCondFldValue[0] = "AC_UserId";
			sCondFldValue[1] = "P_Id";
			sCondFldValue[2] = "AK_Id";
			sCondFldValue[3] = m_iUserId.ToString();
			sCondFldValue[4] = "1";

			sCondLogic[0]    = "and";
			sCondLogic[1]    = "and";
			sCondLogic[2]    = "and";
			sCondLogic[3]    = "and";
			// The final condition has nothing after it, so its connector slot is left blank.
			sCondLogic[4]    = "";


			sCondType[0]     = "=";
			sCondType[1]     = "=";
			sCondType[2]     = "=";
			sCondType[3]     = "=";
			sCondType[4]     = "=";

			string sOrder    = "order by AK_Id";

			pDR = m_clsDbOperate.GetRecord(sTable,sField,sCondFldName,sCondType,sCondFldValue ,sCondLogic ,sOrder );
			while(pDR.Read())
			{
				m_frmSellDef.cboAccountKind.Items.Add(pDR["AK_Name"].ToString().Trim());
			}
			pDR.Close();
			// With no enabled accounts the list stays empty and unselected, and SetFormView then
			// returns at once.
			if(m_frmSellDef.cboAccountKind.Items.Count>0)
			{
				m_frmSellDef.cboAccountKind.SelectedIndex = 0;
			}
		}

		//设置窗体类型
		protected override void SetFormView()
		{

			// Nothing below can run without a selected kind, so an empty or unselected list ends
			// the refresh here.
			if(m_frmSellDef.cboAccountKind.SelectedIndex ==-1) return;
			// Both price lists are cleared because this method runs again on every kind change and
			// after each save; without clearing, items would pile up.
			m_frmSellDef.cboPriceKind.Items.Clear();
			m_frmSellDef.cboNewPriceKind.Items.Clear();
			int iAccountKindId;

			iAccountKindId= Bus.Entity.AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

			string[] sField       = new string[1];
			string[] sTable       = new string[3];
			string[] sCondFldName = new string[5];
			string[] sCondFldValue= new string[5];
			string[] sCondLogic   = new string[5];
			string[] sCondType    = new string[5];

			sField[0]       = "*";

			sTable[0]       = "UserInfo";
			sTable[1]       = "Account";
			sTable[2]       = "Price";

			// The same join as in InitFormView, but P_AccKindId is compared with the selected
			// kind's id, so AccountKind itself is not joined.
			sCondFldName[0]  = "U_Id";
			sCondFldName[1]  = "AC_PriceId";
			sCondFldName[2]  = "P_AccKindId";
			sCondFldName[3]  = "U_Id";
			sCondFldName[4]  = "AC_Enabled";

			sCondFldValue[0] = "AC_UserId";
			sCondFldValue[1] = "P_Id";
			sCondFldValue[2] = iAccountKindId.ToString();
			sCondFldValue[3] = m_iUserId.ToString();
			sCondFldValue[4] = "1";

			sCondLogic[0]    = "and";
			sCondLogic[1]    = "and";
			sCondLogic[2]    = "and";
			sCondLogic[3]    = "and";
			sCondLogic[4]    = "";


			sCondType[0]     = "=";
			sCondType[1]     = "=";
			sCondType[2]     = "=";
			sCondType[3]     = "=";
			sCondType[4]     = "=";

			string sOrder    = "order by P_Id";

			IDataReader pDR = m_clsDbOperate.GetRecord(sTable
				,sField
				,sCondFldName
				,sCondType
				,sCondFldValue
				,sCondLogic
				,sOrder
				);

			// Only the first row, the lowest P_Id, becomes the current price, and cboPriceKind
			// stays disabled so it cannot be edited.
			if(pDR.Read())
			{
				m_frmSellDef.cboPriceKind.Items.Add(pDR["P_Name"].ToString().Trim());
				m_frmSellDef.cboPriceKind.SelectedIndex = 0;
			}
			pDR.Close();

			
            
			// Candidate prices are every Price of this kind with P_Enabled = 1, ordered by P_Id;
			// the current price can appear here too, and CheckText refuses choosing it.
			pDR = m_clsDbOperate.GetRecord("Price"
				,"P_Name"
				,"P_AccKindId"
				,"=",iAccountKindId.ToString(),"and P_Enabled = 1 order by P_Id");
			
			while(pDR.Read())
			{
				m_frmSellDef.cboNewPriceKind.Items.Add(pDR["P_Name"].ToString().Trim());
			}
			pDR.Close();

			if(m_frmSellDef.cboNewPriceKind.Items.Count>0)
			{
				m_frmSellDef.cboNewPriceKind.SelectedIndex = 0;
			}

			//检查是否可烧卡
			iAccountKindId=Bus.Entity.AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

			sField[0]       = "*";

			sTable[0]       = "UserInfo";
			sTable[1]       = "Account";
			sTable[2]       = "Price";

			sCondFldName[0]  = "U_Id";
			sCondFldName[1]  = "AC_PriceId";
			sCondFldName[2]  = "P_AccKindId";
			sCondFldName[3]  = "U_Id";
			sCondFldName[4]  = "AC_Enabled";

			sCondFldValue[0] = "AC_UserId";
			sCondFldValue[1] = "P_Id";
			sCondFldValue[2] = iAccountKindId.ToString();
			sCondFldValue[3] = m_iUserId.ToString();
			sCondFldValue[4] = "1";

			sCondLogic[0]    = "and";
			sCondLogic[1]    = "and";
			sCondLogic[2]    = "and";
			sCondLogic[3]    = "and";
			sCondLogic[4]    = "";


			sCondType[0]     = "=";
			sCondType[1]     = "=";
			sCondType[2]     = "=";
			sCondType[3]     = "=";
			sCondType[4]     = "=";

			sOrder    = "order by U_Id";


			// The join is repeated, ordered by U_Id, only to test whether a row exists at all.
			pDR = m_clsDbOperate.GetRecord(sTable
				,sField
				,sCondFldName
				,sCondType
				,sCondFldValue
				,sCondLogic
				,sOrder
				);

			// Write is enabled only when the user has an enabled account of the selected kind.
			if(pDR.Read())
			{
				m_frmSellDef.btnWrite.Enabled = true;
			}
			else
			{
				m_frmSellDef.btnWrite.Enabled = false;
			}
			pDR.Close();

   
			// The meter id is read from AccountKind by kind name with "-1" as default and parsed
			// with int.Parse, so a non-numeric value throws; the object MeterFactoty builds for it
			// then adjusts the form.
			int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterId","AK_Name","=",m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            Meter_Base pMeter = MeterFactoty.Create(iMeterId);
			pMeter.SetFormView(m_frmSellDef);

			// These are set after the meter object's SetFormView, so amount, money, date, device
			// and machine controls end hidden whatever it chose, and only the new-price selector
			// is shown.
			m_frmSellDef.lblAmount.Visible        = false;
			m_frmSellDef.lblMoney.Visible         = false;
			m_frmSellDef.txtAmount.Visible        = false;
			m_frmSellDef.txtMoney.Visible         = false;
			m_frmSellDef.cboAmount.Visible        = false;
			m_frmSellDef.dtpBeginDate.Visible     = false;
			m_frmSellDef.dtpEndDate.Visible       = false;              
			m_frmSellDef.lblBeginDate.Visible     = false;
			m_frmSellDef.lblEndDate.Visible       = false;
			m_frmSellDef.lblMoneyUnits.Visible    = false;
			m_frmSellDef.lblAmountUnits.Visible   = false;

			m_frmSellDef.lblNewPriceKind.Visible  = true;
			m_frmSellDef.cboNewPriceKind.Visible  = true;
			m_frmSellDef.lblDeviceNo.Visible      = false;
			m_frmSellDef.txtDeviceNo.Visible      = false;
			m_frmSellDef.lblDeviceAddress.Visible = false;
			m_frmSellDef.txtDeviceAddress.Visible = false;
			m_frmSellDef.lblMachineName.Visible   = false;
			m_frmSellDef.cboMachineName.Visible   = false;

			base.SetFormView();
			// The balance controls are hidden after base.SetFormView, so these settings are the
			// last ones applied.
			m_frmSellDef.lblLastBalance.Visible  =false;
			m_frmSellDef.lblBalance.Visible      =false;
			m_frmSellDef.txtLastBalance.Visible  =false;
			m_frmSellDef.txtBalance.Visible      =false;
			
		}    

		/// <summary>
		/// 检查输入值
		/// </summary>
		/// <returns>bool</returns>
		protected override bool CheckText()
		{
			// Checks run in order and stop at the first failure, each showing its own message text
			// from the ini file.
			if(m_frmSellDef.cboAccountKind.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message1"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			if(m_frmSellDef.cboPriceKind.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message2"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			// Identical names in both combos mean no change of price, so the request is refused.
			if(m_frmSellDef.cboPriceKind.Text.Trim()==m_frmSellDef.cboNewPriceKind.Text.Trim())
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message49"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			// txtUserId is parsed back to an int, e.g. 00000042 to 42, to read U_Status with
			// default "1"; a status of 5 refuses the change.
			if(int.Parse(m_clsDbOperate.GetFieldValue("UserInfo","U_Status","U_Id","=",int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "1"))==5)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message48"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}

			return true;
		}
    
		/// <summary>
		/// 计数器实体类
		/// </summary>
		private AccountEntity GetAccountEntity()
		{
			// Returned even when no row matches, in which case it holds only default values.
			AccountEntity pAccount = new AccountEntity();
			
			// The current price id is resolved from the name shown in cboPriceKind.
			int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());

			string[] sTable       =new string[1];
			string[] sField       = new string[1];
			string[] sCondFldName = new string[3];
			string[] sCondFldValue= new string[3];
			string[] sCondLogic   = new string[3];
			string[] sCondType    = new string[3];
			string sOrder = "Order by AC_Id";

			sTable[0]        = "Account";
			sField[0]        = "*";

			sCondFldName[0]  = "AC_UserId";
			sCondFldName[1]  = "AC_PriceId";
			sCondFldName[2]  = "AC_Enabled";

			sCondFldValue[0] = m_iUserId.ToString();
			sCondFldValue[1] = iPriceId.ToString();
            sCondFldValue[2] = "1";

			sCondLogic[0]    = "and";
			sCondLogic[1]    = "and";
			sCondLogic[2]    = "";

			sCondType[0]     = "=";
			sCondType[1]     = "=";
			sCondType[2]     = "=";

			IDataReader pDR = m_clsDbOperate.GetRecord(sTable,
				sField,
				sCondFldName ,
				sCondType ,
				sCondFldValue,
				sCondLogic ,
				sOrder );

			// The finally block closes the reader even when a Parse call throws. Every column must
			// hold text that parses to its type, or the exception reaches the caller.
			try
			{
			// Only the first matching row, the lowest AC_Id, is copied; btnWrite_Click later
			// inserts a copy of this entity.
			if(pDR.Read())
			{
				pAccount.Id = int.Parse(pDR["AC_Id"].ToString());
				pAccount.UserId = int.Parse(pDR["AC_UserId"].ToString());
				pAccount.PriceId = int.Parse(pDR["AC_PriceId"].ToString());
				pAccount.MeterNo = int.Parse(pDR["AC_MeterNo"].ToString());
				pAccount.MotStatus = int.Parse(pDR["AC_MotStatus"].ToString());
				pAccount.OverFlat = int.Parse(pDR["AC_OverFlat"].ToString());
				pAccount.Electric = int.Parse(pDR["AC_Electric"].ToString());
				pAccount.UserFlag = int.Parse(pDR["AC_UserFlag"].ToString());
				pAccount.ChargeAmount = double.Parse(pDR["AC_ChargeAmount"].ToString());
				pAccount.TotalAmount = double.Parse(pDR["AC_TotalAmount"].ToString());
				pAccount.LeaveAmount = double.Parse(pDR["AC_LeaveAmount"].ToString());
				pAccount.StallStatus = int.Parse(pDR["AC_StallStatus"].ToString());
				pAccount.MagneticStatus = int.Parse(pDR["AC_MagneticStatus"].ToString());
				pAccount.MagneticCount = int.Parse(pDR["AC_MagneticCount"].ToString());
				pAccount.LowTensionCount = int.Parse(pDR["AC_LowTensionCount"].ToString());
				pAccount.DecimalBit = double.Parse(pDR["AC_DecimalBit"].ToString());
				pAccount.BrushFlag = int.Parse(pDR["AC_BrushFlag"].ToString());
				pAccount.CardLeave = double.Parse(pDR["AC_CardLeave"].ToString());
				pAccount.OpenDate = DateTime.Parse(pDR["AC_OpenDate"].ToString());
				pAccount.BeginDate = DateTime.Parse(pDR["AC_BeginDate"].ToString());
				pAccount.EndDate = DateTime.Parse(pDR["AC_EndDate"].ToString());
				pAccount.BrushDate = DateTime.Parse(pDR["AC_BrushDate"].ToString());
				pAccount.SavingNo = int.Parse(pDR["AC_SavingNo"].ToString());
				pAccount.UpdateNo = int.Parse(pDR["AC_UpdateNo"].ToString());
				pAccount.OverflatAmount = double.Parse(pDR["AC_OverflatAmount"].ToString());
				pAccount.TotalUserTon = double.Parse(pDR["AC_TotalUserTon"].ToString());
				pAccount.MeterCode = double.Parse(pDR["AC_MeterCode"].ToString());
				pAccount.LastSaveDate = DateTime.Parse(pDR["AC_LastSaveDate"].ToString());
				pAccount.UserAmount = double.Parse(pDR["AC_UserAmount"].ToString());
				pAccount.UserAmount1 = double.Parse(pDR["AC_UserAmount1"].ToString());
				pAccount.UserAmount2 = double.Parse(pDR["AC_UserAmount2"].ToString());
				pAccount.UserAmount3 = double.Parse(pDR["AC_UserAmount3"].ToString());
				pAccount.UserAmount4 = double.Parse(pDR["AC_UserAmount4"].ToString());
				pAccount.UserAmount5 = double.Parse(pDR["AC_UserAmount5"].ToString());
				pAccount.UserAmount6 = double.Parse(pDR["AC_UserAmount6"].ToString());
				pAccount.UserAmount7 = double.Parse(pDR["AC_UserAmount7"].ToString());
				pAccount.UserAmount8 = double.Parse(pDR["AC_UserAmount8"].ToString());
				pAccount.UserAmount9 = double.Parse(pDR["AC_UserAmount9"].ToString());
				pAccount.UserAmount10 = double.Parse(pDR["AC_UserAmount10"].ToString());
				pAccount.UserAmount11 = double.Parse(pDR["AC_UserAmount11"].ToString());
				pAccount.UserAmount12 = double.Parse(pDR["AC_UserAmount12"].ToString());

				pAccount.DeviceNo = long.Parse(pDR["AC_DeviceNo"].ToString());
				pAccount.DeviceAddress = int.Parse(pDR["AC_DeviceAddress"].ToString());
				pAccount.MachineId = int.Parse(pDR["AC_MachineId"].ToString());
				pAccount.OtherFlag = int.Parse(pDR["AC_OtherFlag"].ToString());
				pAccount.EleLevel =  double.Parse(pDR["AC_EleLevel"].ToString());
				pAccount.SetFlag =  int.Parse(pDR["AC_SetFlag"].ToString());

                pAccount.Enabled = int.Parse(pDR["AC_Enabled"].ToString());
                pAccount.StartCode = double.Parse(pDR["AC_StartCode"].ToString());
                pAccount.MeterSn = pDR["AC_MeterSn"].ToString().Trim();
			}
			}
			finally
			{
				pDR.Close();
			}
			return pAccount;
		}
    
		/// <summary>
		/// cboAccountKind_SelectedIndexChanged
		/// </summary>
		protected override void cboAccountKind_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Any error while rebuilding is shown in a message box instead of leaving the
				// event handler.
				SetFormView();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}



    /// <summary>
    /// 确认改价
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void btnWrite_Click(object sender, System.EventArgs e)
    {
        AccountEntity pAccount = new AccountEntity();
        Bus.Entity.DetailEntity pDetail = new Bus.Entity.DetailEntity();
        try
        {

            //检查输入返回参数
            if (!CheckText())
                return;

            //询问是否更改价格
            object[] obj = { m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim(), m_frmSellDef.cboAccountKind.Text.Trim(), '\r', m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim() };

            // The question joins Message12, the kind name, a carriage return and Message13.
            // Answering No returns before any data is read or written.
            if (MessageBox.Show(string.Concat(obj), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }


            //录入值
            pAccount = GetAccountEntity();
            // Both entities are built before the transaction begins, so their reads happen outside
            // it.
            pDetail = base.GetDetailEntity();

            try
            {
                // The transaction is stored on the shared DBOper.Server object and is committed or
                // rolled back through that same object below.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                // The old account row is kept but disabled rather than changed in place, and the
                // new row starts as a copy of it.
                pAccount.Enabled = 0;
                AccountEntityCtr.Update(pAccount);

                // The new id is the current maximum plus one, so a maximum AC_Id of 120 gives 121.
                pAccount.Id = (int)m_clsDbOperate.GetMaxValue("Account", "AC_Id", 0L) + 1;
                // Only Id, PriceId and Enabled differ from the old row; readings, amounts, dates
                // and meter data are carried over.
                pAccount.PriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboNewPriceKind.Text.Trim());
                pAccount.Enabled = 1;
                AccountEntityCtr.Insert(pAccount);

                //增加明细表
                pDetail.Id = m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0L) + 1L;
                // The Detail row points at the new account's id, not at the disabled one.
                pDetail.AccountId = pAccount.Id;
                pDetail.OperatorId = OperatorEntityCtr.CurOperator.Id;
                pDetail.BrushFlag = 0;
                pDetail.KindId = 22;//改价
                DetailEntityCtr.Insert(pDetail);

                // An operator entry with the same kind 22 is written inside the same transaction,
                // so it commits or rolls back together with the account rows.
                Bus.Entity.OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 22);
                DBOper.Server.Transaction.Commit();
            }
            catch (Exception exp)
            {
                // The error is shown before the rollback, and the method returns without
                // refreshing the form.
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DBOper.Server.Transaction.Rollback();
                return;
            }

            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message40").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
			// A differential backup runs only when DBOper.IsServer is true, and only after a
			// successful commit.
			if(DBOper.IsServer)
			{
				m_clsDbOperate.BackupByDiff(DBOper.DatabaseName ,DBOper.DiffBackupName);
			}

			// The refresh lists the new price as current, because the old row is now disabled. It
			// also re-enables Write, since the user again has an enabled account of this kind, so
			// the lines after it disable Write again.
			SetFormView();

			m_frmSellDef.btnWrite.Enabled  =false;
			m_frmSellDef.txtAmount.Enabled =false;
			m_frmSellDef.txtMoney.Enabled  =false;
			m_frmSellDef.cboAmount.Enabled =false;
		}
		catch(Exception exp)
		{
			 
			// Catches errors raised outside the inner transaction block, such as from CheckText or
			// GetAccountEntity, and shows them.
			MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

	}
    }
}
