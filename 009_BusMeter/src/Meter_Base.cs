/*
 * Meter_Base is the abstract base for meter types: it opens the resource ini file and a database
 * handle on construction, and gives the price, account, sale, query and card-definition forms
 * their default look and checks. Subclasses must supply the abstract checks, entity builders,
 * units and amount formatting. The virtual members hold defaults that a meter type can override,
 * such as hiding controls, returning 0 or true, or leaving a card entity unchanged. A subclass can
 * use CheckBit in its key checks to limit digits after a decimal separator. GetCardKindString
 * reads display names for card kind codes from the ini "CardKind" section.
 */
using System;
using Brametia.DBServer;
using Brametia.Files;
using System.Drawing;
using App.View;
using Bus.Entity;
using Bus.Public;
using System.Windows.Forms;

namespace Bus.Meter
{
	/// <summary>
	/// 表具库抽象类
	/// </summary>
	public abstract class Meter_Base
	{
		#region ==== 变量定义 ====
		/// <summary>
		/// 数据库操作对象
		/// </summary>
		protected DbOperate m_clsDbOperate;
		/// <summary>
		/// 文件操作类
		/// </summary>
		protected IniFile m_clsIniFile;
		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		public Meter_Base()
		{
			//实例化ini文件操作类
			m_clsIniFile = new IniFile( FileOperate.GetApplicationDir() + FileOper.ResFileName);
			// The ini file path is the application directory joined with FileOper.ResFileName, and
			// the database handle comes from ServerFactory.CreateB for DBOper.Server; both are
			// ready before any subclass constructor body runs.
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
		}

		/// <summary>
		/// 设置价格表窗体中显示的标签
		/// </summary>
		/// <param name="frmPriceDef"></param>
		public abstract void SetViewForm(frmPriceDef frmPriceDef);

		/// <summary>
		/// 检查价格定义窗体中的必输项
		/// </summary>
		/// <param name="frmPriceDef"></param>
		/// <returns>返回true，表示全部输入完毕</returns>
		public abstract bool CheckText(frmPriceDef frmPriceDef);

		/// <summary>
		/// 格式化一个价格表实体
		/// </summary>
		/// <param name="clsAccountKind"></param>
		public abstract void FormatEntity(ref PriceEntity clsAccountKind);

		#region 检查文本框输入
		/// <summary>
		/// 检查文本框是否按要求输入内容
		/// </summary>
		/// <param name="frmAccountDef"></param>
		/// <param name="txtTextBox"></param>
		/// <returns></returns>
		public abstract bool CheckInputKey(frmPriceDef frmAccountDef, TextBox txtTextBox);

		/// <summary>
		/// 检查是否输入的小数点后的位数要求
		/// </summary>
		/// <param name="txtTextBox"></param>
		/// <param name="iLength"></param>
		/// <returns>返回真，表示小数点后长度超出最大长度</returns>
		protected bool CheckBit(TextBox txtTextBox, int iLength)
		{
			// Both separators are looked for because a decimal part may be typed with either '.'
			// or ','.
			int iPointIndex = txtTextBox.Text.IndexOf('.');
			int iDouhaoIndex = txtTextBox.Text.IndexOf(',');

			// The text from the separator to the end, separator included, is compared with
			// iLength, so iLength counts the separator plus the digits after it.
			string sBitstring="";
			// If there is no comma and the point is missing or is the first character, the text is
			// treated as within the limit.
			if ((iPointIndex<=0)&&(iDouhaoIndex<0))
				return false;
			else
			{
				// A point with no comma takes this branch; when a comma is present, the comma
				// branch below is used even if there is also a point.
				if ((iPointIndex>=0)&&(iDouhaoIndex<0))
				{
					// Example: "12.345" with iLength 3 gives ".345", length 4 > 3, so true;
					// "12.34" gives ".34", length 3, so false.
					sBitstring = txtTextBox.Text.Substring(iPointIndex); 
					if (sBitstring.Length >iLength)
						return true;
					else
						return false;
				}
				else
				{
					// Same rule as above, counted from the first comma: "5,1" with iLength 2 gives
					// ",1", length 2, so false.
					sBitstring = txtTextBox.Text.Substring(iDouhaoIndex); 
					if (sBitstring.Length >iLength)
						return true;
					else
						return false;
				}
			}
		}
		#endregion

		#region 账户管理
		/// <summary>
		/// 账户定义时实现的检查方法
		/// </summary>
		/// <param name="frmAccountDef"></param>
		/// <returns></returns>
		public abstract bool CheckText(frmAccountDef frmAccountDef);

		/// <summary>
		/// 检查账户定义窗体中的文本框是否按要求输入内容
		/// </summary>
		/// <param name="frmAccountDef"></param>
		/// <param name="txtTextBox"></param>
		/// <returns></returns>
		public abstract bool CheckInputKey(frmAccountDef frmAccountDef, TextBox txtTextBox);

		/// <summary>
		/// 设置账户管理界面
		/// </summary>
		/// <param name="frmAccountMgt"></param>
		public virtual void SetViewForm(frmAccountMgt frmAccountMgt)
		{
		    // By default the account management form has no read-card button; a meter type that
		    // reads cards can override this to show it.
		    frmAccountMgt.btnReadCard.Visible = false;
		}

		/// <summary>
		/// 根据不通表具的设置当先账户定义页面的显示
		/// </summary>
		/// <param name="frmAccountDef"></param>
		public virtual void SetViewForm(frmAccountDef frmAccountDef)
		{
			// Only the Y positions change (label at 278, box at 298); each control keeps its X.
			// The system code and password pairs share the same rows.
			frmAccountDef.lblSysCode.Location = new Point(frmAccountDef.lblSysCode.Location.X,278);
			frmAccountDef.txtSysCode.Location = new Point(frmAccountDef.txtSysCode.Location.X,298);
			frmAccountDef.lblSysPsw.Location = new Point(frmAccountDef.lblSysPsw.Location.X,278);
			frmAccountDef.txtSysPsw.Location = new Point(frmAccountDef.txtSysPsw.Location.X,298);
			// Every property below is set explicitly, so the resulting layout does not depend on
			// what an earlier setup call left on the same form.
			frmAccountDef.lblLimitAmount.Visible = true;
			frmAccountDef.lblLimitAmountUnits.Visible=true;
			frmAccountDef.txtLimitAmount.Visible=true;
			frmAccountDef.lblOverFlat.Visible=true;
			frmAccountDef.lblOverFlatUnits.Visible=true;
			frmAccountDef.txtOverFlat.Visible=true;
			frmAccountDef.lblStoredAmount.Visible=true;
			frmAccountDef.lblStoredAmountUnits.Visible=true;
			frmAccountDef.txtStoredAmount.Visible=true;
			frmAccountDef.lblWeakPrompt.Visible=true;
			frmAccountDef.lblWeakPromptUnits.Visible=true;
			frmAccountDef.txtWeakPrompt.Visible=true;
			frmAccountDef.lblStrongPrompt.Visible=true;
			frmAccountDef.lblStrongPromptUnits.Visible=true;
			frmAccountDef.txtStrongPrompt.Visible=true;
			frmAccountDef.lblEleLevel.Visible=true;
			frmAccountDef.txtEleLevel.Visible=true;
			frmAccountDef.lblEleLevelUnits.Visible=true;
			frmAccountDef.lblSysCode.Visible=true;
			frmAccountDef.txtSysCode.Visible=true;
			frmAccountDef.txtSysPsw.Visible=true;
			frmAccountDef.lblSysPsw.Visible=true;

			// PasswordChar '\0' makes each box show plain text, undoing any masking set earlier on
			// this form.
			frmAccountDef.txtWeakPrompt.Enabled = true;
			frmAccountDef.txtWeakPrompt.PasswordChar = '\0';
			frmAccountDef.txtLimitAmount.Enabled = true;
			frmAccountDef.txtLimitAmount.PasswordChar = '\0';
			frmAccountDef.txtStrongPrompt.Enabled = true;
			frmAccountDef.txtStrongPrompt.PasswordChar = '\0';
			frmAccountDef.txtStoredAmount.Enabled = true;
			frmAccountDef.txtStoredAmount.PasswordChar = '\0';
			frmAccountDef.txtOverFlat.Enabled = true;
			frmAccountDef.txtOverFlat.PasswordChar = '\0';
			frmAccountDef.txtEleLevel.Enabled= true;
			frmAccountDef.txtEleLevel.PasswordChar = '\0';
			frmAccountDef.txtSysCode.Enabled = true;
			frmAccountDef.txtSysCode.PasswordChar = '\0';
			frmAccountDef.txtSysPsw.Enabled = true;
			frmAccountDef.txtSysPsw.PasswordChar = '\0';

			// The serial port selector is hidden by default.
			frmAccountDef.cboSerialPort.Visible = false;
			frmAccountDef.lblSerialPort.Visible = false;
		}

		/// <summary>
		/// 格式化账户定义实体
		/// </summary>
		/// <param name="clsAccountKind"></param>
		public abstract void FormatEntity(ref AccountKindEntity clsAccountKind);

		/// <summary>
		/// 根据卡实体获得账户实体
		/// </summary>
		/// <param name="clsCardEntity"></param>
		/// <param name="iAccKindId"></param>
		/// <returns></returns>
		public abstract AccountEntity GetAccountEntity(CardEntity clsCardEntity, int iAccKindId);
		#endregion

		#region 售卡管理

		/// <summary>
		/// 购气/退气确认后对售气窗体进行初始化处理
		/// </summary>
		/// <param name="frmSellDef"></param>
		public virtual void SetFormView(frmSellDef frmSellDef)
		{
			// Dates, device, machine and balance controls are hidden for a meter type that does
			// not override this method.
			frmSellDef.dtpBeginDate.Visible = false;
			frmSellDef.lblBeginDate.Visible=false;
			frmSellDef.lblEndDate.Visible=false;
			frmSellDef.dtpEndDate.Visible=false;
		    frmSellDef.lblDeviceNo.Visible=false;
		    frmSellDef.lblDeviceAddress.Visible=false;
			frmSellDef.lblMachineName.Visible=false;
			frmSellDef.cboMachineName.Visible=false;
			frmSellDef.txtDeviceNo.Visible=false;
			// The hidden device number and address boxes are set to "0" so they hold a value and
			// not empty or earlier text.
			frmSellDef.txtDeviceNo.Text = "0";
			frmSellDef.txtDeviceAddress.Visible=false;
			frmSellDef.txtDeviceAddress.Text="0";
			frmSellDef.lblLastBalance.Visible=false;
			frmSellDef.lblBalance.Visible=false;
		    frmSellDef.txtLastBalance.Visible=false;
		    frmSellDef.txtBalance.Visible=false;
		    // SelectedIndex -1 clears the machine selection.
		    frmSellDef.cboMachineName.SelectedIndex = -1;
		}

		/// <summary>
		/// 获得当前表号
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public abstract int GetNewMeterNo(frmSellDef frmSellDef);

		/// <summary>
		/// 检查当前表号是否已存在
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public abstract bool CheckNewCard(frmSellDef frmSellDef, CardEntity clsCardEntity);

		/// <summary>
		/// 检查售买卡与退卡窗口中的文本是否输入完全
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public abstract bool CheckText(frmSellDef frmSellDef);

		/// <summary>
		/// 获得写入气表卡的实体
		/// </summary>
		/// <returns></returns>
		public abstract CardEntity GetCardEntity(frmSellDef frmSellDef, DetailEntity clsDetailEntity, int iMeterNo);

		/// <summary>
		/// 更新卡实体
		/// </summary>
		/// <param name="clsCardEntity"></param>
		public virtual void UpdateCardEntity(ref CardEntity clsCardEntity)
		{			
		}

		/// <summary>
		/// 获得卡剩余金量
		/// </summary>
		/// <returns></returns>
		public abstract double CardLeave(frmSellDef frmSellDef);

		/// <summary>
		///  获得设备号
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public virtual int GetDeviceAddress(frmSellDef frmSellDef)
		{
			// The default device address is 0, matching the "0" put into the hidden address box in
			// SetFormView.
			return 0;
		}

		/// <summary>
		/// 销户方法
		/// </summary>
		/// <param name="frmSellDef"></param>
		/// <returns></returns>
		public virtual bool DestroyUser(frmSellDef frmSellDef)
		{
			// By default closing a user account needs no meter-specific step and reports success.
			return true;
		}

		/// <summary>
		/// 计算购气金额
		/// </summary>
		/// <param name="dSquare">平方米数</param>
		/// <param name="dAmount">气量</param>
		/// <param name="dPrice">气价</param>
		/// <returns></returns>
		public virtual double GetMoney(double dSquare, double dAmount, double dPrice)
		{
			// The base price ignores dSquare: for example, an amount of 10 at a price of 2.5 gives
			// 25. Area-based meter types can override this.
			return dAmount*dPrice;
		}
		#endregion

		#region 查询管理
		/// <summary>
		/// 按不同表具设置不同的查询管理界面
		/// </summary>
		/// <param name="frmQueryMgt"></param>
		public virtual void SetViewForm(frmQueryMgt frmQueryMgt)
		{
			// The user-amount and query buttons are hidden unless a meter type overrides this
			// method.
			frmQueryMgt.btnUserAmount.Visible = false;
		    frmQueryMgt.btnNoQuery.Visible = false;
		}
		#endregion

		#region 气表卡定义
		/// <summary>
		/// 按不同气表卡类型设置对应的气表卡定义界面
		/// </summary>
		/// <param name="frmCardDef"></param>
		public virtual void SetViewForm(frmCardDef frmCardDef)
		{
			// The date/time group is shown; the update group and the price kind, meter number,
			// device number and check count controls are hidden.
			frmCardDef.grpDateTime.Visible = true;

			frmCardDef.grpUpdate.Visible = false;
			frmCardDef.lblPriceKind.Visible = false;
			frmCardDef.cboPriceKind.Visible = false;
			frmCardDef.lblMeterNum.Visible = false;
			frmCardDef.cboMeterNum.Visible= false;
			frmCardDef.lblDeviceNo.Visible = false;
			frmCardDef.txtDeviceNo.Visible = false;
			frmCardDef.lblCheckCount.Visible = false;
			frmCardDef.nudCheckCount.Visible = false;
		}

		/// <summary>
		/// 检查跟不同表具相对应的必输项
		/// </summary>
		/// <param name="frmCardDef"></param>
		/// <returns></returns>
		public virtual bool CheckText(frmCardDef frmCardDef)
		{
			// With no meter-specific required fields, the card definition check passes.
			return true;
		}

		/// <summary>
		/// 获取气表卡实体
		/// </summary>
		/// <param name="frmCardDef"></param>
		/// <returns></returns>
		public virtual CardEntity GetCardEntity(frmCardDef frmCardDef)
		{
			// The default card entity is a new CardEntity with no fields filled from the form.
			return new CardEntity();
		}

		/// <summary>
		/// 根据不同气表卡类型显示气表卡实体
		/// </summary>
		/// <param name="frmCardDef"></param>
		/// <param name="clsCardEntity"></param>
		public virtual void FillView(frmCardDef frmCardDef, CardEntity clsCardEntity)
		{
		}

		/// <summary>
		/// 根据页面更新实体
		/// </summary>
		/// <param name="frmCardDef"></param>
		/// <param name="clsCardEntity"></param>
		public virtual void UpdateCardEntity(frmCardDef frmCardDef, ref CardEntity clsCardEntity)
		{
		}

		/// <summary>
		/// 获取子表号
		/// </summary>
		/// <returns></returns>
		public virtual int GetSubMeterNo()
		{
			// 0 is returned when a meter type has no sub meter numbers.
			return 0;
		}
		
		#endregion

		#region 公用的
		/// <summary>
		/// 获取气表单位 
		/// </summary>
		/// <returns></returns>
		public abstract string GetUnits();

		/// <summary>
		/// 根据不同类型表具进行格式化输出
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public abstract string FormatAmount(double dValue);

		/// <summary>
		/// 返回卡类型
		/// </summary>
		/// <param name="iCardKind"></param>
		/// <returns></returns>
		public virtual string GetCardKindString(int iCardKind)
		{
			//卡的类型
			switch(iCardKind)
			{
				// Each kind code from -1 to 13 maps to one key in the "CardKind" ini section; Trim
				// drops spaces around the stored text. Example: code 3 reads key "ClearCard".
				case -1: 
					return m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim();
				case 0: 
					return m_clsIniFile.ReadFile("CardKind", "NewCard").Trim();
				case 1: 
					return m_clsIniFile.ReadFile("CardKind", "UserCard").Trim();
				case 2: 
					return m_clsIniFile.ReadFile("CardKind", "SetCard").Trim();
				case 3: 
					return m_clsIniFile.ReadFile("CardKind", "ClearCard").Trim();
				case 4: 
					return m_clsIniFile.ReadFile("CardKind", "CheckCard").Trim();
				case 5: 
					return m_clsIniFile.ReadFile("CardKind", "StatusCard").Trim();
				case 6: 
					return m_clsIniFile.ReadFile("CardKind", "ValueCard").Trim();
				case 7: 
					return m_clsIniFile.ReadFile("CardKind", "TimeCard").Trim();
				case 8: 
					return m_clsIniFile.ReadFile("CardKind", "CountCard").Trim();
				case 9: 
					return m_clsIniFile.ReadFile("CardKind", "DemoCard").Trim();
				case 10: 
					return m_clsIniFile.ReadFile("CardKind", "ClearingCard").Trim();
				case 11: 
					return m_clsIniFile.ReadFile("CardKind", "ChangeCard").Trim();
				case 12: 
					return m_clsIniFile.ReadFile("CardKind", "QueryCard").Trim();
				case 13: 
					return m_clsIniFile.ReadFile("CardKind", "ExitCard").Trim();
				default:
					// Any code outside -1 to 13 gets the same unknown-card text as -1.
					return m_clsIniFile.ReadFile("CardKind", "UnknowCard").Trim();
			}
		}
		#endregion
	}
}
