/*
 * Runs a sales-management window that lists customer records by area and opens the per-customer
 * sales dialogs. The constructor builds the form, opens the caption resource file and a database
 * handle, and wires the form's events to the handlers here. Nothing is loaded until the form's
 * Load event, which sets captions and permission-based button visibility, fills the search-field
 * box and builds the area tree. Selecting a tree node fills the user list, and most action
 * handlers read the chosen user's id back from the list item's Tag before opening a modal dialog
 * through a SellDefCtr reference. The current operator in OperatorEntityCtr.CurOperator decides
 * which buttons appear, through its permission flags, and which areas are reachable, through its
 * rows in Area_Operator.
 */
using App.View;
using Bus.Entity;
using Bus.Public;
using Brametia.DBServer;
using Brametia.Files;
using System;
using System.Collections;
using System.Data.Common;
using System.Windows.Forms;

namespace App.Controller
{
    public class SellMgtCtr
    {
        /// <summary>
        /// The managed form, created once in the constructor and exposed through SellMgtForm; every
        /// handler works on its controls.
        /// </summary>
        private frmSellMgt m_frmSellMgt;

        //
        // 档案操作  数据服务器 
        //
        private IniFile m_clsIniFile;
        /// <summary>
        /// Database handle used by the list, tree, search and status lookups; it is assigned only
        /// in the constructor, so one instance serves all queries for this controller.
        /// </summary>
        private DbOperate m_clsDbOperate;

        /// <summary>
        /// Main window, assigned by whoever creates this controller; btnReturn_Click closes it, so
        /// it must be set before the return button is used.
        /// </summary>
        public frmMain m_frmMain;
        /// <summary>
        /// Lets the owner show the form; the constructor has already attached the handlers, so the
        /// form works as soon as it is shown.
        /// </summary>
        public frmSellMgt SellMgtForm
        {
            get { return m_frmSellMgt; }
        }
        public SellMgtCtr()
        {
            // The form is created first because LoadSpecialEfficacy and all of the event wiring
            // below need it.
            m_frmSellMgt = new frmSellMgt();
            // 加载用户权限指定的部件
            FormCtr.LoadSpecialEfficacy(m_frmSellMgt);

            //
            // 档案操作  数据服务器 
            //
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            // The resource file, found in the application directory under FileOper.ResFileName,
            // supplies every caption and message text shown by this class.
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            #region  注册事件函数
            // Data loading is deferred to the Load handler, so captions, tree and list are filled
            // when the form is first shown, not at construction.
            this.m_frmSellMgt.Load += new System.EventHandler(this.m_frmSellMgt_Load);
            this.m_frmSellMgt.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            //用户查询
            this.m_frmSellMgt.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);

            // trevArea_AfterSelect takes plain EventArgs; delegate parameter variance lets it bind
            // to TreeViewEventHandler, and it also lets the destroy handlers call it directly to
            // refresh the list.
            this.m_frmSellMgt.trevArea.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trevArea_AfterSelect);
            // Changing the search field reloads the selected area's list instead of running a
            // search.
            this.m_frmSellMgt.cboField.SelectedIndexChanged += new System.EventHandler(this.cboField_SelectedIndexChanged);
            this.m_frmSellMgt.btnAccount.Click += new System.EventHandler(this.btnAccount_Click);
            this.m_frmSellMgt.btnCharge.Click += new System.EventHandler(this.btnCharge_Click);
            this.m_frmSellMgt.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            this.m_frmSellMgt.btnChangeMeter.Click += new System.EventHandler(this.btnChangeMeter_Click);
            this.m_frmSellMgt.btnChangeCard.Click += new System.EventHandler(this.btnChangeCard_Click);
            this.m_frmSellMgt.btnBill.Click += new System.EventHandler(this.btnBill_Click);
            this.m_frmSellMgt.lstvUser.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvUser_ColumnClick);
            this.m_frmSellMgt.btnFreeCharge.Click += new System.EventHandler(this.btnFreeCharge_Click);
            this.m_frmSellMgt.btnBillDesign.Click += new System.EventHandler(this.btnBillDesign_Click);
            this.m_frmSellMgt.btnUserDestroyed.Click += new System.EventHandler(this.btnUserDestroyed_Click);
            this.m_frmSellMgt.btnCardDestroyed.Click += new System.EventHandler(this.btnCardDestroyed_Click);
            // Activating an item goes to the account handler, including its selection and
            // permission checks.
            this.m_frmSellMgt.lstvUser.ItemActivate += new System.EventHandler(this.lstvUser_ItemActivate);
            #endregion
        }
        #region 本类使用的方法
        //
        //初始化界面信息
        //
        private void InitFormView()
        {
            // Only the window title read passes a fallback text; the other captions use the
            // two-argument ReadFile call.
            this.m_frmSellMgt.Text = m_clsIniFile.ReadFile("frmSellMgt", "frmSellMgt", "Load error!").Trim();

            this.m_frmSellMgt.btnAccount.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnAccount").Trim();
            this.m_frmSellMgt.btnCharge.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnCharge").Trim();
            this.m_frmSellMgt.btnUserDestroyed.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnUserDestroyed").Trim();
            this.m_frmSellMgt.btnCardDestroyed.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnCardDestroyed").Trim();
            this.m_frmSellMgt.btnDestroyed.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnDestroyed").Trim();
            this.m_frmSellMgt.btnAdvanced.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnAdvanced").Trim();
            this.m_frmSellMgt.btnReturn.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnReturn").Trim();

            this.m_frmSellMgt.lblField.Text = m_clsIniFile.ReadFile("frmSellMgt", "lblField").Trim();
            this.m_frmSellMgt.lblValue.Text = m_clsIniFile.ReadFile("frmSellMgt", "lblValue").Trim();
            // Column captions come from the UserInfo section, keyed by database column name.
            this.m_frmSellMgt.clmName.Text = m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim();
            this.m_frmSellMgt.clmID.Text = m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();
            this.m_frmSellMgt.clmPhone.Text = m_clsIniFile.ReadFile("UserInfo", "U_Phone").Trim();
            this.m_frmSellMgt.clmAddress.Text = m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
            this.m_frmSellMgt.clmStatus.Text = m_clsIniFile.ReadFile("UserInfo", "U_Status").Trim();
            this.m_frmSellMgt.clmUpdateDate.Text = m_clsIniFile.ReadFile("UserInfo", "U_UpdateDate").Trim();
            this.m_frmSellMgt.clmPaperwork.Text = m_clsIniFile.ReadFile("UserInfo", "U_Paperwork").Trim();

            //
            //权限处理
            //
            this.m_frmSellMgt.btnModify.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnModify").Trim();
            this.m_frmSellMgt.btnChangeCard.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnChangeCard").Trim();
            this.m_frmSellMgt.btnChangeMeter.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnChangeMeter").Trim();
            this.m_frmSellMgt.btnBill.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnBill").Trim();
            this.m_frmSellMgt.btnBillDesign.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnBillDesign").Trim();
            this.m_frmSellMgt.btnFreeCharge.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnFreeCharge").Trim();
            this.m_frmSellMgt.btnQuery.Text = m_clsIniFile.ReadFile("frmSellMgt", "btnQuery").Trim();

            // A permission flag must be exactly 1 to show its buttons, and any other value hides
            // them. ModifyCharge alone controls three buttons: account, charge and modify.
            if (OperatorEntityCtr.CurOperator.ModifyCharge == 1)
                this.m_frmSellMgt.btnAccount.Visible = true;
            else
                this.m_frmSellMgt.btnAccount.Visible = false;

            if (OperatorEntityCtr.CurOperator.ModifyCharge == 1)
                this.m_frmSellMgt.btnCharge.Visible = true;
            else
                this.m_frmSellMgt.btnCharge.Visible = false;

            if (OperatorEntityCtr.CurOperator.ModifyCharge == 1)
                this.m_frmSellMgt.btnModify.Visible = true;
            else
                this.m_frmSellMgt.btnModify.Visible = false;

            // btnDestroyed follows the Destroyed flag; this method does not set the visibility of
            // the user-destroy and card-destroy buttons.
            if (OperatorEntityCtr.CurOperator.Destroyed == 1)
                this.m_frmSellMgt.btnDestroyed.Visible = true;
            else
                this.m_frmSellMgt.btnDestroyed.Visible = false;

            if (OperatorEntityCtr.CurOperator.ChangeCard == 1)
                this.m_frmSellMgt.btnChangeCard.Visible = true;
            else
                this.m_frmSellMgt.btnChangeCard.Visible = false;

            if (OperatorEntityCtr.CurOperator.ChangeMeter == 1)
                this.m_frmSellMgt.btnChangeMeter.Visible = true;
            else
                this.m_frmSellMgt.btnChangeMeter.Visible = false;

            if (OperatorEntityCtr.CurOperator.FreeCharge == 1)
                this.m_frmSellMgt.btnFreeCharge.Visible = true;
            else
                this.m_frmSellMgt.btnFreeCharge.Visible = false;

            // UserCtr gates the bill query and the bill design buttons together.
            if (OperatorEntityCtr.CurOperator.UserCtr == 1)
            {
                this.m_frmSellMgt.btnBill.Visible = true;
                this.m_frmSellMgt.btnBillDesign.Visible = true;
            }
            else
            {
                this.m_frmSellMgt.btnBill.Visible = false;
                this.m_frmSellMgt.btnBillDesign.Visible = false;
            }
        }
        private void SetFormView()
        {
            // Item order matters: btnQuery_Click maps index 0 to U_Id, 1 to U_Name, 2 to U_Address
            // and 3 to U_Paperwork, so an added option needs a matching branch there at the same
            // position.
            m_frmSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt", "FindByUserId").Trim());
            m_frmSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt", "FindByName").Trim());
            m_frmSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt", "FindByAddress").Trim());
            m_frmSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt", "FindByPaperwork").Trim());
            // Setting the index raises SelectedIndexChanged and so runs FillListView. During Load
            // this happens before FillTreeView, and the null-node check there lets it return
            // without a query when no node is selected.
            m_frmSellMgt.cboField.SelectedIndex = 0;
        }
        //
        //填充列表框
        //
        private void FillListView()
        {
            // Clearing the items and resetting Sorting to None means the next header click always
            // starts with ascending order.
            m_frmSellMgt.lstvUser.Items.Clear();
            m_frmSellMgt.lstvUser.Sorting = System.Windows.Forms.SortOrder.None;
            if (m_frmSellMgt.trevArea.SelectedNode == null)
                return;
            // Node tags hold the integer area id set in FillTreeView; ToString and int.Parse turn
            // it back into that id.
            int iAreaId = int.Parse(m_frmSellMgt.trevArea.SelectedNode.Tag.ToString());

            string[] sField = { "*" };
            string[] sTable = { "UserInfo", "Area", "UserKind" };
            // The link, compare, criterion and logic arrays line up by position and read as
            // U_AreaId = A_Id and U_Status = UK_Id and U_Status in (1,2,5) and A_Id = selected
            // area, ordered by U_Id. Only users of the selected area itself are listed, not users
            // of its child areas.
            string[] sLinkField = { "U_AreaId", "U_Status", "U_Status", "A_Id" };
            string[] sCriField = { "A_Id", "UK_Id", "(1,2,5)", iAreaId.ToString().Trim() };
            string[] sCriLogic = { "and", "and", "and", "" };
            string[] sCriCmp = { "=", "=", " in ", "=" };
            string sOperate = "order by U_Id";

            DbDataReader UserReader = m_clsDbOperate.GetRecord(sTable, sField,
                                    sLinkField, sCriCmp, sCriField, sCriLogic, sOperate);
            try
            {
                while (UserReader.Read())
                {
                    ListViewItem LstItem = new ListViewItem();

                    // Items.Add returns the added item, which replaces the empty ListViewItem made
                    // above. The sub-items follow in the order name, address, user kind name,
                    // paperwork, phone, update date, and reordering them changes what each column
                    // shows.
                    LstItem = m_frmSellMgt.lstvUser.Items.Add(UserReader["U_Id"].ToString().Trim());
                    LstItem.ImageIndex = 0;
                    // Tag keeps the untrimmed U_Id; the action handlers trim it and use int.Parse,
                    // so an id that is not an integer fails there and not here.
                    LstItem.Tag = UserReader["U_Id"].ToString();
                    LstItem.SubItems.Add(UserReader["U_Name"].ToString().Trim());
                    LstItem.SubItems.Add(UserReader["U_Address"].ToString().Trim());
                    LstItem.SubItems.Add(UserReader["UK_Name"].ToString().Trim());
                    LstItem.SubItems.Add(UserReader["U_Paperwork"].ToString().Trim());
                    LstItem.SubItems.Add(UserReader["U_Phone"].ToString().Trim());
                    LstItem.SubItems.Add(UserReader["U_UpdateDate"].ToString().Trim());
                }
            }
            finally
            {
                // The reader is disposed even when reading throws; the exception still goes on to
                // the calling handler's catch.
                if (UserReader != null)
                    ((IDisposable)UserReader).Dispose();
            }
        }
        //
        //填充树型框
        //
        private void FillTreeView()
        {
            m_frmSellMgt.trevArea.Nodes.Clear();
            AreaEntity clsAreaEntity;
            ArrayList AreaList = new ArrayList();
            // All Area rows are read into AreaEntity objects. The (int) casts unbox the column
            // values, so A_Id and A_Parent must come back as Int32, or an InvalidCastException is
            // thrown.
            using (DbDataReader OptrReader = m_clsDbOperate.GetRecord("Area",
                                                                "A_Id"))
            {
                while (OptrReader.Read())
                {
                    clsAreaEntity = new AreaEntity();
                    clsAreaEntity.Id = (int)OptrReader["A_Id"];
                    clsAreaEntity.Name = OptrReader["A_Name"].ToString().Trim();
                    clsAreaEntity.Parent = (int)OptrReader["A_Parent"];
                    AreaList.Add(clsAreaEntity);
                }
            }
            // The first row read becomes the root. With no Area rows, indexing throws
            // ArgumentOutOfRangeException, which the Load handler shows in a message box. The root
            // is added without the Area_Operator check that is applied to its descendants.
            clsAreaEntity = (AreaEntity)AreaList[0];
            {
                TreeNode tnParent = new TreeNode(clsAreaEntity.Name);
                tnParent.Tag = clsAreaEntity.Id;
                AddChildren(tnParent, clsAreaEntity, AreaList);
                m_frmSellMgt.trevArea.Nodes.Add(tnParent);
                tnParent.ExpandAll();
                // Selecting the root raises AfterSelect, which fills the user list for the root
                // area.
                m_frmSellMgt.trevArea.SelectedNode = tnParent;
            }
        }
        //
        //填充树型子树
        //
        private void AddChildren(TreeNode tnParent, AreaEntity clsAreaEntity, ArrayList AreaList)
        {
            // The loop starts at 1 because index 0 is the root. Each call scans the whole list for
            // entries whose Parent equals the current Id, so the tree is built depth-first with
            // one full scan per added node.
            for (int i = 1; i < AreaList.Count; i++)
            {
                AreaEntity clsSonEntity = (AreaEntity)AreaList[i];
                if (clsSonEntity.Parent == clsAreaEntity.Id)
                {
                    TreeNode tnNode = new TreeNode(clsSonEntity.Name);
                    tnNode.Tag = clsSonEntity.Id;
                    string[] sTable = { "Area_Operator" };
                    string[] sField = { "AO_AreaId", "AO_OperatorId" };
                    string[] sValue = { clsSonEntity.Id.ToString(), OperatorEntityCtr.CurOperator.Id.ToString() };
                    string[] sLogic = { "and", "" };
                    string[] sCmp = { "=", "=" };
                    // A matching Area_Operator row for this area and the current operator hides
                    // the area. Because recursion happens only for added nodes, its whole subtree
                    // is hidden too. Example: root 1, area 2 with parent 1, area 3 with parent 2;
                    // a row for area 2 and the operator leaves only the root, and area 3 is never
                    // checked.
                    if (!m_clsDbOperate.CheckRecord(sTable, sField, sCmp, sValue, sLogic))
                    {
                        tnParent.Nodes.Add(tnNode);
                        AddChildren(tnNode, clsSonEntity, AreaList);
                    }
                }
            }
        }
        #endregion

        #region////////////////////  事件函数  //////////////////
        private void m_frmSellMgt_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Steps run in order: captions and visibility, then search options, then the tree.
                // An exception in any step skips the rest and shows its message.
                InitFormView();
                SetFormView();

                FillTreeView();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnReturn_Click(object sender, System.EventArgs e)
        {
            // Closes this form and then the main window; m_frmMain must not be null at this point.
            m_frmSellMgt.Close();
            m_frmMain.Close();
        }
        //单据设计
        private void btnBillDesign_Click(object sender, System.EventArgs e)
        {
            try
            {
                DesignBillCtr clsDesignBillCtr = new DesignBillCtr();
                clsDesignBillCtr.DesignBillForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void lstvUser_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            try
            {
                // One sort state serves all columns. After a reload (None) the first click sorts
                // ascending. While the list is ascending, any header click, even on another
                // column, switches to descending. The comparer's second argument is 0 for
                // ascending and 1 for descending.
                if (m_frmSellMgt.lstvUser.Sorting == SortOrder.Ascending)
                {
                    m_frmSellMgt.lstvUser.Sorting = SortOrder.Descending;
                    // Set the ListViewItemSorter property to a new ListViewItemComparer 
                    // object.
                    m_frmSellMgt.lstvUser.ListViewItemSorter = new ListViewItemComparer(e.Column, 1);
                }
                else
                {
                    m_frmSellMgt.lstvUser.Sorting = SortOrder.Ascending;
                    // Set the ListViewItemSorter property to a new ListViewItemComparer 
                    // object.
                    this.m_frmSellMgt.lstvUser.ListViewItemSorter = new ListViewItemComparer(e.Column, 0);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        // 模式事件函数管理 ---------------- 开始

        //
        //更换区域
        //
        private void trevArea_AfterSelect(object sender, System.EventArgs e)
        {
            try
            {
                // This check also covers the direct calls from the destroy handlers, which pass a
                // button as sender and plain EventArgs.
                if (m_frmSellMgt.trevArea.SelectedNode == null)
                    return;
                // The search text is cleared whenever the list is refilled from an area, including
                // the refresh after a destroy dialog.
                m_frmSellMgt.txtValue.Text = "";
                FillListView();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        //账户处理
        //
        private void btnAccount_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only the first selected item is used by this and the other selection-based
                // handlers.
                if (m_frmSellMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message1").Trim());
                    return;
                }
                // Only 0 blocks here. This check matters for the ItemActivate path, which reaches
                // this method even when the button is hidden. Visibility needs exactly 1, so any
                // other value hides the button but still passes this check.
                if (OperatorEntityCtr.CurOperator.ModifyCharge == 0)
                    return;
                // UserId must be set before the modal dialog opens so that the dialog works on the
                // selected user.
                SellDefCtr clsAccountCtr = new AccountCtr();
                clsAccountCtr.UserId = int.Parse(m_frmSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsAccountCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void lstvUser_ItemActivate(object sender, System.EventArgs e)
        {
            try
            {
                // A double-click or Enter on a list item goes through the same checks as the
                // account button.
                btnAccount_Click(sender, e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        //用户销户
        //
        private void btnUserDestroyed_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_frmSellMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message1").Trim());
                    return;
                }
                // This handler makes no permission check; it only needs a selected user.
                SellDefCtr clsUserDestroyedCtr = new UserDestroyedCtr();
                clsUserDestroyedCtr.UserId = int.Parse(m_frmSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsUserDestroyedCtr.SellDefForm.ShowDialog();
                // After the dialog closes, the list is rebuilt from the selected tree node. That
                // also clears the search text and replaces any search results.
                trevArea_AfterSelect(sender, e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        //卡片销户
        //
        private void btnCardDestroyed_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Unlike the user-destroy handler, this one needs no selection and passes no
                // UserId; the list is refreshed the same way afterwards.
                SellDefCtr clsCardDestroyedCtr = new CardDestroyedCtr();
                clsCardDestroyedCtr.SellDefForm.ShowDialog();
                trevArea_AfterSelect(sender, e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        //用户充值
        //
        private void btnCharge_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The charge dialog opens without a selection or UserId and does not refresh the
                // list when it closes; the modify, meter-change and free-charge handlers work the
                // same way.
                SellDefCtr clsChargeCtr = new ChargeCtr();
                clsChargeCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnModify_Click(object sender, System.EventArgs e)
        {
            try
            {
                SellDefCtr clsModifyCtr = new ModifyCtr();
                clsModifyCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //
        //更换表计
        //
        private void btnChangeMeter_Click(object sender, System.EventArgs e)
        {
            try
            {
                SellDefCtr clsChangeMeterCtr = new ChangeMeterCtr();
                clsChangeMeterCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        //更换卡片
        //
        private void btnChangeCard_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_frmSellMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message1").Trim());
                    return;
                }
                int iUserId = int.Parse(m_frmSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                // Reads the user's current U_Status from UserInfo. The value is trimmed and
                // parsed, so a non-numeric result throws a FormatException, which the catch
                // reports. Status 1 stops here with Message5 and no dialog.
                int iStatus = int.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id",
                                        "=", iUserId.ToString().Trim(), "0").Trim());
                if (iStatus == 1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                SellDefCtr clsChangeCardCtr = new ChangeCardCtr();
                // UserId is parsed from the same Tag as iUserId, so both hold the same value.
                clsChangeCardCtr.UserId = int.Parse(m_frmSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsChangeCardCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        //费用查询
        //
        private void btnBill_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_frmSellMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message1").Trim());
                    return;
                }
                int iUserId = int.Parse(m_frmSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                // This is the same status lookup as for a card change, but status 1 shows Message3
                // instead.
                int iStatus = int.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id",
                                        "=", iUserId.ToString().Trim(), "0").Trim());
                if (iStatus == 1)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                SellDefCtr clsBillCtr = new BillCtr();
                clsBillCtr.UserId = int.Parse(m_frmSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsBillCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        // 免费补卡
        private void btnFreeCharge_Click(object sender, System.EventArgs e)
        {
            try
            {
                SellDefCtr clsFreeChargeCtr = new FreeChargeCtr();
                clsFreeChargeCtr.SellDefForm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //
        //用户查询
        //
        private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changing the search field drops any search results and shows the selected area's
                // users again.
                FillListView();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a truly empty box is rejected; text made only of spaces passes and then
                // becomes an empty value after Trim.
                if (m_frmSellMgt.txtValue.Text.Length <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message2"), "", MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                    return;
                }
                string sField;
                // Maps the combo index to a column; index -1 or any index past 3 falls back to
                // U_Name.
                if (m_frmSellMgt.cboField.SelectedIndex == 0)
                    sField = "U_Id";
                else if (m_frmSellMgt.cboField.SelectedIndex == 1)
                    sField = "U_Name";
                else if (m_frmSellMgt.cboField.SelectedIndex == 2)
                    sField = "U_Address";
                else if (m_frmSellMgt.cboField.SelectedIndex == 3)
                    sField = "U_Paperwork";
                else
                    sField = "U_Name";

                if (m_frmSellMgt.cboField.SelectedIndex == 0)
                {
                    try
                    {
                        // An id search needs text that long.Parse accepts; on failure the box is
                        // cleared and Message4 is shown. The id is then compared with "=" against
                        // the trimmed text, while the other fields use like with the text wrapped
                        // in % on both sides and passed through ToDbString.
                        long.Parse(m_frmSellMgt.txtValue.Text);
                    }
                    catch
                    {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmSellMgt", "Message4"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Information); m_frmSellMgt.txtValue.Text = "";
                        return;
                    }
                }

                m_frmSellMgt.lstvUser.Items.Clear();
                m_frmSellMgt.lstvUser.Sorting = SortOrder.None;

                string[] sField1 = { "*" };
                string[] sTable = { "UserInfo", "Area", "UserKind" };
                // The criteria read position by position as U_AreaId = A_Id and U_Status = UK_Id
                // and field like or = value and U_Status in (1,2,5) and A_Id not in the operator's
                // Area_Operator areas. Example: index 2 with "Park" gives U_Address like
                // ToDbString("%Park%"). The search covers every area not listed for the operator;
                // a child of a listed area, hidden in the tree through its parent, is still
                // searched unless it has its own row.
                string[] sLinkField = { "U_AreaId", "U_Status", sField, "U_Status", "A_Id" };
                string[] sCriField = {"A_Id","UK_Id",m_frmSellMgt.cboField.SelectedIndex != 0 ?
                        m_clsDbOperate.ToDbString("%"+m_frmSellMgt.txtValue.Text.Trim()+"%"):
                        m_frmSellMgt.txtValue.Text.Trim(),"(1,2,5)", "(select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")" };
                string[] sCriLogic = { "and", "and", "and", "and", "" };
                string[] sCriCmp = { "=", "=", m_frmSellMgt.cboField.SelectedIndex != 0 ? " like " : "=", " in ", " not in " };
                // Search results are ordered by U_Address, while the area list is ordered by U_Id.
                string sOperate = "order by U_Address";

                using (DbDataReader UserReader = m_clsDbOperate.GetRecord(sTable, sField1,
                                        sLinkField, sCriCmp, sCriField, sCriLogic, sOperate))
                {
                    while (UserReader.Read())
                    {
                        ListViewItem LstItem = new ListViewItem();

                        // Rows get the same columns and Tag as in FillListView, so the action
                        // handlers treat search results and area lists the same way.
                        LstItem = m_frmSellMgt.lstvUser.Items.Add(UserReader["U_Id"].ToString().Trim());
                        LstItem.ImageIndex = 0;
                        LstItem.Tag = UserReader["U_Id"].ToString();
                        LstItem.SubItems.Add(UserReader["U_Name"].ToString().Trim());
                        LstItem.SubItems.Add(UserReader["U_Address"].ToString().Trim());
                        LstItem.SubItems.Add(UserReader["UK_Name"].ToString().Trim());
                        LstItem.SubItems.Add(UserReader["U_Paperwork"].ToString().Trim());
                        LstItem.SubItems.Add(UserReader["U_Phone"].ToString().Trim());
                        LstItem.SubItems.Add(UserReader["U_UpdateDate"].ToString().Trim());
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
        // 模式事件函数管理 ---------------- 结束
    }
}
