/*
 * Drives the card query window: it reads meter readings from a card, matches each meter number to
 * an enabled account and lists the matches. Saving writes the listed readings into QueryDetail and
 * moves each account's start code forward, all in one transaction on DBOper.Server. Export copies
 * Detail and QueryDetail rows in a chosen date range from the local database to a second database,
 * tagging each row with the configured database name. Save relies on the item tags and subitem
 * order that the read step sets, so the two handlers must stay in step.
 */
using System;
using System.Windows.Forms;
using App.View;
using Brametia.Files;
using Brametia.DBServer;
using Bus.Public;
using Bus.Entity;
using Bus.Card;
using Brametia.Communications;
using Bus.Customer;

namespace App.Controller
{
	/// <summary>
	/// Owns one frmCardQuery and handles its events; callers show the form through CardQueryForm.
	/// </summary>
	public class CardQueryCtr
	{
		/// <summary>
		/// Ini file that supplies every caption and message text shown by this window.
		/// </summary>
		private IniFile m_clsIniFile;
		/// <summary>
		/// System ini file; only its DatabaseInfo/Database value is read, and it becomes the tag on
		/// exported rows.
		/// </summary>
		private IniFile m_clsSysFile;
		/// <summary>
		/// Operations object over the shared DBOper.Server connection, used for lookups, updates
		/// and the export's source queries.
		/// </summary>
		private DbOperate m_clsDbOperate;

		private frmCardQuery m_frmCardQuery;

		public frmCardQuery CardQueryForm
		{
			set { m_frmCardQuery = value; }
			get { return m_frmCardQuery; }
		}

		/// <summary>
		/// Builds the form and wires its handlers, so constructing this class is enough to make the
		/// window work.
		/// </summary>
		public CardQueryCtr()
		{
			m_frmCardQuery = new frmCardQuery();
			FormCtr.LoadSpecialEfficacy(m_frmCardQuery);

			// Both ini paths are relative to the application directory.
			m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
			m_clsSysFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

			m_frmCardQuery.btnSaveCard.Click += new EventHandler(btnSaveCard_Click);
			m_frmCardQuery.btnReadCard.Click += new EventHandler(btnReadCard_Click);
			m_frmCardQuery.btnReturn.Click += new EventHandler(btnReturn_Click);
			m_frmCardQuery.Load += new EventHandler(m_frmCardDef_Load);
			m_frmCardQuery.btnExport.Click += new EventHandler(btnExport_Click);
		}

		/// <summary>
		/// 初始化用户界面
		/// </summary>
		private void InitFormView()
		{
			// Only the title read passes an explicit empty default; the other reads use the ini
			// helper's own default.
			m_frmCardQuery.Text = m_clsIniFile.ReadFile("frmCardQuery", "frmCardQuery", "").Trim();
			m_frmCardQuery.btnSaveCard.Text = m_clsIniFile.ReadFile("frmCardQuery", "btnSaveCard").Trim();
			m_frmCardQuery.btnReadCard.Text = m_clsIniFile.ReadFile("frmCardQuery", "btnReadCard").Trim();
			m_frmCardQuery.btnReturn.Text = m_clsIniFile.ReadFile("frmCardQuery", "btnReturn").Trim();
			m_frmCardQuery.clmAreaName.Text = m_clsIniFile.ReadFile("Area", "A_Name").Trim();
			m_frmCardQuery.clmAddress.Text = m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
			m_frmCardQuery.clmMeterNo.Text = m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim();
			// Amount column headers get the unit text from Units/Units4 appended.
			m_frmCardQuery.clmLeaveAmount.Text = m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim();
			m_frmCardQuery.clmTotalAmount.Text = m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4").Trim();
			m_frmCardQuery.clmPriceName.Text = m_clsIniFile.ReadFile("Price", "P_Name").Trim();

			m_frmCardQuery.lblBeginExport.Text = m_clsIniFile.ReadFile("frmCardQuery", "lblBegin").Trim();
			m_frmCardQuery.lblEndExport.Text = m_clsIniFile.ReadFile("frmCardQuery", "lblEnd").Trim();
			m_frmCardQuery.grpExport.Text = m_clsIniFile.ReadFile("frmCardQuery", "grpExport").Trim();
			m_frmCardQuery.btnExport.Text = m_clsIniFile.ReadFile("frmCardQuery", "btnExport").Trim();

			// int.Parse throws on a non-numeric CustomerKind; the Load handler catches it and
			// shows the message. The customer object adjusts the form after the general captions
			// are set, so its changes are the ones that remain.
			int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
			Customer_Base custBase = CustomerFactoty.Create(iCustomerKind);
			custBase.SetFormView(m_frmCardQuery);
		}

		/// <summary>
		/// 配置用户界面
		/// </summary>
		private void SetFormView()
		{
			// Save stays disabled until a card read has filled the list.
			m_frmCardQuery.lblInfo.Text = "";
			m_frmCardQuery.btnSaveCard.Enabled = false;

			// The export range defaults to the whole of today, from 00:00:00 to 23:59:59.
			m_frmCardQuery.dtpBeginExport.Value = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
			m_frmCardQuery.dtpEndExport.Value = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
		}

		/// <summary>
		/// 控制窗口的属性
		/// </summary>
		/// <param name="bEnabled">窗口的可用属性</param>
		protected void SetControl(bool bEnabled)
		{
			// Export calls this with false while it runs and with true afterwards, so the user
			// can't read, save or close mid-export.
			m_frmCardQuery.btnExport.Enabled = bEnabled;
			m_frmCardQuery.btnReturn.Enabled = bEnabled;
			m_frmCardQuery.btnSaveCard.Enabled = bEnabled;
			m_frmCardQuery.btnReadCard.Enabled = bEnabled;
		}

		private void m_frmCardDef_Load(object sender, EventArgs e)
		{
			// Captions are set before defaults; any failure in either step is shown and the form
			// still opens.
			try
			{
				/* 初始化用户界面 */
				InitFormView();

				/* 配置用户界面 */
				SetFormView();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnSaveCard_Click(object sender, EventArgs e)
		{
			// The user must confirm before anything is written.
			if (MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message5"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
			{
				return;
			}

			// Every account update and reading record for all rows joins one transaction, so a
			// failure on any row rolls back the whole save.
			try
			{
				/* 启动事务处理 */
				DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

				/* 对列表进行扫描，并且更新数据库的信息 */
				for (int i = 0; i < m_frmCardQuery.lstCardInfo.Items.Count; i++)
				{
					QueryDetailEntity clsQueryDetailEntity = new QueryDetailEntity();

					// The item Tag holds U_Id and SubItems[6].Tag holds P_Id; the read handler
					// sets both.
					int userId = int.Parse(m_frmCardQuery.lstCardInfo.Items[i].Tag.ToString());
					int priceId = int.Parse(m_frmCardQuery.lstCardInfo.Items[i].SubItems[6].Tag.ToString());
					// Finds the enabled account for this user and price, returning -1 if none
					// matches.
					clsQueryDetailEntity.AccountId = int.Parse(m_clsDbOperate.GetFieldValue(new string[] { "Account" }, "AC_Id",
						new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" }, new string[] { "=", "=", "=" },
						new string[] { userId.ToString(), priceId.ToString(), "1" }, new string[] { "and", "and", "" }, "-1"));
					// SubItems 3 to 5 hold the meter number and the leave and total amounts as
					// shown in the list, with total already divided by 100.
					clsQueryDetailEntity.MeterNo = int.Parse(m_frmCardQuery.lstCardInfo.Items[i].SubItems[3].Text.Trim());
					clsQueryDetailEntity.LeaveAmount = double.Parse(m_frmCardQuery.lstCardInfo.Items[i].SubItems[4].Text.Trim());
					clsQueryDetailEntity.TotalAmount = double.Parse(m_frmCardQuery.lstCardInfo.Items[i].SubItems[5].Text.Trim());
					// The record date is the save time, not a date taken from the card.
					clsQueryDetailEntity.Year = DateTime.Now.Year;
					clsQueryDetailEntity.Month = DateTime.Now.Month;
					clsQueryDetailEntity.Day = DateTime.Now.Day;
					// AC_StartCode is the account's current start reading, which the save below
					// moves up to the card total.
					clsQueryDetailEntity.StartAmount = double.Parse(m_clsDbOperate.GetFieldValue(new string[] { "Account" }, "AC_StartCode",
						new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" }, new string[] { "=", "=", "=" },
						new string[] { userId.ToString(), priceId.ToString(), "1" }, new string[] { "and", "and", "" }, "-1"));

					/* 如果感应卡的电量小于电表的起始读数，则不生成抄表记录 */
					if (clsQueryDetailEntity.TotalAmount >= clsQueryDetailEntity.StartAmount)
					{
						/* 抄表记录检查 */
						using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord("QueryDetail", "*", "QD_AccountId", "=",
							clsQueryDetailEntity.AccountId.ToString(), "order by QD_Id DESC"))
						{
							// Only the newest QueryDetail row for the account (highest QD_Id) is
							// checked.
							if (reader.Read())
							{
								// A row for the same year and month is updated; otherwise a new
								// row is inserted, so each account gets at most one row per month
								// from this path.
								int iLastYear = int.Parse(reader["QD_Year"].ToString());
								int iLastMonth = int.Parse(reader["QD_Month"].ToString());
								double dLastTotal = double.Parse(reader["QD_TotalAmount"].ToString());
								double dLastStart = double.Parse(reader["QD_StartAmount"].ToString());

								/* 本月已经有记录了，则更新记录 */
								if (clsQueryDetailEntity.Year == iLastYear && clsQueryDetailEntity.Month == iLastMonth)
								{
									// Only this branch sets Id, which Update needs to find the
									// row.
									clsQueryDetailEntity.Id = int.Parse(reader["QD_Id"].ToString());

									/* 更新本次的抄表的读数 */
									clsQueryDetailEntity.StartAmount = clsQueryDetailEntity.StartAmount - (dLastTotal - dLastStart);

									/* 更新抄表详细记录 */
									QueryDetailEntityCtr.Update(clsQueryDetailEntity);
								}
								else
								{
									// The newest row is from another month, so a new monthly
									// record starts.
									QueryDetailEntityCtr.Insert(clsQueryDetailEntity);
								}
							}
							else
							{
								// No earlier reading exists for this account.
								QueryDetailEntityCtr.Insert(clsQueryDetailEntity);
							}
						}

						/* 更新账户的起始读数，必须事先保证有抄表的记录 */
						m_clsDbOperate.UpdateRecord("Account", "AC_StartCode", clsQueryDetailEntity.TotalAmount.ToString(),
							"AC_Id", "=", clsQueryDetailEntity.AccountId.ToString());
					}
				}

				/* 提交事务处理 */
				DBOper.Server.Transaction.Commit();

				// Save is disabled after success so the same card data isn't written twice.
				MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				m_frmCardQuery.btnSaveCard.Enabled = false;
			}
			catch (Exception exp)
			{
				// On failure the error text is shown first, then the rollback, then Message7.
				MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);

				/* 回滚事务处理 */
				DBOper.Server.Transaction.Rollback();

				MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Reads a query card, decodes its meter records and lists each record that matches an
		/// enabled account.
		/// </summary>
		private void btnReadCard_Click(object sender, EventArgs e)
		{
			// Card buffer; 2048 bytes is more than the highest offset the decode loop can reach,
			// about 4 KB for 255 records, only when byte 8 is below 127.
			byte[] cardData = new byte[2048];

			DkCard25 clsDkCard = new DkCard25();
			CardEntity clsCardEntity = new CardEntity();


			try
			{
				/* 清空列表，以前保留下来的记录 */
				m_frmCardQuery.lstCardInfo.Items.Clear();
				// Old rows are cleared and Save disabled first, so a failed read leaves nothing
				// that could be saved.
				m_frmCardQuery.btnSaveCard.Enabled = false;

				int iSerialPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

				/* 调用读卡器接口 */
				if (!clsDkCard.ReadCardData(ref clsCardEntity))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				// Only a card whose kind is 14 is read further; any other kind stops with
				// Message2.
				if (clsCardEntity.m_iCardKind != 14)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				/* 读取抄表卡的数据 */
				if (!clsDkCard.ReadQueryCard(cardData))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// Message4 appears once the card data has been read, before the records are
				// matched to accounts.
				MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

				/* 紀錄抄表記錄 */
				int iRecordNum = cardData[8];
				// Byte 8 gives the record count; record i takes 16 bytes starting at (i + 1) * 16,
				// so record 0 is bytes 16 to 31.
				for (int i = 0; i < iRecordNum; i++)
				{
					// The meter number is two bytes, high byte first: for record 0, bytes 19 =
					// 0x01 and 20 = 0x02 give 258.
					int iMeterNo = (cardData[(i + 1) * 16 + 3] << 8) | cardData[(i + 1) * 16 + 4];
					// Leave amount: bytes 7 (high) and 6 (low) form the integer part, which is
					// multiplied by 100 and has the BCDToInt value of byte 5 added; the list later
					// divides by 100.
					int iLeaveAmount = (cardData[(i + 1) * 16 + 7] << 8) | cardData[(i + 1) * 16 + 6];
					iLeaveAmount = iLeaveAmount * 100 + Algorithm.BCDToInt(cardData[(i + 1) * 16 + 5]);
					// Total amount: bytes 11, 10 and 9 form a three-byte integer with byte 11
					// highest, which is then multiplied by 100 and has the BCDToInt value of byte
					// 8 added.
					int iTotalAmount = (cardData[(i + 1) * 16 + 11] << 8) | cardData[(i + 1) * 16 + 10];
					iTotalAmount = (iTotalAmount << 8) | cardData[(i + 1) * 16 + 9];
					iTotalAmount = iTotalAmount * 100 + Algorithm.BCDToInt(cardData[(i + 1) * 16 + 8]);

					// Joins user, area, account and price for the enabled account with this meter
					// number.
					using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Area", "Account", "Price" },
						new string[] { "*" }, new string[] { "U_AreaId", "U_Id", "AC_MeterNo", "AC_Enabled", "AC_PriceId" },
						new string[] { "=", "=", "=", "=", "=" }, new string[] { "A_Id", "AC_UserId", iMeterNo.ToString(),
										"1", "P_Id" }, new string[] { "and", "and", "and", "and", "" }, "order by U_Id"))
					{
						// A record with no matching enabled account is skipped and never shown; if
						// several match, only the first by U_Id is used.
						if (reader.Read())
						{
							ListViewItem itemTmp = new ListViewItem();
							// Add returns the item now in the list, and the code keeps that one.
							itemTmp = m_frmCardQuery.lstCardInfo.Items.Add(reader["U_Name"].ToString().Trim());
							itemTmp.ImageIndex = 0;
							itemTmp.Tag = reader["U_Id"].ToString();
							itemTmp.SubItems.Add(reader["U_Address"].ToString().Trim());
							itemTmp.SubItems.Add(reader["A_Name"].ToString().Trim());
							// D5 pads the meter number to five digits, e.g. 258 shows as 00258;
							// the save handler parses it back with int.Parse.
							itemTmp.SubItems.Add(iMeterNo.ToString("D5").Trim());
							itemTmp.SubItems.Add((iLeaveAmount / 100.0).ToString("F2").Trim());
							itemTmp.SubItems.Add((iTotalAmount / 100.0).ToString("F2").Trim());
							// Subitem 6 shows the price name and carries P_Id in its Tag, which
							// the save handler reads back.
							itemTmp.SubItems.Add(reader["P_Name"].ToString().Trim()).Tag = ((int)reader["P_Id"]).ToString();
						}
					}
				}
				// Save is enabled only if at least one record matched an account.
				if (m_frmCardQuery.lstCardInfo.Items.Count > 0)
				{
					m_frmCardQuery.btnSaveCard.Enabled = true;
				}
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			// The outer try covers connecting to the target database; the inner one covers the
			// copy, which runs inside a transaction there.
			try
			{
				/* 先将窗体的按钮设置成不可用 */
				SetControl(false);

				m_frmCardQuery.prgExport.Value = 0;

				/* 连接数据库 */
				DBOper.ServerOther = ServerFactory.CreateA(DbServerType.SqlType);
				DbOperate clsDbOper = ServerFactory.CreateB(DBOper.ServerOther);
				DBOper.ServerOther.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, "CCMS_Server_DB", DBOper.UserName,
					DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
				DBOper.ServerOther.Transaction = DBOper.ServerOther.Conection.BeginTransaction();

				try
				{
					// This name is written into every exported row and scopes the deletes, so
					// several source databases can share one target.
					string strDatabaseName = m_clsSysFile.ReadFile("DatabaseInfo", "Database").Trim();

					/* 导出记录表的记录 */
					#region 导出记录表的记录

					m_frmCardQuery.lblInfo.Text = m_clsIniFile.ReadFile("frmCardQuery", "Progress1").Trim();
					// Target rows for this database name in the range are removed first, so
					// exporting the same range again replaces those rows rather than adding
					// duplicates. It uses the target's ToDbString, while source queries use
					// m_clsDbOperate's.
					string strSql = "Delete Detail where D_DatabaseName=" + clsDbOper.ToDbString(strDatabaseName.Trim()) + " and ";
					strSql += "D_HappenDate between " + clsDbOper.ToDbString(m_frmCardQuery.dtpBeginExport.Value) + " and " +
						clsDbOper.ToDbString(m_frmCardQuery.dtpEndExport.Value);
					DBOper.ServerOther.ExecuteNoQueryCmd(strSql);

					m_frmCardQuery.lblInfo.Text = m_clsIniFile.ReadFile("frmCardQuery", "Progress2").Trim();
					int iRecordCount = 0;
					// This count uses >= and <=, the same as the export query below. It sets
					// the progress bar maximum, so the bar fills exactly once per table. Rows
					// stamped exactly at a boundary are deleted above and exported again.
					strSql = "select count(*) As DetailCount from Detail where D_HappenDate >= " +
						m_clsDbOperate.ToDbString(m_frmCardQuery.dtpBeginExport.Value) + " and D_HappenDate <= " +
						m_clsDbOperate.ToDbString(m_frmCardQuery.dtpEndExport.Value);
					// The count runs on the local server, the same source the export reads from.
					using (System.Data.Common.DbDataReader reader = DBOper.Server.ExecuteQueryCmd(strSql))
					{
						if (reader.Read())
						{
							iRecordCount = int.Parse(reader["DetailCount"].ToString());
						}
					}
					m_frmCardQuery.prgExport.Value = 0;
					m_frmCardQuery.prgExport.Maximum = iRecordCount;
					// Source rows are Detail joined to account, user, price, operator and area,
					// limited to the export range.
					using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord(new string[] { "Detail", "Account", "UserInfo", "Price", "Operator", "Area" },
						new string[] { "*" }, new string[] { "D_AccountId", "AC_UserId", "AC_PriceId", "U_AreaId", "D_OperatorId", "D_HappenDate", "D_HappenDate" },
						new string[] { "=", "=", "=", "=", "=", ">=", "<=" }, new string[] { "AC_Id", "U_Id", "P_Id", "A_Id", "O_Id", 
							m_clsDbOperate.ToDbString(m_frmCardQuery.dtpBeginExport.Value), m_clsDbOperate.ToDbString(m_frmCardQuery.dtpEndExport.Value) },
						new string[] { "and", "and", "and", "and", "and", "and", "" }, "order by U_Id"))
					{
						while (reader.Read())
						{
							// DoEvents lets the form repaint the label and progress bar during a
							// long copy.
							Application.DoEvents();
							// Text values have single quotes doubled because they go inside quoted
							// SQL literals.
							string strDatabaseNameTemp = strDatabaseName.Trim().Replace("'", "''");
							string strAreaName = reader["A_Name"].ToString().Trim().Replace("'", "''");
							string strUserId = reader["U_Id"].ToString().Trim();
							string strUserName = reader["U_Name"].ToString().Trim().Replace("'", "''");
							string strUserAddress = reader["U_Address"].ToString().Trim().Replace("'", "''");
							string strPriceName = reader["P_Name"].ToString().Trim().Replace("'", "''");
							string strOperatorName = reader["O_Name"].ToString().Trim().Replace("'", "''");
							// Numeric columns are inserted as the reader's string form, without
							// quotes.
							string strChargeMoney = reader["D_ChargeMoney"].ToString().Trim();
							string strChargeAmount = reader["D_ChargeAmount"].ToString().Trim();
							string strBaseMoney = reader["D_BaseMoney"].ToString().Trim();
							string strOtherMoney1 = reader["D_OtherMoney1"].ToString().Trim();
							string strOtherMoney2 = reader["D_OtherMoney2"].ToString().Trim();
							string strOtherMoney3 = reader["D_OtherMoney3"].ToString().Trim();
							string strPriceRateMoney = reader["D_PriceRateMoney"].ToString().Trim();
							string strKindId = reader["D_KindId"].ToString().Trim();
							string strHappenDate = reader["D_HappenDate"].ToString().Trim().Replace("'", "''");

							// Names are stored as text in the target, so target rows don't depend
							// on its own ID tables; only U_Id and D_KindId are copied as numbers.
							strSql = "Insert into Detail (D_DatabaseName, D_AreaName, D_UserId, D_UserName, D_UserAddress, D_PriceName, D_OperatorName,D_ChargeMoney,";
							strSql += "D_ChargeAmount, D_BaseMoney, D_OtherMoney1, D_OtherMoney2, D_OtherMoney3, D_PriceRateMoney, D_KindId, D_HappenDate)";
							strSql += "values('" + strDatabaseNameTemp + "','" + strAreaName + "'," + strUserId + ",'" + strUserName + "','" + strUserAddress + "','";
							strSql += strPriceName + "','" + strOperatorName + "'," + strChargeMoney + "," + strChargeAmount + "," + strBaseMoney + ",";
							strSql += strOtherMoney1 + "," + strOtherMoney2 + "," + strOtherMoney3 + "," + strPriceRateMoney + "," + strKindId + ",'";
							strSql += strHappenDate + "')";

							// Each insert runs on the target connection inside its transaction.
							DBOper.ServerOther.ExecuteNoQueryCmd(strSql);

							m_frmCardQuery.prgExport.Value += 1;
						}
					}
					#endregion

					/* 导出抄表记录表的记录 */
					#region 导出抄表记录表的记录

					m_frmCardQuery.lblInfo.Text = m_clsIniFile.ReadFile("frmCardQuery", "Progress3").Trim();
					// The second phase repeats the same steps for QueryDetail: delete the target
					// range, count, then copy.
					strSql = "Delete QueryDetail where QD_DatabaseName=" + clsDbOper.ToDbString(strDatabaseName.Trim()) + " and ";
					strSql += "QD_HappenDate between " + clsDbOper.ToDbString(m_frmCardQuery.dtpBeginExport.Value) + " and " +
						clsDbOper.ToDbString(m_frmCardQuery.dtpEndExport.Value);
					DBOper.ServerOther.ExecuteNoQueryCmd(strSql);

					m_frmCardQuery.lblInfo.Text = m_clsIniFile.ReadFile("frmCardQuery", "Progress4").Trim();
					iRecordCount = 0;
					// iRecordCount is reset to 0 so that, if the count returns no row, the bar
					// maximum becomes 0 and not the Detail count.
					strSql = "select count(*) As DetailCount from QueryDetail where QD_HappenDate >= " +
						m_clsDbOperate.ToDbString(m_frmCardQuery.dtpBeginExport.Value) + " and QD_HappenDate <= " +
						m_clsDbOperate.ToDbString(m_frmCardQuery.dtpEndExport.Value);
					using (System.Data.Common.DbDataReader reader = DBOper.Server.ExecuteQueryCmd(strSql))
					{
						if (reader.Read())
						{
							iRecordCount = int.Parse(reader["DetailCount"].ToString());
						}
					}
					m_frmCardQuery.prgExport.Value = 0;
					m_frmCardQuery.prgExport.Maximum = iRecordCount;
					// QueryDetail has no operator column, so this join leaves out the Operator
					// table.
					using (System.Data.Common.DbDataReader reader = m_clsDbOperate.GetRecord(new string[] { "QueryDetail", "Account", "UserInfo", "Price", "Area" },
						new string[] { "*" }, new string[] { "QD_AccountId", "AC_UserId", "AC_PriceId", "U_AreaId", "QD_HappenDate", "QD_HappenDate" },
						new string[] { "=", "=", "=", "=", ">=", "<=" }, new string[] { "AC_Id", "U_Id", "P_Id", "A_Id",
							m_clsDbOperate.ToDbString(m_frmCardQuery.dtpBeginExport.Value), m_clsDbOperate.ToDbString(m_frmCardQuery.dtpEndExport.Value) },
						new string[] { "and", "and", "and", "and", "and", "" }, "order by U_Id"))
					{
						while (reader.Read())
						{
							Application.DoEvents();
							string strDatabaseNameTemp = strDatabaseName.Trim().Replace("'", "''");
							string strAreaName = reader["A_Name"].ToString().Trim().Replace("'", "''");
							string strUserId = reader["U_Id"].ToString().Trim();
							string strUserName = reader["U_Name"].ToString().Trim().Replace("'", "''");
							string strUserAddress = reader["U_Address"].ToString().Trim().Replace("'", "''");
							string strPriceName = reader["P_Name"].ToString().Trim().Replace("'", "''");
							// Meter number, amounts and date parts go in unquoted.
							string strMeterNo = reader["QD_MeterNo"].ToString().Trim();
							string strLeaveAmount = reader["QD_LeaveAmount"].ToString().Trim();
							string strTotaleAmount = reader["QD_TotalAmount"].ToString().Trim();
							string strStartAmount = reader["QD_StartAmount"].ToString().Trim();
							string strYear = reader["QD_Year"].ToString().Trim();
							string strMonth = reader["QD_Month"].ToString().Trim();
							string strDay = reader["QD_Day"].ToString().Trim();
							string strHappenDate = reader["QD_HappenDate"].ToString().Trim().Replace("'", "''");

							strSql = "Insert into QueryDetail (QD_DatabaseName, QD_AreaName, QD_UserId, QD_UserName, QD_UserAddress, QD_PriceName, QD_MeterNo,";
							strSql += "QD_LeaveAmount, QD_TotalAmount, QD_StartAmount, QD_Year, QD_Month, QD_Day, QD_HappenDate)";
							strSql += "values('" + strDatabaseNameTemp + "','" + strAreaName + "'," + strUserId + ",'" + strUserName + "','" + strUserAddress + "','";
							strSql += strPriceName + "'," + strMeterNo + "," + strLeaveAmount + "," + strTotaleAmount + "," + strStartAmount + ",";
							strSql += strYear + "," + strMonth + "," + strDay + ",'" + strHappenDate + "')";

							DBOper.ServerOther.ExecuteNoQueryCmd(strSql);

							m_frmCardQuery.prgExport.Value += 1;
						}
					}
					#endregion

					/* 提交事务 */
					DBOper.ServerOther.Transaction.Commit();

					// Reaching here means both tables were copied and committed together.
					MessageBox.Show(m_clsIniFile.ReadFile("frmCardQuery", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception exp)
				{
					// Any failure in either phase rolls back both, so the target keeps its rows
					// from before the export.
					MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);

					/* 回滚事务处理 */
					DBOper.ServerOther.Transaction.Rollback();
				}
				finally
				{
					// Runs on success and failure alike: closes the target connection and restores
					// the form.
					DBOper.ServerOther.DisconnectDataBase();
					SetControl(true);
					m_frmCardQuery.lblInfo.Text = "";
					m_frmCardQuery.prgExport.Value = 0;
				}
			}
			catch (Exception exp)
			{
				// Reached when the connection or transaction setup fails. Controls are re-enabled,
				// and a failure to disconnect is ignored.
				MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				SetControl(true);
				try { DBOper.ServerOther.DisconnectDataBase(); }
				catch { return; }
			}
		}

		/// <summary>
		/// Closes the query window; the export and save handlers leave it open.
		/// </summary>
		private void btnReturn_Click(object sender, EventArgs e)
		{
			m_frmCardQuery.Close();
		}
	}
}
