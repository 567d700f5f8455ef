using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Win32;

namespace PellaTia
{
    /// <summary>
    /// The party sync's state: this PC (ID, name, addresses), the protocol's port and versions,
    /// the hosts seen on the LAN and the room's members, the running mode, and the sync command
    /// that is shared with the lighting engine through the registry (key "Sync").
    /// </summary>
    public static class CSyncData
    {
        /// <summary>
        /// The UDP port of the protocol on every PC.
        /// </summary>
        public static int SyncCommunicationPort = 50505;
        /// <summary>
        /// This PC's IPv4 address, and the broadcast address of its network; Init finds both
        /// unless they were set before it.
        /// </summary>
        public static string LocalAddress;
        public static string LocalNetwork;
        public static string ID;
        public static string MachineName = Environment.MachineName;
        public static string GroupRoomName = "";
        /// <summary>
        /// The protocol version of this PC, and the lowest version it accepts from a peer (PVC)
        /// and asks of its members (MVC).
        /// </summary>
        public static int VersionCode = 1;
        public static int RequirementPVC = 1;
        public static int RequirementMVC = 1;
        /// <summary>
        /// Timer ticks (2 s each) without news before a host is dropped.
        /// </summary>
        public static int MaxBreakCounts = 3;

        public static bool IsRunning;
        public static EnumRunningMode CurrentRunningMode = EnumRunningMode.Sleep;
        public static int RunningModeValue = (int)EnumRunningMode.Sleep;
        public static SyncHostInfo CurrentConnectHostInfo;
        public static SyncHostInfo ConnectingHostInfo;

        /// <summary>
        /// Every host seen; entry 0 is this PC.
        /// </summary>
        public static List<SyncHostInfo> List_SyncHostInfo = new List<SyncHostInfo>();
        public static List<SyncHostInfo> List_SyncGroupRoom_Buffer = new List<SyncHostInfo>();
        public static List<SyncHostInfo> List_SyncCanInvite_Buffer = new List<SyncHostInfo>();
        public static List<SyncHostInfo> List_SyncGroupInvite_Buffer = new List<SyncHostInfo>();
        /// <summary>
        /// The members that joined this PC's room.
        /// </summary>
        public static List<SyncHostInfo> List_SyncUser_Buffer = new List<SyncHostInfo>();
        /// <summary>
        /// The room's members as the control group shows and drives them; made at first use, as
        /// its items hold the window's brushes and styles.
        /// </summary>
        public static List<BindingData_UserItem> List_BindingData_UserItem => lUserItems ?? (lUserItems = new List<BindingData_UserItem>());
        private static List<BindingData_UserItem> lUserItems;
        public static bool SyncHostInfo_Changed;

        /// <summary>
        /// The room's grid of places: columns and rows as entered (I) and as drawn (D).
        /// </summary>
        public static int GridCols_I = 13;
        public static int GridRows_I = 5;
        public static int GridCols_D = 13;
        public static int GridRows_D = 5;
        public static int GridTotals = 65;

        public static int SelectStyleIndex;
        public static int CurrentSNumber;
        public static int SyncCode;
        public static int iMusicVolume;
        public static int iMusicVolumeL;
        public static int iMusicVolumeR;

        private static int iSyncCommand;
        private static int iSyncMode;
        private static string sSyncSettings = "";

        /// <summary>
        /// The command for the lighting engine (0x0101 get ready, 0x0201 play SyncSettings,
        /// 0x0102 stopped), kept in the registry so that the engine reads it.
        /// </summary>
        public static int SyncCommand
        {
            get { return iSyncCommand; }
            set { iSyncCommand = value; CRegistry.SetKeyValue("Sync", "SyncCommand", value.ToString(CBaseData.CultureInfoUS), RegistryValueKind.String); }
        }

        public static int SyncMode
        {
            get { return iSyncMode; }
            set { iSyncMode = value; CRegistry.SetKeyValue("Sync", "SyncMode", value.ToString(CBaseData.CultureInfoUS), RegistryValueKind.String); }
        }

        /// <summary>
        /// The effect to play: "style,type,R,G,B,delay".
        /// </summary>
        public static string SyncSettings
        {
            get { return sSyncSettings; }
            set { sSyncSettings = value ?? ""; CRegistry.SetKeyValue("Sync", "SyncSettings", sSyncSettings, RegistryValueKind.String); }
        }

        /// <summary>
        /// Reads again the command and mode that the lighting engine wrote.
        /// </summary>
        public static void NotifyChange()
        {
            int.TryParse(CRegistry.GetKeyValue("Sync", "SyncCommand"), out iSyncCommand);
            int.TryParse(CRegistry.GetKeyValue("Sync", "SyncMode"), out iSyncMode);
        }

        /// <summary>
        /// Finds this PC's identity and addresses, enters it as host 0 and starts the sync
        /// service; false when the PC has no IPv4 network.
        /// </summary>
        public static bool Init()
        {
            if (string.IsNullOrEmpty(LocalAddress))
            {
                UnicastIPAddressInformation address = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                if (address == null)
                {
                    // the window then closes, and its close sets this PC's entry to Sleep
                    List_SyncHostInfo.Add(new SyncHostInfo { RunningStatus = EnumRunningMode.Native });
                    return false;
                }
                LocalAddress = address.Address.ToString();
                byte[] ip = address.Address.GetAddressBytes(), mask = address.IPv4Mask.GetAddressBytes();
                LocalNetwork = new IPAddress(ip.Select((b, i) => (byte)(b | ~mask[i])).ToArray()).ToString();
            }
            if (string.IsNullOrEmpty(ID))
            {
                ID = CRegistry.GetKeyValue("Sync", "ID");
                if (ID == "")
                {
                    ID = Guid.NewGuid().ToString("N");
                    CRegistry.SetKeyValue("Sync", "ID", ID, RegistryValueKind.String);
                }
            }
            List_SyncHostInfo.Clear();
            List_SyncHostInfo.Add(new SyncHostInfo { ID = ID, HostIP = LocalAddress, GroupRoomName = GroupRoomName, MachineName = MachineName, RunningStatus = EnumRunningMode.Native });
            IsRunning = true;
            return CSyncControl.Init();
        }
    }
}
