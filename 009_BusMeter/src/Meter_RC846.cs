/*
 * Adapts the shared meter screens to one card-meter type. It reshapes the price, account-kind,
 * sale and card forms, checks their input, rounds entities before they are stored, and turns form
 * and database data into card entities and back again. Every query that ties an account to this
 * type filters AccountKind.AK_MeterId by the same fixed id list, so the account-kind, new-card and
 * meter-number checks all see the same group of kinds. A kind's AK_Block, from 1 to 4, chooses
 * which of the card's four meter parameter sets is written on a sale and read back in
 * GetAccountEntity. Sales are counted by an end date rather than an amount: the date goes on the
 * card as a yyMMdd number, is stored in Account.AC_EndDate, and bounds the start date of the next
 * sale.
 */
using System;
using System.Windows.Forms;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Sealed set of overrides for one meter type. Each method replaces a Meter_Base member, and
    /// the ini reader m_clsIniFile and the database helper m_clsDbOperate that they use are
    /// inherited, since this class does not declare them.
    /// </summary>
    public sealed class Meter_RC846 : Meter_Base
    {
        #region IMeter 成员


        /// <summary>
        /// Leaves only the first price group on the price form. The second-price, date and level
        /// groups are hidden, the first group is moved up to y = 100, and the OK and Cancel buttons
        /// are moved to y = 400 to close the gap, each keeping its X position.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels get the same Units17 text, read from the ini file once per
            // label.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();

            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);

            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // The price-length selector is hidden but still set to its first entry, so it holds
            // index 0 rather than no selection.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// Validates the price form with a single upper bound: txtPrice1 must convert to a number
        /// no greater than 999.999, and that limit is appended to the Message5 text in the box.
        /// Other price fields are not range-checked here.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (Convert.ToDouble(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds each price value to five decimals by formatting with F5 and converting back, so
        /// 1.234567 becomes 1.23457. This is the same five-digit width that CheckInputKey passes to
        /// CheckBit for the base and other fields. Because the entity comes by ref, the caller sees
        /// the rounded values.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = Convert.ToDouble(clsPrice.Base1.ToString("F5"));
            clsPrice.Other1 = Convert.ToDouble(clsPrice.Other1.ToString("F5"));
            clsPrice.Other2 = Convert.ToDouble(clsPrice.Other2.ToString("F5"));
            clsPrice.Price1 = Convert.ToDouble(clsPrice.Price1.ToString("F5"));
        }

        /// <summary>
        /// Key check for the price form. A box is identified by comparing its Name with the form's
        /// own controls. For txtBase1, txtOther1 and txtOther2, CheckBit with 5 decides: when it
        /// returns true, this method returns false. Any other box returns true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef ,TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 5))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 5))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 5))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion



        /// <summary>
        /// Runs the base layout first and then overrides it for this type. The meter-number combo
        /// is emptied and later hidden. The block combo is refilled with four ini entries whose
        /// positions 0 to 3 line up with blocks 1 to 4, because CheckText adds one to the selected
        /// index before comparing it with AK_Block.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);

            frmAccountDef.cboMeterNum.Items.Clear();

            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

            // Looks for any account kind already in this meter group, taking the first by AK_Id.
            // If one exists, its AK_SysPsw is shown zero-padded to eight digits (4321 becomes
            // 00004321), masked and locked, so a kind added to the group is offered the stored
            // password. Otherwise a literal default is shown in the clear and can be edited.
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(1,2,3,4,18,41,58,61)", "order by AK_Id"))
            {
                if (dbReader.Read())
                {
                    frmAccountDef.txtSysPsw.Text = ((int)dbReader["AK_SysPsw"]).ToString("D8").Trim();
                    frmAccountDef.txtSysPsw.PasswordChar = '*';
                    frmAccountDef.txtSysPsw.Enabled = false;
                }
                else
                {
                    frmAccountDef.txtSysPsw.Text = "87654321";
                    // A PasswordChar of '\0' turns masking off, so the default shows as plain
                    // digits.
                    frmAccountDef.txtSysPsw.PasswordChar = '\0';
                    frmAccountDef.txtSysPsw.Enabled = true;
                }
            }

            // A kind whose AK_Id is already stored keeps its block because the combo is locked.
            // Only a new kind gets an open block combo and the literal defaults for limit amount,
            // system code and name, with the name copied from the meter-kind combo.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled = false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled = true;

                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // The four amount fields use the Units8 label and stay editable. CheckText caps the
            // limit at 9999 and the other three at 99.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtOverFlat.Enabled = true;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            // The strong-prompt and level fields are locked and masked with '-', so any text they
            // hold shows as dashes.
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // The maximum-amount row and the meter-number row are hidden for this type.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.txtSysCode.Enabled = true;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }


        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The block test applies only to a kind whose AK_Id is not yet in AccountKind. It
            // fails when a kind of this meter group already uses block SelectedIndex + 1, so
            // picking the third entry tests AK_Block = 3. Kinds added through this form therefore
            // get a block no other kind in the group holds.
            if ((!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
                && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" }, new string[] { "(1,2,3,4,18,41,58,61)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The limit amount may be up to 9999. The stored amount, weak prompt and over-flat may
            // each be up to 99. The bound is appended to the message.
            if (Convert.ToDouble(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (Convert.ToDouble(frmAccountDef.txtStoredAmount.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (Convert.ToDouble(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (Convert.ToDouble(frmAccountDef.txtOverFlat.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // An empty system code gets its own message before int.Parse runs on it. The parsed
            // code must not exceed 9999, the four-digit width FillView shows with D4.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The password is checked in two steps: an empty field gets Message13, and any length
            // other than exactly eight gets Message14. Eight digits match the D8 format used when
            // the password is read back.
            if (frmAccountDef.txtSysPsw.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmAccountDef.txtSysPsw.Text.Length != 8)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Rounds the four account-kind amounts to whole numbers through F0, so 12.6 becomes 13.
        /// This matches the 0 that CheckInputKey passes to CheckBit for the same fields.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = Convert.ToDouble(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = Convert.ToDouble(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = Convert.ToDouble(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = Convert.ToDouble(clsAccountKind.OverFlat.ToString("F0"));
        }

        /// <summary>
        /// Same pattern as the price form's key check, but with 0 passed to CheckBit for the limit,
        /// stored, weak-prompt and over-flat boxes. Any other box returns true.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Runs the base layout, then rebuilds the account list with five columns and at most one
        /// row. iUserId comes from int.Parse on the user-id box, so that box must hold a number
        /// first. The kind id comes from the selected kind name through NameToId.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();

            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);

            // The arrays line up by position: each field is compared, using the operator at the
            // same index, with the value at that index, and joined by the conjunction there, the
            // last being empty. Values such as AC_UserId and P_Id are column names that join
            // UserInfo, Account and Price. The kind id, user id and 1 restrict the result to this
            // user's enabled account of the chosen kind.
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                                                                        new string[] { "*" },
                                                                        new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                        new string[] { "=", "=", "=", "=", "=" },
                                                                        new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), iUserId.ToString(), "1" },
                                                                        new string[] { "and", "and", "and", "and", "" },
                                                                        "order by U_Id"))
            {
                // Only the first row is shown. Card leave is shown with no decimals, and the meter
                // number is padded to seven digits, so 123 shows as 0000123.
                if (dbReader.Read())
                {
                    ListViewItem liItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                    // The brush flag's raw number is kept in Tag, next to the display name used as
                    // the item text.
                    liItem.Tag = (int)dbReader["AC_BrushFlag"];
                    liItem.SubItems.Add(Convert.ToDouble(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    liItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    liItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)dbReader["AC_MotStatus"]).Trim());
                    liItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbReader["AC_Electric"]).Trim());
                }
            }

            // This type sells by date range. The amount and money boxes are shown but locked, the
            // amount combo and stored-amount check box are hidden, and both date pickers with
            // their labels are shown.
            frmSellDef.chkStoredAmount.Visible = false;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.dtpBeginDate.Visible = true;
            frmSellDef.lblBeginDate.Visible = true;
            frmSellDef.lblEndDate.Visible = true;
            frmSellDef.dtpEndDate.Visible = true;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
        }


        /// <summary>
        /// Decides whether a card read at the sale screen may be used for this user. A blank
        /// NewCard16 is accepted only when the user has no enabled account of any kind in this
        /// meter group. A UserCard17 is accepted only when its meter number equals the AC_MeterNo
        /// of the user's enabled account in the group. Every other card kind is rejected.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            if (clsCardEntity.m_iCardKind == (int)EnumCardKind.NewCard16)
            {
                if (m_clsDbOperate.CheckRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                                                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                                                new string[] { "=", "=", "=", " in ", "=", "=" },
                                                new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" },
                                                new string[] { "and", "and", "and", "and", "and", "" }))
                {
                    return false;
                }
                return true;
            }
            if (clsCardEntity.m_iCardKind == (int)EnumCardKind.UserCard17)
            {
                // When the user has no such account, the lookup returns the default "-1". That
                // parses to -1 and is compared with the card's meter number like any other value.
                if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                                                            "AC_MeterNo",
                                                            new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                                                            new string[] { "=", "=", "=", " in ", "=", "=" },
                                                            new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" },
                                                            new string[] { "and", "and", "and", "and", "and", "" },
                                                            "-1")))
                {
                    return false;
                }
                return true;
            }

            return false;
        }


        /// <summary>
        /// Checks the date range for a sale in two steps, comparing dates only so the pickers' time
        /// parts are ignored. First, the begin date may not be after the end date. Second, it may
        /// not be before the AC_EndDate stored for the user's enabled account of the chosen kind,
        /// which GetCardEntity writes on each sale.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            int iAccId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                 "AC_Id",
                                                                 new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                 new string[] { "=", "=", "=", "=", "=" },
                                                                 new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), frmSellDef.txtUserId.Text.Trim(), "1" },
                                                                 new string[] { "and", "and", "and", "and", "" },
                                                                 "-1"));

            // With no matching account, the default 1900-1-1 is parsed, so any begin date passes
            // the second test.
            DateTime dtEndDate = DateTime.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                              "AC_EndDate",
                                                                              new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                              new string[] { "=", "=", "=", "=", "=" },
                                                                              new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), frmSellDef.txtUserId.Text.Trim(), "1" },
                                                                              new string[] { "and", "and", "and", "and", "" },
                                                                              "1900-1-1"));

            if (frmSellDef.dtpBeginDate.Value.Date > frmSellDef.dtpEndDate.Value.Date)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message65"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (frmSellDef.dtpBeginDate.Value.Date < dtEndDate.Date)
            {
                // The message ends with the stored end date, so the user sees the earliest begin
                // date allowed.
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message64") + dtEndDate.Date.ToString().Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Builds the UserCard17 written during a sale. The quoted kind name is used to read
        /// AK_Block and AK_SysPsw. The block, 1 to 4, picks which of the four meter parameter sets
        /// gets the charge amount, saving number and close date; the other three stay as CardEntity
        /// creates them. A block outside 1 to 4, such as the -1 default for an unknown name, writes
        /// none of them.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = (int)EnumCardKind.UserCard17;
            // Unlike the card form, which reads these fields by kind id, this path reads them by
            // matching AK_Name to the combo text quoted through ToDbString.
            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

            if (clsCardEntity.m_iOperateBlock == (int)EnumBlock.Block1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                // The close date is the end-date picker as a yyMMdd number. int.Parse drops
                // leading zeros, so a two-digit year starting with 0 gives fewer than six digits.
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate = int.Parse(frmSellDef.dtpEndDate.Value.ToString("yyMMdd"));
            }
            else if (clsCardEntity.m_iOperateBlock == (int)EnumBlock.Block2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate = int.Parse(frmSellDef.dtpEndDate.Value.ToString("yyMMdd"));
            }
            else if (clsCardEntity.m_iOperateBlock == (int)EnumBlock.Block3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate = int.Parse(frmSellDef.dtpEndDate.Value.ToString("yyMMdd"));
            }
            else if (clsCardEntity.m_iOperateBlock == (int)EnumBlock.Block4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate = int.Parse(frmSellDef.dtpEndDate.Value.ToString("yyMMdd"));
            }

            // The account id comes from the same user, kind and enabled-flag join used on the sale
            // screen, so the end-date update below targets that AC_Id. With no match, the id is
            // -1.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            int iAccId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                 "AC_Id",
                                                                 new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                 new string[] { "=", "=", "=", "=", "=" },
                                                                 new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), frmSellDef.txtUserId.Text.Trim(), "1" },
                                                                 new string[] { "and", "and", "and", "and", "" },
                                                                 "-1"));
            // The account's end date is written to the database while the card entity is being
            // built, in the caller's transaction when one is open (the charge and meter-change
            // screens build the card inside it), so a sale that is rolled back leaves the old
            // date. The next sale's CheckText compares against the stored date.
            m_clsDbOperate.UpdateRecord("Account",
                                        "AC_EndDate",
                                        m_clsDbOperate.ToDbDateTime(frmSellDef.dtpEndDate.Value.ToString()),
                                        "AC_Id",
                                        "=",
                                        iAccId.ToString());

            return clsCardEntity;
        }


        /// <summary>
        /// Returns the meter number for a sale. If the user already has an enabled account of a
        /// kind in this meter group, its AC_MeterNo is reused, so reselling keeps the same number.
        /// Otherwise a new number is derived from the Account table.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(
                                                                                new string[] { "UserInfo", "Account", "Price", "AccountKind" },
                                                                                new string[] { "*" },
                                                                                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" },
                                                                                new string[] { "=", "=", "=", " in ", "=", "=" },
                                                                                new string[] { "AC_UserId", "P_Id", "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1" },
                                                                                new string[] { "and", "and", "and", "and", "and", "" },
                                                                                "order by U_Id"))
            {


                if (dbReader.Read())
                {
                    return (int)dbReader["AC_MeterNo"];
                }
            }

            // Random.Next(25) returns 0 to 24, so iValue is a multiple of 2000 from 0 to 48000;
            // for example, 7 gives 14000. That value goes to GetMaxValue together with AC_MeterNo,
            // and one is added to the result.
            Random clsRandom = new Random();
            int iValue = clsRandom.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;
        }


        /// <summary>
        /// For this type the card balance is the sale's end date: the picker's yyMMdd text parsed
        /// as a double. This is the same number GetCardEntity writes as the close date and
        /// GetAccountEntity stores as CardLeave.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.dtpEndDate.Value.ToString("yyMMdd").Trim());
        }


        /// <summary>
        /// Rebuilds the account record after a card has been read or written. The block comes from
        /// the kind id. The user comes from the enabled account holding the card's meter number, or
        /// -1 when there is none. The account and price ids come from the user, kind and
        /// enabled-flag join, with a -1 default. The stored row then fills the remaining fields,
        /// and the card's block data overrides some of them.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();

            // The block is read by kind id with a -1 default, so an unknown id skips all four
            // block branches below.
            int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

            // Only enabled accounts are searched, through the "and AC_Enabled = 1" clause added
            // after the meter-number test.
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dbReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(dbReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }

            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                        "AC_Id",
                                                                        new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                        new string[] { "=", "=", "=", "=", "=" },
                                                                        new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                                                        new string[] { "and", "and", "and", "and", "" },
                                                                        "-1"));

            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                             "P_Id",
                                                                             new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                             new string[] { "=", "=", "=", "=", "=" },
                                                                             new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" },
                                                                             new string[] { "and", "and", "and", "and", "" },
                                                                             "-1"));

            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // If no row has that id, the fields keep the values a new AccountEntity starts with.
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
            {
                if (dbReader.Read())
                {
                    clsAccountEntity.MotStatus = (int)dbReader["AC_MotStatus"];
                    clsAccountEntity.Electric = (int)dbReader["AC_Electric"];
                    clsAccountEntity.Enabled = (int)dbReader["AC_Enabled"];
                    clsAccountEntity.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = Convert.ToDouble(dbReader["AC_StartCode"].ToString());
                    clsAccountEntity.EndDate = DateTime.Parse(dbReader["AC_EndDate"].ToString());
                }
            }

            // The kind's block picks which meter parameter set is read. A ReadCard return flag
            // takes motor status and electric state from the card's read fields and sets CardLeave
            // to 0. Any other flag takes CardLeave from the close date on the card. With a block
            // outside 1 to 4, BrushFlag and CardLeave are not set here.
            if (iBlock == 1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == (int)EnumReturnFlag.ReadCard)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = (double)clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate;
                }
            }
            else if (iBlock == 2)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == (int)EnumReturnFlag.ReadCard)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = (double)clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate;
                }
            }
            else if (iBlock == 3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == (int)EnumReturnFlag.ReadCard)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = (double)clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate;
                }
            }
            else if (iBlock == 4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if (clsAccountEntity.BrushFlag == (int)EnumReturnFlag.ReadCard)
                {
                    clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
                    clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = (double)clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate;
                }
            }

            return clsAccountEntity;
        }


        /// <summary>
        /// The money is amount times price, rounded to three decimals through F3, then multiplied
        /// by dSquare with no further rounding. For example, amount 10 and price 0.1234 give 1.234,
        /// and dSquare 2 then gives 2.468.
        /// </summary>
        public override double GetMoney(double dSquare, double dAmount, double dPrice)
        {
            return dSquare * Convert.ToDouble((dAmount * dPrice).ToString("F3"));
        }

        /// <summary>
        /// Fills the card-kind combo with nine entries in a fixed order and selects the first.
        /// GetCardEntity(frmCardDef) maps indexes 0 to 8 to card kinds in that same order, so
        /// adding or moving an entry here needs the same change in its switch.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard16").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard32").Trim());

            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a card from the card form. The kind name is turned into an id, and seven
        /// AccountKind fields are read by that id, one query each, each with "-1" as the missing
        /// default and then parsed.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // The meter kind code ORs the CJ0827_D value with the block minus one shifted left
            // four bits. For example, block 3 adds 2 << 4, which is 32.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = (int)EnumMeterKind.CJ0827_D | ((int)(clsCardEntity.m_iOperateBlock - 1) << 4);

            // Date fields come from the date picker and time fields from the separate time picker,
            // so each picker supplies only its own part.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // With no selection, SelectedIndex is -1 and the card kind becomes -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.NewCard16;
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.SetCard18;
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.ClearCard13;
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.CheckCard15;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.StatusCard10;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.ValueCard12;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.TimeCard19;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.ClearingCard27;
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = (int)EnumCardKind.NewCard32;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }


        /// <summary>
        /// Lists what a card holds as name and value rows, after clearing the list. Every case
        /// starts with the card-kind row. The set card adds system code, password and four amounts.
        /// The time card adds the six time fields. The clear, check, status, value and clearing
        /// cards add only the system code. Kinds without a case show the unknown-card label.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case (int)EnumCardKind.NewCard16:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case (int)EnumCardKind.UserCard17:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                // D4 and D8 pad with zeros, so system code 12 shows as 0012 and password 1234 as
                // 00001234. Amounts are shown with no decimals and the Units2 suffix.
                case (int)EnumCardKind.SetCard18:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        break;
                    }
                case (int)EnumCardKind.ClearCard13:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case (int)EnumCardKind.CheckCard15:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case (int)EnumCardKind.StatusCard10:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                case (int)EnumCardKind.ValueCard12:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                // The time rows pair the Units21 to Units26 labels with year, month, day, hour,
                // minute and second, in that order.
                case (int)EnumCardKind.TimeCard19:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());

                        break;
                    }
                case (int)EnumCardKind.ClearingCard27:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

                        liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        liItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        break;
                    }
                default:
                    {
                        ListViewItem liItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        liItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }


        /// <summary>
        /// Units2 is the same suffix FillView appends to the set card's amounts.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }


        /// <summary>
        /// Amounts for this type are shown as whole numbers, so 12.6 shows as 13. This is the same
        /// F0 rounding FormatEntity applies to account-kind amounts.
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }

    }
}
