/*
 * Turns an existing price definition into a new one: the form loads the old Price row and proposes
 * a new name. On confirmation it inserts a new Price row, disables the old one and moves each
 * enabled account on the old price onto the new price. Loading runs InitFormView before
 * SetFormView, because the meter lookup in SetFormView reads the account kind name that
 * InitFormView writes into txtAccountKind. btnOk_Click validates through CheckText, then for each
 * account pairs GetAccountEntity and GetDetailEntity to copy the account and one detail row under
 * new ids, all inside the shared Server.Transaction. m_bProgressRun is shared with the FormClosing
 * handler so the form cannot close while that loop is running.
 */
using System;
using System.Collections;

using Bus.Entity;
using Bus.Public;
using Bus.Meter;
using Bus.Customer;

using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace App.Controller
{
    public sealed class PriceDefChangeCtr : PriceDefCtr
    {
        /// <summary>
        /// Set to true when the change loop starts and back to false once the transaction is
        /// committed or rolled back; FormClosing reads it because Application.DoEvents in the loop
        /// lets close requests be processed mid-change.
        /// </summary>
        private bool m_bProgressRun = false;

        protected override void InitFormView()
        {
            // The base setup runs first so the change-mode settings below are applied after it;
            // the old-name label and box are only shown in this mode.
            base.InitFormView();
            this.m_frmPriceDef.lblOldName.Visible = true;
            this.m_frmPriceDef.txtOldName.Visible = true;
            // Captions are read from the ini store by section and key, and Trim removes padding
            // around the stored text.
            this.m_frmPriceDef.lblOldName.Text = this.m_clsIniFile.ReadFile("frmPriceDef", "lblOldPrice").Trim();
            this.m_frmPriceDef.lblName.Text = this.m_clsIniFile.ReadFile("frmPriceDef", "lblNewPrice").Trim();
            this.m_frmPriceDef.lblTitle.Text = this.m_clsIniFile.ReadFile("frmPriceDef", "frmPriceDefChange");
            // The account kind is taken from the old price and cannot be edited here.
            this.m_frmPriceDef.txtAccountKind.Enabled = false;
            // The progress bar is driven by btnOk_Click, one step per account moved.
            this.m_frmPriceDef.prgPress.Visible = true;
            // Joins Price to AccountKind on P_AccKindId = AK_Id, filtered to P_Id of the price
            // being changed, and returns AK_Name; SetFormView later finds the meter by this exact
            // text.
            this.m_frmPriceDef.txtAccountKind.Text = this.m_clsDbOperate.GetFieldValue(
                new string[] { "Price", "AccountKind" },
                "AK_Name",
                new string[] { "P_AccKindId", "P_Id" },
                 new string[] { "=", "=" },
                 new string[] { "AK_Id", this.m_iPriceId.ToString() },
                 new string[] { "and", "" },
                ""
                ).Trim();
        }

        protected override void SetFormView()
        {
            //查询，并设置
            using (DbDataReader objReader = this.m_clsDbOperate.GetRecord(
                "Price", "*", "P_Id", "=", this.m_iPriceId.ToString(), "order by P_Id"))
            {
                // Only the first row is used; if no Price row has m_iPriceId, the fields keep
                // their earlier values and the meter lookup below still runs.
                if (objReader.Read())
                {
                    // The enabled flag is kept as a string in the Tag of txtId rather than in
                    // visible text.
                    this.m_frmPriceDef.txtId.Tag = objReader["P_Enabled"].ToString().Trim();
                    this.m_frmPriceDef.txtId.Text = objReader["P_Id"].ToString().Trim();
                    this.m_frmPriceDef.txtOldName.Text = objReader["P_Name"].ToString().Trim();
                    // The proposed new name is the old name followed by the text stored under
                    // Price/P_New; CheckText later rejects a name equal to the stored one.
                    this.m_frmPriceDef.txtName.Text = objReader["P_Name"].ToString().Trim() + this.m_clsIniFile.ReadFile("Price", "P_New").Trim();
                    // NumericUpDown throws if the parsed rate lies outside its Minimum..Maximum,
                    // which stops loading and is reported by the Load handler.
                    this.m_frmPriceDef.nucPriceRate.Value = Decimal.Parse(objReader["P_PriceRate"].ToString().Trim());
                    // Parsing to double and back normalises the stored text in the current
                    // culture, e.g. "2.50" shows as "2.5"; an empty or non-numeric value throws
                    // and stops the fill at that field.
                    this.m_frmPriceDef.txtLimitMoney.Text = double.Parse(objReader["P_LimitMoney"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtBase1.Text = double.Parse(objReader["P_Base1"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtOther1.Text = double.Parse(objReader["P_Other1"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtOther2.Text = double.Parse(objReader["P_Other2"].ToString().Trim()).ToString();
                    //
                    this.m_frmPriceDef.txtTon1.Text = double.Parse(objReader["P_Ton1"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtTon2.Text = double.Parse(objReader["P_Ton2"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtTon3.Text = double.Parse(objReader["P_Ton3"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtTon4.Text = double.Parse(objReader["P_Ton4"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtTon5.Text = double.Parse(objReader["P_Ton5"].ToString().Trim()).ToString();
                    //
                    this.m_frmPriceDef.txtBase2.Text = double.Parse(objReader["P_Base2"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtBase3.Text = double.Parse(objReader["P_Base3"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtBase4.Text = double.Parse(objReader["P_Base4"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtBase5.Text = double.Parse(objReader["P_Base5"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtBase6.Text = double.Parse(objReader["P_Base6"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtPrice1.Text = double.Parse(objReader["P_Price1"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtPrice2.Text = double.Parse(objReader["P_Price2"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtPrice3.Text = double.Parse(objReader["P_Price3"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtPrice4.Text = double.Parse(objReader["P_Price4"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtPrice5.Text = double.Parse(objReader["P_Price5"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtPrice6.Text = double.Parse(objReader["P_Price6"].ToString().Trim()).ToString();
                    // P_PriceLen is stored 1-based while the combo index is 0-based, so a stored 3
                    // selects index 2.
                    this.m_frmPriceDef.cboPriceLen.SelectedIndex = int.Parse(objReader["P_PriceLen"].ToString().Trim()) - 1;
                    // Dates go through the reader value's string form and are parsed with the
                    // current culture.
                    this.m_frmPriceDef.dtpPriceDate.Value = DateTime.Parse(objReader["P_PriceDate"].ToString().Trim());
                    this.m_frmPriceDef.dtpOpen.Value = DateTime.Parse(objReader["P_OpenDate"].ToString().Trim());
                    this.m_frmPriceDef.dtpBegin.Value = DateTime.Parse(objReader["P_BeginDate"].ToString().Trim());
                    this.m_frmPriceDef.dtpEnd.Value = DateTime.Parse(objReader["P_EndDate"].ToString().Trim());
                    this.m_frmPriceDef.dtClose.Value = DateTime.Parse(objReader["P_CloseDate"].ToString().Trim());
                    // Unlike P_PriceLen, P_EleLevel is used as the combo index as it stands.
                    this.m_frmPriceDef.cboEleLevel.SelectedIndex = int.Parse(objReader["P_EleLevel"].ToString().Trim());
                    this.m_frmPriceDef.txtOpenRate.Text = objReader["P_OpenRate"].ToString().Trim();
                    this.m_frmPriceDef.txtEleRate.Text = objReader["P_EleRate"].ToString().Trim();
                    // The cast unboxes, so P_Order must come back as a 32-bit integer; zero
                    // selects No and any other value selects Yes.
                    if ((int)objReader["P_Order"] == 0)
                    {
                        this.m_frmPriceDef.rdoNo.Checked = true;
                    }
                    else
                    {
                        this.m_frmPriceDef.rdoYes.Checked = true;
                    }
                    this.m_frmPriceDef.txtLowAmount.Text = double.Parse(objReader["P_LowAmount"].ToString().Trim()).ToString();
                    this.m_frmPriceDef.txtLowMoney.Text = double.Parse(objReader["P_LowMoney"].ToString().Trim()).ToString();
                }
            }
            //
            int iMeterId = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", this.m_clsDbOperate.ToDbString(this.m_frmPriceDef.txtAccountKind.Text.Trim()), "-1"));
            // The meter object is created from the looked-up id, so an unmatched kind passes -1 to
            // the factory before the form is handed to it.
            Meter_Base objMeter_Base = MeterFactoty.Create(iMeterId);
            objMeter_Base.SetViewForm(this.m_frmPriceDef);
        }

        protected override bool CheckText()
        {
            // Base field checks run first; the database checks below only run once they pass.
            if (!base.CheckText())
            {
                return false;
            }
            //
            if (int.Parse(this.m_clsDbOperate.GetFieldValue("Price", "P_Enabled", "P_Id", "=", this.m_frmPriceDef.txtId.Text.ToString(), "0").Trim()) != 1)
            {
                // Reached when the stored P_Enabled of the price in txtId is not 1, including when
                // no row exists since the lookup default is "0"; a price already disabled by an
                // earlier change is refused here.
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message39"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The new name is compared with the name currently stored for this price.
            if (this.m_frmPriceDef.txtName.Text.Trim() == this.m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", this.m_frmPriceDef.txtId.Text.ToString(), ""))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message36"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Any Price row, enabled or not, that already holds the new name blocks the change, so
            // names stay distinct across old and new prices.
            if (this.m_clsDbOperate.CheckRecord("Price", "P_Name", "=", this.m_clsDbOperate.ToDbString(this.m_frmPriceDef.txtName.Text.Trim())))
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message3"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first detail row for the user's enabled account on the given price whose
        /// D_KindId is in the listed set, ordered by a clause from the customer object built from
        /// the CustomerInfo/CustomerKind ini value (default 0); with no match the default entity is
        /// returned.
        /// </summary>
        private DetailEntity GetDetailEntity(int iUserId, int iPriceId)
        {
            DetailEntity objEntity = new DetailEntity();

            //用户对应收费类别
            using (DbDataReader objReader = this.m_clsDbOperate.GetRecord(
                new string[] { "UserInfo", "Account", "Price", "Detail" },
                new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "AC_Id", "U_Id", "P_Id", "D_KindId", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=", "in", "=" },
                new string[] { "AC_UserId", "P_Id", "D_AccountId", iUserId.ToString(), iPriceId.ToString(), "(13,14,15,16,22,23,47)", "1" },
                new string[] { "and", "and", "and", "and", "and", "and", "" },
                CustomerFactoty.Create(int.Parse(this.m_clsIniFile.ReadFile("CustomerInfo", "CustomerKind", "0").Trim())).GetOrderFieldForDetail()
                ))
            {
                // Only the first row counts, so GetOrderFieldForDetail decides which detail gets
                // copied; kind 22, which btnOk_Click writes, is in the filter set, so a record
                // from an earlier change can be picked here.
                if (objReader.Read())
                {
                    // Integer columns are unboxed with casts and must be 32-bit ints; money
                    // columns go through their string form into double.
                    objEntity.Id = long.Parse(objReader["D_Id"].ToString());
                    objEntity.AccountId = (int)objReader["D_AccountId"];
                    objEntity.SavingNo = (int)objReader["D_SavingNo"];
                    objEntity.TotalSavingNo = (int)objReader["D_TotalSavingNo"];
                    objEntity.ChargeAmount = double.Parse(objReader["D_ChargeAmount"].ToString());
                    objEntity.ChargeMoney = double.Parse(objReader["D_ChargeMoney"].ToString());
                    objEntity.BaseMoney = double.Parse(objReader["D_BaseMoney"].ToString());
                    objEntity.OtherMoney1 = double.Parse(objReader["D_OtherMoney1"].ToString());
                    objEntity.OtherMoney2 = double.Parse(objReader["D_OtherMoney2"].ToString());
                    objEntity.PriceRateMoney = double.Parse(objReader["D_PriceRateMoney"].ToString());
                    objEntity.CardUpdateNo = (int)objReader["D_CardUpdateNo"];
                    objEntity.PriceUpdateNo = (int)objReader["D_PriceUpdateNo"];
                    objEntity.KindId = (int)objReader["D_KindId"];
                    objEntity.OperatorId = (int)objReader["D_OperatorId"];
                    objEntity.LastBalance = double.Parse(objReader["D_LastBalance"].ToString()); ;
                    objEntity.Balance = double.Parse(objReader["D_Balance"].ToString());
                }
            }
            return objEntity;
        }

        /// <summary>
        /// Loads the lowest-AC_Id enabled account of the user on the given price; every column is
        /// parsed, so an empty or malformed value throws and, inside btnOk_Click, rolls the whole
        /// change back.
        /// </summary>
        private AccountEntity GetAccountEntity(int iUserId, int iPriceId)
        {
            AccountEntity objEntity = new AccountEntity();

            //用户账户
            using (DbDataReader objReader = this.m_clsDbOperate.GetRecord(
                new string[] { "Account" },
                new string[] { "*" },
                new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
                new string[] { "=", "=", "=" },
                new string[] { iUserId.ToString(), iPriceId.ToString(), "1" },
                new string[] { "and", "and", "" },
                "Order by AC_Id"
                ))
            {
                // With no match the default entity is returned; btnOk_Click only calls this for
                // users just read from enabled accounts on that price.
                if (objReader.Read())
                {
                    objEntity.Id = int.Parse(objReader["AC_Id"].ToString());
                    objEntity.UserId = int.Parse(objReader["AC_UserId"].ToString());
                    objEntity.PriceId = int.Parse(objReader["AC_PriceId"].ToString());
                    objEntity.MeterNo = int.Parse(objReader["AC_MeterNo"].ToString());
                    objEntity.MotStatus = int.Parse(objReader["AC_MotStatus"].ToString());
                    objEntity.OverFlat = int.Parse(objReader["AC_OverFlat"].ToString());
                    objEntity.Electric = int.Parse(objReader["AC_Electric"].ToString());
                    objEntity.UserFlag = int.Parse(objReader["AC_UserFlag"].ToString());
                    objEntity.ChargeAmount = double.Parse(objReader["AC_ChargeAmount"].ToString());
                    objEntity.TotalAmount = double.Parse(objReader["AC_TotalAmount"].ToString());
                    objEntity.LeaveAmount = double.Parse(objReader["AC_LeaveAmount"].ToString());
                    objEntity.StallStatus = int.Parse(objReader["AC_StallStatus"].ToString());
                    objEntity.MagneticStatus = int.Parse(objReader["AC_MagneticStatus"].ToString());
                    objEntity.MagneticCount = int.Parse(objReader["AC_MagneticCount"].ToString());
                    objEntity.LowTensionCount = int.Parse(objReader["AC_LowTensionCount"].ToString());
                    objEntity.DecimalBit = double.Parse(objReader["AC_DecimalBit"].ToString());
                    objEntity.BrushFlag = int.Parse(objReader["AC_BrushFlag"].ToString());
                    objEntity.CardLeave = double.Parse(objReader["AC_CardLeave"].ToString());
                    objEntity.OpenDate = DateTime.Parse(objReader["AC_OpenDate"].ToString());
                    objEntity.BeginDate = DateTime.Parse(objReader["AC_BeginDate"].ToString());
                    objEntity.EndDate = DateTime.Parse(objReader["AC_EndDate"].ToString());
                    objEntity.BrushDate = DateTime.Parse(objReader["AC_BrushDate"].ToString());
                    objEntity.SavingNo = int.Parse(objReader["AC_SavingNo"].ToString());
                    objEntity.UpdateNo = int.Parse(objReader["AC_UpdateNo"].ToString());
                    objEntity.OverflatAmount = double.Parse(objReader["AC_OverflatAmount"].ToString());
                    objEntity.TotalUserTon = double.Parse(objReader["AC_TotalUserTon"].ToString());
                    objEntity.MeterCode = double.Parse(objReader["AC_MeterCode"].ToString());
                    objEntity.LastSaveDate = DateTime.Parse(objReader["AC_LastSaveDate"].ToString());
                    objEntity.UserAmount = double.Parse(objReader["AC_UserAmount"].ToString());
                    objEntity.UserAmount1 = double.Parse(objReader["AC_UserAmount1"].ToString());
                    objEntity.UserAmount2 = double.Parse(objReader["AC_UserAmount2"].ToString());
                    objEntity.UserAmount3 = double.Parse(objReader["AC_UserAmount3"].ToString());
                    objEntity.UserAmount4 = double.Parse(objReader["AC_UserAmount4"].ToString());
                    objEntity.UserAmount5 = double.Parse(objReader["AC_UserAmount5"].ToString());
                    objEntity.UserAmount6 = double.Parse(objReader["AC_UserAmount6"].ToString());
                    objEntity.UserAmount7 = double.Parse(objReader["AC_UserAmount7"].ToString());
                    objEntity.UserAmount8 = double.Parse(objReader["AC_UserAmount8"].ToString());
                    objEntity.UserAmount9 = double.Parse(objReader["AC_UserAmount9"].ToString());
                    objEntity.UserAmount10 = double.Parse(objReader["AC_UserAmount10"].ToString());
                    objEntity.UserAmount11 = double.Parse(objReader["AC_UserAmount11"].ToString());
                    objEntity.UserAmount12 = double.Parse(objReader["AC_UserAmount12"].ToString());
                    objEntity.DeviceNo = long.Parse(objReader["AC_DeviceNo"].ToString());
                    objEntity.DeviceAddress = int.Parse(objReader["AC_DeviceAddress"].ToString());
                    objEntity.MachineId = int.Parse(objReader["AC_MachineId"].ToString());
                    objEntity.OtherFlag = int.Parse(objReader["AC_OtherFlag"].ToString());
                    objEntity.EleLevel = double.Parse(objReader["AC_EleLevel"].ToString());
                    objEntity.SetFlag = int.Parse(objReader["AC_SetFlag"].ToString());
                    objEntity.Enabled = int.Parse(objReader["AC_Enabled"].ToString());
                    objEntity.StartCode = double.Parse(objReader["AC_StartCode"].ToString());
                    // MeterSn is the only text column and is trimmed rather than parsed.
                    objEntity.MeterSn = objReader["AC_MeterSn"].ToString().Trim();
                }
            }
            return objEntity;
        }



        protected override void m_frmPricerDef_Load(object sender, EventArgs e)
        {
            try
            {
                this.InitFormView();
                this.SetFormView();
            }
            catch (Exception exp)
            {
                // A load failure is only shown; the form stays open with whatever fields were
                // filled before the exception.
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        protected override void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // This instance is replaced by GetEntityFromForm once the checks and the
                // confirmation have passed.
                PriceEntity objEntity = new PriceEntity();
                if (!this.CheckText())
                {
                    return;
                }

                //
                if (MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message37"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                //写入到电价表
                objEntity = this.GetEntityFromForm();
                // The new price id is the current maximum P_Id plus one, e.g. 57 becomes 58, taken
                // before the transaction begins; Enabled 1 makes it the live price.
                objEntity.Id = (int)this.m_clsDbOperate.GetMaxValue("Price", "P_Id", 0) + 1;
                objEntity.Enabled = 1;

                //写到用户账户表
                //重新计算所有用户  账户+明细 一笔交易
                Bus.Public.DBOper.Server.Transaction = Bus.Public.DBOper.Server.Conection.BeginTransaction();
                // Every path through this try ends the shared transaction with either Commit or
                // Rollback.
                try
                {

                    //防止重入
                    this.m_frmPriceDef.btnOk.Enabled = false;
                    this.m_frmPriceDef.btnCancel.Enabled = false;
                    this.m_frmPriceDef.prgPress.Value = 0;
                    // Set before any write so FormClosing refuses to close while DoEvents runs
                    // inside the loop.
                    this.m_bProgressRun = true;

                    // txtId still holds the old price id loaded by SetFormView.
                    int iPriceId = int.Parse(this.m_frmPriceDef.txtId.Text.Trim());
                    // The old price is disabled before the new one is inserted, both within the
                    // transaction.
                    this.m_clsDbOperate.UpdateRecord("Price", "P_Enabled", "0", "P_Id", "=", iPriceId.ToString().Trim());
                    PriceEntityCtr.Insert(objEntity);
                    //取所有用户
                    ArrayList objArray = new ArrayList();
                    // All user ids are collected before any account is touched, so the reader is
                    // disposed before the writes run and accounts inserted under the new price
                    // never enter the list; a user with two enabled accounts on the old price is
                    // listed twice.
                    using (DbDataReader objReader = this.m_clsDbOperate.GetRecord(
                        "Account", "*", "AC_PriceId", "=", iPriceId.ToString().Trim(), "and AC_Enabled = 1 order by AC_Id"))
                    {
                        while (objReader.Read())
                        {
                            Application.DoEvents();
                            objArray.Add(objReader["AC_UserId"].ToString().Trim());
                        }
                    }
                    // With no enabled accounts the maximum is 0 and the loop is skipped, leaving
                    // only the price swap and the operator record.
                    this.m_frmPriceDef.prgPress.Maximum = objArray.Count;

                    for (int i = 0; i < objArray.Count; i++)
                    {
                        Application.DoEvents();
                        AccountEntity objNewAccount = new AccountEntity();
                        DetailEntity objNewDetail = new DetailEntity();
                        // Because each old account is disabled before the next lookup, a user
                        // listed twice gets each of their accounts moved in AC_Id order.
                        objNewAccount = GetAccountEntity(
                            int.Parse(objArray[i].ToString()),
                            iPriceId
                            );
                        // The detail must be read while the old account is still enabled, because
                        // GetDetailEntity only joins accounts with AC_Enabled = 1.
                        objNewDetail = GetDetailEntity(
                            int.Parse(objArray[i].ToString()),
                            iPriceId
                            );
                        //删除账户
                        objNewAccount.Enabled = 0;
                        // The old account is updated with Enabled 0 while objNewAccount still
                        // carries its old Id; the same object then becomes the copy.
                        AccountEntityCtr.Update(objNewAccount);
                        // Each copy takes the next AC_Id, e.g. with 120 as the maximum the first
                        // copy is 121 and the next 122, and keeps every other field of the old
                        // account.
                        objNewAccount.Id = (int)this.m_clsDbOperate.GetMaxValue("Account", "AC_Id", 0) + 1;
                        objNewAccount.PriceId = objEntity.Id;
                        objNewAccount.Enabled = 1;
                        AccountEntityCtr.Insert(objNewAccount);

                        //写用户换价记录
                        objNewDetail.Id = this.m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0) + 1;
                        objNewDetail.AccountId = objNewAccount.Id;
                        objNewDetail.OperatorId = OperatorEntityCtr.CurOperator.Id;
                        objNewDetail.KindId = 22;
                        DetailEntityCtr.Insert(objNewDetail);

                        //写进度条
                        this.m_frmPriceDef.prgPress.Value += 1;
                    }

                    // One operator record with code 43 is written for the whole change, after all
                    // accounts have been moved.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, 43);

                    Bus.Public.DBOper.Server.Transaction.Commit();

                    // UI state is reset only after commit; the catch below resets the same state
                    // after rollback.
                    this.m_frmPriceDef.btnOk.Enabled = true;
                    this.m_frmPriceDef.btnCancel.Enabled = true;
                    this.m_frmPriceDef.prgPress.Value = 0;
                    this.m_bProgressRun = false;
                }
                catch (Exception exp)
                {
                    // The error is shown before the rollback, and returning here keeps the form
                    // open for another attempt.
                    MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Bus.Public.DBOper.Server.Transaction.Rollback();
                    this.m_frmPriceDef.btnOk.Enabled = true;
                    this.m_frmPriceDef.btnCancel.Enabled = true;
                    this.m_frmPriceDef.prgPress.Value = 0;
                    this.m_bProgressRun = false;
                    return;
                }
                // The differential backup runs only after a successful commit and only when
                // DBOper.IsServer is true; if it throws, the outer catch shows the error while the
                // change stays committed and the form stays open.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }
                //正确Show
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message38"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Closing goes through because m_bProgressRun was cleared after the commit.
                this.m_frmPriceDef.Close();

            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void m_frmPriceDef_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is blocked only during the change loop; at other times the form closes
            // without any prompt.
            if (this.m_bProgressRun)
            {
                MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message40"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling the event keeps the form open so the running transaction can reach
                // its commit or rollback.
                e.Cancel = true;
            }
        }
    }
}
