using System.Windows.Forms;

namespace App.View
{
    public partial class frmWOther : Form
    {
        public frmWOther()
        {
            // InitializeComponent must run first, as it creates the form's controls.
            InitializeComponent();
        }
    }
}
