/*
 * Runs the main window: it builds frmMain, fills its captions from a settings file in the
 * application directory, and shows one management screen at a time inside the pMain panel. The
 * constructor only subscribes handlers. Load then applies captions and the maximized layout, Shown
 * opens the first screen chosen by m_Typee, and later screens follow button clicks. Each screen
 * comes from its own controller, which is given the main form and embedded through OpenTForm. A
 * timer requests full database backups, and the title label stands in for the window frame's move,
 * maximize, minimize and close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;
using Bus.Entity;
using App.View;

namespace App.Controller
{
    public sealed class MainCtr
    {
        private frmMain m_frmMain = null;
        private IniFile m_clsIniFile = null;
        /// <summary>
        /// Static, so every MainCtr shares it; each constructor replaces it, and the backup tick
        /// uses whichever instance was created last.
        /// </summary>
        private static DbOperate m_clsDbOperate = null;
        public frmMain MainForm
        {
            get{ return m_frmMain; }
        }
        //0-MainForm 1-UserControl 2.SellControl 3.PriceControl 4.AccountControl 5.QueryControl
        public int m_Typee = 2;
        //鼠标在窗体移动时辅助点
        private Point m_clsMouseOff;
        //鼠标左键是否按下
        private bool m_bLeftFlag;
        /// <summary>
        /// Nothing is displayed here, so a caller can set m_Typee after construction and before the
        /// form is shown to choose the first screen.
        /// </summary>
        public MainCtr()
        {
            m_frmMain = new frmMain();
            FormCtr.LoadSpecialEfficacy(m_frmMain);
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            //界面事件绑定
            m_frmMain.Load += new EventHandler(this.m_frmMain_Load);
            // All six navigation controls share one handler, which tells them apart by the
            // sender's Name; a control whose Name matches no case opens nothing.
            m_frmMain.btnUserMgt.Click += new EventHandler(this.btnUserMgt_Click);
            m_frmMain.btnSellMgt.Click += new EventHandler(this.btnUserMgt_Click);
            m_frmMain.btnAccountMgt.Click += new EventHandler(this.btnUserMgt_Click);
            m_frmMain.btnPriceMgt.Click += new EventHandler(this.btnUserMgt_Click);
            m_frmMain.btnQueryMgt.Click += new EventHandler(this.btnUserMgt_Click);
            m_frmMain.btnOperatorMgt.Click += new EventHandler(this.btnUserMgt_Click);
            m_frmMain.FormClosed += new FormClosedEventHandler(this.m_frmMain_FormClosed);
            m_frmMain.Shown += new EventHandler(this.m_frmMain_Shown);
            m_frmMain.timAutoBackup.Tick += new EventHandler(this.timAutoBackup_Tick);
            m_frmMain.picMinimized.Click += new EventHandler(this.picMinimized_Click);
            m_frmMain.picMaximized.Click += new EventHandler(this.picMaximized_Click);
            m_frmMain.picClose.Click += new EventHandler(this.picClose_Click);
            // Double-clicking the title toggles the window the same way as the maximize picture.
            m_frmMain.lblTitle.DoubleClick += new EventHandler(this.picMaximized_Click);
            m_frmMain.lblTitle.MouseDown += new MouseEventHandler(this.lblTitle_MouseDown);
            m_frmMain.lblTitle.MouseMove += new MouseEventHandler(this.lblTitle_MouseMove);
            m_frmMain.lblTitle.MouseUp += new MouseEventHandler(this.lblTitle_MouseUp);
        }
        /// <summary>
        /// Captions come from section "frmMain", keyed by each control's name. CurOperator must be
        /// set before Load; if it is null, the exception ends up in the Load handler's message box.
        /// </summary>
        private void InitFormView()
        {
            m_frmMain.lblTitle.Text = m_clsIniFile.ReadFile("frmMain", "frmMain");
            m_frmMain.btnUserMgt.Text = m_clsIniFile.ReadFile("frmMain", "btnUserMgt");
            m_frmMain.btnSellMgt.Text = m_clsIniFile.ReadFile("frmMain", "btnSellMgt");
            m_frmMain.btnQueryMgt.Text = m_clsIniFile.ReadFile("frmMain", "btnQueryMgt");
            m_frmMain.btnPriceMgt.Text = m_clsIniFile.ReadFile("frmMain", "btnPriceMgt");
            m_frmMain.btnAccountMgt.Text = m_clsIniFile.ReadFile("frmMain", "btnAccountMgt");
            //------------权限信息--------------
            m_frmMain.btnOperatorMgt.Visible = (OperatorEntityCtr.CurOperator.OperatorRank == 1) ? true : false;
        }

        /// <summary>
        /// Maps m_Typee to a screen: with the default 2 the sell screen opens. 0, and any value
        /// outside 1–5, leaves the panel unchanged.
        /// </summary>
        private void SetFormView()
        {
            switch (m_Typee)
            { 
                case 0:
                    break;
                case 1:
                    UserMgtCtr clsUserMgt = new UserMgtCtr();
                    clsUserMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsUserMgt.UserMgtForm);
                    break;
                case 2:
                    SellMgtCtr clsSellMgt = new SellMgtCtr();
                    clsSellMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsSellMgt.SellMgtForm);
                    break;
                case 3:
                    PriceMgtCtr clsPriceMgt = new PriceMgtCtr();
                    clsPriceMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsPriceMgt.PriceMgtForm);
                    break;
                case 5:
                    QueryMgtCtr clsQueryMgt = new QueryMgtCtr();
                    clsQueryMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsQueryMgt.QueryMgtForm);
                    break;
                case 4:
                    AccountMgtCtr clsAccountMgt = new AccountMgtCtr();
                    clsAccountMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsAccountMgt.AccountMgtForm);
                    break;
            }
        }
        /// <summary>
        /// A Form must have TopLevel false before it can be added to a control collection. WinForms
        /// rejects a top-level control there.
        /// </summary>
        private void OpenTForm(Panel m_Panel, Form m_Form)
        {
            try
            {
                m_Form.TopLevel = false;
                m_Panel.Controls.Add(m_Form);
                m_Form.Show();
                // Maximizing after Show makes the embedded form fill the panel instead of keeping
                // its designed size.
                m_Form.WindowState = FormWindowState.Maximized;
                // Keeps the new form and the control named picBack as a backdrop. Other children
                // this loop reaches are taken out, so the previous screen leaves the panel.
                for (int i = 0; i < m_Panel.Controls.Count; i++)
                {
                    if (m_Panel.Controls[i] != m_Form && m_Panel.Controls[i].Name != "picBack")
                    {
                        m_Panel.Controls.RemoveAt(i);
                    }
                }
            }
            catch (Exception) { }
        }
        //--------------------事件---------------------
        private void m_frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Captions are set before the window-state change, and either step failing is
                // reported instead of stopping the form from loading.
                this.InitFormView();
                // Reuses the toggle. When the form is not yet maximized, this makes it borderless,
                // caps its size at the primary screen's working area so the taskbar stays
                // uncovered, and then maximizes it.
                picMaximized_Click(sender, e);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, Message.MsgTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
        private void m_frmMain_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load, so the first screen is embedded once captions and window
            // state are already in place.
            this.SetFormView();
        }
        private void m_frmMain_FormClosed(object sender, EventArgs e)
        {
        }

        private void btnUserMgt_Click(object sender, EventArgs e)
        {
            // The cast requires every sender to be a PictureBox; any other control type throws
            // InvalidCastException, and this handler does not catch it.
            PictureBox picTmp = (PictureBox)sender;
            switch (picTmp.Name)
            {
                case "btnSellMgt":
                    SellMgtCtr clsSellMgt = new SellMgtCtr();
                    clsSellMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsSellMgt.SellMgtForm);
                    break;
                case "btnUserMgt":
                    UserMgtCtr clsUserMgt = new UserMgtCtr();
                    clsUserMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsUserMgt.UserMgtForm);
                    break;
                case "btnPriceMgt":
                    PriceMgtCtr clsPriceMgt = new PriceMgtCtr();
                    clsPriceMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsPriceMgt.PriceMgtForm);
                    break;
                case "btnQueryMgt":
                    QueryMgtCtr clsQueryMgt = new QueryMgtCtr();
                    clsQueryMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsQueryMgt.QueryMgtForm);
                    break;
                case "btnAccountMgt":
                    AccountMgtCtr clsAccountMgt = new AccountMgtCtr();
                    clsAccountMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsAccountMgt.AccountMgtForm);
                    break;
                // The operator screen can be reached only through this button, which InitFormView
                // hides unless OperatorRank is 1; SetFormView has no case for it.
                case "btnOperatorMgt":
                    OperatorMgtCtr clsOperatorMgt = new OperatorMgtCtr();
                    clsOperatorMgt.m_frmMain = m_frmMain;
                    this.OpenTForm(m_frmMain.pMain, clsOperatorMgt.OperMgtForm);
                    break;
            }
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            m_frmMain.Close();
        }
        private void timTitle_Tick(object sender, EventArgs e)
        {
        }
        private void timAutoBackup_Tick(object sender, EventArgs e)
        {
            // On a machine where DBOper.IsServer is false the tick does nothing, so only the
            // server copy writes backups.
            if (DBOper.IsServer == true)
            {
                // Requests a full backup of DBOper.DatabaseName under the name
                // DBOper.FullBackupName through the shared database object.
                m_clsDbOperate.BackupByFull(DBOper.DatabaseName, DBOper.FullBackupName);
            }
        }
        /// <summary>
        /// Restoring to Normal leaves the border style and MaximumSize that an earlier maximize
        /// set. For example, a 1920×1040 working area keeps the form capped at 1920×1040.
        /// </summary>
        private void picMaximized_Click(object sender, EventArgs e)
        {
            if (m_frmMain.WindowState == FormWindowState.Maximized)
            {
                m_frmMain.WindowState = FormWindowState.Normal;
            }
            else
            {
                m_frmMain.FormBorderStyle = FormBorderStyle.None;
                m_frmMain.MaximumSize = new Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
                m_frmMain.WindowState = FormWindowState.Maximized;
            }
        }
        private void picMinimized_Click(object sender, EventArgs e)
        {
            m_frmMain.WindowState = FormWindowState.Minimized;
        }
        private void picClose_Click(object sender, EventArgs e)
        {
            m_frmMain.Close();
        }
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging is disabled while maximized. A drag started in normal state that ends after
            // maximizing is ended by MouseUp, which clears m_bLeftFlag in every state.
            if (m_frmMain.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // Stores the press point inside the label, negated, so MouseMove can subtract it
                // from the cursor's screen position. Pressing at (30,10) stores (-30,-10).
                m_clsMouseOff = new Point(-e.X,-e.Y); //得到变量的值  
                m_bLeftFlag = true;                  //点击左键按下时标注为true; 
            }
        }
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmMain.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                // Control.MousePosition is in screen coordinates. With the cursor at (500,300) and
                // offset (-30,-10), the form moves to (470,290), which keeps the grabbed point
                // under the cursor.
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);  //设置移动后的位置  
                m_frmMain.Location = mouseSet;
            }
        }
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            m_bLeftFlag = false;
            if (m_frmMain.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                m_bLeftFlag = false;//释放鼠标后标注为false;  
            } 
        }
    }
}
