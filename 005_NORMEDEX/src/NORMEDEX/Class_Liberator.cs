/*
 * Drives the lighting of a USB HID device that has a main zone and a logo zone, found by one of
 * two vendor and product ID pairs. It works by filling fixed 65-byte request reports and
 * exchanging them through the HID_Base write and read calls. Requests arrive either as a JSON
 * LedSettingData string through SettingLED, or from the static per-profile zone table that
 * Init_List_Profile_Zone builds and SetLED_Customize replays. Both routes end in the per-zone
 * _Main and _LOGO senders, and each whole-device wrapper calls the main sender and then the logo
 * sender with the same arguments. The handle, the request buffer and the reply buffer are shared
 * by all these methods and by the two-second poll, so the senders, queries and poll do their
 * exchange under SyncRoot. Save_ALL is sent after the zone commands only when a caller passes
 * Save.
 */
using PellaTia;
using Newtonsoft.Json;
using SyncData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace NORMEDEX
{
    /// <summary>
    /// Keeps one handle in device at a time and reuses the same two 65-byte buffers for every
    /// exchange, so a reply in GetFeatureData holds only until the next exchange overwrites it.
    /// </summary>
    class Class_Liberator : HID_Base, SetDeviceLED
    {
        /// <summary>
        /// Static, so every instance shares one table. The outer index is the profile, 0 to 2 after
        /// Init_List_Profile_Zone. The inner index is the zone: 0 is sent to the main-zone senders
        /// and 1 to the logo senders by SetLED_Customize.
        /// </summary>
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();
        /// <summary>
        /// One zone of one profile. StyleSelectedIndex picks an entry of List_StyleItem, and
        /// SetLED_Customize treats 0 to 3 as steady, breathing, colour cycle and wave, the order in
        /// which Init_List_Profile_Zone adds them.
        /// </summary>
        public class ZoneItem
        {
            public int Index { get; set; }
            public string ShowName { get; set; }
            public bool IsSelected { get; set; }
            public int StyleSelectedIndex { get; set; }
            public List<StyleItem> List_StyleItem { get; set; }
        }
        /// <summary>
        /// Settings for one effect. Brightness and LightSpeed are doubles but are cast to byte
        /// before use, so 3.7 becomes 3. Brightness is the 1 to 5 level that Switch_brightness
        /// turns into a device value.
        /// </summary>
        public class StyleItem
        {
            /// <summary>
            /// SetLED_Customize picks the effect from the zone's StyleSelectedIndex, not from this
            /// value.
            /// </summary>
            public EnumStyle Style { get; set; }
            public double Brightness { get; set; }
            public double LightSpeed { get; set; }
            public double WaveLenth { get; set; }
            public byte WaveMode { get; set; }
            /// <summary>
            /// Read only by the wave branch of SetLED_Customize, where it ends up in byte 19 of the
            /// report.
            /// </summary>
            public byte Direction { get; set; }
            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }
        /// <summary>
        /// One colour slot. Only the ToggleButton of slot 0 is read, and SetLED_Customize passes it
        /// to the senders as their colour-cycle flag.
        /// </summary>
        public class ColorBall_RGB
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
            public bool ToggleButton { get; set; }

        }
        /// <summary>
        /// Rebuilds the shared table from scratch: three profiles, each with two zones, each zone
        /// with four style entries, giving 3 x 2 x 4 = 24 StyleItem objects. Because the table is
        /// cleared first, a second call discards any edits made to the earlier table. It must run
        /// before SetLED_Customize, which indexes into the result.
        /// </summary>
        public void Init_List_Profile_Zone()
        {
            List_Profile_Zone.Clear();
            // i is the profile. Its value is not stored anywhere, so the position in
            // List_Profile_Zone is the only link to the profile number.
            for (int i = 0; i < 3; i++)
            {
                List<ZoneItem> List_Zone = new List<ZoneItem>();
                for (int k = 0; k < 2; k++)
                {
                    ZoneItem Zone = new ZoneItem();
                    // Index is 0-based while ShowName is 1-based: k = 1 gives Index 1 and ShowName
                    // Zone2.
                    Zone.Index = k;
                    Zone.ShowName = "Zone" + (k + 1);
                    Zone.IsSelected = false;
                    // 0 selects the first entry of List_StyleItem, which is the steady effect.
                    Zone.StyleSelectedIndex = 0;
                    //設置該選哪個模式
                    List<StyleItem> List_StyleItem = new List<StyleItem>();

                    for (int j = 0; j < 4; j++)
                    {
                        StyleItem StyleItemSetting = new StyleItem();
                        // Starting values for every style. The cases below override them per
                        // effect, and a style whose case does not set a value keeps these.
                        StyleItemSetting.Brightness = 3;
                        StyleItemSetting.LightSpeed = 6;
                        // j + 1 runs from 1 to 4, so the cases matched are Steady, Breathing,
                        // ColorCycle and Wave in that order. This makes list position j line up
                        // with StyleSelectedIndex 0 to 3.
                        switch (j + 1)
                        {
                            case (byte)enum_Style.Off:
                                {
                                    //Light_ON = 19,
                                    StyleItemSetting.Style = EnumStyle.Light_ON;

                                }
                                break;
                            case (byte)enum_Style.Steady:
                                {
                                    // Steady gets one colour with ToggleButton true and brightness
                                    // 5. When replayed, zone 0 is therefore sent with the
                                    // colour-cycle flag set until the flag is changed.
                                    StyleItemSetting.Style = EnumStyle.Light_Normal;
                                    List<ColorBall_RGB> Arr_RGB = new List<ColorBall_RGB>();
                                    Arr_RGB.Add(new ColorBall_RGB { R = 0, G = 255, B = 255, ToggleButton = true });
                                    StyleItemSetting.ColorBall_RGB = Arr_RGB;
                                    StyleItemSetting.Brightness = 5;
                                }
                                break;
                            case (byte)enum_Style.Breathing:
                                {
                                    //Light_Flicker = 35,
                                    StyleItemSetting.Style = EnumStyle.Light_Flicker;
                                    List<ColorBall_RGB> Arr_RGB = new List<ColorBall_RGB>();
                                    // k + 1 is 1 or 2, so every zone hits one of these two cases.
                                    // Both cases add the same two colours.
                                    switch (k + 1)
                                    {
                                        case (byte)EnumDeviceZone.Zone1:
                                            {
                                                Arr_RGB.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                Arr_RGB.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            }
                                            break;
                                        case (byte)EnumDeviceZone.Zone2:
                                            {
                                                Arr_RGB.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                                Arr_RGB.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                            }
                                            break;
                                    }
                                    StyleItemSetting.ColorBall_RGB = Arr_RGB;
                                    // Breathing ends with speed 3 and brightness 5.
                                    StyleItemSetting.LightSpeed = 3;
                                    StyleItemSetting.Brightness = 5;
                                }
                                break;
                            case (byte)enum_Style.ColorCycle:
                                {
                                    //Vibrant = 112
                                    StyleItemSetting.Style = EnumStyle.Vibrant;
                                    List<ColorBall_RGB> Arr_RGB = new List<ColorBall_RGB>();
                                    Arr_RGB.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                    Arr_RGB.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                    StyleItemSetting.ColorBall_RGB = Arr_RGB;
                                    StyleItemSetting.LightSpeed = 3;
                                    StyleItemSetting.Brightness = 5;
                                }
                                break;
                            case (byte)enum_Style.Wave:
                                {
                                    //Light_Wave = 66,
                                    StyleItemSetting.Style = EnumStyle.Light_Wave;
                                    List<ColorBall_RGB> Arr_RGB = new List<ColorBall_RGB>();
                                    Arr_RGB.Add(new ColorBall_RGB { R = 0, G = 0, B = 255, ToggleButton = true });
                                    Arr_RGB.Add(new ColorBall_RGB { R = 255, G = 0, B = 255, ToggleButton = true });
                                    StyleItemSetting.ColorBall_RGB = Arr_RGB;
                                    // Wave changes only the speed, to 4. It keeps the default
                                    // brightness of 3, and Direction stays 0.
                                    StyleItemSetting.LightSpeed = 4;

                                }
                                break;

                        }

                        // Items are added in j order, which is what makes the list index equal to
                        // the style position that StyleSelectedIndex uses.
                        List_StyleItem.Add(StyleItemSetting);
                    }
                    Zone.List_StyleItem = List_StyleItem;
                    //設置Style的Style的參數值跟燈效
                    List_Zone.Add(Zone);
                }
                List_Profile_Zone.Add(List_Zone);
            }

        }

        /// <summary>
        /// Active pair that Init opens. IsDeviceConnect overwrites both values with whichever known
        /// pair answers first.
        /// </summary>
        public ushort VID = 0x0DB0;
        public ushort PID = 0x40C1;

        /// <summary>
        /// First pair tried by IsDeviceConnect. It holds the same values as the VID and PID
        /// defaults above.
        /// </summary>
        public ushort VID_GP12 = 0x0DB0;
        public ushort PID_GP12 = 0x40C1;

        /// <summary>
        /// Second pair, tried only when the first does not report a connection.
        /// </summary>
        public ushort VID_GP10 = 0x0DB0;
        public ushort PID_GP10 = 0x4C42;

        /// <summary>
        /// Empty until IsDeviceConnect finds a device. After that it holds the active pair written
        /// as text in the VID_xxxx&amp;PID_xxxx form.
        /// </summary>
        public string VID_PID = "";

        /// <summary>
        /// Handle from the open call, where IntPtr.Zero means closed. TimerCallback reopens the
        /// handle when it sees zero, and Init closes any nonzero handle before opening a new one.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Guards device and both report buffers. A C# lock is reentrant on the same thread, so
        /// Init can call CloseDevice, and TimerCallback can call Init, while the lock is already
        /// held.
        /// </summary>
        private readonly object SyncRoot = new object();
        /// <summary>
        /// Request report. Each sender clears it and then fills bytes 1 and up. This class never
        /// sets byte 0, so byte 0 is always zero when sent.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Reply report, public and shared. It holds whatever the last read put there. GetLEDStyle
        /// returns nothing, so callers must read its reply from here.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];

        /// <summary>
        /// Milliseconds each LED command sleeps after its exchange while still holding the lock. As
        /// a result, the next command from any thread starts at least this long after the previous
        /// one.
        /// </summary>
        public int Timesleep = 10;
        /// <summary>
        /// Device number used by the whole-device wrappers and by SetLED_Customize. SettingLED sets
        /// it from the JSON, and the Save paths reload it from the registry.
        /// </summary>
        public byte Device_Num = 1;
        /// <summary>
        /// Connected-device count from the last poll or from GetConnectNumber. SetLED_Steady_Sync
        /// halves the brightness when this equals 4.
        /// </summary>
        public int Device_Count = 1;
        /// <summary>
        /// Sent in byte 5 of the explicit-colour reports. It is 2 for whole-device styles and 4 for
        /// the Customize paths, and it keeps its last value between calls.
        /// </summary>
        public byte Color_Count = 2;
        /// <summary>
        /// ReadInput's loop ends once this is true.
        /// </summary>
        bool bclose = false;

        /// <summary>
        /// Poll timer created by GetConnectNumber_timer and disposed by Timer_close.
        /// </summary>
        public Timer timer = null;
        /// <summary>
        /// Values match LedSettingData.style and Customize_style from the JSON. Customize is
        /// handled only at the top level of SettingLED, where it routes the request to a single
        /// zone.
        /// </summary>
        public enum enum_Style : int
        {
            Off = 0,
            Steady = 1,
            Breathing = 2,
            ColorCycle = 3,
            Wave = 4,
            Customize = 5
        }
        /// <summary>
        /// Matches LedSettingData.DeviceZone. Under Customize, Zone1 goes to the _Main senders and
        /// Zone2 goes to the _LOGO senders.
        /// </summary>
        public enum EnumDeviceZone
        {
            All = 0,
            Zone1 = 1,
            Zone2 = 2
        }
        /// <summary>
        /// Replaced by each SettingLED call with the deserialized request.
        /// </summary>
        public LedSettingData ledSetting = new LedSettingData { };
        /// <summary>
        /// Shape of the JSON that SettingLED accepts, matched to these properties by Newtonsoft.
        /// brightness is the 1 to 5 level, and ColorRGB lists the colours in the order they are
        /// sent.
        /// </summary>
        public class LedSettingData
        {
            public List<ColorSetting> ColorRGB { get; set; }
            public int style { get; set; }
            public int Customize_style { get; set; }
            public int brightness { get; set; }
            public int speed { get; set; }
            public int direction { get; set; }
            public bool RGBToggle { get; set; }
            public byte DeviceNum { get; set; }
            public int DeviceZone { get; set; }

        }
        public class ColorSetting
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
        /// <summary>
        /// Probes the two known pairs in order and makes the first one that answers 1 the active
        /// pair. When neither answers, it returns false and leaves VID, PID and VID_PID unchanged,
        /// so Init then opens whatever pair was last active.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic_IsDeviceConnect(VID_GP12, PID_GP12, 0, 0) == 1)
            {
                VID = VID_GP12;
                PID = PID_GP12;
                VID_PID = @"VID_0DB0&PID_40C1";
                return true;
            }
            else if (HID_Basic_IsDeviceConnect(VID_GP10, PID_GP10, 0, 0) == 1)
            {
                VID = VID_GP10;
                PID = PID_GP10;
                VID_PID = @"VID_0DB0&PID_4C42";
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Reopens the handle: it refreshes the active pair, closes any open handle, then opens a
        /// new one. The open is attempted whatever IsDeviceConnect returns, and device then holds
        /// whatever the open call returned.
        /// </summary>
        public void Init()
        {
            lock (SyncRoot)
            {

            IsDeviceConnect();

            if (device != IntPtr.Zero)
            {
                CloseDevice();
            }

            device = HID_Basic_OpenMyDevice_Overlapped(VID, PID, 0, 0, 1);
            }

        }
        /// <summary>
        /// Closes the current handle and marks it closed. It returns true in every case, so the
        /// result carries no information.
        /// </summary>
        public bool CloseDevice()
        {
            lock (SyncRoot)
            {

            HID_Basic_CloseDevice(device);
            device = IntPtr.Zero;
            }

            return true;
        }

        /// <summary>
        /// Asks for the firmware version and formats reply bytes 5, 6 and 7 as two-digit hex joined
        /// by dots; for example 0x01, 0x2A, 0x03 gives 01.2A.03. DeviceNum 1 maps to 0x15 and 2 to
        /// 0x25. Any other value sends 0 in byte 1.
        /// </summary>
        public string DeviceFWVersion(byte DeviceNum)
        {
            lock (SyncRoot)
            {
            // Both buffers are cleared, so any byte the read does not fill reads as zero instead
            // of holding data from an earlier exchange.
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            Array.Clear(GetFeatureData, 0, SetFeatureData.Length);
            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x15;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x25;
            }

            // Bytes 5 to 8 are the same fixed sequence the connection poll sends. Only byte 4
            // differs: 0xF5 here and 0xCC there.
            SetFeatureData[1] = dn;
            SetFeatureData[2] = 0;
            SetFeatureData[3] = 8;
            SetFeatureData[4] = 0xF5;
            SetFeatureData[5] = 0x50;
            SetFeatureData[6] = 0x79;
            SetFeatureData[7] = 0x93;
            SetFeatureData[8] = 0x68;

            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);


            return GetFeatureData[5].ToString("X2") + "." + GetFeatureData[6].ToString("X2") + "." + GetFeatureData[7].ToString("X2");
            }
        }



        /// <summary>
        /// Fires TimerCallback at once and then every two seconds on thread-pool threads.
        /// </summary>
        public void GetConnectNumber_timer()
        {
            timer = new Timer(TimerCallback, null, TimeSpan.Zero, TimeSpan.FromSeconds(2));
        }

        /// <summary>
        /// Timer body. Ticks of a System.Threading.Timer can overlap when one runs long, and the
        /// lock keeps their exchanges from interleaving with each other and with commands sent from
        /// other threads.
        /// </summary>
        public void TimerCallback(object state)
        {
            try
            {
                // The poll runs only when this lookup of LED_DPISync under App.main_control's
                // MultiDeviceKey returns an empty string.
                if (App.main_control.GetExternalKeyValue(App.main_control.MultiDeviceKey, "LED_DPISync") == "")
                {
                    byte[] reply;
                    lock (SyncRoot)
                    {
                    // Reopens after the else branch closed the handle, or when it was never
                    // opened.
                    if (device == IntPtr.Zero)
                    {
                        Init();
                    }

                    Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                    Array.Clear(GetFeatureData, 0, SetFeatureData.Length);

                    // Same request as GetConnectNumber: device code 0x15 and command 0xCC.
                    SetFeatureData[1] = 0x15;
                    SetFeatureData[2] = 0;
                    SetFeatureData[3] = 8;
                    SetFeatureData[4] = 0xCC;
                    SetFeatureData[5] = 0x50;
                    SetFeatureData[6] = 0x79;
                    SetFeatureData[7] = 0x93;
                    SetFeatureData[8] = 0x68;

                    HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
                    HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
                    // A copy taken inside the lock, so the checks below see this reply even if
                    // another thread's command overwrites GetFeatureData once the lock is
                    // released.
                    reply = (byte[])GetFeatureData.Clone();
                    }


                    // Acts only on a reply whose byte 3 is 5 and whose byte 4 echoes 0xCC, and
                    // only when the count has changed. For example, with count 1 stored and reply
                    // byte 5 = 3, the count becomes 3 and the devices are re-sorted. A second
                    // reply of 3 then does nothing.
                    if (reply[3] == 0x05 && reply[4] == 0xCC && Device_Count != reply[5])
                    {
                        // This registry value is read before Device_Count changes and is handed to
                        // App.Sort_Liberator_Device.
                        string simulationData = CRegistry.GetKeyValue("LED", "SSimulationData");
                        Device_Count = reply[5]; // 取到就放著
                        App.Sort_Liberator_Device(simulationData);

                        // Stored as a string registry value, so readers must parse it.
                        CRegistry.SetKeyValue("LED", "Liberator_Count", Device_Count, Microsoft.Win32.RegistryValueKind.String);
                    }




                }
                else
                {
                    // Any other value closes the handle. The next tick that reads an empty value
                    // finds device at zero and reopens it through Init.
                    CloseDevice();
                }
            }
            catch (Exception err)
            {
                // Failures, including those from the registry or App calls, are logged and
                // swallowed. The timer keeps firing, so the next tick tries again.
                App.LogMessage.WriteErrLog("Class_Liberator TimerCallback : " + err);

            }



        }

        /// <summary>
        /// Synchronous version of the poll. It always reopens the handle through Init, then stores
        /// and returns reply byte 5 without the byte 3 and byte 4 checks that TimerCallback makes.
        /// It neither writes the registry nor calls App.Sort_Liberator_Device.
        /// </summary>
        public byte GetConnectNumber()
        {
            lock (SyncRoot)
            {
            Init();


            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            Array.Clear(GetFeatureData, 0, SetFeatureData.Length);

            SetFeatureData[1] = 0x15;
            SetFeatureData[2] = 0;
            SetFeatureData[3] = 8;
            SetFeatureData[4] = 0xCC;
            SetFeatureData[5] = 0x50;
            SetFeatureData[6] = 0x79;
            SetFeatureData[7] = 0x93;
            SetFeatureData[8] = 0x68;

            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            Device_Count = GetFeatureData[5];

            return GetFeatureData[5];
            }
        }

        /// <summary>
        /// Needs a prior GetConnectNumber_timer call; with timer null, the Dispose call throws
        /// NullReferenceException. Setting the field to null lets a later GetConnectNumber_timer
        /// start a fresh timer.
        /// </summary>
        public void Timer_close()
        {
            timer.Dispose();
            timer = null;
        }

        /// <summary>
        /// Requests the stored style and leaves the reply in GetFeatureData for the caller. Only
        /// DeviceNum 1 maps to a code (0x14); other numbers send 0 in byte 1. GetFeatureData is not
        /// cleared first, so bytes the reply does not fill keep their earlier values.
        /// </summary>
        public void GetLEDStyle(byte DeviceNum)
        {
            lock (SyncRoot)
            {
            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            SetFeatureData[1] = dn;
            SetFeatureData[2] = 0;
            // Byte 3 is 0x41 here, while every set command uses 0x14 in that position.
            SetFeatureData[3] = 0x41;
            SetFeatureData[4] = 0x00;

            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);
            }

        }

        /// <summary>
        /// Entry point for JSON requests. It deserializes into ledSetting, reopens the handle,
        /// converts brightness once with Switch_brightness, sets Device_Num and Color_Count, then
        /// dispatches on style. The JSON text null deserializes to null and sends nothing.
        /// Malformed JSON makes DeserializeObject throw out of this method.
        /// </summary>
        public void SettingLED(string data)
        {


            // 解析 JSON
            ledSetting = JsonConvert.DeserializeObject<LedSettingData>(data);

            if (ledSetting == null)
            {
            }
            else
            {

                byte[] ColorArr = null;
                byte Brightness = 255;

                Init();
                // Brightness is converted here, and the whole-device wrappers convert it again.
                // The second pass leaves 0x30 to 0xF0 unchanged, so level 3 ends as 0x90 either
                // way.
                Brightness = Switch_brightness((byte)ledSetting.brightness);
                // Device_Num changes for every later wrapper call too, not only for this request.
                Device_Num = (byte)ledSetting.DeviceNum;

                // Two colour slots for the whole-device styles. Customize raises this to 4 below.
                Color_Count = 2;

                switch (ledSetting.style)
                {
                    case (byte)enum_Style.Steady:
                        {
                            // Only the first colour is used. An empty ColorRGB list throws
                            // ArgumentOutOfRangeException here.
                            SetLED_Steady(ledSetting.RGBToggle, ledSetting.ColorRGB[0].R, ledSetting.ColorRGB[0].G, ledSetting.ColorRGB[0].B, Brightness);
                        }
                        break;
                    case (byte)enum_Style.Breathing:
                        {
                            // Flattens ColorRGB into R, G, B triples in list order; for example
                            // (255,0,0),(0,0,255) becomes 255,0,0,0,0,255. A single colour gives 3
                            // bytes, which SetLED_Breath pads with a second colour from the
                            // registry.
                            ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                            for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                            {
                                ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                            }

                            // speed and direction are cast from int to byte, so in the default
                            // unchecked context 260 would wrap to 4.
                            SetLED_Breath(ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                        }
                        break;
                    case (byte)enum_Style.ColorCycle:
                        {
                            ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                            for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                            {
                                ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                            }
                            // Same flattening as breathing. The direction is passed through as it
                            // is; only SetLED_Wave replaces a direction of 255 with a registry
                            // value.
                            SetLED_ColorCycle(ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                        }
                        break;
                    case (byte)enum_Style.Wave:
                        {

                            ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                            for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                            {
                                ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                            }
                            SetLED_Wave(ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                        }
                        break;
                    case (byte)enum_Style.Customize:
                        {
                            // Customize addresses a single zone with four colour slots and calls
                            // the zone senders directly. Brightness is therefore converted only
                            // once, and colour arrays are not padded from the registry.
                            Color_Count = 4;
                            switch (ledSetting.DeviceZone)
                            {
                                // Zone1 uses the main-zone senders with DeviceNum taken from the
                                // JSON rather than from Device_Num.
                                case (byte)EnumDeviceZone.Zone1:
                                    {
                                        switch (ledSetting.Customize_style)
                                        {
                                            case (byte)enum_Style.Steady:
                                                {
                                                    SetLED_Steady_Main(ledSetting.DeviceNum, ledSetting.RGBToggle, ledSetting.ColorRGB[0].R, ledSetting.ColorRGB[0].G, ledSetting.ColorRGB[0].B, Brightness);
                                                }
                                                break;
                                            case (byte)enum_Style.Breathing:
                                                {

                                                    ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                                                    for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                                                    {
                                                        ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                                        ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                                        ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                                                    }
                                                    SetLED_Breath_Main(ledSetting.DeviceNum, ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                                                }
                                                break;
                                            case (byte)enum_Style.ColorCycle:
                                                {

                                                    ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                                                    for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                                                    {
                                                        ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                                        ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                                        ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                                                    }
                                                    SetLED_ColorCycle_Main(ledSetting.DeviceNum, ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                                                }
                                                break;
                                            case (byte)enum_Style.Wave:
                                                {

                                                    ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                                                    for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                                                    {
                                                        ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                                        ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                                        ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                                                    }
                                                    SetLED_Wave_Main(ledSetting.DeviceNum, ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                                                }
                                                break;
                                                case (byte)enum_Style.Off:
                                                {
                                                       
                                                        // Off sends only this zone's off report. The logo
                                                        // zone is not touched.
                                                        SetLED_Off_Main(ledSetting.DeviceNum);
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // Zone2 uses the logo senders.
                                case (byte)EnumDeviceZone.Zone2:
                                    {
                                        switch (ledSetting.Customize_style)
                                        {
                                            case (byte)enum_Style.Steady:
                                                {
                                                    // Steady and wave on this zone pass false for the
                                                    // colour-cycle flag whatever RGBToggle says, so they
                                                    // always send the colours given.
                                                    SetLED_Steady_LOGO(ledSetting.DeviceNum, false, ledSetting.ColorRGB[0].R, ledSetting.ColorRGB[0].G, ledSetting.ColorRGB[0].B, Brightness);
                                                }
                                                break;
                                            case (byte)enum_Style.Breathing:
                                                {

                                                    ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                                                    for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                                                    {
                                                        ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                                        ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                                        ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                                                    }
                                                    SetLED_Breath_LOGO(ledSetting.DeviceNum, ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                                                }
                                                break;
                                            case (byte)enum_Style.ColorCycle:
                                                {

                                                    ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                                                    for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                                                    {
                                                        ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                                        ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                                        ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                                                    }
                                                    SetLED_ColorCycle_LOGO(ledSetting.DeviceNum, ledSetting.RGBToggle, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                                                }
                                                break;
                                            case (byte)enum_Style.Wave:
                                                {

                                                    ColorArr = new byte[(ledSetting.ColorRGB.Count) * 3];
                                                    for (int i = 0; i < ledSetting.ColorRGB.Count; i++)
                                                    {
                                                        ColorArr[i * 3] = ledSetting.ColorRGB[i].R;
                                                        ColorArr[i * 3 + 1] = ledSetting.ColorRGB[i].G;
                                                        ColorArr[i * 3 + 2] = ledSetting.ColorRGB[i].B;
                                                    }
                                                    SetLED_Wave_LOGO(ledSetting.DeviceNum, false, ColorArr, Brightness, (byte)ledSetting.speed, (byte)ledSetting.direction);
                                                }
                                                break;
                                                case (byte)enum_Style.Off:
                                                {

                                                        SetLED_Off_LOGO(ledSetting.DeviceNum);
            
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }

                        }
                        break;
                    case (byte)enum_Style.Off:
                        {
                            // Turns off both zones of Device_Num without saving.
                            SetLED_Off(false);
                        }
                        break;
                }

            }

        }


        /// <summary>
        /// Turns off the main zone and then the logo zone of Device_Num. With Save, it then sends
        /// Save_ALL. Unlike the other wrappers, it does not reload Device_Num from the registry.
        /// </summary>
        public void SetLED_Off(bool Save = false)
        {

            SetLED_Off_Main(Device_Num);
            SetLED_Off_LOGO(Device_Num);

            if (Save)
                Save_ALL(Device_Num);
        }

        /// <summary>
        /// Turns off both zones with device code 0x04 (DeviceNum 0), without saving.
        /// </summary>
        public void SetLED_Off_Sync()
        {
            SetLED_Off_Main(0);
            SetLED_Off_LOGO(0);
        }

        /// <summary>
        /// Replays the current profile's two zones from List_Profile_Zone, then saves when asked.
        /// The profile comes from CurrentProfileIndex/Index in ProfileInfo.cfg, with 1 as the
        /// default, so Index 2 reads List_Profile_Zone[1]. Init_List_Profile_Zone must have filled
        /// the table. Any exception is logged and ends the method, so a failure in zone 0 leaves
        /// zone 1 unsent; examples are an unparsable registry value or an index outside 1 to 3.
        /// </summary>
        public void SetLED_Customize(bool Save = false)
        {

            try
            {
                if (Save)
                    Device_Num = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator_DeviceNum"));

                // Fallbacks that a case may leave in place. Every case sets Brightness, and Dir
                // stays 0 except for wave.
                byte R = 255;
                byte G = 0;
                byte B = 0;
                byte Dir = 0;
                bool IsColourCycle = true;
                byte Speed = 4;
                byte Brightness = 5;

                // Room for four colours of three bytes each. Slots past the style's colour count
                // stay zero.
                byte[] ColorArr = new byte[12];

                Class_INI class_INI = new Class_INI("ProfileInfo.cfg");
                int item = System.Convert.ToInt32(class_INI.IniReadValue("CurrentProfileIndex", "Index", "1"));

                ZoneItem Zone1 = List_Profile_Zone[item - 1][0];
                ZoneItem Zone2 = List_Profile_Zone[item - 1][1];

                // Four slots here, and because ColorArr has 12 bytes the senders copy all four
                // triples.
                Color_Count = 4;

                #region Style 
                // Case numbers are positions in List_StyleItem as Init_List_Profile_Zone builds
                // them. A StyleSelectedIndex outside 0 to 3 sends nothing for this zone.
                switch (Zone1.StyleSelectedIndex)
                {
                    case 0://stead
                        {
                            // Steady reads only colour 0, so ColorBall_RGB needs at least one
                            // entry.
                            R = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].R;
                            G = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].G;
                            B = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].B;
                            IsColourCycle = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                            // The stored value is a 1 to 5 level, so 5 becomes 0xF0 here.
                            Brightness = Switch_brightness((byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].Brightness);
                            SetLED_Steady_Main(Device_Num, IsColourCycle, R, G, B, Brightness);
                        }
                        break;
                    case 1://Breath
                        {
                            // Reads up to four colours. Slots beyond the style's ColorBall_RGB
                            // entries stay zero.
                            for (int i = 0; i < Math.Min(4, Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB.Count); i++)
                            {
                                ColorArr[i * 3] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].R;
                                ColorArr[i * 3 + 1] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].G;
                                ColorArr[i * 3 + 2] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].B;
                            }
                            IsColourCycle = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                            Brightness = Switch_brightness((byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].Brightness);
                            Speed = (byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].LightSpeed;


                            // Breathing and colour cycle send direction 0 regardless of the stored
                            // Direction.
                            SetLED_Breath_Main(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, 0);
                        }
                        break;
                    case 2://Colorcycle
                        {
                            for (int i = 0; i < Math.Min(4, Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB.Count); i++)
                            {
                                ColorArr[i * 3] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].R;
                                ColorArr[i * 3 + 1] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].G;
                                ColorArr[i * 3 + 2] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].B;
                            }
                            IsColourCycle = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                            Brightness = Switch_brightness((byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].Brightness);
                            Speed = (byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].LightSpeed;

                            SetLED_ColorCycle_Main(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, 0);
                        }
                        break;
                    case 3://wave
                        {

                            for (int i = 0; i < Math.Min(4, Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB.Count); i++)
                            {
                                ColorArr[i * 3] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].R;
                                ColorArr[i * 3 + 1] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].G;
                                ColorArr[i * 3 + 2] = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[i].B;
                            }
                            IsColourCycle = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                            Brightness = Switch_brightness((byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].Brightness);
                            Speed = (byte)Zone1.List_StyleItem[Zone1.StyleSelectedIndex].LightSpeed;
                            // Only the wave branch reads Direction.
                            Dir = Zone1.List_StyleItem[Zone1.StyleSelectedIndex].Direction;

                            SetLED_Wave_Main(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);
                        }
                        break;
                }

                // Cleared so that zone 0's colours do not stay in slots that zone 1 leaves
                // unfilled. For example, with two colours in zone 0 and one in zone 1, zone 0's
                // second colour would otherwise be sent in slot 2.
                Array.Clear(ColorArr, 0, ColorArr.Length);
                switch (Zone2.StyleSelectedIndex)
                {
                    case 0://stead
                        {
                            R = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[0].R;
                            G = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[0].G;
                            B = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[0].B;
                            Brightness = Switch_brightness((byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].Brightness);
                            // The logo steady sender gets false for the colour-cycle flag, so the
                            // stored colour is always sent.
                            SetLED_Steady_LOGO(Device_Num, false, R, G, B, Brightness);
                        }
                        break;
                    case 1://Breath
                        {
                            for (int i = 0; i < Math.Min(4, Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB.Count); i++)
                            {
                                ColorArr[i * 3] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].R;
                                ColorArr[i * 3 + 1] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].G;
                                ColorArr[i * 3 + 2] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].B;
                            }
                            // IsColourCycle is re-read from zone 1's own first colour, so zone 0's
                            // value does not carry over.
                            IsColourCycle = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                            Brightness = Switch_brightness((byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].Brightness);
                            Speed = (byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].LightSpeed;

                            SetLED_Breath_LOGO(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, 0);
                        }
                        break;
                    case 2://Colorcycle
                        {
                            for (int i = 0; i < Math.Min(4, Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB.Count); i++)
                            {
                                ColorArr[i * 3] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].R;
                                ColorArr[i * 3 + 1] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].G;
                                ColorArr[i * 3 + 2] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].B;
                            }
                            IsColourCycle = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[0].ToggleButton;
                            Brightness = Switch_brightness((byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].Brightness);
                            Speed = (byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].LightSpeed;

                            SetLED_ColorCycle_LOGO(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, 0);
                        }
                        break;
                    case 3://wave
                        {
                            for (int i = 0; i < Math.Min(4, Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB.Count); i++)
                            {
                                ColorArr[i * 3] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].R;
                                ColorArr[i * 3 + 1] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].G;
                                ColorArr[i * 3 + 2] = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].ColorBall_RGB[i].B;
                            }

                            Brightness = Switch_brightness((byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].Brightness);
                            Speed = (byte)Zone2.List_StyleItem[Zone2.StyleSelectedIndex].LightSpeed;
                            Dir = Zone2.List_StyleItem[Zone2.StyleSelectedIndex].Direction;

                            // Wave on the logo zone passes false, so it sends ColorArr rather than
                            // its fixed cycle colours.
                            SetLED_Wave_LOGO(Device_Num, false, ColorArr, Brightness, Speed, Dir);
                        }
                        break;
                }
                #endregion

                if (Save)
                    Save_ALL(Device_Num);

            }
            catch (Exception err)
            {

                App.LogMessage.WriteErrLog("SetLED_Customize error : " + err);


            }



        }

        /// <summary>
        /// Whole-device steady colour: converts the brightness, then sends the same settings to the
        /// main and logo zones of Device_Num. With Save, it first reloads Device_Num from the LED
        /// registry key and afterwards sends Save_ALL to that device. A registry value that
        /// byte.Parse cannot read throws out of this method.
        /// </summary>
        public void SetLED_Steady(bool IsColourCycle, byte R, byte G, byte B, byte Brightness,bool Save = false)
        {

            if (Save)
                Device_Num = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator_DeviceNum"));

            Brightness = Switch_brightness(Brightness);

            SetLED_Steady_Main(Device_Num, IsColourCycle, R, G, B, Brightness);
            SetLED_Steady_LOGO(Device_Num, IsColourCycle, R, G, B, Brightness);

            if (Save)
                Save_ALL(Device_Num);
        }

        /// <summary>
        /// Sends a steady colour to both zones with device code 0x04 (DeviceNum 0) and no cycle
        /// flag. Brightness is sent raw, not through Switch_brightness, and is halved when four
        /// devices are counted; for example 240 becomes 120. Only AccessViolationException is
        /// caught and logged, and other exceptions propagate.
        /// </summary>
        public void SetLED_Steady_Sync(byte R, byte G, byte B,byte Brightness)
        {
            try
            {

                if (Device_Count == 4)
                {
                    Brightness = (byte)(Brightness / 2);
                }

                SetLED_Steady_Main(0, false, R, G, B, Brightness);
                SetLED_Steady_LOGO(0, false, R, G, B, Brightness);
            }
            catch (AccessViolationException e)
            {

                App.LogMessage.WriteErrLog("Class_Liberator AccessViolationException caught: " + e.Message);
            }

        }

        /// <summary>
        /// Whole-device breathing. A ColorArr shorter than 4 bytes, meaning a single colour, is
        /// grown by three bytes and its second colour is read from the Liberator R2/G2/B2 registry
        /// values; for example [255,0,0] becomes 255,0,0 followed by the stored colour.
        /// Array.Resize replaces only the local reference, so the caller's array is unchanged.
        /// </summary>
        public void SetLED_Breath(bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir, bool Save = false)
        {
            if (Save)
                Device_Num = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator_DeviceNum"));


            if (ColorArr.Length < 4)
            {
                Array.Resize(ref ColorArr, ColorArr.Length + 3);
                ColorArr[3] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator R2"));
                ColorArr[4] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator G2"));
                ColorArr[5] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator B2"));
            }

            Brightness = Switch_brightness(Brightness);

            SetLED_Breath_Main(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);
            SetLED_Breath_LOGO(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);

            if (Save)
                Save_ALL(Device_Num);

        }
        /// <summary>
        /// Same Save handling, padding and brightness conversion as SetLED_Breath, sent to both
        /// zones through the colour-cycle senders.
        /// </summary>
        public void SetLED_ColorCycle(bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir, bool Save = false)
        {

            if (Save)
                Device_Num = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator_DeviceNum"));

            if (ColorArr.Length < 4)
            {
                Array.Resize(ref ColorArr, ColorArr.Length + 3);
                ColorArr[3] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator R2"));
                ColorArr[4] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator G2"));
                ColorArr[5] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator B2"));
            }

            Brightness = Switch_brightness(Brightness);

            SetLED_ColorCycle_Main(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);
            SetLED_ColorCycle_LOGO(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);

            if (Save)
                Save_ALL(Device_Num);

        }

        /// <summary>
        /// Starts the built-in colour cycle on both zones with device code 0x04. The cycle flag is
        /// true, so the senders take the branch that never reads ColorArr, and the six zero bytes
        /// are never sent. Brightness 255 goes out raw, and speed is fixed at 4.
        /// </summary>
        public void SetLED_ColorCycle_Sync()
        {
            byte[] data = new byte[6];


            SetLED_ColorCycle_Main(0, true, data, 255, 4, 0);
            SetLED_ColorCycle_LOGO(0, true, data, 255, 4, 0);



        }

        /// <summary>
        /// Same as SetLED_Breath but through the wave senders, with one extra rule: Dir 255 means
        /// the direction is read from the Liberator DIRECTION registry value.
        /// </summary>
        public void SetLED_Wave(bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir, bool Save = false)
        {
            if (Save)
                Device_Num = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator_DeviceNum"));

            if (ColorArr.Length < 4)
            {
                Array.Resize(ref ColorArr, ColorArr.Length + 3);
                ColorArr[3] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator R2"));
                ColorArr[4] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator G2"));
                ColorArr[5] = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator B2"));
            }

            if (Dir == 255)
            {
                Dir = byte.Parse(CRegistry.GetKeyValue("LED", "Liberator DIRECTION"));
            }

            Brightness = Switch_brightness(Brightness);

            SetLED_Wave_Main(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);
            SetLED_Wave_LOGO(Device_Num, IsColourCycle, ColorArr, Brightness, Speed, Dir);

            if (Save)
                Save_ALL(Device_Num);

        }

        /// <summary>
        /// Turns off the main zone. DeviceNum 1 to 4 map to 0x14, 0x24, 0x34 and 0x44, with the
        /// high nibble carrying the device number, and 0 maps to 0x04. Any other value sends 0.
        /// </summary>
        public void SetLED_Off_Main(byte DeviceNum)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }
            else if (DeviceNum == 0)
            {
                dn = 0x04;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);


            // Off uses 0x00 in byte 4 and 255 in byte 18, with no colours.
            SetFeatureData[1] = dn;
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 0x14;
            SetFeatureData[4] = 0x00;

            SetFeatureData[18] = 255;


            // Exchange pattern shared by every sender: write the request, read a reply into
            // GetFeatureData, then sleep Timesleep ms before releasing the lock.
            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }

        }


        /// <summary>
        /// Main-zone steady colour. Byte 4 is 0x12 with the cycle flag and 0x11 without it, byte 5
        /// says one colour, bytes 6 to 8 carry that colour, and bytes 18 to 20 carry 1, 0 and the
        /// brightness. R, G and B are sent in both cases.
        /// </summary>
        public void SetLED_Steady_Main(byte DeviceNum, bool IsColorCycle, byte R, byte G, byte B, byte Brightness)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }
            else if (DeviceNum == 0)
            {
                dn = 0x04;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            SetFeatureData[1] = dn;  // DeviceNum
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 0x14;
            if (IsColorCycle == true)
            {
                SetFeatureData[4] = 0x12;
            }
            else
            {
                SetFeatureData[4] = 0x11;
            }
            SetFeatureData[5] = 1;

            SetFeatureData[6] = R;
            SetFeatureData[7] = G;
            SetFeatureData[8] = B;

            SetFeatureData[18] = 1;
            SetFeatureData[19] = 0x00;
            SetFeatureData[20] = Brightness;





            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }


        }

        /// <summary>
        /// Main-zone breathing, with the layout all explicit-colour senders share: byte 4 is the
        /// effect code, byte 5 the colour count, bytes 6 to 17 up to four RGB triples, byte 18
        /// speed, byte 19 direction and byte 20 brightness. Here DeviceNum 0 has no mapping and
        /// sends 0 in byte 1.
        /// </summary>
        public void SetLED_Breath_Main(byte DeviceNum, bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            // With the cycle flag (code 0x21), the report carries count 0 and no colours, and
            // ColorArr is not read.
            if (IsColourCycle == true)
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x21;
                SetFeatureData[5] = 0x00;
                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            else
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                // Without it (code 0x22), the count comes from Color_Count rather than from
                // ColorArr's length. Bytes 6 to 11 are always copied, so ColorArr must hold at
                // least six bytes.
                SetFeatureData[4] = 0x22;
                SetFeatureData[5] = Color_Count;
                SetFeatureData[6] = ColorArr[0];
                SetFeatureData[7] = ColorArr[1];
                SetFeatureData[8] = ColorArr[2];
                SetFeatureData[9] = ColorArr[3];
                SetFeatureData[10] = ColorArr[4];
                SetFeatureData[11] = ColorArr[5];

                // Slots three and four are copied only from arrays longer than six bytes, which
                // must then hold all twelve. For example, the 12-byte array from SetLED_Customize
                // fills bytes 6 to 17.
                if (ColorArr.Length>6)
                {
                    SetFeatureData[12] = ColorArr[6];
                    SetFeatureData[13] = ColorArr[7];
                    SetFeatureData[14] = ColorArr[8];
                    SetFeatureData[15] = ColorArr[9];
                    SetFeatureData[16] = ColorArr[10];
                    SetFeatureData[17] = ColorArr[11];
                }

                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }




            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }


        }

        /// <summary>
        /// Same layout with codes 0x31 (cycle, no colours) and 0x32 (explicit colours). Here
        /// DeviceNum 0 does map to 0x04, which SetLED_ColorCycle_Sync uses.
        /// </summary>
        public void SetLED_ColorCycle_Main(byte DeviceNum, bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }
            else if (DeviceNum == 0)
            {
                dn = 0x04;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            if (IsColourCycle == true)
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x31;
                SetFeatureData[5] = 0x00;
                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            else
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x32;
                SetFeatureData[5] = Color_Count;
                SetFeatureData[6] = ColorArr[0];
                SetFeatureData[7] = ColorArr[1];
                SetFeatureData[8] = ColorArr[2];

                SetFeatureData[9] = ColorArr[3];
                SetFeatureData[10] = ColorArr[4];
                SetFeatureData[11] = ColorArr[5];

                if (ColorArr.Length > 6)
                {
                    SetFeatureData[12] = ColorArr[6];
                    SetFeatureData[13] = ColorArr[7];
                    SetFeatureData[14] = ColorArr[8];

                    SetFeatureData[15] = ColorArr[9];
                    SetFeatureData[16] = ColorArr[10];
                    SetFeatureData[17] = ColorArr[11];
                }

                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }




            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }


        }

        /// <summary>
        /// Same layout with codes 0x41 and 0x42. As in breathing, DeviceNum 0 sends 0 in byte 1.
        /// </summary>
        public void SetLED_Wave_Main(byte DeviceNum, bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            if (IsColourCycle == true)
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x41;
                SetFeatureData[5] = 0x00;
                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            else
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x42;
                SetFeatureData[5] = Color_Count;
                SetFeatureData[6] = ColorArr[0];
                SetFeatureData[7] = ColorArr[1];
                SetFeatureData[8] = ColorArr[2];
                SetFeatureData[9] = ColorArr[3];
                SetFeatureData[10] = ColorArr[4];
                SetFeatureData[11] = ColorArr[5];

                if (ColorArr.Length > 6)
                {
                    SetFeatureData[12] = ColorArr[6];
                    SetFeatureData[13] = ColorArr[7];
                    SetFeatureData[14] = ColorArr[8];
                    SetFeatureData[15] = ColorArr[9];
                    SetFeatureData[16] = ColorArr[10];
                    SetFeatureData[17] = ColorArr[11];
                }

                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }

            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }


        }

        /// <summary>
        /// Logo-zone version of SetLED_Off_Main. It is identical except that byte 4 is 0x60.
        /// </summary>
        public void SetLED_Off_LOGO(byte DeviceNum)
        {
            lock (SyncRoot)
            {
            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }
            else if (DeviceNum == 0)
            {
                dn = 0x04;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);


            SetFeatureData[1] = dn;
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 0x14;
            SetFeatureData[4] = 0x60;

            SetFeatureData[18] = 255;


            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }

        }
        /// <summary>
        /// Logo-zone steady colour, always with code 0x71. The cycle flag does not change the code;
        /// instead it replaces R, G, B with the fixed colour 0, 255, 255. The rest of the layout
        /// matches SetLED_Steady_Main.
        /// </summary>
        public void SetLED_Steady_LOGO(byte DeviceNum, bool IsColourCycle, byte R, byte G, byte B, byte Brightness)
        {
            lock (SyncRoot)
            {
            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }
            else if (DeviceNum == 0)
            {
                dn = 0x04;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            SetFeatureData[1] = dn;
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 0x14;
            if (IsColourCycle == true)
            {
                SetFeatureData[4] = 0x71;
                SetFeatureData[6] = 0;
                SetFeatureData[7] = 255;
                SetFeatureData[8] = 255;
            }
            else
            {
                SetFeatureData[4] = 0x71;
                SetFeatureData[6] = R;
                SetFeatureData[7] = G;
                SetFeatureData[8] = B;
            }

            SetFeatureData[5] = 1;



            SetFeatureData[18] = 1;
            SetFeatureData[19] = 0x00;
            SetFeatureData[20] = Brightness;

            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }

        }

        /// <summary>
        /// Logo-zone breathing with codes 0x81 and 0x82. It follows the same layout and ColorArr
        /// rules as SetLED_Breath_Main, including no mapping for DeviceNum 0.
        /// </summary>
        public void SetLED_Breath_LOGO(byte DeviceNum, bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);


            if (IsColourCycle == true)
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x81;
                SetFeatureData[5] = 0x00;
                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            else
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x82;
                SetFeatureData[5] = Color_Count;
                SetFeatureData[6] = ColorArr[0];
                SetFeatureData[7] = ColorArr[1];
                SetFeatureData[8] = ColorArr[2];
                SetFeatureData[9] = ColorArr[3];
                SetFeatureData[10] = ColorArr[4];
                SetFeatureData[11] = ColorArr[5];

                if (ColorArr.Length > 6)
                {
                    SetFeatureData[12] = ColorArr[6];
                    SetFeatureData[13] = ColorArr[7];
                    SetFeatureData[14] = ColorArr[8];
                    SetFeatureData[15] = ColorArr[9];
                    SetFeatureData[16] = ColorArr[10];
                    SetFeatureData[17] = ColorArr[11];
                }

                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }



            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }

        }

        /// <summary>
        /// Logo-zone colour cycle with codes 0x91 and 0x92. DeviceNum 0 maps to 0x04, as in the
        /// main-zone colour cycle.
        /// </summary>
        public void SetLED_ColorCycle_LOGO(byte DeviceNum, bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir)
        {
            lock (SyncRoot)
            {
            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }
            else if (DeviceNum == 0)
            {
                dn = 0x04;
            }


            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            if (IsColourCycle == true)
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x91;
                SetFeatureData[5] = 0x00;
                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            else
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0x92;
                SetFeatureData[5] = Color_Count;
                SetFeatureData[6] = ColorArr[0];
                SetFeatureData[7] = ColorArr[1];
                SetFeatureData[8] = ColorArr[2];
                SetFeatureData[9] = ColorArr[3];
                SetFeatureData[10] = ColorArr[4];
                SetFeatureData[11] = ColorArr[5];

                if (ColorArr.Length > 6)
                {
                    SetFeatureData[12] = ColorArr[6];
                    SetFeatureData[13] = ColorArr[7];
                    SetFeatureData[14] = ColorArr[8];

                    SetFeatureData[15] = ColorArr[9];
                    SetFeatureData[16] = ColorArr[10];
                    SetFeatureData[17] = ColorArr[11];
                }

                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }


        }

        /// <summary>
        /// Logo-zone wave always uses code 0xA2. With the cycle flag, it ignores ColorArr and sends
        /// count 2 with the fixed colour 0, 255, 255 in both slots. Without the flag, it sends
        /// Color_Count and ColorArr as the other senders do.
        /// </summary>
        public void SetLED_Wave_LOGO(byte DeviceNum, bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir)
        {
            lock (SyncRoot)
            {
            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x14;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x24;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x34;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x44;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            if (IsColourCycle == true)
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0xA2;
                SetFeatureData[5] = 0x02;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0xFF;
                SetFeatureData[8] = 0xFF;
                SetFeatureData[9] = 0x00;
                SetFeatureData[10] = 0xFF;
                SetFeatureData[11] = 0xFF;
                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }
            else
            {
                SetFeatureData[1] = dn;  // DeviceNum
                SetFeatureData[2] = 1;
                SetFeatureData[3] = 0x14;
                SetFeatureData[4] = 0xA2;
                SetFeatureData[5] = Color_Count;
                SetFeatureData[6] = ColorArr[0];
                SetFeatureData[7] = ColorArr[1];
                SetFeatureData[8] = ColorArr[2];
                SetFeatureData[9] = ColorArr[3];
                SetFeatureData[10] = ColorArr[4];
                SetFeatureData[11] = ColorArr[5];

                if (ColorArr.Length > 6)
                {
                    SetFeatureData[12] = ColorArr[6];
                    SetFeatureData[13] = ColorArr[7];
                    SetFeatureData[14] = ColorArr[8];
                    SetFeatureData[15] = ColorArr[9];
                    SetFeatureData[16] = ColorArr[10];
                    SetFeatureData[17] = ColorArr[11];
                }

                SetFeatureData[18] = Speed;
                SetFeatureData[19] = Dir;
                SetFeatureData[20] = Brightness;
            }



            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }

        }

        /// <summary>
        /// Sends the save request for one device. Device codes here end in 8 (0x18 to 0x48) instead
        /// of 4, and DeviceNum 0 or anything above 4 sends 0. The wrappers send it only after both
        /// zone commands, so it always comes after them.
        /// </summary>
        public void Save_ALL(byte DeviceNum)
        {
            lock (SyncRoot)
            {

            byte dn = 0;
            if (DeviceNum == 1)
            {
                dn = 0x18;
            }
            else if (DeviceNum == 2)
            {
                dn = 0x28;
            }
            else if (DeviceNum == 3)
            {
                dn = 0x38;
            }
            else if (DeviceNum == 4)
            {
                dn = 0x48;
            }

            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);


            SetFeatureData[1] = dn;
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 0x0B;
            // Bytes 4 to 11 are a fixed sequence sent as they stand; none of them depends on the
            // arguments.
            SetFeatureData[4] = 0x99;
            SetFeatureData[5] = 0x6D;
            SetFeatureData[6] = 0x6F;
            SetFeatureData[7] = 0x64;
            SetFeatureData[8] = 0x6F;
            SetFeatureData[9] = 0x64;
            SetFeatureData[10] = 0x6F;
            SetFeatureData[11] = 0x72;

            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }


        }

        /// <summary>
        /// Sends command 0x45 to device code 0x15 with time in byte 5. Convert.ToByte throws
        /// OverflowException for a time below 0 or above 255, before anything is sent.
        /// </summary>
        public void LEDCheck(int time)
        {
            lock (SyncRoot)
            {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);

            SetFeatureData[1] = 0x15;
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 0x05;
            SetFeatureData[4] = 0x45;
            SetFeatureData[5] = System.Convert.ToByte(time);


            HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);
            HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

            System.Threading.Thread.Sleep(Timesleep);
            }
        }

        /// <summary>
        /// Reads into GetFeatureData over and over and returns only once bclose is true, so it
        /// blocks its calling thread for as long as the loop runs.
        /// </summary>
        public void ReadInput()
        {
            EventArgs e = EventArgs.Empty;

            while (true)
            {
                if (bclose)
                    return;

                HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);


            }

        }

        /// <summary>
        /// Maps user levels 1 to 5 to device brightness in steps of 0x30: 1 gives 0x30 (48), 3
        /// gives 0x90 (144) and 5 gives 0xF0 (240). Any other value, including 0, is returned
        /// unchanged, which is why an already converted value passes through a second call as it
        /// is.
        /// </summary>
        public byte Switch_brightness(byte brightness)
        {
            switch (brightness)
            {
                case 1:
                    {
                        brightness = 0x30;
                    }
                    break;
                case 2:
                    {
                        brightness = 0x60;
                    }
                    break;
                case 3:
                    {
                        brightness = 0x90;
                    }
                    break;
                case 4:
                    {
                        brightness = 0xC0;
                    }
                    break;
                case 5:
                    {
                        brightness = 0xF0;
                    }
                    break;


            }
            return brightness;

        }

    }
}
