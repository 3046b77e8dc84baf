/*
 * Implements the create variant of the shared database settings dialog. It keeps the base loading
 * and validation and sets its own title and path caption. On OK it asks DBOper to create the
 * database from the form's values. Only when creation returns true are those values written to the
 * DatabaseInfo section of the system INI file, m_Result set to OK and the dialog closed. Otherwise
 * Message3 is shown and the dialog stays open for correction.
 */
using System;
using System.Windows.Forms;
using App.View;
using Brametia.Files;
using Bus.Public;

namespace App.Controller
{
    public sealed class DatabaseCreateCtr : DatabaseCtr
    {
        /// <summary>
        /// Adds nothing to the base, which fills the inputs from the system INI file.
        /// </summary>
        protected override void SetFormView()
        {
            base.SetFormView();
        }

        protected override void InitFormView()
        {
            base.InitFormView();
            // The title is read without trimming, from the frmDatabaseSet key frmDatabaseCreate.
            // The path caption uses lblDatabasePath, where DatabaseSetCtr reads lblDatabaseBackup.
            m_frmDatabaseSet.lblTitle.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "frmDatabaseCreate");
            m_frmDatabaseSet.lblDatabasePath.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblDatabasePath").Trim();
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

                //获取界面的数据
                string strServer = m_frmDatabaseSet.txtServer.Text.Trim(); 
                string strDatabase = m_frmDatabaseSet.txtDatabase.Text.Trim();
                string strUser = m_frmDatabaseSet.txtUser.Text.Trim();
                string strPassword = m_frmDatabaseSet.txtPassword.Text.Trim();
                string strDatabasePath = m_frmDatabaseSet.txtDatabasePath.Text.Trim();
                string strPort = m_frmDatabaseSet.txtPort.Text.Trim();
                bool bWindow;
                // The radio button and check box become the integrated-login and server flags
                // passed to CreateDatabase.
                if (m_frmDatabaseSet.rdoWindows.Checked == true)
                {
                    bWindow = true;
                }
                else
                {
                    bWindow = false;
                }
                bool bIsServer;
                if (m_frmDatabaseSet.chkIsServer.Checked == true)
                {
                    bIsServer = true;
                }
                else
                {
                    bIsServer = false;
                }
                //创建数据库
                if (DBOper.CreateDatabase(
                    strServer, strPort, strDatabase, strUser
                    , strPassword, bWindow,bIsServer, strDatabasePath) == true)
                {
                    //系统配置文件对象
                    IniFile clsSysFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);

                    // The settings are written only after a successful create, so a failed attempt
                    // leaves the file as it was. The flags go through bool.ToString, which writes
                    // True or False. Boolean.Parse in SetFormView reads these back regardless of
                    // case.
                    clsSysFile.WirteFile("DatabaseInfo", "Server", strServer);
                    clsSysFile.WirteFile("DatabaseInfo", "Port", strPort);
                    clsSysFile.WirteFile("DatabaseInfo", "Database", strDatabase);
                    clsSysFile.WirteFile("DatabaseInfo", "User", strUser);
                    clsSysFile.WirteFile("DatabaseInfo", "Password", strPassword);
                    clsSysFile.WirteFile("DatabaseInfo", "Integrated", bWindow.ToString());
                    clsSysFile.WirteFile("DatabaseInfo", "DatabasePath", strDatabasePath);
                    clsSysFile.WirteFile("DatabaseInfo", "IsServer", bIsServer.ToString()); 

                    MessageBox.Show(
                        m_clsIniFile.ReadFile("frmDatabaseSet", "Message2")
                        , ""
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Asterisk);
                
                    //系统配置文件对象
                    IniFile clsSystemFile = new IniFile(
                        FileOperate.GetApplicationDir() + FileOper.SysFileName);
                    // m_Result is set before Close so the caller can read OK from Result. Leaving
                    // through the exit button sets Cancel instead.
                    m_Result = DialogResult.OK;
                    m_frmDatabaseSet.Close(); 
                }
                else
                {
                    MessageBox.Show(
                       m_clsIniFile.ReadFile("frmDatabaseSet", "Message3")
                       , ""
                       , MessageBoxButtons.OK
                       , MessageBoxIcon.Asterisk);
                    return;
                }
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
