using System.Windows.Forms;
namespace App.View
{
    public partial class frmUserDef : Form
    {
        /// <summary>
        /// Borderless form; lblTitle and field labels start empty; txtUserId and txtStatus are
        /// read-only.
        /// </summary>
        public frmUserDef()
        {
            InitializeComponent();
        }
    }
}
