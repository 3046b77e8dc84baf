using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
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
    /// Account kinds and prices as an operator defines them: the home page opens MainCtr on Account
    /// management (m_Typee 4) or Price management (m_Typee 3); the toolbar buttons open the dialogs.
    /// Kinds made as set-up use meter YA6200 (45), whose price has two tiers.
    /// </summary>
    [Collection("Database")]
    public sealed class PriceTests
    {
        private readonly DatabaseFixture m_clsFixture;

        public PriceTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
        }

        private string Field(string sTable, string sField, string sKey, object oValue)
        {
            // The value is trimmed, so padded column values compare equal to plain strings.
            return m_clsFixture.Operate.GetFieldValue(sTable, sField, sKey, "=", m_clsFixture.Operate.ToDbString(oValue), "").Trim();
        }

        /// <summary>The module screen MainCtr docks into its panel when the home page opens it</summary>
        private static T OpenScreen<T>(int iType) where T : Form
        {
            MainCtr clsMain = new MainCtr();
            clsMain.m_Typee = iType;
            // DoEvents runs the queued messages so the screen is docked in pMain before the search
            // below.
            clsMain.MainForm.Show();
            Application.DoEvents();
            foreach (Control clsControl in clsMain.MainForm.pMain.Controls)
                if (clsControl is T) return (T)clsControl;
            // Reaching this line means no control of type T was docked, so the test fails here.
            throw new InvalidOperationException(typeof(T).Name + " is not shown");
        }

        /// <summary>Acts once on each modal dialog, outside the timer tick so its message boxes are answered</summary>
        private static void Drive(Dialogs d, Action<Form> actOn)
        {
            HashSet<Form> done = new HashSet<Form>();
            d.OnForm = f =>
            {
                // OnForm may be called again for a form already handled. The set makes the action
                // run only once per form.
                if (!done.Add(f)) return false;
                // BeginInvoke posts the action to the form's message loop, so the buttons it
                // clicks can raise modal boxes.
                f.BeginInvoke((MethodInvoker)delegate { actOn(f); });
                return true;
            };
        }

        private static void Select(ListView lstv, int iId)
        {
            foreach (ListViewItem clsItem in lstv.Items)
                clsItem.Selected = clsItem.Tag.ToString() == iId.ToString();
        }

        /// <summary>Price management with the tree on the given account kind</summary>
        private static frmPriceMgt PriceMgt(int iKindId)
        {
            frmPriceMgt frm = OpenScreen<frmPriceMgt>(3);
            foreach (TreeNode clsNode in frm.trevAccountKind.Nodes)
                if (clsNode.Tag.ToString() == iKindId.ToString()) frm.trevAccountKind.SelectedNode = clsNode;
            return frm;
        }

        private int NewKind()
        {
            AccountKindEntity clsKind = new AccountKindEntity();
            clsKind.Id = (int)m_clsFixture.Operate.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
            // 45 is YA6200, whose price has two tiers, hence Base2 and Price2 in NewPrice.
            clsKind.MeterId = 45;
            clsKind.Name = "Kind " + clsKind.Id;
            clsKind.Block = 1;
            clsKind.SysCode = 7781;
            clsKind.SysPsw = 87654321;
            AccountKindEntityCtr.Insert(clsKind);
            return clsKind.Id;
        }

        private int NewPrice(int iKindId)
        {
            PriceEntity clsPrice = new PriceEntity();
            clsPrice.Id = (int)m_clsFixture.Operate.GetMaxValue("Price", "P_Id", 0) + 1;
            clsPrice.Name = "Price " + clsPrice.Id;
            clsPrice.AccKindId = iKindId;
            // Tier 1 is 2 and tier 2 is 3.
            clsPrice.Base1 = clsPrice.Price1 = 2;
            clsPrice.Base2 = clsPrice.Price2 = 3;
            clsPrice.PriceLen = 2;
            clsPrice.PriceRate = 100;
            clsPrice.EleRate = 1;
            clsPrice.Enabled = 1;
            PriceEntityCtr.Insert(clsPrice);
            return clsPrice.Id;
        }

        /// <summary>A user with an open account on the price (and the Detail row of its opening)</summary>
        private int NewAccount(int iPriceId)
        {
            UserInfoEntity clsUser = new UserInfoEntity();
            clsUser.Id = (int)m_clsFixture.Operate.GetMaxValue("UserInfo", "U_Id", 0) + 1;
            clsUser.Name = "User " + clsUser.Id;
            clsUser.Status = 2;
            UserInfoEntityCtr.Insert(clsUser);
            AccountEntity clsAccount = new AccountEntity();
            clsAccount.Id = (int)m_clsFixture.Operate.GetMaxValue("Account", "AC_Id", 0) + 1;
            clsAccount.UserId = clsUser.Id;
            clsAccount.PriceId = iPriceId;
            // 5000 plus the account id gives each account its own meter number.
            clsAccount.MeterNo = 5000 + clsAccount.Id;
            // The total of 40 matches the opening Detail row. PriceMgt_ReplacesPrice expects both
            // values to carry over to the moved account.
            clsAccount.TotalAmount = 40;
            clsAccount.Enabled = 1;
            AccountEntityCtr.Insert(clsAccount);
            DetailEntity clsDetail = new DetailEntity();
            clsDetail.Id = m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0) + 1;
            clsDetail.AccountId = clsAccount.Id;
            clsDetail.ChargeAmount = 40;
            clsDetail.KindId = 13;
            clsDetail.OperatorId = OperatorEntityCtr.CurOperator.Id;
            DetailEntityCtr.Insert(clsDetail);
            return clsAccount.Id;
        }

        /// <summary>Fills a new account kind of the meter: the name and every amount box the meter leaves open</summary>
        private static void FillKind(frmAccountDef frm, string sMeter, string sName)
        {
            // The meter is picked by its display text. An unlisted name gives index -1 and no
            // selection.
            frm.cboMeterKind.SelectedIndex = frm.cboMeterKind.Items.IndexOf(sMeter);
            frm.txtName.Text = sName;
            foreach (TextBox txt in new[] { frm.txtLimitAmount, frm.txtStoredAmount, frm.txtWeakPrompt, frm.txtOverFlat, frm.txtStrongPrompt })
                if (txt.Visible && txt.Enabled) txt.Text = "50";
        }

        private static void FillPrice(Form f, string sName, string sBase1)
        {
            frmPriceDef frm = (frmPriceDef)f;
            frm.txtName.Text = sName;
            frm.txtBase1.Text = sBase1;
            frm.txtBase2.Text = "3";
            // OK both saves and validates. On a refusal the dialog stays open, so callers then
            // press Cancel.
            frm.btnOk.PerformClick();
        }

        [Theory]
        [InlineData("YA880", 10)]   // T5557 card
        [InlineData("DCE10", 27)]   // DkCard
        [InlineData("CPU810", 26)]  // CPU card (CRW_Vpud17)
        public void AccountMgt_DefinesAccountKind_ThenItsPrice(string sMeter, int iMeterId)
        {
            frmAccountMgt frm = OpenScreen<frmAccountMgt>(4);
            string sKind = "Kind " + sMeter;
            using (Dialogs d = new Dialogs())
            {
                // Creating a kind first shows the kind dialog, then a price dialog for the new
                // kind. Any form that is not frmAccountDef is that price dialog.
                Drive(d, f =>
                {
                    if (!(f is frmAccountDef)) { FillPrice(f, "Price " + sMeter, "2.5"); return; }
                    FillKind((frmAccountDef)f, sMeter, sKind);
                    if (sMeter == "DCE10") ((frmAccountDef)f).txtStoredAmount.Text = "12,5";     // a decimal comma, which its key filter lets through
                    ((frmAccountDef)f).btnOk.PerformClick();
                });
                frm.btnCreateAccount.PerformClick();
                // The messages arrive in order: the kind saved, the step between the two dialogs,
                // then the price saved.
                Assert.Equal(new[] { Res("frmAccountDef", "Message3"), Res("frmAccountDef", "Message24"), Res("frmPriceDef", "Message2") }, d.Texts);
            }
            string sKindId = Field("AccountKind", "AK_Id", "AK_Name", sKind);
            Assert.Equal(iMeterId.ToString(), Field("AccountKind", "AK_MeterId", "AK_Id", sKindId));
            // FillKind typed 50, so each of these meters leaves OverFlat open.
            Assert.Equal(50, double.Parse(Field("AccountKind", "AK_OverFlat", "AK_Id", sKindId)));
            if (sMeter == "DCE10") Assert.Equal(12.5, double.Parse(Field("AccountKind", "AK_StoredAmount", "AK_Id", sKindId)));
            Assert.Equal(sKindId, Field("Price", "P_AccKindId", "P_Name", "Price " + sMeter));
            Assert.Equal(2.5, double.Parse(Field("Price", "P_Base1", "P_Name", "Price " + sMeter)));
            Assert.Contains(frm.lstvAccount.Items.Cast<ListViewItem>(), clsItem => clsItem.Text == sKind);
            // Returning closes the screen, so the next test opens its own.
            frm.btnReturn.PerformClick();
        }

        [Fact]
        public void DefineAccountKind_RefusesEmptyNameEmptySystemCodeAndDuplicateName()
        {
            // NewKind supplies a name already taken, for the duplicate check.
            string sTaken = Field("AccountKind", "AK_Name", "AK_Id", NewKind());
            // This is the highest id before the dialog, used to prove that no kind was saved.
            int iKinds = (int)m_clsFixture.Operate.GetMaxValue("AccountKind", "AK_Id", 0);
            AccountDefCtr clsCtr = new AccountDefCreateCtr();
            using (Dialogs d = new Dialogs())
            {
                Drive(d, f =>
                {
                    frmAccountDef frm = (frmAccountDef)f;
                    // The empty name gives the first refusal (Message1). The empty system code
                    // gives the second (Message11) and the taken name the third (Message2). Cancel
                    // then closes the dialog.
                    FillKind(frm, "YA5200", "");
                    frm.btnOk.PerformClick();
                    frm.txtName.Text = "Kind YA5200";
                    frm.txtSysCode.Text = "";
                    frm.btnOk.PerformClick();
                    frm.txtSysCode.Text = "7781";
                    frm.txtName.Text = sTaken;
                    frm.btnOk.PerformClick();
                    frm.btnCancel.PerformClick();
                });
                clsCtr.AccountKindDef.ShowDialog();
                Assert.Equal(new[] { Res("frmAccountDef", "Message1"), Res("frmAccountDef", "Message11"), Res("frmAccountDef", "Message2") }, d.Texts);
            }
            // After three refusals the highest id is unchanged.
            Assert.Equal(iKinds, m_clsFixture.Operate.GetMaxValue("AccountKind", "AK_Id", 0));
        }

        /// <summary>CommonCard's start on a database with no account kind, for an operator with AccountRank 1</summary>
        [Fact]
        public void Start_WithNoAccountKind_DefinesOne()
        {
            // CreateDatabase renames these static names. They are put back in finally so the other
            // tests keep the fixture's database.
            string[] sNames = { DBOper.DatabaseName, DBOper.FullBackupName, DBOper.DiffBackupName };
            try
            {
                // The trailing separator is needed because the folder is passed as a path prefix.
                Assert.True(DBOper.CreateDatabase("(local)", "1433", "CCMS_Start", "sa", "", true, false, m_clsFixture.Folder + System.IO.Path.DirectorySeparatorChar));
                DbOperate clsOperate = m_clsFixture.Operate;
                using (DbDataReader clsReader = clsOperate.GetRecord("AccountKind", "order by AK_Id"))
                    Assert.False(clsReader.HasRows);
                Assert.Equal(1, OperatorEntityCtr.CurOperator.AccountRank);
                using (Dialogs d = new Dialogs())
                {
                    // The two message boxes in this flow are answered in turn: OK, then No.
                    d.Answers.Enqueue(DialogResult.OK);
                    d.Answers.Enqueue(DialogResult.No);
                    Drive(d, f => { FillKind((frmAccountDef)f, "YA880", "First kind"); ((frmAccountDef)f).btnOk.PerformClick(); });
                    AccountDefCtr clsCtr = new AccountDefCreateCtr();
                    clsCtr.AccountKindDef.ShowDialog();
                }
                using (DbDataReader clsReader = clsOperate.GetRecord("AccountKind", "order by AK_Id"))
                {
                    Assert.True(clsReader.Read());
                    Assert.Equal("First kind", clsReader["AK_Name"].ToString().Trim());
                }
            }
            finally
            {
                DBOper.DatabaseName = sNames[0];
                DBOper.FullBackupName = sNames[1];
                DBOper.DiffBackupName = sNames[2];
                // The tests run in one collection, so they need this reconnection to the fixture's
                // database.
                DBOper.Server.ConnectDataBase("(local)", "1433", DatabaseFixture.DatabaseName, "sa", "", true, false);
            }
        }

        [Fact]
        public void AccountMgt_ModifiesAccountKind()
        {
            int iKind = NewKind();
            frmAccountMgt frm = OpenScreen<frmAccountMgt>(4);
            Select(frm.lstvAccount, iKind);
            using (Dialogs d = new Dialogs())
            {
                Drive(d, f =>
                {
                    frmAccountDef frmDef = (frmAccountDef)f;
                    frmDef.txtName.Text = "Kind " + iKind + " modified";
                    frmDef.txtOverFlat.Text = "80";
                    frmDef.btnOk.PerformClick();
                });
                frm.btnModifyAccount.PerformClick();
                Assert.Equal(Res("frmAccountDef", "Message4"), d.Last);
            }
            Assert.Equal("Kind " + iKind + " modified", Field("AccountKind", "AK_Name", "AK_Id", iKind));
            Assert.Equal(80, double.Parse(Field("AccountKind", "AK_OverFlat", "AK_Id", iKind)));
            // Modifying a kind leaves its meter at 45.
            Assert.Equal("45", Field("AccountKind", "AK_MeterId", "AK_Id", iKind));
            frm.btnReturn.PerformClick();
        }

        [Fact]
        public void AccountMgt_DeletesAccountKind_NotWhileAPriceUsesIt()
        {
            int iUsed = NewKind();
            NewPrice(iUsed);
            int iFree = NewKind();
            frmAccountMgt frm = OpenScreen<frmAccountMgt>(4);
            using (Dialogs d = new Dialogs())
            {
                Select(frm.lstvAccount, iUsed);
                frm.btnDeleteAccount.PerformClick();
                Select(frm.lstvAccount, iFree);
                frm.btnDeleteAccount.PerformClick();
                // The kind used by a price is refused (Message5), and the free one is deleted
                // (Message6).
                Assert.Equal(new[] { Res("frmAccountMgt", "Message5"), Res("frmAccountMgt", "Message6") }, d.Texts);
            }
            Assert.True(m_clsFixture.Operate.CheckRecord("AccountKind", "AK_Id", "=", iUsed.ToString()));
            Assert.False(m_clsFixture.Operate.CheckRecord("AccountKind", "AK_Id", "=", iFree.ToString()));
            frm.btnReturn.PerformClick();
        }

        [Fact]
        public void PriceMgt_DefinesPrice_DuplicateNameRefused()
        {
            int iKind = NewKind();
            frmPriceMgt frm = PriceMgt(iKind);
            string sName = "Price of kind " + iKind;
            using (Dialogs d = new Dialogs())
            {
                Drive(d, f => FillPrice(f, sName, "1.8"));
                frm.btnCreatePrice.PerformClick();
                Assert.Equal(Res("frmPriceDef", "Message2"), d.Last);
                // The same name is refused (Message3). The dialog stays open, so Cancel closes it.
                Drive(d, f => { FillPrice(f, sName, "1.9"); ((frmPriceDef)f).btnCancel.PerformClick(); });
                frm.btnCreatePrice.PerformClick();
                Assert.Equal(Res("frmPriceDef", "Message3"), d.Last);
            }
            Assert.Equal(iKind.ToString(), Field("Price", "P_AccKindId", "P_Name", sName));
            Assert.Equal(1.8, double.Parse(Field("Price", "P_Base1", "P_Name", sName)));
            // Only the first price was saved.
            Assert.Equal(1, frm.lstvPrice.Items.Count);
            frm.btnReturn.PerformClick();
        }

        [Fact]
        public void PriceMgt_ModifiesPrice()
        {
            int iPrice = NewPrice(NewKind());
            frmPriceMgt frm = PriceMgt(int.Parse(Field("Price", "P_AccKindId", "P_Id", iPrice)));
            Select(frm.lstvPrice, iPrice);
            using (Dialogs d = new Dialogs())
            {
                Drive(d, f => FillPrice(f, "Price " + iPrice + " modified", "2.2"));
                frm.btnModifyPrice.PerformClick();
                Assert.Equal(Res("frmPriceDef", "Message4"), d.Last);
            }
            Assert.Equal("Price " + iPrice + " modified", Field("Price", "P_Name", "P_Id", iPrice));
            // The value typed in txtBase1 is checked in P_Price1.
            Assert.Equal(2.2, double.Parse(Field("Price", "P_Price1", "P_Id", iPrice)));
            frm.btnReturn.PerformClick();
        }

        [Fact]
        public void PriceMgt_ReplacesPrice_MovesItsAccounts()
        {
            int iOld = NewPrice(NewKind());
            int iAccount = NewAccount(iOld);
            frmPriceMgt frm = PriceMgt(int.Parse(Field("Price", "P_AccKindId", "P_Id", iOld)));
            Select(frm.lstvPrice, iOld);
            // The replacement name takes the res file's P_New suffix.
            string sNew = "Price " + iOld + Res("Price", "P_New").Trim();
            using (Dialogs d = new Dialogs())
            {
                Drive(d, f => FillPrice(f, sNew, "2.4"));
                frm.btnChangePrice.PerformClick();
                Assert.Equal(new[] { Res("frmPriceDef", "Message37"), Res("frmPriceDef", "Message38") }, d.Texts);
                // the old price, now disabled, cannot be replaced again
                Select(frm.lstvPrice, iOld);
                // Cancel closes the dialog if it opens, so a refusal shown before or after it
                // leaves no window behind.
                Drive(d, f => { FillPrice(f, "Price " + iOld + " again", "2.4"); ((frmPriceDef)f).btnCancel.PerformClick(); });
                frm.btnChangePrice.PerformClick();
                Assert.Equal(Res("frmPriceDef", "Message39"), d.Last);
            }
            string sNewId = Field("Price", "P_Id", "P_Name", sNew);
            // Replacing disables the old price and its account. The user gets a new account on the
            // new price, carrying the total of 40 and a Detail row of kind 22 for 40.
            Assert.Equal("0", Field("Price", "P_Enabled", "P_Id", iOld));
            Assert.Equal("1", Field("Price", "P_Enabled", "P_Id", sNewId));
            Assert.Equal("0", Field("Account", "AC_Enabled", "AC_Id", iAccount));
            string sUser = Field("Account", "AC_UserId", "AC_Id", iAccount);
            string sMoved = Field("Account", "AC_Id", "AC_PriceId", sNewId);
            Assert.Equal(sUser, Field("Account", "AC_UserId", "AC_Id", sMoved));
            Assert.Equal("1", Field("Account", "AC_Enabled", "AC_Id", sMoved));
            Assert.Equal(40, double.Parse(Field("Account", "AC_TotalAmount", "AC_Id", sMoved)));
            Assert.Equal("22", Field("Detail", "D_KindId", "D_AccountId", sMoved));
            Assert.Equal(40, double.Parse(Field("Detail", "D_ChargeAmount", "D_AccountId", sMoved)));
            frm.btnReturn.PerformClick();
        }

        [Fact]
        public void PriceMgt_DeletesOnlyAPriceNoAccountUses()
        {
            int iKind = NewKind();
            int iUsed = NewPrice(iKind);
            // The account keeps iUsed in use, so only iFree can be deleted.
            NewAccount(iUsed);
            int iFree = NewPrice(iKind);
            frmPriceMgt frm = PriceMgt(iKind);
            using (Dialogs d = new Dialogs())
            {
                Select(frm.lstvPrice, iUsed);
                frm.btnDeletePrice.PerformClick();
                Select(frm.lstvPrice, iFree);
                frm.btnDeletePrice.PerformClick();
                Assert.Equal(new[] { Res("frmPriceMgt", "Message2"), Res("frmPriceMgt", "Message3") }, d.Texts);
            }
            Assert.True(m_clsFixture.Operate.CheckRecord("Price", "P_Id", "=", iUsed.ToString()));
            Assert.False(m_clsFixture.Operate.CheckRecord("Price", "P_Id", "=", iFree.ToString()));
            // One price is left in the list after deleting iFree.
            Assert.Equal(1, frm.lstvPrice.Items.Count);
            frm.btnReturn.PerformClick();
        }
    }
}
