/*
 * Customizes the shared meter screens for one meter model: the price form, the account-kind form,
 * the sale form and the card form. Each override shows or hides controls and labels them from ini
 * text, checks entries against fixed limits, and rounds entity values. Some overrides also build
 * or read CardEntity objects from database rows. On the sale path, SetFormView lists the user's
 * account, CheckText validates the entry, GetCardEntity builds a purchase card from the charge and
 * the price row, and GetAccountEntity turns a returned card back into an account record. On the
 * card screen, the order of the card kind list built in SetViewForm is what GetCardEntity maps to
 * card kind codes, and FillView displays those codes again.
 */
using System;
using Brametia.Files;
using Brametia.DBServer;
using System.Windows.Forms;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// Reads its ini text through the inherited m_clsIniFile and its rows through the inherited
    /// m_clsDbOperate, and keeps no fields of its own, so every method works only from the form or
    /// entity passed in.
    /// </summary>
    public sealed class Meter_YANew7 : Meter_Base
    {
        #region 价格定义界面

        /// <summary>
        /// Lays out the price form for this model: the level and date groups are hidden, and the
        /// second price group with its third base, price and ton rows is shown.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpPrice2.Visible = true;

            frmPriceDef.txtBase3.Visible = true;
            frmPriceDef.lblBase3.Visible = true;
            frmPriceDef.lblBaseUnits3.Visible = true;
            frmPriceDef.txtPrice3.Visible = true;
            frmPriceDef.lblPrice3.Visible = true;
            frmPriceDef.lblPriceUnits3.Visible = true;
            frmPriceDef.txtTon2.Visible = true;
            frmPriceDef.lblTon2.Visible = true;
            frmPriceDef.lblTonUnits2.Visible = true;

            // Unit labels are read again from the ini file on each call. The base, price and other
            // labels all take Units12, and the two ton labels take Units2.
            frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Fixed pixel positions stack the first price group at y 50 and the second at y 300,
            // and put the buttons at y 460. The second group shrinks by 150 from its current
            // height, so the result depends on the height it had before this call.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 50);
            frmPriceDef.grpPrice2.Location = new System.Drawing.Point(frmPriceDef.grpPrice2.Location.X, 300);
            frmPriceDef.grpPrice2.Height = frmPriceDef.grpPrice2.Height - 150;
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 460);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 460);
            // The price length selector is hidden but still set to index 2, so any code that reads
            // it gets that entry for this model.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 2;
        }

        /// <summary>
        /// Validates the price form field by field and stops at the first failure, after showing
        /// its ini message. The message ends with the limit for range checks. Every text is read
        /// with double.Parse, so an empty or non-numeric box throws instead of showing a message.
        /// The base boxes are only checked for being non-empty.
        /// </summary>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Each price may be at most 99.99, so 99.99 passes and 100 is rejected with Message5.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice2.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message8") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) > 99.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message9") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            // Ton thresholds are capped at 9999, in line with the whole-number precision that
            // FormatEntity gives them.
            if (double.Parse(frmPriceDef.txtTon1.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message6") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmPriceDef.txtTon2.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message7") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            // The second and third prices must also be non-zero. These checks run after the
            // upper-bound checks, so 0 passes the 99.99 check and is caught here.
            if (double.Parse(frmPriceDef.txtPrice2.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message31"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmPriceDef.txtPrice3.Text) == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message32"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds each price entity value by formatting it and parsing it back. Bases, others and
        /// prices keep two decimals, and tons keep none. For example, Price1 12.345678 becomes
        /// "12.35" and then 12.35, and Ton1 1500.6 becomes 1501. Formatting and parsing both use
        /// the current culture, so the round trip stays consistent.
        /// </summary>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F2"));
            clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
            clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F2"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F2"));
        }

        /// <summary>
        /// Returns false to block the key when the box, matched by control Name rather than by
        /// reference, is one of the listed fields and CheckBit holds for it. Every other box
        /// returns true.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // The CheckBit arguments are 2 for the base and other fields and 0 for the ton fields.
            // These are the same decimal counts that FormatEntity applies to those values.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtBase3.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtTon1.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmPriceDef.txtTon2.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region 账户定义界面

        /// <summary>
        /// 账户定义界面（按型号定制）
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base layout runs first, so every setting below overrides what Meter_Base
            // configured.
            base.SetViewForm(frmAccountDef);

            // The block list is rebuilt with one entry. CheckText later turns the selected index
            // into a block number by adding 1.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // When no AccountKind row has the Id shown in txtId, the form is filled with defaults:
            // a limit of 9999, a fixed system code in an editable box, and the name copied from
            // the meter kind combo. When such a row exists, the system code is locked.
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The system password, strong prompt and level boxes are disabled and masked with '-',
            // so they cannot be edited on this model.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units1");
            frmAccountDef.txtStoredAmount.Enabled = true;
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
            // The maximum amount and meter count controls are hidden for this model, even though
            // the new-record branch above enabled the meter count combo.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 检查输入值合理性（按型号定制）
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        /// <returns>是否合理</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // The arrays line up by position into one condition: AK_MeterId " in " (66), then
            // "and", then AK_Block = selected index + 1. With the single block entry selected, the
            // index is 0 and the value is "1".
            string[] strTables = { "AccountKind" };
            string[] strFields = { "AK_MeterId", "AK_Block" };
            string[] strValues = { "(66)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strJoins = { "and", "" };
            string[] strChars = { " in ", "=" };

            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false &&
                m_clsDbOperate.CheckRecord(strTables, strFields, strChars, strValues, strJoins) == true)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // The limit may be at most 99999.9, and the stored, weak and over amounts at most
            // 999.9. These are all one-decimal values, matching FormatEntity and CheckInputKey.
            // Non-numeric text makes double.Parse throw.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "99999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 999.9)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// 格式化账户信息（按型号定制）
        /// </summary>
        /// <param name="clsAccountKind">账户信息</param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }

        /// <summary>
        /// 检查输入值合理性（按型号定制）
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        /// <param name="txtTextBox">TextBox对象</param>
        /// <returns>是否合理</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region 购电界面

        /// <summary>
        /// 购电界面（按型号定制）
        /// </summary>
        /// <param name="frmSellDef">购电界面</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // Base setup runs first. The account list is then cleared of both columns and items
            // before this model's 14 columns are added.
            base.SetFormView(frmSellDef);


            frmSellDef.lstvAccount.Clear();
            // The user id box must hold an integer, or int.Parse throws before the columns are
            // built. The account kind id comes from the combo text.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Column order here must match the sub-item order added from the reader below: flag,
            // card balance, meter number, date, total, five usage values, then the three status
            // columns.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units1"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2").Trim(), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);


            // The arrays pair up by position into five conditions joined with "and". U_Id =
            // AC_UserId and AC_PriceId = P_Id link the three tables. P_AccKindId and U_Id are then
            // matched to the chosen kind and user, and AC_Enabled to 1.
            string[] strField = { "*" };
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strCon1 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strCon2 = { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            string[] strJoin = { "and", "and", "and", "and", "" };
            string[] strChar = { "=", "=", "=", "=", "=" };

            string strOrder = "order by U_Id";

            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(strTable,
                strField, strCon1, strChar, strCon2, strJoin, strOrder))
            {
                // Only the first matching row is shown, so if a user has several enabled accounts
                // of this kind, only one appears. With no row, the list keeps its columns and has
                // no items.
                if (dbReader.Read())
                {
                    System.Windows.Forms.ListViewItem lstItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                    // The raw flag is kept in Tag beside its display name, so other code can read
                    // the numeric flag without parsing the text.
                    lstItem.Tag = (object)(int)dbReader["AC_BrushFlag"];
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // The meter number is zero-padded to seven digits, so 123 shows as "0000123".
                    // Amounts show one decimal, and the date shows as yyyy-MM-dd.
                    lstItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lstItem.SubItems.Add(DateTime.Parse(dbReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(double.Parse(dbReader["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());
                    lstItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dbReader["AC_OverFlat"]).Trim());
                    lstItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbReader["AC_Electric"]).Trim());
                    lstItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)dbReader["AC_MagneticStatus"]).Trim());
                }
            }

            // For this model the amount is typed in a text box instead of chosen from the amount
            // combo, and both the amount and money boxes stay editable.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");

        }

        /// <summary>
        /// 检查补购卡合理性（按型号定制）
        /// </summary>
        /// <param name="frmSellDef">界面类</param>
        /// <param name="clsCardEntity">卡对象</param>
        /// <returns>卡对象合理性</returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查输入值合理性（按型号定制）
        /// </summary>
        /// <param name="frmSellDef">界面类</param>
        /// <returns>输入值合理性</returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iFloat = 1;

            int iLen = frmSellDef.txtMoney.Text.Trim().Length;
            if (frmSellDef.txtMoney.Text.IndexOf(',') < iLen - iFloat - 1 && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iFloat.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (frmSellDef.txtMoney.Text.IndexOf('.') < iLen - iFloat - 1 && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18") + iFloat.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // The amount box is checked with the same rule, allowing two decimal places, and shows
            // Message17 instead of Message18.
            iFloat = 2;

            iLen = frmSellDef.txtAmount.Text.Trim().Length;
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLen - iFloat - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iFloat.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLen - iFloat - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iFloat.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            // The limit is read from the AccountKind row whose name matches the combo, with "-1"
            // as the final argument. The returned text is then parsed as a double.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name",
                "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The limit is compared with the money field, not with the amount field.
            if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// 购卡操作获得卡对象（按型号定制）
        /// </summary>
        /// <param name="frmSellDef">购电界面</param>
        /// <param name="clsDetailEntity">用户购电流水信息</param>
        /// <param name="iMeterNo">表计编号</param>
        /// <returns>卡对象</returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;

            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeMoney;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            // The system code is looked up by account kind name, passing the ToDbString form of
            // the combo text. The result is parsed as an integer, so non-numeric text makes
            // int.Parse throw.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 4;

            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=",
                iPriceId.ToString(), "order by P_Id"))
            {
                // If no Price row has this id, the price and ton values are left as the new
                // CardEntity had them.
                if (dbReader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbReader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbReader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbReader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbReader["P_Ton2"].ToString().Trim());
                }
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 获得用户新表号（按型号定制）
        /// </summary>
        /// <param name="frmSellDef">购电界面</param>
        /// <returns>新表号</returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            System.Random rnd = new System.Random();
            int iRndValue = rnd.Next(25) * 2000;

            long lMaxNumber = m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", (long)iRndValue);

            return (int)lMaxNumber + 1;
        }

        /// <summary>
        /// 计算写卡余额（按型号定制）
        /// </summary>
        /// <param name="frmSellDef">购电界面</param>
        /// <returns>余额</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtMoney.Text.Trim());
        }

        /// <summary>
        /// 返回用户账户信息（按型号定制）
        /// </summary>
        /// <param name="clsCardEntity">卡信息</param>
        /// <param name="iAccKindId">账户类型ID</param>
        /// <returns>账户信息</returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();

            // Only an enabled account with the card's meter number yields a user. Otherwise the
            // user id becomes -1, which is then used as the value of the U_Id condition below.
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=",
			    clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dbReader.Read())
                {
                    clsAccount.UserId = int.Parse(dbReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            // This is the same five-condition join that SetFormView uses, but filtered by the user
            // found from the meter number instead of the user typed on the form.
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strField = { "*" };
            string[] strCon1 = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strCon2 = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" };
            string[] strJoin = { "and", "and", "and", "and", "" };
            string[] strChar = { "=", "=", "=", "=", "=" };

            // Both ids are read with "-1" as the final argument and parsed as integers. The
            // account id read here selects the Account row loaded next.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_Id", strCon1, strChar, strCon2, strJoin, "-1"));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id", strCon1, strChar, strCon2, strJoin, "-1"));
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=",
                clsAccount.Id.ToString(), "order by AC_Id"))
            {
                // When no Account row has this id, the stored fields keep their AccountEntity
                // defaults. Only MeterNo, the ids and the card-derived values are set.
                if (dbReader.Read())
                {
                    clsAccount.OverFlat = (int)dbReader["AC_OverFlat"];
                    clsAccount.Electric = (int)dbReader["AC_Electric"];
                    clsAccount.MagneticStatus = (int)dbReader["AC_MagneticStatus"];
                    clsAccount.BrushDate = DateTime.Parse(dbReader["AC_BrushDate"].ToString());
                    clsAccount.TotalAmount = double.Parse(dbReader["AC_TotalAmount"].ToString());
                    clsAccount.UserAmount = double.Parse(dbReader["AC_UserAmount"].ToString());
                    clsAccount.UserAmount1 = double.Parse(dbReader["AC_UserAmount1"].ToString());
                    clsAccount.UserAmount2 = double.Parse(dbReader["AC_UserAmount2"].ToString());
                    clsAccount.UserAmount3 = double.Parse(dbReader["AC_UserAmount3"].ToString());
                    clsAccount.UserAmount4 = double.Parse(dbReader["AC_UserAmount4"].ToString());
                    clsAccount.UserAmount5 = double.Parse(dbReader["AC_UserAmount5"].ToString());
                    clsAccount.Enabled = (int)dbReader["AC_Enabled"];
                    clsAccount.MeterSn = dbReader["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(dbReader["AC_StartCode"].ToString());
                }
            }

            // The card's return flag decides the source of the usage data. A flag of 1 takes the
            // readings from the card's read block and sets the card balance to 0. Any other flag
            // keeps the database readings and takes the balance from the amount on the card's
            // write block.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccount.BrushFlag == 1)
            {
                clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccount.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                clsAccount.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccount.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                clsAccount.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                clsAccount.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                clsAccount.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                clsAccount.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                clsAccount.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                clsAccount.CardLeave = 0;
            }
            else
            {
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }

            return clsAccount;
        }

        #endregion

        #region 售卡界面

        /// <summary>
        /// 售卡界面（按型号定制）
        /// </summary>
        /// <param name="frmCardDef">卡对象</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);

            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);
            // The order of these six entries is a contract with GetCardEntity. Indexes 0 to 5 map
            // to card kinds 0, 2, 3, 4, 6 and 7, and CheckText treats index 1, the setting card,
            // as the one that needs a price.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            // The list has just been given six entries, so the first one is always selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

            // The price list holds the names of all prices linked to the account kind, ordered by
            // id. An account kind name with no prices leaves the list empty, which CheckText then
            // rejects for a setting card.
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=",
                iAccKindId.ToString(), "order by P_Id"))
            {
                while (dbReader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// 检查输入值合理性（按型号定制）
        /// </summary>
        /// <param name="frmCardDef">卡对象</param>
        /// <returns>输入值有效性</returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// 获得卡（按型号定制）
        /// </summary>
        /// <param name="frmCardDef">卡对象</param>
        /// <returns>卡对象</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 4;
            // Each AccountKind field is a separate lookup with "-1" as the final argument, parsed
            // with int.Parse or double.Parse. Non-numeric text makes the parse throw.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=",
                iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", 
                "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", 
                "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", 
                "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", 
                "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            // The date picker supplies year, month and day, and the time picker supplies hour,
            // minute and second. The two pickers are read independently.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // This maps the combo index to the card code. For example, index 4, ValueCard, becomes
            // kind 6. No selection, index -1, gives kind -1, which FillView shows as unknown.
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
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            // With no price name, the id stays -1 and is still queried. When no row matches, the
            // price values keep their defaults. A price is only required for the setting card.
            int iPriceId = -1;
            if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }

		    using (System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=",
		        iPriceId.ToString(), "order by P_Id"))
		    {
			    if (dbReader.Read())
			    {
				    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dbReader["P_Ton1"].ToString().Trim());
				    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dbReader["P_Ton2"].ToString().Trim());
				    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dbReader["P_Price1"].ToString().Trim());
				    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dbReader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dbReader["P_Price3"].ToString().Trim());
                }
		    }

            return clsCardEntity;
        }

        /// <summary>
        /// Clears the card info list and writes rows for the card's kind: the kind label always,
        /// the system code for kinds 2, 3, 4, 6 and 7, all system and price values for kind 2, and
        /// date and time parts for kind 7. Any other code shows UnknowCard.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();

            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    }
                    break;
                case 1:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    }
                    break;
                case 2:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        // The system code is zero-padded to four digits, so 42 shows as "0042".
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                        // Amounts show one decimal with the Units1 label. Prices show two decimals
                        // and also use Units1, while tons show none and use Units2, matching the
                        // precision set in FormatEntity.
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        // The labels come from the P_Base keys, but the values shown beside them
                        // are the three prices. The ton rows sit between them in threshold order.
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton1").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon1.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base2").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice2.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Ton2").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dTon2.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base3").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice3.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units1").Trim());
                    }
                    break;
                case 3:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 4:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 6:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    }
                    break;
                case 7:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                        // Each time part shows with its own ini label and no padding, so 5 minutes
                        // displays as "5".
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                        lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
                        lstItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                    }
                    break;
                default:
                    {
                        System.Windows.Forms.ListViewItem lstItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                        lstItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    }
                    break;
            }

        }

        /// <summary>
        /// 获得电价的单位
        /// </summary>
        /// <returns>使用单位</returns>
        public override string GetUnits()
        {
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }

        /// <summary>
        /// Always formats with two decimals in the current culture. For example, 3.456 gives "3.46"
        /// and 7 gives "7.00".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F2");
        }

        #endregion
    }
}
