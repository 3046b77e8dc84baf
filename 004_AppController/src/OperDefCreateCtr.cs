/*
 * Drives the operator form when a new operator is added. On load it fills captions from the ini
 * file, proposes the next id, clears every permission box, builds the area tree through the base
 * class and offers login kinds that depend on the configured card reader. On OK it validates the
 * input and rejects a name that already exists. It then writes the operator, its area rows and an
 * action log entry inside one transaction on the shared DBOper.Server connection, runs an optional
 * backup and closes the form.
 */
using System;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using System.Windows.Forms;

namespace App.Controller
{
    /// <summary>
    /// 功能描述：操作员定义创建控制类
    /// </summary>
    public sealed class OperDefCreateCtr : OperatorDefCtr
    {
        /// <summary>
        /// %实现初始化窗体的相关视图方法 
        /// </summary>
        protected override void InitFormView()
        {
            base.InitFormView();
            // Only the title differs from the modify form; every other caption comes from the base
            // call above.
            this.m_frmOperDef.lblTitle.Text = this.m_clsIniFile.ReadFile("frmOperDef", "frmOperDefCreate");
        }

        /// <summary>
        /// %实现设置窗体相关显示视图方法 
        /// </summary>
        protected override void SetFormView()
        {
            // Proposes one above the largest O_Id; for example, a largest id of 7 gives 8.
            this.m_frmOperDef.txtId.Text = (this.m_clsDbOperate.GetMaxValue("Operator", "O_Id", 0) + 1).ToString();
            this.m_frmOperDef.txtName.Text = "";
            this.m_frmOperDef.txtPassword.Text = "";
            this.m_frmOperDef.chkMeterMgt.Checked = false;
            this.m_frmOperDef.chkAccount.Checked = false;
            this.m_frmOperDef.chkSetCard.Checked = false;
            this.m_frmOperDef.chkClearCard.Checked = false;
            this.m_frmOperDef.chkPrice.Checked = false;
            this.m_frmOperDef.chkArea.Checked = false;
            this.m_frmOperDef.chkUser.Checked = false;
            this.m_frmOperDef.chkModifyCharge.Checked = false;
            this.m_frmOperDef.chkChangeCard.Checked = false;
            this.m_frmOperDef.chkChangeMeter.Checked = false;
            this.m_frmOperDef.chkDestroyed.Checked = false;
            this.m_frmOperDef.chkPriceType.Checked = false;
            this.m_frmOperDef.chkFreeCharge.Checked = false;
            this.m_frmOperDef.chkOperatorRank.Checked = false;
            this.m_frmOperDef.chkUserCtr.Checked = false;
            this.m_frmOperDef.chkChangeUser.Checked = false;

            // Runs after txtId is set because the area tree looks up Area_Operator rows for the id
            // in txtId; a fresh id with no such rows leaves every area checked.
            base.SetFormView();

            //判读读卡器类型
            int iReaderKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName
                        , "ReaderKind", this.m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

            // Only these two reader kinds get all three login kinds, and any other reader offers
            // just the first. The reader kind goes through int.Parse, so a non-numeric setting
            // throws and the Load handler reports it.
            if (iReaderKind == (int)EmBusReaderKind.单用户单密钥
                || iReaderKind == (int)EmBusReaderKind.超宝读卡器)

            {
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind1").Trim());
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind2").Trim());
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind3").Trim());
            }
            else
            {
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind1").Trim());
            }

            if (this.m_frmOperDef.cboLoginKind.Items.Count > 0)
            {
                this.m_frmOperDef.cboLoginKind.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 重写检查文本框中输入是否合理方法
        /// </summary>
        /// <returns>结果集为真则通过检查，否则反之</returns>
        protected override bool CheckText()
        {
            if (!base.CheckText())
            {
                return false;
            }

            // Base checks run first, so an empty field is reported before the database is queried;
            // after that, any existing operator with the same trimmed name blocks creation.
            if (this.m_clsDbOperate.CheckRecord("Operator", "O_Name", "="
                , this.m_clsDbOperate.ToDbString(this.m_frmOperDef.txtName.Text.Trim())))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmOperDef", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 实现加载窗体方法.
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected override void m_frmOperDef_Load(object sender, EventArgs e)
        {
            try
            {
                // Captions are applied before data. An exception from either step, such as an
                // empty Area table or a bad reader setting, is shown and leaves the form partly
                // filled.
                this.InitFormView();
                this.SetFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }          
        }

        /// <summary>
        /// 实现创建保存操作员方法.
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                OperatorEntity clsOperatorEntity = new OperatorEntity();
                //检查表单输入
                if (!this.CheckText())
                {
                    return;
                }
 
                //获取实体
                clsOperatorEntity = this.GetEntityFromForm();
                try
                {
                    // Begins a transaction on the shared connection and stores it on
                    // DBOper.Server; the writes below are committed together at the end, or rolled
                    // back if any of them throws.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                    //插入操作员表，插入操作日志
                    OperatorEntityCtr.Insert(clsOperatorEntity);
                    
                    //插入权限记录
                    this.SetAreaRank(this.m_frmOperDef.trevArea.SelectedNode);

                    // The log entry records the logged-in operator as the actor, not the newly
                    // created one.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)EmBusActionKind.创建操作员);
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the error is shown, the transaction is rolled back and the form
                    // stays open so the user can retry.
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                // The differential backup runs only after the commit. If it throws, the outer
                // handler shows the error and the form stays open even though the operator is
                // already saved.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmOperDef", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.m_frmOperDef.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
