/*
 * Drives a USB HID lighting controller through FeatureData, a 162-byte LED settings image, and
 * uses 64-byte command reports for firmware queries, volume and reset. The constructor fills the
 * image with default styles. Set_StyleSetting and Set_BoardSyncSetting change it in memory only,
 * and nothing reaches the device until Set_SendLedSetting or Set_AllBoard sends it as a feature
 * report. Get_CurrentLedSetting works the other way and overwrites the image with the device's
 * copy. Init must succeed first, because every exchange uses the handle it stores, and CloseDevice
 * clears that handle again.
 */
using MsiHid;
using System;
using System.Threading;

namespace NORMEDEX
{
    public class MSI_B926_LED
    {
        /// <summary>
        /// Vendor and product IDs that Init and IsDeviceConnect pass to HID_Basic to find the
        /// running controller.
        /// </summary>
        public const int PID_B926 = 47398;
        public const int VID_B926 = 5218;

        public const int VID_B926_Boot = 1046;
        public const int PID_B926_Boot = 16128;

        /// <summary>
        /// Size of the feature report: byte 0 must hold 0x52, LED area blocks start at offsets 11
        /// to 71, and byte 161 carries the save flag written by Set_SendLedSetting.
        /// </summary>
        public const int MaxDataLength = 162;

        /// <summary>
        /// Stays IntPtr.Zero until Init succeeds and is reset to it after CloseDevice succeeds;
        /// every I/O method passes it to HID_Basic as it is.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        /// <summary>
        /// In-memory LED image that the style setters edit and Set_SendLedSetting transmits;
        /// Get_CurrentLedSetting replaces its contents from the device.
        /// </summary>
        public Byte[] FeatureData = new byte[MaxDataLength];

        /// <summary>
        /// Each value is the FeatureData offset where that area's block begins; Set_StyleSetting
        /// writes from the offset up to offset + 8.
        /// </summary>
        public enum Enum_LEDArea : int
        {
            JRAINBOW1 = 11,
            Board = 41,
            OnboardLED1 = 51,
            OnboardLED2 = 61,
            OnboardLED3 = 71
        }
        public enum Enum_LightingMode : int
        {
            Disable = 0,
            NoAnimation = 1,
            Breathing = 2,
            Flashing = 3,
            DoubleFlashing = 4,
            Lighting = 5,
            MSIMarquee = 6,
            Meteor = 7,
            WaterDrop = 8,
            MSIRainbow = 9,
            POP = 10,
            RAP = 11,
            JAZZ = 12,
            Play = 13,
            Movie = 14,
            ColorRing = 15,
            Planetary = 16,
            DoubleMeteor = 17,
            Energy = 18,
            Blink = 19,
            Clock = 20,
            ColorPulse = 21,
            ColorShift = 22,
            ColorWave = 23,
            Marquee = 24,
            Rainbow = 25,
            RainbowWave = 26,
            Visor = 27,
            JRainbow = 28,
            RainbowFlahing = 29,
            RainbowDoubleFlashing = 30,
            Random = 31
        }
        public enum Enum_Speed : int
        {
            Low = 0,
            Medium = 1,
            High = 2
        }
        /// <summary>
        /// Stored from bit 2 upward in an area's +4 byte, above the two speed bits.
        /// </summary>
        public enum Enum_Brightness : int
        {
            Off = 0,
            Level_10 = 1,
            Level_20 = 2,
            Level_30 = 3,
            Level_40 = 4,
            Level_50 = 5,
            Level_60 = 6,
            Level_70 = 7,
            Level_80 = 8,
            Level_90 = 9,
            Level_100 = 10
        }
        public enum Enum_ColorSelection : int
        {
            RainbowColor = 0,
            UserDefined = 1
        }

        public enum Enum_OnboardSync : int
        {
            UnSync = 0,
            Sync = 1         
        }

        /// <summary>
        /// Builds the default image at once, which also puts 0x52 in byte 0, so the image passes
        /// Set_AllBoard's check without a read from the device.
        /// </summary>
        public MSI_B926_LED()
        {
            Set_DefaultData();
        }

        /// <summary>
        /// Opens the controller by VID_B926 and PID_B926 and keeps the handle; returns false when
        /// HID_Basic hands back IntPtr.Zero.
        /// </summary>
        public Boolean Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_B926, PID_B926, 0x0, 0x0, 1);
            if (device != IntPtr.Zero)
                return true;

            return false;
        }
        /// <summary>
        /// The handle is cleared only when HID_Basic reports 1, so after a failed close it stays in
        /// place for another try.
        /// </summary>
        public Boolean CloseDevice()
        {
            int result = HID_Basic.CloseDevice(device);
            if (result == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Static probe by the same IDs; it neither opens the device nor touches any instance
        /// handle.
        /// </summary>
        public static Boolean IsDeviceConnect()
        {
            int result = HID_Basic.IsDeviceConnect(VID_B926, PID_B926, 0x0, 0x0);
            if (result == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Sends command 0xB0 in a 64-byte report padded with 0xCC, waits 1 ms and reads a 64-byte
        /// reply whose byte 2 packs the version as two nibbles: 0x23 gives high 2 and low 3. The
        /// outputs are set even when the write or read failed, so read them only after a true
        /// return.
        /// </summary>
        public Boolean Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB0;

            // result starts at 1 and is ANDed with each call's status, so one failing call makes
            // the method return false.
            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highVersion = (byte)(((byte)InData[2]) >> 4);
            lowVersion = (byte)(InData[2] & 0xf);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Same exchange as Get_FwVersion_APROM, with command 0xB6.
        /// </summary>
        public Boolean Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB6;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highVersion = (byte)(((byte)InData[2]) >> 4);
            lowVersion = (byte)(InData[2] & 0xf);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Command 0xB4; the two checksum bytes are copied from reply bytes 8 and 9 before the
        /// result is checked.
        /// </summary>
        public Boolean Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB4;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highCheckSum = InData[8];
            lowCheckSum = InData[9];

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Same exchange as Get_FwCheckSum_APROM, with command 0xB8.
        /// </summary>
        public Boolean Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB8;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highCheckSum = InData[8];
            lowCheckSum = InData[9];

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Write-only command 0xD0: no reply is read, so true only means the report was written.
        /// </summary>
        public Boolean Set_ResetMCU()
        {
            int result = 1;
            byte[] OutData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xD0;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            if (result == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Unlike the 0x01 commands, this report stays zero-filled apart from bytes 0, 1, 9 and 10,
        /// and the chip number goes in byte 1. Reply bytes 9 to 22 are copied to data[0..13]. A
        /// data array shorter than 14 makes it return false before any I/O, and a longer one keeps
        /// its remaining bytes.
        /// </summary>
        public bool Get_TemperatureAndVoltage(byte ChipID, ref byte[] data)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            if (data.Length < 14)
                return false;

            OutData[0] = 0xFA;
            OutData[1] = ChipID;
            OutData[9] = 0x01;
            OutData[10] = 0xFE;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            for (int i = 0; i < 14; i++)
                data[i] = InData[9 + i];
            if (result == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Accepts only arrays of at least 162 bytes whose byte 0 is 0x52 and sends exactly the
        /// first 162 bytes as a feature report. Anything else returns false without touching the
        /// device.
        /// </summary>
        public Boolean Set_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            int result = HID_Basic.SetFeature(device, data, (ulong)MaxDataLength);

            if (result == 1)
                return true;
            return false;

        }

        /// <summary>
        /// Byte 161 becomes 1 to ask the device to save the settings and 0 otherwise. The whole
        /// image then goes through Set_AllBoard, so the call fails if byte 0 is no longer 0x52.
        /// </summary>
        public Boolean Set_SendLedSetting(bool Save)
        {
            if (Save)
                FeatureData[161] = 0x01;
            else
                FeatureData[161] = 0x00;

            return Set_AllBoard(FeatureData);
        }
        /// <summary>
        /// Levels above 100 are clamped to 100 and placed in report bytes 3, 4 and 5 under command
        /// 0xC0; byte 2 keeps the 0xCC padding.
        /// </summary>
        public Boolean Set_Volume(byte main, byte left, byte right)
        {
            int result = 1;
            byte[] OutData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            byte _main = main, _left = left, _right = right;


            if (main > 100) _main = 100;
            if (left > 100) _left = 100;
            if (right > 100) _right = 100;

            OutData[0] = 0x01;
            OutData[1] = 0xC0;

            OutData[3] = _main;
            OutData[4] = _left;
            OutData[5] = _right;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            if (result == 1)
                return true;
            return false;
        }


        /// <summary>
        /// Bit 0 of byte 49 is the sync flag. Byte 49 is also the Board block's +8 byte (41 + 8),
        /// whose bit 7 Set_StyleSetting uses, so the two setters change different bits of one byte.
        /// </summary>
        public void Set_BoardSyncSetting(bool OnboardSync)
        {
            byte _OnBoard = OnboardSync ? (byte)0x01 : (byte)0x00;
            this.SetBitValue(ref FeatureData[49], 0, _OnBoard);
        }

        /// <summary>
        /// Fills one area's block in FeatureData: the mode at the offset, the colour twice at
        /// +1..+3 and +5..+7, brightness and speed packed at +4, and the colour selection in bit 7
        /// of +8. For Board (41) with brightness 10 and speed 0, byte 41 gets the mode, byte 45
        /// gets (10 &lt;&lt; 2) | 0 = 40, and bit 7 of byte 49 is set for selection 1.
        /// </summary>
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte R, byte G, byte B, byte Speed, byte Brightness, byte ColorSelection)
        {
            byte szTemp = 0x00;
            byte _LEDArea = LEDArea;
            byte _LightingMode = LightingMode;
            byte _Speed = Speed;
            byte _Brightness = Brightness;
            byte _ColorSelection = ColorSelection;


            // Out-of-range inputs are clamped, not rejected. An area above 71 becomes 71, which
            // keeps the highest write at 79, inside the 162-byte image. An area value that is not
            // in Enum_LEDArea is still used as a raw offset.
            if (_LEDArea > 71) _LEDArea = 71;
            if (LightingMode > 31) _LightingMode = 31;
            if (_Speed > 2) _Speed = 2;
            if (_Brightness > 10) _Brightness = 10;
            if (_ColorSelection > 1) _ColorSelection = 1;

            // Makes the image pass the 0x52 check in Set_AllBoard.
            FeatureData[0] = 0x52;
            FeatureData[_LEDArea] = _LightingMode;
            szTemp = (byte)((_Brightness << 2) | (_Speed));
            FeatureData[_LEDArea + 4] = szTemp;
            this.SetBitValue(ref FeatureData[_LEDArea + 8], 7, _ColorSelection);

            FeatureData[_LEDArea + 1] = R;
            FeatureData[_LEDArea + 2] = G;
            FeatureData[_LEDArea + 3] = B;

            FeatureData[_LEDArea + 5] = R;
            FeatureData[_LEDArea + 6] = G;
            FeatureData[_LEDArea + 7] = B;
        }
        /// <summary>
        /// Sets Board and JRAINBOW1 to MSIRainbow, red, Low speed, brightness 10 and user-defined
        /// colour, in memory only; other bytes keep their values, which are zero on a new instance.
        /// </summary>
        public void Set_DefaultData()
        {
            Set_StyleSetting((byte)Enum_LEDArea.Board, (byte)Enum_LightingMode.MSIRainbow, 0xff, 0x00, 0x00, 0, 10, 1);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.MSIRainbow, 0xff, 0x00, 0x00, 0, 10, 1);
        }
        public void Get_BoardSyncSetting(ref bool OnboardSync)
        {
            OnboardSync = (FeatureData[49] & 0x01) == 1;
        }

        /// <summary>
        /// Reads the fixed offsets 11 to 19, the JRAINBOW1 block, whichever area was written last.
        /// Brightness comes from bits 2-6 of byte 15 and speed from bits 0-1, so a value of 40
        /// gives brightness 10 and speed 0.
        /// </summary>
        public void Get_StyleSetting(ref byte LightingMode, ref byte R, ref byte G, ref byte B, ref byte Speed, ref byte Brightness, ref byte ColorSelection)
        {
            R = FeatureData[12];
            G = FeatureData[13];
            B = FeatureData[14];
            LightingMode = FeatureData[11];
            Speed = (byte)(FeatureData[15] & 0x03);
            Brightness = (byte)((FeatureData[15] >> 2) & 0x1f);
            ColorSelection = (byte)((FeatureData[19] & 0x80) >> 7);
        }
        /// <summary>
        /// The caller must put 0x52 in data[0] beforehand, because the same checks as in
        /// Set_AllBoard run before the read.
        /// </summary>
        public Boolean Get_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            int result = HID_Basic.GetFeature(device, data, (ulong)MaxDataLength);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Reads straight into FeatureData with no 0x52 check and replaces any local edits that
        /// were not sent.
        /// </summary>
        public Boolean Get_CurrentLedSetting()
        {
            int result = HID_Basic.GetFeature(device, FeatureData, (ulong)MaxDataLength);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Changes szTemp only when nPos is 0-7. An nValue of 1 sets bit nPos, 0 clears it, and
        /// larger values write their low ValueLength bits upward from nPos. With nPos 2, nValue 5
        /// and ValueLength 3, bits 2 and 4 are set and bit 3 is cleared. With the default length of
        /// 1, nValue 2 clears bit nPos, and a negative nValue changes nothing.
        /// </summary>
        private void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            if (nPos >= 0 && nPos < 8)
            {
                if (nValue == 1)
                    szTemp |= (byte)(1 << nPos);
                else if (nValue == 0)
                    szTemp &= (byte)~(1 << nPos);
                else if (nValue > 1)
                {

                    for (byte i = 0; i < ValueLength; i++)
                    {
                        byte bit = (byte)(1 << i);
                        if ((nValue & bit) >= 1)
                            szTemp |= (byte)(1 << (nPos + i));
                        else if ((nValue & bit) == 0)
                            szTemp &= (byte)~(1 << (nPos + i));
                    }
                }

            }
        }
    }
}
