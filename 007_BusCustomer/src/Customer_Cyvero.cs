/*
 * Prints a water-charge receipt for one charge record and, for most record kinds, stores the
 * printed invoice. PrintInvoice looks up the record, user, price and operator by id through
 * m_clsDbOperate and formats the amounts. It then loads a report template and fills two copies of
 * its fields: one set with plain names and one with names ending in 1. The account kind picks a
 * meter object, which formats the amount and gives its unit, while money units come from
 * m_clsIniFile. Detail kinds 15 and 16 print at once with the txtBig fields blank. Other kinds ask
 * for an invoice code and number, print, then pass an InvoiceEntity to InvoiceEntityCtr.Insert.
 */
using System;
using System.Data;
using System.Data.Common;
using Brametia.DBServer;
using Brametia.Files;
using gregn6Lib;
using Bus.Meter;

namespace Bus.Customer
{
    /// <summary>
    /// Customer_Base variant whose one override fills the Invoice_Cyvero template; m_clsDbOperate,
    /// m_clsIniFile and SmallToBigMoney are not declared here, so they come from the base class.
    /// </summary>
    public sealed class Customer_Cyvero: Customer_Base
    {
        /// <summary>
        /// Builds and prints the receipt for the Detail row iDetailId. iUserId, iPriceId and
        /// iAccountKindId are each looked up on their own rather than read from that row, so the
        /// caller must pass the ones that belong to it. Parsing is strict: a looked-up id, price or
        /// amount that is not numeric throws.
        /// </summary>
        public override void PrintInvoice(int iUserId, int iPriceId, int iAccountKindId, long iDetailId)
        {
            //金额
            string sChargeMoney, sBaseMoney, sOtherMoney;

            //用水量金额
            string sChargeAmount,sBalance,sLastBalance;

            //大写金额
            string sBigChargeMoney, sBigBaseMoney, sBigOtherMoney;
            
            //用户编号,用户姓名,用户地址
            string sUserNo, sUserName, sUserAddress;
            
            //用水类型名称
            string sDetailKindName;

            //售水类型名称
            string sPriceKindName;

            //价格
            string sPrice, sBase, sOther;

            //付费日期
            string sHappenDate;

            string sYear, sMonth, sDay;
            string sTime;

            //合计月数
            string sChargeCount;

            //类型Id
            int iKindId;

            //用户水表种类
            int iUserMeterKand;

            //记录数
            int iRecordCount;

            //操作员
            string sOperator;

            //抄表SQL语句
            string[] sSelectFile, sFromTable, sWhereField, sWhereValue, sWhereRelation, sWhereOper;
            string sGroupField;

            //打印金额
            double dPrintMoney,dPrintMoney1;

            //打印精度
            int iDot;

            // Reader for the charge-count query; it is disposed in the finally block below.
            DbDataReader dr1;

            // The record's detail kind; int.Parse throws if the lookup text is empty or not an
            // integer. This value decides whether the txtBig fields are filled and whether an
            // invoice is asked for and stored.
            iKindId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_KindId", "D_Id", "=", iDetailId.ToString(), "").Trim());

            // AK_MeterId of the account kind picks the Meter_Base implementation, which is used
            // below only for FormatAmount and GetUnits.
            iUserMeterKand = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));
            Meter_Base clsMeter = MeterFactoty.Create(iUserMeterKand);

            GridppReport Report = new GridppReportClass();
            // The template path is the application directory plus Invoice\Invoice_Cyvero.grf.
            // Every control name used below must exist in it, including txtPriceLen, which is read
            // before any field is written.
            Report.LoadFromFile(FileOperate.GetApplicationDir().Trim() + "\\Invoice\\Invoice_Cyvero.grf");
            //*****************************************************************************************************
            //
            //用户用水情况[6]
            //

            //收费类型
            sDetailKindName = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", iKindId.ToString(), "").Trim();

            // The user number is the id padded to eight digits, so 42 becomes 00000042.
            sUserNo = iUserId.ToString("D8");
            sUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim();
            sUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim();
            sPriceKindName = m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", iPriceId.ToString(), "").Trim();

            //去掉价格名称中的数字
            string sText = "";
            // Keeps every character except the ASCII digits 0-9. Each one-character piece is
            // trimmed, so whitespace drops out too: "Tier 2 Residential" becomes
            // "TierResidential".
            for (int i = 0; i < sPriceKindName.Trim().Length; i++)
            {
                string sChar = sPriceKindName.Substring(i, 1).Trim();
                switch (sChar)
                {
                    case "0": break;
                    case "1": break;
                    case "2": break;
                    case "3": break;
                    case "4": break;
                    case "5": break;
                    case "6": break;
                    case "7": break;
                    case "8": break;
                    case "9": break;
                    default: sText = sText + sChar; break;
                }
            }
            sPriceKindName = sText.Trim();

            // The decimal places for the three unit prices come from the template's own
            // txtPriceLen text, so editing the template changes this formatting. int.Parse throws
            // if that text is not an integer.
            iDot = int.Parse(Report.ControlByName("txtPriceLen").AsMemoBox.Text);
            // At 0 the default double formatting is used, so 2.5 prints as 2.5 and 3 prints as 3.
            // Any other value uses a fixed-point format, so with iDot 3 the price 2.5 prints as
            // 2.500.
            if (iDot == 0)
            {
                sPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
                sBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
                sOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
            }
            else
            {
                sPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDot.ToString());
                sBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDot.ToString());
                sOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iDot.ToString());
            }


            //*****************************************
            //
            //付费信息
            //

            //本次用水量
            sChargeAmount = clsMeter.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));

            //基本金额
            dPrintMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_BaseMoney", "D_Id", "=", iDetailId.ToString(), "-1"));
            // Each amount is rounded to two decimals as text. The later differences re-parse these
            // strings, so they work on the rounded values and not on the stored ones.
            sBaseMoney = dPrintMoney.ToString("F2");

            //其他金额
            dPrintMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney1", "D_Id", "=", iDetailId.ToString(), "-1"));
            sOtherMoney = dPrintMoney.ToString("F2");

            //本次费用
            dPrintMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1"));
            sChargeMoney = dPrintMoney.ToString("F2");

            //上次余额
            dPrintMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_LastBalance", "D_Id", "=", iDetailId.ToString(), "-1"));
            sLastBalance = dPrintMoney.ToString("F2");

            //余额
            dPrintMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_Balance", "D_Id", "=", iDetailId.ToString(), "-1"));
            sBalance = dPrintMoney.ToString("F2");

            //大写金额含标志
            dPrintMoney = double.Parse(sChargeMoney.Trim()) - double.Parse(sOtherMoney.Trim());
            // The first SmallToBigMoney input is charge money minus other money. For 35.50 - 5.50
            // the result is 30, and ToString() with no format passes "30", not "30.00".
            sBigChargeMoney = SmallToBigMoney(dPrintMoney.ToString());
            dPrintMoney1 = double.Parse(sBaseMoney.Trim());
            sBigBaseMoney = SmallToBigMoney(dPrintMoney1.ToString());
            dPrintMoney = double.Parse(sOtherMoney.Trim());
            sBigOtherMoney = SmallToBigMoney(dPrintMoney.ToString());

            //收费日期
            sHappenDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate", "D_Id", "=", iDetailId.ToString(), DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");

            // sHappenDate has just been written as yyyy-MM-dd HH:mm:ss, so parsing it again gives
            // back the same moment. The year is padded to four digits and the month and day to
            // two.
            sYear = (DateTime.Parse(sHappenDate)).Year.ToString("D4");
            sMonth = (DateTime.Parse(sHappenDate)).Month.ToString("D2");
            sDay = (DateTime.Parse(sHappenDate)).Day.ToString("D2");
            sTime = (DateTime.Parse(sHappenDate)).ToString("HH:mm:ss");

            // Despite its name, this variable holds the record's D_OperatorId, which the next line
            // uses to look up the operator's name.
            iRecordCount = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());

            sOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iRecordCount.ToString(), "").Trim();

            //读总操作记录
            sChargeCount = "0";
            // Counts the user's Detail rows of kinds 13, 14 and 23 under this account kind. The
            // arrays are positional: field i is compared with value i using operator i, and
            // relation i links it to the next condition, so the last relation is empty. The values
            // DK_Id, AC_Id and P_Id are column names, which tie Detail to DetailKind, Account and
            // Price.
            sSelectFile = new string[] { "count(*) As TotalChargeCount" };
            sFromTable = new string[] { "Detail", "Account", "Price", "DetailKind" };
            sWhereField = new string[] { "D_KindId", "D_AccountId", "AC_PriceId", "AC_UserId", "P_AccKindId","D_KindId" };
            sWhereValue = new string[] { "DK_Id", "AC_Id", "P_Id", iUserId.ToString(), iAccountKindId.ToString(), "(13,14,23)" };
            sWhereRelation = new string[] { "and", "and", "and", "and", "and", "" };
            sWhereOper = new string[] { "=", "=", "=", "=", "=", "in" };
            sGroupField = "";
            dr1 = m_clsDbOperate.GetRecord(sFromTable, sSelectFile, sWhereField, sWhereOper,
                                                sWhereValue, sWhereRelation, sGroupField);
            try
            {
                // sChargeCount stays "0" when no row comes back or the count text is empty.
                if (dr1.Read())
                {
                    if (dr1["TotalChargeCount"].ToString().Length > 0)
                    {
                        sChargeCount = dr1["TotalChargeCount"].ToString().Trim();
                    }
                }
            }
            finally
            {
                // Disposes the reader whether or not reading succeeds.
                if (dr1 != null)
                {
                    dr1.Dispose();
                }
            }

            // First copy of the receipt fields.
            Report.ControlByName("txtUserNo").AsMemoBox.Text = sUserNo;
            Report.ControlByName("txtUserName").AsMemoBox.Text = sUserName;
            Report.ControlByName("txtUserAddress").AsMemoBox.Text = sUserAddress;
            Report.ControlByName("txtDetailKind").AsMemoBox.Text = sDetailKindName;
            Report.ControlByName("txtPriceKind").AsMemoBox.Text = sPriceKindName;
            Report.ControlByName("txtPrice").AsMemoBox.Text = sPrice;
            Report.ControlByName("txtBase").AsMemoBox.Text = sBase;
            Report.ControlByName("txtOther").AsMemoBox.Text = sOther;
            Report.ControlByName("txtBaseMoney").AsMemoBox.Text = sBaseMoney.Trim();
            Report.ControlByName("txtOtherMoney").AsMemoBox.Text = sOtherMoney;
            // This copy shows charge money minus other money, so 35.50 and 5.50 give 30.00 here,
            // and txtOtherMoney shows the 5.50 separately.
            dPrintMoney = double.Parse(sChargeMoney) - double.Parse(sOtherMoney);
            Report.ControlByName("txtChargeMoney").AsMemoBox.Text = dPrintMoney.ToString("F2");
            Report.ControlByName("txtLastBalance").AsMemoBox.Text = sLastBalance;
            Report.ControlByName("txtBalance").AsMemoBox.Text = sBalance;
            Report.ControlByName("txtChargeAmount").AsMemoBox.Text = sChargeAmount;
            Report.ControlByName("txtChargeCount").AsMemoBox.Text = sChargeCount;

            //大写金额
            if (iKindId == 15 || iKindId == 16)
            {
                // Kinds 15 and 16 get blank txtBig fields here and in the second copy. The same
                // test further down skips the invoice dialog.
                Report.ControlByName("txtBigMoney").AsMemoBox.Text = "";
                Report.ControlByName("txtBigBase").AsMemoBox.Text = "";
                Report.ControlByName("txtBigOther").AsMemoBox.Text = "";
            }
            else
            {
                Report.ControlByName("txtBigMoney").AsMemoBox.Text = sBigChargeMoney;
                Report.ControlByName("txtBigBase").AsMemoBox.Text = sBigBaseMoney;
                Report.ControlByName("txtBigOther").AsMemoBox.Text = sBigOtherMoney;
            }


            //*****************************************
            //
            //单位
            //
            Report.ControlByName("txtBaseUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            // All six money and price unit fields in each copy read the same INI entry, section
            // Units and key Units1. Only the amount unit comes from the meter.
            Report.ControlByName("txtOtherUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtPriceUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtBaseMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtOtherMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtAmountUnits").AsMemoBox.Text = clsMeter.GetUnits().Trim();


            Report.ControlByName("txtHappenDate").AsMemoBox.Text = sHappenDate;
            Report.ControlByName("txtHappenYear").AsMemoBox.Text = sYear;
            Report.ControlByName("txtHappenMonth").AsMemoBox.Text = sMonth;
            Report.ControlByName("txtHappenDay").AsMemoBox.Text = sDay;
            // The print-date fields also receive the record's happen date, not the current time.
            Report.ControlByName("txtPrintDate").AsMemoBox.Text = sHappenDate;
            Report.ControlByName("txtPrintYear").AsMemoBox.Text = sYear;
            Report.ControlByName("txtPrintMonth").AsMemoBox.Text = sMonth;
            Report.ControlByName("txtPrintDay").AsMemoBox.Text = sDay;
            Report.ControlByName("txtHappenTime").AsMemoBox.Text = sTime;
            Report.ControlByName("txtOperator").AsMemoBox.Text = sOperator;

            //*********************************************************
            //
            //
            //
            Report.ControlByName("txtUserNo1").AsMemoBox.Text = sUserNo;
            // The second copy mirrors the first under names ending in 1. It differs only in the
            // price-kind suffix and in the charge money it shows.
            Report.ControlByName("txtUserName1").AsMemoBox.Text = sUserName;
            Report.ControlByName("txtUserAddress1").AsMemoBox.Text = sUserAddress;
            Report.ControlByName("txtDetailKind1").AsMemoBox.Text = sDetailKindName;
            // Only this copy gets the constant suffix after the price kind.
            Report.ControlByName("txtPriceKind1").AsMemoBox.Text = sPriceKindName.Trim()+"(排污费)";
            Report.ControlByName("txtPrice1").AsMemoBox.Text = sPrice;
            Report.ControlByName("txtBase1").AsMemoBox.Text = sBase;
            Report.ControlByName("txtOther1").AsMemoBox.Text = sOther;
            Report.ControlByName("txtBaseMoney1").AsMemoBox.Text = sBaseMoney.Trim();
            Report.ControlByName("txtOtherMoney1").AsMemoBox.Text = sOtherMoney;
            Report.ControlByName("txtChargeAmount1").AsMemoBox.Text = sChargeAmount;
            // Here the charge money is the other money alone. With 30.00 in the first copy and
            // 5.50 here, the two copies add up to the 35.50 charge.
            Report.ControlByName("txtChargeMoney1").AsMemoBox.Text = sOtherMoney;
            Report.ControlByName("txtChargeCount1").AsMemoBox.Text = sChargeCount;

            //大写金额
            if (iKindId == 15 || iKindId == 16)
            {
                Report.ControlByName("txtBigMoney1").AsMemoBox.Text = "";
                Report.ControlByName("txtBigBase1").AsMemoBox.Text = "";
                Report.ControlByName("txtBigOther1").AsMemoBox.Text = "";
            }
            else
            {
                Report.ControlByName("txtBigMoney1").AsMemoBox.Text = sBigChargeMoney;
                Report.ControlByName("txtBigBase1").AsMemoBox.Text = sBigBaseMoney;
                Report.ControlByName("txtBigOther1").AsMemoBox.Text = sBigOtherMoney;
            }


            //*****************************************
            //
            //单位
            //
            Report.ControlByName("txtBaseUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtOtherUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtPriceUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtBaseMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtOtherMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            Report.ControlByName("txtAmountUnits1").AsMemoBox.Text = clsMeter.GetUnits().Trim();

            Report.ControlByName("txtHappenDate1").AsMemoBox.Text = sHappenDate;
            Report.ControlByName("txtHappenYear1").AsMemoBox.Text = sYear;
            Report.ControlByName("txtHappenMonth1").AsMemoBox.Text = sMonth;
            Report.ControlByName("txtHappenDay1").AsMemoBox.Text = sDay;
            Report.ControlByName("txtPrintDate1").AsMemoBox.Text = sHappenDate;
            Report.ControlByName("txtPrintYear1").AsMemoBox.Text = sYear;
            Report.ControlByName("txtPrintMonth1").AsMemoBox.Text = sMonth;
            Report.ControlByName("txtPrintDay1").AsMemoBox.Text = sDay;
            Report.ControlByName("txtHappenTime1").AsMemoBox.Text = sTime;
            Report.ControlByName("txtOperator1").AsMemoBox.Text = sOperator;

            // Kinds 15 and 16 print straight away with no invoice number, and nothing is stored.
            if (iKindId == 15 || iKindId == 16)
            {
                Report.Print(false);
                return;
            }
            else
            {
                //开票号
                frmInputInvoice frmTemp = new frmInputInvoice();
                // ShowDialog blocks until the dialog closes; then its public m_sCurInvoiceCode and
                // m_sCurInvoiceNo are read.
                frmTemp.ShowDialog();
                // If either entry is blank after trimming, the method returns without printing or
                // storing anything. Otherwise both must parse as long for the invoice fields that
                // follow, or the exception ends the call before printing. The number N is printed
                // padded to 8 digits and N + 1 as the next number, so 123 gives 00000123 and
                // 00000124. The code is padded to 12 digits.
                if (frmTemp.m_sCurInvoiceCode.Trim().Length == 0 || frmTemp.m_sCurInvoiceNo.Trim().Length == 0)
                {
                    return;
                }
                //本次字冠
                Report.ControlByName("txtInvoiceNo_").AsMemoBox.Text = (long.Parse(frmTemp.m_sCurInvoiceNo.Trim())).ToString("D8");
                //下次字冠
                Report.ControlByName("txtInvoiceNo1_").AsMemoBox.Text = (long.Parse(frmTemp.m_sCurInvoiceNo.Trim()) + 1).ToString("D8");

                //本次基本发票横号
                Report.ControlByName("txtInvoiceNo").AsMemoBox.Text = (long.Parse(frmTemp.m_sCurInvoiceNo.Trim())).ToString("D8");

                //下次水费发票横号
                Report.ControlByName("txtInvoiceNo1").AsMemoBox.Text = (long.Parse(frmTemp.m_sCurInvoiceNo.Trim()) + 1).ToString("D8");


                //发票代码
                Report.ControlByName("txtInvoiceCode").AsMemoBox.Text = (long.Parse(frmTemp.m_sCurInvoiceCode.Trim())).ToString("D12");

                //发票代码
                Report.ControlByName("txtInvoiceCode1").AsMemoBox.Text = (long.Parse(frmTemp.m_sCurInvoiceCode.Trim())).ToString("D12");

                // A failure while printing or saving is passed on to the caller, so it learns that
                // the record was not stored.
                try
                {
                    // Printing comes first, so a print that throws leaves no Invoice row behind.
                    Report.Print(false);
                    // The stored values repeat the printed ones: the code padded to 12 digits, N
                    // as BaseInvoiceNo and N + 1 as OtherInvoiceNo.
                    InvoiceEntity clsInvoice = new InvoiceEntity();
                    clsInvoice.InvoiceCode = (long.Parse(frmTemp.m_sCurInvoiceCode.Trim())).ToString("D12");
                    clsInvoice.UserId = sUserNo;
                    clsInvoice.UserName = sUserName;
                    clsInvoice.UserAddress = sUserAddress;
                    clsInvoice.PriceKind = sPriceKindName;
                    clsInvoice.Amount = sChargeAmount;
                    clsInvoice.BasePrice = sBase.Trim();
                    clsInvoice.BaseMoney = sBaseMoney.Trim();
                    // SmallBaseMoney is charge minus other money, as in the first copy, and
                    // BigBaseMoney is the SmallToBigMoney text of that same difference.
                    clsInvoice.SmallBaseMoney = (double.Parse(sChargeMoney) - double.Parse(sOtherMoney)).ToString("F2").Trim();
                    clsInvoice.BigBaseMoney = sBigChargeMoney;
                    clsInvoice.LastBalance = sLastBalance;
                    clsInvoice.Balance = sBalance;
                    clsInvoice.BaseInvoiceNo = (long.Parse(frmTemp.m_sCurInvoiceNo.Trim())).ToString("D8");
                    clsInvoice.OtherPrice = sOther;
                    clsInvoice.OtherMoney = sOtherMoney;
                    // OtherMoney and SmallOtherMoney both hold the other money.
                    clsInvoice.SmallOtherMoney = sOtherMoney;
                    clsInvoice.BigOtherMoney = sBigOtherMoney;
                    clsInvoice.OtherInvoiceNo = (long.Parse(frmTemp.m_sCurInvoiceNo.Trim()) + 1).ToString("D8");
                    clsInvoice.Operator = sOperator;
                    // HappenDate is parsed back from the formatted text, so it keeps whole seconds
                    // only.
                    clsInvoice.HappenDate = DateTime.Parse(sHappenDate);
                    // Enabled is stored as 0. UserKind, UserSquare, PaperWater and Rate are not
                    // set here, so they are saved with whatever values the new entity starts with.
                    clsInvoice.Enabled = 0;

                    InvoiceEntityCtr.Insert(clsInvoice);
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
