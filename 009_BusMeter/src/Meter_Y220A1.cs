/*
 * Adapts the shared meter base class to one card meter kind by reshaping the price, account-kind,
 * sale and card-making forms, checking their text, rounding entities to this meter's precision,
 * and moving data between the database, the card entity and the account entity. Labels and
 * messages come from the inherited m_clsIniFile, and queries go through m_clsDbOperate; queries
 * tied to this meter filter account kinds by AK_MeterId in (9). During a sale, CheckNewCard
 * accepts or refuses the inserted card. GetNewMeterNo and GetCardEntity then build what is written
 * to it, and GetAccountEntity merges what the card returned with the stored Account row. AK_Block
 * (1 to 3) picks which of the card's three meter parameter sets is written or read.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing;

using Brametia.Files;
using Brametia.DBServer;

using Bus.Public;
using Bus.Entity;
using App.View;

//////////////命名空间定义/////////////
namespace Bus.Meter
{
	/// <summary>
	///功能：电表
	/// </summary>
	public sealed class Meter_Y220A1 : Meter_Base
	{
		//修改价格试图
		public override void SetViewForm(frmPriceDef frmPriceDef)
		{
			// Only the first price group is used by this meter, so the date, second-price and
			// level groups are hidden and the remaining controls are moved up below.
			frmPriceDef.grpDate.Visible = false;
			frmPriceDef.grpPrice2.Visible = false;
			frmPriceDef.grpEleLevel.Visible = false;
			// All four unit labels take the same ini value, Units/Units12, so base, other and
			// price charges are shown in one unit.
			frmPriceDef.lblOtherUnits1.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblOtherUnits2.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblPriceUnits1.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
			frmPriceDef.lblBaseUnits1.Text = base.m_clsIniFile.ReadFile("Units", "Units12").Trim();
			// Fills the space left by the hidden groups: grpPrice1 moves to y=100 and both buttons
			// move to y=400, each keeping its x position.
			frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
			frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
			frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);
			// The price-length choice is hidden but still set to index 0, so reading cboPriceLen
			// gives its first entry rather than no selection.
			frmPriceDef.lblPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.Visible = false;
			frmPriceDef.cboPriceLen.SelectedIndex = 0;
		}

		//修改价格文本完整性
		public override bool CheckText(frmPriceDef frmPriceDef)
		{
			//超出限制范围
			if ((double.Parse(frmPriceDef.txtPrice1.Text) > 999.99))
			{
				// Only txtPrice1 is range-checked. Its text must parse as a number, because
				// double.Parse throws on anything else. A value above 999.99 shows Message5
				// followed by the limit and returns false; for example, 1000 is refused and 999.99
				// passes.
				MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// Any price up to 999.99 is accepted here, including zero.
			return true;
		}

		//统一格式化数据
		public override void FormatEntity(ref PriceEntity clsPrice)
		{
			// Rounds each field to two decimals by formatting with F2 and parsing the text back.
			// For example, 3.14159 becomes "3.14" and then 3.14. Both steps use the current
			// culture, so the round trip keeps the value.
			clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
			clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
			clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
			// Only Base1, Other1, Other2 and Price1 are rounded; no other price field is touched
			// here.
			clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
		}

		//检关键键值
		public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
		{
			// Boxes are matched by Name, not by reference. Each of the three boxes is tested with
			// CheckBit and the argument 2, the same precision that FormatEntity applies to these
			// fields with F2. A matching box whose CheckBit call is true makes the method return
			// false.
			if ((frmPriceDef.txtBase1.Name == txtTextBox.Name) && CheckBit(txtTextBox, 2))
			{
				return false;
			}

			if ((frmPriceDef.txtOther1.Name == txtTextBox.Name) && CheckBit(txtTextBox, 2))
			{
				return false;
			}

			if ((frmPriceDef.txtOther2.Name == txtTextBox.Name) && CheckBit(txtTextBox, 2))
			{
				return false;
			}

			// Any other box, including txtPrice1, is not tested and yields true.
			return true;
		}

		//修改账户类型界面
		public override void SetViewForm(frmAccountDef frmAccountDef)
		{
			//父类的界面控制
			base.SetViewForm(frmAccountDef);

			#region "控件调整"

			/////////////////////////////////
			//根据表协议，对控制进行必要的增删
			/////////////////////////////////
			///删除编号选项
			frmAccountDef.cboMeterNum.Items.Clear();

			//初始化控件
			frmAccountDef.cboBlock.Items.Clear();
			// The block choices are added in the order Num1, Num2, Num3. CheckText turns
			// SelectedIndex into AK_Block as index + 1, so this order must stay aligned with
			// blocks 1, 2 and 3.
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num1").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num2").Trim());
			frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num3").Trim());



			// Reads the existing account kinds of this meter (AK_MeterId in (9)) in AK_Id order.
			// The first row, if there is one, supplies the system code, so a further kind of this
			// meter reuses the code of the lowest AK_Id.
			using (DbDataReader dbDataReader = m_clsDbOperate.GetRecord("AccountKind", "*", "AK_MeterId", " in ", "(9)", "order by AK_Id"))
			{
				//已有该表类型的账户类型时，沿用其系统码
				if (dbDataReader.Read())
				{
					frmAccountDef.txtSysCode.Enabled = false;
					// The code is taken over from the existing kind and locked, so it cannot be
					// typed differently here.
					frmAccountDef.txtSysCode.Text = dbDataReader["AK_SysCode"].ToString().Trim();
				}
				else
				{
					//只有在新建时才修改系统码，修改不允许
					frmAccountDef.txtSysCode.Enabled = true;
					// When this meter has no kind yet, the code starts at "1" and stays editable;
					// CheckText then requires it to be non-empty and at most 255.
					frmAccountDef.txtSysCode.Text = "1";
				}
			}

			//检查记录是否存在
			if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
			{
				///修改时，不允许修改表计区
				frmAccountDef.cboBlock.Enabled = false;
			}
			else
			{
				/////设置新建默认值
				frmAccountDef.cboBlock.Enabled = true;
				// A new kind starts with a purchase limit of 65535, the highest value CheckText
				// accepts, and is named after the selected meter kind. For an existing AK_Id the
				// block combo is locked instead, so a saved kind keeps its block.
				frmAccountDef.txtLimitAmount.Text = "65535";
				frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
			}




			//修改提示控件的状态
			//系统密码不显示
			frmAccountDef.txtSysPsw.Enabled = false;
			frmAccountDef.txtSysPsw.PasswordChar = '-';

			//允许购电量
			frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
			// The three amounts this meter uses (limit, stored and weak prompt) stay editable and
			// share the Units2 label. CheckText bounds them at 65535, 65535 and 255.
			frmAccountDef.txtLimitAmount.Enabled = true;

			//存储量
			frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtStoredAmount.Enabled = true;

			//透支点
			frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtWeakPrompt.Enabled = true;

			//过零检测值
			frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
			// The over-flat, strong-prompt and level fields are masked with '-' and disabled, so
			// they cannot be typed on this form, and CheckText does not validate them.
			frmAccountDef.txtOverFlat.PasswordChar = '-';
			frmAccountDef.txtOverFlat.Enabled = false;

			//强跳点
			frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
			frmAccountDef.txtStrongPrompt.PasswordChar = '-';
			frmAccountDef.txtStrongPrompt.Enabled = false;

			//超标电量
			frmAccountDef.lblEleLevelUnits.Text = "";
			frmAccountDef.txtEleLevel.PasswordChar = '-';
			frmAccountDef.txtEleLevel.Enabled = false;

			//以下是不允许输入的参数
			///隐藏单月购电量
			frmAccountDef.lblMaxAmount.Visible = false;
			// The single-month amount and meter-number controls are hidden. cboMeterNum was
			// emptied above, so it holds no items either.
			frmAccountDef.lblMaxAmountUnits.Visible = false;
			frmAccountDef.txtMaxAmount.Visible = false;
			frmAccountDef.cboMeterNum.Visible = false;
			frmAccountDef.lblMeterNum.Visible = false;

			#endregion
		}

		//修改账户类型界面的文本完整性
		public override bool CheckText(frmAccountDef frmAccountDef)
		{
			string[] strTableName;
			string[] strField;
			string[] strValue;
			string[] strRelation;
			string[] strOperator;

			// Parallel arrays describe the multi-field CheckRecord condition. Entry i pairs
			// strField[i], strOperator[i] and strValue[i], and strRelation[i] joins it to the next
			// entry, with "" after the last. Here the condition reads AK_MeterId in (9) and
			// AK_Block = chosen block.
			strTableName = new string[1];
			strTableName[0] = "AccountKind";
			strField = new string[2];
			strField[0] = "AK_MeterId";
			strField[1] = "AK_Block";
			strValue = new string[2];
			strValue[0] = "(9)";
			// The block value is SelectedIndex + 1, so the first combo entry is block 1. With
			// nothing selected (-1) the value becomes "0".
			strValue[1] = (frmAccountDef.cboBlock.SelectedIndex + 1).ToString();
			strRelation = new string[2];
			strRelation[0] = "and";
			strRelation[1] = "";
			strOperator = new string[2];
			strOperator[0] = " in ";
			strOperator[1] = "=";


			//已存在
			if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && m_clsDbOperate.CheckRecord(strTableName, strField, strOperator, strValue, strRelation))
			{
				// The duplicate check runs only for a new kind. When txtId is not yet an AK_Id and
				// a kind of this meter already uses the chosen block, Message15 is shown. An
				// edited kind skips the check, so its own saved block does not count as a clash.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			//允许购电量
			if ((double.Parse(frmAccountDef.txtLimitAmount.Text) > 65535))
			{
				// The limits are checked in order, and the first failure stops with its message
				// plus the bound. For example, a limit of 70000 shows Message5 followed by
				// "65535". Each field must hold numeric text, since double.Parse throws otherwise.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			//存储量
			if ((double.Parse(frmAccountDef.txtStoredAmount.Text) > 65535))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "65535", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			//透支点
			if ((double.Parse(frmAccountDef.txtWeakPrompt.Text) > 255))
			{
				// The weak-prompt bound is 255, much lower than the two amounts above.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			//系统码-1-255
			if ((frmAccountDef.txtSysCode.Text.Length <= 0))
			{
				// An empty system code is refused here, before int.Parse is run on it.
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// Codes above 255 are refused, so 300 fails and 255 passes. The text must be a whole
			// number for int.Parse.
			if ((int.Parse(frmAccountDef.txtSysCode.Text) > 255))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "255", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		//统一格式化数据
		public override void FormatEntity(ref AccountKindEntity clsAccountKind)
		{
			// Rounds the three amounts to whole numbers by formatting with F0 and parsing the text
			// back. For example, 1234.6 becomes "1235" and then 1235, the same precision
			// FormatAmount shows.
			clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
			clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
			clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
		}

		//检关键键值
		public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
		{
			//允许购电量
			if ((frmAccountDef.txtLimitAmount.Name == txtTextBox.Name) && CheckBit(txtTextBox, 0))
			{
				// The three amount boxes use CheckBit with 0, matching the F0 rounding of these
				// fields in FormatEntity. A box whose Name matches and whose CheckBit call is true
				// rejects the input.
				return false;
			}

			//存储量
			if ((frmAccountDef.txtStoredAmount.Name == txtTextBox.Name) && CheckBit(txtTextBox, 0))
			{
				return false;
			}

			//透支点
			if ((frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name) && CheckBit(txtTextBox, 0))
			{
				return false;
			}
			// Any box other than the three amounts is not checked and yields true.
			return true;
		}

		//修改售电试图
		public override void SetFormView(frmSellDef frmSellDef)
		{
			//ini文件控制
			base.SetFormView(frmSellDef);

			// ListView.Clear removes both the columns and the items, so the columns below are
			// rebuilt on every call and do not pile up.
			frmSellDef.lstvAccount.Clear();

			// txtUserId must hold an integer, because int.Parse throws on empty or non-numeric
			// text.
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			// The account-kind id is resolved from the combo text and limits the shown account to
			// prices of that kind.
			int iAccountKind = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
			// Seven columns are added in a fixed order, and the sub-items below must follow it:
			// brush flag first, meter amount last. The two amount headers get the Units2 suffix.
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80); //刷卡标志
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130); //卡内购电量
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100); //电表编号
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80); //停电状态
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80); //电控功能
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80); //磁控状态
			frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150); //表内购电量

			// Entry i of the field, operator and value arrays forms one condition, and relation i
			// joins it to the next: U_Id = AC_UserId and AC_PriceId = P_Id and P_AccKindId = kind
			// id and U_Id = user id and AC_Enabled = 1.
			using (DbDataReader dbDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccountKind.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
			{
				//显示在listView中
				if (dbDataReader.Read())
				{
					// Only the first matching row is shown. If the user has no enabled account of
					// this kind, the list keeps its headers and no items. The item text is the
					// brush-flag name, and Tag keeps the raw flag number.
					ListViewItem listViewItem = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName(int.Parse(dbDataReader["AC_BrushFlag"].ToString())).Trim());//刷卡标志
					//标志
					listViewItem.Tag = int.Parse(dbDataReader["AC_BrushFlag"].ToString()); ;
					listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());//卡内购电量
					// The meter number is padded to seven digits, so 42 shows as "0000042". Both
					// amounts are rounded to whole units with F0.
					listViewItem.SubItems.Add(int.Parse(dbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());//电表编号
					// The stored status codes are turned into display names through
					// AccountEntityCtr, so these columns must hold integer text.
					listViewItem.SubItems.Add(AccountEntityCtr.StallStatusToName(int.Parse(dbDataReader["AC_StallStatus"].ToString().Trim())).Trim());//停电状态
					listViewItem.SubItems.Add(AccountEntityCtr.ElectricToName(int.Parse(dbDataReader["AC_Electric"].ToString().Trim())).Trim());//电控功能
					listViewItem.SubItems.Add(AccountEntityCtr.MagneticStatusToName(int.Parse(dbDataReader["AC_MagneticStatus"].ToString().Trim())).Trim());//磁控状态
					listViewItem.SubItems.Add(double.Parse(dbDataReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());//表内购电量
				}
			}

			///透支电量、购电量显示
			frmSellDef.lblLastBalance.Visible = true;
			// Both balance fields and their labels are made visible for this meter.
			frmSellDef.lblBalance.Visible = true;
			frmSellDef.txtLastBalance.Visible = true;
			frmSellDef.txtBalance.Visible = true;

			// The sale is entered as a typed amount: txtAmount is shown and enabled, and the
			// cboAmount choice list is hidden. CheckText and CardLeave both read txtAmount.
			frmSellDef.txtAmount.Visible = true;
			frmSellDef.txtAmount.Enabled = true;
			frmSellDef.txtMoney.Enabled = true;
			frmSellDef.cboAmount.Visible = false;
			frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
		}

		//检查是否
		public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
		{
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			// Kind 0 is a blank card. It is accepted only when the user has no enabled account of
			// this meter, found by joining UserInfo, Account, Price and AccountKind with
			// AK_MeterId in (9). An existing account makes the method return false.
			if (clsCardEntity.m_iCardKind == 0)
			{
				/////无卡
				if (
					m_clsDbOperate.CheckRecord(
						new string[] { "UserInfo", "Account", "Price", "AccountKind" }, 	//表名
						new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled", },						//字段名
						new string[] { "=", "=", "=", " in ", "=", "=" },										//操作符
						new string[] { "AC_UserId", "P_Id", "AK_Id", "(9)", iUserId.ToString(), "1" },		//数据
						new string[] { "and", "and", "and", "and", "and", "" }									//关系符
					)
					)
				{
					return false;
				}

				return true;
			}
			else if (clsCardEntity.m_iCardKind == 1)
			{
				/////有卡支持编表
				if (clsCardEntity.m_iMeterNo != int.Parse(m_clsDbOperate.GetFieldValue(
							new string[] { "UserInfo", "Account", "Price", "AccountKind" }, //表名
							"AC_MeterNo",
							new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" }, //字段名
							new string[] { "=", "=", "=", " in ", "=", "=" }, //操作符
							new string[] { "AC_UserId", "P_Id", "AK_Id", "(9)", iUserId.ToString(), "1" }, //数据
							new string[] { "and", "and", "and", "and", "and", "" }, "-1"))) //关系符
				{
					// Kind 1 is a user card, and it is refused when its meter number differs from
					// AC_MeterNo of the user's enabled account of this meter. If the lookup yields
					// "-1", only a card that also holds -1 would match.
					return false;
				}

				// A matching meter number accepts the user card. Every card kind other than 0 or 1
				// falls through to the final false.
				return true;
			}

			/////其它卡无效
			return false;
		}

		//对以下内容审核
		public override bool CheckText(frmSellDef frmSellDef)
		{
			// kindOfPoint is 0, so a separator may sit only in the last position: a ',' or '.' at
			// any index from 0 to length - 2 is refused. For example, "12.5" (length 4, '.' at
			// index 2, which is below 3) gets Message15, while "12." ('.' at index 2, which is not
			// below 2) passes.
			int kindOfPoint = 0;
			// length comes from the trimmed text, while IndexOf searches the untrimmed text, so
			// surrounding spaces shift the comparison.
			int length = frmSellDef.txtAmount.Text.Trim().Length;
			if (((frmSellDef.txtAmount.Text.IndexOf(',') < length - kindOfPoint - 1) && (frmSellDef.txtAmount.Text.IndexOf(',') >= 0)))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			// Applies the same position test to '.' as was applied to ',', with the same message.
			if ((frmSellDef.txtAmount.Text.IndexOf('.') < length - kindOfPoint - 1) && (frmSellDef.txtAmount.Text.IndexOf('.') >= 0))
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			//你输入的额度超出了账户类型允许额度,根据客户类型限定
			double dMaxAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			// The amount is compared with AK_LimitAmount of the account kind found by name. If
			// that lookup yields "-1", dMaxAmount is -1 and every non-negative amount is refused.
			if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dMaxAmount)
			{
				// The message ends with the limit: with a limit of 65535, an amount of 70000 shows
				// Message19 followed by 65535.
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dMaxAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		//获得卡实体对象
		public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
		{
			// Builds a user card (kind 1) for a sale. The meter number comes from the caller, the
			// block and system code come from the account kind named in the combo, and the charge
			// comes from the detail entity.
			CardEntity clsCardEntity = new CardEntity();
			clsCardEntity.m_iMeterNo = iMeterNo;
			clsCardEntity.m_iCardKind = 1;
			// AK_Block chooses which meter parameter set receives the write. int.Parse throws on
			// non-numeric text, and any number other than 1, 2 or 3 leaves all three write sets
			// untouched.
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());

			// Block 1 writes the charge amount and saving number into m_clsMeterPara1, and blocks
			// 2 and 3 do the same into their own sets, so each card gets exactly one filled set.
			if (clsCardEntity.m_iOperateBlock == 1)
			{
				//Card : 卡，写数据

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

			return clsCardEntity;
		}

		//获得新的电表卡号,账户存在时沿用原表号，否则随机分配
		public override int GetNewMeterNo(frmSellDef frmSellDef)
		{
			int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
			//账户存在
			using (DbDataReader dbDataReader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price", "AccountKind" }, new string[] { "*" }, new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AK_MeterId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", " in ", "=", "=" }, new string[] { "AC_UserId", "P_Id", "AK_Id", "(9)", iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "and", "" }, "order by U_Id"))
			{
				if (dbDataReader.Read())
				{
					// An enabled account of this meter already exists for the user, so its meter
					// number is reused. The (int) cast unboxes the column value and needs it to
					// arrive as a 32-bit integer.
					return (int)dbDataReader["AC_MeterNo"];
				}
			}

			// Without an account, a new number is derived. Next(25) gives 0 to 24, and multiplying
			// by 2000 gives one of 0, 2000, ..., 48000. For example, 3 gives 6000; that value is
			// passed to GetMaxValue with Account.AC_MeterNo, and the result plus one is returned.
			Random mNewRandom = new Random();
			int iRandom = 0;
			iRandom = mNewRandom.Next(25) * 2000;
			return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iRandom) + 1;
		}

		/// <summary>
		/// For this meter the card amount is the typed sale amount itself, so txtAmount must hold
		/// numeric text.
		/// </summary>
		public override double CardLeave(frmSellDef frmSellDef)
		{
			return double.Parse(frmSellDef.txtAmount.Text.Trim());
		}

		//修改账户实体对象
		public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
		{
			AccountEntity clsAccountEntity = new AccountEntity();
			//账户类型的表计区
			int iBlock = 1;
			// The block of the account kind decides below which card parameter set is read. The
			// starting value 1 is always overwritten by this lookup, and non-numeric text makes
			// int.Parse throw.
			iBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1"));
			//从Account表中取出用户编码
			using (DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
			{
				//账户存在
				if (dbDataReader.Read())
				{
					// The user is found from the card's meter number among the enabled Account
					// rows.
					clsAccountEntity.UserId = int.Parse(dbDataReader["AC_UserId"].ToString());
				}
				else
				{
					// Without an enabled account for that meter number, UserId is -1, and the Id
					// and PriceId lookups below then search for user -1.
					clsAccountEntity.UserId = -1;
				}
			}

			// Id and PriceId come from the same join as the sale list (UserInfo, Account, Price
			// with kind id, user id and AC_Enabled = 1) and differ only in the column returned.
			clsAccountEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "-1"));
			clsAccountEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id", new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" }, new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccountEntity.UserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" }, "-1"));
			clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

			//读入数据
			using (DbDataReader dbDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccountEntity.Id.ToString(), "order by  AC_Id"))
			{
				// The stored Account values are loaded first, so fields the card does not return
				// keep their database values. The block branches below overwrite some of them, and
				// this order must stay.
				if (dbDataReader.Read())
				{
					// These (int) casts unbox directly, so the columns must come back as 32-bit
					// integers. The amount fields go through text and double.Parse instead.
					clsAccountEntity.StallStatus = (int)dbDataReader["AC_StallStatus"];
					clsAccountEntity.Electric = (int)dbDataReader["AC_Electric"];
					clsAccountEntity.MagneticStatus = (int)dbDataReader["AC_MagneticStatus"];
					clsAccountEntity.LeaveAmount = double.Parse(dbDataReader["AC_LeaveAmount"].ToString());
					clsAccountEntity.Enabled = (int)dbDataReader["AC_Enabled"];
					clsAccountEntity.MeterSn = dbDataReader["AC_MeterSn"].ToString().Trim(); //电表序列号
					clsAccountEntity.StartCode = double.Parse(dbDataReader["AC_StartCode"].ToString());
				}
			}

			//根据不同的块，转化为不同的表内余额
			if (iBlock == 1)
			{
				// BrushFlag is the card's return flag for this block. When it is 1, the meter's
				// read-back status and remaining amount replace the stored values and CardLeave is
				// 0. Otherwise the stored values stay and CardLeave takes the written amount; for
				// example, flag 0 with 50 written gives CardLeave 50.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.StallStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
					clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
					clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus; //新的磁控状态
					clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount; //自动售电量，系统插上卡后
				}
			}
			else if (iBlock == 2)
			{
				// Handled the same way as block 1, using m_clsMeterPara2.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.StallStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iStallStatus;
					clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric;
					clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus;
					clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
				}
			}
			else if (iBlock == 3)
			{
				// Handled the same way, using m_clsMeterPara3. A block outside 1 to 3 leaves
				// BrushFlag and CardLeave unset by this method.
				clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
				if (clsAccountEntity.BrushFlag == 1)
				{
					clsAccountEntity.StallStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iStallStatus;
					clsAccountEntity.Electric = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric;
					clsAccountEntity.MagneticStatus = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticStatus;
					clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;

					clsAccountEntity.CardLeave = 0;
				}
				else
				{
					clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount; //自动售电量，系统插上卡后
				}
			}
			return clsAccountEntity;
		}

		//修改制卡界面
		public override void SetViewForm(frmCardDef frmCardDef)
		{
			//ini文件控制
			base.SetViewForm(frmCardDef);

			// The five card kinds are added in an order that GetCardEntity(frmCardDef) relies on:
			// index 0 new, 1 set, 2 clear, 3 change, 4 query.
			frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
			// After the five adds the count is above zero, so the first kind, the new card, is
			// selected.
			if (frmCardDef.cboCardKind.Items.Count > 0)
			{
				frmCardDef.cboCardKind.SelectedIndex = 0;
			}
		}

		//获得电表卡数据
		public override CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			CardEntity clsCardEntity = new CardEntity();
			// All system parameters come from the account kind named in txtAccountKind, read one
			// field at a time by AK_Id. Each value must be numeric text, because Parse throws
			// otherwise.
			int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
			clsCardEntity.m_iOperateBlock = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_Block", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
			// m_iMeterKind is set to the block number, which FillView shows under the AK_Block
			// label for set cards.
			clsCardEntity.m_clsSystemPara.m_iMeterKind = clsCardEntity.m_iOperateBlock;

			////类型

			switch (frmCardDef.cboCardKind.SelectedIndex)
			{
				// The combo index maps to a card-kind code: 0 to 0, 1 to 0x2, 2 to 0x3, 3 to 0x0B
				// and 4 to 0x0C. These are the codes FillView lists in detail.
				case 0:
					//新建卡
					clsCardEntity.m_iCardKind = 0;
					break;
				case 1:
					//设置卡
					clsCardEntity.m_iCardKind = 0x2;
					break;
				case 2:
					//清零卡
					clsCardEntity.m_iCardKind = 0x3;
					break;
				case 3:
					//换表卡
					clsCardEntity.m_iCardKind = 0x0B;
					break;
				case 4:
					//查询卡
					clsCardEntity.m_iCardKind = 0x0C;
					break;
				// With nothing selected (index -1) or an unexpected index, the kind is -1, which
				// FillView shows as an unknown card.
				default:
					clsCardEntity.m_iCardKind = -1;
					break;
			}

			return clsCardEntity;
		}

		//填充制卡信息
		public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
			// The rows are rebuilt on each call. Each row pairs an ini label with its value as the
			// sub-item, and the first row always names the card kind.
			frmCardDef.lstvCardInfo.Items.Clear();
			switch (clsCardEntity.m_iCardKind)
			{
				case 0:
					//新建卡
					ListViewItem listviewitem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listviewitem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
					break;
				// The card-making combo does not map to kind 1, while GetCardEntity for a sale
				// sets it. For kind 1 only the kind row is shown.
				case 1:
					//用户卡
					ListViewItem listviewitem1 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listviewitem1.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
					break;
				case 2:
					//设置卡
					ListViewItem listviewitem2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listviewitem2.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
					ListViewItem listViewitem3 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					// The system code is padded to three digits, so 7 shows as "007".
					listViewitem3.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));
					ListViewItem listViewitem4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
					// Amounts are shown as whole numbers followed by Units2, so 150.4 shows as
					// "150" plus the unit.
					listViewitem4.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
					ListViewItem listViewitem5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
					listViewitem5.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
					ListViewItem listViewitem6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
					listViewitem6.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

					// The block row reads m_iMeterKind, which GetCardEntity(frmCardDef) fills from
					// AK_Block.
					ListViewItem listViewitem7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim());
					listViewitem7.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterKind.ToString());

					break;
				// A clear card shows only its kind.
				case 3:
					//清零卡
					ListViewItem listviewitem4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listviewitem4.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());


					break;
				// Change and query cards both list the system code and brush flag, and they add
				// the meter read-back rows only when m_iQueryFlag is not 0. The change card also
				// adds its change flag, which the query card does not.
				case 0x0B:
					//换表卡
					ListViewItem listviewitem5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listviewitem5.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
					ListViewItem listViewitem8 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					listViewitem8.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));

					ListViewItem listViewitem9 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
					listViewitem9.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag)); //刷卡标志,新旧卡

					if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)//新卡卡号为0
					{
						ListViewItem listviewItem61 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_ChangeFlag").Trim());
						listviewItem61.SubItems.Add(AccountEntityCtr.ChangeFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));

						ListViewItem listViewitem10 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
						// The meter number uses seven digits, as in the sale list.
						listViewitem10.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D7"));

						ListViewItem listViewitem11 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
						listViewitem11.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

						ListViewItem listViewitem12 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DecimalBit").Trim());
						// The AC_DecimalBit label is paired with m_dChargeAmount, rounded with F0.
						listViewitem12.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0"));

						ListViewItem listViewitem13 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
						listViewitem13.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

						ListViewItem listViewitem14 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
						listViewitem14.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

						ListViewItem listViewitem15 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
						listViewitem15.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());


						ListViewItem listViewitem16 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim());
						listViewitem16.SubItems.Add(AccountEntityCtr.StallStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iStallStatus));

						ListViewItem listViewitem17 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
						listViewitem17.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));

						ListViewItem listViewitem18 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
						listViewitem18.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));

						ListViewItem listViewitem19 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
						listViewitem19.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));

						ListViewItem listViewitem20 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim());
						listViewitem20.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));
					}
					break;
				// The query card shows the same detail rows as the change card, minus the change
				// flag.
				case 0x0C:
					//查询卡
					ListViewItem listviewitem6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listviewitem6.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

					ListViewItem listViewitem21 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim());
					listViewitem21.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));

					ListViewItem listViewitem22 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim());
					listViewitem22.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag)); //刷卡标志

					if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)//新卡卡号为0
					{
						ListViewItem listViewitem23 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim());
						listViewitem23.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D7"));

						ListViewItem listViewitem24 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim());
						listViewitem24.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());

						ListViewItem listViewitem25 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DecimalBit").Trim());
						listViewitem25.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0"));

						ListViewItem listViewitem26 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
						listViewitem26.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

						ListViewItem listViewitem27 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
						listViewitem27.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

						ListViewItem listViewitem28 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim());
						listViewitem28.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());

						ListViewItem listViewitem29 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim());
						listViewitem29.SubItems.Add(AccountEntityCtr.StallStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iStallStatus));

						ListViewItem listViewitem30 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim());
						listViewitem30.SubItems.Add(AccountEntityCtr.ElectricToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric));

						ListViewItem listViewitem31 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim());
						listViewitem31.SubItems.Add(AccountEntityCtr.MagneticStatusToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus));

						ListViewItem listViewitem32 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim());
						listViewitem32.SubItems.Add(AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag));

						ListViewItem listViewitem33 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim());
						listViewitem33.SubItems.Add(AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag));
					}
					break;
				// Any other code, including -1 from GetCardEntity(frmCardDef), is listed as an
				// unknown card.
				default:
					ListViewItem listViewitemDef = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
					listViewitemDef.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
					break;
			}
		}

		//根据表计字符长度格式化单位
		public override string GetUnits()
		{
			// Returns the same Units2 label that this class uses for amounts throughout.
			return m_clsIniFile.ReadFile("Units", "Units2").Trim();
		}

		//根据表计字符长度格式化数据
		public override string FormatAmount(double dValue)
		{
			// Formats as whole numbers only, so 12.7 becomes "13" and 12.2 becomes "12", matching
			// the F0 rounding FormatEntity applies to account kinds.
			return dValue.ToString("F0");
		}

	}
}
