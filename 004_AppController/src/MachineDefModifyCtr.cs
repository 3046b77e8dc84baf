/*
 * Runs the machine entry form in modify mode for the machine whose number is held in m_iId. On
 * load it sets the captions and fills the number, name and address from the Machine row. On OK it
 * checks that a changed name or address is not already used. It then updates the row and writes a
 * Modify log entry in one transaction on the shared DBOper.Server object. Afterwards it takes a
 * differential backup on the server machine, confirms and closes.
 */
using System;
using System.Data;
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
	public sealed class MachineDefModifyCtr : MachineDefCtr
	{
		#region 成员方法

        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <returns>无</returns>
        protected override void InitFormView()
        {
            // Shared captions come from the base; only the window caption is specific to modify
            // mode.
            base.InitFormView();

            // 窗体标题
            m_frmMachineDef.Text = m_clsIniFile.ReadFile("frmMachineDef", "frmMachineDefModify", "Load error!").Trim();
        }

        /// <summary>
        /// 界面初始值设置
        /// </summary>
        /// <returns>无</returns>
        protected override void SetFormView()
        {
            // m_iId must hold the machine to edit before the form loads; it is shown as the number
            // and used as the lookup key.
            m_frmMachineDef.txtMachineId.Text = m_iId.ToString().Trim();
            string strFields = "*";
            string strWhere = "M_Id";
            string strRelation = "=";
            string strValue = m_iId.ToString().Trim();
            string strSort = "order by M_Id";

            using (DbDataReader dbReader = m_clsDbOperate.GetRecord("Machine", strFields, strWhere, strRelation, strValue, strSort))
            {
                // Without a matching row, the name and address boxes keep whatever they held.
                if (dbReader.Read())
                {
                    m_frmMachineDef.txtName.Text = dbReader["M_Name"].ToString().Trim();
                    m_frmMachineDef.txtAddress.Text = dbReader["M_Address"].ToString().Trim();
                }
            }
        }

        /// <summary>
        /// 信息检查
        /// </summary>
        /// <returns>TRUE: 正常, FALSE: 异常</returns>
        protected override bool CheckText()
        {
            if (false == base.CheckText())
            {
                return false;
            }

            // Name uniqueness is tested only when the name differs from the stored one, since an
            // unchanged name would match this machine's own row.
            if ((m_frmMachineDef.txtName.Text.Trim()) != m_clsDbOperate.GetFieldValue("Machine", "M_Name",
                  "M_Id", "=", m_frmMachineDef.txtMachineId.Text.ToString(), ""))
            {
                // Any Machine row with that name blocks the change and shows Message4.
                if (m_clsDbOperate.CheckRecord("Machine", "M_Name", "=", m_clsDbOperate.ToDbString(m_frmMachineDef.txtName.Text.Trim())))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // The address follows the same rule: only a changed address is checked, and a clash
            // shows Message7.
            if ((m_frmMachineDef.txtAddress.Text.Trim()) != m_clsDbOperate.GetFieldValue("Machine", "M_Address",
                "M_Id", "=", m_frmMachineDef.txtMachineId.Text.ToString(), "-1"))
            {
                if (m_clsDbOperate.CheckRecord("Machine", "M_Address", "=", m_clsDbOperate.ToDbString(m_frmMachineDef.txtAddress.Text.Trim())))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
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
                SetFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 操作员信息录入确定按钮事件
        /// </summary>
        /// <param name="sender">发送的对象</param>
        /// <param name="e">事件对象</param>
        /// <returns>无</returns>
        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                MachineEntity entity = new MachineEntity();

                // 信息检查
                if (false == CheckText())
                {
                     return;
                }

                // 点击界面取得MachineEntity类型数据
                entity = GetEntityFromForm();

                try
                {
                    // The update and the Modify log entry are committed or rolled back together.
                    // On failure the method returns before the backup and the success message.
                    Bus.Public.DBOper.Server.Transaction = Bus.Public.DBOper.Server.Conection.BeginTransaction();

                    // 修改操作信息至数据库中
                    MachineEntityCtr.Update(entity);

                    // 操作日志
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,OperateLog.Modify);
               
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

                // Message3 confirms the change and the form closes, so each opening edits exactly
                // one machine.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // 画面关闭
                m_frmMachineDef.Close();
            }
            catch (Exception ex)
            {
                // Reports errors outside the transaction, such as those from the checks, building
                // the entity or the backup, without closing the form.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
		#endregion
	}
}
