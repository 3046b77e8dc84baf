/*
 * Adapts the shared price, account-kind, selling and card screens to this meter type by overriding
 * Meter_Base hooks that hide, move and relabel controls, reject values above fixed ceilings, round
 * entity fields and filter keystrokes. Captions and messages come from m_clsIniFile by section and
 * key, and all data comes through m_clsDbOperate. On the selling screen SetFormView must run
 * first: it fills lstvAccount with at most one existing account row, and CheckText uses that row
 * count and its meter-number column to decide whether the device number and address need a
 * uniqueness check. GetCardEntity builds the card to write, and GetAccountEntity turns a card read
 * back into an account record.
 */
using System;
using Bus.Entity;

using App.View;

namespace Bus.Meter
{
    /// <summary>
    /// Each member overrides a Meter_Base hook, and the class is sealed, so these overrides are the
    /// final behaviour for this meter type. The only state used is the inherited m_clsIniFile and
    /// m_clsDbOperate; the class keeps no fields of its own between calls, so each method reads
    /// what it needs again from the form, the card or the database.
    /// </summary>
    public sealed class Meter_DAXXX : Meter_Base
    {
        /// <summary>
        /// 读表类型界面设定
        /// </summary>
        /// <param name="frmPriceDef">电价定义界面</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            //控制界面设置
            frmPriceDef.grpPrice2.Visible = false;
            // Together with grpPrice2 above, the date and level groups are hidden, so grpPrice1 is
            // the only price group the operator sees and CheckText only has to look at txtPrice1.
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // All four unit labels read the same key, Units14, so the base, other and price values
            // are shown in one shared unit; changing that key in the ini file relabels all four at
            // once.
            frmPriceDef.lblOtherUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = this.m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblPriceUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = this.m_clsIniFile.ReadFile("Units", "Units14").Trim();

            // Only the Y coordinate changes (group to 100, buttons to 400) and each control keeps
            // its X, so the form closes the vertical gap left by the hidden groups without
            // shifting anything sideways.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // The price-length picker is hidden because this meter type uses a single fixed choice
            // rather than letting the operator pick one.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;

            // The hidden combo is still set to its first entry, so code that reads cboPriceLen
            // gets a defined value; the combo must already hold at least one item, or setting
            // index 0 throws.
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        /// <summary>
        /// 读表类型电价有效性检查
        /// </summary>
        /// <param name="frmPriceDef">电价定义界面</param>
        /// <returns>是否有效</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            //金额检查
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 99.999)
            {
                // The ini message Message5 gets the ceiling appended as text. The test is strictly
                // greater than, so 99.999 passes and 100 fails. double.Parse throws on empty or
                // non-numeric text, since nothing here catches it, so the key filter in
                // CheckInputKey is what keeps the text parseable.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "99.999", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                // Returning false after the message leaves the form open, so the operator can
                // correct the value.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 读表类型电价实体数据格式化
        /// </summary>
        /// <param name="clsPrice">电价实体类</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            //byte数据格式化
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
            // Each value is written out with "F3" and parsed back, which rounds it to three
            // decimals, e.g. 1.23456 becomes "1.235" and then 1.235. Base1 on the line above gets
            // the same treatment. ToString and Parse both use the current culture, so the round
            // trip reads back what it wrote.
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
        }
        /// <summary>
        /// 读表类型电价键盘输入检查
        /// </summary>
        /// <param name="frmPriceDef">电价定义界面</param>
        /// <param name="txtTextBox">输入框</param>
        /// <returns>是否允许输入</returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            //浮点数格式控制
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && this.CheckBit(txtTextBox,3)) return false;
            // Controls are matched by Name, not by reference, so this works only while the text
            // box names on the form are distinct. The argument 3 is the same count of decimals
            // that FormatEntity keeps for these fields, and a true result from CheckBit makes this
            // method refuse the key.
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && this.CheckBit(txtTextBox, 3)) return false;
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && this.CheckBit(txtTextBox, 3)) return false;
            // Any other text box, txtPrice1 included, accepts the key here; txtPrice1 is limited
            // only by the range check in CheckText.
            return true;
        }
        /// <summary>
        /// 读表类型用户定义初始化
        /// </summary>
        /// <param name="frmAccountDef">用户定义界面</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first and the assignments below overwrite whatever it set for
            // the same controls, so moving this call to the end would undo them.
            base.SetViewForm(frmAccountDef);
            // The meter-number list is emptied and later hidden, because this type does not choose
            // a meter number on this form.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            // The block list gets a single entry and is disabled further down, so the operator
            // cannot change the block. CheckText turns SelectedIndex + 1 into the block number,
            // which is 1 when this only entry is selected.
            frmAccountDef.cboBlock.Items.Add(this.m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // CheckRecord reports whether an AccountKind row with this AK_Id exists. A missing row
            // means a new kind: the system code defaults to 128, which fits the 0 to 255 range
            // CheckText enforces, the name is copied from the meter-kind combo, and the code stays
            // editable. An existing kind has its system code locked.
            if (!this.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.txtSysCode.Text = "128";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
                frmAccountDef.txtSysCode.Enabled = true;
            }
            else
            {
                frmAccountDef.txtSysCode.Enabled = false;
            }
            // The password and the limit and overflat amounts are disabled and masked with '-', so
            // their values are neither shown nor editable for this meter type.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;
            // Every amount label reads the same unit key, Units4, while the level label below uses
            // Units20, so amounts and the level can show different units.
            frmAccountDef.lblLimitAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            frmAccountDef.txtLimitAmount.Enabled = false;
            frmAccountDef.lblStoredAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units4");
            frmAccountDef.txtStrongPrompt.Enabled = true;
            // The level, weak-prompt, strong-prompt and stored-amount boxes stay enabled; these
            // are the fields CheckText and FormatEntity limit to whole numbers or one decimal.
            frmAccountDef.lblEleLevelUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units20");
            frmAccountDef.txtEleLevel.Enabled = true;
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            // The meter-number picker is hidden and the serial-port picker shown in its place on
            // this form.
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;
            frmAccountDef.cboSerialPort.Visible = true;
            frmAccountDef.lblSerialPort.Visible = true;
        }
        /// <summary>
        /// 读表类型用户定义有效性检查
        /// </summary>
        /// <param name="frmAccountDef">用户定义界面</param>
        /// <returns></returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //物理区号唯一性检查
            if (!this.m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && 
                this.m_clsDbOperate.CheckRecord(new string[] { "AccountKind" }, new string[] { "AK_MeterId", "AK_Block" },
                                            new string[] { " in ", "=" }, new string[] { "(29,40,48)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString()}, new string[]{ "and", ""}))
            {
                // Reached only for a new kind, i.e. when no row has this AK_Id. The second query
                // passes its arrays in parallel, one entry per condition (field, operator, value
                // and the joiner after it), and asks whether a kind with AK_MeterId in (29,40,48)
                // already uses block SelectedIndex + 1. A match means the block is taken, so
                // Message15 is shown and saving is refused.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //透支金额上限检查
            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 6553.5f)
            {
                // Compared with the float 6553.5f, which is exactly representable, so the boundary
                // behaves as written: 6553.5 passes and 6553.6 fails. The one decimal here matches
                // the "F1" rounding that FormatEntity applies to StoredAmount.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "6553.5", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //弱电提示上限检查
            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 255)
            {
                // The weak prompt, strong prompt and level below all share a ceiling of 255, and
                // FormatEntity rounds these three to whole numbers with "F0".
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "255", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //强电提示上限检查
            if (double.Parse(frmAccountDef.txtStrongPrompt.Text) > 255)
            {
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message9") + "255", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //可用电量天数检查
            if (double.Parse(frmAccountDef.txtEleLevel.Text) > 255)
            {
                // Like the checks above, double.Parse throws on empty text; the "0" key filter in
                // CheckInputKey is what keeps these boxes numeric.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message10") + "255", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //机器系统参数检查
            if (frmAccountDef.txtSysCode.Text.Length <= 0)
            {
                // The empty check has to come before the int.Parse below, which would throw on an
                // empty string instead of showing a message.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message11"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            if (int.Parse(frmAccountDef.txtSysCode.Text) > 255)
            {
                // int.Parse, not double.Parse, so a system code with a decimal point throws here
                // rather than being rounded.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmAccountDef", "Message12") + "255", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            // Checks run in order and stop at the first failure, so the operator sees only one
            // message at a time.
            return true;
        }
        /// <summary>
        /// 读表类型用户类实体数据格式化
        /// </summary>
        /// <param name="clsAccountKind">用户类实体类</param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            //byte数据格式化
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F0"));
            // "F0" rounds to a whole number, e.g. 12.7 becomes "13" and then 13. EleLevel on the
            // line above is handled the same way, and these three fields are the ones CheckText
            // caps at 255.
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
            //word数据格式化
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }
        /// <summary>
        /// 读表类型用户类定义键盘控制
        /// </summary>
        /// <param name="frmAccountDef">用户类定义界面</param>
        /// <param name="txtTextBox">输入框</param>
        /// <returns>输入是否允许</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            //整数格式控制
            if (frmAccountDef.txtEleLevel.Name == txtTextBox.Name && this.CheckBit(txtTextBox, 0)) return false;
            // The argument 0 matches the "F0" whole-number formatting of these three fields, and 1
            // below matches the "F1" formatting of StoredAmount; a true result from CheckBit makes
            // this method refuse the key.
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && this.CheckBit(txtTextBox, 0)) return false;
            if (frmAccountDef.txtStrongPrompt.Name == txtTextBox.Name && this.CheckBit(txtTextBox, 0)) return false;
            //浮点数格式控制
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && this.CheckBit(txtTextBox, 1)) return false;
            // Boxes not listed, such as txtSysCode, accept the key here and are limited only by
            // CheckText.
            return true;
        }
        /// <summary>
        /// 读表类型售电参数显示界面设置
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first, so the control states set below win over whatever it set.
            base.SetFormView(frmSellDef);

            // ListView.Clear removes both the items and the columns, so the columns are rebuilt
            // below and any row from an earlier user is dropped.
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws if the user id box is empty or not a number, so the form must hold
            // a user id before this runs.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // The column order is fixed: brush flag, card leave, meter number, overflat, leave
            // amount. CheckText reads SubItems[2] as the meter number, so inserting or reordering
            // columns breaks those lookups.
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + this.m_clsIniFile.ReadFile("Units", "Units4").Trim(), 130);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(this.m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + this.m_clsIniFile.ReadFile("Units", "Units4").Trim(), 150);

            // -1 marks that no existing account was found; only a real machine id read from the
            // row replaces it.
            int iMacId = -1;
            // Joins UserInfo, Account and Price for this user and account kind, limited to enabled
            // accounts (AC_Enabled = 1). Only the first row is read, so lstvAccount ends up
            // holding at most one account.
            using (System.Data.Common.DbDataReader dbReader = this.m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" },
                "order by U_Id"))
            {
                if (dbReader.Read())
                {
                    // The first column shows the brush flag's name while the raw integer is kept
                    // in Tag, so later code can use the value without parsing the text back.
                    System.Windows.Forms.ListViewItem lstviewItem = frmSellDef.lstvAccount.Items.Add(Bus.Entity.AccountEntityCtr.BrushFlagToName((int)dbReader["AC_BrushFlag"]).Trim());
                    lstviewItem.Tag = (int)dbReader["AC_BrushFlag"];
                    // Card leave and leave amount are shown with one decimal, e.g. 12.34 shows as
                    // "12.3".
                    lstviewItem.SubItems.Add(double.Parse(dbReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    // "D5" pads the meter number to five digits, e.g. 42 becomes "00042";
                    // CheckText later passes this padded text as the AC_MeterNo value in its
                    // queries.
                    lstviewItem.SubItems.Add(int.Parse(dbReader["AC_MeterNo"].ToString().Trim()).ToString("D5").Trim());
                    lstviewItem.SubItems.Add(Bus.Entity.AccountEntityCtr.OverFlatToName((int)dbReader["AC_OverFlat"]).Trim());
                    lstviewItem.SubItems.Add(double.Parse(dbReader["AC_LeaveAmount"].ToString().Trim()).ToString("F1").Trim());

                    // "D12" pads the device number to twelve digits, e.g. 123 becomes
                    // "000000000123", which fills the MaxLength of 12 set below.
                    frmSellDef.txtDeviceNo.Text = long.Parse(dbReader["AC_DeviceNo"].ToString().Trim()).ToString("D12").Trim();
                    frmSellDef.txtDeviceAddress.Text = dbReader["AC_DeviceAddress"].ToString().Trim();
                    iMacId = int.Parse(dbReader["AC_MachineId"].ToString().Trim());

                    // For an existing account the device number, address and machine come from the
                    // database and are locked, so a sale cannot move the account to another
                    // device.
                    frmSellDef.txtDeviceNo.Enabled = false;
                    frmSellDef.txtDeviceAddress.Enabled = false;
                    frmSellDef.cboMachineName.Enabled = false;
                }
                else
                {
                    // With no existing account a device number is proposed from the enabled
                    // accounts whose kind has AK_MeterId 29 or 40, ordered by AC_DeviceNo. The
                    // value must be an integer type, since "D12" formatting applies only to
                    // integers.
                    frmSellDef.txtDeviceNo.Text = this.m_clsDbOperate.GetMidValue(new string[] { "Account", "Price", "AccountKind" }, "AC_DeviceNo",
                                                                                      new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled" },
                                                                                      new string[] { "=", "=", "in", "=" },
                                                                                      new string[] { "P_Id", "AK_Id", "(29,40)", "1" },
                                                                                      new string[] { "and", "and", "and", "" },
                                                                                      "order by AC_DeviceNo", 1).ToString("D12");
                    // Without a chosen machine there is nothing to look addresses up against, so
                    // the address starts at "0"; otherwise it is proposed from the enabled
                    // accounts of that machine, matched by its name, ordered by AC_DeviceAddress.
                    if (frmSellDef.cboMachineName.SelectedIndex < 0)
                    {
                        frmSellDef.txtDeviceAddress.Text = "0";
                    }
                    else
                    {
                        frmSellDef.txtDeviceAddress.Text = this.m_clsDbOperate.GetMidValue(new string[] { "Account", "Price", "AccountKind", "Machine" }, "AC_DeviceAddress",
                                                                                  new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_MachineId", "M_Name", "AC_Enabled" },
                                                                                  new string[] { "=", "=", "in", "=", "=", "=" },
                                                                                  new string[] { "P_Id", "AK_Id", "(29,40)", "M_Id", this.m_clsDbOperate.ToDbString(frmSellDef.cboMachineName.Text.Trim()), "1" },
                                                                                  new string[] { "and", "and", "and", "and", "and", "" },
                                                                                  "order by AC_DeviceAddress", 0).ToString();
                    }
                    // A new account leaves the device fields editable, so the operator can change
                    // the proposed values before CheckText validates them.
                    frmSellDef.txtDeviceNo.Enabled = true;
                    frmSellDef.txtDeviceAddress.Enabled = true;
                    frmSellDef.cboMachineName.Enabled = true;
                }
            }
            // The machine is selected after the reader is disposed. IndexOf returns -1 when the
            // name is not in the list, and setting SelectedIndex to -1 leaves no machine selected.
            if (iMacId != -1)
            {
                frmSellDef.cboMachineName.SelectedIndex = frmSellDef.cboMachineName.Items.IndexOf(Bus.Entity.MachineEntityCtr.IdToName(iMacId).Trim());
            }
            // The length limits line up with the checks in CheckText: twelve digits for the device
            // number and three for the address, whose ceiling is 999.
            frmSellDef.txtDeviceNo.MaxLength = 12;
            frmSellDef.txtDeviceAddress.MaxLength = 3;

            // The balance fields and the free-text amount box are shown and the amount combo
            // hidden, so the amount is typed in and CheckText can test its decimals.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = this.m_clsIniFile.ReadFile("Units", "Units4");
            frmSellDef.lblDeviceNo.Visible = true;
            frmSellDef.txtDeviceNo.Visible = true;
            frmSellDef.lblDeviceAddress.Visible = true;
            frmSellDef.txtDeviceAddress.Visible = true;
            frmSellDef.lblMachineName.Visible = true;
            frmSellDef.cboMachineName.Visible = true;
        }
        /// <summary>
        /// 读表类型机器地址查询
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns>机器地址</returns>
        public override int GetDeviceAddress(frmSellDef frmSellDef)
        {
            // Repeats the account query of SetFormView, so the address is worked out from the
            // database and the machine combo rather than taken from the address text box.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            int iMachineAddress;

            int iMacId = -1;
            using (System.Data.Common.DbDataReader dbReader = this.m_clsDbOperate.GetRecord(new string[] { "UserInfo", "Account", "Price" }, new string[] { "*" },
                new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" }, new string[] { "=", "=", "=", "=", "=" },
                new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" }, new string[] { "and", "and", "and", "and", "" },
                "order by U_Id"))
            {
                if (dbReader.Read())
                {
                    // For an existing account the stored address and machine id are taken first;
                    // the block after the reader may still replace the address.
                    iMachineAddress = int.Parse(dbReader["AC_DeviceAddress"].ToString().Trim());
                    iMacId = int.Parse(dbReader["AC_MachineId"].ToString().Trim());
                }
                else
                {
                    // For a new account the result is 0 when no machine is chosen, otherwise a
                    // value looked up for the chosen machine, as SetFormView proposes it.
                    if (frmSellDef.cboMachineName.SelectedIndex < 0)
                    {
                        iMachineAddress = 0;
                    }
                    else
                    {
                        // The looked-up value is cast to int, so it has to fit in an int.
                        iMachineAddress = (int)this.m_clsDbOperate.GetMidValue(new string[] { "Account", "Price", "AccountKind", "Machine" }, "AC_DeviceAddress",
                                                                                  new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_MachineId", "M_Name", "AC_Enabled" },
                                                                                  new string[] { "=", "=", "in", "=", "=", "=" },
                                                                                  new string[] { "P_Id", "AK_Id", "(29,40)", "M_Id", this.m_clsDbOperate.ToDbString(frmSellDef.cboMachineName.Text.Trim()), "1" },
                                                                                  new string[] { "and", "and", "and", "and", "and", "" },
                                                                                  "order by AC_DeviceAddress", 0L);
                    }
                }
            }
            // For an existing account, the stored address only holds while the combo still shows
            // the stored machine. With no machine chosen it becomes 0; if the chosen machine's id
            // differs, a fresh address is looked up for that machine. Example: stored machine id 3
            // with address 17 and combo showing machine id 5 gives the lookup for machine 5, while
            // machine id 3 keeps 17.
            if (iMacId != -1)
            {
                if (frmSellDef.cboMachineName.SelectedIndex < 0)
                {
                    iMachineAddress = 0;
                }
                else if (iMacId != Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()))
                {
                    iMachineAddress = (int)this.m_clsDbOperate.GetMidValue(new string[] { "Account", "Price", "AccountKind", "Machine" }, "AC_DeviceAddress",
                                                                          new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_MachineId", "M_Name", "AC_Enabled" },
                                                                          new string[] { "=", "=", "in", "=", "=", "=" },
                                                                          new string[] { "P_Id", "AK_Id", "(29,40)", "M_Id", this.m_clsDbOperate.ToDbString(frmSellDef.cboMachineName.Text.Trim()), "1" },
                                                                          new string[] { "and", "and", "and", "and", "and", "" },
                                                                          "order by AC_DeviceAddress", 0L);
                }
            }
            // Every branch assigns iMachineAddress before this point, which the compiler requires
            // for a local that has no initial value.
            return iMachineAddress;
        }
        /// <summary>
        /// 读表类型用户卡刷卡检查
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <param name="clsCardEntity">卡面类</param>
        /// <returns>是否允许刷卡</returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // Only the card kind decides; any card that is not a new card is refused, and the form
            // argument is not consulted.
            if (clsCardEntity.m_iCardKind != Brametia.CardKind.NEWCARD) return false;
            return true;
        }
        /// <summary>
        /// 读表类型售电参数有效性检查
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns></returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // iLimit is the number of digits allowed after the decimal separator; both separator
            // checks and the message use it.
            int iLimit = 1;

            //电量检查
            //小数点位置检查
            if (frmSellDef.txtAmount.Text.IndexOf(',') < frmSellDef.txtAmount.Text.Trim().Length - iLimit - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                // A comma is treated as a decimal separator too. The check fails when the
                // separator sits earlier than trimmed length minus iLimit minus 1; IndexOf returns
                // -1 when there is no separator, and the second condition lets that through.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message17") + iLimit.ToString() + this.m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            // Worked example with a period: "12.34" has length 5, the period at index 2, and 2 < 3
            // fails the check; "12.3" has length 4 and 2 < 2 is false, so it passes.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < frmSellDef.txtAmount.Text.Trim().Length - iLimit - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message17") + iLimit.ToString() + this.m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //售电上限检查
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > 6553.5f)
            {
                // The ceiling matches the stored-amount ceiling in the account-kind CheckText.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message19") + "6553.5", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //设备编号检查
            if (frmSellDef.txtDeviceNo.Text.Length <= 0)
            {
                // The empty check has to come before the long.Parse calls below, which would throw
                // on empty text.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message37"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            // An empty lstvAccount means SetFormView found no account, so this is a new account
            // and its device number must not already belong to any enabled account of meter types
            // 29 or 40; a match shows Message35.
            if (frmSellDef.lstvAccount.Items.Count <= 0)
            {
                if (this.m_clsDbOperate.CheckRecord(new string[] { "Account", "Price", "AccountKind" },
                                                    new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "AC_DeviceNo" },
                                                    new string[] { "=", "=", "in", "=", "=" },
                                                    new string[] { "P_Id", "AK_Id", "(29,40)", "1", long.Parse(frmSellDef.txtDeviceNo.Text.Trim()).ToString() },
                                                    new string[] { "and", "and", "and", "and", "" }))
                {
                    System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message35"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                // For an existing account the stored device number is read by the meter number
                // shown in column 2, with "-1" returned when there is no match. The uniqueness
                // query runs only if the number was changed, because an unchanged number would
                // find the account's own row and be refused.
                if (long.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "Account" }, "AC_DeviceNo",
                                                        new string[] { "AC_MeterNo", "AC_Enabled" }, new string[] { "=", "=" },
                                                        new string[] { frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim(), "1" }, new string[] { "and", "" },
                                                        "-1")) != long.Parse(frmSellDef.txtDeviceNo.Text.Trim()))
                {
                    if (this.m_clsDbOperate.CheckRecord(new string[] { "Account", "Price", "AccountKind" },
                                                    new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "AC_DeviceNo" },
                                                    new string[] { "=", "=", "in", "=", "=" },
                                                    new string[] { "P_Id", "AK_Id", "(29,40)", "1", long.Parse(frmSellDef.txtDeviceNo.Text.Trim()).ToString() },
                                                    new string[] { "and", "and", "and", "and", "" }))
                    {
                        System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message35"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            //检查机器名称
            if (frmSellDef.cboMachineName.SelectedIndex < 0)
            {
                // A machine must be chosen here because the address checks below turn the machine
                // name into its id.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message42"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //机器地址检查
            if (frmSellDef.txtDeviceAddress.Text.Length <= 0)
            {
                // The empty check has to come before the int.Parse below, which would throw on
                // empty text.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message38"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            if (int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()) > 999)
            {
                // The ceiling of 999 pairs with the MaxLength of 3 that SetFormView sets on this
                // box.
                System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message36") + "999", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            // For a new account the address must be free on the chosen machine: the pair of
            // AC_DeviceAddress and AC_MachineId is checked together, so the same address on
            // another machine passes.
            if (frmSellDef.lstvAccount.Items.Count <= 0)
            {
                if (this.m_clsDbOperate.CheckRecord(new string[] { "Account", "Price", "AccountKind" },
                                                    new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "AC_DeviceAddress", "AC_MachineId" },
                                                    new string[] { "=", "=", "in", "=", "=", "=" },
                                                    new string[] { "P_Id", "AK_Id", "(29,40)", "1", int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()).ToString(), Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()).ToString() },
                                                    new string[] { "and", "and", "and", "and", "and", "" }))
                {
                    System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message43"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                // For an existing account the check runs when either the address or the machine
                // differs from the stored row. Example: stored address 5 on machine 2 and the form
                // showing 5 on machine 3 triggers the check; 5 on machine 2 skips it, since it
                // would only find the account itself.
                if (int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "Account" }, "AC_DeviceAddress",
                                                        new string[] { "AC_MeterNo", "AC_Enabled" }, new string[] { "=", "=" },
                                                        new string[] { frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim(), "1" }, new string[] { "and", "" },
                                                        "-1")) != int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()) ||
                   int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "Account" }, "AC_MachineId",
                                                        new string[] { "AC_MeterNo", "AC_Enabled" }, new string[] { "=", "=" },
                                                        new string[] { frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim(), "1" }, new string[] { "and", "" },
                                                        "-1")) != Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()))
                {
                    if (this.m_clsDbOperate.CheckRecord(new string[] { "Account", "Price", "AccountKind" },
                                                    new string[] { "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_Enabled", "AC_DeviceAddress", "AC_MachineId" },
                                                    new string[] { "=", "=", "in", "=", "=", "=" },
                                                    new string[] { "P_Id", "AK_Id", "(29,40)", "1", int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()).ToString(), Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()).ToString() },
                                                    new string[] { "and", "and", "and", "and", "and", "" }))
                    {
                        System.Windows.Forms.MessageBox.Show(this.m_clsIniFile.ReadFile("frmSellDef", "Message43"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            // Reached only after every check passed, so the caller can go on to write the card.
            return true;
        }
        /// <summary>
        /// 读表类型用户卡实体类
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <param name="clsDetailEntity">售电实体类</param>
        /// <param name="iMeterNo">表号</param>
        /// <returns>卡面实体类</returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // Builds a user card: the meter number comes from the caller, the amount and saving
            // number from clsDetailEntity, and the system parameters from the AccountKind row
            // named in cboAccountKind.
            CardEntity clsCardEntity = new CardEntity();

            //表号
            clsCardEntity.m_iMeterNo = iMeterNo;
            //卡片类型
            clsCardEntity.m_iCardKind = Brametia.CardKind.USERCARD;
            //系统参数
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                                                                                                   "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                                                   "-1").Trim());
            // The amount and saving number go into the write parameters of the first meter
            // section; GetAccountEntity reads the same m_dAmount back when the card returns
            // without a read flag.
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            // Each AccountKind field is a separate query by AK_Name, with the name quoted through
            // ToDbString. The "-1" default means a kind with no row parses to -1 rather than
            // throwing.
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_EleLevel",
                                                                                            "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                                            "-1"));
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt",
                                                                                              "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                                              "-1"));
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_StrongPrompt",
                                                                                              "AK_Name", "=", this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),
                                                                                              "-1"));
            return clsCardEntity;
        }
        /// <summary>
        /// 读表类型产生表号
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns>新表号</returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Next(25) returns 0 to 24, so rand is a multiple of 2000 from 0 to 48000; e.g. 3
            // gives 6000. It is passed as the third argument of GetMaxValue, and the returned
            // maximum plus 1 is the new meter number.
            System.Random rnd = new Random();
            int rand = rnd.Next(25) * 2000;
            // The cast to int means the value returned by GetMaxValue must fit in an int.
            return(int)this.m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", rand) + 1;
        }
        /// <summary>
        /// 读表类型用户卡充值参数
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns>用户卡充值实体类</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The amount written to the card is the amount typed in; CheckText has already parsed
            // this same text, so after it passes this parse succeeds.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// 读表类型用户表档案实体
        /// </summary>
        /// <param name="clsCardEntity">卡片类</param>
        /// <param name="iAccKindId">用户类实体类</param>
        /// <returns>用户表档案实体</returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            // Builds the account record in three steps: the user is found by the card's meter
            // number, the account and price ids by that user and kind, and the stored fields by
            // the account id; card data then overrides the balance fields.
            AccountEntity clsAccount = new AccountEntity();

            using (System.Data.Common.DbDataReader dbReader = this.m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (dbReader.Read())
                {
                    // Only enabled accounts with this meter number are searched; with no match the
                    // user id becomes -1, which the later lookups then use as their user filter.
                    clsAccount.UserId = int.Parse(dbReader["AC_UserId"].ToString());
                }
                else clsAccount.UserId = -1;
            }
            //查询表档案数据
            clsAccount.Id = int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_Id",
                                                                            new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                            new string[] { "=", "=", "=", "=", "=" },
                                                                            new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                                                                            new string[] { "and", "and", "and", "and", "" }, "-1"));

            // AC_Id and P_Id come from two separate queries over the same join, each defaulting to
            // -1 when nothing matches.
            clsAccount.PriceId = int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "P_Id",
                                                                            new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
                                                                            new string[] { "=", "=", "=", "=", "=" },
                                                                            new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccount.UserId.ToString(), "1" },
                                                                            new string[] { "and", "and", "and", "and", "" }, "-1"));
            clsAccount.MeterNo = clsCardEntity.m_iMeterNo;
            // When the account id is -1 the query returns no row and the stored fields keep their
            // default values.
            using (System.Data.Common.DbDataReader dbReaderEx = this.m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccount.Id.ToString(), "order by AC_Id"))
            {
                if (dbReaderEx.Read())
                {
                    clsAccount.OverFlat = (int)dbReaderEx["AC_Overflat"];
                    clsAccount.LeaveAmount = double.Parse(dbReaderEx["AC_LeaveAmount"].ToString());
                    clsAccount.Enabled = (int)dbReaderEx["AC_Enabled"];
                    clsAccount.MeterSn = dbReaderEx["AC_MeterSn"].ToString().Trim();
                    clsAccount.StartCode = double.Parse(dbReaderEx["AC_StartCode"].ToString());
                    // The device number is parsed as a double and then cast to long, which drops
                    // any fraction.
                    clsAccount.DeviceNo = (long)double.Parse(dbReaderEx["AC_DeviceNo"].ToString());
                    clsAccount.DeviceAddress = (int)dbReaderEx["AC_DeviceAddress"];
                    clsAccount.MachineId = (int)dbReaderEx["AC_MachineId"];
                }
            }
            //卡片数据格式化
            clsAccount.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccount.BrushFlag == 1)
            {
                // OverFlat 0 keeps the leave amount positive, any other value stores it negated,
                // e.g. 12.5 with OverFlat 1 becomes -12.5; FillView shows card readings with the
                // same sign rule.
                clsAccount.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                if (clsAccount.OverFlat == 0)
                {
                    clsAccount.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccount.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                // After a reading the card holds no pending amount, so CardLeave is set to 0.
                clsAccount.CardLeave = 0;
            }
            else
            {
                // Without readings the pending amount on the card is the amount that was written
                // to it.
                clsAccount.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }
            return clsAccount;
        }
        /// <summary>
        /// 读表类型用户是否可以销户
        /// </summary>
        /// <param name="frmSellDef">售电界面</param>
        /// <returns>是否可以销户</returns>
        public override bool DestroyUser(frmSellDef frmSellDef)
        {
            //销户检查
            if (int.Parse(this.m_clsDbOperate.GetFieldValue(new string[] { "UserInfo", "Account", "Price" }, "AC_SetFlag",
                                                                        new string[] { "U_Id", "AC_PriceId", "P_Name", "U_Id", "AC_Enabled" },
                                                                        new string[] { "=", "=", "=", "=", "=" },
                                                                        new string[] { "AC_UserId", "P_Id", this.m_clsDbOperate.ToDbString(frmSellDef.cboPriceKind.Text.Trim()), int.Parse(frmSellDef.txtUserId.Text.Trim()).ToString(), "1" },
                                                                        new string[] { "and", "and", "and", "and", "" }, "-1")) != 0)
            {
                // Reads AC_SetFlag of the user's enabled account under the chosen price name. Any
                // value other than 0 refuses closing the account, including the "-1" default when
                // no row matches, so a missing account can never be closed here.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 读表类型读表参数操作界面设置
        /// </summary>
        /// <param name="frmCardDef">读表参数操作界面</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base setup runs first; the lines below then hide the date and time group and
            // rebuild the card-kind list.
            base.SetViewForm(frmCardDef);
            //控制界面设置
            frmCardDef.grpDateTime.Visible = false;
            // The three buttons move up by 50 pixels into the space left by the hidden date and
            // time group, keeping their X positions.
            frmCardDef.btnWriteCard.Location = new System.Drawing.Point(frmCardDef.btnWriteCard.Location.X, frmCardDef.btnWriteCard.Location.Y - 50);
            frmCardDef.btnReadCard.Location = new System.Drawing.Point(frmCardDef.btnReadCard.Location.X, frmCardDef.btnReadCard.Location.Y - 50);
            frmCardDef.btnReturn.Location = new System.Drawing.Point(frmCardDef.btnReturn.Location.X, frmCardDef.btnReturn.Location.Y - 50);
            //界面显示赋值
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "StoredCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
            frmCardDef.cboCardKind.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());

            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                // The first entry, a new card, becomes the default selection.
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 读表类型读表参数卡面类定义
        /// </summary>
        /// <param name="frmCardDef">读表参数操作界面</param>
        /// <returns>卡面类</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            // The kind is looked up from the kind name in txtAccountKind; its system code and
            // stored amount are then read by AK_Id, each defaulting to -1 when no row matches.
            int iAccKindId = Bus.Entity.AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_SysCode",
                                                                                                    "AK_Id", "=", iAccKindId.ToString(),
                                                                                                    "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount",
                                                                                                    "AK_Id", "=", iAccKindId.ToString(),
                                                                                                    "-1").Trim());
            // Maps the list position to a card kind in the order SetViewForm added them; -1, no
            // selection, or any position beyond 4 gives UNKNOWCARD.
            switch (frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0://新卡操作
                    clsCardEntity.m_iCardKind = Brametia.CardKind.NEWCARD;
                    break;
                case 1://存储卡操作
                    clsCardEntity.m_iCardKind = Brametia.CardKind.STORECARD;
                    break;
                case 2://清卡操作
                    clsCardEntity.m_iCardKind = Brametia.CardKind.CLEARCARD;
                    break;
                case 3://修改卡操作
                    clsCardEntity.m_iCardKind = Brametia.CardKind.CHANGECARD;
                    break;
                case 4://查询卡操作
                    clsCardEntity.m_iCardKind = Brametia.CardKind.QUERYCARD;
                    break;
                default:
                    clsCardEntity.m_iCardKind = Brametia.CardKind.UNKNOWCARD;
                    break;
            }
            return clsCardEntity;
        }
        /// <summary>
        /// 读表类型卡面界面信息显示
        /// </summary>
        /// <param name="frmCardDef">读表参数操作界面</param>
        /// <param name="clsCardEntity">卡面类</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is cleared first, so only the rows of the current card are shown; each row
            // is an ini label with the value as its sub-item.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case Brametia.CardKind.NEWCARD:
                    // A new card and a user card show only their kind, with no further parameters.
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case Brametia.CardKind.USERCARD:
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case Brametia.CardKind.STORECARD:
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "StoredCard").Trim());
                    // "D3" pads the system code to three digits, e.g. 7 shows as "007"; the stored
                    // amount is shown with one decimal and the Units4 unit.
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim()).SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim()).SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                    break;
                case Brametia.CardKind.CLEARCARD:
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim()).SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));
                    break;
                case Brametia.CardKind.CHANGECARD:
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim());
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim()).SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));
                    // The brush flag is taken from m_iQueryFlag; a flag of 0 leaves out the detail
                    // rows below.
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim()).SubItems.Add(Bus.Entity.AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        // A change card lists its change flag before the meter number; the query
                        // card case below is otherwise the same apart from this row.
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_ChangeFlag").Trim()).SubItems.Add(Bus.Entity.AccountEntityCtr.ChangeFlagToName(clsCardEntity.m_clsOtherPara.m_iChangeFlag));
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim()).SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D5"));
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        // A non-zero OverFlat shows the leave amount negated, e.g. 12.5 shows as
                        // "-12.5", the same sign rule GetAccountEntity applies when saving.
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        else
                        {
                            frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()).SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim()).SubItems.Add(Bus.Entity.AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                    }
                    break;
                case Brametia.CardKind.QUERYCARD:
                    // A query card shows the system code and flag, then the same detail rows as a
                    // change card, minus the change flag.
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim());
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("AccountKind", "AK_SysCode").Trim()).SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D3"));
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim()).SubItems.Add(Bus.Entity.AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                    if (clsCardEntity.m_clsOtherPara.m_iQueryFlag != 0)
                    {
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim()).SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D5"));
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_SavingNo").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_ChargeAmount").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        if (clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat == 0)
                        {
                            frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()).SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        else
                        {
                            frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim()).SubItems.Add((-clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount).ToString("F1") + this.m_clsIniFile.ReadFile("Units", "Units4").Trim());
                        }
                        frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim()).SubItems.Add(Bus.Entity.AccountEntityCtr.OverFlatToName(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat));
                    }
                    break;
                default:
                    // Any other kind value shows only the unknown-card caption.
                    frmCardDef.lstvCardInfo.Items.Add(this.m_clsIniFile.ReadFile("CardKind", "CardKind").Trim()).SubItems.Add(this.m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }
        }
        /// <summary>
        /// 读表类型用户卡月用电量查询单位字符
        /// </summary>
        /// <returns>单位字符</returns>
        public override string GetUnits()
        {
            // Monthly usage uses the same Units4 unit as the amount labels on the other forms.
            return this.m_clsIniFile.ReadFile("Units", "Units4").Trim();
        }
        /// <summary>
        /// 读表类型用户卡月用电量查询数值格式转换
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
            // One decimal, matching the other amounts in this class, e.g. 12.34 becomes "12.3".
            return dValue.ToString("F1");
        }
        /// <summary>
        /// 读表类型卡片类型名称
        /// </summary>
        /// <param name="iCardKind">卡片类型</param>
        /// <returns>类型名称</returns>
        public override string GetCardKindString(int iCardKind)
        {
            // The base name is used for every kind except the stored card, which is renamed with
            // the StoredCard key so it matches the caption used in the card-kind list and in
            // FillView.
            string sCardKind = base.GetCardKindString(iCardKind);
            if (iCardKind == Brametia.CardKind.STORECARD)
            {
                sCardKind = this.m_clsIniFile.ReadFile("CardKind", "StoredCard").Trim();
            }
            return sCardKind;
        }
    }
}
