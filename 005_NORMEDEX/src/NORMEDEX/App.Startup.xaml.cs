using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Windows;
using PellaTia;

namespace NORMEDEX
{
    /// <summary>
    /// The engine's shared state and its start: the log, the lighting engine (main_control), the
    /// loop of the lighting SDK, the board controllers and the registry watchers.
    /// </summary>
    public partial class App : Application
    {
        internal static RenbeZa LogMessage;
        internal static CControl main_control = null;
        internal static MainLoopForSDK SDKLoop;
        internal static COLED_Handler OLED;
        private static ManagementEventWatcher CycleNumberWatcher, SyncCommandWatcher;

        /// <summary>
        /// The boards' LED controllers that were found (null when absent).
        /// </summary>
        public static Nuvoton_7B12_MCU Device_7B12;
        public static Nuvoton_7B12_MCU Device_7B16;
        public static Nuvoton_7B10_MCU Device_7B10;
        public static Nuvoton_7B10_MCU Device_7ZW0Led;

        /// <summary>
        /// The parts that have the UI's focus, the first one leading.
        /// </summary>
        public static List<int> List_FocusIndex = new List<int>();
        public static bool bNoSingleType;
        public static bool bDefaultWhite;
        public static bool[] bITE4AllSyncType { get => CControl.bITE4AllSyncType; set => CControl.bITE4AllSyncType = value; }
        public static bool[] bITE5AllSyncType { get => CControl.bITE5AllSyncType; set => CControl.bITE5AllSyncType = value; }
        public static ProfileFunction ProfileInformation;

        /// <summary>
        /// The board's environment flags, set when the board is one of those models.
        /// </summary>
        public static bool bB915_H410_Enviroment;
        public static bool bB916_Z490_Enviroment;
        public static bool bB931_Z490_Enviroment;
        public static bool bB929_B460_Enviroment;
        public static bool bGlobalState;
        public static bool Setting_Stop_MB;
        public static bool bSupportJARGBGen2Port1;
        public static bool bSupportJARGBGen2Port2;
        public static bool bSupportJARGBGen2Port3;
        public static bool bSupportJARGBGen2Port4;
        /// <summary>
        /// For each JARGB port, the fixed ids of its strips and their LED counts.
        /// </summary>
        public static List<List<int>> listFixIDJARGBGen2 = new List<List<int>>();
        public static List<List<int>> listLEDNumJARGBGen2 = new List<List<int>>();

        /// <summary>
        /// The PC's identity, read from the registry's hardware description at start.
        /// </summary>
        public static int mbID;
        public static string manu = "";
        public static string Product = "";
        public static string Version = "";
        public static string CPU_Name = "";
        public static string VGA_Name = "";
        public static string VGA0_VID = "";
        public static string VGA0_DID = "";
        public static string VGA0_SSID = "";
        public static string VGA0_SVID = "";
        public static string ddrMaxWidth = "";
        public static string ddrSize = "";

        /// <summary>
        /// The mutex that the programs using the board's USB sensors share.
        /// </summary>
        public static IntPtr IntPtr_MCU = IntPtr.Zero;

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        /// <summary>
        /// The lines of a data file, or none when it is missing.
        /// </summary>
        public static List<string> GetFileContent_List(string sPath) => CS_CommonAPI.C_File.GetFileContent_List(sPath);

        /// <summary>
        /// Keeps the chained cooler devices' order (the LED value SSimulationData, device numbers
        /// separated by commas) to the devices that answer now: those past the count are dropped
        /// and new ones are added at the end.
        /// </summary>
        public static void Sort_Liberator_Device(string sSimulationData)
        {
            int iCount = main_control?.Device_Liberator?.Device_Count ?? 0;
            List<int> order = (sSimulationData ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => int.TryParse(s, out int n) ? n : -1).Where(n => n >= 0 && n < iCount).Distinct().ToList();
            order.AddRange(Enumerable.Range(0, iCount).Where(n => !order.Contains(n)));
            CRegistry.SetKeyValue("LED", "SSimulationData", string.Join(",", order), Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// The first graphics card's name and PCI ids (its PNP id "PCI\VEN_v&DEV_d&SUBSYS_ss sv..."),
        /// and the first memory module's speed and size, each after its slot ("DIMM_A1 (3200MHz)",
        /// "DIMM_A1 (16GB)"), as WMI gives them; empty where WMI finds nothing.
        /// </summary>
        private static void ReadCardAndMemory()
        {
            foreach (ManagementObject mo in new ManagementObjectSearcher("Select * From Win32_VideoController").Get())
            {
                VGA_Name = Convert.ToString(mo["Name"]);
                Match id = Regex.Match(Convert.ToString(mo["PNPDeviceID"]), @"VEN_(\w{4})&DEV_(\w{4})&SUBSYS_(\w{4})(\w{4})");
                VGA0_VID = id.Groups[1].Value;
                VGA0_DID = id.Groups[2].Value;
                VGA0_SSID = id.Groups[3].Value;
                VGA0_SVID = id.Groups[4].Value;
                break;
            }
            foreach (ManagementObject mo in new ManagementObjectSearcher("Select * From Win32_PhysicalMemory").Get())
            {
                ddrMaxWidth = mo["DeviceLocator"] + " (" + mo["Speed"] + "MHz)";
                ddrSize = mo["DeviceLocator"] + " (" + Convert.ToUInt64(mo["Capacity"]) / (1024 * 1024 * 1024) + "GB)";
                break;
            }
        }

        /// <summary>
        /// Starts the engine: the log, the board controllers, the lighting engine with its
        /// effect threads, the registry watchers (the cycle number, the party sync's command and,
        /// with the OLED board, the OLED commands) and the loop of the lighting SDK.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LogMessage = new RenbeZa("NORMEDEX", AppDomain.CurrentDomain.BaseDirectory);
            CPU_Name = Convert.ToString(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString", "") ?? "");
            Product = Convert.ToString(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "") ?? "");
            manu = Convert.ToString(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardManufacturer", "") ?? "");
            Version = Convert.ToString(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardVersion", "") ?? "");
            ReadCardAndMemory();

            // The board model holds its id after "MS-", for example "... (MS-7B12)".
            int.TryParse(Product.IndexOf("MS-") > -1 ? new string(Product.Substring(Product.IndexOf("MS-") + 3).TakeWhile(Uri.IsHexDigit).ToArray()) : "",
                System.Globalization.NumberStyles.HexNumber, null, out mbID);
            // The OLED board controller serves the boards that its code names (the OLED board and
            // 31833); on the others the 7B12 controller is looked for under the board's id, and it
            // drives the 7B16 board in that board's own layout.
            if (mbID == (int)PID.OLED || mbID == 31833)
            {
                var board = new Nuvoton_7B10_MCU();
                if (board.Init((ushort)mbID))
                    Device_7B10 = board;
            }
            else if (Nuvoton_7B12_MCU.IsDeviceConnect("MS-" + mbID.ToString("X4")))
            {
                var mcu = new Nuvoton_7B12_MCU();
                if (mcu.Init())
                {
                    mcu.InitData();
                    if (mbID == 0x7B16)
                        Device_7B16 = mcu;
                    else
                        Device_7B12 = mcu;
                }
            }

            CLEDParser.LoadData();
            main_control = new CControl();
            main_control.SyncThreadSwitch(false);
            // The 800 board's controller serves the parts that use it, as the lighting app's page for it.
            if (CLEDParser.List_PartItem.Any(p => p.Chipest?.Contains(SyncData.EnumChipest.NUC126_MB800) == true))
            {
                main_control.Device_MB_800 = new Class_MB_800();
                main_control.Device_MB_800.Initial();
            }
            CycleNumberWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                (CRegistry.PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\") + "' AND ValueName = 'CycleNumber'"));
            CycleNumberWatcher.EventArrived += main_control.RegEvent_SDKWatcher_EventArrived;
            CycleNumberWatcher.Start();
            SyncCommandWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                (CRegistry.PELRAVEL_Project_Path + "\\Sync").Replace(@"\", @"\\") + "' AND ValueName = 'SyncCommand'"));
            SyncCommandWatcher.EventArrived += main_control.RegEvent_SyncCommand_EventArrived;
            SyncCommandWatcher.Start();

            // The OLED handler drives the OLED board's controller and starts its own watcher.
            if (Device_7B10 != null)
                OLED = new COLED_Handler();

            SDKLoop = new MainLoopForSDK();
            SDKLoop.Start();
        }
    }
}
