/*
 * Supplies the meter-specific screens and rules for the price, account-kind, selling and card
 * read/write forms by overriding Meter_Base. Labels and messages come from m_clsIniFile, and every
 * query goes through m_clsDbOperate. Only account kinds whose AK_MeterId is 24, 25 or 46 are
 * handled, and that filter recurs in each lookup of an existing account. A sale runs through
 * CheckNewCard and CheckText, then GetCardEntity divides the charge by the price's P_EleRate to
 * get the card amount. GetAccountEntity then merges what the card reports back into the stored
 * balances. Money is shown as whole numbers under the Units4 unit label.
 */
using System;
using Bus.Entity;
using Bus.Public;
using Bus.Meter;
using Brametia.Files;
using Brametia.DBServer;
using App.View;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
namespace Bus.Meter 
{
    /// <summary>
    /// Every public member overrides Meter_Base, and the class declares no fields of its own. Its
    /// only shared state is the inherited m_clsIniFile and m_clsDbOperate, so the overrides can be
    /// called in any order that the forms need.
    /// </summary>
    public sealed class Meter_DK142 : Meter_Base
    {
    //电量价格面板
    public override void SetViewForm(frmPriceDef frmPriceDef)
	    {


            // Only the first price group and the electricity-level group stay visible, so the
            // second price and the date range are never filled in from this panel.
            frmPriceDef.grpPrice2.Visible = false;
            frmPriceDef.grpDate.Visible = false;
            frmPriceDef.grpEleLevel.Visible = true;


            // All four unit labels read the same Units14 entry, so base, price and both other-fee
            // amounts appear under one unit.
            frmPriceDef.lblOtherUnits1.Text = m_clsIniFile.ReadFile("Units","Units14").Trim();
            frmPriceDef.lblOtherUnits2.Text = m_clsIniFile.ReadFile("Units","Units14").Trim();
            
            frmPriceDef.lblPriceUnits1.Text = m_clsIniFile.ReadFile("Units","Units14").Trim();
            frmPriceDef.lblBaseUnits1.Text = m_clsIniFile.ReadFile("Units","Units14").Trim();

            // The fixed Y positions 50, 300 and 460 close the gaps left by the hidden groups,
            // while each control keeps its designer X position.
            frmPriceDef.grpPrice1.Location = new Point(frmPriceDef.grpPrice1.Location.X,50);
            frmPriceDef.grpEleLevel.Location = new Point(frmPriceDef.grpEleLevel.Location.X,300);

            frmPriceDef.btnOk.Location = new Point(frmPriceDef.btnOk.Location.X,460);
            frmPriceDef.btnCancel.Location = new Point(frmPriceDef.btnCancel.Location.X,460);




            // The price-length combo is hidden but still set to index 0, so any code that reads
            // its selection gets the first option rather than whatever was chosen for another
            // meter type.
            frmPriceDef.lblPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.Visible = false;
            frmPriceDef.cboPriceLen.SelectedIndex = 0;

            // The rate box has to stay editable, because CheckText demands a non-zero whole number
            // in it.
            frmPriceDef.txtEleRate.Enabled=true;

            // The level combo and its label are hidden; only the group that holds them is shown
            // above.
            frmPriceDef.cboEleLevel.Visible = false;
            frmPriceDef.lblEleLevel.Visible = false;


        }
         //检查键盘输入的合法性
        public override bool CheckText(frmPriceDef frmPriceDef)
        {
            // An empty or non-numeric price makes double.Parse throw instead of showing a message.
            // A value of exactly 999.999 passes, and anything above it is refused with the bound
            // appended to the text.
            if(double.Parse(frmPriceDef.txtPrice1.Text)>999.999)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message5")+"999.999","",
				                MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return false;
            }

            // int.Parse throws on a decimal rate such as "2.5", so only whole rates reach the zero
            // test. Zero is refused because the sell-screen methods divide by P_EleRate and take
            // remainders from it.
            if(int.Parse(frmPriceDef.txtEleRate.Text.Trim())==0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef","Message41"),"",
				                MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        //将价格实体类中的数据进行格式化
        public override void FormatEntity(ref PriceEntity clsPrice)
        {
            // Each value is rounded to three decimals through a string round trip: 2.34567 formats
            // as "2.346" and parses back as 2.346. The format and the parse both use the current
            // culture, so the round trip stays consistent. Only these four fields are touched.
            clsPrice.Base1 = double.Parse(clsPrice.Base1.ToString("F3"));
            clsPrice.Other1 = double.Parse(clsPrice.Other1.ToString("F3"));
            clsPrice.Other2 = double.Parse(clsPrice.Other2.ToString("F3"));
            clsPrice.Price1 = double.Parse(clsPrice.Price1.ToString("F3"));
        }
         //检查键盘输入的合法性
        public override bool CheckInputKey(frmPriceDef frmPriceDef,TextBox txtTextBox)
        {
            // The method returns false when the edited box is txtBase1, txtOther1 or txtOther2 and
            // CheckBit with argument 3 returns true. Every other box, including txtPrice1, gets
            // true.
            if(frmPriceDef.txtBase1.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
            {
                return false;
            }
            if(frmPriceDef.txtOther1.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
            {
                return false;
            }
            if(frmPriceDef.txtOther2.Name==txtTextBox.Name&&CheckBit(txtTextBox,3))
            {
                return false;
            }
            return true;
        }
    //////////////////////////////////////////////////////////////////////
        //设置帐户信息管理界面
        public override void SetViewForm(frmAccountDef frmAccountDef)
        {

            // The base setup runs first, so every assignment below overrides what it set for the
            // same controls.
            base.SetViewForm(frmAccountDef);

            // There are six meter counts, each double the last. GetCardEntity(frmCardDef) maps a
            // stored AK_MeterNum of 0 to 4 to 100 through 1600 in this order, and any other value
            // to 3200, so the list order must stay as it is.
            frmAccountDef.cboMeterNum.Items.Clear();
			frmAccountDef.cboMeterNum.Items.Add("100");
			frmAccountDef.cboMeterNum.Items.Add("200");
			frmAccountDef.cboMeterNum.Items.Add("400");
			frmAccountDef.cboMeterNum.Items.Add("800");
			frmAccountDef.cboMeterNum.Items.Add("1600");
            frmAccountDef.cboMeterNum.Items.Add("3200");

            // The eight block names come from keys Num1–Num4 and Num6–Num9. CheckText compares
            // SelectedIndex + 1 with AK_Block, so what counts there is an entry's position in this
            // list, not its key number.
            frmAccountDef.cboBlock.Items.Clear();
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num1").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num2").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num3").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num4").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num6").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num7").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num8").Trim());
            frmAccountDef.cboBlock.Items.Add(m_clsIniFile.ReadFile("Block","Num9").Trim());

            // This looks up existing account kinds in the 24/25/46 group, ordered by AK_Id. The
            // first one's system code is copied in and locked, so every kind in the group shares
            // one code. When no such kind exists yet, the box gets the default 7781 and stays
            // editable.
            using(DbDataReader dr = this.m_clsDbOperate.GetRecord("AccountKind","*","AK_MeterId"," in ","(24,25,46)","order by AK_Id"))
            {
            if(dr.Read())
            {
                frmAccountDef.txtSysCode.Text = dr["AK_SysCode"].ToString().Trim();//系统码
                frmAccountDef.txtSysCode.Enabled = false;
            }
            else
            {
                frmAccountDef.txtSysCode.Text = "7781";
                frmAccountDef.txtSysCode.Enabled = true;//系统码
            }
            }



            // If the AK_Id in the form is already stored, an existing kind is being edited and its
            // block is locked. A new id gets an editable block and starting values: limit 99999,
            // level 20, and a name copied from the meter-kind combo.
            if(this.m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim()))
            {
                frmAccountDef.cboBlock.Enabled  =false;
            }
            else
            {
                frmAccountDef.cboBlock.Enabled  =true;
                frmAccountDef.txtLimitAmount.Text = "99999";
                frmAccountDef.txtEleLevel.Text = "20";
                frmAccountDef.txtName.Text = frmAccountDef.cboMeterKind.Text.Trim();
            }


            // The system password and overflat amount are both disabled and masked with '-', so
            // the user can neither read nor change them here.
            frmAccountDef.txtSysPsw.Enabled = false;
            frmAccountDef.txtSysPsw.PasswordChar = '-';

            // Every money field below uses the Units4 label, which is also what GetUnits returns.
            // Only the electricity level uses Units19.
            frmAccountDef.lblLimitAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units4");//透支门限金额
            frmAccountDef.txtLimitAmount.Enabled = true;

            frmAccountDef.lblStoredAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units4");//最大存储金额
            frmAccountDef.txtStoredAmount.Enabled = true;

            frmAccountDef.lblWeakPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units4");//弱电提示金额
            frmAccountDef.txtWeakPrompt.Enabled = true;

            frmAccountDef.lblOverFlatUnits.Text = m_clsIniFile.ReadFile("Units","Units4");//透支金额
            frmAccountDef.txtOverFlat.PasswordChar = '-';
            frmAccountDef.txtOverFlat.Enabled = false;

            frmAccountDef.lblStrongPromptUnits.Text = m_clsIniFile.ReadFile("Units","Units4");//强电提示金额
            frmAccountDef.txtStrongPrompt.Enabled = true;

            frmAccountDef.lblEleLevelUnits.Text = m_clsIniFile.ReadFile("Units","Units19");//每度电等级数
            frmAccountDef.txtEleLevel.Enabled = true;

            // The max-amount row is hidden, while the meter-count row is shown, so the six choices
            // filled in above can be picked.
            frmAccountDef.lblMaxAmount.Visible = false;
            frmAccountDef.lblMaxAmountUnits.Visible = false;
            frmAccountDef.txtMaxAmount.Visible = false;

            frmAccountDef.cboMeterNum.Visible = true;
            frmAccountDef.lblMeterNum.Visible = true;

        }

           //将帐户类型实体类中的数据进行格式化
        public override void FormatEntity(ref AccountKindEntity clsAccountKind)
        {
            // Each field is rounded to a whole number through "F0": 12.6 becomes "13" and then 13,
            // and 99.4 becomes 99. The bounds in CheckText are likewise whole numbers.
            clsAccountKind.LimitAmount = double.Parse(clsAccountKind.LimitAmount.ToString("F0"));
            clsAccountKind.StoredAmount = double.Parse(clsAccountKind.StoredAmount.ToString("F0"));
            clsAccountKind.WeakPrompt = double.Parse(clsAccountKind.WeakPrompt.ToString("F0"));
            clsAccountKind.StrongPrompt = double.Parse(clsAccountKind.StrongPrompt.ToString("F0"));
            clsAccountKind.EleLevel = double.Parse(clsAccountKind.EleLevel.ToString("F0"));
        }

        //检查错误
        public override bool CheckText(frmAccountDef frmAccountDef)
        {
            // These parallel arrays build one condition: AK_MeterId in (24,25,46) and AK_Block =
            // the chosen index + 1. Element i of strField, strSymbols, strValue and strAndOr
            // belong together, and the last connector is empty because nothing follows it.
            string[] strTable ={"AccountKind"};
            string[] strField ={"AK_MeterId","AK_Block"};

            string[] strValue ={"(24,25,46)",(frmAccountDef.cboBlock.SelectedIndex+1).ToString()};
            string[] strAndOr ={"and",""};
            string[] strSymbols ={" in ","="};
                        
            // The duplicate-block test only runs for a new kind whose AK_Id is not yet stored. For
            // example, a new kind on the third list entry fails if any kind in the group already
            // has AK_Block = 3. Editing a stored kind skips the test, since SetViewForm locks its
            // block.
            if(this.m_clsDbOperate.CheckRecord("AccountKind","AK_Id","=",frmAccountDef.txtId.Text.Trim())==false&&this.m_clsDbOperate.CheckRecord(strTable,strField,strSymbols,strValue,strAndOr))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message15"),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return false;
            }

			// Limit and stored amounts may be at most 99999, and the weak and strong prompts at
			// most 9999. A value equal to its bound passes. Each message has the bound appended,
			// and an empty box makes double.Parse throw.
			if(double.Parse(frmAccountDef.txtLimitAmount.Text)>99999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message5")+"99999","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmAccountDef.txtStoredAmount.Text)>99999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message6")+"99999","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			if(double.Parse(frmAccountDef.txtWeakPrompt.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message7")+"9999","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtStrongPrompt.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message9")+"9999","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// The level is refused only when it is above 500 or exactly 0, so 20 passes and 501
			// does not.
			if(double.Parse(frmAccountDef.txtEleLevel.Text)>500)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message10")+"500","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(double.Parse(frmAccountDef.txtEleLevel.Text)==0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message29"),"",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			// An empty system code is caught here, before int.Parse below, which would throw on
			// empty text.
			if(frmAccountDef.txtSysCode.Text.Length<=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message11"),"",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// A code above 9999 is refused, which keeps it within the four digits that FillView
			// shows with "D4". The single value 6902 is also refused, with that value appended to
			// the message.
			if(int.Parse(frmAccountDef.txtSysCode.Text)>9999)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message12")+"9999","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(int.Parse(frmAccountDef.txtSysCode.Text)==6902)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmAccountDef","Message30")+"6902","",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			
			return true;
        }
         //检查键盘输入的合法性
        public override bool CheckInputKey(frmAccountDef frmAccountDef,TextBox txtTextBox)
        {
            // Each of the five amount and level boxes is tested with CheckBit and argument 0,
            // whereas the price boxes use 3. A true result makes this return false, and any other
            // box returns true.
            if(frmAccountDef.txtLimitAmount.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtStoredAmount.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtWeakPrompt.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtStrongPrompt.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
            {
                return false;
            }
            if(frmAccountDef.txtEleLevel.Name==txtTextBox.Name&&CheckBit(txtTextBox,0))
            {
                return false;
            }
            return true;
        }

        //////////////////////////////////////////////////////////////////////
        //设置售电量管理界面
        public override void SetFormView(frmSellDef frmSellDef)
        {
            // The base setup runs first, and the lines below then rebuild the account list and set
            // the amount controls.
            base.SetFormView(frmSellDef);

            // ListView.Clear removes the columns as well as the items, so the seven columns below
            // are rebuilt on each call instead of piling up.
            frmSellDef.lstvAccount.Clear();

            int  iIndex;
            // int.Parse throws if the user-id box is empty or not an integer. The account-kind id
            // is looked up from the name shown in the combo.
            iIndex = int.Parse(frmSellDef.txtUserId.Text.Trim());
            int iAccountKindId;
            iAccountKindId = AccountKindEntityCtr.NameToId(frmSellDef.cboAccountKind.Text.Trim());
            //初始化列表框
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim(),80);
            // Every header after the first carries the Units4 unit. The column order here must
            // match the order in which sub-items are added below.
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_CardLeave").Trim()+m_clsIniFile.ReadFile("Units","Units4"),130);
		    frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim(),100);
            frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);
		    frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);
		    frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_TotalAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);
		    frmSellDef.lstvAccount.Columns.Add(m_clsIniFile.ReadFile("Account","AC_OverflatAmount").Trim()+m_clsIniFile.ReadFile("Units","Units4"),150);

            // This joins UserInfo, Account and Price on U_Id = AC_UserId and AC_PriceId = P_Id.
            // "AC_UserId" and "P_Id" are column names, so those two conditions are joins. It then
            // filters on the chosen kind id, this user's id and AC_Enabled = 1.
            string[] strField={"*"};
            string[] strTable={"UserInfo","Account","Price"};

            string[] strField1={"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
            string[] strValue1={"AC_UserId","P_Id",iAccountKindId.ToString(),iIndex.ToString(),"1"};
            string[] strAndOr={"and","and","and","and",""};
            string[] strSymbols={"=","=","=","=","="};


            string strOrder="order by U_Id";
            using(DbDataReader dr=m_clsDbOperate.GetRecord(strTable,strField,strField1,strSymbols,strValue1,strAndOr,strOrder))
            {
            // Only the first matching row is shown. With no enabled account for this user and
            // kind, the list keeps its headers and has no rows.
            if(dr.Read())
            {
                ListViewItem clsItem =frmSellDef.lstvAccount.Items.Add(AccountEntityCtr.BrushFlagToName((int)dr["AC_BrushFlag"]).Trim());
                // The Tag keeps the raw brush-flag number, while the item text shows the name that
                // BrushFlagToName gives for it.
                clsItem.Tag =(int)dr["AC_BrushFlag"];
                
                // Amounts are shown as whole numbers, and the meter number is padded to six
                // digits, so 42 shows as "000042". A NULL column turns into empty text through
                // ToString, which makes the Parse calls throw.
                clsItem.SubItems.Add(double.Parse(dr["AC_CardLeave"].ToString().Trim()).ToString("F0").Trim());
                clsItem.SubItems.Add(int.Parse(dr["AC_MeterNo"].ToString().Trim()).ToString("D6").Trim());
                clsItem.SubItems.Add(double.Parse(dr["AC_LeaveAmount"].ToString().Trim()).ToString("F0").Trim());
                clsItem.SubItems.Add(double.Parse(dr["AC_ChargeAmount"].ToString().Trim()).ToString("F0").Trim());
                clsItem.SubItems.Add(double.Parse(dr["AC_TotalAmount"].ToString().Trim()).ToString("F0").Trim());
                clsItem.SubItems.Add(double.Parse(dr["AC_OverflatAmount"].ToString().Trim()).ToString("F0").Trim());
            }
            }

            // The balance fields are shown, and the amount is typed into txtAmount rather than
            // picked from cboAmount, which stays hidden.
            frmSellDef.lblLastBalance.Visible = true;
            frmSellDef.lblBalance.Visible = true;
            frmSellDef.txtLastBalance.Visible = true;
            frmSellDef.txtBalance.Visible = true;
            
            frmSellDef.txtAmount.Visible = true;
            frmSellDef.txtAmount.Enabled = true;
            frmSellDef.txtMoney.Enabled  = true;
            frmSellDef.cboAmount.Visible = false;
            frmSellDef.lblAmountUnits.Text = m_clsIniFile.ReadFile("Units","Units4");
        }
        //检查是否是新卡
        public override bool CheckNewCard(frmSellDef frmSellDef,CardEntity clsCardEntity)
        {
            int iIndex;
            // int.Parse throws if the user-id box holds no integer.
            iIndex = int.Parse(frmSellDef.txtUserId.Text.Trim());

            string strField1="AC_MeterNo";
            string[] strField={"*"};
            // Compared with SetFormView's lookup, this adds AccountKind and the AK_MeterId in
            // (24,25,46) filter, so only an enabled account in this meter group counts.
            string[] strTable={"UserInfo","Account","Price","AccountKind"};
            string[] strField2={"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"};
            string[] strValue1={"AC_UserId","P_Id","AK_Id","(24,25,46)",iIndex.ToString(),"1"};
            string[] strAndOr={"and","and","and","and","and",""};
            string[] strSymbols={"=","=","="," in ","=","="};

            // A card of kind 0 is accepted only when the user has no enabled account in the group.
            // If such an account exists, the method returns false.
            if(clsCardEntity.m_iCardKind==0)
            {               
                if(this.m_clsDbOperate.CheckRecord(strTable,strField2,strSymbols,strValue1,strAndOr)==true)
                {
                    return false;
                }
            }
            else if(clsCardEntity.m_iCardKind==1)
            {
                // A card of kind 1 is accepted only when its meter number equals the AC_MeterNo
                // stored for the user's enabled account in the group. int.Parse throws if the
                // lookup returns non-numeric text.
                if(clsCardEntity.m_iMeterNo!=int.Parse(this.m_clsDbOperate.GetFieldValue(strTable,strField1,strField2,strSymbols,strValue1,strAndOr,"-1")))
                {
                    return false;
                }
            }
            else
            {
                // Any card kind other than 0 or 1 is refused.
                return false;
            }

            // Reaching this point means the card passed the test for its kind.
            return true;
        }
        //检查错误
        public override bool CheckText(frmSellDef frmSellDef)
        {
            // Because iInt is 0, a comma or dot is refused anywhere except the last position. For
            // "12.5" the length is 4 and the dot at index 2 is below 3, so it is refused. "12."
            // passes because 2 is not below 2, and it parses as 12. The length is taken after
            // Trim, but IndexOf searches the untrimmed text.
            int iInt=0;
            int iIndex=frmSellDef.txtAmount.Text.Trim().Length;
			if(frmSellDef.txtAmount.Text.IndexOf(',')<(iIndex-iInt-1)&&frmSellDef.txtAmount.Text.IndexOf(',')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}
			if(frmSellDef.txtAmount.Text.IndexOf('.')<(iIndex-iInt-1)&&frmSellDef.txtAmount.Text.IndexOf('.')>=0)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message15"),"",
						        MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

            double iAmount;
            // The ceiling is AK_LimitAmount of the kind named in the combo, and the name goes
            // through ToDbString before the query. An amount equal to the limit passes, and the
            // limit value is appended to the message.
            iAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            if(double.Parse(frmSellDef.txtAmount.Text.Trim())>iAmount)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message19")+iAmount.ToString(),"",
						        MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
            }
            // iRate stays 1 when no Price row matches the chosen price name, so every whole amount
            // then passes the multiple test.
            int iRate=1;
            int iPriceKindId;
            iPriceKindId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using(DbDataReader dr =this.m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceKindId.ToString(),"order by P_Id"))
            {
            if(dr.Read())
            {
                iRate =int.Parse(dr["P_EleRate"].ToString().Trim());//电量倍率
            }
            }
            
            // The amount is cut to a whole number and must be a multiple of the rate: with a rate
            // of 10, 250 passes and 255 is refused. A rate of 0 would throw DivideByZeroException,
            // which the price panel's CheckText prevents by refusing 0.
            if(((int)double.Parse(frmSellDef.txtAmount.Text.Trim()))%iRate!=0)
            {
                	MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef","Message50")+iRate.ToString()+m_clsIniFile.ReadFile("frmSellDef","Message51"),"",
					            MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
            }

            return true;
        }

        /////////////////////////////////////////////////////////////////////////
        //售电操作的特殊操作

            //获取卡片操作实体类
        public override CardEntity GetCardEntity(frmSellDef frmSellDef,DetailEntity clsDetailEntity,int iMeterNo)
        {
            // This rate lookup is the same one that CheckText and CardLeave make, so all three use
            // one P_EleRate for a given price name.
            int iRate=1;
            int iPriceKindId;
            iPriceKindId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using(DbDataReader dr =this.m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceKindId.ToString(),"order by P_Id"))
            {
            if(dr.Read())
            {
                iRate =int.Parse(dr["P_EleRate"].ToString().Trim());//电量倍率
            }
            }
            // The card is built as kind 1, which FillView labels as a user card, and it carries
            // the caller's meter number. The block, system code, limit and prompt values each come
            // from a separate query on the kind named in the combo.
            CardEntity clsCardEntity = new CardEntity();

            clsCardEntity.m_iMeterNo = iMeterNo;
            clsCardEntity.m_iCardKind = 1;
            clsCardEntity.m_iOperateBlock = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_StrongPrompt","AK_Name","=",this.m_clsDbOperate.ToDbString(frmSellDef.cboAccountKind.Text.Trim()),"-1").Trim());


            // The kind's AK_Block, from 1 to 8, picks which of the eight meter-parameter slots
            // gets the sale, and the other slots keep their defaults. A block outside 1 to 8 fills
            // no slot. Each slot is written the new flag, the saving number and ChargeAmount /
            // iRate, so a charge of 500 at rate 10 writes 50.
            if(clsCardEntity.m_iOperateBlock==1)
            {
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==2)
            {
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==3)
            {
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==4)
            {
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==5)
            {
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==6)
            {
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==7)
            {
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }
            else if(clsCardEntity.m_iOperateBlock==8)
            {
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag = clsDetailEntity.NewFlag;
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = clsDetailEntity.ChargeAmount/iRate;//金额
                clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo = clsDetailEntity.SavingNo;
            }

            return clsCardEntity;
        }

        //获取一个新的替换表号
        public override int GetNewMeterNo(frmSellDef frmSellDef)
        {
            int iIndex;
            // int.Parse throws if the user-id box holds no integer.
            iIndex = int.Parse(frmSellDef.txtUserId.Text.Trim());

            string[] strField={"*"};
            // This is the same group-filtered join as in CheckNewCard, this time ordered by U_Id,
            // to find the user's enabled account.
            string[] strTable={"UserInfo","Account","Price","AccountKind"};
            string[] strField2={"U_Id","AC_PriceId","P_AccKindId","AK_MeterId","U_Id","AC_Enabled"};
            string[] strValue1={"AC_UserId","P_Id","AK_Id","(24,25,46)",iIndex.ToString(),"1"};
            string[] strAndOr={"and","and","and","and","and",""};
            string[] strSymbols={"=","=","="," in ","=","="};

            string strOrder="order by U_Id";
            using(DbDataReader dr=m_clsDbOperate.GetRecord(strTable,strField,strField2,strSymbols,strValue1,strAndOr,strOrder))
            {
            // An existing enabled account in the group returns its own meter number. Returning
            // inside the using block still disposes the reader.
            if(dr.Read())
            {
                return (int)dr["AC_MeterNo"];
            }
            }

            //该用户以前没有换过表，给该用户安排一个替换表号
            Random ran = new Random();
            // Otherwise, Next(25) gives 0 to 24, so rMax is a multiple of 2000 from 0 to 48000;
            // for example, 7 gives 14000. rMax is passed to GetMaxValue as its third argument, and
            // the method returns the result plus one.
            int rMax = ran.Next(25)*2000;
            return (int)m_clsDbOperate.GetMaxValue("Account","AC_MeterNo",rMax) + 1;
        }

        //获取售电量数量
        public override double CardLeave(frmSellDef frmSellDef)
        {
            int iRate=1;
            int iPriceKindId;
            // This is the same P_EleRate lookup as GetCardEntity, and it falls back to 1 when no
            // Price row matches.
            iPriceKindId = PriceEntityCtr.NameToId(frmSellDef.cboPriceKind.Text.Trim());
            using(DbDataReader dr =this.m_clsDbOperate.GetRecord("Price","*","P_Id","=",iPriceKindId.ToString(),"order by P_Id"))
            {
            if(dr.Read())
            {
                iRate =int.Parse(dr["P_EleRate"].ToString().Trim());//电量倍率
            }
            }
            // The typed amount is divided by the rate without rounding: 250 at rate 10 gives 25,
            // the same division that GetCardEntity applies to ChargeAmount.
            double dCardLeave = double.Parse(frmSellDef.txtAmount.Text.Trim())/iRate;
            return dCardLeave;
        }

        //获取一个新的账户信息实体类
        public override AccountEntity GetAccountEntity(CardEntity clsCardEntity,int iAccKindId)
        {
            // The entity is filled in three passes: who owns the meter, the stored account row,
            // and then whatever the card reports for the kind's block.
            AccountEntity clsAccountEntity = new AccountEntity();
            int iBlock;
            // The block comes from the kind id, and int.Parse throws if the lookup returns
            // non-numeric text.
            iBlock = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iAccKindId.ToString(),"-1"));
            // The owner is the enabled account holding the card's meter number. When there is
            // none, UserId is -1, and the lookups below then search for user -1.
            using(DbDataReader dr=this.m_clsDbOperate.GetRecord("Account","AC_UserId","AC_MeterNo","=",clsCardEntity.m_iMeterNo.ToString(),"and AC_Enabled = 1"))
            {
            if(dr.Read())
            {
                clsAccountEntity.UserId = int.Parse(dr["AC_UserId"].ToString());
            }
            else
            {
                clsAccountEntity.UserId = -1;
            }
            }
            
            // This is the same join as SetFormView, keyed on the owner found above. Two lookups
            // with the same conditions read AC_Id into Id and P_Id into PriceId.
            string[] strTable ={"UserInfo","Account","Price"};
            string strField ="AC_Id";
            string[] strField1 ={"U_Id","AC_PriceId","P_AccKindId","U_Id","AC_Enabled"};
            string strField2 ="P_Id";
            string[] strValue ={"AC_UserId","P_Id",iAccKindId.ToString(),clsAccountEntity.UserId.ToString(),"1"};
            string[] strAndOr ={"and","and","and","and",""};
            string[] strSymbols ={"=","=","=","=","="};

            clsAccountEntity.Id =int.Parse(this.m_clsDbOperate.GetFieldValue(strTable,strField,strField1,strSymbols,strValue,strAndOr,"-1"));
            clsAccountEntity.PriceId =int.Parse(this.m_clsDbOperate.GetFieldValue(strTable,strField2,strField1,strSymbols,strValue,strAndOr,"-1"));
            clsAccountEntity.MeterNo = clsCardEntity.m_iMeterNo;

            // The stored balances are loaded first, so they remain the result whenever the card
            // has not returned its own figures.
            using(DbDataReader dr=this.m_clsDbOperate.GetRecord("Account","*","AC_Id","=",clsAccountEntity.Id.ToString(),"order by  AC_Id"))
            {
            if(dr.Read())
            {
                clsAccountEntity.LeaveAmount = double.Parse(dr["AC_LeaveAmount"].ToString()); //剩余金额
                clsAccountEntity.ChargeAmount = double.Parse(dr["AC_ChargeAmount"].ToString());//卡内余额
                clsAccountEntity.TotalAmount  = double.Parse(dr["AC_TotalAmount"].ToString());//总购电金额
                clsAccountEntity.OverflatAmount = double.Parse(dr["AC_OverflatAmount"].ToString());//透支金额
                
                // The (int) cast needs AC_Enabled to come back as an integer column. Any other
                // type throws InvalidCastException.
                clsAccountEntity.Enabled = (int)dr["AC_Enabled"];
                clsAccountEntity.MeterSn = dr["AC_MeterSn"].ToString().Trim();
                clsAccountEntity.StartCode = double.Parse(dr["AC_StartCode"].ToString());
            }
            }

            // For block n, the m_iReturnFlag of slot n becomes BrushFlag. With flag 1, the four
            // balances come from the card's read parameters and CardLeave is reset to 0. With any
            // other flag, the stored balances stay and CardLeave becomes the amount written to the
            // card, for example 50. A block outside 1 to 8 leaves BrushFlag and CardLeave at their
            // defaults.
            if(iBlock==1)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara1.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
		            clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount;	        
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==2)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara2.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
		            clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==3)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara3.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
		            clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==4)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara4.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
                    clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==5)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara5.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
		            clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==6)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara6.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
		            clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==7)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara7.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
		            clsAccountEntity.LeaveAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount;
                }
            }
            else if(iBlock==8)
            {
                clsAccountEntity.BrushFlag = clsCardEntity.m_clsMeterPara8.m_iReturnFlag;
                if(clsAccountEntity.BrushFlag==1)
                {
                    clsAccountEntity.LeaveAmount  = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount;
                    clsAccountEntity.ChargeAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount;
                    clsAccountEntity.TotalAmount  = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount;
                    clsAccountEntity.OverflatAmount = clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount;
                    clsAccountEntity.CardLeave = 0;
                }
                else
                {
                    clsAccountEntity.CardLeave = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount;
                }
            }
            return clsAccountEntity;
        }

        //////////////////////////////////////////////////////////////////////
        //设置读写卡管理界面
        public override void SetViewForm(frmCardDef frmCardDef)
        {
            // The base setup runs first, and the lines below then adjust the layout and the
            // card-kind list.
            base.SetViewForm(frmCardDef);

            // The date-time group is hidden, and the three buttons move up 50 pixels to take its
            // place.
            frmCardDef.grpDateTime.Visible=false;

            frmCardDef.btnWriteCard.Location = new Point(frmCardDef.btnWriteCard.Location.X,frmCardDef.btnWriteCard.Location.Y-50);
            frmCardDef.btnReadCard.Location = new Point(frmCardDef.btnReadCard.Location.X,frmCardDef.btnReadCard.Location.Y-50);
            frmCardDef.btnReturn.Location = new Point(frmCardDef.btnReturn.Location.X,frmCardDef.btnReturn.Location.Y-50);

            // The four entries are added in a fixed order. GetCardEntity maps indexes 0, 1, 2 and
            // 3 to card kinds 0, 2, 3 and 12, so reordering these lines changes which kind is
            // written.
            frmCardDef.cboCardKind.Items.Clear();
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
			frmCardDef.cboCardKind.Items.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
            
			// The first entry, the new card, is selected by default.
			if(frmCardDef.cboCardKind.Items .Count>0)
			{
				frmCardDef.cboCardKind.SelectedIndex=0;
			}	
		}
            //获取新卡片实体类
        public override CardEntity GetCardEntity(frmCardDef frmCardDef)
        {
            CardEntity clsCardEntity = new CardEntity();
            // The kind id comes from the name in txtAccountKind. Each parameter below is then read
            // by that id in a separate query, and int.Parse or double.Parse throws on non-numeric
            // results.
            int iIndex = AccountKindEntityCtr.NameToId(frmCardDef.txtAccountKind.Text.Trim());
            clsCardEntity.m_iOperateBlock = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_Block","AK_Id","=",iIndex.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_SysCode","AK_Id","=",iIndex.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dLimitAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_LimitAmount","AK_Id","=",iIndex.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStoredAmount = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_StoredAmount","AK_Id","=",iIndex.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dWeakPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_WeakPrompt","AK_Id","=",iIndex.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dStrongPrompt = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_StrongPrompt","AK_Id","=",iIndex.ToString(),"-1").Trim());
            clsCardEntity.m_clsSystemPara.m_dEleLevel = double.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_EleLevel","AK_Id","=",iIndex.ToString(),"-1").Trim());
            int iMeterNum;
            iMeterNum = int.Parse(this.m_clsDbOperate.GetFieldValue("AccountKind","AK_MeterNum","AK_Id","=",iIndex.ToString(),"-1").Trim());
            // The stored index is turned into a meter count: 2 becomes 400, and 5 or any value
            // outside 0 to 4 becomes 3200.
            switch(iMeterNum)
            {
                case 0:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 100;
                    break;
                case 1:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 200;
                    break;
                case 2:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 400;
                    break;
                case 3:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 800;
                    break;
                case 4:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 1600;
                    break;
                default:
                    clsCardEntity.m_clsSystemPara.m_iMeterNum = 3200;
                    break;
            }
            // The meter kind is set to 1, the same value that UpdateCardEntity assigns.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
            // The combo index becomes a card kind. With nothing selected, SelectedIndex is -1 and
            // the kind becomes -1. m_iMeterNo is not set by this method.
            switch(frmCardDef.cboCardKind.SelectedIndex)
            {
                case 0:
                    clsCardEntity.m_iCardKind = 0;//新卡
                    break;
                case 1:
                    clsCardEntity.m_iCardKind = 2;//设置卡
                    break;
                case 2:
                    clsCardEntity.m_iCardKind = 3;//清零卡
                    break;
                case 3:
                    clsCardEntity.m_iCardKind = 12;//查询卡
                    break;
                default:
                    clsCardEntity.m_iCardKind = -1;//未知卡
                    break;
            }
            return clsCardEntity;
        }
        //填充字段
        public override void FillView(frmCardDef frmCardDef,CardEntity clsCardEntity)
        {
            // The list is cleared first, so only the current card's rows are shown.
            frmCardDef.lstvCardInfo.Items.Clear();

            // Kinds 0 and 1 show only the card-kind row.
            if(clsCardEntity.m_iCardKind==0)
            {
                ListViewItem clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","NewCard").Trim());
            }
            else if(clsCardEntity.m_iCardKind==1)
            {
                ListViewItem clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UserCard").Trim());
            }
            else if(clsCardEntity.m_iCardKind==2)
            {
                // A set card lists the system code padded to four digits (81 shows as "0081"), the
                // four amounts with the Units4 unit, the meter count and the block.
                ListViewItem clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","SetCard").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StoredAmount").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStoredAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StrongPrompt").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_MeterNum").Trim());
                // Calling ToString("F0") on an int gives plain digits, so a count of 800 shows as
                // "800".
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iMeterNum.ToString("F0"));
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_Block").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_iOperateBlock.ToString());
            }
            else if(clsCardEntity.m_iCardKind==3)
            {
                // A clear card shows its kind and its system code.
                ListViewItem clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","ClearCard").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
            }
            else if(clsCardEntity.m_iCardKind==12)
            {
                // A query card shows its code and the name of m_iQueryFlag. Only when that flag is
                // non-zero does it also list the meter number, the limits and the balances read
                // into m_clsOtherPara.
                ListViewItem clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","QueryCard").Trim());
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_SysCode").Trim());
                clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString("D4"));
                clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_BrushFlag").Trim());
                clsItem.SubItems.Add(AccountEntityCtr.BrushFlagToName(clsCardEntity.m_clsOtherPara.m_iQueryFlag));
                if(clsCardEntity.m_clsOtherPara.m_iQueryFlag!=0)
                {
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_MeterNo").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_iMeterNo.ToString("D6"));
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_LimitAmount").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dLimitAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_WeakPrompt").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dWeakPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("AccountKind","AK_StrongPrompt").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsSystemPara.m_dStrongPrompt.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_SavingNo").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo.ToString());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_ChargeAmount").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_LeaveAmount").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                    clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("Account","AC_OverflatAmount").Trim());
                    clsItem.SubItems.Add(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount.ToString("F0")+m_clsIniFile.ReadFile("Units","Units4").Trim());
                }
            }
            else
            {
                // Any other card kind is shown with the unknown-card label.
                ListViewItem clsItem = frmCardDef.lstvCardInfo.Items.Add(m_clsIniFile.ReadFile("CardKind","CardKind").Trim());
                clsItem.SubItems.Add(m_clsIniFile.ReadFile("CardKind","UnknowCard").Trim());
            }
        }
        //更新相关字段
        public override void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
        {
            // Only the meter kind is reset to 1, the same value GetCardEntity sets, and the form
            // is not read.
            clsCardEntity.m_clsSystemPara.m_iMeterKind = 1;
        }
        //获取计量单位
        public override string GetUnits()
        {
            // This is the same Units4 entry that labels every money field in this class.
            return m_clsIniFile.ReadFile("Units","Units4").Trim();
        }
        //格式化金额
        public override string FormatAmount(double dValue)
        {
            // Amounts are formatted as whole numbers, so 12.6 becomes "13", which matches the F0
            // rounding used elsewhere here.
            return dValue.ToString("F0");
        }
    }
}
