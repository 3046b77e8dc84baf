/*
 * Sets up the shared sell form so an invoice can be printed for a detail record that already
 * exists, rather than for a new sale. InitFormView loads the current user's record and the account
 * kinds of that user's enabled accounts, then selects the first kind. SetFormView loads that
 * kind's first price and lets the kind's meter lay out the form. It then hides the amount, date,
 * device and balance fields. btnPrint_Click takes the detail id from the selected row in the
 * detail list and passes it to a customer-specific invoice printer. It then logs the operator
 * action and, on the server, runs a differential backup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.View;
using Bus.Entity;
using Bus.Card;
using Bus.Meter;
using Bus.Customer;
using Bus.Public;

namespace App.Controller
{
    public sealed class BillCtr : SellDefCtr
    {
        protected override void InitFormView()
        {
            base.InitFormView();
            // The title is used exactly as read from the frmSellDef section of the ini file, while
            // the amount and money labels are trimmed.
            m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmBill");
            m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblAmount").Trim();
            m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblMoney").Trim();

            // Invoices are printed from stored detail rows, so card read and write are hidden, and
            // the price kind and meter serial are shown read-only.
            m_frmSellDef.btnRead.Visible = false;
            m_frmSellDef.btnWrite.Visible = false;
            m_frmSellDef.btnPrint.Visible = true;
            m_frmSellDef.cboPriceKind.Enabled = false;
            m_frmSellDef.chkNoCharge.Visible = false;
            m_frmSellDef.lblNewMeterSn.Visible = false;
            m_frmSellDef.txtNewMeterSn.Visible = false;
            m_frmSellDef.txtMeterSn.Enabled = false;

            // These shifts close the gap left by the hidden buttons: return moves 80 pixels left
            // and print moves 280.
            m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 80, m_frmSellDef.btnReturn.Location.Y);
            m_frmSellDef.btnPrint.Location = new System.Drawing.Point(m_frmSellDef.btnPrint.Location.X - 280, m_frmSellDef.btnPrint.Location.Y);

            // Stays -1 when the user has no UserInfo row, and that -1 is then passed to
            // AreaEntityCtr.IdToName; the other text fields keep whatever they held before.
            int iAreaId = -1;
            System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id");
            using (dbReader)
            {
                if (dbReader.Read())
                {
                    m_frmSellDef.txtPhone.Text = dbReader["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = dbReader["U_Name"].ToString().Trim();
                    // U_Id is cast to int and padded to eight digits, so 42 becomes 00000042;
                    // btnPrint_Click parses it back with int.Parse.
                    m_frmSellDef.txtUserId.Text = ((int)dbReader["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = dbReader["U_Address"].ToString().Trim();
                    iAreaId = int.Parse(dbReader["U_AreaId"].ToString().Trim());
                }
            }
            m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();

            // The parallel arrays pair each link field with an operator and a match value, joined
            // by the link words: U_Id = AC_UserId and AC_PriceId = P_Id and P_AccKindId = AK_Id
            // and U_Id = current user and AC_Enabled = 1.
            string[] aryFieldList = {"*"};
            string[] aryTableList = {"UserInfo","Account","Price","AccountKind"};
            string[] aryLinkFieldList = {"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
            string[] aryMatchStrList = {"AC_UserId","P_Id","AK_Id",m_iUserId.ToString(),"1"};
            string[] aryLinkStrList = {"and","and","and","and",""};
            string[] aryOperatorList = {"=","=","=","=","="};
            string strRestriction = "order by AK_Id";
            dbReader = m_clsDbOperate.GetRecord(
                aryTableList,aryFieldList,aryLinkFieldList,
                aryOperatorList,aryMatchStrList,aryLinkStrList,strRestriction);
            using (dbReader)
            {
                // One combo item is added for each returned row, in AK_Id order.
                while (dbReader.Read())
                {
                    m_frmSellDef.cboAccountKind.Items.Add(dbReader["AK_Name"].ToString().Trim());
                }
            }

            // Selecting the first kind raises SelectedIndexChanged. With no enabled accounts the
            // index stays -1, and SetFormView then disables printing.
            if (m_frmSellDef.cboAccountKind.Items.Count > 0)
            {
                m_frmSellDef.cboAccountKind.SelectedIndex = 0;
            }

            // The account tab is removed so the detail list, where the row to print is picked, is
            // the page in view.
            m_frmSellDef.tabShowInfo.TabPages.Remove(m_frmSellDef.pgeShowAccount);
            m_frmSellDef.pgeShowDetail.Show();     // Mono leaves the page that moves up hidden
            m_frmSellDef.lstvDetail.FullRowSelect = true;
        }

        protected override void SetFormView()
        {
            // With no kind selected there is no account to bill, so printing is turned off and the
            // layout is left as it is.
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
            {
                m_frmSellDef.btnPrint.Enabled = false;
                return;
            }
            m_frmSellDef.btnPrint.Enabled = true;

            m_frmSellDef.cboPriceKind.Items.Clear();

            // Same join as in InitFormView, but filtered on P_AccKindId by the chosen kind's id
            // and without AccountKind; only the first price row by P_Id is loaded and selected.
            int iAccountKind = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
            string[] aryFieldList = { "*" };
            string[] aryTableList = { "UserInfo", "Account", "Price" };
            string[] aryLinkFieldList = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] aryMatchStrList = { "AC_UserId", "P_Id", iAccountKind.ToString(),m_iUserId.ToString(),"1" };
            string[] aryLinkStrList = { "and", "and", "and", "and","" };
            string[] aryOperatorList = { "=", "=", "=", "=","=" };
            string strRestriction = "order by P_Id";
            System.Data.Common.DbDataReader dbReader = m_clsDbOperate.GetRecord(
                aryTableList, aryFieldList, aryLinkFieldList,
                aryOperatorList, aryMatchStrList, aryLinkStrList, strRestriction);
            using (dbReader)
            {
                if (dbReader.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(dbReader["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
            }

            // The kind's AK_MeterId picks the meter layout; a missing row returns the fallback
            // string -1, which is parsed and passed to MeterFactoty.Create.
            int iMeterKind = int.Parse(m_clsDbOperate.GetFieldValue(
                "AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Meter_Base meter = MeterFactoty.Create(iMeterKind);
            meter.SetFormView(m_frmSellDef);

            // These are hidden after meter.SetFormView so any entry or device fields the meter
            // layout shows stay hidden for invoice printing.
            m_frmSellDef.lblAmount.Visible = false;
            m_frmSellDef.lblMoney.Visible = false;
            m_frmSellDef.txtAmount.Visible = false;
            m_frmSellDef.txtMoney.Visible = false;
            m_frmSellDef.cboAmount.Visible = false;
            m_frmSellDef.dtpBeginDate.Visible = false;
            m_frmSellDef.dtpEndDate.Visible = false;
            m_frmSellDef.lblBeginDate.Visible = false;
            m_frmSellDef.lblEndDate.Visible = false;
            m_frmSellDef.lblMoneyUnits.Visible = false;
            m_frmSellDef.lblAmountUnits.Visible = false;
            m_frmSellDef.lblNewPriceKind.Visible = false;
            m_frmSellDef.cboNewPriceKind.Visible = false;
            m_frmSellDef.lblDeviceNo.Visible = false;
            m_frmSellDef.txtDeviceNo.Visible = false;
            m_frmSellDef.lblDeviceAddress.Visible = false;
            m_frmSellDef.txtDeviceAddress.Visible = false;
            m_frmSellDef.lblMachineName.Visible = false;
            m_frmSellDef.cboMachineName.Visible = false;

            base.SetFormView();

            // Balances are hidden after base.SetFormView for the same reason: the later assignment
            // wins over whatever the base set.
            m_frmSellDef.lblLastBalance.Visible = false;
            m_frmSellDef.lblBalance.Visible = false;
            m_frmSellDef.txtLastBalance.Visible = false;
            m_frmSellDef.txtBalance.Visible = false;
        }
 
        /// <summary>
        /// Any error while laying out the form is shown in a message box instead of leaving the
        /// event handler.
        /// </summary>
        protected override void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SetFormView();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Printing needs a non-empty detail list and a selected row; each missing case
                // shows its own ini message and stops.
                if (m_frmSellDef.lstvDetail.Items.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message41").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (m_frmSellDef.lstvDetail.SelectedItems.Count <= 0)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message69").Trim());
                    return;
                }
                // Invoice inputs: the padded user id parsed back to a number, the price and
                // account kind ids looked up by name, and the detail id read from the first
                // selected row's Tag.
                int iUserId = int.Parse(m_frmSellDef.txtUserId.Text.Trim());
                int iPriceKind = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());
                int iAccKind = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
                long lDetailId = long.Parse(m_frmSellDef.lstvDetail.SelectedItems[0].Tag.ToString().Trim());
                
              // Only a Yes answer prints; the ini CustomerKind, default 0, picks the customer
              // class that prints the invoice.
              if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message33"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    int iCustomerKind = int.Parse(m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim());
                    Customer_Base customer = CustomerFactoty.Create(iCustomerKind);
                    customer.PrintInvoice(iUserId, iPriceKind, iAccKind, lDetailId);                 
                }

                // The operator record with code 21 is written whether or not the user chose to
                // print.
                OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 21);

                // On the server, every print action is followed by a differential backup.
                if (DBOper.IsServer)
                {
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName,DBOper.DiffBackupName);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Empty override: the base write action does nothing here, and the write button is hidden
        /// in InitFormView.
        /// </summary>
        protected override void btnWrite_Click(object sender, EventArgs e)
        {

        }
    }
}
