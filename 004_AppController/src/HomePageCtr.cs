/*
 * Drives the main home window. The constructor builds the form, loads the resource ini file and
 * the database helper, and connects the form's events to the handlers here. Loading the form logs
 * a login entry, makes a differential backup on the server machine, and then sets the title.
 * Closing the form logs an exit entry and makes a full backup and then a differential backup. The
 * menu buttons hide the home window, open a sub-window modally, and show the home window again
 * once that sub-window closes. Dragging the title label moves the window.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Net.Sockets;
using System.Windows.Forms;

using Brametia.Files;
using App.View;
using Brametia.DBServer;
using Bus.Public;
using Bus.Entity;

namespace App.Controller
{
	/// <summary>
	/// HomePageCtr 的摘要说明。
	/// 程序主页界面控制类
	/// </summary>
	public sealed class HomePageCtr
	{
		//变量定义区控件对象定义
		private frmHomePage m_frmHomePage;	//主页界面
		private IniFile m_clsIniFile;//ini文件操作对象
		/// <summary>
		/// Static, so all HomePageCtr instances share one helper, and each constructor replaces it
		/// with a fresh one from ServerFactory.
		/// </summary>
		private static DbOperate m_clsDbOperate;//数据库SQL语句操作对象	

		//属性定义区
		private System.Drawing.Point m_clsMouseOff;//鼠标移动时当前设备与桌面相对原点的偏移位置信息
		/// <summary>
		/// Set by a left press on the title and cleared on release; the window follows mouse
		/// movement only while it is set.
		/// </summary>
		private bool m_bLeftFlag;//判断鼠标按键是否按下

		/// <summary>
		/// 界面属性定义(程序主页界面)
		/// </summary>
		public frmHomePage HomePage
		{
			get 
			{ 
				return m_frmHomePage; 
			}
		}
		
		/// <summary>
		/// 构造函数
		/// </summary>
		public HomePageCtr()
		{
			//界面初始化
			m_frmHomePage = new frmHomePage();
			FormCtr.LoadSpecialEfficacy(m_frmHomePage);

			//Ini文件初始化
			m_clsIniFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
			
			//界面事件驱动
			m_frmHomePage.Load+=new EventHandler(m_frmMain_Load);
			m_frmHomePage.picClose.Click+=new EventHandler(picClose_Click);
			m_frmHomePage.btnUserMgt.Click+=new EventHandler(btnUserMgt_Click);
			// The sell, account, price and query buttons share the user-management handler, which
			// picks the section from the sender's name; only the property-fee button has a handler
			// of its own.
			m_frmHomePage.btnSellMgt.Click+=new EventHandler(btnUserMgt_Click);
			m_frmHomePage.btnAccountMgt.Click += new EventHandler(btnUserMgt_Click);
			m_frmHomePage.btnPriceMgt.Click += new EventHandler(btnUserMgt_Click);
			m_frmHomePage.btnQueryMgt.Click += new EventHandler(btnUserMgt_Click);
			m_frmHomePage.btnWSellMgt.Click += new EventHandler(btnWSellMgt_Click);
			m_frmHomePage.FormClosed+=new FormClosedEventHandler(m_frmMain_FormClosed);
			m_frmHomePage.picMinimized.Click+=new EventHandler(picMinimized_Click);
			m_frmHomePage.lblTitle.MouseDown+=new MouseEventHandler(lblTitle_MouseDown);
			m_frmHomePage.lblTitle.MouseMove+=new MouseEventHandler(lblTitle_MouseMove);
			m_frmHomePage.lblTitle.MouseUp+=new MouseEventHandler(lblTitle_MouseUp);
		}
		
		#region 方法区
		/// <summary>
		/// 界面初始化
		/// </summary>
		private void InitFormView()//初始化界面
		{
			//标题及界面文字初始化
			m_frmHomePage.lblTitle.Text=m_clsIniFile.ReadFile("frmMain","frmMain");//界面标题
		}
		#endregion

		#region 事件区

		#region 窗体事件区
		private void m_frmMain_Load(object sender, EventArgs e)
		{
			try
			{
				// Operator log code 1 marks a login. If this call throws, the backup and the title
				// setup below are skipped and only the error box appears.
				OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,1);//登陆日志
				
				//进行数据库备份
				if(DBOper.IsServer)
				{
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);//差异备份
				}
				
				InitFormView();//界面初始化
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
		}

		private void m_frmMain_FormClosed(object sender, EventArgs e)
		{
			try
			{
				// Code 2 is the exit entry that pairs with the code 1 written on load.
				OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,2);//插入一条退出程序的信息
				
				//系统关闭时，进行完整备份与差异备份
				if(DBOper.IsServer)
				{
					m_clsDbOperate.BackupByFull(DBOper.DatabaseName,DBOper.FullBackupName);//完整数据库备份
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);//差异备份
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
		}


		#endregion

		#region 进入各个子界面
		private void btnUserMgt_Click(object sender, EventArgs e)//进入用户管理界面
		{
			try
			{
				MainCtr mainCtrl = new MainCtr();
				// The sender is cast to PictureBox, so each button wired to this handler must be
				// one. A name that matches no case leaves m_Typee at whatever MainCtr set.
				switch(((PictureBox)sender).Name)
				{
					case "btnUserMgt"://用户管理
						mainCtrl.m_Typee=1;
						break;
					case "btnSellMgt"://收缴费管理
						mainCtrl.m_Typee=2;
						break;
					case "btnPriceMgt"://抄表数录入
						mainCtrl.m_Typee=3;
						break;
					case"btnAccountMgt"://用户账户管理
						mainCtrl.m_Typee = 4;
						break;
					case "btnQueryMgt"://查询管理
						mainCtrl.m_Typee=5;
						break;
				}
				//进入主程序 本界面进行隐藏
				m_frmHomePage.Hide();
				// ShowDialog blocks until the sub-window closes, so the home window reappears only
				// after that.
				mainCtrl.MainForm.ShowDialog();
				m_frmHomePage.Show();
		}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
}
		private void btnWSellMgt_Click(object sender, EventArgs e)//进入物业费管理界面
		{
			try
			{
				m_frmHomePage.Hide();
				new WSellMgtCtr().WSellMgtForm.ShowDialog();
				m_frmHomePage.Show();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
		}
		#endregion

		#region 时钟事件区
		//定时刷新标题栏背景
		private void timTitle_Tick(object sender, EventArgs e)
		{
		}
		private void timAutoBackup_Tick(object sender, EventArgs e)//定时自动备份数据库
		{
			//自动进行完整备份数据库
			if(DBOper.IsServer)
			{
				m_clsDbOperate.BackupByFull(DBOper.DatabaseName,DBOper.FullBackupName);//完整数据库备份
			}
		}
		#endregion

		#region 界面事件区
		private void picClose_Click(object sender, EventArgs e)//退出应用程序
		{
			m_frmHomePage.Close( );
		}
		private void picMinimized_Click(object sender, EventArgs e)//最小化应用程序
		{
			m_frmHomePage.WindowState=FormWindowState.Minimized;
		}
		private void lblTitle_MouseDown(object sender, MouseEventArgs e)
		{
			//框体最大化时不给移动
			if(m_frmHomePage.WindowState== FormWindowState.Maximized)
			{
				return;
			}
			if(e.Button==MouseButtons.Left)
			{
				// Keeps the press point inside the label, negated; for example, a press at (30,10)
				// is stored as (-30,-10).
				m_clsMouseOff=new Point(-e.X,-e.Y);
				m_bLeftFlag=true;
			}
		}

		private void lblTitle_MouseMove(object sender, MouseEventArgs e)
		{
			//框体最大化时不给移动
			if(m_frmHomePage.WindowState== FormWindowState.Maximized)
			{
				return;
			}
			if(m_bLeftFlag)
			{
				Point mouseSet=Control.MousePosition;
				mouseSet.Offset(m_clsMouseOff.X,m_clsMouseOff.Y);
				// The new location is the screen cursor plus the stored offset. With the cursor at
				// (500,300) and an offset of (-30,-10), the window moves to (470,290), which keeps
				// the grabbed point under the cursor while the label sits at the window's top-left
				// corner.
				m_frmHomePage.Location=mouseSet;
			}
		}

		private void lblTitle_MouseUp(object sender, MouseEventArgs e)
		{
			//框体最大化时不给移动
			if(m_frmHomePage.WindowState== FormWindowState.Maximized)
			{
				return;
			}
			if(m_bLeftFlag)
			{
				m_bLeftFlag=false;
			}
		}
		#endregion

		#endregion

		
	}
}
