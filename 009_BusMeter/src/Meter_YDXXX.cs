/*
 * Adapts the shared meter base class to one meter type across four forms: price parameters,
 * meter-kind (AccountKind) parameters, the sell screen and the card tool. For each form, the
 * overrides set up controls, validate input, round entity values, or move data between the
 * database and a CardEntity. Labels and messages come from the inherited m_clsIniFile, and every
 * lookup goes through the inherited m_clsDbOperate; several queries limit AccountKind rows to
 * AK_MeterId 50 or 51. A kind's AK_Block value ties the forms together: it is chosen by list
 * position in the account form, picks which of eight MeterPara slots a sell card is written to,
 * and picks which slot GetAccountEntity reads back. Card kinds travel as integer codes from
 * GetCardEntity and CheckNewCard into FillView, and amounts are whole numbers (F0) except price
 * values, which keep two decimals (F2).
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Drawing;

using App.View;
using Brametia.DBServer;
using Brametia.Files;

using Bus.Entity;

namespace Bus.Meter
{
	/// <summary>
	/// 表具配置管理。
	/// </summary>
	public sealed class Meter_YDXXX:Meter_Base
	{
		/*************************价格参数配置*******************************/

		/// <summary>
		/// 设置主窗体视图
		/// </summary>
		/// <param name="frmPriceDef">价格参数配置窗体</param>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			// Hides the second price group, the date group and the level group; the fields left in
			// use are the ones FormatEntity and CheckInputKey handle below.
			frmPriceDef.grpPrice2.Visible			= false;
			frmPriceDef.grpDate.Visible				= false;
			frmPriceDef.grpEleLevel.Visible			= false;
			
			// All four unit labels read the same Units12 key, so the price, base and both other
			// fields show one common unit.
			frmPriceDef.lblOtherUnits1.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text			= m_clsIniFile.ReadFile("Units","Units12").Trim();

			// Pins grpPrice1 at y = 100 and both buttons at y = 400 while keeping their X, so the
			// layout no longer depends on where the hidden groups sat.
			frmPriceDef.grpPrice1.Location			= new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
			frmPriceDef.btnOk.Location				= new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
			frmPriceDef.btnCancel.Location			= new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

			// The price-length selector is hidden but still set to its first entry, so any code
			// that reads its SelectedIndex gets 0 rather than -1.
			frmPriceDef.lblPriceLen.Visible			= false;
			frmPriceDef.cboPriceLen.Visible			= false;
			frmPriceDef.cboPriceLen.SelectedIndex	= 0;
		}

		/// <summary>
		/// 检查输入的有效性
		/// </summary>
		/// <param name="frmPriceDef">价格参数配置窗体</param>
		/// <returns></returns>
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			// Only Price1 is range-checked here, against 999.99, the largest two-decimal value
			// below 1000; Double.Parse throws FormatException on empty or non-numeric text, so
			// such input leaves as an exception, not as false.
			if(Double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
			{
				// The message is the ini text with the bound appended, so the user sees the limit
				// itself.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5") + "999.99",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 格式化实例数据小数点
		/// </summary>
		/// <param name="clsPrice">价格参数实例</param>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Rounds each value to two decimals by formatting and parsing it back: 3.14159 becomes
			// "3.14" and then 3.14. Both steps use the current culture, so the round trip stays
			// consistent; the ref entity is changed in place.
			clsPrice.Base1						= Double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Other1						= Double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2						= Double.Parse(clsPrice.Other2.ToString("F2"));
			clsPrice.Price1						= Double.Parse(clsPrice.Price1.ToString("F2"));
		}

		/// <summary>
		/// 检查对应文本框输入键的有效性
		/// </summary>
		/// <param name="frmPriceDef">价格参数配置窗体</param>
		/// <param name="txtTextBox">文本框</param>
		/// <returns></returns>
		public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			// Finds the sending box by its Name, not by reference. The three fields share one
			// check with 2, the same decimal count FormatEntity keeps. A true result from CheckBit
			// blocks the key by returning false; any box not listed, including txtPrice1, gets
			// true.
			if(frmPriceDef.txtBase1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))
				{
					return false;
				}
			}
			else if(frmPriceDef.txtOther1.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))
				{
					return false;
				}
			}
			else if(frmPriceDef.txtOther2.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,2))
				{
					return false;
				}
			}

			return true;
		}

		/*************************表用参数配置*******************************/

		/// <summary>
		/// 设置表用参数配置窗体初始视图
		/// </summary>
		/// <param name="frmAccountDef">表用参数配置窗体</param>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			// The base setup runs first, so every setting below overrides what it chose.
			base.SetViewForm(frmAccountDef);

			// cboMeterNum is emptied here and hidden at the end, so this meter type never offers a
			// meter-number choice.
			frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboBlock.Items.Clear();
			// Adds eight block entries, skipping key Num5. The position matters, not the label:
			// CheckText stores SelectedIndex + 1 as AK_Block, so the fifth entry (Num6 text) is
			// saved as block 5 and the last (Num9 text) as block 8, the range the card slot
			// switches accept.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num3").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num4").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num6").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num7").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num8").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num9").Trim());
			
			// Takes the first AccountKind row with AK_MeterId 50 or 51 in AK_Id order. Its system
			// code is copied and locked, so a new kind reuses the existing code; when no such row
			// exists, the literal 7781 is offered and left editable. The using block closes the
			// reader before the next database call.
			using(DbDataReader sdr = m_clsDbOperate.GetRecord("AccountKind","*","AK_MeterId"," in ","(50,51)","order by AK_Id"))
			{
				if(sdr.Read())
				{
					frmAccountDef.txtSysCode.Text	= sdr["AK_SysCode"].ToString().Trim();
					frmAccountDef.txtSysCode.Enabled= false;
				}
				else
				{
					frmAccountDef.txtSysCode.Text	= "7781";
					frmAccountDef.txtSysCode.Enabled= true;
				}
			}

			// An id already in AccountKind means an existing kind is being edited, so its block
			// stays locked. A new kind gets the block enabled, a limit defaulting to 999999 (the
			// CheckText maximum) and a name copied from the meter-kind box.
			if(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboBlock.Enabled		= false;
			}
			else
			{
				frmAccountDef.cboBlock.Enabled		= true;
				frmAccountDef.txtLimitAmount.Text	= "999999";
				frmAccountDef.txtName.Text			= frmAccountDef.cboMeterKind.Text.Trim();
			}

			// The system password, overdraft and level fields are disabled and masked with '-'.
			// The editable amount fields show the Units2 unit, the same one GetUnits returns.
			frmAccountDef.txtSysPsw.Enabled			= false;
			frmAccountDef.txtSysPsw.PasswordChar	= '-';
			
			frmAccountDef.lblLimitAmountUnits.Text	= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtLimitAmount.Enabled	= true;
			
			frmAccountDef.lblStoredAmountUnits.Text	= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStoredAmount.Enabled	= true;
			
			frmAccountDef.lblWeakPromptUnits.Text	= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtWeakPrompt.Enabled		= true;

			frmAccountDef.lblOverFlatUnits.Text		= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtOverFlat.PasswordChar	= '-';
			frmAccountDef.txtOverFlat.Enabled		= false;

			frmAccountDef.lblStrongPromptUnits.Text	= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStrongPrompt.Enabled	= true;

			// The level field has no unit, so its label is blanked rather than left with a
			// base-class value.
			frmAccountDef.lblEleLevelUnits.Text		= "";
			frmAccountDef.txtEleLevel.PasswordChar	= '-';
			frmAccountDef.txtEleLevel.Enabled		= false;

			// The maximum-amount row and the meter-number row are hidden; CheckText and
			// FormatEntity never read those fields for this meter.
			frmAccountDef.lblMaxAmount.Visible		= false;
			frmAccountDef.lblMaxAmountUnits.Visible	= false;
			frmAccountDef.txtMaxAmount.Visible		= false;

			frmAccountDef.cboMeterNum.Visible		= false;
			frmAccountDef.lblMeterNum.Visible		= false;
		}

		/// <summary>
		/// 检查输入的有效性
		/// </summary>
		/// <param name="frmAccountDef">表用参数配置窗体</param>
		/// <returns></returns>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			// These parallel arrays describe one compound condition. Element i of the field, logic
			// and value arrays forms one test, and strFlag[i] joins it to the next; the last flag
			// is empty because nothing follows.
			string[]	strTableNames,		// 数据表名
						strFieldNames,		// 字段名
						strLogic,			// 逻辑值
						strFieldValue,		// 字段值
						strFlag;			// 前导操作符

			strTableNames	= new string[1]{"AccountKind"};
			
			strFieldNames	= new string[2]{"AK_MeterId","AK_Block"};
			
			// "(50,51)" paired with " in " gives a set test. The second value turns the block list
			// index into the stored block number, as described in SetViewForm.
			strFieldValue	= new string[2]{"(50,51)"	,(frmAccountDef.cboBlock.SelectedIndex + 1).ToString()};
			
			strFlag			= new string[2]{"and"		,""};

			strLogic		= new string[2]{" in "		, "="};
			
			// The duplicate-block test applies only to new kinds: if another kind with AK_MeterId
			// 50 or 51 already uses the chosen block, saving is refused. Edits skip it because
			// their block cannot be changed.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				if(m_clsDbOperate.CheckRecord(strTableNames,strFieldNames,strLogic,strFieldValue,strFlag))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),
						"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			// Upper bounds are checked in order: limit and stored amount at most 999999, weak and
			// strong prompts at most 9999. The first failure shows its message and returns false;
			// negative values are not rejected here.
			if(Double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5") + "999999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(Double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6") + "999999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(Double.Parse(frmAccountDef.txtWeakPrompt.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7") + "9999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(Double.Parse(frmAccountDef.txtStrongPrompt.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message9") + "9999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// The length test comes before Int32.Parse, so an empty code gets Message11 instead of
			// a FormatException.
			if(frmAccountDef.txtSysCode.Text.Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// The code must fit four digits, matching the D4 display in FillView, and the literal
			// 6902 is refused separately with its own message.
			if(Int32.Parse(frmAccountDef.txtSysCode.Text) > 9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12") + "9999",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(Int32.Parse(frmAccountDef.txtSysCode.Text) == 6902)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message30") + "6902",
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 格式化实例数据小数点
		/// </summary>
		/// <param name="clsAccountKind">表用参数实例</param>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// Rounds each amount to a whole number by text round trip: 1234.6 becomes "1235" and
			// then 1235.
			clsAccountKind.LimitAmount		= Double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount		= Double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
			clsAccountKind.WeakPrompt		= Double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.StrongPrompt		= Double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
		}

		/// <summary>
		/// 检查对应文本框输入键的有效性
		/// </summary>
		/// <param name="frmAccountDef">表用参数配置窗体</param>
		/// <param name="txtTextBox">文本框</param>
		/// <returns></returns>
		public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			// Four amount boxes share a check with 0, matching the F0 rounding in FormatEntity.
			// Any other box passes with true.
			if(frmAccountDef.txtLimitAmount.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}
			else if(frmAccountDef.txtStoredAmount.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}
			else if(frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}
			else if(frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name)
			{
				if(CheckBit(txtTextBox,0))
				{
					return false;
				}
			}

			return true;
		}

		/*************************用电信息*******************************/

		/// <summary>
		/// 设置用电信息配置窗体初始视图
		/// </summary>
		/// <param name="frmSellDef">用电信息配置窗体</param>
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// The base view is set first; the list and field settings below override it.
			base.SetFormView(frmSellDef);

			// ListView.Clear removes both items and columns, so the eight columns can be added
			// again on every call without piling up.
			frmSellDef.lstvAccount.Clear();

			// Int32.Parse throws if the user id box is empty or non-numeric. The meter kind is
			// turned from its display name into an id for the query.
			int		iUserId		= Int32.Parse(frmSellDef.txtUserId.Text.Trim());
			int		iMeterKind	= AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			string	m_strSql;
			string[] strSelect,		// 查询字段
				strTableNames,		// 数据表名
				strFieldNames,		// 字段名
				strLogic,			// 逻辑值
				strFieldValue,		// 字段值
				strFlag;			// 前导操作符

			// Eight columns with pixel widths; amount headers get the Units2 unit appended. Their
			// order must match the order of the item text and seven sub-items added below.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim()			,80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim() 
				+ m_clsIniFile.ReadFile("Units","Units2")														,130);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim()				,100);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim()			,80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim() 
				+ m_clsIniFile.ReadFile("Units","Units2")														,150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim()
				+ m_clsIniFile.ReadFile("Units","Units2")														,150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()
				+ m_clsIniFile.ReadFile("Units","Units2")														,150);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverflatAmount").Trim()
				+ m_clsIniFile.ReadFile("Units","Units2")														,150);			

			// Five conditions are joined by and. The first two compare a field with another
			// table's column name (U_Id with AC_UserId, AC_PriceId with P_Id), linking the three
			// tables. The rest filter on the kind, the user and AC_Enabled = 1.
			strSelect		= new string[1]{"*"};

			strTableNames	= new string[3]{"UserInfo"	,"Account"	,"Price"};
			
			strFieldNames	= new string[5]{"U_Id"		,"AC_PriceId","P_AccKindId"	,"U_Id","AC_Enabled"};
			
			strFieldValue	= new string[5]{"AC_UserId"	,"P_Id"		,iMeterKind.ToString(),iUserId.ToString(),"1"};
			
			strFlag			= new string[5]{"and"		,"and"		,"and"		,"and"	,""};

			strLogic		= new string[5]{"="			, "="		, "="		, "="	, "="};

			#region 取表资料

			// This trailing clause is passed as the last argument and orders the rows by user id.
			m_strSql		= "order by U_Id";
			
			using(DbDataReader sdr = m_clsDbOperate.GetRecord(strTableNames,strSelect,strFieldNames,strLogic,strFieldValue,strFlag,m_strSql))
			{
				// Only the first row is read, so the list shows at most one account; with no match
				// it keeps only the headers.
				if(sdr.Read())
				{
					// The item text is the brush-flag name, and the raw flag is kept in Tag for
					// code that reads the item later. Sub-items follow the column order: amounts
					// go through text and F0 (250.4 shows "250"), and the meter number uses D6
					// (1234 shows "001234"). The (Int32) casts need integer columns.
					ListViewItem  tmpItem		= frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((Int32)sdr["AC_BrushFlag"]).Trim());
					tmpItem.Tag					= (Int32)sdr["AC_BrushFlag"];
					tmpItem.SubItems.Add(Double.Parse(sdr["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
					tmpItem.SubItems.Add(Int32.Parse(sdr["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
					tmpItem.SubItems.Add(AccountEntityCtr.MotFlagToName((Int32)sdr["AC_MotStatus"]).Trim());
					tmpItem.SubItems.Add(Double.Parse(sdr["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
					tmpItem.SubItems.Add(Double.Parse(sdr["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
					tmpItem.SubItems.Add(Double.Parse(sdr["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
					tmpItem.SubItems.Add(Double.Parse(sdr["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
				}
			}
			#endregion

			// Shows both balance fields and the amount text box; cboAmount is hidden because
			// amounts are typed as text for this meter.
			frmSellDef.lblLastBalance.Visible		= true;
			frmSellDef.lblBalance.Visible			= true;
			frmSellDef.txtLastBalance.Visible		= true;
			frmSellDef.txtBalance.Visible			= true;

			frmSellDef.txtAmount.Visible			= true;
			frmSellDef.txtAmount.Enabled			= true;
			frmSellDef.txtMoney.Enabled				= true;
			frmSellDef.cboAmount.Visible			= false;
			
			frmSellDef.lblAmountUnits.Text			= m_clsIniFile.ReadFile("Units","Units2");
		}

		/// <summary>
		/// 检查是否新用户
		/// </summary>
		/// <param name="frmSellDef">用电信息配置窗体实例</param>
		/// <param name="clsCardEntity">表现卡实例</param>
		/// <returns></returns>
		public override bool CheckNewCard(frmSellDef frmSellDef , CardEntity clsCardEntity)
		{
			// Adds AccountKind to the join (AK_Id = P_AccKindId) and keeps AK_MeterId 50 or 51, so
			// only this meter family's enabled accounts count. Here m_strSql holds the column to
			// fetch, not a clause.
			Int32	iUserId	= Int32.Parse(frmSellDef.txtUserId.Text.Trim());
			string	m_strSql= "AC_MeterNo";
			string[] strTableNames,	// 数据表名
				strFieldNames,		// 字段名
				strLogic,			// 逻辑值
				strFieldValue,		// 字段值
				strFlag;			// 前导操作符
			
			strTableNames	= new string[4]{"UserInfo"	,"Account","Price","AccountKind"};
			
			strFieldNames	= new string[6]{"U_Id"		,"AC_PriceId","P_AccKindId",	"AK_MeterId","U_Id","AC_Enabled"};
			
			strFieldValue	= new string[6]{"AC_UserId"	,"P_Id"		 ,"AK_Id"		,"(50,51)" ,iUserId.ToString(),"1"};
			
			strFlag			= new string[6]{"and"		,"and"		,"and"			,"and"	,"and"	,""};

			strLogic		= new string[6]{"="			, "="		, "="			, " in ", "="	,"="};
			
			// Card kind 0, a new user card, is accepted only when the user has no enabled account
			// of these kinds.
			if(clsCardEntity.m_iCardKind == 0)
			{
				if(m_clsDbOperate.CheckRecord(strTableNames,strFieldNames,strLogic,strFieldValue,strFlag))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if(clsCardEntity.m_iCardKind == 1)
			{
				// For card kind 1, the card's meter number must equal the stored AC_MeterNo. With
				// no matching row, the "-1" default parses to -1, which differs from any positive
				// card number, so the result is false.
				if(clsCardEntity.m_iMeterNo != Int32.Parse(m_clsDbOperate.GetFieldValue(strTableNames,m_strSql,strFieldNames,strLogic,strFieldValue,strFlag,"-1")))
				{
					return false;
				}
				else
				{
					return true;
				}
			}

			// Every other card kind is not treated as a valid card for this check.
			return false;

		}

		/// <summary>
		/// 检查输入的有效性
		/// </summary>
		/// <param name="frmSellDef">用电信息配置窗体实例</param>
		/// <returns></returns>
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// With iPoint at 0, a separator is allowed only as the last character. "12.5" has
			// length 4 and '.' at index 2, which is less than 3, so it is rejected; "12." passes
			// (2 is not less than 2), and "125" has no separator (-1). Commas follow the same
			// rule, so only whole amounts get through.
			Int32 iPoint				= 0;
			Int32 iLen					= frmSellDef.txtAmount.Text.Trim().Length;

			if((frmSellDef.txtAmount.Text.IndexOf(',') < (iLen - iPoint - 1)) && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if((frmSellDef.txtAmount.Text.IndexOf('.') < (iLen - iPoint - 1)) && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// The limit of the selected kind is found by AK_Name. When no row matches, the "-1"
			// default makes dLimit -1, so any non-negative amount fails and the message shows -1.
			// Double.Parse on the amount throws on non-numeric text.
			Double dLimit = Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			if(Double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimit)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19") + dLimit.ToString(),
					"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// 从界面获取卡实例
		/// </summary>
		/// <param name="frmSellDef">用电信息配置窗体实例</param>
		/// <param name="clsDetailEntity">交费明细实例</param>
		/// <param name="iMeterNo">表号</param>
		/// <returns></returns>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,Int32 iMeterNo)
		{
			// Kind 1 marks a user card; CheckNewCard compares meter numbers for this kind and
			// FillView names it UserCard.
			CardEntity		clsCardEntity		= new CardEntity();

			clsCardEntity.m_iMeterNo			= iMeterNo;
			clsCardEntity.m_iCardKind			= 1;

			#region 取对应金额表配置信息

			// Five lookups keyed by the kind's name fill the block and the system parameters.
			// Unlike the card-tool GetCardEntity below, the stored amount is not set here.
			clsCardEntity.m_iOperateBlock		= Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			
			clsCardEntity.m_clsSystemPara.m_iSysCode	= Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			
			clsCardEntity.m_clsSystemPara.m_dLimitAmount= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt	= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			
			clsCardEntity.m_clsSystemPara.m_dStrongPrompt= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StrongPrompt","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());

			// The block picks which of the eight MeterPara slots receives the charge amount and
			// saving number; the other slots keep their defaults. A block outside 1 to 8, such as
			// -1 from a missing row, writes to no slot. GetAccountEntity reads back the slot with
			// the same number.
			switch(clsCardEntity.m_iOperateBlock)
			{
				case 1:
					clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 2:
					clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 3:
					clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 4:
					clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 5:
					clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 6:
					clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 7:
					clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				case 8:
					clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount		= clsDetailEntity.ChargeAmount;
					clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo	= clsDetailEntity.SavingNo;
					break;
				default:
					break;
			}

			#endregion

			return clsCardEntity;
		}

		/// <summary>
		/// 取新用户表号
		/// </summary>
		/// <param name="frmSellDef">用电信息配置窗体实例</param>
		/// <returns></returns>
		public override Int32 GetNewMeterNo(frmSellDef frmSellDef)
		{
			// If the user already has an enabled account of these kinds, its meter number is
			// returned, so later sales reuse it.
			Int32	iUserId		= Int32.Parse(frmSellDef.txtUserId.Text.Trim());
			string	m_strSql;
			string[] strSelect,		// 查询字段
				strTableNames,		// 数据表名
				strFieldNames,		// 字段名
				strLogic,			// 逻辑值
				strFieldValue,		// 字段值
				strFlag;			// 前导操作符
			
			strSelect		= new string[1]{"*"};

			strTableNames	= new string[4]{"UserInfo"	,"Account","Price","AccountKind"};
			
			strFieldNames	= new string[6]{"U_Id"		,"AC_PriceId","P_AccKindId",	"AK_MeterId","U_Id","AC_Enabled"};
			
			strFieldValue	= new string[6]{"AC_UserId"	,"P_Id"		 ,"AK_Id",		"(50,51)",iUserId.ToString(),"1"};
			
			strFlag			= new string[6]{"and"		,"and"		,"and"			,"and"	,"and"	,""};

			strLogic		= new string[6]{"="			, "="		, "="			, " in ", "="	,"="};
			
			m_strSql		= "order by U_Id";

			using(DbDataReader sdr = m_clsDbOperate.GetRecord(strTableNames,strSelect,strFieldNames,strLogic,strFieldValue,strFlag,m_strSql))
			{
				if(sdr.Read())
				{
					return (Int32)sdr["AC_MeterNo"];
				}
			}

			// A new Random is seeded from the clock on each call. Next(25) gives 0 to 24, so
			// RandKey is a multiple of 2000 from 0 to 48000; for example 7 gives 14000. It is
			// passed to GetMaxValue, and one more than that result is returned.
			Random	ran						= new Random();
			int		RandKey					= ran.Next(25) * 2000;

			return (Int32)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",RandKey) + 1;
		}

		/// <summary>
		/// 取表具方式下的写卡金额
		/// </summary>
		/// <param name="frmSellDef">购电信息窗体实例</param>
		/// <returns></returns>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			// The typed amount is returned unchanged as the card write amount, with no unit
			// conversion for this meter; CheckText should run first, since Parse throws on bad
			// text.
			double dCardLeave		= double.Parse(frmSellDef.txtAmount.Text.Trim());

			return dCardLeave;
		}

		/// <summary>
		/// 从数据库取表具实例
		/// </summary>
		/// <param name="clsCardEntity">表现卡实例</param>
		/// <param name="iAccKindId">表类型编号</param>
		/// <returns></returns>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, Int32 iAccKindId)
		{
			AccountEntity	clsAccountEntity	= new AccountEntity();
			// iTableId is the kind's AK_Block, the card slot to read below. The "-1" default
			// matches none of the eight branches.
			Int32			iTableId			= Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iAccKindId.ToString(),"-1"));

			// Finds the owner among enabled accounts by the card's meter number; with no match,
			// UserId becomes -1 and is carried into the next query.
			using(DbDataReader sdr = m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(sdr.Read())
				{
					clsAccountEntity.UserId	= Int32.Parse(sdr["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId	= -1;
				}
			}

			string[] strTableNames,	// 数据表名
				strFieldNames,		// 字段名
				strLogic,			// 逻辑值
				strFieldValue,		// 字段值
				strFlag;			// 前导操作符

			// Uses the same three-table join as SetFormView, now with the given kind and the owner
			// just found. AC_Id and P_Id are fetched separately, and each falls back to -1.
			strTableNames	= new string[3]{"UserInfo"	,"Account"	,"Price"};
			
			strFieldNames	= new string[5]{"U_Id"		,"AC_PriceId","P_AccKindId"	,"U_Id","AC_Enabled"};
			
			strFieldValue	= new string[5]{"AC_UserId"	,"P_Id"		,iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"};
			
			strFlag			= new string[5]{"and"		,"and"		,"and"		,"and"	,""};

			strLogic		= new string[5]{"="			, "="		, "="		, "="	, "="};

			clsAccountEntity.Id			= Int32.Parse(m_clsDbOperate.GetFieldValue(strTableNames,"AC_Id",strFieldNames,strLogic,strFieldValue,strFlag,"-1"));
			
			clsAccountEntity.PriceId	= Int32.Parse(m_clsDbOperate.GetFieldValue(strTableNames,"P_Id"	,strFieldNames,strLogic,strFieldValue,strFlag,"-1"));
			
			// The meter number is always taken from the card, even when no account was found.
			clsAccountEntity.MeterNo	= clsCardEntity.m_iMeterNo;

			// Database values load first so the card overlay below can replace them. If Id is -1,
			// no row is read and the entity keeps its defaults.
			using(DbDataReader sdr = m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by  AC_Id"))
			{
				if(sdr.Read())
				{
					clsAccountEntity.MotStatus			= (Int32)sdr["AC_MotStatus"];
					clsAccountEntity.LeaveAmount		= Double.Parse(sdr["AC_LeaveAmount"].ToString());
					clsAccountEntity.ChargeAmount		= Double.Parse(sdr["AC_ChargeAmount"].ToString());
					clsAccountEntity.TotalAmount		= Double.Parse(sdr["AC_TotalAmount"].ToString());
					clsAccountEntity.OverflatAmount		= Double.Parse(sdr["AC_OverflatAmount"].ToString());
					clsAccountEntity.Enabled			= (Int32)sdr["AC_Enabled"];
					clsAccountEntity.MeterSn			= sdr["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode			= Double.Parse(sdr["AC_StartCode"].ToString());
				}
			}
			
			// For block n, slot n is used. Its return flag becomes BrushFlag. When it is 1, the
			// slot's read-area values replace the database values and CardLeave is 0; otherwise
			// CardLeave is the write amount still in the slot and the database values stay. All
			// eight branches differ only in the slot, and ids outside 1 to 8 leave BrushFlag and
			// CardLeave unset.
			if(iTableId == 1)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara1.m_iReturnFlag;

				// Only the value 1 selects the read-area overlay; any other flag keeps the stored
				// values.
				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					// The amount still in the slot's write area is reported as unspent card value.
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 2)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara2.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 3)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara3.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 4)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara4.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 5)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara5.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 6)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara6.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 7)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara7.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount;
				}
			}
			else if(iTableId == 8)
			{
				clsAccountEntity.BrushFlag				= clsCardEntity.m_clsMeterPara8.m_iReturnFlag;

				if(clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.MotStatus			= clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus;
					clsAccountEntity.LeaveAmount		= clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.ChargeAmount		= clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
					clsAccountEntity.TotalAmount		= clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount		= clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.CardLeave			= 0;
				}
				else
				{
					clsAccountEntity.CardLeave			= clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
				}
			}

			// The entity combines the database row with whatever the matching card slot supplied.
			return clsAccountEntity;
		}

		/*************************表现卡配置*******************************/

		/// <summary>
		/// 设置表现卡参数配置窗体初始视图
		/// </summary>
		/// <param name="frmCardDef">表现卡参数配置窗体</param>
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// After the base setup, six card kinds are listed; their order must match the
			// index-to-code switch in GetCardEntity.
			base.SetViewForm(frmCardDef);

			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
			
			// With six entries just added, the first one is always selected.
			if(frmCardDef.cboCardKind.Items.Count > 0)
			{
				frmCardDef.cboCardKind.SelectedIndex	= 0;
			}
		}

		/// <summary>
		/// 从表现卡参数配置窗体获取卡实例
		/// </summary>
		/// <param name="frmCardDef">表现卡参数配置窗体</param>
		/// <returns>表现卡实例</returns>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity	clsCardEntity				= new CardEntity();
			// The kind is resolved from its name to an id, and the six lookups below key on AK_Id,
			// each falling back to "-1".
			Int32		iAccountKind				= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

			clsCardEntity.m_iOperateBlock			= Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block"			,"AK_Id","=",iAccountKind.ToString(),"-1").Trim());

			clsCardEntity.m_clsSystemPara.m_iSysCode= Int32.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode"		,"AK_Id","=",iAccountKind.ToString(),"-1").Trim());
			
			clsCardEntity.m_clsSystemPara.m_dLimitAmount= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount"	,"AK_Id","=",iAccountKind.ToString(),"-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dStoredAmount= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount"	,"AK_Id","=",iAccountKind.ToString(),"-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dWeakPrompt	= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt"	,"AK_Id","=",iAccountKind.ToString(),"-1").Trim());

			clsCardEntity.m_clsSystemPara.m_dStrongPrompt= Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StrongPrompt"	,"AK_Id","=",iAccountKind.ToString(),"-1").Trim());

			// The meter kind in the system parameters is fixed at 0 for every card built here.
			clsCardEntity.m_clsSystemPara.m_iMeterKind	= 0;

			// The date parts come from dtpDate and the time parts from dtpTime, so two pickers
			// make one timestamp.
			clsCardEntity.m_clsTimePara.m_iYear			= frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth		= frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay			= frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour			= frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute		= frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond		= frmCardDef.dtpTime.Value.Second;

			// Maps list position to card code: 0 to 0, 1 to 2, 2 to 3, 3 to 6, 4 to 7, 5 to 12.
			// With nothing selected the index is -1, the code becomes -1, and FillView shows it as
			// unknown.
			switch(frmCardDef.cboCardKind.SelectedIndex)
			{
				case 0:
					clsCardEntity.m_iCardKind	= 0;					// 新用户卡
					break;
				case 1:
					clsCardEntity.m_iCardKind	= 2;					// 功能设置卡
					break;
				case 2:
					clsCardEntity.m_iCardKind	= 3;					// 清零卡
					break;
				case 3:
					clsCardEntity.m_iCardKind	= 6;					// 数值设置卡
					break;
				case 4:
					clsCardEntity.m_iCardKind	= 7;					// 对表卡
					break;
				case 5:
					clsCardEntity.m_iCardKind	= 12;					// 系统查询卡
					break;
				default:
					clsCardEntity.m_iCardKind	= -1;
					break;
			}
			return clsCardEntity;
		}

		/// <summary>
		/// 将实例数据填写到窗体
		/// </summary>
		/// <param name="frmCardDef">表现卡参数配置窗体</param>
		/// <param name="clsCardEntity">表现卡实例</param>
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			// The list is cleared first, so each call shows exactly one card's rows.
			frmCardDef.lstvCardInfo.Items.Clear();

			ListViewItem vItem;

			switch(clsCardEntity.m_iCardKind)
			{
				// Every case starts with a kind row and then adds label and value pairs for that
				// kind's fields.
				case 0:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				case 1:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				case 2:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					
					// The system code is shown with D4, so 781 shows as "0781".
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
					
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StrongPrompt").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());

					// The block number is shown as a plain integer.
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_Block").Trim());
					vItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
					break;
				case 3:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 6:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
					break;
				case 7:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					// The Units21 to Units26 keys label the year, month, day, hour, minute and
					// second rows in that order.
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
					
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
					
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				case 12:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
					vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));

					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim());
					vItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));

					// For the query card, the flag is always shown by name, but the detail rows
					// appear only when it is non-zero. Their values come from m_clsOtherPara's
					// read area, not from the MeterPara slots, and the meter number uses D6.
					if(clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
					{
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim());
						vItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));

						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());

						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StrongPrompt").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_SavingNo").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_OverflatAmount").Trim());
						vItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units","Units2").Trim());
						
						vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim());
						vItem.SubItems.Add(AccountEntityCtr.MotFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus));
					}
					break;
				// Any other code, including -1 and codes 4 and 5, is shown as an unknown card.
				default:
					vItem			= frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					vItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
			}
		}

		/// <summary>
		/// 取金额单位
		/// </summary>
		/// <returns></returns>
		public override string GetUnits()
		{
			// This is the same Units2 key used for the amount labels, so callers show a matching
			// unit.
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}

		/// <summary>
		/// 格式化识别卡显示金额位数
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public override string FormatAmount(double dValue)
		{
			// Formats card amounts as whole numbers, for example 1234.6 as "1235", in line with
			// the F0 rounding elsewhere.
			return dValue.ToString("F0");
		}
	}
}
