/*
 * Builds the card-definition form, hooks up its events and drives writing and reading a card.
 * Every lookup starts from AccKindId, so it must be set before the form loads. The id is turned
 * into an account-kind name, and that name is matched in AccountKind to get a meter id. A meter
 * object from MeterFactoty converts between the form and a CardEntity. The meter id is also
 * matched in MeterKind to get a kind id, which picks the Card_Base object that actually reads or
 * writes the card. Key filters keep the amount and device boxes numeric, and the title label lets
 * the user drag the borderless window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;

using Brametia.Files;
using Brametia.DBServer;

using Bus.Public;
using Bus.Entity;
using Bus.Meter;
using Bus.Card;

using App.View;

namespace App.Controller
{
	/// <summary>
	/// 卡片定义控制器
	/// </summary>
	public sealed class CardDefCtr
	{
		/// <summary>
		/// Account-kind id set by the caller; SetFormView, write and read all begin by turning it
		/// into a name, and it stays 0 if never set.
		/// </summary>
		private int m_iAccKindId;		// 表类Id
		/// <summary>
		/// Resource file that supplies every label, button text and message shown by this form.
		/// </summary>
		private IniFile m_clsIniFile;
		/// <summary>
		/// Database object used for the AccountKind and MeterKind lookups and for the differential
		/// backup after a write.
		/// </summary>
		private DbOperate m_clsDbOperate;	// 操作数据库对象

		private frmCardDef m_frmCardDef;    // 操作界面
		
		/// <summary>
		/// Negated press point inside the title label; adding it to the screen cursor position
		/// gives the new form location.
		/// </summary>
		private Point m_clsMouseOff;	// 鼠标偏移量
        /// <summary>
        /// True only between a left press and its release on the title label, so MouseMove drags
        /// only while the button is held.
        /// </summary>
        private bool m_bLeftFlag;	// 鼠标左键是否按下标志
		
		#region 属性

		/// <summary>
		/// 表类Id
		/// </summary>
		public int AccKindId
		{
			set
			{
				this.m_iAccKindId = value;
			}
			get
			{
				return this.m_iAccKindId;
			}
		}

		/// <summary>
		/// 卡片定义窗体
		/// </summary>
		public frmCardDef CardDefForm
		{
			set
			{
				this.m_frmCardDef = value;
			}
			get
			{
				return this.m_frmCardDef;
			}
		}

		#endregion
		/// <summary>
		/// 卡片定义控制器构造函数
		/// </summary>
		public CardDefCtr()
		{
			// 初始化各参数
			this.m_frmCardDef = new frmCardDef();		// 初始化操作界面
            FormCtr.LoadSpecialEfficacy(this.m_frmCardDef);

			// The resource file is resolved against the application directory, so all texts depend
			// on that file being deployed beside the program.
			this.m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
			this.m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

			// 加载事件
			this.m_frmCardDef.btnWriteCard.Click += new EventHandler(this.btnWriteCard_Click);
			this.m_frmCardDef.btnReadCard.Click += new EventHandler(this.btnReadCard_Click);
			this.m_frmCardDef.btnReturn.Click += new EventHandler(this.btnReturn_Click);
			this.m_frmCardDef.Load += new EventHandler(this.m_frmCardDef_Load);
			// Both amount boxes share the decimal filter, the device number gets the digits-only
			// filter, and all three share the handler that refills an emptied box with "0".
			this.m_frmCardDef.txtTotaAmount.KeyPress += new KeyPressEventHandler(this.txtText1_KeyPress);
			this.m_frmCardDef.txtLeaveAmount.KeyPress += new KeyPressEventHandler(this.txtText1_KeyPress);
			this.m_frmCardDef.txtDeviceNo.KeyPress += new KeyPressEventHandler(this.txtText2_KeyPress);
			this.m_frmCardDef.txtTotaAmount.TextChanged += new EventHandler(this.txtText_TextChanged);
			this.m_frmCardDef.txtLeaveAmount.TextChanged += new EventHandler(this.txtText_TextChanged);
			this.m_frmCardDef.txtDeviceNo.TextChanged += new EventHandler(this.txtText_TextChanged);
            this.m_frmCardDef.picClose.Click += new EventHandler(picClose_Click);
            this.m_frmCardDef.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            this.m_frmCardDef.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            this.m_frmCardDef.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
		}


		/// <summary>
		/// 设置界面控件
		/// </summary>
		private void SetFormView()
		{
			// The account-kind name is written into the form first, because the lookup below
			// matches on that name rather than on the id.
			this.m_frmCardDef.txtAccountKind.Text = AccountKindEntityCtr.IdToName(
				this.m_iAccKindId).Trim();

			// Looks up AK_MeterId where AK_Name equals the quoted name; Int32.Parse throws if the
			// returned value is not numeric, and the Load handler catches and shows that error.
			int iMeterId = 	Int32.Parse(m_clsDbOperate.GetFieldValue(
				"AccountKind",
				"AK_MeterId",
				"AK_Name",
				"=",
				this.m_clsDbOperate.ToDbString(
				this.m_frmCardDef.txtAccountKind.Text.Trim()),
				"-1")); 

			// The meter object chosen by meter id decides which card fields the form shows.
			Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
			clsMeter.SetViewForm(this.m_frmCardDef);

		}

		/// <summary>
		/// 初始化界面
		/// </summary>
		private void InitFormView()
		{
			// The title label is the only text here left untrimmed; the window caption passes an
			// empty third argument and is trimmed.
			this.m_frmCardDef.lblTitle.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"frmCardDef");

			this.m_frmCardDef.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"frmCardDef",
				"").Trim();

			this.m_frmCardDef.lblCardKind.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"lblCardKind").Trim();

			this.m_frmCardDef.btnWriteCard.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"btnWriteCard").Trim();

			this.m_frmCardDef.btnReadCard.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"btnReadCard").Trim();

			this.m_frmCardDef.btnReturn.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"btnReturn").Trim();

			this.m_frmCardDef.grpCardInfo.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"grpCardInfo").Trim();

			this.m_frmCardDef.grpDateTime.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"grpDateTime").Trim();

			this.m_frmCardDef.grpUpdate.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"grpUpdate").Trim();

			this.m_frmCardDef.lblDate.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"lblDate").Trim();

			this.m_frmCardDef.lblTime.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"lblTime").Trim();

			// Some captions come from the AccountKind and Account sections rather than frmCardDef,
			// so they read the same as those columns elsewhere.
			this.m_frmCardDef.lblAccountKind.Text = this.m_clsIniFile.ReadFile(
				"AccountKind",
				"AK_Name").Trim();

			this.m_frmCardDef.clmCardPara.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"clmCardPara").Trim();

			this.m_frmCardDef.clmCardText.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"clmCardText").Trim();

			this.m_frmCardDef.lblDeviceNo.Text = this.m_clsIniFile.ReadFile(
				"Account",
				"AC_DeviceNo").Trim();

			this.m_frmCardDef.lblTotalAmount.Text = this.m_clsIniFile.ReadFile(
				"Account",
				"AC_TotalAmount").Trim();

			this.m_frmCardDef.lblLeaveAmount.Text = this.m_clsIniFile.ReadFile(
				"Account",
				"AC_LeaveAmount").Trim();

			this.m_frmCardDef.lblPriceKind.Text = this.m_clsIniFile.ReadFile(
				"Account",
				"AC_PriceId").Trim();

			this.m_frmCardDef.lblCheckCount.Text = this.m_clsIniFile.ReadFile(
				"frmCardDef",
				"lblCheckCount").Trim();

			this.m_frmCardDef.lblMeterNum.Text = this.m_clsIniFile.ReadFile(
				"AccountKind",
				"AK_MeterNum").Trim();
		}

		/// <summary>
		/// 加载事件
		/// </summary>
		/// <param name="sender">定义界面</param>
		/// <param name="e">定义参数</param> 
		private void m_frmCardDef_Load(object sender, EventArgs e)
		{
            // Texts are set before the meter layout; if either step throws, the error is shown and
            // the form still opens, possibly half set up.
            try
            {
                this.InitFormView();
                this.SetFormView();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// 写卡
		/// </summary>
		/// <param name="sender">写卡按钮</param>
		/// <param name="e">定义参数</param>
		private void btnWriteCard_Click(object sender, EventArgs e)
		{
			// 定义卡片实体对象
			CardEntity clsCardEntity = new CardEntity();
			
            try
            {
                // Repeats the name-to-meter-id lookup of SetFormView, so a write always uses the
                // current account kind rather than a cached meter.
                this.m_frmCardDef.txtAccountKind.Text = AccountKindEntityCtr.IdToName(
                    this.m_iAccKindId).Trim();

                int iMeterId = Int32.Parse(this.m_clsDbOperate.GetFieldValue(
                    "AccountKind",
                    "AK_MeterId",
                    "AK_Name",
                    "=",
                    this.m_clsDbOperate.ToDbString(
                    this.m_frmCardDef.txtAccountKind.Text.Trim()),
                    "-1"));

                Meter_Base clsMeter = MeterFactoty.Create(iMeterId);

                // The meter validates the form; on false the write stops here with no message from
                // this method.
                if (!clsMeter.CheckText(this.m_frmCardDef))
                {
                    return;
                }

                // The meter builds the entity to be written from the form's fields.
                clsCardEntity = clsMeter.GetCardEntity(this.m_frmCardDef);

                // Reissue and Other cards need the current operator's SetCard right equal to
                // HaveIt; without it Message10 is shown and nothing is written.
                if (clsCardEntity.m_iCardKind == (int)CardE.Reissue ||
                    clsCardEntity.m_iCardKind == (int)CardE.Other)
                {
                    if (OperatorEntityCtr.CurOperator.SetCard != (int)OperControl.HaveIt)
                    {
                        MessageBox.Show(
                            this.m_clsIniFile.ReadFile("frmCardDef", "Message10"),
                            "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        return;
                    }
                }

                // Maps the meter id to MK_SysId in MeterKind; that value, not the meter id,
                // chooses the card implementation.
                int iMeterKindId = Int32.Parse(this.m_clsDbOperate.GetFieldValue(	// 根据表Id获取表的种类Id	
                    "MeterKind",
                    "MK_SysId",
                    "MK_Id",
                    "=",
                    iMeterId.ToString(),
                    "-1"));

                Card_Base clsCard  = CardFactory.Create(iMeterKindId);				// 创建卡片对象

                // A failed write shows Message2 and returns before the operation is logged or the
                // database backed up.
                if (!clsCard.WriteCardData(clsCardEntity))		// 写卡
                {
                    MessageBox.Show(
                        this.m_clsIniFile.ReadFile("frmCardDef", "Message2"),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                // The DefineCard operation is logged for the current operator only after the card
                // write succeeds.
                OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id,
                                         (int)DatabaseOper.DefineCard);

                #region 备份用户信息
                // A differential backup runs only when DBOper.IsServer is set.
                if (DBOper.IsServer)
                {
                    this.m_clsDbOperate.BackupByDiff(
                        DBOper.DatabaseName,
                        DBOper.DiffBackupName);
                }
                #endregion

                MessageBox.Show(
                    this.m_clsIniFile.ReadFile("frmCardDef", "Message1"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;

            }
            catch (Exception exc)
            {
                // Parse failures, lookup errors and errors thrown by logging or backup all land
                // here; in the last two cases the card has already been written.
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		
		/// <summary>
		/// 读卡
		/// </summary>
		/// <param name="sender">读卡按钮</param>
		/// <param name="e">定义参数</param>
		private void btnReadCard_Click(object sender, EventArgs e)
		{

			// 定义卡片实体对象
			CardEntity clsCardEntity = new CardEntity();

            try
            {

                // Uses the same account-kind and meter lookups as the write, so the card kind read
                // follows the current account kind.
                this.m_frmCardDef.txtAccountKind.Text = AccountKindEntityCtr.IdToName(
                    this.m_iAccKindId).Trim();

                int iMeterId = Int32.Parse(this.m_clsDbOperate.GetFieldValue(
                    "AccountKind",
                    "AK_MeterId",
                    "AK_Name",
                    "=",
                    this.m_clsDbOperate.ToDbString(
                    this.m_frmCardDef.txtAccountKind.Text.Trim()),
                    "-1"));

                Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
                // The entity is first filled from the form, by ref, before the card data is read
                // into it.
                clsMeter.UpdateCardEntity(this.m_frmCardDef,
                    ref clsCardEntity);

                int iMeterKindId = Int32.Parse(this.m_clsDbOperate.GetFieldValue(	// 根据表Id获取表的种类Id	
                    "MeterKind",
                    "MK_SysId",
                    "MK_Id",
                    "=",
                    iMeterId.ToString(),
                    "-1"));

                Card_Base clsCard = CardFactory.Create(iMeterKindId);				// 创建卡片对象

                // ReadCardData fills the same entity by ref; on false Message4 is shown and the
                // form keeps its old values.
                if (!clsCard.ReadCardData(ref clsCardEntity))
                {
                    MessageBox.Show(
                        this.m_clsIniFile.ReadFile("frmCardDef", "Message4"),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                // The success message is modal, so the form shows the card data only after the
                // user dismisses it.
                MessageBox.Show(
                    this.m_clsIniFile.ReadFile("frmCardDef", "Message3"),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                // The meter copies the entity read from the card back into the form's controls.
                clsMeter.FillView(this.m_frmCardDef, clsCardEntity);

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

		}
				
		/// <summary>
		/// 返回
		/// </summary>
		/// <param name="sender">返回按钮</param>
		/// <param name="e">定义参数</param>		
		private void btnReturn_Click(object sender, EventArgs e)
		{
			// 关闭界面
			this.m_frmCardDef.Close();
		}

		/// <summary>
		/// 量测文本
		/// </summary>
		/// <param name="sender">各量测文本</param>
		/// <param name="e">定义参数</param>
		// 文本输入控制（量测文本）
		private void txtText1_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
                // Only digits, '.', ',' and backspace (8) get through; any other key is cancelled
                // by replacing it with '\0'.
                if ((((e.KeyChar >= '0') && (e.KeyChar <= '9')) ||
                        (e.KeyChar == '.' ||
                        e.KeyChar == ',' ||
                        e.KeyChar == 8)) == false)
                {
                    e.KeyChar = '\0';
                    return;
                }

                // Backspace skips the separator rules below so deleting is never blocked.
                if (e.KeyChar == 8)
                {
                    return;
                }

				TextBox clsBox = (TextBox)sender;

				// A second comma is refused.
				if (clsBox.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == ',')
                {
                    e.KeyChar = '\0';
                    return;
                }

				// A second point is refused.
				if (clsBox.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == '.')
                {
                    e.KeyChar = '\0';
                    return;
                }

				// A point is refused once a comma is present, so the text holds at most one
				// separator of either kind, e.g. "12,5" then '.' is cancelled.
				if (clsBox.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == '.' &&
					clsBox.Text.IndexOf(',') >= 0)
                {
                    e.KeyChar = '\0';
                    return;
                }

				if (clsBox.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == ',' &&
					clsBox.Text.IndexOf('.') >= 0)
                {
                    e.KeyChar = '\0';
                    return;
                }

				// A separator cannot start the value; since emptied boxes are refilled with "0",
				// typing '.' after deleting gives "0." as the result.
				if ((e.KeyChar == '.' && clsBox.Text.Trim().Length <= 0)||
					(e.KeyChar == ',' && clsBox.Text.Trim().Length <= 0))
                {
                    e.KeyChar = '\0';
                    return;
                }
                // Either separator is typed as the machine's decimal separator, the one the amount
                // conversions read, so "12,5" is not read as 125.
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                }
			}
			catch (Exception ex)
			{
				// Any error while filtering is shown to the user and the keystroke is left as
				// typed.
				MessageBox.Show(ex.Message,
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 整数文本
		/// </summary>
		/// <param name="sender">各整数文本</param>
		/// <param name="e">定义参数</param>
		// 文本输入控制（整数文本）
		private void txtText2_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 判断键盘输入
            if ((((e.KeyChar >= '0') && (e.KeyChar <= '9')) ||
                 (e.KeyChar == 8)) == false)
            {
                // Integer boxes accept only digits and backspace; anything else is cancelled.
                e.KeyChar = '\0';
            }
		}

		/// <summary>
		/// 文本内容改变
		/// </summary>
		/// <param name="sender">各文本</param>
		/// <param name="e">定义参数</param>
		private void txtText_TextChanged(object sender, EventArgs e)
		{
			// An emptied box becomes "0"; setting Text raises this handler again, but the text is
			// no longer empty, so it stops after one pass.
			if (((TextBox)sender).Text.Length <= 0) 
			{
				((TextBox)sender).Text = "0";			
			}
		}
        #region 关闭、移动支持事件
        
        private void picClose_Click(object sender, EventArgs e)
        {
            this.m_frmCardDef.Close();
        }

        /// <summary>
        /// Dragging is ignored while maximized, so a maximized form is never moved.
        /// </summary>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_frmCardDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // e.X and e.Y are relative to the title label, e.g. a press at (30, 10) stores
                // (-30, -10).
                this.m_clsMouseOff = new Point(-e.X, -e.Y); //得到变量的值
                this.m_bLeftFlag = true;                  //点击左键按下时标注为true;
            }
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_frmCardDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (this.m_bLeftFlag)
            {
                // With the stored offset (-30, -10) and the cursor at screen (500, 300), the form
                // moves to (470, 290).
                Point pt = Control.MousePosition; //得到鼠标的位置
                pt.Offset(this.m_clsMouseOff.X, this.m_clsMouseOff.Y); //设置移动后的位置
                this.m_frmCardDef.Location = pt; //窗体移动
            }
        }

        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_frmCardDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (this.m_bLeftFlag)
            {
                // Releasing ends the drag; later moves leave the form where it is.
                this.m_bLeftFlag = false;//释放左键时标记设为false
            }
        }
        #endregion
	}
}
