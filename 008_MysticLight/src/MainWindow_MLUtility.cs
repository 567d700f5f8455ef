/*
 * Restores the MB800 lighting panel when the user picks one of its style radio buttons. The
 * handler reads that style's saved settings from a comma-separated registry value and copies
 * speed, brightness, colour mode, direction and colours into the shared DataCenter fields. It
 * mirrors the same values onto the speed radios, brightness slider, direction buttons and colour
 * swatches, and falls back to fixed defaults when nothing is stored. Each style case also shows or
 * hides the sub-panels that style uses and sets both viewModel.StyleSelectIndex and
 * CurrentStyleIndex. After the switch, unless all-sync is checked, the selected part's filter
 * lists decide whether the colour palette is enabled, and several CheckSupport calls adjust the
 * remaining controls for that part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Collections.Concurrent;
using PellaTia;
using SyncData;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Linq;
using System.Drawing;
using System.Windows.Media.Effects;
using Point = System.Windows.Point;
using Mystic_Light;
using System.Windows.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
namespace Mystic_Light
{
    public partial class MainWindow : Window
    {
        #region RadioButton_Style_MB800_Checked
        /// <summary>
        /// Shared Checked handler for the MB800 style radio buttons; the button's Tag carries the
        /// style number. The handler only writes state: it reads the registry but never saves to
        /// it, so any later change to a control has to be persisted elsewhere.
        /// </summary>
        private void RadioButton_Style_MB800_Checked(object sender, RoutedEventArgs e)
        {
            // All the work is gated on this LED type; for any other value of App.MBLEDType the
            // handler returns without touching the UI or DataCenter.
            if (App.MBLEDType == 2)
            {
                // Scratch values reused by every case; each starts at zero, so a TryParse that
                // fails or is skipped leaves its target at 0 rather than at a value from another
                // style.
                int tempSpeed = 0;
                int tempBrightness = 0;
                Byte tempR = 0;
                Byte tempG = 0;
                Byte tempB = 0;
                string currentValue = string.Empty;
                int tempHorizontalMachine = 0;
                int tempClockwise = 0;
                Byte tempCycleNumber = 0;


                // Byte.TryParse writes 0 when the Tag text is not a number from 0 to 255, so a bad
                // Tag falls into whichever style has enum value 0 instead of throwing; a null Tag
                // would still throw on ToString.
                Byte.TryParse(((RadioButton)sender).Tag.ToString(), out tempCycleNumber);
                // A byte that matches none of the cases below skips the switch entirely, but the
                // palette and support checks after it still run against the unchanged
                // CurrentStyleIndex.
                RdBtnStyleType_MB800 styleTypeID = (RdBtnStyleType_MB800)tempCycleNumber;
                // Every case follows the same pattern: set the panel visibilities, record the
                // style index, load the saved string, then push each field into DataCenter and its
                // control, or write defaults when the string is empty.
                switch (styleTypeID)
                {
                    // Color_Wave uses the rainbow/colour mode choice, speed, brightness and
                    // direction, and has four swatches (Chk_MB800_Color_3 to 6) instead of the
                    // single swatch used by Steady, Breath and Lightning.
                    case RdBtnStyleType_MB800.Style_Wave:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Visible;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Visible;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Visible;
                        // The index is stored twice: CurrentStyleIndex is used after the switch to
                        // look up StyleID for the selected part, and viewModel.StyleSelectIndex
                        // feeds the bound view.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 1;

                        // The saved string's field order for this style is: [0] unused here, [1]
                        // speed, [2] brightness, [3] colour mode, [4] direction, then R,G,B
                        // triples at [5-7], [8-10], [11-13] and [14-16], which makes 17 fields.
                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Color_Wave");

                        // An empty registry result is the only thing that selects the default
                        // branch; a non-empty string with too few fields goes through the parsing
                        // path and relies on the try blocks below.
                        if (currentValue != string.Empty)
                        {
                            // Field 0 is never read in this handler; all indexing below starts at
                            // 1.
                            string[] tempValue = currentValue.Split(',');
                            // Indices 1 and 2 are read outside any try, so the stored string must
                            // have at least three fields or the IndexOutOfRangeException leaves
                            // this handler.
                            int.TryParse(tempValue[1], out tempSpeed);
                            int.TryParse(tempValue[2], out tempBrightness);
                            // The speed is stored as it was parsed; only 0, 1 and 2 select a speed
                            // radio below, so any other number reaches DataCenter but leaves
                            // whichever radio was already checked.
                            CurrentSpeed = DataCenter.Color_Wave_Light_Speed_value = tempSpeed;
                            // For example, a stored string with a,2,5 at the front sets speed 2
                            // (Fast) and brightness 5.
                            if (tempSpeed == 0)
                            {
                                RadioButton_MB800_Speed_Slow_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 1)
                            {
                                RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 2)
                            {
                                RadioButton_MB800_Speed_Fast_Select.IsChecked = true;
                            }
                            // A chained assignment runs right to left, so the slider,
                            // CurrentBrightness and DataCenter.Color_Wave_Brightness_value all end
                            // up holding the same parsed number.
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Color_Wave_Brightness_value = tempBrightness;

                            // This try covers both the optional fields and the first colour;
                            // indexing past the end of the split array throws, and the catch then
                            // resets the colour mode and the first colour together.
                            try
                            {
                                // Mode 0 checks the rainbow radio and mode 1 the single-colour
                                // radio; other numbers are stored but select neither.
                                int.TryParse(tempValue[3], out tempHorizontalMachine);
                                DataCenter.MB800_Color_Wave_Color_Setting_Mode = tempHorizontalMachine;
                                if (tempHorizontalMachine == 0)
                                {
                                    RadioButton_MB800_RainbowColor_Ball_Select.IsChecked = true;
                                }
                                else if (tempHorizontalMachine == 1)
                                {
                                    RadioButton_MB800_Color_Ball_Select.IsChecked = true;
                                }

                                // Direction 0 checks the clockwise button and 1 the
                                // counter-clockwise one, matching how
                                // DataCenter.Color_Wave_Direction_value is read back here.
                                int.TryParse(tempValue[4], out tempClockwise);
                                DataCenter.Color_Wave_Direction_value = tempClockwise;
                                if (DataCenter.Color_Wave_Direction_value == 0)
                                {
                                    Button_MB800_Direction_clockwise.IsChecked = true;
                                }
                                else if (DataCenter.Color_Wave_Direction_value == 1)
                                {
                                    Button_MB800_Direction_Counerclockwise.IsChecked = true;
                                }

                                // A component that is not a number from 0 to 255, for example
                                // "300", makes Byte.TryParse write 0 rather than throw, so the
                                // catch only runs on a missing field.
                                Byte.TryParse(tempValue[5], out tempR);
                                Byte.TryParse(tempValue[6], out tempG);
                                Byte.TryParse(tempValue[7], out tempB);

                            }
                            catch
                            {
                                // Reached when the string has fewer than eight fields; mode 0 is
                                // stored and the first colour falls back to 255,0,0. The radios
                                // and direction buttons are not touched here, so they keep
                                // whatever a successful partial parse or an earlier selection
                                // left.
                                DataCenter.MB800_Color_Wave_Color_Setting_Mode = 0;
                                tempR = 255;
                                tempG = 0;
                                tempB = 0;
                            }
                            // The first colour lands in DataCenter before the swatch is painted,
                            // because the brush reads its channels back from these fields.
                            DataCenter.Color_Wave1_R = tempR;
                            DataCenter.Color_Wave1_G = tempG;
                            DataCenter.Color_Wave1_B = tempB;
                            // The swatch alpha follows Grid_UC_ColorPalette3.IsEnabled: 255 draws
                            // the colour opaque, 60 dims it. ColorPaletteEnable runs only after
                            // the switch, so the alpha here reflects the palette state left by the
                            // previous selection.
                            Chk_MB800_Color_3.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave1_R, DataCenter.Color_Wave1_G, DataCenter.Color_Wave1_B));

                            // Each remaining colour has its own try, so a string that holds only
                            // the first colour still gets the other three from their own fallbacks
                            // rather than losing all of them.
                            try
                            {
                                Byte.TryParse(tempValue[8], out tempR);
                                Byte.TryParse(tempValue[9], out tempG);
                                Byte.TryParse(tempValue[10], out tempB);
                            }
                            catch
                            {
                                // Fallback for the second colour is 255,255,0, the same value the
                                // default branch uses for it.
                                tempR = 255;
                                tempG = 255;
                                tempB = 0;
                            }
                            // The second colour goes into the Color_Wave2 fields and swatch
                            // Chk_MB800_Color_4; the third and fourth follow into Color_Wave3/4
                            // and swatches 5 and 6.
                            DataCenter.Color_Wave2_R = tempR;
                            DataCenter.Color_Wave2_G = tempG;
                            DataCenter.Color_Wave2_B = tempB;

                            Chk_MB800_Color_4.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave2_R, DataCenter.Color_Wave2_G, DataCenter.Color_Wave2_B));

                            // A string with exactly 11 fields ends up here and in the next catch,
                            // so colours three and four take 0,255,0 and 0,0,255.
                            try
                            {
                                Byte.TryParse(tempValue[11], out tempR);
                                Byte.TryParse(tempValue[12], out tempG);
                                Byte.TryParse(tempValue[13], out tempB);
                            }
                            catch
                            {
                                tempR = 0;
                                tempG = 255;
                                tempB = 0;
                            }
                            DataCenter.Color_Wave3_R = tempR;
                            DataCenter.Color_Wave3_G = tempG;
                            DataCenter.Color_Wave3_B = tempB;
                            Chk_MB800_Color_5.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave3_R, DataCenter.Color_Wave3_G, DataCenter.Color_Wave3_B));

                            // The fourth triple at [14-16] is the last field this style reads; any
                            // extra fields are ignored.
                            try
                            {
                                Byte.TryParse(tempValue[14], out tempR);
                                Byte.TryParse(tempValue[15], out tempG);
                                Byte.TryParse(tempValue[16], out tempB);
                            }
                            catch
                            {
                                tempR = 0;
                                tempG = 0;
                                tempB = 255;
                            }
                            DataCenter.Color_Wave4_R = tempR;
                            DataCenter.Color_Wave4_G = tempG;
                            DataCenter.Color_Wave4_B = tempB;
                            Chk_MB800_Color_6.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave4_R, DataCenter.Color_Wave4_G, DataCenter.Color_Wave4_B));

                        }
                        else
                        {
                            // Defaults for a missing entry: medium speed (1), brightness 3,
                            // rainbow mode, clockwise, and the four colours 255,0,0, 255,255,0,
                            // 0,255,0 and 0,0,255. CurrentSpeed is not assigned on this path,
                            // unlike the parsed path.
                            DataCenter.Color_Wave_Light_Speed_value = 1;
                            RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            // The default brightness 3 is pushed through the same chain as a
                            // parsed value, so the slider and DataCenter agree.
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Color_Wave_Brightness_value = 3;

                            // The colour mode radio and direction button are set explicitly so the
                            // UI matches the defaults even if a previous style had checked the
                            // other option.
                            DataCenter.MB800_Color_Wave_Color_Setting_Mode = 0;
                            RadioButton_MB800_RainbowColor_Ball_Select.IsChecked = true;
                            DataCenter.Color_Wave_Direction_value = 0;
                            Button_MB800_Direction_clockwise.IsChecked = true;

                            // The default colours are written field by field and each swatch is
                            // repainted right after, with the same palette-dependent alpha as the
                            // parsed path.
                            DataCenter.Color_Wave1_R = 255;
                            DataCenter.Color_Wave1_G = 0;
                            DataCenter.Color_Wave1_B = 0;
                            Chk_MB800_Color_3.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave1_R, DataCenter.Color_Wave1_G, DataCenter.Color_Wave1_B));

                            DataCenter.Color_Wave2_R = 255;
                            DataCenter.Color_Wave2_G = 255;
                            DataCenter.Color_Wave2_B = 0;
                            Chk_MB800_Color_4.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave2_R, DataCenter.Color_Wave2_G, DataCenter.Color_Wave2_B));

                            DataCenter.Color_Wave3_R = 0;
                            DataCenter.Color_Wave3_G = 255;
                            DataCenter.Color_Wave3_B = 0;
                            Chk_MB800_Color_5.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave3_R, DataCenter.Color_Wave3_G, DataCenter.Color_Wave3_B));

                            DataCenter.Color_Wave4_R = 0;
                            DataCenter.Color_Wave4_G = 0;
                            DataCenter.Color_Wave4_B = 255;
                            Chk_MB800_Color_6.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Wave4_R, DataCenter.Color_Wave4_G, DataCenter.Color_Wave4_B));

                        }


                        break;

                    // Steady is a single-colour style: it shows the colour-mode-0 panel and
                    // brightness but hides speed, direction and the rainbow choice.
                    case RdBtnStyleType_MB800.Style_Steady:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Hidden;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Hidden;
                        // Style number 2 here is what StyleID is indexed with in the palette check
                        // after the switch.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 2;

                        // Saved layout for Steady is shorter: [1] brightness and [2-4] one R,G,B
                        // triple; there is no speed field.
                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Steady");
                        if (currentValue != string.Empty)
                        {

                            // None of the Steady fields are inside a try, so a non-empty string
                            // must have at least five fields or the exception leaves the handler.
                            string[] tempValue = currentValue.Split(',');

                            // Brightness here comes from index 1, not 2, because Steady stores no
                            // speed.
                            int.TryParse(tempValue[1], out tempBrightness);
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Steady_Brightness_value = tempBrightness;

                            // Unparseable components become 0, so a damaged triple shows up as a
                            // darker or black colour rather than an error.
                            Byte.TryParse(tempValue[2], out tempR);
                            Byte.TryParse(tempValue[3], out tempG);
                            Byte.TryParse(tempValue[4], out tempB);

                            // The single colour is copied both to the Steady fields and to
                            // DataCenter.CurrentColorR/G/B, which the single-colour styles share;
                            // the multi-colour styles do not update CurrentColor.
                            DataCenter.CurrentColorR = DataCenter.Steady_R = tempR;
                            DataCenter.CurrentColorG = DataCenter.Steady_G = tempG;
                            DataCenter.CurrentColorB = DataCenter.Steady_B = tempB;
                            // Chk_MB800_Color_0 is the one swatch shared by Steady, Breath and
                            // Lightning.
                            Chk_MB800_Color_0.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Steady_R, DataCenter.Steady_G, DataCenter.Steady_B));

                        }
                        else
                        {
                            // Defaults for Steady: brightness 3 and colour 255,0,0, written to the
                            // Steady fields and to CurrentColor together.
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Steady_Brightness_value = 3;
                            DataCenter.Steady_R = DataCenter.CurrentColorR = 255;
                            DataCenter.Steady_G = DataCenter.CurrentColorG = 0;
                            DataCenter.Steady_B = DataCenter.CurrentColorB = 0;
                            Chk_MB800_Color_0.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Steady_R, DataCenter.Steady_G, DataCenter.Steady_B));
                        }

                        break;

                    // Flame shows the two-colour panel together with speed and brightness, and
                    // hides direction and the rainbow choice.
                    case RdBtnStyleType_MB800.Style_Flame:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Visible;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Hidden;
                        // Flame is style number 3 for the StyleID lookup after the switch.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 3;

                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Flame");
                        if (currentValue != string.Empty)
                        {
                            // Saved layout for Flame: [1] speed, [2] brightness, [3-5] first
                            // colour and [6-8] second colour, nine fields in all.
                            string[] tempValue = currentValue.Split(',');

                            int.TryParse(tempValue[1], out tempSpeed);
                            int.TryParse(tempValue[2], out tempBrightness);
                            CurrentSpeed = DataCenter.Flame_Light_Speed_value = tempSpeed;
                            if (tempSpeed == 0)
                            {
                                RadioButton_MB800_Speed_Slow_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 1)
                            {
                                RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 2)
                            {
                                RadioButton_MB800_Speed_Fast_Select.IsChecked = true;
                            }
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Flame_Brightness_value = tempBrightness;


                            // Only the colours are guarded; a string shorter than six fields sends
                            // both colours to their fallbacks, and one with six to eight fields
                            // loses only the second.
                            try
                            {
                                Byte.TryParse(tempValue[3], out tempR);
                                Byte.TryParse(tempValue[4], out tempG);
                                Byte.TryParse(tempValue[5], out tempB);
                            }
                            catch
                            {
                                tempR = 255;
                                tempG = 0;
                                tempB = 0;
                            }

                            // Besides DataCenter, the two Flame colours are kept in rows 0 and 1
                            // of Array_MultiColorValue, each row holding R, G, B at indices 0, 1
                            // and 2.
                            Array_MultiColorValue[0][0] = tempR;
                            Array_MultiColorValue[0][1] = tempG;
                            Array_MultiColorValue[0][2] = tempB;

                            // The first Flame colour is painted on Chk_MB800_Color_1 and the
                            // second on Chk_MB800_Color_2, the two swatches of the two-colour
                            // panel.
                            DataCenter.Flame_color1_R = tempR;
                            DataCenter.Flame_color1_G = tempG;
                            DataCenter.Flame_color1_B = tempB;
                            Chk_MB800_Color_1.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Flame_color1_R, DataCenter.Flame_color1_G, DataCenter.Flame_color1_B));
                            // Same guard for the second colour; it reuses the temp values, so on
                            // success they are overwritten and on failure reset.
                            try
                            {
                                Byte.TryParse(tempValue[6], out tempR);
                                Byte.TryParse(tempValue[7], out tempG);
                                Byte.TryParse(tempValue[8], out tempB);
                            }
                            catch
                            {
                                // The fallback for the second Flame colour is 255,0,0, while the
                                // default branch below uses 0,255,0 for it.
                                tempR = 255;
                                tempG = 0;
                                tempB = 0;
                            }

                            Array_MultiColorValue[1][0] = tempR;
                            Array_MultiColorValue[1][1] = tempG;
                            Array_MultiColorValue[1][2] = tempB;

                            DataCenter.Flame_color2_R = tempR;
                            DataCenter.Flame_color2_G = tempG;
                            DataCenter.Flame_color2_B = tempB;
                            Chk_MB800_Color_2.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Flame_color2_R, DataCenter.Flame_color2_G, DataCenter.Flame_color2_B));

                        }
                        else
                        {
                            // Defaults for Flame: medium speed, brightness 3, colours 255,0,0 and
                            // 0,255,0. This branch updates DataCenter and the swatches but not
                            // Array_MultiColorValue or CurrentSpeed.
                            DataCenter.Flame_Light_Speed_value = 1;
                            RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Flame_Brightness_value = 3;
                            // The first default colour is stored before its swatch brush is built,
                            // since the brush reads from these fields.
                            DataCenter.Flame_color1_R = 255;
                            DataCenter.Flame_color1_G = 0;
                            DataCenter.Flame_color1_B = 0;
                            Chk_MB800_Color_1.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Flame_color1_R, DataCenter.Flame_color1_G, DataCenter.Flame_color1_B));

                            // The second default colour differs from the first so the two swatches
                            // are distinguishable.
                            DataCenter.Flame_color2_R = 0;
                            DataCenter.Flame_color2_G = 255;
                            DataCenter.Flame_color2_B = 0;
                            Chk_MB800_Color_2.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Flame_color2_R, DataCenter.Flame_color2_G, DataCenter.Flame_color2_B));

                        }


                        break;
                    // Breath is a single-colour style with speed and brightness; it shows the same
                    // panels as Lightning.
                    case RdBtnStyleType_MB800.Style_Breath:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Visible;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Hidden;
                        // Breath is style number 4 for the StyleID lookup after the switch.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 4;

                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Breath");
                        if (currentValue != string.Empty)
                        {
                            // Saved layout for Breath: [1] speed, [2] brightness, [3-5] one R,G,B
                            // triple. No try is used, so a non-empty string needs at least six
                            // fields.
                            string[] tempValue = currentValue.Split(',');

                            int.TryParse(tempValue[1], out tempSpeed);
                            int.TryParse(tempValue[2], out tempBrightness);
                            CurrentSpeed = DataCenter.Breathing_Light_Speed_value = tempSpeed;

                            if (tempSpeed == 0)
                            {
                                RadioButton_MB800_Speed_Slow_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 1)
                            {
                                RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 2)
                            {
                                RadioButton_MB800_Speed_Fast_Select.IsChecked = true;
                            }
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Breathing_Brightness_value = tempBrightness;

                            // Colour components that fail to parse become 0 instead of falling
                            // back to a default colour.
                            Byte.TryParse(tempValue[3], out tempR);
                            Byte.TryParse(tempValue[4], out tempG);
                            Byte.TryParse(tempValue[5], out tempB);

                            // As with Steady, the colour is mirrored into
                            // DataCenter.CurrentColorR/G/B as well as the Breathing fields.
                            DataCenter.CurrentColorR = DataCenter.Breathing_R = tempR;
                            DataCenter.CurrentColorG = DataCenter.Breathing_G = tempG;
                            DataCenter.CurrentColorB = DataCenter.Breathing_B = tempB;
                            Chk_MB800_Color_0.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Breathing_R, DataCenter.Breathing_G, DataCenter.Breathing_B));
                        }
                        else
                        {
                            // Defaults for Breath: medium speed, brightness 3, colour 255,0,0;
                            // CurrentSpeed is left unchanged on this path.
                            DataCenter.Breathing_Light_Speed_value = 1;
                            RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Breathing_Brightness_value = 3;
                            DataCenter.Breathing_R = DataCenter.CurrentColorR = 255;
                            DataCenter.Breathing_G = DataCenter.CurrentColorG = 0;
                            DataCenter.Breathing_B = DataCenter.CurrentColorB = 0;
                            Chk_MB800_Color_0.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Breathing_R, DataCenter.Breathing_G, DataCenter.Breathing_B));
                        }


                        break;
                    // Color_Ring uses the rainbow/colour choice, speed and brightness with four
                    // swatches, but hides the direction panel and stores no direction field.
                    case RdBtnStyleType_MB800.Style_Color_Ring:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Visible;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Visible;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Hidden;
                        // Color_Ring is style number 6; number 5 is not set anywhere in this
                        // handler.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 6;

                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Color_Ring");
                        if (currentValue != string.Empty)
                        {
                            // Saved layout for Color_Ring: [1] speed, [2] brightness, [3] colour
                            // mode, then triples at [4-6], [7-9], [10-12] and [13-15], sixteen
                            // fields, one fewer than Color_Wave because there is no direction.
                            string[] tempValue = currentValue.Split(',');

                            int.TryParse(tempValue[1], out tempSpeed);
                            int.TryParse(tempValue[2], out tempBrightness);
                            CurrentSpeed = DataCenter.Color_Ring_Light_Speed_value = tempSpeed;
                            if (tempSpeed == 0)
                            {
                                RadioButton_MB800_Speed_Slow_Select.IsChecked = true;

                            }
                            else if (tempSpeed == 1)
                            {
                                RadioButton_MB800_Speed_Medium_Select.IsChecked = true;

                            }
                            else if (tempSpeed == 2)
                            {
                                RadioButton_MB800_Speed_Fast_Select.IsChecked = true;

                            }
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Color_Ring_Brightness_value = tempBrightness;



                            // The colour mode and first colour share one try, so a string with
                            // fewer than seven fields resets both.
                            try
                            {
                                // Mode 0 selects the rainbow radio and 1 the single-colour radio;
                                // the value is kept in
                                // DataCenter.MB800_Color_Ring_Color_Setting_Mode, separate from
                                // the Color_Wave and Meteor mode fields.
                                int.TryParse(tempValue[3], out tempHorizontalMachine);
                                DataCenter.MB800_Color_Ring_Color_Setting_Mode = tempHorizontalMachine;
                                if (tempHorizontalMachine == 0)
                                {
                                    RadioButton_MB800_RainbowColor_Ball_Select.IsChecked = true;
                                }
                                else if (tempHorizontalMachine == 1)
                                {
                                    RadioButton_MB800_Color_Ball_Select.IsChecked = true;
                                }


                                // The first Ring triple starts at index 4, straight after the
                                // mode, because no direction field sits between them.
                                Byte.TryParse(tempValue[4], out tempR);
                                Byte.TryParse(tempValue[5], out tempG);
                                Byte.TryParse(tempValue[6], out tempB);

                            }
                            catch
                            {
                                // On a short string the mode goes to 0 and the first colour to
                                // 255,0,0; the radio buttons are not touched here.
                                DataCenter.MB800_Color_Ring_Color_Setting_Mode = 0;
                                tempR = 255;
                                tempG = 0;
                                tempB = 0;
                            }
                            // The four Ring colours go to the same four swatches,
                            // Chk_MB800_Color_3 to 6, that Color_Wave and Meteor use.
                            DataCenter.Color_Ring1_R = tempR;
                            DataCenter.Color_Ring1_G = tempG;
                            DataCenter.Color_Ring1_B = tempB;
                            Chk_MB800_Color_3.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring1_R, DataCenter.Color_Ring1_G, DataCenter.Color_Ring1_B));

                            // Each later triple has its own try, so missing trailing fields only
                            // reset the colours they would have held: 255,255,0, then 0,255,0,
                            // then 0,0,255.
                            try
                            {
                                Byte.TryParse(tempValue[7], out tempR);
                                Byte.TryParse(tempValue[8], out tempG);
                                Byte.TryParse(tempValue[9], out tempB);
                            }
                            catch
                            {
                                tempR = 255;
                                tempG = 255;
                                tempB = 0;
                            }
                            DataCenter.Color_Ring2_R = tempR;
                            DataCenter.Color_Ring2_G = tempG;
                            DataCenter.Color_Ring2_B = tempB;
                            Chk_MB800_Color_4.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring2_R, DataCenter.Color_Ring2_G, DataCenter.Color_Ring2_B));

                            try
                            {
                                Byte.TryParse(tempValue[10], out tempR);
                                Byte.TryParse(tempValue[11], out tempG);
                                Byte.TryParse(tempValue[12], out tempB);
                            }
                            catch
                            {
                                tempR = 0;
                                tempG = 255;
                                tempB = 0;
                            }
                            DataCenter.Color_Ring3_R = tempR;
                            DataCenter.Color_Ring3_G = tempG;
                            DataCenter.Color_Ring3_B = tempB;
                            Chk_MB800_Color_5.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring3_R, DataCenter.Color_Ring3_G, DataCenter.Color_Ring3_B));

                            try
                            {
                                Byte.TryParse(tempValue[13], out tempR);
                                Byte.TryParse(tempValue[14], out tempG);
                                Byte.TryParse(tempValue[15], out tempB);
                            }
                            catch
                            {
                                tempR = 0;
                                tempG = 0;
                                tempB = 255;
                            }
                            DataCenter.Color_Ring4_R = tempR;
                            DataCenter.Color_Ring4_G = tempG;
                            DataCenter.Color_Ring4_B = tempB;
                            Chk_MB800_Color_6.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring4_R, DataCenter.Color_Ring4_G, DataCenter.Color_Ring4_B));
                        }
                        else
                        {
                            // Defaults for Color_Ring match Color_Wave: medium speed, brightness
                            // 3, rainbow mode and the same four colours.
                            DataCenter.Color_Ring_Light_Speed_value = 1;
                            RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Color_Ring_Brightness_value = 3;

                            DataCenter.MB800_Color_Ring_Color_Setting_Mode = 0;
                            RadioButton_MB800_RainbowColor_Ball_Select.IsChecked = true;
                            // The default branch also writes DataCenter.Color_Ring_Direction_value
                            // and checks the clockwise button, although the parsed branch reads no
                            // direction and the direction panel is hidden for this style.
                            DataCenter.Color_Ring_Direction_value = 0;
                            Button_MB800_Direction_clockwise.IsChecked = true;


                            DataCenter.Color_Ring1_R = 255;
                            DataCenter.Color_Ring1_G = 0;
                            DataCenter.Color_Ring1_B = 0;
                            Chk_MB800_Color_3.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring1_R, DataCenter.Color_Ring1_G, DataCenter.Color_Ring1_B));
                            DataCenter.Color_Ring2_R = 255;
                            DataCenter.Color_Ring2_G = 255;
                            DataCenter.Color_Ring2_B = 0;
                            Chk_MB800_Color_4.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring2_R, DataCenter.Color_Ring2_G, DataCenter.Color_Ring2_B));
                            DataCenter.Color_Ring3_R = 0;
                            DataCenter.Color_Ring3_G = 255;
                            DataCenter.Color_Ring3_B = 0;
                            Chk_MB800_Color_5.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring3_R, DataCenter.Color_Ring3_G, DataCenter.Color_Ring3_B));
                            DataCenter.Color_Ring4_R = 0;
                            DataCenter.Color_Ring4_G = 0;
                            DataCenter.Color_Ring4_B = 255;
                            Chk_MB800_Color_6.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Color_Ring4_R, DataCenter.Color_Ring4_G, DataCenter.Color_Ring4_B));
                        }



                        break;
                    // Lightning is a single-colour style with speed and brightness and uses swatch
                    // Chk_MB800_Color_0.
                    case RdBtnStyleType_MB800.Style_Lightning:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Visible;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Hidden;
                        // Lightning is style number 7 for the StyleID lookup after the switch.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 7;

                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Lightning");
                        if (currentValue != string.Empty)
                        {
                            // Saved layout for Lightning: [1] speed, [2] brightness, [3-5] one
                            // R,G,B triple; speed and brightness are read outside the try.
                            string[] tempValue = currentValue.Split(',');

                            int.TryParse(tempValue[1], out tempSpeed);
                            int.TryParse(tempValue[2], out tempBrightness);

                            CurrentSpeed = DataCenter.Lightning_Speed_value = tempSpeed;
                            if (tempSpeed == 0)
                            {
                                RadioButton_MB800_Speed_Slow_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 1)
                            {
                                RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            }
                            else if (tempSpeed == 2)
                            {
                                RadioButton_MB800_Speed_Fast_Select.IsChecked = true;
                            }
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Lightning_Brightness_value = tempBrightness;

                            // Only the colour triple is guarded; this is the one catch in the
                            // handler that also writes a log entry.
                            try
                            {

                                Byte.TryParse(tempValue[3], out tempR);
                                Byte.TryParse(tempValue[4], out tempG);
                                Byte.TryParse(tempValue[5], out tempB);
                            }
                            catch (Exception)
                            {
                                // Fallback colour for a short Lightning string is 255,0,0.
                                tempR = 255;
                                tempG = 0;
                                tempB = 0;
                                // The log call runs after the fallback values are set, so the
                                // colour is in place whether or not logging succeeds.
                                Log.RecordLogWriter("RdBtnStyleType_MB800 Checked Style_Lightning exception", false);
                            }
                            DataCenter.CurrentColorR = DataCenter.Lightning_R = tempR;
                            DataCenter.CurrentColorG = DataCenter.Lightning_G = tempG;
                            DataCenter.CurrentColorB = DataCenter.Lightning_B = tempB;
                            Chk_MB800_Color_0.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Lightning_R, DataCenter.Lightning_G, DataCenter.Lightning_B));

                        }
                        else
                        {
                            // Defaults for Lightning: speed 1 (also copied into CurrentSpeed),
                            // brightness 3 and colour 255,0,0, mirrored into CurrentColor.
                            CurrentSpeed = DataCenter.Lightning_Speed_value = 1;
                            RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Lightning_Brightness_value = 3;
                            DataCenter.Lightning_R = DataCenter.CurrentColorR = 255;
                            DataCenter.Lightning_G = DataCenter.CurrentColorG = 0;
                            DataCenter.Lightning_B = DataCenter.CurrentColorB = 0;
                            Chk_MB800_Color_0.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Lightning_R, DataCenter.Lightning_G, DataCenter.Lightning_B));

                        }


                        break;
                    // Meteor uses the rainbow/colour choice, speed, brightness and direction with
                    // four swatches, the same panel set as Color_Wave.
                    case RdBtnStyleType_MB800.Style_Meteor:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Visible;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Visible;
                        Grid_MB800_ColorMode_0_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Select_checkmode.Visibility = Visibility.Visible;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Visible;
                        Grid_MB800_Brightness.Visibility = Visibility.Visible;
                        Grid_MB800_Direction.Visibility = Visibility.Visible;
                        // Meteor is style number 9; 8 is not set anywhere in this handler.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 9;

                        currentValue = PellaTia.CRegistry.GetKeyValue("LED", "MB800_UI_Style_Meteor");
                        if (currentValue != string.Empty)
                        {
                            // Saved layout for Meteor matches Color_Wave: [1] speed, [2]
                            // brightness, [3] mode, [4] direction, then four triples at [5-7],
                            // [8-10], [11-13], [14-16].
                            string[] tempValue = currentValue.Split(',');

                            int.TryParse(tempValue[1], out tempSpeed);
                            int.TryParse(tempValue[2], out tempBrightness);

                            CurrentSpeed = DataCenter.Meteor_Light_Speed_value = tempSpeed;
                            if (tempSpeed == 0)
                            {
                                RadioButton_MB800_Speed_Slow_Select.IsChecked = true;

                            }
                            else if (tempSpeed == 1)
                            {
                                RadioButton_MB800_Speed_Medium_Select.IsChecked = true;

                            }
                            else if (tempSpeed == 2)
                            {
                                RadioButton_MB800_Speed_Fast_Select.IsChecked = true;

                            }
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Meteor_Brightness_value = tempBrightness;

                            // Mode, direction and the first colour share one try, so any of them
                            // missing sends all three to the catch below.
                            try
                            {
                                int.TryParse(tempValue[3], out tempHorizontalMachine);
                                DataCenter.MB800_Meteor_Color_Setting_Mode = tempHorizontalMachine;
                                if (tempHorizontalMachine == 0)
                                {
                                    RadioButton_MB800_RainbowColor_Ball_Select.IsChecked = true;
                                }
                                else if (tempHorizontalMachine == 1)
                                {
                                    RadioButton_MB800_Color_Ball_Select.IsChecked = true;
                                }

                                // Direction 0 checks clockwise and 1 counter-clockwise; any other
                                // parsed number is stored in DataCenter.Meteor_Direction_value but
                                // checks neither button.
                                int.TryParse(tempValue[4], out tempClockwise);
                                DataCenter.Meteor_Direction_value = tempClockwise;
                                if (DataCenter.Meteor_Direction_value == 0)
                                {
                                    Button_MB800_Direction_clockwise.IsChecked = true;
                                }
                                else if (DataCenter.Meteor_Direction_value == 1)
                                {
                                    Button_MB800_Direction_Counerclockwise.IsChecked = true;
                                }
                                // For example, fields 255,128,0 at [5-7] give a first Meteor
                                // colour of R 255, G 128, B 0 on Chk_MB800_Color_3.
                                Byte.TryParse(tempValue[5], out tempR);
                                Byte.TryParse(tempValue[6], out tempG);
                                Byte.TryParse(tempValue[7], out tempB);

                            }
                            catch
                            {
                                // On a short string the Meteor mode resets to 0 and the first
                                // colour to 255,0,0; the direction value keeps whatever was parsed
                                // before the exception or its earlier value.
                                DataCenter.MB800_Meteor_Color_Setting_Mode = 0;
                                tempR = 255;
                                tempG = 0;
                                tempB = 0;
                            }

                            DataCenter.Meteor1_R = tempR;
                            DataCenter.Meteor1_G = tempG;
                            DataCenter.Meteor1_B = tempB;
                            Chk_MB800_Color_3.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor1_R, DataCenter.Meteor1_G, DataCenter.Meteor1_B));

                            // The remaining Meteor triples each have their own try with fallbacks
                            // 255,255,0, 0,255,0 and 0,0,255, the same as Color_Wave and
                            // Color_Ring.
                            try
                            {
                                Byte.TryParse(tempValue[8], out tempR);
                                Byte.TryParse(tempValue[9], out tempG);
                                Byte.TryParse(tempValue[10], out tempB);
                            }
                            catch
                            {
                                tempR = 255;
                                tempG = 255;
                                tempB = 0;
                            }

                            DataCenter.Meteor2_R = tempR;
                            DataCenter.Meteor2_G = tempG;
                            DataCenter.Meteor2_B = tempB;
                            Chk_MB800_Color_4.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor2_R, DataCenter.Meteor2_G, DataCenter.Meteor2_B));

                            try
                            {
                                Byte.TryParse(tempValue[11], out tempR);
                                Byte.TryParse(tempValue[12], out tempG);
                                Byte.TryParse(tempValue[13], out tempB);
                            }
                            catch
                            {
                                tempR = 0;
                                tempG = 255;
                                tempB = 0;
                            }

                            DataCenter.Meteor3_R = tempR;
                            DataCenter.Meteor3_G = tempG;
                            DataCenter.Meteor3_B = tempB;
                            Chk_MB800_Color_5.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor3_R, DataCenter.Meteor3_G, DataCenter.Meteor3_B));

                            try
                            {
                                Byte.TryParse(tempValue[14], out tempR);
                                Byte.TryParse(tempValue[15], out tempG);
                                Byte.TryParse(tempValue[16], out tempB);
                            }
                            catch
                            {
                                tempR = 0;
                                tempG = 0;
                                tempB = 255;
                            }

                            DataCenter.Meteor4_R = tempR;
                            DataCenter.Meteor4_G = tempG;
                            DataCenter.Meteor4_B = tempB;
                            Chk_MB800_Color_6.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor4_R, DataCenter.Meteor4_G, DataCenter.Meteor4_B));

                        }
                        else
                        {
                            // Defaults for Meteor: speed 1, also written to CurrentSpeed, and
                            // brightness 3.
                            CurrentSpeed = DataCenter.Meteor_Light_Speed_value = 1;
                            RadioButton_MB800_Speed_Medium_Select.IsChecked = true;
                            Slider_MB800_Brightness._slider.Value = CurrentBrightness = DataCenter.Meteor_Brightness_value = 3;





                            // Default mode is rainbow and default direction clockwise, with the
                            // four colours listed below.
                            DataCenter.MB800_Meteor_Color_Setting_Mode = 0;
                            RadioButton_MB800_RainbowColor_Ball_Select.IsChecked = true;
                            DataCenter.Meteor_Direction_value = 0;
                            Button_MB800_Direction_clockwise.IsChecked = true;

                            DataCenter.Meteor1_R = 255;
                            DataCenter.Meteor1_G = 0;
                            DataCenter.Meteor1_B = 0;
                            Chk_MB800_Color_3.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor1_R, DataCenter.Meteor1_G, DataCenter.Meteor1_B));

                            DataCenter.Meteor2_R = 255;
                            DataCenter.Meteor2_G = 255;
                            DataCenter.Meteor2_B = 0;
                            Chk_MB800_Color_4.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor2_R, DataCenter.Meteor2_G, DataCenter.Meteor2_B));

                            DataCenter.Meteor3_R = 0;
                            DataCenter.Meteor3_G = 255;
                            DataCenter.Meteor3_B = 0;
                            Chk_MB800_Color_5.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor3_R, DataCenter.Meteor3_G, DataCenter.Meteor3_B));

                            DataCenter.Meteor4_R = 0;
                            DataCenter.Meteor4_G = 0;
                            DataCenter.Meteor4_B = 255;
                            Chk_MB800_Color_6.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)255 : (byte)60, DataCenter.Meteor4_R, DataCenter.Meteor4_G, DataCenter.Meteor4_B));

                        }


                        break;
                    // Off hides the title, colour panel, speed, brightness and direction; the
                    // three colour sub-panels and the rainbow check-mode panel keep the visibility
                    // they had before.
                    case RdBtnStyleType_MB800.Style_Off:
                        Tbk_MB800_Color_Setting_Title.Visibility = Visibility.Hidden;
                        Grid_MB800_Rainbow_Color_Select.Visibility = Visibility.Hidden;
                        Grid_MB800_CheckBox_LightSpeed.Visibility = Visibility.Hidden;
                        Grid_MB800_Brightness.Visibility = Visibility.Hidden;
                        Grid_MB800_Direction.Visibility = Visibility.Hidden;
                        // Off clears the shared current colour to 0,0,0 but leaves every per-style
                        // field as it was, so switching back restores that style's settings from
                        // the registry.
                        DataCenter.CurrentColorR = 0;
                        DataCenter.CurrentColorG = 0;
                        DataCenter.CurrentColorB = 0;
                        // Index 0 is then used for the StyleID lookup below like any other style.
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 0; 
                        break;
                }
                // The part-specific checks run only for a single selected device; with all-sync
                // checked they are skipped. The index is compared with tempList.Count before it is
                // used.
                if (AllSync.IsChecked == false && viewModel.DeviceSelectIndex < tempList.Count)
                {
                    // CurrentPartIndex is updated from the view model here, so the CheckSupport
                    // calls below see the part just selected.
                    CurrentPartIndex = viewModel.DeviceSelectIndex;
                    // A part whose Filter_Device is 2 always gets a disabled palette, whatever the
                    // chosen style.
                    if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Filter_Device == 2)
                    {
                        ColorPaletteEnable(false);
                    }
                    else
                    {
                        // Otherwise the palette starts enabled and is disabled if the part's
                        // filter list contains the style ID that the current style index maps to.
                        bool isEnable = true;
                        // For example, if StyleID[9] for this part is 12 and Filter_Style holds
                        // 12, the palette is disabled for Meteor; an empty Filter_Style leaves it
                        // enabled.
                        for (int i = 0; i < PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Filter_Style.Count; i++)
                        {
                            // StyleID is indexed with CurrentStyleIndex, so the part's StyleID
                            // list must have an entry at every index the switch can set, up to 9.
                            if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Filter_Style[i] == PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].StyleID[CurrentStyleIndex])
                            {
                                isEnable = false;
                                break;
                            }
                        }
                        // The swatch brushes painted earlier in this handler already used the old
                        // enable state for their alpha; this call sets the new one.
                        ColorPaletteEnable(isEnable);
                    }
                    // The five support checks run after the palette is set and after
                    // CurrentPartIndex and CurrentStyleIndex are updated, which is the state they
                    // read.
                    CheckSupportSpeedBright();
                    CheckSupportDirection();
                    CheckSupportRainbowSelect();
                    CheckSupportMultiColors();
                    CheckSupportCycleNumber();
                }
            }
        }
        #endregion
    }
}
