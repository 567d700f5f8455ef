/*
 * Each row stands for one remote host named by RemoteHostID. Checking its box unchecks every other
 * row, records the host as the connecting one and sends it a "0301" message carrying this
 * machine's details. Unchecking sends "0401" and clears the connecting host.
 */
namespace PellaTia
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UC_HostList.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HostList : UserControl
    {
        public string RemoteHostID = "";

        public UC_HostList() { InitializeComponent(); }

        private void CheckBox_SwitchMode_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_SwitchMode.Tag = "In";
            // Assumes the parent is a StackPanel holding only UC_HostList rows. Unchecking a row
            // that was checked runs its Unchecked handler, which sends that host "0401" and clears
            // ConnectingHostInfo before it is set below.
            foreach (UC_HostList z in (Parent as StackPanel).Children)
                if (z.RemoteHostID != RemoteHostID) z.SetUIRunningMode = false;

            CSyncData.ConnectingHostInfo = CSyncData.List_SyncHostInfo.Find(x => x.ID.Equals(RemoteHostID));
            if (CSyncData.ConnectingHostInfo != null) CSyncSend.SendData(CSyncData.ConnectingHostInfo.HostIP, string.Format(CBaseData.CultureInfoUS, "0301%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName));

            CSyncData.SyncHostInfo_Changed = true;
        }

        private void CheckBox_SwitchMode_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_SwitchMode.Tag = "Out";
            SyncHostInfo HostInfo = CSyncData.List_SyncHostInfo.Find(x => x.ID.Equals(RemoteHostID));
            if (HostInfo != null) CSyncSend.SendData(HostInfo.HostIP, string.Format(CBaseData.CultureInfoUS, "0401%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName));

            CSyncData.ConnectingHostInfo = null;
        }


        /// <summary>
        /// Setting IsChecked raises Checked or Unchecked only when the value actually changes.
        /// </summary>
        private bool SetUIRunningMode { set { CheckBox_SwitchMode.IsChecked = value; } }
    }
}
