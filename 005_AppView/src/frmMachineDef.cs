using System.Windows.Forms;

namespace App.View
{
    public partial class frmMachineDef : Form
    {
        /// <summary>
        /// Fixed dialog centred on its parent; txtMachineId is disabled, so the id cannot be
        /// edited.
        /// </summary>
        public frmMachineDef()
        {
            InitializeComponent();
        }
    }
}
