using System.Windows.Forms;
namespace App.View
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Controls exist only after InitializeComponent; set none before this call.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }
    }
}
