using System;
using System.IO;
using Bus.Customer;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// Receipts of the standard customer (CustomerKind 0) as SellDefCtr prints them: the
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

        [Fact]
        public void PrintInvoice_NoSuchSale_ThrowsAndPrintsNothing()
        {
            int[] aIds = NewUserAccount("Li Si", 9);
            long iDetailId = m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L) + 1;

            Assert.Throws<FormatException>(() => CustomerFactoty.Create(0).PrintInvoice(aIds[1], aIds[3], aIds[2], iDetailId));
            Assert.Empty(Printed());
        }
    }
}
