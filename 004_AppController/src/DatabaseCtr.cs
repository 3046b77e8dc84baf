/*
 * Provides the shared behaviour of the database settings dialog for its create and set subclasses.
 * The constructor builds the form, opens the resource INI file and wires its handlers, including
 * the abstract btnOk_Click that each subclass supplies. On load, InitFormView sets captions from
 * the resource file, then SetFormView fills the inputs from the DatabaseInfo section of the system
 * INI file. CheckText validates the inputs before a subclass saves them, and Result tells the
 * caller how the dialog ended. The title label also works as a drag handle: the three mouse
 * handlers share a stored offset and a drag flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.View;
using Brametia.Files;

namespace App.Controller
{
    public abstract class DatabaseCtr
    {
        protected frmDatabaseSet m_frmDatabaseSet;
        protected IniFile m_clsIniFile;
        /// <summary>
        /// Starts as DialogResult.None. It is set to OK by DatabaseCreateCtr on success and to
        /// Cancel by the exit button; other ways of closing leave it unchanged.
        /// </summary>
        protected DialogResult m_Result;
        /// <summary>
        /// Holds the negated cursor position inside the title label at mouse-down. It is read on
        /// each mouse move while m_bLeftFlag is set.
        /// </summary>
        private Point m_clsMouseOff;
        private bool m_bLeftFlag;

        #region 公有属性
        public frmDatabaseSet DatabaseSetForm
        {
            get { return m_frmDatabaseSet; }
            set { m_frmDatabaseSet = value; }
        }
        public DialogResult Result
        {
            get { return m_Result; }
            set { m_Result = value; } 
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// The handlers are bound to virtual and abstract methods, so the subclass overrides of
        /// btnOk_Click, InitFormView and SetFormView are the ones that run.
        /// </summary>
        public DatabaseCtr()
        {
            m_frmDatabaseSet = new frmDatabaseSet();
            //加载特效
            FormCtr.LoadSpecialEfficacy(m_frmDatabaseSet);

            //配置文件对象
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.ResFileName);

            //事件绑定
            this.m_frmDatabaseSet.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.m_frmDatabaseSet.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.m_frmDatabaseSet.Load += new System.EventHandler(this.m_frmDatabaseSet_Load);
            this.m_frmDatabaseSet.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.m_frmDatabaseSet.chkIsServer.CheckedChanged += new System.EventHandler(this.chkIsServer_CheckedChanged);
            this.m_frmDatabaseSet.picClose.Click += new System.EventHandler(this.picClose_Click);
            this.m_frmDatabaseSet.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseDown);
            this.m_frmDatabaseSet.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseMove);
            this.m_frmDatabaseSet.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseUp);
        }
        #endregion


        #region 实用函数
        /// <summary>
        /// 设置界面
        /// </summary>
        protected virtual void SetFormView()
        {
            //系统配置文件对象
            IniFile clsSysFile = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.SysFileName);

            // Text values are trimmed and copied as they are. The server and address values may be
            // replaced below if setting the check box fires its handler.
            m_frmDatabaseSet.txtServer.Text = clsSysFile.ReadFile("DatabaseInfo", "Server").Trim();
            m_frmDatabaseSet.txtPort.Text = clsSysFile.ReadFile("DatabaseInfo", "Port").Trim();
            m_frmDatabaseSet.txtDatabase.Text = clsSysFile.ReadFile("DatabaseInfo", "Database").Trim();
            m_frmDatabaseSet.txtUser.Text = clsSysFile.ReadFile("DatabaseInfo", "User").Trim();
            m_frmDatabaseSet.txtPassword.Text = clsSysFile.ReadFile("DatabaseInfo", "Password").Trim();
            m_frmDatabaseSet.txtDatabasePath.Text = clsSysFile.ReadFile("DatabaseInfo", "DatabasePath").Trim();

            // IsServer and Integrated default to "true" when absent, so a new file shows the
            // server box checked and Windows login selected. If checking the box changes its
            // state, chkIsServer_CheckedChanged runs and overwrites the server text just loaded. A
            // value that is not a boolean makes Boolean.Parse throw, and the load handler shows
            // the error.
            if (Boolean.Parse(clsSysFile.ReadFile(
                "DatabaseInfo", "IsServer", "true").Trim()) == true)
            {
                m_frmDatabaseSet.chkIsServer.Checked = true;
            }
            else
            {
                m_frmDatabaseSet.chkIsServer.Checked = false;
            }
            if (Boolean.Parse(clsSysFile.ReadFile(
               "DatabaseInfo", "Integrated", "true").Trim()) == true)
            {
                m_frmDatabaseSet.rdoWindows.Checked = true;
            }
            else
            {
                m_frmDatabaseSet.rdoSql.Checked = true;
            }            
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected virtual void InitFormView()
        {
            // All captions come from the frmDatabaseSet section. Subclasses call this first and
            // then set the title and the path label themselves.
            m_frmDatabaseSet.lblServer.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblServer").Trim();
            m_frmDatabaseSet.lblPort.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblPort").Trim();
            m_frmDatabaseSet.lblDatabase.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblDatabase").Trim();
            m_frmDatabaseSet.lblUser.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblUser").Trim();
            m_frmDatabaseSet.lblPassword.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "lblPassword").Trim();
            m_frmDatabaseSet.rdoWindows.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "rdoWindows").Trim();
            m_frmDatabaseSet.rdoSql.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "rdoSql").Trim();
            m_frmDatabaseSet.grpLogin.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "grpLogin").Trim();
            m_frmDatabaseSet.btnOk.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "btnOk").Trim();
            m_frmDatabaseSet.btnExit.Text 
                = m_clsIniFile.ReadFile("frmDatabaseSet", "btnExit").Trim();
            m_frmDatabaseSet.btnBrowse.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "btnBrowse").Trim();
            m_frmDatabaseSet.chkIsServer.Text
                = m_clsIniFile.ReadFile("frmDatabaseSet", "chkIsServer").Trim();        
        }

        /// <summary>
        /// 验证界面
        /// </summary>
        /// <returns>true成功</returns>
        protected virtual bool CheckText()
        {
            //如果当前的系统不是数据库服务器 
            if (m_frmDatabaseSet.chkIsServer.Checked == false)
            {
                //检查服务器IP地址
                if (m_frmDatabaseSet.txtServer.Text.Trim().Length <= 0)
                {
                    // When the machine is not the server, the address and port are checked in this
                    // order: empty address, empty port, not an IP address, not an integer, out of
                    // range. The first failure shows its message and returns false.
                    MessageBox.Show(
                        m_clsIniFile.ReadFile("frmDatabaseSet", "Message10")
                        , ""
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Asterisk);
                    return false;
                }
                //检查端口
                if (m_frmDatabaseSet.txtPort.Text.Trim().Length <= 0)
                {
                    MessageBox.Show(
                        m_clsIniFile.ReadFile("frmDatabaseSet", "Message17")
                        , ""
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Asterisk);
                    return false;
                }
                else //验证IP与端口是否合法的IP格式
                {
                    try //验证IP是否合法
                    {
                        System.Net.IPAddress.Parse(m_frmDatabaseSet.txtServer.Text.Trim());
                    }
                    catch
                    {
                        MessageBox.Show(
                            m_clsIniFile.ReadFile("frmDatabaseSet", "Message16")
                            , ""
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Asterisk);
                        return false;
                    }
                    try //验证端口是否是0到65535间的数字
                    {
                        // Int32.Parse rejects non-digits and values outside the int range, such as
                        // 99999999999. The check below then keeps the port between 0 and 65535, so
                        // 70000 gets Message19.
                        Int32.Parse(m_frmDatabaseSet.txtPort.Text.Trim());
                    }
                    catch
                    {
                        MessageBox.Show(
                            m_clsIniFile.ReadFile("frmDatabaseSet", "Message18")
                            , ""
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Asterisk);
                        return false;
                    }
                    if (Int32.Parse(m_frmDatabaseSet.txtPort.Text.Trim()) < 0
                        || Int32.Parse(m_frmDatabaseSet.txtPort.Text.Trim()) > 65535)
                    {
                        MessageBox.Show(
                            m_clsIniFile.ReadFile("frmDatabaseSet", "Message19")
                            , ""
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
            } 
            //检查数据库名
            if (m_frmDatabaseSet.txtDatabase.Text.Trim().Length <= 0)
            {
                // A database name and user are required in both modes. The password may be left
                // empty.
                MessageBox.Show(
                   m_clsIniFile.ReadFile("frmDatabaseSet", "Message11")
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Asterisk);
                return false;
            }
            //检查登录用户名
            if (m_frmDatabaseSet.txtUser.Text.Trim().Length <= 0)
            {
                MessageBox.Show(
                    m_clsIniFile.ReadFile("frmDatabaseSet", "Message12")
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Asterisk);
                return false;
            }
            //检查备份路径
            if (m_frmDatabaseSet.chkIsServer.Checked == true)
            {
                // The database path is required only in server mode, the only mode in which its
                // box is enabled.
                if (m_frmDatabaseSet.txtDatabasePath.Text.Trim().Length <= 0)
                {
                    MessageBox.Show(
                   m_clsIniFile.ReadFile("frmDatabaseSet", "Message8")
                   , ""
                   , MessageBoxButtons.OK
                   , MessageBoxIcon.Asterisk);
                    return false;
                }
            } return true;
        }
        #endregion

        #region 窗体事件
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected virtual void m_frmDatabaseSet_Load(object sender, EventArgs e)
        {
            // Captions are set before values. An exception in either step, such as a non-boolean
            // flag in the system file, is shown and the dialog stays open with whatever was filled
            // so far.
            try
            {
                //设置界面
                InitFormView();
                SetFormView();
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

        /// <summary>
        /// 确认对话框
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected abstract void btnOk_Click(object sender, EventArgs e);

        /// <summary>
        /// 切换是否为数据库服务器
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected virtual void chkIsServer_CheckedChanged(object sender, EventArgs e)
        {
            if (m_frmDatabaseSet.chkIsServer.Checked == true)
            {
                m_frmDatabaseSet.txtServer.Enabled = false;
                m_frmDatabaseSet.txtPort.Enabled = false;
                m_frmDatabaseSet.txtDatabasePath.Enabled = true;
                m_frmDatabaseSet.btnBrowse.Enabled = true;
                m_frmDatabaseSet.txtServer.Text = "127.0.0.1";
            }
            else
            {
                m_frmDatabaseSet.txtServer.Enabled = true;
                m_frmDatabaseSet.txtPort.Enabled = true;
                m_frmDatabaseSet.txtDatabasePath.Enabled = false;
                m_frmDatabaseSet.btnBrowse.Enabled = false;
            }
        }

        /// <summary>
        /// 窗体退出
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected virtual void btnExit_Click(object sender, EventArgs e)
        {
            // Cancel is recorded before closing so the caller can tell an exit from a successful
            // create.
            m_Result = DialogResult.Cancel;
            m_frmDatabaseSet.Close();
        }

        /// <summary>
        /// 打开对话框        
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected virtual void btnBrowse_Click(object sender, EventArgs e)
        {
            // The chosen folder is stored with one trailing backslash. A folder already ending in
            // a backslash, such as a drive root, is kept as is; any other folder gets one
            // appended.
            if (m_frmDatabaseSet.fldDatabasePath.ShowDialog() == 
                DialogResult.OK)
            {
                if (m_frmDatabaseSet.fldDatabasePath.SelectedPath.Trim().Substring(
                    m_frmDatabaseSet.fldDatabasePath.SelectedPath.Length-1) == "\\")
                {
                    m_frmDatabaseSet.txtDatabasePath.Text 
                        = m_frmDatabaseSet.fldDatabasePath.SelectedPath.Trim();
                }
                else
                {
                    m_frmDatabaseSet.txtDatabasePath.Text
                        = m_frmDatabaseSet.fldDatabasePath.SelectedPath.Trim() + "\\";
                }
            }
        }

        #region 移动窗体
        /// <summary>
        /// 点击关闭按钮接收事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数对象</param>
        private void picClose_Click(object sender, EventArgs e)
        {
            // m_Result is left as it was, so a fresh controller still reports DialogResult.None.
            m_frmDatabaseSet.Close();
        }
        /// <summary>
        /// 滑动标题栏接收事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数对象</param>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // No drag starts, moves or ends while the form is maximized.
            if (m_frmDatabaseSet.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // The offset is the negated click point within the label. For example, a click at
                // (30, 8) stores (-30, -8).
                m_clsMouseOff = new Point(-e.X, -e.Y);
                m_bLeftFlag = true;
            } //鼠标左击把当前窗体移动的标志正确
        }
        /// <summary>
        /// 移动鼠标接受事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数对象</param>
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmDatabaseSet.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                // The form's location becomes the screen cursor position plus that offset. A
                // cursor at (500, 300) places the form at (470, 292), keeping the grabbed point
                // under the pointer.
                Point clsTmpPoint = Control.MousePosition;
                clsTmpPoint.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
                m_frmDatabaseSet.Location = clsTmpPoint;
            }//获取鼠标坐标让窗体重绘
        }
        /// <summary>
        /// 松开鼠标接受事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数对象</param>
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_frmDatabaseSet.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                // Clearing the flag ends the drag. A mouse-up that arrives while the form is
                // maximized returns early and leaves the flag set.
                m_bLeftFlag = false;
            }//松开鼠标把当前窗体移动的标志复位
        }
        #endregion
        #endregion
    }
}
