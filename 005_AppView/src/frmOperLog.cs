using System.Windows.Forms;

namespace App.View
{
    public partial class frmOperLog : Form
    {
        public frmOperLog()
        {
            // Creates lstvOperLog and the other public control fields; they stay null until this
            // returns.
            InitializeComponent();
        }
    }
}
