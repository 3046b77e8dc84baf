/*
 * Runs the dialog that creates a new machine record, on top of the base controller that builds the
 * form and wires its events. When the form loads, it sets the caption from the language file and
 * pre-fills the id as the current maximum M_Id plus one and the address with the value from
 * GetMidValue. On OK it validates the input, then inserts the machine and an operator entry inside
 * one transaction on the shared DBOper.Server. After a commit it takes a differential backup in
 * server mode, reports success and closes the form.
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
    public sealed class MachineDefCreateCtr : MachineDefCtr
    {
        /// <summary>
        /// 
        /// </summary>
        protected override void InitFormView()
        {
            //调用基类初始化form
            base.InitFormView();
            //调用形成式设窗体的text
            m_frmMachineDef.Text = m_clsIniFile.ReadFile("frmMachineDef", "frmMachineDefCreate", "Load error!").Trim();
        }

        /// <summary>
        /// 将控件状态设为选中
        /// </summary>
        protected override void SetFormView()
        {
            //自动填充机构号
            m_frmMachineDef.txtMachineId.Text = (m_clsDbOperate.GetMaxValue("Machine", "M_Id", 0) + 1).ToString();

            //机构地址框中提示下个可用地址
            m_frmMachineDef.txtAddress.Text = m_clsDbOperate.GetMidValue("Machine", "M_Address", 0).ToString();

            // The name starts empty, so the base check makes the user type one before OK can
            // succeed.
            m_frmMachineDef.txtName.Text = "";
        }

        /// <summary>
        /// 检查输添加入的数据是否合法
        /// </summary>
        /// <returns></returns>
        protected override bool CheckText()
        {
            //调用base检查输入的数据
            if (base.CheckText() == false)
                return false;
            //根据代码和名称检查数据
            else if (m_clsDbOperate.CheckRecord("Machine", "M_Name", "=", m_clsDbOperate.ToDbString(m_frmMachineDef.txtName.Text.Trim())))
            {
                // A machine with the same trimmed name already exists, so creation stops and the
                // form stays open for editing.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            else if (m_clsDbOperate.CheckRecord("Machine", "M_Address", "=", int.Parse(m_frmMachineDef.txtAddress.Text.Trim()).ToString()))
            {
                // The address is parsed and re-printed before the lookup, so "0012" is compared as
                // "12". The parse cannot fail on empty text here because base.CheckText has
                // already rejected that case.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // All checks passed: the name is non-empty and unused, and the address is at most 9999
            // and unused.
            return true;
        }

        /// <summary>
        /// 装入form，初始化界面信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void m_frmAreaDef_Load(object sender, EventArgs e)
        {
            try
            {
                // Labels and caption are set first, then the field values. A failure in either is
                // shown in the catch below, and the form still opens.
                InitFormView();
                SetFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 判断输入的数据值，插入数据库，将控件操作权传给父窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // This instance is replaced by GetEntityFromForm once validation passes.
                MachineEntity iMachineEntity = new MachineEntity();

                // CheckText shows its own message for the first rule that fails. Returning here
                // leaves the form open with the user's input intact.
                if (CheckText() == false)
                    return;
                else
                    //取得录入数据
                    iMachineEntity = GetEntityFromForm();
                //插入数据
                try
                {
                    // The transaction is stored on the shared server object, so both inserts below
                    // run inside it and are committed or rolled back together.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                    MachineEntityCtr.Insert(iMachineEntity);
                    // Records an operator entry for the current operator with code 19, in the same
                    // transaction as the machine insert.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 19);

                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The error is shown before the rollback, while the transaction object is
                    // still live.
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    // After a rollback the form stays open, so the user can retry without
                    // re-entering data.
                    return;
                }

                //备份组织结构数据库
                //检查是否是服务器模式
                if (DBOper.IsServer == true)
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);

                // Reached only after the commit and any backup have both succeeded.
                MessageBox.Show(m_clsIniFile.ReadFile("frmMachineDef", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                //关闭窗体
                m_frmMachineDef.Close();
            }
            catch (Exception ex)
            {
                // Catches failures outside the transaction, such as a non-numeric id in
                // GetEntityFromForm or a failing backup. In the backup case the machine is already
                // committed, but the form stays open.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
