/*
 * Shows the group invitations waiting in CSyncData.List_SyncGroupInvite_Buffer as radio buttons
 * and lets the user accept one. Checking a button stores that invite's ID in SelectID. Join looks
 * that ID up in the buffer, sends a "0301" message to the inviting host's IP, removes the invite
 * and flags the shared host data as changed. UpdateGroupInviteList rebuilds the buttons from the
 * buffer and is internal, so other code can refresh the list while the window is open.
 */
using PellaTia.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PellaTia
{
    /// <summary>
    /// W_GroupInviteRoom.xaml 的互動邏輯
    /// </summary>
    public partial class W_GroupInviteRoom : Window
    {
        /// <summary>
        /// Stays empty until a radio button is checked; until then Join sends nothing and only
        /// closes the window.
        /// </summary>
        private string SelectID = "";

        public W_GroupInviteRoom()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CSyncUI.SystemEvents_DisplaySettingsChanged(sender, null);
            UpdateGroupInviteList();
        }

        private void Button_Exit_Click(object sender, RoutedEventArgs e)
        {
            CSyncUI.Close_GroupInviteRoom();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void RadioButton_Buffer_Checked(object sender, RoutedEventArgs e)
        {
            // The DataContext is the BindingData_HostItem that UpdateGroupInviteList attached to
            // this button.
            SelectID = ((sender as RadioButton).DataContext as BindingData_HostItem).ItemID;
        }

        private void Button_JoinInviteGroup_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(SelectID))
            {
                // The invite may have left the buffer since the list was built; a null result
                // skips the send.
                SyncHostInfo BufferTarget = CSyncData.List_SyncGroupInvite_Buffer.Find(x => x.ID.Equals(SelectID));
                if (BufferTarget != null)
                {
                    // The fields follow the code 0301, separated by '%'. They are formatted with
                    // the US culture, so the text does not depend on the user's locale.
                    CSyncSend.SendData(BufferTarget.HostIP,
                        string.Format(CBaseData.CultureInfoUS, "0301%{0}%{1}%{2}%{3}%{4}"
                        ,
                        CSyncData.ID,
                        CSyncData.RunningModeValue,
                        CSyncData.VersionCode,
                        CSyncData.GroupRoomName,
                        CSyncData.MachineName));
                    CSyncData.List_SyncGroupInvite_Buffer.Remove(BufferTarget);
                    CSyncData.SyncHostInfo_Changed = true;
                }
            }
            // Closes the window whether or not an invite was sent.
            CSyncUI.Close_GroupInviteRoom();
        }

        #region UI Control

        internal void UpdateGroupInviteList()
        {
            // BeginInvoke queues the rebuild on the panel's UI thread. Callers on other threads
            // can therefore use this method, and the panel changes only after the method has
            // returned.
            StackPanel_GroupInviteList.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The panel is 176 high per invite, so 3 invites give 528, while each button is
                // 150 high.
                StackPanel_GroupInviteList.Height = CSyncData.List_SyncGroupInvite_Buffer.Count * 176;
                if (StackPanel_GroupInviteList.Children.Count < CSyncData.List_SyncGroupInvite_Buffer.Count)
                {
                    int Count = CSyncData.List_SyncGroupInvite_Buffer.Count - StackPanel_GroupInviteList.Children.Count;
                    for (int i = 0; i < Count; i++) StackPanel_GroupInviteList.Children.Add(new RadioButton());
                }
                else if (StackPanel_GroupInviteList.Children.Count > CSyncData.List_SyncGroupInvite_Buffer.Count)
                {
                    // Removes buttons from the end. For example, with 5 buttons and 3 invites it
                    // removes index 4, then index 3.
                    for (int i = StackPanel_GroupInviteList.Children.Count; i > CSyncData.List_SyncGroupInvite_Buffer.Count; i--)
                        StackPanel_GroupInviteList.Children.RemoveAt(i - 1);
                }

                RadioButton BufferObject = null;
                // Every button, reused or new, gets its style, index Tag and data again. The i-th
                // button therefore always shows the i-th buffered invite, labelled by its group
                // room name.
                for (int i = 0; i < StackPanel_GroupInviteList.Children.Count; i++)
                {
                    BufferObject = StackPanel_GroupInviteList.Children[i] as RadioButton;
                    BufferObject.Width = StackPanel_GroupInviteList.Width;
                    BufferObject.Height = 25 * 6;
                    BufferObject.Style = FindResource("Style_RadioButton_GroupInvite") as Style;
                    BufferObject.Tag = i;
                    // Wires the handler that records SelectID when this button is checked.
                    BufferObject.Checked += new RoutedEventHandler(RadioButton_Buffer_Checked);

                    BindingData_HostItem Data = new BindingData_HostItem();
                    Data.ItemID = CSyncData.List_SyncGroupInvite_Buffer[i].ID;
                    Data.ItemDisplayStr = CSyncData.List_SyncGroupInvite_Buffer[i].GroupRoomName;
                    Data.ItemHostIP = CSyncData.List_SyncGroupInvite_Buffer[i].HostIP;
                    BufferObject.DataContext = Data;
                }
            }));
        }

        #endregion
    }
}
