#define WriteLog
using System;

using System.Data;


using System.Windows.Forms;
using System.Data.Common;
using Brametia.DBServer;
using App.View;
using Bus.Entity;




namespace Bus.Meter
{
	/// <summary>
	/// Meter_YANew13 的摘要说明。
	/// </summary>
	public sealed class Meter_YANew13 :　	Meter_Base
	{
        /// <summary>
        /// Lays out the price form for a single price. The second price group, date group and level
        /// group are hidden, and every unit label gets the same Units12 text. The first price group
        /// and both buttons are moved to fixed y positions, 100 and 400, and keep their x. Nothing
        /// is read back here; CheckText and CheckInputKey below apply the matching limits.
        /// </summary>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            // These three groups are hidden rather than removed, so their controls still exist and
            // keep whatever values they hold.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four labels read the same key, so changing that one ini entry relabels every
            // unit on this form at once.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Only Y is replaced; X is taken from the control's current location, so the
            // horizontal placement from the designer stays as it is.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);

            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);

            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;

            // The price length selector is hidden but still set to its first entry, so code that
            // reads cboPriceLen later sees index 0 rather than -1. Setting index 0 throws
            // ArgumentOutOfRangeException if the combo has no items.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Accepts the price form only when the first price is at most 99.99; exactly 99.99 passes
        /// because the test is strict. On failure it shows Message5 followed by the limit and
        /// returns false. Double.Parse uses the current culture and throws FormatException on empty
        /// or non-numeric text instead of returning false.
        /// </summary>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            if (System.Double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                System.Windows.Forms.MessageBox.Show(
                    m_clsIniFile.ReadFile("frmPriceDef", "Message5") +"99.99",
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;

            }
            return true;
        }

        /// <summary>
        /// Rounds the four price values to two decimals by formatting them with F2 and parsing the
        /// text back. For example, 3.14159 becomes "3.14" and then 3.14. Formatting and parsing
        /// both use the current culture, so the decimal separator is consistent across the round
        /// trip. The rounded values are written back into clsPrice.
        /// </summary>
        public override void FormatEntity(ref Bus.Entity.PriceEntity clsPrice)
        {
            clsPrice.Base1 = System.Double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = System.Double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = System.Double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = System.Double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// Finds the text box by comparing its Name with the three inputs listed. It returns false
        /// as soon as CheckBit(txtTextBox, 2) reports true for the one that matches. Any other text
        /// box always returns true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }


            // Reached for a box that matches none of the names above, or when CheckBit returned
            // false for the one that matched.
            return true;
        }

        /// <summary>
        /// Calls the base layout first and then overrides it, so settings made here take precedence
        /// over those of the base class. A kind counts as new when no AccountKind row has the id in
        /// txtId; a new kind gets editable defaults, while an existing kind keeps its system code
        /// locked. Several controls are then fixed for this model: the block combo holds one entry
        /// and is disabled, strong prompt and level are masked and disabled, and the maximum amount
        /// and meter number controls are hidden.
        /// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            // The block list is rebuilt with exactly one item, so the only valid SelectedIndex is
            // 0, which CheckText turns into block number 1. With nothing selected the index is -1,
            // and the lookup then uses block 0.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // CheckRecord returning false means no AccountKind row has this id, so the branch
            // below treats the form as a new kind.
            if (m_clsDbOperate.CheckRecord(
                "AccountKind",
                "AK_Id",
                "=",
                frmAccountDef.txtId.Text.Trim()) == false)
            {
                // For a new kind the meter number combo is enabled here, but it is hidden at the
                // end of this method.
                frmAccountDef.cboMeterNum.Enabled = true;
                // Default for a new kind; 9999 is below the 99999.9 limit that CheckText applies
                // to this field.
                frmAccountDef.txtLimitAmount.Text = "9999";

                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";

                // The new kind's name starts as the text of the meter kind combo.
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();

            }
            else
            {
                // For a kind that already exists in AccountKind the system code box is locked, and
                // its text is not changed here.
                frmAccountDef.txtSysCode.Enabled = false;
            }
            frmAccountDef.txtSysPsw.Enabled = false;
            // PasswordChar '-' shows every character as a dash, and with Enabled false the field
            // also cannot be edited.
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;

            // Every amount field on this form uses the Units2 label, which is the same unit text
            // GetUnits returns.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // The level field has its unit text cleared and is masked and disabled, like the
            // strong prompt.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // Hiding these controls does not change their text.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Runs five checks in order and stops at the first failure, showing a message from the
        /// frmAccountDef section and returning false. First, a new kind may not take a block that
        /// an AccountKind row with AK_MeterId in (72) already uses. Then the limit amount must be
        /// at most 99999.9, and the stored amount, weak prompt and overflat must each be at most
        /// 999.9. Equal values pass because every comparison is strict. An existing kind skips the
        /// block check, because the first CheckRecord returns true for it.
        /// </summary>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // The second CheckRecord takes parallel arrays: AK_MeterId " in " "(72)", joined by
            // "and" to AK_Block "=" block number. The block number is SelectedIndex + 1, so
            // selecting the only item gives 1.
            if (m_clsDbOperate.CheckRecord(
                "AccountKind",
                "AK_Id",
                "=",
                frmAccountDef.txtId.Text.Trim()) == false
                 && m_clsDbOperate.CheckRecord(
                 new string[] { "AccountKind" },
                 new string[] { "AK_MeterId", "AK_Block" },
                 new string[] { " in ", "=" },
                 new string[] { "(72)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString(), },
                 new string[] { "and", "" }) == true)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;

            }

            // Double.Parse throws FormatException on empty or non-numeric text, so these checks
            // need each field to hold a number.
            if (System.Double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                // The limit is appended to the message as literal text, so changing a limit means
                // changing both the comparison and this string.
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5")+"99999.9",
                     "",
                     System.Windows.Forms.MessageBoxButtons.OK,
                     System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            if (System.Double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9",
                     "",
                     System.Windows.Forms.MessageBoxButtons.OK,
                     System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            if (System.Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9",
                     "",
                     System.Windows.Forms.MessageBoxButtons.OK,
                     System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            if (System.Double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9",
                     "",
                     System.Windows.Forms.MessageBoxButtons.OK,
                     System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds the four amounts to one decimal with the same format-and-parse round trip as the
        /// price version. For example, 12.34 becomes "12.3" and then 12.3. This is the same single
        /// decimal that FormatAmount and the F1 display in FillView use.
        /// </summary>
        public override void FormatEntity(ref Bus.Entity.AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = System.Double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = System.Double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = System.Double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = System.Double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }

        /// <summary>
        /// Same pattern as the price form version, but with argument 1 for limit, weak prompt,
        /// overflat and stored amount. Any other text box returns true.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 1) == true)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the account list for the sale screen and shows the balance and amount inputs. It
        /// clears the list view, adds 20 columns in a fixed order, and loads at most one enabled
        /// account for the user in txtUserId and the kind in cboAccountKind. That account fills one
        /// row whose sub-items follow the same column order. When a row is found, columns 5 to 16
        /// are relabelled from the account's brush date; otherwise they keep the AC_UserAmount
        /// headings and the list has no rows.
        /// </summary>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            // ListView.Clear removes the columns as well as the items, so repeated calls rebuild
            // the header instead of appending to it.
            frmSellDef.lstvAccount.Clear();

            // Int32.Parse throws if txtUserId is empty or not an integer, so the user id must be
            // filled in before this runs.
            int iUserId = System.Int32.Parse(frmSellDef.txtUserId.Text.Trim());

            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // Column indexes: 0 brush flag, 1 AC_CardLeave, 2 meter number, 3 brush month, 4
            // total, 5 to 16 monthly amounts 1 to 12, 17 overflat, 18 electric, 19 magnetic
            // status. The header relabelling and the SubItems.Add calls below rely on this order.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
         
            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 
                130);

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
           
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            
            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 
                120);
          
            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 
                120);
          
            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount6").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount7").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount8").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount9").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount10").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount11").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);

            frmSellDef.lstvAccount.Columns.Add(
                m_clsIniFile.ReadFile("Account", "AC_UserAmount12").Trim() + m_clsIniFile.ReadFile("Units", "Units2"),
                120);
          

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
           
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);



            // Joins UserInfo, Account and Price. The arrays line up by position as U_Id =
            // AC_UserId and AC_PriceId = P_Id and P_AccKindId = kind and U_Id = user and
            // AC_Enabled = 1, ordered by U_Id. The using block disposes the reader.
            using (System.Data.Common.DbDataReader dbReader_AccInfo = m_clsDbOperate.GetRecord(
                new string[] { "UserInfo", "Account", "Price" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), iUserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "order by U_Id"))
            {

                // Only the first matching row is shown, so a user with several enabled accounts of
                // this kind still gets one row.
                if (dbReader_AccInfo.Read() == true)
                {
                    System.Windows.Forms.ListViewItem listViewItem;

                    // The row text is the display name of the brush flag, while Tag keeps the raw
                    // integer so other code can read the flag without parsing the name. The direct
                    // (Int32) casts need these columns to come back as 32-bit integers; any other
                    // type throws InvalidCastException.
                    listViewItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((System.Int32)dbReader_AccInfo["AC_BrushFlag"]).Trim());
                    listViewItem.Tag = (System.Int32)dbReader_AccInfo["AC_BrushFlag"];

                    
                    // Values pass through ToString and Parse, so any numeric column type is
                    // accepted. The balance is shown with one decimal; for example, 12.34 shows as
                    // 12.3.
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());

                    // The meter number is zero-padded to seven digits, so 123 becomes 0000123; a
                    // longer number is shown in full.
                    listViewItem.SubItems.Add(
                        System.Int32.Parse(dbReader_AccInfo["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());

                    // DateTime.Parse reads the column's text in the current culture. The same date
                    // drives both this sub-item, of which only year and month are shown, and the
                    // month headers below.
                    System.DateTime dtBrushDate = System.DateTime.Parse(dbReader_AccInfo["AC_BrushDate"].ToString().Trim());

                    listViewItem.SubItems.Add(dtBrushDate.ToString("yyyy-MM"));

                    // Columns 5 to 16 are renamed for the twelve months before the brush month:
                    // column 5 is one month back and column 16 is twelve back. A March brush date
                    // labels column 5 with February and column 16 with March of the year before.
                    // AddMonths clamps the day, so a date on the 31st stays valid in shorter
                    // months. Because of the sub-item order, AC_UserAmount1 appears under the
                    // month just before the brush month.
                    frmSellDef.lstvAccount.Columns[5].Text = dtBrushDate.AddMonths(-1).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[6].Text = dtBrushDate.AddMonths(-2).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[7].Text = dtBrushDate.AddMonths(-3).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[8].Text = dtBrushDate.AddMonths(-4).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[9].Text = dtBrushDate.AddMonths(-5).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[10].Text = dtBrushDate.AddMonths(-6).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[11].Text = dtBrushDate.AddMonths(-7).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[12].Text = dtBrushDate.AddMonths(-8).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[13].Text = dtBrushDate.AddMonths(-9).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[14].Text = dtBrushDate.AddMonths(-10).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[15].Text = dtBrushDate.AddMonths(-11).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");
                    frmSellDef.lstvAccount.Columns[16].Text = dtBrushDate.AddMonths(-12).ToString("yyyy-MM") + m_clsIniFile.ReadFile("frmSellDef", "lblTotal").Trim() + m_clsIniFile.ReadFile("Units", "Units2");

                    // The total and the monthly amounts are shown with no decimals; for example,
                    // 15.6 shows as 16.
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());

                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount6"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount7"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount8"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount9"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount10"].ToString().Trim()).ToString("F0").Trim());
                   
                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount11"].ToString().Trim()).ToString("F0").Trim());

                    listViewItem.SubItems.Add(
                        System.Double.Parse(dbReader_AccInfo["AC_UserAmount12"].ToString().Trim()).ToString("F0").Trim());

                   

                    // The three status columns are turned into display names by AccountEntityCtr;
                    // like the brush flag, they must be Int32 values.
                    listViewItem.SubItems.Add(
                        AccountEntityCtr.OverFlatToName((System.Int32)dbReader_AccInfo["AC_OverFlat"]).Trim());

                    listViewItem.SubItems.Add(
                        AccountEntityCtr.ElectricToName((System.Int32)dbReader_AccInfo["AC_Electric"]).Trim());

                    listViewItem.SubItems.Add(
                        AccountEntityCtr.MagneticStatusToName((System.Int32)dbReader_AccInfo["AC_MagneticStatus"]).Trim());
                }
            }

            // These controls are set up whether or not an account row was found.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;

            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;

            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            // The free amount text box is used instead of the preset combo. Its unit label uses
            // Units2, the same text GetUnits returns.
            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// Returns true only for a card whose kind is NEW_CARD; every other kind, USER_CARD
        /// included, gives false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != CardConstant.NEW_CARD)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts the amount only when it has at most intDecimalLen (1) digits after a ',' or '.'
        /// and is no larger than the AK_LimitAmount of the selected account kind. A separator fails
        /// when its index is below iLen - 2. For example, "12.3" has iLen 4 and '.' at index 2, so
        /// it passes; "12.34" has iLen 5 and '.' at index 2, which is below 3, so it fails with
        /// Message17. Text without the separator gives IndexOf -1 and skips that check.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            const int intDecimalLen = 1;

            int iLen = frmSellDef.txtAmount.Text.Trim().Length;

            // Comma and period are checked separately with the same rule, so either one can serve
            // as the decimal separator.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - intDecimalLen - 1)
                && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {

                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + intDecimalLen.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - intDecimalLen - 1)
                && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {

                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + intDecimalLen.ToString() + m_clsIniFile.ReadFile("Units", "Units6"),
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }


            // The account kind name is quoted through ToDbString before the lookup. The text this
            // returns must parse as a double, or Double.Parse throws; ERROR_FLAG in text form is
            // passed as the last argument.
            double dMaxMoney = System.Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind",
                "AK_LimitAmount",
                "AK_Name",
                "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                CardConstant.ERROR_FLAG.ToString()).Trim());

            // The amount may equal the limit, and only a larger value is refused. The message ends
            // with the limit as produced by dMaxMoney.ToString().
            if (System.Double.Parse(frmSellDef.txtAmount.Text.Trim()) > dMaxMoney)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dMaxMoney.ToString(),
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the user card written during a sale. It sets the meter number from the caller,
        /// kind USER_CARD, the charge amount and saving number from clsDetailEntity, meter kind 2,
        /// and the system code of the selected account kind. It also copies the three prices and
        /// P_Ton1 and P_Ton2 of the selected price kind. If no Price row matches, the price fields
        /// keep the values a new CardEntity starts with.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef,
            DetailEntity clsDetailEntity,
            int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = CardConstant.USER_CARD;

            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;

            // Here the system code is looked up by account kind name, while the card screen
            // version looks it up by id; both read AK_SysCode.
            clsCardEntity.m_clsSystemPara.m_iSysCode = System.Int32.Parse(m_clsDbOperate.GetFieldValue(
               "AccountKind",
               "AK_SysCode",
               "AK_Name",
               "=",
               m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
               CardConstant.ERROR_FLAG.ToString()).Trim());


            // The price kind name is turned into an id, and only the first Price row with that
            // P_Id is read.
            int iPriceNum = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

            using (DbDataReader dbReader_AccPrice = m_clsDbOperate.GetRecord(
                "Price",
                "*",
                "P_Id",
                "=",
                iPriceNum.ToString(),
                "order by P_Id"))
            {
                if (dbReader_AccPrice.Read() == true)
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = System.Double.Parse(dbReader_AccPrice["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = System.Double.Parse(dbReader_AccPrice["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = System.Double.Parse(dbReader_AccPrice["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = System.Double.Parse(dbReader_AccPrice["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = System.Double.Parse(dbReader_AccPrice["P_Ton2"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Random.Next(25) returns 0 to 24, so iLog is one of 0, 2000, and so on up to 48000; a
        /// draw of 7 gives 14000. That value is passed to GetMaxValue together with AC_MeterNo, and
        /// the result plus one is returned as the new meter number. A new Random is created on
        /// every call.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            //取得链签水表的下一新的一起始数.
            System.Random clsRandom = new System.Random();

            int iLog = clsRandom.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)iLog) + 1;
        }

        public override double CardLeave(frmSellDef frmSellDef)
        {
            // Returns the entered amount as the new card balance. Double.Parse throws on empty or
            // non-numeric text; CheckText(frmSellDef) parses the same field.
            return System.Double.Parse(frmSellDef.txtAmount.Text.Trim());
        }

        /// <summary>
        /// Rebuilds the account behind a card that was read. It first finds the enabled account's
        /// user by meter number, then resolves the account id and price id through the same
        /// UserInfo/Account/Price join the sale screen uses, and loads the stored Account row. When
        /// the card's return flag is 1, it then overwrites the readings with the ones on the card.
        /// Each step feeds the next: an unknown meter gives UserId ERROR_FLAG, which flows into the
        /// join and from there into the lookup by account id.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            //通过表磁条卡号寻找表所属的用户Id
            using (System.Data.Common.DbDataReader dbReader_Acc = m_clsDbOperate.GetRecord(
                "Account", 
                "AC_UserId", 
                "AC_MeterNo", 
                "=",
                clsCardEntity.m_iMeterNo.ToString(),
                "and AC_Enabled = 1"))
            {
                // When no enabled account has this meter number, UserId becomes ERROR_FLAG, and
                // the lookups that follow run with that value.
                if (dbReader_Acc.Read()== true)
                {
                    clsAccount.UserId = System.Int32.Parse(dbReader_Acc["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = CardConstant.ERROR_FLAG;
                }
            }


            // Both GetFieldValue calls use the same five conditions with UserId and iAccKindId;
            // one returns AC_Id and the other P_Id. Each result must parse as an integer, or
            // Int32.Parse throws.
            clsAccount.Id = System.Int32.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                CardConstant.ERROR_FLAG.ToString()));

            clsAccount.PriceId = System.Int32.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                CardConstant.ERROR_FLAG.ToString()));

            // MeterNo comes straight from the card, not from the database row.
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            using (System.Data.Common.DbDataReader dbReader_Acc = m_clsDbOperate.GetRecord(
                "Account", 
                "*", 
                "AC_Id", 
                "=",
                clsAccount.Id.ToString(), 
                "order by AC_Id"))
            {
                if (dbReader_Acc.Read() == true)
                {
                    // These fields are set only when the Account row exists; otherwise they keep
                    // their AccountEntity defaults until the branch below.
                    clsAccount.OverFlat = (System.Int32)dbReader_Acc["AC_OverFlat"];
                    clsAccount.Electric = (System.Int32)dbReader_Acc["AC_Electric"];
                    clsAccount.MagneticStatus = (System.Int32)dbReader_Acc["AC_MagneticStatus"];

                    // Dates and amounts are read through ToString and Parse, so they follow the
                    // current culture.
                    clsAccount.BrushDate = System.DateTime.Parse(dbReader_Acc["AC_BrushDate"].ToString());
                    clsAccount.TotalAmount = System.Double.Parse(dbReader_Acc["AC_TotalAmount"].ToString());
                    clsAccount.UserAmount1 = System.Double.Parse(dbReader_Acc["AC_UserAmount1"].ToString());
                    clsAccount.UserAmount2 = System.Double.Parse(dbReader_Acc["AC_UserAmount2"].ToString());
                    clsAccount.UserAmount3 = System.Double.Parse(dbReader_Acc["AC_UserAmount3"].ToString());
                    clsAccount.UserAmount4 = System.Double.Parse(dbReader_Acc["AC_UserAmount4"].ToString());
                    clsAccount.UserAmount5 = System.Double.Parse(dbReader_Acc["AC_UserAmount5"].ToString());
                    clsAccount.UserAmount6 = System.Double.Parse(dbReader_Acc["AC_UserAmount6"].ToString());
                    clsAccount.UserAmount7 = System.Double.Parse(dbReader_Acc["AC_UserAmount7"].ToString());
                    clsAccount.UserAmount8 = System.Double.Parse(dbReader_Acc["AC_UserAmount8"].ToString());
                    clsAccount.UserAmount9 = System.Double.Parse(dbReader_Acc["AC_UserAmount9"].ToString());
                    clsAccount.UserAmount10 = System.Double.Parse(dbReader_Acc["AC_UserAmount10"].ToString());
                    clsAccount.UserAmount11 = System.Double.Parse(dbReader_Acc["AC_UserAmount11"].ToString());
                    clsAccount.UserAmount12 = System.Double.Parse(dbReader_Acc["AC_UserAmount12"].ToString());
                    clsAccount.Enabled = (System.Int32)dbReader_Acc["AC_Enabled"];
                    // Enabled, MeterSn and StartCode come only from the database; the card branch
                    // below does not touch them.
                    clsAccount.MeterSn = dbReader_Acc["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = System.Double.Parse(dbReader_Acc["AC_StartCode"].ToString());

                }
            }

            // BrushFlag is always taken from the card, even when the database row has its own
            // value.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

            // With return flag 1, the card's read parameters replace the status fields, the brush
            // date, the total and the twelve monthly amounts, and CardLeave is set to 0. Any other
            // flag keeps the database readings and sets CardLeave to the amount written on the
            // card.
            if (clsAccount.BrushFlag == 1)
            {
                clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccount.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;

                clsAccount.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                // The card's monthly fields are offset by one: m_dUserAmount fills UserAmount1,
                // m_dUserAmount1 fills UserAmount2, and so on, up to m_dUserAmount11 filling
                // UserAmount12.
                clsAccount.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccount.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccount.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccount.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccount.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccount.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccount.UserAmount7 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;
                clsAccount.UserAmount8 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7;
                clsAccount.UserAmount9 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8;
                clsAccount.UserAmount10 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9;
                clsAccount.UserAmount11 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10;
                clsAccount.UserAmount12 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11;

                clsAccount.CardLeave = 0;
            }
            else
            {
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }


            return clsAccount;

        }

        /// <summary>
        /// After the base layout, this shows the price kind selector and moves the card info list
        /// 25 pixels down to make room for it. It then fills the card kind combo with seven kinds
        /// and selects the first. Finally, it lists the price names of the account kind named in
        /// txtAccountKind.
        /// </summary>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            // The base settings are applied first, so the visibility and position changes below
            // take precedence over them.
            base.SetViewForm(frmCardDef);


            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;

            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(
                frmCardDef.lstvCardInfo.Location.X, 
                frmCardDef.lstvCardInfo.Location.Y + 25);

            // The order of these seven items must be kept. GetCardEntity maps SelectedIndex 0 to 6
            // to NEW, SET, CLEAR, CHECK, VALUE, TIME and STOP in this same order, and CheckText
            // treats index 1 as the set card. Inserting or reordering items here means changing
            // both of them.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StopCard").Trim());
           

            // After seven Adds the count is 7, so index 0 is always selected and the new card is
            // the default choice.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;

            }

            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            // Only prices of this account kind are listed, in P_Id order. PriceEntityCtr.NameToId
            // later turns the chosen name back into an id.
            frmCardDef.cboPriceKind.Items.Clear();

            using (System.Data.Common.DbDataReader dbReader_Price = m_clsDbOperate.GetRecord(
                "Price", 
                "P_Name", 
                "P_AccKindId", 
                "=",
                iAccountKindId.ToString(),
                "order by P_Id"))
            {
                // Every matching row is added, so the combo is empty when the kind has no prices;
                // for the set card, CheckText then refuses to go on.
                while (dbReader_Price.Read() == true)
                {
                    frmCardDef.cboPriceKind.Items.Add(dbReader_Price["P_Name"].ToString().Trim());
                }
            }

            
        }

        /// <summary>
        /// Only the set card (index 1) needs a price kind; when none is selected, this shows
        /// Message9 and returns false. All other card kinds pass without any check.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1
                && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(
                    m_clsIniFile.ReadFile("frmCardDef", "Message9"),
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);

                return false;
            }

            return true;

        }

        /// <summary>
        /// Builds a management card from the card screen. The system parameters come from the
        /// AccountKind row of txtAccountKind, the date from dtpDate combined with the time of day
        /// from dtpTime, the card kind from the combo index, and the price values from the selected
        /// price kind. Every card kind gets all of these fields; FillView decides which of them are
        /// shown.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;

            // Each of the five system fields is fetched with its own GetFieldValue call on the
            // same AK_Id. The returned text must parse as a number, or the Parse call throws.
            clsCardEntity.m_clsSystemPara.m_iSysCode = System.Int32.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind",
                "AK_SysCode",
                "AK_Id",
                "=",
                iAccountKindId.ToString(),
                CardConstant.ERROR_FLAG.ToString()).Trim());

            clsCardEntity.m_clsSystemPara.m_dLimitAmount = System.Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind",
                "AK_LimitAmount",
                "AK_Id",
                "=",
                iAccountKindId.ToString(),
                CardConstant.ERROR_FLAG.ToString()).Trim());

            clsCardEntity.m_clsSystemPara.m_dStoredAmount = System.Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind",
                "AK_StoredAmount",
                "AK_Id",
                "=",
                iAccountKindId.ToString(),
                CardConstant.ERROR_FLAG.ToString()).Trim());

            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = System.Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind",
                "AK_WeakPrompt",
                "AK_Id",
                "=",
                iAccountKindId.ToString(),
                CardConstant.ERROR_FLAG.ToString()).Trim());

            clsCardEntity.m_clsSystemPara.m_dOverFlat = System.Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind",
                "AK_OverFlat",
                "AK_Id",
                "=",
                iAccountKindId.ToString(),
                CardConstant.ERROR_FLAG.ToString()).Trim());

            // Year, month and day come from dtpDate, and hour, minute and second from dtpTime, so
            // the two pickers are combined into one timestamp.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;


            // Index -1, when nothing is selected, and any index above 6 map to ERROR_FLAG, which
            // FillView shows as an unknown card.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (CardConstant.NEW_CARD);
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (CardConstant.SET_CARD);
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (CardConstant.CLEAR_CARD);
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (CardConstant.CHECK_CARD);
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (CardConstant.VALUE_CARD);
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (CardConstant.TIME_CARD);
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = (CardConstant.STOP_CARD);
                    break;
                default:
                    clsCardEntity.m_iCardKind = (CardConstant.ERROR_FLAG);
                    break;
            }

            // Without a price name the id stays ERROR_FLAG and the Price lookup runs with that id.
            // When the lookup finds no row, the price fields keep their CardEntity defaults.
            int iPriceNum = CardConstant.ERROR_FLAG;

            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceNum = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

            using (System.Data.Common.DbDataReader dbReader_Price = m_clsDbOperate.GetRecord(
                "Price", 
                "*", 
                "P_Id", 
                "=",
                iPriceNum.ToString(),
                "order by P_Id"))
            {
                if (dbReader_Price.Read() == true)
                {

                    // The same five Price columns as in the sale version are read, only in a
                    // different order.
                    clsCardEntity.m_clsPricePara.m_dTon1 = System.Double.Parse(dbReader_Price["P_Ton1"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dTon2 = System.Double.Parse(dbReader_Price["P_Ton2"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice1 = System.Double.Parse(dbReader_Price["P_Price1"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice2 = System.Double.Parse(dbReader_Price["P_Price2"].ToString().Trim());

                    clsCardEntity.m_clsPricePara.m_dPrice3 = System.Double.Parse(dbReader_Price["P_Price3"].ToString().Trim());

                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// Clears the card info list and writes name and value rows for the card in clsCardEntity.
        /// Every kind starts with a CardKind row. SET_CARD adds the system code, limit, stored
        /// amount, overflat, weak prompt and the first price; CLEAR, CHECK, VALUE and STOP add only
        /// the system code; TIME_CARD adds the system code and six date and time parts. NEW_CARD
        /// and USER_CARD show only the kind.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case CardConstant.NEW_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());

                        break;
                    }

                case CardConstant.USER_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }

                case CardConstant.SET_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());


                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                        // System codes are padded to four digits; for example, 42 shows as 0042.
                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));



                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());

                        // Amounts show one decimal followed by the Units2 label, the same format
                        // FormatAmount and GetUnits give.
                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1")
                            + m_clsIniFile.ReadFile("Units", "Units2").Trim());



                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1")
                            + m_clsIniFile.ReadFile("Units", "Units2").Trim());



                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1")
                            + m_clsIniFile.ReadFile("Units", "Units2").Trim());


                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1")
                            + m_clsIniFile.ReadFile("Units", "Units2").Trim());


                        // The first price is listed under the P_Base1 label with two decimals and
                        // the Units1 unit. The other prices and the P_Ton values loaded into the
                        // card are not shown.
                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2")
                            + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                       
                        break;
                    }
                case CardConstant.CLEAR_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case CardConstant.CHECK_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }

                case CardConstant.VALUE_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case CardConstant.TIME_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        // Date and time parts are shown as plain numbers without padding; for
                        // example, month 3 shows as 3.
                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsTimePara.m_iSecond.ToString());

                        break;
                    }
                case CardConstant.STOP_CARD:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "StopCard").Trim());

                        listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());

                        listViewItem.SubItems.Add(
                            clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));


                        break;
                    }
                // Any kind not listed above, including the ERROR_FLAG that GetCardEntity sets for
                // an unknown index, is shown with the UnknowCard text.
                default:
                    {
                        System.Windows.Forms.ListViewItem listViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());

                        listViewItem.SubItems.Add(
                            m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());

                        break;
                    }
            }
        }

        /// <summary>
        /// Unit text for amounts on this model, read from the same Units2 key used for the amount
        /// labels above.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Formats an amount with one decimal in the current culture; for example, 12.34 becomes
        /// "12.3".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F1");
        }
    }
}
