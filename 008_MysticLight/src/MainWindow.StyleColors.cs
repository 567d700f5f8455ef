/*
 * Reacts to the lighting page's radio buttons and restores the last applied lighting style when
 * the page starts. The preset color handlers fill and lock the R, G and B text boxes, but only
 * once bInited is true. The speed, color-mode and direction handlers parse each button's Tag and
 * store the number in CurrentSpeed or in a DataCenter field chosen by the checked style button.
 * Effect_Style_Init reads a comma-separated string from the registry, switches on its first field,
 * and copies the remaining fields into DataCenter, the sliders, CurrentSpeed, CurrentBrightness
 * and CurrentStyleIndex. When the stored string is empty, it falls back to Rainbow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Preset handler for blue: it locks the three text boxes and writes 0, 0, 255 into them.
        /// The purple and white handlers follow the same pattern with their own values.
        /// </summary>
        private void rdbBlue_Checked(object sender, RoutedEventArgs e)
        {
            // Nothing changes while bInited is false, so a Checked event raised before then leaves
            // the text boxes as they are.
            if (bInited)
            {
                tbxColorR.IsEnabled = false;
                tbxColorG.IsEnabled = false;
                tbxColorB.IsEnabled = false;
                tbxColorR.Text = "0";
                tbxColorG.Text = "0";
                tbxColorB.Text = "255";
            }
        }

        private void RadioButton_MB800_Speed_Select_Checked(object sender, RoutedEventArgs e)
        {
            byte RbtnValue = 0;
            // Each speed button carries its speed number in its Tag, so a single handler serves
            // all of them.
            string Dcode = (sender as RadioButton).Tag.ToString();
            try
            {
                // TryParse does not throw on bad text. A Tag that is not a number, or lies outside
                // 0 to 255 (for example "256"), sets RbtnValue to 0 and therefore CurrentSpeed to
                // 0.
                byte.TryParse(Dcode, out RbtnValue);
                CurrentSpeed = RbtnValue;
            }
            catch (Exception ex)
            {
                CurrentSpeed = RbtnValue;
                Log.RecordLogWriter("RadioButton_MB800_Speed_Select_Checked exception: " + ex.ToString(), false);
            }
        }

        private void RadioButton_MB800_RainbowColor_Ball_Select_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Parses the Tag as a color mode and stores it for the style that is currently checked.
        /// Color Wave is tested first, then Color Ring, then Meteor. If none of them is checked,
        /// the parsed value is dropped.
        /// </summary>
        private void RadioButton_MB800_RainbowColor_Ball_Select_Checked(object sender, RoutedEventArgs e)
        {
            byte ColorMode = 0;
            byte.TryParse((sender as RadioButton).Tag.ToString(), out ColorMode);
            // IsChecked is a nullable bool, so the comparison with true treats null the same as
            // unchecked.
            if (RadioButton_MB800_Color_Wave.IsChecked == true)
            {
                DataCenter.MB800_Color_Wave_Color_Setting_Mode = ColorMode;
            }
            else if (RadioButton_MB800_Color_Ring.IsChecked == true)
            {
                DataCenter.MB800_Color_Ring_Color_Setting_Mode = ColorMode;
            }
            else if (RadioButton_MB800_Meteor.IsChecked == true)
            {
                DataCenter.MB800_Meteor_Color_Setting_Mode = ColorMode;
            }
        }

        private void Chk_MB800_Color_0_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Stores a direction only for Color Wave or Meteor. With any other style checked, the
        /// parsed Tag value is discarded, and a non-numeric Tag stores 0.
        /// </summary>
        private void Button_MB800_Direction_clockwise_Checked(object sender, RoutedEventArgs e)
        {
            byte DirectionValue = 0;
            byte.TryParse((sender as RadioButton).Tag.ToString(), out DirectionValue);
            if (RadioButton_MB800_Color_Wave.IsChecked == true)
            {
                DataCenter.Color_Wave_Direction_value = DirectionValue;
            }
            else if (RadioButton_MB800_Meteor.IsChecked == true)
            {
                DataCenter.Meteor_Direction_value = DirectionValue;
            }
        }

        private void rdbPurple_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                tbxColorR.IsEnabled = false;
                tbxColorG.IsEnabled = false;
                tbxColorB.IsEnabled = false;
                // Purple is full red plus full blue, with green at zero.
                tbxColorR.Text = "255";
                tbxColorG.Text = "0";
                tbxColorB.Text = "255";
            }
        }

        private void rdbWhite_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                tbxColorR.IsEnabled = false;
                tbxColorG.IsEnabled = false;
                tbxColorB.IsEnabled = false;
                tbxColorR.Text = "255";
                tbxColorG.Text = "255";
                tbxColorB.Text = "255";
            }
        }

        /// <summary>
        /// Custom color mode unlocks the text boxes but leaves their text alone. The last preset's
        /// numbers therefore stay in place as the starting point for editing.
        /// </summary>
        private void rdbColors_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                tbxColorR.IsEnabled = true;
                tbxColorG.IsEnabled = true;
                tbxColorB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Resets the stored colors of every style to red (255, 0, 0). Flame's second color becomes
        /// green, and the Meteor and Flashing rainbow flags are turned off. Speed, brightness and
        /// the on-screen controls are not touched.
        /// </summary>
        private void Default_Style_Color_Setting()
        {
            //Flame
            DataCenter.Flame_color1_R = 255;
            DataCenter.Flame_color1_G = 0;
            DataCenter.Flame_color1_B = 0;
            DataCenter.Flame_color2_R = 0;
            DataCenter.Flame_color2_G = 255;
            DataCenter.Flame_color2_B = 0;
            //Meteor
            DataCenter.Meteror_R = 255;
            DataCenter.Meteror_G = 0;
            DataCenter.Meteror_B = 0;
            DataCenter.Meteror_Rainbow_mode = false;
            //Stack
            DataCenter.Stack_R = 255;
            DataCenter.Stack_G = 0;
            DataCenter.Stack_B = 0;
            //Breathing
            DataCenter.Breathing_R = 255;
            DataCenter.Breathing_G = 0;
            DataCenter.Breathing_B = 0;
            //Flashing
            DataCenter.Flashing_R = 255;
            DataCenter.Flashing_G = 0;
            DataCenter.Flashing_B = 0;
            DataCenter.Flashing_Rainbow_mode = false;
            //Steady
            DataCenter.Steady_R = 255;
            DataCenter.Steady_G = 0;
            DataCenter.Steady_B = 0;
            //Energy
            DataCenter.Energy_R = 255;
            DataCenter.Energy_G = 0;
            DataCenter.Energy_B = 0;
        }
        /// <summary>
        /// Rebuilds the UI state from the last applied style. Every branch that sets a style also
        /// sets CurrentStyleIndex, and the Rainbow through Color Wave branches also check the
        /// matching radio button.
        /// </summary>
        private void Effect_Style_Init()
        {
            int NUMStyleIndex, spe, bri;
            // Everything starts at zero, so any TryParse that fails below leaves 0 in the target
            // value.
            NUMStyleIndex = spe = bri = 0;
            byte R, G, B;
            R = G = B = 0;
            String SDataString = PellaTia.CRegistry.GetKeyValue("LED", "UI_Style_Apply");
            // An empty string means no style was saved. The else branch then selects Rainbow.
            if (SDataString != string.Empty)//apply
            {
                // The first field is the style number, and the layout of the other fields depends
                // on the style. For Breathing, "n,4,5,0,128,255" gives speed 4, brightness 5 and
                // color 0/128/255.
                String[] D = SDataString.Split(',');
                // A non-numeric first field leaves 0 here, and 0 is cast to the enum like any
                // other number. A number that matches no case skips the whole switch, so no style
                // button gets checked.
                int.TryParse(D[0], out NUMStyleIndex);
                switch ((RdBtnStyleType)NUMStyleIndex)
                {
                    // Flame and Meteor change nothing here: CurrentStyleIndex and the radio
                    // buttons keep their previous state.
                    case RdBtnStyleType.Style_Flame://Flame
                        break;

                    case RdBtnStyleType.Style_Meteor://meteor
                        break;
                    // Off records index 0 but checks no radio button.
                    case RdBtnStyleType.Style_Off://off
                        {
                            CurrentStyleIndex = 0;
                            break;
                        }
                    case RdBtnStyleType.Style_Rainbow://rainBow
                        {
                            CurrentStyleIndex = 1;
                            // Needs at least the index, speed and brightness fields. With fewer,
                            // DataCenter gets speed 2 and brightness 3. In that case, unlike the
                            // other styles, CurrentSpeed and CurrentBrightness are left unchanged.
                            if (D.Count() >= 3)
                            {
                                int.TryParse(D[1], out spe);
                                int.TryParse(D[2], out bri);
                                // The chained assignment stores the speed in DataCenter and passes
                                // the same number, widened to double, to the slider. For "n,4,5",
                                // the slider shows 4.
                                Slider_LightSpeed._slider.Value = (double)(DataCenter.Rainbow_Light_Speed_value = spe);
                                Slider_Brightness._slider.Value = (double)(DataCenter.Rainbow_Brightness_value = bri);
                                CurrentSpeed = spe;
                                CurrentBrightness = bri;
                            }
                            else
                            {
                                DataCenter.Rainbow_Light_Speed_value = 2;
                                DataCenter.Rainbow_Brightness_value = 3;
                            }
                            RadioButton_Rainbow.IsChecked = true;
                            break;
                        }

                    case RdBtnStyleType.Style_Stack://stack
                        {
                            CurrentStyleIndex = 2;
                            // Same field layout as Rainbow. Here the fallback also copies speed 2
                            // and brightness 3 into CurrentSpeed and CurrentBrightness.
                            if (D.Count() >= 3)
                            {
                                int.TryParse(D[1], out spe);
                                int.TryParse(D[2], out bri);
                                Slider_LightSpeed._slider.Value = (double)(DataCenter.Stack_Light_Speed_value = spe);
                                Slider_Brightness._slider.Value = (double)(DataCenter.Stack_Brightness_value = bri);
                                CurrentSpeed = spe;
                                CurrentBrightness = bri;
                            }
                            else
                            {
                                CurrentSpeed = DataCenter.Stack_Light_Speed_value = 2;
                                CurrentBrightness = DataCenter.Stack_Brightness_value = 3;
                            }
                            RadioButton_Stack.IsChecked = true;
                            break;
                        }

                    case RdBtnStyleType.Style_Breathing://Breathing
                        {
                            CurrentStyleIndex = 3;
                            // Breathing needs six fields: index, speed, brightness, R, G and B.
                            // With fewer, only speed and brightness fall back to 2 and 3, and the
                            // stored Breathing color stays as it was.
                            if (D.Count() >= 6)
                            {
                                int.TryParse(D[1], out spe);
                                int.TryParse(D[2], out bri);
                                Slider_LightSpeed._slider.Value = (double)(DataCenter.Breathing_Light_Speed_value = spe);
                                Slider_Brightness._slider.Value = (double)(DataCenter.Breathing_Brightness_value = bri);
                                // Parsing as a byte keeps each channel in 0 to 255. Text such as
                                // "300" or "x" yields 0 for that channel.
                                byte.TryParse(D[3], out R);
                                byte.TryParse(D[4], out G);
                                byte.TryParse(D[5], out B);
                                DataCenter.CurrentColorR = DataCenter.Breathing_R = R;
                                DataCenter.CurrentColorG = DataCenter.Breathing_G = G;
                                DataCenter.CurrentColorB = DataCenter.Breathing_B = B;
                                CurrentSpeed = spe;
                                CurrentBrightness = bri;
                            }
                            else
                            {
                                CurrentSpeed = DataCenter.Breathing_Light_Speed_value = 2;
                                CurrentBrightness = DataCenter.Breathing_Brightness_value = 3;
                            }
                            RadioButton_Breathing.IsChecked = true;
                            break;
                        }

                    case RdBtnStyleType.Style_Flashing://Flashing
                        {
                            CurrentStyleIndex = 4;
                            // Flashing needs seven fields: index, speed, brightness, a flag, R, G
                            // and B.
                            if (D.Count() >= 7)
                            {
                                int.TryParse(D[1], out spe);
                                int.TryParse(D[2], out bri);
                                Slider_LightSpeed._slider.Value = (double)(DataCenter.Flashing_Light_Speed_value = spe);
                                Slider_Brightness._slider.Value = (double)(DataCenter.Flashing_Brightness_value = bri);
                                CurrentSpeed = spe;
                                CurrentBrightness = bri;
                                // The color fields are read only when the flag is exactly "F". Any
                                // other flag keeps the existing Flashing color and current color,
                                // even though the fields are present.
                                if (D[3] == "F")
                                {
                                    byte.TryParse(D[4], out R);
                                    byte.TryParse(D[5], out G);
                                    byte.TryParse(D[6], out B);
                                    DataCenter.CurrentColorR = DataCenter.Flashing_R = R;
                                    DataCenter.CurrentColorG = DataCenter.Flashing_G = G;
                                    DataCenter.CurrentColorB = DataCenter.Flashing_B = B;
                                }
                            }
                            else
                            {
                                // The fallback resets both the Flashing color and the current
                                // color to red, along with speed 2 and brightness 3.
                                DataCenter.Flashing_R = DataCenter.CurrentColorR = 255;
                                DataCenter.Flashing_G = DataCenter.CurrentColorG = 0;
                                DataCenter.Flashing_B = DataCenter.CurrentColorB = 0;
                                CurrentSpeed = DataCenter.Flashing_Light_Speed_value = 2;
                                CurrentBrightness = DataCenter.Flashing_Brightness_value = 3;
                            }
                            RadioButton_Flashing.IsChecked = true;
                            break;
                        }

                    case RdBtnStyleType.Style_Steady://Steady
                        {
                            CurrentStyleIndex = 5;
                            // Steady has no speed field: its layout is index, brightness, R, G and
                            // B, so it needs five fields. The speed slider and CurrentSpeed are
                            // left as they were.
                            if (D.Count() >= 5)
                            {
                                int.TryParse(D[1], out bri);
                                // A single chain sets the brightness slider, CurrentBrightness and
                                // the Steady brightness in DataCenter to the same parsed number.
                                Slider_Brightness._slider.Value = (double)(CurrentBrightness = DataCenter.Steady_Brightness_value = bri);
                                byte.TryParse(D[2], out R);
                                byte.TryParse(D[3], out G);
                                byte.TryParse(D[4], out B);
                                DataCenter.CurrentColorR = DataCenter.Steady_R = R;
                                DataCenter.CurrentColorG = DataCenter.Steady_G = G;
                                DataCenter.CurrentColorB = DataCenter.Steady_B = B;
                            }
                            else
                            {
                                // The fallback gives Steady red and brightness 3, and copies that
                                // color into the current color.
                                DataCenter.Steady_R = DataCenter.CurrentColorR = 255;
                                DataCenter.Steady_G = DataCenter.CurrentColorG = 0;
                                DataCenter.Steady_B = DataCenter.CurrentColorB = 0;
                                CurrentBrightness = DataCenter.Steady_Brightness_value = 3;
                            }
                            RadioButton_Steady.IsChecked = true;
                            break;
                        }

                    case RdBtnStyleType.Style_Color_Pulse://color pulse
                        {
                            CurrentStyleIndex = 6;
                            // Color Pulse reads speed and brightness into DataCenter and the
                            // current values, but, unlike the styles above, it does not move the
                            // sliders.
                            if (D.Count() >= 3)
                            {
                                int.TryParse(D[1], out spe);
                                int.TryParse(D[2], out bri);

                                DataCenter.Color_Pulse_Light_Speed_value = spe;
                                DataCenter.Color_Pulse_Brightness_value = bri;
                                CurrentSpeed = spe;
                                CurrentBrightness = bri;
                            }
                            else
                            {
                                CurrentSpeed = DataCenter.Color_Pulse_Light_Speed_value = 2;
                                CurrentBrightness = DataCenter.Color_Pulse_Brightness_value = 3;
                            }
                            RadioButton_Color_Pulse.IsChecked = true;
                            break;
                        }

                    case RdBtnStyleType.Style_Color_Wave://color cycle
                        {
                            CurrentStyleIndex = 7;
                            // Color Wave follows the Color Pulse pattern: its values go to
                            // DataCenter and the current fields, and the sliders are not updated.
                            if (D.Count() >= 3)
                            {
                                int.TryParse(D[1], out spe);
                                int.TryParse(D[2], out bri);

                                DataCenter.Color_Wave_Light_Speed_value = spe;
                                DataCenter.Color_Wave_Brightness_value = bri;
                                CurrentSpeed = spe;
                                CurrentBrightness = bri;
                            }
                            else
                            {
                                CurrentSpeed = DataCenter.Color_Wave_Light_Speed_value = 2;
                                CurrentBrightness = DataCenter.Color_Wave_Brightness_value = 3;
                            }
                            RadioButton_Color_Wave.IsChecked = true;
                            break;
                        }
                }
            }
            else //Set default
            {
                // With nothing saved, Rainbow becomes the style. SynchronizeApplyData runs only on
                // this path and is not called after a saved style has been restored.
                CurrentStyleIndex = 1;
                RadioButton_Rainbow.IsChecked = true;
                SynchronizeApplyData();
            }
        }
    }
}
