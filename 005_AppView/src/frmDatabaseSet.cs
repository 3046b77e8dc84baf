using System.Windows.Forms;
namespace App.View
{
    public partial class frmDatabaseSet : Form
    {
        public frmDatabaseSet()
        {
            InitializeComponent();
        }
    }
}
