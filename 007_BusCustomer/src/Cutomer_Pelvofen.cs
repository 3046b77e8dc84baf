/*
 * Prints a two-copy invoice for one detail record. PrintInvoice reads the detail and its user,
 * price, operator and detail kind through the base class's m_clsDbOperate. It asks the meter
 * chosen by the account kind to format the charged amount and its units, and counts the user's
 * matching charge records. It fills the first copy's report boxes, then the same values into boxes
 * with a 1 suffix, then prints. Outside detail kinds 15 and 16, a detail with an empty remark gets
 * the next invoice number from the system ini file, which is stored in D_Remark and then advanced.
 */
using System;
using Brametia.Files;
using Brametia.DBServer;
using App.View;
using Bus.Entity;
using Bus.Public;
using Bus.Meter;
namespace Bus.Customer
{
	/// <summary>
	/// CustomerFactoty returns this class for customer kind 4; PrintInvoice is its only override
	/// here.
	/// </summary>
	public sealed class Cutomer_Pelvofen : Customer_Base
	{
		/// <summary>
		/// 打印发票
		/// </summary>
		public override void PrintInvoice(int iUserId,int iPriceId,int iAccountKindId, Int64 iDetailId)
		{
			// This IniFile is separate from the inherited m_clsIniFile and is used only to read
			// and advance the invoice counter.
			IniFile clsIniFile = new IniFile(FileOperate.GetApplicationDir()+FileOper.SysFileName);

			// int.Parse throws if the returned text is empty or not numeric, which stops the
			// method before any database write or printing.
			int iDetailKindId = int.Parse(m_clsDbOperate.GetFieldValue("Detail","D_KindId","D_Id","=",iDetailId.ToString(),"").Trim());

			string strUserNo,strUserName,strUserAddress,strDetailKind,strPriceKind;
			string strPrice,strBasePrice,strOtherPrice,strBaseMoney,strOtherMoney,strChargeMoney,strChargeAmount,strChargeCount;
			string strBigMoney,strBigBase,strBigOther,strOperator,strHappenDate,strHappenYear,strHappenMonth,strHappenDay;
			string strPrintDate,strPrintYear,strPrintMonth,strPrintDay,strTime;
			string strRemark;

			// The value read is the account kind's AK_MeterId, not a decimal count; it picks the
			// Meter_Base that later formats the amount and supplies its units.
			int iDetailDot = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterId","AK_Id","=",iAccountKindId.ToString(),"-1"));
			
			Meter_Base clsMeterBase = MeterFactoty.Create(iDetailDot);

			gregn6Lib.GridppReport report = new gregn6Lib.GridppReportClass();
			report.LoadFromFile(FileOperate.GetApplicationDir().Trim()+"\\Invoice\\Invoice_Sylarix.grf");

			strDetailKind = m_clsDbOperate.GetFieldValue("DetailKind","DK_Name","DK_Id","=",iDetailKindId.ToString(),"").Trim();

			// D8 zero-pads the user id, e.g. 123 becomes "00000123".
			strUserNo = iUserId.ToString("D8");
			strUserName = m_clsDbOperate.GetFieldValue("UserInfo","U_Name","U_Id","=",iUserId.ToString(),"").Trim();
			strUserAddress = m_clsDbOperate.GetFieldValue("UserInfo","U_Address","U_Id","=",iUserId.ToString(),"").Trim();

			strPriceKind = m_clsDbOperate.GetFieldValue("Price","P_Name","P_Id","=",iPriceId.ToString(),"").Trim();
			// The number of price decimals comes from a memo box in the template itself. At 0 the
			// default double text is used, e.g. 2.5 gives "2.5". At 3 fixed-point is used, e.g.
			// 2.5 gives "2.500". Non-numeric box text makes int.Parse throw.
			int iPriceLen = int.Parse(report.ControlByName("txtPriceLen").AsMemoBox.Text);
			if(iPriceLen==0)
			{
				double dPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Price1","P_Id","=",iPriceId.ToString(),"").Trim());

				strPrice = dPrice.ToString();
				double dBasePrice = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Base1","P_Id","=",iPriceId.ToString(),"").Trim());

				strBasePrice = dBasePrice.ToString();
				double dOtherPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Other1","P_Id","=",iPriceId.ToString(),"").Trim());

				strOtherPrice = dOtherPrice.ToString();
			}
			else
			{
				double dPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Price1","P_Id","=",iPriceId.ToString(),"").Trim());

				strPrice = dPrice.ToString("F"+iPriceLen.ToString());
				double dBasePrice = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Base1","P_Id","=",iPriceId.ToString(),"").Trim());

				strBasePrice = dBasePrice.ToString("F"+iPriceLen.ToString());
				double dOtherPrice = double.Parse(m_clsDbOperate.GetFieldValue("Price","P_Other1","P_Id","=",iPriceId.ToString(),"").Trim());

				strOtherPrice = dOtherPrice.ToString("F"+iPriceLen.ToString());
			}

			// Money values always show two decimals, e.g. 12.5 becomes "12.50".
			double dBaseMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail","D_BaseMoney","D_Id","=",iDetailId.ToString(),"-1"));

			strBaseMoney = dBaseMoney.ToString("F2");
			double dOtherMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail","D_OtherMoney1","D_Id","=",iDetailId.ToString(),"-1"));

			strOtherMoney = dOtherMoney.ToString("F2");
			double dChargeMoney = double.Parse(m_clsDbOperate.GetFieldValue("Detail","D_ChargeMoney","D_Id","=",iDetailId.ToString(),"-1"));

			strChargeMoney = dChargeMoney.ToString("F2");
			// The charged amount is formatted by the meter rather than with a fixed pattern, so
			// its decimals depend on the meter kind.
			strChargeAmount = clsMeterBase.FormatAmount(double.Parse(m_clsDbOperate.GetFieldValue("Detail","D_ChargeAmount","D_Id","=",iDetailId.ToString(),"-1")));

			
			// Big-money text is built from the already rounded two-decimal strings, so it matches
			// the printed figures. Reparsing drops trailing zeros, e.g. "12.50" is passed to
			// SmallToBigMoney as "12.5".
			double dBigChargeMoney = double.Parse(strChargeMoney.Trim());
			strBigMoney = SmallToBigMoney(dBigChargeMoney.ToString());

			double dBigMoney = double.Parse(strBaseMoney.Trim());
			strBigBase = SmallToBigMoney(dBigMoney.ToString());

			double dOtherBigMoney = double.Parse(strOtherMoney.Trim());
			strBigOther = SmallToBigMoney(dOtherBigMoney.ToString());


			// The current time is passed as the last argument. The result is normalised to
			// "yyyy-MM-dd HH:mm:ss" and then reparsed below to split out year, month, day and
			// time.
			strHappenDate = System.DateTime.Parse(m_clsDbOperate.GetFieldValue("Detail","D_HappenDate","D_Id","=",iDetailId.ToString(),System.DateTime.Now.ToString())).ToString("yyyy-MM-dd HH:mm:ss");

			strHappenYear = System.DateTime.Parse(strHappenDate).Year.ToString("D4");
			strHappenMonth = System.DateTime.Parse(strHappenDate).Month.ToString("D2");
			strHappenDay = System.DateTime.Parse(strHappenDate).Day.ToString("D2");
			strTime = System.DateTime.Parse(strHappenDate).ToString("HH:mm:ss");

			// Print date parts come from the clock at print time, independent of when the charge
			// happened.
			strPrintDate = System.DateTime.Now.ToString("yyyy-MM-dd").Trim();
			strPrintYear = System.DateTime.Now.Year.ToString("D4");
			strPrintMonth = System.DateTime.Now.Month.ToString("D2");
			strPrintDay = System.DateTime.Now.Day.ToString("D2");

			// A non-empty remark is read below as the invoice number already assigned to this
			// detail; an empty one means none has been assigned yet.
			strRemark = m_clsDbOperate.GetFieldValue("Detail","D_Remark","D_Id","=",iDetailId.ToString(),"-1").Trim();

			int iOperatorId = int.Parse(m_clsDbOperate.GetFieldValue("Detail","D_OperatorId","D_Id","=",iDetailId.ToString(),"-1").Trim());
			strOperator = m_clsDbOperate.GetFieldValue("Operator","O_Name","O_Id","=",iOperatorId.ToString(),"").Trim();

			// "0" stays when the query returns no row or an empty count.
			strChargeCount = "0";
			// A count query over Detail, Account, Price and DetailKind. Entries at the same index
			// in fieldarr2, op2 and value line up. The first three join the tables (D_KindId =
			// DK_Id, D_AccountId = AC_Id, AC_PriceId = P_Id). The rest keep this user, this
			// account kind and detail kinds 13, 14 and 23.
			string[] fieldarr = new string[1];
				fieldarr[0] = "count(*) As TotalChargeCount";
				string[] tablearr = new string[4];
				tablearr[0] = "Detail";
				tablearr[1] = "Account";
				tablearr[2] = "Price";
				tablearr[3] = "DetailKind";
				string[] fieldarr2 = new string[6];
				fieldarr2[0] = "D_KindId";
				fieldarr2[1] = "D_AccountId";
				fieldarr2[2] = "AC_PriceId";
				fieldarr2[3] = "AC_UserId";
				fieldarr2[4] = "P_AccKindId";
				fieldarr2[5] = "D_KindId";
				string[] op = new string[6];
				op[0] = "and";
				op[1] = "and";
				op[2] = "and";
				op[3] = "and";
				op[4] = "and";
				op[5] = "";
				string[] op2 = new string[6];
				op2[0] = "=";
				op2[1] = "=";
				op2[2] = "=";
				op2[3] = "=";
				op2[4] = "=";
				op2[5] = "in";
				string[] value = new string[6];
				value[0] = "DK_Id";
				value[1] = "AC_Id";
				value[2] = "P_Id";
				value[3] = iUserId.ToString();
				value[4] = iAccountKindId.ToString();
				value[5] = "(13,14,23)";

				string sOrder = "";
				// The reader is disposed in the finally block whether or not reading succeeds.
				System.Data.Common.DbDataReader myReader = m_clsDbOperate.GetRecord(tablearr,fieldarr,fieldarr2,op2,value,op,sOrder);
				try
				{
					// Only the first row is read, which is enough for a single count(*) column.
					if(myReader.Read() && myReader["TotalChargeCount"].ToString().Length > 0)
					{
						strChargeCount =  myReader["TotalChargeCount"].ToString().Trim();
					}
				}
			finally{if(myReader != null) myReader.Dispose();}

			report.ControlByName("txtUserNo").AsMemoBox.Text = strUserNo;
			report.ControlByName("txtUserName").AsMemoBox.Text = strUserName;
			report.ControlByName("txtUserAddress").AsMemoBox.Text = strUserAddress;
			report.ControlByName("txtDetailKind").AsMemoBox.Text = strDetailKind;
			report.ControlByName("txtPriceKind").AsMemoBox.Text = strPriceKind;
			report.ControlByName("txtPrice").AsMemoBox.Text = strPrice;
			report.ControlByName("txtBase").AsMemoBox.Text = strBasePrice;
			report.ControlByName("txtOther").AsMemoBox.Text = strOtherPrice;
			report.ControlByName("txtBaseMoney").AsMemoBox.Text = strBaseMoney;
			report.ControlByName("txtOtherMoney").AsMemoBox.Text = strOtherMoney;
			report.ControlByName("txtChargeMoney").AsMemoBox.Text = strChargeMoney;
			report.ControlByName("txtChargeAmount").AsMemoBox.Text = strChargeAmount;
			report.ControlByName("txtChargeCount").AsMemoBox.Text = strChargeCount;
			
			// For detail kinds 15 and 16 the invoice number and big-money boxes are blanked, and
			// the ini counter and D_Remark are left alone.
			if((iDetailKindId == 15) || (iDetailKindId == 16))
			{
				report.ControlByName("txtInvoiceNo").AsMemoBox.Text = "";
				report.ControlByName("txtBigMoney").AsMemoBox.Text = "";
				report.ControlByName("txtBigBase").AsMemoBox.Text = "";
				report.ControlByName("txtBigOther").AsMemoBox.Text = "";
			}
			else
			{
				// Example: the ini holds "00000042". The invoice shows 00000042, D_Remark stores
				// "00000042", and the ini becomes "00000043". A later reprint of the same detail
				// takes the else branch and shows 00000042 again.
				if(strRemark == "")
				{
					strRemark = clsIniFile.ReadFile("Invoice","InvoiceNo","00000001").Trim();
					report.ControlByName("txtInvoiceNo").AsMemoBox.Text =int.Parse(strRemark).ToString("D8");
					// The number is saved on the detail before the counter advances, so a reprint
					// finds it in D_Remark instead of taking a new one.
					m_clsDbOperate.UpdateRecord("Detail","D_Remark",strRemark.Trim(),"D_Id","=",iDetailId.ToString());

					int iInvoiceNo = int.Parse(strRemark)+1;
					strRemark = iInvoiceNo.ToString("D8");
					clsIniFile.WirteFile("Invoice","InvoiceNo",strRemark.Trim());
				}
				else
				{
					// Reprints reformat the stored remark to eight digits; int.Parse throws if the
					// remark is not numeric.
					report.ControlByName("txtInvoiceNo").AsMemoBox.Text =int.Parse(strRemark).ToString("D8");
				}
				report.ControlByName("txtBigMoney").AsMemoBox.Text = strBigMoney;
				report.ControlByName("txtBigBase").AsMemoBox.Text = strBigBase;
				report.ControlByName("txtBigOther").AsMemoBox.Text = strBigOther;
			}
			// All six price and money unit boxes read the same Units1 key; only the amount units
			// come from the meter.
			report.ControlByName("txtBaseUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
			report.ControlByName("txtOtherUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
			report.ControlByName("txtPriceUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
			report.ControlByName("txtBaseMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
			report.ControlByName("txtOtherMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
			report.ControlByName("txtMoneyUnits").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
			report.ControlByName("txtAmountUnits").AsMemoBox.Text = clsMeterBase.GetUnits().Trim();
			report.ControlByName("txtHappenDate").AsMemoBox.Text = strHappenDate;
			report.ControlByName("txtHappenYear").AsMemoBox.Text = strHappenYear;
			report.ControlByName("txtHappenMonth").AsMemoBox.Text = strHappenMonth;
			report.ControlByName("txtHappenDay").AsMemoBox.Text = strHappenDay;
			report.ControlByName("txtHappenTime").AsMemoBox.Text = strTime;
			report.ControlByName("txtPrintDate").AsMemoBox.Text = strPrintDate;
			report.ControlByName("txtPrintYear").AsMemoBox.Text = strPrintYear;
			report.ControlByName("txtPrintMonth").AsMemoBox.Text = strPrintMonth;
			report.ControlByName("txtPrintDay").AsMemoBox.Text = strPrintDay;
			report.ControlByName("txtOperator").AsMemoBox.Text = strOperator;
			
			//第二联
			report.ControlByName("txtUserNo1").AsMemoBox.Text = strUserNo;
			report.ControlByName("txtUserName1").AsMemoBox.Text = strUserName;
			report.ControlByName("txtUserAddress1").AsMemoBox.Text = strUserAddress;
			report.ControlByName("txtDetailKind1").AsMemoBox.Text = strDetailKind;
			report.ControlByName("txtPriceKind1").AsMemoBox.Text = strPriceKind;
			report.ControlByName("txtPrice1").AsMemoBox.Text = strPrice;
			report.ControlByName("txtBase1").AsMemoBox.Text = strBasePrice;
			report.ControlByName("txtOther1").AsMemoBox.Text = strOtherPrice;
			report.ControlByName("txtBaseMoney1").AsMemoBox.Text = strBaseMoney;
			report.ControlByName("txtOtherMoney1").AsMemoBox.Text = strOtherMoney;
			report.ControlByName("txtChargeMoney1").AsMemoBox.Text = strChargeMoney;
			report.ControlByName("txtChargeAmount1").AsMemoBox.Text = strChargeAmount;
			report.ControlByName("txtChargeCount1").AsMemoBox.Text = strChargeCount;


			if((iDetailKindId == 15) || (iDetailKindId == 16))
			{
				report.ControlByName("txtInvoiceNo1").AsMemoBox.Text = "";
				report.ControlByName("txtBigMoney1").AsMemoBox.Text = "";
				report.ControlByName("txtBigBase1").AsMemoBox.Text = "";
				report.ControlByName("txtBigOther1").AsMemoBox.Text = "";
			}
			else
			{
				// This copy shows the same number as the first copy and leaves the counter
				// untouched.
				report.ControlByName("txtInvoiceNo1").AsMemoBox.Text = report.ControlByName("txtInvoiceNo").AsMemoBox.Text;

				// Big-money text on the second copy follows the same detail-kind rule as the
				// first.
				report.ControlByName("txtBigMoney1").AsMemoBox.Text = strBigMoney;
				report.ControlByName("txtBigBase1").AsMemoBox.Text = strBigBase;
				report.ControlByName("txtBigOther1").AsMemoBox.Text = strBigOther;
			}
				// The second copy's units and dates repeat the first copy's sources, so both
				// copies always agree.
				report.ControlByName("txtBaseUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
				report.ControlByName("txtOtherUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
				report.ControlByName("txtPriceUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
				report.ControlByName("txtBaseMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
				report.ControlByName("txtOtherMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
				report.ControlByName("txtMoneyUnits1").AsMemoBox.Text = m_clsIniFile.ReadFile("Units","Units1").Trim();
				report.ControlByName("txtAmountUnits1").AsMemoBox.Text = clsMeterBase.GetUnits().Trim();
				report.ControlByName("txtHappenDate1").AsMemoBox.Text = strHappenDate;
				report.ControlByName("txtHappenYear1").AsMemoBox.Text = strHappenYear;
				report.ControlByName("txtHappenMonth1").AsMemoBox.Text = strHappenMonth;
				report.ControlByName("txtHappenDay1").AsMemoBox.Text = strHappenDay;
				report.ControlByName("txtHappenTime1").AsMemoBox.Text = strTime;
				report.ControlByName("txtPrintDate1").AsMemoBox.Text = strPrintDate;
				report.ControlByName("txtPrintYear1").AsMemoBox.Text = strPrintYear;
				report.ControlByName("txtPrintMonth1").AsMemoBox.Text = strPrintMonth;
				report.ControlByName("txtPrintDay1").AsMemoBox.Text = strPrintDay;
				report.ControlByName("txtOperator1").AsMemoBox.Text = strOperator;

				// Printing comes after any update to D_Remark and the ini counter, so those writes
				// stay in place even if printing fails.
				report.Print(false);
		}
	}
}
