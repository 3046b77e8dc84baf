/*
 * Device settings screen with two separate jobs. The meter list mirrors the MeterKind table, and
 * each tick or untick is written to MK_Enabled straight away. The card reader choice is a set of
 * radio buttons mapped to ReaderKind codes 0 to 9. That code and the serial port index are saved
 * under the local machine registry key only when OK is pressed. The serial port controls are shown
 * only for reader codes 3 to 8, and OK and the exit button both refuse to close the form while no
 * meter kind is enabled.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using Brametia.Files;
using Brametia.Communications;
using Brametia.DBServer;
using Bus.Public;
using Bus.Card;
using Bus.Customer;
using Bus.Meter;
using Bus.Entity;
using App.View;

namespace App.Controller
{
	/// <summary>
	/// 设备管理画面 - 控制器类
	/// </summary>
	public sealed class DeviceMgtCtr
	{
		#region 私有变量

		private App.View.frmDeviceMgt m_frmDeviceMgt = null;			// 设备管理画面
		private IniFile m_clsIniFile = null;									// 读取配置文件对象
		private Brametia.DBServer.DbOperate m_clsDbOperate = null;					// 数据库操作实例
		
		#endregion

		#region 属性

		/// <summary>
		/// 设备管理画面
		/// </summary>
		public App.View.frmDeviceMgt DeviceMgtForm
		{
			get { return m_frmDeviceMgt; }
			// A caller may replace the form here, but every event handler stays wired to the form
			// created in the constructor.
			set { m_frmDeviceMgt = value; }
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <returns>无</returns>
		public DeviceMgtCtr()
		{
			// 设备管理画面
            m_frmDeviceMgt = new frmDeviceMgt();

            FormCtr.LoadSpecialEfficacy(m_frmDeviceMgt);

			// 读取配置文件对象
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + Bus.Public.FileOper.ResFileName);

			// 实例化数据库操作对象
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);

			// 画面共通 - 按钮
			m_frmDeviceMgt.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// The exit button runs the cancel handler, which applies the same enabled-meter check
			// as OK.
			m_frmDeviceMgt.btnExit.Click += new System.EventHandler(this.btnCancel_Click);

			// 画面共通 - 窗体加载
			m_frmDeviceMgt.Load += new System.EventHandler(this.m_frmLogin_Load);

			// 画面共通 - ListView 
			m_frmDeviceMgt.lstvMeter.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(lstvMeter_ItemChecked);

			// 画面共通 - RadioButton
			m_frmDeviceMgt.rdoT5557.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			// All ten reader radios share one handler, which decides serial port visibility from
			// the sender's Name.
			m_frmDeviceMgt.rdoT5557JT.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoT5557MT.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoT5557NEWMT.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoIC_Decard.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoCRW_Vpud.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoIC_Minghua.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoBoka.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoQS_Reader.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
			m_frmDeviceMgt.rdoM1_Decard.CheckedChanged += new System.EventHandler(Radio_CheckedChanged);
		}
		
		#endregion

		#region 私有方法
		
		/// <summary>
		/// 界面初始化
		/// </summary>
		/// <returns>无</returns>
		private void InitFormView()
		{
			// 窗体标题
            m_frmDeviceMgt.Text = m_clsIniFile.ReadFile("frmDeviceMgt", "frmDeviceMgt", "Load error!").Trim();

			// 按钮
			m_frmDeviceMgt.btnOk.Text = m_clsIniFile.ReadFile("frmDeviceMgt", "btnOk").Trim();
			m_frmDeviceMgt.btnExit.Text = m_clsIniFile.ReadFile("frmDeviceMgt", "btnExit").Trim();

			// Group
			m_frmDeviceMgt.grpMeter.Text = m_clsIniFile.ReadFile("frmDeviceMgt", "grpMeter").Trim();
			m_frmDeviceMgt.grpReader.Text = m_clsIniFile.ReadFile("frmDeviceMgt", "grpReader").Trim();

			// Operators whose MeterRank is 0 get a disabled meter list, so they cannot toggle
			// meter kinds, whose changes are saved immediately.
			if (0 == OperatorEntityCtr.CurOperator.MeterRank)
			{
				m_frmDeviceMgt.lstvMeter.Enabled = false;
			}
			else
			{
				m_frmDeviceMgt.lstvMeter.Enabled = true;
			}
		}

		/// <summary>
		/// 界面初始值设置
		/// </summary>
		/// <returns>无</returns>
		private void SetFormView()
		{
			using (DbDataReader dbReader = this.m_clsDbOperate.GetRecord(
				"MeterKind",
				"order by MK_Id"))
			{
				// One list item per MeterKind row, in MK_Id order; items are appended to the list,
				// which is not cleared first.
				while (dbReader.Read())
				{
					ListViewItem item = new ListViewItem(dbReader["MK_Name"].ToString().Trim());
					// The Tag keeps MK_Id as text; lstvMeter_ItemChecked parses it back to pick
					// the row to update.
					item.Tag = dbReader["MK_Id"].ToString();
					// The unboxing cast needs MK_Enabled to come back as a 32-bit integer; any
					// other stored type throws and is reported by the Load handler. Only the value
					// 1 counts as enabled.
					item.Checked = (1 == (int)dbReader["MK_Enabled"]) ? true : false;
					item.ImageIndex = 0;
					m_frmDeviceMgt.lstvMeter.Items.Add(item);
				}
			}

			// 串行口初始化
            m_frmDeviceMgt.cboSerialPort.SelectedIndex = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
            
			// 读卡器类型
			int iReader = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", m_clsIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

			// The reader code comes from the registry, falling back to the ini DefaultReader value
			// and then to 0; a non-numeric value makes int.Parse throw. Codes 0, 1, 2 and 9 hide
			// the serial port controls and codes 3 to 8 show them. Code 5, for instance, ticks
			// rdoIC_Minghua and shows the port.
			switch (iReader)
			{
				case 0:
					m_frmDeviceMgt.rdoT5557.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = false;
					m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				case 1:
					m_frmDeviceMgt.rdoT5557JT.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = false;
					m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				case 2:
					m_frmDeviceMgt.rdoT5557MT.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = false;
					m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				case 3:
					m_frmDeviceMgt.rdoIC_Decard.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = true;
					m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
				case 4:
					m_frmDeviceMgt.rdoCRW_Vpud.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = true;
					m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
				case 5:
					m_frmDeviceMgt.rdoIC_Minghua.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = true;
					m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
				case 6:
					m_frmDeviceMgt.rdoBoka.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = true;
					m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
				case 7:
					m_frmDeviceMgt.rdoM1_Decard.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = true;
					m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
				case 8:
					m_frmDeviceMgt.rdoQS_Reader.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = true;
					m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
				case 9:
					m_frmDeviceMgt.rdoT5557NEWMT.Checked = true;
					m_frmDeviceMgt.cboSerialPort.Visible = false;
					m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				// An unknown code ticks no radio and leaves the serial port visibility unchanged.
				default:
					break;
			}
		}

		/// <summary>
		/// 信息检查
		/// </summary>
		/// <returns>TRUE: 正常, FALSE: 异常</returns>
		private bool CheckText()
		{
			// 检查是否存在表计
			using (DbDataReader dbReader = m_clsDbOperate.GetRecord(
				"MeterKind",
				"*",
				"MK_Enabled",
				"=",
				"1",
				"order by MK_Id"))
			{
				// The query returns only rows with MK_Enabled = 1, so one row is enough to pass.
				// Because list toggles are saved at once, this reflects the ticks already stored.
				if (dbReader.Read())
				{
					return true;
				}
				else
				{
                    // With no enabled meter kind, Message1 is shown and the caller keeps the form
                    // open.
                    MessageBox.Show(m_clsIniFile.ReadFile("frmDeviceMgt", "Message1"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
		}

		#endregion

		#region 事件处理

		/// <summary>
		/// 窗体Load事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param> 
		/// <returns>无</returns>
		private void m_frmLogin_Load(object sender, EventArgs e)
		{
			// Captions and the list's enabled state are set before the data loads. A failure in
			// either step is shown, and the form stays open without the values that were not yet
			// set.
			try
			{
                // 画面初始化
                InitFormView();

                // 设置界面初始值
                SetFormView();
            }
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 信息录入确定按钮事件
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param> 
		/// <returns>无</returns>
		private void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				// 信息检查
				if (false == CheckText())
				{
					return;
				}

				// 注册表写入操作
				if (m_frmDeviceMgt.rdoT5557.Checked)
				{
					// Each radio maps to the same code SetFormView reads back; rdoT5557NEWMT is 9
					// although it sits fourth in this chain. Code 0 also saves the port index even
					// though its port controls are hidden. Codes 1, 2 and 9 leave the stored port
					// unchanged.
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "0");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}
				else if (m_frmDeviceMgt.rdoT5557JT.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "1");
				}
				else if (m_frmDeviceMgt.rdoT5557MT.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "2");
				}
                else if (m_frmDeviceMgt.rdoT5557NEWMT.Checked)
                {
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "9");
                }
                else if (m_frmDeviceMgt.rdoIC_Decard.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "3");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}
				else if (m_frmDeviceMgt.rdoCRW_Vpud.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "4");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}
				else if (m_frmDeviceMgt.rdoIC_Minghua.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "5");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}
				else if (m_frmDeviceMgt.rdoBoka.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "6");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}
				else if (m_frmDeviceMgt.rdoM1_Decard.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "7");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}
				else if (m_frmDeviceMgt.rdoQS_Reader.Checked)
				{
					RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "8");
                    RegEdit.WirteLocalMachine(FileOper.RegKeyName, "SerialPort", m_frmDeviceMgt.cboSerialPort.SelectedIndex.ToString());
				}

				// Message2 confirms the save and the form closes; a registry write failure lands
				// in the catch instead and leaves the form open.
				MessageBox.Show(m_clsIniFile.ReadFile("frmDeviceMgt", "Message2"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);

				// 画面关闭
				m_frmDeviceMgt.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 信息取消按钮的单击
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// 信息检查
			if (false == CheckText())
			{
				// Cancel keeps the form open while no meter kind is enabled, so the user must tick
				// one first.
				return;
			}

			// 画面关闭
			m_frmDeviceMgt.Close();
		}

		/// <summary>
		/// RadioButton改变
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void Radio_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rdo = (RadioButton)sender;
			// Visibility follows the radio's Name, so a radio whose Name matches none of these
			// labels falls into the default branch and changes nothing.
			switch (rdo.Name.Trim())
			{
				case "rdoT5557":
                    m_frmDeviceMgt.cboSerialPort.Visible = false;
                    m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				case "rdoT5557JT":
                    m_frmDeviceMgt.cboSerialPort.Visible = false;
                    m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				case "rdoT5557MT":
                    m_frmDeviceMgt.cboSerialPort.Visible = false;
                    m_frmDeviceMgt.picSerialPort.Visible = false;
					break;
				case "rdoIC_Decard":
				case "rdoCRW_Vpud":
				case "rdoIC_Minghua":
				case "rdoBoka":
				case "rdoQS_Reader":
				case "rdoM1_Decard":
                    // Reader kinds with codes 3 to 8 use a serial port, so the port combo and its
                    // picture are shown.
                    m_frmDeviceMgt.cboSerialPort.Visible = true;
                    m_frmDeviceMgt.picSerialPort.Visible = true;
					break;
                case "rdoT5557NEWMT":
                    m_frmDeviceMgt.cboSerialPort.Visible = false;
                    m_frmDeviceMgt.picSerialPort.Visible = false;
                    break;
				default:
					break;
			}
		}

		/// <summary>
		/// 表计启用状态改变
		/// </summary>
		/// <param name="sender">发送的对象</param>
		/// <param name="e">事件对象</param>
		/// <returns>无</returns>
		private void lstvMeter_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			try
			{
				// A tick maps to 1 and an untick to 0. Unticking the item tagged 3 sets MK_Enabled
				// to 0 on the MeterKind row whose MK_Id is 3, without waiting for OK.
				int iFlag = e.Item.Checked ? 1 : 0;
				int iKind = int.Parse(e.Item.Tag.ToString());

				// 启用表计信息
				m_clsDbOperate.UpdateRecord(
					"MeterKind",
					"MK_Enabled",
					m_clsDbOperate.ToDbString(iFlag.ToString()),
					"MK_Id", "=", iKind.ToString());
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion
	}
}
