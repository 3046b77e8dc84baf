/*
 * Prints a receipt for one WDetail charge record of a user. It loads the WInvoice_Biaozhun.grf
 * template from the Invoice folder under the application directory. It then reads the charge, user
 * and operator fields one at a time through m_clsDbOperate.GetFieldValue and counts WDetail rows
 * to get a receipt sequence number. Finally it writes each value into a named text box of the
 * template and prints it.
 */
using System;
using Bus.Meter;
using Brametia.Files;

namespace Bus.Customer
{
    partial class Cutomer_Renrevan: Customer_Base
    {
        /// <summary>
        /// dSquare and dPrice are printed as given, with default double formatting. iWStatus
        /// chooses whether the charge line shows a quantity (0) or a date range (any other value).
        /// </summary>
        public override void PrintWInvoice(int iUserId, double dSquare, double dPrice, long iDetailId,int iWStatus)
        {
            //-------计算打印内容---------//

            gregn6Lib.GridppReport InvoiceReport = new gregn6Lib.GridppReportClass();
            // The template supplies the layout; the code below only fills the controls it names.
            InvoiceReport.LoadFromFile(FileOperate.GetApplicationDir().Trim() + "\\Invoice\\WInvoice_Biaozhun.grf");
            string sDetaiKindName = m_clsDbOperate.GetFieldValue("WDetail", "WD_Name", "WD_Id", "=", iDetailId.ToString(), "").Trim(); // 费用方式
            string sUserNo = iUserId.ToString("D8"); // 用户标识
            string sUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim(); // 用户名
            string sUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim(); // 用户地址

            // Money is fixed to two decimals here, e.g. 12.5 becomes "12.50".
            string sChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_Money", "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("F2"); // 本次费用
            string sChargeAmount = double.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_Amount", "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("F0"); // 本次用量
            string sBeginDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_BeginDate", "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("yyyy-MM-dd"); // 本次费用开始日期
            string sEndDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_EndDate", "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("yyyy-MM-dd"); // 本次费用结束日期
            // The two-decimal text is parsed back and reformatted with default formatting, so
            // "12.50" reaches SmallToBigMoney as "12.5" and "30.00" as "30".
            string sBigMoney = SmallToBigMoney(double.Parse(sChargeMoney.Trim()).ToString()); // 本次费用中文大写

            // Unlike the other lookups, the last argument here is the current time as text. The
            // printed time is parsed from whichever string comes back and reformatted to seconds.
            string sHappenDate = m_clsDbOperate.GetFieldValue("WDetail", "WD_HappenDate", "wD_Id", "=", iDetailId.ToString(), System.DateTime.Now.ToString()).ToString().Trim(); // 发生日期
            string sHappenDateTime = DateTime.Parse(sHappenDate.Trim()).ToString("yyyy-MM-dd HH:mm:ss");//发生时间
            // The operator id is read from the charge row first and then resolved to a name in the
            // Operator table, so these two lookups must stay in this order.
            int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_OperatorId", "WD_Id", "=", iDetailId.ToString(), "-1").Trim());
            string sOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim(); // 操作员
            string sChargeCount = "0";
            string sPrice = dPrice.ToString();
            string sSquare = dSquare.ToString();
            sChargeCount = "0";
            // These parallel arrays describe one count query. Index i of the field-name, relation,
            // value and connector arrays forms one condition: WD_Kind = 0 and WD_Id <= the detail
            // id.
            string[] sFields = new string[1];
            sFields[0] = "count(*) As TotalChargeCount";
            string[] sTable = new string[1];
            sTable[0] = "WDetail";

            string[] sKeyFieldName = new string[2];
            sKeyFieldName[0] = "WD_Kind";
            sKeyFieldName[1] = "WD_Id";

            string[] sKeyFieldValue = new string[2];
            sKeyFieldValue[0] = "0";
            sKeyFieldValue[1] = iDetailId.ToString();

            string[] sKeyNameEnd = new string[2];
            sKeyNameEnd[0] = "and";
            sKeyNameEnd[1] = "";

            string[] sKeyRelation = new string[2];
            sKeyRelation[0]="=";
            sKeyRelation[1]="<=";
            string sOrder = "";

            // The result is the number of kind-0 WDetail rows whose id is at most this one, with
            // no user condition. E.g. if ids 3, 7 and 9 are kind 0 and iDetailId is 9, the count
            // is 3.
            using (System.Data.Common.DbDataReader dataReader = m_clsDbOperate.GetRecord(sTable, sFields, sKeyFieldName, sKeyRelation, sKeyFieldValue, sKeyNameEnd, sOrder))
            {
                // If no row is read or the column is empty, sChargeCount keeps "0".
                if (dataReader.Read())
                {
                    if (dataReader["TotalChargeCount"].ToString().Length > 0)
                    {
                        sChargeCount = dataReader["TotalChargeCount"].ToString().Trim();
                    }
                }
            }

            InvoiceReport.ControlByName("txtUserNo").AsMemoBox.Text = sUserNo;
            InvoiceReport.ControlByName("txtUserName").AsMemoBox.Text = sUserName;
            InvoiceReport.ControlByName("txtUserAddress").AsMemoBox.Text = sUserAddress;
            InvoiceReport.ControlByName("txtDetailKind").AsMemoBox.Text = sDetaiKindName;
            // Status 0 prints the amount as a whole number (F0, so 12.6 shows "13"). Any other
            // status prints the charge period as the begin date, 到, then the end date.
            if (iWStatus == 0)
            {
                InvoiceReport.ControlByName("txtChargeAmount").AsMemoBox.Text = sChargeAmount;
            }
            else 
            {
                InvoiceReport.ControlByName("txtChargeAmount").AsMemoBox.Text = sBeginDate.Trim() + "到" + sEndDate.Trim();
            }
            InvoiceReport.ControlByName("txtChargeMoney").AsMemoBox.Text = sChargeMoney;
            InvoiceReport.ControlByName("txtBigMoney").AsMemoBox.Text = sBigMoney;
            InvoiceReport.ControlByName("txtPrintDate").AsMemoBox.Text = sHappenDateTime;
            InvoiceReport.ControlByName("txtOperator").AsMemoBox.Text = sOperator;

            InvoiceReport.ControlByName("txtPrice").AsMemoBox.Text = sPrice;
            InvoiceReport.ControlByName("txtSquare").AsMemoBox.Text = sSquare;
            // The count becomes the receipt number, padded to eight digits, e.g. 3 prints as
            // "00000003".
            InvoiceReport.ControlByName("txtDetailId").AsMemoBox.Text = long.Parse(sChargeCount).ToString("D8").Trim();
            InvoiceReport.Print(false);
        }
    }
}
