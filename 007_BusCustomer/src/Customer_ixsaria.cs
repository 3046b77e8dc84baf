/*
 * Turns one charge detail into a receipt that is numbered from a counter in the application's ini
 * file. A detail printed for the first time takes the counter's value, keeps it in D_Remark and
 * advances the counter. A detail that already has a number is printed again with that same number.
 * Beyond the user and money fields, it shows the detail-kind name, the price-kind name, the saving
 * number, and unit labels taken from the base class's ini reader and from the meter.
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
    /// <summary>
    /// Receipt printing for one customer: fills the Invoice_ixsaria.grf template from the Detail,
    /// UserInfo, Price and Operator tables and prints without a dialog.
    /// </summary>
    public sealed class Customer_ixsaria : Customer_Base
    {
        public override void PrintInvoice(int iUserId, int iPriceId, int iAccountKindId, long iDetailId)
        {
            IniFile fileoper = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);

            // The detail kind decides further down whether a number and money are printed, and its
            // name is looked up in DetailKind for display.
            int iDetailKind = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_KindId", "D_Id", "=", iDetailId.ToString(), "").Trim());

            string strUserNo;
            string strUserName;
            string strUserAddress;
            string strDetailKind;
            string strPriceKind;
            string strBase;
            string strOther;
            string strChargeAmount;
            string strChargeMoney;
            string strBigMoney;
            string strNo;
            string strSavingNo;
            string strOperator;
            string strPrintDate;
            string strRemark;

            // The meter chosen by the account kind formats the charged amount and also supplies
            // the unit label for amounts.
            int iMeterKind = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));
            Meter_Base oMeter = MeterFactoty.Create(iMeterKind);

            gregn6Lib.GridppReport oGrid = new gregn6Lib.GridppReportClass();
            oGrid.LoadFromFile(FileOperate.GetApplicationDir().Trim() + @"\Invoice\Invoice_ixsaria.grf");

            strDetailKind = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", iDetailKind.ToString(), "").Trim();
            // Padded with zeros to eight digits, so 57 becomes "00000057".
            strUserNo = iUserId.ToString("D8");
            strUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim();
            strUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim();
            strPriceKind = m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", iPriceId.ToString(), "").Trim();
            // Price figures are shown as stored, only trimmed, while the charged money is fixed to
            // two decimals with "F2".
            strBase = m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim();
            strOther = m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim();
            strChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            strChargeAmount = oMeter.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));
            // Parsing the saving number as an int drops leading zeros, so "007" shows as "7".
            strSavingNo = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_SavingNo", "D_Id", "=", iDetailId.ToString(), "-1")).ToString();
            // Parsing again drops trailing zeros before the amount becomes written-out money, so
            // "20.00" is passed as "20".
            strBigMoney = SmallToBigMoney(double.Parse(strChargeMoney.Trim()).ToString());
            strPrintDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate", "D_Id", "=", iDetailId.ToString(), DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");
            int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());
            strOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim();
            strRemark = m_clsDbOperate.GetFieldValue("Detail", "D_Remark", "D_Id", "=", iDetailId.ToString(), "-1").Trim();

            oGrid.ControlByName("txtUserNo").AsMemoBox.Text = strUserNo;
            oGrid.ControlByName("txtSavingNo").AsMemoBox.Text = strSavingNo;
            oGrid.ControlByName("txtUserName").AsMemoBox.Text = strUserName;
            oGrid.ControlByName("txtUserAddress").AsMemoBox.Text = strUserAddress;
            oGrid.ControlByName("txtDetailKind").AsMemoBox.Text = strDetailKind;
            oGrid.ControlByName("txtPriceKind").AsMemoBox.Text = strPriceKind;
            oGrid.ControlByName("txtBase").AsMemoBox.Text = strBase;
            oGrid.ControlByName("txtOther").AsMemoBox.Text = strOther;
            oGrid.ControlByName("txtChargeAmount").AsMemoBox.Text = strChargeAmount;

            // Kinds 15 and 16 print with no receipt number and no money, and they leave the
            // counter unchanged.
            if ((iDetailKind == 15) || (iDetailKind == 16))
            {
                strNo = "";
                oGrid.ControlByName("txtNo").AsMemoBox.Text = strNo;
                oGrid.ControlByName("txtBigMoney").AsMemoBox.Text = "";
                oGrid.ControlByName("txtChargeMoney").AsMemoBox.Text = "";
            }
            else
            {
                if (strRemark == "")
                {
                    // A missing counter entry starts the numbering at "00000001".
                    strNo = fileoper.ReadFile("Invoice", "InvoiceNo", "00000001").Trim();
                    oGrid.ControlByName("txtNo").AsMemoBox.Text = int.Parse(strNo).ToString("D8");
                    // The number is stored on the detail first, so every later print of this
                    // detail reuses it through the else branch.
                    m_clsDbOperate.UpdateRecord("Detail", "D_Remark", strNo.Trim(), "D_Id", "=", iDetailId.ToString());
                    {
                        // Writes back the next number padded to eight digits, so "00000099"
                        // becomes "00000100".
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

            // The money unit label comes from the base class's ini reader (section Units, key
            // Units1), not from the ini file opened at the top of this method.
            oGrid.ControlByName("txtMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            oGrid.ControlByName("txtAmountUnits").AsMemoBox.Text = oMeter.GetUnits().Trim();
            oGrid.ControlByName("txtPrintDate").AsMemoBox.Text = strPrintDate;
            oGrid.ControlByName("txtOperator").AsMemoBox.Text = strOperator;
            oGrid.Print(false);
        }
    }
}
