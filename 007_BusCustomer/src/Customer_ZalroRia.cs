/*
 * Customizes the shared customer behaviour of Customer_Base for one customer by printing a receipt
 * for a single Detail record and trimming the sale and user forms. PrintInvoice picks one of two
 * report templates by the record's detail kind. It reads most values with one GetFieldValue lookup
 * per column through the shared m_clsDbOperate, then writes each value into named text boxes and
 * prints. The sale-form SetFormView hides the balance fields and columns, then refills the detail
 * list from a four-table query. The user-form SetFormView only hides the square field.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Data.Common;
using Brametia.DBServer;
using Brametia.Files;
using App.View;
using Bus.Entity;
using Bus.Meter;

namespace Bus.Customer
{
	/// <summary>
	/// Sealed. The database helper m_clsDbOperate, the INI reader m_clsIniFile and SmallToBigMoney
	/// all come from Customer_Base.
	/// </summary>
	public sealed class Customer_ZalroRia:Customer_Base
	{
		/// <summary>
		/// Prints the Detail record iDetailId for user iUserId. iPriceId and iAccountKindId pick
		/// the price row and the meter, so the caller must pass ids that belong to that record.
		/// </summary>
		public override void PrintInvoice(int iUserId,int iPriceId,int iAccountKindId,long iDetailId)
		{
            // The detail kind read here chooses the template, the number format and the date
            // source for everything that follows.
            int iDetailKindId = int.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_KindId", "D_Id", "=", iDetailId.ToString(), "").Trim());
			// Kinds 15 and 16 use the Biaozhun template, money fixed to two decimals and the
			// record's own date. Every other kind uses the LanleZo template, today's date and a
			// running total of charged amounts.
			if(iDetailKindId == 15 || 
               iDetailKindId == 16)
			{
                // The account kind's meter decides how the charged amount is formatted and which
                // amount unit label is printed.
                int iMeterId = int.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));
                Bus.Meter.Meter_Base clsMeter = Bus.Meter.MeterFactoty.Create(iMeterId);

				gregn6Lib.GridppReport Preview = new gregn6Lib.GridppReportClass();
				Preview.LoadFromFile(FileOperate.GetApplicationDir().Trim()+"\\Invoice\\Invoice_Biaozhun.grf");
                string strDetailKindName = Customer_Base.m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", iDetailKindId.ToString(), "").Trim();
                // D8 pads the user id to eight digits, so 42 becomes "00000042".
                string strUserId = iUserId.ToString("D8");
                // Despite its name, strPriceKindName holds the P_Price1 value, which goes into
                // txtPrice; the P_Name value goes into txtPriceKind.
                string strPriceKindName = Customer_Base.m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim();
                string strUserName = Customer_Base.m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim();
                string strUserAddress = Customer_Base.m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim();
                string strPriceName = Customer_Base.m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", iPriceId.ToString(), "").Trim();
                // F2 fixes two decimals, so a stored 12.5 becomes "12.50".
                string strChargeMoney = double.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
                string strChargeAmount = clsMeter.FormatAmount(double.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));
                string strBigMoney = "";
                // The F2 text is parsed back to a number first, so "12.50" reaches SmallToBigMoney
                // as "12.5".
                strBigMoney = this.SmallToBigMoney(double.Parse(strChargeMoney.Trim()).ToString());
                string strPrintDate = "";
                // The record's D_HappenDate is reformatted to a fixed year-month-day
                // hour:minute:second layout for the printout.
                strPrintDate = DateTime.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate", "D_Id", "=", iDetailId.ToString(), DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");
                int iOperatorId = int.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());
                string strOperatorName = Customer_Base.m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim ();
                // The template holds two copies of each field; those ending in 1 get the same
                // values, so both copies print identical data.
                Preview.ControlByName("txtUserNo").AsMemoBox.Text=strUserId;
                Preview.ControlByName("txtUserName").AsMemoBox.Text=strUserName;
                Preview.ControlByName("txtUserAddress").AsMemoBox.Text=strUserAddress;
                Preview.ControlByName("txtDetailKind").AsMemoBox.Text=strDetailKindName;
                Preview.ControlByName("txtPriceKind").AsMemoBox.Text=strPriceName;
                Preview.ControlByName("txtPrice").AsMemoBox.Text=strPriceKindName;
                Preview.ControlByName("txtChargeMoney").AsMemoBox.Text=strChargeMoney;
                Preview.ControlByName("txtChargeAmount").AsMemoBox.Text=strChargeAmount;
                Preview.ControlByName("txtBigMoney").AsMemoBox.Text=strBigMoney;
                // Price units and money units both come from the same Units1 key of the INI file.
                Preview.ControlByName("txtPriceUnits").AsMemoBox.Text=m_clsIniFile.ReadFile("Units", "Units1").Trim();
                Preview.ControlByName("txtMoneyUnits").AsMemoBox.Text=m_clsIniFile.ReadFile("Units", "Units1").Trim();
                Preview.ControlByName("txtAmountUnits").AsMemoBox.Text=clsMeter.GetUnits().Trim();
                Preview.ControlByName("txtPrintDate").AsMemoBox.Text=strPrintDate;
                Preview.ControlByName("txtOperator").AsMemoBox.Text=strOperatorName;
                Preview.ControlByName("txtUserNo1").AsMemoBox.Text=strUserId;
                Preview.ControlByName("txtUserName1").AsMemoBox.Text=strUserName;
                Preview.ControlByName("txtUserAddress1").AsMemoBox.Text=strUserAddress;
                Preview.ControlByName("txtDetailKind1").AsMemoBox.Text=strDetailKindName;
                Preview.ControlByName("txtPriceKind1").AsMemoBox.Text=strPriceName;
                Preview.ControlByName("txtPrice1").AsMemoBox.Text=strPriceKindName;
                Preview.ControlByName("txtChargeMoney1").AsMemoBox.Text=strChargeMoney;
                Preview.ControlByName("txtChargeAmount1").AsMemoBox.Text=strChargeAmount;
                Preview.ControlByName("txtBigMoney1").AsMemoBox.Text=strBigMoney;
                Preview.ControlByName("txtPriceUnits1").AsMemoBox.Text=m_clsIniFile.ReadFile("Units", "Units1").Trim();
                Preview.ControlByName("txtMoneyUnits1").AsMemoBox.Text=m_clsIniFile.ReadFile("Units", "Units1").Trim(); 
                Preview.ControlByName("txtAmountUnits1").AsMemoBox.Text=clsMeter.GetUnits().Trim();
                Preview.ControlByName("txtPrintDate1").AsMemoBox.Text=strPrintDate;
                Preview.ControlByName("txtOperator1").AsMemoBox.Text=strOperatorName;
                Preview.Print(false);
			}
			else
			{
                int iMeterId = int.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));
                Bus.Meter.Meter_Base clsMeter = Bus.Meter.MeterFactoty.Create(iMeterId);
				gregn6Lib.GridppReport Preview = new gregn6Lib.GridppReportClass();
				Preview.LoadFromFile(FileOperate.GetApplicationDir().Trim()+"\\Invoice\\Invoice_LanleZo.grf");
                string strUserId = iUserId.ToString("D8");
                string strUserName = Customer_Base.m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim();
                string strUserAddress = Customer_Base.m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim();
                string strPriceName = Customer_Base.m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", iPriceId.ToString(), "").Trim();
                // Unlike the kind 15/16 branch, no decimal format is applied here, so a stored
                // 12.50 prints as "12.5".
                string strChargeMoney = double.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString();
                string strChargeAmount = clsMeter.FormatAmount(double.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));
                string strBigMoney = "";
                strBigMoney = this.SmallToBigMoney(double.Parse(strChargeMoney.Trim()).ToString());
                int iOperatorId = int.Parse(Customer_Base.m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());
                string strOperatorName = Customer_Base.m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim ();
                string strPriceKindName = Customer_Base.m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "0").Trim();
                // Parsing to double and back drops trailing zeros, so a price of "3.50" prints as
                // "3.5".
                string strPrice = double.Parse(strPriceKindName).ToString();
                // Stays "0" when no rows match: SUM over no rows gives NULL, which reads back as
                // an empty string and fails the length check below.
                string strTotalCharge = "0";
                // The arrays are parallel: strCols[i], strConds1[i] and strValues[i] form one
                // condition, joined to the next by strConds[i]. Together they join Detail to
                // DetailKind, Detail to Account and Account to Price, then filter by this user,
                // this account kind and detail kinds 13, 14 and 23.
                string[] strFields = {"sum(D_ChargeAmount) As TotalChargeAmount"};
                string[] strFroms = {"Detail","Account","Price","DetailKind"};
                string[] strCols = {"D_KindId","D_AccountId","AC_PriceId","AC_UserId","P_AccKindId","D_KindId"};
                string[] strValues = {"DK_Id","AC_Id","P_Id",iUserId.ToString().Trim(),iAccountKindId.ToString(),"(13,14,23)"};
                string[] strConds = {"and","and","and","and","and",""};
                string[] strConds1 = {"=","=","=","=","=","in"};
                string strOrderBy = "";
                DbDataReader dr=m_clsDbOperate.GetRecord(strFroms,strFields,strCols,strConds1,strValues,strConds,strOrderBy);
                try
                {								
                    // Only the first row is read, since an aggregate without grouping returns a
                    // single row.
                    if(dr.Read() && dr["TotalChargeAmount"].ToString().Length > 0)
                    {
                        strTotalCharge = double.Parse(dr["TotalChargeAmount"].ToString()).ToString().Trim();
                    }
                }
                finally
                {
                    // The reader is disposed even if parsing the sum throws, so the database
                    // connection it holds is not left open.
                    if(dr != null)
                    {
                        dr.Dispose();
                    }
                }

                string strYear,strMonth,strDay;
                // The printed year, month and day come from the current clock, not from the
                // record; D4 and D2 pad them, so March prints as "03".
                strYear = DateTime.Now.Year.ToString("D4");
                strMonth = DateTime.Now.Month.ToString("D2");
                strDay = DateTime.Now.Day.ToString("D2");
                Preview.ControlByName("txtUserNo").AsMemoBox.Text=strUserId;
                Preview.ControlByName("txtUserName").AsMemoBox.Text=strUserName;
                Preview.ControlByName("txtUserAddress").AsMemoBox.Text=strUserAddress;
                Preview.ControlByName("txtPriceKind").AsMemoBox.Text=strPriceName;
                Preview.ControlByName("txtPrice").AsMemoBox.Text=strPrice;
                Preview.ControlByName("txtChargeMoney").AsMemoBox.Text=strChargeMoney;
                Preview.ControlByName("txtChargeAmount").AsMemoBox.Text=strChargeAmount;
                Preview.ControlByName("txtBigMoney").AsMemoBox.Text=strBigMoney;
                Preview.ControlByName("txtOperator").AsMemoBox.Text=strOperatorName;
                Preview.ControlByName("txtTotalCharge").AsMemoBox.Text=strTotalCharge;
                Preview.ControlByName("txtYear").AsMemoBox.Text=strYear;
                Preview.ControlByName("txtMonth").AsMemoBox.Text=strMonth;
                Preview.ControlByName("txtDay").AsMemoBox.Text=strDay;
                Preview.ControlByName("txtUserNo1").AsMemoBox.Text=strUserId;
                Preview.ControlByName("txtUserName1").AsMemoBox.Text=strUserName;
                Preview.ControlByName("txtUserAddress1").AsMemoBox.Text=strUserAddress;
                Preview.ControlByName("txtPriceKind1").AsMemoBox.Text=strPriceName;
                Preview.ControlByName("txtPrice1").AsMemoBox.Text=strPrice;
                Preview.ControlByName("txtChargeMoney1").AsMemoBox.Text=strChargeMoney;
                Preview.ControlByName("txtChargeAmount1").AsMemoBox.Text=strChargeAmount;
                Preview.ControlByName("txtBigMoney1").AsMemoBox.Text=strBigMoney;
                Preview.ControlByName("txtOperator1").AsMemoBox.Text=strOperatorName;
                Preview.ControlByName("txtTotalCharge1").AsMemoBox.Text=strTotalCharge;
                Preview.ControlByName("txtYear1").AsMemoBox.Text=strYear;
                Preview.ControlByName("txtMonth1").AsMemoBox.Text=strMonth;
                Preview.ControlByName("txtDay1").AsMemoBox.Text=strDay;
                Preview.Print(false);
			}
		}

		/// <summary>
		/// Adapts the sale form: it hides both balance labels, boxes and list columns, then lists
		/// this user's detail records for the chosen account kind.
		/// </summary>
		public override void SetFormView(frmSellDef frmSellDef)
		{
            frmSellDef.lblLastBalance.Visible = false;
            frmSellDef.lblBalance.Visible = false;
            frmSellDef.txtLastBalance.Visible = false;
            frmSellDef.txtBalance.Visible = false;
            // The account kind is resolved from the combo box text, so that text must match a
            // stored account kind name.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Sub-items map to columns by position, so the sub-items added below must follow the
            // column order left after these two removals.
            frmSellDef.lstvDetail.Columns.Remove(frmSellDef.clmLastBalance);
			frmSellDef.lstvDetail.Columns.Remove(frmSellDef.clmBalance);

            string [] strFields = {"*"};
            string [] strFroms = {"Detail","Account","Price","DetailKind"};
            string [] strCols = {"D_KindId","D_AccountId","AC_PriceId","AC_UserId","P_AccKindId","D_KindId"};
            // long.Parse throws on an empty or non-numeric user id box. Re-stringifying drops
            // leading zeros, so "00000042" becomes "42".
            string [] strValues = {"DK_Id","AC_Id","P_Id",long.Parse(frmSellDef.txtUserId.Text.Trim()).ToString(),iAccountKindId.ToString(),"(13,14,15,16,17,23)"};
            string [] strConds = {"and","and","and","and","and",""};
            string [] strConds1 = {"=","=","=","=","=","in"};
            // Newest records come first, by descending D_Id.
            string strOrderBy = "order by D_Id DESC";
			DbDataReader dr = m_clsDbOperate.GetRecord(strFroms,strFields,strCols,strConds1,strValues,strConds,strOrderBy);
			try
			{	
				// The list is cleared before filling, so repeated calls do not stack duplicate
				// rows.
				frmSellDef.lstvDetail.Items.Clear();
				while(dr.Read())
				{
                    ListViewItem clsItem = new ListViewItem();
                    // The first column shows the price. Each numeric field here must hold a
                    // parsable value, and the double round trip turns "3.50" into "3.5".
                    clsItem = frmSellDef.lstvDetail.Items.Add(double.Parse(dr["P_Price1"].ToString().Trim()).ToString());
					// Tag keeps the record's D_Id with the row.
					clsItem.Tag=long.Parse(dr["D_Id"].ToString().Trim());
					clsItem.SubItems.Add(double.Parse(dr["D_ChargeMoney"].ToString().Trim()).ToString());
					clsItem.SubItems.Add(double.Parse(dr["D_ChargeAmount"].ToString().Trim()).ToString());
					clsItem.SubItems.Add(double.Parse(dr["D_SavingNo"].ToString().Trim()).ToString());
					clsItem.SubItems.Add(dr["DK_Name"].ToString().Trim());
					clsItem.SubItems.Add(dr["D_HappenDate"].ToString().Trim());
					clsItem.SubItems.Add(dr["D_Remark"].ToString().Trim());
				}
			}
			finally
			{
				if(dr != null)
				{
					dr.Dispose();
				}
			}
		}
        
		/// <summary>
		/// For this customer the user form only hides the square label and box.
		/// </summary>
		public override void SetFormView(frmUserDef frmUserDef)
		{
            frmUserDef.lblSquare.Visible = false;
            frmUserDef.txtSquare.Visible = false;
		}
	}
}
