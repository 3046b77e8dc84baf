/*
 * Handles closing out one customer's account kind. InitFormView loads the customer's details and
 * enabled account kinds into the shared sell form. Changing the selected kind reruns SetFormView,
 * which picks the price plan, the meter class and the visible inputs. On the write button, the
 * code validates the refund against past charges and asks the meter class to destroy the user. It
 * then writes the account, detail, operator and optionally customer rows inside one transaction,
 * followed by a differential backup when running as server.
 */
using System;
using System.Windows.Forms;

using App.View;
using DBOper = Bus.Public.DBOper;

using Bus.Entity;
using Bus.Meter;

namespace App.Controller
{
	/// <summary>
	/// 销户
	/// </summary>
	public sealed class UserDestroyedCtr : SellDefCtr
	{
		/// <summary>
		/// Adapts the shared sell form for account closing, then fills the customer fields and the
		/// account-kind list from the database, so the customer id must be set before this runs.
		/// </summary>
		protected override void InitFormView()
		{
			// 表单标题
			base.InitFormView();
			// Every caption is read from the frmSellDef section of the ini file, so the amount and
			// money boxes are relabelled as refund quantity and refund money.
			m_frmSellDef.lblTitle.Text = m_clsIniFile.ReadFile("frmSellDef", "frmUserDestroyed");
			m_frmSellDef.lblAmount.Text = m_clsIniFile.ReadFile("frmSellDef", "lblReturnAmount").Trim();
			m_frmSellDef.lblMoney.Text = m_clsIniFile.ReadFile("frmSellDef", "lblReturnMoney").Trim();
			m_frmSellDef.btnWrite.Text = m_clsIniFile.ReadFile("frmSellDef", "btnOk").Trim();

			// 隐藏读取余额按钮
			m_frmSellDef.btnRead.Visible = false;

			// 禁用写卡按钮
			m_frmSellDef.btnWrite.Enabled = false;

			// 隐藏打印按钮
			m_frmSellDef.btnPrint.Visible = false;

			// 禁用价格方案下拉列表框
			m_frmSellDef.cboPriceKind.Enabled = false;

			// 隐藏模拟计算选项
			m_frmSellDef.chkNoCharge.Visible = false;

			// 隐藏新表编号
			m_frmSellDef.lblNewMeterSn.Visible = false;
			m_frmSellDef.txtNewMeterSn.Visible = false;

			// 禁用表编号
			m_frmSellDef.txtMeterSn.Enabled = false;

			// 调整按钮的位置
			m_frmSellDef.btnReturn.Location = new System.Drawing.Point(m_frmSellDef.btnReturn.Location.X - 80, m_frmSellDef.btnReturn.Location.Y);
			m_frmSellDef.btnWrite.Location = new System.Drawing.Point(m_frmSellDef.btnWrite.Location.X - 80, m_frmSellDef.btnWrite.Location.Y);

			// 用户基本信息
			int iAreaId = -1;
			// Reads the customer row by U_Id; if no row is found, the text boxes stay as they were
			// and iAreaId keeps -1, which is still passed to IdToName.
			using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("UserInfo", "*",
				"U_Id", "=", m_iUserId.ToString(), "order by U_Id"))
			{
				// 若读到记录
				if (clsDbDataReader.Read())
				{
					// 在窗体上显示用户基本信息
					m_frmSellDef.txtPhone.Text = clsDbDataReader["U_Phone"].ToString().Trim();
					m_frmSellDef.txtName.Text = clsDbDataReader["U_Name"].ToString().Trim();
					// The id is zero-padded to eight digits, e.g. 123 becomes "00000123";
					// CheckText later converts it back with Convert.ToInt32.
					m_frmSellDef.txtUserId.Text = ((int)clsDbDataReader["U_Id"]).ToString("D8").Trim();
					m_frmSellDef.txtAddress.Text = clsDbDataReader["U_Address"].ToString().Trim();
					iAreaId = int.Parse(clsDbDataReader["U_AreaId"].ToString().Trim());
				}
			}
			m_frmSellDef.txtArea.Text = AreaEntityCtr.IdToName(iAreaId).Trim();

			// 账户类别
			using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(
				new string[] { "UserInfo", "Account", "Price", "AccountKind" },
				new string[] { "*" },
				new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
				new string[] { "=", "=", "=", "=", "=" },
				new string[] { "AC_UserId", "P_Id", "AK_Id", m_iUserId.ToString(), "1" },
				new string[] { "and", "and", "and", "and", "" },
				"order by AK_Id"))
			{
				// Adds one name per row returned by the joined query over the customer's enabled
				// accounts, so the list holds only kinds the customer actually has an enabled
				// account for.
				while (clsDbDataReader.Read())
				{
					m_frmSellDef.cboAccountKind.Items.Add(clsDbDataReader["AK_Name"].ToString().Trim());
				}
			}
			// Selects the first kind only when at least one exists, leaving SelectedIndex at -1
			// for a customer with no enabled accounts.
			if (m_frmSellDef.cboAccountKind.Items.Count > 0)
			{
				m_frmSellDef.cboAccountKind.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Refreshes the form for the selected account kind: price plan, write-button state,
		/// meter-specific layout and the refund input controls.
		/// </summary>
		protected override void SetFormView()
		{
			// With nothing selected (for example a customer without enabled accounts) there is no
			// kind to resolve, so nothing is changed.
			if (m_frmSellDef.cboAccountKind.SelectedIndex == -1)
			{
				return;
			}

			// 清空价格方案下拉列表框
			m_frmSellDef.cboPriceKind.Items.Clear();

			// 账户类别编号
			int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

			// 价格方案
			using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(
				new string[] { "UserInfo", "Account", "Price" },
				new string[] { "*" },
				new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
				new string[] { "=", "=", "=", "=", "=" },
				new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), m_iUserId.ToString(), "1" },
				new string[] { "and", "and", "and", "and", "" },
				"order by P_Id"))
			{
				// 若读到记录
				if (clsDbDataReader.Read())
				{
					// Only the first price plan row is read, so the price list holds at most one
					// entry and it is selected immediately.
					m_frmSellDef.cboPriceKind.Items.Add(clsDbDataReader["P_Name"].ToString().Trim());
					m_frmSellDef.cboPriceKind.SelectedIndex = 0;
				}
			}

			// 用户账户
			iAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());
			// Repeats the same filter to decide whether an enabled account of this kind still
			// exists; the result drives only the write button.
			using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(
				new string[] { "UserInfo", "Account", "Price" },
				new string[] { "*" },
				new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "U_Id", "AC_Enabled" },
				new string[] { "=", "=", "=", "=", "=" },
				new string[] { "AC_UserId", "P_Id", iAccountKindId.ToString(), m_iUserId.ToString(), "1" },
				new string[] { "and", "and", "and", "and", "" },
				"order by U_Id"))
			{
				// 根据是否有剩余的账户来设置“有关数据”按钮是否可用
				if (clsDbDataReader.Read())
				{
					m_frmSellDef.btnWrite.Enabled = true;
				}
				else
				{
					m_frmSellDef.btnWrite.Enabled = false;
				}
			}

			// 根据账户类别来设置有关项目
			int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId",
				"AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			// The meter class is chosen from the kind's AK_MeterId and adjusts the form for that
			// meter type; the same lookup is repeated in GetDetailEntity and btnWrite_Click.
			Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
			clsMeter.SetFormView(m_frmSellDef);

			// 启用数据录入控件
			m_frmSellDef.txtAmount.Enabled = true;
			// Refunds are typed directly as quantity and money, so the text inputs are enabled and
			// the dropdown and date controls are hidden.
			m_frmSellDef.txtMoney.Enabled = true;

			// 使用输入框来录入数据，并隐藏其他控件
			m_frmSellDef.cboAmount.Visible = false;
			m_frmSellDef.txtAmount.Visible = true;
			m_frmSellDef.dtpBeginDate.Visible = false;
			m_frmSellDef.dtpEndDate.Visible = false;
			m_frmSellDef.lblBeginDate.Visible = false;
			m_frmSellDef.lblEndDate.Visible = false;

			// 调用基类方法
			base.SetFormView();

			// 隐藏表上余额控件
			m_frmSellDef.lblLastBalance.Visible = false;
			m_frmSellDef.lblBalance.Visible = false;
			m_frmSellDef.txtLastBalance.Visible = false;
			m_frmSellDef.txtBalance.Visible = false;
		}

		/// <summary>
		/// Adds a refund limit to the base checks: the refund money cannot exceed the sum of
		/// D_ChargeMoney over this customer's detail rows of kinds 13 and 14 for the selected
		/// account kind.
		/// </summary>
		protected override bool CheckText()
		{
			// 调用基类方法
			if (!base.CheckText())
			{
				return false;
			}

			// 用户编号
			int iUserId = Convert.ToInt32(m_frmSellDef.txtUserId.Text.Trim());

			// 账户类别编号
			int iAccountKindId = AccountKindEntityCtr.NameToId(m_frmSellDef.cboAccountKind.Text.Trim());

			// 充值金额
			double dChargeMoney = 0;
			// The sum is grouped by U_Id, so when there are no matching detail rows, no row comes
			// back and dChargeMoney stays 0.
			using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(
				new string[] { "UserInfo", "Account", "Price", "AccountKind", "Detail" },
				new string[] { "Sum(D_ChargeMoney) As SumChargeMoney"},
				new string[] { "U_Id", "AC_PriceId", "P_AccKindId", "AC_Id", "D_KindId", "AK_Id", "U_Id", "AC_Enabled" },
				new string[] { "=", "=", "=", "=", "in", "=", "=", "=" },
				new string[] { "AC_UserId", "P_Id", "AK_Id", "D_AccountId", "(13, 14)", iAccountKindId.ToString(), iUserId.ToString(), "1" },
				new string[] { "and", "and", "and", "and", "and", "and", "and", "" },
				"group by U_Id"))
			{
				if (clsDbDataReader.Read())
				{
					dChargeMoney = Convert.ToDouble(clsDbDataReader["SumChargeMoney"].ToString());
				}
			}
			// For example, past charges of 100 and 50 give 150, so a refund of 160 shows Message32
			// and is refused, while 150 passes.
			if (Convert.ToDouble(m_frmSellDef.txtMoney.Text.Trim()) > dChargeMoney)
			{
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message32").Trim(), "",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		/// <summary>
		/// 取得用户账户实体
		/// </summary>
		/// <returns></returns>
		private AccountEntity GetAccountEntity()
		{
			// Builds the account record used for the update: id, customer and price plan identify
			// the enabled account, and every counter, amount and flag is reset, with Enabled set
			// to 0 and the dates set to now.
			AccountEntity entity = new AccountEntity();

			// 用户价格方案
			int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());

			// 用户账户编号
			string sFieldAC_Id = "AC_Id";
			string sFieldAC_MeterNo = "AC_MeterNo";
			entity.Id = Convert.ToInt32(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
				sFieldAC_Id, new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
				new string[] { "=", "=", "=" },
				new string[] { m_iUserId.ToString(), iPriceId.ToString(), "1" },
				new string[] { "and", "and", "" }, "-1").Trim());

			// 用户编号
			entity.UserId = m_iUserId;

			// 用户价格方案
			entity.PriceId = iPriceId;

			// 用户表计序号
			entity.MeterNo = Convert.ToInt32(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
				sFieldAC_MeterNo, new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
				new string[] { "=", "=", "=" },
				new string[] { m_iUserId.ToString(), iPriceId.ToString(), "1" },
				new string[] { "and", "and", "" }, "-1").Trim());

			// 下位机接他传送控制表上阀门状态
			entity.MotStatus = 0;

			// 用户表计超表自动关阀值
			entity.OverFlat = 0;

			// 透支电量
			entity.Electric = 0;

			// 用户标志
			entity.UserFlag = 0;

			// 上次用户已充金额
			entity.ChargeAmount = 0;

			// 用户本次购气量（记录用户总共所购的气量）
			entity.TotalAmount = 0;

			// 剩余用气量（本次购气量-上次用户已充金额+累计剩余量）
			entity.LeaveAmount = 0;

			// 表计通讯中断后阀门的开关状态（下位机判断用户表开关阀状态是否与其相符）
			entity.StallStatus = 0;

			// 磁干扰(防拔) 0：正常，1：异常，Core原为Boolean
			entity.MagneticStatus = 0;

			// 磁干扰(防拔) 累计
			entity.MagneticCount = 0;

			// 低电压，0：正常，1：异常
			entity.LowTensionCount = 0;

			// 表计底行起始数值(小数部分)
			entity.DecimalBit = 0;

			// 崂山智能表，刷卡标志，刷一次卡加1，采数据上传
			entity.BrushFlag = 0;

			// 卡内剩余金额
			entity.CardLeave = 0;

			// 表计开户日期
			entity.OpenDate = DateTime.Now;

			// 计费开始日期
			entity.BeginDate = DateTime.Now;

			// 计费结束日期
			entity.EndDate = DateTime.Now;

			// 用于崂山智能燃气表上，插卡日期
			entity.BrushDate = DateTime.Now;

			// 表的存储序号
			entity.SavingNo = 0;

			// 远传表卡片序号
			entity.UpdateNo = 0;

			// 超透支量
			entity.OverflatAmount = 0;

			// 总量(累计用气量）
			entity.TotalUserTon = 0;

			// 表码(累计用气量）
			entity.MeterCode = 0;

			// 最后一次采集日期(可用来判断客户有无在规定时间内采集数据，针对远传控制表)
			entity.LastSaveDate = DateTime.Now;

			// 剩余气量（可用来判断客户是否用气过量,针对远传控制表）
			entity.UserAmount = 0;

			// 买气价格1
			entity.UserAmount1 = 0;

			// 买气价格2
			entity.UserAmount2 = 0;

			// 买气价格3
			entity.UserAmount3 = 0;

			// 买气价格4
			entity.UserAmount4 = 0;

			// 买气价格5
			entity.UserAmount5 = 0;

			// 买气价格6
			entity.UserAmount6 = 0;

			// 买气价格7
			entity.UserAmount7 = 0;

			// 买气价格8
			entity.UserAmount8 = 0;

			// 买气价格9
			entity.UserAmount9 = 0;

			// 买气价格10
			entity.UserAmount10 = 0;

			// 买气价格11
			entity.UserAmount11 = 0;

			// 买气价格12
			entity.UserAmount12 = 0;

			// 设备号
			entity.DeviceNo = 0;

			// 设备地址
			entity.DeviceAddress = 0;

			// 机器号
			entity.MachineId = 0;

			// 其它标志
			entity.OtherFlag = 0;

			// 电池状态
			entity.EleLevel = 0;

			// 是否设置控制表
			entity.SetFlag = 0;

			// 启用标志
			entity.Enabled = 0;

			// 远传气表初始码
			entity.StartCode = 0;

			return entity;
		}

		/// <summary>
		/// Builds the ledger row for the closing, with the refund stored as negative charge values
		/// and the fee parts priced by the selected meter class.
		/// </summary>
		protected override DetailEntity GetDetailEntity()
		{
			DetailEntity entity = new DetailEntity();

			// 用户价格方案
			int iPriceId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());

			// 用户账户编号
			string sFieldAC_Id = "AC_Id";

			// 账表明细编号
			entity.Id = m_clsDbOperate.GetMaxValue("Detail", "D_Id", 0) + 1;

			// 用户账户编号
			entity.AccountId = Convert.ToInt32(m_clsDbOperate.GetFieldValue(new string[] { "Account" },
				sFieldAC_Id, new string[] { "AC_UserId", "AC_PriceId", "AC_Enabled" },
				new string[] { "=", "=", "=" },
				new string[] { m_iUserId.ToString(), iPriceId.ToString(), "1" },
				new string[] { "and", "and", "" }, "-1").Trim());

			// 存储序号
			entity.SavingNo = 0;

			// 用户当前持卡的存储序号
			entity.TotalSavingNo = 0;

			// 销户时，退还的数量
			entity.ChargeAmount = -Convert.ToDouble(m_frmSellDef.txtAmount.Text.Trim());

			// 销户时，退还的金额
			entity.ChargeMoney = -Convert.ToDouble(m_frmSellDef.txtMoney.Text.Trim());

			// 卡内剩余金额（本次充值剩余）
			entity.Balance = 0;

			// 卡内剩余金额（上一次充值剩余）
			entity.LastBalance = 0;

			// 用户卡价格计算部分
			double dSquare = Convert.ToDouble(m_clsDbOperate.GetFieldValue("UserInfo", "U_Square",
				"U_Id", "=", m_frmSellDef.txtUserId.Text.Trim(), "-1"));
			int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId",
				"AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
			Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
			// Each fee component is computed by the meter class from the customer's U_Square, the
			// refund quantity and a per-unit value read from the price plan row named in the price
			// list.
			double dPrice = Convert.ToDouble(m_clsDbOperate.GetFieldValue("Price", "P_Base1",
				"P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			entity.BaseMoney = clsMeter.GetMoney(dSquare,
				Convert.ToDouble(m_frmSellDef.txtAmount.Text.Trim()), dPrice);
			double dRate = Convert.ToDouble(m_clsDbOperate.GetFieldValue("Price", "P_PriceRate",
				"P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			// The surcharge part uses only the rate above 100 percent: with price 2 and
			// P_PriceRate 110, the per-unit value is 2 × (1.1 − 1) = 0.2.
			entity.PriceRateMoney = clsMeter.GetMoney(dSquare,
				Convert.ToDouble(m_frmSellDef.txtAmount.Text.Trim()), dPrice * (dRate / 100 - 1));
			double dOther1 = Convert.ToDouble(m_clsDbOperate.GetFieldValue("Price", "P_Other1",
				"P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			entity.OtherMoney1 = clsMeter.GetMoney(dSquare,
				Convert.ToDouble(m_frmSellDef.txtAmount.Text.Trim()), dOther1);
			double dOther2 = Convert.ToDouble(m_clsDbOperate.GetFieldValue("Price", "P_Other2",
				"P_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboPriceKind.Text.Trim()), "-1"));
			entity.OtherMoney2 = clsMeter.GetMoney(dSquare,
				Convert.ToDouble(m_frmSellDef.txtAmount.Text.Trim()), dOther2);

			// 崂山智能燃气表、金华打火机卡表使用本字段作为卡片更新序号
			entity.CardUpdateNo = 0;

			// 价格方案改变的次数
			entity.PriceUpdateNo = 0;

			// 换表时旧表的底行数
			entity.OldCode = 0;

			// 换表时新表的底行数
			entity.NewCode = 0;

			// 换表时新表上的编号
			entity.NewMeterSn = "";

			// 换表前旧表上的编号
			entity.OldMeterSn = "";

			// 崂山智能燃气表，刷卡置为2，其他表默认为0
			// 去除小表板上不需要的信息，此字段不用
			entity.BrushFlag = 0;

			// 是否是最新的明细记录，新的明细其标志为1，老的明细为0，作废的明细为-1
			entity.NewFlag = false;

			// 操作类别编号
			entity.KindId = (int)DetailKinds.cmDestroyUser;

			// 操作员编号
			entity.OperatorId = OperatorEntityCtr.CurOperator.Id;

			return entity;
		}

		/// <summary>
		/// 取得用户基本信息实体
		/// </summary>
		/// <returns></returns>
		private UserInfoEntity GetUserInfoEntity()
		{
			// Copies the current customer row into an entity with Status set to 1; when no row is
			// found, the entity is returned with its defaults.
			UserInfoEntity entity = new UserInfoEntity();

			using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord("UserInfo", "*",
				"U_Id", "=", m_iUserId.ToString().Trim(), "order by U_Id"))
			{
				// 若读到记录
				if (clsDbDataReader.Read())
				{
					entity.Id = (int)clsDbDataReader["U_Id"];
					entity.Name = clsDbDataReader["U_Name"].ToString().Trim();
					entity.Address = clsDbDataReader["U_Address"].ToString().Trim();
					entity.Square = Convert.ToDouble(clsDbDataReader["U_Square"].ToString().Trim());
					entity.Paperwork = clsDbDataReader["U_Paperwork"].ToString().Trim();
					entity.Phone = clsDbDataReader["U_Phone"].ToString().Trim();
					entity.AreaId = (int)clsDbDataReader["U_AreaId"];
					entity.Remark = clsDbDataReader["U_Remark"].ToString().Trim();
					entity.Status = 1;
				}
			}

			return entity;
		}

		/// <summary>
		/// Rebuilds the form for the newly chosen kind, then zeroes both refund inputs so a value
		/// typed for the previous kind is not carried over.
		/// </summary>
		protected override void cboAccountKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				SetFormView();

				// 读完表后设置充值输入框为0
				m_frmSellDef.txtAmount.Text = "0";
				m_frmSellDef.txtMoney.Text = "0";

				// 禁用打印按钮
				m_frmSellDef.btnPrint.Enabled = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs the closing: validation, confirmation, meter-level destruction, then the database
		/// writes in one transaction, a success message, an optional backup and a form reset.
		/// </summary>
		protected override void btnWrite_Click(object sender, EventArgs e)
		{
			try
			{
				AccountEntity clsAccountEntity = new AccountEntity();
				DetailEntity clsDetailEntity = new DetailEntity();
				UserInfoEntity clsUserInfoEntity = new UserInfoEntity();

				// 检查输入框内容是否合法
				if (!CheckText())
				{
					return;
				}

				// 询问用户
				if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message12").Trim() +
					m_frmSellDef.cboAccountKind.Text.Trim() + "\r" + m_clsIniFile.ReadFile("frmSellDef", "Message13").Trim(),
					"", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				// 进行销户
				int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId",
				"AK_Name", "=", m_clsDbOperate.ToDbString(m_frmSellDef.cboAccountKind.Text.Trim()), "-1"));
				Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
				// The meter class performs its own closing step using the form first; if it
				// reports failure, Message44 is shown and no database row is written.
				if (!clsMeter.DestroyUser(m_frmSellDef))
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message44").Trim(),
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				// 取得表单实体
				clsAccountEntity = GetAccountEntity();
				clsDetailEntity = GetDetailEntity();
				clsUserInfoEntity = GetUserInfoEntity();

				// 更新数据
				try
				{
					// 取得价格方案编号
					int iPriceKindId = PriceEntityCtr.NameToId(m_frmSellDef.cboPriceKind.Text.Trim());

					// 账户数量
					int iCountAccount = 0;
					// Counts the customer's enabled accounts, including the one being closed, to
					// tell whether this closing removes the last one.
					using (System.Data.Common.DbDataReader clsDbDataReader = m_clsDbOperate.GetRecord(
					new string[] { "Account" }, new string[] { "Count(*) As AccountCount" },
					new string[] { "AC_UserId", "AC_Enabled" },
					new string[] { "=", "=" },
					new string[] { m_iUserId.ToString(), "1" },
					new string[] { "and", "" }, ""))
					{
						if (clsDbDataReader.Read())
						{
							iCountAccount = (int)clsDbDataReader["AccountCount"];
						}
					}

					// 使用事务要求的连接开启事务处理
					DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
					try
					{
						// A count of 1 or less means this is the customer's last enabled account,
						// so Message29 asks whether to go on and also update the customer record;
						// with 2 accounts this step is skipped.
						if (iCountAccount <= 1)
						{
							if (MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message29").Trim(), "",
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
							{
								// 取消事务处理，撤消在此之前做出的所有更改
								DBOper.Server.Transaction.Rollback();
								// Returning here after the rollback skips the success message, the
								// backup and the form reset.
								return;
							}

							// 更新用户基本信息
							UserInfoEntityCtr.Update(clsUserInfoEntity);
						}

						// 更新账户信息
						AccountEntityCtr.Update(clsAccountEntity);

						// 插入明细账
						DetailEntityCtr.Insert(clsDetailEntity);

						// 记录操作员的此次操作
						OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, clsDetailEntity.KindId);

						// 对事务进行提交
						DBOper.Server.Transaction.Commit();
					}
					catch (Exception ex)
					{
						// 回滚对数据库做的修改
						DBOper.Server.Transaction.Rollback();
						// 显示异常信息
						MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
						// Any failure among the account update, detail insert and operator log
						// rolls back all of them together and shows the error.
						return;
					}
				}
				catch (Exception ex)
				{
					// 显示异常信息
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// 弹出“操作完成”信息
				MessageBox.Show(m_clsIniFile.ReadFile("frmSellDef", "Message28").Trim(),
					"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				// 每次插入一条数据后进行备份
				if (DBOper.IsServer)
				{
					// A differential backup follows each completed closing, but only when
					// DBOper.IsServer is true.
					m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
				}

				// 重置窗体显示
				SetFormView();

				// 禁用写卡按钮
				m_frmSellDef.btnWrite.Enabled = false;

				// 禁用数据录入控件
				m_frmSellDef.txtAmount.Enabled = false;
				m_frmSellDef.txtMoney.Enabled = false;
				m_frmSellDef.cboAmount.Enabled = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}

}
