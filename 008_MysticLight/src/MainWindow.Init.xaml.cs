/*
 * Sets up the main window of a lighting-control app. On load it sizes the window to the screen,
 * installs a tray icon, restores twelve saved multi-color values from the registry and picks the
 * layout for one of two board LED types. Initial turns the parsed part list into a row of device
 * buttons, kept as parallel lists of "MainDevice|start|count" strings and style names; it creates
 * the controls, shows them in SYNCZone and reopens the saved page by clicking its button in code.
 * List_Profile_Init fills DataCenter with default per-style settings for the current part.
 * ModifyButtonArray adds or removes one entry while keeping the name, style and control arrays
 * aligned by index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Resources;
using PellaTia;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;
using RadioButton = System.Windows.Controls.RadioButton;
using Rectangle = System.Windows.Shapes.Rectangle;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace Mystic_Light
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Runs once the window has loaded, so every named control below already exists. Nothing
        /// here is wrapped in try/catch, so an exception stops every later step, including the
        /// queued effect-style setup. Examples are a missing link resource or a malformed
        /// MultiColors0 value.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The size and position helpers work from C_ScreenView. MaxWidth and MaxHeight are
            // then capped to its actual size so the window can't grow past that area.
            Size_MainWindow = C_ScreenView.TransferWindowSize(this, 2960.0, 1600.0);
            MaxWidth = C_ScreenView.ActualWidth;
            MaxHeight = C_ScreenView.ActualHeight;
            C_ScreenView.TransferWindowPostion(this, 0.0, 0.0);

            // SystemEvents is static, so this subscription keeps a reference to this window for as
            // long as it stays attached.
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

            // The tray menu has a single Exit entry, and its click goes to CloseAPP.
            var exitItem = new ToolStripMenuItem("Exit", null, CloseAPP);
            contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Items.Add(exitItem);
            
            // The NotifyIcon is stored on DataCenter rather than on this window, so other code
            // reaches the same tray icon. Its tooltip text is the project name.
            DataCenter.notifyIcon = new System.Windows.Forms.NotifyIcon();
            DataCenter.notifyIcon.Text = DataCenter.ProjectName;
            // The tray icon image is read from the application resource named by
            // DataCenter.Uri_AppIcon.
            StreamResourceInfo sri = App.GetResourceStream(DataCenter.Uri_AppIcon);
            System.IO.Stream iconStream = sri.Stream;
            DataCenter.notifyIcon.Icon = new System.Drawing.Icon(iconStream);
            // Visible has to be true for the icon to appear in the tray. Double-clicking it is
            // routed to notifyIcon_MouseDoubleClick.
            DataCenter.notifyIcon.Visible = true;
            DataCenter.notifyIcon.ContextMenuStrip = contextMenuStrip;
            DataCenter.notifyIcon.MouseDoubleClick += notifyIcon_MouseDoubleClick;
            
            // When the consent screen is due, the window status flag is cleared and the window is
            // put in the taskbar. Setting Topmost to true and straight back to false lifts the
            // window above others once without pinning it there.
            if (DataCenter.bShowGDPR == true)
            {
                DataCenter.Mystic_Light_WindowStatus = false;

                //For MainWindow High Priority
                this.ShowInTaskbar = true;
                this.Topmost = true;
                this.Topmost = false;
            }
            // For a launch at system startup, the window starts hidden with its state set to
            // Maximized. The flag is then reset so only this first load takes that path.
            if (DataCenter.bStartupApp == true)
            {
                Log.RecordLogWriter("[Startup] Hide the window",false);
                
                this.Visibility = Visibility.Hidden;

                this.WindowState = System.Windows.WindowState.Maximized;

                DataCenter.bStartupApp = false;
            }
            // Both overlay grids go off screen. The wait mask is collapsed and takes no layout
            // space, while the EULA mask is only hidden and keeps its space.
            gr_wait_mask.Visibility = Visibility.Collapsed;
            gr_eula_mask.Visibility = Visibility.Hidden;

            // The UI version string from GetAppVersion is stored on DataCenter.
            DataCenter.MLL_UI_Version = GetAppVersion();

            // Each Hyperlink wraps a Run whose text comes from a resource. new Uri throws if a URL
            // resource is missing, because TryFindResource then yields null.
            var Hyperlink = new System.Windows.Documents.Run(TryFindResource("T_DC_PrivacyPolicy_Str4") as string);
            var Line = new System.Windows.Documents.Run("  |  ");
            var Hyperlink3 = new System.Windows.Documents.Run(TryFindResource("T_DC_PrivacyPolicy_Str2") as string);
            var Hyperlink5 = new System.Windows.Documents.Run(TryFindResource("T_DC_PELRAVELWebSite") as string);
            var Hyperlink7 = new System.Windows.Documents.Run();
            Hyperlink7.Text = "  |  ";
            var Line2 = new Hyperlink(Hyperlink)
            {
                NavigateUri = new Uri(TryFindResource("T_DC_PrivacyPolicy_URL_2") as string),
            };
            Line2.RequestNavigate += Hyperlink_RequestNavigate;

            var Line3 = new Hyperlink(Hyperlink3)
            {
                NavigateUri = new Uri(TryFindResource("T_DC_PrivacyPolicy_URL_1") as string)
            };
            Line3.RequestNavigate += Hyperlink_RequestNavigate;
            var Hyperlink6 = new Hyperlink(Hyperlink5)
            {
                NavigateUri = new Uri("https://www.vendor.example")
            };
            Hyperlink6.RequestNavigate += Hyperlink_RequestNavigate;
            // The color-ball picker mode is selected by default.
            RadioButton_Color_Ball_Select.IsChecked = true;

            // Twelve RGB slots, each one a three-byte array in R, G, B order.
            Array_MultiColorValue = new byte[12][];

            // An empty registry value means nothing has been saved yet, so all twelve slots
            // default to pure red (255, 0, 0).
            if (PellaTia.CRegistry.GetKeyValue("LED", "MultiColors0") == "")
            {
                for (int i = 0; i < 12; i++)
                {
                    Array_MultiColorValue[i] = new byte[]{0xff, 0x00, 0x00};
                }
            }
            else
            {
                // The saved value is a flat comma list of decimal bytes, three per slot, so it
                // needs at least 36 fields. Slot i reads fields i*3 to i*3+2; for example, slot 1
                // reads fields 3, 4 and 5. Fewer fields, or a field outside 0 to 255, throws out
                // of this handler.
                string[] MultiColor = PellaTia.CRegistry.GetKeyValue("LED", "MultiColors0").Split(',');
            
                for (int i = 0; i < 12; i++)
                {
                    Array_MultiColorValue[i] = new byte[] { Convert.ToByte(MultiColor[i * 3]), Convert.ToByte(MultiColor[i * 3 + 1]), Convert.ToByte(MultiColor[i * 3 + 2]) };
                
                    // Only the first two slots are painted onto swatches: slot 0 goes to
                    // Chk_Color_1 and slot 1 to Chk_Color_2.
                    if (i == 0)
                    {
                        Chk_Color_1.Background = new SolidColorBrush(Color.FromRgb(Convert.ToByte(MultiColor[i * 3]), Convert.ToByte(MultiColor[i * 3 + 1]), Convert.ToByte(MultiColor[i * 3 + 2])));
                    }
                    else if (i == 1)
                    {
                        Chk_Color_2.Background = new SolidColorBrush(Color.FromRgb(Convert.ToByte(MultiColor[i * 3]), Convert.ToByte(MultiColor[i * 3 + 1]), Convert.ToByte(MultiColor[i * 3 + 2])));
                    }
                }
            }
            // BeginInvoke queues this work to run after the Loaded handler returns, so it comes
            // after the layout switch at the end of this method. It pins the window topmost and
            // builds the effect styles for MBLEDType 1 or 2; any other type builds no styles.
            Application.Current.Dispatcher.BeginInvoke((Action)(() => {
                                                                this.Topmost = true;
                                                                if (App.MBLEDType == 1)
                                                                {
                                                                    Effect_Style_Init();
                                                                }
                                                                else if (App.MBLEDType == 2)
                                                                {
                                                                    Effect_Style_MB800_Init();
                                                                }
                                                            }), System.Array.Empty<object>());
            // Both first-load flags are cleared here, before the queued style setup has run.
            windowfirstload = false;
            DataCenter.bWindowFirstIn = false;

            // The hard cast throws if Chk_Color_0 has a non-solid brush, while a null background
            // passes the cast and skips the copy. The swatch's R, G and B values are written into
            // the palette's text fields as decimal numbers.
            SolidColorBrush brush = (SolidColorBrush)Chk_Color_0.Background;
            if (brush != null)
            {
                Color color = brush.Color;
                ColorPalette.Text_ColorR.Text = color.R.ToString();
                ColorPalette.Text_ColorG.Text = color.G.ToString();
                ColorPalette.Text_ColorB.Text = color.B.ToString();
            }
            // MBLEDType 1 shows the MB700 grids with a speed slider of 1 to 3 (start 2) and a
            // brightness slider of 1 to 5 (start 3). Type 2 shows the MB800 grids with only a
            // brightness slider of the same range. Any other value changes neither grid.
            if (App.MBLEDType == 1)
            {
                grid_MB700.Visibility = Visibility.Visible;
                grid_MB800.Visibility = Visibility.Collapsed;
                Grid_MB700_Color_Region.Visibility = Visibility.Visible;
                Grid_MB800_Color_Region.Visibility = Visibility.Collapsed;
                Slider_LightSpeed.Set_FeedBack_CurValue(0);
                Slider_LightSpeed.LabelTitle.Text = TryFindResource("String_MLL_Light_Speed") as string;
                // Value is set after Minimum and Maximum, so WPF's range coercion works against
                // the new range and keeps the intended start value.
                Slider_LightSpeed._slider.Minimum = 1.0;
                Slider_LightSpeed._slider.Maximum = 3.0;
                Slider_LightSpeed._slider.Value = 2.0;
                
                Slider_Brightness.Set_FeedBack_CurValue(1);
                Slider_Brightness.LabelTitle.Text = TryFindResource("String_MLL_Brightness") as string;
                Slider_Brightness._slider.Minimum = 1.0;
                Slider_Brightness._slider.Maximum = 5.0;
                Slider_Brightness._slider.Value = 3.0;
            }
            else if (App.MBLEDType == 2)
            {
                grid_MB700.Visibility = Visibility.Collapsed;
                grid_MB800.Visibility = Visibility.Visible;
                Grid_MB700_Color_Region.Visibility = Visibility.Collapsed;
                Grid_MB800_Color_Region.Visibility = Visibility.Visible;
                
                Slider_MB800_Brightness.Set_FeedBack_CurValue(1);
                Slider_MB800_Brightness.LabelTitle.Text = TryFindResource("String_MLL_Brightness") as string;
                Slider_MB800_Brightness._slider.Minimum = 1.0;
                Slider_MB800_Brightness._slider.Maximum = 5.0;
                Slider_MB800_Brightness._slider.Value = 3.0;
            }
        }

        /// <summary>
        /// Builds the key MainDevice_ShowName for the part at CurrentPartIndex. When
        /// CheckProfile_noLoadProfile returns false for that key, it appends one default
        /// StyleSetting per style to DataCenter.CurrentList_StyleSetting. Any exception, such as an
        /// index out of range or a null list, is logged instead of reaching the caller.
        /// </summary>
        public void List_Profile_Init()
        {
            try
            {
                DataCenter.CurrentMainDeviceName = CLEDParser.List_PartItem[CurrentPartIndex].MainDevice + "_" + CLEDParser.List_PartItem[CurrentPartIndex].ShowName;
                strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName;

                // The profile helper and the device-setting list are created on demand, so a first
                // call works on an empty DataCenter.
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }

                if (DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(strCurrentPartMainDevice) == false)
                {
                    int iStyleIndex = 0;

                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }

                    // A device entry is added only when no current device setting exists. Its
                    // StyleSelectIndex is the position of OneColor in the part's style list, or -1
                    // from FindIndex when the part has no such style.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        DeviceSetting deviceSetting = new DeviceSetting
                        {
                            DeviceName = strCurrentPartMainDevice,
                            StyleSelectIndex = CLEDParser.List_PartItem[Mystic_Light.MainData.main_window.CurrentPartIndex].Style.FindIndex(x => x == SyncData.EnumStyle.OneColor),

                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(deviceSetting);
                    }

                    // iStyleIndex counts positions in the style list, so each StyleSetting's
                    // StyleIndex equals its style's index there. For example, styles [Steady,
                    // Rainbow] give StyleIndex 0 and 1.
                    iStyleIndex = 0;
                    // The styles come from DataCenter.CurrentPartItem, which this method doesn't
                    // set, rather than from List_PartItem[CurrentPartIndex] used above.
                    foreach (SyncData.EnumStyle styleItem in DataCenter.CurrentPartItem.Style)
                    {

                        // Every style starts with LEDEffect on. The switch then adds the colors
                        // and the speed, brightness, direction and cycle values this style uses,
                        // and leaves the rest unset.
                        StyleSetting styleSetting = new StyleSetting
                        {
                            StyleIndex = iStyleIndex,
                            Style = styleItem,
                            LEDEffect = true,
                        };
                        switch (styleItem)
                        {
                            case SyncData.EnumStyle.Steady:
                                {
                                    // Each case copies its template colors one by one into new
                                    // ColorSetting objects. Steady gets one red color and
                                    // brightness 5, with no speed.
                                    List<ColorSetting> ColorList1 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 } };
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList1.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList1[i].ColorR,
                                            ColorG = ColorList1[i].ColorG,
                                            ColorB = ColorList1[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Brightness = 5;   //Brightness
                                }
                                break;
                            case SyncData.EnumStyle.Breathing:
                                {
                                    // Breathing gets one red color, speed 2 and brightness 5.
                                    List<ColorSetting> ColorList2 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 } };
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList2.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList2[i].ColorR,
                                            ColorG = ColorList2[i].ColorG,
                                            ColorB = ColorList2[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Speed = 2;         //Speed
                                    styleSetting.Brightness = 5;    //Brightness
                                }
                                break;
                            case SyncData.EnumStyle.ColorWave:
                                {
                                    // ColorWave turns on RGBMode and gets four colors (red, green,
                                    // blue, white), speed 2, brightness 5, direction 4 and 30
                                    // cycles. RandomFlash and Rainbow below get exactly the same
                                    // set.
                                    styleSetting.RGBMode = true;
                                    List<ColorSetting> ColorList3 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0x00, ColorB = 0xFF }, new ColorSetting() { ColorR = 0xFF, ColorG = 0xFF, ColorB = 0xFF } }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList3.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList3[i].ColorR,
                                            ColorG = ColorList3[i].ColorG,
                                            ColorB = ColorList3[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Speed = 2;         //Speed
                                    styleSetting.Brightness = 5;    //Brightness
                                    styleSetting.Direction = 4;     //Direction
                                    styleSetting.CycleNumber = 30;
                                }
                                break;
                            case SyncData.EnumStyle.DoubleFlashing:
                                {
                                    // DoubleFlashing gets red and orange (255, 100, 0), speed 2
                                    // and brightness 5.
                                    List<ColorSetting> ColorList4 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 }, new ColorSetting() { ColorR = 0xFF, ColorG = 0x64, ColorB = 0x00 } }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList4.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList4[i].ColorR,
                                            ColorG = ColorList4[i].ColorG,
                                            ColorB = ColorList4[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Speed = 2;         //Speed
                                    styleSetting.Brightness = 5;    //Brightness
                                }
                                break;
                            case SyncData.EnumStyle.RandomColor:
                                {
                                    // RandomColor gets green, blue and red in that order,
                                    // brightness 5 and no speed.
                                    List<ColorSetting> ColorList5 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0x00, ColorB = 0xFF }, new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 }, }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList5.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList5[i].ColorR,
                                            ColorG = ColorList5[i].ColorG,
                                            ColorB = ColorList5[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Brightness = 5;    //Brightness
                                }
                                break;
                            case SyncData.EnumStyle.RandomFlash:
                                {
                                    styleSetting.RGBMode = true;
                                    List<ColorSetting> ColorList6 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0x00, ColorB = 0xFF }, new ColorSetting() { ColorR = 0xFF, ColorG = 0xFF, ColorB = 0xFF } }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList6.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList6[i].ColorR,
                                            ColorG = ColorList6[i].ColorG,
                                            ColorB = ColorList6[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Speed = 2;         //Speed
                                    styleSetting.Brightness = 5;    //Brightness
                                    styleSetting.Direction = 4;     //Direction
                                    styleSetting.CycleNumber = 30;
                                }
                                break;
                            case SyncData.EnumStyle.ThreeColorCrossFading:
                                {
                                    // ThreeColorCrossFading gets one red color, speed 2 and
                                    // brightness 5.
                                    List<ColorSetting> ColorList7 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 } }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList7.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting
                                        {
                                            ColorR = ColorList7[i].ColorR,
                                            ColorG = ColorList7[i].ColorG,
                                            ColorB = ColorList7[i].ColorB,
                                        };
                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Speed = 2;         //Speed
                                    styleSetting.Brightness = 5;    //Brightness
                                }
                                break;
                            case SyncData.EnumStyle.Blinking:
                                {
                                    // Blinking gets one red color, brightness 5 and 30 cycles, but
                                    // no speed.
                                    List<ColorSetting> ColorList8 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 } }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList8.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting()
                                        {
                                            ColorR = ColorList8[i].ColorR,
                                            ColorG = ColorList8[i].ColorG,
                                            ColorB = ColorList8[i].ColorB,
                                        };

                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Brightness = 5; //Brightness
                                    styleSetting.CycleNumber = 30;
                                }
                                break;
                            case SyncData.EnumStyle.Rainbow:
                                {
                                    styleSetting.RGBMode = true;

                                    List<ColorSetting> ColorList9 = new List<ColorSetting>() { new ColorSetting() { ColorR = 0xFF, ColorG = 0x00, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0xFF, ColorB = 0x00 }, new ColorSetting() { ColorR = 0x00, ColorG = 0x00, ColorB = 0xFF }, new ColorSetting() { ColorR = 0xFF, ColorG = 0xFF, ColorB = 0xFF } }; ;
                                    styleSetting.Color = new List<ColorSetting>();
                                    for (int i = 0; i < ColorList9.Count; i++)
                                    {
                                        ColorSetting selectColor = new ColorSetting()
                                        {
                                            ColorR = ColorList9[i].ColorR,
                                            ColorG = ColorList9[i].ColorG,
                                            ColorB = ColorList9[i].ColorB,
                                        };

                                        styleSetting.Color.Add(selectColor);
                                    }
                                    styleSetting.Speed = 2;         //Speed
                                    styleSetting.Brightness = 5;    //Brightness
                                    styleSetting.Direction = 4;     //Direction
                                    styleSetting.CycleNumber = 30;
                                }
                                break;
                            // Styles not listed above, OneColor among them, keep only StyleIndex,
                            // Style and LEDEffect.
                            default:
                                break;
                        }

                        // Unlisted styles are added too, so the list gets one entry per style.
                        // This throws into the catch below if CurrentList_StyleSetting is null,
                        // since this method never creates it.
                        DataCenter.CurrentList_StyleSetting.Add(styleSetting);

                        iStyleIndex++;
                    }
                }

            }
            catch (Exception e)
            {
                // Logs the file name of this stack frame and the method name, together with the
                // full exception text.
                Log.RecordLogWriter(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString(),true);
            }

        }

        /// <summary>
        /// Builds the device button row in a fixed order: M01, M02, each V0 group, the first S0
        /// item, then every item from the first T item on. Each adds a "MainDevice|start|count"
        /// entry and a style name to the parallel lists and bumps IconCount. It then pads the
        /// lists, creates and shows the controls, and restores the saved page. The lists are
        /// appended to here, not cleared.
        /// </summary>
        public void Initial()
        {
            // A fresh array of StackButtonArraySize empty slots; every later loop is bounded by
            // its length.
            StackButtonArray = new UserControl_SyncBTN[StackButtonArraySize];
            
            List<PellaTia.PartItem> ListTempPartItem = new List<PellaTia.PartItem>();

            ListTempPartItem = CLEDParser.List_PartItem.FindAll(x => x.ItemType == "M01");

            if (ListTempPartItem != null && ListTempPartItem.Count > 0)
            {
                // All M01 items share one button named after the first of them, starting at 0 with
                // the item count. For example, three items with MainDevice X give "X|0|3".
                StackButtonNameArray.Add(ListTempPartItem[0].MainDevice + "|0|" + ListTempPartItem.Count.ToString());
                StringStyleArray.Add("Style_Button_MB");
                IconCount++;
            }

            ListTempPartItem.Clear();

            ListTempPartItem = CLEDParser.List_PartItem.FindAll(x => x.ItemType == "M02");

            if (ListTempPartItem != null && ListTempPartItem.Count > 0)
            {
                StackButtonNameArray.Add(ListTempPartItem[0].MainDevice + "|0|" + ListTempPartItem.Count.ToString());
                StringStyleArray.Add("Style_Button_SPB");
                IconCount++;
            }

            ListTempPartItem.Clear();

            // Count_VGA starts as the number of items whose ItemType contains V anywhere.
            ListTempPartItem = CLEDParser.List_PartItem.FindAll(x => x.ItemType.IndexOf("V") > -1);
           
            int Count_VGA = ListTempPartItem.Count;

            ListTempPartItem.Clear();

            ListTempPartItem = CLEDParser.List_PartItem.FindAll(x => x.ItemType.IndexOf("V0") > -1);

            string sTemp;

            if (ListTempPartItem != null && ListTempPartItem.Count > 0)
            {
                // Each V0 item becomes one button spanning up to the next V0 item's Index, and the
                // last spans to Count_VGA. Example: five V items with V0 items at Index 2 and 4
                // give Count_VGA = 5 + 2 - 1 = 6. That yields "A|2|2" (4 - 2) and "B|4|3" (6 - 4 +
                // 1), covering Index 2 to 6.
                Count_VGA = Count_VGA + ListTempPartItem[0].Index - 1;

                sTemp = "";

                bool b1002VGA = false;
                bool b10DEVGA = false;

                for (int i = 0; i < ListTempPartItem.Count; i++)
                {
                    if (i == ListTempPartItem.Count - 1)
                    {
                        sTemp = ListTempPartItem[i].MainDevice + "|" + ListTempPartItem[i].Index + "|" + ((Count_VGA - ListTempPartItem[i].Index) + 1).ToString();
                    }
                    else
                    {
                        sTemp = ListTempPartItem[i].MainDevice + "|" + ListTempPartItem[i].Index + "|" + (ListTempPartItem[i + 1].Index - ListTempPartItem[i].Index).ToString();
                    }

                    if (ListTempPartItem[i].MainDevice.IndexOf("1002") == 0)
                    {
                        if (b1002VGA == false)
                        {
                            b1002VGA = true;
                        }
                    }
                    else if (ListTempPartItem[i].MainDevice.IndexOf("10DE") == 0)
                    {
                        if (b10DEVGA == false)
                        {
                            b10DEVGA = true;
                        }
                    }

                    StackButtonNameArray.Add(sTemp);
                    StringStyleArray.Add("Style_Button_VGA");
                    IconCount++;
                }
            }

            // Only the first S0 item gets a button, with a count of 1. Unlike the groups above,
            // its start is its position in List_PartItem rather than its Index.
            int S = CLEDParser.List_PartItem.FindIndex(x => x.ItemType.IndexOf("S0") > -1);
            if (S > -1)
            {
                StackButtonNameArray.Add(CLEDParser.List_PartItem[S].MainDevice + "|" + S.ToString() + "|1");
                StringStyleArray.Add("Style_Button_SLI");
                IconCount++;
            }

            // From the first item whose ItemType contains T, every later item in the list is
            // checked. Each item that has a style gets a one-item button at its list position.
            int T = CLEDParser.List_PartItem.FindIndex(x => x.ItemType.IndexOf("T") > -1);
            if (T > -1)
            {
                string style = "";
                for (int i = T; i < CLEDParser.List_PartItem.Count; i++)
                {
                    switch (CLEDParser.List_PartItem[i].ItemType)
                    {
                        case "T01":
                            style = "Style_Button_DRAM";
                            break;
                        case "T03":
                            style = "Style_Button_SSD";
                            break;
                        case "T06":
                            style = "Style_Button_KeyBoard";
                            break;
                        case "T07":
                            style = "Style_Button_Mouse";
                            break;
                        case "T08":
                            style = "Style_Button_Earphone";
                            break;
                        case "T09":
                            style = "Style_Button_Fan";
                            break;
                        case "T0A":
                            style = "Style_Button_Mousemat";
                            break;
                        case "T0B":
                            style = "Style_Button_EarphoneStand";
                            break;
                        // T0C and T0E share the monitor style.
                        case "T0C":
                        case "T0E":
                            style = "Style_Button_Monitor";
                            break;
                        case "T0D":
                            style = "Style_Button_HUB";
                            break;
                        case "T0F":
                            style = "Style_Button_USBDevice";
                            break;
                        default:
                            break;
                    }
                    if (style != "")
                    {
                        StackButtonNameArray.Add(CLEDParser.List_PartItem[i].MainDevice + "|" + i.ToString() + "|1");
                        StringStyleArray.Add(style);
                        IconCount++;
                    }
                }
            }

            // Pads both lists with empty strings up to the array length, so index i is valid in
            // every loop below. When there are more entries than slots, nothing is padded and
            // IconCount is clamped to the slot count, so the extra entries get no control.
            for (int i = StackButtonNameArray.Count; i < StackButtonArray.Length; i++)
            {
                StackButtonNameArray.Add("");
                StringStyleArray.Add("");
            }

            if (IconCount > StackButtonArray.Length)
            {
                IconCount = StackButtonArray.Length;
            }
            
            // IconCount - 1 is the last slot whose name is kept. ChangeZone then shows the created
            // controls and hides their sync checkboxes when there is exactly one icon.
            InitialFunctionStackBtnArray(IconCount - 1);
            ChangeZone(IconCount, StackButtonArray);

            int UIPage = 0;
            // The saved page is matched by substring against each button's Tag. A value containing
            // ALL turns on all-sync only when there is more than one icon; otherwise it goes
            // through the same Tag search. When no Tag matches, UIPage stays 0 and the first
            // button is clicked.
            string mainDevice = CRegistry.GetKeyValue("LED", "CurrentPartPage");
            if (!String.IsNullOrEmpty(mainDevice))
            {
                if (mainDevice.IndexOf("ALL") > -1)
                {
                    if(IconCount > 1) 
                    {
                        AllSync.IsChecked = true;
                        bAllSyncSwitchChecked = true;
                    }
                    else
                    {
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] != null)
                            {
                                if (StackButtonArray[i].stack_button.Tag.ToString().IndexOf(mainDevice) > -1)
                                {
                                    UIPage = i;
                                    break;
                                }
                            }
                        }

                        if (StackButtonArray[UIPage] != null)
                        {
                            // The click handler is called directly, with null event arguments, to
                            // open that page as if the user had pressed the button.
                            stack_button_Click(StackButtonArray[UIPage].stack_button, null);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            if (StackButtonArray[i].stack_button.Tag.ToString().IndexOf(mainDevice) > -1)
                            {
                                UIPage = i;
                                break;
                            }
                        }
                    }

                    if (StackButtonArray[UIPage] != null)
                    {
                        stack_button_Click(StackButtonArray[UIPage].stack_button, null);
                    }
                }
            }
            else
            {
                // With nothing saved, the first button's page opens.
                if (StackButtonArray[0] != null)
                {
                    stack_button_Click(StackButtonArray[0].stack_button, null);
                }
            }

            // Palette edits start on the first color block and are reported to
            // ColorChangeCallBack. Each call to Initial adds one more subscription with +=.
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;

            // Set only after every step above has completed without throwing.
            bInited = true;

        }

        /// <summary>
        /// Creates a UserControl_SyncBTN, 144 wide, for every slot with a non-empty name and wires
        /// its click to stack_button_Click. Names in slots after index are then cleared; with index
        /// = IconCount - 1 those are the padding slots. The name list must hold at least
        /// StackButtonArray.Length entries, which Initial's padding ensures.
        /// </summary>
        public void InitialFunctionStackBtnArray(int index)
        {
            string sTemp = "";

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonNameArray[i] != "")
                {
                    // The control's Name is the style plus the start field. For example, "X|2|3"
                    // gives sTemp "2|3", and for a VGA entry the Name Style_Button_VGA2.
                    sTemp = StackButtonNameArray[i].Substring(StackButtonNameArray[i].IndexOf("|") + 1);

                    StackButtonArray[i] = new UserControl_SyncBTN(StringStyleArray[i], StackButtonNameArray[i]);
                    StackButtonArray[i].Width = 144;
                    StackButtonArray[i].stack_button.Click += stack_button_Click;
                    StackButtonArray[i].Name = StringStyleArray[i] + sTemp.Substring(0, sTemp.IndexOf("|"));
                }

                if (i > index)
                {
                    if (i >= StackButtonNameArray.Count)
                    {
                        StackButtonNameArray.Add("");
                    }
                    else
                    {
                        StackButtonNameArray[i] = "";
                    }
                }
            }
        }
        ////For (+) and (-)
        public void ModifyButtonArray(int EditType, string btnName, string btnStyle)
        {
            string sTemp;

            // EditType 0 fills the first empty slot and builds its control as
            // InitialFunctionStackBtnArray does; it does nothing when every slot is taken.
            // EditType 1 removes the exactly matching entry and shifts later ones left, keeping
            // all three arrays aligned and the same length. Other values do nothing, and SYNCZone
            // isn't redrawn here.
            switch (EditType)
            {
                case 0:
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        // An empty name marks a free slot, and the break stops after the first one
                        // filled.
                        if (StackButtonNameArray[i] == "")
                        {
                            StackButtonNameArray[i] = btnName;
                            StringStyleArray[i] = btnStyle;

                            sTemp = StackButtonNameArray[i].Substring(StackButtonNameArray[i].IndexOf("|") + 1);

                            StackButtonArray[i] = new UserControl_SyncBTN(StringStyleArray[i], StackButtonNameArray[i]);
                            StackButtonArray[i].Width = 144;
                            StackButtonArray[i].stack_button.Click += stack_button_Click;
                            StackButtonArray[i].Name = StringStyleArray[i] + sTemp.Substring(0, sTemp.IndexOf("|"));

                            break;
                        }
                    }
                    break;
                case 1:
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonNameArray[i] == btnName)
                        {
                            // Each later entry moves down one slot. The moved control's ModifyTag
                            // is called, and its name string is rebuilt from the control's own
                            // sMainDevice, iStartIndex and iCount so name and control stay in
                            // step.
                            for (int j = i; j < StackButtonArray.Length; j++)
                            {
                                if (j < StackButtonArray.Length - 1)
                                {
                                    if (StackButtonNameArray[j + 1] != "")
                                    {
                                        StackButtonNameArray[j] = StackButtonNameArray[j + 1];
                                        StringStyleArray[j] = StringStyleArray[j + 1];

                                        StackButtonArray[j] = StackButtonArray[j + 1];
                                        StackButtonArray[j].ModifyTag();

                                        StackButtonNameArray[j] = StackButtonArray[j].sMainDevice + "|" + StackButtonArray[j].iStartIndex.ToString() + "|" + StackButtonArray[j].iCount.ToString();
                                    }
                                    else if (StackButtonNameArray[j + 1] == "")
                                    {
                                        // The first empty slot ends the shift. Trace with A, B, C
                                        // in slots 0 to 2 and A removed: slot 0 takes B and slot 1
                                        // takes C. At j = 2 those slots are cleared, the second
                                        // reference to C is dropped and null appended, giving B,
                                        // C, null. Removing the last filled entry drops its own
                                        // control here directly.
                                        StackButtonNameArray[j] = "";
                                        StringStyleArray[j] = "";

                                        List<UserControl_SyncBTN> list = new List<UserControl_SyncBTN>(StackButtonArray);
                                        list.RemoveAt(j);
                                        list.Add(null);
                                        StackButtonArray = list.ToArray();

                                        return;
                                    }

                                }
                                else if (j == StackButtonArray.Length - 1)
                                {
                                    // When the shift reaches the final slot, that slot is cleared
                                    // and its control dropped the same way, keeping the array
                                    // length.
                                    StackButtonNameArray[j] = "";
                                    StringStyleArray[j] = "";

                                    List<UserControl_SyncBTN> list = new List<UserControl_SyncBTN>(StackButtonArray);
                                    list.RemoveAt(j);
                                    list.Add(null);
                                    StackButtonArray = list.ToArray();
                                }
                            }

                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds SYNCZone from scratch, adding each non-null control with a non-empty
        /// ButtonStyle in array order at a fixed 144 by 141 size, bottom-aligned. The loops run to
        /// StackButtonArray.Length but index NewButtonArray, so that array must be at least as
        /// long.
        /// </summary>
        public void ChangeZone(int iShow, UserControl_SyncBTN[] NewButtonArray)
        {
            SYNCZone.Children.Clear();

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (NewButtonArray[i] != null)
                {
                    if (NewButtonArray[i].ButtonStyle != "")
                    {
                        NewButtonArray[i].Height = 141;
                        NewButtonArray[i].Width = 144;
                        NewButtonArray[i].VerticalAlignment = VerticalAlignment.Bottom;
                        SYNCZone.Children.Add(NewButtonArray[i]);
                    }
                }
            }

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (NewButtonArray[i] != null)
                {
                    if (NewButtonArray[i].ButtonStyle != "")
                    {
                        // With iShow equal to 1 the sync checkboxes are hidden; with any other
                        // count they are shown.
                        NewButtonArray[i].SyncCheck.Visibility = iShow == 1 ? Visibility.Hidden : Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Records the pressed toggle as CurrentTbtn and passes it to SetSyncState, with IsStackBtn
        /// true only while that call runs. Initial also calls this handler directly with null event
        /// arguments, which it never reads.
        /// </summary>
        private void stack_button_Click(object sender, RoutedEventArgs e)
        {
            IsStackBtn = true;
            // The as cast gives null for a sender that isn't a ToggleButton, and the Tag read
            // below would then throw.
            ToggleButton stack_button = sender as ToggleButton;
            
            CurrentTbtn = stack_button;
            string currentTag = stack_button.Tag.ToString();

            string[] _tempTagParts = currentTag.Split('|');

            SetSyncState(stack_button);
            
            IsStackBtn = false;
        }
    }
}
