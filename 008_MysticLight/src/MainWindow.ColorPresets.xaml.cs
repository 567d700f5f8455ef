/*
 * Handles the window's preset-color radio buttons. Once the window reports itself initialized,
 * each Checked handler locks the three RGB text boxes and writes fixed channel values into them as
 * decimal text, so any code that reads those boxes sees the preset.
 */
using System.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        private void Text_Message_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        private void rdbYellow_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while the window is still loading, so bInited holds the handler
            // back until setup has finished.
            if (this.bInited)
            {
                // The boxes stay disabled until other code enables them again.
                this.tbxColorR.IsEnabled = false;
                this.tbxColorG.IsEnabled = false;
                this.tbxColorB.IsEnabled = false;
                // Each channel is written as decimal text in the 0 to 255 range.
                this.tbxColorR.Text = 255.ToString();
                this.tbxColorG.Text = 255.ToString();
                this.tbxColorB.Text = 0.ToString();
            }
        }

        private void rdbGreen_Checked(object sender, RoutedEventArgs e)
        {
            // The guard here works the same way as in the yellow handler.
            if (this.bInited)
            {
                this.tbxColorR.IsEnabled = false;
                this.tbxColorG.IsEnabled = false;
                this.tbxColorB.IsEnabled = false;
                this.tbxColorR.Text = 0.ToString();
                this.tbxColorG.Text = 255.ToString();
                this.tbxColorB.Text = 0.ToString();
            }
        }

        private void rdbIndigo_Checked(object sender, RoutedEventArgs e)
        {
            // The guard here works the same way as in the yellow handler.
            if (this.bInited)
            {
                this.tbxColorR.IsEnabled = false;
                this.tbxColorG.IsEnabled = false;
                this.tbxColorB.IsEnabled = false;
                this.tbxColorR.Text = 0.ToString();
                this.tbxColorG.Text = 255.ToString();
                this.tbxColorB.Text = 255.ToString();
            }
        }
    }
}
