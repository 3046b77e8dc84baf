/*
 * Shared base for the operator create and modify screens. The constructor builds the frmOperDef
 * form, opens the resource ini file used for every caption and message, gets a database helper for
 * the shared DBOper.Server and wires the form's events, with Load and OK dispatched to the
 * subclass overrides. On load the subclasses call InitFormView and then SetFormView; on OK they
 * use CheckText, GetEntityFromForm and SetAreaRank. Area permissions are stored as exclusions: an
 * Area_Operator row for an area and operator means unchecked, and no row means checked.
 */
using System;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using System.Collections;
using App.View;
using System.Data.Common;
using System.Windows.Forms;
using System.Drawing;

namespace App.Controller
{
    /// <summary>
    /// 功能描述：操作员定义控制类
    /// </summary>
	abstract public class OperatorDefCtr
	{
        /// <summary>
        /// 操作员Id
        /// </summary>
        protected int m_iOperId;

        /// <summary>
        /// 操作员姓名
        /// </summary>
        protected string m_sOperName;

        /// <summary>
        ///定义“操作员定义”窗体 
        /// </summary>
        protected frmOperDef m_frmOperDef;

        /// <summary>
        ///定义ini文件操作对象 
        /// </summary>
        protected IniFile m_clsIniFile;

        /// <summary>
        ///定义数据库操作对象 
        /// </summary>
        protected DbOperate m_clsDbOperate;

        /// <summary>
        ///定义自定义鼠标偏移量 
        /// </summary>
        private Point m_clsMouseOff;

        /// <summary>
        ///定义自定义鼠标是否左键按下
        /// </summary>
        private bool m_bLeftFlag;

        #region IOperatorDefineCtr 成员

        /// <summary>
        /// 操作员Id
        /// </summary>
        public int OperId
        {
            get
            {
                return m_iOperId;
            }
            // Must be assigned before the modify form loads, since that controller reads the row
            // for this id; the create flow works from txtId instead.
            set
            {
                m_iOperId = value;
            }
        }

        /// <summary>
        /// “操作员”窗体
        /// </summary>
        public frmOperDef OperDefForm
        {
            // Callers show this form, and the constructor routes the form's events back to this
            // controller.
            get
            {
                return m_frmOperDef;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public OperatorDefCtr()
        {
            //生成“操作员”窗体的实例
            this.m_frmOperDef = new frmOperDef();
            //对此窗体进行视觉效果处理
            FormCtr.LoadSpecialEfficacy(this.m_frmOperDef);
            //生成ini文件实例
            this.m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            //生成数据库操作实例
            this.m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            // Load and OK are bound to abstract methods, so each subclass's override runs; the
            // remaining handlers are shared by both screens.
            this.m_frmOperDef.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.m_frmOperDef.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.m_frmOperDef.Load += new EventHandler(this.m_frmOperDef_Load);
            this.m_frmOperDef.txtName.TextChanged += new EventHandler(this.txtText_TextChanged);
            this.m_frmOperDef.txtPassword.TextChanged +=new EventHandler(this.txtText_TextChanged);
            this.m_frmOperDef.picClose.Click += new EventHandler(this.picClose_Click);
            // The title label is the drag handle: mouse down records the grab point, mouse move
            // repositions the form and mouse up ends the drag.
            this.m_frmOperDef.lblTitle.MouseDown += new MouseEventHandler(this.lblTitle_MouseDown);
            this.m_frmOperDef.lblTitle.MouseMove += new MouseEventHandler(this.lblTitle_MouseMove);
            this.m_frmOperDef.lblTitle.MouseUp += new MouseEventHandler(this.lblTitle_MouseUp);
        }


        #region /////以下为中间方法/////////////////////////

        /// <summary>
        /// 子类在实现加载窗体方法 
        /// </summary>
        /// <section>
        /// 中间方法之间的界限符，方便扩展中间方法时使用。 
        /// </section> 
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        abstract protected void m_frmOperDef_Load(object sender, EventArgs e);
        #endregion

        #region /////以下为事件响应函数/////////////////////////

        /// <summary>
        /// 子类在实现保存操作员方法 
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        abstract protected void btnOk_Click(object sender, EventArgs e);

        /// <summary>
        /// 实现取消事件方法.
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving; nothing has been written yet, because all database writes
            // happen in the OK handler.
            this.m_frmOperDef.Close();
        }

        /// <summary>
        /// 实现文本框TextChanged事件相应方法.
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected void txtText_TextChanged(object sender, EventArgs e)
        {
            // Any edit to name or password enables OK. Assigning Text in SetFormView also raises
            // TextChanged when the value changes, so loading an existing name enables the button
            // too.
            this.m_frmOperDef.btnOk.Enabled = true;
        }

        /// <summary>
        /// 实现picClose事件相应方法.
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void picClose_Click(object sender, EventArgs e)
        {
            this.m_frmOperDef.Close();
        }

        /// <summary>
        /// 实现lblTitle_MouseDown事件相应方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void lblTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //窗体最大化不允许移动
            if (m_frmOperDef.WindowState == FormWindowState.Maximized)
            {
                // Dragging is ignored while the form is maximized; move and up make the same
                // check.
                return;
            }
            //鼠标移到标签时位置偏移量计算
            if (e.Button == MouseButtons.Left)
            {
                // Stores the negated press point inside the label; for example, a press at (30,
                // 10) gives an offset of (-30, -10).
                this.m_clsMouseOff = new Point(- e.X, -e.Y);
                this.m_bLeftFlag = true;
            }
        }

        /// <summary>
        /// 实现lblTitle_MouseMove事件相应方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void lblTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //窗体最大化不允许移动
            if (m_frmOperDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            //鼠标左击时移动窗体到鼠标位置      
            if (this.m_bLeftFlag)
            {
                // Adds the stored offset to the screen cursor position. For example, a cursor at
                // (500, 300) with offset (-30, -10) places the form at (470, 290).
                Point cp = Control.MousePosition;
                cp.Offset(this.m_clsMouseOff.X, this.m_clsMouseOff.Y);
                m_frmOperDef.Location = cp;
            }
        }

        /// <summary>
        /// 实现lblTitle_MouseUp事件相应方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void lblTitle_MouseUp(Object sender, MouseEventArgs e)
        {
            //窗体最大化不允许移动
            if (m_frmOperDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            //鼠标左击抬起时位置偏移量置空
            if (this.m_bLeftFlag)
            {
                // Ends the drag so later mouse moves over the label no longer move the form.
                this.m_bLeftFlag = false;
            }
        }
		#endregion

        #region /////以下为实用型方法/////////////////////////

        /// <summary>
        /// 设置窗体的相关视图
        /// </summary>
        protected virtual void SetFormView()
        {
            // The base part of the view setup only builds the area tree; subclasses set txtId
            // before calling it because the tree reads Area_Operator rows for that id.
            FillTreeView();
        }

        /// <summary>
        /// 初始化窗体的相关视图
        /// </summary>
        protected virtual void InitFormView()
        {
            // Every caption comes from the ini file. Tab page 0 takes the rank caption and page 1
            // the area caption, so the form needs at least two tab pages.
            this.m_frmOperDef.grpOperInfo.Text = this.m_clsIniFile.ReadFile("frmOperDef", "grpOperInfo").Trim();
            this.m_frmOperDef.lblId.Text = this.m_clsIniFile.ReadFile("Operator", "O_Id").Trim();
            this.m_frmOperDef.lblName.Text = this.m_clsIniFile.ReadFile("Operator", "O_Name").Trim();
            this.m_frmOperDef.lblPassword.Text = this.m_clsIniFile.ReadFile("Operator", "O_Password").Trim();

            this.m_frmOperDef.tabOperRank.TabPages[0].Text = this.m_clsIniFile.ReadFile("frmOperDef", "grpRank").Trim();
            this.m_frmOperDef.tabOperRank.TabPages[1].Text = this.m_clsIniFile.ReadFile("frmOperDef", "grpAreaRank").Trim();
            this.m_frmOperDef.btnOk.Text = this.m_clsIniFile.ReadFile("frmOperDef", "btnOk").Trim();
            this.m_frmOperDef.btnCancel.Text = this.m_clsIniFile.ReadFile("frmOperDef", "btnCancel").Trim();

            // Checkbox captions are read from the ini file's Operator section under the same keys
            // as the Operator table's column names.
            this.m_frmOperDef.chkMeterMgt.Text = this.m_clsIniFile.ReadFile("Operator", "O_MeterRank").Trim();
            this.m_frmOperDef.chkAccount.Text = this.m_clsIniFile.ReadFile("Operator", "O_AccountRank").Trim();
            this.m_frmOperDef.chkSetCard.Text = this.m_clsIniFile.ReadFile("Operator", "O_SetCard").Trim();
            this.m_frmOperDef.chkClearCard.Text = this.m_clsIniFile.ReadFile("Operator", "O_ClearCard").Trim();
            this.m_frmOperDef.chkPrice.Text = this.m_clsIniFile.ReadFile("Operator", "O_PriceRank").Trim();
            this.m_frmOperDef.chkArea.Text = this.m_clsIniFile.ReadFile("Operator", "O_AreaRank").Trim();
            this.m_frmOperDef.chkUser.Text = this.m_clsIniFile.ReadFile("Operator", "O_UserRank").Trim();
            this.m_frmOperDef.chkModifyCharge.Text = this.m_clsIniFile.ReadFile("Operator", "O_ModifyCharge").Trim();
            this.m_frmOperDef.chkChangeCard.Text = this.m_clsIniFile.ReadFile("Operator", "O_ChangeCard").Trim();
            this.m_frmOperDef.chkChangeMeter.Text = this.m_clsIniFile.ReadFile("Operator", "O_ChangeMeter").Trim();
            this.m_frmOperDef.chkDestroyed.Text = this.m_clsIniFile.ReadFile("Operator", "O_Destroyed").Trim();
            this.m_frmOperDef.chkPriceType.Text = this.m_clsIniFile.ReadFile("Operator", "O_PriceType").Trim();
            this.m_frmOperDef.chkFreeCharge.Text = this.m_clsIniFile.ReadFile("Operator", "O_FreeCharge").Trim();
            this.m_frmOperDef.chkOperatorRank.Text = this.m_clsIniFile.ReadFile("Operator", "O_OperatorRank").Trim();
            this.m_frmOperDef.chkUserCtr.Text = this.m_clsIniFile.ReadFile("Operator", "O_UserCtr").Trim();
            this.m_frmOperDef.chkChangeUser.Text = this.m_clsIniFile.ReadFile("Operator", "O_ChangeUser").Trim();
            
            this.m_frmOperDef.lblLoginKind.Text = this.m_clsIniFile.ReadFile("Operator", "O_LoginKind").Trim();
        }

        /// <summary>
        /// 检查文本框中输入是否合理
        /// </summary>
        /// <returns>结果集为真则通过检查，否则反之</returns>
        protected virtual bool CheckText()
        {
            // Name is checked before password, so only the first failing field is reported;
            // whitespace-only input counts as empty because both fields are trimmed.
            if (this.m_frmOperDef.txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmOperDef", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (this.m_frmOperDef.txtPassword.Text.Trim().Length == 0)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmOperDef", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取界面的Entity
        /// </summary>
        /// <returns>Entity</returns>
        protected OperatorEntity GetEntityFromForm()
        {
            OperatorEntity clsOperatorEntity = new OperatorEntity();
            // txtId goes through int.Parse, so a non-numeric id throws, and the OK handler's outer
            // catch reports it.
            clsOperatorEntity.Id = int.Parse(this.m_frmOperDef.txtId.Text.Trim());
            clsOperatorEntity.Name = this.m_frmOperDef.txtName.Text.Trim();
            clsOperatorEntity.Password = this.m_frmOperDef.txtPassword.Text.Trim();
            // Each permission box becomes 1 when checked and 0 otherwise, the same value the
            // modify screen treats as checked when loading.
            clsOperatorEntity.MeterRank = this.m_frmOperDef.chkMeterMgt.Checked ? 1 : 0;
            clsOperatorEntity.AccountRank = this.m_frmOperDef.chkAccount.Checked ? 1 : 0;
            clsOperatorEntity.SetCard = this.m_frmOperDef.chkSetCard.Checked ? 1 : 0;
            clsOperatorEntity.ClearCard = this.m_frmOperDef.chkClearCard.Checked ? 1 : 0;
            clsOperatorEntity.PriceRank = this.m_frmOperDef.chkPrice.Checked ? 1 : 0;
            clsOperatorEntity.AreaRank = this.m_frmOperDef.chkArea.Checked ? 1 : 0;
            clsOperatorEntity.UserRank = this.m_frmOperDef.chkUser.Checked ? 1 : 0;
            clsOperatorEntity.ModifyCharge = this.m_frmOperDef.chkModifyCharge.Checked ? 1 : 0;
            clsOperatorEntity.ChangeCard = this.m_frmOperDef.chkChangeCard.Checked ? 1 : 0;
            clsOperatorEntity.ChangeMeter = this.m_frmOperDef.chkChangeMeter.Checked ? 1 : 0;
            clsOperatorEntity.Destroyed = this.m_frmOperDef.chkDestroyed.Checked ? 1 : 0;
            clsOperatorEntity.PriceType = this.m_frmOperDef.chkPriceType.Checked ? 1 : 0;
            clsOperatorEntity.FreeCharge = this.m_frmOperDef.chkFreeCharge.Checked ? 1 : 0;
            clsOperatorEntity.OperatorRank = this.m_frmOperDef.chkOperatorRank.Checked ? 1 : 0;
            clsOperatorEntity.UserCtr = this.m_frmOperDef.chkUserCtr.Checked ? 1 : 0;
            clsOperatorEntity.ChangeUser = this.m_frmOperDef.chkChangeUser.Checked ? 1 : 0;
            // The combo index is stored directly, so 0 means the first login kind; it is -1 when
            // no item is selected.
            clsOperatorEntity.LoginKind = this.m_frmOperDef.cboLoginKind.SelectedIndex;
            // A new Random supplies a value from 0 to 999,999,998 for the entity's Random field.
            Random rand = new Random();
            clsOperatorEntity.Random = rand.Next(999999999);
            return clsOperatorEntity;
        }

        /// <summary>
        /// 生成树视图
        /// </summary>
        protected void FillTreeView()
        {
            // Cleared first so that a repeated call does not keep old nodes.
            this.m_frmOperDef.trevArea.Nodes.Clear();

            //把Area表分区代码都存到数组里
            AreaEntity clsAreaEntity;
            ArrayList AreaList = new ArrayList();
            // All Area rows are read into a list first, so this reader is closed before the
            // per-node Area_Operator queries below run.
            using (DbDataReader AreaReader = this.m_clsDbOperate.GetRecord("Area", "A_Id"))
            {
                while (AreaReader.Read())
                {
                    clsAreaEntity = new AreaEntity();
                    // A_Id and A_Parent must be int columns; a null value fails the cast.
                    clsAreaEntity.Id = (int)AreaReader["A_Id"];
                    clsAreaEntity.Name = AreaReader["A_Name"].ToString().Trim();
                    clsAreaEntity.Parent = (int)AreaReader["A_Parent"];
                    AreaList.Add(clsAreaEntity);
                }
            }
            //生成区域权限树的根结点
            clsAreaEntity = (AreaEntity)AreaList[0];
            // The first row read from Area becomes the root; an empty Area table makes the index
            // above throw, and the Load handler reports it.
            TreeNode tnRoot = new TreeNode(clsAreaEntity.Name);
            // A matching Area_Operator row for this area and the id in txtId marks the operator as
            // excluded, so the box is cleared; with no row it is checked.
            if (this.m_clsDbOperate.CheckRecord(new string[]{"Area_Operator"}
            , new string[] { "AO_AreaId", "AO_OperatorId" }
            , new string[] { "=", "=" }
            , new string[] { clsAreaEntity.Id.ToString(), this.m_frmOperDef.txtId.Text }
            , new string[] { "and", "" }))
            {
                tnRoot.Checked = false;
            }
            else
            {
                tnRoot.Checked = true;
            }
            // The Tag holds the area id that SetAreaRank later writes.
            tnRoot.Tag = clsAreaEntity.Id;
            //将其他的区域分区挂在根结点上
            AddChildren(tnRoot, clsAreaEntity, AreaList);
            this.m_frmOperDef.trevArea.Nodes.Add(tnRoot);
            tnRoot.ExpandAll();
            // The OK handlers pass SelectedNode to SetAreaRank, so the root selected here decides
            // which subtree is saved unless the user selects another node.
            this.m_frmOperDef.trevArea.SelectedNode = tnRoot;
        }

        /// <summary>
        /// 将其他表的内部记录插入到区域权限TreeView中
        /// </summary>
        /// <param name="tnParent">树视图插入结点的父结点</param>
        /// <param name="clsAreaEntity">分区实例</param>
        /// <param name="AreaList">所有分区集合</param>
        protected void AddChildren(TreeNode tnParent, AreaEntity clsAreaEntity, ArrayList AreaList)
        {
            // Scans the whole list for every node, starting at 1 so the root at index 0 is never
            // added as a child. Nesting follows A_Parent, so n areas cost about n squared
            // comparisons.
            for (int i = 1; i < AreaList.Count; i++)
            {
                AreaEntity tmpclsAreaEntity = (AreaEntity)AreaList[i];
                if (tmpclsAreaEntity.Parent == clsAreaEntity.Id)
                {
                    TreeNode childNode = new TreeNode(tmpclsAreaEntity.Name);
                    childNode.Tag = tmpclsAreaEntity.Id;
                    tnParent.Nodes.Add(childNode);
                    // The child's subtree is built before the child's own state is set, so its
                    // final check state comes from its own Area_Operator row.
                    AddChildren(childNode, tmpclsAreaEntity, AreaList);
                    if (this.m_clsDbOperate.CheckRecord(new string[] { "Area_Operator" }
                    , new string[] { "AO_AreaId", "AO_OperatorId" }
                    , new string[] { "=", "=" }
                    , new string[] { tmpclsAreaEntity.Id.ToString(), this.m_frmOperDef.txtId.Text }
                    , new string[] { "and", "" }))
                    {
                        childNode.Checked = false;
                        childNode.Parent.Checked = false;//剔除了子节点，也把父节点给剔除出去,添加权限的时候会用到
                    }
                    else
                    {
                        childNode.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// 设定区域权限
        /// </summary>
        /// <param name="tnRoot">区域权限树视图的根结点</param>
        protected void SetAreaRank(TreeNode tnRoot)
        {
            string[] FieldNameList = { "AO_AreaId", "AO_OperatorId" };
            // The Tag is the area id set by FillTreeView, and txtId supplies the operator id, so
            // txtId must hold the id of the operator being saved.
            string[] ValueList = { tnRoot.Tag.ToString(), this.m_frmOperDef.txtId.Text };
            string[] AndOrList = { "and", "" };
            string[] EqualNotList = { "=", "=" };
            // An unchecked node inserts an exclusion row, and a checked node deletes any row for
            // the same area and operator.
            if (!tnRoot.Checked)
            {
                //如果没有选中,则插入到权限表中
                this.m_clsDbOperate.InsertRecord("Area_Operator", FieldNameList, ValueList);
            }
            else
            {
                //如果选中,则从权限表中删除
                this.m_clsDbOperate.DeleteRecord("Area_Operator", FieldNameList, ValueList, EqualNotList, AndOrList);
            }
            // Recurses into every child, so the given node and its whole subtree are written in
            // preorder.
            for (int i = 0; i < tnRoot.Nodes.Count; i++)
            {
                TreeNode tnChild = tnRoot.Nodes[i];
                SetAreaRank(tnChild);
            }
        }

		#endregion

        #endregion
	}
}
