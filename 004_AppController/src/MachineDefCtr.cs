/*
 * Forms the shared base for the machine-definition dialog. The constructor creates the form,
 * applies the form effects, opens the language file and a database operator on DBOper.Server, and
 * binds the form's buttons, Load event and address key filter to this controller. Subclasses
 * supply the Load handler, the OK handler and the initial field values. They can extend CheckText
 * by calling this version first. The form, language file and database operator are held in
 * protected fields that every subclass uses, and GetEntityFromForm turns the three text boxes into
 * a MachineEntity.
 */
using System;
using System.Windows.Forms;

using Brametia.DBServer;
using Brametia.Files;

using App.View;
using Bus.Public;
using Bus.Entity;


namespace App.Controller
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class MachineDefCtr
    {
        protected int m_iId;    //该用户对应的机构号

        //新的UI结构的图层窗体

        protected frmMachineDef m_frmMachineDef;

        /// <summary>
        /// Source of every caption and message text the dialog shows, read by section and key.
        /// </summary>
        protected IniFile m_clsIniFile;
        /// <summary>
        /// Database operator shared by subclasses for lookups and backups.
        /// </summary>
        protected DbOperate m_clsDbOperate;

        /// <summary>
        /// 
        /// </summary>
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }

        //将图层窗体取出，方便显示父窗体
        public frmMachineDef MachineDefForm
        {
            // Exposes the form so a caller can show it once the controller has finished building
            // it.
            get { return this.m_frmMachineDef; }
        }


        /// <summary>
        /// 
        /// </summary>
        public MachineDefCtr()
        {
            //初始化button,绑定窗体事件
            m_frmMachineDef = new frmMachineDef();

            //==新的UI结构
            FormCtr.LoadSpecialEfficacy(m_frmMachineDef);

            //初始化语言资源文件
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            //创建数据连接对象
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            // Handlers are bound to virtual or abstract members, so the overrides in the concrete
            // subclass receive the events.
            m_frmMachineDef.btnOk.Click += new EventHandler(this.btnOk_Click);
            m_frmMachineDef.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // The Load event drives the subclass's InitFormView and SetFormView when the form is
            // first shown.
            m_frmMachineDef.Load += new EventHandler(this.m_frmAreaDef_Load);
            // Filters typing in the address box, so the int.Parse calls in CheckText and
            // GetEntityFromForm receive digits from keyboard input.
            m_frmMachineDef.txtAddress.KeyPress += new KeyPressEventHandler(this.txtAddress_KeyPress);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            //关闭窗体
            m_frmMachineDef.Close();
        }

        /// <summary>
        /// 通讯地址框keypress,不允许输入字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtAddress_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only the characters '0' to '9' (codes 48 to 57) and backspace (code 8) pass. Any
            // other key is replaced by character 0, so the box does not take it.
            if ((e.KeyChar < 48 || e.KeyChar > 57) && e.KeyChar != 8)
            {
                e.KeyChar = (char)0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected virtual void InitFormView()
        {
            // Field labels come from the "Machine" section, and the group box and button captions
            // come from the "frmMachineDef" section.
            m_frmMachineDef.lblMachineId.Text = m_clsIniFile.ReadFile("Machine", "M_Id").Trim();
            m_frmMachineDef.lblName.Text = m_clsIniFile.ReadFile("Machine", "M_Name").Trim();
            m_frmMachineDef.lblAddress.Text = m_clsIniFile.ReadFile("Machine", "M_AddressNo").Trim();
            m_frmMachineDef.grpMachineInfo.Text = m_clsIniFile.ReadFile("frmMachineDef", "grpMachineInfo").Trim();
            m_frmMachineDef.btnOk.Text = m_clsIniFile.ReadFile("frmMachineDef", "btnOk").Trim();
            m_frmMachineDef.btnCancel.Text = m_clsIniFile.ReadFile("frmMachineDef", "btnCancel").Trim();
        }

        /// <summary>
        /// 检查输入数据是否正确
        /// 1 机构名不能为空
        /// 2 根据代码限制机构地址范围
        /// 3 输入合法机构地址（和数据库里的不能重复）
        /// 在继承类重写该方法，先执行本方法中的代码，再执行特殊检查，代码优化
        /// </summary>
        /// <returns>输入值是否正确</returns>
        protected virtual bool CheckText()
        {
            //机构名不能为空
            if (m_frmMachineDef.txtName.Text.Trim().Length == 0)
            {
                // The first failing rule shows its message and returns false, so the later rules
                // never run on empty input.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The address must be non-empty before the int.Parse below can run.
            if (m_frmMachineDef.txtAddress.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            //根据代码限制机构地址范围
            if (int.Parse(m_frmMachineDef.txtAddress.Text.Trim()) > 9999)
            {
                // The limit is appended to the message text. For example, "10000" parses to 10000
                // and is rejected, while "09999" parses to 9999 and passes.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Subclasses add their own checks only after this returns true.
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected MachineEntity GetEntityFromForm()
        {
            // The entity is filled only from the form. Callers run CheckText first so that the
            // name is set and the address parses.
            MachineEntity iMachineEntity = new MachineEntity();

            //取总控机构号和键值从UI-->
            iMachineEntity.Id = int.Parse(m_frmMachineDef.txtMachineId.Text.Trim());
            // The name is trimmed here as well, so the stored value matches the one that CheckText
            // tested for duplicates.
            iMachineEntity.Name = m_frmMachineDef.txtName.Text.Trim();
            // The address is parsed rather than copied as text, so leading zeros are dropped:
            // "0012" becomes 12.
            iMachineEntity.Address = int.Parse(m_frmMachineDef.txtAddress.Text.Trim());
            //<--
            return iMachineEntity;
        }

        #region 虚方法

        /// <summary>
        /// 装入form，初始化按钮的text，记载ListView数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected abstract void m_frmAreaDef_Load(object sender, EventArgs e);

        /// <summary>
        /// 判断输入的数据值，插入数据库，将控件操作权传给父窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected abstract void btnOk_Click(object sender, EventArgs e);

        /// <summary>
        /// 设置窗体控件的初始值
        /// </summary>
        protected abstract void SetFormView();

        #endregion
    }
}
