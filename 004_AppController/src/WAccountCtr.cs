/*
 * Edits the enabled WAccount record of one user, whose UserId the caller sets before the form
 * loads. The constructor builds frmWAccount and wires its handlers. On Load, IntiFormView sets
 * captions from the resource INI file, and SetFormView fills in the user's details and any
 * existing enabled account. OK validates Square and Price and builds a WAccountEntity. In one
 * transaction it then either inserts the entity or, after the user confirms, updates the existing
 * enabled record, and it sets U_WStatus to 1 on the user row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;
using System.Globalization;

using App.View;
using Brametia.Files;
using Brametia.Communications;
using Brametia.DBServer;
using Bus.Public;
using Bus.Entity;
using Bus.Customer;

namespace App.Controller
{
	public class WAccountCtr
	{
		/// <summary>
		/// The key of the UserInfo row; every query and the saved entity's UserId use it.
		/// </summary>
		protected int					m_iUserId;

		protected frmWAccount			m_frmWAccount;
		protected IniFile				m_clsIniFile;
		protected DbOperate				m_clsDbOperate;

		#region Property

		public int UserId
		{
			get{return m_iUserId;}
			set{m_iUserId=value;}
		}

		public frmWAccount WAccountForm
		{
			get{return m_frmWAccount;}
		}
		#endregion

		/// <summary>
		/// Only txtSquare and txtPrice get key handlers, so no other box reacts to Enter.
		/// </summary>
		public WAccountCtr()
		{
			m_frmWAccount=new frmWAccount();
			FormCtr.LoadSpecialEfficacy(m_frmWAccount);

			m_clsIniFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			m_clsDbOperate=ServerFactory.CreateB(DBOper.Server);

			//m_frmWAccount
			m_frmWAccount.btnOk.Click += new EventHandler(btnOk_Click);
			m_frmWAccount.btnCancel.Click += new EventHandler(btnCancel_Click);
			m_frmWAccount.Load += new EventHandler(m_frmUserDef_Load);
			m_frmWAccount.txtSquare.KeyPress += new KeyPressEventHandler(txtNum_KeyPress);
			m_frmWAccount.txtPrice.KeyPress += new KeyPressEventHandler(txtNum_KeyPress);
			m_frmWAccount.picClose.Click +=new EventHandler(picClose_Click);
			m_frmWAccount.lblTitle.MouseDown +=new MouseEventHandler(lblTitle_MouseDown);
			m_frmWAccount.lblTitle.MouseMove +=new MouseEventHandler(lblTitle_MouseMove);
			m_frmWAccount.lblTitle.MouseUp +=new MouseEventHandler(lblTitle_MouseUp);
		}

		#region Form Methods
		
		protected virtual void IntiFormView()
		{
			m_frmWAccount.lblTitle.Text=m_clsIniFile.ReadFile("frmWAccount","frmWAccount");	
			m_frmWAccount.lblName.Text=m_clsIniFile.ReadFile("UserInfo","U_Name").Trim();
			m_frmWAccount.lblPaperwork.Text=m_clsIniFile.ReadFile("UserInfo","U_Paperwork").Trim();
			m_frmWAccount.lblPhone.Text=m_clsIniFile.ReadFile("UserInfo","U_Phone").Trim();
			m_frmWAccount.lblAddress.Text=m_clsIniFile.ReadFile("UserInfo","U_Address").Trim();
			m_frmWAccount.lblUserId.Text=m_clsIniFile.ReadFile("UserInfo","U_Id").Trim();
			// The Square and Price labels get a unit suffix from the Units section appended.
			m_frmWAccount.lblSquare.Text=m_clsIniFile.ReadFile("WAccount","WA_Square").Trim()+m_clsIniFile.ReadFile("Units","Units32").Trim();
			m_frmWAccount.lblPrice.Text=m_clsIniFile.ReadFile("WAccount","WA_Price").Trim()+m_clsIniFile.ReadFile("Units","Units30").Trim();
			m_frmWAccount.lblBeginDate.Text=m_clsIniFile.ReadFile("WAccount","WA_BeginDate").Trim();
			
			m_frmWAccount.grpWAccount.Text=m_clsIniFile.ReadFile("frmWAccount","grpUserInfo").Trim();
			
			m_frmWAccount.btnOk.Text=m_clsIniFile.ReadFile("frmWAccount","btnOk");
			m_frmWAccount.btnCancel.Text=m_clsIniFile.ReadFile("frmWAccount","btnCancel");
		}

		/// <summary>
		/// The start date defaults to now and is replaced only when an enabled account is found. If
		/// no user row matches, the method returns with the boxes unfilled. The (int) cast throws
		/// if U_WStatus is not an int value, and the Load handler shows that error.
		/// </summary>
		protected virtual void SetFormView()
		{
			int				iWStatus=0;
			DbDataReader	clsDataRead;

			m_frmWAccount.dtpBeginDate.Value=DateTime.Now;
			clsDataRead=m_clsDbOperate.GetRecord("UserInfo","*","U_Id","=",m_iUserId.ToString(),"order by U_Id");
			using(clsDataRead)
			{
				if(!clsDataRead.Read())return;
			
				m_frmWAccount.txtUserId.Text=clsDataRead["U_Id"].ToString().Trim();			
				m_frmWAccount.txtName.Text=clsDataRead["U_Name"].ToString().Trim();
				m_frmWAccount.txtAddress.Text=clsDataRead["U_Address"].ToString().Trim();
				m_frmWAccount.txtPaperwork.Text=clsDataRead["U_Paperwork"].ToString().Trim();
				m_frmWAccount.txtPhone.Text=clsDataRead["U_Phone"].ToString().Trim();

				iWStatus=(int)clsDataRead["U_WStatus"];
			}

			// A U_WStatus of 0 skips the account lookup, so Square and Price keep their designer
			// values.
			if(iWStatus!=0)
			{
				// Only the first enabled row, ordered by WA_Id, is read.
				clsDataRead=m_clsDbOperate.GetRecord("WAccount","*","WA_UserId","=",m_iUserId.ToString()," and WA_Enabled=1 order by WA_Id");
				using(clsDataRead)
				{
					if(!clsDataRead.Read())return;
			
					// The value is parsed and formatted back under the current culture, so a
					// stored 12.50 shows as 12.5.
					m_frmWAccount.txtSquare.Text=Double.Parse(clsDataRead["WA_Square"].ToString()).ToString().Trim();
					m_frmWAccount.txtPrice.Text=Double.Parse(clsDataRead["WA_Price"].ToString()).ToString().Trim();
					m_frmWAccount.dtpBeginDate.Value=DateTime.Parse(clsDataRead["WA_BeginDate"].ToString());
				}
			}
		}
			
		/// <summary>
		/// Checks emptiness and then a current-culture Double.Parse, first for Square and then for
		/// Price, stopping at the first failure with its message. GetEntityFromForm parses again,
		/// with commas turned into dots under the invariant culture.
		/// </summary>
		protected virtual bool CheckText()
		{
			if(m_frmWAccount.txtSquare.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWAccount","Message1"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			try
			{
				Double.Parse(m_frmWAccount.txtSquare.Text.Trim());
			}
			catch
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWAccount","Message2"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			if(m_frmWAccount.txtPrice.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWAccount","Message3"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			try
			{
				Double.Parse(m_frmWAccount.txtPrice.Text.Trim());
			}
			catch
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWAccount","Message4"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
		
			return true;
		}

		protected virtual WAccountEntity GetEntityFromForm()
		{
			WAccountEntity	infoEntity=new WAccountEntity();

			// Gets one more than GetMaxValue's result for WA_Id; btnOk_Click replaces it with the
			// old id when an enabled record exists.
			infoEntity.Id=(int)m_clsDbOperate.GetMaxValue("WAccount","WA_Id",0)+1;
			infoEntity.UserId=m_iUserId;
			infoEntity.Square=Double.Parse(m_frmWAccount.txtSquare.Text.Trim().Replace(',','.'),NumberStyles.Float,CultureInfo.InvariantCulture);
			infoEntity.Price=Double.Parse(m_frmWAccount.txtPrice.Text.Trim().Replace(',','.'),NumberStyles.Float,CultureInfo.InvariantCulture);
			infoEntity.BeginDate=m_frmWAccount.dtpBeginDate.Value;
			// The start and end dates both get the picked date. A new or replaced record starts
			// with Balance 0 and Enabled 1.
			infoEntity.EndDate=m_frmWAccount.dtpBeginDate.Value;
			infoEntity.Balance=0;
			infoEntity.Enabled=1;
		
			return infoEntity;
		}


		#endregion

		#region Control Event Methods

		protected void m_frmUserDef_Load(object sender, EventArgs e)
		{
			try
			{
				IntiFormView();
				SetFormView();
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Looks up the first enabled account. If one exists, the user must confirm overwriting it
		/// (Message9), and the form's values then update that row under its id. Otherwise the
		/// entity is inserted with its fresh id.
		/// </summary>
		protected void btnOk_Click(object sender, EventArgs e)
		{
			int				iOldWAccId=-1;
			WAccountEntity	infWAccountEntity=new WAccountEntity();
			DbDataReader	clsDataRead;
		
			try
			{
				if(!CheckText())return;
				infWAccountEntity=GetEntityFromForm();

				//检查是否存在以前的账户记录
				clsDataRead=m_clsDbOperate.GetRecord("WAccount","*","WA_UserId","=",infWAccountEntity.UserId.ToString()," and WA_Enabled = 1 order by WA_Id");
				using(clsDataRead)
				{
					if(clsDataRead.Read())
					{
						// The (int) cast expects WA_Id to hold an int.
						iOldWAccId=(int)clsDataRead["WA_Id"];
					}
					else
					{
						iOldWAccId=-1;
					}
				}

				if(iOldWAccId!=-1)
				{
					// Answering No returns before any transaction starts, so nothing is written.
					if(MessageBox.Show(m_clsIniFile.ReadFile("frmWAccount","Message9"),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)return;				
				}
	
				DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();
	
				try
				{
					if(iOldWAccId==-1)
					{
						WAccountEntityCtr.Insert(infWAccountEntity);
					}
					else
					{
						infWAccountEntity.Id=iOldWAccId;
						WAccountEntityCtr.Update(infWAccountEntity);
					}

					// Setting U_WStatus to 1 in the same transaction makes SetFormView load this
					// account the next time the form opens.
					m_clsDbOperate.UpdateRecord("UserInfo","U_WStatus","1","U_Id","=",infWAccountEntity.UserId.ToString());
	
					DBOper.Server.Transaction.Commit();
				}
				catch(Exception error)
				{
					MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
					// The rollback undoes the account write and the status change together, and
					// the form stays open.
					DBOper.Server.Transaction.Rollback();
					return;
				}

				// The differential backup runs only after a commit. Its exceptions reach the outer
				// catch, although the data is already saved.
				if(DBOper.IsServer)m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);
	
				MessageBox.Show(m_clsIniFile.ReadFile("frmWAccount","Message8"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				// The form closes only after a successful save; after failed validation or a
				// declined overwrite it stays open.
				m_frmWAccount.Close();
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		protected void btnCancel_Click(object sender, EventArgs e)
		{
			m_frmWAccount.Close();
		}
		
		/// <summary>
		/// Enter runs OK and is then suppressed. Digits, backspace (8) and a single '.' or ','
		/// pass, and a separator is refused while the box is empty. For example, with "3.5" typed,
		/// ',' is blocked because '.' is already present.
		/// </summary>
		protected virtual void txtNum_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if(e.KeyChar=='\r')
				{
					btnOk_Click(sender,e);
				}

				if((e.KeyChar<'0'||e.KeyChar>'9')&&e.KeyChar!='.'&&e.KeyChar!=','&&e.KeyChar!=8)
				{
					e.KeyChar='\0';
					return;
				}
				if(e.KeyChar==8)return;

				TextBox txtTxt=(TextBox)sender;
			
				if(txtTxt.Text.IndexOf(e.KeyChar)>=0&&e.KeyChar==',')
				{
					e.KeyChar='\0';
					return;
				}
				if(txtTxt.Text.IndexOf(e.KeyChar)>=0&&e.KeyChar=='.')
				{
					e.KeyChar='\0';
					return;
				}
				if(txtTxt.Text.IndexOf(e.KeyChar)<0 && e.KeyChar=='.'&& txtTxt.Text.IndexOf(',')>=0)
				{
					e.KeyChar='\0';
					return;
				}
				if(txtTxt.Text.IndexOf(e.KeyChar)<0 && e.KeyChar==','&& txtTxt.Text.IndexOf('.')>=0)
				{
					e.KeyChar='\0';
					return;
				}
				if((e.KeyChar=='.' && txtTxt.Text.Trim().Length<=0)||(e.KeyChar==',' && txtTxt.Text.Trim().Length<=0))
				{
					e.KeyChar='\0';
					return;
				}
			}

			catch(Exception error)
			{
				MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}	
		}
	
		private void picClose_Click(object sender, System.EventArgs e)
		{
			m_frmWAccount.Close();
		}

		#region 移动窗体

		/// <summary>
		/// The cursor position inside the title label at the press, stored negated so it can be
		/// added to the screen position.
		/// </summary>
		private Point	m_clsMouseOff;//鼠标移动位置变量
		private bool	m_bLeftFlag;//标签是否为左键

		private void lblTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//窗体最大化时不能移动
			if(m_frmWAccount.WindowState==FormWindowState.Maximized)return;
			if(e.Button==MouseButtons.Left)
			{
				m_clsMouseOff = new Point(-e.X,-e.Y); //得到变量的值
				m_bLeftFlag = true;                  //点击左键按下时标注为true;
			}
		}

		private void lblTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//窗体最大化时不能移动
			if(m_frmWAccount.WindowState==FormWindowState.Maximized)return;
			// The form moves to the screen cursor plus the stored offset. For example, a press at
			// (20,5) with the cursor at (400,200) places the form at (380,195).
			if (m_bLeftFlag)
			{
				Point mouseSet= Control.MousePosition;
				mouseSet.Offset(m_clsMouseOff.X,m_clsMouseOff.Y);  //设置移动后的位置Location
				m_frmWAccount.Location = mouseSet;
			}
		}

		private void lblTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//窗体最大化时不能移动
			if(m_frmWAccount.WindowState==FormWindowState.Maximized)return;
			// Clearing the flag ends the drag, so later moves no longer reposition the form.
			if(m_bLeftFlag)
			{
				m_bLeftFlag = false; 
			}
		}

		#endregion

		#endregion
	}
}
