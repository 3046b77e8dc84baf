/*
 * Configures and backs the shared price, account-kind, sale and card screens for one meter model
 * by overriding Meter_Base hooks. For each form, SetViewForm or SetFormView sets up the controls
 * first, CheckInputKey and CheckText then validate what the operator typed, and FormatEntity
 * rounds values before they are stored. GetCardEntity builds card data from AccountKind and Price
 * rows, and FillView and GetAccountEntity turn card data back into list rows or an Account entity.
 * Every member uses the inherited m_clsIniFile for label and message text, looked up by section
 * and key, and m_clsDbOperate for queries. The order of items that SetViewForm adds to the
 * card-kind combo must match the index mapping in GetCardEntity and the index test in CheckText.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using App.View;
using Bus.Public;
using Bus.Entity;
using Brametia.Files;
using Brametia.DBServer;

namespace Bus.Meter
{
    /// <summary>
    /// Each member here replaces a base hook. Three of them call the base version first, so the
    /// base layout is already in place before this class changes it.
    /// </summary>
    public sealed class Meter_DA120 : Meter_Base
    {
        #region 价格定义

        /// <summary>
        /// Hides the second price group and the date group, shows the level group and gives four
        /// unit labels the same text. It then places the remaining controls at fixed heights so the
        /// hidden groups leave no gap.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = true;
            // All four labels read the same key, Units14, so changing that one entry changes all
            // of them together.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units14").Trim();
            // The Y values 50, 300 and 460 are absolute form coordinates. The X of each control is
            // kept as it was.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpEleLevel.Location = new System.Drawing.Point(frmPriceDef.grpEleLevel.Location.X, 300);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            // The combo is hidden, but index 0 is still selected so any code that reads it sees
            // the first entry. Setting SelectedIndex to 0 throws ArgumentOutOfRangeException if
            // the combo holds no items.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
            frmPriceDef.txtEleRate.Enabled = false;
        }

        /// <summary>
        /// 判断用户输入字符串是否满足要求
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Only txtPrice1 gets a range check here, and only an upper bound: 99.99 passes, while
            // 100 fails and shows the message text followed by "99.99". double.Parse throws
            // FormatException for a blank or non-numeric box, so the box must hold a number before
            // this runs.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 在记录进入数据库前，对数据进行格式化
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds by going through a two-place string: 3.456 becomes "3.46" and parses back as
            // 3.46. ToString and double.Parse both use the current culture, so the round trip
            // holds whatever the decimal separator is.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// 检查从输入框输入的字符
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // Boxes are matched by control Name, not by reference. Each of the three tested boxes
            // returns false when CheckBit(box, 2) is true, and any other box, such as txtPrice1,
            // returns true. FormatEntity rounds these same three fields to two places.
            if ((frmPriceDef.txtBase1.Name == txtTextBox.Name)
                && (CheckBit(txtTextBox, 2)))
            {
                return false;
            }
            if ((frmPriceDef.txtOther1.Name == txtTextBox.Name)
                && (CheckBit(txtTextBox, 2)))
            {
                return false;
            }
            if ((frmPriceDef.txtOther2.Name == txtTextBox.Name)
                && (CheckBit(txtTextBox, 2)))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 账户定义

        /// <summary>
        /// Sets the account-kind form for this meter. It fixes the block choice, masks and locks
        /// the fields this meter does not use, and decides whether the system code may be edited.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first and the lines below override parts of it. If this call
            // came after them, the base settings would overwrite them.
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // cboBlock gets a single entry and is then disabled. As a result, CheckText's
            // SelectedIndex + 1 can only be 1, or 0 when nothing is selected.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // If no AccountKind row has this AK_Id, the kind is new: the system code defaults to
            // 1, the name is copied from the meter-kind combo and the code stays editable. For an
            // existing kind the code box is locked.
            if (!(m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())))
            {
                frmAccountDef.txtSysCode.Text = "1";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
                frmAccountDef.txtSysCode.Enabled = true;
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            frmAccountDef.txtSysPsw.Enabled = false;
            // Disabled fields get '-' as PasswordChar, so their content shows as dashes. The
            // enabled amount and prompt boxes are exactly the three that CheckText and
            // CheckInputKey test.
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
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            // The max-amount and meter-number controls are hidden, and cboMeterNum was emptied
            // above.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 确认用户输入的字符串是否满足要求
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // These parallel arrays are read position by position, giving AK_MeterId in (20) and
            // AK_Block = the selected block + 1, joined by "and". The empty last connective ends
            // the condition.
            string[] strTable = { "AccountKind" };
            string[] strSelect = { "AK_MeterId", "AK_Block" };
            string[] strValue = { "(20)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strLogic = { "and", "" };
            string[] strRelation = { " in ", "=" };
            // The first CheckRecord repeats the test SetViewForm used to tell a new kind from an
            // existing one, and && skips the second query when the kind already exists. So a new
            // kind is refused whenever a kind with meter id 20 already sits in that block, and
            // editing an existing kind never runs this test.
            if ((!(m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim())))
                && (m_clsDbOperate.CheckRecord(strTable, strSelect, strRelation, strValue, strLogic)))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The checks run in order and stop at the first failure, so only one message appears.
            // Each limit is inclusive: 9999 passes and 9999.5 fails. The message text is followed
            // by the limit.
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // An empty system code is caught before int.Parse, but a non-empty, non-numeric code
            // still throws FormatException. Only an upper bound of 99 is checked, which fits the
            // two-digit D2 display of the code in FillView.
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 在记录进入数据库前，对数据进行格式化
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds to whole numbers through an F0 string: 12.7 becomes "13" and parses back as
            // 13. The boxes for these three fields are the ones CheckInputKey passes to CheckBit
            // with 0.
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
        }

        /// <summary>
        /// 检查从输入框输入的字符
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // Follows the same pattern as the price form, passing 0 to CheckBit for the three
            // enabled amount boxes and returning true for any other box.
            if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
                && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }
            if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
                && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }
            if ((frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
                && (CheckBit(txtTextBox, 0)))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 充值管理

        /// <summary>
        /// Fills the sale form's account list with the user's enabled account for the selected
        /// kind, then makes txtMoney the only editable entry box.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            // ListView.Clear removes columns as well as items. The eight columns are therefore
            // rebuilt on every call, in the same order as the sub-items added below.
            frmSellDef.lstvAccount.Clear();
            // int.Parse throws on an empty or non-numeric user id, so the form must hold a user
            // before this runs.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // The account-kind id is taken from the combo text by name and filters prices through
            // P_AccKindId in the join below.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80);
            // The join is read pair by pair: U_Id = AC_UserId, AC_PriceId = P_Id, P_AccKindId =
            // the selected kind, U_Id = this user and AC_Enabled = 1, ordered by U_Id.
            string[] strFields = { "*" };
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strDsField1 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strDsField2 = { "AC_UserId", "P_Id", iAccountKindId.ToString(), iUserId.ToString() , "1"};
            string[] strLogic = { "and", "and", "and", "and", "" };
            string[] strRelation = { "=", "=", "=", "=", "=" };
            string strOrder = "order by U_Id";
            DbDataReader dtrAccount = m_clsDbOperate.GetRecord(strTable, strFields,strDsField1,strRelation, strDsField2, strLogic, strOrder);
            try
            {
                // Only the first matching row is shown, so a user with several enabled accounts of
                // this kind gets one line. With no row, the list shows headers only.
                if (dtrAccount.Read())
                {
                    // Tag keeps the raw brush flag next to its display name. The (int) casts unbox
                    // the value, so these columns must come back as Int32 or InvalidCastException
                    // is thrown.
                    ListViewItem lsiItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dtrAccount["AC_BrushFlag"]).Trim());
                    lsiItem.Tag = (int)(dtrAccount["AC_BrushFlag"]);
                    // Amounts are shown as whole numbers (F0), and the meter number is padded to
                    // six digits, so 42 shows as "000042".
                    lsiItem.SubItems.Add(double.Parse(dtrAccount["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    lsiItem.SubItems.Add(int.Parse(dtrAccount["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                    lsiItem.SubItems.Add(double.Parse(dtrAccount["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                    lsiItem.SubItems.Add(double.Parse(dtrAccount["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lsiItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dtrAccount["AC_OverFlat"]).Trim());
                    lsiItem.SubItems.Add(AccountEntityCtr.GetFlagToName((int)dtrAccount["AC_MotStatus"]).Trim());
                    lsiItem.SubItems.Add(AccountEntityCtr.UserFlagToName((int)dtrAccount["AC_UserFlag"]).Trim());
                }
            }
            finally
            {
                // The reader is disposed even when a parse or cast above throws.
                if (dtrAccount != null) dtrAccount.Dispose();
            }
            // The amount box is shown but read-only. The operator types the money into txtMoney,
            // whose text CheckText and CardLeave read.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units4");

        }

        /// <summary>
        /// Only a card of kind 0 is accepted as new. Any other kind returns false, including 1, the
        /// kind GetCardEntity writes for this form.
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
        /// 确认用户输入的字符串是否满足要求
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // With iSmallDot at 0 the bound is iLength - 1, so a ',' or '.' may appear only as the
            // last character. For example, "12.5" has length 4 with '.' at 2, and 2 < 3, so it is
            // refused. "12." has '.' at 2, and 2 < 2 is false, so it passes. "1,000" has ',' at 1,
            // so it is refused. Text with neither character gives IndexOf -1 and passes both
            // tests.
            int iSmallDot = 0;
            int iLength = frmSellDef.txtMoney.Text.Trim().Length;
            if ((frmSellDef.txtMoney.Text.IndexOf(',') < iLength - iSmallDot - 1)
                && (frmSellDef.txtMoney.Text.IndexOf(',') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if ((frmSellDef.txtMoney.Text.IndexOf('.') < iLength - iSmallDot - 1)
                && (frmSellDef.txtMoney.Text.IndexOf('.') >= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The limit is inclusive: 99999 passes and 100000 fails. The comma and dot tests run
            // first, so a decimal entry shows Message15 before this check is reached.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > 99999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + "99999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the card written during a sale. It sets kind 1 and the given meter number, takes
        /// the system code, password and prompts from the AccountKind row found by name, copies the
        /// charge details from clsDetailEntity, and takes the level and first price from the chosen
        /// Price row.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity iCardEntity = new CardEntity();
            iCardEntity.m_iMeterNo = iMeterNo;
            // FillView shows kind 1 as the user card, and CheckNewCard refuses it as a new card.
            iCardEntity.m_iCardKind = 1;
            // AccountKind is looked up by AK_Name quoted through ToDbString, and the same lookup
            // runs once for each of the four fields. Each result is parsed, so each returned value
            // must be numeric text.
            iCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            iCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The new flag, charge money and saving number are copied unchanged from the detail
            // record passed in.
            iCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
            iCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
            iCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            iCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            iCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            // Only the first Price row is read. If none matches, the level and price keep the
            // values CardEntity starts with.
            DbDataReader dtrPrice = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id");
            try
            {
                if (dtrPrice.Read())
                {
                    // P_EleLevel is a stored index from 0 to 9 that is turned into the card value:
                    // 0 gives 1.1, 7 gives 8.8, 8 gives 11 and 9 gives 13.2. An index outside 0 to
                    // 9 matches no case and leaves m_dEleLevel unchanged. GetCardEntity for the
                    // card form repeats this table, so the two must change together.
                    switch (int.Parse(dtrPrice["P_EleLevel"].ToString().Trim()))
                    {
                        case 0:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 1.1;
                            break;
                        case 1:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 2.2;
                            break;
                        case 2:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 3.3;
                            break;
                        case 3:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 4.4;
                            break;
                        case 4:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 5.5;
                            break;
                        case 5:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 6.6;
                            break;
                        case 6:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 7.7;
                            break;
                        case 7:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 8.8;
                            break;
                        case 8:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 11;
                            break;
                        case 9:
                            iCardEntity.m_clsSystemPara.m_dEleLevel = 13.2;
                            break;
                    }
                    // P_Price1 is the only price column written to the card.
                    iCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dtrPrice["P_Price1"].ToString().Trim());
                }
            }
            finally
            {
                if (dtrPrice != null) dtrPrice.Dispose();
            }

            return iCardEntity;
        }

        /// <summary>
        /// Next(25) returns 0 to 24, so iMinNo is a multiple of 2000 between 0 and 48000; a draw of
        /// 7 gives 14000. That value is passed to GetMaxValue, and the result plus 1 becomes the
        /// new meter number, so 14005 gives 14006. A new Random is created on each call.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random objRandom = new Random();
            int iMinNo = objRandom.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)iMinNo) + 1;
        }

        /// <summary>
        /// The card balance is the money typed in, parsed with the current culture. When CheckText
        /// has run first, this value is a whole amount of at most 99999.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// Rebuilds the Account entity for a card that has been read back. It finds the user by
        /// meter number, finds the account and price through the join, loads the stored row, and
        /// then takes fresh values from the card when the card reports them.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccountEntity = new AccountEntity();
            // The user is taken from the enabled account that holds the card's meter number. With
            // no such account, UserId becomes -1 and the join below runs with that -1.
            DbDataReader dtrDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1");
            try
            {
                if (dtrDataReader.Read())
                {
                    clsAccountEntity.UserId = int.Parse(dtrDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccountEntity.UserId = -1;
                }
            }
            finally
            {
                if (dtrDataReader != null) dtrDataReader.Dispose();
            }
            // This is the same five-pair join as in SetFormView, keyed by this user and
            // iAccKindId, and it is used twice to get AC_Id and P_Id. Both results go through
            // int.Parse, so each must come back as numeric text.
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strFields = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strDsField2 = { "AC_UserId", "P_Id", iAccKindId.ToString() , clsAccountEntity.UserId.ToString() , "1"};
            string[] strLogic = { "and", "and", "and", "and", "" };
            string[] strRelation = { "=", "=", "=", "=", "=" };
            clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_Id", strFields, strRelation, strDsField2, strLogic, "-1"));
            clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id", strFields, strRelation, strDsField2, strLogic, "-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The full Account row, found by AC_Id, seeds every field. When the card reports back,
            // some of these values are replaced below.
            DbDataReader dtrAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id");
            try
            {
                if (dtrAccount.Read())
                {
                    clsAccountEntity.MotStatus = (int)dtrAccount["AC_MotStatus"];
                    clsAccountEntity.UserFlag = (int)dtrAccount["AC_UserFlag"];
                    clsAccountEntity.OverFlat = (int)dtrAccount["AC_OverFlat"];
                    clsAccountEntity.LeaveAmount = double.Parse(dtrAccount["AC_LeaveAmount"].ToString());
                    clsAccountEntity.TotalAmount = double.Parse(dtrAccount["AC_TotalAmount"].ToString());
                    clsAccountEntity.Enabled = (int)dtrAccount["AC_Enabled"];
                    clsAccountEntity.MeterSn = dtrAccount["AC_MeterSn"].ToString().Trim();
                    clsAccountEntity.StartCode = double.Parse(dtrAccount["AC_StartCode"].ToString());
                }
            }
            finally
            {
                if (dtrAccount != null) dtrAccount.Dispose();
            }
            // m_iReturnFlag from the card decides where the values come from. When it is 1, the
            // status, flags, total and remaining amount come from the card's read data and
            // CardLeave is 0. Any other value keeps the database values and sets CardLeave to the
            // money written to the card.
            clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccountEntity.BrushFlag == 1)
            {
                clsAccountEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccountEntity.UserFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
                clsAccountEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                // The card holds the remaining amount without a sign, and a non-zero OverFlat
                // marks it as negative. A read of 30 gives -30 with OverFlat 1 and 30 with
                // OverFlat 0. FillView applies the same rule.
                if (clsAccountEntity.OverFlat == 0)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccountEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccountEntity.CardLeave = 0;
            }
            else
            {
                clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
            }
            return clsAccountEntity;
        }

        #endregion

        #region 卡片操作

        /// <summary>
        /// Sets the card form: it hides the date group, shows the price-kind choice, lists the five
        /// card kinds and loads the price names for the account kind.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.grpDateTime.Visible = false;
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            // The move is relative to the current position, so each call shifts the list another
            // 25 down.
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            frmCardDef.cboCardKind.Items.Clear();
            // This item order fixes the index mapping in GetCardEntity and the index-1 test in
            // CheckText. The Count test below is always true after these five additions.
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            // The list holds the Price names whose P_AccKindId matches the account kind named on
            // the form, in P_Id order. Clearing first keeps a repeat call from adding them twice.
            DbDataReader dtrRecord = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccountKindId.ToString(), "order by P_Id");
            try
            {
                while (dtrRecord.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dtrRecord["P_Name"].ToString().Trim());
                }
            }
            finally
            {
                if (dtrRecord != null) dtrRecord.Dispose();
            }
        }

        /// <summary>
        /// Index 1 is the set card, the only kind whose FillView branch shows level and price, so
        /// it alone requires a price kind to be chosen.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if ((frmCardDef.cboCardKind.SelectedIndex == 1) && (frmCardDef.cboPriceKind.SelectedIndex < 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            // The account kind comes from the form text by name, and four separate lookups by
            // AK_Id fill the system fields. Each result is parsed, so each must return numeric
            // text.
            int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
            // With no price kind chosen, iPriceId stays -1 and the Price query uses P_Id = -1. The
            // level and price then keep their starting values unless some row has that id.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            DbDataReader dtrPrice = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id");
            try
            {
                if (dtrPrice.Read())
                {
                    int iEleLevel = int.Parse(dtrPrice["P_EleLevel"].ToString().Trim());
                    // This is the same level table as in the sale form's GetCardEntity.
                    switch (iEleLevel)
                    {
                        case 0:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 1.1;
                            break;
                        case 1:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 2.2;
                            break;
                        case 2:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 3.3;
                            break;
                        case 3:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 4.4;
                            break;
                        case 4:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 5.5;
                            break;
                        case 5:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 6.6;
                            break;
                        case 6:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 7.7;
                            break;
                        case 7:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 8.8;
                            break;
                        case 8:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 11;
                            break;
                        case 9:
                            clsCardEntity.m_clsSystemPara.m_dEleLevel = 13.2;
                            break;
                    }
                    // Only the first price goes onto the card. FillView shows it under the P_Base1
                    // label.
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dtrPrice["P_Price1"].ToString().Trim());
                }
            }
            finally
            {
                if (dtrPrice != null) dtrPrice.Dispose();
            }

            // The list index of cboCardKind is not the card kind code. Index 0 gives kind 0, index
            // 1 gives 2, index 2 gives 3 and index 3 gives 12. Index 4, the fifth item added in
            // SetViewForm, gives 6, the value card. Index -1, when nothing is selected, falls to
            // the default and gives -1. This mapping must change whenever the item order in
            // SetViewForm changes.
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
                    clsCardEntity.m_iCardKind = 12;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }
            return clsCardEntity;
        }

        /// <summary>
        /// Rebuilds the info list as label and value rows for the card's kind. Kinds 0 and 1 show
        /// the kind only, 2 adds the system code, three amounts, level and price, 3 and 6 add the
        /// system code, and 12 adds query results. Any other kind shows the unknown-card label.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // Only the items are cleared, so the columns stay and every call starts from an empty
            // list.
            frmCardDef.lstvCardInfo.Items.Clear();
            ListViewItem lsiItem;
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    // Every branch, the default included, begins with the same card-kind row, so
                    // the first row always names the kind.
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    // The system code is padded to two digits, so 5 shows as "05". Amounts use F0,
                    // the level one decimal and the price two.
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dEleLevel.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units5").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    break;
                case 3:
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));
                    break;
                case 12:
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
                    lsiItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    // With a query flag of zero only the brush-flag row is added. The meter
                    // details follow only when the flag is non-zero.
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
                        lsiItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
                        lsiItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                        lsiItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                        // Uses the same sign rule as GetAccountEntity: a non-zero OverFlat shows
                        // the stored amount negated, so 30 shows as -30.
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            lsiItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        else
                        {
                            lsiItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F0") + m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
                        lsiItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
                        lsiItem.SubItems.Add(AccountEntityCtr.GetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim());
                        lsiItem.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));
                        lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
                        lsiItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
                    }
                    break;
                case 6:
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                    lsiItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D2"));
                    break;
                default:
                    // The default covers kind -1, which GetCardEntity gives when nothing is
                    // selected, and any other kind not listed above.
                    lsiItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    lsiItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }

        #endregion

        #region 

        /// <summary>
        /// The same Units4 key labels the total amounts, the sale form's amount box and the card
        /// amounts in FillView.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }

        /// <summary>
        /// Formats with two fixed decimals in the current culture: 5 gives "5.00" and 3.456 gives
        /// "3.46".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }

        #endregion

    }
}
