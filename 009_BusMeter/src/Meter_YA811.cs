/*
 * Adapts the shared meter screens to one meter model by overriding Meter_Base hooks for the price,
 * account-kind, sell and card forms. Each hook hides, moves or relabels controls, checks typed
 * numbers against fixed ceilings, or rounds entity values. Labels and messages come from the
 * inherited m_clsIniFile, and AccountKind, Account, UserInfo and Price rows come through the
 * inherited m_clsDbOperate. On the sell and card paths, the AK_MeterNum code 0, 1, 2 or anything
 * else becomes a ratio of 1, 10, 100 or 1000. The card-kind combo index maps to a card-kind code,
 * which FillView maps back to a label.
 */
namespace Bus.Meter
{
	//------------------------------------------------------------------------
	using Bus.Entity;
	using System;
	using System.Windows.Forms;
	using Brametia.DBServer;
	using System.Drawing;
	using Brametia.Files;
	using System.Data;
	using System.Data.Common;
	using App.View;

	/// <summary>
	/// Sealed model class; every member overrides a base hook, so the forms reach this code only
	/// through the Meter_Base calls they make.
	/// </summary>
	public sealed class Meter_YA811 : Bus.Meter.Meter_Base
	{
		/// <summary>
		/// Shows only the first price group; the other groups for prices, dates and levels are
		/// hidden for this model.
		/// </summary>
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			frmPriceDef.grpPrice2.Visible = false;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;

			// All four unit labels read the same Units12 key, so other, price and base amounts
			// share one unit caption.
			frmPriceDef.lblOtherUnits1.Text = this.m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text = this.m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text = this.m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = this.m_clsIniFile.ReadFile("Units","Units12").Trim();

			// Moves grpPrice1 up to y = 100 and the buttons to y = 400, keeping their X, to close
			// the space left by the hidden groups.
			frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X,100);
			frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X,400);
			frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X,400);

			// The price-length selector is hidden, but its index is still set to 0 so code reading
			// it gets the first entry; this needs the combo to already hold at least one item.
			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Only txtPrice1 is checked, and only against an upper bound of 999.99, so 1000 fails and
		/// 999.99 passes. double.Parse throws on empty or non-numeric text, and there is no lower
		/// bound.
		/// </summary>
		public override bool	CheckText(frmPriceDef frmPriceDef)
		{
			if(double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
			{
				// The message text from Message5 has the ceiling appended, so the user sees the
				// limit itself.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.99",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);

				return false;
			}			
			return true;		
		}

		/// <summary>
		/// Rounds each amount to two decimals by formatting and parsing it again; for example
		/// 12.345678 becomes "12.35" and then 12.35. Both steps use the current culture, so the
		/// decimal separator is read back the same way it was written.
		/// </summary>
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			clsPrice.Base1		= double.Parse(	clsPrice.Base1.ToString("F2")		);
			clsPrice.Other1		= double.Parse(	clsPrice.Other1.ToString("F2")		);
			clsPrice.Other2		= double.Parse(	clsPrice.Other2.ToString("F2")		);
			clsPrice.Price1		= double.Parse(	clsPrice.Price1.ToString("F2")		);
		}

		/// <summary>
		/// Returns false, which rejects the input, when the box is txtBase1, txtOther1 or txtOther2
		/// and CheckBit with argument 2 is true for it. Boxes are matched by Name, and any other
		/// box, txtPrice1 included, always returns true.
		/// </summary>
		public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
		{
			if( frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox,2))
			{
				return false;
			}
			
			if( frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox,2) )
			{
				return false;
			}

			if( frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox,2))
			{
				return false;
			}		
		
			return true;
		}

		/// <summary>
		/// Runs the base setup first, so every setting below replaces what the base assigned.
		/// </summary>
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			base.SetViewForm (frmAccountDef);

			// The meter-digit choices are "1", "10" and "100", which are the same values that
			// AK_MeterNum codes 0 to 2 turn into on the sell and card paths.
			frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboMeterNum.Items.Add("1");
			frmAccountDef.cboMeterNum.Items.Add("10");
			frmAccountDef.cboMeterNum.Items.Add("100");


			// The block combo has just one entry, so index 0 is the only choice, and CheckText
			// turns it into block 1.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(this.m_clsIniFile.ReadFile("Block","Num5").Trim());

			// With no AccountKind row for this id, the form is treating a new kind. It unlocks the
			// meter-digit choice, fills a default limit of 65535, which is the ceiling CheckText
			// allows, and takes the name from the meter kind. For an existing kind the meter-digit
			// choice is locked.
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				frmAccountDef.cboMeterNum.Enabled		= true	;				
				frmAccountDef.txtLimitAmount.Text		= "65535";
				frmAccountDef.txtName.Text				= frmAccountDef.cboMeterKind.Text.Trim();
			}
			else
			{
				frmAccountDef.cboMeterNum.Enabled		= false;
			}
						
			// The system code, system password and block fields cannot be edited here, and the
			// code and password are masked with '-'.
			frmAccountDef.txtSysCode.Enabled			= false;
			frmAccountDef.txtSysCode.PasswordChar		= '-';
			frmAccountDef.txtSysPsw.Enabled				= false;
			frmAccountDef.txtSysPsw.PasswordChar		= '-';
			frmAccountDef.cboBlock.Enabled				= false;

			// Each amount field that stays editable gets the Units2 caption, the same unit used on
			// the sell screen columns.
			frmAccountDef.lblLimitAmountUnits.Text		= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtLimitAmount.Enabled		= true;
			frmAccountDef.lblStoredAmountUnits.Text		= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStoredAmount.Enabled		= true;
			frmAccountDef.lblWeakPromptUnits.Text		= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtWeakPrompt.Enabled			= true;
			frmAccountDef.lblOverFlatUnits.Text			= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtOverFlat.Enabled			= true;

			// The strong-prompt and level fields are masked and disabled, so this model never
			// takes input for them.
			frmAccountDef.lblStrongPromptUnits.Text		= m_clsIniFile.ReadFile("Units","Units2");
			frmAccountDef.txtStrongPrompt.PasswordChar	= '-';
			frmAccountDef.txtStrongPrompt.Enabled		= false;

			frmAccountDef.lblEleLevelUnits.Text			= "";
			frmAccountDef.txtEleLevel.PasswordChar		= '-';
			frmAccountDef.txtEleLevel.Enabled			= false;

			// The maximum-amount row is hidden completely, not just disabled.
			frmAccountDef.lblMaxAmount.Visible			= false;
			frmAccountDef.lblMaxAmountUnits.Visible		= false;
			frmAccountDef.txtMaxAmount.Visible			= false;
			

			frmAccountDef.cboMeterNum.Visible			= true;
			frmAccountDef.lblMeterNum.Visible			= true;
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, which shows its own message and
		/// returns false. The duplicate check runs only when the id has no AccountKind row yet.
		/// </summary>
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			if(!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				// Looks for an AccountKind row whose AK_MeterId is in (16) and whose AK_Block
				// equals the selected block index plus one. With the single block entry selected,
				// index 0 gives AK_Block = 1, so a second new kind for the same block is refused.
				if(			m_clsDbOperate.CheckRecord(
							new string[]{"AccountKind"},
							new string[]{"AK_MeterId","AK_Block"},
							new string[] {" in ","="},
                            new string[] {"(16)",(frmAccountDef.cboBlock.SelectedIndex + 1).ToString()},
							new string[] {"and",""})
					)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);				
					
					return false;
				}
			}


			// Limit, stored amount, weak prompt and overflat each have a ceiling of 65535; for
			// example 65535 passes and 65536 fails. double.Parse throws if a field is empty or not
			// a number.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text) > 65535)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"65535",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);				
				return false;
			}


			if(double.Parse(frmAccountDef.txtStoredAmount.Text) > 65535)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"65535",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);				
				return false;
			}

			if(double.Parse(frmAccountDef.txtWeakPrompt.Text) > 65535)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"65535",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);				
				return false;
			}

			if(double.Parse(frmAccountDef.txtOverFlat.Text) > 65535)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"65535",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);			
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds the four account-kind amounts to whole numbers with the same format-and-parse
		/// trip; for example 12.4 becomes 12 and 99.7 becomes 100.
		/// </summary>
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			clsAccountKind.LimitAmount		= double.Parse(	clsAccountKind.LimitAmount.ToString("F0")	);
			clsAccountKind.WeakPrompt		= double.Parse(	clsAccountKind.WeakPrompt.ToString("F0")	);
			clsAccountKind.OverFlat			= double.Parse(	clsAccountKind.OverFlat.ToString("F0")		);
			clsAccountKind.StoredAmount		= double.Parse(	clsAccountKind.StoredAmount.ToString("F0")	);
		}

		/// <summary>
		/// Same scheme as the price-form key check, but with CheckBit argument 0, and it covers the
		/// limit, weak-prompt, overflat and stored-amount boxes.
		/// </summary>
		public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
		{
			if( frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
			{
				return false;
			}
			
			if( frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox,0)  )
			{
				return false;
			}

			if( frmAccountDef.txtOverFlat.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
			{
				return false;
			}		
			
			if( frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox,0))
			{
				return false;
			}		
			
			return true;
		}

		//------------------------------------------------------
		public override void SetFormView(frmSellDef frmSellDef)
		{
			// After the base setup, the list view is cleared of its columns as well as its items,
			// so the eight columns below are rebuilt on each call and never repeat.
			base.SetFormView (frmSellDef);

			frmSellDef.lstvAccount.Clear();
			// int.Parse throws if the user-id box is empty or not a number, so a user has to be
			// loaded before this is called.
			int						iUserId					=  int.Parse(frmSellDef.txtUserId.Text.Trim());
			int						iAccountKindId			= AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			// Every amount column header is its label followed by the Units2 caption; only the
			// brush-flag, meter-number and magnetic-count columns have no unit.
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+this.m_clsIniFile.ReadFile("Units","Units2"),130);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+this.m_clsIniFile.ReadFile("Units","Units2"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_OverflatAmount").Trim()+this.m_clsIniFile.ReadFile("Units","Units2"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+this.m_clsIniFile.ReadFile("Units","Units2"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim()+this.m_clsIniFile.ReadFile("Units","Units2"),150);
			frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account","AC_MagneticCount").Trim(),80);

			// The ratio turns the stored AC_DecimalBit into a fraction of one unit. AK_MeterNum 0,
			// 1 or 2 gives 1, 10 or 100, and any other value, including "-1", gives 1000.
			double			lDecimalRatio	= 1;
			int				iMinutes		= int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind",
				"AK_MeterNum",
				"AK_Name","=",
				this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
				"-1"));
			switch(iMinutes)
			{
				case 0:
					lDecimalRatio	= 1;
					break;
				case 1:
					lDecimalRatio	= 10;
					break;
				case 2:
					lDecimalRatio	= 100;
					break;
				default:
					lDecimalRatio	= 1000;
					break;
			};

			// Joins UserInfo, Account and Price with conditions paired by index: U_Id = AC_UserId,
			// AC_PriceId = P_Id, P_AccKindId = the selected kind, U_Id = this user and AC_Enabled
			// = 1, all joined with "and". The first three conditions compare columns and the last
			// three compare values.
			using( DbDataReader drReader = this.m_clsDbOperate.GetRecord
					(new string[] {"UserInfo","Account","Price"},new string[] {"*"},
				new string[] {
									"U_Id",		
									"AC_PriceId",
									"P_AccKindId",
									"U_Id",
									"AC_Enabled"},
				new string[] {"=","=","=","=","="},
				new string[] {
									"AC_UserId",
									"P_Id",
									iAccountKindId.ToString(),
									iUserId.ToString(),
									"1"},
				new string[] {"and","and","and","and",""},
				"order by U_Id"))
			{
				// Only the first matching row is read, so the list shows at most one account, and
				// it stays empty when there is no match.
				if(drReader.Read())
				{				
					// The item shows the brush-flag name, and Tag keeps the raw integer flag for
					// code that needs the code, not the text.
					ListViewItem item				= frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((Int32)drReader["AC_BrushFlag"]).Trim());	
					item.Tag						= (Int32)drReader["AC_BrushFlag"];
					item.SubItems.Add(double.Parse(drReader["AC_CardLeave"].ToString().Trim()).ToString("F2").Trim());
					// The meter number is padded to eight digits, so 123 shows as "00000123".
					item.SubItems.Add(Int32.Parse(drReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
					// Remaining and overflat amounts are shown one at a time. When AC_LeaveAmount
					// is 0, the remaining column shows "0" and overflat shows AC_OverflatAmount +
					// DecimalBit / ratio. Otherwise, overflat shows "0" and remaining shows
					// AC_LeaveAmount − DecimalBit / ratio; for example 50, 3 and ratio 10 give
					// "49.70".
					if(double.Parse(drReader["AC_LeaveAmount"].ToString().Trim()) == 0)
					{
						item.SubItems.Add("0");
						item.SubItems.Add( (double.Parse(drReader["AC_OverflatAmount"].ToString().Trim())+double.Parse(drReader["AC_DecimalBit"].ToString().Trim())/lDecimalRatio).ToString("F2").Trim()	);		
					}
					else
					{
						item.SubItems.Add((double.Parse(drReader["AC_LeaveAmount"].ToString().Trim()) -double.Parse(drReader["AC_DecimalBit"].ToString().Trim())/lDecimalRatio).ToString("F2").Trim());
						item.SubItems.Add("0");
					}
					// The total always adds the fraction; for example AC_TotalAmount 200,
					// DecimalBit 3 and ratio 10 give "200.30". The charge amount is shown as a
					// whole number.
					item.SubItems.Add((double.Parse(drReader["AC_TotalAmount"].ToString().Trim())+double.Parse(drReader["AC_DecimalBit"].ToString().Trim())/lDecimalRatio).ToString("F2").Trim());
					item.SubItems.Add(double.Parse(drReader["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
					item.SubItems.Add(((Int32)drReader["AC_MagneticCount"]).ToString());
				}
			}

			// The amount is typed into txtAmount, and the cboAmount picker is hidden for this
			// model.
			frmSellDef.lblLastBalance.Visible		= true;
			frmSellDef.lblBalance.Visible			= true;

			frmSellDef.txtLastBalance.Visible		= true;
			frmSellDef.txtBalance.Visible			= true;

			frmSellDef.txtAmount.Visible			= true;
			frmSellDef.txtAmount.Enabled			= true;
			frmSellDef.txtMoney.Enabled				= true;
			
			frmSellDef.cboAmount.Visible			= false;
			frmSellDef.lblAmountUnits.Text			= this.m_clsIniFile.ReadFile("Units","Units2");

		}

		/// <summary>
		/// A card is accepted as new only if its kind code is 0, the code that FillView labels as
		/// NewCard.
		/// </summary>
		public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
		{
			if( clsCardEntity.m_iCardKind != 0 )
			{
				return false;
			}

			return true;
		}

		public override bool  CheckText(frmSellDef frmSellDef)
		{
			// i is always 0, so the test below asks whether a separator comes before the last
			// character of the trimmed text.
			int				i					= 0;
			int				iAmountLen			= frmSellDef.txtAmount.Text.Trim().Length;
	
			// Rejects a comma or dot anywhere except at the very end; for example "12.5" (length
			// 4, dot at 2 < 3) is refused, while "12." (dot at 2, not < 2) passes. Because of
			// this, sale amounts are in effect whole numbers.
			if(frmSellDef.txtAmount.Text.IndexOf(',') < iAmountLen - i -1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
			{
				MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef","Message15")
					,"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtAmount.Text.IndexOf('.') < iAmountLen - i -1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
			{
				MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef","Message15")
					,"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				return false;
			}
			

			//限用金额,
			double		dLimitAmount			= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim()			);
			if( double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
			{
				MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef","Message19") + dLimitAmount.ToString()
					,"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a user card (kind 1) for a sale. The amount, saving number and new flag come from
		/// the detail entity, and the system parameters come from the AccountKind row found by
		/// name.
		/// </summary>
		public override CardEntity GetCardEntity(frmSellDef frmSellDef,Bus.Entity.DetailEntity clsDetailEntity,Int32 iMeterNo)
		{
			CardEntity				clsCardEntity				= new CardEntity();
			clsCardEntity.m_iMeterNo							= iMeterNo;
			clsCardEntity.m_iCardKind							= 1;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount= clsDetailEntity.ChargeAmount ;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
			clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag= clsDetailEntity.NewFlag;
			
			// 系统参数
			clsCardEntity.m_clsSystemPara.m_dLimitAmount		= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1")			);
			clsCardEntity.m_clsSystemPara.m_dOverFlat			= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1")			);
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt			= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1")			);
			clsCardEntity.m_clsSystemPara.m_iMeterKind			= 0;
			//表计位数
			switch(int.Parse(this.m_clsDbOperate.GetFieldValue(
				"AccountKind",
				"AK_MeterNum",
				"AK_Name","=",
				this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
				"-1")))
			{
				case 0:
					clsCardEntity.m_clsSystemPara.m_iMeterNum= 1;
					break;				
				case 1:
					clsCardEntity.m_clsSystemPara.m_iMeterNum= 10;
					break;				
				case 2:
					clsCardEntity.m_clsSystemPara.m_iMeterNum= 100;
					break;
                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1000;
                    break;
			};

			return clsCardEntity;
		}

		public override Int32	GetNewMeterNo(frmSellDef frmSellDef)
		{
			// 调用数据库函数获取
			Random r							= new Random();
			// Random.Next(25) returns 0 to 24, so i is a multiple of 2000 from 0 to 48000; for
			// example 3 gives 6000. The result is GetMaxValue's answer for AC_MeterNo with that
			// argument, plus one.
			Int32 i							= r.Next(25)*2000;
			return (Int32)this.m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",i)+1;
		}

		/// <summary>
		/// The card balance is the typed amount, which is the same text CheckText has already
		/// limited.
		/// </summary>
		public override  double CardLeave(frmSellDef frmSellDef)
		{
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		/// <summary>
		/// Builds the account for a card that has been read. The owner comes from the meter number,
		/// the ids from a join, the stored values from the Account row, and finally values read off
		/// the card can replace them.
		/// </summary>
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,Int32 iAccKindId)
		{

			AccountEntity			clsAccountEntity= new AccountEntity();
			// Only an enabled account with this meter number counts; if there is none, UserId
			// becomes -1 and the later joins are run with that user id.
			using( DbDataReader drReader = this.m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				if(drReader.Read())
				{
					clsAccountEntity.UserId	=  int.Parse(	drReader["AC_UserId"].ToString()	);
				}
				else
				{
					clsAccountEntity.UserId	=  -1;
				}
			}
			
			// AC_Id and P_Id come from the same five-condition join used on the sell screen,
			// limited to the given kind and user. int.Parse reads the result, and "-1" is passed
			// as the last argument.
			clsAccountEntity.Id		= int.Parse(	this.m_clsDbOperate.GetFieldValue(
														new string[] {"UserInfo","Account","Price"},
														"AC_Id",
														new string[] {
																		"U_Id",		 
																		"AC_PriceId",
																		"P_AccKindId",
																		"U_Id",
																		"AC_Enabled"},
														new string[] {"=","=","=","=","="},
														new string[] {
																		"AC_UserId",
																		"P_Id",
																		iAccKindId.ToString(),
																		clsAccountEntity.UserId.ToString(),
																		"1"
																	 },
														new string[] {"and","and","and","and",""},
												"-1"		));
			clsAccountEntity.PriceId= int.Parse(	this.m_clsDbOperate.GetFieldValue(
														new string[] {"UserInfo","Account","Price"},
														"P_Id",
														new string[] {
																		"U_Id",		 
																		"AC_PriceId",
																		"P_AccKindId",
																		"U_Id",
																		"AC_Enabled"},
														new string[] {"=","=","=","=","="},
														new string[] {
																		"AC_UserId",
																		"P_Id",
																		iAccKindId.ToString(),
																		clsAccountEntity.UserId.ToString(),
																		"1"
																	 },
														new string[] {"and","and","and","and",""},
														"-1"		));

			clsAccountEntity.MeterNo= clsCardEntity.m_iMeterNo;

			// If no Account row has this id, the fields below keep the defaults of a new
			// AccountEntity.
			using( DbDataReader drReader = this.m_clsDbOperate.GetRecord("Account",
													"*",
													"AC_Id","=",
													clsAccountEntity.Id.ToString(),"order by AC_Id"))
			{
				if(drReader.Read())
				{

					clsAccountEntity.MagneticCount	= (Int32)drReader["AC_MagneticCount"];			
					clsAccountEntity.LeaveAmount	= double.Parse(drReader["AC_LeaveAmount"].ToString().Trim());
					clsAccountEntity.TotalAmount	= double.Parse(drReader["AC_TotalAmount"].ToString().Trim());
					clsAccountEntity.OverflatAmount	= double.Parse(drReader["AC_OverflatAmount"].ToString().Trim());
					clsAccountEntity.ChargeAmount	= double.Parse(drReader["AC_ChargeAmount"].ToString().Trim());
					clsAccountEntity.DecimalBit		= double.Parse(drReader["AC_DecimalBit"].ToString().Trim());
					clsAccountEntity.Enabled		= (Int32)drReader["AC_Enabled"];
					clsAccountEntity.MeterSn		= drReader["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode		= double.Parse(drReader["AC_StartCode"].ToString().Trim());
				}
			}

			// This runs after the database load on purpose: when the card's return flag is 1, the
			// amounts and counts read from the card replace the stored ones and the card balance
			// becomes 0. Otherwise the stored values are kept, and the card balance is the amount
			// being written.
			clsAccountEntity.BrushFlag	= clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
			if(clsAccountEntity.BrushFlag == 1)
			{
				clsAccountEntity.MagneticCount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount;			
				clsAccountEntity.LeaveAmount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
				clsAccountEntity.TotalAmount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;	
				clsAccountEntity.ChargeAmount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
				clsAccountEntity.DecimalBit	    = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dDecimalBit;
				clsAccountEntity.OverflatAmount	= clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;	
				clsAccountEntity.CardLeave      = 0;
			}
			else
			{
				clsAccountEntity.CardLeave		= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
									
			}

			return clsAccountEntity;
		}

		//-----------------------------------------------------------------
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			// The six entries are added in a fixed order, and GetCardEntity turns the selected
			// index into a card-kind code, so reordering them changes which card is made.
			base.SetViewForm (frmCardDef);

			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
			frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
			frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());

			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Builds a card from the card form. The system values are looked up in AccountKind by the
		/// id that NameToId returns for the typed kind name, and this path also fills the stored
		/// amount.
		/// </summary>
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity				clsCardEntity					= new CardEntity();
			int						iAccountKindId					= AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
	
			//系统参数
			clsCardEntity.m_clsSystemPara.m_dLimitAmount			= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id","=",iAccountKindId.ToString(),"-1").Trim()	);
			clsCardEntity.m_clsSystemPara.m_dStoredAmount			= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id","=",iAccountKindId.ToString(),"-1").Trim()	);
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt				= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iAccountKindId.ToString(),"-1").Trim()	);	
			clsCardEntity.m_clsSystemPara.m_dOverFlat				= double.Parse(		this.m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",iAccountKindId.ToString(),"-1").Trim()	);	
			// The meter-digit code maps 0, 1 or 2 to 1, 10 or 100, and any other value to 1000,
			// the same as on the sell path.
			Int32 iMeterNumId = int.Parse(				this.m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterNum","AK_Id","=",iAccountKindId.ToString(),"-1").Trim()	);
			//表计位数
			switch( iMeterNumId )
			{
				case 0:
					clsCardEntity.m_clsSystemPara.m_iMeterNum= 1;
					break;				
				case 1:
					clsCardEntity.m_clsSystemPara.m_iMeterNum= 10;
					break;				
				case 2:
					clsCardEntity.m_clsSystemPara.m_iMeterNum= 100;
					break;
                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1000;
                    break;
			};
			clsCardEntity.m_clsSystemPara.m_iMeterKind				= 0;

			//时间参数				
			clsCardEntity.m_clsTimePara.m_iYear			= frmCardDef.dtpDate.Value.Year;
			clsCardEntity.m_clsTimePara.m_iMonth		= frmCardDef.dtpDate.Value.Month;
			clsCardEntity.m_clsTimePara.m_iDay			= frmCardDef.dtpDate.Value.Day;
			clsCardEntity.m_clsTimePara.m_iHour			= frmCardDef.dtpTime.Value.Hour;
			clsCardEntity.m_clsTimePara.m_iMinute		= frmCardDef.dtpTime.Value.Minute;
			clsCardEntity.m_clsTimePara.m_iSecond		= frmCardDef.dtpTime.Value.Second;

			//卡类型

			switch( frmCardDef.cboCardKind.SelectedIndex )
			{
				case 0:
					clsCardEntity.m_iCardKind			= 0;//空白卡
					break;
				case 1:
					clsCardEntity.m_iCardKind			= 2;//制卡
					break;
				case 2:
					clsCardEntity.m_iCardKind			= 3;//清零卡
					break;
				case 3:
					clsCardEntity.m_iCardKind			= 4;//查询卡
					break;
				case 4:
					clsCardEntity.m_iCardKind			= 6;//数据卡
					break;
				case 5:
					clsCardEntity.m_iCardKind			= 7;//时钟卡
					break;					
				default:
					clsCardEntity.m_iCardKind			= -1;
					break;			
			};

			return clsCardEntity;
		}

		public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
		{
			// Removes only the rows, so the list keeps its columns. Each row is a label with one
			// value.
			frmCardDef.lstvCardInfo.Items.Clear();
			switch( clsCardEntity.m_iCardKind )
			{
			
				case 0:
					ListViewItem item=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
				case 1:
					ListViewItem item1=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item1.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
				// A set card lists overflat, weak prompt, limit and stored amount as whole numbers
				// with the Units2 caption, plus the meter-digit count.
				case 2:
					ListViewItem item2=frmCardDef.lstvCardInfo.Items.Add(	this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item2.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
					ListViewItem item3=frmCardDef.lstvCardInfo.Items.Add(	this.m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
					item3.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0")	+ this.m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem item4=frmCardDef.lstvCardInfo.Items.Add(	this.m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
					item4.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")	+ this.m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem item5=frmCardDef.lstvCardInfo.Items.Add(	this.m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
					item5.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")	+ this.m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem item6=frmCardDef.lstvCardInfo.Items.Add(	this.m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
					item6.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")	+ this.m_clsIniFile.ReadFile("Units","Units2").Trim());
					ListViewItem item7=frmCardDef.lstvCardInfo.Items.Add(	this.m_clsIniFile.ReadFile("AccountKind","AK_MeterNum").Trim());
					item7.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterNum.ToString());
					break;
				case 3:
					ListViewItem item8=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item8.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
					break;
				case 4:
					ListViewItem item9=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item9.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
					break;
				case 6:
					ListViewItem item10=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item10.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
					break;
				// A clock card lists year, month, day, hour, minute and second, each under its own
				// caption key from Units21 to Units26.
				case 7:
					ListViewItem item11=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item11.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
					ListViewItem item12=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units","Units21").Trim());
					item12.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());

					ListViewItem item13=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units","Units22").Trim());
					item13.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());

					ListViewItem item14=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units","Units23").Trim());
					item14.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());

					ListViewItem item15=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units","Units24").Trim());
					item15.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());

					ListViewItem item16=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units","Units25").Trim());
					item16.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());

					ListViewItem item17=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Units","Units26").Trim());
					item17.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
					break;
				// Any code without a case, including 5 and -1, is labelled as an unknown card.
				default:
					ListViewItem item18=frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item18.SubItems.Add(this.m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;

			};
		}

		/// <summary>
		/// Units2 is the same caption used on the account, sell and card amount fields.
		/// </summary>
		public override string GetUnits()
		{
			return this.m_clsIniFile.ReadFile("Units","Units2").Trim();
		}

		/// <summary>
		/// Amounts for this model are shown without decimals; for example 12.4 gives "12".
		/// </summary>
		public override string FormatAmount(double dValue)
		{

			return  dValue.ToString("F0");
		}
	}
}
