/*
 * Specializes shared meter behavior for one meter model across four WinForms windows: price
 * definition, account-kind definition, selling and the card tool. For each window, a SetViewForm
 * or SetFormView method lays out the controls, and CheckInputKey and CheckText validate input
 * before saving. FormatEntity then rounds stored values to the precision those checks allow: two
 * decimals for prices, whole numbers for account amounts. Selling builds a CardEntity from the
 * sale detail and the account kind settings, and GetAccountEntity merges a read-back card with
 * database rows into an AccountEntity. In the card tool, GetCardEntity maps the combo index to a
 * card kind code and FillView renders a card by that code, so both must follow the combo order set
 * in SetViewForm.
 */
using System;
using System.Data;
using System.Data.Common;  
using System.Windows.Forms;
using App.View;
using Bus.Entity;
using App;

namespace Bus.Meter
{
    /// <summary>
    /// Meter_YA6610 的摘要说明。
    /// </summary>
   public sealed class Meter_YA6610 :Meter_Base
   {



        /// <summary>
        /// 设置表类型基本信息窗口
        /// </summary>
        /// <param name="frmPriceDef">当前窗口句柄</param>
        /// <returns></returns>
        public override void SetViewForm(frmPriceDef frmPriceDef)
        {     
            // Hides the second price group, the date group and the level group, leaving only the
            // first price group on this form; the lines below then move that group and the buttons
            // up to close the gap.
            frmPriceDef.grpPrice2.Visible=false;
            frmPriceDef.grpDate.Visible=false;       
            frmPriceDef.grpEleLevel.Visible=false;            
            // All four unit labels read the same Units12 key, so base, other and price amounts on
            // this form always show one shared unit text.
            frmPriceDef.lblOtherUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblOtherUnits2.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblPriceUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
            frmPriceDef.lblBaseUnits1.Text=m_clsIniFile.ReadFile("Units","Units12").Trim();
            // Keeps each control's X position and changes only Y: the price group goes to 100 and
            // both buttons to 400.
            frmPriceDef.grpPrice1.Location=new System.Drawing.Point(frmPriceDef.grpPrice1.Location.X,100);
            frmPriceDef.btnOk.Location=new System.Drawing.Point(frmPriceDef.btnOk.Location.X,400);
            frmPriceDef.btnCancel.Location=new System.Drawing.Point(frmPriceDef.btnCancel.Location.X,400);
            frmPriceDef.lblPriceLen.Visible=false;
            frmPriceDef.cboPriceLen.Visible=false;
            // The price-length selector is hidden but still set to index 0, so code that reads it
            // gets a defined value. Setting index 0 throws ArgumentOutOfRangeException if the
            // combo has no items, so the form must fill it before this call.
            frmPriceDef.cboPriceLen.SelectedIndex=0;
        }




        /// <summary>
        /// 检查文本框的有效性
        /// </summary>
        /// <param name="frmPriceDef">当前窗口句柄</param>
        /// <returns>成功则返回真,否则返回假</returns>
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
                // Only Price1 is range-checked here, and the cap is appended to the Message5 text
                // so the user sees the limit. The text must parse as a number in the current
                // culture, or Double.Parse throws before any message appears. Example: "1000"
                // gives 1000 > 999.99, so the message shows and false is returned; "999.99" passes
                // because the test is strictly greater.
                if(Double.Parse(frmPriceDef.txtPrice1.Text)>999.99)
                {
                    MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                    return false;
                }
                return true;
        }


        /// <summary>
        /// 格式化电价实体
        /// </summary>
        /// <param name="clsPrice">电价信息实体</param>
        /// <returns></returns>
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Rounds each price value to two decimals by formatting with F2 and parsing back, for
            // example 1.236 → "1.24" → 1.24. Both steps use the current culture, so the round trip
            // is consistent. Two decimals matches the precision that CheckInputKey passes to
            // CheckBit for these fields.
            clsPrice.Base1=double.Parse(clsPrice.Base1.ToString("F2"));
            clsPrice.Other1=double.Parse(clsPrice.Other1.ToString("F2"));
            clsPrice.Other2=double.Parse(clsPrice.Other2.ToString("F2"));
            clsPrice.Price1=double.Parse(clsPrice.Price1.ToString("F2"));
           
        }


        /// <summary>
        /// 检查用户输入的键值是否合法
        /// </summary>
        /// <param name="frmPriceDef">当前窗口句柄</param>
        /// <param name="txtTextBox">当前文本框的句柄</param>
        /// <returns></returns>
        public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
        {
            // Textboxes are matched by Name, not by reference. A true result from CheckBit with
            // precision 2 rejects the key, and any textbox not named here falls through to true.
            if(frmPriceDef.txtBase1.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,2))
                {
                    return false;
                }  
            }        
  
            if(frmPriceDef.txtOther1.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,2))
                {
                    return false;
                }  
            }        
            // txtPrice1 has no key check here; its only limit is the 999.99 cap in CheckText.
            if(frmPriceDef.txtOther2.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,2))
                {
                    return false;
                }  
            }       
            // Returning true lets the key through.
            return true;
        }





        /// <summary>
        /// 设置账户类型基本信息窗口
        /// </summary>
        /// <param name="frmAccountDef">当前窗口句柄</param>
        /// <returns></returns>
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {     
            // Runs the base layout first so the overrides below win; moving this call later would
            // undo them.
            base.SetViewForm(frmAccountDef);   
            // The meter-number list is emptied and hidden further down. The block list gets
            // exactly one entry, from Block/Num5, and is then disabled, so the block selection
            // cannot be changed here.
            frmAccountDef.cboMeterNum.Items.Clear();
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num5").Trim());   
            // An account kind counts as new when no AccountKind row has AK_Id equal to the trimmed
            // txtId. A new kind gets default system code, password and limit values, its password
            // is shown unmasked ('\0' turns masking off), and it is named after the meter-kind
            // combo text. An existing kind has its password masked and locked against editing.
            if(!(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim())))
            {
                frmAccountDef.txtSysCode.Text="7781";
                frmAccountDef.txtSysPsw.Text="87654321";            
                frmAccountDef.txtLimitAmount.Text="9999";
                frmAccountDef.txtSysPsw.PasswordChar='\0'; 
                frmAccountDef.txtName.Text=frmAccountDef.cboMeterKind.Text.Trim();
            }
            else
            {
                frmAccountDef.txtSysPsw.PasswordChar='*'; 
                frmAccountDef.txtSysPsw.Enabled=false;
            }
           
            frmAccountDef.cboBlock.Enabled=false; 
            // The limit, stored, weak-prompt and over-flat amounts all show the Units2 unit and
            // stay editable. These four are the fields that CheckText range-checks and
            // FormatEntity rounds to whole numbers.
            frmAccountDef.lblLimitAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2"); 
            frmAccountDef.txtLimitAmount.Enabled=true; 
            frmAccountDef.lblStoredAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2"); 
            frmAccountDef.txtStoredAmount.Enabled=true; 

            frmAccountDef.lblWeakPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units2"); 
            frmAccountDef.txtWeakPrompt.Enabled=true; 

            frmAccountDef.lblOverFlatUnits.Text=m_clsIniFile.ReadFile("Units","Units2"); 
            frmAccountDef.txtOverFlat.Enabled=true; 

            frmAccountDef.lblStrongPromptUnits.Text=m_clsIniFile.ReadFile("Units","Units2"); 
            // Strong prompt and level are masked with '-' and disabled; CheckText does not check
            // either of them.
            frmAccountDef.txtStrongPrompt.PasswordChar='-';
            frmAccountDef.txtStrongPrompt.Enabled=false;

            frmAccountDef.lblEleLevelUnits.Text=""; 
            frmAccountDef.txtEleLevel.PasswordChar='-'; 
            frmAccountDef.txtEleLevel.Enabled=false;

            // Max amount and meter number, with their labels, are hidden for this model.
            frmAccountDef.lblMaxAmount.Visible=false; 
            frmAccountDef.lblMaxAmountUnits.Visible=false; 
            frmAccountDef.txtMaxAmount.Visible=false; 
            frmAccountDef.txtSysCode.Enabled=true; 
            frmAccountDef.cboMeterNum.Visible=false; 
            frmAccountDef.lblMeterNum.Visible=false; 
        }




        /// <summary>
        /// 检查文本框的有效性
        /// </summary>
        /// <param name="frmAccountDef">当前窗口句柄</param>
        /// <returns>成功则返回真,否则返回假</returns>
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
	        // These parallel arrays describe one query: the i-th field, symbol, condition and
	        // connector together form one clause. The result is AK_MeterId in (49) and AK_Block =
	        // selected block index + 1. For example, SelectedIndex 0 gives "1"; with no selection
	        // SelectedIndex is -1, which gives "0".
	        string[] m_strTableName={"AccountKind"};
            string[] m_strField={"AK_MeterId","AK_Block"};
	        string[] m_sCondition={"("+49+")",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()};
	        string[] m_strNext={"and",""};
	        string[] m_strSymbol={" in ","="};

            // Only a new kind gets the duplicate check: if an AccountKind with the same meter id
            // and block already exists, Message15 shows and false is returned. The remaining
            // checks are identical in both branches.
            if(!(m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim())))
            { 
                  //新增表类型面需要判断是否已经存在相应的键
                 if(m_clsDbOperate.CheckRecord(m_strTableName,m_strField,m_strSymbol,m_sCondition,m_strNext))
                  {   
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  // Range caps in order: limit at most 9999, then stored, weak-prompt and
                  // over-flat at most 99 each. The tests are strictly greater, so 9999 and 99
                  // pass. Each message has its cap appended, and the first failure stops the
                  // checks.
                  if(Double.Parse(frmAccountDef.txtLimitAmount.Text)>9999)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(Double.Parse(frmAccountDef.txtStoredAmount.Text)>99)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(Double.Parse(frmAccountDef.txtWeakPrompt.Text)>99)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }

                  if(Double.Parse(frmAccountDef.txtOverFlat.Text)>99)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                 // The empty check comes before Int32.Parse, so blank text shows Message11 instead
                 // of throwing. Int32.Parse also rejects decimals, so "12.5" throws rather than
                 // being compared.
                 if(frmAccountDef.txtSysCode.Text.Length<=0)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(Int32.Parse(frmAccountDef.txtSysCode.Text)>9999)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  // Password rules: empty text gets Message13, and any other length except exactly
                  // 8 gets Message14. For example, "1234567" has length 7, so Message14 shows.
                  if(frmAccountDef.txtSysPsw.Text.Length<=0)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(frmAccountDef.txtSysPsw.Text.Length!=8)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
            }
            else
            {
                  // Existing kinds run the same sequence without the duplicate check; any limit
                  // changed above must also be changed here to keep the two branches in step.
                  if(Double.Parse(frmAccountDef.txtLimitAmount.Text)>9999)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(Double.Parse(frmAccountDef.txtStoredAmount.Text)>99)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(Double.Parse(frmAccountDef.txtWeakPrompt.Text)>99)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }

                  if(Double.Parse(frmAccountDef.txtOverFlat.Text)>99)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message8")+"99","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                 if(frmAccountDef.txtSysCode.Text.Length<=0)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(Int32.Parse(frmAccountDef.txtSysCode.Text)>9999)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12")+"9999","",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(frmAccountDef.txtSysPsw.Text.Length<=0)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message13"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
                  if(frmAccountDef.txtSysPsw.Text.Length!=8)
                  {
                        MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message14"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                        return false;
                  }
            }
               
             
            // Reaching here means every check passed.
            return true;
        }





        /// <summary>
        /// 格式化账户类型实体
        /// </summary>
        /// <param name="clsAccountKind">账户类型信息实体</param>
        /// <returns></returns>
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Rounds the four amounts to whole numbers by an F0 format-and-parse round trip, for
            // example 12.7 → "13" → 13. This matches the precision 0 that CheckInputKey passes to
            // CheckBit for the same fields.
            clsAccountKind.LimitAmount=double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount=double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt=double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.OverFlat=double.Parse(clsAccountKind.OverFlat.ToString("F0"));
        }




        /// <summary>
        ///  检查账户类型界面的按键是否合理
        /// </summary>
        /// <param name="frmAccountDef">父窗口句柄</param>
        /// <param name="txtTextBox">文本框句柄</param>
        /// <returns></returns>
        public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
        {
            // Uses the same name matching as the price form, with precision 0 for each of the four
            // amount fields; any other textbox is accepted.
            if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,0))
                {
                    return false;
                }  
            }        
  
            if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,0))
                {
                    return false;
                }  
            }        
            if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,0))
                {
                    return false;
                }  
            }        
            if(frmAccountDef.txtOverFlat.Name==txtTextBox.Name)
            {
                if(CheckBit(txtTextBox,0))
                {
                    return false;
                }  
            }        
            return true;
        }



        /// <summary>
        /// 设置售电窗口的基本信息
        /// </summary>
        /// <param name="frmSellDef">售电窗口的句柄</param>
        /// <returns></returns>
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // Calls the base layout first, then ListView.Clear removes both items and columns, so
            // the column set below is rebuilt from scratch on every call.
            base.SetFormView(frmSellDef);
            frmSellDef.lstvAccount.Clear();

            // The user id text must parse as an int. The account kind id comes from the combo's
            // display name through AccountKindEntityCtr.NameToId.
            int iUserId=int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iEleKind=AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            
            // Adds 16 columns, and their order must match the item text plus 15 subitems added
            // from the reader below. Amount headers get the Units2 unit appended.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(),130);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushDate").Trim(),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim(),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount1").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount2").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount3").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount4").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_UserAmount5").Trim()+m_clsIniFile.ReadFile("Units","Units2"),120);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MotStatus").Trim(),80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverFlat").Trim(),80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_Electric").Trim(),80);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_StallStatus").Trim(),80);
           
            // Joins UserInfo, Account and Price on five clauses joined by "and": U_Id=AC_UserId,
            // AC_PriceId=P_Id, P_AccKindId=kind id, U_Id=user id and AC_Enabled=1, ordered by
            // U_Id. Only the first row is read, so at most one account is listed; with no match
            // the list shows headers only. The using block disposes the reader.
            using(DbDataReader clsReader=m_clsDbOperate.GetRecord(new string[]{"UserInfo","Account","Price"},new string[]{"*"},new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iEleKind.ToString(),iUserId.ToString(),"1"},new string[]{"and","and","and","and",""},"order by U_Id"))
            {
             if(clsReader.Read())
             {
                 ListViewItem lsvCardItem;
                 // The item text is the brush-flag name, and the raw flag number is kept in Tag
                 // alongside it.
                 lsvCardItem=frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)clsReader["AC_BrushFlag"]).Trim());
                 lsvCardItem.Tag=(int)clsReader["AC_BrushFlag"];
                 // Display formats: amounts use F0, the meter number uses D7 (1234 → "0001234"),
                 // the date uses yyyy-MM-dd, and the total amount uses F1. The (int) casts need
                 // the columns to come back as Int32; any other boxed type throws
                 // InvalidCastException.
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(Int32.Parse(clsReader["AC_MeterNo"].ToString().Trim()).ToString("D7").Trim());
                 lsvCardItem.SubItems.Add(DateTime.Parse(clsReader["AC_BrushDate"].ToString().Trim()).ToString("yyyy-MM-dd"));
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_TotalAmount"].ToString().Trim()).ToString("F1").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_UserAmount"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_UserAmount1"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_UserAmount2"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_UserAmount3"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_UserAmount4"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(double.Parse(clsReader["AC_UserAmount5"].ToString().Trim()).ToString("F0").Trim());
                 lsvCardItem.SubItems.Add(AccountEntityCtr.MotStatusToName((int)clsReader["AC_MotStatus"]).Trim());
                 lsvCardItem.SubItems.Add(AccountEntityCtr.OverFlatToName((int)clsReader["AC_OverFlat"]).Trim());
                 lsvCardItem.SubItems.Add(AccountEntityCtr.ElectricToName((int)clsReader["AC_Electric"]).Trim());
                 // The last column, headed AC_StallStatus, is filled from AC_OtherFlag through
                 // MotFlagToName.
                 lsvCardItem.SubItems.Add(AccountEntityCtr.MotFlagToName((int)clsReader["AC_OtherFlag"]).Trim());               
             }
            }
              // These balance and amount controls are shown and enabled whether or not an account
              // row was found.
              frmSellDef.lblLastBalance.Visible=true;
              frmSellDef.lblBalance.Visible=true;  
              frmSellDef.txtLastBalance.Visible=true ;
              frmSellDef.txtBalance.Visible=true;    
             frmSellDef.txtAmount.Visible=true;
             frmSellDef.txtAmount.Enabled=true;
             frmSellDef.txtMoney.Enabled=true;
             // The sale amount is typed into txtAmount, and the amount combo is hidden.
             frmSellDef.cboAmount.Visible=false; 
          frmSellDef.lblAmountUnits.Text=m_clsIniFile.ReadFile("Units","Units2"); 
        }




/// <summary>
/// 当用户读出新卡时需要做的特殊判断
/// </summary>
/// <param name="frmSellDef">当前窗体句柄</param> 
/// <param name="clsCardEntity">卡信息实体</param> 
/// <returns>合理则返回真，否则返回假</returns>
     public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
     {
         // Only card kind 0 is accepted here. That is the code FillView labels NewCard and the
         // card tool produces from combo index 0; the sell-window GetCardEntity writes kind 1.
         if(clsCardEntity.m_iCardKind!=0)
         {
             return false;
         }
         return true;

     }




/// <summary>
/// 检查售电界面的文本框的有效性
/// </summary>
/// <param name="frmSellDef">当前窗体句柄</param>
/// <returns>成功则返回真，否则返回假</returns>
       public override bool CheckText(frmSellDef frmSellDef)
       {
             // iBit is the number of decimals allowed, here zero, so a comma or dot is rejected
             // unless it is the last character. Example: "12.5" has length 4 and '.' at index 2;
             // since 2 < 3, Message15 shows. "12." has '.' at index 2, which is not < 2, so it
             // passes. IndexOf finds only the first occurrence, and the index is taken on the
             // untrimmed text while iLen uses the trimmed text.
             int iBit=0;
            int iLen=frmSellDef.txtAmount.Text.Trim().Length;
            if(frmSellDef.txtAmount.Text.IndexOf(',')<(iLen-iBit-1)&&frmSellDef.txtAmount.Text.IndexOf(',')>=0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return false;
            }
            if(frmSellDef.txtAmount.Text.IndexOf('.')<(iLen-iBit-1)&&frmSellDef.txtAmount.Text.IndexOf('.')>=0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return false;
            }
            // The limit comes from the AccountKind row whose AK_Name equals the selected kind
            // name, quoted through ToDbString. An amount strictly above it is rejected with
            // Message19 and the limit appended; for example, a limit of 9999 and an amount of
            // 10000 is rejected.
            Double dLimitAmount=Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());         

            if(Double.Parse(frmSellDef.txtAmount.Text.Trim())>dLimitAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+dLimitAmount.ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
       }



/// <summary>
/// 获取卡信息
/// </summary>
/// <param name="frmSellDef">售电界面的窗口句柄</param>
/// <param name="clsDetailEntity">售电详细信息</param>
/// <param name="iMeterNo">表号</param>             
/// <returns>卡信息实体</returns>
     public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
     {
         // Builds a card of kind 1 for a sale. The meter number is the given one, the password is
         // AK_SysPsw of the kind selected by name, and the write parameters copy the detail's
         // ChargeAmount and SavingNo.
         CardEntity clsCardEntity=new CardEntity();
 
         clsCardEntity.m_iMeterNo=iMeterNo;   
         clsCardEntity.m_iCardKind=1; 
         clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());         

        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount=clsDetailEntity.ChargeAmount;
	    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo=clsDetailEntity.SavingNo;

        // The CustomerInfo/CustomerKind setting is read with "0" passed as the default. When the
        // detail KindId is 13 and that setting is 6, the kind's AK_StoredAmount is subtracted from
        // the written amount; for example, a charge of 100 with a stored amount of 20 writes 80.
        int iKind=int.Parse(m_clsIniFile.ReadFile("CustomerInfo","CustomerKind","0").Trim());
        if(clsDetailEntity.KindId==13&&iKind==6)
        {
            clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount-=Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Name","=",m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"0").Trim()); 
        }
        return clsCardEntity;
     }




/// <summary>
/// 获取一个新开户的表号
/// </summary>
/// <param name="frmSellDef">售电界面的窗口句柄</param>     
/// <returns>表号</returns>
     public  override int GetNewMeterNo(frmSellDef frmSellDef)
     {
        // Random.Next(25) returns 0 to 24, so the offset is 0 to 48000 in steps of 2000; a draw of
        // 3 gives 6000. The offset goes to GetMaxValue for AC_MeterNo, and one plus the truncated
        // result is returned. A new Random is created on each call.
        Random myRand=new Random();
        int iOffset=myRand.Next(25)*2000;
        return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",iOffset)+1;
     }




/// <summary>
/// 获取卡信息界面相关的表信息
/// </summary>
/// <param name="frmSellDef">售电界面的窗口句柄</param> 
/// <returns>卡信息</returns>
         public override double CardLeave(frmSellDef frmSellDef)
         {
             // Returns the typed sale amount, the same text CheckText validated; it must parse as
             // a number.
             return  Double.Parse(frmSellDef.txtAmount.Text.Trim());
         }




/// <summary>
/// 利用卡信息读取账户信息
/// </summary>
/// <param name="clsCardEntity">卡信息实体</param> 
/// <param name="iAccKindId">账户类型编号</param>              
/// <returns></returns>
     public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
     {
         // Builds the account from the database first, then overrides fields with values read back
         // from the card when the card reports them.
         AccountEntity clsAccountEntity=new AccountEntity();
         int iBlock=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iAccKindId.ToString(),"-1"));
         // Finds the user of the enabled Account row holding this card's meter number. UserId is
         // -1 when there is none, and the lookups below then compare U_Id with "-1".
         using(DbDataReader clsUserReader=m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
         {
             if(clsUserReader.Read())
             {
                 clsAccountEntity.UserId=int.Parse(clsUserReader["AC_UserId"].ToString());
             }
             else
             {
                 clsAccountEntity.UserId=-1;
             }
         }
          
         // Both lookups use the same five-clause join as SetFormView, but with the user id found
         // from the card. One returns AC_Id and the other P_Id, each with "-1" as the last
         // argument, and the result must parse as an int.
         clsAccountEntity.Id=int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},"AC_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"},new string[]{"and","and","and","and",""},"-1"));
         clsAccountEntity.PriceId=int.Parse(m_clsDbOperate.GetFieldValue(new string[]{"UserInfo","Account","Price"},"P_Id",new string[]{"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"},new string[]{"=","=","=","=","="},new string[]{"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"},new string[]{"and","and","and","and",""},"-1"));
         clsAccountEntity.MeterNo=clsCardEntity.m_iMeterNo;

         // Loads stored status flags, date and amounts from the Account row with this AC_Id. If no
         // row matches, these fields keep whatever a new AccountEntity holds.
         using(DbDataReader myReader=m_clsDbOperate.GetRecord("Account","*", "AC_Id", "=",clsAccountEntity.Id.ToString(),"order by  AC_Id"))
         {
         if(myReader.Read())
         {
	            clsAccountEntity.MotStatus=(int)myReader["AC_MotStatus"];
                clsAccountEntity.OverFlat=(int)myReader["AC_OverFlat"];
                clsAccountEntity.Electric=(int)myReader["AC_Electric"];
                clsAccountEntity.OtherFlag=(int)myReader["AC_OtherFlag"];

                clsAccountEntity.BrushDate=DateTime.Parse(myReader["AC_BrushDate"].ToString());
                clsAccountEntity.TotalAmount=Double.Parse(myReader["AC_TotalAmount"].ToString());
                clsAccountEntity.LeaveAmount=Double.Parse(myReader["AC_LeaveAmount"].ToString());
                clsAccountEntity.UserAmount=Double.Parse(myReader["AC_UserAmount"].ToString());
                clsAccountEntity.UserAmount1=Double.Parse(myReader["AC_UserAmount1"].ToString());
                clsAccountEntity.UserAmount2=Double.Parse(myReader["AC_UserAmount2"].ToString());
                clsAccountEntity.UserAmount3=Double.Parse(myReader["AC_UserAmount3"].ToString());
                clsAccountEntity.UserAmount4=Double.Parse(myReader["AC_UserAmount4"].ToString());
                clsAccountEntity.UserAmount5=Double.Parse(myReader["AC_UserAmount5"].ToString());
                clsAccountEntity.Enabled=(int)myReader["AC_Enabled"];
                clsAccountEntity.MeterSn=myReader["AC_MeterSn"].ToString().Trim();
                clsAccountEntity.StartCode=Double.Parse(myReader["AC_StartCode"].ToString());
         }
         }
             
         
         // The card's return flag chooses the data source. When it is 1, the card's read
         // parameters replace the database values just loaded and CardLeave becomes 0. Any other
         // value keeps the stored values and sets CardLeave to the amount written on the card.
         clsAccountEntity.BrushFlag=clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
            
                    
         if(clsAccountEntity.BrushFlag==1)
         {
             clsAccountEntity.MotStatus=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus;
                 clsAccountEntity.OverFlat=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat;
                 clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;
                 clsAccountEntity.OtherFlag=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag;
                 clsAccountEntity.Electric=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric;

                 clsAccountEntity.BrushDate=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate;
                 clsAccountEntity.TotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                 clsAccountEntity.UserAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount;
                 clsAccountEntity.UserAmount1=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1;
                 clsAccountEntity.UserAmount2=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2;
                 clsAccountEntity.UserAmount3=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3;
                 clsAccountEntity.UserAmount4=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4;
                 clsAccountEntity.UserAmount5=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5;
                 // The sign of the leave amount follows OverFlat: 0 keeps it positive and any
                 // other value negates it. For example, 15 with OverFlat 1 becomes -15.
                 if(clsAccountEntity.OverFlat==0)
                 {
                    clsAccountEntity.LeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                 }
                 else
                 {
                     clsAccountEntity.LeaveAmount=-clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;
                 }

                 clsAccountEntity.CardLeave=0;
         }
         else
         {
                 clsAccountEntity.CardLeave=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
         }
          return clsAccountEntity;
     }




/// <summary>
/// 设置表端窗口的界面为我们需要的样式
/// </summary>
/// <param name="frmCardDef">表端界面的窗口句柄</param>   
/// <returns></returns>
         public override void SetViewForm(frmCardDef frmCardDef)
         {
             // Lists nine card kinds in a fixed order. GetCardEntity maps these combo indexes to
             // kind codes, so inserting or reordering entries here changes the codes produced.
             // Index 0 is selected whenever items exist.
             base.SetViewForm(frmCardDef);
             frmCardDef.cboCardKind.Items.Clear();
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());    
             frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SuperValueCard").Trim());    

             if(frmCardDef.cboCardKind.Items.Count>0)
                 frmCardDef.cboCardKind.SelectedIndex=0;
         }
 


 /// <summary>
 /// 获取卡实体
 /// </summary>
 /// <param name="frmCardDef">当前窗体句柄</param>          
 /// <returns>卡实体</returns>
         public override CardEntity GetCardEntity(frmCardDef frmCardDef)
         {
             CardEntity clsCardEntity=new CardEntity();
             // The kind id comes from the name in txtAccountKind. The six system parameters are
             // then read from the AccountKind row with that AK_Id, and each value must parse.
             int iEleKind=AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());

             clsCardEntity.m_clsSystemPara.m_iSysPsw=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysPsw","AK_Id","=",iEleKind.ToString(),"-1").Trim());
             clsCardEntity.m_clsSystemPara.m_iSysCode=int.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",iEleKind.ToString(),"-1").Trim());
             clsCardEntity.m_clsSystemPara.m_dLimitAmount=Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id","=",iEleKind.ToString(),"-1").Trim());
             clsCardEntity.m_clsSystemPara.m_dStoredAmount=Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id","=",iEleKind.ToString(),"-1").Trim());
             clsCardEntity.m_clsSystemPara.m_dWeakPrompt=Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iEleKind.ToString(),"-1").Trim());
             clsCardEntity.m_clsSystemPara.m_dOverFlat=Double.Parse(m_clsDbOperate.GetFieldValue("AccountKind","AK_OverFlat","AK_Id","=",iEleKind.ToString(),"-1").Trim());

             // The date parts come from dtpDate and the hour, minute and second from dtpTime, so
             // the two pickers together give one timestamp.
             clsCardEntity.m_clsTimePara.m_iYear=frmCardDef.dtpDate.Value.Year;
             clsCardEntity.m_clsTimePara.m_iMonth=frmCardDef.dtpDate.Value.Month;
             clsCardEntity.m_clsTimePara.m_iDay=frmCardDef.dtpDate.Value.Day;
             clsCardEntity.m_clsTimePara.m_iHour=frmCardDef.dtpTime.Value.Hour;
             clsCardEntity.m_clsTimePara.m_iMinute=frmCardDef.dtpTime.Value.Minute;
             clsCardEntity.m_clsTimePara.m_iSecond=frmCardDef.dtpTime.Value.Second;
             // Maps combo index to kind code: 0→0, 1→2, 2→3, 3→4, 4→5, 5→6, 6→7, 7→10, 8→13; no
             // selection (-1) gives -1. Code 1 is never produced here, only by the sell-window
             // GetCardEntity. FillView has a case for every code listed.
             switch(frmCardDef.cboCardKind.SelectedIndex)
             {
                 case 0:
                     clsCardEntity.m_iCardKind=0;  
                     break;    
                 case 1:
                     clsCardEntity.m_iCardKind=2;  
                     break;
                 case 2:
                     clsCardEntity.m_iCardKind=3;
                     break;
                 case 3:
                     clsCardEntity.m_iCardKind=4;
                     break;
                 case 4:
                     clsCardEntity.m_iCardKind=5;
                     break;
                 case 5:
                     clsCardEntity.m_iCardKind=6;
                     break;
                 case 6:
                     clsCardEntity.m_iCardKind=7;
                     break;
                 case 7:
                     clsCardEntity.m_iCardKind=10;
                     break;
                 case 8:
                     clsCardEntity.m_iCardKind=13;
                     break;

                 default:
                     clsCardEntity.m_iCardKind=-1;
                     break;
             }
             return clsCardEntity;
        }




/// <summary>
/// 用卡信息填充表端界面
/// </summary>
/// <param name="frmCardDef">表端窗口的句柄</param>                
/// <param name="clsCardEntity">卡信息实体</param>
/// <returns></returns>
         public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
         {
             // Clears the list, then adds label/value rows; the first row is always the card kind
             // name, followed by rows that depend on the kind.
             frmCardDef.lstvCardInfo.Items.Clear();
             ListViewItem objListItem;
             switch(clsCardEntity.m_iCardKind)
             {
                 case 0: //开户
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());   
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
                     break;
                 case 1://普通用户卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());      
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
                     break;
                 case 2: //加装初始化卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());            
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
                     // The setup card shows six system parameters. The system code is padded with
                     // D4 (7 → "0007") and the password with D8, while the four amounts use F0
                     // plus the Units2 unit.
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());


                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysPsw").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString("D8").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_OverFlat").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dOverFlat.ToString("F0").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0").Trim()+m_clsIniFile.ReadFile("Units","Units2").Trim());


                     break;
                 case 3://清卡
                      // Kinds 3, 4, 5, 6, 10 and 13 each show only the kind name and the D4 system
                      // code.
                      objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                      objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());
                      break;
                 case 4://校验卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","CheckCard").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());
                     break;
                 case 5://状态卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","StatusCard").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());
                     break;
                 case 6://远程购电卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ValueCard").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());
                     break;
                 case 7://时间卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","TimeCard").Trim());

                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());

                     // The time card adds six rows, labeled from Units21 to Units26, for year,
                     // month, day, hour, minute and second; the values are not zero-padded.
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units21").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iYear.ToString());
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units22").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMonth.ToString());
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units23").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iDay.ToString());
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units24").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iHour.ToString());
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units25").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iMinute.ToString());
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Units","Units26").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsTimePara.m_iSecond.ToString());
                     break;
                case 10://清零卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearingCard").Trim());

                      objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());
                    break;
                 case 13://超额卡
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SuperValueCard").Trim());

                      objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                     objListItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4").Trim());
            
                     break;
                 // -1 and any code without a case are shown as UnknowCard.
                 default:
                     objListItem=frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());     
                     objListItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
                     break;

             }
         }



/// <summary>
/// 获取单位信息
/// </summary>
/// <returns></returns>
         public override string GetUnits()
         {
             // Returns the Units2 text, the same unit this class uses for account amounts and
             // sell-window columns.
             return m_clsIniFile.ReadFile("Units","Units2").Trim();
         }








/// <summary>
/// 格式化数量
/// </summary>
/// <param name="dValue">数量</param>
/// <returns></returns>
         public override string FormatAmount(double dValue)
         {
             // Formats with no decimals, for example 12.4 → "12", matching the whole-number
             // amounts used elsewhere in this class.
             return dValue.ToString("F0");
         }
  }
}
