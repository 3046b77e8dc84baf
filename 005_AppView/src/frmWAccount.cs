using System.Windows.Forms;

namespace App.View
{
    public partial class frmWAccount : Form
    {
        public frmWAccount()
        {
            // InitializeComponent must run first, as it creates the form's controls.
            InitializeComponent();
        }
    }
}
