using System.Windows.Forms;

namespace App.View
{
    public partial class frmMeterMgt : Form
    {
        /// <summary>
        /// Row icons index imlUser 0–4; keep that image order when editing.
        /// </summary>
        public frmMeterMgt()
        {
            InitializeComponent();
        }
    }
}
