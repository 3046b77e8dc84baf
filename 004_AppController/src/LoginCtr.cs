/*
 * Runs the login window for operators. When the form loads, it fills its captions from a resource
 * INI file, lists operator names from the Operator table and preselects the name saved in the
 * system INI file. OK, or Enter in the password box, runs CheckText for the name and password,
 * then CheckCard for the card, which uses one of two native card-reader libraries chosen by the
 * configured reader kind. If both pass, the operator's row is copied into
 * OperatorEntityCtr.CurOperator and the name is saved for the next start. Result is set to OK or
 * Cancel before the form closes, so the caller can read it afterwards.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data.Common;
 
using Brametia.DBServer;
using Brametia.Files;
using Brametia.Communications;

using Bus.Entity;
using Bus.Public;
using App.View;

namespace App.Controller
{
    /// <summary>
    /// 用户登录控制层
    /// </summary>
    public sealed class LoginCtr
    {
        /// <summary>
        /// 窗体
        /// </summary>
        private frmLogin m_frmLogin;
        /// <summary>
        /// 访问zh_CN.res文件的对象
        /// </summary>
        private IniFile m_clsIniFile;
        /// <summary>
        /// 操作员实体
        /// </summary>
        private OperatorEntity m_clsOperatorEntity;
        /// <summary>
        /// Created once in the constructor from ServerFactory and used for every Operator table
        /// query in this class.
        /// </summary>
        private DbOperate m_clsDbOperate;
        /// <summary>
        /// Stays at the default DialogResult.None until one of the handlers sets OK or Cancel;
        /// closing the form in any other way leaves it at None.
        /// </summary>
        private DialogResult m_Result;
        /// <summary>
        /// 鼠标指针和窗体左上角的相对位置
        /// </summary>
        private Point m_clsMouseOff;
        /// <summary>
        /// 鼠标左键是否按下
        /// </summary>
        private bool m_bLeftFlag;

        /// <summary>
        /// 查找HID设备
        /// </summary>
        /// <param name="VendorID"></param>
        /// <param name="ProductID"></param>
        /// <returns></returns>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static int find_hid_device(int VendorID, int ProductID);
        /// <summary>
        /// 根据findHid返回的编号打开HID设备
        /// </summary>
        /// <param name="hid_index"></param>
        /// <returns></returns>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static int open_hid_device(int hid_index);
        /// <summary>
        /// 关闭HID设备
        /// </summary>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static void CloseHandles();
       /// <summary>
       /// 根据密码写卡
       /// </summary>
       /// <param name="page_sel"></param>
       /// <param name="lock_bit"></param>
       /// <param name="block"></param>
       /// <param name="p_pwd"></param>
       /// <param name="p_data_in"></param>
       /// <returns></returns>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static int write_block_with_pwd(int page_sel, int lock_bit, int block, byte[] p_pwd, byte[] p_data_in);
        /// <summary>
        /// 蜂鸣器开/关
        /// </summary>
        /// <param name="beep_n"></param>
        /// <returns></returns>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static int beep(int beep_n);
        /// <summary>
        /// 根据密码写卡
        /// </summary>
        /// <param name="p_pwd"></param>
        /// <param name="p_data_in"></param>
        /// <returns></returns>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static int write_config_with_pwd(byte[] p_pwd, byte[] p_data_in);
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="page_sel"></param>
        /// <param name="read_block_len"></param>
        /// <param name="p_data_out"></param>
        /// <returns></returns>
        [DllImport("T5557dll.dll", CharSet = CharSet.Auto)]
        extern static int read_card(int page_sel, int read_block_len, byte[] p_data_out);
        /// <summary>
        /// IC卡初始化
        /// </summary>
        /// <param name="Port"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int32 IC_InitComm(Int16 Port);
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="iDevice"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int16 IC_ExitComm(Int32 iDevice);
        /// <summary>
        /// 判断串口是否已经连通
        /// </summary>
        /// <param name="iDevice"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int16 IC_Status(Int32 iDevice);
        /// <summary>
        /// 找卡
        /// </summary>
        /// <param name="iDevice"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int32 IC_CheckCard(Int32 iDevice);
        /// <summary>
        /// 调入密码，初始化卡为24C16类型
        /// </summary>
        /// <param name="iDevice"></param>
        /// <param name="TypeNo"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int16 IC_InitType(Int32 iDevice, Int16 TypeNo);
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="iDevice"></param>
        /// <param name="Offset"></param>
        /// <param name="len"></param>
        /// <param name="DataBuffer"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int16 IC_Read(Int32 iDevice, Int16 Offset, Int16 len, Byte[] DataBuffer);
        /// <summary>
        /// 打开IC发行器蜂鸣
        /// </summary>
        /// <param name="iDevic"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        extern static Int16 IC_DevBeep(Int32 iDevic, Int32 time);

        #region 属性
        /// <summary>
        /// 窗体
        /// </summary>
        public frmLogin LoginForm
        {
            get { return m_frmLogin; }
            set { m_frmLogin = value; }
        }

        /// <summary>
        /// Read by the caller after the form closes; it holds OK only when both checks passed and
        /// the operator row was loaded.
        /// </summary>
        public DialogResult Result
        {
            get { return m_Result; }
            set { m_Result = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginCtr()
        {
            // This controller creates and owns the form, so every handler wired below refers to
            // controls on this one instance.
            m_frmLogin = new frmLogin();
            FormCtr.LoadSpecialEfficacy(m_frmLogin);

            // The resource file supplies every caption and message text. CheckText and CheckCard
            // also take the fallback reader kind (CustomerInfo/DefaultReader) from it.
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsOperatorEntity = new OperatorEntity();
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
                        
            // The Exit button and the close picture both end with Result = Cancel. The Enter key
            // in the password box reuses btnOk_Click, so every login path runs the same checks.
            m_frmLogin.btnOk.Click += new EventHandler(btnOk_Click);
            m_frmLogin.btnExit.Click += new EventHandler(btnCancel_Click);
            // Operator names are loaded on Load rather than here, so a database error is reported
            // by m_frmLogin_Load's message box instead of escaping the constructor.
            m_frmLogin.Load += new EventHandler(m_frmLogin_Load);
            m_frmLogin.txtPassword.KeyDown += new KeyEventHandler(txtPassword_KeyDown);
            m_frmLogin.btnModifyPassword.Click += new EventHandler(btnModifyPassword_Click);
            m_frmLogin.picMinimized.Click += new EventHandler(picMinimized_Click);
            m_frmLogin.picClose.Click += new EventHandler(picClose_Click);
            m_frmLogin.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            m_frmLogin.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            m_frmLogin.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
        }
        #endregion

        #region
        /// <summary>
        /// 初始化窗体的数据
        /// </summary>
        /// <remarks></remarks>
        private void InitFormView()
        {
            // The window title uses the main form's caption key, not a frmLogin key.
            m_frmLogin.lblTitle.Text = m_clsIniFile.ReadFile("frmMain", "frmMain");

            m_frmLogin.btnOk.Text = m_clsIniFile.ReadFile("frmLogin","btnOk").Trim();
            m_frmLogin.btnExit.Text = m_clsIniFile.ReadFile("frmLogin", "btnExit").Trim();
            m_frmLogin.lblInfo.Text = m_clsIniFile.ReadFile("frmLogin", "lblInfo").Trim();
            m_frmLogin.btnModifyPassword.Text = m_clsIniFile.ReadFile("frmLogin", "btnModifyPassword").Trim();

            // Names are added in O_Id order and trimmed. Later lookups also trim the combo text,
            // so a selected name matches the O_Name comparison.
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Operator", "order by O_Id"))
            {
                while (dr.Read())
                {
                    m_frmLogin.cboName.Items.Add(dr["O_Name"].ToString().Trim());
                }
            }

            IniFile clsIniFileCom = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
            // If LastName is missing or no longer matches a listed operator, IndexOf returns -1
            // and the combo is left with no selection.
            m_frmLogin.cboName.SelectedIndex = m_frmLogin.cboName.Items.IndexOf(clsIniFileCom.ReadFile("OperatorInfo", "LastName").Trim());
        }
        /// <summary>
        /// 验证标签物理卡查询口令
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool CheckText()
        {
            // The reader kind is the registry value ReaderKind. When that value is absent, the
            // resource DefaultReader is used, and "0" when that is absent too. A non-numeric value
            // makes int.Parse throw, and btnOk_Click's catch block reports it.
            int iReaderKind = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
            // Only for RM and CRM readers, an operator whose O_LoginKind is 1 skips every check
            // below, including the empty-name check. CheckCard then does the card check alone.
            if ((iReaderKind == (int)clsReader.RM) || (iReaderKind == (int)clsReader.CRM))
            {//只判断RM和CRM
                int iLoginKind = int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_LoginKind", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), ""));
                if (iLoginKind == 1)//表示只用标签登录
                {
                    return true;
                }
            }

            //验证用户名是否为空
            if (m_frmLogin.cboName.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //验证登录口令是否为空
            if (m_frmLogin.txtPassword.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //验证密码
            if (!m_clsDbOperate.CheckRecord(new string[] { "Operator" },
                new string[] { "O_Name", "O_Password" },
                new string[] { "=", "=" },
                new string[] { m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), m_clsDbOperate.ToDbString(m_frmLogin.txtPassword.Text.Trim()) },
                new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验证操作员标签卡
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool CheckCard()
        {
            // Any O_LoginKind other than 0 goes on to the card check. A name that yields a
            // non-numeric value makes int.Parse throw, and btnOk_Click catches it.
            int iLoginKind = int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_LoginKind", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), ""));
            if (iLoginKind == 0)//表示只用口令登录
            {
                return true;
            }

            // Same reader-kind lookup as in CheckText. The RM branch and the CRM branch each
            // return their own result, and any other kind reaches the final return true.
            int iReaderKind =int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
        
            //---------------------------------------------5557卡
            if (iReaderKind == (int)clsReader.RM)
            {
                // 28 bytes are given to read_card, but only bytes 0 to 7 are parsed below.
                byte[] bCardContent = new byte[28];
                int hid_err;

                // find_hid_device's result is used as a 1-based count: 0 means no reader was
                // found, otherwise result - 1 is the index handed to open_hid_device. For example,
                // 1 opens index 0.
                if ((hid_err = find_hid_device(0, 0)) == 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                if (open_hid_device(hid_err - 1) == 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                // The buzzer sounds before the read, whatever the read's outcome.
                beep(1);
                // A return below 24 counts as a failed read. CloseHandles is called on both the
                // failure path and the success path before the data is checked.
                if (read_card(0, 7, bCardContent) < 24)
                {
                    CloseHandles();
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                CloseHandles();
                // Card layout: bytes 0–3 hold a big-endian 32-bit value, bytes 4–5 the operator
                // id, and bytes 6–7 a CRC. For example, bytes 00 00 01 02 give 258 and id bytes 00
                // 07 give 7. If byte 0 is 128 or more, the sum wraps negative in unchecked int
                // arithmetic, so O_Random must hold that same negative number to match.
                int iOperatorRandom = bCardContent[0] * 256 * 256 * 256 + bCardContent[1] * 256 * 256 + bCardContent[2] * 256 + bCardContent[3];
                int iOperatorId = bCardContent[4] * 256 + bCardContent[5];

                // The stored CRC is read high byte first. It is compared with Cal_Crc16 computed
                // over the first 6 bytes with the arguments shown, and a mismatch rejects the card
                // with Message5.
                int iCrc1 = bCardContent[6] * 256 + bCardContent[7];
                int iCrc2 = Algorithm.Cal_Crc16(bCardContent, 6, 0, 40961);
                if (iCrc1 != iCrc2)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                // The card must carry the O_Random and O_Id of the operator chosen in the combo,
                // so a valid card for another operator is rejected. Each value comes from its own
                // database query.
                if (iOperatorRandom != int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_Random", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), "")))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                if (iOperatorId != int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_Id", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), "")))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                return true;
            }
            //---------------------------------------------IC卡
            if (iReaderKind == (int)clsReader.CRM)
            {
                // The IC card branch reads only 8 bytes, and they use the same layout as the RM
                // card.
                byte[] bCardContent = new byte[8];

                int device = 0;
                // A SerialPort value of 0, or an absent value, calls IC_InitComm(100). Any other
                // value n opens port n - 1; for example, a setting of 3 passes 2.
                int iPort = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort","0"));
                if (iPort == 0)
                {
                    // A returned handle of 0 or less is treated as failure. No device is open yet,
                    // so nothing needs closing.
                    if ((device = IC_InitComm(100)) <= 0)
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
                else
                {
                    if ((device = IC_InitComm((short)(iPort - 1))) <= 0)
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }

                // From here on, every exit that follows a device call closes the handle with
                // IC_ExitComm.
                if (IC_Status(device) != 0)
                {
                    IC_ExitComm(device);
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                if (IC_InitType(device, (short)16) != 0)
                {
                    IC_ExitComm(device);
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                IC_DevBeep(device, 10);

                // Reads 8 bytes starting at offset 32. A nonzero return closes the device and
                // returns false without showing a message.
                if (IC_Read(device, (short)32, (short)8, bCardContent) != 0)
                {
                    IC_ExitComm(device);
                    return false;
                }

                // The device is closed before parsing. The checks below repeat the RM branch
                // exactly, so a layout change must be made in both branches.
                IC_ExitComm(device);
                int iOperatorRandom = bCardContent[0] * 256 * 256 * 256 + bCardContent[1] * 256 * 256 + bCardContent[2] * 256 + bCardContent[3];
                int iOperatorId = bCardContent[4] * 256 + bCardContent[5];

                int iCrc1 = bCardContent[6] * 256 + bCardContent[7];
                int iCrc2 = Algorithm.Cal_Crc16(bCardContent, 6, 0, 40961);
                if (iCrc1 != iCrc2)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                if (iOperatorRandom != int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_Random", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), "")))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                if (iOperatorId != int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_Id", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), "")))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                return true;
            }

            // Reader kinds other than RM and CRM accept the login without reading any card.
            return true;
        }
        #endregion

        #region 事件
        /// <summary>
        /// Form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void m_frmLogin_Load(object sender, EventArgs e)
        {
            try
            {
                // Any failure while loading captions or the operator list is shown as a message,
                // and the form stays open.
                InitFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 单击“确定” 按钮操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void btnOk_Click(object sender, EventArgs e)
        {
            // Exceptions from parsing, database calls, the native libraries or the casts below all
            // end up in the catch block. The form stays open and Result keeps its value.
            try
            {
                // The password check runs first, so the card reader is touched only after it
                // passes, or after it is skipped for a card-only login.
                if (!CheckText())
                {//验证标签登录口令
                    return;
                }
                if (!CheckCard())
                {//验证标签
                    return;
                }

                // Loads the whole Operator row by name. If no row comes back, CurOperator keeps
                // whatever values it already had, and the login still completes.
                using (DbDataReader dr = m_clsDbOperate.GetRecord("Operator", "*", "O_Name", "=", m_clsDbOperate.ToDbString(m_frmLogin.cboName.Text.Trim()), ""))
                {
                    if (dr.Read())
                    {
                        // Each (int) cast unboxes the column value, so it needs that column to
                        // come back as Int32. Any other type throws InvalidCastException, which is
                        // caught below.
                        OperatorEntityCtr.CurOperator.Id = (int)dr["O_Id"]; //序号  
                        OperatorEntityCtr.CurOperator.Name = dr["O_Name"].ToString().Trim();     //姓名    
                        OperatorEntityCtr.CurOperator.Password = dr["O_Password"].ToString().Trim();   //口令    
                        OperatorEntityCtr.CurOperator.MeterRank = (int)dr["O_MeterRank"];   //抄表权限
                        OperatorEntityCtr.CurOperator.AccountRank = (int)dr["O_AccountRank"]; //计费权限    
                        OperatorEntityCtr.CurOperator.SetCard = (int)dr["O_SetCard"];    //设卡权限
                        OperatorEntityCtr.CurOperator.ClearCard = (int)dr["O_ClearCard"];  //销卡权限
                        OperatorEntityCtr.CurOperator.PriceRank = (int)dr["O_PriceRank"]; //价格管理权限
                        OperatorEntityCtr.CurOperator.AreaRank = (int)dr["O_AreaRank"];  //地区用户管理权限
                        OperatorEntityCtr.CurOperator.UserRank = (int)dr["O_UserRank"];  //地区用户管理权限
                        OperatorEntityCtr.CurOperator.ModifyCharge = (int)dr["O_ModifyCharge"]; //修改电价权限
                        OperatorEntityCtr.CurOperator.Destroyed = (int)dr["O_Destroyed"]; //点表销户权限
                        OperatorEntityCtr.CurOperator.ChangeCard = (int)dr["O_ChangeCard"];  //改卡权限
                        OperatorEntityCtr.CurOperator.ChangeMeter = (int)dr["O_ChangeMeter"]; //改表权限
                        OperatorEntityCtr.CurOperator.PriceType = (int)dr["O_PriceType"];  //电价管理权限
                        OperatorEntityCtr.CurOperator.FreeCharge = (int)dr["O_FreeCharge"]; //购电管理权限
                        OperatorEntityCtr.CurOperator.OperatorRank = (int)dr["O_OperatorRank"];  //操作员管理权限
                        OperatorEntityCtr.CurOperator.UserCtr = (int)dr["O_UserCtr"];            //部门帐户信息功能权限
                        OperatorEntityCtr.CurOperator.ChangeUser = (int)dr["O_ChangeUser"]; //过户权限
                    }
                }
                // The name is saved to the system INI only after a successful login, and
                // InitFormView reads it back to preselect the name on the next start.
                IniFile clsIniFileCom = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
                clsIniFileCom.WirteFile("OperatorInfo", "LastName", m_frmLogin.cboName.Text.Trim());

                // Result is set before Close, so whoever shows this form sees OK once it has
                // closed.
                m_Result = DialogResult.OK;
                m_frmLogin.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 单击“更改口令”按钮操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void btnModifyPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a name is required here. The password-change dialog is opened modally for
                // that operator, and the login form's password box is not checked.
                if (m_frmLogin.cboName.Text.Trim().Length <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmLogin", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                PasswordMgtCtr objPasswordMgt = new PasswordMgtCtr();
                objPasswordMgt.m_sOperator = m_frmLogin.cboName.Text.Trim();
                objPasswordMgt.PasswordMgt.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 单击“取消”按钮操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void btnCancel_Click(object sender, EventArgs e)
        {
            // Marks the login as cancelled before closing, so the caller can tell it apart from a
            // successful login.
            m_Result = DialogResult.Cancel;
            m_frmLogin.Close();
        }
        /// <summary>
        /// 文本框中按Enter键操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys pass through unchanged. Enter goes through the full OK path, including
            // the card read.
            if (e.KeyCode == Keys.Enter)
            {
                btnOk_Click(sender, e);
            }
        }
        /// <summary>
        /// 最小化按钮操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void picMinimized_Click(object sender, EventArgs e)
        {
            m_frmLogin.WindowState = FormWindowState.Minimized;
        }
        /// <summary>
        /// 关闭按纽按钮操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void picClose_Click(object sender, EventArgs e)
        {
            // Same outcome as the Exit button.
            m_Result = DialogResult.Cancel;
            m_frmLogin.Close();
        }
        /// <summary>
        /// 鼠标按下的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging is ignored while the form is maximized. The same guard appears in MouseMove
            // and MouseUp.
            if (m_frmLogin.WindowState == FormWindowState.Maximized)
            {//窗体最大化
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // Stores the negative of the click point within the label. MouseMove adds it to
                // the pointer's screen position, so the form's top-left stays that far from the
                // pointer. For example, a click at (30,10) with the pointer at screen (500,300)
                // puts the form at (470,290).
                m_clsMouseOff = new Point(-e.X, -e.Y); //得到变量的值
                m_bLeftFlag = true;                  //点击左键按下时标注为true;
            }
        }
        /// <summary>
        /// 鼠标移动的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmLogin.WindowState == FormWindowState.Maximized)
            {//窗体最大化
                return;
            }
            if (m_bLeftFlag)
            {
                // Control.MousePosition is in screen coordinates, which is what Form.Location uses
                // for a top-level window.
                Point clsMousePosition = Control.MousePosition;
                clsMousePosition.Offset(m_clsMouseOff.X, m_clsMouseOff.Y); //设置移动后的位置
                m_frmLogin.Location = clsMousePosition;
            }
        }
        /// <summary>
        /// 鼠标放开的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_frmLogin.WindowState == FormWindowState.Maximized)
            {//窗体最大化
                return;
            }
            if (m_bLeftFlag)
            {
                // Clearing the flag ends the drag. Later moves do nothing until another
                // left-button press sets it again.
                m_bLeftFlag = false;
            }
        }
        #endregion

    }
}
