/*
 * Runs the account-opening screen built on the shared selling form. It adapts the base form's
 * layout and fills in the user's details and account kinds. On Write it validates the input, reads
 * the card and builds the account, detail and user entities. It then inserts them in one database
 * transaction and writes the card before committing. Meter-specific layout, checks, fee
 * calculation and card content come from a Meter_Base that MeterFactoty creates from the selected
 * kind's AK_MeterId, which each method looks up again from the combo's current text. All methods
 * share the base fields m_frmSellDef, m_clsDbOperate and m_iUserId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using Bus;
using Bus.Meter;
using Bus.Entity;
using Bus.Card;
using Bus.Public;

namespace App.Controller
{
	/// <summary>
	/// Sealed variant of SellDefCtr that keeps its form and overrides the view setup, the checks,
	/// the detail building and the Write click for opening a new account.
	/// </summary>
	public sealed class AccountCtr : SellDefCtr
	{
		#region 构造函数
		
		/// <summary>
		/// The base constructor runs first, so m_frmSellDef already exists when the price combo's
		/// Click handler is attached; that handler clears the entered amount whenever the price
		/// list is clicked.
		/// </summary>
		public AccountCtr() : base()
		{
			m_frmSellDef.cboPriceKind.Click += new EventHandler(this.cboPriceKind_Click);
		}

		#endregion

        #region 初始化界面

        /// <summary>
        /// Calls the base setup first, then turns the form into the account-opening layout, loads
        /// the user's row and fills the account kind list.
        /// </summary>
        override protected void InitFormView()
        {
            base.InitFormView();
            
            // Captions come from the frmSellDef section of the INI file, so the same form shows
            // opening-specific titles without new controls.
            m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmAccount");
            m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblNewAmount").Trim();
            m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblNewMoney").Trim();
            
            // Write and Print start disabled: SetFormView enables Write only when the user has no
            // enabled account of the chosen kind, and Print is enabled only after a successful
            // write.
            m_frmSellDef.btnRead.Visible = false;
			m_frmSellDef.btnPrint.Enabled = false;
			m_frmSellDef.btnWrite.Enabled = false;
			
			m_frmSellDef.chkNoCharge.Visible = false;
			m_frmSellDef.chkStoredAmount.Visible = true;
            
            m_frmSellDef.txtMeterSn.Visible = true;
            m_frmSellDef.lblMeterSn.Visible = true;
            m_frmSellDef.lblOldCode.Visible = true;
            m_frmSellDef.txtOldCode.Visible = true;
            m_frmSellDef.lblNewMeterSn.Visible = false;
            m_frmSellDef.txtNewMeterSn.Visible = false;
            
            // Each button moves 80 pixels left of its current position, not to a fixed point, so
            // the shift adds to wherever the base layout placed it.
            m_frmSellDef.btnWrite.Location = new System.Drawing.Point(m_frmSellDef.btnWrite.Location.X - 80, m_frmSellDef.btnWrite.Location.Y);
            m_frmSellDef.btnPrint.Location = new System.Drawing.Point(m_frmSellDef.btnPrint.Location.X - 80, m_frmSellDef.btnPrint.Location.Y);
            m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 80, m_frmSellDef.btnReturn.Location.Y);
            
            // Stays -1 if no UserInfo row matches m_iUserId, in which case the area name is looked
            // up for id -1.
            int intAreaId = -1;
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id"))
            {
                if (myDataReader.Read())
                {
                    m_frmSellDef.txtPhone.Text = myDataReader["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = myDataReader["U_Name"].ToString().Trim();
                    // D8 zero-pads the id to eight digits, for example 42 becomes "00000042"; the
                    // cast needs U_Id to be an integer column.
                    m_frmSellDef.txtUserId.Text = ((int)myDataReader["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = myDataReader["U_Address"].ToString().Trim();
                    // A DBNull area converts to an empty string, and int.Parse then throws.
                    intAreaId = int.Parse(myDataReader["U_AreaId"].ToString().Trim());
                }
            }
            m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(intAreaId).Trim();

            // Only names are loaded, in AK_Id order; every later step gets back to the kind id or
            // meter id through this name.
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord("AccountKind", "order by AK_Id"))
            {
                while(myDataReader.Read())
                {
                    m_frmSellDef.cboAccountKind.Items.Add(myDataReader["AK_Name"].ToString().Trim());
                }
            }
            // With no account kinds the combo stays at index -1, and SetFormView then returns
            // without doing anything.
            if (m_frmSellDef.cboAccountKind.Items.Count > 0)
            {
                m_frmSellDef.cboAccountKind.SelectedIndex=0;
            }
        }

        /// <summary>
        /// Refills the price list for the selected kind. It then checks whether the user already
        /// has an enabled account of that kind: if so it shows that account's price and locks
        /// price, Write, meter serial and old code, otherwise it unlocks them. Finally it applies
        /// the meter's layout and the base view.
        /// </summary>
        override protected void SetFormView()
        {
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
            {
                return;
            }
            
            // Cleared first so switching kinds does not append a second set of prices.
            m_frmSellDef.cboPriceKind.Items.Clear();
            int intAccKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            // Only enabled prices of this kind (P_Enabled = 1) are listed, in P_Id order; the
            // trailing text is appended to the condition.
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", intAccKindId.ToString(), "and P_Enabled = 1 order by P_Id"))
            {
                while (myDataReader.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(myDataReader["P_Name"].ToString().Trim());
                }
            }
            if (m_frmSellDef.cboPriceKind.Items.Count > 0)
            {
                m_frmSellDef.cboPriceKind.SelectedIndex = 0;
            }
            
            intAccKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            // The parallel arrays pair field, operator, value and connector by position. Together
            // they give U_Id = AC_UserId and AC_PriceId = P_Id and P_AccKindId = kind and U_Id =
            // user and AC_Enabled = 1, and the last connector is empty.
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord(new string[] {"UserInfo", "Account", "Price"}, new string[] {"*"},
                new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"}, new string[] {"=", "=", "=", "=", "="},
                new string[] {"AC_UserId", "P_Id", intAccKindId.ToString(), m_iUserId.ToString(), "1"}, new string[] {"and", "and", "and", "and", ""},
                "order by U_Id"))
            {
                if (myDataReader.Read())
                {
                    string strName = myDataReader["P_Name"].ToString().Trim();
                    // IndexOf returns -1 when the existing account's price is not among the
                    // enabled prices, which leaves the combo with nothing selected.
                    m_frmSellDef.cboPriceKind.SelectedIndex = m_frmSellDef.cboPriceKind.Items.IndexOf(strName.Trim());
                    m_frmSellDef.cboPriceKind.Enabled = false;
                    m_frmSellDef.btnWrite.Enabled = false;
                    m_frmSellDef.txtMeterSn.Enabled = false;
                    m_frmSellDef.txtOldCode.Enabled = false;
                }
                else
                {
                    m_frmSellDef.cboPriceKind.Enabled = true;
                    m_frmSellDef.btnWrite.Enabled = true;
                    m_frmSellDef.txtMeterSn.Enabled = true;
                    m_frmSellDef.txtOldCode.Enabled = true;
                }
            }
            // The kind name is quoted with ToDbString and "-1" is the default argument; the result
            // is parsed as the meter id that selects the Meter_Base.
            int intMeterId=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base clsMeter=MeterFactoty.Create(intMeterId);
            // The meter adjusts the form before base.SetFormView runs.
            clsMeter.SetFormView(m_frmSellDef);
            
            base.SetFormView();
        }
        #endregion
        #region 各种检查

        /// <summary>
        /// Returns false after showing a message at the first failing rule: base checks, an expired
        /// water account, a missing old code, the meter's own checks, and for rank-0 operators the
        /// monthly charge limit.
        /// </summary>
        override protected bool CheckText()
        {
            if (!base.CheckText())
            {
                return false;
            }
            
            // Joins UserInfo with WAccount on WA_UserId = U_Id for this user, with U_WStatus = 1
            // and WA_Enabled = 1; only the first row is checked.
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord(
                new string[] {"UserInfo", "WAccount"}, new string[] {"*"},
                new string[] {"WA_UserId", "WA_UserId", "U_WStatus", "WA_Enabled"},
                new string[] {"=", "=", "=", "="},
                new string[] {"U_Id", m_iUserId.ToString(), "1", "1"},
                new string[] {"and", "and", "and", ""},
                ""))
            {
                if (myDataReader.Read())
                {
                    DateTime dtmEndDate=DateTime.Parse(myDataReader["WA_EndDate"].ToString());
                    // The end date is cut to midnight, so opening is refused from the very start
                    // of the end day. For example, an end of 15:30 becomes 00:00 of that day, and
                    // any time on it is already later.
                    DateTime dtmNow=DateTime.Parse(dtmEndDate.ToString("yyyy-MM-dd") + " 00:00:00");
                    if (DateTime.Now > dtmNow)
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message75").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
            }
            
            // Only emptiness is checked here; the value is parsed with double.Parse into StartCode
            // in GetAccountEntity.
            if (m_frmSellDef.txtOldCode.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message74"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            
            int intMeterId=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base clsMeter=MeterFactoty.Create(intMeterId);
            if (!clsMeter.CheckText(m_frmSellDef))
            {
                return false;
            }

            // Operators of rank 0 may not exceed the price's P_LimitMoney within one calendar
            // month across this user's accounts of the selected kind.
            if (OperatorEntityCtr.CurOperator.OperatorRank == 0)
            {
                double dclLimitMoney = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_LimitMoney", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                // The window runs from the 1st of this month at 00:00 to the 1st of next month at
                // 00:00, with both ends inclusive; AddMonths carries December over into January of
                // the next year.
                string strBeginDate = DateTime.Now.ToString("yyyy-MM").Trim() + "-01 00:00:00";
                string strEndDate = DateTime.Now.AddMonths(1).ToString("yyyy-MM").Trim() + "-01 00:00:00";
                int intAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
                double dclTotalChargeMoney = 0;
                // Sums D_ChargeMoney over detail kinds 13, 14 and 23 in the window, joining Detail
                // to Account, Price and DetailKind. The "in" value passes the literal list
                // "(13,14,23)".
                using (DbDataReader myDataReader = m_clsDbOperate.GetRecord(
                    new string[] {"Detail", "Account", "Price", "DetailKind"}, new string[] {"sum(D_ChargeMoney) As TotalChargeMoney"},
                    new string[] {"D_KindId", "D_AccountId", "AC_PriceId", "AC_UserId", "P_AccKindId", "D_HappenDate", "D_HappenDate", "D_KindId"},
                    new string[] {"=", "=", "=", "=", "=", ">=", "<=", "in"},
                    new string[] {"DK_Id", "AC_Id", "P_Id", m_iUserId.ToString(), intAccountKindId.ToString(), m_clsDbOperate.ToDbDateTime(strBeginDate), m_clsDbOperate.ToDbDateTime(strEndDate), "(13,14,23)"}, 
                    new string[] {"and", "and", "and", "and", "and", "and", "and", ""},
                    ""))
                {
                    // SUM over no rows yields NULL, which converts to an empty string, so the
                    // total stays 0.
                    if (myDataReader.Read() && myDataReader["TotalChargeMoney"].ToString().Length > 0)
                    {
                        dclTotalChargeMoney = double.Parse(myDataReader["TotalChargeMoney"].ToString());
                    }
                }
                double dclChargeMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
                // The test is strictly greater. For example, with a limit of 500 and 420 already
                // charged, entering 100 gives 520 and is refused, while entering 80 gives exactly
                // 500 and is allowed.
                if ((dclTotalChargeMoney + dclChargeMoney) > dclLimitMoney)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message10").Trim() + dclLimitMoney.ToString().Trim() + m_clsIniFile.ReadFile("Units", "Units1").Trim(),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            
            return true;
        }

        #endregion

        #region 写实体

        /// <summary>
        /// Builds the new account row. Its id is one above the current maximum AC_Id, its counters
        /// and amounts are zero, and the start code, device and machine come from the form. The
        /// dates come from the price record, and the card leave and meter number come from the
        /// meter.
        /// </summary>
        private AccountEntity GetAccountEntity()
        {
            AccountEntity myEntity = new AccountEntity();
            // GetDetailEntity derives AccountId the same way, so both must be built before the
            // account is inserted for the detail to point at this account; btnWrite_Click keeps
            // that order.
            myEntity.Id = ((int)m_clsDbOperate.GetMaxValue("Account", "AC_Id", 0)) + 1;
            myEntity.UserId = m_iUserId;
            myEntity.PriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            myEntity.MotStatus = 0;
            myEntity.OverFlat = 0;
            myEntity.Electric = 0;
            myEntity.UserFlag = 0;                                              //用水标志
            myEntity.ChargeAmount = 0d;
            myEntity.TotalAmount = 0d;                              //总量
            myEntity.LeaveAmount = 0d;                                 //余量
            myEntity.StallStatus = 0;                                           //冲表标志
            myEntity.MagneticStatus = 0;                                        //磁干扰标志
            myEntity.MagneticCount = 0;                                        //磁干扰计数
            myEntity.LowTensionCount = 0;                            //低压计数
            myEntity.DecimalBit = 0d;                                 //小数位数
            myEntity.BrushFlag = 0;                                             //刷卡标志
            myEntity.BrushDate = DateTime.Now;                                    //刷卡时间
            myEntity.SavingNo = 0;                                              //储值次数
            myEntity.UpdateNo = 0;                                              //卡更新次数
            myEntity.OverflatAmount = 0d;                           //透支额
            myEntity.TotalUserTon = 0d;                             //用水量
            myEntity.MeterCode = 0d;                                  //水表度数
            myEntity.LastSaveDate = DateTime.Now;                                 //最近开户日期
            myEntity.UserAmount = 0d;                               //最近一次购水量
            myEntity.UserAmount1 = 0d;                              //第一级用户
            myEntity.UserAmount2 = 0d;                              //第二级用户
            myEntity.UserAmount3 = 0d;                              //第三级用户
            myEntity.UserAmount4 = 0d;                              //第四级用户
            myEntity.UserAmount5 = 0d;                              //第五级用户
            myEntity.UserAmount6 = 0d;                              //第六级用户
            myEntity.UserAmount7 = 0d;                              //第七级用户
            myEntity.UserAmount8 = 0d;                              //第八级用户
            myEntity.UserAmount9 = 0d;                              //第九级用户
            myEntity.UserAmount10 = 0d;                             //第十级用户
            myEntity.UserAmount11 = 0d;                             //上上次剩余水量
            myEntity.UserAmount12 = 0d;                             //上次剩余水量
            // Non-numeric text throws FormatException here, and btnWrite_Click's outer catch shows
            // the message.
            myEntity.StartCode = double.Parse(m_frmSellDef.txtOldCode.Text.Trim());
            myEntity.DeviceNo = long.Parse(m_frmSellDef.txtDeviceNo.Text.Trim());                                        //站点编码
            myEntity.DeviceAddress = int.Parse(m_frmSellDef.txtDeviceAddress.Text.Trim());                                   //站点地址
            // No machine selected stores MachineId 0.
            if (m_frmSellDef.cboMachineName.SelectedIndex < 0)
            {
                myEntity.MachineId = 0;
            }
            else
            {
                myEntity.MachineId = MachineEntityCtr.NameToId(m_frmSellDef.cboMachineName.Text.Trim());                 //机组名称
            }
            myEntity.OtherFlag = 0;                                             //其他表标志
            myEntity.EleLevel = 0d;                                   //电等级
            myEntity.SetFlag = 0;                                               //设置标志
            myEntity.MeterSn = m_frmSellDef.txtMeterSn.Text.Trim();                                             //水表条形码
            
            int intPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
            // If the price row is missing, OpenDate, BeginDate and EndDate keep the entity's
            // defaults.
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", intPriceId.ToString() ,"order by P_Id"))
            {
                if (myDataReader.Read())
                {
                    myEntity.OpenDate = DateTime.Parse(myDataReader["P_OpenDate"].ToString().Trim());			//开户日期
                    myEntity.BeginDate = DateTime.Parse(myDataReader["P_BeginDate"].ToString().Trim());			//启用日期
                    myEntity.EndDate = DateTime.Parse(myDataReader["P_EndDate"].ToString().Trim());				//过期日期
                }
            }
			
            #region 获取卡状态
            // The meter number obtained here is passed on to GetCardEntity in btnWrite_Click, so
            // card data and account row carry the same value.
            int intMeterId=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base clsMeter=MeterFactoty.Create(intMeterId);
            myEntity.CardLeave = clsMeter.CardLeave(m_frmSellDef);
            myEntity.MeterNo = clsMeter.GetNewMeterNo(m_frmSellDef);
            #endregion
			
            myEntity.Enabled = 1;

            return myEntity;
        }

        /// <summary>
        /// Builds the first purchase detail for the new account: saving counts 1 and kind 13,
        /// amounts and balances taken from the form, and fee parts computed by the meter's GetMoney
        /// from the user's U_Square, the entered amount and each price component.
        /// </summary>
        protected override DetailEntity GetDetailEntity()
        {
            DetailEntity entity = new DetailEntity();

            // D_Id is read as long and AC_Id as int; both are the current maximum plus one.
            entity.Id = (long)m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0) + 1;
            entity.AccountId = ((int)m_clsDbOperate.GetMaxValue("Account", "AC_Id", 0)) + 1;
            entity.SavingNo = 1;
            entity.TotalSavingNo = 1;
            entity.ChargeAmount = double.Parse(m_frmSellDef.txtAmount.Text.Trim());
            entity.ChargeMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
            entity.LastBalance = double.Parse(m_frmSellDef.txtLastBalance.Text.Trim());
            entity.Balance = double.Parse(m_frmSellDef.txtBalance.Text.Trim());

            double dclSquare = double.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=", m_iUserId.ToString(), "-1"));
            int intMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base clsMeter = MeterFactoty.Create(intMeterId);

            // P_Base1 is the unit price for the base money.
            double dclPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            entity.BaseMoney = clsMeter.GetMoney(dclSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dclPrice);

            double dclRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // P_PriceRate is a percentage, and dclRate / 100 - 1 keeps only the part above the
            // base. For example, price 2.0 with rate 120 gives 2.0 × 0.2 = 0.4 per unit, and rate
            // 100 gives 0.
            entity.PriceRateMoney = clsMeter.GetMoney(dclSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dclPrice * (dclRate / 100 - 1));

            double dclOther1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // P_Other1 and P_Other2 are each priced through GetMoney with the same square and
            // amount as the base.
            entity.OtherMoney1 = clsMeter.GetMoney(dclSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dclOther1);

            double dclOther2 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            entity.OtherMoney2 = clsMeter.GetMoney(dclSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dclOther2);

            entity.CardUpdateNo = 0;
            entity.PriceUpdateNo = 1;
            entity.OldCode = 0;
            entity.NewCode = 0;
            entity.NewMeterSn = "";
            entity.OldMeterSn = "";
            entity.BrushFlag = 0;
            entity.NewFlag = true;
            // Kind 13 is one of the kinds the monthly limit in CheckText sums, so this purchase
            // counts toward later checks in the same month.
            entity.KindId = 13;
            entity.OperatorId = OperatorEntityCtr.CurOperator.Id;

            return entity;
        }

        /// <summary>
        /// Re-reads the user's row and sets Status to 2; this is the entity that
        /// UserInfoEntityCtr.Update writes in the transaction. With no row, the entity keeps its
        /// defaults.
        /// </summary>
        private UserInfoEntity GetUserInfoEntity()
        {
            UserInfoEntity entity = new UserInfoEntity();
			
            using (DbDataReader myDataReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString().Trim(), "order by U_Id"))
            {
                if (myDataReader.Read())
                {
                    entity.Id = (int)myDataReader["U_Id"];
                    entity.Name = myDataReader["U_Name"].ToString().Trim();
                    entity.Address = myDataReader["U_Address"].ToString().Trim();
                    entity.Square = double.Parse(myDataReader["U_Square"].ToString().Trim());
                    entity.Paperwork = myDataReader["U_Paperwork"].ToString().Trim();
                    entity.Phone = myDataReader["U_Phone"].ToString().Trim();
                    entity.AreaId = (int)myDataReader["U_AreaId"];
                    entity.Remark = myDataReader["U_Remark"].ToString().Trim();
                    entity.Status = 2;
                }
            }
			
            return entity;
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// Rebuilds the view for the new kind and clears amount, money and amount choice so values
        /// entered under the previous kind are not carried over; any exception is shown instead of
        /// propagating.
        /// </summary>
        override protected void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.SetFormView();
                m_frmSellDef.txtAmount.Text = "0";
                m_frmSellDef.txtMoney.Text = "0";
                m_frmSellDef.cboAmount.SelectedIndex = -1;
                m_frmSellDef.btnPrint.Enabled = false;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Same reset as a kind change, so an amount priced under one price cannot be written under
        /// another.
        /// </summary>
        private void cboPriceKind_Click(object sender, EventArgs e)
        {
            m_frmSellDef.txtAmount.Text = "0";
            m_frmSellDef.txtMoney.Text = "0";
            m_frmSellDef.cboAmount.SelectedIndex = -1;
            m_frmSellDef.btnPrint.Enabled = false;
        }

        /// <summary>
        /// Runs in order: CheckText, confirmation, meter and card objects, read and check the card,
        /// build the entities, apply the stored-amount deduction, build the card data, then the
        /// transaction with the card write inside it, and finally relock the form.
        /// </summary>
        override protected void btnWrite_Click(object sender, EventArgs e)
        {
            try
            {
                AccountEntity accountEntity = new AccountEntity();
                DetailEntity detailEntity = new DetailEntity();
                UserInfoEntity userEntity = new UserInfoEntity();
                CardEntity entity = new CardEntity();

                // Validation comes before the confirmation prompt, so invalid input never reaches
                // the question.
                if (!this.CheckText())
                {
                    return;
                }

                // Character 10 is a line feed, putting the second message on its own line under
                // the kind name.
                string[] strMessage = {m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim(), m_frmSellDef.cboAccountKind.Text.Trim(), System.Convert.ToChar(10).ToString(), m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim()};
                if (MessageBox.Show(string.Concat(strMessage), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
				
                int intMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                Meter_Base clsMeter = MeterFactoty.Create(intMeterId);
				
                // The card handler is chosen by MK_SysId of the meter kind, so meter and card type
                // both follow the selected account kind.
                int intCardId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", intMeterId.ToString(), "-1"));
                Card_Base myCard = CardFactory.Create(intCardId);
				
                // ReadCardData fills the entity by reference; a failed read stops before anything
                // is built or written.
                if (!myCard.ReadCardData(ref entity))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
				
                // The meter decides whether the card just read may be used for a new account.
                if (!clsMeter.CheckNewCard(m_frmSellDef, entity))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message9").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
				
                accountEntity = GetAccountEntity();
                detailEntity = GetDetailEntity();
                userEntity = GetUserInfoEntity();
                // A second detail copy feeds only the card. Without stored amount it carries the
                // same values as the saved detail. With stored amount its money and amount are
                // reduced, while the detail saved to the database keeps the full values.
                DetailEntity detailEntityRM = GetDetailEntity();
				
                if (m_frmSellDef.chkStoredAmount.Checked)
                {
                    double dclStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
					
                    // For meter ids 4 and 58 the stored amount is scaled by 100 before
                    // subtracting, so a stored amount of 5 removes 500.
                    if (intMeterId == 4 || intMeterId == 58)
                    {
                        dclStoredAmount *= 100;
                    }
					
                    detailEntityRM.ChargeMoney = detailEntity.ChargeMoney - dclStoredAmount;
                    detailEntityRM.ChargeAmount = detailEntity.ChargeAmount - dclStoredAmount;
					
                    // For meters 53, 63, 65 and 66 only the reduced money must stay non-negative;
                    // others require both money and amount to. For example, money 30 with stored
                    // amount 50 gives -20 and is refused.
                    switch(intMeterId)
                    {
                        case 53:
                        case 63:
                        case 65:
                        case 66:
                            if (detailEntityRM.ChargeMoney < 0)
                            {
                                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message70").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            break;
                        default:
                            if (detailEntityRM.ChargeAmount < 0 || detailEntityRM.ChargeMoney < 0)
                            {
                                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message70").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            break;
                    }
                }
				
                #region 写卡数据

                // Card data is built from the reduced detail and the account's meter number.
                entity = clsMeter.GetCardEntity(m_frmSellDef, detailEntityRM, accountEntity.MeterNo);

                #endregion

                try
                {
                    // The transaction is kept on the shared DBOper.Server object. Commit is
                    // reached only after the card write succeeds; a failed card write or any
                    // exception calls Rollback.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                    AccountEntityCtr.Insert(accountEntity);
                    DetailEntityCtr.Insert(detailEntity);
                    UserInfoEntityCtr.Update(userEntity);
                    // Records the operation for the current operator under the detail's kind id.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, detailEntity.KindId);
                    if (!myCard.WriteCardData(entity))
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message11").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        DBOper.Server.Transaction.Rollback();
                        return;
                    }
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                // The success message appears only after commit; a differential backup follows
                // only when DBOper.IsServer is set.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message14").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                if (DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
				
                // SetFormView now finds the new account and locks the price and meter fields.
                // Amount entry and Write are then disabled and Print is enabled for the finished
                // sale.
                SetFormView();
                m_frmSellDef.btnWrite.Enabled = false;
                m_frmSellDef.btnPrint.Enabled = true;
                m_frmSellDef.txtAmount.Enabled = false;
                m_frmSellDef.txtMoney.Enabled = false;
                m_frmSellDef.cboAmount.Enabled = false;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
    }
}
