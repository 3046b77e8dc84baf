using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Controller;
using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// Concentrators (MachineTools: MachineMgtCtr) and remote meter reading (CommonMeter: MeterMgt19/22/26/32Ctr)
    /// against the meter-device stand-ins of stubs/devices/meters.py, started here as processes. The code opens the
    /// serial port "COMn" as the path COMn in the current folder, so the serial devices are linked there.
    /// </summary>
    [Collection("Database")]
    public sealed class RemoteTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly List<Process> m_lstDevices = new List<Process>();
        private readonly string m_sTag = Guid.NewGuid().ToString("N").Substring(0, 8);

        public RemoteTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
        }

        public void Dispose()
        {
            foreach (Process clsDevice in m_lstDevices)
            {
                if (!clsDevice.HasExited)
                    Process.Start("kill", clsDevice.Id.ToString()).WaitForExit();
                clsDevice.WaitForExit(5000);
                clsDevice.Dispose();
            }
        }

        /// <summary>Starts one device of meters.py in the current folder and returns its READY line.</summary>
        private string Device(string sArgs)
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(sDir, "stubs", "devices", "meters.py")))
                sDir = Path.GetDirectoryName(sDir.TrimEnd('/'));
            ProcessStartInfo clsStart = new ProcessStartInfo("python3", Path.Combine(sDir, "stubs", "devices", "meters.py") + " " + sArgs + " --timeout 600");
            clsStart.UseShellExecute = false;
            clsStart.RedirectStandardOutput = true;
            clsStart.WorkingDirectory = Directory.GetCurrentDirectory();
            Process clsDevice = Process.Start(clsStart);
            m_lstDevices.Add(clsDevice);
            string sReady = clsDevice.StandardOutput.ReadLine();
            Assert.StartsWith("READY", sReady);
            return sReady;
        }

        /// <summary>The serial port the code opens for meter kind iMeterKind: COM(AK_SerialPort + 1) of its first account kind.</summary>
        private string Port(int iMeterKind)
        {
            return "COM" + (int.Parse(m_clsFixture.Operate.GetFieldValue("AccountKind", "AK_SerialPort", "AK_MeterId", "=", iMeterKind.ToString(), "0")) + 1);
        }

        private string Account(int iAccountId, string sField)
        {
            return m_clsFixture.Operate.GetFieldValue("Account", sField, "AC_Id", "=", iAccountId.ToString(), "");
        }

        /// <summary>A concentrator row with a free address; returns its id and address.</summary>
        private int[] NewMachine()
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            int iId = (int)clsOperate.GetMaxValue("Machine", "M_Id", 0) + 1;
            int iAddress = (int)clsOperate.GetMaxValue("Machine", "M_Address", 0) + 1;
            clsOperate.InsertRecord("Machine", new[] { "M_Id", "M_Name", "M_Address" },
                new[] { iId.ToString(), clsOperate.ToDbString("Concentrator " + m_sTag + " " + iId), iAddress.ToString() });
            return new[] { iId, iAddress };
        }

        /// <summary>
        /// A user at the address "Block [tag]" in the root area with an enabled, set-up account (AC_SetFlag 1) of a new account
        /// kind of meter kind iMeterKind on concentrator iMachineId; returns the account id.
        /// </summary>
        private int NewMeterUser(int iMeterKind, int iMachineId, int iMeterNo, long lDeviceNo, int iDeviceAddress)
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            int iUserId = (int)clsOperate.GetMaxValue("UserInfo", "U_Id", 0) + 1;
            int iKindId = (int)clsOperate.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
            int iPriceId = (int)clsOperate.GetMaxValue("Price", "P_Id", 0) + 1;
            int iAccountId = (int)clsOperate.GetMaxValue("Account", "AC_Id", 0) + 1;
            clsOperate.InsertRecord("UserInfo", new[] { "U_Id", "U_Name", "U_Address", "U_AreaId", "U_Status" },
                new[] { iUserId.ToString(), clsOperate.ToDbString("User " + iUserId), clsOperate.ToDbString("Block " + m_sTag), "1", "2" });
            clsOperate.InsertRecord("AccountKind", new[] { "AK_Id", "AK_Name", "AK_MeterId" },
                new[] { iKindId.ToString(), clsOperate.ToDbString("Remote " + iKindId), iMeterKind.ToString() });
            clsOperate.InsertRecord("Price", new[] { "P_Id", "P_Name", "P_AccKindId", "P_Enabled" },
                new[] { iPriceId.ToString(), clsOperate.ToDbString("Remote " + iPriceId), iKindId.ToString(), "1" });
            clsOperate.InsertRecord("Account", new[] { "AC_Id", "AC_UserId", "AC_PriceId", "AC_MeterNo", "AC_DeviceNo", "AC_DeviceAddress", "AC_MachineId", "AC_SetFlag", "AC_Enabled" },
                new[] { iAccountId.ToString(), iUserId.ToString(), iPriceId.ToString(), iMeterNo.ToString(), lDeviceNo.ToString(), iDeviceAddress.ToString(), iMachineId.ToString(), "1", "1" });
            return iAccountId;
        }

        /// <summary>Shows the screen and lists this test's users as an operator does: find by address.</summary>
        private frmMeterMgt Show(MeterMgtCtr clsCtr)
        {
            frmMeterMgt frmMgt = clsCtr.MeterMgtForm;
            frmMgt.Show();
            frmMgt.cboField.SelectedIndex = 1;
            frmMgt.txtValue.Text = "Block " + m_sTag;
            frmMgt.btnQuery.PerformClick();
            return frmMgt;
        }

        /// <summary>The row of the account's user in the list</summary>
        private ListViewItem Row(frmMeterMgt frmMgt, int iAccountId)
        {
            return frmMgt.lstvUser.Items.Cast<ListViewItem>().Single(i => i.Tag.ToString() == Account(iAccountId, "AC_UserId"));
        }

        /// <summary>Ticks just the given rows and clicks the command; returns when the batch has ended.</summary>
        private static void Batch(frmMeterMgt frmMgt, ToolStripMenuItem clsCommand, params ListViewItem[] aRows)
        {
            foreach (ListViewItem clsRow in frmMgt.lstvUser.Items)
                clsRow.Checked = aRows.Contains(clsRow);
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsCommand.PerformClick();
                Stopwatch clsWatch = Stopwatch.StartNew();
                while (!frmMgt.btnQuery.Enabled && clsWatch.Elapsed.TotalSeconds < 120)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.True(frmMgt.btnQuery.Enabled, "the batch did not end");
                Assert.Empty(clsDialogs.Texts);
            }
        }

        private static string State(string sStateFile, string sMeter, string sKey)
        {
            string sJson = File.ReadAllText(sStateFile);
            sJson = sJson.Substring(sJson.IndexOf("\"" + sMeter + "\""));
            sJson = sJson.Substring(sJson.IndexOf("\"" + sKey + "\":") + sKey.Length + 3).TrimStart();
            return sJson.Substring(0, sJson.IndexOfAny(new[] { ',', '\n' })).Trim('"');
        }

        /// <summary>
        /// Drives the modal dialog the click opens: each step fills and clicks once (the message box its click shows is
        /// closed meanwhile); the dialog is closed when no step is left. Returns the message texts shown.
        /// </summary>
        private static List<string> Dialog<TForm>(Action clsClick, params Action<TForm>[] aSteps) where TForm : Form
        {
            Queue<Action<TForm>> clsSteps = new Queue<Action<TForm>>(aSteps);
            bool bBusy = false;
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = f =>
                {
                    TForm frmDialog = f as TForm;
                    if (frmDialog == null || !frmDialog.Visible || bBusy) return false;
                    bBusy = true;	// the step runs from the message loop, not inside the timer's tick, so that boxes still close
                    frmDialog.BeginInvoke((Action)(() =>
                    {
                        if (clsSteps.Count > 0) clsSteps.Dequeue()(frmDialog); else frmDialog.Close();
                        bBusy = false;
                    }));
                    return true;
                };
                clsClick();
                return clsDialogs.Texts;
            }
        }

        /// <summary>Job 49: a concentrator is defined, then renamed, through MachineMgt's dialogs.</summary>
        [Fact]
        public void MachineMgt_CreateAndModifyConcentrator()
        {
            MachineMgtCtr clsMgt = new MachineMgtCtr();
            frmMachineMgt frmMgt = clsMgt.MachineMgtForm;
            frmMgt.Show();
            string sName = "Tower " + m_sTag, sAddress = "";
            List<string> lstTexts = Dialog<frmMachineDef>(frmMgt.btnCreateMachine.PerformClick, f =>
            {
                sAddress = f.txtAddress.Text;	// the next free address, proposed
                f.txtName.Text = sName;
                f.btnOk.PerformClick();
            });
            Assert.Equal(new[] { Res("frmMachineDef", "Message2") }, lstTexts);
            string sId = m_clsFixture.Operate.GetFieldValue("Machine", "M_Id", "M_Name", "=", m_clsFixture.Operate.ToDbString(sName), "");
            Assert.Equal(sAddress, m_clsFixture.Operate.GetFieldValue("Machine", "M_Address", "M_Id", "=", sId, ""));

            frmMgt.lstvMachine.Items.Cast<ListViewItem>().First(i => i.Text == sName).Selected = true;
            lstTexts = Dialog<frmMachineDef>(frmMgt.btnModifyMachine.PerformClick, f =>
            {
                f.txtName.Text = sName + " East";
                f.btnOk.PerformClick();
            });
            Assert.Equal(new[] { Res("frmMachineDef", "Message3") }, lstTexts);
            Assert.Equal(sName + " East", m_clsFixture.Operate.GetFieldValue("Machine", "M_Name", "M_Id", "=", sId, ""));
            Assert.Contains(sName + " East", frmMgt.lstvMachine.Items.Cast<ListViewItem>().Select(i => i.Text));
            frmMgt.Close();
        }

        /// <summary>Job 49, refused: an empty name, and an address another concentrator has (on define and on modify).</summary>
        [Fact]
        public void MachineMgt_EmptyNameOrTakenAddress_Refused()
        {
            int[] aTaken = NewMachine(), aOther = NewMachine();
            MachineMgtCtr clsMgt = new MachineMgtCtr();
            frmMachineMgt frmMgt = clsMgt.MachineMgtForm;
            frmMgt.Show();
            long iCount = m_clsFixture.Operate.GetMaxValue("Machine", "M_Id", 0);
            List<string> lstTexts = Dialog<frmMachineDef>(frmMgt.btnCreateMachine.PerformClick,
                f => f.btnOk.PerformClick(),
                f => { f.txtName.Text = "Tower " + m_sTag; f.txtAddress.Text = aTaken[1].ToString(); f.btnOk.PerformClick(); });
            Assert.Equal(new[] { Res("frmMachineDef", "Message1"), Res("frmMachineDef", "Message7") }, lstTexts);
            Assert.Equal(iCount, m_clsFixture.Operate.GetMaxValue("Machine", "M_Id", 0));

            frmMgt.lstvMachine.Items.Cast<ListViewItem>().First(i => i.Tag.ToString() == aOther[0].ToString()).Selected = true;
            lstTexts = Dialog<frmMachineDef>(frmMgt.btnModifyMachine.PerformClick,
                f => { f.txtAddress.Text = aTaken[1].ToString(); f.btnOk.PerformClick(); });
            Assert.Equal(new[] { Res("frmMachineDef", "Message7") }, lstTexts);
            Assert.Equal(aOther[1].ToString(), m_clsFixture.Operate.GetFieldValue("Machine", "M_Address", "M_Id", "=", aOther[0].ToString(), ""));
            frmMgt.Close();
        }

        /// <summary>
        /// Read Information on a meter the device has and on one it has not (reported failed, its Account unchanged), then
        /// Close Valve on the first (the relay off on the device, AC_MotStatus 1). sDevice names the device's port as {0}
        /// and the concentrator's address as {1}; clsRead checks what was read into the account and the row.
        /// </summary>
        private void ReadInformationAndCloseValve(MeterMgtCtr clsCtr, int iMeterKind, int iMeterNo, long lDeviceNo, string sDevice, Action<int, ListViewItem> clsRead)
        {
            int[] aMachine = NewMachine();
            int iMeter = NewMeterUser(iMeterKind, aMachine[0], iMeterNo, lDeviceNo, 0);
            int iSilent = NewMeterUser(iMeterKind, aMachine[0], iMeterNo + 1, lDeviceNo + 1, 1);
            string sState = Path.Combine(m_clsFixture.Folder, m_sTag + ".json");
            Device(string.Format(sDevice, Port(iMeterKind), aMachine[1]) + " --state " + sState);
            frmMeterMgt frmMgt = Show(clsCtr);
            ListViewItem clsRow = Row(frmMgt, iMeter), clsSilent = Row(frmMgt, iSilent);

            Batch(frmMgt, frmMgt.btnReadInfo, clsRow, clsSilent);
            Assert.Equal(1, clsRow.ImageIndex);
            clsRead(iMeter, clsRow);
            Assert.Equal(2, clsSilent.ImageIndex);
            Assert.Equal("0", Account(iSilent, "AC_TotalAmount"));

            Batch(frmMgt, frmMgt.btnCloseValue, clsRow);
            Assert.Equal(1, clsRow.ImageIndex);
            Assert.Equal("closed", State(sState, lDeviceNo.ToString("D12"), "valve"));
            Assert.Equal("1", Account(iMeter, "AC_MotStatus"));
            frmMgt.btnExit.PerformClick();
        }

        /// <summary>Job 50, concentrator on serial (MeterMgt19Ctr, meter kind 29), a meter it does not reach failing.</summary>
        [Fact]
        public void MeterMgt19_ReadInformationAndCloseValve()
        {
            ReadInformationAndCloseValve(new MeterMgt19Ctr(), 29, 1901, 190001,
                "concentrator --link {0} --address {1} --meter 190001,addr=0,total=80.5,balance=20.3,price=0.6,user=1", (iMeter, clsRow) =>
                {
                    Assert.Equal(new[] { "80.5", "20.3", "0.6", "1" }, new[] { "AC_TotalAmount", "AC_LeaveAmount", "AC_EleLevel", "AC_UserFlag" }.Select(c => Account(iMeter, c)));
                    Assert.Equal(new[] { "80.5", "20.3", "0" }, new[] { clsRow.SubItems[5].Text, clsRow.SubItems[6].Text, clsRow.SubItems[7].Text });
                });
        }

        /// <summary>
        /// Job 50, heat-meter gateway on TCP (MeterMgt22Ctr, meter kind 22) at the address typed on the form: the account
        /// is listed without a concentrator (AC_MachineId 0, as Open Account stores it for this kind); Read Information
        /// fills the grid, Open Valve opens the meter's valve.
        /// </summary>
        [Fact]
        public void MeterMgt22_ReadInformationAndOpenValve()
        {
            int iMeter = NewMeterUser(22, 0, 2201, 220001, 0);
            string sState = Path.Combine(m_clsFixture.Folder, m_sTag + ".json");
            string sReady = Device("gateway --port 0 --machine 0 --state " + sState
                + " --meter 220001,heat=12.5,flow=3.25,tin=60.5,tout=41.2,rate=0.75,valve=closed");
            frmMeterMgt frmMgt = Show(new MeterMgt22Ctr());
            frmMgt.txtIPAddress.Text = "127.0.0.1";
            frmMgt.txtPort.Text = sReady.Split(' ')[3];
            ListViewItem clsRow = Row(frmMgt, iMeter);

            Batch(frmMgt, frmMgt.btnReadInfo, clsRow);
            Assert.Equal(1, clsRow.ImageIndex);
            Assert.Equal(new[] { "12.5", "3.25", "60.5", "41.2", "0.75" }, clsRow.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(5).Take(5).Select(c => c.Text));

            Batch(frmMgt, frmMgt.btnOpenValue, clsRow);
            Assert.Equal(1, clsRow.ImageIndex);
            Assert.Equal("open", State(sState, "000000220001", "valve"));
            frmMgt.btnExit.PerformClick();
        }

        /// <summary>Job 50, DL/T645 meters on serial (MeterMgt26Ctr, meter kind 40), a meter that does not answer failing.</summary>
        [Fact]
        public void MeterMgt26_ReadInformationAndCloseValve()
        {
            ReadInformationAndCloseValve(new MeterMgt26Ctr(), 40, 2601, 260001, "dlt645 --link {0} --meter 260001,total=120.5,balance=30.25,count=3", (iMeter, clsRow) =>
            {
                Assert.Equal(new[] { "120.5", "30.25" }, new[] { Account(iMeter, "AC_TotalAmount"), Account(iMeter, "AC_LeaveAmount") });
                Assert.Equal(new[] { "120.5", "30.25" }, new[] { clsRow.SubItems[4].Text, clsRow.SubItems[5].Text });
                Assert.Equal("120.5", m_clsFixture.Operate.GetFieldValue("QueryDetail", "QD_TotalAmount", "QD_AccountId", "=", iMeter.ToString(), ""));
            });
        }

        /// <summary>
        /// Job 50, DL/T645 prepayment meters on serial (MeterMgt32Ctr, meter kind 48, on the port chosen for its account
        /// kind): Read Remaining and Read Total fill Account and the grid.
        /// </summary>
        [Fact]
        public void MeterMgt32_ReadRemainingAndTotal()
        {
            int[] aMachine = NewMachine();
            int iMeter = NewMeterUser(48, aMachine[0], 3201, 320001, 0);
            m_clsFixture.Operate.UpdateRecord("AccountKind", "AK_SerialPort", "5", "AK_MeterId", "=", "48");	// not kind 40's port
            Device("dlt645 --link " + Port(48) + " --meter 320001,total=88.4,balance=12.3456");
            frmMeterMgt frmMgt = Show(new MeterMgt32Ctr());
            ListViewItem clsRow = Row(frmMgt, iMeter);

            Batch(frmMgt, frmMgt.btnReadLeaveAmount, clsRow);
            Assert.Equal(1, clsRow.ImageIndex);
            Assert.Equal("12.3456", Account(iMeter, "AC_LeaveAmount"));
            Batch(frmMgt, frmMgt.btnReadTotalAmount, clsRow);
            Assert.Equal(1, clsRow.ImageIndex);
            Assert.Equal("88.4", Account(iMeter, "AC_TotalAmount"));
            Assert.Equal(new[] { "88.4", "12.3456" }, new[] { clsRow.SubItems[4].Text, clsRow.SubItems[5].Text });
            frmMgt.btnExit.PerformClick();
        }

        /// <summary>
        /// Job 51: double-clicking a user's row opens frmMeterDefMgt, which shows the customer's address and phone each in
        /// its own box; the meter is put on another concentrator under another device number (a device number that is not
        /// a number is refused first), and is read there.
        /// </summary>
        [Fact]
        public void MeterMgt_AssignMeterToConcentratorAndDeviceNo()
        {
            int[] aOld = NewMachine(), aNew = NewMachine();
            int iMeter = NewMeterUser(29, aOld[0], 1951, 195001, 0);
            string sNewName = m_clsFixture.Operate.GetFieldValue("Machine", "M_Name", "M_Id", "=", aNew[0].ToString(), "");
            m_clsFixture.Operate.UpdateRecord("UserInfo", "U_Phone", m_clsFixture.Operate.ToDbString("555-" + iMeter), "U_Id", "=", Account(iMeter, "AC_UserId"));
            frmMeterMgt frmMgt = Show(new MeterMgt19Ctr());
            ListViewItem clsRow = Row(frmMgt, iMeter);
            clsRow.Selected = true;
            string sShown = null, sAddress = null, sPhone = null;
            List<string> lstTexts = Dialog<frmMeterDefMgt>(
                () => typeof(ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frmMgt.lstvUser, new object[] { EventArgs.Empty }),
                f =>
                {
                    sShown = f.txtDeviceNo.Text;
                    sAddress = f.txtAddress.Text;
                    sPhone = f.txtPhone.Text;
                    f.txtDeviceNo.Text = "19a";
                    f.btnOk.PerformClick();
                },
                f =>
                {
                    f.cboMachineName.SelectedIndex = f.cboMachineName.Items.IndexOf(sNewName);
                    f.txtDeviceNo.Text = "195009";
                    f.btnOk.PerformClick();
                });
            Assert.Equal("195001", sShown);
            Assert.Equal(new[] { "Block " + m_sTag, "555-" + iMeter }, new[] { sAddress, sPhone });	// each in its own box
            Assert.Equal(new[] { "设备号输入不合法!" }, lstTexts);
            Assert.Equal(new[] { "195009", aNew[0].ToString() }, new[] { Account(iMeter, "AC_DeviceNo"), Account(iMeter, "AC_MachineId") });
            Assert.Equal(sNewName, clsRow.SubItems[2].Text);
            Assert.Equal(195009, long.Parse(clsRow.SubItems[4].Text));

            Device("concentrator --link " + Port(29) + " --address " + aNew[1] + " --meter 195009,total=7.5");
            Batch(frmMgt, frmMgt.btnReadInfo, clsRow);	// the new concentrator and device number are read from the row
            Assert.Equal(1, clsRow.ImageIndex);
            Assert.Equal("7.5", Account(iMeter, "AC_TotalAmount"));
            frmMgt.btnExit.PerformClick();
        }

        /// <summary>Job 52: the chosen concentrator's clock is set to this machine's time and read back; none chosen is refused.</summary>
        [Fact]
        public void MeterMgt19_SetAndReadConcentratorClock()
        {
            int[] aMachine = NewMachine();
            NewMeterUser(29, aMachine[0], 1961, 196001, 0);
            string sState = Path.Combine(m_clsFixture.Folder, m_sTag + ".json");
            Device("concentrator --link " + Port(29) + " --address " + aMachine[1] + " --state " + sState);
            frmMeterMgt frmMgt = Show(new MeterMgt19Ctr());
            using (Dialogs clsDialogs = new Dialogs())
            {
                frmMgt.btnCheckTime.PerformClick();
                Assert.Equal(Res("frmMeterMgt", "Message5"), clsDialogs.Last);

                frmMgt.cboMachine.SelectedIndex = frmMgt.cboMachine.Items.IndexOf(m_clsFixture.Operate.GetFieldValue("Machine", "M_Name", "M_Id", "=", aMachine[0].ToString(), ""));
                frmMgt.btnCheckTime.PerformClick();
                Assert.Equal(Res("frmMeterMgt", "Message6"), clsDialogs.Last);
                Assert.InRange(DateTime.Parse(State(sState, "clock", "clock")), DateTime.Now.AddMinutes(-1), DateTime.Now);

                frmMgt.btnReadTime.PerformClick();
                Assert.StartsWith(Res("frmMeterMgt", "Message8"), clsDialogs.Last);
                Assert.InRange(DateTime.Parse(clsDialogs.Last.Substring(Res("frmMeterMgt", "Message8").Length)), DateTime.Now.AddMinutes(-1), DateTime.Now);
            }
            frmMgt.btnExit.PerformClick();
        }
    }
}
