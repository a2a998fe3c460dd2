/*
 * User control holding labels whose texts come from its resources.
 */
using System.Windows.Forms;

namespace BeltaRia
{
    public partial class localize : UserControl
    {
        public localize()
        {
            InitializeComponent();
        }
    }
}
