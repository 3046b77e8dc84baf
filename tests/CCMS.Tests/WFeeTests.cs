using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using App.Controller;
using App.View;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// The property-fee jobs as the home page's property-fee button reaches them: WSellMgtCtr's form,
    /// a user picked in its list, a toolbar button clicked and its W dialog driven.
    /// </summary>
    [Collection("Database")]
    public sealed class WFeeTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly string m_sPrinter;

        public WFeeTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
            // Each test prints into its own folder, named in CCMS_PRINTER; Dispose clears the
            // variable.
            m_sPrinter = Path.Combine(clsFixture.Folder, "Printed-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CCMS_PRINTER", m_sPrinter);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CCMS_PRINTER", null);
        }

        private string Field(string sTable, string sField, string sKey, object oId)
        {
            // Unlike the user tests, nothing is trimmed here. oId takes either an int or an id
            // string read back from an earlier lookup.
            return m_clsFixture.Operate.GetFieldValue(sTable, sField, sKey, "=", oId.ToString(), "");
        }

        /// <summary>A property-fee account as WAccountCtr saves one: paid up to its begin date.</summary>
        private int NewWAccount(int iUserId, DateTime dtBegin)
        {
            // The next id is the maximum plus one, and 1 on an empty table.
            int iId = (int)m_clsFixture.Operate.GetMaxValue("WAccount", "WA_Id", 0) + 1;
            // BeginDate equals EndDate, so no month is paid yet; 80 × 1.5 gives 120 per month.
            WAccountEntityCtr.Insert(new WAccountEntity { Id = iId, UserId = iUserId, Square = 80, Price = 1.5,
                BeginDate = dtBegin, EndDate = dtBegin, Balance = 0, Enabled = 1 });
            // U_WStatus 1 is the user state that the Account test also reads back after saving
            // through the dialog.
            m_clsFixture.Operate.UpdateRecord("UserInfo", "U_WStatus", "1", "U_Id", "=", iUserId.ToString());
            return iId;
        }

        /// <summary>The property-fee screen shown, with the user picked in its list.</summary>
        private static frmWSellMgt Open(int iUserId)
        {
            frmWSellMgt frmForm = new WSellMgtCtr().WSellMgtForm;
            frmForm.Show();
            // 0 opens with nothing selected. A user missing from the list makes FindItem return
            // null, and this line then throws.
            if (iUserId > 0) FindItem(frmForm, iUserId).Selected = true;
            return frmForm;
        }

        private static ListViewItem FindItem(frmWSellMgt frmForm, int iUserId)
        {
            foreach (ListViewItem clsItem in frmForm.lstvUser.Items)
                if (clsItem.Tag.ToString() == iUserId.ToString()) return clsItem;
            return null;
        }

        /// <summary>Acts once on the modal dialog of type T when it is the last form open (no message box over it), then closes it.</summary>
        private static Func<Form, bool> Drive<T>(Action<T> actDo) where T : Form
        {
            // The flag is one-shot for the whole Drive, so each click that opens a dialog needs a
            // new Drive.
            bool bDone = false;
            return clsForm =>
            {
                // The action waits until the dialog is the last open form, so it never runs under
                // another form.
                if (bDone || !(clsForm is T) || Application.OpenForms[Application.OpenForms.Count - 1] != clsForm) return false;
                bDone = true;
                // The dialog is closed after the action, so the modal click that opened it can
                // return.
                clsForm.BeginInvoke((MethodInvoker)(() => { actDo((T)clsForm); clsForm.Close(); }));
                return true;
            };
        }

        /// <summary>Types a number into a box: the text, then the key release the dialogs compute on.</summary>
        private static void Type(TextBox txtBox, string sText)
        {
            txtBox.Text = sText;
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(txtBox, new object[] { new KeyEventArgs(Keys.D0) });
        }

        private string[] Printed()
        {
            // A missing folder means nothing was printed, and gives an empty list.
            return Directory.Exists(m_sPrinter) ? Directory.GetFiles(m_sPrinter) : new string[0];
        }

        [Fact]
        public void Account_OpensThenChangesTheFeeAccount()
        {
            int iUserId = NewUser("Zhao Yi");
            frmWSellMgt frmForm = Open(iUserId);
            using (var clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Drive<frmWAccount>(f => { f.txtSquare.Text = "80"; f.txtPrice.Text = "1.5"; f.btnOk.PerformClick(); });
                frmForm.btnAccount.PerformClick();
                Assert.Equal(Res("frmWAccount", "Message8"), clsDialogs.Last);
                string sWAccountId = Field("WAccount", "WA_Id", "WA_UserId", iUserId);
                Assert.Equal("80", Field("WAccount", "WA_Square", "WA_Id", sWAccountId));
                Assert.Equal("1", Field("UserInfo", "U_WStatus", "U_Id", iUserId));
                ListViewItem clsItem = FindItem(frmForm, iUserId);
                Assert.Equal(Res("frmWSellMgt", "WSell_YES"), clsItem.SubItems[3].Text);

                frmUserMgt frmUsers = new UserMgtCtr().UserMgtForm;
                frmUsers.Show();
                foreach (ListViewItem clsUser in frmUsers.lstvUser.Items) clsUser.Selected = clsUser.Tag.ToString().Trim() == iUserId.ToString();
                clsDialogs.OnForm = Drive<frmUserDef>(f => f.btnOk.PerformClick());
                frmUsers.btnModifyUser.PerformClick();
                frmUsers.Close();
                Assert.Equal(Res("frmUserDef", "Message4"), clsDialogs.Last);
                Assert.Equal("1", Field("UserInfo", "U_WStatus", "U_Id", iUserId));

                // The user is picked again in the fee list after the user screen was used.
                clsItem.Selected = true;

                string sShown = null;
                clsDialogs.OnForm = Drive<frmWAccount>(f => { sShown = f.txtSquare.Text; f.txtSquare.Text = "95"; f.btnOk.PerformClick(); });
                frmForm.btnAccount.PerformClick();
                Assert.Equal(new[] { Res("frmWAccount", "Message9"), Res("frmWAccount", "Message8") },
                    clsDialogs.Texts.GetRange(clsDialogs.Texts.Count - 2, 2));
                Assert.Equal("80", sShown);
                // The same id shows that a change updates the existing account instead of adding
                // one.
                Assert.Equal(sWAccountId, Field("WAccount", "WA_Id", "WA_UserId", iUserId));
                Assert.Equal("95", Field("WAccount", "WA_Square", "WA_Id", sWAccountId));

                // A comma as decimal separator, which the key filter lets through
                FindItem(frmForm, iUserId).Selected = true;
                clsDialogs.OnForm = Drive<frmWAccount>(f => { f.txtPrice.Text = "1,8"; f.btnOk.PerformClick(); });
                frmForm.btnAccount.PerformClick();
                // The comma is stored as a decimal point.
                Assert.Equal("1.8", Field("WAccount", "WA_Price", "WA_Id", sWAccountId));
            }
            frmForm.Close();
        }

        [Fact]
        public void Account_EmptyAreaOrPrice_IsRefused()
        {
            int iUserId = NewUser("Qian Er");
            frmWSellMgt frmForm = Open(iUserId);
            using (var clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Drive<frmWAccount>(f =>
                {
                    f.txtPrice.Text = "1.5";
                    f.btnOk.PerformClick();
                    f.txtSquare.Text = "80";
                    f.txtPrice.Text = "";
                    f.btnOk.PerformClick();
                });
                frmForm.btnAccount.PerformClick();
                Assert.Equal(new[] { Res("frmWAccount", "Message1"), Res("frmWAccount", "Message3") }, clsDialogs.Texts);
            }
            Assert.False(m_clsFixture.Operate.CheckRecord("WAccount", "WA_UserId", "=", iUserId.ToString()));
            frmForm.Close();
        }

        [Fact]
        public void Charge_PaysMonthsAndPrintsAndReprintsTheReceipt()
        {
            int iUserId = NewUser("Sun San");
            // The account is paid up to 2030-01-15. Three months at 80 × 1.5 = 120 each cost 360
            // and move the end date to 2030-04-15.
            int iWAccountId = NewWAccount(iUserId, new DateTime(2030, 1, 15));
            frmWSellMgt frmForm = Open(iUserId);
            string sMoney = null;
            using (var clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Drive<frmWCharge>(f =>
                {
                    Type(f.txtAmount, "3");
                    sMoney = f.txtMoney.Text;
                    f.btnOk.PerformClick();
                    f.btnPrint.PerformClick();
                    f.lstvAccount.Items[0].Selected = true;
                    f.btnPrint1.PerformClick();
                });
                frmForm.btnCharge.PerformClick();
                Assert.Equal(new[] { Res("frmWCharge", "Message4"), Res("frmWCharge", "Message5"), Res("frmWCharge", "Message6"),
                    Res("frmWCharge", "Message6") }, clsDialogs.Texts);
            }
            // 3 months × 120 = 360.
            Assert.Equal("360", sMoney);
            string sDetailId = Field("WDetail", "WD_Id", "WD_WAccountId", iWAccountId);
            Assert.Equal("360", Field("WDetail", "WD_Money", "WD_Id", sDetailId));
            Assert.Equal("0", Field("WDetail", "WD_Kind", "WD_Id", sDetailId));
            Assert.Equal(new DateTime(2030, 4, 15), DateTime.Parse(Field("WAccount", "WA_EndDate", "WA_Id", iWAccountId)));
            string[] aFiles = Printed();
            // One receipt is printed after paying and one is reprinted from the selected list row.
            Assert.Equal(2, aFiles.Length);
            foreach (string sFile in aFiles)
            {
                string sReceipt = File.ReadAllText(sFile, Encoding.UTF8);
                Assert.Contains("txtUserName=Sun San\r\n", sReceipt);
                Assert.Contains("txtChargeAmount=2030-01-15到2030-04-15\r\n", sReceipt);
                Assert.Contains("txtChargeMoney=360.00\r\n", sReceipt);
                Assert.Contains("txtBigMoney=叁佰陆拾元整\r\n", sReceipt);
                Assert.Contains("txtDetailKind=" + Res("frmWRequest", "WCharge") + "\r\n", sReceipt);
                Assert.Contains("txtSquare=80\r\n", sReceipt);
                Assert.Contains("txtPrice=1.5\r\n", sReceipt);
            }
            frmForm.Close();
        }

        [Fact]
        public void Charge_NoFeeAccountOrNoMonths_IsRefused()
        {
            int iUserId = NewUser("Li Si");
            frmWSellMgt frmForm = Open(iUserId);
            using (var clsDialogs = new Dialogs())
            {
                bool bOkEnabled = true;
                // Without a fee account the OK button is disabled, and Message1 is shown.
                clsDialogs.OnForm = Drive<frmWCharge>(f => bOkEnabled = f.btnOk.Enabled);
                frmForm.btnCharge.PerformClick();
                Assert.False(bOkEnabled);
                Assert.Equal(Res("frmWCharge", "Message1"), clsDialogs.Last);

                // The account is paid up to today, and OK with no months entered is refused with
                // Message2.
                NewWAccount(iUserId, DateTime.Today);
                clsDialogs.OnForm = Drive<frmWCharge>(f => f.btnOk.PerformClick());
                frmForm.btnCharge.PerformClick();
                Assert.Equal(Res("frmWCharge", "Message2"), clsDialogs.Last);
            }
            // Neither refusal may leave a detail row.
            Assert.False(m_clsFixture.Operate.CheckRecord("WDetail", "WD_WAccountId", "=", Field("WAccount", "WA_Id", "WA_UserId", iUserId)));
            frmForm.Close();
        }

        [Fact]
        public void Request_RefundsPrepaidMonths_NotBeforeToday()
        {
            int iUserId = NewUser("Zhou Wu");
            // The account is paid three months ahead. Refunding 4 months would reach back before
            // today and is refused; 2 months are refunded.
            DateTime dtPaidUp = DateTime.Today.AddMonths(3);
            int iWAccountId = NewWAccount(iUserId, dtPaidUp);
            frmWSellMgt frmForm = Open(iUserId);
            using (var clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Drive<frmWRequest>(f =>
                {
                    Type(f.txtAmount, "4");
                    f.btnOk.PerformClick();
                    Type(f.txtAmount, "2");
                    f.btnOk.PerformClick();
                });
                frmForm.btnRequest.PerformClick();
                Assert.Equal(new[] { Res("frmWRequest", "Message6"), Res("frmWRequest", "Message4"), Res("frmWRequest", "Message5") },
                    clsDialogs.Texts);
            }
            string sDetailId = Field("WDetail", "WD_Id", "WD_WAccountId", iWAccountId);
            Assert.Equal("-2", Field("WDetail", "WD_Amount", "WD_Id", sDetailId));
            // 2 months × 120 = 240, stored as negative amount and money.
            Assert.Equal("-240", Field("WDetail", "WD_Money", "WD_Id", sDetailId));
            Assert.Equal("1", Field("WDetail", "WD_Kind", "WD_Id", sDetailId));
            // The paid-up date moves back by the refunded months.
            Assert.Equal(dtPaidUp.AddMonths(-2), DateTime.Parse(Field("WAccount", "WA_EndDate", "WA_Id", iWAccountId)));
            frmForm.Close();
        }

        [Fact]
        public void Other_ChargesAFeeItem_AndRefusesAnEmptyItemOrMoney()
        {
            int iUserId = NewUser("Wu Liu");
            int iWAccountId = NewWAccount(iUserId, DateTime.Today);
            frmWSellMgt frmForm = Open(iUserId);
            string sListed = null;
            using (var clsDialogs = new Dialogs())
            {
                // Money without an item is refused first, then an item without money; the third
                // click saves.
                clsDialogs.OnForm = Drive<frmWOther>(f =>
                {
                    f.txtMoney.Text = "25";
                    f.btnOk.PerformClick();
                    f.txtAmount.Text = "Parking";
                    f.txtMoney.Text = "";
                    f.btnOk.PerformClick();
                    f.txtMoney.Text = "25";
                    f.btnOk.PerformClick();
                    sListed = f.lstvAccount.Items[0].Text;
                });
                frmForm.btnOther.PerformClick();
                Assert.Equal(new[] { Res("frmWOther", "Message2"), Res("frmWOther", "Message4"), Res("frmWOther", "Message5"),
                    Res("frmWOther", "Message6") }, clsDialogs.Texts);
            }
            Assert.Equal("Parking", sListed);
            string sDetailId = Field("WDetail", "WD_Id", "WD_WAccountId", iWAccountId);
            Assert.Equal("Parking", Field("WDetail", "WD_Name", "WD_Id", sDetailId));
            Assert.Equal("25", Field("WDetail", "WD_Money", "WD_Id", sDetailId));
            Assert.Equal("1", Field("WDetail", "WD_Other", "WD_Id", sDetailId));

            // A comma as decimal separator, which the key filter lets through
            using (var clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Drive<frmWOther>(f => { f.txtAmount.Text = "Water"; f.txtMoney.Text = "12,5"; f.btnOk.PerformClick(); });
                frmForm.btnOther.PerformClick();
            }
            // The newest detail row is the one saved just above.
            Assert.Equal("12.5", Field("WDetail", "WD_Money", "WD_Id", m_clsFixture.Operate.GetMaxValue("WDetail", "WD_Id", 0)));
            frmForm.Close();
        }

        [Fact]
        public void Other1_RefundsAFee()
        {
            int iUserId = NewUser("Zheng Qi");
            int iWAccountId = NewWAccount(iUserId, DateTime.Today);
            frmWSellMgt frmForm = Open(iUserId);
            string sListed = null;
            using (var clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Drive<frmWOther1>(f =>
                {
                    f.txtAmount.Text = "Parking";
                    f.txtMoney.Text = "25";
                    f.btnOk.PerformClick();
                    // The row count and the money column are recorded together, so a single -25
                    // row gives "1:-25".
                    sListed = f.lstvAccount.Items.Count + ":" + (f.lstvAccount.Items.Count > 0 ? f.lstvAccount.Items[0].SubItems[1].Text : "");
                });
                frmForm.btnOther1.PerformClick();
                Assert.Equal(new[] { Res("frmWOther1", "Message5"), Res("frmWOther1", "Message6") }, clsDialogs.Texts);
            }
            Assert.Equal("1:-25", sListed);
            string sDetailId = Field("WDetail", "WD_Id", "WD_WAccountId", iWAccountId);
            Assert.Equal("-25", Field("WDetail", "WD_Money", "WD_Id", sDetailId));
            Assert.Equal("1", Field("WDetail", "WD_Kind", "WD_Id", sDetailId));
            frmForm.Close();
        }

        [Fact]
        public void Destroyed_CancelsTheFeeAccount_OfTheSelectedUserOnly()
        {
            int iUserId = NewUser("Wang Ba");
            int iWAccountId = NewWAccount(iUserId, DateTime.Today);
            // With no user picked, cancelling only shows Message1 and changes nothing.
            frmWSellMgt frmForm = Open(0);
            using (var clsDialogs = new Dialogs())
            {
                frmForm.btnDestroyed.PerformClick();
                Assert.Equal(Res("frmWSellMgt", "Message1"), clsDialogs.Last);
                frmForm.Close();

                frmForm = Open(iUserId);
                frmForm.btnDestroyed.PerformClick();
                Assert.Equal(new[] { Res("frmWSellMgt", "Message1"), Res("frmWSellMgt", "Message5"), Res("frmWSellMgt", "Message6") },
                    clsDialogs.Texts);
            }
            // Cancelling clears the user's fee state and disables the account, and the list row
            // shows WSell_NO.
            Assert.Equal("0", Field("UserInfo", "U_WStatus", "U_Id", iUserId));
            Assert.Equal("0", Field("WAccount", "WA_Enabled", "WA_Id", iWAccountId));
            Assert.Equal(Res("frmWSellMgt", "WSell_NO"), FindItem(frmForm, iUserId).SubItems[3].Text);
            frmForm.Close();
        }
    }
}
