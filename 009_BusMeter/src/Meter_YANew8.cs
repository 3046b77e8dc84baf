/*
 * Adapts four screens (price, account kind, selling and card) to one meter model, and converts
 * between form controls, database rows and card data. Every method reads its display texts through
 * m_clsIniFile and its rows through m_clsDbOperate, and it keeps no state of its own between
 * calls. On each screen the layout method runs first, and CheckText and CheckInputKey then
 * validate input by showing a message and returning false. On the sell screen, SetFormView shows
 * the account's last reading, CheckText limits the money, GetCardEntity builds a user card, and
 * GetAccountEntity maps the card back into an account record. On the card screen, the position of
 * an item in cboCardKind chooses the card kind, which GetCardEntity fills and FillView lists.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.Common;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using App.View;
using Bus.Public;

namespace Bus.Meter
{
    /// <summary>
    /// Every member overrides a Meter_Base hook. Several hooks come in overloads that differ only
    /// by the form type passed in, so the form type decides which screen's rules apply.
    /// </summary>
    public sealed class Meter_YANew8 : Meter_Base
    {
        /// <summary>
        /// Turns the price form into a three-tier layout with two ton thresholds. Group boxes are
        /// hidden or shown, unit labels are filled from the ini texts, and the remaining controls
        /// are moved to absolute positions so that the hidden groups leave no gaps.
        /// </summary>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            // The electricity-level and date groups are hidden entirely, so their inputs are never
            // validated or read by CheckText and CheckInputKey below.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;

            // The third base, the third price and the second ton box are shown together with their
            // labels and unit labels, because CheckText below requires txtBase3 and txtPrice3 and
            // range-checks txtTon2.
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

            // Every base, price and other unit label gets the "Units12" text from the "Units"
            // section, and both ton unit labels get "Units2". ReadFile is called once per label
            // instead of once per key, so each label receives its own read of the same key.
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

            // The Y coordinates are absolute pixel values (grpPrice1 at 50, grpPrice2 at 300, both
            // buttons at 460), and the X coordinates are kept from the designer. The buttons sit
            // below the shortened grpPrice2.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new Point(frmPriceDef.grpPrice2.Location.X, 300);
            // The height is reduced relative to its current value, so each call to this method
            // shortens grpPrice2 by another 150 pixels.
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);

            // The price-length combo is hidden but still set to index 2, so any code that reads it
            // gets that choice. SelectedIndex = 2 needs the combo to hold at least three items,
            // otherwise it throws ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        /// <summary>
        /// Validates the price form in a fixed order: price1, base2, price2, base3, price3, ton1,
        /// ton2, then the nonzero checks on price2 and price3. The first failure shows its ini
        /// message and returns false, so later fields are not examined. Only a pass through every
        /// check returns true.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // Double.Parse throws FormatException on empty or non-numeric text, so each parsed box
            // must already hold a number when this runs. The limit 99.99 is appended to the
            // message text so the user sees the bound.
            if (System.Double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Base2 and base3 are checked only for being blank after trimming. Their numeric value
            // and range are not tested here.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Same 99.99 ceiling as price1, with the message under key "Message8".
            if (System.Double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99",
                     "",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Asterisk);
                return false;
            }

            // Mirrors the base2 check for the third tier, which SetViewForm made visible.
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Third-tier price ceiling, with the message under key "Message9".
            if (System.Double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99",
                     "",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Asterisk);
                return false;
            }

            // Ton thresholds allow up to 999.9, which matches the one-decimal rounding that
            // FormatEntity applies to Ton1 and Ton2.
            if (System.Double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Second ton threshold, same 999.9 ceiling, with the message under key "Message7".
            if (System.Double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9",
                     "",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Asterisk);
                return false;
            }

            // The zero tests come after the range tests, so a value such as "0.00" passes the
            // 99.99 ceiling above and is refused only here. Price1 has no zero test.
            if (System.Double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"),
                    "",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Asterisk);
                return false;
            }

            // Same nonzero rule for the third tier, with the message under key "Message32".
            if (System.Double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds each price field by formatting it to fixed decimals and parsing the text back.
        /// For example, 3.14159 with "F2" becomes "3.14" and then 3.14. Both steps use the current
        /// culture, so the round trip reads back what it wrote.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = System.Double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = System.Double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = System.Double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Other1 = System.Double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = System.Double.Parse(clsPrice.Other2.ToString("F2"));
            // Tons keep one decimal instead of two. For example, 12.345 formats to "12.3".
            clsPrice.Ton1 = System.Double.Parse(clsPrice.Ton1.ToString("F1"));
            clsPrice.Ton2 = System.Double.Parse(clsPrice.Ton2.ToString("F1"));
            clsPrice.Price1 = System.Double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = System.Double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = System.Double.Parse(clsPrice.Price3.ToString("F2"));
        }

        /// <summary>
        /// Chooses a decimal rule by comparing the box's Name with each known box, and passes
        /// CheckBit 2 for base and other boxes and 1 for ton boxes. A true result from CheckBit
        /// makes this method return false at once.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            if (frmPriceDef.txtBase2.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            if (frmPriceDef.txtBase3.Name == txtTextBox.Name
                 && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            // Ton boxes use 1 as the CheckBit argument, unlike the base and other boxes above,
            // which use 2.
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name
                 && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmPriceDef.txtTon2.Name == txtTextBox.Name
                 && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name
                 && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            // Any box not named above, for example txtPrice1, reaches this line and is accepted
            // without a CheckBit call.
            return true;
        }

        /// <summary>
        /// Sets up the account-kind form after the base layout. The block combo gets a single
        /// entry, and the form switches between new-record defaults and edit mode, depending on
        /// whether an AccountKind row with the id in txtId exists.
        /// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            //集中器号
            frmAccountDef.cboBlock.Items.Clear();
            // The combo holds exactly one item, the "Num5" text, so SelectedIndex can only be 0 or
            // -1. CheckText turns that into block "1" or "0".
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // CheckRecord returning false means no AccountKind row has this AK_Id yet, so the form
            // is treated as creating a new kind.
            if (m_clsDbOperate.CheckRecord("AccountKind",
                "AK_Id",
                "=",
                frmAccountDef.txtId.Text.Trim()) == false)
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                // The new-record defaults are the literal limit "9999" and system code "7781", and
                // the name is copied from the meter-kind combo. 9999 lies within the 99999.9
                // ceiling that CheckText applies.
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                // On an existing kind the system code stays visible but cannot be edited, while a
                // new kind may change it.
                frmAccountDef.txtSysCode.Enabled = false;
            }

            // PasswordChar '-' masks the text, and disabling the box stops edits. The same pair is
            // applied to the strong-prompt and level boxes below.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;

            // The four amount boxes below all show the "Units1" text and stay editable. They are
            // the ones CheckText range-checks and FormatEntity rounds.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1"); ;
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            // The strong prompt is masked and locked, so it is not part of this meter's validation
            // or rounding.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // The level unit label is blanked, and its box is masked and disabled like the strong
            // prompt.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // The maximum-amount row is hidden completely, both label and box.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            // cboMeterNum may have been enabled above for a new record, but it is hidden
            // regardless, so the user never sees it on this form.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account-kind form. A duplicate-per-block check for new kinds comes first,
        /// then the ceilings on the four amounts, and the first failure returns false with its
        /// message.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // The duplicate check applies only when no row with this AK_Id exists. The second
            // CheckRecord builds "AK_MeterId in (68) and AK_Block = n", with n equal to
            // cboBlock.SelectedIndex + 1. For example, SelectedIndex 0 gives block "1". Existing
            // kinds being edited skip the check.
            if (m_clsDbOperate.CheckRecord("AccountKind",
                "AK_Id",
                "=",
                frmAccountDef.txtId.Text.Trim()) == false
                && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" },
                new string[] { "AK_MeterId", "AK_Block" },
                new string[] { " in ", "=" },
                new string[] { "(" + 68 + ")", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() },
                new string[] { "and", "" }))
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            // The limit amount may reach 99999.9, while the three smaller amounts below stop at
            // 999.9.
            if (System.Double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Stored amount ceiling, with the message under key "Message6".
            if (System.Double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Weak prompt ceiling, with the message under key "Message7".
            if (System.Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Over-flat ceiling, with the message under key "Message8".
            if (System.Double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds the four account amounts to one decimal through a format-and-parse round trip.
        /// For example, 123.456 becomes "123.5" and then 123.5.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = System.Double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = System.Double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = System.Double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = System.Double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }

        /// <summary>
        /// All four editable amount boxes use CheckBit argument 1. Any other box falls through and
        /// is accepted.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name
                && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the sell form's account list from scratch, adds at most one row for the current
        /// user, and then enables money and amount entry. The column headers for the twelve monthly
        /// totals are rewritten from that row's brush date.
        /// </summary>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            int iUserId;
            int iAccKindId;
            DbDataReader oDataReader;
            ListViewItem lvi;
            System.DateTime dtTemp;

            base.SetFormView(frmSellDef);
            // ListView.Clear removes both items and columns, which is why the full column set is
            // added again on every call.
            frmSellDef.lstvAccount.Clear();
            // Int32.Parse throws if txtUserId is empty or not an integer, and the account kind id
            // is looked up from the combo's display name.
            iUserId = System.Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The columns are added in a fixed order that later code relies on by index: 0 brush
            // flag, 1 card balance, 2 meter number, 3 brush date, 4 total, 5 to 16 the twelve user
            // amounts, 17 over-flat, 18 electric, 19 magnetic status.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()
                + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim()
                + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim()
               + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim()
               + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim()
               + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim()
               + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);

            // The condition arrays read position by position: U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = the kind id, U_Id = the user id, AC_Enabled = 1, all joined with
            // "and". The result is the user's enabled account under a price of this account kind.
            using (oDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "order by U_Id"))
            {
                // Only the first row is used. With no matching row the list keeps its headers and
                // no items, and the generic "AC_UserAmount" headers stay.
                if (oDataReader.Read())
                {
                    // The item text is the display name of the brush flag, and Tag keeps the raw
                    // integer flag so that later code need not map the name back.
                    lvi = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)oDataReader["AC_BrushFlag"]).Trim());
                    lvi.Tag = (int)oDataReader["AC_BrushFlag"];
                    // The balance gets one decimal, and the meter number is zero-padded to seven
                    // digits. For example, 42 becomes "0000042".
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    lvi.SubItems.Add(System.Int32.Parse(oDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    // Only year and month of the brush date are shown, and the same date drives
                    // the twelve monthly headers below.
                    dtTemp = System.DateTime.Parse(oDataReader["AC_BrushDate"].ToString().Trim());
                    lvi.SubItems.Add(dtTemp.ToString("yyyy-MM"));
                    // Column 5 is labelled with the month before the brush month, and each
                    // following column goes back one more month. A brush in March therefore labels
                    // column 5 February and column 16 the March a year earlier. Each label is the
                    // "yyyy-MM" text, then "lblTotal", then "Units2".
                    frmSellDef.lstvAccount.Columns[5].Text = dtTemp.AddMonths(-1).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[6].Text = dtTemp.AddMonths(-2).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[7].Text = dtTemp.AddMonths(-3).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[8].Text = dtTemp.AddMonths(-4).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[9].Text = dtTemp.AddMonths(-5).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[10].Text = dtTemp.AddMonths(-6).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[11].Text = dtTemp.AddMonths(-7).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[12].Text = dtTemp.AddMonths(-8).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[13].Text = dtTemp.AddMonths(-9).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[14].Text = dtTemp.AddMonths(-10).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[15].Text = dtTemp.AddMonths(-11).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[16].Text = dtTemp.AddMonths(-12).ToString("yyyy-MM")
                        + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim()
                        + m_clsIniFile.ReadFile("Units", "Units2");
                    // The total and the twelve monthly amounts are shown as whole numbers ("F0").
                    // They fill subitems 4 to 16 in the same order as the relabelled headers.
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount6"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount7"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount8"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount9"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount10"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount11"].ToString().Trim()).ToString("F0").Trim());
                    lvi.SubItems.Add(System.Double.Parse(oDataReader["AC_UserAmount12"].ToString().Trim()).ToString("F0").Trim());

                    // The three status integers are converted to display names by AccountEntityCtr
                    // and fill columns 17 to 19.
                    lvi.SubItems.Add(AccountEntityCtr.OverFlatToName((int)oDataReader["AC_OverFlat"]).Trim());
                    lvi.SubItems.Add(AccountEntityCtr.ElectricToName((int)oDataReader["AC_Electric"]).Trim());
                    lvi.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)oDataReader["AC_MagneticStatus"]).Trim());
                }
            }

            // These settings run whether or not a row was found. The free-text amount box replaces
            // the amount combo, and its unit label is set to "Units2".
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// Accepts the card for this path only when its kind is CARD_TYPE_NEW; every other kind
        /// returns false.
        /// </summary>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != (int)ApaType.E_CARD_TYPE.CARD_TYPE_NEW)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Limits decimal places (one for money, two for amount) and caps money at the account
        /// kind's limit amount. A separator is refused when it appears earlier than length −
        /// maxDecimals − 1, and both ',' and '.' are tested so either separator style is caught.
        /// </summary>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            int iMaxLen;
            int iTxtLen;

            // Money allows one decimal. For example, "12.34" has length 5 and '.' at index 2, and
            // 2 < 5 − 1 − 1 = 3, so it is refused. "12.3" gives 2 < 2, which is false, so it
            // passes.
            iMaxLen = 1;
            iTxtLen = frmSellDef.txtMoney.Text.Trim().Length;
            if (frmSellDef.txtMoney.Text.IndexOf(',') < (iTxtLen - iMaxLen - 1)
                && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18")
                    + iMaxLen.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            // The same position test for '.', showing the same "Message18" text with the allowed
            // count 1.
            if (frmSellDef.txtMoney.Text.IndexOf('.') < (iTxtLen - iMaxLen - 1)
                && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18")
                    + iMaxLen.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Amount allows two decimals. For example, "1.234" has length 5 and '.' at index 1,
            // and 1 < 5 − 2 − 1 = 2, so it is refused. "1.23" gives 1 < 1, which is false, so it
            // passes.
            iMaxLen = 2;
            iTxtLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iTxtLen - iMaxLen - 1)
                && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")
                    + iMaxLen.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iTxtLen - iMaxLen - 1)
                && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")
                    + iMaxLen.ToString()
                    + m_clsIniFile.ReadFile("Units", "Units6"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }


            // The ceiling is AK_LimitAmount of the account kind whose AK_Name matches the combo
            // text. The name goes through ToDbString before being used as the comparison value.
            double dtemp = System.Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                "-1").Trim());
            // Money strictly greater than the limit is refused, and the limit is appended to the
            // message. Money equal to the limit passes.
            if (System.Double.Parse(frmSellDef.txtMoney.Text.Trim()) > dtemp)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message20") + dtemp.ToString(),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the user card written on a sale. The meter number, charge money and saving number
        /// come from the arguments, the system code comes from the selected account kind, and the
        /// three prices and two ton thresholds come from the selected price row.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            int iPriceId;
            CardEntity clsCardEntity;
            DbDataReader oDataReader;

            clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            // A sale always produces a USER card, whatever kind the card presented to CheckNewCard
            // had.
            clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_USER;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;


            // The system code is looked up by account-kind name, not id. Int32.Parse throws if the
            // returned text is not an integer.
            clsCardEntity.m_clsSystemPara.m_iSysCode = System.Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysCode",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                "-1").Trim());
            // The meter kind is the constant READ_METERKIND from clsPara, the same value the card
            // screen's GetCardEntity uses.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = (int)clsPara.READ_METERKIND;
            iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            // The price row is found by the id of the name in cboPriceKind, and the tiers are
            // copied into m_clsPricePara.
            using (oDataReader = m_clsDbOperate.GetRecord("Price",
                "*",
                "P_Id",
                "=",
                iPriceId.ToString(),
                "order by P_Id"))
            {
                // If no price row matches, the price and ton fields keep whatever the new
                // CardEntity held when it was built.
                if (oDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(oDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(oDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(oDataReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(oDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(oDataReader["P_Ton2"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Derives a new meter number as one more than the value GetMaxValue returns for the
        /// "AC_MeterNo" column of "Account", given a random long as its third argument.
        /// </summary>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            System.Random oRandom = new System.Random();
            // Next(25) returns 0 to 24, so the argument is a multiple of 2000 from 0 to 48000. For
            // example, 3 gives 6000. A new Random is created on each call.
            int iTemp = oRandom.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account",
                "AC_MeterNo",
                (long)iTemp) + 1;
        }

        /// <summary>
        /// The card balance for a sale is the money typed in. Double.Parse throws if the box is
        /// empty; CheckText reads the same box first.
        /// </summary>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            return System.Double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// Builds the account record after a card operation. The user is found from the card's
        /// meter number, the account and price ids are resolved through the joined query, the
        /// stored account row is loaded, and the card's own readings then replace the stored ones
        /// when the card reports a sell brush.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity;
            DbDataReader oDataReader;

            // Get UserId
            clsAccountEntity = new AccountEntity();
            // The lookup takes the first enabled account with this meter number; the "and
            // AC_Enabled = 1" text is appended to the condition.
            using (oDataReader = m_clsDbOperate.GetRecord("Account",
                "AC_UserId",
                "AC_MeterNo",
                "=",
                clsCardEntity.m_iMeterNo.ToString(),
                "and AC_Enabled = 1"))
            {
                if (oDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(oDataReader["AC_UserId"].ToString());
                }
                else
                {
                    // With no enabled account, UserId becomes -1, and that -1 is used as the user
                    // id in both joined lookups below.
                    clsAccountEntity.UserId = -1;
                }
            }

            // The same five-part condition as SetFormView resolves AC_Id for this user and account
            // kind. "-1" is passed as the last argument, and int.Parse throws if the returned text
            // is not an integer.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "-1"));

            // PriceId comes from a second query with the same conditions, returning P_Id instead
            // of AC_Id.
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "-1"));

            // The meter number is copied from the card, not from the database row.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The stored account row is loaded first, so that fields the card does not supply keep
            // their database values.
            using (oDataReader = m_clsDbOperate.GetRecord("Account",
                "*",
                "AC_Id",
                "=",
                clsAccountEntity.Id.ToString(),
                "order by AC_Id"))
            {
                if (oDataReader.Read())
                {
                    clsAccountEntity.OverFlat = (int)oDataReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (int)oDataReader["AC_Electric"];
                    clsAccountEntity.MagneticStatus = (int)oDataReader["AC_MagneticStatus"];
                    clsAccountEntity.BrushDate = System.DateTime.Parse(oDataReader["AC_BrushDate"].ToString());
                    clsAccountEntity.TotalAmount = System.Double.Parse(oDataReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.UserAmount1 = System.Double.Parse(oDataReader["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = System.Double.Parse(oDataReader["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = System.Double.Parse(oDataReader["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = System.Double.Parse(oDataReader["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = System.Double.Parse(oDataReader["AC_UserAmount5"].ToString());
                    clsAccountEntity.UserAmount6 = System.Double.Parse(oDataReader["AC_UserAmount6"].ToString());
                    clsAccountEntity.UserAmount7 = System.Double.Parse(oDataReader["AC_UserAmount7"].ToString());
                    clsAccountEntity.UserAmount8 = System.Double.Parse(oDataReader["AC_UserAmount8"].ToString());
                    clsAccountEntity.UserAmount9 = System.Double.Parse(oDataReader["AC_UserAmount9"].ToString());
                    clsAccountEntity.UserAmount10 = System.Double.Parse(oDataReader["AC_UserAmount10"].ToString());
                    clsAccountEntity.UserAmount11 = System.Double.Parse(oDataReader["AC_UserAmount11"].ToString());
                    clsAccountEntity.UserAmount12 = System.Double.Parse(oDataReader["AC_UserAmount12"].ToString());
                    // Enabled, MeterSn and StartCode are set only from the database row. The card
                    // branch below never changes them.
                    clsAccountEntity.Enabled = (int)oDataReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = oDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(oDataReader["AC_StartCode"].ToString());
                }
            }

            // The brush flag always comes from the card's return flag, whichever branch runs
            // below.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            // On a sell brush, the statuses, brush date, total and twelve monthly amounts read
            // from the meter replace the database values, and the card balance is reset to 0. Any
            // other flag keeps the database readings and records the written amount as the
            // balance.
            if (clsAccountEntity.BrushFlag == (int)DataFlag.BRUSH_SELL)
            {
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                // The card's read fields are numbered one lower than the account fields:
                // m_dUserAmount fills UserAmount1, m_dUserAmount1 fills UserAmount2, and so on up
                // to m_dUserAmount11 filling UserAmount12.
                clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;
                clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7;
                clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8;
                clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9;
                clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10;
                clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // Without a sell brush, the balance is the amount that GetCardEntity put into
                // m_clsWritePara.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }

            return clsAccountEntity;
        }

        /// <summary>
        /// Prepares the card screen. The price-kind picker is shown, the info list moves down to
        /// make room for it, the seven card kinds this meter supports are listed, and the price
        /// names of the current account kind are loaded.
        /// </summary>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            int iAccKindId;
            DbDataReader oDataReader;

            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            // The list view moves down by 25 pixels from its current position, so each call moves
            // it a further 25.
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // The order of these seven items fixes the indexes used elsewhere: 0 new, 1 set, 2
            // clear, 3 check, 4 "ValueCard", 5 time, 6 stop. GetCardEntity's switch and
            // CheckText's index-1 test depend on it.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StopCard").Trim());

            // Seven items were just added, so the first card kind is always preselected here.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // Only prices whose P_AccKindId matches the account kind named in txtAccountKind are
            // offered, in P_Id order.
            iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (oDataReader = m_clsDbOperate.GetRecord("Price",
                "P_Name",
                "P_AccKindId",
                "=",
                iAccKindId.ToString(),
                "order by P_Id"))
            {
                while (oDataReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(oDataReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// A set card (index 1) needs a selected price kind, because its tiers are written from
        /// that price row. Every other kind passes.
        /// </summary>
        public override bool CheckText(App.View.frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the card for the card screen. The system parameters come from the AccountKind
        /// row, the clock comes from the two date/time pickers, the card kind comes from the combo
        /// index, and the price tiers come from the selected price row.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            int iAccKindId;
            int iPriceId;
            CardEntity clsCardEntity;
            DbDataReader oDataReader;

            clsCardEntity = new CardEntity();
            iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_clsSystemPara.m_iMeterKind = (int)clsPara.READ_METERKIND;
            // Each of the five system values is fetched by AK_Id in its own GetFieldValue call.
            // System.Int32.Parse or System.Double.Parse throws if the returned text is not
            // numeric.
            clsCardEntity.m_clsSystemPara.m_iSysCode = System.Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysCode",
                "AK_Id",
                "=",
                iAccKindId.ToString(),
                "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = System.Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount",
                "AK_Id",
                "=",
                iAccKindId.ToString(),
                "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = System.Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StoredAmount",
                "AK_Id",
                "=",
                iAccKindId.ToString(),
                "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = System.Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt",
                "AK_Id",
                "=",
                iAccKindId.ToString(),
                "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = System.Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat",
                "AK_Id",
                "=",
                iAccKindId.ToString(),
                "-1").Trim());

            // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers
            // together give one timestamp.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // The case numbers must follow the item order added in SetViewForm. For example, index
            // 4 ("ValueCard") maps to CARD_TYPE_VALVE_CONTROL and index 6 ("StopCard") maps to
            // CARD_TYPE_VALVE.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_NEW;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_SET;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_CLEAR;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_CHECK;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_VALVE_CONTROL;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_SET_TIME;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = (int)ApaType.E_CARD_TYPE.CARD_TYPE_VALVE;
                    break;
                // SelectedIndex -1 (no selection) or any index above 6 gives kind -1, which
                // FillView lists under its default "UnknowCard" text.
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // Without a price name, the id stays -1 and the query below compares P_Id with -1.
            iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

            // The price and ton values are copied for every card kind when a row matches, although
            // FillView shows them only for set cards.
            using (oDataReader = m_clsDbOperate.GetRecord("Price",
                "*",
                "P_Id",
                "=",
                iPriceId.ToString(),
                "order by P_Id"))
            {
                if (oDataReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(oDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(oDataReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(oDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(oDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(oDataReader["P_Price3"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Lists a card's content as label/value rows. Every kind gets a "CardKind" row first, and
        /// some kinds add more rows: the system code for clear, check, "ValueCard", stop and time
        /// cards, the limits and tiers for set cards, and the clock parts for time cards.
        /// </summary>
        public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            ListViewItem lvi;

            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                // New and user cards show only their kind. USER cards are built by the sell
                // screen's GetCardEntity; cboCardKind does not offer them.
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_NEW:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_USER:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // A set card shows its system code, four amounts, then the tiers in the order
                // price1, ton1, price2, ton2, price3.
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_SET:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // "D4" zero-pads the system code to four digits. For example, 781 becomes
                    // "0781".
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    // Amounts are shown with one decimal and the "Units1" text, matching the
                    // rounding in the account FormatEntity.
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    // Prices use two decimals with "Units1", and tons use "F0" with "Units2". For
                    // example, a ton value of 15.3 is shown as "15".
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                // Clear, check, "ValueCard" and stop cards all show only their kind and the system
                // code.
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_CLEAR:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_CHECK:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_VALVE_CONTROL:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                // A time card adds six rows for year, month, day, hour, minute and second. The
                // labels come from keys "Units21" to "Units26", and the values are shown unpadded.
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_SET_TIME:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                case (int)ApaType.E_CARD_TYPE.CARD_TYPE_VALVE:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StopCard").Trim());

                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvi.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;

                // Any kind not listed, including the -1 that GetCardEntity gives for no selection,
                // is shown with the "UnknowCard" text.
                default:
                    lvi = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvi.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        /// <summary>
        /// Returns the same "Units2" text this class uses for ton columns and the sell amount
        /// label.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Amounts are always given two decimals. For example, 12.5 becomes "12.50".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }
    }
}
