/*
 * Drives the lighting of a HID headset found by fixed vendor, product, interface and collection
 * numbers. After Init opens a handle, most style methods send a fixed sequence of 16-byte output
 * reports: stop, a configuration report with mode, color count and interval, one or more color
 * reports of four colors each, then start. Each style builds its own color table, or uses the
 * stored AutoModeData table, and LED_SendColorArrays splits it into four-color reports. All
 * reports share one instance buffer, which ClearData zeroes before each write.
 */
using System;

namespace MysticLight_AllDevice.Device.Headset
{
    public class Class_GH50
    {
        /* Device Information */
        public const int VID_GH50 = 3504;
        public const int PID_GH50 = 1872;
        public const int MI_GH50 = 3;
        public const int COL_GH50 = 0;

        /// <summary>
        /// 127 colors per table. Since 127 = 31 * 4 + 3, a full table goes out as 32 color reports,
        /// and the last one is padded with one zero color.
        /// </summary>
        private const ushort DefaultColorArraySize = 0x7F;

        /* Enum */
        public enum LED_Style : byte
        {
            Static = 0,
            Cycling = 1,
            Breathing = 2,
            Beats = 3,
        }

        public enum OperationMode : int
        {
            Static = 0,
            RepeatForward = 1,
            BackAndForth = 2,
            LookupTable = 3,
        }

        /* Variable */
        public bool isGH50Connect;      // (current) state of the headset is connected.
        public bool isGH50Connect_Temp; // temporary state.
        public byte Current_R = 0xFF;           // backup for reconnection
        public byte Current_G;           // backup for reconnection
        public byte Current_B;              // backup for reconnection
        public byte Current_Style = 1;        // backup for reconnection
        public byte Current_Speed = 5;        // backup for reconnection
        public byte Current_OnOff = 1;
        /// <summary>
        /// Stays IntPtr.Zero until Init succeeds and is reset only by a successful CloseDevice.
        /// Every report write goes through this handle.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        /* Array */
        // Auto Mode: 100 Speed
        private static byte[,] AutoModeData = new byte[128, 3]
        {
            { 0xc8, 0xa, 0x0 },
            { 0xc8, 0x14, 0x0 },
            { 0xc8, 0x1e, 0x0 },
            { 0xc8, 0x28, 0x0 },
            { 0xc8, 0x32, 0x0 },
            { 0xc8, 0x3c, 0x0 },
            { 0xc8, 0x46, 0x0 },
            { 0xc8, 0x50, 0x0 },
            { 0xc8, 0x5a, 0x0 },
            { 0xc8, 0x64, 0x0 },
            { 0xc8, 0x6e, 0x0 },
            { 0xc8, 0x78, 0x0 },
            { 0xc8, 0x82, 0x0 },
            { 0xc8, 0x8c, 0x0 },
            { 0xc8, 0x96, 0x0 },
            { 0xc8, 0xa0, 0x0 },
            { 0xc8, 0xaa, 0x0 },
            { 0xc8, 0xb4, 0x0 },
            { 0xc8, 0xbe, 0x0 },
            { 0xc8, 0xc8, 0x0 },
            { 0xc8, 0xc8, 0x0 },
            { 0xbe, 0xc8, 0x0 },
            { 0xb4, 0xc8, 0x0 },
            { 0xaa, 0xc8, 0x0 },
            { 0xa0, 0xc8, 0x0 },
            { 0x96, 0xc8, 0x0 },
            { 0x8c, 0xc8, 0x0 },
            { 0x82, 0xc8, 0x0 },
            { 0x78, 0xc8, 0x0 },
            { 0x64, 0xc8, 0x0 },
            { 0x5a, 0xc8, 0x0 },
            { 0x50, 0xc8, 0x0 },
            { 0x46, 0xc8, 0x0 },
            { 0x3c, 0xc8, 0x0 },
            { 0x32, 0xc8, 0x0 },
            { 0x28, 0xc8, 0x0 },
            { 0x1e, 0xc8, 0x0 },
            { 0x14, 0xc8, 0x0 },
            { 0xa, 0xc8, 0x0 },
            { 0x0, 0xc8, 0x0 },
            { 0x0, 0xc8, 0xa },
            { 0x0, 0xc8, 0x14 },
            { 0x0, 0xc8, 0x1e },
            { 0x0, 0xc8, 0x28 },
            { 0x0, 0xc8, 0x32 },
            { 0x0, 0xc8, 0x3c },
            { 0x0, 0xc8, 0x46 },
            { 0x0, 0xc8, 0x50 },
            { 0x0, 0xc8, 0x5a },
            { 0x0, 0xc8, 0x64 },
            { 0x0, 0xc8, 0x6e },
            { 0x0, 0xc8, 0x78 },
            { 0x0, 0xc8, 0x82 },
            { 0x0, 0xc8, 0x8c },
            { 0x0, 0xc8, 0x96 },
            { 0x0, 0xc8, 0xa0 },
            { 0x0, 0xc8, 0xaa },
            { 0x0, 0xc8, 0xb4 },
            { 0x0, 0xc8, 0xbe },
            { 0x0, 0xc8, 0xc8 },
            { 0x0, 0xc8, 0xc8 },
            { 0x0, 0xbe, 0xc8 },
            { 0x0, 0xb4, 0xc8 },
            { 0x0, 0xaa, 0xc8 },
            { 0x0, 0xa0, 0xc8 },
            { 0x0, 0x96, 0xc8 },
            { 0x0, 0x8c, 0xc8 },
            { 0x0, 0x82, 0xc8 },
            { 0x0, 0x78, 0xc8 },
            { 0x0, 0x64, 0xc8 },
            { 0x0, 0x5a, 0xc8 },
            { 0x0, 0x50, 0xc8 },
            { 0x0, 0x46, 0xc8 },
            { 0x0, 0x3c, 0xc8 },
            { 0x0, 0x32, 0xc8 },
            { 0x0, 0x28, 0xc8 },
            { 0x0, 0x1e, 0xc8 },
            { 0x0, 0x14, 0xc8 },
            { 0x0, 0xa, 0xc8 },
            { 0x0, 0x0, 0xc8 },
            { 0xa, 0x0, 0xc8 },
            { 0x14, 0x0, 0xc8 },
            { 0x1e, 0x0, 0xc8 },
            { 0x28, 0x0, 0xc8 },
            { 0x32, 0x0, 0xc8 },
            { 0x3c, 0x0, 0xc8 },
            { 0x46, 0x0, 0xc8 },
            { 0x50, 0x0, 0xc8 },
            { 0x5a, 0x0, 0xc8 },
            { 0x64, 0x0, 0xc8 },
            { 0x6e, 0x0, 0xc8 },
            { 0x78, 0x0, 0xc8 },
            { 0x82, 0x0, 0xc8 },
            { 0x8c, 0x0, 0xc8 },
            { 0x96, 0x0, 0xc8 },
            { 0xa0, 0x0, 0xc8 },
            { 0xaa, 0x0, 0xc8 },
            { 0xb4, 0x0, 0xc8 },
            { 0xbe, 0x0, 0xc8 },
            { 0xc8, 0x0, 0xc8 },
            { 0xc8, 0x0, 0xc8 },
            { 0xc8, 0x0, 0xbe },
            { 0xc8, 0x0, 0xb4 },
            { 0xc8, 0x0, 0xaa },
            { 0xc8, 0x0, 0xa0 },
            { 0xc8, 0x0, 0x96 },
            { 0xc8, 0x0, 0x8c },
            { 0xc8, 0x0, 0x82 },
            { 0xc8, 0x0, 0x78 },
            { 0xc8, 0x0, 0x64 },
            { 0xc8, 0x0, 0x5a },
            { 0xc8, 0x0, 0x50 },
            { 0xc8, 0x0, 0x46 },
            { 0xc8, 0x0, 0x3c },
            { 0xc8, 0x0, 0x32 },
            { 0xc8, 0x0, 0x28 },
            { 0xc8, 0x0, 0x1e },
            { 0xc8, 0x0, 0x14 },
            { 0xc8, 0x0, 0xa },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 },
            { 0xc8, 0x0, 0x0 }
        };

        /* Data Buffer */
        private byte[] OutputReportData = new byte[16];
        /// <summary>
        /// ClearData zeroes both buffers before each report, so any byte a writer does not set is
        /// sent as 0.
        /// </summary>
        private byte[] InputReportData = new byte[17];

        public static bool IsGH50Connected()
        {
            // True when the match count is at least one.
            return HID_Basic.IsDeviceConnect_Number(VID_GH50, PID_GH50, MI_GH50, COL_GH50) > 0;
        }

        public bool Init()
        {
            device = HID_Basic.openMyDevice_Overlapped(VID_GH50, PID_GH50, MI_GH50, COL_GH50, 1);

            // Succeeds only when a handle was obtained; a failed open leaves device at
            // IntPtr.Zero.
            return device != IntPtr.Zero;
        }

        public bool CloseDevice()
        {
            int result = HID_Basic.CloseDevice(device);

            // The handle is cleared only when the close returns exactly 1; on any other result the
            // old handle is kept.
            if (result == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Get_FwVersion(ref ushort version)
        {
            byte[] data = new byte[16];
            UInt16 reserved1 = 0, reserved2 = 0, reserved3 = 0;
            int value = HID_Basic.GetAttributes(device, ref reserved1, ref reserved2, ref reserved3);
            // Only the third attribute value becomes the version, and version is left unchanged
            // when the call does not return 1.
            if (value == 1)
            {
                version = reserved3;
                return true;
            }
            return false;
        }

        public bool LED_Style_Static(byte R, byte G, byte B)
        {
            bool success = true;

            // Sends stop, a configuration of mode 0 with one color and interval 0, the color at
            // index 0, then start. The three padding colors of that report are zero.
            success &= LED_Stop();

            success &= LED_SendLEDConfiguration(0, 1, 0);
            success &= LED_SendColorArray(0, R, G, B, 0, 0, 0, 0, 0, 0, 0, 0, 0);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_SyncStatic(byte R, byte G, byte B)
        {
            bool success = true;

            // Writes only the color and start, so the result depends on whatever configuration the
            // device last received.
            success &= LED_SendColorArray(0, R, G, B, 0, 0, 0, 0, 0, 0, 0, 0, 0);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_Breathe(byte R, byte G, byte B, byte speed)
        {
            bool success = true;
            // realSpeed is computed before the range check, but out-of-range speeds return false
            // before any report is sent. Speed 1 to 10 gives an interval of 10 to 100.
            byte realSpeed = (byte)(speed * 10);

            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            success &= LED_Stop();
            success &= LED_SendLEDConfiguration(2, DefaultColorArraySize, realSpeed);

            byte[,] colorArray = new byte[DefaultColorArraySize, 3];
            // Builds a fade where entry k is color * (127 - k) / 127, rounded by Convert.ToByte.
            // For R = 200, entry 0 is 200, entry 63 is 100.79 and becomes 101, and entry 126 is
            // 1.57 and becomes 2.
            for (int offset = 0; offset < DefaultColorArraySize; offset++)
            {
                float tempR = (((float)R) * ((float)(DefaultColorArraySize - offset))) / ((float)DefaultColorArraySize);
                float tempG = (((float)G) * ((float)(DefaultColorArraySize - offset))) / ((float)DefaultColorArraySize);
                float tempB = (((float)B) * ((float)(DefaultColorArraySize - offset))) / ((float)DefaultColorArraySize);

                colorArray[offset, 0] = Convert.ToByte(tempR);
                colorArray[offset, 1] = Convert.ToByte(tempG);
                colorArray[offset, 2] = Convert.ToByte(tempB);
            }

            success &= LED_SendColorArrays(DefaultColorArraySize, colorArray);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_Flashing(byte R, byte G, byte B, byte speed)
        {
            bool success = true;
            byte realSpeed = (byte)(speed * 10);

            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            success &= LED_Stop();

            // Mode 1 with 40 entries. Only entries 36 to 39 get the color; the rest stay zero from
            // the array allocation.
            success &= LED_SendLEDConfiguration(1, 40, realSpeed);

            byte[,] colorArray = new byte[40, 3];
            for (int offset = 36; offset < 40; offset++)
            {
                colorArray[offset, 0] = R;
                colorArray[offset, 1] = G;
                colorArray[offset, 2] = B;
            }

            success &= LED_SendColorArrays(40, colorArray);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_DoubleFlashing(byte R, byte G, byte B, byte speed)
        {
            bool success = true;
            byte realSpeed = (byte)(speed * 10);

            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            success &= LED_Stop();

            success &= LED_SendLEDConfiguration(1, 40, realSpeed);

            byte[,] colorArray = new byte[40, 3];
            for (int offset = 36; offset < 40; offset++)
            {
                colorArray[offset, 0] = R;
                colorArray[offset, 1] = G;
                colorArray[offset, 2] = B;
            }

            // A second lit block at 28 to 31 leaves dark entries 32 to 35 between the two blocks.
            for (int offset = 28; offset < 32; offset++)
            {
                colorArray[offset, 0] = R;
                colorArray[offset, 1] = G;
                colorArray[offset, 2] = B;
            }

            success &= LED_SendColorArrays(40, colorArray);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_DancingColor(byte R, byte G, byte B)
        {
            bool success = true;

            success &= LED_Stop();

            // Mode 3 with interval 0, so this style takes no speed.
            success &= LED_SendLEDConfiguration(3, DefaultColorArraySize, 0);

            byte[,] colorArray = new byte[DefaultColorArraySize, 3];
            for (int offset = 0; offset < DefaultColorArraySize; offset++)
            {
                // Integer division truncates, unlike the float fade in LED_Style_Breathe. For R =
                // 200 at offset 63, 12800 / 127 gives 100 here instead of 101.
                int tempR = (R * (DefaultColorArraySize - offset)) / DefaultColorArraySize;
                int tempG = (G * (DefaultColorArraySize - offset)) / DefaultColorArraySize;
                int tempB = (B * (DefaultColorArraySize - offset)) / DefaultColorArraySize;

                colorArray[offset, 0] = Convert.ToByte(tempR);
                colorArray[offset, 1] = Convert.ToByte(tempG);
                colorArray[offset, 2] = Convert.ToByte(tempB);
            }

            success &= LED_SendColorArrays(DefaultColorArraySize, colorArray);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_Lightning(byte R, byte G, byte B, byte speed)
        {
            bool success = true;
            byte realSpeed = (byte)(speed * 10);
            // A new Random is created on each call, so the white dots land in new places each time
            // the style is applied.
            Random random = new Random();

            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            success &= LED_Stop();
            // Uses the same mode and size as LED_Style_Breathe but with a constant color table.
            success &= LED_SendLEDConfiguration(2, DefaultColorArraySize, realSpeed);

            byte[,] colorArray = new byte[DefaultColorArraySize, 3];
            for (int offset = 0; offset < DefaultColorArraySize; offset++)
            {
                colorArray[offset, 0] = R;
                colorArray[offset, 1] = G;
                colorArray[offset, 2] = B;
            }

            // Randomly Add more Luminous dots 
            for (int i = 0; i < 0x0C; i++)
            {
                // Makes 12 picks in 0 to 126 that may repeat, so between 1 and 12 entries turn
                // white.
                int index = random.Next(DefaultColorArraySize);

                colorArray[index, 0] = 0xFF;
                colorArray[index, 1] = 0xFF;
                colorArray[index, 2] = 0xFF;
            }

            success &= LED_SendColorArrays(DefaultColorArraySize, colorArray);

            success &= LED_Start();

            return success;
        }

        public bool LED_Style_Rainbow(byte speed)
        {
            bool success = true;
            byte realSpeed = (byte)(speed * 10);

            if (speed <= 0 || speed > 10)
            {
                return false;
            }

            success &= LED_Stop();
            success &= LED_SendLEDConfiguration(1, DefaultColorArraySize, realSpeed);

            // AutoModeData has 128 rows, but only the first 127 are sent; the size check in
            // LED_SendColorArrays accepts a larger table.
            success &= LED_SendColorArrays(DefaultColorArraySize, AutoModeData);

            success &= LED_Start();

            return success;
        }

        private bool LED_Stop()
        {
            int result = 1;

            ClearData();

            OutputReportData[0] = 0xFF;
            OutputReportData[1] = 0x02;

            // result stays 1 only when the returned value has its lowest bit set, as 1 does.
            // Otherwise the method returns false.
            result &= HID_Basic.SetOutputReport(device, OutputReportData, (ushort)OutputReportData.Length);

            return (result == 1);
        }

        private bool LED_SendLEDConfiguration(byte Mode, int RGBNumbers = 1, int Interval = 0x00)
        {
            int result = 1;

            ClearData();

            OutputReportData[0] = 0xFF; //Report ID
            OutputReportData[1] = 0x03;
            OutputReportData[2] = Mode;
            // Count and interval are split low byte first. For example, 127 is sent as 0x7F, 0x00
            // and 1000 as 0xE8, 0x03.
            OutputReportData[3] = (byte)(RGBNumbers & 0xFF); // 2 bytes  
            OutputReportData[4] = (byte)((RGBNumbers >> 8) & 0xFF);
            OutputReportData[5] = (byte)(Interval & 0xFF);   // 2 bytes 
            OutputReportData[6] = (byte)((Interval >> 8) & 0xFF);

            result &= HID_Basic.SetOutputReport(device, OutputReportData, (ushort)OutputReportData.Length);

            return (result == 1);
        }

        private bool LED_SendColorArray(int Index, byte R1, byte G1, byte B1, byte R2 = 0x00, byte G2 = 0x00, byte B2 = 0x00, byte R3 = 0x00, byte G3 = 0x00, byte B3 = 0x00, byte R4 = 0x00, byte G4 = 0x00, byte B4 = 0x00)
        {
            int result = 1;

            ClearData();

            OutputReportData[0] = 0xFF;                     //Report ID
            OutputReportData[1] = 0x04;
            // The index of the first of the four colors is split low byte first. Bytes 4 to 15
            // then hold four RGB triples.
            OutputReportData[2] = (byte)(Index & 0xFF);       // 2 bytes  
            OutputReportData[3] = (byte)((Index >> 8) & 0xFF);

            OutputReportData[4] = R1;
            OutputReportData[5] = G1;
            OutputReportData[6] = B1;
            OutputReportData[7] = R2;
            OutputReportData[8] = G2;
            OutputReportData[9] = B2;
            OutputReportData[10] = R3;
            OutputReportData[11] = G3;
            OutputReportData[12] = B3;
            OutputReportData[13] = R4;
            OutputReportData[14] = G4;
            OutputReportData[15] = B4;

            result &= HID_Basic.SetOutputReport(device, OutputReportData, (ushort)OutputReportData.Length);

            return (result == 1);
        }

        private bool LED_SendColorArrays(int RGBNumbers, Byte[,] RGBData)
        {
            bool result = true;

            ClearData();

            // Tables with fewer than RGBNumbers rows or fewer than three columns are rejected
            // before any color report is sent.
            if (RGBData.GetLength(1) < 3 ||
                RGBData.GetLength(0) < RGBNumbers ||
                RGBData.Rank != 2)
            {
                return false;
            }

            // Four extra zero rows let the last group read rows Timer+1 to Timer+3 without leaving
            // the array. For 127 colors, the last group starts at 124 and reads padding row 127.
            Byte[,] RGBData_RealTemp = new Byte[RGBNumbers + 4, 3];

            // Copies both arrays as flat row-major sequences, so rows line up only when RGBData
            // has exactly three columns.
            Array.Copy(RGBData, 0, RGBData_RealTemp, 0, RGBNumbers * 3);

            // note: the real data (RGBData_RealTemp) length is lager than RGBData.

            for (int Timer = 0; Timer < RGBNumbers; Timer += 4)
            {
                // Each report carries its start index: 0, 4, 8 and so on. A failed report makes
                // the result false, but the remaining reports are still sent.
                result &= LED_SendColorArray(
                    Timer,
                    RGBData_RealTemp[Timer, 0],
                    RGBData_RealTemp[Timer, 1],
                    RGBData_RealTemp[Timer, 2],
                    RGBData_RealTemp[Timer + 1, 0],
                    RGBData_RealTemp[Timer + 1, 1],
                    RGBData_RealTemp[Timer + 1, 2],
                    RGBData_RealTemp[Timer + 2, 0],
                    RGBData_RealTemp[Timer + 2, 1],
                    RGBData_RealTemp[Timer + 2, 2],
                    RGBData_RealTemp[Timer + 3, 0],
                    RGBData_RealTemp[Timer + 3, 1],
                    RGBData_RealTemp[Timer + 3, 2]);
            }

            return result;
        }

        private bool LED_Start()
        {
            int result = 1;
            ClearData();

            OutputReportData[0] = 0xFF;
            // The start command must follow the configuration and color reports; every style
            // method sends it last.
            OutputReportData[1] = 0x01;

            result &= HID_Basic.SetOutputReport(device, OutputReportData, (ushort)OutputReportData.Length);

            return (result == 1);
        }

        private void ClearData()
        {
            // Zeroing both buffers keeps bytes from an earlier, fuller report out of the next one.
            Array.Clear(OutputReportData, 0, OutputReportData.Length);
            Array.Clear(InputReportData, 0, InputReportData.Length);
        }
    }
}
