/*
 * Runs the change-password dialog for the operator named in m_sOperator, which the caller sets
 * before the form loads. On OK, it reads the stored O_Password for that name and compares it with
 * the typed old password. If they match and the new password is not empty, it stores the trimmed
 * new one. The title label doubles as a drag handle: MouseDown records the grab offset, MouseMove
 * moves the form while m_bLeftFlag is set, and MouseUp clears the flag.
 */
using System;
using Brametia.Files;
using Brametia.DBServer;
using Bus.Public;
using App.View;
using System.Windows.Forms;
using System.Drawing;

namespace App.Controller
{
    public sealed class PasswordMgtCtr
    {
        private frmPasswordMgt m_frmPasswordMgt;
        private IniFile        m_clsIniFile;
        /// <summary>
        /// Static, so each new PasswordMgtCtr replaces the database object shared by all instances.
        /// </summary>
        private static DbOperate m_clsDbOperate;

        /// <summary>
        /// Must be set before Load; a null value makes Trim throw, and the Load handler shows that
        /// as an error box.
        /// </summary>
        public String m_sOperator;
        private Point m_clsMouseOff;    //鼠标按下时相对窗体的坐标
        private bool  m_bLeftFlag;      //标记鼠标左键是否按下

        public frmPasswordMgt PasswordMgt
        {
            get { return (m_frmPasswordMgt); }
        }

        public PasswordMgtCtr()
        {
            m_frmPasswordMgt = new frmPasswordMgt();
            FormCtr.LoadSpecialEfficacy(m_frmPasswordMgt);
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            m_frmPasswordMgt.Load             += new System.EventHandler(this.m_frmPasswordMgt_Load);
            m_frmPasswordMgt.btnCancel.Click  += new System.EventHandler(this.btnCancel_Click);
            m_frmPasswordMgt.btnOk.Click      += new System.EventHandler(this.btnOk_Click);
            m_frmPasswordMgt.picClose.Click   += new System.EventHandler(this.picClose_Click);
            m_frmPasswordMgt.lblTitle.MouseDown += new MouseEventHandler(this.lblTitle_MouseDown);
            m_frmPasswordMgt.lblTitle.MouseMove += new MouseEventHandler(this.lblTitle_MouseMove);
            m_frmPasswordMgt.lblTitle.MouseUp   += new MouseEventHandler(this.lblTitle_MouseUp);
        }

        /// <summary>
        /// 初始化界面组件的显示名称
        /// </summary>
        private void InitFormView()
        {
            m_frmPasswordMgt.lblTitle.Text = m_clsIniFile.ReadFile("frmPasswordMgt", "frmPasswordMgt");
            m_frmPasswordMgt.lblName.Text   = m_clsIniFile.ReadFile("frmPasswordMgt", "lblName");
            m_frmPasswordMgt.lblOldPsw.Text = m_clsIniFile.ReadFile("frmPasswordMgt", "lblOldPsw");
            m_frmPasswordMgt.lblNewPsw.Text = m_clsIniFile.ReadFile("frmPasswordMgt", "lblNewPsw");
            m_frmPasswordMgt.btnOk.Text     = m_clsIniFile.ReadFile("frmPasswordMgt", "btnOk");
            m_frmPasswordMgt.btnCancel.Text = m_clsIniFile.ReadFile("frmPasswordMgt", "btnCancel");

            // The name box shows the operator whose row btnOk_Click reads and updates.
            m_frmPasswordMgt.txtName.Text = m_sOperator.Trim();
        }

        private void m_frmPasswordMgt_Load(object sender, System.EventArgs e)
        {
            try
            {
                InitFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_frmPasswordMgt.Close();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                String sPassword;
                // Looks up O_Password by the displayed name, quoted through ToDbString. Both sides
                // are trimmed, so leading or trailing spaces in either password are ignored.
                sPassword = m_clsDbOperate.GetFieldValue("Operator", "O_Password", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmPasswordMgt.txtName.Text.Trim()), "").Trim();

                if (sPassword.Trim() != m_frmPasswordMgt.txtOldPsw.Text.Trim())
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmPasswordMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The old password is checked before the new one's length, so Message3 appears
                // only after a correct old password.
                if (m_frmPasswordMgt.txtNewPsw.Text.Trim().Length == 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmPasswordMgt", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Writes the trimmed new password to each row whose O_Name equals the name, then
                // shows the success message and closes the form.
                m_clsDbOperate.UpdateRecord("Operator", "O_Password", m_clsDbOperate.ToDbString(m_frmPasswordMgt.txtNewPsw.Text.Trim()), "O_Name", "=", m_clsDbOperate.ToDbString(m_frmPasswordMgt.txtName.Text.Trim()));
                MessageBox.Show(m_clsIniFile.ReadFile("frmPasswordMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_frmPasswordMgt.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void picClose_Click(object sender, System.EventArgs e)
        {
            m_frmPasswordMgt.Close();
        }

        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            //如果窗体时最大化，不能移动
            if (m_frmPasswordMgt.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            //指示鼠标左键按下
            if (e.Button == MouseButtons.Left)
            {
                // Stores the negated press point in lblTitle's coordinates, e.g. a press at (30,
                // 10) stores (-30, -10).
                m_clsMouseOff = new Point(-e.X, -e.Y);    //得到变量的值
                m_bLeftFlag = true;                     //设置标志状态
            }
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            //如果窗体时最大化，不能移动
            if (m_frmPasswordMgt.WindowState == FormWindowState.Maximized)
            {
                // A maximized form is not moved by dragging.
                return;
            }

            if (m_bLeftFlag)
            {
                // The cursor's screen position shifted by the stored offset becomes the form's
                // top-left: a cursor at (500, 300) with offset (-30, -10) places the form at (470,
                // 290).
                Point mousePos = Control.MousePosition;           //得到鼠标位置
                mousePos.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);  //设置移动后的位置
                m_frmPasswordMgt.Location = mousePos;
            }
        }

        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            //如果窗体时最大化，不能移动
            if (m_frmPasswordMgt.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (m_bLeftFlag)
            {
                // Clearing the flag stops MouseMove from moving the form until the next
                // left-button press.
                m_bLeftFlag = false;                    //标志设置为左键未按下
            }
        }
    }
}
