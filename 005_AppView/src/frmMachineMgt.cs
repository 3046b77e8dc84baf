using System.Windows.Forms;

namespace App.View
{
    public partial class frmMachineMgt : Form
    {
        /// <summary>
        /// lstvMachine allows one selection only, so at most one machine is selected.
        /// </summary>
        public frmMachineMgt()
        {
            InitializeComponent();
        }
    }
}
