/*
 * Drives a user-management window whose list of users can be picked by an area tree or by a field
 * search. Control labels and message texts come from a resource ini file, and rows come from
 * database calls. On load, the handler sets the captions, fills the field combo, then builds the
 * area tree. Selecting the root node in that tree triggers the first list fill. Each action button
 * takes the user id stored in the first selected row's Tag and opens a modal child controller for
 * that user. Only the card-removal action writes to the database itself, inside a transaction.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using Brametia.Files;
using Brametia.DBServer;

using Bus.Public;
using Bus.Entity;

using App.View;

namespace App.Controller
{
	/// <summary>
	/// Owns the form and wires every handler in the constructor, so callers only need to show
	/// WSellMgtForm.
	/// </summary>
	public class WSellMgtCtr
	{
		/// <summary>
		/// The single form instance this controller drives; all handlers read and write its
		/// controls.
		/// </summary>
		private frmWSellMgt m_frmWSellMgt;
		/// <summary>
		/// Resource file read for every caption and message text, opened once from the application
		/// directory.
		/// </summary>
		private IniFile m_clsIniFile;
		/// <summary>
		/// Database helper shared by the list, tree and update code.
		/// </summary>
		private DbOperate m_clsDbOperate;

		public frmWSellMgt WSellMgtForm
		{
			get 
			{
				return m_frmWSellMgt;
			}
		}
		/// <summary>
		/// All handlers are attached here before the form is shown, so the Load event is guaranteed
		/// to run InitFormView, SetFormView and FillTreeView.
		/// </summary>
		public WSellMgtCtr()
		{
			m_frmWSellMgt = new frmWSellMgt();
			FormCtr.LoadSpecialEfficacy(m_frmWSellMgt);
			
			m_clsIniFile = new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

			m_frmWSellMgt.Load += new EventHandler(m_frmSellMgt_Load);
			m_frmWSellMgt.btnReturn.Click += new EventHandler(btnReturn_Click);
			m_frmWSellMgt.btnQuery.Click += new EventHandler(btnQuery_Click);
			m_frmWSellMgt.trevArea.AfterSelect += new TreeViewEventHandler(trevArea_AfterSelect);
			m_frmWSellMgt.cboField.SelectedIndexChanged += new EventHandler(cboField_SelectedIndexChanged);
			m_frmWSellMgt.btnAccount.Click += new EventHandler(btnAccount_Click);
			m_frmWSellMgt.btnCharge.Click += new EventHandler(btnCharge_Click);
			m_frmWSellMgt.btnOther.Click += new EventHandler(btnOther_Click);
			m_frmWSellMgt.btnOther1.Click += new EventHandler(btnOther1_Click);
			m_frmWSellMgt.btnRequest.Click += new EventHandler(btnRequest_Click);
			m_frmWSellMgt.btnDestroyed.Click +=new EventHandler(btnDestroyed_Click);
			
			m_frmWSellMgt.lstvUser.ColumnClick += new ColumnClickEventHandler(lstvUser_ColumnClick);
		}
		
		#region Loacl Function

		// 设置控制使用的文字
		private void InitFormView()
		{
			// Only the window title has a fallback text; the other keys use the two-argument
			// ReadFile.
			m_frmWSellMgt.Text = m_clsIniFile.ReadFile("frmWSellMgt","frmWSellMgt","Load error!").Trim();
			m_frmWSellMgt.btnAccount.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnAccount").Trim();//开户
			m_frmWSellMgt.btnCharge.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnCharge").Trim();//售电
			m_frmWSellMgt.btnReturn.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnReturn").Trim();//返回
			m_frmWSellMgt.lblField.Text = m_clsIniFile.ReadFile("frmWSellMgt","lblField").Trim();//查询字段
			m_frmWSellMgt.lblValue.Text = m_clsIniFile.ReadFile("frmWSellMgt","lblValue").Trim();//查询值
			m_frmWSellMgt.clmName.Text = m_clsIniFile.ReadFile("UserInfo","U_Name").Trim();//户名
			m_frmWSellMgt.clmID.Text = m_clsIniFile.ReadFile("UserInfo","U_Id").Trim();//用户号
			m_frmWSellMgt.clmPhone.Text = m_clsIniFile.ReadFile("UserInfo","U_Phone").Trim();//电话
			m_frmWSellMgt.clmAddress.Text = m_clsIniFile.ReadFile("UserInfo","U_Address").Trim();//地址
			m_frmWSellMgt.clmStatus.Text = m_clsIniFile.ReadFile("UserInfo","U_WStatus").Trim();//有/无卡表
			m_frmWSellMgt.clmUpdateDate.Text = m_clsIniFile.ReadFile("UserInfo","U_UpdateDate").Trim();//更新日期
			m_frmWSellMgt.clmPaperwork.Text = m_clsIniFile.ReadFile("UserInfo","U_Paperwork").Trim();//身份证号
			m_frmWSellMgt.btnDestroyed.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnDestroyed").Trim();
			m_frmWSellMgt.btnRequest.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnRequest").Trim();
			m_frmWSellMgt.btnQuery.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnQuery").Trim();
			m_frmWSellMgt.btnOther.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnOther").Trim();	
			m_frmWSellMgt.btnOther1.Text = m_clsIniFile.ReadFile("frmWSellMgt","btnOther1").Trim();	
		}

		// 设置控件可视状态
		private void SetFormView()
		{
			// The item order must match the index checks in btnQuery_Click: 0 is user id, 1 name,
			// 2 address, 3 paperwork.
			m_frmWSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt","FindByUserId").Trim());
			m_frmWSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt","FindByName").Trim());
			m_frmWSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt","FindByAddress").Trim());
			m_frmWSellMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmSellMgt","FindByPaperwork").Trim());
			// Setting the index raises SelectedIndexChanged, which calls FillListView. Because the
			// tree is still empty at this point, that call returns at the null-node check.
			m_frmWSellMgt.cboField.SelectedIndex = 0;
		}

		/// <summary>
		/// Lists the users of the selected area node only, without its child areas. It also resets
		/// any column sort so that rows keep the order returned by the query.
		/// </summary>
		private void FillListView()
		{
			m_frmWSellMgt.lstvUser.Items.Clear();
			m_frmWSellMgt.lstvUser.Sorting = SortOrder.None;

			if(m_frmWSellMgt.trevArea.SelectedNode==null)
			{
				return;
			}

			int intAreaId;
			// Tree node Tags hold the area id as set in FillTreeView and AddChildren, so this
			// parse relies on every node being built there.
			intAreaId = int.Parse(m_frmWSellMgt.trevArea.SelectedNode.Tag.ToString());
			
			// The join, relation, value and link arrays are read position by position, one
			// condition per index. With area 7 the conditions read: U_AreaId = A_Id and U_Status =
			// UK_Id and U_Status in (1,2,5) and A_Id = 7.
			string[] strColumn = {"*"};
			string[] strTable = {"UserInfo","Area","UserKind"};
			string[] strJoin = new string[]{"U_AreaId","U_Status","U_Status","A_Id"};
			string[] strValue = new string[]{"A_Id","UK_Id","(1,2,5)",intAreaId.ToString().Trim()};
			string[] strLink = new string[]{"and","and","and",""};
			string[] strRelation = new string[]{"=","="," in ","="};
			string strOrder = "order by U_Address";

			using(IDataReader oReader = m_clsDbOperate.GetRecord(strTable,strColumn,strJoin,strRelation,strValue,strLink,strOrder))
			{
				while(oReader.Read())
				{
					ListViewItem oFacItem = new ListViewItem();
					// The Add result replaces the ListViewItem created above; the user id becomes
					// the first column's text.
					oFacItem = m_frmWSellMgt.lstvUser.Items.Add(oReader["U_Id"].ToString().Trim());
					oFacItem.ImageIndex = 0;
					// The untrimmed id goes into the Tag; the action buttons read it back and trim
					// it before parsing.
					oFacItem.Tag = oReader["U_Id"].ToString();
					oFacItem.SubItems.Add(oReader["U_Name"].ToString().Trim());
					oFacItem.SubItems.Add(oReader["U_Address"].ToString().Trim());
					// A U_WStatus of 0 shows the WSell_NO text, and any other value shows
					// WSell_YES. btnDestroyed_Click sets this field to 0.
					if(int.Parse(oReader["U_WStatus"].ToString())==0)
					{
						oFacItem.SubItems.Add(m_clsIniFile.ReadFile("frmWSellMgt","WSell_NO").Trim());
					}
					else
					{
						oFacItem.SubItems.Add(m_clsIniFile.ReadFile("frmWSellMgt","WSell_YES").Trim());
					}
					oFacItem.SubItems.Add(oReader["U_Paperwork"].ToString().Trim());
					oFacItem.SubItems.Add(oReader["U_Phone"].ToString().Trim());
					oFacItem.SubItems.Add(oReader["U_UpdateDate"].ToString().Trim());
				}
			}
		}

		/// <summary>
		/// Reads every Area row into a list, then builds the tree from the first row read as the
		/// single root.
		/// </summary>
		private void FillTreeView()
		{
			m_frmWSellMgt.trevArea.Nodes.Clear();
			
			AreaEntity clsAreaEntity;
			ArrayList AreaList = new ArrayList();
			using(IDataReader oReader=m_clsDbOperate.GetRecord("Area","A_Id"))
			{
				while(oReader.Read())
				{
					clsAreaEntity = new AreaEntity();
					clsAreaEntity.Id = (int)oReader["A_Id"];
					clsAreaEntity.Name = oReader["A_Name"].ToString().Trim();
					clsAreaEntity.Parent = (int)oReader["A_Parent"];
					AreaList.Add(clsAreaEntity);
				}
			}
			// The first row is taken as the root without checking its parent. With no Area rows
			// this indexing throws, and the Load handler's catch shows the message.
			clsAreaEntity = (AreaEntity)AreaList[0];
			{
				TreeNode tnNode = new TreeNode(clsAreaEntity.Name);
				tnNode.Tag = clsAreaEntity.Id;
				
				AddChildren(tnNode,clsAreaEntity,AreaList);			
				m_frmWSellMgt.trevArea.Nodes.Add(tnNode);
				tnNode.ExpandAll();
				// Selecting the root raises AfterSelect, which fills the user list for the root
				// area.
				m_frmWSellMgt.trevArea.SelectedNode = tnNode;
			}
		}

		/// <summary>
		/// Recursively attaches every area whose Parent equals the given area's Id. Index 0 is
		/// skipped because it is the root. For example, with rows {1,root}, {2,parent 1} and
		/// {3,parent 2}, node 1 gets child 2 and node 2 gets child 3.
		/// </summary>
		private void AddChildren(TreeNode tnParent,AreaEntity clsAreaEntity,ArrayList AreaList)
		{
			for(int i=1;i<AreaList.Count;i++)
			{
				AreaEntity clsChildAreaEntity = (AreaEntity)AreaList[i];
				if(clsChildAreaEntity.Parent==clsAreaEntity.Id)
				{
					TreeNode tnNode = new TreeNode(clsChildAreaEntity.Name);
					tnNode.Tag = clsChildAreaEntity.Id;
					// The check asks for an Area_Operator row matching this area and the current
					// operator.
					string[] strTable = {"Area_Operator"};
					string[] strJoin = {"AO_AreaId","AO_OperatorId"};
					string[] strValue = {clsChildAreaEntity.Id.ToString(),OperatorEntityCtr.CurOperator.Id.ToString()};
					string[] strLink = {"and",""};
					string[] strRelation = {"=","="};
					// A child is added only when CheckRecord reports no match. An area with a
					// matching row is dropped together with its whole subtree, since recursion
					// happens only for added nodes. btnQuery_Click applies the same rule with its
					// not-in subquery.
					if(!m_clsDbOperate.CheckRecord(strTable,strJoin,strRelation,strValue,strLink))
					{
						tnParent.Nodes.Add(tnNode);
						AddChildren(tnNode,clsChildAreaEntity,AreaList);
					}
				}
			}
		}
		#endregion

		#region Event
		/// <summary>
		/// The order matters: SetFormView runs before the tree exists, so its index change does not
		/// load rows, and FillTreeView's root selection then does.
		/// </summary>
		private void m_frmSellMgt_Load(object sender, EventArgs e)
		{
			try
			{
				InitFormView();
				SetFormView();
				FillTreeView();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		// 返回
		private void btnReturn_Click(object sender, EventArgs e)
		{
			m_frmWSellMgt.Close();
		}
		// 模板设计
		private void btnBillDesign_Click(object sender, EventArgs e)
		{
			try
			{
				m_frmWSellMgt.Hide();
				DesignBillCtr clsDesignBillCtr = new DesignBillCtr();
				clsDesignBillCtr.DesignBillForm.ShowDialog();
				m_frmWSellMgt.Show();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each click flips between descending and ascending; the first click is always ascending
		/// because fills reset Sorting to None. The comparer receives the clicked column and 1 for
		/// descending or 0 for ascending.
		/// </summary>
		private void lstvUser_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			try
			{
				if (m_frmWSellMgt.lstvUser.Sorting == SortOrder.Ascending)
				{
					m_frmWSellMgt.lstvUser.Sorting = SortOrder.Descending;
					m_frmWSellMgt.lstvUser.ListViewItemSorter = new ListViewItemComparer(e.Column,1);
				}
				else
				{
					m_frmWSellMgt.lstvUser.Sorting = SortOrder.Ascending;
					m_frmWSellMgt.lstvUser.ListViewItemSorter = new ListViewItemComparer(e.Column,0);
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clearing the search text marks the list as showing the area's users rather than a search
		/// result.
		/// </summary>
		private void trevArea_AfterSelect(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.trevArea.SelectedNode==null)
				{
					return;
				}
				m_frmWSellMgt.txtValue.Text = "";
	
				FillListView();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// All action buttons need a selected row; with several selected, only the first is used.
		/// </summary>
		private void btnAccount_Click(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.lstvUser.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message1").Trim());
					return;
				}
				WAccountCtr clsWAccountCtr = new WAccountCtr();
				clsWAccountCtr.UserId = int.Parse(m_frmWSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
				clsWAccountCtr.WAccountForm.ShowDialog();
				
				// Refreshes the list after the modal dialog closes, so a changed card status shows
				// at once. The charge, other and request buttons do not refresh.
				trevArea_AfterSelect(sender,e);				
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnDestroyed_Click(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.lstvUser.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message1").Trim());
					return;
				}
				// Asks for confirmation first; answering No leaves the database untouched.
				if(MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message5"),"",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
				{
					return;
				}
				int intUserId = int.Parse(m_frmWSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());

				// The transaction is stored on the shared server object before both updates run.
				DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
				try
				{
					// Both writes must succeed together: the user's card status is reset to 0, and
					// the user's WAccount rows are disabled. If either write throws, the inner
					// catch shows the error and rolls back.
					m_clsDbOperate.UpdateRecord("UserInfo","U_WStatus","0","U_Id","=",intUserId.ToString());
					m_clsDbOperate.UpdateRecord("WAccount","WA_Enabled","0","WA_UserId","=",intUserId.ToString());
					
					DBOper.Server.Transaction.Commit();
					
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message6").Trim());
					// The refresh runs only after the commit. A refresh error is caught inside
					// trevArea_AfterSelect, so it cannot reach the rollback.
					trevArea_AfterSelect(sender,e);
				}
				catch(Exception err)
				{
					MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
					DBOper.Server.Transaction.Rollback();
					return;
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnCharge_Click(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.lstvUser.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message1").Trim());
					return;
				}
				WChargeCtr clsWChargeCtr = new WChargeCtr();
				clsWChargeCtr.UserId = int.Parse(m_frmWSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
				clsWChargeCtr.WChargeForm.ShowDialog();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnOther_Click(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.lstvUser.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message1").Trim());
					return;
				}
				WOtherCtr clsWHandCtr = new WOtherCtr();
				clsWHandCtr.UserId = int.Parse(m_frmWSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
				clsWHandCtr.WOtherForm.ShowDialog();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}		
		}

		private void btnOther1_Click(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.lstvUser.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message1").Trim());
					return;
				}
				WOther1Ctr clsWOther1Ctr = new WOther1Ctr();
				clsWOther1Ctr.UserId = int.Parse(m_frmWSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
				clsWOther1Ctr.WOther1Form.ShowDialog();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}		
		}

		private void btnRequest_Click(object sender, EventArgs e)
		{
			try
			{
				if(m_frmWSellMgt.lstvUser.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message1").Trim());
					return;
				}
				WRequestCtr clsWRequestCtr = new WRequestCtr();
				clsWRequestCtr.UserId = int.Parse(m_frmWSellMgt.lstvUser.SelectedItems[0].Tag.ToString().Trim());
				clsWRequestCtr.WRequestForm.ShowDialog();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}		
		}

		/// <summary>
		/// Changing the search field reloads the selected area's users, not a search result.
		/// </summary>
		private void cboField_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				FillListView();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Searches users across all areas, not just the selected tree node, and fills the same
		/// list columns as FillListView.
		/// </summary>
		private void btnQuery_Click(object sender, EventArgs e)
		{
			try
			{
				// An empty box stops with a message; whitespace-only text passes this check and is
				// trimmed to empty later.
				if(m_frmWSellMgt.txtValue.Text.Length<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message2"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}

				string strField;
				if(m_frmWSellMgt.cboField.SelectedIndex==0)
				{
					strField = "U_Id";
				}
				else if(m_frmWSellMgt.cboField.SelectedIndex==1)
				{
					strField = "U_Name";
				}
				else if(m_frmWSellMgt.cboField.SelectedIndex==2)
				{
					strField = "U_Address";					
				}
				else if(m_frmWSellMgt.cboField.SelectedIndex==3)
				{
					strField = "U_Paperwork";
				}
				else
				{
					// Unreachable while the combo has four items, but it defaults to the name
					// column.
					strField = "U_Name";
				}
					
				// A user-id search must parse as a long; otherwise the box is cleared and nothing
				// is queried.
				if(m_frmWSellMgt.cboField.SelectedIndex==0)//用户号查询
				{
					try
					{
						long.Parse(m_frmWSellMgt.txtValue.Text);
					}
					catch
					{
						MessageBox.Show(m_clsIniFile.ReadFile("frmWSellMgt","Message4"),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
						m_frmWSellMgt.txtValue.Text = "";
						return;
					}
				}

				m_frmWSellMgt.lstvUser.Items.Clear();
				m_frmWSellMgt.lstvUser.Sorting = SortOrder.None;

				string[] strColumn = {"*"};
				string[] strTable = {"UserInfo","Area","UserKind"};
				string[] strJoin = new string[]{"U_AreaId","U_Status",strField,"U_Status","A_Id"};
				// An id search compares the raw trimmed text with "="; other fields use a like
				// match on the text wrapped in % signs, passed through ToDbString. For example,
				// index 1 with "Li" gives U_Name like ToDbString("%Li%"). The last condition
				// leaves out areas linked to the current operator in Area_Operator, matching the
				// tree filter.
				string[] strValue = new string[]{"A_Id","UK_Id",m_frmWSellMgt.cboField.SelectedIndex==0 ? m_frmWSellMgt.txtValue.Text.Trim() : m_clsDbOperate.ToDbString("%"+m_frmWSellMgt.txtValue.Text.Trim()+"%"),"(1,2,5)","(select AO_AreaId from Area_Operator where AO_OperatorId = "+OperatorEntityCtr.CurOperator.Id+")"};
				string[] strLink = new string[]{"and","and","and","and",""};
				string[] strRelation = new string[]{"=","=",m_frmWSellMgt.cboField.SelectedIndex==0 ? "=" : " like "," in "," not in "};
				string strOrder = "order by U_Address";

				using(IDataReader oReader = m_clsDbOperate.GetRecord(strTable,strColumn,strJoin,strRelation,strValue,strLink,strOrder))
				{
					while(oReader.Read())
					{
						ListViewItem oFacItem = new ListViewItem();
						oFacItem = m_frmWSellMgt.lstvUser.Items.Add(oReader["U_Id"].ToString().Trim());
						oFacItem.ImageIndex = 0;
						oFacItem.Tag = oReader["U_Id"].ToString();
						oFacItem.SubItems.Add(oReader["U_Name"].ToString().Trim());
						oFacItem.SubItems.Add(oReader["U_Address"].ToString().Trim());
						// As in FillListView, the fourth column holds the card status text.
						if(int.Parse(oReader["U_WStatus"].ToString())==0)
						{
							oFacItem.SubItems.Add(m_clsIniFile.ReadFile("frmWSellMgt","WSell_NO").Trim());
						}
						else
						{
							oFacItem.SubItems.Add(m_clsIniFile.ReadFile("frmWSellMgt","WSell_YES").Trim());
						}
						oFacItem.SubItems.Add(oReader["U_Paperwork"].ToString().Trim());
						oFacItem.SubItems.Add(oReader["U_Phone"].ToString().Trim());
						oFacItem.SubItems.Add(oReader["U_UpdateDate"].ToString().Trim());
					}
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
	}
}
