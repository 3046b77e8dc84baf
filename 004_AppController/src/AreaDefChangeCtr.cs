/*
 * Provides the controller for the area form's "change area" mode, which moves every user from the
 * area being shown into another area picked from a list. InitFormView relabels the shared area
 * form and fills the target list with all area names. SetFormView then loads the current area's
 * name and parent into read-only fields. On OK, after a confirmation prompt, the user reassignment
 * and an operator log entry are written in one transaction on the shared DBOper.Server connection.
 * Only after a commit can a differential backup run and the form close.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Public;

namespace App.Controller
{
    /// <summary>
    /// 区域定义,改变区域
    /// </summary>
    public sealed class AreaDefChangeCtr : AreaDefCtr
    {
        protected override void InitFormView()
        {
            // The base setup runs first so the labels, caption and control states set below
            // replace whatever it assigns.
            base.InitFormView();

            this.m_frmAreaDef.Text 
                = m_clsIniFile.ReadFile("frmAreaDef", "frmAreaDefChange", "Load error!").Trim();
            // In this mode the name label marks the old area and the kind label marks the new
            // area, so the kind combo doubles as the target-area picker.
            this.m_frmAreaDef.lblName.Text = 
                this.m_clsIniFile.ReadFile("frmAreaDef", "lblOldArea", "Load error!").Trim();
            this.m_frmAreaDef.lblWSysKind.Text =
                this.m_clsIniFile.ReadFile("frmAreaDef", "lblNewArea", "Load error!").Trim();

            this.m_frmAreaDef.lblWSysKind.Visible = true;
            this.m_frmAreaDef.cboWSysKind.Visible = true;
            // The current area's name is shown only for reference and can't be edited, because
            // this mode changes user assignments, not the area itself.
            this.m_frmAreaDef.txtName.Enabled = false;

            // Every area is listed in A_Id order, including the current one, and the reader is
            // disposed when the loop ends.
            using(DbDataReader drTemp
                = this.m_clsDbOperate.GetRecord("Area", "order by A_Id"))
            {
                while (drTemp.Read())
                {
                    this.m_frmAreaDef.cboWSysKind.Items.Add(drTemp["A_Name"].ToString().Trim());
                }
            }

            // With an empty Area table nothing is selected, and the combo text stays empty when OK
            // is pressed.
            if (this.m_frmAreaDef.cboWSysKind.Items.Count > 0)
            {
                this.m_frmAreaDef.cboWSysKind.SelectedIndex = 0;
            }
        }

        protected override void SetFormView()
        {
            this.m_frmAreaDef.txtAreaId.Text = m_iId.ToString().Trim();
            using (System.Data.Common.DbDataReader drTemp
                = m_clsDbOperate.GetRecord("Area", "*", "A_Id", "=", m_iId.ToString().Trim(), "order by A_Id"))
            {
                // If no row matches m_iId, the name stays as it was and m_iParent keeps its
                // earlier value, which still feeds the parent field below.
                if (drTemp.Read())
                {
                    this.m_frmAreaDef.txtName.Text = drTemp["A_Name"].ToString().Trim();
                    this.m_iParent = (int)drTemp["A_Parent"];
                }
            }
            this.m_frmAreaDef.txtParent.Text = AreaEntityCtr.IdToName(m_iParent).Trim();
        }

        protected override void m_frmAreaDef_Load(object sender, EventArgs e)
        {
            try
            {
                // InitFormView must run before SetFormView. Any exception from either is shown as
                // an error, and an exception in InitFormView skips SetFormView.
                InitFormView();
                SetFormView();
            }
            catch (Exception ex)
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
                // Answering No leaves the database untouched and the form open.
                if (MessageBox.Show(
                    this.m_clsIniFile.ReadFile("frmAreaDef", "Message7"),
                    "",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question)
                    == DialogResult.No)
                {
                    return;
                }

                // The transaction is stored on the shared server object so that the update and the
                // log insert below run inside it.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                try
                {
                    // This rewrites every UserInfo row whose U_AreaId equals the shown area's id
                    // to the id of the name picked in the combo. For example, with m_iId 3 and a
                    // picked name that maps to 5, users in area 3 end up in area 5.
                    this.m_clsDbOperate.UpdateRecord(
                        "UserInfo", 
                        "U_AreaId", 
                        AreaEntityCtr.NameToId(this.m_frmAreaDef.cboWSysKind.Text.Trim()).ToString(),
                        "U_AreaId",
                        "=",
                        this.m_iId.ToString());

                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)OperateIndex.AreaDefDelete);

                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        ex.Message,
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    // After a rollback the method returns early, so no backup, success message or
                    // close follows a failed write.
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                // The differential backup runs only on the server side and only after a successful
                // commit.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                
                MessageBox.Show(
                    this.m_clsIniFile.ReadFile("frmAreaDef", "Message6"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                this.m_frmAreaDef.Close();
            }
            catch (Exception ex)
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
