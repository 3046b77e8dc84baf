using System.Windows.Forms;

namespace App.View
{
    public partial class frmOperDef : Form
    {
        public frmOperDef()
        {
            // Designer-built controls exist only after this call, so any setup code must follow
            // it.
            InitializeComponent();
        }
    }
}
