/*
 * Drives the board's lighting through the LorbeVex API. Initial finds the connected PID and logs
 * firmware details. SetStyle, SetOFF, SetAllSync and SetAllRainbow stage per-area Gen1 settings
 * with Gen1_SetArea and push them with Gen1_ApplyBoard; Gen2 strip ports are staged with
 * Gen2_SetStrip and pushed with Gen2_ApplyPort. SetStyle turns the current profile's BIOS part
 * items into area settings, reads strip settings for supported ports from comma-separated registry
 * values, and starts two background loops, one sending music volume and one recoloring areas by
 * temperature; they run while bMB_Music and bMB_CPUTemp stay set. Cached copies of the last
 * applied Gen1 and per-port strip lists let repeated calls skip unchanged applies; SetOFF and
 * SetAllRainbow empty all of them, SetAllSync only the Gen1 one, and all three clear both loop
 * flags. Most apply calls sit between a wait on App.IntPtr_MCU and its release, and lost handles
 * are reopened with the pid that only Initial assigns.
 */
using PellaTia;
using Class_API;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SyncData;

namespace NORMEDEX
{
    /// <summary>
    /// Overrides the Class_Device entry points for one board. The instance keeps the detected pid,
    /// the bMB_CPUTemp loop flag and the last-applied setting caches between calls, so change
    /// detection only works across calls on the same object.
    /// </summary>
    class Class_MB_800 : Class_Device
    {
        /// <summary>
        /// Probes the device once: reads the connected PID, opens the device with it, logs the
        /// firmware version and global switch state, then closes it again. The return depends only
        /// on CloseDevice, 0 when it succeeds and 1 otherwise; a failed Init is only logged, and a
        /// failed version or switch read just leaves that line out of the log.
        /// </summary>
        public override int Initial()
        {
            ushort mbID;
            // The detected PID arrives through the out parameter; this value, not App.mbID, is
            // what every later reconnect passes to Init.
            LorbeVex.CheckConnectedDevice(out mbID);

            // App.mbID is only logged here, next to the probed PID, both in hexadecimal without a
            // prefix.
            App.LogMessage.WriteErrLog("Current MB PID: " + App.mbID.ToString("X"));
            App.LogMessage.WriteErrLog("MB 800 get PID: " + mbID.ToString("X"));

            // pid is assigned only here. SetStyle, its background loops, SetOFF, SetAllSync and
            // SetAllRainbow pass it to Init whenever CheckHandle fails, so Initial has to run
            // before them for a reconnect to use the probed PID.
            pid = mbID;

            // Opens the device with the probed PID; a false result is logged and the queries below
            // still run.
            bool rtn = LorbeVex.Init(mbID);
            if (!rtn)
                App.LogMessage.WriteErrLog("Init MB PID: " + rtn.ToString());

            Console.WriteLine("MB 800 Get FW Version");
            byte Version_Major, Version_Minor;
            rtn = LorbeVex.Get_FwVersion(out Version_Major, out Version_Minor);
            // Logged as major.minor, e.g. Version_Major 1 and Version_Minor 5 are written as
            // "1.5".
            if (rtn)
                App.LogMessage.WriteErrLog(Version_Major + "." + Version_Minor);

            Console.WriteLine("MB 800 Get Global Switch");
            bool gsOn;
            rtn = LorbeVex.Get_GlobalSwitch(out gsOn);
            // Written as "GS : On" or "GS : Off" only when the query itself succeeded.
            if (rtn)
                App.LogMessage.WriteErrLog("GS : " + (gsOn ? "On" : "Off"));

            // The handle is closed after probing; later methods call CheckHandle and, on failure,
            // Init(pid) to reopen it before applying.
            rtn = LorbeVex.CloseDevice();

            return rtn ? 0 : 1;
        }

        public override void Release()
        {

        }

        public override void BeforeEnterSuspend()
        {

        }

        public override void ResumeFromSuspend()
        {

        }

        /// <summary>
        /// Per-port cache of the strip list last pushed by UpdateJARGB_V2_Basic, StripSettings0 to
        /// StripSettings3 for ports 0 to 3. An empty cache never equals a non-empty parsed list, so
        /// resetting a cache to empty makes the next basic update for that port apply again.
        /// </summary>
        private List<LorbeVex.Struct_Gen2StripSetting> StripSettings0 = new List<LorbeVex.Struct_Gen2StripSetting>();
        private List<LorbeVex.Struct_Gen2StripSetting> StripSettings1 = new List<LorbeVex.Struct_Gen2StripSetting>();
        private List<LorbeVex.Struct_Gen2StripSetting> StripSettings2 = new List<LorbeVex.Struct_Gen2StripSetting>();
        private List<LorbeVex.Struct_Gen2StripSetting> StripSettings3 = new List<LorbeVex.Struct_Gen2StripSetting>();
        /// <summary>
        /// Copy of LorbeVex.LedSettings_Gen1 taken when SetStyle last applied the Gen1 board;
        /// SetStyle skips Gen1_ApplyBoard when the library's staged list still equals it and save
        /// is false. SetOFF, SetAllSync and SetAllRainbow empty it, which makes that comparison
        /// fail whenever the library holds any settings.
        /// </summary>
        public List<LorbeVex.Struct_Gen1AreaSetting> LedSettings_Gen1 = new List<LorbeVex.Struct_Gen1AreaSetting>();

        /// <summary>
        /// Maps a profile style index to a device lighting mode. Indexes 1 and 10 both give Wave, 2
        /// and 5 both give Steady, and any index outside 0 to 10, including -1, keeps the initial
        /// Off.
        /// </summary>
        private LorbeVex.Enum_LightingMode ParserLightingMode(int StyleSelectIndex)
        {
            var Enum_LightingMode = LorbeVex.Enum_LightingMode.Off;
            switch (StyleSelectIndex)
            {
                case 0:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Off;
                    break;
                case 1:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Wave;
                    break;
                case 2:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Steady;
                    break;
                case 3:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Flame;
                    break;
                case 4:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Breathing;
                    break;
                case 5:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Steady;
                    break;
                case 6:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.ColorRing;
                    break;
                case 7:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Lightning;
                    break;
                case 8:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Recreation;
                    break;
                case 9:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Meteor;
                    break;
                case 10:
                    Enum_LightingMode = LorbeVex.Enum_LightingMode.Wave;
                    break;
            }
            return Enum_LightingMode;
        }

        /// <summary>
        /// Gives how many colors the mode at a style index uses: 1, 6, 9 and 10 give four, 3 gives
        /// two, and every other index, in range or not, gives one. SetStyle calls it with the same
        /// index it passes to ParserLightingMode, so mode and count come from one index.
        /// </summary>
        private LorbeVex.Enum_ColorCount ParserColorCount(int StyleSelectIndex)
        {
            var Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
            switch (StyleSelectIndex)
            {
                case 0:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                    break;
                case 1:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_4;
                    break;
                case 2:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                    break;
                case 3:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_2;
                    break;
                case 4:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                    break;
                case 5:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                    break;
                case 6:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_4;
                    break;
                case 7:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                    break;
                case 8:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                    break;
                case 9:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_4;
                    break;
                case 10:
                    Enum_ColorCount = LorbeVex.Enum_ColorCount.ColorCount_4;
                    break;
            }

            return Enum_ColorCount;
        }

        /// <summary>
        /// Maps the profile speed value 0, 1 or 2 to Low, Medium or High; any other value, e.g. 3
        /// or -1, keeps Medium.
        /// </summary>
        private LorbeVex.Enum_Speed ParserSpeed(int speed)
        {
            LorbeVex.Enum_Speed Enum_Speed = LorbeVex.Enum_Speed.Medium;
            if (speed == 0)
                Enum_Speed = LorbeVex.Enum_Speed.Low;
            if (speed == 1)
                Enum_Speed = LorbeVex.Enum_Speed.Medium;
            if (speed == 2)
                Enum_Speed = LorbeVex.Enum_Speed.High;

            return Enum_Speed;
        }

        /// <summary>
        /// Returns the cycle number for a device ID: 100 unless the ID contains one of four port
        /// substrings, that port's Gen2 support flag is off, and its registry value under LED
        /// converts to a byte. The substring checks run in order and the first match decides the
        /// port.
        /// </summary>
        public byte GetCycleNumber(string deviceID)
        {
            byte DefaultCycle = 100;
            int deviceNumber = 0;
            // An ID containing none of the four substrings leaves deviceNumber at 0, which matches
            // no branch below, so the method returns 100.
            if (deviceID.Contains("JARGB_V2_1"))
            {
                deviceNumber = 1;
            }
            else if (deviceID.Contains("JARGB_V2_2"))
            {
                deviceNumber = 2;
            }
            else if (deviceID.Contains("JARGB_V2_3"))
            {
                deviceNumber = 3;
            }
            else if (deviceID.Contains("EZ Conn"))
            {
                deviceNumber = 4;
            }


            if (deviceNumber == 1)
            {


                if (App.bSupportJARGBGen2Port1)
                {

                }
                else if (!App.bSupportJARGBGen2Port1)
                {

                    // Example: "45" gives 45; "300" is beyond byte range and "abc" is not a
                    // number, so Convert.ToByte throws and the catch keeps 100. A null or empty
                    // value skips conversion and also leaves 100.
                    string CycleNumber = CRegistry.GetKeyValue("LED", "JRAINBOW1_CycleNumber");
                    if (!string.IsNullOrEmpty(CycleNumber))
                    {
                        try
                        {
                            DefaultCycle = Convert.ToByte(CycleNumber);
                        }
                        catch
                        {
                            DefaultCycle = 100;
                        }
                    }
                }


            }
            else if (deviceNumber == 2)
            {


                if (App.bSupportJARGBGen2Port2)
                {

                }
                else if (!App.bSupportJARGBGen2Port2)
                {

                    // Same lookup as port 1 with the JRAINBOW2 key; an unconvertible value again
                    // falls back to 100.
                    string CycleNumber = CRegistry.GetKeyValue("LED", "JRAINBOW2_CycleNumber");
                    if (!string.IsNullOrEmpty(CycleNumber))
                    {
                        try
                        {
                            DefaultCycle = Convert.ToByte(CycleNumber);
                        }
                        catch
                        {
                            DefaultCycle = 100;
                        }
                    }
                }

            }
            else if (deviceNumber == 3)
            {


                if (App.bSupportJARGBGen2Port3)
                {

                }
                else if (!App.bSupportJARGBGen2Port3)
                {

                    // Same lookup with the JRAINBOW3 key and the same fallback to 100.
                    string CycleNumber = CRegistry.GetKeyValue("LED", "JRAINBOW3_CycleNumber");
                    if (!string.IsNullOrEmpty(CycleNumber))
                    {
                        try
                        {
                            DefaultCycle = Convert.ToByte(CycleNumber);
                        }
                        catch
                        {
                            DefaultCycle = 100;
                        }
                    }
                }

            }
            else if (deviceNumber == 4)
            {

                if (App.bSupportJARGBGen2Port4)
                {

                }
                else if (!App.bSupportJARGBGen2Port4)
                {

                    // The EZ Conn match uses the port 4 flag and the JRAINBOW4 key, with the same
                    // fallback to 100.
                    string CycleNumber = CRegistry.GetKeyValue("LED", "JRAINBOW4_CycleNumber");
                    if (!string.IsNullOrEmpty(CycleNumber))
                    {
                        try
                        {
                            DefaultCycle = Convert.ToByte(CycleNumber);
                        }
                        catch
                        {
                            DefaultCycle = 100;
                        }
                    }
                }
            }

            return DefaultCycle;
        }

        /// <summary>
        /// Stages and applies Gen2 strip settings for one port, 0 to 3, cast directly to
        /// Enum_TargetPort. With selectAll set it builds settings from App.listFixIDJARGBGen2[port]
        /// and App.listLEDNumJARGBGen2[port], and the LED list needs at least as many entries as
        /// the ID list; otherwise it parses the port's stored registry string.
        /// </summary>
        private void UpdateJARGB_V2_Basic(int port, bool selectAll, SyncData.EnumStyle Device_All_Style, bool save)
        {
            // Returns without touching the device when the fixed ID list is null or has fewer than
            // four port entries, so every port index 0 to 3 can be used below.
            if (App.listFixIDJARGBGen2 == null || App.listFixIDJARGBGen2.Count < 4)
                return;

            if (selectAll)
            {
                // Default select-all style: each strip gets LorbeVex.DefaultSetting_Gen2 with only
                // its fixed ID and LED count replaced, then the port is applied once without
                // saving.
                if (Device_All_Style == SyncData.EnumStyle.Default)
                {
                    for (int i = 0; i < App.listFixIDJARGBGen2[port].Count; i++)
                    {
                        LorbeVex.Struct_Gen2StripSetting StripSetting = LorbeVex.DefaultSetting_Gen2;
                        StripSetting.Fixed_ID = (uint)App.listFixIDJARGBGen2[port][i];
                        StripSetting.LED_Num = (byte)App.listLEDNumJARGBGen2[port][i];
                        LorbeVex.Gen2_SetStrip((LorbeVex.Enum_TargetPort)((byte)port), (uint)App.listFixIDJARGBGen2[port][i], StripSetting);
                    }

                    Console.WriteLine("Update Gen2 Basic Apply Default");
                    LorbeVex.Gen2_ApplyPort((LorbeVex.Enum_TargetPort)((byte)port), false);
                }
                else
                {
                    // Any other select-all style: every strip on the port gets the same four-color
                    // wave, colors (255,0,0), (0,255,0), (0,0,255) and (255,255,255) with rainbow
                    // selection, high speed and full brightness, keeping its own fixed ID and LED
                    // count.
                    List<LorbeVex.Struct_Gen2StripSetting> StripSettings = new List<LorbeVex.Struct_Gen2StripSetting>();
                    for (int i = 0; i < App.listFixIDJARGBGen2[port].Count; i++)
                    {
                        LorbeVex.Struct_Gen2StripSetting StripSetting = new LorbeVex.Struct_Gen2StripSetting();
                        StripSetting.Fixed_ID = (uint)App.listFixIDJARGBGen2[port][i];
                        StripSetting.LightingMode = LorbeVex.Enum_LightingMode.Wave;
                        StripSetting.Color_1.R = 255;
                        StripSetting.Color_1.G = 0;
                        StripSetting.Color_1.B = 0;
                        StripSetting.Color_2.R = 0;
                        StripSetting.Color_2.G = 255;
                        StripSetting.Color_2.B = 0;
                        StripSetting.Color_3.R = 0;
                        StripSetting.Color_3.G = 0;
                        StripSetting.Color_3.B = 255;
                        StripSetting.Color_4.R = 255;
                        StripSetting.Color_4.G = 255;
                        StripSetting.Color_4.B = 255;
                        StripSetting.Option_1 = 0;
                        StripSetting.Option_2 = 128;
                        StripSetting.ColorCount = LorbeVex.Enum_ColorCount.ColorCount_1;
                        StripSetting.SelectAll = selectAll;
                        StripSetting.ColorSelection = LorbeVex.Enum_ColorSelection.Rainbow;
                        StripSetting.Direction = LorbeVex.Enum_Direction.Out;
                        StripSetting.Brightness = LorbeVex.Enum_Brightness.B100;
                        StripSetting.Speed = LorbeVex.Enum_Speed.High;
                        StripSetting.LED_Num = (byte)App.listLEDNumJARGBGen2[port][i];
                        // LED counts above 180 are capped, e.g. a listed 200 is sent as 180.
                        if (StripSetting.LED_Num > 180)
                            StripSetting.LED_Num = 180;
                        StripSettings.Add(StripSetting);
                    }

                    // All strips are staged first and the port is applied once at the end, without
                    // saving and without the MCU mutex wait used on the registry path.
                    for (int i = 0; i < StripSettings.Count; i++)
                        LorbeVex.Gen2_SetStrip((LorbeVex.Enum_TargetPort)((byte)port), StripSettings[i].Fixed_ID, StripSettings[i]);

                    Console.WriteLine("Update Gen2 Basic Apply");
                    LorbeVex.Gen2_ApplyPort((LorbeVex.Enum_TargetPort)((byte)port), false);
                }
            }
            else
            {
                // Per-port key: port 0 reads MB_JARGB_V2_Info1 and port 3 reads MB_JARGB_V2_Info4.
                string strJARGB_V2 = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Info" + (port + 1).ToString());
                // An empty value means nothing is sent. Parsing finishes before any strip is
                // staged, so one bad field jumps to the catch with no strip on the port staged or
                // applied and the cache unchanged.
                if (!strJARGB_V2.Equals(string.Empty))
                {
                    try
                    {
                        List<LorbeVex.Struct_Gen2StripSetting> tempJARGB_V2 = new List<LorbeVex.Struct_Gen2StripSetting>();
                        // The value is a flat comma list of 21 fields per strip: hex fixed ID,
                        // mode, twelve color bytes for colors 1 to 4 in R, G, B order, color
                        // count, select-all text, direction, color selection, speed, brightness
                        // and LED count.
                        string[] strSplit = strJARGB_V2.Split(',');

                        // Integer division drops a trailing partial record, e.g. 43 fields give
                        // two strips, fields 0 to 20 and 21 to 41, and the last field is ignored.
                        for (int i = 0; i < (strSplit.Length / 21); i++)
                        {
                            LorbeVex.Struct_Gen2StripSetting StripSetting = new LorbeVex.Struct_Gen2StripSetting();
                            // The fixed ID is hexadecimal text; "FFFFFFFF" parses to uint.MaxValue
                            // and ends the list, so records after it are ignored.
                            StripSetting.Fixed_ID = uint.Parse(strSplit[i * 21], System.Globalization.NumberStyles.HexNumber);
                            if (StripSetting.Fixed_ID == uint.MaxValue)
                                break;

                            // Numeric fields are cast straight to the device enums with no check
                            // that the value names a member; a number outside 0 to 255 makes
                            // Convert.ToByte throw instead.
                            StripSetting.LightingMode = (LorbeVex.Enum_LightingMode)Convert.ToByte(strSplit[(i * 21) + 1]);
                            StripSetting.Color_1.R = Convert.ToByte(strSplit[(i * 21) + 2]);
                            StripSetting.Color_1.G = Convert.ToByte(strSplit[(i * 21) + 3]);
                            StripSetting.Color_1.B = Convert.ToByte(strSplit[(i * 21) + 4]);
                            StripSetting.Color_2.R = Convert.ToByte(strSplit[(i * 21) + 5]);
                            StripSetting.Color_2.G = Convert.ToByte(strSplit[(i * 21) + 6]);
                            StripSetting.Color_2.B = Convert.ToByte(strSplit[(i * 21) + 7]);
                            StripSetting.Color_3.R = Convert.ToByte(strSplit[(i * 21) + 8]);
                            StripSetting.Color_3.G = Convert.ToByte(strSplit[(i * 21) + 9]);
                            StripSetting.Color_3.B = Convert.ToByte(strSplit[(i * 21) + 10]);
                            StripSetting.Color_4.R = Convert.ToByte(strSplit[(i * 21) + 11]);
                            StripSetting.Color_4.G = Convert.ToByte(strSplit[(i * 21) + 12]);
                            StripSetting.Color_4.B = Convert.ToByte(strSplit[(i * 21) + 13]);
                            StripSetting.ColorCount = (LorbeVex.Enum_ColorCount)Convert.ToByte(strSplit[(i * 21) + 14]);
                            // Only the text "false", in any letter case, clears SelectAll; every
                            // other value, including "0" or an empty field, sets it.
                            StripSetting.SelectAll = !strSplit[(i * 21) + 15].Equals("false", StringComparison.OrdinalIgnoreCase);
                            StripSetting.Direction = (LorbeVex.Enum_Direction)Convert.ToByte(strSplit[(i * 21) + 16]);
                            StripSetting.ColorSelection = (LorbeVex.Enum_ColorSelection)Convert.ToByte(strSplit[(i * 21) + 17]);
                            StripSetting.Speed = (LorbeVex.Enum_Speed)Convert.ToByte(strSplit[(i * 21) + 18]);
                            StripSetting.Brightness = (LorbeVex.Enum_Brightness)Convert.ToByte(strSplit[(i * 21) + 19]);
                            // Same 180 cap as the select-all path: a stored 250 is sent as 180.
                            StripSetting.LED_Num = Convert.ToByte(strSplit[(i * 21) + 20]);
                            if (StripSetting.LED_Num > 180)
                                StripSetting.LED_Num = 180;

                            tempJARGB_V2.Add(StripSetting);
                            Console.WriteLine("FixID {0:X8}, Mode {1}, Color {2:X2}:{3:X2}:{4:X2}, Select {5}, Num {6}, Speed {7}, Brightness {8}",
                                StripSetting.Fixed_ID, StripSetting.LightingMode, StripSetting.Color_1.R, StripSetting.Color_1.G, StripSetting.Color_1.B, StripSetting.SelectAll, StripSetting.LED_Num, StripSetting.Speed, StripSetting.Brightness);
                        }

                        // Every parsed strip is staged on each call even when nothing changed; the
                        // comparison below only decides whether the port is applied.
                        for (int i = 0; i < tempJARGB_V2.Count; i++)
                            LorbeVex.Gen2_SetStrip((LorbeVex.Enum_TargetPort)((byte)port), tempJARGB_V2[i].Fixed_ID, tempJARGB_V2[i]);

                        bool changed = false;
                        string json = string.Empty;
                        // Compares the parsed list with this port's cache element by element using
                        // default equality. On a difference the cache is replaced by a list
                        // rebuilt from the JSON text of the parsed one, so a later call with the
                        // same stored value finds them equal and skips the apply.
                        switch (port)
                        {
                            case 0:
                                if (!StripSettings0.SequenceEqual(tempJARGB_V2))
                                {
                                    json = Class_Json.Serialize(tempJARGB_V2);
                                    StripSettings0 = Class_Json.Deserialize<List<LorbeVex.Struct_Gen2StripSetting>>(json);
                                    changed = true;
                                }
                                break;
                            case 1:
                                if (!StripSettings1.SequenceEqual(tempJARGB_V2))
                                {
                                    json = Class_Json.Serialize(tempJARGB_V2);
                                    StripSettings1 = Class_Json.Deserialize<List<LorbeVex.Struct_Gen2StripSetting>>(json);
                                    changed = true;
                                }
                                break;
                            case 2:
                                if (!StripSettings2.SequenceEqual(tempJARGB_V2))
                                {
                                    json = Class_Json.Serialize(tempJARGB_V2);
                                    StripSettings2 = Class_Json.Deserialize<List<LorbeVex.Struct_Gen2StripSetting>>(json);
                                    changed = true;
                                }
                                break;
                            case 3:
                                if (!StripSettings3.SequenceEqual(tempJARGB_V2))
                                {
                                    json = Class_Json.Serialize(tempJARGB_V2);
                                    StripSettings3 = Class_Json.Deserialize<List<LorbeVex.Struct_Gen2StripSetting>>(json);
                                    changed = true;
                                }
                                break;
                        }

                        // The port is applied when the parsed strips differ from the cache or the
                        // caller asked to save, and save is passed on to Gen2_ApplyPort. The apply
                        // sits between a wait of up to 3000 ms on App.IntPtr_MCU and its release,
                        // followed by a 100 ms pause.
                        if (changed || save)
                        {
                            Console.WriteLine("Set JARGB_V2 Basic: " + port);
                            App.WaitForSingleObject(App.IntPtr_MCU, 3000);
                            LorbeVex.Gen2_ApplyPort((LorbeVex.Enum_TargetPort)((byte)port), save);
                            App.ReleaseMutex(App.IntPtr_MCU);
                            Task.Delay(100).Wait();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse and apply errors go only to the console; the caller gets no result
                        // from this method.
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
        }

        public static readonly byte[,] ColorDefine = {
                                                      { 255, 0, 0 },
                                                      { 255, 125, 0 },
                                                      { 255, 255, 0 },
                                                      { 0, 255, 0 },
                                                      { 0, 0, 255 },
                                                      { 0, 255, 255 },
                                                      { 255, 0, 255 },
                                                      { 255, 255, 255 }
                                                  };

        /// <summary>
        /// Flat per-strip record with plain int fields in place of the device enums, the fixed ID
        /// as a string, and each of the four colors split into separate R, G and B properties;
        /// StyleShowName starts as "Steady".
        /// </summary>
        public class JARGB_V2_UIData
        {
            public string ShowName { get; set; }
            public int ShapeType { get; set; }
            public bool Exist { get; set; }
            public string Fixed_ID { get; set; }
            public string StyleShowName { get; set; } = "Steady";

            public int Style { get; set; }
            public int Color_R1 { get; set; }
            public int Color_G1 { get; set; }
            public int Color_B1 { get; set; }
            public int Color_R2 { get; set; }
            public int Color_G2 { get; set; }
            public int Color_B2 { get; set; }
            public int Color_R3 { get; set; }
            public int Color_G3 { get; set; }
            public int Color_B3 { get; set; }
            public int Color_R4 { get; set; }
            public int Color_G4 { get; set; }
            public int Color_B4 { get; set; }
            public int ColorCount { get; set; }
            public bool SelectAll { get; set; }

            public int Direction { get; set; }
            public int ColorSelection { get; set; }
            public int Speed { get; set; }
            public int Brightness { get; set; }

            public int LED_Num { get; set; }
        }

        public static List<JARGB_V2_UIData> JARGB_V2_Data;

        /// <summary>
        /// Keeps the temperature loop started by SetStyle running; the loop rechecks it between
        /// steps and returns once it is false. SetStyle clears it before rescanning, and SetOFF,
        /// SetAllSync and SetAllRainbow clear it outright.
        /// </summary>
        bool bMB_CPUTemp = false;
        /// <summary>
        /// Bios 應用設定
        /// </summary>
        /// <returns>0 </returns>
        public override int SetStyle(ProfileClass profileClass, int CurrentProfileIndex, bool save = false)
        {
            // Stops both background loops first. When either was running, the 300 ms sleep gives
            // loops that pause 200 ms per pass time to see the cleared flags before this call
            // stages new settings and starts new loops.
            if (App.main_control.bMB_Music || bMB_CPUTemp)
            {
                App.main_control.bMB_Music = false;
                bMB_CPUTemp = false;
                System.Threading.Thread.Sleep(300);
            }

            App.main_control.bMB_Music = false;
            bMB_CPUTemp = false;

            // Set while scanning when a JRAINBOW area whose style is not select-all has its
            // MB_JARGB_V2_PageN registry value containing "Advanced"; the strip sections after the
            // Gen1 apply then hand that port to advanced mode instead of a basic update.
            bool bExistJARGB_V2_EXT1 = false;
            bool bExistJARGB_V2_EXT2 = false;
            bool bExistJARGB_V2_EXT3 = false;
            bool bExistJARGB_V2_EXT4 = false;

            // Select-all state of each JRAINBOW area, recorded only for ports with Gen2 support;
            // true skips the registry-based basic update for that port.
            bool Eth0SelectAll = false;
            bool Eth1SelectAll = false;
            bool Eth2SelectAll = false;
            bool Eth3SelectAll = false;

            // Positions in CLEDParser.List_PartItem of areas using style positions 8 and 5; the
            // temperature loop recolors every area listed in listCPUTempMember.
            List<int> Music_Member = new List<int>();
            List<int> listCPUTempMember = new List<int>();

            // One settings value reused for every area; each Gen1_SetArea call is handed the
            // fields as they are at that moment, and the temperature loop reuses the same variable
            // later.
            LorbeVex.Struct_Gen1AreaSetting AreaSetting = new LorbeVex.Struct_Gen1AreaSetting();

            // Works out the select-all style: it stays Other unless a part item is shown as
            // "SELECT ALL", the current profile has a device whose name contains it, and that
            // device's StyleSelectIndex is not -1. CurrentProfileIndex is 1-based, so profile 1
            // reads ProfileData[0].
            int SelectAllindex = CLEDParser.List_PartItem.FindIndex(x => x.ShowName == "SELECT ALL");
            var Device_All_Style = SyncData.EnumStyle.Other;
            if (SelectAllindex != -1)
            {
                int SelectIndex = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Contains("SELECT ALL"));

                if (SelectIndex != -1)
                {
                    // Here StyleSelectIndex is used directly as a position in StyleData, not
                    // looked up through StyleIndex.
                    int style_SelectIndex = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData[SelectIndex].StyleSelectIndex;
                    if (style_SelectIndex != -1)
                        Device_All_Style = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData[SelectIndex].StyleData[(int)style_SelectIndex].Style;
                }
            }

            // Only part items whose first chipset entry is BIOS are handled; each is matched to a
            // profile device by the name MainDevice + "_" + ShowName, e.g. "A" and "B" give "A_B".
            for (int i = 0; i < CLEDParser.List_PartItem.Count; i++)
            {
                if (CLEDParser.List_PartItem[i].Chipest[0] == EnumChipest.BIOS)
                {
                    string DeviceID = CLEDParser.List_PartItem[i].MainDevice + "_" + CLEDParser.List_PartItem[i].ShowName;

                    // Get device data
                    int profileDeviceIndex = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID));
                    int style_SelectIndex = -1;
                    int profileStyleIndex = -1;

                    DeviceSetting profileDevice;
                    if (profileDeviceIndex == -1)
                        profileDevice = null;
                    else
                        profileDevice = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData[profileDeviceIndex];

                    if (profileDevice != null)
                    {
                        style_SelectIndex = profileDevice.StyleSelectIndex;
                        // profileStyleIndex is the position of the style whose StyleIndex equals
                        // the selected one. The code below indexes StyleData with both
                        // style_SelectIndex and profileStyleIndex and passes profileStyleIndex to
                        // the parsers, so it relies on each entry's StyleIndex matching its
                        // position.
                        profileStyleIndex = profileDevice.StyleData.FindIndex(x => x.StyleIndex.Equals(style_SelectIndex));
                    }


                    // No profile device or no matching style: the area gets the library default
                    // when the select-all style is Default, otherwise a four-color rainbow wave at
                    // medium speed.
                    if (profileDevice == null || profileStyleIndex == -1)
                    {
                        if (Device_All_Style == SyncData.EnumStyle.Default)
                        {
                            // The area number is the integer value of the part item's first
                            // DeviceName entry, cast to Enum_LedArea.
                            LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[i].DeviceName[0]), LorbeVex.DefaultSetting_Gen1);
                        }
                        else
                        {

                            AreaSetting.LightingMode = ParserLightingMode(1);
                            AreaSetting.Color_1.R = 255;
                            AreaSetting.Color_1.G = 0;
                            AreaSetting.Color_1.B = 0;
                            AreaSetting.Color_2.R = 0;
                            AreaSetting.Color_2.G = 255;
                            AreaSetting.Color_2.B = 0;
                            AreaSetting.Color_3.R = 0;
                            AreaSetting.Color_3.G = 0;
                            AreaSetting.Color_3.B = 255;
                            AreaSetting.Color_4.R = 255;
                            AreaSetting.Color_4.G = 255;
                            AreaSetting.Color_4.B = 255;
                            AreaSetting.ColorCount = ParserColorCount(1);
                            AreaSetting.SelectAll = true;
                            AreaSetting.Direction = LorbeVex.Enum_Direction.Out;
                            AreaSetting.ColorSelection = LorbeVex.Enum_ColorSelection.Rainbow;
                            AreaSetting.Speed = LorbeVex.Enum_Speed.Medium;
                            AreaSetting.Brightness = LorbeVex.Enum_Brightness.B100;
                            // Areas whose DeviceName value is below 4 get cycle 30 and the rest
                            // 255, e.g. value 2 gives 30 and value 6 gives 255.
                            AreaSetting.Cycle_Num = (int)CLEDParser.List_PartItem[i].DeviceName[0] < 4 ? (byte)30 : (byte)255;
                            LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[i].DeviceName[0]), AreaSetting);
                        }


                    }
                    else
                    {

                        // For JRAINBOW areas whose selected style is select-all,
                        // SetThreadJARGBSwitch(false, n) is called with the matching port number 1
                        // to 4.
                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW1) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == true)
                        {
                            App.main_control.SetThreadJARGBSwitch(false, 1);
                        }

                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW2) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == true)
                        {
                            App.main_control.SetThreadJARGBSwitch(false, 2);
                        }

                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW3) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == true)
                        {
                            App.main_control.SetThreadJARGBSwitch(false, 3);
                        }

                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW4) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == true)
                        {
                            App.main_control.SetThreadJARGBSwitch(false, 4);
                        }

                        // With select-all off, the port's page registry value decides: containing
                        // "Advanced" marks the port for advanced handling after the Gen1 apply,
                        // anything else calls SetThreadJARGBSwitch(false, n) as above.
                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW1) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == false)
                        {
                            #region Check Already set advanced

                            string Page1Style_Advanced = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Page1");
                            if (Page1Style_Advanced.Contains("Advanced"))
                            {
                                bExistJARGB_V2_EXT1 = true;
                            }
                            else
                            {
                                App.main_control.SetThreadJARGBSwitch(false, 1);
                            }
                            #endregion           
                        }

                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW2) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == false)
                        {
                            #region Check Already set advanced

                            string Page2Style_Advanced = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Page2");
                            if (Page2Style_Advanced.Contains("Advanced"))
                            {
                                bExistJARGB_V2_EXT2 = true;
                            }
                            else
                            {
                                App.main_control.SetThreadJARGBSwitch(false, 2);
                            }
                            #endregion
                        }

                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW3) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == false)
                        {
                            #region Check Already set advanced

                            string Page3Style_Advanced = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Page3");
                            if (Page3Style_Advanced.Contains("Advanced"))
                            {
                                bExistJARGB_V2_EXT3 = true;
                            }
                            else
                            {
                                App.main_control.SetThreadJARGBSwitch(false, 3);
                            }
                            #endregion
                        }

                        if ((CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW4) && profileDevice != null && profileDevice.StyleData[(int)style_SelectIndex].SelectAll == false)
                        {
                            #region Check Already set advanced

                            string Page4Style_Advanced = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Page4");
                            if (Page4Style_Advanced.Contains("Advanced"))
                            {
                                bExistJARGB_V2_EXT4 = true;
                            }
                            else
                            {
                                App.main_control.SetThreadJARGBSwitch(false, 4);
                            }
                            #endregion
                        }
                       
                        // Style position 5 on a non-JRAINBOW area enlists it in the temperature
                        // loop; a JRAINBOW area with this style is only staged once below.
                        if (profileStyleIndex == 5 && !(CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW1
                            || CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW2
                            || CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW3
                            || CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW4))
                        {
                            bMB_CPUTemp = true;
                            listCPUTempMember.Add(i);
                        }

                        // Style position 8 on a non-JRAINBOW area turns on bMB_Music, which keeps
                        // the volume loop started at the end running.
                        if (profileStyleIndex == 8 && !(CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW1
                            || CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW2
                            || CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW3
                            || CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.JRAINBOW4))
                        {
                            App.main_control.bMB_Music = true;
                            Music_Member.Add(i);
                        }

                        // Each color slot falls back when the profile lists fewer colors: with two
                        // colors, slots 1 and 2 come from the profile and slots 3 and 4 become
                        // (0,0,255) and (255,255,255); a null list gives (255,0,0), (0,255,0),
                        // (0,0,255), (255,255,255). Values are cast to byte, so 256 becomes 0.
                        AreaSetting.LightingMode = ParserLightingMode(profileStyleIndex);
                        AreaSetting.Color_1.R = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 0) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[0].ColorR : (byte)255;
                        AreaSetting.Color_1.G = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 0) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[0].ColorG : (byte)0;
                        AreaSetting.Color_1.B = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 0) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[0].ColorB : (byte)0;
                        AreaSetting.Color_2.R = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 1) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[1].ColorR : (byte)0;
                        AreaSetting.Color_2.G = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 1) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[1].ColorG : (byte)255;
                        AreaSetting.Color_2.B = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 1) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[1].ColorB : (byte)0;
                        AreaSetting.Color_3.R = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 2) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[2].ColorR : (byte)0;
                        AreaSetting.Color_3.G = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 2) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[2].ColorG : (byte)0;
                        AreaSetting.Color_3.B = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 2) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[2].ColorB : (byte)255;
                        AreaSetting.Color_4.R = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 3) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[3].ColorR : (byte)255;
                        AreaSetting.Color_4.G = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 3) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[3].ColorG : (byte)255;
                        AreaSetting.Color_4.B = (profileDevice.StyleData[(int)style_SelectIndex].Color != null && profileDevice.StyleData[(int)style_SelectIndex].Color.Count > 3) ? (byte)profileDevice.StyleData[(int)style_SelectIndex].Color[3].ColorB : (byte)255;
                        AreaSetting.ColorCount = ParserColorCount(profileStyleIndex);
                        // SelectAll and Direction come from the same style entry; Direction is
                        // cast through byte straight into the enum.
                        AreaSetting.SelectAll = profileDevice.StyleData[profileStyleIndex].SelectAll;
                        AreaSetting.Direction = (LorbeVex.Enum_Direction)((byte)profileDevice.StyleData[profileStyleIndex].Direction);
                        // Style position 10 forces rainbow color selection, low speed and raw
                        // brightness value 5 whatever the profile says; other styles use User
                        // selection when RGBMode is true, the parsed speed and the profile
                        // brightness cast to the enum.
                        AreaSetting.ColorSelection = (profileStyleIndex == 10 ? LorbeVex.Enum_ColorSelection.Rainbow : profileDevice.StyleData[profileStyleIndex].RGBMode ? LorbeVex.Enum_ColorSelection.User : LorbeVex.Enum_ColorSelection.Rainbow);
                        AreaSetting.Speed = (profileStyleIndex == 10 ? LorbeVex.Enum_Speed.Low : ParserSpeed(profileDevice.StyleData[profileStyleIndex].Speed));
                        AreaSetting.Brightness = (profileStyleIndex == 10 ? (LorbeVex.Enum_Brightness)(byte)5 : (LorbeVex.Enum_Brightness)(byte)profileDevice.StyleData[profileStyleIndex].Brightness);


                        if (CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW1) ||
                            CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW2) ||
                            CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW3) ||
                            CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW4)  )

                        {
                            // JRAINBOW areas take the profile's cycle number after a byte cast,
                            // with 0 replaced by 30: 120 stays 120, 0 becomes 30, and 256 casts to
                            // 0 and so also becomes 30.
                            AreaSetting.Cycle_Num = ((byte)profileDevice.StyleData[profileStyleIndex].CycleNumber == 0 ? (byte)30 : (byte)profileDevice.StyleData[profileStyleIndex].CycleNumber);
                            
                            // Only the branch whose port has Gen2 support and matches the area
                            // records its select-all state; an unsupported port leaves its
                            // EthNSelectAll false.
                            if (App.bSupportJARGBGen2Port1 && CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW1))
                            {
                                Eth0SelectAll = profileDevice.StyleData[profileStyleIndex].SelectAll;
                            }
                            else if (App.bSupportJARGBGen2Port2 && CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW2))
                            {
                                Eth1SelectAll = profileDevice.StyleData[profileStyleIndex].SelectAll;
                            }
                            else if (App.bSupportJARGBGen2Port3 && CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW3))
                            {
                                Eth2SelectAll = profileDevice.StyleData[profileStyleIndex].SelectAll;
                            }
                            else if (App.bSupportJARGBGen2Port4 && CLEDParser.List_PartItem[i].DeviceName[0].Equals(EnumDeviceName.JRAINBOW4))
                            {
                                Eth3SelectAll = profileDevice.StyleData[profileStyleIndex].SelectAll;
                            }
                        }
                        else
                        {
                            // Non-JRAINBOW areas use the fixed rule: DeviceName value below 4
                            // gives 30, otherwise 255.
                            AreaSetting.Cycle_Num = (int)CLEDParser.List_PartItem[i].DeviceName[0] < 4 ? (byte)30 : (byte)255;
                        }

                        // A select-all area under a Default select-all style gets the library
                        // default instead of the built settings.
                        if (profileDevice.StyleData[(int)profileStyleIndex].SelectAll && Device_All_Style == SyncData.EnumStyle.Default)
                        {
                            LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[i].DeviceName[0]), LorbeVex.DefaultSetting_Gen1);
                            Console.WriteLine("Area {0} Set Default Gen 1", ((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[i].DeviceName[0])).ToString());

                        }
                        else
                        {
                            LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[i].DeviceName[0]), AreaSetting);
                            Console.WriteLine("Area {0}, Mode {1}, Color {2:X2}:{3:X2}:{4:X2}, Select {5}, Num {6}, Speed {7}, Brightness {8}",
                                ((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[i].DeviceName[0])).ToString(), AreaSetting.LightingMode, AreaSetting.Color_1.R, AreaSetting.Color_1.G, AreaSetting.Color_1.B, AreaSetting.SelectAll, AreaSetting.ColorCount, AreaSetting.Speed, AreaSetting.Brightness);
                        }
                    }
                }
            }

            // If the function is not successful, re-connect device.
            bool rtn = LorbeVex.CheckHandle();

            // After staging, a lost handle is reopened with Init(pid) up to three times, each
            // under a wait of up to 3000 ms on App.IntPtr_MCU, one second apart; the first success
            // ends the retries. The apply below runs whether or not a retry succeeded.
            if (!rtn)
            {
                for (int tryCount = 0; tryCount < 3; tryCount++)
                {

                    App.WaitForSingleObject(App.IntPtr_MCU, 3000);

                    rtn = LorbeVex.Init(pid);
                    App.ReleaseMutex(App.IntPtr_MCU);

                    if (!rtn)
                        Console.WriteLine("Init " + rtn.ToString());
                    else
                        break; //init success!

                    Task.Delay(1000).Wait();
                }

            }


            // Apply Gen 1 Area
            if (!LedSettings_Gen1.SequenceEqual(LorbeVex.LedSettings_Gen1) || save)
            {
                // Applies only when the library's staged Gen1 list differs from the cached copy or
                // save is set. The cache is refreshed first from the JSON text of the library's
                // list, so the next identical call skips the apply.
                var settingsJson = Class_Json.Serialize(LorbeVex.LedSettings_Gen1);
                LedSettings_Gen1 = Class_Json.Deserialize<List<LorbeVex.Struct_Gen1AreaSetting>>(settingsJson);

                // The mutex handle is created on demand under the global name Access_USB_Sensors
                // when none exists yet, before any wait on it.
                if (App.IntPtr_MCU == IntPtr.Zero)
                {
                    Class_Mutex classMutex = new Class_Mutex();
                    App.IntPtr_MCU = classMutex.CreateMutex("Global\\Access_USB_Sensors", false);
                }

                uint mutexWait = 0;
                // Up to ten waits of 500 ms each, about five seconds in all; a wait result of 0 is
                // treated as acquired, and only then is the board applied with save passed
                // through, followed by a 50 ms pause.
                for (int tryCount = 0; tryCount < 10; tryCount++)
                {
                    mutexWait = App.WaitForSingleObject(App.IntPtr_MCU, 500);

                    if (mutexWait == 0)
                    {
                        Console.WriteLine("MB 800 SetStyle Gen1 Apply");

                        rtn = LorbeVex.Gen1_ApplyBoard(save);


                        Task.Delay(50).Wait();

                        break;
                    }
                }

                App.ReleaseMutex(App.IntPtr_MCU);

                // A nonzero last wait result means the board was not applied in this call; the
                // code is written to the console and the error log.
                if (mutexWait != 0)
                {
                    Console.WriteLine("Mutex Error: " + mutexWait);
                    App.LogMessage.WriteErrLog("Mutex Error: " + mutexWait);
                }

            }

            // 100 ms pause between the Gen1 board apply and the per-port strip sections.
            Task.Delay(100).Wait();

            #region JARGB_V2 Strip 0
            // Port 1 section, index 0; the next three sections repeat it for indexes 1 to 3. A
            // supported port that is not select-all is either handed to advanced mode or updated
            // from its registry string; a supported select-all port is updated only under the
            // Default select-all style.
            if (App.bSupportJARGBGen2Port1 & !Eth0SelectAll)
            {
                if (bExistJARGB_V2_EXT1)
                {
                    // 如果進入設定進階模式的時候，相關參數要做重置
                    if (StripSettings0.Count != 0)
                        StripSettings0 = new List<LorbeVex.Struct_Gen2StripSetting>();

                    Console.WriteLine("Set JARGB_V2_1 Advanced");
                    // Advanced ports get no strip writes here; the value SetJARGB_V2_1 is written
                    // to the MB_JARGB_V2 registry entry instead, followed by a 100 ms pause.
                    CRegistry.SetKeyValue("LED", "MB_JARGB_V2", ("SetJARGB_V2_1"), RegistryValueKind.String);
                    Task.Delay(100).Wait();
                }
                else
                {
                    // selectAll is false on this path, so UpdateJARGB_V2_Basic parses, stages and,
                    // on change or save, applies MB_JARGB_V2_Info1.
                    UpdateJARGB_V2_Basic(0, Eth0SelectAll, Device_All_Style, save);
                    
                    #region for multi music control

                    // Reads the same stored string again only to inspect each record's mode field;
                    // any strip whose mode is 7 turns on bMB_Music. A bad field ends the scan in
                    // the empty catch, leaving the flag as it was.
                    string strJARGB_V2_1 = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Info1");
                    if (!strJARGB_V2_1.Equals(string.Empty))
                    {
                        try
                        {
                            List<LorbeVex.Struct_Gen2StripSetting> tempJARGB_V2 = new List<LorbeVex.Struct_Gen2StripSetting>();
                            string[] strSplit = strJARGB_V2_1.Split(',');

                            for (int i = 0; i < (strSplit.Length / 21); i++)
                            {

                                if (Convert.ToByte(strSplit[(i * 21) + 1]) == 7) 
                                    App.main_control.bMB_Music = true;

                                
                            }
                        }
                        catch
                        {

                        }
                    }

                    #endregion
                }
            }
            else if(App.bSupportJARGBGen2Port1)
            {
                
                // A select-all port is updated only under the Default select-all style, which
                // gives every strip on it the library default; any other select-all style leaves
                // its strips untouched here.
                if (Eth0SelectAll && Device_All_Style == SyncData.EnumStyle.Default)
                {
                    UpdateJARGB_V2_Basic(0, Eth0SelectAll, Device_All_Style, save);
                }
            }
            #endregion

            #region JARGB_V2 Strip 1
            // Port 2 section, index 1, same flow as port 1 with the Info2 value and SetJARGB_V2_2.
            if (App.bSupportJARGBGen2Port2 & !Eth1SelectAll)
            {
                if (bExistJARGB_V2_EXT2)
                {
                    // 如果進入設定進階模式的時候，相關參數要做重置
                    if (StripSettings1.Count != 0)
                        StripSettings1 = new List<LorbeVex.Struct_Gen2StripSetting>();

                    Console.WriteLine("Set JARGB_V2_2 Advanced");
                    CRegistry.SetKeyValue("LED", "MB_JARGB_V2", ("SetJARGB_V2_2"), RegistryValueKind.String);
                    Task.Delay(100).Wait();
                }
                else
                {
                    UpdateJARGB_V2_Basic(1, Eth1SelectAll, Device_All_Style, save);

                    #region for multi music control

                    string strJARGB_V2_2 = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Info2");
                    if (!strJARGB_V2_2.Equals(string.Empty))
                    {
                        try
                        {
                            List<LorbeVex.Struct_Gen2StripSetting> tempJARGB_V2 = new List<LorbeVex.Struct_Gen2StripSetting>();
                            string[] strSplit = strJARGB_V2_2.Split(',');

                            for (int i = 0; i < (strSplit.Length / 21); i++)
                            {

                                // Mode field 7 in any port-2 record turns on bMB_Music, as for
                                // port 1.
                                if (Convert.ToByte(strSplit[(i * 21) + 1]) == 7)
                                    App.main_control.bMB_Music = true;
                                
                            }
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                }
            }
            else if (App.bSupportJARGBGen2Port2)
            {
               
                if (Eth1SelectAll && Device_All_Style == SyncData.EnumStyle.Default)
                {
                    UpdateJARGB_V2_Basic(1, Eth1SelectAll, Device_All_Style, save);
                }
            }
            #endregion

            #region JARGB_V2 Strip 2
            // Port 3 section, index 2, same flow with the Info3 value and SetJARGB_V2_3.
            if (App.bSupportJARGBGen2Port3 & !Eth2SelectAll)
            {
                if (bExistJARGB_V2_EXT3)
                {
                    // 如果進入設定進階模式的時候，相關參數要做重置
                    if (StripSettings2.Count != 0)
                        StripSettings2 = new List<LorbeVex.Struct_Gen2StripSetting>();

                    Console.WriteLine("Set JARGB_V2_3 Advanced");
                    CRegistry.SetKeyValue("LED", "MB_JARGB_V2", ("SetJARGB_V2_3"), RegistryValueKind.String);
                    Task.Delay(100).Wait();
                }
                else
                {
                    UpdateJARGB_V2_Basic(2, Eth2SelectAll, Device_All_Style, save);
                    
                    #region for multi music control

                    string strJARGB_V2_3 = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Info3");
                    if (!strJARGB_V2_3.Equals(string.Empty))
                    {
                        try
                        {
                            List<LorbeVex.Struct_Gen2StripSetting> tempJARGB_V2 = new List<LorbeVex.Struct_Gen2StripSetting>();
                            string[] strSplit = strJARGB_V2_3.Split(',');

                            for (int i = 0; i < (strSplit.Length / 21); i++)
                            {

                                if (Convert.ToByte(strSplit[(i * 21) + 1]) == 7)
                                    App.main_control.bMB_Music = true;
                                
                            }
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                }
            }
            else if (App.bSupportJARGBGen2Port3)
            {
               
                if (Eth2SelectAll && Device_All_Style == SyncData.EnumStyle.Default)
                {
                    UpdateJARGB_V2_Basic(2, Eth2SelectAll, Device_All_Style, save);
                }
            }
            #endregion

            #region JARGB_V2 Strip 3
            // Port 4 section, index 3, same flow with the Info4 value and SetJARGB_V2_4.
            if (App.bSupportJARGBGen2Port4 & !Eth3SelectAll)
            {
                if (bExistJARGB_V2_EXT4)
                {
                    // 如果進入設定進階模式的時候，相關參數要做重置
                    if (StripSettings3.Count != 0)
                        StripSettings3 = new List<LorbeVex.Struct_Gen2StripSetting>();

                    Console.WriteLine("Set JAF Advanced");
                    CRegistry.SetKeyValue("LED", "MB_JARGB_V2", ("SetJARGB_V2_4"), RegistryValueKind.String);
                    Task.Delay(100).Wait();
                }
                else
                {
                    UpdateJARGB_V2_Basic(3, Eth3SelectAll, Device_All_Style, save);
                    
                    #region for multi music control

                    string strJARGB_V2_4 = CRegistry.GetKeyValue("LED", "MB_JARGB_V2_Info4");
                    if (!strJARGB_V2_4.Equals(string.Empty))
                    {
                        try
                        {
                            List<LorbeVex.Struct_Gen2StripSetting> tempJARGB_V2 = new List<LorbeVex.Struct_Gen2StripSetting>();
                            string[] strSplit = strJARGB_V2_4.Split(',');

                            for (int i = 0; i < (strSplit.Length / 21); i++)
                            {

                                if (Convert.ToByte(strSplit[(i * 21) + 1]) == 7)
                                    App.main_control.bMB_Music = true;

                               
                            }
                        }
                        catch
                        {

                        }
                    }
                    #endregion
                }
            }
            else if (App.bSupportJARGBGen2Port4)
            {
                
                if (Eth3SelectAll && Device_All_Style == SyncData.EnumStyle.Default)
                {
                    UpdateJARGB_V2_Basic(3, Eth3SelectAll, Device_All_Style, save);
                }
            }
            #endregion


            #region for multi music control
            // Volume loop: started on every SetStyle call and done at once if bMB_Music is false.
            // While the flag stays set it idles in 50 ms steps when App.Setting_Stop_MB is set;
            // otherwise it reconnects if the handle is lost and sends the three volume values
            // under the MCU mutex every 200 ms.
            Task.Factory.StartNew(() =>
            {
                while (App.main_control.bMB_Music)
                {
                    if (App.Setting_Stop_MB)
                    {
                        Task.Delay(50).Wait();
                    }
                    else
                    {
                        // Reconnect check before every send; a failed Init is only logged and the
                        // volume write still follows.
                        rtn = LorbeVex.CheckHandle();

                        if (!rtn)
                        {
                            rtn = LorbeVex.Init(pid);
                            if (!rtn)
                            {
                                Console.WriteLine("Init " + rtn.ToString());
                            }
                        }

                        Console.WriteLine("MB SetStyle Volume: " + App.main_control.iMusicVolume + ", " + App.main_control.iMusicVolumeL + ", " + App.main_control.iMusicVolumeR);

                        App.WaitForSingleObject(App.IntPtr_MCU, 3000);
                        // Volumes are cast to byte, so values above 255 wrap, e.g. 300 is sent as
                        // 44.
                        LorbeVex.Set_Volume((byte)App.main_control.iMusicVolume, (byte)App.main_control.iMusicVolumeL, (byte)App.main_control.iMusicVolumeR);
                        App.ReleaseMutex(App.IntPtr_MCU);

                        Task.Delay(200).Wait();
                    }
                }
            });
            #endregion

            #region for CPU Temp

            // Temperature loop: started on every SetStyle call and done at once unless a style
            // position 5 area set bMB_CPUTemp. The flag is rechecked between steps, so clearing it
            // stops the loop before another area write or board apply.
            Task.Factory.StartNew(() =>
            {
                // Last temperature acted on; starting at -1 makes any first reading other than -1
                // count as a change.
                int tempTemperature = -1;


                while (bMB_CPUTemp)
                {

                    if (!bMB_CPUTemp)
                        return;

                    if (App.Setting_Stop_MB)
                    {
                        Task.Delay(50).Wait();
                    }
                    else
                    {
                        rtn = LorbeVex.CheckHandle();

                        if (!rtn)
                        {
                            rtn = LorbeVex.Init(pid);
                            if (!rtn)
                            {
                                Console.WriteLine("Init " + rtn.ToString());
                            }
                        }

                        if (!bMB_CPUTemp)
                            return;




                        try
                        {
                            if (!bMB_CPUTemp)
                                return;

                            // Refreshes MotherBoard_Info.Temperature, which the band checks below
                            // read.
                            App.main_control.mb_control.GetTemperature();

                            byte tR = 0;
                            byte tG = 0;
                            byte tB = 0;

                            // Three color stops for the low, middle and high temperature points,
                            // defaulting to (0,255,0), (0,0,255) and (255,0,0).
                            int ColorR0 = 0;
                            int ColorG0 = 255;
                            int ColorB0 = 0;

                            int ColorR1 = 0;
                            int ColorG1 = 0;
                            int ColorB1 = 255;

                            int ColorR2 = 255;
                            int ColorG2 = 0;
                            int ColorB2 = 0;


                            int Mintemp = 50;
                            int Midtemp = 70;
                            int Maxtemp = 90;
                            //從registry去拿參數
                            try
                            {
                                if (!bMB_CPUTemp)
                                    return;

                                // MultiColorsMB_CPUTemp holds nine comma-separated integers, R, G,
                                // B for each stop in order. If the value is missing, short or not
                                // numeric, the catch restores all nine defaults, including any
                                // channels already read.
                                string MultiColorsMB_CPUTemp = PellaTia.CRegistry.GetKeyValue("LED", "MultiColorsMB_CPUTemp");

                                var values = MultiColorsMB_CPUTemp.Split(',');
                                ColorR0 = Convert.ToInt32(values[0]);
                                ColorG0 = Convert.ToInt32(values[1]);
                                ColorB0 = Convert.ToInt32(values[2]);

                                ColorR1 = Convert.ToInt32(values[3]);
                                ColorG1 = Convert.ToInt32(values[4]);
                                ColorB1 = Convert.ToInt32(values[5]);

                                ColorR2 = Convert.ToInt32(values[6]);
                                ColorG2 = Convert.ToInt32(values[7]);
                                ColorB2 = Convert.ToInt32(values[8]);

                            }
                            catch (Exception e)
                            {
                                ColorR0 = 0;
                                ColorG0 = 255;
                                ColorB0 = 0;

                                ColorR1 = 0;
                                ColorG1 = 0;
                                ColorB1 = 255;

                                ColorR2 = 255;
                                ColorG2 = 0;
                                ColorB2 = 0;
                            }

                            if (!bMB_CPUTemp)
                                return;

                            // Thresholds come from MB_CPUTemp0 to MB_CPUTemp2. A null value
                            // converts to 0, while text that is not a number throws to the outer
                            // catch and skips the rest of this pass, so the starting values 50, 70
                            // and 90 are always replaced before use.
                            var mintemp = PellaTia.CRegistry.GetKeyValue("LED", "MB_CPUTemp0");
                            var midtemp = PellaTia.CRegistry.GetKeyValue("LED", "MB_CPUTemp1");
                            var maxtemp = PellaTia.CRegistry.GetKeyValue("LED", "MB_CPUTemp2");

                            Mintemp = Convert.ToInt32(mintemp);
                            Midtemp = Convert.ToInt32(midtemp);
                            Maxtemp = Convert.ToInt32(maxtemp);

                            if (!bMB_CPUTemp)
                                return;

                            // Colors are recomputed and sent only when the temperature differs
                            // from the last pass. With thresholds 50, 70 and 90: 45 uses stop 0,
                            // 60 blends stops 0 and 1, 80 blends stops 1 and 2, and 95 uses stop
                            // 2; a reading equal to a threshold falls in the lower band, so 70
                            // blends stops 0 and 1.
                            if(tempTemperature != App.main_control.mb_control.MotherBoard_Info.Temperature)
                            {
                                tempTemperature = App.main_control.mb_control.MotherBoard_Info.Temperature;
                                if (App.main_control.mb_control.MotherBoard_Info.Temperature <= Mintemp)
                                {
                                    tR = (byte)ColorR0;
                                    tG = (byte)ColorG0;
                                    tB = (byte)ColorB0;
                                }
                                else if (App.main_control.mb_control.MotherBoard_Info.Temperature <= Midtemp)
                                {

                                    // CPUTempTrans is called once per channel with the band
                                    // limits, the temperature and that channel's two stop values;
                                    // its result is cast to byte.
                                    tR = (byte)App.main_control.CPUTempTrans(Mintemp, Midtemp, App.main_control.mb_control.MotherBoard_Info.Temperature, ColorR0, ColorR1);
                                    tG = (byte)App.main_control.CPUTempTrans(Mintemp, Midtemp, App.main_control.mb_control.MotherBoard_Info.Temperature, ColorG0, ColorG1);
                                    tB = (byte)App.main_control.CPUTempTrans(Mintemp, Midtemp, App.main_control.mb_control.MotherBoard_Info.Temperature, ColorB0, ColorB1);
                                }
                                else if (App.main_control.mb_control.MotherBoard_Info.Temperature <= Maxtemp)
                                {
                                    tR = (byte)App.main_control.CPUTempTrans(Midtemp, Maxtemp, App.main_control.mb_control.MotherBoard_Info.Temperature, ColorR1, ColorR2);
                                    tG = (byte)App.main_control.CPUTempTrans(Midtemp, Maxtemp, App.main_control.mb_control.MotherBoard_Info.Temperature, ColorG1, ColorG2);
                                    tB = (byte)App.main_control.CPUTempTrans(Midtemp, Maxtemp, App.main_control.mb_control.MotherBoard_Info.Temperature, ColorB1, ColorB2);
                                }
                                else if (App.main_control.mb_control.MotherBoard_Info.Temperature > Maxtemp)
                                {
                                    tR = (byte)ColorR2;
                                    tG = (byte)ColorG2;
                                    tB = (byte)ColorB2;
                                }



                                if (!bMB_CPUTemp)
                                    return;

                                // Each enlisted area gets a steady single color from the computed
                                // R, G and B, with its select-all flag read from style position 5
                                // of its profile device. All areas are staged first, then the
                                // board is applied once under the MCU mutex without saving.
                                for (int i = 0; i < listCPUTempMember.Count; i++)
                                {
                                    string DeviceID = CLEDParser.List_PartItem[listCPUTempMember[i]].MainDevice + "_" + CLEDParser.List_PartItem[listCPUTempMember[i]].ShowName;
                                    // Get device data
                                    int profileDeviceIndex = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID));

                                    AreaSetting.LightingMode = ParserLightingMode(2);
                                    AreaSetting.Color_1.R = tR;
                                    AreaSetting.Color_1.G = tG;
                                    AreaSetting.Color_1.B = tB;
                                    AreaSetting.Color_2.R = tR;
                                    AreaSetting.Color_2.G = tG;
                                    AreaSetting.Color_2.B = tB;
                                    AreaSetting.Color_3.R = tR;
                                    AreaSetting.Color_3.G = tG;
                                    AreaSetting.Color_3.B = tB;
                                    AreaSetting.Color_4.R = tR;
                                    AreaSetting.Color_4.G = tG;
                                    AreaSetting.Color_4.B = tB;
                                    AreaSetting.ColorCount = ParserColorCount(0); // ColorCount_1
                                    AreaSetting.SelectAll = profileClass.ProfileData[CurrentProfileIndex - 1].DeviceData[profileDeviceIndex].StyleData[5].SelectAll;

                                    AreaSetting.Direction = LorbeVex.Enum_Direction.Out;
                                    // User color selection makes the area show the computed color
                                    // rather than a rainbow.
                                    AreaSetting.ColorSelection = LorbeVex.Enum_ColorSelection.User;
                                    AreaSetting.Speed = LorbeVex.Enum_Speed.Medium;
                                    AreaSetting.Brightness = LorbeVex.Enum_Brightness.B100;
                                    // Same cycle rule as the non-JRAINBOW path: DeviceName value
                                    // below 4 gives 30, otherwise 255.
                                    AreaSetting.Cycle_Num = (int)CLEDParser.List_PartItem[listCPUTempMember[i]].DeviceName[0] < 4 ? (byte)30 : (byte)255;
                                    LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)(int)CLEDParser.List_PartItem[listCPUTempMember[i]].DeviceName[0]), AreaSetting);
                                }


                                if (!bMB_CPUTemp)
                                    return;

                                App.WaitForSingleObject(App.IntPtr_MCU, 3000);
                                Console.WriteLine("MB 800 SetStyle CPUTemp Gen1 Apply");
                                rtn = LorbeVex.Gen1_ApplyBoard(false);
                                App.ReleaseMutex(App.IntPtr_MCU);
                            }
                        }
                        catch (Exception e)
                        {

                        }

                        if (!bMB_CPUTemp)
                            return;


                        // Each active pass ends with a 200 ms pause, so a new temperature is acted
                        // on at the next pass.
                        Task.Delay(200).Wait();
                    }
                }

            });
            #endregion

            // Returns 0 on every path once the loops are started; apply and reconnect results are
            // not reported.
            return 0;
        }

        /// <summary>
        /// PID read by Initial and used for every reconnect; it holds 0 until Initial has run.
        /// </summary>
        ushort pid;

        /// <summary>
        /// Async lighting function
        /// </summary>
        /// <returns>0 Success / -1 fail</returns>
        public override int SetOFF()
        {

            // Turns every Gen1 area off. Emptying the Gen1 cache and all four strip caches makes
            // the next SetStyle treat its settings as changed and apply them again; clearing both
            // flags ends the volume and temperature loops.
            if (LedSettings_Gen1.Count != 0)
                LedSettings_Gen1 = new List<LorbeVex.Struct_Gen1AreaSetting>();
            if (StripSettings0.Count != 0)
                StripSettings0 = new List<LorbeVex.Struct_Gen2StripSetting>();
            if (StripSettings1.Count != 0)
                StripSettings1 = new List<LorbeVex.Struct_Gen2StripSetting>();
            if (StripSettings2.Count != 0)
                StripSettings2 = new List<LorbeVex.Struct_Gen2StripSetting>();
            if (StripSettings3.Count != 0)
                StripSettings3 = new List<LorbeVex.Struct_Gen2StripSetting>();

            App.main_control.bMB_Music = false;
            bMB_CPUTemp = false;
            // SetThreadJARGBSwitch is called with port 0 here, while SetStyle uses port numbers 1
            // to 4.
            App.main_control.SetThreadJARGBSwitch(false, 0);

            LorbeVex.Struct_Gen1AreaSetting AreaSetting = new LorbeVex.Struct_Gen1AreaSetting();
            // Off mode with all color channels 0, one color and cycle 30; the same value is staged
            // for every area.
            AreaSetting.LightingMode = ParserLightingMode(0);
            AreaSetting.Color_1.R = 0;
            AreaSetting.Color_1.G = 0;
            AreaSetting.Color_1.B = 0;
            AreaSetting.Color_2.R = 0;
            AreaSetting.Color_2.G = 0;
            AreaSetting.Color_2.B = 0;
            AreaSetting.Color_3.R = 0;
            AreaSetting.Color_3.G = 0;
            AreaSetting.Color_3.B = 0;
            AreaSetting.Color_4.R = 0;
            AreaSetting.Color_4.G = 0;
            AreaSetting.Color_4.B = 0;
            AreaSetting.ColorCount = ParserColorCount(0);
            AreaSetting.SelectAll = true;
            AreaSetting.Direction = LorbeVex.Enum_Direction.Out;
            AreaSetting.ColorSelection = LorbeVex.Enum_ColorSelection.User;
            AreaSetting.Speed = LorbeVex.Enum_Speed.Medium;
            AreaSetting.Brightness = LorbeVex.Enum_Brightness.B100;
            AreaSetting.Cycle_Num = 30;

            // Set all area off
            for (int AreaIndex = 0; AreaIndex <= ((int)LorbeVex.Enum_LedArea.PushButton + 1); AreaIndex++)
            {
                // Covers each area value from 0 up to one past PushButton inclusive, all staged
                // before a single board apply.
                LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)AreaIndex), AreaSetting);
            }

            bool rtn = LorbeVex.CheckHandle();

            // One reconnect attempt only, unlike the three in SetStyle; the apply below runs even
            // if it fails.
            if (!rtn)
            {
                rtn = LorbeVex.Init(pid);
                if (!rtn)
                    Console.WriteLine("Init " + rtn.ToString());
            }

            // Waits up to 3000 ms on the MCU mutex and pauses 50 ms before applying; only the
            // result of Gen1_ApplyBoard decides the return, 0 or -1.
            App.WaitForSingleObject(App.IntPtr_MCU, 3000);
            Task.Delay(50).Wait();

            Console.WriteLine("MB 800 SetOFF Gen1 Apply");
            rtn = LorbeVex.Gen1_ApplyBoard(false);
            App.ReleaseMutex(App.IntPtr_MCU);

            return rtn ? 0 : -1;
        }
        /// <summary>
        /// Async lighting function
        /// </summary>
        /// <param name="iR"></param>
        /// <param name="iG"></param>
        /// <param name="iB"></param>
        /// <returns>0 Success / -1 fail</returns>
        public override int SetAllSync(int iR, int iG, int iB)
        {
            // Sets every Gen1 area to one steady color, but only when the PerKey_AllSync registry
            // value under LED is exactly "1". For any other value nothing is sent, rtn stays false
            // and the method returns -1; both loop flags are cleared either way.
            App.main_control.bMB_Music = false;
            bMB_CPUTemp = false;

            bool rtn = false;


            if (PellaTia.CRegistry.GetKeyValue("LED", "PerKey_AllSync") == "1")
            {
                // Only the Gen1 cache is emptied; the strip caches and the Gen2 ports are left as
                // they are.
                if (LedSettings_Gen1.Count != 0)
                    LedSettings_Gen1 = new List<LorbeVex.Struct_Gen1AreaSetting>();
                LorbeVex.Struct_Gen1AreaSetting AreaSetting = new LorbeVex.Struct_Gen1AreaSetting();
                AreaSetting.LightingMode = ParserLightingMode(2);
                // Channels are cast to byte, so 256 becomes 0 and -1 becomes 255.
                AreaSetting.Color_1.R = (byte)iR;
                AreaSetting.Color_1.G = (byte)iG;
                AreaSetting.Color_1.B = (byte)iB;
                AreaSetting.Color_2.R = (byte)iR;
                AreaSetting.Color_2.G = (byte)iG;
                AreaSetting.Color_2.B = (byte)iB;
                AreaSetting.Color_3.R = (byte)iR;
                AreaSetting.Color_3.G = (byte)iG;
                AreaSetting.Color_3.B = (byte)iB;
                AreaSetting.Color_4.R = (byte)iR;
                AreaSetting.Color_4.G = (byte)iG;
                AreaSetting.Color_4.B = (byte)iB;
                AreaSetting.ColorCount = ParserColorCount(2); // Steady - ColorCount_1
                AreaSetting.SelectAll = true;
                AreaSetting.Direction = LorbeVex.Enum_Direction.Out;
                AreaSetting.ColorSelection = LorbeVex.Enum_ColorSelection.User;
                AreaSetting.Speed = LorbeVex.Enum_Speed.Medium;
                AreaSetting.Brightness = LorbeVex.Enum_Brightness.B100;
                AreaSetting.Cycle_Num = 30;

                // Same area range as SetOFF, from 0 through one past PushButton, each staged with
                // the same color.
                for (int AreaIndex = 0; AreaIndex <= ((int)LorbeVex.Enum_LedArea.PushButton + 1); AreaIndex++)
                {
                    LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)AreaIndex), AreaSetting);
                }

                // One reconnect attempt; the apply below runs even if it fails.
                rtn = LorbeVex.CheckHandle();

                if (!rtn)
                {
                    rtn = LorbeVex.Init(pid);

                    if (!rtn)
                        Console.WriteLine("AllSync RGB Init " + rtn.ToString());
                }
                Console.WriteLine("");

                // Timestamps before and after the mutex wait and after the apply show in the
                // console how long each step took.
                Console.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff tt"));
                App.WaitForSingleObject(App.IntPtr_MCU, 3000);
                Console.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff tt"));
                rtn = LorbeVex.Gen1_ApplyBoard(false);
                App.ReleaseMutex(App.IntPtr_MCU);
                Console.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff tt"));

                // 10 ms pause after the apply before returning.
                Task.Delay(10).Wait();
            }

            return rtn ? 0 : -1;
        }


        /// <summary>
        /// Async lighting function
        /// </summary>
        /// <returns>0 Success / -1 fail</returns>
        public override int SetAllRainbow()
        {
            // Sets every Gen1 area to the four-color rainbow wave that SetStyle uses as its
            // non-default fallback, at medium speed with cycle 30. It empties all five caches and
            // clears both loop flags like SetOFF, but does not call SetThreadJARGBSwitch.
            if (LedSettings_Gen1.Count != 0)
                LedSettings_Gen1 = new List<LorbeVex.Struct_Gen1AreaSetting>();
            if (StripSettings0.Count != 0)
                StripSettings0 = new List<LorbeVex.Struct_Gen2StripSetting>();
            if (StripSettings1.Count != 0)
                StripSettings1 = new List<LorbeVex.Struct_Gen2StripSetting>();
            if (StripSettings2.Count != 0)
                StripSettings2 = new List<LorbeVex.Struct_Gen2StripSetting>();
            if (StripSettings3.Count != 0)
                StripSettings3 = new List<LorbeVex.Struct_Gen2StripSetting>();

            App.main_control.bMB_Music = false;
            bMB_CPUTemp = false;

            LorbeVex.Struct_Gen1AreaSetting AreaSetting = new LorbeVex.Struct_Gen1AreaSetting();
            AreaSetting.LightingMode = ParserLightingMode(1);
            AreaSetting.Color_1.R = 255;
            AreaSetting.Color_1.G = 0;
            AreaSetting.Color_1.B = 0;
            AreaSetting.Color_2.R = 0;
            AreaSetting.Color_2.G = 255;
            AreaSetting.Color_2.B = 0;
            AreaSetting.Color_3.R = 0;
            AreaSetting.Color_3.G = 0;
            AreaSetting.Color_3.B = 255;
            AreaSetting.Color_4.R = 255;
            AreaSetting.Color_4.G = 255;
            AreaSetting.Color_4.B = 255;
            AreaSetting.ColorCount = ParserColorCount(1);
            AreaSetting.SelectAll = true;
            AreaSetting.Direction = LorbeVex.Enum_Direction.Out;
            AreaSetting.ColorSelection = LorbeVex.Enum_ColorSelection.Rainbow;
            AreaSetting.Speed = LorbeVex.Enum_Speed.Medium;
            AreaSetting.Brightness = LorbeVex.Enum_Brightness.B100;
            AreaSetting.Cycle_Num = 30;

            // Same area range as SetOFF, each area staged with the rainbow settings before one
            // board apply.
            for (int AreaIndex = 0; AreaIndex <= ((int)LorbeVex.Enum_LedArea.PushButton + 1); AreaIndex++)
            {
                LorbeVex.Gen1_SetArea((LorbeVex.Enum_LedArea)((byte)AreaIndex), AreaSetting);
            }

            // One reconnect attempt; the mutex wait of up to 3000 ms and the apply follow even if
            // it failed, and only the apply result sets the return value, 0 or -1.
            bool rtn = LorbeVex.CheckHandle();

            if (!rtn)
            {
                rtn = LorbeVex.Init(pid);

                if (!rtn)
                    Console.WriteLine("AllSync Rainbow Init " + rtn.ToString());
            }
            Console.WriteLine("MB 800 SetStyle Gen1 Apply");

            App.WaitForSingleObject(App.IntPtr_MCU, 3000);
            rtn = LorbeVex.Gen1_ApplyBoard(false);
            App.ReleaseMutex(App.IntPtr_MCU);

            return rtn ? 0 : -1;
        }
    }
}
