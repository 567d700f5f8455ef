/*
 * Handles the main window's chrome and its top-level actions. Picking a part from a stack button
 * loads its devices into the device combo. Minimize, maximize and close hide the window, clear the
 * shared window-status flag and trim process memory. The tray icon brings the window back.
 * Resizing keeps a fixed aspect ratio and saves the size. Apply runs the LED sync on a background
 * task. Shared state such as tempList, viewModel.DeviceList, bMaxWindow, LastWidth/LastHeight and
 * DataCenter.Mystic_Light_WindowStatus links these handlers, so changing one path can affect the
 * others.
 */
using Mystic_Light.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Interop;
using PellaTia;
using CS_CommonAPI;
using System.Windows.Controls;
using System.ComponentModel;
using Windows.ApplicationModel;
using System.Reflection;

namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Makes tBtn the only checked stack button, turns off all-sync and sync checkboxes, and
        /// loads the parts named in its Tag. The Tag is split on '|': field 0 is a type text tested
        /// for "VGA", field 2 the start index into CLEDParser.List_PartItem, field 3 the part
        /// count. For example, "VGA|x|4|3" collects items 4, 5 and 6, then drops item 4, leaving a
        /// start index of 5.
        /// </summary>
        public void SetSyncState(System.Windows.Controls.Primitives.ToggleButton tBtn)
        {
            tBtn.IsChecked = true;
            AllSync.IsChecked = false;
            bAllSyncSwitchChecked = false;
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonArray[i] != null)
                {
                    // Every other stack button is unchecked, and every sync checkbox is disabled
                    // while a single part is selected.
                    if (StackButtonArray[i].stack_button.Tag != tBtn.Tag)
                        StackButtonArray[i].stack_button.IsChecked = false;
                    StackButtonArray[i].SyncCheck.IsEnabled = false;
                }
            }

            string[] BTNTag_Data = tBtn.Tag.ToString().Split('|');
            int PartStartIndex = Convert.ToInt32(BTNTag_Data[2]);
            CurrentPartStartIndex = Convert.ToInt32(BTNTag_Data[2]);
            int PartNumber = Convert.ToInt32(BTNTag_Data[3]);
            CurrentPartTag = tBtn.Tag.ToString();
            tempList.Clear();
            // Indexes past the end of List_PartItem are skipped, so tempList can hold fewer than
            // PartNumber items.
            for (int i = 0, t_Index = PartStartIndex; i < PartNumber; i++, t_Index++)
            {
                if (t_Index < CLEDParser.List_PartItem.Count)
                    tempList.Add(CLEDParser.List_PartItem[t_Index]);
            }
            // For VGA entries with more than one part, the first item is dropped. The start index
            // moves up by one so that CurrentPartStartIndex still matches tempList[0].
            if (BTNTag_Data[0].ToString().IndexOf("VGA") > -1 && tempList.Count > 1)
            {
                tempList.RemoveAt(0);
                CurrentPartStartIndex += 1;
            }

            viewModel.DeviceList.Clear();
            for (int i = 0; i < tempList.Count; i++)
            {
                viewModel.DeviceList.Add(tempList[i].ShowName);
            }
            // a new list, as the combo follows DeviceList only when one is assigned
            viewModel.DeviceList = viewModel.DeviceList.ToList();
            // The combo is shown only when the tag names several parts. With MBLEDType 1, a
            // trailing "SELECT ALL" entry is added, and the list is reassigned again so the combo
            // picks it up.
            if (PartNumber > 1)
            {
                this._CB_Select_Interface.Visibility = Visibility.Visible;
                this._CB_Select_Interface.IsEnabled = true;
                if (App.MBLEDType == 1)
                {
                    viewModel.DeviceList.Add("SELECT ALL");
                    viewModel.DeviceList = viewModel.DeviceList.ToList();
                }
                // tempList.Count is the index just past the last device, which is the "SELECT ALL"
                // entry when that entry was appended.
                viewModel.DeviceSelectIndex = tempList.Count;
            }
            else
            {
                this._CB_Select_Interface.Visibility = Visibility.Hidden;
                this._CB_Select_Interface.IsEnabled = false;
                string selectItem = BTNTag_Data[1].ToString();
                // This branch reads tempList[0], so a single-part tag must resolve to at least one
                // existing List_PartItem entry, or indexing throws.
                TextBlock_Device.Text = tempList[0].ShowName;
                _CB_Select_Interface.SelectedIndex = 0;
            }
            bSelectAllSwitchChecked = true;
        }

        private void RadioButton_ColorSetting_Checkbox_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_ColorSetting_Color_Checked(object sender, RoutedEventArgs e)
        {
        }

        // Minimize
        private void Button_Min_Click(object sender, RoutedEventArgs e)
        {
            // 最小化
            this.WindowState = WindowState.Minimized;
            // The window-status flag is cleared whenever the window leaves its normal visible
            // state, and then the working set is trimmed.
            DataCenter.Mystic_Light_WindowStatus = false;
            FlushMemory();
        }
        // Maximize
        private void Button_Max_Click(object sender, RoutedEventArgs e)
        {
            // 最大化
            if (bMaxWindow == false)
            {
                // bMaxWindow tracks the toggle itself instead of reading WindowState, so one
                // button switches between maximized and normal.
                this.WindowState = WindowState.Maximized;
                DataCenter.Mystic_Light_WindowStatus = false;
                FlushMemory();
                bMaxWindow = true;
            }
            else
            {
                if (bMaxWindow == true)
                {
                    this.WindowState = WindowState.Normal;
                    DataCenter.Mystic_Light_WindowStatus = false;
                    FlushMemory();
                    bMaxWindow = false;
                }
            }
        }
        // Close
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // The window is hidden before the process exits with code 0, so no further close
            // handling runs.
            this.Visibility = Visibility.Hidden;
            DataCenter.Mystic_Light_WindowStatus = false;
            FlushMemory();
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Forces a full garbage collection and waits for finalizers so freed objects are released.
        /// On NT platforms, it then calls SetProcessWorkingSetSize with -1 for both sizes, which
        /// asks Windows to trim the working set. Any exception is logged rather than rethrown, so
        /// callers never fail because of this call.
        /// </summary>
        public void FlushMemory()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Flush memory error = " + ex.Message.ToString(), false);
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a left-button double-click on the tray icon restores the window; other buttons
            // are ignored.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                DataCenter.Mystic_Light_WindowStatus = true;
                Restore_MainWindow();
            }
        }

        internal void Restore_MainWindow()
        {
            // Puts the window back in the taskbar, makes it visible and normal-sized, and sets it
            // topmost so it comes to the front.
            this.ShowInTaskbar = true;
            this.Visibility = Visibility.Visible;
            dc_main.Visibility = Visibility.Visible;
            this.WindowState = WindowState.Normal;
            this.Topmost = true;
            
            // Owned windows with a Tag get the Visibility stored in that Tag back. Any other
            // window, including this one, re-centers the main window in the work area. For
            // example, a 1920-wide work area at left 0 with a 1280-wide window gives Left = 320.
            foreach (Window w in Application.Current.Windows)
            {
                if (w != this && w.Owner == this && w.Tag != null)
                {
                    w.Visibility = (Visibility)w.Tag;
                }
                else
                {
                    var area = SystemParameters.WorkArea;
                    this.Left = (area.Width - this.Width) / 2.0 + area.Left;
                    this.Top = (area.Height - this.Height) / 2.0 + area.Top;
                }
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // The window is topmost only while active, so Activated and Deactivated together keep
            // it from covering other apps after focus leaves.
            this.Topmost = false;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            this.Topmost = true;
        }

        internal void CloseAPP(object sender, EventArgs e)
        {
            Closing_Process();
        }

        internal void Closing_Process()
        {
            try
            {
                // The tray icon is disposed before exiting so it doesn't linger in the
                // notification area. The catch exits too, so shutdown happens even if disposal
                // throws.
                if (DataCenter.notifyIcon != null)
                {
                    DataCenter.notifyIcon.Dispose();
                }
                System.Environment.Exit(0);
            }
            catch
            {
                System.Environment.Exit(0);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive; it is only hidden, and the
            // process keeps running until an explicit exit.
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
            DataCenter.Mystic_Light_WindowStatus = false;
            FlushMemory();
        }

        /// <summary>
        /// Keeps Width / Height equal to AspectRatio and within the Min/Max limits. The two early
        /// returns skip sizes that already match the ratio against the previous size. The branches
        /// then derive the changed side from the other one. For example, if AspectRatio were 1.6, a
        /// height drag to 600 sets the width to 960.
        /// </summary>
        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // https://stackoverflow.com/questions/61181032/set-wpf-window-height-based-on-its-width-to-maintain-aspect-ratio
            // https://stackoverflow.com/questions/26613938/maintain-window-aspect-ratio-in-wpf
            if (e.NewSize.Width == e.PreviousSize.Height * AspectRatio)
            {
                e.Handled = true;
                return;
            }

            if (e.NewSize.Height == e.PreviousSize.Width / AspectRatio)
            {
                e.Handled = true;
                return;
            }

            //Gets the dimensions of the change
            if (e.HeightChanged && e.WidthChanged)
            {
                // When both sides change and stay within limits, the larger side is shrunk to fit
                // the ratio rather than the smaller one being grown.
                if ((Height <= MaxHeight && Height > MinHeight) && (Width <= MaxWidth && Width > MinWidth))
                {
                    if (Width > Height * AspectRatio)
                        Width = Height * AspectRatio;
                    else if (Width < Height * AspectRatio)
                        Height = Width / AspectRatio;
                }
                else if (Height <= MinHeight)
                {
                    // At or below the minimum height, the height is pinned to its minimum and the
                    // width follows from the ratio.
                    Height = MinHeight;
                    Width = Height * AspectRatio;
                }
                else if (Width <= MinWidth)
                {
                    Width = MinWidth;
                    Height = Width / AspectRatio;
                }
                else if (Height <= MinHeight && Width <= MinWidth)
                {
                    Height = MinHeight;
                    Width = MinWidth;
                }
                else if (Height > MaxHeight && Width <= MaxWidth && Width > MinWidth)
                {
                    Height = Width / AspectRatio;
                }
                else if ((Height <= MaxHeight && Height > MinHeight ) && Width > MaxWidth)
                {
                    Width = Height * AspectRatio;
                }
                else if((Height > MaxHeight && Width > MaxWidth))
                {
                    Height = MaxHeight;
                    Width = MaxWidth;
                }    
            }
            else if (e.HeightChanged && !e.WidthChanged)
            {
                // Increase width when height is increased, decrease width when height is decreased
                if (Height >= MaxHeight)
                {
                    Height = MaxHeight;
                    Width = Height * AspectRatio;
                }
                else
                {
                    Width = Height * AspectRatio;
                }
            }
            else if (!e.HeightChanged && e.WidthChanged)
            {
                // Increase height when width is increased, decrease height when width is decreased
                if (Width >= MaxWidth)
                {
                    Width = MaxWidth;
                    Height = Width / AspectRatio;
                }
                else
                {
                    Height = Width / AspectRatio;
                }
            }
            
            // The final size is recorded for Window_MouseUp, which compares against it to tell
            // which side the user dragged.
            LastWidth = Width;
            LastHeight = Height;
            // While windowfirstload is true, nothing is written, so sizing during startup doesn't
            // overwrite the saved window size.
            if (windowfirstload == false)
            {
                Settings.Default.WindowHeight = base.Height;
                Settings.Default.WindowWidth = base.Width;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// After a drag ends, the side that differs from the size last recorded by
        /// Window_SizeChanged drives the other one through AspectRatio. Height is checked first.
        /// Both sides are then capped at their maximums.
        /// </summary>
        private void Window_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Keep Correct Aspect Ratio Once Resize is complete
            if (Height != LastHeight && Height <= MaxHeight)
            {
                Width = Height * AspectRatio;
            }
            else if (Width != LastWidth && Width <= MaxWidth)
            {
                Height = Width / AspectRatio;
            }

            if (Height >= MaxHeight)
            {
                Height = MaxHeight;
            }
            if (Width >= MaxWidth)
            {
                Width = MaxWidth;
            }
        }
        private void Button_Shutdown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Environment.Exit(0);
            }
            catch
            {

            }
        }

        private void CB_MLL_Language_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void Btn_Close_Setting_Page_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Inside an app package, the version comes from the package identity. Outside a package,
        /// Package.Current throws, and the version falls back to the executing assembly's version.
        /// </summary>
        private static string GetAppVersion()
        {
            try
            {
                var v = Package.Current.Id.Version;
                return string.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.Revision);
            }
            catch
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private void TabControlMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = (sender as TabControl).SelectedIndex;
            if (sender is System.Windows.Controls.TabControl)
            {
            }
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
 
        }
        private void Btn_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled until the background work ends; the finally block
            // re-enables it on the UI thread.
            Btn_Apply.IsEnabled = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // When the Razer switch is on, it is turned off on the UI thread before
                    // syncing, and the code waits for the registry to reflect that.
                    if (bRazerSwitchChecked == true)
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(
                                delegate
                                {
                                    CheckBox_EnableSwitch.IsChecked = false;
                                    bRazerSwitchChecked = false;
                                }
                            )
                        );
                        // Polls the RazerGameSense value under LED every 50 ms until it reads
                        // empty. The counter runs 0 through 140, so the wait is capped at 141
                        // sleeps, about 7 seconds, and then continues regardless.
                        for (int counter = 0; CRegistry.GetKeyValue("LED", "RazerGameSense") != "" && counter <= 140; counter++)
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    // MBLEDType 1 selects one sync routine; every other value uses the MB800
                    // routine.
                    if (App.MBLEDType == 1)
                    {
                        SynchronizeApplyData();
                    }
                    else
                    {
                        SynchronizeApplyData_MB800();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from either sync path are logged with their full text and not
                    // rethrown, so the task always reaches finally.
                    Log.RecordLogWriter(ex.ToString(), true);
                }
                finally
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            delegate
                            {
                                Btn_Apply.IsEnabled = true;
                            }
                        )
                    );
                }
            });
        }
    }
}
