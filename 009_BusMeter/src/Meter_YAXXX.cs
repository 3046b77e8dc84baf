/*
 * Adapts a family of WinForms screens to one card meter kind, which the database queries identify
 * by AK_MeterId 30, by overriding the hooks of Meter_Base for four screens: price definition,
 * account-kind definition, card sale and card reading. For each screen a view method loads labels
 * from the INI reader m_clsIniFile and hides, shows, locks or moves controls. CheckText validators
 * stop at the first failed rule, show a message box and return false. FormatEntity rounds values
 * to the decimals that CheckInputKey allows. On the sale screen, SetFormView and GetDeviceAddress
 * read the user's enabled account, or propose a device number and address when there is none.
 * CheckText then rejects a device number or a (machine, address) pair already used by another
 * account of this kind, GetCardEntity builds the card to write, and GetAccountEntity merges the
 * stored account row with what the card returns. SetFormView's list view is shared state:
 * CheckText later reads the meter number from its first row.
 */
using System;
using App.View;
using Bus.Entity;

namespace Bus.Meter
{
    /// <summary>
    /// 通用卡电表类型	
    /// </summary>
    public sealed class Meter_YAXXX : Meter_Base
    {
        #region 价格
        /// <summary>
        /// 设置视图--单元价格
        /// </summary>
        /// <param name="frmPriceDef">单元价格视图</param>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {
            // Only the first price group is used for this meter, so the second price, the date and
            // the level groups are hidden. All four unit labels take the same INI key, Units12.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units12").Trim();

            // Once the other groups are hidden, the remaining price group moves up to y 100 and
            // both buttons move up to y 400, keeping their x positions.
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);


            // The price-length selector is hidden but still set to its first entry, so it holds a
            // defined value. Setting SelectedIndex to 0 throws if the combo has no items.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;

        }
        /// <summary>
        /// 检测文本--单元价格
        /// </summary>
        /// <param name="frmPriceDef">单元价格视图</param>
        /// <returns>是否有效</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // Only the upper bound is checked, so negative prices pass. double.Parse is not
            // guarded here and throws on empty or non-numeric text. For example, 1000 shows
            // Message5 followed by "999.99" and returns false.
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 格式化数据--单元价格
        /// </summary>
        /// <param name="clsPrice">用户价格实体</param>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds each price to two decimals by formatting with F2 and parsing the text back.
            // For example, 0.456 becomes "0.46" and then 0.46. Both steps use the current culture,
            // so the round trip stays consistent.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F2"));
        }
        /// <summary>
        /// 检测文本框输入的位数--单元价格
        /// </summary>
        /// <param name="frmPriceDef">单元价格视图</param>
        /// <param name="txtTextBox">检测的文本框</param>
        /// <returns>是否有效</returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // The text box is matched by control Name, not by reference. Base and both other-price
            // fields are checked with 2, the same precision FormatEntity keeps, and the first
            // match for which CheckBit returns true makes the key invalid.
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtOther1.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }
            if (frmPriceDef.txtOther2.Name == txtTextBox.Name && CheckBit(txtTextBox, 2))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 客户建档
        /// <summary>
        /// 设置视图--客户建档
        /// </summary>
        /// <param name="frmAccountDef">客户建档视图</param>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {
            // The base setup runs first so that every setting below overrides it for this meter
            // kind.
            base.SetViewForm(frmAccountDef);

            // The block combo is rebuilt with a single INI entry and is disabled further down, so
            // the user cannot choose another block. CheckText sends SelectedIndex + 1 as AK_Block,
            // so that single item at index 0 maps to block 1.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());
            // Defaults are applied only when no AccountKind row has the id in txtId, that is, for
            // a kind not yet saved. A stored kind keeps the limit and name already loaded into the
            // form.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.txtLimitAmount.Text = "999999";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }
            // System code and password are locked and masked with '-', so their contents stay
            // hidden and cannot be edited on this screen.
            frmAccountDef.txtSysCode.Enabled = false;
            frmAccountDef.txtSysCode.PasswordChar = '-';
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';
            frmAccountDef.cboBlock.Enabled = false;
            // All amount unit labels use Units2. The limit, stored amount and weak prompt stay
            // editable, matching the three values CheckText and FormatEntity handle.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtLimitAmount.Enabled = true;
            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStoredAmount.Enabled = true;
            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtWeakPrompt.Enabled = true;
            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            // Over-flat, strong prompt and level are masked and disabled because this meter kind
            // does not use them. Their text is never checked or formatted by this class.
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units", "Units2");
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            frmAccountDef.lblEleLevelUnits.Text = "";
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // Maximum amount and meter number are hidden completely, together with their labels.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;
            frmAccountDef.cboMeterNum.Visible = false;
            frmAccountDef.lblMeterNum.Visible = false;



        }
        /// <summary>
        /// 检测文本--客户建档
        /// </summary>
        /// <param name="frmAccountDef">客户建档视图</param>
        /// <returns>是否有效</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            //表名数组
            string[] strTableName ={ "AccountKind" };
            //字段名数组
            string[] strFieldName ={ "AK_MeterId", "AK_Block" };
            //值数组
            string[] strValue ={ "(30)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            //逻辑运算符数组
            string[] strLogic ={ "and", "" };
            //关系运算符数组
            string[] strRelation ={ " in ", "=" };

            // For a kind not yet saved, another AccountKind with AK_MeterId in (30) and the same
            // block makes the save fail with Message15, so each block holds at most one kind of
            // this meter. The value "(30)" with the " in " relation forms a list condition. An
            // existing kind skips this check, so it does not collide with itself.
            if (!m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) && m_clsDbOperate.CheckRecord(strTableName, strFieldName, strRelation, strValue, strLogic))
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            // Limits are checked in this order: limit amount at most 999999, weak prompt at most
            // 99, stored amount at most 999999.9. Parse errors are not caught here.
            if (double.Parse(frmAccountDef.txtLimitAmount.Text) > 999999)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message5") + "999999", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtWeakPrompt.Text) > 99)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message7") + "99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            if (double.Parse(frmAccountDef.txtStoredAmount.Text) > 999999.9)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message6") + "999999.9", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 格式化数据--客户建档
        /// </summary>
        /// <param name="clsAccountKind">账户类型</param>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Limit and weak prompt become whole numbers and stored amount keeps one decimal, the
            // same precision CheckInputKey enforces. For example, a limit of 12.6 becomes 13 and a
            // stored amount of 5.27 becomes 5.3.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F1"));
        }
        /// <summary>
        /// 检测文本框输入的位数--客户建档
        /// </summary>
        /// <param name="frmAccountDef">客户建档视图</param>
        /// <param name="txtTextBox">检测的文本框</param>
        /// <returns>是否有效</returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef, System.Windows.Forms.TextBox txtTextBox)
        {
            // The precision passed to CheckBit is 0 for limit and weak prompt and 1 for stored
            // amount. It must stay in step with the F0 and F1 formats in FormatEntity.
            if (frmAccountDef.txtLimitAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtWeakPrompt.Name == txtTextBox.Name && CheckBit(txtTextBox, 0))
            {
                return false;
            }
            if (frmAccountDef.txtStoredAmount.Name == txtTextBox.Name && CheckBit(txtTextBox, 1))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 卡片管理
        /// <summary>
        /// 设置视图--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // ListView.Clear removes both items and columns, so the columns are added again on
            // every call.
            base.SetFormView(frmSellDef);

            frmSellDef.lstvAccount.Clear();
            // int.Parse throws if the user id box is empty. The callers of this screen must fill
            // it first.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            // Column order matters. The item text is the brush flag and SubItems[1] is the card
            // balance, so SubItems[2] is the meter number that CheckText reads from the first row.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim() + m_clsIniFile.ReadFile("Units", "Units2"), 150);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_OverFlat").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MotStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_Electric").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MagneticStatus").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_StallStatus").Trim(), 80);
            //查询字段数组
            string[] strSelect ={ "*" };
            //表名数组
            string[] strTableName ={ "UserInfo", "Account", "Price" };
            //字段名数组
            string[] strFieldName ={ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id","AC_Enabled" };
            //值数组
            string[] strValue ={ "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(),"1" };
            //逻辑运算符数组
            string[] strLogic ={ "and", "and", "and", "and","" };
            //关系运算符数组
            string[] strRelation ={ "=", "=", "=", "=","=" };
            // Read index by index, the arrays describe the join U_Id = AC_UserId, AC_PriceId =
            // P_Id and P_AccKindId = the selected kind, limited to this user and to enabled
            // accounts (AC_Enabled = 1). iMachineId stays -1 unless an account row is found.
            string strOrder = "order by U_Id";
            //机器ID
            int iMachineId = -1;

            using (System.Data.Common.DbDataReader drDataReader = m_clsDbOperate.GetRecord(strTableName, strSelect, strFieldName, strRelation, strValue, strLogic, strOrder))
            {
                // Only the first matching row is used. An existing account is shown, and its
                // device number, address and machine are locked so the card is written with the
                // stored values.
                if (drDataReader.Read())
                {
                    // The item's Tag keeps the raw brush flag integer, and the visible text is its
                    // display name.
                    System.Windows.Forms.ListViewItem item = frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)drDataReader["AC_BrushFlag"]).Trim());
                    item.Tag = (int)drDataReader["AC_BrushFlag"];
                    // The card balance is shown with one decimal and the meter number with eight
                    // digits; for example, 123 becomes "00000123". The remaining and total amounts
                    // are shown with no decimals.
                    item.SubItems.Add(double.Parse(drDataReader["AC_CardLeave"].ToString().Trim()).ToString("F1").Trim());
                    item.SubItems.Add(int.Parse(drDataReader["AC_MeterNo"].ToString().Trim()).ToString("D8").Trim());
                    item.SubItems.Add(double.Parse(drDataReader["AC_LeaveAmount"].ToString()).ToString("F0").Trim());
                    item.SubItems.Add(double.Parse(drDataReader["AC_TotalAmount"].ToString()).ToString("F0").Trim());
                    item.SubItems.Add(AccountEntityCtr.OverFlatToName((int)drDataReader["AC_OverFlat"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MotStatusToName((int)drDataReader["AC_MotStatus"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.ElectricToName((int)drDataReader["AC_Electric"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MagneticStatusToName((int)drDataReader["AC_MagneticStatus"]).Trim());
                    item.SubItems.Add(AccountEntityCtr.MotFlagToName((int)drDataReader["AC_StallStatus"]).Trim());
                    // The device number is parsed as long and zero-padded to eight digits, the
                    // same width as the MaxLength set below.
                    frmSellDef.txtDeviceNo.Text = long.Parse(drDataReader["AC_DeviceNo"].ToString().Trim()).ToString("D8").Trim();
                    frmSellDef.txtDeviceAddress.Text = drDataReader["AC_DeviceAddress"].ToString().Trim();
                    iMachineId = int.Parse(drDataReader["AC_MachineId"].ToString().Trim());
                    frmSellDef.txtDeviceNo.Enabled = false;
                    frmSellDef.txtDeviceAddress.Enabled = false;
                    frmSellDef.cboMachineName.Enabled = false;	
                }
                else
                {
                    // With no account for this user, the device number and address are proposed
                    // from the enabled accounts of meter kind 30, joined Account to Price to
                    // AccountKind. The address query also joins Machine and limits the accounts to
                    // the machine name currently selected.
                    string strFile = "AC_DeviceNo";
                    //表名数组
                    string[] strTableName1 ={ "Account", "Price","AccountKind" };
                    //字段名数组
                    string[] strFieldName1 ={ "AC_PriceId", "P_AccKindId", "AK_MeterId","AC_Enabled" };
                    //值数组
                    string[] strValue1 ={ "P_Id", "AK_Id", "30","1" };
                    //逻辑运算符数组
                    string[] strLogic1 ={ "and", "and", "and","" };
                    //关系运算符数组
                    string[] strRelation1 ={ "=", "=", "=","=" };
                    string strOrder1 = "order by AC_DeviceNo";
                    //表名数组
                    string[] strTableName2 ={ "Account", "Price", "AccountKind","Machine" };
                    // The machine name is passed through ToDbString before it is placed into the
                    // condition values.
                    string strFile2 = "AC_DeviceAddress";
                    //字段名数组
                    string[] strFieldName2 ={ "AC_PriceId", "P_AccKindId", "AK_MeterId","AC_MachineId","M_Name","AC_Enabled" };
                    //值数组
                    string[] strValue2 ={ "P_Id", "AK_Id", "30", "M_Id", m_clsDbOperate.ToDbString(frmSellDef.cboMachineName.Text.Trim()),"1" };
                    //逻辑运算符数组
                    string[] strLogic2 ={"and", "and", "and", "and","and",""};
                    //关系运算符数组
                    string[] strRelation2 ={ "=", "=", "=", "=","=","=" };
                    string strOrder2 = "order by AC_DeviceAddress";

                    // GetMidValue is called with 1 for the device number and with 0 for the
                    // address. The device number result is padded to eight digits.
                    frmSellDef.txtDeviceNo.Text = m_clsDbOperate.GetMidValue(strTableName1, strFile, strFieldName1, strRelation1, strValue1, strLogic1, strOrder1, 1).ToString("D8");
                    // With no machine selected, no address query is made and the address is
                    // proposed as "0".
                    if (frmSellDef.cboMachineName.SelectedIndex < 0)
                    {
                        frmSellDef.txtDeviceAddress.Text = "0";
                    }
                    else
                    {
                        frmSellDef.txtDeviceAddress.Text = m_clsDbOperate.GetMidValue(strTableName2, strFile2, strFieldName2, strRelation2, strValue2, strLogic2, strOrder2, 0).ToString().Trim();
                    }

                    // The proposed values stay editable so the user can change them before
                    // CheckText validates them.
                    frmSellDef.txtDeviceNo.Enabled = true;
                    frmSellDef.txtDeviceAddress.Enabled = true;
                    frmSellDef.cboMachineName.Enabled = true;
                }
            }
            // The machine combo is selected only after the reader is closed. If the stored
            // machine's name is not among the items, IndexOf returns -1, which clears the
            // selection.
            if (iMachineId != -1)
            {
                frmSellDef.cboMachineName.SelectedIndex = frmSellDef.cboMachineName.Items.IndexOf(MachineEntityCtr.IdToName(iMachineId).Trim());
            }

            // MaxLength 8 matches the D8 device number. MaxLength 3 fits the address limit of 255
            // enforced in CheckText.
            frmSellDef.txtDeviceNo.MaxLength = 8;
            frmSellDef.txtDeviceAddress.MaxLength = 3;
            // The amount is typed as free text with Units2 as its unit, so the amount combo is
            // hidden and the balance fields are shown.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units2");
            frmSellDef.lblDeviceNo.Visible = true;
            frmSellDef.lblDeviceAddress.Visible = true;
            frmSellDef.lblMachineName.Visible = true;
            frmSellDef.txtDeviceNo.Visible = true;
            frmSellDef.txtDeviceAddress.Visible = true;
            frmSellDef.cboMachineName.Visible = true;
        }
        /// <summary>
        /// 获取地址编号--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        /// <returns>地址编号</returns>
        public override int GetDeviceAddress(frmSellDef frmSellDef)
        {
            // Runs the same user-account query as SetFormView and returns the stored address.
            // Otherwise it proposes an address for the selected machine, and it proposes a new one
            // when the user has switched machines.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            //查询字段数组
            string[] strSelect ={ "*" };
            //表名数组
            string[] strTableName ={ "UserInfo", "Account", "Price" };
            //字段名数组
            string[] strFieldName ={ "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            //值数组
            string[] strValue ={ "AC_UserId", "P_Id", iAccKindId.ToString(), iUserId.ToString(), "1" };
            //逻辑运算符数组
            string[] strLogic ={ "and", "and", "and", "and", "" };
            //关系运算符数组
            string[] strRelation ={ "=", "=", "=", "=", "=" };
            string strOrder = "order by U_Id";
            //查的地址编号
            int iDeviceAddress = 0;
            //机器ID
            int iMachineId = -1;
            //表名数组
            string[] strTableName1 ={ "Account", "Price", "AccountKind", "Machine" };
            // The address query covers enabled accounts of meter kind 30 on the machine whose name
            // is selected, ordered by AC_DeviceAddress. It is the same query SetFormView uses for
            // its address proposal.
            string strFile = "AC_DeviceAddress";
            //字段名数组
            string[] strFieldName1 ={ "AC_PriceId", "P_AccKindId", "AK_MeterId", "AC_MachineId", "M_Name", "AC_Enabled" };
            //值数组
            string[] strValue1 ={ "P_Id", "AK_Id", "30", "M_Id", m_clsDbOperate.ToDbString(frmSellDef.cboMachineName.Text.Trim()), "1" };
            //逻辑运算符数组
            string[] strLogic1 ={ "and", "and", "and", "and", "and", "" };
            //关系运算符数组
            string[] strRelation1 ={ "=", "=", "=", "=", "=", "=" };
            string strOrder1 = "order by AC_DeviceAddress";

            using (System.Data.Common.DbDataReader drDataReader = m_clsDbOperate.GetRecord(strTableName, strSelect, strFieldName, strRelation, strValue, strLogic, strOrder))
            {
                if (drDataReader.Read())
                {
                    // An existing account supplies both its stored address and its machine id. The
                    // machine id is compared with the current selection below.
                    iDeviceAddress = int.Parse(drDataReader["AC_DeviceAddress"].ToString().Trim());
                    iMachineId = int.Parse(drDataReader["AC_MachineId"].ToString().Trim());
                }
                else
                {
                    // Without an account, the address is 0 if no machine is selected. Otherwise it
                    // is the GetMidValue result for that machine, cast to int.
                    if (frmSellDef.cboMachineName.SelectedIndex < 0)
                    {
                        iDeviceAddress = 0;
                    }
                    else
                    {
                        iDeviceAddress = (int)m_clsDbOperate.GetMidValue(strTableName1, strFile, strFieldName1, strRelation1, strValue1, strLogic1, strOrder1, 0);

                    }
                }
            }
            //机器ID不符合的时候
            if (iMachineId != -1)
            {
                // With an existing account, the stored address is kept only while the selected
                // machine id equals the stored one. For example, stored machine 3 with address 12
                // returns 12 while machine 3 stays selected, a new value when another machine is
                // selected, and 0 when none is selected.
                if (frmSellDef.cboMachineName.SelectedIndex < 0)
                {
                    iDeviceAddress = 0;
                }
                else if (iMachineId != Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()))
                {
                    iDeviceAddress = (int)m_clsDbOperate.GetMidValue(strTableName1, strFile, strFieldName1, strRelation1, strValue1, strLogic1, strOrder1, 0);
                }
            }
            return iDeviceAddress;
        }
        /// <summary>
        /// 检查新卡--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        /// <param name="clsCardEntity">写卡实体</param>
        /// <returns></returns>
        public override bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity)
        {
            // A card is accepted as new only when its kind code is 0. The sale screen's
            // GetCardEntity writes kind 1, and FillView names codes 0 and 1 as NewCard and
            // UserCard.
            if (clsCardEntity.m_iCardKind != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 检测文本--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        /// <returns>是否有效</returns>
        public override bool CheckText(frmSellDef frmSellDef)
        {
            //小数点保留位数
            int iDecimalNum = 1;
            //脉冲长度
            int iLength = frmSellDef.txtAmount.Text.Trim().Length;

            // iDecimalNum allows at most one digit after a ',' or '.' separator, and both
            // characters are checked the same way. For example, "12.34" has length 5 and '.' at
            // index 2, which is below 5 - 1 - 1 = 3, so it is rejected. "12.3" gives 2 < 2, which
            // is false, so it passes. Text without a separator gives IndexOf -1 and passes.
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iLength - iDecimalNum - 1 && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDecimalNum.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iLength - iDecimalNum - 1 && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iDecimalNum.ToString() + m_clsIniFile.ReadFile("Units", "Units6"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //卡的最大金额
            double dMaxValue = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1").Trim());
            // The maximum is AK_LimitAmount of the selected account kind, looked up by name. If
            // the lookup yields -1, any positive amount fails this check.
            if (double.Parse(frmSellDef.txtAmount.Text.Trim()) > dMaxValue)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message19") + dMaxValue.ToString(), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            // A device number is required before the uniqueness checks below, which parse it as
            // long.
            if (frmSellDef.txtDeviceNo.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message37"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            //表名数组
            string[] strTableName ={ "Account", "Price", "AccountKind" };
            //字段名数组
            string[] strFieldName ={ "AC_PriceId", "P_AccKindId", "AK_MeterId","AC_Enabled","AC_DeviceNo" };
            //值数组
            string[] strValue ={ "P_Id", "AK_Id", "30", "1", long.Parse(frmSellDef.txtDeviceNo.Text.Trim()).ToString() };
            //逻辑运算符数组
            string[] strLogic ={ "and", "and", "and","and","" };
            //关系运算符数组
            string[] strRelation ={ "=", "=", "=", "=","=" };
            //是这个账户里面写卡
            if (frmSellDef.lstvAccount.Items.Count <= 0)
            {
                // The condition covers enabled accounts of meter kind 30 with this device number.
                // When the list view is empty the user has no account yet, so any match means the
                // number is taken and Message35 is shown.
                if (m_clsDbOperate.CheckRecord(strTableName, strFieldName, strRelation, strValue, strLogic))
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message35"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                //表名数组
                string[] strTableName1 ={ "Account" };
                string strFile = "AC_DeviceNo";
                //字段名数组
                string[] strFieldName1 ={ "AC_MeterNo","AC_Enabled" };
                //值数组
                string[] strValue1 ={ frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim(),"1" };
                //逻辑运算符数组
                string[] strLogic1 ={ "and","" };
                //关系运算符数组
                string[] strRelation1 ={ "=", "=" };
                // For an existing account, the stored device number is looked up through the meter
                // number in the list's third column. Uniqueness is checked only when the typed
                // number differs, so keeping the account's own number never counts as a clash.
                long iDeviceNo = long.Parse(m_clsDbOperate.GetFieldValue(strTableName1, strFile, strFieldName1, strRelation1, strValue1, strLogic1, "-1"));
                if (iDeviceNo != long.Parse(frmSellDef.txtDeviceNo.Text.Trim()))
                {
                    if (m_clsDbOperate.CheckRecord(strTableName, strFieldName, strRelation, strValue, strLogic))
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message35"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return false;
                    }
                }
            }

            // Machine, address and an address of at most 255 are required in this order before the
            // pair check below. The pair check parses the address with int.Parse.
            if (frmSellDef.cboMachineName.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message42"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            if (frmSellDef.txtDeviceAddress.Text.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message38"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            if (int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()) > 255)
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message36") + "255", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            //表名数组
            string[] strTableName2 ={ "Account", "Price", "AccountKind" };
            //字段名数组
            string[] strFieldName2 ={ "AC_PriceId", "P_AccKindId", "AK_MeterId","AC_Enabled","AC_DeviceAddress","AC_MachineId" };
            //值数组
            string[] strValue2 ={ "P_Id", "AK_Id", "30","1", int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()).ToString(),Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()).ToString() };
            //逻辑运算符数组
            string[] strLogic2 ={ "and", "and", "and","and","and","" };
            //关系运算符数组
            string[] strRelation2 ={ "=", "=", "=", "=","=","=" };
            //是这个账户里面写卡
            if (frmSellDef.lstvAccount.Items.Count <= 0)
            {
                // The same pattern applies to the (address, machine id) pair among enabled
                // accounts of meter kind 30. A user without an account may not reuse any taken
                // pair, and Message43 is shown.
                if (m_clsDbOperate.CheckRecord(strTableName2, strFieldName2, strRelation2, strValue2, strLogic2))
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message43"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                //表名数组
                string[] strTableName1 ={ "Account"};
                string strFile = "AC_DeviceAddress";
                //字段名数组
                string[] strFieldName1 ={ "AC_MeterNo","AC_Enabled" };
                //值数组
                string[] strValue1 ={ frmSellDef.lstvAccount.Items[0].SubItems[2].Text.Trim(),"1" };
                //逻辑运算符数组
                string[] strLogic1 ={ "and","" };
                //关系运算符数组
                string[] strRelation1 ={ "=", "=" };
                // strFile is reused to read AC_MachineId with the same conditions, so both stored
                // values come from the account with this meter number.
                int iDeviceAddress = int.Parse(m_clsDbOperate.GetFieldValue(strTableName1, strFile, strFieldName1, strRelation1, strValue1, strLogic1, "-1"));
                strFile = "AC_MachineId";
                int iMachineId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName1, strFile, strFieldName1, strRelation1, strValue1, strLogic1, "-1"));
                // The pair is re-checked only when the address or the machine differs from the
                // stored account. An unchanged pair passes without a query.
                if (iDeviceAddress != int.Parse(frmSellDef.txtDeviceAddress.Text.Trim()) || iMachineId != Bus.Entity.MachineEntityCtr.NameToId(frmSellDef.cboMachineName.Text.Trim()))
                {
                    if (m_clsDbOperate.CheckRecord(strTableName2, strFieldName2, strRelation2, strValue2, strLogic2))
                    {
                        System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message43"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 获取写卡实体--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        /// <param name="clsDetailEntity">写卡明细</param>
        /// <param name="iMeterNo">电表编号</param>
        /// <returns></returns>
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            // The card to write carries the form's device number and address, kind code 1, the
            // charge amount and saving number from the detail record, and the limit and weak
            // prompt of the account kind, looked up by name.
            CardEntity clsCardEntity = new CardEntity();
            clsCardEntity.m_iDeviceNo = long.Parse(frmSellDef.txtDeviceNo.Text.Trim());
            clsCardEntity.m_iDeviceAddress = int.Parse(frmSellDef.txtDeviceAddress.Text.Trim());
            clsCardEntity.m_iCardKind = 1;
            //写卡参数
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount;
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            //系统参数
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Name", "=", m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()), "-1"));
            return clsCardEntity;
        }
        /// <summary>
        /// 获取新的电表编号--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        /// <returns>电表编号</returns>
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            Random rRandom = new Random();
            // Random.Next(25) returns 0 to 24, so the value passed is a multiple of 2000 from 0 to
            // 48000; for example, 3 gives 6000. The new meter number is the GetMaxValue result for
            // AC_MeterNo plus 1.
            int iValue = rRandom.Next(25) * 2000;
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iValue) + 1;
        }
        /// <summary>
        /// 获取卡剩余--卡片管理
        /// </summary>
        /// <param name="frmSellDef">单元卡片视图</param>
        /// <returns>卡剩余</returns>
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is the amount typed on the sale screen. double.Parse throws on
            // empty text, so CheckText is expected to have passed first.
            return double.Parse(frmSellDef.txtAmount.Text.Trim());
        }
        /// <summary>
        /// 获取账户实体--卡片管理
        /// </summary>
        /// <param name="clsCardEntity">写卡实体</param>
        /// <param name="iAccKindId">账户类型Id</param>
        /// <returns>账户实体</returns>
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccEntity = new Bus.Entity.AccountEntity();
            string[] strTableName;
            string[] strFieldName;
            string[] strValue;
            string[] strLogic;
            string[] strRelation;

            // Builds the account in stages. First the user id comes from the enabled account whose
            // meter number matches the card, or -1 if none. Then the account and price ids come
            // from the user and kind join. Then the stored row is loaded by account id, and
            // finally the card's readings are overlaid.
            using (System.Data.Common.DbDataReader drDataReader = m_clsDbOperate.GetRecord("Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(), "and AC_Enabled = 1"))
            {
                if (drDataReader.Read())
                {
                    clsAccEntity.UserId = int.Parse(drDataReader["AC_UserId"].ToString());
                }
                else
                {
                    clsAccEntity.UserId = -1;
                }

            }

            //表名数组
            strTableName = new string[] { "UserInfo", "Account", "Price" };
            //字段名数组
            strFieldName = new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id","AC_Enabled" };
            //值数组
            strValue = new string[] { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccEntity.UserId.ToString(),"1" };
            //逻辑运算符数组
            strLogic = new string[] { "and", "and", "and", "and","" };
            //关系运算符数组
            strRelation = new string[] { "=", "=", "=", "=","=" };
            //账户编号
            clsAccEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "AC_Id", strFieldName, strRelation, strValue, strLogic, "-1"));
            //价格编号
            clsAccEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTableName, "P_Id", strFieldName, strRelation, strValue, strLogic, "-1"));
            //电表编号
            clsAccEntity.MeterNo = clsCardEntity.m_iMeterNo;
            // The full stored row is loaded by the account id found above. If that id matches no
            // row, the status and amount fields keep the entity's defaults.
            using (System.Data.Common.DbDataReader drDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "=", clsAccEntity.Id.ToString(), "order by AC_Id"))
            {
                if (drDataReader.Read())
                {
                    clsAccEntity.LeaveAmount = double.Parse(drDataReader["AC_LeaveAmount"].ToString());
                    clsAccEntity.TotalAmount = double.Parse(drDataReader["AC_TotalAmount"].ToString());
                    clsAccEntity.OverFlat = (int)drDataReader["AC_OverFlat"];
                    clsAccEntity.MotStatus = (int)drDataReader["AC_MotStatus"];
                    clsAccEntity.StallStatus = (int)drDataReader["AC_StallStatus"];
                    clsAccEntity.Electric = (int)drDataReader["AC_Electric"];
                    clsAccEntity.MagneticStatus = (int)drDataReader["AC_MagneticStatus"];
                    clsAccEntity.Enabled = (int)drDataReader["AC_Enabled"];
                    clsAccEntity.MeterSn = drDataReader["AC_MeterSn"].ToString().Trim();
                    clsAccEntity.StartCode = double.Parse(drDataReader["AC_StartCode"].ToString());
                    // The device number is parsed as a double and then cast to long, so text with
                    // a decimal part still parses; any fraction is dropped.
                    clsAccEntity.DeviceNo =(long)double.Parse(drDataReader["AC_DeviceNo"].ToString());
                    clsAccEntity.DeviceAddress = (int)drDataReader["AC_DeviceAddress"];
                    clsAccEntity.MachineId = (int)drDataReader["AC_MachineId"];
                }
            }
            // When the card's return flag is 1, its read parameters replace the stored status and
            // amounts, and the card balance becomes 0. For any other flag the stored values stay
            // and the card balance is the written amount.
            clsAccEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            if (clsAccEntity.BrushFlag == 1)
            {
                clsAccEntity.OverFlat = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                clsAccEntity.MotStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                clsAccEntity.StallStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus;
                clsAccEntity.Electric = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                clsAccEntity.MagneticStatus = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus;
                // The leave amount is read as a magnitude and is negated when the over-flat flag
                // is nonzero. For example, 15 with OverFlat 1 is stored as -15.
                if (clsAccEntity.OverFlat == 0)
                {
                    clsAccEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                else
                {
                    clsAccEntity.LeaveAmount = -clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                }
                clsAccEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                clsAccEntity.CardLeave = 0;
            }
            else
            {
                clsAccEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
            }

            return clsAccEntity;
        }
        #endregion

        #region 读表刷新
        /// <summary>
        /// 设置视图--读表刷新
        /// </summary>
        /// <param name="frmCardDef">读表刷新视图</param>
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The reading screen hides the date and time group and shows the update group, the
            // device number and the check count. The list view moves down 25 pixels to make room
            // for them.
            base.SetViewForm(frmCardDef);
            frmCardDef.grpDateTime.Visible = false;
            frmCardDef.grpUpdate.Visible = true;
            frmCardDef.lblDeviceNo.Visible = true;
            frmCardDef.txtDeviceNo.Visible = true;
            frmCardDef.lblCheckCount.Visible = true;
            frmCardDef.nudCheckCount.Visible = true;
            frmCardDef.lstvCardInfo.Location = new System.Drawing.Point(frmCardDef.lstvCardInfo.Location.X, frmCardDef.lstvCardInfo.Location.Y + 25);

            // The order of these ten entries is the index that GetCardEntity maps to card kind
            // codes. Reordering, inserting or removing an entry changes which code is written.
            frmCardDef.cboCardKind.Items.Clear();
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "UpdateCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TotalCheckCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TotalClearCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TotalValueCard").Trim());
            frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind", "TotalStatusCard").Trim()); 
            if (frmCardDef.cboCardKind.Items.Count > 0)
            {
                frmCardDef.cboCardKind.SelectedIndex = 0;
            }

        }
        /// <summary>
        /// 检测文本--读表刷新
        /// </summary>
        /// <param name="frmCardDef">读表刷新视图</param>
        /// <returns>是否有效</returns>
        public override bool CheckText(frmCardDef frmCardDef)
        {
            // Every parse failure in this block, for example an empty or non-numeric box, is
            // caught and reported as Message8 instead of throwing.
            try
            {
                // The device number has at most eight digits, matching the D8 format used for
                // display. Both amounts are limited to 999999.99.
                if (long.Parse(frmCardDef.txtDeviceNo.Text) > 99999999)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message5") + "99999999", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }

                if (double.Parse(frmCardDef.txtLeaveAmount.Text) > 999999.99)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message6") + "999999.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }

                if (double.Parse(frmCardDef.txtTotaAmount.Text) > 999999.99)
                {
                    System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message7") + "999999.99", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }

                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(m_clsIniFile.ReadFile("frmCardDef", "Message8"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
        }
        /// <summary>
        /// 获取卡片实体--读表刷新
        /// </summary>
        /// <param name="frmCardDef">读表刷新视图</param>
        /// <returns>卡片实体</returns>
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            // The system parameters come from the AccountKind row whose id matches the name in
            // txtAccountKind. The device number, amounts and check count come from the form
            // controls.
            CardEntity clsCardEntity = new CardEntity();
            int iAccKindId = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_LimitAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_StoredAmount", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_WeakPrompt", "AK_Id", "=", iAccKindId.ToString(), "-1").Trim());
            clsCardEntity.m_iDeviceNo = long.Parse(frmCardDef.txtDeviceNo.Text.Trim());
            clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = double.Parse(frmCardDef.txtLeaveAmount.Text.Trim());
            clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = double.Parse(frmCardDef.txtTotaAmount.Text.Trim());
            clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = int.Parse(frmCardDef.nudCheckCount.Value.ToString());
            // The combo index maps to these codes: 0 to 0, 1 to 2, 2 to 3, 3 to 4, 4 to 6, 5 to 8,
            // 6 to 9, 7 to 10, 8 to 14 and 9 to 15. No selection (-1) or any other index gives -1.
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
                    clsCardEntity.m_iCardKind = 4;
                    break;
                case 4:
                    clsCardEntity.m_iCardKind = 6;
                    break;
                case 5:
                    clsCardEntity.m_iCardKind = 8;
                    break;
                case 6:
                    clsCardEntity.m_iCardKind = 9;
                    break;
                case 7:
                    clsCardEntity.m_iCardKind = 10;
                    break;
                case 8:
                    clsCardEntity.m_iCardKind = 14;
                    break;
                case 9:
                    clsCardEntity.m_iCardKind = 15;
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;
                    break;
            }

            return clsCardEntity;
        }
        /// <summary>
        /// 填充显示视图--读表刷新
        /// </summary>
        /// <param name="frmCardDef">读表刷新视图</param>
        /// <param name="clsCardEntity">卡片实体</param>
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
            // The list is rebuilt from scratch. Every kind first gets a CardKind row with its
            // name, and some kinds add detail rows: kind 2 the device number and three system
            // values, kinds 3, 4 and 6 the device number, kind 8 the device number and both
            // amounts, kind 9 the check count. Any code without a case shows UnknowCard.
            frmCardDef.lstvCardInfo.Items.Clear();
            switch (clsCardEntity.m_iCardKind)
            {
                case 0:
                    System.Windows.Forms.ListViewItem itemA = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemA.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "NewCard").Trim());
                    break;
                case 1:
                    System.Windows.Forms.ListViewItem itemB = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemB.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UserCard").Trim());
                    break;
                case 2:
                    System.Windows.Forms.ListViewItem itemC = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemC.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "SetCard").Trim());
                    System.Windows.Forms.ListViewItem item1 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim());
                    item1.SubItems.Add(clsCardEntity.m_iDeviceNo.ToString("D8"));
                    System.Windows.Forms.ListViewItem item = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_StoredAmount").Trim());
                    // The stored amount is shown with two decimals, the weak prompt and limit as
                    // whole numbers, and all three with the Units2 label.
                    item.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F2") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    System.Windows.Forms.ListViewItem item2 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_WeakPrompt").Trim());
                    item2.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    System.Windows.Forms.ListViewItem item3 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind", "AK_LimitAmount").Trim());
                    item3.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0") + m_clsIniFile.ReadFile("Units", "Units2").Trim());
                    break;
                case 3:
                    System.Windows.Forms.ListViewItem itemD = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemD.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim());
                    System.Windows.Forms.ListViewItem item4 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim());
                    item4.SubItems.Add(clsCardEntity.m_iDeviceNo.ToString("D8"));
                    break;
                case 4:
                    System.Windows.Forms.ListViewItem itemE = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemE.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim());
                    System.Windows.Forms.ListViewItem item5 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim());
                    item5.SubItems.Add(clsCardEntity.m_iDeviceNo.ToString("D8"));
                    break;
                case 6:
                    System.Windows.Forms.ListViewItem itemF = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemF.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim());
                    System.Windows.Forms.ListViewItem item6 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim());
                    item6.SubItems.Add(clsCardEntity.m_iDeviceNo.ToString("D8"));
                    break;
                case 8:
                    System.Windows.Forms.ListViewItem itemG = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemG.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UpdateCard").Trim());
                    System.Windows.Forms.ListViewItem item7 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_DeviceNo").Trim());
                    item7.SubItems.Add(clsCardEntity.m_iDeviceNo.ToString("D8"));
                    System.Windows.Forms.ListViewItem item8 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_LeaveAmount").Trim());
                    // The leave and total amounts of an update card are shown with two decimals
                    // and no unit suffix.
                    item8.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F2"));
                    System.Windows.Forms.ListViewItem item9 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account", "AC_TotalAmount").Trim());
                    item9.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount.ToString("F2"));
                    break;
                case 9:
                    System.Windows.Forms.ListViewItem itemH = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemH.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TotalCheckCard").Trim());
                    System.Windows.Forms.ListViewItem item10 = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("frmCardDef", "lblCheckCount").Trim());
                    item10.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                    break;
                case 10:
                    System.Windows.Forms.ListViewItem itemI = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemI.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TotalClearCard").Trim());
                    break;
                case 14:
                    System.Windows.Forms.ListViewItem itemJ = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemJ.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TotalValueCard").Trim());
                    break;
                case 15:
                    System.Windows.Forms.ListViewItem itemK = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemK.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "TotalStatusCard").Trim());
                    break;
                default:
                    System.Windows.Forms.ListViewItem itemL = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind", "CardKind").Trim());
                    itemL.SubItems.Add(m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim());
                    break;
            }


        }
        #endregion

        #region 单元
        /// <summary>
        /// 获取单位
        /// </summary>
        /// <returns></returns>
        public override string GetUnits()
        {
            // Units2 is the amount unit label used throughout this meter's screens.
            return m_clsIniFile.ReadFile("Units", "Units2").Trim();
        }
        /// <summary>
        /// 格式化余额的时候转换为String
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public override string FormatAmount(double dValue)
        {
           // Amounts are shown with one decimal; for example, 12.34 gives "12.3". This matches the
           // single decimal the sale screen's CheckText allows.
           return dValue.ToString("F1");
                
        }
        /// <summary>
        /// 获取卡类型中文名称
        /// </summary>
        /// <param name="iCardKind">卡类型</param>
        /// <returns>中文名称</returns>
        public override string GetCardKindString(int iCardKind)
        {
            // The base class's name is used for every kind except code 10, which is replaced by
            // the INI TotalClearCard text, the same name FillView shows for that code.
            string strCardKind = base.GetCardKindString(iCardKind);
            if (iCardKind == 10)
            {
                strCardKind = m_clsIniFile.ReadFile("CardKind", "TotalClearCard").Trim();

            }
            return strCardKind;
        }
        #endregion
    }
}
