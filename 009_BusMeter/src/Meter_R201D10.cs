/*
 * Adapts the shared price, account-kind, selling and card dialogs to one meter kind by overriding
 * Meter_Base hooks, with display text read through the inherited m_clsIniFile and records read
 * through m_clsDbOperate. The price dialog is cut down to a single tier whose unit labels all use
 * one configured unit and whose numeric fields keep five decimals. The account-kind dialog offers
 * one block, masks and disables the amount and code fields, and rejects a new kind when one
 * already exists for meter id 60 in that block. Selling is by amount: the dialog lists the first
 * enabled account matching the chosen user and account kind, and money is amount times price. The
 * card hooks build empty CardEntity objects, report a zero balance and accept new cards without
 * checks.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using Bus.Entity;
using App.View;


//------------------------------------------------------------------------------
//<文件名 类="Meter_R201D10">
//	键盘表。
//</文件名>
//------------------------------------------------------------------------------
namespace Bus.Meter
{
    public sealed class Meter_R201D10 : Meter_Base
    {
        //--------------------------------------------------------------------------
        // 设置价格设置窗口界面
        //--------------------------------------------------------------------------
        public override void SetViewForm(App.View.frmPriceDef frmPriceDef)
        {
            // 设置第二档价格是否可见
            frmPriceDef.grpPrice2.Visible = false;

            // 特殊价格设置
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = false;

            // 设置单位显示TextLabel
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units", "Units30").Trim();
            // All four unit labels read the same Units30 entry, so the other, price and base
            // fields show one common unit.
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units", "Units30").Trim();
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units", "Units30").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units", "Units30").Trim();

            // 设置其它组件位置
            frmPriceDef.grpPrice1.Location = new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X, 100);
            // With grpPrice1 moved up to y = 100 and the second price group hidden, both buttons
            // sit at the same fixed height of 400 so they stay level.
            frmPriceDef.btnOk.Location = new System.Drawing.Point(frmPriceDef.btnOk.Location.X, 400);
            frmPriceDef.btnCancel.Location = new System.Drawing.Point(frmPriceDef.btnCancel.Location.X, 400);

            // 隐藏设置价格组第一档长度选择是不必要的组件
            frmPriceDef.lblPriceLen.Visible = false;
            // The length selector is hidden, but index 0 is still selected so any later read of it
            // sees the first option; this needs at least one item in the list, otherwise setting
            // index 0 throws ArgumentOutOfRangeException.
            frmPriceDef.cboPriceLen.Visible = false;
            // 默认选择第一项
            frmPriceDef.cboPriceLen.SelectedIndex = 0;
        }
        //--------------------------------------------------------------------------
        // 设置价格设置窗口验证函数
        //--------------------------------------------------------------------------
        public override bool CheckText(App.View.frmPriceDef frmPriceDef)
        {
            // 格式检查
            if (double.Parse(frmPriceDef.txtPrice1.Text) > 999.99)
            {
                // 价格设置不能大于999.99
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message5") + "999.99",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Only the upper bound is enforced, so 999.99 passes and 999.991 fails; the text
                // is parsed with double.Parse before this point, so empty or non-numeric input
                // throws instead of returning false.
                return false;
            }

            return true;
        }
        //--------------------------------------------------------------------------
        // 格式化需要储存的价格信息
        //--------------------------------------------------------------------------
        public override void FormatEntity(ref Bus.Entity.PriceEntity clsPrice)
        {
            // 保留5位小数
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F5"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F5"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F5"));
            // Each value is rounded by formatting with five decimals and parsing back, e.g.
            // 1.234567 becomes "1.23457" and then 1.23457. Both steps use the current culture, so
            // the decimal separator round-trips.
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F5"));
        }
        //--------------------------------------------------------------------------
        // 对输入的值进行格式检查
        //--------------------------------------------------------------------------
        public override bool CheckInputKey(frmPriceDef frmPriceDef, TextBox txtTextBox)
        {
            // 基数	
            if (frmPriceDef.txtBase1.Name == txtTextBox.Name)
            {
                // 保留小数位数
                if (CheckBit(txtTextBox, 5) == true)
                {
                    // The boxes are matched by Name rather than by reference, and a true result
                    // from CheckBit with the limit 5 makes the method return false.
                    return false;
                }
            }
            // 其它1
            else if (frmPriceDef.txtOther1.Name == txtTextBox.Name)
            {
                // 保留小数位数
                if (CheckBit(txtTextBox, 5) == true)
                {
                    return false;
                }
            }
            // 其它2
            else if (frmPriceDef.txtOther2.Name == txtTextBox.Name)
            {
                // 保留小数位数
                if (CheckBit(txtTextBox, 5) == true)
                {
                    return false;
                }
            }
            // Any other text box, including the price fields, passes without a check.
            return true;
        }
        //--------------------------------------------------------------------------
        // 设置账户设置窗口界面
        //--------------------------------------------------------------------------
        public override void SetViewForm(App.View.frmAccountDef frmAccountDef)
        {
            // 基类方法
            base.SetViewForm(frmAccountDef);

            // 表号
            frmAccountDef.cboMeterNum.Items.Clear();

            // 区号
            frmAccountDef.cboBlock.Items.Clear();
            // The block list is reduced to the single Num5 entry, so index 0 is the only choice;
            // CheckText turns that index into block value 1.
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // 基类方法
            base.SetViewForm(frmAccountDef);
            // 表号
            frmAccountDef.cboMeterNum.Items.Clear();

            // 区号
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block", "Num5").Trim());

            // 账户类型是否尚不存在
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false)
            {
                // 账户名称
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }

            // 密码
            frmAccountDef.txtSysCode.Enabled = false;
            // The system code and system password stay visible only as '-' characters and cannot
            // be edited in this dialog.
            frmAccountDef.txtSysCode.PasswordChar = '-';
            // 系统密码
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            // 区号
            frmAccountDef.cboBlock.Enabled = false;

            // 透支金额
            frmAccountDef.txtLimitAmount.PasswordChar = '-';
            // The limit, stored, and three prompt amounts are each masked with '-' and disabled,
            // so the user can neither read nor change them here.
            frmAccountDef.txtLimitAmount.Enabled = false;
            // 剩余金额
            frmAccountDef.txtStoredAmount.PasswordChar = '-';
            frmAccountDef.txtStoredAmount.Enabled = false;
            // 弱提示金额
            frmAccountDef.txtWeakPrompt.PasswordChar = '-';
            frmAccountDef.txtWeakPrompt.Enabled = false;
            // 强提示金额
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;
            // 最大提示金额
            frmAccountDef.txtStrongPrompt.PasswordChar = '-';
            frmAccountDef.txtStrongPrompt.Enabled = false;

            // 限量用电量
            frmAccountDef.lblEleLevelUnits.Text = "";
            // The level amount loses its unit text and, like the amounts above, is masked and
            // locked.
            frmAccountDef.txtEleLevel.PasswordChar = '-';
            frmAccountDef.txtEleLevel.Enabled = false;

            // 限量金额
            frmAccountDef.lblMaxAmount.Visible = false;
            // The maximum amount's label, unit and box are all hidden together so no empty caption
            // remains.
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            // 表号选择不可使用
            frmAccountDef.cboMeterNum.Visible = false;
            // The meter number selector and its label are hidden; the list was already cleared
            // above.
            frmAccountDef.lblMeterNum.Visible = false;
        }
        //--------------------------------------------------------------------------
        // 设置账户设置窗口验证函数
        //--------------------------------------------------------------------------
        public override bool CheckText(App.View.frmAccountDef frmAccountDef)
        {
            string[] strTable = { "AccountKind" };
            string[] strField = { "AK_MeterId", "AK_Block" };
            // The block value is the selected index plus one, e.g. the first block gives "1"; with
            // nothing selected the index is -1 and the value becomes "0".
            string[] strValue = { "(60)", (frmAccountDef.cboBlock.SelectedIndex + 1).ToString() };
            string[] strLogic = { "and", "" };
            // The conditions are joined as AK_MeterId in (60) and AK_Block = block; the leading
            // and trailing spaces around "in" keep the operator separated from the field and
            // value.
            string[] strCompar = { " in ", "=" };

            // 是否有重名的账户名称
            if (m_clsDbOperate.CheckRecord("AccountKind", "AK_Id", "=", frmAccountDef.txtId.Text.Trim()) == false
                && m_clsDbOperate.CheckRecord(strTable, strField, strCompar, strValue, strLogic) == true)
            {
                // 账户已经存在！不能继续添加相同账户
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef", "Message15"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // A kind is rejected only when its Id is not yet stored, i.e. it is being added,
                // and another kind with meter id 60 already exists in the same block; editing an
                // existing Id skips the duplicate check.
                return false;
            }
            // Passing this check writes nothing to the database.
            return true;
        }
        //--------------------------------------------------------------------------
        // 格式化需要储存的账户类型信息
        //--------------------------------------------------------------------------
        public override void FormatEntity(ref Bus.Entity.AccountKindEntity clsAccountKind)
        {
        }
        //--------------------------------------------------------------------------
        // 对输入的值进行格式检查
        //--------------------------------------------------------------------------
        public override bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox)
        {
            // 成功
            return true;
        }
        //--------------------------------------------------------------------------
        // 设置售电界面
        //--------------------------------------------------------------------------
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // 基类方法
            base.SetFormView(frmSellDef);

            // 清除列表框
            frmSellDef.lstvAccount.Clear();

            // int.Parse throws on an empty or non-numeric user id, so the caller must fill
            // txtUserId before this runs.
            int iUserId = int.Parse(frmSellDef.txtUserId.Text.Trim());
            // The selected account kind is turned from its display name into an id so it can be
            // matched against P_AccKindId below.
            int iPriceKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());

            // 写入标题栏
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_BrushFlag").Trim(), 80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_CardLeave").Trim(), 130);
            // The three columns are added in the order the row's sub-items are filled below: flag,
            // balance, meter number.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account", "AC_MeterNo").Trim(), 100);

            string[] strSelect = { "*" };
            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strField = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strValue = { "AC_UserId", "P_Id", iPriceKindId.ToString(), iUserId.ToString(), "1" };
            string[] strLogic = { "and", "and", "and", "and", "" };
            string[] strCompar = { "=", "=", "=", "=", "=" };
            // Field i is compared with value i, giving U_Id = AC_UserId and AC_PriceId = P_Id as
            // join conditions, then P_AccKindId = kind, U_Id = user and AC_Enabled = 1, all joined
            // by "and".
            string strExtent = "order by U_Id";

            // 获取账户信息
            using (DbDataReader MyDbDataReader = m_clsDbOperate.GetRecord(strTable, strSelect,
                strField, strCompar, strValue, strLogic, strExtent))
            {
                // Only the first row is shown. With no match the list keeps its headers and no
                // rows. The meter number is parsed and zero-padded to seven digits, e.g. 42 shows
                // as "0000042".
                if (MyDbDataReader.Read() == true)
                {
                    // 刷卡标记
                    ListViewItem MyListViewItem = frmSellDef.lstvAccount.Items.Add(
                        AccountEntityCtr.BrushFlagToName((int)MyDbDataReader["AC_BrushFlag"]).Trim());
                    // The raw flag is kept in Tag so later code can use the number rather than the
                    // display name; the (int) unboxing needs an integer column.
                    MyListViewItem.Tag = (int)MyDbDataReader["AC_BrushFlag"];
                    // 剩余金额
                    MyListViewItem.SubItems.Add("0");
                    // 表号
                    MyListViewItem.SubItems.Add(int.Parse(MyDbDataReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                }
            }

            // 电量售电时使用电量控件
            frmSellDef.txtAmount.Visible = true;
            // Selling works by amount: the amount box is shown and editable, the money box is
            // locked and the amount combo is hidden.
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled = false;
            frmSellDef.cboAmount.Visible = false;

            // 售电金额(电量)单位
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units", "Units31");
        }

        //--------------------------------------------------------------------------
        // 检查新卡
        //--------------------------------------------------------------------------
        public override bool CheckNewCard(App.View.frmSellDef frmSellDef, Bus.Entity.CardEntity clsCardEntity)
        {
            // New cards are accepted without inspecting the card.
            return true;
        }
        //--------------------------------------------------------------------------
        // 检查对话框输入的数值是否正确
        //--------------------------------------------------------------------------
        public override bool CheckText(App.View.frmSellDef frmSellDef)
        {
            // At most four digits may follow a decimal separator.
            int iMaxBit = 4;

            // The limit index is length − 4 − 1. For "12.34567", length 8 gives limit 3; the '.'
            // at index 2 is below it, so the entry is rejected. For "12.3456", length 7 gives
            // limit 2; index 2 is not below it, so the entry passes.
            int iAmountLen = frmSellDef.txtAmount.Text.Trim().Length;

            // 常规用电量小数点检查
            if (frmSellDef.txtAmount.Text.IndexOf(',') < iAmountLen - iMaxBit - 1
                && frmSellDef.txtAmount.Text.IndexOf(',') >= 0)
            {
                // 小数点之后的字符位数不能大于
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iMaxBit.ToString() +
                    m_clsIniFile.ReadFile("Units", "Units6"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }
            // The same test is repeated for '.', so either separator is limited; a text without a
            // separator gives IndexOf −1 and skips both messages.
            if (frmSellDef.txtAmount.Text.IndexOf('.') < iAmountLen - iMaxBit - 1
              && frmSellDef.txtAmount.Text.IndexOf('.') >= 0)
            {
                // 小数点之后的字符位数不能大于
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message17") + iMaxBit.ToString() +
                    m_clsIniFile.ReadFile("Units", "Units6"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }
            // No numeric parsing happens here, so only the decimal count is enforced.
            return true;
        }
        //--------------------------------------------------------------------------
        // 得到售电卡信息
        //--------------------------------------------------------------------------
        public override CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo)
        {
            CardEntity clsCardEntity = new CardEntity();
            // The returned entity carries no data taken from the form, the detail or the meter
            // number.
            return clsCardEntity;
        }
        //--------------------------------------------------------------------------
        // 得到新账户表号
        //--------------------------------------------------------------------------
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            // Each call creates a new Random seeded from the system clock.
            Random rand = new Random();

            // Next(25) yields 0 to 24, so iAdd is a multiple of 2000 from 0 to 48000, e.g. 3 gives
            // 6000. It is passed to GetMaxValue, and the returned maximum plus one becomes the new
            // meter number.
            int iAdd = rand.Next(25) * 2000;

            // 设置新账户表号	
            return (int)m_clsDbOperate.GetMaxValue("Account", "AC_MeterNo", iAdd) + 1;
        }
        //--------------------------------------------------------------------------
        // 卡中余额
        //--------------------------------------------------------------------------
        public override double CardLeave(frmSellDef frmSellDef)
        {
            // The card balance is always reported as zero.
            return 0d;
        }
        //--------------------------------------------------------------------------
        // 得到账户设置信息实体
        //--------------------------------------------------------------------------
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId)
        {
            AccountEntity clsAccEntity = new AccountEntity();

            // The user is found through the enabled account that holds the card's meter number.
            using (DbDataReader MyDbDataReader = m_clsDbOperate.GetRecord(
                "Account", "AC_UserId", "AC_MeterNo", "=", clsCardEntity.m_iMeterNo.ToString(),
                "and AC_Enabled = 1"))
            {
                // If no enabled account uses this meter number, UserId becomes -1.
                if (MyDbDataReader.Read() == true)
                {
                    // The value is parsed from its text form, so a non-numeric value throws.
                    clsAccEntity.UserId = int.Parse(MyDbDataReader["AC_UserId"].ToString());
                }
                else
                {
                    //没有占用表号
                    clsAccEntity.UserId = -1;
                }
            }

            string[] strTable = { "UserInfo", "Account", "Price" };
            string[] strSelect = { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" };
            string[] strValue = { "AC_UserId", "P_Id", iAccKindId.ToString(), clsAccEntity.UserId.ToString(), "1" };
            string[] strLogic = { "and", "and", "and", "and", "" };
            // These arrays hold the same join and filter as the selling list, with strSelect used
            // as the field list and the user found above as the user filter.
            string[] strCompar = { "=", "=", "=", "=", "=" };

            // 获取账户设置ID
            clsAccEntity.Id = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "AC_Id",
                strSelect, strCompar, strValue, strLogic, "-1"));

            // 获取相应账户类型设置的ID
            clsAccEntity.PriceId = int.Parse(m_clsDbOperate.GetFieldValue(strTable, "P_Id",
                strSelect, strCompar, strValue, strLogic, "-1"));

            // 获取账户设置其它信息  
            clsAccEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // The full account row is read by the Id found above. If no row matches, Enabled,
            // MeterSn and StartCode keep the entity's defaults.
            using (DbDataReader MyDbDataReader = m_clsDbOperate.GetRecord("Account", "*", "AC_Id", "="
                , clsAccEntity.Id.ToString(), "order by AC_Id"))
            {
                if (MyDbDataReader.Read() == true)
                {
                    // The (int) cast unboxes the column value directly, so it needs an integer
                    // column type, otherwise InvalidCastException is thrown.
                    clsAccEntity.Enabled = (int)MyDbDataReader["AC_Enabled"];
                    clsAccEntity.MeterSn = MyDbDataReader["AC_MeterSn"].ToString().Trim();

                    // 起始度数
                    clsAccEntity.StartCode = double.Parse(MyDbDataReader["AC_StartCode"].ToString());
                }
            }
            // The balance matches CardLeave, which also returns zero.
            clsAccEntity.CardLeave = 0;

            return clsAccEntity;
        }
        //--------------------------------------------------------------------------
        // 得到售电金额
        //--------------------------------------------------------------------------
        public override double GetMoney(double dSquare, double dAmount, double dPrice)
        {
            // For example, an amount of 120 at a price of 0.5 gives a money value of 60.
            return dAmount * dPrice;
        }
        //--------------------------------------------------------------------------
        // 设置售电卡对话框界面
        //--------------------------------------------------------------------------
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // 基类方法
            base.SetViewForm(frmCardDef);

            // 售电卡投卡类型	
            frmCardDef.cboCardKind.Items.Clear();
        }
        //--------------------------------------------------------------------------
        // 根据用户界面返回售电卡信息实体
        //--------------------------------------------------------------------------
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            // As in the selling overload, the entity comes back empty.
            return clsCardEntity;
        }
        //--------------------------------------------------------------------------
        // 售电卡信息显示
        //--------------------------------------------------------------------------
        public override void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
        {
        }
        //--------------------------------------------------------------------------
        // 得到用量单位
        //--------------------------------------------------------------------------
        public override string GetUnits()
        {
            // This is the same Units31 entry that labels the sale amount, trimmed here.
            return m_clsIniFile.ReadFile("Units", "Units31").Trim();
        }
        //--------------------------------------------------------------------------
        // 格式化电量
        //--------------------------------------------------------------------------
        public override string FormatAmount(double dValue)
        {
            // F0 rounds to a whole number with no decimals, e.g. 12.6 gives "13" and 12.4 gives
            // "12".
            return dValue.ToString("F0");
        }
    }
}
