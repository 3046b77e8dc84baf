/*
 * Base controller for the area entry form. The constructor builds the form, opens the resource ini
 * file and creates the database helper. It also wires the buttons, the load event, the close icon
 * and the title-bar drag handlers. Subclasses supply the Load and OK handlers and SetFormView, and
 * may extend InitFormView and CheckText by calling the base versions first. Id and Parent are
 * plain fields that subclasses read during Load, so they should be set before the form is shown.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

using Brametia.Files;
using Brametia.Communications;
using Brametia.DBServer;
using Bus.Public;
using Bus.Card;
using Bus.Customer;
using Bus.Meter;
using Bus.Entity;
using App.View;

namespace App.Controller
{
	/// <summary>
	/// 区域信息录入画面 - 基类
	/// </summary>
	public abstract class AreaDefCtr
	{
		#region 私有变量
		
		protected int m_iId = 0;								// 区域编号
		/// <summary>
		/// Parent area number; the create subclass turns it into the name shown in the parent and
		/// name boxes.
		/// </summary>
		protected int m_iParent = 0;							// 上级区域编号
		protected frmAreaDef m_frmAreaDef = null;				// 区域信息录入画面
		protected IniFile m_clsIniFile = null;					// 读取配置文件对象
		protected DbOperate m_clsDbOperate = null;				// 数据库操作实例
		/// <summary>
		/// Negated cursor position inside the title label at the moment the left button went down.
		/// It is added to the screen cursor position while dragging.
		/// </summary>
		private Point m_clsMouseOff = new Point();
		/// <summary>
		/// True from a left press on the title label until the button is released; only while it is
		/// set does mouse movement move the form.
		/// </summary>
		private bool m_bLeftFlag;
		
		#endregion

		#region 属性

		/// <summary>
		/// 区域编号
		/// </summary>
		public int Id
		{
			get { return m_iId; }
			set { m_iId = value; }
		}

		/// <summary>
		/// 上级区域编号
		/// </summary>
		public int Parent
		{
			get { return m_iParent; }
			set { m_iParent = value; }
		}

		/// <summary>
		/// 区域信息录入画面
		/// </summary>
		public frmAreaDef AreaDefForm
		{
			get { return m_frmAreaDef; }
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <returns>无</returns>
		public AreaDefCtr()
		{
			// 区域信息录入画面
			m_frmAreaDef = new frmAreaDef();

            FormCtr.LoadSpecialEfficacy(m_frmAreaDef);

			// 读取配置文件对象
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.ResFileName);

			// 实例化数据库操作对象
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

			// 事件注册
			// 画面共通 - 按钮
			m_frmAreaDef.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			m_frmAreaDef.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

			// 画面共通 - 窗体加载
			m_frmAreaDef.Load += new System.EventHandler(this.m_frmAreaDef_Load);

			// 画面共通 - 光标移动
			m_frmAreaDef.picClose.Click += new System.EventHandler(this.picClose_Click);
			// Down, move and up on the title label together make up the window drag and share
			// m_clsMouseOff and m_bLeftFlag.
			m_frmAreaDef.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseDown);
			m_frmAreaDef.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseMove);
			m_frmAreaDef.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseUp);
		}

		#endregion

		#region 公共方法

		/// <summary>
		/// 窗体Load事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		protected abstract void m_frmAreaDef_Load(object sender, System.EventArgs e);

		/// <summary>
		/// 信息录入确定按钮事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		protected abstract void btnOk_Click(object sender, System.EventArgs e);

		/// <summary>
		/// 界面初始值设置
		/// </summary>
		/// <returns>无</returns>
		protected abstract void SetFormView();

		#endregion

		#region 私有方法

		/// <summary>
		/// 信息取消按钮事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		protected void btnCancel_Click(object sender, System.EventArgs e)
		{
			// 画面关闭
			m_frmAreaDef.Close();
		}

		/// <summary>
		/// 图标Close事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void picClose_Click(object sender, System.EventArgs e)
		{
			// 画面关闭
			m_frmAreaDef.Close();
		}

		/// <summary>
		///  标题的鼠标按下事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void lblTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A maximized window is never dragged, so the press is ignored and no drag starts.
			if (m_frmAreaDef.WindowState == FormWindowState.Maximized)
			{
				return;
			}

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// A press at (30, 10) within the label stores (-30, -10).
				m_clsMouseOff = new Point(-e.X, -e.Y);
				m_bLeftFlag = true;
			}
		}

		/// <summary>
		/// 鼠标移动标题光标移动
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void lblTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_frmAreaDef.WindowState == FormWindowState.Maximized)
			{
				return;
			}

			if (m_bLeftFlag)
			{
				// The new location is the screen cursor plus the stored offset. The cursor at
				// (500, 300) with offset (-30, -10) moves the form to (470, 290).
				Point pointMouseDown = Control.MousePosition;
				pointMouseDown.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
				m_frmAreaDef.Location = pointMouseDown;
			}
		}

		/// <summary>
		/// 鼠标弹起
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void lblTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_frmAreaDef.WindowState == FormWindowState.Maximized)
			{
				return;
			}

			// Clearing the flag ends the drag; later moves without a fresh left press do nothing.
			if (m_bLeftFlag)
			{
				// 设置标志位
				m_bLeftFlag = false;
			}
		}

        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <returns>无</returns>
        protected virtual void InitFormView()
        {
            // The title label text comes from the main window section of the ini file; the
            // remaining captions come from the Area and frmAreaDef sections.
            m_frmAreaDef.lblTitle.Text = m_clsIniFile.ReadFile("frmMain", "frmMain");
				
            // 界面显示
            m_frmAreaDef.lblAreaId.Text = m_clsIniFile.ReadFile("Area", "A_Id").Trim();
            m_frmAreaDef.lblName.Text = m_clsIniFile.ReadFile("Area", "A_Name").Trim();
            m_frmAreaDef.lblParent.Text = m_clsIniFile.ReadFile("Area", "A_Parent").Trim();
            m_frmAreaDef.grpAreaInfo.Text = m_clsIniFile.ReadFile("frmAreaDef", "grpAreaInfo").Trim();
            m_frmAreaDef.btnOk.Text = m_clsIniFile.ReadFile("frmAreaDef", "btnOk").Trim();
            m_frmAreaDef.btnCancel.Text = m_clsIniFile.ReadFile("frmAreaDef", "btnCancel").Trim();
        }

		/// <summary>
		/// 信息检查
		/// </summary>
		/// <returns>TRUE: 正常, FALSE: 异常</returns>
		protected virtual bool CheckText()
		{
			// 区域名称
			if (0 == m_frmAreaDef.txtName.Text.Trim().Length)
			{
                // A name that is empty or only whitespace shows Message1 and fails; subclasses run
                // this check before their own database checks.
                MessageBox.Show(m_clsIniFile.ReadFile("frmAreaDef", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

            return true;
        }

        /// <summary>
        /// 界面值信息设置至AreaEntity类型对象中
        /// </summary>
        /// <returns>AreaEntity类型的对象</returns>
        protected AreaEntity GetEntityFromForm()
        {
            AreaEntity entity = new AreaEntity();

            // int.Parse throws on an empty or non-numeric area number; the OK handlers catch it.
            entity.Id = int.Parse(m_frmAreaDef.txtAreaId.Text.Trim());
            entity.Name = m_frmAreaDef.txtName.Text.Trim();
            // The parent box holds a name, so the parent id is looked up from that text by
            // NameToId rather than taken from m_iParent.
            entity.Parent = AreaEntityCtr.NameToId(m_frmAreaDef.txtParent.Text.Trim());

            return entity;
        }

		#endregion
	}
}
