/*
 * Drives the operator form for viewing and editing the existing operator selected by OperId, which
 * must be set before the form loads. On load it reads that operator's row into the form, builds
 * the area tree and selects the stored login kind. On OK it validates the input and lets the name
 * stay unchanged but not take another operator's name. It then updates the row, rewrites the area
 * rows and logs the action in one transaction, backs up when running as server and closes the
 * form.
 */
using System;
using Bus.Entity;
using Brametia.Files;
using Bus.Public;
using System.Data.Common;
using System.Windows.Forms;

namespace App.Controller
{
    /// <summary>
    /// 功能描述：操作员定义查看修改控制类
    /// </summary>
    public sealed class OperDefModifyCtr : OperatorDefCtr
    {
        /// <summary>
        /// 重写实现设置窗体相关显示视图方法 
        /// </summary>
        protected override void SetFormView()
        {
            OperDefModifyCtr clsOperDefModifyCtr = new OperDefModifyCtr();

            //填充详细记录
            //根据操作员Id查找相应操作员记录.
            int iLoginKind = 0;
            // Looks up the row for m_iOperId; if none is found the method returns before the area
            // tree and login kinds are filled, leaving an empty form.
            using (DbDataReader DbReader = this.m_clsDbOperate.GetRecord("Operator", "*", "O_Id", "=", this.m_iOperId.ToString(), "order by O_Id"))
            {
                if (!DbReader.Read())
                {
                    return;
                }
                this.m_frmOperDef.txtId.Text = DbReader["O_Id"].ToString().Trim();
                this.m_frmOperDef.txtName.Text = DbReader["O_Name"].ToString().Trim();
                this.m_frmOperDef.txtPassword.Text = DbReader["O_Password"].ToString().Trim();

                // Each permission column must hold an int, and only 1 checks its box, so a value
                // such as 2 leaves it clear; a null column fails the cast and the Load handler
                // reports it.
                this.m_frmOperDef.chkMeterMgt.Checked = (int)DbReader["O_MeterRank"] == 1 ? true : false;
                this.m_frmOperDef.chkAccount.Checked = (int)DbReader["O_AccountRank"] == 1 ? true : false;
                this.m_frmOperDef.chkSetCard.Checked = (int)DbReader["O_SetCard"] == 1 ? true : false;
                this.m_frmOperDef.chkClearCard.Checked = (int)DbReader["O_ClearCard"] == 1 ? true : false;
                this.m_frmOperDef.chkPrice.Checked = (int)DbReader["O_PriceRank"] == 1 ? true : false;
                this.m_frmOperDef.chkArea.Checked = (int)DbReader["O_AreaRank"] == 1 ? true : false;
                this.m_frmOperDef.chkUser.Checked = (int)DbReader["O_UserRank"] == 1 ? true : false;
                this.m_frmOperDef.chkModifyCharge.Checked = (int)DbReader["O_ModifyCharge"] == 1 ? true : false;
                this.m_frmOperDef.chkChangeCard.Checked = (int)DbReader["O_ChangeCard"] == 1 ? true : false;
                this.m_frmOperDef.chkChangeMeter.Checked = (int)DbReader["O_ChangeMeter"] == 1 ? true : false;
                this.m_frmOperDef.chkDestroyed.Checked = (int)DbReader["O_Destroyed"] == 1 ? true : false;
                this.m_frmOperDef.chkPriceType.Checked = (int)DbReader["O_PriceType"] == 1 ? true : false;
                this.m_frmOperDef.chkFreeCharge.Checked = (int)DbReader["O_FreeCharge"] == 1 ? true : false;
                this.m_frmOperDef.chkOperatorRank.Checked = (int)DbReader["O_OperatorRank"] == 1 ? true : false;
                this.m_frmOperDef.chkUserCtr.Checked = (int)DbReader["O_UserCtr"] == 1 ? true : false;
                this.m_frmOperDef.chkChangeUser.Checked = (int)DbReader["O_ChangeUser"] == 1 ? true : false;

                // Kept in a local because the login-kind items are only added after the tree is
                // built below.
                iLoginKind = (int)DbReader["O_LoginKind"];
                this.m_sOperName = this.m_frmOperDef.txtName.Text.Trim();
            }
            //建立区域权限树
            base.SetFormView();

            //判读读卡器类型
            int iReaderKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName
                            , "ReaderKind", this.m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

            // With these readers the stored O_LoginKind becomes the selected index, so only 0, 1
            // or 2 are valid and any other value throws when assigned. Other readers always show
            // the first login kind, so saving from such a machine writes LoginKind 0 whatever was
            // stored.
            if (iReaderKind == (int)EmBusReaderKind.单用户单密钥
                || iReaderKind == (int)EmBusReaderKind.超宝读卡器)
            {
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind1").Trim());
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind2").Trim());
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind3").Trim());
                this.m_frmOperDef.cboLoginKind.SelectedIndex = iLoginKind;
            }
            else
            {
                this.m_frmOperDef.cboLoginKind.Items.Add(this.m_clsIniFile.ReadFile("frmOperDef", "LoginKind1").Trim());
                this.m_frmOperDef.cboLoginKind.SelectedIndex = 0;
            }
            // The login kind can be changed only when the loaded record lacks operator-rank
            // permission; this reflects the box at load time and is not re-evaluated here when the
            // box is clicked.
            this.m_frmOperDef.cboLoginKind.Enabled = !this.m_frmOperDef.chkOperatorRank.Checked;
        }

        /// <summary>
        /// 实现初始化窗体的相关视图方法 
        /// </summary>
        protected override void InitFormView()
        {
            base.InitFormView();
            this.m_frmOperDef.lblTitle.Text = this.m_clsIniFile.ReadFile("frmOperDef", "frmOperDefModify");
        }

        /// <summary>
        /// 响应检查文本框中输入是否合理方法
        /// </summary>
        /// <returns>结果集为真则通过检查，否则反之</returns>
        protected override bool CheckText()
        {
            if (!base.CheckText())
            {
                return false;
            }

            // Keeping the operator's current name is always allowed. For example, saving operator
            // 5 under its stored name skips the duplicate check, which would otherwise find
            // operator 5's own row.
            if (this.m_frmOperDef.txtName.Text.Trim() == this.m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", this.m_frmOperDef.txtId.Text.ToString(), ""))
            {
                return true;
            }

            // A changed name is rejected if any operator already has it.
            if (this.m_clsDbOperate.CheckRecord("Operator", "O_Name", "=", this.m_clsDbOperate.ToDbString(this.m_frmOperDef.txtName.Text.Trim())))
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
                // Captions are set before the record is loaded; a failure in either step is shown
                // in a message box.
                this.InitFormView();
            this.SetFormView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 实现更新保存操作员方法.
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
                    // The update, the area rows and the action log share one transaction on
                    // DBOper.Server, and any exception rolls all of them back.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                    //更新操作员表，插入操作日志
                    OperatorEntityCtr.Update(clsOperatorEntity);

                    //插入权限记录
                    this.SetAreaRank(this.m_frmOperDef.trevArea.SelectedNode);

                    // The log entry names the logged-in operator as the one who made the change.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)EmBusActionKind.修改操作员);
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The form stays open after a rollback so the edit can be retried.
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                // The backup runs only as server and only after the commit; a backup failure is
                // reported by the outer handler while the update stays saved.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmOperDef", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.m_frmOperDef.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
    }
}
