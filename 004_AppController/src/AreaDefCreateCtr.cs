/*
 * Runs the area entry form in create mode. On load it sets the captions, proposes the next area
 * number and prefills the parent and name boxes from the parent area. On OK it validates the name
 * and builds an AreaEntity from the form. It then inserts the area and an operator log row inside
 * one transaction held on the shared DBOper.Server object. After a commit it may take a
 * differential backup, then offers to add another area or close.
 */
using System;
using System.Data.Common;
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
	public sealed class AreaDefCreateCtr : AreaDefCtr
	{
		#region 私有方法
		
        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <returns>无</returns>
        protected override void InitFormView()
        {
            // Shared labels and button texts come from the base; only the window caption is
            // specific to create mode.
            base.InitFormView();
					
            // 窗体标题
            m_frmAreaDef.Text = m_clsIniFile.ReadFile("frmAreaDef","frmAreaDefCreate","Load error!").Trim();
        }

		/// <summary>
		/// 界面初始值设置
		/// </summary>
		/// <returns>无</returns>
		protected override void SetFormView()
		{
			// 区域编号
            m_frmAreaDef.txtAreaId.Text = ((m_clsDbOperate.GetMaxValue("Area", "A_Id", 0)) + 1).ToString();

			// 父属
			m_frmAreaDef.txtParent.Text = AreaEntityCtr.IdToName(m_iParent).ToString().Trim();

            // 片区名称
            m_frmAreaDef.txtName.Text = AreaEntityCtr.IdToName(m_iParent).ToString().Trim();
		}
		
        /// <summary>
        /// 信息检查
        /// </summary>
        /// <returns>TRUE: 正常, FALSE: 异常</returns>
        protected override bool CheckText()
        {
            // The blank-name check runs first, so the database lookup below only ever sees a
            // non-empty trimmed name.
            if (false == base.CheckText())
            {
                return false;
            }
                        
            // Any existing area with exactly this trimmed name blocks creation and shows Message4;
            // the name passes through ToDbString before it goes into the query.
            if (m_clsDbOperate.CheckRecord("Area", 
               "A_Name", "=", 
               m_clsDbOperate.ToDbString(m_frmAreaDef.txtName.Text.Trim())))
            { 
               MessageBox.Show(m_clsIniFile.ReadFile("frmAreaDef","Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
               return false;
            }
                        
            return true;
        }

		/// <summary>
		/// 窗体Load事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		protected override void m_frmAreaDef_Load(object sender, EventArgs e)
		{
			try
			{
				// 界面初始化
				InitFormView();
				// SetFormView proposes the largest existing A_Id plus one (12 becomes 13). It puts
				// the parent area's name in both the parent and name boxes, so an unedited name
				// already belongs to the parent area and fails the uniqueness check.
				SetFormView();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
        /// <summary>
        /// 信息录入确定按钮事件
        /// </summary>
        /// <param name="sender">发送的对象</param>
        /// <param name="e">事件对象</param>
        /// <returns>无</returns>
        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                AreaEntity entity = new AreaEntity();

                // 信息检查
                if (false == CheckText())
                {
                    return;
                }
                                                                                
                // 区域信息的ArayEntity类型对象化
                entity = GetEntityFromForm();
                               
                // 开始Transaction
                Bus.Public.DBOper.Server.Transaction = Bus.Public.DBOper.Server.Conection.BeginTransaction();
                
                // The inner try covers only the database writes. A failure in either the insert or
                // the log rolls both back and returns before any backup or success message.
                try
                {                
                	// 区域信息添加至数据库
                    AreaEntityCtr.Insert(entity);
                    
                    // 操作日志
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, OperateLog.Create);
                    
                    // Commit happens only after both the area row and the Create log entry were
                    // written.
                    Bus.Public.DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Bus.Public.DBOper.Server.Transaction.Rollback();
            
                    return;
                }

                // 是否为数据库服务端，如是则进行数据库自动备份——增量
                if (DBOper.IsServer)
                {
                    // The backup runs only on the database server machine, and only after a
                    // successful commit.
                    m_clsDbOperate.BackupByDiff(Bus.Public.DBOper.DatabaseName, Bus.Public.DBOper.DiffBackupName);
                }

                MessageBox.Show(m_clsIniFile.ReadFile("frmAreaDef", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // No closes the form. Yes recomputes the form values, so the proposed number
                // reflects the area just added: 13 becomes 14.
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmAreaDef", "Message8"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    m_frmAreaDef.Close();
                }
                else
                {
                    SetFormView();
                }
            }
            catch (Exception ex)
            {
                // The outer catch reports errors outside the transaction, such as a non-numeric
                // area number rejected by int.Parse or a failed backup.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		#endregion
	}
}
