using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace PellaTia
{
    /// <summary>
    /// The room's control group: its members (this PC first, then those that joined), the
    /// style and colour to play, and the start of a sync on all of them.
    /// </summary>
    public partial class W_ControlGroup : Window
    {
        public W_ControlGroup()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CSyncUI.SystemEvents_DisplaySettingsChanged(sender, null);
            // An open room waits for members.
            if (CSyncControl.RunningMode == EnumRunningMode.Native)
                CSyncControl.RunningMode = EnumRunningMode.WaitMaster;
            UpdateUserList();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            CSyncUI._ControlGroup = null;
        }

        /// <summary>
        /// Keeps one item per member, in joining order, and drops those that left.
        /// </summary>
        internal void UpdateUserList()
        {
            var members = new[] { CSyncData.List_SyncHostInfo.FirstOrDefault() }.Concat(CSyncData.List_SyncUser_Buffer).Where(m => m != null).ToList();
            CSyncData.List_BindingData_UserItem.RemoveAll(item => !members.Any(m => m.ID.Equals(item.ItemID)));
            foreach (SyncHostInfo member in members.Where(m => !CSyncData.List_BindingData_UserItem.Any(item => item.ItemID.Equals(m.ID))))
            {
                CSyncData.List_BindingData_UserItem.Add(new BindingData_UserItem { ItemID = member.ID, ItemHostIP = member.HostIP, ItemColor = new byte[] { 0, 255, 0, 0 } });
            }
            for (int i = 0; i < CSyncData.List_BindingData_UserItem.Count; i++)
            {
                CSyncData.List_BindingData_UserItem[i].ItemPosIndex = i;
                CSyncData.List_BindingData_UserItem[i].ItemShowIndex = i;
            }
            Refresh();
        }

        /// <summary>
        /// Shows when a member's turn of the marquee comes.
        /// </summary>
        internal void Update_MarqueeEffect(int Delay, string ID)
        {
            BindingData_UserItem item = CSyncData.List_BindingData_UserItem.Find(x => x.ItemID.Equals(ID));
            if (item == null)
                return;
            Task.Delay(Math.Max(Delay, 0)).ContinueWith(t => { item.ItemPreview = true; Refresh(); })
                .ContinueWith(t => Task.Delay(500).Wait()).ContinueWith(t => { item.ItemPreview = false; Refresh(); });
        }

        private void Refresh()
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                foreach (BindingData_UserItem item in CSyncData.List_BindingData_UserItem)
                    item.ItemBrush = new SolidColorBrush(item.ItemPreview ? Colors.White : Color.FromRgb(item.ItemColor[1], item.ItemColor[2], item.ItemColor[3]));
                ListBox_Users.ItemsSource = null;
                ListBox_Users.ItemsSource = CSyncData.List_BindingData_UserItem;
            }));
        }

        private void Button_Invite_Click(object sender, RoutedEventArgs e)
        {
            CSyncUI.Show_InviteRoom();
        }

        /// <summary>
        /// Every member is to play the chosen style in the palette's colour: each is asked to get
        /// ready, and the room becomes the master of the sync.
        /// </summary>
        private void Button_Sync_Click(object sender, RoutedEventArgs e)
        {
            CSyncData.SelectStyleIndex = ComboBox_Style.SelectedIndex + 1;
            foreach (BindingData_UserItem item in CSyncData.List_BindingData_UserItem)
            {
                item.ItemStyleIndex = CSyncData.SelectStyleIndex;
                item.ItemColor = new byte[] { 0, ColorPalette.Array_ColorValue[0], ColorPalette.Array_ColorValue[1], ColorPalette.Array_ColorValue[2] };
                item.ItemSyncStatus = 1;
            }
            CSyncControl.RunningMode = EnumRunningMode.Master;
            CSyncUI.SetMouseCursor(true);
            CSyncControl.ControlThread(EnumThreaType.TSCheckSync, true);
            Refresh();
        }

        private void Button_Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
