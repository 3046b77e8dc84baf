/*
 * Sets up and runs the meter management screen for accounts whose account kind has AK_MeterId 48.
 * It builds the user list's columns, fills the list from a six-table join of enabled accounts, and
 * reads meters on a worker thread. A menu click stores the reading kind in m_iOperateCode,
 * disables the form and starts CommTread. CommTread walks the checked rows, asks a card object
 * from CardFactory to talk to each meter, and writes the result back to the row and to the Account
 * table inside a transaction. CommTread reads the list's subitems by position, so the column order
 * set in FillListView must stay in step with it; m_bCommStatus is the run flag the click handler
 * and the worker loop share.
 */
namespace App.Controller
{
    using Bus.Card;
    using Bus.Entity;
    using Bus.Public;
    using System;
    using System.Data.Common;
    using System.Threading;
    using System.Windows.Forms;

    public sealed class MeterMgt32Ctr : MeterMgtCtr
    {
        /// <summary>
        /// Rebuilds the list layout after the base setup. ListView.Clear removes the base columns
        /// as well as the items, then eight headers are read from the ini file and the controls
        /// this screen does not use are hidden.
        /// </summary>
        protected override void SetFormView()
        {
            base.SetFormView();
            this.m_frmMeterMgt.lstvUser.Clear();
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim(), 150, HorizontalAlignment.Left);
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim(), 150, HorizontalAlignment.Left);
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MachineId").Trim(), 120, HorizontalAlignment.Left);
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim(), 120, HorizontalAlignment.Left);
            // The two amount headers get a label from the Units section appended: Units4 for the
            // total and Units1 for the remaining amount.
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + this.m_clsIniFile.ReadFile("Units", "Units4"), 150, HorizontalAlignment.Left);
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + this.m_clsIniFile.ReadFile("Units", "Units1"), 150, HorizontalAlignment.Left);
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 120, HorizontalAlignment.Left);
            this.m_frmMeterMgt.lstvUser.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_UpdateDate").Trim(), 150, HorizontalAlignment.Left);
            this.m_frmMeterMgt.btnReadInfo.Visible = false;
            this.m_frmMeterMgt.btnReadMachine.Visible = false;
            this.m_frmMeterMgt.btnReadValue.Visible = false;
            this.m_frmMeterMgt.btnReadOverflatAmount.Visible = false;
            this.m_frmMeterMgt.btnReadChargeAmount.Visible = false;
            this.m_frmMeterMgt.btnMachineOper.Visible = false;
            this.m_frmMeterMgt.btnReadAmount.Visible = false;
            this.m_frmMeterMgt.btnCancelFlag.Visible = false;
            this.m_frmMeterMgt.lblMachine.Visible = false;
            this.m_frmMeterMgt.cboMachine.Visible = false;
            this.m_frmMeterMgt.btnReadStatus.Visible = false;
            this.m_frmMeterMgt.btnValueCtr.Visible = false;
        }

        /// <summary>
        /// Reloads the list in one of two ways: a text search across all areas, or the selected
        /// area node when the search box is empty.
        /// </summary>
        protected override void FillListView()
        {
            string str;
            this.m_frmMeterMgt.lstvUser.Items.Clear();
            if (this.m_frmMeterMgt.txtValue.Text.Trim().Length > 0)
            {
                // Index 0 of the field combo searches by user name; any other index searches by
                // address.
                if (this.m_frmMeterMgt.cboField.SelectedIndex == 0)
                {
                    str = "U_Name";
                }
                else
                {
                    str = "U_Address";
                }
                string[] columns = new string[] { "*" };
                // Each fieldName is compared by the equalMark at the same index against the
                // txtValue at the same index, and the pairs are joined with "and". The pairs chain
                // user to area, account to user, price to account, account kind to price, and
                // machine to account.
                string[] tableName = new string[] { "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
                string[] fieldName = new string[] { "U_AreaId", str, "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
                // The search text is wrapped in % wildcards and passed through ToDbString, so
                // typing "Lee" matches any name or address containing it. Only rows with
                // AC_Enabled 1 and AK_MeterId in (48) are listed.
                string[] txtValue = new string[] { "A_Id", this.m_clsDbOperate.ToDbString("%" + this.m_frmMeterMgt.txtValue.Text.Trim() + "%"), "U_Id", "P_Id", "AK_Id", "(48)", "1", "AC_MachineId" };
                string[] subsetString = new string[] { "and", "and", "and", "and", "and", "and", "and", "" };
                string[] equalMark = new string[] { "=", "like", "=", "=", "=", "in", "=", "=" };
                // Rows are ordered by the user's U_UpdateDate, not the account's.
                string strOrder = "order by U_UpdateDate";
                using (DbDataReader reader = this.m_clsDbOperate.GetRecord(tableName, columns, fieldName, equalMark, txtValue, subsetString, strOrder))
                {
                    while (reader.Read())
                    {
                        ListViewItem item = new ListViewItem();
                        // CommTread depends on this row layout: SubItems[0] name, 1 address, 2
                        // machine name tagged with M_Id, 3 device number, 4 total, 5 remaining
                        // amount, 6 meter number, 7 last update. The item Tag holds U_Id as a
                        // string.
                        item = this.m_frmMeterMgt.lstvUser.Items.Add(reader["U_Name"].ToString().Trim());
                        item.ImageIndex = 0;
                        item.Tag = reader["U_Id"].ToString();
                        item.SubItems.Add(reader["U_Address"].ToString().Trim());
                        item.SubItems.Add(reader["M_Name"].ToString().Trim()).Tag = (int)reader["M_Id"];
                        // The device number is zero-padded to 12 digits, so 12345 shows as
                        // 000000012345, and the subitem Tag keeps AC_DeviceAddress. CommTread
                        // parses this text back with long.Parse, which drops the padding.
                        item.SubItems.Add(long.Parse(reader["AC_DeviceNo"].ToString()).ToString("D12")).Tag = ((int)reader["AC_DeviceAddress"]);
                        // Amounts go through double.Parse and back to text, so trailing zeros are
                        // dropped: 12.50 shows as 12.5 where the culture uses a point.
                        item.SubItems.Add(double.Parse(reader["AC_TotalAmount"].ToString()).ToString());
                        item.SubItems.Add(double.Parse(reader["AC_LeaveAmount"].ToString()).ToString());
                        // The meter number is padded to eight digits, so 42 shows as 00000042.
                        // CommTread passes this text to the AC_MeterNo lookup and uses int.Parse
                        // on it for the query detail.
                        item.SubItems.Add(((int)reader["AC_MeterNo"]).ToString("D8"));
                        item.SubItems.Add(reader["AC_UpdateDate"].ToString().Trim());
                    }
                }
            }
            else
            {
                // With no search text and no selected area node, the list stays empty because its
                // items were already cleared above.
                if (this.m_frmMeterMgt.trevArea.SelectedNode == null)
                {
                    return;
                }
                this.BrowseTreeView(this.m_frmMeterMgt.trevArea.SelectedNode);
            }
        }

        /// <summary>
        /// Runs the same join as the search but limits it to one area by A_Id. It appends rows
        /// without clearing the list, so they add to whatever is already shown.
        /// </summary>
        protected override void FillListView(int iAreaId)
        {
            string[] columns = new string[] { "*" };
            string[] tableName = new string[] { "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
            string[] fieldName = new string[] { "U_AreaId", "A_Id", "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
            string[] txtValue = new string[] { "A_Id", iAreaId.ToString(), "U_Id", "P_Id", "AK_Id", "(48)", "1", "AC_MachineId" };
            string[] subsetString = new string[] { "and", "and", "and", "and", "and", "and", "and", "" };
            string[] equalMark = new string[] { "=", "=", "=", "=", "=", "in", "=", "=" };
            string strOrder = "order by U_UpdateDate";
            using (DbDataReader reader = this.m_clsDbOperate.GetRecord(tableName, columns, fieldName, equalMark, txtValue, subsetString, strOrder))
            {
                while (reader.Read())
                {
                    ListViewItem item = new ListViewItem();
                    item = this.m_frmMeterMgt.lstvUser.Items.Add(reader["U_Name"].ToString().Trim());
                    item.ImageIndex = 0;
                    item.Tag = reader["U_Id"].ToString();
                    item.SubItems.Add(reader["U_Address"].ToString().Trim());
                    item.SubItems.Add(reader["M_Name"].ToString().Trim()).Tag = (int)reader["M_Id"];
                    item.SubItems.Add(long.Parse(reader["AC_DeviceNo"].ToString()).ToString("D12")).Tag = (int)reader["AC_DeviceAddress"];
                    item.SubItems.Add(double.Parse(reader["AC_TotalAmount"].ToString()).ToString());
                    item.SubItems.Add(double.Parse(reader["AC_LeaveAmount"].ToString()).ToString());
                    item.SubItems.Add(((int)reader["AC_MeterNo"]).ToString("D8"));
                    item.SubItems.Add(reader["AC_UpdateDate"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Starts a reading run for the checked rows. The clicked menu item's name picks the
        /// reading kind, and the worker thread does the device and database work.
        /// </summary>
        protected override void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new thread object is made on every click, since a Thread cannot be started twice.
            // It is only started when at least one row is checked.
            this.m_clsCommTread = new Thread(new ThreadStart(this.CommTread));
            int num = 0;
            ToolStripMenuItem item = new ToolStripMenuItem();
            item = (ToolStripMenuItem)sender;
            try
            {
                int index;
                for (index = 0; index < this.m_frmMeterMgt.lstvUser.Items.Count; index++)
                {
                    if (this.m_frmMeterMgt.lstvUser.Items[index].Checked)
                    {
                        num++;
                    }
                }
                // With nothing checked, the ini text Message3 is shown and no state changes.
                if (num <= 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmMeterMgt", "Message3").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // btnReadLeaveAmount sets code 0 and btnReadTotalAmount sets code 1. Any other
                    // name leaves m_iOperateCode at its previous value.
                    string name = item.Name;
                    if (name != null)
                    {
                        if (!(name == "btnReadLeaveAmount"))
                        {
                            if (name == "btnReadTotalAmount")
                            {
                                this.m_iOperateCode = 1;
                            }
                        }
                        else
                        {
                            this.m_iOperateCode = 0;
                        }
                    }
                    // Controls are disabled and the run flag is set before Start, so the worker
                    // sees m_bCommStatus true on its first check. The Stop button stays enabled
                    // and timComm is switched on.
                    this.SetControlStatus(false);
                    this.m_frmMeterMgt.btnStop.Enabled = true;
                    this.m_bCommStatus = true;
                    this.m_frmMeterMgt.timComm.Enabled = true;
                    this.m_clsCommTread.Start();
                }
            }
            catch (Exception exception)
            {
                // On failure the form is restored and the run flag is cleared, so another run can
                // be started.
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.SetControlStatus(true);
                this.m_frmMeterMgt.btnStop.Enabled = true;
                this.m_bCommStatus = false;
            }
        }

        /// <summary>
        /// Worker body: reads each row through RunOnUi, skips unchecked rows, runs the meter
        /// operation and saves the result. Row icons mark progress: 3 while talking to the meter, 1
        /// when saved, 4 when the database update was rolled back, and 2 when the meter call failed
        /// or the kind was neither 0 nor 1.
        /// </summary>
        protected override void CommTread()
        {
            try
            {
                CardEntity cardData = new CardEntity();
                Card_Base pCard = CardFactory.Create(0x20);
                int count = 0;
                // The row count is read once on the UI thread, so rows added or removed during the
                // run are not picked up.
                this.RunOnUi(delegate { count = this.m_frmMeterMgt.lstvUser.Items.Count; });
                for (int i = 0; i < count; i++)
                {
                    cardData = new CardEntity();
                    // A fresh CardEntity and card object are made for each row, so state from one
                    // meter does not carry into the next.
                    pCard = CardFactory.Create(0x20);
                    ListViewItem item = null;
                    bool isChecked = false;
                    this.RunOnUi(delegate { item = this.m_frmMeterMgt.lstvUser.Items[i]; isChecked = item.Checked; });
                    // Device number and kind are filled in before the stop check. m_bCommStatus is
                    // tested once per row, so clearing it ends the loop at the next row and leaves
                    // the remaining rows untouched.
                    cardData.m_iDeviceNo = long.Parse(item.SubItems[3].Text.Trim());
                    cardData.m_iCardKind = this.m_iOperateCode;
                    if (!this.m_bCommStatus)
                    {
                        break;
                    }
                    if (isChecked)
                    {
                        cardData.m_iCardKind = this.m_iOperateCode;
                        this.RunOnUi(delegate { item.ImageIndex = 3; });
                        // OperateMeter fills cardData by ref; when it returns false, the row falls
                        // through to icon 2 after the switch.
                        if (pCard.OperateMeter(ref cardData))
                        {
                            int iAcId = 0;
                            double dStartCode = 0.0;
                            // Branches on the kind read from cardData after the ref call, not on
                            // m_iOperateCode.
                            switch (cardData.m_iCardKind)
                            {
                                case 0:
                                    // The account is found from the meter number text in
                                    // SubItems[6] with an AC_Enabled = 1 filter, and the first
                                    // match is used.
                                    using (DbDataReader reader = this.m_clsDbOperate.GetRecord("Account", "*", "AC_MeterNo", "=", item.SubItems[6].Text.Trim(), "and AC_Enabled = 1"))
                                    {
                                        if (reader.Read())
                                        {
                                            // If no enabled account has this meter number, iAcId
                                            // stays 0, and the updates below aim at AC_Id 0.
                                            iAcId = (int)reader["AC_Id"];
                                        }
                                    }
                                    // The new remaining amount and a timestamp go into the row
                                    // first, and the updates below read their values back from
                                    // those subitems.
                                    this.RunOnUi(delegate
                                    {
                                        item.SubItems[5].Text = cardData.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount.ToString();
                                        item.SubItems[7].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    // The transaction is stored on the shared DBOper.Server
                                    // object, so the two Account updates commit or roll back
                                    // together. After a rollback the row still shows the new
                                    // values.
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        this.m_clsDbOperate.UpdateRecord("Account", "AC_LeaveAmount", item.SubItems[5].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        this.m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", this.m_clsDbOperate.ToDbDateTime(item.SubItems[7].Text.Trim()), "AC_Id", "=", iAcId.ToString());
                                        DBOper.Server.Transaction.Commit();
                                        this.RunOnUi(delegate { item.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        this.RunOnUi(delegate { item.ImageIndex = 4; });
                                    }
                                    // continue skips the icon 2 step that follows the switch.
                                    continue;

                                case 1:
                                    using (DbDataReader reader2 = this.m_clsDbOperate.GetRecord("Account", "*", "AC_MeterNo", "=", item.SubItems[6].Text.Trim(), "and AC_Enabled = 1"))
                                    {
                                        if (reader2.Read())
                                        {
                                            iAcId = (int)reader2["AC_Id"];
                                            // AC_StartCode is the meter total at which the current
                                            // usage period began. If no enabled account matches,
                                            // iAcId stays 0 and dStartCode stays 0.
                                            dStartCode = double.Parse(reader2["AC_StartCode"].ToString());
                                        }
                                    }
                                    // The new total and a timestamp go into the row before saving;
                                    // the history and Account updates below read them back from
                                    // SubItems[4] and SubItems[7].
                                    this.RunOnUi(delegate
                                    {
                                        item.SubItems[4].Text = cardData.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString();
                                        item.SubItems[7].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        // The detail record gets today's year, month and day, the
                                        // unpadded meter number, the row's remaining amount and
                                        // the new total. StartAmount begins as the account's
                                        // AC_StartCode.
                                        QueryDetailEntity entity = new QueryDetailEntity();
                                        entity.AccountId = iAcId;
                                        entity.MeterNo = int.Parse(item.SubItems[6].Text.Trim());
                                        entity.Year = DateTime.Now.Year;
                                        entity.Month = DateTime.Now.Month;
                                        entity.Day = DateTime.Now.Day;
                                        entity.StartAmount = dStartCode;
                                        entity.LeaveAmount = double.Parse(item.SubItems[5].Text.Trim());
                                        entity.TotalAmount = double.Parse(item.SubItems[4].Text.Trim());
                                        // Only a reading at or above the start code creates or
                                        // updates history. A lower reading skips the history and
                                        // leaves AC_StartCode unchanged, but the total below is
                                        // still saved.
                                        if (entity.TotalAmount >= entity.StartAmount)
                                        {
                                            // The newest QueryDetail row for the account (highest
                                            // QD_Id) decides the step: update it if it is from the
                                            // same year and month, otherwise insert a new row.
                                            using (DbDataReader reader3 = this.m_clsDbOperate.GetRecord("QueryDetail", "*", "QD_AccountId", "=", iAcId.ToString(), "order by QD_Id DESC"))
                                            {
                                                if (reader3.Read())
                                                {
                                                    int iYear = int.Parse(reader3["QD_Year"].ToString());
                                                    int iMonth = int.Parse(reader3["QD_Month"].ToString());
                                                    double dTotalAmount = double.Parse(reader3["QD_TotalAmount"].ToString());
                                                    double dStartAmount = double.Parse(reader3["QD_StartAmount"].ToString());
                                                    if ((entity.Year == iYear) && (entity.Month == iMonth))
                                                    {
                                                        entity.Id = int.Parse(reader3["QD_Id"].ToString());
                                                        // Keeps the month's starting point while the stored
                                                        // start code moves forward. Example: that row had
                                                        // start 100 and total 130, and AC_StartCode became
                                                        // 130 when it was saved, so 130 - (130 - 100) = 100
                                                        // and the updated row spans 100 to the new reading.
                                                        entity.StartAmount = dStartCode - (dTotalAmount - dStartAmount);
                                                        QueryDetailEntityCtr.Update(entity);
                                                    }
                                                    else
                                                    {
                                                        QueryDetailEntityCtr.Insert(entity);
                                                    }
                                                }
                                                else
                                                {
                                                    QueryDetailEntityCtr.Insert(entity);
                                                }
                                            }
                                            // The new total becomes the start code for the next
                                            // reading, which is why the same-month formula above
                                            // subtracts the usage already recorded.
                                            this.m_clsDbOperate.UpdateRecord("Account", "AC_StartCode", item.SubItems[4].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        }
                                        // AC_TotalAmount and the update time are written on every
                                        // successful total read, in the same transaction as the
                                        // history change.
                                        this.m_clsDbOperate.UpdateRecord("Account", "AC_TotalAmount", item.SubItems[4].Text.Trim(), "AC_Id", "=", iAcId.ToString());
                                        this.m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", this.m_clsDbOperate.ToDbDateTime(item.SubItems[7].Text.Trim()), "AC_Id", "=", iAcId.ToString());
                                        DBOper.Server.Transaction.Commit();
                                        this.RunOnUi(delegate { item.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        this.RunOnUi(delegate { item.ImageIndex = 4; });
                                    }
                                    continue;

                                default:
                                    // A kind other than 0 or 1 is marked as failed and the
                                    // database is not touched.
                                    this.RunOnUi(delegate { item.ImageIndex = 2; });
                                    continue;
                            }
                        }
                        this.RunOnUi(delegate { item.ImageIndex = 2; });
                    }
                }
                // After the loop, whether it finished or was stopped, the controls are restored on
                // the UI thread and the run flag is cleared.
                this.RunOnUi(delegate { this.SetControlStatus(true); this.m_frmMeterMgt.btnStop.Enabled = true; });
                this.m_bCommStatus = false;
            }
            catch (Exception exception)
            {
                // An exception here ends the whole run. The message box is shown from the worker
                // thread, then the form is restored as on a normal exit.
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.RunOnUi(delegate { this.SetControlStatus(true); this.m_frmMeterMgt.btnStop.Enabled = true; });
                this.m_bCommStatus = false;
            }
        }
    }
}
