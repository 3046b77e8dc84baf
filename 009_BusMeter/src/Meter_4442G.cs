/*
 * Tailors the shared meter screens to the account kinds whose AK_MeterId is one of 54, 55, 56 or
 * 57, by overriding the Meter_Base hooks for four forms: price, account kind, selling and card.
 * Each hook reads captions, units and messages from m_clsIniFile and reads or checks rows through
 * m_clsDbOperate, so both must be ready before any method runs. Prices keep two decimals, while
 * account and sale amounts are whole numbers. The selling hooks share one join over UserInfo,
 * Account, Price and AccountKind that finds the user's enabled account. AK_Block (1, 2 or 3) picks
 * which of the three meter para slots on a CardEntity is written when a card is built and read
 * back when an account is rebuilt from a card.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
 
using App.View;
using Bus.Entity;
 
namespace Bus.Meter
{
    /// <summary>
    /// Sealed subclass that changes only behaviour by overriding the base hooks; every member it
    /// uses (m_clsIniFile, m_clsDbOperate, CheckBit) comes from Meter_Base.
    /// </summary>
    public sealed class Meter_4442G : Meter_Base
    {
        #region 价格相关
        /// <summary>
        /// Hides the second price group, the date group and the level group, then pulls the first
        /// price group and the buttons up so the shorter form has no gaps.
        /// </summary>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels on the price form read the same Units13 key, so changing that
            // one ini entry relabels every price field at once.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units13").Trim();

            // Only the Y coordinate changes, to 100; X is kept from the designer layout, so the
            // group stays in its column and just moves up into the space left by the hidden
            // groups.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);

            // Both buttons move to the same Y of 400 and keep their own X positions, so they stay
            // side by side under the moved price group.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            // The price length choice is hidden and fixed to its first entry, so anything that
            // reads cboPriceLen still gets a value; setting index 0 needs the combo to hold at
            // least one item, or WinForms throws ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// Checks only txtPrice1 against the 999.99 ceiling and returns false after telling the
        /// user. The other price fields are not range-checked here.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // double.Parse throws on empty or non-numeric text instead of returning false, so the
            // text box must already hold a number. For example, 999.99 passes and 1000 fails.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // The message from the Message5 key is followed by the ceiling itself, so the
                // shown text ends in 999.99.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Rounds each price field to two decimals by formatting with F2 and parsing the string
        /// back. For example, 3.14159 becomes "3.14" and then 3.14. Formatting and parsing both use
        /// the current culture, so the round trip stays consistent.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// Returns false for a key on the base or other-price boxes when CheckBit(textBox, 2) is
        /// true, and true for every other box. The 2 lines up with the two-decimal rounding in
        /// FormatEntity.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by their Name string rather than by reference, so a renamed
            // control would no longer be caught here.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            else if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            else if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            return true;
        }        
        #endregion

        #region 账户类型相关
        /// <summary>
        /// Lets the base class set up the account kind form first, then replaces the block choices,
        /// decides whether the system code and block can be edited, and fixes which amount fields
        /// are shown or enabled.
        /// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            // The meter number list is emptied and later hidden, so this meter type never offers a
            // meter number choice.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // Only three block entries are added, in the order Num1, Num2, Num3. CheckText turns
            // the selected index into a block number by adding 1, so this order must match block
            // numbers 1 to 3.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());

            // Looks up every account kind for meter ids 54–57, ordered by AK_Id, and uses only the
            // first row. That means the system code shared by these kinds comes from the lowest-id
            // kind that already exists.
            using (DbDataReader clsDbReader
                    = m_clsDbOperate.GetRecord("AccountKind",
                                               "*",
                                               "AK_MeterId", " in ", "(54,55,56,57)",
                                               "order by AK_Id"))
            {
                // If such a kind exists, its system code is copied in and locked, so every later
                // kind of this meter type uses the same code.
                if (clsDbReader.Read())
                {
                    frmAccountDef.txtSysCode.Text = clsDbReader["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    // With no existing kind the box is filled with 7781 and left editable, so the
                    // first kind of this type sets the code.
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }
            }

            int iId;
            // Id text that is not an integer is looked up as -1 instead of throwing, so a blank id
            // on a new record goes down the new-record path.
            string strId = int.TryParse(frmAccountDef.txtId.Text.Trim(), out iId) ? iId.ToString() : "-1";
            // An existing kind keeps its block locked, because changing it would move where its
            // cards are written. A new kind gets an editable block, a default limit of 999999 and
            // a name copied from the meter kind combo.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", strId))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }                  
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "999999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // The system password is greyed out and masked with '-', so it can be neither seen nor
            // edited on this meter type.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            // The limit, stored, weak and strong prompt amounts share the Units3 unit and stay
            // editable. The overflat and level boxes are masked and disabled, matching the
            // whole-number fields that FormatEntity and CheckInputKey cover.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units3");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // The max amount row and the meter number row are hidden entirely, not just disabled.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Runs the account kind checks in order and stops at the first failure, showing its
        /// message and returning false. The order is: block clash for a new kind, then the four
        /// amount ceilings, then the system code.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            int iId;
            string strId = int.TryParse(frmAccountDef.txtId.Text.Trim(), out iId) ? iId.ToString() : "-1";
            // Only a new kind, one whose id is not yet in AccountKind, is checked for a block
            // clash. It fails when any meter 54–57 kind already uses block SelectedIndex+1. For
            // example, picking the second entry checks AK_Block = 2.
            if ((!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", strId)) &&
                m_clsDbOperate.CheckRecord(new string[]{"AccountKind"},
                                           new string[]{"AK_MeterId", "AK_Block"},
                                           new string[]{" in ", "="},
                                           new string[]{"(54,55,56,57)", 
                                                        (frmAccountDef.cboBlock.SelectedIndex + 1).ToString()},
                                           new string[]{"and", ""}))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Each amount is parsed with double.Parse, which throws on non-numeric text. The limit
            // and stored amounts may be at most 999999; the weak and strong prompts at most 9999.
            // Equal values pass.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999", "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999", "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999", "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }            

            // The empty check comes before int.Parse so that a blank system code gets a message
            // instead of an exception.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The system code must parse as an int no greater than 9999, and 6902 is refused
            // outright; every other value up to 9999 is accepted.
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) == 6902)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") + "6902", "",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the four amounts to whole numbers with F0 and parses the result back. For
        /// example, 12.6 gives "13" and 13, and 12.4 gives 12. The result then matches the
        /// whole-number display used elsewhere in this class.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
        }
        /// <summary>
        /// Same pattern as the price version, but with 0 passed to CheckBit, in line with the F0
        /// rounding. Only the limit, stored, weak and strong boxes are checked; any other box
        /// returns true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            else if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            else if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            else if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 售电相关
        /// <summary>
        /// After the base setup, rebuilds the account list with the user's enabled account for the
        /// selected account kind and switches the amount input to free text.
        /// </summary>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes the columns as well as the items, which is why all eight
            // columns are added again below.
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is blank or not numeric, so this form must
            // already hold a valid user.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units3"), 150);

            // The field, operator and value arrays line up by position. They read U_Id =
            // AC_UserId, AC_PriceId = P_Id, P_AccKindId = the kind id, U_Id = the user id and
            // AC_Enabled = 1, which joins the user to one enabled account priced under this kind.
            using (DbDataReader clsDbReader 
                        = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                                                   new string[] { "*" },
                                                   new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                   new string[] { "=", "=", "=", "=", "=" },
                                                   new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                                                   new string[] { "and", "and", "and", "and", ""},
                                                   "order by U_Id"))
            {
                // Only the first matching row is shown; if no row matches, the list keeps its
                // columns and has no items.
                if (clsDbReader.Read())
                {
                    ListViewItem listViewItem = frmSellDef.lstvAccount.Items.Add(Bus.Entity.AccountEntityCtr.BrushFlagToName((int)clsDbReader["AC_BrushFlag"]).Trim());

                    // The raw brush flag is kept in Tag, while the visible text holds its display
                    // name, so code that reads the list can use the number directly.
                    listViewItem.Tag = (int)clsDbReader["AC_BrushFlag"];
                    listViewItem.SubItems.Add(double.Parse(clsDbReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // The meter number is zero-padded to six digits; for example, 42 shows as
                    // "000042". The amounts are shown with no decimals.
                    listViewItem.SubItems.Add(int.Parse(clsDbReader["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    listViewItem.SubItems.Add(Bus.Entity.AccountEntityCtr.MotFlagToName((int)clsDbReader["AC_MotStatus"]).Trim());
                    listViewItem.SubItems.Add(double.Parse(clsDbReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    listViewItem.SubItems.Add(double.Parse(clsDbReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    listViewItem.SubItems.Add(double.Parse(clsDbReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    listViewItem.SubItems.Add(double.Parse(clsDbReader["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                }
            }

            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;

            // The free-text amount box is shown and enabled and the preset amount combo is hidden,
            // so CheckText and CardLeave read txtAmount.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }
        /// <summary>
        /// Decides whether the inserted card fits this user. Card kind 0 passes only when the user
        /// has no enabled account on a meter 54–57 kind. Kind 1 passes only when its meter number
        /// equals that account's AC_MeterNo. Any other kind fails.
        /// </summary>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, Bus.Entity.CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            if (clsCardEntity.m_iCardKind == 0)
            {
                // Same join as the account list, with AccountKind added so that AK_MeterId can be
                // limited to 54–57.
                if (m_clsDbOperate.CheckRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                                               new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                                               new string[] { "=", "=", "=", " in ", "=", "=" },
                                               new string[] { "AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserId.ToString(), "1" },
                                               new string[] { "and", "and", "and", "and", "and", ""}))
                {
                    return false;
                }
            }
            else if (clsCardEntity.m_iCardKind == 1)
            {
                // The value from GetFieldValue is run through int.Parse, so it must be numeric.
                // The "-1" passed as the last argument is compared like any other meter number.
                if (clsCardEntity.m_iMeterNo !=
                    int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                                                            "AC_MeterNo",
                                                            new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                                                            new string[] { "=", "=", "=", " in ", "=", "=" },
                                                            new string[] { "AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserId.ToString(), "1" },
                                                            new string[] { "and", "and", "and", "and", "and", ""},
                                                            "-1")))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks the sale amount text, then the account kind's limit, and returns false with a
        /// message at the first failure.
        /// </summary>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            int iCount = frmSellDef.txtAmount.Text.Trim().Length;
            int i = 0;
            // With i fixed at 0, a comma or dot anywhere but the last trimmed position is
            // rejected. For example, "12.5" has the dot at index 2, which is less than 3, so it
            // fails; "12." has it at 2, not less than 2, so it passes.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iCount - i - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iCount - i - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The limit comes from AccountKind, looked up by the name in the combo, escaped with
            // ToDbString, with "-1" passed as the fallback argument. double.Parse throws on
            // non-numeric text.
            double dLimitAmount 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", 
                                                            "AK_LimitAmount", 
                                                            "AK_Name", 
                                                            "=", 
                                                            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                            "-1").Trim());
            // An amount equal to the limit passes; only a larger one is rejected, and the message
            // ends with the limit value.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString() + "", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the card to write for a sale. The card is a kind-1 card for the given meter
        /// number, carries the kind's system parameters and puts this detail's charge amount and
        /// saving number into the slot chosen by AK_Block.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, 
                                                 int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            
            // Each parameter is a separate GetFieldValue lookup by account kind name, so five
            // queries run. Each result is parsed, and a non-numeric value throws.
            clsCardEntity.m_iOperateBlock 
                = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                         "AK_Block",
                                                         "AK_Name", 
                                                         "=",
                                                         m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                          "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_iSysCode 
                = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                         "AK_SysCode", 
                                                         "AK_Name", 
                                                         "=",
                                                         m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                         "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_LimitAmount", 
                                                            "AK_Name", 
                                                            "=",
                                                            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                            "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_WeakPrompt", 
                                                            "AK_Name", 
                                                            "=",
                                                            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                            "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_StrongPrompt", 
                                                            "AK_Name", 
                                                            "=",
                                                            m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                            "-1").Trim());

            // Blocks 1, 2 and 3 go to meter para 1, 2 and 3. Any other block value writes no
            // amount, so the card carries only the system parameters.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            // Meter kind 2 is set in this method and in the card form's GetCardEntity, so cards
            // from both paths agree on it.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;

            return clsCardEntity;
        }
        /// <summary>
        /// Reuses the meter number of the user's enabled account for a meter 54–57 kind when one
        /// exists. Otherwise it asks GetMaxValue for a value based on a random offset and returns
        /// that value plus one.
        /// </summary>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            
            using (DbDataReader clsDbReader 
                     = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                                                   new string[] { "*" },
                                                   new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                                                   new string[] { "=", "=", "=", " in ", "=", "=" },
                                                   new string[] { "AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserId.ToString(), "1" },
                                                   new string[] { "and", "and", "and", "and", "and", ""},
                                                   "order by U_Id"))
            {
                if (clsDbReader.Read())
                {
                    // The early return inside the using block still disposes the reader before the
                    // method exits.
                    return (int)clsDbReader["AC_MeterNo"];
                }
            }
            
            Random clsRandom = new Random();
            // Next(25) returns 0 to 24, so the value passed to GetMaxValue is a multiple of 2000
            // from 0 to 48000. For example, 7 gives 14000.
            int i = clsRandom.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)i) + 1;             
        }
        /// <summary>
        /// The card's remaining value for a sale is the typed amount, parsed as a double; CheckText
        /// has already limited its format and size.
        /// </summary>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// Rebuilds the account after a card has been written or read. It starts from the database
        /// row of the enabled account that holds the card's meter number, then overlays the values
        /// the card returned for this kind's block.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();

            // AK_Block is read first because it decides, at the end, which meter para slot on the
            // card is trusted.
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                                "AK_Block", 
                                                                "AK_Id", 
                                                                "=",
                                                                iAccKindId.ToString(), 
                                                                "-1"));

            using (DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", 
                                     "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                                     "and AC_Enabled = 1"))
            {
                // An enabled account with this meter number gives the user id. With none, the user
                // id is -1, and the following lookups search for user -1.
                if (clsDbReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(clsDbReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            // Account id and price id both come from the user–account–price join for this kind.
            // The "-1" fallback argument must parse as an int, as must the value found.
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                         "AC_Id", 
                                                                         new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                        new string[] { "=", "=", "=", "=", "=" },
                                                                        new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                                                        new string[] { "and", "and", "and", "and", "" }, "-1"));

            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                              "P_Id", 
                                                                              new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                              new string[] { "=", "=", "=", "=", "=" },
                                                                              new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                                                              new string[] { "and", "and", "and", "and", "" }, 
                                                                              "-1"));

            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // These stored values load before the block check so that a card which returned no
            // reading still leaves the account with its database amounts.
            using (DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id",
                                     "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (clsDbReader.Read())
                {
                    clsAccountEntity.MotStatus = (int)clsDbReader["AC_MotStatus"];
                    clsAccountEntity.LeaveAmount = double.Parse(clsDbReader["AC_LeaveAmount"].ToString());
                    clsAccountEntity.ChargeAmount = double.Parse(clsDbReader["AC_ChargeAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(clsDbReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.OverflatAmount = double.Parse(clsDbReader["AC_OverflatAmount"].ToString());
                    clsAccountEntity.Enabled = (int)clsDbReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsDbReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(clsDbReader["AC_StartCode"].ToString());
                }
            }

            // When the slot's return flag is 1, the card's read values replace the stored status
            // and amounts, and CardLeave becomes 0. Any other flag keeps the stored values and
            // sets CardLeave to the amount written into that slot. A block outside 1 to 3 leaves
            // BrushFlag and CardLeave at their defaults.
            if (iBlock == 1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0.0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }

            return clsAccountEntity;
        }
        #endregion

        #region 卡操作相关
        /// <summary>
        /// After the base setup, fills the card kind list with six entries whose order is the index
        /// order GetCardEntity maps to card kind codes, so the two must change together.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // The first entry is preselected so that GetCardEntity does not see index -1 and fall
            // into its unknown-kind case.
            if (frmCardDef.cboCardKind.Items.Count > 0) frmCardDef.cboCardKind.SelectedIndex = 0;
        }
        /// <summary>
        /// Builds a card from the card form. The kind's parameters come from the account kind named
        /// in txtAccountKind, the time comes from the two pickers, and the card kind code comes
        /// from the selected list index.
        /// </summary>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            // NameToId turns the displayed kind name into the AK_Id that every lookup below
            // filters on.
            int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock 
                = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                        "AK_Block", 
                                                        "AK_Id", 
                                                        "=",
                                                        iAccKindId.ToString(), "-1").Trim());

            clsCardEntity.m_clsSystemPara.m_iSysCode 
                = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                        "AK_SysCode", 
                                                        "AK_Id", 
                                                        "=",
                                                        iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_LimitAmount", 
                                                            "AK_Id", 
                                                            "=",
                                                            iAccKindId.ToString(), "-1").Trim());
            // Unlike the sale card, this card also carries the stored amount; FillView shows it
            // for card kind 2.
            clsCardEntity.m_clsSystemPara.m_dStoredAmount 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_StoredAmount", 
                                                            "AK_Id", 
                                                            "=",
                                                            iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_WeakPrompt", 
                                                            "AK_Id", 
                                                            "=",
                                                            iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt 
                = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                            "AK_StrongPrompt", 
                                                            "AK_Id", 
                                                            "=",
                                                            iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;
            // Date parts come from dtpDate and clock parts from dtpTime, so the two pickers
            // together make one timestamp. The date part of dtpTime and the time part of dtpDate
            // are ignored.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Index to code mapping: 0→0, 1→2, 2→3, 3→6, 4→7, 5→12. No selection, index -1, gives
            // -1, which FillView shows as an unknown card.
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
                        clsCardEntity.m_iCardKind = 6;
                    break;
                case 4:
                        clsCardEntity.m_iCardKind = 7;
                    break;
                case 5:
                        clsCardEntity.m_iCardKind = 12;
                    break;
                default:
                        clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Lists a card's contents as caption and value rows. The rows depend on the card kind
        /// code: the sale code 1, the six codes from the card form list, and a fallback row for
        /// anything else.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Items.Clear keeps the columns, unlike the ListView.Clear used on the sell form, so
            // only the rows are rebuilt here.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }
                    break;
                case 1:
                    {
                        ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }
                    break;
                case 2:
                    {
                        ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is padded to four digits; for example, 81 shows as
                        // "0081". Amounts are shown with no decimals followed by the Units3 unit.
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                        // The block is shown as a plain number, the same value GetCardEntity took
                        // from AK_Block.
                        listViewItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
                    }
                    break;
                case 3:
                    {
                        ListViewItem listViewItem
                            = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 6:
                    {
                        ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 7:
                    {
                        ListViewItem listViewItem
                            = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        // The time card shows each part as a plain number, with captions from
                        // Units21 to Units26, in order from year down to second.
                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    }
                    break;
                case 12:
                    {
                        ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                        // The query flag is always shown by name; the meter number and the reading
                        // rows follow only when it is not 0.
                        listViewItem.SubItems.Add(Bus.Entity.AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                        if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                        {
                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                            // The saving number and the amounts here come from the card's other
                            // para read values, not from the three block slots that
                            // GetAccountEntity uses.
                            listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                            listViewItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units3").Trim());

                            listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                            listViewItem.SubItems.Add(Bus.Entity.AccountEntityCtr.MotFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                        }
                    }
                    break;
                default:
                    {
                        // Any code without its own case, including the -1 from an empty selection,
                        // gets a single row naming the unknown card kind.
                        ListViewItem listViewItem 
                            = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        listViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Amounts for this meter type use the Units3 unit, the same unit used for the account and
        /// card amounts above.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units3").Trim();
        }

        /// <summary>
        /// Formats amounts with no decimals; for example, 12.6 becomes "13", matching the
        /// whole-number rounding in the account FormatEntity.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }     
    }
}
