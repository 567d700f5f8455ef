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
        internal Class_MB_800 Device_MB_800;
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
            Device_GM50 = new Class_GM50();
            if (!Device_GM50.Init())
                Device_GM50 = null;
            Device_MS4425_CPUFAN = new Nuvoton_MS4425_CPUFAN();
            if (!Device_MS4425_CPUFAN.Init())
                Device_MS4425_CPUFAN = null;
            Device_AMD_Prosm = new AMD_Prism_LED();
            if (!Device_AMD_Prosm.Init())
                Device_AMD_Prosm = null;
        }

        /// <summary>
        /// A value of a key under HKEY_LOCAL_MACHINE, as text; "" when missing.
        /// </summary>
        internal string GetExternalKeyValue(string Key, string Name) => CS_CommonAPI.C_Registry.GetExternKeyValue(Key, Name);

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
        /// The next part of that kind (the first letter of its ItemType) that is due to be applied,
        /// marked as applied; null when none is due.
        /// </summary>
        private PartItem TakeDuePart(string kind)
        {
            List<PartItem> parts = CLEDParser.List_PartItem;
            for (int i = 0; i < parts.Count && i < Array_DeviceEffectCounts.Length; i++)
            {
                if (Array_DeviceEffectCounts[i] == 0 && parts[i].ItemType != null && parts[i].ItemType.StartsWith(kind))
                {
                    Array_DeviceEffectCounts[i] = 1;
                    return parts[i];
                }
            }
            return null;
        }

        private static byte Speed(PartItem part) => (byte)part.Speed[part.Speed.Length - 1];

        private static byte Bright(PartItem part) => (byte)part.Brightness[part.Brightness.Length - 1];

        /// <summary>
        /// A part's style as the mode number of a Nuvoton controller whose modes are TMode (its
        /// Enum_LightingMode): Off is 0 (Disable), and any other style is the mode of the same name,
        /// without a header's prefix (JCORSAIR_Visor is Visor) or the music prefix (MusicPOP is
        /// POP); a style that the controller does not have, Static among them, is 1 (NoAnimation).
        /// </summary>
        internal static byte NuvotonMode<TMode>(EnumStyle style) where TMode : struct
        {
            TMode mode;
            if (style == EnumStyle.Off)
                return 0;
            string name = style.ToString().Replace("JCORSAIR_", "").Replace("JRAINBOW_", "").Replace("Music", "");
            if (Enum.TryParse(name, true, out mode))
                return Convert.ToByte(mode);
            return 1;
        }

        /// <summary>
        /// The style numbers of the mouse (GM50_Apply_LED) and of the processor cooler's ring
        /// (SR4_Apply_LED), which both count 0 off, 1 a steady colour, 2 breathing; beyond these the
        /// mouse has 4 rainbow, 8 reactive and 9 the exact colour on every LED, the ring 3 colour
        /// cycle.
        /// </summary>
        internal static byte OwnMode(EnumStyle style, bool bMouse)
        {
            if (style == EnumStyle.Off)
                return 0;
            if (style == EnumStyle.Breathing || style == EnumStyle.Breath)
                return 2;
            if (bMouse && style == EnumStyle.Rainbow)
                return 4;
            if (bMouse && style == EnumStyle.Reactive)
                return 8;
            if (bMouse && style == EnumStyle.Customize)
                return 9;
            if (!bMouse && style == EnumStyle.ColorCycle)
                return 3;
            return 1;
        }

        /// <summary>
        /// The 7B12 controller's area of a board part, by the part's name; the whole board for a
        /// part that names no area of it.
        /// </summary>
        internal static Nuvoton_7B12_MCU.DeviceName Area7B12(EnumDeviceName name)
        {
            switch (name)
            {
                case EnumDeviceName.JRGB1:
                    return Nuvoton_7B12_MCU.DeviceName.JRGB1;
                case EnumDeviceName.JRAINBOW1:
                    return Nuvoton_7B12_MCU.DeviceName.JRAINBOW;
                case EnumDeviceName.JCorsair1:
                    return Nuvoton_7B12_MCU.DeviceName.JCORSAIR;
                case EnumDeviceName.OnBoardLED1:
                    return Nuvoton_7B12_MCU.DeviceName.OnBoardLED1;
                case EnumDeviceName.OnBoardLED2:
                    return Nuvoton_7B12_MCU.DeviceName.OnBoardLED2;
                case EnumDeviceName.OnBoardLED3:
                    return Nuvoton_7B12_MCU.DeviceName.OnBoardLED3;
                case EnumDeviceName.OnBoardLED4:
                    return Nuvoton_7B12_MCU.DeviceName.OnBoardLED4;
                case EnumDeviceName.OnBoardLED5:
                    return Nuvoton_7B12_MCU.DeviceName.OnBoardLED5;
                case EnumDeviceName.OnBoardLED6:
                    return Nuvoton_7B12_MCU.DeviceName.OnBoardLED6;
                case EnumDeviceName.MB_JPIPE1:
                    return Nuvoton_7B12_MCU.DeviceName.JPIPE1;
                case EnumDeviceName.MB_JPIPE2:
                    return Nuvoton_7B12_MCU.DeviceName.JPIPE2;
                case EnumDeviceName.MB_JPIPE3:
                    return Nuvoton_7B12_MCU.DeviceName.JPIPE3;
                case EnumDeviceName.MB_JPIPE4:
                    return Nuvoton_7B12_MCU.DeviceName.JPIPE4;
                case EnumDeviceName.JRGB2:
                    return Nuvoton_7B12_MCU.DeviceName.JRGB2;
                default:
                    return Nuvoton_7B12_MCU.DeviceName.AllBoard;
            }
        }

        /// <summary>
        /// A board part (ItemType "M...") on its controller, in its mode number: the OLED board's
        /// area given in the part's ExtendParameter1, the 7B16 board's area of the part's name, or
        /// the 7B12 controller's.
        /// </summary>
        private void ApplyBoardPart(PartItem part)
        {
            byte mode = NuvotonMode<MSI_B926_LED.Enum_LightingMode>(part.Style[part.StyleSelectIndex]);
            byte r = part.RGBValue[0];
            byte g = part.RGBValue[1];
            byte b = part.RGBValue[2];
            if (App.Device_7B10 != null)
            {
                byte area = (byte)((part.ExtendParameter1 as List<int>)?.FirstOrDefault() ?? 1);
                NUC126_7B10_Set_LED_Data(area, mode, area == 1, false, r, g, b, Speed(part), Bright(part), 1);
                App.Device_7B10.Set_SendLedSetting(false);
            }
            else if (App.Device_7B16 != null)
            {
                NUC126_Set_LED_Data(part.DeviceName[0], mode, false, r, g, b, Speed(part), Bright(part), 1);
                App.Device_7B16.Set_AllBoard(App.Device_7B16.Nuvoton_7B16_Data);
            }
            else if (App.Device_7B12 != null)
            {
                Nuvoton_7B12_MCU.DeviceName area = Area7B12(part.DeviceName[0]);
                NUC126_7B12_Set_LED_Data(area, mode, area == Nuvoton_7B12_MCU.DeviceName.AllBoard, r, g, b, Speed(part), Bright(part), 1);
                App.Device_7B12.Set_AllBoard(App.Device_7B12.Nuvoton_7B12_Data);
            }
        }

        /// <summary>
        /// A card part (ItemType "V...") through its chipset's call, as SetJLED turns each off: the
        /// NVIDIA card (index ExtendParameter1[0]) takes a brightness only; the LGT cards take the
        /// mode (Off as SetJLED's off, 21, where SetJLED also sends dark, 24; the other styles in
        /// the board controller's mode numbers, as no card numbering is written down), the part's
        /// colour, brightness and speed.
        /// </summary>
        internal void ApplyCardPart(PartItem part)
        {
            List<int> card = part.ExtendParameter1 as List<int>;
            EnumStyle style = part.Style[part.StyleSelectIndex];
            byte mode = style == EnumStyle.Off ? (byte)21 : NuvotonMode<MSI_B926_LED.Enum_LightingMode>(style);
            byte r = part.RGBValue[0];
            byte g = part.RGBValue[1];
            byte b = part.RGBValue[2];
            switch (part.Chipest[0])
            {
                case EnumChipest.NV1_NVHDR:
                    Class_NDA.NDA_SetIlluminationParm(card[0], 0, style == EnumStyle.Off ? 0 : Bright(part) * 10);
                    break;
                case EnumChipest.LGT_1605_4CH:
                    Class_ADL.ADL_SetIlluminationParm(card[0], mode, 1, r, g, b, Bright(part), Speed(part), 0);
                    break;
                case EnumChipest.LGT_1128_RGB12CH:
                    Class_NDA.NDA_SetIlluminationParmColor_RGB(card[1], mode, 7, r, g, b, Bright(part), Speed(part), 0, r, g, b);
                    break;
                case EnumChipest.LGT_1618_RGB12CH:
                    Class_ADL.ADL_SetIlluminationParm_RGB(card[1], mode, 7, r, g, b, Bright(part), Speed(part), 0, r, g, b);
                    break;
            }
        }

        /// <summary>
        /// A third-party part (ItemType "T...") on the mouse, cooler or processor cooler that its
        /// MainDevice names, in that device's own mode number.
        /// </summary>
        internal void ApplyThirdPartyPart(PartItem part)
        {
            EnumStyle style = part.Style[part.StyleSelectIndex];
            byte r = part.RGBValue[0];
            byte g = part.RGBValue[1];
            byte b = part.RGBValue[2];
            if (Device_GM50 != null && part.MainDevice.IndexOf("PID_0D50", StringComparison.OrdinalIgnoreCase) > -1)
            {
                GM50_Apply_LED(OwnMode(style, true), r, g, b, Bright(part), Speed(part));
            }
            else if (Device_MS4425_CPUFAN != null && part.MainDevice.IndexOf("PID_48D1", StringComparison.OrdinalIgnoreCase) > -1)
            {
                byte mode = NuvotonMode<Nuvoton_MS4425_CPUFAN.Enum_LightingMode>(style);
                MS4425_Apply_LED(mode, mode, r, g, b, Speed(part), Bright(part));
            }
            else if (Device_AMD_Prosm != null && part.MainDevice.IndexOf("AMD", StringComparison.OrdinalIgnoreCase) > -1)
            {
                SR4_Apply_LED(OwnMode(style, false), r, g, b, Bright(part), Speed(part));
            }
        }

        /// <summary>
        /// Applies the next due part of that kind (M board, V card, T third-party) on its device;
        /// false when none is due. A part that fails is logged and counts as applied.
        /// </summary>
        private bool ApplyNextPart(string kind)
        {
            PartItem part = TakeDuePart(kind);
            if (part == null)
                return false;
            try
            {
                if (kind == "M")
                    ApplyBoardPart(part);
                else if (kind == "V")
                    ApplyCardPart(part);
                else
                    ApplyThirdPartyPart(part);
            }
            catch (Exception ex)
            {
                App.LogMessage?.WriteErrLog("Apply " + part.ShowName + " " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// The board loop: after an Apply it reloads the parts (and sizes the per-part counts to
        /// them), then applies each board part that is due.
        /// </summary>
        private void TimerControlMB()
        {
            while (true)
            {
                if (ApplyRequested())
                {
                    CLEDParser.LoadData();
                    Array.Resize(ref Array_DeviceEffectCounts, CLEDParser.List_PartItem.Count);
                    SyncThreadSwitchCounts(0);
                }
                if (Device_MB_800 != null && CRegistry.GetKeyValue("LED", "ML_CMD") == "PreviewEffect_MB800_Save")
                    ApplyMB800Profile();
                if (!ApplyNextPart("M"))
                    Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The lighting app's Apply on the 800 board (LED value ML_CMD "PreviewEffect_MB800_Save"):
        /// the profile that it wrote to ML_DATA is set on the board and saved, in the current
        /// profile (ProfileInfo.cfg, 1-based, 1 when the file has none, as Class_Liberator reads
        /// it); then the command is emptied, as the app waits for.
        /// </summary>
        private void ApplyMB800Profile()
        {
            try
            {
                ProfileClass profile = ProfileFunction.JsonDeserialize<ProfileClass>(CRegistry.GetKeyValue("LED", "ML_DATA"));
                int iProfileIndex = Convert.ToInt32(new Class_INI("ProfileInfo.cfg").IniReadValue("CurrentProfileIndex", "Index", "1"));
                Device_MB_800.SetStyle(profile, iProfileIndex, true);
            }
            catch (Exception ex)
            {
                App.LogMessage?.WriteErrLog("ApplyMB800Profile " + ex.Message);
            }
            CRegistry.SetKeyValue("LED", "ML_CMD", string.Empty, RegistryValueKind.String);
        }

        /// <summary>
        /// The graphics-card loop: applies each card part that is due.
        /// </summary>
        private void TimerControlVGA()
        {
            while (true)
            {
                if (!ApplyNextPart("V"))
                    Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The third-party loop: applies each mouse, cooler and processor-cooler part that is due.
        /// </summary>
        private void TimerControlThirdParty()
        {
            while (true)
            {
                if (!ApplyNextPart("T"))
                    Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The sync loop: answers the party sync's "get ready" (0x0101) with mode 18, and plays
        /// its effect (0x0201) on this PC's cards, notebook keyboard and board SIO: the style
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
                        foreach (ThreadStart effect in SyncEffects())
                            new Thread(effect) { IsBackground = true }.Start();
                    }
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The sync effects of the parts that this PC has: each NVIDIA card's own effect, the notebook
        /// keyboard's, its embedded controller's, and the board SIO's two groups.
        /// </summary>
        private List<ThreadStart> SyncEffects()
        {
            ThreadStart[] cards = { ThreadStart_TimerNV1_LED, ThreadStart_TimerNV2_LED, ThreadStart_TimerNV3_LED, ThreadStart_TimerNV4_LED, ThreadStart_TimerNV5_LED, ThreadStart_TimerNV6_LED, ThreadStart_TimerNV7_LED, ThreadStart_TimerNV8_LED };
            List<ThreadStart> effects = new List<ThreadStart>();
            foreach (PartItem part in CLEDParser.List_PartItem)
            {
                if (part.ItemType.IndexOf("V") > -1 && part.Chipest[0] == EnumChipest.NV1_NVHDR && part.ExtendParameter1 is List<int> card && card[0] < cards.Length)
                    effects.Add(cards[card[0]]);
                else if (part.DeviceName[0] == EnumDeviceName.NB_KB)
                    effects.Add(ThreadStart_TimerNBKB_LED);
                else if (part.Chipest[0] == EnumChipest.NB_1562 || part.Chipest[0] == EnumChipest.NB_1565)
                    effects.Add(ThreadStart_TimerNBECRAM_LED);
                else if (part.Chipest[0].ToString().StartsWith("SIO"))
                    effects.AddRange(new[] { ThreadStart_TimerSPBSIO1_LED, ThreadStart_TimerSPBSIO2_LED });
            }
            return effects.Where(effect => effect != null).Distinct().ToList();
        }

        /// <summary>
        /// The party sync's requests (key Sync: SyncCommand): 257, or the host's own 513 (play),
        /// switches to the sync mode, whose loop answers it, and 258 (the sync has stopped) back
        /// to the per-device mode.
        /// </summary>
        internal void RegEvent_SyncCommand_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
        {
            string command = CRegistry.GetKeyValue("Sync", "SyncCommand");
            if ((command == "257" || command == "513") && Thread_Sync_LED == null)
                SyncThreadSwitch(true);
            else if (command == "258" && Thread_Sync_LED != null)
                SyncThreadSwitch(false);
        }

        private void SyncThreadSwitchCounts(int iValue)
        {
            for (int i = 0; Array_DeviceEffectCounts != null && i < Array_DeviceEffectCounts.Length; i++)
                Array_DeviceEffectCounts[i] = iValue;
        }
    }
}
