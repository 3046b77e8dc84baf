using System.Windows.Forms;

namespace App.View
{
    public partial class frmWSellMgt : Form
    {
        public frmWSellMgt()
        {
            // Creates the toolbar, search panel, tree and list; their fields are null before this.
            InitializeComponent();
        }
    }
}
