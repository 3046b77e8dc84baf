/*
 * Drives a registration dialog. On load it fills the form's captions from a resource INI file and
 * shows a fresh eight-digit random code. On OK it checks the 24-character registration code the
 * user typed. The check XORs the first 16 hex characters with a key from the INI file, compares
 * two CRC16 values in the result against the random code and the middle bytes, and, when a
 * customer code is already in the registry, requires the last eight characters to match it. On
 * success the decoded code and customer code are written to the registry and Result becomes OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Brametia.Files;

using Bus.Entity;
using Bus.Public;

using App.View;

namespace App.Controller
{
    public sealed class RegisterWizardCtr
    {
        /// <summary>
        /// Builds the form and attaches every handler before the form can be shown, so the Load
        /// handler is in place when it fires; the INI path is the application directory joined with
        /// FileOper.ResFileName.
        /// </summary>
        public RegisterWizardCtr()
        {          
            //实例化窗体
            m_frmRegister = new frmRegister();
            FormCtr.LoadSpecialEfficacy(m_frmRegister);

            //实例化文件操作类
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);

            //关联按钮事件
            m_frmRegister.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            m_frmRegister.btnExit.Click += new EventHandler(btnCancel_Click);
            m_frmRegister.Load += new EventHandler(m_frmRegister_Load);
            m_frmRegister.picClose.Click += new EventHandler(picClose_Click);
            //标题栏鼠标移动窗口
            m_frmRegister.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            m_frmRegister.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            m_frmRegister.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
        }
        #region 字段属性
        private frmRegister m_frmRegister; //向导窗口类
        private IniFile m_clsIniFile; //文件读写类
        private DialogResult m_Result; //设置结果
        /// <summary>
        /// Negated position of the press inside the title label, added to the screen cursor
        /// position while dragging.
        /// </summary>
        private Point m_clsMouseOff;   //移动窗口变量
        /// <summary>
        /// True between a left-button press and its release on the title label; only then does
        /// mouse movement move the form.
        /// </summary>
        private bool m_bLeftFlag;      //移动窗口变量
        public frmRegister RegisterForm   //属性
        {
            get { return m_frmRegister; }
            set { m_frmRegister = value; }
        }
        /// <summary>
        /// Cancel after the exit button, OK after a successful registration; closing through
        /// picClose leaves it unchanged, which is None if nothing set it before.
        /// </summary>
        public DialogResult Result
        {
            get { return m_Result; }
            set { m_Result = value; }
        }
        #endregion
        #region 功能函数

        /// <summary>
        /// Sets captions from the frmRegister section of the INI file; called from the Load handler
        /// before SetFormView.
        /// </summary>
        private void InitFormView()
        {
            m_frmRegister.lblTitle.Text = m_clsIniFile.ReadFile("frmRegister", "frmRegister");

            m_frmRegister.btnOk.Text = m_clsIniFile.ReadFile("frmRegister", "btnOk").Trim();
            m_frmRegister.btnExit.Text = m_clsIniFile.ReadFile("frmRegister", "btnExit").Trim();

            m_frmRegister.lblInfo.Text = m_clsIniFile.ReadFile("frmRegister", "lblInfo").Trim();
            m_frmRegister.lblRandom.Text = m_clsIniFile.ReadFile("frmRegister", "lblRandom").Trim();
            m_frmRegister.lblRegister.Text = m_clsIniFile.ReadFile("frmRegister", "lblRegister").Trim();
        }
        /// <summary>
        /// 生成随机码
        /// </summary>
        private void SetFormView()
        {
            Random Seed = new Random();
            // Next(89999999) yields 0 to 89999998, so the code always has eight digits, from
            // 10000000 to 99999998; CheckText later splits it into four two-digit decimal bytes.
            m_frmRegister.txtRandom.Text = (10000000 + Seed.Next(89999999)).ToString();
        }

        /// <summary>
        /// Returns false after showing a message on any failed check; as a side effect it replaces
        /// the typed code in txtRegister with its decoded form.
        /// </summary>
        private bool CheckText()
        {
            if (m_frmRegister.txtRegister.Text.Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmRegister", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (m_frmRegister.txtRegister.Text.Length != 24)
            {
                 MessageBox.Show(m_clsIniFile.ReadFile("frmRegister", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                 return false;
            }
            m_frmRegister.txtRegister.Text.Trim();
            //注册码解密
            #region 注册码解密
            //与密钥异或
            string strCode = m_clsIniFile.ReadFile("CustomerInfo", "Code", "0000000000000000").Trim();
            byte[] bCode = new byte[8];
            byte[] bRegister = new byte[8];
            string strRegister = "";
            // The last eight characters are not XORed and are kept aside as the customer code.
            string strCustomCode = m_frmRegister.txtRegister.Text.Substring(16, 8).Trim();

            for (int i = 0; i < strCode.Trim().Length / 2; i++)
            {
                bCode[i] = byte.Parse(strCode.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            // The first 16 characters are parsed as eight hex bytes; a non-hex character throws
            // FormatException, which btnOk_Click shows as an error.
            for (int i = 0; i < m_frmRegister.txtRegister.Text.Substring(0, 16).Trim().Length / 2; i++)
            {
                bRegister[i] = byte.Parse(m_frmRegister.txtRegister.Text.Trim().Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            // XOR each byte with the key and write it back as two uppercase hex digits, e.g. 0x3C
            // ^ 0x0F = 0x33 gives "33".
            for (int i = 0; i < 8; i++)
            {
                strRegister += (bRegister[i] ^ bCode[i]).ToString("X2");
            }
            // From here the text box holds the decoded 16 characters plus the customer code; the
            // rest of this method and btnOk_Click read this decoded form.
            m_frmRegister.txtRegister.Text = strRegister + strCustomCode;

            byte[] bRandom = new byte[4];
            byte[] bRHdCode = new byte[4];
            // The random code is split into decimal pairs, e.g. "12345678" gives the bytes 12, 34,
            // 56 and 78.
            for (int i = 0; i < m_frmRegister.txtRandom.Text.Trim().Length / 2; i++)
            {
                bRHdCode[i] = (byte)int.Parse(m_frmRegister.txtRandom.Text.Substring(i * 2, 2).Trim());
            }
            // (16 - 8) / 2 = 4 passes read hex pairs at decoded positions 4, 6, 8 and 10, which
            // are the middle eight characters.
            for (int i = 0; i < (m_frmRegister.txtRegister.Text.Substring(0, 16).Trim().Length - 8) / 2; i++)
            {
                bRandom[i] = (byte)int.Parse(m_frmRegister.txtRegister.Text.Substring(i * 2 + 4, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            ushort dCRC = Brametia.Communications.Algorithm.Cal_Crc16(bRHdCode, 4, 0, 0xa001);
            string strRHdCode = dCRC.ToString("X4");
            dCRC = Brametia.Communications.Algorithm.Cal_Crc16(bRandom, 4, 0, 0xa001);

            string strRandom = dCRC.ToString("X4");
            // Decoded characters 0-3 must equal the CRC of the random code bytes, and characters
            // 12-15 the CRC of the middle bytes.
            if (m_frmRegister.txtRegister.Text.Substring(0, 4).Trim() != strRHdCode.Trim() || m_frmRegister.txtRegister.Text.Substring(12, 4).Trim() != strRandom.Trim())
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmRegister", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
         
            // A stored customer code other than "00000000", the fallback passed here, must match
            // the new one.
            string strMac = RegEdit.ReadLocalMachine(FileOper.RegKeyName, "CustomCode", "00000000").Trim();
            if (strMac.Trim() != "00000000")
            {
                // The stored value is decimal: hex "0000007B" is 123 and compares as "00000123".
                string strBuffer = int.Parse(strCustomCode, System.Globalization.NumberStyles.AllowHexSpecifier).ToString("D8");
                if (strMac.Trim() != strBuffer.Trim())
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmRegister", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            #endregion
            return true;
        }
        #endregion
        #region 窗体事件

        /// <summary>
        /// Any exception while reading captions or filling the random code is shown, and the form
        /// stays open.
        /// </summary>
        private void m_frmRegister_Load(object sender, EventArgs e)
        {
            try
            {
                InitFormView();

                SetFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_Result = DialogResult.Cancel;
            m_frmRegister.Close();
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!CheckText()) return;

                // Same hex-to-eight-digit-decimal conversion as in CheckText, so the stored value
                // has the form that comparison expects on a later registration.
                string strCustomCode = int.Parse(m_frmRegister.txtRegister.Text.Substring(16, 8).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier).ToString("D8");
                // Stores the decoded first 16 characters, because CheckText has replaced the typed
                // text.
                RegEdit.WirteLocalMachine(FileOper.RegKeyName, "RegCode", m_frmRegister.txtRegister.Text.Substring(0, 16).Trim());
                RegEdit.WirteLocalMachine(FileOper.RegKeyName, "CustomCode", strCustomCode);
                MessageBox.Show(m_clsIniFile.ReadFile("frmRegister", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_Result = DialogResult.OK;
                m_frmRegister.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void picClose_Click(object sender, EventArgs e)
        {
            m_frmRegister.Close();
        }

        /// <summary>
        /// A maximized window can't be dragged; a left press records the offset that the move
        /// handler restores.
        /// </summary>
        void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            //最大化时取消
            if (m_frmRegister.WindowState == FormWindowState.Maximized)
                return;
            else
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    m_clsMouseOff = new System.Drawing.Point(-e.X, -e.Y); //得到变量的值
                    m_bLeftFlag = true;           //点击左键按下时标注为true;
                }
            }
        }

        void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            //最大化时取消
            if (m_frmRegister.WindowState == FormWindowState.Maximized)
                return;
            else
            {
                if (m_bLeftFlag)
                {
                    // Screen cursor plus the negated press offset, e.g. pressed at (30, 10) with
                    // the cursor at (500, 300) puts the form at (470, 290).
                    Point mouseSet = Control.MousePosition;
                    mouseSet.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);  //设置移动后的位置
                    m_frmRegister.Location = mouseSet;
                }
            }
        }

        void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            //最大化时取消
            if (m_frmRegister.WindowState == FormWindowState.Maximized)
                return;
            else
            {
                // A release while maximized returns early above, so the flag stays set until a
                // release in a normal window state.
                if (m_bLeftFlag)
                {
                    m_bLeftFlag = false;//释放鼠标后标注为false;
                }
            }
        }
        #endregion
    }
}
