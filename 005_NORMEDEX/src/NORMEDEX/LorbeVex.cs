/*
 * Controls a USB HID lighting and audio controller with one fixed vendor and product ID through
 * the static HID_Basic wrapper, using a single shared device handle. CheckConnectedDevice probes
 * for the device and closes it again, while Init opens it and keeps the handle for later calls;
 * ResetMCU and CloseDevice release it. Short commands go out as 64-byte output reports and wait
 * for an input report whose second byte is the acknowledge code. Lighting settings are cached in
 * static lists: the Gen1 and Gen2 readers fill the caches from feature reports, callers edit the
 * cached entries, and the Apply methods pack the caches back into feature reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using MsiHid;
using System.Threading;

namespace NORMEDEX
{
    /// <summary>
    /// Holds all state in static fields, so every caller in the process shares one device handle
    /// and one set of cached lighting settings.
    /// </summary>
    public class LorbeVex
    {
        /// <summary>
        /// One byte per channel, always packed into reports in R, G, B order.
        /// </summary>
        public struct Color
        {
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Six levels (0 to 5) stored in a 3-bit field of the option byte.
        /// </summary>
        public enum Enum_Brightness : byte
        {
            B0,
            B20,
            B40,
            B60,
            B80,
            B100,
        }

        /// <summary>
        /// The stored value is the count minus one, so ColorCount_4 goes out as 3 and fits the
        /// 2-bit field of Option1.
        /// </summary>
        public enum Enum_ColorCount : byte
        {
            ColorCount_1,
            ColorCount_2,
            ColorCount_3,
            ColorCount_4
        }

        public enum Enum_ColorSelection : byte
        {
            Rainbow,
            User
        }

        public enum Enum_Direction : byte
        {
            Out,
            In
        }

        /// <summary>
        /// Values used either as the first byte of a report (the report ID) or as the command byte
        /// at index 1 of a general report.
        /// </summary>
        private enum CMD : byte
        {
            ReportID_General = 0x01,

            Gen1 = 0x50,
            Gen2 = 0x90,
            Gen2_Adv = 0xB0,

            ACK = 0x5A,
            Gen2_GetPortSetting = 0x80,
            Gen2_DetectPort = 0x82,
            Gen2_EnablePort = 0x84,
            FwVer = 0xB0,

            Get_GlobalSwitch = 0xBA,
            Set_GlobalSwitch = 0xBB,

            Set_AudioVolume = 0xC0,

            ResetMCU = 0xD0,
        }

        /// <summary>
        /// Indexes LedSettings_Gen1 directly; JARGB1 through PushButton are 0 to 17, so SelectAll
        /// (18) has no slot in that 18-entry list.
        /// </summary>
        public enum Enum_LedArea : byte
        {
            JARGB1 = 0,
            JARGB2,
            JARGB3,
            JAF,
            JPIPE1,
            JPIPE2,
            JPIPE3,
            JPIPE4,
            JPIPE5,
            JRGB1,
            JRGB2,
            Onboard1,
            Onboard2,
            Onboard3,
            Onboard4,
            Onboard5,
            Onboard6,
            PushButton,
            SelectAll
        }

        public enum Enum_LightingMode : byte
        {
            Off,
            Wave,
            Steady,
            Flame,
            Breathing,
            ColorRing,
            Lightning,
            Recreation,
            Meteor,
            Advanced = 9,
        }

        public enum Enum_Speed : byte
        {
            Low,
            Medium,
            High
        }

        /// <summary>
        /// Indexes LedSettings_Gen2 and is added to the Gen2 report IDs, so JARGB3 (2) gives report
        /// 0x90 + 2 = 0x92.
        /// </summary>
        public enum Enum_TargetPort : byte
        {
            JARGB1,
            JARGB2,
            JARGB3,
            JAF
        }

        /// <summary>
        /// Built from byte 8 of the detect reply in Gen2_Detect; NoError is returned only when the
        /// reply also acknowledges the requested port.
        /// </summary>
        public enum ErrorCode_Gen2 : byte
        {
            NoError,
            TotalLEDIsOverMax,
            TotalStripNumberIsOverMax,
            Unknown = 0xFF,
        }

        /// <summary>
        /// One 16-byte record of the Gen1 feature report, holding mode, four colors, two packed
        /// option bytes and a cycle count.
        /// </summary>
        public struct Struct_Gen1AreaSetting
        {
            public Enum_LightingMode LightingMode;
            public Color Color_1;
            public Color Color_2;
            public Color Color_3;
            public Color Color_4;
            public Enum_ColorCount ColorCount;
            public bool SelectAll;
            public Enum_Direction Direction;
            public Enum_ColorSelection ColorSelection;
            public Enum_Brightness Brightness;
            public Enum_Speed Speed;
            public byte Cycle_Num;

            /// <summary>
            /// Packs ColorCount into the low two bits; a value above ColorCount_4 is clamped to 3
            /// on read, and the setter keeps only the low two bits of the byte.
            /// </summary>
            public byte Option1
            {
                get
                {
                    int ret = ((ColorCount < Enum_ColorCount.ColorCount_4) ? (int)ColorCount : 3);

                    return (byte)ret;
                }
                set
                {
                    ColorCount = (Enum_ColorCount)(byte)(value & 3);
                }
            }

            /// <summary>
            /// Bit layout from high to low: bit 7 SelectAll, bit 6 Direction, bit 5 ColorSelection,
            /// bits 4 to 2 Brightness, bits 1 to 0 Speed.
            /// </summary>
            public byte Option2
            {
                get
                {
                    int ret_1 = (SelectAll ? 1 : 0) << 7;
                    // Each field is range-checked against its enum's member count, and an
                    // out-of-range value falls back to a fixed default instead of spilling into a
                    // neighbouring bit field.
                    int ret_2 = (((byte)Direction < Enum.GetValues(typeof(Enum_Direction)).Length) ? (int)Direction : (int)Enum_Direction.Out) << 6;
                    int ret_3 = (((byte)ColorSelection < Enum.GetValues(typeof(Enum_ColorSelection)).Length) ? (int)ColorSelection : (int)Enum_ColorSelection.Rainbow) << 5;
                    int ret_4 = (((byte)Brightness < Enum.GetValues(typeof(Enum_Brightness)).Length) ? (int)Brightness : (int)Enum_Brightness.B100) << 2;
                    int ret_5 = (((byte)Speed < Enum.GetValues(typeof(Enum_Speed)).Length) ? (int)Speed : (int)Enum_Speed.Low);

                    // With the defaults (not SelectAll, Out, Rainbow, B100, Low) this gives (5 <<
                    // 2) = 0x14; the parts never overlap, so the sum equals a bitwise OR.
                    return (byte)(ret_1 + ret_2 + ret_3 + ret_4 + ret_5);
                }
                set
                {
                    // Decoding is not range-checked, so the 3-bit Brightness can hold 6 or 7 and
                    // Speed can hold 3; the getter maps those back to B100 and Low, so 0xFF read
                    // in is written out as 0xF4.
                    SelectAll = ((value >> 7 & 1) == 1) ? true : false;
                    Direction = (Enum_Direction)(byte)(value >> 6 & 1);
                    ColorSelection = (Enum_ColorSelection)(byte)(value >> 5 & 1);
                    Brightness = (Enum_Brightness)(byte)(value >> 2 & 7);
                    Speed = (Enum_Speed)(byte)(value & 3);
                }
            }
        }

        /// <summary>
        /// One 20-byte strip record of the Gen2 feature report, keyed by Fixed_ID; the option bytes
        /// use the same bit layout as the Gen1 record.
        /// </summary>
        public struct Struct_Gen2StripSetting
        {
            /// <summary>
            /// Sent little-endian in the first four bytes of the record; 0xFFFFFFFF marks an empty
            /// slot.
            /// </summary>
            public uint Fixed_ID;
            public Enum_LightingMode LightingMode;
            public Color Color_1;
            public Color Color_2;
            public Color Color_3;
            public Color Color_4;
            public Enum_ColorCount ColorCount;
            public bool SelectAll;
            public Enum_Direction Direction;
            public Enum_ColorSelection ColorSelection;
            public Enum_Brightness Brightness;
            public Enum_Speed Speed;
            /// <summary>
            /// Clamped to Gen2_StripMaxLedCount when read from the device.
            /// </summary>
            public byte LED_Num;

            /// <summary>
            /// Same packing as Option1 of the Gen1 record: count minus one in the low two bits.
            /// </summary>
            public byte Option_1
            {
                get
                {
                    int ret = ((ColorCount < Enum_ColorCount.ColorCount_4) ? (int)ColorCount : 3);

                    return (byte)ret;
                }
                set
                {
                    ColorCount = (Enum_ColorCount)(byte)(value & 3);
                }
            }

            /// <summary>
            /// Same bit layout and fallbacks as Option2 of the Gen1 record.
            /// </summary>
            public byte Option_2
            {
                get
                {
                    int ret_1 = (SelectAll ? 1 : 0) << 7;
                    int ret_2 = (((byte)Direction < Enum.GetValues(typeof(Enum_Direction)).Length) ? (int)Direction : (int)Enum_Direction.Out) << 6;
                    int ret_3 = (((byte)ColorSelection < Enum.GetValues(typeof(Enum_ColorSelection)).Length) ? (int)ColorSelection : (int)Enum_ColorSelection.Rainbow) << 5;
                    int ret_4 = (((byte)Brightness < Enum.GetValues(typeof(Enum_Brightness)).Length) ? (int)Brightness : (int)Enum_Brightness.B100) << 2;
                    int ret_5 = (((byte)Speed < Enum.GetValues(typeof(Enum_Speed)).Length) ? (int)Speed : (int)Enum_Speed.Low);

                    return (byte)(ret_1 + ret_2 + ret_3 + ret_4 + ret_5);
                }
                set
                {
                    SelectAll = ((value >> 7 & 1) == 1) ? true : false;
                    Direction = (Enum_Direction)(byte)(value >> 6 & 1);
                    ColorSelection = (Enum_ColorSelection)(byte)(value >> 5 & 1);
                    Brightness = (Enum_Brightness)(byte)(value >> 2 & 7);
                    Speed = (Enum_Speed)(byte)(value & 3);
                }
            }
        }

        /// <summary>
        /// Sorts strip settings by ascending Fixed_ID.
        /// </summary>
        private class FixedIdCompare : IComparer<Struct_Gen2StripSetting>
        {
            public int Compare(Struct_Gen2StripSetting x, Struct_Gen2StripSetting y)
            {
                // Explicit comparisons avoid the wraparound that subtracting two unsigned IDs
                // would produce.
                if (x.Fixed_ID > y.Fixed_ID)
                    return 1;
                else if (x.Fixed_ID < y.Fixed_ID)
                    return -1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Per-LED colors for one strip in the advanced report; only the first 180 colors are sent.
        /// </summary>
        public struct Gen2_Adv_Setting
        {
            public uint Fixed_ID;
            public List<Color> LedColor;
        }

        /// <summary>
        /// Zero means no device is open; CloseDevice always resets it to zero, whether or not the
        /// close call succeeds.
        /// </summary>
        private static IntPtr _Device = IntPtr.Zero;

        private const int VID_SolmeBex = 0x0DB0;
        private const int PID_SolmeBex = 0x0076;

        /// <summary>
        /// Size of every general command and reply report, including the report ID at index 0.
        /// </summary>
        private const int DataLength_General = 64;

        /// <summary>
        /// Report ID, 18 areas of 16 bytes each, and a final store flag: 1 + 288 + 1 = 290 bytes.
        /// </summary>
        private const int DataLength_Gen1 = 16 * 18 + 2;
        /// <summary>
        /// Report ID, 6 strips of 20 bytes each, and a final store flag at index 123; indices 121
        /// and 122 stay at their 0xFF fill.
        /// </summary>
        private const int DataLength_Gen2 = 20 * 6 + 2 + 2;
        /// <summary>
        /// Room for three blocks of a 5-byte header plus 180 three-byte colors, plus two bytes: 3 ×
        /// 545 + 2 = 1637.
        /// </summary>
        private const int DataLength_Gen2_Adv = 5 + 180 * 3 + 5 + 180 * 3 + 5 + 180 * 3 + 2;

        public const byte Gen1_TotalAreaCount = 18;
        public const byte Gen2_PortMaxStripCount = 6;
        public const byte Gen2_StripMaxLedCount = 180;

        /// <summary>
        /// Cache of the 18 Gen1 areas, indexed by Enum_LedArea; entries start zeroed until
        /// Gen1_GetBoardSetting or Gen1_SetArea fills them.
        /// </summary>
        public static List<Struct_Gen1AreaSetting> LedSettings_Gen1 = new List<Struct_Gen1AreaSetting>
        {
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting (),
            new Struct_Gen1AreaSetting ()
        };

        /// <summary>
        /// One strip list per Enum_TargetPort; a port's list stays empty until Gen2_GetPortSetting
        /// reads it, and the Apply methods refuse an empty list.
        /// </summary>
        private static List<Struct_Gen2StripSetting>[] LedSettings_Gen2 = new List<Struct_Gen2StripSetting>[]
        {
            new List<Struct_Gen2StripSetting>(),
            new List<Struct_Gen2StripSetting>(),
            new List<Struct_Gen2StripSetting>(),
            new List<Struct_Gen2StripSetting>()
        };

        /// <summary>
        /// Default colors are red, green, blue and white with four colors, Wave mode, full
        /// brightness and low speed.
        /// </summary>
        public static Struct_Gen1AreaSetting DefaultSetting_Gen1 = new Struct_Gen1AreaSetting
        {
            LightingMode = Enum_LightingMode.Wave,
            Color_1 = new Color { R = 255, G = 0, B = 0 },
            Color_2 = new Color { R = 0, G = 255, B = 0 },
            Color_3 = new Color { R = 0, G = 0, B = 255 },
            Color_4 = new Color { R = 255, G = 255, B = 255 },
            ColorCount = Enum_ColorCount.ColorCount_4,
            SelectAll = false,
            Direction = Enum_Direction.Out,
            ColorSelection = Enum_ColorSelection.Rainbow,
            Brightness = Enum_Brightness.B100,
            Speed = Enum_Speed.Low,
            Cycle_Num = 30
        };

        /// <summary>
        /// Same defaults as the Gen1 setting, without a cycle count; Fixed_ID and LED_Num are left
        /// zero.
        /// </summary>
        public static Struct_Gen2StripSetting DefaultSetting_Gen2 = new Struct_Gen2StripSetting
        {
            LightingMode = Enum_LightingMode.Wave,
            Color_1 = new Color { R = 255, G = 0, B = 0 },
            Color_2 = new Color { R = 0, G = 255, B = 0 },
            Color_3 = new Color { R = 0, G = 0, B = 255 },
            Color_4 = new Color { R = 255, G = 255, B = 255 },
            ColorCount = Enum_ColorCount.ColorCount_4,
            SelectAll = false,
            Direction = Enum_Direction.Out,
            ColorSelection = Enum_ColorSelection.Rainbow,
            Brightness = Enum_Brightness.B100,
            Speed = Enum_Speed.Low
        };

        /// <summary>
        /// Complete Gen1 feature report sent by Gen1_SetToDefault; its length matches
        /// DataLength_Gen1, so Array.Copy fills the buffer exactly.
        /// </summary>
        private static byte[] DefaultData_Gen1 = new byte[DataLength_Gen1]
        {
            0x50,
            /*  1 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0x1E,
            /*  2 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0x1E,
            /*  3 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0x1E,
            /*  4 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0x1E,
            /*  5 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /*  6 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /*  7 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /*  8 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /*  9 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 10 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 11 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 12 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 13 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 14 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 15 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 16 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 17 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF,
            /* 18 */ 0x01, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x14, 0xFF, 0x00
        };

        /// <summary>
        /// Returns the raw handle; it is IntPtr.Zero whenever no device is open.
        /// </summary>
        public static IntPtr Device
        {
            get
            {
                return _Device;
            }
        }

        /// <summary>
        /// Returns true only when the device is present, its serial string parses, and the firmware
        /// reply passes the version check; the handle is always closed again before returning, so
        /// Init must be called afterwards.
        /// </summary>
        public static bool CheckConnectedDevice(out ushort pid)
        {
            pid = 0;

            // A cheap presence check before trying to open a handle.
            if (HID_Basic.IsDeviceConnect(VID_SolmeBex, PID_SolmeBex, 0, 0) == 0)
                return false;

            // Stores the handle in the shared field because Get_FwVersion reads _Device rather
            // than taking a parameter.
            _Device = HID_Basic.openMyDevice_Read(VID_SolmeBex, PID_SolmeBex, 0, 0, 1);
            if (_Device == IntPtr.Zero)
                return false;

            byte[] buffer = new byte[DataLength_General];
            if (HID_Basic.GetSerialNumberString(_Device, buffer, (ulong)buffer.Length) != 0)
            {
                // The first four characters of the serial string are parsed as a hex number; fewer
                // than four characters makes Substring throw, and non-hex text makes
                // Convert.ToUInt16 throw.
                string str = Encoding.Default.GetString(buffer).Replace("\0", "");
                pid = Convert.ToUInt16(str.Substring(0, 4), 16);

                Console.WriteLine("MB 800 Get FW Version");
                if (Get_FwVersion(out byte ver, out byte extendver))
                {
                    // 204 is 0xCC, the same value Get_FwVersion uses to fill its request and as
                    // the preset for ExtendVer.
                    if (ver != 0 && extendver != 204)
                    {
                        CloseDevice();
                        return true;
                    }
                }
            }

            // Reached when the serial read or the version check fails; pid may already hold the
            // parsed value.
            CloseDevice();
            return false;
        }

        /// <summary>
        /// Opens the device and keeps the handle only when the hex prefix of its serial string
        /// equals the pid from CheckConnectedDevice; on a mismatch or a failed serial read the
        /// handle is closed and false is returned.
        /// </summary>
        public static bool Init(ushort pid)
        {
            _Device = HID_Basic.openMyDevice_Read(VID_SolmeBex, PID_SolmeBex, 0, 0, 1);
            if (_Device == IntPtr.Zero)
                return false;

            byte[] buffer = new byte[DataLength_General];
            if (HID_Basic.GetSerialNumberString(_Device, buffer, (ulong)buffer.Length) != 0)
            {
                string str = Encoding.Default.GetString(buffer).Replace("\0", "");
                ushort check_pid = Convert.ToUInt16(str.Substring(0, 4), 16);
                if (check_pid == pid)
                {
                    return true;
                }
            }

            CloseDevice();
            return false;
        }

        /// <summary>
        /// Confirms the stored handle still answers with the expected vendor and product IDs; a
        /// failed attribute query counts as false.
        /// </summary>
        public static bool CheckHandle()
        {
            ushort vid = 0, pid = 0, ver = 0;
            if (HID_Basic.GetAttributes(_Device, ref vid, ref pid, ref ver) == 0)
                return false;

            if (vid == VID_SolmeBex && pid == PID_SolmeBex)
                return true;

            return false;
        }

        /// <summary>
        /// Returns whether the native close reported success; the handle is cleared either way, so
        /// later calls see no device.
        /// </summary>
        public static bool CloseDevice()
        {
            bool ret = HID_Basic.CloseDevice(_Device) == 1;
            _Device = IntPtr.Zero;

            return ret;
        }

        /// <summary>
        /// Writes a version request, waits briefly, and reads the reply; the outputs keep their
        /// presets of 0 and 0xCC unless the reply is acknowledged.
        /// </summary>
        public static bool Get_FwVersion(out byte MajorVer, out byte ExtendVer)
        {
            MajorVer = 0;
            ExtendVer = 0xCC;

            if (_Device == IntPtr.Zero)
                return false;

            bool ret = true;
            byte[] buffer = new byte[DataLength_General];
            // The request body is padded with 0xCC, not zeros, before the report ID and command
            // are set.
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = 0xCC;
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.FwVer;
            // Results are combined with &=, so a failed write still lets the read run but makes
            // the method return false.
            ret &= HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length) == 1;

            Array.Clear(buffer, 0, buffer.Length);
            // Clearing the buffer before the read means a stale request byte can never be mistaken
            // for the ACK.
            Thread.Sleep(1);

            ret &= HID_Basic.ReadDeviceInput(_Device, buffer, (ulong)buffer.Length) == 1;
            // Byte 1 of the reply must be the ACK code; bytes 2 and 3 then hold the major and
            // extended versions.
            if (ret && buffer[1] == (byte)CMD.ACK)
            {
                MajorVer = buffer[2];
                ExtendVer = buffer[3];

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends a query and reads the switch state from byte 6 of an acknowledged reply; any value
        /// other than 1 counts as off.
        /// </summary>
        public static bool Get_GlobalSwitch(out bool SwitchOn)
        {
            SwitchOn = false;

            if (_Device == IntPtr.Zero)
                return false;

            bool ret = true;
            byte[] buffer = new byte[DataLength_General];
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.Get_GlobalSwitch;
            ret &= HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length) == 1;

            Array.Clear(buffer, 0, buffer.Length);
            Thread.Sleep(1);

            ret &= HID_Basic.ReadDeviceInput(_Device, buffer, (ulong)buffer.Length) == 1;
            if (ret && buffer[1] == (byte)CMD.ACK)
            {
                SwitchOn = (buffer[6] == 1);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Succeeds only when the reply is acknowledged and echoes the requested state in byte 6,
        /// so a device that ignores the change reports false.
        /// </summary>
        public static bool Set_GlobalSwitch(bool SwitchOn)
        {
            if (_Device == IntPtr.Zero)
                return false;

            bool ret = true;
            byte[] buffer = new byte[DataLength_General];
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.Set_GlobalSwitch;
            buffer[6] = (byte)(SwitchOn ? 1 : 0);
            ret &= HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length) == 1;

            Array.Clear(buffer, 0, buffer.Length);
            Thread.Sleep(1);

            ret &= HID_Basic.ReadDeviceInput(_Device, buffer, (ulong)buffer.Length) == 1;
            if (ret && buffer[1] == (byte)CMD.ACK && buffer[6] == (byte)(SwitchOn ? 1 : 0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the three levels in bytes 3 to 5 and does not read a reply, so the result reflects
        /// only the write.
        /// </summary>
        public static bool Set_Volume(byte Main, byte Left, byte Right)
        {
            if (_Device == IntPtr.Zero)
                return false;

            bool ret = true;
            byte[] buffer = new byte[DataLength_General];
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.Set_AudioVolume;
            buffer[3] = Main;
            buffer[4] = Left;
            buffer[5] = Right;
            ret &= HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length) == 1;

            if (ret)
                return true;

            return false;
        }

        /// <summary>
        /// Sends the reset command and then closes the handle whatever the result, so callers must
        /// call Init again before any other command.
        /// </summary>
        public static bool ResetMCU()
        {
            if (_Device == IntPtr.Zero)
                return false;

            bool ret = true;
            byte[] buffer = new byte[DataLength_General];
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.ResetMCU;
            ret &= HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length) == 1;

            CloseDevice();

            if (ret)
                return true;

            return false;
        }

        /// <summary>
        /// Reads the Gen1 feature report and decodes 18 consecutive 16-byte records into
        /// LedSettings_Gen1; on a failed read the cache is left unchanged.
        /// </summary>
        public static bool Gen1_GetBoardSetting()
        {
            byte[] buffer = new byte[DataLength_Gen1];
            buffer[0] = (byte)CMD.Gen1;
            // Byte 0 carries the report ID that selects which feature report is read.
            if (HID_Basic.GetFeature(_Device, buffer, (ulong)buffer.Length) != 1)
                return false;

            // One struct is reused for every area; each field is overwritten on each pass and the
            // list stores a copy, so no values leak between areas.
            Struct_Gen1AreaSetting setting = new Struct_Gen1AreaSetting();
            for (int i = 0; i < Gen1_TotalAreaCount; i++)
            {
                // Area i starts at offset i × 16 + 1, after the report ID; area 2 therefore uses
                // bytes 33 to 48.
                setting.LightingMode = (Enum_LightingMode)buffer[(i * 16) + 1];
                setting.Color_1.R = buffer[(i * 16) + 2];
                setting.Color_1.G = buffer[(i * 16) + 3];
                setting.Color_1.B = buffer[(i * 16) + 4];
                setting.Color_2.R = buffer[(i * 16) + 5];
                setting.Color_2.G = buffer[(i * 16) + 6];
                setting.Color_2.B = buffer[(i * 16) + 7];
                setting.Color_3.R = buffer[(i * 16) + 8];
                setting.Color_3.G = buffer[(i * 16) + 9];
                setting.Color_3.B = buffer[(i * 16) + 10];
                setting.Color_4.R = buffer[(i * 16) + 11];
                setting.Color_4.G = buffer[(i * 16) + 12];
                setting.Color_4.B = buffer[(i * 16) + 13];
                setting.Option1 = buffer[(i * 16) + 14];
                setting.Option2 = buffer[(i * 16) + 15];
                setting.Cycle_Num = buffer[(i * 16) + 16];

                LedSettings_Gen1[i] = setting;
            }

            return true;
        }

        /// <summary>
        /// Inverse of Gen1_GetBoardSetting: packs all 18 cached areas into one feature report and
        /// sends them together.
        /// </summary>
        public static bool Gen1_ApplyBoard(bool Store)
        {
            byte[] buffer = new byte[DataLength_Gen1];
            buffer[0] = (byte)CMD.Gen1;

            for (int i = 0; i < Gen1_TotalAreaCount; i++)
            {
                buffer[(i * 16) + 1] = (byte)LedSettings_Gen1[i].LightingMode;
                buffer[(i * 16) + 2] = LedSettings_Gen1[i].Color_1.R;
                buffer[(i * 16) + 3] = LedSettings_Gen1[i].Color_1.G;
                buffer[(i * 16) + 4] = LedSettings_Gen1[i].Color_1.B;
                buffer[(i * 16) + 5] = LedSettings_Gen1[i].Color_2.R;
                buffer[(i * 16) + 6] = LedSettings_Gen1[i].Color_2.G;
                buffer[(i * 16) + 7] = LedSettings_Gen1[i].Color_2.B;
                buffer[(i * 16) + 8] = LedSettings_Gen1[i].Color_3.R;
                buffer[(i * 16) + 9] = LedSettings_Gen1[i].Color_3.G;
                buffer[(i * 16) + 10] = LedSettings_Gen1[i].Color_3.B;
                buffer[(i * 16) + 11] = LedSettings_Gen1[i].Color_4.R;
                buffer[(i * 16) + 12] = LedSettings_Gen1[i].Color_4.G;
                buffer[(i * 16) + 13] = LedSettings_Gen1[i].Color_4.B;
                // Going through the option getters means out-of-range enum values are normalized
                // before they reach the device.
                buffer[(i * 16) + 14] = LedSettings_Gen1[i].Option1;
                buffer[(i * 16) + 15] = LedSettings_Gen1[i].Option2;
                buffer[(i * 16) + 16] = LedSettings_Gen1[i].Cycle_Num;
            }

            // The last byte is the store flag, set to 1 when Store is true and 0 otherwise.
            buffer[DataLength_Gen1 - 1] = (byte)(Store ? 1 : 0);

            bool ret = HID_Basic.SetFeature(_Device, buffer, (ulong)buffer.Length) == 1;
            return ret;
        }

        /// <summary>
        /// Returns a copy of the cached struct, so changing it has no effect until it is passed
        /// back to Gen1_SetArea.
        /// </summary>
        public static void Gen1_GetArea(Enum_LedArea Area, out Struct_Gen1AreaSetting Setting)
        {
            Setting = LedSettings_Gen1[(int)Area];
        }

        /// <summary>
        /// Changes only the cache; nothing reaches the device until Gen1_ApplyBoard is called.
        /// </summary>
        public static void Gen1_SetArea(Enum_LedArea Area, Struct_Gen1AreaSetting Setting)
        {
            LedSettings_Gen1[(int)Area] = Setting;
        }

        /// <summary>
        /// Sends the fixed default report with the chosen store flag; LedSettings_Gen1 is not
        /// updated, so call Gen1_GetBoardSetting to resync the cache.
        /// </summary>
        public static bool Gen1_SetToDefault(bool Store)
        {
            byte[] buffer = new byte[DataLength_Gen1];
            Array.Copy(DefaultData_Gen1, buffer, buffer.Length);
            buffer[DataLength_Gen1 - 1] = (byte)(Store ? 1 : 0);

            bool ret = HID_Basic.SetFeature(_Device, buffer, (ulong)buffer.Length) == 1;
            return ret;
        }

        /// <summary>
        /// Asks the controller to scan one port and returns the strip count in StripNum; the write
        /// and read results are not checked, so only the reply contents decide the outcome.
        /// </summary>
        public static ErrorCode_Gen2 Gen2_Detect(Enum_TargetPort Port, out byte StripNum)
        {
            StripNum = 0;

            byte[] buffer = new byte[DataLength_General];
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.Gen2_DetectPort;
            buffer[6] = (byte)Port;

            HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length);
            Array.Clear(buffer, 0, buffer.Length);
            Thread.Sleep(1);

            HID_Basic.ReadDeviceInput(_Device, buffer, (ulong)buffer.Length);
            // Success needs the general report ID, the ACK, an echo of the port and error byte 0;
            // otherwise byte 8 alone chooses the error, and a reply that fails the checks with
            // byte 8 still 0 yields Unknown.
            if (buffer[0] == (byte)CMD.ReportID_General && buffer[1] == (byte)CMD.ACK && buffer[6] == (byte)Port && buffer[8] == 0)
            {
                StripNum = buffer[7];

                return ErrorCode_Gen2.NoError;
            }
            else if (buffer[8] == 0x01)
                return ErrorCode_Gen2.TotalLEDIsOverMax;
            else if (buffer[8] == 0x02)
                return ErrorCode_Gen2.TotalStripNumberIsOverMax;
            else
                return ErrorCode_Gen2.Unknown;
        }

        /// <summary>
        /// Replaces the port's cache with the strips read from its Gen2 feature report, sorted by
        /// Fixed_ID; the list is cleared first, so a failed read leaves it empty.
        /// </summary>
        public static bool Gen2_GetPortSetting(Enum_TargetPort Port)
        {
            LedSettings_Gen2[(int)Port].Clear();

            byte[] buffer = new byte[DataLength_Gen2];
            // Pre-filling with 0xFF makes unread slots look like the empty-slot ID 0xFFFFFFFF.
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = 0xFF;
            buffer[0] = (byte)((byte)CMD.Gen2 + (byte)Port);

            if (HID_Basic.GetFeature(_Device, buffer, (ulong)buffer.Length) != 1)
                return false;

            for (int i = 0; i < Gen2_PortMaxStripCount; i++)
            {
                Struct_Gen2StripSetting setting = new Struct_Gen2StripSetting();
                // Little-endian decode: bytes 0x01, 0x02, 0x03, 0x04 give 0x04030201.
                setting.Fixed_ID = (uint)(buffer[(i * 20) + 1] + (buffer[(i * 20) + 2] << 8) + (buffer[(i * 20) + 3] << 16) + (buffer[(i * 20) + 4] << 24));
                // The first empty slot ends the scan, so strips after a gap are never read.
                if (setting.Fixed_ID == 0xFFFFFFFF)
                {
                    break;
                }
                setting.LightingMode = (Enum_LightingMode)buffer[(i * 20) + 5];
                setting.Color_1.R = buffer[(i * 20) + 6];
                setting.Color_1.G = buffer[(i * 20) + 7];
                setting.Color_1.B = buffer[(i * 20) + 8];
                setting.Color_2.R = buffer[(i * 20) + 9];
                setting.Color_2.G = buffer[(i * 20) + 10];
                setting.Color_2.B = buffer[(i * 20) + 11];
                setting.Color_3.R = buffer[(i * 20) + 12];
                setting.Color_3.G = buffer[(i * 20) + 13];
                setting.Color_3.B = buffer[(i * 20) + 14];
                setting.Color_4.R = buffer[(i * 20) + 15];
                setting.Color_4.G = buffer[(i * 20) + 16];
                setting.Color_4.B = buffer[(i * 20) + 17];
                setting.Option_1 = buffer[(i * 20) + 18];
                setting.Option_2 = buffer[(i * 20) + 19];
                setting.LED_Num = buffer[(i * 20) + 20];
                // LED counts from the device above 180 are capped, so a reported 200 is cached as
                // 180.
                if (setting.LED_Num > Gen2_StripMaxLedCount)
                    setting.LED_Num = Gen2_StripMaxLedCount;

                LedSettings_Gen2[(int)Port].Add(setting);
            }

            // Sorting keeps the cache order stable by ID, whatever order the strips came in.
            LedSettings_Gen2[(int)Port].Sort(new FixedIdCompare());

            return true;
        }

        /// <summary>
        /// Turns one port on or off and succeeds only when the reply carries the general report ID,
        /// the ACK and the same port in byte 6.
        /// </summary>
        public static bool Gen2_SetEnableGen2(Enum_TargetPort Port, bool Enable)
        {
            bool ret = true;
            byte[] buffer = new byte[DataLength_General];
            buffer[0] = (byte)CMD.ReportID_General;
            buffer[1] = (byte)CMD.Gen2_EnablePort;
            buffer[6] = (byte)Port;
            buffer[7] = (byte)(Enable ? 1 : 0);
            ret &= HID_Basic.WriteDeviceOutput(_Device, buffer, (ulong)buffer.Length) == 1;

            Array.Clear(buffer, 0, buffer.Length);
            Thread.Sleep(1);

            ret &= HID_Basic.ReadDeviceInput(_Device, buffer, (ulong)buffer.Length) == 1;
            if (ret && buffer[0] == (byte)CMD.ReportID_General && buffer[1] == (byte)CMD.ACK && buffer[6] == (byte)Port)
                return true;

            return false;
        }

        /// <summary>
        /// Packs the cached strips of one port into its Gen2 feature report in list order and sends
        /// it with the store flag; Gen2_GetPortSetting must have filled the port first, or the
        /// method returns false.
        /// </summary>
        public static bool Gen2_ApplyPort(Enum_TargetPort Port, bool Store)
        {
            if (LedSettings_Gen2.Count(_ => true) < 4)
                return false;

            if (LedSettings_Gen2[(int)Port].Count == 0)
                return false;

            byte[] buffer = new byte[DataLength_Gen2];
            // Slots beyond the cached strips stay 0xFF, which Gen2_GetPortSetting reads as the end
            // of the list.
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = 0xFF;
            buffer[0] = (byte)((byte)CMD.Gen2 + (byte)Port);

            for (int i = 0; i < LedSettings_Gen2[(int)Port].Count; i++)
            {
                buffer[(i * 20) + 1] = (byte)((LedSettings_Gen2[(int)Port][i].Fixed_ID >> 0) & 0xFF);
                buffer[(i * 20) + 2] = (byte)((LedSettings_Gen2[(int)Port][i].Fixed_ID >> 8) & 0xFF);
                buffer[(i * 20) + 3] = (byte)((LedSettings_Gen2[(int)Port][i].Fixed_ID >> 16) & 0xFF);
                buffer[(i * 20) + 4] = (byte)((LedSettings_Gen2[(int)Port][i].Fixed_ID >> 24) & 0xFF);
                buffer[(i * 20) + 5] = (byte)LedSettings_Gen2[(int)Port][i].LightingMode;
                buffer[(i * 20) + 6] = LedSettings_Gen2[(int)Port][i].Color_1.R;
                buffer[(i * 20) + 7] = LedSettings_Gen2[(int)Port][i].Color_1.G;
                buffer[(i * 20) + 8] = LedSettings_Gen2[(int)Port][i].Color_1.B;
                buffer[(i * 20) + 9] = LedSettings_Gen2[(int)Port][i].Color_2.R;
                buffer[(i * 20) + 10] = LedSettings_Gen2[(int)Port][i].Color_2.G;
                buffer[(i * 20) + 11] = LedSettings_Gen2[(int)Port][i].Color_2.B;
                buffer[(i * 20) + 12] = LedSettings_Gen2[(int)Port][i].Color_3.R;
                buffer[(i * 20) + 13] = LedSettings_Gen2[(int)Port][i].Color_3.G;
                buffer[(i * 20) + 14] = LedSettings_Gen2[(int)Port][i].Color_3.B;
                buffer[(i * 20) + 15] = LedSettings_Gen2[(int)Port][i].Color_4.R;
                buffer[(i * 20) + 16] = LedSettings_Gen2[(int)Port][i].Color_4.G;
                buffer[(i * 20) + 17] = LedSettings_Gen2[(int)Port][i].Color_4.B;
                buffer[(i * 20) + 18] = LedSettings_Gen2[(int)Port][i].Option_1;
                buffer[(i * 20) + 19] = LedSettings_Gen2[(int)Port][i].Option_2;
                buffer[(i * 20) + 20] = LedSettings_Gen2[(int)Port][i].LED_Num;
            }

            buffer[DataLength_Gen2 - 1] = (byte)(Store ? 1 : 0);

            bool ret = HID_Basic.SetFeature(_Device, buffer, (ulong)buffer.Length) == 1;
            return ret;
        }

        /// <summary>
        /// Sends per-LED colors for strips of one port as a variable-length stream; it still needs
        /// a filled port cache from Gen2_GetPortSetting and at least one entry in Settings.
        /// </summary>
        public static bool Gen2_Adv_ApplyPort(Enum_TargetPort Port, List<Gen2_Adv_Setting> Settings)
        {
            if (LedSettings_Gen2[(int)Port].Count == 0)
                return false;

            if (Settings.Count == 0)
                return false;

            byte[] buffer = new byte[DataLength_Gen2_Adv];
            // Unused space after the last strip block stays 0xFF.
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = 0xFF;

            int CurrentPtr = 0;
            buffer[0] = (byte)((byte)Enum_TargetPort.JARGB1 + (byte)CMD.Gen2_Adv + (byte)Port);
            for (int i = 0; i < Settings.Count; i++)
            {
                // Lists longer than 180 colors are cut to 180; a shorter list sends exactly its
                // own count.
                byte LedNum = (byte)((Settings[i].LedColor.Count <= 180) ? Settings[i].LedColor.Count : 180);

                buffer[CurrentPtr + 1] = (byte)((Settings[i].Fixed_ID >> 0) & 0xFF);
                buffer[CurrentPtr + 2] = (byte)((Settings[i].Fixed_ID >> 8) & 0xFF);
                buffer[CurrentPtr + 3] = (byte)((Settings[i].Fixed_ID >> 16) & 0xFF);
                buffer[CurrentPtr + 4] = (byte)((Settings[i].Fixed_ID >> 24) & 0xFF);
                buffer[CurrentPtr + 5] = LedNum;

                for (int j = 0; j < LedNum; j++)
                {
                    buffer[CurrentPtr + (j * 3) + 6] = Settings[i].LedColor[j].R;
                    buffer[CurrentPtr + (j * 3) + 7] = Settings[i].LedColor[j].G;
                    buffer[CurrentPtr + (j * 3) + 8] = Settings[i].LedColor[j].B;
                }

                // Blocks are packed back to back: with 10 colors the first block uses bytes 1 to
                // 35 and the next header starts at byte 36; a following 200-color list is cut to
                // 180 and fills bytes 36 to 580.
                CurrentPtr += 5 + (LedNum * 3);
            }

            bool ret = HID_Basic.SetFeature(_Device, buffer, (ulong)buffer.Length) == 1;
            return ret;
        }

        /// <summary>
        /// Hands out the cached list itself, not a copy, so adding or removing entries changes the
        /// cache that Gen2_ApplyPort sends.
        /// </summary>
        public static void Gen2_GetStrip(Enum_TargetPort Port, out List<Struct_Gen2StripSetting> StripSettings)
        {
            StripSettings = LedSettings_Gen2[(int)Port];
        }

        /// <summary>
        /// Replaces only the first cached strip whose Fixed_ID matches; with no match nothing
        /// changes, and the new struct is stored as given, including its own Fixed_ID.
        /// </summary>
        public static void Gen2_SetStrip(Enum_TargetPort Port, uint Fixed_ID, Struct_Gen2StripSetting StripSetting)
        {
            for (int i = 0; i < LedSettings_Gen2[(int)Port].Count; i++)
            {
                if (LedSettings_Gen2[(int)Port][i].Fixed_ID == Fixed_ID)
                {
                    LedSettings_Gen2[(int)Port][i] = StripSetting;
                    break;
                }
            }
        }
    }
}
