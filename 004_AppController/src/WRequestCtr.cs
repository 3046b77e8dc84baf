/*
 * Shows one user's enabled account and its detail history, lets the operator type a whole number
 * of months, and on confirmation records a negative detail entry and moves the account's end date
 * back by that many months. SetFormView parks the account's WA_Id in txtUserId.Tag, and
 * GetEntityFromForm reads it back, so the form must have loaded before OK is pressed. The insert
 * and the end-date update share one transaction on DBOper.Server, followed by an optional
 * differential backup. The title label acts as a drag handle, with three mouse handlers sharing an
 * offset and a pressed flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using Brametia.Files;
using Brametia.DBServer;
using App.View;
using Bus.Public;
using Bus.Entity;

namespace App.Controller
{
	public class WRequestCtr 
	{
		/// <summary>
		/// Set this before the form loads, because both queries in SetFormView filter by it.
		/// </summary>
		protected int	m_iUserId;
		public int UserId
		{
			get{return m_iUserId;}
			set{m_iUserId=value;}
		}
		protected frmWRequest		m_frmWRequest;
		public frmWRequest	WRequestForm
		{
			get{return m_frmWRequest;}
		}
		protected IniFile			m_clsIniFile;
		protected DbOperate			m_clsDbOperate;
		/// <summary>
		/// Drag state shared by the title-label mouse handlers: the negated press offset and
		/// whether the left button is held.
		/// </summary>
		private Point m_clsMouseOff;
		private bool m_bLeftFlag;
		/// <summary>
		/// The amount box gets both a key filter and a recalculation on key release; the close
		/// picture and title label give the window its own close and drag behaviour.
		/// </summary>
		public WRequestCtr()
		{
			m_frmWRequest=new frmWRequest();
			FormCtr.LoadSpecialEfficacy(m_frmWRequest);
			
			m_clsIniFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			m_clsDbOperate=ServerFactory.CreateB(DBOper.Server);
			m_frmWRequest.btnOk.Click +=new EventHandler(btnOk_Click);
			m_frmWRequest.btnReturn.Click +=new EventHandler(btnCancel_Click);
			m_frmWRequest.Load +=new EventHandler(m_frmUserDef_Load);
			m_frmWRequest.txtAmount.KeyPress +=new KeyPressEventHandler(this.txtNum_KeyPress);
			m_frmWRequest.txtAmount.KeyUp +=new KeyEventHandler(txtAmount_KeyUp);

			m_frmWRequest.picClose.Click +=new EventHandler(picClose_Click);
			m_frmWRequest.lblTitle.MouseDown+=new MouseEventHandler(lblTitle_MouseDown);
			m_frmWRequest.lblTitle.MouseMove+=new MouseEventHandler(lblTitle_MouseMove);
			m_frmWRequest.lblTitle.MouseUp+=new MouseEventHandler(lblTitle_MouseUp);
	
		}
		/// <summary>
		/// Virtual, so a derived controller can replace it; the square and price labels get unit
		/// suffixes from the Units section appended.
		/// </summary>
		protected virtual void IntiFormView()
		{
			m_frmWRequest.lblTitle.Text=m_clsIniFile.ReadFile("frmWRequest","frmWRequest");
			m_frmWRequest.lblName.Text=m_clsIniFile.ReadFile("UserInfo","U_Name").Trim();
			m_frmWRequest.lblAddress.Text=m_clsIniFile.ReadFile("UserInfo","U_Address").Trim();
			m_frmWRequest.lblUserId.Text=m_clsIniFile.ReadFile("UserInfo","U_Id").Trim();
			m_frmWRequest.lblSquare.Text =m_clsIniFile.ReadFile("WAccount","WA_Square").Trim()+
							    m_clsIniFile.ReadFile("Units","Units32").Trim();
			m_frmWRequest.lblPrice.Text=m_clsIniFile.ReadFile("WAccount","WA_Price").Trim()+
							    m_clsIniFile.ReadFile("Units","Units30").Trim();
			m_frmWRequest.lblEndDate.Text=m_clsIniFile.ReadFile("WAccount","WA_EndDate").Trim();
			m_frmWRequest.grpWAccount.Text=m_clsIniFile.ReadFile("frmWRequest","grpUserInfo").Trim();

			m_frmWRequest.btnOk.Text =m_clsIniFile.ReadFile("frmWRequest","btnOk");
			m_frmWRequest.btnReturn.Text =m_clsIniFile.ReadFile("frmWRequest","btnReturn");
			m_frmWRequest.clmAmount.Text=m_clsIniFile.ReadFile("frmWRequest","clmAmount");
			m_frmWRequest.clmPriceMoney.Text=m_clsIniFile.ReadFile("frmWRequest","clmPriceMoney");
			m_frmWRequest.clmPriceName.Text=m_clsIniFile.ReadFile("frmWRequest","clmPriceName");
			m_frmWRequest.clmKind.Text=m_clsIniFile.ReadFile("frmWRequest","clmKind");
			m_frmWRequest.clmHappenDate.Text=m_clsIniFile.ReadFile("frmWRequest","clmHappenDate");
		}

		/// <summary>
		/// Runs two reads: the first fills the account boxes from the user's enabled account, the
		/// second fills the history list.
		/// </summary>
		protected virtual void SetFormView()
		{
			string[] column=new string[]{"*"};
			string[] tables=new string[]{"UserInfo","WAccount"};
			// The condition, value, operator and link arrays line up by index, four entries each,
			// and the empty last link word ends the chain; the first entry pairs U_Id with
			// WA_UserId, and the last two require the status flags to equal 1.
			string[] condit=new string[]{"U_Id","U_Id","U_WStatus","WA_Enabled"};    
			string[] value=new string[]{"WA_UserId",this.m_iUserId.ToString(),"1","1"};
			string[] linkmark=new string[]{"and","and","and",""};
			string[] signmark=new string[]{"=","=","=","="};
			string strOrderByColumns="order by U_Id";

			using(DbDataReader dr=m_clsDbOperate.GetRecord(tables,column,condit,signmark,value,linkmark,strOrderByColumns))
			{
				if (dr.Read())
				{
					this.m_frmWRequest.txtUserId.Text=dr["U_Id"].ToString().Trim();
					// WA_Id goes on the Tag so GetEntityFromForm can tie the new detail row to
					// this account.
					this.m_frmWRequest.txtUserId.Tag=dr["WA_Id"].ToString().Trim();
					this.m_frmWRequest.txtName.Text=dr["U_Name"].ToString().Trim();
					this.m_frmWRequest.txtAddress.Text=dr["U_Address"].ToString().Trim();
					this.m_frmWRequest.txtSquare.Text =double.Parse(dr["WA_Square"].ToString()).ToString().Trim();
					this.m_frmWRequest.txtPrice.Text =double.Parse(dr["WA_Price"].ToString()).ToString().Trim();
					this.m_frmWRequest.txtEndDate.Text=DateTime.Parse(dr["WA_EndDate"].ToString()).ToString("yyyy-MM-dd").Trim();					
					this.m_frmWRequest.txtBeginDate.Text=DateTime.Parse(dr["WA_BeginDate"].ToString()).ToString("yyyy-MM-dd").Trim();	
				}
				else
				{
					// With no enabled account, OK and the amount box are disabled, and the method
					// returns before the history list is cleared, so the list keeps whatever it
					// held.
					this.m_frmWRequest.btnOk.Enabled =false;
					this.m_frmWRequest.txtAmount.Enabled =false;
					MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge","Message1"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
			}

			this.m_frmWRequest.lstvAccount.Items.Clear();
			column=new string[]{"*"};
			tables=new string[]{"UserInfo","WAccount","WDetail"};
			// Adds WDetail through WD_WAccountId = WA_Id and keeps only rows whose WD_Other is 0;
			// the highest detail ids come first.
			condit=new string[]{"U_Id","WD_WAccountId","U_Id","WD_Other","WA_Enabled"};    
			value=new string[]{"WA_UserId","WA_Id",this.m_iUserId.ToString(),"0","1"};
			linkmark=new string[]{"and","and","and","and",""};
			signmark=new string[]{"=","=","=","=","="};
			strOrderByColumns="order by WD_Id DESC";
			using(DbDataReader dr=m_clsDbOperate.GetRecord(tables,column,condit,signmark,value,linkmark,strOrderByColumns))
			{
				ListViewItem li;
				while (dr.Read())
				{
					li=new ListViewItem();
					li=this.m_frmWRequest.lstvAccount.Items.Add(dr["WD_Name"].ToString().Trim());
					li.Tag=long.Parse(dr["WD_Id"].ToString().Trim());
					li.SubItems.Add(double.Parse(dr["WD_Amount"].ToString()).ToString().Trim());
					li.SubItems.Add(double.Parse(dr["WD_Money"].ToString().Trim()).ToString());
					li.SubItems.Add(DateTime.Parse(dr["WD_BeginDate"].ToString()).ToString("yyyy-MM-dd").Trim());
					li.SubItems.Add(DateTime.Parse(dr["WD_EndDate"].ToString()).ToString("yyyy-MM-dd").Trim());
					
					// WD_Kind 0 gets the Kind1 label; any other value gets Kind2.
					if (int.Parse(dr["WD_Kind"].ToString())==0)
					{
						li.SubItems.Add(m_clsIniFile.ReadFile("frmWCharge","Kind1").Trim());
					}
					else
					{
						li.SubItems.Add(m_clsIniFile.ReadFile("frmWCharge","Kind2").Trim());
					}
					li.SubItems.Add(DateTime.Parse(dr["WD_HappenDate"].ToString()).ToString("yyyy-MM-dd").Trim());
				}
			}
		}

		/// <summary>
		/// Rejects an empty amount with Message2 and text that double.Parse refuses with Message3;
		/// returns true only when both checks pass.
		/// </summary>
		protected virtual bool CheckText()
		{
			if (this.m_frmWRequest.txtAmount.Text.Trim().Length==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWRequest","Message2"),"",
					MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			try
			{
				double.Parse(this.m_frmWRequest.txtAmount.Text.Trim());
			}
			catch
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmWRequest","Message3"),"",
					MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds an entry with negative amount and money. Example: 3 months, price 2, square 50
		/// gives Amount -3 and Money 2*50*-3 = -300; BeginDate is the account's current end date
		/// and EndDate is that date three months earlier.
		/// </summary>
		protected virtual WDetailEntity GetEntityFromForm()
		{
			WDetailEntity dbRoom=new WDetailEntity();
			dbRoom.WAccountId=int.Parse(this.m_frmWRequest.txtUserId.Tag.ToString());
			dbRoom.Amount=-double.Parse(this.m_frmWRequest.txtAmount.Text.Trim());
			dbRoom.Money=double.Parse(this.m_frmWRequest.txtPrice.Text.Trim())*double.Parse(this.m_frmWRequest.txtSquare.Text.Trim())*dbRoom.Amount;
			dbRoom.Name=m_clsIniFile.ReadFile("frmWRequest","WCharge").Trim();
			dbRoom.Other=0;
			dbRoom.KindId=1;    //请求充值
			dbRoom.OperatorId= OperatorEntityCtr.CurOperator.Id;
			dbRoom.BeginDate=DateTime.Parse(this.m_frmWRequest.txtEndDate.Text.Trim());
			// Convert.ToInt32 rounds to the nearest whole month; the amount box's key filter lets
			// only digits through from typing, so the value is normally already whole.
			dbRoom.EndDate=dbRoom.BeginDate.AddMonths(Convert.ToInt32(dbRoom.Amount));
			return dbRoom;
		}

		protected void m_frmUserDef_Load(object sender, EventArgs e)
		{
			try
			{
				IntiFormView();
				SetFormView();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Recomputes money as amount * (price * square) on each key release, e.g. 4 * (2 * 50) =
		/// 400. If any box fails to parse, such as an amount emptied by backspace, the error is
		/// shown and the amount box is cleared.
		/// </summary>
		protected virtual void txtAmount_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				double d=double.Parse(this.m_frmWRequest.txtAmount.Text.Trim());
				double p =double.Parse(this.m_frmWRequest.txtPrice.Text.Trim());
				double s=double.Parse(this.m_frmWRequest.txtSquare.Text.Trim());
				this.m_frmWRequest.txtMoney.Text=(d*(p*s)).ToString();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
				m_frmWRequest.txtAmount.Text="";
			}
		}
		protected void btnOk_Click(object sender, EventArgs e)
		{
			double amount=0;
			DateTime validDate=DateTime.Now;
			try
			{
				WDetailEntity entity=new WDetailEntity();
				if (!this.CheckText())
					return;
				validDate= DateTime.Parse(this.m_frmWRequest.txtEndDate.Text.Trim());      
				amount=double.Parse(this.m_frmWRequest.txtAmount.Text.Trim()); 
				entity=this.GetEntityFromForm();
				// Moves the end date back by the requested months, then compares it with today at
				// midnight, got by formatting Now as yyyy-MM-dd and parsing it back; a new end
				// date earlier than today is refused with Message6.
				validDate=validDate.AddMonths(-Convert.ToInt32(amount));
				if(validDate<DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd")))
				{
					MessageBox.Show(this.m_clsIniFile.ReadFile("frmWRequest","Message6"),"",
						MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				// Answering No to the Message4 confirmation returns before any database write.
				if (MessageBox.Show(m_clsIniFile.ReadFile("frmWRequest","Message4"),"",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
					return;
				//启动事务处理
				DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();
				// The detail insert and the WA_EndDate update run inside the transaction just
				// begun on DBOper.Server; a failure rolls both back and returns before the backup
				// and the refresh.
				try
				{
					WDetailEntityCtr.Insert(entity);
					// validDate is the end date already shifted back, matching the EndDate stored
					// in the new detail entry.
					m_clsDbOperate.UpdateRecord("WAccount","WA_EndDate",m_clsDbOperate.ToDbDateTime(validDate.ToString()),"WA_Id","=",entity.WAccountId.ToString());
					DBOper.Server.Transaction.Commit();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
					DBOper.Server.Transaction.Rollback();
					return;
				}
				// Backup database
				if (DBOper.IsServer)
				{
					// The differential backup runs only when DBOper.IsServer is set, and only
					// after a successful commit.
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);
				}
				MessageBox.Show(m_clsIniFile.ReadFile("frmWRequest","Message5"),"",
					MessageBoxButtons.OK,MessageBoxIcon.Information);
				// Reloading shows the shortened end date and the new history row; OK stays
				// disabled afterwards, so another request needs the form reopened.
				SetFormView();
				this.m_frmWRequest.btnOk.Enabled =false;

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		protected void btnCancel_Click(object sender, EventArgs e)
		{
			this.m_frmWRequest.Close();
		}

		protected virtual void txtNum_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				// Allows only the digits 0x30 to 0x39 and backspace 0x08; any other key is
				// replaced with the null character, so typed amounts are whole numbers.
				if (((e.KeyChar<0X30)||(e.KeyChar>0X39))&&(e.KeyChar!=0X08))
				{
					e.KeyChar=(char)0;
				}   
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		private void picClose_Click(object sender, System.EventArgs e)
		{
			this.m_frmWRequest.Close();
		}

		private void lblTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Dragging is ignored while the window is maximized.
			if (this.m_frmWRequest.WindowState == FormWindowState.Maximized) return;
			if (e.Button==MouseButtons.Left)
			{
				// Stores the press point inside the label, negated, so later moves can add it to
				// the cursor's screen position.
				m_clsMouseOff=new Point(-e.X,-e.Y);
				m_bLeftFlag=true;
			}
		}

		private void lblTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.m_frmWRequest.WindowState == FormWindowState.Maximized) return;
			if (m_bLeftFlag)
			{
				Point pt=Control.MousePosition;
				// Example: pressed at (10, 5) in the label with the cursor now at (300, 200) on
				// screen, so the form's top-left moves to (290, 195).
				pt.Offset(m_clsMouseOff.X,m_clsMouseOff.Y);
				this.m_frmWRequest.Location=pt;
			}
		}

		private void lblTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.m_frmWRequest.WindowState == FormWindowState.Maximized) return;
			if (m_bLeftFlag)
			{
				// Releasing the button ends the drag, so further moves no longer reposition the
				// form.
				m_bLeftFlag=false;
			}
		}
	}
}
