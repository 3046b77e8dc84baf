/*
 * Drives a query-and-report screen. The Load handler fills the filter lists from the resource file
 * and the database. Each report button then reads the same filters: account kind, price, operator,
 * area, search field and value, and date range. It builds index-aligned arrays of tables, columns,
 * comparisons, values and joiners, and uses them twice: once through GetRecord to read summary
 * totals, and once through GetQueryString to produce the detail SQL that a Grid++ report template
 * runs itself. The totals go into named report boxes before a preview dialog opens. Load must run
 * before any handler reads a selected index.
 */
using System;
using App.View;
using Bus.Entity;
using Bus.Customer;
using Bus.Meter;
using Bus.Public;
using Brametia.Files;
using Brametia.DBServer;
using gregn6Lib;

namespace App.Controller
{
    #region 类 QueryMgtCtr
    /// <summary>
    /// Controller that owns one frmQueryMgt instance and every handler attached to its controls.
    /// The form is created once and reused, so list contents, checkbox states and typed values
    /// carry over from one report run to the next. m_frmMain is the only member set from outside.
    /// The return button closes it together with the query form.
    /// </summary>
    public sealed class QueryMgtCtr
    {

        #region << 数据成员 >>

        /// <summary>
        /// The single view this controller drives. Every handler reads its filters from this
        /// instance and hides or shows it around report previews.
        /// </summary>
        private frmQueryMgt m_frmQueryMgt;
        /// <summary>
        /// Source of all captions and message texts. Each ReadFile call names a section and a key,
        /// and results are trimmed before they are shown. Several keys come from sections named
        /// after other screens or tables, so editing those sections changes this form too.
        /// </summary>
        private IniFile m_clsIniFile;
        /// <summary>
        /// Database helper used in two ways. It reads directly (GetRecord, GetFieldValue), and it
        /// produces SQL text (GetQueryString, ToDbString, ToDbDateTime) that the report templates
        /// later execute over their own connection.
        /// </summary>
        private DbOperate m_clsDbOperate;
        /// <summary>
        /// Main window reference assigned by the caller. btnReturn_Click closes it immediately
        /// after the query form, so it has to be set before the user can press that button.
        /// </summary>
        public frmMain m_frmMain;

        #endregion

        #region << 属性说明 >>
        /// <summary>
        /// Gives the caller the form to show. Nothing is filled until the form raises Load, which
        /// runs InitFormView and SetFormView.
        /// </summary>
        public frmQueryMgt QueryMgtForm
        {
            // Returns the instance created in the constructor; the property never replaces it.
            get { return m_frmQueryMgt; }
        }

        #endregion

        #region << 构造函数 >>
        /// <summary>
        /// Creates the form and helpers, then attaches every handler. The order matters: the
        /// resource file and the database helper must exist before Load fires, because the Load
        /// handler reads captions and lists through them. Handlers are attached once here and never
        /// detached.
        /// </summary>
        public QueryMgtCtr()
        {
            // 定义视图类
            m_frmQueryMgt = new frmQueryMgt();
            // 初始化窗体的特效数据
            FormCtr.LoadSpecialEfficacy(m_frmQueryMgt);

            // The resource path is the application directory followed by the resource file name
            // held in FileOper.ResFileName. Later, only the form caption read passes a third
            // argument to ReadFile; every other key is read with two.
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            // Creates the database helper for the server described by DBOper.Server. The same
            // DBOper settings later build the report connection strings, so both paths reach the
            // same database.
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

            // Load is the single point where the lists are filled; every other handler assumes the
            // combo boxes already hold the all entry and their rows.
            m_frmQueryMgt.Load += new EventHandler(m_frmSellQuery_Load);
            // The return button closes both this form and the main window.
            m_frmQueryMgt.btnReturn.Click += new EventHandler(btnReturn_Click);
            // A change of search field enables the value box, or disables and empties it.
            m_frmQueryMgt.cboField.SelectedIndexChanged += new EventHandler(cboField_SelectedIndexChanged);
            // Buttons for the Detail-based reports: the transaction list and the summaries by area
            // and by operator.
            m_frmQueryMgt.btnDetail.Click += new EventHandler(btnDetail_Click);
            m_frmQueryMgt.btnSummaryByArea.Click += new EventHandler(btnSummaryByArea_Click);
            m_frmQueryMgt.btnSummaryByOper.Click += new EventHandler(btnSummaryByOper_Click);
            // A change of account kind rebuilds the price list and reapplies the meter-specific
            // layout through SetFormView.
            m_frmQueryMgt.cboAccountKind.SelectedIndexChanged += new EventHandler(cboAccountKind_SelectedIndexChanged);
            // These two reports work on QueryDetail rows for one chosen kind. SetFormView hides
            // them while the all kind is selected.
            m_frmQueryMgt.btnUserAmount.Click += new EventHandler(btnUserAmount_Click);
            m_frmQueryMgt.btnNoQuery.Click += new EventHandler(btnNoQuery_Click);
            // The account list and the change list ignore some of the filters that the other
            // reports apply.
            m_frmQueryMgt.btnPublishUser.Click += new EventHandler(btnPublishUser_Click);
            m_frmQueryMgt.btnChangeUser.Click += new EventHandler(btnChangeUser_Click);
            // The key filter keeps the amount box to digits and backspace. btnQuery_Click still
            // checks the text with long.TryParse before using it.
            m_frmQueryMgt.txtAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtAmount_KeyPress);
            // The amount query compares each user's summed charge amount with the typed amount,
            // using the operator chosen in cboIndex.
            m_frmQueryMgt.btnQuery.Click += new EventHandler(btnQuery_Click);
            m_frmQueryMgt.btnNoCharge.Click += new EventHandler(btnNoCharge_Click);
            // The WDetail-based reports take the same filter arrays but use the WAccount and
            // WDetail tables and ignore account kind and price.
            m_frmQueryMgt.btnWDetail.Click += new EventHandler(btnWDetail_Click);
            m_frmQueryMgt.btnWOther.Click += new EventHandler(btnWOther_Click);
            m_frmQueryMgt.btnSummaryByCharge.Click += new EventHandler(btnSummaryByCharge_Click);
            m_frmQueryMgt.btnSummaryByOther.Click += new EventHandler(btnSummaryByOther_Click);
        }

        #endregion

        #region << 方法说明 >>


        #region ** 显示视图 **
        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitFormView()
        {
            //-------------------------------显示信息------------------------------
            //窗体
            m_frmQueryMgt.Text = m_clsIniFile.ReadFile("frmQueryMgt", "frmQueryMgt", "Load error!").Trim();
            // Button, group and label captions come from the frmQueryMgt section. All are read
            // once per Load, so a change to the resource file shows only when the form is loaded
            // again.
            m_frmQueryMgt.btnDetail.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnDetail").Trim();
            m_frmQueryMgt.btnSummary.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnSummary").Trim();
            m_frmQueryMgt.btnSummaryByArea.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnSummaryByArea").Trim();
            m_frmQueryMgt.btnSummaryByOper.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnSummaryByOper").Trim();
            m_frmQueryMgt.btnReturn.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnReturn").Trim();
            // The account kind, area, operator and price labels reuse column captions from the
            // Price, UserInfo, Detail and Account sections, so renaming those keys changes these
            // labels as well.
            m_frmQueryMgt.lblAccountKind.Text = m_clsIniFile.ReadFile("Price", "P_AccKindId").Trim();
            m_frmQueryMgt.grpDetailKind.Text = m_clsIniFile.ReadFile("frmQueryMgt", "grpDetailKind").Trim();
            m_frmQueryMgt.grpQuery.Text = m_clsIniFile.ReadFile("frmQueryMgt", "grpQuery").Trim();
            m_frmQueryMgt.grpDate.Text = m_clsIniFile.ReadFile("frmQueryMgt", "grpDate").Trim();
            m_frmQueryMgt.lblArea.Text = m_clsIniFile.ReadFile("UserInfo", "U_AreaId").Trim();
            m_frmQueryMgt.lblOperator.Text = m_clsIniFile.ReadFile("Detail", "D_OperatorId").Trim();
            m_frmQueryMgt.lblBegin.Text = m_clsIniFile.ReadFile("frmQueryMgt", "lblBegin").Trim();
            m_frmQueryMgt.lblEnd.Text = m_clsIniFile.ReadFile("frmQueryMgt", "lblEnd").Trim();
            m_frmQueryMgt.lblField.Text = m_clsIniFile.ReadFile("frmQueryMgt", "lblField").Trim();
            m_frmQueryMgt.lblValue.Text = m_clsIniFile.ReadFile("frmQueryMgt", "lblValue").Trim();
            m_frmQueryMgt.lblPriceKind.Text = m_clsIniFile.ReadFile("Account", "AC_PriceId").Trim();
            m_frmQueryMgt.btnUserAmount.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnUserAmount").Trim();
            m_frmQueryMgt.btnNoQuery.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnNoQuery").Trim();
            m_frmQueryMgt.btnPublishUser.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnPublishUser").Trim();
            m_frmQueryMgt.btnUserQuery.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnUserQuery").Trim();
            m_frmQueryMgt.btnChangeUser.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnChangeUser").Trim();
            m_frmQueryMgt.grpQueryAmount.Text = m_clsIniFile.ReadFile("frmQueryMgt", "grpQueryAmount").Trim();
            m_frmQueryMgt.lblAmount.Text = m_clsIniFile.ReadFile("frmQueryMgt", "lblAmount").Trim();
            m_frmQueryMgt.btnQuery.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnQuery").Trim();
            m_frmQueryMgt.btnNoCharge.Text = m_clsIniFile.ReadFile("frmQueryMgt", "btnNoCharge").Trim();

            //收费类型名称
            m_frmQueryMgt.chkAccount.Text = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "13", "").Trim();
            // Each charge-type checkbox shows the DK_Name of one DetailKind row: 13 for
            // chkAccount, 14 for chkCharge, 23 for chkFreeCharge, 15 for chkChangeCard, 16 for
            // chkChangeMeter and 17 for chkDestroyed. btnDetail_Click adds the same Ids to its
            // D_KindId list when a box is checked, so a caption and its filter match only while
            // both places use the same number.
            m_frmQueryMgt.chkCharge.Text = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "14", "").Trim();
            m_frmQueryMgt.chkFreeCharge.Text = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "23", "").Trim();
            m_frmQueryMgt.chkChangeCard.Text = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "15", "").Trim();
            m_frmQueryMgt.chkChangeMeter.Text = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "16", "").Trim();
            m_frmQueryMgt.chkDestroyed.Text = m_clsDbOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "17", "").Trim();

            //查询字段
            m_frmQueryMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAll").Trim());
            // The order of these items sets the meaning of cboField indexes in every report
            // handler: 0 all, 1 U_Id, 2 U_Name, 3 U_Address, 4 U_Paperwork, 5 AC_MeterSn.
            // Inserting or reordering an item here shifts that mapping everywhere.
            m_frmQueryMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByUserId").Trim());
            m_frmQueryMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByName").Trim());
            m_frmQueryMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAddress").Trim());
            m_frmQueryMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByPaperwork").Trim());
            m_frmQueryMgt.cboField.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByMeterSn").Trim());
            // Index 0 means no search field, so the value box starts disabled. Setting the index
            // also raises cboField_SelectedIndexChanged, which keeps this pairing afterwards.
            m_frmQueryMgt.cboField.SelectedIndex = 0;
            // Disabled here as well, because the index may already have been 0, in which case the
            // change event does not fire.
            m_frmQueryMgt.txtValue.Enabled = false;

            //日期信息
            m_frmQueryMgt.dtpBegin.Value = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
            // The range starts as today from 00:00:00 to 23:59:59. Today's date is formatted as
            // yyyy-MM-dd, the fixed time is appended, and the text is parsed back. The handlers
            // later compare with >= and <=, so every whole second of that day falls inside the
            // range.
            m_frmQueryMgt.dtpEnd.Value = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");

            //初始化帐户类型
            m_frmQueryMgt.cboAccountKind.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAll").Trim());
            // The all entry goes in first, so AccountKind rows start at index 1 in AK_Id order.
            // Handlers test SelectedIndex != 0 to decide whether to filter by kind, and they loop
            // from index 1 when they need every kind.
            using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord("AccountKind", "order by AK_Id"))
            {
                // Each row adds its trimmed AK_Name. Later lookups go from this displayed name
                // back to an Id or a meter type, so the list holds names only.
                while (oDbDataReader.Read())
                {
                    m_frmQueryMgt.cboAccountKind.Items.Add(oDbDataReader["AK_Name"].ToString().Trim());
                }
            }
            // Always true once the all entry is present, so index 0 is selected. That change
            // raises cboAccountKind_SelectedIndexChanged, which runs SetFormView during
            // InitFormView, before the Load handler calls it again.
            if (m_frmQueryMgt.cboAccountKind.Items.Count > 0)
            {
                m_frmQueryMgt.cboAccountKind.SelectedIndex = 0;
            }
            // cboIndex is not filled in this class. Its first item is selected only when the form
            // already holds items.
            if (m_frmQueryMgt.cboIndex.Items.Count > 0)
            {
                m_frmQueryMgt.cboIndex.SelectedIndex = 0;
            }

            //初始化操作员
            if (OperatorEntityCtr.CurOperator.Id == 1)
            {
                // Operator Id 1 gets the all entry followed by every operator in O_Id order, so
                // for that Id, index 0 means no operator filter.
                m_frmQueryMgt.cboOperator.Items.Clear();
                m_frmQueryMgt.cboOperator.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAll").Trim());
                // Reads whole Operator rows and keeps only the trimmed O_Name. Handlers later turn
                // the name back into an Id with OperatorEntityCtr.NameToId.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord("Operator", "order by O_Id"))
                {
                    while (oDbDataReader.Read())
                    {
                        m_frmQueryMgt.cboOperator.Items.Add(oDbDataReader["O_Name"].ToString().Trim());
                    }
                }
                // Index 0 is the all entry in this branch.
                if (m_frmQueryMgt.cboOperator.Items.Count > 0)
                {
                    m_frmQueryMgt.cboOperator.SelectedIndex = 0;
                }
            }
            else
            {
                // Any other operator sees only its own name, with no all entry. This is why the
                // report handlers also apply the operator filter whenever the current Id is not 1,
                // even though the selected index is then 0.
                m_frmQueryMgt.cboOperator.Items.Clear();
                // The row is looked up by the current operator's Id, so at most that operator's
                // name is added.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord("Operator", "O_Name", "O_Id", "=", OperatorEntityCtr.CurOperator.Id.ToString(), "order by O_Id"))
                {
                    while (oDbDataReader.Read())
                    {
                        m_frmQueryMgt.cboOperator.Items.Add(oDbDataReader["O_Name"].ToString().Trim());
                    }
                }
                // If the lookup returns no row, the list stays empty and no index is selected. The
                // handlers then read an empty operator name.
                if (m_frmQueryMgt.cboOperator.Items.Count > 0)
                {
                    m_frmQueryMgt.cboOperator.SelectedIndex = 0;
                }
            }

            //初始化区域
            m_frmQueryMgt.cboArea.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAll").Trim());
            // Areas are read with a not in subquery: every area except those listed in
            // Area_Operator for the current operator. When the all area is chosen, the report
            // handlers apply the same exclusion, so the all choice and the listed names cover the
            // same areas.
            string[] strField = new string[1] { "*" };
            string[] strTable = new string[1] { "Area" };
            string[] strFieldKeyValue = new string[1] { "A_Id" };
            // The current operator's Id is concatenated into the subquery text as a number, closed
            // by the parenthesis.
            string[] strKeyValue = new string[1] { "(select AO_AreaId from Area_Operator where AO_OperatorId =" + OperatorEntityCtr.CurOperator.Id.ToString() + ")" };
            string[] strLogic = new string[1] { "" };
            // The single comparison is not in, pairing A_Id with the subquery above. The empty
            // joiner ends the condition list before the order text.
            string[] strCompare = new string[1] { "not in" };
            string strOrder = " order by A_Id";
            // Each returned row adds its trimmed A_Name after the all entry, in A_Id order.
            using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(strTable, strField, strFieldKeyValue, strCompare, strKeyValue, strLogic, strOrder))
            {
                while (oDbDataReader.Read())
                {
                    m_frmQueryMgt.cboArea.Items.Add(oDbDataReader["A_Name"].ToString().Trim());
                }
            }
            // Always true after the all entry, so index 0 (all areas) starts selected.
            if (m_frmQueryMgt.cboArea.Items.Count > 0)
            {
                m_frmQueryMgt.cboArea.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the price list for the chosen account kind and lets the matching meter type
        /// adjust the form. It runs on Load and on every kind change. Each run also resets the
        /// search field to index 0 and disables the value box, so changing the kind discards the
        /// chosen search field.
        /// </summary>
        private void SetFormView()
        {
            // Guards a call made while the kind list is still empty. After InitFormView the list
            // always holds at least the all entry.
            if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
            {
                return;
            }

            
            // A specific kind limits the price list to Price rows whose P_AccKindId is that kind's
            // Id, ordered by P_Id. The all kind leaves only the all entry, so a price can be
            // chosen only after a kind is chosen.
            if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
            {
                // The kind's Id is looked up from its trimmed display name through
                // AccountKindEntityCtr.
                int iAccKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                // Cleared first, so repeated kind changes do not stack entries from earlier kinds.
                m_frmQueryMgt.cboPriceKind.Items.Clear();
                m_frmQueryMgt.cboPriceKind.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAll").Trim());
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord("Price", "P_Name", "P_AccKindId", "=", iAccKindId.ToString(), "order by P_Id"))
                {
                    while (oDbDataReader.Read())
                    {
                        m_frmQueryMgt.cboPriceKind.Items.Add(oDbDataReader["P_Name"].ToString().Trim());
                    }
                }
            }
            else
            {
                // With all kinds selected, the price list holds only the all entry, which the
                // handlers read as no price filter.
                m_frmQueryMgt.cboPriceKind.Items.Clear();
                m_frmQueryMgt.cboPriceKind.Items.Add(m_clsIniFile.ReadFile("frmQueryMgt", "FindByAll").Trim());
            }
            // Index 0 exists in both branches, so this selection is valid whichever branch ran.
            m_frmQueryMgt.cboPriceKind.SelectedIndex = 0;
            // Resetting the field raises cboField_SelectedIndexChanged when the index actually
            // changes, which also empties the value box.
            m_frmQueryMgt.cboField.SelectedIndex = 0;
            m_frmQueryMgt.txtValue.Enabled = false;

            // For a specific kind, the AK_MeterId of the row with that AK_Name picks a meter class
            // from MeterFactoty. That class then configures the form for its meter type through
            // SetViewForm.
            if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
            {

                // The kind name is quoted with ToDbString before it is compared. The text returned
                // for AK_MeterId is parsed with int.Parse, so a non-numeric result throws and is
                // reported by the caller's catch.
                int iSellWayId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Text.Trim()), "-1"));
                Meter_Base oMeter_tmp = MeterFactoty.Create(iSellWayId);
                oMeter_tmp.SetViewForm(m_frmQueryMgt);
             }
            else
            {
                // With the all kind selected, the per-kind buttons for user amounts and for
                // accounts without readings are hidden. Their handlers look up the selected kind
                // by name and do not test for the all entry themselves.
                m_frmQueryMgt.btnUserAmount.Visible = false; 
                m_frmQueryMgt.btnNoQuery.Visible = false;
            }
        }

        #endregion
        #region ** 过程处理 **

        #region ** 过程处理 ** private void m_frmSellQuery_Load(object sender, EventArgs e)
        /// <summary>
        /// Load handler. It fills the lists first and then applies the layout that depends on the
        /// kind. Any exception, such as a failed read of the database or the resource file, is
        /// shown in an error box, and the form keeps whatever was filled before the failure.
        /// </summary>
        private void m_frmSellQuery_Load(object sender, EventArgs e)
        {
            try
            {
                //初始窗体
                InitFormView();
                // Runs after InitFormView because it needs the filled kind list and the controls
                // that InitFormView reset.
                SetFormView();
            }
            catch (Exception Err)
            {
                // The message box shows only the exception text, with an empty title.
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ** 过程处理 ** void txtAmount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        /// <summary>
        /// Keeps the amount box numeric at the keyboard. Any character outside '0' to '9' other
        /// than backspace (char 8) is replaced by the null character, which the text box then does
        /// not insert.
        /// </summary>
        void txtAmount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                // The single | evaluates both comparisons; for these char tests the result is the
                // same as with ||.
                if (e.KeyChar < '0' | e.KeyChar > '9')//输入数字和退格键
                    if (e.KeyChar != (char)8)
                    {
                        // Replacing the key with char 0 drops it; the return leaves the handler
                        // without further checks.
                        e.KeyChar = (char)0;
                        return;
                    }
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnReturn_Click(object sender, EventArgs e)
        /// <summary>
        /// 返回
        /// </summary>
        private void btnReturn_Click(object sender, EventArgs e)
        {
            // Closes the query form and then the main window, in that order.
            m_frmQueryMgt.Close();
            // Uses the reference set by the caller.
            m_frmMain.Close();
        }
        #endregion
        #region ** 过程处理 ** private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Index 0 means no search field. The value box is then disabled and emptied, so every
        /// report builds its like pattern from an empty value, which leaves only the two wildcards.
        /// </summary>
        private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any other index enables the box but keeps its text, so a value typed for one field
            // stays when the user switches to another.
            if (m_frmQueryMgt.cboField.SelectedIndex == 0)
            {
                m_frmQueryMgt.txtValue.Enabled = false;
                m_frmQueryMgt.txtValue.Text = "";
            }
            else
            {
                m_frmQueryMgt.txtValue.Enabled = true;
            }
        }
        #endregion
        #region ** 过程处理 ** void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Reruns SetFormView so the price list and the meter-specific layout follow the new kind.
        /// Errors appear in a message box instead of leaving the event.
        /// </summary>
        void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Also runs during InitFormView, when the first kind is selected there.
                SetFormView();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnDetail_Click(object sender, EventArgs e)
        /// <summary>
        /// Builds the transaction detail report. First a totals query reads money, amount and row
        /// count for Detail rows that match the filters and the checked charge types. Then the
        /// Detail.grf template runs the matching row query, ordered by D_HappenDate. The query form
        /// is hidden while the preview is open.
        /// </summary>
        private void btnDetail_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;
                int iAccountKindId;
                int iPriceId;
                int iOperId;
                int iAreaId;

                // Both bounds become yyyy-MM-dd HH:mm:ss text, which ToDbDateTime turns into
                // database date literals when the value arrays are built.
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");


                // After InitFormView has added the all entry, this count is at least 1. The check
                // matters only when loading stopped early.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }


                // A chosen search field needs a non-empty trimmed value; otherwise Message2 is
                // shown and no query runs.
                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                // A user Id search compares with = and the raw text, so the text must first parse
                // as a long. Only whether parsing succeeds matters. For example, 12a fails and
                // shows Message3, while 1001 passes.
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                // Maps the field index to its column, following the order in which InitFormView
                // added the cboField items. Index 0 falls back to U_Name and, with the emptied
                // value box, a pattern made of the two wildcards only.
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }


                // The eight tables are linked through the first seven equal pairs in the arrays
                // below: Area to UserInfo, UserInfo to Account, Account to Price, Price to
                // AccountKind, Account to Detail, Detail to DetailKind, and Detail to Operator.
                string[] TableName = new string[8] { "Area", "UserInfo", "Account", "Price", "AccountKind", "Detail", "DetailKind", "Operator" };

                // The report row query selects every column of the joined tables; the template
                // picks the columns it shows.
                string[] Field = new string[1] { "*" };
                // The totals query returns a single aggregate row, and its three aliases are read
                // back by name below.
                string[] strGroupField = new string[3] { "sum(D_ChargeMoney) As SumOperMoney", "sum(D_ChargeAmount) As SumOperAmount", "count(*) As SumOperCount" };
                // FieldKeyValue, KeyValue, Compare and Logic are index-aligned with ten entries
                // each: seven join pairs, the search column, and the lower and upper bounds on
                // D_HappenDate. Adding a condition means adding an entry at the same position in
                // all four arrays.
                string[] FieldKeyValue = new string[10] { "A_Id", "U_Id", "AC_PriceId", "P_AccKindId", "AC_Id", "D_KindId", "D_OperatorId", s_tmp, "D_HappenDate", "D_HappenDate" };
                // The search value is a %text% pattern for every field except index 1, where the
                // plain numeric text is used. For example, field 2 with text ab gives the pattern
                // %ab%, and field 1 with 1001 gives 1001.
                string[] KeyValue = new string[10] { "U_AreaId", "AC_UserId", "P_Id", "AK_Id", "D_AccountId", "DK_Id", "O_Id", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                // Every joiner is and, so the extra text passed last starts with a bare condition
                // and ends without a joiner.
                string[] Logic = new string[10] { "and", "and", "and", "and", "and", "and", "and", "and", "and", "and" };
                // The search slot's comparison follows the same index test as its value: like for
                // patterns and = for the user Id. Value and comparison must change together.
                string[] Compare = new string[10] { "=", "=", "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                // strWhere feeds the report SQL and ends with the order by. strGroupOrder feeds
                // the totals query and holds the same conditions without the order by, because a
                // single aggregate row has nothing to order. Both are extended in step.
                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";
                // Each optional filter is written as a condition followed by and, so the final
                // D_KindId clause closes the chain without a trailing joiner.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                    // Set only when a specific kind is chosen; the kind Id comes from its display
                    // name.
                    strWhere = "AK_Id = " + iAccountKindId.ToString() + " and ";
                    strGroupOrder = "AK_Id = " + iAccountKindId.ToString() + " and ";
                }
                // The price list has real entries only when a kind is chosen, so for the all kind
                // this test is false.
                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = "P_Id = " + iPriceId.ToString() + " and ";
                    strGroupOrder = "P_Id = " + iPriceId.ToString() + " and ";
                }
                // The operator filter applies when a specific operator is chosen. It also applies
                // for any operator whose Id is not 1, whose list holds only that operator's own
                // name.
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    // Converts the selected name back into an operator Id.
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "O_Id = " + iOperId.ToString() + " and ";
                    strGroupOrder = strGroupOrder + "O_Id = " + iOperId.ToString() + " and ";
                }
                // Without a chosen area, the Area_Operator exclusion used to fill cboArea is
                // applied instead. This keeps the all choice equal to the areas in the list.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "A_Id = " + iAreaId.ToString() + " and ";
                    strGroupOrder = strGroupOrder + "A_Id = " + iAreaId.ToString() + " and ";
                }
                else
                {
                    strWhere = strWhere + "A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id .ToString()+ ") and ";
                    strGroupOrder = strGroupOrder + "A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ") and ";
                }
                // The kind list opens with 0, so it stays valid SQL when no box is checked. With
                // chkAccount and chkCharge checked it reads D_KindId in (0,13,14); with none
                // checked it reads D_KindId in (0).
                strWhere +=  "D_KindId in (0";
                strGroupOrder +=  "D_KindId in (0";
                // Each checked box appends its Id with a leading comma to both texts. The order of
                // these tests fixes the order of Ids in the list, which does not change the
                // result.
                if (m_frmQueryMgt.chkAccount.Checked)
                { 
                    strWhere += ",13"; 
                    strGroupOrder +=",13";
                }
                if (m_frmQueryMgt.chkCharge.Checked)
                {
                    strWhere += ",14";
                    strGroupOrder += ",14";
                }
                if (m_frmQueryMgt.chkChangeCard.Checked)
                {
                    strWhere += ",15";
                    strGroupOrder += ",15";
                }
                if (m_frmQueryMgt.chkChangeMeter.Checked)
                {
                    strWhere += ",16";
                    strGroupOrder += ",16";
                }
                if (m_frmQueryMgt.chkDestroyed.Checked)
                {
                    strWhere += ",17";
                    strGroupOrder += ",17";
                }
                // chkFreeCharge adds 23 last, although its caption was read third.
                if (m_frmQueryMgt.chkFreeCharge.Checked)
                {
                    strWhere += ",23";
                    strGroupOrder += ",23";
                }
                // Only the report text gets the order by.
                strWhere += ") order by D_HappenDate";
                // The totals text is closed with just the parenthesis, so it ends on the kind
                // list.
                strGroupOrder += ")";

                // The totals stay 0 unless the aggregate row has a value.
                double dPerAmount = 0;
                double dPerMoney = 0;
                int iPerCount = 0;
                // The first row of the aggregate query holds the totals. A sum over no rows comes
                // back as a database null whose text is empty; the length test catches that and
                // leaves all three totals at 0.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    // The aggregate query yields at most one row, so a single Read is enough.
                    if (oDbDataReader.Read())
                    {
                        // Only the amount sum is tested. When it is empty, the money sum and the
                        // count are not read either.
                        if (oDbDataReader["SumOperAmount"].ToString().Length > 0)
                        {
                            dPerAmount = double.Parse(oDbDataReader["SumOperAmount"].ToString());
                            dPerMoney = double.Parse(oDbDataReader["SumOperMoney"].ToString());
                            // The count column is unboxed directly as int, so the provider must
                            // return it as a 32-bit integer.
                            iPerCount = (int)oDbDataReader["SumOperCount"];
                        }
                    }
                }
                //创建并载入报表模版文件

                GridppReport oGridppReport = new GridppReportClass();
                // Templates load from the Report folder beside the executable. Each template must
                // define every control name used below with ControlByName.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\Detail.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The report runs this SQL itself over a connection string built from the DBOper
                // settings. The detail rows are therefore fetched separately from the totals read
                // above, and both use the same arrays, so rows and totals come from the same joins
                // and conditions.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);
                // The units text comes from meter types. A specific kind gives its own units. The
                // all kind gathers the units of every kind in the list from index 1 onward and
                // skips units already present.
                string sUnits = "";
                // For a specific kind, one lookup of AK_MeterId by name gives the meter class and
                // its units.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base oMeter = MeterFactoty.Create(iMeter);
                    sUnits = oMeter.GetUnits().Trim();
                }
                else
                {
                    // Starts at 1 to skip the all entry, and makes one database lookup per listed
                    // kind.
                    for (int i = 1; i < m_frmQueryMgt.cboAccountKind.Items.Count; i++)
                    {
                        // Each kind's AK_MeterId is fetched by its quoted name and parsed as an
                        // int before MeterFactoty creates the meter.
                        int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Items[i].ToString().Trim()), "-1"));
                        Meter_Base oMeter = MeterFactoty.Create(iMeter);
                        string sUnits_Tmp = oMeter.GetUnits().Trim();
                        // The presence test is a substring search on the joined text. For example,
                        // with units X and then YX, X is added first; YX is not found in X and is
                        // appended, giving XYX. A later kind with unit Y is skipped because Y
                        // already occurs.
                        if (sUnits.IndexOf(sUnits_Tmp) == -1)
                        {
                            sUnits = sUnits + sUnits_Tmp;
                        }
                    }
                }
                // The amount total and its units go in separate boxes of the template.
                oGridppReport.ControlByName("txtSumOperAmountUnits").AsMemoBox.Text = sUnits.Trim();
                // Totals are written with double.ToString and int.ToString in the current culture.
                oGridppReport.ControlByName("txtSumOperMoney").AsMemoBox.Text = dPerMoney.ToString();
                oGridppReport.ControlByName("txtSumOperAmount").AsMemoBox.Text = dPerAmount.ToString();
                oGridppReport.ControlByName("txtSumOperCount").AsMemoBox.Text = iPerCount.ToString();
                // The begin and end boxes use the default DateTime text form, not the yyyy-MM-dd
                // HH:mm:ss form used in the SQL.
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                // Hides the query form for the modal preview. Show runs after ShowDialog returns.
                m_frmQueryMgt.Hide();
                // PrintViewCtr receives the fully prepared report; the query SQL and the text
                // boxes must be set before this point.
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                // Any exception from validation, lookups, parsing or the report ends the run with
                // an error box.
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnNoCharge_Click(object sender, EventArgs e)
        /// <summary>
        /// Lists enabled accounts (AC_Enabled = 1) with no Detail row in the date range. A
        /// correlated not exists subquery on Detail decides which accounts qualify. The count of
        /// those accounts goes into txtUser, and the rows come from NoDetail.grf.
        /// </summary>
        private void btnNoCharge_Click(object sender, EventArgs e)
        {
            string s_tmp;
            // The date strings are taken before the try block and used only inside the subquery
            // text.
            string sBegin = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
            string sEnd = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");
            // This handler has no check on the kind list and no operator filter.
            try
            {
                // Same validation as the other handlers: a chosen field needs text, and a user Id
                // must parse as a long.
                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // Five tables without Detail. Detail appears only inside the subquery, tied to
                // each outer account by D_AccountId = Account.AC_Id.
                string[] TableName = new string[5] { "Area", "UserInfo", "Account", "Price", "AccountKind" };

                string[] Field = new string[1] { "*" };
                // The first slot has an empty column and the not exists comparison, so its value
                // is the whole correlated subquery. The remaining slots join Area, UserInfo,
                // Account, Price and AccountKind, require AC_Enabled = 1, and apply the search
                // field.
                string[] FieldKeyValue = new string[7] { "", "A_Id", "U_Id", "AC_PriceId", "AC_Enabled", "AK_Id", s_tmp };
                // The subquery places the D_HappenDate bounds inline with ToDbDateTime. The date
                // range therefore decides which Detail rows count as activity, not which accounts
                // are listed.
                string[] KeyValue = new string[7] { "(select * from Detail where D_AccountId = Account.AC_Id and D_HappenDate>=" + m_clsDbOperate.ToDbDateTime(sBegin) + "and D_HappenDate<=" + m_clsDbOperate.ToDbDateTime(sEnd) + ")", "U_AreaId", "AC_UserId", "P_Id", "1", "P_AccKindId", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim() };
                // The last joiner is empty, and the extra text below starts with and.
                string[] Logic = new string[7] { "and", "and", "and", "and", "and", "and", "" };
                // As elsewhere, the search slot uses like or = according to whether the field
                // index is 1.
                string[] Compare = new string[7] { "not exists", "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=" };

                // The count is a single aggregate over the qualifying accounts.
                string[] strGroupField = new string[1] { "count(*) As SumUser" };

                // Despite its name, this text carries the optional filters and, later, the order
                // by.
                string strOrder = "";

                // Here each optional filter begins with and, unlike btnDetail_Click, where each
                // filter ends with and.
                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    int iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    // Without a chosen kind the price list holds only the all entry, so this
                    // filter appears only together with a kind.
                    strOrder = " and  P_Id = " + iPriceId.ToString();
                }
                // For the all area this handler adds no Area_Operator exclusion.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    int iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strOrder = strOrder + " and  A_Id = " + iAreaId.ToString();
                }
                // The kind filter is built last here. The variable iMeterId holds the Id that
                // AccountKindEntityCtr.NameToId returns for the kind name.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    // The Id comes from the trimmed kind name.
                    int iMeterId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                    strOrder = strOrder + " and  AK_Id = " + iMeterId.ToString();
                }
                // The count of accounts found stays 0 when the reader returns no row or an empty
                // value.
                int	dPerUser = 0;

                // The count query uses the filter text before the order by is appended.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strOrder))
                {
                    if (oDbDataReader.Read())
                    {
                        // An empty count text leaves dPerUser at 0; otherwise it is parsed with
                        // int.Parse.
                        if (oDbDataReader["SumUser"].ToString().Length > 0)
                        {
                            dPerUser = int.Parse(oDbDataReader["SumUser"].ToString());
                        }
                    }
                }
                // The order by is appended only after the count has been read, so the count query
                // carries the filters alone.
                strOrder += "order by AC_Id";

                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // NoDetail.grf must define txtUser, txtBegin and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\NoDetail.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The report query reuses every array from the count query, with Field set to all
                // columns instead of the count.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strOrder);

                // Writes the count gathered before the template was loaded.
                oGridppReport.ControlByName("txtUser").AsMemoBox.Text =	dPerUser.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                // The query form stays hidden while the preview is open.
                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnWDetail_Click(object sender, EventArgs e)
        /// <summary>
        /// Detail report over WDetail rows with WD_Other = 0, linked through WAccount to UserInfo,
        /// Area and Operator. Unlike the Detail-based handlers, it ignores account kind and price,
        /// and it leaves the query form visible while the preview is open.
        /// </summary>
        private void btnWDetail_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;
                int iOperId;
                int iAreaId;

                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");


                // The kind list is checked here even though no kind filter is built from it.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }


                // Join chain for the WDetail family: Area to UserInfo by U_AreaId, UserInfo to
                // WAccount by WA_UserId, WAccount to WDetail by WD_WAccountId, and WDetail to
                // Operator by O_Id.
                string[] TableName = new string[5] { "Area", "UserInfo", "WAccount", "WDetail","Operator" };

                string[] Field = new string[1] { "*" };
                // Totals are the money sum and the row count, read back by these two aliases.
                string[] strGroupField = new string[2] { "sum(WD_Money) As SumOperMoney","count(*) As SumOperCount" };
                // Eight aligned slots: four joins, the WD_Other flag, the search column, and the
                // two WD_HappenDate bounds.
                string[] FieldKeyValue = new string[8] { "A_Id", "U_Id", "WA_Id", "WD_OperatorId", "WD_Other", s_tmp, "WD_HappenDate", "WD_HappenDate" };
                // WD_Other is compared with 0 here; btnWOther_Click runs the same query with 1 and
                // its own template.
                string[] KeyValue = new string[8] { "U_AreaId", "WA_UserId", "WD_WAccountId","O_Id","0", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                // The last joiner is empty, so the extra texts below start with and.
                string[] Logic = new string[8] { "and", "and", "and", "and", "and", "and", "and", "" };
                string[] Compare = new string[8] { "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";

                // The operator rule matches btnDetail_Click: a chosen operator, or any operator
                // whose Id is not 1.
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "and  O_Id = " + iOperId.ToString();
                    strGroupOrder = strGroupOrder + "and  O_Id = " + iOperId.ToString();
                }
                // For the all area, the same Area_Operator exclusion used by cboArea is applied.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "and  A_Id = " + iAreaId.ToString();
                    strGroupOrder = strGroupOrder + "and  A_Id = " + iAreaId.ToString();
                }
                else
                {
                    // The excluded list holds the AO_AreaId rows of the current operator, not of
                    // the operator selected in the list.
                    strWhere = strWhere + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                    strGroupOrder = strGroupOrder + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                }

                // Only the report text gets the order by on the happen date.
                strWhere += " order by wD_HappenDate";
                strGroupOrder  = strGroupOrder  ?? "";

                double dPerMoney = 0;
                int iPerCount = 0;
                // One aggregate row gives the money sum and the row count. An empty money sum
                // means no matching rows and leaves both values at 0.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    if (oDbDataReader.Read())
                    {
                        // The count is read only together with a non-empty money sum.
                        if (oDbDataReader["SumOperMoney"].ToString().Length > 0)
                        {
                            dPerMoney = double.Parse(oDbDataReader["SumOperMoney"].ToString());
                            iPerCount = (int)oDbDataReader["SumOperCount"];
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // WDetail.grf must define txtSumOperMoney, txtSumOperCount, txtBegin and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\WDetail.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The report SQL repeats the joins and filters of the totals query and selects all
                // columns.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);


                oGridppReport.ControlByName("txtSumOperMoney").AsMemoBox.Text = dPerMoney.ToString();
                oGridppReport.ControlByName("txtSumOperCount").AsMemoBox.Text = iPerCount.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                // The preview opens over the query form, which stays visible.
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnWOther_Click(object sender, EventArgs e)
        /// <summary>
        /// Same report as btnWDetail_Click, but for WDetail rows with WD_Other = 1, printed with
        /// WOther.grf. The validation, joins, operator and area rules, and totals handling are the
        /// same as in that handler.
        /// </summary>
        private void btnWOther_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;
                int iOperId;
                int iAreaId;

                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");


                // Uses the frmQueryMgt message for an empty kind list, although no kind filter
                // follows.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }


                // The table set and join pairs match the WD_Other = 0 report.
                string[] TableName = new string[5] { "Area", "UserInfo", "WAccount", "WDetail", "Operator" };

                string[] Field = new string[1] { "*" };
                string[] strGroupField = new string[2] { "sum(WD_Money) As SumOperMoney", "count(*) As SumOperCount" };
                string[] FieldKeyValue = new string[8] { "A_Id", "U_Id", "WA_Id", "WD_OperatorId", "WD_Other", s_tmp, "WD_HappenDate", "WD_HappenDate" };
                // The fifth value is 1 here, selecting exactly the rows that btnWDetail_Click
                // leaves out.
                string[] KeyValue = new string[8] { "U_AreaId", "WA_UserId", "WD_WAccountId", "O_Id", "1", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[8] { "and", "and", "and", "and", "and", "and", "and", "" };
                string[] Compare = new string[8] { "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";

                // The operator filter is applied to both texts so that the totals and the rows
                // stay consistent.
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "and  O_Id = " + iOperId.ToString();
                    strGroupOrder = strGroupOrder + "and  O_Id = " + iOperId.ToString();
                }
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "and  A_Id = " + iAreaId.ToString();
                    strGroupOrder = strGroupOrder + "and  A_Id = " + iAreaId.ToString();
                }
                else
                {
                    strWhere = strWhere + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                    strGroupOrder = strGroupOrder + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                }

                // The report rows are ordered by happen date; the totals text has no order by.
                strWhere += " order by wD_HappenDate";
                strGroupOrder = strGroupOrder ?? "";

                double dPerMoney = 0;
                int iPerCount = 0;
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    if (oDbDataReader.Read())
                    {
                        if (oDbDataReader["SumOperMoney"].ToString().Length > 0)
                        {
                            dPerMoney = double.Parse(oDbDataReader["SumOperMoney"].ToString());
                            iPerCount = (int)oDbDataReader["SumOperCount"];
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // Only the template file differs from btnWDetail_Click at this step.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\WOther.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);


                oGridppReport.ControlByName("txtSumOperMoney").AsMemoBox.Text = dPerMoney.ToString();
                oGridppReport.ControlByName("txtSumOperCount").AsMemoBox.Text = iPerCount.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                // As in btnWDetail_Click, the form is not hidden around the preview.
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion
        #region ** 过程处理 ** private void btnSummaryByArea_Click(object sender, EventArgs e)
        /// <summary>
        /// Per-area summary of Detail rows with D_KindId 13, 14, 17 or 23. The report SQL groups by
        /// A_Name, and the totals query sums the same rows across all areas. Base money is derived
        /// as charge money minus both other moneys and the price rate money, both per group in SQL
        /// and for the grand total in code.
        /// </summary>
        private void btnSummaryByArea_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;
                int iAccountKindId;
                int iPriceId;
                int iOperId;
                int iAreaId;
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");

                // This handler reads Message1 from the frmSellSummary section, unlike the detail
                // handlers, which read frmQueryMgt.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellSummary", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }



                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // The same eight-table join as btnDetail_Click, with the same ten aligned
                // condition slots.
                string[] TableName = new string[8] { "Area", "UserInfo", "Account", "Price", "AccountKind", "Detail", "DetailKind", "Operator" };
                // Per-area columns: name, money, amount, count, base money, both other moneys, and
                // the price rate money. SumOperBase is computed per area in SQL; for example, 100
                // charge minus 5 and 3 other and 2 rate gives 90.
                string[] Field = new string[8] { "A_Name", "Sum(D_ChargeMoney) As SumOperMoney", "Sum(D_ChargeAmount) As SumOperAmount", "count(*) As SumOperCount", "sum(D_ChargeMoney-D_OtherMoney1-D_OtherMoney2-D_PriceRateMoney) As SumOperBase", "sum(D_OtherMoney1) As SumOperOther1", "sum(D_OtherMoney2) As SumOperOther2", "sum(D_PriceRateMoney) As SumOperPriceRate" };
                // The grand totals are five sums without a count. The base total is derived in
                // code from them instead of being summed in SQL.
                string[] strGroupField = new string[5] { "sum(D_ChargeMoney) As TotalOperMoney", "sum(D_ChargeAmount) As TotalOperAmount", "sum(D_OtherMoney1) As TotalOther1", "sum(D_OtherMoney2) As TotalOther2", "sum(D_PriceRateMoney) As TotalPriceRate" };
                string[] FieldKeyValue = new string[10] { "A_Id", "U_Id", "AC_PriceId", "P_AccKindId", "AC_Id", "D_KindId", "D_OperatorId", s_tmp, "D_HappenDate", "D_HappenDate" };
                string[] KeyValue = new string[10] { "U_AreaId", "AC_UserId", "P_Id", "AK_Id", "D_AccountId", "DK_Id", "O_Id", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[10] { "and", "and", "and", "and", "and", "and", "and", "and", "and", "and" };
                string[] Compare = new string[10] { "=", "=", "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";
                // The kind, price, operator and area filters are built exactly as in
                // btnDetail_Click, each as a condition ending in and.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                    strWhere = "AK_Id = " + iAccountKindId.ToString() + " and ";
                    strGroupOrder = "AK_Id = " + iAccountKindId.ToString() + " and ";
                }
                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = "P_Id = " + iPriceId.ToString() + " and ";
                    strGroupOrder = "P_Id = " + iPriceId.ToString() + " and ";
                }
                // The operator rule covers both a chosen operator and any operator whose Id is not
                // 1.
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "O_Id = " + iOperId.ToString() + " and ";
                    strGroupOrder = strGroupOrder + "O_Id = " + iOperId.ToString() + " and ";
                }
                // For the all area, the Area_Operator exclusion applies.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "A_Id = " + iAreaId.ToString() + " and ";
                    strGroupOrder = strGroupOrder + "A_Id = " + iAreaId.ToString() + " and ";
                }
                else
                {
                    strWhere = strWhere + "A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ") and ";
                    strGroupOrder = strGroupOrder + "A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ") and ";
                }
                // The charge-type set is fixed here rather than taken from the checkboxes. The
                // report text groups by A_Name and orders by it.
                strWhere += "D_KindId in (13,14,17,23)  group by A_Name order by A_Name";
                // The totals text stops after the kind list, so the totals are not grouped and
                // form a single row.
                strGroupOrder += "D_KindId in (13,14,17,23)";

                double dPerAmount = 0;
                double dPerMoney = 0;
                double dPerBase = 0;
                double dPerOther1 = 0;
                double dPerOther2 = 0;
                double dPerPriceRate = 0;
                // The totals run before the template loads. A failure here stops the run before
                // any preview opens.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    //汇总
                    if (oDbDataReader.Read())
                    {
                        // An empty money total means no matching rows, and then all six totals
                        // stay 0. Otherwise each value is parsed from its trimmed text.
                        if (oDbDataReader["TotalOperMoney"].ToString().Trim().Length > 0)
                        {
                            dPerMoney = double.Parse(oDbDataReader["TotalOperMoney"].ToString().Trim());
                            dPerOther1 = double.Parse(oDbDataReader["TotalOther1"].ToString().Trim());
                            dPerOther2 = double.Parse(oDbDataReader["TotalOther2"].ToString().Trim());
                            dPerPriceRate = double.Parse(oDbDataReader["TotalPriceRate"].ToString().Trim());
                            // The base total follows the same formula as SumOperBase. With totals
                            // 1000, 40, 30 and 20 it is 1000 - 40 - 30 - 20 = 910, so the sum of
                            // the report's base column equals this total.
                            dPerBase = dPerMoney - dPerOther1 - dPerOther2 - dPerPriceRate;
                            // The amount total is parsed last, after the base is derived.
                            dPerAmount = double.Parse(oDbDataReader["TotalOperAmount"].ToString().Trim());
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\SummaryByArea.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The grouped report SQL is passed as the extra text, so the group by and order by
                // follow the generated conditions.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);
                // Units are gathered as in btnDetail_Click: the chosen kind's units, or the
                // deduplicated units of all listed kinds.
                string sUnits = "";
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base oMeter = MeterFactoty.Create(iMeter);
                    sUnits = oMeter.GetUnits().Trim();
                }
                else
                {
                    // Skips index 0, the all entry.
                    for (int i = 1; i < m_frmQueryMgt.cboAccountKind.Items.Count; i++)
                    {
                        int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Items[i].ToString().Trim()), "-1"));
                        Meter_Base oMeter = MeterFactoty.Create(iMeter);
                        string sUnits_Tmp = oMeter.GetUnits().Trim();
                        if (sUnits.IndexOf(sUnits_Tmp) == -1)
                        {
                            sUnits = sUnits + sUnits_Tmp;
                        }
                    }
                }
                // The total boxes use the Total names defined in SummaryByArea.grf.
                oGridppReport.ControlByName("txtTotalAmountUnits").AsMemoBox.Text = sUnits.Trim();
                oGridppReport.ControlByName("txtTotalAmount").AsMemoBox.Text = dPerAmount.ToString();
                oGridppReport.ControlByName("txtTotalMoney").AsMemoBox.Text = dPerMoney.ToString();
                // The base total shown is the value derived in code, not a database sum.
                oGridppReport.ControlByName("txtTotalBase").AsMemoBox.Text = dPerBase.ToString();
                oGridppReport.ControlByName("txtTotalOther1").AsMemoBox.Text = dPerOther1.ToString();
                oGridppReport.ControlByName("txtTotalOther2").AsMemoBox.Text = dPerOther2.ToString();
                oGridppReport.ControlByName("txtTotalPriceRate").AsMemoBox.Text = dPerPriceRate.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                // The form is hidden around the modal preview and shown again after it closes.
                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnSummaryByOper_Click(object sender, EventArgs e)
        /// <summary>
        /// Per-operator and per-price summary of the same Detail rows as btnSummaryByArea_Click.
        /// Only the grouping, the leading O_Name and P_Name columns, and the SummaryByOper.grf
        /// template differ; validation, filters and totals follow the area summary.
        /// </summary>
        private void btnSummaryByOper_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;

                int iAccountKindId;
                int iPriceId;
                int iOperId;
                int iAreaId;
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");

                // Message1 comes from the frmSellSummary section, as in the area summary.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellSummary", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }



                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // The join chain and its ten aligned slots match the other Detail reports.
                string[] TableName = new string[8] { "Area", "UserInfo", "Account", "Price", "AccountKind", "Detail", "DetailKind", "Operator" };
                // Nine columns: operator and price names followed by the same sums as the area
                // summary, including the per-group base money formula.
                string[] Field = new string[9] { "O_Name", "P_Name", "Sum(D_ChargeMoney) As SumOperMoney", "Sum(D_ChargeAmount) As SumOperAmount", "count(*) As SumOperCount", "sum(D_ChargeMoney-D_OtherMoney1-D_OtherMoney2-D_PriceRateMoney) As SumOperBase", "sum(D_OtherMoney1) As SumOperOther1", "sum(D_OtherMoney2) As SumOperOther2", "sum(D_PriceRateMoney) As SumOperPriceRate" };
                string[] strGroupField = new string[5] { "sum(D_ChargeMoney) As TotalOperMoney", "sum(D_ChargeAmount) As TotalOperAmount", "sum(D_OtherMoney1) As TotalOther1", "sum(D_OtherMoney2) As TotalOther2", "sum(D_PriceRateMoney) As TotalPriceRate" };
                string[] FieldKeyValue = new string[10] { "A_Id", "U_Id", "AC_PriceId", "P_AccKindId", "AC_Id", "D_KindId", "D_OperatorId", s_tmp, "D_HappenDate", "D_HappenDate" };
                string[] KeyValue = new string[10] { "U_AreaId", "AC_UserId", "P_Id", "AK_Id", "D_AccountId", "DK_Id", "O_Id", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[10] { "and", "and", "and", "and", "and", "and", "and", "and", "and", "and" };
                string[] Compare = new string[10] { "=", "=", "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";
                // Filters are built as conditions ending in and, in the same order as the area
                // summary.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                    strWhere = "AK_Id = " + iAccountKindId.ToString() + " and ";
                    strGroupOrder = "AK_Id = " + iAccountKindId.ToString() + " and ";
                }
                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = "P_Id = " + iPriceId.ToString() + " and ";
                    strGroupOrder = "P_Id = " + iPriceId.ToString() + " and ";
                }
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "O_Id = " + iOperId.ToString() + " and ";
                    strGroupOrder = strGroupOrder + "O_Id = " + iOperId.ToString() + " and ";
                }
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "A_Id = " + iAreaId.ToString() + " and ";
                    strGroupOrder = strGroupOrder + "A_Id = " + iAreaId.ToString() + " and ";
                }
                else
                {
                    strWhere = strWhere + "A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ") and ";
                    strGroupOrder = strGroupOrder + "A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ") and ";
                }
                // Rows are grouped by operator and price name but ordered only by operator name,
                // so the order of price rows within one operator is left to the database.
                strWhere += "D_KindId in (13,14,17,23) group by O_Name,P_Name order by O_Name";
                // The totals text carries no grouping, giving one row of grand totals over all
                // operators and prices.
                strGroupOrder += "D_KindId in (13,14,17,23)";
                double dPerAmount = 0;
                double dPerMoney = 0;
                double dPerBase = 0;
                double dPerOther1 = 0;
                double dPerOther2 = 0;
                double dPerPriceRate = 0;
                // Reads the five grand totals in one row.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    //汇总
                    if (oDbDataReader.Read())
                    {
                        if (oDbDataReader["TotalOperMoney"].ToString().Trim().Length > 0)
                        {
                            dPerMoney = double.Parse(oDbDataReader["TotalOperMoney"].ToString().Trim());
                            dPerOther1 = double.Parse(oDbDataReader["TotalOther1"].ToString().Trim());
                            dPerOther2 = double.Parse(oDbDataReader["TotalOther2"].ToString().Trim());
                            dPerPriceRate = double.Parse(oDbDataReader["TotalPriceRate"].ToString().Trim());
                            // Base total = money - other1 - other2 - price rate, the same formula
                            // as the per-group SumOperBase column.
                            dPerBase = dPerMoney - dPerOther1 - dPerOther2 - dPerPriceRate;
                            dPerAmount = double.Parse(oDbDataReader["TotalOperAmount"].ToString().Trim());
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // SummaryByOper.grf must define the same Total box names as the area template.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\SummaryByOper.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The grouped report SQL runs inside the template over the DBOper connection.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);
                string sUnits = "";
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Text.Trim()), "-1"));
                    Meter_Base oMeter = MeterFactoty.Create(iMeter);
                    sUnits = oMeter.GetUnits().Trim();
                }
                else
                {
                    // For the all kind, units from every listed kind are joined, skipping those
                    // already contained in the text.
                    for (int i = 1; i < m_frmQueryMgt.cboAccountKind.Items.Count; i++)
                    {
                        int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Items[i].ToString().Trim()), "-1"));
                        Meter_Base oMeter = MeterFactoty.Create(iMeter);
                        string sUnits_Tmp = oMeter.GetUnits().Trim();
                        if (sUnits.IndexOf(sUnits_Tmp) == -1)
                        {
                            sUnits = sUnits + sUnits_Tmp;
                        }
                    }
                }
                // The units go next to the amount total.
                oGridppReport.ControlByName("txtTotalAmountUnits").AsMemoBox.Text = sUnits.Trim();
                oGridppReport.ControlByName("txtTotalAmount").AsMemoBox.Text = dPerAmount.ToString();
                oGridppReport.ControlByName("txtTotalMoney").AsMemoBox.Text = dPerMoney.ToString();
                oGridppReport.ControlByName("txtTotalBase").AsMemoBox.Text = dPerBase.ToString();
                oGridppReport.ControlByName("txtTotalOther1").AsMemoBox.Text = dPerOther1.ToString();
                oGridppReport.ControlByName("txtTotalOther2").AsMemoBox.Text = dPerOther2.ToString();
                oGridppReport.ControlByName("txtTotalPriceRate").AsMemoBox.Text = dPerPriceRate.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnUserAmount_Click(object sender, EventArgs e)
        /// <summary>
        /// Reports QueryDetail readings for one account kind. Each row shows start, total and left
        /// amounts, with CurTotalAmount = QD_TotalAmount - QD_StartAmount. The totals give the sum
        /// of that difference and the number of rows. The kind is read from the selected text
        /// without a check for the all entry; SetFormView hides this button while the all entry is
        /// selected.
        /// </summary>
        private void btnUserAmount_Click(object sender, EventArgs e)
        {
            string s_tmp;
            string sBegin = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
            string sEnd = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");
            // Date strings are formatted before the try block and used in the two bound slots.
            try
            {
                // Same search field validation as the other handlers.
                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // Looks up the Id of the selected kind; the value arrays compare it with AK_Id.
                int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());

                // QueryDetail joins to Account by QD_AccountId, and Account leads through Price to
                // AccountKind.
                string[] TableName = new string[6] { "Area", "UserInfo", "Account", "Price", "QueryDetail", "AccountKind" };
                // CurTotalAmount is computed per row in SQL; for example, start 120 and total 150
                // give 30.
                string[] Field = new string[11] { "A_Name","U_Name","U_Address","QD_MeterNo","AC_DeviceNo","QD_LeaveAmount", "QD_StartAmount", "QD_TotalAmount", "(QD_TotalAmount-QD_StartAmount) As CurTotalAmount", "P_Name", "QD_HappenDate" };
                // AK_Id appears twice: once joined to P_AccKindId and once compared with the
                // selected kind's Id. This query has neither an operator filter nor the
                // Area_Operator exclusion.
                string[] FieldKeyValue = new string[9] { "A_Id", "U_Id", "AC_PriceId", "AC_Id", "AK_Id", "AK_Id", s_tmp, "QD_HappenDate", "QD_HappenDate" };
                // The sixth value is the kind Id as text, compared with = and without quoting.
                string[] KeyValue = new string[9] { "U_AreaId", "AC_UserId", "P_Id", "QD_AccountId", "P_AccKindId", iAccountKindId.ToString(), m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(sBegin), m_clsDbOperate.ToDbDateTime(sEnd) };
                // The last joiner is empty, so the optional price and area texts below start with
                // and.
                string[] Logic = new string[9] { "and", "and", "and", "and", "and", "and", "and", "and", "" };
                // The search slot comparison follows the usual index 1 test.
                string[] Compare = new string[9] { "=", "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                // The sum uses the same difference as CurTotalAmount, so txtSumCurAmount equals
                // the sum of that column over the report rows.
                string[] strGroupField = new string[2] { "sum(QD_TotalAmount-QD_StartAmount) As SumCurAmount","count(*) As SumCount" };

                string strWhere;

                // Stays empty when neither a price nor an area is chosen.
                strWhere ="";
                // Price and area filters each start with and.
                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    int iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = " and  P_Id = " + iPriceId.ToString();
                }

                // A chosen area adds its Id; the all area adds nothing here.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    int iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + " and  A_Id = " + iAreaId.ToString();
                }
                double dPerAmount = 0;
                // Declared as long but filled through int.Parse.
                long iPerCount = 0;
                // The totals query uses the filter text before the order by is added.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic,strWhere))
                {
                    if (oDbDataReader.Read())
                    {
                        if (oDbDataReader["SumCurAmount"].ToString().Length > 0)
                        {
                            dPerAmount = double.Parse(oDbDataReader["SumCurAmount"].ToString());
						    // The row count is parsed only when the amount sum is not empty.
						    iPerCount = int.Parse(oDbDataReader["SumCount"].ToString());
                        }
                    }
                }
                // The order by is added after the totals query has run.
                strWhere += "order by QD_Id";
                //创建并载入报表模版文件

                GridppReport oGridppReport = new GridppReportClass();
                // QueryDetail.grf must define txtSumCurAmountUnits, txtSumCurAmount, txtUser,
                // txtBegin and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\QueryDetail.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The report rows use the same arrays with the eleven listed columns.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);

                // Units come from the meter class selected by the chosen kind's AK_MeterId.
                int iMeter = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmQueryMgt.cboAccountKind.Text.Trim()), "-1"));
                Meter_Base oMeter = MeterFactoty.Create(iMeter);

                // One kind is involved, so there is one units text with no merging.
                oGridppReport.ControlByName("txtSumCurAmountUnits").AsMemoBox.Text = oMeter.GetUnits().Trim();
                oGridppReport.ControlByName("txtSumCurAmount").AsMemoBox.Text = dPerAmount.ToString();
                // The row count goes into txtUser.
                oGridppReport.ControlByName("txtUser").AsMemoBox.Text = iPerCount.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnNoQuery_Click(object sender, EventArgs e)
        /// <summary>
        /// Lists enabled accounts of the selected kind with no QueryDetail row in the date range,
        /// using a correlated not exists subquery in the first slot. The count goes to txtUser, and
        /// the rows come from NoQueryDetail.grf. Like btnUserAmount_Click, it relies on the button
        /// being hidden while all kinds are selected.
        /// </summary>
        private void btnNoQuery_Click(object sender, EventArgs e)
        {
            string s_tmp;
            string sBegin = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
            string sEnd = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // The selected kind's Id, used in the seventh slot.
                int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());

                // Five tables; QueryDetail appears only inside the subquery.
                string[] TableName = new string[5] { "Area", "UserInfo", "Account", "Price","AccountKind" };

                string[] Field = new string[1] { "*" };
                // Eight slots: the not exists subquery, four joins, AC_Enabled = 1, the kind Id,
                // and the search field.
                string[] FieldKeyValue = new string[8] { "", "A_Id", "U_Id", "AC_PriceId", "AC_Enabled", "AK_Id","AK_Id", s_tmp };
                // The date bounds apply inside the subquery on QD_HappenDate, with QD_AccountId
                // tied to the outer Account.AC_Id. An account is listed only when it has no
                // reading in the range.
                string[] KeyValue = new string[8] { "(select * from QueryDetail where QD_AccountId = Account.AC_Id and QD_HappenDate>=" + m_clsDbOperate.ToDbDateTime(sBegin) + "and QD_HappenDate<=" + m_clsDbOperate.ToDbDateTime(sEnd) + ")", "U_AreaId", "AC_UserId", "P_Id", "1", "P_AccKindId", iAccountKindId.ToString(), m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim() };
                string[] Logic = new string[8] { "and", "and", "and", "and", "and", "and", "and", "" };
                // The first comparison is not exists, with an empty column.
                string[] Compare = new string[8] { "not exists", "=", "=", "=", "=", "=","=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=" };

                // Counts the qualifying accounts in one row.
                string[] strGroupField = new string[1] { "count(*) As SumUser" };

                string strWhere;

                strWhere = "";
                // The optional price and area filters start with and.
                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    int iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = " and  P_Id = " + iPriceId.ToString();
                }
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    int iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + " and  A_Id = " + iAreaId.ToString();
                }
                // Stays 0 when the count text is empty.
                int iPerCount = 0;

                // The count runs before the order by is appended.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strWhere))
                {
                    if (oDbDataReader.Read())
                    {
                        if (oDbDataReader["SumUser"].ToString().Length > 0)
                        {
                            iPerCount = int.Parse(oDbDataReader["SumUser"].ToString());
                        }
                    }
                }
                // Rows are ordered by account Id.
                strWhere += "order by AC_Id";

                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // NoQueryDetail.grf must define txtUser, txtBegin and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\NoQueryDetail.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);

                // Writes the count read above.
                oGridppReport.ControlByName("txtUser").AsMemoBox.Text = iPerCount.ToString();
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnChangeUser_Click(object sender, EventArgs e)
        /// <summary>
        /// Lists account changes recorded as Detail rows with D_KindId = 46. Apart from the date
        /// range it applies none of the form's filters, and it runs no totals query.
        /// </summary>
        private void btnChangeUser_Click(object sender, EventArgs e)
        {
            try
            {
                // The bounds are converted for the D_HappenDate slots below.
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");


                // Two derived tables. A holds the old-account side (area, user, meter number, kind
                // and price names), with D_AccountId exposed as AC_Id_Old and D_TotalSavingNo as
                // AC_Id_New. B holds the new-account side, joined where AC_Id equals
                // D_TotalSavingNo.
                string[] TableName = new string[2] { "(select A_Name As AName, U_Id As UID, U_Name As UName,U_Address As UAddress, AC_MeterNo As ACMeterNo, AK_Name As AKName, P_Name As PName, D_AccountId As AC_Id_Old, D_TotalSavingNo As AC_Id_New from Area, UserInfo, Account, Price, AccountKind, Detail where A_Id = U_AreaId and U_Id = AC_UserId and AC_Id = D_AccountId and AC_PriceId = P_Id and P_AccKindId = AK_Id and D_KindId = 46) As A", "(select * from Area, UserInfo, Account, Detail Where A_Id = U_AreaId and U_Id = AC_UserId and AC_Id = D_TotalSavingNo and D_KindId = 46) As B" };

                // All columns of A and B are selected; the template picks what it prints.
                string[] Field = new string[1] { "*" };
                // A and B are paired where A's old Id equals B's D_AccountId and A's new Id equals
                // B's D_TotalSavingNo. The date bounds apply to D_HappenDate, which only B
                // exposes, since B selects all columns.
                string[] FieldKeyValue = new string[4] { "AC_Id_Old", "AC_Id_New", "D_HappenDate", "D_HappenDate" };
                // The first two values are column names, so these slots compare columns rather
                // than literals.
                string[] KeyValue = new string[4] { "D_AccountId ", "D_TotalSavingNo ", m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[4] { "and", "and", "and", "" };
                // The last joiner is empty, and the extra text is empty too.
                string[] Compare = new string[4] { "=", "=", ">=", "<=" };

                string strWhere;
                // No extra conditions and no ordering are passed.
                strWhere = "";



                GridppReport oGridppReport = new GridppReportClass();
                // UserChange.grf must define txtBegin and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\UserChange.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The pairing of the derived tables is written into the query text through the
                // arrays.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);


                // Only the date range boxes are filled for this report.
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();
                
                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnPublishUser_Click(object sender, EventArgs e)
        /// <summary>
        /// Lists enabled accounts whose user has U_Status other than 1, with their count in
        /// txtSumAccount. It uses no date range and no operator filter, and the template receives
        /// only the count.
        /// </summary>
        private void btnPublishUser_Click(object sender, EventArgs e)
        {
            try
            {
                // Message1 here comes from the frmQueryMgt section.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }



                // Same search field validation as the other handlers.
                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                string s_tmp;
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // Five tables from Area to AccountKind; no Detail rows are involved.
                string[] TableName = new string[5] { "Area", "UserInfo", "Account", "Price", "AccountKind" };
                string[] Field = new string[1] { "*" };
                // Counts the qualifying accounts in one row.
                string[] strGroupField = new string[1] { "count(*) As SumAccount" };
                // Six slots: four joins, AC_Enabled = 1, and the search field. As in
                // btnDetail_Click, every joiner is and, so the extra text starts with a bare
                // condition.
                string[] FieldKeyValue = new string[6] { "A_Id", "U_Id", "AC_PriceId", "P_AccKindId", "AC_Enabled", s_tmp };
                // The fifth value is the literal 1, compared with AC_Enabled.
                string[] KeyValue = new string[6] { "U_AreaId", "AC_UserId", "P_Id", "AK_Id", "1", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim() };
                string[] Logic = new string[6] { "and", "and", "and", "and", "and", "and" };
                string[] Compare = new string[6] { "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=" };

                // strWhere adds order by U_Id for the report; strWhere_1 carries the same
                // conditions for the count.
                string strWhere;
                string strWhere_1;
                strWhere = "";
                strWhere_1 = "";
                // The kind and price filters end with and, as in btnDetail_Click.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                    strWhere = "AK_Id = " + iAccountKindId.ToString() + " and ";
                    strWhere_1 = "AK_Id = " + iAccountKindId.ToString() + " and ";
                }

                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    int iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = "P_Id = " + iPriceId.ToString() + " and ";
                    strWhere_1 = "P_Id = " + iPriceId.ToString() + " and ";
                }
                // A chosen area adds its Id; the all area adds no Area_Operator exclusion here.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    int iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "A_Id = " + iAreaId.ToString() + " and ";
                    strWhere_1 = strWhere_1 + "A_Id = " + iAreaId.ToString() + " and ";
                }
                // U_Status <> 1 always closes the condition chain, so the text never ends with a
                // dangling and.
                strWhere = strWhere + "U_Status <> 1 order by U_Id";
                // The count text stops at the same condition, without ordering.
                strWhere_1 = strWhere_1 +"U_Status <> 1";
                int iPerCount = 0;

                // The count query uses strWhere_1.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strWhere_1))
                {
                    if (oDbDataReader.Read())
                    {
                        if (oDbDataReader["SumAccount"].ToString().Length > 0)
                        {
                            // The count is unboxed as int, so the provider must return a 32-bit
                            // integer.
                            iPerCount = (int)oDbDataReader["SumAccount"];
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // UserAccount.grf must define txtSumAccount.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\UserAccount.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                // The report rows use the same arrays with the ordered text.
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);

                // Only the count is written; this template receives no date boxes.
                oGridppReport.ControlByName("txtSumAccount").AsMemoBox.Text = iPerCount.ToString();

                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ** 过程处理 ** private void btnQuery_Click(object sender, EventArgs e)
        /// <summary>
        /// Finds users whose summed D_ChargeAmount over the filters compares with an entered
        /// amount. The grouped per-user query is wrapped as a derived table and filtered with the
        /// operator chosen in cboIndex. Only charge types 13, 14, 17 and 23 count.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                int iAccountKindId;
                int iPriceId;
                int iOperId;
                int iAreaId;
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");

                // Message1 comes from the frmSellSummary section.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellSummary", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                // An empty amount shows Message4 before any parsing.
                if (m_frmQueryMgt.txtAmount.Text.Trim().Length <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message4"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                // Holds the parsed amount; only this parsed value reaches the SQL.
                long lAmount;
                // The comparison text from cboIndex goes straight into SQL, so it is accepted only
                // if it equals one of these seven operators.
                string[] strOperators = new string[7] { "=", "<>", "!=", ">", "<", ">=", "<=" };
                // Both a non-numeric amount and an operator outside the list show Message4. For
                // example, >= with 500 passes, while => fails.
                if (!long.TryParse(m_frmQueryMgt.txtAmount.Text.Trim(), out lAmount) || Array.IndexOf(strOperators, m_frmQueryMgt.cboIndex.Text.Trim()) < 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message4"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                // Same search field validation as the other handlers.
                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                string s_tmp;
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }

                // The same eight-table join as the Detail reports.
                string[] TableName = new string[8] { "Area", "UserInfo", "Account", "Price", "AccountKind", "Detail", "DetailKind", "Operator" };
                // Per-user columns: U_Id, the Max of name, address and area name (only U_Id is
                // grouped), and the summed amount that the outer query filters on.
                string[] Field = new string[5] { "U_Id", "Max(U_Name) As UserName", "Max(U_Address) As UserAddress", "Max(A_Name) As UserArea", "Sum(D_ChargeAmount) As SumOperAmount" };
                // The usual ten aligned slots, ending with the D_HappenDate bounds.
                string[] FieldKeyValue = new string[10] { "A_Id", "U_Id", "AC_PriceId", "P_AccKindId", "AC_Id", "D_KindId", "D_OperatorId", s_tmp, "D_HappenDate", "D_HappenDate" };
                string[] KeyValue = new string[10] { "U_AreaId", "AC_UserId", "P_Id", "AK_Id", "D_AccountId", "DK_Id", "O_Id", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[10] { "and", "and", "and", "and", "and", "and", "and", "and", "and", "and" };
                string[] Compare = new string[10] { "=", "=", "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                strWhere = "";
                // Filters end with and, as in btnDetail_Click, so the fixed D_KindId clause closes
                // the chain.
                if (m_frmQueryMgt.cboAccountKind.SelectedIndex != 0)
                {
                    iAccountKindId = AccountKindEntityCtr.NameToId(m_frmQueryMgt.cboAccountKind.Text.Trim());
                    strWhere = "AK_Id = " + iAccountKindId.ToString() + " and ";
                }

                if (m_frmQueryMgt.cboPriceKind.SelectedIndex != 0)
                {
                    iPriceId = PriceEntityCtr.NameToId(m_frmQueryMgt.cboPriceKind.Text.Trim());
                    strWhere = "P_Id = " + iPriceId.ToString() + " and ";
                }
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "O_Id = " + iOperId.ToString() + " and ";
                }
                // The area is filtered only when a specific area is chosen.
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "A_Id = " + iAreaId.ToString() + " and ";
                }
                // Grouping by U_Id gives one row per user; no ordering is added.
                strWhere += "D_KindId in (13,14,17,23)  group by U_Id";
				
				//创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
                // SummaryByUser.grf must define txtBegin and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\SummaryByUser.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
				// The inner query is wrapped in parentheses with the alias TempTable, so its
				// SumOperAmount alias can be filtered in an outer where.
				string sT=  "("+m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere)+") As TempTable";
				// For example, >= with an amount of 500 gives Select * from (...) As TempTable
				// where SumOperAmount >= 500.
				string s_QuerySQL="Select * from "+sT+ " where SumOperAmount "+m_frmQueryMgt.cboIndex.Text.Trim()+" "+lAmount.ToString();
				// This outer query replaces the plain GetQueryString result used by the other
				// reports.
				oGridppReport.DetailGrid.Recordset.QuerySQL = s_QuerySQL;
                // No totals query runs here; the report gets only the date range boxes.
                oGridppReport.ControlByName("txtBegin").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString().Trim();
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpEnd.Value.ToString().Trim();

                m_frmQueryMgt.Hide();
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
                m_frmQueryMgt.Show();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnSummaryByCharge_Click(object sender, EventArgs e)
        /// <summary>
        /// Summarises WDetail rows with WD_Other = 0 by area and operator. The grand money total
        /// goes in txtTotalMoney and the date range in txtEnd. The query form stays visible during
        /// the preview.
        /// </summary>
        private void btnSummaryByCharge_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;
                int iOperId;
                int iAreaId;
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");

                // Message1 from frmSellSummary, as in the Detail summaries.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellSummary", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }



                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }


                // The same WAccount and WDetail join chain as btnWDetail_Click.
                string[] TableName = new string[5] { "Area", "UserInfo", "WAccount", "WDetail","Operator" };
				
                // Per-group columns: area name, operator name, money sum and row count.
                string[] Field = new string[4] { "A_Name", "O_Name", "Sum(WD_Money) As SumOperMoney","count(*) As SumOperCount"};
                // The grand total is just the money sum over all groups.
                string[] strGroupField = new string[1] { "Sum(WD_Money) As SumOperMoney" };
                // Eight aligned slots, with WD_Other in the fifth.
                string[] FieldKeyValue = new string[8] { "A_Id", "U_Id", "WA_Id", "WD_OperatorId", "WD_Other", s_tmp, "WD_HappenDate", "WD_HappenDate" };
                // The fifth value 0 selects the same rows as btnWDetail_Click.
                string[] KeyValue = new string[8] { "U_AreaId", "WA_UserId", "WD_WAccountId", "O_Id", "0", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[8] { "and", "and", "and", "and", "and", "and", "and", " " };
                string[] Compare = new string[8] { "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";

                // The operator and area filters start with and, matching the empty-style last
                // joiner used by this family.
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "and  O_Id = " + iOperId.ToString();
                    strGroupOrder = strGroupOrder + "and  O_Id = " + iOperId.ToString();
                }
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "and  A_Id = " + iAreaId.ToString();
                    strGroupOrder = strGroupOrder + "and  A_Id = " + iAreaId.ToString();
                }
                else
                {
                    strWhere = strWhere + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                    strGroupOrder = strGroupOrder + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                }
                // The report text groups and orders by area and then operator.
                strWhere += "  group by A_Name, O_Name order by A_Name, O_Name";
                // The totals text gets only a trailing space and no grouping, so it returns one
                // row.
                strGroupOrder += " ";
                double dPerMoney = 0;
                // Reads the single money total.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    //汇总
                    if (oDbDataReader.Read())
                    {
                        // An empty total leaves dPerMoney at 0.
                        if (oDbDataReader["SumOperMoney"].ToString().Trim().Length > 0)
                        {
                            dPerMoney = double.Parse(oDbDataReader["SumOperMoney"].ToString().Trim());
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();
				
				// WSummaryByCharge.grf must define txtTotalMoney and txtEnd.
				oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\WSummaryByCharge.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);


				// The money total is the only number written to this template.
				oGridppReport.ControlByName("txtTotalMoney").AsMemoBox.Text = dPerMoney.ToString();
                // txtEnd carries both dates as yyyy-MM-dd joined by a run of dashes, so a one-day
                // range shows the same date twice. No txtBegin box is set.
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd").Trim() + "--------" + m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd").Trim();
                // The preview opens without hiding the query form.
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region ** 过程处理 ** private void btnSummaryByOther_Click(object sender, EventArgs e)
        /// <summary>
        /// Same summary as btnSummaryByCharge_Click for WD_Other = 1, printed with
        /// WSummaryByOther.grf. Validation, joins, grouping and the date text follow that handler.
        /// </summary>
        private void btnSummaryByOther_Click(object sender, EventArgs e)
        {
            try
            {
                string s_tmp;
                int iOperId;
                int iAreaId;
                string BeginTime = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd HH:mm:ss");
                string EndTime = m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd HH:mm:ss");

                // Message1 from the frmSellSummary section.
                if (m_frmQueryMgt.cboAccountKind.Items.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellSummary", "Message1"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }



                if (m_frmQueryMgt.cboField.SelectedIndex > 0)
                {
                    if (m_frmQueryMgt.txtValue.Text.Trim().Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message2"), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    string s_Id = m_frmQueryMgt.txtValue.Text.Trim();
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    try
                    {
                        long ts = long.Parse(m_frmQueryMgt.txtValue.Text);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmQueryMgt", "Message3"), "",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                if (m_frmQueryMgt.cboField.SelectedIndex == 1)
                {
                    s_tmp = "U_Id";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 2)
                {
                    s_tmp = "U_Name";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 3)
                {
                    s_tmp = "U_Address";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 4)
                {
                    s_tmp = "U_Paperwork";
                }
                else if (m_frmQueryMgt.cboField.SelectedIndex == 5)
                {
                    s_tmp = "AC_MeterSn";
                }
                else
                {
                    s_tmp = "U_Name";
                }




                // The WDetail join chain, unchanged.
                string[] TableName = new string[5] { "Area", "UserInfo", "WAccount", "WDetail", "Operator" };

                // Grouped columns match the charge summary.
                string[] Field = new string[4] { "A_Name", "O_Name", "Sum(WD_Money) As SumOperMoney", "count(*) As SumOperCount" };
                string[] strGroupField = new string[1] { "Sum(WD_Money) As SumOperMoney" };
                string[] FieldKeyValue = new string[8] { "A_Id", "U_Id", "WA_Id", "WD_OperatorId", "WD_Other", s_tmp, "WD_HappenDate", "WD_HappenDate" };
                // The fifth value 1 is the only difference from the charge summary's filter
                // arrays.
                string[] KeyValue = new string[8] { "U_AreaId", "WA_UserId", "WD_WAccountId", "O_Id", "1", m_frmQueryMgt.cboField.SelectedIndex != 1 ? m_clsDbOperate.ToDbString("%" + m_frmQueryMgt.txtValue.Text.Trim() + "%") : m_frmQueryMgt.txtValue.Text.Trim(), m_clsDbOperate.ToDbDateTime(BeginTime), m_clsDbOperate.ToDbDateTime(EndTime) };
                string[] Logic = new string[8] { "and", "and", "and", "and", "and", "and", "and", " " };
                string[] Compare = new string[8] { "=", "=", "=", "=", "=", m_frmQueryMgt.cboField.SelectedIndex != 1 ? " like " : "=", ">=", "<=" };

                string strWhere;
                string strGroupOrder;
                strWhere = "";
                strGroupOrder = "";

                // The operator and area texts begin with and.
                if (m_frmQueryMgt.cboOperator.SelectedIndex != 0 || OperatorEntityCtr.CurOperator.Id != 1)
                {
                    iOperId = OperatorEntityCtr.NameToId(m_frmQueryMgt.cboOperator.Text.Trim());
                    strWhere = strWhere + "and  O_Id = " + iOperId.ToString();
                    strGroupOrder = strGroupOrder + "and  O_Id = " + iOperId.ToString();
                }
                if (m_frmQueryMgt.cboArea.SelectedIndex != 0)
                {
                    iAreaId = AreaEntityCtr.NameToId(m_frmQueryMgt.cboArea.Text.Trim());
                    strWhere = strWhere + "and  A_Id = " + iAreaId.ToString();
                    strGroupOrder = strGroupOrder + "and  A_Id = " + iAreaId.ToString();
                }
                else
                {
                    strWhere = strWhere + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                    strGroupOrder = strGroupOrder + "and  A_Id not in (select AO_AreaId from Area_Operator where AO_OperatorId = " + OperatorEntityCtr.CurOperator.Id.ToString() + ")";
                }
                // Groups and orders by area and then operator.
                strWhere += "  group by A_Name, O_Name order by A_Name, O_Name";
                strGroupOrder += " ";
                double dPerMoney = 0;
                // Reads the single grand money total.
                using (System.Data.Common.DbDataReader oDbDataReader = m_clsDbOperate.GetRecord(TableName, strGroupField, FieldKeyValue, Compare, KeyValue, Logic, strGroupOrder))
                {
                    //汇总
                    if (oDbDataReader.Read())
                    {
                        if (oDbDataReader["SumOperMoney"].ToString().Trim().Length > 0)
                        {
                            dPerMoney = double.Parse(oDbDataReader["SumOperMoney"].ToString().Trim());
                        }
                    }
                }
                //创建并载入报表模版文件
                GridppReport oGridppReport = new GridppReportClass();

                // WSummaryByOther.grf must define txtTotalMoney and txtEnd.
                oGridppReport.LoadFromFile(FileOperate.GetApplicationDir() + "\\Report\\WSummaryByOther.grf");

                //连接数据库服务
                oGridppReport.DetailGrid.Recordset.ConnectionString = DBOper.Server.BuildConnectionStr(DBOper.ServerName, DBOper.ServerPort, DBOper.DatabaseName, DBOper.UserName, DBOper.UserPsw, DBOper.Integrated, DBOper.IsServer);
                oGridppReport.DetailGrid.Recordset.QuerySQL = m_clsDbOperate.GetQueryString(TableName, Field, FieldKeyValue, Compare, KeyValue, Logic, strWhere);

                // The grand total is parsed from the trimmed sum text.
                oGridppReport.ControlByName("txtTotalMoney").AsMemoBox.Text = dPerMoney.ToString();
                // The date range text is built as in the charge summary.
                oGridppReport.ControlByName("txtEnd").AsMemoBox.Text = m_frmQueryMgt.dtpBegin.Value.ToString("yyyy-MM-dd").Trim() + "--------" + m_frmQueryMgt.dtpEnd.Value.ToString("yyyy-MM-dd").Trim();

               
                // The query form stays visible during this preview.
                PrintViewCtr oPrintViewCtr = new PrintViewCtr(oGridppReport);
                oPrintViewCtr.PrintViewForm.ShowDialog();
            }
            catch (Exception Err)
            {
                System.Windows.Forms.MessageBox.Show(Err.Message, "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #endregion
        #endregion
    }

    #endregion
}
