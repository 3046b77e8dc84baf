using System;
using System.IO;
using System.Linq;
using System.Text;
using Brametia.Files;
using Bus.Customer;
using Bus.Entity;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// Receipts of the standard customer (CustomerKind 0) and of the variants with their own numbering, as SellDefCtr prints them: the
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
            // The folder is new for each test instance, so Printed() lists only receipts this test
            // printed.
            m_sPrinter = Path.Combine(clsFixture.Folder, "Printed-" + Guid.NewGuid().ToString("N"));
            // The variable is process-wide, so Dispose clears it again; the Database collection
            // keeps these tests from running in parallel.
            Environment.SetEnvironmentVariable("CCMS_PRINTER", m_sPrinter);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CCMS_PRINTER", null);
        }

        private string[] Printed()
        {
            // The folder only exists once something has been printed; before that, nothing counts
            // as printed.
            return Directory.Exists(m_sPrinter) ? Directory.GetFiles(m_sPrinter) : new string[0];
        }

        [Fact]
        public void PrintInvoice_NoSuchSale_ThrowsAndPrintsNothing()
        {
            int[] aIds = NewUserAccount("Li Si", 9);
            // One past the largest D_Id, so no sale has this id.
            long iDetailId = m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L) + 1;

            Assert.Throws<FormatException>(() => CustomerFactoty.Create(0).PrintInvoice(aIds[1], aIds[3], aIds[2], iDetailId));
            Assert.Empty(Printed());
        }

        /// <summary>A sale of the money on the user's account, printed by the customer kind; returns the receipt's text.</summary>
        private string Print(int iCustomerKind, int[] aIds, double dMoney)
        {
            DetailEntityCtr.Insert(new DetailEntity { AccountId = aIds[4], ChargeMoney = dMoney, KindId = 14, OperatorId = 1, OldMeterSn = "", NewMeterSn = "", Remark = "" });
            string[] aBefore = Printed();
            // The largest D_Id is the row inserted just above.
            CustomerFactoty.Create(iCustomerKind).PrintInvoice(aIds[1], aIds[3], aIds[2], m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L));
            // Only files that appeared during this print count, so earlier receipts of the same
            // test are ignored.
            return string.Concat(Printed().Except(aBefore).Select(f => File.ReadAllText(f, Encoding.UTF8)));
        }

        [Fact]
        public void PrintInvoice_AmountInCapitals()
        {
            int[] aIds = NewUserAccount("Zhou Wu", 9);
            Assert.Contains("txtBigMoney=壹拾万元整\r\n", Print(0, aIds, 100000));
            Assert.Contains("txtBigMoney=壹拾元伍角\r\n", Print(0, aIds, 10.5));
        }

        [Fact]
        public void PrintInvoice_BothCopiesTakeOneNumber()
        {
            int[] aIds = NewUserAccount("Wu Liu", 9);
            IniFile clsSys = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
            // The next invoice number comes from the system ini file, with 00000001 when the key
            // is absent.
            int iNo = int.Parse(clsSys.ReadFile("Invoice", "InvoiceNo", "00000001").Trim());
            string sPrinted = Print(4, aIds, 30);
            // D8 pads to eight digits, e.g. 42 becomes 00000042; both copies must show the same
            // number.
            Assert.Contains("txtInvoiceNo=" + iNo.ToString("D8") + "\r\n", sPrinted);
            Assert.Contains("txtInvoiceNo1=" + iNo.ToString("D8") + "\r\n", sPrinted);
            // One print, with its two copies, advances the stored number by exactly one.
            Assert.Equal((iNo + 1).ToString("D8"), clsSys.ReadFile("Invoice", "InvoiceNo", "").Trim());
        }

        [Fact]
        public void PrintInvoice_NextInvoiceUnderTheSameCode()
        {
            int[] aIds = NewUserAccount("Zheng Qi", 9);
            long iInvoices = m_clsFixture.Operate.GetMaxValue("Invoice", "Id", 0L);
            using (Dialogs d = new Dialogs())
            {
                d.OnForm = f =>     // the proposed code and number are taken; a refused entry is cancelled
                {
                    frmInputInvoice frm = f as frmInputInvoice;
                    // The Tag marks a form as already handled; other forms return false.
                    if (frm == null || frm.Tag != null) return false;
                    frm.Tag = "asked";
                    // The clicks are posted so they run once the modal form is up; Cancel only
                    // matters if Ok left the form open.
                    frm.BeginInvoke((Action)(() => { frm.btnOk.PerformClick(); frm.btnCancel.PerformClick(); }));
                    return true;
                };
                Print(3, aIds, 30);
                Print(3, aIds, 40);
                Assert.Empty(d.Texts);
            }
            // Each of the two prints must add exactly one invoice row.
            Assert.Equal(iInvoices + 2, m_clsFixture.Operate.GetMaxValue("Invoice", "Id", 0L));
        }
    }
}
