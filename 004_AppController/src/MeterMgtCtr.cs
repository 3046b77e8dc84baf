/*
 * A Windows Forms controller for a meter management screen and a meter definition dialog, kept
 * abstract so that subclasses supply the list filling, the communication worker and the shared
 * command handler. The constructor builds both forms once, loads their captions from an INI file
 * and wires every event. On load the area tree is built from the database, and selecting a node
 * fills the list for that area and all areas below it. The flag m_bCommStatus is shared state: it
 * blocks row editing, drives the blinking tray icon and is cleared by Stop. Activating a row opens
 * the definition dialog for that user, saves the device number and machine to the account, then
 * copies both back into the row.
 */
using System;
using System.Collections;
using App.View;
using Bus.Public;
using Brametia.Files;
using Brametia.DBServer;
using Bus.Customer;
using Bus.Entity;
using System.Windows.Forms;
using System.Data.Common;

namespace App.Controller
{
    public abstract class MeterMgtCtr:FormCtr
    {
        protected frmMeterMgt m_frmMeterMgt;
        protected frmMeterDefMgt m_frmMeterDefMgt;
        protected IniFile m_clsIniFile;
        protected DbOperate m_clsDbOperate;
        /// <summary>
        /// Cleared here and by btnStop_Click; while it is true, activating a row does nothing and
        /// timComm keeps blinking the tray icon.
        /// </summary>
        protected bool m_bCommStatus;
        protected System.Threading.Thread m_clsCommTread;
        /// <summary>
        /// Only btnReturn_Click sets this; FormClosing checks it to choose between hiding to the
        /// tray and really closing.
        /// </summary>
        protected bool m_bClose;
        protected int m_iOperateCode;
        /// <summary>
        /// The user id of the last activated row; the dialog's load query and the OK updates both
        /// filter on it.
        /// </summary>
        protected long m_iCurUserNo;
        /// <summary>
        /// m_sCurMachineName and m_sCurDeviceNo carry the dialog's values back to
        /// lstvUser_ItemActivate, which writes them into the row.
        /// </summary>
        protected string m_sCurMachineName;
        protected string m_sCurDeviceNo;
        /// <summary>
        /// Sub-item index of the device number column in lstvUser; protected so a subclass with a
        /// different column layout can move it.
        /// </summary>
        protected int m_iDeviceNoColumn = 3;

        public frmMeterMgt MeterMgtForm
        {
            get { return m_frmMeterMgt; }
        }
        public MeterMgtCtr()
        {
            m_bCommStatus = false;
            m_bClose = false;
            m_iOperateCode = 0;
            // Both forms are created once and reused; the dialog is reopened with ShowDialog,
            // which leaves the form undisposed when it closes.
            m_frmMeterMgt = new frmMeterMgt();
            m_frmMeterDefMgt = new frmMeterDefMgt();
            // Turns off the cross-thread check for every control in the process. The CommTread
            // workers reach the form through Invoke all the same.
            Control.CheckForIllegalCrossThreadCalls = false;
            FormCtr.LoadSpecialEfficacy(m_frmMeterMgt);
            FormCtr.LoadSpecialEfficacy(m_frmMeterDefMgt);
            m_sCurMachineName = "";

            // Every caption in IntiFormView and SetFormView is read from this INI file in the
            // application directory.
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            m_frmMeterMgt.Load += new EventHandler(m_frmUserMgt_Load);
            m_frmMeterMgt.btnExit.Click += new EventHandler(btnReturn_Click);
            m_frmMeterMgt.lstvUser.ItemActivate += new EventHandler(lstvUser_ItemActivate);
            m_frmMeterMgt.btnQuery.Click += new EventHandler(btnQuery_Click);
            m_frmMeterMgt.trevArea.AfterSelect += new TreeViewEventHandler(trevArea_AfterSelect);
            m_frmMeterMgt.cboField.SelectedIndexChanged += new EventHandler(cboField_SelectedIndexChanged);
            m_frmMeterMgt.chkSelect.CheckStateChanged += new EventHandler(chkSelect_CheckStateChanged);
            // Most command buttons share one abstract handler, so the subclass has to tell them
            // apart by sender.
            m_frmMeterMgt.btnReadAmount.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadChargeAmount.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadTotalAmount.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadLeaveAmount.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadOverflatAmount.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadValue.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadStatus.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnStop.Click += new EventHandler(btnStop_Click);
            m_frmMeterMgt.btnReadInfo.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.FormClosing += new FormClosingEventHandler(m_frmMeterMgt_FormClosing);
            m_frmMeterMgt.nicoMeterMgt.DoubleClick += new EventHandler(nicoMeterMgt_DoubleClick);
            m_frmMeterMgt.timComm.Tick += new EventHandler(timComm_Tick);
            m_frmMeterMgt.btnCloseValue.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnOpenValue.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnCancelFlag.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnAddNode.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnDeleteNode.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterMgt.btnReadMachine.Click += new EventHandler(ToolStripMenuItem_Click);
            m_frmMeterDefMgt.Load += new EventHandler(m_frmMeterDefMgt_Load);
            m_frmMeterDefMgt.btnCancel.Click += new EventHandler(btnCancel_Click);
            m_frmMeterDefMgt.btnOk.Click += new EventHandler(btnOk_Click);
        }
        /// <summary>
        /// The parameterless overload serves the query button and the search-field change; the int
        /// overload is called once per area node and has to append rather than replace, because
        /// trevArea_AfterSelect clears the list only once before the walk.
        /// </summary>
        protected abstract void FillListView();
        protected abstract void FillListView(int iAreaId);
        protected virtual void SetFormView()
        {
            m_frmMeterMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmMeterMgt", "FindByName").Trim());
            m_frmMeterMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmMeterMgt", "FindByAddress").Trim());
            // Index 0 is search by name, index 1 by address. Moving from -1 to 0 raises
            // SelectedIndexChanged, so FillListView() already runs here, before the tree exists.
            m_frmMeterMgt.cboField.SelectedIndex = 0;

            m_frmMeterMgt.cboMachine.Items.Clear();
            // Machine names go in M_Id order, so a combo index follows that order rather than the
            // id itself.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Machine",
                                            "Order by M_Id")) 
            {
                while (dr.Read())
                {
                    m_frmMeterMgt.cboMachine.Items.Add(dr["M_Name"].ToString().Trim());
                }
            }
        }
        protected virtual void IntiFormView()
        {
            // The form title is the only caption read with a third argument.
            m_frmMeterMgt.Text = m_clsIniFile.ReadFile("frmMeterMgt", "frmMeterMgt", "Load error!").Trim();
            m_frmMeterMgt.btnReadMeter.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadMeter").Trim();
            m_frmMeterMgt.btnReadInfo.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadInfo").Trim();
            m_frmMeterMgt.btnExit.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnExit").Trim();
            m_frmMeterMgt.btnReadAmount.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadAmount").Trim();
            m_frmMeterMgt.btnReadChargeAmount.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadChargeAmount").Trim();
            m_frmMeterMgt.btnReadTotalAmount.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadTotalAmount").Trim();
            // The INI key here is btnLeaveAmount, not the control's name, so the resource file
            // must use that key.
            m_frmMeterMgt.btnReadLeaveAmount.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnLeaveAmount").Trim();
            m_frmMeterMgt.btnReadOverflatAmount.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadOverflatAmount").Trim();
            m_frmMeterMgt.btnReadValue.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadValue").Trim();
            m_frmMeterMgt.btnReadStatus.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadStatus").Trim();
            m_frmMeterMgt.btnStop.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnStop").Trim();
            m_frmMeterMgt.btnQuery.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnQuery").Trim();
            m_frmMeterMgt.lblField.Text = m_clsIniFile.ReadFile("frmMeterMgt", "lblField").Trim();
            m_frmMeterMgt.lblValue.Text = m_clsIniFile.ReadFile("frmMeterMgt", "lblValue").Trim();
            m_frmMeterMgt.chkSelect.Text = m_clsIniFile.ReadFile("frmMeterMgt", "chkSelect").Trim();
            // The tray icon text reuses the form title's key.
            m_frmMeterMgt.nicoMeterMgt.Text = m_clsIniFile.ReadFile("frmMeterMgt", "frmMeterMgt").Trim();
            m_frmMeterMgt.btnValueCtr.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnValueCtr").Trim();
            m_frmMeterMgt.btnCloseValue.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnCloseValue").Trim();
            m_frmMeterMgt.btnOpenValue.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnOpenValue").Trim();
            m_frmMeterMgt.btnCancelFlag.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnCancelFlag").Trim();
            m_frmMeterMgt.btnMachineOper.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnMachineOper").Trim();
            m_frmMeterMgt.btnAddNode.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnAddNode").Trim();
            m_frmMeterMgt.btnDeleteNode.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnDeleteNode").Trim();
            m_frmMeterMgt.btnReadMachine.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadMachine").Trim();
            m_frmMeterMgt.btnCheckTime.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnCheckTime").Trim();
            m_frmMeterMgt.btnReadTime.Text = m_clsIniFile.ReadFile("frmMeterMgt", "btnReadTime").Trim();
        }
        /// <summary>
        /// 在界面线程上执行
        /// </summary>
        /// <param name="iMethod"></param>
        protected void RunOnUi(MethodInvoker iMethod)
        {
            // Invoke blocks the calling thread until the delegate has finished on the UI thread;
            // on the UI thread itself the delegate runs directly.
            if (m_frmMeterMgt.InvokeRequired)
                m_frmMeterMgt.Invoke(iMethod);
            else
                iMethod();
        }
        /// <summary>
        /// Passing false locks the screen for a communication run and shows Stop; passing true
        /// unlocks it and hides Stop again.
        /// </summary>
        protected virtual void SetControlStatus(bool bStatus)
        {
            m_frmMeterMgt.btnReadMeter.Enabled = bStatus;
            m_frmMeterMgt.btnReadMeter.Enabled = bStatus;
            m_frmMeterMgt.trevArea.Enabled = bStatus;
            m_frmMeterMgt.txtValue.Enabled = bStatus;
            m_frmMeterMgt.cboField.Enabled = bStatus;
            m_frmMeterMgt.chkSelect.Enabled = bStatus;
            m_frmMeterMgt.btnValueCtr.Enabled = bStatus;
            m_frmMeterMgt.btnStop.Visible= !bStatus;
            m_frmMeterMgt.btnMachineOper.Enabled = bStatus;
            m_frmMeterMgt.btnExit.Enabled= bStatus;
            m_frmMeterMgt.txtPort.Enabled = bStatus;
            m_frmMeterMgt.txtIPAddress.Enabled= bStatus;
            m_frmMeterMgt.btnQuery.Enabled = bStatus;

        }
        protected abstract void CommTread();
        /// <summary>
        /// Pre-order walk: for root 1 with children 2 and 3, where 2 has child 4, the calls are
        /// FillListView(1), (2), (4), (3). Each node's Tag must hold a boxed int, as FillTreeView
        /// and AddChildren set it, or the cast throws.
        /// </summary>
        protected void BrowseTreeView(TreeNode tnRoot)
        {
            FillListView((int)tnRoot.Tag);

            for (int i = 0; i < tnRoot.Nodes.Count; i++)
            {
                TreeNode tnNode = tnRoot.Nodes[i];
                BrowseTreeView(tnNode);
            }
        }
        /// <summary>
        /// Rebuilds the area tree from scratch. The first row read becomes the only root, so an
        /// empty Area table throws at AreaList[0]; the load handler catches that and shows the
        /// message.
        /// </summary>
        protected void FillTreeView()
        {
            m_frmMeterMgt.trevArea.Nodes.Clear();

            using (DbDataReader dr = m_clsDbOperate.GetRecord("Area",
                                            "A_Id"))
            {
                AreaEntity clsAreaEntity;
                ArrayList AreaList = new ArrayList();
                while (dr.Read())
                {
                    clsAreaEntity = new AreaEntity();
                    // The casts need int columns; a null A_Parent or A_Id value makes the cast
                    // throw.
                    clsAreaEntity.Id = (int)dr["A_Id"];
                    clsAreaEntity.Name = dr["A_Name"].ToString().Trim();
                    clsAreaEntity.Parent = (int)dr["A_Parent"];
                    AreaList.Add(clsAreaEntity);
                }

                clsAreaEntity = (AreaEntity)AreaList[0];

                TreeNode tnRoot = new TreeNode(clsAreaEntity.Name);
                tnRoot.Tag = clsAreaEntity.Id;
                AddChildren(tnRoot, clsAreaEntity, AreaList);
                m_frmMeterMgt.trevArea.Nodes.Add(tnRoot);
                tnRoot.ExpandAll();
                // Setting the selection raises AfterSelect, which fills the list for the whole
                // tree.
                m_frmMeterMgt.trevArea.SelectedNode = tnRoot;
            }          
            
        }

        /// <summary>
        /// Recursively attaches every row whose Parent equals the given area's Id, scanning from
        /// index 1 because row 0 is the root. For rows (1,root,0), (2,A,1), (3,B,2) the result is
        /// root &gt; A &gt; B. Rows whose parent chain does not reach the root are left out, and
        /// parent links must form a tree, since a loop would recurse without end.
        /// </summary>
        protected void AddChildren(TreeNode tnParent, AreaEntity clsAreaEntity, ArrayList AreaList)
        {
            for (int i = 1; i < AreaList.Count; i++)
            {
                AreaEntity clsAreaEntityTmp = (AreaEntity)AreaList[i];
                if (clsAreaEntityTmp.Parent == clsAreaEntity.Id)
                {
                    TreeNode tnNode = new TreeNode(clsAreaEntityTmp.Name);
                    tnNode.Tag = clsAreaEntityTmp.Id;
                    tnParent.Nodes.Add(tnNode);
                    AddChildren(tnNode, clsAreaEntityTmp, AreaList);
                }
            }
        }
        /// <summary>
        /// Captions come first, then search fields and machines, then the tree. An exception stops
        /// the remaining steps and is only shown in a message box.
        /// </summary>
        protected void m_frmUserMgt_Load(object sender, EventArgs e)
        {
            try
            {
                IntiFormView();
                SetFormView();
                FillTreeView();

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected void m_frmMeterMgt_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close not started by Exit, including the title-bar button, just hides the form
            // to the tray.
            if (!m_bClose)
            {
                e.Cancel = true;
                m_frmMeterMgt.Hide();
                m_frmMeterMgt.nicoMeterMgt.Icon = m_frmMeterMgt.nicoComm2.Icon;
                m_frmMeterMgt.nicoMeterMgt.Visible = true;
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Restores the form from the tray and hides the tray icon.
        /// </summary>
        protected void nicoMeterMgt_DoubleClick(object sender, EventArgs e)
        {
            m_frmMeterMgt.Show();
            m_frmMeterMgt.nicoMeterMgt.Icon = m_frmMeterMgt.nicoComm2.Icon;
            m_frmMeterMgt.nicoMeterMgt.Visible = false;
        }
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            m_bClose = true;
            m_frmMeterMgt.Close();
        }
        /// <summary>
        /// Each tick swaps the tray icon between nicoComm1 and nicoComm2 by toggling Tag between 0
        /// and 1. Tag must be set before the first tick, since ToString is called on it. When
        /// m_bCommStatus is false the timer is disabled, but the toggle below still runs on that
        /// same tick.
        /// </summary>
        protected void timComm_Tick(object sender, EventArgs e)
        {
            if (!m_bCommStatus)
            {
                m_frmMeterMgt.nicoMeterMgt.Icon = m_frmMeterMgt.nicoComm2.Icon;
                m_frmMeterMgt.timComm.Enabled = false;
            }
            if (m_frmMeterMgt.timComm.Tag.ToString() == "0")
            {
                m_frmMeterMgt.timComm.Tag = 1;
                m_frmMeterMgt.nicoMeterMgt.Icon = m_frmMeterMgt.nicoComm2.Icon;
            }
            else
            {
                m_frmMeterMgt.timComm.Tag = 0;
                m_frmMeterMgt.nicoMeterMgt.Icon = m_frmMeterMgt.nicoComm1.Icon;
            }
         }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                FillListView();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                FillListView();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears the search text and the list, then fills the list for the selected node and all
        /// its descendants.
        /// </summary>
        protected void trevArea_AfterSelect(object sender, EventArgs e)
        {
            try
            {
                if (m_frmMeterMgt.trevArea.SelectedNode == null)
                    return;

                m_frmMeterMgt.txtValue.Text = "";
                m_frmMeterMgt.lstvUser.Items.Clear();
                BrowseTreeView(m_frmMeterMgt.trevArea.SelectedNode);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the "select all" check state to every row currently in the list.
        /// </summary>
        protected void chkSelect_CheckStateChanged(object sender, EventArgs e)
        {
            for (int iIndex = 0; iIndex < m_frmMeterMgt.lstvUser.Items.Count; iIndex++)
            {
                m_frmMeterMgt.lstvUser.Items[iIndex].Checked = m_frmMeterMgt.chkSelect.Checked;
            }

        }

        protected abstract void ToolStripMenuItem_Click(object sender, EventArgs e);
        /// <summary>
        /// Stopping only clears the flag and disables the button; the communication loop has to
        /// notice m_bCommStatus itself, and nothing here ends the thread.
        /// </summary>
        protected void btnStop_Click(object sender, EventArgs e)
        {
            m_frmMeterMgt.btnStop.Enabled = false;
            m_bCommStatus = false;
        }
        /// <summary>
        /// Reloads the machine names on every opening, then looks up the current user's account
        /// through joins: U_AreaId=A_Id, U_Id=AC_UserId, AC_MachineId=M_Id, U_Id equal to
        /// m_iCurUserNo and AC_Enabled=1. Only the first row is used. With no match, the text boxes
        /// and m_sCur* fields keep the previous user's values.
        /// </summary>
        protected void m_frmMeterDefMgt_Load(object sender, EventArgs e)
        {
            try
            {
                m_frmMeterDefMgt.cboMachineName.Items.Clear();
                using (DbDataReader dr = m_clsDbOperate.GetRecord("Machine",
                                                "order by M_Id"))
                {
                    while (dr.Read())
                    {
                        m_frmMeterDefMgt.cboMachineName.Items.Add(dr["M_Name"].ToString().Trim());
                    }
                }
                using (DbDataReader dr = m_clsDbOperate.GetRecord(new string[] { "Area", "UserInfo", "Account", "Machine" },
                                                                                            new string[] { "*" },
                                                                                            new string[] { "U_AreaId", "U_Id", "AC_MachineId", "U_Id", "AC_Enabled" },
                                                                                            new string[] { "=", "=", "=", "=", "=" },
                                                                                            new string[] { "A_Id", "AC_UserId", "M_Id", m_iCurUserNo.ToString(), "1" },
                                                                                            new string[] { "and", "and", "and", "and", "" },
                                                                                             "order by U_Id"))
                {
                    if (dr.Read())
                    {
                        string sMachineName = dr["M_Name"].ToString().Trim();
                        // IndexOf returns -1 when the stored machine name is not in the list,
                        // which leaves the combo with no selection.
                        m_frmMeterDefMgt.cboMachineName.SelectedIndex = m_frmMeterDefMgt.cboMachineName.Items.IndexOf(sMachineName.Trim());
                        m_frmMeterDefMgt.txtArea.Text = dr["A_Name"].ToString().Trim();
                        m_frmMeterDefMgt.txtUserId.Text = dr["U_Id"].ToString().Trim();
                        m_frmMeterDefMgt.txtName.Text = dr["U_Name"].ToString().Trim();
                        m_frmMeterDefMgt.txtAddress.Text = dr["U_Address"].ToString().Trim();
                        m_frmMeterDefMgt.txtPhone.Text = dr["U_Phone"].ToString().Trim();
                        // The long round trip drops leading zeros, so "000123" shows as "123"; a
                        // non-numeric value throws into the catch below.
                        m_frmMeterDefMgt.txtDeviceNo.Text = long.Parse(dr["AC_DeviceNo"].ToString()).ToString();
                        m_sCurDeviceNo = m_frmMeterDefMgt.txtDeviceNo.Text;
                        m_sCurMachineName = m_frmMeterDefMgt.cboMachineName.Text.Trim();
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            m_frmMeterDefMgt.Close();
        }
        /// <summary>
        /// The device number only has to parse as a long, so "12a" is rejected while "-5" passes.
        /// The two columns are then written by separate updates keyed on AC_UserId.
        /// </summary>
        protected void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                long.Parse(m_frmMeterDefMgt.txtDeviceNo.Text);
            }
            catch
            {
                MessageBox.Show("设备号输入不合法!");
                return;
            }
            m_sCurDeviceNo = m_frmMeterDefMgt.txtDeviceNo.Text;
            m_sCurMachineName = m_frmMeterDefMgt.cboMachineName.Text.Trim();
            int iMachineId = MachineEntityCtr.NameToId(m_sCurMachineName.Trim());
            m_clsDbOperate.UpdateRecord("Account", "AC_DeviceNo", m_sCurDeviceNo.Trim(), "AC_UserId", "=", m_iCurUserNo.ToString());
            m_clsDbOperate.UpdateRecord("Account", "AC_MachineId", iMachineId.ToString().Trim(), "AC_UserId", "=", m_iCurUserNo.ToString());
            m_frmMeterDefMgt.Close();
        }

        /// <summary>
        /// Ignored while communication runs. The selected row's Tag must hold the user id as text
        /// that parses as an int.
        /// </summary>
        private void lstvUser_ItemActivate(object sender, EventArgs e)
        {
            if (m_bCommStatus)
                return;
            try
            {
                m_iCurUserNo = int.Parse(m_frmMeterMgt.lstvUser.SelectedItems[0].Tag.ToString());
                m_frmMeterDefMgt.ShowDialog();
                // Column 2 holds the machine (its id in the Tag), m_iDeviceNoColumn the device number.
                // If the dialog is cancelled, the fields keep the values loaded from the database, so
                // the row still shows the stored assignment.
                m_frmMeterMgt.lstvUser.SelectedItems[0].SubItems[2].Text = m_sCurMachineName.Trim();
                m_frmMeterMgt.lstvUser.SelectedItems[0].SubItems[2].Tag = MachineEntityCtr.NameToId(m_sCurMachineName.Trim());
                m_frmMeterMgt.lstvUser.SelectedItems[0].SubItems[m_iDeviceNoColumn].Text = m_sCurDeviceNo.Trim();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
           
        }
    }
}
