/*
 * Builds a receipt for one charge detail and shows it in a print preview. It reads the detail,
 * user, price and operator values through m_clsDbOperate and writes each one into a named text box
 * of the Invoice_EvroRio.grf template. A running receipt number is kept in the application's ini
 * file. The first print of a detail takes the next number, stores it in the detail's D_Remark and
 * advances the counter, and later prints reuse the stored number. It also shows the user's total
 * charged amount for the account kind and supplies the sort order for detail lists.
 */
using System;
using Brametia.DBServer;
using Bus.Public;
using System.Data.Common;
using Brametia.Files;
using Bus.Entity;
using Bus.Meter;

namespace Bus.Customer
{
    public sealed class Customer_EvroRio : Customer_Base
    {
        /// <summary>
        /// Returns the ORDER BY clause for detail lists so that the latest D_HappenDate comes
        /// first.
        /// </summary>
        public override string GetOrderFieldForDetail()
        {
            return "order by D_HappenDate DESC";
        }

        public override void PrintInvoice(int iUserId, int iPriceId, int iAccountKindId, long iDetailId)
        {
            // Opens the system ini file that sits next to the executable; it holds the receipt
            // counter that is read and advanced further down.
            IniFile fileoper = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);

            // The detail kind decides further down whether a receipt number and money are printed.
            int iDetailKind = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_KindId", "D_Id", "=", iDetailId.ToString(), "").Trim());

            string strUserNo;
            string strUserName;
            string strUserAddress;
            string strBase;
            string strOther;
            string strOther2;
            string strChargeAmount1;
            string strChargeAmount2;
            string strChargeMoney;
            string strChargeBase;
            string strChargeOther;
            string strChargeOther2;
            string strBigMoney;
            string strNo;
            string strOperator;
            string strPrintDate;
            string strRemark;

            // The account kind picks the meter type, and that meter formats the charged amounts
            // for display.
            int iMeterKind = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));
            Meter_Base oMeter = MeterFactoty.Create(iMeterKind);

            gregn6Lib.GridppReport oGrid = new gregn6Lib.GridppReportClass();
            oGrid.LoadFromFile(FileOperate.GetApplicationDir().Trim() + @"\Invoice\Invoice_EvroRio.grf");

            // The area name is put in front of the user name with no separator, so area "North"
            // and name "Smith" print as "NorthSmith".
            int iAreaId = int.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_AreaId", "U_Id", "=", iUserId.ToString(),"").Trim());
            string sArea = AreaEntityCtr.IdToName(iAreaId).Trim();

            // User ids are padded with zeros to eight digits, so 123 becomes "00000123".
            strUserNo = iUserId.ToString("D8");
            strUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim();
            strUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim();
            // Passing the price figures through double.Parse and back drops trailing zeros, so
            // "3.50" prints as "3.5". The money fields taken from the detail below keep two
            // decimals through "F2".
            strBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
            strOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
            strOther2 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
            strChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            strChargeBase = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_BaseMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            strChargeOther = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney1", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            strChargeOther2 = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney2", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            strChargeAmount1 = oMeter.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));
            strChargeAmount2 = oMeter.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));
            // The two-decimal string is parsed again before it becomes written-out money, which
            // drops trailing zeros: "12.50" is passed as "12.5".
            strBigMoney = SmallToBigMoney(double.Parse(strChargeMoney.Trim()).ToString());
            // The print date shows when the charge happened, not the moment of printing, in the
            // form "yyyy-MM-dd HH:mm:ss".
            strPrintDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate", "D_Id", "=", iDetailId.ToString(), DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");
            int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());
            strOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim();
            // D_Remark holds the receipt number once one has been given; an empty value means the
            // detail was never numbered.
            strRemark = m_clsDbOperate.GetFieldValue("Detail", "D_Remark", "D_Id", "=", iDetailId.ToString(), "-1").Trim();

            oGrid.ControlByName("txtUserNo").AsMemoBox.Text = strUserNo;
            oGrid.ControlByName("txtUserName").AsMemoBox.Text = sArea + strUserName;
            oGrid.ControlByName("txtUserAddress").AsMemoBox.Text = strUserAddress;
            oGrid.ControlByName("txtBase").AsMemoBox.Text = strBase;
            oGrid.ControlByName("txtOther").AsMemoBox.Text = strOther;
            oGrid.ControlByName("txtOther2").AsMemoBox.Text = strOther2;
            oGrid.ControlByName("txtChargeAmount1").AsMemoBox.Text = strChargeAmount1;
            oGrid.ControlByName("txtChargeAmount2").AsMemoBox.Text = strChargeAmount2;
            oGrid.ControlByName("txtChargeBase").AsMemoBox.Text = strChargeBase;
            oGrid.ControlByName("txtChargeOther").AsMemoBox.Text = strChargeOther;
            oGrid.ControlByName("txtChargeOther2").AsMemoBox.Text = strChargeOther2;

            // The arrays line up index by index as field, operator, value and connector. Together
            // they join Detail to DetailKind, Account and Price and keep only rows for this user
            // and account kind whose detail kind is 13, 14 or 23.
            string[] sfi = { "sum(D_ChargeAmount) As TotalChargeAmount", "count(*) As TotalChargeCount" };
            string[] sta = { "Detail", "Account", "Price", "DetailKind" };
            string[] we = { "D_KindId", "D_AccountId", "AC_PriceId", "AC_UserId", "P_AccKindId", "D_KindId" };
            string[] iv = { "DK_Id", "AC_Id", "P_Id", iUserId.ToString(), iAccountKindId.ToString(), "(13,14,23)" };
            string[] sc = { "and", "and", "and", "and", "and", "" };
            string[] op = { "=", "=", "=", "=", "=", "in" };
            string so = "";
            double dTotalChargeAmount = 0;
            using (DbDataReader drRead = m_clsDbOperate.GetRecord(sta, sfi, we, op, iv, sc, so))
            {
                // When no rows match, SUM returns NULL, which reads back as an empty string, so
                // the total stays 0.
                if (drRead.Read() && drRead["TotalChargeAmount"].ToString().Length>0)
                {
                    dTotalChargeAmount = double.Parse(drRead["TotalChargeAmount"].ToString());
                }
            }
            
            oGrid.ControlByName("txtTotalChargeAmount").AsMemoBox.Text = dTotalChargeAmount.ToString();

            // For detail kinds 15 and 16, the receipt number, the money and the written-out money
            // are left blank, and the counter is not touched.
            if ((iDetailKind == 15) || (iDetailKind == 16))
            {
                strNo = "";
                oGrid.ControlByName("txtNo").AsMemoBox.Text = strNo;
                oGrid.ControlByName("txtBigMoney").AsMemoBox.Text = "";
                oGrid.ControlByName("txtChargeMoney").AsMemoBox.Text = "";
            }
            else{
                if (strRemark == "")
                {
                    // The counter falls back to "00000001" when the ini entry is missing, and it
                    // is shown padded to eight digits.
                    strNo = fileoper.ReadFile("Invoice", "InvoiceNo", "00000001").Trim();
                    oGrid.ControlByName("txtNo").AsMemoBox.Text = int.Parse(strNo).ToString("D8");
                    // The number is stored on the detail before the counter moves on, so every
                    // reprint of this detail takes the else branch and shows the same number.
                    m_clsDbOperate.UpdateRecord("Detail", "D_Remark", strNo.Trim(), "D_Id", "=", iDetailId.ToString());
                    {
                        // Advances the counter and writes it back padded to eight digits, so a
                        // stored "00000041" becomes "00000042" for the next new receipt.
                        int iNo = int.Parse(strNo) + 1;
                        strNo = iNo.ToString("D8");
                        fileoper.WirteFile("Invoice", "InvoiceNo", strNo.Trim());
                    }

                }
                else
                {
                    strNo = strRemark;
                    oGrid.ControlByName("txtNo").AsMemoBox.Text = int.Parse(strNo).ToString("D8");
                }
                oGrid.ControlByName("txtBigMoney").AsMemoBox.Text = strBigMoney;
                oGrid.ControlByName("txtChargeMoney").AsMemoBox.Text = strChargeMoney;
            }
            oGrid.ControlByName("txtPrintDate").AsMemoBox.Text = strPrintDate;
            oGrid.ControlByName("txtOperator").AsMemoBox.Text = strOperator;
            oGrid.PrintPreview(true);
        }
    }
}
