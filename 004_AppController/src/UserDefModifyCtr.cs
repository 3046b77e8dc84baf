/*
 * Drives the edit form for an existing user identified by m_iUserId: on Load it first adjusts the
 * inherited view and then fills it from the UserInfo and Area tables. The OK button writes the
 * edited user back inside one transaction together with an operator log row. A user whose status
 * is 3 is shown read-only with OK disabled. After a successful commit on a server connection a
 * differential backup runs before the form reports success and closes.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Windows.Forms;
using Bus.Public;
using Bus.Entity;
using App.View;

namespace App.Controller
{
    //UserDefModify的事件响应器
    public sealed class UserDefModifyCtr : UserDefCtr
    {
        //初始化视图
        protected override void IntiFormView()
        { 
            base.IntiFormView();
            m_frmUserDef.chkIsPublish.Visible=false;
            m_frmUserDef.lblTitle.Text=m_clsIniFile.ReadFile("frmUserDef","frmUserDefModify");
            //取得用户的当前状态,利用状态控制视图
            int iStatus=Int32.Parse(m_clsDbOperate.GetFieldValue("UserInfo","U_Status","U_Id","=",m_iUserId.ToString(),"4"));
            //判断状态
            if(iStatus==3)
            {
                // Status 3 locks every editable field and OK, so such a user can only be viewed;
                // other statuses keep the base view.
                m_frmUserDef.txtName.Enabled=false;
                m_frmUserDef.txtAddress.Enabled=false;
                m_frmUserDef.txtPaperwork.Enabled=false;
                m_frmUserDef.txtPhone.Enabled=false;
                m_frmUserDef.btnOk.Enabled=false;
                m_frmUserDef.txtSquare.Enabled=false;
                m_frmUserDef.txtRemark.Enabled=false;
                m_frmUserDef.cboArea.Enabled=false;
            }
        }
        //初始化视图
        protected override void SetFormView()
        { 
            //根据参数取得用户的信息
            DbDataReader dataReader;
            int iStatus;
            using(dataReader=m_clsDbOperate.GetRecord("UserInfo","*","U_Id","=",m_iUserId.ToString(),"order by U_Id"))
            { 
                // No matching user: returns before the area list is filled, leaving empty fields
                // and an empty combo.
                if(!dataReader.Read())
                {
                    return;
                }
                m_iAreaId=(int)dataReader["U_AreaId"];
                m_frmUserDef.txtName.Text=dataReader["U_Name"].ToString().Trim();
                m_frmUserDef.txtAddress.Text=dataReader["U_Address"].ToString().Trim();
                // Parsing then printing normalizes the stored number, e.g. "12.50" becomes "12.5"
                // under the current culture.
                m_frmUserDef.txtSquare.Text=Double.Parse(dataReader["U_Square"].ToString().Trim()).ToString();
                m_frmUserDef.txtPaperwork.Text=dataReader["U_Paperwork"].ToString().Trim();
                m_frmUserDef.txtPhone.Text=dataReader["U_Phone"].ToString().Trim();
                m_frmUserDef.txtRemark.Text=dataReader["U_Remark"].ToString().Trim();
                iStatus=(int)dataReader["U_Status"];
            }
            using(dataReader=m_clsDbOperate.GetRecord("Area","Order by A_Id"))
            {
                while(dataReader.Read())
                { 
                    m_frmUserDef.cboArea.Items.Add(dataReader["A_Name"].ToString().Trim());
                }
            }
            if(m_frmUserDef.cboArea.Items.Count>0)
            {
                m_frmUserDef.cboArea.SelectedIndex=0;
            }

            // D8 pads the id to eight digits, e.g. 42 shows as 00000042.
            m_frmUserDef.txtUserId.Text=m_iUserId.ToString("D8");
            // Selects the user's area by name; IndexOf gives -1 when the name is not listed, which
            // clears the default selection set just above.
            m_frmUserDef.cboArea.SelectedIndex=m_frmUserDef.cboArea.Items.IndexOf(AreaEntityCtr.IdToName(m_iAreaId).Trim());
            m_frmUserDef.txtStatus.Text=UserInfoEntityCtr.StatusToName(iStatus);
        }
        //响应窗体Load事件
        protected override void m_frmUserDef_Load(object sender, System.EventArgs e)
        { 

            try
            {
                // IntiFormView must run before SetFormView; if reading the status throws, the form
                // stays unfilled and only the message box shows.
                IntiFormView();
                SetFormView();
            }
            catch(Exception exp)
            {
                System.Windows.Forms.MessageBox.Show(exp.Message,"",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                    
            }
        }
        //确定按钮的单击处理
        protected override void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                UserInfoEntity m_UserInfo=new UserInfoEntity();
                if(!CheckText())
                {
                    return;
                }
                m_UserInfo=GetEntityFromForm();
                // The area id is looked up from the selected combo text.
                m_UserInfo.AreaId=AreaEntityCtr.NameToId(m_frmUserDef.cboArea.Text.Trim());
                //保存
                DBOper.Server.Transaction=DBOper.Server.Conection.BeginTransaction();
                try
                {
                    UserInfoEntityCtr.Update(m_UserInfo);
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 6);
                    DBOper.Server.Transaction.Commit(); 
                }
                catch(Exception exp)
                {
                    MessageBox.Show(exp.Message,"",MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return ;
                }
                // Backup runs only after a successful commit and only on a server connection; an
                // exception here reaches the outer handler, so the form stays open without the
                // success message.
                if(DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);
                }
			
                MessageBox.Show(m_clsIniFile.ReadFile("frmUserDef","Message4"),"",MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_frmUserDef.Close();
            }
            catch(Exception exp)
            { 
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
