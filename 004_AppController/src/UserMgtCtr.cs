/*
 * Drives a user-management window: it fills an area tree and a user list from the database, takes
 * the captions and messages from an INI resource file, and turns button clicks into dialogs or
 * database changes. The constructor builds the form and wires the handlers, and the form's Load
 * event then sets captions, the search-field list and the area tree, in that order. Selecting a
 * tree node reloads the user list for that area, and most actions end by calling that selection
 * handler again or rebuilding the tree, so the view follows the database. Status changes and
 * deletions run inside a transaction held on the shared DBOper.Server, log the operator's action
 * before committing, and take a differential backup after the commit when DBOper.IsServer is set.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Collections;
using System.Windows.Forms;

using App.View;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;
using Bus.Entity;
using Bus.Card;
using Bus.Meter;

namespace App.Controller
{
    /// <summary>
    /// 用户管理控制器
    /// </summary>
    public sealed class UserMgtCtr
    {
        /// <summary>
        /// The window this controller owns. It is created in the constructor and exposed through
        /// UserMgtForm, so callers show this instance rather than building their own.
        /// </summary>
        private frmUserMgt m_frmUserMgt;
        /// <summary>
        /// Source of the captions and messages. Keys are looked up by section, mostly "frmUserMgt"
        /// and "UserInfo", and once "frmSellMgt".
        /// </summary>
        private IniFile m_clsIniFile;
        /// <summary>
        /// Database helper behind the queries, updates, deletes and backups in this class.
        /// </summary>
        private DbOperate m_clsDbOperate;
        private UserInfoEntityCtr m_clsUserEntityCtr;
        /// <summary>
        /// Set by the caller, not in this class. btnReturn_Click closes it, so it must be assigned
        /// before the Return button can be clicked, or that handler fails on null.
        /// </summary>
        public frmMain m_frmMain;
        /// <summary>
        /// Read-only access so the caller can show the form. The event handlers are already
        /// attached by the time the constructor returns.
        /// </summary>
        public frmUserMgt UserMgtForm
        {
            get
            {
                return this.m_frmUserMgt;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserMgtCtr()
        {
            // The form must exist before the wiring below, because every subscription reaches into
            // its controls.
            this.m_frmUserMgt = new frmUserMgt();
            FormCtr.LoadSpecialEfficacy(this.m_frmUserMgt);

            // The resource path is the application directory joined with FileOper.ResFileName, so
            // the file has to sit in that directory.
            this.m_clsIniFile = new IniFile(FileOperate.GetApplicationDir()  + FileOper.ResFileName);
            this.m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            this.m_clsUserEntityCtr = new UserInfoEntityCtr();

            // Filling is deferred to Load, so captions, search fields and the area tree are read
            // only when the window is about to show. Note that btnModifyPrice is wired to
            // btnModifyPirce_Click, spelled as it stands.
            this.m_frmUserMgt.Load += new EventHandler(m_frmUserMgt_Load);
            this.m_frmUserMgt.btnReturn.Click += new EventHandler(btnReturn_Click);
            this.m_frmUserMgt.btnCreateUser.Click += new EventHandler(btnCreateUser_Click);
            this.m_frmUserMgt.btnModifyUser.Click += new EventHandler(btnModifyUser_Click);
            this.m_frmUserMgt.btnDeleteArea.Click += new EventHandler(btnDeleteArea_Click);
            this.m_frmUserMgt.btnCreateArea.Click += new EventHandler(btnCreateArea_Click);
            this.m_frmUserMgt.btnModifyArea.Click += new EventHandler(btnModifyArea_Click);
            this.m_frmUserMgt.btnQuery.Click += new EventHandler(btnQuery_Click);
            // AfterSelect is the one place that reloads the user list for an area. Several
            // handlers below call it directly after a change.
            this.m_frmUserMgt.trevArea.AfterSelect += new TreeViewEventHandler(trevArea_AfterSelect);
            // Changing the search field does not run a search. It reloads the selected area's
            // users through FillListView.
            this.m_frmUserMgt.cboField.SelectedIndexChanged += new EventHandler(cboField_SelectedIndexChanged);
            this.m_frmUserMgt.btnDeleteUser.Click += new EventHandler(btnDeleteUser_Click);
            this.m_frmUserMgt.btnBeginUser.Click += new EventHandler(btnBeginUser_Click);
            this.m_frmUserMgt.btnStopUser.Click += new EventHandler(btnStopUser_Click);
            this.m_frmUserMgt.btnChangeArea.Click += new EventHandler(btnChangeArea_Click);
            this.m_frmUserMgt.btnChangeUser.Click += new EventHandler(btnChangeUser_Click);
            this.m_frmUserMgt.btnModifyPrice.Click += new EventHandler(btnModifyPirce_Click);
            this.m_frmUserMgt.lstvUser.ColumnClick += new ColumnClickEventHandler(lstvUser_ColumnClick);
            // ItemActivate, raised by a double-click or Enter on a row, takes the same path as the
            // Modify User button.
            this.m_frmUserMgt.lstvUser.ItemActivate += new EventHandler(lstvUser_ItemActivate);
        }
        #region 设置窗体视图
        /// <summary>
        /// 设置窗体视图
        /// </summary>
        private void SetFormView()
        {
            // The order of these four items is fixed. btnQuery_Click maps index 0 to 3 onto U_Id,
            // U_Name, U_Address and U_Paperwork in this same order.
            this.m_frmUserMgt.cboField.Items.Add(this.m_clsIniFile.ReadFile("frmUserMgt", "FindByUserId").Trim());
            this.m_frmUserMgt.cboField.Items.Add(this.m_clsIniFile.ReadFile("frmUserMgt", "FindByName").Trim());
            this.m_frmUserMgt.cboField.Items.Add(this.m_clsIniFile.ReadFile("frmUserMgt", "FindByAddress").Trim());
            this.m_frmUserMgt.cboField.Items.Add(this.m_clsIniFile.ReadFile("frmUserMgt", "FindByPaperwork").Trim());
            // Setting SelectedIndex raises SelectedIndexChanged, which calls FillListView. During
            // Load this happens before FillTreeView, so no node is selected yet and FillListView
            // only clears the list and returns.
            this.m_frmUserMgt.cboField.SelectedIndex = 0;
        }
        #endregion
        #region 初始化窗体视图
        /// <summary>
        /// 初始化窗体视图
        /// </summary>
        private void IntiFormView()
        {
            // Only the title passes a fallback text, so a missing title key shows "Load error!".
            // The other captions get whatever ReadFile returns when no fallback is given.
            this.m_frmUserMgt.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "frmUserMgt", "Load error!").Trim();
            this.m_frmUserMgt.btnAreaMgt.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnAreaMgt").Trim();
            this.m_frmUserMgt.btnCreateArea.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnCreateArea").Trim();
            this.m_frmUserMgt.btnModifyArea.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnModifyArea").Trim();
            this.m_frmUserMgt.btnDeleteArea.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnDeleteArea").Trim();
            this.m_frmUserMgt.btnChangeArea.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnChangeArea").Trim();
            this.m_frmUserMgt.btnUserMgt.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnUserMgt").Trim();
            this.m_frmUserMgt.btnCreateUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnCreateUser").Trim();
            this.m_frmUserMgt.btnModifyUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnModifyUser").Trim();
            this.m_frmUserMgt.btnDeleteUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnDeleteUser").Trim();
            this.m_frmUserMgt.btnUserCtr.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnUserCtr").Trim();
            this.m_frmUserMgt.btnBeginUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnBeginUser").Trim();
            this.m_frmUserMgt.btnStopUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnStopUser").Trim();
            this.m_frmUserMgt.btnReturn.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnReturn").Trim();
            this.m_frmUserMgt.lblField.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "lblField").Trim();
            this.m_frmUserMgt.lblValue.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "lblValue").Trim();

            // Column headers come from the "UserInfo" section, keyed by the database column names.
            this.m_frmUserMgt.clmName.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim();
            this.m_frmUserMgt.clmID.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();
            this.m_frmUserMgt.clmPhone.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_Phone").Trim();
            this.m_frmUserMgt.clmAddress.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
            this.m_frmUserMgt.clmPaperwork.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_Paperwork").Trim();
            this.m_frmUserMgt.clmStatus.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_Status").Trim();
            this.m_frmUserMgt.clmUpdateDate.Text = this.m_clsIniFile.ReadFile("UserInfo", "U_UpdateDate").Trim();

            this.m_frmUserMgt.btnQuery.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnQuery").Trim();
            this.m_frmUserMgt.tslArea.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "tslArea").Trim();
            this.m_frmUserMgt.tslNoPublish.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "tslNoPublish").Trim();
            this.m_frmUserMgt.tslTotalUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "tslTotalUser").Trim();
            this.m_frmUserMgt.tslPublish.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "tslPublish").Trim();
            this.m_frmUserMgt.btnChangeUser.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnChangeUser").Trim();
            this.m_frmUserMgt.btnModifyPrice.Text = this.m_clsIniFile.ReadFile("frmUserMgt", "btnModifyPrice").Trim();

            // Each right is an integer flag on the current operator, and a button shows only when
            // its flag is exactly 1. Any other value hides it; for example, a UserRank of 0 or 2
            // hides btnUserMgt.
            this.m_frmUserMgt.btnAreaMgt.Visible = OperatorEntityCtr.CurOperator.AreaRank == 1;
            this.m_frmUserMgt.btnUserMgt.Visible = OperatorEntityCtr.CurOperator.UserRank == 1;
            this.m_frmUserMgt.btnUserCtr.Visible = OperatorEntityCtr.CurOperator.UserCtr == 1;
            // Delete User visibility follows OperatorRank, not UserRank.
            this.m_frmUserMgt.btnDeleteUser.Visible = OperatorEntityCtr.CurOperator.OperatorRank == 1;
            this.m_frmUserMgt.btnChangeUser.Visible = OperatorEntityCtr.CurOperator.ChangeUser == 1;
            this.m_frmUserMgt.btnModifyPrice.Visible = OperatorEntityCtr.CurOperator.PriceType == 1;
        }
        #endregion
        #region 填充数据视图
        /// <summary>
        /// 填充数据视图
        /// </summary>
        private void FillListView()
        {
            // Resetting Sorting to None drops any column sort left from an earlier click. Rows
            // then appear in query order, and the next column click starts with Ascending.
            this.m_frmUserMgt.lstvUser.Items.Clear();
            this.m_frmUserMgt.lstvUser.Sorting = System.Windows.Forms.SortOrder.None;

            // With no node selected, the list stays empty and the status bar counters keep their
            // previous text.
            if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                return;
            // Each tree node's Tag holds the area id as an int, set in FillTreeView and
            // AddChildren, so parsing its text gives the id back.
            int intAreaId = int.Parse(this.m_frmUserMgt.trevArea.SelectedNode.Tag.ToString());
            // Three-table query. The parallel arrays hold one entry per condition: U_AreaId is
            // linked to A_Id, U_Status to UK_Id, and A_Id is limited to the selected area. Because
            // UserKind joins on U_Status, the UK_Name shown for a user comes from the UserKind row
            // matching its status code. Users in child areas are not listed.
            using (DbDataReader dbReader = this.m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Area", "UserKind" },
                new string[] { "*" },
                new string[] { "U_AreaId", "U_Status", "A_Id" }, 
                new string[] { "=", "=", "=" }, 
                new string[] { "A_Id", "UK_Id", intAreaId.ToString().Trim() }, 
                new string[] { "and", "and", "" }, "order by U_Id"))
            {
                while (dbReader.Read())
                {
                    ListViewItem item = new ListViewItem();
                    // The ListViewItem made on the line above is replaced by the one Add returns.
                    // The first column is the user id.
                    item = this.m_frmUserMgt.lstvUser.Items.Add(dbReader["U_Id"].ToString().Trim());

                    // Picks the row icon from the status code: 3 gives image 1, 5 gives image 2, 4
                    // gives image 3, and any other code, such as 1 or 2, gives image 0. The cast
                    // requires U_Status to come back as an int.
                    switch ((int)dbReader["U_Status"])
                    {
                        case 3:
                            item.ImageIndex = 1;
                            break;
                        case 5:
                            item.ImageIndex = 2;
                            break;
                        case 4:
                            item.ImageIndex = 3;
                            break;
                        default:
                            item.ImageIndex = 0;
                            break;
                    }
                    // Tag keeps the untrimmed id. The user handlers trim it before parsing it
                    // back.
                    item.Tag = dbReader["U_Id"].ToString();
                    item.SubItems.Add(dbReader["U_Name"].ToString().Trim());
                    item.SubItems.Add(dbReader["U_Address"].ToString().Trim());
                    item.SubItems.Add(dbReader["UK_Name"].ToString().Trim());
                    item.SubItems.Add(dbReader["U_Paperwork"].ToString().Trim());
                    item.SubItems.Add(dbReader["U_Phone"].ToString().Trim());
                    item.SubItems.Add(dbReader["U_UpdateDate"].ToString().Trim());
                }
            }
            this.m_frmUserMgt.tslAreaText.Text = AreaEntityCtr.IdToName(intAreaId).Trim();
            // The total is the number of rows just loaded, whatever their status.
            this.m_frmUserMgt.tslTotalUserText.Text = this.m_frmUserMgt.lstvUser.Items.Count.ToString().Trim();

            // Two separate count queries cover status 2 and status 1 in this area, and a count
            // stays 0 if its query returns no row. Example: an area whose users have statuses 1,
            // 2, 2 and 5 shows a total of 4, 2 for the status-2 label and 1 for the status-1
            // label.
            int intPublishUser = 0;
            using (DbDataReader dbReader = this.m_clsDbOperate.GetRecord("UserInfo", "count(*) As PublishUser",
                "U_AreaId", "=", intAreaId.ToString(), "and U_Status = 2"))
            {
                if (dbReader.Read())
                {
                    intPublishUser = int.Parse(dbReader["PublishUser"].ToString());
                }
            }
            this.m_frmUserMgt.tslPublishText.Text = intPublishUser.ToString().Trim();

            int intNoPublishUser = 0;
            using (DbDataReader dbReader = this.m_clsDbOperate.GetRecord("UserInfo", "count(*) As NoPublishUser",
                "U_AreaId", "=", intAreaId.ToString(), "and U_Status = 1"))
            {

                if (dbReader.Read())
                {
                    intNoPublishUser = int.Parse(dbReader["NoPublishUser"].ToString());
                }
            }
            this.m_frmUserMgt.tslNoPublishText.Text = intNoPublishUser.ToString().Trim();
        }
        #endregion
        #region 填充区域视图
        /// <summary>
        /// 填充区域视图
        /// </summary>
        private void FillTreeView()
        {
            // Rebuilds the whole tree from the Area table every time. Any expansion or selection
            // the user had is lost, and the root is selected again at the end.
            this.m_frmUserMgt.trevArea.Nodes.Clear();
            ArrayList areaList = new ArrayList();

            AreaEntity areaEntity;
            // Rows are read in A_Id order into a list first. AddChildren needs repeated access to
            // every area while it recurses, and the reader can only be read forward once.
            using (DbDataReader dbReader = this.m_clsDbOperate.GetRecord("Area", "order by A_Id"))
            {
                while (dbReader.Read())
                {
                    areaEntity = new AreaEntity();

                    areaEntity.Id = (int)dbReader["A_Id"];
                    areaEntity.Name = dbReader["A_Name"].ToString().Trim();
                    areaEntity.Parent = (int)dbReader["A_Parent"];
                    areaList.Add(areaEntity);
                }
            }
            // The first row by A_Id becomes the root, and it is added without an Area_Operator
            // check. With an empty Area table this index throws, and the calling handler catches
            // the exception and shows it in a message.
            areaEntity = (AreaEntity)areaList[0];
            {
                TreeNode tnNode = new TreeNode(areaEntity.Name);
                // Tag stores the id as an int. Handlers read it back with Tag.ToString() and
                // int.Parse.
                tnNode.Tag = areaEntity.Id;
                AddChildren(tnNode, areaEntity, areaList);
                this.m_frmUserMgt.trevArea.Nodes.Add(tnNode);
                tnNode.ExpandAll();
                // Setting SelectedNode raises AfterSelect, which loads the root area's users. This
                // is how the list gets filled on Load and after an area is created, modified,
                // changed or deleted.
                this.m_frmUserMgt.trevArea.SelectedNode = tnNode;
            }
        }
        /// <summary>
        /// 增加子结点
        /// </summary>
        /// <param name="tnParent">父结点</param>
        /// <param name="clsAreaEntity">区域实体</param>
        /// <param name="AreaList">区域列表</param>
        private void AddChildren(TreeNode tnParent, AreaEntity clsAreaEntity, ArrayList AreaList)
        {
            // Builds the tree depth-first: for each area whose Parent equals the current area's
            // Id, a node is added and its own children are filled before the loop moves on. Index
            // 0 is skipped because it is the root. Example: rows (1, root, parent 0), (2, A,
            // parent 1) and (3, B, parent 2) give root, then A, then B under A. Each level scans
            // the whole list and makes one database check per matching child.
            AreaEntity clsNextAreaEntity;
            TreeNode tnChildNode;
            for (int i = 1; i < AreaList.Count; i++)
            {
                clsNextAreaEntity = (AreaEntity)AreaList[i];
                if (clsNextAreaEntity.Parent == clsAreaEntity.Id)
                {
                    tnChildNode = new TreeNode(clsNextAreaEntity.Name);
                    tnChildNode.Tag = clsNextAreaEntity.Id;

                    // An area gets a node only when no Area_Operator row pairs it with the current
                    // operator. A matching row hides that area and its whole subtree, since the
                    // recursion never visits its children. btnQuery_Click applies the same rule
                    // with "not in".
                    if (!this.m_clsDbOperate.CheckRecord(new string[] { "Area_Operator" },
                        new string[] { "AO_AreaId", "AO_OperatorId" }, 
                        new string[] { "=", "=" }, new string[] { clsNextAreaEntity.Id.ToString(), OperatorEntityCtr.CurOperator.Id.ToString() }, 
                        new string[] { "and", "" }))
                    {
                        tnParent.Nodes.Add(tnChildNode);
                        this.AddChildren(tnChildNode, clsNextAreaEntity, AreaList);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Load sets captions, then the search-field list, whose index change calls FillListView
        /// while no node is selected, and then the tree, whose root selection fills the list. If
        /// any step throws, the message is shown and the form stays partly filled.
        /// </summary>
        private void m_frmUserMgt_Load(object sender, EventArgs e)
        {
            try
            {
                this.IntiFormView();
                this.SetFormView();
                this.FillTreeView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnReturn_Click(object sender, EventArgs e)
        {
            // Closes this window and then the main form held in m_frmMain.
            this.m_frmUserMgt.Close();
            this.m_frmMain.Close();
        }
        private void lstvUser_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                // Toggles the sort. If the current Sorting is Ascending, it switches to Descending
                // with comparer argument 1; otherwise, from None or Descending, it switches to
                // Ascending with argument 0. Example: after a reload Sorting is None, so the first
                // click sorts ascending and the second sorts descending. Assigning
                // ListViewItemSorter re-sorts the items at once.
                if (this.m_frmUserMgt.lstvUser.Sorting == System.Windows.Forms.SortOrder.Ascending)
                {
                    this.m_frmUserMgt.lstvUser.Sorting = System.Windows.Forms.SortOrder.Descending;
                    this.m_frmUserMgt.lstvUser.ListViewItemSorter = new ListViewItemComparer(e.Column, 1);
                }
                else
                {
                    this.m_frmUserMgt.lstvUser.Sorting = System.Windows.Forms.SortOrder.Ascending;
                    this.m_frmUserMgt.lstvUser.ListViewItemSorter = new ListViewItemComparer(e.Column, 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #region 用户处理
        private void btnCreateUser_Click(object sender, EventArgs e)
        {
            try
            {
                // Creating a user needs a selected area, whose id is passed to the create dialog
                // as AreaId.
                if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The variable has the base type UserDefCtr, and the concrete UserDefCreateCtr
                // gives the create behaviour. ShowDialog blocks until the dialog closes. The list
                // is then reloaded through trevArea_AfterSelect, which also clears the search box,
                // whatever the dialog result.
                UserDefCtr clsUserDefCrt = new UserDefCreateCtr();
                clsUserDefCrt.AreaId = int.Parse(this.m_frmUserMgt.trevArea.SelectedNode.Tag.ToString().Trim());
                clsUserDefCrt.UserDefForm.ShowDialog();
                this.trevArea_AfterSelect(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnModifyUser_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the first selected row is used, here and in the other user handlers.
                if (this.m_frmUserMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Uses the same dialog base as create, but with UserDefModifyCtr and the user id
                // from the row's Tag. The list reloads after the dialog closes, whether or not
                // anything was saved.
                UserDefCtr clsUserDefCtr = new UserDefModifyCtr();
                clsUserDefCtr.UserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsUserDefCtr.UserDefForm.ShowDialog();
                this.trevArea_AfterSelect(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void lstvUser_ItemActivate(object sender, EventArgs e)
        {
            this.btnModifyUser_Click(sender, e);
        }
        /// <summary>
        /// Deleting takes two confirmations: the first names the user id, and the second is a
        /// separate warning. Answering No to either stops before any database work.
        /// </summary>
        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                int intUserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                // The two message texts are joined with a single carriage return.
                if (MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message17") + intUserId.ToString()
                    + '\r' + this.m_clsIniFile.ReadFile("frmUserMgt", "Message18"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                if (MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message9"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                // The transaction is stored on the shared DBOper.Server, and the Commit and
                // Rollback below act on it there.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    // Order matters. The detail rows go first because their subqueries find
                    // account ids by joining UserInfo with Account or WAccount; once those parent
                    // rows are gone, the subqueries would match nothing and the detail rows would
                    // stay.
                    this.m_clsDbOperate.DeleteRecord("QueryDetail", "QD_AccountId", "in", "(select AC_Id from UserInfo, Account where U_Id = AC_UserId and U_Id = " + intUserId.ToString() + ")");
                    this.m_clsDbOperate.DeleteRecord("WDetail", "WD_WAccountId", "in", "(select WA_Id from UserInfo, WAccount where U_Id = WA_UserId and U_Id = " + intUserId.ToString() + ")");
                    this.m_clsDbOperate.DeleteRecord("Detail", "D_AccountId", "in", "(select AC_Id from UserInfo, Account where U_Id = AC_UserId and U_Id = " + intUserId.ToString() + ")");
                    // Then the two account tables are cleared, and the user row is deleted last.
                    this.m_clsDbOperate.DeleteRecord("Account", "AC_UserId", "=", intUserId.ToString());
                    this.m_clsDbOperate.DeleteRecord("WAccount", "WA_UserId", "=", intUserId.ToString());
                    this.m_clsDbOperate.DeleteRecord("UserInfo", "U_Id", "=", intUserId.ToString());
                    // The log entry is written before Commit, so a failure here rolls back the
                    // deletes as well.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)enumOperatorRight.DeleteUser);

                    DBOper.Server.Transaction.Commit();
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message10"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    // On any failure the error is shown, the transaction is rolled back, and the
                    // handler returns without backup or refresh.
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                // The differential backup runs only after a successful commit and only when
                // DBOper.IsServer is true. If the backup throws, the outer catch shows the error
                // and the refresh below is skipped, although the deletion is already committed.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                this.trevArea_AfterSelect(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnChangeUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    // This message box has no title or icon, unlike the same check in the other
                    // handlers.
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message2").Trim());
                    return;
                }
                int intUserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                // The status is read fresh from the database, not taken from the list icon, so the
                // check uses the current value.
                int intStatus = int.Parse(this.m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id", "=", intUserId.ToString().Trim(), "0").Trim());
                // A user with NoPublishUser status is refused with Message20. Any other status,
                // including StopUser, opens the change dialog.
                if (intStatus == (int)enumUserStatus.NoPublishUser)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message20"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // ChangeUserCtr is used through the SellDefCtr base. The id is parsed again from
                // the row's Tag, and the list reloads after the dialog closes.
                SellDefCtr clsSellDefCtr = new ChangeUserCtr();
                clsSellDefCtr.UserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsSellDefCtr.SellDefForm.ShowDialog();
                this.trevArea_AfterSelect(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnModifyPirce_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    // The empty-selection text here comes from the "frmSellMgt" section, not
                    // "frmUserMgt".
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellMgt", "Message1").Trim());
                    return;
                }
                int intUserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                int intStatus = int.Parse(this.m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id", "=", intUserId.ToString().Trim(), "0").Trim());
                // Same status rule as btnChangeUser_Click, but the refusal uses Message21.
                if (intStatus == (int)enumUserStatus.NoPublishUser)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message21"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Opens the ModifyPriceCtr dialog for the selected user. The list is not reloaded
                // after it closes.
                SellDefCtr clsSellDefCtr = new ModifyPriceCtr();
                clsSellDefCtr.UserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                clsSellDefCtr.SellDefForm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnBeginUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                int intUserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                int intStatus = int.Parse(this.m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id", "=", intUserId.ToString().Trim(), "0").Trim());
                // Only a user in StopUser status can be restarted. Any other status gets
                // Message15, and nothing changes.
                if (intStatus != (int)enumUserStatus.StopUser)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message16"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    // The new status depends on whether any Account row exists for the user: with
                    // one it becomes PublishUser, and with none it becomes NoPublishUser. Example:
                    // a stopped user with two Account rows becomes PublishUser.
                    if (this.m_clsDbOperate.CheckRecord("Account", "AC_UserId", "=", intUserId.ToString().Trim()))
                        this.m_clsDbOperate.UpdateRecord("UserInfo", "U_Status", ((int)App.View.enumUserStatus.PublishUser).ToString(), "U_Id", "=", intUserId.ToString().Trim());
                    else
                        this.m_clsDbOperate.UpdateRecord("UserInfo", "U_Status", ((int)App.View.enumUserStatus.NoPublishUser).ToString(), "U_Id", "=", intUserId.ToString().Trim());
                    // The log entry is written before Commit, so a failure here also rolls back
                    // the status change.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)enumOperatorRight.BeginUser);
                    DBOper.Server.Transaction.Commit();
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message13"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                if (DBOper.IsServer)
                {
                    // Same backup rule as deletion: only after a successful commit, and only when
                    // DBOper.IsServer is true.
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                this.trevArea_AfterSelect(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnStopUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.lstvUser.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                int intUserId = int.Parse(this.m_frmUserMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
                int intStatus = int.Parse(this.m_clsDbOperate.GetFieldValue("UserInfo", "U_Status", "U_Id", "=", intUserId.ToString().Trim(), "0").Trim());
                // Stopping is allowed only from NoPublishUser or PublishUser. A user already
                // stopped, or in any other status, gets Message14.
                if (intStatus != (int)enumUserStatus.NoPublishUser && intStatus != (int)enumUserStatus.PublishUser)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message14"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message11"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    // A single update sets the status to StopUser and leaves the Account rows
                    // untouched. btnBeginUser_Click later uses those rows to choose between
                    // PublishUser and NoPublishUser.
                    this.m_clsDbOperate.UpdateRecord("UserInfo", "U_Status", ((int)App.View.enumUserStatus.StopUser).ToString(), "U_Id", "=", intUserId.ToString().Trim());
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)enumOperatorRight.PauseUser);
                    DBOper.Server.Transaction.Commit();
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message12"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                // Reloads the list so the row shows its new icon.
                this.trevArea_AfterSelect(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region 区域处理
        private void btnCreateArea_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The selected area becomes the new area's Parent. After the dialog closes the
                // tree is rebuilt, which moves the selection back to the root.
                AreaDefCtr clsAreaDefCtr = new AreaDefCreateCtr();
                clsAreaDefCtr.Parent = int.Parse(this.m_frmUserMgt.trevArea.SelectedNode.Tag.ToString().Trim());
                clsAreaDefCtr.AreaDefForm.ShowDialog();
                this.FillTreeView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnModifyArea_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // AreaDefModifyCtr receives the selected area's Id. The tree is rebuilt
                // afterwards, whatever the dialog result.
                AreaDefCtr clsAreaDefCtr = new AreaDefModifyCtr();
                clsAreaDefCtr.Id = int.Parse(this.m_frmUserMgt.trevArea.SelectedNode.Tag.ToString().Trim());
                clsAreaDefCtr.AreaDefForm.ShowDialog();
                this.FillTreeView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnDeleteArea_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                int intId = int.Parse(this.m_frmUserMgt.trevArea.SelectedNode.Tag.ToString().Trim());
                // Area id 1 is refused outright with Message7, wherever it sits in the tree.
                if (intId == 1)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message7"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The delete is refused while any area names this one as its parent (Message4) or
                // any user is assigned to it (Message5). So it only goes ahead for an area with no
                // child areas and no users.
                if (this.m_clsDbOperate.CheckRecord("Area", "A_Parent", "=", intId.ToString().Trim()))
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (this.m_clsDbOperate.CheckRecord("UserInfo", "U_AreaId", "=", intId.ToString().Trim()))
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Same pattern as the user actions: delete and log inside one transaction, roll
                // back and return on failure.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    this.m_clsDbOperate.DeleteRecord("Area", "A_Id", "=", intId.ToString().Trim());
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)enumOperatorRight.DeleteArea);
                    DBOper.Server.Transaction.Commit();
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                // The tree is rebuilt so the deleted area disappears. The selection returns to the
                // root, which reloads its users.
                this.FillTreeView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty text is refused with Message3. Text of only spaces passes this check: for
                // the id field, long.Parse rejects it, and for the other fields it trims to an
                // empty string and becomes the pattern "%%".
                if (this.m_frmUserMgt.txtValue.Text.Length <= 0)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                String strFindField;
                // Maps the combo index to a column, in the same order as SetFormView. Any other
                // index, such as -1 when nothing is selected, falls back to U_Name.
                if (this.m_frmUserMgt.cboField.SelectedIndex == 0)
                    strFindField = "U_Id";
                else if (this.m_frmUserMgt.cboField.SelectedIndex == 1)
                    strFindField = "U_Name";
                else if (this.m_frmUserMgt.cboField.SelectedIndex == 2)
                    strFindField = "U_Address";
                else if (this.m_frmUserMgt.cboField.SelectedIndex == 3)
                    strFindField = "U_Paperwork";
                else
                    strFindField = "U_Name";
                // An id search needs text that parses as a long; otherwise Message19 is shown and
                // the box is cleared. Example: "12a" is rejected, while "0012" passes and is used
                // as typed in an exact match.
                if (this.m_frmUserMgt.cboField.SelectedIndex == 0)
                {
                    try
                    {
                        long.Parse(this.m_frmUserMgt.txtValue.Text);
                    }
                    catch
                    {
                        MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message19"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.m_frmUserMgt.txtValue.Text = "";
                        return;
                    }
                }
                this.m_frmUserMgt.lstvUser.Items.Clear();
                this.m_frmUserMgt.lstvUser.Sorting = System.Windows.Forms.SortOrder.None;
                // Unlike FillListView, this query is not limited to the selected area. It covers
                // every area not linked to the current operator in Area_Operator, the same rule as
                // the tree, and only statuses 1 to 5. It matches U_Id exactly, and the other
                // fields with a like pattern wrapped in % and passed through ToDbString. Results
                // are ordered by U_Address. Example: "Lee" on the name field becomes %Lee%.
                using (DbDataReader dbReader = this.m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Area", "UserKind" },
                    new string[] { "*" },
                    new string[] 
                    { 
                        "U_AreaId", "U_Status", strFindField, "U_Status", "A_Id"
                    }, 
                    new string[] 
                    { 
                        "=", "=", this.m_frmUserMgt.cboField.SelectedIndex == 0 ? "=" : " like ", " in ", "not in" 
                    }, 
                    new string[] 
                    { 
                        "A_Id", "UK_Id", this.m_frmUserMgt.cboField.SelectedIndex == 0 ? this.m_frmUserMgt.txtValue.Text.Trim() :
                            this.m_clsDbOperate.ToDbString("%" + this.m_frmUserMgt.txtValue.Text.Trim() + "%"), "(1,2,3,4,5)", 
                        "(select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")"
                    }, 
                    new string[] 
                    { 
                        "and", "and", "and", "and", "" 
                    },
                    "order by U_Address"))
                {
                    while (dbReader.Read())
                    {
                        ListViewItem item = new ListViewItem();
                        item = this.m_frmUserMgt.lstvUser.Items.Add(dbReader["U_Id"].ToString().Trim());
                        // Every search hit gets icon 0 whatever its status, unlike FillListView,
                        // and the status bar counters are left as they were.
                        item.ImageIndex = 0;
                        item.Tag = dbReader["U_Id"].ToString();
                        item.SubItems.Add(dbReader["U_Name"].ToString().Trim());
                        item.SubItems.Add(dbReader["U_Address"].ToString().Trim());
                        item.SubItems.Add(dbReader["UK_Name"].ToString().Trim());
                        item.SubItems.Add(dbReader["U_Paperwork"].ToString().Trim());
                        item.SubItems.Add(dbReader["U_Phone"].ToString().Trim());
                        item.SubItems.Add(dbReader["U_UpdateDate"].ToString().Trim());
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Reloads the selected area's listing; it does not run a search.
                this.FillListView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void trevArea_AfterSelect(object sender, EventArgs e)
        {
            try
            {
                // The null check matters because several handlers call this directly. Clearing
                // txtValue drops the last search term, so the list shows the plain area listing.
                if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                    return;
                this.m_frmUserMgt.txtValue.Text = "";
                this.m_frmUserMgt.lstvUser.Items.Clear();
                this.FillListView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnChangeArea_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_frmUserMgt.trevArea.SelectedNode == null)
                {
                    MessageBox.Show(this.m_clsIniFile.ReadFile("frmUserMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // AreaDefChangeCtr receives the selected area's Id. The tree is rebuilt
                // afterwards, which resets the selection to the root.
                AreaDefCtr clsAreaDefCtr = new AreaDefChangeCtr();
                clsAreaDefCtr.Id = int.Parse(this.m_frmUserMgt.trevArea.SelectedNode.Tag.ToString().Trim());
                clsAreaDefCtr.AreaDefForm.ShowDialog();
                this.FillTreeView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }   
    }
}
