/*
 * Adapts four shared dialogs to one meter model: price definition, account kind, card sale and
 * system card issue. For each dialog it lays out the form, validates the typed values, rounds
 * entity fields, and converts between form, database rows and CardEntity objects. Every caption
 * and message text comes from the inherited INI reader, and every record comes from the inherited
 * database helper. The card-kind list built by the system-card SetViewForm must stay in step with
 * the CardIndex values that GetCardEntity switches on, and CheckText relies on position 1 being
 * the set card. In the sale path, GetCardEntity fills the card that GetAccountEntity later reads
 * back.
 */
#region 引入命名空间

using System;
using System.Data.Common;
using System.Windows.Forms;
using App.View;
using Bus.Entity;
using Bus.Public;

#endregion

namespace Bus.Meter
{
    /// <summary>
    /// Sealed model-specific subclass; m_clsIniFile and m_clsDbOperate used throughout are
    /// inherited from Meter_Base.
    /// </summary>
    public sealed class Meter_YA881 : Meter_Base
    {
        #region 泛型
        /// <summary>
        /// Prepares the price dialog for a two-tier scheme: the electric level and date groups, the
        /// third tier and the second ton threshold are hidden, and unit captions are read from the
        /// INI Units section.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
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
            // Units12 serves every money-per-unit caption, while Units2 is used only for the ton
            // threshold unit.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            // Groups and buttons are moved to fixed vertical positions so the hidden controls
            // leave no gaps.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            // The height change is relative, so each call takes another 150 pixels off grpPrice2.
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);
            // The price-length selector is hidden, but index 1 is still selected so anything that
            // reads it gets the second entry.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 1;
        }

        /// <summary>
        /// Checks the price fields in a fixed order and stops at the first failure with an INI
        /// message. Price limits are 999.999 and the ton limit is 9999. Only txtBase2 is tested for
        /// emptiness; the other fields go straight to double.Parse.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmPriceDef.txtTon1.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The zero test on the second price runs after its upper-bound test. An entry of 0
            // passes the 999.999 limit and is rejected here with Message31.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rounds each price field by formatting and parsing it again. Base, other and price values
        /// keep three decimals, for example 1.23456 becomes "1.235" and then 1.235. Ton1 is rounded
        /// to a whole number, for example 12.6 becomes 13. Format and parse both use the current
        /// culture, so the round trip stays consistent.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F3"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F3"));
        }
        /// <summary>
        /// Matches the box by control name and returns false as soon as CheckBit reports true for
        /// it. The second argument is 3 for the base and other boxes and 0 for the ton box, the
        /// same precision FormatEntity rounds to. Boxes not listed here always return true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 帐户信息
        #region 泛型
        /// <summary>
        /// Lays out the account-kind dialog after the base layout runs. The block list is reduced
        /// to a single fixed entry and then locked.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // A missing AccountKind row for the typed id means a new kind is being created. The
            // default system code and password are filled in, the password is shown unmasked, and
            // the kind takes the meter kind's name. For an existing kind the password is masked
            // and locked.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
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
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            // Disabled amount boxes get '-' as their PasswordChar, which masks whatever text they
            // hold. Only the weak-prompt and over-flat boxes stay editable.
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtOverFlat.Enabled = true;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.txtSysCode.Enabled = true;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// Validates the account-kind dialog, showing the first failing INI message and returning
        /// false.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The duplicate check applies only to a new id. It rejects the entry if an AccountKind
            // already has AK_MeterId in (15) on the selected block. The block value is
            // SelectedIndex + 1, so the single entry at index 0 gives block "1", and no selection
            // gives "0".
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) &&
                m_clsDbOperate.CheckRecord(new string[] { "AccountKind" },
                                            new string[] { "AK_MeterId", "AK_Block" },
                                            new string[] { " in ", "=" },
                                            new string[] { "(15)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() },
                                            new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The empty checks come before the parse and length checks. An empty code reports
            // Message11 rather than failing in int.Parse, and an empty password reports Message13
            // rather than the eight-character rule in Message14.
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
        /// Rounds the over-flat and weak-prompt amounts to whole numbers, for example 99.5 becomes
        /// 100 under the default midpoint handling of "F0".
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
        }
        /// <summary>
        /// Only the over-flat box is filtered, with zero decimals through CheckBit. Every other box
        /// accepts any key.
        /// </summary>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion

        #region 充值卡
        #region 泛型
        /// <summary>
        /// Builds the eight-column account list for the sale dialog and loads the buyer's account.
        /// The user id box must hold an integer, or int.Parse throws before any column is added.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            // The card balance and total amount captions have their unit (Units1 or Units2)
            // appended to the header text.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
            // The parallel arrays line up by position: U_Id = AC_UserId, AC_PriceId = P_Id,
            // P_AccKindId = chosen kind, U_Id = user, and AC_Enabled = 1. The result is the
            // enabled account of this user under this account kind.
            using (DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" },
                                                                            new string[] { "*" },
                                                                            new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                            new string[] { "=", "=", "=", "=", "=" },
                                                                            new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                                                                            new string[] { "and", "and", "and", "and", "" },
                                                                            "order by U_Id"))
            {
                // Only the first matching row is shown. If no row matches, the list keeps its
                // columns but has no items.
                if (clsDbDataReader.Read())
                {
                    ListViewItem iItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDbDataReader["AC_BrushFlag"]).Trim());
                    // Tag keeps the raw brush flag so callers can test it without parsing the
                    // translated caption.
                    iItem.Tag = (int)clsDbDataReader["AC_BrushFlag"];
                    iItem.SubItems.Add(double.Parse(clsDbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // Meter numbers are shown zero-padded to seven digits, for example 123 becomes
                    // "0000123". The balance is shown with no decimals and the total with one.
                    iItem.SubItems.Add(int.Parse(clsDbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    iItem.SubItems.Add(double.Parse(clsDbDataReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    iItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDbDataReader["AC_MotStatus"]).Trim());
                    iItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDbDataReader["AC_OverFlat"]).Trim());
                    iItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDbDataReader["AC_Electric"]).Trim());
                    iItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsDbDataReader["AC_OtherFlag"]).Trim());
                }
            }
            // The sale amount box is visible but read-only, so money is the only editable input
            // for this model.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
        }
        /// <summary>
        /// Accepts a card only when its kind is NewCard. A card of any other kind, including a user
        /// card of kind Add, returns false.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != (int)(CardKindCollect.NewCard))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validates the money box. With iDot at 0, a comma or period anywhere before the last
        /// character is rejected with Message16. For example, "12.5" has its period at index 2,
        /// which is below length 4 minus 1, so it fails. "12." has its period at index 2, which is
        /// not below 2, so it passes.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iDot = 0;

            if (frmSellDef.txtMoney.Text.Trim().Length - iDot > 0)
            {
                if (frmSellDef.txtMoney.Text.IndexOf(',') < frmSellDef.txtMoney.Text.Trim().Length - iDot - 1 &&
                    frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message16"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (frmSellDef.txtMoney.Text.IndexOf('.') < frmSellDef.txtMoney.Text.Trim().Length - iDot - 1 &&
                    frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message16"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            // The amount limit of 99999 is checked even when the box is empty, so double.Parse
            // sees the raw trimmed text.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > 99999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + "99999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a user card of kind Add for a sale. The meter number and the money and saving
        /// counters come from the arguments. The system password is looked up by account-kind name,
        /// and "-1" is returned and parsed when the name is not found.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity iCardEntity = new CardEntity();
            iCardEntity.m_iMeterNo = (int)iMeterNo;
            iCardEntity.m_iCardKind = (int)(CardKindCollect.Add);
            iCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            iCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = (double)(clsDetailEntity.ChargeMoney);
            iCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = (int)(clsDetailEntity.SavingNo);
            iCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = (int)(clsDetailEntity.TotalSavingNo);
            // The selected price scheme's first and second prices and ton threshold are copied
            // onto the card. If no Price row matches, those fields keep whatever CardEntity starts
            // with.
            int iPriceId = (int)(PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim()));
            using (DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (clsDbReader.Read())
                {
                    iCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(clsDbReader["P_Price1"].ToString().Trim());
                    iCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(clsDbReader["P_Price2"].ToString().Trim());
                    iCardEntity.m_clsPricePara.m_dTon1 = double.Parse(clsDbReader["P_Ton1"].ToString().Trim());
                }
            }
            return iCardEntity;
        }
        /// <summary>
        /// Random.Next(25) gives 0 to 24, so iVal is a multiple of 2000 between 0 and 48000; for
        /// example, 3 gives 6000. That value is passed as the third argument to GetMaxValue, and
        /// the meter number is its result plus one.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random clsRadom = new Random();
            int iVal = clsRadom.Next(25) * 2000;
            return (int)(m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iVal)) + 1;
        }
        /// <summary>
        /// The card balance for this model is simply the money typed, parsed with double.Parse.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }
        /// <summary>
        /// Rebuilds an account from a card that was read. First the enabled account owning the
        /// card's meter number gives the user id, or -1 if there is none. That user and kind then
        /// select the account id and price id through the same three-table join used by
        /// SetFormView, each defaulting to -1.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity iAccount = new AccountEntity();
            using (DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (clsDbDataReader.Read())
                {
                    iAccount.UserId = int.Parse(clsDbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    iAccount.UserId = -1;
                }
            }
            iAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                "AC_Id",
                                                                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                new string[] { "=", "=", "=", "=", "=" },
                                                                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iAccount.UserId.ToString(), "1" },
                                                                new string[] { "and", "and", "and", "and", "" }, 
                                                                "-1"));

            iAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" },
                                                                "P_Id",
                                                                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                new string[] { "=", "=", "=", "=", "=" },
                                                                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iAccount.UserId.ToString(), "1" },
                                                                new string[] { "and", "and", "and", "and", "" }, 
                                                                "-1"));
            iAccount.MeterNo = clsCardEntity.m_iMeterNo;
            // The stored row supplies status, totals, serial and start code. This must happen
            // before the card check below, because a card that reports an existing account
            // overwrites several of these fields.
            using (DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", iAccount.Id.ToString(), "order by AC_Id"))
            {
                if (clsDbReader.Read())
                {
                    iAccount.MotStatus = (int)clsDbReader["AC_MotStatus"];
                    iAccount.OverFlat = (int)clsDbReader["AC_OverFlat"];
                    iAccount.Electric = (int)clsDbReader["AC_Electric"];
                    iAccount.TotalAmount = double.Parse(clsDbReader["AC_TotalAmount"].ToString());
                    iAccount.OtherFlag = (int)clsDbReader["AC_OtherFlag"];
                    iAccount.Enabled = (int)clsDbReader["AC_Enabled"];
                    iAccount.MeterSn = clsDbReader["AC_MeterSn"].ToString().Trim();
                    iAccount.StartCode = double.Parse(clsDbReader["AC_StartCode"].ToString());
                }
            }
            // The card's return flag decides the source. HaveAccount means the meter's readings on
            // the card replace the stored values and the card balance is 0. Otherwise the money
            // written to the card becomes the card balance.
            iAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (iAccount.BrushFlag == (int)CardBrushFlagType.HaveAccount)
            {
                iAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                iAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                iAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                iAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                iAccount.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                iAccount.CardLeave = 0.0;
            }
            else
            {
                iAccount.CardLeave = (double)(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
            }

            return iAccount;
        }
        #endregion
        #endregion

        #region 系统卡
        #region 泛型
        /// <summary>
        /// Lays out the system-card dialog. It shows the price scheme picker, pushes the info list
        /// down 25 pixels to make room, fills the eight card kinds, and loads the scheme names for
        /// the current account kind.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            // The insertion order is relied on elsewhere: CheckText treats index 1 as the set
            // card, and GetCardEntity maps SelectedIndex through CardIndex, so reordering these
            // lines changes which card is issued.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            // Only price schemes belonging to this account kind are listed, in P_Id order. An
            // unknown kind name yields whatever NameToId returns and usually an empty list.
            using (DbDataReader clsDbRead = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (clsDbRead.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(clsDbRead["P_Name"].ToString().Trim());
                }
            }
        }
        /// <summary>
        /// Only the second card kind, the set card, needs a price scheme, because it is the only
        /// kind whose card carries prices. The other kinds pass with no selection.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {

            if (frmCardDef.cboCardKind.SelectedIndex == 1)
            {
                if (frmCardDef.cboPriceKind.SelectedIndex < 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Assembles a system card from the dialog. The account kind's password, code, weak prompt
        /// and over-flat values are read one field at a time, each defaulting to "-1". The date and
        /// time come from two separate pickers.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            int iPriceKindId = -1;
            CardEntity iCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            iCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            iCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            iCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            iCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            iCardEntity.m_clsTimePara.m_iYear = (int)(frmCardDef.dtpDate.Value.Year);
            iCardEntity.m_clsTimePara.m_iMonth = (int)(frmCardDef.dtpDate.Value.Month);
            iCardEntity.m_clsTimePara.m_iDay = (int)(frmCardDef.dtpDate.Value.Day);
            iCardEntity.m_clsTimePara.m_iHour = (int)(frmCardDef.dtpTime.Value.Hour);
            iCardEntity.m_clsTimePara.m_iMinute = (int)(frmCardDef.dtpTime.Value.Minute);
            iCardEntity.m_clsTimePara.m_iSecond = (int)(frmCardDef.dtpTime.Value.Second);
            // The selected position is mapped through CardIndex to the card kind code. Any
            // position outside the list, such as -1 when nothing is selected, gives kind -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case (int)CardIndex.NewCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.NewCard);
                    break;
                case (int)CardIndex.SetCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.SetCard);
                    break;
                case (int)CardIndex.ClearCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.ClearCard);
                    break;
                case (int)CardIndex.CheckCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.CheckCard);
                    break;
                case (int)CardIndex.StatusCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.StatusCard);
                    break;
                case (int)CardIndex.ValueCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.ValueCard);
                    break;
                case (int)CardIndex.TimeCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.TimeCard);
                    break;
                case (int)CardIndex.ClearingCard:
                    iCardEntity.m_iCardKind = (int)(CardKindCollect.ClearingCard);
                    break;
                default:
                    iCardEntity.m_iCardKind = -1;
                    break;
            }
            // A blank scheme name leaves the id at -1, so the Price query looks up P_Id = -1 and
            // the price fields stay as CardEntity initialises them.
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceKindId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (DbDataReader clsDbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceKindId.ToString(), "order by P_Id"))
            {
                if (clsDbReader.Read())
                {
                    iCardEntity.m_clsPricePara.m_dTon1 = double.Parse(clsDbReader["P_Ton1"].ToString().Trim());
                    iCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(clsDbReader["P_Price1"].ToString().Trim());
                    iCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(clsDbReader["P_Price2"].ToString().Trim());
                }
            }
            return iCardEntity;
        }
        /// <summary>
        /// Rebuilds the info list as label/value rows for the card's kind. Every kind starts with a
        /// card-kind row. Kinds other than new and user cards add the system code, shown as four
        /// digits, for example 12 becomes "0012".
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case (int)(CardKindCollect.NewCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                        break;
                    }
                case (int)(CardKindCollect.Add):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                        break;
                    }
                // A set card shows every parameter it carries. The password is padded to eight
                // digits, the amounts are whole numbers with the Units1 unit, the prices have
                // three decimals, and the ton threshold has Units2.
                case (int)(CardKindCollect.SetCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F3") + m_clsIniFile.ReadFile("Units", "Units1").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F3") + m_clsIniFile.ReadFile("Units", "Units1").Trim());                        
                        break;
                    }
                case (int)(CardKindCollect.ClearCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case (int)(CardKindCollect.CheckCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case (int)(CardKindCollect.StatusCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                case (int)(CardKindCollect.ValueCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                // A time card lists year, month, day, hour, minute and second as separate rows,
                // with labels from Units21 to Units26.
                case (int)(CardKindCollect.TimeCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                        break;
                    }
                case (int)(CardKindCollect.ClearingCard):
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim());

                        iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        iItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        break;
                    }
                // Any kind code not handled above, including -1 from GetCardEntity, is shown as an
                // unknown card.
                default:
                    {
                        ListViewItem iItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        iItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                        break;
                    }
            }
        }
        #endregion
        #endregion
        #region 通用方法
        /// <summary>
        /// Returns the quantity unit caption for this model, the same Units2 text used for the ton
        /// and total columns.
        /// </summary>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        /// <summary>
        /// Formats amounts with two decimals in the current culture, for example 7.5 becomes
        /// "7.50".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }
        #endregion
    }
}
