/*
 * Adapts the shared price, account-kind, sell and card-definition dialogs to this meter type by
 * overriding Meter_Base hooks. Each region pairs a routine that sets up controls from the ini file
 * (m_clsIniFile) and the database (m_clsDbOperate) with validators (CheckText, CheckInputKey) and,
 * where present, a FormatEntity that rounds values. Those two inherited helpers are the only
 * shared state. The sell and card regions build a CardEntity from form choices plus Price and
 * AccountKind rows, and GetAccountEntity maps a card read back onto an account row. Card-kind
 * codes link the regions: combo indexes become codes in GetCardEntity, and FillView and
 * CheckNewCard read them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

using Bus.Entity;
using Bus.Public;

namespace Bus.Meter
{
	/// <summary>
	/// Meter_YC830 business class
	/// </summary>
	public sealed class Meter_YC830 : Meter_Base
	{ 
		#region Price

		/// <summary>
		/// function:set price form
		/// </summary>
        /// <param name="frmPriceDef">childform</param>
		public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
		{
			// Shows the second price group and hides the date and level groups, leaving the tier
			// prices, bases and tons as the visible inputs.
			frmPriceDef.grpPrice2.Visible = true;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;

			// The limit-money row is shown, and the price-date row is hidden just below.
			frmPriceDef.lblLimitMoney.Visible = true;
			frmPriceDef.lblLimitMoneyUnits.Visible = true;
			frmPriceDef.txtLimitMoney.Visible = true;

			frmPriceDef.lblPriceDate.Visible = false;
			frmPriceDef.dtpPriceDate.Visible = false;

			// Money labels take the trimmed Units12 text and ton labels the trimmed Units2 text;
			// each label makes its own ReadFile call.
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

            frmPriceDef.lblPriceUnits4.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits5.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits6.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits3.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits4.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits4.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits5.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblTonUnits5.Text = m_clsIniFile.ReadFile("Units", "Units2").Trim();
            frmPriceDef.lblBaseUnits6.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

			// Moves the first price group to the top edge and drops both buttons to y = 495,
			// keeping their X positions.
			frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 0);
			frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 495);
			frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 495);

			// The price-length selector is hidden but still set to index 5, so the combo must
			// already hold at least six items or the assignment throws
			// ArgumentOutOfRangeException.
			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.SelectedIndex = 5;
		}

		/// <summary>
		/// function:check input text
		/// </summary>
		public override bool CheckText(App.View.frmPriceDef frmPriceDef)
		{
			// Checks run in a fixed order and stop at the first failure, which shows one message
			// and returns false. Prices 1-6 are capped at 999.999, tons 1-5 at 9999, and bases 2-6
			// must be non-empty; base 1 and the two other-fee boxes get no check here. Empty or
			// non-numeric price or ton text makes double.Parse throw instead of returning false.
			if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
			{
				// The cap is appended to the message text, so the user sees the Message5 text
				// followed by 999.999.
				MessageBox.Show( m_clsIniFile.ReadFile("frmPriceDef", "Message5")+"999.999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// Only emptiness is tested for a base; its number of digits is limited earlier by
			// CheckInputKey.
			if (frmPriceDef.txtBase2.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message20"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if (double.Parse(frmPriceDef.txtPrice2.Text) > 999.999)
			{
				MessageBox.Show( m_clsIniFile.ReadFile("frmPriceDef", "Message8")+"999.999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmPriceDef.txtBase3.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message21"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if (double.Parse(frmPriceDef.txtPrice3.Text) > 999.999)
			{
				MessageBox.Show( m_clsIniFile.ReadFile("frmPriceDef", "Message9")+"999.999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

            if (frmPriceDef.txtBase4.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message22"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice4.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message28") + "999.999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmPriceDef.txtBase5.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message23"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice5.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message29") + "999.999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (frmPriceDef.txtBase6.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message24"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtPrice6.Text) > 999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message30") + "999.999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

			// Ton thresholds are whole numbers up to 9999, matching the F0 rounding in
			// FormatEntity.
			if (double.Parse(frmPriceDef.txtTon1.Text) > 9999.0)
			{
				MessageBox.Show( m_clsIniFile.ReadFile("frmPriceDef", "Message6")+"9999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if (double.Parse(frmPriceDef.txtTon2.Text) > 9999.0)
			{
				MessageBox.Show( m_clsIniFile.ReadFile("frmPriceDef", "Message7")+"9999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

            if (double.Parse(frmPriceDef.txtTon3.Text) > 9999.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message25") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon4.Text) > 9999.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message26") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmPriceDef.txtTon5.Text) > 9999.0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message27") + "9999",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

			return true;
		}

        /// <summary>
        /// function:format the entity value to specific data style
        /// </summary>
        public override void FormatEntity(ref Entity.PriceEntity clsPrice)
		{
			// Each value is rounded by formatting and re-parsing. Bases, other fees and prices
			// keep three decimals, e.g. 1.23456 -> "1.235" -> 1.235; tons keep none, e.g. 12.6 ->
			// "13" -> 13. Formatting and parsing both use the current culture, so the round trip
			// stays consistent.
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F3"));
			clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F3"));
            clsPrice.Base4 = double.Parse(clsPrice.Base4.ToString("F3"));
            clsPrice.Base5 = double.Parse(clsPrice.Base5.ToString("F3"));
            clsPrice.Base6 = double.Parse(clsPrice.Base6.ToString("F3"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));

			clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
			clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
            clsPrice.Ton3 = double.Parse(clsPrice.Ton3.ToString("F0"));
            clsPrice.Ton4 = double.Parse(clsPrice.Ton4.ToString("F0"));
            clsPrice.Ton5 = double.Parse(clsPrice.Ton5.ToString("F0"));

            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
            clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F3"));
            clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F3"));
            clsPrice.Price4 = double.Parse(clsPrice.Price4.ToString("F3"));
            clsPrice.Price5 = double.Parse(clsPrice.Price5.ToString("F3"));
            clsPrice.Price6 = double.Parse(clsPrice.Price6.ToString("F3"));
		}

		/// <summary>
		/// function:check key you press valid or not
		/// </summary>
		public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			// Boxes are matched by control Name, not by reference. CheckBit gets 3 for base and
			// other-fee boxes and 0 for ton boxes, the same digit counts FormatEntity keeps. A
			// true result rejects the key by returning false; any box not matched, including the
			// price boxes, returns true.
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

			if (frmPriceDef.txtBase3.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 3))
				{
					return false;
				}
			}

            if (frmPriceDef.txtBase4.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtBase5.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 3))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtBase6.Name == txtTextBox.Name)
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

			if (frmPriceDef.txtTon2.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 0))
				{
					return false;
				}
			}

            if (frmPriceDef.txtTon3.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtTon4.Name == txtTextBox.Name)
            {
                if (CheckBit(txtTextBox, 0))
                {
                    return false;
                }
            }

            if (frmPriceDef.txtTon5.Name == txtTextBox.Name)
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

		#region Account

		/// <summary>
		/// function:set account form
		/// </summary>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
		{
			// The base setup runs first so the overrides below win for every control they touch.
			base.SetViewForm(frmAccountDef);

			// The meter-number combo is emptied, and the block combo ends up with the single Num5
			// entry.
			frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

			// A txtId with no AccountKind row means a new kind: defaults are filled in and the
			// system password is shown in clear, since '\0' turns masking off. An existing kind
			// keeps its stored values, masks the password and locks the system code and password
			// against edits.
			if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.txtLimitAmount.Text = "999";
                frmAccountDef.txtSysCode.Text = "7781";
				frmAccountDef.txtWeakPrompt.Text = "10";
				frmAccountDef.txtSysPsw.Text = "87654321";
				frmAccountDef.txtSysPsw.PasswordChar = '\0';
				// A new kind's name defaults to the meter-kind combo text.
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}
			else
			{
				frmAccountDef.txtSysPsw.PasswordChar = '*';
                frmAccountDef.txtSysPsw.Enabled = false;
                frmAccountDef.txtSysCode.Enabled = false;
			}
			
            // The block combo is locked, so its one entry cannot be changed.
            frmAccountDef.cboBlock.Enabled = false;
			// Amount, stored amount and weak prompt use Units1, over-flat uses Units2, and these
			// four boxes are enabled for input.
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtOverFlat.Enabled = true;

			// Strong prompt, level and max amount are disabled or hidden and masked with '-', so
			// any leftover text shows only as dashes.
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtStrongPrompt.Enabled = false;
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.Enabled = false;
			frmAccountDef.txtEleLevel.PasswordChar = '-';

			frmAccountDef.lblMaxAmount.Visible = false;
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;
			frmAccountDef.txtMaxAmount.PasswordChar = '-';

			// The meter-count controls are hidden.
			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
		}

		/// <summary>
		/// function:check input parameters valid or not
		/// </summary>
		public override bool CheckText(App.View.frmAccountDef frmAccountDef)
		{
			// Only a new account kind is checked for a clash. CheckRecord takes parallel arrays of
			// tables, fields, operators, values and connectors, here AK_MeterId in (36) and
			// AK_Block = selected index + 1. With the single block entry selected the value is 1;
			// with nothing selected SelectedIndex is -1, which gives 0.
			if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				if (m_clsDbOperate.CheckRecord(new string[] {"AccountKind"},
					new string[]{"AK_MeterId","AK_Block"}, new string[]{" in ","="},
					new string[]{"(36)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()},
					new string[]{"and",""}))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", 
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}

            // Four amounts share the cap 6553.5 and keep one decimal, matching FormatEntity's F1
            // rounding. Non-numeric text throws in double.Parse.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 6553.5)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "6553.5",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtOverFlat.Text) > 6553.5)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "6553.5",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 6553.5)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "6553.5",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 6553.5)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "6553.5",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Emptiness is tested before int.Parse, so an empty code gets Message11 instead of an
            // exception. Codes above 9999 are refused, and non-digit text still throws.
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

			// The password is checked by length only: empty gets Message13 and any length other
			// than 8 gets Message14. The sell-region GetCardEntity later int.Parses the stored
			// value, so it must be digits there.
			if (frmAccountDef.txtSysPsw.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"),"",
					MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmAccountDef.txtSysPsw.Text.Length != 8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"),"",
					MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// function:format the entity value to specific data style
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
            // Rounds to one decimal by format and re-parse, e.g. 12.34 -> "12.3" -> 12.3.
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F1"));
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
		}

		/// <summary>
		/// function:check key you press valid or not
		/// </summary>
		public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			// All four amount boxes pass 1 to CheckBit, matching the F1 rounding. Any other box
			// returns true.
			if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 1))
				{
					return false;
				}
			}

			if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 1))
				{
					return false;
				}
			}

			if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 1))
				{
					return false;
				}
			}

			if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 1))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region Sell

		/// <summary>
		/// function:set sell form
		/// </summary>
		public override void SetFormView(App.View.frmSellDef frmSellDef)
		{
			// ListView.Clear removes columns as well as items, so all six columns are added again
			// on every call.
			base.SetFormView(frmSellDef);
			frmSellDef.lstvAccount.Clear();

			// The user id must be numeric or int.Parse throws; the account kind is resolved from
			// its combo name.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units1"), 130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus1").Trim(), 100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2"), 150);
			// The arrays line up index by index into the conditions U_Id = AC_UserId, AC_PriceId =
			// P_Id, P_AccKindId = kind, U_Id = user and AC_Enabled = 1, joined with "and" and
			// ordered by U_Id.
			using (DbDataReader reader = m_clsDbOperate.GetRecord(
				new string[]{"UserInfo","Account","Price"},new string[]{"*"},new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
				new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),iUserId.ToString(),"1"},
				new string[]{"and","and","and","and",""}, "order by U_Id"))
			{
				// Only the first matching row is shown, even if the user has several enabled
				// accounts of this kind.
				if (reader.Read())
				{
					// Tag keeps the raw brush flag beside its display name. The (int) casts unbox,
					// so the column must come back as Int32 or they throw InvalidCastException.
					ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)reader["AC_BrushFlag"]).Trim());
                    item.Tag = (int)reader["AC_BrushFlag"];
					// Card balance shows two decimals, the meter number is zero-padded to eight
					// digits (123 -> "00000123") and the total amount shows one decimal.
					item.SubItems.Add(double.Parse(reader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
					item.SubItems.Add(int.Parse(reader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
					item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)reader["AC_StallStatus"]).Trim());
					item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)reader["AC_MagneticStatus"]).Trim());
					item.SubItems.Add(double.Parse(reader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
				}
			}

			// The amount box is visible but read-only, the money box is editable, and the amount
			// combo is hidden.
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = false;
			frmSellDef.txtMoney.Enabled = true;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
		}

		/// <summary>
		/// function:check card valid or not
		/// </summary>
		public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			// Accepts only kind 0, the code GetCardEntity(frmCardDef) gives the first card-kind
			// entry and FillView labels NewCard. Every other kind returns false.
			if (clsCardEntity.m_iCardKind != 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// function:check input valid or not
		/// </summary>
		public override bool CheckText(App.View.frmSellDef frmSellDef)
		{
			// Allows at most bit (1) digit after a ',' or '.'. Example: "12.5" has length 4, a
			// limit of 4-1-1 = 2 and '.' at index 2, so it passes; "12.55" has a limit of 3 with
			// '.' at 2, so Message18 shows. Text without a separator gives IndexOf -1 and passes.
			int bit = 1;
			int index = frmSellDef.txtMoney.Text.Trim().Length;
			if (frmSellDef.txtMoney.Text.IndexOf(',') < index-bit-1 && frmSellDef.txtMoney.Text.IndexOf(',') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18")+bit.ToString()+m_clsIniFile.ReadFile("Units","Units6"), "",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmSellDef.txtMoney.Text.IndexOf('.') < index-bit-1 && frmSellDef.txtMoney.Text.IndexOf('.') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message18")+bit.ToString()+m_clsIniFile.ReadFile("Units","Units6"), "",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// The cap is AK_LimitAmount of the account kind selected by name. The returned text
			// must parse as a number or double.Parse throws.
			double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_LimitAmount", "AK_Name","=",
				m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			// Money equal to the cap passes; only larger values are refused, and the message ends
			// with the cap.
			if (double.Parse(frmSellDef.txtMoney.Text.Trim()) > dLimitAmount)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19")+dLimitAmount.ToString(),"",
					MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// function:from your setting get cardentity
		/// </summary>
		/// <param name="clsDetailEntity"></param>
		/// <param name="iMeterNo"></param>
		public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			// Builds a kind-1 card, which FillView labels UserCard, for meter iMeterNo.
			CardEntity clsCardEntity = new CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;

			// The system password is int.Parsed, so the stored AK_SysPsw must be numeric; an
			// eight-digit value fits in an int.
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_SysPsw", "AK_Name","=",
				m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			// Money and both saving counters come straight from the sale detail.
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo = clsDetailEntity.TotalSavingNo;

			// The new flag is set on the first saving (TotalSavingNo == 1), and also whenever the
			// form title equals the literal below, whatever the count.
			if (clsDetailEntity.TotalSavingNo == 1)
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = true;
			}
			else
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = false;
			}

			if (frmSellDef.Text == "换表")
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = true;
			}

			// Tiers come from the selected price kind. If no row is read, the six prices and five
			// tons keep CardEntity's defaults.
			int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
			using (DbDataReader reader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
			{
				if (reader.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(reader["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(reader["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(reader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice4 = double.Parse(reader["P_Price4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice5 = double.Parse(reader["P_Price5"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice6 = double.Parse(reader["P_Price6"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(reader["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(reader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon3 = double.Parse(reader["P_Ton3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon4 = double.Parse(reader["P_Ton4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon5 = double.Parse(reader["P_Ton5"].ToString().Trim());
				}
			}

			// The account kind id is looked up again by name, and its row then supplies the system
			// code, limit, weak prompt and over-flat.
			int iAccKindId = int.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_ID", "AK_Name","=",
				m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			using (DbDataReader reader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_ID", "=", iAccKindId.ToString(), "order by AK_ID"))
			{
				if (reader.Read())
				{
					clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(reader["AK_SysCode"].ToString().Trim());
					clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(reader["AK_LimitAmount"].ToString().Trim());
					clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(reader["AK_WeakPrompt"].ToString().Trim());
					clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(reader["AK_OverFlat"].ToString().Trim());
				}
			}

			// Any failure in this lookup or parse, such as a non-numeric result, leaves the charge
			// amount at 0 instead of stopping the card build.
			try
			{
				clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = double.Parse(m_clsDbOperate.GetFieldValue(new string[]{"Account"},
					"AC_ChargeAmount", new string[]{"AC_UserId","AC_PriceId","AC_MeterNo"},new string[]{" = ","=","="}, 
					new string[]{frmSellDef.txtUserId.Text, iPriceId.ToString(), iMeterNo.ToString()},new string[]{"and","and",""},"-1"));
			}
			catch
			{
				clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = 0;
			}
			return clsCardEntity;
		}

		/// <summary>
		/// function:get new meter number form database
		/// </summary>
		public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
		{
			// Random.Next(25) yields 0 to 24, so iNum is one of 25 multiples of 2000 from 0 to
			// 48000 (e.g. 3 -> 6000). The result is GetMaxValue's value for that argument plus
			// one.
			Random ran = new Random();
			int iNum = ran.Next(25)*2000;
			return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",iNum)+1;
		}

		/// <summary>
		/// function:get cardleave
		/// </summary>
		public override double CardLeave(App.View.frmSellDef frmSellDef)
		{
			// After a sale the card balance is exactly the typed money; non-numeric text throws.
			return double.Parse(frmSellDef.txtMoney.Text.Trim());
		}
		#endregion

		#region Account

		/// <summary>
		/// function:form cardentity get accountentity
		/// </summary>
		/// <param name="clsCardEntity"></param>
		/// <param name="iAccKindId"></param>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			// Finds the enabled account on the card's meter. If there is none, UserId becomes -1
			// and the joins below run with that id.
			AccountEntity clsAccountEntity = new AccountEntity();
			using (DbDataReader reader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=",
				clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
			{
				if (reader.Read())
				{
					clsAccountEntity.UserId = int.Parse(reader["AC_UserId"].ToString());
				}
				else
				{
                    clsAccountEntity.UserId = -1;
				}
			}

			// Id and PriceId reuse SetFormView's join for this user and kind; both are int.Parsed
			// from GetFieldValue, whose last argument is "-1".
			clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(
				new string[]{"UserInfo","Account","Price"},"AC_Id",
				new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
				new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),
				clsAccountEntity.UserId.ToString(),"1"},
				new string[]{"and","and","and","and",""}, "-1"));

			clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(
				new string[]{"UserInfo","Account","Price"},"P_Id",
				new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
				new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),
				clsAccountEntity.UserId.ToString(),"1"},
				new string[]{"and","and","and","and",""}, "-1"));

			clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

			// Stored account figures load first so the NoCard branch can overwrite them with what
			// the card read.
			using (DbDataReader reader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", 
				clsAccountEntity.Id.ToString(), "order by AC_Id"))
			{
				if (reader.Read())
				{
					clsAccountEntity.ChargeAmount = double.Parse(reader["AC_ChargeAmount"].ToString());
					clsAccountEntity.StallStatus = (int)reader["AC_StallStatus"];
					clsAccountEntity.TotalAmount = double.Parse(reader["AC_TotalAmount"].ToString());
					clsAccountEntity.MagneticCount = (int)reader["AC_MagneticCount"];
					clsAccountEntity.Enabled = (int)reader["AC_Enabled"];
					clsAccountEntity.MeterSn = reader["AC_MeterSn"].ToString().Trim();
				    clsAccountEntity.StartCode = double.Parse(reader["AC_StartCode"].ToString());	
				}
			}

			// BrushFlag copies the card's return flag. With NoCard, the balance is 0 and charge,
			// saving count, stall, magnetic status, total and magnetic count come from the card's
			// read section. Otherwise only CardLeave is set, to the money written on the card, and
			// the database values stay.
			clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			if (clsAccountEntity.BrushFlag == (int)AccountBrushFlag.NoCard)
			{
				clsAccountEntity.CardLeave = 0;
				clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
				clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo;
				clsAccountEntity.StallStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
				clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
				clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccountEntity.MagneticCount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount;
			}
			else
			{
				clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
			}
			return clsAccountEntity;
		}
		#endregion

		#region CardDef

		/// <summary>
		/// function:set card form
		/// </summary>
		public override void SetViewForm(App.View.frmCardDef frmCardDef)
		{
			// The base setup runs first; the overrides below then adjust the layout and lists.
			base.SetViewForm(frmCardDef);

			// The meter-count combo is hidden but still set to AK_MeterNum, so its SelectedIndex
			// carries the stored value. That number must be a valid index or the setter throws.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			
			frmCardDef.lblMeterNum.Visible = false;
			frmCardDef.cboMeterNum.Visible = false;
			frmCardDef.cboMeterNum.SelectedIndex =
				int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterNum", "AK_Id",
				"=", iAccKindId.ToString(), "-1").Trim());

			frmCardDef.lblPriceKind.Visible = true;
			frmCardDef.cboPriceKind.Visible = true;
			// Showing the price row pushes the card list down 25 pixels from wherever it stands.
			frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y+25);

			// The nine entries are added in a fixed order, and GetCardEntity's switch turns their
			// indexes into card codes; reordering them changes which code is written.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "MaintainCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SuperValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CopyCard").Trim());
			if(frmCardDef.cboCardKind.Items.Count > 0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}

			// Price kinds are limited to this account kind and listed in P_Id order.
			frmCardDef.cboPriceKind.Items.Clear();
			using (DbDataReader reader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", 
				iAccKindId.ToString(), "order by P_Id"))
			{
				while (reader.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(reader["P_Name"].ToString().Trim());
				}
			}
        }

        /// <summary>
        /// function:check input text
        /// </summary>
        public override bool CheckText(App.View.frmCardDef frmCardDef)
		{
			// Index 1 is the SetCard entry, the only kind that needs a price kind; GetCardEntity
			// then copies that price's tiers.
			if (frmCardDef.cboCardKind.SelectedIndex == 1)
			{
				if (frmCardDef.cboPriceKind.SelectedIndex < 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", 
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// function:from your setting get cardentity
        /// </summary>
		public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
		{
			// System parameters come from five separate lookups on the AccountKind row. Each
			// result is trimmed and parsed, so a non-numeric value throws.
			CardEntity clsCardEntity = new CardEntity();
			int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_SysCode", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_OverFlat", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());

			// Date parts come from dtpDate and clock parts from dtpTime.
			clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

			// Maps combo index to card code: 0->0, then 1..6 -> 2..7, 7->10 and 8->11, skipping
			// the codes 1, 8, 9 and 12 that FillView also labels. No selection (-1) gives -1. E.g.
			// SuperValueCard at index 7 becomes 10, which FillView labels SuperValueCard.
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
				case 8:
					clsCardEntity.m_iCardKind = 11;
					break;
				default:
					clsCardEntity.m_iCardKind = -1;
					break;
			}

			// Without a price kind the id stays -1 and the lookup runs with it. When no row is
			// read, the tiers keep their defaults.
			int iPriceId = -1;
			if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
			{
				iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}

			using (DbDataReader reader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", 
				iPriceId.ToString(), "order by P_Id"))
			{
				if (reader.Read())
				{
					clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(reader["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(reader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon3 = double.Parse(reader["P_Ton3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon4 = double.Parse(reader["P_Ton4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon5 = double.Parse(reader["P_Ton5"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(reader["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(reader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(reader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice4 = double.Parse(reader["P_Price4"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice5 = double.Parse(reader["P_Price5"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice6 = double.Parse(reader["P_Price6"].ToString().Trim());
				}
			}
			
			return clsCardEntity;
		}

		/// <summary>
		/// function:transform cardentity to manange form list view
		/// </summary>
		/// <param name="clsCardEntity"></param>
		public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			// Shows one row: the CardKind caption and the name for the card code. Codes 0-12 each
			// have a label, and any other code shows UnknowCard.
			frmCardDef.lstvCardInfo.Items.Clear();
			switch (clsCardEntity.m_iCardKind)
			{
				case 0:
					ListViewItem item1 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item1.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
				case 1:
					ListViewItem item2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item2.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				case 2:
					ListViewItem item3 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item3.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
					break;
				case 3:
					ListViewItem item5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item5.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
					break;
				case 4:
					ListViewItem item6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item6.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
					break;
				case 5:
					ListViewItem item7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item7.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "MaintainCard").Trim());
					break;
				case 6:
					ListViewItem item8 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item8.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
					break;
				case 7:
					ListViewItem item9 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item9.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
					break;
				case 8:
					ListViewItem item10 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item10.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CountCard").Trim());
					break;
				case 9:
					ListViewItem item11 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item11.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "DemoCard").Trim());
					break;
				case 10:
					ListViewItem item12 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item12.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SuperValueCard").Trim());
					break;
				case 11:
					ListViewItem item13 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item13.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CopyCard").Trim());
					break;
                case 12:
                    ListViewItem item14 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    item14.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard1").Trim());
                    break;
				default:
					ListViewItem item4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item4.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
			}
		}
		#endregion

        #region other
        /// <summary>
		/// function:get account unit
		/// </summary>
		public override string GetUnits()
		{
			// Uses the same Units2 key as the ton labels and the sell form's amount units.
			return m_clsIniFile.ReadFile("Units", "Units2").Trim();
		}

		/// <summary>
		/// function:set formamount
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			// Two decimals, e.g. 12.3 -> "12.30".
			return dValue.ToString("F2");
		}
		#endregion
	}
}
