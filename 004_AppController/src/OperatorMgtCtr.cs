/*
 * Runs the operator management window. It builds the form, loads captions from the resource INI
 * file and lists operators from the Operator table. It also opens the create, modify and login-log
 * dialogs. For reader kinds 0 and 3, read from the registry with an INI default, it writes or
 * clears an operator card through T5557dll.dll (low-frequency reader) or dcic32.dll (M1 reader).
 * WriteCard stores the operator's O_Random value, the low 16 bits of O_Id and a CRC-16 of those
 * six bytes, and ClearCard zeroes the same blocks or offset. After a successful device open, each
 * card routine runs its steps in a fixed order and releases the device on every later exit.
 */
using System;
using Brametia.Files;
using Brametia.DBServer;
using Bus.Public;
using App.View;
using System.Windows.Forms;
using Brametia.Communications;
using System.Runtime.InteropServices;

namespace App.Controller
{
    /// <summary>
    /// Controller for the operator list form; it owns the form and handles all its button and list
    /// events.
    /// </summary>
    public sealed class OperatorMgtCtr :FormCtr
    {
        private frmOperMgt m_frmOperMgt;
        /// <summary>
        /// Source of every caption and message text, read from the application directory's resource
        /// file.
        /// </summary>
        private IniFile    m_clsIniFile;
        private DbOperate  m_clsDbOperate;

        /// <summary>
        /// Assigned by the caller; btnExit_Click closes it without a null check, so it must be set
        /// before Exit is clicked.
        /// </summary>
        public frmMain m_frmMain;

        public frmOperMgt OperMgtForm
        {
            get { return (m_frmOperMgt); }
        }

        #region "低频备用卡的读写方法"
        /// <summary>
        /// Low-frequency reader entry points. The card routines treat a zero return from the find,
        /// open and write calls as failure.
        /// </summary>
        [DllImport("T5557dll.dll", EntryPoint = "find_hid_device", CharSet = CharSet.Auto)]
        private static extern int find_hid_device(int VendorID, int ProductID);
        [DllImport("T5557dll.dll", EntryPoint = "open_hid_device", CharSet = CharSet.Auto)]
        private static extern int open_hid_device(int hid_index);
        [DllImport("T5557dll.dll", EntryPoint = "CloseHandles", CharSet = CharSet.Auto)]
        private static extern void CloseHandles();
        [DllImport("T5557dll.dll", EntryPoint = "write_block_with_pwd", CharSet = CharSet.Auto)]
        private static extern int write_block_with_pwd(int page_sel,int lock_bit,int block,byte[] p_pwd,byte[] p_data_in );
        [DllImport("T5557dll.dll", EntryPoint = "beep", CharSet = CharSet.Auto)]
        private static extern int beep(int beep_n);
        [DllImport("T5557dll.dll", EntryPoint = "write_config_with_pwd", CharSet = CharSet.Auto)]
        private static extern int write_config_with_pwd(byte[] p_pwd, byte[] p_data_in);
        [DllImport("T5557dll.dll", EntryPoint = "read_card", CharSet = CharSet.Auto)]
        private static extern int read_card(int page_sel, int read_block_len, byte[] p_data_out);
        #endregion

        #region "M1卡的读写方法"
        /// <summary>
        /// M1 reader entry points. The card routines treat a non-zero return as failure, except
        /// IC_InitComm, where zero or less means no device handle was obtained.
        /// </summary>
        [DllImport("dcic32.dll", EntryPoint = "IC_InitComm", CharSet = CharSet.Auto)]
        private static extern int IC_InitComm(short Port);
        [DllImport("dcic32.dll", EntryPoint = "IC_ExitComm", CharSet = CharSet.Auto)]
        private static extern short IC_ExitComm(int iDevice);
        [DllImport("dcic32.dll", EntryPoint = "IC_Status", CharSet = CharSet.Auto)]
        private static extern short IC_Status(int iDevice);
        [DllImport("dcic32.dll", EntryPoint = "IC_CheckCard", CharSet = CharSet.Auto)]
        private static extern int IC_CheckCard(int iDevice);
        /*
            此函数用来初始化读块函数(IC_Read)类型标志,指明被操作块的密码类型。
            成功返回0；失败返回-2。
            TypeNo 
            0x00 4442卡or使用4442卡密码认证，如果不知道卡的情况则可以试试
            0x02 4428卡or使用4428卡密码认证
            0x10 F512,F1024,F2048,F4096
            0x80 cpu卡
         */
        [DllImport("dcic32.dll", EntryPoint = "IC_InitType", CharSet = CharSet.Auto)]
        private static extern short IC_InitType(int iDevice, short TypeNo);
        [DllImport("dcic32.dll", EntryPoint = "IC_Read", CharSet = CharSet.Auto)]
        private static extern short IC_Read(int iDevice, short Offset, short len, byte[] DataBuffer);
        [DllImport("dcic32.dll", EntryPoint = "IC_CheckPass_SLE4442", CharSet = CharSet.Auto)]
        private static extern short IC_CheckPass_SLE4442(int iDevic, byte[] Password);
        /*
         此函数用来更改4442的个人密码。
         成功返回0；失败返回1。
         */
        [DllImport("dcic32.dll", EntryPoint = "IC_ChangePass_SLE4442", CharSet = CharSet.Auto)]
        private static extern short IC_ChangePass_SLE4442(int iDevic, byte[] Password);
        /*
            此函数用来指定存储结构中的某一块写上用户设定的数据。
            成功返回0；失败返回1。相对地址。
         */
        [DllImport("dcic32.dll", EntryPoint = "IC_Write", CharSet = CharSet.Auto)]
        private static extern short IC_Write(int iDevic, short Offset, short len, byte[] DataBuffer);
        [DllImport("dcic32.dll", EntryPoint = "IC_Down", CharSet = CharSet.Auto)]
        private static extern short IC_Down(int iDevic);
        [DllImport("dcic32.dll", EntryPoint = "IC_DevBeep", CharSet = CharSet.Auto)]
        private static extern short IC_DevBeep(int iDevic, int time);
        #endregion

        /// <summary>
        /// The form, INI and database helpers are created before the handlers are wired, so
        /// InitFormView and FillListView can use them when Load fires.
        /// </summary>
        public OperatorMgtCtr()
        {
            m_frmOperMgt = new frmOperMgt();
            FormCtr.LoadSpecialEfficacy(m_frmOperMgt);
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            m_frmOperMgt.Load                          += new System.EventHandler(this.m_frmOperMgt_Load);
            m_frmOperMgt.btnExit.Click                 += new System.EventHandler(this.btnExit_Click);
            m_frmOperMgt.btnCreate.Click               += new System.EventHandler(this.btnCreate_Click);
            m_frmOperMgt.btnModify.Click               += new System.EventHandler(this.btnModify_Click);
            m_frmOperMgt.btnOperatorLog.Click          += new System.EventHandler(this.btnOperatorLog_Click);
            m_frmOperMgt.lstvOper.ItemActivate         += new System.EventHandler(this.lstvOper_ItemActivate);
            m_frmOperMgt.btnClearCard.Click            += new System.EventHandler(this.btnClearCard_Click);
            m_frmOperMgt.btnWriteCard.Click            += new System.EventHandler(this.btnWriteCard_Click);
        }

        /// <summary>
        /// 初始化界面组件的显示名称
        /// </summary>
        private void InitFormView()
        {
            m_frmOperMgt.Text = m_clsIniFile.ReadFile("frmOperMgt", "frmOperMgt", "Load error!").Trim();
            m_frmOperMgt.btnCreate.Text = m_clsIniFile.ReadFile("frmOperMgt", "btnCreate").Trim();
            m_frmOperMgt.btnModify.Text = m_clsIniFile.ReadFile("frmOperMgt", "btnModify").Trim();
            m_frmOperMgt.btnOperatorLog.Text = m_clsIniFile.ReadFile("frmOperMgt", "btnOperatorLog").Trim();
            m_frmOperMgt.btnWriteCard.Text = m_clsIniFile.ReadFile("frmOperMgt", "btnWriteCard").Trim();
            m_frmOperMgt.btnClearCard.Text = m_clsIniFile.ReadFile("frmOperMgt", "btnClearCard").Trim();
            // The Exit button reuses the frmAccountMgt section's btnReturn caption.
            m_frmOperMgt.btnExit.Text = m_clsIniFile.ReadFile("frmAccountMgt", "btnReturn").Trim();

            // ReaderKind comes from the registry, falling back to the INI DefaultReader value or
            // "0". int.Parse throws on a non-numeric value, which the Load handler's catch shows.
            // Only kinds 0 and 3 have card code, so the card buttons appear only for them.
            int iReaderKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
            if ((iReaderKind == 0) || (iReaderKind == 3))
            {
                m_frmOperMgt.btnClearCard.Visible = true;
                m_frmOperMgt.btnWriteCard.Visible = true;
            }
            else
            {
                m_frmOperMgt.btnClearCard.Visible = false;
                m_frmOperMgt.btnWriteCard.Visible = false;
            }
        }

        private void FillListView()
        {
            // Clearing first makes every call a full reload, so create and modify can call it
            // after their dialogs without duplicating rows.
            m_frmOperMgt.lstvOper.Items.Clear();

            using (System.Data.Common.DbDataReader dr = m_clsDbOperate.GetRecord("Operator", "O_Id"))
            {
                while (dr.Read())
                {
                    ListViewItem item = new ListViewItem();
                    item = m_frmOperMgt.lstvOper.Items.Add((String)dr["O_Name"].ToString().Trim());
                    item.ImageIndex = 0;
                    // The Tag keeps O_Id as a string; btnModify_Click and btnWriteCard_Click parse
                    // it back with int.Parse.
                    item.Tag = (object)dr["O_Id"].ToString();
                }
            }
        }

        /// <summary>
        /// 清除操作员卡
        /// </summary>
        private bool ClearCard()
        {
            // Re-read on every call, so a registry change takes effect without reopening the
            // window; any kind other than 0 or 3 falls through to return false.
            int iReaderKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));
            if (iReaderKind == 0)        //低频读写器
            {
                byte[] bOperKey = {0x01, 0x02, 0x03, 0x04};
                byte[] bPass = new byte[4];
                byte[] bConfig = {0, 8, 128, 232};
                byte[] bData = new byte[4];
                int iRet;

                // A zero return means no device; any other value N becomes index N - 1, e.g. a
                // return of 1 opens index 0.
                if ((iRet = find_hid_device(0, 0)) == 0)
                {
                    return (false);
                }

                if (open_hid_device(iRet - 1) == 0)
                {
                    return (false);
                }
                
                // Writes the all-zero bPass into block 7, authenticating with bOperKey. The result
                // is not tested, so the later steps, which authenticate with bPass, run whether or
                // not the card held bOperKey.
                write_block_with_pwd(0, 0, 7, bOperKey, bPass);
                beep(1);
                
                // Blocks 1 and 2 are the blocks WriteCard fills with the random value and with the
                // ID plus CRC; here both are overwritten with zeros.
                if (write_block_with_pwd(0, 0, 1, bPass, bData) == 0)
                {
                    CloseHandles();
                    return (false);
                }
                
                if (write_block_with_pwd(0, 0, 2, bPass, bData) == 0)
                {
                    CloseHandles();
                    return (false);
                }

                // The configuration is written only after both data blocks succeed, and the
                // handles are closed whether it passes or fails.
                if (write_config_with_pwd(bPass, bConfig) == 0)
                {
                    CloseHandles();
                    return (false);
                }
                CloseHandles();
                return (true);
            }
            else if (iReaderKind == 3)	//M1卡读卡器
            {
                int      iDevic=0;
                byte[]   bPassWord = {0x01, 0x02, 0x03};
                byte[]   bNewPassWord = {0xFF, 0XFF, 0XFF };
                byte[]   TBufferWrite=new byte[8];
                int      iRet;

                // A SerialPort value of 0 takes the automatic path; any other value N opens port N
                // - 1, e.g. 3 opens port 2. A handle of zero or less returns false with nothing to
                // close.
                iRet = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                if (iRet == 0)       //系统自动查找
                {
                    if ((iDevic = IC_InitComm(100)) <= 0)
                    {
                        return (false);
                    }
                }
                else
                {
                    if ((iDevic = IC_InitComm((short)(iRet - 1))) <= 0)
                    {
                        return (false);
                    }
                }
                // From here on, every failure path calls IC_ExitComm, so the handle opened above
                // is released.
                if ( IC_Down(iDevic) !=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                //卡复位
                if (IC_Status(iDevic)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                if (IC_InitType(iDevic, 0X10)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                //使用密码认证
                if (IC_CheckPass_SLE4442(iDevic,bPassWord)!=0)
                {
                    // Reached when bPassWord is rejected; trying bNewPassWord next lets both a
                    // written card and an already cleared card authenticate.
                    if (IC_CheckPass_SLE4442(iDevic,bNewPassWord)!=0)
                    {
                        IC_ExitComm(iDevic);
                        return (false);
                    }
                }
                
                // Sets the card password to bNewPassWord, which is the password WriteCard tries
                // first.
                if ( IC_ChangePass_SLE4442(iDevic,bNewPassWord)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                IC_DevBeep(iDevic,10);
                                
                // Writes the eight zero bytes of TBufferWrite at offset 32, the same offset and
                // length that WriteCard uses for the operator data.
                if (IC_Write(iDevic,32,8,TBufferWrite)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                IC_ExitComm(iDevic);
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// 给无人值守管理员卡写信息（诺机和用户索引）
        /// </summary>
        private bool WriteCard(int iOperId)
        {
            // Re-read on each call like ClearCard; reader kinds other than 0 and 3 return false
            // after the O_Random lookup.
            int iReaderKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

            // 取管理员卡的随机数
            int iOperRandom = int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_Random"
                                                              , "O_Id", "=",
                                                              iOperId.ToString(), "0"));
            // Both branches encode the O_Random value read above. When no row matches, the default
            // "0" is parsed and zeros are written in its place.
            if (iReaderKind == 0 ) //低频读写器
            {
                byte[] bOperKey = {0x01, 0x02, 0x03, 0x04};
                byte[] bPass = new byte[4];
                byte[] bConfig = {0, 8, 128, 216};
                byte[] bData1 = new byte[4], bData2 = new byte[4], bData=new byte[6];
                int iRet;

                // Same device discovery as ClearCard: a zero return fails, and N opens index N -
                // 1.
                if ((iRet = find_hid_device(0, 0)) == 0)
                {
                    return (false);
                }
                if (open_hid_device(iRet - 1) == 0)
                {
                    return (false);
                }
                
                // The reverse of ClearCard's block 7 write: bOperKey goes into block 7 under the
                // zero password, and every later step authenticates with bOperKey. This result is
                // not tested either.
                write_block_with_pwd(0, 0, 7, bPass, bOperKey);
                beep(1);

                if (write_config_with_pwd(bOperKey, bConfig) == 0)
                {
                    CloseHandles();
                    return (false);
                }
                
                // Big-endian split of the 32-bit random value. The unsigned masks widen the
                // expression to long, so a negative value still yields its top byte; e.g.
                // 0x12345678 gives 12 34 56 78.
                bData1[0] = (byte)((iOperRandom & 0xFF000000) >> 24);
                bData1[1] = (byte)((iOperRandom & 0xFF0000) >> 16);
                bData1[2] = (byte)((iOperRandom & 0xFF00) >> 8);
                bData1[3] = (byte)((iOperRandom) & 0xFF);

                // Only the low 16 bits of the ID are stored, high byte first. ID 258 (0x0102)
                // gives 01 02, and ID 65538 stores 00 02, the same bytes as ID 2.
                bData2[0] = (byte)((iOperId & 0xFF00) >> 8);
                bData2[1] = (byte)((iOperId) & 0xFF);
                
                // bData joins the six payload bytes so the CRC covers the random value and the ID
                // together.
                bData[0] = bData1[0];
                bData[1] = bData1[1];
                bData[2] = bData1[2];
                bData[3] = bData1[3];
                bData[4] = bData2[0];
                bData[5] = bData2[1];
                
                // The CRC-16 from Algorithm.Cal_Crc16 over those six bytes fills the last two
                // bytes of block 2, high byte first. Block 2 therefore reads ID high, ID low, CRC
                // high, CRC low.
                bData2[2] = (byte)((Algorithm.Cal_Crc16(bData, 6, 0, 0xA001) & 0xFF00) >> 8);
                bData2[3] = (byte)(Algorithm.Cal_Crc16(bData, 6, 0, 0xA001) & 0xFF);
                // Block 1 receives the four random bytes. Both block writes must succeed, or the
                // handles are closed and false is returned.
                if (write_block_with_pwd(0, 0, 1, bOperKey, bData1) == 0)
                {
                    CloseHandles();
                    return (false);
                }

                if (write_block_with_pwd(0, 0, 2, bOperKey, bData2) == 0)
                {
                    CloseHandles();
                    return (false);
                }
                CloseHandles();
                return (true);
            }
            else if (iReaderKind == 3)	//M1卡读卡器
            {
                int      iDevic;
                byte[]    bPassWord = {0x01, 0x02, 0x03};
                byte[]    bNewPassWord = {0xFF, 0XFF, 0XFF };
                byte[]    TBufferWrite=new byte[8];
                int       iRet;

                // Same port choice as ClearCard: 0 uses the automatic path, and N opens port N -
                // 1.
                iRet = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                if (iRet == 0)       //系统自动查找
                {
                    if ((iDevic = IC_InitComm(100)) <= 0)
                    {
                        return (false);
                    }
                }
                else
                {
                    if ((iDevic = IC_InitComm((short)(iRet - 1))) <= 0)
                    {
                        return (false);
                    }
                }
                
                if ( IC_Down(iDevic) !=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                //卡复位
                if (IC_Status(iDevic)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                if (IC_InitType(iDevic,0X10)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                //使用密码认证
                if (IC_CheckPass_SLE4442(iDevic,bNewPassWord)!=0)
                {
                    // The order is the reverse of ClearCard's: bNewPassWord first, then bPassWord.
                    // A cleared card and a previously written card both pass.
                    if (IC_CheckPass_SLE4442(iDevic,bPassWord)!=0)
                    {
                        IC_ExitComm(iDevic);
                        return (false);
                    }
                }
                
                // The password is then set to bPassWord, the one ClearCard tries first.
                if ( IC_ChangePass_SLE4442(iDevic,bPassWord)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                // Same eight-byte layout as the low-frequency blocks: random value in bytes 0 to
                // 3, ID in bytes 4 and 5, CRC in bytes 6 and 7.
                TBufferWrite[0] = (byte)((iOperRandom & 0xFF000000) >> 24);
                TBufferWrite[1] = (byte)((iOperRandom & 0xFF0000) >> 16);
                TBufferWrite[2] = (byte)((iOperRandom & 0xFF00) >> 8);
                TBufferWrite[3] = (byte)((iOperRandom) & 0xFF);
                
                TBufferWrite[4] = (byte)((iOperId & 0xFF00) >> 8);
                TBufferWrite[5] = (byte)((iOperId) & 0xFF);
                
                // The CRC length is 6, so it covers indexes 0 to 5 only. Setting byte 6 on this
                // line does not change the value computed again on the next line.
                TBufferWrite[6] = (byte)((Algorithm.Cal_Crc16(TBufferWrite, 6, 0, 0xA001) & 0xFF00) >> 8);
                TBufferWrite[7] = (byte)(Algorithm.Cal_Crc16(TBufferWrite, 6, 0, 0xA001) & 0xFF);
                
                IC_DevBeep(iDevic,10);
                
                // Offset 32 and length 8 match ClearCard's write, so clearing wipes exactly this
                // payload.
                if (IC_Write(iDevic,32,8,TBufferWrite)!=0)
                {
                    IC_ExitComm(iDevic);
                    return (false);
                }
                
                IC_ExitComm(iDevic);
                return (true);
            }
            return (false);
        }

        private void m_frmOperMgt_Load(object sender, System.EventArgs e)
        {
            // Any exception from caption loading, the ReaderKind parse or the operator query is
            // shown in a message box instead of escaping the Load event.
            try
            {
                InitFormView();
                FillListView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes the main form as well as this one.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            m_frmOperMgt.Close();
            m_frmMain.Close();
        }

        private void btnCreate_Click(object sender, System.EventArgs e)
        {
            try
            {
                // ShowDialog blocks until the create dialog closes; the list is then reloaded so a
                // new operator appears.
                OperatorDefCtr OperDefManageCtr;
                OperDefManageCtr = new OperDefCreateCtr();
                OperDefManageCtr.OperDefForm.ShowDialog();
                FillListView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnModify_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Message1 is the no-selection prompt, shared with btnWriteCard_Click.
                if (m_frmOperMgt.lstvOper.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmOperMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                OperatorDefCtr OperDefManageCtr;
                OperDefManageCtr = new OperDefModifyCtr();
                // The first selected row's Tag gives the O_Id that the modify dialog edits; the
                // list is reloaded after the dialog closes.
                OperDefManageCtr.OperId = int.Parse(m_frmOperMgt.lstvOper.SelectedItems[0].Tag.ToString().Trim());
                OperDefManageCtr.OperDefForm.ShowDialog();
                FillListView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 操作员登录日志记录
        /// </summary>
        private void btnOperatorLog_Click(object sender, System.EventArgs e)
        {
            // Opens the login log as a modal dialog; unlike create and modify, this handler has no
            // try/catch.
            OperatorLogCtr OperLogManageCtr;
            OperLogManageCtr = new OperatorLogCtr();
            OperLogManageCtr.OperLogForm.ShowDialog();
        }

        private void lstvOper_ItemActivate(object sender, System.EventArgs e)
        {
            // Activating a row runs the Modify button's path, including its selection check.
            btnModify_Click(sender, e);
        }

        /// <summary>
        /// 清除管理员卡
        /// </summary>
        private void btnClearCard_Click(object sender, System.EventArgs e)
        {
            // Message3 reports failure and Message2 success. ClearCard returns false for any
            // device or write failure and for reader kinds other than 0 and 3.
            if (!ClearCard())
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmOperMgt", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            MessageBox.Show(m_clsIniFile.ReadFile("frmOperMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 写管理员卡
        /// </summary>
        private void btnWriteCard_Click(object sender, System.EventArgs e)
        {
            // Writing needs a selected operator, because the card payload is built from that
            // operator's ID and O_Random.
            if (m_frmOperMgt.lstvOper.SelectedItems.Count <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmOperMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The Tag holds the O_Id stored by FillListView.
            int iOperId = int.Parse(m_frmOperMgt.lstvOper.SelectedItems[0].Tag.ToString());

            // Message5 is shown on failure and Message4 on success, mirroring the clear-card
            // messages.
            if (!WriteCard(iOperId))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmOperMgt", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            MessageBox.Show(m_clsIniFile.ReadFile("frmOperMgt", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
