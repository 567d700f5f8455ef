/*
 * Talks to a HID headset at fixed vendor and product IDs using 9-byte feature reports. Byte 1
 * selects the command, with 0x80 and above used for reads, and bytes 2 to 8 carry arguments. Reads
 * send the request with SetFeature, then fetch the reply into the same buffer with GetFeature,
 * pausing 25 ms before each step. Color and mode writes send one SetFeature after a 2 ms pause.
 * Style methods load per-LED colors or a custom color list, then select a mode with a scaled
 * brightness and a speed code looked up from a 1 to 3 setting.
 */
using System;
using System.Linq;
using System.Threading;

namespace MysticLight_AllDevice.Device.Headset
{
    public class GH70
    {
        /// <summary>
        /// SUCCESS is 1, and every failure is zero or negative. GetErrorString gives any unlisted
        /// code the same text as ERROR.
        /// </summary>
        public static class GH70_Error
        {
            public const int SUCCESS = 1;
            public const int ERROR = 0;
            public const int HANDLE_ERROR = -1;
            public const int DATA_ERROR = -2;
            public const int SETFEATURE_ERROR = -3;
            public const int GETFEATURE_ERROR = -4;

            public static string GetErrorString(int ErrorCode)
            {
                string Message;

                switch (ErrorCode)
                {
                    case SUCCESS:
                        Message = "Success.";
                        break;
                    case ERROR:
                        Message = "Unknow Error.";
                        break;
                    case HANDLE_ERROR:
                        Message = "Can not connect to device.";
                        break;
                    case DATA_ERROR:
                        Message = "Input data error.";
                        break;
                    case SETFEATURE_ERROR:
                        Message = "Failed to Send data to device.";
                        break;
                    case GETFEATURE_ERROR:
                        Message = "Failed to get data from device.";
                        break;
                    default:
                        Message = "Unknow Error.";
                        break;
                }

                return Message;
            }
        }

        /// <summary>
        /// Zero until Init succeeds and reset by a successful CloseDevice. Methods that test it
        /// return HANDLE_ERROR before sending anything.
        /// </summary>
        public IntPtr device = IntPtr.Zero;

        public static bool IsGH70Connect()
        {
            // Only a return of exactly 1 counts as connected; any other value gives false.
            int Result = HID_Basic.IsDeviceConnect(0xD22, 0x2871, 0, 0);

            if (Result == 1)
            {
                return true;
            }

            return false;
        }

        public int Init()
        {
            device = HID_Basic.openMyDevice(0xD22, 0x2871, 0, 0, 1);

            if (device == IntPtr.Zero)
            {
                // HANDLE_ERROR here means the open produced no handle.
                return GH70_Error.HANDLE_ERROR;
            }
            else
            {
                return GH70_Error.SUCCESS;
            }
        }

        public int CloseDevice()
        {
            int Result = HID_Basic.CloseDevice(device);

            // The handle is cleared only on a close result of 1; on failure it is kept, and ERROR
            // is returned.
            if (Result == 1)
            {
                device = IntPtr.Zero;
                return GH70_Error.SUCCESS;
            }
            else
            {
                return GH70_Error.ERROR;
            }
        }

        public int GetFirmwareVersion(ref byte high, ref byte low)
        {
            // Byte 0 stays 0 in every request built here.
            byte[] Buffer = new Byte[9];

            Buffer[1] = 0x80;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            // The 25 ms pauses come before both the request and the reply fetch, so each read
            // takes at least 50 ms.
            Thread.Sleep(25);

            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            // The reply overwrites the request buffer, and the version is taken from bytes 3 and
            // 4.
            high = Buffer[3];
            low = Buffer[4];

            return GH70_Error.SUCCESS;
        }

        public int SetRGBColor(byte R, byte G, byte B, byte LedNumber = 0)
        {
            int result = GH70_Error.SUCCESS;
            Byte[] Buffer = new Byte[9];

            // Command 1 takes R, G and B in bytes 3 to 5 and the LED number in byte 6; byte 2
            // stays 0.
            Buffer[1] = 1;
            Buffer[3] = R;
            Buffer[4] = G;
            Buffer[5] = B;
            Buffer[6] = LedNumber;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(2);

            // On success this returns the raw nonzero SetFeature value, not SUCCESS. The style
            // methods go on only when that value equals 1.
            result = HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length);

            if (result == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            return result;
        }

        public int GetRGBColor(ref byte R, ref byte G, ref byte B, byte ColorIndex)
        {
            byte[] Buffer = new Byte[9];

            Buffer[1] = 0x81;
            Buffer[3] = ColorIndex;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            R = Buffer[3];
            G = Buffer[4];
            B = Buffer[5];

            return GH70_Error.SUCCESS;
        }

        public int SetCustomRGBColor(byte Index, byte R, byte G, byte B, byte CustomIndex)
        {
            Byte[] Buffer = new Byte[9];

            Buffer[1] = 2;
            // Byte 2 holds Index and byte 6 holds CustomIndex, around the color in bytes 3 to 5.
            Buffer[2] = Index;
            Buffer[3] = R;
            Buffer[4] = G;
            Buffer[5] = B;
            Buffer[6] = CustomIndex;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            // The reply goes into a fresh zeroed buffer, and only whether GetFeature succeeded
            // decides the result.
            Buffer = new Byte[9];
            Thread.Sleep(25);

            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            return GH70_Error.SUCCESS;
        }

        public int GetCustomRGBColor(ref byte CustomIndex, ref byte R, ref byte G, ref byte B, byte ColorIndex)
        {
            byte[] Buffer = new Byte[9];

            // Uses the same request code as GetRGBColor; this method also returns byte 6 of the
            // reply.
            Buffer[1] = 0x81;
            Buffer[3] = ColorIndex;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            R = Buffer[3];
            G = Buffer[4];
            B = Buffer[5];
            CustomIndex = Buffer[6];

            return GH70_Error.SUCCESS;
        }

        public int SetLEDMode(byte Type, byte Brightness, byte Speed, byte Auto)
        {
            int result = GH70_Error.SUCCESS;
            Byte[] Buffer = new Byte[9];

            // Command 3 takes type, brightness, speed and auto in bytes 3 to 6.
            Buffer[1] = 3;
            Buffer[3] = Type;
            Buffer[4] = Brightness;
            Buffer[5] = Speed;
            Buffer[6] = Auto;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            // Uses the same short 2 ms pause as SetRGBColor, because this write has no reply to
            // wait for.
            Thread.Sleep(2);

            result = HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length);

            if (result == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            return result;
        }

        public int GetLEDMode(ref byte Type, ref byte Brightness, ref byte Speed, ref byte Auto)
        {
            byte[] Buffer = new Byte[9];

            Buffer[1] = 0x83;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            Type = Buffer[3];
            Brightness = Buffer[4];
            Speed = Buffer[5];
            Auto = Buffer[6];

            return GH70_Error.SUCCESS;
        }

        public int SaveOption()
        {
            byte[] Buffer = new Byte[9];

            // Command 5 carries a fixed byte sequence in bytes 2 to 8, sent as written.
            Buffer[1] = 5;
            Buffer[2] = 0xAA;
            Buffer[3] = 0x55;
            Buffer[4] = 0xCC;
            Buffer[5] = 0x99;
            Buffer[6] = 0xBB;
            Buffer[7] = 0x66;
            Buffer[8] = 0xDD;

            Thread.Sleep(25);
            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            return GH70_Error.SUCCESS;
        }

        public int SetADCLevel(byte Level = 0xFF)
        {
            byte[] Buffer = new Byte[9];

            Buffer[1] = 4;
            // The style methods call this only from Style_Music, with level 1.
            Buffer[3] = Level;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }
            Thread.Sleep(25);

            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            Thread.Sleep(25);

            // The reply only has to arrive; its content is not read.
            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            return GH70_Error.SUCCESS;
        }

        public int GetADCLevel(ref byte Level)
        {
            byte[] Buffer = new Byte[9];

            Buffer[1] = 0x84;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.SetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.SETFEATURE_ERROR;
            }

            Thread.Sleep(25);

            if (HID_Basic.GetFeature(device, Buffer, (UInt32)Buffer.Length) == 0)
            {
                return GH70_Error.GETFEATURE_ERROR;
            }

            // The level is read from byte 3 of the reply.
            Level = Buffer[3];
            return GH70_Error.SUCCESS;
        }

        public int Style_Static(byte[] R, byte[] G, byte[] B, byte Brightness = 10)
        {
            int result;

            // R, G and B need at least four entries each. Shorter arrays throw
            // IndexOutOfRangeException after the earlier LEDs have already been written.
            result = SetRGBColor(R[0], G[0], B[0], 0);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[1], G[1], B[1], 1);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[2], G[2], B[2], 2);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[3], G[3], B[3], 3);
            if (result != GH70_Error.SUCCESS) { return result; }

            // Brightness is scaled by 10, so the default 10 sends 100. The byte cast wraps above
            // 25; for example, 26 sends 260 - 256 = 4.
            result = SetLEDMode(1, (byte)(Brightness * 10), 0, 0);

            return result;
        }

        public int Style_Breathing(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2, byte CustomColorNumber = 0)
        {
            int result;
            byte num;

            // Accepts 0 to 9. Zero uses the four per-LED colors with auto 0, and 1 to 9 load that
            // many custom colors with auto 2.
            if (CustomColorNumber > 9) { return GH70_Error.DATA_ERROR; }

            // Speed 1, 2 and 3 send codes 0, 3 and 8. Any other speed sends 3, the same as speed
            // 2.
            switch (Speed)
            {
                case 1:
                    num = 0x00;
                    break;
                case 2:
                    num = 0x03;
                    break;
                case 3:
                    num = 0x08;
                    break;
                default:
                    num = 0x03;
                    break;
            }

            if (CustomColorNumber == 0)
            {
                result = SetRGBColor(R[0], G[0], B[0], 0);
                if (result != GH70_Error.SUCCESS) { return result; }

                result = SetRGBColor(R[1], G[1], B[1], 1);
                if (result != GH70_Error.SUCCESS) { return result; }

                result = SetRGBColor(R[2], G[2], B[2], 2);
                if (result != GH70_Error.SUCCESS) { return result; }

                result = SetRGBColor(R[3], G[3], B[3], 3);
                if (result != GH70_Error.SUCCESS) { return result; }

                result = SetLEDMode(2, (byte)(Brightness * 10), num, 0);
                return result;
            }

            // The first argument is the count and the last one is the slot; a failed entry ends
            // the style before the mode is set.
            for (byte i = 0; i < CustomColorNumber; i++)
            {
                // Reads R[i], G[i] and B[i] up to CustomColorNumber - 1, so the arrays need at
                // least that many entries.
                result = SetCustomRGBColor(CustomColorNumber, R[i], G[i], B[i], i);
                if (result != GH70_Error.SUCCESS) { return result; }
            }

            result = SetLEDMode(2, (byte)(Brightness * 10), num, 2);

            return result;
        }

        public int Style_Wave(byte Brightness = 10, byte Speed = 2)
        {
            int result;
            byte num;

            // Speed 1, 2 and 3 send 20, 40 and 80. Any other speed sends 50, which differs from
            // the default speed 2.
            switch (Speed)
            {
                case 1:
                    num = 0x14;
                    break;
                case 2:
                    num = 0x28;
                    break;
                case 3:
                    num = 0x50;
                    break;
                default:
                    num = 0x32;
                    break;
            }

            // Mode 7 loads no colors and sets auto to 1.
            result = SetLEDMode(7, (byte)(Brightness * 10), num, 1);
            return result;
        }

        public int Style_Cycle(byte Brightness = 10, byte Speed = 2)
        {
            int result;
            byte num;

            switch (Speed)
            {
                case 1:
                    num = 0x00;
                    break;
                case 2:
                    num = 0x03;
                    break;
                case 3:
                    num = 0x08;
                    break;
                default:
                    num = 0x03;
                    break;
            }

            // Mode 3 loads no colors and uses the same speed table as Style_Breathing.
            result = SetLEDMode(3, (byte)(Brightness * 10), num, 0);
            return result;
        }

        public int Style_Style_OnceTwinkle(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2)
        {
            int result;
            byte num;

            // Speed 1, 2 and 3 send 25, 75 and 225. Any other speed sends 50.
            switch (Speed)
            {
                case 1:
                    num = 0x19;
                    break;
                case 2:
                    num = 0x4B;
                    break;
                case 3:
                    num = 0xE1;
                    break;
                default:
                    num = 0x32;
                    break;
            }

            result = SetRGBColor(R[0], G[0], B[0], 0);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[1], G[1], B[1], 1);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[2], G[2], B[2], 2);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[3], G[3], B[3], 3);
            if (result != GH70_Error.SUCCESS) { return result; }

            // Mode 4 runs on the four colors loaded just before it.
            result = SetLEDMode(4, (byte)(Brightness * 10), num, 0);
            return result;
        }

        public int Style_Style_TwiceTwinkle(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2)
        {
            int result;
            byte num;

            // Speed 1, 2 and 3 send 50, 100 and 250. Any other speed also sends 50, the same as
            // speed 1.
            switch (Speed)
            {
                case 1:
                    num = 0x32;
                    break;
                case 2:
                    num = 0x64;
                    break;
                case 3:
                    num = 0xFA;
                    break;
                default:
                    num = 0x32;
                    break;
            }

            result = SetRGBColor(R[0], G[0], B[0], 0);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[1], G[1], B[1], 1);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[2], G[2], B[2], 2);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[3], G[3], B[3], 3);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetLEDMode(5, (byte)(Brightness * 10), num, 0);
            return result;
        }

        public int Style_Music(byte[] R, byte[] G, byte[] B, byte Brightness = 10)
        {
            int result;

            result = SetRGBColor(R[0], G[0], B[0], 0);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[1], G[1], B[1], 1);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[2], G[2], B[2], 2);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[3], G[3], B[3], 3);
            if (result != GH70_Error.SUCCESS) { return result; }

            // The ADC level is set to 1 before mode 6 is selected, and a failure here ends the
            // style before the mode is sent.
            result = SetADCLevel(0x01);
            if (result != GH70_Error.SUCCESS) { return result; }

            // Music mode always sends speed code 2, so this style takes no speed.
            result = SetLEDMode(6, (byte)(Brightness * 10), 0x02, 0);
            return result;
        }

        public int Style_Style_WaveUp(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2)
        {
            int result;
            byte num;

            // Uses the same speed table as Style_Style_OnceTwinkle; only the mode number 8
            // differs.
            switch (Speed)
            {
                case 1:
                    num = 0x19;
                    break;
                case 2:
                    num = 0x4B;
                    break;
                case 3:
                    num = 0xE1;
                    break;
                default:
                    num = 0x32;
                    break;
            }

            result = SetRGBColor(R[0], G[0], B[0], 0);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[1], G[1], B[1], 1);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[2], G[2], B[2], 2);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetRGBColor(R[3], G[3], B[3], 3);
            if (result != GH70_Error.SUCCESS) { return result; }

            result = SetLEDMode(8, (byte)(Brightness * 10), num, 0);
            return result;
        }
    }
}
