using System.Windows.Forms;
namespace App.View
{
    public partial class frmSellDef : Form
    {
        /// <summary>
        /// Child controls exist only once InitializeComponent has run inside this constructor.
        /// </summary>
        public frmSellDef()
        {
            InitializeComponent();
        }
    }
}
