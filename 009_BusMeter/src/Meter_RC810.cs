/*
 * Adapts the shared meter screens to one meter model that groups its account kinds by the
 * AK_MeterId set (31,32,33,34,35). It covers four windows: price plans, account kinds, card
 * selling and card making. Each window's base hooks are overridden to hide unused controls, fill
 * lists from the ini text file, and check input before anything is saved. When a card is sold, the
 * user's enabled account is looked up, a card entity is filled from the AccountKind and Price
 * rows, and readings from a returned card are folded back into an account entity. The database
 * queries here pass their conditions as parallel arrays, where each index is one condition and
 * strOperator1 holds the word that joins it to the next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bus.Entity;
using App.View;

namespace Bus.Meter
{
	#region Meter_RC810
	/// <summary>
	/// Sealed meter model that overrides each window hook of Meter_Base, using the inherited
	/// m_clsIniFile for captions and messages and m_clsDbOperate for queries.
	/// </summary>
	public sealed class Meter_RC810 : Meter_Base
	{
		#region 定价格方案窗口
		/// <summary>
		/// 设置价格方案窗口界面
		/// </summary>
		/// <param name="frmPriceDef">价格方案窗口</param>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			// This model uses a single price, so the level and second-price groups are hidden and
			// the layout below is rebuilt around the first price group.
			frmPriceDef.grpEleLevel.Visible = false;
			frmPriceDef.grpPrice2.Visible = false;

			frmPriceDef.grpDate.Visible = true;
			// Only the close-date picker is hidden; CheckText still reads dtpOpen, dtpBegin and
			// dtpEnd, so those must stay on the form.
			frmPriceDef.lblClose.Visible = false;
			frmPriceDef.dtClose.Visible = false;
			frmPriceDef.lblBegin.Text = m_clsIniFile.ReadFile("Price", "P_BeginDate").Trim();
			// The same Units17 caption is used for all four unit labels, so every price field
			// shows one unit.
			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();

			// Fixed Y positions (50, 300, 460) close the gap left by the hidden groups; the X
			// positions are kept from the designer.
			frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 50);
			frmPriceDef.grpDate.Location = new Point(frmPriceDef.grpDate.Location.X, 300);
			frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 460);
			frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 460);

			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			// The price-length combo is hidden but still set to its first entry, so code that
			// reads its selection gets index 0 and not -1.
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		/// <summary>
		/// 检测参数设置窗口的相关控件值是否符合规则
		/// </summary>
		/// <returns>符合返回true，反之false</returns>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// Price1 must be at most 999.999, the largest value that fits the three decimals
			// FormatEntity keeps; for example 1000 is rejected and 999.999 passes.
			if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// Each of the three date pickers must have a year between 2000 and 2099 inclusive;
			// checks run in order and stop at the first failure, showing the bound after the
			// message text.
			if (frmPriceDef.dtpOpen.Value.Year < 2000)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmPriceDef.dtpOpen.Value.Year > 2099)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmPriceDef.dtpBegin.Value.Year < 2000)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmPriceDef.dtpBegin.Value.Year > 2099)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmPriceDef.dtpEnd.Value.Year < 2000)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message11") + "2000", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmPriceDef.dtpEnd.Value.Year > 2099)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message12") + "2099", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// Only the date parts are compared, so times of day are ignored; the open date must
			// satisfy begin <= open <= end, so open equal to begin or end is accepted.
			if (frmPriceDef.dtpOpen.Value.Date > frmPriceDef.dtpEnd.Value.Date || frmPriceDef.dtpOpen.Value.Date < frmPriceDef.dtpBegin.Value.Date)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 格式化价格实体
		/// </summary>
		/// <param name="clsPrice">价格实体</param>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Rounds each price value to three decimals by formatting and parsing again, e.g.
			// 1.23456 becomes "1.235" and then 1.235; the entity is passed by ref so the caller
			// sees the rounded values.
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
		}

		/// <summary>
		/// 价格方案窗口输入验证，只能输入数值
		/// </summary>
		/// <param name="frmPriceDef">价格方案窗口</param>
		/// <param name="txtTextBox">文本框对象</param>
		/// <returns>能返回true，反之false</returns>
		public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			// A false result refuses the key for Base1, Other1 or Other2 whenever the inherited
			// CheckBit, given 3, reports true; any other text box, including Price1, always gets
			// true here.
			if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
			{
				return false;
			}
			if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
			{
				return false;
			}
			if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 3))
			{
				return false;
			}
			return true;
		}
		#endregion

		#region 定账户种类窗口
		/// <summary>
		/// 设置账户种类窗口界面
		/// </summary>
		/// <param name="frmAccountDef">账户种类窗口</param>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			// The base setup runs first and the lines below then override its captions and enabled
			// states for this model.
			base.SetViewForm(frmAccountDef);
			// The meter-number combo is emptied and, further down, hidden, since GetSubMeterNo
			// reports no sub-meters for this model.
			frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboBlock.Items.Clear();
			// Exactly four block choices are listed; their position plus one is the AK_Block value
			// stored and checked in CheckText, so the order of Num1..Num4 matters.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num4").Trim());

			// Reads the first account kind of this meter set, ordered by AK_Id, so every kind in
			// the set is shown the password of the lowest-id kind.
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(31,32,33,34,35)", "order by AK_Id"))
			{
				if (dbRead.Read())
				{
					// An existing password is shown as eight zero-padded digits (1234 becomes
					// "00001234"), masked and locked so it cannot be changed for later kinds of
					// the set.
					frmAccountDef.txtSysPsw.Text = ((int)dbRead["AK_SysPsw"]).ToString("D8").Trim();
					frmAccountDef.txtSysPsw.PasswordChar = '*';
					frmAccountDef.txtSysPsw.Enabled = false;
				}
				else
				{
					// When no kind of this set exists yet, a default password is shown in clear
					// text and left editable so the first kind can set it.
					frmAccountDef.txtSysPsw.Text = "87654321";
					frmAccountDef.txtSysPsw.PasswordChar = '\0';
					frmAccountDef.txtSysPsw.Enabled = true;
				}
			}

			// Defaults are filled only when txtId does not match an existing AK_Id, that is for a
			// new account kind; editing an existing one keeps its loaded values.
			if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboBlock.SelectedIndex = 0;
				frmAccountDef.txtLimitAmount.Text = "255";
				frmAccountDef.txtSysCode.Text = "7781";
				// A new kind's name defaults to the text of the meter-kind combo.
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}

			// The block is locked here; for a new kind the first block is preselected above, and
			// CheckText refuses a block that another kind of this set already uses.
			frmAccountDef.cboBlock.Enabled = false;

			// All four editable amounts share the Units8 caption and the 0..255 range checked in
			// CheckText; the strong-prompt and level fields are disabled and max-amount is hidden.
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
			frmAccountDef.txtOverFlat.Enabled = true;
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
			frmAccountDef.txtStrongPrompt.Enabled = false;
			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.Enabled = false;
			frmAccountDef.lblMaxAmount.Visible = false;
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;
			frmAccountDef.txtSysCode.Enabled = true;
			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
		}

		/// <summary>
		/// 获取表的分表数量
		/// </summary>
		/// <returns>表的分表数量</returns>
		public override int GetSubMeterNo()
		{
			return 0;
		}

		/// <summary>
		/// 检测账户设置窗口的相关控件值是否符合规则
		/// </summary>
		/// <returns>符合返回true，反之false</returns>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			//账户块
			string[] strTable = new string[1] { "AccountKind" };
			// Parallel arrays form the condition "AK_MeterId in (31,32,33,34,35) and AK_Block =
			// selected index + 1"; for example index 0 checks block "1".
			string[] strColumn = new string[2] { "AK_MeterId", "AK_Block" };
			string[] strValue = new string[2] { "(31,32,33,34,35)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
			string[] strOperator1 = new string[2] { "and", "" };
			string[] strOperator = new string[2] { " in ", "=" };
			// The block check applies only to new kinds (txtId not found), so saving an existing
			// kind is not refused for its own block.
			if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				if (m_clsDbOperate.CheckRecord(strTable, strColumn, strOperator, strValue, strOperator1))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}

			// Each amount must be at most 255; the text is parsed as double, and decimals are
			// removed later by FormatEntity.
			if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 255)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 255)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 255)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (double.Parse(frmAccountDef.txtOverFlat.Text) > 255)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// The empty check comes before the length check so an empty password gets its own
			// message; otherwise exactly eight characters are needed, matching the D8 form shown
			// by SetViewForm.
			if (frmAccountDef.txtSysPsw.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			if (frmAccountDef.txtSysPsw.Text.Length != 8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 格式化账户种类实体
		/// </summary>
		/// <param name="clsAccountKind">账户种类实体</param>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// F0 rounds to a whole number by formatting and parsing again, e.g. 12.6 becomes "13"
			// and then 13, so the saved amounts are integers in 0..255.
			clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
			clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}

		/// <summary>
		/// 账户种类窗口输入验证，只能输入数值
		/// </summary>
		/// <param name="frmAccountDef">账户种类窗口</param>
		/// <param name="txtTextBox">文本框对象</param>
		/// <returns>能返回true，反之false</returns>
		public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			// Same rule as the price window, but the four account amounts are checked with
			// CheckBit given 0, which matches the whole numbers FormatEntity keeps.
			if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
			{
				return false;
			}
			if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
			{
				return false;
			}
			if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
			{
				return false;
			}
			if (frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
			{
				return false;
			}
			return true;
		}
		#endregion

		#region 卡控制窗口
		/// <summary>
		/// 设置窗口界面
		/// </summary>
		/// <param name="frmSellDef">发卡控制窗口</param>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// ListView.Clear removes both the items and the columns, so the twelve columns are
			// rebuilt each time the view is set.
			base.SetFormView(frmSellDef);
			frmSellDef.lstvAccount.Clear();
			// txtUserId must hold an integer, otherwise int.Parse throws before the list is built.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			// The columns are added in the same order as the sub-items added below; changing one
			// order without the other misplaces the values.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OpenDate").Trim(), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BeginDate").Trim(), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate").Trim(), 150);

			string[] strColumn = new string[1] { "*" };
			string[] strTable = new string[3] { "UserInfo", "Account", "Price" };
			string[] strCoulmns = new string[5] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
			// The conditions read U_Id = AC_UserId and AC_PriceId = P_Id and P_AccKindId = chosen
			// kind and U_Id = user and AC_Enabled = 1; the first two act as joins because their
			// values are column names.
			string[] strValue = new string[5] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
			string[] strOperator1 = new string[5] { "and", "and", "and", "and", "" };
			string[] strOperator = new string[5] { "=", "=", "=", "=", "=" };
			string strOrder = "order by U_Id";
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord(strTable, strColumn, strCoulmns, strOperator, strValue, strOperator1, strOrder))
			{
				// Only the first row is read, so at most one account line is shown for the user
				// and kind.
				if (dbRead.Read())
				{
					ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dbRead["AC_BrushFlag"]).Trim());
					// The raw brush flag is kept in Tag, while the text shows the name from
					// BrushFlagToName.
					item.Tag = (int)dbRead["AC_BrushFlag"];
					// Card balance is shown with two decimals, the meter number as eight
					// zero-padded digits (e.g. 123 as "00000123"), and the amounts as whole
					// numbers.
					item.SubItems.Add(double.Parse(dbRead["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
					item.SubItems.Add(int.Parse(dbRead["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
					item.SubItems.Add(double.Parse(dbRead["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
					item.SubItems.Add(double.Parse(dbRead["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
					item.SubItems.Add(double.Parse(dbRead["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
					item.SubItems.Add(double.Parse(dbRead["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
					item.SubItems.Add(AccountEntityCtr.ElectricToName((int)dbRead["AC_Electric"]).Trim());
					item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)dbRead["AC_MotStatus"]).Trim());
					item.SubItems.Add(DateTime.Parse(dbRead["AC_OpenDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
					item.SubItems.Add(DateTime.Parse(dbRead["AC_BeginDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
					item.SubItems.Add(DateTime.Parse(dbRead["AC_EndDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
				}
			}

			// Amounts are typed straight into txtAmount in Units8; the money box is disabled and
			// the amount combo hidden.
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = true;
			frmSellDef.txtMoney.Enabled = false;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
		}

		/// <summary>
		/// 检测是否能制作新卡
		/// </summary>
		/// <param name="clsCardEntity">卡实体</param>
		/// <returns>能返回true，反之false</returns>
		public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			// Reuses the account join of SetFormView, adding AccountKind so that only accounts
			// whose kind belongs to this meter set are counted.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			// Passed as the field to read from the joined rows, so the lookup below returns the
			// user's AC_MeterNo.
			string strOrder = "AC_MeterNo";
			string[] strTable = new string[4] { "UserInfo", "Account", "Price", "AccountKind" };
			string[] strCoulmns = new string[6] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
			string[] strValue = new string[6] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" };
			string[] strOperator = new string[6] { "=", "=", "=", " in ", "=", "=" };
			string[] strOperator1 = new string[6] { "and", "and", "and", "and", "and", "" };
			// Card kind 0 may be made only when the user has no enabled account of this meter set
			// yet.
			if (clsCardEntity.m_iCardKind == 0)
			{
				if (m_clsDbOperate.CheckRecord(strTable, strCoulmns, strOperator, strValue, strOperator1))
				{
					return false;
				}
				return true;
			}
			else if (clsCardEntity.m_iCardKind == 1)
			{
				// Card kind 1 passes only when its meter number equals the user's AC_MeterNo; "-1"
				// is given as the last argument of the lookup, as in the other lookups here.
				if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(strTable, strOrder, strCoulmns, strOperator, strValue, strOperator1, "-1")))
				{
					return false;
				}
				return true;
			}
			// Any card kind other than 0 or 1 is refused.
			return false;
		}

		/// <summary>
		/// 检测发卡窗口的相关控件值是否符合规则
		/// </summary>
		/// <param name="frmSellDef">发卡窗口</param>
		/// <returns>符合返回true，反之false</returns>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// With iIndexMax at 0 the separator tests below reject ',' or '.' anywhere but the
			// last character; e.g. "12.5" has '.' at 2, which is < 4 - 0 - 1 = 3, so it is
			// refused, while "12." passes.
			int iIndexMax = 0;
			int iLength = frmSellDef.txtAmount.Text.Trim().Length;
			if (frmSellDef.txtAmount.Text.IndexOf(',') < iLength - iIndexMax - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			else if (frmSellDef.txtAmount.Text.IndexOf('.') < iLength - iIndexMax - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			else
			{
				// The limit is read from the AK_LimitAmount of the account kind chosen by name;
				// the name goes through ToDbString before it is put into the query.
				double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
				// An amount above the limit is refused and the limit is shown; an amount equal to
				// it passes.
				if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 获卡实体
		/// </summary>
		/// <param name="clsDetailEntity">钱款实体</param>
		/// <returns>卡实体</returns>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			// Builds a kind-1 card for the given meter number, taking the system settings from the
			// AccountKind row and the dates from the Price row chosen on the form.
			CardEntity clsCardEntity = new CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;
			// The block and password come from the AccountKind row found by the combo's name, so
			// two kinds with the same name would be ambiguous here.
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;
			// The new-card flag, amount and saving number come from the detail entity.
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

			// The order value is read from the Price row found by P_Name, while the dates below
			// come from the row found by id via PriceEntityCtr.NameToId.
			clsCardEntity.m_clsSystemPara.m_iOrder = int.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Order", "P_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));

			int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
			// When no Price row matches, the date fields keep whatever defaults the new CardEntity
			// holds.
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
			{
				if (dbRead.Read())
				{
					clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(dbRead["P_OpenDate"].ToString().Trim());
					clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(dbRead["P_BeginDate"].ToString().Trim());
					clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(dbRead["P_EndDate"].ToString().Trim());
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// 计算卡余额
		/// </summary>
		/// <returns>卡余额</returns>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The card balance is simply the typed amount; CheckText has already checked it
			// against the limit.
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// 获取当前账户的表号
		/// </summary>
		/// <returns>表号</returns>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			// Uses the same joined query as CheckNewCard to find the meter number of the user's
			// enabled account in this meter set.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			string[] strColumn = new string[1] { "*" };
			string[] strTable = new string[4] { "UserInfo", "Account", "Price", "AccountKind" };
			string[] strCoulmns = new string[6] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" };
			string[] strValue = new string[6] { "AC_UserId", "P_Id", "AK_Id", "(31,32,33,34,35)", iUserId.ToString(), "1" };
			string[] strOperator = new string[6] { "=", "=", "=", " in ", "=", "=" };
			string[] strOperator1 = new string[6] { "and", "and", "and", "and", "and", "" };
			string strOrder = "order by U_Id";
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord(strTable, strColumn, strCoulmns, strOperator, strValue, strOperator1, strOrder))
			{
				if (dbRead.Read())
				{
					// An existing account keeps its meter number, so a re-issued card gets the
					// same number.
					int iMeterNo = (int)dbRead["AC_MeterNo"];
					return iMeterNo;
				}
			}
			// With no account yet, Random.Next(25) gives 0..24, so iRandNo is a multiple of 2000
			// from 0 to 48000; the value GetMaxValue returns for AC_MeterNo with it, plus one,
			// becomes the new meter number.
			Random random = new Random();
			int iRandNo = random.Next(25) * 2000;
			return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iRandNo) + 1;
		}

		/// <summary>
		/// 返回账户实体
		/// </summary>
		/// <param name="clsCardEntity">卡实体</param>
		/// <returns>账户实体</returns>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			AccountEntity clsAccount = new AccountEntity();

			int iMeterNo = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));

			// The account owner is found from the meter number on the card, among enabled accounts
			// only; UserId is -1 when no account has that number.
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
			{
				if (dbRead.Read())
				{
					clsAccount.UserId = int.Parse(dbRead["AC_UserId"].ToString());
				}
				else
				{
					clsAccount.UserId = -1;
				}
			}

			string[] strTable = new string[3] { "UserInfo", "Account", "Price" };
			string[] strColumn = new string[5] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
			// The same three-table join as SetFormView, here with the user found above and the
			// given account kind, yields the account id and price id.
			string[] strValue = new string[5] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" };
			string[] strOperator1 = new string[5] { "and", "and", "and", "and", "" };
			string[] strOperator = new string[5] { "=", "=", "=", "=", "=" };

			clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_Id", strColumn, strOperator, strValue, strOperator1, "-1"));
			clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id", strColumn, strOperator, strValue, strOperator1, "-1"));
			clsAccount.MeterNo = clsCardEntity.m_iMeterNo;

			// Loads the stored balances and meter data of that account so that fields the card
			// does not carry keep their database values.
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
			{
				if (dbRead.Read())
				{
					clsAccount.Electric = (int)dbRead["AC_Electric"];
					clsAccount.MotStatus = (int)dbRead["AC_MotStatus"];
					clsAccount.LeaveAmount = double.Parse(dbRead["AC_LeaveAmount"].ToString());
					clsAccount.TotalAmount = double.Parse(dbRead["AC_TotalAmount"].ToString());
					clsAccount.ChargeAmount = double.Parse(dbRead["AC_ChargeAmount"].ToString());
					clsAccount.OverflatAmount = double.Parse(dbRead["AC_OverflatAmount"].ToString());
					clsAccount.Enabled = (int)dbRead["AC_Enabled"];
					clsAccount.MeterSn = dbRead["AC_MeterSn"].ToString().Trim();
					clsAccount.StartCode = double.Parse(dbRead["AC_StartCode"].ToString());
				}
			}
			// The card's return flag decides whether the readings on the card replace the stored
			// ones.
			clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			clsAccount.OpenDate = clsCardEntity.m_clsDatePara.m_dtOpenDate;
			clsAccount.BeginDate = clsCardEntity.m_clsDatePara.m_dtBeginDate;
			clsAccount.EndDate = clsCardEntity.m_clsDatePara.m_dtEndDate;
			// For flag 1 the meter readings on the card overwrite the stored electric, motor and
			// amount values, and the card balance is set to 0.
			if (clsAccount.BrushFlag == 1)
			{
				clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
				clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
				clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				clsAccount.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccount.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
				clsAccount.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
				clsAccount.CardLeave = 0;
			}
			else
			{
				// Otherwise the stored readings are kept and the card balance is the amount
				// written to the card.
				clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
			}
			return clsAccount;
		}

		/// <summary>
		/// 计算消费金额
		/// </summary>
		/// <param name="dSquare">表底差额</param>
		/// <param name="dAmount">吨数</param>
		/// <param name="dPrice">单价</param>
		/// <returns>消费金额</returns>
		public override double GetMoney(double dSquare, double dAmount, double dPrice)
		{
			// Plain product of the three inputs, e.g. 2 * 3 * 1.5 = 9.
			return dSquare * dAmount * dPrice;
		}
		#endregion

		#region 定制卡窗口
		/// <summary>
		/// 设置窗口界面
		/// </summary>
		/// <param name="frmCardDef">制卡窗口</param>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// After the base setup, the price-kind controls are shown and the card list is moved
			// down 25 pixels to make room for them.
			base.SetViewForm(frmCardDef);

			frmCardDef.lblPriceKind.Visible = true;
			frmCardDef.cboPriceKind.Visible = true;
			frmCardDef.lstvCardInfo.Location = new Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

			// The five card kinds are added in a fixed order, and the switch in GetCardEntity maps
			// each position to a card-kind code, so the two must change together.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
			if (frmCardDef.cboCardKind.Items.Count > 0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}

			// The price combo lists the P_Name of every price plan of the window's account kind,
			// ordered by P_Id.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			frmCardDef.cboPriceKind.Items.Clear();
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
			{
				while (dbRead.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(dbRead["P_Name"].ToString().Trim());
				}
			}
		}

		/// <summary>
		/// 检测制卡窗口的相关控件值是否符合规则
		/// </summary>
		/// <returns>符合返回true，反之false</returns>
		public override bool CheckText(frmCardDef frmCardDef)
		{
			// Index 1, the SetCard entry, needs a price plan because its card carries the plan's
			// dates; other kinds pass without one.
			if (frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 更新卡实体的操作块和表种类
		/// </summary>
		/// <param name="clsCardEntity">卡实体</param>
		public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
		{
			// Only the block, read from the AccountKind row of the window's kind, and meter kind 0
			// are refreshed; the rest of the card entity is left as passed in.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;
		}

		/// <summary>
		/// 获取卡实体
		/// </summary>
		/// <param name="frmCardDef">制卡窗口</param>
		/// <returns>卡实体</returns>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity = new CardEntity();
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

			// All system settings are read from the AccountKind row of the window's account kind,
			// one lookup per field.
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;
			// The date comes from dtpDate and the time of day from dtpTime, each split into
			// separate fields.
			clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;


			// Maps the combo position to a card-kind code: 0→0, 1→2, 2→3, 3→6, 4→7, and -1 for no
			// selection or any other index.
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
					clsCardEntity.m_iCardKind = 6;
					break;
				case 4:
					clsCardEntity.m_iCardKind = 7;
					break;
				default:
					clsCardEntity.m_iCardKind = -1;
					break;
			}

			// With no price text, iPriceId stays -1, and the query below is made with P_Id = -1.
			int iPriceId = -1;
			if (frmCardDef.cboPriceKind.Text.Trim().Length > 0)
			{
				iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
			}
			using (System.Data.Common.DbDataReader dbRead = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
			{
				if (dbRead.Read())
				{
					clsCardEntity.m_clsDatePara.m_dtBeginDate = DateTime.Parse(dbRead["P_BeginDate"].ToString().Trim());
					clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(dbRead["P_OpenDate"].ToString().Trim());
					clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(dbRead["P_EndDate"].ToString().Trim());
				}
			}

			return clsCardEntity;
		}

		/// <summary>
		/// 填充视图控件
		/// </summary>
		/// <param name="frmCardDef">发卡窗口</param>
		/// <param name="clsCardEntity">卡实体</param>
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			// Rebuilds the info list from scratch for the card kind, showing a caption and value
			// per row.
			frmCardDef.lstvCardInfo.Items.Clear();
			ListViewItem item;
			switch (clsCardEntity.m_iCardKind)
			{
				case 0:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
				// Kind 1, the user card, is not offered in the combo but is the kind built by the
				// selling window's GetCardEntity.
				case 1:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				// The setting card shows the system values and the three plan dates; the stored
				// amount uses one decimal while the others are whole numbers.
				case 2:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
					item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units8").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_BeginDate").Trim());
					item.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtBeginDate.ToString("yyyy-MM-dd").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_OpenDate").Trim());
					item.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtOpenDate.ToString("yyyy-MM-dd").Trim());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_EndDate").Trim());
					item.SubItems.Add(clsCardEntity.m_clsDatePara.m_dtEndDate.ToString("yyyy-MM-dd").Trim());
					break;
				case 3:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
					break;
				case 6:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
					break;
				// The time card lists year, month, day, hour, minute and second as separate rows,
				// using the Units21..Units26 captions.
				case 7:

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
					item.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				// Any other code, such as -1 from an unmatched combo index, is shown as an unknown
				// card.
				default:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
			}
		}
		#endregion

		#region 单位处理
		/// <summary>
		/// 获取表使用的用计量单位
		/// </summary>
		/// <returns>单位</returns>
		public override string GetUnits()
		{
			// The unit caption is read from the Units3 entry of the ini file each time it is
			// called.
			return m_clsIniFile.ReadFile("Units", "Units3").Trim();
		}

		/// <summary>
		/// 格式化金额
		/// </summary>
		/// <param name="dValue">数值</param>
		/// <returns>格式化后的金额</returns>
		public override string FormatAmount(double dValue)
		{
			// Amounts are formatted with one decimal, e.g. 12.34 becomes "12.3" and 5 becomes
			// "5.0".
			return dValue.ToString("F1");
		}
		#endregion
	}
	#endregion
}
