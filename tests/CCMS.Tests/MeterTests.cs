using System;
using System.Collections.Generic;
using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using Bus.Meter;
using Bus.Public;
using Xunit;

namespace CCMS.Tests
{
    /// <summary>
    /// The meters as AccountDefCtr (account-kind dialog) and SellDefCtr (sales counter) call them, picked
    /// by MeterFactoty.Create(AK_MeterId), for three card families: YANew1 (52), QC1200 (34), YJ1800 (37).
    /// </summary>
    [Collection("Database")]
    public sealed class MeterTests
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly IniFile m_clsIni = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
        // Each meter allows one account kind per card block, so a kind is defined once per meter kind.
        private static readonly Dictionary<int, string> s_kinds = new Dictionary<int, string>();

        public MeterTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
        }

        /// <summary>The account-kind dialog as AccountDefCreateCtr fills it for the meter kind.</summary>
        private static frmAccountDef AccountForm(Meter_Base clsMeter, int iId)
        {
            frmAccountDef frm = new frmAccountDef();
            frm.txtId.Text = iId.ToString();
            // The chained assignment sets all four boxes to "0".
            frm.txtLimitAmount.Text = frm.txtStoredAmount.Text = frm.txtWeakPrompt.Text = frm.txtOverFlat.Text = "0";
            frm.txtStrongPrompt.Text = frm.txtEleLevel.Text = frm.txtMaxAmount.Text = "0";
            // Kinds share this system password and code. AccountKind_WithoutSystemPassword clears
            // the password to be refused.
            frm.txtSysPsw.Text = "87654321";
            frm.txtSysCode.Text = "7781";
            frm.cboSerialPort.SelectedIndex = 0;
            // The meter adapts the form before cboBlock is set, so the block chosen is the one
            // GetSubMeterNo gives.
            clsMeter.SetViewForm(frm);
            frm.cboBlock.SelectedIndex = clsMeter.GetSubMeterNo();
            return frm;
        }

        /// <summary>An account kind (limit 500) and its price (2.35), defined through the meter; returns the names.</summary>
        private string[] Kind(int iMeterKindId)
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            // xUnit builds a new instance for every test, so the cache is static in order to
            // outlive one test.
            if (!s_kinds.ContainsKey(iMeterKindId))
            {
                Meter_Base clsMeter = MeterFactoty.Create(iMeterKindId);
                int iId = (int)clsOperate.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
                frmAccountDef frm = AccountForm(clsMeter, iId);
                frm.txtName.Text = "Kind " + iId;
                frm.txtLimitAmount.Text = "500";
                Assert.True(clsMeter.CheckText(frm));

                AccountKindEntity clsKind = new AccountKindEntity();
                clsKind.Id = iId;
                clsKind.MeterId = iMeterKindId;
                clsKind.Name = frm.txtName.Text;
                // Block is 1-based while the combo index is 0-based, so index 0 gives block 1.
                clsKind.Block = frm.cboBlock.SelectedIndex + 1;
                clsKind.LimitAmount = double.Parse(frm.txtLimitAmount.Text);
                clsKind.SysCode = int.Parse(frm.txtSysCode.Text);
                clsKind.SysPsw = int.Parse(frm.txtSysPsw.Text);
                clsMeter.FormatEntity(ref clsKind);
                AccountKindEntityCtr.Insert(clsKind);

                PriceEntity clsPrice = new PriceEntity();
                clsPrice.Id = (int)clsOperate.GetMaxValue("Price", "P_Id", 0) + 1;
                clsPrice.Name = "Price " + clsPrice.Id;
                clsPrice.Price1 = 2.35;
                clsPrice.AccKindId = iId;
                clsPrice.Enabled = 1;
                PriceEntityCtr.Insert(clsPrice);
                // Both names are kept in one string split on "\n" below, so neither name may
                // contain a newline.
                s_kinds[iMeterKindId] = clsKind.Name + "\n" + clsPrice.Name;
            }
            return s_kinds[iMeterKindId].Split('\n');
        }

        /// <summary>The sales counter with the account kind and price chosen and the amount typed in.</summary>
        private frmSellDef SellForm(int iMeterKindId, string sAmount, out Meter_Base clsMeter)
        {
            string[] sNames = Kind(iMeterKindId);
            frmSellDef frm = new frmSellDef();
            frm.cboAccountKind.Items.Add(sNames[0]);
            frm.cboAccountKind.SelectedIndex = 0;
            frm.cboPriceKind.Items.Add(sNames[1]);
            frm.cboPriceKind.SelectedIndex = 0;
            frm.txtAmount.Text = sAmount;
            DbOperate clsOperate = m_clsFixture.Operate;
            // The meter is found by the kind's name, as the sales counter does. Kind names
            // therefore have to be unique.
            clsMeter = MeterFactoty.Create(int.Parse(clsOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                clsOperate.ToDbString(frm.cboAccountKind.Text.Trim()), "-1")));
            return frm;
        }

        /// <summary>
        /// iBlock selects the meter parameter set. For example, kind 34 writes block 3, so its
        /// amount is in m_clsMeterPara3.
        /// </summary>
        [Theory]
        [InlineData(52, 1)]
        [InlineData(34, 3)]
        [InlineData(37, 1)]
        public void SaleCard_CarriesAmountMeterNoAndPrice(int iMeterKindId, int iBlock)
        {
            Meter_Base clsMeter;
            frmSellDef frm = SellForm(iMeterKindId, "120.5", out clsMeter);
            Assert.True(clsMeter.CheckText(frm));

            DetailEntity clsDetail = new DetailEntity();
            clsDetail.ChargeAmount = double.Parse(frm.txtAmount.Text);
            clsDetail.SavingNo = 1;
            // 20417 is the meter number the card must carry, as asserted below.
            CardEntity clsCard = clsMeter.GetCardEntity(frm, clsDetail, 20417);

            Assert.Equal(1, clsCard.m_iCardKind);
            Assert.Equal(20417, clsCard.m_iMeterNo);
            MeterParaEntity[] clsParas = { clsCard.m_clsMeterPara1, clsCard.m_clsMeterPara2, clsCard.m_clsMeterPara3 };
            Assert.Equal(120.5, clsParas[iBlock - 1].m_clsWritePara.m_dAmount);
            Assert.Equal(2.35, clsCard.m_clsPricePara.m_dPrice1);
        }

        [Theory]
        [InlineData(52)]
        [InlineData(34)]
        [InlineData(37)]
        public void Sale_AboveTheKindsLimit_IsRefused(int iMeterKindId)
        {
            Meter_Base clsMeter;
            frmSellDef frm = SellForm(iMeterKindId, "500.5", out clsMeter);
            // Dialogs collects the message boxes shown while it lives, and Last is the most recent
            // one.
            using (Dialogs clsDialogs = new Dialogs())
            {
                Assert.False(clsMeter.CheckText(frm));
                // 500.5 exceeds the kind's limit of 500, and the message ends with that limit.
                Assert.Equal(m_clsIni.ReadFile("frmSellDef", "Message19") + "500", clsDialogs.Last);
            }
        }

        // YANew7 (66) and YC830 (36) put money on the card, and their limit is money: 500.5 for 1 t is refused.
        [Theory]
        [InlineData(66)]
        [InlineData(36)]
        public void Sale_MoneyAboveTheKindsLimit_IsRefused(int iMeterKindId)
        {
            Meter_Base clsMeter;
            frmSellDef frm = SellForm(iMeterKindId, "1", out clsMeter);
            // The amount of 1 stays within the limit, so only the money of 500.5 can cause the
            // refusal.
            frm.txtMoney.Text = "500.5";
            using (Dialogs clsDialogs = new Dialogs())
            {
                Assert.False(clsMeter.CheckText(frm));
                Assert.Equal(m_clsIni.ReadFile("frmSellDef", "Message19") + "500", clsDialogs.Last);
            }
        }

        [Fact]
        public void AccountKind_WithoutSystemPassword_IsRefused()
        {
            Meter_Base clsMeter = MeterFactoty.Create(34);
            frmAccountDef frm = AccountForm(clsMeter, (int)m_clsFixture.Operate.GetMaxValue("AccountKind", "AK_Id", 0) + 1);
            frm.cboBlock.SelectedIndex = 0;
            frm.txtName.Text = "No password";
            // The kind would otherwise pass, so the only fault is the empty system password.
            frm.txtSysPsw.Text = "";
            using (Dialogs clsDialogs = new Dialogs())
            {
                Assert.False(clsMeter.CheckText(frm));
                Assert.Equal(m_clsIni.ReadFile("frmAccountDef", "Message13"), clsDialogs.Last);
            }
        }
    }
}
