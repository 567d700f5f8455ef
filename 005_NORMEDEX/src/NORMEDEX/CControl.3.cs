using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using MysticLight_AllDevice.Device.CPU_FAN.MS4425;
using MysticLight_AllDevice.Device.Mouse.GM50;
using NAudio.CoreAudioApi;
using PellaTia;
using SyncData;

namespace NORMEDEX
{
    /// <summary>
    /// The IDs of the boards' OLED controllers.
    /// </summary>
    internal enum PID
    {
        OLED = 0x7B10
    }

    /// <summary>
    /// The lighting engine's core: the devices, the effect threads and their state, and the
    /// loops that drive the PC's LED parts (CLEDParser.List_PartItem). In the normal mode the
    /// board, graphics-card and third-party loops apply every part again after the lighting
    /// app's Apply (LED value ML_UI_Apply "True"); in the sync mode the sync loop plays the party
    /// sync's effects (key Sync: SyncCommand 0x0101 get ready, 0x0201 play SyncSettings).
    /// </summary>
    internal partial class CControl
    {
        /// <summary>
        /// The counters of the graphics cards' breathing, one pair per card and one for SLI.
        /// </summary>
        internal class VGA_Control
        {
            public int Breathing_Illumination_Run_GTX1_Counts, Breathing_Illumination_Run_GTX1_Value = 10;
            public int Breathing_Illumination_Run_GTX2_Counts, Breathing_Illumination_Run_GTX2_Value = 10;
            public int Breathing_Illumination_Run_GTX3_Counts, Breathing_Illumination_Run_GTX3_Value = 10;
            public int Breathing_Illumination_Run_GTX4_Counts, Breathing_Illumination_Run_GTX4_Value = 10;
            public int Breathing_Illumination_Run_GTX5_Counts, Breathing_Illumination_Run_GTX5_Value = 10;
            public int Breathing_Illumination_Run_GTX6_Counts, Breathing_Illumination_Run_GTX6_Value = 10;
            public int Breathing_Illumination_Run_GTX7_Counts, Breathing_Illumination_Run_GTX7_Value = 10;
            public int Breathing_Illumination_Run_GTX8_Counts, Breathing_Illumination_Run_GTX8_Value = 10;
            public int Breathing_Illumination_Run_SLI_Counts, Breathing_Illumination_Run_SLI_Value = 10;
        }

        #region devices
        internal Class_GM50 Device_GM50;
        internal Nuvoton_MS4425_CPUFAN Device_MS4425_CPUFAN;
        internal AMD_Prism_LED Device_AMD_Prosm;
        internal Class_Liberator Device_Liberator;
        internal Nuvoton_7B10_MCU Device_905D;
        internal MB_Control mb_control = new MB_Control();
        internal VGA_Control vga_control = new VGA_Control();
        /// <summary>
        /// The notebook keyboard's HID handle, and the audio device whose level the music
        /// styles follow.
        /// </summary>
        internal IntPtr NB_Keyboard_Handle = IntPtr.Zero;
        internal MMDevice SelectedDevice;
        #endregion

        #region threads
        internal Thread Thread_MB_LED, Thread_VGA_LED, Thread_Sync_LED, Thread_ThirdParty_LED, Thread_TimerMusic;
        internal ThreadStart ThreadStart_MB_LED, ThreadStart_VGA_LED, ThreadStart_Sync_LED, ThreadStart_ThirdParty_LED, ThreadStart_TimerMusic;
        internal Thread Thread_TimerNV1_LED, Thread_TimerNV2_LED, Thread_TimerNV3_LED, Thread_TimerNV4_LED, Thread_TimerNV5_LED, Thread_TimerNV6_LED, Thread_TimerNV7_LED, Thread_TimerNV8_LED, Thread_TimerNVSLI_LED;
        internal ThreadStart ThreadStart_TimerNV1_LED, ThreadStart_TimerNV2_LED, ThreadStart_TimerNV3_LED, ThreadStart_TimerNV4_LED, ThreadStart_TimerNV5_LED, ThreadStart_TimerNV6_LED, ThreadStart_TimerNV7_LED, ThreadStart_TimerNV8_LED, ThreadStart_TimerNVSLI_LED;
        internal Thread Thread_TimerNBKB_LED, Thread_TimerNBECRAM_LED, Thread_TimerSPBSIO1_LED, Thread_TimerSPBSIO2_LED;
        internal ThreadStart ThreadStart_TimerNBKB_LED, ThreadStart_TimerNBECRAM_LED, ThreadStart_TimerSPBSIO1_LED, ThreadStart_TimerSPBSIO2_LED;
        #endregion

        #region state
        /// <summary>
        /// Per part: 0 when it is to be applied, 1 once applied, -1 unset in the sync mode.
        /// </summary>
        internal int[] Array_DeviceEffectCounts, Array_DeviceColorCounts, Array_DeviceRainbowCounts;
        internal static bool[] bITE4AllSyncType, bITE5AllSyncType;
        internal bool runMB = true, runVGA = true;
        internal bool bIsInitialed, bMusicSet, bMB_Music, b7B12_Special;
        /// <summary>
        /// The styles and colour of the one-shot effects of the sync mode.
        /// </summary>
        internal EnumStyle NV_Style, NBKB_Style, SPB_SIO_Style;
        internal byte SPBSIO_R, SPBSIO_G, SPBSIO_B;
        /// <summary>
        /// The audio levels (0 to 100) and their derived values for the music styles.
        /// </summary>
        internal int iMusicVolume, iMusicVolumeL, iMusicVolumeR, iMusicVolumeCount;
        internal int Value, ValueL, ValueR;
        internal int Interval = 100;
        internal Random crandom = new Random();
        internal List<List<int>> ExtendValue = new List<List<int>>();
        /// <summary>
        /// The JARGB effect threads' switches, per port (0 for all).
        /// </summary>
        internal bool[] bJARGBThread = new bool[5];
        #endregion

        /// <summary>
        /// The registry key whose values the parts share with other programs (the multi-device
        /// sync codes).
        /// </summary>
        internal string MultiDeviceKey = CRegistry.PELRAVEL_Project_Path + @"\MultiDevice";

        public CControl()
        {
            Device_GM50 = Open(new Class_GM50(), d => d.Init());
            Device_MS4425_CPUFAN = Open(new Nuvoton_MS4425_CPUFAN(), d => d.Init());
            Device_AMD_Prosm = Open(new AMD_Prism_LED(), d => d.Init());
        }

        private static T Open<T>(T driver, Func<T, bool> init) where T : class
        {
            try
            {
                return init(driver) ? driver : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A value of a key under HKEY_LOCAL_MACHINE, as text; "" when missing.
        /// </summary>
        internal string GetExternalKeyValue(string Key, string Name) =>
            Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + Key.TrimEnd('\\'), Name, "") ?? "");

        internal void SetExternalKeyValue(string Key, string Name, object Value, RegistryValueKind Kind) =>
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + Key.TrimEnd('\\'), Name, Value, Kind);

        internal void SetThreadJARGBSwitch(bool bOn, int Port)
        {
            if (Port == 0)
                for (int i = 0; i < bJARGBThread.Length; i++)
                    bJARGBThread[i] = bOn;
            else
                bJARGBThread[Port] = bOn;
        }

        /// <summary>
        /// Every part dark, through the off commands of its chipset.
        /// </summary>
        internal void SetAllLEDOff()
        {
            try
            {
                SetJLED();
                Device_GM50?.Static(0, 0, 0);
                Device_MS4425_CPUFAN?.Set_SyncStatic(0, 0, 0);
                Device_AMD_Prosm?.AMD_Prism_AllLED_OFF(0, 0, 0, 0);
            }
            catch (Exception ex)
            {
                App.LogMessage?.WriteErrLog("SetAllLEDOff " + ex.Message);
            }
        }

        private static bool ApplyRequested()
        {
            if (CRegistry.GetKeyValue("LED", "ML_UI_Apply") != "True")
                return false;
            CRegistry.SetKeyValue("LED", "ML_UI_Apply", "False", RegistryValueKind.String);
            return true;
        }

        /// <summary>
        /// Runs the apply of every part of the kind that is due, once.
        /// </summary>
        private void ApplyParts(Func<PartItem, bool> kind, Action<PartItem> apply)
        {
            List<PartItem> parts = CLEDParser.List_PartItem;
            for (int i = 0; i < parts.Count && i < Array_DeviceEffectCounts.Length; i++)
            {
                if (Array_DeviceEffectCounts[i] == 0 && kind(parts[i]))
                {
                    try
                    {
                        apply(parts[i]);
                    }
                    catch (Exception ex)
                    {
                        App.LogMessage?.WriteErrLog("Apply " + parts[i].ShowName + " " + ex.Message);
                    }
                    Array_DeviceEffectCounts[i] = 1;
                }
            }
        }

        private static byte Style(PartItem part) => (byte)part.Style[part.StyleSelectIndex];

        private static byte Speed(PartItem part) => (byte)part.Speed[part.Speed.Length - 1];

        private static byte Bright(PartItem part) => (byte)part.Brightness[part.Brightness.Length - 1];

        /// <summary>
        /// The board loop: after an Apply it reloads the parts, then applies each board part
        /// (ItemType "M...") to its controller: the 7B12/7B16 controller's area of the part's
        /// name (the whole board for others), or the OLED board's area given in the part's
        /// ExtendParameter1.
        /// </summary>
        private void TimerControlMB()
        {
            while (true)
            {
                if (ApplyRequested())
                {
                    CLEDParser.LoadData();
                    SyncThreadSwitchCounts(0);
                }
                ApplyParts(p => p.ItemType != null && p.ItemType.StartsWith("M"), part =>
                {
                    if (App.Device_7B10 != null)
                    {
                        byte area = (byte)((part.ExtendParameter1 as List<int>)?.FirstOrDefault() ?? 1);
                        NUC126_7B10_Set_LED_Data(area, Style(part), area == 1, false, part.RGBValue[0], part.RGBValue[1], part.RGBValue[2], Speed(part), Bright(part), 1);
                        App.Device_7B10.Set_SendLedSetting(false);
                    }
                    else if (App.Device_7B12 != null)
                    {
                        bool bArea = Enum.TryParse(part.DeviceName[0].ToString(), out Nuvoton_7B12_MCU.DeviceName area);
                        NUC126_7B12_Set_LED_Data(bArea ? area : Nuvoton_7B12_MCU.DeviceName.AllBoard, Style(part), !bArea, part.RGBValue[0], part.RGBValue[1], part.RGBValue[2], Speed(part), Bright(part), 1);
                        App.Device_7B12.Set_AllBoard(App.Device_7B12.Nuvoton_7B12_Data);
                    }
                });
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The graphics-card loop: each card part (ItemType "V...") lights its card (index in
        /// ExtendParameter1) at the part's brightness, or turns it off for the Off style.
        /// </summary>
        private void TimerControlVGA()
        {
            while (true)
            {
                ApplyParts(p => p.ItemType != null && p.ItemType.StartsWith("V"), part =>
                {
                    int card = (part.ExtendParameter1 as List<int>)?.FirstOrDefault() ?? 0;
                    Class_NDA.NDA_SetIlluminationParm(card, 0, part.Style[part.StyleSelectIndex] == EnumStyle.Off ? 0 : Bright(part) * 10);
                });
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The third-party loop: the mouse, cooler and processor-cooler parts (ItemType "T...")
        /// get their style and colour.
        /// </summary>
        private void TimerControlThirdParty()
        {
            while (true)
            {
                ApplyParts(p => p.ItemType != null && p.ItemType.StartsWith("T"), part =>
                {
                    byte r = part.RGBValue[0], g = part.RGBValue[1], b = part.RGBValue[2];
                    if (Device_GM50 != null && part.MainDevice.IndexOf("PID_0D50", StringComparison.OrdinalIgnoreCase) > -1)
                        GM50_Apply_LED(Style(part), r, g, b, Bright(part), Speed(part));
                    else if (Device_MS4425_CPUFAN != null && part.MainDevice.IndexOf("PID_48D1", StringComparison.OrdinalIgnoreCase) > -1)
                        MS4425_Apply_LED(Style(part), Style(part), r, g, b, Speed(part), Bright(part));
                    else if (Device_AMD_Prosm != null && part.MainDevice.IndexOf("AMD", StringComparison.OrdinalIgnoreCase) > -1)
                        SR4_Apply_LED(Style(part), r, g, b, Bright(part), Speed(part));
                });
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The sync loop: answers the party sync's "get ready" (0x0101) with mode 18, and plays
        /// its effect (0x0201) on the cards, the notebook keyboard and the board's SIO: the style
        /// of SyncSettings ("style,type,R,G,B,delay": 1 a flash, 2 a double flash, else
        /// breathing) and its colour.
        /// </summary>
        private void TimerControlSync()
        {
            while (true)
            {
                string command = CRegistry.GetKeyValue("Sync", "SyncCommand");
                if (command == "257")
                {
                    CRegistry.SetKeyValue("Sync", "SyncCommand", "0", RegistryValueKind.String);
                    CRegistry.SetKeyValue("Sync", "SyncMode", "18", RegistryValueKind.String);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + CRegistry.PELRAVEL_Project_Path, "Value", DateTime.Now.Ticks.ToString(), RegistryValueKind.String);
                }
                else if (command == "513")
                {
                    CRegistry.SetKeyValue("Sync", "SyncCommand", "0", RegistryValueKind.String);
                    string[] settings = CRegistry.GetKeyValue("Sync", "SyncSettings").Split(',');
                    if (settings.Length >= 5)
                    {
                        NV_Style = NBKB_Style = SPB_SIO_Style = settings[0] == "1" ? EnumStyle.Single : settings[0] == "2" ? EnumStyle.Double : EnumStyle.Breathing;
                        byte.TryParse(settings[2], out SPBSIO_R);
                        byte.TryParse(settings[3], out SPBSIO_G);
                        byte.TryParse(settings[4], out SPBSIO_B);
                        foreach (ThreadStart effect in new[] { ThreadStart_TimerNBKB_LED, ThreadStart_TimerNBECRAM_LED, ThreadStart_TimerSPBSIO1_LED, ThreadStart_TimerSPBSIO2_LED }.Where(t => t != null))
                            new Thread(effect) { IsBackground = true }.Start();
                    }
                }
                Thread.Sleep(50);
            }
        }

        private void SyncThreadSwitchCounts(int iValue)
        {
            for (int i = 0; Array_DeviceEffectCounts != null && i < Array_DeviceEffectCounts.Length; i++)
                Array_DeviceEffectCounts[i] = iValue;
        }
    }
}
