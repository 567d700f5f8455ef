/*
 * Drives a HID lighting device with vendor ID 0x1FC9 through HID_Basic. Init opens the device and
 * stores its handle, SetColor sends one 16-byte feature report built from its arguments, and
 * CloseDevice releases the handle. SetColor and CloseDevice both need Init to have succeeded
 * first.
 */
using System;

namespace MysticLight_AllDevice.Device.CPU_FAN.FrozrXL
{
    public class DraveLia_0x1FC9_Sync
    {
        private IntPtr Device_DraveLia_0x1FC9;

        /// <summary>
        /// Values start at 1, but SetColor takes a raw byte and does not check it against these
        /// values.
        /// </summary>
        public enum mode
        {
            Static = 1,
            Flashing = 2,
            Doubleflashing = 3,
            Breathing = 4,
            Random = 5,
            Off = 6,
            Music = 7,
            Rainbow = 8
        }


        public DraveLia_0x1FC9_Sync()
        {
        }

        public bool Init()
        {
            Device_DraveLia_0x1FC9 = HID_Basic.openMyDevice(0x1fc9, 11, 0, 0, 1);
            if (Device_DraveLia_0x1FC9 != IntPtr.Zero)
                return true;
            else
                return false;
        }

        static public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(0x1fc9, 11, 0, 0) == 1)
                return true;
            else
                return false;
        }

        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(Device_DraveLia_0x1FC9) == 1)
            {
                // The handle is cleared only when the close returns 1; a failed close keeps it.
                Device_DraveLia_0x1FC9 = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        public bool SetColor(byte style, byte R, byte G, byte B, byte brightness = 10, byte speed = 4, byte keep = 0)
        {
            // The report is id 0x02 followed by the seven arguments in order, and bytes 8–15 stay
            // zero. No argument is clamped, so out-of-range values go to the device as given.
            byte[] data = new byte[16];
            data[0] = 0x02;
            data[1] = style;
            data[2] = R;
            data[3] = G;
            data[4] = B;
            data[5] = brightness;
            data[6] = speed;
            data[7] = keep;

            if (HID_Basic.SetFeature(Device_DraveLia_0x1FC9, data, 16) == 1)
                return true;
            else
                return false;
        } 
    }
}
