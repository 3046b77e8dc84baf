/*
 * Adapts the shared meter screens to the YA895 water meter by overriding Meter_Base hooks for four
 * forms: the price form, the account kind form, the selling form and the card form. For each form
 * one method lays out controls, captions and defaults. A CheckText overload validates the input
 * and shows the first failing message. Other overloads round entities, build CardEntity objects or
 * fill list views. Captions and messages are read from m_clsIniFile by section and key, and stored
 * data comes from m_clsDbOperate. The card kind combo order set in SetViewForm(frmCardDef) must
 * stay matched with the switches in GetCardEntity(frmCardDef) and FillView.
 */
using System;
using System.Windows.Forms;

using App.View;
using Bus.Entity;
using Bus.Public;

namespace Bus.Meter
{
    /// <summary>
    /// 水表类(YA895型号水表)
    /// </summary>
    public sealed class Meter_YA895 : Meter_Base
    {
        /// <summary>
        /// Shapes the price form for this meter. The second price group is shown, the date and
        /// level groups are hidden, and so are the fifth ton row and the sixth base and price row.
        /// Other rows keep whatever visibility the form already has.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = true;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // Each hidden row is hidden as a set of caption, text box and units label, so no part
            // of it stays on screen.
            frmPriceDef.lblTon5.Visible = false;
            frmPriceDef.txtTon5.Visible = false;
            frmPriceDef.lblTonUnits5.Visible = false;

            frmPriceDef.lblBaseUnits6.Visible = false;
            frmPriceDef.lblBase6.Visible = false;
            frmPriceDef.txtBase6.Visible = false;

            frmPriceDef.txtPrice6.Visible = false;
            frmPriceDef.lblPrice6.Visible = false;
            frmPriceDef.lblPriceUnits6.Visible = false;

            // Every price, base and other units label in this method gets the trimmed Units12
            // text, and every ton units label gets Units2. The key is read again for each label.
            frmPriceDef.lblPriceUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits3.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblOtherUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblTonUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units2").Trim();

            frmPriceDef.lblBaseUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units2").Trim();

            frmPriceDef.lblBaseUnits3.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits4.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits5.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits6.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits3.Text = this.m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits4.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits4.Text = this.m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits5.Text = this.m_clsIniFile.ReadFile("Units", "Units12").Trim();

            //调整位置
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 0);
            // Once the date and level groups are hidden, grpPrice1 moves to y 0 and both buttons
            // move to a fixed y of 495, each keeping its current x.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 495);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 495);

            // The price-length selector is hidden but still gets index 4, so code that reads
            // cboPriceLen.SelectedIndex sees that value. Setting it throws
            // ArgumentOutOfRangeException if the combo holds fewer than five items.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 4;
        }
        /// <summary>
        /// Validates the price form in a fixed order and stops at the first failure, showing that
        /// rule's message from the frmPriceDef section and returning false. Price1 to Price5 and
        /// Ton1 to Ton4 must be at most 999.9. txtBase2 to txtBase6 must not be blank, and Price2
        /// to Price5 must not be zero, while Price1 may be zero. double.Parse throws
        /// FormatException on blank or non-numeric text, so the numeric boxes must already hold
        /// numbers when this runs.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {

            // Price1 is checked first. For example, 1000 fails here with Message5 plus " 999.9",
            // while exactly 999.9 passes because the test is strictly greater.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message5") + " 999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查基准量
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                // A base box that is empty or holds only spaces is rejected before the next price
                // is parsed. txtBase2 to txtBase6 each have their own message key, Message20 to
                // Message24 in that order.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message20"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Price and base checks alternate, so the message shown always belongs to the earliest
            // failing box in this sequence, not to the worst error.
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message8") + " 999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查基准量
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message21"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message9") + " 999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查基准量
            if (frmPriceDef.txtBase4.Text.Trim().Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message22"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice4.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message28") + " 999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查基准量
            if (frmPriceDef.txtBase5.Text.Trim().Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message23"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice5.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message29") + " 999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查基准量
            if (frmPriceDef.txtBase6.Text.Trim().Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message24"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }



            // Ton1 to Ton4 share the 999.9 ceiling and use Message6, Message7, Message25 and
            // Message26 in that order. For example, a Ton3 of 1200 fails with Message25.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon2.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon3.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message25") + "999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon4.Text) > 999.9)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message26") + "999.9",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The zero checks come last, so a Price2 of 0 is reported only after every range and
            // blank check has passed. Message31 to Message34 belong to Price2 to Price5.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message31"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message32"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice4.Text) == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message33"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice5.Text) == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message34"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Rounds the price entity's numbers to one decimal by formatting with F1 and parsing the
        /// text back. For example, a Price2 of 1.26 becomes "1.3" and then 1.3. Formatting and
        /// parsing both use the current culture, so the value reads back correctly. Only Base1 to
        /// Base3, Other1, Other2, Ton1 to Ton4 and Price1 to Price5 are assigned, and the caller's
        /// entity carries the rounded values through the ref parameter.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F1"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F1"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F1"));

            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F1"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F1"));

            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F1"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F1"));
            clsPrice.Ton3 = double.Parse(clsPrice.Ton3.ToString("F1"));
            clsPrice.Ton4 = double.Parse(clsPrice.Ton4.ToString("F1"));

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F1"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F1"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F1"));
            clsPrice.Price4 = double.Parse(clsPrice.Price4.ToString("F1"));
            clsPrice.Price5 = double.Parse(clsPrice.Price5.ToString("F1"));
        }
        /// <summary>
        /// Filters input on the price form box by box. For txtBase1 to txtBase5, txtTon1 to
        /// txtTon4, txtOther1 and txtOther2, it returns false when CheckBit(txtTextBox, 1) returns
        /// true. Any other box, including every price box, returns true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            //输入整数位数检查
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                // Boxes are matched by Name rather than by reference, so this depends on each
                // control on the form having a distinct name.
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase3.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase4.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase5.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            // The ton boxes pass the same argument 1 to CheckBit as the base and other boxes. The
            // account form overload passes 0 instead.
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon2.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon3.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon4.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 1))
                {
                    return false;
                }
            }


            // A box that matched none of the names, or whose CheckBit call returned false, is
            // accepted.
            return true;
        }
        /// <summary>
        /// Lays out the account kind form on top of the base layout. The meter-number combo is
        /// emptied and hidden, and the block combo gets one fixed entry and is locked. Amount
        /// fields are enabled with Units1 captions, and the strong-prompt and level boxes are
        /// masked and disabled. Defaults are filled in only when txtId does not yet name an
        /// AccountKind row.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base call runs first, so every setting below overrides whatever it set.
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Items.Clear();

            // The block list is rebuilt with only the Num5 entry. CheckText sends SelectedIndex +
            // 1 as the block, so selecting this entry gives block 1.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(this.m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // No AccountKind row with this AK_Id means a new kind. In that case the system code,
            // limit amount and name get starting values and the system code stays editable. For an
            // existing kind the system code box is disabled, so it cannot be changed here.
            if (!(this.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())))
            {
                // The starting values "7781" and "9999" are literal text, and the name copies the
                // meter kind combo's current text.
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
                frmAccountDef.txtSysCode.Enabled = true;
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The password box is disabled and masked with '*' whichever branch ran above.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '*';
            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units1");
            // The strong prompt and level boxes are disabled and masked with '-', so their content
            // is not shown on screen.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // The max amount controls and the meter number combo and label are hidden; the combo's
            // items were already cleared above.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Validates the account kind form and stops at the first failure with a message from the
        /// frmAccountDef section, returning false. For a new kind it refuses a block already used
        /// by an AccountKind row whose AK_MeterId is in (23). It then caps the limit at 999999 and
        /// the stored amount, weak prompt and over-flat values at 9999, and requires a system code
        /// of at most 9999.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // Both conditions must hold: txtId is not yet in AccountKind, and a row matches
            // AK_MeterId in (23) and AK_Block equal to the selected index plus one. For example,
            // with the only block selected, index 0 gives AK_Block = 1; with nothing selected, the
            // value sent is 0.
            if ((!(this.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))) &&
                (this.m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" },
                                            new string[] { " in ", "=" }, new string[] { "(23)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" })))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The limit ceiling is 999999, while the next three caps are 9999. For example, a
            // stored amount of 10000 fails with Message6 followed by 9999. double.Parse throws on
            // blank or non-numeric text.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "9999",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "9999",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // An empty system code is rejected with Message11 before int.Parse reads it. A code
            // such as 12000 then fails the 9999 cap with Message12.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message11"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }


            return true;
        }
        /// <summary>
        /// Rounds the weak prompt, over-flat, limit and stored amounts to whole numbers with an F0
        /// format-and-parse round trip. For example, 12.7 becomes "13" and then 13. These are the
        /// same four fields whose boxes CheckInputKey checks with 0, and no other field is changed.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));

            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
        }
        /// <summary>
        /// Uses the same name-matching filter as the price form overload, but for the limit, stored
        /// amount, weak prompt and over-flat boxes, with 0 as the CheckBit argument. Every other
        /// box is accepted.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            //输入整数位数检查
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (this.CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Prepares the selling form for one user and account kind. After the base layout, the
        /// account list is rebuilt with fifteen columns and gets at most one row for the user's
        /// enabled account under the selected kind. Then money is made the input and amount becomes
        /// read-only. txtUserId must hold an integer, or int.Parse throws.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes both items and columns, so a repeated call does not stack
            // duplicate columns.
            frmSellDef.lstvAccount.Clear();

            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // The account kind id is resolved from the combo's displayed name and used as a query
            // value below.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Headers come from the Account section. Card leave gets a Units1 suffix, and total
            // and user amounts get Units2. The column order must match the SubItems.Add order
            // below: flag, card leave, meter number, total, date, six user amounts, then four
            // statuses.
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 150);

            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2"), 130);

            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);

            // The arrays are read position by position: U_Id, AC_PriceId, P_AccKindId, U_Id and
            // AC_Enabled are paired with "=" and with AC_UserId, P_Id, the kind id, the user id
            // and "1", linked by "and". The using block disposes the reader.
            using (System.Data.Common.DbDataReader dbDataReader = this.m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" },
                                                                   new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                   new string[] { "=", "=", "=", "=", "=" },
                                                                   new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                                                                   new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                // Only the first row is shown, even if the query returns more. With no row, the
                // list keeps its columns and stays empty.
                if (dbDataReader.Read())
                {
                    System.Windows.Forms.ListViewItem lviDetail = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)(dbDataReader["AC_BrushFlag"])).Trim());
                    // Tag keeps the raw AC_BrushFlag number, while the item text shows its name.
                    // The (int) casts unbox the reader values, so these columns must come back as
                    // 32-bit integers or an InvalidCastException is raised.
                    lviDetail.Tag = (int)(dbDataReader["AC_BrushFlag"]);

                    // Numeric cells are parsed from the reader's text and reformatted. Card leave
                    // and user amounts are shown as whole numbers and the total to one decimal.
                    // The meter number is padded to eight digits, so 1234 shows as 00001234.
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    lviDetail.SubItems.Add(int.Parse(dbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    lviDetail.SubItems.Add(dbDataReader["AC_BrushDate"].ToString().Trim());

                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    lviDetail.SubItems.Add(double.Parse(dbDataReader["AC_UserAmount6"].ToString().Trim()).ToString("F0").Trim());

                    // The four status columns are turned into names by AccountEntityCtr helpers,
                    // in the same order as their headers.
                    lviDetail.SubItems.Add(AccountEntityCtr.OverFlatToName((int)(dbDataReader["AC_OverFlat"])).Trim());
                    lviDetail.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)(dbDataReader["AC_MagneticStatus"])).Trim());
                    lviDetail.SubItems.Add(AccountEntityCtr.ElectricToName((int)(dbDataReader["AC_Electric"])).Trim());
                    lviDetail.SubItems.Add(AccountEntityCtr.MotFlagToName((int)(dbDataReader["AC_StallStatus"])).Trim());
                }
            }

            // The amount box stays visible but disabled, and money is the editable input;
            // CheckText and CardLeave both read txtMoney.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;

            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;
            // The amount units caption uses Units2, the same text that GetUnits returns.
            frmSellDef.lblAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units2");
        }
        /// <summary>
        /// Accepts only a card whose m_iCardKind is 0, the kind FillView labels NewCard. Any other
        /// kind returns false, including 1, which the selling GetCardEntity writes.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validates the money typed on the selling form. It rejects a comma or point placed before
        /// a cut-off index taken from the amount box's length. It then rejects money above the
        /// account kind's AK_LimitAmount. Each failure shows a frmSellDef message and returns
        /// false.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {

            // With iXsbit at 0, the cut-off is the amount text length minus 1. For example, an
            // amount text of "120" gives 2, so money "1.5" (point at index 1) fails with
            // Message16, while "12.5" (point at index 2) passes.
            int iXsbit = 0;
            int iTmpInt = frmSellDef.txtAmount.Text.Trim().Length;

            //检查金额是否有小数点
            if ((frmSellDef.txtMoney.Text.IndexOf(',') < (iTmpInt - iXsbit - 1)) &&
                (frmSellDef.txtMoney.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message16"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The point test repeats the comma test with the same cut-off and Message16. IndexOf
            // returns -1 when there is no separator, and that always passes.
            if ((frmSellDef.txtMoney.Text.IndexOf('.') < (iTmpInt - iXsbit - 1)) &&
                (frmSellDef.txtMoney.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message16"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The limit is looked up by account kind name, quoted through ToDbString. For example,
            // with a stored limit of 500, money of 600 fails with Message19 followed by 500, while
            // 500 itself passes because the test is strictly greater.
            double dLimitAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                                          "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the card for a sale. It has kind 1 and the given meter number, and its system
        /// parameters come from the AccountKind row whose AK_Name matches the selected kind. The
        /// charge money and saving number come from clsDetailEntity. Each AccountKind field is
        /// fetched by its own GetFieldValue call and then parsed.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();


            clsCardEntity.m_iMeterNo = iMeterNo;
            // Kind 1 is the code FillView shows as UserCard, and CheckNewCard refuses it.
            clsCardEntity.m_iCardKind = 1;

            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                                                  "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
                                                  "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat",
                                                  "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
                                                  "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());


            // Only the write parameters of m_clsMeterPara1 are filled here. GetAccountEntity uses
            // m_dMoney as the card leave when a card's return flag is not 1.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;



            return clsCardEntity;
        }
        /// <summary>
        /// Returns one more than the value GetMaxValue gives for Account.AC_MeterNo. The third
        /// argument is a random multiple of 2000 from 0 to 48000, because Random.Next(25) yields 0
        /// to 24; a draw of 3 sends 6000.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int iMaxMeterNo = 0;
            Random clsRndNo = new Random();

            iMaxMeterNo = clsRndNo.Next(25) * 2000;
            // The cast truncates the GetMaxValue result to an int before 1 is added. For example,
            // a result of 6000 gives meter number 6001.
            return (int)(this.m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iMaxMeterNo)) + 1;
        }
        /// <summary>
        /// The card leave is the money typed on the form, parsed directly from txtMoney. Blank or
        /// non-numeric text makes double.Parse throw.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }
        /// <summary>
        /// Rebuilds an AccountEntity for a card. It finds the user of the enabled account with the
        /// card's meter number and resolves the account and price ids through the user, kind and
        /// price join. It loads the stored account row as a baseline, then overlays values from the
        /// card. With return flag 1, the card's readings replace the stored ones and card leave is
        /// 0; otherwise card leave is the money written to the card.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();


            using (System.Data.Common.DbDataReader dbDataReader = this.m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                // If no enabled account has this meter number, UserId becomes -1 and the id
                // lookups below then search for user -1.
                if (dbDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(dbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // AC_Id and P_Id use the same join and conditions as SetFormView's query, but with the
            // user found above. Each lookup passes "-1" as its last argument, and int.Parse reads
            // the returned text.
            clsAccountEntity.Id = int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id",
                                          new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                          new string[] { "=", "=", "=", "=", "=" },
                                          new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                          new string[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccountEntity.PriceId = int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id",
                                          new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                          new string[] { "=", "=", "=", "=", "=" },
                                          new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                          new string[] { "and", "and", "and", "and", "" }, "-1"));
            // MeterNo always comes from the card, not from the stored row.
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // The stored Account row fills the statuses, total, date, user amounts, enabled flag,
            // serial and start code. If no row has this AC_Id, these fields keep the values a new
            // AccountEntity starts with.
            using (System.Data.Common.DbDataReader dbDataReader = this.m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (dbDataReader.Read())
                {
                    clsAccountEntity.MagneticStatus = (int)(dbDataReader["AC_MagneticStatus"]);
                    clsAccountEntity.StallStatus = (int)(dbDataReader["AC_StallStatus"]);
                    clsAccountEntity.OverFlat = (int)(dbDataReader["AC_OverFlat"]);
                    clsAccountEntity.Electric = (int)(dbDataReader["AC_Electric"]);
                    clsAccountEntity.TotalAmount = double.Parse(dbDataReader["AC_TotalAmount"].ToString());
                    // BrushDate is parsed from the column's text, so that text must be a date the
                    // current culture can read.
                    clsAccountEntity.BrushDate = DateTime.Parse(dbDataReader["AC_BrushDate"].ToString());

                    clsAccountEntity.UserAmount1 = double.Parse(dbDataReader["AC_UserAmount1"].ToString());
                    clsAccountEntity.UserAmount2 = double.Parse(dbDataReader["AC_UserAmount2"].ToString());
                    clsAccountEntity.UserAmount3 = double.Parse(dbDataReader["AC_UserAmount3"].ToString());
                    clsAccountEntity.UserAmount4 = double.Parse(dbDataReader["AC_UserAmount4"].ToString());
                    clsAccountEntity.UserAmount5 = double.Parse(dbDataReader["AC_UserAmount5"].ToString());
                    clsAccountEntity.UserAmount6 = double.Parse(dbDataReader["AC_UserAmount6"].ToString());
                    clsAccountEntity.Enabled = (int)(dbDataReader["AC_Enabled"]);
                    clsAccountEntity.MeterSn = dbDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(dbDataReader["AC_StartCode"].ToString());
                }
            }





            // BrushFlag always comes from the card's return flag, and it decides whether the card
            // or the stored row supplies the readings.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                // Flag 1 replaces the four statuses, total, brush date and six user amounts with
                // the card's read parameters. The enabled flag, serial and start code stay as
                // loaded.
                clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccountEntity.StallStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;

                clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;

                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                // For any other flag the card's readings are not used, and only the money written
                // to it becomes the card leave. For example, flag 0 with m_dMoney 50 gives a
                // CardLeave of 50 and keeps the stored readings.
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }

            return clsAccountEntity;
        }
        /// <summary>
        /// Lays out the card form. It shows the price kind selector, moves the card info list down
        /// 25 pixels, fills the card kind combo, and lists the price names for the form's account
        /// kind.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,
                                                                       frmCardDef.lstvCardInfo.Location.Y + 25);



            // GetCardEntity maps the position of these seven items to card kinds: 0 NewCard to 0,
            // 1 SetCard to 2, 2 ClearCard to 3, 3 CheckCard to 4, 4 ValueCard to 6, 5 TimeCard to
            // 7, 6 ClearingCard to 10. Adding or reordering items must be matched there and in
            // FillView.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

            // After the seven adds the count is seven, so the first entry, NewCard, is selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // Price names are loaded in P_Id order for the account kind named in txtAccountKind.
            // GetCardEntity turns the chosen name back into an id with PriceEntityCtr.NameToId.
            int iMeterKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            frmCardDef.cboPriceKind.Items.Clear();
            using (System.Data.Common.DbDataReader dbDataReader = this.m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iMeterKindId.ToString(), "order by P_Id"))
            {
                while (dbDataReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dbDataReader["P_Name"].ToString().Trim());
                }
            }

        }
        /// <summary>
        /// Only a set card, combo index 1, requires a price kind to be selected; every other card
        /// kind passes. A failure shows Message9 and returns false.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1)
            {
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmCardDef", "Message9"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the card to write from the card form. System code and stored amount come from the
        /// AccountKind row of the form's account kind, date and time from the two pickers, the kind
        /// from the combo index, and the price table from the chosen price kind. All parts are
        /// filled whatever kind is chosen; FillView shows only what applies to each kind.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iMeterKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                                                      "AK_Id", "=", iMeterKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount",
                                                    "AK_Id", "=", iMeterKindId.ToString(), "-1").Trim());

            // Date parts come from dtpDate and time parts from dtpTime, so each picker supplies
            // only its own half.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // An index outside 0 to 6, such as -1 when nothing is selected, gives kind -1, which
            // FillView shows as UnknowCard.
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
                case 6:
                    clsCardEntity.m_iCardKind = 10;//发送清零卡
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // With no price kind text, the id stays -1 and the query asks for P_Id = -1. When no
            // row comes back, the price parameters keep the values a new CardEntity starts with.
            int iPriceKindId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceKindId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (System.Data.Common.DbDataReader dbDataReader = this.m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKindId.ToString(), "order by P_Id"))
            {
                if (dbDataReader.Read())
                {
                    // Four ton thresholds and five prices are copied, matching the Ton1 to Ton4
                    // and Price1 to Price5 fields that FormatEntity rounds on the price side.
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbDataReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbDataReader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon3 = double.Parse(dbDataReader["P_Ton3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon4 = double.Parse(dbDataReader["P_Ton4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbDataReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbDataReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbDataReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice4 = double.Parse(dbDataReader["P_Price4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice5 = double.Parse(dbDataReader["P_Price5"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }
        /// <summary>
        /// Rebuilds the card info list from a card's kind. Every kind gets a CardKind row naming
        /// the kind, and most also add the system code padded to four digits, so 12 shows as 0012.
        /// The set card adds the stored amount and the price table, the time card adds six date and
        /// time parts, and unlisted kinds show UnknowCard.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            System.Windows.Forms.ListViewItem lviTmpItem = null;

            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                    // The set card lists the system code, then the stored amount as a whole number
                    // with Units1. Prices and tons then alternate: each price to one decimal with
                    // Units1 under a P_Base caption, and each ton as a whole number with Units2.
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F1").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F1").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F1").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Ton3").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon3.ToString("F0").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base4").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice4.ToString("F1").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Ton4").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon4.ToString("F0").Trim() + this.m_clsIniFile.ReadFile("Units", "Units2").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Price", "P_Base5").Trim());
                    // No ton follows the fifth price, so the table ends with a price row.
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice5.ToString("F1").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1").Trim());

                    break;
                case 3:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 4:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 6:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 7:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    // Time card rows use the Units21 to Units26 captions for year, month, day,
                    // hour, minute and second, shown as plain numbers without padding.
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                case 10:
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lviTmpItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    // Any kind not listed above is shown as an unknown card, including -1 from
                    // GetCardEntity's default branch and any other code read from a card.
                    lviTmpItem = frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lviTmpItem.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        /// <summary>
        /// Returns the trimmed Units2 text, the caption this class also uses for ton and total
        /// amounts.
        /// </summary>
        public override string GetUnits()
        {
            return this.m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        /// <summary>
        /// Formats with two decimals under the current culture. For example, 3.5 becomes "3.50".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return (dValue).ToString("F2");
        }
    }
}
