using System;
using System.IO;
using System.Text;
using Brametia.DBServer;
using Bus.Customer;
using Bus.Entity;
using Xunit;

namespace CCMS.Tests
{
    /// <summary>
    /// Receipts of the standard customer (CustomerKind 0) as SellDefCtr and WChargeCtr print them: the
    /// report stand-in writes each printed receipt as text into the folder CCMS_PRINTER names.
    /// </summary>
    [Collection("Database")]
    public sealed class PrintTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly string m_sPrinter;

        public PrintTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
            m_sPrinter = Path.Combine(clsFixture.Folder, "Printed-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CCMS_PRINTER", m_sPrinter);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CCMS_PRINTER", null);
        }

        private string[] Printed()
        {
            return Directory.Exists(m_sPrinter) ? Directory.GetFiles(m_sPrinter) : new string[0];
        }

        /// <summary>A user with an account on a new account kind (meter kind 9) and price; returns their ids.</summary>
        private int[] NewUserAccount(string sUserName)
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            int iUserId = (int)clsOperate.GetMaxValue("UserInfo", "U_Id", 0) + 1;
            int iKindId = (int)clsOperate.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
            int iPriceId = (int)clsOperate.GetMaxValue("Price", "P_Id", 0) + 1;
            int iAccountId = (int)clsOperate.GetMaxValue("Account", "AC_Id", 0) + 1;
            clsOperate.InsertRecord("UserInfo", new[] { "U_Id", "U_Name", "U_Address" },
                new[] { clsOperate.ToDbString(iUserId), clsOperate.ToDbString(sUserName), clsOperate.ToDbString("1-101") });
            clsOperate.InsertRecord("AccountKind", new[] { "AK_Id", "AK_Name", "AK_MeterId" },
                new[] { clsOperate.ToDbString(iKindId), clsOperate.ToDbString("Water " + iKindId), clsOperate.ToDbString(9) });
            clsOperate.InsertRecord("Price", new[] { "P_Id", "P_Name", "P_Price1", "P_Base1", "P_Other1", "P_AccKindId", "P_Enabled" },
                new[] { clsOperate.ToDbString(iPriceId), clsOperate.ToDbString("Home " + iPriceId), clsOperate.ToDbString(2.5),
                    clsOperate.ToDbString(2), clsOperate.ToDbString(0.5), clsOperate.ToDbString(iKindId), clsOperate.ToDbString(1) });
            clsOperate.InsertRecord("Account", new[] { "AC_Id", "AC_UserId", "AC_PriceId", "AC_Enabled" },
                new[] { clsOperate.ToDbString(iAccountId), clsOperate.ToDbString(iUserId), clsOperate.ToDbString(iPriceId), clsOperate.ToDbString(1) });
            return new[] { iUserId, iKindId, iPriceId, iAccountId };
        }

        [Fact]
        public void PrintInvoice_Sale_PrintsUserAmountAndMoney()
        {
            int[] aIds = NewUserAccount("Zhang San");
            DetailEntityCtr.Insert(new DetailEntity { AccountId = aIds[3], ChargeMoney = 50, ChargeAmount = 20, BaseMoney = 40,
                OtherMoney1 = 10, Balance = 50, KindId = 14, OperatorId = 1, OldMeterSn = "", NewMeterSn = "", Remark = "" });
            long iDetailId = long.Parse(m_clsFixture.Operate.GetFieldValue("Detail", "D_Id", "D_AccountId", "=", aIds[3].ToString(), ""));

            CustomerFactoty.Create(0).PrintInvoice(aIds[0], aIds[2], aIds[1], iDetailId);

            string[] aFiles = Printed();
            Assert.Single(aFiles);
            string sReceipt = File.ReadAllText(aFiles[0], Encoding.UTF8);
            Assert.Contains("txtUserNo=" + aIds[0].ToString("D8") + "\r\n", sReceipt);
            Assert.Contains("txtUserName=Zhang San\r\n", sReceipt);
            Assert.Contains("txtChargeAmount=20\r\n", sReceipt);
            Assert.Contains("txtChargeMoney=50.00\r\n", sReceipt);
            Assert.Contains("txtBigMoney=伍拾元整\r\n", sReceipt);
            Assert.Contains("txtPrice=2.50\r\n", sReceipt);
            Assert.Contains("txtOperator=admin\r\n", sReceipt);
            Assert.Contains("txtInvoiceNo=" + iDetailId.ToString("D8") + "\r\n", sReceipt);
        }

        [Fact]
        public void PrintInvoice_NoSuchSale_ThrowsAndPrintsNothing()
        {
            int[] aIds = NewUserAccount("Li Si");
            long iDetailId = m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L) + 1;

            Assert.Throws<FormatException>(() => CustomerFactoty.Create(0).PrintInvoice(aIds[0], aIds[2], aIds[1], iDetailId));
            Assert.Empty(Printed());
        }

        [Fact]
        public void PrintWInvoice_PropertyFee_PrintsUserPeriodAndMoney()
        {
            int[] aIds = NewUserAccount("Wang Wu");
            DbOperate clsOperate = m_clsFixture.Operate;
            int iWAccountId = (int)clsOperate.GetMaxValue("WAccount", "WA_Id", 0) + 1;
            clsOperate.InsertRecord("WAccount", new[] { "WA_Id", "WA_UserId", "WA_Square", "WA_Price", "WA_Enabled" },
                new[] { clsOperate.ToDbString(iWAccountId), clsOperate.ToDbString(aIds[0]), clsOperate.ToDbString(80),
                    clsOperate.ToDbString(1.5), clsOperate.ToDbString(1) });
            WDetailEntityCtr.Insert(new WDetailEntity { WAccountId = iWAccountId, Amount = 3, Money = 360, Name = "Property fee",
                KindId = 0, OperatorId = 1, BeginDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 4, 1) });
            long iWDetailId = long.Parse(clsOperate.GetFieldValue("WDetail", "WD_Id", "WD_WAccountId", "=", iWAccountId.ToString(), ""));

            CustomerFactoty.Create(0).PrintWInvoice(aIds[0], 80, 1.5, iWDetailId, 1);

            string[] aFiles = Printed();
            Assert.Single(aFiles);
            string sReceipt = File.ReadAllText(aFiles[0], Encoding.UTF8);
            Assert.Contains("txtUserName=Wang Wu\r\n", sReceipt);
            Assert.Contains("txtDetailKind=Property fee\r\n", sReceipt);
            Assert.Contains("txtChargeAmount=2024-01-01到2024-04-01\r\n", sReceipt);
            Assert.Contains("txtChargeMoney=360.00\r\n", sReceipt);
            Assert.Contains("txtBigMoney=叁佰陆拾元整\r\n", sReceipt);
            Assert.Contains("txtSquare=80\r\n", sReceipt);
            Assert.Contains("txtPrice=1.5\r\n", sReceipt);
        }
    }
}
