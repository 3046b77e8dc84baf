using System.Windows.Forms;
namespace App.View
{
    public partial class frmHomePage : Form
    {
        public frmHomePage()
        {
            // Must run before any designer-created control is touched.
            InitializeComponent();
        }
    }
}
