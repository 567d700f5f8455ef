/*
 * Turns requested LED lighting settings into writes for several lighting devices: the GM50 device,
 * and the 7B16, 7B12, 7B10, 7ZW0 and 905D controllers held by App or this class. For GM50 the
 * colour is copied into eight per-LED slots, reduced to a coarse colour index, and sent through
 * the call that matches the style, with an optional profile save. The 7B16 and 7B12 paths pack
 * brightness, speed, flags and fan settings into bytes and place them in fixed 10-byte slots of a
 * shared data buffer, without sending it themselves. The 7B10 and 905D paths call the device's
 * setters in a set order: cycle numbers, device setting, board sync flags, style, then colour.
 * Registry values under "LED" supply direction, fade-out and cycle numbers, with fallbacks when
 * they are missing or cannot be parsed.
 */
using System;
using System.Windows;
using System.Windows.Shell;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.IO.MemoryMappedFiles;
using System.IO.Pipes;

using System.CodeDom;
using PellaTia;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using System.Net.NetworkInformation;

namespace NORMEDEX
{
    internal partial class CControl
    {
        //GM50
        public void GM50_Apply_LED(byte style, byte r, byte g, byte b, int bright, int speed, bool bSave = true)
        {
            // Style, brightness and speed are stored on the device object first because every
            // Set_LED call below reads them back from there rather than from the arguments; the
            // int arguments are narrowed to byte.
            Device_GM50.CurrentStyle = style;
            Device_GM50.CurrentBrightness = (byte)bright;
            Device_GM50.CurrentSpeed = (byte)speed;
            // Direction comes from the registry rather than the arguments; an empty value, or text
            // Convert.ToByte rejects such as "abc", "-1" or "300", leaves it at 0.
            string strDirection = CRegistry.GetKeyValue("LED", "GM50 DIRECTION");
            if (strDirection != "")
            {
                try
                {
                    Device_GM50.CurrentDirection = Convert.ToByte(strDirection);
                }
                catch
                {
                    Device_GM50.CurrentDirection = 0;
                }
            }
            else
                Device_GM50.CurrentDirection = 0;
            // Fade-out speed follows the same rule: missing or unparsable registry text gives 0.
            string strFadeOut = CRegistry.GetKeyValue("LED", "GM50 FADEOUT");
            if (strFadeOut != "")
            {
                try
                {
                    Device_GM50.CurrentFadeOutSpeed = Convert.ToByte(strFadeOut);
                }
                catch
                {
                    Device_GM50.CurrentFadeOutSpeed = 0;
                }
            }
            else
                Device_GM50.CurrentFadeOutSpeed = 0;
            // RGB mix is reset to 0 here, and the exact requested channels are kept in
            // CurrentColorR/G/B before r, g and b are quantised further down, so Set_LED still
            // receives the unrounded colour.
            Device_GM50.CurrentRGBMix = 0;
            Device_GM50.CurrentColorR = r;
            Device_GM50.CurrentColorG = g;
            Device_GM50.CurrentColorB = b;

            // All eight per-LED slots get the same colour; within this method only style 9 sends
            // these slots, while the other styles use the single colour fields.
            Device_GM50.LED_0[0] = r;
            Device_GM50.LED_0[1] = g;
            Device_GM50.LED_0[2] = b;
            Device_GM50.LED_1[0] = r;
            Device_GM50.LED_1[1] = g;
            Device_GM50.LED_1[2] = b;
            Device_GM50.LED_2[0] = r;
            Device_GM50.LED_2[1] = g;
            Device_GM50.LED_2[2] = b;
            Device_GM50.LED_3[0] = r;
            Device_GM50.LED_3[1] = g;
            Device_GM50.LED_3[2] = b;
            Device_GM50.LED_4[0] = r;
            Device_GM50.LED_4[1] = g;
            Device_GM50.LED_4[2] = b;
            Device_GM50.LED_5[0] = r;
            Device_GM50.LED_5[1] = g;
            Device_GM50.LED_5[2] = b;
            Device_GM50.LED_6[0] = r;
            Device_GM50.LED_6[1] = g;
            Device_GM50.LED_6[2] = b;
            Device_GM50.LED_7[0] = r;
            Device_GM50.LED_7[1] = g;
            Device_GM50.LED_7[2] = b;

            // Each channel is snapped to 0 or 255 at the 128 boundary, so the checks below see
            // only full-on or off; e.g. (200, 100, 255) becomes (255, 0, 255). The second test of
            // each pair runs on the already snapped value, so a channel just set to 0 is not
            // raised again.
            if (r < 128)
                r = 0;
            if (r >= 128)
                r = 255;
            if (g < 128)
                g = 0;
            if (g >= 128)
                g = 255;
            if (b < 128)
                b = 0;
            if (b >= 128)
                b = 255;

            // The snapped channels map to an index: red 0, red and green 1, green 2, green and
            // blue 3, blue 4, red and blue 5, all three 6; (255, 0, 255) therefore gives 5. All
            // channels off matches no branch, so CurrentColor and CurrentReactiveColor keep their
            // previous values.
            if (r == 255)
            {
                if (g == 255)
                {
                    if (b == 255)
                    {
                        Device_GM50.CurrentColor = 6;
                        Device_GM50.CurrentReactiveColor = 6;	//white
                    }
                    else
                    {
                        Device_GM50.CurrentColor = 1;
                        Device_GM50.CurrentReactiveColor = 1;
                    }
                }
                else
                {
                    if (b == 255)
                    {
                        Device_GM50.CurrentColor = 5;
                        Device_GM50.CurrentReactiveColor = 5;
                    }
                    else
                    {
                        Device_GM50.CurrentColor = 0;
                        Device_GM50.CurrentReactiveColor = 0;
                    }
                }
            }
            else
            {
                if (g == 255)
                {
                    if (b == 255)
                    {
                        Device_GM50.CurrentColor = 3;
                        Device_GM50.CurrentReactiveColor = 3;
                    }
                    else
                    {
                        Device_GM50.CurrentColor = 2;
                        Device_GM50.CurrentReactiveColor = 2;
                    }
                }
                else
                {
                    if (b == 255)
                    {
                        Device_GM50.CurrentColor = 4;
                        Device_GM50.CurrentReactiveColor = 4;
                    }
                }
            }

            // Styles 1 and 2 send the colour index, style 8 the reactive index (set to the same
            // value above), style 9 the eight per-LED colours, and any other style sends
            // CurrentDirection in the argument position that carries the index for the others.
            if (Device_GM50.CurrentStyle == 1 || Device_GM50.CurrentStyle == 2)
                Device_GM50.Set_LED(Device_GM50.CurrentProfileIndex, Device_GM50.CurrentStyle, Device_GM50.CurrentBrightness, Device_GM50.CurrentSpeed, Device_GM50.CurrentFadeOutSpeed, Device_GM50.CurrentColor, Device_GM50.CurrentRGBMix, Device_GM50.CurrentColorR, Device_GM50.CurrentColorG, Device_GM50.CurrentColorB);
            else if (Device_GM50.CurrentStyle == 8)
                Device_GM50.Set_LED(Device_GM50.CurrentProfileIndex, Device_GM50.CurrentStyle, Device_GM50.CurrentBrightness, Device_GM50.CurrentSpeed, Device_GM50.CurrentFadeOutSpeed, Device_GM50.CurrentReactiveColor, Device_GM50.CurrentRGBMix, Device_GM50.CurrentColorR, Device_GM50.CurrentColorG, Device_GM50.CurrentColorB);
            else if (Device_GM50.CurrentStyle == 9)
                Device_GM50.Set_Customize_LED(Device_GM50.CurrentProfileIndex, Device_GM50.CurrentStyle, Device_GM50.CurrentBrightness,
                    Device_GM50.LED_0[0], Device_GM50.LED_0[1], Device_GM50.LED_0[2],
                    Device_GM50.LED_1[0], Device_GM50.LED_1[1], Device_GM50.LED_1[2],
                    Device_GM50.LED_2[0], Device_GM50.LED_2[1], Device_GM50.LED_2[2],
                    Device_GM50.LED_3[0], Device_GM50.LED_3[1], Device_GM50.LED_3[2],
                    Device_GM50.LED_4[0], Device_GM50.LED_4[1], Device_GM50.LED_4[2],
                    Device_GM50.LED_5[0], Device_GM50.LED_5[1], Device_GM50.LED_5[2],
                    Device_GM50.LED_6[0], Device_GM50.LED_6[1], Device_GM50.LED_6[2],
                    Device_GM50.LED_7[0], Device_GM50.LED_7[1], Device_GM50.LED_7[2]
                );
            else
                Device_GM50.Set_LED(Device_GM50.CurrentProfileIndex, Device_GM50.CurrentStyle, Device_GM50.CurrentBrightness, Device_GM50.CurrentSpeed, Device_GM50.CurrentFadeOutSpeed, Device_GM50.CurrentDirection, Device_GM50.CurrentRGBMix, Device_GM50.CurrentColorR, Device_GM50.CurrentColorG, Device_GM50.CurrentColorB);

            // Passing bSave false updates the device without calling Save_Profile_Info.
            if (bSave)
                Device_GM50.Save_Profile_Info();	//save set LED info
        }
        public void GM50_Apply_LED_Color(byte r, byte g, byte b)
        {
            // Only the per-LED colour slots change; style, brightness and the colour index fields
            // keep their earlier values, and no profile save follows, unlike GM50_Apply_LED with
            // bSave true.
            Device_GM50.LED_0[0] = r;
            Device_GM50.LED_0[1] = g;
            Device_GM50.LED_0[2] = b;
            Device_GM50.LED_1[0] = r;
            Device_GM50.LED_1[1] = g;
            Device_GM50.LED_1[2] = b;
            Device_GM50.LED_2[0] = r;
            Device_GM50.LED_2[1] = g;
            Device_GM50.LED_2[2] = b;
            Device_GM50.LED_3[0] = r;
            Device_GM50.LED_3[1] = g;
            Device_GM50.LED_3[2] = b;
            Device_GM50.LED_4[0] = r;
            Device_GM50.LED_4[1] = g;
            Device_GM50.LED_4[2] = b;
            Device_GM50.LED_5[0] = r;
            Device_GM50.LED_5[1] = g;
            Device_GM50.LED_5[2] = b;
            Device_GM50.LED_6[0] = r;
            Device_GM50.LED_6[1] = g;
            Device_GM50.LED_6[2] = b;
            Device_GM50.LED_7[0] = r;
            Device_GM50.LED_7[1] = g;
            Device_GM50.LED_7[2] = b;
            // The current profile, style and brightness are sent as they stand, alongside the
            // eight identical colour triples.
            Device_GM50.Set_Customize_LED_Color(Device_GM50.CurrentProfileIndex, Device_GM50.CurrentStyle, Device_GM50.CurrentBrightness,
                Device_GM50.LED_0[0], Device_GM50.LED_0[1], Device_GM50.LED_0[2],
                Device_GM50.LED_1[0], Device_GM50.LED_1[1], Device_GM50.LED_1[2],
                Device_GM50.LED_2[0], Device_GM50.LED_2[1], Device_GM50.LED_2[2],
                Device_GM50.LED_3[0], Device_GM50.LED_3[1], Device_GM50.LED_3[2],
                Device_GM50.LED_4[0], Device_GM50.LED_4[1], Device_GM50.LED_4[2],
                Device_GM50.LED_5[0], Device_GM50.LED_5[1], Device_GM50.LED_5[2],
                Device_GM50.LED_6[0], Device_GM50.LED_6[1], Device_GM50.LED_6[2],
                Device_GM50.LED_7[0], Device_GM50.LED_7[1], Device_GM50.LED_7[2]);
        }

        //NUC126 - Nuvoton MCU
        public void NUC126_Set_LED_Data(SyncData.EnumDeviceName Area, byte style, bool bAllBoard, byte r, byte g,
                    byte b, byte speed, byte bright, byte ColorSel,
                    byte JCType = 1, byte FanType = 1)
        {
            // _LEDSetting holds bright from bit 2 up and speed in bits 0 and 1, e.g. bright 10,
            // speed 2 gives 40 | 2 = 42; _LEDSetting_w adds bAllBoard in bit 7, giving 170 for the
            // same values. Speed above 3 or bright above 31 spills into neighbouring bits.
            // _ChALedSetting puts ColorSel in bit 7, FanType at bit 1 and JCType at bit 0, e.g. 1,
            // 1, 1 gives 131. _ChBLedSetting is the fan count shifted by two: JCType 0 gives 19 <<
            // 2 = 76, any other JCType 5 << 2 = 20.
            byte _r = r,
                _g = g,
                _b = b,
                _speed = speed,
                _bright = bright,
                _bAllBoard = ((bAllBoard == true) ? (byte)(0x01) : (byte)0x00),
                _LEDSetting = (byte)((_bright << 2) | _speed),
                _LEDSetting_w = (byte)((_bAllBoard << 7) | (_bright << 2) | _speed),
                _ColorSel = ColorSel,
                _FanCNT = (byte)((JCType == 0) ? 19 : 5),
                _JCType = JCType,
                _FanType = FanType,
                _ChB = (byte)(0),
                _bAllBoard1 = ((bAllBoard == true) ? (byte)(0x01) : (byte)0x00),
                _ChALedSetting = (byte)((_ColorSel << 7) | (_FanType << 1) | _JCType),
                _ChALedSetting2 = (byte)((_ColorSel << 7) | _ChB),
                _ChBLedSetting = (byte)((_FanCNT << 2) | _ChB);
            // _ChBLedSetting2 puts ColorSel in bit 7 and the all-board flag in bit 0, e.g.
            // ColorSel 1 with bAllBoard true gives 129; since _ChB is 0, _ChALedSetting2 is just
            // ColorSel in bit 7.
            byte _ChBLedSetting2 = (byte)((_ColorSel << 7) | _bAllBoard1);

            // The buffer is laid out in 10-byte slots: style at +1, red, green and blue at +2 to
            // +4, the packed setting at +5, channel A and B settings at +9 and +10; bytes +6 to +8
            // are not written here. The all-board slot starts at 41, so its bytes 45 and 49 carry
            // the all-board flag.
            if (bAllBoard)
            {
                App.Device_7B16.Nuvoton_7B16_Data[41] = style;
                App.Device_7B16.Nuvoton_7B16_Data[42] = _r;
                App.Device_7B16.Nuvoton_7B16_Data[43] = _g;
                App.Device_7B16.Nuvoton_7B16_Data[44] = _b;
                App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;

                App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                App.Device_7B16.Nuvoton_7B16_Data[50] = 0x00;
            }
            else
            {
                // Each area writes its own slot: OnBoardLED1 at 1, OnBoardLED2 at 11, OnBoardLED3
                // to 6 at 21 and 31, JRGB1 at 51, JRAINBOW1 at 61, JRAINBOW3 at 71, JRAINBOW2 at
                // 81, JRAINBOW4 at 91 and JRGB2 at 101.
                switch (Area)
                {
                    case SyncData.EnumDeviceName.JRGB1:
                        App.Device_7B16.Nuvoton_7B16_Data[51] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[52] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[53] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[54] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[55] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[59] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[60] = 0x00;

                        // In this branch bAllBoard is false, so rewriting 45 and 49 clears bit 7
                        // of 45 and bit 0 of 49, turning off all-board flags left by an earlier
                        // all-board call; every case does this except OnBoardLED2 and OnBoardLED3
                        // to 6.
                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.JRAINBOW1:
                        App.Device_7B16.Nuvoton_7B16_Data[61] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[62] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[63] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[64] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[65] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[69] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[70] = 0x00;

                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.JRAINBOW2:
                        App.Device_7B16.Nuvoton_7B16_Data[81] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[82] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[83] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[84] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[85] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[89] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[90] = 0x00;

                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.JRAINBOW3:
                        App.Device_7B16.Nuvoton_7B16_Data[71] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[72] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[73] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[74] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[75] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[79] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[80] = 0x00;

                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.JRAINBOW4:
                        App.Device_7B16.Nuvoton_7B16_Data[91] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[92] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[93] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[94] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[95] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[99] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[100] = 0x00;

                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.JRGB2:
                        App.Device_7B16.Nuvoton_7B16_Data[101] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[102] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[103] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[104] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[105] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[109] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[110] = 0x00;

                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.OnBoardLED1:
                        App.Device_7B16.Nuvoton_7B16_Data[1] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[2] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[3] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[4] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[5] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[9] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[10] = 0x00;

                        App.Device_7B16.Nuvoton_7B16_Data[45] = _LEDSetting_w;
                        App.Device_7B16.Nuvoton_7B16_Data[49] = _ChBLedSetting2;
                        break;
                    case SyncData.EnumDeviceName.OnBoardLED2:
                        // OnBoardLED2 leaves bytes 45 and 49 alone, so an all-board flag set
                        // earlier stays set.
                        App.Device_7B16.Nuvoton_7B16_Data[11] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[12] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[13] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[14] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[15] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[19] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[20] = 0x00;
                        break;
                    case SyncData.EnumDeviceName.OnBoardLED3:
                    case SyncData.EnumDeviceName.OnBoardLED4:
                    case SyncData.EnumDeviceName.OnBoardLED5:
                    case SyncData.EnumDeviceName.OnBoardLED6:
                        // OnBoardLED3 to 6 share one pair of slots at 21 and 31 holding the same
                        // style and colour; the second slot gets _ChALedSetting2, which drops the
                        // FanType and JCType bits, both get _ChBLedSetting as channel B, and
                        // neither touches 45 or 49.
                        App.Device_7B16.Nuvoton_7B16_Data[21] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[22] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[23] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[24] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[25] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[29] = _ChALedSetting;
                        App.Device_7B16.Nuvoton_7B16_Data[30] = _ChBLedSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[31] = style;
                        App.Device_7B16.Nuvoton_7B16_Data[32] = _r;
                        App.Device_7B16.Nuvoton_7B16_Data[33] = _g;
                        App.Device_7B16.Nuvoton_7B16_Data[34] = _b;
                        App.Device_7B16.Nuvoton_7B16_Data[35] = _LEDSetting;

                        App.Device_7B16.Nuvoton_7B16_Data[39] = _ChALedSetting2;
                        App.Device_7B16.Nuvoton_7B16_Data[40] = _ChBLedSetting;
                        break;

                    // Any other area leaves the buffer unchanged.
                    default:
                        break;
                }
            }
        }

        //7B12
        public void NUC126_7B12_Set_LED_Data(Nuvoton_7B12_MCU.DeviceName Area, byte style, bool bAllBoard, byte r,
                    byte g, byte b, byte speed, byte bright, byte ColorSel,
                    byte JCType = 1, byte FanType = 1)
        {
            // The same bytes are packed as in NUC126_Set_LED_Data, with the same bit positions and
            // limits.
            byte _r = r,
                _g = g,
                _b = b,
                _speed = speed,
                _bright = bright,
                _bAllBoard = ((bAllBoard == true) ? (byte)(0x01) : (byte)0x00),
                _LEDSetting = (byte)((_bright << 2) | _speed),
                _LEDSetting_w = (byte)((_bAllBoard << 7) | (_bright << 2) | _speed),
                _ColorSel = ColorSel,
                _FanCNT = (byte)((JCType == 0) ? 19 : 5),
                _JCType = JCType,
                _FanType = FanType,
                _ChB = (byte)(0),
                _bAllBoard1 = ((bAllBoard == true) ? (byte)(0x01) : (byte)0x00),
                _ChALedSetting = (byte)((_ColorSel << 7) | (_FanType << 1) | _JCType),
                _ChALedSetting2 = (byte)((_ColorSel << 7) | _ChB),
                _ChBLedSetting = (byte)((_FanCNT << 2) | _ChB);
            byte _ChBLedSetting2 = (byte)((_ColorSel << 7) | _bAllBoard1);

            // All-board mode fills slot 41 of the 7B12 buffer exactly as the 7B16 path does.
            if (bAllBoard)
            {
                App.Device_7B12.Nuvoton_7B12_Data[41] = style;
                App.Device_7B12.Nuvoton_7B12_Data[42] = _r;
                App.Device_7B12.Nuvoton_7B12_Data[43] = _g;
                App.Device_7B12.Nuvoton_7B12_Data[44] = _b;
                App.Device_7B12.Nuvoton_7B12_Data[45] = _LEDSetting_w;

                App.Device_7B12.Nuvoton_7B12_Data[49] = _ChBLedSetting2;
                App.Device_7B12.Nuvoton_7B12_Data[50] = 0x00;
            }
            else
            {
                switch (Area)
                {
                    case Nuvoton_7B12_MCU.DeviceName.JRGB1:
                    case Nuvoton_7B12_MCU.DeviceName.OnBoardLED1:
                    case Nuvoton_7B12_MCU.DeviceName.OnBoardLED2:
                    case Nuvoton_7B12_MCU.DeviceName.OnBoardLED3:
                    case Nuvoton_7B12_MCU.DeviceName.OnBoardLED4:
                    case Nuvoton_7B12_MCU.DeviceName.OnBoardLED5:
                    case Nuvoton_7B12_MCU.DeviceName.OnBoardLED6:
                    case Nuvoton_7B12_MCU.DeviceName.JPIPE1:
                    case Nuvoton_7B12_MCU.DeviceName.JPIPE2:
                    case Nuvoton_7B12_MCU.DeviceName.JPIPE3:
                    case Nuvoton_7B12_MCU.DeviceName.JPIPE4:
                    case Nuvoton_7B12_MCU.DeviceName.JRGB2:
                        // The slot is found from the enum value: it starts at Area * 10, so an
                        // Area whose value is 3 writes style to 31, colour to 32 to 34, setting to
                        // 35 and channel bytes to 39 and 40.
                        App.Device_7B12.Nuvoton_7B12_Data[1 + ((int)Area * 10)] = style;
                        App.Device_7B12.Nuvoton_7B12_Data[2 + ((int)Area * 10)] = _r;
                        App.Device_7B12.Nuvoton_7B12_Data[3 + ((int)Area * 10)] = _g;
                        App.Device_7B12.Nuvoton_7B12_Data[4 + ((int)Area * 10)] = _b;
                        App.Device_7B12.Nuvoton_7B12_Data[5 + ((int)Area * 10)] = _LEDSetting;

                        App.Device_7B12.Nuvoton_7B12_Data[9 + ((int)Area * 10)] = _ChALedSetting;
                        App.Device_7B12.Nuvoton_7B12_Data[10 + ((int)Area * 10)] = 0x00;


                        // The class field b7B12_Special decides whether a single-area write also
                        // clears the all-board flags in 45 and 49; when it is true those bytes
                        // keep their earlier values.
                        if(b7B12_Special == false)
                        {
                            App.Device_7B12.Nuvoton_7B12_Data[45] = _LEDSetting_w;
                            App.Device_7B12.Nuvoton_7B12_Data[49] = _ChBLedSetting2;
                        }
                        break;
                    case Nuvoton_7B12_MCU.DeviceName.JRAINBOW:
                        // JRAINBOW uses the same slot arithmetic but never rewrites 45 or 49,
                        // whatever b7B12_Special holds.
                        App.Device_7B12.Nuvoton_7B12_Data[1 + ((int)Area * 10)] = style;
                        App.Device_7B12.Nuvoton_7B12_Data[2 + ((int)Area * 10)] = _r;
                        App.Device_7B12.Nuvoton_7B12_Data[3 + ((int)Area * 10)] = _g;
                        App.Device_7B12.Nuvoton_7B12_Data[4 + ((int)Area * 10)] = _b;
                        App.Device_7B12.Nuvoton_7B12_Data[5 + ((int)Area * 10)] = _LEDSetting;

                        App.Device_7B12.Nuvoton_7B12_Data[9 + ((int)Area * 10)] = _ChALedSetting;
                        App.Device_7B12.Nuvoton_7B12_Data[10 + ((int)Area * 10)] = 0x00;
                        break;
                    case Nuvoton_7B12_MCU.DeviceName.JCORSAIR:
                        // JCORSAIR fills two consecutive slots with the same style and colour: the
                        // first gets _ChALedSetting and the second _ChALedSetting2, and both get
                        // _ChBLedSetting as channel B.
                        App.Device_7B12.Nuvoton_7B12_Data[(int)Area * 10 + 1] = style;
                        App.Device_7B12.Nuvoton_7B12_Data[(int)Area * 10 + 2] = _r;
                        App.Device_7B12.Nuvoton_7B12_Data[(int)Area * 10 + 3] = _g;
                        App.Device_7B12.Nuvoton_7B12_Data[(int)Area * 10 + 4] = _b;
                        App.Device_7B12.Nuvoton_7B12_Data[(int)Area * 10 + 5] = _LEDSetting;

                        App.Device_7B12.Nuvoton_7B12_Data[9 + ((int)Area * 10)] = _ChALedSetting;
                        App.Device_7B12.Nuvoton_7B12_Data[10 + ((int)Area * 10)] = _ChBLedSetting;

                        App.Device_7B12.Nuvoton_7B12_Data[11 + ((int)Area * 10)] = style;
                        App.Device_7B12.Nuvoton_7B12_Data[12 + ((int)Area * 10)] = _r;
                        App.Device_7B12.Nuvoton_7B12_Data[13 + ((int)Area * 10)] = _g;
                        App.Device_7B12.Nuvoton_7B12_Data[14 + ((int)Area * 10)] = _b;
                        App.Device_7B12.Nuvoton_7B12_Data[15 + ((int)Area * 10)] = _LEDSetting;

                        App.Device_7B12.Nuvoton_7B12_Data[19 + ((int)Area * 10)] = _ChALedSetting2;
                        App.Device_7B12.Nuvoton_7B12_Data[20 + ((int)Area * 10)] = _ChBLedSetting;

                        break;

                    // Other areas leave the buffer unchanged.
                    default:
                        break;
                }
            }
        }
		/// <summary>
		/// Areas 74, 1, 11, 21 and 174 get red 255, 0, 0 with style 1, speed 2, bright 10 and
		/// ColorSel 1, with bAllBoard and bSelAll false; in the fallback environment branch these
		/// five are exactly the areas that turn IsInsertAura_Sync on.
		/// </summary>
		public void NUC126_7B10_SetAllBoardLEDRed()
		{
			NUC126_7B10_Set_LED_Data(74, 1, false, false, 255, 0, 0, 2, 10, 1, false, 1, 1);
			NUC126_7B10_Set_LED_Data(1, 1, false, false, 255, 0, 0, 2, 10, 1, false, 1, 1);
			NUC126_7B10_Set_LED_Data(11, 1, false, false, 255, 0, 0, 2, 10, 1, false, 1, 1);
			NUC126_7B10_Set_LED_Data(21, 1, false, false, 255, 0, 0, 2, 10, 1, false, 1, 1);
			NUC126_7B10_Set_LED_Data(174, 1, false, false, 255, 0, 0, 2, 10, 1, false, 1, 1);
		}

		//7B10
		public void NUC126_7B10_Set_LED_Data(byte Area, byte style, bool bAllBoard, bool bSelAll, byte r,
                    byte g, byte b, byte speed, byte bright, byte ColorSel,
                    bool bSetJCORSAIR = false, byte JCType = 1, byte FanType = 1)
        {
            // _FanInterval starts at 19 when JCType is 0 and 5 otherwise; the branches below may
            // replace it, and it reaches the device only when bSetJCORSAIR ends up true.
            byte _JCType = JCType,
                _FanInterval = (byte)((JCType == 0) ? 19 : 5),
                _ChB = 0;

            // These flags start false but are overwritten from the device by Get_BoardSyncSetting
            // below, so any flag a branch does not assign is written back with the device's
            // current value.
            bool IsInsertAura_Sync = false,
                IsInsertAura_Color = false,
                IsInsert_Both = false,
                IsInsert_Both_SetJCORSAIR = false,
                JRAINBOW1_Sync = false,
                JRAINBOW2_Sync = false,
                JCORSAIR_Sync = false;

			// For PID 31833, areas 31 and 42 trade places, so a caller's 31 is handled as 42 and
			// the reverse; the registry key lookups for those areas later swap under the same PID
			// test.
			if (App.Device_7B10.PID == 31833)
			{
				if (Area == 31) Area = 42;
				else if (Area == 42) Area = 31;
			}

			// A CycleNumber value that starts with '*' has it removed and the remaining text
			// written back, so the marker is seen only on the first read; e.g. "*30" is stored
			// back as "30". ECO_CycleTime defaults to 10 for area 53 and 200 otherwise, and text
			// Convert.ToByte rejects leaves that default.
			string strCycleNum = CRegistry.GetKeyValue("LED", "CycleNumber");
			byte ECO_CycleTime = (Area == 53) ? (byte)10 : (byte)200;
			if (strCycleNum != "")
			{
				if (strCycleNum.IndexOf("*") == 0)
				{
					// read register
					strCycleNum = strCycleNum.Substring(1);

					//write back to register without '*' char.
					CRegistry.SetKeyValue("LED", "CycleNumber", strCycleNum, Microsoft.Win32.RegistryValueKind.String);

				}
				try
				{
					ECO_CycleTime = Convert.ToByte(strCycleNum);
				}
				catch { }
			}

            // Current board sync flags are read from the device so that branches which set only
            // some flags keep the rest.
            App.Device_7B10.Get_BoardSyncSetting(ref IsInsertAura_Sync, ref IsInsertAura_Color, ref IsInsert_Both, ref IsInsert_Both_SetJCORSAIR, ref JRAINBOW1_Sync, ref JRAINBOW2_Sync, ref JCORSAIR_Sync);

			// Environment flags are tested in order and the first true one wins.
			if (App.bB915_H410_Enviroment)
			{
				App.Device_7B10.Set_CycleNum(0, 15);

				IsInsertAura_Sync = true;
				IsInsertAura_Color = false;
				IsInsert_Both = false;
				IsInsert_Both_SetJCORSAIR = false;
				JRAINBOW1_Sync = true;
				JRAINBOW2_Sync = false;
				JCORSAIR_Sync = false;
			}
			else if (App.bB916_Z490_Enviroment)
			{
				App.Device_7B10.Set_CycleNum(0, 28);
				App.Device_7B10.Set_CycleNum(1, 28);
				App.Device_7B10.Set_CycleNum(2, 15);

				IsInsertAura_Sync = true;
				IsInsertAura_Color = false;
				IsInsert_Both = false;
				IsInsert_Both_SetJCORSAIR = false;
				JRAINBOW1_Sync = true;
				JRAINBOW2_Sync = false;
				JCORSAIR_Sync = true;

				// Forcing bSetJCORSAIR here means Set_DeviceSetting always runs in this
				// environment, with JCType and fan interval both 0, whatever the caller passed.
				_JCType = 0;
				_FanInterval = 0;
				bSetJCORSAIR = true;
			}
			else if (App.bB931_Z490_Enviroment)
			{
                // In this environment cycle numbers are set by LED area number rather than by
                // index.
                App.Device_7B10.Set_CycleNum_ByLEDArea(31, 16);
                App.Device_7B10.Set_CycleNum_ByLEDArea(53, 8);
                App.Device_7B10.Set_CycleNum_ByLEDArea(42, 23);
                App.Device_7B10.Set_CycleNum_ByLEDArea(11, 16);
                App.Device_7B10.Set_CycleNum_ByLEDArea(21, 24);

                // Styles 1 to 4 turn the sync flags on only when bSelAll is set and off otherwise;
                // every other style turns them all on.
                switch (style)
				{
					case 1:
					case 2:
					case 3:
					case 4:
						if (bSelAll)
						{
							IsInsertAura_Sync = true;
							IsInsert_Both = true;
							IsInsert_Both_SetJCORSAIR = true;
							JRAINBOW1_Sync = true;
							JRAINBOW2_Sync = true;
							JCORSAIR_Sync = true;
						}
						else
						{
							IsInsertAura_Sync = false;
							IsInsert_Both = false;
							IsInsert_Both_SetJCORSAIR = false;
							JRAINBOW1_Sync = false;
							JRAINBOW2_Sync = false;
							JCORSAIR_Sync = false;
						}
						break;
					default:
						IsInsertAura_Sync = true;
						IsInsert_Both = true;
						IsInsert_Both_SetJCORSAIR = true;
						JRAINBOW1_Sync = true;
						JRAINBOW2_Sync = true;
						JCORSAIR_Sync = true;
						break;
				}
				// Whatever the style, IsInsertAura_Color is off, and the device setting is written
				// with JCType and fan interval 0.
				IsInsertAura_Color = false;
				_JCType = 0;
				_FanInterval = 0;
				bSetJCORSAIR = true;
			}
			else if (App.bB929_B460_Enviroment)
			{
				// This environment turns every sync flag off and sets no cycle numbers.
				IsInsertAura_Sync = false;
				IsInsertAura_Color = false;
				IsInsert_Both = false;
				IsInsert_Both_SetJCORSAIR = false;
				JRAINBOW1_Sync = false;
				JRAINBOW2_Sync = false;
				JCORSAIR_Sync = false;
			}
			else
			{
				// The three channel sync flags are cleared first; the area switch then sets the
				// Aura flags, and for areas 53, 31 and 42 leaves them as read from the device.
				JRAINBOW1_Sync = false;
				JRAINBOW2_Sync = false;
				JCORSAIR_Sync = false;

				switch (Area)
				{
					// Area 53 reloads its cycle number only once bIsInitialed is set and JCType is
					// 0. The fan interval is 200 / cycle - 1, floored at 0: cycle 10 gives 19,
					// cycle 40 gives 4, cycle 250 gives -1, raised to 0; style 27 uses 0. Text
					// above 255 makes Convert.ToByte throw, and cycle 0 passes Set_CycleNum then
					// divides by zero; both reach the catch, which resets index 2 to 10 and the
					// interval to 19.
					case 53:
						JCORSAIR_Sync = false;
						if (bIsInitialed)
						{
							if (_JCType == 0)
							{
								string _CycleNum = CRegistry.GetKeyValue("LED", "JCORSAIR_CycleNumber");
								if (!string.IsNullOrEmpty(_CycleNum))
								{
									try
									{
										App.Device_7B10.Set_CycleNum(2, Convert.ToByte(_CycleNum));
										if (style == 27)
											_FanInterval = 0;
										else
											_FanInterval = (byte)Math.Max(0, 200 / Convert.ToInt32(_CycleNum) - 1);
									}
									catch
									{
										App.Device_7B10.Set_CycleNum(2, 10);
										_FanInterval = 19;
									}
								}
								else
								{
									App.Device_7B10.Set_CycleNum(2, 10);
									_FanInterval = 19;
								}
							}
						}
						break;
					// Areas 31 and 42 load cycle index 0 and 1 from their registry keys, with the
					// key names swapped for PID 31833 to match the area swap above; missing or
					// unparsable text gives 100. Nothing is loaded before bIsInitialed is set.
					case 31:
						JRAINBOW1_Sync = false;
						if (bIsInitialed)
						{
							string _CycleNum = CRegistry.GetKeyValue("LED", "JRAINBOW1_CycleNumber");
							if (App.Device_7B10.PID == 31833)
								_CycleNum = CRegistry.GetKeyValue("LED", "JRAINBOW2_CycleNumber");
							if (!string.IsNullOrEmpty(_CycleNum))
							{
								try
								{
									App.Device_7B10.Set_CycleNum(0, Convert.ToByte(_CycleNum));
								}
								catch
								{
									App.Device_7B10.Set_CycleNum(0, 100);
								}
							}
							else
								App.Device_7B10.Set_CycleNum(0, 100);
						}
						break;
					case 42:
						JRAINBOW2_Sync = false;
						if (bIsInitialed)
						{
							string _CycleNum = CRegistry.GetKeyValue("LED", "JRAINBOW2_CycleNumber");
							if (App.Device_7B10.PID == 31833)
								_CycleNum = CRegistry.GetKeyValue("LED", "JRAINBOW1_CycleNumber");
							if (!string.IsNullOrEmpty(_CycleNum))
							{
								try
								{
									App.Device_7B10.Set_CycleNum(1, Convert.ToByte(_CycleNum));
								}
								catch
								{
									App.Device_7B10.Set_CycleNum(1, 100);
								}
							}
							else
								App.Device_7B10.Set_CycleNum(1, 100);
						}
						break;
					// These five areas turn IsInsertAura_Sync on; the colour and both-sync flags
					// follow bAllBoard.
					case 1:
					case 11:
					case 21:
					case 74:
					case 174:
						IsInsertAura_Sync = true;
						JRAINBOW1_Sync = false;
						JRAINBOW2_Sync = false;
						JCORSAIR_Sync = false;
						if (bAllBoard)
						{
							IsInsertAura_Color = true;
							IsInsert_Both = true;
							IsInsert_Both_SetJCORSAIR = true;
						}
						else
						{
							IsInsertAura_Color = false;
							IsInsert_Both = false;
							IsInsert_Both_SetJCORSAIR = false;
						}
						break;
					// Any other area turns all four Aura flags off.
					default:
						IsInsertAura_Sync = false;
						IsInsertAura_Color = false;
						IsInsert_Both = false;
						IsInsert_Both_SetJCORSAIR = false;
						break;
				}
			}

			// Set_DeviceSetting runs only when bSetJCORSAIR is true, either from the caller or
			// forced by two of the environment branches.
			if (bSetJCORSAIR)
				App.Device_7B10.Set_DeviceSetting(_JCType, FanType, _FanInterval, _ChB);

			// The final order is sync flags, then style, then colour, and the same r, g, b fill
			// both colour triples of Set_ColorSetting.
			App.Device_7B10.Set_BoardSyncSetting(IsInsertAura_Sync, IsInsertAura_Color, IsInsert_Both, IsInsert_Both_SetJCORSAIR, JRAINBOW1_Sync, JRAINBOW2_Sync, JCORSAIR_Sync);
            App.Device_7B10.Set_StyleSetting(Area, style, speed, bright, ColorSel);
            App.Device_7B10.Set_ColorSetting(Area, r, g, b, r, g, b);
		}

        //7ZW0
        public void NUC126_7ZW0_Set_LED_Data(byte Area, byte style, bool bAllBoard, bool bSelAll, byte r,
                    byte g, byte b, byte speed, byte bright, byte ColorSel,
                    bool bSetJCORSAIR = false, byte JCType = 1, byte FanType = 1)
        {
            // Only Area, style, speed, bright, ColorSel and the colour reach the 7ZW0 device; no
            // cycle numbers, sync flags or device settings are written, and the same colour fills
            // both triples.
            App.Device_7ZW0Led.Set_StyleSetting(Area, style, speed, bright, ColorSel);
            App.Device_7ZW0Led.Set_ColorSetting(Area, r, g, b, r, g, b);
        }

        //905D series
        public void NUC126_905D_Set_LED_Data(byte Area, byte style, bool bAllBoard, bool bSelAll, byte r,
                    byte g, byte b, byte speed, byte bright, byte ColorSel,
                    bool bSetJCORSAIR = false, byte JCType = 1, byte FanType = 1)
        {
            // The device setting values here are fixed: JCType 0, fan interval 3 and channel B 0,
            // whatever JCType the caller passes; only FanType is passed through.
            byte _JCType = 0,                   //ChALedSetting-JCType
                _FanInterval = 3,
                _ChB = 0;                       //ChBLedSetting-ChannelB

            // Cycle number 50 is put both into FeatureData bytes 20 and 30 and into cycle indices
            // 0 to 2 through Set_CycleNum.
            byte _ECO_CycleNum = 50;

            bool IsInsertAura_Sync = false,     //AuraWorks-Sync
                IsInsertAura_Color = false,     //AuraWorks-SyncColor
                IsInsert_Both = false,          //AuraWorks-SyncBoth
                IsInsert_Both_SetJCORSAIR = false,
                JRAINBOW1_Sync = false,
                JRAINBOW2_Sync = false,
                JCORSAIR_Sync = false;


            Device_905D.FeatureData[20] = _ECO_CycleNum;
            Device_905D.FeatureData[30] = _ECO_CycleNum;

            Device_905D.Set_CycleNum(0, _ECO_CycleNum);
            Device_905D.Set_CycleNum(1, _ECO_CycleNum);
            Device_905D.Set_CycleNum(2, _ECO_CycleNum);

            // The device setting is written before the sync flags, and all seven sync flags are
            // sent as false.
            Device_905D.Set_DeviceSetting(_JCType, FanType, _FanInterval, _ChB);
            Device_905D.Set_BoardSyncSetting(IsInsertAura_Sync, IsInsertAura_Color, IsInsert_Both, IsInsert_Both_SetJCORSAIR, JRAINBOW1_Sync, JRAINBOW2_Sync, JCORSAIR_Sync);

            
            // The Area argument does not choose the target: the same style and colour go to areas
            // 11, 31, 42 and 53 in turn, style before colour for each.
            Device_905D.Set_StyleSetting(11, style, speed, bright, ColorSel);
            Device_905D.Set_ColorSetting(11, r, g, b, r, g, b);
            Device_905D.Set_StyleSetting(31, style, speed, bright, ColorSel);
            Device_905D.Set_ColorSetting(31, r, g, b, r, g, b);
            Device_905D.Set_StyleSetting(42, style, speed, bright, ColorSel);
            Device_905D.Set_ColorSetting(42, r, g, b, r, g, b);
            Device_905D.Set_StyleSetting(53, style, speed, bright, ColorSel);
            Device_905D.Set_ColorSetting(53, r, g, b, r, g, b);

        }
    }
}
