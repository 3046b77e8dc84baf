using System.Windows.Forms;

namespace App.View
{
    public partial class frmMeterDefMgt : Form
    {
        /// <summary>
        /// Only device number and concentrator are editable; other boxes stay read-only.
        /// </summary>
        public frmMeterDefMgt()
        {
            InitializeComponent();
        }
    }
}
