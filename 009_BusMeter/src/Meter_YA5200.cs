/*
 * Customizes the shared meter forms for one meter model: the price, account-kind, selling and
 * card-making dialogs are laid out, filtered key by key, validated and turned into entities by the
 * overrides below. Label and message text comes from m_clsIniFile, and stored records come from
 * m_clsDbOperate; both are inherited from Meter_Base. The price and account-kind forms follow the
 * same pattern: a layout method, a key filter, a validator, and a FormatEntity that rounds values
 * to the digit counts the key filter uses. On the card dialog, the list order built in SetViewForm
 * decides the card kind codes that GetCardEntity produces and FillView displays, so those three
 * must change together.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.OleDb;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed, so these overrides are final for this meter. The class declares no fields of its own
    /// and keeps no state between calls beyond what the forms and the database hold.
    /// </summary>
    public sealed class Meter_YA5200 : Meter_Base
    {
        //价格参数界面
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Hides the date and level groups, the third base/price row and the second ton row.
            // That leaves two price tiers split by one ton threshold (txtTon1), which are the
            // fields CheckText and FormatEntity handle.
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpPrice2.Visible = true;
            frmPriceDef.txtBase3.Visible = false;
            frmPriceDef.lblBase3.Visible = false;
            frmPriceDef.lblBaseUnits3.Visible = false;
            frmPriceDef.txtPrice3.Visible = false;
            frmPriceDef.lblPrice3.Visible = false;
            frmPriceDef.lblPriceUnits3.Visible = false;
            frmPriceDef.txtTon2.Visible = false;
            frmPriceDef.lblTon2.Visible = false;
            frmPriceDef.lblTonUnits2.Visible = false;
            // Every money label uses the Units12 entry, and only the ton label (lblTonUnits1) uses
            // Units2, which is the same key GetUnits returns for this meter.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // The two groups and the buttons are moved to fixed Y positions (50, 300 and 460)
            // while keeping their current X.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(
                frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(
                frmPriceDef.grpPrice2.Location.X, 300);
            // The height is reduced from its current value rather than set, so each call on the
            // same form instance removes another 150 pixels.
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new System.Drawing.Point(
                frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(
                frmPriceDef.btnCancel.Location.X, 460);
            // The length selector is hidden but still given index 1, so any code reading
            // cboPriceLen gets that choice without the user seeing it.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 1;
        }//end of SetViewForm

        //检查界面输入
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Checks run in order and stop at the first failure, which shows one message and
            // returns false. Double.Parse reads the text with the current culture's number format
            // and throws on text it cannot read. Example: txtPrice1 = 1000 fails here, while
            // 999.999 passes.
            if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                // The limit is appended to the INI message text so the user sees the bound.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") +
                    "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Base2 is the only box tested for emptiness; the other fields go straight to
            // Double.Parse.
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Price2 is capped at 999.999 here, and further down it must also be nonzero, which is
            // the only lower bound this method checks.
            if (Double.Parse(frmPriceDef.txtPrice2.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") +
                    "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Ton1 is capped at 9999, four integer digits, matching the F0 rounding in
            // FormatEntity and the zero-digit argument for txtTon1 in CheckInputKey.
            if (Double.Parse(frmPriceDef.txtTon1.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") +
                    "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (Double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }//end of CheckText

        //格式化参数数据
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value round-trips through a fixed-point string to cut it to the stored
            // precision: Base1 = 1.23456 becomes "1.235" and then 1.235. ToString and Parse both
            // use the current culture, so the decimal separator survives the round trip.
            clsPrice.Base1 = Double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Base2 = Double.Parse(clsPrice.Base2.ToString("F3"));
            clsPrice.Other1 = Double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = Double.Parse(clsPrice.Other2.ToString("F3"));
            // Ton1 keeps no decimals: 12.7 formats as "13" and parses back to 13.
            clsPrice.Ton1 = Double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Price1 = Double.Parse(clsPrice.Price1.ToString("F3"));
            clsPrice.Price2 = Double.Parse(clsPrice.Price2.ToString("F3"));
        }//end of FormatEntity

        //输入限定
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by Name, not by reference, and any box not listed, such as
            // txtPrice1 or txtPrice2, falls through to true. When CheckBit returns true for a
            // matched box, the method returns false. The second argument is 3 for the Base and
            // Other boxes and 0 for Ton1, the same digit counts FormatEntity keeps.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3)) return false;
            }

            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3)) return false;
            }

            if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0)) return false;
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3)) return false;
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3)) return false;
            }
            return true;
        }

        //结算户类别定义界面
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first, so the settings made by the lines below are the ones
            // left in place.
            base.SetViewForm(frmAccountDef);
            // Meter number choices are cleared here and hidden further down. The block list gets a
            // single INI entry and is disabled, so CheckText's SelectedIndex + 1 is 1 when that
            // entry is selected and 0 when nothing is.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // CheckRecord on AK_Id tells a new account kind from an existing one. A new one gets
            // default weak-prompt, system code and system password values, shows the password in
            // clear (PasswordChar '\0') and copies its name from the meter kind box. An existing
            // one masks the password with '*' and disables the box so it cannot be edited.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.txtWeakPrompt.Text = "10";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtSysPsw.Text = "87654321";
                frmAccountDef.txtSysPsw.PasswordChar = '\0';
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysPsw.PasswordChar = '*';
                frmAccountDef.txtSysPsw.Enabled = false;
            }
            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text =
                m_clsIniFile.ReadFile("Units", "Units1");
            // The '-' PasswordChar combined with Enabled = false masks and locks the amount and
            // prompt boxes. txtWeakPrompt is locked but left readable, and txtOverFlat and
            // txtSysCode are explicitly enabled.
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;
            frmAccountDef.lblStoredAmountUnits.Text =
                m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;
            frmAccountDef.lblWeakPromptUnits.Text =
                m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = false;
            frmAccountDef.lblOverFlatUnits.Text =
                m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text =
                m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            // The element level box gets an empty unit label and is masked and locked like the
            // amount boxes.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            // The maximum amount row and the meter number row are hidden outright rather than
            // masked.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        //检查结算户类别定义界面输入
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The arrays are parallel by index: AK_MeterId is paired with the " in " operator and
            // the list literal, AK_Block with "=" and SelectedIndex + 1, and "and" sits between
            // the two pairs, with the last assist left empty.
            string[] strTableName ={"AccountKind"};
            string[] strFieldName ={"AK_MeterId", "AK_Block"};
            string[] strFieldValue ={"(44)",
                (frmAccountDef.cboBlock.SelectedIndex + 1).ToString()};
            string[] strAssist ={"and", ""};
            string[] strOperate ={" in ", "="};

            // The duplicate test applies only to a new account kind, meaning no row has this
            // AK_Id. Editing an existing kind skips it, so saving that kind again is not stopped
            // by this test.
            if ( !m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=",
                frmAccountDef.txtId.Text.Trim()) &&
               m_clsDbOperate.CheckRecord(strTableName, strFieldName,
                strOperate, strFieldValue, strAssist))
            {
                // Only this first failed rule is reported; the remaining checks are not reached.
                MessageBox.Show(m_clsIniFile.ReadFile(
                    "frmAccountDef", "Message15"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Overflat must be at most 9999, and it is kept as a whole number by FormatEntity and
            // by the key filter below.
            if (Double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") +
                    "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Emptiness is tested before parsing, so a blank box gets its own message instead of
            // reaching Int32.Parse, which throws on empty text.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile(
                    "frmAccountDef", "Message11"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Example: 10000 is rejected and 9999 accepted; 9999 is the largest value that still
            // fits the four digits FillView pads with D4.
            if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile(
                    "frmAccountDef", "Message12") + "9999", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Only the password's length is checked here. Emptiness is reported first with its own
            // message, and then any length other than 8, for example seven characters, is
            // rejected.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile(
                    "frmAccountDef", "Message13"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile(
                    "frmAccountDef", "Message14"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }//end of CheckText

        //格式化结算户类别数据
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds OverFlat to a whole number through F0, e.g. 99.6 becomes "100" and then 100.
            clsAccountKind.OverFlat = Double.Parse(
                clsAccountKind.OverFlat.ToString("F0"));
        }

        //对话框类中的输入事件(按键限定)
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Only txtOverFlat is filtered, with 0 as the digit argument to match the F0 rounding;
            // every other box returns true.
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0)) return false;
            }
            return true;
        }

        //售电界面
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The account list is rebuilt on each call: ListView.Clear removes both columns and
            // items, so the eight columns are added again below before the row.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            // Int32.Parse throws if the user id box is empty or not a whole number, and this
            // happens after the list is cleared but before any column is added.
            int iUid = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAKId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Column headers come from the Account section of the INI file, with unit text
            // appended to the card balance and total amount headers. The second argument is the
            // column width in pixels.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
                m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() +
                m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
            // The five field, value, operator and assist arrays line up by index. U_Id with
            // AC_UserId and AC_PriceId with P_Id pair columns of UserInfo, Account and Price with
            // each other. Then P_AccKindId, U_Id and AC_Enabled are compared with the chosen
            // account kind id, the user id and 1.
            string[] strSelect ={"*"};
            string[] strTableName ={"UserInfo", "Account", "Price"};
            string[] strFieldName ={"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"};
            string[] strFieldValue ={"AC_UserId", "P_Id", iAKId.ToString(), iUid.ToString(), "1"};
            string[] strAssist ={"and", "and", "and", "and", ""};
            string[] strOperate ={"=", "=", "=", "=", "="};
            DbDataReader clsDbReader =m_clsDbOperate.GetRecord(strTableName, strSelect,
                strFieldName,strOperate, strFieldValue, strAssist, "order by U_Id");
            try
            {
                // Only the first row is read, so the list shows at most one account even if
                // several match; the order by U_Id clause decides which row comes first.
                if (clsDbReader.Read())
                {
                    // The (Int32) casts unbox the column values directly, so they throw
                    // InvalidCastException if the provider returns these columns as another
                    // numeric type. The text columns instead go through ToString and Parse.
                    ListViewItem lvwItem = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName((Int32)clsDbReader["AC_BrushFlag"]).Trim());
                    // Tag keeps the raw brush flag next to its display name, so the number is
                    // available without reversing the name.
                    lvwItem.Tag = (Int32)clsDbReader["AC_BrushFlag"];
                    // The balance shows two decimals, the meter number is zero-padded to seven
                    // digits (42 becomes "0000042"), and the total amount shows one decimal.
                    lvwItem.SubItems.Add(Double.Parse(clsDbReader["AC_CardLeave"].ToString().Trim()).
                        ToString("F2").Trim());
                    lvwItem.SubItems.Add(Int32.Parse(clsDbReader["AC_MeterNo"].ToString().Trim()).
                        ToString("D7").Trim());
                    lvwItem.SubItems.Add(Double.Parse(clsDbReader["AC_TotalAmount"].ToString().
                        Trim()).ToString("F1").Trim());
                    lvwItem.SubItems.Add(AccountEntityCtr.MotStatusToName(
                        (Int32)clsDbReader["AC_MotStatus"]).Trim());
                    lvwItem.SubItems.Add(AccountEntityCtr.OverFlatToName(
                        (Int32)clsDbReader["AC_OverFlat"]).Trim());
                    lvwItem.SubItems.Add(AccountEntityCtr.ElectricToName(
                        (Int32)clsDbReader["AC_Electric"]).Trim());
                    // The last column, headed AC_StallStatus, is filled from AC_OtherFlag through
                    // MotFlagToName.
                    lvwItem.SubItems.Add(AccountEntityCtr.MotFlagToName(
                        (Int32)clsDbReader["AC_OtherFlag"]).Trim());
                }
            }
            finally
            {
                // The finally block disposes the reader even when a parse or cast above throws.
                if (clsDbReader != null)
                {
                    clsDbReader.Dispose();
                }
            }
            // After the list is filled, the amount box is shown but locked and the money box is
            // enabled, so a sale here is entered as money; the unit label uses Units2.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }//end of SetFormView

        //判断是否能够售新卡
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only a card whose kind is 0 can be sold as new. The card dialog maps its first list
            // entry to kind 0, while GetCardEntity for the sell form writes kind 1.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }

        //检查售电输入
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // iValue is the allowed number of decimals. A separator at index i in a string of
            // length n leaves n - i - 1 digits after it, so index < n - 3 means more than two.
            // Example: "12.345" has n = 6 and '.' at 2, and 2 < 3, so it is rejected. "12.34" has
            // n = 5, and 2 < 2 fails, so it is accepted. When there is no separator, IndexOf
            // returns -1 and the >= 0 test skips the branch.
            int iValue = 2;
            int iLen = frmSellDef.txtMoney.Text.Trim().Length;
            if (frmSellDef.txtMoney.Text.IndexOf(',') <
                 iLen - iValue - 1 && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") +
                    iValue.ToString() + m_clsIniFile.ReadFile(
                     "Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            else if (frmSellDef.txtMoney.Text.IndexOf('.') <
                 iLen - iValue - 1 && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") +
                    iValue.ToString() + m_clsIniFile.ReadFile(
                    "Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The text is parsed with the current culture, and a sale above 999.99 is rejected;
            // e.g. 1000 fails and 999.99 passes.
            if (Double.Parse(frmSellDef.txtMoney.Text.Trim()) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") +
                    "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }//end of CheckText

        //获取卡数据
        public override CardEntity GetCardEntity(frmSellDef frmSellDef,
            DetailEntity clsDetailEntity, Int32 iMeterNo)
        {
            // Builds a user card (kind 1) for a sale. The meter number comes from the caller, the
            // system password from the AccountKind row whose AK_Name matches the selected kind,
            // and the money and saving counters from the detail record.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(m_clsDbOperate.
                GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                "-1").Trim());
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo =
                clsDetailEntity.TotalSavingNo;
            // Price values are copied only if a Price row with that id is read; otherwise they
            // keep whatever the CardEntity constructor gave them.
            Int32 iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using(DbDataReader clsDbReader =m_clsDbOperate.GetRecord(
                "Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (clsDbReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = Double.Parse(
                        clsDbReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = Double.Parse(
                        clsDbReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = Double.Parse(clsDbReader[
                        "P_Ton1"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        //获取新表号
        public override Int32 GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Random.Next(25) returns 0 to 24, so the value passed is a multiple of 2000 from 0 to
            // 48000; for example, 3 gives 6000. The new number is one more than what GetMaxValue
            // returns for AC_MeterNo with that value.
            System.Random random = new Random();
            Int32 iValue = random.Next(25)*2000;
            return (Int32)m_clsDbOperate.GetMaxValue("Account",
                "AC_MeterNo", (long)iValue) +1;
        }

        //计算售电金额作为卡内剩余金额
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is the money just entered, parsed from the same text that CheckText
            // bounds to two decimals and 999.99.
            return Double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        //获取Account实体
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, Int32 iAccKindId)
        {
            // Three lookups run in a fixed order, each needing the previous result. The enabled
            // account for the card's meter number gives the user id. That user id together with
            // the account kind gives AC_Id and P_Id. AC_Id then loads the stored account row.
            AccountEntity clsAccountEntity = new AccountEntity();
            using(DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Account",
                "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                "and AC_Enabled = 1"))
            {
                if (clsDbReader.Read())
                {
                    // When no enabled account has this meter number, UserId becomes -1 and the
                    // following lookups run with that value.
                    clsAccountEntity.UserId = Int32.Parse(clsDbReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }
            // These are the same parallel-array criteria as in SetFormView, with the user id found
            // above instead of the form's. GetFieldValue is called twice with them, once for AC_Id
            // and once for P_Id, and each result goes through Int32.Parse.
            string[] strTableName ={"UserInfo", "Account", "Price"};
            string[] strFieldName ={"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"};
            string[] strFieldValue ={"AC_UserId", "P_Id", iAccKindId.ToString(),
                clsAccountEntity.UserId.ToString(), "1"};
            string[] strAssist ={"and", "and", "and", "and", ""};
            string[] strOperate ={"=", "=", "=", "=", "="};
            clsAccountEntity.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(strTableName,
                "AC_Id", strFieldName, strOperate, strFieldValue, strAssist, "-1"));
            clsAccountEntity.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(strTableName,
                "P_Id", strFieldName, strOperate, strFieldValue, strAssist, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            using(DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Account",
                    "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
            {
                if (clsDbReader.Read())
                {
                    // Stored values are loaded first so the card values below can overwrite them;
                    // reversing the order would let the database values win.
                    clsAccountEntity.MotStatus = (Int32)clsDbReader["AC_MotStatus"];
                    clsAccountEntity.OverFlat = (Int32)clsDbReader["AC_OverFlat"];
                    clsAccountEntity.Electric = (Int32)clsDbReader["AC_Electric"];
                    clsAccountEntity.TotalAmount = Double.Parse(
                        clsDbReader["AC_TotalAmount"].ToString());
                    clsAccountEntity.OtherFlag = (Int32)clsDbReader["AC_OtherFlag"];
                    clsAccountEntity.Enabled = (Int32)clsDbReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = clsDbReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = Double.Parse(clsDbReader["AC_StartCode"].ToString());
                }
            }
            // The card's return flag decides the source. A flag of 1 means the meter readings on
            // the card replace the stored status, flags and total, and the card balance is set to
            // 0. Any other value keeps the stored readings and takes the balance from the money
            // written to the card.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                clsAccountEntity.CardLeave = (Double)(clsCardEntity.m_clsMeterPara1.
                    m_clsWritePara.m_dMoney);
            }
            return clsAccountEntity;
        }//end of GetAccountEntity

        //售新卡界面
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base layout runs first. The price kind label and box are then shown, and the
            // info list is moved 25 pixels down from its current position, so each call on the
            // same form moves it again.
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(
                frmCardDef.lstvCardInfo.Location.X,
                frmCardDef.lstvCardInfo.Location.Y + 25);
            // The order of these eight entries is the contract with GetCardEntity, whose switch
            // maps list index 0 to 7 onto card kinds 0, 2, 3, 4, 5, 6, 7 and 10. It is also the
            // contract with FillView, which switches on those kinds. Inserting or reordering an
            // entry here changes which kind is written.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            // With eight items just added, this always selects the first entry, the new card.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            // The price kind choices are the names of every Price row for this account kind, in
            // P_Id order. The list is cleared first so repeated calls do not duplicate names.
            Int32 iAKId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using(DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Price",
                "P_Name", "P_AccKindId", "=", iAKId.ToString(), "order by P_Id"))
            {
                while (clsDbReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(clsDbReader["P_Name"].ToString().Trim());
                }
            }

        }//end of SetViewForm

        //检查售新卡界面输入
        public override bool CheckText(frmCardDef frmCardDef)
        {
            // Index 1 is the setting card, whose display includes prices (see FillView case 2), so
            // it needs a price kind. Other kinds pass without one.
            if (frmCardDef.cboCardKind.SelectedIndex == 1 &&
                frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        //获取售新卡界面数据实体
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            Int32 iAKId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            // The system code, password, weak prompt and overflat come from the AccountKind row
            // with this id; each is read as text, trimmed and parsed.
            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_SysPsw", "AK_Id", "=", iAKId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_SysCode", "AK_Id", "=", iAKId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAKId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = Double.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_OverFlat", "AK_Id", "=", iAKId.ToString(), "-1").Trim());
            // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers
            // together give one timestamp.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the list position to a card kind. Kind 1, which the sell form's GetCardEntity
            // writes and FillView labels as a user card, has no list entry here, so index 1
            // becomes 2, and index 7 becomes 10. Any other index, including -1 when nothing is
            // selected, gives kind -1, which FillView shows as unknown.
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
                    clsCardEntity.m_iCardKind = 5;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 7;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 10;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            // With no price kind chosen, iPriceId stays -1, and the price fields are filled only
            // if a Price row with that id is read.
            Int32 iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using(DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Price", "*",
                "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (clsDbReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = Double.Parse(
                        clsDbReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = Double.Parse(clsDbReader[
                        "P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = Double.Parse(clsDbReader[
                        "P_Price2"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }

        //填充数据到售新卡界面
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared and then filled with label/value rows for the card kind. lvwItem
            // is declared in case 0, but its scope is the whole switch block, so the later cases
            // reuse it and each assigns it before use. Moving that declaration out of case 0
            // without adding one elsewhere breaks compilation.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    ListViewItem lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The setting card shows every system and price value. The code is padded to
                    // four digits with D4 (81 becomes "0081") and the password to eight with D8.
                    // Overflat and weak prompt appear as whole numbers, the prices with three
                    // decimals and the ton threshold with none.
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.
                        ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.
                        ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.
                        ToString("F3") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.
                        ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.
                        ToString("F3") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                case 3:
                    // Kinds 3, 4, 5, 6 and 10 show only the kind name and the four-digit system
                    // code.
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvwItem.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 4:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.
                        ToString("D4"));
                    break;
                case 5:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.
                        ToString("D4"));
                    break;
                case 6:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.
                        ToString("D4"));
                    break;
                case 7:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.
                        ToString("D4"));
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units21").Trim());
                    // The time card lists the six TimePara parts without padding, each labeled
                    // from Units21 to Units26; e.g. month 3 shows as "3".
                    lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units22").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units23").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units24").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units25").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("Units", "Units26").Trim());
                    lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    break;
                case 10:
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lvwItem.SubItems.Add(
                        clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                default:
                    // Any other kind, including -1 from an unmapped list index, is shown as
                    // unknown with no further rows.
                    lvwItem = frmCardDef.lstvCardInfo.Items.Add(
                        m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lvwItem.SubItems.Add(
                        m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }//end of FillView

        //获取表的单位
        public override string GetUnits()
        {
            // This meter's unit text is the Units2 entry, the same one used for the ton label and
            // for the sell form's amount unit.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        //格式化数值
        public override string FormatAmount(double dValue)
        {
            // Formats with two decimals, e.g. 3.14159 becomes "3.14", which is the same precision
            // the sell form's money check allows.
            return dValue.ToString("F2");
        }
    }
}
