/*
 * Shows operator log records, filtered by a time range and an optional operator, in a list view.
 * On load the texts come from the resource file. The date pickers are set to the whole current
 * day, and the operator combo gets an "all" entry followed by every operator name. A query joins
 * OperatorLog, Operator and DetailKind, keeps rows strictly between the two times and, unless the
 * first combo entry is chosen, rows of the named operator only. The title label drags the
 * borderless window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;

using Brametia.Files;
using Brametia.DBServer;

using Bus.Public;
using Bus.Entity;

using App.View;

namespace App.Controller
{
	/// <summary>
	/// 操作日志控制器
	/// </summary>
	public sealed class OperatorLogCtr
	{
		/// <summary>
		/// Log form created in the constructor and exposed read-only, so its events always stay
		/// wired to this controller.
		/// </summary>
		private frmOperLog m_frmOperLog;  // 操作记录界面
		private IniFile m_clsIniFile;	// ini文件
		private DbOperate m_clsDbOperate; // 数据库操作对象

		private Point m_clsMouseOff;	// 鼠标偏移量
        private bool m_bLeftFlag;	// 鼠标左键是否按下标志

		#region 属性

		/// <summary>
		/// 操作记录窗体
		/// </summary>
		public frmOperLog OperLogForm
		{
			get
			{
				return this.m_frmOperLog;
			}
		}		

		#endregion
		/// <summary>
		/// 操作日志控制器构造函数
		/// </summary>
		public OperatorLogCtr()
		{
			// 初始化各参数
			this.m_frmOperLog     = new frmOperLog();     // 操作记录界面
            FormCtr.LoadSpecialEfficacy(this.m_frmOperLog);

			// Resource file beside the application that supplies every caption and the combo's
			// first entry.
			this.m_clsIniFile     = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName); 
			this.m_clsDbOperate   = ServerFactory.CreateB(DBOper.Server);

			// 添加事件
			this.m_frmOperLog.Load       += new EventHandler(this.m_frmOperLogt_Load);
			this.m_frmOperLog.btnReturn.Click  += new EventHandler(this.btnReturn_Click);
			this.m_frmOperLog.btnQuery.Click   += new EventHandler(this.btnQuery_Click);
            this.m_frmOperLog.picClose.Click += new EventHandler(picClose_Click);

            this.m_frmOperLog.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            this.m_frmOperLog.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            this.m_frmOperLog.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
		}

		/// <summary>
		/// 初始化界面
		/// </summary>
		private void InitFormView()
		{
			// The title is read untrimmed, unlike every other text set here.
			this.m_frmOperLog.lblTitle.Text = this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"frmOperLog");
			this.m_frmOperLog.btnQuery.Text = this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"btnQuery").Trim();
			this.m_frmOperLog.btnReturn.Text= this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"btnReturn").Trim();
			// Column captions come from the OperatorLog section so they match the table's field
			// names elsewhere.
			this.m_frmOperLog.clmId.Text = this.m_clsIniFile.ReadFile(
				"OperatorLog",
				"OL_Id").Trim();
			this.m_frmOperLog.clmName.Text = this.m_clsIniFile.ReadFile(
				"OperatorLog",
				"OL_DetailKind").Trim();
			this.m_frmOperLog.clmOperator.Text = this.m_clsIniFile.ReadFile(
				"OperatorLog",
				"OL_Operator").Trim();
			this.m_frmOperLog.clmHappenDate.Text = this.m_clsIniFile.ReadFile(
				"OperatorLog",
				"OL_HappenDate").Trim();
			this.m_frmOperLog.grpInfo.Text = this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"grpInfo").Trim();
			this.m_frmOperLog.lblDate.Text = this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"lblDate").Trim();
			this.m_frmOperLog.lblTo.Text = this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"lblTo").Trim();
			this.m_frmOperLog.lblOperator.Text = this.m_clsIniFile.ReadFile(
				"frmOperLog",
				"lblOperator").Trim();
		}

		/// <summary>
		/// 界面加载
		/// </summary>
		/// <param name="sender">操作界面</param>
		/// <param name="e">定义参数</param>
		private void m_frmOperLogt_Load(object sender, EventArgs e)
		{
            // Texts are set first, then the pickers and combo; the combo must be filled before any
            // query, since the query reads its SelectedIndex.
            try
            {
                this.InitFormView();
                this.SetFormForm();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// 返回按钮
		/// </summary>
		/// <param name="sender">返回按钮</param>
		/// <param name="e">定义参数</param>
		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			this.m_frmOperLog.Close();
		}

		/// <summary>
		/// 查询按钮
		/// </summary>
		/// <param name="sender">查询按钮</param>
		/// <param name="e">定义参数</param>
		private void btnQuery_Click(object sender, System.EventArgs e)
		{

			try
			{
				// Picker values are formatted as text and passed through ToDbDateTime for the
				// database's date syntax.
				string strBegin = m_frmOperLog.dtpBegin.Value.ToString(
					"yyyy-MM-dd HH:mm:ss");    // 操作日志开始时间

				string strEnd   = m_frmOperLog.dtpEnd.Value.ToString(
					"yyyy-MM-dd HH:mm:ss");	  // 操作日志终止时间

				// 输出列名
				string[] strArrayColumns = {"OL_Id",
											   "DK_Name",
											   "O_Name",
											   "OL_HappenDate"};

				// 输出表名
				string[] strArrayTables = {"OperatorLog",
											  "Operator",
											  "DetailKind"};
				// 查询列名
				string[] strArrayWColumns = {"OL_DetailKind",
												"OL_Operator",
												"OL_HappenDate",
												"OL_HappenDate"};

				// 查询内容
				string[] strArrayWContent = {"DK_Id",
												"O_Id",
												this.m_clsDbOperate.ToDbDateTime(strBegin),
												this.m_clsDbOperate.ToDbDateTime(strEnd)};

				// 多个条件
				string[] strArrayWAnd = {"and","and","and",""};

				// 条件运算符
				string[] strArrayWOperate = {"=","=",">","<"};

				// The condition arrays line up by position: OL_DetailKind with DK_Id and
				// OL_Operator with O_Id, then OL_HappenDate > begin and < end. The last "and"
				// entry is empty because the suffix supplies its own connector.
				string strSqlString;

				// Index 0 is the "all" entry added first in SetFormForm, so no operator filter is
				// added.
				if (m_frmOperLog.cboOperator.SelectedIndex == 0)
				{
					strSqlString = "order by OL_Id";
				}
				else
				{
					// Adds a condition on the operator's name; the name is quoted by ToDbString,
					// and the leading "and" continues the generated conditions.
					strSqlString = "and O_Name = " + 
						this.m_clsDbOperate.ToDbString(this.m_frmOperLog.cboOperator.Text.Trim()) + 
						" order by OL_Id";
				}

				// The button is disabled during the fill because DoEvents below pumps messages and
				// could otherwise start a second query.
				m_frmOperLog.btnQuery.Enabled  = false;
				m_frmOperLog.lstvOperLog.Items.Clear();
				
				DbDataReader clsReader = this.m_clsDbOperate.GetRecord(strArrayTables,
					strArrayColumns,
					strArrayWColumns,
					strArrayWOperate,
					strArrayWContent,
					strArrayWAnd,
					strSqlString);

				try
				{
					while(clsReader.Read())
					{
						ListViewItem clsItem =  m_frmOperLog.lstvOperLog.Items.Add(
							clsReader["OL_Id"].ToString().Trim());
						// Every row uses the first image in the list view's image list.
						clsItem.ImageIndex = 0;
						clsItem.SubItems.Add(clsReader["DK_Name"].ToString().Trim());
						clsItem.SubItems.Add(clsReader["O_Name"].ToString().Trim());
						clsItem.SubItems.Add(clsReader["OL_HappenDate"].ToString().Trim());

						// Lets the window repaint while many rows are added.
						Application.DoEvents();
					}
				}
				finally
				{
					// The reader is disposed even if reading a row throws.
					if (clsReader != null) ((IDisposable)clsReader).Dispose();
				}
				
				m_frmOperLog.btnQuery.Enabled = true;

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				// Re-enables the button after an error so the user can query again.
				m_frmOperLog.btnQuery.Enabled = true;
			}
		}

		/// <summary>
		/// 初始化窗体
		/// </summary>
		private void SetFormForm()
		{
			// The default range covers today from 00:00:00 to 23:59:59; because the bounds are
			// strict, rows stamped exactly at those times are not listed.
			m_frmOperLog.dtpBegin.Value = DateTime.Parse(
				DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");

			m_frmOperLog.dtpEnd.Value   = DateTime.Parse(
				DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");

			// The "all operators" text goes in first so that index 0 means no filter in
			// btnQuery_Click.
			m_frmOperLog.cboOperator.Items.Add(
				this.m_clsIniFile.ReadFile("frmOperLog", 
				"cboOperator").Trim());

			// Operator names are added in O_Id order after the "all" entry.
			DbDataReader clsReader = this.m_clsDbOperate.GetRecord(
				"Operator",
				"order by O_Id");

			try
			{
				while(clsReader.Read())
				{
					m_frmOperLog.cboOperator.Items.Add(
						clsReader["O_Name"].ToString().Trim());
				}
			}
			finally
			{
				if (clsReader != null) ((IDisposable)clsReader).Dispose();
			}
			// Selects the "all" entry so the first query lists every operator.
			m_frmOperLog.cboOperator.SelectedIndex = 0;
		} 
        #region 关闭、移动支持事件
        private void picClose_Click(object sender, EventArgs e)
        {
            this.m_frmOperLog.Close();
        }

        /// <summary>
        /// Same title-label drag as the card form: the press records the negated point inside the
        /// label, moves add it to the screen cursor position, and release ends the drag.
        /// </summary>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_frmOperLog.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                this.m_clsMouseOff = new Point(-e.X, -e.Y); //得到变量的值
                this.m_bLeftFlag = true;                  //点击左键按下时标注为true;
            }
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_frmOperLog.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (this.m_bLeftFlag)
            {
                Point pt = Control.MousePosition; //得到鼠标的位置
                pt.Offset(this.m_clsMouseOff.X, this.m_clsMouseOff.Y); //设置移动后的位置
                this.m_frmOperLog.Location = pt; //窗体移动
            }
        }

        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_frmOperLog.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (this.m_bLeftFlag)
            {
                this.m_bLeftFlag = false;//释放左键时标记设为false
            }
        }
        #endregion
	}
}
