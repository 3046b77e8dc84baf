/*
 * Prepares the configuration file, connects to a database, runs the registration checks and
 * operator login, and only then runs the main machine management form. If an Access database file
 * sits beside the executable, that file is used; otherwise the SQL connection settings are read
 * from the system ini file. Each failed step shows a message from the resource ini file and
 * returns before the main form starts. The static DBOper values set here are shared state for
 * later code, and the connection is closed after the main form's message loop ends.
 */
using System;
using System.Windows.Forms;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;
using App.Controller;
using App.View;

namespace App.DeviceTools
{
    /// <summary>
    /// 机床管理系统
    /// </summary>
    static class MachineTools
    {
        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                // Both visual-style calls must come before any window is created, which is why
                // they run first.
                Application.SetCompatibleTextRenderingDefault(false);

                //配置文件创建
                if (!Brametia.Files.FileOperate.FileExists(FileOperate.GetApplicationDir() + Bus.Public.FileOper.SysFileName.Trim()))
                {
                    // Default settings are written before the ini readers below are created, so
                    // the system file exists when it is read.
                    Bus.Public.FileOper.SetDefaultInfo();
                }

                IniFile iniSys = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.SysFileName);
                // The resource file supplies the text for every failure message below.
                IniFile iniRes = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.ResFileName);

                //连接数据库
                if (FileOperate.FileExists(FileOperate.GetApplicationDir() + "CCMS_DB.mdb"))
                {
                    // On the Access path, the connection uses only the file name and password,
                    // with both trailing flags set to true.
                    DBOper.Server = ServerFactory.CreateA(DbServerType.AccessType);
                    DBOper.DatabaseName = FileOperate.GetApplicationDir() + "CCMS_DB.mdb";
                    DBOper.UserPsw = "YOUR_DB_PASSWORD";
                    DBOper.FullBackupName = FileOperate.GetApplicationDir() + "CCMS_DB_Full.mdb";
                    DBOper.DiffBackupName = FileOperate.GetApplicationDir() + "CCMS_DB_Diff.mdb";
                    DBOper.Server.ConnectDataBase("", "", DBOper.DatabaseName, "", DBOper.UserPsw, true, true);
                    DBOper.IsServer = true;
                }
                else
                {
                    DBOper.Server = ServerFactory.CreateA(DbServerType.SqlType);
                    DBOper.ServerName = iniSys.ReadFile("DatabaseInfo", "Server").Trim();
                    DBOper.ServerPort = iniSys.ReadFile("DatabaseInfo", "Port").Trim();
                    DBOper.DatabaseName = iniSys.ReadFile("DatabaseInfo", "Database").Trim();
                    DBOper.UserName = iniSys.ReadFile("DatabaseInfo", "User").Trim();
                    DBOper.UserPsw = iniSys.ReadFile("DatabaseInfo", "Password").Trim();
                    // A missing or non-boolean Integrated value makes bool.Parse throw, so the
                    // setting falls back to false. IsServer below falls back to true in the same
                    // way.
                    try { DBOper.Integrated = bool.Parse(iniSys.ReadFile("DatabaseInfo", "Integrated").Trim()); }
                    catch { DBOper.Integrated = false; }

                    try { DBOper.IsServer = bool.Parse(iniSys.ReadFile("DatabaseInfo", "IsServer").Trim()); }
                    catch { DBOper.IsServer = true; }

                    // Backup names join the configured folder and the database name with no
                    // separator added, so DatabasePath needs its own trailing separator. For
                    // example, "D:\Bak\" and "Tools" give "D:\Bak\Tools_Full.bak".
                    DBOper.FullBackupName = iniSys.ReadFile("DatabaseInfo", "DatabasePath").Trim() + DBOper.DatabaseName + "_Full.bak";
                    DBOper.DiffBackupName = iniSys.ReadFile("DatabaseInfo", "DatabasePath").Trim() + DBOper.DatabaseName + "_Diff.bak";

                    try
                    {
                        DBOper.Server.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                    }
                    catch
                    {
                        // A failed SQL connection shows a message and ends startup.
                        MessageBox.Show(iniRes.ReadFile("frmDatabaseSet", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                //检查注册日期
                if (RegistOper.CheckDateTime() == false)
                {
                    // A failed date check stops startup outright, with no wizard offered.
                    MessageBox.Show(iniRes.ReadFile("frmRegister", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //检查注册状态
                if (RegistOper.CheckRegisterStatus() == false)
                {
                    // In an unregistered state, the registration wizard opens. Only a Cancel
                    // result ends the program; any other result goes on to the next check.
                    MessageBox.Show(iniRes.ReadFile("frmRegister", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    //注册向导
                    RegisterWizardCtr registerWizardCtr = new RegisterWizardCtr();
                    registerWizardCtr.RegisterForm.ShowDialog();

                    //退出机床管理
                    if (registerWizardCtr.Result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                //检查注册期限
                if (RegistOper.CheckRegisterDate() == true)
                {
                    // The sense is reversed here: true means the registration period needs the
                    // wizard again.
                    MessageBox.Show(iniRes.ReadFile("frmRegister", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    //注册向导
                    RegisterWizardCtr registerWizardCtr = new RegisterWizardCtr();
                    registerWizardCtr.RegisterForm.ShowDialog();

                    //退出机床管理
                    if (registerWizardCtr.Result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                //操作员登录
                LoginCtr loginCtr = new LoginCtr();
                // Login runs as a modal dialog, so Application.Run is reached only when the login
                // controller's Result is anything other than Cancel.
                loginCtr.LoginForm.ShowDialog();

                //退出机床管理
                if (loginCtr.Result == DialogResult.Cancel)
                {
                    return;
                }

                //登陆成功，进入机床管理
                Application.Run(new MachineMgtCtr().MachineMgtForm);

                //断开数据库连接
                DBOper.Server.DisconnectDataBase();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown. Steps after the one that threw, including
                // the database disconnect, do not run.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
