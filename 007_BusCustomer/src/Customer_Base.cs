/*
 * Builds and prints billing invoices from database records and fills a sales form's detail list,
 * as the base for customer variants that override its virtual methods. The constructor sets two
 * static fields, a database operator and an INI reader, that the other methods use, so an instance
 * must exist before any of them runs. PrintInvoice and PrintWInvoice each load a report template
 * and read single fields by id. They turn charged sums into Chinese uppercase text through
 * SmallToBigMoney, count related records with a query, write the results into named template
 * controls and print. The SetFormView overloads adjust or fill forms.
 */
using App.View;
using System;
using Bus.Public;
using Bus.Entity;
using Bus.Meter;
using gregn6Lib;
using Brametia.Files;
using Brametia.DBServer;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace Bus.Customer {
    /// <summary>
    /// Abstract, so only subclasses are created; the virtual members give defaults that a subclass
    /// may replace.
    /// </summary>
    public abstract class Customer_Base {
        /// <summary>
        /// Static and shared by all instances, so it holds whatever connection object the most
        /// recently constructed instance created.
        /// </summary>
        public static DbOperate m_clsDbOperate;
        /// <summary>
        /// Shared the same way; PrintInvoice reads its unit names from it.
        /// </summary>
        public static IniFile m_clsIniFile;

        /// <summary>
        /// Creating any instance overwrites both static fields for every other instance; the INI
        /// path is the application folder joined with the resource file name.
        /// </summary>
        public Customer_Base() {
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
        }

        /// <summary>
        /// Returns a fixed ORDER BY clause that lists detail rows with the highest D_Id first;
        /// subclasses may override it to change the sort, and nothing in this class calls it.
        /// </summary>
        public virtual string GetOrderFieldForDetail() {
            return "order by D_Id DESC";
        }

        /// <summary>
        /// Converts an amount string to Chinese uppercase currency text. The integer part is read
        /// right to left, and each step prepends to sRMB a digit, its place unit (拾, 佰, 仟) and,
        /// every fourth place, a group unit (元, 万, 亿, 兆). Up to two decimal digits then append 角
        /// and 分. Examples: "1005" gives 壹仟零伍元整, "10000" gives 壹万元整, "0.05" gives 伍分. The input
        /// must parse as a double.
        /// </summary>
        protected string SmallToBigMoney(string sSmallMoney) {
            string sRMB = "";
            // Reformatting through double drops trailing zeros and leading padding, so "12.50"
            // becomes "12.5" and "007" becomes "7"; the digit reads below rely on that shape.
            sSmallMoney = double.Parse(sSmallMoney).ToString("");
            // iDotIdx equals the count of integer digits; with no point it is the full length, so
            // the decimal part later comes out empty.
            int iDotIdx = sSmallMoney.IndexOf('.');
            if (iDotIdx == -1) {
                iDotIdx = sSmallMoney.Length;
            }
            // Only an exact zero takes this early return; "0.05" is not "0" and goes on to give
            // 伍分.
            if (sSmallMoney.Trim() == "0") {
                return "零元整";
            }
            // bNeedZero becomes true once a non-zero digit has been written below the current
            // place, and is cleared when a 零 is inserted or a group boundary is passed, so a run
            // of zeros yields at most one 零.
            bool bNeedZero = false;
            // The position p = iDotIdx - i is 1 for ones, 2 for tens and so on; p % 4 picks the
            // place unit inside a four-digit group, and p % 4 == 1 marks a group boundary (ones,
            // 万, 亿, 兆).
            for (int i = iDotIdx - 1; i >= 0; i--) {
                //判断是否需要补零
                if (sSmallMoney.Substring(i, 1) != "0" && !bNeedZero) {
                    bNeedZero = true;
                }
                //处理每四个数字前的符号
                if (Math.Abs(i - iDotIdx) % 4 == 1) {
                    // A higher group with no non-zero digit prints 零 instead of the group marker
                    // when non-zero digits follow. The ones place prints 元 unless the integer part is zero.
                    string sGroup = sSmallMoney.Substring(Math.Max(0, i - 3), i - Math.Max(0, i - 3) + 1);
                    // Trace for 100001000: at the 万 boundary the digit is 0, its group "0000" is
                    // empty and 壹仟 already lies below, so 零 is prepended; the final text is
                    // 壹亿零壹仟元整.
                    if (sSmallMoney.Substring(i, 1) == "0" && iDotIdx - i != 1 && sGroup.Trim('0') == "" && bNeedZero) {
                        sRMB = "零" + sRMB;
                    }
                    // In 100001000 the empty 万 group adds no 万, while 亿 is written because its
                    // group "1" is non-zero.
                    if (sGroup.Trim('0') != "" || (iDotIdx - i == 1 && i > 0)) {
                        switch (iDotIdx - i) {
                            case 1:
                                sRMB = "元" + sRMB;
                                break;
                            case 5:
                                sRMB = "万" + sRMB;
                                break;
                            case 9:
                                sRMB = "亿" + sRMB;
                                break;
                            case 13:
                                sRMB = "兆" + sRMB;
                                break;
                        }
                    }
                    // Cleared so that a zero digit sitting on the boundary does not add a second 零
                    // in the digit switch below.
                    bNeedZero = false;
                }
                //处理每四个数字后的位数
                if (sSmallMoney.Substring(i, 1) != "0") {
                    // Inside a group, p % 4 values of 2, 3 and 0 give 拾, 佰 and 仟; zero digits get
                    // no place unit, so 1005 has no 佰 or 拾.
                    switch (Math.Abs(i - iDotIdx) % 4) {
                        case 0:
                            sRMB = "仟" + sRMB;
                            break;
                        case 2:
                            sRMB = "拾" + sRMB;
                            break;
                        case 3:
                            sRMB = "佰" + sRMB;
                            break;
                    }
                }
                //处理每四个数字
                switch (sSmallMoney.Substring(i, 1).Trim()) {
                    case "0":
                        // A zero inserts 零 only when a non-zero digit lies below and the second
                        // character of sRMB is not already 零. In 1005 the tens zero turns 伍元 into
                        // 零伍元 and clears the flag, so the hundreds zero adds nothing.
                        if (bNeedZero && sRMB.Substring(1, 1) != "零") {
                            sRMB = "零" + sRMB;
                            bNeedZero = false;
                        }
                        break;
                    case "1":
                        sRMB = "壹" + sRMB;
                        break;
                    case "2":
                        sRMB = "贰" + sRMB;
                        break;
                    case "3":
                        sRMB = "叁" + sRMB;
                        break;
                    case "4":
                        sRMB = "肆" + sRMB;
                        break;
                    case "5":
                        sRMB = "伍" + sRMB;
                        break;
                    case "6":
                        sRMB = "陆" + sRMB;
                        break;
                    case "7":
                        sRMB = "柒" + sRMB;
                        break;
                    case "8":
                        sRMB = "捌" + sRMB;
                        break;
                    case "9":
                        sRMB = "玖" + sRMB;
                        break;
                }
                // Records that a non-zero digit now lies below the next, higher places.
                if (sSmallMoney.Substring(i, 1) != "0") {
                    bNeedZero = true;
                }
            }
            //小数点之后的数字
            sSmallMoney = sSmallMoney.Remove(0, iDotIdx);
            // Remove keeps the point, so the remainder looks like ".5" or ".05": index 1 is the 角
            // digit and index 2 the 分 digit.
            if (sSmallMoney.Length > 0) {
                switch (sSmallMoney.Substring(1, 1).Trim()) {
                    case "0":
                        // A zero 角 digit adds 零 between the integer text and the 分 only when
                        // integer text exists, so 3.05 gives 叁元零伍分 while 0.05 gives 伍分.
                        if (sRMB != "") {
                            sRMB = sRMB + "零";
                        }
                        break;
                    case "1":
                        sRMB = sRMB + "壹";
                        break;
                    case "2":
                        sRMB = sRMB + "贰";
                        break;
                    case "3":
                        sRMB = sRMB + "叁";
                        break;
                    case "4":
                        sRMB = sRMB + "肆";
                        break;
                    case "5":
                        sRMB = sRMB + "伍";
                        break;
                    case "6":
                        sRMB = sRMB + "陆";
                        break;
                    case "7":
                        sRMB = sRMB + "柒";
                        break;
                    case "8":
                        sRMB = sRMB + "捌";
                        break;
                    case "9":
                        sRMB = sRMB + "玖";
                        break;
                }
                // The 角 unit follows only a non-zero digit; a zero digit was handled by the 零 case
                // above.
                if (sSmallMoney.Substring(1, 1) != "0") {
                    sRMB = sRMB + "角";
                }
                if (sSmallMoney.Length > 1) {
                    // The remainder includes the point, so any decimal part reaches this block;
                    // with only one decimal digit, reading index 2 throws and the catch returns
                    // the text built so far, e.g. 12.5 gives 壹拾贰元伍角 with no 整.
                    try {
                        switch (sSmallMoney.Substring(2, 1).Trim()) {
                            case "1":
                                sRMB = sRMB + "壹";
                                break;
                            case "2":
                                sRMB = sRMB + "贰";
                                break;
                            case "3":
                                sRMB = sRMB + "叁";
                                break;
                            case "4":
                                sRMB = sRMB + "肆";
                                break;
                            case "5":
                                sRMB = sRMB + "伍";
                                break;
                            case "6":
                                sRMB = sRMB + "陆";
                                break;
                            case "7":
                                sRMB = sRMB + "柒";
                                break;
                            case "8":
                                sRMB = sRMB + "捌";
                                break;
                            case "9":
                                sRMB = sRMB + "玖";
                                break;
                        }
                        // As with 角, a zero 分 digit writes neither a numeral nor a unit, so 3.10
                        // (seen as "3.1") and 3.1 read alike.
                        if (sSmallMoney.Substring(2, 1) != "0") {
                            sRMB = sRMB + "分";
                        }
                    } catch { return sRMB; }
                }
                else {
                    sRMB = sRMB + "整";
                }
            }
            else {
                // With no decimal part, ending on a place or group unit adds 元整, otherwise just
                // 整.
                string sLast = sRMB.Substring(sRMB.Length - 1, 1).Trim();
                if (sLast == "兆" || sLast == "亿" || sLast == "万" || sLast == "仟" || sLast == "佰" || sLast == "拾") {
                    sRMB = sRMB + "元整";
                }
                else {
                    sRMB = sRMB + "整";
                }
            }
            return sRMB;
        }

        /// <summary>
        /// Prints the invoice for one detail row. Each value is fetched separately through
        /// GetFieldValue, keyed by iDetailId, iUserId, iPriceId or iAccountKindId, and numeric or
        /// date results are parsed, so every lookup must return parseable text. The account kind's
        /// meter formats the charged amount and supplies its unit. The values are written twice,
        /// into controls with no suffix and with suffix 1, before Print(false) runs.
        /// </summary>
        public virtual void PrintInvoice(int iUserId, int iPriceId, int iAccountKindId, long iDetailId) {
            string strUserNo, strUserName, strUserAddress;
            string strDetailKind, strPriceKind;
            string strPrice, strBase, strOther, strAnother;
            string strBaseMoney, strOtherMoney, strAnotherMoney, strChargeMoney, strChargeAmount, strChargeCount;
            string strBigMoney, strBigBase, strBigOther;
            string strBaseUnits, strOtherUnits, strPriceUnits, strBaseMoneyUnits, strOtherMoneyUnits, strMoneyUnits, strAmountUnits;
            string strLastBalance, strBalance;
            string strOperator;
            string strHappenDate, strHappenYear, strHappenMonth, strHappenDay, strHappenTime;
            string strPrintDate, strPrintYear, strPrintMonth, strPrintDay;
            int iDetailKindId, iPriceDot, iOperatorId, iMeterId;

            // The detail kind is read first because its name lookup and the blanking of uppercase
            // amounts for kinds 15 and 16 both depend on it.
            iDetailKindId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_KindId",
                "D_Id", "=", iDetailId.ToString(), "").Trim());
            iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId",
                "AK_Id", "=", iAccountKindId.ToString(), "-1"));
            // The meter object comes from the account kind's AK_MeterId; it formats D_ChargeAmount
            // and gives the amount unit.
            Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
            GridppReport grdFactory = new GridppReportClass();
            // The template must be loaded before txtPriceLen is read, since that control's text
            // sets the price precision and must parse as an int.
            grdFactory.LoadFromFile(FileOperate.GetApplicationDir().Trim() + "\\Invoice\\Invoice_Biaozhun.grf");

            //0.用户帐户类别
            strDetailKind = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name",
                "DK_Id", "=", iDetailKindId.ToString(), "").Trim();
            //1.客户编号
            strUserNo = iUserId.ToString("D8");
            //2.客户名称
            strUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name",
                "U_Id", "=", iUserId.ToString(), "").Trim();
            //3.客户地址号码
            strUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address",
                "U_Id", "=", iUserId.ToString(), "").Trim();

            //4.价格规则
            strPriceKind = m_clsDbOperate.GetFieldValue("Price", "P_Name",
                "P_Id", "=", iPriceId.ToString(), "").Trim();
            //5.单价
            iPriceDot = int.Parse(grdFactory.ControlByName("txtPriceLen").AsMemoBox.Text);
            // With precision 0, prices keep their default text (2.5 stays "2.5"); otherwise they
            // get that many decimals, so 2.5 with precision 3 prints "2.500".
            if (iPriceDot == 0) {
                strPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
                strBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
                strOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
                strAnother = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString();
            }
            else {
                strPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Price1",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iPriceDot.ToString());
                strBase = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iPriceDot.ToString());
                strOther = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iPriceDot.ToString());
                strAnother = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2",
                    "P_Id", "=", iPriceId.ToString(), "").Trim()).ToString("F" + iPriceDot.ToString());
            }
            //6.基本金及税金OR基价及附加费
            strBaseMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_BaseMoney",
                "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            // Money and balance fields always show two decimals, e.g. 12.5 prints as "12.50".
            strOtherMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney1",
                "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            strAnotherMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OtherMoney2",
                "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            //7.水费
            strChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_ChargeMoney",
                "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            //8.水量
            strChargeAmount = clsMeter.FormatAmount(double.Parse(
                m_clsDbOperate.GetFieldValue("Detail", "D_ChargeAmount",
                "D_Id", "=", iDetailId.ToString(), "-1")));

            //9.基本金及税金OR基价及附加费单价的计量单位
            strBaseUnits = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            // Every unit field except the amount unit reads the same Units1 key of the Units
            // section, so changing that one key changes all six at once.
            strOtherUnits = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            //10.单价计量单位
            strPriceUnits = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            //11.基本金及税金OR基价及附加费的计量单位
            strBaseMoneyUnits = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            strOtherMoneyUnits = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            //12.水费计量单位
            strMoneyUnits = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            //13.水量计量单位
            strAmountUnits = clsMeter.GetUnits().Trim();

            //14.表前余额
            strLastBalance = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_LastBalance",
                "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            //15.表后余额
            strBalance = double.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_Balance",
                "D_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");

            //16.交费大写金额
            double dMoney = double.Parse(strChargeMoney.Trim());
            // The F2 text is parsed back and printed with default formatting before conversion, so
            // SmallToBigMoney receives "12.5" rather than "12.50" and its result then ends at 角.
            strBigMoney = SmallToBigMoney(dMoney.ToString());
            //17.基本金及税金OR基价及附加费的大写金额
            dMoney = double.Parse(strBaseMoney.Trim());
            // Only the base money and the first other money get uppercase text; the second other
            // money has none.
            strBigBase = SmallToBigMoney(dMoney.ToString());
            dMoney = double.Parse(strOtherMoney.Trim());
            strBigOther = SmallToBigMoney(dMoney.ToString());

            //20.交费时间
            strHappenDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_HappenDate",
                "D_Id", "=", iDetailId.ToString(),
                DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");
            // The stored date is normalized once to "yyyy-MM-dd HH:mm:ss", and each part is taken
            // by parsing that text again with the current culture.
            strHappenYear = DateTime.Parse(strHappenDate).Year.ToString("D4");
            strHappenMonth = DateTime.Parse(strHappenDate).Month.ToString("D2");
            strHappenDay = DateTime.Parse(strHappenDate).Day.ToString("D2");
            strHappenTime = DateTime.Parse(strHappenDate).ToString("HH:mm:ss");
            //21.发票打印时间
            strPrintDate = DateTime.Now.ToString("yyyy-MM-dd").Trim();
            strPrintYear = DateTime.Now.Year.ToString("D4");
            strPrintMonth = DateTime.Now.Month.ToString("D2");
            strPrintDay = DateTime.Now.Day.ToString("D2");
            //22.操作员
            iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("Detail", "D_OperatorId",
                "D_Id", "=", iDetailId.ToString(), "-1").Trim());
            // Two lookups: the operator id stored on the detail row, then that operator's name
            // from the Operator table.
            strOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name",
                "O_Id", "=", iOperatorId.ToString(), "").Trim();
            //23.总次数
            strChargeCount = "0";
            // The count joins Detail, Account, Price and DetailKind. The Link, PeerKind, Peer and
            // Logic arrays are indexed in step. The first three entries tie join columns together,
            // the next two select the user and the account kind, and the last limits D_KindId to
            // 13, 14 or 23. The final Logic entry is empty because no condition follows, and
            // adding a condition means growing all four arrays together.
            string[] Filed = new string[1];
            Filed[0] = "count(*) As TotalChargeCount";
            string[] Table = new string[4];
            Table[0] = "Detail"; Table[1] = "Account";
            Table[2] = "Price"; Table[3] = "DetailKind";
            string[] Link = new string[6];
            Link[0] = "D_KindId"; Link[1] = "D_AccountId";
            Link[2] = "AC_PriceId"; Link[3] = "AC_UserId";
            Link[4] = "P_AccKindId"; Link[5] = "D_KindId";
            string[] Peer = new string[6];
            Peer[0] = "DK_Id"; Peer[1] = "AC_Id";
            Peer[2] = "P_Id";
            Peer[3] = iUserId.ToString();
            Peer[4] = iAccountKindId.ToString();
            Peer[5] = "(13,14,23)";
            string[] Logic = new string[6];
            Logic[0] = "and"; Logic[1] = "and";
            Logic[2] = "and"; Logic[3] = "and";
            Logic[4] = "and"; Logic[5] = "";
            string[] PeerKind = new string[6];
            PeerKind[0] = "="; PeerKind[1] = "=";
            PeerKind[2] = "="; PeerKind[3] = "=";
            PeerKind[4] = "=";
            PeerKind[5] = "in";
            string OrderString = "";
            // The using block disposes the reader; if no row comes back or the count text is
            // empty, the charge count stays "0".
            using (DbDataReader clsHasRecord = m_clsDbOperate.GetRecord(Table, Filed, Link,
                PeerKind, Peer, Logic, OrderString)) {
                if (clsHasRecord.Read() && clsHasRecord["TotalChargeCount"].ToString().Length > 0) {
                    strChargeCount = clsHasRecord["TotalChargeCount"].ToString().Trim();
                }
            }

            //其它交费发票-专柜
            grdFactory.ControlByName("txtUserNo").AsMemoBox.Text = strUserNo;
            grdFactory.ControlByName("txtUserName").AsMemoBox.Text = strUserName;
            grdFactory.ControlByName("txtUserAddress").AsMemoBox.Text = strUserAddress;
            grdFactory.ControlByName("txtDetailKind").AsMemoBox.Text = strDetailKind;
            grdFactory.ControlByName("txtPriceKind").AsMemoBox.Text = strPriceKind;
            grdFactory.ControlByName("txtPrice").AsMemoBox.Text = strPrice;
            grdFactory.ControlByName("txtBase").AsMemoBox.Text = strBase;
            grdFactory.ControlByName("txtOther").AsMemoBox.Text = strOther;
            grdFactory.ControlByName("txtAnother").AsMemoBox.Text = strAnother;
            grdFactory.ControlByName("txtBaseMoney").AsMemoBox.Text = strBaseMoney;
            grdFactory.ControlByName("txtOtherMoney").AsMemoBox.Text = strOtherMoney;
            grdFactory.ControlByName("txtAnotherMoney").AsMemoBox.Text = strAnotherMoney;
            grdFactory.ControlByName("txtChargeMoney").AsMemoBox.Text = strChargeMoney;
            grdFactory.ControlByName("txtChargeAmount").AsMemoBox.Text = strChargeAmount;
            grdFactory.ControlByName("txtChargeCount").AsMemoBox.Text = strChargeCount;

            // Kinds 15 and 16 print blank uppercase amounts; every other kind prints the texts
            // from SmallToBigMoney.
            if (iDetailKindId == 15 || 
                iDetailKindId == 16) {
                grdFactory.ControlByName("txtBigMoney").AsMemoBox.Text = "";
                grdFactory.ControlByName("txtBigBase").AsMemoBox.Text = "";
                grdFactory.ControlByName("txtBigOther").AsMemoBox.Text = "";
            }
            else {
                grdFactory.ControlByName("txtBigMoney").AsMemoBox.Text = strBigMoney;
                grdFactory.ControlByName("txtBigBase").AsMemoBox.Text = strBigBase;
                grdFactory.ControlByName("txtBigOther").AsMemoBox.Text = strBigOther;
            }
            grdFactory.ControlByName("txtBaseUnits").AsMemoBox.Text = strBaseUnits;
            grdFactory.ControlByName("txtOtherUnits").AsMemoBox.Text = strOtherUnits;
            grdFactory.ControlByName("txtPriceUnits").AsMemoBox.Text = strPriceUnits;
            grdFactory.ControlByName("txtBaseMoneyUnits").AsMemoBox.Text = strBaseMoneyUnits;
            grdFactory.ControlByName("txtOtherMoneyUnits").AsMemoBox.Text = strOtherMoneyUnits;
            grdFactory.ControlByName("txtMoneyUnits").AsMemoBox.Text = strMoneyUnits;
            grdFactory.ControlByName("txtAmountUnits").AsMemoBox.Text = strAmountUnits;
            grdFactory.ControlByName("txtHappenDate").AsMemoBox.Text = strHappenDate;
            grdFactory.ControlByName("txtHappenYear").AsMemoBox.Text = strHappenYear;
            grdFactory.ControlByName("txtHappenMonth").AsMemoBox.Text = strHappenMonth;
            grdFactory.ControlByName("txtHappenDay").AsMemoBox.Text = strHappenDay;
            grdFactory.ControlByName("txtHappenTime").AsMemoBox.Text = strHappenTime;
            grdFactory.ControlByName("txtPrintDate").AsMemoBox.Text = strPrintDate;
            grdFactory.ControlByName("txtPrintYear").AsMemoBox.Text = strPrintYear;
            grdFactory.ControlByName("txtPrintMonth").AsMemoBox.Text = strPrintMonth;
            grdFactory.ControlByName("txtPrintDay").AsMemoBox.Text = strPrintDay;
            grdFactory.ControlByName("txtOperator").AsMemoBox.Text = strOperator;
            grdFactory.ControlByName("txtLastBalance").AsMemoBox.Text = strLastBalance;
            grdFactory.ControlByName("txtBalance").AsMemoBox.Text = strBalance;
            // The invoice number is the detail id padded to eight digits, so 1234 prints as
            // "00001234". It appears only in this first set. The suffix-1 set below repeats the
            // values but leaves out the second other price, its money and the invoice number.
            grdFactory.ControlByName("txtInvoiceNo").AsMemoBox.Text = iDetailId.ToString("D8");

            //其它交费发票-普通客户
            grdFactory.ControlByName("txtUserNo1").AsMemoBox.Text = strUserNo;
            grdFactory.ControlByName("txtUserName1").AsMemoBox.Text = strUserName;
            grdFactory.ControlByName("txtUserAddress1").AsMemoBox.Text = strUserAddress;
            grdFactory.ControlByName("txtDetailKind1").AsMemoBox.Text = strDetailKind;
            grdFactory.ControlByName("txtPriceKind1").AsMemoBox.Text = strPriceKind;
            grdFactory.ControlByName("txtPrice1").AsMemoBox.Text = strPrice;
            grdFactory.ControlByName("txtBase1").AsMemoBox.Text = strBase;
            grdFactory.ControlByName("txtOther1").AsMemoBox.Text = strOther;
            grdFactory.ControlByName("txtBaseMoney1").AsMemoBox.Text = strBaseMoney;
            grdFactory.ControlByName("txtOtherMoney1").AsMemoBox.Text = strOtherMoney;
            grdFactory.ControlByName("txtChargeMoney1").AsMemoBox.Text = strChargeMoney;
            grdFactory.ControlByName("txtChargeAmount1").AsMemoBox.Text = strChargeAmount;
            grdFactory.ControlByName("txtLastBalance1").AsMemoBox.Text = strLastBalance;
            grdFactory.ControlByName("txtBalance1").AsMemoBox.Text = strBalance;
            grdFactory.ControlByName("txtChargeCount1").AsMemoBox.Text = strChargeCount;
            // The same blanking rule as for the first set, so both copies show or hide the
            // uppercase amounts together.
            if (iDetailKindId == 15 ||
               iDetailKindId == 16) {
                grdFactory.ControlByName("txtBigMoney1").AsMemoBox.Text = "";
                grdFactory.ControlByName("txtBigBase1").AsMemoBox.Text = "";
                grdFactory.ControlByName("txtBigOther1").AsMemoBox.Text = "";
            }
            else {
                grdFactory.ControlByName("txtBigMoney1").AsMemoBox.Text = strBigMoney;
                grdFactory.ControlByName("txtBigBase1").AsMemoBox.Text = strBigBase;
                grdFactory.ControlByName("txtBigOther1").AsMemoBox.Text = strBigOther;
            }
            grdFactory.ControlByName("txtBaseUnits1").AsMemoBox.Text = strBaseUnits;
            grdFactory.ControlByName("txtOtherUnits1").AsMemoBox.Text = strOtherUnits;
            grdFactory.ControlByName("txtPriceUnits1").AsMemoBox.Text = strPriceUnits;
            grdFactory.ControlByName("txtBaseMoneyUnits1").AsMemoBox.Text = strBaseMoneyUnits;
            grdFactory.ControlByName("txtOtherMoneyUnits1").AsMemoBox.Text = strOtherMoneyUnits;
            grdFactory.ControlByName("txtMoneyUnits1").AsMemoBox.Text = strMoneyUnits;
            grdFactory.ControlByName("txtAmountUnits1").AsMemoBox.Text = strAmountUnits;
            grdFactory.ControlByName("txtHappenDate1").AsMemoBox.Text = strHappenDate;
            grdFactory.ControlByName("txtHappenYear1").AsMemoBox.Text = strHappenYear;
            grdFactory.ControlByName("txtHappenMonth1").AsMemoBox.Text = strHappenMonth;
            grdFactory.ControlByName("txtHappenDay1").AsMemoBox.Text = strHappenDay;
            grdFactory.ControlByName("txtHappenTime1").AsMemoBox.Text = strHappenTime;
            grdFactory.ControlByName("txtPrintDate1").AsMemoBox.Text = strPrintDate;
            grdFactory.ControlByName("txtPrintYear1").AsMemoBox.Text = strPrintYear;
            grdFactory.ControlByName("txtPrintMonth1").AsMemoBox.Text = strPrintMonth;
            grdFactory.ControlByName("txtPrintDay1").AsMemoBox.Text = strPrintDay;
            grdFactory.ControlByName("txtOperator1").AsMemoBox.Text = strOperator;
            // Printing happens only after every control in both sets has been filled.
            grdFactory.Print(false);
        }

        /// <summary>
        /// Prints an invoice for one WDetail row with its own template. dSquare and dPrice come
        /// from the caller and are printed with default formatting, so 3.0 shows as "3". Everything
        /// else is read by id from WDetail, UserInfo and Operator. iWStatus 0 prints the WD_Amount
        /// count, and any other value prints the WD_BeginDate to WD_EndDate range in the same
        /// control.
        /// </summary>
        public virtual void PrintWInvoice(int iUserId, double dSquare, double dPrice,
                long iDetailId, int iWStatus) {
            string strUserNo, strUserName, strUserAddress, strDetailKind, strPrice, strSquare;
            string strChargeMoney, strChargeAmount, strChargeCount, strBigMoney;
            string strPrintDate, strOperator;

            // Uses WInvoice_Biaozhun.grf in the application's Invoice folder, separate from the
            // template PrintInvoice loads.
            GridppReport grdFactory = new GridppReportClass();
            grdFactory.LoadFromFile(FileOperate.GetApplicationDir().Trim() + "\\Invoice\\WInvoice_Biaozhun.grf");

            // The kind text is WD_Name of the row itself, not a lookup in a kind table as in
            // PrintInvoice.
            strDetailKind = m_clsDbOperate.GetFieldValue("WDetail", "WD_Name",
                "WD_Id", "=", iDetailId.ToString(), "").Trim();

            //2.客户编号
            strUserNo = iUserId.ToString("D8");
            //3.客户名称
            strUserName = m_clsDbOperate.GetFieldValue("UserInfo", "U_Name",
                "U_Id", "=", iUserId.ToString(), "").Trim();
            //4.客户地址号码
            strUserAddress = m_clsDbOperate.GetFieldValue("UserInfo", "U_Address",
                "U_Id", "=", iUserId.ToString(), "").Trim();

            //8.交费金额
            strChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_Money",
                "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("F2");
            //9.交费次数
            strChargeAmount = double.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_Amount",
                "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("F0");


            // Both dates are parsed even when iWStatus is 0 and they are not shown, so they must
            // hold parseable dates in every case.
            string strBeginDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_BeginDate",
                "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("yyyy-MM-dd");
            string strEndDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_EndDate",
                "WD_Id", "=", iDetailId.ToString(), "-1")).ToString("yyyy-MM-dd");

            double dMoney;

            dMoney = double.Parse(strChargeMoney.Trim());
            // As in PrintInvoice, the F2 text is reparsed so trailing zeros are dropped before
            // conversion to uppercase text.
            strBigMoney = SmallToBigMoney(dMoney.ToString());

            // The row's WD_HappenDate timestamp fills the print-date control; the current time is
            // passed as the lookup's last argument.
            strPrintDate = DateTime.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_HappenDate",
                "wD_Id", "=", iDetailId.ToString(), DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");

            // Two lookups: the operator id on the WDetail row, then the operator's name.
            int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("WDetail", "WD_OperatorId",
                "WD_Id", "=", iDetailId.ToString(), "-1").Trim());
            strOperator = m_clsDbOperate.GetFieldValue("Operator", "O_Name",
                "O_Id", "=", iOperatorId.ToString(), "").Trim();

            strPrice = dPrice.ToString();
            strSquare = dSquare.ToString();

            //23.总次数
            strChargeCount = "0";
            // Counts the WDetail rows of WD_Kind 0 whose WD_Id is at most iDetailId; the four
            // condition arrays are indexed in step, and the empty final Logic entry ends the
            // condition list.
            string[] Filed = new string[1];
            Filed[0] = "count(*) As TotalChargeCount";
            string[] Table = new string[1];
            Table[0] = "WDetail";
            string[] Link = new string[2];
            Link[0] = "WD_Kind"; Link[1] = "WD_Id";
            string[] Peer = new string[2];
            Peer[0] = "0"; Peer[1] = iDetailId.ToString();
            string[] Logic = new string[2];
            Logic[0] = "and"; Logic[1] = "";
            string[] PeerKind = new string[2];
            PeerKind[0] = "="; PeerKind[1] = "<=";
            string OrderString = "";
            // The reader is disposed by the using block; with no row or an empty count,
            // strChargeCount stays "0".
            using (DbDataReader clsHasRecord = m_clsDbOperate.GetRecord(Table, Filed, Link,
                PeerKind, Peer, Logic, OrderString)) {
                if (clsHasRecord.Read() && clsHasRecord["TotalChargeCount"].ToString().Length > 0) {
                    strChargeCount = clsHasRecord["TotalChargeCount"].ToString().Trim();
                }
            }

            grdFactory.ControlByName("txtUserNo").AsMemoBox.Text = strUserNo;
            grdFactory.ControlByName("txtUserName").AsMemoBox.Text = strUserName;
            grdFactory.ControlByName("txtUserAddress").AsMemoBox.Text = strUserAddress;
            grdFactory.ControlByName("txtDetailKind").AsMemoBox.Text = strDetailKind;
            // iWStatus picks between a quantity and a date range for one control; the range joins
            // both dates with 到, e.g. 2020-01-01到2020-12-31.
            if (iWStatus == 0) {
                grdFactory.ControlByName("txtChargeAmount").AsMemoBox.Text = strChargeAmount;
            }
            else {
                grdFactory.ControlByName("txtChargeAmount").AsMemoBox.Text = strBeginDate.Trim() +
                    "到" + strEndDate.Trim();
            }
            grdFactory.ControlByName("txtChargeMoney").AsMemoBox.Text = strChargeMoney;
            grdFactory.ControlByName("txtBigMoney").AsMemoBox.Text = strBigMoney;
            grdFactory.ControlByName("txtPrintDate").AsMemoBox.Text = strPrintDate;
            grdFactory.ControlByName("txtOperator").AsMemoBox.Text = strOperator;

            grdFactory.ControlByName("txtPrice").AsMemoBox.Text = strPrice;
            grdFactory.ControlByName("txtSquare").AsMemoBox.Text = strSquare;
            // The count, not the detail id, fills txtDetailId, padded to eight digits, so a count
            // of 37 prints "00000037"; the count text must parse as a long.
            grdFactory.ControlByName("txtDetailId").AsMemoBox.Text = long.Parse(strChargeCount).ToString("D8").Trim();
            grdFactory.Print(false);
        }

        /// <summary>
        /// Hides the export group, progress bar and info label; subclasses can override it to keep
        /// them.
        /// </summary>
        public virtual void SetFormView(frmCardQuery frmCardQuery) {
            frmCardQuery.grpExport.Visible = false;
            frmCardQuery.prgExport.Visible = false;
            frmCardQuery.lblInfo.Visible = false;
        }

        /// <summary>
        /// Fills lstvDetail with the detail rows of the user typed in txtUserId and the account
        /// kind chosen in cboAccountKind. It uses the same join as the count in PrintInvoice, but
        /// selects all columns and allows detail kinds 13, 14, 15, 16, 17 and 23.
        /// </summary>
        public virtual void SetFormView(frmSellDef frmSellDef) {
            // The account kind is resolved from its display name, while the user id text goes into
            // the query as typed.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            string[] Filed = new string[1];
            Filed[0] = "*";
            string[] Table = new string[4];
            Table[0] = "Detail"; Table[1] = "Account";
            Table[2] = "Price"; Table[3] = "DetailKind";
            string[] Link = new string[6];
            Link[0] = "D_KindId"; Link[1] = "D_AccountId";
            Link[2] = "AC_PriceId"; Link[3] = "AC_UserId";
            Link[4] = "P_AccKindId"; Link[5] = "D_KindId";
            string[] Peer = new string[6];
            Peer[0] = "DK_Id"; Peer[1] = "AC_Id";
            Peer[2] = "P_Id";
            Peer[3] = frmSellDef.txtUserId.Text.Trim();
            Peer[4] = iAccountKindId.ToString();
            Peer[5] = "(13,14,15,16,17,23)";
            string[] Logic = new string[6];
            Logic[0] = "and"; Logic[1] = "and";
            Logic[2] = "and"; Logic[3] = "and";
            Logic[4] = "and"; Logic[5] = "";
            string[] PeerKind = new string[6];
            PeerKind[0] = "="; PeerKind[1] = "=";
            PeerKind[2] = "="; PeerKind[3] = "=";
            PeerKind[4] = "=";
            PeerKind[5] = "in";
            // The sort clause is taken from the list view's Tag, so Tag must be set before this
            // runs; ToString on a null Tag throws.
            string OrderString = frmSellDef.lstvDetail.Tag.ToString().Trim();
            using (DbDataReader clsHasRecord = m_clsDbOperate.GetRecord(Table, Filed, Link,
                PeerKind, Peer, Logic, OrderString)) {
                // The list is cleared only after GetRecord has returned, so if the query throws,
                // the old rows stay in place.
                frmSellDef.lstvDetail.Items.Clear();
                while (clsHasRecord.Read()) {
                    // Columns are added in a fixed order that must match the list view: price,
                    // charge money, charge amount, last balance, balance, saving number, kind
                    // name, date, remark. The numeric columns go through double.Parse, so they
                    // must hold numbers.
                    ListViewItem lstvDetailAdd = new ListViewItem();
                    lstvDetailAdd = frmSellDef.lstvDetail.Items.Add(double.Parse(clsHasRecord["P_Price1"].ToString().Trim()).ToString());
                    // The row's Tag holds the detail id as a long, separate from the displayed
                    // text.
                    lstvDetailAdd.Tag = long.Parse(clsHasRecord["D_Id"].ToString().Trim());
                    lstvDetailAdd.SubItems.Add(double.Parse(clsHasRecord["D_ChargeMoney"].ToString().Trim()).ToString());
                    lstvDetailAdd.SubItems.Add(double.Parse(clsHasRecord["D_ChargeAmount"].ToString().Trim()).ToString());
                    lstvDetailAdd.SubItems.Add(double.Parse(clsHasRecord["D_LastBalance"].ToString().Trim()).ToString());
                    lstvDetailAdd.SubItems.Add(double.Parse(clsHasRecord["D_Balance"].ToString().Trim()).ToString());
                    lstvDetailAdd.SubItems.Add(double.Parse(clsHasRecord["D_SavingNo"].ToString().Trim()).ToString());
                    lstvDetailAdd.SubItems.Add(clsHasRecord["DK_Name"].ToString().Trim());
                    lstvDetailAdd.SubItems.Add(clsHasRecord["D_HappenDate"].ToString().Trim());
                    lstvDetailAdd.SubItems.Add(clsHasRecord["D_Remark"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to adjust the user form.
        /// </summary>
        public virtual void SetFormView(frmUserDef frmUserDef) {
        }

    }
}
