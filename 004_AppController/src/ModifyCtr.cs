/*
 * Specializes the SellDefCtr sell form. InitFormView resets and locks the form, and SetFormView
 * fills in the customer, area, price and meter details for m_iUserId. The two KeyUp handlers keep
 * amount, money and balance in step using the price's P_Price1. btnWrite_Click runs CheckText,
 * reads the card, checks it against the customer and the first account row, and builds the record
 * with GetDetailEntity and the card data with the meter object. It then updates the detail record,
 * logs the operator and writes the card inside one transaction on DBOper.Server. Meter objects
 * come from MeterFactoty using the AK_MeterId of the account kind chosen in cboAccountKind, so
 * most steps need that combo to hold a valid name.
 */
using System;
using App.View;
using System.Windows.Forms;
using Brametia.DBServer;
using Bus.Entity;
using Bus.Meter;
using Bus.Card;
using System.Data.Common;
using Bus.Customer;
using Bus.Public;
using Brametia.Files;

namespace App.Controller
{
    /// <summary>
    /// Sealed subclass of SellDefCtr that overrides form setup, validation, record building, the
    /// amount and money key handlers and the write button; m_frmSellDef, m_clsDbOperate,
    /// m_clsIniFile and m_iUserId are inherited.
    /// </summary>
    public sealed class ModifyCtr : SellDefCtr
    {
        /// <summary>
        /// Calls the base first so these settings override whatever the base applied; labels come
        /// from the ini file's frmSellDef section, and the entry fields, combos and the write and
        /// print buttons are disabled and emptied.
        /// </summary>
        protected override void InitFormView()
        {
            base.InitFormView();

            m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmModify");
            m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblAmount").Trim();
            m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblMoney").Trim();
            
            // Print is enabled again only at the end of a successful btnWrite_Click.
            m_frmSellDef.btnWrite.Enabled = false ;
            m_frmSellDef.btnPrint.Enabled = false;
            m_frmSellDef.txtAmount.Enabled = false ;
            m_frmSellDef.txtMoney.Enabled = false;
            m_frmSellDef.cboAmount.Enabled = false ;
            m_frmSellDef.cboPriceKind.Enabled = false;
            m_frmSellDef.cboAccountKind.Enabled = false;
            m_frmSellDef.chkNoCharge.Visible = false;
            m_frmSellDef.lblNewMeterSn.Visible = false;
            m_frmSellDef.txtNewMeterSn.Visible = false;
            m_frmSellDef.txtMeterSn.Enabled = false;
            
            // Clearing the combos leaves SelectedIndex at -1, which makes SetFormView stop after
            // the customer fields and makes both KeyUp handlers return at once until the lists are
            // refilled.
            m_frmSellDef.cboPriceKind.Items.Clear();
            m_frmSellDef.cboAmount.Items.Clear();
            m_frmSellDef.cboAccountKind.Items.Clear();
            m_frmSellDef.lstvAccount.Clear();
            

            m_frmSellDef.txtAmount.Text = "" ;
            m_frmSellDef.txtMoney.Text ="" ;
            m_frmSellDef.txtName.Text = "";
            m_frmSellDef.txtUserId.Text = "";
            m_frmSellDef.txtAddress.Text = "";
            m_frmSellDef.txtPhone.Text = "";
            m_frmSellDef.txtArea.Text = "";
        }
        /// <summary>
        /// Fills the customer block from UserInfo, then, only when an account kind is selected, the
        /// price kind and meter-specific fields, and finally the base view.
        /// </summary>
        protected override void SetFormView()
        {
            // Stays -1 when no UserInfo row matches m_iUserId, and that -1 is what gets passed to
            // AreaEntityCtr.IdToName.
            int iAreaId = -1;
            using (DbDataReader record = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=",
                m_iUserId.ToString(), "order by U_Id"))
            {
                if (record.Read())
                {
                    m_frmSellDef.txtPhone.Text = record["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = record["U_Name"].ToString().Trim();
                    // D8 left-pads the id with zeros to eight digits, e.g. 42 becomes 00000042;
                    // later code int.Parses this text back to the number.
                    m_frmSellDef.txtUserId.Text = ((int)record["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = record["U_Address"].ToString().Trim();
                    iAreaId = int.Parse(record["U_AreaId"].ToString().Trim());
                }
            }

            m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();        

            // With no account kind chosen the method returns before the base SetFormView runs.
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
            {
                return;
            }

            m_frmSellDef.cboPriceKind.Items.Clear();
            int iAccKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            string[] sColumns = { "*" };
            string[] sTables = { "UserInfo", "Account", "Price" };
            // Each where entry pairs field, condition, value and and/or by index; values that are
            // column names (AC_UserId, P_Id) join the three tables, so this finds the enabled
            // account of this user whose price belongs to the chosen account kind.
            string[] sWhereFields = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sWhereValues = { "AC_UserId", "P_Id", iAccKindId.ToString(), m_iUserId.ToString(),"1"};
            string[] sAndOrs = { "and", "and", "and", "and","" };
            string[] sCondition = { "=","=","=","=","="};
            string sOrder = "order by P_Id";

            using (DbDataReader reader = m_clsDbOperate.GetRecord(sTables, sColumns, sWhereFields, sCondition, 
                sWhereValues, sAndOrs, sOrder))
            {
                // Only the first row in P_Id order is added, so the price combo holds at most one
                // item, selected at index 0.
                if (reader.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(reader["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
            }

            // The account kind name selects AK_MeterId, and MeterFactoty turns that id into the
            // meter object that adjusts the form; the same lookup recurs in the methods below.
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            Meter_Base meter = MeterFactoty.Create(iMeterId);
            meter.SetFormView(m_frmSellDef);    

            base.SetFormView();

        }
        /// <summary>
        /// Runs the base checks, then three more in order: the WAccount end date, the meter's own
        /// CheckText, and for operators of rank 0 a monthly money limit for the price; the first
        /// failure shows a message and returns false.
        /// </summary>
        protected override bool CheckText()
        {
            if (!base.CheckText())
            {
                return false;
            }

            string[] sColumns = { "*" };
            string[] sTables = { "UserInfo", "WAccount" };
            // Joins UserInfo and WAccount on the user id and keeps rows where U_WStatus and
            // WA_Enabled are 1; with no such row the date check is skipped.
            string[] sWhereFields = { "WA_UserId", "WA_UserId", "U_WStatus","WA_Enabled" };
            string[] sWhereValues = { "U_Id", int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(),"1","1" };
            string[] sAndOrs = { "and", "and", "and", "" };
            string[] sCondition = { "=", "=", "=", "=" };
            string sOrder = "";
            using (DbDataReader reader = m_clsDbOperate.GetRecord(sTables, sColumns, sWhereFields, sCondition,
                sWhereValues, sAndOrs, sOrder))
            {
                if (reader.Read())
                {
                    DateTime dt = DateTime.Parse(reader["WA_EndDate"].ToString());
                    // Drops the time part, so the check fails from 00:00 of the end date onward;
                    // an end date of today at 18:00 is already expired at 09:00 today.
                    dt = DateTime.Parse(dt.ToString("yyyy-MM-dd") + " 00:00:00");
                    if (DateTime.Now > dt)
                    {
                        MessageBox.Show(
                            m_clsIniFile.ReadFile("frmSellDef", "Message75").Trim(),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        return false;
                    }
                }
            }

            // A false from the meter's CheckText ends validation before the limit check.
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base meter = MeterFactoty.Create(iMeterId);
            if (!meter.CheckText(m_frmSellDef))
            {
                return false;
            }
            //顶峰电价限值控制
            if (OperatorEntityCtr.CurOperator.OperatorRank == 0)
            {
                // Only rank 0 operators are limited: this month's charged money for the user and
                // account kind plus the money now in txtMoney must not exceed the price's
                // P_LimitMoney.
                double dPriceLimitMoney = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_LimitMoney","P_Name",
                    "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                string sStartTime;
                string sEndTime;
                // The window runs from the 1st of this month to the 1st of next month, both ends
                // inclusive in the query below; AddMonths(1) rolls December into January of the
                // next year.
                sStartTime = DateTime.Now.ToString("yyyy-MM").Trim() + "-01 00:00:00";
                sEndTime = DateTime.Now.AddMonths(1).ToString("yyyy-MM").Trim() + "-01 00:00:00";
                int iAccKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
                double dTotalChargeMoney = 0;

                string[] sCols = { "sum(D_ChargeMoney) As TotalChargeMoney" };
                string[] sTabs = { "Detail", "Account", "Price", "DetailKind" };
                // Sums D_ChargeMoney of detail rows of kinds 13, 14 and 23 joined through Account
                // and Price to this user and account kind; the last value is a literal list used
                // with the in condition.
                string[] sWhrFlds = { "D_KindId", "D_AccountId", "AC_PriceId",
                                        "AC_UserId", "P_AccKindId", "D_HappenDate",
                                        "D_HappenDate","D_KindId"};
                string[] sWhrVals = {  "DK_Id", "AC_Id", "P_Id",
                                        int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), iAccKindId.ToString() ,
                                        m_clsDbOperate.ToDbDateTime(sStartTime),
                                        m_clsDbOperate.ToDbDateTime(sEndTime),"(13,14,23)"};
                string[] sAnds = { "and", "and", "and", 
                                    "and", "and", "and","and","" };
                string[] sConds = { "=", "=", "=", "=", "=",">=","<=","in" };
                string sordr = "";
                using (DbDataReader reader = m_clsDbOperate.GetRecord(sTabs, sCols, sWhrFlds, sConds,
                    sWhrVals, sAnds, sordr))
                {
                    if (reader.Read())
                    {
                        // SUM over no rows gives a database null, which reads back as an empty
                        // string, so the total stays 0 instead of failing double.Parse.
                        if (reader["TotalChargeMoney"].ToString().Length > 0)
                        {
                            dTotalChargeMoney = double.Parse(reader["TotalChargeMoney"].ToString());
                        }
                    }
                }

                double dMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());

                // E.g. limit 500, 420 already charged and 100 entered gives 520 > 500, so the sale
                // is refused; a sum of exactly 500 passes.
                if (dTotalChargeMoney+dMoney > dPriceLimitMoney)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message10").Trim() 
                    + dPriceLimitMoney.ToString().Trim()+ m_clsIniFile.ReadFile("Units", "Units1").Trim(), "",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Starts from the base entity and overwrites amount, money and both balances from the form
        /// text, then prices each money component through the meter's GetMoney with the user's
        /// U_Square, the entered amount and one Price column as the third argument.
        /// </summary>
        protected override DetailEntity GetDetailEntity()
        {
            DetailEntity TDetail = new DetailEntity();
            TDetail = base.GetDetailEntity();
            // These parses throw on empty or non-numeric text; btnWrite_Click calls this after
            // CheckText, and its outer handler catches any exception.
            TDetail.ChargeAmount = double.Parse(m_frmSellDef.txtAmount.Text.Trim());
            TDetail.ChargeMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
            TDetail.Balance = double.Parse(m_frmSellDef.txtBalance.Text.Trim());
            TDetail.LastBalance = double.Parse(m_frmSellDef.txtLastBalance.Text.Trim());
            double dSquare = double.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=",
                int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "-1"));
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            Meter_Base tMeter = MeterFactoty.Create(iMeterId);

            double dBase1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            TDetail.BaseMoney = tMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dBase1);

            double dPriceRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // The rate part passes dBase1 * (P_PriceRate / 100 - 1) as the unit value, e.g. base
            // 0.5 and rate 120 give 0.5 * 0.2 = 0.1; a rate of 100 gives 0.
            TDetail.PriceRateMoney = tMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()),
                dBase1 * (dPriceRate / 100 - 1));

            double dOther1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            TDetail.OtherMoney1 = tMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dOther1);

            double dOther2 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            TDetail.OtherMoney2 = tMeter.GetMoney(dSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dOther2);

            TDetail.BrushFlag = 0;

            // KindId is not set here, so this reads whatever the base GetDetailEntity assigned;
            // only kind 13 marks the record as new.
            if (TDetail.KindId == 13)
            {
                TDetail.NewFlag = true;
            }
            else
            {
                TDetail.NewFlag = false;
            }

            TDetail.OperatorId = OperatorEntityCtr.CurOperator.Id;


            return TDetail;
        }
        /// <summary>
        /// Recomputes money from the typed amount: txtMoney becomes the meter's GetMoney for
        /// U_Square, the amount and P_Price1, shown with two decimals. Both balance boxes show a
        /// stored balance when the balance label is visible, otherwise 0. Any exception shows its
        /// message and clears txtAmount.
        /// </summary>
        protected override void txtAmount_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_frmSellDef.cboPriceKind.SelectedIndex == -1)
                {
                    return;
                }

                if (m_frmSellDef.txtAmount.Text.Trim().Length <= 0)
                {
                    m_frmSellDef.txtMoney.Text = "";
                    m_frmSellDef.txtAmount.Text = "";

                }
                else 
                {
                    
                    int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                        m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));

                    Meter_Base meter = MeterFactoty.Create(iMeterId);
                    
                    // A lone decimal separator would make double.Parse throw, so both boxes are
                    // cleared and the handler waits for more input.
                    if (m_frmSellDef.txtAmount.Text.Trim()=="."||m_frmSellDef.txtAmount.Text.Trim()==",")
                    {
                        m_frmSellDef.txtMoney.Text = "";
                        m_frmSellDef.txtAmount.Text = "";
                        return;
                    }
                    
                    double dRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=",
                        m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                    double dPrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Name", "=",
                        m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));

                    double dAmount = double.Parse(m_frmSellDef.txtAmount.Text.Trim());
                    double dSquare = double.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=",
                        int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "-1"));

                    m_frmSellDef.txtMoney.Text = meter.GetMoney(dSquare,dAmount,dPrice1).ToString("F2").Trim();
                           
                    // Reset first so the boxes read 0 whenever the balance label is hidden.
                    m_frmSellDef.txtBalance.Text = "0";
                    m_frmSellDef.txtLastBalance.Text = "0";

                    if (m_frmSellDef.lblBalance.Visible)
                    {
                        DetailEntity tDetail = new DetailEntity();
                        int iCustomerId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                        int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                        string[] sColumns = { "*" };
                        string[] sTables = { "UserInfo", "Account", "Price", "Detail" };
                        // Joins the customer's enabled account for this price to its detail rows
                        // of kinds 13, 14, 15, 16, 22, 23 and 47; the sort order comes from the
                        // customer type named by the CustomerKind ini entry, which defaults to 0.
                        string[] sWhereFields = { "U_Id", "AC_PriceId", "AC_Id","U_Id","P_Id","D_KindId","AC_Enabled" };
                        string[] sWhereValues = { "AC_UserId", "P_Id", "D_AccountId",
                            iCustomerId.ToString(), iPriceId.ToString(),"(13,14,15,16,22,23,47)","1"};
                        string[] sAndOrs = { "and","and","and","and","and","and","" };
                        string[] sCondition = { "=", "=", "=", "=", "=","in","="};
                        int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                        Customer_Base tCustomer = CustomerFactoty.Create(iCustomerKind);
                        string sOrder = tCustomer.GetOrderFieldForDetail();

                        using (DbDataReader record = m_clsDbOperate.GetRecord(sTables, sColumns, sWhereFields, sCondition,
                            sWhereValues, sAndOrs, sOrder))
                        {
                            if (record.Read())
                            {
                                // The second Read means the values come from the second row in
                                // that order; with exactly one row, tDetail's balances are not
                                // assigned here, and with none they are set to 0.
                                if (record.Read())
                                {
                                    tDetail.LastBalance = double.Parse(record["D_LastBalance"].ToString());
                                    tDetail.Balance = double.Parse(record["D_Balance"].ToString());
                                }
                            }
                            else
                            {
                                tDetail.LastBalance = 0;
                                tDetail.Balance = 0;
                            }
                        }
                        // Both boxes get the stored D_Balance, not D_LastBalance.
                        double dLastBalance = tDetail.Balance;
                        m_frmSellDef.txtLastBalance.Text = dLastBalance.ToString();
                        m_frmSellDef.txtBalance.Text = dLastBalance.ToString();
                    }      
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_frmSellDef.txtAmount.Text = "";
            }
        }
        /// <summary>
        /// Inverse of txtAmount_KeyUp: it derives the amount from the typed money by plain division
        /// by P_Price1. When the balance label is visible, it then replaces that amount with a
        /// whole count of units and shows the leftover as the balance. Any exception shows its
        /// message and clears txtMoney.
        /// </summary>
        protected override void txtMoney_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_frmSellDef.cboPriceKind.SelectedIndex == -1)
                {
                    return;
                }

                if (m_frmSellDef.txtMoney.Text.Trim().Length <= 0)
                {
                    m_frmSellDef.txtAmount.Text = "";
                    m_frmSellDef.txtMoney.Text = "";
                }
                else
                {
                    if (m_frmSellDef.txtMoney.Text.Trim() == "." || m_frmSellDef.txtMoney.Text.Trim() == ",")
                    {
                        m_frmSellDef.txtMoney.Text = "";
                        m_frmSellDef.txtAmount.Text = "";
                        return;
                    }
       
                    int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                        m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base meter = MeterFactoty.Create(iMeterId);
                    double dRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=",
                        m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
                    double dPrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Name", "=",
                        m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));

                    double dMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
                    double dAmount = 0;
                    // E.g. money 10 at price 0.5 gives 20.00; this division does not go through
                    // the meter's GetMoney as txtAmount_KeyUp does.
                    dAmount = dMoney / dPrice1;

                    m_frmSellDef.txtAmount.Text = dAmount.ToString("F2").Trim();
                    m_frmSellDef.txtBalance.Text = "0";
                    m_frmSellDef.txtLastBalance.Text = "0";

                    if (m_frmSellDef.lblBalance.Visible)
                    {
                        DetailEntity tDetail = new DetailEntity();
                        int iCustomerId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                        int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                        string[] sColumns = { "*" };
                        string[] sTables = { "UserInfo", "Account", "Price", "Detail" };
                        string[] sWhereFields = { "U_Id", "AC_PriceId", "AC_Id","U_Id","P_Id","D_KindId","AC_Enabled" };
                        string[] sWhereValues = { "AC_UserId", "P_Id", "D_AccountId",
                            iCustomerId.ToString(), iPriceId.ToString(),"(13,14,15,16,22,23,47)","1"};
                        string[] sAndOrs = { "and", "and", "and", "and", "and", "and", "" };
                        string[] sCondition = { "=", "=", "=", "=", "=", "in", "=" };
                        int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                        Customer_Base tCustomer = CustomerFactoty.Create(iCustomerKind);
                        string sOrder = tCustomer.GetOrderFieldForDetail();

                        using (DbDataReader record = m_clsDbOperate.GetRecord(sTables, sColumns, sWhereFields, sCondition,
                            sWhereValues, sAndOrs, sOrder))
                        {
                            if (record.Read())
                            {
                                if (record.Read())
                                {
                                    tDetail.LastBalance = double.Parse(record["D_LastBalance"].ToString());
                                    tDetail.Balance = double.Parse(record["D_Balance"].ToString());
                                }
                            }
                            else
                            {
                                tDetail.LastBalance = 0;
                                tDetail.Balance = 0;
                            }
                        }

                        // The stored balance is added to the new money before it is split into
                        // whole units and a remainder.
                        double dLastBalance = tDetail.Balance;
                        m_frmSellDef.txtLastBalance.Text = dLastBalance.ToString();

                        //在一些电能表中 计算出来的块数总有一部分余数并没有显示出来 块数计算有些问题,从而导致剩余金额一直不重复出现
                        //所以，新写代码。。将系统这次应找剩余部分正确地算出来 和控件一致
                        Int64 iPrice = Convert.ToInt64(dPrice1*100000);//电价转化为整数便于计算
                        // E.g. price 0.5, money 10, stored balance 0.3: iPrice 50000, iMoney
                        // 1030000, amount 1030000 / 50000 = 20, remainder 30000 gives balance 0.3.
                        // Convert.ToInt64 rounds to the nearest integer, and a zero price makes
                        // the integer division throw, which the catch reports.
                        Int64 iMoney = Convert.ToInt64((dMoney + dLastBalance) *100000);//金额转化为整数便于计算
                        double dBalance = (iMoney % iPrice) / 100000d;//余额

                        m_frmSellDef.txtBalance.Text = dBalance.ToString();
                        // Integer division drops the remainder, so the shown amount is a whole
                        // number that replaces the two-decimal value set above.
                        m_frmSellDef.txtAmount.Text = (iMoney / iPrice).ToString().Trim();
                    }                  
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_frmSellDef.txtMoney.Text = "";
            }
        }
        /// <summary>
        /// Checks, confirms with the user, then validates the card. It must read, be of card kind
        /// 1, and carry a meter number whose enabled account belongs to the shown user. That number
        /// must match the first account row, and that row's Tag must not be 1. Only then are the
        /// record and card data built and written.
        /// </summary>
        protected override void btnWrite_Click(object sender, EventArgs e)
        {
            try
            {
                DetailEntity tDetail = new DetailEntity();
                CardEntity tCard = new CardEntity();

                if (!CheckText())
                {
                    return;
                }
                // Answering No stops before the card is read or anything is written.
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim()
                    + m_frmSellDef.cboAccountKind.Text.Trim() + '\r' 
                    + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim()
                    , "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                    m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));

                Meter_Base meter = MeterFactoty.Create(iMeterId);

                // The meter kind's MK_SysId picks the card implementation used for both reading
                // and writing.
                int iCardId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMeterId.ToString(), "-1"));

                Card_Base card = CardFactory.Create(iCardId);


                if (!card.ReadCardData(ref tCard))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (tCard.m_iCardKind != 1)
                {

                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message22").Trim(), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                string[] sTabs = { "Account" };
                string[] sWhrFlds = { "AC_MeterNo", "AC_Enabled" };
                string[] sWhrVals = { tCard.m_iMeterNo.ToString(), "1"};
                string[] sAnds = { "and","" };
                string[] sConds = { "=","="};
                // Finds the owner of the enabled account with the card's meter number; a mismatch
                // with txtUserId means the card is tied to another customer.
                int iUserId = int.Parse(m_clsDbOperate.GetFieldValue(sTabs, "AC_UserId", sWhrFlds, sConds, sWhrVals, sAnds, "-1"));

                if (iUserId!=int.Parse(m_frmSellDef.txtUserId.Text.Trim()))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message23").Trim(), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Reads the first lstvAccount row, so an empty list throws and lands in the outer
                // catch.
                if (int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim())!=tCard.m_iMeterNo)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message34").Trim(), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (int.Parse(m_frmSellDef.lstvAccount.Items[0].Tag.ToString().Trim()) == 1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message25").Trim(),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                
                tDetail = GetDetailEntity();
                // The meter rebuilds the card entity from the form and tDetail, keeping the meter
                // number read from the card.
                tCard = meter.GetCardEntity(m_frmSellDef, tDetail, tCard.m_iMeterNo);

                // Only detail kinds 14, 13 and 23 may be written; other kinds stop before any
                // database change.
                if (tDetail.KindId != 14
                    && tDetail.KindId != 13
                    && tDetail.KindId != 23)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message30").Trim(),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                try
                {
                    // The database changes come first and stay uncommitted until the card write
                    // succeeds, so declining a retry rolls back the detail update and operator
                    // log.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                    DetailEntityCtr.Update(tDetail);
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, tDetail.KindId);
                   
                    // Loops until the card write succeeds or the user answers No, each Yes
                    // retrying the same tCard.
                    while(true)
                    {
                        if (!card.WriteCardData(tCard))
                        {
                            if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message39").Trim(), "",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                            {
                                DBOper.Server.Transaction.Rollback();
                                return;
                            }
                            else {
                                continue;
                            }
                        }
                        break;
                    }
                    
                    // Commit happens only after the card write succeeds; any exception in the
                    // block rolls back and returns before the success message.
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message27").Trim(), "",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                //数据库热备开始
                if (DBOper.IsServer)
                {
                    // Runs after the commit, using the database and differential backup names held
                    // by DBOper.
                    m_clsDbOperate.BackupByDiff(Bus.Public.DBOper.DatabaseName, Bus.Public.DBOper.DiffBackupName);
                }
                //数据库热备结束

                this.m_frmSellDef.btnWrite.Enabled = false;
                // After a successful write, the write button and entry controls stay disabled and
                // only print is enabled.
                m_frmSellDef.cboAccountKind.Enabled = false;
                m_frmSellDef.txtAmount.Enabled = false;
                m_frmSellDef.txtMoney.Enabled = false;
                m_frmSellDef.cboAmount.Enabled = false;
                this.m_frmSellDef.btnPrint.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
