/*
 * Drives the program's own forms against a shared test database and a card kept as a file, then
 * checks the rows, card bytes, messages and printed receipts that result. Each test opens a sale
 * job from the main screen through Main, which hands the one modal dialog to a script and answers
 * any message boxes from a queue. Kind creates or finds the account kinds the jobs need. Field,
 * Detail and Card read back what a job left behind. Tests share the database and the static kind
 * cache, so checks look only at rows for their own users or at the newest Detail row.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using App.Controller;
using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Card;
using Bus.Entity;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// The sales jobs of Charge management (and the setting and meter-reading cards of Account
    /// management) as a user runs them from the main screen, on three card families: YA846 (meter
    /// kind 1, T5557Card43, T5557 reader 0), DK141 (24, Card16: Minghua reader 5, else Dk) and DCE10
    /// (27, DkCard25 on the dcic32 memory-card reader 3). The card is the file CCMS_CARD names.
    /// RC846 (18) sells days on YA846's card, in the third of its blocks.
    /// </summary>
    [Collection("Database")]
    public sealed class SellTests : IDisposable
    {
        /// <summary>
        /// Shared database connection; every row lookup and direct update in these tests goes
        /// through its Operate.
        /// </summary>
        private readonly DatabaseFixture m_clsFixture;
        /// <summary>
        /// Resource file the forms take their message texts from, so expected messages are read
        /// from it and not written out here.
        /// </summary>
        private readonly IniFile m_clsIni = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
        /// <summary>
        /// Card file for this test instance only, so tests never read one another's cards.
        /// </summary>
        private readonly string m_sCard;
        /// <summary>
        /// Reader settings taken before any test changes ReaderKind; Dispose puts them back.
        /// </summary>
        private readonly object[] m_aReader = SaveReader();
        /// <summary>
        /// Account kind and price names per meter kind, created once and reused by every test in
        /// the process. DCE10 kinds are never stored here.
        /// </summary>
        private static readonly Dictionary<int, string[]> s_kinds = new Dictionary<int, string[]>();
        /// <summary>
        /// DCE10 kind and price this test created itself, kept so Dispose can delete them; null
        /// when an existing one was reused or none was made.
        /// </summary>
        private string[] m_aOwnKind;

        public SellTests(DatabaseFixture clsFixture)
        {
            // The card path gets a new GUID on each construction, and CCMS_CARD points the card
            // code at it.
            m_clsFixture = clsFixture;
            m_sCard = Path.Combine(clsFixture.Folder, "card-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CCMS_CARD", m_sCard);
        }

        public void Dispose()
        {
            // Clears the card path so later code cannot reach a file that belonged to this test.
            Environment.SetEnvironmentVariable("CCMS_CARD", null);
            RestoreReader(m_aReader);
            // Deletes the price before the account kind, so no price row is ever left pointing at
            // a deleted kind through P_AccKindId.
            if (m_aOwnKind != null)
            {
                m_clsFixture.Operate.DeleteRecord("Price", "P_Name", "=", m_clsFixture.Operate.ToDbString(m_aOwnKind[1]));
                m_clsFixture.Operate.DeleteRecord("AccountKind", "AK_Name", "=", m_clsFixture.Operate.ToDbString(m_aOwnKind[0]));
            }
        }

        /// <summary>
        /// Message text of the sales form under the given key, trimmed of the padding the resource
        /// value may carry.
        /// </summary>
        private string Msg(string sKey)
        {
            return m_clsIni.ReadFile("frmSellDef", sKey).Trim();
        }

        /// <summary>
        /// An account kind of the meter kind and its price, defined as the program does; returns their
        /// names. DCE10 takes one account kind per database (Meter_DCE10.CheckText): one there is with an
        /// enabled price, else the test's own, which goes when the test ends.
        /// </summary>
        private string[] Kind(int iMeterKindId)
        {
            // A cached kind is reused, so each meter kind except DCE10 is defined at most once per
            // run.
            if (s_kinds.ContainsKey(iMeterKindId)) return s_kinds[iMeterKindId];
            // A second DCE10 request in the same test returns the kind this test already made,
            // instead of adding another.
            if (iMeterKindId == 27 && m_aOwnKind != null) return m_aOwnKind;
            // Looks for an account kind of meter kind 27 joined to its price by AK_Id =
            // P_AccKindId with P_Enabled 1, and takes the lowest P_Id. When one exists, nothing is
            // created or deleted.
            if (iMeterKindId == 27)
                using (DbDataReader clsReader = m_clsFixture.Operate.GetRecord(new[] { "AccountKind", "Price" }, new[] { "*" },
                    new[] { "AK_Id", "AK_MeterId", "P_Enabled" }, new[] { "=", "=", "=" }, new[] { "P_AccKindId", "27", "1" },
                    new[] { "and", "and", "" }, "order by P_Id"))
                {
                    if (clsReader.Read()) return new[] { clsReader["AK_Name"].ToString().Trim(), clsReader["P_Name"].ToString().Trim() };
                }
            // No usable kind exists, so one is defined through the program's own account kind
            // form, as a user would do it.
            AccountDefCreateCtr clsKind = new AccountDefCreateCtr();
            clsKind.AccountKindDef.Show();
            clsKind.AccountKindDef.cboMeterKind.SelectedItem = MeterKindEntityCtr.IdToName(iMeterKindId);
            // Meter kind 18 takes block index 2; other meter kinds keep the form's default block.
            if (iMeterKindId == 18) clsKind.AccountKindDef.cboBlock.SelectedIndex = 2;     // RC846 shares YA846's four blocks: the third is free
            // The name is built from the id the form proposes, for example "Kind 7", and the price
            // is named "Price Kind 7".
            string sName = "Kind " + clsKind.AccountKindDef.txtId.Text;
            clsKind.AccountKindDef.txtName.Text = sName;
            clsKind.AccountKindDef.txtLimitAmount.Text = "900";
            string sPrice = "Price " + sName;
            using (Dialogs d = new Dialogs())
            {
                // After saving, the program offers to define a price. Only a price dialog whose
                // name is still empty gets filled, so the handler acts once; any other form
                // returns false.
                d.OnForm = f =>     // "define its price now?" Yes: the price dialog
                {
                    frmPriceDef frm = f as frmPriceDef;
                    if (frm == null || frm.txtName.Text.Length > 0) return false;
                    frm.txtName.Text = sPrice;
                    frm.txtBase1.Text = "2.5";
                    // The OK click is posted so it runs inside the dialog's modal loop, after
                    // ShowDialog has started.
                    frm.BeginInvoke((Action)frm.btnOk.PerformClick);
                    return true;
                };
                clsKind.AccountKindDef.btnOk.PerformClick();
                // Proves the price was saved, and shows every message text on failure.
                Assert.True(PriceEntityCtr.NameToId(sPrice) > 0, string.Join("|", d.Texts));
            }
            // The DCE10 kind goes to m_aOwnKind so Dispose removes it; every other kind goes to
            // the shared cache.
            if (iMeterKindId == 27) return m_aOwnKind = new[] { sName, sPrice };
            return s_kinds[iMeterKindId] = new[] { sName, sPrice };
        }

        /// <summary>
        /// The main screen as the home page opens it (MainCtr, m_Typee 2 Charge management, 4 Account
        /// management); on its management form T the action picks the button whose modal dialog the
        /// script drives; the dialog is then closed. The message boxes get the answers in turn, then Yes.
        /// Returns the messages shown.
        /// </summary>
        private static List<string> Main<T>(int iTypee, Func<T, ToolStripItem> action, Action<Form> script, params DialogResult[] aAnswers) where T : Form
        {
            // m_Typee chooses which management form the main screen loads into pMain.
            MainCtr clsMain = new MainCtr();
            clsMain.m_Typee = iTypee;
            clsMain.MainForm.Show();
            // Lets the shown form finish loading before its controls are searched.
            Application.DoEvents();
            using (Dialogs d = new Dialogs())
            {
                // Message boxes take these results in order; the summary gives Yes once the queue
                // is empty.
                foreach (DialogResult r in aAnswers) d.Answers.Enqueue(r);
                bool bDone = false;
                d.OnForm = f =>
                {
                    // Only the first form other than the main one gets the script; later forms
                    // fall through to the queued answers.
                    if (bDone || f is frmMain) return false;
                    bDone = true;
                    // Posted so the script runs once the dialog's ShowDialog loop is running.
                    // Closing the dialog at the end lets the button click below return.
                    f.BeginInvoke((Action)(() => { script(f); f.Close(); }));
                    return true;
                };
                // Exactly one form of type T must sit in pMain; Single throws on none or several.
                action(clsMain.MainForm.pMain.Controls.OfType<T>().Single()).PerformClick();
                clsMain.MainForm.Close();
                // Fails when the button never opened a dialog, listing the messages shown instead.
                Assert.True(bDone, string.Join("|", d.Texts));
                return d.Texts;
            }
        }

        /// <summary>Charge management, the user (if any) found by number and selected; see Main.</summary>
        private static List<string> Sell(int iUserId, Func<frmSellMgt, ToolStripItem> button, Action<frmSellDef> script)
        {
            return Main<frmSellMgt>(2, f =>
            {
                // A user id of 0 skips the search, so the job must find the user by reading the
                // card.
                if (iUserId > 0)
                {
                    // Field index 0 searches by user number. The first list row must exist, so the
                    // user has to be found.
                    f.cboField.SelectedIndex = 0;
                    f.txtValue.Text = iUserId.ToString();
                    f.btnQuery.PerformClick();
                    f.lstvUser.Items[0].Selected = true;
                }
                return button(f);
            }, f => script((frmSellDef)f));
        }

        /// <summary>Account management, the account kind selected; see Main.</summary>
        private static List<string> AccountMgt(string sKind, Func<frmAccountMgt, ToolStripItem> button, Action<Form> script)
        {
            return Main<frmAccountMgt>(4, f =>
            {
                foreach (ListViewItem item in f.lstvAccount.Items)
                    item.Selected = item.Text == sKind;
                return button(f);
            }, script);
        }

        /// <summary>The card is read, the amount typed (and what the form works out from it), then written.</summary>
        private static List<string> Sale(Func<frmSellMgt, ToolStripItem> button, string sAmount, Action<frmSellDef> beforeWrite = null)
        {
            // Reads before typing, so the form knows the account and price that it works the money
            // out from.
            return Sell(0, button, frm =>
            {
                frm.btnRead.PerformClick();
                Type(frm.txtAmount, sAmount);
                if (beforeWrite != null) beforeWrite(frm);
                frm.btnWrite.PerformClick();
            });
        }

        /// <summary>Types the text into the box key by key through its key filter, then the key-up the form reacts to.</summary>
        private static void Type(TextBox txt, string sText)
        {
            // Clears the box first, so the typed text replaces whatever the form had put there.
            txt.Text = "";
            foreach (char c in sText)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                // OnKeyPress is protected, so it is called through reflection, exactly as a real
                // key would reach the form's filter.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(txt, new object[] { e });
                // A handler that turns KeyChar into '\0' has refused the key, and that character
                // is dropped. Only KeyChar is checked, not Handled.
                if (e.KeyChar != '\0') txt.Text += e.KeyChar;
            }
            // Enter on key-up is what makes the form work out dependent fields, such as the money
            // from the amount.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(txt, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        private static void ReaderKind(int iKind)
        {
            // The card code picks its reader from this registry value, so it must be written
            // before a job starts.
            RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", iKind.ToString());
        }

        /// <summary>Opens the user's account of the meter kind on a blank card, then runs the rest of the script.</summary>
        private List<string> Open(int iUserId, int iMeterKind, string sAmount, Action<frmSellDef> after = null)
        {
            string sKind = Kind(iMeterKind)[0];
            // A zero-length file is the blank card that opening an account needs.
            File.WriteAllBytes(m_sCard, new byte[0]);
            return Sell(iUserId, f => f.btnAccount, frm =>
            {
                frm.cboAccountKind.SelectedItem = sKind;
                // Old meter code 12. The meter-reading test later finds it as QD_StartAmount.
                frm.txtOldCode.Text = "12";
                Type(frm.txtAmount, sAmount);
                frm.btnWrite.PerformClick();
                if (after != null) after(frm);
            });
        }

        /// <summary>A new user whose account of the meter kind is opened on the reader kind; returns the user's id.</summary>
        private int Opened(int iReaderKind, int iMeterKind, string sName, string sAmount = "20")
        {
            ReaderKind(iReaderKind);
            int iUserId = NewUser(sName);
            // Message14 must be the last message shown; otherwise the account was not opened and
            // the test stops here.
            Assert.Equal(Msg("Message14"), Open(iUserId, iMeterKind, sAmount).Last());
            return iUserId;
        }

        /// <summary>The meter takes the card: it sets the return flag (an Int32 at iOffset of the card).</summary>
        private void Meter(int iOffset)
        {
            // FileMode.Open needs the card to exist already, so Meter only runs after a card has
            // been written.
            using (FileStream fs = new FileStream(m_sCard, FileMode.Open))
            {
                fs.Position = iOffset;
                // Writes the Int32 value 1 in four bytes, in the machine's byte order, over
                // whatever was at that offset.
                fs.Write(BitConverter.GetBytes(1), 0, 4);
            }
        }

        private static CardEntity Card(int iSysId)
        {
            CardEntity clsCard = new CardEntity();
            // 43, 16 and 25 are the card systems for YA846, DK141 and DCE10. A failed read fails
            // the test.
            Assert.True(CardFactory.Create(iSysId).ReadCardData(ref clsCard));
            return clsCard;
        }

        private string Field(string sTable, string sField, string sWhere, object oValue)
        {
            // Returns the field of the first row whose column equals the value. The tests expect
            // an empty string when no row matches.
            return m_clsFixture.Operate.GetFieldValue(sTable, sField, sWhere, "=", oValue.ToString(), "");
        }

        private long LastDetail()
        {
            // Newest Detail id. Comparing it before and after a job shows whether the job added a
            // row.
            return m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L);
        }

        /// <summary>The fields of the newest Detail row.</summary>
        private string[] Detail(params string[] aFields)
        {
            // Each field is read from the row with the largest D_Id, so a job finished just before
            // the call decides the result.
            return aFields.Select(s => Field("Detail", s, "D_Id", LastDetail())).ToArray();
        }

        [Fact]
        public void Account_OpensAccountAndWritesFirstCard_NotOnAUsedCard()
        {
            // Opens with 20 units on reader 0 for meter kind 1.
            int iUserId = Opened(0, 1, "Zhao Yi");
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            Assert.Equal(Kind(1)[1], PriceEntityCtr.IdToName(int.Parse(Field("Account", "AC_PriceId", "AC_Id", sAccount))));
            Assert.Equal("2", Field("UserInfo", "U_Status", "U_Id", iUserId));
            // Money is 20 units at the 2.5 base price Kind sets: 50.
            Assert.Equal(new[] { sAccount, "13", "20", "50" }, Detail("D_AccountId", "D_KindId", "D_ChargeAmount", "D_ChargeMoney"));
            CardEntity clsCard = Card(43);
            Assert.Equal(1, clsCard.m_iCardKind);
            Assert.Equal(Field("Account", "AC_MeterNo", "AC_Id", sAccount), clsCard.m_iMeterNo.ToString());
            Assert.Equal(20, clsCard.m_clsMeterPara1.m_clsWritePara.m_dAmount);

            // the user's card is not blank: a second user can't open on it
            int iOther = NewUser("Qian Er");
            Action<frmSellDef> open = frm =>
            {
                frm.cboAccountKind.SelectedItem = Kind(1)[0];
                frm.txtOldCode.Text = "0";
                Type(frm.txtAmount, "10");
                frm.btnWrite.PerformClick();
            };
            // The card already holds Zhao Yi's account, so a second opening is refused with
            // Message9 and no account is made.
            Assert.Equal(Msg("Message9"), Sell(iOther, f => f.btnAccount, open).Last());
            Assert.Equal("", Field("Account", "AC_Id", "AC_UserId", iOther));

            // a blank card that takes no write: the account's rows are rolled back
            long iDetails = LastDetail();
            // Every write to /dev/full fails with no space left, so the card write fails after the
            // account rows are written.
            Environment.SetEnvironmentVariable("CCMS_CARD", "/dev/full");
            Assert.Equal(Msg("Message11"), Sell(iOther, f => f.btnAccount, open).Last());
            Environment.SetEnvironmentVariable("CCMS_CARD", m_sCard);
            Assert.Equal("", Field("Account", "AC_Id", "AC_UserId", iOther));
            Assert.Equal("1", Field("UserInfo", "U_Status", "U_Id", iOther));
            // The largest D_Id is unchanged, so the opening's Detail row was removed along with
            // the account.
            Assert.Equal(iDetails, LastDetail());
        }

        [Fact]
        public void Charge_ReadsCardAndSellsTopUp()
        {
            int iUserId = Opened(0, 1, "Sun San");
            // Sets the flag a meter leaves on the card at offset 92, so the card can take a new
            // sale.
            Meter(92);
            Assert.Equal(Msg("Message26"), Sale(f => f.btnCharge, "30", frm => Assert.Equal(iUserId, int.Parse(frm.txtUserId.Text))).Last());
            // 30 units at 2.5 come to 75 in money.
            Assert.Equal(new[] { Field("Account", "AC_Id", "AC_UserId", iUserId), "14", "30", "75" },
                Detail("D_AccountId", "D_KindId", "D_ChargeAmount", "D_ChargeMoney"));
            Assert.Equal(30, Card(43).m_clsMeterPara1.m_clsWritePara.m_dAmount);
            // A decimal comma typed into the money is its decimal separator: 25,5 is 25.5, not 255.
            Meter(92);
            // Types 1 as the amount, then money. The Detail row shows amount 10 from the 25.5
            // money, not the 1 typed first.
            Assert.Equal(Msg("Message26"), Sale(f => f.btnCharge, "1", frm => Type(frm.txtMoney, "25,5")).Last());
            Assert.Equal(new[] { "10", "25.5" }, Detail("D_ChargeAmount", "D_ChargeMoney"));

            // RC846 (18) sells days up to an end date. A card write that fails and is given up (No) keeps the account's
            // stored end date, so writing the same sale again goes through.
            iUserId = Opened(0, 18, "Sun Sanlang");
            // Keeps the kind's system password so it can be put back after the failing write.
            string sKind = m_clsFixture.Operate.ToDbString(Kind(18)[0]), sPsw = Field("AccountKind", "AK_SysPsw", "AK_Name", sKind);
            string[] aEnd = new string[3];
            // For this card the flag sits at offset 172.
            Meter(172);
            List<string> texts = Main<frmSellMgt>(2, f => f.btnCharge, f =>
            {
                frmSellDef frm = (frmSellDef)f;
                frm.btnRead.PerformClick();
                aEnd[0] = Field("Account", "AC_EndDate", "AC_UserId", iUserId);
                // Sells the 30 days after the stored end date; those 30 days become D_ChargeAmount
                // below.
                frm.dtpBeginDate.Value = DateTime.Parse(aEnd[0]);
                frm.dtpEndDate.Value = frm.dtpBeginDate.Value.AddDays(30);
                m_clsFixture.Operate.UpdateRecord("AccountKind", "AK_SysPsw", "123456789", "AK_Name", "=", sKind);     // nine digits: T5557Card43 takes eight, so the write fails
                // The first write fails. The queued answers are Yes, then No; the No gives the
                // write up.
                frm.btnWrite.PerformClick();
                aEnd[1] = Field("Account", "AC_EndDate", "AC_UserId", iUserId);
                // Restores the password, so the second write can succeed.
                m_clsFixture.Operate.UpdateRecord("AccountKind", "AK_SysPsw", sPsw, "AK_Name", "=", sKind);
                frm.btnWrite.PerformClick();
                aEnd[2] = Field("Account", "AC_EndDate", "AC_UserId", iUserId);
            }, DialogResult.Yes, DialogResult.No);
            // The failed write left the account's end date as it was before the sale.
            Assert.Equal(aEnd[0], aEnd[1]);
            // The second message is Message39, and the job ends with Message26 after the repeated
            // write.
            Assert.Equal(new[] { Msg("Message39"), Msg("Message26") }, new[] { texts[1], texts.Last() });
            Assert.Equal("30", Detail("D_ChargeAmount")[0]);
            Meter(172);     // the meter takes the card again: reading it keeps the end date just sold
            Main<frmSellMgt>(2, f => f.btnCharge, f => ((frmSellDef)f).btnRead.PerformClick());
            // Reading the returned card leaves the end date where the successful sale put it.
            Assert.Equal(aEnd[2], Field("Account", "AC_EndDate", "AC_UserId", iUserId));
        }

        [Fact]
        public void Charge_CardOfAnotherUserOrBlacklistedUser_Refused()
        {
            Opened(0, 1, "Zhou Wu", "10");
            // Zhou Wu's card is kept, because the next opening blanks the file and writes Li Si's
            // card over it.
            byte[] aOtherCard = File.ReadAllBytes(m_sCard);
            int iUserId = Opened(0, 1, "Li Si", "10");
            Meter(92);
            byte[] aCard = File.ReadAllBytes(m_sCard);
            long iDetails = LastDetail();

            // the card is read, then another user's card lies on the reader when writing
            Assert.Equal(Msg("Message23"), Sale(f => f.btnCharge, "30", frm => File.WriteAllBytes(m_sCard, aOtherCard)).Last());

            File.WriteAllBytes(m_sCard, aCard);
            // Status 5 makes the same sale end with Message48.
            m_clsFixture.Operate.UpdateRecord("UserInfo", "U_Status", "5", "U_Id", "=", iUserId.ToString());
            Assert.Equal(Msg("Message48"), Sale(f => f.btnCharge, "30").Last());
            // Neither refused sale added a Detail row, and the card still holds the 10 units of
            // the opening.
            Assert.Equal(iDetails, LastDetail());
            Assert.Equal(10, Card(43).m_clsMeterPara1.m_clsWritePara.m_dAmount);
        }

        [Fact]
        public void Modify_CorrectsLastSaleOnMinghuaCard()
        {
            // Reader 5 is the Minghua reader, so the card goes through Card16.
            Opened(5, 24, "Wu Liu");
            long iDetail = LastDetail();
            Assert.Equal(Msg("Message27"), Sale(f => f.btnModify, "25").Last());
            // Modify changes the newest row in place: no new row, and the kind stays 13, that of
            // the opening.
            Assert.Equal(iDetail, LastDetail());
            Assert.Equal(new[] { "13", "25" }, Detail("D_KindId", "D_ChargeAmount"));
            Assert.Equal(25, Card(16).m_clsMeterPara1.m_clsWritePara.m_dAmount);
        }

        [Fact]
        public void ChangeCard_WritesLastSaleOnBlankMemoryCard()
        {
            int iUserId = Opened(3, 27, "Zheng Qi");
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            // The replacement card starts blank.
            File.WriteAllBytes(m_sCard, new byte[0]);
            List<string> texts = Sell(iUserId, f => f.btnChangeCard, frm =>
            {
                frm.txtRemark.Text = "card lost";
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message5"), texts.Last());
            // The change of card adds a Detail row of kind 15 that carries the typed remark.
            Assert.Equal(new[] { sAccount, "15", "card lost" }, Detail("D_AccountId", "D_KindId", "D_Remark"));
            CardEntity clsCard = Card(25);
            Assert.Equal(1, clsCard.m_iCardKind);
            Assert.Equal(Field("Account", "AC_MeterNo", "AC_Id", sAccount), clsCard.m_iMeterNo.ToString());
            // The new card holds the 20 units of the opening, the account's last sale.
            Assert.Equal(20, clsCard.m_clsMeterPara1.m_clsWritePara.m_dAmount);
        }

        /// <summary>Changes the meter of the user whose card lies on the reader (sale of 5); returns the messages.</summary>
        private static List<string> ChangeMeter(string sNewSn, string sOldCode, string sNewCode)
        {
            return Sale(f => f.btnChangeMeter, "5", frm =>
            {
                // Sets the new meter's serial number, the old meter's code and the new meter's
                // start code.
                frm.txtNewMeterSn.Text = sNewSn;
                frm.txtOldCode.Text = sOldCode;
                frm.txtNewCode.Text = sNewCode;
            });
        }

        [Fact]
        public void ChangeMeter_RecordsChangeAndRewritesCard()
        {
            int iUserId = Opened(0, 1, "Wang Ba");
            Assert.Equal(Msg("Message6"), ChangeMeter("SN-2", "345", "7").Last());
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            // The change is recorded as a Detail row of kind 16, with the old code and the new
            // serial number.
            Assert.Equal(new[] { sAccount, "16", "345", "SN-2" }, Detail("D_AccountId", "D_KindId", "D_OldCode", "D_NewMeterSn"));
            Assert.Equal("SN-2", Field("Account", "AC_MeterSn", "AC_Id", sAccount));
            // The new meter's start code 7 becomes the account's start code.
            Assert.Equal("7", Field("Account", "AC_StartCode", "AC_Id", sAccount));
            // The card now holds the 5 units sold with the change.
            Assert.Equal(5, Card(43).m_clsMeterPara1.m_clsWritePara.m_dAmount);
        }

        [Fact]
        public void FreeCharge_OnlyAfterMeterChange()
        {
            Opened(0, 1, "Feng Jiu");
            long iDetails = LastDetail();
            // A free charge before any change of meter is refused with Message61 and adds no row.
            Assert.Equal(Msg("Message61"), Sale(f => f.btnFreeCharge, "8").Last());
            Assert.Equal(iDetails, LastDetail());

            // The change of meter writes 5 units, which the free charge then adds to.
            ChangeMeter("SN-9", "100", "0");
            Assert.Equal(Msg("Message26"), Sale(f => f.btnFreeCharge, "8").Last());
            Assert.Equal(new[] { "23", "8" }, Detail("D_KindId", "D_ChargeAmount"));
            Assert.Equal(13, Card(43).m_clsMeterPara1.m_clsWritePara.m_dAmount);     // the change's 5 and these 8
        }

        [Fact]
        public void UserDestroyed_ClosesAccountWithRefund()
        {
            int iUserId = Opened(5, 24, "Chen Shi");
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            List<string> texts = Sell(iUserId, f => f.btnUserDestroyed, frm =>
            {
                // The refund of 10 is typed as money, and the Detail row records it as -10.
                Type(frm.txtMoney, "10");
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message28"), texts.Last());
            Assert.Equal("0", Field("Account", "AC_Enabled", "AC_Id", sAccount));
            // Closing the account puts the user back to status 1, the status a user has before any
            // account.
            Assert.Equal("1", Field("UserInfo", "U_Status", "U_Id", iUserId));
            Assert.Equal(new[] { sAccount, "18", "-10" }, Detail("D_AccountId", "D_KindId", "D_ChargeMoney"));
        }

        [Fact]
        public void CardDestroyed_ClosesAccountAndBlanksMemoryCard()
        {
            int iUserId = Opened(3, 27, "Wei Shiyi");
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            // User id 0, so the user is found from the card the read returns.
            List<string> texts = Sell(0, f => f.btnCardDestroyed, frm =>
            {
                frm.btnRead.PerformClick();
                Type(frm.txtMoney, "10");
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message28"), texts.Last());
            Assert.Equal("0", Field("Account", "AC_Enabled", "AC_Id", sAccount));
            Assert.Equal(new[] { sAccount, "17" }, Detail("D_AccountId", "D_KindId"));
            // The card is left with card kind 0, no longer an opening card.
            Assert.Equal(0, Card(25).m_iCardKind);
        }

        /// <summary>The receipts printed while the action runs (the report stand-in writes each into CCMS_PRINTER).</summary>
        private string[] Printed(Action action)
        {
            // A new folder per call, so receipts from other calls are never counted.
            string sPrinter = Path.Combine(m_clsFixture.Folder, "Printed-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CCMS_PRINTER", sPrinter);
            try
            {
                action();
            }
            finally
            {
                // Cleared in finally, so a failing action never leaves printing pointed at this
                // folder.
                Environment.SetEnvironmentVariable("CCMS_PRINTER", null);
            }
            // A job that printed nothing leaves no folder, and the result is then an empty array.
            return Directory.Exists(sPrinter) ? Directory.GetFiles(sPrinter).Select(f => File.ReadAllText(f, Encoding.UTF8)).ToArray() : new string[0];
        }

        [Fact]
        public void Print_ReceiptOfTheSaleJustMade()
        {
            ReaderKind(0);
            int iUserId = NewUser("Jiang Shier");
            List<string> texts = null;
            // Opens an account for 16 units and prints the receipt from the same dialog.
            string[] aPrinted = Printed(() => texts = Open(iUserId, 1, "16", frm => frm.btnPrint.PerformClick()));
            Assert.Equal(Msg("Message33"), texts.Last());
            Assert.Single(aPrinted);
            // The user number is padded to eight digits, for example 5 becomes 00000005.
            Assert.Contains("txtUserNo=" + iUserId.ToString("D8") + "\r\n", aPrinted[0]);
            Assert.Contains("txtUserName=Jiang Shier\r\n", aPrinted[0]);
            Assert.Contains("txtChargeAmount=16\r\n", aPrinted[0]);
            // 16 units at 2.50 give 40.00; the next line expects the same money in words.
            Assert.Contains("txtChargeMoney=40.00\r\n", aPrinted[0]);
            Assert.Contains("txtBigMoney=肆拾元整\r\n", aPrinted[0]);
            Assert.Contains("txtPrice=2.50\r\n", aPrinted[0]);
            Assert.Contains("txtOperator=admin\r\n", aPrinted[0]);
        }

        [Fact]
        public void Bill_ReprintsChosenSale()
        {
            int iUserId = Opened(0, 1, "Shen Shisan", "12");
            long iOpen = LastDetail();
            // Sets the return flag so the 4-unit charge can follow the 12-unit opening.
            Meter(92);
            Sale(f => f.btnCharge, "4");
            // Largest OperatorLog id before the reprint, so only entries written after it are
            // checked.
            long iLogs = m_clsFixture.Operate.GetMaxValue("OperatorLog", "OL_Id", 0L);
            List<string> texts = null;
            string[] aPrinted = Printed(() => texts = Sell(iUserId, f => f.btnBill, frm =>
            {
                foreach (ListViewItem item in frm.lstvDetail.Items)
                    item.Selected = (long)item.Tag == iOpen;
                frm.btnPrint.PerformClick();
            }));
            Assert.Equal(Msg("Message33"), texts.Last());
            Assert.Single(aPrinted);
            Assert.Contains("txtChargeAmount=12\r\n", aPrinted[0]);
            // The invoice number is the Detail id padded to eight digits, and the amount 12 shows
            // it is the opening.
            Assert.Contains("txtInvoiceNo=" + iOpen.ToString("D8") + "\r\n", aPrinted[0]);
            // Reads the first log entry after iLogs and expects detail kind 21.
            Assert.Equal("21", m_clsFixture.Operate.GetFieldValue("OperatorLog", "OL_DetailKind", "OL_Id", ">", iLogs.ToString(), ""));
        }

        [Fact]
        public void CardDef_SettingCardWrittenAndReadBack()
        {
            ReaderKind(0);
            // YA848 (61) shares T5557Card43 and the blocks with YA846 (1): its kind in block 2, with a maximum free use of 9.9
            int iYA848 = (int)m_clsFixture.Operate.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
            m_clsFixture.Operate.InsertRecord("AccountKind", new[] { "AK_Id", "AK_Name", "AK_MeterId", "AK_Block", "AK_SysCode", "AK_LimitAmount", "AK_MaxAmount" },
                new[] { iYA848.ToString(), m_clsFixture.Operate.ToDbString("Kind " + iYA848), "61", "2", "7781", "900", "9.9" });
            // Each meter kind is written on a blank card: meter kinds 1 and 61 go through
            // T5557Card43, and 24 through DkCard16.
            foreach (int iMeterKind in new[] { 1, 24, 61 })     // T5557Card43; DkCard16 (not the Minghua reader); T5557Card43
            {
                File.WriteAllBytes(m_sCard, new byte[0]);
                List<string> aRows = new List<string>();
                List<string> texts = AccountMgt(iMeterKind == 61 ? "Kind " + iYA848 : Kind(iMeterKind)[0], f => f.btnCardMgt, f =>
                {
                    frmCardDef frm = (frmCardDef)f;
                    // Index 1 of the card kind list is the setting card.
                    frm.cboCardKind.SelectedIndex = 1;      // setting card
                    frm.btnWriteCard.PerformClick();
                    frm.btnReadCard.PerformClick();
                    foreach (ListViewItem item in frm.lstvCardInfo.Items)
                        aRows.Add(item.Text + "=" + item.SubItems[1].Text);
                });
                // Exactly two messages are shown, one from the write and one from the read.
                Assert.Equal(new[] { m_clsIni.ReadFile("frmCardDef", "Message1"), m_clsIni.ReadFile("frmCardDef", "Message3") }, texts);
                Assert.Contains(m_clsIni.ReadFile("CardKind", "CardKind").Trim() + "=" + m_clsIni.ReadFile("CardKind", "SetCard").Trim(), aRows);
                Assert.Contains(m_clsIni.ReadFile("AccountKind", "AK_SysCode").Trim() + "=7781", aRows);
                // StartsWith, because the form may show the limit 900 with more digits after it.
                Assert.Contains(aRows, r => r.StartsWith(m_clsIni.ReadFile("AccountKind", "AK_LimitAmount").Trim() + "=900"));
                if (iMeterKind == 61)
                    Assert.Contains(aRows, r => r.StartsWith(m_clsIni.ReadFile("AccountKind", "AK_MaxAmount").Trim() + "=9.9"));
            }

            // DA120 (20, T5557Card28): the value card, fifth in its card kind list, is written as kind 6
            File.WriteAllBytes(m_sCard, new byte[0]);
            List<string> aValue = new List<string>();
            AccountMgt(Kind(20)[0], f => f.btnCardMgt, f =>
            {
                frmCardDef frm = (frmCardDef)f;
                // Index 4 is the value card; its first four bytes are checked as 6.
                frm.cboCardKind.SelectedIndex = 4;
                frm.btnWriteCard.PerformClick();
                frm.btnReadCard.PerformClick();
                foreach (ListViewItem item in frm.lstvCardInfo.Items)
                    aValue.Add(item.Text + "=" + item.SubItems[1].Text);
            });
            // The card kind is the Int32 at offset 0, in the machine's byte order.
            Assert.Equal(6, BitConverter.ToInt32(File.ReadAllBytes(m_sCard), 0));
            Assert.Contains(m_clsIni.ReadFile("CardKind", "CardKind").Trim() + "=" + m_clsIni.ReadFile("CardKind", "ValueCard").Trim(), aValue);
        }

        /// <summary>
        /// The central database on the database server, made as on SQL Server: CREATE DATABASE, then
        /// Database/CCMS_Server_DB.sql; returns a connection to it.
        /// </summary>
        private static DbServer CentralDatabase()
        {
            // Connects as a SQL Server client; the server and credentials come from DBOper.
            DbServer clsServer = ServerFactory.CreateA(DbServerType.SqlType);
            // The database is made only when no CCMS_Server_DB.db file is in the CCMS_SQL_DIR
            // folder, so tests after the first reuse it.
            if (!File.Exists(Path.Combine(Environment.GetEnvironmentVariable("CCMS_SQL_DIR"), "CCMS_Server_DB.db")))
            {
                // CREATE DATABASE has to run from master, because the new database does not exist
                // yet.
                clsServer.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, "master", DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                clsServer.ExecuteNoQueryCmd("CREATE DATABASE [CCMS_Server_DB]");
                clsServer.DisconnectDataBase();
                clsServer.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, "CCMS_Server_DB", DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // Runs the whole schema script as one command on the new database.
                clsServer.ExecuteNoQueryCmd(File.ReadAllText(Path.Combine(FileOperate.GetApplicationDir(), "Database", "CCMS_Server_DB.sql")));
                clsServer.DisconnectDataBase();
            }
            // Returns an open connection; the caller disconnects it.
            clsServer.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, "CCMS_Server_DB", DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
            return clsServer;
        }

        [Fact]
        public void CardQuery_SavesMeterReadingsAndExportsToCentralDatabase()
        {
            // Reader 3 is the memory-card reader DCE10 uses.
            int iUserId = Opened(3, 27, "Han Shisi");
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            int iMeterNo = int.Parse(Field("Account", "AC_MeterNo", "AC_Id", sAccount));
            // the sale of the opening stamped at midnight, the start of the export's default range
            m_clsFixture.Operate.UpdateRecord("Detail", "D_HappenDate", m_clsFixture.Operate.ToDbDateTime(DateTime.Today), "D_AccountId", "=", sAccount);

            // a meter-reading card (kind 14) with one record of the meter: 7.50 left, 123.25 in total
            byte[] aCard = new byte[2048];
            // Card kind 14 is the Int32 at offset 4, with one record count in byte 8.
            BitConverter.GetBytes(14).CopyTo(aCard, 4);
            aCard[8] = 1;
            // The meter number goes big-endian into bytes 19 and 20, so the record matches this
            // account's meter.
            aCard[19] = (byte)(iMeterNo >> 8);
            aCard[20] = (byte)iMeterNo;
            // The bytes from 21 to 25 give the 7.50 and 123.25 the read row is checked against
            // below.
            aCard[21] = 0x50;
            aCard[22] = 7;
            aCard[24] = 0x25;
            aCard[25] = 123;
            File.WriteAllBytes(m_sCard, aCard);
            DbServer clsCentral = CentralDatabase();
            try
            {
                List<string> aRow = new List<string>();
                // The script ignores which button opened it and casts to frmCardQuery.
                List<string> texts = AccountMgt(Kind(27)[0], f => f.btnReadCard, f =>     // a button the code keeps hidden
                {
                    frmCardQuery frm = (frmCardQuery)f;
                    frm.btnReadCard.PerformClick();
                    foreach (ListViewItem.ListViewSubItem item in frm.lstCardInfo.Items[0].SubItems)
                        aRow.Add(item.Text);
                    frm.btnSaveCard.PerformClick();
                    // the export group is hidden for every customer (Customer_Base.SetFormView): its button's click
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm.btnExport, new object[] { EventArgs.Empty });
                });
                // Four messages in order, the last one shown twice.
                string[] aMsg = { m_clsIni.ReadFile("frmCardQuery", "Message4"), m_clsIni.ReadFile("frmCardQuery", "Message5"),
                    m_clsIni.ReadFile("frmCardQuery", "Message6"), m_clsIni.ReadFile("frmCardQuery", "Message6") };
                Assert.Equal(aMsg, texts);
                // Columns 0 and 3 to 6: the user name, the meter number padded to five digits, the
                // two readings and the price name.
                Assert.Equal(new[] { "Han Shisi", iMeterNo.ToString("D5"), "7.50", "123.25", Kind(27)[1] }, new[] { aRow[0], aRow[3], aRow[4], aRow[5], aRow[6] });

                string sQuery = Field("QueryDetail", "QD_Id", "QD_AccountId", sAccount);
                Assert.Equal("123.25", Field("QueryDetail", "QD_TotalAmount", "QD_Id", sQuery));
                // The saved reading's start amount is the old code 12 given when the account was
                // opened.
                Assert.Equal("12", Field("QueryDetail", "QD_StartAmount", "QD_Id", sQuery));
                // Saving the reading moves the account's start code to the card's total.
                Assert.Equal("123.25", Field("Account", "AC_StartCode", "AC_Id", sAccount));

                DbOperate clsOperate = ServerFactory.CreateB(clsCentral);
                // The reading and the opening sale of 20 both reach the central database. The
                // export finds the sale because its date was set to midnight today.
                Assert.Equal("123.25", clsOperate.GetFieldValue("QueryDetail", "QD_TotalAmount", "QD_UserId", "=", iUserId.ToString(), ""));
                Assert.Equal("20", clsOperate.GetFieldValue("Detail", "D_ChargeAmount", "D_UserId", "=", iUserId.ToString(), ""));
            }
            finally
            {
                // The connection is closed even when an assertion fails.
                clsCentral.DisconnectDataBase();
            }
        }
    }
}
