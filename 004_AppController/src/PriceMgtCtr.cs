using System;
using System.Data.Common;
using System.Windows.Forms;
using App.View;
using Brametia.Files;
using Brametia.DBServer;
using Bus.Public;
using Bus.Entity;

namespace App.Controller
{
    /// <summary>
    /// Controller for the price list. The tree lists the account categories; clicking one lists
    /// its prices, which can be created, replaced, modified and deleted.
    /// </summary>
    public sealed class PriceMgtCtr
    {
        #region 私有字段
        private frmPriceMgt m_frmPriceMgt;
        private IniFile m_clsIniFile;
        private DbOperate m_clsDbOperate;
        #endregion
        /// <summary>
        /// Must be set by the caller before Return is clicked, because Return closes this form too.
        /// </summary>
        public frmMain m_frmMain;

        #region 共有属性
        public frmPriceMgt PriceMgtForm { get { return m_frmPriceMgt; } }
        #endregion

        #region 构造函数
        public PriceMgtCtr()
        {
            //新建界面
            m_frmPriceMgt = new frmPriceMgt();
            //加载特效
            FormCtr.LoadSpecialEfficacy(m_frmPriceMgt);
            //配置文件对象
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            //数据库操作对象
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            this.m_frmPriceMgt.Load += new System.EventHandler(this.m_frmPriceMgt_Load);
            this.m_frmPriceMgt.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            this.m_frmPriceMgt.btnCreatePrice.Click += new System.EventHandler(this.btnCreatePrice_Click);
            this.m_frmPriceMgt.btnChangePrice.Click += new System.EventHandler(this.btnChangePrice_Click);
            this.m_frmPriceMgt.btnModifyPrice.Click += new System.EventHandler(this.btnModifyPrice_Click);
            this.m_frmPriceMgt.btnDeletePrice.Click += new System.EventHandler(this.btnDeletePrice_Click);
            this.m_frmPriceMgt.trevAccountKind.AfterSelect += new TreeViewEventHandler(this.trevAccountKind_AfterSelect);
        }
        #endregion

        #region 实用函数
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitFormView()
        {
            m_frmPriceMgt.Text = m_clsIniFile.ReadFile("frmPriceMgt", "frmPriceMgt").Trim();
            m_frmPriceMgt.btnCreatePrice.Text = m_clsIniFile.ReadFile("frmPriceMgt", "btnCreatePrice").Trim();
            m_frmPriceMgt.btnChangePrice.Text = m_clsIniFile.ReadFile("frmPriceMgt", "btnChangePrice").Trim();
            m_frmPriceMgt.btnModifyPrice.Text = m_clsIniFile.ReadFile("frmPriceMgt", "btnModifyPrice").Trim();
            m_frmPriceMgt.btnDeletePrice.Text = m_clsIniFile.ReadFile("frmPriceMgt", "btnDeletePrice").Trim();
            m_frmPriceMgt.btnReturn.Text = m_clsIniFile.ReadFile("frmPriceMgt", "btnReturn").Trim();
            m_frmPriceMgt.clmName.Text = m_clsIniFile.ReadFile("Price", "P_Name").Trim();
            m_frmPriceMgt.clmPrice.Text = m_clsIniFile.ReadFile("Price", "P_Price1").Trim();
            m_frmPriceMgt.clmAccountKind.Text = m_clsIniFile.ReadFile("AccountKind", "AK_Name").Trim();
            m_frmPriceMgt.clmEnabled.Text = m_clsIniFile.ReadFile("Price", "P_Enabled").Trim();
            m_frmPriceMgt.clmUpdateDate.Text = m_clsIniFile.ReadFile("Price", "P_UpdateDate").Trim();

            // Only rank 1 sees the editing buttons; every other rank gets a read-only list.
            bool bRank = OperatorEntityCtr.CurOperator.PriceRank == 1;
            m_frmPriceMgt.btnCreatePrice.Visible = bRank;
            m_frmPriceMgt.btnChangePrice.Visible = bRank;
            m_frmPriceMgt.btnModifyPrice.Visible = bRank;
            m_frmPriceMgt.btnDeletePrice.Visible = bRank;
        }

        /// <summary>
        /// 填充账户类别树
        /// </summary>
        private void FillTreeView()
        {
            m_frmPriceMgt.trevAccountKind.Nodes.Clear();
            using (DbDataReader dr = m_clsDbOperate.GetRecord("AccountKind", "order by AK_Id"))
            {
                while (dr.Read())
                {
                    TreeNode tnNode = m_frmPriceMgt.trevAccountKind.Nodes.Add(dr["AK_Name"].ToString().Trim());
                    tnNode.Tag = dr["AK_Id"].ToString();
                }
            }
            if (m_frmPriceMgt.trevAccountKind.Nodes.Count > 0)
            {
                m_frmPriceMgt.trevAccountKind.SelectedNode = m_frmPriceMgt.trevAccountKind.Nodes[0];
            }
        }

        /// <summary>
        /// 填充所选账户类别的价格列表
        /// </summary>
        private void FillListView()
        {
            m_frmPriceMgt.lstvPrice.Items.Clear();
            if (m_frmPriceMgt.trevAccountKind.SelectedNode == null)
            {
                return;
            }
            string sAccKindId = m_frmPriceMgt.trevAccountKind.SelectedNode.Tag.ToString();
            using (DbDataReader dr = m_clsDbOperate.GetRecord("Price", "*", "P_AccKindId", "=", sAccKindId, "order by P_Id"))
            {
                while (dr.Read())
                {
                    ListViewItem clsListItem = m_frmPriceMgt.lstvPrice.Items.Add(dr["P_Name"].ToString().Trim());
                    clsListItem.SubItems.Add(dr["P_Price1"].ToString().Trim());
                    clsListItem.SubItems.Add(m_frmPriceMgt.trevAccountKind.SelectedNode.Text);
                    clsListItem.SubItems.Add(dr["P_Enabled"].ToString().Trim());
                    clsListItem.SubItems.Add(dr["P_UpdateDate"].ToString().Trim());
                    clsListItem.ImageIndex = 0;
                    clsListItem.Tag = dr["P_Id"].ToString();
                }
            }
        }

        /// <summary>
        /// 打开价格定义窗体，关闭后刷新列表
        /// </summary>
        private void ShowPriceDef(PriceDefCtr clsDefCtr, bool bNeedPrice)
        {
            if (m_frmPriceMgt.trevAccountKind.SelectedNode == null
                || (bNeedPrice && m_frmPriceMgt.lstvPrice.SelectedItems.Count <= 0))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            clsDefCtr.AccKindId = int.Parse(m_frmPriceMgt.trevAccountKind.SelectedNode.Tag.ToString());
            if (bNeedPrice)
            {
                clsDefCtr.PriceId = int.Parse(m_frmPriceMgt.lstvPrice.SelectedItems[0].Tag.ToString());
            }
            clsDefCtr.PriceDefForm.ShowDialog();
            FillListView();
        }
        #endregion

        #region 窗体事件
        private void m_frmPriceMgt_Load(object sender, EventArgs e)
        {
            try
            {
                InitFormView();
                FillTreeView();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void trevAccountKind_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                FillListView();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnReturn_Click(object sender, EventArgs e)
        {
            m_frmPriceMgt.Close();
            m_frmMain.Close();
        }

        private void btnCreatePrice_Click(object sender, EventArgs e)
        {
            try
            {
                ShowPriceDef(new PriceDefCreateCtr(), false);
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnChangePrice_Click(object sender, EventArgs e)
        {
            try
            {
                ShowPriceDef(new PriceDefChangeCtr(), true);
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnModifyPrice_Click(object sender, EventArgs e)
        {
            try
            {
                ShowPriceDef(new PriceDefModifyCtr(), true);
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// 删除价格：仍有帐户使用的价格不能删除
        /// </summary>
        private void btnDeletePrice_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_frmPriceMgt.lstvPrice.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmPriceMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                string sPriceId = m_frmPriceMgt.lstvPrice.SelectedItems[0].Tag.ToString().Trim();
                if (m_clsDbOperate.CheckRecord("Account", "AC_PriceId", "=", sPriceId))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmPriceMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    m_clsDbOperate.DeleteRecord("Price", "P_Id", "=", sPriceId);
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception clsErr)
                {
                    DBOper.Server.Transaction.Rollback();
                    MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceMgt", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                //如果是服务器，提供差异备份的支持
                if (DBOper.IsServer == true)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                FillListView();
            }
            catch (Exception clsErr)
            {
                MessageBox.Show(clsErr.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion
    }
}
