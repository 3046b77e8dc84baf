/*
 * Starts the meter management desktop program and chooses which management window to open. It
 * reads settings from a system file in the application folder, writing defaults first when that
 * file is absent, and uses a second file in the same folder for every message shown to the user.
 * It then connects through DBOper.Server, either to a local Access file or to a SQL server, and
 * runs the date and registration checks and the login dialog. Finally one database query picks the
 * form that runs the message loop, and the connection is closed once that form exits.
 */
namespace App.CommonMeter
{
    using App.Controller;
    using Bus.Public;
    using Brametia.DBServer;
    using Brametia.Files;
    using System;
    using System.Data.Common;
    using System.Windows.Forms;

    internal static class CommonMeter
    {
        /// <summary>
        /// Windows Forms dialogs and the message loop need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // resultFile holds the system settings and resFile holds the message texts; both
                // are read later, so defaults written below are already in place when resultFile
                // is first read.
                IniFile resultFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
                IniFile resFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
                if (!FileOperate.FileExists(FileOperate.GetApplicationDir() + FileOper.SysFileName.Trim()))
                {
                    FileOper.SetDefaultInfo();
                }
                // Finding the Access file in the application folder takes priority, and in that
                // case the DatabaseInfo settings are never read.
                if (FileOperate.FileExists(FileOperate.GetApplicationDir() + "CCMS_DB.mdb"))
                {
                    DBOper.Server = ServerFactory.CreateA(DbServerType.AccessType);
                    DBOper.DatabaseName = FileOperate.GetApplicationDir() + "CCMS_DB.mdb";
                    DBOper.UserPsw = "<ACCESS_DB_PASSWORD>";
                    DBOper.FullBackupName = FileOperate.GetApplicationDir() + "CCMS_DB_Full.mdb";
                    DBOper.DiffBackupName = FileOperate.GetApplicationDir() + "CCMS_DB_Diff.mdb";
                    // Access needs no server, port or user name, so those are passed as empty
                    // strings.
                    DBOper.Server.ConnectDataBase("", "", DBOper.DatabaseName, "", DBOper.UserPsw, true, true);
                    DBOper.IsServer = true;
                }
                else
                {
                    DBOper.Server = ServerFactory.CreateA(DbServerType.SqlType);
                    DBOper.ServerName = resultFile.ReadFile("DatabaseInfo", "Server").Trim();
                    DBOper.ServerPort = resultFile.ReadFile("DatabaseInfo", "Port").Trim();
                    DBOper.DatabaseName = resultFile.ReadFile("DatabaseInfo", "Database").Trim();
                    DBOper.UserName = resultFile.ReadFile("DatabaseInfo", "User").Trim();
                    DBOper.UserPsw = resultFile.ReadFile("DatabaseInfo", "Password").Trim();
                    try
                    {
                        // A missing or non-boolean value makes bool.Parse throw, so Integrated
                        // falls back to false, while IsServer below falls back to true.
                        DBOper.Integrated = bool.Parse(resultFile.ReadFile("DatabaseInfo", "Integrated").Trim());
                    }
                    catch
                    {
                        DBOper.Integrated = false;
                    }
                    try
                    {
                        DBOper.IsServer = bool.Parse(resultFile.ReadFile("DatabaseInfo", "IsServer").Trim());
                    }
                    catch
                    {
                        DBOper.IsServer = true;
                    }
                    // The path is joined by plain concatenation, so it must end with a separator:
                    // "D:\Bak\" with database "Meter" gives "D:\Bak\Meter_Full.bak".
                    DBOper.FullBackupName = resultFile.ReadFile("DatabaseInfo", "DatabasePath").Trim() + DBOper.DatabaseName + "_Full.bak";
                    DBOper.DiffBackupName = resultFile.ReadFile("DatabaseInfo", "DatabasePath").Trim() + DBOper.DatabaseName + "_Diff.bak";
                    // A failed SQL connection ends the program before any registration check or
                    // login.
                    try
                    {
                        DBOper.Server.ConnectDataBase(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                    }
                    catch
                    {
                        MessageBox.Show(resFile.ReadFile("frmDatabaseSet", "Message9"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // A failed date check ends the program.
                if (!RegistOper.CheckDateTime())
                {
                    MessageBox.Show(resFile.ReadFile("frmRegister", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // When registration fails the wizard is shown, and only a cancelled wizard ends
                // the program.
                if (!RegistOper.CheckRegisterStatus())
                {
                    MessageBox.Show(resFile.ReadFile("frmRegister", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    RegisterWizardCtr RegWizard = new RegisterWizardCtr();
                    RegWizard.RegisterForm.ShowDialog();
                    if (RegWizard.Result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Here a true result, not a false one, leads to the wizard, and a cancel there
                // likewise exits.
                if (RegistOper.CheckRegisterDate())
                {
                    MessageBox.Show(resFile.ReadFile("frmRegister", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    RegisterWizardCtr controller = new RegisterWizardCtr();
                    controller.RegisterForm.ShowDialog();
                    if (controller.Result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                LoginCtr login = new LoginCtr();
                login.LoginForm.ShowDialog();
                // A cancelled login leaves Main without reaching DisconnectDataBase.
                if (login.Result != DialogResult.Cancel)
                {
                    int METER_ID;
                    // Only the first joined row, ordered by AK_Id, decides the meter kind; any
                    // later rows are ignored.
                    using (DbDataReader reader = DBOper.Server.ExecuteQueryCmd("select * from AccountKind, MeterKind where AK_MeterId = MK_Id and MK_Id in (4, 22, 29, 40,48) order by AK_Id"))
                    {
                        if (reader.Read())
                        {
                            METER_ID = int.Parse(reader["MK_Id"].ToString());
                        }
                        else
                        {
                            // With no matching row the value 0 falls through to the default
                            // message.
                            METER_ID = 0;
                        }
                    }

                    // Application.Run blocks until the chosen form closes; kinds 4 and 22 open the
                    // same form.
                    switch(METER_ID)
                    {
                        case 40:
                            Application.Run(new MeterMgt26Ctr().MeterMgtForm);
                            break;
                        case 29:
                            Application.Run(new MeterMgt19Ctr().MeterMgtForm);
                            break;
                        case 48:
                            Application.Run(new MeterMgt32Ctr().MeterMgtForm);
                            break;
                        case 4:
                            Application.Run(new MeterMgt22Ctr().MeterMgtForm);
                            break;
                        case 22:
                            Application.Run(new MeterMgt22Ctr().MeterMgtForm);
                            break;
                        default:
                            MessageBox.Show(resFile.ReadFile("frmMeterMgt", "SysMessage"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;
                    }
                    // Reached after the form closes or after the default message, so the
                    // connection is closed on both paths.
                    DBOper.Server.DisconnectDataBase();
                }
            }
            catch (Exception exception)
            {
                // Any exception not handled above, from setup, a query or a form, ends the program
                // with its message shown.
                MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
