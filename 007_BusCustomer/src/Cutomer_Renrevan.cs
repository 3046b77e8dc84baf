/*
 * Fills and prints a two-copy invoice for one Detail charge record. PrintInvoice first resolves
 * the detail kind, the meter type behind the account kind and the price scheme. It then reads
 * prices, money amounts, balances and dates one field at a time through
 * m_clsDbOperate.GetFieldValue. A meter object from MeterFactoty formats the used amount and
 * supplies its unit, and the money units come from the ini entry Units/Units1. A joined count
 * query adds a charge count, and all values are written into the Invoice_Renrevan.grf template,
 * once per copy, before printing.
 */
using System;
using Bus.Meter;
using Brametia.Files;

namespace Bus.Customer
{
    partial class Cutomer_Renrevan: Customer_Base
    {
        /// <summary>
        /// iPriceId picks the Price row. iAccountKindId picks both the meter type and a count
        /// filter. iDetailId is the Detail row printed, and its kind, read first, later decides
        /// whether uppercase amounts appear.
        /// </summary>
        public override void PrintInvoice(int iUserId, int iPriceId, int iAccountKindId, long iDetailId)
        {
            //-------计算打印内容---------//
            int iDetaiKindId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_KindId", "D_Id", "=", iDetailId.ToString(), "").Trim());
            // Later holds the count expression that becomes the query's only selected field.
            string sTableName;
            // 查找水表还是电表
            int iMeterID = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));

            //计算水费表用，水表设备由设备工厂生成
            Meter_Base clsMeter = (Meter_Base)MeterFactoty.Create(iMeterID);


            // The meter created above is used only to format the charged amount and to supply its
            // unit text, for both copies.
            gregn6Lib.GridppReport InvoiceReport = new gregn6Lib.GridppReportClass();
            // The template supplies the layout and the price precision; the code below only fills
            // the controls it names.
            InvoiceReport.LoadFromFile(FileOperate.GetApplicationDir().Trim() + "\\Invoice\\Invoice_Renrevan.grf");
            string sDetaiKindName = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", iDetaiKindId.ToString(), "").Trim(); // 费用方式
            string sUserNo = iUserId.ToString("D8"); // 用户标识
            string sUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim(); // 用户名
            string sUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim(); // 用户地址
            string sPriceName = m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", iPriceId.ToString(), "").Trim(); // 水价种类
            // The number of price decimals is read from the template itself. The text of its
            // txtPriceLen control must parse as an integer, or int.Parse throws before anything is
            // printed.
            int iDecimalLen = int.Parse(InvoiceReport.ControlByName("txtPriceLen").AsMemoBox.Text.ToString());
            string sPrice1;
            string sBase;
            string sOther;
            string sAnother;
            // With 0, the four prices keep default double formatting, e.g. 2.5 stays "2.5". With n
            // above 0 they use n fixed decimals, so with 3 the same price prints "2.500".
            if (iDecimalLen == 0)
            {
                sPrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString(); // 水价
                sBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString(); // 基本水价
                sOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString(); // 其他水价1
                sAnother = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString(); // 其他水价2
            }
            else
            {
                sPrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDecimalLen.ToString()); // 水价
                sBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDecimalLen.ToString()); // 基本水价
                sOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDecimalLen.ToString()); // 其他水价1
                sAnother = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDecimalLen.ToString()); // 其他水价2
            }
            // Minimum amount and minimum charge always use default formatting, whatever
            // iDecimalLen is, e.g. 10.0 prints "10".
            string sLowAmount = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_LowAmount", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString(); // 最低水量
            string sLowMoney = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_LowMoney", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString(); // 最低收费
            // Money amounts from the Detail row are fixed to two decimals, e.g. 8 becomes "8.00".
            string sBaseMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_BaseMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2"); // 基本水价金额
            string sOtherMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney1", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2"); // 其他水价金额
            string sChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2"); // 本次费用
            // The meter decides how the used amount is written, so the same number can print
            // differently for each meter type.
            string sChargeAmount = clsMeter.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1"))); // 本次用量
            // Each uppercase conversion reparses its two-decimal string, so "8.00" is passed as
            // "8" and "8.50" as "8.5".
            string sBigMoney = SmallToBigMoney(double.Parse(sChargeMoney.Trim()).ToString()); // 本次费用中文大写
            string sBigBase = SmallToBigMoney(double.Parse(sBaseMoney.Trim()).ToString()); // 基本水价金额中文大写
            string sBigOther = SmallToBigMoney(double.Parse(sOtherMoney.Trim()).ToString()); // 其他金额中文大写

            // Previous and current balances are both fixed to two decimals and printed unchanged
            // on both copies.
            double Latest_Blance = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_LastBalance", "D_Id", "=", iDetailId.ToString(), "-1"));
            string sLatestBlance = Latest_Blance.ToString("F2"); // 上期余额
            double dBalance = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_Balance", "D_Id", "=", iDetailId.ToString(), "-1"));
            string sBalance = dBalance.ToString("F2"); // 本期余额
            // When the current-time argument is what comes back, the print shows that time as the
            // happen time. The year, month, day and time parts below are all reparsed from the
            // same formatted string, so they always agree with txtHappenDate.
            string sHappenDate = m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate", "D_Id", "=", iDetailId.ToString(), System.DateTime.Now.ToString()).ToString().Trim(); // 发生日期
            string sHappenDateTime = DateTime.Parse(sHappenDate.Trim()).ToString("yyyy-MM-dd HH:mm:ss");//发生时间
            string sHappenYear = DateTime.Parse(sHappenDateTime.Trim()).Year.ToString("D4"); // 发生年份
            string sHappenMonth = DateTime.Parse(sHappenDateTime.Trim()).Month.ToString("D2"); // 发生月份
            string sHappenDay = DateTime.Parse(sHappenDateTime.Trim()).Day.ToString("D2"); // 发生天份
            string sHappenTime = DateTime.Parse(sHappenDateTime.Trim()).ToString("HH:mm:ss"); // 发生时间
            // Print-date parts come from the clock at print time, not from the record. The year is
            // padded to four digits and month and day to two, e.g. March prints "03".
            string sPrintDate = System.DateTime.Now.ToString("yyyy-MM-dd").Trim(); // 打印日期
            string sPrintYear = System.DateTime.Now.Year.ToString("D4"); // 当前年份
            string sPrintMonth = System.DateTime.Now.Month.ToString("D2"); // 当前月份
            string sPrintDay = System.DateTime.Now.Day.ToString("D2"); // 当前天份
            // The operator id comes from the Detail row and is then resolved to a name, so these
            // two lookups must stay in this order.
            int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());
            string sOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim(); // 操作员
            string sChargeCount = "0";
            sTableName = "count(*) As TotalChargeCount";
            string[] sFields = new string[1];
            sFields[0] = sTableName;
            // The four tables are joined by the conditions below, which pair each column with a
            // column name instead of a literal.
            string[] sTable = new string[4];
            sTable[0] = "Detail";
            sTable[1] = "Account";
            sTable[2] = "Price";
            sTable[3] = "DetailKind";

            // Conditions by index: D_KindId = DK_Id, D_AccountId = AC_Id and AC_PriceId = P_Id
            // join the tables. AC_UserId and P_AccKindId restrict to this user and account kind.
            // The last uses "in" to keep D_KindId to 13, 14 or 23, so D_KindId appears twice,
            // first as a join key and then as a filter.
            string[] sKeyFieldName = new string[6];
            sKeyFieldName[0] = "D_KindId";
            sKeyFieldName[1] = "D_AccountId";
            sKeyFieldName[2] = "AC_PriceId";
            sKeyFieldName[3] = "AC_UserId";
            sKeyFieldName[4] = "P_AccKindId";
            sKeyFieldName[5] = "D_KindId";

            string[] sKeyFieldValue = new string[6];
            sKeyFieldValue[0] = "DK_Id";
            sKeyFieldValue[1] = "AC_Id";
            sKeyFieldValue[2] = "P_Id";
            sKeyFieldValue[3] = iUserId.ToString();
            sKeyFieldValue[4] = iAccountKindId.ToString();
            sKeyFieldValue[5] = "(13,14,23)";

            string[] sKeyNameEnd = new string[6];
            sKeyNameEnd[0] = "and";
            sKeyNameEnd[1] = "and";
            sKeyNameEnd[2] = "and";
            sKeyNameEnd[3] = "and";
            sKeyNameEnd[4] = "and";
            sKeyNameEnd[5] = "";

            string[] sKeyRelation = new string[6];
            sKeyRelation[0] = "=";
            sKeyRelation[1] = "=";
            sKeyRelation[2] = "=";
            sKeyRelation[3] = "=";
            sKeyRelation[4] = "=";
            sKeyRelation[5] = "in";
            string sOrder = "";

            // The count covers this user's matching Detail rows of the given account kind, not
            // only the printed one. With no row or an empty value the text stays "0", and it is
            // printed without padding.
            using (System.Data.Common.DbDataReader dataReader = m_clsDbOperate.GetRecord(sTable, sFields, sKeyFieldName, sKeyRelation, sKeyFieldValue, sKeyNameEnd, sOrder))
            {
                if (dataReader.Read())
                {
                    if (dataReader["TotalChargeCount"].ToString().Length > 0)
                    {
                        sChargeCount = dataReader["TotalChargeCount"].ToString().Trim();
                    }
                }
            }
            // Controls without the 1 suffix fill the first copy. The suffixed controls further
            // down repeat the same values for the second copy.
            InvoiceReport.ControlByName("txtUserNo").AsMemoBox.Text = sUserNo;
            InvoiceReport.ControlByName("txtUserName").AsMemoBox.Text = sUserName;
            InvoiceReport.ControlByName("txtUserAddress").AsMemoBox.Text = sUserAddress;
            InvoiceReport.ControlByName("txtDetailKind").AsMemoBox.Text = sDetaiKindName;
            InvoiceReport.ControlByName("txtPriceKind").AsMemoBox.Text = sPriceName;
            InvoiceReport.ControlByName("txtPrice").AsMemoBox.Text = sPrice1;
            InvoiceReport.ControlByName("txtBase").AsMemoBox.Text = sBase;
            InvoiceReport.ControlByName("txtOther").AsMemoBox.Text = sOther;
            InvoiceReport.ControlByName("txtAnother").AsMemoBox.Text = sAnother;
            InvoiceReport.ControlByName("txtBaseMoney").AsMemoBox.Text = sBaseMoney;
            InvoiceReport.ControlByName("txtOtherMoney").AsMemoBox.Text = sOtherMoney;
            InvoiceReport.ControlByName("txtChargeMoney").AsMemoBox.Text = sChargeMoney;
            InvoiceReport.ControlByName("txtChargeAmount").AsMemoBox.Text = sChargeAmount;
            InvoiceReport.ControlByName("txtChargeCount").AsMemoBox.Text = sChargeCount;
            InvoiceReport.ControlByName("txtLowAmount").AsMemoBox.Text = sLowAmount;
            InvoiceReport.ControlByName("txtLowMoney").AsMemoBox.Text = sLowMoney;
            // Detail kinds 15 and 16 leave all three uppercase amount boxes empty, and every other
            // kind shows them. The same test is repeated for the second copy, so both must change
            // together.
            if (iDetaiKindId == 15 || iDetaiKindId == 16)
            {
                InvoiceReport.ControlByName("txtBigMoney").AsMemoBox.Text = "";
                InvoiceReport.ControlByName("txtBigBase").AsMemoBox.Text ="";
                InvoiceReport.ControlByName("txtBigOther").AsMemoBox.Text ="";
            }
            else
            {
                InvoiceReport.ControlByName("txtBigMoney").AsMemoBox.Text = sBigMoney;
                InvoiceReport.ControlByName("txtBigBase").AsMemoBox.Text = sBigBase;
                InvoiceReport.ControlByName("txtBigOther").AsMemoBox.Text = sBigOther;
            }
            // All six money and price unit boxes read the same ini entry, section Units, key
            // Units1, each with its own read.
            InvoiceReport.ControlByName("txtBaseUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtOtherUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtPriceUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtBaseMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtOtherMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();

            // The amount unit comes from the meter, not from the ini file, so it follows the
            // account kind's meter type.
            InvoiceReport.ControlByName("txtAmountUnits").AsMemoBox.Text = clsMeter.GetUnits().Trim();

            InvoiceReport.ControlByName("txtHappenDate").AsMemoBox.Text = sHappenDateTime;
            InvoiceReport.ControlByName("txtHappenYear").AsMemoBox.Text = sHappenYear;
            InvoiceReport.ControlByName("txtHappenMonth").AsMemoBox.Text = sHappenMonth;
            InvoiceReport.ControlByName("txtHappenDay").AsMemoBox.Text = sHappenDay;
            InvoiceReport.ControlByName("txtHappenTime").AsMemoBox.Text = sHappenTime;
            InvoiceReport.ControlByName("txtPrintDate").AsMemoBox.Text = sPrintDate;
            InvoiceReport.ControlByName("txtPrintYear").AsMemoBox.Text = sPrintYear;
            InvoiceReport.ControlByName("txtPrintMonth").AsMemoBox.Text = sPrintMonth;
            InvoiceReport.ControlByName("txtPrintDay").AsMemoBox.Text = sPrintDay;
            InvoiceReport.ControlByName("txtOperator").AsMemoBox.Text = sOperator;
            InvoiceReport.ControlByName("txtLastBalance").AsMemoBox.Text = sLatestBlance;
            InvoiceReport.ControlByName("txtBalance").AsMemoBox.Text = sBalance;
            // The invoice number is the detail id padded to eight digits, e.g. 1234 prints
            // "00001234". It is set only on the first copy.
            InvoiceReport.ControlByName("txtInvoiceNo").AsMemoBox.Text = iDetailId.ToString("D8");
            InvoiceReport.ControlByName("txtUserNo1").AsMemoBox.Text = sUserNo;
            InvoiceReport.ControlByName("txtUserName1").AsMemoBox.Text = sUserName;
            InvoiceReport.ControlByName("txtUserAddress1").AsMemoBox.Text = sUserAddress;
            InvoiceReport.ControlByName("txtDetailKind1").AsMemoBox.Text = sDetaiKindName;
            InvoiceReport.ControlByName("txtPriceKind1").AsMemoBox.Text = sPriceName;
            InvoiceReport.ControlByName("txtPrice1").AsMemoBox.Text = sPrice1;
            InvoiceReport.ControlByName("txtBase1").AsMemoBox.Text = sBase;
            InvoiceReport.ControlByName("txtOther1").AsMemoBox.Text = sOther;
            InvoiceReport.ControlByName("txtBaseMoney1").AsMemoBox.Text = sBaseMoney;
            InvoiceReport.ControlByName("txtOtherMoney1").AsMemoBox.Text = sOtherMoney;
            InvoiceReport.ControlByName("txtChargeMoney1").AsMemoBox.Text = sChargeMoney;
            InvoiceReport.ControlByName("txtChargeAmount1").AsMemoBox.Text = sChargeAmount;
            InvoiceReport.ControlByName("txtLastBalance1").AsMemoBox.Text = sLatestBlance;
            InvoiceReport.ControlByName("txtBalance1").AsMemoBox.Text = sBalance;
            InvoiceReport.ControlByName("txtChargeCount1").AsMemoBox.Text = sChargeCount;
            // Same kind test as for the first copy: kinds 15 and 16 blank the uppercase amounts.
            if (iDetaiKindId == 15 || iDetaiKindId == 16)
            {
                InvoiceReport.ControlByName("txtBigMoney1").AsMemoBox.Text = "";
                InvoiceReport.ControlByName("txtBigBase1").AsMemoBox.Text = "";
                InvoiceReport.ControlByName("txtBigOther1").AsMemoBox.Text = "";
            }
            else
            {
                InvoiceReport.ControlByName("txtBigMoney1").AsMemoBox.Text = sBigMoney;
                InvoiceReport.ControlByName("txtBigBase1").AsMemoBox.Text = sBigBase;
                InvoiceReport.ControlByName("txtBigOther1").AsMemoBox.Text = sBigOther;
            }
            // Second-copy unit boxes read the same Units/Units1 entry again.
            InvoiceReport.ControlByName("txtBaseUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtOtherUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtPriceUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtBaseMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtOtherMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            InvoiceReport.ControlByName("txtMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();

            InvoiceReport.ControlByName("txtAmountUnits1").AsMemoBox.Text = clsMeter.GetUnits().Trim();

            InvoiceReport.ControlByName("txtHappenDate1").AsMemoBox.Text = sHappenDateTime;
            InvoiceReport.ControlByName("txtHappenYear1").AsMemoBox.Text = sHappenYear;
            InvoiceReport.ControlByName("txtHappenMonth1").AsMemoBox.Text = sHappenMonth;
            InvoiceReport.ControlByName("txtHappenDay1").AsMemoBox.Text = sHappenDay;
            InvoiceReport.ControlByName("txtHappenTime1").AsMemoBox.Text = sHappenTime;
            InvoiceReport.ControlByName("txtPrintDate1").AsMemoBox.Text = sPrintDate;
            InvoiceReport.ControlByName("txtPrintYear1").AsMemoBox.Text = sPrintYear;
            InvoiceReport.ControlByName("txtPrintMonth1").AsMemoBox.Text = sPrintMonth;
            InvoiceReport.ControlByName("txtPrintDay1").AsMemoBox.Text = sPrintDay;
            InvoiceReport.ControlByName("txtOperator1").AsMemoBox.Text = sOperator;
            // Printing happens once, after both copies are filled in the same template.
            InvoiceReport.Print(false);
        }
    }
}
