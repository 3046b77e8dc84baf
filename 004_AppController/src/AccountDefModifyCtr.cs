/*
 * Edits the account kind whose id was set through AccKindId, and that id must be set before the
 * form loads because both load steps read it. Loading shows the kind's meter name as the only,
 * locked choice, copies the stored record into the boxes and lets the meter object adjust the
 * form. OK validates, updates the row and logs the operator action in one transaction. The
 * password, meter kind and block boxes are disabled, so the user cannot change them.
 */
using System;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Public;
using Bus.Meter;
using System.Data;

namespace App.Controller
{
    public sealed class AccountDefModifyCtr : AccountDefCtr
    {
        protected override void InitFormView()
        {
            base.InitFormView();
            m_frmAccountDef.lblTitle.Text = m_clsIniFile.ReadFile("frmAccountDef", "frmAccountDefModify");
            m_frmAccountDef.cboMeterKind.Enabled = false;
            // These parallel arrays pair each where field with its operator, value and connector
            // across the AccountKind and MeterKind tables: AK_MeterId = MK_Id, and AK_Id = this
            // kind's id.
            string[] strTable = { "AccountKind", "MeterKind" };
            string strField = "MK_Name";
            string[] strWhere = { "AK_MeterId", "AK_Id" };
            string[] strValue = { "MK_Id", m_iAccKindId.ToString() };
            string[] strAndOr = { "and", "" };
            string[] strFlag = { "=", "=" };
            string strMeterKind = m_clsDbOperate.GetFieldValue(strTable, strField, strWhere, strFlag, strValue, strAndOr, "").Trim();
            m_frmAccountDef.cboMeterKind.Items.Add(strMeterKind.Trim());
            // This controller attaches no SelectedIndexChanged handler, so selecting the single
            // item does not rerun SetFormView.
            m_frmAccountDef.cboMeterKind.SelectedIndex = 0;
            m_frmAccountDef.txtSysPsw.Enabled = false;
            m_frmAccountDef.cboBlock.Enabled = false;
        }
        
        protected override void SetFormView()
        {
            // These values stay when no row has this id: block 1, shown as the first entry, and
            // meter count -1, which clears the meter count selection.
            int iTemp = 1;
            int iMeterNum = -1;
            using (System.Data.Common.DbDataReader dataReader = m_clsDbOperate.GetRecord("AccountKind", "*"
                   , "AK_Id", "=", m_iAccKindId.ToString(), "order by AK_Id"))
            {
                if (dataReader.Read())
                {
                    m_frmAccountDef.txtId.Text = dataReader["AK_Id"].ToString().Trim().ToString();
                    m_frmAccountDef.txtName.Text = dataReader["AK_Name"].ToString().Trim();
                    // The value is unboxed straight to int, so the column must arrive as a 32-bit
                    // integer. It is stored one-based and turned back into an index below.
                    iTemp = (int)dataReader["AK_Block"];
                    // Each amount is reparsed as a double and written back with ToString, so
                    // "12.50" shows as "12.5". Both calls use the current culture.
                    m_frmAccountDef.txtLimitAmount.Text =
                        double.Parse(dataReader["AK_LimitAmount"].ToString().Trim()).ToString();
                    m_frmAccountDef.txtStoredAmount.Text =
                        double.Parse(dataReader["AK_StoredAmount"].ToString().Trim()).ToString();
                    m_frmAccountDef.txtWeakPrompt.Text =
                        double.Parse(dataReader["AK_WeakPrompt"].ToString().Trim()).ToString();
                    m_frmAccountDef.txtOverFlat.Text =
                        double.Parse(dataReader["AK_OverFlat"].ToString().Trim()).ToString();
                    m_frmAccountDef.txtStrongPrompt.Text =
                        double.Parse(dataReader["AK_StrongPrompt"].ToString().Trim()).ToString();
                    m_frmAccountDef.txtEleLevel.Text =
                        double.Parse(dataReader["AK_EleLevel"].ToString().Trim()).ToString();
                    m_frmAccountDef.txtSysCode.Text =
                        int.Parse(dataReader["AK_SysCode"].ToString().Trim()).ToString();
                    // The password is padded to eight digits, e.g. 1234 shows as "00001234".
                    m_frmAccountDef.txtSysPsw.Text =
                        int.Parse(dataReader["AK_SysPsw"].ToString().Trim()).ToString("D8");
                    m_frmAccountDef.txtMaxAmount.Text =
                        double.Parse(dataReader["AK_MaxAmount"].ToString().Trim()).ToString();
                    iMeterNum = int.Parse(dataReader["AK_MeterNum"].ToString().Trim());
                    m_frmAccountDef.cboSerialPort.SelectedIndex =
                        int.Parse(dataReader["AK_SerialPort"].ToString().Trim());
                }
            }

            int iMeterKind = MeterKindEntityCtr.NameToId(m_frmAccountDef.cboMeterKind.Text.Trim());
            Meter_Base MeterForm = MeterFactoty.Create(iMeterKind);
            // The meter object receives the form after the boxes are filled. The block is then
            // converted back from its stored value, e.g. 3 becomes index 2, and the meter count
            // index is applied.
            MeterForm.SetViewForm(m_frmAccountDef);
            m_frmAccountDef.cboBlock.SelectedIndex = iTemp - 1;
            if (m_frmAccountDef.cboMeterNum.Items.Count > 0)
            {
                m_frmAccountDef.cboMeterNum.SelectedIndex = iMeterNum;
            }
        }

        protected override bool CheckText()
        {
            if (!base.CheckText())
            {
                return false;
            }

            //如果账户名称不变，表明账户名称对应于自己
            if (m_frmAccountDef.txtName.Text.Trim()
                == m_clsDbOperate.GetFieldValue("AccountKind", "AK_Name", "AK_Id", "=", m_frmAccountDef.txtId.Text.ToString(), ""))
            {
                // Without this early return, the duplicate lookup below would find the row being
                // edited and refuse an unchanged name.
                return true;
            }

            //检查账户名称是否重复
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmAccountDef.txtName.Text.Trim())))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message2"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        protected override void m_frmAccountDef_Load(object sender, EventArgs e)
        {
            try
            {
                InitFormView();//初始化界面语言
                SetFormView();//初始化界面数据
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region 事件
        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                AccountKindEntity clsAccountKind = new AccountKindEntity();

                // The checks and GetEntityFromForm run before the transaction opens, so an invalid
                // box leaves the database untouched.
                if (!CheckText())
                {
                    return;
                }

                clsAccountKind = GetEntityFromForm();//从界面获得账户参数实体

                //begin transaction
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                try
                {
                    // The update and the operator log entry commit together or roll back together.
                    // After a rollback the form stays open with the user's edits.
                    AccountKindEntityCtr.Update(clsAccountKind);

                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 12);

                    DBOper.Server.Transaction.Commit(); //commit transaction 
                }
                catch (System.Exception err)
                {
                    MessageBox.Show(err.Message, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                //if is Server,backup by different
                if (DBOper.IsServer)
                {
                    // The differential backup runs only after a committed update, and only when
                    // DBOper.IsServer is set.
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }

                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message4"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Unlike creation, no price definition prompt follows; the form closes after the
                // success message.
                m_frmAccountDef.Close();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
