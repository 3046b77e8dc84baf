/*
 * Adapts the shared meter screens and card logic to one charging mode, in which amounts are whole
 * numbers and both prices and amounts take their units from the INI file. Each override is called
 * by a form or by Meter_Base to hide, relabel or lock controls, to check typed values against
 * fixed caps or database limits, and to round entities before they are stored. During account
 * opening, the sell form flow reads the user's enabled account and builds a user card (kind 1)
 * from the form and the detail record. It also writes the chosen end date back to that account.
 * The card screen's combo index and the card kind codes 0, 2, 3, 6 and 7 are mapped in both
 * directions, so the combo items and the two switch statements must stay in the same order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using Bus.Entity;
using Bus.Public;
using Brametia.DBServer;
using Brametia.Files;
using EntityLib = Bus.Entity;
using BrametiaFiles = Brametia.Files;

namespace Bus.Meter
{
    /// <summary>
    /// 金额投币卡水表收费方式类
    /// </summary>
    public sealed class Meter_R201B10 : Meter_Base
    {
        #region 价务定义

        /// <summary>
        /// 根据不同的收费方式，修改价务定义窗体
        /// </summary>
        /// <param name="frmPriceDef">价务定义窗体</param>
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            // The second price group, the date group and the level group are hidden, which leaves
            // only the single price group and the base and other fields in use.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            // All four unit labels show the same Units17 entry, so every price field on this form
            // is shown in one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units17").Trim();
            // Hiding the groups above leaves a gap, so the price group is moved up to y = 100 and
            // both buttons to y = 400, with their X positions kept.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X, 400);
            // The price length selector is hidden but still set to index 0, so any code that reads
            // it later gets the first choice and not an empty selection.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }

        /// <summary>
        /// 根据不同的收费方式，判断各控件是否可以输入
        /// </summary>
        /// <param name="frmPriceDef">价务定义窗体</param>
        /// <param name="txtTextBox">需要判断的控件</param>
        /// <returns>判断结果</returns>
        public override bool CheckInputKey(App.View.frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // A key in the base or either other field is refused when CheckBit returns true for
            // that box with argument 5. Any other text box passed in always accepts the key.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 5))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 格式化价格表实体
        /// </summary>
        /// <param name="clsPrice">价格表实体</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to five decimals by formatting with F5 and parsing the result
            // back, for example 1.234567 becomes "1.23457" and then 1.23457. Price2 and the other
            // fields are left untouched.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F5"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F5"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F5"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F5"));
        }

        /// <summary>
        /// 判断价格定义窗体各控件内容是否有效
        /// </summary>
        /// <param name="frmPriceDef">价格定义窗体</param>
        /// <returns>判断结果</returns>
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // double.Parse throws on empty or non-numeric text, so the form is expected to allow
            // only numeric input here. A price of 1000 is refused and the message gets the cap
            // 999.99 appended to it.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }
        #endregion

        #region 账户类型定义

        /// <summary>
        /// 根据不同的收费方式，修改账户定义窗体
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗体</param>
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            // The base layout is applied first so that the block list and the field states below
            // overwrite what it sets.
            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            base.SetViewForm(frmAccountDef);
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // When no AccountKind row has the typed id, the form is treated as a new kind: the
            // name defaults to the chosen meter kind and the limit to 999. Existing kinds keep
            // their loaded values.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
                frmAccountDef.txtLimitAmount.Text = "999";
            }
            // The password character '-' together with the disabled state keeps these system and
            // threshold values both hidden and locked. Only the limit amount stays editable.
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;

            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtWeakPrompt.PasswordChar = '-';
            frmAccountDef.txtWeakPrompt.Enabled = false;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // The level field has no unit in this mode, so its unit label is cleared instead of
            // being read from the INI file.
            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            // The meter number combo was emptied above and is hidden here as well, so this mode
            // offers no meter number choice on the account form.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
        }

        /// <summary>
        /// 判断账户定义窗体各控件内容是否有效
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗体</param>
        /// <returns>判断结果</returns>
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            // The check is made only for a new kind id. It is refused when a kind with AK_MeterId
            // in (22) already exists in block SelectedIndex + 1. With the single block item
            // selected that is block 1, and with nothing selected it is block 0.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" }, new string[] { " in ", "=" }, new string[] { "(22)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() }, new string[] { "and", "" }))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The cap here is 9999, while the default filled in for a new kind is 999. For
            // example, 10000 is refused and the message gets "9999" appended.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 9999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "9999", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 格式化账户类型实体
        /// </summary>
        /// <param name="clsAccountKind">账户类型实体</param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // The limit is rounded to a whole number by an F0 round trip, for example 12.6 becomes
            // 13. This matches the F0 display used elsewhere in this mode.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
        }

        /// <summary>
        /// 根据不同的收费方式，判断账户定义中各控件是否可以输入
        /// </summary>
        /// <param name="frmAccountDef">账户定义窗体</param>
        /// <param name="txtTextBox">需要判断的控件</param>
        /// <returns>判断结果</returns>
        public override bool CheckInputKey(App.View.frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // Only the limit amount field is checked, using CheckBit with argument 0. Keys in
            // every other box are always accepted.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 开户转户销户补卡挂失解挂

        /// <summary>
        /// 根据不同的收费方式，修改开户窗体
        /// </summary>
        /// <param name="frmSellDef">开户窗体</param>
        public override void SetFormView(App.View.frmSellDef frmSellDef)
        {
            // The list view is cleared after the base setup, so its columns are rebuilt here as
            // brush flag, card balance with its unit, and meter number.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws if the user id box is empty or not numeric, so a user must already
            // be loaded when this runs.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // 重新设置控件属性
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units8"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);

            // The query joins UserInfo, Account and Price on user id and price id, and keeps only
            // enabled accounts of the chosen account kind for this user.
            using (DbDataReader readAccount = m_clsDbOperate.GetRecord(
                        new string[] { "UserInfo", "Account", "Price" },
                        new string[] { "*" },
                        new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                        new string[] { "=", "=", "=", "=", "=" },
                        new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" },
                        new string[] { "and", "and", "and", "and", "" },
                        "order by U_Id"))
            {
                // 读出有效账户记录
                if (readAccount.Read())
                {
                    // Only the first matching row is shown, because the reader is read once. The
                    // raw brush flag is kept in Tag so later code can use the code and not the
                    // display name.
                    ListViewItem lstvAccT = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)readAccount["AC_BrushFlag"]).Trim());
                    lstvAccT.Tag = (int)readAccount["AC_BrushFlag"];
                    // The balance is shown without decimals and the meter number is zero-padded to
                    // six digits, for example 42 becomes "000042".
                    lstvAccT.SubItems.Add(double.Parse(readAccount["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                    lstvAccT.SubItems.Add(int.Parse(readAccount["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                }
            }

            // The amount is shown but locked, and the money box is locked too. The drop-down
            // amount picker is replaced by the text box, and both date pickers are shown so an end
            // date can be chosen.
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = false;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.dtpBeginDate.Visible = true;
            frmSellDef.lblBeginDate.Visible = true;
            frmSellDef.lblEndDate.Visible = true;
            frmSellDef.dtpEndDate.Visible = true;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units8");
        }

        /// <summary>
        /// 根据不同的收费方式，判断是否需要对新卡进行后续操作
        /// </summary>
        /// <param name="frmSellDef">账户定义窗体</param>
        /// <param name="clsCardEntity">卡实体</param>
        /// <returns>判断结果</returns>
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only a blank card (kind 0) allows opening to go on. Any other kind, including a user
            // card (kind 1) written by this class, returns false.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断开户窗体各控件内容是否有效
        /// </summary>
        /// <param name="frmSellDef">开户窗体</param>
        /// <returns>判断结果</returns>
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            // With iDecimalLen at 0, a comma or a dot is allowed only as the last character. For
            // "12.5", the length is 4 and the dot is at index 2, which is below 3, so it is
            // refused. For "12." the dot is at index 2, which is not below 2, so it passes.
            int iDecimalLen = 0;
            int iLen = frmSellDef.txtAmount.Text.Trim().Length;

            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLen - iDecimalLen - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLen - iDecimalLen - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message15"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The limit comes from the AccountKind row whose name matches the chosen kind. The
            // name is passed through ToDbString before it is used in the lookup.
            double dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The amount must not exceed that kind's limit. For example, with a limit of 999, an
            // amount of 1000 is refused and the message ends with the limit.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dLimitAmount.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据不同的收费方式，获取卡实体
        /// </summary>
        /// <param name="frmSellDef">开户窗体</param>
        /// <param name="clsDetailEntity">流水实体</param>
        /// <returns>卡实体</returns>
        public override CardEntity GetCardEntity(App.View.frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Kind 1 marks the card as a user card, which is the kind FillView shows under the
            // UserCard label.
            CardEntity clsCard = new CardEntity();
            clsCard.m_iMeterNo = iMeterNo;
            clsCard.m_iCardKind = 1;

            clsCard.m_clsDatePara.m_dtEndDate = frmSellDef.dtpEndDate.Value;

            // The limit is read from the database again by kind name, the same way CheckText does,
            // so it reflects the stored value and not anything typed on this form.
            clsCard.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));

            // The saving number and the charged amount come from the detail record, so that record
            // must already be filled in before this call.
            clsCard.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            clsCard.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;

            // The enabled account for this user and account kind is found with the same join used
            // by SetFormView.
            int iId = int.Parse(m_clsDbOperate.GetFieldValue(
                    new string[] { "UserInfo", "Account", "Price" },
                    "AC_Id",
                    new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                    new string[] { "=", "=", "=", "=", "=" },
                    new string[] { "AC_UserId", "P_Id", AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim()).ToString(), frmSellDef.txtUserId.Text.Trim(), "1" },
                    new string[] { "and", "and", "and", "and", "" },
                    "-1"));
            // Building the card also stores the chosen end date on that account row. Calling this
            // method therefore changes the database even if the card is never written.
            m_clsDbOperate.UpdateRecord("Account", "AC_EndDate", m_clsDbOperate.ToDbDateTime(frmSellDef.dtpEndDate.Value.ToString()), "AC_Id", "=", iId.ToString());
            return clsCard;
        }

        /// <summary>
        /// 取得新的表号
        /// </summary>
        /// <param name="frmSellDef">开户窗体</param>
        /// <returns>新的表号</returns>
        public override int GetNewMeterNo(App.View.frmSellDef frmSellDef)
        {
            // Random.Next(25) returns 0 to 24, so the value passed on is a multiple of 2000
            // between 0 and 48000. The new meter number is one more than the value GetMaxValue
            // returns for AC_MeterNo with that argument.
            Random r = new Random();
            int i = r.Next(25) * 2000;

            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", Convert.ToInt64(i)) + 1;
        }

        /// <summary>
        /// 获取现存余额
        /// </summary>
        /// <param name="frmSellDef">开户窗体</param>
        /// <returns>现存余额</returns>
        public override double CardLeave(App.View.frmSellDef frmSellDef)
        {
            double dCardLeave;
            // double.Parse throws on empty or non-numeric text. The balance is simply the amount
            // typed on the sell form.
            dCardLeave = double.Parse(frmSellDef.txtAmount.Text.Trim());
            return dCardLeave;
        }

        /// <summary>
        /// 根据不同的收费方式，取得账户实体
        /// </summary>
        /// <param name="clsCardEntity">卡实体</param>
        /// <param name="iAccKindId">账户类型</param>
        /// <returns>账户实体</returns>
        public override AccountEntity GetAccountEntity(EntityLib.CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccount = new AccountEntity();
            // 取得用户编号
            using (DbDataReader readAccountInfo = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (readAccountInfo.Read())
                {
                    clsAccount.UserId = int.Parse(readAccountInfo["AC_UserId"].ToString());
                }
                else
                {
                    clsAccount.UserId = -1;
                }
            }

            // The account id and the price id come from the same join on user, account kind and
            // enabled flag, so both refer to the same account row.
            clsAccount.Id = int.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" },
                "AC_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "-1"));

            clsAccount.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(
                new string[] { "UserInfo", "Account", "Price" },
                "P_Id",
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                new string[] { "and", "and", "and", "and", "" },
                "-1"));

            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;
            // End date, enabled flag, meter serial and start code are copied only if the account
            // row is found. Otherwise they keep their defaults.
            using (DbDataReader readAccount = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
            {
                if (readAccount.Read())
                {
                    clsAccount.EndDate = DateTime.Parse(readAccount["AC_EndDate"].ToString());
                    clsAccount.Enabled = (int)readAccount["AC_Enabled"];
                    clsAccount.MeterSn = readAccount["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(readAccount["AC_StartCode"].ToString());
                }
            }

            // A return flag of 1 sets the recorded balance to 0. Any other flag keeps the amount
            // written on the card.
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccount.BrushFlag == 1)
            {
                clsAccount.CardLeave = 0;
            }
            else
            {
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccount;
        }

        /// <summary>
        /// 计算水费
        /// </summary>
        /// <param name="dSquare">系数</param>
        /// <param name="dAmount">现购量</param>
        /// <param name="dPrice">单价</param>
        /// <returns>水费</returns>
        public override double GetMoney(double dSquare, double dAmount, double dPrice)
        {
            double dMoney = 0;

            // The charge is the plain product with no rounding or tiers, for example 1.0 × 10 ×
            // 2.5 = 25.
            dMoney = dSquare * dAmount * dPrice;
            return dMoney;
        }
        #endregion

        #region 卡操作
        /// <summary>
        /// 根据不同的收费方式，修改卡操作窗体
        /// </summary>
        /// <param name="frmCardDef">卡操作窗体</param>
        public override void SetViewForm(App.View.frmCardDef frmCardDef)
        {
            // The combo is refilled after the base setup. The order of these five items has to
            // match the index switch in GetCardEntity.
            base.SetViewForm(frmCardDef);

            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
            // The count check guards the selection, and selecting index 0 makes the new card kind
            // the default.
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// 获取卡实体
        /// </summary>
        /// <param name="frmCardDef">卡操作窗体</param>
        /// <returns>卡实体</returns>
        public override CardEntity GetCardEntity(App.View.frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();

            // 日期
            clsCardEntity.m_clsTimePara.m_iYear = frmCardDef.dtpDate.Value.Year;
            clsCardEntity.m_clsTimePara.m_iMonth = frmCardDef.dtpDate.Value.Month;
            clsCardEntity.m_clsTimePara.m_iDay = frmCardDef.dtpDate.Value.Day;

            clsCardEntity.m_clsTimePara.m_iHour = frmCardDef.dtpTime.Value.Hour;
            clsCardEntity.m_clsTimePara.m_iMinute = frmCardDef.dtpTime.Value.Minute;
            clsCardEntity.m_clsTimePara.m_iSecond = frmCardDef.dtpTime.Value.Second;

            // Combo indexes 0 to 4 map to card kinds 0, 2, 3, 6 and 7. A missing selection (-1)
            // falls to the default case and gives -1.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = 0;
                    break;

                case 1:
                    clsCardEntity.m_iCardKind = 2;
                    break;

                case 2:
                    clsCardEntity.m_iCardKind = 3;
                    break;

                case 3:
                    clsCardEntity.m_iCardKind = 6;
                    break;

                case 4:
                    clsCardEntity.m_iCardKind = 7;
                    break;

                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }

        /// <summary>
        /// 根据不同的水表和收费方式，把卡内信息填到卡操作窗体
        /// </summary>
        /// <param name="frmCardDef">卡操作窗体</param>
        /// <param name="clsCardEntity">卡实体</param>
        public override void FillView(App.View.frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared first so that only one row, the card kind label followed by its
            // name, is shown for each card read.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    ListViewItem newCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    newCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;

                case 1:
                    ListViewItem userCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    userCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;

                case 2:
                    ListViewItem SetCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    SetCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    break;

                case 3:
                    ListViewItem clearCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    clearCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    break;

                case 6:
                    ListViewItem valueCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    valueCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    break;

                case 7:
                    ListViewItem timeCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    timeCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim());
                    break;

                // Any kind not listed here, including -1, is shown with the UnknowCard label.
                default:
                    ListViewItem outCardViewItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    outCardViewItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        #endregion

        #region 计量

        /// <summary>
        /// 格式化输出的值
        /// </summary>
        /// <param name="dValue">值</param>
        /// <returns>格式化后的字符串</returns>
        public override string FormatAmount(double dValue)
        {
            // Amounts are shown as whole numbers, for example 12.6 becomes "13".
            return dValue.ToString("F0");
        }

        /// <summary>
        /// 初始化计量单位
        /// </summary>
        /// <returns>计量单位</returns>
        public override string GetUnits()
        {
            // The same Units8 entry labels the amount fields on the account and sell forms, so the
            // unit shown stays the same across this mode.
            return m_clsIniFile.ReadFile("Units", "Units8").Trim();
        }
        #endregion
    }
}
