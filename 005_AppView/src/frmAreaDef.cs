using System.Windows.Forms;
namespace App.View
{
    public partial class frmAreaDef : Form
    {
        /// <summary>
        /// Borderless, so picClose, btnOk and btnCancel close nothing until callers attach
        /// handlers.
        /// </summary>
        public frmAreaDef()
        {
            InitializeComponent();
        }
    }
}
