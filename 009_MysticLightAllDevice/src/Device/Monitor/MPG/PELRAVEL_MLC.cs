/*
 * Drives the RGB lighting of monitors found under one HID vendor ID and two product IDs, by
 * building byte reports in two shared buffers and sending them through HID_Basic. Init must run
 * first: it counts and opens every matching device into Devices_Array. Every later call picks a
 * device by its slot index, or repeats itself for each opened slot when given any number of 20 or
 * more. The 103 LEDs are split into seven groups: 0 to 4 with eight LEDs each, 5 with 23 and 6
 * with 40. Effect methods first tag a group's LEDs with a 0x0E report, then send a 0x0B effect
 * report, and a 0x0D output report commits what was sent. Data and Data2 are instance fields
 * reused by every method, so calls on one instance must not overlap.
 */
using System;
using System.Linq;
using System.Threading;
using System.Management;

namespace MysticLight_AllDevice.Device.Monitor.MPG
{
    /// <summary>
    /// PELRAVEL MPG 27CQ & 34CQ Mystic Light control class
    /// </summary>
    /// 
    public class PELRAVEL_MLC
    {
        public const int VID_PELRAVEL = 0x1038;                  //Vendor ID in Hex
        public const int PID_MPG27 = 0x1126;                //MPG 27CQ PID in Hex
        public const int PID_MPG34 = 0x1128;                //MPG 34CQ PID in Hex
        /// <summary>
        /// Pause in milliseconds between the 0x0C reports of Set_SyncColor_Free; every other method
        /// sleeps a fixed 10 ms instead.
        /// </summary>
        public const int DelayEachCommand = 5;

        /// <summary>
        /// Serves both as the size of Devices_Array and as the cut-off for device numbers: every
        /// public method treats any deviceNumber of 20 or more, including the default 255, as all
        /// opened devices.
        /// </summary>
        private const byte MaxDeviceSupportNum = 20;
        /// <summary>
        /// Set by Init. The first DeviceCount_MPG27 slots of Devices_Array hold the PID_MPG27
        /// handles, and the PID_MPG34 handles follow them.
        /// </summary>
        private int DeviceCount_MPG27;
        private int DeviceCount_MPG34;
        /// <summary>
        /// Sum of both counts. The fan-out loops run over slots 0 to DeviceCount - 1, so it stays 0
        /// until Init has run, and all-device calls made before then return false.
        /// </summary>
        private int DeviceCount;
        /// <summary>
        /// Only Style_Rainbow reads this enum, casting Rainbow (value 6) into byte 151; the other
        /// effects write their byte 151 values as literals.
        /// </summary>
        private enum style
        {
            Static,
            Breathe,
            Flashing,
            DoubleFlashing,
            Meteor,
            RainbowWave,
            Rainbow,
        }
        /// <summary>
        /// LED indices 40 to 62, used for group number 5 by Set_Color, Style_HPBar, Set_GroupNumber
        /// and Style_Wave. Its 23 entries match the 0x17 LED count those methods put in byte 3, and
        /// each entry goes into byte 16 of one LED record.
        /// </summary>
        private byte[] Group6_Offset = new byte[23] { 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62 };
        /// <summary>
        /// Filled by Init and zeroed by CloseDevice. A slot's index is the deviceNumber every
        /// method accepts, and an IntPtr.Zero slot holds no open device.
        /// </summary>
        private IntPtr[] Devices_Array = new IntPtr[MaxDeviceSupportNum];
        /// <summary>
        /// Shared 525-byte feature-report buffer. Byte 1 holds the command (0x0B effect, 0x0C
        /// per-key colour, 0x0E per-LED setup) and the rest is filled per command. Some methods
        /// clear it before use, while Set_Color, Style_HPBar and Set_GroupNumber only overwrite the
        /// bytes they set.
        /// </summary>
        private byte[] Data = new byte[525];
        /// <summary>
        /// 65-byte output-report buffer. Only byte 1 and byte 3 are ever set: 0x0D with 0x02 to
        /// commit, or 0x09 alone to save.
        /// </summary>
        private byte[] Data2 = new byte[65];
        /// <summary>
        /// Does no setup; Init has to be called before any device method.
        /// </summary>
        public PELRAVEL_MLC()
        {
        }

        /// <summary>
        /// 尋找裝置並開啟至陣列，若成功回傳true
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // Result is ANDed with one check per handle, so a single failed open makes Init return
            // false, while the handles that did open stay in Devices_Array.
            bool Result = true;

            //Find device
            DeviceCount_MPG27 = HID_Basic.IsDeviceConnect_Number(VID_PELRAVEL, PID_MPG27, 0, 0);
            // Both PIDs are counted under the same vendor ID; with two PID_MPG27 devices and one
            // PID_MPG34 device, DeviceCount becomes 3.
            DeviceCount_MPG34 = HID_Basic.IsDeviceConnect_Number(VID_PELRAVEL, PID_MPG34, 0, 0);
            DeviceCount = DeviceCount_MPG27 + DeviceCount_MPG34;

            //Get all devices handles
            for (int i = 0; i < DeviceCount_MPG27; i++)
            {
                // The instance argument is 1-based (i + 1) while the slot is 0-based, so the first
                // PID_MPG27 device lands in slot 0. The array has 20 slots, so the two counts
                // together must stay within MaxDeviceSupportNum.
                Devices_Array[i] = HID_Basic.openMyDevice(VID_PELRAVEL, PID_MPG27, 0, 0, (ushort)(i + 1));
                Result &= (Devices_Array[i] != IntPtr.Zero);
            }

            for (int i = 0; i < DeviceCount_MPG34; i++)
            {
                // PID_MPG34 handles start right after the PID_MPG27 ones: with two of each, they
                // fill slots 2 and 3, opened as instances 1 and 2 of their own PID.
                Devices_Array[DeviceCount_MPG27 + i] = HID_Basic.openMyDevice(VID_PELRAVEL, PID_MPG34, 0, 0, (ushort)(i + 1));
                Result &= (Devices_Array[DeviceCount_MPG27 + i] != IntPtr.Zero);
            }

            // The shared buffers are zeroed only when every open succeeded; on failure they keep
            // whatever an earlier call left in them.
            if (Result)
            {
                Array.Clear(Data, 0, 525);
                Array.Clear(Data2, 0, 65);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 關閉裝置，若關閉成功回傳true
        /// </summary>
        /// <param name="deviceNumber">要關閉的裝置編號，255表示全部關閉</param>
        /// <returns></returns>
        public bool CloseDevice(int deviceNumber = 255)
        {
            bool Result = true;

            // Any number of 20 or more closes slots 0 to DeviceCount - 1 one by one, and the
            // result is true only if each close succeeded. DeviceCount itself is left unchanged,
            // so a later all-device call still loops over those slots.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                //For every device
                for (int i = 0; i < DeviceCount; i++)
                {
                    Result &= CloseDevice(i);
                }
                return Result;
            }
            else
            {
                // Success is a return value of exactly 1. Only then is the slot set to
                // IntPtr.Zero, so a failed close keeps the old handle in place.
                if (HID_Basic.CloseDevice(Devices_Array[deviceNumber]) == 1)
                {
                    Devices_Array[deviceNumber] = IntPtr.Zero;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 偵測裝置編號
        /// </summary>
        /// <returns>裝置個數</returns>
        public static int IsDeviceConnect()
        {
            // Counts matching devices of both PIDs without opening them or touching any instance
            // field, so it can run before Init.
            int Count = 0;
            Count = HID_Basic.IsDeviceConnect_Number(VID_PELRAVEL, PID_MPG27, 0, 0);
            Count += HID_Basic.IsDeviceConnect_Number(VID_PELRAVEL, PID_MPG34, 0, 0);
            return Count;
        }

        /// <summary>
        /// 以WMI偵測裝置
        /// </summary>
        /// <returns>找到裝置回傳true</returns>
        public static bool CheckMPGByWMI()
        {
            ManagementObjectSearcher searcher;
            System.Management.ManagementObjectCollection Collection;
            // Queries WMI for any Plug and Play entity whose Caption contains "MPG". The match
            // goes by caption text alone, not by VID_PELRAVEL or the PIDs.
            searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE Caption LIKE '%MPG%'");
            Collection = searcher.Get();
            // True when at least one entity matched, even if no HID handle could be opened for it.
            return (Collection.Count > 0);
        }

        /// <summary>
        /// 設定群組顏色,效果為呼吸,成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="speed">速度:0=慢,1=中,2=快</param>
        /// <param name="groupNumber">群組編號:0~6,7=所有群組</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Style_Breathe(byte R, byte G, byte B, byte speed, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            // Base period per speed, indexed by speed 0, 1 and 2. It sets both the colour steps
            // and the timing bytes below, and smaller values give smaller timing values.
            int[] Speed = new int[3] { 358, 204, 110 };

            int Result = 1;
            bool ResultAll = true;
            // Fan-out path. ResultAll starts as DeviceCount > 0, so with no counted devices the
            // call returns false without sending anything.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_Breathe(R, G, B, speed, groupNumber, show, i);
                }
                return ResultAll;
            }
            // Both buffers are cleared before validation, so even a refused call leaves them
            // zeroed.
            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);
            // speed indexes the three-entry Speed array, so values above 2 are refused before any
            // report is sent. A byte is never below 0.
            if (speed < 0 || speed > 2)
            {
                return false;
            }
            if (groupNumber < 0 || groupNumber > 7)
            {
                return false;
            }
            // Group 7 recurses through groups 0 to 6. The first six get show false and group 6
            // gets true, so a single commit follows all seven effect reports.
            if (groupNumber == 7)
            {
                ResultAll &= Style_Breathe(R, G, B, speed, 0, false, deviceNumber);
                ResultAll &= Style_Breathe(R, G, B, speed, 1, false, deviceNumber);
                ResultAll &= Style_Breathe(R, G, B, speed, 2, false, deviceNumber);
                ResultAll &= Style_Breathe(R, G, B, speed, 3, false, deviceNumber);
                ResultAll &= Style_Breathe(R, G, B, speed, 4, false, deviceNumber);
                ResultAll &= Style_Breathe(R, G, B, speed, 5, false, deviceNumber);
                ResultAll &= Style_Breathe(R, G, B, speed, 6, true, deviceNumber);
                return ResultAll;
            }

            // Tags this group's LEDs with a 0x0E report built in the shared Data buffer. Data is
            // cleared again right after so none of those bytes leak into the effect report.
            Result &= Set_GroupNumber(groupNumber, deviceNumber);
            Array.Clear(Data, 0, 525);
            Data[1] = 0x0B;                       //Set effect
            Data[3] = groupNumber;                      //Group number(0~6,7=all)
            // Colour1 is each channel divided by Speed / 16 with integer division: at speed 0, 358
            // / 16 = 22, so R = 255 gives 11; at speed 1, 204 / 16 = 12, so R = 200 gives 16.
            Data[5] = (byte)(R / ((int)Speed[speed] / 16));                    //Color1, from start to middle
            Data[6] = (byte)(G / ((int)Speed[speed] / 16));
            Data[7] = (byte)(B / ((int)Speed[speed] / 16));
            // Half the period, stored as a 16-bit little-endian value in bytes 9 and 10: 358 / 2 =
            // 179 gives 179 and 0.
            Data[9] = (byte)((int)Speed[speed] / 2 & 0xFF);       //The time to finish changing to color1
            Data[10] = (byte)((int)Speed[speed] / 2 >> 8);
            Data[11] = 0x01;                            //id
            // Colour2 is the complement of colour1: R = 255 at speed 0 gives 255 - 11 = 244. The
            // divided value is at most 42 (255 / 6 at speed 2), so the subtraction never goes
            // below 0.
            Data[13] = (byte)(255 - R / ((int)Speed[speed] / 16)); //Color2, from middle to end
            Data[14] = (byte)(255 - G / ((int)Speed[speed] / 16));
            Data[15] = (byte)(255 - B / ((int)Speed[speed] / 16));
            Data[17] = (byte)((int)Speed[speed] / 2 & 0xFF);      //The time to finish changing from color1 to color2
            Data[18] = (byte)((int)Speed[speed] / 2 >> 8);
            Data[139] = 255;
            Data[151] = 0x02;                     //This patten is Start mode
            // The full period goes low byte then high byte: 358 gives 102 in byte 153 and 1 in
            // byte 154, and 110 gives 110 and 0.
            Data[153] = (byte)((int)Speed[speed] & 0xFF);           //Commit.........
            Data[154] = (byte)((int)Speed[speed] >> 8);

            // HID_Basic returns an int that is ANDed into Result; the method returns true only if
            // Result is still 1 after every call, including the earlier Set_GroupNumber result.
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            // Waits 10 ms after the feature report before the commit write to the same handle.
            Thread.Sleep(10);
            // With show false, as in the inner calls made for group 7, the effect report is sent
            // but no 0x0D commit is written.
            if (show)
            {
                Data2[1] = 0x0D;                  //Command number
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);        //Issue commit
            }

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary> 
        /// 設定群組顏色,效果為閃爍,成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="speed">速度:0=慢,1=中,2=快</param>
        /// <param name="groupNumber">群組編號:0~6,7=所有群組</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Style_Flashing(byte R, byte G, byte B, byte speed, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            // Per-speed values for the cycle time. Unlike Style_Breathe, the colours here do not
            // depend on speed.
            int[] Speed = new int[3] { 224, 128, 64 };
            int Result = 1;
            bool ResultAll = true;
            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_Flashing(R, G, B, speed, groupNumber, show, i);
                }
                return ResultAll;
            }
            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);

            if (speed < 0 || speed > 2)
            {
                return false;
            }
            if (groupNumber < 0 || groupNumber > 7)
            {
                return false;
            }
            // Group 7 recurses with show true only on group 6, so one commit covers all seven
            // groups.
            if (groupNumber == 7)
            {
                ResultAll &= Style_Flashing(R, G, B, speed, 0, false, deviceNumber);
                ResultAll &= Style_Flashing(R, G, B, speed, 1, false, deviceNumber);
                ResultAll &= Style_Flashing(R, G, B, speed, 2, false, deviceNumber);
                ResultAll &= Style_Flashing(R, G, B, speed, 3, false, deviceNumber);
                ResultAll &= Style_Flashing(R, G, B, speed, 4, false, deviceNumber);
                ResultAll &= Style_Flashing(R, G, B, speed, 5, false, deviceNumber);
                ResultAll &= Style_Flashing(R, G, B, speed, 6, true, deviceNumber);
                return ResultAll;
            }

            // Data is cleared after tagging so the 0x0E bytes do not remain in the effect report.
            Result &= Set_GroupNumber(groupNumber, deviceNumber);
            Array.Clear(Data, 0, 525);
            Data[1] = 0x0B;                       //Set effect
            Data[3] = groupNumber;                      //Group number(0~6,7=all)

            //Control color from startpoint to the point which through middlepoint
            Data[4] = 0;
            // Colour1 is each channel halved, so R = 255 gives 127, and colour2 below is 255 - 127
            // = 128. Both steps carry a fixed 16 in their low timing byte, whatever the speed.
            Data[5] = (byte)(R / 2);
            Data[6] = (byte)(G / 2);
            Data[7] = (byte)(B / 2);
            Data[8] = 0;
            Data[9] = 16;
            Data[10] = 0;

            Data[11] = 0x01;                          //id

            //Control color from middlepoint to endpoint
            Data[12] = 0;
            Data[13] = (byte)(255 - R / 2);
            Data[14] = (byte)(255 - G / 2);
            Data[15] = (byte)(255 - B / 2);
            Data[16] = 0;
            Data[17] = 16;
            Data[18] = 0;

            Data[19] = 0x02;                            //id

            //set the time of switching on or off
            Data[20] = 0;
            Data[21] = 0;
            Data[22] = 0;
            Data[23] = 0;
            Data[24] = 0;

            // Cycle time is the speed value minus 32, low byte then high byte: 224 gives 192, 128
            // gives 96 and 64 gives 32, each with high byte 0.
            Data[25] = (byte)((int)Speed[speed] - 32 & 0xFF);       //cycle time
            Data[26] = (byte)((int)Speed[speed] - 32 >> 8);

            Data[139] = 255;
            // Byte 151 is 0x03 here. Style_Breathe writes 0x02, Style_DoubleFlashing 0x05 and the
            // two rainbow effects 0x06.
            Data[151] = 0x03;                     //This patten is Start mode
            // The uncut speed value goes to bytes 153 and 154: 224 gives 224 and 0.
            Data[153] = (byte)((int)Speed[speed] & 0xFF);           //Commit.........
            Data[154] = (byte)((int)Speed[speed] >> 8);

            // Same send, wait, then optional commit sequence as Style_Breathe.
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);
            if (show)
            {
                Data2[1] = 0x0D;
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);
            }

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 設定群組顏色,效果為雙閃爍,成功回傳true
        /// </summary>
        /// <param name="R"></param>
        /// <param name="G"></param>
        /// <param name="B"></param>
        /// <param name="speed"></param>
        /// <param name="groupNumber"></param>
        /// <param name="show"></param>
        /// <param name="deviceNumber"></param>
        /// <returns></returns>
        public bool Style_DoubleFlashing(byte R, byte G, byte B, byte speed, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            // Per-speed values; the cycle stored in bytes 41 and 42 is each value minus 64.
            int[] Speed = new int[3] { 240, 160, 96 };
            int Result = 1;
            bool ResultAll = true;
            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_DoubleFlashing(R, G, B, speed, groupNumber, show, i);
                }
                return ResultAll;
            }
            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);

            if (speed < 0 || speed > 2)
            {
                return false;
            }
            if (groupNumber < 0 || groupNumber > 7)
            {
                return false;
            }
            // Group 7 recurses with show true only on group 6, so the device gets one commit.
            if (groupNumber == 7)
            {
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 0, false, deviceNumber);
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 1, false, deviceNumber);
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 2, false, deviceNumber);
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 3, false, deviceNumber);
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 4, false, deviceNumber);
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 5, false, deviceNumber);
                ResultAll &= Style_DoubleFlashing(R, G, B, speed, 6, true, deviceNumber);
                return ResultAll;
            }

            // Tagging uses Data, so the clear that follows must stay after this call.
            Result &= Set_GroupNumber(groupNumber, deviceNumber);
            Array.Clear(Data, 0, 525);

            Data[1] = 0x0B;                       //Set effect
            Data[3] = groupNumber;                      //Group number(0~6,7=all)

            //Control color from startpoint to the point which through middlepoint
            Data[4] = 0;
            // Two colour1 and colour2 pairs with ids 1 to 4 are written 8 bytes apart. The halved
            // colour and its complement therefore appear twice per cycle, where Style_Flashing
            // writes them once.
            Data[5] = (byte)(R / 2);
            Data[6] = (byte)(G / 2);
            Data[7] = (byte)(B / 2);
            Data[8] = 0;
            Data[9] = 16;
            Data[10] = 0;

            Data[11] = 0x01;                          //id

            //Control color from middlepoint to endpoint
            Data[12] = 0;
            Data[13] = (byte)(255 - R / 2);
            Data[14] = (byte)(255 - G / 2);
            Data[15] = (byte)(255 - B / 2);
            Data[16] = 0;
            Data[17] = 16;
            Data[18] = 0;

            Data[19] = 0x02;                            //id

            //Control color from startpoint to the point which through middlepoint
            Data[20] = 0;
            // The second pair repeats the first pair's values under ids 3 and 4: R = 200 gives 100
            // here and 155 in its complement.
            Data[21] = (byte)(R / 2);
            Data[22] = (byte)(G / 2);
            Data[23] = (byte)(B / 2);
            Data[24] = 0;
            Data[25] = 16;
            Data[26] = 0;

            Data[27] = 0x03;                            //id

            //Control color from middlepoint to endpoint
            Data[28] = 0;
            Data[29] = (byte)(255 - R / 2);
            Data[30] = (byte)(255 - G / 2);
            Data[31] = (byte)(255 - B / 2);
            Data[32] = 0;
            Data[33] = 16;
            Data[34] = 0;

            Data[35] = 0x04;                            //id

            //set the time of switching on or off
            Data[36] = 0;
            Data[37] = 0;
            Data[38] = 0;
            Data[39] = 0;
            Data[40] = 0;

            // 240 - 64 = 176, 160 - 64 = 96 and 96 - 64 = 32; all fit in the low byte, so byte 42
            // stays 0.
            Data[41] = (byte)((int)Speed[speed] - 64 & 0xFF);       //cycle time
            Data[42] = (byte)((int)Speed[speed] - 64 >> 8);

            Data[139] = 255;
            Data[151] = 0x05;                     //This patten is Start mode
            // The uncut value still goes to bytes 153 and 154: 240 gives 240 and 0.
            Data[153] = (byte)((int)Speed[speed] & 0xFF);           //Commit.........
            Data[154] = (byte)((int)Speed[speed] >> 8);

            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);
            if (show)
            {
                Data2[1] = 0x0D;
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);
            }

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 設定群組顏色,效果為流星,成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="speed">速度:0=慢,1=中,2=快</param>
        /// <param name="direction">方向:0=正向,1=反向</param>
        /// <param name="groupNumber">群組編號:0~6,7=所有群組</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Style_Meteor(byte R, byte G, byte B, byte speed, byte direction = 1, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            // Same speed table as Style_Flashing. Bytes 4 to 26, 139, 151 and 153 to 154 come out
            // identical to that method; Meteor adds bytes 145, 149 and 155.
            int[] Speed = new int[3] { 224, 128, 64 };
            int Result = 1;
            bool ResultAll = true;
            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_Meteor(R, G, B, speed, direction, groupNumber, show, i);
                }
                return ResultAll;
            }
            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);

            if (speed < 0 || speed > 2)
            {
                return false;
            }
            if (groupNumber < 0 || groupNumber > 7)
            {
                return false;
            }
            // direction is passed unchanged to every group when recursing for group 7.
            if (groupNumber == 7)
            {
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 0, false, deviceNumber);
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 1, false, deviceNumber);
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 2, false, deviceNumber);
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 3, false, deviceNumber);
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 4, false, deviceNumber);
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 5, false, deviceNumber);
                ResultAll &= Style_Meteor(R, G, B, speed, direction, 6, true, deviceNumber);
                return ResultAll;
            }

            Result &= Set_GroupNumber(groupNumber, deviceNumber);
            Array.Clear(Data, 0, 525);
            Data[1] = 0x0B;                       //Set effect
            Data[3] = groupNumber;                      //Group number(0~6,7=all)

            //Control color from startpoint to the point which through middlepoint
            Data[4] = 0;
            Data[5] = (byte)(R / 2);
            Data[6] = (byte)(G / 2);
            Data[7] = (byte)(B / 2);
            Data[8] = 0;
            Data[9] = 16;
            Data[10] = 0;

            Data[11] = 0x01;                          //id

            //Control color from middlepoint to endpoint
            Data[12] = 0;
            Data[13] = (byte)(255 - R / 2);
            Data[14] = (byte)(255 - G / 2);
            Data[15] = (byte)(255 - B / 2);
            Data[16] = 0;
            Data[17] = 16;
            Data[18] = 0;

            Data[19] = 0x02;                            //id

            //set the time of switching Off or On
            Data[20] = 0;
            Data[21] = 0;
            Data[22] = 0;
            Data[23] = 0;
            Data[24] = 0;

            // Cycle time is speed minus 32 as in Style_Flashing: 128 gives 96.
            Data[25] = (byte)((int)Speed[speed] - 32 & 0xFF);       //cycle time
            Data[26] = (byte)((int)Speed[speed] - 32 >> 8);

            Data[139] = 255;
            Data[145] = 0x01;
            Data[149] = 0x80;
            Data[151] = 0x03;                     //This patten is Start mode
            Data[153] = (byte)((int)Speed[speed] & 0xFF);           //Commit.........
            Data[154] = (byte)((int)Speed[speed] >> 8);

            // direction maps to byte 155: 0 writes 0x00, and any other value, including the
            // default 1, writes 0x01.
            switch (direction)
            {
                case 0:                                     //P to Q
                    Data[155] = 0x00;
                    break;

                case 1:                                     //Q to P
                    Data[155] = 0x01;
                    break;

                default:                                    //Q to P
                    Data[155] = 0x01;
                    break;
            }
            // Same send, wait, then optional commit sequence as the other effects.
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);
            if (show)
            {
                Data2[1] = 0x0D;
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);
            }
            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 設定群組血量
        /// </summary>
        /// <param name="R"></param>
        /// <param name="G"></param>
        /// <param name="B"></param>
        /// <param name="HPPercent"></param>
        /// <param name="groupNumber"></param>
        /// <param name="deviceNumber"></param>
        /// <returns></returns>
        public bool Style_HPBar(byte R, byte G, byte B, byte HPPercent, byte groupNumber = 7, int deviceNumber = 255)
        {
            // Lights a leading share of one group's LEDs in the given colour and turns the rest
            // off, then always commits. There is no show parameter and no speed, and Data is not
            // cleared.
            int Result = 1;
            bool ResultAll = true;
            int index;
            byte on_led_num = 0;
            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, groupNumber, i);
                }
                return ResultAll;
            }

            // Only byte 1, the LED count in byte 3 and the fields of each LED record are
            // overwritten here.
            Data[1] = 0x0E;

            // groupNumber picks the LED range. Values above 7 match no case, so no feature report
            // is sent and only the commit below runs.
            switch (groupNumber)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    // Groups 0 to 4 each own eight consecutive LEDs starting at 8 * groupNumber,
                    // so group 3 covers LEDs 24 to 31.
                    index = 8 * (int)groupNumber;
                    // Lit count is 8 * HPPercent / 100, truncated: 50 gives 4, 99 gives 7.92 and
                    // so 7, and 100 gives 8. Any value of 100 or more lights all eight, because
                    // the loop stops at eight anyway.
                    on_led_num = (byte)((float)8 * ((float)HPPercent / (float)100));
                    Data[3] = 0x08;                           //how much LEDs to config     
                    // Each LED takes a 12-byte record starting at byte 5: RGB at offsets 5 to 7,
                    // group at 13, 0x01 at 14 and the LED index at 16. LEDs at or past on_led_num
                    // get black.
                    for (int i = 0; i < Data[3]; i++)
                    {
                        if (i < on_led_num)
                        {
                            Data[5 + 12 * i] = (byte)R;             //RGB
                            Data[6 + 12 * i] = (byte)G;             //RGB
                            Data[7 + 12 * i] = (byte)B;             //RGB
                        }
                        else
                        {
                            Data[5 + 12 * i] = 0;             //RGB
                            Data[6 + 12 * i] = 0;             //RGB
                            Data[7 + 12 * i] = 0;             //RGB
                        }
                        Data[13 + 12 * i] = groupNumber;            //Group(one LED each time)
                        Data[14 + 12 * i] = 0x01;
                        Data[16 + 12 * i] = (byte)index++;
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                case 5:
                    // Group 5 has 23 LEDs, so 50 percent lights 11 (23 * 0.5 = 11.5, truncated).
                    // Their indices come from Group6_Offset, 40 to 62.
                    on_led_num = (byte)((float)23 * ((float)HPPercent / (float)100));
                    Data[3] = 0x17;                           //how much LEDs to config     
                    for (int i = 0; i < Data[3]; i++)
                    {
                        if (i < on_led_num)
                        {
                            Data[5 + 12 * i] = (byte)R;             //RGB
                            Data[6 + 12 * i] = (byte)G;             //RGB
                            Data[7 + 12 * i] = (byte)B;             //RGB
                        }
                        else
                        {
                            Data[5 + 12 * i] = 0;             //RGB
                            Data[6 + 12 * i] = 0;             //RGB
                            Data[7 + 12 * i] = 0;             //RGB
                        }
                        Data[13 + 12 * i] = groupNumber;            //Group(one LED each time)
                        Data[14 + 12 * i] = 0x01;
                        Data[16 + 12 * i] = Group6_Offset[i];             //Which LED
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                case 6:
                    // Group 6 has 40 LEDs numbered 63 to 102, so 50 percent lights 20 of them. The
                    // last record ends at byte 16 + 12 * 39 = 484, inside the 525-byte buffer.
                    on_led_num = (byte)((float)40 * ((float)HPPercent / (float)100));
                    Data[3] = 0x28;                           //how much LEDs to config     
                    for (int i = 0; i < Data[3]; i++)
                    {
                        if (i < on_led_num)
                        {
                            Data[5 + 12 * i] = (byte)R;             //RGB
                            Data[6 + 12 * i] = (byte)G;             //RGB
                            Data[7 + 12 * i] = (byte)B;             //RGB
                        }
                        else
                        {
                            Data[5 + 12 * i] = 0;             //RGB
                            Data[6 + 12 * i] = 0;             //RGB
                            Data[7 + 12 * i] = 0;             //RGB
                        }
                        Data[13 + 12 * i] = groupNumber;            //Group(one LED each time)
                        Data[14 + 12 * i] = 0x01;
                        Data[16 + 12 * i] = (byte)(63 + i);             //Which LED
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                // Group 7 calls groups 0 to 6 in turn; each of those calls writes its own commit,
                // giving seven commits per device.
                case 7:
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 0, deviceNumber);
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 1, deviceNumber);
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 2, deviceNumber);
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 3, deviceNumber);
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 4, deviceNumber);
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 5, deviceNumber);
                    ResultAll &= Style_HPBar(R, G, B, HPPercent, 6, deviceNumber);
                    if (ResultAll)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }

            // A single group is always committed. Data2 is not cleared here, but the only two
            // bytes it ever carries are set right here.
            Data2[1] = 0x0D;
            Data2[3] = 0x02;
            Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);
            if (Result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 設定群組顏色,效果為彩虹電子波,成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="speed">速度:0=慢,1=中,2=快</param>
        /// <param name="direction">方向:0=正向,1=反向</param>
        /// <param name="groupNumber">群組編號:0~6,7=所有群組</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Style_RainbowWave(byte R, byte G, byte B, byte speed, byte direction = 1, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            // Per-speed period. It drives both the colour step value and the step time below.
            int[] Speed = new int[3] { 576, 384, 192 };
            int Result = 1;
            bool ResultAll = true;
            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_RainbowWave(R, G, B, speed, direction, groupNumber, show, i);
                }
                return ResultAll;
            }
            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);

            if (speed < 0 || speed > 2)
            {
                return false;
            }
            if (groupNumber < 0 || groupNumber > 7)
            {
                return false;
            }
            if (groupNumber == 7)
            {
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 0, false, deviceNumber);
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 1, false, deviceNumber);
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 2, false, deviceNumber);
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 3, false, deviceNumber);
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 4, false, deviceNumber);
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 5, false, deviceNumber);
                ResultAll &= Style_RainbowWave(R, G, B, speed, direction, 6, true, deviceNumber);
                return ResultAll;
            }

            // Tags this group's LEDs before the effect report; the clear that follows removes the
            // 0x0E bytes from Data.
            Result &= Set_GroupNumber(groupNumber, deviceNumber);
            Array.Clear(Data, 0, 525);
            Data[1] = 0x0B;                       //Set effect
            Data[3] = groupNumber;                      //Group number(0~6,7=all)

            Data[4] = 0;
            Data[5] = 0; //R
            // Step value is 255 / (Speed / 16 / 5) with integer division: speed 0 gives 576 / 16 /
            // 5 = 7 and 255 / 7 = 36; speed 2 gives 192 / 16 / 5 = 2 and 127.
            Data[6] = (byte)(255 / ((int)Speed[speed] / 16 / 5)); //G
            Data[7] = 0;                                          //B
            Data[8] = 0;
            // Each step time is a sixth of the period, low byte then high byte: 576 / 6 = 96, 384
            // / 6 = 64 and 192 / 6 = 32, all with high byte 0.
            Data[9] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[10] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[11] = 0x01;                          //id

            Data[12] = 0;
            // Complement of the step value: 255 - 36 = 219 at speed 0, and 255 - 127 = 128 at
            // speed 2.
            Data[13] = (byte)(255 - 255 / ((int)Speed[speed] / 16 / 5)); //R
            Data[14] = 0;                                                //G
            Data[15] = 0;                                                //B
            Data[16] = 0;
            Data[17] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[18] = (byte)((int)Speed[speed] / 6 >> 8);

            // Six steps, separated by ids 1 to 5 at bytes 11, 19, 27, 35 and 43, alternate the
            // step value and its complement across the G, R and B slots. The R, G and B parameters
            // are never read.
            Data[19] = 0x02;

            Data[20] = 0;
            Data[21] = 0;
            Data[22] = 0;
            Data[23] = (byte)(255 / ((int)Speed[speed] / 16 / 5)); //G
            Data[24] = 0;
            Data[25] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[26] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[27] = 0x03;

            Data[28] = 0;
            Data[29] = 0;
            Data[30] = (byte)(255 - 255 / ((int)Speed[speed] / 16 / 5)); //B
            Data[31] = 0;
            Data[32] = 0;
            Data[33] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[34] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[35] = 0x04;

            Data[36] = 0;
            Data[37] = (byte)(255 / ((int)Speed[speed] / 16 / 5)); //G
            Data[38] = 0;
            Data[39] = 0;
            Data[40] = 0;
            Data[41] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[42] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[43] = 0x05;
            Data[44] = 0;
            Data[45] = 0;
            Data[46] = 0;
            Data[47] = (byte)(255 - 255 / ((int)Speed[speed] / 16 / 5)); //B
            Data[48] = 0;
            Data[49] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[50] = (byte)((int)Speed[speed] / 6 >> 8);

            // direction maps to byte 155 as in Style_Meteor: 0 writes 0x00, and every other value
            // writes 0x01.
            switch (direction)
            {
                case 0:                                     //0 -> 1 -> 2 -> 3 -> 4 -> 5
                    Data[155] = 0x00;
                    break;

                case 1:                                     //0 -> 5 -> 4 -> 3 -> 2 -> 1
                    Data[155] = 0x01;
                    break;

                default:                                    //0 -> 5 -> 4 -> 3 -> 2 -> 1
                    Data[155] = 0x01;
                    break;
            }

            Data[133] = 15;                     //Ending position      0~15
            Data[134] = 15;                     //Starting position    0~15

            Data[139] = 255;                    //Brightness of Rainbow wave
            Data[145] = 0x01;

            Data[151] = 0x06;

            // Byte 149 takes the period cast to a byte, so only its low 8 bits remain: 576 gives
            // 64, 384 gives 128 and 192 gives 192.
            Data[149] = (byte)((int)Speed[speed]);
            // The full period goes into bytes 153 and 154: 576 gives 64 and 2.
            Data[153] = (byte)((int)Speed[speed] & 0xFF);
            Data[154] = (byte)((int)Speed[speed] >> 8);

            // Same send, wait, then optional commit sequence as the other effects.
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);
            if (show)
            {
                Data2[1] = 0x0D;
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);
            }

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 設定群組顏色,效果為彩虹,成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="speed">速度:0=慢,1=中,2=快</param>
        /// <param name="groupNumber">群組編號:0~6,7=所有群組</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Style_Rainbow(byte R, byte G, byte B, byte speed, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            // Longest periods of any effect. With the same formulas as Style_RainbowWave, speed 0
            // gives 1792 / 16 / 5 = 22, 255 / 22 = 11 and complement 244, with step time 1792 / 6
            // = 298 stored as 42 and 1.
            int[] Speed = new int[3] { 1792, 896, 448 };
            int Result = 1;
            bool ResultAll = true;
            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Style_Rainbow(R, G, B, speed, groupNumber, show, i);
                }
                return ResultAll;
            }
            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);
            if (speed < 0 || speed > 2)
            {
                return false;
            }
            if (groupNumber < 0 || groupNumber > 7)
            {
                return false;
            }

            // Here the tagging comes before the group-7 check, so for group 7 all seven groups are
            // tagged once, and each recursive call below tags its own group again.
            Result &= Set_GroupNumber(groupNumber, deviceNumber);        //No need.But just keep.
            if (groupNumber == 7)
            {
                ResultAll &= Style_Rainbow(R, G, B, speed, 0, false, deviceNumber);
                ResultAll &= Style_Rainbow(R, G, B, speed, 1, false, deviceNumber);
                ResultAll &= Style_Rainbow(R, G, B, speed, 2, false, deviceNumber);
                ResultAll &= Style_Rainbow(R, G, B, speed, 3, false, deviceNumber);
                ResultAll &= Style_Rainbow(R, G, B, speed, 4, false, deviceNumber);
                ResultAll &= Style_Rainbow(R, G, B, speed, 5, false, deviceNumber);
                ResultAll &= Style_Rainbow(R, G, B, speed, 6, true, deviceNumber);
                return ResultAll;
            }

            // Clears the 0x0E bytes left by Set_GroupNumber before the effect report is built.
            Array.Clear(Data, 0, 525);
            Data[1] = 0x0B;                       //Set effect
            Data[3] = groupNumber;                      //Group number(0~6)

            Data[4] = 0;
            Data[5] = 0; //R
            Data[6] = (byte)(255 / ((int)Speed[speed] / 16 / 5)); //G
            Data[7] = 0;                                          //B
            Data[8] = 0;
            Data[9] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[10] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[11] = 0x01;                          //id

            Data[12] = 0;
            Data[13] = (byte)(255 - 255 / ((int)Speed[speed] / 16 / 5)); //R
            Data[14] = 0;                                                //G
            Data[15] = 0;                                                //B
            Data[16] = 0;
            Data[17] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[18] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[19] = 0x02;

            Data[20] = 0;
            Data[21] = 0;
            Data[22] = 0;
            Data[23] = (byte)(255 / ((int)Speed[speed] / 16 / 5)); //G
            Data[24] = 0;
            Data[25] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[26] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[27] = 0x03;

            Data[28] = 0;
            Data[29] = 0;
            Data[30] = (byte)(255 - 255 / ((int)Speed[speed] / 16 / 5)); //B
            Data[31] = 0;
            Data[32] = 0;
            Data[33] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[34] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[35] = 0x04;

            Data[36] = 0;
            Data[37] = (byte)(255 / ((int)Speed[speed] / 16 / 5)); //G
            Data[38] = 0;
            Data[39] = 0;
            Data[40] = 0;
            Data[41] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[42] = (byte)((int)Speed[speed] / 6 >> 8);

            Data[43] = 0x05;
            Data[44] = 0;
            Data[45] = 0;
            Data[46] = 0;
            Data[47] = (byte)(255 - 255 / ((int)Speed[speed] / 16 / 5)); //B
            Data[48] = 0;
            Data[49] = (byte)((int)Speed[speed] / 6 & 0xFF);
            Data[50] = (byte)((int)Speed[speed] / 6 >> 8);


            Data[133] = 15;                     //Ending position      0~15
            Data[134] = 15;                     //Starting position    0~15

            Data[139] = 255;                    //Brightness of Rainbow wave
            Data[145] = 0x00;                    //horizontal = 0, vertical = 1
            Data[149] = 0x00;
            // The enum's Rainbow member is 6, the same byte 151 value Style_RainbowWave writes as
            // 0x06. The two reports differ in bytes 145, 149 and 155, which are all 0 here, and
            // direction is fixed rather than taken from a parameter.
            Data[151] = (byte)style.Rainbow;
            // 1792 is 0x700, so byte 153 gets 0 and byte 154 gets 7; 448 gives 192 and 1.
            Data[153] = (byte)((int)Speed[speed] & 0xFF);
            Data[154] = (byte)((int)Speed[speed] >> 8);
            Data[155] = 0x00;                   //0->1->2->3->4->5

            // Same send, wait, then optional commit sequence as the other effects.
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);
            if (show)
            {
                Data2[1] = 0x0D;
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);
            }

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 設定波浪效果.成功回傳true
        /// </summary>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Style_Wave(int deviceNumber = 255)
        {
            bool ResultAll = true;
            int Result;
            byte i;

            // Same fan-out as the other effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int d = 0; d < DeviceCount; d++)
                {
                    ResultAll &= Style_Wave(d);
                }
                return ResultAll;
            }
            Result = 1;

            Array.Clear(Data, 0, 525);
            Array.Clear(Data2, 0, 65);

            // The effect report is built from fixed constants, not from parameters. Byte 3 is left
            // 0, the position that holds the group number in the other effects.
            Data[1] = 0x0B;                       //Set effect
            Data[6] = 0x7B;
            Data[9] = 0x21;
            Data[11] = 0x01;

            Data[13] = 0x85;
            Data[17] = 0x21;
            Data[19] = 0x02;

            Data[23] = 0x7B;
            Data[25] = 0x21;
            Data[27] = 0x03;

            Data[30] = 0x85;
            Data[33] = 0x21;
            Data[35] = 0x04;                           //id

            Data[37] = 0x7B;
            Data[41] = 0x21;
            Data[43] = 0x05;

            Data[47] = 0x85;
            Data[49] = 0x21;


            Data[133] = 0xF0;
            Data[134] = 0x0F;
            Data[139] = 0xFF;
            Data[145] = 0x01;         //horizontal = 0(+1->right, -1->left), vertical = 1(+1->down, -1->up)
            Data[149] = 108;          //Brightness of Rainbow wave
            Data[151] = 0x06;
            Data[153] = 198;            //Every LED finish changing until time out
            Data[155] = 0x01;

            // The effect is sent and committed before the LED records are rewritten.
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);

            Data2[1] = 0x0D;      //Command number
            Data2[3] = 0x02;      //Command size
            Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);         //Issue request

            //Set ARGB start color
            //----------------------------
            i = 0;
            // Only the first 65 bytes are cleared. The loops below set only the group, flag and
            // index bytes of each record and do not write colour bytes 5 to 7.
            Array.Clear(Data, 0, 65);

            Data[1] = 0x0E;
            Data[3] = 0x08;                       //8 LEDs

            // Five reports of eight LEDs cover LEDs 0 to 39, with i counting on across reports, so
            // the first report holds 0 to 7 and the fifth 32 to 39. Each record gets group byte 0
            // and flag byte 0x00, the same flag Set_GroupNumber writes.
            for (int j = 0; j < 5; j++)
            {
                for (int k = 0; k < 8; k++)
                {
                    Data[13 + 12 * k] = 0x00;
                    Data[14 + 12 * k] = 0x00;
                    Data[16 + 12 * k] = i++;
                }
                Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                Thread.Sleep(10);
            }


            // Same record layout for the 23 LEDs listed in Group6_Offset, 40 to 62.
            Data[3] = 0x17;                       //23 LEDs

            for (int j = 0; j < 23; j++)
            {
                Data[13 + 12 * j] = 0x00;
                Data[14 + 12 * j] = 0x00;
                Data[16 + 12 * j] = (byte)Group6_Offset[j];
            }
                
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);

            // Then the 40 LEDs 63 to 102, so across the seven reports each of the 103 LEDs gets
            // group byte 0.
            Data[3] = 0x28;                       //40 LEDs

            for (int j = 0; j < 40; j++)
            {
                Data[13 + 12 * j] = 0x00;
                Data[14 + 12 * j] = 0x00;
                Data[16 + 12 * j] = (byte)(63 + j);
            }
            Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
            Thread.Sleep(10);

            // Second commit, after the LED records. Result covers both commits and all seven
            // feature reports sent by this method.
            Data2[1] = 0x0D;      //Command number
            Data2[3] = 0x02;      //Command size
            Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);        //Issue commit
            //----------------------------
            //Set ARGB start color end

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 設定全部群組顏色.成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Set_Color_All(byte R, byte G, byte B, bool show = true, int deviceNumber = 255)
        {
            // Group 7 means every group, so this runs Set_Color for groups 0 to 6 and applies show
            // only to the last one.
            return Set_Color(R, G, B, 7, show, deviceNumber);
        }

        /// <summary>
        /// 設定群組顏色,成功回傳true
        /// </summary>
        /// <param name="R">r值</param>
        /// <param name="G">g值</param>
        /// <param name="B">b值</param>
        /// <param name="groupNumber">群組編號:0~6,7=所有群組</param>
        /// <param name="show">顯示</param>
        /// <param name="deviceNumber">裝置編號,255=所有裝置</param>
        /// <returns></returns>
        public bool Set_Color(byte R, byte G, byte B, byte groupNumber = 7, bool show = true, int deviceNumber = 255)
        {
            int Result = 1;
            bool ResultAll = true;
            int index;

            // Same fan-out as the effects: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Set_Color(R, G, B, groupNumber, show, i);
                }
                return ResultAll;
            }
            // Data is not cleared first; each case overwrites byte 3 and the record bytes for its
            // own LED count.
            Data[1] = 0x0E;

            switch (groupNumber)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    // Same LED layout as Style_HPBar and Set_GroupNumber: groups 0 to 4 start at 8
                    // * groupNumber, group 2 covering LEDs 16 to 23; group 5 uses Group6_Offset
                    // and group 6 uses 63 + i.
                    index = 8 * (int)groupNumber;
                    Data[3] = 0x08;                           //how much LEDs to config     
                    for (int i = 0; i < 8; i++)
                    {
                        Data[5 + 12 * i] = (byte)R;                 //Define colors
                        Data[6 + 12 * i] = (byte)G;                   //Define colors
                        Data[7 + 12 * i] = (byte)B;               //Define colors
                        Data[13 + 12 * i] = groupNumber;            //group(1 LED each time)
                        // Record byte 14 is 0x01 here and in Style_HPBar, while Set_GroupNumber
                        // and Style_Wave write 0x00 there.
                        Data[14 + 12 * i] = 0x01;
                        Data[16 + 12 * i] = (byte)index++;
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                case 5:
                    Data[3] = 0x17;                           //how much LEDs to config     
                    for (int i = 0; i < 23; i++)
                    {
                        Data[5 + 12 * i] = (byte)R;                 //Define colors
                        Data[6 + 12 * i] = (byte)G;                   //Define colors
                        Data[7 + 12 * i] = (byte)B;               //Define colors
                        Data[13 + 12 * i] = groupNumber;            //group(1 LED each time)
                        Data[14 + 12 * i] = 0x01;
                        Data[16 + 12 * i] = Group6_Offset[i];
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                case 6:
                    Data[3] = 0x28;                           //how much LEDs to config     
                    for (int i = 0; i < 40; i++)
                    {
                        Data[5 + 12 * i] = (byte)R;                 //Define colors
                        Data[6 + 12 * i] = (byte)G;                   //Define colors
                        Data[7 + 12 * i] = (byte)B;               //Define colors
                        Data[13 + 12 * i] = groupNumber;            //group(1 LED each time)
                        Data[14 + 12 * i] = 0x01;
                        Data[16 + 12 * i] = (byte)(63 + i);
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                // Group 7 passes show only to group 6, so at most one commit is written, and with
                // show false none is.
                case 7:
                    ResultAll &= Set_Color(R, G, B, 0, false, deviceNumber);
                    ResultAll &= Set_Color(R, G, B, 1, false, deviceNumber);
                    ResultAll &= Set_Color(R, G, B, 2, false, deviceNumber);
                    ResultAll &= Set_Color(R, G, B, 3, false, deviceNumber);
                    ResultAll &= Set_Color(R, G, B, 4, false, deviceNumber);
                    ResultAll &= Set_Color(R, G, B, 5, false, deviceNumber);
                    ResultAll &= Set_Color(R, G, B, 6, show, deviceNumber);
                    if (ResultAll)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }
            // Groups above 7 match no case, so at most the commit is sent for them.
            if (show)
            {
                Data2[1] = 0x0D;
                Data2[3] = 0x02;
                Result &= HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length);        //Issue commit
            }

            if (Result == 1)
                return true;
            else
                return false;
        }

        //***********************************************************************
        //***********************************************************************
        //***********************************************************************
        public bool Set_SyncColor_Free(byte[,] keyNumberAndRGB, int deviceNumber = 255)
        {
            // Sends per-key colours as 0x0C reports. Each row of keyNumberAndRGB is a key number
            // followed by R, G and B, packed four bytes per entry from byte 5, with the entry
            // count in byte 3. No 0x0D commit follows.
            int Result = 1;
            bool ResultAll = true;
            byte colorCount = 0;
            // Same fan-out as the other methods: the same array is sent to each counted slot, and
            // no devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Set_SyncColor_Free(keyNumberAndRGB, i);
                }
                return ResultAll;
            }
            // Rows need at least four columns (extra columns are ignored), and there must be at
            // least one row.
            if (keyNumberAndRGB.GetLength(1) < 4 || keyNumberAndRGB.GetLength(0) < 1 || keyNumberAndRGB.Rank != 2)
            {
                return false;
            }
            Array.Clear(Data, 0, 525);
            Data[1] = 0x0C;
            // Walks rows by the array's own bounds; colorCount is the entry position inside the
            // report being filled.
            for (int i = keyNumberAndRGB.GetLowerBound(0); i <= keyNumberAndRGB.GetUpperBound(0); i++)
            {
                // Entry n occupies bytes 5 + 4n to 8 + 4n, so a full report of 103 entries ends at
                // byte 416.
                Data[5 + 4 * colorCount] = keyNumberAndRGB[i, 0];
                Data[6 + 4 * colorCount] = keyNumberAndRGB[i, 1];
                Data[7 + 4 * colorCount] = keyNumberAndRGB[i, 2];
                Data[8 + 4 * colorCount] = keyNumberAndRGB[i, 3];
                //Data[0]:Report ID,Data[1]:Command ID,Data[2]:Always 0,Data[3]:Key numbers that going to control,Data[4]:Always 0
                colorCount++;
                // A report is flushed once 103 entries have accumulated. With exactly 103 rows
                // this happens at row 102, and the loop then ends.
                if (colorCount >= 103)
                {
                    Data[3] = colorCount;
                    colorCount = 0;
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Array.Clear(Data, 0, 525);
                    Data[1] = 0x0C;
                    // Waits DelayEachCommand (5 ms) before the next report.
                    Thread.Sleep(DelayEachCommand);
                }
                else if (i == 103)
                {
                    // Row index 103 follows a full report, so it is sent alone as a one-entry
                    // report, and the loop stops there; rows past index 103 are not sent.
                    Data[3] = colorCount;
                    colorCount = 0;
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Array.Clear(Data, 0, 525);
                    Data[1] = 0x0C;
                    Thread.Sleep(DelayEachCommand);
                    break;
                }
                else if (i + 1 > keyNumberAndRGB.GetUpperBound(0))
                {
                    // Otherwise the last row flushes whatever is pending: 8 rows give one report
                    // with byte 3 = 8.
                    Data[3] = colorCount;
                    colorCount = 0;
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Array.Clear(Data, 0, 525);
                    Data[1] = 0x0C;
                    Thread.Sleep(DelayEachCommand);
                    break;
                }
                else if (i > 103)
                {
                    break;
                }
            }

            if (Result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Set_SyncColor_All(byte R, byte G, byte B, int deviceNumber = 255)
        {
            bool ResultAll = true;
            // This local Data array shadows the Data field inside this method.
            byte[,] Data;
            // Same fan-out as the other methods: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Set_SyncColor_All(R, G, B, i);
                }
                return ResultAll;
            }
            // One row per key 0 to 102, all in the same colour, which Set_SyncColor_Free sends as
            // a single 103-entry report.
            Data = new byte[103, 4];
            for (byte i = 0; i < Data.GetLength(0); i++)
            {
                Data[i, 0] = i;
                Data[i, 1] = R;
                Data[i, 2] = G;
                Data[i, 3] = B;
            }
            ResultAll &= Set_SyncColor_Free(Data, deviceNumber);
            return ResultAll;
        }

        public bool Set_SyncColor(byte R, byte G, byte B, byte groupNumber = 7, int deviceNumber = 255)
        {
            bool ResultAll = true;
            byte StartPoint = 0;
            byte EndPoint = 0;
            // This local Data array shadows the Data field inside this method.
            byte[,] Data;

            // Same fan-out as the other methods: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Set_SyncColor(R, G, B, groupNumber, i);
                }
                return ResultAll;
            }
            // Maps the group to the same key ranges the per-LED methods use: group 5 builds 23
            // rows for keys 40 to 62. Any value outside 0 to 6, including 7, falls to default and
            // covers keys 0 to 102.
            switch (groupNumber)
            {
                case 0:
                    Data = new byte[8, 4];
                    StartPoint = 0;
                    EndPoint = 7;
                    break;
                case 1:
                    Data = new byte[8, 4];
                    StartPoint = 8;
                    EndPoint = 15;
                    break;
                case 2:
                    Data = new byte[8, 4];
                    StartPoint = 16;
                    EndPoint = 23;
                    break;
                case 3:
                    Data = new byte[8, 4];
                    StartPoint = 24;
                    EndPoint = 31;
                    break;
                case 4:
                    Data = new byte[8, 4];
                    StartPoint = 32;
                    EndPoint = 39;
                    break;
                case 5:
                    Data = new byte[23, 4];
                    StartPoint = 40;
                    EndPoint = 62;
                    break;
                case 6:
                    Data = new byte[40, 4];
                    StartPoint = 63;
                    EndPoint = 102;
                    break;
                default:
                    Data = new byte[103, 4];
                    StartPoint = 0;
                    EndPoint = 102;
                    break;
            }

            // The array has exactly EndPoint - StartPoint + 1 rows, so the loop fills each row
            // once: group 6 gives 102 - 63 + 1 = 40.
            for (byte i = 0; i < EndPoint - StartPoint + 1; i++)
            {
                Data[i, 0] = (byte)(StartPoint + i);
                Data[i, 1] = R;
                Data[i, 2] = G;
                Data[i, 3] = B;
            }
            ResultAll &= Set_SyncColor_Free(Data, deviceNumber);
            return ResultAll;
        }

        /// <summary>
        /// Returns an int, 1 on success, and not a bool, because the effect methods AND it into
        /// their own int Result.
        /// </summary>
        private int Set_GroupNumber(byte groupNumber, int deviceNumber)
        {
            int Result = 1;
            int index;

            // The effect methods call this only after their own fan-out, so they always pass a
            // single slot and never reach this branch. With no counted devices it returns 0.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                Result = 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    Result = 1;
                    Result &= Set_GroupNumber(groupNumber, i);
                }
                return Result;
            }

            // Writes into the shared Data buffer without clearing it. The effect methods clear
            // Data just before calling and again just after.
            Data[1] = 0x0E;

            // groupNumber is a byte, so only values above 7 return 0 here, after byte 1 has
            // already been set.
            if (groupNumber < 0 || groupNumber > 7)
                return 0;

            switch (groupNumber)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    // Groups 0 to 4 start at LED 8 * groupNumber, so group 4 covers LEDs 32 to 39.
                    index = 8 * (int)groupNumber;
                    Data[3] = 0x08;                       //How many LEDs to config
                    for (int i = 0; i < 8; i++)
                    {
                        Data[13 + 12 * i] = groupNumber;            //Which group
                        // Record byte 14 is 0x00 here, against 0x01 in Set_Color and Style_HPBar,
                        // and no colour bytes are written.
                        Data[14 + 12 * i] = 0x00;
                        Data[16 + 12 * i] = (byte)index++;
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                case 5:
                    Data[3] = 0x17;                       //How many LEDs to config
                    for (int i = 0; i < 23; i++)
                    {
                        Data[13 + 12 * i] = groupNumber;            //Which group
                        Data[14 + 12 * i] = 0;
                        Data[16 + 12 * i] = (byte)Group6_Offset[i];
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                case 6:
                    Data[3] = 0x28;                       //How many LEDs to config
                    for (int i = 0; i < 40; i++)
                    {
                        Data[13 + 12 * i] = groupNumber;            //Which group
                        Data[14 + 12 * i] = 0x00;
                        Data[16 + 12 * i] = (byte)(63 + i);
                    }
                    Result &= HID_Basic.SetFeature(Devices_Array[deviceNumber], Data, (ulong)Data.Length);
                    Thread.Sleep(10);
                    break;

                // Group 7 tags groups 0 to 6 with seven separate reports, each followed by its own
                // 10 ms wait.
                case 7:
                    Result &= Set_GroupNumber(0, deviceNumber);
                    Result &= Set_GroupNumber(1, deviceNumber);
                    Result &= Set_GroupNumber(2, deviceNumber);
                    Result &= Set_GroupNumber(3, deviceNumber);
                    Result &= Set_GroupNumber(4, deviceNumber);
                    Result &= Set_GroupNumber(5, deviceNumber);
                    Result &= Set_GroupNumber(6, deviceNumber);
                    break;
            }
            return Result;
        }
       
        /// <summary>
        /// 指定裝置儲存色彩效果，成功回傳true
        /// </summary>
        /// <param name="deviceNumber">裝置編號</param>
        /// <returns></returns>
        public bool Set_SaveToDevice(int deviceNumber = 255)
        {
            bool ResultAll = true;

            // Same fan-out as the other methods: no counted devices gives false.
            if (deviceNumber >= MaxDeviceSupportNum)
            {
                ResultAll = DeviceCount > 0;
                for (int i = 0; i < DeviceCount; i++)
                {
                    ResultAll &= Set_SaveToDevice(i);
                }
                return ResultAll;
            }
            // Clearing Data2 sends 0x09 with byte 3 at 0; the next commit sets byte 3 again.
            Array.Clear(Data2, 0, 65);

            Data2[1] = 0x09;          //Command number(save the effect)

            // Success is a return value of exactly 1. No feature report and no 0x0D commit go with
            // the save.
            if (HID_Basic.WriteDeviceOutput(Devices_Array[deviceNumber], Data2, (ulong)Data2.Length) == 1)      //Issue request
                return true;
            else
                return false;
        }
    }
}
