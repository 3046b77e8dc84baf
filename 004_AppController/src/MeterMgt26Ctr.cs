/*
 * Sets up and drives the meter management form for the EnumCommu26CmdType commands. SetFormView
 * lays out a thirteen-column user list, and the two FillListView overloads fill it from a
 * six-table account query, either by a name or address search or by area. A menu click stores a
 * command code in m_iOperateCode, sets m_bCommStatus and starts CommTread on a worker thread.
 * CommTread sends the code to each checked row, updates that row through RunOnUi and saves the
 * results to Account and QueryDetail in a transaction. CommTread reads and writes subitems by
 * fixed position, so the column order is shared by all four of these methods.
 */
using System;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Customer;
using Bus.Card;
using Bus.Public;
using System.Data.Common;


namespace App.Controller
{
    public sealed class MeterMgt26Ctr : MeterMgtCtr
    {
        /// <summary>
        /// Rebuilds the user list after the base layout runs. Thirteen headers are added in the
        /// same order in which FillListView fills the subitems and CommTread indexes them, so the
        /// column positions act as a contract while the header text comes from the ini file.
        /// </summary>
        protected override void SetFormView()
        {
            base.SetFormView();
            // ListView.Clear removes the columns as well as any rows, so the columns below are the
            // only ones. Moving or inserting a column shifts every subitem index used in
            // CommTread.
            m_frmMeterMgt.lstvUser.Clear();
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim(), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim(), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MachineId").Trim(), 120);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim(), 120);
            // The two amount headers get the Units4 text appended directly with no separator, so
            // any spacing has to be in the ini value itself.
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units4"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 120);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UpdateDate").Trim(), 150);
            // The switch in ToolStripMenuItem_Click maps only four sender names, btnReadInfo,
            // btnReadTotalAmount, btnOpenValue and btnCloseValue, and the other command buttons
            // are hidden here.
            m_frmMeterMgt.btnReadMachine.Visible = false;
            m_frmMeterMgt.btnReadValue.Visible = false;
            m_frmMeterMgt.btnReadOverflatAmount.Visible = false;
            m_frmMeterMgt.btnReadChargeAmount.Visible = false;
            m_frmMeterMgt.btnReadLeaveAmount.Visible = false;
            m_frmMeterMgt.btnMachineOper.Visible = false;
            m_frmMeterMgt.btnReadAmount.Visible = false;
            m_frmMeterMgt.btnCancelFlag.Visible = false;

            m_frmMeterMgt.lblMachine.Visible = false;
            m_frmMeterMgt.cboMachine.Visible = false;
            m_frmMeterMgt.btnReadStatus.Visible = false;
            // Only an operator whose OperatorRank is exactly 1 keeps btnValueCtr visible; every
            // other rank, including 0, loses it.
            if (OperatorEntityCtr.CurOperator.OperatorRank != 1)
            {
                m_frmMeterMgt.btnValueCtr.Visible = false;
            }
        }

        /// <summary>
        /// Fills the list from a name or address search when txtValue holds text, and otherwise
        /// hands the selected area node to BrowseTreeView. With empty text and no node selected,
        /// the list stays empty after the clear.
        /// </summary>
        protected override void FillListView()
        {
            m_frmMeterMgt.lstvUser.Items.Clear();
            if (m_frmMeterMgt.txtValue.Text.Trim().Length > 0)
            {
                string sField;
                // Index 0 searches by name; any other index, including -1 when nothing is
                // selected, searches by address.
                if (m_frmMeterMgt.cboField.SelectedIndex == 0)
                {
                    sField = "U_Name";
                }
                else
                {
                    sField = "U_Address";
                }         
                // The next four arrays are built position by position: entry k of sSelectField2,
                // sRelationOperator, sOperateValue and sAndOr belong together, and all four must
                // stay at eight entries. Entries that pair one column with another column name tie
                // the six tables together.
                string[] sTableName = { "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
                string[] sSelectField1 = { "*" };
                string[] sSelectField2 = { "U_AreaId", sField, "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
                // The trimmed search text is wrapped in % on both sides before ToDbString, so with
                // the like operator a value such as ab matches any name or address containing ab.
                // The (40) entry goes with the in operator, and AC_Enabled must equal 1.
                string[] sOperateValue = { "A_Id", m_clsDbOperate.ToDbString("%" + m_frmMeterMgt.txtValue.Text.Trim() + "%"), "U_Id", "P_Id", "AK_Id", "(40)", "1", "AC_MachineId" };
                string[] sAndOr = { "and", "and", "and", "and", "and", "and", "and", "" };
                string[] sRelationOperator = { "=", "like", "=", "=", "=", "in", "=", "=" };
                string sOrderBySql = "order by U_UpdateDate";
                // The using block disposes the reader even when a row conversion throws; the
                // exception then propagates to the caller.
                using (DbDataReader dr = m_clsDbOperate.GetRecord(sTableName, sSelectField1, sSelectField2, sRelationOperator, sOperateValue, sAndOr, sOrderBySql))
                {
                    while (dr.Read())
                    {
                        ListViewItem lvi;
                        lvi = new ListViewItem();
                        // Items.Add returns the new row, which becomes lvi. Tag keeps U_Id as a
                        // string.
                        lvi = m_frmMeterMgt.lstvUser.Items.Add(dr["U_Name"].ToString().Trim());
                        lvi.ImageIndex = 0;
                        lvi.Tag = dr["U_Id"].ToString();
                        lvi.SubItems.Add(dr["U_Address"].ToString().Trim());
                        // Subitem 2 shows the machine name and carries M_Id in Tag. The (int)
                        // casts here and below throw InvalidCastException if a column comes back
                        // as DBNull or as a non-int type.
                        lvi.SubItems.Add(dr["M_Name"].ToString().Trim()).Tag = (int)dr["M_Id"];
                        // Subitem 3 pads the device number to twelve digits, so 12345 becomes
                        // 000000012345, and CommTread parses it back with long.Parse. Its Tag
                        // holds AC_DeviceAddress.
                        lvi.SubItems.Add((long.Parse(dr["AC_DeviceNo"].ToString())).ToString("D12")).Tag = (int)dr["AC_DeviceAddress"];
                        // Amounts are parsed and reformatted with the current culture, so a stored
                        // 15.50 shows as 15.5. CommTread parses subitems 4 and 5 back with
                        // double.Parse.
                        lvi.SubItems.Add(double.Parse(dr["AC_TotalAmount"].ToString()).ToString());
                        lvi.SubItems.Add(double.Parse(dr["AC_LeaveAmount"].ToString()).ToString());
                        // Subitems 6 through 10 each show a name from AccountEntityCtr and keep
                        // the raw flag in Tag. CommTread writes the Tag values back to the Account
                        // table, not the text.
                        lvi.SubItems.Add(AccountEntityCtr.GetFlagToName((int)dr["AC_MotStatus"]).Trim()).Tag = (int)dr["AC_MotStatus"];
                        lvi.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dr["AC_OverFlat"]).Trim()).Tag = (int)dr["AC_OverFlat"];
                        lvi.SubItems.Add(AccountEntityCtr.UserFlagToName((int)dr["AC_UserFlag"]).Trim()).Tag = (int)dr["AC_UserFlag"];
                        lvi.SubItems.Add(AccountEntityCtr.SetFlagToName((int)dr["AC_SetFlag"]).Trim()).Tag = (int)dr["AC_SetFlag"];
                        lvi.SubItems.Add(AccountEntityCtr.AlarmToName((int)dr["AC_StallStatus"]).Trim()).Tag = (int)dr["AC_StallStatus"];
                        // Subitem 11 is the meter number padded to twelve digits. CommTread uses
                        // this text to look up the Account row and, through int.Parse, to set
                        // QueryDetail.MeterNo.
                        lvi.SubItems.Add(((int)dr["AC_MeterNo"]).ToString("D12"));
                        // Subitem 12 holds the update time, which CommTread overwrites with the
                        // local time before saving it to AC_UpdateDate.
                        lvi.SubItems.Add(dr["AC_UpdateDate"].ToString().Trim());
                    }
                }
            }
            else
            {
                // BrowseTreeView receives the node itself rather than an area id.
                if (m_frmMeterMgt.trevArea.SelectedNode != null)
                {
                    BrowseTreeView(m_frmMeterMgt.trevArea.SelectedNode);
                }
            }
        }
        /// <summary>
        /// Loads the accounts of one area with the same six-table join and row layout as the
        /// search, comparing A_Id to iAreaId instead of doing a like match. It does not clear
        /// lstvUser, so each call appends to the rows already present.
        /// </summary>
        protected override void FillListView(int iAreaId)
        {
            string[] sTableName = { "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
            string[] sSelectField1 = { "*" };
            string[] sSelectField2 = { "U_AreaId", "A_Id", "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
            // Only the second condition differs from the search query. The remaining conditions,
            // including the (40) list and AC_Enabled = 1, are the same.
            string[] sOperateValue = { "A_Id", iAreaId.ToString(), "U_Id", "P_Id", "AK_Id", "(40)", "1", "AC_MachineId" };
            string[] sAndOr = { "and", "and", "and", "and", "and", "and", "and", "" };
            string[] sRelationOperator = { "=", "=", "=", "=", "=", "in", "=", "=" };
            string sOrderBySql = "order by U_UpdateDate";
            using (DbDataReader dr = m_clsDbOperate.GetRecord(sTableName, sSelectField1, sSelectField2, sRelationOperator, sOperateValue, sAndOr, sOrderBySql))
            {
                while (dr.Read())
                {
                    ListViewItem lvi;
                    lvi = new ListViewItem();
                    // This row layout must stay identical to the one in the search overload,
                    // because CommTread reads subitems by position whichever overload filled the
                    // list.
                    lvi = m_frmMeterMgt.lstvUser.Items.Add(dr["U_Name"].ToString().Trim());
                    lvi.ImageIndex = 0;
                    lvi.Tag = dr["U_Id"].ToString();
                    lvi.SubItems.Add(dr["U_Address"].ToString().Trim());
                    lvi.SubItems.Add(dr["M_Name"].ToString().Trim()).Tag = (int)dr["M_Id"];
                    lvi.SubItems.Add((long.Parse(dr["AC_DeviceNo"].ToString())).ToString("D12")).Tag = (int)dr["AC_DeviceAddress"];
                    lvi.SubItems.Add(double.Parse(dr["AC_TotalAmount"].ToString()).ToString());
                    lvi.SubItems.Add(double.Parse(dr["AC_LeaveAmount"].ToString()).ToString());
                    lvi.SubItems.Add(AccountEntityCtr.GetFlagToName((int)dr["AC_MotStatus"]).Trim()).Tag = (int)dr["AC_MotStatus"];
                    lvi.SubItems.Add(AccountEntityCtr.OverFlatToName((int)dr["AC_OverFlat"]).Trim()).Tag = (int)dr["AC_OverFlat"];
                    lvi.SubItems.Add(AccountEntityCtr.UserFlagToName((int)dr["AC_UserFlag"]).Trim()).Tag = (int)dr["AC_UserFlag"];
                    lvi.SubItems.Add(AccountEntityCtr.SetFlagToName((int)dr["AC_SetFlag"]).Trim()).Tag = (int)dr["AC_SetFlag"];
                    lvi.SubItems.Add(AccountEntityCtr.AlarmToName((int)dr["AC_StallStatus"]).Trim()).Tag = (int)dr["AC_StallStatus"];
                    lvi.SubItems.Add(((int)dr["AC_MeterNo"]).ToString("D12"));
                    lvi.SubItems.Add(dr["AC_UpdateDate"].ToString().Trim());
                }
            }
         }

        /// <summary>
        /// Starts one command run over the checked rows. A new thread object is built on every
        /// click, but it is started only after a checked row is found and the command code is set.
        /// </summary>
        protected override void ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            m_clsCommTread = new System.Threading.Thread(new System.Threading.ThreadStart(CommTread));
            int iFlag = 0;

            ToolStripMenuItem tol = new ToolStripMenuItem();
            tol = (ToolStripMenuItem)sender;

            try
            {
                // Checked rows are counted here only to decide whether to proceed; CommTread tests
                // each row's Checked state again when it reaches that row.
                for (int i = 0; i < m_frmMeterMgt.lstvUser.Items.Count; i++)
                {
                    ListViewItem lvi = m_frmMeterMgt.lstvUser.Items[i];
                    if (m_frmMeterMgt.lstvUser.Items[i].Checked)
                    {
                        iFlag = iFlag + 1;
                    }
                }

                // With nothing checked, the user sees Message3, the thread built above is never
                // started, and no state changes.
                if (iFlag <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message3").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //运行操作代码
                switch (tol.Name)
                {
                    // The sender's Name picks the command. A name outside these four cases leaves
                    // m_iOperateCode at the value it already held, and the run still starts with
                    // that value.
                    case "btnReadInfo":       //读取信息
                        m_iOperateCode = (int)EnumCommu26CmdType.READ_METER_INFO;
                        break;
                    case "btnReadTotalAmount":    //读总量
                        m_iOperateCode = (int)EnumCommu26CmdType.READ_STANDARD_INFO;
                        break;
                    case "btnOpenValue": //开阀
                        m_iOperateCode = (int)EnumCommu26CmdType.CMD_VALVE_OPEN;
                        break;
                    case "btnCloseValue":  //关阀
                        m_iOperateCode = (int)EnumCommu26CmdType.CMD_VALVE_CLOSE;
                        break;
                }

                // Controls are disabled for the run and only btnStop stays usable. m_bCommStatus
                // is set before Start so that the worker's first check sees true; CommTread sets
                // it back to false when it finishes.
                SetControlStatus(false);
                m_frmMeterMgt.btnStop.Enabled = true;
                m_bCommStatus = true;
                m_frmMeterMgt.timComm.Enabled = true;
                m_clsCommTread.Start();
            }
            catch (Exception ex)
            {
                // If anything above throws, the controls are restored and m_bCommStatus is cleared
                // so the form is usable again.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetControlStatus(true);
                m_frmMeterMgt.btnStop.Enabled = true;
                m_bCommStatus = false;
            }

        }


        /// <summary>
        /// Runs on the worker thread started by the menu click. It sends m_iOperateCode to every
        /// checked meter in turn and saves the result, reaching the form's list view items only
        /// through the UI thread.
        /// </summary>
        protected override void CommTread()
        {
            try
            {
                // These first instances are replaced at the top of every iteration, so each row
                // gets a fresh CardEntity and a fresh card object from CardFactory.
                CardEntity clsCardEntity = new CardEntity();
                Card_Base pCard = CardFactory.Create((int)EnumMeterCategoryType.BRAMETIA2012_ELECTRIC);
                int iItemCount = 0;
                // The loop bound is this single snapshot of the item count, taken through RunOnUi.
                RunOnUi(delegate { iItemCount = m_frmMeterMgt.lstvUser.Items.Count; });
                for (int i = 0; i < iItemCount; i++)
                {
                    clsCardEntity = new CardEntity();
                    pCard = CardFactory.Create((int)EnumMeterCategoryType.BRAMETIA2012_ELECTRIC);
                    ListViewItem lvi = null;
                    bool bChecked = false;
                    // The row reference and its Checked state are captured through RunOnUi when
                    // the loop reaches the row, so a checkbox change counts only if it happens
                    // before then.
                    RunOnUi(delegate { lvi = m_frmMeterMgt.lstvUser.Items[i]; bChecked = lvi.Checked; });
                    // The device number is parsed from subitem 3 for every row, checked or not,
                    // and before the stop flag is tested. Text that is not a whole number throws
                    // to the outer catch and ends the whole run.
                    clsCardEntity.m_iDeviceNo = (long.Parse(lvi.SubItems[3].Text.Trim()));
                    clsCardEntity.m_iCardKind = m_iOperateCode;
                    // m_bCommStatus is read before each row, so clearing it stops the run before
                    // the next row is sent and never part way through one.
                    if (!m_bCommStatus)
                    {
                        break;
                    }
                    if (bChecked)
                    {
                        clsCardEntity.m_iCardKind = m_iOperateCode;
                        // Image 3 marks the row while its command runs. It then becomes 1 after a
                        // committed save, 4 after a rollback, or 2 when OperateMeter fails or
                        // reports an unhandled kind.
                        RunOnUi(delegate { lvi.ImageIndex = 3; });
                        // OperateMeter takes the entity by ref and fills the read results used
                        // below. The switch reads m_iCardKind from the entity after the call, not
                        // m_iOperateCode.
                        if (pCard.OperateMeter(ref clsCardEntity))
                        {
                            //连接成功 

                            int iAcId = 0;
                            // iAcId and dStartCode stay 0 when no enabled Account row matches the
                            // meter number, and the updates below then use AC_Id 0.
                            double dStartCode = 0;
                            switch (clsCardEntity.m_iCardKind)
                            {                            
                                case (int)EnumCommu26CmdType.READ_STANDARD_INFO:    //读取总量
                                    #region

                                    // The account is looked up by the padded meter number text
                                    // from subitem 11, only among rows with AC_Enabled = 1, and
                                    // only the first row read is used.
                                    using (DbDataReader drAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_MeterNo", "=", lvi.SubItems[11].Text.Trim(), "and AC_Enabled = 1"))
                                    {
                                        if (drAccount.Read())
                                        {
                                            iAcId = (int)drAccount["AC_Id"];
                                            dStartCode = double.Parse(drAccount["AC_StartCode"].ToString());
                                        }
                                    }
                                    // Only the total and the time are refreshed for this command.
                                    // Subitem 5 keeps the leave amount loaded earlier, and that
                                    // older value is what QueryDetail.LeaveAmount receives.
                                    RunOnUi(delegate
                                    {
                                        lvi.SubItems[4].Text = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString();
                                        lvi.SubItems[12].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });

                                    // The QueryDetail read and every write below sit between this
                                    // BeginTransaction and the Commit. Any exception lands in the
                                    // catch, which rolls back and sets image 4 without ending the
                                    // run.
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        QueryDetailEntity qd = new QueryDetailEntity();
                                        qd.AccountId = iAcId;
                                        qd.MeterNo = int.Parse(lvi.SubItems[11].Text.Trim());
                                        qd.Year = DateTime.Now.Year;
                                        qd.Month = DateTime.Now.Month;
                                        qd.Day = DateTime.Now.Day;
                                        qd.StartAmount = dStartCode;
                                        // LeaveAmount and TotalAmount are parsed back from the row
                                        // text, so they go through the same culture formatting as
                                        // the display.
                                        qd.LeaveAmount = double.Parse(lvi.SubItems[5].Text.Trim());
                                        qd.TotalAmount = double.Parse(lvi.SubItems[4].Text.Trim());
                                        // A reading below the stored start code skips both the
                                        // QueryDetail record and the start code update; in that
                                        // case only the total and the update time are saved.
                                        if (qd.TotalAmount >= qd.StartAmount)
                                        {
                                            // Only the newest QueryDetail row for the account, by
                                            // descending QD_Id, decides between an update and an
                                            // insert.
                                            using (DbDataReader drQuery = m_clsDbOperate.GetRecord("QueryDetail", "*", "QD_AccountId", "=", iAcId.ToString(), "order by QD_Id DESC"))
                                            {
                                                if (drQuery.Read())
                                                {
                                                    int iYear = int.Parse(drQuery["QD_Year"].ToString());
                                                    int iMonth = int.Parse(drQuery["QD_Month"].ToString());
                                                    double dTotalAmount = double.Parse(drQuery["QD_TotalAmount"].ToString());
                                                    double dStartAmount = double.Parse(drQuery["QD_StartAmount"].ToString());

                                                    // A row from the same year and month is updated in
                                                    // place; a row from an earlier month, or no row at
                                                    // all, leads to a new record for today.
                                                    if (qd.Year == iYear && qd.Month == iMonth)
                                                    {
                                                        qd.Id = (long)int.Parse(drQuery["QD_Id"].ToString());
                                                        // The month's earlier span is carried forward by
                                                        // moving the start back by that span. Example:
                                                        // AC_StartCode 500 and a latest row with total 520
                                                        // and start 480 give 500 - (520 - 480) = 460. A new
                                                        // total of 530 then spans 70: the 40 already counted
                                                        // plus 30 since the last code.
                                                        qd.StartAmount = dStartCode - (dTotalAmount - dStartAmount);
                                                        QueryDetailEntityCtr.Update(qd);
                                                    }
                                                    else
                                                    {
                                                        QueryDetailEntityCtr.Insert(qd);
                                                    }
                                                }
                                                else
                                                {
                                                    QueryDetailEntityCtr.Insert(qd);
                                                }
                                            }
                                            // The new total becomes the next start code, so the
                                            // following read measures from this reading.
                                            m_clsDbOperate.UpdateRecord("Account", "AC_StartCode", lvi.SubItems[4].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        }

                                        // These two writes happen whether or not the total reached
                                        // the start code.
                                        m_clsDbOperate.UpdateRecord("Account", "AC_TotalAmount", lvi.SubItems[4].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lvi.SubItems[12].Text.Trim()), "AC_Id", "=", iAcId.ToString());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lvi.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        //失败
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lvi.ImageIndex = 4; });
                                    }

                                    #endregion
                                    break;
                                case (int)EnumCommu26CmdType.CMD_VALVE_CLOSE:    //关阀
                                    #region
                                    using (DbDataReader drOpenAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_MeterNo", "=", lvi.SubItems[11].Text.Trim(), "and AC_Enabled = 1"))
                                    {
                                        if (drOpenAccount.Read())
                                        {
                                            iAcId = (int)drOpenAccount["AC_Id"];
                                        }
                                    }

                                    RunOnUi(delegate
                                    {
                                        // Closing the valve stores motor status 1 in both the row
                                        // Tag and AC_MotStatus; no meter readings are used for
                                        // either valve command.
                                        lvi.SubItems[6].Text = AccountEntityCtr.GetFlagToName(1).Trim();
                                        lvi.SubItems[6].Tag = 1;
                                        lvi.SubItems[12].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });

                                    // A valve command changes only AC_MotStatus and AC_UpdateDate,
                                    // and the two are committed together.
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", "1", "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lvi.SubItems[12].Text.Trim()), "AC_Id", "=", iAcId.ToString());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lvi.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        //失败
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lvi.ImageIndex = 4; });
                                    }
                                    #endregion
                                    break;
                                case (int)EnumCommu26CmdType.CMD_VALVE_OPEN:    //开阀
                                    #region
                                    using (DbDataReader drCloseAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_MeterNo", "=", lvi.SubItems[11].Text.Trim(), "and AC_Enabled = 1"))
                                    {
                                        if (drCloseAccount.Read())
                                        {
                                            iAcId = (int)drCloseAccount["AC_Id"];
                                        }
                                    }

                                    RunOnUi(delegate
                                    {
                                        // Opening mirrors the close case but stores status 0.
                                        lvi.SubItems[6].Text = AccountEntityCtr.GetFlagToName(0).Trim();
                                        lvi.SubItems[6].Tag = 0;
                                        lvi.SubItems[12].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });

                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", "0", "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lvi.SubItems[12].Text.Trim()), "AC_Id", "=", iAcId.ToString());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lvi.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        //失败
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lvi.ImageIndex = 4; });
                                    }
                                    #endregion
                                    break;
                                // A full read refreshes every displayed meter field and then saves
                                // them, using the same QueryDetail rule as the total read.
                                case (int)EnumCommu26CmdType.READ_METER_INFO:
                                    #region
                                    using (DbDataReader clsAccDR = m_clsDbOperate.GetRecord("Account", "*", "AC_MeterNo", "=", lvi.SubItems[11].Text.Trim(), "and AC_Enabled = 1"))
                                    {
                                        if (clsAccDR.Read())
                                        {
                                            iAcId = (int)clsAccDR["AC_Id"];
                                            dStartCode = double.Parse(clsAccDR["AC_StartCode"].ToString());
                                        }
                                    }

                                    RunOnUi(delegate
                                    {
                                        lvi.SubItems[4].Text = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString();
                                        lvi.SubItems[6].Text = AccountEntityCtr.GetFlagToName(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus).Trim();
                                        lvi.SubItems[6].Tag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                                        lvi.SubItems[7].Text = AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat).Trim();
                                        lvi.SubItems[7].Tag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                                        lvi.SubItems[8].Text = AccountEntityCtr.UserFlagToName(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag).Trim();
                                        lvi.SubItems[8].Tag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
                                        lvi.SubItems[9].Text = AccountEntityCtr.SetFlagToName(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag).Trim();
                                        lvi.SubItems[9].Tag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag;
                                        lvi.SubItems[10].Text = AccountEntityCtr.AlarmToName(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus).Trim();
                                        lvi.SubItems[10].Tag = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
                                        // A nonzero m_iOverFlat shows the leave amount negated.
                                        // For example, a leave of 12.5 with OverFlat 1 displays
                                        // and saves as -12.5, while OverFlat 0 keeps 12.5.
                                        if (clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat == 0)
                                        {
                                            lvi.SubItems[5].Text = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount.ToString();
                                        }
                                        else
                                        {
                                            lvi.SubItems[5].Text = (-clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount).ToString();
                                        }
                                        lvi.SubItems[12].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });

                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        // Unlike the total read, LeaveAmount here comes from this
                                        // reading, because subitem 5 was rewritten in the delegate
                                        // above.
                                        QueryDetailEntity qd = new QueryDetailEntity();
                                        qd.AccountId = iAcId;
                                        qd.MeterNo = int.Parse(lvi.SubItems[11].Text.Trim());
                                        qd.Year = DateTime.Now.Year;
                                        qd.Month = DateTime.Now.Month;
                                        qd.Day = DateTime.Now.Day;
                                        qd.StartAmount = dStartCode;
                                        qd.LeaveAmount = double.Parse(lvi.SubItems[5].Text.Trim());
                                        qd.TotalAmount = double.Parse(lvi.SubItems[4].Text.Trim());
                                        if (qd.TotalAmount >= qd.StartAmount)
                                        {
                                            using (DbDataReader drQuery = m_clsDbOperate.GetRecord("QueryDetail", "*", "QD_AccountId", "=", iAcId.ToString(), "order by QD_Id DESC"))
                                            {
                                                if (drQuery.Read())
                                                {
                                                    int iYear = int.Parse(drQuery["QD_Year"].ToString());
                                                    int iMonth = int.Parse(drQuery["QD_Month"].ToString());
                                                    double dTotalAmount = double.Parse(drQuery["QD_TotalAmount"].ToString());
                                                    double dStartAmount = double.Parse(drQuery["QD_StartAmount"].ToString());

                                                    if (qd.Year == iYear && qd.Month == iMonth)
                                                    {
                                                        qd.Id = (long)int.Parse(drQuery["QD_Id"].ToString());
                                                        qd.StartAmount = dStartCode - (dTotalAmount - dStartAmount);
                                                        QueryDetailEntityCtr.Update(qd);
                                                    }
                                                    else
                                                    {
                                                        QueryDetailEntityCtr.Insert(qd);
                                                    }
                                                }
                                                else
                                                {
                                                    QueryDetailEntityCtr.Insert(qd);
                                                }
                                            }
                                            m_clsDbOperate.UpdateRecord("Account", "AC_StartCode", lvi.SubItems[4].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        }

                                        m_clsDbOperate.UpdateRecord("Account", "AC_TotalAmount", lvi.SubItems[4].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_LeaveAmount", lvi.SubItems[5].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        // The flag columns are saved from the Tag values set in
                                        // the UI delegate above, so they hold raw numbers rather
                                        // than display names.
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", lvi.SubItems[6].Tag.ToString().Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverFlat", lvi.SubItems[7].Tag.ToString().Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UserFlag", lvi.SubItems[8].Tag.ToString().Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_SetFlag", lvi.SubItems[9].Tag.ToString().Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_StallStatus", lvi.SubItems[10].Tag.ToString().Trim(), "AC_Id", "=", iAcId.ToString());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lvi.SubItems[12].Text.Trim()), "AC_Id", "=", iAcId.ToString());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lvi.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        //失败
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lvi.ImageIndex = 4; });
                                    }
                                    #endregion
                                    break;


                                // Any other kind reported after a successful OperateMeter is
                                // marked with image 2, and nothing is saved.
                                default:
                                    RunOnUi(delegate { lvi.ImageIndex = 2; });
                                    break;
                            }
                        

                        }
                        else
                        {
                            // A failed OperateMeter marks the row with image 2 and writes nothing,
                            // and the loop moves on to the next row.
                            RunOnUi(delegate { lvi.ImageIndex = 2; });
                        }
                    }

                }


                // After the loop, whether it finished or was stopped by the flag, the controls are
                // restored on the UI thread and m_bCommStatus is cleared.
                RunOnUi(delegate
                {
                    SetControlStatus(true);
                    m_frmMeterMgt.btnStop.Enabled = true;
                });
                m_bCommStatus = false;
            }
            catch (Exception ex)
            {
                // An exception outside the per-row transactions, such as a parse failure or a
                // failed lookup, ends the whole run. The message box is shown from this worker
                // thread, and the controls and the flag are then restored as on normal completion.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                RunOnUi(delegate
                {
                    SetControlStatus(true);
                    m_frmMeterMgt.btnStop.Enabled = true;
                });
                m_bCommStatus = false;
            }

        }
    }
}
