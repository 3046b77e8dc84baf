/*
 * Fits the shared meter screens and card handling to one meter type, whose account kinds are the
 * AccountKind rows with AK_MeterId in (54,55,56,57). It overrides Meter_Base hooks for the price,
 * account-kind, selling and card-reading forms. The hooks fall into four groups: layout
 * (SetViewForm/SetFormView), per-keystroke checks (CheckInputKey), validation that returns false
 * after showing a message (CheckText), and rounding of entity values (FormatEntity). Selling finds
 * the user's enabled account through the UserInfo, Account, Price and AccountKind joins. It builds
 * a CardEntity whose payload goes into meter block 1, 2 or 3 according to AK_Block, and turns a
 * card read back from the meter into an AccountEntity. Text comes from the inherited m_clsIniFile
 * and data from the inherited m_clsDbOperate.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using Brametia.Files;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
	/// <summary>
	/// Declares no fields of its own, so every override works only from the inherited m_clsIniFile
	/// and m_clsDbOperate and from the form object passed in.
	/// </summary>
	public sealed class Meter_4442H : Meter_Base
	{

		#region 单价
		/// <summary>
		/// Reduces the price form to a single price group: the second price, the date and the level
		/// groups are hidden, and the remaining controls are moved up to close the gap.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible = false;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;

			// The same Units15 text is read four times, so every price-related unit label on the
			// form shows one unit.
			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units15").Trim();

			// Only the Y coordinate changes; X is kept from the designer layout. The buttons go to
			// y=400, below the moved price group.
			frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
			frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
			frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);

			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			// The length selector is hidden but still set to its first entry, so later code that
			// reads it sees a defined choice. Setting SelectedIndex to 0 throws if the combo box
			// holds no items, so it must already be filled.
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		/// <summary>
		/// Only txtPrice1 is range-checked here. Double.Parse throws on empty or non-numeric text,
		/// so the box must hold a number before this is called.
		/// </summary>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			if (Double.Parse(frmPriceDef.txtPrice1.Text) > 999.9999)
			{
				// The message text from the ini file is followed by the limit itself, so the user
				// sees the maximum that was exceeded.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.9999", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds four fields to four decimals by formatting with "F4" and parsing back. For
		/// example, 1.23456 becomes "1.2346" and then 1.2346. Both steps use the current culture,
		/// so the round trip stays consistent. Price2 is not touched.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1 = Double.Parse(clsPrice.Base1.ToString("F4"));
			clsPrice.Other1 = Double.Parse(clsPrice.Other1.ToString("F4"));
			clsPrice.Other2 = Double.Parse(clsPrice.Other2.ToString("F4"));
			clsPrice.Price1 = Double.Parse(clsPrice.Price1.ToString("F4"));
		}

		/// <summary>
		/// Returns false, which rejects the input, when CheckBit reports true for one of the three
		/// listed boxes. The figure 4 passed here is the same as the "F4" used in FormatEntity.
		/// Boxes are matched by Name rather than by reference, and every other box, txtPrice1
		/// included, always passes.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 4) == true) return false;
			}
			if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 4) == true) return false;
			}
			if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 4) == true) return false;
			}
			return true;
		}
		#endregion

		#region 账户

		/// <summary>
		/// The base layout is applied first, and everything after it overrides that layout for this
		/// meter type.
		/// </summary>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			base.SetViewForm(frmAccountDef);

			frmAccountDef.cboMeterNum.Items.Clear();
			// The three entries are added in order, and CheckText maps SelectedIndex + 1 to
			// AK_Block, so the first entry means block 1, the second block 2 and the third block
			// 3.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());

			// Reads the first AccountKind row for these meter ids, ordered by AK_Id. If such a row
			// exists, its system code is copied and locked, so every later kind for this meter
			// type gets the same code. If none exists, a default is filled in and left editable.
			using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("AccountKind", "*",
				"AK_MeterId", " in ", "(54,55,56,57)", "order by AK_Id"))
			{
				if (clsDataReader.Read())
				{
					frmAccountDef.txtSysCode.Text = clsDataReader["AK_SysCode"].ToString().Trim();
					frmAccountDef.txtSysCode.Enabled = false;
				}
				else
				{
					frmAccountDef.txtSysCode.Text = "7781";
					frmAccountDef.txtSysCode.Enabled = true;
				}
			}

			// An id that already exists in AccountKind means an existing kind is being edited, so
			// its block is frozen. For a new kind the block can be picked, the limit starts at
			// 999999 (the highest value CheckText accepts) and the name is copied from the
			// meter-kind combo.
			if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboBlock.Enabled = false;
			}
			else
			{
				frmAccountDef.cboBlock.Enabled = true;
				frmAccountDef.txtLimitAmount.Text = "999999";
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}

			// The system password is shown masked and cannot be edited for this meter type.
			frmAccountDef.txtSysPsw.Enabled = false;
			frmAccountDef.txtSysPsw.PasswordChar = '-';

			// All editable amount fields get the Units9 unit. The overflat and level fields are
			// masked and disabled, and the maximum-amount row is hidden entirely.
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
			frmAccountDef.txtOverFlat.PasswordChar = '-';
			frmAccountDef.txtOverFlat.Enabled = false;
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units9");
			frmAccountDef.txtStrongPrompt.Enabled = true;
			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled = false;
			frmAccountDef.lblMaxAmount.Visible = false;
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;

			// The meter-number combo was emptied above and is now hidden as well, since this meter
			// type does not use it.
			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failure shows its message and returns false.
		/// The block clash check applies only to a new kind (its AK_Id not yet stored). It rejects
		/// the kind when another kind for these meter ids already uses the chosen block. For
		/// example, picking the second block entry gives SelectedIndex 1, which is queried as
		/// AK_Block = "2".
		/// </summary>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
			{
				if (m_clsDbOperate.CheckRecord(new string[] {"AccountKind"},
					new string[] {"AK_MeterId", "AK_Block"}, new string[]{" in ", "="}, 
					new string[] {"(54,55,56,57)", (frmAccountDef.cboBlock.SelectedIndex+1).ToString()}, 
					new string[] {"and", ""}) == true)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), 
						"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			// Each Double.Parse throws on empty or non-numeric text, so these boxes must hold
			// numbers. The upper limits are 999999 for the limit and stored amounts and 9999 for
			// the two prompts.
			if (Double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (Double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "9999", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (Double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "9999", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// The length test comes first so that Int32.Parse never sees an empty string. After
			// it, the code is checked against 9999 and then against one specific value that it
			// refuses.
			if (frmAccountDef.txtSysCode.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			else if (Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "9999", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			else if (Int32.Parse(frmAccountDef.txtSysCode.Text) == 6902)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message30") + "6902", 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds the four amounts to whole numbers by formatting with "F0" and parsing back. For
		/// example, 12.6 becomes "13" and then 13.
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			clsAccountKind.LimitAmount = Double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount = Double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
			clsAccountKind.WeakPrompt = Double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.StrongPrompt = Double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
		}

		/// <summary>
		/// Same keystroke filter as the price form, but with 0 passed to CheckBit, which matches
		/// the "F0" rounding in FormatEntity. Boxes other than the four amounts always pass.
		/// </summary>
		public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 0) == true) return false;
			}
			if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 0) == true) return false;
			}
			if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 0) == true) return false;
			}
			if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
			{
				if (CheckBit(txtTextBox, 0) == true) return false;
			}
			return true;
		}

		#endregion

		#region 售电
		/// <summary>
		/// Rebuilds the account list for the user and kind shown on the form. ListView.Clear
		/// removes both the items and the columns, so the columns are added again on every call.
		/// </summary>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			base.SetFormView(frmSellDef);

			frmSellDef.lstvAccount.Clear();
			// Int32.Parse throws unless txtUserId holds an integer, so a user must be loaded
			// before this layout runs.
			int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
			int iDefaultKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			// The eight columns are added in the same order as the sub-items below, and the amount
			// headers carry the Units9 unit.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() +
				m_clsIniFile.ReadFile("Units", "Units9"), 130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() +
				m_clsIniFile.ReadFile("Units", "Units9"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() +
				m_clsIniFile.ReadFile("Units", "Units9"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() +
				m_clsIniFile.ReadFile("Units", "Units9"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() +
				m_clsIniFile.ReadFile("Units", "Units9"), 150);

			// The arrays pair up by position: field i, operator i, value i and connector i. Values
			// that are column names (AC_UserId, P_Id) join the tables, and the rest filter on the
			// kind, the user and AC_Enabled = 1.
			using (DbDataReader clsAccountReader = m_clsDbOperate.GetRecord(
				new string[] {"UserInfo", "Account", "Price"}, 
				new string[] {"*"}, 
				new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"}, 
				new string[] {"=", "=", "=", "=", "="}, 
				new string[] {"AC_UserId", "P_Id", iDefaultKindId.ToString(), iUserId.ToString(), "1"}, 
				new string[] {"and", "and", "and", "and", ""}, 
				"order by U_Id"))
			{
				// Only the first matching row is shown. If there is no enabled account, the list
				// keeps its headers and no rows.
				if (clsAccountReader.Read())
				{
					ListViewItem clsViewItem;

					clsViewItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName(
						(int)clsAccountReader["AC_BrushFlag"]).Trim());
					// The raw brush flag is kept in Tag next to its display name. The (int)
					// unboxing needs the column to come back as a 32-bit integer.
					clsViewItem.Tag = (int)clsAccountReader["AC_BrushFlag"];
					clsViewItem.SubItems.Add(Double.Parse(clsAccountReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
					// The meter number is zero-padded to six digits, so 42 is shown as "000042".
					// The amounts are shown as whole numbers with "F0".
					clsViewItem.SubItems.Add(Int32.Parse(clsAccountReader["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
					clsViewItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsAccountReader["AC_MotStatus"]).Trim());
					clsViewItem.SubItems.Add(Double.Parse(clsAccountReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
					clsViewItem.SubItems.Add(Double.Parse(clsAccountReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
					clsViewItem.SubItems.Add(Double.Parse(clsAccountReader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
					clsViewItem.SubItems.Add(Double.Parse(clsAccountReader["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
				}
			}

			frmSellDef.lblLastBalance.Visible = true;
			frmSellDef.lblBalance.Visible = true;
			frmSellDef.txtLastBalance.Visible = true;
			frmSellDef.txtBalance.Visible = true;

			// The amount is typed directly into txtAmount, so the preset-amount combo is hidden.
			// The amount unit here is Units2, while the list columns use Units9.
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = true;
			frmSellDef.txtMoney.Enabled = true;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
		}

		/// <summary>
		/// The check depends on the card kind. A new card (kind 0) is accepted only if the user has
		/// no enabled account under these meter ids. A user card (kind 1) is accepted only if its
		/// meter number equals AC_MeterNo of that account. Any other kind is refused.
		/// </summary>
		public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());
			string strField = "AC_MeterNo";

			if (clsCardEntity.m_iCardKind == 0)
			{
				// A match here means the user already has an enabled account for this meter type,
				// so a new card is refused.
				if (m_clsDbOperate.CheckRecord(
					new string[] {"UserInfo", "Account", "Price", "AccountKind"}, 
					new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"}, 
					new string[] {"=", "=", "=", " in ", "=", "="}, 
					new string[] {"AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserId.ToString(), "1"}, 
					new string[] {"and", "and", "and", "and", "and", ""})) 
				{
					return false;
				}
				return true;
			}
			else if (clsCardEntity.m_iCardKind == 1)
			{
				// The value is looked up with the same join as for new cards, with "-1" as the
				// last argument, and is parsed as an integer before the comparison.
				int iMeterNo = Int32.Parse(m_clsDbOperate.GetFieldValue(
					new string[] {"UserInfo", "Account", "Price", "AccountKind"}, 
					strField, 
					new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"}, 
					new string[] {"=", "=", "=", " in ", "=", "="}, 
					new string[] {"AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserId.ToString(), "1"}, 
					new string[] {"and", "and", "and", "and", "and", ""}, 
					"-1"));

				if (clsCardEntity.m_iMeterNo != iMeterNo)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rejects a comma or a dot at any position before the last character of the trimmed text.
		/// With num = 0, the bound i - num - 1 is the last index. For example, "100.5" has length 5
		/// and the dot at 3 &lt; 4, so it is rejected. In "100." the dot is at 3, which is not &lt;
		/// 3, so it passes.
		/// </summary>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			int num=0;
			int i=frmSellDef.txtAmount.Text.Trim().Length;
			if (frmSellDef.txtAmount.Text.IndexOf(',') < i - num - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtAmount.Text.IndexOf('.') < i - num - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), 
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// The kind's AK_Limit_Amount is found by the account-kind name from the combo. The
			// typed amount must not exceed it, and the message shows that limit.
			double dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",
				m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			if(Double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(),
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the user card (kind 1) written during a sale. Each system parameter is looked up
		/// separately from AccountKind by the kind name on the form.
		/// </summary>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			CardEntity clsCardEntity = new CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;	// 用户卡
			clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", 
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", 
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", 
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", 
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStrongPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt", 
				"AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			// The charge amount and saving number go into the meter-parameter block chosen by
			// AK_Block. A block outside 1 to 3 leaves all three blocks unset.
			if (clsCardEntity.m_iOperateBlock == 1)
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			}
			else if (clsCardEntity.m_iOperateBlock == 2)
			{
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			}
			else if (clsCardEntity.m_iOperateBlock == 3)
			{
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			}
			// The meter kind is 0 on this sale card, while GetCardEntity for the card form sets 3.
			clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;
			return clsCardEntity;
		}

		/// <summary>
		/// An existing enabled account for this meter type keeps its meter number. Otherwise a new
		/// number is built from a random starting point.
		/// </summary>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			int iUserId = Int32.Parse(frmSellDef.txtUserId.Text.Trim());

			using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord(
				new string[] {"UserInfo", "Account", "Price", "AccountKind"}, 
				new string[] {"*"}, 
				new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"}, 
				new string[] {"=", "=", "=", " in ", "=", "="}, 
				new string[] {"AC_UserId", "P_Id", "AK_Id", "(54,55,56,57)", iUserId.ToString(), "1"}, 
				new string[] {"and", "and", "and", "and", "and", ""}, 
				"order by U_Id"))
			{
				if (clsDataReader.Read())
				{
					return (int)(clsDataReader["AC_MeterNo"]);
				}
			}
			// rnd.Next(25) returns 0 to 24, so iMin is a multiple of 2000 from 0 to 48000. That
			// value is passed to GetMaxValue, and 1 is added to the result. For example, a draw of
			// 3 gives iMin = 6000.
			Random rnd = new Random();
			int iMin = rnd.Next(25)*2000;
			return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iMin) + 1;
		}

		/// <summary>
		/// The card balance is the amount typed on the sell form. It is parsed as-is, so CheckText
		/// should already have accepted it.
		/// </summary>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			return Double.Parse(frmSellDef.txtAmount.Text.Trim());
		}
		/// <summary>
		/// Builds the account state after a card has been read. The user is found by the card's
		/// meter number, and the account and price ids come from the user plus the kind. The stored
		/// Account row then fills in the values, and finally the card's block for this kind
		/// overrides them when the meter has reported back.
		/// </summary>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			AccountEntity clsAccountEntity = new AccountEntity();
			int iBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", 
				iAccKindId.ToString(), "-1"));

			// Only enabled accounts are matched. With no match, UserId becomes -1, and the lookups
			// below then use that value in their filter.
			using (DbDataReader clsDbOperate = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", 
				clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
			{
				if (clsDbOperate.Read())
				{
					clsAccountEntity.UserId = Int32.Parse(clsDbOperate["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId = -1;
				}
			}
			clsAccountEntity.Id = Int32.Parse(m_clsDbOperate.GetFieldValue(
				new string[] {"UserInfo", "Account", "Price"}, 
				"AC_Id", 
				new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"}, 
				new string[] {"=", "=", "=", "=", "="}, 
				new string[] {"AC_UserId", "P_Id", iAccKindId.ToString(), 
								 clsAccountEntity.UserId.ToString(), "1"}, 
				new string[] {"and", "and", "and", "and", ""}, 
				"-1"))	;
			clsAccountEntity.PriceId = Int32.Parse(m_clsDbOperate.GetFieldValue(
				new string[] {"UserInfo", "Account", "Price"}, 
				"P_Id", 
				new string[] {"U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled"}, 
				new string[] {"=", "=", "=", "=", "="}, 
				new string[] {"AC_UserId", "P_Id", iAccKindId.ToString(), 
								 clsAccountEntity.UserId.ToString(), "1"}, 
				new string[] {"and", "and", "and", "and", ""}, 
				"-1"));
			clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;
			// Loads the stored values from the Account row. If AC_Id was not found, the reader
			// returns no row and these fields keep their defaults.
			using (DbDataReader clsDataReader = m_clsDbOperate.GetRecord("Account", "*", 
				"AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
			{
				if (clsDataReader.Read())
				{
					clsAccountEntity.MotStatus = (int)clsDataReader["AC_MotStatus"];
					clsAccountEntity.LeaveAmount = Double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
					clsAccountEntity.ChargeAmount = Double.Parse(clsDataReader["AC_ChargeAmount"].ToString());
					clsAccountEntity.TotalAmount = Double.Parse(clsDataReader["AC_TotalAmount"].ToString());
					clsAccountEntity.OverflatAmount = Double.Parse(clsDataReader["AC_OverflatAmount"].ToString());
					clsAccountEntity.Enabled = (int)clsDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode = Double.Parse(clsDataReader["AC_StartCode"].ToString());
				}
			}

			// When the block's return flag is 1, the meter has written its readings onto the card.
			// Those readings replace the stored values, and CardLeave drops to 0. Otherwise the
			// amount written at sale time is still on the card and becomes CardLeave. A block
			// outside 1 to 3 leaves BrushFlag and CardLeave unset.
			if (iBlock == 1)
			{
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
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
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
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
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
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

			return clsAccountEntity;
		}
		#endregion

		#region 读表卡
		/// <summary>
		/// The six entries are added in a fixed order, and GetCardEntity's switch turns the
		/// selected index into a card code by that order. Adding, removing or reordering entries
		/// changes which card gets written.
		/// </summary>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			base.SetViewForm(frmCardDef);
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
			if (frmCardDef.cboCardKind.Items.Count > 0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Builds a service card from the form. System parameters are looked up by the account
		/// kind's id rather than its name, and unlike the sale card this also includes
		/// AK_StoredAmount.
		/// </summary>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity = new CardEntity();
			int iAccountKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block",
				"AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
				"AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount",
				"AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount",
				"AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
				"AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStrongPrompt = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt",
				"AK_Id", "=", iAccountKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind = 3;

			// The date comes from dtpDate and the time of day from dtpTime. These are two separate
			// pickers.
			clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

			// Combo indexes 0 to 5 map to card codes 0, 2, 3, 6, 7 and 12, the same codes FillView
			// handles. Code 1, the user card, is not offered here. With nothing selected (index
			// -1), the code is -1.
			switch (frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0:
					clsCardEntity.m_iCardKind = 0;	// 新卡
					break;
				case 1:
					clsCardEntity.m_iCardKind = 2;	// 设置卡
					break;
				case 2:
					clsCardEntity.m_iCardKind = 3;	// 清零卡
					break;
				case 3:
					clsCardEntity.m_iCardKind = 6;	// 充值卡
					break;
				case 4:
					clsCardEntity.m_iCardKind = 7;	// 调时卡
					break;
				case 5:
					clsCardEntity.m_iCardKind = 12;	// 查询卡
					break;
				default:
					clsCardEntity.m_iCardKind = -1;
					break;
			}
			return clsCardEntity;
		}

		/// <summary>
		/// Clears the info list and shows what was read from a card. The first row always names the
		/// card kind, and the rows after it depend on the code in m_iCardKind. Codes not listed
		/// fall through to the unknown-card row.
		/// </summary>
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			frmCardDef.lstvCardInfo.Items.Clear();

			ListViewItem clsLstvItem;

			switch (clsCardEntity.m_iCardKind)
			{
				case 0:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
				case 1:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				case 2:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					// The system code is zero-padded to four digits, so 781 is shown as "0781".
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + 
						m_clsIniFile.ReadFile("Units", "Units2").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") +
						m_clsIniFile.ReadFile("Units", "Units2").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") +
						m_clsIniFile.ReadFile("Units", "Units2").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") +
						m_clsIniFile.ReadFile("Units", "Units2").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
					// The block is shown as its plain number, 1 to 3, without a unit.
					clsLstvItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
					break;
				case 3:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 6:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 7:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					// The time card shows each part of the date and time as its own row, labelled
					// from Units21 to Units26.
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				case 12:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
					clsLstvItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
					// Details are shown only when the meter has set the query flag. With a flag of
					// 0, only the kind, system code and flag rows appear.
					if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
					{
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile
							("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile
							("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile
							("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
						// The saving number is shown as a plain integer, while the amounts are
						// rounded with "F0" and given the Units2 unit.
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") +
							m_clsIniFile.ReadFile("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") +
							m_clsIniFile.ReadFile("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") +
							m_clsIniFile.ReadFile("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
						clsLstvItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") +
							m_clsIniFile.ReadFile("Units", "Units2").Trim());
						clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim());
						clsLstvItem.SubItems.Add(AccountEntityCtr.MotFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
					}
					break;
				default:
					clsLstvItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					clsLstvItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
			}
		}
		#endregion
		#region 工具类成员

		/// <summary>
		/// 获取金额单位
		/// </summary>
		public override string GetUnits() 
		{
			// Units9 is the same key this class uses for the account amount labels and the list
			// columns.
			return m_clsIniFile.ReadFile("Units", "Units9").Trim();
		}

		/// <summary>
		/// 组装金额值
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			// Amounts for this meter type are whole numbers, so 1234.7 is returned as "1235".
			return dValue.ToString("F0");
		}

		#endregion
	}
}
