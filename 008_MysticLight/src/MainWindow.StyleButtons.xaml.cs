/*
 * Handles the LED page's controls: choosing a device or effect, colour swatches and the pop-up
 * palette, speed and brightness sliders, and an ON/OFF switch that writes registry values.
 * Choosing a device calls SetStyleZone, which reads that part from
 * PellaTia.CLEDParser.List_PartItem and loads its slider limits and effect names. Choosing an
 * effect then sets whether the colour palette is enabled and calls CheckSupportSpeedBright, which
 * can override the slider limits SetStyleZone set. The handlers share CurrentPartIndex,
 * CurrentStyleIndex, tempList and the DataCenter colour fields. tempList is rebuilt by
 * CheckSupportSpeedBright and read by the device handler, so the device handler sees whatever list
 * the last effect check left.
 */
using SyncData;
using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Mystic_Light
{
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        #region 連動開關
        /// <summary>
        /// Saves Apply_CycleNumber under the generic "CycleNumber" registry value, and also under
        /// one header-specific value picked from the current part's first device name.
        /// </summary>
        private void SetCycleNum()
        {
            int iCycleNym = Apply_CycleNumber;

            // Only DeviceName[0] is checked. A part whose first entry is neither J_RainBow1 nor
            // J_Corsair writes only the generic value.
            if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].DeviceName[0] == SyncData.EnumDeviceName.J_RainBow1)
            {
                // Any "1" in ShowName selects the JRAINBOW1 key, so a ShowName containing "12"
                // also lands there. Every other J_RainBow1 part is saved as JRAINBOW2.
                if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].ShowName.IndexOf("1") > -1)
                {
                    PellaTia.CRegistry.SetKeyValue("LED", "JRAINBOW1_CycleNumber", iCycleNym.ToString(), Microsoft.Win32.RegistryValueKind.String);
                }
                else
                {
                    PellaTia.CRegistry.SetKeyValue("LED", "JRAINBOW2_CycleNumber", iCycleNym.ToString(), Microsoft.Win32.RegistryValueKind.String);
                }
            }
            else if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].DeviceName[0] == SyncData.EnumDeviceName.J_Corsair)
            {
                PellaTia.CRegistry.SetKeyValue("LED", "JCORSAIR_CycleNumber", iCycleNym.ToString(), Microsoft.Win32.RegistryValueKind.String);
            }

            // This write runs after, and regardless of, the branch above, so each call updates the
            // generic value.
            PellaTia.CRegistry.SetKeyValue("LED", "CycleNumber", iCycleNym.ToString(), Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Turning the switch on locks the switch and Apply until the background wait below ends,
        /// so a second toggle or an apply cannot start while it runs.
        /// </summary>
        private void CheckBox_EnableSwitch_Checked(object sender, RoutedEventArgs e)
        {
            this.CheckBox_EnableSwitch.IsEnabled = false;
            this.Btn_Apply.IsEnabled = false;
            bRazerSwitchChecked = true;

            // Both values are set to the same text. The wait below reads back only RazerGameSense.
            PellaTia.CRegistry.SetKeyValue("LED", "RazerGameSense", "ON", Microsoft.Win32.RegistryValueKind.String);
            PellaTia.CRegistry.SetKeyValue("LED", "RazerSwitch", "ON", Microsoft.Win32.RegistryValueKind.String);

            // The wait runs on a worker task so the 50 ms sleeps never block the UI thread.
            Task.Factory.StartNew(() =>
            {
                int iValue = 0;
                // Polls until the read returns an empty string. The counter puts a ceiling on the
                // wait when that never happens.
                while (PellaTia.CRegistry.GetKeyValue("LED", "RazerGameSense") != "")
                {
                    Thread.Sleep(50);

                    // The pre-increment breaks on the 141st pass, so the longest wait is 141 × 50
                    // ms, about 7 seconds, before the controls come back.
                    if (++iValue > 140)
                    {
                        break;
                    }
                }

                //呼叫UI主線程 
                try
                {
                    // The controls belong to the UI thread, so re-enabling them is queued through
                    // the Dispatcher instead of being done on the worker. Any exception from
                    // queuing is discarded.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.CheckBox_EnableSwitch.IsEnabled = true;
                        this.Btn_Apply.IsEnabled = true;
                    }));
                }
                catch { }
            });
        }

        /// <summary>
        /// Mirrors the Checked handler, writing "OFF" to both values and using the same 141-pass,
        /// roughly 7-second limit before the controls are re-enabled.
        /// </summary>
        private void CheckBox_EnableSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CheckBox_EnableSwitch.IsEnabled = false;
            this.Btn_Apply.IsEnabled = false;
            bRazerSwitchChecked = false;

            PellaTia.CRegistry.SetKeyValue("LED", "RazerGameSense", "OFF", Microsoft.Win32.RegistryValueKind.String);
            PellaTia.CRegistry.SetKeyValue("LED", "RazerSwitch", "OFF", Microsoft.Win32.RegistryValueKind.String);

            Task.Factory.StartNew(() =>
            {
                int iValue = 0;
                while (PellaTia.CRegistry.GetKeyValue("LED", "RazerGameSense") != "")
                {
                    Thread.Sleep(50);

                    if (++iValue > 140)
                    {
                        break;
                    }
                }

                //呼叫UI主線程 
                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.CheckBox_EnableSwitch.IsEnabled = true;
                        this.Btn_Apply.IsEnabled = true;
                    }));
                }
                catch { }
            });
        }
        #endregion

        #region 裝置列表
        /// <summary>
        /// One handler serves two combo boxes and tells them apart by their XAML Name, so renaming
        /// either box in XAML silently stops its branch from running.
        /// </summary>
        private void _CB_Select_Interface_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int iAllSyncIndex = 0;

            // SelectedIndex is -1 when the selection is cleared. That case is ignored, so nothing
            // indexes with -1.
            if ((sender as System.Windows.Controls.ComboBox).SelectedIndex > -1)
            {
                switch ((sender as System.Windows.Controls.ComboBox).Name)
                {
                    case "_CB_Select_Interface"://裝置列表

                        bSelectedLEDHWChanged = true;

                        // For layout type 1, every index below tempList.Count is a single part.
                        // Any index past the list turns on select-all.
                        if (App.MBLEDType == 1)
                        {
                            if (viewModel.DeviceSelectIndex < tempList.Count)
                            {
                                // In the select-all case, or for any other MBLEDType,
                                // iAllSyncIndex stays 0 and the zone loaded below is the first
                                // part in tempList.
                                CurrentPartIndex = iAllSyncIndex = viewModel.DeviceSelectIndex;
                                bSelectAllSwitchChecked = false;
                            }
                            else
                            {
                                bSelectAllSwitchChecked = true;
                            }
                        }
                        else if (App.MBLEDType == 2)
                        {
                            // For layout type 2, the last entry means all. For example, with 4
                            // parts an index of 3 gives 3 + 1 < 4, which is false, so select-all
                            // is set.
                            if (viewModel.DeviceSelectIndex + 1 < tempList.Count)
                            {
                                CurrentPartIndex = iAllSyncIndex = viewModel.DeviceSelectIndex;
                                bSelectAllSwitchChecked = false;
                            }
                            else
                            {
                                bSelectAllSwitchChecked = true;
                            }
                        }

                        if (tempList.Count > 0)
                        {
                            // Passes tempList's stored Index, not the combo index, so SetStyleZone
                            // replaces CurrentPartIndex with the part's position in List_PartItem.
                            SetStyleZone(tempList[iAllSyncIndex].Index);
                        }

                        break;
                    case "ComboBox_Style_"://效果列表

                        // CurrentStyleIndex is set even when AllSync is checked, but the palette
                        // and slider checks below then do not run.
                        CurrentStyleIndex = viewModel.StyleSelectIndex;

                        if (!AllSync.IsChecked.Value)
                        {
                            // A part with Filter_Device 2 always has its palette disabled,
                            // whatever effect is chosen.
                            if(PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Filter_Device == 2)
                            {
                                ColorPaletteEnable(false);
                            }
                            else
                            {
                                bool bFlag = true;

                                // The palette is enabled unless the StyleID at the chosen position
                                // appears in the part's Filter_Style list. An empty Filter_Style
                                // list leaves it enabled.
                                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Filter_Style.Count; i++)
                                {
                                    if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Filter_Style[i] == PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].StyleID[CurrentStyleIndex])
                                    {
                                        bFlag = false;
                                        break;
                                    }
                                }

                                ColorPaletteEnable(bFlag);
                            }

                            // These checks run only after CurrentPartIndex and CurrentStyleIndex
                            // are set, because CheckSupportSpeedBright indexes Style with both.
                            CheckSupportSpeedBright();
                            CheckSupportDirection();
                            CheckSupportRainbowSelect();
                            CheckSupportMultiColors();
                            CheckSupportCycleNumber();
                        }

                        break;
                }
            }
        }
        #endregion

        #region Style


        private void RadioButton_Off_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Rainbow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Flame_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Meteor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Stack_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Breathing_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Flashing_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Steady_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_CPU_Temperature_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Appends the four CPU-temperature colours to the shared list on each click.
            listCPUTempMultiColors.Add(CPUTempMultiColor0);
            listCPUTempMultiColors.Add(CPUTempMultiColor1);
            listCPUTempMultiColors.Add(CPUTempMultiColor2);
            listCPUTempMultiColors.Add(CPUTempMultiColor3);

            // Three option controls are built in code. Only the first is constructed with true,
            // and each is named "rdb" plus its position, which Rdb_MouseLeftButtonUp parses back
            // into an index.
            UserControl_CPUTempRdb ucRdb_0 = new UserControl_CPUTempRdb(true);
            ucRdb_0.Name = "rdb0";
            ucRdb_0.MouseLeftButtonUp += new MouseButtonEventHandler(Rdb_MouseLeftButtonUp);
            // The three controls sit 126 units apart on one row, at x = 114, 240 and 366, y = 70.
            ucRdb_0.Margin = new Thickness(114, 70, 0, 0);
            this.canCPUTemp_MultiColors.Children.Add(ucRdb_0);
            listCPUTempRdb.Add(ucRdb_0);


            UserControl_CPUTempRdb ucRdb_1 = new UserControl_CPUTempRdb(false);
            ucRdb_1.Name = "rdb1";
            ucRdb_1.MouseLeftButtonUp += new MouseButtonEventHandler(Rdb_MouseLeftButtonUp);
            ucRdb_1.Margin = new Thickness(240, 70, 0, 0);
            this.canCPUTemp_MultiColors.Children.Add(ucRdb_1);
            listCPUTempRdb.Add(ucRdb_1);

            UserControl_CPUTempRdb ucRdb_2 = new UserControl_CPUTempRdb(false);
            ucRdb_2.Name = "rdb2";
            ucRdb_2.MouseLeftButtonUp += new MouseButtonEventHandler(Rdb_MouseLeftButtonUp);
            ucRdb_2.Margin = new Thickness(366, 70, 0, 0);

            this.canCPUTemp_MultiColors.Children.Add(ucRdb_2);
            listCPUTempRdb.Add(ucRdb_2);

            // One RGB triple per option control, in the same order: rdb0 gets {0,255,0}, rdb1 gets
            // {0,0,255} and rdb2 gets {255,0,0}.
            Array_CPUTempMultiColorValue = new byte[3][];
            Array_CPUTempMultiColorValue[0] = new byte[] { 0, 255, 0 };
            Array_CPUTempMultiColorValue[1] = new byte[] { 0, 0, 255 };
            Array_CPUTempMultiColorValue[2] = new byte[] { 255, 0, 0 };
        }

        private void RadioButton_Color_Ring_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Planetary_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Double_Meteor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Energy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Clock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Color_Pulse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Color_Shift_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Color_Wave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Visor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Rainbow_DoubleFlashing_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Weather_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion

        #region ColorPalette

        private void RadioButton_ColorMode_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void RadioButton_ColorMode_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The boxes' values (a preset's or typed) are the colour that Apply sends.
            byte.TryParse(tbxColorR.Text, out DataCenter.CurrentColorR);
            // As with R, byte.TryParse writes 0 for any text it rejects, so an empty box or "256"
            // sends 0 for that channel, not its previous value.
            byte.TryParse(tbxColorG.Text, out DataCenter.CurrentColorG);
            byte.TryParse(tbxColorB.Text, out DataCenter.CurrentColorB);
        }

        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        #endregion

        #region Speed & Brightness
        /// <summary>
        /// On release, the slider's speed kept in DataCenter is copied into both the view model and
        /// CurrentSpeed, so both agree once dragging ends.
        /// </summary>
        private void Slider_LightSpeed_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.viewModel.LightSpeed = DataCenter.Slider_Light_Speed_Time;
            CurrentSpeed = DataCenter.Slider_Light_Speed_Time;
        }

        /// <summary>
        /// The same copy for brightness, taken from DataCenter when the mouse button is released.
        /// </summary>
        private void Slider_Brightness_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.viewModel.Brightness = DataCenter.Slider_Brightness;
            CurrentBrightness = DataCenter.Slider_Brightness;
        }
        #endregion

        #region 球藍相關功能
        // RainbowColor_Ball
        private void RadioButton_RainbowColor_Ball_Select_Checked(object sender, RoutedEventArgs e)
        {
            // Only a solid brush carries a single colour. With any other brush the current colour
            // stays unchanged.
            if (Chk_Color_3.Background is System.Windows.Media.SolidColorBrush)
            {
                var color = (Chk_Color_3.Background as System.Windows.Media.SolidColorBrush).Color;
                DataCenter.CurrentColorR = color.R;
                DataCenter.CurrentColorG = color.G;
                DataCenter.CurrentColorB = color.B;
            }
        }

        private void RadioButton_RainbowColor_Ball_Select_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region ColorRing
        /// <summary>
        /// Swatch 0 loads its colour into the palette's boxes when opened, then copies DataCenter's
        /// current colour into the ColorPalette3 fields. Unchecking it only hides the palette.
        /// </summary>
        private void Chk_Color_0_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_Color_0.IsChecked == true)
            {
                if (Chk_Color_0.Background is System.Windows.Media.SolidColorBrush)
                {
                    var color = (Chk_Color_0.Background as System.Windows.Media.SolidColorBrush).Color;
                    ColorPalette.Text_ColorR.Text = color.R.ToString();
                    ColorPalette.Text_ColorG.Text = color.G.ToString();
                    ColorPalette.Text_ColorB.Text = color.B.ToString();
                }

                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
                DataCenter.ColorPalette3_R = DataCenter.CurrentColorR;
                DataCenter.ColorPalette3_G = DataCenter.CurrentColorG;
                DataCenter.ColorPalette3_B = DataCenter.CurrentColorB;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Swatches 1 and 2 exclude each other: checking one unchecks the other. Setting IsChecked
        /// in code does not raise the other swatch's Click, so its handler does not run.
        /// </summary>
        private void Chk_Color_1_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_Color_1.IsChecked == true)
            {
                if (Chk_Color_1.Background is System.Windows.Media.SolidColorBrush)
                {
                    var color = (Chk_Color_1.Background as System.Windows.Media.SolidColorBrush).Color;
                    ColorPalette.Text_ColorR.Text = color.R.ToString();
                    ColorPalette.Text_ColorG.Text = color.G.ToString();
                    ColorPalette.Text_ColorB.Text = color.B.ToString();
                }
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
                Chk_Color_2.IsChecked = false;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }

            // Set after the branch, so CurrentMultiColorsIndex becomes 0 even when the click
            // unchecks swatch 1.
            CurrentMultiColorsIndex = 0;
        }

        private void Chk_Color_2_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_Color_2.IsChecked == true)
            {
                if (Chk_Color_2.Background is System.Windows.Media.SolidColorBrush)
                {
                    var color = (Chk_Color_2.Background as System.Windows.Media.SolidColorBrush).Color;
                    ColorPalette.Text_ColorR.Text = color.R.ToString();
                    ColorPalette.Text_ColorG.Text = color.G.ToString();
                    ColorPalette.Text_ColorB.Text = color.B.ToString();
                }

                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
                Chk_Color_1.IsChecked = false;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }

            // Likewise set to 1 on any click of swatch 2, checked or not.
            CurrentMultiColorsIndex = 1;
        }
        /// <summary>
        /// Unlike swatches 0–2, the colour is loaded into the palette boxes before the check state
        /// is read, so even an unchecking click overwrites the boxes.
        /// </summary>
        private void Chk_Color_3_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_Color_3.Background is System.Windows.Media.SolidColorBrush)
            {
                var color = (Chk_Color_3.Background as System.Windows.Media.SolidColorBrush).Color;
                ColorPalette.Text_ColorR.Text = color.R.ToString();
                ColorPalette.Text_ColorG.Text = color.G.ToString();
                ColorPalette.Text_ColorB.Text = color.B.ToString();
            }

            if (Chk_Color_3.IsChecked == true)
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region MB800
        /// <summary>
        /// The MB800 swatches repeat the ColorRing pattern. Swatch 0 loads its colour and copies
        /// the current colour into the ColorPalette3 fields.
        /// </summary>
        private void Chk_MB800_Color_0_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_0.IsChecked == true)
            {
                if (Chk_MB800_Color_0.Background is System.Windows.Media.SolidColorBrush)
                {
                    var color = (Chk_MB800_Color_0.Background as System.Windows.Media.SolidColorBrush).Color;
                    ColorPalette.Text_ColorR.Text = color.R.ToString();
                    ColorPalette.Text_ColorG.Text = color.G.ToString();
                    ColorPalette.Text_ColorB.Text = color.B.ToString();
                }

                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
                DataCenter.ColorPalette3_R = DataCenter.CurrentColorR;
                DataCenter.ColorPalette3_G = DataCenter.CurrentColorG;
                DataCenter.ColorPalette3_B = DataCenter.CurrentColorB;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// MB800 swatches 1 and 2 exclude each other and set CurrentMultiColorsIndex to 0 and 1,
        /// matching Chk_Color_1 and Chk_Color_2.
        /// </summary>
        private void Chk_MB800_Color_1_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_1.IsChecked == true)
            {
                if (Chk_MB800_Color_1.Background is System.Windows.Media.SolidColorBrush)
                {
                    var color = (Chk_MB800_Color_1.Background as System.Windows.Media.SolidColorBrush).Color;
                    ColorPalette.Text_ColorR.Text = color.R.ToString();
                    ColorPalette.Text_ColorG.Text = color.G.ToString();
                    ColorPalette.Text_ColorB.Text = color.B.ToString();
                }
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
                Chk_MB800_Color_2.IsChecked = false;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }

            CurrentMultiColorsIndex = 0;
        }

        private void Chk_MB800_Color_2_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_2.IsChecked == true)
            {
                if (Chk_MB800_Color_2.Background is System.Windows.Media.SolidColorBrush)
                {
                    var color = (Chk_MB800_Color_2.Background as System.Windows.Media.SolidColorBrush).Color;
                    ColorPalette.Text_ColorR.Text = color.R.ToString();
                    ColorPalette.Text_ColorG.Text = color.G.ToString();
                    ColorPalette.Text_ColorB.Text = color.B.ToString();
                }

                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
                Chk_MB800_Color_1.IsChecked = false;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }

            CurrentMultiColorsIndex = 1;
        }
        /// <summary>
        /// MB800 swatches 3 to 6 follow Chk_Color_3: they always load their colour into the palette
        /// boxes, and the check state only shows or hides the palette.
        /// </summary>
        private void Chk_MB800_Color_3_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_3.Background is System.Windows.Media.SolidColorBrush)
            {
                var color = (Chk_MB800_Color_3.Background as System.Windows.Media.SolidColorBrush).Color;
                ColorPalette.Text_ColorR.Text = color.R.ToString();
                ColorPalette.Text_ColorG.Text = color.G.ToString();
                ColorPalette.Text_ColorB.Text = color.B.ToString();
            }

            if (Chk_MB800_Color_3.IsChecked == true)
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }
        private void Chk_MB800_Color_4_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_4.Background is System.Windows.Media.SolidColorBrush)
            {
                var color = (Chk_MB800_Color_4.Background as System.Windows.Media.SolidColorBrush).Color;
                ColorPalette.Text_ColorR.Text = color.R.ToString();
                ColorPalette.Text_ColorG.Text = color.G.ToString();
                ColorPalette.Text_ColorB.Text = color.B.ToString();
            }

            if (Chk_MB800_Color_4.IsChecked == true)
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }

        private void Chk_MB800_Color_5_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_5.Background is System.Windows.Media.SolidColorBrush)
            {
                var color = (Chk_MB800_Color_5.Background as System.Windows.Media.SolidColorBrush).Color;
                ColorPalette.Text_ColorR.Text = color.R.ToString();
                ColorPalette.Text_ColorG.Text = color.G.ToString();
                ColorPalette.Text_ColorB.Text = color.B.ToString();
            }

            if (Chk_MB800_Color_5.IsChecked == true)
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }

        private void Chk_MB800_Color_6_Click(object sender, RoutedEventArgs e)
        {
            if (Chk_MB800_Color_6.Background is System.Windows.Media.SolidColorBrush)
            {
                var color = (Chk_MB800_Color_6.Background as System.Windows.Media.SolidColorBrush).Color;
                ColorPalette.Text_ColorR.Text = color.R.ToString();
                ColorPalette.Text_ColorG.Text = color.G.ToString();
                ColorPalette.Text_ColorB.Text = color.B.ToString();
            }

            if (Chk_MB800_Color_6.IsChecked == true)
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
            }
            else
            {
                Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        private void Chk_Color_0_MouseLeave(object sender, MouseEventArgs e)
        {
        }



        private void RadioButton_Color_Ball_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void RadioButton_Color_Ball_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Leaving the palette closes it and unchecks every swatch of the active layout: 4 for type
        /// 1, 7 for type 2. Other types only hide the palette.
        /// </summary>
        private void Grid_UC_ColorPalette3_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid_UC_ColorPalette3.Visibility = Visibility.Collapsed;

            // Setting IsChecked in code raises no Click, so the swatch Click handlers above do not
            // run again here.
            if (App.MBLEDType == 1)
            {
                Chk_Color_0.IsChecked = false;
                Chk_Color_1.IsChecked = false;
                Chk_Color_2.IsChecked = false;
                Chk_Color_3.IsChecked = false;
            }
            else if (App.MBLEDType == 2)
            {
                Chk_MB800_Color_0.IsChecked = false;
                Chk_MB800_Color_1.IsChecked = false;
                Chk_MB800_Color_2.IsChecked = false;
                Chk_MB800_Color_3.IsChecked = false;
                Chk_MB800_Color_4.IsChecked = false;
                Chk_MB800_Color_5.IsChecked = false;
                Chk_MB800_Color_6.IsChecked = false;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        #region MultiColors
        private void TextBox_CPUTemp_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_CPUTemp_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_CPUTemp_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void TextBox_CPUTemp_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void Text_CPUTemp_Message_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void Text_CPUTemp_Message_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Text_CPUTemp_Message_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Gives exactly one CPU-temperature option control the focus look and records which one
        /// was picked.
        /// </summary>
        private void Rdb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UserControl_CPUTempRdb ucRdb;

            for (int i = 0; i < listCPUTempRdb.Count; i++)
            {
                listCPUTempRdb[i].SetFocus(false);
            }

            ucRdb = (sender as UserControl_CPUTempRdb);

            ucRdb.SetFocus(true);

            // Parses the digits after the three-letter "rdb" prefix. For example, "rdb2" gives
            // index 2. A name without a number there makes Convert.ToInt32 throw.
            CurrentCPUTempMultiColorsIndex = Convert.ToInt32(ucRdb.Name.Substring(3));

            Grid_UC_ColorPalette3.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// index is a position in List_PartItem. The method makes it the current part and restores
        /// that part's saved effect selection.
        /// </summary>
        public void SetStyleZone(int index)
        {
            CurrentPartIndex = index;
            CurrentStyleIndex = PellaTia.CLEDParser.List_PartItem[index].StyleSelectIndex;


            // Element 0 of Speed and Brightness is read as the part's range limit. A limit of 0
            // hides the slider.
            Slider_Speed.Visibility = (PellaTia.CLEDParser.List_PartItem[index].Speed[0] == 0) ? Visibility.Collapsed : Visibility.Visible;
            Slider_Brightness.Visibility = (PellaTia.CLEDParser.List_PartItem[index].Brightness[0] == 0) ? Visibility.Collapsed : Visibility.Visible;


            // A maximum is set only when the limit is positive, so a hidden slider keeps its
            // previous maximum.
            if (PellaTia.CLEDParser.List_PartItem[index].Speed[0] > 0)
            {
                Slider_Speed.Maximum = PellaTia.CLEDParser.List_PartItem[index].Speed[0];
            }
            if (PellaTia.CLEDParser.List_PartItem[index].Brightness[0] > 0)
            {
                Slider_Brightness._slider.Maximum = (int)PellaTia.CLEDParser.List_PartItem[index].Brightness[0];
            }

            // Element 1 of Speed and Brightness is the value restored into the sliders. The
            // fade-out slider is always reset to 1.
            Slider_Speed.Value = PellaTia.CLEDParser.List_PartItem[index].Speed[1];
            Slider_Brightness._slider.Value = (int)PellaTia.CLEDParser.List_PartItem[index].Brightness[1];
            Slider_FadeOut.Value = 1;

            string stype = "";
            string svalue = "";
           
            // Rebuilds the effect names from the part's Style list, in the same order, so a combo
            // index maps straight to Style[index].
            viewModel.StyleList.Clear();

            for (int i = 0; i < PellaTia.CLEDParser.List_PartItem[index].Style.Count; i++)
            {
                svalue = PellaTia.CLEDParser.List_PartItem[index].Style[i].ToString();
                // The resource key is "StringStyle" plus the enum member's name. A key not found
                // makes TryFindResource return null, and null is added as that entry.
                stype = (string)this.TryFindResource("StringStyle" + svalue);
                viewModel.StyleList.Add(stype);
            }
            // Assigns a fresh list copy, so the view model's setter receives a new instance
            // instead of the one just filled.
            viewModel.StyleList = viewModel.StyleList.ToList();
        }

        /// <summary>
        /// Turns the preset colour buttons, rdbColors and the three RGB boxes on or off together,
        /// so no colour input stays editable while the rest is locked.
        /// </summary>
        public void ColorPaletteEnable(bool state)
        {
            rdbRed.IsEnabled = state;
            rdbYellow.IsEnabled = state;
            rdbGreen.IsEnabled = state;
            rdbIndigo.IsEnabled = state;
            rdbBlue.IsEnabled = state;
            rdbPurple.IsEnabled = state;
            rdbWhite.IsEnabled = state;
            rdbColors.IsEnabled = state;
            tbxColorR.IsEnabled = state;
            tbxColorG.IsEnabled = state;
            tbxColorB.IsEnabled = state;
        }

        /// <summary>
        /// Both groups start hidden. They are shown only when the first "M01" part uses one of the
        /// six addressable chip kinds listed below.
        /// </summary>
        public void CheckSupportSpeedBright()
        {
            Grid_LightSpeed.Visibility = Visibility.Collapsed;
            Grid_Brightness.Visibility = Visibility.Collapsed;
            // Rebuilds the shared tempList as the parts whose ItemType is "M01". The device
            // handler above indexes this same list.
            tempList = PellaTia.CLEDParser.List_PartItem.FindAll(x => (x.ItemType == "M01"));

            // Only the first M01 part's first chip kind decides whether the effect checks below
            // run.
            if ((tempList[0].Chipest[0] == SyncData.EnumChipest.ADDRESSBLE_RGB) ||
                (tempList[0].Chipest[0] == SyncData.EnumChipest.ADDRESSBLE_RGB_0A) ||
                (tempList[0].Chipest[0] == SyncData.EnumChipest.RGB_ADDRESSABLE_HEADER_2) ||
                (tempList[0].Chipest[0] == SyncData.EnumChipest.ADDRESSBLE_RGB_0C) ||
                (tempList[0].Chipest[0] == SyncData.EnumChipest.ADDRESSBLE_RGB_0D) ||
                (tempList[0].Chipest[0] == SyncData.EnumChipest.RGB_ADDRESSABLE_HEADER_3)) 
            {
                // A current part with chip kind NoDefine1 hides the sliders themselves and returns
                // early, so the effect switch is skipped.
                if (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NoDefine1 )
                {
                    Slider_Speed.Visibility = Visibility.Collapsed;
                    Slider_Brightness.Visibility = Visibility.Collapsed;
                    return;
                }

                // The effect at CurrentStyleIndex chooses which groups to show. These limits
                // replace the ones SetStyleZone loaded from the part.
                switch (PellaTia.CLEDParser.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                {
                    // For 静态, 音频 and 关 both groups stay hidden, as set at the top.
                    case EnumStyle.静态:
                    case EnumStyle.音频:
                    case EnumStyle.关:
                        Grid_LightSpeed.Visibility = Visibility.Collapsed;
                        Grid_Brightness.Visibility = Visibility.Collapsed;
                        break;
                    // These music-only effects show brightness alone, capped at 5. Speed stays
                    // hidden.
                    case EnumStyle.Music_Jump_LED:
                    case EnumStyle.闪烁MusicOnly:
                    case EnumStyle.CPU5accessLEDMusicOnly:
                    case EnumStyle.CPU10accessLEDMusicOnly:
                    case EnumStyle.呼吸MusicOnly:
                    case EnumStyle.双闪MusicOnly:
                    case EnumStyle.彩虹MusicOnly:
                        Slider_Brightness._slider.Maximum = 5;
                        Grid_LightSpeed.Visibility = Visibility.Collapsed;
                        Grid_Brightness.Visibility = Visibility.Visible;
                        break;
                    // Any other effect shows both groups, with speed capped at 3 and brightness at
                    // 5.
                    default:
                        Slider_Speed.Maximum = 3;
                        Slider_Brightness._slider.Maximum = 5;
                        Grid_LightSpeed.Visibility = Visibility.Visible;
                        Grid_Brightness.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        public void CheckSupportDirection()
        {
        }

        public void CheckSupportRainbowSelect()
        {
        }

        public void CheckSupportMultiColors()
        {
        }

        public void CheckSupportCycleNumber()
        {
        }


        


        /// <summary>
        /// Keeps CurrentSpeed tracking the slider while it moves. The cast to int drops any
        /// fraction, so 2.7 gives 2.
        /// </summary>
        private void Slider_Speed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            CurrentSpeed = (int)Slider_Speed.Value;
        }

        /// <summary>
        /// Reads the inner _slider of the brightness control and truncates the same way, so 4.9
        /// gives 4.
        /// </summary>
        private void Slider_Brightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            CurrentBrightness = (int)Slider_Brightness._slider.Value;
        }

       
    }
}
