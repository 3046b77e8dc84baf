using System.Windows.Forms;
namespace App.View
{
    public partial class frmAccountMgt : Form
    {
        /// <summary>
        /// Toolbar buttons get no click handlers here; callers wire them through the public fields.
        /// </summary>
        public frmAccountMgt()
        {
            InitializeComponent();
        }
    }
}
