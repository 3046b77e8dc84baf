using System.Windows.Forms;

namespace App.View
{
    public partial class frmOperMgt : Form
    {
        public frmOperMgt()
        {
            // Builds the left-docked toolbar and list; the public button fields stay null before
            // this call.
            InitializeComponent();
        }
    }
}
