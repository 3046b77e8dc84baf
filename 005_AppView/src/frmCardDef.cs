/*
 * Constructs the borderless card form from its designer-built layout.
 */
using System.Windows.Forms;
namespace App.View
{
    public partial class frmCardDef : Form
    {
        public frmCardDef()
        {
            // Control fields stay null until this call creates them.
            InitializeComponent();
        }
    }
}
