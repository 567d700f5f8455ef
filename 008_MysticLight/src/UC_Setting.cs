using System.Windows.Controls;

namespace Mystic_Light
{
    /// <summary>
    /// The type of DataCenter's _Setting field, which nothing sets.
    /// </summary>
    public class UC_Setting : UserControl
    {
    }
}
