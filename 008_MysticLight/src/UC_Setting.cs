using System.Windows.Controls;

namespace Mystic_Light
{
    /// <summary>
    /// The settings page; DataCenter keeps a reference to it, and nothing else of it is used.
    /// </summary>
    public class UC_Setting : UserControl
    {
    }
}
