/*
 * Meter_YANew5 adapts four forms to one meter model: the price, account-kind, sell and card forms.
 * For each form it sets up the controls, checks typed keys and the entered values, and rounds
 * entity values before they are used. It also builds card data from the AccountKind and Price
 * tables, maps card contents back into an AccountEntity, and lists a card's contents for display.
 * Every text shown comes from m_clsIniFile and every table read goes through m_clsDbOperate; both
 * are inherited. The card-kind codes must agree in three places: the combo order in
 * SetViewForm(frmCardDef), the index switch in GetCardEntity(frmCardDef) and the case labels in
 * FillView.
 */
using System;
using Brametia.Files;
using Brametia.DBServer;
using App.View;
using Bus.Entity;
namespace Bus.Meter
{
	/// <summary>
	/// Every member here overrides Meter_Base and the class declares no fields of its own. All
	/// state comes from the inherited m_clsIniFile and m_clsDbOperate, or from the form passed in.
	/// </summary>
	public sealed class Meter_YANew5 : Meter_Base
    {
        /// <summary>
        /// Reduces the price form to one price group with fixed positions. The four unit labels all
        /// show the same Units12 text, because this model uses one unit for base, other and price
        /// values.
        /// </summary>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // The second price, the date and the level groups are hidden together, so only
            // grpPrice1 is left for input.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text  = m_clsIniFile.ReadFile("Units","Units12").Trim();
            // Only the Y coordinate is replaced; X keeps whatever the designer set. The group
            // moves to y = 100 and both buttons to y = 400, closing the gap left by the hidden
            // groups.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);
            // The length selector is hidden but still set to its first entry, so any code that
            // reads SelectedIndex sees 0 and not -1. Setting index 0 needs the combo to hold at
            // least one item; an empty combo makes the setter throw ArgumentOutOfRangeException.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
		/// <summary>
		/// Checks only txtPrice1, against an upper bound of 99.99. The value 99.99 itself passes,
		/// while 100 or 99.991 is refused. The text must parse as a number in the current culture,
		/// otherwise double.Parse throws before any message box appears.
		/// </summary>
		public override bool CheckText(frmPriceDef frmPriceDef)
        {
			if(double.Parse(frmPriceDef.txtPrice1.Text) > 99.99)
            {
                // The bound is appended to the configured Message5 text, so the user sees the
                // limit that was broken.
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"99.99","",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);        
				return false;
			}
			return true;
        }
		/// <summary>
		/// Rounds four price values to two decimals by formatting with "F2" and parsing the result
		/// back. For example, 1.236 becomes "1.24" and then 1.24, and 0.004 becomes 0. Formatting
		/// and parsing both use the current culture, so the decimal separator survives the round
		/// trip. The ref parameter lets the rounded values reach the caller's entity.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
        {
            clsPrice.Base1  = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// Returns false when the box being edited is txtBase1, txtOther1 or txtOther2 and
        /// CheckBit(box, 2) returns true; every other box returns true. Boxes are matched by Name
        /// and not by reference, so two controls with the same name would be treated alike. The
        /// argument 2 here, and 0 in the account-form version, line up with the F2 and F0 rounding
        /// in the matching FormatEntity methods.
        /// </summary>
        public override bool CheckInputKey(frmPriceDef frmPriceDef,System.Windows.Forms.TextBox txtTextBox)
        {
            if(frmPriceDef.txtBase1.Name == txtTextBox.Name
                && CheckBit(txtTextBox,2))
            {
                return false;
            }
            if(frmPriceDef.txtOther1.Name == txtTextBox.Name
                && CheckBit(txtTextBox,2))
            {
                return false;
            }
            if(frmPriceDef.txtOther2.Name == txtTextBox.Name
                && CheckBit(txtTextBox,2))
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Runs the base set-up first, then overrides it. The branch at the CheckRecord test uses
        /// the same condition as CheckText(frmAccountDef), so set-up and validation treat an id the
        /// same way.
        /// </summary>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            base.SetViewForm(frmAccountDef);
            // The block combo is cleared and then holds a single entry, which is locked further
            // down. Its SelectedIndex is therefore 0 or -1, and CheckText(frmAccountDef) turns
            // that into block "1" or "0".
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());
            // When CheckRecord returns false for AK_Id equal to the trimmed id, the editable
            // defaults are filled: limit 9999, system code 7781, and a name copied from the
            // meter-kind combo. When it returns true, the stored system code is kept read-only.
            if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboMeterNum.Enabled = true;
                // The default of 9999 lies well inside the 999999 bound that
                // CheckText(frmAccountDef) enforces on this box.
                frmAccountDef.txtLimitAmount.Text = "9999";
                frmAccountDef.txtSysCode.Enabled = true;
                frmAccountDef.txtSysCode.Text ="7781";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The system password, strong-prompt and level boxes are all disabled and masked with
            // '-'. Their values are neither shown nor editable for this model.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            frmAccountDef.cboBlock.Enabled = false;

            // Limit, stored, weak-prompt and over-flat amounts all take the Units10 label and stay
            // editable. These are the four values that CheckText(frmAccountDef),
            // CheckInputKey(frmAccountDef) and FormatEntity(AccountKindEntity) handle.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units10");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units10");
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units10");
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units10");
            frmAccountDef.txtOverFlat.Enabled = true;


            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units10");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;


            // The maximum-amount row and the meter-number row are hidden. cboMeterNum may have
            // been enabled above, but it stays invisible.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }
        /// <summary>
        /// Validates in a fixed order and stops at the first failure with a message box. The order
        /// is: the block-conflict lookup (only when the id's CheckRecord test returns false), then
        /// the limit, stored, weak-prompt and over-flat bounds. Each amount must parse as a double,
        /// otherwise double.Parse throws.
        /// </summary>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
            {
                // The arrays are parallel: tables, fields, operators, values and joiners. They
                // describe AK_MeterId in (64) and AK_Block = the selected block index plus one.
                // With the single block entry selected this is block 1; with no selection it is
                // block 0. If CheckRecord returns true for that pair, the new kind is refused with
                // Message15.
                if(m_clsDbOperate.CheckRecord(new String[]{"AccountKind"},
                    new String[]{"AK_MeterId","AK_Block"},new String[]{" in ","="},
                    new String[]{"(64)",(frmAccountDef.cboBlock.SelectedIndex + 1).ToString()},
                    new String[]{"and",""}))
                {
                    System.Windows.Forms.MessageBox.Show(
                        m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",
                        System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);  
                    return false; 
                }
            }

            // The limit may be at most 999999, so 999999 passes and 1000000 fails. The next three
            // amounts share a bound of 9999.
            if(double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"999999","",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);        
                return false; 
            }

            if(double.Parse(frmAccountDef.txtStoredAmount.Text) > 9999)
            {
                // The comparison uses 9999, while the text appended to Message6 is "999.9". The
                // same pairing is used for Message7 and Message8 below.
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"999.9","",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);        
                return false; 
            }

            if(double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"999.9","",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);        
                return false; 
            }

            if(double.Parse(frmAccountDef.txtOverFlat.Text) > 9999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"999.9","",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);        
                return false; 
            }

            return true;
        }
        /// <summary>
        /// Rounds the four account-kind amounts to whole numbers by formatting with "F0" and
        /// parsing back. For example, 12.4 becomes 12 and 9999.6 becomes 10000.
        /// </summary>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
        }
        /// <summary>
        /// Same pattern as the price version, with argument 0 and four boxes: limit, weak prompt,
        /// over flat and stored amount. Any other box, such as txtId, always returns true.
        /// </summary>
        public override bool  CheckInputKey(frmAccountDef frmAccountDef,System.Windows.Forms.TextBox txtTextBox)
        {
            if(frmAccountDef.txtLimitAmount.Name == txtTextBox.Name
                && CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name
                && CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtOverFlat.Name == txtTextBox.Name
                && CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtStoredAmount.Name == txtTextBox.Name
                && CheckBit(txtTextBox,0))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds the sell form's account list: it clears it, adds fourteen column headers, and
        /// then adds at most one row for the chosen user and account kind. Both int.Parse on
        /// txtUserId and NameToId run before any column is added. An empty or non-numeric user id
        /// therefore throws before the list is rebuilt.
        /// </summary>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            base.SetFormView(frmSellDef);
            // ListView.Clear removes both the items and the columns, so the columns added below do
            // not pile up when this runs again.
            frmSellDef.lstvAccount.Clear();
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());                
            // Column order here must match the SubItems order in the row below. The columns are
            // brush flag, card balance, meter number, brush date, total, the six user amounts,
            // over flat, electric and magnetic status. The amount headers get the Units10 suffix.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),
                80,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                130,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),
                100,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushDate").Trim(),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units10").Trim(),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount1").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount2").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount3").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount4").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount5").Trim()+m_clsIniFile.ReadFile("Units","Units10"),
                120,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),
                80,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(),
                80,System.Windows.Forms.HorizontalAlignment.Left);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MagneticStatus").Trim(),
                80,System.Windows.Forms.HorizontalAlignment.Left);
            
            // Joins UserInfo, Account and Price. The value slots "AC_UserId" and "P_Id" name
            // columns, so U_Id = AC_UserId and AC_PriceId = P_Id link the tables. P_AccKindId,
            // U_Id and AC_Enabled = 1 then filter to the enabled account of this user under this
            // kind. The same join reappears in GetAccountEntity.
            using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord(
                       new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                       new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
            {
                // Only the first row, ordered by U_Id, is shown. Further matches are ignored, and
                // no match leaves the list with headers only.
                if (reader.Read())
                {
                    // The first cell shows the name of the brush flag, and the Tag keeps the raw
                    // integer for later lookup. The (int) casts unbox, so the column must hold a
                    // 32-bit integer or the cast throws InvalidCastException.
                    System.Windows.Forms.ListViewItem lstviItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)reader["AC_BrushFlag"]).Trim().ToString());
                    lstviItem.Tag = (int)reader["AC_BrushFlag"];
                    lstviItem.SubItems.Add(double.Parse(reader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    // Meter numbers are zero-padded to seven digits, so 42 shows as "0000042".
                    // Amounts are rounded to whole numbers with "F0", and dates show as
                    // yyyy-MM-dd.
                    lstviItem.SubItems.Add(int.Parse(reader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                    lstviItem.SubItems.Add(DateTime.Parse(reader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                    lstviItem.SubItems.Add(double.Parse(reader["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(double.Parse(reader["AC_UserAmount"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(double.Parse(reader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(double.Parse(reader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(double.Parse(reader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(double.Parse(reader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(double.Parse(reader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                    lstviItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)reader["AC_OverFlat"]).Trim());
                    lstviItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)reader["AC_Electric"]).Trim());
                    lstviItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)reader["AC_MagneticStatus"]).Trim());
                }
            }
            // Both balance rows are shown. The numeric amount box replaces the amount combo, and
            // the unit label matches the Units10 used in the column headers.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
        

            frmSellDef.txtAmount.Visible = true; 
            frmSellDef.txtAmount.Enabled  = true;
            frmSellDef.txtMoney.Enabled  = true;
            frmSellDef.cboAmount.Visible = false;

            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units10");
        }
        /// <summary>
        /// Accepts a card only when its kind code is 0. That is the code GetCardEntity(frmCardDef)
        /// gives to the first card-kind entry, which FillView lists as NewCard.
        /// </summary>
        public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
        {
            if(clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// With iScale at 0, a ',' or '.' is accepted only as the last character of the trimmed
        /// text. For example, "12.5" has length 4 and '.' at index 2; since 2 &lt; 3 it is refused.
        /// "125" has no separator and passes. Positions come from the untrimmed text and the length
        /// from the trimmed text, so leading spaces shift the index used in the comparison.
        /// </summary>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            int iScale = 0;
            int iNumLen = frmSellDef.txtAmount.Text.Trim().Length;
            if(frmSellDef.txtAmount.Text.IndexOf(',') <(iNumLen - iScale - 1)
                && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);  
                return false; 
            }
            if(frmSellDef.txtAmount.Text.IndexOf('.') <(iNumLen - iScale - 1)
                && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);  
                return false; 
            }
            // The limit is read from AK_LimitAmount for the kind named in the combo, with "-1" as
            // the last argument. If the lookup returns that "-1", every amount above -1 is
            // refused. An amount equal to the limit passes; for example, 9999 against a limit of
            // 9999 is allowed.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount","AK_Name","=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            if(double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dLimitAmount.ToString(),"",
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);  
                return false; 
            }
            return true;
        }
        /// <summary>
        /// Builds the card written at a sale. It has kind code 1, which FillView shows as UserCard,
        /// and meter-kind code 2. It carries the detail's charge amount and saving number, the
        /// account kind's system code, and the selected price's tiers. If the price lookup returns
        /// no row, the price fields stay as the new CardEntity holds them.
        /// </summary>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;

            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;

            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;

            // The system code is looked up by the kind's name, while GetCardEntity(frmCardDef)
            // looks it up by id. Both read the same AK_SysCode column.
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysCode","AK_Name","=",
                m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

            int iPriceId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
            {
                if (reader.Read())
                {
                    // Three prices and two tonnage values are copied from the Price row, parsed
                    // from their trimmed string form. A null column yields an empty string and
                    // makes double.Parse throw.
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(reader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(reader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(reader["P_Price3"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(reader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(reader["P_Ton2"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Random.Next(25) gives 0 through 24, so iAddMoney is a multiple of 2000 from 0 to 48000.
        /// For example, a draw of 3 gives 6000. The result is one more than the value GetMaxValue
        /// returns for AC_MeterNo with that argument, cast to int. A new Random is created on each
        /// call.
        /// </summary>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random random = new Random();
            int iAddMoney = random.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo",iAddMoney) + 1;
        }
        /// <summary>
        /// The card balance is the amount typed on the sell form, the same text
        /// CheckText(frmSellDef) has already checked against the kind's limit.
        /// </summary>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// Rebuilds an account from a card that was read back. First it finds the enabled account
        /// holding the card's meter number, then loads the stored Account row, and finally overlays
        /// the card's meter readings when the return flag is 1. Loading the row first matters: the
        /// card values written afterwards take priority over the stored ones.
        /// </summary>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();
            // The extra text "and AC_Enabled = 1" narrows the meter-number match to enabled
            // accounts. With no match, UserId becomes -1, and that -1 is passed into the two join
            // lookups below.
            using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if(reader.Read())
                {
                    clsAccount.UserId = int.Parse(reader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }
            // Id and PriceId both come from the same five-condition join used by
            // SetFormView(frmSellDef), with "-1" as the last argument. int.Parse needs the
            // returned text to be an integer.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},
                "AC_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
                new string[]{"=","=","=","=","="},
                new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccount.UserId.ToString(),"1"},
                new string[]{"and","and","and","and",""},"-1"));
            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},
                "P_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},
                new string[]{"=","=","=","=","="},
                new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccount.UserId.ToString(),"1"},
                new string[]{"and","and","and","and",""},"-1"));
            // The meter number comes from the card, and the stored row read next does not
            // overwrite it.
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;
            // The full Account row is loaded by the Id found above. If no row matches, the state
            // fields keep the values of a new AccountEntity.
            using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
            {
                if(reader.Read())
                {
                    clsAccount.OverFlat = (int)reader["AC_OverFlat"];
                    clsAccount.Electric = (int)reader["AC_Electric"];
                    clsAccount.MagneticStatus = (int)reader["AC_MagneticStatus"];
                    clsAccount.BrushDate= DateTime.Parse(reader["AC_BrushDate"].ToString());
                    clsAccount.TotalAmount= double.Parse(reader["AC_TotalAmount"].ToString());
                    clsAccount.UserAmount= double.Parse(reader["AC_UserAmount"].ToString());
                    clsAccount.UserAmount1= double.Parse(reader["AC_UserAmount1"].ToString());
                    clsAccount.UserAmount2= double.Parse(reader["AC_UserAmount2"].ToString());
                    clsAccount.UserAmount3= double.Parse(reader["AC_UserAmount3"].ToString());
                    clsAccount.UserAmount4= double.Parse(reader["AC_UserAmount4"].ToString());
                    clsAccount.UserAmount5= double.Parse(reader["AC_UserAmount5"].ToString());
                    clsAccount.Enabled= (int)reader["AC_Enabled"];
                    clsAccount.MeterSn= reader["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode= double.Parse(reader["AC_StartCode"].ToString());
                }
            }
            // A return flag of 1 means the card carries meter readings: the status values, brush
            // date and seven amounts replace the stored ones, and the card balance becomes 0. Any
            // other flag keeps the stored readings and sets the card balance to the amount written
            // on the card.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if(clsAccount.BrushFlag == 1)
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
        /// <summary>
        /// Adds six card kinds in a fixed order: NewCard, SetCard, ClearCard, CheckCard, ValueCard
        /// and TimeCard. It then fills the price combo with every price name belonging to the
        /// form's account kind, ordered by P_Id. GetCardEntity(frmCardDef) turns the combo index
        /// into a card code, so this order must stay in step with that switch.
        /// </summary>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            base.SetViewForm(frmCardDef);
            frmCardDef.lblPriceKind.Visible = true;
            frmCardDef.cboPriceKind.Visible = true;
            // The move is relative to the current position, so each call shifts the card list
            // another 25 pixels down to make room for the price row made visible above.
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X,
                frmCardDef.lstvCardInfo.Location.Y+25);
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
            // The count is always six after the adds above, so the first entry (NewCard) ends up
            // selected.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
            int  iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            frmCardDef.cboPriceKind.Items.Clear();
            using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
            {
                while (reader.Read())
                {
                    frmCardDef.cboPriceKind.Items.Add(reader["P_Name"].ToString().Trim());
                }
            }
        }
        /// <summary>
        /// Only index 1, SetCard, needs a price, because FillView shows a price only for the set
        /// card (code 2). Every other kind passes with or without a price selected.
        /// </summary>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            if(frmCardDef.cboCardKind.SelectedIndex == 1 && frmCardDef.cboPriceKind.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef","Message9"),"",
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);  
                return false; 
            }
            return true;
        }
        /// <summary>
        /// Fills the system fields from the AccountKind row of the form's kind: system code, limit,
        /// stored, weak-prompt and over-flat amounts. Each lookup has "-1" as its last argument.
        /// The time fields are filled from two pickers, the card code from the combo, and the price
        /// tiers from the selected price.
        /// </summary>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 2;
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_SysCode","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_LimitAmount","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_StoredAmount","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_WeakPrompt","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                "AK_OverFlat","AK_Id","=",iAccKindId.ToString(),"-1").Trim());
            // The date parts come from dtpDate and the time parts from dtpTime, so the two pickers
            // combine into one timestamp. For example, a date of 5 March and a time of 14:07:30
            // give 14 for the hour and 30 for the seconds.
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Maps the combo index to a card code: 0→0, 1→2, 2→3, 3→4, 4→6 and 5→7. Codes 1 and 5
            // are never produced here, and any other index, including -1 for no selection, gives
            // -1. FillView shows -1 as an unknown card.
            switch(frmCardDef.cboCardKind.SelectedIndex)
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
            // With an empty price combo the id stays -1, so the Price query runs for P_Id = -1.
            // The tiers are set only if that query returns a row.
            int iPriceId = -1;
            if(frmCardDef.cboPriceKind.Text.Trim().Length > 0)
            {
                iPriceId = PriceEntityCtr.NameToId(frmCardDef.cboPriceKind.Text.Trim());
            }
            using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=", iPriceId.ToString(), "order by P_Id"))
            {
                if (reader.Read())
                {
                    clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(reader["P_Ton1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(reader["P_Ton2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(reader["P_Price1"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(reader["P_Price2"].ToString().Trim());
                    clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(reader["P_Price3"].ToString().Trim());
                }
            }
            return clsCardEntity;
        }
        /// <summary>
        /// Lists a card's contents as label and value pairs, one ListView row per field. The first
        /// row always names the card kind, and the rows after it depend on the code. Codes 0, 1, 2,
        /// 3, 4, 6 and 7 have their own layouts, and any other code, including 5 and -1, is shown
        /// as unknown.
        /// </summary>
        public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
        {
            frmCardDef.lstvCardInfo.Items.Clear();
            System.Windows.Forms.ListViewItem lstviItem;
            switch(clsCardEntity.m_iCardKind)
            {
                case 0:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
                            

                     
                    break;
                case 1:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
                    break;
                case 2:


                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                     lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());

                     // System codes are zero-padded to four digits, so 7781 stays "7781" and 42
                     // shows as "0042".
                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
                     // The set card shows its four system amounts with one decimal and the Units2
                     // suffix, then Price1 with two decimals and the Units1 suffix under the
                     // P_Base1 label. The tonnage values and the other prices on the card are not
                     // listed.
                     lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1")
                         +m_clsIniFile.ReadFile("Units","Units2").Trim());

                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
                     lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1")
                         +m_clsIniFile.ReadFile("Units","Units2").Trim());

                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
                     lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1")
                         +m_clsIniFile.ReadFile("Units","Units2").Trim());

                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
                     lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1")
                         +m_clsIniFile.ReadFile("Units","Units2").Trim());

                     lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price","P_Base1").Trim());
                     lstviItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2")
                         +m_clsIniFile.ReadFile("Units","Units1").Trim());

                    break;
                case 3:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    break;
                case 4:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 6:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                    break;
                case 7:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

                    // The time card shows its six time parts unpadded, each labelled with its own
                    // unit text from Units21 to Units26. For example, a month of 3 shows as "3",
                    // not "03".
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
                    lstviItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());


                    break;
                default:
                    lstviItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                    lstviItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
                    break;   
            }
        }
        /// <summary>
        /// Returns the same Units10 text used for the account and sell labels and headers, trimmed,
        /// so callers see the unit this model uses.
        /// </summary>
        public override String GetUnits()
        {
            return m_clsIniFile.ReadFile("Units","Units10").Trim();
        }

        /// <summary>
        /// Formats amounts as whole numbers, matching the "F0" rounding in
        /// FormatEntity(AccountKindEntity) and the sell list. For example, 12.4 shows as "12" and
        /// 12.6 as "13".
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            return dValue.ToString("F0");
        }
    }
}
