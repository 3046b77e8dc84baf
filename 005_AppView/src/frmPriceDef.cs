/*
 * Defines the price-entry dialog. Its controls are public fields that only the constructor's
 * InitializeComponent call creates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;  
 
namespace App.View
{
    /// <summary>
    /// 定义水价格
    /// </summary>
    public partial class frmPriceDef : System.Windows.Forms.Form
    {
        /// <summary>
        /// 设计器生成的必需变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
       
        /// <summary>
        /// Every control field stays null until InitializeComponent runs, so it must come before
        /// any code touches them.
        /// </summary>
        public frmPriceDef()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        private void grpPrice1_Enter(object sender, System.EventArgs e)
        {
        }
    }
}
