using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
    /// Areas and users on the User management screen, opened as the home page opens it: MainCtr with
    /// m_Typee 1 docks UserMgtCtr's form; the menu items are clicked and their dialogs driven.
    /// </summary>
    [Collection("Database")]
    public sealed class UserTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly string m_sCard;
        /// <summary>
        /// The reader settings are captured before any test body runs, so Dispose can put back the
        /// ReaderKind value that OpenedUser writes.
        /// </summary>
        private readonly object[] m_aReader = SaveReader();
        private MainCtr m_clsMain;
        /// <summary>
        /// Static because xUnit makes a new instance for each test. The account kind and its first
        /// price are created once per run, and every later OpenedUser reuses them.
        /// </summary>
        private static string[] s_aKind;

        public UserTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
            // Each test gets its own card file, named in CCMS_CARD before any form is built.
            // Dispose clears the variable again.
            m_sCard = Path.Combine(clsFixture.Folder, Unique("card-"));
            Environment.SetEnvironmentVariable("CCMS_CARD", m_sCard);
        }

        public void Dispose()
        {
            // MainCtr exists only when the test called OpenUserMgt.
            if (m_clsMain != null) m_clsMain.MainForm.Dispose();
            Environment.SetEnvironmentVariable("CCMS_CARD", null);
            RestoreReader(m_aReader);
        }

        private frmUserMgt OpenUserMgt()
        {
            // m_Typee is set before Show, and Show is what docks the user management form into
            // pMain.
            m_clsMain = new MainCtr();
            m_clsMain.m_Typee = 1;
            m_clsMain.MainForm.Show();
            // Pending messages are pumped so the docked form is already in pMain.Controls when it
            // is searched.
            Application.DoEvents();
            foreach (Control clsControl in m_clsMain.MainForm.pMain.Controls)
                if (clsControl is frmUserMgt) return (frmUserMgt)clsControl;
            throw new InvalidOperationException("User management is not open");
        }

        private int NewArea(string sName, int iParent)
        {
            // The next id is the current maximum plus one; an empty table gives 0 + 1 = 1. The
            // Database collection keeps these tests from running in parallel, so two tests never
            // take the same id.
            int iId = (int)m_clsFixture.Operate.GetMaxValue("Area", "A_Id", 0) + 1;
            AreaEntityCtr.Insert(new AreaEntity { Id = iId, Name = sName, Parent = iParent });
            return iId;
        }

        private string Field(string sTable, string sField, string sKey, int iId)
        {
            // A missing row gives the default "", and the tests read "" as "no such row". Trim
            // strips padding so values compare as plain text.
            return m_clsFixture.Operate.GetFieldValue(sTable, sField, sKey, "=", iId.ToString(), "").Trim();
        }

        private static TreeNode FindNode(TreeNodeCollection clsNodes, int iAreaId)
        {
            foreach (TreeNode clsNode in clsNodes)
            {
                // Every node's Tag must be a boxed int area id, or the cast throws. The search is
                // depth first and returns the first match.
                if ((int)clsNode.Tag == iAreaId) return clsNode;
                TreeNode clsFound = FindNode(clsNode.Nodes, iAreaId);
                if (clsFound != null) return clsFound;
            }
            return null;
        }

        private static void SelectArea(frmUserMgt frmMgt, int iAreaId)
        {
            // An id that is not in the tree gives null, which leaves no area selected.
            frmMgt.trevArea.SelectedNode = FindNode(frmMgt.trevArea.Nodes, iAreaId);
        }

        private static void SelectUser(frmUserMgt frmMgt, int iUserId)
        {
            foreach (ListViewItem clsItem in frmMgt.lstvUser.Items)
                clsItem.Selected = int.Parse(clsItem.Tag.ToString().Trim()) == iUserId;
        }

        /// <summary>
        /// Acts once on each modal dialog the code opens, from the dialog's own message loop (a click
        /// made inside the Dialogs timer's tick would hold back the message boxes it shows).
        /// </summary>
        private static Func<Form, bool> Act<T>(Action<T> actOnForm) where T : Form
        {
            // OnForm is offered the same open dialog again on later ticks. The list keeps the
            // action to one run per dialog instance.
            List<Form> lstDone = new List<Form>();
            return f =>
            {
                if (!(f is T) || lstDone.Contains(f)) return false;
                lstDone.Add(f);
                f.BeginInvoke((MethodInvoker)(() => actOnForm((T)f)));
                // true tells Dialogs the form was handled; a non-matching type returns false so a
                // combined handler can try the next one.
                return true;
            };
        }

        [Fact]
        public void Browse_AreaShowsItsUsers_SearchNarrows()
        {
            string sName = Unique("Browse");
            int iArea = NewArea(sName, 1);
            int iUser1 = NewUser(sName + " One", iArea);
            NewUser(sName + " Two", iArea);
            frmUserMgt frmMgt = OpenUserMgt();

            SelectArea(frmMgt, iArea);
            Assert.Equal(2, frmMgt.lstvUser.Items.Count);
            Assert.Equal(sName, frmMgt.tslAreaText.Text);
            // Both new users are counted here, and they are the only users of the fresh area.
            Assert.Equal("2", frmMgt.tslNoPublishText.Text);
            Assert.Equal(Res("frmUserMgt", "tslPublish"), frmMgt.tslPublish.Text);

            // The query keeps only the user named sName + " One". Item Text holds the user id.
            frmMgt.cboField.SelectedIndex = 1;
            frmMgt.txtValue.Text = sName + " One";
            frmMgt.btnQuery.PerformClick();
            Assert.Single(frmMgt.lstvUser.Items);
            Assert.Equal(iUser1.ToString(), frmMgt.lstvUser.Items[0].Text);
        }

        [Fact]
        public void CreateAndModifyArea_SavesTheArea()
        {
            string sName = Unique("Created"), sNewName = Unique("Modified");
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, 1);
            using (Dialogs clsDialogs = new Dialogs())
            {
                // Answers are used in the order the message boxes appear; only the first box's
                // text is checked.
                clsDialogs.Answers.Enqueue(DialogResult.OK);
                clsDialogs.Answers.Enqueue(DialogResult.No);
                clsDialogs.OnForm = Act<frmAreaDef>(f => { f.txtName.Text = sName; f.btnOk.PerformClick(); });
                frmMgt.btnCreateArea.PerformClick();
                Assert.Equal(Res("frmAreaDef", "Message2"), clsDialogs.Texts[0]);
            }
            int iArea = AreaEntityCtr.NameToId(sName);
            // The new area takes the area selected when the button was clicked as its parent.
            Assert.Equal("1", Field("Area", "A_Parent", "A_Id", iArea));
            Assert.NotNull(FindNode(frmMgt.trevArea.Nodes, iArea));

            SelectArea(frmMgt, iArea);
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Act<frmAreaDef>(f => { f.txtName.Text = sNewName; f.btnOk.PerformClick(); });
                frmMgt.btnModifyArea.PerformClick();
                Assert.Equal(Res("frmAreaDef", "Message3"), clsDialogs.Last);
            }
            Assert.Equal(sNewName, Field("Area", "A_Name", "A_Id", iArea));
        }

        [Fact]
        public void CreateAreaOrUser_EmptyName_Refused()
        {
            // Unchanged maximum ids after the clicks show that no area and no user row was
            // inserted.
            long iAreas = m_clsFixture.Operate.GetMaxValue("Area", "A_Id", 0), iUsers = m_clsFixture.Operate.GetMaxValue("UserInfo", "U_Id", 0);
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, 1);
            using (Dialogs clsDialogs = new Dialogs())
            {
                // A refused dialog stays open, so it is closed here; otherwise the modal click
                // below would never return.
                Func<Form, bool> fnArea = Act<frmAreaDef>(f => { f.txtName.Text = ""; f.btnOk.PerformClick(); f.Close(); });
                Func<Form, bool> fnUser = Act<frmUserDef>(f => { f.txtName.Text = ""; f.btnOk.PerformClick(); f.Close(); });
                // Each matcher returns false for the other dialog type, so || hands each form to
                // the matcher of its own type.
                clsDialogs.OnForm = f => fnArea(f) || fnUser(f);
                frmMgt.btnCreateArea.PerformClick();
                frmMgt.btnCreateUser.PerformClick();
                Assert.Equal(new[] { Res("frmAreaDef", "Message1"), Res("frmUserDef", "Message1") }, clsDialogs.Texts);
            }
            Assert.Equal(iAreas, m_clsFixture.Operate.GetMaxValue("Area", "A_Id", 0));
            Assert.Equal(iUsers, m_clsFixture.Operate.GetMaxValue("UserInfo", "U_Id", 0));
        }

        [Fact]
        public void DeleteArea_RefusedForRootParentOrUsers_ElseDeleted()
        {
            int iParent = NewArea(Unique("Parent"), 1);
            NewArea(Unique("Child"), iParent);
            int iPeopled = NewArea(Unique("Peopled"), 1);
            NewUser(Unique("Resident"), iPeopled);
            int iEmpty = NewArea(Unique("Empty"), 1);
            frmUserMgt frmMgt = OpenUserMgt();
            using (Dialogs clsDialogs = new Dialogs())
            {
                // The order fixes the expected texts: the root area, an area with a child, an area
                // with a user, then an empty area, which is the only one deleted.
                foreach (int iArea in new[] { 1, iParent, iPeopled, iEmpty })
                {
                    SelectArea(frmMgt, iArea);
                    frmMgt.btnDeleteArea.PerformClick();
                }
                Assert.Equal(new[] { Res("frmUserMgt", "Message7"), Res("frmUserMgt", "Message4"), Res("frmUserMgt", "Message5"),
                    Res("frmUserMgt", "Message6") }, clsDialogs.Texts);
            }
            Assert.Equal("", Field("Area", "A_Name", "A_Id", iEmpty));
            Assert.NotEqual("", Field("Area", "A_Name", "A_Id", iParent));
            Assert.NotEqual("", Field("Area", "A_Name", "A_Id", iPeopled));
            Assert.NotEqual("", Field("Area", "A_Name", "A_Id", 1));
        }

        [Fact]
        public void ChangeArea_MovesAllUsersOfTheArea()
        {
            int iFrom = NewArea(Unique("From"), 1);
            string sTo = Unique("To");
            int iTo = NewArea(sTo, 1);
            int iUser1 = NewUser(Unique("Mover"), iFrom), iUser2 = NewUser(Unique("Mover"), iFrom);
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iFrom);
            using (Dialogs clsDialogs = new Dialogs())
            {
                // The target area is chosen by name in cboWSysKind. Both users of the source area
                // must move.
                clsDialogs.OnForm = Act<frmAreaDef>(f => { f.cboWSysKind.Text = sTo; f.btnOk.PerformClick(); });
                frmMgt.btnChangeArea.PerformClick();
                Assert.Equal(new[] { Res("frmAreaDef", "Message7"), Res("frmAreaDef", "Message6") }, clsDialogs.Texts);
            }
            Assert.Equal(iTo.ToString(), Field("UserInfo", "U_AreaId", "U_Id", iUser1));
            Assert.Equal(iTo.ToString(), Field("UserInfo", "U_AreaId", "U_Id", iUser2));
        }

        [Fact]
        public void CreateUser_RegistersAndOpensTheAccountDialog()
        {
            int iArea = NewArea(Unique("Register"), 1);
            string sName = Unique("Newcomer");
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iArea);
            bool bAccountOpened = false;
            int iAreaItems = 0;
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.Answers.Enqueue(DialogResult.OK);
                // The Yes to the second box is what opens the account dialog recorded in
                // bAccountOpened.
                clsDialogs.Answers.Enqueue(DialogResult.Yes);
                Func<Form, bool> fnUserDef = Act<frmUserDef>(f => { f.txtName.Text = sName; f.chkIsPublish.Checked = true; f.btnOk.PerformClick();
                    // The area box is read after saving. For a new user it holds only the selected
                    // area, hence 1.
                    iAreaItems = f.cboArea.Items.Count; f.Close(); });
                Func<Form, bool> fnAccount = Act<frmSellDef>(f => { bAccountOpened = true; f.Close(); });
                clsDialogs.OnForm = f => fnUserDef(f) || fnAccount(f);
                frmMgt.btnCreateUser.PerformClick();
                Assert.Equal(new[] { Res("frmUserDef", "Message3"), Res("frmUserDef", "Message6") }, clsDialogs.Texts);
            }
            Assert.True(bAccountOpened);
            Assert.Equal(1, iAreaItems);
            // The name is quoted with ToDbString. If no row matches, the default "-1" parses to -1
            // and the checks below fail.
            int iUser = int.Parse(m_clsFixture.Operate.GetFieldValue("UserInfo", "U_Id", "U_Name", "=", m_clsFixture.Operate.ToDbString(sName), "-1"));
            Assert.Equal(iArea.ToString(), Field("UserInfo", "U_AreaId", "U_Id", iUser));
            Assert.Equal("1", Field("UserInfo", "U_Status", "U_Id", iUser));
            Assert.Equal(iUser.ToString(), frmMgt.lstvUser.Items[0].Text);
        }

        [Fact]
        public void ModifyUser_ChangesNameAndArea()
        {
            int iFrom = NewArea(Unique("Old"), 1);
            string sTo = Unique("New");
            int iTo = NewArea(sTo, 1);
            int iUser = NewUser(Unique("Changer"), iFrom);
            string sName = Unique("Renamed");
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iFrom);
            SelectUser(frmMgt, iUser);
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Act<frmUserDef>(f =>
                {
                    f.txtName.Text = sName;
                    // IndexOf gives -1 for a name that is not listed, and that clears the
                    // selection.
                    f.cboArea.SelectedIndex = f.cboArea.Items.IndexOf(sTo);
                    f.btnOk.PerformClick();
                });
                frmMgt.btnModifyUser.PerformClick();
                Assert.Equal(new[] { Res("frmUserDef", "Message4") }, clsDialogs.Texts);
            }
            Assert.Equal(sName, Field("UserInfo", "U_Name", "U_Id", iUser));
            Assert.Equal(iTo.ToString(), Field("UserInfo", "U_AreaId", "U_Id", iUser));
            // The user has left the area still selected, so its list is empty.
            Assert.Empty(frmMgt.lstvUser.Items);
        }

        [Fact]
        public void StopAndBeginUser_BlacklistsAndRestores()
        {
            int iArea = NewArea(Unique("Black"), 1);
            int iUser = NewUser(Unique("Listed"), iArea);
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iArea);
            using (Dialogs clsDialogs = new Dialogs())
            {
                // The user is selected again before each click, so the second click does not
                // depend on the selection surviving the first.
                SelectUser(frmMgt, iUser);
                frmMgt.btnStopUser.PerformClick();
                Assert.Equal("5", Field("UserInfo", "U_Status", "U_Id", iUser));
                SelectUser(frmMgt, iUser);
                frmMgt.btnBeginUser.PerformClick();
                Assert.Equal(new[] { Res("frmUserMgt", "Message11"), Res("frmUserMgt", "Message12"), Res("frmUserMgt", "Message16"),
                    Res("frmUserMgt", "Message13") }, clsDialogs.Texts);
            }
            Assert.Equal("1", Field("UserInfo", "U_Status", "U_Id", iUser));
        }

        /// <summary>A price of the account kind, defined through PriceDefCreateCtr as the price screen opens it.</summary>
        private static void DefinePrice(string sKind, string sPrice)
        {
            // AccKindId is set before the form is used, so the price is defined for that account
            // kind.
            PriceDefCtr clsPrice = new PriceDefCreateCtr();
            clsPrice.AccKindId = AccountKindEntityCtr.NameToId(sKind);
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Act<frmPriceDef>(f => { f.txtName.Text = sPrice; f.txtBase1.Text = "2.5"; f.txtPrice1.Text = "2.5"; f.btnOk.PerformClick(); });
                clsPrice.PriceDefForm.ShowDialog();
            }
        }

        /// <summary>
        /// A user whose account is opened as the program opens it: an account kind (meter kind 1, card block 4) with
        /// its first price through AccountDefCreateCtr, then AccountCtr writing a blank card on the T5557
        /// reader. Returns the user's id; the kind's and price's names come back in aNames.
        /// </summary>
        private int OpenedUser(int iArea, out string[] aNames)
        {
            // Only the first call creates the kind; later calls return the cached names.
            if (s_aKind == null)
            {
                AccountDefCreateCtr clsKind = new AccountDefCreateCtr();
                clsKind.AccountKindDef.Show();
                clsKind.AccountKindDef.cboMeterKind.SelectedItem = MeterKindEntityCtr.IdToName(1);
                // Index 3 is the fourth entry, which is card block 4.
                clsKind.AccountKindDef.cboBlock.SelectedIndex = 3;
                string sKind = Unique("Kind");
                clsKind.AccountKindDef.txtName.Text = sKind;
                clsKind.AccountKindDef.txtLimitAmount.Text = "900";
                using (Dialogs clsDialogs = new Dialogs())
                {
                    clsDialogs.OnForm = Act<frmPriceDef>(f => { f.txtName.Text = sKind + " price"; f.txtBase1.Text = "2.5"; f.txtPrice1.Text = "2.5"; f.btnOk.PerformClick(); });
                    // Saving a new kind opens frmPriceDef for its first price, and the handler
                    // fills that dialog in.
                    clsKind.AccountKindDef.btnOk.PerformClick();
                }
                s_aKind = new[] { sKind, sKind + " price" };
            }
            aNames = s_aKind;
            int iUser = NewUser(Unique("Holder"), iArea);
            // The card is reset to an empty file before every account is opened.
            File.WriteAllBytes(m_sCard, new byte[0]);
            // ReaderKind is written to the registry; Dispose restores the saved reader settings
            // afterwards.
            RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "0");
            AccountCtr clsAccount = new AccountCtr();
            clsAccount.UserId = iUser;
            clsAccount.SellDefForm.Show();
            clsAccount.SellDefForm.cboAccountKind.SelectedItem = s_aKind[0];
            clsAccount.SellDefForm.txtOldCode.Text = "0";
            clsAccount.SellDefForm.txtAmount.Text = "10";
            // OnKeyUp is protected, so it is raised by reflection. The Enter release makes the
            // dialog compute from the amount just typed.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(clsAccount.SellDefForm.txtAmount, new object[] { new KeyEventArgs(Keys.Enter) });
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsAccount.SellDefForm.btnWrite.PerformClick();
                Assert.Equal(Res("frmSellDef", "Message14"), clsDialogs.Last);
            }
            clsAccount.SellDefForm.Close();
            return iUser;
        }

        [Fact]
        public void DeleteUser_RemovesTheUserWithAllHistory()
        {
            int iArea = NewArea(Unique("Delete"), 1);
            string[] aNames;
            int iUser = OpenedUser(iArea, out aNames);
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUser);
            // A detail row exists before the delete, so the empty lookups afterwards show that
            // history was removed.
            Assert.NotEqual("", Field("Detail", "D_Id", "D_AccountId", int.Parse(sAccount)));
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iArea);
            SelectUser(frmMgt, iUser);
            using (Dialogs clsDialogs = new Dialogs())
            {
                frmMgt.btnDeleteUser.PerformClick();
                Assert.Equal(Res("frmUserMgt", "Message10"), clsDialogs.Last);
            }
            Assert.Equal("", Field("UserInfo", "U_Name", "U_Id", iUser));
            Assert.Equal("", Field("Account", "AC_Id", "AC_UserId", iUser));
            Assert.Equal("", Field("Detail", "D_Id", "D_AccountId", int.Parse(sAccount)));
            Assert.Empty(frmMgt.lstvUser.Items);
        }

        [Fact]
        public void DeleteUser_OnlyForOperatorRankOne()
        {
            string sName = Unique("Clerk");
            int iId = (int)m_clsFixture.Operate.GetMaxValue("Operator", "O_Id", 0) + 1;
            // The operator has O_UserRank 1 and O_OperatorRank 0. The delete button is expected to
            // be hidden for it while create stays available.
            m_clsFixture.Operate.InsertRecord("Operator", new[] { "O_Id", "O_Name", "O_Password", "O_UserRank", "O_OperatorRank" },
                new[] { iId.ToString(), m_clsFixture.Operate.ToDbString(sName), m_clsFixture.Operate.ToDbString("pw"), "1", "0" });
            try
            {
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn(sName, "pw"));
                frmUserMgt frmMgt = OpenUserMgt();
                Assert.True(frmMgt.btnCreateUser.Available);
                Assert.False(frmMgt.btnDeleteUser.Available);
            }
            finally
            {
                // The administrator is logged back in even when an assertion fails, so later tests
                // keep full rights.
                DatabaseFixture.LogIn("admin", "admin");
            }
        }

        [Fact]
        public void ModifyPrice_MovesTheAccountToTheNewTariff()
        {
            int iArea = NewArea(Unique("Tariff"), 1);
            string[] aNames;
            int iUser = OpenedUser(iArea, out aNames);
            string sOldAccount = Field("Account", "AC_Id", "AC_UserId", iUser);
            string sPrice = Unique("Night");
            DefinePrice(aNames[0], sPrice);
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iArea);
            SelectUser(frmMgt, iUser);
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Act<frmSellDef>(f => { f.cboNewPriceKind.SelectedItem = sPrice; f.btnWrite.PerformClick(); f.Close(); });
                frmMgt.btnModifyPrice.PerformClick();
                Assert.Equal(Res("frmSellDef", "Message40"), clsDialogs.Last);
            }
            Assert.Equal("0", Field("Account", "AC_Enabled", "AC_Id", int.Parse(sOldAccount)));
            // The value carries an extra condition, so only the enabled account of the user
            // matches; none gives -1.
            int iNewAccount = int.Parse(m_clsFixture.Operate.GetFieldValue("Account", "AC_Id", "AC_UserId", "=", iUser + " and AC_Enabled = 1", "-1"));
            Assert.Equal(PriceEntityCtr.NameToId(sPrice).ToString(), Field("Account", "AC_PriceId", "AC_Id", iNewAccount));
            Assert.Equal("22", Field("Detail", "D_KindId", "D_AccountId", iNewAccount));
        }

        [Fact]
        public void ChangeUser_TransfersTheMeterAccountsToAnotherUser()
        {
            int iArea = NewArea(Unique("Transfer"), 1);
            string[] aNames;
            int iUser = OpenedUser(iArea, out aNames);
            int iNewUser = NewUser(Unique("Buyer"), iArea);
            string sOldAccount = Field("Account", "AC_Id", "AC_UserId", iUser);
            frmUserMgt frmMgt = OpenUserMgt();
            SelectArea(frmMgt, iArea);
            SelectUser(frmMgt, iUser);
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = Act<frmSellDef>(f =>
                {
                    f.txtNewUserId.Text = iNewUser.ToString();
                    f.btnQuery.PerformClick();
                    f.btnWrite.PerformClick();
                    f.Close();
                });
                frmMgt.btnChangeUser.PerformClick();
                Assert.Equal(Res("frmSellDef", "Message62"), clsDialogs.Last);
            }
            // The old account is disabled rather than deleted. The buyer's new account keeps the
            // seller's price.
            Assert.Equal("0", Field("Account", "AC_Enabled", "AC_Id", int.Parse(sOldAccount)));
            string sNewAccount = Field("Account", "AC_Id", "AC_UserId", iNewUser);
            Assert.Equal(PriceEntityCtr.NameToId(aNames[1]).ToString(), Field("Account", "AC_PriceId", "AC_Id", int.Parse(sNewAccount)));
            Assert.Equal("47", Field("Detail", "D_KindId", "D_AccountId", int.Parse(sNewAccount)));
            Assert.Equal("2", Field("UserInfo", "U_Status", "U_Id", iNewUser));
            Assert.Equal("1", Field("UserInfo", "U_Status", "U_Id", iUser));
        }
    }
}
