using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using App.Controller;
using App.View;
using Brametia.DBServer;
using Brametia.Files;
using System.Linq;
using Bus.Card;
using Bus.Entity;
using Bus.Public;
using Microsoft.Win32;
using Xunit;

namespace CCMS.Tests
{
    [Collection("Database")]
    public sealed class SellTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly IniFile m_clsIni = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
        private readonly string m_sCard;
        private readonly object m_oReader;
        private static readonly Dictionary<int, string[]> s_kinds = new Dictionary<int, string[]>();

        public SellTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
            m_sCard = Path.Combine(clsFixture.Folder, "card-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CCMS_CARD", m_sCard);
            using (RegistryKey clsKey = Registry.LocalMachine.CreateSubKey(FileOper.RegKeyName))
                m_oReader = clsKey.GetValue("ReaderKind");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CCMS_CARD", null);
            using (RegistryKey clsKey = Registry.LocalMachine.CreateSubKey(FileOper.RegKeyName))
                if (m_oReader == null) clsKey.DeleteValue("ReaderKind", false); else clsKey.SetValue("ReaderKind", m_oReader);
        }

        private string Msg(string sKey)
        {
            return m_clsIni.ReadFile("frmSellDef", sKey).Trim();
        }

        /// <summary>An account kind of the meter kind and its price, defined as the program does; returns their names.</summary>
        private string[] Kind(int iMeterKindId)
        {
            if (s_kinds.ContainsKey(iMeterKindId)) return s_kinds[iMeterKindId];
            AccountDefCreateCtr clsKind = new AccountDefCreateCtr();
            clsKind.AccountKindDef.Show();
            clsKind.AccountKindDef.cboMeterKind.SelectedItem = MeterKindEntityCtr.IdToName(iMeterKindId);
            string sName = "Kind " + clsKind.AccountKindDef.txtId.Text;
            clsKind.AccountKindDef.txtName.Text = sName;
            clsKind.AccountKindDef.txtLimitAmount.Text = "900";
            string sPrice = "Price " + sName;
            using (Dialogs d = new Dialogs())
            {
                d.OnForm = f =>
                {
                    frmPriceDef frm = f as frmPriceDef;
                    if (frm == null || frm.txtName.Text.Length > 0) return false;
                    frm.txtName.Text = sPrice;
                    frm.txtBase1.Text = "2.5";
                    frm.txtPrice1.Text = "2.5";
                    frm.BeginInvoke((Action)frm.btnOk.PerformClick);
                    return true;
                };
                clsKind.AccountKindDef.btnOk.PerformClick();
                Assert.True(PriceEntityCtr.NameToId(sPrice) > 0, string.Join("|", d.Texts));
            }
            return s_kinds[iMeterKindId] = new[] { sName, sPrice };
        }

        /// <summary>A registered user (not yet opened) in an area of their own; returns the id.</summary>
        private int User(string sName)
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            AreaEntity clsArea = new AreaEntity();
            clsArea.Id = (int)clsOperate.GetMaxValue("Area", "A_Id", 0) + 1;
            clsArea.Name = "Area " + clsArea.Id;
            clsArea.Parent = 0;
            AreaEntityCtr.Insert(clsArea);
            UserInfoEntity clsUser = new UserInfoEntity();
            clsUser.Id = (int)clsOperate.GetMaxValue("UserInfo", "U_Id", 0) + 1;
            clsUser.Name = sName;
            clsUser.Address = "Room " + clsUser.Id;
            clsUser.Phone = clsUser.Paperwork = clsUser.Remark = "";
            clsUser.AreaId = clsArea.Id;
            clsUser.Status = 1;
            UserInfoEntityCtr.Insert(clsUser);
            return clsUser.Id;
        }

        /// <summary>
        /// The Charge management screen as MainCtr opens it (m_Typee 2), the user found by id and
        /// selected; the dialog the button opens is driven by the script, then closed.
        /// </summary>
        private List<string> Sell(int iUserId, Func<frmSellMgt, ToolStripItem> button, Action<frmSellDef> script)
        {
            SellMgtCtr clsSellMgt = new SellMgtCtr();
            clsSellMgt.SellMgtForm.Show();
            using (Dialogs d = new Dialogs())
            {
                if (iUserId > 0)
                {
                    clsSellMgt.SellMgtForm.cboField.SelectedIndex = 0;
                    clsSellMgt.SellMgtForm.txtValue.Text = iUserId.ToString();
                    clsSellMgt.SellMgtForm.btnQuery.PerformClick();
                    clsSellMgt.SellMgtForm.lstvUser.Items[0].Selected = true;
                }
                bool bDone = false;
                d.OnForm = f =>
                {
                    frmSellDef frm = f as frmSellDef;
                    if (frm == null || bDone) return false;
                    bDone = true;
                    frm.BeginInvoke((Action)(() => { script(frm); frm.Close(); }));
                    return true;
                };
                button(clsSellMgt.SellMgtForm).PerformClick();
                clsSellMgt.SellMgtForm.Close();
                Assert.True(bDone, string.Join("|", d.Texts));
                return d.Texts;
            }
        }

        /// <summary>Types the text into the box: the text, then the key-up the form reacts to.</summary>
        private static void Type(TextBox txt, string sText)
        {
            txt.Text = sText;
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(txt, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        private void ReaderKind(int iKind)
        {
            RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", iKind.ToString());
        }

        /// <summary>Opens the user's account on a blank card through Charge management; returns the messages.</summary>
        private List<string> Open(int iUserId, string[] aKind, string sAmount)
        {
            File.WriteAllBytes(m_sCard, new byte[0]);
            return Sell(iUserId, f => f.btnAccount, frm =>
            {
                frm.cboAccountKind.SelectedItem = aKind[0];
                frm.txtOldCode.Text = "12";
                Type(frm.txtAmount, sAmount);
                frm.btnWrite.PerformClick();
            });
        }

        /// <summary>The meter takes the card: it sets the return flag (an Int32 at iOffset of the card).</summary>
        private void Meter(int iOffset)
        {
            using (FileStream fs = new FileStream(m_sCard, FileMode.Open))
            {
                fs.Position = iOffset;
                fs.Write(BitConverter.GetBytes(1), 0, 4);
            }
        }

        private CardEntity Card(int iSysId)
        {
            CardEntity clsCard = new CardEntity();
            Assert.True(CardFactory.Create(iSysId).ReadCardData(ref clsCard));
            return clsCard;
        }

        private string Field(string sTable, string sField, string sWhere, object oValue)
        {
            return m_clsFixture.Operate.GetFieldValue(sTable, sField, sWhere, "=", oValue.ToString(), "");
        }

        [Fact]
        public void Account_OpensAccountAndWritesFirstCard()
        {
            ReaderKind(0);
            string[] aKind = Kind(1);
            int iUserId = User("Zhao Yi");
            Assert.Equal(Msg("Message14"), Open(iUserId, aKind, "20").Last());

            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            Assert.Equal(aKind[1], PriceEntityCtr.IdToName(int.Parse(Field("Account", "AC_PriceId", "AC_Id", sAccount))));
            Assert.Equal("2", Field("UserInfo", "U_Status", "U_Id", iUserId));
            Assert.Equal("13", Field("Detail", "D_KindId", "D_AccountId", sAccount));
            Assert.Equal("20", Field("Detail", "D_ChargeAmount", "D_AccountId", sAccount));
            Assert.Equal("50", Field("Detail", "D_ChargeMoney", "D_AccountId", sAccount));
            CardEntity clsCard = Card(43);
            Assert.Equal(1, clsCard.m_iCardKind);
            Assert.Equal(Field("Account", "AC_MeterNo", "AC_Id", sAccount), clsCard.m_iMeterNo.ToString());
            Assert.Equal(20, clsCard.m_clsMeterPara1.m_clsWritePara.m_dAmount);

            // the user's card is not blank: a second user can't open on it
            int iOther = User("Qian Er");
            List<string> texts = Sell(iOther, f => f.btnAccount, frm =>
            {
                frm.txtOldCode.Text = "0";
                Type(frm.txtAmount, "10");
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message9"), texts.Last());
            Assert.Equal("", Field("Account", "AC_Id", "AC_UserId", iOther));
        }

        [Fact]
        public void Charge_ReadsCardAndSellsTopUp()
        {
            ReaderKind(0);
            string[] aKind = Kind(1);
            int iUserId = User("Sun San");
            Open(iUserId, aKind, "20");
            Meter(92);
            List<string> texts = Sell(0, f => f.btnCharge, frm =>
            {
                frm.btnRead.PerformClick();
                Assert.Equal(iUserId, int.Parse(frm.txtUserId.Text));
                Type(frm.txtAmount, "30");
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message26"), texts.Last());
            string sAccount = Field("Account", "AC_Id", "AC_UserId", iUserId);
            string sDetail = m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L).ToString();
            Assert.Equal(sAccount, Field("Detail", "D_AccountId", "D_Id", sDetail));
            Assert.Equal("14", Field("Detail", "D_KindId", "D_Id", sDetail));
            Assert.Equal("30", Field("Detail", "D_ChargeAmount", "D_Id", sDetail));
            Assert.Equal("75", Field("Detail", "D_ChargeMoney", "D_Id", sDetail));
            Assert.Equal(30, Card(43).m_clsMeterPara1.m_clsWritePara.m_dAmount);
        }
    
        [Fact]
        public void Charge_CardOfAnotherUserOrBlacklistedUser_Refused()
        {
            ReaderKind(0);
            string[] aKind = Kind(1);
            int iOther = User("Zhou Wu");
            Open(iOther, aKind, "10");
            byte[] aOtherCard = File.ReadAllBytes(m_sCard);
            int iUserId = User("Li Si");
            Open(iUserId, aKind, "10");
            Meter(92);
            string sDetails = m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L).ToString();

            // the card is read, then another user's card lies on the reader when writing
            byte[] aCard = File.ReadAllBytes(m_sCard);
            List<string> texts = Sell(0, f => f.btnCharge, frm =>
            {
                frm.btnRead.PerformClick();
                Type(frm.txtAmount, "30");
                File.WriteAllBytes(m_sCard, aOtherCard);
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message23"), texts.Last());

            File.WriteAllBytes(m_sCard, aCard);
            m_clsFixture.Operate.UpdateRecord("UserInfo", "U_Status", "5", "U_Id", "=", iUserId.ToString());
            texts = Sell(0, f => f.btnCharge, frm =>
            {
                frm.btnRead.PerformClick();
                Type(frm.txtAmount, "30");
                frm.btnWrite.PerformClick();
            });
            Assert.Equal(Msg("Message48"), texts.Last());
            Assert.Equal(sDetails, m_clsFixture.Operate.GetMaxValue("Detail", "D_Id", 0L).ToString());
            Assert.Equal(10, Card(43).m_clsMeterPara1.m_clsWritePara.m_dAmount);
        }
    }
}
