/*
 * Runs one payment form that extends a single account's end date. When the form loads, its labels
 * come from an ini resource file, and two joined queries read the account and its detail history.
 * Each key release in the amount box recomputes the amount due and the carried balance. Confirming
 * writes a detail row and updates the account's end date and balance inside one transaction on the
 * shared DBOper.Server object, then reloads the form. Two print buttons pass a detail id to an
 * invoice printer chosen by an ini setting, and the title label drags the form.
 */
using System;
using Bus.Public;
using Bus.Entity;
using Bus.Customer;
using App.View;
using System.Data.Common;
using Brametia.DBServer;
using Brametia.Files;
using System.Windows.Forms;
using System.Drawing;
namespace App.Controller
{
    /// <summary>
    /// Owns one frmWCharge instance for its lifetime. UserId must be assigned before the form is
    /// shown, because the Load handler reads it to select the account.
    /// </summary>
    public class WChargeCtr
    {
        /// <summary>
        /// 操作员编号
        /// </summary>
        protected int m_iUserId;
        /// <summary>
        /// SetFormView uses this as the U_Id value in both of its queries. Changing it after the
        /// form has loaded has no effect until SetFormView runs again, which happens only after a
        /// successful charge.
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
        /// 缴费窗体
        /// </summary>
        protected frmWCharge m_frmWCharge;
        /// <summary>
        /// Exposed so the caller can show the form while this controller keeps handling the form's
        /// events.
        /// </summary>
        public frmWCharge WChargeForm
        {
            get
            {
                return m_frmWCharge;
            }
        }
        /// <summary>
        /// ini文件操作
        /// </summary>
        protected IniFile m_clsIniFile;

        /// <summary>
        /// 数据库操作实体
        /// </summary>
        protected DbOperate m_clsDbOperate;

        /// <summary>
        /// Builds the form, the ini reader and the database accessor, then attaches the handlers.
        /// No data is read here; that waits for the form's Load event.
        /// </summary>
        public WChargeCtr()
        {
              m_frmWCharge = new frmWCharge();//缴费窗体
              FormCtr.LoadSpecialEfficacy(m_frmWCharge);
              // The path is the application directory plus FileOper.ResFileName. Every caption,
              // message and unit suffix used below is read from this file.
              m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
              m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
              m_frmWCharge.btnOk.Click += new EventHandler(btnOk_Click);
              m_frmWCharge.btnReturn.Click += new EventHandler(btnReturn_Click);
              // Load runs IntiFormView and then SetFormView, so captions are set before the data
              // queries run.
              m_frmWCharge.Load += new EventHandler(m_frmUserDef_Load);
              // KeyPress filters the characters that may be typed, and KeyUp recalculates the
              // amount due after every key release.
              m_frmWCharge.txtAmount.KeyPress += new KeyPressEventHandler(txtNum_KeyPress);
              m_frmWCharge.txtAmount.KeyUp += new KeyEventHandler(txtAmount_KeyUp);
              m_frmWCharge.btnPrint.Click += new EventHandler(btnPrint_Click);
              m_frmWCharge.btnPrint1.Click += new EventHandler(btnPrint1_Click);
              m_frmWCharge.picClose.Click += new EventHandler(picClose_Click);
              m_frmWCharge.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
              m_frmWCharge.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
              m_frmWCharge.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
        }
        /// <summary>
        /// 初始化窗体
        /// </summary>
        protected virtual void IntiFormView()
        {
            // Title, button and column captions are used untrimmed, while the field labels are
            // trimmed.
            m_frmWCharge.lblTitle.Text =                                   m_clsIniFile.ReadFile("frmWCharge", "frmWCharge");
            m_frmWCharge.lblName.Text =                                    m_clsIniFile.ReadFile("UserInfo", "U_Name").Trim();
            m_frmWCharge.lblAddress.Text =                                 m_clsIniFile.ReadFile("UserInfo", "U_Address").Trim();
            m_frmWCharge.lblUserId.Text =                                  m_clsIniFile.ReadFile("UserInfo", "U_Id").Trim();
            // The square and price labels get a unit suffix from the Units section appended to
            // them.
            m_frmWCharge.lblSquare.Text =                                  m_clsIniFile.ReadFile("WAccount", "WA_Square").Trim() +
                                                                           m_clsIniFile.ReadFile("Units", "Units32").Trim();
            m_frmWCharge.lblPrice.Text =                                   m_clsIniFile.ReadFile("WAccount", "WA_Price").Trim() +
                                                                           m_clsIniFile.ReadFile("Units", "Units30").Trim();
            m_frmWCharge.lblEndDate.Text =                                 m_clsIniFile.ReadFile("WAccount", "WA_EndDate").Trim();
            m_frmWCharge.lblBeginDate.Text =                               m_clsIniFile.ReadFile("WAccount", "WA_BeginDate").Trim(); 
            m_frmWCharge.grpWAccount.Text =                                m_clsIniFile.ReadFile("frmWCharge", "grpUserInfo").Trim();
            m_frmWCharge.btnOk.Text =                                      m_clsIniFile.ReadFile("frmWCharge", "btnOk");
            m_frmWCharge.btnReturn.Text =                                  m_clsIniFile.ReadFile("frmWCharge", "btnReturn");
            m_frmWCharge.btnPrint.Text =                                   m_clsIniFile.ReadFile("frmWCharge", "btnPrint");
            m_frmWCharge.clmAmount.Text =                                  m_clsIniFile.ReadFile("frmWCharge", "clmAmount");
            m_frmWCharge.clmPriceMoney.Text =                              m_clsIniFile.ReadFile("frmWCharge", "clmPriceMoney");
            m_frmWCharge.clmPriceName.Text =                               m_clsIniFile.ReadFile("frmWCharge", "clmPriceName");
            m_frmWCharge.clmEndDate.Text =                                 m_clsIniFile.ReadFile("frmWCharge", "clmEndDate");
            m_frmWCharge.clmBeginDate.Text =                               m_clsIniFile.ReadFile("frmWCharge", "clmBeginDate");
            m_frmWCharge.clmKind.Text =                                    m_clsIniFile.ReadFile("frmWCharge", "clmKind");
            m_frmWCharge.clmHappenDate.Text =                              m_clsIniFile.ReadFile("frmWCharge", "clmHappenDate");
        }
        
        /// <summary>
        /// 初始化窗体数据
        /// </summary>
        protected virtual void SetFormView()
        {
            string[] m_ReadField = 
            {
                "*"
            };
            string[] m_TableName = 
            {
                "UserInfo",
                "WAccount"
            };
            // The field, operator, value and relation arrays line up by index, one condition per
            // index. The last relation is empty because no condition follows it. Here the
            // conditions pair U_Id with WA_UserId and with UserId, and they require U_WStatus and
            // WA_Enabled to be 1.
            string[] m_JoinField = 
            {
                "U_Id",
                "U_Id",
                "U_WStatus",
                "WA_Enabled"
            };
            string[] m_JoinValue = 
            {
                "WA_UserId",
                m_iUserId.ToString(),
                "1",
                "1"
            };
            string[] m_Relation = 
            {
                "and",
                "and",
                "and",
                ""
            };
            string[] m_Operator = 
            {
                "=",
                "=",
                "=",
                "="
            };
            string m_OtherStr = "order by U_Id";
            DbDataReader dr = m_clsDbOperate.GetRecord(
                                m_TableName,
                                m_ReadField,
                                m_JoinField,
                                m_Operator,
                                m_JoinValue,
                                m_Relation,
                                m_OtherStr);
            try
            {
                // Only the first matching row is used. With no row, OK and the amount box are
                // disabled and the method returns before the history list is touched; the finally
                // block still disposes the reader.
                if (dr.Read())
                {
                    m_frmWCharge.txtUserId.Text = dr["U_Id"].ToString().Trim();
                    // WA_Id is kept in the Tag so that GetEntityFromForm and btnOk_Click can
                    // target this account row.
                    m_frmWCharge.txtUserId.Tag = dr["WA_Id"].ToString().Trim();
                    m_frmWCharge.txtName.Text = dr["U_Name"].ToString().Trim();
                    m_frmWCharge.txtAddress.Text = dr["U_Address"].ToString().Trim();
                    m_frmWCharge.txtSquare.Text = double.Parse(
                        dr["WA_Square"].ToString()).ToString().Trim();
                    m_frmWCharge.txtPrice.Text = double.Parse(
                        dr["WA_Price"].ToString()).ToString().Trim();
                    m_frmWCharge.txtEndDate.Text = DateTime.Parse(
                        dr["WA_EndDate"].ToString()).ToString("yyyy-MM-dd").Trim();
                    m_frmWCharge.txtBeginDate.Text = DateTime.Parse(
                        dr["WA_BeginDate"].ToString()).ToString("yyyy-MM-dd").Trim();
                    // Rounds the balance to two decimals through F2 and parses it back, which
                    // drops trailing zeros: 5.104 becomes "5.10" and shows as 5.1. txtAmount_KeyUp
                    // parses this text as the starting balance.
                    m_frmWCharge.txtLastBalance.Text = double.Parse(
                        double.Parse(dr["WA_Balance"].ToString()).ToString("F2")).ToString().Trim();
                }
                else
                {
                    m_frmWCharge.btnOk.Enabled = false;
                    m_frmWCharge.txtAmount.Enabled = false;
                    MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message1"),
                            "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    return;
                }
            }
            finally
            {
                if (dr != null) { dr.Dispose(); }
            }
            // The list is cleared only on this path, so a reload after a charge replaces the rows
            // rather than adding to them.
            m_frmWCharge.lstvAccount.Items.Clear();
            string[] m_ReadField1 = 
            {
                "*"
            };
            string[] m_TableName1 = 
            {
                "UserInfo",
                "WAccount",
                "WDetail"
            };
            // Five conditions pair U_Id with WA_UserId, WD_WAccountId with WA_Id and U_Id with
            // UserId, and require WD_Other = 0 and WA_Enabled = 1. GetEntityFromForm sets Other to
            // 0, so new charges pass this filter.
            string[] m_JoinField1 = 
            {
                "U_Id",
                "WD_WAccountId",
                "U_Id",
                "WD_Other",
                "WA_Enabled"
            };
            string[] m_JoinValue1 = 
            {
                "WA_UserId",
                "WA_Id",
                m_iUserId.ToString(),
                "0",
                "1"
            };
            string[] m_Relation1 = 
            {
                "and",
                "and",
                "and",
                "and",
                ""
            };
            string[] m_Operator1 = 
            {
                "=",
                "=",
                "=",
                "=",
                "="
            };
            // Sorting by WD_Id in descending order puts the newest detail first.
            string m_OtherStr1 = "order by WD_Id DESC";
            DbDataReader dr1 = m_clsDbOperate.GetRecord(
                                m_TableName1,
                                m_ReadField1,
                                m_JoinField1,
                                m_Operator1,
                                m_JoinValue1,
                                m_Relation1,
                                m_OtherStr1);
            ListViewItem Item;
            try
            {
                while (dr1.Read())
                {                    
                    Item = new ListViewItem();
                    // Add returns the inserted item, and the lines below fill that item.
                    Item = m_frmWCharge.lstvAccount.Items.Add(dr1["WD_Name"].ToString().Trim());
                    // WD_Id is stored as a long in Tag. btnPrint1_Click reads it back to reprint
                    // the selected row.
                    Item.Tag = long.Parse(dr1["WD_Id"].ToString().Trim());
                    // Subitems follow the item text in this order: amount, money, begin date, end
                    // date, kind, happen date. Because SubItems[0] is the item text, the amount
                    // sits at SubItems[1], which btnPrint1_Click checks for a negative value.
                    Item.SubItems.Add(double.Parse(dr1["WD_Amount"].ToString()).ToString().Trim());
                    Item.SubItems.Add(double.Parse(dr1["WD_Money"].ToString().Trim()).ToString());
                    Item.SubItems.Add(
                        DateTime.Parse(dr1["WD_BeginDate"].ToString()).ToString("yyyy-MM-dd").Trim());
                    Item.SubItems.Add(
                        DateTime.Parse(dr1["WD_EndDate"].ToString()).ToString("yyyy-MM-dd").Trim());
                    // WD_Kind 0 shows the Kind1 caption; any other value shows Kind2.
                    if (int.Parse(dr1["WD_Kind"].ToString()) == 0)
                    {
                        Item.SubItems.Add(m_clsIniFile.ReadFile("frmWCharge", "Kind1").Trim());
                    }
                    else
                    {
                        Item.SubItems.Add(m_clsIniFile.ReadFile("frmWCharge", "Kind2").Trim());
                    }
                    Item.SubItems.Add(
                        DateTime.Parse(dr1["WD_HappenDate"].ToString()).ToString("yyyy-MM-dd").Trim());
                }
            }
            finally
            {
                if (dr1!=null) { dr1.Dispose(); }
            }
        }
        /// <summary>
        /// 检查
        /// </summary>
        protected virtual bool CheckText()
        {
            // Blank or whitespace-only input fails first, with Message2. Text that double.Parse
            // rejects fails with Message3. Only the amount is checked; txtMoney and txtBalance are
            // taken as already filled by txtAmount_KeyUp.
            if (m_frmWCharge.txtAmount.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message2"),
                            "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                return false;
            }
            try
            {
                // The parsed value is discarded; the call only tests whether the text parses.
                double.Parse(
                    m_frmWCharge.txtAmount.Text.Trim());
            }
            catch
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message3"),
                            "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        protected virtual WDetailEntity GetEntityFromForm()
        {
            // Builds the detail row for a charge from the form. Other and KindId are set to 0, so
            // the history query lists the row and shows it with the Kind1 caption.
            WDetailEntity entity = new WDetailEntity();
            entity.WAccountId = int.Parse(m_frmWCharge.txtUserId.Tag.ToString());
            entity.Amount = double.Parse(m_frmWCharge.txtAmount.Text.Trim());
            // txtMoney holds the whole-unit charge written by txtAmount_KeyUp, not the unrounded
            // total.
            entity.Money = double.Parse(m_frmWCharge.txtMoney.Text);
            entity.Name = m_clsIniFile.ReadFile("frmWRequest", "WCharge").Trim();
            entity.Other = 0;
            entity.KindId = 0;
            entity.OperatorId = OperatorEntityCtr.CurOperator.Id;
            // The new period starts at the current end date and runs for Amount months;
            // Convert.ToInt32 turns an amount of 3 into three months. KeyPress lets only digits be
            // typed, so typed amounts are whole numbers.
            entity.BeginDate = DateTime.Parse(m_frmWCharge.txtEndDate.Text.Trim());
            entity.EndDate = entity.BeginDate.AddMonths(Convert.ToInt32(entity.Amount));
            return entity;
        }
        /// <summary>
        /// 窗体装载
        /// </summary>
        protected void m_frmUserDef_Load(object sender, EventArgs e)
        {
            // Any exception from either step, such as a number or date column that fails to parse,
            // is shown in a message box instead of escaping the Load event.
            try
            {
                IntiFormView();
                SetFormView();

            }
            catch (Exception m_Exce)
            {                
                MessageBox.Show(
                                m_Exce.Message,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
            /// <summary>
            /// 计算应交金额
            /// </summary>
        protected virtual void txtAmount_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // l_Money is the whole-unit part that is charged. l_DecMoney is the leftover
                // fraction, which is settled against the carried balance.
                long l_Money = 0;
                double l_DecMoney = 0; 
                double l_Balance = 0; 
                l_Balance = double.Parse(m_frmWCharge.txtLastBalance.Text.Trim());
                double m_Amount = double.Parse(m_frmWCharge.txtAmount.Text.Trim());
                double m_Price = double.Parse(m_frmWCharge.txtPrice.Text.Trim());
                double m_Square = double.Parse(m_frmWCharge.txtSquare.Text.Trim());
                // The total is amount × price × square, rounded to two decimals through F2.
                l_DecMoney = double.Parse((m_Amount * (m_Price * m_Square)).ToString("F2"));
                // The cast truncates, which splits the total into whole units and a fraction.
                l_Money = (long)l_DecMoney;
                l_DecMoney = l_DecMoney - l_Money;
                // If the carried balance covers the fraction, the fraction comes out of the
                // balance and only whole units are charged. Otherwise one more unit is charged and
                // the unused part is added to the balance. Example: amount 2, price 1.5 and square
                // 40.25 give 120.75, that is 120 and 0.75. With a balance of 1.00 the charge is
                // 120 and the balance becomes 0.25. With a balance of 0.50 the charge is 121 and
                // the balance becomes 1 + 0.50 − 0.75 = 0.75.
                if (l_Balance >= l_DecMoney)
                {
                    l_Balance = l_Balance - l_DecMoney;
                }
                else
                {
                    l_Balance = 1 + l_Balance - l_DecMoney;
                    l_Money = l_Money + 1;
                }
                // On OK, txtMoney becomes the detail row's Money and txtBalance is written to
                // WA_Balance.
                m_frmWCharge.txtMoney.Text = l_Money.ToString();
                m_frmWCharge.txtBalance.Text = double.Parse(l_Balance.ToString("F2")).ToString();
            }
            catch (Exception m_Exce)
            {
                MessageBox.Show(
                                m_Exce.Message,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                // Any parse failure shows the error and clears the amount box. This includes the
                // box becoming empty after its last digit is deleted.
                m_frmWCharge.txtAmount.Text = "";
            }
        }
        /// <summary>
        /// 确定
        /// </summary>
        protected void btnOk_Click(object sender, EventArgs e)
        {
            double l_Amount = 0.00;
            DateTime l_EndDate = DateTime.Now;
            try
            {
                WDetailEntity m_WDetailEntity = new WDetailEntity();//用户延续缴费操作详细表实体
                // Validation and the Yes/No confirmation both return before anything is written.
                if (CheckText()==false)
                {
                    return;
                }
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message4"),
                            "",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // The new end date is computed the same way GetEntityFromForm sets the detail's
                // EndDate, so WA_EndDate matches the new detail row.
                l_EndDate = DateTime.Parse(m_frmWCharge.txtEndDate.Text.Trim());
                l_Amount = double.Parse(m_frmWCharge.txtAmount.Text.Trim());
                m_WDetailEntity = GetEntityFromForm();
                l_EndDate = l_EndDate.AddMonths(Convert.ToInt32(l_Amount));
                // The transaction is begun on the shared DBOper.Server connection and stored on
                // that object. The insert and both updates run before Commit, and any exception
                // from them leads to Rollback.
                DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                try
                {
                    WDetailEntityCtr.Insert(m_WDetailEntity);
                    m_clsDbOperate.UpdateRecord("WAccount", "WA_EndDate",
                        m_clsDbOperate.ToDbDateTime(l_EndDate.ToString()), "WA_Id", "=",
                        m_WDetailEntity.WAccountId.ToString());
                    // The balance is written from the txtBalance text computed by txtAmount_KeyUp;
                    // it is not recalculated here.
                    m_clsDbOperate.UpdateRecord("WAccount", "WA_Balance",
                         m_clsDbOperate.ToDbString(m_frmWCharge.txtBalance.Text), "WA_Id", "=",
                        m_WDetailEntity.WAccountId.ToString());
                    DBOper.Server.Transaction.Commit();
                }
                catch (Exception m_Exce)
                {
                    MessageBox.Show(
                                    m_Exce.Message,
                                    "",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    // After the rollback the handler returns, so the form keeps its values and OK
                    // stays enabled for another try.
                    DBOper.Server.Transaction.Rollback();
                    return;
                }
                // The diff backup runs only when DBOper.IsServer is set, and only after the
                // commit. If the backup throws, the outer catch shows the error and skips the
                // success message, the reload and the button changes, although the charge is
                // already saved.
                if (DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message5"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Reloads the account so that the end date, balance and history show the new
                // charge.
                SetFormView();
                // OK is disabled so this form cannot post a second charge, and printing is enabled
                // for the charge just made.
                m_frmWCharge.btnOk.Enabled = false;
                m_frmWCharge.btnPrint.Enabled = true;
            }
            catch (Exception m_Exce)
            {
                MessageBox.Show(
                                m_Exce.Message,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            m_frmWCharge.Close();
        }
        /// <summary>
        /// 数字检查
        /// </summary>
        protected virtual void txtNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Digits '0' to '9' (codes 48 to 57) and backspace (code 8) pass unchanged. Every
                // other key, including the decimal point and the minus sign, has its KeyChar set
                // to '\0'.
                if ((e.KeyChar >= 48) && (e.KeyChar <= 57))
                {
                }
                else
                {
                    if (e.KeyChar != 8)
                    {
                        e.KeyChar = '\0';
                    }
                }
            }
            catch (Exception m_Exce)
            {
                MessageBox.Show(
                                m_Exce.Message,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        protected virtual void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws if txtUserId is empty or not a number; the catch below shows the error.
                int l_UserId = int.Parse(
                    m_frmWCharge.txtUserId.Text.ToString());
                long w_DetailId = 0;               
                string[] m_ReadField = 
            {
                "*"
            };
                string[] m_TableName = 
            {
                "UserInfo",
                "WAccount",
                "WDetail"
            };
                // Lists every detail of the user's enabled account, newest first. Unlike the
                // history query there is no WD_Other condition.
                string[] m_JoinField = 
            {
                "U_Id",
                "WA_Id",
                "U_Id",
                "WA_Enabled"
            };
                string[] m_JoinValue = 
            {
                "WA_UserId",
                "WD_WAccountId",
                l_UserId.ToString(),
                "1"
            };
                string[] m_Relation = 
            {
                "and",
                "and",
                "and",
                ""
            };
                string[] m_Operator = 
            {
                "=",
                "=",
                "=",
                "="
            };
                string m_OtherStr = "order by WD_Id Desc";
                DbDataReader dr = m_clsDbOperate.GetRecord(
                                    m_TableName,
                                    m_ReadField,
                                    m_JoinField,
                                    m_Operator,
                                    m_JoinValue,
                                    m_Relation,
                                    m_OtherStr);
                try
                {
                    // Only the newest WD_Id is taken. With no detail rows, w_DetailId stays 0 and
                    // is still passed to the printer.
                    if (dr.Read())
                    {
                        w_DetailId = long.Parse(dr["WD_Id"].ToString());
                    }
                }
                finally
                {
                    if (dr!=null) { dr.Dispose(); }
                }

                if (MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message6"),
                            "",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    //发票打印
                    int m_iCustomerKind =
                    int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                    // CustomerKind from the CustomerInfo section, defaulting to "0", selects the
                    // Customer_Base implementation that prints the invoice.
                    Customer_Base wWInvoice = CustomerFactoty.Create(m_iCustomerKind);
                    // Passes the user id, the square and price as shown on the form, the detail id
                    // and 1.
                    wWInvoice.PrintWInvoice(
                        l_UserId,
                        double.Parse(m_frmWCharge.txtSquare.Text.Trim()),
                        double.Parse(m_frmWCharge.txtPrice.Text.Trim()),
                        w_DetailId,
                        1); 
                }
            }
            catch (Exception m_Exce)
            {
                MessageBox.Show(
                                m_Exce.Message,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 补打
        /// </summary>
        protected virtual void btnPrint1_Click(object sender, EventArgs e)
        {
            try
            {
                // Reprints an earlier detail. The list must have rows and a selection; the
                // messages for these checks come from the frmSellDef section.
                if (m_frmWCharge.lstvAccount.Items.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message41").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (m_frmWCharge.lstvAccount.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message69").Trim());
                    return;
                }
                // SubItems[1] holds WD_Amount. Negative amounts are refused with a fixed message;
                // zero passes.
                if (double.Parse(m_frmWCharge.lstvAccount.SelectedItems[0].SubItems[1].Text.Trim()) < 0)
                {
                    MessageBox.Show("该明细不是缴费明细,不能够补打!");
                    return;
                }
                int l_UserId = int.Parse(
                    m_frmWCharge.txtUserId.Text.ToString());
                // The detail id comes from the selected item's Tag, set by SetFormView, not from a
                // query.
                long w_DetailId = long.Parse(
                    m_frmWCharge.lstvAccount.SelectedItems[0].Tag.ToString().Trim());
                //打印发票
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmWCharge", "Message6"),
                            "",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    //发票打印
                    int m_iCustomerKind =
                    int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                    // Same printer selection and call as btnPrint_Click, but with the selected
                    // detail's id.
                    Customer_Base wWInvoice = CustomerFactoty.Create(m_iCustomerKind);
                    wWInvoice.PrintWInvoice(
                        l_UserId,
                        double.Parse(m_frmWCharge.txtSquare.Text.Trim()),
                        double.Parse(m_frmWCharge.txtPrice.Text.Trim()),
                        w_DetailId,
                        1);                    
                }
            }
            catch (Exception m_Exce)
            {
                MessageBox.Show(
                                m_Exce.Message,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
        #region 没有标题栏通用部分
        /// <summary>
        /// Offset of the grab point inside the title label, stored negated on mouse-down.
        /// m_bLeftFlag is true only between a left-button press and its release.
        /// </summary>
        private Point m_clsMouseOff;//鼠标移动位置变量
        //鼠标状态，按下还是弹起
        private bool m_bLeftFlag;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            m_frmWCharge.Close();
        }
        /// <summary>
        /// 窗体标题
        /// </summary>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Drag handling is skipped while the form is maximized.
            if (m_frmWCharge.WindowState == FormWindowState.Maximized) { return; }
            if (e.Button == MouseButtons.Left)
            {
                // e.X and e.Y are relative to the label, so the stored offset is the negative of
                // the point where the label was grabbed.
                m_clsMouseOff = new Point(-e.X, -e.Y); //得到变量的值
                m_bLeftFlag = true;                  //点击左键按下时标注为true;
            }  
        }
        /// <summary>
        /// 窗体标题
        /// </summary>
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmWCharge.WindowState == FormWindowState.Maximized) { return; }
            if (m_bLeftFlag)
            {
                Point l_Point = Control.MousePosition;
                // The new form location is the screen cursor position plus the stored offset.
                // Example: a label grabbed at (30, 10) with the cursor at (500, 300) puts the form
                // at (470, 290). The grab point stays under the cursor only when the label sits at
                // the form's top-left corner.
                l_Point.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);  //设置移动后的位置
                m_frmWCharge.Location = l_Point;
            }  
        }
        /// <summary>
        /// 窗体标题
        /// </summary>
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_frmWCharge.WindowState == FormWindowState.Maximized) { return; }
            if (m_bLeftFlag)
            {
                // Clearing the flag stops MouseMove from moving the form.
                m_bLeftFlag = false;  
            }
        }
        #endregion
    }
}
