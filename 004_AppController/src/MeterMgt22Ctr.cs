/*
 * Lists users whose account has AK_MeterId 4 or 22, with the account enabled, and runs meter
 * commands for the checked rows over TCP. SetFormView builds 16 columns in a fixed order, and
 * FillListView fills one row per account with empty reading cells. A menu click picks an operation
 * code, raises m_bCommStatus and starts CommTread on a new thread. The worker visits every row,
 * sends each checked row's machine address on a fresh connection, calls OperateMeter and writes
 * the result into fixed sub-item positions on the UI thread. The three methods must agree on the
 * column order, because CommTread addresses cells by index.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;
using System.Threading;
using System.Net.Sockets;
using System.Net;

using Brametia.DBServer;
using Brametia.Communications;
using Brametia.Files;

using App.View;
using Bus.Public;
using Bus.Entity;


namespace App.Controller
{
    /// <summary>
    /// 
    /// </summary>
    public sealed class MeterMgt22Ctr : MeterMgtCtr
    {
        /// <summary>
        /// Holds the server IP and port between sessions. It is read by SetFormView and written by
        /// ToolStripMenuItem_Click, so it must be set before either runs.
        /// </summary>
        private IniFile m_clsSysFile;                              //系统文件

        /// <summary>
        /// 
        /// </summary>
        public MeterMgt22Ctr()
        {
            //初始化系统文件
            m_clsSysFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
        }

        /// <summary>
        /// 添加listview的列头，初始化菜单状态
        /// </summary>
        protected override void SetFormView()
        {
            // The base setup runs first. Clear then drops every column and item, so the list is
            // rebuilt with this subclass's 16 columns.
            base.SetFormView();
            //初始化ListView的信息
            m_frmMeterMgt.lstvUser.Clear();
            // Column order sets the sub-item indices used elsewhere: 0 name, 1 address, 2 machine,
            // 3 device number, 4 to 9 readings, 10 to 13 account and valve data, 14 meter number,
            // 15 update time.
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim(), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim(), 150);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MachineId").Trim(), 120);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim(), 120);
            // A width of 0 keeps a column hidden while still giving it an index. Here index 4 is
            // written by a read but not shown.
            m_frmMeterMgt.lstvUser.Columns.Add("累积冷量", 0);
            m_frmMeterMgt.lstvUser.Columns.Add("累积热量", 120);
            m_frmMeterMgt.lstvUser.Columns.Add("累积流量", 120);
            m_frmMeterMgt.lstvUser.Columns.Add("进水温度", 120);
            m_frmMeterMgt.lstvUser.Columns.Add("回水温度", 120);
            m_frmMeterMgt.lstvUser.Columns.Add("瞬时流速", 120);
            // Indices 10 to 13 are hidden as well, though a CheckTime command fills them.
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim(), 0);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_EndDate1").Trim(), 0);
            m_frmMeterMgt.lstvUser.Columns.Add("阀门时钟", 0);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 0);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 120);
            m_frmMeterMgt.lstvUser.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_UpdateDate").Trim(), 150);
            //设置按钮状态
            m_frmMeterMgt.btnReadLeaveAmount.Visible = false;
            // Hides buttons that this meter type does not use, so only the menu commands handled
            // in ToolStripMenuItem_Click remain.
            m_frmMeterMgt.btnReadAmount.Visible = false;
            m_frmMeterMgt.btnReadMachine.Visible = false;
            m_frmMeterMgt.btnReadValue.Visible = false;
            m_frmMeterMgt.btnReadStatus.Visible = false;
            m_frmMeterMgt.btnReadOverflatAmount.Visible = false;
            m_frmMeterMgt.btnReadChargeAmount.Visible = false;
            m_frmMeterMgt.btnMachineOper.Visible = false;
            m_frmMeterMgt.btnReadAmount.Visible = false;
            m_frmMeterMgt.lblMachine.Visible = false;
            m_frmMeterMgt.cboMachine.Visible = false;
            m_frmMeterMgt.btnReadTotalAmount.Visible = false;
            m_frmMeterMgt.chkSelect.Checked = true;
            m_frmMeterMgt.txtIPAddress.Text = m_clsSysFile.ReadFile("ServerPara", "IPAddress", "127.0.0.1").Trim();
            m_frmMeterMgt.txtPort.Text = m_clsSysFile.ReadFile("ServerPara", "Port", "7272").Trim();
        }

        /// <summary>
        /// 根据条件填写登记来的ListView列表
        /// </summary>
        protected override void FillListView()
        {
            //清空列表
            m_frmMeterMgt.lstvUser.Items.Clear();
            // Non-empty search text filters across all areas. Empty text falls back to the node
            // selected in the area tree.
            if (m_frmMeterMgt.txtValue.Text.Trim().Length > 0)
            {
                string sField;
                // Index 0 searches by user name, and any other index searches by user address.
                if (m_frmMeterMgt.cboField.SelectedIndex == 0)
                    sField = "U_Name";
                else
                    sField = "U_Address";
                // The where arrays are parallel: the i-th field, operation, value and connector
                // form one term. Most values are column names, so those terms join the six tables.
                string[] sTableList = { "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
                string[] sSelectList = { "*" };
                string[] sWhereField = { "U_AreaId", sField, "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
                // The search text is wrapped in % and passed through ToDbString before it goes
                // into the like term. For example, "12" matches any name or address containing
                // "12".
                string[] sWhereString = { "A_Id", m_clsDbOperate.ToDbString("%" + m_frmMeterMgt.txtValue.Text.Trim() + "%"), "U_Id", "P_Id", "AK_Id", "(4, 22)", "1", "AC_MachineId" };
                // The last connector is empty because no term follows it.
                string[] sConditions = { "and", "and", "and", "and", "and", "and", "and", "" };
                string[] sOperation = { "=", "like", "=", "=", "=", "in", "=", "=" };
                // Rows come back ordered by user id, so the list order is stable between fills.
                string sOrderField = "order by U_Id";
                using (DbDataReader iReader = m_clsDbOperate.GetRecord(sTableList, sSelectList, sWhereField, sOperation, sWhereString, sConditions, sOrderField))
                {
                    while (iReader.Read())
                    {
                        ListViewItem lvwList = new ListViewItem();
                        // The item text is the user name, and the item tag holds the user id as a
                        // string.
                        lvwList = m_frmMeterMgt.lstvUser.Items.Add(iReader["U_Name"].ToString().Trim());
                        lvwList.ImageIndex = 0;
                        lvwList.Tag = iReader["U_Id"].ToString();
                        lvwList.SubItems.Add(iReader["U_Address"].ToString().Trim());
                        // The machine cell shows M_Name and carries M_Id as its tag.
                        lvwList.SubItems.Add(iReader["M_Name"].ToString().Trim()).Tag = (int)iReader["M_Id"];
                        // The device number is zero-padded to 12 digits, so 1234 shows as
                        // "000000001234". CommTread parses this text back with Int64.Parse. The
                        // cell tag holds AC_DeviceAddress.
                        lvwList.SubItems.Add(Int64.Parse(iReader["AC_DeviceNo"].ToString()).ToString("D12")).Tag = (int)iReader["AC_DeviceAddress"];
                        // Ten empty cells hold indices 4 to 13 until a command fills them.
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        lvwList.SubItems.Add("");
                        // The meter number is padded to 8 digits, so 56 shows as "00000056".
                        lvwList.SubItems.Add(((int)iReader["AC_MeterNo"]).ToString("D8"));
                        lvwList.SubItems.Add(iReader["AC_UpdateDate"].ToString().Trim());
                        // New rows start checked, so a command covers every listed meter unless
                        // the user unticks some.
                        lvwList.Checked = true;
                    }
                }
            }
            else
            {
                // With no search text and no selected node, the list stays empty after the Clear
                // above.
                if (m_frmMeterMgt.trevArea.SelectedNode == null)
                    return;
                // BrowseTreeView fills the list for the selected node.
                BrowseTreeView(m_frmMeterMgt.trevArea.SelectedNode);
            }
        }

        /// <summary>
        /// 添加treeview节点的listview
        /// </summary>
        /// <param name="iAreaId"></param>
        protected override void FillListView(int iAreaId)
        {
            //查找数据库
            string[] sTableList = { "UserInfo", "Area", "Account", "Price", "AccountKind", "Machine" };
            string[] sSelectList = { "*" };
            string[] sWhereField = { "U_AreaId", "A_Id", "AC_UserId", "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "M_Id" };
            // Same query as the search path, except the area must equal iAreaId instead of
            // matching a name or address.
            string[] sWhereString = { "A_Id", iAreaId.ToString(), "U_Id", "P_Id", "AK_Id", "(4, 22)", "1", "AC_MachineId" };
            string[] sConditions = { "and", "and", "and", "and", "and", "and", "and", "" };
            string[] sOperation = { "=", "=", "=", "=", "=", "in", "=", "=" };
            string sOrderField = "order by U_Id";
            // Rows are appended without clearing, so the caller decides whether the list is
            // emptied first.
            using (DbDataReader iReader = m_clsDbOperate.GetRecord(sTableList, sSelectList, sWhereField, sOperation, sWhereString, sConditions, sOrderField))
            {
                while (iReader.Read())
                {
                    ListViewItem lvwList = new ListViewItem();
                    lvwList = m_frmMeterMgt.lstvUser.Items.Add(iReader["U_Name"].ToString().Trim());
                    lvwList.ImageIndex = 0;
                    lvwList.Tag = iReader["U_Id"].ToString();
                    lvwList.SubItems.Add(iReader["U_Address"].ToString().Trim());
                    lvwList.SubItems.Add(iReader["M_Name"].ToString().Trim()).Tag = (int)iReader["M_Id"];
                    lvwList.SubItems.Add(Int64.Parse(iReader["AC_DeviceNo"].ToString()).ToString("D12")).Tag = (int)iReader["AC_DeviceAddress"];
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add("");
                    lvwList.SubItems.Add(((int)iReader["AC_MeterNo"]).ToString("D8"));
                    lvwList.SubItems.Add(iReader["AC_UpdateDate"].ToString().Trim());
                    lvwList.Checked = true;
                }
            }
        }

        /// <summary>
        /// 包括单表的所有操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            //创建通信线程
            m_clsCommTread = new Thread(CommTread);
            // Counts checked rows. With none checked, no thread is started.
            int iCount = 0;
            //定义一个MenuItem类的实例iMenuItem
            ToolStripMenuItem toolMenu = new ToolStripMenuItem();
            //初始化toolMenu
            toolMenu = (ToolStripMenuItem)sender;

            //检查IP地址
            try
            {
                IPAddress iIPAddress = IPAddress.Parse(m_frmMeterMgt.txtIPAddress.Text);
            }
            catch
            {
                MessageBox.Show("IP地址输入不正确");
            }
            //检查端口号
            try
            {
                int iPort = Int32.Parse(m_frmMeterMgt.txtPort.Text);
            }
            catch
            {
                MessageBox.Show("端口号输入不正确");
            }

            try
            {
                for (int i = 0; i < m_frmMeterMgt.lstvUser.Items.Count; i++)
                {
                    //定义一个ListViewItem类的实例iListViewItem
                    ListViewItem iListViewItem = m_frmMeterMgt.lstvUser.Items[i];
                    //检查选中状态, 选择表端和操作命
                    if (m_frmMeterMgt.lstvUser.Items[i].Checked)
                        iCount = iCount + 1;
                }

                if (iCount <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMeterMgt", "Message3").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Maps the menu item's Name to the code the worker reads. An unlisted name leaves
                // m_iOperateCode at its previous value.
                switch (toolMenu.Name)
                {
                    case "btnReadInfo":
                        //对普通表上次数据
                        m_iOperateCode = 0;
                        break;
                    case "btnOpenValue":
                        //对普通表操作开阀
                        m_iOperateCode = 2;
                        break;
                    case "btnCloseValue":
                        //对普通表操作关阀
                        m_iOperateCode = 3;
                        break;
                    case "btnCancelFlag":
                        //对普通表操作解除强制阀
                        m_iOperateCode = 4;
                        break;
                    case "btnReadStatus":
                        //对普通表上传阀门状态
                        m_iOperateCode = 5;
                        break;
                    case "btnReadValue":
                        //对普通表校时
                        m_iOperateCode = 6;
                        break;
                }

                //设控件状态
                SetControlStatus(false);
                // Most controls are disabled while the worker runs, but Stop stays enabled.
                m_frmMeterMgt.btnStop.Enabled = true;

                // The flag must be true before Start: the worker checks it before each row and
                // each attempt and stops when it is false.
                m_bCommStatus = true;
                //开始计时
                m_frmMeterMgt.timComm.Enabled = true;
                //开始线程
                m_clsCommTread.Start();

                //保存系统配置文件
                m_clsSysFile.WirteFile("ServerPara", "IPAddress", m_frmMeterMgt.txtIPAddress.Text);
                // Typed values are saved only after the thread has started. An exception before
                // this point leaves the saved settings unchanged.
                m_clsSysFile.WirteFile("ServerPara", "Port", m_frmMeterMgt.txtPort.Text);
            }
            catch (Exception ex)
            {
                //错误提示
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                //设控件状态
                SetControlStatus(true);
                // On failure the controls come back and the flag is cleared, so any later check in
                // the worker sees a stop.
                m_frmMeterMgt.btnStop.Enabled = true;
                m_bCommStatus = false;
            }
        }

        /// <summary>
        /// 通信进程
        /// </summary>
        protected override void CommTread()
        {
            try
            {
                // This runs on a worker thread and reaches the ListView and text boxes only through
                // the UI thread. Each row gets its own TCP connection, closed in finally, or at once
                // if the connect or send fails.
                int iItemCount = 0;
                // Row count, IP and port are copied once at the start. Later edits to the boxes do
                // not affect this run.
                string sIPAddress = "";
                string sPort = "";
                // The locals set inside the delegate are read afterwards, so this relies on
                // RunOnUi running the delegate before it returns.
                RunOnUi(delegate
                {
                    iItemCount = m_frmMeterMgt.lstvUser.Items.Count;
                    sIPAddress = m_frmMeterMgt.txtIPAddress.Text;
                    sPort = m_frmMeterMgt.txtPort.Text;
                });
                // Every row is visited, checked or not. Only checked rows are contacted.
                for (int i = 0; i < iItemCount; i++)
                {
                    //定义远传接口
                    //创建TCP客户连接
                    TcpClient iTcpClient = new TcpClient();
                    //定义表端数据的操作类
                    MeterCommEntity iMeterCommEntity = new MeterCommEntity();

                    ListViewItem iListViewItem = null;
                    string sDeviceNo = "";
                    bool bChecked = false;
                    RunOnUi(delegate
                    {
                        iListViewItem = m_frmMeterMgt.lstvUser.Items[i];
                        // Sub-item 3 is the zero-padded device number written by FillListView.
                        sDeviceNo = iListViewItem.SubItems[3].Text.Trim();
                        bChecked = iListViewItem.Checked;
                    });

                    //装入相应的属性值
                    iMeterCommEntity.MeterNo = Int64.Parse(sDeviceNo);//表端地址
                    iMeterCommEntity.CommKind = CommKind.TcpComm;  //远传

                    // These steps run for every row, checked or not. A parse or lookup exception
                    // on any row jumps to the outer catch and ends the whole run.
                    string[] sTableList = { "Machine", "Account" };
                    string[] sWhereField = { "AC_MachineId", "AC_DeviceNo", "AC_Enabled" };
                    string[] sConditions = { "and", "and", "" };
                    string[] sOperation = { "=", "=", "=" };
                    // Looks up the address of the machine linked to this device's enabled account,
                    // joining on M_Id = AC_MachineId. The text returned is parsed as an int.
                    int iAddress = Int32.Parse(m_clsDbOperate.GetFieldValue(sTableList, "M_Address", sWhereField, sOperation, new string[] { "M_Id", iMeterCommEntity.MeterNo.ToString(), "1" }, sConditions, "0"));
                    //操作类型
                    if (m_iOperateCode == 0)
                        //读信息
                        iMeterCommEntity.CurJobOperKind = JobOperKind.ReadMeter;
                    else if (m_iOperateCode == 2)
                        //开阀
                        iMeterCommEntity.CurJobOperKind = JobOperKind.OpenValue;
                    else if (m_iOperateCode == 3)
                        //关阀
                        iMeterCommEntity.CurJobOperKind = JobOperKind.CloseValue;
                    else if (m_iOperateCode == 4)
                        //解除强制
                        iMeterCommEntity.CurJobOperKind = JobOperKind.CancelValue;
                    else if (m_iOperateCode == 5)
                        //读阀门状态
                        iMeterCommEntity.CurJobOperKind = JobOperKind.ReadValue;
                    else if (m_iOperateCode == 6)
                        iMeterCommEntity.CurJobOperKind = JobOperKind.CheckTime;
                    else
                    {
                        // An operation code outside 0 and 2 to 6 marks the row with image 2 and
                        // skips it without contacting the meter.
                        RunOnUi(delegate { iListViewItem.ImageIndex = 2; });
                        continue;
                    }

                    // The stop flag is checked once per row here and again before each attempt
                    // below.
                    if (m_bCommStatus == false)
                        break;

                    //判断是否选中该表端进行操作
                    if (bChecked == true)
                    {
                        // Image 3 marks the row as in progress until the outcome sets image 1 for
                        // success or 2 for failure.
                        RunOnUi(delegate { iListViewItem.ImageIndex = 3; });
                        //进行通信
                        try
                        {
                            //连接表端
                            iTcpClient.Connect(IPAddress.Parse(sIPAddress.Trim()), Int32.Parse(sPort));
                            NetworkStream iStream = iTcpClient.GetStream();
                            //发动远传报文
                            byte[] data = new byte[8];
                            // The frame is 8 bytes: three fixed leading bytes, four bytes of the
                            // BCD form of the machine address, then one fixed trailing byte.
                            data[0] = 0xe7;
                            data[1] = 0xe0;
                            data[2] = 0x00;
                            //发送接口服务器识别+端地址
                            data[3] = (byte)((Algorithm.IntToBCD(iAddress) & 0x000000ff));
                            data[4] = (byte)((Algorithm.IntToBCD(iAddress) & 0x0000ff00) >> 8);
                            data[5] = (byte)((Algorithm.IntToBCD(iAddress) & 0x00ff0000) >> 16);
                            data[6] = (byte)((Algorithm.IntToBCD(iAddress) & 0xff000000) >> 24);
                            data[7] = 0xef;
                            //写入TCP
                            iStream.Write(data, 0, 8);
                        }
                        catch
                        {
                            RunOnUi(delegate { iListViewItem.ImageIndex = 2; });
                            continue;
                        }
                        try
                        {
                            // The entity takes over the connection that has just been opened. The
                            // finally below closes it whatever OperateMeter does.
                            iMeterCommEntity.MachineAddress = iAddress;  //设备地址
                            iMeterCommEntity.CurTcpClient = iTcpClient;  //Tcp客户端
                            iMeterCommEntity.Timeout=10000;              //本次操作超时

                            //定义远传结果
                            //默认操作失败
                            JobResult iJobResult = JobResult.Failed;
                            // The operation is tried at most twice. The loop ends early on success
                            // or once the stop flag is cleared.
                            for (int j = 0; j < 2; j++)
                            {
                                if (m_bCommStatus == false)
                                    break;
                                //远传操作
                                iJobResult = iMeterCommEntity.OperateMeter(iMeterCommEntity);
                                if (iJobResult == JobResult.Success)
                                    break;
                            }
                            // All cell and image updates go through the UI thread. A result left
                            // at Failed after both attempts gives image 2.
                            RunOnUi(delegate
                            {
                            if (iJobResult == JobResult.Success)
                            {
                                switch (iMeterCommEntity.CurJobOperKind)
                                {
                                    case JobOperKind.ReadMeter:
                                        //读累计冷量、累计热量、累计流量、进回水温度和流速
                                        iListViewItem.SubItems[4].Text = iMeterCommEntity.TotalColAmount.ToString();
                                        iListViewItem.SubItems[5].Text = iMeterCommEntity.TotalAmount.ToString();
                                        iListViewItem.SubItems[6].Text = iMeterCommEntity.TotalMoveAmount.ToString();
                                        iListViewItem.SubItems[7].Text = iMeterCommEntity.InTemperature.ToString();//进水温度
                                        iListViewItem.SubItems[8].Text = iMeterCommEntity.OutTemperature.ToString();//回水温度
                                        iListViewItem.SubItems[9].Text = iMeterCommEntity.MoveSpeed.ToString();//流速
                                        iListViewItem.SubItems[15].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                        iListViewItem.ImageIndex = 1;
                                        break;
                                    case JobOperKind.CheckTime:
                                        //对普通表读表端累计金额、结算日期、系统时间
                                        iListViewItem.SubItems[10].Text = iMeterCommEntity.LeaveAmount.ToString();
                                        iListViewItem.SubItems[11].Text = iMeterCommEntity.CloseDateTime.ToString("yyyy-MM-dd");
                                        iListViewItem.SubItems[12].Text = iMeterCommEntity.MeterDateTime.ToString("yyyy-MM-dd HH:mm:ss");

                                        // Valve status codes 0 to 3 map to open, forced open,
                                        // closed and forced closed. Any other code is shown as
                                        // unknown.
                                        switch (iMeterCommEntity.MotStatus)
                                        {
                                            case 0:
                                                iListViewItem.SubItems[13].Text = "开阀";
                                                break;
                                            case 1:
                                                iListViewItem.SubItems[13].Text = "强制开阀";
                                                break;
                                            case 2:
                                                iListViewItem.SubItems[13].Text = "关阀";
                                                break;
                                            case 3:
                                                iListViewItem.SubItems[13].Text = "强制关阀";
                                                break;
                                            default:
                                                iListViewItem.SubItems[13].Text = "未知";
                                                break;
                                        }
                                        iListViewItem.SubItems[15].Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                        iListViewItem.ImageIndex = 1;
                                        break;
                                    // Valve commands return no values to show, so success only
                                    // sets image 1.
                                    case JobOperKind.OpenValue:
                                        iListViewItem.ImageIndex = 1;
                                        break;
                                    case JobOperKind.CloseValue:
                                        iListViewItem.ImageIndex = 1;
                                        break;
                                    case JobOperKind.CancelValue:
                                        iListViewItem.ImageIndex = 1;
                                        break;
                                    case JobOperKind.ReadValue:
                                        iListViewItem.ImageIndex = 1;
                                        break;
                                    default:
                                        iListViewItem.ImageIndex = 2;
                                        break;
                                }
                            }
                            else
                            {
                                iListViewItem.ImageIndex = 2;
                            }
                            });
                        }
                        finally
                        {
                            //关闭客户连接
                            iTcpClient.Close();
                        }
                    }
                }
                //设控件状态
                // Controls are restored through the UI thread after the loop ends, whether it
                // finished or was stopped.
                RunOnUi(delegate
                {
                    // Controls are restored on the UI thread, and then the flag is cleared.
                    SetControlStatus(true);
                    m_frmMeterMgt.btnStop.Enabled = true;
                });
                m_bCommStatus = false;
            }
            catch (Exception e)
            {
                // Any exception that escapes the loop ends the remaining rows. The message is
                // shown, and the controls and flag are reset as on a normal finish.
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                //设控件状态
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
