/*
 * Runs the meter-replacement charge on the shared sell form. It sets the form up for old and new
 * meter readings, loads user and price data from the database, validates the input, records the
 * charge and writes the card. InitFormView first runs the base setup and then changes the labels
 * and which controls are shown or enabled. SetFormView loads the user row and, once an account
 * kind is selected, the first matching price and the meter-specific view. btnWrite_Click calls
 * CheckText, reads and checks the card and builds the record through GetDetailEntity. It then runs
 * the database updates and the card write inside one transaction held on Bus.Public.DBOper.Server.
 * Each method looks up the selected account kind's AK_MeterId again to choose its meter object, so
 * all of them follow cboAccountKind's current text.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
namespace App.Controller
{
    public sealed class ChangeMeterCtr : SellDefCtr
    {
        /// <summary>
        /// Calls the base setup first so the change-meter labels and control states set here
        /// override whatever the base configured; the combo items, account list and user text boxes
        /// are then emptied for SetFormView to refill.
        /// </summary>
        protected override void InitFormView()
        {
            base.InitFormView();

            m_frmSellDef.lblTitle.Text=m_clsIniFile.ReadFile("frmSellDef","frmChangeMeter");
            m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblChangMeterAmount").Trim();
            m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblChangeMeterMoney").Trim();

            m_frmSellDef.lblOldCode.Text= m_clsIniFile.ReadFile("Detail","D_OldCode").Trim();
            m_frmSellDef.lblRemark.Visible = true;
            m_frmSellDef.txtRemark.Visible = true;
            // Write and print start disabled; in this class print is enabled again only after a
            // successful write in btnWrite_Click.
            m_frmSellDef.btnWrite.Enabled = false;
            m_frmSellDef.btnPrint.Enabled = false;

            // Amount, money and price inputs are locked, because the charge comes from the
            // selected account kind's price rather than from free entry.
            m_frmSellDef.txtAmount.Enabled = false;
            m_frmSellDef.txtMoney.Enabled = false;
            m_frmSellDef.cboAmount.Enabled = false;
            m_frmSellDef.cboPriceKind.Enabled = false;
            m_frmSellDef.cboAccountKind.Enabled = false;
            m_frmSellDef.chkNoCharge.Visible = false;
            m_frmSellDef.lblNewMeterSn.Visible = true;
            m_frmSellDef.txtNewMeterSn.Visible = true;
            m_frmSellDef.txtMeterSn.Enabled = false;

            m_frmSellDef.lblSavingNo.Visible = true;
            m_frmSellDef.numSavingNo.Visible = true;
            m_frmSellDef.lblOldCode.Visible = true;
            m_frmSellDef.lblNewCode.Visible = true;
            m_frmSellDef.txtOldCode.Visible = true;
            m_frmSellDef.txtNewCode.Visible = true;

            (m_frmSellDef.cboPriceKind as ComboBox).Items.Clear();
            (m_frmSellDef.cboAmount as ComboBox).Items.Clear();
            (m_frmSellDef.cboAccountKind as ComboBox).Items.Clear();
            (m_frmSellDef.lstvAccount as ListView).Clear();

            (m_frmSellDef.txtAmount as TextBox).Text = "";
            (m_frmSellDef.txtMoney as TextBox).Text = "";
            (m_frmSellDef.txtName as TextBox).Text = "";
            (m_frmSellDef.txtUserId as TextBox).Text = "";
            (m_frmSellDef.txtAddress as TextBox).Text = "";
            (m_frmSellDef.txtPhone as TextBox).Text = "";
            (m_frmSellDef.txtArea as TextBox).Text = "";
        }
        /// <summary>
        /// Fills the user fields from the UserInfo row for m_iUserId, then, only when an account
        /// kind is selected, loads the price and lets the meter object adjust the form.
        /// </summary>
        protected override void SetFormView()
        {
            string[] astrField;
            string[] astrTable;
            string[] astrFieldName;
            string[] astrFieldValue;
            string[] astrRelation;
            string[] astrCompare;

            // Reused for two things: first the user's U_AreaId for the area name, later the
            // account kind's AK_MeterId. It stays -1 when no user row is read, and IdToName then
            // receives -1.
            int iMeterKindId = -1;

            string strOrder;
            DbDataReader dbrTemp;
            using (dbrTemp = m_clsDbOperate.GetRecord("UserInfo", "*", "U_Id", "=", m_iUserId.ToString(), "order by U_Id"))
            {
                if (dbrTemp.Read())
                {
                    m_frmSellDef.txtPhone.Text = dbrTemp["U_Phone"].ToString().Trim();
                    m_frmSellDef.txtName.Text = dbrTemp["U_Name"].ToString().Trim();
                    // D8 pads the id to eight digits, e.g. 42 becomes "00000042"; later code
                    // recovers 42 with int.Parse on this text.
                    m_frmSellDef.txtUserId.Text = ((int)dbrTemp["U_Id"]).ToString("D8").Trim();
                    m_frmSellDef.txtAddress.Text = dbrTemp["U_Address"].ToString().Trim();
                    // int.Parse throws if U_AreaId is empty or not numeric.
                    iMeterKindId = int.Parse(dbrTemp["U_AreaId"].ToString().Trim());
                }
            }

            m_frmSellDef.txtArea.Text = Bus.Entity.AreaEntityCtr.IdToName(iMeterKindId).Trim();

            // With no account kind selected, the price list, meter view, device fields and base
            // SetFormView are all skipped.
            if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
                return;

            m_frmSellDef.cboPriceKind.Items.Clear();

            int iAccountKindId;

            iAccountKindId = Bus.Entity.AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

            astrField = new string[1] { "*" };
            astrTable = new string[3] { "UserInfo", "Account", "Price" };
            // The arrays align by index to form the joined condition U_Id = AC_UserId and
            // AC_PriceId = P_Id and P_AccKindId = kind id and U_Id = user id and AC_Enabled = 1;
            // the last relation is empty because no condition follows it.
            astrFieldName = new string[5] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            astrFieldValue = new string[5] { "AC_UserId", "P_Id", iAccountKindId.ToString(), m_iUserId.ToString(), "1" };
            astrRelation = new string[5] { "and", "and", "and", "and", "" };
            astrCompare = new string[5] { "=", "=", "=", "=", "=" };
            strOrder = "order by P_Id";

            using (dbrTemp = m_clsDbOperate.GetRecord(astrTable, astrField, astrFieldName, astrCompare, astrFieldValue, astrRelation, strOrder))
            {
                // Only the first row, the lowest P_Id, is taken, so the price combo holds at most
                // one entry and it is selected.
                if (dbrTemp.Read())
                {
                    m_frmSellDef.cboPriceKind.Items.Add(dbrTemp["P_Name"].ToString().Trim());
                    m_frmSellDef.cboPriceKind.SelectedIndex = 0;
                }
            }

            // The meter object comes from the selected kind's AK_MeterId and adjusts the form
            // before the device fields are enabled.
            iMeterKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Bus.Meter.Meter_Base meter;
            meter = Bus.Meter.MeterFactoty.Create(iMeterKindId);
            meter.SetFormView(m_frmSellDef);

            m_frmSellDef.txtDeviceNo.Enabled = true;
            m_frmSellDef.txtDeviceAddress.Enabled = true;
            m_frmSellDef.cboMachineName.Enabled = true;
            // The base view runs before the four balance controls are hidden, so they end up
            // hidden whatever the base did with them.
            base.SetFormView();
            m_frmSellDef.lblLastBalance.Visible = false;
            m_frmSellDef.lblBalance.Visible = false;
            m_frmSellDef.txtLastBalance.Visible = false;
            m_frmSellDef.txtBalance.Visible = false;
        }
        /// <summary>
        /// Runs the base checks first, then requires non-blank old and new codes, then the meter's
        /// own checks; each failure shows its ini message and returns false.
        /// </summary>
        protected override bool CheckText()
        {
            if (!base.CheckText()) return false;

            if (m_frmSellDef.txtOldCode.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message72"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (m_frmSellDef.txtNewCode.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message73"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            int iKindId;
            // Resolves the meter the same way SetFormView does, so the validation matches the view
            // the meter set up.
            iKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Bus.Meter.Meter_Base meter = Bus.Meter.MeterFactoty.Create(iKindId);
            if (!meter.CheckText(m_frmSellDef)) return false;

            return true;
        }
        /// <summary>
        /// Starts from the base entity and overwrites the charge, money breakdown, meter and code
        /// fields.
        /// </summary>
        protected override Bus.Entity.DetailEntity GetDetailEntity()
        {
            Bus.Entity.DetailEntity detail = new Bus.Entity.DetailEntity();
            detail = base.GetDetailEntity();
            // The new id is one above the current maximum D_Id, e.g. max 120 gives 121.
            detail.Id = m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0L) + 1L;
            // The saving number picker's value is parsed to int and used for both SavingNo and
            // TotalSavingNo.
            detail.SavingNo = int.Parse(m_frmSellDef.numSavingNo.Value.ToString());
            detail.TotalSavingNo = int.Parse(m_frmSellDef.numSavingNo.Value.ToString());
            // double.Parse throws on empty or non-numeric text; btnWrite_Click's outer catch shows
            // the message.
            detail.ChargeAmount = double.Parse(((TextBox)(m_frmSellDef.txtAmount)).Text.Trim());
            detail.ChargeMoney = double.Parse(((TextBox)(m_frmSellDef.txtMoney)).Text.Trim());

            // The user's U_Square is passed as the first GetMoney argument for every money part
            // below.
            double dBase = double.Parse(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square", "U_Id", "=", int.Parse((m_frmSellDef.txtUserId).Text.Trim()).ToString(), "-1"));

            int iKindId;
            iKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            Bus.Meter.Meter_Base meter = Bus.Meter.MeterFactoty.Create(iKindId);

            double dPrice1;
            dPrice1 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Base1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // Each money part calls GetMoney with the same base and amount, changing only the unit
            // price taken from the selected Price row.
            detail.BaseMoney = meter.GetMoney(dBase, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dPrice1);

            double dRate;
            dRate = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            // The price passed is dPrice1 * (rate/100 - 1): with P_Base1 2.0 and P_PriceRate 120
            // it is 2.0 * 0.2 = 0.4, and a rate of 100 gives 0.
            detail.PriceRateMoney = meter.GetMoney(dBase, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dPrice1 * (dRate / 100 - 1));

            double dPrice2;
            dPrice2 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other1", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            detail.OtherMoney1 = meter.GetMoney(dBase, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dPrice2);

            double dPrice3;
            dPrice3 = double.Parse(m_clsDbOperate.GetFieldValue("Price", "P_Other2", "P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
            detail.OtherMoney2 = meter.GetMoney(dBase, double.Parse(m_frmSellDef.txtAmount.Text.Trim()), dPrice3);
            detail.CardUpdateNo = 0;
            detail.PriceUpdateNo = 1;
            detail.BrushFlag = 0;
            detail.OldMeterSn = m_frmSellDef.txtMeterSn.Text.Trim();
            detail.NewMeterSn = m_frmSellDef.txtNewMeterSn.Text.Trim();
            // Parsed without trimming; CheckText only ensured the trimmed text is non-empty, so
            // non-numeric codes throw here.
            detail.OldCode = double.Parse(m_frmSellDef.txtOldCode.Text);
            detail.NewCode = double.Parse(m_frmSellDef.txtNewCode.Text);
            detail.NewFlag = true;
            // KindId is also passed to OperatorEntityCtr.Insert during the write.
            detail.KindId = (int)Bus.Entity.DetailKindEnum.换表收费;
            detail.OperatorId = Bus.Entity.OperatorEntityCtr.CurOperator.Id;
            detail.Remark = m_frmSellDef.txtRemark.Text.Trim();
            return detail;
        }
        /// <summary>
        /// Validates, confirms with the user, checks the card against the on-screen user and
        /// account, then saves and writes the card as one transaction; any failure before the
        /// transaction simply returns.
        /// </summary>
        protected override void btnWrite_Click(object sender, EventArgs e)
        {
            try
            {
                Bus.Entity.DetailEntity entity = new Bus.Entity.DetailEntity();
                Bus.Entity.CardEntity cardEntity = new Bus.Entity.CardEntity();

                if (!CheckText())
                    return;

                // The confirmation puts the account kind name between two ini messages; answering
                // No stops before anything is read or written.
                if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim() + m_frmSellDef.cboAccountKind.Text.Trim() + "\r" + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                int iMeterKindId;
                iMeterKindId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
                Bus.Meter.Meter_Base meter = Bus.Meter.MeterFactoty.Create(iMeterKindId);
                int iCardKindId;
                // The card handler is chosen from MK_SysId of the meter kind, so card and meter
                // come from the same account kind.
                iCardKindId = int.Parse(m_clsDbOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", iMeterKindId.ToString(), "-1"));
                Bus.Card.Card_Base card = Bus.Card.CardFactory.Create(iCardKindId);

                // ReadCardData fills cardEntity; if it fails, nothing further happens.
                if (!card.ReadCardData(ref cardEntity))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message8").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Only cards of kind 购物卡 go on.
                if (cardEntity.m_iCardKind != (int)Bus.Entity.CardKindEnum.购物卡)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message22").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                int iAimUserId;

                string[] strTable = new string[1] { "Account" };
                string[] strFieldName = new string[2] { "AC_MeterNo", "AC_Enabled" };
                string[] astrFieldValue = new string[2] { cardEntity.m_iMeterNo.ToString(), "1" };
                string[] astrRelation = new string[2] { "and", "" };
                string[] astrCompare = new string[2] { "=", "=" };

                // Looks up the user of the enabled account whose AC_MeterNo equals the card's
                // meter number.
                iAimUserId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_UserId", strFieldName, astrCompare, astrFieldValue, astrRelation, "-1"));


                // The card must belong to the user shown on the form.
                if (iAimUserId != int.Parse(m_frmSellDef.txtUserId.Text.Trim()))
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message23").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Compares the third column of the first account list row with the card's meter
                // number; an empty list throws an index exception, which the outer catch reports.
                if (int.Parse((m_frmSellDef.lstvAccount.Items[0] as ListViewItem).SubItems[2].Text.Trim()) != cardEntity.m_iMeterNo)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message34").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The detail is built before the transaction begins, so a parse failure here
                // leaves the database untouched.
                entity = GetDetailEntity();

                try
                {
                    // Every way out of this block either commits or rolls back this transaction.
                    Bus.Public.DBOper.Server.Transaction = Bus.Public.DBOper.Server.Conection.BeginTransaction();
                    // The card contents are built from the detail entity once, before the write
                    // loop, so a write retry reuses the same data; what the meter writes while
                    // building them (an account's end date) is rolled back with the rest.
                    cardEntity = meter.GetCardEntity(m_frmSellDef, entity, cardEntity.m_iMeterNo);
                    // The detail row is inserted first; the account updates that follow are keyed
                    // by its AccountId.
                    Bus.Entity.DetailEntityCtr.Insert(entity);

                    m_clsDbOperate.UpdateRecord("Account", "AC_DeviceNo", m_clsDbOperate.ToDbString(m_frmSellDef.txtDeviceNo.Text.Trim()), "AC_Id", "=", entity.AccountId.ToString());
                    m_clsDbOperate.UpdateRecord("Account", "AC_DeviceAddress", m_clsDbOperate.ToDbString(m_frmSellDef.txtDeviceAddress.Text.Trim()), "AC_Id", "=", entity.AccountId.ToString());
                    // AC_SetFlag is reset to 0 and the new meter serial replaces AC_MeterSn.
                    m_clsDbOperate.UpdateRecord("Account", "AC_SetFlag", "0", "AC_Id", "=", entity.AccountId.ToString());
                    m_clsDbOperate.UpdateRecord("Account", "AC_MeterSn", m_clsDbOperate.ToDbString(m_frmSellDef.txtNewMeterSn.Text.Trim()), "AC_Id", "=", entity.AccountId.ToString());
                    // The machine is changed only when one is selected; otherwise AC_MachineId
                    // keeps its value.
                    if (m_frmSellDef.cboMachineName.SelectedIndex >= 0)
                        m_clsDbOperate.UpdateRecord("Account", "AC_MachineId", Bus.Entity.MachineEntityCtr.NameToId(m_frmSellDef.cboMachineName.Text.Trim()).ToString(), "AC_Id", "=", entity.AccountId.ToString());
                    // The new meter's code becomes the account's AC_StartCode.
                    m_clsDbOperate.UpdateRecord("Account", "AC_StartCode", m_frmSellDef.txtNewCode.Text.Trim(), "AC_Id", "=", entity.AccountId.ToString());

                    Bus.Entity.OperatorEntityCtr.Insert(Bus.Entity.OperatorEntityCtr.CurOperator.Id, entity.KindId);

                    // Retries the card write until it succeeds or the user answers No; any answer
                    // other than No retries, and No rolls back every database change above.
                    while (true)
                    {
                        if (!card.WriteCardData(cardEntity))
                        {
                            if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message39").Trim(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.No)
                                continue;

                            Bus.Public.DBOper.Server.Transaction.Rollback();
                            return;
                        }


                        break;
                    }
                    // Commits only after the card write has succeeded.
                    Bus.Public.DBOper.Server.Transaction.Commit();
                }
                catch (Exception e1)
                {
                    // An exception from any step in the transaction is shown and all its changes
                    // are rolled back.
                    MessageBox.Show(e1.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Bus.Public.DBOper.Server.Transaction.Rollback();
                    return;
                }

                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message6").Trim(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // A differential backup is taken only when this instance is the server.
                if (Bus.Public.DBOper.IsServer)
                    m_clsDbOperate.BackupByDiff(Bus.Public.DBOper.DatabaseName, Bus.Public.DBOper.DiffBackupName);

                // Inputs are locked and print enabled, so the same form cannot be written twice
                // without being set up again.
                m_frmSellDef.btnWrite.Enabled = false;
                m_frmSellDef.cboAccountKind.Enabled = false;
                m_frmSellDef.txtAmount.Enabled = false;
                m_frmSellDef.txtMoney.Enabled = false;
                m_frmSellDef.cboAmount.Enabled = false;

                m_frmSellDef.btnPrint.Enabled = true;
            }
            catch (Exception e2)
            {
                // Reports errors from validation, card reading and parsing that happen outside the
                // transaction block.
                MessageBox.Show(e2.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
