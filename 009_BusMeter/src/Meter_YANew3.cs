/*
 * Customizes a card-metering billing application for one meter type. It sets up the price,
 * account-kind, sales and card-issuing forms, checks their input against fixed numeric ceilings
 * and database lookups, and rounds entities before they are stored. It also builds card entities
 * from AccountKind and Price rows plus form controls, and maps data read back from a card into an
 * account entity. Every member overrides Meter_Base, reads captions and messages through the
 * inherited m_clsIniFile, and queries through the inherited m_clsDbOperate. Price amounts are kept
 * to two decimals, while account, sales and card amounts are kept to one.
 */
namespace Bus.Meter
{
	/// <summary>
	/// Declares no fields of its own, so the only shared state is the inherited m_clsIniFile and
	/// m_clsDbOperate plus the form or entity passed into each call.
	/// </summary>
	public sealed class Meter_YANew3 : Meter_Base
	{
		#region IMeter 成员

        /// <summary>
        /// 设置价格定义视图
        /// </summary>
        /// <param name="frmPriceDef">价格定义视图</param>
		public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
		{

			// Only the first price group stays visible, so this meter type is configured with a
			// single price and no date or level tiers.
			frmPriceDef.grpPrice2.Visible       = false;
			frmPriceDef.grpDate.Visible         = false;
			frmPriceDef.grpEleLevel.Visible     = false;

			
			// All four unit labels read the same Units/Units12 key, so base, other and price
			// values are shown with one common unit text.
			frmPriceDef.lblOtherUnits1.Text     = m_clsIniFile.ReadFile("Units",    "Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text     = m_clsIniFile.ReadFile("Units",    "Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text     = m_clsIniFile.ReadFile("Units",    "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text      = m_clsIniFile.ReadFile("Units",    "Units12").Trim();


            // Only the Y coordinate changes and X keeps its designer value; the groups hidden
            // above leave the space this layout fills.
            frmPriceDef.grpPrice1.Location      = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location          = new System.Drawing.Point(frmPriceDef.btnOk.Location.X ,    400);
            frmPriceDef.btnCancel.Location      = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);


			frmPriceDef.lblPriceLen.Visible     = false;
			frmPriceDef.cboPriceLen.Visible     = false;
			// This sets an index even though the combo is hidden, so later code that reads
			// cboPriceLen still sees its first entry. WinForms throws ArgumentOutOfRangeException
			// here if the combo has no items.
			frmPriceDef.cboPriceLen.SelectedIndex= 0;
		}

        /// <summary>
        /// 检查价格文本框是否满足输入条件
        /// </summary>
        /// <param name="frmPriceDef">价格定义视图</param>
		public override bool CheckText(App.View.frmPriceDef frmPriceDef)
		{
			// double.Parse uses the current culture and throws FormatException on empty or
			// non-numeric text. The ceiling is inclusive: 99.99 passes and 100 fails.
			if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.99) 
			{
				// The localized message is followed by the limit itself, so the user sees the
				// message text with "99.99" appended.
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5")+"99.99", "", 
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			return true;
		}

        /// <summary>
        /// 格式化售价实体
        /// </summary>
        /// <param name="clsPrice">价格实体</param>
        public override void FormatEntity(ref Entity.PriceEntity clsPrice)
        {
             // Each value is rounded to two decimals by formatting it and parsing it back. For
             // example, 3.456 becomes "3.46" and then 3.46. Both steps use the current culture, so
             // the round trip stays consistent.
             clsPrice.Base1   = double.Parse(clsPrice.Base1.ToString("F2"));
			 clsPrice.Other1  = double.Parse(clsPrice.Other1.ToString("F2"));
			 clsPrice.Other2  = double.Parse(clsPrice.Other2.ToString("F2"));
			 clsPrice.Price1  = double.Parse(clsPrice.Price1.ToString("F2"));
        }

        /// <summary>
        /// 检查价格文本框输入的字符是否正确
        /// </summary>
        /// <param name="frmPriceDef">价格定义视图</param>
        /// <param name="txtTextBox">待检查的文本框</param>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
             // Boxes are matched by Name rather than by reference. Only txtBase1, txtOther1 and
             // txtOther2 are passed to CheckBit with 2; a true result makes the method return
             // false. Any other box, including txtPrice1, falls through to true.
             if ((frmPriceDef.txtBase1.Name   == txtTextBox.Name) && CheckBit(txtTextBox, 2)) 
			 {
				 return false;

			 }

			 if ((frmPriceDef.txtOther1.Name  == txtTextBox.Name) && CheckBit(txtTextBox, 2)) 
			 {
				 return false;
			 }
        
			 if ((frmPriceDef.txtOther2.Name  == txtTextBox.Name)&& CheckBit(txtTextBox, 2)) 
			 {
				 return false;
			 }
            
            return true;

        }
        
        /// <summary>
        /// 设置账户定义界面
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
		{

			// The base setup runs first so that every assignment below overrides what it set.
			base.SetViewForm(frmAccountDef);

			// The block combo is left with a single entry and is disabled further down. CheckText
			// later reads SelectedIndex+1, which is 1 when that entry is selected and 0 when
			// nothing is selected.
			frmAccountDef.cboBlock.Items.Clear();

			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block",      "Num5").Trim());

			// No AccountKind row with this AK_Id means a new account kind is being defined, so
			// defaults are filled in and the system code stays editable. For an existing kind the
			// system code is locked.
			if (! m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim() ) )
			{
				
				frmAccountDef.cboMeterNum.Enabled       = true;

				// The default limit of 9999 sits below the 99999.9 ceiling that CheckText
				// enforces.
				frmAccountDef.txtLimitAmount.Text       = "9999";

				frmAccountDef.txtSysCode.Enabled        = true;
				frmAccountDef.txtSysCode.Text           = "7781";  //工厂代码
				// A new kind is named after the currently selected meter kind by default.
				frmAccountDef.txtName.Text              = frmAccountDef.cboMeterKind.Text.Trim();
				
			}
			else
			{
				frmAccountDef.txtSysCode.Enabled        = false;
			}

			// The PasswordChar of '-' masks the text of these disabled fields on screen.
			frmAccountDef.txtSysPsw.Enabled         = false;
			frmAccountDef.txtSysPsw.PasswordChar    = '-';

			frmAccountDef.cboBlock.Enabled          = false;


			// The limit, stored, weak-prompt and over-flat amounts all share the Units2 caption
			// and stay editable. Strong prompt and ele level are masked and disabled.
			frmAccountDef.lblLimitAmountUnits.Text  =m_clsIniFile.ReadFile("Units",    "Units2");
			frmAccountDef.txtLimitAmount.Enabled    = true;

			frmAccountDef.lblStoredAmountUnits.Text =m_clsIniFile.ReadFile("Units",    "Units2");
			frmAccountDef.txtStoredAmount.Enabled   =true;

			frmAccountDef.lblWeakPromptUnits.Text   =m_clsIniFile.ReadFile("Units",    "Units2");
			frmAccountDef.txtWeakPrompt.Enabled     =true;

			
			frmAccountDef.lblOverFlatUnits.Text     =m_clsIniFile.ReadFile("Units",    "Units2");
			frmAccountDef.txtOverFlat.Enabled       =true;
            

			frmAccountDef.lblStrongPromptUnits.Text =m_clsIniFile.ReadFile("Units",    "Units2");
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled      = false;

            
			frmAccountDef.lblEleLevelUnits.Text     = "";
			frmAccountDef.txtEleLevel.PasswordChar  = '-';
			frmAccountDef.txtEleLevel.Enabled       = false;

		

			// The max-amount and meter-number controls are hidden for this meter type, whatever
			// the base setup did with them.
			frmAccountDef.lblMaxAmount.Visible =false;
			frmAccountDef.lblMaxAmountUnits.Visible =false;
			frmAccountDef.txtMaxAmount.Visible   =false;
			frmAccountDef.cboMeterNum.Visible     =false;
			frmAccountDef.lblMeterNum.Visible     =false;

		}

        /// <summary>
        /// 检查账户文本框是否满足输入条件
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
		{
            // These parallel arrays describe one condition per index: AK_MeterId uses " in " with
            // "(62)", joined by "and" to AK_Block = the selected block number. Field i pairs with
            // operator i, value i and link operator i, so all arrays must stay the same length and
            // order.
            string[] astrTabName  = {"AccountKind"};
			string[] astrFeildName= {"AK_MeterId", "AK_Block"};

			string[] astrFeildValue={"(62)",
										(frmAccountDef.cboBlock.SelectedIndex+1).ToString()};

			string[] astrLinkOper= {"and", ""};
			string[] astrOper    = {" in ", "="};


			// The duplicate check runs only when the kind is new, meaning no row has this AK_Id.
			// It rejects the kind if a row already matches the meter id list and block. Editing an
			// existing kind skips the check.
			if (!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim() ) &&
                m_clsDbOperate.CheckRecord(astrTabName, astrFeildName, astrOper, astrFeildValue, astrLinkOper) )
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", 
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			// The fields are checked in this order and the first failure returns false, so later
			// fields are not checked. The limit amount may go up to 99999.9, and the stored,
			// weak-prompt and over-flat amounts up to 999.9 each. Empty or non-numeric text throws
			// FormatException from double.Parse.
			if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 99999.9 ) 
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5")+"99999.9", "", 
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999.9 ) 
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6")+"999.9", "", 
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			if (double.Parse(frmAccountDef.txtWeakPrompt.Text) >999.9 ) 
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7")+"999.9", "", 
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			if (double.Parse(frmAccountDef.txtOverFlat.Text) >999.9 ) 
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message8")+"999.9", "",
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			return true;
		}


        /// <summary>
        /// 格式化账户类型实体
        /// </summary>
        public override void FormatEntity(ref Entity.AccountKindEntity clsAccountKind)
        {
           // Each value is rounded to one decimal by an F1 format-and-parse round trip; for
           // example, 12.34 becomes "12.3" and then 12.3. This matches the one-digit input rule
           // used in CheckInputKey for this form.
           clsAccountKind.LimitAmount		= double.Parse(clsAccountKind.LimitAmount.ToString("F1"));
			clsAccountKind.WeakPrompt		= double.Parse(clsAccountKind.WeakPrompt.ToString("F1"));
			clsAccountKind.OverFlat			= double.Parse(clsAccountKind.OverFlat.ToString("F1"));
			clsAccountKind.StoredAmount		= double.Parse(clsAccountKind.StoredAmount.ToString("F1"));  
        
        }

        /// <summary>
        /// 检查账户文本框输入的字符是否正确
        /// </summary>
        /// <param name="frmAccountDef">账户定义界面</param>
        /// <param name="txtTextBox">待检查的文本框</param>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
           // The four amount boxes are passed to CheckBit with 1, where the price form uses 2. A
           // true result for any of them returns false, and every other box returns true.
           if ((frmAccountDef.txtLimitAmount.Name == txtTextBox.Name) && 
                CheckBit(txtTextBox, 1))
		    {
				return false;
		    }     

			if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name) &&
                CheckBit(txtTextBox, 1)) 
			{
				return false;
			}

			if ((frmAccountDef.txtOverFlat.Name == txtTextBox.Name)   &&
                CheckBit(txtTextBox, 1)) 
			{
				return false;
			}

			if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name) &&
                CheckBit(txtTextBox, 1)) 
			{
				return false;
			}

            return true;
        }
        
        /// <summary>
        /// 设置收费界面
        /// </summary>
        /// <param name="frmSellDef">收费界面</param>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
		{

			// ListView.Clear removes both items and columns, so the 14 columns below are rebuilt
			// on each call without duplicates.
			base.SetFormView(frmSellDef);

			frmSellDef.lstvAccount.Clear();

			// int.Parse throws if the user-id box is empty or not an integer. The kind id is
			// resolved from the name shown in the combo.
			int iUserId     = int.Parse(frmSellDef.txtUserId.Text.Trim());
			int iAcckindId  = Entity.AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			// The column order must match the order of the item text and subitems added below:
			// brush flag, card balance, meter number, brush date, total, six user amounts,
			// over-flat, electric and magnetic status.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim()    ,80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim()+ 
                                               m_clsIniFile.ReadFile("Units",   "Units2"),130);
			
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim()     ,100);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushDate").Trim()    ,120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()+ 
                                               m_clsIniFile.ReadFile("Units",   "Units2").Trim(),120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount").Trim() +
                                               m_clsIniFile.ReadFile("Units",   "Units2"),120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount1").Trim()+
                                               m_clsIniFile.ReadFile("Units",   "Units2"),120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount2").Trim() +
                                               m_clsIniFile.ReadFile("Units",   "Units2"),120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount3").Trim() +
                                               m_clsIniFile.ReadFile("Units",   "Units2"),120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount4").Trim() +
                                               m_clsIniFile.ReadFile("Units",   "Units2"),120);
			
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserAmount5").Trim() +
                                               m_clsIniFile.ReadFile("Units",   "Units2"),120);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(),80);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(),80);

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(),80);

            // These are aligned condition arrays for a three-table query. The first two value
            // slots hold column names rather than literals, pairing U_Id with AC_UserId and
            // AC_PriceId with P_Id. The remaining slots require the price's account kind, the user
            // id and AC_Enabled = 1.
            string[] astrFeild = {"*"};
			string[] astrTable = {"UserInfo","Account","Price"};
			string[] astrFeildName = { "U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] Where         = {"AC_UserId","P_Id",iAcckindId.ToString(),iUserId.ToString(),"1"};
			string[] LinkOper      = {"and","and","and","and",""};
			string[] Oper          = {"=","=","=","=","="};

            using(System.Data.Common.DbDataReader DbReader = 
                      m_clsDbOperate.GetRecord(astrTable,astrFeild,astrFeildName,Oper,Where,LinkOper, "order by U_Id") )
			{
				// An if is used rather than a loop, so at most one row is shown: the first in U_Id
				// order. With no matching row the list keeps only its headers.
				if(DbReader.Read() )
				{
					System.Windows.Forms.ListViewItem listItem = 
                        frmSellDef.lstvAccount.Items.Add(Entity.AccountEntityCtr.BrushFlagToName((int)DbReader["AC_BrushFlag"]).Trim());
					// The raw flag is kept in Tag while the text shows its display name. The (int)
					// casts throw InvalidCastException if the column is not stored as an int.
					listItem.Tag  = (int)DbReader["AC_BrushFlag"];

					listItem.SubItems.Add(double.Parse(DbReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
					// D7 zero-pads the meter number to seven digits; for example, 123 is shown as
					// "0000123".
					listItem.SubItems.Add(int.Parse(DbReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
					listItem.SubItems.Add(System.DateTime.Parse(DbReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
					listItem.SubItems.Add(double.Parse(DbReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
					listItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
					listItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
					listItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
					listItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
					listItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
					listItem.SubItems.Add(double.Parse(DbReader["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());

					listItem.SubItems.Add(Entity.AccountEntityCtr.OverFlatToName((int)DbReader["AC_OverFlat"]).Trim());
					listItem.SubItems.Add(Entity.AccountEntityCtr.ElectricToName((int)DbReader["AC_Electric"]).Trim());
					listItem.SubItems.Add(Entity.AccountEntityCtr.MagneticStatusToName((int)DbReader["AC_MagneticStatus"]).Trim());
				}
			}

			// The balance fields and the free-text amount box are shown, and the amount combo is
			// hidden, so amounts are typed in Units2.
			frmSellDef.lblLastBalance.Visible        = true;
			frmSellDef.lblBalance.Visible            = true;
			frmSellDef.txtLastBalance.Visible        = true;
			frmSellDef.txtBalance.Visible            = true;
            

			frmSellDef.txtAmount.Visible             = true;
			frmSellDef.txtAmount.Enabled             = true;
			frmSellDef.txtMoney.Enabled              = true;
			frmSellDef.cboAmount.Visible             = false;
			frmSellDef.lblAmountUnits.Text           = m_clsIniFile.ReadFile("Units", "Units2");
        }

        /// <summary>
        /// 检查新卡
        /// </summary>
        /// <param name="clsCardEntity">卡片实体</param>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, 
                                          Entity.CardEntity clsCardEntity)
        {
            // Only a card whose kind equals CardKindEnum.NewCard is accepted; every other kind
            // returns false.
            if (clsCardEntity.m_iCardKind != (int)CardKindEnum.NewCard    )
			{
				return false;   
			}
            return true;
        }

        /// <summary>
        /// 检查售水界面文本框是否满足输入条件
        /// </summary>
        /// <param name="frmSellDef">收费界面</param>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            // Here i is the number of digits allowed after a separator, and an index below
            // iLen-i-1 means more digits than that follow it. For "12.3", the length is 4 and the
            // index is 2, and 2 < 2 is false, so it passes. For "12.34", 2 < 3, so it is rejected.
            // A text without a separator gives IndexOf -1 and is skipped by the >= 0 test.
            int i = 1;
			int iLen =  frmSellDef.txtAmount.Text.Trim().Length;

			if (frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - i -1)  &&
                frmSellDef.txtAmount.Text.IndexOf(',') >= 0) 
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")+i.ToString()+
					m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}
			// The comma check above and this period check are identical, so either character is
			// treated as a decimal separator with the same one-digit limit.
			if (frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - i -1) &&
                frmSellDef.txtAmount.Text.IndexOf('.') >=0) 
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17")+i.ToString()+
					m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}

			// The ceiling is the AK_LimitAmount of the selected account kind, looked up by its
			// name quoted through ToDbString with "-1" as the last argument. Both the stored value
			// and the typed amount go through double.Parse, and an amount equal to the limit
			// passes.
			double dLimitAmount = double.Parse
                (m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name",
                                              "=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1" ).Trim());
			if(double.Parse(frmSellDef.txtAmount.Text.Trim() ) > dLimitAmount )
			{
				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19")+dLimitAmount.ToString(), "",
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);

				return false;   
			}
            
            return true;
        }

        /// <summary>
        /// 获取新卡实体
        /// </summary>
        /// <param name="frmSellDef">收费界面</param>
        /// <param name="clsDetailEntity">交易明细实体</param>
        /// <param name="iMeterNo">表号</param>
        public override Entity.CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, 
                                                        Entity.DetailEntity clsDetailEntity, 
                                                        int iMeterNo)
        {
            // Builds the entity that CardEntity-writing code receives for a sale. The kind is set
            // to 1 (a user card), and the charge amount and saving number come from the
            // transaction detail.
            Entity.CardEntity clsCardEntity = new Entity.CardEntity();

			clsCardEntity.m_iMeterNo                 = iMeterNo;

			clsCardEntity.m_iCardKind                = 1;        //发用户卡

			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount  =clsDetailEntity.ChargeAmount;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;
           
            // The system code is the AK_SysCode of the kind currently named in the sales form's
            // combo. int.Parse throws if that value is not an integer.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 0;
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Name",
                                                                             "=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1" ).Trim());
            
            int iPriceId = Entity.PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());


            // The price tiers come from the Price row whose id matches the selected price name. If
            // no row matches, the price fields keep whatever CardEntity's constructor set.
            using (System.Data.Common.DbDataReader DbReader 
                = m_clsDbOperate.GetRecord("Price","*", "P_Id", "=",iPriceId.ToString(),"order by P_Id"))
			{
				if (DbReader.Read()) 
				{		
					clsCardEntity.m_clsPricePara.m_dPrice1  = double.Parse(DbReader["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2  = double.Parse(DbReader["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3  = double.Parse(DbReader["P_Price3"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon1    = double.Parse(DbReader["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2    = double.Parse(DbReader["P_Ton2"].ToString().Trim());					
				}
			}
            
            return clsCardEntity;
        }
        /// <summary>
        /// 获取新表号
        /// </summary>
        /// <param name="frmSellDef">收费界面</param>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            // Next(25) yields 0 to 24, so iRandom is a multiple of 2000 from 0 to 48000; for
            // example, 7 gives 14000. That value is passed to GetMaxValue, and the result plus one
            // becomes the new meter number.
            System.Random clsRandom = new System.Random();
            int iRandom = clsRandom.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo", iRandom) + 1;
        }

        /// <summary>
        /// 补卡
        /// </summary>
        /// <param name="frmSellDef">收费界面</param>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            // The card balance is simply the amount typed on the sales form; non-numeric text
            // throws FormatException.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }


        /// <summary>
        /// 获取账户实体
        /// </summary>
        /// <param name="clsCardEntity">卡片实体</param>
        /// <param name="iAccKindId">账户类型</param>
        public override Entity.AccountEntity GetAccountEntity(Entity.CardEntity clsCardEntity, int iAccKindId)
        {
            // The account is rebuilt in three steps. First the user is found by meter number among
            // enabled accounts, then the account and price ids are found with the same joined
            // conditions as SetFormView, and finally the full account row is read. Card data then
            // overrides some of these fields.
            Entity.AccountEntity clsAccountEntity = new Entity.AccountEntity();

            using (System.Data.Common.DbDataReader DbReader 
                = m_clsDbOperate.GetRecord("Account","AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), 
                                           "and AC_Enabled = 1" ) )
			{
				if (DbReader.Read() ) 
				{
					clsAccountEntity.UserId             = int.Parse(DbReader["AC_UserId"].ToString() );
				}
                else
                {
                    // -1 marks that no enabled account has this meter number. It is then used as
                    // the user id in the joined lookups below, which can only match a user with
                    // that id.
                    clsAccountEntity.UserId             = -1;
                }

			}

             string[] astrFeild = {"*"};
            string[] astrTable = {"UserInfo","Account","Price"};
			string[] astrFeildName = { "U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] Where         = {"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"};
			string[] LinkOper      = {"and","and","and","and",""};
			string[] Oper          = {"=","=","=","=","="};
                         

			// Two separate lookups with identical conditions fetch AC_Id and P_Id, each with "-1"
			// as the last argument. int.Parse throws if either value is not an integer.
			clsAccountEntity.Id     = int.Parse( m_clsDbOperate.GetFieldValue(astrTable,"AC_Id",   
                                                                              astrFeildName,Oper,
                                                                              Where,LinkOper,"-1") );
			clsAccountEntity.PriceId= int.Parse( m_clsDbOperate.GetFieldValue(astrTable,"P_Id",  
                                                                              astrFeildName,Oper,
                                                                              Where,LinkOper,"-1") );

			// The meter number comes from the card rather than the database, so it is set even
			// when no account row is found.
			clsAccountEntity.MeterNo= clsCardEntity.m_iMeterNo;
           
            // When the id matches no row, these fields keep their AccountEntity defaults, and only
            // the card-driven fields below are filled.
            using(System.Data.Common.DbDataReader DbReader = 
                      m_clsDbOperate.GetRecord("Account","*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by AC_Id"))
			{
				if (DbReader.Read()) 
				{
					clsAccountEntity.OverFlat           = (int)DbReader["AC_OverFlat"];			    
				    clsAccountEntity.Electric           = (int)DbReader["AC_Electric"];
				    clsAccountEntity.MagneticStatus     = (int)DbReader["AC_MagneticStatus"];
				    clsAccountEntity.BrushDate          = System.DateTime.Parse(DbReader["AC_BrushDate"].ToString() );
				    clsAccountEntity.TotalAmount        = double.Parse(DbReader["AC_TotalAmount"].ToString());
				    clsAccountEntity.UserAmount         = double.Parse(DbReader["AC_UserAmount"].ToString());
					clsAccountEntity.UserAmount1        = double.Parse(DbReader["AC_UserAmount1"].ToString());
				    clsAccountEntity.UserAmount2        = double.Parse(DbReader["AC_UserAmount2"].ToString());
				    clsAccountEntity.UserAmount3        = double.Parse(DbReader["AC_UserAmount3"].ToString());
				    clsAccountEntity.UserAmount4        = double.Parse(DbReader["AC_UserAmount4"].ToString());
				    clsAccountEntity.UserAmount5        = double.Parse(DbReader["AC_UserAmount5"].ToString());
				    clsAccountEntity.Enabled            = (int)DbReader["AC_Enabled"];
				    clsAccountEntity.MeterSn            = DbReader["AC_MeterSn"].ToString().Trim();
				    clsAccountEntity.StartCode          = double.Parse( DbReader["AC_StartCode"].ToString());
				}
			}
            
		    // The card's return flag decides the source of the readings: the values reported by
		    // the card for BuyWater, otherwise the database values read above.
		    clsAccountEntity.BrushFlag              = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

			if (clsAccountEntity.BrushFlag == (int)BrushFlagEnum.BuyWater)   //购气				
			{
				// For a BuyWater flag, every meter reading comes from the card's read parameters
				// and CardLeave is 0.
				clsAccountEntity.OverFlat           = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
				clsAccountEntity.Electric           = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
				clsAccountEntity.MagneticStatus     = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
				clsAccountEntity.BrushDate          = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                clsAccountEntity.TotalAmount        = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
				clsAccountEntity.UserAmount         = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
				clsAccountEntity.UserAmount1        = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
				clsAccountEntity.UserAmount2        = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
				clsAccountEntity.UserAmount3        = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
				clsAccountEntity.UserAmount4        = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
				clsAccountEntity.UserAmount5        = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
				clsAccountEntity.CardLeave          = 0;
			}
			else                                                 //补卡及其他方式退卡
			{
				// For any other flag, the stored readings are kept and CardLeave records the
				// amount last written to the card.
				clsAccountEntity.CardLeave	        = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
			}

            return clsAccountEntity;

        }
 
        /// <summary>
        /// 设置发售卡片界面
        /// </summary>
        /// <param name="frmCardDef">发售卡片界面</param>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
		{
			// The base setup runs first. The list view is then moved down 25 pixels from its
			// current position, so the shift adds up if this runs more than once on the same form.
			base.SetViewForm(frmCardDef);

			frmCardDef.lblPriceKind.Visible    = true;
			frmCardDef.cboPriceKind.Visible    = true;
            frmCardDef.lstvCardInfo.Location   = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y+25);
            

            // The order of these six entries defines the indexes that CheckText and GetCardEntity
            // switch on: 0 new, 1 parameter, 2 clear, 3 check, 4 valve and 5 time card. The count
            // test is always true after these adds, so the first entry is preselected.
            frmCardDef.cboCardKind.Items.Clear();

			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            
			if (frmCardDef.cboCardKind.Items.Count>0) 
			{ 
				frmCardDef.cboCardKind.SelectedIndex = 0;
			} 
			
			//价格列表
			int iAccKindId     = Entity.AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());  //将帐户名称(水量,气量,电量...)
           
			frmCardDef.cboPriceKind.Items.Clear();

            // Only prices belonging to the form's account kind are listed, in P_Id order, so index
            // 0 is the lowest id.
            using (System.Data.Common.DbDataReader DbReader
                = m_clsDbOperate.GetRecord("Price", "P_Name","P_AccKindId", "=",iAccKindId.ToString() ,"order by P_Id") )
			{
				while(DbReader.Read())
				{
					frmCardDef.cboPriceKind.Items.Add(DbReader["P_Name"].ToString().Trim());
				}
			}
		}

        /// <summary>
        /// 检查发卡界面文本框是否满足输入条件
        /// </summary>
        /// <param name="frmCardDef">发售卡片界面</param>
        public override bool CheckText(App.View.frmCardDef frmCardDef)
        {
            // Index 1 is the parameter card, whose contents include price data. It therefore
            // cannot be issued without a selected price.
            if (frmCardDef.cboCardKind.SelectedIndex == 1              &&
                frmCardDef.cboPriceKind.SelectedIndex < 0 )
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message9"),"", 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取卡片实体
        /// </summary>
        /// <param name="frmCardDef">发售卡片界面</param>
        public override Entity.CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            // Builds a card to be issued. The system parameters come from the form's account kind
            // through five separate AccountKind lookups by id, the clock comes from two pickers,
            // the kind comes from the combo index, and the tiers come from the selected price.
            Entity.CardEntity clsCardEntity = new Entity.CardEntity();

            int iAccKindId = Entity.AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            
            clsCardEntity.m_clsSystemPara.m_iMeterKind      = 0;
			clsCardEntity.m_clsSystemPara.m_iSysCode        = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id",
																							"=",iAccKindId.ToString(),"-1" ).Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount    = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id",
                                                                                            "=",iAccKindId.ToString(),"-1" ).Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount   = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id",
                                                                                            "=",iAccKindId.ToString(),"-1" ).Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt     = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id",     
                                                                                            "=",iAccKindId.ToString(),"-1" ).Trim());
            clsCardEntity.m_clsSystemPara.m_dOverFlat       = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id",
                                                                                            "=",iAccKindId.ToString(),"-1" ).Trim());
            // Year, month and day are taken from dtpDate, and hour, minute and second from
            // dtpTime, so the two pickers together give one timestamp.
            clsCardEntity.m_clsTimePara.m_iYear             = frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth            = frmCardDef.dtpDate.Value.Month;		
			clsCardEntity.m_clsTimePara.m_iDay              = frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour             = frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute           = frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond           = frmCardDef.dtpTime.Value.Second;
            
            // The case numbers must follow the entry order built in SetViewForm. With no
            // selection, SelectedIndex is -1 and the kind becomes -1.
            switch(frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:                    //新卡
                    clsCardEntity.m_iCardKind       = (int)CardKindEnum.NewCard;
			        break;
                case 1:                    //表参数卡
					clsCardEntity.m_iCardKind       = (int)CardKindEnum.ParaCard;
                    break;
				case 2:                    //阀门清零卡
					clsCardEntity.m_iCardKind       = (int)CardKindEnum.ClearCard;
					break;
				case 3:                    //阀门检查卡
					clsCardEntity.m_iCardKind       = (int)CardKindEnum.CheckCard;
					break;
				case 4:                   //阀门直接开关卡
					clsCardEntity.m_iCardKind       = (int)CardKindEnum.ValueCard;
					break;
				case 5:                   //校时卡
					clsCardEntity.m_iCardKind       = (int)CardKindEnum.TimeCard;
					break;
				default:
					clsCardEntity.m_iCardKind       = -1;
					break;

            }

			// Without a price name, the id stays -1 and the query below looks up P_Id = -1. If
			// that matches no row, the price fields keep their defaults.
			int iPriceId = -1;

			if ( frmCardDef.cboPriceKind.Text.Trim().Length > 0 )
			{
				iPriceId = Entity.PriceEntityCtr.NameToId( frmCardDef.cboPriceKind.Text.Trim() );       
			}
            
			using(System.Data.Common.DbDataReader DbReader = 
                      m_clsDbOperate.GetRecord("Price","*", "P_Id", "=",iPriceId.ToString(),"order by P_Id"))
			{
				if (DbReader.Read()) 
				{					
					clsCardEntity.m_clsPricePara.m_dTon1    = double.Parse(DbReader["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2    = double.Parse(DbReader["P_Ton2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice1  = double.Parse(DbReader["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2  = double.Parse(DbReader["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3  = double.Parse(DbReader["P_Price3"].ToString().Trim());
				}
			}

            return clsCardEntity;

        }

        /// <summary>
        /// 显示卡信息
        /// </summary>
        /// <param name="frmCardDef">发售卡片界面</param>
        /// <param name="clsCardEntity">卡片实体</param>
        public override void FillView
        (App.View.frmCardDef frmCardDef, Entity.CardEntity clsCardEntity)
        {
            // Items.Clear keeps the two columns and removes only the rows. Each case below adds
            // one row per field, with the caption in column one and the value in column two.
            frmCardDef.lstvCardInfo.Items.Clear();

            System.Windows.Forms.ListViewItem listItem;
            switch(clsCardEntity.m_iCardKind)
            {
                case (int)CardKindEnum.NewCard:			
                    listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
                case (int)CardKindEnum.UserCard:		
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				case (int)CardKindEnum.ParaCard:		//表参数卡
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
				
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					// D4 zero-pads the system code to four digits; for example, 42 is shown as
					// "0042". Amounts are shown with one decimal and the Units2 caption, while
					// Price1 uses two decimals and Units1.
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
				
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F1")+
						m_clsIniFile.ReadFile("Units", "Units2").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1")+
						m_clsIniFile.ReadFile("Units", "Units2").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F1")+
						m_clsIniFile.ReadFile("Units", "Units2").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F1")+
						m_clsIniFile.ReadFile("Units", "Units2").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Price", "P_Base1").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsPricePara.m_dPrice1.ToString("F2")+
						m_clsIniFile.ReadFile("Units", "Units1").Trim());

					break;
				case (int)CardKindEnum.ClearCard:		//阀门清零卡
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					break;
				case (int)CardKindEnum.CheckCard:	
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case (int)CardKindEnum.ValueCard:	
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));				
					break;
				case (int)CardKindEnum.TimeCard:		//校时卡
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());

					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					// The Units21 to Units26 captions label the year through second values that
					// GetCardEntity took from the two pickers.
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units21").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units22").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units23").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units24").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units25").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units", "Units26").Trim());
					listItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					
					break;
				// Any kind not listed, including the -1 set for no selection, is shown as an
				// unknown card.
				default:	
					listItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
            }
        }

        /// <summary>
        /// 获取计量单位
        /// </summary>
        public override string GetUnits()
        {
            // Returns the same Units2 caption used for account amounts and the sales amount box in
            // this class.
            return m_clsIniFile.ReadFile("Units",    "Units2").Trim();
        }

        /// <summary>
        /// 格式化流量
        /// </summary>
        public override string FormatAmount(double dValue)
        {
            // Formats with one decimal; for example, 3.14159 becomes "3.1", matching the F1
            // rounding used in FormatEntity and the sales list.
            return dValue.ToString("F1");
        }
		#endregion

	}
}
