/*
 * Adapts the shared meter screens and card logic to one meter type by overriding hooks of
 * Meter_Base. It covers four forms: price definition, account kind definition, selling, and card
 * definition. For each form there is a layout override, a CheckText validator that shows an
 * INI-sourced message and returns false on the first rule broken, and entity builders that read
 * the database through m_clsDbOperate. On the sell path, the price and account-kind rows are
 * looked up by the names shown in the combo boxes and turned into a CardEntity. GetAccountEntity
 * later merges that card's read-back values with the stored Account row. In card definition, the
 * combo order set in SetViewForm(frmCardDef) must match the index switch in
 * GetCardEntity(frmCardDef).
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;

using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Holds no fields of its own: all state comes from the inherited m_clsIniFile (labels,
    /// messages and unit text) and m_clsDbOperate (database access), plus the forms passed into
    /// each override.
    /// </summary>
    public sealed class Meter_DA121 : Meter_Base
    {
        /// <summary>
        /// Switches the price form to a single-price, single-unit layout: the second price group
        /// and the date group are hidden and the electric-level group is shown. Because groups are
        /// hidden, the remaining ones are moved to fixed Y positions (50, 300, 460) so no gap is
        /// left.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = true;

            // All four unit labels read the same INI key, so every price and base value on this
            // form is shown in one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpEleLevel.Location = new System.Drawing.Point(frmPriceDef.grpEleLevel.Location.X, 300);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);


            // The price-length selector is hidden, but index 0 is still selected so that code
            // reading it gets a value; setting index 0 needs the combo to hold at least one item.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;

            frmPriceDef.txtEleRate.Visible = false;
            frmPriceDef.lblEleRate.Visible = false;
        }
        /// <summary>
        /// Only the first price is range-checked: a value of exactly 99.99 passes and 100 is
        /// rejected. Double.Parse throws on empty or non-numeric text, so the field must already
        /// hold a number when this runs.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 99.99 )
            {
                // The limit is appended to the INI message text, so the message key holds only the
                // lead-in wording.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the four price values to two decimals by formatting and parsing back, e.g. 1.236
        /// becomes "1.24" and then 1.24. Both steps use the current culture, so the round trip
        /// stays consistent. The entity is changed in place through the ref parameter.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// Returns false (reject the key) when the focused box is Base1, Other1 or Other2 and
        /// CheckBit with argument 2 reports true; boxes not listed here, including Price1, always
        /// return true. The boxes are matched by control Name, not by reference.
        /// </summary>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return (false);
            }
            else if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return (false);
            }
            else if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Runs the base layout first, so the settings below override whatever the base class set
        /// for the account-kind form.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            // The block combo gets exactly one entry, taken from the INI file, and is disabled
            // below. Any selected block index is therefore 0, or -1 if nothing is selected.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            //自动生成系统编码
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                // No AccountKind row has this id yet, so this is a new kind: the system code
                // starts at "1", the name defaults to the meter kind text, and the code stays
                // editable. An existing kind keeps its code locked.
                frmAccountDef.txtSysCode.Text = "1";
                frmAccountDef.txtName.Text	= frmAccountDef.cboMeterKind.Text.Trim();
                frmAccountDef.txtSysCode.Enabled = true;
            }
                else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }

            //CONTROL
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;

            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.Enabled = true;

            // The electric-level unit label is blanked rather than read from the INI file.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            //HIDE
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Checks run in a fixed order, and the first failure shows its message and returns false.
        /// The order is: duplicate meter/block for a new kind, stored amount above 9999, either
        /// prompt above 22000, empty system code, system code above 99.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The uniqueness rule applies only when the kind is new, meaning no AK_Id match. It
            // rejects the save if any AccountKind already has AK_MeterId in (20) with the same
            // block number. The block number is SelectedIndex + 1, so the single block entry maps
            // to 1.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false &&
                m_clsDbOperate.CheckRecord(new string[] { "AccountKind" },
                                        new string[] { "AK_MeterId", "AK_Block" },
                                        new string[] { " in ", "=" },
                                        new string[] { "(20)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() },
                                        new string[] { "and", "" }) == true)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return (false);
            }
            // The limits are strict greater-than: 9999 and 22000 themselves are accepted. Each
            // field must parse as a double, or Double.Parse throws.
            if (Double.Parse(frmAccountDef.txtStoredAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "9999", "",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return (false);
            }
            if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 22000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "22000", "",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return (false);
            }
            if (Double.Parse(frmAccountDef.txtStrongPrompt.Text) > 22000)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "22000", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            // The empty check must come before int.Parse below, which would throw on an empty
            // string; the 99 cap keeps the code within two digits, matching the "D2" display in
            // FillView.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11") , "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Rounds the three editable amounts to whole numbers in place, e.g. 12.7 formats as "13"
        /// and parses back to 13.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
        }
        /// <summary>
        /// Same key filter as the price form, but applied to stored amount and the two prompts with
        /// CheckBit argument 0; any other box returns true.
        /// </summary>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return (false);
            }
            else if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return (false);
            }
            else if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Rebuilds the account list for the selected user and account kind. txtUserId must hold an
        /// integer, or Int32.Parse throws, and the account kind is resolved from its displayed
        /// name.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes columns as well as items, which is why all eight columns are
            // re-added below on every call.
            frmSellDef.lstvAccount.Clear();
            Int32 iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The column order here must match the order of the SubItems added from the reader
            // below: brush flag, card leave, meter no, leave amount, total amount, over flat,
            // motor status, user flag.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80);

            // Joins UserInfo, Account and Price. The condition arrays line up by position: U_Id =
            // AC_UserId, AC_PriceId = P_Id, P_AccKindId = the kind id, U_Id = the user id, and
            // AC_Enabled = 1.
            using (DbDataReader rdrAccount = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                                                    new string[] { "*" },
                                                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                    new string[] { "=", "=", "=", "=", "=" },
                                                    new string[] { "AC_UserId", "P_Id" ,iAccKindId.ToString(), iUserId.ToString(), "1" },
                                                    new string[] { "and", "and", "and", "and", "" },
                                                    "order by U_Id"))
            {
                // Only the first matching row is shown (if, not while), so at most one enabled
                // account appears even if the join returns more.
                if (rdrAccount.Read() == true)
                {
                    ListViewItem lstvAccount = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)rdrAccount["AC_BrushFlag"]).Trim());
                    // The raw brush-flag integer is kept in Tag so callers can read the flag
                    // without parsing the displayed name.
                    lstvAccount.Tag = (int)rdrAccount["AC_BrushFlag"];
                    lstvAccount.SubItems.Add(Double.Parse(rdrAccount["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // The meter number is zero-padded to six digits, e.g. 42 is shown as "000042";
                    // amounts are shown with no decimals.
                    lstvAccount.SubItems.Add(Int32.Parse(rdrAccount["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    lstvAccount.SubItems.Add(Double.Parse(rdrAccount["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstvAccount.SubItems.Add(Double.Parse(rdrAccount["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstvAccount.SubItems.Add(AccountEntityCtr.OverFlatToName((int)rdrAccount["AC_OverFlat"]).Trim());
                    lstvAccount.SubItems.Add(AccountEntityCtr.GetFlagToName((int)rdrAccount["AC_MotStatus"]).Trim());
                    lstvAccount.SubItems.Add(AccountEntityCtr.UserFlagToName((int)rdrAccount["AC_UserFlag"]).Trim());
                }
            }//end using

            // On this meter type the amount box is shown but read-only, and the sale is entered as
            // money; the amount combo is not used.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;

            frmSellDef.txtMoney.Enabled = true;

            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");

        }
        /// <summary>
        /// Accepts only a card whose kind is CK_NEW; every other kind, including user cards,
        /// returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != (int)CardKind.CK_NEW)
            {
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// iConstMaxIndex is 0, so the limit is length - 1 of the trimmed text. A ',' or '.' is
        /// rejected unless it is absent or is the last character. For example, "12.5" has length 4
        /// and '.' at index 2, and 2 &lt; 3 rejects it; for "12." the '.' is at index 2, which is
        /// not &lt; 2, so it passes.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iConstMaxIndex = 0;
            int iMaxIndex = frmSellDef.txtMoney.Text.Trim().Length;
            // IndexOf runs on the untrimmed text while the length comes from the trimmed text, so
            // leading spaces shift the comparison.
            if (frmSellDef.txtMoney.Text.IndexOf(',') < iMaxIndex - iConstMaxIndex - 1 && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            else if (frmSellDef.txtMoney.Text.IndexOf('.') < iMaxIndex - iConstMaxIndex - 1 && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            // After the separator checks, the value must parse and be at most 999999; the limit is
            // appended to the message.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > 999999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + "999999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// Builds a user card for a sale. System code, password and both prompt thresholds come
        /// from the AccountKind row named in cboAccountKind. The write parameters come from the
        /// sale detail, and the electric level and price come from the Price row named in
        /// cboPriceKind.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity(); 

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = (int)CardKind.CK_USER;
            // Each lookup passes "-1" as the last argument to GetFieldValue, and the result is
            // trimmed and parsed, so the returned text must be numeric or Parse throws. The kind
            // name is passed through ToDbString before being used as the match value.
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw  = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            // NewFlag, ChargeMoney and SavingNo are copied unchanged from the detail entity into
            // the card's write parameters.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                                                               "AK_WeakPrompt",
                                                                                               "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                                              "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                                                                               "AK_StrongPrompt",
                                                                                               "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                                              "-1").Trim());

            // The price row is found by name first, then read by id; if no row matches, the
            // electric level and price keep the defaults set by CardEntity.
            Int32 iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

            using (DbDataReader rdrPrice = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (rdrPrice.Read() == true)
                {
                    int iSysEleLevel = int.Parse(rdrPrice["P_EleLevel"].ToString().Trim());
                    // Maps the stored level code to a value on the card: codes 0 to 7 give 1.1 to
                    // 8.8 in steps of 1.1, code 8 gives 11.0 and code 9 gives 13.2. Any other code
                    // leaves m_dEleLevel unchanged. GetCardEntity(frmCardDef) repeats the same
                    // table, so both must be changed together.
                    switch(iSysEleLevel)
                    {
                        case 0:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 1.1;     break;
                        case 1:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 2.2; break;
                        case 2:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 3.3; break;
                        case 3:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 4.4; break;

                        case 4:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 5.5; break;
                        case 5:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 6.6; break;
                        case 6:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 7.7; break;
                        case 7:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 8.8; break;

                        case 8:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 11.0; break;
                        case 9:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 13.2; break;
                    }

                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(rdrPrice["P_Price1"].ToString().Trim());
                 
                }
            }//end using

            return (clsCardEntity);
        }

        /// <summary>
        /// rnd.Next(25) returns 0 to 24, so iValue is a multiple of 2000 from 0 to 48000, e.g. 3
        /// gives 6000. That value goes to GetMaxValue as its third argument, and the method returns
        /// the result plus 1.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // A new Random is created on every call.
            Random rnd = new Random();
            int iValue = rnd.Next(25) * 2000;

            return ((int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1);
        }
        /// <summary>
        /// The card's remaining balance is the sale money entered on the form, parsed as a double.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }
        /// <summary>
        /// Merges database state with what the card reports. The user is found by meter number
        /// among enabled accounts, the account and price ids come from the same three-table join
        /// used in SetFormView, and the rest of the stored row is loaded by account id. On a repair
        /// read, the card's read-back values then override that stored row.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();

            using (DbDataReader rdrAccount = m_clsDbOperate.GetRecord(
                                                    "Account", "AC_UserId",
                                                    "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                                                    "and AC_Enabled = 1"))
            {
                // With no enabled account on this meter, UserId becomes -1. The -1 is then used in
                // the join below, which takes the "-1" argument in that case.
                if (rdrAccount.Read() == true)
                {
                    clsAccountEntity.UserId = Int32.Parse(rdrAccount["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }//end using

            // Id and PriceId are parsed with Int32.Parse, so GetFieldValue must return numeric
            // text. Id must be set before the row lookup by AC_Id below.
            clsAccountEntity.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                 "-1"));
            clsAccountEntity.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                 "-1"));
            clsAccountEntity.MeterNo  = clsCardEntity.m_iMeterNo;

            using (DbDataReader rdrAccount1 = m_clsDbOperate.GetRecord("Account", "*",
                                                    "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                // If no row has this id, the status and amount fields keep their AccountEntity
                // defaults.
                if (rdrAccount1.Read() == true)
                {
                    clsAccountEntity.MotStatus = (int)rdrAccount1["AC_MotStatus"];
                    clsAccountEntity.UserFlag = (int)rdrAccount1["AC_UserFlag"];
                    clsAccountEntity.OverFlat = (int)rdrAccount1["AC_OverFlat"];
                    clsAccountEntity.LeaveAmount = double.Parse(rdrAccount1["AC_LeaveAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(rdrAccount1["AC_TotalAmount"].ToString());
                    clsAccountEntity.Enabled = (int)rdrAccount1["AC_Enabled"];
                    clsAccountEntity.MeterSn = rdrAccount1["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(rdrAccount1["AC_StartCode"].ToString());
                }
            }

            // The card's return flag picks the source of the state. For BF_REPAIR, motor status,
            // user flag, over flat and amounts come from what the meter wrote to the card, and
            // CardLeave is 0. For any other flag, the stored row is kept and CardLeave is the
            // money just written to the card.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == (int)BrushFlag.BF_REPAIR)
            {
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.UserFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                // The card carries the leave amount unsigned, with the sign in the over-flat flag.
                // When the flag is anything but OF_FALSE the value is negated, e.g. a read of 30
                // is stored as -30.
                if (clsAccountEntity.OverFlat == (int)Account_OverFlat.OF_FALSE)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.CardLeave   = 0.0;
            }
            else
            {
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }
            return (clsAccountEntity);
        }

        /// <summary>
        /// Runs the base layout, hides date/time, shows the price selector, and shifts the
        /// card-info list down 25 pixels to make room for it.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.grpDateTime.Visible = false;

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;

            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // The five card kinds are added in a fixed order: new, set, clear, query, value.
            // GetCardEntity maps SelectedIndex 0 to 4 back to CardKind by this order, and
            // CheckText treats index 1 as the set card.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // Only prices belonging to the account kind shown in txtAccountKind are listed,
            // ordered by P_Id.
            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (DbDataReader rdrPrice = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (rdrPrice.Read() == true)
                {
                    frmCardDef.cboPriceKind.Items.Add(rdrPrice["P_Name"].ToString().Trim());
                }
            }//end using
        }
        /// <summary>
        /// Only the set card (index 1) needs a price, because it writes price and level data; other
        /// kinds pass even with no price selected.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Builds the card to be written from the form. System parameters come from the AccountKind
        /// row with the id resolved from txtAccountKind, and the price data from the selected
        /// price. The card kind comes from the combo index.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            Int32 iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            
            // With no price text, iPriceId stays -1 and the query still runs with P_Id = -1. When
            // no row is read, the level and price keep their defaults.
            Int32 iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader rdrPrice = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (rdrPrice.Read() == true)
                {
                    int iSysEleLevel = int.Parse(rdrPrice["P_EleLevel"].ToString().Trim());
                    switch(iSysEleLevel)
                    {
                        case 0:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 1.1;     break;
                        case 1:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 2.2; break;
                        case 2:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 3.3; break;
                        case 3:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 4.4; break;

                        case 4:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 5.5; break;
                        case 5:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 6.6; break;
                        case 6:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 7.7; break;
                        case 7:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 8.8; break;

                        case 8:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 11.0; break;
                        case 9:     clsCardEntity.m_clsSystemPara.m_dEleLevel = 13.2; break;
                    }

                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(rdrPrice["P_Price1"].ToString().Trim());
                }
            }
            // Must match the item order added in SetViewForm(frmCardDef). SelectedIndex -1,
            // meaning nothing selected, or any index past 4 gives CK_ERROR.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0      : clsCardEntity.m_iCardKind = (int)CardKind.CK_NEW;      break;
                case 1      : clsCardEntity.m_iCardKind = (int)CardKind.CK_SET;      break;
                case 2      : clsCardEntity.m_iCardKind = (int)CardKind.CK_CLEAR;    break;
                case 3      : clsCardEntity.m_iCardKind = (int)CardKind.CK_QUERY;    break;
                case 4      : clsCardEntity.m_iCardKind = (int)CardKind.CK_VALUE;    break;
                default     : clsCardEntity.m_iCardKind = (int)CardKind.CK_ERROR;    break;
            }
            return (clsCardEntity);
        }
        /// <summary>
        /// Rebuilds the card-info list as label/value rows. Each kind starts with a "card kind"
        /// row; set, clear, query and value cards add rows for the data they carry, and an unknown
        /// kind gets a single "unknown card" row.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case (int)CardKind.CK_NEW:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }break;
                case (int)CardKind.CK_USER:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }break;
                case (int)CardKind.CK_SET:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is shown with two digits, e.g. 7 as "07", consistent
                        // with the 99 cap in CheckText(frmAccountDef).
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                        // The electric level is shown with one decimal, e.g. 13.2 as "13.2", and
                        // the price with two.
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units5").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    }break;
                case (int)CardKind.CK_CLEAR:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));
                    }break;
                case (int)CardKind.CK_QUERY:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                        lstvCardInfo.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                        // A query card with flag BF_NEW shows only the kind, system code and flag
                        // rows; every other flag adds meter number, saving number, amounts and
                        // status rows read from the card.
                        if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != (int)BrushFlag.BF_NEW)
                        {
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                            lstvCardInfo.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                            lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                            lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                            // Same sign rule as GetAccountEntity: when over flat is anything but
                            // OF_FALSE the leave amount is shown negated, e.g. a read of 30
                            // displays as "-30".
                            if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == (int)Account_OverFlat.OF_FALSE)
                            {
                                lstvCardInfo.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                            }
                            else
                            {
                                lstvCardInfo.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                            }
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                            lstvCardInfo.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                            lstvCardInfo.SubItems.Add(AccountEntityCtr.GetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim());
                            lstvCardInfo.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));
                            lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                            lstvCardInfo.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                        }
                    }break;
                case (int)CardKind.CK_VALUE:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvCardInfo.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));
                    }break;
                default:
                    {
                        ListViewItem lstvCardInfo = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvCardInfo.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    }break;
            }//end switch
        }
        /// <summary>
        /// The unit text for amounts on this meter type comes from the Units4 INI key.
        /// </summary>
        public override string GetUnits()
        {
            return (m_clsIniFile.ReadFile("Units", "Units4").Trim());
        }
        /// <summary>
        /// Amounts are shown with two decimals, e.g. 3.456 becomes "3.46".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return (dValue.ToString("F2"));
        }
    }
}
