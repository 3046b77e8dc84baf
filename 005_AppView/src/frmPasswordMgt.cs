using System.Windows.Forms;
namespace App.View
{
    public partial class frmPasswordMgt : Form
    {
        public frmPasswordMgt()
        {
            // Creates the name and '*'-masked password boxes; reading them before this call finds
            // null.
            InitializeComponent();
        }
    }
}
