/*
 * Talks to an HID device with vendor ID 0x1462 and one of the SupportList product IDs. Init opens
 * the first product that answers and stores its handle and PID. Every other instance method sends
 * on that handle, so Init must succeed first, and CloseDevice releases it. LED state goes out as
 * one MaxDataLength-byte feature report through Set_AllBoard, which demands the 0x52 lead byte.
 * The other commands use 64-byte output reports, most padded with 0xCC, and some are followed by a
 * 64-byte input read. The preset tables are static, so edits that Set_AllFlashing, Set_AnimusLogin
 * and Set_RainbowWave make to AnimusLogin persist for every instance and every later call.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;

namespace MysticLight_AllDevice.Device.MB_Z390
{
    public class MB_7B17_LED
    {
        #region Variable

        /// <summary>
        /// Vendor ID paired with each SupportList value when opening or probing devices.
        /// </summary>
        public const int VID_PELRAVEL = 0x1462; //5218;

        /// <summary>
        /// Product ID of the opened device. Init overwrites this default with the value that
        /// matched and leaves it untouched when nothing opens.
        /// </summary>
        public ushort PID = (UInt16)SupportList.MS_7B17; // by default
        /// <summary>
        /// HID handle from Init. IntPtr.Zero means not open, and CloseDevice resets it to that only
        /// when the close reports success.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Byte count used for feature reports and for the buffer that Set_AllStatic builds. Init
        /// assigns 162 on either branch, so it stays 162.
        /// </summary>
        public byte MaxDataLength = 162;
        /// <summary>
        /// Shared 162-byte preset beginning with 0x52, so it passes Set_AllBoard's checks as is.
        /// Set_AllFlashing, Set_AnimusLogin and Set_RainbowWave overwrite bytes 11-14, 21-24, 41-44
        /// and 141-144 in place before sending it.
        /// </summary>
        private static byte[] AnimusLogin = { 0x52, 0x00, 0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x02, 0xFF, 0x40, 0x00, 0x28, 0x00, 0x00, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x83, 0x14, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x02,
                                     0xFF, 0x40, 0x00, 0xA8, 0xFF, 0x00, 0x00, 0x81, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                     0xFF, 0x40, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00, };

        /// <summary>
        /// Fixed 162-byte preset sent unchanged by Set_Burn; no method here edits it.
        /// </summary>
        private static byte[] Burn = { 0x52, 0x00, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                0x02, 0xFF, 0x00, 0x00, 0x28, 0x00, 0x00, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x83, 0x14, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x02,
                                0xFF, 0x00, 0x00, 0xA8, 0xFF, 0x00, 0x00, 0x81, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00, };

        /// <summary>
        /// Fixed 162-byte preset sent unchanged by Set_Poison.
        /// </summary>
        private static byte[] Poison = { 0x52, 0x00, 0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                0x02, 0x00, 0xFF, 0x00, 0x28, 0x00, 0x00, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x83, 0x14, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x02,
                                0x00, 0xFF, 0x00, 0xA8, 0xFF, 0x00, 0x00, 0x81, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0x00, 0xFF, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00, };

        /// <summary>
        /// Fixed 162-byte preset sent unchanged by Set_Sailing.
        /// </summary>
        private static byte[] Sailing = { 0x52, 0x00, 0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                0x02, 0xFF, 0xFF, 0xFF, 0x28, 0x00, 0x00, 0x00, 0x80, 0x00, 0x00,
                                  0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x83, 0x14, 0x00,
                                       0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x02,
                                       0xFF, 0xFF, 0xFF, 0xA8, 0xFF, 0x00, 0x00, 0x81, 0x00, 0x00,
                                       0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00,
                                0xFF, 0xFF, 0xFF, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x00, };
        /// <summary>
        /// Product IDs tried with VID_PELRAVEL. Enum.GetValues returns them sorted by numeric
        /// value, not declaration order. Init and IsDeviceConnect therefore try 0x1720, 0x7B12,
        /// 0x7B17 and 0x7B50 in that order, and the first match wins.
        /// </summary>
        public enum SupportList
        {
            MS_7B17 = 0x7B17,
            MS_7B12 = 0x7B12,
            MS_1720 = 0x1720,
            MS_7B50 = 0x7B50
        }
        public const int VID_7B12_Boot = 0x0416; //1046
        public const int PID_7B12_Boot = 0x3F00; //16128

        /// <summary>
        /// Both per-model lengths are 162, so Init's choice between them does not change
        /// MaxDataLength.
        /// </summary>
        public const byte MaxDataLength_7B12 = 162;
        public const byte MaxDataLength_7B92 = 162;

        #endregion Variable

        #region Attribute

        #endregion Attribute

        #region Function

        public MB_7B17_LED()
        {

        }
        /// <summary>
        /// Returns true after opening the first supported product. On false, device and PID keep
        /// their previous values.
        /// </summary>
        public Boolean Init()
        {
            /*
             * Traverse all supported PIDs
             * and try to open the device
             * until it succeeds
             */
            IntPtr currentMB = IntPtr.Zero;
            foreach (SupportList i in Enum.GetValues(typeof(SupportList)))
            {
                // A zero handle means this PID could not be opened, so the loop moves on to the
                // next value.
                currentMB = HID_Basic.openMyDevice_Read(VID_PELRAVEL, (UInt16)i, 0, 0, 1);
                if (currentMB != IntPtr.Zero)
                {
                    PID = (UInt16)i;
                    device = currentMB;

                    if ((int)i == 0x7B92)
                        MaxDataLength = MaxDataLength_7B92;

                    else
                        MaxDataLength = MaxDataLength_7B12;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Close device and set device handle to NULL.
        /// </summary>
        public Boolean CloseDevice()
        {
            // Only a return of exactly 1 counts as closed. Any other result keeps the handle and
            // returns false.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check MB has support product or not.
        /// </summary>
        public static Boolean IsDeviceConnect()
        {
            /*
             * Traverse supported PIDs
             * return true when the device is connected
             */

            int currentMB = 0;
            // Static, so it needs no opened handle. It stops at the first product ID whose
            // connected-device count is positive.
            foreach (SupportList i in Enum.GetValues(typeof(SupportList)))
            {
                currentMB = HID_Basic.IsDeviceConnect_Number(VID_PELRAVEL, (UInt16)i, 0, 0);
                if (currentMB > 0)
                {
                    return true;
                }
            }

            // Reaching this point means the last count checked was zero or negative, so this
            // branch yields false.
            if (currentMB > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Set all registers value in LED chip.
        /// </summary>
        public Boolean Set_AllBoard(byte[] data)
        {
            // An empty or short array fails here before data[0] is read; a null array throws on
            // data.Length.
            if (data.Length < MaxDataLength)
                return false;

            // Byte 0 must be 0x52 or nothing is sent.
            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            // Only the first MaxDataLength bytes are sent, and only a return of exactly 1 counts
            // as success.
            if (HID_Basic.SetFeature(device, data, MaxDataLength) == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Get all registers value in LED chip.
        /// </summary>
        public Boolean Get_AllBoard(byte[] data)
        {
            // The caller must put 0x52 in data[0] before calling, or nothing is requested.
            // GetFeature then fills the first MaxDataLength bytes of the same array.
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            if (HID_Basic.GetFeature(device, data, MaxDataLength) == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Sends three levels in one output report with command 0xC0; no reply is read.
        /// </summary>
        public Boolean Set_Volume(byte main, byte left, byte right)
        {
            int result = 1;
            byte[] outbuf = new byte[64];

            byte main_, left_, right_;

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            main_ = main;
            left_ = left;
            right_ = right;

            // Values above 100 are cut to 100, so 150 becomes 100. Byte 2 keeps its 0xCC padding.
            if (main_ > 100) main_ = 100;
            if (left_ > 100) left_ = 100;
            if (right_ > 100) right_ = 100;

            outbuf[0] = 0x01;
            outbuf[1] = 0xC0;
            outbuf[3] = main_;
            outbuf[4] = left_;
            outbuf[5] = right_;

            // result starts at 1 and is ANDed with the call's return, so success needs that return
            // to have its low bit set, as 1 does.
            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Command 0xB0: writes the request, waits 1 ms, then reads one 64-byte reply.
        /// </summary>
        public Boolean Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            outbuf[0] = 0x01;
            outbuf[1] = 0xB0;

            // The write and read results are both ANDed into result, so either failing makes the
            // method return false.
            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            // Reply byte 2 holds two nibbles, so 0x23 gives highVersion 2 and lowVersion 3. They
            // are assigned even when the exchange failed, so check the return value first.
            highVersion = (byte)(inbuf[2] >> 4);
            lowVersion = (byte)(inbuf[2] & 0x0F);

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same exchange as Get_FwVersion_APROM but with command 0xB6.
        /// </summary>
        public Boolean Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            outbuf[0] = 0x01;
            outbuf[1] = 0xB6;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            highVersion = (byte)(inbuf[2] >> 4);
            lowVersion = (byte)(inbuf[2] & 0x0F);

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Command 0xB4. The two checksum bytes come back unsplit at reply offsets 8 and 9.
        /// </summary>
        public Boolean Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            outbuf[0] = 0x01;
            outbuf[1] = 0xB4;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            // Assigned whatever the I/O result, so they are meaningful only when the method
            // returns true.
            highCheckSum = inbuf[8];
            lowCheckSum = inbuf[9];

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same exchange as Get_FwCheckSum_APROM with command 0xB8.
        /// </summary>
        public Boolean Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            outbuf[0] = 0x01;
            outbuf[1] = 0xB8;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            highCheckSum = inbuf[8];
            lowCheckSum = inbuf[9];

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Get temperature and voltage.
        /// </summary>
        /// <param name="ChipID"> target:0x02, setting:0x03 </param>
        public Boolean Get_TemperatureAndVoltage(byte ChipID, ref byte[] data)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            // data must hold at least 14 bytes, or false is returned with no I/O. Unlike the other
            // commands, outbuf keeps its zero fill instead of 0xCC padding.
            if (data.Length < 14)
                return false;

            outbuf[0] = 0xFA;
            outbuf[1] = ChipID;
            outbuf[9] = 0x01;
            outbuf[10] = 0xFE;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            // Copies reply bytes 9 to 22 into data[0..13], even when the write or read failed.
            for (int i = 0; i < 14; i++)
            {
                data[i] = inbuf[9 + i];
            }

            if (result == 1)
                return true;
            else
                return false;
        }
 
        /// <summary>
        /// Command 0xD0 is write only. Success means the report was sent; nothing is read back.
        /// </summary>
        public Boolean Set_ResetMCU()
        {
            int result = 1;
            byte[] outbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            outbuf[0] = 0x01;
            outbuf[1] = 0xD0;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);

            if (result == 1)
                return true;
            else
                return false;
        }


        #region Special Function

        /// <summary>
        /// Builds a fresh zeroed report instead of using a preset. It fills slots starting at
        /// offsets 1, 11, 21, 41 and 151, then sends the report through Set_AllBoard. Each slot
        /// gets the mode at +0, R, G and B at +1..+3, a brightness byte at +4 and a flag byte at
        /// +8.
        /// </summary>
        public Boolean Set_AllStatic(byte R, byte G, byte B)
        {
            byte[] AllOff = new byte[MaxDataLength];
            AllOff[0] = 0x52;

            byte Animated = 0x00;
            byte Bright = (byte)Enum_Brightness.Level_100;

            // Level_100 is 10, so (10 << 2) | 0 = 0x28. The NoAnimated variant adds bit 7, giving
            // 0xA8.
            byte LightningMode_NoAnimation_Animated = (byte)((Bright << 2) | Animated);
            byte LightningMode_NoAnimation_NoAnimated = (byte)((1 << 7) |
                                                                ((Bright) << 2) |
                                                                (Animated));

            byte ColorSelectionFlag = 0x80;

            int ColorSelection = (int)Enum_ColorSelection.UserDefined;
            byte STACK = 0x01;
            byte Combine2JRGB = (byte)Enum_CombineJRGB.Combine;
            byte OnboardSync = (byte)Enum_OnboardSync.Sync;

            // With UserDefined = 1 and Sync = 1, SyncSetting = 0x80 | 0x01 = 0x81 and StackSetting
            // = 0x80 | 0x02 | 0x01 = 0x83.
            byte SyncSetting = (byte)((ColorSelection << 7) | OnboardSync);
            byte StackSetting = (byte)((ColorSelection << 7) |
                                        (STACK << 1) |
                                        Combine2JRGB);

            AllOff[1] = (byte)Enum_LightingMode.NoAnimation;
            AllOff[2] = R;
            AllOff[3] = G;
            AllOff[4] = B;
            AllOff[5] = LightningMode_NoAnimation_Animated;
            AllOff[9] = ColorSelectionFlag;

            AllOff[11] = (byte)Enum_LightingMode.NoAnimation;
            AllOff[12] = R;
            AllOff[13] = G;
            AllOff[14] = B;
            AllOff[15] = LightningMode_NoAnimation_Animated;
            AllOff[19] = ColorSelectionFlag;

            AllOff[21] = (byte)Enum_LightingMode.NoAnimation;
            AllOff[22] = R;
            AllOff[23] = G;
            AllOff[24] = B;
            AllOff[25] = LightningMode_NoAnimation_Animated;
            // The slot at 21 carries StackSetting instead of the plain 0x80 flag, plus an extra
            // 0x18 at +9.
            AllOff[29] = StackSetting;
            AllOff[30] = (byte)(0x18);

            AllOff[41] = (byte)Enum_LightingMode.NoAnimation;
            AllOff[42] = R;
            AllOff[43] = G;
            AllOff[44] = B;
            // Only the slot at 41 uses the NoAnimated brightness byte and SyncSetting.
            AllOff[45] = LightningMode_NoAnimation_NoAnimated;
            AllOff[49] = SyncSetting;

            AllOff[151] = (byte)Enum_LightingMode.NoAnimation;
            AllOff[152] = R;
            AllOff[153] = G;
            AllOff[154] = B;
            AllOff[155] = LightningMode_NoAnimation_Animated;
            AllOff[159] = ColorSelectionFlag;

            // Every byte not assigned above stays 0. Because the buffer is MaxDataLength long,
            // Set_AllBoard's length check passes.
            return Set_AllBoard(AllOff);
        }

        /// <summary>
        /// Writes mode value 3 (Flashing) and the color into four slots of the shared AnimusLogin
        /// array, then sends it. The edit persists, so the next Set_AnimusLogin or Set_RainbowWave
        /// starts from these bytes on any instance.
        /// </summary>
        public Boolean Set_AllFlashing(byte r, byte g , byte b)
        {
            AnimusLogin[41] = 3;
            AnimusLogin[42] = r;
            AnimusLogin[43] = g;
            AnimusLogin[44] = b;

            AnimusLogin[141] = 3;
            AnimusLogin[142] = r;
            AnimusLogin[143] = g;
            AnimusLogin[144] = b;

            AnimusLogin[11] = 3;
            AnimusLogin[12] = r;
            AnimusLogin[13] = g;
            AnimusLogin[14] = b;

            AnimusLogin[21] = 3;
            AnimusLogin[22] = r;
            AnimusLogin[23] = g;
            AnimusLogin[24] = b;

            return Set_AllBoard(AnimusLogin);
        }

        /// <summary>
        /// Same four slots as Set_AllFlashing but with mode value 2 (Breathing). Called with no
        /// arguments, it uses 255, 128, 0.
        /// </summary>
        public Boolean Set_AnimusLogin(byte r=255, byte g=128, byte b=0)
        {
            AnimusLogin[41] = 2;
            AnimusLogin[42] = r;
            AnimusLogin[43] = g;
            AnimusLogin[44] = b;

            AnimusLogin[141] = 2;
            AnimusLogin[142] = r;
            AnimusLogin[143] = g;
            AnimusLogin[144] = b;

            AnimusLogin[11] = 2;
            AnimusLogin[12] = r;
            AnimusLogin[13] = g;
            AnimusLogin[14] = b;

            AnimusLogin[21] = 2;
            AnimusLogin[22] = r;
            AnimusLogin[23] = g;
            AnimusLogin[24] = b;

            return Set_AllBoard(AnimusLogin);
        }

        /// <summary>
        /// The three fixed presets go out exactly as stored; none of them is modified.
        /// </summary>
        public Boolean Set_Burn() => Set_AllBoard(Burn);
            
        public Boolean Set_Poison() => Set_AllBoard(Poison);
            
        public Boolean Set_Sailing() => Set_AllBoard(Sailing);

        /// <summary>
        /// Sets mode 26 (0x1A, RainbowWave) in the four slots. Their color bytes stay as the last
        /// AnimusLogin call left them.
        /// </summary>
        public Boolean Set_RainbowWave()
        {
            AnimusLogin[41] = 26;
            AnimusLogin[141] = 26;
            AnimusLogin[11] = 26;
            AnimusLogin[21] = 26;
            return Set_AllBoard(AnimusLogin);
        }
        #endregion
        #endregion Function

        #region Subfunction

        #endregion Subfunction

        public enum Enum_LEDArea
        {
            JRGB1 = 0x01,
            JPIPE1 = 0x0B,
            JPIPE2 = 0x15,
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x2A,
            JCORSAIR = 0x35,
            JCORSAIR_OuterLL120 = 0x40,
            OnboardLED = 0x4A,
            CPU1 = 0x54,
            PUMP1 = 0x5E,
            SYS_FAN1 = 0x68,
            SYS_FAN2 = 0x72,
            SYS_FAN3 = 0x7C,
            SYS_FAN4 = 0x86,
            SYS_FAN5 = 0x90,
            SYS_FAN6 = 0x9A,
            SYS_FAN7 = 0xA4,
            SYS_FAN8 = 0xAE
        }

        public enum Enum_FanType
        {
            SP = 0x00,
            HD = 0x01,
            LL = 0x02
        }

        public enum Enum_StripeOrFan
        {
            Stripe = 0x00,
            Fan = 0x01
        }

        /// <summary>
        /// Single-bit value that Set_AllStatic puts into bit 0 of StackSetting.
        /// </summary>
        public enum Enum_CombineJRGB
        {
            UnCombine = 0x00,
            Combine = 0x01
        }

        public enum Enum_LL120OuterIndividual
        {
            UnIndividual = 0x00,
            Individual = 0x01
        }

        /// <summary>
        /// Shifted into bit 7 by Set_AllStatic for both the sync and stack bytes.
        /// </summary>
        public enum Enum_ColorSelection
        {
            RainbowColor = 0x00,
            UserDefined = 0x01
        }
        /// <summary>
        /// Steps 0-10; Set_AllStatic shifts the chosen step left by two.
        /// </summary>
        public enum Enum_Brightness
        {
            Off = 0x00,
            Level_10 = 0x01,
            Level_20 = 0x02,
            Level_30 = 0x03,
            Level_40 = 0x04,
            Level_50 = 0x05,
            Level_60 = 0x06,
            Level_70 = 0x07,
            Level_80 = 0x08,
            Level_90 = 0x09,
            Level_100 = 0x0A
        }
        public enum Enum_Speed
        {
            Low = 0x00,
            Medium = 0x01,
            High = 0x02
        }
        /// <summary>
        /// Placed in bit 0 of SyncSetting by Set_AllStatic.
        /// </summary>
        public enum Enum_OnboardSync
        {
            UnSync = 0x00,
            Sync = 0x01
        }
        /// <summary>
        /// Values are written directly as mode bytes: NoAnimation (1) in Set_AllStatic, and raw 2,
        /// 3 and 26 in the AnimusLogin methods.
        /// </summary>
        public enum Enum_LightingMode
        {
            Disable = 0x00,
            NoAnimation = 0x01,
            Breathing = 0x02,
            Flashing = 0x03,
            DoubleFlashing = 0x04,
            Lighting = 0x05,
            PELRAVELMarquee = 0x06,
            Meteor = 0x07,
            WaterDrop = 0x08,
            PELRAVELRainbow = 0x09,
            POP = 0x0A,
            RAP = 0x0B,
            JAZZ = 0x0C,
            Play = 0x0D,
            Movie = 0x0E,
            ColorRing = 0x0F,
            Planetary = 0x10,
            DoubleMeteor = 0x11,
            Energy = 0x12,
            Blink = 0x13,
            Clock = 0x14,
            ColorPulse = 0x15,
            ColorShift = 0x16,
            ColorWave = 0x17,
            Marquee = 0x18,
            Rainbow = 0x19,
            RainbowWave = 0x1A,
            Visor = 0x1B,
            JRainbow = 0x1C,
            RainbowFlahing = 0x1D,
            RainbowDoubleFlashing = 0x1E,
            Random = 0x1F,
            FANControl = 0x20,
            Disable2 = 0x21,
            ColorRingFlashing = 0x22,
            ColorRingDoubleFlashing = 0x23,
            Stack = 0x24
        };
    }
}
