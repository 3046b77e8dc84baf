/*
 * Creates the information form and, when it loads, sets its caption and message label from the
 * resource file, showing any error in a message box.
 */
using System;
using System.Windows.Forms;

using Brametia.Files;

using Bus.Public;

using App.View;

namespace App.Controller
{
	/// <summary>
	/// 显示信息控制器
	/// </summary>
	public sealed class ShowInfoCtr
	{
		private frmShowInfo m_frmShowInfo; 
		private IniFile m_clsIniFile;

		#region 属性

		/// <summary>
		/// 窗体
		/// </summary>
		public frmShowInfo ShowInfoForm
		{
			get
			{
				return this.m_frmShowInfo;
			}
		}			

		#endregion
		/// <summary>
		/// 显示信息控制器构造函数
		/// </summary>
		public ShowInfoCtr()
		{
			// 初始化操作界面
			this.m_frmShowInfo = new frmShowInfo();
            FormCtr.LoadSpecialEfficacy(this.m_frmShowInfo);

			// 初始化资源文件对象
			this.m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + 
				FileOper.ResFileName);

			// 加载事件
			this.m_frmShowInfo.Load += new EventHandler(this.m_frmShowInfo_Load);
		}

		/// <summary>
		/// 初始化显示信息界面的各类控件文字
		/// </summary>
		private void InitFormView()
		{
			// Only the caption read passes a third argument, "Load Error"; the label text is read
			// with two.
			this.m_frmShowInfo.Text = this.m_clsIniFile.ReadFile(
				"frmShowInfo",
				"frmShowInfo",
				"Load Error");
			this.m_frmShowInfo.lblInfo.Text = this.m_clsIniFile.ReadFile(
				"frmShowInfo",
				"lblInfo");
		}

		/// <summary>
		/// 界面加载
		/// </summary>
		/// <param name="sender">显示信息界面</param>
		/// <param name="e">定义参数</param>
		private void m_frmShowInfo_Load(object sender, EventArgs e)
		{
            try
            {
                this.InitFormView();
            }
            catch (Exception exc)
            {
                // A failed read is shown to the user and the form still opens.
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
	}
}
