/*
 * Starts the desktop application by running a fixed sequence of startup checks before opening the
 * home page. It reads settings and message text from two INI files in the application directory
 * and chooses the database. If a local Access file is present it uses Access; otherwise it uses
 * the SQL settings from the system INI file. It then connects and upgrades the schema, checks the
 * clock and registration, asks the user to log in, and makes sure account kinds exist. Any failed
 * step shows a localized message and ends the program.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using App.Controller;

using Brametia.DBServer;
using Brametia.Files;

using Bus.Public;
using Bus.Entity;

namespace App.CommonCard
{
    static class CommonCard
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for dialogs and
        /// COM-based controls.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Any exception not handled below ends up in the outer catch. This includes a failed
            // Access connection, which has no handler of its own.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //获取系统信息
                IniFile sysIni = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
                // The messages shown at each failed step are read from this resource file by
                // section and key.
                IniFile resIni = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);

                // When the system file is missing, SetDefaultInfo runs before any database
                // settings are read through sysIni.
                if (!FileOperate.FileExists(FileOperate.GetApplicationDir() + FileOper.SysFileName.Trim()))
                {
                    FileOper.SetDefaultInfo();
                }

                //运行等待提示信息
                ShowInfoCtr showInfo = new ShowInfoCtr();
                showInfo.ShowInfoForm.Show();
                // DoEvents lets the wait form paint before the long database work blocks the UI
                // thread.
                Application.DoEvents();

                //设置服务器启动
                if (FileOperate.FileExists(FileOperate.GetApplicationDir() + "CCMS_DB.mdb"))
                {
                    // When the Access file is present, the SQL settings in the INI file are
                    // ignored completely.
                    DBOper.Server = ServerFactory.CreateA(DbServerType.AccessType);
                    DBOper.DatabaseName = FileOperate.GetApplicationDir() + "CCMS_DB.mdb";
                    DBOper.UserPsw = "<ACCESS_DB_PASSWORD>";

                    // Access backups go next to the database file in the application directory.
                    DBOper.FullBackupName = FileOperate.GetApplicationDir() + "CCMS_DB_Full.mdb";
                    DBOper.DiffBackupName = FileOperate.GetApplicationDir() + "CCMS_DB_Diff.mdb";

                    // Access takes only the file path and password, so the server, port and user
                    // arguments are empty.
                    DBOper.Server.ConnectDataBase("", "", DBOper.DatabaseName, "", DBOper.UserPsw, true, true);
                    DBOper.IsServer = true;
                    if (!DBOper.UpgradeDatabase(DbServerType.AccessType))
                    {
                        MessageBox.Show(resIni.ReadFile("frmDatabaseSet", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                else
                {
                    DBOper.Server = ServerFactory.CreateA(DbServerType.SqlType);
                    DBOper.ServerName = sysIni.ReadFile("DatabaseInfo", "Server").Trim();
                    DBOper.ServerPort = sysIni.ReadFile("DatabaseInfo", "Port").Trim();
                    DBOper.DatabaseName = sysIni.ReadFile("DatabaseInfo", "Database").Trim();
                    DBOper.UserName = sysIni.ReadFile("DatabaseInfo", "User").Trim();
                    DBOper.UserPsw = sysIni.ReadFile("DatabaseInfo", "Password").Trim();
                    // An absent or unparsable Integrated or IsServer value falls back to true
                    // rather than failing startup.
                    try { DBOper.Integrated = bool.Parse(sysIni.ReadFile("DatabaseInfo", "Integrated").Trim()); }
                    catch { DBOper.Integrated = true; }
                    try { DBOper.IsServer = bool.Parse(sysIni.ReadFile("DatabaseInfo", "IsServer").Trim()); }
                    catch { DBOper.IsServer = true; }

                    // No separator is added between the path and the name. A DatabasePath of
                    // "D:\Bak\" with database "Card" gives "D:\Bak\Card_Full.bak", so the path
                    // needs its trailing separator.
                    DBOper.FullBackupName = sysIni.ReadFile("DatabaseInfo", "DatabasePath").Trim() + DBOper.DatabaseName + "_Full.bak";
                    DBOper.DiffBackupName = sysIni.ReadFile("DatabaseInfo", "DatabasePath").Trim() + DBOper.DatabaseName + "_Diff.bak";

                    try { DBOper.Server.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer); }
                    catch
                    {
                        // In server mode the user may create or configure the database; in local
                        // mode a failed connection simply ends startup.
                        if (DBOper.IsServer)
                        {
                            if (MessageBox.Show(resIni.ReadFile("frmDatabaseSet", "Message1"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return;

                            DatabaseCtr databaseCtr = new DatabaseCreateCtr();
                            databaseCtr.DatabaseSetForm.ShowDialog();
                            // Any result other than Cancel continues startup, relying on the setup
                            // dialog to have left a usable connection.
                            if (databaseCtr.Result == DialogResult.Cancel) return;
                        }
                        else
                        {
                            MessageBox.Show(resIni.ReadFile("frmDatabaseSet", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//不能连接本地数据库
                            return;
                        }
                    }

                    // The schema upgrade is skipped only when VerInfo is exactly "V1.01". A
                    // missing key reads as the empty default, so the upgrade runs.
                    if (sysIni.ReadFile("SystemInfo", "VerInfo", "").Trim() != "V1.01")
                    {
                        if (!DBOper.UpgradeDatabase(DbServerType.SqlType))
                        {
                            MessageBox.Show(resIni.ReadFile("frmDatabaseSet", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }

                //隐藏等待提示信息
                showInfo.ShowInfoForm.Close();

                // UpdateDatabase runs for both Access and SQL after the connection and upgrade
                // steps have succeeded.
                if (!DBOper.UpdateDatabase())
                {
                    MessageBox.Show(resIni.ReadFile("frmDatabaseSet", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//系统数据库升级失败
                    return;
                }

                //检查时间
                if (!RegistOper.CheckDateTime())
                {
                    MessageBox.Show(resIni.ReadFile("frmRegister", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//检验计算机时间出现错误
                    return;
                }

                //检查是否需要注册
                if (!RegistOper.CheckRegisterStatus())
                {
                    // An unregistered system opens the register wizard; only Cancel stops startup.
                    MessageBox.Show(resIni.ReadFile("frmRegister", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//此系统未注册
                    RegisterWizardCtr registerWizardCtr = new RegisterWizardCtr();
                    registerWizardCtr.RegisterForm.ShowDialog();
                    if (registerWizardCtr.Result == DialogResult.Cancel) return;
                }

                //检查是否已过期
                if (RegistOper.CheckRegisterDate())
                {
                    MessageBox.Show(resIni.ReadFile("frmRegister", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//此系统已过期
                    RegisterWizardCtr registerWizardCtr = new RegisterWizardCtr();
                    registerWizardCtr.RegisterForm.ShowDialog();
                    if (registerWizardCtr.Result == DialogResult.Cancel) return;
                }

                //登录系统
                LoginCtr loginCtr = new LoginCtr();
                loginCtr.LoginForm.ShowDialog();
                if (loginCtr.Result == DialogResult.Cancel) return;

                //检查账户类型
                DbOperate dbOper = ServerFactory.CreateB(DBOper.Server);
                bool hasAccountKind;
                using (DbDataReader reader = dbOper.GetRecord("AccountKind", "order by AK_Id"))
                {
                    hasAccountKind = reader.HasRows;
                }
                if (!hasAccountKind)
                {
                    MessageBox.Show(resIni.ReadFile("frmDatabaseSet", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//数据库中无账户类型信息,请进行设置
                    // Only an operator with AccountRank 1 may define account kinds when none
                    // exist.
                    if (OperatorEntityCtr.CurOperator.AccountRank != 1)
                    {
                        MessageBox.Show(resIni.ReadFile("frmMain", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);//您没有增加账户类型的权限
                        return;
                    }

                    AccountDefCtr accountDefCtr = new AccountDefCreateCtr();
                    accountDefCtr.AccountKindDef.ShowDialog();
                }
                // The table is queried again after the definition dialog. If it is still empty,
                // the program exits without opening the home page.
                using (DbDataReader reader = dbOper.GetRecord("AccountKind", "order by AK_Id"))
                {
                    if (!reader.HasRows) return;
                }

                //打开主界面
                Application.Run(new HomePageCtr().HomePage);

                //系统关闭，退出连接
                DBOper.Server.DisconnectDataBase();

            }
            catch (Exception ext)
            {
                // The exception message is shown as-is with a Stop icon, and the program then
                // exits.
                MessageBox.Show(ext.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
