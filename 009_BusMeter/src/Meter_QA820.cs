/*
 * Adapts the shared meter screens and card data to one prepaid meter family, whose account kinds
 * carry meter ids 5 to 8 in the AccountKind table. Each override does one of three things: it
 * shapes a WinForms form by hiding, relabelling and prefilling controls with text from
 * m_clsIniFile; it validates that form and shows a message box at the first failure; or it
 * converts between database rows and CardEntity objects. Sales use fixed top-up amounts. m_iAmount
 * lists the fifteen allowed amounts and GetLevel maps an amount back to its index, so a card
 * carries a level rather than an amount, and GetAccountEntity turns that level back into an
 * amount. Several queries reuse the same join of UserInfo, Account, Price and AccountKind, written
 * as parallel arrays of field, operator, value and joining word. Each card payload addresses one
 * of four meter parameter slots, chosen by the AK_Block value of the account kind.
 */
using System;
using Bus.Public;
using Bus.Entity;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// Every public member overrides Meter_Base. Captions, units and messages are read through the
    /// inherited m_clsIniFile by section and key, and all queries go through the inherited
    /// m_clsDbOperate.
    /// </summary>
    public sealed class Meter_QA820 : Meter_Base
    {
        /// <summary>
        /// Allowed top-up amounts in ascending order. The index of an amount is the level written
        /// to a card, so position matters: level 7 means 50 and level 14 means 600. GetLevel must
        /// stay the exact inverse of this array, and the sale combo is filled from it in the same
        /// order.
        /// </summary>
        private int[] m_iAmount;

        public Meter_QA820()
        {
            // Fifteen entries with indices 0 to 14. SetFormView loops exactly 15 times over them,
            // so the entry count and that loop bound must change together.
            m_iAmount = new int[] { 0, 1, 5, 10, 20, 30, 40, 50, 80, 100, 200, 300, 400, 500, 600};
        }

        /// <summary>
        /// Inverse of m_iAmount: returns the index of an amount in that array, so 80 gives 8 and
        /// 600 gives 14. Any amount not in the list, such as 25 or 700, gives -1. Callers that
        /// later index m_iAmount with the result therefore need the amount to be one of the fifteen
        /// presets.
        /// </summary>
        private int GetLevel(int iAmount)
        {
            switch (iAmount)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 5:
                    return 2;
                case 10:
                    return 3;
                case 20:
                    return 4;
                case 30:
                    return 5;
                case 40:
                    return 6;
                case 50:
                    return 7;
                case 80:
                    return 8;
                case 100:
                    return 9;
                case 200:
                    return 10;
                case 300:
                    return 11;
                case 400:
                    return 12;
                case 500:
                    return 13;
                case 600:
                    return 14;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Reduces the price form to a single flat price. The second price group, the date group
        /// and the level group are hidden, the remaining group and the buttons move up to close the
        /// gap, and every unit label shows the same Units13 text.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false ;
            frmPriceDef.grpEleLevel.Visible = false ;

            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();

            // Only the Y coordinate changes; X is taken from each control's current location, so
            // horizontal positions set elsewhere are kept.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The hidden length combo is still set to its first entry, so code that reads it finds
            // a selection rather than index -1.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Accepts any price up to and including 999.99; 1000 fails with Message5 followed by the
        /// limit text. double.Parse throws rather than returning false when the box holds
        /// non-numeric or empty text, so the text must already be a number.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5")
                    + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds the four price values to two decimals by a string round trip: 3.14159 becomes
        /// "3.14" and then 3.14. ToString and double.Parse both use the current culture, so the
        /// round trip stays consistent whatever the decimal separator.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// Decides per text box whether a key is accepted. For the base box and the two other-price
        /// boxes it returns false when CheckBit reports true with 2 as the second argument,
        /// matching the two decimals kept by FormatEntity. Every other box of the form, including
        /// txtPrice1, always returns true. Boxes are matched by Name, not by reference.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if ((frmPriceDef.txtBase1.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            else if ((frmPriceDef.txtOther1.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            else if ((frmPriceDef.txtOther2.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Sets up the account kind form for this meter family after the base setup has run, so the
        /// assignments here take precedence over anything the base put on the same controls.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Four block choices are added in order, so combo index 0 to 3 stands for block 1 to
            // 4; CheckText converts with SelectedIndex + 1.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // The system password is shared across the family. The AccountKind row with the lowest
            // AK_Id among meter ids 5 to 8 supplies it, shown as eight digits (1234 becomes
            // "00001234"), masked and locked. If no such row exists yet, an editable default is
            // offered in clear text, and the kind that ends up with the lowest id then supplies
            // the password to later kinds.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("AccountKind", "*",
                "AK_MeterId", " in ", "(5,6,7,8)", "order by AK_Id"))
            {
                if (clsDataReader.Read() == true)
                {
                    frmAccountDef.txtSysPsw.Text = ((int)clsDataReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    // A PasswordChar of '\0' turns masking off, so the default password is
                    // readable while it can still be changed.
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // An AK_Id that already exists means an edit, so the block is locked and the kind
            // keeps its block. A new id gets an editable block, a default limit and system code,
            // and a name copied from the meter kind combo. The uniqueness test on the block in
            // CheckText also runs only for new ids.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()) == true)
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // All four editable amount fields are labelled with the Units3 unit, the same unit
            // GetUnits returns for this family.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            // Strong prompt and level are disabled and masked with '-', so any value they hold
            // shows only as dashes and cannot be edited.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.txtSysCode.Enabled = true;

            // The meter number combo, emptied above, is also hidden along with its label.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account kind form in a fixed order and stops at the first failure with its
        /// matching message. It returns true only when every check passes.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Block uniqueness is tested only for a new AK_Id. If any kind with meter id 5 to 8
            // already uses the chosen block, the save is refused with Message15. For example,
            // combo index 3 is sent as block "4", and the two conditions are joined by "and".
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()) == false)
            {
                if (m_clsDbOperate.CheckRecord(new string[] { "AccountKind", }, new string[] { "AK_MeterId", 
                    "AK_Block" }, new string[] { " in ", "=" }, new string[] { "(5,6,7,8)",
                    (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                         "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // Only the fourth combo entry passes, so every kind of this family is saved with block
            // 4. Together with the test above, a second new kind of the family is refused once one
            // already uses block 4.
            if (frmAccountDef.cboBlock.SelectedIndex != 3)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message27"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Limits are inclusive: a limit amount of 999 passes and 999.5 fails. The three
            // smaller amounts share a limit of 99, each with its own message key.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5")
                                + "999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6")
                                + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7")
                                + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8")
                                + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The empty check has to come before int.Parse, which throws on an empty string. The
            // code must then be at most 9999, matching the four-digit display in FillView.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Only the length of the password is checked, first for empty and then for exactly
            // eight characters. Both the eight-character default and a stored password shown with
            // D8 meet that rule.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds the four amount fields to whole numbers by a string round trip, so 12.6 becomes
        /// "13" and then 13. This matches the whole-number display of FormatAmount and the integer
        /// input accepted by CheckInputKey.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// Same pattern as the price form, but the four amount boxes pass 0 as the second argument
        /// to CheckBit, matching the whole numbers kept by FormatEntity. System code, password and
        /// every other box always return true.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if ((frmAccountDef.txtLimitAmount.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            else if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            else if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name))
            {
                if ((CheckBit(txtTextBox, 0) == true))
                {
                    return false;
                }
            }
            else if ((frmAccountDef.txtOverFlat.Name == txtTextBox.Name))
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Prepares the sale form for this family. The account list gets eight columns and at most
        /// one row, and the free amount box gives way to a combo of preset amounts.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes the columns as well as the items, so the columns added below
            // do not pile up when the form is set up again.
            frmSellDef.lstvAccount.Clear();
            // Both ids come from the form; an empty or non-numeric user id makes int.Parse throw
            // before anything is shown.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
                 m_clsIniFile.ReadFile("Units", "Units3").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() +
                 m_clsIniFile.ReadFile("Units", "Units3").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // The parallel arrays form the WHERE clause pair by pair: U_Id = AC_UserId, AC_PriceId
            // = P_Id, P_AccKindId = the selected kind, U_Id = the user and AC_Enabled = 1, joined
            // by "and". Only the first row in U_Id order is read, so the list shows at most one
            // enabled account.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", 
                "Account", "Price" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", 
                "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, 
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), 
                iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, 
                "order by U_Id"))
            {
                if (clsDataReader.Read() == true)
                {
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName(
                        (int)clsDataReader["AC_BrushFlag"]).Trim());
                    // The raw brush flag number is kept in Tag while the cell shows its name, so
                    // later code can read the number without mapping the text back.
                    item.Tag = (int)clsDataReader["AC_BrushFlag"];
                    // Amounts are shown as whole numbers and the meter number is padded to seven
                    // digits, so 123 becomes "0000123".
                    item.SubItems.Add(double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(int.Parse(clsDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(AccountEntityCtr.MotStatusToName((int)(clsDataReader["AC_MotStatus"])).Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)(clsDataReader["AC_OverFlat"])).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int)(clsDataReader["AC_Electric"])).Trim());
                    // The last column, captioned from AC_StallStatus, is filled from AC_OtherFlag
                    // through MotFlagToName.
                    item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)(clsDataReader["AC_OtherFlag"])).Trim());
                }
            }

            // Amounts are picked, not typed. txtAmount is hidden and disabled, and cboAmount is
            // filled with the fifteen presets as text, lowest first, so a combo index equals the
            // level GetLevel returns for that amount.
            frmSellDef.txtAmount.Visible = false;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = true;
            frmSellDef.cboAmount.Enabled = true;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmSellDef.cboAmount.Items.Clear();
            for (int i = 0; i < 15; i++)
            {
                frmSellDef.cboAmount.Items.Add(m_iAmount[i].ToString());
            }

            frmSellDef.dtpBeginDate.Visible = false;
            frmSellDef.lblBeginDate.Visible = false;
            frmSellDef.lblEndDate.Visible = false;
            frmSellDef.dtpEndDate.Visible = false;

            // Device number and address are hidden but set to "0", so code that parses them still
            // gets a number.
            frmSellDef.lblDeviceNo.Visible = false;
            frmSellDef.lblDeviceAddress.Visible = false;
            frmSellDef.txtDeviceNo.Visible = false;
            frmSellDef.txtDeviceNo.Text = "0";
            frmSellDef.txtDeviceAddress.Visible = false;
            frmSellDef.txtDeviceAddress.Text = "0";
        }

        /// <summary>
        /// Checks whether the card in the reader fits the user on the form. The WHERE arrays extend
        /// the sale join with AccountKind and restrict it to the user's enabled account on meter
        /// ids 5 to 8, the same clause GetNewMeterNo uses.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int meterid = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string field = "AC_MeterNo";
            string[] table = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] param = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] value = { "AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", meterid.ToString(), "1" };
            string[] oper = { "=", "=", "=", " in ", "=", "=" };
            string[] tag = { "and", "and", "and", "and", "and", "" };

            // A blank card is refused when the user already has such an account, so a new card is
            // issued only to a user without one.
            if (clsCardEntity.m_iCardKind == (int)CardKind.CARD_NEW)
            {
                if (m_clsDbOperate.CheckRecord(table, param, oper, value, tag))
                {
                    return false;
                }
            }
            else if (clsCardEntity.m_iCardKind == (int)CardKind.CARD_USER)
            {
                // A user card passes only if the meter number it carries equals the AC_MeterNo
                // stored for that account; the stored text is parsed with int.Parse before the
                // comparison.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(
                    table, field, param, oper, value, tag, "-1")))
                {
                    return false;
                }
            }
            else
            {
                // Any other card kind is refused.
                return false;
            }

            return true;
        }

        /// <summary>
        /// The ceiling is AK_LimitAmount of the account kind whose name is selected, looked up with
        /// the name quoted by ToDbString. An amount equal to the ceiling passes; with a ceiling of
        /// 999, 1000 is refused with Message19 followed by the ceiling.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            double dMaxAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                    "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(
                    frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dMaxAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19")
                                + dMaxAmount.ToString(),
                   "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the user card written at a sale. It takes the meter number from the caller, the
        /// block and system password of the selected account kind, and stores the charged amount as
        /// a level in the parameter slot of that block.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = (int)CardKind.CARD_USER;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(
                frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(
                frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            // Exactly one of the four slots is filled, chosen by block, and a block outside 1 to 4
            // leaves all four untouched. The charged amount is cast to int before the lookup,
            // which drops any fraction: 50.9 becomes 50 and so level 7, while 25 gives level -1.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel
                       = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel
                       = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel
                        = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel
                       = GetLevel((int)clsDetailEntity.ChargeAmount);
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Returns the meter number of the user's enabled account in this family when one exists,
        /// so a reissued card keeps the same number.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int meterid = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] table = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] field = { "*" };
            string[] param = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] value = { "AC_UserId", "P_Id", "AK_Id", "(5,6,7,8)", meterid.ToString(), "1" };
            string[] oper = { "=", "=", "=", " in ", "=", "=" };
            string[] tag = { "and", "and", "and", "and", "and", "" };

            using (DbDataReader clsDataRead = m_clsDbOperate.GetRecord(table, field, param, oper, value, tag, "order by U_Id"))
            {
                if (clsDataRead.Read() == true)
                {
                    return (int)clsDataRead["AC_MeterNo"];
                }
            }

            // Otherwise a new number is drawn. Next(25) gives 0 to 24, so iValue is one of 0,
            // 2000, 4000 and so on up to 48000, and it is passed to GetMaxValue together with the
            // Account table and AC_MeterNo. The result is one more than the value GetMaxValue
            // returns, and a new Random is created on each call.
            Random clsRandom = new Random();
            int iValue = clsRandom.Next(25) * 2000;
            return ((int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue)) + 1;
        }

        /// <summary>
        /// The card balance for a sale is parsed from txtAmount; non-numeric or empty text makes
        /// double.Parse throw.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Turns a card read back from the meter into an account record. Stored values are loaded
        /// from the database first, and then the card's own data for the block of this account kind
        /// overwrites them.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", 
                iAccKindId.ToString(), "-1"));

            // The user is found by the card's meter number among enabled accounts. With no match
            // UserId becomes -1, and the id and price lookups below run with that value.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", 
                "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDataReader.Read() == true)
                {
                    clsAccountEntity.UserId = int.Parse(clsDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // Account id and price id come from the same join as the sale list, for this account
            // kind and user, and each is parsed from its lookup result.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo",
                "Account", "Price" }, "AC_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", 
                "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), 
                clsAccountEntity.UserId.ToString(), "1" }, 
                new string[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" }, "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), 
                clsAccountEntity.UserId.ToString(), "1" }, 
                new string[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // Loads the current state of the account, so fields not set from the card keep their
            // stored values. If no row matches, they keep whatever a new AccountEntity holds.
            using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", 
                "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsDataReader.Read() == true)
                {
                    clsAccountEntity.MotStatus = (int)clsDataReader["AC_MotStatus"];
                    clsAccountEntity.OverFlat = (int)clsDataReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)clsDataReader["AC_Electric"];
                    clsAccountEntity.OtherFlag = (int)clsDataReader["AC_OtherFlag"];
                    clsAccountEntity.LeaveAmount = double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.Enabled = (int)clsDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(clsDataReader["AC_StartCode"].ToString());
                }
            }

            // The four block branches are identical except for the parameter slot they read.
            if (iBlock == 1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

                // A returned card carries the meter's state, so its status flags are copied. The
                // remaining amount is stored as read when OverFlat is normal and negated
                // otherwise, so a reading of 12 becomes -12. Nothing is left on the card, so
                // CardLeave is 0.
                if (clsAccountEntity.BrushFlag == (int)BrushFlag.BRUSH_RETURN)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;

                    if (clsAccountEntity.OverFlat == (int)OverFlat.OVERFLAT_NORMAL)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    // A card that has not been returned still holds what was written at the sale,
                    // so CardLeave is the preset amount of the written level; level 7 gives 50.
                    // The level must be 0 to 14 to index m_iAmount.
                    clsAccountEntity.CardLeave =
                        m_iAmount[clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 2)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == (int)BrushFlag.BRUSH_RETURN)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;

                    if (clsAccountEntity.OverFlat == (int)OverFlat.OVERFLAT_NORMAL)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == (int)BrushFlag.BRUSH_RETURN)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;

                    if (clsAccountEntity.OverFlat == (int)OverFlat.OVERFLAT_NORMAL)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel];
                }
            }
            else if (iBlock == 4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;

                if (clsAccountEntity.BrushFlag == (int)BrushFlag.BRUSH_RETURN)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;

                    if (clsAccountEntity.OverFlat == (int)OverFlat.OVERFLAT_NORMAL)
                    {
                        clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }
                    else
                    {
                        clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    }

                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = m_iAmount[clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel];
                }
            }

            return clsAccountEntity;
        }

        /// <summary>
        /// Offers the eight card kinds this family can make, in a fixed order that the switch on
        /// SelectedIndex in GetCardEntity depends on. Inserting or reordering entries here needs
        /// the same change there.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

            // The count is 8 after the adds above, so the first kind, a new card, is preselected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a management card from the form. Every system parameter is read from the
        /// AccountKind row of the named kind with one query per field, and the meter kind is fixed
        /// to PREPAY.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // Each lookup passes "-1" as its last argument, and the returned text is trimmed and
            // parsed, so a non-numeric result throws.
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
                "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", 
                "AK_SysPsw", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysCode", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StoredAmount", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat", "AK_Id", "=", iId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = (int)MeterKind.PREPAY;
            // Date parts come from dtpDate and time parts from dtpTime, so the card combines the
            // two pickers into one moment.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // The index follows the order of the items added in SetViewForm; no selection (-1) or
            // any extra item maps to CARD_UNKNOW.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_NEW;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_SET;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_CLEAR;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_CHECK;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_STATUS;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_VALUE;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_TIME;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_CLEARING;
                    break;
                default:
                    clsCardEntity.m_iCardKind = (int)CardKind.CARD_UNKNOW;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Lists what a card holds as caption and value rows, replacing any earlier rows. Every
        /// kind starts with a row naming its kind, and the rows after it depend on the kind.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem item;

            switch (clsCardEntity.m_iCardKind)
            {
                case (int)CardKind.CARD_NEW:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case (int)CardKind.CARD_USER:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case (int)CardKind.CARD_SET:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    // A set card shows the full system setup: the code as four digits (7 becomes
                    // "0007"), the password as eight digits, and four amounts as whole numbers
                    // followed by the Units3 unit.
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")
                         + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")
                        + m_clsIniFile.ReadFile("Units", "Units3").Trim());
                    break;
                case (int)CardKind.CARD_CLEAR:
                    // Clear, check, status, value and clearing cards each show only the system
                    // code besides their kind.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.CARD_CHECK:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.CARD_STATUS:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)CardKind.CARD_VALUE:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // A time card also shows the six date and time parts unpadded, each captioned by
                // one of the Units21 to Units26 texts.
                case (int)CardKind.CARD_TIME:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                case (int)CardKind.CARD_CLEARING:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    // Any kind without a case here, including CARD_UNKNOW and user cards are not,
                    // is shown as an unknown card.
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// Amounts of this family use the Units3 unit, the same unit shown on the account and sale
        /// forms.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units3").Trim();
        }

        /// <summary>
        /// Amounts are shown without decimals, so 12.7 appears as "13", in step with the F0
        /// rounding in FormatEntity.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
