using System.Windows.Forms;

namespace App.View
{
    public partial class frmDesignBill : Form
    {
        public frmDesignBill()
        {
            InitializeComponent();
        }
    }
}
