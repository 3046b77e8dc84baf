/*
 * Adapts the shared price, account-kind, sale and card forms to one meter type by overriding
 * Meter_Base hooks. Each hook takes a form and does one of four things: rearranges its controls,
 * validates its text, rounds an entity, or builds or shows a CardEntity. All of them read labels,
 * units and messages through the INI reader m_clsIniFile and query tables through m_clsDbOperate,
 * both inherited from Meter_Base. Every CheckText method stops at the first failing rule, shows
 * that rule's message in a MessageBox and returns false. On the card form, the combo order set up
 * in SetViewForm decides the card kind code that GetCardEntity writes and FillView reads back. On
 * the sale form, GetCardEntity builds a kind 1 card, and GetAccountEntity maps a card back to its
 * stored Account row.
 */
using System;
using System.Windows.Forms;
using App.View;
using Bus.Entity;
using Bus.Public;

namespace Bus.Meter
{
    public sealed class Meter_YANew12 : Meter_Base
    {
        //--------------------------------------------------------------
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // The electricity-level and date groups are hidden because this meter uses three price
            // tiers separated by two ton thresholds.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;

            // Turns on the third tier's base and price boxes and the second ton box with their
            // labels. CheckText later requires txtBase3 and parses txtPrice3 and txtTon2, so these
            // controls must be visible for the user to fill them.
            frmPriceDef.grpPrice2.Visible = true;
            frmPriceDef.txtBase3.Visible = true;
            frmPriceDef.lblBase3.Visible = true;
            frmPriceDef.lblBaseUnits3.Visible = true;
            frmPriceDef.txtPrice3.Visible = true;
            frmPriceDef.lblPrice3.Visible = true;
            frmPriceDef.lblPriceUnits3.Visible = true;
            frmPriceDef.txtTon2.Visible = true;
            frmPriceDef.lblTon2.Visible = true;
            frmPriceDef.lblTonUnits2.Visible = true;

            // Every base, price and other unit label gets the trimmed Units12 text, and both ton
            // unit labels get Units2. Each label reads the INI value again on its own call.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // The Y positions are absolute: 50 for grpPrice1, 300 for grpPrice2 and 460 for both
            // buttons. The grpPrice2 height change is relative. A designed height of 400 becomes
            // 250, and a second call on the same form would make it 100.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);

            // The price-length combo is hidden but still gets index 2 selected, so later code that
            // reads it sees a fixed choice. Setting SelectedIndex to 2 throws
            // ArgumentOutOfRangeException if the combo holds fewer than three items.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        //--------------------------------------------------------------
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // The rules run in a fixed order, and the first failure shows its INI message with the
            // limit text appended. double.Parse throws FormatException on blank or non-numeric
            // text, so txtPrice1/2/3 and txtTon1/2 must hold numbers before this runs. Price1 may
            // be zero.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // txtBase2 and txtBase3 are only tested for being non-blank after trimming. They are
            // not parsed or bounded here, and txtBase1 is not checked at all.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            if ((double.Parse(frmPriceDef.txtPrice2.Text) > 99.99))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            if ((double.Parse(frmPriceDef.txtPrice3.Text) > 99.99))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // The ton limits are 999.9, one decimal, matching the F1 rounding of Ton1/Ton2 in
            // FormatEntity. The price limits are 99.99, two decimals, matching the F2 rounding.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // The zero checks come after the upper bounds. For example, "0" in txtPrice2 passes
            // the 99.99 test and is then rejected here with Message31. A negative value passes
            // both tests.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }
        //--------------------------------------------------------------
        public override void FormatEntity(ref PriceEntity clsPrice)
    {
        // Each field is rounded by formatting and re-parsing in the current culture, so the
        // decimal separator round-trips. Examples: Base1 12.3456 → "12.35" → 12.35, and Ton1 12.36
        // → "12.4" → 12.4. Ton fields keep one decimal and all other fields keep two.
        clsPrice.Base1  = double.Parse(clsPrice.Base1.ToString("F2"));
        clsPrice.Base2  = double.Parse(clsPrice.Base2.ToString("F2"));
        clsPrice.Base3  = double.Parse(clsPrice.Base3.ToString("F2"));
        clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
        clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
        clsPrice.Ton1   = double.Parse(clsPrice.Ton1.ToString("F1"));
        clsPrice.Ton2   = double.Parse(clsPrice.Ton2.ToString("F1"));
        clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
        clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
    }

    //--------------------------------------------------------------
    public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
    {
        // The key check matches the box by Name, not by reference. It returns false at the first
        // matching box for which CheckBit reports true. The second argument is 2 for Base and
        // Other boxes and 1 for Ton boxes, the same split as the F2/F1 rounding in FormatEntity.
        // Price boxes and any unlisted box fall through to true.
        if ((frmPriceDef.txtBase1.Name == txtTextBox.Name)
        &&(CheckBit(txtTextBox, 2)))
        {
            return false;
        }

        if ((frmPriceDef.txtBase2.Name == txtTextBox.Name)
            && (CheckBit(txtTextBox, 2)))
        {
            return false;
        }

        if ((frmPriceDef.txtBase3.Name == txtTextBox.Name)
        && (CheckBit(txtTextBox, 2)))
        {
            return false;
        }

        if ((frmPriceDef.txtTon1.Name == txtTextBox.Name)
        && (CheckBit(txtTextBox, 1)))
        {
            return false;
        }

        if ((frmPriceDef.txtTon2.Name == txtTextBox.Name)
        && (CheckBit(txtTextBox, 1)))
        {
            return false;
        }

        if ((frmPriceDef.txtOther1.Name == txtTextBox.Name)
        && (CheckBit(txtTextBox, 2)))
        {
            return false;
        }

        if ((frmPriceDef.txtOther2.Name == txtTextBox.Name)
        && (CheckBit(txtTextBox, 2)))
        {
            return false;
        }

        return true;
    }

    //--------------------------------------------------------------
    public override void SetViewForm(frmAccountDef frmAccountDef)
    {
        // Base setup runs first, so every assignment below overrides what Meter_Base set.
        base.SetViewForm(frmAccountDef);

        // The block combo is cut to a single entry and disabled further down. Whenever an item is
        // selected its index is 0, which CheckText turns into block 1.
        frmAccountDef.cboBlock.Items.Clear();
        frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

        // An AK_Id that has no AccountKind row yet is treated as a new kind. It gets the default
        // limit text "9999", sys code text "7781" with the box left editable, and a name copied
        // from the meter-kind combo. For an existing kind, only the sys code box is locked, and
        // the other fields keep what the form loaded.
        if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
        {
            frmAccountDef.cboMeterNum.Enabled = true;

            frmAccountDef.txtLimitAmount.Text = "9999";

            frmAccountDef.txtSysCode.Enabled = true;
            frmAccountDef.txtSysCode.Text = "7781";
            frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
        }
        else
        {
            frmAccountDef.txtSysCode.Enabled = false;
        }

        // The password, strong-prompt and level boxes are masked with '-' and disabled. Limit,
        // stored amount, weak prompt and over-flat stay editable, each labelled with Units1.
        frmAccountDef.txtSysPsw.Enabled = false;
        frmAccountDef.txtSysPsw.PasswordChar = '-';

        frmAccountDef.cboBlock.Enabled = false;

        frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
        frmAccountDef.txtLimitAmount.Enabled = true;

        frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
        frmAccountDef.txtStoredAmount.Enabled = true;

        frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
        frmAccountDef.txtWeakPrompt.Enabled = true;

        frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
        frmAccountDef.txtOverFlat.Enabled = true;

        frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
        frmAccountDef.txtStrongPrompt.PasswordChar = '-';
        frmAccountDef.txtStrongPrompt.Enabled = false;

        frmAccountDef.lblEleLevelUnits.Text = "";
        frmAccountDef.txtEleLevel.PasswordChar = '-';
        frmAccountDef.txtEleLevel.Enabled = false;

        // The max-amount and meter-number controls end up hidden whichever branch ran above.
        frmAccountDef.lblMaxAmount.Visible = false;
        frmAccountDef.lblMaxAmountUnits.Visible = false;
        frmAccountDef.txtMaxAmount.Visible = false;

        frmAccountDef.cboMeterNum.Visible = false;
        frmAccountDef.lblMeterNum.Visible = false;
    }

    //--------------------------------------------------------------
    public override bool CheckText(frmAccountDef frmAccountDef)
    {
        // These arrays describe a two-condition AccountKind query: AK_MeterId " in " (71) and
        // AK_Block = selected index + 1. The link array puts "and" between the conditions and ""
        // after the last. With the single block selected, index 0 gives AK_Block = 1. With nothing
        // selected, -1 + 1 gives 0.
        string[] strTableNameArray = { "AccountKind" };
        string[] strParaNameArray = { "AK_MeterId", "AK_Block" };
        string[] strParaValueArray = { "(71)", 
                                         (frmAccountDef.cboBlock.SelectedIndex + 1).ToString(), 
                                         };
        string[] strLinkArray = { "and", "" };
        string[] strOperatArray = { " in ", "=" };

        // The duplicate test runs only when txtId has no AccountKind row. Editing an existing kind
        // therefore never collides with its own record. A match shows Message15 and blocks saving.
        if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
        {
            if (m_clsDbOperate.CheckRecord(strTableNameArray, strParaNameArray,
                strOperatArray, strParaValueArray, strLinkArray))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
        }

        // The limit amount may go up to 99999.9, and the stored, weak-prompt and over-flat amounts
        // up to 999.9, all with one decimal to match FormatEntity's F1. double.Parse throws on a
        // blank box.
        if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9",
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9",
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9",
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9",
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        return true;
    }

    //--------------------------------------------------------------
    public override void FormatEntity(ref AccountKindEntity clsAccountKind)
    {
        // The same format-and-reparse rounding to one decimal: 123.44 → "123.4" → 123.4.
        clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
        clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
        clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
        clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
    }

    //--------------------------------------------------------------
    public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
    {
        // Name matching works as in the price form, and all four amount boxes pass 1 to CheckBit.
        // Any other box returns true.
        if ((frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            && (CheckBit(txtTextBox, 1)))
        {
            return false;
        }

        if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            && (CheckBit(txtTextBox, 1)))
        {
            return false;
        }

        if ((frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            && (CheckBit(txtTextBox, 1)))
        {
            return false;
        }

        if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            && (CheckBit(txtTextBox, 1)))
        {
            return false;
        }

        return true;
    }

    //--------------------------------------------------------------
    public override void SetFormView(frmSellDef frmSellDef)
    {
        // ListView.Clear removes both columns and items, so the columns are rebuilt on each call
        // without piling up duplicates. int.Parse throws FormatException if txtUserId is blank or
        // not an integer.
        base.SetFormView(frmSellDef);

        frmSellDef.lstvAccount.Clear();
        int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
        int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

        // Fourteen columns are added, with headers from the Account INI section and amount headers
        // suffixed by a unit. Their order must match the cells added below: the item text followed
        // by 13 subitems, in the same sequence.
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
            m_clsIniFile.ReadFile("Units", "Units1"), 130);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() +
            m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() +
            m_clsIniFile.ReadFile("Units", "Units2"), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() +
            m_clsIniFile.ReadFile("Units", "Units2"), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim()+
            m_clsIniFile.ReadFile("Units", "Units2"), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() +
            m_clsIniFile.ReadFile("Units", "Units2"), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() +
            m_clsIniFile.ReadFile("Units", "Units2"), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() +
            m_clsIniFile.ReadFile("Units", "Units2"), 120);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
        frmSellDef.lstvAccount.Columns.Add(
            m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);


        // Joins UserInfo, Account and Price on these conditions: U_Id = AC_UserId, AC_PriceId =
        // P_Id, P_AccKindId = kind id, U_Id = user id, and AC_Enabled = 1. The first two values
        // are column names and the rest are literals. All links are "and" except the empty one
        // after the last condition. Rows are ordered by U_Id.
        string[] strDisplayArray = { "*" };
        string[] strTableNameArray = { "UserInfo", "Account", "Price" };
        string[] strParaNameArray = { "U_Id", "AC_PriceId", 
                                        "P_AccKindId", "U_Id", "AC_Enabled" };
        string[] strParaValueArray = { "AC_UserId", "P_Id", 
                                         iAccKindId.ToString(), iUserId.ToString(), "1" };
        string[] strLinkStringArray = { "and", "and", "and", "and", "" };
        string[] strOperatArray = { "=", "=", "=", "=", "=" };

        string strOrder = "order by U_Id";

        using(System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(strTableNameArray,
                                                                strDisplayArray,
                                                                strParaNameArray,
                                                                strOperatArray,
                                                                strParaValueArray,
                                                                strLinkStringArray,
                                                                strOrder))
        {
            // Only the first row is shown. Numbers are re-parsed and reformatted: 12.34 → "12.3",
            // meter 42 → "0000042", and dates as yyyy-MM-dd. The brush flag's int goes into Tag
            // and its display name into the item text. The (int) unboxing casts throw
            // InvalidCastException unless these columns come back as Int32.
            if (dbReader.Read())
            {
                ListViewItem clsLvi = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                clsLvi.Tag = (int)dbReader["AC_BrushFlag"];
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                clsLvi.SubItems.Add(DateTime.Parse(dbReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(double.Parse(dbReader["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());
                clsLvi.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dbReader["AC_OverFlat"]).Trim());
                clsLvi.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbReader["AC_Electric"]).Trim());
                clsLvi.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)dbReader["AC_MagneticStatus"]).Trim());

                // When the user already has an account, the device address comes from
                // AC_DeviceAddress and is locked. With no row, the box keeps whatever it held, and
                // CheckText then requires it to be non-blank and at most 9.
                frmSellDef.txtDeviceAddress.Enabled = false;
                frmSellDef.txtDeviceAddress.Text = int.Parse(dbReader["AC_DeviceAddress"].ToString().Trim()).ToString("").Trim();
            }

        }

        // The amount is typed into txtAmount and the amount combo is hidden, so both the money and
        // amount boxes are editable for this meter.
        frmSellDef.txtAmount.Visible = true;
        frmSellDef.txtAmount.Enabled = true;
        frmSellDef.txtMoney.Enabled = true;
        frmSellDef.cboAmount.Visible = false;

        frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        frmSellDef.lblDeviceAddress.Visible = true;
        frmSellDef.txtDeviceAddress.Visible = true;
    }

    //--------------------------------------------------------------
    public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
    {
        // Only card kind 0 counts as a new card. The card form's first combo entry writes 0 in
        // GetCardEntity, and FillView shows 0 as NewCard.
        if (clsCardEntity.m_iCardKind != 0)
        {
            return false;
        }

        return true;
    }

   //--------------------------------------------------------------
        public override bool CheckText(frmSellDef frmSellDef)
    {
        // The rule is that a separator found at an index below length − iDotNum − 1 leaves more
        // than iDotNum digits after it. Both ',' and '.' are tested. For money "12.34", length 5
        // gives threshold 3, and the dot at 2 is rejected. For "12.3", the threshold is 2 and the
        // dot at 2 passes. Text with no separator gives IndexOf −1 and is skipped.
        int iDotNum = 1;
        int iBitNum = frmSellDef.txtMoney.Text.Trim().Length;

        if ((frmSellDef.txtMoney.Text.IndexOf(',') < (iBitNum - iDotNum - 1))
            &&(frmSellDef.txtMoney.Text.IndexOf(',') >= 0))
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") 
                + iDotNum.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        if ((frmSellDef.txtMoney.Text.IndexOf('.') < (iBitNum - iDotNum - 1))
            && (frmSellDef.txtMoney.Text.IndexOf('.') >= 0))
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") 
                + iDotNum.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        // The amount allows two decimals. For "1.234", length 5 gives threshold 2, and the dot at
        // 1 is rejected with Message17. For "1.23", the threshold is 1 and the dot at 1 passes.
        iDotNum = 2;
        iBitNum = frmSellDef.txtAmount.Text.Trim().Length;

        if ((frmSellDef.txtAmount.Text.IndexOf(',') < (iBitNum - iDotNum - 1))
            && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")
                + iDotNum.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        if ((frmSellDef.txtAmount.Text.IndexOf('.') < (iBitNum - iDotNum - 1))
            && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")
                + iDotNum.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        // The limit is AK_LimitAmount of the account kind named in the combo, with the name quoted
        // through ToDbString and "-1" as the last argument. If "-1" is the text that comes back,
        // any non-negative money exceeds it and is rejected.
        double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                                                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                 "-1").Trim());

        if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message20") + dLimitAmount.ToString(),
                "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }


        // The length test uses the untrimmed text, so a box holding only spaces passes it and then
        // makes int.Parse throw. An address above 9 is rejected with Message36 plus "9".
        if (frmSellDef.txtDeviceAddress.Text.Length <= 0)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message38"),
                string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        if (int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()) > 9)
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message36") + "9",
                string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        return true;
    }

    //--------------------------------------------------------------
    public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
    {
        // Builds a user card with kind 1, which FillView shows as UserCard. The written amount and
        // saving number come from the DetailEntity passed in, not from the text boxes, and the
        // meter number comes from the caller.
        CardEntity clsCardEntity = new CardEntity();

        clsCardEntity.m_iMeterNo = iMeterNo;
        clsCardEntity.m_iCardKind = 1;
        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
        // The sys code is looked up by account-kind name. int.Parse throws unless the returned
        // text is an integer.
        clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=",
                                                                            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                             "-1").Trim());

        clsCardEntity.m_iDeviceAddress = int.Parse(frmSellDef.txtDeviceAddress.Text.Trim());

        // The price tiers come from the Price row named in cboPriceKind. If no row is found, the
        // CardEntity price fields keep whatever its constructor set.
        int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());


        using(System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
        {
            if (dbReader.Read())
            {
                clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbReader["P_Price1"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbReader["P_Price2"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbReader["P_Price3"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbReader["P_Ton1"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbReader["P_Ton2"].ToString().Trim());
            }
        }

        return clsCardEntity;
    }

    //--------------------------------------------------------------
    public override int GetNewMeterNo(frmSellDef frmSellDef)
    {
        // A new Random picks 0..24 and multiplies it by 2000, giving 0 to 48000 in steps of 2000.
        // For example, 7 passes 14000. The result is GetMaxValue's AC_MeterNo value for that
        // argument plus one.
        Random rd = new Random();
        int iValue = rd.Next(25) * 2000;

        return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;
    }

    //--------------------------------------------------------------
    public override double CardLeave(frmSellDef frmSellDef)
    {
        // The card balance equals the money typed on the sale form. double.Parse throws if
        // txtMoney is blank.
        return double.Parse(frmSellDef.txtMoney.Text.Trim());
    }

    //--------------------------------------------------------------
    public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
    {
        // The steps must run in this order. First the user id is found from the enabled account
        // with this meter number. The join then uses that user id to get AC_Id and P_Id. AC_Id
        // loads the full stored row. Finally, card readings override the row when the return flag
        // is 1.
        AccountEntity clsAccountEntity = new AccountEntity();

        using(System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                                    "and AC_Enabled = 1"))
        {
            // With no enabled account for the meter, UserId becomes -1. The join below then
            // filters on U_Id = -1, and its result falls back to whatever GetFieldValue gives for
            // "-1".
            if (dbReader.Read())
            {
                clsAccountEntity.UserId = int.Parse(dbReader["AC_UserId"].ToString());
            }
            else
            {
                clsAccountEntity.UserId = -1;
            }
        }

        string[] strTableNameArray = { "UserInfo", "Account", "Price" };
        string[] strParaNameArray = { "U_Id", "AC_PriceId", 
                                        "P_AccKindId", "U_Id", "AC_Enabled" };
        string[] strParaValueArray = { "AC_UserId", "P_Id", 
                                         iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
        string[] strLinkStringArray = { "and", "and", "and", "and", "" };
        string[] strOperatArray = { "=", "=", "=", "=", "=" };

        // This is the same join as in SetFormView, queried twice to pull AC_Id and then P_Id, each
        // with "-1" as the last argument. int.Parse needs integer text from both calls.
        clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableNameArray, "AC_Id",
                                        strParaNameArray, strOperatArray, strParaValueArray,
                                        strLinkStringArray, "-1"));

        clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableNameArray, "P_Id",
                                        strParaNameArray, strOperatArray, strParaValueArray,
                                        strLinkStringArray, "-1"));
        clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

        // The stored Account row becomes the baseline for every field. Its (int) casts need Int32
        // columns, and DateTime.Parse and double.Parse need parseable text.
        using(System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(),
                                    "order by AC_Id"))
        {
            if (dbReader.Read())
            {
                clsAccountEntity.OverFlat = (int)dbReader["AC_OverFlat"];
                clsAccountEntity.Electric = (int)dbReader["AC_Electric"];
                clsAccountEntity.MagneticStatus = (int)dbReader["AC_MagneticStatus"];
                clsAccountEntity.BrushDate = DateTime.Parse(dbReader["AC_BrushDate"].ToString());
                clsAccountEntity.TotalAmount = double.Parse(dbReader["AC_TotalAmount"].ToString());
                clsAccountEntity.UserAmount = double.Parse(dbReader["AC_UserAmount"].ToString());
                clsAccountEntity.UserAmount1 = double.Parse(dbReader["AC_UserAmount1"].ToString());
                clsAccountEntity.UserAmount2 = double.Parse(dbReader["AC_UserAmount2"].ToString());
                clsAccountEntity.UserAmount3 = double.Parse(dbReader["AC_UserAmount3"].ToString());
                clsAccountEntity.UserAmount4 = double.Parse(dbReader["AC_UserAmount4"].ToString());
                clsAccountEntity.UserAmount5 = double.Parse(dbReader["AC_UserAmount5"].ToString());
                clsAccountEntity.Enabled = (int)dbReader["AC_Enabled"];
                clsAccountEntity.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                clsAccountEntity.StartCode = double.Parse(dbReader["AC_StartCode"].ToString());
                clsAccountEntity.DeviceAddress = (int)dbReader["AC_DeviceAddress"];
            }
        }

        // A return flag of 1 means the card carries meter readings. Those readings replace the
        // stored values and the card balance becomes 0.0. For any other flag, the stored readings
        // stay and the card balance is the amount written to the card.
        clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

        if (clsAccountEntity.BrushFlag == 1)
        {
            clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
            clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
            clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
            clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
            clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
            clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
            clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
            clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
            clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
            clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
            clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;

            clsAccountEntity.CardLeave = 0.0;
        }
        else
        {
            clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
        }

        return clsAccountEntity;
    }

    //--------------------------------------------------------------
    public override void SetViewForm(frmCardDef frmCardDef)
    {
        // Base setup runs first, then this meter's additions.
        base.SetViewForm(frmCardDef);

        frmCardDef.lblPriceKind.Visible = true;
        frmCardDef.cboPriceKind.Visible = true;

        // nudCheckCount is reused for the device address, with a new label and a range of 0..9.
        // GetCardEntity copies its value into m_iDeviceAddress. The card list moves down 25 pixels
        // from its current spot to make room.
        frmCardDef.nudCheckCount.Visible = true;
        frmCardDef.lblCheckCount.Visible = true;
        frmCardDef.lblCheckCount.Text = "表地址编号";
        frmCardDef.nudCheckCount.Maximum = (int)9;
        frmCardDef.nudCheckCount.Minimum = (int)0;

        frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,
                                                frmCardDef.lstvCardInfo.Location.Y + 25);

        // The six entries must stay in this order. GetCardEntity maps indices 0..5 to codes 0, 2,
        // 3, 4, 6 and 7, and CheckText treats index 1 as SetCard.
        frmCardDef.cboCardKind.Items.Clear();
        frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
        frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
        frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
        frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
        frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
        frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

        // After six Adds the count is 6, so the first entry is always selected here.
        if (frmCardDef.cboCardKind.Items.Count > 0)
        {
            frmCardDef.cboCardKind.SelectedIndex = 0;
        }

        // The price combo lists the P_Name of every Price row for this account kind, ordered by
        // P_Id. PriceEntityCtr.NameToId later turns the chosen name back into an id.
        int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

        frmCardDef.cboPriceKind.Items.Clear();
        using(System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(),
                                "order by P_Id"))
        {
            while (dbReader.Read())
            {
                frmCardDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
            }
        }
    }

    //--------------------------------------------------------------
    public override bool CheckText(frmCardDef frmCardDef)
    {
        // SetCard (index 1) needs a price kind, because its tiers are written onto the card. Other
        // card kinds may leave the price empty.
        if ((frmCardDef.cboCardKind.SelectedIndex == 1)
            && (frmCardDef.cboPriceKind.SelectedIndex < 0))
        {
            MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        // A device address above 9 is rejected. The Maximum of 9 set in SetViewForm already bounds
        // the control as well. This message text is a literal, not read from INI.
        if (double.Parse(frmCardDef.nudCheckCount.Value.ToString()) > 9.0)
        {
            MessageBox.Show("子表号输入不能大于9",
                            "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return false;
        }

        return true;
    }

    //--------------------------------------------------------------
    public override CardEntity GetCardEntity(frmCardDef frmCardDef)
    {
        // Every card kind gets system and time parameters. The system fields are read from
        // AccountKind by id with "-1" as the last argument, and int.Parse and double.Parse throw
        // on non-numeric text.
        CardEntity clsCardEntity = new CardEntity();

        int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

        clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
        clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(),
                                                                            "-1").Trim());
        clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(),
                                                                            "-1").Trim());
        clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(),
                                                                            "-1").Trim());
        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(),
                                                                            "-1").Trim());
        clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(),
                                                                            "-1").Trim());

        // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers are
        // combined into one moment.
        clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
        clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
        clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
        clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
        clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
        clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

        // The decimal value is converted to a string, then a double, then an int: 3 → "3" → 3.0 →
        // 3.
        clsCardEntity.m_iDeviceAddress = (int)double.Parse(frmCardDef.nudCheckCount.Value.ToString());

        // Combo index maps to card kind as 0→0, 1→2, 2→3, 3→4, 4→6 and 5→7. No selection (-1)
        // gives -1, which FillView shows as unknown. Codes 1 and 5 never come from here, and the
        // sale form's GetCardEntity is the one that writes 1.
        switch (frmCardDef.cboCardKind.SelectedIndex)
        {
            case 0:
                clsCardEntity.m_iCardKind = 0;
                break;
            case 1:
                clsCardEntity.m_iCardKind = 2;
                break;
            case 2:
                clsCardEntity.m_iCardKind = 3;
                break;
            case 3:
                clsCardEntity.m_iCardKind = 4;
                break;
            case 4:
                clsCardEntity.m_iCardKind = 6;
                break;
            case 5:
                clsCardEntity.m_iCardKind = 7;
                break;
            default:
                clsCardEntity.m_iCardKind = -1;
                break;
        }

        // With no price chosen, the id stays -1 and the query runs with P_Id = -1. Prices are read
        // for every card kind, not only SetCard.
        int iPriceId = -1; 

        if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
        {
            iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
        }

        using(System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
        {
            if (dbReader.Read())
            {
                clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbReader["P_Ton1"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbReader["P_Ton2"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbReader["P_Price1"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbReader["P_Price2"].ToString().Trim());
                clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbReader["P_Price3"].ToString().Trim());
            }
        }

        return clsCardEntity;
    }

        //--------------------------------------------------------------
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
    {
        // The list is cleared and rebuilt with one name/value row per field. The first row always
        // shows the card kind.
        ListViewItem clsLvi;
        frmCardDef.lstvCardInfo.Items.Clear();

        switch (clsCardEntity.m_iCardKind)
        {
            case 0:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());

                break;
            case 1:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());

                break;
            // SetCard shows the sys code padded with D4 (781 → "0781") and the four system amounts
            // with F1 and Units1. It then alternates price and ton rows. Prices use F2 and carry
            // P_Base labels. Tons use F0 with Units2, so a stored 12.4 shows as "12".
            case 2:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                break;
            // Clear and check cards show only their kind and the sys code.
            case 3:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                break;
            case 4:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                break;
            // Value cards likewise show only their kind and the sys code.
            case 6:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                break;
            // The time card adds six date and time rows, each labelled from Units21..Units26 and
            // printed without padding, so March shows as "3".
            case 7:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                clsLvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());

                break;
            // Any other code, including -1 from no selection and 5, is shown as an unknown card.
            default:
                clsLvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                clsLvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());

                break;
        }
    }

    //--------------------------------------------------------------
    public override string GetUnits()
    {
        // Returns the trimmed Units2 text, the same unit used for the ton labels and the sale
        // form's amount label.
        return (m_clsIniFile.ReadFile("Units", "Units2").Trim());
    }

    //--------------------------------------------------------------
    public override string FormatAmount(double dValue)
    {
        // Always two decimals in the current culture: 3.456 → "3.46", 5 → "5.00".
        return (dValue.ToString("F2"));
    }
}

}
