/*
 * Reads the current lighting state back from several attached devices through main_control and
 * copies it into the matching CLEDParser.List_PartItem entry. Each method queries its device and
 * translates the raw style, color, speed and brightness readings into the list's style index,
 * levels and RGB values. Some methods also translate direction and fade readings and pass them to
 * CRegistry.SetKeyValue under the LED key. The entry whose MainDevice equals a fixed hardware-ID
 * string is written only when it is found and its LEDEffect flag is set, with speed and brightness
 * clamped in most methods. Most methods then finish with CLEDParser.SaveData(true).
 */
using System;
using System.Linq;
using System.Windows;
using CS_CommonAPI;
using System.Windows.Interop;
using CS_CommonAPI.Extension;
using CS_CommonAPI.VariableSets;
using NORMEDEX.CustomControl;
using System.Windows.Threading;
using PellaTia;
using CS_CommonAPI.LightAPI;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using CS_CommonAPI.UI;
using CS_CommonAPI.ExternAPI;
using CS_CommonAPI.VariableSets.DisplayAdapters;
using NORMEDEX.ToolSet;
using System.Windows.Media.Animation;
using API_LinkIndustry;
using APITcpip;
using Microsoft.Win32;
using API_Nanoleaf;
using API_PhilipsHue;

namespace NORMEDEX 
{
	public partial class App : System.Windows.Application 
	{
        /// <summary>
        /// Device controller shared by every method here. It must be assigned before any of them
        /// runs, because each one dereferences it at once to reach its device object (gh50,
        /// Device_GM11 and so on).
        /// </summary>
        internal static CControl main_control;

        /// <summary>
        /// Reads style, color and speed from gh50 and writes them into the VID_0DB0&amp;PID_0750
        /// entry. Brightness, RGBMode and registry values are not touched.
        /// </summary>
        public static void UiLoadDataFromProfile_GH50()
        {
            byte R = 0;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            int Style = 0;
            // Init is called every time, without the zero-handle check used in the GK30 and GM41W
            // methods. GetLEDStyle comes before every read of the Current* fields below.
            main_control.gh50.Init();
            main_control.gh50.GetLEDStyle();
            // Device style 0 is split on color: when R, G and B are all zero it gives index 0, and
            // when any channel is nonzero it gives index 1. Device styles 1 to 3 shift up by one
            // to indices 2 to 4. Any other value leaves Style at 0.
            switch (main_control.gh50.CurrentStyle)
            {
                case 0:
                    if (main_control.gh50.CurrentR == 0 && main_control.gh50.CurrentG == 0 && main_control.gh50.CurrentB == 0)
                        Style = 0;
                    else
                        Style = 1;
                    break;
                case 1:
                    Style = 2;
                    break;
                case 2:
                    Style = 3;
                    break;
                case 3:
                    Style = 4;
                    break;
                default:
                    break;
            }
            // R, G and B are copied even when the all-zero test above chose index 0, so in that
            // case the entry's color becomes black.
            R = main_control.gh50.CurrentR;
            G = main_control.gh50.CurrentG;
            B = main_control.gh50.CurrentB;
            // Inverts the device speed scale. A reading of 50 gives 11 - 5 = 6 and a reading of
            // 100 gives 1, so a higher reading becomes a lower stored level. The initial Speed of
            // 3 is always overwritten.
            Speed = (byte)(11 - (main_control.gh50.CurrentSpeed / 10));

            // Finds the entry by exact MainDevice match. FindIndex returns -1 when nothing
            // matches; in that case nothing is assigned, but SaveData below still runs.
            int index_rgb = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0750");
            if (index_rgb > -1)
            {
                // When LEDEffect is false the entry keeps its stored values. RGBValue[0], [1] and
                // [2] take R, G and B, and Speed[1] takes the decoded level.
                if (CLEDParser.List_PartItem[index_rgb].LEDEffect)
                {
                    CLEDParser.List_PartItem[index_rgb].StyleSelectIndex = Style;
                    CLEDParser.List_PartItem[index_rgb].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb].RGBValue[2] = B;
                    CLEDParser.List_PartItem[index_rgb].Speed[1] = Speed;
                }
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Converts GM11 readings into style, palette color, brightness level and direction. It
        /// stores the direction in two registry values and updates the VID_0DB0&amp;PID_0D11 entry,
        /// including RGBMode.
        /// </summary>
        public static void GM11_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            bool UseMulti = false;
            int Style = 0;
            // Unlike the GH50 method, no Init call comes before GetLEDStyle here.
            main_control.Device_GM11.GetLEDStyle();
            // The device style number is used directly as the style index, apart from the two
            // Style 0 overrides near the end.
            Style = main_control.Device_GM11.CurrentStyle;
            // Only the exact readings 76, 153 and 255 map to levels 1, 2 and 3. Any other reading
            // gives 0, which later forces Style 0 and Bright 1.
            switch (main_control.Device_GM11.CurrentBrightness)
            {
                case 76:
                    Bright = 1;
                    break;
                case 153:
                    Bright = 2;
                    break;
                case 255:
                    Bright = 3;
                    break;
                default:
                    Bright = 0;
                    break;
            }
            // The stored speed is the raw reading plus one, so a reading of 0 becomes level 1 and
            // a reading of 2 becomes 3. No upper clamp is applied before the value is stored.
            Speed = main_control.Device_GM11.CurrentSpeed;
            Speed++;

            // For style 1 the direction becomes an inverted 0/1 flag: a reading of 0 gives 1 and
            // any other reading gives 0. Every other style passes the raw direction through as an
            // int.
            int direct_int = 0;
            if (Style == 1)
            {
                direct_int = (main_control.Device_GM11.CurrentDirection == 0) ? 1 : 0;
            }
            else
            {
                direct_int = (int)main_control.Device_GM11.CurrentDirection;
            }

            // The color index is decoded with a different table per style. Style 7 treats 0 as
            // multicolor and 1 to 7 as red, yellow, green, cyan, blue, magenta and white. Style 3
            // uses 0 to 6 for the same seven colors and 7 for multicolor. An unmatched index keeps
            // the initial red (255, 0, 0).
            if (Style == 7)
            {
                switch (main_control.Device_GM11.CurrentColor)
                {
                    case 0:
                        UseMulti = true;
                        break;
                    case 1:
                        R = 255;
                        G = 0;
                        B = 0;
                        break;
                    case 2:
                        R = 255;
                        G = 255;
                        B = 0;
                        break;
                    case 3:
                        R = 0;
                        G = 255;
                        B = 0;
                        break;
                    case 4:
                        R = 0;
                        G = 255;
                        B = 255;
                        break;
                    case 5:
                        R = 0;
                        G = 0;
                        B = 255;
                        break;
                    case 6:
                        R = 255;
                        G = 0;
                        B = 255;
                        break;
                    case 7:
                        R = 255;
                        G = 255;
                        B = 255;
                        break;
                    default:
                        break;
                }
            }
            else if (Style == 3)
            {
                switch (main_control.Device_GM11.CurrentColor)
                {
                    case 0:
                        R = 255;
                        G = 0;
                        B = 0;
                        break;
                    case 1:
                        R = 255;
                        G = 255;
                        B = 0;
                        break;
                    case 2:
                        R = 0;
                        G = 255;
                        B = 0;
                        break;
                    case 3:
                        R = 0;
                        G = 255;
                        B = 255;
                        break;
                    case 4:
                        R = 0;
                        G = 0;
                        B = 255;
                        break;
                    case 5:
                        R = 255;
                        G = 0;
                        B = 255;
                        break;
                    case 6:
                        R = 255;
                        G = 255;
                        B = 255;
                        break;
                    case 7:
                        UseMulti = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // All other styles use the 0 to 6 table with no multicolor option. An index of 7
                // falls to default and leaves R, G and B at red.
                switch (main_control.Device_GM11.CurrentColor)
                {
                    case 0:
                        R = 255;
                        G = 0;
                        B = 0;
                        break;
                    case 1:
                        R = 255;
                        G = 255;
                        B = 0;
                        break;
                    case 2:
                        R = 0;
                        G = 255;
                        B = 0;
                        break;
                    case 3:
                        R = 0;
                        G = 255;
                        B = 255;
                        break;
                    case 4:
                        R = 0;
                        G = 0;
                        B = 255;
                        break;
                    case 5:
                        R = 255;
                        G = 0;
                        B = 255;
                        break;
                    case 6:
                        R = 255;
                        G = 255;
                        B = 255;
                        break;
                    default:
                        break;
                }
            }
            // A brightness of 0 means the reading matched none of the known values. The entry then
            // gets Style 0 with the lowest level.
            if (Bright == 0)
            {
                Bright = 1;
                Style = 0;
            }
            // In style 2, a color index of 7 also falls back to Style 0. This check runs after the
            // brightness check, so either condition on its own is enough to reset the style.
            if (Style == 2 && main_control.Device_GM11.CurrentColor == 7)
            {
                Style = 0;
            }
            // The same direction value is written to both registry names under the LED key. Both
            // writes happen whether or not the list entry exists.
            CRegistry.SetKeyValue("LED", "GM11_Monitor", direct_int.ToString(), Microsoft.Win32.RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GM11 DIRECTION", direct_int.ToString(), Microsoft.Win32.RegistryValueKind.String);

            // UseMulti is copied into RGBMode, so a multicolor reading turns that mode on and any
            // palette reading turns it off.
            int index_rgb2 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D11");
            if (index_rgb2 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb2].LEDEffect)
                {
                    CLEDParser.List_PartItem[index_rgb2].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb2].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb2].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb2].RGBValue[2] = B;
                    CLEDParser.List_PartItem[index_rgb2].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb2].Brightness[1] = Bright;
                    CLEDParser.List_PartItem[index_rgb2].RGBMode = UseMulti;
                }
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Converts GM30 readings into style, color, per-style speed and fade levels and
        /// brightness. It writes fade and direction to three registry values and updates the
        /// VID_0DB0&amp;PID_0D30 entry with clamped levels.
        /// </summary>
        public static void GM30_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            int Style = 0;
            bool UseMulti = false;
            string device = "VID_0DB0&PID_0D30";
            // GetStyle is passed CurrentStyle, so GetCurrentStyle is called before it and the two
            // calls keep this order.
            main_control.Device_GM30.GetCurrentStyle();
            main_control.Device_GM30.GetStyle(main_control.Device_GM30.CurrentStyle);
            // Device style 254 maps to index 0, and every other value n maps to n + 1. Style 8
            // gives 9 by the same rule, but it also calls GetCustomize and stores the first 27
            // CurrentLED values in the CustomColors registry value.
            switch (main_control.Device_GM30.CurrentStyle)
            {
                case 254:
                    Style = 0;
                    break;
                case 8:
                    Style = 9;
                    main_control.Device_GM30.GetCustomize();
                    // Builds a comma-separated list, then drops the trailing comma with Substring:
                    // LED values 10, 20 and 30 would give "10,20,30," and then "10,20,30".
                    // CurrentLED must hold at least 27 entries for the loop to complete.
                    string rgb_data = "";
                    for (int mycount = 0; mycount < 27; mycount++)
                        rgb_data += (main_control.Device_GM30.CurrentLED[mycount]).ToString() + ",";
                    rgb_data = rgb_data.Substring(0, rgb_data.Length - 1);
                    CRegistry.SetKeyValue("LED", "CustomColors", rgb_data, Microsoft.Win32.RegistryValueKind.String);
                    break;
                default:
                    Style = main_control.Device_GM30.CurrentStyle + 1;
                    break;
            }
            // The plain R, G and B readings are taken here. Style 9 and the multicolor case
            // replace them further down.
            R = main_control.Device_GM30.CurrentR;
            G = main_control.Device_GM30.CurrentG;
            B = main_control.Device_GM30.CurrentB;
            // Brightness uses exact matches on 77, 153 and 255 for levels 1 to 3. Anything else
            // gives 0, which triggers the Style 0 fallback after the registry writes.
            switch (main_control.Device_GM30.CurrentBrightness)
            {
                case 77:
                    Bright = 1;
                    break;
                case 153:
                    Bright = 2;
                    break;
                case 255:
                    Bright = 3;
                    break;
                default:
                    Bright = 0;
                    break;
            }

            // Speed and fade are decoded per style, because each style reports raw speed and fade
            // on its own scale. A raw value missing from the style's table leaves Speed at 3 and
            // FadeOut_Index at 0. Styles 0 and 1 skip both tables.
            int FadeOut_Index = 0;
            switch (Style)
            {
                case 2:
                    // For style 2, raw speeds 111, 107 and 99 give levels 1, 2 and 3, so the
                    // larger raw value is the lower level.
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 111:
                            Speed = 1;
                            break;
                        case 107:
                            Speed = 2;
                            break;
                        case 99:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 3:
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 99:
                            Speed = 1;
                            break;
                        case 98:
                            Speed = 2;
                            break;
                        case 96:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 4:
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 103:
                            Speed = 1;
                            break;
                        case 101:
                            Speed = 2;
                            break;
                        case 96:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 5:
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 110:
                            Speed = 1;
                            break;
                        case 103:
                            Speed = 2;
                            break;
                        case 99:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    // Style 5 reverses the fade scale: raw 2 gives index 0 and raw 0 gives index
                    // 2.
                    switch (main_control.Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 2:
                            FadeOut_Index = 0;
                            break;
                        case 1:
                            FadeOut_Index = 1;
                            break;
                        case 0:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 130:
                            Speed = 1;
                            break;
                        case 120:
                            Speed = 2;
                            break;
                        case 110:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    // In style 6 the raw fade values rise with the index: 10, 70 and 255 give 0, 1
                    // and 2. In styles 7 and 8 the values fall instead: 15, 10 and 5 give 0, 1 and
                    // 2.
                    switch (main_control.Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 10:
                            FadeOut_Index = 0;
                            break;
                        case 70:
                            FadeOut_Index = 1;
                            break;
                        case 255:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 7:
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 100:
                            Speed = 1;
                            break;
                        case 97:
                            Speed = 2;
                            break;
                        case 96:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 15:
                            FadeOut_Index = 0;
                            break;
                        case 10:
                            FadeOut_Index = 1;
                            break;
                        case 5:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 8:
                    switch (main_control.Device_GM30.CurrentSpeed)
                    {
                        case 107:
                            Speed = 1;
                            break;
                        case 103:
                            Speed = 2;
                            break;
                        case 99:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GM30.CurrentFadeOutSpeed)
                    {
                        case 15:
                            FadeOut_Index = 0;
                            break;
                        case 10:
                            FadeOut_Index = 1;
                            break;
                        case 5:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                // Style 9 arises only from the device-style-8 branch, which called GetCustomize.
                // Its color comes from CurrentLED[0], [1] and [2] instead of CurrentR, G and B.
                case 9:
                    R = main_control.Device_GM30.CurrentLED[0];
                    G = main_control.Device_GM30.CurrentLED[1];
                    B = main_control.Device_GM30.CurrentLED[2];
                    break;
                default:
                    break;
            }
            // Direction is passed through unchanged for every style.
            int direct_int = (int)main_control.Device_GM30.CurrentDirection;
            // Multicolor is possible only for styles 2, 5, 6, 7 and 8, and only when
            // CurrentRGBColor reads 255. In that case the stored R, G and B are set to red (255,
            // 0, 0).
            if (Style == 2 || Style == 5 || Style == 6 || Style == 7 || Style == 8)
            {
                UseMulti = (main_control.Device_GM30.CurrentRGBColor == 255) ? true : false;
            }
            else
            {
                UseMulti = false;
            }
            if (UseMulti)
            {
                R = 255;
                G = 0;
                B = 0;
            }
            // GM30_Monitor joins the fade index and direction as "fade,direction", for example
            // "1,2" for fade 1 and direction 2. The two later keys hold the same values
            // separately. All three writes use the values from before the brightness fallback and
            // run even when no list entry exists.
            CRegistry.SetKeyValue("LED", "GM30_Monitor", FadeOut_Index.ToString() + "," + direct_int.ToString(), Microsoft.Win32.RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GM30 DIRECTION", direct_int.ToString(), Microsoft.Win32.RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GM30 FADEOUT", FadeOut_Index.ToString(), Microsoft.Win32.RegistryValueKind.String);

            // An unmatched brightness reading resets the style to 0 and the level to 1.
            if (Bright == 0)
            {
                Bright = 1;
                Style = 0;
            }
            // The style index is assigned only when it lies inside the entry's Style list. An
            // out-of-range device style therefore keeps the previous selection, while color, speed
            // and brightness are still updated.
            int index_rgb3 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index_rgb3 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb3].LEDEffect)
                {
                    if (Style < CLEDParser.List_PartItem[index_rgb3].Style.Count)
                        CLEDParser.List_PartItem[index_rgb3].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[2] = B;
                    // Speed[0] and Brightness[0] serve as upper bounds, and [1] holds the stored
                    // level. For example, a decoded speed of 3 with a Speed[0] of 2 is stored as
                    // 2, and a speed of 0 is raised to 1.
                    if (Speed < 1)
                        Speed = 1;
                    if (Speed > CLEDParser.List_PartItem[index_rgb3].Speed[0])
                        Speed = (byte)CLEDParser.List_PartItem[index_rgb3].Speed[0];
                    if (Bright < 1)
                        Bright = 1;
                    if (Bright > CLEDParser.List_PartItem[index_rgb3].Brightness[0])
                        Bright = (byte)CLEDParser.List_PartItem[index_rgb3].Brightness[0];

                    CLEDParser.List_PartItem[index_rgb3].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb3].Brightness[1] = Bright;
                    CLEDParser.List_PartItem[index_rgb3].RGBMode = UseMulti;
                }
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Converts GM41 readings into style, color, speed and brightness, where the raw tables
        /// depend on the style, and updates the VID_0DB0&amp;PID_0D41 entry. No registry values are
        /// written, and UseMulti stays false, so RGBMode is always set false.
        /// </summary>
        public static void GM41_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            int Style = 0;
            bool UseMulti = false;
            string device = "VID_0DB0&PID_0D41";
            // The device reports its style in Style, which is passed back into GetStyle. Style 254
            // maps to index 0, and any other value n maps to n + 1.
            main_control.Device_GM41.GetCurrentStyle();
            main_control.Device_GM41.GetStyle(main_control.Device_GM41.Style);
            switch (main_control.Device_GM41.Style)
            {
                case 254:
                    Style = 0;
                    break;
                default:
                    Style = main_control.Device_GM41.Style + 1;
                    break;
            }
            R = main_control.Device_GM41.Color_R;
            G = main_control.Device_GM41.Color_G;
            B = main_control.Device_GM41.Color_B;
            // Raw brightness and speed are decoded per style. Styles 1 and 4 decode only
            // brightness. Style 2 uses brightness 38, 77 and 127 and speeds 55, 45 and 35; style 3
            // uses brightness 77, 153 and 255 and speeds 111, 103 and 99. A style outside 1 to 4
            // skips decoding, so Bright stays 1, Speed stays 3 and no fallback applies.
            switch (Style)
            {
                case 1:
                case 4:
                    switch (main_control.Device_GM41.Brightness)
                    {
                        case 77:
                            Bright = 1;
                            break;
                        case 153:
                            Bright = 2;
                            break;
                        case 255:
                            Bright = 3;
                            break;
                        default:
                            Bright = 0;
                            break;
                    }
                    break;
                case 2:
                    switch (main_control.Device_GM41.Speed)
                    {
                        case 55:
                            Speed = 1;
                            break;
                        case 45:
                            Speed = 2;
                            break;
                        case 35:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GM41.Brightness)
                    {
                        case 38:
                            Bright = 1;
                            break;
                        case 77:
                            Bright = 2;
                            break;
                        case 127:
                            Bright = 3;
                            break;
                        default:
                            Bright = 0;
                            break;
                    }
                    break;
                case 3:
                    switch (main_control.Device_GM41.Speed)
                    {
                        case 111:
                            Speed = 1;
                            break;
                        case 103:
                            Speed = 2;
                            break;
                        case 99:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GM41.Brightness)
                    {
                        case 77:
                            Bright = 1;
                            break;
                        case 153:
                            Bright = 2;
                            break;
                        case 255:
                            Bright = 3;
                            break;
                        default:
                            Bright = 0;
                            break;
                    }
                    break;
                default:
                    break;
            }
            // This reset to Style 0 is reached only by a style whose table matched none of its
            // brightness readings.
            if (Bright == 0)
            {
                Bright = 1;
                Style = 0;
            }

            int index_rgb3 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index_rgb3 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb3].LEDEffect)
                {
                    if (Style < CLEDParser.List_PartItem[index_rgb3].Style.Count)
                        CLEDParser.List_PartItem[index_rgb3].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[2] = B;
                    if (Speed < 1)
                        Speed = 1;
                    if (Speed > CLEDParser.List_PartItem[index_rgb3].Speed[0])
                        Speed = (byte)CLEDParser.List_PartItem[index_rgb3].Speed[0];
                    if (Bright < 1)
                        Bright = 1;
                    if (Bright > CLEDParser.List_PartItem[index_rgb3].Brightness[0])
                        Bright = (byte)CLEDParser.List_PartItem[index_rgb3].Brightness[0];

                    CLEDParser.List_PartItem[index_rgb3].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb3].Brightness[1] = Bright;
                    CLEDParser.List_PartItem[index_rgb3].RGBMode = UseMulti;
                }
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Reads the GM41W LED profile and copies style, color, brightness and speed from
        /// Class_GM41W's static members into the VID_0DB0&amp;PID_0D4B entry. RGBMode is always set
        /// false.
        /// </summary>
        public static void GM41W_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            int Style = 0;
            bool UseMulti = false;
            string device = "VID_0DB0&PID_0D4B";
            // Init is called only while the device handle is still zero, so repeated calls reuse
            // an existing handle.
            if (main_control.Device_GM41W.device == (IntPtr)0)
                main_control.Device_GM41W.Init();
            // The values below come from static fields of Class_GM41W. They are read only after a
            // 100 ms pause, which blocks the calling thread for that time.
            main_control.Device_GM41W.GetProfile_LED();
            Thread.Sleep(100);
            Style = Class_GM41W.Style;
            R = Class_GM41W.R;
            G = Class_GM41W.G;
            B = Class_GM41W.B;
            Bright = Class_GM41W.Brightness;
            // Speed is stored one higher than the device value, so 0 becomes level 1. Brightness
            // is taken as it is, and a value of 0 triggers the Style 0 fallback.
            Speed = (byte)(Class_GM41W.Speed + 1);
            if (Bright == 0)
            {
                Bright = 1;
                Style = 0;
            }

            int index_rgb3 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index_rgb3 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb3].LEDEffect)
                {
                    if (Style < CLEDParser.List_PartItem[index_rgb3].Style.Count)
                        CLEDParser.List_PartItem[index_rgb3].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[2] = B;
                    if (Speed < 1)
                        Speed = 1;
                    if (Speed > CLEDParser.List_PartItem[index_rgb3].Speed[0])
                        Speed = (byte)CLEDParser.List_PartItem[index_rgb3].Speed[0];
                    if (Bright < 1)
                        Bright = 1;
                    if (Bright > CLEDParser.List_PartItem[index_rgb3].Brightness[0])
                        Bright = (byte)CLEDParser.List_PartItem[index_rgb3].Brightness[0];

                    CLEDParser.List_PartItem[index_rgb3].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb3].Brightness[1] = Bright;
                    CLEDParser.List_PartItem[index_rgb3].RGBMode = UseMulti;
                }
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Opens the GM20 Elite HID device and decodes effect, color, brightness, speed and
        /// direction. It stores the direction in the registry and updates the VID_0DB0&amp;PID_0D2E
        /// entry; RGBMode is not changed here.
        /// </summary>
        public static void GM20Eilte_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            int Direct = 0;
            int Style = 0;
            string device = "VID_0DB0&PID_0D2E";
            // Init, Open and ReadLedEffect run in that order on every call, and all the Led*
            // readings below are taken after them.
            main_control.Device_GM20Elite.HIDDeviceInit();
            main_control.Device_GM20Elite.HIDDeviceOpen();
            main_control.Device_GM20Elite.ReadLedEffect();

            // Effect 10 maps to style 0; every other effect number is used directly as the style
            // index.
            switch (main_control.Device_GM20Elite.LedEffect)
            {
                case 10:
                    Style = 0;
                    break;
                default:
                    Style = (int)main_control.Device_GM20Elite.LedEffect;
                    break;
            }
            // Color indices 0 to 7 give red, orange (255, 128, 0), yellow, green, cyan, blue,
            // magenta and white. Any other index falls back to red.
            switch (main_control.Device_GM20Elite.LedColor)
            {
                case 0:
                    R = 255;
                    G = 0;
                    B = 0;
                    break;
                case 1:
                    R = 255;
                    G = 128;
                    B = 0;
                    break;
                case 2:
                    R = 255;
                    G = 255;
                    B = 0;
                    break;
                case 3:
                    R = 0;
                    G = 255;
                    B = 0;
                    break;
                case 4:
                    R = 0;
                    G = 255;
                    B = 255;
                    break;
                case 5:
                    R = 0;
                    G = 0;
                    B = 255;
                    break;
                case 6:
                    R = 255;
                    G = 0;
                    B = 255;
                    break;
                case 7:
                    R = 255;
                    G = 255;
                    B = 255;
                    break;
                default:
                    R = 255;
                    G = 0;
                    B = 0;
                    break;
            }
            // Brightness and speed are stored one above the device value. Brightness readings 0 to
            // 2 give levels 1 to 3. A reading of 3 gives 4, which the check below treats as out of
            // range and resets to level 1 with Style 0.
            Bright = (byte)(main_control.Device_GM20Elite.LedBright + 1);
            Speed = (byte)(main_control.Device_GM20Elite.LedSpeed + 1);
            Direct = (int)main_control.Device_GM20Elite.LedDirect;
            // The direction is stored before the brightness check, and whether or not the list
            // entry exists.
            CRegistry.SetKeyValue("LED", "GM20ELITE DIRECTION", Direct.ToString(), Microsoft.Win32.RegistryValueKind.String);
            if (Bright > 3)
            {
                Bright = 1;
                Style = 0;
            }

            int index_rgb3 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index_rgb3 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb3].LEDEffect)
                {
                    if (Style < CLEDParser.List_PartItem[index_rgb3].Style.Count)
                        CLEDParser.List_PartItem[index_rgb3].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[2] = B;
                    if (Speed < 1)
                        Speed = 1;
                    if (Speed > CLEDParser.List_PartItem[index_rgb3].Speed[0])
                        Speed = (byte)CLEDParser.List_PartItem[index_rgb3].Speed[0];
                    if (Bright < 1)
                        Bright = 1;
                    if (Bright > CLEDParser.List_PartItem[index_rgb3].Brightness[0])
                        Bright = (byte)CLEDParser.List_PartItem[index_rgb3].Brightness[0];

                    CLEDParser.List_PartItem[index_rgb3].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb3].Brightness[1] = Bright;
                }
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Decodes GK30 style, brightness, speed and color and writes them into the
        /// VID_0DB0&amp;PID_0B30 entry. No registry values are written, and RGBMode is not changed.
        /// </summary>
        public static void GK30_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            int Style = 0;
            string device = "VID_0DB0&PID_0B30";
            // Init is called only while the device handle is still zero.
            if(main_control.Device_GK30.device == (IntPtr)0)
                main_control.Device_GK30.Init();
            main_control.Device_GK30.GetLEDStyle();
            // The style index is the raw style divided by 16 using integer division. Raw 37 gives
            // 2, and any raw value below 16 gives 0.
            Style = main_control.Device_GK30.CurrentStyle / 16;
            // Readings 0 and 1 share level 1, and 3 and 4 share level 3. A reading outside 0 to 4
            // keeps the default of 1. The speed table below works the same way, with a default of
            // 3.
            switch (main_control.Device_GK30.CurrentBrightness)
            {
                case 0:
                case 1:
                    Bright = 1;
                    break;
                case 2:
                    Bright = 2;
                    break;
                case 3:
                case 4:
                    Bright = 3;
                    break;
            }
            switch (main_control.Device_GK30.CurrentSpeed)
            {
                case 0:
                case 1:
                    Speed = 1;
                    break;
                case 2:
                    Speed = 2;
                    break;
                case 3:
                case 4:
                    Speed = 3;
                    break;
            }
            // In style 2 the color index is shifted down by one before lookup, so raw 1 gives red
            // and raw 7 gives white. An index outside 0 to 6 keeps red.
            switch (Style == 2 ? main_control.Device_GK30.CurrentColor - 1  : main_control.Device_GK30.CurrentColor)
            {
                case 0:
                    R = 255;
                    G = 0;
                    B = 0;
                    break;
                case 1:
                    R = 255;
                    G = 255;
                    B = 0;
                    break;
                case 2:
                    R = 0;
                    G = 255;
                    B = 0;
                    break;
                case 3:
                    R = 0;
                    G = 255;
                    B = 255;
                    break;
                case 4:
                    R = 0;
                    G = 0;
                    B = 255;
                    break;
                case 5:
                    R = 255;
                    G = 0;
                    B = 255;
                    break;
                case 6:
                    R = 255;
                    G = 255;
                    B = 255;
                    break;
            }
            // Every brightness path here yields 1, 2 or 3, so this method has no Bright == 0
            // fallback. Style, speed and brightness still pass through the same range checks
            // before being stored.
            int index_rgb3 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index_rgb3 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb3].LEDEffect)
                {
                    if (Style < CLEDParser.List_PartItem[index_rgb3].Style.Count)
                        CLEDParser.List_PartItem[index_rgb3].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[2] = B;
                    if (Speed < 1)
                        Speed = 1;
                    if (Speed > CLEDParser.List_PartItem[index_rgb3].Speed[0])
                        Speed = (byte)CLEDParser.List_PartItem[index_rgb3].Speed[0];
                    if (Bright < 1)
                        Bright = 1;
                    if (Bright > CLEDParser.List_PartItem[index_rgb3].Brightness[0])
                        Bright = (byte)CLEDParser.List_PartItem[index_rgb3].Brightness[0];

                    CLEDParser.List_PartItem[index_rgb3].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb3].Brightness[1] = Bright;
                }
            }
        }

        /// <summary>
        /// Decodes GK50LP style, brightness, per-style speed, fade and direction. It stores
        /// direction, fade and a custom-color string in the registry and updates the
        /// VID_0DB0&amp;PID_0B5A entry.
        /// </summary>
        public static void GK50LP_LoadDataFromProfile()
        {
            byte R = 255;
            byte G = 0;
            byte B = 0;
            byte Speed = 3;
            byte Bright = 1;
            int Style = 0;
            bool UseMulti = false;
            string device = "VID_0DB0&PID_0B5A";

            int FadeOut_Index = 0;
            int direct_int = 0;
            // Init and GetStyle run on every call, before any Current* read below.
            main_control.Device_GK50LP.Init();
            main_control.Device_GK50LP.GetStyle();
            // Raw styles fold into indices: 12 gives 0; 0 to 3 give 1 to 4; 4 and 5 both give 5; 6
            // and 7 both give 6; 8 to 11 give 7 to 10; any other value gives 1. The speed, fade,
            // direction and multicolor checks below all switch on the raw CurrentStyle, not on
            // this folded index.
            switch (main_control.Device_GK50LP.CurrentStyle)
            {
                case 12:
                    Style = 0;
                    break;
                case 0:
                case 1:
                case 2:
                case 3:
                    Style = main_control.Device_GK50LP.CurrentStyle + 1;
                    break;
                case 4:
                case 5:
                    Style = 5;
                    break;
                case 6:
                case 7:
                    Style = 6;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                    Style = main_control.Device_GK50LP.CurrentStyle - 1;
                    break;
                default:
                    Style = 1;
                    break;
            }
            // Brightness is the raw value divided by 51 and cast to byte. A reading of 153 gives 3
            // and 255 gives 5, which the later clamp lowers to Brightness[0] when that bound is
            // smaller. A reading under 51 gives 0 and forces Style 0.
            Bright = (byte)(main_control.Device_GK50LP.CurrentBrightness / 51);
            // Speed and fade tables are keyed by raw style, and raw styles 6 and 7 share one speed
            // table. An unmatched reading keeps Speed at 3 and FadeOut_Index at 0. Raw styles 0,
            // 1, 11 and 12 decode neither.
            switch (main_control.Device_GK50LP.CurrentStyle)
            {
                case 2:
                    // Here a smaller raw speed means a lower level (3, 5 and 8 give 1, 2 and 3),
                    // while every other raw style lists its larger values first.
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 3:
                            Speed = 1;
                            break;
                        case 5:
                            Speed = 2;
                            break;
                        case 8:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 3:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 15:
                            Speed = 1;
                            break;
                        case 9:
                            Speed = 2;
                            break;
                        case 3:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 4:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 40:
                            Speed = 1;
                            break;
                        case 30:
                            Speed = 2;
                            break;
                        case 15:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 40:
                            FadeOut_Index = 0;
                            break;
                        case 30:
                            FadeOut_Index = 1;
                            break;
                        case 20:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 5:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 20:
                            Speed = 1;
                            break;
                        case 10:
                            Speed = 2;
                            break;
                        case 5:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 15:
                            FadeOut_Index = 0;
                            break;
                        case 10:
                            FadeOut_Index = 1;
                            break;
                        case 5:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                case 7:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 6:
                            Speed = 1;
                            break;
                        case 3:
                            Speed = 2;
                            break;
                        case 1:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 8:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 15:
                            Speed = 1;
                            break;
                        case 9:
                            Speed = 2;
                            break;
                        case 3:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 15:
                            FadeOut_Index = 0;
                            break;
                        case 10:
                            FadeOut_Index = 1;
                            break;
                        case 5:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 9:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 5:
                            Speed = 1;
                            break;
                        case 3:
                            Speed = 2;
                            break;
                        case 1:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    switch (main_control.Device_GK50LP.CurrentFadeOutSpeed)
                    {
                        case 75:
                            FadeOut_Index = 0;
                            break;
                        case 50:
                            FadeOut_Index = 1;
                            break;
                        case 25:
                            FadeOut_Index = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 10:
                    switch (main_control.Device_GK50LP.CurrentSpeed)
                    {
                        case 14:
                            Speed = 1;
                            break;
                        case 7:
                            Speed = 2;
                            break;
                        case 1:
                            Speed = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            // Direction is decoded per raw style. Style 3 maps 0, 4, 2 and 6 to 0 to 3; styles 4,
            // 8 and 9 pass the value through; style 5 maps 1 and 0 to 3 and 4. Style 6 maps 3 and
            // 253 to 0 and 1, style 7 maps them to 2 and 3, and style 10 maps 1 and 0 to 0 and 1.
            // Any other case leaves 0.
            switch (main_control.Device_GK50LP.CurrentStyle)
            {
                case 3:
                    switch (main_control.Device_GK50LP.CurrentDirection)
                    {
                        case 0:
                            direct_int = 0;
                            break;
                        case 4:
                            direct_int = 1;
                            break;
                        case 2:
                            direct_int = 2;
                            break;
                        case 6:
                            direct_int = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 4:
                    direct_int = main_control.Device_GK50LP.CurrentDirection;
                    break;
                case 5:
                    switch (main_control.Device_GK50LP.CurrentDirection)
                    {
                        case 1:
                            direct_int = 3;
                            break;
                        case 0:
                            direct_int = 4;
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                    switch (main_control.Device_GK50LP.CurrentDirection)
                    {
                        case 3:
                            direct_int = 0;
                            break;
                        case 253:
                            direct_int = 1;
                            break;
                        default:
                            break;
                    }
                    break;
                case 7:
                    switch (main_control.Device_GK50LP.CurrentDirection)
                    {
                        case 3:
                            direct_int = 2;
                            break;
                        case 253:
                            direct_int = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 8:
                case 9:
                    direct_int = main_control.Device_GK50LP.CurrentDirection;
                    break;
                case 10:
                    switch (main_control.Device_GK50LP.CurrentDirection)
                    {
                        case 1:
                            direct_int = 0;
                            break;
                        case 0:
                            direct_int = 1;
                            break;
                        default:
                            break;
                    }
                    break;
            }
            // These three values are stored before the brightness fallback, whether or not the
            // list entry exists. GK50LP_SetCust supplies the string for the custom-color value.
            CRegistry.SetKeyValue("LED", "GK50LP DIRECTION", direct_int.ToString(), Microsoft.Win32.RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GK50LP FADEOUT", FadeOut_Index.ToString(), Microsoft.Win32.RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GK50LP CUSTCOLOR", GK50LP_SetCust(), Microsoft.Win32.RegistryValueKind.String);

            R = main_control.Device_GK50LP.CurrentR;
            G = main_control.Device_GK50LP.CurrentG;
            B = main_control.Device_GK50LP.CurrentB;
            // Multicolor applies only to raw styles 2, 3, 4, 5, 8, 9 and 10, and is signalled by
            // CurrentRGBColor reading 0 (the GM30 method tests for 255 instead). When it applies,
            // R, G and B are set to red.
            if (main_control.Device_GK50LP.CurrentStyle == 2 || main_control.Device_GK50LP.CurrentStyle == 3 || main_control.Device_GK50LP.CurrentStyle == 4 || main_control.Device_GK50LP.CurrentStyle == 5 || main_control.Device_GK50LP.CurrentStyle == 8 || main_control.Device_GK50LP.CurrentStyle == 9 || main_control.Device_GK50LP.CurrentStyle == 10)
            {
                UseMulti = (main_control.Device_GK50LP.CurrentRGBColor == 0) ? true : false;
            }
            else
            {
                UseMulti = false;
            }
            if (UseMulti)
            {
                R = 255;
                G = 0;
                B = 0;
            }

            // Raw style 11 calls GetCustomize and sets R, G and B to red, whatever the CurrentR, G
            // and B readings were.
            if (main_control.Device_GK50LP.CurrentStyle == 11)
            {
                main_control.Device_GK50LP.GetCustomize();

                R = 255;
                G = 0;
                B = 0;
            }

            if (Bright == 0)
            {
                Bright = 1;
                Style = 0;
            }
            // Same guarded update as in the GM30 method. An out-of-range style index is skipped,
            // and speed and brightness are clamped to the range from 1 up to Speed[0] and
            // Brightness[0] before RGBMode takes UseMulti.
            int index_rgb3 = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index_rgb3 > -1)
            {
                if (CLEDParser.List_PartItem[index_rgb3].LEDEffect)
                {
                    if (Style < CLEDParser.List_PartItem[index_rgb3].Style.Count)
                        CLEDParser.List_PartItem[index_rgb3].StyleSelectIndex = (byte)Style;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[0] = R;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[1] = G;
                    CLEDParser.List_PartItem[index_rgb3].RGBValue[2] = B;
                    if (Speed < 1)
                        Speed = 1;
                    if (Speed > CLEDParser.List_PartItem[index_rgb3].Speed[0])
                        Speed = (byte)CLEDParser.List_PartItem[index_rgb3].Speed[0];
                    if (Bright < 1)
                        Bright = 1;
                    if (Bright > CLEDParser.List_PartItem[index_rgb3].Brightness[0])
                        Bright = (byte)CLEDParser.List_PartItem[index_rgb3].Brightness[0];

                    CLEDParser.List_PartItem[index_rgb3].Speed[1] = Speed;
                    CLEDParser.List_PartItem[index_rgb3].Brightness[1] = Bright;
                    CLEDParser.List_PartItem[index_rgb3].RGBMode = UseMulti;
                }
            }
            CLEDParser.SaveData(true);
        }

    }
}
