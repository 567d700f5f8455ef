/*
 * Keeps an in-memory 162-byte LED report, FeatureData, for one HID device with fixed vendor and
 * product IDs, edits it slot by slot and sends it as a feature report. The constructor fills in
 * defaults, and Set_StyleSetting and Set_BoardSyncSetting change the image. Set_SendLedSetting
 * stamps the last byte and pushes the report through Set_AllBoard, so edits reach the device only
 * when that send runs after Init. Get_CurrentLedSetting can instead load the device's own report
 * into FeatureData. Firmware, volume, reset and sensor commands use 64-byte output reports on the
 * same handle.
 */
using System;
using System.Management;
using System.Threading;

namespace MysticLight_AllDevice.Device.MB_Z390
{
    public class PELRAVEL_B926_LED
    {
        #region Variable

        /// <summary>
        /// Vendor and product IDs that Init and IsDeviceConnect use; the boot pair below is not one
        /// that Init tries.
        /// </summary>
        public const int PID_B926 = 0xB926; //47398;
        public const int VID_B926 = 0x1462; //5218;

        public const int VID_B926_Boot = 0x0416; //1046
        public const int PID_B926_Boot = 0x3F00; //16128

        /// <summary>
        /// Length of FeatureData and of every feature report. Byte 161 is the last and holds the
        /// save flag.
        /// </summary>
        public const int MaxDataLength = 162;

        /// <summary>
        /// Handle from Init. It is IntPtr.Zero until opened and again after a successful
        /// CloseDevice.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        #endregion Variable

        #region Attribute

        /// <summary>
        /// Public working copy of the report. Each LED area owns bytes base..base+8, where base is
        /// its Enum_LEDArea value. Byte 0 must be 0x52 for sending, and bit 0 of byte 49 is the
        /// sync flag.
        /// </summary>
        public byte[] FeatureData = new byte[MaxDataLength];

        #endregion Attribute

        #region Function

        /// <summary>
        /// Defaults are written here, so FeatureData already has its 0x52 lead byte before any
        /// send.
        /// </summary>
        public PELRAVEL_B926_LED()
        {
            this.Set_DefaultData();
        }
        public Boolean Init()
        {
            // The result is stored before the check, so a zero result replaces any earlier handle.
            device = HID_Basic.openMyDevice_Read(VID_B926, PID_B926, 0, 0, 1);

            if (device != IntPtr.Zero)
                return true;

            return false;
        }
        public Boolean CloseDevice()
        {
            // Only a return of exactly 1 clears the handle and reports true.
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
            // Static check that needs no open handle; any return other than 1 counts as not
            // connected.
            if (HID_Basic.IsDeviceConnect(VID_B926, PID_B926, 0, 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Request FW version at ISP.
        /// </summary>
        public Boolean Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            // Command byte 0xB0 follows report ID 0x01; the remaining bytes keep 0xCC.
            outbuf[0] = 0x01;
            outbuf[1] = 0xB0;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            // Reply byte 2 splits into nibbles, so 0x15 gives 1 and 5. They are assigned even when
            // the exchange failed.
            highVersion = (byte)(inbuf[2] >> 4);
            lowVersion = (byte)(inbuf[2] & 0x0F);

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Request FW version at ISP.
        /// </summary>
        public Boolean Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            // Command 0xB6; the reply is decoded as in Get_FwVersion_APROM.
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
        /// Request FW Check-Sum.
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

            // Checksum bytes are taken unsplit from reply offsets 8 and 9, whatever the I/O
            // result.
            highCheckSum = inbuf[8];
            lowCheckSum = inbuf[9];

            if (result == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Request FW Check-Sum.
        /// </summary>
        public Boolean Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] outbuf = new byte[64];
            byte[] inbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            // Command 0xB8; the reply is read as in Get_FwCheckSum_APROM.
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

        public Boolean Set_ResetMCU()
        {
            int result = 1;
            byte[] outbuf = new byte[64];

            for (int i = 0; i < outbuf.Length; i++)
                outbuf[i] = 0xCC;

            // Command 0xD0 is write only; no reply is read.
            outbuf[0] = 0x01;
            outbuf[1] = 0xD0;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);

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

            // Fewer than 14 bytes returns false with no I/O. outbuf stays zero apart from the four
            // bytes set below.
            if (data.Length < 14)
                return false;

            outbuf[0] = 0xFA;
            outbuf[1] = ChipID;
            outbuf[9] = 0x01;
            outbuf[10] = 0xFE;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, inbuf, (ulong)inbuf.Length);

            // Reply bytes 9 to 22 land in data[0..13].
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
        /// Set all registers value in LED chip.
        /// </summary>
        public Boolean Set_AllBoard(byte[] data)
        {
            // Rejects short arrays before reading data[0], then requires the 0x52 lead byte. It
            // sends exactly 162 bytes and succeeds only on a return of 1.
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            if (HID_Basic.SetFeature(device, data, MaxDataLength) == 1)
                return true;

            return false;
        }

        public Boolean Set_SendLedSetting(Boolean Save)
        {
            // Byte 161 is the save flag sent with the report; every Set_Style_* method passes
            // false.
            if (Save)
                FeatureData[161] = 0x01;
            else
                FeatureData[161] = 0x00;

            // The flag is written into FeatureData itself, so it stays in later sends until
            // changed.
            return Set_AllBoard(FeatureData);
        }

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

            // Each level is capped at 100, so 200 becomes 100. It is sent with command 0xC0
            // without reading a reply.
            if (main_ > 100) main_ = 100;
            if (left_ > 100) left_ = 100;
            if (right_ > 100) right_ = 100;

            outbuf[0] = 0x01;
            outbuf[1] = 0xC0;
            outbuf[3] = main_;
            outbuf[4] = left_;
            outbuf[5] = right_;

            result &= HID_Basic.WriteDeviceOutput(device, outbuf, (ulong)outbuf.Length);
            if (result == 1)
                return true;
            else
                return false;
        }

        public void Set_BoardSyncSetting(Boolean OnboardSync)
        {
            byte temp = OnboardSync ? (byte)Enum_OnboardSync.Sync : (byte)Enum_OnboardSync.UnSync;
            // Writes only bit 0 of byte 49 and leaves its other bits alone. Nothing is sent until
            // Set_SendLedSetting.
            SetBitValue(ref FeatureData[49], 0, temp, 1);
        }
        /// <summary>
        /// Fills one area's slot in FeatureData without sending. Inputs above their top enum value
        /// are clamped, so Speed 5 becomes High (2). Values inside the range pass as given, even
        /// when they match no enum member.
        /// </summary>
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte R, byte G, byte B, byte Speed, byte Brightness, byte ColorSelection)
        {
            byte temp = 0;

            byte LEDArea_ = LEDArea;
            byte LightingMode_ = LightingMode;
            byte Speed_ = Speed;
            byte Brightness_ = Brightness;
            byte ColorSelection_ = ColorSelection;

            // LEDArea is capped at 0x47, so base + 8 is at most 0x4F, inside the 162 bytes.
            if (LEDArea_ > (byte)Enum_LEDArea.OnboardLED3)
                LEDArea_ = (byte)Enum_LEDArea.OnboardLED3;

            if (LightingMode > (byte)Enum_LightingMode.Random)
                LightingMode_ = (byte)Enum_LightingMode.Random;

            if (Speed > (byte)Enum_Speed.High)
                Speed_ = (byte)Enum_Speed.High;

            if (Brightness > (byte)Enum_Brightness.Level_100)
                Brightness_ = (byte)Enum_Brightness.Level_100;

            if (ColorSelection > (byte)Enum_ColorSelection.UserDefined)
                ColorSelection_ = (byte)Enum_ColorSelection.UserDefined;


            // Byte 0 is stamped here, so any call leaves FeatureData ready to pass Set_AllBoard's
            // lead-byte check.
            FeatureData[0] = 0x52;

            //set led chip config.
            FeatureData[LEDArea_] = LightingMode_;
            // Brightness sits in bits 2 and up and speed in bits 0-1. Level_100 (10) with Low (0)
            // gives 0x28; with High it gives 0x2A.
            temp = (byte)((Brightness_ << 2) | Speed_);
            FeatureData[LEDArea_ + 0x04] = temp;

            // Only bit 7 of base + 8 changes; its lower bits keep their previous content.
            SetBitValue(ref FeatureData[LEDArea_ + 0x08], 7, ColorSelection_, 1);

            FeatureData[LEDArea_ + 0x01] = R;
            FeatureData[LEDArea_ + 0x02] = G;
            FeatureData[LEDArea_ + 0x03] = B;

            // The color is written twice, at +1..+3 and again at +5..+7.
            FeatureData[LEDArea_ + 0x05] = R;
            FeatureData[LEDArea_ + 0x06] = G;
            FeatureData[LEDArea_ + 0x07] = B;
        }
        /// <summary>
        /// Sets the Board and JRAINBOW1 slots to mode 9 in red at full brightness. Other slots stay
        /// zero until set.
        /// </summary>
        public void Set_DefaultData()
        {
            Set_StyleSetting((byte)Enum_LEDArea.Board, (byte)Enum_LightingMode.PELRAVELRainbow, 0xFF, 0x00, 0x00, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.PELRAVELRainbow, 0xFF, 0x00, 0x00, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
        }

        public void Get_BoardSyncSetting(ref Boolean OnboardSync)
        {
            // Only bit 0 of byte 49 decides the result; the other bits are ignored.
            if ((FeatureData[49] & 0x01) == (byte)Enum_OnboardSync.Sync)
                OnboardSync = true;
            else
                OnboardSync = false;
        }
        /// <summary>
        /// Reads the slot at 0x0B, the JRAINBOW1 base, from the in-memory copy only. Call
        /// Get_CurrentLedSetting first to reflect the device.
        /// </summary>
        public void Get_StyleSetting(ref byte LightingMode, ref byte R, ref byte G, ref byte B, ref byte Speed, ref byte Brightness, ref byte ColorSelection)
        {
            R = FeatureData[0x0C];
            G = FeatureData[0x0D];
            B = FeatureData[0x0E];

            LightingMode = FeatureData[0x0B];

            Speed = (byte)(FeatureData[0x0F] & 0x03);
            // Speed is bits 0-1 and brightness bits 2-6 of byte 0x0F. For example, 0x2A gives
            // speed 2 and brightness 10.
            Brightness = (byte)((FeatureData[0x0F] >> 2) & 0x1F);

            // Bit 7 of byte 0x13 (base + 8) holds the color selection.
            ColorSelection = (byte)((FeatureData[0x13] & 0x80) >> 7);
        }

        public Boolean Get_AllBoard(byte[] data)
        {
            // As with Set_AllBoard, the caller's array must already start with 0x52; GetFeature
            // fills it in place.
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            if (HID_Basic.GetFeature(device, data, MaxDataLength) == 1)
                return true;

            return false;

        }
        public Boolean Get_CurrentLedSetting()
        {
            // Loads the device's report straight into FeatureData with no lead-byte check,
            // replacing all local edits. Later Set_* calls then modify the device's own values.
            if (HID_Basic.GetFeature(device, FeatureData, MaxDataLength) == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Turns on onboard sync and writes the same mode, with speed Low, Level_100 and
        /// UserDefined, into five areas. It then sends with save off. FeatureData keeps the edits
        /// even if the send fails.
        /// </summary>
        public Boolean Set_Style_Static(byte r, byte g, byte b)
        {
            Set_BoardSyncSetting(true);

            Set_StyleSetting((byte)Enum_LEDArea.Board, (byte)Enum_LightingMode.NoAnimation, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED1, (byte)Enum_LightingMode.NoAnimation, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED2, (byte)Enum_LightingMode.NoAnimation, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED3, (byte)Enum_LightingMode.NoAnimation, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.NoAnimation, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);

            return Set_SendLedSetting(false);
        }
        /// <summary>
        /// Same five areas and settings as Set_Style_Static, with mode Breathing (2).
        /// </summary>
        public Boolean Set_Style_Breathing(byte r, byte g, byte b)
        {
            Set_BoardSyncSetting(true);

            Set_StyleSetting((byte)Enum_LEDArea.Board, (byte)Enum_LightingMode.Breathing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED1, (byte)Enum_LightingMode.Breathing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED2, (byte)Enum_LightingMode.Breathing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED3, (byte)Enum_LightingMode.Breathing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.Breathing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);

            return Set_SendLedSetting(false);
        }
        /// <summary>
        /// Same five areas and settings as Set_Style_Static, with mode Flashing (3).
        /// </summary>
        public Boolean Set_Style_Flashing(byte r, byte g, byte b)
        {
            Set_BoardSyncSetting(true);

            Set_StyleSetting((byte)Enum_LEDArea.Board, (byte)Enum_LightingMode.Flashing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED1, (byte)Enum_LightingMode.Flashing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED2, (byte)Enum_LightingMode.Flashing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED3, (byte)Enum_LightingMode.Flashing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.Flashing, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);

            return Set_SendLedSetting(false);
        }
        public Boolean Set_Style_RainbowWave()
        {
            // Mode RainbowWave (0x1A) is written with all color bytes set to 0.
            byte r = 0x00; //red
            byte g = 0x00; //green
            byte b = 0x00; //blue
            Set_BoardSyncSetting(true);

            Set_StyleSetting((byte)Enum_LEDArea.Board, (byte)Enum_LightingMode.RainbowWave, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED1, (byte)Enum_LightingMode.RainbowWave, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED2, (byte)Enum_LightingMode.RainbowWave, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED3, (byte)Enum_LightingMode.RainbowWave, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.RainbowWave, r, g, b, (byte)Enum_Speed.Low, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);

            return Set_SendLedSetting(false);
        }

        #endregion Function

        #region Subfunction

        /// <summary>
        /// Set value of single bit 
        /// </summary>
        /// <param name="szTemp">target byte address</param>
        /// <param name="nPos">which bit of target you want to modify. Range:0~7</param>
        /// <param name="nValue">new bit value</param>
        /// <param name="ValueLength">bit value length, Ex: bit value length:3, value can set 0~7</param>
        private void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            // Positions outside 0-7 change nothing.
            if (nPos < 8 && nPos >= 0)
            {
                // nValue 1 sets the single bit at nPos and 0 clears it; negative values change
                // nothing.
                if (nValue == 1)
                    szTemp |= (byte)(1 << nPos);
                else if (nValue == 0)
                    szTemp &= (byte)~(1 << nPos);
                else if (nValue > 1)
                {
                    // For larger values, the ValueLength low bits of nValue are copied upward from
                    // nPos. For example, nPos 2, nValue 5 and ValueLength 3 set bit 2, clear bit 3
                    // and set bit 4. With the default length 1, nValue 2 clears bit nPos because
                    // only its bit 0 is copied.
                    for (byte k = 0; k < ValueLength; k++)
                    {
                        byte temp = (byte)(1 << k);
                        if ((nValue & temp) >= 1) szTemp |= (byte)(1 << (nPos + k));
                        else if ((nValue & temp) == 0) szTemp &= (byte)~(1 << (nPos + k));
                    }
                }
            }
        }

        #endregion Subfunction

        /// <summary>
        /// Base offsets of each area's slot in FeatureData. Board and the three onboard LEDs are 10
        /// bytes apart, and JRAINBOW1 at 0x0B is the slot Get_StyleSetting reads.
        /// </summary>
        public enum Enum_LEDArea
        {
            JRAINBOW1 = 0x0B,
            Board = 0x29,
            OnboardLED1 = 0x33,
            OnboardLED2 = 0x3D,
            OnboardLED3 = 0x47
        }
        public enum Enum_ColorSelection
        {
            RainbowColor = 0x00,
            UserDefined = 0x01
        }
        /// <summary>
        /// Steps 0-10, shifted into bits 2 and up of each slot's +4 byte.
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
        /// <summary>
        /// Two-bit speed values kept in bits 0-1 of each slot's +4 byte.
        /// </summary>
        public enum Enum_Speed
        {
            Low = 0x00,
            Medium = 0x01,
            High = 0x02
        }
        public enum Enum_OnboardSync
        {
            UnSync = 0x00,
            Sync = 0x01
        }
        /// <summary>
        /// Mode bytes written at each slot's base; Set_StyleSetting caps them at Random (0x1F).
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
            Random = 0x1F
        };
    }
}
