/*
 * Adapts the shared metering screens and card data to one meter family by overriding the
 * Meter_Base hooks for the price, account-kind, selling and card forms. For each form, SetViewForm
 * or SetFormView lays out the controls, CheckText and CheckInputKey validate the input, and
 * FormatEntity rounds the values before they are stored. Selling and card issuing build a
 * CardEntity from AccountKind and Price rows, and GetAccountEntity turns a card read back from a
 * meter into an AccountEntity. All data access goes through the inherited m_clsDbOperate and all
 * captions through m_clsIniFile. Many of the queries limit AccountKind rows to meter ids 31 to 35.
 */
using System;
using System.Windows.Forms;

using App.View;
using Bus.Entity;
using Bus.Public;

namespace Bus.Meter
{
	/// <summary>
	/// Sealed subclass that keeps no state of its own. Every member works only through the
	/// inherited m_clsDbOperate, m_clsIniFile and CheckBit, so each call reads the database and the
	/// text file again.
	/// </summary>
	public sealed class Meter_YC83X : Meter_Base
	{
		/// <summary>
		/// Trims the price form down to a single price: the second price, date and level groups are
		/// hidden, and the price group and buttons are moved up to fill the gap.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible			= false;
			frmPriceDef.grpDate.Visible				= false;
			frmPriceDef.grpEleLevel.Visible			= false;

			// All four unit labels show the same Units12 text, because this layout has only one
			// price and its related amounts.
			frmPriceDef.lblOtherUnits1.Text			= m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text			= m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text			= m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text			= m_clsIniFile.ReadFile("Units", "Units12").Trim();

			// Only the Y coordinate changes, and the current X is kept. Price group at 100 and
			// buttons at 400 assume the hidden groups no longer take up vertical space.
			frmPriceDef.grpPrice1.Location			= new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
			frmPriceDef.btnOk.Location				= new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
			frmPriceDef.btnCancel.Location			= new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

			frmPriceDef.lblPriceLen.Visible			= false;
			frmPriceDef.cboPriceLen.Visible			= false;
			// Setting index 0 gives the hidden combo a defined selection instead of -1. It throws
			// ArgumentOutOfRangeException if the combo has no items.
			frmPriceDef.cboPriceLen.SelectedIndex	= 0;
		}

		/// <summary>
		/// Only txtPrice1 is range-checked here. double.Parse throws a FormatException on empty or
		/// non-numeric text instead of returning false, so callers rely on CheckInputKey having
		/// kept the text numeric.
		/// </summary>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// The limit is inclusive: 99.99 passes and 100 is rejected. The message is the
			// Message5 text followed by the limit.
			if(double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds each stored price value to two decimals through a string round trip, for example
		/// 3.14159 becomes "3.14" and then 3.14. Price2 and the other fields the form hides are
		/// left untouched.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1	= double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Other1	= double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2	= double.Parse(clsPrice.Other2.ToString("F2"));
			clsPrice.Price1	= double.Parse(clsPrice.Price1.ToString("F2"));
		}

		/// <summary>
		/// Matches the text box by its Name rather than by reference. txtBase1, txtOther1 and
		/// txtOther2 are each passed to CheckBit with 2, and a true result makes this method return
		/// false. Any other text box, including txtPrice1, gets true without a check.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			if(frmPriceDef.txtBase1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 2))
				{
					return false;
				}
			}
			if(frmPriceDef.txtOther1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 2))
				{
					return false;
				}
			}
			if(frmPriceDef.txtOther2.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 2))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Prepares the account-kind form for this meter family: it fills the block choices, sets
		/// the system password field, sets the defaults for a new record, and enables or hides the
		/// amount fields this meter uses. base.SetViewForm runs first, so the settings below
		/// override whatever the base layout set.
		/// </summary>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			base.SetViewForm(frmAccountDef);

			frmAccountDef.cboMeterNum.Items.Clear();
			// The block combo is rebuilt with exactly four entries, Num1 to Num4. CheckText later
			// turns SelectedIndex 0 to 3 into block numbers 1 to 4.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

			// Reads the first AccountKind row, by AK_Id, for meter ids 31 to 35. When such a row
			// exists, its password is shown and locked, so every later account kind of this family
			// reuses the first one's password.
			using (var dataReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(31,32,33,34,35)", "order by AK_Id"))
			{
				if(dataReader.Read())
				{
					// D8 pads to eight digits, for example 1234 is shown as "00001234". That
					// matches the eight-character rule in CheckText.
					frmAccountDef.txtSysPsw.Text			= ((int)dataReader["AK_SysPsw"]).ToString("D8").Trim();
					frmAccountDef.txtSysPsw.PasswordChar	= '*';
					frmAccountDef.txtSysPsw.Enabled			= false;
				}
				else
				{
					// With no existing kind of this family, a fixed eight-digit default is shown
					// unmasked and left editable. PasswordChar (char)0 turns masking off.
					frmAccountDef.txtSysPsw.Text			= "87654321";
					frmAccountDef.txtSysPsw.PasswordChar	= (char)0;
					frmAccountDef.txtSysPsw.Enabled			= true;
				}
			}

			// A row that already has this AK_Id means an existing kind is being edited, so its
			// block is locked. For a new kind the block is selectable, the limit defaults to 9999,
			// and the name is copied from the meter-kind combo text.
			if(m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboBlock.Enabled				= false;
			}
			else
			{
				frmAccountDef.cboBlock.Enabled				= true;
				frmAccountDef.txtLimitAmount.Text			= "9999";
				frmAccountDef.txtName.Text					= frmAccountDef.cboMeterKind.Text.Trim();
			}

			frmAccountDef.lblLimitAmountUnits.Text			= m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtLimitAmount.Enabled			= true;
			frmAccountDef.lblStoredAmountUnits.Text			= m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtStoredAmount.Enabled			= true;
			frmAccountDef.lblWeakPromptUnits.Text			= m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtWeakPrompt.Enabled				= true;
			frmAccountDef.lblOverFlatUnits.Text				= m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtOverFlat.Enabled				= true;
			frmAccountDef.lblStrongPromptUnits.Text			= m_clsIniFile.ReadFile("Units", "Units2");
			// The strong prompt and level fields are disabled and masked with '-', so they show
			// dashes instead of values for this meter.
			frmAccountDef.txtStrongPrompt.PasswordChar		= '-';
			frmAccountDef.txtStrongPrompt.Enabled			= false;
			frmAccountDef.lblEleLevelUnits.Text				= "";
			frmAccountDef.txtEleLevel.PasswordChar			= '-';
			frmAccountDef.txtEleLevel.Enabled				= false;

			frmAccountDef.lblMaxAmount.Visible				= false;
			frmAccountDef.lblMaxAmountUnits.Visible			= false;
			frmAccountDef.txtMaxAmount.Visible				= false;
			frmAccountDef.txtSysCode.Enabled				= false;
			frmAccountDef.txtSysCode.PasswordChar			= '-';

			// Meter number selection is hidden entirely, because this family's meter numbers are
			// assigned by GetNewMeterNo when selling.
			frmAccountDef.cboMeterNum.Visible				= false;
			frmAccountDef.lblMeterNum.Visible				= false;
		}

		/// <summary>
		/// Validates the account-kind form in a fixed order and returns at the first failure after
		/// showing its message. The block and meter-id checks apply only to new kinds, and the
		/// range and password checks apply to every save.
		/// </summary>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			string[] strTable = {"AccountKind"};
			string[] strField = {"AK_MeterId", "AK_Block"};
			// The block value is SelectedIndex + 1, so the first entry gives "1". With nothing
			// selected, SelectedIndex is -1 and the value becomes "0".
			string[] strValue = {"(31,32,33,34,35)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString()};
			string[] strChar = {"and", ""};
			string[] strOper = {" in ", "="};

			// The uniqueness checks run only when no AccountKind row with this AK_Id exists yet.
			// An edited kind is not compared against itself.
			if(m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
			{
				// Rejects a new kind when another kind of meter ids 31 to 35 already uses the
				// selected block. This keeps one account kind per block.
				if(m_clsDbOperate.CheckRecord(strTable, strField, strOper, strValue, strChar))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// A new kind is also rejected while any AccountKind row with meter id 31 exists,
				// whatever block it uses.
				if(m_clsDbOperate.CheckRecord("AccountKind", "AK_MeterId", "=", "31"))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message32"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
			}

			// Upper bounds are inclusive: limit up to 9999, stored amount up to 999.9, and both
			// prompts up to 99. Each message appends the bound as text, and double.Parse throws on
			// empty or non-numeric input.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if(double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999.9", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if(double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if(double.Parse(frmAccountDef.txtOverFlat.Text) > 99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			// An empty password gets its own message (Message13) before the general length rule.
			// Any length other than eight, such as "1234567", gets Message14.
			if(frmAccountDef.txtSysPsw.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if(frmAccountDef.txtSysPsw.Text.Length != 8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds to the precision used elsewhere for these fields: limit, weak prompt and
		/// over-flat to whole numbers and stored amount to one decimal. For example 12.7 becomes
		/// 13, and a stored 5.26 becomes 5.3.
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			clsAccountKind.LimitAmount		= double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount		= double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
			clsAccountKind.WeakPrompt		= double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat			= double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}

		/// <summary>
		/// CheckBit gets 0 for the limit, weak-prompt and over-flat boxes and 1 for the
		/// stored-amount box, which matches the F0 and F1 rounding in FormatEntity. A true result
		/// returns false, and unmatched boxes return true.
		/// </summary>
		public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			if(frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 0))
				{
					return false;
				}
			}

			if(frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 1))
				{
					return false;
				}
			}

			if(frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 0))
				{
					return false;
				}
			}

			if(frmAccountDef.txtOverFlat.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox, 0))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Fills the selling form's account list with the user's enabled account for the chosen
		/// account kind, then shows the free amount entry this meter uses instead of the amount
		/// combo.
		/// </summary>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			base.SetFormView(frmSellDef);

			string[]				strTable, strField, strValue, strChar, strOper;
			string					strOrder;

			// ListView.Clear removes both items and columns, which is why all eleven columns are
			// added again below.
			frmSellDef.lstvAccount.Clear();

			// int.Parse throws if the user id box is empty or non-numeric. The account kind id
			// comes from the combo's displayed name.
			int						iUserId		= int.Parse(frmSellDef.txtUserId.Text.Trim());
			int						iAccKindId	= AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			// The eleven columns match the item text plus ten sub-items added below. Adding or
			// removing a column means changing both places in the same order.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim(), 150, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80, HorizontalAlignment.Left);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticCount").Trim(), 80, HorizontalAlignment.Left);

			// Parallel arrays: entry i pairs strField[i] with strOper[i], strValue[i] and the
			// joining word strChar[i]. The first two pairs compare columns with columns, linking
			// UserInfo, Account and Price. The rest filter on account kind, user id and AC_Enabled
			// = 1, and the last joining word is empty.
			strTable		= new string[]{"UserInfo", "Account", "Price"};
			strField		= new string[]{"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"};
			strValue		= new string[]{"AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1"};
			strChar			= new string[]{"and", "and", "and", "and", ""};
			strOper			= new string[]{"=", "=", "=", "=", "="};
			strOrder		= "order by U_Id";

			using (var dataReader = m_clsDbOperate.GetRecord(strTable, new string[]{"*"}, strField, strOper, strValue, strChar, strOrder))
			{
				// Only the first matching row is shown, even if the query returns several.
				if(dataReader.Read())
				{
					ListViewItem				lvwItem;
					lvwItem				= frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dataReader["AC_BrushFlag"]).Trim());
					// The raw brush flag is kept in Tag, because the visible text is only its
					// display name.
					lvwItem.Tag			= (int)dataReader["AC_BrushFlag"];
					// Each value is formatted for display: card leave to one decimal, meter number
					// padded to eight digits (42 becomes "00000042"), amounts to two decimals, and
					// the brush date as yyyy-MM-dd.
					lvwItem.SubItems.Add(double.Parse(dataReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
					lvwItem.SubItems.Add(int.Parse(dataReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
					lvwItem.SubItems.Add(double.Parse(dataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
					lvwItem.SubItems.Add(double.Parse(dataReader["AC_TotalAmount"].ToString().Trim()).ToString("F2").Trim());
					lvwItem.SubItems.Add(DateTime.Parse(dataReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
					lvwItem.SubItems.Add(AccountEntityCtr.UserFlagToName((int)dataReader["AC_UserFlag"]).Trim());
					lvwItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dataReader["AC_OverFlat"]).Trim());
					lvwItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)dataReader["AC_Electric"]).Trim());
					lvwItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)dataReader["AC_MagneticStatus"]).Trim());
					lvwItem.SubItems.Add(dataReader["AC_MagneticCount"].ToString());
				}
			}

			// These controls are set after the list is filled, so they apply whether or not an
			// account row was found.
			frmSellDef.lblLastBalance.Visible				= true;
			frmSellDef.lblBalance.Visible					= true;
			frmSellDef.txtLastBalance.Visible				= true;
			frmSellDef.txtBalance.Visible					= true;
			frmSellDef.txtAmount.Visible					= true;
			frmSellDef.txtAmount.Enabled					= true;
			frmSellDef.txtMoney.Enabled						= true;
			frmSellDef.cboAmount.Visible					= false;

			frmSellDef.lblAmountUnits.Text					= m_clsIniFile.ReadFile("Units", "Units2");
		}

		/// <summary>
		/// Decides whether a card may be used for this user. The query finds the user's enabled
		/// account whose account kind belongs to meter ids 31 to 35, joining UserInfo, Account,
		/// Price and AccountKind.
		/// </summary>
		public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			string[]				strTable, strField, strValue, strChar, strOper;

			int						iUserId			= int.Parse(frmSellDef.txtUserId.Text.Trim());
			string					strFieldName	= "AC_MeterNo";

			strTable		= new string[]{"UserInfo", "Account", "Price", "AccountKind"};
			strField		= new string[]{"U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"};
			strValue		= new string[]{"AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1"};
			strOper			= new string[]{"=", "=", "=", " in ", "=", "="};
			strChar			= new string[]{"and", "and", "and", "and", "and", ""};

			// A card of kind 0 is accepted only while the user has no such account yet, so a new
			// card cannot be issued over an existing one.
			if(clsCardEntity.m_iCardKind == 0)
			{
				if(m_clsDbOperate.CheckRecord(strTable, strField, strOper, strValue, strChar))
				{
					return false;
				}
				return true;
			}

			// A card of kind 1 is accepted only if its meter number equals the stored AC_MeterNo.
			// The "-1" fallback parses to -1 when no row matches, so a real meter number then
			// fails the comparison.
			if(clsCardEntity.m_iCardKind == 1)
			{
				if(clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(strTable, strFieldName, strField, strOper, strValue, strChar, "-1")))
				{
					return false;
				}
				return true;
			}

			// Any other card kind is rejected.
			return false;
		}

		/// <summary>
		/// Limits the sale amount to one decimal place and to the account kind's limit. The length
		/// comes from the trimmed text, while IndexOf works on the untrimmed text.
		/// </summary>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			int						iPointBit		= 1;
			int						iNum;
			iNum			= frmSellDef.txtAmount.Text.Trim().Length;

			// A separator is rejected when more than one digit follows it. For "12.34", the length
			// is 5 and the bound is 5 - 1 - 1 = 3; the index 2 is below it, so it fails. For
			// "12.3", the bound is 2 and the index 2 is not below it, so it passes. Commas are
			// checked the same way as dots.
			if((frmSellDef.txtAmount.Text.IndexOf(',') < iNum - iPointBit - 1) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iPointBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if((frmSellDef.txtAmount.Text.IndexOf('.') < iNum - iPointBit - 1) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iPointBit.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			// The limit is AK_LimitAmount of the kind named in the combo. If no row matches, the
			// "-1" fallback makes every positive amount exceed it.
			double					dValue			= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			// The comparison is strict, so an amount equal to the limit is allowed. double.Parse
			// throws on an empty amount.
			if(double.Parse(frmSellDef.txtAmount.Text.Trim()) > dValue)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dValue.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the card to write for a sale: card kind 1, meter kind 1, system parameters from
		/// the AccountKind row named in the combo, and the charge details placed into the
		/// meter-parameter slot for the kind's block.
		/// </summary>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			CardEntity				clsCardEntity	= new CardEntity();

			clsCardEntity.m_iMeterNo							= iMeterNo;
			clsCardEntity.m_iCardKind						= 1;
			// AK_Block decides which m_clsMeterParaN receives the charge below. Each GetFieldValue
			// call here repeats the same name lookup for a different column.
			clsCardEntity.m_iOperateBlock					= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_iSysPsw			= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind		= 1;
			clsCardEntity.m_clsSystemPara.m_dLimitAmount	= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt		= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat		= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			// Blocks 1 to 4 each fill their own m_clsMeterPara slot with NewFlag, ChargeAmount and
			// SavingNo from the detail entity. Any other block, including -1 when the kind is not
			// found, leaves every slot as the new CardEntity set it.
			if(clsCardEntity.m_iOperateBlock == 1)
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag		= clsDetailEntity.NewFlag;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
			}
			else if(clsCardEntity.m_iOperateBlock == 2)
			{
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag		= clsDetailEntity.NewFlag;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
			}
			else if(clsCardEntity.m_iOperateBlock == 3)
			{
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag		= clsDetailEntity.NewFlag;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
			}
			else if(clsCardEntity.m_iOperateBlock == 4)
			{
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag		= clsDetailEntity.NewFlag;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
			}

			// Price1 is copied from the price chosen in the form. If no Price row has that id,
			// m_dPrice1 keeps its initial value.
			int						iPriceId		= PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());

			using (var dataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
			{
				if(dataReader.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1		= double.Parse(dataReader["P_Price1"].ToString().Trim());
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// The amount on the card is the sale amount box as typed; double.Parse throws on empty
		/// text.
		/// </summary>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// Returns the meter number already stored for the user's enabled account of meter ids 31
		/// to 35. If there is none, it derives a new number from the database maximum.
		/// </summary>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			string[]				strTable, strField, strValue, strChar, strOper;
			string					strOrder;

			int						iUserId			= int.Parse(frmSellDef.txtUserId.Text.Trim());

			strTable		= new string[]{"UserInfo", "Account", "Price", "AccountKind"};
			strField		= new string[]{"U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"};
			strValue		= new string[]{"AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1"};
			strOper			= new string[]{"=", "=", "=", " in ", "=", "="};
			strChar			= new string[]{"and", "and", "and", "and", "and", ""};
			strOrder		= "order by U_Id";

			using (var dataReader = m_clsDbOperate.GetRecord(strTable, new string[]{"*"}, strField, strOper, strValue, strChar, strOrder))
			{
				if(dataReader.Read())
				{
					// The cast to int assumes AC_MeterNo comes back as an int column value.
					return (int)dataReader["AC_MeterNo"];
				}
			}

			// Next(25) gives 0 to 24, so the start value passed to GetMaxValue is one of 0, 2000,
			// ..., 48000; for example 7 gives 14000. The new number is the value GetMaxValue
			// returns plus one.
			Random					clsRandom		= new Random();
			int						iStartNo		= clsRandom.Next(25) * 2000;
			return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iStartNo) + 1;
		}

		/// <summary>
		/// Rebuilds an account from a card returned by a meter: the stored row is loaded first, and
		/// if the card reports that the meter read it, fields are replaced with the meter's
		/// readings. The kind's AK_Block selects which of the four meter-parameter slots is used.
		/// </summary>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			AccountEntity			clsAccount		= new AccountEntity();
			int						iBlock			= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

			// The owner is found through the enabled account carrying the card's meter number.
			// With no match UserId becomes -1, and the lookups below then find no row and fall
			// back to -1.
			using (var dataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
			{
				if(dataReader.Read())
				{
					clsAccount.UserId		= int.Parse(dataReader["AC_UserId"].ToString());
				}
				else
				{
					clsAccount.UserId		= -1;
				}
			}

			string[]				strTable, strField, strValue, strChar, strOper;

			strTable			= new string[]{"UserInfo", "Account", "Price"};
			strField			= new string[]{"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"};
			strValue			= new string[]{"AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1"};
			strChar				= new string[]{"and", "and", "and", "and", ""};
			strOper				= new string[]{"=", "=", "=", "=", "="};

			// AC_Id and P_Id come from the same join used in SetFormView, filtered on this kind
			// and user. A missing row gives -1 for both.
			clsAccount.Id		= int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_Id", strField, strOper, strValue, strChar, "-1"));
			clsAccount.PriceId	= int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id", strField, strOper, strValue, strChar, "-1"));
			// The meter number is taken from the card, not from the database, so it is set even
			// when no account row matched.
			clsAccount.MeterNo	= clsCardEntity.m_iMeterNo;

			// Copies the stored state as a baseline. When the card was not read back, these
			// database values are what the caller gets, apart from BrushFlag and CardLeave.
			using (var dataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
			{
				if(dataReader.Read())
				{
					clsAccount.UserFlag			= (int)dataReader["AC_UserFlag"];
					clsAccount.OverFlat			= (int)dataReader["AC_OverFlat"];
					clsAccount.Electric			= (int)dataReader["AC_Electric"];
					clsAccount.MagneticStatus	= (int)dataReader["AC_MagneticStatus"];
					clsAccount.MagneticCount	= (int)dataReader["AC_MagneticCount"];
					clsAccount.LeaveAmount		= double.Parse(dataReader["AC_LeaveAmount"].ToString());
					clsAccount.TotalAmount		= double.Parse(dataReader["AC_TotalAmount"].ToString());
					clsAccount.BrushDate		= DateTime.Parse(dataReader["AC_BrushDate"].ToString());
					clsAccount.Enabled			= (int)dataReader["AC_Enabled"];
					clsAccount.MeterSn			= dataReader["AC_MeterSn"].ToString().Trim();
					clsAccount.StartCode		= double.Parse(dataReader["AC_StartCode"].ToString());
				}
			}

			// For block 1, a return flag of 1 means the card carries readings. Totals and
			// remaining amounts are divided by 100, for example 12345 becomes 123.45, and
			// CardLeave is zeroed. Otherwise CardLeave is the written amount divided by 10, for
			// example 500 becomes 50.
			if(iBlock == 1)
			{
				clsAccount.BrushFlag			= clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if(clsAccount.BrushFlag == 1)
				{
					clsAccount.UserFlag			= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
					clsAccount.OverFlat			= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric			= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
					clsAccount.MagneticStatus	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
					clsAccount.MagneticCount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount;
					clsAccount.TotalAmount		= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount / 100;
					clsAccount.BrushDate		= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
					// A non-zero over-flat flag stores the remaining amount as negative, so a
					// reading of 2500 becomes -25 here.
					if(clsAccount.OverFlat == 0)
					{
						clsAccount.LeaveAmount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount / 100;
					}
					else
					{
						clsAccount.LeaveAmount	= -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount / 100;
					}
					clsAccount.CardLeave		= 0;
				}
				else
				{
					clsAccount.CardLeave		= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount / 10;
				}
			}
			else if(iBlock == 2)
			{
				clsAccount.BrushFlag			= clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if(clsAccount.BrushFlag == 1)
				{
					clsAccount.UserFlag			= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag;
					clsAccount.OverFlat			= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric			= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
					clsAccount.MagneticStatus	= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus;
					clsAccount.MagneticCount	= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticCount;
					clsAccount.TotalAmount		= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
					clsAccount.BrushDate		= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate;
					// The same sign rule as the other blocks: a non-zero over-flat flag negates
					// the remaining amount.
					if(clsAccount.OverFlat == 0)
					{
						clsAccount.LeaveAmount	= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
					}
					else
					{
						clsAccount.LeaveAmount	= -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
					}
					clsAccount.CardLeave		= 0;
				}
				else
				{
					clsAccount.CardLeave		= clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount * 10;
				}
			}
			else if(iBlock == 3)
			{
				clsAccount.BrushFlag			= clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if(clsAccount.BrushFlag == 1)
				{
					clsAccount.UserFlag			= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag;
					clsAccount.OverFlat			= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric			= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
					clsAccount.MagneticStatus	= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticStatus;
					clsAccount.MagneticCount	= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticCount;
					clsAccount.TotalAmount		= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
					clsAccount.BrushDate		= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate;
					if(clsAccount.OverFlat == 0)
					{
						clsAccount.LeaveAmount	= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
					}
					else
					{
						clsAccount.LeaveAmount	= -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
					}
					clsAccount.CardLeave		= 0;
				}
				else
				{
					clsAccount.CardLeave		= clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
				}
			}
			else if(iBlock == 4)
			{
				clsAccount.BrushFlag			= clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
				if(clsAccount.BrushFlag == 1)
				{
					clsAccount.UserFlag			= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iUserFlag;
					clsAccount.OverFlat			= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric			= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
					clsAccount.MagneticStatus	= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMagneticStatus;
					clsAccount.MagneticCount	= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMagneticCount;
					clsAccount.TotalAmount		= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
					clsAccount.BrushDate		= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dtBurshDate;
					if(clsAccount.OverFlat == 0)
					{
						clsAccount.LeaveAmount	= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
					}
					else
					{
						clsAccount.LeaveAmount	= -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
					}
					clsAccount.CardLeave		= 0;
				}
				else
				{
					clsAccount.CardLeave		= clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount * 10;
				}
			}

			return clsAccount;
		}

		/// <summary>
		/// Lays out the card-maker form for this family: it shows the price choice, lists the eight
		/// card kinds in a fixed order, and loads the prices of the current account kind.
		/// </summary>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			base.SetViewForm(frmCardDef);

			frmCardDef.lblPriceKind.Visible				= true;
			frmCardDef.cboPriceKind.Visible				= true;

			// The list moves down 25 pixels to make room for the price label and combo that are
			// now visible.
			frmCardDef.lstvCardInfo.Location			= new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

			// The order of these eight items is significant. GetCardEntity maps SelectedIndex 0 to
			// 7 onto card codes 0, 2, 3, 4, 6, 7, 11 and 12, and CheckText treats index 1 as the
			// card that needs a price.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

			// The first card kind is preselected. The guard only matters if all eight adds were
			// skipped, which the code above does not allow.
			if(frmCardDef.cboCardKind.Items.Count > 0)			frmCardDef.cboCardKind.SelectedIndex	= 0;

			int						iAccKindId				= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

			frmCardDef.cboPriceKind.Items.Clear();

			// Only prices attached to this account kind are offered, in P_Id order. An unknown
			// kind simply leaves the combo empty.
			using (var dataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
			{
				while(dataReader.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(dataReader["P_Name"].ToString().Trim());
				}
			}
		}

		/// <summary>
		/// Only the card at index 1, the one that carries the price and system parameters in
		/// FillView case 2, requires a selected price. All other kinds pass.
		/// </summary>
		public override bool CheckText(frmCardDef frmCardDef)
		{
			if(frmCardDef.cboCardKind.SelectedIndex == 1)
			{
				if(frmCardDef.cboPriceKind.SelectedIndex < 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Refreshes an existing card entity with the block of the form's account kind and meter
		/// kind 1, leaving every other field as it was.
		/// </summary>
		public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
		{
			int						iAccKindId	= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock		= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind	= 1;
		}

		/// <summary>
		/// Builds a management card from the form: system parameters from the AccountKind row, time
		/// fields from the date and time pickers, the card code from the combo index, and Price1
		/// from the selected price.
		/// </summary>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity				clsCardEntity		= new CardEntity();
			int						iAccKindId			= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock				= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_iSysPsw		= int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount	= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount	= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt	= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat	= double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind	= 1;

			// Date parts come from dtpDate and time parts from dtpTime. The two pickers are
			// combined field by field rather than as one DateTime.
			clsCardEntity.m_clsTimePara.m_iYear			= frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth		= frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay			= frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour			= frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute		= frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond		= frmCardDef.dtpTime.Value.Second;

			// The index-to-code map skips codes 1, 5, 8, 9 and 10. For example, index 4 becomes
			// code 6 and index 6 becomes code 11, and anything outside 0 to 7, such as -1, becomes
			// -1.
			if(frmCardDef.cboCardKind.SelectedIndex == 0)
			{
				clsCardEntity.m_iCardKind				= 0;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 1)
			{
				clsCardEntity.m_iCardKind				= 2;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 2)
			{
				clsCardEntity.m_iCardKind				= 3;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 3)
			{
				clsCardEntity.m_iCardKind				= 4;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 4)
			{
				clsCardEntity.m_iCardKind				= 6;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 5)
			{
				clsCardEntity.m_iCardKind				= 7;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 6)
			{
				clsCardEntity.m_iCardKind				= 11;
			}
			else if(frmCardDef.cboCardKind.SelectedIndex == 7)
			{
				clsCardEntity.m_iCardKind				= 12;
			}
			else
			{
				clsCardEntity.m_iCardKind				= -1;
			}

			// With no price selected the id stays -1, the query finds no row, and m_dPrice1 keeps
			// the value the new CardEntity gave it.
			int						iPriceId			= -1;
			if(frmCardDef.cboPriceKind.Text.Trim().Length > 0)
			{
				iPriceId			= PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}

			using (var dataReader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
			{
				if(dataReader.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1	= double.Parse(dataReader["P_Price1"].ToString().Trim());
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// Shows a card's contents as caption and value rows, chosen by the card code. The list is
		/// cleared first, so each call replaces the previous display.
		/// </summary>
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			frmCardDef.lstvCardInfo.Items.Clear();
			ListViewItem				lvwItem;

			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
					// Codes 0, 1, 3, 4 and 6 show only the card-kind row. Code 1 is the user card,
					// which the kind combo does not offer.
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
				case 1:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				// The set card also lists stored amount to one decimal, the prompts and limit as
				// whole numbers with the Units2 text, and Price1 to two decimals with the Units12
				// text.
				case 2:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units12").Trim());
					break;
				// Each of these cases is a one-row display of the card kind's caption.
				case 3:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
					break;
				case 4:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
					break;
				case 6:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
					break;
				// The time card lists each stored time part as a raw number under its own caption,
				// with no zero padding, so 7 minutes is shown as "7".
				case 7:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
					lvwItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				// Change and query cards show their flag's display name. The meter's stored
				// parameters and readings follow only when that flag is non-zero.
				case 11:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
					lvwItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));
					if(clsCardEntity.m_clsOtherPara.m_iChangeFlag != 0)
					{
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Price1").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units12").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
						// With a non-zero over-flat flag the remaining amount is shown negated, so
						// 12.5 is displayed as "-12.50".
						if(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
						{
							lvwItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						}
						else
						{
							lvwItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						}
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
					}
					break;
				// The query card shows the same rows as the change card but keys them on
				// m_iQueryFlag instead of m_iChangeFlag.
				case 12:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
					lvwItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
					if(clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
					{
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D8"));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Price1").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units12").Trim());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
						lvwItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
						// The same sign rule as the change card: a non-zero over-flat flag negates
						// the shown remaining amount.
						if(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
						{
							lvwItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						}
						else
						{
							lvwItem.SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
						}
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));
						lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
						lvwItem.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));
					}
					break;
				// Any code not listed, including -1 from an out-of-range combo index, is shown as
				// an unknown card.
				default:
					lvwItem		= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					lvwItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
			}
		}

		/// <summary>
		/// The amount unit for this family is the trimmed Units2 text, the same unit the forms
		/// above attach to amounts.
		/// </summary>
		public override string GetUnits()
		{
			return m_clsIniFile.ReadFile("Units", "Units2").Trim();
		}

		/// <summary>
		/// Amounts are shown with one decimal, matching the one-decimal rule in CheckText; for
		/// example 3.14159 is shown as "3.1".
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			return dValue.ToString("F1");
		}
	}
}
