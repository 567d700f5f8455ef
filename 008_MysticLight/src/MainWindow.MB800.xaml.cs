/*
 * Reads the motherboard product name through WMI and restores the MB800 lighting style from the
 * registry into shared state. GetMotherBoardID concatenates the product strings of the
 * Win32_BaseBoard instances and also fills App.Manufacturer, App.Product and App.Version.
 * Effect_Style_MB800_Init reads a comma-separated registry value and picks a style from its first
 * field. It copies the later fields into DataCenter static fields and into CurrentSpeed,
 * CurrentBrightness and CurrentStyleIndex, then checks that style's radio button. Short records
 * get fixed defaults; with no record at all it writes Color Wave defaults and calls
 * SynchronizeApplyData_MB800.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Management;
using Color = System.Windows.Media.Color;
using Path = System.IO.Path;
using CS_CommonAPI;
namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml ªº¥u²á²ü¥@~
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns the Product property of every Win32_BaseBoard instance, joined with no
        /// separator, and as a side effect stores the board's manufacturer, product and version in
        /// the static App fields.
        /// </summary>
        public static string GetMotherBoardID()
        {
            string strMotherBoardID = String.Empty;
            // The query selects every property of the baseboard class, so each later lookup by
            // name ("Product", "Manufacturer", "Version") is served from the same result objects.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
            foreach (ManagementObject mo in mos.Get())
            {
                // Products are appended in enumeration order: two instances reporting "A" and "B"
                // give "AB"; a single instance gives just its product string.
                strMotherBoardID += mo["Product"].ToString();
            }
            // Calling Get() again runs the query a second time instead of reusing the first result
            // set.
            foreach (ManagementObject mo in mos.Get())
            {
                // Each pass overwrites the App fields, so with several baseboard instances the
                // values of the last one enumerated remain.
                App.Manufacturer = mo["Manufacturer"].ToString();
                App.Product = mo["Product"].ToString();
                App.Version = mo["Version"].ToString();
            }
            // If the query returns no instances, the first loop never runs and the result stays
            // String.Empty, and the App fields are not touched.
            return strMotherBoardID;
        }
        /// <summary>
        /// Restores the MB800 style from the record under "LED"/"MB800_UI_Style_Apply". Field 0
        /// picks the style and the remaining fields follow a layout that differs per style. Values
        /// go to the style's DataCenter fields and to CurrentSpeed/CurrentBrightness, and the
        /// matching radio button is checked last. A record with too few fields for its style gets
        /// that style's fixed defaults instead of a partial parse.
        /// </summary>
        private void Effect_Style_MB800_Init()
        {
            /*Not apply設定檔內容，也未開啟過10X介面*/

            var StyleType = 0;
            // Speed and Brightness start at 0 and are overwritten by int.TryParse, which also
            // stores 0 when the text is not a valid integer.
            var Speed = 0;
            var Brightness = 0;
            var Color_Wave_Color_Setting_Mode = 0;
            var Color_Wave_Direction_value = 0;

            // These three bytes are shared by every RGB triple below; byte.TryParse always assigns
            // its out argument, so a value from one triple never carries into the next.
            byte _color_R_value = 0;
            byte _color_G_value = 0;
            byte _color_B_value = 0;

            // The record is one comma-separated string; a non-empty value is parsed, anything
            // equal to string.Empty falls through to the Color Wave defaults at the bottom.
            string ret = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Apply");
            //RdBtnStyleType_MB800
            if (ret != string.Empty)
            {
                // Split keeps empty entries, so "2,,255,0,0" still yields five fields, with the
                // empty brightness field parsing to 0.
                var Style_Save = ret.Split(',');
                // An unparsable style field leaves StyleType at 0. If StyleType matches none of
                // the compared RdBtnStyleType_MB800 values, no branch runs: no DataCenter field
                // changes and no radio button is checked.
                int.TryParse(Style_Save[0], out StyleType);
                // Color Wave layout: [0] style, [1] speed, [2] brightness, [3] color setting mode,
                // [4] direction, then four RGB triples in [5..7], [8..10], [11..13], [14..16], for
                // 17 fields in all.
                if (StyleType == (int)RdBtnStyleType_MB800.Style_Wave)
                {
                    CurrentStyleIndex = 1;
                    // Every index read below is at most 16, so a record of 17 or more fields is
                    // read in full; a shorter one takes the defaults in the else branch, and extra
                    // trailing fields are ignored.
                    if (Style_Save.Count() >= 17)
                    {
                        int.TryParse(Style_Save[1], out Speed);
                        int.TryParse(Style_Save[2], out Brightness);
                        // The chained assignment stores the parsed speed both in the window's
                        // CurrentSpeed and in the shared DataCenter field, so both hold the same
                        // value.
                        CurrentSpeed = DataCenter.Color_Wave_Light_Speed_value = Speed;

                        // Only speeds 0, 1 and 2 map to a speed radio button; any other stored
                        // number, such as 5, still becomes CurrentSpeed but leaves every speed
                        // button as it was.
                        if (Speed == 0)
                        {
                            this.RadioButton_MB800_Speed_Slow_Select.IsChecked = true;
                        }
                        else if (Speed == 1)
                        {
                            this.RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                        }
                        else if (Speed == 2)
                        {
                            this.RadioButton_MB800_Speed_Fast_Select.IsChecked = true;
                        }
                        // Brightness is taken as parsed, with no range check.
                        DataCenter.Color_Wave_Brightness_value = CurrentBrightness = Brightness;
                        try
                        {
                            // Mode and direction sit inside the try with the first color, so they
                            // share its fallback handler, which resets only the mode.
                            int.TryParse(Style_Save[3], out Color_Wave_Color_Setting_Mode);
                            DataCenter.MB800_Color_Wave_Color_Setting_Mode = Color_Wave_Color_Setting_Mode;
                            int.TryParse(Style_Save[4], out Color_Wave_Direction_value);
                            DataCenter.Color_Wave_Direction_value = Color_Wave_Direction_value;
                            // A field that is not a byte, such as "300" or "red", makes
                            // byte.TryParse store 0 without throwing, so that channel becomes 0
                            // rather than the catch block's default.
                            byte.TryParse(Style_Save[5], out _color_R_value);
                            byte.TryParse(Style_Save[6], out _color_G_value);
                            byte.TryParse(Style_Save[7], out _color_B_value);
                        }
                        catch
                        {
                            // The catch resets the color mode and substitutes red; the direction
                            // keeps whatever was assigned before the exception.
                            DataCenter.MB800_Color_Wave_Color_Setting_Mode = 0;

                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            // The finally block stores whichever triple is current, parsed or
                            // substituted, so the first wave color is always written in this
                            // branch.
                            DataCenter.Color_Wave1_R = _color_R_value;
                            DataCenter.Color_Wave1_G = _color_G_value;
                            DataCenter.Color_Wave1_B = _color_B_value;
                        }

                        // Second triple, fields 8..10; the fallback here is yellow (255,255,0).
                        try
                        {
                            byte.TryParse(Style_Save[8], out _color_R_value);
                            byte.TryParse(Style_Save[9], out _color_G_value);
                            byte.TryParse(Style_Save[10], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Color_Wave2_R = _color_R_value;
                            DataCenter.Color_Wave2_G = _color_G_value;
                            DataCenter.Color_Wave2_B = _color_B_value;
                        }

                        // Third triple, fields 11..13, with green (0,255,0) as fallback.
                        try
                        {
                            byte.TryParse(Style_Save[11], out _color_R_value);
                            byte.TryParse(Style_Save[12], out _color_G_value);
                            byte.TryParse(Style_Save[13], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 0;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Color_Wave3_R = _color_R_value;

                            DataCenter.Color_Wave3_G = _color_G_value;

                            DataCenter.Color_Wave3_B = _color_B_value;
                        }
                        // Fourth triple, fields 14..16, with blue (0,0,255) as fallback.
                        try
                        {
                            byte.TryParse(Style_Save[14], out _color_R_value);
                            byte.TryParse(Style_Save[15], out _color_G_value);
                            byte.TryParse(Style_Save[16], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 0;
                            _color_G_value = 0;
                            _color_B_value = 255;
                        }
                        finally
                        {
                            DataCenter.Color_Wave4_R = _color_R_value;
                            DataCenter.Color_Wave4_G = _color_G_value;
                            DataCenter.Color_Wave4_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // Defaults for a short record: speed 1, brightness 3, mode 0, direction 0,
                        // and the four colors red, yellow, green and blue.
                        CurrentSpeed = DataCenter.Color_Wave_Light_Speed_value = 1;
                        CurrentBrightness = DataCenter.Color_Wave_Brightness_value = 3;
                        DataCenter.MB800_Color_Wave_Color_Setting_Mode = 0;
                        DataCenter.Color_Wave_Direction_value = 0;
                        DataCenter.Color_Wave1_R = 255;
                        DataCenter.Color_Wave1_G = 0;
                        DataCenter.Color_Wave1_B = 0;
                        DataCenter.Color_Wave2_R = 255;
                        DataCenter.Color_Wave2_G = 255;
                        DataCenter.Color_Wave2_B = 0;
                        DataCenter.Color_Wave3_R = 0;
                        DataCenter.Color_Wave3_G = 255;
                        DataCenter.Color_Wave3_B = 0;
                        DataCenter.Color_Wave4_R = 0;
                        DataCenter.Color_Wave4_G = 0;
                        DataCenter.Color_Wave4_B = 255;
                    }
                    // The button is checked after all DataCenter fields are set, so the values are
                    // already in place when its state changes.
                    this.RadioButton_MB800_Color_Wave.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Steady)
                {
                    // Steady layout has no speed: [0] style, [1] brightness, [2..4] one RGB
                    // triple, so five fields are needed; CurrentSpeed is left untouched.
                    CurrentStyleIndex = 2;
                    if (Style_Save.Count() >= 5)
                    {
                        int.TryParse(Style_Save[1], out Brightness);
                        CurrentBrightness = DataCenter.Steady_Brightness_value = Brightness;
                        try
                        {
                            byte.TryParse(Style_Save[2], out _color_R_value);
                            byte.TryParse(Style_Save[3], out _color_G_value);
                            byte.TryParse(Style_Save[4], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            // Steady's color is also mirrored into the CurrentColor fields, which
                            // the multi-color styles above do not write.
                            DataCenter.CurrentColorR = DataCenter.Steady_R = _color_R_value;
                            DataCenter.CurrentColorG = DataCenter.Steady_G = _color_G_value;
                            DataCenter.CurrentColorB = DataCenter.Steady_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // Defaults for a short Steady record: brightness 3 and red.
                        CurrentBrightness = DataCenter.Steady_Brightness_value = 3;
                        DataCenter.CurrentColorR = DataCenter.Steady_R = 255;
                        DataCenter.CurrentColorG = DataCenter.Steady_G = 0;
                        DataCenter.CurrentColorB = DataCenter.Steady_B = 0;
                    }

                    this.RadioButton_MB800_Steady.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Flame)
                {
                    // Flame layout: [0] style, [1] speed, [2] brightness, [3..5] first color,
                    // [6..8] second color, requiring nine fields.
                    CurrentStyleIndex = 3;
                    if (Style_Save.Count() >= 9)
                    {
                        int.TryParse(Style_Save[1], out Speed);
                        int.TryParse(Style_Save[2], out Brightness);
                        CurrentSpeed = DataCenter.Flame_Light_Speed_value = Speed;
                        CurrentBrightness = DataCenter.Flame_Brightness_value = Brightness;
                        try
                        {
                            byte.TryParse(Style_Save[3], out _color_R_value);
                            byte.TryParse(Style_Save[4], out _color_G_value);
                            byte.TryParse(Style_Save[5], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Flame_color1_R = _color_R_value;
                            DataCenter.Flame_color1_G = _color_G_value;
                            DataCenter.Flame_color1_B = _color_B_value;
                        }

                        // The second flame color falls back to red in the catch, while the
                        // short-record default below gives green for it.
                        try
                        {
                            byte.TryParse(Style_Save[6], out _color_R_value);
                            byte.TryParse(Style_Save[7], out _color_G_value);
                            byte.TryParse(Style_Save[8], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Flame_color2_R = _color_R_value;
                            DataCenter.Flame_color2_G = _color_G_value;
                            DataCenter.Flame_color2_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // Defaults for a short Flame record: speed 1, brightness 3, first color
                        // red, second color green.
                        CurrentSpeed = DataCenter.Flame_Light_Speed_value = 1;
                        CurrentBrightness = DataCenter.Flame_Brightness_value = 3;
                        DataCenter.Flame_color1_R = 255;
                        DataCenter.Flame_color1_G = 0;
                        DataCenter.Flame_color1_B = 0;
                        DataCenter.Flame_color2_R = 0;
                        DataCenter.Flame_color2_G = 255;
                        DataCenter.Flame_color2_B = 0;
                    }
                    this.RadioButton_MB800_Flame.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Breath)
                {
                    // Breath layout: [0] style, [1] speed, [2] brightness, [3..5] one RGB triple,
                    // requiring six fields.
                    CurrentStyleIndex = 4;
                    if (Style_Save.Count() >= 6)
                    {
                        int.TryParse(Style_Save[1], out Speed);
                        int.TryParse(Style_Save[2], out Brightness);
                        CurrentSpeed = DataCenter.Breathing_Light_Speed_value = Speed;
                        CurrentBrightness = DataCenter.Breathing_Brightness_value = Brightness;
                        try
                        {
                            byte.TryParse(Style_Save[3], out _color_R_value);
                            byte.TryParse(Style_Save[4], out _color_G_value);
                            byte.TryParse(Style_Save[5], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            // As with Steady, the single breathing color is copied into the
                            // CurrentColor fields as well.
                            DataCenter.CurrentColorR = DataCenter.Breathing_R = _color_R_value;
                            DataCenter.CurrentColorG = DataCenter.Breathing_G = _color_G_value;
                            DataCenter.CurrentColorB = DataCenter.Breathing_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // This default path writes only DataCenter fields, so CurrentSpeed and
                        // CurrentBrightness keep the values they held before the call.
                        DataCenter.Breathing_Light_Speed_value = 1;
                        DataCenter.Breathing_Brightness_value = 3;
                        DataCenter.CurrentColorR = DataCenter.Breathing_R = 255;
                        DataCenter.CurrentColorG = DataCenter.Breathing_G = 0;
                        DataCenter.CurrentColorB = DataCenter.Breathing_B = 0;
                    }
                    this.RadioButton_MB800_Breath.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Color_Ring)
                {
                    // Color Ring layout has no direction field: [0] style, [1] speed, [2]
                    // brightness, [3] color mode, then triples at [4..6], [7..9], [10..12],
                    // [13..15], so 16 fields suffice and every triple sits one index lower than in
                    // Color Wave.
                    CurrentStyleIndex = 6;
                    if (Style_Save.Count() >= 16)
                    {
                        int.TryParse(Style_Save[1], out Speed);
                        int.TryParse(Style_Save[2], out Brightness);
                        CurrentSpeed = DataCenter.Color_Ring_Light_Speed_value = Speed;
                        CurrentBrightness = DataCenter.Color_Ring_Brightness_value = Brightness;
                        try
                        {
                            // The Color Wave mode local is reused here; its value goes only to the
                            // ring's mode field.
                            int.TryParse(Style_Save[3], out Color_Wave_Color_Setting_Mode);
                            DataCenter.MB800_Color_Ring_Color_Setting_Mode = Color_Wave_Color_Setting_Mode;
                            byte.TryParse(Style_Save[4], out _color_R_value);
                            byte.TryParse(Style_Save[5], out _color_G_value);
                            byte.TryParse(Style_Save[6], out _color_B_value);
                        }
                        catch
                        {
                            DataCenter.MB800_Color_Ring_Color_Setting_Mode = 0;

                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Color_Ring1_R = _color_R_value;
                            DataCenter.Color_Ring1_G = _color_G_value;
                            DataCenter.Color_Ring1_B = _color_B_value;
                        }

                        // Second ring triple, fields 7..9, falling back to yellow.
                        try
                        {
                            byte.TryParse(Style_Save[7], out _color_R_value);
                            byte.TryParse(Style_Save[8], out _color_G_value);
                            byte.TryParse(Style_Save[9], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Color_Ring2_R = _color_R_value;
                            DataCenter.Color_Ring2_G = _color_G_value;
                            DataCenter.Color_Ring2_B = _color_B_value;
                        }

                        // Third ring triple, fields 10..12, falling back to green.
                        try
                        {
                            byte.TryParse(Style_Save[10], out _color_R_value);
                            byte.TryParse(Style_Save[11], out _color_G_value);
                            byte.TryParse(Style_Save[12], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 0;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Color_Ring3_R = _color_R_value;

                            DataCenter.Color_Ring3_G = _color_G_value;

                            DataCenter.Color_Ring3_B = _color_B_value;
                        }
                        // Fourth ring triple, fields 13..15, falling back to blue.
                        try
                        {
                            byte.TryParse(Style_Save[13], out _color_R_value);
                            byte.TryParse(Style_Save[14], out _color_G_value);
                            byte.TryParse(Style_Save[15], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 0;
                            _color_G_value = 0;
                            _color_B_value = 255;
                        }
                        finally
                        {
                            DataCenter.Color_Ring4_R = _color_R_value;
                            DataCenter.Color_Ring4_G = _color_G_value;
                            DataCenter.Color_Ring4_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // Defaults for a short Color Ring record match the Color Wave ones: speed
                        // 1, brightness 3, mode 0, red, yellow, green, blue.
                        CurrentSpeed = DataCenter.Color_Ring_Light_Speed_value = 1;
                        CurrentBrightness = DataCenter.Color_Ring_Brightness_value = 3;
                        DataCenter.MB800_Color_Ring_Color_Setting_Mode = 0;
                        DataCenter.Color_Ring1_R = 255;
                        DataCenter.Color_Ring1_G = 0;
                        DataCenter.Color_Ring1_B = 0;
                        DataCenter.Color_Ring2_R = 255;
                        DataCenter.Color_Ring2_G = 255;
                        DataCenter.Color_Ring2_B = 0;
                        DataCenter.Color_Ring3_R = 0;
                        DataCenter.Color_Ring3_G = 255;
                        DataCenter.Color_Ring3_B = 0;
                        DataCenter.Color_Ring4_R = 0;
                        DataCenter.Color_Ring4_G = 0;
                        DataCenter.Color_Ring4_B = 255;
                    }
                    this.RadioButton_MB800_Color_Ring.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Lightning)
                {
                    // Lightning layout: [0] style, [1] speed, [2] brightness, [3..5] one RGB
                    // triple, requiring six fields.
                    CurrentStyleIndex = 7;
                    if (Style_Save.Count() >= 6)
                    {
                        int.TryParse(Style_Save[1], out Speed);
                        int.TryParse(Style_Save[2], out Brightness);
                        CurrentSpeed = DataCenter.Lightning_Speed_value = Speed;
                        CurrentBrightness = DataCenter.Lightning_Brightness_value = Brightness;
                        try
                        {
                            byte.TryParse(Style_Save[3], out _color_R_value);
                            byte.TryParse(Style_Save[4], out _color_G_value);
                            byte.TryParse(Style_Save[5], out _color_B_value);
                        }
                        catch (Exception)
                        {
                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                            // This is the one fallback in the method that writes a log entry
                            // before the red default is used.
                            Log.RecordLogWriter("RdBtnStyleType_MB800 Checked Style_Lightning exception", false);
                        }
                        finally
                        {
                            // The lightning color is mirrored into the CurrentColor fields like
                            // the other single-color styles.
                            DataCenter.CurrentColorR = DataCenter.Lightning_R = _color_R_value;
                            DataCenter.CurrentColorG = DataCenter.Lightning_G = _color_G_value;
                            DataCenter.CurrentColorB = DataCenter.Lightning_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // Defaults for a short Lightning record: speed 1, brightness 3, red.
                        CurrentSpeed = DataCenter.Lightning_Speed_value = 1;
                        CurrentBrightness = DataCenter.Lightning_Brightness_value = 3;
                        DataCenter.CurrentColorR = DataCenter.Lightning_R = 255;
                        DataCenter.CurrentColorG = DataCenter.Lightning_G = 0;
                        DataCenter.CurrentColorB = DataCenter.Lightning_B = 0;
                    }
                    this.RadioButton_MB800_Lightning.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Meteor)
                {
                    // Meteor uses the Color Wave layout of 17 fields: speed, brightness, mode,
                    // direction, then four triples at [5..16].
                    CurrentStyleIndex = 9;
                    if (Style_Save.Count() >= 17)
                    {
                        int.TryParse(Style_Save[1], out Speed);
                        int.TryParse(Style_Save[2], out Brightness);
                        CurrentSpeed = DataCenter.Meteor_Light_Speed_value = Speed;
                        CurrentBrightness = DataCenter.Meteor_Brightness_value = Brightness;
                        // Unlike Color Wave, mode and direction are parsed before and outside the
                        // try blocks, so none of the color fallbacks touches them.
                        int.TryParse(Style_Save[3], out Color_Wave_Color_Setting_Mode);
                        DataCenter.MB800_Meteor_Color_Setting_Mode = Color_Wave_Color_Setting_Mode;
                        int.TryParse(Style_Save[4], out Color_Wave_Direction_value);
                        DataCenter.Meteor_Direction_value = Color_Wave_Direction_value;
                        try
                        {
                            byte.TryParse(Style_Save[5], out _color_R_value);
                            byte.TryParse(Style_Save[6], out _color_G_value);
                            byte.TryParse(Style_Save[7], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 0;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Meteor1_R = _color_R_value;
                            DataCenter.Meteor1_G = _color_G_value;
                            DataCenter.Meteor1_B = _color_B_value;
                        }

                        try
                        {
                            byte.TryParse(Style_Save[8], out _color_R_value);
                            byte.TryParse(Style_Save[9], out _color_G_value);
                            byte.TryParse(Style_Save[10], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 255;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Meteor2_R = _color_R_value;
                            DataCenter.Meteor2_G = _color_G_value;
                            DataCenter.Meteor2_B = _color_B_value;
                        }

                        try
                        {
                            byte.TryParse(Style_Save[11], out _color_R_value);
                            byte.TryParse(Style_Save[12], out _color_G_value);
                            byte.TryParse(Style_Save[13], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 0;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Meteor3_R = _color_R_value;

                            DataCenter.Meteor3_G = _color_G_value;

                            DataCenter.Meteor3_B = _color_B_value;
                        }
                        // The fourth meteor triple falls back to green in the catch, while the
                        // short-record default gives blue.
                        try
                        {
                            byte.TryParse(Style_Save[14], out _color_R_value);
                            byte.TryParse(Style_Save[15], out _color_G_value);
                            byte.TryParse(Style_Save[16], out _color_B_value);
                        }
                        catch
                        {
                            _color_R_value = 0;
                            _color_G_value = 255;
                            _color_B_value = 0;
                        }
                        finally
                        {
                            DataCenter.Meteor4_R = _color_R_value;
                            DataCenter.Meteor4_G = _color_G_value;
                            DataCenter.Meteor4_B = _color_B_value;
                        }
                    }
                    else
                    {
                        // As in Breath, the short-record path sets only DataCenter fields and
                        // leaves CurrentSpeed and CurrentBrightness unchanged.
                        DataCenter.Meteor_Light_Speed_value = 1;
                        DataCenter.Meteor_Brightness_value = 3;
                        DataCenter.Meteor_Direction_value = 0;
                        DataCenter.MB800_Meteor_Color_Setting_Mode = 0;
                        DataCenter.Meteor_Direction_value = 0;
                        DataCenter.Meteor1_R = 255;
                        DataCenter.Meteor1_G = 0;
                        DataCenter.Meteor1_B = 0;
                        DataCenter.Meteor2_R = 255;
                        DataCenter.Meteor2_G = 255;
                        DataCenter.Meteor2_B = 0;
                        DataCenter.Meteor3_R = 0;
                        DataCenter.Meteor3_G = 255;
                        DataCenter.Meteor3_B = 0;
                        DataCenter.Meteor4_R = 0;

                        DataCenter.Meteor4_G = 0;
                        DataCenter.Meteor4_B = 255;
                    }
                    this.RadioButton_MB800_Meteor.IsChecked = true;
                }
                else if (StyleType == (int)RdBtnStyleType_MB800.Style_Off)
                {
                    // Off reads no further fields; it sets index 0 and zeroes the CurrentColor
                    // fields, leaving every style's own stored values as they were.
                    CurrentStyleIndex = 0;
                    DataCenter.CurrentColorR = 0;
                    DataCenter.CurrentColorG = 0;
                    DataCenter.CurrentColorB = 0;
                    this.RadioButton_MB800_Off.IsChecked = true;
                }
            }
            else
            {
                /*No setting, init the default setting*/
                CurrentSpeed = DataCenter.Color_Wave_Light_Speed_value = 1;
                // With no stored record the Color Wave defaults are used, the same values as for a
                // short Color Wave record.
                CurrentBrightness = DataCenter.Color_Wave_Brightness_value = 3;
                DataCenter.MB800_Color_Wave_Color_Setting_Mode = 0;
                DataCenter.Color_Wave_Direction_value = 0;
                DataCenter.Color_Wave1_R = 255;
                DataCenter.Color_Wave1_G = 0;
                DataCenter.Color_Wave1_B = 0;
                DataCenter.Color_Wave2_R = 255;
                DataCenter.Color_Wave2_G = 255;
                DataCenter.Color_Wave2_B = 0;
                DataCenter.Color_Wave3_R = 0;
                DataCenter.Color_Wave3_G = 255;
                DataCenter.Color_Wave3_B = 0;
                DataCenter.Color_Wave4_R = 0;
                DataCenter.Color_Wave4_G = 0;
                DataCenter.Color_Wave4_B = 255;
                // The style index and radio button are set after the wave data so the selection
                // matches the values just written.
                CurrentStyleIndex = 1;
                this.RadioButton_MB800_Color_Wave.IsChecked = true;

                // SynchronizeApplyData_MB800 is called only on this no-record path; a record read
                // from the registry does not trigger it.
                SynchronizeApplyData_MB800();
            }
        }
    }
}
