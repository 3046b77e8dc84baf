/*
 * Creates a new account kind. On load it lists the enabled meter kinds and fills the form with a
 * fresh id and default values, and picking another meter kind resets the form the same way. OK
 * validates the form, then inserts the record and an operator log entry in one transaction.
 * Afterwards it may open the price definition form for the new kind. The base class builds the
 * form and wires the shared events, and this class adds only the meter kind handler and the
 * create-specific view, checks and save.
 */
using System;
using System.Windows.Forms;
using Bus.Public;
using Bus.Entity;
using App.View;
using Bus.Meter;

namespace App.Controller
{
    public sealed class AccountDefCreateCtr : AccountDefCtr
    {
        public AccountDefCreateCtr()
        {
            // The base constructor has already created the form when this runs, so the handler can
            // be attached here.
            m_frmAccountDef.cboMeterKind.SelectedIndexChanged += new EventHandler(cboMeterKind_SelectedIndexChanged);
        }

        protected override void InitFormView()
        {
            base.InitFormView();
            m_frmAccountDef.lblTitle.Text = m_clsIniFile.ReadFile("frmAccountDef", "frmAccountDefCreate");
            //display meter kind
            using (System.Data.Common.DbDataReader dataReader = m_clsDbOperate.GetRecord("MeterKind", "MK_Name"
                    , "MK_Enabled", "=", "1", "order by MK_Id"))
            {
                // Only enabled kinds are read, in MK_Id order, so index 0 is the enabled kind with
                // the smallest id.
                while (dataReader.Read())
                {
                    m_frmAccountDef.cboMeterKind.Items.Add(dataReader["MK_Name"].ToString().Trim());
                }
            }

            if (m_frmAccountDef.cboMeterKind.Items.Count > 0)
            {
                // Moving SelectedIndex from -1 to 0 raises SelectedIndexChanged, so SetFormView
                // already runs here and the Load handler then runs it a second time. With no
                // enabled kinds the box stays empty and SetFormView calls NameToId with an empty
                // name.
                m_frmAccountDef.cboMeterKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Resets every box for a new record: the id is one above the largest AK_Id, e.g. 7 gives
        /// 8, and the amount boxes get "0". The meter object for the chosen kind then receives the
        /// form, and the block box is set to the index from GetSubMeterNo. Running this on a meter
        /// kind change discards what the user had typed.
        /// </summary>
        protected override void SetFormView()
        {
            //分配记录ID
            m_iAccKindId = (int)m_clsDbOperate.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
            m_frmAccountDef.txtId.Text = m_iAccKindId.ToString();
            m_frmAccountDef.txtName.Text = "";
            m_frmAccountDef.txtLimitAmount.Text = "0";
            m_frmAccountDef.txtStoredAmount.Text = "0";
            m_frmAccountDef.txtWeakPrompt.Text = "0";
            m_frmAccountDef.txtOverFlat.Text = "0";
            m_frmAccountDef.txtStrongPrompt.Text = "0";
            m_frmAccountDef.txtEleLevel.Text = "0";
            m_frmAccountDef.txtSysPsw.Text = "87654321";
            m_frmAccountDef.txtSysCode.Text = "7781";
            m_frmAccountDef.txtMaxAmount.Text = "0";
            m_frmAccountDef.cboSerialPort.SelectedIndex = 0;
            int iMeterKind = MeterKindEntityCtr.NameToId(m_frmAccountDef.cboMeterKind.Text.Trim());
            Meter_Base MeterForm = MeterFactoty.Create(iMeterKind);
            MeterForm.SetViewForm(m_frmAccountDef);
            m_frmAccountDef.cboBlock.SelectedIndex = MeterForm.GetSubMeterNo();
            if (m_frmAccountDef.cboMeterNum.Items.Count > 0)
            {
                // MeterNum is saved as this combo index, so a new record gets MeterNum 1 unless
                // the user picks another entry.
                m_frmAccountDef.cboMeterNum.SelectedIndex = 1;
            }
        }

        protected override bool CheckText()
        {
            // The base checks come first: a non-empty name and the meter-specific field checks.
            // The duplicate lookup runs only when they pass, and any existing row with the same
            // trimmed name rejects the new one.
            if (!base.CheckText())
            {
                return false;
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


        private void cboMeterKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The password box is enabled before the reset, so SetViewForm of the newly chosen
                // kind starts from an editable box.
                m_frmAccountDef.txtSysPsw.Enabled = true;
                SetFormView();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                AccountKindEntity clsAccountKind = new AccountKindEntity();

                // Validation and GetEntityFromForm run before any transaction opens, so a rejected
                // name or a parse error in a box ends here or in the outer catch with nothing
                // written.
                if (!CheckText())
                {
                    return;
                }

                clsAccountKind = GetEntityFromForm();//从界面获得账户参数实体

                //begin transaction
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();

                try
                {
                    // Both writes sit between BeginTransaction and Commit. If either throws, the
                    // error is shown, the transaction is rolled back and the form stays open for
                    // another try.
                    AccountKindEntityCtr.Insert(clsAccountKind);

                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 11);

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
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }

                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message3"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                if (MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message24"), "",
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Only an operator whose PriceRank is 1 may open the price definition. Any
                    // other rank gets a message, and the form then closes without it.
                    if (OperatorEntityCtr.CurOperator.PriceRank != 1)
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmMain", "Message1"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // The account form is hidden while the price form is shown modally, and
                        // shown again only to be closed below.
                        m_frmAccountDef.Hide();
                        PriceDefCtr PriceDef = new PriceDefCreateCtr();
                        // The new kind's id is looked up by its name, which CheckText found unused
                        // before the insert, so the lookup finds the row just committed.
                        PriceDef.AccKindId = AccountKindEntityCtr.NameToId(m_frmAccountDef.txtName.Text.Trim());
                        PriceDef.PriceDefForm.ShowDialog();//show price parameter def form
                        m_frmAccountDef.Show();
                    }
                }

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
