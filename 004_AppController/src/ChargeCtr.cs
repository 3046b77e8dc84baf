/*
 * Handles the recharge operation on the shared sell form. InitFormView resets and locks the form,
 * SetFormView fills the customer fields from UserInfo and the price kind for the chosen account
 * kind, and CheckText checks the account end date, the meter's own rules and a monthly limit.
 * btnWrite_Click reads the card and checks that card, account and form agree. It then stores the
 * detail record from GetDetailEntity and writes the card inside one database transaction, which
 * commits only once the card write succeeds. Each method looks up the meter id again from the text
 * of cboAccountKind and builds its meter object through MeterFactoty.
 */
using System;
using App.View;
using Bus.Entity;
using Bus.Meter;
using Bus.Public;
using Bus.Card;

namespace App.Controller
{
	public sealed class ChargeCtr : SellDefCtr
	{
		/// <summary>
		/// Calls the base first so that the settings below override the base layout: every entry
		/// control is disabled, the lists are emptied and the customer fields are blanked until
		/// SetFormView fills them.
		/// </summary>
		protected override void InitFormView()
		{
			base.InitFormView();

			// The title comes from key frmCharge of section frmSellDef in the ini file, while the
			// amount and money labels reuse the shared keys.
			m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmCharge");
			m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblAmount").Trim();
			m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblMoney").Trim();

			m_frmSellDef.btnWrite.Enabled = false;
			m_frmSellDef.btnPrint.Enabled = false;
			m_frmSellDef.txtAmount.Enabled = false;
			m_frmSellDef.txtMoney.Enabled = false;
			m_frmSellDef.cboAmount.Enabled = false;
			m_frmSellDef.cboPriceKind.Enabled = false;
			m_frmSellDef.cboAccountKind.Enabled = false;
			m_frmSellDef.chkNoCharge.Visible = false;
			m_frmSellDef.lblNewMeterSn.Visible = false;
			m_frmSellDef.txtNewMeterSn.Visible = false;
			m_frmSellDef.txtMeterSn.Enabled =false;

			m_frmSellDef.cboPriceKind.Items.Clear();
			m_frmSellDef.cboAmount.Items.Clear();
			m_frmSellDef.cboAccountKind.Items.Clear();
			m_frmSellDef.lstvAccount.Clear();
			m_frmSellDef.txtAmount.Text = "";
			m_frmSellDef.txtMoney.Text = "";

			m_frmSellDef.txtName.Text = "";
			m_frmSellDef.txtArea.Text = "";
			m_frmSellDef.txtPhone.Text = "";
			m_frmSellDef.txtUserId.Text = "";
			m_frmSellDef.txtAddress.Text = "";
		}

		protected override void SetFormView()
		{
			// Stays -1 when no UserInfo row matches m_iUserId, and -1 is then what gets passed to
			// AreaEntityCtr.IdToName.
			int iAreaId = -1;
			using (System.Data.Common.DbDataReader recUser = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id"))
            {
                if (recUser.Read())
                {
                    m_frmSellDef.txtPhone.Text = recUser["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = recUser["U_Name"].ToString().Trim();
                    // D8 pads the id to eight digits, for example 42 becomes 00000042; later
                    // int.Parse calls on txtUserId turn it back into 42.
                    m_frmSellDef.txtUserId.Text = ((int)recUser["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = recUser["U_Address"].ToString().Trim();
                    // int.Parse throws if U_AreaId is empty or not numeric.
                    iAreaId = int.Parse(recUser["U_AreaId"].ToString().Trim());
                }
			}
			m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();

			// With no account kind chosen, the method returns before the price lookup, the meter
			// setup and base.SetFormView.
			if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
			{
				return;
			}
			m_frmSellDef.cboPriceKind.Items.Clear();
			int iAccKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
			// The GetRecord arrays are parallel: entry i pairs fieldName[i], equalSignal[i] and
			// value[i], joined to the next entry by andOr[i]. The first two values are column
			// names, so they join user to account and account to price. The last three entries
			// filter on account kind, user and enabled flag.
			string[] tableName =
			{
				"UserInfo",
				"Account",
				"Price"
			};
			string[] field =
			{
				"*"
			};
			string[] fieldName =
			{
				"U_Id",
				"AC_PriceId",
				"P_AccKindId",
				"U_Id",
				"AC_Enabled"
			};
			string[] value =
			{
				"AC_UserId",
				"P_Id",
				iAccKindId.ToString(),
				m_iUserId.ToString(),
				"1"
			};
			string[] andOr =
			{
				"and",
				"and",
				"and",
				"and",
				""
			};
			string[] equalSignal =
			{
				"=",
				"=",
				"=",
				"=",
				"="
			};
			string strOrder = "order by P_Id";

			using (System.Data.Common.DbDataReader recPriceKind = m_clsDbOperate.GetRecord(tableName, field, fieldName, equalSignal, value, andOr, strOrder))
            {
                // Only the first row, the lowest P_Id, is added, so the combo holds at most one
                // price kind and it is selected.
                if (recPriceKind.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(recPriceKind["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
			}

			//创建表的子控制类
			int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			// When the account kind name is not found, the lookup returns -1, and that -1 is what
			// MeterFactoty.Create receives.
			Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
			clsMeter.SetFormView(m_frmSellDef);

			// The base runs after the meter has set up its controls.
			base.SetFormView();
		}

		/// <summary>
		/// The checks run in this order: base validation, account end date, meter-specific checks,
		/// then the monthly limit for operators of rank 0. The first failure returns false.
		/// </summary>
		protected override bool CheckText()
		{
			if (!base.CheckText())
			{
				return false;
			}
			string[] strField33 =
			{
				"*"
			};
			string[] strTableName33 =
			{
				"UserInfo",
				"WAccount"
			};
			string[] strFieldName33 =
			{
				"WA_UserId",
				"WA_UserId",
				"U_WStatus",
				"WA_Enabled"
			};
			// The first value is a column name, which joins WAccount to UserInfo. Parsing
			// txtUserId throws if it is empty.
			string[] strValue33 =
			{
				"U_Id", 
				int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), 
				 "1", 
				"1"
			};

			string[] strAndOr33 =
			{
				"and", 
				"and", 
				"and", 
				""
			};
			string[] strEqualSignal33 =
			{
				"=", 
				"=", 
				"=", 
				"="
			};
			string strOrder33 = "";
			using (System.Data.Common.DbDataReader recWAccount = m_clsDbOperate.GetRecord(strTableName33, strField33, strFieldName33, strEqualSignal33, strValue33, strAndOr33, strOrder33))
            {
                if (recWAccount.Read())
                {
                    // Only the first matching enabled WAccount row is checked, and a user with no
                    // such row passes this step.
                    DateTime endDate = DateTime.Parse(recWAccount["WA_EndDate"].ToString());
                    // The end date is cut to midnight, so the account counts as expired from 00:00
                    // of its end day, and a charge on the end day itself is refused.
                    DateTime endDate1 = DateTime.Parse(endDate.ToString("yyyy-MM-dd") + " 00:00:00");
                    if (DateTime.Now > endDate1)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message75").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
			}

			int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
			if (!clsMeter.CheckText(m_frmSellDef))
			{
				return false;
			}

			// Only operators of rank 0 are held to the monthly limit; any other rank skips it.
			if (OperatorEntityCtr.CurOperator.OperatorRank == 0)
			{
				//取得价格基表的价格限额
				double iLimit = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_LimitMoney", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
				//取得本月开始时间
				string strBeginTime = DateTime.Now.ToString("yyyy-MM").Trim() + "-01 00:00:00";
				//取得本月结束时间
				string strEndTime = DateTime.Now.AddMonths(1).ToString("yyyy-MM").Trim() + "-01 00:00:00";
				//取得账户种类
				int iAccKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
				//获得本月本客户本种类充值总额
				double iTotalMoney = 0;
				// Sums D_ChargeMoney over this user's details of this account kind with D_KindId
				// 13, 14 or 23 in the current month. Both bounds are inclusive, running from 00:00
				// on the first of this month to 00:00 on the first of the next month.
				string[] tableName =
				{
					"Detail",
					"Account",
					"Price",
					"DetailKind"
				};
				string[] field =
				{
					"sum(D_ChargeMoney) As TotalChargeMoney"
				};
				string[] fieldName =
				{
					"D_KindId",
					"D_AccountId",
					"AC_PriceId",
					"AC_UserId",
					"P_AccKindId",
					"D_HappenDate",
					"D_HappenDate",
					"D_KindId"
				};
				string[] value =
				{
					"DK_Id" ,
					"AC_Id" ,
					"P_Id" ,
					int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString() ,
					iAccKindId.ToString() ,
					m_clsDbOperate.ToDbDateTime(strBeginTime) ,
					m_clsDbOperate.ToDbDateTime(strEndTime),
					"(13,14,23)"
				};
				string[] andOr =
				{
					"and",
					"and",
					"and",
					"and",
					"and",
					"and",
					"and",
					""
				};
				string[] equalSignal =
				{
				 "=" ,
				"=" ,
				"=" ,
				"=" ,
				"=" ,
				">=" ,
				"<=",
				"in"
				};
				string strOrder = "";

				using (System.Data.Common.DbDataReader recMoney = m_clsDbOperate.GetRecord(tableName, field, fieldName, equalSignal, value, andOr, strOrder))
                {
                    if (recMoney.Read())
                    {
                        // SUM over no rows gives NULL, which reads as an empty string, so the
                        // total stays 0.
                        if (recMoney["TotalChargeMoney"].ToString().Length > 0)
                        {
                            iTotalMoney = double.Parse(recMoney["TotalChargeMoney"].ToString());
                        }
                    }
				}

				//本次充值
				double iThisMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
				// Example: with a limit of 500 and 450 already charged, a charge of 60 gives 510
				// and is refused, while a charge of 50 reaching exactly 500 passes. If the price
				// name is not found the limit is -1, so any positive charge is refused.
				if ((iTotalMoney + iThisMoney) > iLimit)
				{
					System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message10").Trim() + iLimit.ToString().Trim() + m_clsIniFile.ReadFile("Units", "Units1").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return false;
				}
			}
			return true;
		}
		///变量的初始化设置
		protected override DetailEntity GetDetailEntity()
		{
			DetailEntity detailEnt = new DetailEntity();
			detailEnt = base.GetDetailEntity();
			// The new id is the largest D_Id plus 1, which is 1 when Detail is empty because of
			// the 0L default.
			detailEnt.Id = m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0L) + 1;
			// The saving counters and PriceUpdateNo are advanced by one from the values the base
			// entity carries.
			detailEnt.SavingNo = detailEnt.SavingNo + 1;
			detailEnt.TotalSavingNo = detailEnt.TotalSavingNo + 1;
			detailEnt.ChargeAmount = double.Parse(m_frmSellDef.txtAmount.Text.Trim());
			detailEnt.ChargeMoney = double.Parse(m_frmSellDef.txtMoney.Text.Trim());
			detailEnt.Balance = double.Parse(m_frmSellDef.txtBalance.Text.Trim());
			detailEnt.LastBalance = double.Parse(m_frmSellDef.txtLastBalance.Text.Trim());
			//取得客户的宏表地面积
			double dblSquare = double.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=", int.Parse(m_frmSellDef.txtUserId.Text.Trim()).ToString(), "-1"));
			int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
			double dblBase1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			// The meter turns customer area, amount and a unit price into money; the same call
			// shape is repeated for each price part below.
			detailEnt.BaseMoney = clsMeter.GetMoney(dblSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dblBase1);
			double dblPriceRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			// The unit price used here is the extra part above the base price: with base 2 and
			// rate 120 it is 2 × (1.2 − 1) = 0.4 per unit, and a rate of 100 gives 0.
			detailEnt.PriceRateMoney = clsMeter.GetMoney(dblSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dblBase1 * ((dblPriceRate / 100) - 1));
			double dblPrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			detailEnt.OtherMoney1 = clsMeter.GetMoney(dblSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dblPrice1);
			double dblPrice2 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			detailEnt.OtherMoney2 = clsMeter.GetMoney(dblSquare, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dblPrice2);

			detailEnt.CardUpdateNo = detailEnt.CardUpdateNo;
			detailEnt.PriceUpdateNo = detailEnt.PriceUpdateNo + 1;
			detailEnt.BrushFlag = 0;
			detailEnt.NewFlag = false;

			// Kind 14 is among the kinds summed by the monthly limit in CheckText, so this charge
			// counts toward later checks in the same month.
			detailEnt.KindId = 14;
			detailEnt.OperatorId = OperatorEntityCtr.CurOperator.Id;
			return detailEnt;
		}

		protected override void btnWrite_Click(object sender, System.EventArgs e)
		{
			try
			{
				DetailEntity detailEnt = new DetailEntity();
				CardEntity cardData = new CardEntity();
				if (!CheckText())
				{
					return;
				}
				// A No answer stops the process before the card is read or anything is written.
				if (System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim() + m_frmSellDef.cboAccountKind.Text.Trim() + '\r' + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim(), "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
				{
					return;
				}
				//创建表的子控制类
				int iKindMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
				Meter_Base clsMeter = MeterFactoty.Create(iKindMeterId);
				//创建卡类
				int iCardsysId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iKindMeterId.ToString(), "-1"));
				Card_Base clsCard = CardFactory.Create(iCardsysId);
				if (!clsCard.ReadCardData(ref cardData))
				{
					System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}
				// Any card whose m_iCardKind is not 1 is refused.
				if (cardData.m_iCardKind != 1)
				{
					System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message22").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}
				//取得当前账户
				string[] strTableName33 =
				{
					"Account"
				};
				string[] strFieldName33 =
				{
					"AC_MeterNo",
					"AC_Enabled"
				};
				string[] strValue33 =
				{
					cardData.m_iMeterNo.ToString(),
					"1"
				};

				string[] strAndOr33 =
				{
					"and", 
					""
				};
				string[] strEqualSignal33 =
				{
					"=", 
					"="
				};
					// Looks up the user owning the enabled account with the card's meter number,
					// or -1 when there is none, so an unknown card fails the comparison below.
					int iUserId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName33, "AC_UserId", strFieldName33, strEqualSignal33, strValue33, strAndOr33, "-1"));
				//取得当前客户
				if (iUserId != int.Parse(m_frmSellDef.txtUserId.Text.Trim()))
				{
					System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message23").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}
				//取得当前的宏表号
				if (int.Parse(m_frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim()) != cardData.m_iMeterNo)
				{
					System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message34").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}
				// The first account row's Tag must parse to 1; any other value leads to message 24
				// or, in the branch below, a confirmation.
				if (int.Parse(m_frmSellDef.lstvAccount.Items[0].Tag.ToString().Trim()) != 1)
				{
					if (GetDetailEntity().KindId == 15 && GetDetailEntity().BrushFlag == 1)
					{
						if (System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message71").Trim(), "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
						{
							return;
						}
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message24").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						return;
					}
				}

				// Each call to GetDetailEntity queries the maximum D_Id again and rereads the form
				// fields.
				detailEnt = this.GetDetailEntity();
				try
				{
					// Every path out of this try block ends the transaction, either by Commit
					// after a successful card write or by Rollback.
					DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
					// Card contents are built from the same detail entity that gets stored, so the
					// database row and the card agree. Built inside the transaction, so what the
					// meter writes while building them (an account's end date) is rolled back too.
					cardData = clsMeter.GetCardEntity(m_frmSellDef, detailEnt, cardData.m_iMeterNo);
					DetailEntityCtr.Insert(detailEnt);
					OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, detailEnt.KindId);

					// A failed card write asks the user: Yes retries the write, while No rolls
					// back the insert so that no detail is stored for a card that was not written.
					do
					{
						if (!clsCard.WriteCardData(cardData))
						{
							if (System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message39").Trim(), "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
							{
								DBOper.Server.Transaction.Rollback();
								return;
							}
						}
						else
						{
							break;
						}
					} while (true);
					DBOper.Server.Transaction.Commit();
				}
				catch (System.Exception err)
				{
					System.Windows.Forms.MessageBox.Show(err.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					// Any exception inside the transaction rolls back the detail insert, the
					// operator insert and the meter's changes together.
					DBOper.Server.Transaction.Rollback();
					return;
				}

				System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message26").Trim(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				// The differential backup runs only after a successful commit, and only when
				// DBOper.IsServer is set.
				if (DBOper.IsServer)
				{
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
				}
				
				// The write and entry controls stay disabled after a charge, so the same charge
				// cannot be written again without reloading; only printing is enabled.
				m_frmSellDef.btnWrite.Enabled = false;
				m_frmSellDef.cboAccountKind.Enabled = false;
				m_frmSellDef.txtAmount.Enabled = false;
				m_frmSellDef.txtMoney.Enabled = false;
				m_frmSellDef.cboAmount.Enabled =false;
				m_frmSellDef.btnPrint.Enabled = true;
			}
			catch (System.Exception err)
			{
				// This catch covers failures before the transaction, such as parse errors in form
				// fields or lookups, and shows the exception message.
				System.Windows.Forms.MessageBox.Show(err.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
	}
}
