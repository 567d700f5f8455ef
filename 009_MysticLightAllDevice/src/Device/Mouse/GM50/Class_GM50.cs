/*
 * Controls a GM50 mouse through HID_Basic by exchanging 65-byte reports over one handle opened in
 * Init, which must succeed before any other request. Read requests carry 0xAA in byte 2, and the
 * Get_* methods copy chosen reply bytes into the public Current*, FWVersion and LED_n fields.
 * Setters carry 0x55 in byte 2 and, like Save_Profile_Info and Reset, return false only when reply
 * bytes 7 and 8 are 0xEC and 0xFA. Most setters fill one of four long-lived per-area buffers with
 * flag and value pairs, and every reply is read into the shared Data buffer. Static, Breath,
 * Flashing and Rainbow build on Set_LED and Set_Customize_LED and target CurrentProfileIndex,
 * which Init and Set_Profile set.
 */
using System;
using System.Threading;
namespace MysticLight_AllDevice.Device.Mouse.GM50
{
    /// <summary>
    /// Public Current* fields and the LED_n arrays change only when a Get_* call or a setter that
    /// records its argument runs; nothing refreshes them from the device on its own.
    /// </summary>
    public class Class_GM50
    {
        /// <summary>
        /// Handle from HID_Basic.openMyDevice_Read; it stays IntPtr.Zero until Init succeeds and is
        /// set back to zero only when CloseDevice gets 1 from the helper. Every request method
        /// passes it straight to HID_Basic.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Vendor and product IDs shared by Init and the static IsDeviceConnect, so both look for
        /// the same device.
        /// </summary>
        const Int32 VID_GM50 = 0xDB0;
        const Int32 PID_GM50 = 0xD50;
        public Boolean isGM50Connect;
        public Boolean isGM50Connect_Temp;
        /// <summary>
        /// Profile that Static, Breath, Flashing and Rainbow write to; set from reply byte 14 by
        /// Get_Device_Data and directly by Set_Profile.
        /// </summary>
        public Byte CurrentProfileIndex;
        public Byte CurrentButton;
        /// <summary>
        /// Raw style byte from Get_Profile_Data reply byte 11; Get_LED_Data decides how to read
        /// reply byte 10 from this field, not from its own Style argument.
        /// </summary>
        public Byte CurrentStyle;
        public Byte CurrentStyle_Temp;
        /// <summary>
        /// Set from Get_Profile_Data reply byte 7 and by Set_DPILevel before it sends; Set_DPI
        /// leaves it unchanged.
        /// </summary>
        public Byte CurrentDPILevel;
        public Byte CurrentPollingRate;
        public Byte CurrentLiftCutOff;
        public Byte CurrentDPI;
        public Byte CurrentAngleSnap;
        public Byte CurrentSpeed;
        public Byte CurrentFadeOutSpeed;
        public Byte CurrentDirection;
        public Byte CurrentBrightness;
        public Byte CurrentRGBMix;
        /// <summary>
        /// Colour index 0 to 6 in the numbering RGBtoColorNumber uses when decoded from RGB, or the
        /// raw reply byte 10 for raw styles 0, 1 and 7.
        /// </summary>
        public Byte CurrentColor;
        public Byte CurrentColorR;
        public Byte CurrentColorG;
        public Byte CurrentColorB;
        public Byte CurrentReactiveColor;
        public Byte CurrentDPIShort;
        public Byte CurrentMacroNumber;
        /// <summary>
        /// Four raw bytes, reply bytes 7 to 10 of Get_Device_Data.
        /// </summary>
        public Byte[] FWVersion = new Byte[4];
        /// <summary>
        /// LED_0 to LED_7 each hold three consecutive Get_LED_Data reply bytes, starting at 0x0F
        /// and stepping by three, so LED_7 ends at 0x26.
        /// </summary>
        public Byte[] LED_0 = new Byte[3];
        public Byte[] LED_1 = new Byte[3];
        public Byte[] LED_2 = new Byte[3];
        public Byte[] LED_3 = new Byte[3];
        public Byte[] LED_4 = new Byte[3];
        public Byte[] LED_5 = new Byte[3];
        public Byte[] LED_6 = new Byte[3];
        public Byte[] LED_7 = new Byte[3];
        /// <summary>
        /// Shared request and reply buffer; every method reads the device's reply into it,
        /// overwriting the request, and the read methods clear it before building a request.
        /// </summary>
        Byte[] Data = new Byte[65];
        /// <summary>
        /// Basic_Data, Sensor_Data, Button_Data and Lighting_Effect_Data are per-area write buffers
        /// that setters never clear; each setter writes only its own flag and value bytes, so bytes
        /// from earlier calls go out again with later ones. After Set_Polling_Rate then
        /// Set_Angle_Snap, the second report still carries bytes 9 and 10. Only Reset clears the
        /// first three.
        /// </summary>
        Byte[] Basic_Data = new Byte[65];
        Byte[] Sensor_Data = new Byte[65];
        Byte[] Button_Data = new Byte[65];
        Byte[] Lighting_Effect_Data = new Byte[65];
        /// <summary>
        /// Off, Static and Breath get 0, 1 and 2 by declaration order; the methods below pass
        /// styles as plain bytes, not through this enum.
        /// </summary>
        enum Style
        {
            Off,
            Static,
            Breath,
        }

        public bool Save_Profile_Info()
        {
            // Sends byte 1 = 0x01 and byte 2 = 0xFF with every other byte zero; the 0xEC, 0xFA
            // test on the reply is the same failure check every setter uses.
            Array.Clear(Data, 0, 65);
            Data[1] = 0x01;
            Data[2] = 0xFF;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        public void IlluminationReadDeviceInput()
        {
            // Reads one report into Data and keeps nothing from it; the next call that uses Data
            // overwrites it.
            HID_Basic.ReadDeviceInput(device, Data, 65);
        }

        public Boolean Init(ushort DeviceNumber = 1)
        {
            device = HID_Basic.openMyDevice_Read(VID_GM50, PID_GM50, 2, 0, DeviceNumber);
            // On a non-zero handle the firmware version and active profile are read before
            // returning true, so those fields hold device values right after a successful Init.
            if (device != IntPtr.Zero)
            {
                Get_Device_Data();
                return true;
            }
            return false;
        }

        public Boolean CloseDevice()
        {
            // The handle is kept when the helper returns anything other than 1, so a failed close
            // leaves the object still holding it.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        public static Int32 IsDeviceConnect()
        {
            // Needs no open handle; it passes the same IDs and the same 2 and 0 as Init and
            // returns the helper's result unchanged.
            return HID_Basic.IsDeviceConnect_Number(VID_GM50, PID_GM50, 2, 0);
        }

        public void Get_Device_Data()
        {
            Array.Clear(Data, 0, 65);
            // Byte 1 stays 0 here, unlike the per-profile reads that set it to 0x01; the reply
            // gives firmware bytes 7 to 10 and the active profile at byte 14.
            Data[2] = 0xAA;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            CurrentProfileIndex = Data[14];
            FWVersion[0] = Data[7];
            FWVersion[1] = Data[8];
            FWVersion[2] = Data[9];
            FWVersion[3] = Data[10];
        }

        public Byte Get_Profile_Data(Byte Profile)
        {
            Array.Clear(Data, 0, 65);
            // Byte 3 stays 0 after the clear, as it does in every Basic_Data write; reply bytes 7,
            // 8, 9, 11 and 12 hold the values that Set_DPILevel, Set_Polling_Rate,
            // Set_Lift_Cut_Off, the style write and Set_Angle_Snap send, without their flags.
            // Returns reply byte 14 raw.
            Data[1] = 0x01;
            Data[2] = 0xAA;
            Data[4] = Profile;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            CurrentDPILevel = Data[7];
            CurrentPollingRate = Data[8];
            CurrentLiftCutOff = Data[9];
            CurrentStyle = Data[11];
            CurrentAngleSnap = Data[12];
            return Data[14];
        }

        public Byte Get_DPI_Data(Byte Profile, Byte Level)
        {
            Array.Clear(Data, 0, 65);
            Data[1] = 0x01;
            Data[2] = 0xAA;
            Data[3] = 0x01;
            Data[4] = Profile;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            // Picks one reply byte by level: Level 2 reads byte 9. CurrentDPIShort always comes
            // from byte 12, so for Level 5 both fields hold the same byte.
            CurrentDPI = Data[(Int32)(7 + Level)];
            CurrentDPIShort = Data[0x0C];
            return Data[14];
        }

        public Byte Get_LED_Data(Byte Profile, Byte Style)
        {
            // Caller styles are shifted down by one before sending, with 0 mapped to 0x09: Style 3
            // sends 2 and Style 0 sends 9. Set_LED uses the same mapping, so a read here matches
            // what Set_LED wrote for the same Style.
            if (Style == 0x00)
            {
                Style = 0x09;
            }
            else
            {
                Style -= 1;
            }
            Array.Clear(Data, 0, 65);
            Data[1] = 0x01;
            Data[2] = 0xAA;
            Data[3] = 0x03;
            Data[4] = Profile;
            Data[5] = Style;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            CurrentBrightness = Data[7];
            CurrentSpeed = Data[8];
            CurrentFadeOutSpeed = Data[9];
            // Uses CurrentStyle, the raw byte last read by Get_Profile_Data, so that method should
            // run first for the same profile. For raw styles 0, 1 and 7 byte 10 is a colour index;
            // otherwise it is a direction and the colour comes from bytes 12 to 14.
            if (CurrentStyle == 0x00 || CurrentStyle == 0x01 || CurrentStyle == 0x07)
            {
                CurrentColor = Data[10];
                CurrentRGBMix = 0;
            }
            else
            {
                CurrentDirection = Data[10];
                // Only pure red, yellow, green, cyan, blue, magenta and white map to 0 to 6; any
                // other triple, such as 0x80, 0x00, 0x00, leaves CurrentColor at its previous
                // value.
                if (Data[12] == 0xFF && Data[13] == 0x00 && Data[14] == 0x00)
                {
                    CurrentColor = 0;
                }
                else if (Data[12] == 0xFF && Data[13] == 0xFF && Data[14] == 0x00)
                {
                    CurrentColor = 1;
                }
                else if (Data[12] == 0x00 && Data[13] == 0xFF && Data[14] == 0x00)
                {
                    CurrentColor = 2;
                }
                else if (Data[12] == 0x00 && Data[13] == 0xFF && Data[14] == 0xFF)
                {
                    CurrentColor = 3;
                }
                else if (Data[12] == 0x00 && Data[13] == 0x00 && Data[14] == 0xFF)
                {
                    CurrentColor = 4;
                }
                else if (Data[12] == 0xFF && Data[13] == 0x00 && Data[14] == 0xFF)
                {
                    CurrentColor = 5;
                }
                else if (Data[12] == 0xFF && Data[13] == 0xFF && Data[14] == 0xFF)
                {
                    CurrentColor = 6;
                }
                CurrentRGBMix = Data[11];
            }

            // The LED bytes are copied in both branches, whatever the style.
            LED_0[0] = Data[0x0F];
            LED_0[1] = Data[0x10];
            LED_0[2] = Data[0x11];
            LED_1[0] = Data[0x12];
            LED_1[1] = Data[0x13];
            LED_1[2] = Data[0x14];
            LED_2[0] = Data[0x15];
            LED_2[1] = Data[0x16];
            LED_2[2] = Data[0x17];
            LED_3[0] = Data[0x18];
            LED_3[1] = Data[0x19];
            LED_3[2] = Data[0x1A];
            LED_4[0] = Data[0x1B];
            LED_4[1] = Data[0x1C];
            LED_4[2] = Data[0x1D];
            LED_5[0] = Data[0x1E];
            LED_5[1] = Data[0x1F];
            LED_5[2] = Data[0x20];
            LED_6[0] = Data[0x21];
            LED_6[1] = Data[0x22];
            LED_6[2] = Data[0x23];
            LED_7[0] = Data[0x24];
            LED_7[1] = Data[0x25];
            LED_7[2] = Data[0x26];

            // Returns reply byte 14, which in the direction branch is also the blue byte just
            // matched.
            return Data[14];
        }


        public bool Set_Profile(Byte Profile)
        {
            // CurrentProfileIndex changes before the request goes out and is not restored on a
            // failure reply, so later Static or Rainbow calls target the new profile either way.
            CurrentProfileIndex = Profile;
            Array.Clear(Data, 0, 65);
            Data[2] = 0x55;
            Data[5] = 0x01;
            Data[14] = Profile;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        // Set DPI Level
        public bool Set_DPILevel(Byte Profile, Byte Level)
        {
            CurrentDPILevel = Level;
            // Byte 7 is a 0x01 flag marking byte 8 as present; the other Basic_Data setters follow
            // the same flag-then-value pattern at their own offsets.
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[7] = 0x01;
            Basic_Data[8] = Level;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        //Set DPI Short Cut
        public bool Set_DPI_Short(Byte Profile, Byte Level, Byte Step)
        {
            Sensor_Data[1] = 0x01;
            Sensor_Data[2] = 0x55;
            Sensor_Data[3] = 0x01;
            Sensor_Data[4] = Profile;
            Sensor_Data[5] = 0x00;
            Sensor_Data[6] = 0x0A;
            // Each level owns a flag and value pair at 7 + 2 * Level: Level 3 writes the flag at
            // 13 and the step at 14. A Level above 28 puts the value index past 64 and throws
            // IndexOutOfRangeException.
            Sensor_Data[(Int32)(7 + Level * 2)] = 0x01;
            Sensor_Data[(Int32)(8 + Level * 2)] = Step;
            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        //Set DPI Step
        public bool Set_DPI(Byte Profile, Byte Level, Byte Step)
        {
            // Writes the step exactly as Set_DPI_Short does, waits 100 ms, then selects the level
            // as Set_DPILevel does.
            Sensor_Data[1] = 0x01;
            Sensor_Data[2] = 0x55;
            Sensor_Data[3] = 0x01;
            Sensor_Data[4] = Profile;
            Sensor_Data[5] = 0x00;
            Sensor_Data[6] = 0x0A;
            Sensor_Data[(Int32)(7 + Level * 2)] = 0x01;
            Sensor_Data[(Int32)(8 + Level * 2)] = Step;
            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            // The step write's reply is overwritten by the second read, so only the level write's
            // reply decides the result.
            Thread.Sleep(100);
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[7] = 0x01;
            Basic_Data[8] = Level;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        //Set Polling Rate
        public bool Set_Polling_Rate(Byte Profile, Byte Level)
        {
            // Flag at 9, rate at 10; Get_Profile_Data reads the rate back from reply byte 8.
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[9] = 0x01;
            Basic_Data[10] = Level;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        //Set Lift Cut-off
        public bool Set_Lift_Cut_Off(Byte Profile, Byte Level)
        {
            // Flag at 11, value at 12; Get_Profile_Data reads it back from reply byte 9.
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[11] = 0x01;
            Basic_Data[12] = Level;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        //Set LED & Style
        public bool Set_LED(Byte Profile, Byte Style, Byte Brightness, Byte Speed, Byte Fade_out, Byte Direction_Color, Byte RGB_Mix, Byte R, Byte G, Byte B)
        {
            // Same caller-to-device style mapping as Get_LED_Data: Breath and Flashing pass 2 and
            // send 1, Rainbow passes 4 and sends 3, and 0 sends 9.
            if (Style == 0)
            {
                Style = 9;
            }
            else
            {
                Style -= 1;
            }
            // Each value at bytes 8 to 16 follows its own 0x01 flag; the single RGB at 50 to 52 is
            // flagged at 49, after the bytes Set_Customize_LED uses for per-LED colours.
            Lighting_Effect_Data[1] = 0x01;
            Lighting_Effect_Data[2] = 0x55;
            Lighting_Effect_Data[3] = 0x03;
            Lighting_Effect_Data[4] = Profile;
            Lighting_Effect_Data[5] = Style;
            Lighting_Effect_Data[6] = 0x0E;
            Lighting_Effect_Data[7] = 0x01;
            Lighting_Effect_Data[8] = Brightness;
            Lighting_Effect_Data[9] = 0x01;
            Lighting_Effect_Data[10] = Speed;
            Lighting_Effect_Data[11] = 0x01;
            Lighting_Effect_Data[12] = Fade_out;
            Lighting_Effect_Data[13] = 0x01;
            Lighting_Effect_Data[14] = Direction_Color;
            Lighting_Effect_Data[15] = 0x01;
            Lighting_Effect_Data[16] = RGB_Mix;
            Lighting_Effect_Data[49] = 0x01;
            Lighting_Effect_Data[50] = R;
            Lighting_Effect_Data[51] = G;
            Lighting_Effect_Data[52] = B;
            HID_Basic.WriteDeviceOutput(device, Lighting_Effect_Data, 65);
            // The 30 ms pauses around each write and read add about 120 ms per call; the lighting
            // reply is overwritten by the style reply, so only the second is checked.
            Thread.Sleep(30);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            Thread.Sleep(30);
            // The already-mapped style is also stored through Basic_Data bytes 15 and 16, so the
            // profile's style changes along with the effect parameters.
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[15] = 0x01;
            Basic_Data[16] = Style;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            Thread.Sleep(30);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            Thread.Sleep(30);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The colours of the customized style, as Set_Customize_LED sends them.
        /// </summary>
        public bool Set_Customize_LED_Color(Byte Profile, Byte Style, Byte Brightness, Byte R0, Byte G0, Byte B0, Byte R1, Byte G1, Byte B1, Byte R2, Byte G2, Byte B2, Byte R3, Byte G3, Byte B3, Byte R4, Byte G4, Byte B4, Byte R5, Byte G5, Byte B5, Byte R6, Byte G6, Byte B6, Byte R7, Byte G7, Byte B7) =>
            Set_Customize_LED(Profile, Style, Brightness, R0, G0, B0, R1, G1, B1, R2, G2, B2, R3, G3, B3, R4, G4, B4, R5, G5, B5, R6, G6, B6, R7, G7, B7);

        //Set Customize LED & Style
        public bool Set_Customize_LED(Byte Profile, Byte Style, Byte Brightness, Byte R0, Byte G0, Byte B0, Byte R1, Byte G1, Byte B1, Byte R2, Byte G2, Byte B2, Byte R3, Byte G3, Byte B3, Byte R4, Byte G4, Byte B4, Byte R5, Byte G5, Byte B5, Byte R6, Byte G6, Byte B6, Byte R7, Byte G7, Byte B7)
        {
            // Style is sent as Style minus one with no special case, so 0 wraps to 0xFF where
            // Set_LED would send 9; Static passes 9 and sends 8.
            Lighting_Effect_Data[1] = 0x01;
            Lighting_Effect_Data[2] = 0x55;
            Lighting_Effect_Data[3] = 0x03;
            Lighting_Effect_Data[4] = Profile;
            Lighting_Effect_Data[5] = (Byte)(Style - 0x01);
            Lighting_Effect_Data[6] = 0x0E;
            Lighting_Effect_Data[7] = 0x01;
            Lighting_Effect_Data[8] = Brightness;

            // LED n's flag sits at 17 + 4n with its R, G and B right after: LED 2 uses 25 to 28
            // and LED 7 uses 45 to 48.
            Lighting_Effect_Data[17] = 0x01;
            Lighting_Effect_Data[18] = R0;
            Lighting_Effect_Data[19] = G0;
            Lighting_Effect_Data[20] = B0;

            Lighting_Effect_Data[21] = 0x01;
            Lighting_Effect_Data[22] = R1;
            Lighting_Effect_Data[23] = G1;
            Lighting_Effect_Data[24] = B1;

            Lighting_Effect_Data[25] = 0x01;
            Lighting_Effect_Data[26] = R2;
            Lighting_Effect_Data[27] = G2;
            Lighting_Effect_Data[28] = B2;

            Lighting_Effect_Data[29] = 0x01;
            Lighting_Effect_Data[30] = R3;
            Lighting_Effect_Data[31] = G3;
            Lighting_Effect_Data[32] = B3;

            Lighting_Effect_Data[33] = 0x01;
            Lighting_Effect_Data[34] = R4;
            Lighting_Effect_Data[35] = G4;
            Lighting_Effect_Data[36] = B4;

            Lighting_Effect_Data[37] = 0x01;
            Lighting_Effect_Data[38] = R5;
            Lighting_Effect_Data[39] = G5;
            Lighting_Effect_Data[40] = B5;

            Lighting_Effect_Data[41] = 0x01;
            Lighting_Effect_Data[42] = R6;
            Lighting_Effect_Data[43] = G6;
            Lighting_Effect_Data[44] = B6;

            Lighting_Effect_Data[45] = 0x01;
            Lighting_Effect_Data[46] = R7;
            Lighting_Effect_Data[47] = G7;
            Lighting_Effect_Data[48] = B7;

            // No pauses here, unlike Set_LED; both replies go to Data and only the second is
            // checked.
            HID_Basic.WriteDeviceOutput(device, Lighting_Effect_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[15] = 0x01;
            // The same Style minus one goes into Basic_Data so the profile style matches the
            // lighting report.
            Basic_Data[16] = (Byte)(Style - 0x01);
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        // Set angle Snap
        public bool Set_Angle_Snap (Byte Profile, Byte Level)
        {
            // Flag at 17, value at 18; Get_Profile_Data reads it back from reply byte 12.
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[17] = 0x01;
            Basic_Data[18] = Level;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        //Set button to keyboard
        public bool Set_Button_to_KB(Byte Profile, Byte Button_No, Byte KB)
        {
            // Button n's four bytes start at 7 + 4n: the 0x01 flag, then 0x02 and 0x07, then the
            // key byte, so Button 2 fills 15 to 18. A Button_No above 13 runs past byte 64 and
            // throws.
            Button_Data[0] = 0x00;
            Button_Data[1] = 0x01;
            Button_Data[2] = 0x55;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;
            Button_Data[5] = 0x00;
            Button_Data[6] = 0x18;
            Button_Data[(Int32)(7 + 4 * Button_No)] = 0x01;
            Button_Data[(Int32)(8 + 4 * Button_No)] = 0x02;
            Button_Data[(Int32)(9 + 4 * Button_No)] = 0x07;
            Button_Data[(Int32)(10 + 4 * Button_No)] = KB;
            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        // Set Button to Music
        public bool Set_Button_to_Music(Byte Profile, Byte Button_No, Byte Music)
        {
            // Same four-byte slot as Set_Button_to_KB with 0x03 and 0x0C before the value, so a
            // later call of either kind for the same button replaces the other's slot.
            Button_Data[0] = 0x00;
            Button_Data[1] = 0x01;
            Button_Data[2] = 0x55;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;
            Button_Data[5] = 0x00;
            Button_Data[6] = 0x18;
            Button_Data[(Int32)(7 + 4 * Button_No)] = 0x01;
            Button_Data[(Int32)(8 + 4 * Button_No)] = 0x03;
            Button_Data[(Int32)(9 + 4 * Button_No)] = 0x0C;
            Button_Data[(Int32)(10 + 4 * Button_No)] = Music;
            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }


        //Set Macro Length
        public bool Set_Macro_Length(Byte Profile, Byte Button_No, Byte Length)
        {
            // Builds the request in the shared Data buffer after clearing it, so nothing from the
            // button setters carries over; byte 1 is 0x02 here, not 0x01.
            Array.Clear(Data, 0, 65);
            Data[0] = 0x00;
            Data[1] = 0x02;
            Data[2] = 0x55;
            Data[3] = 0x00;
            // Profile and button are packed into one byte: Profile 2 and Button 5 give 69. The
            // cast keeps the low eight bits, so Profile 8 with Button 0 gives 256, sent as 0.
            Data[4] = (Byte)(Profile * 32 + Button_No);
            Data[5] = 0x00;
            Data[6] = 0x00;
            Data[7] = Length;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        public bool Reset()
        {
            Array.Clear(Data, 0, 65);
            Data[0] = 0x00;
            // Byte 1 is 0xAA and byte 2 is 0x55, with every other byte zero.
            Data[1] = 0xAA;
            Data[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);
            // Three write buffers are emptied after the reset so their old fields are not sent
            // again; Lighting_Effect_Data keeps its bytes.
            Array.Clear(Basic_Data, 0, 65);
            Array.Clear(Sensor_Data, 0, 65);
            Array.Clear(Button_Data, 0, 65);
            if (Data[7] == 0xEC && Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        private Byte RGBtoColorNumber(Byte r, Byte g, Byte b)
        {
            // Treats each channel as on when above 127 and maps the eight on/off mixes to 0 to 7,
            // with 7 for all off. (200, 200, 30) has red and green on, giving 1; (128, 0, 0) gives
            // 0 and (127, 0, 0) gives 7.
            Byte Number = 0x07;

            Boolean Rbool = r > 127;
            Boolean Gbool = g > 127;
            Boolean Bbool = b > 127;

            if (Rbool && !Gbool && !Bbool)
            {
                Number = 0;
            }
            else if (Rbool && Gbool && !Bbool)
            {
                Number = 1;
            }
            else if (!Rbool && Gbool && !Bbool)
            {
                Number = 2;
            }
            else if (!Rbool && Gbool && Bbool)
            {
                Number = 3;
            }
            else if (!Rbool && !Gbool && Bbool)
            {
                Number = 4;
            }
            else if (Rbool && !Gbool && Bbool)
            {
                Number = 5;
            }
            else if (Rbool && Gbool && Bbool)
            {
                Number = 6;
            }
            else if (!Rbool && !Gbool && !Bbool)
            {
                Number = 7;
            }

            return Number;
        }

        public bool Static(Byte r, Byte g, Byte b)
        {
            // Sends the same RGB for all eight LEDs with caller style 9, sent as 8, and brightness
            // 2, on the profile in CurrentProfileIndex.
            return Set_Customize_LED (CurrentProfileIndex, 0x09, 0x02, r, g, b, r, g, b, r, g, b, r, g, b, r, g, b, r, g, b, r, g, b, r, g, b);
        }

        public bool Breath(Byte r, Byte g, Byte b)
        {
            Boolean Success = false;
            // A dark colour, code 7, switches to caller style 0, which Set_LED sends as 9, instead
            // of style 2; either way the colour code goes in the Direction_Color slot and R, G and
            // B are sent as zero.
            Byte ColorCode = RGBtoColorNumber(r, g, b);
            if (ColorCode == 7)
            {
                Success = Set_LED(CurrentProfileIndex, 0x00, 0x02, 0x00, 0x00, ColorCode, 0x00, 0x00, 0x00, 0x00);
            }
            else
            {
                Success = Set_LED(CurrentProfileIndex, 0x02, 0x02, 0x00, 0x00, ColorCode, 0x00, 0x00, 0x00, 0x00);
            }
            return Success;
        }

        public bool Flashing(Byte r, Byte g, Byte b)
        {
            Boolean Success;
            // Same choice as Breath; the only difference in the request is Speed set to 2 instead
            // of 0.
            Byte ColorCode = RGBtoColorNumber(r, g, b);
            if (ColorCode == 7)
            {
                Success = Set_LED(CurrentProfileIndex, 0x00, 0x02, 0x02, 0x00, ColorCode, 0x00, 0x00, 0x00, 0x00);
            }
            else
            {
                Success = Set_LED(CurrentProfileIndex, 0x02, 0x02, 0x02, 0x00, ColorCode, 0x00, 0x00, 0x00, 0x00);
            }
            return Success;
        }

        public bool Rainbow()
        {
            Boolean Success;
            // Caller style 4, sent as 3, with 1 in the Direction_Color slot and no colour.
            Success = Set_LED(CurrentProfileIndex, 0x04, 0x02, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00);
            return Success;
        }
    }
}
