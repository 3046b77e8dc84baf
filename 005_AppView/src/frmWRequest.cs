using System.Windows.Forms;

namespace App.View
{
    public partial class frmWRequest : Form
    {
        public frmWRequest()
        {
            // InitializeComponent must run first, as it creates the form's controls.
            InitializeComponent();
        }
    }
}
