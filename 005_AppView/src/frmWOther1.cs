using System.Windows.Forms;

namespace App.View
{
    public partial class frmWOther1 : Form
    {
        public frmWOther1()
        {
            // InitializeComponent must run first, as it creates the form's controls.
            InitializeComponent();
        }
    }
}
