/*
 * Keeps the lighting state of four LED zones in one 70-byte feature report and sends it to a HID
 * device with VID 0x0DB0 and PID 0x48D1; it also sends 64-byte command reports for volume,
 * firmware queries and an MCU reset. Init fills the buffer with defaults and then opens the
 * device. Set_JRGB1, Set_JRGB2, Set_JFAN1 and Set_JFAN2 only write their zone's slice of the
 * shared Data buffer. Nothing reaches the device until Set_Apply or Set_SyncStatic sends the
 * buffer through Set_AllBoard. Every send and query uses the handle that Init stored, so Init must
 * come first.
 */
using System;
using System.Collections.Generic;

namespace MysticLight_AllDevice.Device.CPU_FAN.MS4425
{
    public class Nuvoton_MS4425_CPUFAN
    {
        /// <summary>
        /// Each value is the raw mode byte written into a zone's slice and also the row index into
        /// the speed tables, so the table rows have to follow this numbering.
        /// </summary>
        public enum Enum_LightingMode
        {
            Disable = 0x00,
            NoAnimation = 0x01,
            Breathing = 0x02,
            Flashing = 0x03,
            DoubleFlashing = 0x04,
            Lighting = 0x05,
            SyveNix = 0x06,
            Meteor = 0x07,
            WaterDrop = 0x08,
            TalleNo = 0x09,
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

        public const int VID_MS4425 = 0x0DB0;
        public const int PID_MS4425 = 0x48D1;
        /// <summary>
        /// Length of the lighting feature report; Data, Set_AllBoard's length check and the
        /// SetFeature call all use it.
        /// </summary>
        private const byte MaxDataLength = 70;
        /// <summary>
        /// Equals the row count of SpeedArray_JRGB, which is 11, and also serves as the index of
        /// the JRGB2 mode byte in Set_JRGB2.
        /// </summary>
        public const int MaxStyleNumber_JRGB = 11;
        /// <summary>
        /// Equals the row count of SpeedArray_JFAN, which is 43; a mode of 43 or more would index
        /// past that table and throw.
        /// </summary>
        public const int MaxStyleNumber_JFAN = 43;
        /// <summary>
        /// Handle from Init; it is zero until Init runs and zero again after a successful
        /// CloseDevice.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Report image shared by all Set_ methods. Byte 0 is 0x52. The zones sit at bytes 1–7,
        /// 11–17, 21–27 and 31–37, each laid out as mode, R, G, B, brightness, speed low, speed
        /// high. Byte 69 is the save flag, and all other bytes stay zero after a reset.
        /// </summary>
        private Byte[] Data = new Byte[MaxDataLength];

        /// <summary>
        /// Speed table per mode, with three columns for speed 0 to 2; read by the JRGB Set_
        /// methods for the modes it holds, while the JFAN ones use SpeedArray_JFAN.
        /// </summary>
        readonly int[,] SpeedArray_JRGB = new int[,] {
            /*Disable*/
			{0, 0, 0},
            /*NoAnimation*/
            {5, 14, 23},
            /*Breathing*/
            {250, 375, 500},
            /*Flashing*/
            {40, 60, 80},
            /*DoubleFlashing*/
            {32, 48, 64},
            /*Lighting*/
            {15, 23, 30},
            /*SyveNix*/
            {10, 30, 50},
            /*Meteor*/
            {10, 35, 60},
            /*WaterDrop*/
            {32, 48, 64},
            /*TalleNo*/
            {32, 48, 64},
            /*POP*/
            {250, 375, 500}
        };

        /// <summary>
        /// Rows follow Enum_LightingMode up to Stack at row 36, and six more rows fill rows 37–42,
        /// so every mode byte from 0 to 42 has a speed. Columns are speeds 0, 1 and 2; values reach
        /// 500, so each needs two bytes.
        /// </summary>
        readonly int[,] SpeedArray_JFAN = new int[,] {
            /*Disable*/
			{0, 0, 0},
            /*NoAnimation*/
            {5, 14, 23},
            /*Breathing*/
            {250, 375, 500},
            /*Flashing*/
            {40, 60, 80},
            /*DoubleFlashing*/
            {32, 48, 64},
            /*Lighting*/
            {15, 23, 30},
            /*SyveNix*/
            {80, 115, 150},
            /*Meteor*/
            {50, 85, 120},
            /*WaterDrop*/
            {50, 85, 120},
            /*TalleNo*/
            {10, 30, 50},
            /*POP*/
            {50, 85, 120},
            /*RAP*/
            {50, 85, 120},
            /*JAZZ*/
            {50, 85, 120},
            /*Play*/
            {50, 85, 120},
            /*Movie*/
            {50, 85, 120},
            /*ColorRing*/
            {50, 85, 120},
            /*Planetary*/
            {50, 85, 120},
            /*DoubleMeteor*/
            {40, 80, 120},
            /*Energy*/
            {40, 80, 120},
            /*Blink*/
            {10, 35, 60},
            /*Clock*/
            {10, 35, 60},
            /*ColorPulse*/
            {30, 40, 50},
            /*ColorShift*/
            {30, 40, 50},
            /*ColorWave*/
            {50, 85, 120},
            /*Marquee*/
            {10, 35, 60},
            /*Rainbow*/
            {50, 85, 120},
            /*RainbowWave*/
            {50, 85, 120},
            /*Visor*/
            {10, 35, 60},
            /*JRainbow*/
            {50, 85, 120},
            /*RainbowFlahing*/
            {50, 85, 120},
            /*RainbowDoubleFlashing*/
            {10, 35, 60},
            /*Random*/
            {10, 35, 60},
            /*FANControl*/
            {10, 35, 60},
            /*Disable2*/
            {32, 48, 64},
            /*ColorRingFlashing*/
            {32, 48, 64},
            /*ColorRingDoubleFlashing*/
            {32, 48, 64},
            /*Stack*/
            {5, 14, 23},
            /*POP*/
            {250, 375, 500},
            /*ColorRing*/
            {50, 85, 120},
            /*Planetary*/
            {50, 85, 120},
            /*DoubleMeteor*/
            {50, 85, 120},
            /*Energy*/
            {40, 60, 80},
            /*Stack*/
            {250, 375, 500}
        };

        public Nuvoton_MS4425_CPUFAN()
        {
        }

        public bool Init()
        {
            // The buffer is reset before the open, so it holds valid defaults even when the open
            // fails and the caller applies it later.
            ResetDataToDefault();
            // A failed open returns IntPtr.Zero, which makes Init return false.
            device = HID_Basic.openMyDevice_Read(VID_MS4425, PID_MS4425, 0, 0, 1);
            if (device != IntPtr.Zero)
                return true;
            else
                return false;
        }

        public bool CloseDevice()
        {
            // The handle is cleared only when the close returns 1; a failed close leaves it in
            // place.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Static and needs no open handle, so it can be called before Init.
        /// </summary>
        public static bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_MS4425, PID_MS4425, 0, 0) == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// For JRGB1
        /// </summary>
        /// <param name="mode">Enum_LightingMode</param>
        /// <param name="brightness">0-10</param>
        /// <param name="speed">0-2</param>
        public void Set_JRGB1(byte mode, byte R, byte G, byte B, byte brightness = 10, byte speed = 1)
        {
            // Brightness above 10 is cut to 10 and speed above 2 is cut to 2. The mode is not
            // checked, so it must be a valid table row.
            byte bright = brightness;
            byte _speed = speed;
            if (bright > 10)
                bright = 10;
            if (_speed > 2)
                _speed = 2;

            this.Data[0] = 0x52;
            // Mode, colour and brightness go to bytes 1–5 of the report.
            this.Data[1] = mode;
            this.Data[2] = R;
            this.Data[3] = G;
            this.Data[4] = B;
            this.Data[5] = bright;
            // Speed value is split little-endian; for example Breathing at speed 1 gives 375 =
            // 0x0177, stored as 0x77 then 0x01.
            // A mode past the JRGB table's rows, a fan effect, takes the fans' speeds.
            int[,] speedArray = mode < this.SpeedArray_JRGB.GetLength(0) ? this.SpeedArray_JRGB : this.SpeedArray_JFAN;
            this.Data[6] = (byte)(speedArray[mode, _speed] & 0xFF);
            this.Data[7] = (byte)((speedArray[mode, _speed] >> 8) & 0xFF);

        }

        /// <summary>
        /// For JRGB2
        /// </summary>
        /// <param name="mode">Enum_LightingMode</param>
        /// <param name="brightness">0-10</param>
        /// <param name="speed">0-2</param>
        public void Set_JRGB2(byte mode, byte R, byte G, byte B, byte brightness = 10, byte speed = 1)
        {
            byte bright = brightness;
            byte _speed = speed;
            if (bright > 10)
                bright = 10;
            if (_speed > 2)
                _speed = 2;

            this.Data[0] = 0x52;
            // JRGB2 uses bytes 11–17, the same seven-field layout as JRGB1 moved up by ten.
            this.Data[MaxStyleNumber_JRGB] = mode;
            this.Data[12] = R;
            this.Data[13] = G;
            this.Data[14] = B;
            this.Data[15] = bright;
            // A mode past the JRGB table's rows, a fan effect, takes the fans' speeds.
            int[,] speedArray = mode < this.SpeedArray_JRGB.GetLength(0) ? this.SpeedArray_JRGB : this.SpeedArray_JFAN;
            // Uses the same little-endian split as Set_JRGB1; for example, Flashing at speed 2
            // gives 80, stored as 0x50 then 0x00.
            this.Data[16] = (byte)(speedArray[mode, _speed] & 0xFF);
            this.Data[17] = (byte)((speedArray[mode, _speed] >> 8) & 0xFF);
        }

        /// <summary>
        /// For JFAN1
        /// </summary>
        /// <param name="mode">Enum_LightingMode</param>
        /// <param name="brightness">0-10</param>
        /// <param name="speed">0-2</param>
        public void Set_JFAN1(byte mode, byte R, byte G, byte B, byte brightness = 10, byte speed = 1)
        {
            // Clamped the same way as the JRGB methods, but the speed always comes from
            // SpeedArray_JFAN; for example, SyveNix at speed 0 gives 80 here against 10 in the
            // JRGB methods.
            byte bright = brightness;
            byte _speed = speed;
            if (bright > 10)
                bright = 10;
            if (_speed > 2)
                _speed = 2;

            this.Data[0] = 0x52;
            // JFAN1 occupies bytes 21–27.
            this.Data[21] = mode;
            this.Data[22] = R;
            this.Data[23] = G;
            this.Data[24] = B;
            this.Data[25] = bright;
            this.Data[26] = (byte)(this.SpeedArray_JFAN[mode, _speed] & 0xFF);
            this.Data[27] = (byte)((this.SpeedArray_JFAN[mode, _speed] >> 8) & 0xFF);
        }

        /// <summary>
        /// For JFAN2
        /// </summary>
        /// <param name="mode">Enum_LightingMode</param>
        /// <param name="brightness">0-10</param>
        /// <param name="speed">0-2</param>
        public void Set_JFAN2(byte mode, byte R, byte G, byte B, byte brightness = 10, byte speed = 1)
        {
            byte bright = brightness;
            byte _speed = speed;
            if (bright > 10)
                bright = 10;
            if (_speed > 2)
                _speed = 2;

            this.Data[0] = 0x52;
            // JFAN2 occupies bytes 31–37, with the speed written low byte then high byte as in the
            // other zones.
            this.Data[31] = mode;
            this.Data[32] = R;
            this.Data[33] = G;
            this.Data[34] = B;
            this.Data[35] = bright;
            this.Data[36] = (byte)(this.SpeedArray_JFAN[mode, _speed] & 0xFF);
            this.Data[37] = (byte)((this.SpeedArray_JFAN[mode, _speed] >> 8) & 0xFF);
        }

        /// <summary>
        /// Apply the last completed data 
        /// </summary>
        /// <param name="saveToDevice"> true or false? if true, It will be write in the SPI ROM,(Plug and  play)</param>
        public bool Set_Apply(bool saveToDevice)
        {
            // Byte 69 is the last byte of the report. The flag is written into the shared buffer,
            // so it stays set for later sends until something overwrites it.
            if (saveToDevice)
                Data[69] = 0x01;
            else
                Data[69] = 0x00;

            // Sends the whole buffer, so all four zones go out together whether or not they
            // changed since the last send.
            return Set_AllBoard(Data);
        }

        /// <summary>
        /// Quick sync static is used to make all LED supports Mystic Light Feature have the same color.
        /// </summary>
        /// <param name="R">Red Value 0x00 - 0xFF</param>
        /// <param name="G">Green Value 0x00 - 0xFF</param>
        /// <param name="B">Blue Value 0x00 - 0xFF</param>
        /// <param name="brightness">0~10</param>
        public bool Set_SyncStatic(byte R, byte G, byte B, byte brightness = 10)
        {
            // A fresh zeroed buffer drops all earlier zone settings, including the save flag,
            // before the four zones are filled.
            this.Data = new Byte[MaxDataLength];

            // NoAnimation at speed 0 gives 5 from either table, stored as 0x05, 0x00 in each zone.
            Set_JRGB1((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.NoAnimation, R, G, B, brightness, 0);
            Set_JRGB2((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.NoAnimation, R, G, B, brightness, 0);
            Set_JFAN1((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.NoAnimation, R, G, B, brightness, 0);
            Set_JFAN2((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.NoAnimation, R, G, B, brightness, 0);

            // Sent without the save flag, so only the current state changes.
            return Set_Apply(false);
        }

        public void ResetDataToDefault()
        {
            // The buffer is zeroed, then every zone gets mode Disable with red, brightness 10 and
            // speed 1. Disable's speeds are 0, so each speed pair stays 0x00, 0x00. Nothing is
            // sent to the device here.
            this.Data = new Byte[MaxDataLength];

            Set_JRGB1((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.Disable, 0xFF, 0x00, 0x00, 10, 1);
            Set_JRGB2((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.Disable, 0xFF, 0x00, 0x00, 10, 1);
            Set_JFAN1((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.Disable, 0xFF, 0x00, 0x00, 10, 1);
            Set_JFAN2((byte)Nuvoton_MS4425_CPUFAN.Enum_LightingMode.Disable, 0xFF, 0x00, 0x00, 10, 1);
        }

        /// <param name="data">data length must equal 70 byte</param>
        public bool Set_AllBoard(byte[] data)
        {
            // A short array, or one that does not start with 0x52, is rejected without touching
            // the device. A longer array passes, but only 70 is given as the length.
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != (0x52) || data.Length < MaxDataLength)
                return false;

            // SetFeature returning 1 is the only success case.
            if (HID_Basic.SetFeature(device, data, MaxDataLength) == 1)
                return true;
            else
                return false;
        }

        public bool Set_Volume(byte main, byte left, byte right)
        {
            int ret = 1;
            // Command reports are 64 bytes. The filler 0xCC stays in every byte the command does
            // not set, including byte 2.
            Byte[] buf = new Byte[0x40];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = 0xcc;

            byte _main = main;
            byte _left = left;
            byte _right = right;

            // Each level is capped at 0x64, which is 100; for example, 150 is sent as 100.
            if (_main > 0x64) _main = 0x64;
            if (_left > 0x64) _left = 0x64;
            if (_right > 0x64) _right = 0x64;

            // Byte 0 is 0x01 and byte 1 is the command code, here 0xC0. The firmware and reset
            // commands use the same two-byte header with other codes.
            buf[0] = 0x01;
            buf[1] = 0xc0;
            buf[3] = _main;
            buf[4] = _left;
            buf[5] = _right;

            // ret starts at 1 and is ANDed with each call's result, so it stays 1 only when every
            // call returned 1.
            ret &= HID_Basic.WriteDeviceOutput(device, buf, (UInt32)buf.Length);

            if (ret == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int ret = 1;

            Byte[] buf = new Byte[0x40];
            Byte[] recbuf = new Byte[0x40];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = 0xcc;

            // Writes command 0xB0 and then reads a 64-byte reply whose byte 2 holds the version as
            // two nibbles.
            buf[0] = 0x01;
            buf[1] = 0xB0;

            ret &= HID_Basic.WriteDeviceOutput(device, buf, (UInt32)buf.Length);
            // The 1 ms pause between the write and the read gives the device time to prepare its
            // reply.
            System.Threading.Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, recbuf, (UInt32)recbuf.Length);

            // For example, a reply byte of 0x23 gives highVersion 2 and lowVersion 3. The outputs
            // are set from recbuf even when a call failed, so check the return value before using
            // them.
            highVersion = (byte)(recbuf[2] >> 4);
            lowVersion = (byte)(recbuf[2] & 0x0F);

            if (ret == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int ret = 1;

            Byte[] buf = new Byte[0x40];
            Byte[] recbuf = new Byte[0x40];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = 0xcc;

            buf[0] = 0x01;
            // Same exchange as Get_FwVersion_APROM, but with command code 0xB6; the version is
            // read from byte 2 in the same way.
            buf[1] = 0xB6;

            ret &= HID_Basic.WriteDeviceOutput(device, buf, (UInt32)buf.Length);
            System.Threading.Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, recbuf, (UInt32)recbuf.Length);

            highVersion = (byte)(recbuf[2] >> 4);
            lowVersion = (byte)(recbuf[2] & 0x0F);

            if (ret == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int ret = 1;

            Byte[] buf = new Byte[0x40];
            Byte[] recbuf = new Byte[0x40];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = 0xcc;

            buf[0] = 0x01;
            // Command 0xB4; the two checksum bytes come from bytes 8 and 9 of the reply, high byte
            // first.
            buf[1] = 0xB4;

            ret &= HID_Basic.WriteDeviceOutput(device, buf, (UInt32)buf.Length);
            System.Threading.Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, recbuf, (UInt32)recbuf.Length);

            highCheckSum = (byte)(recbuf[8]);
            lowCheckSum = (byte)(recbuf[9]);

            if (ret == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int ret = 1;

            Byte[] buf = new Byte[0x40];
            Byte[] recbuf = new Byte[0x40];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = 0xcc;

            buf[0] = 0x01;
            // Same as Get_FwCheckSum_APROM, but with command code 0xB8.
            buf[1] = 0xB8;

            ret &= HID_Basic.WriteDeviceOutput(device, buf, (UInt32)buf.Length);
            System.Threading.Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, recbuf, (UInt32)recbuf.Length);

            highCheckSum = (byte)(recbuf[8]);
            lowCheckSum = (byte)(recbuf[9]);

            if (ret == 1)
                return true;
            else
                return false;
        }

        public bool Set_ResetMCU()
        {
            int ret = 1;

            Byte[] buf = new Byte[0x40];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = 0xcc;

            buf[0] = 0x01;
            // Command 0xD0 reads no reply, so true only means the write succeeded.
            buf[1] = 0xd0;

            ret &= HID_Basic.WriteDeviceOutput(device, buf, (UInt32)buf.Length);

            if (ret == 1)
                return true;
            else
                return false;
        }
    }
}
