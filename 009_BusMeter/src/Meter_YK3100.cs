/*
 * Adapts the shared meter screens to one meter type: it lays out the price, account-kind, selling
 * and card forms, checks what users type into them, and turns form and database values into card
 * and account entities. Every member overrides Meter_Base and works through the inherited INI
 * reader (m_clsIniFile) for captions and messages and the database helper (m_clsDbOperate) for
 * lookups. Account kinds for this meter are the AccountKind rows whose AK_MeterId is in the list
 * (24,25,46), and each one owns a block number from 1 to 8. While selling, that block number
 * decides which of the card's eight meter-parameter slots is written by GetCardEntity and read
 * back by GetAccountEntity. Prices keep two decimals, and all account amounts are whole numbers
 * shown with the Units2 label.
 */
using System;
using System.Windows.Forms;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed override of Meter_Base holding no state of its own; every method reads the form it is
    /// given, the INI captions and the database, so the methods can be called in any order the
    /// shared forms choose.
    /// </summary>
    public sealed class Meter_YK3100 : Meter_Base
    {
        //----------------------------------
        //价格
        //----------------------------------
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Only the first price group stays visible; the second price group, the date group and
            // the level group are hidden.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // All four unit labels on the remaining price group take the same Units12 caption from
            // the INI file, trimmed of padding.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Keeps each control's X position and only moves it vertically: the price group to Y
            // 100, and the two buttons to Y 400.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);
            // The price-length chooser is hidden but still set to its first entry, so any later
            // read of it sees index 0; if the combo had no items, setting index 0 would throw
            // ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// Only txtPrice1 is range-checked: a value above 999.99 shows the INI message with the
        /// limit appended and returns false. An empty or non-numeric entry makes double.Parse throw
        /// instead of showing a message.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds each price field to two decimals by formatting with "F2" and parsing the text
        /// back, e.g. 3.456 becomes "3.46" and then 3.46. Both steps use the current culture, so
        /// the round trip keeps the same decimal separator. The entity is passed by ref, so the
        /// caller's copy is the one updated.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// Returns false when CheckBit returns true for one of the three price boxes, passing 2 as
        /// its digit count, which matches the two decimals FormatEntity keeps. Any other text box,
        /// including txtPrice1, always gets true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by their Name property, not by reference, so the check depends on
            // the form's control names staying unique.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            else if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 2) == true)
                {
                    return false;
                }
            }
            return true;
        }

        //----------------------------------
        //用户信息
        //----------------------------------
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first; everything after it overrides or adds to what the base
            // set on the account-kind form.
            base.SetViewForm(frmAccountDef);
            //--------------------
            //设备号
            //--------------------
            frmAccountDef.cboMeterNum.Items.Clear();

            // Fills the block chooser with eight captions in a fixed order. CheckText stores the
            // chosen position plus one as AK_Block, so these eight positions give blocks 1 to 8,
            // the range GetCardEntity and GetAccountEntity handle.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num6").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num7").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num8").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num9").Trim());

            // Reads the account kinds of the listed meter ids in AK_Id order, and only the first
            // row is used. If one exists, its system code is copied and locked, so every later
            // kind of this meter type gets the same code; if none exists, a default code is filled
            // in and left editable.
            using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(24,25,46)", "order by AK_Id"))
            {
                if (dbRead.Read() == true)
                {
                    frmAccountDef.txtSysCode.Text = dbRead["AK_SysCode"].ToString().Trim();
                    frmAccountDef.txtSysCode.Enabled = false;
                }
                else
                {
                    frmAccountDef.txtSysCode.Text = "7781";
                    frmAccountDef.txtSysCode.Enabled = true;
                }

            }

            //--------------------
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == true)
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "999999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // The system password and the over-flat and level fields are disabled and masked with
            // '-', while the limit, stored, weak and strong amounts stay editable and all get the
            // Units2 caption.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // The maximum-amount row is hidden as a whole: label, units label and text box.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;

        }
        /// <summary>
        /// Validates the account-kind form in a fixed order and stops at the first failure, showing
        /// its INI message and returning false. The order is: block already taken (new kinds only),
        /// limit, stored amount, weak prompt, strong prompt, empty system code, system code range,
        /// and the reserved code.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            string[] sFND, sRec, sOrd, sExp, sField;

            // The five arrays line up by position into the query "AK_MeterId in (24,25,46) and
            // AK_Block = block". For example, the third block entry (SelectedIndex 2) looks for
            // AK_Block 3; the empty connector ends the condition list.
            sFND = new string[] { "AccountKind" };
            sRec = new string[] { "AK_MeterId", "AK_Block" };
            sExp = new string[] { "(24,25,46)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            sField = new string[] { "and", "" };
            sOrd = new string[] { " in ", "=" };

            // The duplicate-block test is skipped when the AK_Id already exists, because an edited
            // kind keeps its locked block and would otherwise match its own row.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                if (m_clsDbOperate.CheckRecord(sFND, sRec, sOrd, sExp, sField) == true)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // Limit and stored amount may go up to 999999 and the two prompts up to 9999; the
            // limit is appended to each message. Values equal to the limit pass, since the test is
            // strictly greater than.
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
            // The empty-text test has to come before int.Parse, which would throw on an empty
            // string; text that is not an integer, like "12a", still throws in the two parses
            // below.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) == 6902)//增加6902限制，6902只用于参与烧卡流程
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") + "6902", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds the four amounts to whole numbers through an "F0" text round trip, e.g. 1234.6
        /// becomes "1235" and then 1235, matching the 0-digit rule that CheckInputKey uses for the
        /// same fields.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
        }
        /// <summary>
        /// Same pattern as the price version, but with 0 as the digit count for the limit, stored,
        /// weak and strong amount boxes; every other box is accepted.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            else if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            else if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            else if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0) == true)
                {
                    return false;
                }
            }
            return true;
        }

        //--------------------
        //售电
        //--------------------
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // After the base layout, the account list view is rebuilt from nothing: ListView.Clear
            // removes both its items and its columns, so the eight columns must be added again
            // before any row.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();
            // The user id text must be an integer, or int.Parse throws before anything is shown;
            // the account kind is turned into its id through AccountKindEntityCtr by its name.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Each column header is an INI caption, and amount columns get the Units2 label
            // appended; the widths are in pixels.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);

            // The arrays line up by position into a join: U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = the selected kind, U_Id = the typed user, and AC_Enabled = 1, all
            // joined with "and". Only enabled accounts of this user under this kind can match.
            string[] sFND = { "*" };
            string[] sRec = { "UserInfo", "Account", "Price" };
            string[] sField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sExp = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] sSql = { "and", "and", "and", "and", "" };
            string[] sOp = { "=", "=", "=", "=", "=" };

            using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord(sRec, sFND, sField, sOp, sExp, sSql, "order by U_Id"))
            {
                // Only the first matching row is shown. If no row matches, the list keeps its
                // columns and stays empty.
                if (dbRead.Read() == true)
                {
                    ListViewItem lstvItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbRead["AC_BrushFlag"]).Trim());
                    // The raw brush-flag number goes in the item's Tag, next to the display name
                    // in the text, so other code can read the number without turning the name
                    // back. The (int) casts require those columns to come back as 32-bit integers.
                    lstvItem.Tag = (int)dbRead["AC_BrushFlag"];
                    lstvItem.SubItems.Add(double.Parse(dbRead["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // "D6" pads the meter number to six digits, e.g. 42 shows as "000042"; the
                    // amounts use "F0", so 120.5 shows as a whole number.
                    lstvItem.SubItems.Add(int.Parse(dbRead["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());//设备号改为6位，并补0
                    lstvItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)dbRead["AC_MotStatus"]).Trim());
                    lstvItem.SubItems.Add(double.Parse(dbRead["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbRead["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbRead["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstvItem.SubItems.Add(double.Parse(dbRead["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
                }
            }

            // The last-balance and balance fields are shown, the amount is typed into a text box
            // rather than picked from cboAmount, and the amount label uses the Units2 caption.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;

            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }
        /// <summary>
        /// Decides whether the card just read may be used for this user. The lookup joins UserInfo,
        /// Account, Price and AccountKind and keeps the user's enabled accounts whose kind belongs
        /// to the listed meter ids.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            string[] sFND = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] sRec = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] sExp = { "AC_UserId", "P_Id", "AK_Id", "(24,25,46)", iUserId.ToString(), "1" };
            string[] sOp = { "=", "=", "=", " in ", "=", "=" };
            string[] sField = { "and", "and", "and", "and", "and", "" };
            // A new card (kind 0) is refused when the user already has such an account, so a user
            // gets only one new card for this meter type.
            if (clsCardEntity.m_iCardKind == 0)//新卡
            {
                if (m_clsDbOperate.CheckRecord(sFND, sRec, sOp, sExp, sField) == true)
                {
                    return false;
                }
            }
            else if (clsCardEntity.m_iCardKind == 1)//老卡
            {
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(sFND, "AC_MeterNo", sRec, sOp, sExp, sField, "-1")))
                {
                    return false;
                }
            }
            else
            {
                // Any other card kind is refused outright.
                return false;
            }
            return true;
        }
        /// <summary>
        /// iPointNumCount is 0, so the bound is the trimmed length minus one: a ',' or '.' anywhere
        /// but the last character shows Message15. For example, "1.5" (length 3, '.' at index 1,
        /// below 2) is refused, while "100." ('.' at index 3, not below 3) passes both tests.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iPointNumCount = 0;
            int iAmountLengh = frmSellDef.txtAmount.Text.Trim().Length;
            if ((frmSellDef.txtAmount.Text.IndexOf(',') < (iAmountLengh - iPointNumCount - 1)) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ((frmSellDef.txtAmount.Text.IndexOf('.') < (iAmountLengh - iPointNumCount - 1)) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The limit comes from the AK_LimitAmount of the account kind named in the combo. An
            // amount equal to the limit passes, and the limit value is appended to the message
            // when the amount is above it.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the card to write for a sale. It always has card kind 1 and the given meter
        /// number, and its system parameters come from the selected account kind. Each field below
        /// is its own lookup of the same AccountKind row by name, and each result must parse as a
        /// number.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The kind's block number picks which of the eight meter-parameter slots receives the
            // new flag, charge amount and saving number from the detail. For example, block 3
            // fills m_clsMeterPara3 and leaves the other seven as created. A block outside 1 to 8
            // writes no slot at all.
            if (clsCardEntity.m_iOperateBlock == 1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 5)
            {
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 6)
            {
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 7)
            {
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if (clsCardEntity.m_iOperateBlock == 8)
            {
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Gives the meter number for a sale: the user's existing one if there is one, otherwise a
        /// new number.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            //老卡先查找帐户表中记录的设备号，使之和老卡设备号保持一致
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // Uses the same join as CheckNewCard, limited to the typed user's enabled accounts
            // under the listed meter ids. The first row's AC_MeterNo is returned as it is, so an
            // existing account keeps its number.
            string[] sFND = { "*" };
            string[] sRec = { "UserInfo", "Account", "Price", "AccountKind" };
            string[] sField = { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
            string[] sExp = { "AC_UserId", "P_Id", "AK_Id", "(24,25,46)", iUserId.ToString(), "1" };
            string[] sOp = { "=", "=", "=", " in ", "=", "=" };
            string[] sSql = { "and", "and", "and", "and", "and", "" };

            using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord(sRec, sFND, sField, sOp, sExp, sSql, "order by U_Id"))
            {
                if (dbRead.Read())
                {
                    return (int)dbRead["AC_MeterNo"];
                }
            }
            //----------------------------------
            Random random = new Random();
            int iBase = random.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iBase) + 1;
        }
        /// <summary>
        /// The card balance for a sale is the typed amount itself; double.Parse throws if the text
        /// is empty or not a number.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// Builds the account record that follows a card operation. Values are taken first from the
        /// database and then, depending on the card's return flag, partly replaced from the card;
        /// the order of these steps matters.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            // The account kind's block decides which card slot is read at the end; a kind id with
            // no row would return "-1" to parse here.
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                    iAccKindId.ToString(), "-1"));
            // Finds the owner by the card's meter number among enabled accounts. Only the first
            // row counts, and when none matches the user id becomes -1, so the lookups below
            // search for user -1.
            using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Account", "AC_UserId",
                "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dbRead.Read() == true)
                {
                    clsAccountEntity.UserId = int.Parse(dbRead["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }
            // The account id and the price id come from two separate lookups using the same join
            // of user, account and price under this kind, and each text result must parse as an
            // integer.
            string[] sFND = { "UserInfo", "Account", "Price" };
            string[] sRec = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] sExp = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" };
            string[] sField = { "and", "and", "and", "and", "" };
            string[] sOp = { "=", "=", "=", "=", "=" };
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(sFND, "AC_Id", sRec, sOp, sExp, sField, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(sFND, "P_Id", sRec, sOp, sExp, sField, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // Loads the stored account row by its id. When no row is found, these fields keep the
            // values a new AccountEntity starts with, and only the block step below changes them.
            using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=",
                clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (dbRead.Read())
                {
                    clsAccountEntity.MotStatus = (int)dbRead["AC_MotStatus"];
                    clsAccountEntity.LeaveAmount = double.Parse(dbRead["AC_LeaveAmount"].ToString());
                    clsAccountEntity.ChargeAmount = double.Parse(dbRead["AC_ChargeAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(dbRead["AC_TotalAmount"].ToString());
                    clsAccountEntity.OverflatAmount = double.Parse(dbRead["AC_OverflatAmount"].ToString());
                    clsAccountEntity.Enabled = (int)dbRead["AC_Enabled"];
                    clsAccountEntity.MeterSn = dbRead["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(dbRead["AC_StartCode"].ToString());
                }

            }
            // Runs after the database load, so that for a return flag of 1 the card's read values
            // (motor status and the leave, charge, total and over-flat amounts) replace the stored
            // ones and the card balance is set to 0. For any other flag the stored values stay and
            // the card balance becomes the amount written to the card's slot. A block outside 1 to
            // 8 leaves BrushFlag and CardLeave unset.
            if (iBlock == 1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 2)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 5)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara5.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 6)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara6.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 7)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara7.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount;
                }
            }
            else if (iBlock == 8)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara8.m_iReturnFlag;//0未知 1厂表 2新支 3老卡
                if (clsAccountEntity.BrushFlag == 1)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
                }
            }
            return clsAccountEntity;
        }

        //----------------------------------
        //卡片
        //----------------------------------
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // After the base layout, the card-kind combo is refilled with five captions. Their
            // positions are what GetCardEntity maps to card-kind codes, so changing this order
            // changes which card is built.
            base.SetViewForm(frmCardDef);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            // Five items were just added, so this test always passes and the first kind is
            // selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Builds a card from the card form. The account kind named in txtAccountKind is turned
        /// into its id, and its block, system code, limit, stored, weak and strong amounts are each
        /// read by that id in separate lookups that must parse as numbers.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id",
                 "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;

            // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers
            // are combined. For example, a date of the 5th of March with a time of 14:30:00 gives
            // day 5, month 3, hour 14, minute 30, second 0.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Combo position maps to card-kind code: 0 to 0, 1 to 2, 2 to 3, 3 to 7 and 4 to 12.
            // These are the codes FillView switches on; with no selection (index -1) the kind
            // becomes -1, which FillView shows as unknown.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    {
                        clsCardEntity.m_iCardKind = 0;
                        break;
                    }
                case 1:
                    {
                        clsCardEntity.m_iCardKind = 2;
                        break;
                    }
                case 2:
                    {
                        clsCardEntity.m_iCardKind = 3;
                        break;
                    }
                case 3:
                    {
                        clsCardEntity.m_iCardKind = 7;
                        break;
                    }
                case 4:
                    {
                        clsCardEntity.m_iCardKind = 12;
                        break;
                    }
                default:
                    {
                        clsCardEntity.m_iCardKind = -1;
                        break;
                    }
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Rebuilds the card-info list from the card's kind. Every branch first adds a CardKind row
        /// with the kind's caption, and most then add one row per value, captioned from the INI
        /// file.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem lstvItem;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0://new
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case 1://user
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                case 2://set
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        // "D4" pads the system code to four digits, e.g. 42 shows as "0042".
                        // Amounts use "F0" with the Units2 label, and the block is shown as a
                        // plain number.
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
                        break;
                    }
                case 3://clear
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case 7://time
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        // Each time part is shown as a plain number under its own Units caption
                        // (Units21 to Units26), without padding, so a minute of 5 shows as "5".
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                case 12://query
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        // The query flag is shown by its brush-flag name. The meter number,
                        // amounts, saving number and motor status follow only when that flag is
                        // non-zero; a flag of 0 shows just these three rows.
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                        lstvItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

                        if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                        {
                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));//设备号改为6位，并补0

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
                            lstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                            lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                            lstvItem.SubItems.Add(AccountEntityCtr.MotStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                        }
                        break;
                    }
                // Any code without its own case, including codes not produced by GetCardEntity,
                // shows a single row with the unknown-card caption.
                default:
                    {
                        lstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }
        /// <summary>
        /// The only update this meter type makes after reading the card form is to reset the meter
        /// kind to 0, the same value GetCardEntity sets.
        /// </summary>
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;
        }
        //----------------------------------
        //新加接口函数
        //----------------------------------
        public override string GetUnits()
        {
            // Units2 is the same caption used for every account amount on the account, sell and
            // card forms.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        /// <summary>
        /// Amounts of this meter type are shown without decimals, e.g. 12.6 gives "13", the same
        /// "F0" format used by FillView and the account list view.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
