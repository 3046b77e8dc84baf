/*
 * Runs a window that shows one user's account with its extra detail entries and records a new
 * entry. On Load, the captions come from the resource ini file, and SetFormView then reads the
 * user and account row for UserId and fills the detail list. OK validates the input, asks for
 * confirmation, and inserts a WDetailEntity inside a transaction on the shared DBOper.Server. It
 * then backs up on the server machine and reloads the view. The money box filters keystrokes, the
 * two print buttons ask before passing the customer kind to CustomerFactoty, and the title label
 * drags the window.
 */
using System;
using System.Drawing;
using System.Data.Common;
using System.Drawing.Printing;
using System.Windows.Forms;

using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;
using Bus.Entity;
using Bus.Customer;

namespace App.Controller
{
	/// <summary>
	/// WOtherCtr 的摘要说明。
	/// </summary>
	public class WOtherCtr
	{
		//变量定义区控件对象定义
		protected int m_iUserId;//将传入的用户编号
		
		protected frmWOther m_frmWOther;//窗体对象
		protected IniFile m_clsIniFile;//ini文件操作对象
		protected DbOperate m_clsDbOperate;//数据库SQL语句操作对象
		private System.Drawing.Point m_clsMouseOff;
		private bool m_bLeftFlag;
		//属性定义区
		/// <summary>
		/// 获取或设置用户编号
		/// </summary>
		public int UserId
		{
			get 
			{ 
				return m_iUserId; 
			}
			// Must be set before the form is shown, because Load runs SetFormView with this id; if
			// it is left at its default, the query looks for user 0.
			set
			{
				m_iUserId=value;
			}
		}
		/// <summary>
		/// 获取窗体的界面对象 
		/// </summary>
		public frmWOther WOtherForm
		{
			get 
			{ 
				return m_frmWOther; 
			}
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public WOtherCtr()
		{
			//界面初始化
			m_frmWOther=new frmWOther();
			FormCtr.LoadSpecialEfficacy(m_frmWOther);

			//Ini文件初始化
			m_clsIniFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			// Each instance gets its own helper for queries and backups, while the save
			// transaction in btnOk_Click goes through DBOper.Server directly.
			m_clsDbOperate = ServerFactory.CreateB ( DBOper.Server );
			//界面事件驱动
			m_frmWOther.btnOk.Click+=new EventHandler(btnOk_Click);
			m_frmWOther.btnReturn.Click+=new EventHandler(btnReturn_Click);
			m_frmWOther.Load+=new EventHandler(m_frmUserDef_Load);
			// Only the money box gets the keystroke filter; the item-name box takes any text.
			m_frmWOther.txtMoney.KeyPress+=new KeyPressEventHandler(txtNum_KeyPress);
			m_frmWOther.btnPrint.Click += new EventHandler(btnPrint_Click);
			m_frmWOther.btnPrint1.Click += new EventHandler(btnPrint1_Click);
			m_frmWOther.picClose.Click += new EventHandler(picClose_Click);
			m_frmWOther.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
			m_frmWOther.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
			m_frmWOther.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
		}

		#region 方法区
		/// <summary>
		/// 界面初始化
		/// </summary>
		protected virtual void IntiFormView ( )
		{
			m_frmWOther.lblTitle.Text = m_clsIniFile.ReadFile ( "frmWOther" , "frmWOther" );//窗体标题
			m_frmWOther.lblName.Text=m_clsIniFile.ReadFile("UserInfo","U_Name").Trim();//客户名字
			m_frmWOther.lblAddress.Text=m_clsIniFile.ReadFile("UserInfo","U_Address").Trim();//客户地址
            m_frmWOther.lblUserId.Text = m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();//客户编号
			// The square and price captions append a unit text from the Units section to the field
			// caption.
			m_frmWOther.lblSquare.Text=m_clsIniFile.ReadFile("WAccount","WA_Square").Trim()+m_clsIniFile.ReadFile("Units","Units32").Trim();//客户户数
			m_frmWOther.lblPrice.Text=m_clsIniFile.ReadFile("WAccount","WA_Price").Trim()+m_clsIniFile.ReadFile("Units","Units30").Trim();//价格标准名称
			m_frmWOther.lblEndDate.Text=m_clsIniFile.ReadFile("WAccount","WA_EndDate").Trim();//计费截止日期
            m_frmWOther.lblBeginDate.Text = m_clsIniFile.ReadFile("WAccount", "WA_BeginDate").Trim();//计费开始日期
			m_frmWOther.grpWAccount.Text = m_clsIniFile.ReadFile("frmWOther","grpUserInfo").Trim();//用户账户信息
			m_frmWOther.btnOk.Text=m_clsIniFile.ReadFile("frmWOther","btnOk");//缴费确认
			m_frmWOther.btnReturn.Text=m_clsIniFile.ReadFile("frmWOther","btnReturn");//返回
			m_frmWOther.btnPrint.Text=m_clsIniFile.ReadFile("frmWOther","btnPrint");//补印
			m_frmWOther.clmPriceName.Text=m_clsIniFile.ReadFile("frmWOther","clmPriceName");//项目名称
			m_frmWOther.clmKind.Text = m_clsIniFile.ReadFile("frmWOther","clmKind");//操作类型
			m_frmWOther.clmHappenDate.Text = m_clsIniFile.ReadFile("frmWOther","clmHappenDate");//发生日期 
		}
		/// <summary>
		/// 控件赋值
		/// </summary>
		protected virtual void SetFormView ( )
		{
			//用户的基本信息
			string[ ] strFields= {"*"};
			// The key, operator, value and link arrays line up by index. The first entry compares
			// U_Id with the column WA_UserId, the others require this user, U_WStatus 1 and
			// WA_Enabled 1, and the last link is empty because nothing follows it.
			string[ ] strTables = {"UserInfo","WAccount"};
			string[ ] strKeys = {"U_Id","U_Id","U_WStatus","WA_Enabled"};
			string[ ] strValues = {"WA_UserId",m_iUserId.ToString(),"1","1"};
			string[ ] strLinks = {"and","and","and",""};
			string[ ] strOperators = {"=","=","=","="};
			string strOrder = "order by U_Id";
			DbDataReader drUser = m_clsDbOperate.GetRecord(strTables,strFields,strKeys,strOperators,strValues,strLinks,strOrder);
			try
			{
				if(drUser.Read())
				{
					m_frmWOther.txtUserId.Text=drUser["U_Id"].ToString().Trim();
					// The Tag keeps the account's WA_Id, and GetEntityFromForm later parses it as
					// the WAccountId of the saved entry.
					m_frmWOther.txtUserId.Tag=drUser["WA_Id"].ToString().Trim();
					m_frmWOther.txtName.Text=drUser["U_Name"].ToString().Trim();
					m_frmWOther.txtAddress.Text=drUser["U_Address"].ToString().Trim();
					
					// Passing the value through double drops trailing zeros of the stored text;
					// for example, "80.50" shows as 80.5.
					m_frmWOther.txtSquare.Text=double.Parse(drUser["WA_Square"].ToString()).ToString().Trim();
					m_frmWOther.txtPrice.Text=double.Parse(drUser["WA_Price"].ToString()).ToString().Trim();
					m_frmWOther.txtEndDate.Text=DateTime.Parse(drUser["WA_EndDate"].ToString()).ToString("yyyy-MM-dd").Trim();
					m_frmWOther.txtBeginDate.Text=DateTime.Parse(drUser["WA_BeginDate"].ToString()).ToString("yyyy-MM-dd").Trim();
					
				}
				else
				{
					// With no matching row, OK and the item box are disabled. The return below
					// also skips the detail list, so the list keeps whatever it already held.
					m_frmWOther.btnOk.Enabled=false;
					m_frmWOther.txtAmount.Enabled=false;
					MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message1"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);//没有找到用数据
					return;
				}
			}
			finally
			{
				if(drUser!=null)
				{
					drUser.Dispose();
				}
			}
			//刷新账户明细记录
			m_frmWOther.lstvAccount.Items.Clear();
			string[ ] strDetailFields= {"*"};
			string[ ] strDetailTables = {"UserInfo","WAccount","WDetail"};
			// The same join is extended to WDetail through WD_WAccountId = WA_Id. It keeps only
			// rows with WD_Other 1, the value GetEntityFromForm writes into Other, and orders them
			// newest WD_Id first.
			string[ ] strDetailKeys = {"U_Id","WD_WAccountId","U_Id","WD_Other","WA_Enabled"};
			string[ ] strDetailValues = {"WA_UserId","WA_Id",m_iUserId.ToString(),"1","1"};
			string[ ] strDetailLinks = {"and","and","and","and",""};
			string[ ] strDetailOperators = {"=","=","=","=","="};
			string strDetailOrder = "order by WD_Id DESC";
			DbDataReader drWForce=m_clsDbOperate.GetRecord(strDetailTables,strDetailFields,strDetailKeys,strDetailOperators,strDetailValues,strDetailLinks,strDetailOrder);
			try
			{
				while(drWForce.Read())
				{
					ListViewItem items=new ListViewItem();
					items=m_frmWOther.lstvAccount.Items.Add(drWForce["WD_Name"].ToString().Trim());
					// The Tag holds WD_Id and SubItems[1] holds the money; btnPrint1_Click reads
					// both from the selected row.
					items.Tag=long.Parse(drWForce["WD_Id"].ToString().Trim());
					items.SubItems.Add(double.Parse(drWForce["WD_Money"].ToString().Trim()).ToString( ));
                    // WD_Kind 0 shows the Kind1 caption, and any other value shows Kind2.
                    if (Int32.Parse(drWForce["WD_Kind"].ToString()) == 0)
                        items.SubItems.Add(m_clsIniFile.ReadFile("frmWOther", "Kind1").Trim());
                    else
                        items.SubItems.Add(m_clsIniFile.ReadFile("frmWOther", "Kind2").Trim());
                    items.SubItems.Add(DateTime.Parse(drWForce["WD_HappenDate"].ToString()).ToString("yyyy-MM-dd").Trim());
				}
			}
			finally
			{
				if(drWForce!=null)
				{
					drWForce.Dispose();
				}
			}
		}

		/// <summary>
		/// 检查输入框的内容
		/// </summary>
		/// <returns></returns>
		protected virtual bool CheckText()
		{
			// The checks run in order (item name, money present, money numeric) and stop at the
			// first failure with its own message.
			if(m_frmWOther.txtAmount.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message2"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);//请输入缴费项目!
				return false;
			}
			if(m_frmWOther.txtMoney.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message4"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);//金额必须填写
				return false;
			}
			try
			{
				// This parse only tests the text under the current culture and its result is
				// discarded; the saved value is parsed separately in GetEntityFromForm.
				double.Parse(m_frmWOther.txtMoney.Text.Trim());
			}
			catch
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message3"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);//金额为数字格式
				return false;
			}
			return true;
		}
	
		/// <summary>
		/// 获取业务对象实体
		/// </summary>
		/// <returns></returns>
		protected virtual WDetailEntity GetEntityFromForm()
		{
			WDetailEntity entity=new WDetailEntity();
			// Needs the Tag that SetFormView sets from a found row; when no row was found, OK is
			// disabled, so this point is not reached.
			entity.WAccountId=int.Parse(m_frmWOther.txtUserId.Tag.ToString());
			entity.Amount=1;//1表示没有天数
            // Commas become dots and the invariant culture is used, so both "12,5" and "12.5" save
            // as 12.5.
            entity.Money=double.Parse(m_frmWOther.txtMoney.Text.Trim().Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
            entity.Name=m_frmWOther.txtAmount.Text.Trim();
			// Other 1 matches the WD_Other filter in SetFormView, so the new entry shows up in the
			// refreshed list.
			entity.Other=1;
			entity.KindId=0;
            entity.OperatorId = OperatorEntityCtr.CurOperator.Id;
			entity.BeginDate=DateTime.Now;
            entity.EndDate=DateTime.Now;
			return entity;
		}
		#endregion

		#region 事件区
		/// <summary>
		/// 窗体加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void m_frmUserDef_Load(object sender, EventArgs e)
		{
			try
			{
				// Captions are set first, then data. An exception in either shows one error box
				// and leaves the remaining controls unfilled.
				IntiFormView();//界面控件初始化
				SetFormView();//界面控件赋值
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
		}

		/// <summary>
		/// 确认按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				WDetailEntity entity=new WDetailEntity();
				//1、数据校验
				if(!CheckText())
				{
					return;
				}
				else 
				{
					if(MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message5"),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
					{
						return;
					}
				}

				//2、保存
				entity=GetEntityFromForm();
				// Begin, insert and commit all run on the shared DBOper.Server. If the insert or
				// the commit throws, the error is shown, the work is rolled back, and the method
				// returns before the backup and the refresh.
				DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
				try
				{
					WDetailEntityCtr.Insert(entity);//客户详细信息
					DBOper.Server.Transaction.Commit();
				}
				catch(Exception e1)
				{
					MessageBox.Show(e1.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
					DBOper.Server.Transaction.Rollback();
					return;
				}
				//自动进行差异备份
				if(DBOper.IsServer)
				{
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);//差异备份
				}
				//3、界面刷新
				MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message6"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
				//刷新记录
				SetFormView();
				// After a successful save, OK stays disabled so the same entry cannot be sent
				// twice from this window, and the print button becomes available.
				m_frmWOther.btnOk.Enabled=false;
				m_frmWOther.btnPrint.Enabled=true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
		}

		/// <summary>
		/// 关闭界面
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnReturn_Click(object sender, EventArgs e)
		{
			m_frmWOther.Close();//关闭窗口
		}
		/// <summary>
		/// 只允许输入数字与小数点
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void txtNum_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				// Only digits (48 to 57), '.' (46), ',' (44) and backspace (8) get through.
				// Setting KeyChar to 0 swallows any other key.
				if((e.KeyChar>=(char)48 && e.KeyChar<=(char)57) || e.KeyChar==(char)46 || e.KeyChar==(char)44 || e.KeyChar==(char)8)
				{
				}
				else
				{
					e.KeyChar=(char)0;
					return;
				}
				// Backspace returns before the separator rules, so deleting is never blocked by
				// them.
				if(e.KeyChar==(char)8)
				{
					return;
				}
				//限制只允许输入一个小数点
				TextBox tb=(TextBox)sender;
				// The rules below allow one separator in total, either '.' or ','. A repeat of
				// either is dropped, and so is one kind when the other is already present; for
				// example, after "12." a ',' is swallowed.
				if(tb.Text.IndexOf(e.KeyChar)>=0 && e.KeyChar==(char)44)
				{
					e.KeyChar=(char)0;
					return;
				}
				if(tb.Text.IndexOf(e.KeyChar)>=0 && e.KeyChar==(char)46)
				{
					e.KeyChar=(char)0;
					return;
				}
				if(tb.Text.IndexOf(e.KeyChar)<0 && e.KeyChar==(char)46&& tb.Text.IndexOf(',')>=0)
				{
					e.KeyChar=(char)0;
					return;
				}
				if(tb.Text.IndexOf(e.KeyChar)<0 && e.KeyChar==(char)44 && tb.Text.IndexOf('.')>=0)
				{
					e.KeyChar=(char)0;
					return;
				}
				
				// A separator typed into an empty box is swallowed, so a value cannot begin with
				// '.' or ','.
				if((e.KeyChar==(char)46 && tb.Text.Trim().Length<=0)||(e.KeyChar==(char)44 && tb.Text.Trim().Length<=0))
				{
					e.KeyChar=(char)0;
					return;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}

		}

		/// <summary>
		/// 打印缴费收据
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void btnPrint_Click(object sender, EventArgs e)
		{
			try
			{
				// Throws a format error, which the catch below shows, when SetFormView left the id
				// box empty.
				int iUserId=int.Parse(m_frmWOther.txtUserId.Text.ToString());//用户编号

				//查询并获取当前最大交费明细编号
				string[ ] strFields= {"*"};
				string[ ] strTables = {"UserInfo","WAccount","WDetail"};
				// Unlike the list query, this one has no WD_Other condition, and it orders by
				// WD_Id descending so the first row read is the latest detail of the account.
				string[ ] strKeys = {"U_Id","WA_Id","U_Id","WA_Enabled"};
				string[ ] strValues = {"WA_UserId","WD_WAccountId",iUserId.ToString(),"1"};
				string[ ] strLinks = {"and","and","and",""};
				string[ ] strOperators = {"=","=","=","="};
				string strOrder = "order by WD_Id Desc";
				DbDataReader drUser=m_clsDbOperate.GetRecord(strTables,strFields,strKeys,strOperators,strValues,strLinks,strOrder);
				try
				{
					if(drUser.Read())
					{
						long.Parse(drUser["WD_Id"].ToString( ));
					}
				}
				finally
				{
					if(drUser!=null)
					{
						drUser.Dispose();
					}
				}

				//设置打印预览值
				if(MessageBox.Show(m_clsIniFile.ReadFile("frmWOther","Message7"),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
				{
					// The customer kind is read from the CustomerInfo section, with "0" passed as
					// the fallback, and handed to CustomerFactoty.Create.
					int CustomerKind=int.Parse(m_clsIniFile.ReadFile("CustomerInfo","CustomerKind","0").Trim());
					CustomerFactoty.Create (CustomerKind);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);//异常处理
			}
		}

		protected virtual void btnPrint1_Click(object sender, EventArgs e)//补印选中的缴费记录
		{
            try
            {
                // The guards run in order: empty list, no selection, then a negative money value
                // in the selected row.
                if (m_frmWOther.lstvAccount.Items.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message41").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (m_frmWOther.lstvAccount.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message69").Trim());
                    return;
                }
                // SubItems[1] is the money column filled by SetFormView. A negative amount such as
                // -20 is refused as not being a payment entry.
                if (Double.Parse(m_frmWOther.lstvAccount.SelectedItems[0].SubItems[1].Text.Trim()) < 0)
                {
                    MessageBox.Show("该明细不是缴费明细,不能够补打!");
                    return;
                }
                int iUserId = int.Parse(m_frmWOther.txtUserId.Text.ToString());//用户编号
                long lDetailId = long.Parse(m_frmWOther.lstvAccount.SelectedItems[0].Tag.ToString().Trim());
                //设置打印预览值
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmWOther", "Message7"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    //创建打印对象
                    int CustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                    CustomerFactoty.Create (CustomerKind);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);//异常处理
            }		
		}
		#endregion
        #region 界面事件区

        private void picClose_Click(object sender, EventArgs e)
        {
            m_frmWOther.Close();
        }
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            //框体最大化时不给移动
            if (m_frmWOther.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // Same drag scheme as the home window: the negated press point is stored here and
                // added to the screen cursor position on each move.
                m_clsMouseOff = new Point(-e.X, -e.Y);
                m_bLeftFlag = true;
            }
        }
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            //框体最大化时不给移动
            if (m_frmWOther.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
                m_frmWOther.Location = mouseSet;
            }
        }
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            //框体最大化时不给移动
            if (m_frmWOther.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                m_bLeftFlag = false;
            }
        }
        #endregion
	}
}
