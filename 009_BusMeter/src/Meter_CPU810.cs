/*
 * Supplies the meter-specific behaviour behind the Meter_Base overrides used by the price, account
 * kind, selling and card-making forms. Each region lays out its form, validates the form's text,
 * rounds entity values, and turns database rows into card or account entities. The class declares
 * no fields of its own: every caption, unit and message comes from the inherited m_clsIniFile, and
 * every query runs through m_clsDbOperate. On the selling path, SetFormView fills the account
 * list, CheckText and CheckNewCard gate the sale, GetNewMeterNo and GetCardEntity build the card,
 * and GetAccountEntity turns card data back into an account. The block number of the account kind,
 * 1 to 3, selects which of the card's three meter parameter sets is written or read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brametia.Files;

namespace Bus.Meter
{
	public sealed class Meter_CPU810 : Meter_Base
	{
		#region 价格设置窗体及相关操作

		/// <summary>
		/// 设置价格窗体
		/// </summary>
		/// <param name="frmPriceDef"></param>
		public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
		{
			// Shows the second price group, the price date and the price length combo, and hides
			// the date group, level group and limit money controls, so the form shows the six
			// prices, six bases and five ton limits that CheckText validates.
			frmPriceDef.grpPrice2.Visible = true;
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;			
			frmPriceDef.lblLimitMoney.Visible = false;
			frmPriceDef.lblLimitMoneyUnits.Visible = false;
			frmPriceDef.txtLimitMoney.Visible=false;
			
			frmPriceDef.lblPriceDate.Visible = true;
			frmPriceDef.dtpPriceDate.Visible = true;

			// Price, base and other-charge labels all get the Units12 string, while every ton
			// label gets Units2, the same key that GetUnits returns.
			frmPriceDef.lblPriceUnits2.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits3.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();			
			frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblTonUnits1.Text = m_clsIniFile.ReadFile("Units","Units2").Trim();
			frmPriceDef.lblBaseUnits2.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblTonUnits2.Text = m_clsIniFile.ReadFile("Units","Units2").Trim();
			frmPriceDef.lblBaseUnits3.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();

			frmPriceDef.lblPriceUnits4.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblPriceUnits5.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();			
			frmPriceDef.lblPriceUnits6.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			
			frmPriceDef.lblTonUnits3.Text = m_clsIniFile.ReadFile("Units","Units2").Trim();			
			frmPriceDef.lblBaseUnits4.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblTonUnits4.Text = m_clsIniFile.ReadFile("Units","Units2").Trim();			
			frmPriceDef.lblBaseUnits5.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			frmPriceDef.lblTonUnits5.Text = m_clsIniFile.ReadFile("Units","Units2").Trim();			
			frmPriceDef.lblBaseUnits6.Text = m_clsIniFile.ReadFile("Units","Units12").Trim();
			
			// These are absolute coordinates, so calling this method again on the same form gives
			// the same layout, unlike the relative moves on the card form.
			frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X,0);
			frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X,495);
			frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X,495);

			// The price length combo is shown because its SelectedIndex decides which prices must
			// be non-zero at the end of CheckText.
			frmPriceDef.lblPriceLen.Visible = true;
			frmPriceDef.cboPriceLen.Visible = true;
		}
		
		/// <summary>
		/// 设置价格界面价格字符
		/// </summary>
		/// <param name="frmPriceDef"></param>
		/// <returns></returns>
		public override bool CheckText(App.View.frmPriceDef frmPriceDef)
		{
			// Checks run in a fixed order and stop at the first failure, which shows one message
			// box and returns false. double.Parse throws FormatException on blank or non-numeric
			// text, so every price and ton box must hold a number before this runs. The bound is
			// inclusive: 999.999 passes and 999.9991 fails.
			if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// Base text is only tested for being blank after trimming, not parsed, so a box
			// holding only spaces fails here while any other text passes this step. Only bases 2
			// to 6 are tested.
			if(frmPriceDef.txtBase2.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message20"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtPrice2.Text)>999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message8")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmPriceDef.txtBase3.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message21"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtPrice3.Text)>999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message9")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmPriceDef.txtBase4.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message22"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtPrice4.Text)>999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message28")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmPriceDef.txtBase5.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message23"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtPrice5.Text)>999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message29")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(frmPriceDef.txtBase6.Text.Trim().Length <= 0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message24"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtPrice6.Text)>999.999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message30")+"999.999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// Ton limits allow up to 9999. A value such as 9999.4 is rejected here even though
			// FormatEntity would round it to 9999.
			if(double.Parse(frmPriceDef.txtTon1.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message6")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmPriceDef.txtTon2.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message7")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtTon3.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message25")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtTon4.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message26")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmPriceDef.txtTon5.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message27")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			// A SelectedIndex of n requires prices 2 through n+1 to be non-zero. Index 0 requires
			// none, index 2 requires Price2 and Price3, and index 5 requires Price2 to Price6. A
			// SelectedIndex of -1 skips all five tests, and Price1 is never tested for zero.
			if(frmPriceDef.cboPriceLen.SelectedIndex>0)
			{
				if(double.Parse(frmPriceDef.txtPrice2.Text) == 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message31"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			if(frmPriceDef.cboPriceLen.SelectedIndex>1)
			{
				if(double.Parse(frmPriceDef.txtPrice3.Text) == 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message32"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			if(frmPriceDef.cboPriceLen.SelectedIndex>2)
			{
				if(double.Parse(frmPriceDef.txtPrice4.Text) == 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message33"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			if(frmPriceDef.cboPriceLen.SelectedIndex>3)
			{
				if(double.Parse(frmPriceDef.txtPrice5.Text) == 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message34"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			if(frmPriceDef.cboPriceLen.SelectedIndex>4)
			{
				if(double.Parse(frmPriceDef.txtPrice6.Text) == 0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message35"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 价格数据格式
		/// </summary>
		/// <param name="clsPrice"></param>
		public override void FormatEntity(ref Bus.Entity.PriceEntity clsPrice)
		{
			// Each value is rounded by formatting and parsing back: F3 turns 1.23456 into the text
			// 1.235 and then the number 1.235. Both calls use the current culture, so the decimal
			// separator survives the round trip. The precisions match the second argument
			// CheckInputKey passes to CheckBit: 3 for bases and other charges, 0 for tons.
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
			clsPrice.Base2 = double.Parse(clsPrice.Base2.ToString("F3"));
			clsPrice.Base3 = double.Parse(clsPrice.Base3.ToString("F3"));
			clsPrice.Base4 = double.Parse(clsPrice.Base4.ToString("F3"));
			clsPrice.Base5 = double.Parse(clsPrice.Base5.ToString("F3"));
			clsPrice.Base6 = double.Parse(clsPrice.Base6.ToString("F3"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));

			// Ton limits become whole numbers, so 100.4 is stored as 100. CheckText has already
			// capped them at 9999.
			clsPrice.Ton1 = double.Parse(clsPrice.Ton1.ToString("F0"));
			clsPrice.Ton2 = double.Parse(clsPrice.Ton2.ToString("F0"));
			clsPrice.Ton3 = double.Parse(clsPrice.Ton3.ToString("F0"));
			clsPrice.Ton4 = double.Parse(clsPrice.Ton4.ToString("F0"));
			clsPrice.Ton5 = double.Parse(clsPrice.Ton5.ToString("F0"));
			
			// Prices keep three decimals, the same precision as the 999.999 cap in CheckText.
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
			clsPrice.Price2 = double.Parse(clsPrice.Price2.ToString("F3"));
			clsPrice.Price3 = double.Parse(clsPrice.Price3.ToString("F3"));
			clsPrice.Price4 = double.Parse(clsPrice.Price4.ToString("F3"));
			clsPrice.Price5 = double.Parse(clsPrice.Price5.ToString("F3"));
			clsPrice.Price6 = double.Parse(clsPrice.Price6.ToString("F3"));
		}
		
		/// <summary>
		/// 按键判断
		/// </summary>
		/// <param name="frmPriceDef"></param>
		/// <param name="txtTextBox"></param>
		/// <returns></returns>
		public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef,System.Windows.Forms.TextBox txtTextBox)
		{
			//基本电价1
			if(frmPriceDef.txtBase1.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				// The box is identified by comparing Name strings. If a control on the form is
				// renamed, it no longer matches any test here and is accepted. Because of the &&,
				// CheckBit only runs for the matching box, and a true result makes this method
				// return false. Bases pass 3 to CheckBit, the same precision FormatEntity keeps.
				return false;
			}

			//基本电价2
			if(frmPriceDef.txtBase2.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}

			//基本电价3
			if(frmPriceDef.txtBase3.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}

			//基本电价4
			if(frmPriceDef.txtBase4.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}

			//基本电价5
			if(frmPriceDef.txtBase5.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}

			//基本电价6
			if(frmPriceDef.txtBase6.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}

			//基本分界用电量1
			if(frmPriceDef.txtTon1.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				// Ton boxes pass 0 to CheckBit, matching the F0 rounding of the ton values in
				// FormatEntity.
				return false;
			}

			//基本分界用电量2
			if(frmPriceDef.txtTon2.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				return false;
			}

			//基本分界用电量3
			if(frmPriceDef.txtTon3.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				return false;
			}

			//基本分界用电量4
			if(frmPriceDef.txtTon4.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				return false;
			}

			//基本分界用电量5
			if(frmPriceDef.txtTon5.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				return false;
			}

			//基本超用价1
			if(frmPriceDef.txtOther1.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				// The two other-charge boxes pass 3, like the bases.
				return false;
			}

			//基本超用价2
			if(frmPriceDef.txtOther2.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}
			// Any box not named above, including txtPrice1 to txtPrice6, reaches this line and is
			// accepted.
			return true;
		}
		#endregion

		#region 账户编辑窗体及相关操作

		/// <summary>
		/// 设置帐户窗体
		/// </summary>
		/// <param name="frmAccountDef"></param>
		public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
		{
			// The base layout runs first so every setting below overrides it. The meter number
			// combo is emptied and then hidden further down.
			base.SetViewForm(frmAccountDef);
			frmAccountDef.cboMeterNum.Items.Clear();

			// The block combo always holds exactly three entries. CheckText turns SelectedIndex 0,
			// 1 and 2 into AK_Block 1, 2 and 3, and GetCardEntity and GetAccountEntity compare
			// AK_Block with emMeterBlock A1 to A3.
			frmAccountDef.cboBlock.Items.Clear();
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num3").Trim());
			
			//显示系统加密码
			using(System.Data.Common.DbDataReader dr=m_clsDbOperate.GetRecord("AccountKind","*","AK_MeterId"," in ","(26)","order by AK_Id"))
			{
				// Only the first AccountKind row with AK_MeterId in (26), ordered by AK_Id,
				// supplies the system code. Once such a row exists, the box is locked, so later
				// kinds show the same code. With no such row, the fixed default 7781 is filled in
				// and left editable.
				if(dr.Read())
				{
					frmAccountDef.txtSysCode.Text = dr["AK_SysCode"].ToString().Trim();
					frmAccountDef.txtSysCode.Enabled  = false;
				}
				else
				{
					frmAccountDef.txtSysCode.Text = "7781";
					frmAccountDef.txtSysCode.Enabled = true;
				}
			}

			//当账户类型已经存在时，不允许更改区码
			if(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
			{
				// The test compares AK_Id with the text of txtId, so an Id not yet saved counts as
				// new. CheckText uses the same test to decide whether the duplicate-block check
				// applies, and that check is only needed because a new kind can pick its block.
				frmAccountDef.cboBlock.Enabled = false;
			}
			else
			{
				//更改缺省设置
				frmAccountDef.cboBlock.Enabled = true;
				// The default of 9999 equals the largest limit CheckText accepts.
				frmAccountDef.txtLimitAmount.Text = "9999";
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}
			//系统加密码不允许修改
			frmAccountDef.txtSysPsw.Enabled = false;
			// The system password box is masked and disabled here, and hidden further down.
			frmAccountDef.txtSysPsw.PasswordChar = '-';
			
			//功能限制
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			// The four amount fields that stay enabled get the Units1 unit. Their values are
			// capped at 9999 in CheckText and rounded in FormatEntity.
			frmAccountDef.txtLimitAmount.Enabled = true;
			
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtStoredAmount.Enabled = true;
			
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtWeakPrompt.Enabled = true;

			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			frmAccountDef.txtOverFlat.Enabled = true;

			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units1");
			// Strong prompt and level are masked and disabled, and both are hidden below together
			// with their labels.
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled = false;

			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled = false;


			// Hiding the max amount, meter number, password, level and strong prompt rows leaves
			// limit, stored amount, weak prompt, overflat and system code as the editable values.
			frmAccountDef.lblMaxAmount.Visible = false;
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;
			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;
			frmAccountDef.txtSysPsw.Visible = false;
			frmAccountDef.lblSysPsw.Visible = false;
			frmAccountDef.lblEleLevel.Visible = false;
			frmAccountDef.txtEleLevel.Visible = false;
			frmAccountDef.lblEleLevelUnits.Visible = false;
			frmAccountDef.lblStrongPrompt.Visible = false;
			frmAccountDef.lblStrongPromptUnits.Visible = false;
			frmAccountDef.txtStrongPrompt.Visible = false;

			// These are fixed y positions for the system code and password label/box pairs, so
			// repeated calls give the same layout.
			frmAccountDef.lblSysCode.Location = new Point(frmAccountDef.lblSysCode.Location.X,228);
			frmAccountDef.txtSysCode.Location = new Point(frmAccountDef.txtSysCode.Location.X,248);
			frmAccountDef.lblSysPsw.Location = new Point(frmAccountDef.lblSysPsw.Location.X,228);
			frmAccountDef.txtSysPsw.Location = new Point(frmAccountDef.txtSysPsw.Location.X,248);
		}
		
		/// <summary>
		/// 账户输入字符判断
		/// </summary>
		/// <param name="frmAccountDef"></param>
		/// <returns></returns>
		public override bool CheckText(App.View.frmAccountDef frmAccountDef)
		{
			// The arrays are parallel, with one entry per condition: AK_MeterId in (26) and
			// AK_Block = SelectedIndex + 1, joined by "and", with the empty join closing the list.
			// With no block selected, SelectedIndex is -1 and the value becomes 0.
			string[] strTableName = {"AccountKind"};	//用于表名绑定
			string[] strField = {"AK_MeterId","AK_Block"};	//用于叠加于表的列名
			string[] strOperA = {" in ","="};				//运算符
			string[] strValue = {"(26)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()};	//参数值
			string[] strJoin = {"and",""};	//参数联合方式
		
			//账户为新增状态时 并且当前区码已经存在时不允许新增
			if((!m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim())) && 
				m_clsDbOperate.CheckRecord(strTableName,strField,strOperA,strValue,strJoin))
			{
				// The check rejects only when the kind is new (its Id is not yet in AccountKind)
				// and a kind with AK_MeterId in (26) already uses that block. As a result, each
				// block holds at most one such kind. An existing kind skips this test, and its
				// block combo is locked by SetViewForm.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			// The four amount limits are inclusive at 9999. double.Parse throws on a blank box
			// instead of showing a message.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmAccountDef.txtStoredAmount.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmAccountDef.txtOverFlat.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			//账户加密码 新用格式, 4位以内数字
			if(frmAccountDef.txtSysCode.Text.Length<=0)
			{
				// The system code must be non-blank and parse as an int no greater than 9999.
				// int.Parse rejects text such as 12.5 by throwing FormatException rather than
				// showing a message.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(int.Parse(frmAccountDef.txtSysCode.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmAccountDef.txtSysPsw.Text.Length<=0)
			{
				// SetViewForm hides and disables txtSysPsw, yet this check requires exactly 8
				// characters. Its text therefore has to be set some other way before validation,
				// or Message13 or Message14 appears.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmAccountDef.txtSysPsw.Text.Length!=8)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// 账户数据格式
		/// </summary>
		/// <param name="clsAccountKind"></param>
		public override void FormatEntity(ref Bus.Entity.AccountKindEntity clsAccountKind)
		{
			// LimitAmount, WeakPrompt and OverFlat become whole numbers, while StoredAmount keeps
			// three decimals. These match the 0 and 3 passed to CheckBit for the same boxes; for
			// example, 150.7 becomes 151.
			clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F3"));
			clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
			clsAccountKind.OverFlat = double.Parse(clsAccountKind.OverFlat.ToString("F0"));
		}
		
		/// <summary>
		/// 按键判断
		/// </summary>
		/// <param name="frmAccountDef"></param>
		/// <param name="txtTextBox"></param>
		/// <returns></returns>
		public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef,System.Windows.Forms.TextBox txtTextBox)
		{
			//限制用户量
			if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				// Matching works by Name, as on the price form. Limit, weak prompt and overflat
				// pass 0 to CheckBit, stored amount passes 3, and any other box is accepted.
				return false;
			}

			//存款上限
			if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
			{
				return false;
			}

			//预警电量
			if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				return false;
			}

			//透支限量
			if(frmAccountDef.txtOverFlat.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
			{
				return false;
			}
			
			return true;
		}
	
		#endregion
		
		#region 售电具体子窗体及相关操作
		
		/// <summary>
		/// 窗体初始化
		/// </summary>
		/// <param name="frmSellDef"></param>
		public override void SetFormView(App.View.frmSellDef frmSellDef)
		{
			// The base layout runs first. ListView.Clear removes columns as well as items, so the
			// columns below are rebuilt on every call without duplicates.
			base.SetFormView(frmSellDef);
			
			frmSellDef.lstvAccount.Clear();

			//显示用户账户信息ListView
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			// int.Parse throws if the user id text is not an integer. The account kind id is
			// looked up from the combo text through NameToId and is used as the P_AccKindId term
			// of the query.
			int iAccountKindId = Bus.Entity.AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

			// Columns are added in the same order as the values filled in below, 24 in all.
			// Changing one list without the other shifts every later value under the wrong header.
			// Money headers get Units1 appended and consumption headers get Units2.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units1"),130);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_SavingNo").Trim(),100);	

			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units1"),150);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units1"),150);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverflatAmount").Trim()+m_clsIniFile.ReadFile("Units","Units1"),150);		
			
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalUserTon").Trim()+m_clsIniFile.ReadFile("Units","Units2"),150);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterCode").Trim()+m_clsIniFile.ReadFile("Units","Units2"),100);	
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LastSaveDate").Trim(),150);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushDate").Trim(),150);		
				
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount1").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount2").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount3").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount4").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount5").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount6").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount7").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount8").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount9").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount10").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount11").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount12").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);		

			// The parallel arrays join UserInfo, Account and Price with five terms: U_Id =
			// AC_UserId, AC_PriceId = P_Id, P_AccKindId = selected kind, U_Id = this user, and
			// AC_Enabled = 1. Column names and literal values share strValue.
			string[] strFields = {"*"};

			string[] strTableName = {"UserInfo","Account","Price"};
			string[] strField = {"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
			string[] strValue = {"AC_UserId","P_Id",iAccountKindId.ToString(),iUserId.ToString(),"1"};
			string[] strJoin = {"and","and","and","and",""};
			string[] strOper = {"=","=","=","=","="};
			string strOrder = "order by U_Id";

			using(System.Data.Common.DbDataReader dr=m_clsDbOperate.GetRecord(strTableName,strFields,strField,strOper,strValue,strJoin,strOrder))
			{
				//判断是否具有账户记录
				if(dr.Read())
				{
					// Only the first matching row is listed; with no row, the list keeps its
					// headers and has no items. Tag keeps the raw brush flag next to its display
					// name. The (int) casts unbox directly and throw InvalidCastException if the
					// column is returned as another numeric type.
					System.Windows.Forms.ListViewItem item = frmSellDef.lstvAccount.Items.Add(Bus.Entity.AccountEntityCtr.BrushFlagToName((int)dr["AC_BrushFlag"]).Trim());
					item.Tag = (int)dr["AC_BrushFlag"];
					item.SubItems.Add(double.Parse(dr["AC_CardLeave"].ToString().Trim()).ToString("F3").Trim());
					// D8 pads the meter number to eight digits, so 1234 shows as 00001234. Money
					// columns use F3 and consumption columns use F1.
					item.SubItems.Add(int.Parse(dr["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
					item.SubItems.Add(((int)dr["AC_SavingNo"]).ToString());
					item.SubItems.Add(double.Parse(dr["AC_LeaveAmount"].ToString().Trim()).ToString("F3").Trim());
					item.SubItems.Add(double.Parse(dr["AC_TotalAmount"].ToString().Trim()).ToString("F3").Trim());
					item.SubItems.Add(double.Parse(dr["AC_OverflatAmount"].ToString().Trim()).ToString("F3").Trim());
					item.SubItems.Add(double.Parse(dr["AC_TotalUserTon"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_MeterCode"].ToString().Trim()).ToString("F1").Trim());
					// Dates are parsed from their text form and rewritten as yyyy-MM-dd HH:mm:ss,
					// a fixed 24-hour layout independent of culture.
					item.SubItems.Add(DateTime.Parse(dr["AC_LastSaveDate"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss"));
					item.SubItems.Add(DateTime.Parse(dr["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss"));
					item.SubItems.Add(double.Parse(dr["AC_UserAmount"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount1"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount2"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount3"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount4"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount5"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount6"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount7"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount8"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount9"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount10"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount11"].ToString().Trim()).ToString("F1").Trim());
					item.SubItems.Add(double.Parse(dr["AC_UserAmount12"].ToString().Trim()).ToString("F1").Trim());
				}
			}

			// The amount and money boxes are both enabled, and the amount combo is hidden in
			// favour of the free-text box that CheckText validates.
			frmSellDef.txtAmount.Visible=true;
			frmSellDef.txtAmount.Enabled=true;
			frmSellDef.txtMoney.Enabled=true;
			
			//清除组合框格式
			frmSellDef.cboAmount.Visible=false;
			frmSellDef.lblAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2");
		}

		/// <summary>
		/// 开户时判断是否可写卡
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public override bool CheckNewCard(App.View.frmSellDef frmSellDef,Bus.Entity.CardEntity clsCardEntity)
		{
			// The six-term join adds AccountKind to the tables used on the sell form: U_Id =
			// AC_UserId, AC_PriceId = P_Id, P_AccKindId = AK_Id, AK_MeterId in (26), U_Id = this
			// user, and AC_Enabled = 1.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			// This is the column that GetFieldValue reads in the user-card branch.
			string strTable = "AC_MeterNo";
			
			//表名绑定
			string[] strTableName = {"UserInfo","Account","Price","AccountKind"};
			//用于叠加于表的列名
			string[] strField = {"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"};	
			//参数值
			string[] strValue = {"AC_UserId","P_Id","AK_Id","(26)",iUserId.ToString(),"1"};					
			//运算符
			string[] strOper = {"=","=","=" ," in ","=","="};
			//参数联合方式
			string[] strJoin = {"and","and","and","and","and",""};					
			
			//写开户卡时，表名下具有相同电表账户时，开户失败
			if(clsCardEntity.m_iCardKind == 0)
			{
				//写开户卡时，账户表名下有账户记录，则开户失败
				if(m_clsDbOperate.CheckRecord(strTableName,strField,strOper,strValue,strJoin))
				{
					// The query does not filter by the kind selected on the form. A user with any
					// enabled account of an AK_MeterId (26) kind therefore cannot get a card of
					// kind 0.
					return false;
				}
				else
				{
					//写开户卡时，账户表名下没有账户记录，则开户成功
					return true;
				}
			}
				//当写的是用户卡时，要判断卡的电表号码是否与账户的电表号码相等
			else if(clsCardEntity.m_iCardKind == 1)
			{
				//验证用户卡较验
				if(clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(strTableName,strTable,strField,strOper,strValue,strJoin,"-1")))
				{
					// GetFieldValue falls back to the text -1 when no account matches, so without
					// an account the card passes only if its meter number is -1. int.Parse throws
					// if the stored value is not an integer.
					return false;
				}
				else
				{
					return true;
				}
			}
			
			// Card kinds other than 0 and 1 are always refused.
			return false;		
		}

		/// <summary>
		/// 判断用户输入是否合法
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public override bool CheckText(App.View.frmSellDef frmSellDef)
		{
			//判断输入金额方式
			int iBit = 3;
			// Decimal places are limited by the position of the separator: an index below length -
			// iBit - 1 means more than iBit digits follow it. With iBit 3, "12.3456" has length 7
			// and threshold 3, and the "." at index 2 is rejected; "12.345" has threshold 2 and
			// passes. Comma and period are tested the same way, and text with neither passes.
			int iLen = frmSellDef.txtMoney.Text.Trim().Length;
			if(frmSellDef.txtMoney.Text.IndexOf(',')<iLen-iBit-1 && frmSellDef.txtMoney.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message18")+iBit.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtMoney.Text.IndexOf('.')<iLen-iBit-1 && frmSellDef.txtMoney.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message18")+iBit.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			//判断输入电量方式
			iBit = 2;
			// The amount allows two decimals. For "5.123", the length is 5 and the threshold is 5
			// - 2 - 1 = 2; the "." sits at index 1, so the amount is rejected.
			iLen = frmSellDef.txtAmount.Text.Trim().Length;
			if(frmSellDef.txtAmount.Text.IndexOf(',')<iLen-iBit-1 && frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iBit.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtAmount.Text.IndexOf('.')<iLen-iBit-1 && frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message17")+iBit.ToString()+m_clsIniFile.ReadFile("Units","Units6"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			//判断电量是否可用
			double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			// The limit is AK_LimitAmount of the kind named in the combo. If the name is not
			// found, the fallback -1 makes every amount above -1, including 0, fail. double.Parse
			// throws on blank amount text.
			if(double.Parse(frmSellDef.txtAmount.Text.Trim())>dLimitAmount)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dLimitAmount.ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 取得卡实体
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <param name="clsDetailEntity"></param>
		/// <returns></returns>
		public override Bus.Entity.CardEntity GetCardEntity(
			App.View.frmSellDef frmSellDef,
			Bus.Entity.DetailEntity clsDetailEntity,
			int iMeterNo)
		{
			// Each AccountKind value is a separate lookup by AK_Name with -1 as the fallback text.
			// An unknown name therefore gives block -1, and none of the three branches below
			// writes a parameter set.
			Bus.Entity.CardEntity clsCardEntity = new Bus.Entity.CardEntity();
			
			//填充开户卡信息
			clsCardEntity.m_iMeterNo = iMeterNo;  
			// The card is always built as a user card here. Only the block parameter set chosen
			// below and the price parameters are filled in.
			clsCardEntity.m_iCardKind = (int)App.Const.emMeterCardKind.User;
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dOverFlat = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
			
			//这里暂时设置为1 
			clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;

			// AK_Block picks which of m_clsMeterPara1 to m_clsMeterPara3 receives the money,
			// saving number, price update number and card update number from the detail entity.
			// The other two sets keep the values the new CardEntity started with.
			if(clsCardEntity.m_iOperateBlock == (int)App.Const.emMeterBlock.A1)
			{
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iPriceUpdateNo = clsDetailEntity.PriceUpdateNo;
				clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCardUpdateNo = clsDetailEntity.CardUpdateNo;
			}
			else if(clsCardEntity.m_iOperateBlock == (int)App.Const.emMeterBlock.A2)
			{
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iPriceUpdateNo = clsDetailEntity.PriceUpdateNo;
				clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCardUpdateNo = clsDetailEntity.CardUpdateNo;
			}
			else if(clsCardEntity.m_iOperateBlock == (int)App.Const.emMeterBlock.A3)
			{
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dMoney = clsDetailEntity.ChargeMoney;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iPriceUpdateNo = clsDetailEntity.PriceUpdateNo;
				clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCardUpdateNo = clsDetailEntity.CardUpdateNo;
			}
			
			//取得价格数据
			int iPriceId = Bus.Entity.PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
			// The price row is found through the P_Id of the price kind named in cboPriceKind, not
			// through the account's AC_PriceId. Without a row, the price fields keep their initial
			// values.
			using(System.Data.Common.DbDataReader dr=m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceId.ToString(),"order by P_Id"))
			{
				if(dr.Read())
				{
					clsCardEntity.m_clsPricePara.m_dPrice1 = double.Parse(dr["P_Price1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice2 = double.Parse(dr["P_Price2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice3 = double.Parse(dr["P_Price3"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice4 = double.Parse(dr["P_Price4"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice5 = double.Parse(dr["P_Price5"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dPrice6 = double.Parse(dr["P_Price6"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon1 = double.Parse(dr["P_Ton1"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon2 = double.Parse(dr["P_Ton2"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon3 = double.Parse(dr["P_Ton3"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon4 = double.Parse(dr["P_Ton4"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_dTon5 = double.Parse(dr["P_Ton5"].ToString().Trim());
					// P_PriceDate and P_PriceLen are parsed from their text forms with the current
					// culture and throw if the stored text does not parse.
					clsCardEntity.m_clsPricePara.m_dtPriceDate = DateTime.Parse(dr["P_PriceDate"].ToString().Trim());
					clsCardEntity.m_clsPricePara.m_iPriceLen = int.Parse(dr["P_PriceLen"].ToString().Trim());
				}
			}
			return clsCardEntity;
		}

		/// <summary>
		/// 取得电表新号
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
		{
			// This uses the same six-term join as CheckNewCard. An enabled account of an
			// AK_MeterId (26) kind for this user returns its AC_MeterNo, so a reissued card keeps
			// the stored meter number.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());

			//已有账户时沿用账户的电表号码，否则在随机起点之后取数据库中最大值加1
			
			string[] strFields = {"*"};

			//表名绑定
			string[] strTableName = {"UserInfo","Account","Price","AccountKind"};
			//用于叠加于表的列名
			string[] strField = {"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"};	
			//参数值
			string[] strValue = {"AC_UserId","P_Id","AK_Id","(26)",iUserId.ToString(),"1"};				
			//运算符
			string[] strOper = {"=","=","=" ," in ","=","="};
			//参数联合方式
			string[] strJoin = {"and","and","and","and","and",""};		
			string strOrder = "order by U_Id";

			using(System.Data.Common.DbDataReader dr=m_clsDbOperate.GetRecord(strTableName,strFields,strField,strOper,strValue,strJoin,strOrder))
			{
				if(dr.Read())
				{
					return (int)dr["AC_MeterNo"];
				}
			}
			
			//生成一个随机数
			System.Random rd = new Random();
			// rd.Next(25) returns 0 to 24, so iMax is a multiple of 2000 from 0 to 48000; a draw
			// of 7 gives 14000. iMax is passed to GetMaxValue as its third argument, and 1 is
			// added to the result before it is returned.
			int iMax = rd.Next(25) * 2000;
			return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",iMax) + 1;
		}
		
		/// <summary>
		/// 售电金额处理
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public override double CardLeave(App.View.frmSellDef frmSellDef)
		{
			// The sale money is the money box text exactly as typed, with no rounding. CheckText
			// has already limited it to three decimals, and blank text throws FormatException.
			return double.Parse(frmSellDef.txtMoney.Text.Trim());
		}

		/// <summary>
		/// 填充账户实体
		/// </summary>
		/// <param name="clsCardEntity"></param>
		/// <param name="iAccKindId"></param>
		/// <returns></returns>
		public override Bus.Entity.AccountEntity GetAccountEntity(Bus.Entity.CardEntity clsCardEntity,int iAccKindId)
		{
			// The account is built in four steps: the kind's block, the owner found by meter
			// number, the account and price ids from the join, and then the stored account row.
			// For returned cards, data read from the card overrides the stored figures.
			Bus.Entity.AccountEntity clsAccountEntity = new Bus.Entity.AccountEntity();
			
			//取得账户卡号空间
			int iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iAccKindId.ToString(),"-1"));

			//从表account中查找是否存在此电表的对应记录
			using(System.Data.Common.DbDataReader dr=m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
			{
				// Only an enabled account with this meter number supplies the user id. Otherwise
				// -1 is kept, and that -1 becomes the U_Id term of the join below.
				if(dr.Read())
				{
					clsAccountEntity.UserId = int.Parse(dr["AC_UserId"].ToString());
				}
				else
				{
					clsAccountEntity.UserId = -1;
				}
			}
		
			//通过表查找主键
			string[] strTableName = {"UserInfo","Account","Price"};
			//用于叠加于表的列名
			string[] strField = {"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};	
			//参数值
			string[] strValue = {"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"};				
			//运算符
			string[] strOper = {"=","=","=","=","="};
			//参数联合方式
			string[] strJoin = {"and","and","and","and",""};

			// Both ids come from the same join with -1 as the fallback. If no account row has the
			// resulting AC_Id, every stored field keeps the value the new entity started with.
			clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableName,"AC_Id",strField,strOper,strValue,strJoin,"-1"));
			clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName,"P_Id",strField,strOper,strValue,strJoin,"-1"));
			// The meter number always comes from the card, even when no account was found for it.
			clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo; 

			//根据主键查找原来账户信息
			using(System.Data.Common.DbDataReader dr=m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by  AC_Id"))
			{
				// The stored row is loaded first so that a non-returned card keeps the database
				// figures. The (int) cast on AC_Enabled requires an int column.
				if(dr.Read())
				{
					clsAccountEntity.SavingNo = int.Parse(dr["AC_SavingNo"].ToString());
					clsAccountEntity.UpdateNo = int.Parse(dr["AC_UpdateNo"].ToString());
					clsAccountEntity.LeaveAmount = double.Parse(dr["AC_LeaveAmount"].ToString());
					clsAccountEntity.TotalAmount = double.Parse(dr["AC_TotalAmount"].ToString());
					clsAccountEntity.OverflatAmount = double.Parse(dr["AC_OverflatAmount"].ToString());
					clsAccountEntity.TotalUserTon = double.Parse(dr["AC_TotalUserTon"].ToString());
					clsAccountEntity.MeterCode = double.Parse(dr["AC_MeterCode"].ToString());
					clsAccountEntity.LastSaveDate = DateTime.Parse(dr["AC_LastSaveDate"].ToString());
					clsAccountEntity.BrushDate = DateTime.Parse(dr["AC_BrushDate"].ToString());
					clsAccountEntity.UserAmount = double.Parse(dr["AC_UserAmount"].ToString());
					clsAccountEntity.UserAmount1 = double.Parse(dr["AC_UserAmount1"].ToString());
					clsAccountEntity.UserAmount2 = double.Parse(dr["AC_UserAmount2"].ToString());
					clsAccountEntity.UserAmount3 = double.Parse(dr["AC_UserAmount3"].ToString());
					clsAccountEntity.UserAmount4 = double.Parse(dr["AC_UserAmount4"].ToString());
					clsAccountEntity.UserAmount5 = double.Parse(dr["AC_UserAmount5"].ToString());
					clsAccountEntity.UserAmount6 = double.Parse(dr["AC_UserAmount6"].ToString());
					clsAccountEntity.UserAmount7 = double.Parse(dr["AC_UserAmount7"].ToString());
					clsAccountEntity.UserAmount8 = double.Parse(dr["AC_UserAmount8"].ToString());
					clsAccountEntity.UserAmount9 = double.Parse(dr["AC_UserAmount9"].ToString());
					clsAccountEntity.UserAmount10 = double.Parse(dr["AC_UserAmount10"].ToString());
					clsAccountEntity.UserAmount11 = double.Parse(dr["AC_UserAmount11"].ToString());
					clsAccountEntity.UserAmount12 = double.Parse(dr["AC_UserAmount12"].ToString());
					clsAccountEntity.Enabled = (int)dr["AC_Enabled"];
					clsAccountEntity.MeterSn = dr["AC_MeterSn"].ToString().Trim();
					clsAccountEntity.StartCode = double.Parse(dr["AC_StartCode"].ToString());
				}
			}

			//按账户卡号空间取卡上数据：退表时以卡上读出的数据更新账户，否则取写卡金额
			if(iBlock == (int)App.Const.emMeterBlock.A1)
			{
				// BrushFlag comes from the return flag of the kind's block on the card. With
				// Return_Flag, the figures read from the card replace the stored ones and
				// CardLeave is set to 0. Any other flag keeps the stored figures and sets
				// CardLeave to the money GetCardEntity placed in the write parameters. A block
				// outside A1 to A3 leaves BrushFlag and CardLeave unset.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag == (int)App.Const.BrushFlag.Return_Flag)
				{
					clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo;
					clsAccountEntity.UpdateNo = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUpdateNo;
					clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.TotalUserTon = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalUserTon;
					clsAccountEntity.MeterCode = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dMeterCode;
					clsAccountEntity.LastSaveDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtLastSaveDate;
					clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
					clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
					clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
					clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
					clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
					clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
					clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
					clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6;
					clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7;
					clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8;
					clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9;
					clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10;
					clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11;
					clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount12;
					clsAccountEntity.CardLeave = 0;//不为0无法开户
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney;
				}
			}
			else if(iBlock == (int)App.Const.emMeterBlock.A2)
			{
				// Block A2 follows the same rules as A1, reading m_clsMeterPara2.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag == (int)App.Const.BrushFlag.Return_Flag)
				{
					clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iSavingNo;
					clsAccountEntity.UpdateNo = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUpdateNo;
					clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.TotalUserTon = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalUserTon;
					clsAccountEntity.MeterCode = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dMeterCode;
					clsAccountEntity.LastSaveDate = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtLastSaveDate;
					clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate;
					clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount;
					clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount1;
					clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount2;
					clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount3;
					clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount4;
					clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount5;
					clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount6;
					clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount7;
					clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount8;
					clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount9;
					clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount10;
					clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount11;
					clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dUserAmount12;
					clsAccountEntity.CardLeave = 0;//不为0无法开户
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dMoney;
				}
			}
			else if(iBlock == (int)App.Const.emMeterBlock.A3)
			{
				// Block A3 follows the same rules as A1, reading m_clsMeterPara3.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if(clsAccountEntity.BrushFlag == (int)App.Const.BrushFlag.Return_Flag)
				{
					clsAccountEntity.SavingNo = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iSavingNo;
					clsAccountEntity.UpdateNo = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUpdateNo;
					clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
					clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
					clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
					clsAccountEntity.TotalUserTon = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalUserTon;
					clsAccountEntity.MeterCode = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dMeterCode;
					clsAccountEntity.LastSaveDate = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtLastSaveDate;
					clsAccountEntity.BrushDate = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate;
					clsAccountEntity.UserAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount;
					clsAccountEntity.UserAmount1 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount1;
					clsAccountEntity.UserAmount2 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount2;
					clsAccountEntity.UserAmount3 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount3;
					clsAccountEntity.UserAmount4 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount4;
					clsAccountEntity.UserAmount5 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount5;
					clsAccountEntity.UserAmount6 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount6;
					clsAccountEntity.UserAmount7 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount7;
					clsAccountEntity.UserAmount8 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount8;
					clsAccountEntity.UserAmount9 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount9;
					clsAccountEntity.UserAmount10 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount10;
					clsAccountEntity.UserAmount11 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount11;
					clsAccountEntity.UserAmount12 = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dUserAmount12;
					clsAccountEntity.CardLeave = 0;//不为0无法开户
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dMoney;
				}
			}

			return clsAccountEntity;
		}
		#endregion
		
		#region 制卡窗体及相关操作
				
		/// <summary>
		/// 设置制卡窗体
		/// </summary>
		/// <param name="frmCardDef"></param>
		public override void SetViewForm(App.View.frmCardDef frmCardDef)
		{
			// The base layout runs first. The three buttons move up 50 pixels from their current
			// position, so calling this twice on the same form moves them 100.
			base.SetViewForm(frmCardDef);
			frmCardDef.grpDateTime.Visible = false;
			frmCardDef.btnWriteCard.Location = new Point(frmCardDef.btnWriteCard.Location.X,frmCardDef.btnWriteCard.Location.Y-50);
			frmCardDef.btnReadCard.Location = new Point(frmCardDef.btnReadCard.Location.X,frmCardDef.btnReadCard.Location.Y-50);
			frmCardDef.btnReturn.Location = new Point(frmCardDef.btnReturn.Location.X,frmCardDef.btnReturn.Location.Y-50);
			// Only one card kind is offered, and it is selected. GetCardEntity maps index 0 to
			// emMeterCardKind.New.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			if(frmCardDef.cboCardKind.Items.Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// 取得制卡实体
		/// </summary>
		/// <param name="frmCardDef"></param>
		/// <returns></returns>
		public override Bus.Entity.CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
		{
			Bus.Entity.CardEntity clsCardEntity = new Bus.Entity.CardEntity();
			// The selected index, held in iPriceId, decides the card kind: 0 gives New, and
			// anything else, including -1 for no selection, gives -1.
			int iPriceId = frmCardDef.cboCardKind.SelectedIndex;
			if(iPriceId == 0) //开户卡
			{
				clsCardEntity.m_iCardKind = (int)App.Const.emMeterCardKind.New; 
			}
			else
			{
				clsCardEntity.m_iCardKind = -1; 
			}
			return clsCardEntity;
		}

		/// <summary>
		/// 读取卡信息放置于窗体上
		/// </summary>
		/// <param name="frmCardDef"></param>
		/// <param name="clsCardEntity"></param>
		public override void FillView(App.View.frmCardDef frmCardDef,Bus.Entity.CardEntity clsCardEntity)
		{
			// Only Items is cleared, so existing columns stay. The item variable declared in the
			// first case is in scope for the whole switch block, so the later cases assign it
			// without declaring it again. Every branch adds one row: the card kind caption and the
			// kind name, with UnknowCard for any kind other than New and User.
			frmCardDef.lstvCardInfo.Items.Clear();
			switch(clsCardEntity.m_iCardKind)
			{
				case (int)App.Const.emMeterCardKind.New: //开户卡
					System.Windows.Forms.ListViewItem item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
					break;
					
				case (int)App.Const.emMeterCardKind.User: //用户卡
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
					break;
					
				default:
					item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
					item.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
					break;
			}	
		}
		#endregion 
		
		#region 自定义函数
		
		/// <summary>
		/// 取得金额单位
		/// </summary>
		/// <returns></returns>
		public override string GetUnits()
		{
			// This is the same Units2 key used for the ton labels on the price form and for the
			// amount unit on the sell form.
			return m_clsIniFile.ReadFile("Units","Units2").Trim();
		}
		
		/// <summary>
		/// 返回格式化数
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public override string FormatAmount(double dValue)
		{
			// F2 rounds to two decimals, so 3.14159 gives 3.14, and the current culture decides
			// the decimal separator.
			return dValue.ToString("F2");
		}
		#endregion
	}
}
