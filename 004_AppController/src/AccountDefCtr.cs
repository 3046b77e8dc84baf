/*
 * Base controller for the account kind form: it creates the form, opens the INI text file and the
 * database access object, and wires the buttons, key filters, empty-box handlers and title-bar
 * dragging. Derived controllers supply the load handler and SetFormView, and override
 * InitFormView, CheckText and btnOk_Click. The handlers wired here then reach those overrides.
 * Validation, entity building and key checks each resolve the meter kind from the combo box text
 * and ask MeterFactoty for a new meter object, which adds that kind's own rules.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using Brametia.Files;
using Bus.Public;
using Bus.Entity;
using App.View;
using Bus.Meter;
using Brametia.DBServer;

namespace App.Controller
{
    public abstract class AccountDefCtr
    {
        /// <summary>
        /// Id of the kind being shown. The create controller fills it in SetFormView. For editing,
        /// it must be set through AccKindId before the form loads, because the modify controller's
        /// load step reads it.
        /// </summary>
        protected int m_iAccKindId;
        protected IniFile m_clsIniFile;
        protected DbOperate m_clsDbOperate;
        protected frmAccountDef m_frmAccountDef;
        //窗体移动
        private Point m_clsMouseOff;//鼠标移动位置变量  
        private Boolean m_bLeftFlag;//标签是否为左键

        /// <summary>
        /// Called by each derived load handler after InitFormView to fill the boxes with record
        /// data.
        /// </summary>
        protected abstract void SetFormView();

        /// <summary>
        /// Wired to the form's Load event in the constructor, so each derived class decides what
        /// runs when the form is first shown.
        /// </summary>
        protected abstract void m_frmAccountDef_Load(object sender, EventArgs e);

        public int AccKindId
        {
            get { return m_iAccKindId; }
            set { m_iAccKindId = value; }
        }

        /// <summary>
        /// Exposes the form created in the constructor so callers can show it. The handlers wired
        /// below belong to that form, not to one assigned later through the setter.
        /// </summary>
        public frmAccountDef AccountKindDef
        {
            get { return m_frmAccountDef; }
            set { m_frmAccountDef = value; }
        }

        public AccountDefCtr()
        {
            // The form must exist first because every registration below attaches to its controls,
            // and derived constructors add handlers to it as well.
            m_frmAccountDef = new frmAccountDef();
            FormCtr.LoadSpecialEfficacy((Form)m_frmAccountDef);
            // The INI file supplies the captions read in InitFormView and the messages shown by
            // the handlers. Its path is the application folder plus FileOper.ResFileName.
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            //注册事件
            m_frmAccountDef.btnOk.Click += new EventHandler(btnOk_Click);
            m_frmAccountDef.btnCancel.Click += new EventHandler(btnCancel_Click);
            m_frmAccountDef.Load += new EventHandler(m_frmAccountDef_Load);
            m_frmAccountDef.txtLimitAmount.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtStoredAmount.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtWeakPrompt.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtOverFlat.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtStrongPrompt.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtEleLevel.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtMaxAmount.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmAccountDef.txtSysPsw.KeyPress += new KeyPressEventHandler(txtText2_KeyPress);
            m_frmAccountDef.txtSysCode.KeyPress += new KeyPressEventHandler(txtText2_KeyPress);
            m_frmAccountDef.txtLimitAmount.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.txtStoredAmount.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.txtWeakPrompt.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.txtOverFlat.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.txtStrongPrompt.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.txtEleLevel.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.txtMaxAmount.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmAccountDef.picClose.Click += new EventHandler(picClose_Click);
            m_frmAccountDef.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            m_frmAccountDef.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            m_frmAccountDef.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
        }

        /// <summary>
        /// 初始化界面语言
        /// </summary>
        protected virtual void InitFormView()
        {
            // Button and group captions come from the frmAccountDef section, and field labels from
            // the AccountKind section under their column names, each trimmed.
            m_frmAccountDef.btnOk.Text = m_clsIniFile.ReadFile("frmAccountDef", "btnOk").Trim();
            m_frmAccountDef.btnCancel.Text = m_clsIniFile.ReadFile("frmAccountDef", "btnCancel").Trim();
            m_frmAccountDef.lblId.Text = m_clsIniFile.ReadFile("AccountKind", "AK_Id").Trim();
            m_frmAccountDef.lblName.Text = m_clsIniFile.ReadFile("AccountKind", "AK_Name").Trim();
            m_frmAccountDef.lblMeterKind.Text = m_clsIniFile.ReadFile("AccountKind", "AK_MeterId").Trim();
            m_frmAccountDef.lblBlock.Text = m_clsIniFile.ReadFile("AccountKind", "AK_Block").Trim();
            m_frmAccountDef.lblLimitAmount.Text = m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim();
            m_frmAccountDef.lblStoredAmount.Text = m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim();
            m_frmAccountDef.lblWeakPrompt.Text = m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim();
            m_frmAccountDef.lblStrongPrompt.Text = m_clsIniFile.ReadFile("AccountKind", "AK_StrongPrompt").Trim();
            m_frmAccountDef.lblOverFlat.Text = m_clsIniFile.ReadFile("AccountKind", "AK_OverFlat").Trim();
            m_frmAccountDef.lblEleLevel.Text = m_clsIniFile.ReadFile("AccountKind", "AK_EleLevel").Trim();
            m_frmAccountDef.lblSysPsw.Text = m_clsIniFile.ReadFile("AccountKind", "AK_SysPsw").Trim();
            m_frmAccountDef.lblSysCode.Text = m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim();
            m_frmAccountDef.lblMaxAmount.Text = m_clsIniFile.ReadFile("AccountKind", "AK_MaxAmount").Trim();
            m_frmAccountDef.grpAccount.Text = m_clsIniFile.ReadFile("frmAccountDef", "grpAccount").Trim();
            m_frmAccountDef.lblMeterNum.Text = m_clsIniFile.ReadFile("AccountKind", "AK_MeterNum").Trim();
            m_frmAccountDef.lblSerialPort.Text = m_clsIniFile.ReadFile("AccountKind", "AK_SerialPort").Trim();
        }

        /// <summary>
        /// 检查文本框内容的有效性
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckText()
        {
            // Trim makes a name of spaces count as empty. Once the name passes, the meter object's
            // CheckText decides the rest for the selected kind.
            if (m_frmAccountDef.txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message1"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //检查文本框内容的有效性
            int iMeterKind = MeterKindEntityCtr.NameToId(m_frmAccountDef.cboMeterKind.Text.Trim());
            Meter_Base MeterForm = MeterFactoty.Create(iMeterKind);
            if (!MeterForm.CheckText(m_frmAccountDef))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 从界面上获得账户参数实体
        /// </summary>
        /// <returns></returns>
        protected AccountKindEntity GetEntityFromForm()
        {
            AccountKindEntity clsAccountKind = new AccountKindEntity();
            // Each box is parsed here, and bad text throws. Both save handlers catch that in their
            // outer catch and show the message before any database write.
            clsAccountKind.Id = int.Parse(m_frmAccountDef.txtId.Text.Trim());
            clsAccountKind.MeterId = MeterKindEntityCtr.NameToId(m_frmAccountDef.cboMeterKind.Text.Trim());
            clsAccountKind.Name = m_frmAccountDef.txtName.Text.Trim();
            // Block is stored one above the combo index, e.g. the third entry (index 2) gives
            // Block 3. The modify controller subtracts one when loading.
            clsAccountKind.Block = m_frmAccountDef.cboBlock.SelectedIndex + 1;
            clsAccountKind.LimitAmount = ParseAmount(m_frmAccountDef.txtLimitAmount.Text);
            clsAccountKind.StoredAmount =ParseAmount(m_frmAccountDef.txtStoredAmount.Text);
            clsAccountKind.WeakPrompt = ParseAmount(m_frmAccountDef.txtWeakPrompt.Text);
            clsAccountKind.OverFlat = ParseAmount(m_frmAccountDef.txtOverFlat.Text);
            clsAccountKind.StrongPrompt = ParseAmount(m_frmAccountDef.txtStrongPrompt.Text);
            clsAccountKind.EleLevel = ParseAmount(m_frmAccountDef.txtEleLevel.Text);
            clsAccountKind.SysCode = int.Parse(m_frmAccountDef.txtSysCode.Text.Trim());
            clsAccountKind.SysPsw = int.Parse(m_frmAccountDef.txtSysPsw.Text.Trim());
            clsAccountKind.MaxAmount = ParseAmount(m_frmAccountDef.txtMaxAmount.Text);
            // MeterNum and SerialPort are saved as raw combo indexes, not item texts, and are
            // restored as indexes when editing.
            clsAccountKind.MeterNum = m_frmAccountDef.cboMeterNum.SelectedIndex;
            clsAccountKind.SerialPort = m_frmAccountDef.cboSerialPort.SelectedIndex;
            int iMeterKind = MeterKindEntityCtr.NameToId(m_frmAccountDef.cboMeterKind.Text.Trim());
            Meter_Base MeterForm = MeterFactoty.Create(iMeterKind);
            // The meter object receives the finished entity by reference, so it can change fields
            // for its kind before the entity is returned.
            MeterForm.FormatEntity(ref clsAccountKind);

            return clsAccountKind;
        }

        /// <summary>
        /// Parses an amount box, accepting either '.' or ',' as the decimal separator.
        /// </summary>
        private static double ParseAmount(string strText)
        {
            // "12,5" becomes "12.5" and parses as 12.5 whatever the machine culture. A blank box
            // would throw FormatException, which txtText_TextChanged normally prevents by putting
            // "0" back.
            return Double.Parse(strText.Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        #region 事件
        /// <summary>
        /// Empty here; the create and modify controllers override it with their save steps.
        /// </summary>
        protected virtual void btnOk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            m_frmAccountDef.Close();
        }

        /// <summary>
        /// 文本1按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtText1_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Setting KeyChar to '\0' cancels the key. Only digits, '.', ',' and backspace (8)
                // get past this first filter.
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    if (e.KeyChar != '.' && e.KeyChar != ',' && e.KeyChar != 8)
                    {
                        e.KeyChar = '\0';
                        return;
                    }
                }

                // Backspace skips the separator and meter checks, so deleting is never refused by
                // this handler.
                if (e.KeyChar == 8)
                {
                    return;
                }

                TextBox txt = (TextBox)sender;
                // These four tests keep each box to one separator. A second ',' or '.' is dropped,
                // and so is '.' once a ',' is present or ',' once a '.' is present, e.g. after
                // "12," a '.' is refused.
                if (txt.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == ',')
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (txt.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == '.')
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (txt.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == '.' && txt.Text.IndexOf(',') >= 0)
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (txt.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == ',' && txt.Text.IndexOf('.') >= 0)
                {
                    e.KeyChar = '\0';
                    return;
                }
                // A separator is refused while the box is empty or blank.
                if ((e.KeyChar == '.' && txt.Text.Trim().Length <= 0)
                    || (e.KeyChar == ',' && txt.Text.Trim().Length <= 0))
                {
                    e.KeyChar = '\0';
                    return;
                }
                // Either separator is typed as the machine's decimal separator, the one the amount
                // conversions read, so "12,5" is not read as 125.
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                }

                // The meter check runs last. KeyPress fires before the TextBox changes, so it sees
                // the text without this key, and it can still cancel a digit or separator.
                int iMeterKind = MeterKindEntityCtr.NameToId(m_frmAccountDef.cboMeterKind.Text.Trim());
                Meter_Base MeterForm = MeterFactoty.Create(iMeterKind);
                //检查按键的有效性
                if (!MeterForm.CheckInputKey(m_frmAccountDef, txt))
                {
                    e.KeyChar = '\0';
                    return;
                }
                
            }
            catch (System.Exception err)
            {
                // An error while resolving the meter kind or checking the key only shows the
                // message; KeyChar keeps whatever value it had at that point.
                MessageBox.Show(err.Message,"",
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 文本2按键事件
        /// </summary>
        protected void txtText2_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace pass, matching the int.Parse that GetEntityFromForm
            // applies to the password and code boxes.
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != 8)
                {
                    e.KeyChar = '\0';
                }
            }
        }

        /// <summary>
        /// 文本改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtText_TextChanged(object sender, EventArgs e)
        {
            // An emptied amount box is set back to "0" with the caret after it, so typing 5 next
            // gives "05", which ParseAmount reads as 5. Setting Text raises TextChanged again, but
            // the length is then 1 and nothing more happens.
            if (((TextBox)sender).Text.Length <= 0)
            {
                ((TextBox)sender).Text = "0";
                ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
            }
        }

        private void picClose_Click(object sender, System.EventArgs e)
        {
            m_frmAccountDef.Close();
        }

        private void lblTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Dragging is off while maximized. On a left press the click point within the title
            // label is stored negated, e.g. a press at (30, 10) stores (-30, -10).
            if (m_frmAccountDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                m_clsMouseOff = new Point(-e.X, -e.Y); //得到变量的值
                m_bLeftFlag = true;          //点击左键按下时标注为true;
            }
        }

        private void lblTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_frmAccountDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (m_bLeftFlag)
            {
                // The form moves to the screen mouse position plus the stored offset, e.g. the
                // mouse at (500, 300) puts the form at (470, 290), so it follows the pointer while
                // the button is held.
                Point pScreen = Control.MousePosition;
                pScreen.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);  //设置移动后的位置
                m_frmAccountDef.Location = pScreen;
            }
        }

        private void lblTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_frmAccountDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            // Clearing the flag ends the drag, so later moves over the title leave the form in
            // place.
            if (m_bLeftFlag)
            {
                m_bLeftFlag = false;
            }
        }
        #endregion
    }
}
