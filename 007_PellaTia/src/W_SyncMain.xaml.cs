/*
 * Main window. On load it initializes the sync data, and on close it stops the server and disposes
 * the control layer. In between it lets the user create a group room, review invitations and pick
 * hosts to join. Creating a room runs the CreateRoom dialog, then reads the CreateRoom flag and
 * the values the dialog left in CSyncData. It then shows the control group panel, and Add stays
 * disabled until Trash hides the panel again. UpdateHostList, SetInviteAlert and ClearAllJoinIn
 * push their changes onto the UI thread with BeginInvoke, and other code reaches this window
 * through CSyncUI._SyncMain.
 */
using PellaTia.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PellaTia
{
    public partial class W_SyncMain : Window
    {
        public W_SyncMain()
        {
            InitializeComponent();
            // Registers this instance so CSyncUI and other code can reach the window's members.
            CSyncUI._SyncMain = this;
        }

        #region Windows Control
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CSyncUI.SystemEvents_DisplaySettingsChanged(sender, null);

            // If initialization fails, the window shows a message and closes, and that close still
            // runs Window_Closing.
            if (!CSyncData.Init())
            {
                System.Windows.MessageBox.Show("Not Support!");
                Close();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Runs on every close, including the one that follows a failed Init.
            CSyncServer.Stop();
            CSyncControl.Dispose();
        }

        private void Button_Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Button_Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
        /// <summary>
        /// 建立新群組
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddRoom_Click(object sender, RoutedEventArgs e)
        {
            CSyncUI.Show_CreateRoom();

            #region 新增多同步顯示
            // Create in W_CreateRoom sets this flag to true, and Exit sets it to false.
            if (CSyncUI.CreateRoom)
            {
                // After the dialog's clamping, columns and rows are at least 13 and 5 unless
                // negative. This check therefore mostly rejects a blank or whitespace name, which
                // collapses the panel instead.
                if (!string.IsNullOrWhiteSpace(CSyncData.GroupRoomName) && CSyncData.GridCols_I > 0 && CSyncData.GridRows_I > 0)
                {
                    Label_ControlGroup_Name.Content = "Name : " + CSyncData.GroupRoomName;
                    Label_ControlGroup_HostIP.Content = "IP : " + CSyncData.LocalAddress;
                    Canvas_ControlGroup.Visibility = Visibility.Visible;
                    CSyncUI._SyncMain.Button_AddRoom.IsEnabled = false;
                    // Unchecks every host row before the control group is shown. The unchecking is
                    // queued and runs later on the UI thread.
                    ClearAllJoinIn();
                    CSyncUI.Show_ControlGroup();
                }
                else Canvas_ControlGroup.Visibility = Visibility.Collapsed;

                // Reset so that a later click does not reuse this result.
                CSyncUI.CreateRoom = false;
            }
            #endregion
        }

        private void Button_InviteAlert_Click(object sender, RoutedEventArgs e)
        {
            CSyncUI.Show_GroupInviteRoom();
        }

        private void Button_Control_Click(object sender, RoutedEventArgs e)
        {
            ClearAllJoinIn();
            CSyncUI.Show_ControlGroup();
        }

        private void Button_Trash_Click(object sender, RoutedEventArgs e)
        {
            // Only WaitMaster is switched back to Native; any other mode is left as it is.
            if (CSyncControl.RunningMode == EnumRunningMode.WaitMaster)
                CSyncControl.RunningMode = EnumRunningMode.Native;

            Canvas_ControlGroup.Visibility = Visibility.Collapsed;
            CSyncUI._SyncMain.Button_AddRoom.IsEnabled = true;
        }

        #region UI Control
        internal void UpdateHostList()
        {
            StackPanel_HostList.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The panel is 156 high per room, so 4 rooms give 624.
                StackPanel_HostList.Height = CSyncData.List_SyncGroupRoom_Buffer.Count * (26 * 6);
                if (StackPanel_HostList.Children.Count < CSyncData.List_SyncGroupRoom_Buffer.Count)
                {
                    int Count = CSyncData.List_SyncGroupRoom_Buffer.Count - StackPanel_HostList.Children.Count;
                    for (int i = 0; i < Count; i++) StackPanel_HostList.Children.Add(new UC_HostList());
                }
                else if (StackPanel_HostList.Children.Count > CSyncData.List_SyncGroupRoom_Buffer.Count)
                {
                    for (int i = StackPanel_HostList.Children.Count; i > CSyncData.List_SyncGroupRoom_Buffer.Count; i--)
                        StackPanel_HostList.Children.RemoveAt(i - 1);
                }

                UC_HostList BufferObject = null;
                // Rows are matched to rooms by index, and each row shows its room's group name and
                // host IP.
                for (int i = 0; i < CSyncData.List_SyncGroupRoom_Buffer.Count; i++)
                {
                    if (i < StackPanel_HostList.Children.Count)
                    {
                        BufferObject = StackPanel_HostList.Children[i] as UC_HostList;
                        BufferObject.RemoteHostID = CSyncData.List_SyncGroupRoom_Buffer[i].ID;
                        BufferObject.Label_PCName.Content = CSyncData.List_SyncGroupRoom_Buffer[i].GroupRoomName;
                        BufferObject.Label_PCInfo.Content = CSyncData.List_SyncGroupRoom_Buffer[i].HostIP;
                        // The switch is checked only on the row whose ID matches the connected
                        // host, and on no row when there is no connection.
                        if (CSyncData.CurrentConnectHostInfo == null) BufferObject.CheckBox_SwitchMode.IsChecked = false;
                        else BufferObject.CheckBox_SwitchMode.IsChecked = BufferObject.RemoteHostID.Equals(CSyncData.CurrentConnectHostInfo.ID);
                    }
                }
            }));
        }

        internal void SetInviteAlert(bool Status)
        {
            Button_InviteAlert.Dispatcher.BeginInvoke((Action)(() =>
            {
                // True shows the invitation alert button; false collapses it.
                Button_InviteAlert.Visibility = (Status ? Visibility.Visible : Visibility.Collapsed);
            }));
        }

        public void ClearAllJoinIn()
        {
            StackPanel_HostList.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Each child is cast to UC_HostList, because UpdateHostList adds only that type.
                foreach (UC_HostList BufferObject in StackPanel_HostList.Children)
                {
                    BufferObject.CheckBox_SwitchMode.IsChecked = false;
                }
            }));
        }
        #endregion
    }
}
