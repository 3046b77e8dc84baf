/*
 * Implements the settings variant of the shared database dialog. It keeps the base load and
 * validation and sets its own title and backup-path caption. On OK it writes the form's values
 * straight into the DatabaseInfo section of the system INI file and closes. Unlike the create
 * variant it contacts no database and does not set m_Result.
 */
using System;
using System.Windows.Forms;
using App.View;
using Brametia.Files;
using Bus.Public;

namespace App.Controller
{
    public sealed class DatabaseSetCtr : DatabaseCtr
    {
        protected override void SetFormView()
        {
            base.SetFormView();
        }

        protected override void InitFormView()
        {
            base.InitFormView();
            // The title comes from key frmDatabaseSet without trimming. The path label reads
            // lblDatabaseBackup.
            m_frmDatabaseSet.lblTitle.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "frmDatabaseSet");
            m_frmDatabaseSet.lblDatabasePath.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblDatabaseBackup").Trim();
        }

        /// <summary>
        /// 确认对话框
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                //验证界面
                if (CheckText() == false)
                {
                    return;
                }
                //系统配置文件对象
                IniFile clsSystemFile = new IniFile(
                    FileOperate.GetApplicationDir() + FileOper.SysFileName);
                // Values are written only after CheckText passes. In server mode this includes the
                // disabled address box, which holds 127.0.0.1.
                clsSystemFile.WirteFile("DatabaseInfo", "Server" 
                    ,m_frmDatabaseSet.txtServer.Text.Trim());
                clsSystemFile.WirteFile("DatabaseInfo", "Port"
                    , m_frmDatabaseSet.txtPort.Text.Trim());
                clsSystemFile.WirteFile("DatabaseInfo", "Database"
                    , m_frmDatabaseSet.txtDatabase.Text.Trim());
                clsSystemFile.WirteFile("DatabaseInfo", "User"
                    , m_frmDatabaseSet.txtUser.Text.Trim());
                clsSystemFile.WirteFile("DatabaseInfo", "Password"
                    , m_frmDatabaseSet.txtPassword.Text.Trim());
                // The flags are written as lowercase true and false, which Boolean.Parse in
                // SetFormView reads back.
                if (m_frmDatabaseSet.rdoWindows.Checked == true)
                {
                    clsSystemFile.WirteFile("DatabaseInfo", "Integrated", "true");                
                }

                else
                {
                    clsSystemFile.WirteFile("DatabaseInfo", "Integrated", "false");                 
                }
                if (m_frmDatabaseSet.chkIsServer.Checked == true)
                {
                    clsSystemFile.WirteFile("DatabaseInfo", "IsServer", "true");
                }
                else
                {
                    clsSystemFile.WirteFile("DatabaseInfo", "IsServer", "false");
                }
 
                // The path is saved in both modes. Outside server mode CheckText does not require
                // it, so an empty value may be stored.
                clsSystemFile.WirteFile("DatabaseInfo", "DatabasePath"
                    , m_frmDatabaseSet.txtDatabasePath.Text.Trim());
                MessageBox.Show(
                    m_clsIniFile.ReadFile("frmDatabaseSet", "Message13")
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Asterisk);
               
                // Result is not set here, so a fresh controller still reports DialogResult.None
                // after a save.
                m_frmDatabaseSet.Close();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }       
        }
    }
}
