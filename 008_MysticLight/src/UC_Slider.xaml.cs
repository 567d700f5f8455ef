using System.Windows;
using System.Windows.Controls;

namespace Mystic_Light
{
    /// <summary>
    /// A titled slider that hands its value to the DataCenter value it feeds back (0 the light
    /// speed, 1 the brightness).
    /// </summary>
    public partial class UC_Slider : UserControl
    {
        private int FeedBack = -1;

        public UC_Slider()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int iFeedBack)
        {
            FeedBack = iFeedBack;
        }

        private void _slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (FeedBack == 0)
                DataCenter.Slider_Light_Speed_Time = (int)e.NewValue;
            else if (FeedBack == 1)
                DataCenter.Slider_Brightness = (int)e.NewValue;
        }
    }
}
