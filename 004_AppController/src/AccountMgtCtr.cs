/*
 * Drives the account-kind management window. The constructor builds the form, opens the resource
 * INI file and a database operator, and wires the form's buttons and list click to the handlers
 * below. On load, button captions come from the INI file, the editing buttons are shown by
 * operator rank, and the list is filled from the AccountKind table with each item's Tag holding
 * its AK_Id. The create, modify, delete and card handlers read that Tag from the selected item,
 * then open a further dialog or delete the row. Create, modify and delete then reload the list.
 * Clicking a list item looks up that kind's meter id and passes the form to a meter object.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using App.View;
using Brametia.Files;
using Brametia.DBServer;
using Bus.Public;
using Bus.Card;
using Bus.Entity;
using Bus.Meter;

namespace App.Controller
{
    /// <summary>
    /// Each controller owns one frmAccountMgt instance, exposed through AccountMgtForm. The creator
    /// must also assign m_frmMain before the return button is used, because btnReturn_Click closes
    /// that form as well.
    /// </summary>
    public sealed class AccountMgtCtr
    {
        #region 私有字段
        /// <summary>
        /// The form, the resource INI file for captions and messages, and the database operator are
        /// created once in the constructor and used by every handler.
        /// </summary>
        private frmAccountMgt m_frmAccountMgt;
        private IniFile m_clsIniFile;
        private DbOperate m_clsDbOperate;
        #endregion
        /// <summary>
        /// Set from outside and used only by btnReturn_Click.
        /// </summary>
        public frmMain m_frmMain;

        #region 共有属性
        public frmAccountMgt AccountMgtForm { get { return m_frmAccountMgt; } }
        #endregion

        #region 构造函数
        /// <summary>
        /// m_clsDbOperate is built by ServerFactory.CreateB from the shared DBOper.Server, so the
        /// queries here go through that same server object. This includes the transaction begun in
        /// btnDeleteAccount_Click.
        /// </summary>
        public AccountMgtCtr()
        {
            //新建界面
            m_frmAccountMgt = new frmAccountMgt();      
            //加载特效
            FormCtr.LoadSpecialEfficacy(m_frmAccountMgt);
            //配置文件对象
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            //数据库操作对象           
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            // Handlers are attached once, here, so each new controller has its own form and its
            // own handler set.
            this.m_frmAccountMgt.Load += new System.EventHandler(this.m_frmAccountMgt_Load);
            this.m_frmAccountMgt.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            this.m_frmAccountMgt.btnCreateAccount.Click += new System.EventHandler(this.btnCreateAccount_Click);
            this.m_frmAccountMgt.btnModifyAccount.Click += new System.EventHandler(this.btnModifyAccount_Click);
            this.m_frmAccountMgt.btnDeleteAccount.Click += new System.EventHandler(this.btnDeleteAccount_Click);
            this.m_frmAccountMgt.btnCardMgt.Click += new System.EventHandler(this.btnCardMgt_Click);
            this.m_frmAccountMgt.lstvAccount.Click += new System.EventHandler(this.lstvAccount_Click);
            this.m_frmAccountMgt.btnReadCard.Click += new System.EventHandler(this.btnReadCard_Click);
        }
        #endregion

        #region 实用函数
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitFormView()
        {
            // Each caption is looked up in the frmAccountMgt section of the resource file, under
            // the button's own name, and trimmed.
            m_frmAccountMgt.btnCreateAccount.Text
                = m_clsIniFile.ReadFile("frmAccountMgt", "btnCreateAccount").Trim();
            m_frmAccountMgt.btnModifyAccount.Text
                = m_clsIniFile.ReadFile("frmAccountMgt", "btnModifyAccount").Trim();
            m_frmAccountMgt.btnDeleteAccount.Text
                = m_clsIniFile.ReadFile("frmAccountMgt", "btnDeleteAccount").Trim();
            m_frmAccountMgt.btnCardMgt.Text
                = m_clsIniFile.ReadFile("frmAccountMgt", "btnCardMgt").Trim();
            m_frmAccountMgt.btnReadCard.Text
                = m_clsIniFile.ReadFile("frmAccountMgt", "btnReadCard").Trim();
            m_frmAccountMgt.btnReturn.Text
                = m_clsIniFile.ReadFile("frmAccountMgt", "btnReturn").Trim();                            

            // The read-card button is hidden whatever the rank, so btnReadCard_Click runs only if
            // something else makes the button visible.
            m_frmAccountMgt.btnReadCard.Visible = false;
            // Only an operator whose AccountRank is 1 sees the create, modify, delete and card
            // buttons. Any other value hides all four.
            if (OperatorEntityCtr.CurOperator.AccountRank == 1)
            {
                m_frmAccountMgt.btnCreateAccount.Visible = true;
                m_frmAccountMgt.btnModifyAccount.Visible = true;
                m_frmAccountMgt.btnDeleteAccount.Visible = true;
                m_frmAccountMgt.btnCardMgt.Visible = true;
            }
            else
            {
                m_frmAccountMgt.btnCreateAccount.Visible = false;
                m_frmAccountMgt.btnModifyAccount.Visible = false;
                m_frmAccountMgt.btnDeleteAccount.Visible = false;
                m_frmAccountMgt.btnCardMgt.Visible = false;
                return;
            }
        }

        /// <summary>
        /// 填充账户类别列表
        /// </summary>
        private void FillListView()
        {
            // Clearing first lets this method be called again after each create, modify or delete
            // without duplicating rows.
            m_frmAccountMgt.lstvAccount.Items.Clear();
            // Rows are read in AK_Id order. The using block disposes the reader even if adding an
            // item throws part-way.
            using(DbDataReader dr = m_clsDbOperate.GetRecord(
                "AccountKind", "order by AK_Id"))
            {
                while (dr.Read() == true)
                {
                    ListViewItem clsListItem = new ListViewItem();
                    // Items.Add returns the item it placed in the list, and that item replaces the
                    // one just constructed, so ImageIndex and Tag are set on the visible row.
                    clsListItem = m_frmAccountMgt.lstvAccount.Items.Add(
                        dr["AK_Name"].ToString().Trim());
                    clsListItem.ImageIndex = 0;
                    // Tag carries AK_Id as a string, which the other handlers turn back into a
                    // number with int.Parse. For example, a Tag of "3" gives kind id 3.
                    clsListItem.Tag = dr["AK_Id"].ToString();
                }
            }
        }
        #endregion

        #region 窗体事件
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void m_frmAccountMgt_Load(object sender, EventArgs e)
        {
            // A failure reading captions or querying the table is shown in a message box. The
            // window still opens, possibly with an empty or partly filled list.
            try
            {
                InitFormView();
                FillListView();            
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// 窗体退出
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnReturn_Click(object sender, EventArgs e)
        {
            // Closing m_frmMain as well means this return button ends the main window too, not
            // only this one.
            m_frmAccountMgt.Close();
            m_frmMain.Close();
        }        

        /// <summary>
        /// 创建账户
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnCreateAccount_Click(object sender, EventArgs e)
        {
            try
            {
                // The create controller is held through its AccountDefCtr base. ShowDialog blocks
                // until the definition dialog closes, and the list is then reloaded whether or not
                // anything was saved.
                AccountDefCtr clsDefCtr = new AccountDefCreateCtr();
                clsDefCtr.AccountKindDef.ShowDialog();
                FillListView();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }
        } 

        /// <summary>
        /// 修改账户
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnModifyAccount_Click(object sender, EventArgs e)
        {
            try
            {
                // Modify, delete, card and read-card all stop with the same Message1 prompt when
                // no list item is selected.
                if (m_frmAccountMgt.lstvAccount.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile(
                            "frmAccountMgt", "Message1")
                           , ""
                           , MessageBoxButtons.OK
                           , MessageBoxIcon.Asterisk);
                    return;
                }
                AccountDefCtr clsDefCtr = new AccountDefModifyCtr();
                // Only the first selected item is used. AccKindId is set before ShowDialog so the
                // modify dialog opens on that kind.
                clsDefCtr.AccKindId = int.Parse(
                    m_frmAccountMgt.lstvAccount.SelectedItems[0].Tag.ToString().Trim());
                clsDefCtr.AccountKindDef.ShowDialog();
                FillListView();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// 删除账户
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnDeleteAccount_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_frmAccountMgt.lstvAccount.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile(
                            "frmAccountMgt", "Message1")
                             , ""
                             , MessageBoxButtons.OK
                             , MessageBoxIcon.Asterisk);
                    return;
                }
                int AccId = int.Parse(
                    m_frmAccountMgt.lstvAccount.SelectedItems[0].Tag.ToString().Trim());
                // A kind that any Price row still refers to through P_AccKindId is refused with
                // Message5, and nothing is deleted.
                if (m_clsDbOperate.CheckRecord("Price", "P_AccKindId", "=", AccId.ToString().Trim()) == true)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountMgt", "Message5")
                        , ""
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Asterisk);
                    return;
                }
                // The transaction is begun on DBOper.Server's connection and stored in its
                // Transaction property before the delete and the operator log insert.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    m_clsDbOperate.DeleteRecord("AccountKind", "AK_Id", "=", AccId.ToString().Trim());
                    //保存操作日志
                    OperatorEntityCtr.Insert(
                       OperatorEntityCtr.CurOperator.Id,
                        (int)enuOperaCodeString.DelAccKind);
                    // Commit runs only after both the delete and the log insert have returned.
                    // Message6 is shown only after the commit.
                    DBOper.Server.Transaction.Commit();
                    MessageBox.Show(m_clsIniFile.ReadFile("frmAccountMgt", "Message6")
                       , ""
                       , MessageBoxButtons.OK
                       , MessageBoxIcon.Asterisk);


                }
                catch (Exception clsErr)
                {
                    MessageBox.Show(
                       clsErr.Message
                        , ""
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Hand);
                    // After the error message the delete is rolled back. The return skips the
                    // backup and the list refresh, so the kind stays listed.
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                //如果是服务器，提供差异备份的支持
                if (DBOper.IsServer == true)
                {
                    // The differential backup runs only when DBOper.IsServer is true, and only
                    // after a committed delete. If the backup throws, the outer handler shows the
                    // error and the list is not refreshed, even though the row is already gone.
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }

                FillListView();

            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// 管理卡片
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnCardMgt_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_frmAccountMgt.lstvAccount.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile(
                            "frmAccountMgt", "Message1")
                             , ""
                             , MessageBoxButtons.OK
                             , MessageBoxIcon.Asterisk);
                    return;
                }
                // The card dialog receives the selected kind id before it is shown. Unlike create
                // and modify, the list is not reloaded afterwards.
                CardDefCtr clsDefCtr = new CardDefCtr();
                clsDefCtr.AccKindId = int.Parse(
                    m_frmAccountMgt.lstvAccount.SelectedItems[0].Tag.ToString().Trim());
                clsDefCtr.CardDefForm.ShowDialog();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// 读卡信息
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void btnReadCard_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_frmAccountMgt.lstvAccount.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile(
                        "frmAccountMgt", "Message1")
                         , ""
                         , MessageBoxButtons.OK
                         , MessageBoxIcon.Asterisk);
                    return;
                }
                // The selection check applies here too, but the selected kind id is not passed to
                // the query dialog.
                CardQueryCtr clsQueryCtr = new CardQueryCtr();
                clsQueryCtr.CardQueryForm.ShowDialog();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(
                    clsErr.Message
                    , ""
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// 点击账户类别列表
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void lstvAccount_Click(object sender, EventArgs e)
        {
            // The first selected item's AK_Id keys the lookup of AK_MeterId in AccountKind. The
            // text returned is parsed to an int before the meter object is built.
            int AccId = int.Parse(
                  m_frmAccountMgt.lstvAccount.SelectedItems[0].Tag.ToString().Trim());
            int MeterId = int.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", 
                "AK_MeterId", 
                "AK_Id",
                "=", 
                AccId.ToString(),
                "-1"));
            // The meter object built for that id receives this form through SetViewForm. How the
            // form changes is therefore decided by the meter object, not by this controller.
            Meter_Base meter = MeterFactoty.Create(MeterId);
            meter.SetViewForm(m_frmAccountMgt);
        }
        #endregion
    }
}
