/*
 * Adapts the shared price, account-kind, sales and card-writer forms to one card-meter family, and
 * converts between form values, database rows and card records for it. The overrides come in
 * groups, one group per form. SetViewForm and SetFormView shape the controls, CheckInputKey and
 * CheckText gate input, FormatEntity rounds values to two decimals, and the Get… methods build
 * CardEntity or AccountEntity objects. Amounts are held in units on forms and in the database, but
 * are multiplied by 100 on the card side and divided back when read. A kind's AK_Block (1–4) picks
 * which of the card's four meter parameter blocks is written or read, and the queries limit
 * AccountKind rows to one fixed AK_MeterId list.
 */
using System;
using System.Data;
using System.Data.Common;
using Brametia.DBServer;
using Brametia.Files;
using App.View;
using System.Windows.Forms;
using Bus.Entity;

namespace Bus.Meter
{
	public sealed class Meter_YA847 : Meter_Base	
	{
		#region 调价单据
		/// <summary>
		/// Lays the price form out for a single price. The second price, date and level groups are
		/// hidden, four unit labels share the Units12 text, the price group moves to y=100 and both
		/// buttons move to y=400.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible = false;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;

			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();;
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();;

			frmPriceDef.grpPrice1.Location= new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
			frmPriceDef.btnOk.Location= new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
			frmPriceDef.btnCancel.Location= new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);

			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			// The hidden price-length combo is still set to its first entry, so its selection is
			// index 0 even though the user cannot change it.
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		/// <summary>
		/// Only the upper bound of the first price is checked: 10000 is rejected and 9999.99
		/// passes. Text that is not a number makes double.Parse throw instead of returning false.
		/// </summary>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			if (double.Parse(frmPriceDef.txtPrice1.Text) > 9999.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"9999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rounds each price value to two decimals by formatting it with "F2" and parsing it back.
		/// For example, 3.456 becomes "3.46" and then 3.46. The entity is passed by ref and updated
		/// through that reference.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
		}

		/// <summary>
		/// Returns false only when the box is the base box or one of the two other-price boxes and
		/// CheckBit(txtTextBox, 2) holds. Any other box, the price box included, gets true here.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			if (frmPriceDef.txtBase1.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if (frmPriceDef.txtOther1.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if (frmPriceDef.txtOther2.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}

			return true;
		}
		#endregion

		#region 客户帐户
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			// The base setup runs first, so every assignment below overrides whatever it set on
			// the same controls.
			base.SetViewForm(frmAccountDef);

			frmAccountDef.cboMeterNum.Items.Clear();

			// The four block entries are added in this order, so SelectedIndex 0–3 maps to
			// AK_Block 1–4 in CheckText.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num3").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num4").Trim());

			//恢复保护域
			using (DbDataReader clsDataReader=m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId" ," in ", "(1,2,3,4,18,41,58,61)", "order by AK_Id"))
			{
				// Reads the first AccountKind of this meter family by AK_Id. If one exists, its
				// system password is shown as eight digits, masked and locked, so a new kind
				// reuses it; for example, 1234 shows as "00001234". If none exists yet, a fixed
				// default is shown unmasked and editable.
				if (clsDataReader.Read())
				{
					frmAccountDef.txtSysPsw.Text = ((int)clsDataReader["AK_SysPsw"]).ToString("D8").Trim();
					frmAccountDef.txtSysPsw.PasswordChar = '*';
					frmAccountDef.txtSysPsw.Enabled = false;
				}
				else
				{
					frmAccountDef.txtSysPsw.Text="87654321";
					frmAccountDef.txtSysPsw.PasswordChar ='\0';
					frmAccountDef.txtSysPsw.Enabled = true;
				}
			}

			//恢复水表系统参数
			if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				// An existing AK_Id means the kind is being edited, so its block is locked. A new
				// kind gets a default limit and system code and takes its name from the chosen
				// meter kind.
				frmAccountDef.cboBlock.Enabled=false;
			}
			else
			{
				frmAccountDef.cboBlock.Enabled=true;
				frmAccountDef.txtLimitAmount.Text="99.99";
				frmAccountDef.txtSysCode.Text="7781";

				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}

			// The amount fields use the Units2 label and stay editable, while the strong-prompt
			// and level fields are masked with '-' and disabled.
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtOverFlat.Enabled = true;
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled = false;
			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled = false;

			// The maximum-amount and meter-number controls are hidden, and the system code stays
			// editable.
			frmAccountDef.lblMaxAmount.Visible = false;
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;
			frmAccountDef.txtSysCode.Enabled = true;

			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
		}

		/// <summary>
		/// Runs the checks in order and stops at the first failure with a message. It checks block
		/// uniqueness for new kinds first, then the numeric limits, then the system code and
		/// password.
		/// </summary>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			// These query arrays select AccountKind rows whose AK_MeterId is in the family list
			// and whose AK_Block equals the chosen entry index plus one; for example, the third
			// entry gives AK_Block = 3.
			string[] asTableName={"AccountKind"}; 
			string[] asFieldName={"AK_MeterId", "AK_Block"};
			string[] asLogicFlag={" in ", "="};
			string[] asFieldValue={"(1,2,3,4,18,41,58,61)", (frmAccountDef.cboBlock.SelectedIndex+1).ToString()}; 
			string[] asPredFlag={"and",""}; 

			// Only a new kind, with no row for this AK_Id yet, is checked for a block clash, so
			// editing a kind never collides with its own row.
			if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				if (m_clsDbOperate.CheckRecord(asTableName, asFieldName, asLogicFlag, asFieldValue, asPredFlag))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"), 
						"", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Asterisk);
					return false;
				}
			}

			// The limit may be at most 99.99, and the stored, weak-prompt and over-flat amounts at
			// most 0.99 each. Each bound is appended to its message text.
			if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"99.99", 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}

			if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 0.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6") + "0.99", 
					"", MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}
			
			if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 0.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7") + "0.99", 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}
		
			if (double.Parse(frmAccountDef.txtOverFlat.Text) > 0.99)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8") + "0.99", 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}

			// Emptiness is tested before int.Parse, so an empty system code gets its own message.
			// 9999 is the largest accepted code, which fits the four-digit D4 display in FillView.
			if (frmAccountDef.txtSysCode.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"), 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}

			if (int.Parse(frmAccountDef.txtSysCode.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12") + "9999", 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}

			// The password must be non-empty and exactly eight characters, the same width as the
			// D8 format used when an existing password is loaded.
			if (frmAccountDef.txtSysPsw.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"), 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}

			if (frmAccountDef.txtSysPsw.Text.Length != 8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"), 
					"", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Uses the same F2 round trip as prices; for example, 0.987 becomes 0.99.
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F2")); 
			clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F2")); 
			clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F2")); 
			clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F2")); 
		}

		/// <summary>
		/// Only the four amount boxes are gated by CheckBit(txtTextBox, 2); every other box returns
		/// true.
		/// </summary>
		public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			if (frmAccountDef.txtLimitAmount.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if (frmAccountDef.txtStoredAmount.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if (frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}
			if (frmAccountDef.txtOverFlat.Name==txtTextBox.Name && this.CheckBit(txtTextBox,2))
			{
				return false;
			}

			return true;
		}
		#endregion

		#region 销售操作
		/// <summary>
		/// Builds the account list for the chosen user and kind on the sell form and switches input
		/// to a typed amount.
		/// </summary>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			base.SetFormView(frmSellDef);

			frmSellDef.lstvAccount.Clear();
			// txtUserId must hold an integer, otherwise int.Parse throws before any query runs.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAccountKind = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			// Eight columns are added, and their order must match the order of the subitems added
			// below.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(), 130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(), 100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(), 150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(), 80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_StallStatus").Trim(), 80);

			//选择帐户
			using (DbDataReader clsDataReader=m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price"}, 
									new string[]{"*"}, 
									new string[]{"U_Id", "AC_PriceId" , "P_AccKindId", "U_Id", "AC_Enabled"}, 
									new string[]{"=", "=", "=", "=", "="}, 
									new string[]{"AC_UserId", "P_Id" , iAccountKind.ToString(), iUserId.ToString(), "1"}, 
									new string[]{"and", "and" , "and", "and", ""}, 
									"order by U_Id"))
			{
				// Only the first enabled account joining user, account and price for this kind is
				// shown. The item's Tag keeps the raw brush flag, and the meter number is padded
				// to seven digits; for example, 123 becomes "0000123".
				if (clsDataReader.Read())
				{
					ListViewItem clsListItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsDataReader["AC_BrushFlag"]).Trim());
					clsListItem.Tag = (int)clsDataReader["AC_BrushFlag"];
					clsListItem.SubItems.Add(double.Parse(clsDataReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
					clsListItem.SubItems.Add(int.Parse(clsDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
					clsListItem.SubItems.Add(double.Parse(clsDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F2").Trim());
					clsListItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsDataReader["AC_MotStatus"]).Trim());
					clsListItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsDataReader["AC_OverFlat"]).Trim());
					clsListItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsDataReader["AC_Electric"]).Trim());
					// AC_OtherFlag is shown under the stall-status column through MotFlagToName.
					clsListItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsDataReader["AC_OtherFlag"]).Trim());
				}
			}


			// The amount is typed directly, while the money field is disabled and the amount combo
			// hidden.
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = true;
			frmSellDef.txtMoney.Enabled = false;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
		}

		/// <summary>
		/// For a new card (kind 0), returns false when the user already has an enabled account of
		/// this family and true otherwise. For a user card (kind 1), returns true only when the
		/// card's meter number equals that account's AC_MeterNo. Every other kind gives false.
		/// </summary>
		public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

			string sFiledN = "AC_MeterNo";
			if (clsCardEntity.m_iCardKind == 0)
			{
				if (m_clsDbOperate.CheckRecord(
					new string[]{"UserInfo","Account","Price", "AccountKind"},
					new string[]{"U_Id", "AC_PriceId" , "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"}, 
					new string[]{"=", "=", "=", " in ", "=", "="}, 
					new string[]{"AC_UserId", "P_Id" , "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1"}, 
					new string[]{"and", "and" , "and","and", "and",""}))
				{
				    return false;
				}
				return true;
			}
			else if (clsCardEntity.m_iCardKind==1)
			{
				// The stored AC_MeterNo comes back as text, which is parsed before comparing it
				// with the card's meter number.
				if (clsCardEntity.m_iMeterNo!=int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price","AccountKind"},
					sFiledN, 
					new string[]{"U_Id", "AC_PriceId" , "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled"}, 
					new string[]{"=", "=", "=", " in ", "=", "="}, 
					new string[]{"AC_UserId", "P_Id" , "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1"}, 
					new string[]{"and", "and" , "and","and","and", ""}, "-1")))
				{
					return false;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Allows at most two digits after a '.' or ',' separator. A separator index below the
		/// trimmed length minus 3 means more decimals: "12.345" has length 6 and '.' at index 2,
		/// and 2 &lt; 3, so it is rejected. "12.34" has '.' at index 2, which is not below 2, so it
		/// is accepted.
		/// </summary>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			int iPoint = 2;

			int iLength = frmSellDef.txtAmount.Text.Trim().Length;
			if (frmSellDef.txtAmount.Text.IndexOf(',')<(iLength-iPoint-1) && frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iPoint+m_clsIniFile.ReadFile("Units","Units6"), 
								"", 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Asterisk);
				return false;
			}
			if (frmSellDef.txtAmount.Text.IndexOf('.')<(iLength-iPoint-1) && frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iPoint+m_clsIniFile.ReadFile("Units","Units6"), 
								"", 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Asterisk);
				return false;
			}

			// The kind's AK_LimitAmount is looked up by name, and the typed amount must not exceed
			// it; with a limit of 99.99, an amount of 100 is refused.
			double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name" , "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			if (double.Parse(frmSellDef.txtAmount.Text.Trim())>dLimitAmount)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dLimitAmount.ToString(), "",
								MessageBoxButtons.OK, 
								MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a user card (kind 1) for a sale. The block and system password come from the kind
		/// selected by name, and only the parameter block numbered by AK_Block receives the charge.
		/// </summary>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			CardEntity clsCardEntity = new CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;//操作表具
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name" , "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw", "AK_Name" , "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			//写卡的
			if (clsCardEntity.m_iOperateBlock==1)
			{
				//充值
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount*100;
				// The charge is stored in hundredths, so 12.34 becomes 1234, together with the
				// saving number and a close date of 0. A block outside 1–4 leaves all four write
				// blocks untouched.
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate = 0;
			}
			else if (clsCardEntity.m_iOperateBlock==2)
			{
				//充值
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount*100;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate = 0;
			}
			else if (clsCardEntity.m_iOperateBlock==3)
			{
				//充值
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount*100;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate = 0;
			}
			else if (clsCardEntity.m_iOperateBlock==4)
			{
				//充值
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount*100;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate = 0;
			}

			return clsCardEntity;
		}

		/// <summary>
		/// An existing enabled account of this family keeps its AC_MeterNo, so a returning user
		/// gets the same meter number.
		/// </summary>
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			//检查该户是否已经有水表，如果有表直接取老表该号
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			using (DbDataReader clsDataReader=m_clsDbOperate.GetRecord(
				new string[]{"UserInfo","Account","Price","AccountKind"}, 
				new string[]{"*"},
				new string[]{"U_Id", "AC_PriceId" , "P_AccKindId","AK_MeterId", "U_Id", "AC_Enabled"}, 
				new string[]{"=", "=", "=", " in ", "=", "="}, 
				new string[]{"AC_UserId", "P_Id" , "AK_Id", "(1,2,3,4,18,41,58,61)", iUserId.ToString(), "1"}, 
				new string[]{"and", "and" , "and","and", "and",""}, 
				"order by U_Id"))
			{
			     if (clsDataReader.Read())
				 {
					 return (int)clsDataReader["AC_MeterNo"];
				 }
			}

			//如果为新户则从随机数地址开始
			Random clsRandom = new Random();
			// Otherwise, Next(25) gives 0–24, so the seed is a multiple of 2000 from 0 to 48000;
			// for example, 7 gives 14000. The seed is passed to GetMaxValue for
			// Account.AC_MeterNo, and one is added to the result.
			int iNewMeter = clsRandom.Next(25)*2000;
			return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iNewMeter)+1;
		}

		/// <summary>
		/// The card balance is the typed amount itself, in units rather than hundredths.
		/// </summary>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// Turns a card read back from the reader into an account record. It finds the owner by
		/// meter number, loads the stored account as a baseline, then overwrites fields from the
		/// card block chosen by the kind's AK_Block.
		/// </summary>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			AccountEntity clsAccountEntity=new AccountEntity();
			int iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block","AK_Id", "=", iAccKindId.ToString(), "-1"));
			// An enabled account with this meter number supplies the user id. With no match,
			// UserId is -1, and the joins below search with that value.
			using (DbDataReader clsDataReader=m_clsDbOperate.GetRecord(
				"Account",  
				"AC_UserId", 
				"AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
				"and AC_Enabled = 1"))
			{
			     if (clsDataReader.Read())
				 {
					 clsAccountEntity.UserId = int.Parse(clsDataReader["AC_UserId"].ToString());
				 }
				else
				{
					clsAccountEntity.UserId = -1;
				}
			}

			string[] asTableName={"UserInfo","Account","Price"};
			string[] asFieldName={"U_Id", "AC_PriceId" , "P_AccKindId","U_Id", "AC_Enabled"};
			string[] asLogicFlag={"=", "=", "=", "=", "="};
			string[] asFieldValue={"AC_UserId", "P_Id" , iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1"};
			string[] asPredFlag={"and", "and" , "and", "and", ""};

			// AC_Id and P_Id come from the same join of user, account and price for this kind and
			// user.
			clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(asTableName, "AC_Id", asFieldName, asLogicFlag, asFieldValue, asPredFlag, "-1"));
			clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(asTableName, "P_Id", asFieldName, asLogicFlag, asFieldValue, asPredFlag, "-1"));

			clsAccountEntity.MeterNo=clsCardEntity.m_iMeterNo;

			//读取旧水表数据
			using (DbDataReader clsDataReader=m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=" ,clsAccountEntity.Id.ToString(), "order by  AC_Id"))
			{
				// The stored status, flags, balance, serial and start code are copied first, so
				// they remain when the card block does not supply readings.
				if (clsDataReader.Read())
				{
					clsAccountEntity.MotStatus=(int)clsDataReader["AC_MotStatus"];
					clsAccountEntity.OverFlat=(int)clsDataReader["AC_OverFlat"];
					clsAccountEntity.Electric=(int)clsDataReader["AC_Electric"];
					clsAccountEntity.OtherFlag = (int)clsDataReader["AC_OtherFlag"];
					clsAccountEntity.LeaveAmount = double.Parse(clsDataReader["AC_LeaveAmount"].ToString());
					clsAccountEntity.Enabled = (int)clsDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn = clsDataReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode = double.Parse(clsDataReader["AC_StartCode"].ToString());
				}
			}

			// BrushFlag comes from the block's return flag. When it is 1, the status flags and
			// remaining amount are taken from the card's read block and CardLeave is zeroed;
			// otherwise, only CardLeave is set, from the write block's amount.
			if (iOperateBlock==1)
			{
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
					if (clsAccountEntity.OverFlat==0)
					{
						// Card values are in hundredths and signed by OverFlat: 1500 with OverFlat
						// 0 gives 15.00, and with any other OverFlat it gives -15.00.
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount/100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount/100;
					}

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					// Converts the written hundredths back to units; for example, 1234 gives a
					// card balance of 12.34.
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount/100;
				}
			}
			else if (iOperateBlock==2)
			{
				// Handles block 2 the same way as block 1, reading m_clsMeterPara2; blocks 3 and 4
				// follow the same pattern.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
					if (clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount/100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount/100;
					}

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount/100;
				}
			}
			else if (iOperateBlock==3)
			{
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
					if (clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount/100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount/100;
					}

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount/100;
				}
			}
			else if (iOperateBlock==4)
			{
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag==1)
				{
					clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
					clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
					clsAccountEntity.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
					if (clsAccountEntity.OverFlat==0)
					{
						clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount/100;
					}
					else
					{
						clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount/100;
					}

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount/100;
				}
			}

			return clsAccountEntity;
		}
		#endregion
		
		#region 写卡机操作
		/// <summary>
		/// The card-kind entries are added in a fixed order that GetCardEntity maps by index, so
		/// inserting or reordering an entry changes which kind is written.
		/// </summary>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			base.SetViewForm(frmCardDef);

			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard16").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard32").Trim());
			if (frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex=0;
			}
		}

		/// <summary>
		/// Builds a card for the card writer from the kind named on the form. The four amounts are
		/// scaled by 100; for example, a limit of 99.99 becomes 9999.
		/// </summary>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity =new CardEntity();
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block","AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw","AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode","AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount","AK_Id", "=", iAccKindId.ToString(), "-1").Trim())*100;
			clsCardEntity.m_clsSystemPara.m_dStoredAmount=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount","AK_Id", "=", iAccKindId.ToString(), "-1").Trim())*100;
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt","AK_Id", "=", iAccKindId.ToString(), "-1").Trim())*100;
			clsCardEntity.m_clsSystemPara.m_dOverFlat=double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_OverFlat","AK_Id", "=", iAccKindId.ToString(), "-1").Trim())*100;
			// Packs 5 into the low bits and AK_Block minus one from bit 4 up; for example, block 3
			// gives 5 | (2 << 4) = 37.
			clsCardEntity.m_clsSystemPara.m_iMeterKind=5|((clsCardEntity.m_iOperateBlock-1)<<4);

			// The date parts come from one picker and the time parts from another.
			clsCardEntity.m_clsTimePara.m_iYear=frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth=frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay=frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour=frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute=frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond=frmCardDef.dtpTime.Value.Second;

			// Maps combo index to card kind as 0→0, 1–6→2–7, 7→10 and 8→100, and no selection (-1)
			// gives -1. Kind 1 is never produced here.
			switch (frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0:
					clsCardEntity.m_iCardKind =0;
					break;
				case 1:
					clsCardEntity.m_iCardKind =2;
					break;
				case 2:
					clsCardEntity.m_iCardKind =3;
					break;
				case 3:
					clsCardEntity.m_iCardKind =4;
					break;
				case 4:
					clsCardEntity.m_iCardKind =5;
					break;
				case 5:
					clsCardEntity.m_iCardKind =6;
					break;
				case 6:
					clsCardEntity.m_iCardKind =7;
					break;
				case 7:
					clsCardEntity.m_iCardKind =10;
					break;
				case 8:
					clsCardEntity.m_iCardKind =100;
					break;
				default:
					clsCardEntity.m_iCardKind =-1;
					break;
			}
			return clsCardEntity;
		}

		/// <summary>
		/// Lists a card's fields by kind, with each row holding a label and one value. Set cards
		/// show the code, the password and four amounts divided back by 100, and time cards show
		/// the six clock parts. Kinds without a case, 100 included, show the unknown-card row.
		/// </summary>
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			frmCardDef.lstvCardInfo.Items.Clear();
			switch(clsCardEntity.m_iCardKind)
			{
				case 0:
					ListViewItem clsListItem0 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem0.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				case 1:
					ListViewItem clsListItem1 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem1.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				case 2:
					ListViewItem clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem2.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					
					clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					// D4 pads the code to four digits; for example, 781 shows as "0781".
					clsListItem2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysPsw").Trim());
					clsListItem2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8"));

					clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					// A stored 9999 hundredths shows as "99.99" followed by the Units2 text.
					clsListItem2.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dOverFlat/100).ToString("F2")+m_clsIniFile.ReadFile("Units","Units2").Trim());

					clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					clsListItem2.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dWeakPrompt/100).ToString("F2")+m_clsIniFile.ReadFile("Units","Units2").Trim());

					clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					clsListItem2.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dLimitAmount/100).ToString("F2")+m_clsIniFile.ReadFile("Units","Units2").Trim());

					clsListItem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					clsListItem2.SubItems.Add((clsCardEntity.m_clsSystemPara.m_dStoredAmount/100).ToString("F2")+m_clsIniFile.ReadFile("Units","Units2").Trim());
					break;
				case 3:
					ListViewItem clsListItem3 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem3.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());

					clsListItem3 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListItem3.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 4:
					ListViewItem clsListItem4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem4.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());

					clsListItem4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListItem4.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 5:
					ListViewItem clsListItem5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem5.SubItems.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());

					clsListItem5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListItem5.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 6:
					ListViewItem clsListItem6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem6.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());

					clsListItem6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListItem6.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 7:
					ListViewItem clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem7.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

					clsListItem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					clsListItem7.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				case 10:
					ListViewItem clsListItem10 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem10.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());

					clsListItem10 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					clsListItem10.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				default:
					ListViewItem clsListItem99 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					clsListItem99.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
			}
		}

		/// <summary>
		/// Returns the unit text for amounts, the same Units2 key used for the form labels.
		/// </summary>
		public override string GetUnits()
		{
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}

		/// <summary>
		/// Always formats with two decimals; for example, 5 gives "5.00".
		/// </summary>
		public override string FormatAmount(double dValue)
		{
			return dValue.ToString("F2");
		}
		#endregion
	}
}
