/*
 * Borderless form with a report toolbar docked left and a query-criteria panel docked on top.
 */
using System.Windows.Forms;

namespace App.View
{
    public partial class frmQueryMgt : Form
    {
        public frmQueryMgt()
        {
            // Creates and lays out all controls; every operation-type checkbox starts checked.
            InitializeComponent();
        }
    }
}
