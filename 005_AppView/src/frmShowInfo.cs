using System.Windows.Forms;
namespace App.View
{
    public partial class frmShowInfo : Form
    {
        /// <summary>
        /// Has no title-bar close button; the message goes in public lblInfo.
        /// </summary>
        public frmShowInfo()
        {
            InitializeComponent();
        }
    }
}
