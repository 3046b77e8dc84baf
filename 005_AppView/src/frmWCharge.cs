using System.Windows.Forms;

namespace App.View
{
    public partial class frmWCharge : Form
    {
        public frmWCharge()
        {
            // InitializeComponent must run first, as it creates the form's controls.
            InitializeComponent();
        }
    }
}
