/*
 * Lists the hosts in CSyncData.List_SyncCanInvite_Buffer as check boxes labelled by machine name,
 * and sends an invitation to each host the user checks. UpdateInviteList rebuilds the boxes from
 * the buffer on the UI thread. Button_InviteUser_Click later reads each box's checked state and
 * DataContext to find its host by ID. Both Exit and a finished invite close the window through
 * CSyncUI.Close_InviteRoom.
 */
using PellaTia.Properties;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PellaTia
{
    /// <summary>
    /// W_InviteRoom.xaml 的互動邏輯
    /// </summary>
    public partial class W_InviteRoom : Window
    {
        public W_InviteRoom()
        {
            InitializeComponent();
        }

        public static void Debug()
        {
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CSyncUI.SystemEvents_DisplaySettingsChanged(sender, null);
            UpdateInviteList();
        }

        private void Button_Exit_Click(object sender, RoutedEventArgs e)
        {
            CSyncUI.Close_InviteRoom();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_InviteUser_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < StackPanel_InviteList.Children.Count; i++)
            {
                // Only checked CheckBox children are invited; any other child is skipped.
                if (StackPanel_InviteList.Children[i] is CheckBox && (StackPanel_InviteList.Children[i] as CheckBox).IsChecked.Value)
                {
                    BindingData_HostItem Data = (StackPanel_InviteList.Children[i] as CheckBox).DataContext as BindingData_HostItem;
                    // Matches the host by ID, not by position, so a host that has left the buffer
                    // since the list was built is skipped.
                    SyncHostInfo BufferObject = CSyncData.List_SyncCanInvite_Buffer.Find(x => x.ID.Equals(Data.ItemID));
                    if (BufferObject != null)
                    {
                        // Marks the host as invited, then sends code 0501 with the same
                        // '%'-separated fields as a join request: ID, running mode, version code,
                        // room name and machine name.
                        BufferObject.RunningStatus = EnumRunningMode.Invitation;
                        CSyncSend.SendData(BufferObject.HostIP,
                                string.Format(CBaseData.CultureInfoUS, "0501%{0}%{1}%{2}%{3}%{4}"
                                ,
                                CSyncData.ID,
                                CSyncData.RunningModeValue,
                                CSyncData.VersionCode,
                                CSyncData.GroupRoomName,
                                CSyncData.MachineName));
                    }
                }
            }
            // Closes the window once every checked box has been processed, even if none was
            // checked.
            CSyncUI.Close_InviteRoom();
        }

        #region UI Control

        internal void UpdateInviteList()
        {
            // Queued on the UI thread with BeginInvoke, so this method returns before the boxes
            // change.
            StackPanel_InviteList.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The panel is 190 high per host, so 2 hosts give 380, while each box is 150 high.
                StackPanel_InviteList.Height = CSyncData.List_SyncCanInvite_Buffer.Count * 190;
                if (StackPanel_InviteList.Children.Count < CSyncData.List_SyncCanInvite_Buffer.Count)
                {
                    int Count = CSyncData.List_SyncCanInvite_Buffer.Count - StackPanel_InviteList.Children.Count;
                    for (int i = 0; i < Count; i++) StackPanel_InviteList.Children.Add(new CheckBox());
                }
                else if (StackPanel_InviteList.Children.Count > CSyncData.List_SyncCanInvite_Buffer.Count)
                {
                    // Trims boxes from the end until the box count equals the buffer count.
                    for (int i = StackPanel_InviteList.Children.Count; i > CSyncData.List_SyncCanInvite_Buffer.Count; i--)
                        StackPanel_InviteList.Children.RemoveAt(i - 1);
                }

                CheckBox BufferObject = null;
                // A reused box keeps its checked state; only its style, Tag and data are reset.
                // The i-th box therefore shows the i-th host's machine name.
                for (int i = 0; i < StackPanel_InviteList.Children.Count; i++)
                {
                    BufferObject = StackPanel_InviteList.Children[i] as CheckBox;
                    BufferObject.Width = StackPanel_InviteList.Width;
                    BufferObject.Height = 25 * 6;
                    BufferObject.Style = FindResource("Style_CheckBox_Invite") as Style;
                    BufferObject.Tag = i;

                    BindingData_HostItem Data = new BindingData_HostItem();
                    Data.ItemID = CSyncData.List_SyncCanInvite_Buffer[i].ID;
                    Data.ItemDisplayStr = CSyncData.List_SyncCanInvite_Buffer[i].MachineName;
                    Data.ItemHostIP = CSyncData.List_SyncCanInvite_Buffer[i].HostIP;
                    BufferObject.DataContext = Data;
                }
            }));
        }

        #endregion
    }
}
