/*
 * Gathers everything needed for one payment-detail invoice and then hands it off for export. It
 * reads the detail, user, price and operator values through m_clsDbOperate and turns them into
 * display strings. It then asks the operator for an invoice code and number in a modal dialog and
 * fills an InvoiceEntity. InvoiceExporter writes that entity to an XML file, and
 * InvoiceEntityCtr.Insert records it only if the export succeeds. All lookups and parses run
 * before the dialog opens, so a bad stored value throws before the operator is prompted. Detail
 * kinds 15 and 16 stop after the lookups, with no prompt and no export.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using Bus.Meter;
using Brametia.DBServer;
using Brametia.Files;
using gregn6Lib;

namespace Bus.Customer
{
    /// <summary>
    /// Customer variant that overrides PrintInvoice; m_clsDbOperate and SmallToBigMoney are
    /// inherited from Customer_Base, since this sealed class declares neither.
    /// </summary>
    public sealed class Customer_Lanratec : Customer_Base
    {
        /// <summary>
        /// 打印票据
        /// </summary>
        /// <param name="iUserId">用户ID</param>
        /// <param name="iPriceId">价目ID</param>
        /// <param name="iAccountKindId">账本类型ID</param>
        /// <param name="iDetailId">明细编号</param>
        // 居民6种：采暖费。
        // 包括(燃气费，采暖费，维修费，租金，供水费，独立水表)
        // 非居民5种：缴入库、缴特殊账户
        // 包括(燃气费，供水费，供水费独立水表，维修费，租金)
        // 暂定：居民五种，非居民五种
        public override void PrintInvoice(int iUserId, int iPriceId, int iAccountKindId, long iDetailId)
        {
            // These locals are all filled as display strings before anything is exported. Money
            // values use two decimals, while price values follow the template's txtPriceLen
            // setting.
            string sUserId;                //用户ID
            string sUserName;              //用户名称
            string sUserAddress;           //用户地址
            string sUserSquare;            //用户的数量(面积or吨位）
            string sPaperWork;             //用户证件号
            string sPriceKind;             //价目类别
            string sPriceRate;             //价格比率
            string sBasePrice;             //基本价格
            string sBaseMoney;             //分类基本金额
            string sAmount;                //用气量
            string sSmallBaseMoney;        //小写基本金额
            string sBigBaseMoney;          //大写基本金额
            string sLastBalance;           //上次余额
            string sBalance;               //余额(本次余额）
            string sOtherPrice;            //其它价格
            string sOtherMoney;            //其它费用
            string sBigOtherMoney;         //大写其它费用
            string sOperaterName;          //操作员姓名
            string sHappenDate;            //日期

            // Exporter and entity are created up front, but they are only used once the detail
            // kind passes the 15/16 check and the operator supplies both an invoice code and a
            // number.
            InvoiceExporter invoiceExporter = new InvoiceExporter();

            InvoiceEntity entity = new InvoiceEntity();

            #region 第一步：条件判断全部通过后才进行发票打印

            //票据打印判断,用于纳税人的离线发票系统
            int iInvoiceKindId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_KindId", "D_Id", "=", iDetailId.ToString(), "").Trim());

            //计量方式
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Id", "=", iAccountKindId.ToString(), "-1"));
            // The meter is chosen from the account kind's AK_MeterId. Its FormatAmount is the only
            // member used here, to render the charged quantity D_ChargeAmount.
            Meter_Base meter = MeterFactoty.Create(iMeterId);

            #endregion 第一步：条件判断全部通过后才进行发票打印

            #region 第二步：取得用户类型、委托书的价格和票据号，并作判断

            //设置票据名称
            GridppReport reportClass = new GridppReportClass();
            ((IGridppReport)reportClass).LoadFromFile(FileOperate.GetApplicationDir().Trim() + "\\Invoice\\Invoice_Cyvero.grf");

            string sPriceKindName = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", iInvoiceKindId.ToString(), "").Trim();

            //用户信息,判断类型不同，需要显示的结构不同
            sUserId = iUserId.ToString("D8");
            sUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name", "U_Id", "=", iUserId.ToString(), "").Trim();
            sUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address", "U_Id", "=", iUserId.ToString(), "").Trim();
            // The square value is kept as text here, but the exporter later parses it as a number
            // for the spec, quantity and unit-price fields, so it must hold a numeric value.
            sUserSquare = m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=", iUserId.ToString(), "").Trim();
            sPaperWork = m_clsDbOperate.GetFieldValue("UserInfo", "U_PaperWork", "U_Id", "=", iUserId.ToString(), "").Trim();
            sPriceKind = m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", iPriceId.ToString(), "").Trim();
            sPriceRate = m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Id", "=", iPriceId.ToString(), "").Trim();

            //过滤用户结构类型中的数字
            string newPriceKind = "";
            // Strips every digit 0-9 from the price name. Whitespace characters also disappear,
            // because each one-character piece is trimmed to an empty string before it is
            // appended. For example, '2居民 A' becomes '居民A'.
            for (int i = 0; i < sPriceKind.Trim().Length; i++)
            {
                string tits = sPriceKind.Substring(i, 1).Trim();
                switch (tits)
                {
                    case "0":
                        break;

                    case "1":
                        break;

                    case "2":
                        break;

                    case "3":
                        break;

                    case "4":
                        break;

                    case "5":
                        break;

                    case "6":
                        break;

                    case "7":
                        break;

                    case "8":
                        break;

                    case "9":
                        break;

                    default:
                        newPriceKind = newPriceKind + tits;
                        break;
                }
            }

            sPriceKind = newPriceKind.Trim();

            // 价格,增加价格的小数位数
            int iPriceLen = int.Parse(((IGridppReport)reportClass).ControlByName("txtPriceLen").AsMemoBox.Text);
            // iPriceLen is the text of the txtPriceLen box in the report template loaded above,
            // and the template is used only for this. A value of 0 keeps default double
            // formatting. Any other n gives n fixed decimals: 3.5 with n = 2 becomes '3.50'.
            // int.Parse throws if the box text is not numeric.
            if (iPriceLen == 0)
            {
                double dSourcePrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim());
                string sPrice1 = dSourcePrice1.ToString();

                double dSourceBase1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim());
                sBasePrice = dSourceBase1.ToString();

                double dSourceOther1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim());
                sOtherPrice = dSourceOther1.ToString();
            }
            else
            {
                double dSourcePrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1", "P_Id", "=", iPriceId.ToString(), "").Trim());
                string sPrice1 = dSourcePrice1.ToString("F" + iPriceLen.ToString());

                double dSourceBase1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Id", "=", iPriceId.ToString(), "").Trim());
                sBasePrice = dSourceBase1.ToString("F" + iPriceLen.ToString());

                double dSourceOther1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Id", "=", iPriceId.ToString(), "").Trim());
                sOtherPrice = dSourceOther1.ToString("F" + iPriceLen.ToString());
            }

            //基本金额
            double dBaseMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_BaseMoney", "D_Id", "=", iDetailId.ToString(), "-1"));
            // Detail amounts are always shown with exactly two decimals, so 1200 becomes
            // '1200.00'.
            sBaseMoney = dBaseMoney.ToString("F2");
            //其他附加费，包括附征，失业，手续费
            double dOtherMoney1 = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney1", "D_Id", "=", iDetailId.ToString(), "-1"));
            sOtherMoney = dOtherMoney1.ToString("F2");

            //金额
            double dChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney", "D_Id", "=", iDetailId.ToString(), "-1"));
            sSmallBaseMoney = dChargeMoney.ToString("F2");
            double dLastBalance = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_LastBalance", "D_Id", "=", iDetailId.ToString(), "-1"));
            sLastBalance = dLastBalance.ToString("F2");
            double dBalance = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_Balance", "D_Id", "=", iDetailId.ToString(), "-1"));
            sBalance = dBalance.ToString("F2");
            //计算大小写金额
            sAmount = meter.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_Id", "=", iDetailId.ToString(), "-1")));
            // Base money in words comes from charge minus other money, not from D_BaseMoney. For
            // example, charge '1250.00' and other '50.00' give 1200, which is passed to
            // SmallToBigMoney.
            double dAmount = double.Parse(sSmallBaseMoney.Trim()) - double.Parse(sOtherMoney.Trim());
            sBigBaseMoney = SmallToBigMoney(dAmount.ToString());
            double dBigBase = double.Parse(sBaseMoney.Trim());
            SmallToBigMoney(dBigBase.ToString());
            double dBigOtherMoney = double.Parse(sOtherMoney.Trim());
            // Other money in words is built from the same two-decimal string stored in
            // sOtherMoney.
            sBigOtherMoney = SmallToBigMoney(dBigOtherMoney.ToString());
            //发生日期
            sHappenDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate", "D_Id", "=", iDetailId.ToString(), DateTime.Now.ToString())).ToString
                ("yyyy-MM-dd HH:mm:ss");
            // The happen date was normalized to 'yyyy-MM-dd HH:mm:ss' and is parsed again here to
            // split it into parts. A value recorded at 9:05 on the 3rd of a month gives day '03'
            // and time '09:05:00'.
            string sHappenYear = DateTime.Parse(sHappenDate).Year.ToString("D4");
            string sHappenMonth = DateTime.Parse(sHappenDate).Month.ToString("D2");
            string sHappenDay = DateTime.Parse(sHappenDate).Day.ToString("D2");
            string sHappenTime = DateTime.Parse(sHappenDate).ToString("HH:mm:ss");
            //本条记录的打印日期,应用系统小，保存日期不准确
            string sDate = DateTime.Now.ToString("yyyy-MM-dd").Trim();
            // Print-time parts come from the local clock and are zero-padded to fixed widths, so
            // month 3 becomes '03'.
            string sYear = DateTime.Now.Year.ToString("D4");
            string sMonth = DateTime.Now.Month.ToString("D2");
            string sDay = DateTime.Now.Day.ToString("D2");
            string sTime = DateTime.Parse(DateTime.Now.ToString()).ToString("HH:mm:ss");

            //操作员信息,姓名
            int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId", "D_Id", "=", iDetailId.ToString(), "-1").Trim());
            // The operator name is found through the detail's D_OperatorId. This int.Parse, like
            // every parse before the try block, throws straight out of PrintInvoice on a
            // non-numeric value.
            sOperaterName = m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperatorId.ToString(), "").Trim();

            // The six entries of sJoinField, sJoinConnect, sJionFieldValue and sJoinJudge line up
            // by index. Together they form conditions such as D_KindId = DK_Id and AC_UserId =
            // this user, ending with D_KindId in (13,14,23), and the query counts the matching
            // Detail rows.
            string[] sFieldName = { "count(*) As TotalChargeCount" };
            string[] sTableName = { "Detail", "Account", "Price", "DetailKind" };
            string[] sJoinField = { "D_KindId", "D_AccountId", "AC_PriceId", "AC_UserId", "P_AccKindId", "D_KindId" };
            string[] sJionFieldValue = { "DK_Id", "AC_Id", "P_Id", iUserId.ToString(), iAccountKindId.ToString(), "(13,14,23)" };
            string[] sJoinJudge = { "and", "and", "and", "and", "and", "" };
            string[] sJoinConnect = { "=", "=", "=", "=", "=", "in" };
            string sJoinCondition = "";

            // The using block disposes the reader. The count is only touched when a row exists and
            // its text is non-empty.
            using (DbDataReader drInvoice = m_clsDbOperate.GetRecord(sTableName, sFieldName, sJoinField, sJoinConnect, sJionFieldValue, sJoinJudge, sJoinCondition))
            {
                if ( drInvoice.Read() && drInvoice [ "TotalChargeCount" ].ToString().Length > 0 )
                {
                    drInvoice [ "TotalChargeCount" ].ToString().Trim();
                }
            }

            #endregion 第二步：取得用户类型、委托书的价格和票据号，并作判断

            #region 第三步：票据打印和委托书记录的保存

            // Detail kinds 15 and 16 get no dialog, no export and no saved record; every other
            // kind goes on to the invoice dialog.
            if ( iInvoiceKindId != 15 && iInvoiceKindId != 16 )
            {
                frmInputInvoice1 frmInputInvoice = new frmInputInvoice1();
                // ShowDialog blocks until the form closes. The form's m_sCurInvoiceCode and
                // m_sCurInvoiceNo fields then carry the chosen values. If either is empty after
                // trimming, the method returns with nothing exported or inserted.
                frmInputInvoice.ShowDialog();
                //选择或取消票据号
                if ( frmInputInvoice.m_sCurInvoiceCode.Trim().Length == 0 || frmInputInvoice.m_sCurInvoiceNo.Trim().Length == 0 )
                {
                    return;
                }
                // Everything from parsing the dialog values through the database insert sits
                // inside this try, so any failure is shown to the operator instead of propagating.
                try
                {
                    // The code is parsed as a long and zero-padded to 12 digits, so '123' becomes
                    // '000000000123'. A non-numeric code throws and lands in the catch below.
                    entity.InvoiceCode = long.Parse(frmInputInvoice.m_sCurInvoiceCode.Trim()).ToString("D12");
                    // The dialog's user kind decides the buyer type label, the buyer id label and
                    // the heating item name chosen by the exporter; '01' selects the residential
                    // item text.
                    entity.UserKind = frmInputInvoice.m_sCurUserKind;
                    entity.UserSquare = sUserSquare;
                    entity.UserId = sUserId;
                    entity.UserName = sUserName;
                    entity.UserAddress = sUserAddress;
                    entity.PriceKind = sPriceKind;
                    entity.Amount = sAmount;
                    entity.BasePrice = sBasePrice.Trim();
                    entity.BaseMoney = sBaseMoney.Trim();
                    // This is the same charge-minus-other value that was used for the amount in
                    // words, so the figure and the words agree; 1250 - 50 gives '1200.00'.
                    var subtract = double.Parse(sSmallBaseMoney) - double.Parse(sOtherMoney);
                    entity.SmallBaseMoney = subtract.ToString("F2").Trim(); // 小写该项
                    entity.BigBaseMoney = sBigBaseMoney;
                    entity.LastBalance = sLastBalance;
                    entity.Balance = sBalance;
                    // The base invoice number is padded to 8 digits, so '1234' becomes '00001234'.
                    // The exporter also uses its last four digits in the file name.
                    entity.BaseInvoiceNo = long.Parse(frmInputInvoice.m_sCurInvoiceNo.Trim()).ToString("D8");
                    entity.OtherPrice = sOtherPrice;
                    entity.OtherMoney = sOtherMoney;
                    entity.SmallOtherMoney = sOtherMoney;
                    entity.BigOtherMoney = sBigOtherMoney;
                    // The other-fee invoice takes the next number, so '00001234' is followed by
                    // '00001235'.
                    entity.OtherInvoiceNo = (long.Parse(frmInputInvoice.m_sCurInvoiceNo.Trim()) + 1).ToString("D8");
                    entity.Operator = sOperaterName;
                    entity.HappenDate = DateTime.Parse(sHappenDate);
                    entity.Enabled = 0;
                    // The exporter parses Rate as a percentage and writes PaperWater as the buyer
                    // id, so Rate must be numeric or the export returns false.
                    entity.Rate = sPriceRate;
                    entity.PaperWater = sPaperWork;

                    // Insert runs only after the XML file has been written. A false result shows a
                    // failure message and leaves no database record.
                    var result = invoiceExporter.Export(entity);
                    if (result)
                    {
                        InvoiceEntityCtr.Insert(entity);
                        MessageBox.Show("票据文件导出成功！");
                    }
                    else
                    {
                        MessageBox.Show("票据文件导出失败！");
                    }
                }
                catch ( Exception ex )
                {
                    // Parse errors, export exceptions and insert exceptions all end here as a
                    // message box, and PrintInvoice returns normally.
                    MessageBox.Show(ex.Message);
                }
            }
            #endregion 第三步：票据打印和委托书记录的保存
        }

    }
}
