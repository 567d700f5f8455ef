using System.Windows.Controls;
using System.Windows.Media;

namespace Mystic_Light
{
    /// <summary>
    /// One selector of the processor-temperature colours: a ring that is filled while it has the focus.
    /// </summary>
    public partial class UserControl_CPUTempRdb : UserControl
    {
        public UserControl_CPUTempRdb(bool bFocus)
        {
            InitializeComponent();
            SetFocus(bFocus);
        }

        public void SetFocus(bool bFocus)
        {
            Ellipse_Focus.Fill = bFocus ? Brushes.White : Brushes.Transparent;
        }
    }
}
