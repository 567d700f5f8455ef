using System;
using System.Windows.Controls;

namespace Mystic_Light
{
    /// <summary>
    /// A button of the device bar for one group of LED parts, named "MainDevice|start index|count"
    /// and showing its style's name ("Style_Button_MB" shows "MB"). The toggle button's Tag is
    /// "style|MainDevice|start index|count", as the window reads it; the window shows or hides the
    /// check box.
    /// </summary>
    public partial class UserControl_SyncBTN : UserControl
    {
        public string ButtonStyle;
        public string sMainDevice;
        public int iStartIndex;
        public int iCount;

        public UserControl_SyncBTN(string style, string name)
        {
            InitializeComponent();
            string[] fields = name.Split('|');
            ButtonStyle = style;
            sMainDevice = fields[0];
            iStartIndex = Convert.ToInt32(fields[1]);
            iCount = Convert.ToInt32(fields[2]);
            stack_button.Content = style.Replace("Style_Button_", "");
            ModifyTag();
        }

        /// <summary>
        /// Writes the button's tag again from the group's fields.
        /// </summary>
        public void ModifyTag()
        {
            stack_button.Tag = ButtonStyle + "|" + sMainDevice + "|" + iStartIndex + "|" + iCount;
        }
    }
}
