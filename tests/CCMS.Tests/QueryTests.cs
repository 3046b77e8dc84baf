using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Controller;
using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// Query management (QueryMgtCtr): each report button builds its SQL into a template and opens the
    /// preview (PrintViewCtr), whose Print button has the report stand-in write the report as text into
    /// the folder CCMS_PRINTER names.
    /// </summary>
    [Collection("Database")]
    public sealed class QueryTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly string m_sPrinter;

        public QueryTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
            // The folder is new for each test instance, so a report file found there was printed
            // by this test.
            m_sPrinter = Path.Combine(clsFixture.Folder, "Printed-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CCMS_PRINTER", m_sPrinter);
        }

        public void Dispose()
        {
            // The variable is process-wide and is cleared again after each test.
            Environment.SetEnvironmentVariable("CCMS_PRINTER", null);
        }

        private static void Sale(int iAccountId, int iKindId, double dMoney, double dAmount)
        {
            // The sale is booked to whoever is logged in, so the tests that switch operators log
            // admin back in afterwards.
            DetailEntityCtr.Insert(new DetailEntity { AccountId = iAccountId, ChargeMoney = dMoney, ChargeAmount = dAmount, BaseMoney = dMoney,
                Balance = dMoney, KindId = iKindId, OperatorId = OperatorEntityCtr.CurOperator.Id, OldMeterSn = "", NewMeterSn = "", Remark = "" });
        }

        /// <summary>
        /// Opens the query screen, lets fill set its filters, clicks the report button, and on the preview
        /// clicks Print and closes it; returns the printed text, or null when nothing was printed.
        /// </summary>
        private string Report(Func<frmQueryMgt, object> fill, Dialogs d)
        {
            QueryMgtCtr clsQuery = new QueryMgtCtr();
            clsQuery.QueryMgtForm.Show();
            // The range runs from yesterday to two days ahead, so today's rows fall inside at any
            // time of day.
            clsQuery.QueryMgtForm.dtpBegin.Value = DateTime.Today.AddDays(-1);
            clsQuery.QueryMgtForm.dtpEnd.Value = DateTime.Today.AddDays(2);
            // fill returns either a Button or a ToolStripItem, because reports are started from
            // both.
            object oButton = fill(clsQuery.QueryMgtForm);
            // The handler must be set before the click, because the preview opens modally and
            // blocks the click until it closes.
            d.OnForm = Once<Form>(f =>
            {
                // The first item of the preview's only ToolStrip is its Print button.
                f.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
                f.Close();
            });
            if (oButton is Button) ((Button)oButton).PerformClick(); else ((ToolStripItem)oButton).PerformClick();
            // A new query form is built for every report, so no filter carries over to the next
            // call.
            clsQuery.QueryMgtForm.Close();
            // SingleOrDefault throws when more than one file is present, so each call must print
            // exactly one report.
            string sFile = Directory.Exists(m_sPrinter) ? Directory.GetFiles(m_sPrinter).SingleOrDefault() : null;
            if (sFile == null) return null;
            string sText = File.ReadAllText(sFile, Encoding.UTF8);
            // The file is deleted so that the next Report in the same test finds only its own
            // output.
            File.Delete(sFile);
            return sText;
        }

        private static void Select(ComboBox cbo, string sText)
        {
            // IndexOf gives -1 for a missing item, and the check also refuses index 0, so the item
            // must exist and not be first.
            cbo.SelectedIndex = cbo.Items.IndexOf(sText);
            Assert.True(cbo.SelectedIndex > 0, sText);
        }

        [Fact]
        public void Detail_PrintsTheSalesOfTheCheckedKinds()
        {
            int[] aIds = NewUserAccount("Detail User", 9);
            Sale(aIds[4], 14, 50, 20);
            // This zero sale is of another kind; with chkAccount unchecked it must not show up,
            // hence the check for Open account below.
            Sale(aIds[4], 13, 0, 0);
            using (Dialogs d = new Dialogs())
            {
                string sText = Report(f =>
                {
                    Select(f.cboArea, "Area Detail User");
                    f.chkAccount.Checked = false;
                    return f.btnDetail;
                }, d);
                Assert.Empty(d.Texts);
                // The totals cover only the one kind-14 sale: money 50, amount 20, count 1.
                Assert.Contains("txtSumOperMoney=50\r\ntxtSumOperAmount=20\r\ntxtSumOperCount=1\r\n", sText);
                Assert.Contains("Area Detail User\t" + aIds[1] + "\tDetail User\tRoad " + aIds[1] + "\tKind Detail User\tPrice Detail User\tCharge\t20\t50\t50\tadmin\t", sText);
                Assert.DoesNotContain("Open account", sText);
            }

            // Another operator's list holds only their own name, at index 0: the report shows only their sales.
            int iClerk = (int)m_clsFixture.Operate.GetMaxValue("Operator", "O_Id", 0) + 1;
            OperatorEntityCtr.Insert(new OperatorEntity { Id = iClerk, Name = "Clerk " + iClerk, Password = "pw" });
            try
            {
                // LogIn changes the current operator for all later steps, so the finally block
                // logs admin back in even when an assertion fails.
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("Clerk " + iClerk, "pw"));
                using (Dialogs d = new Dialogs())
                    Assert.DoesNotContain("\tDetail User\t", Report(f => { Select(f.cboArea, "Area Detail User"); return f.btnDetail; }, d));
            }
            finally
            {
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
            }
        }

        [Fact]
        public void Summaries_PrintOneRowPerAreaAndPerOperatorAndPrice()
        {
            int[] aIds = NewUserAccount("Summary User", 9);
            Sale(aIds[4], 14, 50, 20);
            Sale(aIds[4], 14, 30, 12);
            using (Dialogs d = new Dialogs())
            {
                string sArea = Report(f => { Select(f.cboArea, "Area Summary User"); return f.btnSummaryByArea; }, d);
                string sOper = Report(f => { Select(f.cboArea, "Area Summary User"); return f.btnSummaryByOper; }, d);
                Assert.Empty(d.Texts);
                // Two sales: amount 20 + 12 = 32, money 50 + 30 = 80, count 2.
                Assert.Contains("txtTotalAmount=32\r\ntxtTotalMoney=80\r\n", sArea);
                Assert.Contains("Area Summary User\t32\t80\t2\t80\t0\t0\t0\r\n", sArea);
                Assert.Contains("admin\tPrice Summary User\t32\t80\t2\t80\t0\t0\t0\r\n", sOper);
            }
        }

        [Fact]
        public void UserAudit_PrintsTheUsersWhosePurchasedAmountMeetsTheConditionAndNeedsAnAmount()
        {
            int[] aBig = NewUserAccount("Audit Big", 9);
            int[] aSmall = NewUserAccount("Audit Small", 9);
            Sale(aBig[4], 14, 100, 40);
            Sale(aBig[4], 14, 50, 20);
            Sale(aSmall[4], 14, 25, 10);
            using (Dialogs d = new Dialogs())
            {
                // Audit Big bought 40 + 20 = 60, so it passes ">= 60" exactly at the limit; Audit
                // Small, with 10, does not.
                string sText = Report(f => { f.cboIndex.Text = ">="; f.txtAmount.Text = "60"; return f.btnQuery; }, d);
                Assert.Empty(d.Texts);
                Assert.Contains(aBig[1] + "\tAudit Big\tRoad " + aBig[1] + "\tArea Audit Big\t60\r\n", sText);
                Assert.DoesNotContain("Audit Small", sText);

                // With no amount, nothing is printed and Message4 is shown instead.
                Assert.Null(Report(f => { f.txtAmount.Text = ""; return f.btnQuery; }, d));
                Assert.Equal(Res("frmQueryMgt", "Message4"), d.Last);
            }
        }

        [Fact]
        public void UsersWithoutPurchase_PrintsOnlyThoseWithNoSaleInThePeriod()
        {
            int[] aBuyer = NewUserAccount("Buyer", 9);
            // Idle is created in Buyer's area, so the area filter keeps both and only the sale in
            // the period tells them apart.
            int[] aIdle = NewUserAccount("Idle", 9, aBuyer[0]);
            Sale(aBuyer[4], 14, 50, 20);
            using (Dialogs d = new Dialogs())
            {
                string sText = Report(f => { Select(f.cboArea, "Area Buyer"); return f.btnNoCharge; }, d);
                Assert.Empty(d.Texts);
                Assert.Contains("txtUser=1\r\n", sText);
                // The meter number is 7000 plus the account id, e.g. account 12 has meter 7012.
                Assert.Contains("Area Buyer\t" + aIdle[1] + "\tIdle\tRoad " + aIdle[1] + "\t" + (7000 + aIdle[4]) + "\tKind Idle\tPrice Idle\r\n", sText);
                Assert.DoesNotContain("\tBuyer\t", sText);
            }
        }

        [Fact]
        public void UserAccounts_PrintsTheEnabledAccountsOfTheArea()
        {
            int[] aIds = NewUserAccount("Account User", 9);
            using (Dialogs d = new Dialogs())
            {
                string sText = Report(f => { Select(f.cboArea, "Area Account User"); return f.btnPublishUser; }, d);
                Assert.Empty(d.Texts);
                Assert.Contains("txtSumAccount=1\r\n", sText);
                Assert.Contains("Area Account User\t" + aIds[1] + "\tAccount User\tRoad " + aIds[1] + "\t" + (7000 + aIds[4]) + "\tKind Account User\tPrice Account User\t0\r\n", sText);
            }
        }

        [Fact]
        public void OwnershipTransfers_PrintTheOldAndTheNewOwner()
        {
            int[] aOld = NewUserAccount("Old Owner", 9);
            int[] aNew = NewUserAccount("New Owner", 9);
            // TotalSavingNo carries the new owner's account id, which the printed row pairs with
            // the old owner.
            DetailEntityCtr.Insert(new DetailEntity { AccountId = aOld[4], TotalSavingNo = aNew[4], KindId = 46,
                OperatorId = OperatorEntityCtr.CurOperator.Id, OldMeterSn = "", NewMeterSn = "", Remark = "" });
            using (Dialogs d = new Dialogs())
            {
                string sText = Report(f => f.btnChangeUser, d);
                Assert.Empty(d.Texts);
                Assert.Contains("Area Old Owner\t" + aOld[1] + "\tOld Owner\tRoad " + aOld[1] + "\t" + (7000 + aOld[4]) + "\tKind Old Owner\tPrice Old Owner\tNew Owner\tRoad " + aNew[1] + "\t" + (7000 + aNew[4]) + "\t", sText);
            }
        }

        [Fact]
        public void MeterReadings_PrintTheUsageAndTheMetersNotRead()
        {
            int[] aRead = NewUserAccount("Read Meter", 27);
            DbOperate o = m_clsFixture.Operate;
            // A second account of the same user and price with no reading, so it must be listed
            // among the meters not read.
            int iUnreadAccount = (int)o.GetMaxValue("Account", "AC_Id", 0) + 1;
            o.InsertRecord("Account", new[] { "AC_Id", "AC_UserId", "AC_PriceId", "AC_MeterNo", "AC_Enabled" },
                new[] { o.ToDbString(iUnreadAccount), o.ToDbString(aRead[1]), o.ToDbString(aRead[3]), o.ToDbString(7000 + iUnreadAccount), o.ToDbString(1) });
            // The usage is 350 - 200 = 150, which is what txtSumCurAmount must show.
            QueryDetailEntityCtr.Insert(new QueryDetailEntity { AccountId = aRead[4], MeterNo = 7000 + aRead[4], StartAmount = 200, TotalAmount = 350, LeaveAmount = 40 });
            using (Dialogs d = new Dialogs())
            {
                Func<frmQueryMgt, frmQueryMgt> fill = f => { Select(f.cboAccountKind, "Kind Read Meter"); Select(f.cboArea, "Area Read Meter"); return f; };
                string sUsage = Report(f => fill(f).btnUserAmount, d);
                string sNotRead = Report(f => fill(f).btnNoQuery, d);
                Assert.Empty(d.Texts);
                Assert.Contains("txtSumCurAmount=150\r\ntxtUser=1\r\n", sUsage);
                Assert.Contains("Area Read Meter\tRead Meter\tRoad " + aRead[1] + "\t" + (7000 + aRead[4]) + "\t0\t40\t200\t350\t150\tPrice Read Meter\t", sUsage);
                Assert.Contains("txtUser=1\r\n", sNotRead);
                Assert.Contains("\t" + (7000 + iUnreadAccount) + "\t", sNotRead);
                Assert.DoesNotContain("\t" + (7000 + aRead[4]) + "\t", sNotRead);
            }
        }

        [Fact]
        public void FeeReports_PrintThePropertyAndOtherFeesWithTheirSummaries()
        {
            int[] aIds = NewUserAccount("Fee User", 9);
            DbOperate o = m_clsFixture.Operate;
            int iWAccountId = (int)o.GetMaxValue("WAccount", "WA_Id", 0) + 1;
            // Other = 0 puts a fee in the property fee report, Other = 1 in the other fee report;
            // each must appear only in its own.
            WAccountEntityCtr.Insert(new WAccountEntity { Id = iWAccountId, UserId = aIds[1], Square = 80, Price = 1.5, Enabled = 1 });
            WDetailEntityCtr.Insert(new WDetailEntity { WAccountId = iWAccountId, Amount = 3, Money = 360, Name = "Property fee", Other = 0,
                OperatorId = OperatorEntityCtr.CurOperator.Id, BeginDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 4, 1) });
            WDetailEntityCtr.Insert(new WDetailEntity { WAccountId = iWAccountId, Amount = 1, Money = 45, Name = "Parking", Other = 1,
                OperatorId = OperatorEntityCtr.CurOperator.Id, BeginDate = DateTime.Today, EndDate = DateTime.Today });
            using (Dialogs d = new Dialogs())
            {
                Func<frmQueryMgt, frmQueryMgt> fill = f => { Select(f.cboArea, "Area Fee User"); Select(f.cboOperator, "admin"); return f; };
                string sFee = Report(f => fill(f).btnWDetail, d);
                string sOther = Report(f => fill(f).btnWOther, d);
                string sFeeSum = Report(f => fill(f).btnSummaryByCharge, d);
                string sOtherSum = Report(f => fill(f).btnSummaryByOther, d);
                Assert.Empty(d.Texts);
                Assert.Contains("txtSumOperMoney=360\r\ntxtSumOperCount=1\r\n", sFee);
                Assert.Contains("Area Fee User\t" + aIds[1] + "\tFee User\tRoad " + aIds[1] + "\tProperty fee\t3\t360\t", sFee);
                Assert.DoesNotContain("Parking", sFee);
                Assert.Contains("txtSumOperMoney=45\r\ntxtSumOperCount=1\r\n", sOther);
                Assert.Contains("\tParking\t1\t45\tadmin\t", sOther);
                Assert.Contains("txtTotalMoney=360\r\n", sFeeSum);
                // The summary rows read area, operator, money and count.
                Assert.Contains("Area Fee User\tadmin\t360\t1\r\n", sFeeSum);
                Assert.Contains("Area Fee User\tadmin\t45\t1\r\n", sOtherSum);
            }
        }

        [Theory]
        [InlineData("btnDetail")]
        [InlineData("btnSummaryByArea")]
        [InlineData("btnSummaryByOper")]
        [InlineData("btnQuery")]
        [InlineData("btnNoCharge")]
        [InlineData("btnPublishUser")]
        [InlineData("btnUserAmount")]
        [InlineData("btnNoQuery")]
        [InlineData("btnWDetail")]
        [InlineData("btnWOther")]
        [InlineData("btnSummaryByCharge")]
        [InlineData("btnSummaryByOther")]
        public void Reports_RefuseAFieldWithoutValueAndANonNumericUserNumber(string sButton)
        {
            NewUserAccount("Check " + sButton, 27);
            // The button is looked up by field name through reflection, so each name in the data
            // must be a public field of frmQueryMgt.
            Func<frmQueryMgt, int, string, object> fill = (f, iField, sValue) =>
            {
                Select(f.cboAccountKind, "Kind Check " + sButton);
                f.cboField.SelectedIndex = iField;
                f.txtValue.Text = sValue;
                return typeof(frmQueryMgt).GetField(sButton).GetValue(f);
            };
            using (Dialogs d = new Dialogs())
            {
                // A blank value for field 2 must be refused with Message2, and a value of 12a for
                // field 1 with Message3; no report is printed in either case.
                Assert.Null(Report(f => fill(f, 2, " "), d));
                Assert.Null(Report(f => fill(f, 1, "12a"), d));
                Assert.Equal(new[] { Res("frmQueryMgt", "Message2"), Res("frmQueryMgt", "Message3") }, d.Texts);
            }
        }

        /// <summary>In an open or save file dialog, types the folder and confirms, then the file name and confirms, as a user does.</summary>
        private static void ChooseFile(Form f, string sPath)
        {
            // The editable combo is the file name box; the one with DropDownList style is skipped.
            ComboBox cboFileName = f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList);
            Button btnConfirm = f.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save");
            // The first confirm moves the dialog into the folder, the second picks the file there.
            cboFileName.Text = Path.GetDirectoryName(sPath);
            btnConfirm.PerformClick();
            cboFileName.Text = Path.GetFileName(sPath);
            btnConfirm.PerformClick();
        }

        [Fact]
        public void DesignBill_OpensEditsSavesSavesAsAndPreviewsATemplate()
        {
            string sBill = Path.Combine(m_clsFixture.Folder, "Bill-" + Guid.NewGuid().ToString("N") + ".grf");
            // For example, Bill-x.grf becomes Bill-x.copy.grf.
            string sCopy = Path.ChangeExtension(sBill, ".copy.grf");
            File.WriteAllText(sBill, "Title Receipt\r\nMemo txtUserName=\r\n");
            DesignBillCtr clsDesign = new DesignBillCtr();
            clsDesign.DesignBillForm.Show();
            // The template is edited as text in the single TextBox inside the viewer.
            TextBox txtTemplate = clsDesign.DesignBillForm.axgDesignBillViewer.Controls.OfType<TextBox>().Single();
            using (Dialogs d = new Dialogs())
            {
                d.OnForm = Once<Form>(f => ChooseFile(f, sBill));
                clsDesign.DesignBillForm.btnOpenBill.PerformClick();
                Assert.Contains("Memo txtUserName=", txtTemplate.Text);

                txtTemplate.Text += "Memo txtNote=Paid in cash\r\n";
                clsDesign.DesignBillForm.btnSaveBill.PerformClick();
                Assert.Contains("Memo txtNote=Paid in cash\r\n", File.ReadAllText(sBill));

                d.OnForm = Once<Form>(f => ChooseFile(f, sCopy));
                clsDesign.DesignBillForm.btnOtherSaveBill.PerformClick();
                Assert.Equal(File.ReadAllText(sBill), File.ReadAllText(sCopy));

                // The preview is printed here, before txtCopy is added, which is why the text
                // expected at the end lacks it.
                clsDesign.DesignBillForm.btnLookBill.PerformClick();
                Assert.Empty(d.Texts);
                // Save now writes the copy, and the opened template stays as it was
                txtTemplate.Text += "Memo txtCopy=Copy\r\n";
                clsDesign.DesignBillForm.btnSaveBill.PerformClick();
                Assert.Contains("Memo txtCopy=Copy\r\n", File.ReadAllText(sCopy));
                Assert.DoesNotContain("txtCopy", File.ReadAllText(sBill));
            }
            clsDesign.DesignBillForm.Close();
            // Only the preview printed anything in this test, so exactly one file is expected.
            string sPreview = File.ReadAllText(Directory.GetFiles(m_sPrinter).Single(), Encoding.UTF8);
            Assert.Equal("Receipt\r\ntxtUserName=\r\ntxtNote=Paid in cash\r\n", sPreview);
        }

        /// <summary>
        /// Acts once on the modal form of type T when it opens; the act runs after the helper's timer tick, so
        /// the message boxes it opens are closed too.
        /// </summary>
        private static Func<Form, bool> Once<T>(Action<T> act) where T : Form
        {
            // bDone belongs to this closure, so each Once acts on a single form only, whatever
            // else opens later.
            bool bDone = false;
            return f =>
            {
                T frmT = f as T;
                if (frmT == null || bDone) return false;
                bDone = true;
                frmT.BeginInvoke(new MethodInvoker(() => act(frmT)));
                return true;
            };
        }

        private static void SelectOperator(OperatorMgtCtr clsMgt, string sName)
        {
            // Single throws when the name is missing or listed twice.
            clsMgt.OperMgtForm.lstvOper.Items.Cast<ListViewItem>().Single(i => i.Text == sName).Selected = true;
        }

        [Fact]
        public void Operators_DefineAndModifyRightsAndAreaRestrictions()
        {
            DbOperate o = m_clsFixture.Operate;
            int iHidden = NewUserAccount("Hidden", 9)[0];
            // The created operator is expected to get the next O_Id.
            int iOperId = (int)o.GetMaxValue("Operator", "O_Id", 0) + 1;
            string sAreaRow = "AO_AreaId = " + iHidden + " and AO_OperatorId = " + iOperId;
            OperatorMgtCtr clsMgt = new OperatorMgtCtr();
            clsMgt.OperMgtForm.Show();
            using (Dialogs d = new Dialogs())
            {
                d.OnForm = Once<frmOperDef>(frmDef =>
                {
                    frmDef.txtName.Text = "Cashier";
                    frmDef.txtPassword.Text = "secret";
                    frmDef.chkAccount.Checked = true;
                    // Unchecking the area makes the save write an Area_Operator row, as asserted
                    // below, and hides the area from the operator.
                    frmDef.trevArea.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Area Hidden").Checked = false;
                    frmDef.btnOk.PerformClick();
                });
                clsMgt.OperMgtForm.btnCreate.PerformClick();
                Assert.Equal(Res("frmOperDef", "Message4"), d.Last);
                Assert.Equal("Cashier", o.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperId.ToString(), ""));
                // With only chkAccount checked, O_AccountRank is 1 and O_PriceRank stays 0.
                Assert.Equal("1", o.GetFieldValue("Operator", "O_AccountRank", "O_Id", "=", iOperId.ToString(), ""));
                Assert.Equal("0", o.GetFieldValue("Operator", "O_PriceRank", "O_Id", "=", iOperId.ToString(), ""));
                Assert.True(o.CheckRecord("Area_Operator", sAreaRow, "", ""));
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("Cashier", "secret"));
                QueryMgtCtr clsQuery = new QueryMgtCtr();
                clsQuery.QueryMgtForm.Show();
                bool bHiddenListed = clsQuery.QueryMgtForm.cboArea.Items.Contains("Area Hidden");
                clsQuery.QueryMgtForm.Close();
                // admin is logged back in before the assertion, so a failure cannot leave Cashier
                // logged in for later tests.
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
                Assert.False(bHiddenListed);

                string sShown = null;
                d.OnForm = Once<frmOperDef>(frmDef =>
                {
                    // Records what the form shows for the saved operator: the name, and the hidden
                    // area still unchecked.
                    sShown = frmDef.txtName.Text + "/" + frmDef.trevArea.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Area Hidden").Checked;
                    frmDef.txtName.Text = "Head Cashier";
                    frmDef.chkPrice.Checked = true;
                    frmDef.trevArea.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Area Hidden").Checked = true;
                    frmDef.btnOk.PerformClick();
                });
                SelectOperator(clsMgt, "Cashier");
                clsMgt.OperMgtForm.btnModify.PerformClick();
                Assert.Equal(Res("frmOperDef", "Message5"), d.Last);
                Assert.Equal("Cashier/False", sShown);
                Assert.Equal("Head Cashier", o.GetFieldValue("Operator", "O_Name", "O_Id", "=", iOperId.ToString(), ""));
                Assert.Equal("1", o.GetFieldValue("Operator", "O_PriceRank", "O_Id", "=", iOperId.ToString(), ""));
                // Checking the area again removes its Area_Operator row.
                Assert.False(o.CheckRecord("Area_Operator", sAreaRow, "", ""));
            }
            clsMgt.OperMgtForm.Close();
        }

        [Fact]
        public void Operators_AnEmptyNameOrPasswordOrATakenNameIsRefused()
        {
            DbOperate o = m_clsFixture.Operate;
            long iCount = o.GetMaxValue("Operator", "O_Id", 0);
            OperatorMgtCtr clsMgt = new OperatorMgtCtr();
            clsMgt.OperMgtForm.Show();
            using (Dialogs d = new Dialogs())
            {
                d.OnForm = Once<frmOperDef>(frmDef =>
                {
                    // Each click fills one more field, so Message1, Message2 and Message3 come in
                    // that order, and Cancel closes the form.
                    frmDef.btnOk.PerformClick();
                    frmDef.txtName.Text = "admin";
                    frmDef.btnOk.PerformClick();
                    frmDef.txtPassword.Text = "other";
                    frmDef.btnOk.PerformClick();
                    frmDef.btnCancel.PerformClick();
                });
                clsMgt.OperMgtForm.btnCreate.PerformClick();
                Assert.Equal(new[] { Res("frmOperDef", "Message1"), Res("frmOperDef", "Message2"), Res("frmOperDef", "Message3") }, d.Texts);
            }
            clsMgt.OperMgtForm.Close();
            // None of the refused entries may have added an operator.
            Assert.Equal(iCount, o.GetMaxValue("Operator", "O_Id", 0));
        }

        [Fact]
        public void OperatorLog_ListsTheLoggedActionsOfTheChosenOperator()
        {
            int iOperId = (int)m_clsFixture.Operate.GetMaxValue("Operator", "O_Id", 0) + 1;
            OperatorEntityCtr.Insert(new OperatorEntity { Id = iOperId, Name = "Logged " + iOperId, Password = "pw" });
            // Two logged actions for the new operator; they are expected back in the order
            // inserted.
            OperatorEntityCtr.Insert(iOperId, 41);
            OperatorEntityCtr.Insert(iOperId, 45);
            OperatorMgtCtr clsMgt = new OperatorMgtCtr();
            clsMgt.OperMgtForm.Show();
            string[] aRows = null;
            using (Dialogs d = new Dialogs())
            {
                d.OnForm = Once<frmOperLog>(frmLog =>
                {
                    frmLog.cboOperator.Text = "Logged " + iOperId;
                    frmLog.dtpBegin.Value = DateTime.Today.AddDays(-1);
                    frmLog.dtpEnd.Value = DateTime.Today.AddDays(2);
                    frmLog.btnQuery.PerformClick();
                    aRows = frmLog.lstvOperLog.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[2].Text).ToArray();
                    frmLog.btnReturn.PerformClick();
                });
                clsMgt.OperMgtForm.btnOperatorLog.PerformClick();
                Assert.Empty(d.Texts);
            }
            clsMgt.OperMgtForm.Close();
            Assert.Equal(new[] { "Add operator/Logged " + iOperId, "Modify operator/Logged " + iOperId }, aRows);
        }

        /// <summary>Runs body with a blank card on the reader of the given kind, then puts back the reader and the first operator.</summary>
        private void WithReader(string sReaderKind, Action<string> body)
        {
            string sCard = Path.Combine(m_clsFixture.Folder, "Card-" + Guid.NewGuid().ToString("N") + ".bin");
            // An empty file stands for a blank card on the reader.
            File.WriteAllBytes(sCard, new byte[0]);
            // The reader settings are saved first and restored in finally, since the reader kind
            // is written to the registry.
            object[] aReader = SaveReader();
            Environment.SetEnvironmentVariable("CCMS_CARD", sCard);
            RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", sReaderKind);
            try
            {
                body(sCard);
            }
            finally
            {
                RestoreReader(aReader);
                Environment.SetEnvironmentVariable("CCMS_CARD", null);
                // The body may leave the card holder logged in, so admin is logged back in.
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
            }
        }

        [Theory]
        [InlineData("3")]
        [InlineData("0")]
        public void OperatorCard_TheWrittenCardLogsTheOperatorInUntilCleared(string sReaderKind)
        {
            WithReader(sReaderKind, sCard =>
            {
                int iOperId = (int)m_clsFixture.Operate.GetMaxValue("Operator", "O_Id", 0) + 1;
                string sName = "Card holder " + iOperId;
                OperatorEntityCtr.Insert(new OperatorEntity { Id = iOperId, Name = sName, Password = "pw", LoginKind = 1, Random = 123456789 });
                OperatorMgtCtr clsMgt = new OperatorMgtCtr();
                clsMgt.OperMgtForm.Show();
                using (Dialogs d = new Dialogs())
                {
                    SelectOperator(clsMgt, sName);
                    clsMgt.OperMgtForm.btnWriteCard.PerformClick();
                    Assert.Equal(Res("frmOperMgt", "Message4"), d.Last);
                    // With the written card, an empty password is enough to log the operator in.
                    Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn(sName, ""));
                    Assert.Equal(iOperId, OperatorEntityCtr.CurOperator.Id);

                    clsMgt.OperMgtForm.btnClearCard.PerformClick();
                    Assert.Equal(Res("frmOperMgt", "Message2"), d.Last);
                    // Once the card is cleared, the same login fails with the login form's
                    // Message5.
                    Assert.NotEqual(DialogResult.OK, DatabaseFixture.LogIn(sName, ""));
                    Assert.Equal(Res("frmLogin", "Message5"), d.Last);
                }
                clsMgt.OperMgtForm.Close();
            });
        }

        [Fact]
        public void OperatorCard_NeedsAnOperatorAndACard()
        {
            WithReader("3", sCard =>
            {
                OperatorMgtCtr clsMgt = new OperatorMgtCtr();
                clsMgt.OperMgtForm.Show();
                using (Dialogs d = new Dialogs())
                {
                    // With no operator selected, Message1 is shown.
                    clsMgt.OperMgtForm.btnWriteCard.PerformClick();
                    Assert.Equal(Res("frmOperMgt", "Message1"), d.Last);
                    // Deleting the file takes the card away, so writing must fail with Message5.
                    File.Delete(sCard);
                    SelectOperator(clsMgt, "admin");
                    clsMgt.OperMgtForm.btnWriteCard.PerformClick();
                    Assert.Equal(Res("frmOperMgt", "Message5"), d.Last);
                }
                clsMgt.OperMgtForm.Close();
            });
        }
    }
}
