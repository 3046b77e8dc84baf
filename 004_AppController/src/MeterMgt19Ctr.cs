/*
 * Runs the meter management screen for one family of meters. It fills a list view with user,
 * machine and account rows, found either by a name or address search or by area. It then drives a
 * worker thread that sends the chosen command to each checked meter and writes the results back to
 * both the row and the Account table. SetFormView fixes the 18 columns whose indices the rest of
 * the code relies on, and FillListView writes cells and Tags in that order.
 * ToolStripMenuItem_Click sets m_iOperateCode and m_bCommStatus before starting CommTread, which
 * reads both per row. Two extra buttons send a pair of device commands to the selected machine to
 * check or read its clock.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Threading;

using App.View;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using Bus.Card;

namespace App.Controller
{
    /// <summary>
    /// Reuses the shared meter management controller's form and fields (m_frmMeterMgt,
    /// m_clsIniFile, m_clsDbOperate, m_iOperateCode, m_bCommStatus). It replaces the column layout,
    /// the list filling and the communication loop, and every device call goes through a Card_Base
    /// from CardFactory.Create(19) with a CardEntity that carries addresses in and readings out.
    /// </summary>
    public sealed class MeterMgt19Ctr : App.Controller.MeterMgtCtr
    {
        /// <summary>
        /// The base constructor has already run when this body starts, so m_frmMeterMgt must
        /// already exist here.
        /// </summary>
        public MeterMgt19Ctr()
        {
            // Unlike the menu commands, these two handlers make their device calls directly on the
            // UI thread without starting CommTread.
            m_frmMeterMgt.btnCheckTime.Click += new EventHandler(this.btnCheckTime_Click);
            m_frmMeterMgt.btnReadTime.Click += new EventHandler(this.btnReadTime_Click);
            // Column 3 holds the set flag here; the device number follows it.
            m_iDeviceNoColumn = 4;
        }

        /// <summary>
        /// 设置窗体视图
        /// </summary>
        protected override void SetFormView()
        {
            base.SetFormView();

            // ListView.Clear removes columns as well as items, so whatever columns the base call
            // produced are replaced, not appended to.
            m_frmMeterMgt.lstvUser.Clear();
            // Column order defines the SubItems index used everywhere else: 0 name, 1 address, 2
            // machine, 3 set flag, 4 device number, 5 total, 6 leave, 7 overflat amount, 8 mot
            // status, 9 overflat flag, 10 user flag, 11 stall status, 12 other flag, 13 last save,
            // 14 charge, 15 level, 16 meter number, 17 update date. Moving or inserting a column
            // here means changing every index in both FillListView overloads and in CommTread.
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim(), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim(), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MachineId").Trim(), 120);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_SetFlag").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim(), 120);
            // Amount headers get the Units2 text appended straight after the trimmed header with
            // no separator; the unit text itself is not trimmed.
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverflatAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UserFlag").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OtherFlag").Trim(), 100);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LastSaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            // The level header takes its unit from Units5 instead of Units2.
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_EleLevel").Trim() + m_clsIniFile.ReadFile("Units", "Units5"), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 120);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UpdateDate").Trim(), 150);
        }

        /// <summary>
        /// 填充表格
        /// </summary>
        protected override void FillListView()
        {
            // Rows are always emptied here; the area overload does not clear, so this entry point
            // owns the reset for both the search path and the tree path.
            m_frmMeterMgt.lstvUser.Items.Clear();

            // A non-blank search box takes priority over the area tree; text made only of spaces
            // counts as blank because of Trim.
            if (m_frmMeterMgt.txtValue.Text.Trim().Length > 0)
            {
                string strField;
                // Index 0 searches by name; any other index, including -1 when nothing is
                // selected, searches by address.
                if (m_frmMeterMgt.cboField.SelectedIndex == 0)
                {
                    strField = "U_Name";
                }
                else
                {
                    strField = "U_Address";
                }

                // The single "*" selects every column of the joined tables, which is why the
                // reader below can be indexed by U_, A_, AC_ and M_ names.
                string[] lstrFields ={ "*" };
                // The condition arrays below are laid out by position, so entry i of lstrRelas,
                // lstrCals, lstrValues and lstrFlags belong together. Entry 1 pairs the chosen
                // field with "like" and the quoted pattern. Entry 5 pairs AK_MeterId with "in" and
                // the list "(29)". Entry 6 requires AC_Enabled to equal 1. The other entries link
                // the six tables by their id columns.
                string[] lstrTables ={ "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
                string[] lstrRelas ={ "U_AreaId", strField, "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
                // The search text is wrapped in % on both sides before ToDbString, so typing Li
                // gives the pattern %Li% and matches any name or address containing Li.
                string[] lstrValues ={ "A_Id", m_clsDbOperate.ToDbString("%" + m_frmMeterMgt.txtValue.Text.Trim() + "%"), "U_Id", "P_Id", "AK_Id", "(29)", "1", "AC_MachineId" };
                // The last connector is empty because no condition follows the final one.
                string[] lstrFlags ={ "and", "and", "and", "and", "and", "and", "and", "" };
                // Seven equality tests and one "in" list; only entry 1 differs between this search
                // and the area overload.
                string[] lstrCals ={ "=", "like", "=", "=", "=", "in", "=", "=" };
                // Rows come back ordered by U_UpdateDate, which is also the order CommTread later
                // walks them in.
                string strAppend = "order by U_UpdateDate";
                DbDataReader dbrReader = m_clsDbOperate.GetRecord(lstrTables, lstrFields, lstrRelas, lstrCals, lstrValues, lstrFlags, strAppend);
                // The using block disposes the reader even when a cast or parse inside the loop
                // throws part-way through.
                using (dbrReader)
                {
                    while (dbrReader.Read())
                    {
                        ListViewItem lstvItem = new ListViewItem();
                        // The item made on the previous line is discarded in favour of the one
                        // Items.Add returns, which is the row actually in the list; the row Tag
                        // keeps U_Id as a string.
                        lstvItem = m_frmMeterMgt.lstvUser.Items.Add(dbrReader["U_Name"].ToString().Trim());
                        // Icon 0 is the default; ToolStripMenuItem_Click re-applies the same rule
                        // (set flag 1 gives 0, otherwise 4) before each run.
                        lstvItem.ImageIndex = 0;
                        lstvItem.Tag = dbrReader["U_Id"].ToString();
                        lstvItem.SubItems.Add(dbrReader["U_Address"].ToString().Trim());
                        // M_Id is kept in the machine cell's Tag; CommTread reads it back to look
                        // up M_Address for this row.
                        lstvItem.SubItems.Add(dbrReader["M_Name"].ToString().Trim()).Tag = (int)dbrReader["M_Id"];
                        // The set flag is shown as a name but the raw value stays in Tag, because
                        // CommTread decides by Tag == 1 whether ordinary commands may be sent to
                        // this meter. The (int) casts here and below need non-null Int32 columns;
                        // a DBNull throws InvalidCastException and the fill stops part-way.
                        lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.SetFlagToName((int)dbrReader["AC_SetFlag"]).Trim()).Tag = (int)dbrReader["AC_SetFlag"];
                        // A set flag of 0 overrides the default icon with 4.
                        if ((int)dbrReader["AC_SetFlag"] == 0)
                        {
                            lstvItem.ImageIndex = 4;
                        }
                        // The device number is padded to 12 digits, so 12345 shows as
                        // 000000012345; CommTread parses this text back with long.Parse, which
                        // drops the zeros again. The device address rides along in this cell's
                        // Tag.
                        lstvItem.SubItems.Add(long.Parse(dbrReader["AC_DeviceNo"].ToString()).ToString("D12")).Tag = (int)dbrReader["AC_DeviceAddress"];
                        // Amounts go through double.Parse and back to text, so trailing zeros
                        // disappear, e.g. a stored 12.50 shows as 12.5.
                        lstvItem.SubItems.Add(double.Parse(dbrReader["AC_TotalAmount"].ToString()).ToString());
                        lstvItem.SubItems.Add(double.Parse(dbrReader["AC_LeaveAmount"].ToString()).ToString());
                        lstvItem.SubItems.Add(double.Parse(dbrReader["AC_OverflatAmount"].ToString()).ToString());
                        // Status cells keep the numeric code in Tag beside the display name;
                        // CommTread stores these Tags, not the names, in the database.
                        lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.GetFlagToName((int)dbrReader["AC_MotStatus"]).Trim()).Tag = (int)dbrReader["AC_MotStatus"];
                        lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.OverFlatToName((int)dbrReader["AC_OverFlat"]).Trim()).Tag = (int)dbrReader["AC_OverFlat"];
                        lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.UserFlagToName((int)dbrReader["AC_UserFlag"]).Trim()).Tag = (int)dbrReader["AC_UserFlag"];
                        lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.AlarmToName((int)dbrReader["AC_StallStatus"]).Trim()).Tag = (int)dbrReader["AC_StallStatus"];
                        lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.ExcuteFlagToName((int)dbrReader["AC_OtherFlag"]).Trim()).Tag = (int)dbrReader["AC_OtherFlag"];
                        lstvItem.SubItems.Add(double.Parse(dbrReader["AC_LastSaveAmount"].ToString()).ToString());
                        lstvItem.SubItems.Add(double.Parse(dbrReader["AC_ChargeAmount"].ToString()).ToString());
                        // Level is shown with one decimal, e.g. 3.26 becomes 3.3, and CommTread
                        // later writes this rounded text back.
                        lstvItem.SubItems.Add(double.Parse(dbrReader["AC_EleLevel"].ToString()).ToString("F1"));
                        // The meter number is zero-padded to five digits here, e.g. 42 becomes
                        // 00042, while the area overload pads to twelve. This cell's text is the
                        // value CommTread matches against AC_MeterNo when updating Account.
                        lstvItem.SubItems.Add(((int)dbrReader["AC_MeterNo"]).ToString("D5"));
                        lstvItem.SubItems.Add(dbrReader["AC_UpdateDate"].ToString().Trim());
                    }
                }
            }
            else
            {
                // With a blank search the list is refilled from the selected area node; with no
                // node selected the list simply stays empty after the clear above.
                if (m_frmMeterMgt.trevArea.SelectedNode != null)
                {
                    this.BrowseTreeView(m_frmMeterMgt.trevArea.SelectedNode);
                }
            }
        }

        /// <summary>
        /// 填充表格
        /// </summary>
        /// <param name="iAreaId">区域标识</param>
        protected override void FillListView(int iAreaId)
        {
            // Same joined query and row layout as the search path, except that entry 1 matches
            // A_Id to the given area with "=" instead of a like pattern. The list is not cleared
            // here, so rows are added to whatever is already shown.
            string[] lstrFields ={ "*" };
            string[] lstrTables ={ "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
            string[] lstrRelas ={ "U_AreaId", "A_Id", "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
            // iAreaId goes in as its decimal text, e.g. area 7 gives the value 7 compared with
            // "=".
            string[] lstrValues ={ "A_Id", iAreaId.ToString(), "U_Id", "P_Id", "AK_Id", "(29)", "1", "AC_MachineId" };
            string[] lstrFlags ={ "and", "and", "and", "and", "and", "and", "and", "" };
            string[] lstrCals ={ "=", "=", "=", "=", "=", "in", "=", "=" };
            string strAppend = "order by U_UpdateDate";
            DbDataReader dbrReader = m_clsDbOperate.GetRecord(lstrTables, lstrFields, lstrRelas, lstrCals, lstrValues, lstrFlags, strAppend);
            using (dbrReader)
            {
                while (dbrReader.Read())
                {
                    ListViewItem lstvItem = new ListViewItem();
                    lstvItem = m_frmMeterMgt.lstvUser.Items.Add(dbrReader["U_Name"].ToString().Trim());
                    lstvItem.ImageIndex = 0;
                    lstvItem.Tag = dbrReader["U_Id"].ToString();
                    lstvItem.SubItems.Add(dbrReader["U_Address"].ToString().Trim());
                    lstvItem.SubItems.Add(dbrReader["M_Name"].ToString().Trim()).Tag = (int)dbrReader["M_Id"];
                    lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.SetFlagToName((int)dbrReader["AC_SetFlag"]).Trim()).Tag = (int)dbrReader["AC_SetFlag"];
                    if ((int)dbrReader["AC_SetFlag"] == 0)
                    {
                        lstvItem.ImageIndex = 4;
                    }
                    lstvItem.SubItems.Add(long.Parse(dbrReader["AC_DeviceNo"].ToString()).ToString("D12")).Tag = (int)dbrReader["AC_DeviceAddress"];
                    lstvItem.SubItems.Add(double.Parse(dbrReader["AC_TotalAmount"].ToString()).ToString());
                    lstvItem.SubItems.Add(double.Parse(dbrReader["AC_LeaveAmount"].ToString()).ToString());
                    lstvItem.SubItems.Add(double.Parse(dbrReader["AC_OverflatAmount"].ToString()).ToString());
                    lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.GetFlagToName((int)dbrReader["AC_MotStatus"]).Trim()).Tag = (int)dbrReader["AC_MotStatus"];
                    lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.OverFlatToName((int)dbrReader["AC_OverFlat"]).Trim()).Tag = (int)dbrReader["AC_OverFlat"];
                    lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.UserFlagToName((int)dbrReader["AC_UserFlag"]).Trim()).Tag = (int)dbrReader["AC_UserFlag"];
                    lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.AlarmToName((int)dbrReader["AC_StallStatus"]).Trim()).Tag = (int)dbrReader["AC_StallStatus"];
                    lstvItem.SubItems.Add(Bus.Entity.AccountEntityCtr.ExcuteFlagToName((int)dbrReader["AC_OtherFlag"]).Trim()).Tag = (int)dbrReader["AC_OtherFlag"];
                    lstvItem.SubItems.Add(double.Parse(dbrReader["AC_LastSaveAmount"].ToString()).ToString());
                    lstvItem.SubItems.Add(double.Parse(dbrReader["AC_ChargeAmount"].ToString()).ToString());
                    lstvItem.SubItems.Add(double.Parse(dbrReader["AC_EleLevel"].ToString()).ToString("F1"));
                    // Here the meter number is padded to twelve digits, e.g. 42 becomes
                    // 000000000042, so the same meter shows different text in column 16 depending
                    // on which path filled the list.
                    lstvItem.SubItems.Add(((int)dbrReader["AC_MeterNo"]).ToString("D12"));
                    lstvItem.SubItems.Add(dbrReader["AC_UpdateDate"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// 工具栏菜单单击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        protected override void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A fresh Thread is created on every click, even when no row is checked and the thread
            // is then never started.
            m_clsCommTread = new Thread(new ThreadStart(CommTread));
            int iCheckCount = 0;
            ToolStripMenuItem tsmItem = new ToolStripMenuItem();
            // This cast sits before the try block, so a sender of another type throws out of the
            // handler instead of reaching the catch below.
            tsmItem = (ToolStripMenuItem)sender;
            try
            {
                // Before each run every row's icon is reset from its set-flag Tag: 1 gives icon 0,
                // anything else gives 4. This clears the 1, 2 and 3 icons left by the previous
                // run, and checked rows are counted in the same pass.
                for (int index = 0; index < m_frmMeterMgt.lstvUser.Items.Count; index++)
                {
                    ListViewItem lstvItem = m_frmMeterMgt.lstvUser.Items[index];
                    // int.Parse on the Tag throws for a null or non-numeric Tag; the catch then
                    // shows the message and the thread stays unstarted.
                    if (int.Parse(m_frmMeterMgt.lstvUser.Items[index].SubItems[3].Tag.ToString().Trim()) == 1)
                    {
                        lstvItem.ImageIndex = 0;
                    }
                    else
                    {
                        lstvItem.ImageIndex = 4;
                    }
                    if (m_frmMeterMgt.lstvUser.Items[index].Checked)
                    {
                        iCheckCount++;
                    }
                }
                // With no checked row the user sees Message3 and nothing is sent.
                if (iCheckCount <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message3").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The menu item's Name selects the command code; a name not listed leaves
                // m_iOperateCode at its previous value, so CommTread would repeat that command.
                switch (tsmItem.Name)
                {
                    case "btnReadInfo":
                        m_iOperateCode = 0;//读取数据
                        break;
                    case "btnReadAmount":
                        m_iOperateCode = 1;//读取最后电量
                        break;
                    case "btnReadChargeAmount":
                        m_iOperateCode = 2;//读取退回电量
                        break;
                    case "btnReadTotalAmount":
                        m_iOperateCode = 3;//读取总电量
                        break;
                    case "btnReadLeaveAmount":
                        m_iOperateCode = 4;//读取剩余电量
                        break;
                    case "btnReadOverflatAmount":
                        m_iOperateCode = 5;//读取透支电量
                        break;
                    case "btnReadLevel":
                        m_iOperateCode = 6;//读取电平
                        break;
                    case "btnReadStatus":
                        m_iOperateCode = 7;//读取用电状态
                        break;
                    case "btnOpenValue":
                        m_iOperateCode = 8;//开阀指令
                        break;
                    case "btnCloseValue":
                        m_iOperateCode = 9;//关阀指令
                        break;
                    case "btnCancelFlag":
                        m_iOperateCode = 10;//取消子母表标志
                        break;
                    case "btnAddNode":
                        m_iOperateCode = 20;//设置编号
                        break;
                    case "btnDeleteNode":
                        m_iOperateCode = 21;//取消编号
                        break;
                    case "btnReadMachine":
                        m_iOperateCode = 42;//读终端设备号
                        break;
                }
                // The order matters: controls are locked and m_bCommStatus is set to true before
                // Start, because CommTread checks the flag on every row and stops at the first row
                // where it is false.
                this.SetControlStatus(false);
                m_frmMeterMgt.btnStop.Enabled = true;
                m_bCommStatus = true;
                // CommTread itself never touches timComm; it only restores the controls and clears
                // m_bCommStatus when it ends.
                m_frmMeterMgt.timComm.Enabled = true;
                m_clsCommTread.Start();
            }
            catch (Exception err)
            {
                // Any failure before Start unlocks the controls and clears m_bCommStatus so the
                // screen is usable again.
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.SetControlStatus(true);
                m_frmMeterMgt.btnStop.Enabled = true;
                m_bCommStatus = false;
            }
        }

        /// <summary>
        /// Sends two commands, kind 30 and then kind 43, to the machine picked in cboMachine. One
        /// CardEntity is used for both calls, so the machine address set once is carried into the
        /// second call. Either call returning false shows Message7 and stops, and both succeeding
        /// shows Message6. The form stays busy until both calls return.
        /// </summary>
        private void btnCheckTime_Click(object sender, EventArgs e)
        {
            try
            {
                CardEntity m_clsCard = new CardEntity();
                Card_Base m_clsCardBase = CardFactory.Create(19);
                // SelectedIndex -1 means no machine is chosen; Message5 is shown and nothing is
                // sent.
                if (m_frmMeterMgt.cboMachine.SelectedIndex == -1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message5").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // M_Address is looked up by the machine name shown in the combo box, with "-1" as
                // the last argument to GetFieldValue. int.Parse throws if the stored text is not
                // numeric, and the catch below shows that error.
                m_clsCard.m_iMachineAddress = int.Parse(m_clsDbOperate.GetFieldValue("Machine", "M_Address", "M_Name", "=", m_clsDbOperate.ToDbString(m_frmMeterMgt.cboMachine.Text.Trim()), "-1"));
                m_clsCard.m_iCardKind = 30;
                // OperateMeter takes the card by ref and reports success as a bool; false ends the
                // pair at the first step, so the second command is never sent after a failed first
                // one.
                if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message7").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                m_clsCard.m_iCardKind = 43;
                if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message7").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message6").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same two-step pattern as btnCheckTime_Click with the same first kind, 30, but kind 44 as
        /// the second command. On success the time fields the card carries back are shown after
        /// Message8. Either failure shows Message9.
        /// </summary>
        private void btnReadTime_Click(object sender, EventArgs e)
        {
            try
            {
                CardEntity m_clsCard = new CardEntity();
                Card_Base m_clsCardBase = CardFactory.Create(19);
                if (m_frmMeterMgt.cboMachine.SelectedIndex == -1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message5").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                m_clsCard.m_iMachineAddress = int.Parse(m_clsDbOperate.GetFieldValue("Machine", "M_Address", "M_Name", "=", m_clsDbOperate.ToDbString(m_frmMeterMgt.cboMachine.Text.Trim()), "-1"));
                m_clsCard.m_iCardKind = 30;
                if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message9").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                m_clsCard.m_iCardKind = 44;
                if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message9").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The year is prefixed with 20 and no part is zero-padded, e.g. year 24, month 3,
                // day 5, 8:07:06 gives 2024-3-5 8:7:6.
                string strDateTime = "20" + m_clsCard.m_clsTimePara.m_iYear.ToString() + "-" + m_clsCard.m_clsTimePara.m_iMonth.ToString() + "-" + m_clsCard.m_clsTimePara.m_iDay.ToString() + " " + m_clsCard.m_clsTimePara.m_iHour.ToString() + ":" + m_clsCard.m_clsTimePara.m_iMinute.ToString() + ":" + m_clsCard.m_clsTimePara.m_iSecond.ToString();
                // The Message8 text is followed directly by the formatted time with no separator.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message8").Trim() + strDateTime, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 通讯线程
        /// </summary>
        protected override void CommTread()
        {
            // Walks every row once in list order on the worker thread. For each checked row it
            // sends a machine-address step, an optional set or cancel step, then the chosen
            // command. On success it writes the readings into the row and then into Account inside
            // one transaction. Icons record the outcome: 3 while sending, 2 when skipped or a
            // device call fails, 1 after a commit, 4 after a rollback.
            try
            {
                CardEntity m_clsCard = new CardEntity();
                // These first instances are replaced at the top of every loop pass, so each row
                // starts with a clean CardEntity and its own Card_Base.
                Card_Base m_clsCardBase = CardFactory.Create(19);
                // The list is walked from the worker thread started in ToolStripMenuItem_Click, so
                // the rows, their check marks, icons and shown values are reached through the UI
                // thread.
                int iItemCount = 0;
                // The row count is read once, so rows added or removed during the run are not seen
                // by this loop.
                RunOnUi(delegate { iItemCount = m_frmMeterMgt.lstvUser.Items.Count; });
                for (int index = 0; index < iItemCount; index++)
                {
                    m_clsCard = new CardEntity();
                    m_clsCardBase = CardFactory.Create(19);
                    ListViewItem lstvItem = null;
                    bool bChecked = false;
                    // lstvItem and bChecked are taken in one UI call so both describe the same
                    // row.
                    RunOnUi(delegate { lstvItem = m_frmMeterMgt.lstvUser.Items[index]; bChecked = lstvItem.Checked; });
                    // The 12-digit text parses back to the plain number, e.g. 000000012345 gives
                    // 12345; the device address comes from the same cell's Tag. The machine lookup
                    // uses the M_Id kept in column 2's Tag, with "-1" as the last argument, and -1
                    // is tested once the row is known to be checked.
                    m_clsCard.m_iDeviceNo = long.Parse(lstvItem.SubItems[4].Text.Trim());
                    m_clsCard.m_iDeviceAddress = int.Parse(lstvItem.SubItems[4].Tag.ToString().Trim());
                    m_clsCard.m_iMachineAddress = int.Parse(m_clsDbOperate.GetFieldValue("Machine", "M_Address", "M_Id", "=", lstvItem.SubItems[2].Tag.ToString(), "-1"));
                    m_clsCard.m_iCardKind = m_iOperateCode;
                    // m_bCommStatus is checked once per row, after that row's fields are read;
                    // clearing it stops the loop before the next command is sent and goes straight
                    // to restoring the controls.
                    if (!m_bCommStatus)
                    {
                        break;
                    }
                    // Unchecked rows send nothing but still reach the one-second Sleep at the end
                    // of the pass; 10 rows with 1 checked take at least 9 seconds of pauses on top
                    // of the device time.
                    if (bChecked)
                    {
                        // A row whose set flag Tag is 1 may receive any command. A row with any
                        // other flag may only receive SetflagEqu or CancelEqu; other commands mark
                        // it with icon 2 and move on without the pause.
                        if (int.Parse(lstvItem.SubItems[3].Tag.ToString().Trim()) == 1)
                        {
                            // Icon 3 marks the row as being sent before any device call is made.
                            RunOnUi(delegate { lstvItem.ImageIndex = 3; });
                        }
                        else
                        {
                            if (m_clsCard.m_iCardKind == (int)CardCommand.SetflagEqu || m_clsCard.m_iCardKind == (int)CardCommand.CancelEqu)
                            {
                                RunOnUi(delegate { lstvItem.ImageIndex = 3; });
                            }
                            else
                            {
                                RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                                continue;
                            }
                        }
                        // The machine-address step always goes first; a row with no machine (-1)
                        // or a failed step is marked 2 and skipped.
                        m_clsCard.m_iCardKind = (int)CardCommand.MachineAddress;
                        if (m_clsCard.m_iMachineAddress == -1)
                        {
                            RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                            continue;
                        }
                        if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                        {
                            RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                            continue;
                        }
                        // The chosen command is put back after the address step overwrote
                        // m_iCardKind.
                        m_clsCard.m_iCardKind = m_iOperateCode;
                        // SetflagEqu is preceded by a SetEqu call and CancelEqu by a CancelSetEqu
                        // call. If that extra call fails the row is marked 2 and the main command
                        // is not sent.
                        if (m_clsCard.m_iCardKind == (int)CardCommand.SetflagEqu)
                        {
                            m_clsCard.m_iCardKind = (int)CardCommand.SetEqu;
                            if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                            {
                                RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                                continue;
                            }
                        }
                        if (m_clsCard.m_iCardKind == (int)CardCommand.CancelEqu)
                        {
                            m_clsCard.m_iCardKind = (int)CardCommand.CancelSetEqu;
                            if (!m_clsCardBase.OperateMeter(ref m_clsCard))
                            {
                                RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                                continue;
                            }
                        }
                        // Whatever the extra step left in m_iCardKind, the chosen command is set
                        // again before the main call.
                        m_clsCard.m_iCardKind = m_iOperateCode;
                        if (m_clsCardBase.OperateMeter(ref m_clsCard))
                        {
                            // The switch reads m_iCardKind back from the card after the by-ref
                            // call. A kind with no case here is marked 2 even though the call
                            // returned true.
                            switch (m_clsCard.m_iCardKind)
                            {
                                case (int)CardCommand.ReadInfo://终端-购方-读取所有属性
                                    // Readings are written into the row cells first, and the
                                    // database updates below read their values back from those
                                    // cells, so the two steps must stay in this order. Column 17
                                    // gets the local time as yyyy-MM-dd HH:mm:ss.
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[5].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString();
                                        lstvItem.SubItems[6].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount.ToString();
                                        lstvItem.SubItems[7].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount.ToString();
                                        lstvItem.SubItems[8].Text = Bus.Entity.AccountEntityCtr.GetFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iMotStatus).Trim();
                                        lstvItem.SubItems[8].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                                        lstvItem.SubItems[9].Text = Bus.Entity.AccountEntityCtr.OverFlatToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOverFlat).Trim();
                                        lstvItem.SubItems[9].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                                        lstvItem.SubItems[10].Text = Bus.Entity.AccountEntityCtr.UserFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iUserFlag).Trim();
                                        lstvItem.SubItems[10].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
                                        lstvItem.SubItems[11].Text = Bus.Entity.AccountEntityCtr.AlarmToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iStallStatus).Trim();
                                        lstvItem.SubItems[11].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
                                        lstvItem.SubItems[12].Text = Bus.Entity.AccountEntityCtr.ExcuteFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag).Trim();
                                        lstvItem.SubItems[12].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                                        lstvItem.SubItems[15].Text = m_clsCard.m_clsSystemPara.m_dEleLevel.ToString("F1");
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    // BeginTransaction sits outside the inner try, so if it
                                    // throws, the outer catch ends the whole run. Inside, each
                                    // UpdateRecord sets one Account column for the row whose
                                    // AC_MeterNo equals column 16's text. Commit marks the row 1;
                                    // any exception calls Rollback and marks it 4.
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_TotalAmount", lstvItem.SubItems[5].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_LeaveAmount", lstvItem.SubItems[6].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverflatAmount", lstvItem.SubItems[7].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        // Status columns are stored from the Tags, the numeric
                                        // codes, not from the display names.
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", lstvItem.SubItems[8].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverFlat", lstvItem.SubItems[9].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UserFlag", lstvItem.SubItems[10].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_StallStatus", lstvItem.SubItems[11].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OtherFlag", lstvItem.SubItems[12].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_EleLevel", lstvItem.SubItems[15].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        // The update time is converted by ToDbDateTime from the
                                        // column 17 text written just above.
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        // The success icon is set only after Commit returns.
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        // After a rollback the row cells still show the new
                                        // readings, while Account keeps its old values.
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Only the last amount in column 13 and the update time change,
                                // and Account gets the matching two columns.
                                case (int)CardCommand.ReadAmount://终端-购方-读取最后赊欠电量
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[13].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dLastAmount.ToString();
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_LastSaveAmount", lstvItem.SubItems[13].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Same pattern for the charge amount, column 14 to
                                // AC_ChargeAmount.
                                case (int)CardCommand.ReadChargeAmount://终端-购方-读取最后退费电量
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[14].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount.ToString();
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_ChargeAmount", lstvItem.SubItems[14].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Total amount only: column 5 to AC_TotalAmount.
                                case (int)CardCommand.ReadTotalAmount://终端-购方-读取总预付电量
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[5].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString();
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_TotalAmount", lstvItem.SubItems[5].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Leave amount only: column 6 to AC_LeaveAmount.
                                case (int)CardCommand.ReadLeaveAmount://终端-购方-读取剩余电量
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[6].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount.ToString();
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_LeaveAmount", lstvItem.SubItems[6].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Overflat amount only: column 7 to AC_OverflatAmount.
                                case (int)CardCommand.ReadOverflatAmount://终端-购方-读取最大透支电量
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[7].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount.ToString();
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverflatAmount", lstvItem.SubItems[7].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Level comes from m_clsSystemPara rather than the read
                                // parameters, and is rounded to one decimal before both display
                                // and storage.
                                case (int)CardCommand.ReadLevel://终端-购方-读取电平
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[15].Text = m_clsCard.m_clsSystemPara.m_dEleLevel.ToString("F1");
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_EleLevel", lstvItem.SubItems[15].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // The five status codes in columns 8 to 12 are refreshed from the
                                // reading and stored as their Tags.
                                case (int)CardCommand.ReadStatus://终端-购方-读取用电状态
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[8].Text = Bus.Entity.AccountEntityCtr.GetFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iMotStatus).Trim();
                                        lstvItem.SubItems[8].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                                        lstvItem.SubItems[9].Text = Bus.Entity.AccountEntityCtr.OverFlatToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOverFlat).Trim();
                                        lstvItem.SubItems[9].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                                        lstvItem.SubItems[10].Text = Bus.Entity.AccountEntityCtr.UserFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iUserFlag).Trim();
                                        lstvItem.SubItems[10].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
                                        lstvItem.SubItems[11].Text = Bus.Entity.AccountEntityCtr.AlarmToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iStallStatus).Trim();
                                        lstvItem.SubItems[11].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
                                        lstvItem.SubItems[12].Text = Bus.Entity.AccountEntityCtr.ExcuteFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag).Trim();
                                        lstvItem.SubItems[12].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", lstvItem.SubItems[8].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverFlat", lstvItem.SubItems[9].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UserFlag", lstvItem.SubItems[10].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_StallStatus", lstvItem.SubItems[11].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OtherFlag", lstvItem.SubItems[12].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // No reading is used here: the row is set to the fixed codes
                                // MotStatus 0 and OtherFlag 1, and the same literals are stored.
                                case (int)CardCommand.OpenValue://终端-购方-开阀（需要透支的）
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[8].Text = Bus.Entity.AccountEntityCtr.GetFlagToName(0).Trim();
                                        lstvItem.SubItems[8].Tag = 0;
                                        lstvItem.SubItems[12].Text = Bus.Entity.AccountEntityCtr.ExcuteFlagToName(1).Trim();
                                        lstvItem.SubItems[12].Tag = 1;
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", "0", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OtherFlag", "1", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // As for OpenValue, but MotStatus becomes 1; OtherFlag is again 1.
                                case (int)CardCommand.CloseValue://终端-购方-关阀（需要透支的）
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[8].Text = Bus.Entity.AccountEntityCtr.GetFlagToName(1).Trim();
                                        lstvItem.SubItems[8].Tag = 1;
                                        lstvItem.SubItems[12].Text = Bus.Entity.AccountEntityCtr.ExcuteFlagToName(1).Trim();
                                        lstvItem.SubItems[12].Tag = 1;
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", "1", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OtherFlag", "1", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Only OtherFlag changes, to 0, together with the update time.
                                case (int)CardCommand.CancelFlag://终端-购方-取消标志（只指取消子母表关联）
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[12].Text = Bus.Entity.AccountEntityCtr.ExcuteFlagToName(0).Trim();
                                        lstvItem.SubItems[12].Tag = 0;
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OtherFlag", "0", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Column 3's Tag becomes 1, which lets later runs send any command
                                // to this meter and makes ToolStripMenuItem_Click reset its icon
                                // to 0 next time.
                                case (int)CardCommand.SetflagEqu://终端-购方-写入购方设置
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[3].Text = Bus.Entity.AccountEntityCtr.SetFlagToName(1).Trim();
                                        lstvItem.SubItems[3].Tag = 1;
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_SetFlag", "1", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Tag 0 limits later runs to SetflagEqu and CancelEqu for this row
                                // and makes its icon reset to 4 before the next run.
                                case (int)CardCommand.CancelEqu://终端-购方-取消购方设置
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[3].Text = Bus.Entity.AccountEntityCtr.SetFlagToName(0).Trim();
                                        lstvItem.SubItems[3].Tag = 0;
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_SetFlag", "0", "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                // Updates the same cells and Account columns as ReadInfo, from the
                                // same reading fields.
                                case (int)CardCommand.ReadMachine:
                                    RunOnUi(delegate
                                    {
                                        lstvItem.SubItems[5].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount.ToString();
                                        lstvItem.SubItems[6].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount.ToString();
                                        lstvItem.SubItems[7].Text = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount.ToString();
                                        lstvItem.SubItems[8].Text = Bus.Entity.AccountEntityCtr.GetFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iMotStatus).Trim();
                                        lstvItem.SubItems[8].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                                        lstvItem.SubItems[9].Text = Bus.Entity.AccountEntityCtr.OverFlatToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOverFlat).Trim();
                                        lstvItem.SubItems[9].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                                        lstvItem.SubItems[10].Text = Bus.Entity.AccountEntityCtr.UserFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iUserFlag).Trim();
                                        lstvItem.SubItems[10].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iUserFlag;
                                        lstvItem.SubItems[11].Text = Bus.Entity.AccountEntityCtr.AlarmToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iStallStatus).Trim();
                                        lstvItem.SubItems[11].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
                                        lstvItem.SubItems[12].Text = Bus.Entity.AccountEntityCtr.ExcuteFlagToName(m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag).Trim();
                                        lstvItem.SubItems[12].Tag = m_clsCard.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                                        lstvItem.SubItems[15].Text = m_clsCard.m_clsSystemPara.m_dEleLevel.ToString("F1");
                                        lstvItem.SubItems[17].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    });
                                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                                    try
                                    {
                                        m_clsDbOperate.UpdateRecord("Account", "AC_TotalAmount", lstvItem.SubItems[5].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_LeaveAmount", lstvItem.SubItems[6].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverflatAmount", lstvItem.SubItems[7].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_MotStatus", lstvItem.SubItems[8].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OverFlat", lstvItem.SubItems[9].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UserFlag", lstvItem.SubItems[10].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_StallStatus", lstvItem.SubItems[11].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_OtherFlag", lstvItem.SubItems[12].Tag.ToString().Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_EleLevel", lstvItem.SubItems[15].Text.Trim(), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());
                                        m_clsDbOperate.UpdateRecord("Account", "AC_UpdateDate", m_clsDbOperate.ToDbDateTime(lstvItem.SubItems[17].Text.Trim()), "AC_MeterNo", "=", lstvItem.SubItems[16].Text.Trim());

                                        DBOper.Server.Transaction.Commit();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 1; });
                                    }
                                    catch
                                    {
                                        DBOper.Server.Transaction.Rollback();
                                        RunOnUi(delegate { lstvItem.ImageIndex = 4; });
                                    }
                                    break;
                                default:
                                    RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                                    break;
                            }
                        }
                        else
                        {
                            // A false return from the main command marks the row 2, and nothing is
                            // written to the row or Account.
                            RunOnUi(delegate { lstvItem.ImageIndex = 2; });
                        }
                    }
                    // The pause follows every row that was not skipped by continue, whether it was
                    // checked or not.
                    Thread.Sleep(1000);
                }
                // After the loop, whether it ran to the end or was stopped through m_bCommStatus,
                // the controls are unlocked on the UI thread before the flag is cleared.
                RunOnUi(delegate
                {
                    this.SetControlStatus(true);
                    m_frmMeterMgt.btnStop.Enabled = true;
                });
                m_bCommStatus = false;
            }
            catch (Exception err)
            {
                // Any exception not handled inside a case, such as a failed Tag parse or a failed
                // BeginTransaction, ends the whole run. Later rows are left untouched, and the
                // controls and flag are restored as on a normal finish.
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                RunOnUi(delegate
                {
                    this.SetControlStatus(true);
                    m_frmMeterMgt.btnStop.Enabled = true;
                });
                m_bCommStatus = false;
            }
        }
    }
}
