/*
 * Drives a HID device through feature reports sent and read with HID_Basic. Init opens the handle
 * and stores it in device, and every later command shares it until CloseDevice clears it. Most
 * command methods check the handle first and return HANDLE_ERROR while it is zero. Each command is
 * a 9-byte buffer with a command code in byte 1 and arguments from byte 3 on. A read sends a
 * request, then fetches the reply into a buffer; the read codes 0x81, 0x83 and 0x84 pair with the
 * write codes 0x01, 0x03 and 0x04. Style_ methods chain colour writes and a mode write, and
 * SetLEDMode follows each mode write with SaveOption.
 */
using MsiHid;
using System;
using System.Threading;

namespace GH70_APP
{
    public class GH70
    {
        /// <summary>
        /// Zero means no open device; Init sets it, and only a successful CloseDevice clears it.
        /// </summary>
        public IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Result codes: 1 is success, 0 a generic failure, and negatives name the step that
        /// failed. Style_ methods compare against 1 and pass any other code straight back.
        /// </summary>
        public static class GH70_Error
        {
            public const int SUCCESS = 1;
            public const int ERROR = 0;

            public const int HANDLE_ERROR = -1;
            public const int DATA_ERROR = -2;
            public const int SETFEATURE_ERROR = -3;
            public const int GETFEATURE_ERROR = -4;

            /// <summary>
            /// Maps a result code to a message; any code outside the six constants falls to the
            /// default and reads the same as ERROR.
            /// </summary>
            public static string GetErrorString(int ErrorCode)
            {
                string error = "";
                switch (ErrorCode)
                {
                    case SUCCESS:
                        error = "Success.";
                        break;
                    case ERROR:
                        error = "Unknow Error.";
                        break;
                    case HANDLE_ERROR:
                        error = "Can not connect to device.";
                        break;
                    case DATA_ERROR:
                        error = "Input data error.";
                        break;
                    case SETFEATURE_ERROR:
                        error = "Failed to Send data to device.";
                        break;
                    case GETFEATURE_ERROR:
                        error = "Failed to get data from device.";
                        break;
                    default:
                        error = "Unknow Error.";
                        break;
                }
                return error;
            }
        }

        public GH70()
        {

        }
        /// <summary>
        /// Static check that needs no Init; it returns true only when HID_Basic reports exactly 1
        /// for the same identifiers Init opens.
        /// </summary>
        public static bool IsGH70Connect()
        {
            if (MsiHid.HID_Basic.IsDeviceConnect(0x0D22, 0x2871, 0, 0) == 1)
            {
                return true;
            }
            else
                return false;
        }
        public int Init()
        {
            // A zero handle from the open call is the only failure this method checks.
            device = HID_Basic.openMyDevice((UInt16)0x0D22, (UInt16)0x2871, 0, 0, 1);

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }
            return GH70_Error.SUCCESS;
        }

        public int CloseDevice()
        {
            // If the close call does not return 1 the handle is kept, so the same handle can be
            // closed again later.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return GH70_Error.SUCCESS;
            }
            else
                return GH70_Error.ERROR;
        }
        /// <summary>
        /// Sends request 0x80, waits, reads the reply into the same buffer, and returns bytes 3 and
        /// 4 as high and low. On any failure the ref arguments keep the caller's values.
        /// </summary>
        public int GetFirmwareVersion(ref byte high, ref byte low)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[0x01] = 0x80;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            // Each read path here pauses 25 ms before every send and before every fetch, spacing
            // consecutive reports.
            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            // HID_Basic's result is compared with ERROR (0); any nonzero value is treated as
            // success.
            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;

            high = Buf[0x03];
            low = Buf[0x04];

            return GH70_Error.SUCCESS;
        }

        /// <summary>
        /// Writes one LED's colour with command 0x01 and returns HANDLE_ERROR while no handle is
        /// open. The Style_ methods address LEDs 0 to 3 through this call.
        /// </summary>
        public int SetRGBColor(byte R, byte G, byte B, byte LedNumber = 0)
        {
            // Bytes 3 to 5 carry R, G and B, and byte 6 the LED number; unlike the read paths,
            // this write goes out without a pause and reads nothing back.
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[0x01] = 0x01;
            Buf[0x03] = R;
            Buf[0x04] = G;
            Buf[0x05] = B;
            Buf[0x06] = LedNumber;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;
            return 1;
        }
        /// <summary>
        /// Request 0x81 with the index in byte 3; reply bytes 3 to 5 come back as R, G and B.
        /// </summary>
        public int GetRGBColor(ref byte R, ref byte G, ref byte B, byte ColorIndex)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x81;
            Buf[3] = ColorIndex;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;

            R = Buf[0x03];
            G = Buf[0x04];
            B = Buf[0x05];

            return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Command 0x02 with Index in byte 2 and CustomIndex in byte 6; Style_Breathing passes the
        /// total colour count as Index and the slot as CustomIndex. After the write it reads into a
        /// fresh zeroed buffer and returns only whether that read succeeded, discarding the bytes.
        /// </summary>
        public int SetCustomRGBColor(byte Index, byte R, byte G, byte B, byte CustomIndex)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[0x01] = 0x02;
            Buf[0x02] = Index;
            Buf[0x03] = R;
            Buf[0x04] = G;
            Buf[0x05] = B;
            Buf[0x06] = CustomIndex;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Buf = new byte[9];
            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;
            else
                return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Overload without the byte-2 index, which stays 0. After the write it fills a new buffer
        /// with request 0x81 for LedNumber and reads into it, keeping only the success status.
        /// </summary>
        public int SetCustomRGBColor(byte R, byte G, byte B, byte LedNumber = 0)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[0x01] = 0x02;
            Buf[0x03] = R;
            Buf[0x04] = G;
            Buf[0x05] = B;
            Buf[0x06] = LedNumber;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            Buf = new byte[9];
            Buf[0x01] = 0x81;
            Buf[0x03] = LedNumber;
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;
            else
                return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Same request as GetRGBColor; it also returns reply byte 6 as CustomIndex.
        /// </summary>
        public int GetCustomRGBColor(ref byte CustomIndex, ref byte R, ref byte G, ref byte B, byte ColorIndex)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x81;
            Buf[3] = ColorIndex;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;

            R = Buf[0x03];
            G = Buf[0x04];
            B = Buf[0x05];
            CustomIndex = Buf[0x06];

            return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Command 0x03 with type, brightness, speed and auto in bytes 3 to 6. After a successful
        /// write the result is SaveOption's, so a failed save reports SETFEATURE_ERROR even though
        /// the mode was already sent.
        /// </summary>
        public int SetLEDMode(byte Type, byte Brightness, byte Speed, byte Auto)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x03;
            Buf[3] = Type;    //type
            Buf[4] = Brightness;    //Brighness
            Buf[5] = Speed;   //Speed
            Buf[6] = Auto;    //Auto

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);
            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;
            return SaveOption();
        }
        /// <summary>
        /// Request 0x83; reply bytes 3 to 6 map back to the same four fields that SetLEDMode
        /// writes.
        /// </summary>
        public int GetLEDMode(ref byte Type, ref byte Brightness, ref byte Speed, ref byte Auto)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x83;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;

            Type = Buf[0x03];
            Brightness = Buf[0x04];
            Speed = Buf[0x05];
            Auto = Buf[0x06];

            return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Command 0x05 followed by a fixed seven-byte sequence in bytes 2 to 8, sent once with no
        /// pause and no reply read.
        /// </summary>
        public int SaveOption()
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x05;
            Buf[2] = 0xAA;
            Buf[3] = 0x55;
            Buf[4] = 0xCC;
            Buf[5] = 0x99;
            Buf[6] = 0xBB;
            Buf[7] = 0x66;
            Buf[8] = 0xDD;

            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;
            return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Command 0x04 with the level in byte 3, followed by a read whose contents are discarded;
        /// Style_Music calls it with 95.
        /// </summary>
        public int SetADCLevel(byte Level = 255)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x04;
            Buf[3] = Level;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;
            else
                return GH70_Error.SUCCESS;
        }
        /// <summary>
        /// Request 0x84; the level comes back in reply byte 3.
        /// </summary>
        public int GetADCLevel(ref byte Level)
        {
            int r = 0;
            byte[] Buf = new byte[9];
            Buf[1] = 0x84;

            if (device == IntPtr.Zero)
            {
                return GH70_Error.HANDLE_ERROR;
            }

            Thread.Sleep(25);
            r = HID_Basic.SetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.SETFEATURE_ERROR;

            Thread.Sleep(25);
            r = HID_Basic.GetFeature(device, Buf, (uint)Buf.Length);

            if (r == GH70_Error.ERROR)
                return GH70_Error.GETFEATURE_ERROR;

            Level = Buf[0x03];

            return GH70_Error.SUCCESS;
        }

        /// <summary>
        /// R, G and B each need at least four entries, one for each of LEDs 0 to 3, or indexing
        /// throws. Colours are written first and the mode last, and the first result other than 1
        /// stops the sequence and is returned.
        /// </summary>
        public int Style_Static(byte[] R, byte[] G, byte[] B, byte Brightness = 10)
        {
            int r = SetRGBColor(R[0], G[0], B[0], 0);
            if (r != 1) return r;
            r = SetRGBColor(R[1], G[1], B[1], 1);
            if (r != 1) return r;
            r = SetRGBColor(R[2], G[2], B[2], 2);
            if (r != 1) return r;
            r = SetRGBColor(R[3], G[3], B[3], 3);
            if (r != 1) return r;

            // Brightness is scaled by 10 in byte arithmetic: the default 10 gives 100, and values
            // above 25 wrap, so 26 gives 260 - 256 = 4.
            r = SetLEDMode(0x01, (byte)(10 * Brightness), 0x00, 0x00);
            if (r != 1) return r;
            return r;
        }
        public int Style_Breathing(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2, byte CustomColorNumber = 0)
        {
            int r = 0;
            byte speed = 3;
            // Checked before any write, so a count of 10 or more sends nothing to the device.
            if (CustomColorNumber > 9) return GH70_Error.DATA_ERROR;
            // Speeds 1, 2 and 3 map to device values 0, 3 and 8; any other input gets 3, the same
            // as 2.
            switch (Speed)
            {
                case 1:
                    speed = 0;
                    break;
                case 2:
                    speed = 3;
                    break;
                case 3:
                    speed = 8;
                    break;
                default:
                    speed = 3;
                    break;
            }
            // Zero custom colours uses the four fixed LED colours with auto byte 0; any other
            // count takes the custom path below, which writes slots and sets auto byte 2.
            if (CustomColorNumber == 0)
            {
                r = SetRGBColor(R[0], G[0], B[0], 0);
                if (r != 1) return r;
                r = SetRGBColor(R[1], G[1], B[1], 1);
                if (r != 1) return r;
                r = SetRGBColor(R[2], G[2], B[2], 2);
                if (r != 1) return r;
                r = SetRGBColor(R[3], G[3], B[3], 3);
                if (r != 1) return r;
                r = SetLEDMode(0x02, (byte)(10 * Brightness), speed, 0x00);
                if (r != 1) return r;
                return r;
            }
            else
            {
                // Writes slots 0 to CustomColorNumber - 1, so the arrays need at least that many
                // entries. With 3 colours it sends three writes with Index 3 and CustomIndex 0, 1
                // and 2.
                for (byte i = 0; i < CustomColorNumber; i++)
                {
                    r = SetCustomRGBColor(CustomColorNumber, (byte)R[i], (byte)G[i], (byte)B[i], (byte)i);
                    if (r != 1) return r;
                }
                r = SetLEDMode(0x02, (byte)(10 * Brightness), speed, 0x02);
                return r;
            }

        }
        public int Style_Wave(byte Brightness = 10, byte Speed = 2)
        {
            int r = 0;
            // Speeds 1, 2 and 3 become 20, 40 and 80, and other values 50; this style writes no
            // colours and sets auto byte 1.
            byte speed = 50;
            switch (Speed)
            {
                case 1:
                    speed = 20;
                    break;
                case 2:
                    speed = 40;
                    break;
                case 3:
                    speed = 80;
                    break;
                default:
                    speed = 50;
                    break;
            }
            r = SetLEDMode(0x07, (byte)(10 * Brightness), speed, 0x01);
            if (r != 1) return r;
            return r;
        }
        /// <summary>
        /// Mode 0x03 with the same 0/3/8 speed mapping as Style_Breathing and no colour writes.
        /// </summary>
        public int Style_Cycle(byte Brightness = 10, byte Speed = 2)
        {
            int r = 0;
            byte speed = 3;
            switch (Speed)
            {
                case 1:
                    speed = 0;
                    break;
                case 2:
                    speed = 3;
                    break;
                case 3:
                    speed = 8;
                    break;
                default:
                    speed = 3;
                    break;
            }
            r = SetLEDMode(0x03, (byte)(10 * Brightness), speed, 0x00);
            if (r != 1) return r;
            return r;
        }
        public int Style_Style_OnceTwinkle(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2)
        {
            int r = 0;
            // Speeds 1, 2 and 3 become 25, 75 and 225, and other values 50; colours for LEDs 0 to
            // 3 are written before mode 0x04.
            byte speed = 50;
            switch (Speed)
            {
                case 1:
                    speed = 25;
                    break;
                case 2:
                    speed = 75;
                    break;
                case 3:
                    speed = 225;
                    break;
                default:
                    speed = 50;
                    break;
            }
            r = SetRGBColor(R[0], G[0], B[0], 0);
            if (r != 1) return r;
            r = SetRGBColor(R[1], G[1], B[1], 1);
            if (r != 1) return r;
            r = SetRGBColor(R[2], G[2], B[2], 2);
            if (r != 1) return r;
            r = SetRGBColor(R[3], G[3], B[3], 3);
            if (r != 1) return r;
            r = SetLEDMode(0x04, (byte)(10 * Brightness), speed, 0x00);
            if (r != 1) return r;

            return r;
        }
        public int Style_Style_TwiceTwinkle(byte[] R, byte[] G, byte[] B, byte Brightness = 10, byte Speed = 2)
        {
            int r = 0;
            // Speed 1 and any unlisted value both give 50, while 2 and 3 give 100 and 250; the
            // mode written is 0x05.
            byte speed = 50;
            switch (Speed)
            {
                case 1:
                    speed = 50;
                    break;
                case 2:
                    speed = 100;
                    break;
                case 3:
                    speed = 250;
                    break;
                default:
                    speed = 50;
                    break;
            }
            r = SetRGBColor(R[0], G[0], B[0], 0);
            if (r != 1) return r;
            r = SetRGBColor(R[1], G[1], B[1], 1);
            if (r != 1) return r;
            r = SetRGBColor(R[2], G[2], B[2], 2);
            if (r != 1) return r;
            r = SetRGBColor(R[3], G[3], B[3], 3);
            if (r != 1) return r;
            r = SetLEDMode(0x05, (byte)(10 * Brightness), speed, 0x00);
            if (r != 1) return r;
            return r;
        }
        public int Style_Music(byte[] R, byte[] G, byte[] B, byte Brightness = 10)
        {
            int r = SetRGBColor(R[0], G[0], B[0], 0);
            if (r != 1) return r;
            r = SetRGBColor(R[1], G[1], B[1], 1);
            if (r != 1) return r;
            r = SetRGBColor(R[2], G[2], B[2], 2);
            if (r != 1) return r;
            r = SetRGBColor(R[3], G[3], B[3], 3);
            if (r != 1) return r;
            // The ADC level is set to 95 before the mode change, so a failed level write leaves
            // the mode unchanged.
            r = SetADCLevel(95);
            if (r != 1) return r;
            // Mode 0x06 with a fixed speed byte of 2 and auto 0.
            r = SetLEDMode(0x06, (byte)(10 * Brightness), 0x02, 0x00);
            if (r != 1) return r;
            return r;
        }
    }
}
