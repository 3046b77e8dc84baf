/*
 * Runs a dialog for entering a user. The abstract base builds a frmUserDef, wires its buttons,
 * text boxes and title label to handlers, and leaves loading and saving to subclasses;
 * UserDefCreateCtr is the subclass here, and it adds new users. On form Load, IntiFormView sets
 * captions from the resource INI file, and then SetFormView fills default values. Pressing OK, or
 * Enter in any text box, runs CheckText and GetEntityFromForm. It then runs a transaction that
 * inserts the user and an operator entry, optionally opens AccountCtr for payment, and finally
 * either resets the form or closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;

using Brametia.Files;
using Brametia.Communications;
using Brametia.DBServer;
using Bus.Public;
using Bus.Entity;
using Bus.Customer;
using App.View;

namespace App.Controller
{
	/// <summary>
	/// Subclasses supply SetFormView, the Load handler and btnOk_Click. Callers set AreaId before
	/// the form is shown, because SetFormView in the create subclass reads it.
	/// </summary>
	public abstract class UserDefCtr
	{
		/// <summary>
		/// Copied into every saved entity; the create subclass also uses it to look up the area's
		/// name and A_Parent.
		/// </summary>
		protected int						m_iAreaId;
		/// <summary>
		/// In the create subclass, SetFormView overwrites this, and btnOk_Click then replaces the
		/// Id that GetEntityFromForm copies from it.
		/// </summary>
		protected int						m_iUserId;

		protected frmUserDef				m_frmUserDef;
		protected IniFile					m_clsIniFile;
		protected DbOperate					m_clsDbOperate;

		#region Property

		public int AreaId
		{
			get{return m_iAreaId;}
			set{m_iAreaId=value;}
		}
		public int UserId
		{
			get{return m_iUserId;}
			set{m_iUserId=value;}
		}
		public frmUserDef UserDefForm
		{
			get{return m_frmUserDef;}
		}
		#endregion

		/// <summary>
		/// The form, INI reader and DbOperate are created once here and shared by every handler of
		/// this instance.
		/// </summary>
		public UserDefCtr()
		{
			m_frmUserDef=new frmUserDef();
			FormCtr.LoadSpecialEfficacy(m_frmUserDef);

			m_clsIniFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			m_clsDbOperate=ServerFactory.CreateB(DBOper.Server);

			//m_frmUserDef
			m_frmUserDef.btnOk.Click += new EventHandler(btnOk_Click);
			m_frmUserDef.btnCancel.Click += new EventHandler(btnCancel_Click);
			m_frmUserDef.Load += new EventHandler(m_frmUserDef_Load);
			// txtSquare gets a filter that limits input to a number; the other text boxes only
			// react to Enter.
			m_frmUserDef.txtSquare.KeyPress += new KeyPressEventHandler(txtSquare_KeyPress);
			m_frmUserDef.txtSquare.TextChanged +=new EventHandler(txtSquare_TextChanged);
			m_frmUserDef.txtName.KeyPress += new KeyPressEventHandler(txtTextOk_KeyPress);
			m_frmUserDef.txtAddress.KeyPress += new KeyPressEventHandler(txtTextOk_KeyPress);
			m_frmUserDef.txtPhone.KeyPress += new KeyPressEventHandler(txtTextOk_KeyPress);
			m_frmUserDef.txtUserId.KeyPress += new KeyPressEventHandler(txtTextOk_KeyPress);
			m_frmUserDef.txtPaperwork.KeyPress += new KeyPressEventHandler(txtTextOk_KeyPress);
			m_frmUserDef.txtRemark.KeyPress += new KeyPressEventHandler(txtTextOk_KeyPress);
			m_frmUserDef.txtStatus.KeyPress +=new KeyPressEventHandler(txtTextOk_KeyPress);

			m_frmUserDef.picClose.Click +=new EventHandler(picClose_Click);
			m_frmUserDef.lblTitle.MouseDown +=new MouseEventHandler(lblTitle_MouseDown);
			m_frmUserDef.lblTitle.MouseMove +=new MouseEventHandler(lblTitle_MouseMove);
			m_frmUserDef.lblTitle.MouseUp +=new MouseEventHandler(lblTitle_MouseUp);
		}
	
		#region Form Methods	

		/// <summary>
		/// Only the label and group texts are trimmed; the button texts are used as read.
		/// </summary>
		protected virtual void IntiFormView()
		{
			m_frmUserDef.lblArea.Text=m_clsIniFile.ReadFile("UserInfo","U_AreaId").Trim();
			m_frmUserDef.lblName.Text=m_clsIniFile.ReadFile("UserInfo","U_Name").Trim();
			m_frmUserDef.lblPaperwork.Text=m_clsIniFile.ReadFile("UserInfo","U_Paperwork").Trim();
			m_frmUserDef.lblPhone.Text=m_clsIniFile.ReadFile("UserInfo","U_Phone").Trim();
			m_frmUserDef.lblStatus.Text=m_clsIniFile.ReadFile("UserInfo","U_Status").Trim();
			m_frmUserDef.lblAddress.Text=m_clsIniFile.ReadFile("UserInfo","U_Address").Trim();
			m_frmUserDef.lblUserId.Text=m_clsIniFile.ReadFile("UserInfo","U_Id").Trim();
			m_frmUserDef.lblSquare.Text=m_clsIniFile.ReadFile("UserInfo","U_Square").Trim();
			m_frmUserDef.lblRemark.Text=m_clsIniFile.ReadFile("UserInfo","U_Remark").Trim();
			
			m_frmUserDef.grpUserInfo.Text=m_clsIniFile.ReadFile("frmUserDef","grpUserInfo").Trim();
			
			m_frmUserDef.btnOk.Text=m_clsIniFile.ReadFile("frmUserDef","btnOk");
			m_frmUserDef.btnCancel.Text=m_clsIniFile.ReadFile("frmUserDef","btnCancel");

			m_frmUserDef.chkIsPublish.Text=m_clsIniFile.ReadFile("frmUserDef","chkIsPublish").Trim();

			//设置用户自定义信息界面
			int				iKind;
			// If the CustomerKind text cannot be read by int.Parse, it throws; in the create
			// subclass the Load handler shows this and skips SetFormView.
			iKind=int.Parse(m_clsIniFile.ReadFile("CustomerInfo","CustomerKind","0").Trim());
			Customer_Base	clsCtr;
			clsCtr=CustomerFactoty.Create(iKind);
			// The Customer_Base chosen by the kind may adjust the form last, after all captions
			// are set.
			clsCtr.SetFormView(m_frmUserDef);
		}

		protected abstract void SetFormView();
	
		/// <summary>
		/// Stops at the first empty required field (name, address, square) and shows that field's
		/// message. Phone, paperwork, remark and status may be empty, and whether Square parses is
		/// left to GetEntityFromForm.
		/// </summary>
		protected virtual bool CheckText()
		{
			if(m_frmUserDef.txtName.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmUserDef","Message1"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(m_frmUserDef.txtAddress.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmUserDef","Message2"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			if(m_frmUserDef.txtSquare.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmUserDef","Message5"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}
		
		protected virtual UserInfoEntity GetEntityFromForm()
		{
			UserInfoEntity	infoEntity=new UserInfoEntity();

			infoEntity.Id=m_iUserId;
			infoEntity.AreaId=m_iAreaId;
			infoEntity.Name=m_frmUserDef.txtName.Text.Trim();
			infoEntity.Address=m_frmUserDef.txtAddress.Text.Trim();
			// Commas become dots and parsing uses the invariant culture, so "12,5" and "12.5" both
			// give 12.5. Text such as "." throws FormatException.
			infoEntity.Square=Double.Parse(m_frmUserDef.txtSquare.Text.Trim().Replace(',','.'),System.Globalization.CultureInfo.InvariantCulture);
			infoEntity.Phone=m_frmUserDef.txtPhone.Text.Trim();
			infoEntity.Paperwork=m_frmUserDef.txtPaperwork.Text.Trim();
			infoEntity.Remark=m_frmUserDef.txtRemark.Text.Trim();
			// The displayed status name is converted back to a stored value through NameToStatus.
			infoEntity.Status=UserInfoEntityCtr.NameToStatus(m_frmUserDef.txtStatus.Text.Trim());

			return infoEntity;
		}
		
		#endregion

		#region Control Event Methods
	
		protected abstract void m_frmUserDef_Load(object sender, EventArgs e);

		protected abstract void btnOk_Click(object sender, EventArgs e);
	
		protected void btnCancel_Click(object sender, EventArgs e)
		{
			m_frmUserDef.Close();
		}

		/// <summary>
		/// Refills an emptied box with "0". Setting Text raises TextChanged again, but the text is
		/// no longer empty, so it stops there. As a result, CheckText's Message5 is only reached
		/// for text made of spaces.
		/// </summary>
		protected void txtSquare_TextChanged(object sender, EventArgs e)
		{
			if(m_frmUserDef.txtSquare.Text.Length<=0)
			{
				m_frmUserDef.txtSquare.Text="0";
			}
		}

		/// <summary>
		/// Enter acts as OK; all other keys pass through unchanged.
		/// </summary>
		private void txtTextOk_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if(e.KeyChar=='\r')
				{
					btnOk_Click(sender,e);
				}
			}

			catch(Exception error)
			{
				MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}	
		}
	
		/// <summary>
		/// Enter runs OK first and is then itself suppressed, because it is not a digit. Only
		/// digits, '.', ',' and backspace (8) are let through. A separator is rejected if the box
		/// already holds either kind of separator or is still empty. For example, with "12" typed,
		/// ',' passes, but a later '.' is refused.
		/// </summary>
		protected virtual void txtSquare_KeyPress(object sender, KeyPressEventArgs e)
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
			
				// These checks look at the whole text, not the caret position, so a separator
				// typed before existing digits is still accepted.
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
			m_frmUserDef.Close();
		}

		#region 移动窗体

		/// <summary>
		/// The cursor position inside the title label at the moment of the press, stored negated so
		/// it can be added to a screen position.
		/// </summary>
		private Point	m_clsMouseOff;//鼠标移动位置变量
		private bool	m_bLeftFlag;//标签是否为左键

		private void lblTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//窗体最大化时不能移动
			if(m_frmUserDef.WindowState==FormWindowState.Maximized)return;

			if(e.Button==MouseButtons.Left)
			{
				m_clsMouseOff = new Point(-e.X,-e.Y); //得到变量的值
				m_bLeftFlag = true;                  //点击左键按下时标注为true;
			}
		}

		/// <summary>
		/// The form's Location becomes the screen cursor plus the stored offset. For example, a
		/// press at (30,10) in the label with the cursor now at screen (500,300) puts the form at
		/// (470,290).
		/// </summary>
		private void lblTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//窗体最大化时不能移动
			if(m_frmUserDef.WindowState==FormWindowState.Maximized)return;
			
			if (m_bLeftFlag)
			{
				Point mouseSet= Control.MousePosition;
				mouseSet.Offset(m_clsMouseOff.X,m_clsMouseOff.Y);  //设置移动后的位置Location
				m_frmUserDef.Location = mouseSet;
			}
		}

		private void lblTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//窗体最大化时不能移动
			if(m_frmUserDef.WindowState==FormWindowState.Maximized)return;

			if(m_bLeftFlag)
			{
				m_bLeftFlag = false; 
			}
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// The create variant fills defaults for a new user in the preset area and inserts that user on
	/// OK.
	/// </summary>
	public sealed class UserDefCreateCtr:UserDefCtr
	{
		#region Form Methods	

		/// <summary>
		/// Sets the base captions first, then the create-specific title.
		/// </summary>
		protected override void IntiFormView()
		{
			base.IntiFormView();
			m_frmUserDef.lblTitle.Text=m_clsIniFile.ReadFile("frmUserDef","frmUserDefCreate");
		}

		protected override void SetFormView()
		{
			int				iParent;

			// int.Parse throws if the A_Parent text is not an integer, and the rest of SetFormView
			// is then skipped.
			iParent=int.Parse(m_clsDbOperate.GetFieldValue("Area","A_Parent","A_Id","=",m_iAreaId.ToString(),"1"));

			// This id is only a preview shown in the form. btnOk_Click recomputes it at save time,
			// and the payment screen uses the recomputed id.
			m_iUserId=(int)m_clsDbOperate.GetMaxValue("UserInfo","U_Id",0)+1;

			// New users start with the Status1 name, which GetEntityFromForm later converts
			// through NameToStatus.
			m_frmUserDef.txtStatus.Text=m_clsIniFile.ReadFile("UserKind","Status1");

			// The area combo is disabled and holds a single item, the current area's name, so the
			// area cannot be changed here; the address is prefilled with the same name.
			m_frmUserDef.cboArea.Enabled=false;
			m_frmUserDef.cboArea.Items.Clear();
			m_frmUserDef.cboArea.Items.Add(AreaEntityCtr.IdToName(m_iAreaId).Trim());
			m_frmUserDef.cboArea.SelectedIndex=0;

			m_frmUserDef.txtName.Text="";
			m_frmUserDef.txtAddress.Text=AreaEntityCtr.IdToName(m_iAreaId).Trim();
			m_frmUserDef.txtSquare.Text="0";
			m_frmUserDef.txtPaperwork.Text="";
			m_frmUserDef.txtPhone.Text="";
			m_frmUserDef.txtRemark.Text="";

			// D8 pads the id to eight digits, e.g. 42 becomes "00000042".
			m_frmUserDef.txtUserId.Text=m_iUserId.ToString("D8");
		}
		
		#endregion

		#region Control Event Methods
	
		/// <summary>
		/// Captions are set before values are filled. An exception from either step is shown and
		/// leaves the form partly filled.
		/// </summary>
		protected override void m_frmUserDef_Load(object sender, EventArgs e)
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
		/// If validation fails, the method returns with the input kept. If the transaction fails,
		/// both inserts are rolled back, the error is shown, and the form stays open.
		/// </summary>
		protected override void btnOk_Click(object sender, EventArgs e)
		{
			UserInfoEntity		infUserEntity=new UserInfoEntity();
		
			try
			{
				//检查正确性

				if(!CheckText())return;
				
				infUserEntity=GetEntityFromForm();

				infUserEntity.Id=(int)m_clsDbOperate.GetMaxValue("UserInfo","U_Id",0)+1;
				
				DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();
				
				try
				{
					UserInfoEntityCtr.Insert(infUserEntity);

					OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,OperKind.USERINFO_CREATE);
					
					DBOper.Server.Transaction.Commit();
				}
				catch(Exception error)
				{
					MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
					DBOper.Server.Transaction.Rollback();
					return;
				}

				// The differential backup runs only after a successful commit. An exception here
				// reaches the outer catch even though the user is already saved.
				if(DBOper.IsServer)m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);

				MessageBox.Show(m_clsIniFile.ReadFile("frmUserDef","Message3"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				
				//是否缴费
				if(m_frmUserDef.chkIsPublish.Checked)
				{
					SellDefCtr			clsCtr;
					// The payment dialog uses the id that was saved.
					clsCtr=new AccountCtr();
					clsCtr.UserId=infUserEntity.Id;
					clsCtr.SellDefForm.ShowDialog();
				}
				
				// Yes calls SetFormView again, which takes a new id and clears the fields for the
				// next user; No closes the dialog.
				if(MessageBox.Show(m_clsIniFile.ReadFile("frmUserDef","Message6"),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
				{
					SetFormView();
				}
				else
				{
					m_frmUserDef.Close();
				}
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
	}
}
