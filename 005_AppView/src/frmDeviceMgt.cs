using System.Windows.Forms;

namespace App.View
{
    public partial class frmDeviceMgt : Form
    {
        public frmDeviceMgt()
        {
            InitializeComponent();
        }
    }
}
