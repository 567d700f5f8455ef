using System;

namespace NORMEDEX
{
    /// <summary>
    /// Drives one HID device with a fixed VID/PID; every mode method sends a fixed run of 65-byte
    /// reports and reads a 65-byte reply after each write.
    /// </summary>
    class AMD_Prism_LED
    {
        /// <summary>
        /// Static, so shared by all instances: once any mode method has blanked the LEDs, later
        /// calls skip the blanking until Init resets this flag.
        /// </summary>
        static bool InitOffFilter = false;

        /// <summary>
        /// Static and set only by Init and IsDeviceConnect; every mode method except
        /// AMD_Prism_AllLED_OFF returns false at once while it is false.
        /// </summary>
        static bool AMDDevice = false;

        // Merecury
        public const int VID_FAN = 0x2516;
        public const int PID_FAN = 0x51;

        /// <summary>
        /// One report ID byte plus 64 data bytes; Set_SendData and Get_ReceiveData reject any
        /// buffer shorter than this.
        /// </summary>
        public const int MaxDataLength = 65;

        /// <summary>
        /// Stays IntPtr.Zero until Init succeeds, and goes back to zero after a successful
        /// CloseDevice.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        private struct cColor
        {
            private byte r;
            private byte g;
            private byte b;
        }

        //* May need pData[1]=PID_FAN; There are some commands (start with 1, 50...) won't affect pData[1].
        //* You can try to modify pData[1] with PID first, if not working then change it to Plan B.
        //* General commands (pData[1] use 0)
        //* Start with 0 (0x00), 30 (0x1E), 40 (0x28), 41 (0x29)
        //* It doesn't matter if you request to mainboard or GPU, just report ID=0
        //* You always set 65 bytes, then get 65 bytes.
        //* This is the standard HID Spec format, don't just send and receive 20~30 bytes only

        // Fix issue that when first apply is off, then apply color mode will keep light off.
        //
        // Reason: First you need to command all LED off firstly, then device will enter LED_OFF state.
        // Applied by On-Boards or Utility, software or firmware enter LED_ON state; Or you need to send cammand to change to LED_ON state manually.
        // Expected behavior: All LEDs on-boards status should not be changed if you only simply operator HID device port. Changed must be initialized.
        //
        // After this change: Device will be entered LED_OFF if you just open device port and close device port; or command turns LED off.

        // Open device before Usage, return value (true:Ok, false:Fail)
        public bool Init()
        {
            // Init clears InitOffFilter only on success, so a failed open leaves the old filter
            // state and marks the device absent.
            device = MsiHid.HID_Basic.openMyDevice_Read(VID_FAN, PID_FAN, 1, 0, 1);
            if (device!= IntPtr.Zero)
            {
                AMDDevice = true;
                InitOffFilter = false;
                return true;
            }
            AMDDevice = false;
            return false;
        }

        // Close Device, return value(true: Close success, false: Close fail);
        public bool CloseDevice()
        {
            // The handle is cleared only when the close reports 1; on failure it is kept.
            int Rel = MsiHid.HID_Basic.CloseDevice(device);
            if (Rel == 1)
            {
                device = new IntPtr(0);
                return true;
            }
            return false;
        }

        // Return Device status(true:Device connect, false:Device not found);
        static public bool IsDeviceConnect()
        {
            // This updates the static AMDDevice flag but leaves the handle alone, so a true result
            // does not mean Init has run.
            int Rel = MsiHid.HID_Basic.IsDeviceConnect(VID_FAN, PID_FAN, 1, 0);
            if (Rel == 1)
            {
                AMDDevice = true;
                return true;
            }
            AMDDevice = false;
            return false;
        }


        // Merecury(AMD Prism) SendData, Support Color Cycle
        //
        // Position 0, always be 0x00 in current version.
        // Position 1, 0x51 is Mercury light, other models can be different.
        // Position 4-17, light control. 
        //
        // 0x06 static color
        // 0x01 breathing
        // 0x02 color cycle
        //


        public bool Set_SendData(byte[] data)
        {
            int Rel;
            // Byte 0 is the report ID and must be 0; a short buffer or a nonzero first byte fails
            // before anything is written.
            if (data.Length < MaxDataLength || data[0] != 0) return false;

            // The whole array is written, so a buffer longer than 65 bytes sends its full length.
            Rel = MsiHid.HID_Basic.WriteDeviceOutput(device, data, (ulong)data.Length);
            if (Rel == 1)
                return true;
            return false;
        }

        // Default Data[0] always be 0
        // Data lenght must be equal or larger than 65 byte
        // Update Data by reference.
        public bool Get_ReceiveData(byte[] data)
        {
            int Rel;
            // Same rule as for sending: byte 0 must still be 0, and the reply overwrites the
            // caller's buffer in place.
            if (data.Length < MaxDataLength || data[0] != 0) return false;

            Rel = MsiHid.HID_Basic.ReadDeviceInput(device, data, (ulong)data.Length);
            if (Rel == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Sends three 0x2C frames that differ only in byte 5 (0x06, 0x05, then 0x00), then an 0xA0
        /// frame and an 0x28 frame; it stops at the first failed write or read.
        /// </summary>
        public bool AMD_Prism_AllLED_Static(byte r, byte g, byte b, byte bright)
        {
            byte[] Data = new byte[MaxDataLength];
            bool retVal = true;

            if (AMDDevice)
            {
                // The first colour call after Init blanks every LED first; its return value is
                // ignored and the filter is set even if blanking failed.
                if (InitOffFilter == false)
                {
                    AMD_Prism_AllLED_OFF(0, 0, 0, 0);
                    InitOffFilter = true;
                }
            }
            else
                return false;

            // Bytes past the 17-byte template stay 0xFF in all three 0x2C frames, because the
            // reply read into Data only replaces bytes 0 to 16 of the template.
            for (int i = 0; i < Data.Length; i++) // clean buffer
                Data[i] = 0xFF;

            byte[] p1 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x06, 0xFF, 0x00, 0x01, 0xFF, 0x4C, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p1, Data, 17);
            // Bytes 10 to 13 carry brightness, red, green and blue, and overwrite the template
            // values at those positions.
            Data[10] = bright;
            Data[11] = r;
            Data[12] = g;
            Data[13] = b;

            retVal &= Set_SendData(Data);
            // The reply is read into Data itself, so every byte after the next template copy comes
            // from the device reply and is not the 0xFF fill.
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p2 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x05, 0xFF, 0x00, 0x01, 0xFF, 0x4C, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p2, Data, 17);
            Data[10] = bright;
            Data[11] = r;
            Data[12] = g;
            Data[13] = b;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p3 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x00, 0xFF, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p3, Data, 17);
            Data[10] = bright;
            Data[11] = r;
            Data[12] = g;
            Data[13] = b;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            // The 0xA0 frame starts from all zeros; only the bytes set below are nonzero.
            Array.Clear(Data, 0, MaxDataLength);
            Data[1] = PID_FAN;
            Data[2] = 0xA0;
            Data[3] = 0x01;
            Data[6] = 0x03;
            Data[9] = 0x05;
            Data[10] = 0x06;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            // Bytes 3 and 1 keep their values from the device reply, which was read into Data over
            // the 0xA0 frame.
            Data[2] = 0x28;
            Data[5] = 0xE0;
            Data[6] = 0x00;
            Data[9] = 0;
            Data[10] = 0x00;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            return true;
        }

        /// <summary>
        /// Uses the same frame order as static mode, but the third 0x2C frame uses 0x02 in byte 5
        /// and speed goes into byte 6.
        /// </summary>
        public bool AMD_Prism_AllLED_ColorCycle(byte bright, byte speed)
        {
            byte[] Data = new byte[MaxDataLength];
            bool retVal = true;

            if (AMDDevice)
            {
                if (InitOffFilter == false)
                {
                    AMD_Prism_AllLED_OFF(0, 0, 0, 0);
                    InitOffFilter = true;
                }
            }
            else
                return false;

            for (int i = 0; i < Data.Length; i++) // clean buffer
                Data[i] = 0xFF;

            byte[] p1 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x06, 0x68, 0x00, 0x02, 0xFF, 0x7F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            Array.Copy(p1, Data, 17);
            // Speed overwrites the 0x68 in the template, and brightness overwrites the 0x7F.
            Data[6] = speed;       
            Data[10] = bright;    

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p2 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x05, 0x68, 0x00, 0x02, 0xFF, 0x7F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            Array.Copy(p2, Data, 17);
            Data[6] = speed;
            Data[10] = bright;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p3 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x02, 0x68, 0x00, 0xFF, 0xFF, 0x7F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            Array.Copy(p3, Data, 17);
            Data[6] = speed;
            Data[10] = bright;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Array.Clear(Data, 0, MaxDataLength);
            // Bytes 11 to 25 all hold the mode value 0x02; the breathing methods use 0x01 here and
            // the OFF method uses 0xFE.
            byte[] p4 = new byte[26] { 
                0x00, PID_FAN, 0xA0, 0x01, 0x00, 0x00, 0x03, 0x00, 0x00, 0x05, 0x06, 0x02, 0x02, 0x02, 0x02,
                0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02};
            Array.Copy(p4, Data, 26);
            retVal &= Set_SendData(Data);
            // From here on, failures still build up in retVal but are not checked, so this method
            // returns true once the three 0x2C frames succeed.
            retVal &= Get_ReceiveData(Data);

            Array.Clear(Data, 0, MaxDataLength);
            Data[1] = PID_FAN;
            Data[2] = 0x28;
            Data[5] = 0xE0;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);

            return true;
        }

        // r,g,b :0~255
        public bool AMD_Prism_AllLED_Breathing(byte r, byte g, byte b, byte bright, byte speed)
        {
            byte[] Data = new byte[MaxDataLength];
            bool retVal = true;

            if (AMDDevice)
            {
                if (InitOffFilter == false)
                {
                    AMD_Prism_AllLED_OFF(0, 0, 0, 0);
                    InitOffFilter = true;
                }
            }
            else
                return false;


            // The 0x80, 0x96 and 0x28 frames come before the colour frames, in the same order as
            // in AMD_Prism_AllLED_OFF.
            Array.Clear(Data, 0, MaxDataLength);
            // Byte 1 is 0x41 here and not PID_FAN; the next frame puts PID_FAN back.
            Data[1] = 0x41;
            Data[2] = 0x80;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Data[1] = PID_FAN;
            // Data now holds the previous reply, and only bytes 1 and 2 are changed before it is
            // sent.
            Data[2] = 0x96;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Data[1] = PID_FAN;
            Data[2] = 0x28;
            // Byte 5 set to 0xE0 matches the closing frame of every mode.
            Data[5] = 0xE0;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            // The fill resets the whole reply buffer, so bytes past the template are 0xFF again.
            for (int i = 0; i < Data.Length; i++) // clean buffer
                Data[i] = 0xFF;

            byte[] p1 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x06, 0x26, 0x20, 0x03, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p1, Data, 17);
            // Speed replaces 0x26 and brightness replaces 0xFF; byte 7 is 0x20 for a fixed colour
            // and 0xA0 in the random variant.
            Data[6] = speed;
            Data[10] = bright;
            Data[11] = r;
            Data[12] = g;
            Data[13] = b;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;


            byte[] p2 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x05, 0x26, 0x20, 0x03, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p2, Data, 17);
            Data[6] = speed;
            Data[10] = bright;
            Data[11] = r;
            Data[12] = g;
            Data[13] = b;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p3 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x01, 0x26, 0x20, 0x03, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p3, Data, 17);
            Data[6] = speed;
            Data[10] = bright;
            Data[11] = r;
            Data[12] = g;
            Data[13] = b;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Array.Clear(Data, 0, MaxDataLength);
            byte[] p4 = new byte[26] { 
                0x00, PID_FAN, 0xA0, 0x01, 0x00, 0x00, 0x03, 0x00, 0x00, 0x05, 0x06, 0x01, 0x01, 0x01, 0x01,
                0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01};
            Array.Copy(p4, Data, 26);

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Array.Clear(Data, 0, MaxDataLength);
            Data[1] = PID_FAN;
            Data[2] = 0x28;
            Data[5] = 0xE0;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            return true;
        }

        /// <summary>
        /// Same sequence as AMD_Prism_AllLED_Breathing with byte 7 set to 0xA0 and no colour bytes;
        /// speed goes into byte 6 and brightness into byte 10 of each 0x2C frame.
        /// </summary>
        public bool AMD_Prism_AllLED_BreathingRandom(byte bright, byte speed)
        {
            byte[] Data = new byte[MaxDataLength];
            bool retVal = true;

            if (AMDDevice)
            {
                if (InitOffFilter == false)
                {
                    AMD_Prism_AllLED_OFF(0, 0, 0, 0);
                    InitOffFilter = true;
                }
            }
            else
                return false;


            Array.Clear(Data, 0, MaxDataLength);
            Data[1] = 0x41;
            Data[2] = 0x80;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;


            Data[1] = PID_FAN;
            Data[2] = 0x96;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Data[1] = PID_FAN;
            Data[2] = 0x28;
            Data[5] = 0xE0;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            for (int i = 0; i < Data.Length; i++) // clean buffer
                Data[i] = 0xFF;

            // Bytes 11 to 13 keep the template values here because nothing overwrites them.
            byte[] p1 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x06, 0x26, 0xA0, 0x03, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p1, Data, 17);
            Data[6] = speed;
            Data[10] = bright;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;


            byte[] p2 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x05, 0x26, 0xA0, 0x03, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p2, Data, 17);
            Data[6] = speed;
            Data[10] = bright;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p3 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x01, 0x26, 0xA0, 0x03, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x00 };
            Array.Copy(p3, Data, 17);
            Data[6] = speed;
            Data[10] = bright;

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Array.Clear(Data, 0, MaxDataLength);
            byte[] p4 = new byte[26] { 
                0x00, PID_FAN, 0xA0, 0x01, 0x00, 0x00, 0x03, 0x00, 0x00, 0x05, 0x06, 0x01, 0x01, 0x01, 0x01,
                0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01 };
            Array.Copy(p4, Data, 26);

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Array.Clear(Data, 0, MaxDataLength);
            Data[1] = PID_FAN;
            Data[2] = 0x28;
            Data[5] = 0xE0;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            return true;
        }

        // OFF mode will be stop response all command except select CMD 0x3D for switch ON mode
        // If enter OFF mode and press dial or power mode to OFF, then LED will on again. That's hardware behavior
        // HW termination reason, you want to turn off again, just lose your power.
        public bool AMD_Prism_AllLED_OFF(byte r, byte g, byte b, byte bright)
        {
            // This method does not check AMDDevice or InitOffFilter, so it also runs as the forced
            // first-use blanking from the other modes.
            byte[] Data = new byte[MaxDataLength];
            bool retVal = true;


            // The frame with 0x41 in byte 1 and 0x80 in byte 2 starts every off and breathing
            // sequence.
            Array.Clear(Data, 0, MaxDataLength);
            Data[1] = 0x41;
            Data[2] = 0x80;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Data[1] = PID_FAN;
            Data[2] = 0x96;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Data[1] = PID_FAN;
            Data[2] = 0x28;
            Data[5] = 0xE0;
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            // Its parameters are never read; the colour and brightness bytes come only from the
            // templates.
            for (int i = 0; i < Data.Length; i++) // clean buffer
                Data[i] = 0xFF;

            // Byte 8 is 0x00 here, where the static frames use 0x01, and bytes 11 to 13 stay zero.
            byte[] p1 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x06, 0xFF, 0x00, 0x00, 0xFF, 0xFF, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            Array.Copy(p1, Data, 17);
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            byte[] p2 = new byte[17] {
                    0x00, PID_FAN, 0x2C, 0x01, 0x00, 0x05, 0xFF, 0x00, 0x00, 0xFF, 0xFF, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            Array.Copy(p2, Data, 17);

            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;

            Array.Clear(Data, 0, MaxDataLength);
            // The final 0xA0 frame writes 0xFE into all fifteen mode bytes, and no 0x28 frame
            // follows it, unlike the other modes.
            byte[] p3 = new byte[26] { 
            0x00, PID_FAN, 0xA0, 0x01, 0x00, 0x00, 0x03, 0x00, 0x00, 0x05, 0x06, 0xFE, 0xFE, 0xFE, 0xFE,
            0xFE, 0xFE, 0xFE, 0xFE, 0xFE, 0xFE, 0xFE, 0xFE, 0xFE, 0xFE, 0xFE };
            Array.Copy(p3, Data, 26);
            retVal &= Set_SendData(Data);
            retVal &= Get_ReceiveData(Data);
            if (!retVal)
                return false;
            return true;
        }




    }

}
