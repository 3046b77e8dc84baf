using System.Windows.Forms;
namespace App.View
{
    public partial class frmAccountDef : Form
    {
        /// <summary>
        /// Controls exist only after InitializeComponent; touch none before this call.
        /// </summary>
        public frmAccountDef()
        {
            InitializeComponent();
        }
    }
}
