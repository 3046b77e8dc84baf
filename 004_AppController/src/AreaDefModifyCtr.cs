/*
 * Provides the controller for the area form's "modify" mode, which renames an existing area after
 * checking that the new name is unique. The form is loaded with the area's id, name and parent
 * name. On OK, CheckText must pass before the entity built from the form is saved. The save and an
 * operator log entry share one transaction on the shared DBOper.Server connection. A differential
 * backup can run and the form close only after a commit.
 */
using System;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Public;

namespace App.Controller
{
    /// <summary>
    /// 区域定义,修改
    /// </summary>
    public sealed class AreaDefModifyCtr : AreaDefCtr
    {
        protected override void InitFormView()
        {
            // The base setup runs first, and the caption is then replaced with the modify-mode
            // title read from the ini file.
            base.InitFormView();

            this.m_frmAreaDef.Text
                = m_clsIniFile.ReadFile("frmAreaDef", "frmAreaDefModify", "Load error!").Trim();
        }

        protected override void SetFormView()
        {
            this.m_frmAreaDef.txtAreaId.Text = m_iId.ToString().Trim();
            using (System.Data.Common.DbDataReader drTemp
                = m_clsDbOperate.GetRecord("Area", "*", "A_Id", "=", m_iId.ToString().Trim(), "order by A_Id"))
            {
                // If the id has no row, the name field keeps its prior text and m_iParent its
                // earlier value.
                if (drTemp.Read())
                {
                    this.m_frmAreaDef.txtName.Text = drTemp["A_Name"].ToString().Trim();
                    this.m_iParent = (int)drTemp["A_Parent"];
                }
            }
            this.m_frmAreaDef.txtParent.Text = AreaEntityCtr.IdToName(m_iParent).Trim();
        }

        protected override bool CheckText()
        {
            // The base validation runs first, and its failure stops the check before any database
            // lookup.
            if (!base.CheckText())
            {
                return false;
            }

            // Comparing the name with the stored name for this id lets an unchanged name pass.
            // Otherwise the uniqueness check below would find the area's own row and reject it.
            if (this.m_frmAreaDef.txtName.Text.Trim()
                == this.m_clsDbOperate.GetFieldValue(
                "Area", 
                "A_Name", 
                "A_Id", 
                "=", 
                this.m_frmAreaDef.txtAreaId.Text.ToString(), 
                ""))
            {
                return true;
            }

            // Any Area row with the new name blocks the save. For example, if area 4 is "North"
            // and another area is "South", renaming 4 to "South" fails with Message4, while
            // keeping "North" passes.
            if (m_clsDbOperate.CheckRecord(
                    "Area", 
                    "A_Name", 
                    "=",
                    this.m_clsDbOperate.ToDbString(this.m_frmAreaDef.txtName.Text.Trim())))
            {
                MessageBox.Show(
                    m_clsIniFile.ReadFile("frmAreaDef", "Message4"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        protected override void m_frmAreaDef_Load(object sender, EventArgs e)
        {
            try
            {
                InitFormView();
                SetFormView();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                AreaEntity pSObject = new AreaEntity();

                // Validation happens before any transaction is opened, so a rejected name writes
                // nothing.
                if (!CheckText())
                {
                    return;
                }

                pSObject = this.GetEntityFromForm();

                // The area update and the operator log insert commit or roll back together.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                try
                {
                    AreaEntityCtr.Update(pSObject);

                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)OperateIndex.AreaDefChange);

                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        ex.Message,
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    // A failed write is rolled back and returns early, skipping the backup, the
                    // success message and the close.
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                // Only the server side takes a differential backup, and only after the commit
                // succeeded.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }

                MessageBox.Show(
                    this.m_clsIniFile.ReadFile("frmAreaDef", "Message3"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                this.m_frmAreaDef.Close();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
