/*
 * Drives a report-template design window: the constructor creates the form, applies shared UI
 * effects, opens the resource INI file and wires every button and title-bar event to handlers
 * here. Setup that needs the form is deferred to its Load event, which fills the localized
 * captions and attaches the single report object to the designer viewer. Open, Save, Save As and
 * Preview then all act on that same report object, with the open dialog's FileName tracking the
 * current file. Because the form is borderless, the title label's mouse events move the window and
 * the picture boxes take the minimize, maximize and close roles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;

namespace App.Controller
{
    /// <summary>
    /// designBillController 的控制器
    /// </summary>
    public class DesignBillCtr
    {
        /// <summary>
        /// The one report instance shared by the designer viewer and the load, save and preview
        /// handlers, so changes made in the viewer are what gets saved or previewed.
        /// </summary>
        private gregn6Lib.GridppReport m_clsReport = new gregn6Lib.GridppReportClass();  //报表对象
        private frmDesignBill m_frmDesignBill = null;   //报表设计窗体对象
        /// <summary>
        /// Resource file whose "frmDesignBill" section supplies the window's caption texts.
        /// </summary>
        private IniFile m_clsIniFile;
        /// <summary>
        /// Holds the negated cursor position inside the title label at mouse-down, added to the
        /// screen cursor position while dragging.
        /// </summary>
        private Point m_clsMouseOff;    //鼠标移动量
        private bool m_bLeftFlag;       //标记鼠标左键是否按下

        /// <summary>
        /// 报表设计窗体实例对象
        /// </summary>       
        public frmDesignBill DesignBillForm
        {
            get
            {
                return m_frmDesignBill;
            }
        }

        /// <summary>
        /// 初始化对象、事件
        /// </summary>
        public DesignBillCtr()
        {
            //初始化对象            
            m_frmDesignBill = new frmDesignBill();
            //加载界面控制特效
            FormCtr.LoadSpecialEfficacy(m_frmDesignBill);

            //加载资源文件            
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.ResFileName);

            #region [----- 绑定事件 -----]
            // Captions and the viewer binding are set on Load rather than here, so they are
            // applied only when the form is shown.
            m_frmDesignBill.Load += new System.EventHandler(m_frmDesignBill_Load);

            m_frmDesignBill.btnReturn.Click += new System.EventHandler(btnReturn_Click);
            m_frmDesignBill.btnOpenBill.Click += new System.EventHandler(btnOpenBill_Click);
            m_frmDesignBill.btnOtherSaveBill.Click += new System.EventHandler(btnOtherSaveBill_Click);
            m_frmDesignBill.btnSaveBill.Click += new System.EventHandler(btnSaveBill_Click);
            m_frmDesignBill.btnLookBill.Click += new System.EventHandler(btnLookBill_Click);

            m_frmDesignBill.picMinimized.Click += new System.EventHandler(picMinimized_Click);
            m_frmDesignBill.picMaximized.Click += new System.EventHandler(picMaximized_Click);
            m_frmDesignBill.picClose.Click += new System.EventHandler(picClose_Click);
            // Double-clicking the title reuses the maximize handler, so it toggles between
            // maximized and normal like the button does.
            m_frmDesignBill.lblTitle.DoubleClick += new System.EventHandler(picMaximized_Click);
            m_frmDesignBill.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(lblTitle_MouseDown);
            m_frmDesignBill.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(lblTitle_MouseMove);
            m_frmDesignBill.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(lblTitle_MouseUp);
            #endregion
        }

        /// <summary>
        /// 初始化界面文字
        /// </summary>
        private void InitFormView()
        {
            // All captions come from the same INI section; the title text is used as read, while
            // the button texts are trimmed.
            string l_strFormName=m_clsIniFile.ReadFile("frmDesignBill","frmDesignBill");
            m_frmDesignBill.lblTitle.Text = l_strFormName;
            m_frmDesignBill.btnLookBill.Text = m_clsIniFile.ReadFile("frmDesignBill", "btnBrowse").Trim();
            m_frmDesignBill.btnOpenBill.Text = m_clsIniFile.ReadFile("frmDesignBill", "btnOpen").Trim();
            m_frmDesignBill.btnSaveBill.Text = m_clsIniFile.ReadFile("frmDesignBill", "btnSave").Trim();
            m_frmDesignBill.btnOtherSaveBill.Text = m_clsIniFile.ReadFile("frmDesignBill", "btnSaveAs").Trim();
            m_frmDesignBill.btnReturn.ToolTipText = m_clsIniFile.ReadFile("frmDesignBill", "btnReturn").Trim();
        }

        /// <summary>
        /// 保存
        /// </summary>        
        private void btnSaveBill_Click(object sender, System.EventArgs e)
        {
            // Saving needs a current file name, set by Open or by Save As; with none set the click
            // does nothing.
            if (m_frmDesignBill.OpenDesignBill.FileName != "")
            {
                // The viewer's state is posted to the shared report before writing, so the file
                // gets what the designer shows.
                m_frmDesignBill.axgDesignBillViewer.Post();
                m_clsReport.SaveToFile(m_frmDesignBill.OpenDesignBill.FileName);
            }            
        }

        /// <summary>
        /// 预览
        /// </summary>        
        private void btnLookBill_Click(object sender, System.EventArgs e)
        {
            m_clsReport.PrintPreview(true);
        }

        /// <summary>
        /// 返回
        /// </summary>        
        private void btnReturn_Click(object sender, System.EventArgs e)
        {
            m_frmDesignBill.Close();
        }

        /// <summary>
        /// 打开
        /// </summary>        
        private void btnOpenBill_Click(object sender, System.EventArgs e)
        {
            if (m_frmDesignBill.OpenDesignBill.ShowDialog() == DialogResult.OK)
            {
                // The template is loaded into the shared report and the viewer is then reloaded to
                // show it; the dialog's FileName stays as the target for later saves.
                m_clsReport.LoadFromFile(m_frmDesignBill.OpenDesignBill.FileName);
                m_frmDesignBill.axgDesignBillViewer.Reload();
            }
        }

        /// <summary>
        /// 另存为
        /// </summary>
        private void btnOtherSaveBill_Click(object sender, System.EventArgs e)
        {
            // The save dialog starts with the current file name so the user can keep or change it.
            m_frmDesignBill.SaveDesignBill.FileName = m_frmDesignBill.OpenDesignBill.FileName;
            if (m_frmDesignBill.SaveDesignBill.ShowDialog() == DialogResult.OK)
            {
                m_frmDesignBill.axgDesignBillViewer.Post();
                m_clsReport.SaveToFile(m_frmDesignBill.SaveDesignBill.FileName); 
                // After a successful Save As, the new path becomes the current file, so a later
                // Save writes there.
                m_frmDesignBill.OpenDesignBill.FileName = m_frmDesignBill.SaveDesignBill.FileName;
            }
        }

        /// <summary>
        /// 界面加载
        /// </summary>        
        private void m_frmDesignBill_Load(object sender, System.EventArgs e)
        {
            InitFormView();            
            // Binding the viewer to m_clsReport is what lets Open, Save and Preview operate on the
            // template being edited.
            m_frmDesignBill.axgDesignBillViewer.Report = m_clsReport;
            //报表模板目录
            m_frmDesignBill.OpenDesignBill.InitialDirectory = "..\\..\\..\\..\\Reports";            
        }

        /// <summary>
        /// 最大化事件
        /// </summary>        
        private void picMaximized_Click(object sender, System.EventArgs e)
        {
            if (m_frmDesignBill.WindowState == FormWindowState.Maximized) { m_frmDesignBill.WindowState = FormWindowState.Normal; }
            else
            {
                m_frmDesignBill.FormBorderStyle = FormBorderStyle.None;     //删除边框
                // The maximized size is capped to the primary screen's working area, so the
                // borderless window does not cover the taskbar.
                m_frmDesignBill.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);  //设定最大化尺寸
                m_frmDesignBill.WindowState = FormWindowState.Maximized;    //设置为最大化
            }            
        }

        /// <summary>
        /// 最小化事件
        /// </summary>        
        private void picMinimized_Click(object sender, System.EventArgs e)
        {
            m_frmDesignBill.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>        
        private void picClose_Click(object sender, System.EventArgs e)
        {
            m_frmDesignBill.Close();
        }

        /// <summary>
        /// 窗体移动
        /// </summary>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging is ignored while maximized, so a maximized window cannot be moved off its
            // position.
            if (m_frmDesignBill.WindowState == FormWindowState.Maximized) { return; }
            if (e.Button == MouseButtons.Left)
            {
                // For example, a press at (10, 5) inside the label stores (-10, -5), and the drag
                // flag is only set for the left button.
                m_clsMouseOff = new Point(-e.X, -e.Y);
                m_bLeftFlag = true;
            }
        }

        /// <summary>
        /// 窗体移动
        /// </summary>
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmDesignBill.WindowState == FormWindowState.Maximized) { return; }
            if (m_bLeftFlag)
            {
                Point l_clsMousePosition = Control.MousePosition;
                // With the cursor at screen (300, 200) and offset (-10, -5), the form is placed at
                // (290, 195), keeping the grabbed point under the cursor.
                l_clsMousePosition.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
                m_frmDesignBill.Location = l_clsMousePosition;
            }
        }

        /// <summary>
        /// 窗体移动
        /// </summary>
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            // The flag is cleared on every release, including when the window is maximized, so a
            // drag flag set before maximizing does not stay set.
            m_bLeftFlag = false;
            if (m_frmDesignBill.WindowState == FormWindowState.Maximized) { return; }
            if (m_bLeftFlag)
            {
                m_bLeftFlag = false;
            }
        }        
    }
}
