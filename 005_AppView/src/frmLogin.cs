using System.Windows.Forms;
namespace App.View
{
    public partial class frmLogin : Form
    {
        /// <summary>
        /// Borderless and kept off the taskbar, so it has no system caption buttons.
        /// </summary>
        public frmLogin()
        {
            InitializeComponent();
        }
    }
}
