using System.Windows.Forms;
namespace App.View
{
    public partial class frmRegister : Form
    {
        public frmRegister()
        {
            // Creates the designer-declared controls; touch controls only after this call.
            InitializeComponent();
        }
    }
}
