/*
 * Runs a window for recording an extra charge against a user's water account. The constructor
 * builds frmWOther1, opens the INI resource file and the database object, and wires the form's
 * events. On Load, captions come from the INI file, then the account and its earlier entries are
 * read from the database for m_iUserId, so UserId must be set before the form loads. SetFormView
 * leaves the account id in txtUserId.Tag, and GetEntityFromForm reads it back when OK builds the
 * new WDetailEntity. The insert runs in a transaction on the shared DBOper.Server, and the list is
 * then reloaded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;

using App.View;
using Brametia.Files;
using Brametia.DBServer;

using Bus.Public;
using Bus.Entity;

namespace App.Controller
{
    public class WOther1Ctr
    {
        #region ·½·¨£ºÇ°¿ØÖÆÆ÷»ù±¾²Ù×÷·½·¨

        #region ÊôÐÔ
        /// <summary>
        /// ²Ù×÷Ô±ÍøÂçºÅ
        /// </summary>
        protected int m_iUserId;
        /// <summary>
        /// The user id that SetFormView filters both queries by. It defaults to 0 and is only read
        /// when the form loads or after a successful insert.
        /// </summary>
        public int UserId
        {
            get
            {
                return m_iUserId;
            }
            set
            {
                m_iUserId = value;
            }
        }
        /// <summary>
        /// ´«ÈëÊôÐÔ´°¿Ú¶ÔÏó
        /// </summary>
        protected frmWOther1 m_frmWOther1;
        /// <summary>
        /// Read-only access to the form made in the constructor, so the caller can show it; its
        /// events are already wired to this controller.
        /// </summary>
        public frmWOther1 WOther1Form
        {
            get
            {
                return m_frmWOther1;
            }
        }
        #endregion

        #region ËùÓÃµ½¹¤¾ßÀàµÄ¶ÔÏó
        /// <summary>
        /// ¶ÔÏàÓ¦µÄINIÎÄ¼þ½øÐÐ²Ù×÷µÄ¹¤¾ßÀà¶ÔÏó
        /// </summary>
        protected IniFile m_clsIniFile;
        /// <summary>
        /// ¶ÔÊý¾Ý¿â½øÐÐ²Ù×÷µÄ¶ÔÏó
        /// </summary>
        protected DbOperate m_clsDbOperate;
        #endregion

        #region ÊäÈë¿òÎÄ±¾¿ò¼¼ÇÉ²Ù×÷

        /// <summary>
        /// ½âÊÍ ÊäÈë¿òÒýÓÃµÄÉùÃ÷
        /// </summary>
        private Point m_clsMouseOff;//ÉùÃ÷Mouse Off ³ÉÔ±¼¶±äÁ¿£¨Ò²¿ÉÒÔÉùÃ÷Îª¾Ö²¿±äÁ¿£©
        /// <summary>
        /// Set on a left MouseDown on the title label and cleared on MouseUp; MouseMove only drags
        /// the form while it is true. m_clsMouseOff holds the negated click point.
        /// </summary>
        private bool m_bLeftFlag;//ÉùÃ÷×ó¼üÊ¹ÓÃ±êÊ¶¼ü³ÉÔ±¼¶±äÁ¿

        #endregion

        /// <summary>
        /// Creates the form and wires its handlers before anything can show it, so the Load handler
        /// is attached in time. The INI path is the application directory joined with
        /// FileOper.ResFileName.
        /// </summary>
        public WOther1Ctr()
        {
            m_frmWOther1 = new frmWOther1();
            FormCtr.LoadSpecialEfficacy(m_frmWOther1);
            //³õÊ¼»¯ÍøÂç²Ù×÷¶ÔÏó
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            //Êý¾Ý¿â
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            //ÊÂ¼þ
            m_frmWOther1.btnOk.Click += new EventHandler(btnOk_Click);
            m_frmWOther1.btnReturn.Click += new EventHandler(btnReturn_Click);
            m_frmWOther1.Load += new EventHandler(m_frmUserDef_Load);
            // Only txtMoney gets the numeric key filter; txtAmount takes free text and is later
            // stored as the entry's Name.
            m_frmWOther1.txtMoney.KeyPress += new KeyPressEventHandler(txtNum_KeyPress);
            m_frmWOther1.picClose.Click += new EventHandler(picClose_Click);
            m_frmWOther1.lblTitle.MouseDown += lblTitle_MouseDown;
            m_frmWOther1.lblTitle.MouseMove += lblTitle_MouseMove;
            m_frmWOther1.lblTitle.MouseUp += lblTitle_MouseUp;
        }
        /// <summary>
        /// ³õÊ¼»¯´°¿Ú
        /// </summary>
        protected virtual void IntiFormView()
        {
            // Captions and labels come from INI sections. Some keys are read from the "frmWOther"
            // section instead of "frmWOther1", and the square and price labels append unit text
            // from the "Units" section.
            this.m_frmWOther1.lblTitle.Text = m_clsIniFile.ReadFile("frmWOther1", "frmWOther1");

            this.m_frmWOther1.lblName.Text = m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim();
            this.m_frmWOther1.lblAddress.Text = m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
            this.m_frmWOther1.lblUserId.Text = m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();
            this.m_frmWOther1.lblSquare.Text = m_clsIniFile.ReadFile("WAccount", "WA_Square").Trim() + m_clsIniFile.ReadFile("Units", "Units32").Trim();
            this.m_frmWOther1.lblPrice.Text = m_clsIniFile.ReadFile("WAccount", "WA_Price").Trim() + m_clsIniFile.ReadFile("Units", "Units30").Trim() ;
            this.m_frmWOther1.lblEndDate.Text = m_clsIniFile.ReadFile("WAccount", "WA_EndDate").Trim();
            this.m_frmWOther1.lblBeginDate.Text = m_clsIniFile.ReadFile("WAccount", "WA_BeginDate").Trim();

            this.m_frmWOther1.grpWAccount.Text = m_clsIniFile.ReadFile("frmWOther", "grpUserInfo").Trim();
            this.m_frmWOther1.btnOk.Text = m_clsIniFile.ReadFile("frmWOther", "btnOk");
            this.m_frmWOther1.btnReturn.Text = m_clsIniFile.ReadFile("frmWOther1", "btnReturn");

            this.m_frmWOther1.clmPriceName.Text = m_clsIniFile.ReadFile("frmWOther1", "clmPriceName");
            this.m_frmWOther1.clmKind.Text = m_clsIniFile.ReadFile("frmWOther1", "clmKind");
            this.m_frmWOther1.clmHappenDate.Text = m_clsIniFile.ReadFile("frmWOther", "clmHappenDate");
        }
        /// <summary>
        /// ´°¿Ú¸³Öµ
        /// </summary>
        protected virtual void SetFormView()
        {
            // The condition arrays pair up index by index: U_Id = WA_UserId, U_Id = the user id,
            // U_WStatus = 1 and WA_Enabled = 1. The connector array holds "and" between entries
            // and "" after the last one.
            string[] sTableName = { "*" };
            string[] sAllTableName = { "UserInfo", "WAccount" };
            string[] strConditonValue1 = { "U_Id", "U_Id","U_WStatus","WA_Enabled" };
            string[] strConditonValue2 = { "WA_UserId", m_iUserId.ToString(),"1","1"};
            string[] strCondition = { "and", "and","and","" };
            string[] strOperator = { "=", "=", "=","=" };
            string strOrder = "order by U_Id";

            DbDataReader DataBaseTable = m_clsDbOperate.GetRecord(sAllTableName, sTableName, strConditonValue1, strOperator , strConditonValue2, strCondition, strOrder);
            
            try
            {
                // Only the first matching row is used. With no row, OK and txtAmount are disabled
                // and Message1 is shown. The early return skips clearing and reloading the list,
                // and the finally block still disposes the reader.
                if (DataBaseTable.Read())
                {
                    m_frmWOther1.txtUserId.Text = DataBaseTable["U_Id"].ToString().Trim();
                    // The account id goes into the Tag as a string. GetEntityFromForm parses it
                    // with int.Parse, so the OK path depends on this row having been found.
                    m_frmWOther1.txtUserId.Tag = DataBaseTable["WA_Id"].ToString().Trim();
                    m_frmWOther1.txtName.Text = DataBaseTable["U_Name"].ToString().Trim();
                    m_frmWOther1.txtAddress.Text = DataBaseTable["U_Address"].ToString().Trim();
                    // The parse and ToString round trip trims the number's display, e.g. a stored
                    // 12.50 shows as 12.5. Both steps use the current culture.
                    m_frmWOther1.txtSquare.Text = double.Parse(DataBaseTable["WA_Square"].ToString()).ToString().Trim();
                    m_frmWOther1.txtPrice.Text = double.Parse(DataBaseTable["WA_Price"].ToString()).ToString().Trim();
                    m_frmWOther1.txtEndDate.Text = DateTime.Parse(DataBaseTable["WA_EndDate"].ToString()).ToString("yyyy-MM-dd").Trim();
                    m_frmWOther1.txtBeginDate.Text = DateTime.Parse(DataBaseTable["WA_BeginDate"].ToString()).ToString("yyyy-MM-dd").Trim();
                }
                else
                {
                    m_frmWOther1.btnOk.Enabled = false;
                    m_frmWOther1.txtAmount.Enabled = false;
                    MessageBox.Show(m_clsIniFile.ReadFile("frmWOther1", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            finally
            {
                if (DataBaseTable != null)
                    DataBaseTable.Dispose();
            }
            // The list is cleared only after an account row was found, so a later reload replaces
            // the rows instead of appending to them.
            m_frmWOther1.lstvAccount.Items.Clear();

            sTableName = new string[] { "*" };
            sAllTableName = new string[] { "UserInfo", "WAccount", "WDetail" };
            // The second query adds WDetail. It links WD_WAccountId to WA_Id and keeps only rows
            // with WD_Other = 1, which is the Other value GetEntityFromForm writes, so a new entry
            // appears after the reload. WD_Id DESC puts the newest entries first.
            string[] strConditonName = { "U_Id", "WD_WAccountId", "U_Id", "WD_Other", "WA_Enabled" };
            string[] sValues = { "WA_UserId", "WA_Id", m_iUserId.ToString(), "1", "1" };
            string[] strConditonType = { "and", "and", "and", "and","" };
            string[] sOperatrts = { "=", "=", "=", "=", "=" };
            strOrder = "order by WD_Id DESC";

            DataBaseTable = m_clsDbOperate.GetRecord(sAllTableName, sTableName, strConditonName, sOperatrts, sValues, strConditonType, strOrder);
                       
            try
            {
                while (DataBaseTable.Read())
                {
                    // This new item is replaced at once by the item that Items.Add returns.
                    ListViewItem iListViewItem = new ListViewItem();
                    iListViewItem = m_frmWOther1.lstvAccount.Items.Add(DataBaseTable["WD_Name"].ToString().Trim());
                    iListViewItem.Tag = long.Parse(DataBaseTable["WD_Id"].ToString().Trim());
                    iListViewItem.SubItems.Add(double.Parse(DataBaseTable["WD_Money"].ToString().Trim()).ToString());
                    // A WD_Kind of 0 shows the Kind1 text, and any other value shows Kind2.
                    if (int.Parse(DataBaseTable["WD_Kind"].ToString()) == 0)
                    {
                        iListViewItem.SubItems.Add(m_clsIniFile.ReadFile("frmWOther", "Kind1").Trim());
                    }
                    else
                    {
                        iListViewItem.SubItems.Add(m_clsIniFile.ReadFile("frmWOther", "Kind2").Trim());
                    }
                    iListViewItem.SubItems.Add(DateTime.Parse(DataBaseTable["WD_HappenDate"].ToString()).ToString("yyyy-MM-dd").Trim());
                }
            }
            finally
            {
                if (DataBaseTable != null)
                    DataBaseTable.Dispose();
            }
        }
        /// <summary>
        /// Ð£ÑéÎÄ±¾¿òÖÐÊÇ·ñÓÐÎÊÌâ
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckText()
        {
            // The checks run in this order: an empty txtAmount shows Message2, an empty txtMoney
            // shows Message4, and money that double.Parse rejects in the current culture shows
            // Message3. The first failure stops the check.
            if (m_frmWOther1.txtAmount.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmWOther1", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (m_frmWOther1.txtMoney.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmWOther1", "Message4"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            try
            {
                double.Parse(m_frmWOther1.txtMoney.Text.Trim());
            }
            catch
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmWOther1", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// »ñÈ¡µç×ÓÊµÌåÀà
        /// </summary>
        /// <returns></returns>
        protected virtual WDetailEntity GetEntityFromForm()
        {
            // Builds the entry for an extra charge: Amount -1, Other 1, KindId 1, the current
            // operator, and both dates set to now.
            WDetailEntity iWDetailEntity = new WDetailEntity();
            iWDetailEntity.WAccountId = int.Parse(m_frmWOther1.txtUserId.Tag.ToString());
            iWDetailEntity.Amount = -1;
            // Commas become dots before an invariant-culture parse, and the result is negated.
            // "1,5" becomes "1.5" and is stored as -1.5. CheckText parsed the same text with the
            // current culture, so the two parses can read it differently.
            iWDetailEntity.Money = -double.Parse(m_frmWOther1.txtMoney.Text.Trim().Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
            iWDetailEntity.Name = m_frmWOther1.txtAmount.Text.Trim();
            iWDetailEntity.Other = 1;
            iWDetailEntity.KindId = 1;
            iWDetailEntity.OperatorId = OperatorEntityCtr.CurOperator.Id;
            iWDetailEntity.BeginDate = DateTime.Now;
            iWDetailEntity.EndDate = DateTime.Now;
            return iWDetailEntity;
        }
        #endregion

        #region ´°¿ÚÊÂ¼þ
        /// <summary>
        /// ´°¿Ú¼ÓÔØÊ±Ö´ÐÐ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void m_frmUserDef_Load(object sender, EventArgs e)
        {
            // The captions are set before the data is loaded. Any exception, such as a row field
            // that fails to parse, stops loading and is shown as a message.
            try
            {
                IntiFormView();
                SetFormView();
            }
            catch (Exception iE)
            {
                MessageBox.Show(iE.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// È·¶¨°´ÅÅÈë¿â
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // This instance is discarded once the user confirms, because GetEntityFromForm
                // returns a fresh one.
                WDetailEntity iWDetailEntity = new WDetailEntity();

                if (!CheckText())
                {
                    return;
                }
                // Message5 asks for a yes/no confirmation; No returns without touching the
                // database.
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmWOther1", "Message5"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                else
                {
                    iWDetailEntity = GetEntityFromForm();
                }

                // The transaction is stored on the shared DBOper.Server object before the insert
                // and committed after it. If the insert or commit throws, the error is shown, the
                // transaction is rolled back, and the method returns before the backup and the
                // reload.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    WDetailEntityCtr.Insert(iWDetailEntity);
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception iE)
                {
                    MessageBox.Show(iE.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                //Êý¾Ý¿âÐÞ¸Ä£¬±¸·ÝÊý¾Ý¿â ×îºóÒ»´Î ÐÐÊý¾Ý¿â
                if (DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                MessageBox.Show(m_clsIniFile.ReadFile("frmWOther1", "Message6"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The reload shows the new entry. OK is then disabled, and nothing in this class
                // enables it again, so one entry can be made each time the form is opened.
                SetFormView();
                m_frmWOther1.btnOk.Enabled = false;
            }
            catch (Exception iE)
            {
                // Catches failures outside the insert block, such as a Tag parse in
                // GetEntityFromForm, BeginTransaction, or the backup.
                MessageBox.Show(iE.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// ·µ»Ø
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            m_frmWOther1.Close();
        }
        /// <summary>
        /// ¼ì²âÊÖ¹¤Ê±¼ä
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void txtNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Allows digits, '.', ',' and backspace (8); any other key is suppressed by
                // setting KeyChar to '\0'. The text holds at most one separator, of either kind,
                // and it cannot be the first character. "12" plus '.' is accepted, but "12.5" plus
                // ',' and "" plus '.' are blocked. The checks look at the whole text, not the
                // caret or the selection.
                if ((e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == 8))
                {
                    // Backspace returns before the sender cast and is never blocked.
                    if (e.KeyChar == 8)
                        return;
                                     
                    TextBox iTextBox = (System.Windows.Forms.TextBox)sender;

                    if (iTextBox.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == ',')
                    {
                        e.KeyChar = '\0';
                        return;
                    }
                    if (iTextBox.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == '.')
                    {
                        e.KeyChar = '\0';
                        return;
                    }
                    if (iTextBox.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == '.' && iTextBox.Text.IndexOf(',') >= 0)
                    {
                        e.KeyChar = '\0';
                        return;
                    }
                    if (iTextBox.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == ',' && iTextBox.Text.IndexOf('.') >= 0)
                    {
                        e.KeyChar = '\0';
                        return;
                    }
                    // && binds tighter than ||, so either separator is blocked when the trimmed
                    // text is empty.
                    if (e.KeyChar == '.' && iTextBox.Text.Trim().Length <= 0 || e.KeyChar == ',' && iTextBox.Text.Trim().Length <= 0)
                    {
                        e.KeyChar = '\0';
                        return;
                    }
                }
                else
                {
                    e.KeyChar = '\0';
                    return;
                }
            }
            catch (Exception iE)
            {
                MessageBox.Show(iE.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// ¹Ø±Õ´°¿Ú
        /// </summary>
        /// <param name="sender">²Ù×÷Æ÷¾ä</param>
        /// <param name="e"></param>
        private void picClose_Click(object sender, EventArgs e)
        {
            m_frmWOther1.Close();
        }
        /// <summary>
        ///Êó±ê°´ÏÂ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging by the title is ignored while the form is maximized.
            if (m_frmWOther1.WindowState == FormWindowState.Maximized)
                return;

            if (e.Button == MouseButtons.Left)
            {
                // The click point is stored negated, in the label's coordinates. MouseMove adds it
                // to the screen mouse position. A click at (40,10) with the mouse then at
                // (500,300) moves the form to (460,290).
                m_clsMouseOff = new Point(-e.X, -e.Y);
                m_bLeftFlag = true;
            }
        }
        /// <summary>
        ///Êó±êÒÆ¶¯
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmWOther1.WindowState == FormWindowState.Maximized)
                return;

            if (m_bLeftFlag)
            {
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
                m_frmWOther1.Location = mouseSet;
            }
        }
        /// <summary>
        ///Êó±êÌ§Æð
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_frmWOther1.WindowState == FormWindowState.Maximized)
                return;

            if (m_bLeftFlag)
            {
                // Ends the drag. Later MouseMove events leave the form where it is until the next
                // left MouseDown.
                m_bLeftFlag = false;
            }
        }
        #endregion
    }

}
