/*
 * Adapts shared meter screens to one meter model: each override lays out a form, filters
 * keystrokes, validates a form before saving, rounds entity values, or moves data between database
 * rows, form fields and a CardEntity. For each form the path is SetViewForm or SetFormView, then
 * CheckInputKey while typing, CheckText on submit and FormatEntity before storing. On the sale
 * form, SetFormView prefills from Account, Price and AccountKind, GetCardEntity builds the user
 * card, and GetAccountEntity turns a card read back into an AccountEntity. Captions and messages
 * come from the inherited m_clsIniFile and queries go through the inherited m_clsDbOperate.
 */
using System;
using System.Data.Common;
using Brametia.DBServer;
using Bus.Entity;
using Brametia.Files;
using System.Windows.Forms;
using System.Drawing;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed and without fields of its own, so it keeps no state between calls; every method
    /// rereads the INI file or the database through the inherited members each time it runs.
    /// </summary>
    public sealed class Meter_DC1016 : Meter_Base
    {
        /// <summary>
        /// Lays out the price definition form. It shows the second price group and hides the date
        /// and level groups, the sixth price tier and the fifth ton field. Every unit caption is
        /// reread and trimmed on each call, and the price-length combo is hidden with a fixed
        /// selection.
        /// </summary>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = true;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // The fifth ton box and the whole sixth tier are hidden, leaving five prices separated
            // by four tons. These are the same fields FormatEntity rounds and the GetCardEntity
            // methods copy onto a card.
            frmPriceDef.lblTon5.Visible = false;
            frmPriceDef.txtTon5.Visible = false;
            frmPriceDef.lblTonUnits5.Visible = false;
            frmPriceDef.lblBaseUnits6.Visible = false;
            frmPriceDef.lblBase6.Visible = false ;
            frmPriceDef.txtBase6.Visible = false;
            frmPriceDef.txtPrice6.Visible = false;
            frmPriceDef.lblPrice6.Visible = false;
            frmPriceDef.lblPriceUnits6.Visible = false;
            // Price, base and other captions all take the Units14 entry, while the ton captions
            // take Units4. The split matches FormatEntity, which rounds the first group to two
            // decimals and the tons to whole numbers.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units4").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units4").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits4.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits5.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits6.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblTonUnits3.Text = m_clsIniFile.ReadFile("Units", "Units4").Trim();
            frmPriceDef.lblBaseUnits4.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblTonUnits4.Text = m_clsIniFile.ReadFile("Units", "Units4").Trim();
            frmPriceDef.lblBaseUnits5.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            // Moves the first price group to the top edge while keeping its X, and pins both
            // buttons at a Y of 495. These are absolute positions, so resizing groups on the form
            // changes how they line up.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 0);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X,   495);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 495);
             frmPriceDef.lblPriceLen.Visible=false;
             frmPriceDef.cboPriceLen.Visible=false;
             // The combo is hidden, so the user cannot change it, and selecting index 4 (the fifth
             // item) gives anything that reads it the same choice every time. The combo must hold
             // at least five items, or assigning SelectedIndex throws ArgumentOutOfRangeException.
             frmPriceDef.cboPriceLen.SelectedIndex = 4;
        }
        /// <summary>
        /// Validates the price form in a fixed order and stops at the first failure, showing an INI
        /// message (with the limit appended where there is one) and returning false. First each
        /// price is capped at 655.35, interleaved with checks that the bases are non-blank; then
        /// tons 1 to 4 are capped at 65535; then prices 2 to 5 must not be zero. double.Parse uses
        /// the current culture and throws FormatException on blank or non-numeric text rather than
        /// returning false.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // The test is strictly greater, so exactly 655.35 passes and 655.36 fails. The shown
            // message is the Message5 text followed by 655.35.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 655.35)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "655.35", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // Base fields are tested only for blank text after trimming, with no numeric range.
            // txtBase1 is not among them, so the first base the form insists on is the second.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 655.35)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "655.35", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 655.35)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "655.35", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmPriceDef.txtBase4.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message22"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice4.Text) > 655.35)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message28") + "655.35", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmPriceDef.txtBase5.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message23"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice5.Text) > 655.35)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message29") + "655.35", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmPriceDef.txtBase6.Text.Trim().Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message24"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // Ton caps use the same strict comparison on a parsed double: 65535 passes, while
            // 65535.5 and 65536 fail with the matching message and 65535 appended.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 65535)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "65535", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon2.Text) > 65535)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "65535", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon3.Text) > 65535)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message25") + "65535", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon4.Text) > 65535)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message26") + "65535", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // Zero checks come after all the upper-bound checks. With txtPrice2 at 700 the user
            // first sees Message8; only a value such as 0 or 0.00, which passed the cap, reaches
            // Message31. Price1 has no zero test, so it alone may be saved as zero.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice4.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message33"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice5.Text) == 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message34"), "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the entity in place by formatting each value and parsing it back; both steps use
        /// the current culture, so the decimal separator survives the trip. F2 keeps two decimals:
        /// 3.14159 becomes "3.14" and then 3.14. Tons use F0, so 12.6 becomes 13. Fields not named
        /// here keep whatever value they had.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Base4 = double.Parse(clsPrice.Base4.ToString("F2"));
            clsPrice.Base5 = double.Parse(clsPrice.Base5.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
            clsPrice.Ton3 = double.Parse(clsPrice.Ton3.ToString("F0"));
            clsPrice.Ton4 = double.Parse(clsPrice.Ton4.ToString("F0"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
            clsPrice.Price4 = double.Parse(clsPrice.Price4.ToString("F2"));
            clsPrice.Price5 = double.Parse(clsPrice.Price5.ToString("F2"));

        }
        /// <summary>
        /// Filters a keystroke on the price form by comparing the box's Name with each known field.
        /// When the matched box makes CheckBit return true, this method returns false. Base and
        /// other boxes pass 2 and ton boxes pass 0, the same decimals FormatEntity keeps for them.
        /// Any box not listed, including every price box, falls through to true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // string.CompareTo is a culture-aware comparison, and 0 means the names are equal. The
            // checks are separate ifs rather than else-ifs, so the box is compared with every
            // entry, and only a matching Name leads to CheckBit.
            if (frmPriceDef.txtBase1.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase2.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase3.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase4.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase5.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            // Ton boxes pass 0 to CheckBit where base and other boxes pass 2, mirroring the F0
            // versus F2 rounding in FormatEntity.
            if (frmPriceDef.txtTon1.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon2.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon3.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon4.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther1.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther2.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Prepares the account kind form after the base layout. The meter number list is emptied
        /// and hidden, the block list gets one locked entry, and the serial port controls are
        /// shown. Whether txtId already names an AccountKind row decides between writing defaults
        /// for a new kind and locking the system code and password of an existing one. Weak prompt
        /// and over-flat are disabled and masked, while limit, stored amount, strong prompt and
        /// level stay editable.
        /// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Items.Clear();

            // With exactly one block entry its index is 0, so CheckText forms AK_Block = 1 from
            // SelectedIndex + 1 once that entry is selected. Nothing here selects it, and an
            // unselected combo yields -1 + 1 = 0.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // CheckRecord reports whether an AccountKind row has AK_Id equal to the trimmed id
            // text. False means a new kind, so defaults are written: system code 1, the password
            // read from the CustomerInfo section with "254" passed as the third argument, a limit
            // of 9999, and the name copied from the chosen meter kind. Both system fields stay
            // editable.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                frmAccountDef.txtSysCode.Text = "1";
                frmAccountDef.txtSysPsw.Text = m_clsIniFile.ReadFile("CustomerInfo", "SysPsw", "254").Trim();
                frmAccountDef.txtLimitAmount.Text = "9999";

                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
                frmAccountDef.txtSysCode.Enabled=true;
                frmAccountDef.txtSysPsw.Enabled=true;
            }
            else
            {
                // For an existing kind the system code and password are locked and the password is
                // masked with '*', so both are shown but cannot be changed from this form.
                frmAccountDef.txtSysCode.Enabled=false;
                frmAccountDef.txtSysPsw.Enabled=false;
                frmAccountDef.txtSysPsw.PasswordChar = '*';
            }
            frmAccountDef.cboBlock.Enabled=false;
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            // Weak prompt and over-flat are disabled and given '-' as PasswordChar, so any text
            // they hold displays as dashes. Neither CheckText nor CheckInputKey for this form
            // looks at these two fields.
            frmAccountDef.txtWeakPrompt.Enabled = false;
            frmAccountDef.txtWeakPrompt.PasswordChar = '-';

            // Over-flat gets the same Units1 caption as the other amounts but, like weak prompt,
            // stays disabled and masked.
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            // The level takes the Units5 caption and stays editable. CheckText caps it at
            // 99999.99, and both CheckInputKey and FormatEntity keep two decimals for it.
            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units", "Units5");
            frmAccountDef.txtEleLevel.Enabled = true;

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            // Meter number controls are hidden and the serial port controls shown, so a kind of
            // this model is set up without choosing a meter number on this form.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
            frmAccountDef.cboSerialPort.Visible = true;
            frmAccountDef.lblSerialPort.Visible = true;
        }

        /// <summary>
        /// Validates the account kind form in order, showing a message and returning false at the
        /// first failure. For a new kind it first rejects the save when a kind for one of the
        /// listed meter ids already exists in the same block. It then caps the amounts, the level,
        /// the system code and the password. double.Parse and int.Parse throw on text they cannot
        /// read.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // The arrays line up by position: field i is compared, using symbol i, with value i,
            // and joined to the next condition by logical i, the last joiner being empty. Here
            // they build AK_MeterId in (29,40,48) and AK_Block = block, where block is
            // SelectedIndex + 1, for example "1" for the single entry.
            string[] strTableName = { "AccountKind" };
            string[] strFieldName = { "AK_MeterId", "AK_Block" };
            string[] strFieldValue = { "(29,40,48)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strlogical = { "and", "" };
            string[] strSymb = { " in ", "=" };

            // The duplicate test runs only for new kinds. Editing an existing kind skips it, so
            // that kind saves even if other kinds share its meter ids and block.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                if (m_clsDbOperate.CheckRecord(strTableName, strFieldName, strSymb, strFieldValue, strlogical) == true)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // Limit, stored amount and strong prompt share the cap 99999.9999, matching the four
            // decimals CheckInputKey and FormatEntity allow; the level is capped at 99999.99 with
            // two. The comparisons are strict, so a value equal to its cap passes.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9999",
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 99999.9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99999.9999",
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 99999.9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "99999.9999",
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 99999.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "99999.99",
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // The system code must be non-blank and at most 65535, so 65536 is rejected with
            // Message12 followed by 65535. The password must likewise be non-blank and at most
            // 255, so 256 is rejected with Message35 followed by 255.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"),
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 65535)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "65535",
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"),
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysPsw.Text) > 255)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message35") + "255",
                "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the account kind amounts in place through a format-and-parse round trip. Limit,
        /// stored amount and strong prompt use F4, so 12.345678 becomes 12.3457; the level uses F2,
        /// so 5.678 becomes 5.68.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F4"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F4"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F4"));
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F2"));
        }
        /// <summary>
        /// Keystroke filter for the account kind form. The three amount boxes pass 4 to CheckBit
        /// and the level box passes 2, the same decimals FormatEntity keeps. A true from CheckBit
        /// on the matched box returns false, and every other box returns true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 4) == true)
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStoredAmount.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 4) == true)
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStrongPrompt.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 4) == true)
                {
                    return false;
                }
            }
            if (frmAccountDef.txtEleLevel.Name.CompareTo(txtTextBox.Name) == 0)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Prepares the sale form for one user and account kind. It rebuilds the account list with
        /// 19 columns, then looks for an enabled account of this user under a price of this kind.
        /// If one exists, its first row fills the list and its device number and machine are
        /// locked. Otherwise a device number is proposed from existing enabled accounts and both
        /// fields stay editable. Finally it turns on amount entry, turns off money entry, and shows
        /// the device number and machine controls.
        /// </summary>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            // ListView.Clear removes columns as well as items, so the column set is rebuilt on
            // every call. Without it, each call would append another 19 columns.
            frmSellDef.lstvAccount.Clear();
            // Both ids are resolved before the query. The user id text must parse as an int, and
            // AccountKindEntityCtr maps the kind name to its id.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // The column order must match the order of the SubItems added for the row: flag, card
            // leave, meter number, charge, leave, total, brush date, then user amounts 1 to 12.
            // Card leave, charge and leave headers append Units1; total and user amount headers
            // append Units4.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);

            // Parallel arrays for a three-table query. U_Id = AC_UserId and AC_PriceId = P_Id join
            // the tables column to column, then P_AccKindId = kind, U_Id = user and AC_Enabled = 1
            // filter the rows. Rows are ordered by U_Id and only the first is read.
            string[] strTableNameField = { "*" };
            string[] strTableName = { "UserInfo", "Account", "Price" };
            string[] strFieldName = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strlogical = { "and", "and", "and", "and", "" };
            string[] strSymb = { "=", "=", "=", "=", "=" };
            string strOrderBy = "order by U_Id";

            // -1 marks that no existing account was found. The machine combo is set from this
            // value only after the reader has been closed.
            int iLastMachineId = -1;
            System.Data.Common.DbDataReader clsDataReader = m_clsDbOperate.GetRecord(strTableName, strTableNameField, strFieldName, strSymb, strFieldValue, strlogical,
                strOrderBy);
            try
            {
                if (clsDataReader.Read() == true)
                {
                    // The item's text is the flag's display name from BrushFlagToName, while Tag
                    // keeps the raw integer, so the number stays available without reversing the
                    // name.
                    ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName(int.Parse(clsDataReader["AC_BrushFlag"].ToString())).Trim());
                    item.Tag = int.Parse(clsDataReader["AC_BrushFlag"].ToString());

                    // Values are reformatted for display: card leave, charge and leave get four
                    // decimals, the total two and user amounts none. The meter number is padded to
                    // eight digits, so 1234 shows as 00001234.
                    item.SubItems.Add(double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim()).ToString("F4").Trim());
                    item.SubItems.Add(int.Parse(clsDataReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_ChargeAmount"].ToString().Trim()).ToString("F4").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F4").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
                    // DateTime.Parse reads the stored date text under the current culture before
                    // it is rewritten as yyyy-MM-dd HH:mm:ss, so the column always shows that one
                    // pattern.
                    item.SubItems.Add(DateTime.Parse(clsDataReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss"));
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount6"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount7"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount8"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount9"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount10"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount11"].ToString().Trim()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(clsDataReader["AC_UserAmount12"].ToString().Trim()).ToString("F0").Trim());
                    // The device number is padded to 12 digits, so 42 becomes 000000000042,
                    // matching the 12-character MaxLength and the 999999999999 cap in CheckText.
                    // Locking it and the machine keeps the sale tied to the account's stored
                    // device.
                    frmSellDef.txtDeviceNo.Text = long.Parse(clsDataReader["AC_DeviceNo"].ToString().Trim()).ToString("D12").Trim();
                    iLastMachineId = int.Parse(clsDataReader["AC_MachineId"].ToString().Trim());
                    frmSellDef.txtDeviceNo.Enabled=false ;
                    frmSellDef.cboMachineName.Enabled=false ;
                }
                else
                {
                    // No enabled account exists for this user and kind, so a device number is
                    // proposed. GetMidValue is asked about enabled accounts whose kind has one of
                    // the listed meter ids, ordered by device number, with 1 as the last argument.
                    // The result is shown padded to 12 digits, and the user may still edit it and
                    // choose a machine.
                    string strField = "AC_DeviceNo";
                    string[] strTableName3 = { "Account", "Price", "AccountKind" };
                    string[] strFieldName3 = { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled" };
                    string[] strFieldValue3 = { "P_Id", "AK_Id", "(29,40,48)", "1" };
                    string[] strlogical3 = { "and", "and", "and", "" };
                    string[] strSymb3 = { "=", "=", "in", "="};
                    string strOrderBy3 = "order by AC_DeviceNo";

                    frmSellDef.txtDeviceNo.Text = m_clsDbOperate.GetMidValue(strTableName3, strField, strFieldName3, strSymb3, strFieldValue3, strlogical3, strOrderBy3, 1).ToString("D12");
                    frmSellDef.txtDeviceNo.Enabled = true;
                    frmSellDef.cboMachineName.Enabled = true;
                }
            }
            finally
            {
                // The finally block closes the reader whether the branch completes or one of its
                // Parse calls throws.
                if (clsDataReader != null)
                {
                    clsDataReader.Close();
                }
            }
            // IndexOf returns -1 when the stored machine's name is not in the combo. Assigning -1
            // clears the selection, which CheckText then rejects with Message42.
            if (iLastMachineId != -1)
            {
                frmSellDef.cboMachineName.SelectedIndex = frmSellDef.cboMachineName.Items.IndexOf(MachineEntityCtr.IdToName(iLastMachineId).Trim());
            }

            // Twelve characters is the width of the D12 device number written above.
            frmSellDef.txtDeviceNo.MaxLength = 12;
            frmSellDef.txtAmount.Visible = true;

            // The sale is entered as an amount and money entry is disabled. The amount unit
            // caption is Units4, the same unit GetUnits returns.
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");
            frmSellDef.lblDeviceNo.Visible = true;
            frmSellDef.txtDeviceNo.Visible = true;
            frmSellDef.lblDeviceAddress.Visible = false;
            frmSellDef.txtDeviceAddress.Visible = false;

            frmSellDef.lblMachineName.Visible = true;
            frmSellDef.cboMachineName.Visible = true;
        }

        /// <summary>
        /// Accepts only a card whose kind is 0. That is the kind GetCardEntity(frmCardDef) produces
        /// for the first card-kind entry and the kind FillView labels with the NewCard caption; any
        /// other kind returns false.
        /// </summary>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks for the sale form: money may have at most 4 decimals and amount at most 2. The
        /// device number must be 1 to 12 digits, the money may not exceed the kind's limit amount,
        /// and a machine must be chosen.
        /// </summary>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            // The decimal test compares the separator's position with length minus digits minus 1.
            // For money iTon is 4: "12.34567" has length 8 with '.' at 2, and 2 < 3, so it is
            // rejected; "12.3456" gives 2 < 2, which is false, so it passes. Text with no
            // separator has IndexOf -1, which the >= 0 term excludes.
            int iTon = 4;
            int iLength = frmSellDef.txtMoney.Text.Trim().Length;
            // Both ',' and '.' are tested, so the digit limit holds whichever of the two the user
            // types as the decimal separator.
            if (frmSellDef.txtMoney.Text.IndexOf(',') < (iLength - iTon - 1) && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iTon.ToString() + m_clsIniFile.ReadFile("Uints", "Units6"),
                       "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < (iLength - iTon - 1) && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iTon.ToString() + m_clsIniFile.ReadFile("Uints", "Units6"),
                       "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // iTon is reused with 2 digits for the amount: "5.123" has length 5 with '.' at 1, and
            // 1 < 2, so it is rejected; "5.12" gives 1 < 1, which is false, so it passes.
            iTon = 2;
            iLength = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLength - iTon - 1) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iTon.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                       "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLength - iTon - 1) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iTon.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                       "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            // A blank device number is rejected first, so long.Parse never sees empty text. Then
            // any value above 999999999999 is rejected, for example the thirteen-digit
            // 1000000000000.
            if (frmSellDef.txtDeviceNo.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message37"), "",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            if (long.Parse(frmSellDef.txtDeviceNo.Text) > 999999999999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message63") + "999999999999", "",
                                  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // The kind's limit amount is read by kind name, passed through ToDbString, with "-1"
            // as the call's last argument. Money strictly above the limit is rejected: with the
            // default limit of 9999, an entry of 10000 fails and 9999 passes.
            double dAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dAmount)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dAmount.ToString(),
                    "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            // A machine must be selected. SetFormView leaves the selection empty when the stored
            // machine name matches no entry.
            if (frmSellDef.cboMachineName.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message42"), "",
                  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the card written to a meter during a sale: kind 1, which FillView shows as a user
        /// card, carrying the given meter number. System parameters come from the AccountKind row
        /// named on the form, and the price ladder comes from the Price row chosen in cboPriceKind.
        /// If no price row matches, the price fields keep whatever the new CardEntity holds. Stored
        /// amount and time are not set here, unlike in the card form's builder.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
                    CardEntity clsCardEntity = new CardEntity();
                    clsCardEntity.m_iMeterNo = iMeterNo;
                    clsCardEntity.m_iCardKind = 1;
                    // Each system field is a separate lookup by kind name with "-1" as the last
                    // argument. int.Parse and double.Parse throw if the returned text is not
                    // numeric.
                    clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
                    clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
                    clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
                    clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
                    clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
                    // The write parameters carry the sale itself: money, saving number and card
                    // update number come straight from the detail entity.
                    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
                    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCardUpdateNo = clsDetailEntity.CardUpdateNo;

                    // The price id comes from the chosen price name. The query filters on that id,
                    // and at most one row is read.
                    int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
                    System.Data.Common.DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id");
                    try
                    {
                        if (clsDataReader.Read() == true)
                        {

                            // Each column is read as text and parsed, so every price and ton
                            // column of the row must hold a number.
                            clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(clsDataReader["P_Price1"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(clsDataReader["P_Price2"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(clsDataReader["P_Price3"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dPrice4 = double.Parse(clsDataReader["P_Price4"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dPrice5 = double.Parse(clsDataReader["P_Price5"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(clsDataReader["P_Ton1"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(clsDataReader["P_Ton2"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dTon3 = double.Parse(clsDataReader["P_Ton3"].ToString().Trim());
                            clsCardEntity.m_clsPricePara.m_dTon4 = double.Parse(clsDataReader["P_Ton4"].ToString().Trim());
                        }
                    }
                    finally
                    {
                        if (clsDataReader != null)
                            clsDataReader.Close();
                    }
                    return clsCardEntity;
        }
        /// <summary>
        /// Proposes a new meter number. Random.Next(25) gives 0 to 24, and multiplying by 2000
        /// gives 0 to 48000 in steps of 2000, so 3 gives 6000. That number is passed to GetMaxValue
        /// together with the Account meter-number column, and one is added to the result before it
        /// is cast to int.
        /// </summary>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            Random clsRam = new Random();
            int iInitValue = clsRam.Next(25) * 2000 ;
            return  (int)(m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iInitValue)+1);
        }


        /// <summary>
        /// The card balance after a sale is the money text parsed as a double, the same value
        /// CheckText compared with the kind's limit.
        /// </summary>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// Turns a card read back from a meter into an account record in four steps. It finds the
        /// user whose enabled account has the card's meter number, resolves that user's account and
        /// price ids under the given kind, loads the full Account row, then overlays fields from
        /// the card. When no user is found, UserId is -1 and the later queries run with -1 as the
        /// user id.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {

            AccountEntity clsAccountEntity = new AccountEntity();
            System.Data.Common.DbDataReader clsDataReader = null;
            // The final argument sits where other calls pass an order clause, and here it carries
            // the enabled filter, so only the user of an enabled account is taken.
            clsDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1");
            try
            {
                if (clsDataReader.Read() == true)
                {
                    clsAccountEntity.UserId = int.Parse(clsDataReader["AC_UserId"].ToString());
                }
                else
                {
                    // -1 is the sentinel for no enabled account with this meter number. It flows
                    // into the join as U_Id = -1.
                    clsAccountEntity.UserId = -1;
                }
            }
            finally
            {
                if (clsDataReader != null)
                    clsDataReader.Close();
            }
            string[] strTableName = { "UserInfo", "Account", "Price" };
            string[] strFieldName = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strFieldValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] strlogical = { "and", "and", "and", "and", "" };
            string[] strSymb = { "=", "=", "=", "=", "=" };

            // The same join as in SetFormView runs twice, once for AC_Id and once for P_Id, each
            // with "-1" as the call's last argument. The Id then selects the full Account row.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "AC_Id", strFieldName, strSymb, strFieldValue, strlogical, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "P_Id", strFieldName, strSymb, strFieldValue, strlogical, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // If the Id matches no row, the entity keeps only UserId, Id, PriceId and MeterNo, and
            // the flag-based overlay still runs afterwards.
            clsDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id");
            try
            {
                if (clsDataReader.Read() == true)
                {
                    // Values are parsed from the reader's text under the current culture. Every
                    // listed column must hold parseable text, or the method throws before the card
                    // overlay.
                    clsAccountEntity.LeaveAmount = double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(clsDataReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.ChargeAmount = double.Parse(clsDataReader["AC_ChargeAmount"].ToString());
                    clsAccountEntity.BrushDate = DateTime.Parse(clsDataReader["AC_BrushDate"].ToString());
                    clsAccountEntity.UserAmount1 = double.Parse(clsDataReader["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = double.Parse(clsDataReader["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = double.Parse(clsDataReader["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = double.Parse(clsDataReader["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = double.Parse(clsDataReader["AC_UserAmount5"].ToString());
                    clsAccountEntity.UserAmount6 = double.Parse(clsDataReader["AC_UserAmount6"].ToString());
                    clsAccountEntity.UserAmount7 = double.Parse(clsDataReader["AC_UserAmount7"].ToString());
                    clsAccountEntity.UserAmount8 = double.Parse(clsDataReader["AC_UserAmount8"].ToString());
                    clsAccountEntity.UserAmount9 = double.Parse(clsDataReader["AC_UserAmount9"].ToString());
                    clsAccountEntity.UserAmount10 = double.Parse(clsDataReader["AC_UserAmount10"].ToString());
                    clsAccountEntity.UserAmount11 = double.Parse(clsDataReader["AC_UserAmount11"].ToString());
                    clsAccountEntity.UserAmount12 = double.Parse(clsDataReader["AC_UserAmount12"].ToString());
                    clsAccountEntity.Enabled = int.Parse(clsDataReader["AC_Enabled"].ToString());
                    clsAccountEntity.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(clsDataReader["AC_StartCode"].ToString());
                    // The device number is parsed as a double and cast to long, so stored text
                    // such as 42.0 is accepted and any fraction is dropped.
                    clsAccountEntity.DeviceNo = (long)double.Parse(clsDataReader["AC_DeviceNo"].ToString());
                    clsAccountEntity.MachineId = int.Parse(clsDataReader["AC_MachineId"].ToString());
                }
            }
            finally
            {
                if (clsDataReader != null)
                    clsDataReader.Close();
            }
            // The flag the meter returned on the card selects the overlay. When it is 1, leave,
            // total, charge, brush date and all user amounts are taken from the card's read
            // parameters and CardLeave becomes 0. Any other value keeps the database readings and
            // sets CardLeave from the card's write parameters.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                // UserAmount without a number is set only here, from the card; the Account row
                // read earlier does not fill it.
                clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccountEntity.UserAmount1=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;
                clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7;
                clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8;
                clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9;
                clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10;
                clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11;
                clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount12;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // The money taken here is the write-parameter money, the value
                // GetCardEntity(frmSellDef) set from the detail's ChargeMoney.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }
            return clsAccountEntity;
        }
        /// <summary>
        /// Prepares the card form after the base layout. It shows the date-time group and the price
        /// kind controls, shifts the card info list down 25 pixels, lists ten card kinds in a fixed
        /// order, selects the first, and loads the price names of the current account kind.
        /// </summary>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.grpDateTime.Visible =true ;

            frmCardDef.lblPriceKind.Visible = true;

            frmCardDef.cboPriceKind.Visible = true;

            // The shift is relative to the list's current position, so each call moves it a
            // further 25 pixels.
            frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            // The entry order is shared with GetCardEntity and CheckText: index 0 is NewCard,
            // index 7 is PriceCard and index 9 is SysCard. Inserting or reordering entries changes
            // which kind number a selection produces.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CountCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "PriceCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SuperClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SysCard").Trim());
            // After the Clear and ten Adds, Count is always 10, so the first entry is selected. An
            // empty INI caption is still added as an entry.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            // Price names for the account kind are added in P_Id order. If the kind has none the
            // combo stays empty, which CheckText rejects only when the price-card entry is chosen.
            System.Data.Common.DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id");
            try
            {
                while (clsDataReader.Read() == true)
                {
                    frmCardDef.cboPriceKind.Items.Add(clsDataReader["P_Name"].ToString().Trim());
                }
            }
            finally
            {
                if (clsDataReader != null)
                    clsDataReader.Close();
            }
        }
        /// <summary>
        /// Only the price-card entry, index 7, needs a price kind, because its card carries the
        /// price ladder; every other entry passes.
        /// </summary>
        public override bool CheckText(App.View.frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 7 && frmCardDef.cboPriceKind.SelectedIndex<0 )
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "",
          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a card from the card form. Six system fields are read from AccountKind by id, the
        /// date parts come from dtpDate and the time parts from dtpTime, the selected entry is
        /// mapped to a card kind number, and the price ladder is filled from the chosen Price row.
        /// The meter number and the remaining parameters are left as the new CardEntity holds them.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {

            CardEntity clsCardEntity = new CardEntity();
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // The lookups here filter on AK_Id, resolved from the kind name, where the sale
            // builder filters on AK_Name. Each is a separate query with "-1" as the last argument.
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            // The date and the time come from two different pickers and are combined field by
            // field. FillView shows these six parts for a time card.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            
            // Maps the combo position to the kind number the card carries: 0→0, 1→2, 2→3, 3→7,
            // 4→8, 5→11, 6→12, 7→13, 8→10, 9→14. These are the numbers FillView switches on. With
            // no selection SelectedIndex is -1, the kind becomes -1, and FillView shows it as
            // unknown.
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
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 8;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 11;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 12;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 13;
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = 10;
                    break;
                case 9:
                    clsCardEntity.m_iCardKind = 14;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // With no price name chosen the id stays -1 and the query filters on P_Id = -1. If no
            // row is read, the price fields keep the new CardEntity's values, so cards without
            // prices still build.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            System.Data.Common.DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id");
            try
            {
                if (clsDataReader.Read() == true)
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(clsDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(clsDataReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon3 = double.Parse(clsDataReader["P_Ton3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon4 = double.Parse(clsDataReader["P_Ton4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(clsDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(clsDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(clsDataReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice4 = double.Parse(clsDataReader["P_Price4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice5 = double.Parse(clsDataReader["P_Price5"].ToString().Trim());
                }
            }
            finally
            {
                if (clsDataReader != null)
                    clsDataReader.Close();
            }

            return clsCardEntity;
        }
        /// <summary>
        /// Shows a card's contents as caption/value rows, choosing the rows by card kind. Every
        /// case starts with the card-kind row. The system code is printed as five digits, amounts
        /// with four decimals, level and totals with two, and tons and user amounts with none, each
        /// followed by its unit caption.
        /// </summary>
        public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
        {

            frmCardDef.lstvCardInfo.Items.Clear();
            // item is declared in the first case, but C# scopes it to the whole switch block, so
            // later cases assign it without declaring it. Moving the first case or wrapping it in
            // braces would stop the other cases compiling.
            switch(clsCardEntity.m_iCardKind )
            {
                case 0:
                    ListViewItem item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                // Kind 1, the kind GetCardEntity(frmSellDef) writes, shows only the user-card
                // caption.
                case 1:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                // Kind 2 shows the system code, limit and strong prompt. D5 pads the code, so 1
                // shows as 00001.
                case 2:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                // Kind 3 shows only the system code after the kind row.
                case 3:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    break;
                // Kind 7 lists the six time parts unpadded, with Units21 to Units26 as their
                // captions.
                case 7:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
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
                // Kind 8 shows the stored amount and the query count, with the count padded to
                // five digits, so 12 shows as 00012.
                case 8:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CountCard").Trim());
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("frmCardDef", "lblCountEnabled").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_iQueryCount.ToString("D5"));
                    break;
                // Kind 11 always shows the system code and the flag name. Only a non-zero query
                // flag adds the meter number, readings, system limits, twelve user amounts and the
                // price ladder. The price rows alternate P_BaseN captions holding PriceN values
                // with TonN rows, giving five prices and four tons.
                case 11:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    item.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    // A zero query flag stops after the flag row, so none of the detailed rows
                    // appear for it.
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastSaveAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLastAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units5").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount3.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount4.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount5.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount6.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount7.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount8.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount9.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount10.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount11.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount12.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton3").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon3.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base4").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice4.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton4").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon4.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base5").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice5.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    }
                    break;
                // Kind 12 shows the same rows as kind 11; only the kind caption differs.
                case 12:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    item.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LastSaveAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLastAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units5").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F4") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount3.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount4.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount5.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount6.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount7.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount8.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount9.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount10.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount11.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount12.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton3").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon3.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base4").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice4.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton4").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon4.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base5").Trim());
                        item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice5.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    }
                    break;
                // Kind 13 shows the system code and the price ladder only, in the same alternating
                // order as the detailed kinds.
                case 13:
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "PriceCard").Trim());
                     item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton3").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon3.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base4").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice4.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton4").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon4.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base5").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice5.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units14").Trim());
                    break;
                // Kind 10 shows only the query count, padded to five digits.
                case 10:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SuperClearCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("frmCardDef", "lblCountEnabled").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsOtherPara.m_iQueryCount.ToString("D5"));
                    break;
                // Kind 14 shows the system code and the password. D3 pads the password, so 7 shows
                // as 007.
                case 14:
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SysCard").Trim());
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D5"));
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D3"));
                    break;
                // Kinds without a case, such as -1 from an empty selection, get a single
                // unknown-card row.
                default :
                    item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        /// <summary>
        /// Only shows two query buttons, and unlike the account and card forms it does not call the
        /// base method first.
        /// </summary>
        public override void SetViewForm(App.View.frmQueryMgt frmQueryMgt)
        {
            frmQueryMgt.btnUserAmount.Visible = true;
            frmQueryMgt.btnNoQuery.Visible = true;
        }
        /// <summary>
        /// Returns the trimmed Units4 caption, the same unit used for the sale amount, totals and
        /// user amounts.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }
        /// <summary>
        /// Formats with two decimals in the current culture, so 7 gives "7.00" and 3.14159 gives
        /// "3.14", matching the F2 used for totals elsewhere in this class.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }
    }
}
