using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Controller;
using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
    /// <summary>
    /// The programs' start behind the registration check (login, then the screen each Main opens) and the
    /// start-up and settings jobs: connect, create the database, registration, login, password, sign-in log
    /// and backups, database settings, card reader and meter kinds. Puts back the settings file, the reader
    /// settings in the registry, the card and the logged-in operator it changes.
    /// </summary>
    [Collection("Database")]
    public sealed class StartupTests : IDisposable
    {
        private readonly DatabaseFixture m_clsFixture;
        private readonly IniFile m_clsSys = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
        private readonly string m_sSysFile = Path.Combine(Application.StartupPath, "Ini", "SysFile.ini");
        private readonly string m_sSysText;
        /// <summary>
        /// Runs before the constructor body, so the reader registry values are taken before any
        /// test writes ReaderKind or SerialPort.
        /// </summary>
        private readonly object[] m_aReader = SaveReader();

        public StartupTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
            // Null records that no settings file existed, so Dispose deletes the file instead of
            // writing text back.
            m_sSysText = File.Exists(m_sSysFile) ? File.ReadAllText(m_sSysFile) : null;
        }

        public void Dispose()
        {
            // Logs back in as admin, so the next test starts with that operator whatever this test
            // logged in as.
            DatabaseFixture.LogIn("admin", "admin");
            if (m_sSysText == null) File.Delete(m_sSysFile); else File.WriteAllText(m_sSysFile, m_sSysText);
            RestoreReader(m_aReader);
            // Clears the card file path that the login test sets.
            Environment.SetEnvironmentVariable("CCMS_CARD", null);
        }

        private int NextId(string sTable, string sField)
        {
            // The next id is one past the largest in the table. For example, a maximum of 17 gives
            // 18. Rows left by earlier tests only raise it, so ids never collide.
            return (int)m_clsFixture.Operate.GetMaxValue(sTable, sField, 0) + 1;
        }

        private void Insert(string sTable, string[] aFields, params object[] aValues)
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            // Every value is first turned to text and then passed through ToDbString, so numbers
            // and names are inserted the same way.
            m_clsFixture.Operate.InsertRecord(sTable, aFields, Array.ConvertAll(aValues, o => clsOperate.ToDbString(o.ToString())));
        }

        /// <summary>An operator with a password and login kind; returns its id</summary>
        private int NewOperator(string sName, string sPassword, int iLoginKind)
        {
            int iId = NextId("Operator", "O_Id");
            // O_Random is made distinct for each operator. For example, id 5 gives 20240005.
            Insert("Operator", new[] { "O_Id", "O_Name", "O_Password", "O_LoginKind", "O_Random" }, iId, sName, sPassword, iLoginKind, 20240000 + iId);
            return iId;
        }

        private static void Click(Control clsControl)
        {
            // OnClick is protected, so it is called through reflection. This raises Click on any
            // control, while PerformClick exists only on buttons.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(clsControl, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// For Dialogs.OnForm: acts on the modal dialog of type T once, posted outside the timer tick so that the
        /// message box it shows is closed by Dialogs, then closes the dialog if it stays open.
        /// </summary>
        private static Func<Form, bool> Drive<T>(Action<T> actOnForm) where T : Form
        {
            bool bBusy = false, bDone = false;
            return clsForm =>
            {
                T clsDialog = clsForm as T;
                // While the posted action runs, every form is passed over, including the dialog
                // itself.
                if (clsDialog == null || bBusy) return false;
                // The action has already run once. A dialog still open, as after a refused entry,
                // is closed here so the test can go on.
                if (bDone) { clsDialog.Close(); return true; }
                // Both flags are set before posting, so a poll that comes before the posted action
                // runs cannot post it a second time.
                bBusy = bDone = true;
                // The action is posted rather than run inside this callback, so a message box it
                // raises comes up outside the poll and Dialogs can record and close it.
                clsDialog.BeginInvoke((MethodInvoker)delegate { actOnForm(clsDialog); bBusy = false; });
                return true;
            };
        }

        private string[] LastLog()
        {
            using (DbDataReader clsReader = m_clsFixture.Operate.GetRecord("OperatorLog", "order by OL_Id desc"))
            {
                Assert.True(clsReader.Read());
                return new[] { clsReader["OL_DetailKind"].ToString(), clsReader["OL_Operator"].ToString() };
            }
        }

        // ---- each program's next step behind the registration check ----

        [Fact]
        public void CommonCard_HomePageOpens_PropertyFeeButtonOpensWSellMgt()
        {
            int iUserId = NewUser(Unique("Home "));
            Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
            HomePageCtr clsHome = new HomePageCtr();
            clsHome.HomePage.Show();
            Assert.Equal(Res("frmMain", "frmMain"), clsHome.HomePage.lblTitle.Text);

            List<string> lstUsers = null;
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = clsForm =>
                {
                    frmWSellMgt clsWSell = clsForm as frmWSellMgt;
                    if (clsWSell == null) return false;
                    lstUsers = new List<string>();
                    foreach (ListViewItem clsItem in clsWSell.lstvUser.Items) lstUsers.Add(clsItem.Tag.ToString());
                    clsWSell.Close();
                    return true;
                };
                Click(clsHome.HomePage.btnWSellMgt);
                // The button must open the screen without any message box.
                Assert.Empty(clsDialogs.Texts);
            }
            Assert.Contains(iUserId.ToString(), lstUsers);
            Assert.True(clsHome.HomePage.Visible);
            clsHome.HomePage.Close();
        }

        [Fact]
        public void CommonMeter_OpensTheMeterScreenOfTheFirstRemoteAccountKind()
        {
            // CommonMeter's Main takes the first account kind whose meter kind it reads remotely
            const string sFirstKind = "select * from AccountKind, MeterKind where AK_MeterId = MK_Id and MK_Id in (4, 22, 29, 40,48) order by AK_Id";
            // 29 is used when no account kind has one of the listed meter kinds.
            int iMeterId = 29;
            using (DbDataReader clsReader = DBOper.Server.ExecuteQueryCmd(sFirstKind))
                if (clsReader.Read()) iMeterId = int.Parse(clsReader["MK_Id"].ToString());
            int iUserId = NewUser(Unique("Meter "));
            int iKindId = NextId("AccountKind", "AK_Id"), iPriceId = NextId("Price", "P_Id"), iMachineId = NextId("Machine", "M_Id");
            Insert("AccountKind", new[] { "AK_Id", "AK_Name", "AK_MeterId" }, iKindId, "Remote " + iKindId, iMeterId);
            Insert("Price", new[] { "P_Id", "P_Name", "P_AccKindId", "P_Enabled" }, iPriceId, "Remote " + iPriceId, iKindId, 1);
            // The address equals the id, so each machine added gets its own address.
            Insert("Machine", new[] { "M_Id", "M_Address", "M_Name" }, iMachineId, iMachineId, "Hall " + iMachineId);
            Insert("Account", new[] { "AC_Id", "AC_UserId", "AC_PriceId", "AC_Enabled", "AC_MachineId" }, NextId("Account", "AC_Id"), iUserId, iPriceId, 1, iMachineId);

            Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
            // The controller follows the meter kind: 40 uses Mgt26, 29 uses Mgt19, 48 uses Mgt32,
            // and any other kind uses Mgt22.
            MeterMgtCtr clsMeterMgt = iMeterId == 40 ? new MeterMgt26Ctr() : iMeterId == 29 ? new MeterMgt19Ctr()
                : iMeterId == 48 ? (MeterMgtCtr)new MeterMgt32Ctr() : new MeterMgt22Ctr();
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsMeterMgt.MeterMgtForm.Show();
                Assert.Empty(clsDialogs.Texts);
            }
            Assert.Contains(clsMeterMgt.MeterMgtForm.lstvUser.Items.Cast<ListViewItem>(), clsItem => clsItem.Tag.ToString() == iUserId.ToString());
            // The new machine must show by name in the machine list.
            Assert.Contains("Hall " + iMachineId, clsMeterMgt.MeterMgtForm.cboMachine.Items.Cast<object>());
            clsMeterMgt.MeterMgtForm.btnExit.PerformClick();
        }

        [Fact]
        public void MachineTools_ListsMachines_AndOpensDeviceAndDatabaseSettings()
        {
            int iMachineId = NextId("Machine", "M_Id");
            Insert("Machine", new[] { "M_Id", "M_Address", "M_Name" }, iMachineId, iMachineId, "Tower " + iMachineId);
            Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
            MachineMgtCtr clsMachineMgt = new MachineMgtCtr();
            clsMachineMgt.MachineMgtForm.Show();
            Assert.Contains(clsMachineMgt.MachineMgtForm.lstvMachine.Items.Cast<ListViewItem>(), clsItem => clsItem.Tag.ToString() == iMachineId.ToString());

            List<string> lstOpened = new List<string>();
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsDialogs.OnForm = clsForm =>
                {
                    if (clsForm is frmDeviceMgt) lstOpened.Add("Device " + ((frmDeviceMgt)clsForm).lstvMeter.Items.Count);
                    else if (clsForm is frmDatabaseSet) lstOpened.Add("Database " + ((frmDatabaseSet)clsForm).lblTitle.Text);
                    else return false;
                    clsForm.Close();
                    return true;
                };
                clsMachineMgt.MachineMgtForm.btnDeviceMgt.PerformClick();
                clsMachineMgt.MachineMgtForm.btnDatabaseSet.PerformClick();
                Assert.Empty(clsDialogs.Texts);
            }
            Assert.Equal(new[] { "Device 74", "Database " + Res("frmDatabaseSet", "frmDatabaseSet") }, lstOpened);
            clsMachineMgt.MachineMgtForm.Close();
        }

        // ---- the start-up and settings jobs ----

        [Fact]
        public void Start_WritesDefaultSettings_ConnectsToTheServerOrToTheMdbBesideTheProgram()
        {
            // Deleting the file makes the existence check below fail, so SetDefaultInfo runs and
            // the asserts see freshly written defaults.
            File.Delete(m_sSysFile);
            if (!FileOperate.FileExists(FileOperate.GetApplicationDir() + FileOper.SysFileName.Trim()))
                FileOper.SetDefaultInfo();
            Assert.Equal("CCMS_DB", m_clsSys.ReadFile("DatabaseInfo", "Database"));
            Assert.Equal("admin", m_clsSys.ReadFile("OperatorInfo", "LastName"));

            // the SQL Server path with the settings just written: the fixture's catalog has that name; a name
            // with no catalog fails, and the start offers to create the database
            Assert.ThrowsAny<Exception>(() => ServerFactory.CreateA(DbServerType.SqlType).ConnectDataBase("(local)", "1433", "NoSuchDb", "sa", "", true, true));
            DbServer clsServer = ServerFactory.CreateA(DbServerType.SqlType);
            clsServer.ConnectDataBase(m_clsSys.ReadFile("DatabaseInfo", "Server"), m_clsSys.ReadFile("DatabaseInfo", "Port"),
                m_clsSys.ReadFile("DatabaseInfo", "Database"), m_clsSys.ReadFile("DatabaseInfo", "User"), m_clsSys.ReadFile("DatabaseInfo", "Password"),
                bool.Parse(m_clsSys.ReadFile("DatabaseInfo", "Integrated")), bool.Parse(m_clsSys.ReadFile("DatabaseInfo", "IsServer")));
            Assert.Equal("admin", ServerFactory.CreateB(clsServer).GetFieldValue("Operator", "O_Name", "O_Id", "=", "1", ""));
            clsServer.DisconnectDataBase();

            // the Access path: CCMS_DB.mdb beside the program
            string sMdb = FileOperate.GetApplicationDir() + "CCMS_DB.mdb";
            // Overwrites any CCMS_DB.mdb already beside the program. Finally deletes it.
            File.Copy(Path.Combine(m_clsFixture.Folder, DatabaseFixture.DatabaseName + ".db"), sMdb, true);
            // The fixture's connection is kept so that finally can put it back even if an assert
            // on the Access path fails.
            DbServer clsSqlServer = DBOper.Server;
            try
            {
                Assert.True(FileOperate.FileExists(FileOperate.GetApplicationDir() + "CCMS_DB.mdb"));
                DBOper.Server = ServerFactory.CreateA(DbServerType.AccessType);
                DBOper.Server.ConnectDataBase("", "", sMdb, "", "", true, true);
                Assert.True(DBOper.UpdateDatabase());
                Assert.True(RegistOper.CheckDateTime());
                Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
                DBOper.Server.DisconnectDataBase();
            }
            finally
            {
                DBOper.Server = clsSqlServer;
                File.Delete(sMdb);
            }
        }

        [Fact]
        public void DatabaseCreate_MakesTheDatabaseWithAFullBackup_EmptyNameRefused()
        {
            string sName = Unique("CCMS_New");
            // Creating the database rewrites these values. They are restored in finally, and the
            // fixture's database is connected again.
            string[] aSaved = { DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.FullBackupName, DBOper.DiffBackupName };
            DatabaseCtr clsCreate = new DatabaseCreateCtr();
            frmDatabaseSet clsForm = clsCreate.DatabaseSetForm;
            try
            {
                using (Dialogs clsDialogs = new Dialogs())
                {
                    clsForm.Show();
                    clsForm.chkIsServer.Checked = true;
                    clsForm.txtUser.Text = "sa";
                    // The folder is where the asserts below expect the .db file and its _Full.bak
                    // to appear.
                    clsForm.txtDatabasePath.Text = m_clsFixture.Folder + Path.DirectorySeparatorChar;
                    // A name made of a single space is refused with the same message as an empty
                    // name.
                    clsForm.txtDatabase.Text = " ";
                    clsForm.btnOk.PerformClick();
                    Assert.Equal(Res("frmDatabaseSet", "Message11"), clsDialogs.Last);

                    clsForm.txtDatabase.Text = sName;
                    clsForm.btnOk.PerformClick();
                    Assert.Equal(Res("frmDatabaseSet", "Message2"), clsDialogs.Last);
                }
                Assert.Equal(DialogResult.OK, clsCreate.Result);
                Assert.True(File.Exists(Path.Combine(m_clsFixture.Folder, sName + ".db")));
                Assert.True(File.Exists(Path.Combine(m_clsFixture.Folder, sName + "_Full.bak")));
                Assert.Equal(sName, m_clsSys.ReadFile("DatabaseInfo", "Database"));
                // connected to the new database made by CCMS_DB.sql
                Assert.Equal("admin", m_clsFixture.Operate.GetFieldValue("Operator", "O_Name", "O_Id", "=", "1", ""));
            }
            finally
            {
                DBOper.ServerName = aSaved[0];
                DBOper.ServerPort = aSaved[1];
                DBOper.DatabaseName = aSaved[2];
                DBOper.FullBackupName = aSaved[3];
                DBOper.DiffBackupName = aSaved[4];
                DBOper.Server.ConnectDataBase("(local)", "1433", DatabaseFixture.DatabaseName, "sa", "", true, true);
            }
        }

        [Fact]
        public void Register_CodesFailingTheChecksAreRefused_NothingWritten()
        {
            // "none" is the fallback for a missing value, so comparing before and after also
            // covers keys that never existed.
            string sRegCode = RegEdit.ReadLocalMachine(FileOper.RegKeyName, "RegCode", "none");
            string sCustomCode = RegEdit.ReadLocalMachine(FileOper.RegKeyName, "CustomCode", "none");
            RegisterWizardCtr clsWizard = new RegisterWizardCtr();
            clsWizard.RegisterForm.Show();
            Assert.Equal(8, clsWizard.RegisterForm.txtRandom.Text.Length);
            using (Dialogs clsDialogs = new Dialogs())
            {
                // Each bad code gets its own message: empty, too short, and 24 characters that
                // fail the check.
                foreach (string[] aCase in new[] { new[] { "", "Message1" }, new[] { "0A1B2C", "Message2" }, new[] { "0123456789ABCDEF01234567", "Message3" } })
                {
                    clsWizard.RegisterForm.txtRegister.Text = aCase[0];
                    clsWizard.RegisterForm.btnOk.PerformClick();
                    Assert.Equal(Res("frmRegister", aCase[1]), clsDialogs.Last);
                }
            }
            Assert.NotEqual(DialogResult.OK, clsWizard.Result);
            Assert.Equal(sRegCode, RegEdit.ReadLocalMachine(FileOper.RegKeyName, "RegCode", "none"));
            Assert.Equal(sCustomCode, RegEdit.ReadLocalMachine(FileOper.RegKeyName, "CustomCode", "none"));
            // After the refused codes the program must still count as unregistered.
            Assert.False(RegistOper.CheckRegisterStatus());
            clsWizard.RegisterForm.Close();
        }

        [Fact]
        public void Login_WrongPasswordRefused_CardOperatorNeedsTheCardOnBothReaders()
        {
            using (Dialogs clsDialogs = new Dialogs())
            {
                Assert.NotEqual(DialogResult.OK, DatabaseFixture.LogIn("admin", "wrong"));
                Assert.Equal(Res("frmLogin", "Message1"), clsDialogs.Last);

                // login kind 2: password and operator card
                string sName = Unique("Card ");
                int iOperId = NewOperator(sName, "pw", 2);
                string sCard = Path.Combine(m_clsFixture.Folder, sName + ".bin");
                // Points CCMS_CARD at this operator's card file. Dispose clears it.
                Environment.SetEnvironmentVariable("CCMS_CARD", sCard);
                // Both reader kinds are tried with the same operator. The registry values are put
                // back in Dispose.
                foreach (string sReaderKind in new[] { "3", "0" })     // dcic32 (SLE4442), T5557
                {
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", sReaderKind);
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", "0");
                    // With no card file the login must be refused even though the password is
                    // right.
                    File.Delete(sCard);
                    Assert.NotEqual(DialogResult.OK, DatabaseFixture.LogIn(sName, "pw"));
                    Assert.Equal(Res("frmLogin", "Message4"), clsDialogs.Last);

                    File.WriteAllBytes(sCard, new byte[0]);
                    OperatorMgtCtr clsOperMgt = new OperatorMgtCtr();
                    clsOperMgt.OperMgtForm.Show();
                    // Only the new operator is selected, so the card is written for it and for no
                    // other.
                    foreach (ListViewItem clsItem in clsOperMgt.OperMgtForm.lstvOper.Items)
                        clsItem.Selected = clsItem.Tag.ToString() == iOperId.ToString();
                    clsOperMgt.OperMgtForm.btnWriteCard.PerformClick();
                    Assert.Equal(Res("frmOperMgt", "Message4"), clsDialogs.Last);
                    clsOperMgt.OperMgtForm.Close();

                    Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn(sName, "pw"));
                    Assert.Equal(iOperId, OperatorEntityCtr.CurOperator.Id);
                }
            }
        }

        [Fact]
        public void PasswordChange_FromTheLoginScreen_NewPasswordLogsIn_WrongOldOrEmptyNewRefused()
        {
            string sName = Unique("Pw ");
            NewOperator(sName, "old1", 0);
            LoginCtr clsLogin = new LoginCtr();
            clsLogin.LoginForm.Show();
            // The name on the login screen decides whose password the dialog changes. The login
            // with "new1" below depends on this.
            clsLogin.LoginForm.cboName.Text = sName;
            using (Dialogs clsDialogs = new Dialogs())
            {
                // The order is needed: the two refused cases rely on the password still being
                // "old1", and only the last case changes it to "new1".
                foreach (string[] aCase in new[] { new[] { "bad", "new1", "Message1" }, new[] { "old1", " ", "Message3" }, new[] { "old1", "new1", "Message2" } })
                {
                    // A fresh Drive is made for each case because its flags stay set after one
                    // use.
                    clsDialogs.OnForm = Drive<frmPasswordMgt>(clsForm =>
                    {
                        clsForm.txtOldPsw.Text = aCase[0];
                        clsForm.txtNewPsw.Text = aCase[1];
                        clsForm.btnOk.PerformClick();
                    });
                    clsLogin.LoginForm.btnModifyPassword.PerformClick();
                    Assert.Equal(Res("frmPasswordMgt", aCase[2]), clsDialogs.Last);
                }
            }
            clsLogin.LoginForm.Close();
            Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn(sName, "new1"));
        }

        [Fact]
        public void SignInAndOut_WriteTheLog_BackupsMadeOnLoadCloseAndTimer()
        {
            Assert.Equal(DialogResult.OK, DatabaseFixture.LogIn("admin", "admin"));
            // Both backups are deleted first, so the existence checks below prove they were made
            // by this load and close.
            File.Delete(DBOper.FullBackupName);
            File.Delete(DBOper.DiffBackupName);

            HomePageCtr clsHome = new HomePageCtr();
            clsHome.HomePage.Show();
            // Signing in logs detail kind 1 for operator 1, closing logs kind 2, and each step
            // makes its own backup.
            Assert.Equal(new[] { "1", "1" }, LastLog());
            Assert.True(File.Exists(DBOper.DiffBackupName));
            clsHome.HomePage.Close();
            Assert.Equal(new[] { "2", "1" }, LastLog());
            Assert.True(File.Exists(DBOper.FullBackupName));

            File.Delete(DBOper.FullBackupName);
            MainCtr clsMain = new MainCtr();
            clsMain.m_Typee = 0;
            clsMain.MainForm.Show();
            // The interval is shortened to 50 ms so that an automatic backup comes well within the
            // wait.
            clsMain.MainForm.timAutoBackup.Interval = 50;
            DateTime dtUntil = DateTime.Now.AddSeconds(5);
            while (!File.Exists(DBOper.FullBackupName) && DateTime.Now < dtUntil) Application.DoEvents();
            clsMain.MainForm.Close();
            Assert.True(File.Exists(DBOper.FullBackupName));
        }

        [Fact]
        public void DatabaseSet_WritesTheSettings_EmptyNameRefused()
        {
            DatabaseCtr clsSet = new DatabaseSetCtr();
            frmDatabaseSet clsForm = clsSet.DatabaseSetForm;
            using (Dialogs clsDialogs = new Dialogs())
            {
                clsForm.Show();
                clsForm.chkIsServer.Checked = false;
                clsForm.txtServer.Text = "127.0.0.1";
                clsForm.txtPort.Text = "1444";
                clsForm.txtUser.Text = "clerk";
                clsForm.rdoSql.Checked = true;
                clsForm.txtDatabase.Text = "";
                clsForm.btnOk.PerformClick();
                Assert.Equal(Res("frmDatabaseSet", "Message11"), clsDialogs.Last);
                // A refused name must leave the stored settings untouched.
                Assert.NotEqual("clerk", m_clsSys.ReadFile("DatabaseInfo", "User"));

                clsForm.txtDatabase.Text = "CCMS_Branch";
                clsForm.btnOk.PerformClick();
                Assert.Equal(Res("frmDatabaseSet", "Message13"), clsDialogs.Last);
            }
            Assert.False(clsForm.Visible);
            // Clearing IsServer writes "false" for both Integrated and IsServer.
            Assert.Equal(new[] { "127.0.0.1", "1444", "CCMS_Branch", "clerk", "false", "false" },
                Array.ConvertAll(new[] { "Server", "Port", "Database", "User", "Integrated", "IsServer" }, s => m_clsSys.ReadFile("DatabaseInfo", s)));
        }

        [Fact]
        public void DeviceSettings_StoreReaderAndPort_EnableCheckedMeterKinds_NoneCheckedRefused()
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            List<string> lstEnabled = new List<string>();
            // The kinds enabled now are kept so finally can restore exactly this set.
            using (DbDataReader clsReader = clsOperate.GetRecord("MeterKind", "MK_Id", "MK_Enabled", "=", "1", ""))
                while (clsReader.Read()) lstEnabled.Add(clsReader["MK_Id"].ToString());
            DeviceMgtCtr clsDevice = new DeviceMgtCtr();
            frmDeviceMgt clsForm = clsDevice.DeviceMgtForm;
            try
            {
                using (Dialogs clsDialogs = new Dialogs())
                {
                    clsForm.Show();
                    foreach (ListViewItem clsItem in clsForm.lstvMeter.Items) clsItem.Checked = false;
                    clsForm.btnOk.PerformClick();
                    Assert.Equal(Res("frmDeviceMgt", "Message1"), clsDialogs.Last);
                    Assert.False(clsOperate.CheckRecord("MeterKind", "MK_Enabled", "=", "1"));

                    foreach (ListViewItem clsItem in clsForm.lstvMeter.Items)
                        clsItem.Checked = clsItem.Tag.ToString() == "29" || clsItem.Tag.ToString() == "9";
                    // The Decard reader is stored as ReaderKind "3", and port index 2 is stored as
                    // "2".
                    clsForm.rdoIC_Decard.Checked = true;
                    clsForm.cboSerialPort.SelectedIndex = 2;
                    clsForm.btnOk.PerformClick();
                    Assert.Equal(Res("frmDeviceMgt", "Message2"), clsDialogs.Last);
                }
                Assert.Equal("3", RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", ""));
                Assert.Equal("2", RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", ""));
                Assert.Equal("1", clsOperate.GetFieldValue("MeterKind", "MK_Enabled", "MK_Id", "=", "29", ""));
                // Kind 30 was left unchecked, so it must stay disabled.
                Assert.Equal("0", clsOperate.GetFieldValue("MeterKind", "MK_Enabled", "MK_Id", "=", "30", ""));
            }
            finally
            {
                // Disables every kind, then re-enables only the saved ones, so kinds enabled by
                // this test do not stay on.
                clsOperate.UpdateRecord("MeterKind", "MK_Enabled", "0", "MK_Id", ">", "0");
                foreach (string sId in lstEnabled) clsOperate.UpdateRecord("MeterKind", "MK_Enabled", "1", "MK_Id", "=", sId);
            }
        }
    }
}
