/*
 * Adapts the shared meter workflow to the YA858 meter by overriding Meter_Base hooks for the
 * price, account-kind, selling and card forms. Each form calls a SetViewForm or SetFormView method
 * to lay out controls, then CheckText or CheckInputKey to validate input, then FormatEntity to
 * round values before saving. Database reads go through m_clsDbOperate, mostly filtered to the
 * same fixed AK_MeterId list, and all labels and messages come from m_clsIniFile. Selling builds a
 * CardEntity for one of four data blocks chosen by AK_Block. Reading a card back turns its block
 * into an AccountEntity, scaling amounts by 100 in both directions.
 */
namespace Bus.Meter
{
	//
	// YA858电表类实现
	//
	public sealed class Meter_YA858 : Meter_Base
	{
		//********接口实现
		// frmPriceDef
		public override void SetViewForm( App.View.frmPriceDef frmPriceDef )
		{
			// Only the first price group stays visible, and all four unit labels get the same
			// Units15 text. Moving grpPrice1 up to y = 100 and the buttons up to y = 400 closes
			// the gap left by the hidden groups.
			frmPriceDef.grpPrice2.Visible = false;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;
			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile( "Units", "Units15" ).Trim();
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile( "Units", "Units15" ).Trim();
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile( "Units", "Units15" ).Trim();
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile( "Units", "Units15" ).Trim();
			frmPriceDef.grpPrice1.Location = new System.Drawing.Point( frmPriceDef.grpPrice1.Location.X, 100 );
			frmPriceDef.btnOk.Location = new System.Drawing.Point( frmPriceDef.btnOk.Location.X, 400 );
			frmPriceDef.btnCancel.Location = new System.Drawing.Point( frmPriceDef.btnCancel.Location.X, 400 );
			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			// The hidden price-length combo still has its first item selected, so code that reads
			// cboPriceLen sees index 0 instead of -1.
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		public override bool CheckText( App.View.frmPriceDef frmPriceDef )
		{
			// Only txtPrice1 is range-checked, and the bound is inclusive: 999.999 passes and 1000
			// is rejected. The message text is the ini entry followed by the bound.
			if ( double.Parse( frmPriceDef.txtPrice1.Text ) > 999.999 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmPriceDef", "Message5" ) + "999.999"
					, ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			return true;
		}
		
		public override void FormatEntity( ref Bus.Entity.PriceEntity clsPrice )
		{
			// Each value is rounded to three decimals by formatting with F3 and parsing the string
			// back. For example 0.12345 becomes "0.123" and then 0.123. Both steps use the current
			// culture, so the round trip is consistent.
			clsPrice.Base1 = double.Parse( clsPrice.Base1.ToString( "F3" ) );
			clsPrice.Other1 = double.Parse( clsPrice.Other1.ToString( "F3" ) );
			clsPrice.Other2 = double.Parse( clsPrice.Other2.ToString( "F3" ) );
			clsPrice.Price1 = double.Parse( clsPrice.Price1.ToString( "F3" ) );
		}
		
		public override bool CheckInputKey( App.View.frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox )
		{
			//
			// 检查输入合法性（小数点位数）
			//
			if ( frmPriceDef.txtBase1.Name == txtTextBox.Name )
			{
				// Boxes are matched by their Name, and the 3 is the allowed number of decimal
				// places from the check above. A true result from CheckBit makes this method
				// return false. txtPrice1 and any other box not listed here always return true.
				if ( CheckBit( txtTextBox, 3 ) ) return false;
			}
			else if ( frmPriceDef.txtOther1.Name == txtTextBox.Name )
			{
				if ( CheckBit( txtTextBox, 3 ) ) return false;
			}
			else if ( frmPriceDef.txtOther2.Name == txtTextBox.Name )
			{
				if ( CheckBit( txtTextBox, 3 ) ) return false;
			}
			return true;
		}

		// frmAccountDef
		public override void SetViewForm( App.View.frmAccountDef frmAccountDef )
		{
			//
			// 设置账户参数
			//
			// base
			base.SetViewForm( frmAccountDef );
			//
			// more code
			//
			frmAccountDef.cboMeterNum.Items.Clear();
			// The four block entries are added in order, so combo index i stands for block i + 1.
			// CheckText for this form depends on that mapping.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add( m_clsIniFile.ReadFile( "Block", "Num1" ).Trim() );
			frmAccountDef.cboBlock.Items.Add( m_clsIniFile.ReadFile( "Block", "Num2" ).Trim() );
			frmAccountDef.cboBlock.Items.Add( m_clsIniFile.ReadFile( "Block", "Num3" ).Trim() );
			frmAccountDef.cboBlock.Items.Add( m_clsIniFile.ReadFile( "Block", "Num4" ).Trim() );
			//
			// 获取系统密码
			//
			using ( System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord( "AccountKind", "*"
					, "AK_MeterId" , " in " , "(1,2,3,4,18,41,58,61)" , "order by AK_Id" ) )
			{
				// Only the first AccountKind row on the listed meter ids, ordered by AK_Id, is
				// read. Once any such kind exists, its password is shown as eight zero-padded
				// digits (1234 becomes "00001234"), masked and locked, so every later kind of
				// these meters reuses it.
				if ( clsReader.Read() )
				{
					//
					// 不是新增账户，系统密码不能更改
					//
					frmAccountDef.txtSysPsw.Text = ( ( int ) clsReader[ "AK_SysPsw" ] ).ToString( "D8" ).Trim();
					frmAccountDef.txtSysPsw.PasswordChar = '*';
					frmAccountDef.txtSysPsw.Enabled = false;
				}
				else
				{
					// When no kind of these meters exists yet, a fixed default password is filled
					// in, left unmasked and made editable.
					frmAccountDef.txtSysPsw.Text = "87654321";
					frmAccountDef.txtSysPsw.PasswordChar = '\0';
					frmAccountDef.txtSysPsw.Enabled = true;
				}
			}
			int iId;
			// TryParse leaves iId at 0 when the id box is empty or not numeric, so the lookup
			// below checks AK_Id = 0.
			int.TryParse( frmAccountDef.txtId.Text.Trim(), out iId );
			// An id already stored in AccountKind means an existing kind, so its block is locked.
			// A new kind is editable and gets default limit and system code, and its name is
			// copied from the meter-kind combo.
			if ( m_clsDbOperate.CheckRecord( "AccountKind", "AK_Id", "=", iId.ToString() ) )
			{
				//
				// 不是新增账户，用户块数不能更改
				//
				frmAccountDef.cboBlock.Enabled = false;
			}
			else
			{
				frmAccountDef.cboBlock.Enabled = true;
				frmAccountDef.txtLimitAmount.Text = "9999";
				frmAccountDef.txtSysCode.Text = "7781";
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}
			//
			// 设置表头参数单位
			//
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile( "Units", "Units28" );
			// All five amount labels use Units28. Strong prompt and level are masked with '-' and
			// disabled, while max amount and meter number are hidden.
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile( "Units", "Units28" ); 
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile( "Units", "Units28" );
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile( "Units", "Units28" ); 
			frmAccountDef.txtOverFlat.Enabled = true;
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile( "Units", "Units28" ); 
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
		
		public override bool CheckText( App.View.frmAccountDef frmAccountDef )
		{
			//
			// 检查参数合法性
			//
			string[] strTblList = { "AccountKind" };
			// The arrays are parallel: element i of the field, operator, value and connector
			// arrays forms one condition, and the last connector is empty. The block value is the
			// combo index plus one.
			string[] strFldList = { "AK_MeterId" , "AK_Block" };
			string[] strCfgList = { " in " , "=" };
			string[] strVluList = { "(1,2,3,4,18,41,58,61)" , ( frmAccountDef.cboBlock.SelectedIndex + 1 ).ToString() };
            string[] strLgcList = { "and" , "" };
            int iId;
            int.TryParse( frmAccountDef.txtId.Text.Trim(), out iId );
            //
            if ( ! m_clsDbOperate.CheckRecord( "AccountKind", "AK_Id", "=", iId.ToString() ) &&
                m_clsDbOperate.CheckRecord( strTblList, strFldList, strCfgList, strVluList, strLgcList ) )
            {
				// This duplicate check only applies to a kind whose id is not yet stored. It
				// rejects a block already used by another kind of these meters, so each block 1 to
				// 4 holds at most one such kind.
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message15" ), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			// All bounds are inclusive. The limit amount may reach 9999, and stored amount, weak
			// prompt and overdraft may each reach 99.
			if ( double.Parse( frmAccountDef.txtLimitAmount.Text ) > 9999 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message5" ) + "9999"
					, ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( double.Parse( frmAccountDef.txtStoredAmount.Text ) > 99 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message6" ) + "99"
					, ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( double.Parse( frmAccountDef.txtWeakPrompt.Text ) > 99 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message7" ) + "99"
					, ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( double.Parse( frmAccountDef.txtOverFlat.Text ) > 99 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message8" ) + "99"
					, ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			// Emptiness is tested before the range, so an empty system code gets its own message
			// instead of reaching int.Parse. The same order applies to the password, which must
			// then be exactly eight characters.
			if ( frmAccountDef.txtSysCode.Text.Length <= 0 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message11" ), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( int.Parse( frmAccountDef.txtSysCode.Text ) > 9999 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message12" ) + "9999", ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( frmAccountDef.txtSysPsw.Text.Length <= 0 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message13" ), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( frmAccountDef.txtSysPsw.Text.Length != 8 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmAccountDef", "Message14" ), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			return true;
		}
		
		public override void FormatEntity( ref Bus.Entity.AccountKindEntity clsAccountKind )
		{
			// Each amount is rounded to a whole number through an F0 round trip. For example 12.7
			// becomes "13" and then 13.
			clsAccountKind.LimitAmount = double.Parse( clsAccountKind.LimitAmount.ToString( "F0" ) );
			clsAccountKind.StoredAmount = double.Parse( clsAccountKind.StoredAmount.ToString( "F0" ) );
			clsAccountKind.WeakPrompt = double.Parse( clsAccountKind.WeakPrompt.ToString( "F0" ) );
			clsAccountKind.OverFlat = double.Parse( clsAccountKind.OverFlat.ToString( "F0" ) );
		}
		
		public override bool CheckInputKey( App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox )
		{
			//
			// 检查输入合法性
			//
			if ( frmAccountDef.txtLimitAmount.Name == txtTextBox.Name )
			{
				// A 0 here allows no decimal places in any of the four amount boxes. Boxes not
				// listed always pass.
				if ( CheckBit( txtTextBox, 0 ) ) return false;
			}
			else if ( frmAccountDef.txtStoredAmount.Name == txtTextBox.Name )
			{
				if ( CheckBit( txtTextBox, 0 ) ) return false;
			}
			else if ( frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name )
			{
				if ( CheckBit( txtTextBox, 0 ) ) return false;
			}
			else if ( frmAccountDef.txtOverFlat.Name == txtTextBox.Name )
			{
				if ( CheckBit( txtTextBox, 0 ) ) return false;
			}
			return true;
		}

		// frmSellDef
		public override void SetFormView( App.View.frmSellDef frmSellDef )
		{
			//
			// 销售
			//
#region 可销售方法
			// base
			base.SetFormView( frmSellDef );
			//
			// more code
			//
			frmSellDef.lstvAccount.Clear();
			//
			// 获取表状态
			//
			int iUserId = int.Parse( frmSellDef.txtUserId.Text.Trim() );
			int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId( frmSellDef.cboAccountKind.Text.Trim() );
			// Eight columns are added, and their order must match the eight sub-item values added
			// from the query row below.
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_BrushFlag" ).Trim(), 80 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_CardLeave" ).Trim()
				+ m_clsIniFile.ReadFile( "Units", "Units9" ).Trim(), 130 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_MeterNo" ).Trim(), 100 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_LeaveAmount" ).Trim()
				+ m_clsIniFile.ReadFile( "Units", "Units9" ).Trim(), 150 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_MotStatus" ).Trim(), 80 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_OverFlat" ).Trim(), 80 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_Electric" ).Trim(), 80 );
			frmSellDef.lstvAccount.Columns.Add( m_clsIniFile.ReadFile( "Account", "AC_StallStatus" ).Trim(), 80 );
			string[] strSltList = { "*" };
			string[] strTblList = { "UserInfo" , "Account" , "Price" };
			// The five conditions pair U_Id with AC_UserId, AC_PriceId with P_Id, P_AccKindId with
			// the kind id and U_Id with the user id, and they require AC_Enabled = 1.
			string[] strFldList = { "U_Id" , "AC_PriceId" , "P_AccKindId" , "U_Id" , "AC_Enabled" };
			string[] strVluList = { "AC_UserId" , "P_Id" , iAccKindId.ToString() , iUserId.ToString() , "1" };
			string[] strLgcList = { "and" , "and" , "and" , "and" , "" };
			string[] strCfgList = { "=" , "=" , "=" , "=" , "=" };
			string strExtra = "order by U_Id";
			using ( System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord( strTblList, strSltList, strFldList
				, strCfgList, strVluList, strLgcList, strExtra ) )
			{
				// Only the first matching row is shown. Its Tag keeps the raw numeric brush flag,
				// and the meter number is padded to seven digits, so 42 becomes "0000042". The
				// last column is filled from AC_OtherFlag.
				if ( clsReader.Read() )
				{
					System.Windows.Forms.ListViewItem clsView;
					clsView = frmSellDef.lstvAccount.Items.Add(
						Bus.Entity.AccountEntityCtr.BrushFlagToName( ( int ) clsReader[ "AC_BrushFlag" ] ).Trim() );
					clsView.Tag = ( int ) clsReader[ "AC_BrushFlag" ];
					clsView.SubItems.Add( double.Parse( clsReader[ "AC_CardLeave" ].ToString().Trim() ).ToString( "F0" ).Trim() );
					clsView.SubItems.Add( int.Parse( clsReader[ "AC_MeterNo" ].ToString().Trim() ).ToString( "D7" ).Trim() );
					clsView.SubItems.Add( double.Parse( clsReader[ "AC_LeaveAmount" ].ToString().Trim() ).ToString( "F0" ).Trim() );
					clsView.SubItems.Add( 
						Bus.Entity.AccountEntityCtr.MotStatusToName( ( int ) clsReader[ "AC_MotStatus" ] ).Trim() );
					clsView.SubItems.Add( 
						Bus.Entity.AccountEntityCtr.OverFlatToName( ( int ) clsReader[ "AC_OverFlat" ] ).Trim() );
					clsView.SubItems.Add( 
						Bus.Entity.AccountEntityCtr.ElectricToName( ( int ) clsReader[ "AC_Electric" ] ).Trim() );
					clsView.SubItems.Add(
						Bus.Entity.AccountEntityCtr.MotFlagToName( ( int ) clsReader[ "AC_OtherFlag" ] ).Trim() );
				}
			}
			//
			// 界面控制
			//
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = true;
			frmSellDef.txtMoney.Enabled = false;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile( "Units", "Units9" );
#endregion
		}
		
#region 可销售方法
		public override bool CheckNewCard( App.View.frmSellDef frmSellDef, Bus.Entity.CardEntity clsCardEntity)
		{
			// 获取已购电表的卡号
			int iUserId = int.Parse( frmSellDef.txtUserId.Text.Trim() );
			string strFldName = "AC_MeterNo";
			string[] strTblList = { "UserInfo" , "Account" , "Price" , "AccountKind" };
			string[] strFldList = { "U_Id" , "AC_PriceId" , "P_AccKindId" , "AK_MeterId" , "U_Id" , "AC_Enabled" };
			string[] strVluList = { "AC_UserId" , "P_Id" , "AK_Id" , "(1,2,3,4,18,41,58,61)" , iUserId.ToString() , "1" };
			string[] strCfgList = { "=" , "=" , "=" , " in " , "=" , "=" };
			string[] strLgcList = { "and" , "and" , "and" , "and" , "and"  , "" };
			//
			if ( clsCardEntity.m_iCardKind == 0 ) 
			{
				if ( m_clsDbOperate.CheckRecord( strTblList, strFldList, strCfgList, strVluList, strLgcList ) )
				{
					return false;
				}
				else return true;
			}
			else if ( clsCardEntity.m_iCardKind == 1 ) 
			{
				// Card kind 1 is accepted only if its meter number equals the AC_MeterNo stored
				// for this user, and "-1" is passed as the last argument of the lookup. Any other
				// card kind returns false.
				if ( clsCardEntity.m_iMeterNo != 
					int.Parse( m_clsDbOperate.GetFieldValue( strTblList, strFldName, strFldList, strCfgList, strVluList, strLgcList, "-1" ) ) ) 
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public override bool CheckText( App.View.frmSellDef frmSellDef )
		{
			//
			// 检查输入合法性（小数点位数 金额上限）
			//
			int iBit = 0;
			int iLen = frmSellDef.txtAmount.Text.Trim().Length;
			if ( frmSellDef.txtAmount.Text.IndexOf( ',' ) < iLen - iBit - 1 && frmSellDef.txtAmount.Text.IndexOf( ',' ) >= 0 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmSellDef", "Message15" ), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			if ( frmSellDef.txtAmount.Text.IndexOf( '.' ) < iLen - iBit - 1 && frmSellDef.txtAmount.Text.IndexOf( '.' ) >= 0 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmSellDef", "Message15" ), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			//
			// 检查购电量是否超出金额上限
			//
			double dAmount = double.Parse( 
				m_clsDbOperate.GetFieldValue( "AccountKind", "AK_LimitAmount", "AK_Name", "=" , 
					m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()) , "-1" ).Trim() );
			// The stored limit is compared after multiplying by 100. With a limit of 9999, entries
			// up to 999900 pass. The message shows the unscaled limit.
			if ( double.Parse( frmSellDef.txtAmount.Text.Trim() ) > dAmount * 100 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmSellDef", "Message19" ) + dAmount.ToString(), ""
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			//
			// 检查购电量是否按100整数倍购买
			//
			int iAmount = ( int ) double.Parse( frmSellDef.txtAmount.Text.Trim() );
			if ( iAmount % 100 !=0 )
			{
				System.Windows.Forms.MessageBox.Show( m_clsIniFile.ReadFile( "frmSellDef", "Message67" ),
					"",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Asterisk
					);
				return false;
			}
			return true;
		}
		
		public override Bus.Entity.CardEntity GetCardEntity( 
			App.View.frmSellDef frmSellDef, Bus.Entity.DetailEntity clsDetailEntity, int iMeterNo ) 
		{
			//
			// 获取购电卡初始信息
			//
			Bus.Entity.CardEntity clsCardEntity = new Bus.Entity.CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;
			clsCardEntity.m_iOperateBlock = int.Parse( m_clsDbOperate.GetFieldValue( "AccountKind", "AK_Block",
				"AK_Name", "=" , m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()) , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse( m_clsDbOperate.GetFieldValue( "AccountKind", "AK_SysPsw",
				"AK_Name", "=" , m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()) , "-1" ).Trim() );
			
			// Only the block named by AK_Block gets write data, and the charge is divided by 100,
			// so 500 becomes 5. If the block is outside 1 to 4, no write data is set at all.
			if ( clsCardEntity.m_iOperateBlock == 1 )
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount / 100;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate = 0;
			}
			else if ( clsCardEntity.m_iOperateBlock == 2 )
			{
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount / 100;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate = 0;
			}
			else if ( clsCardEntity.m_iOperateBlock == 3 )
			{
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount / 100;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate = 0;
			}
			else if ( clsCardEntity.m_iOperateBlock == 4 )
			{
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount / 100;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate = 0;
			}
			return clsCardEntity;
		}

		public override int GetNewMeterNo( App.View.frmSellDef frmSellDef )
		{
			//
			// 获取新卡号
			//
			string[] strSltList = { "*" };
			string[] strTblList = { "UserInfo" , "Account" , "Price" , "AccountKind" };
			string[] strFldList = { "U_Id" , "AC_PriceId" , "P_AccKindId" , "AK_MeterId" , "U_Id" , "AC_Enabled" };
			string[] strVluList = { "AC_UserId" , "P_Id" , "AK_Id" , "(1,2,3,4,18,41,58,61)" 
					, int.Parse( frmSellDef.txtUserId.Text.Trim() ).ToString() , "1" };
			string[] strCfgList = { "=" , "=" , "=" , " in " , "=" , "=" };
			string[] strLgcList = { "and" , "and" , "and" , "and" , "and"  , "" };
			string strExtra = "order by U_Id";
            using ( System.Data.Common.DbDataReader clsReader =  m_clsDbOperate.GetRecord( strTblList, strSltList, strFldList
				, strCfgList, strVluList, strLgcList, strExtra ))
			{
				if ( clsReader.Read() )
				{
					return ( int ) clsReader[ "AC_MeterNo" ];
				}
			}
			// With no existing account, a random base is chosen: Next(25) gives 0 to 24, times
			// 2000, so the base is 0 to 48000 (for example 3 gives 6000). That base goes to
			// GetMaxValue, and one is added to the result.
			System.Random clsRandom = new System.Random();
			int iBegin = clsRandom.Next( 25 ) * 2000;
			string strTable = "Account";
			return ( int ) m_clsDbOperate.GetMaxValue( strTable, "AC_MeterNo",iBegin ) + 1;
		}
		
		public override double CardLeave( App.View.frmSellDef frmSellDef )
		{
			// The typed amount is returned without the divide-by-100 applied when writing to the
			// card. int.Parse or double.Parse throws on text that is not a number.
			return double.Parse( frmSellDef.txtAmount.Text.Trim() );
		}
		
		public override Bus.Entity.AccountEntity GetAccountEntity( 
			Bus.Entity.CardEntity clsCardEntity, int iAccKindId ) 
		{
			Bus.Entity.AccountEntity clsAccount = new Bus.Entity.AccountEntity();
			// The block number decides below which of the card's four parameter sets is read back.
			int iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ));
			using ( System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord(
				"Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString() , "and AC_Enabled = 1" ) )
			{
				// The user is found through the enabled Account row that holds the card's meter
				// number, and becomes -1 when there is none.
				if ( clsReader.Read() )	{ clsAccount.UserId = int.Parse( clsReader[ "AC_UserId" ].ToString() ); }
				else { clsAccount.UserId = -1; }
			}
			string[] strTblList = { "UserInfo" , "Account" , "Price" };
			string[] strFldList = { "U_Id" , "AC_PriceId" , "P_AccKindId" , "U_Id" , "AC_Enabled" };
			string[] strVluList = { "AC_UserId" , "P_Id" , iAccKindId.ToString() , clsAccount.UserId.ToString() , "1" };
			string[] strLgcList = { "and" , "and" , "and" , "and" , "" };
			string[] strCfgList = { "=" , "=" , "=" , "=" , "=" };
			// The account and price ids come from the same three-table conditions used by the sell
			// view, now keyed on the user found above.
			clsAccount.Id = int.Parse( m_clsDbOperate.GetFieldValue(
				strTblList, "AC_Id", strFldList, strCfgList, strVluList, strLgcList, "-1" ));
			clsAccount.PriceId = int.Parse( m_clsDbOperate.GetFieldValue(
				strTblList, "P_Id", strFldList, strCfgList, strVluList, strLgcList, "-1" ));
			clsAccount.MeterNo = clsCardEntity.m_iMeterNo;
			using ( System.Data.Common.DbDataReader clsReader = m_clsDbOperate.GetRecord( "Account", "*", "AC_Id", "=", clsAccount.Id.ToString() , "order by  AC_Id" ) )
			{
				// Stored account state is loaded first as a baseline, so fields the card does not
				// report keep their database values.
				if ( clsReader.Read() )
				{
					clsAccount.MotStatus = ( int ) clsReader[ "AC_MotStatus" ];
					clsAccount.OverFlat = ( int ) clsReader[ "AC_OverFlat" ];
					clsAccount.Electric = ( int ) clsReader[ "AC_Electric" ];
					clsAccount.OtherFlag = ( int ) clsReader[ "AC_OtherFlag" ];
					clsAccount.LeaveAmount = double.Parse( clsReader[ "AC_LeaveAmount" ].ToString() );
					clsAccount.Enabled = ( int ) clsReader[ "AC_Enabled" ];
					clsAccount.MeterSn = clsReader[ "AC_MeterSn" ].ToString().Trim();
					clsAccount.StartCode = double.Parse( clsReader[ "AC_StartCode" ].ToString() );
				}
			}
			// A return flag of 1 means the card came back from the meter. Status is then taken
			// from the card, and the remaining amount is scaled by 100 and made negative when
			// OverFlat is nonzero, so 12.34 with OverFlat 1 gives -1234. Otherwise only CardLeave
			// is set, from the written amount times 100, so 5 becomes 500.
			if ( iOperateBlock == 1 )
			{
				clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if ( clsAccount.BrushFlag == 1 )
				{
					clsAccount.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
					clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
					clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
					if ( clsAccount.OverFlat == 0 )
					{
						clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount * 100;
					}
					else
					{
						clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount * 100;
					}
					clsAccount.CardLeave = 0;
				}
				else
				{
					clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 100;
				}
			}
			else if ( iOperateBlock == 2 )
			{
				clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if ( clsAccount.BrushFlag == 1 )
				{
					clsAccount.MotStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
					clsAccount.OverFlat = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
					clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag;
					if ( clsAccount.OverFlat == 0 )
					{
						clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount * 100;
					}
					else
					{
						clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount * 100;
					}
					clsAccount.CardLeave = 0;
				}
				else
				{
					clsAccount.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount * 100;
				}
			}
			else if ( iOperateBlock == 3 )
			{
				clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if ( clsAccount.BrushFlag == 1 )
				{
					clsAccount.MotStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
					clsAccount.OverFlat = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
					clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag;
					if ( clsAccount.OverFlat == 0 )
					{
						clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount * 100;
					}
					else
					{
						clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount * 100;
					}
					clsAccount.CardLeave = 0;
				}
				else
				{
					clsAccount.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount * 100;
				}
			}
			else if ( iOperateBlock == 4 )
			{
				clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
				if ( clsAccount.BrushFlag == 1 )
				{
					clsAccount.MotStatus = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
					clsAccount.OverFlat = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat;
					clsAccount.Electric = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric;
					clsAccount.OtherFlag = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag;
					if ( clsAccount.OverFlat == 0 )
					{
						clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount * 100;
					}
					else
					{
						clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount * 100;
					}
					clsAccount.CardLeave = 0;
				}
				else
				{
					clsAccount.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount * 100;
				}
			}
			return clsAccount;
		}
#endregion

		// frmCardDef
		public override void SetViewForm( App.View.frmCardDef frmCardDef )
		{
			base.SetViewForm( frmCardDef );
			// Exactly eight entries are added, and their index order is what the switch in
			// GetCardEntity maps to card-kind codes.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "NewCard16" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "SetCard" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "ClearCard" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CheckCard" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "StatusCard" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "ValueCard" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "TimeCard" ).Trim() );
			frmCardDef.cboCardKind.Items.Add( m_clsIniFile.ReadFile( "CardKind", "NewCard32" ).Trim() );
			if ( frmCardDef.cboCardKind.Items.Count > 0 )
				frmCardDef.cboCardKind.SelectedIndex = 0;
		}
		
		public override Bus.Entity.CardEntity GetCardEntity( App.View.frmCardDef frmCardDef )
		{
			Bus.Entity.CardEntity clsCardEntity = new Bus.Entity.CardEntity();
			// Every system parameter is read from the AccountKind row whose id matches the kind
			// name in txtAccountKind.
			int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId( frmCardDef.txtAccountKind.Text.Trim() );
			clsCardEntity.m_iOperateBlock = int.Parse( m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse( m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysPsw"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse( m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse( m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse( m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse( m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse( m_clsDbOperate.GetFieldValue( "AccountKind", "AK_OverFlat"
				, "AK_Id", "=", iAccKindId.ToString() , "-1" ).Trim() );
            
			// Shift binds tighter than OR, so the block minus one is placed in bits 4 and up, over
			// a low value of 3. For example block 1 gives 3 and block 3 gives 3 | 32 = 35.
			clsCardEntity.m_clsSystemPara.m_iMeterKind = 3 | (clsCardEntity.m_iOperateBlock - 1) << 4 ;
			// The date parts come from dtpDate and the time parts from dtpTime, which are separate
			// pickers.
			clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;
            // Combo indexes map to card codes with a gap: code 1 is never produced here, and index
            // 7 maps to 100. Any other index, including -1 for no selection, gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0 : clsCardEntity.m_iCardKind = 0; break;	// 发行卡
				case 1 : clsCardEntity.m_iCardKind = 2; break;	// 参数设置卡
				case 2 : clsCardEntity.m_iCardKind = 3; break;	// 清零卡
				case 3 : clsCardEntity.m_iCardKind = 4; break;	// 补抄卡
				case 4 : clsCardEntity.m_iCardKind = 5; break;	// 状态卡
				case 5 : clsCardEntity.m_iCardKind = 6; break;	// 钱包卡
				case 6 : clsCardEntity.m_iCardKind = 7; break;	// 校时卡
				case 7 : clsCardEntity.m_iCardKind = 100; break;	// 标准卡256数据块
				default : clsCardEntity.m_iCardKind = -1; break;//非可操作卡
			}
			return clsCardEntity;
		}

		public override void FillView( App.View.frmCardDef frmCardDef, Bus.Entity.CardEntity clsCardEntity )
		{
			// The list is rebuilt on each call. Every kind begins with a card-kind row, and kinds
			// that carry parameters add rows for them. Codes with no case, including 100, show the
			// unknown-card text.
			frmCardDef.lstvCardInfo.Items.Clear();
			System.Windows.Forms.ListViewItem clsView;
			switch (clsCardEntity.m_iCardKind)
			{
				case 0 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "NewCard" ).Trim() );
					break;
				case 1 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "UserCard" ).Trim() );
                    break;
				case 2 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "SetCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					// The system code is padded to four digits, so 12 shows as "0012". Amount rows
					// show whole numbers followed by the Units28 text.
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysPsw" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8") );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_OverFlat" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0") + m_clsIniFile.ReadFile( "Units", "Units28" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_WeakPrompt" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile( "Units", "Units28" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_LimitAmount" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile( "Units", "Units28" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_StoredAmount" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile( "Units", "Units28" ).Trim() );
					break;
				case 3 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "ClearCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					break;
				case 4 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "CheckCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					break;
				case 5 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "StatusCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					break;
				case 6 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "ValueCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					break;
				case 7 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "TimeCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					// Time-card rows label each date and time part with the Units21 to Units26
					// texts and show the raw numbers without padding.
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "Units", "Units21" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsTimePara.m_iYear.ToString() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "Units", "Units22" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsTimePara.m_iMonth.ToString() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "Units", "Units23" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsTimePara.m_iDay.ToString() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "Units", "Units24" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsTimePara.m_iHour.ToString() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "Units", "Units25" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsTimePara.m_iMinute.ToString() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "Units", "Units26" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsTimePara.m_iSecond.ToString() );
					break;
				case 10 : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "ClearingCard" ).Trim() );
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "AccountKind", "AK_SysCode" ).Trim() );
					clsView.SubItems.Add( clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4") );
					break;
				default : 
					clsView = frmCardDef.lstvCardInfo.Items.Add( m_clsIniFile.ReadFile( "CardKind", "CardKind" ).Trim() );
					clsView.SubItems.Add( m_clsIniFile.ReadFile( "CardKind", "UnknowCard" ).Trim() );
					break;
			}
		}
		
		//***************************
		public override string GetUnits()
		{
			// These are the same Units9 units used for the sell-form amount column and label.
			return m_clsIniFile.ReadFile( "Units", "Units9" ).Trim();
		}
		
		public override string FormatAmount( double dValue )
		{
			// Amounts are shown as whole numbers, so 12.6 becomes "13", matching the F0 rounding
			// used elsewhere in this class.
			return dValue.ToString( "F0" );
		}
	}
}
