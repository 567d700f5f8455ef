/*
 * Responds to a style radio button being checked. When App.MBLEDType is 1, it reads a style number
 * from the button's Tag and shows or hides the colour, speed and brightness panels for that style.
 * It records the style index in both viewModel.StyleSelectIndex and CurrentStyleIndex, then loads
 * the style's speed, brightness and colour, either from a comma-separated registry value under
 * "LED" or from fields on DataCenter. Each loaded value is written to DataCenter, to CurrentSpeed
 * or CurrentBrightness, and to the slider controls in one chained assignment, so all three hold
 * the same number. If AllSync is unchecked and the selected device index is in range, it then
 * enables or disables the colour palette from the CLEDParser filters for that part and runs the
 * CheckSupport methods.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Threading;
using PellaTia;
namespace Mystic_Light
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window{
		/// <summary>
		/// Handles the Checked event shared by the style radio buttons; the button's Tag holds the
		/// numeric style value that picks the switch case below.
		/// </summary>
		private void RadioButton_Style_Checked(object sender, RoutedEventArgs e){
			// All of the handler's work sits inside this test, so for any other MBLEDType value
			// checking a style button does nothing here.
			if (App.MBLEDType == 1)
			{
				// R and G hold the parsed speed and brightness integers from registry strings, not
				// colour channels; _R, _G and _B hold the parsed colour bytes. All start at 0,
				// which is also the value a failed TryParse leaves.
				int R = 0, G = 0;
				byte _R = 0, _G = 0, _B = 0;
				string strMem;
				byte tBy;
				// If the Tag text is not a number from 0 to 255, TryParse leaves tBy at 0, so the
				// button is handled as the enum member whose value is 0.
				byte.TryParse(((RadioButton)sender).Tag.ToString(), out tBy);
				// The cast has no range check; a number that matches no case below skips the
				// switch but still reaches the per-device block at the end.
				RdBtnStyleType status = (RdBtnStyleType)tBy;
				switch (status)
				{
					// Off hides every colour, speed, brightness and CPU-temperature panel and sets
					// the current colour to black (0, 0, 0).
					case RdBtnStyleType.Style_Off:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Hidden;
						Grid_Brightness.Visibility = Visibility.Hidden;    
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						DataCenter.CurrentColorR = 0;
						DataCenter.CurrentColorG = 0;
						DataCenter.CurrentColorB = 0;
						// The chained assignment stores style index 0 in CurrentStyleIndex first
						// and then copies it into the view model, so the two always agree.
						viewModel.StyleSelectIndex = CurrentStyleIndex = 0;
						break;
					// Rainbow shows only the speed and brightness sliders and takes its values
					// from the registry string, or uses defaults when that string is empty.
					case RdBtnStyleType.Style_Rainbow:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 1;
                        // The stored string is comma-separated: field 1 is speed and field 2 is
                        // brightness, and field 0 is not read here. For example, "x,4,5" gives
                        // speed 4 and brightness 5.
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Rainbow");
                        // Only an empty string selects the defaults; any other string is split and
                        // read by position.
                        if (strMem != string.Empty)
                        {
                            string[] arr = strMem.Split(',');
                            // A field that is not an integer leaves R (or G below) at 0, so that
                            // field becomes a speed or brightness of 0.
                            int.TryParse(arr[1], out R);
                            int.TryParse(arr[2], out G);
                            // The assignment runs right to left: CurrentSpeed is set first, then
                            // the DataCenter field, then the slider, so all three get the same
                            // value.
                            Slider_LightSpeed._slider.Value = (DataCenter.Rainbow_Light_Speed_value = (CurrentSpeed = R));
                            Slider_Brightness._slider.Value = (DataCenter.Rainbow_Brightness_value = (CurrentBrightness = G));
                        }
                        else
                        {
                            // Defaults when nothing is stored: speed 2 and brightness 3.
                            Slider_LightSpeed._slider.Value = (DataCenter.Rainbow_Light_Speed_value = (CurrentSpeed = 2));
                            Slider_Brightness._slider.Value = (DataCenter.Rainbow_Brightness_value = (CurrentBrightness = 3));
                        }
						break;
					// Flame shows the two-colour picker grid instead of the single-colour and
					// rainbow pickers. It reads no registry value and takes its colours from the
					// two swatch buttons.
					case RdBtnStyleType.Style_Flame:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Hidden;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Visible;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 2;
						// The explicit cast gives null when no background is set, which the check
						// below handles. A background that is not a SolidColorBrush would throw
						// here instead.
						SolidColorBrush scb_0 = (SolidColorBrush)Chk_Color_1.Background;
						if (scb_0 != null)
						{
							Color color_0 = scb_0.Color;
							// Row 0 of Array_MultiColorValue receives the first swatch as [R, G,
							// B] bytes; row 1 below receives the second swatch in the same order.
							Array_MultiColorValue[0][0] = color_0.R;
							Array_MultiColorValue[0][1] = color_0.G;
							Array_MultiColorValue[0][2] = color_0.B;
						}
						SolidColorBrush scb_1 = (SolidColorBrush)Chk_Color_2.Background;
						if (scb_1 != null)
						{
							Color color_1 = scb_1.Color;
							Array_MultiColorValue[1][0] = color_1.R;
							Array_MultiColorValue[1][1] = color_1.G;
							Array_MultiColorValue[1][2] = color_1.B;
						}   

                        // Speed and brightness come straight from the DataCenter Flame fields and
                        // are mirrored into the sliders and the Current values without being
                        // re-stored.
                        Slider_LightSpeed._slider.Value = DataCenter.Flame_Light_Speed_value;
                        Slider_Brightness._slider.Value = DataCenter.Flame_Brightness_value;
                        CurrentSpeed = DataCenter.Flame_Light_Speed_value;
                        CurrentBrightness = DataCenter.Flame_Brightness_value;
						break;
					// Meteor shows the single-colour and rainbow check-mode pickers; its colour
					// comes from the DataCenter Meteror_R/G/B fields, not from the registry.
					case RdBtnStyleType.Style_Meteor:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Hidden;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Visible;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 3;
						// The swatch alpha is 0xff when Grid_UC_ColorPalette3 is enabled and 60
						// otherwise, which shows a faded colour. For example, with the palette
						// disabled, red (255, 0, 0) becomes ARGB (60, 255, 0, 0).
						Chk_Color_3.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Meteror_R, DataCenter.Meteror_G,DataCenter.Meteror_B));
						// The current colour is set to the Meteor colour so that it matches the
						// swatch just painted.
						DataCenter.CurrentColorR = DataCenter.Meteror_R;
						DataCenter.CurrentColorG = DataCenter.Meteror_G;
						DataCenter.CurrentColorB = DataCenter.Meteror_B;
						Slider_LightSpeed._slider.Value = DataCenter.Meteor_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Meteor_Brightness_value;
						CurrentSpeed = DataCenter.Meteor_Light_Speed_value;
						CurrentBrightness = DataCenter.Meteor_Brightness_value;
						break;
					// Stack shows the single-colour picker with speed and brightness, and restores
					// all of them from its registry string.
					case RdBtnStyleType.Style_Stack:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 4;
                        // Layout: field 1 speed, field 2 brightness, fields 3 to 5 red, green,
                        // blue. For example, "s,3,4,0,128,255" gives speed 3, brightness 4 and
                        // colour (0, 128, 255).
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Stack");
                        if (strMem != string.Empty)
                        {
                            string[] arr = strMem.Split(',');
                            int.TryParse(arr[1], out R);
                            int.TryParse(arr[2], out G);
                            Slider_LightSpeed._slider.Value = (DataCenter.Stack_Light_Speed_value = (CurrentSpeed = R));
                            Slider_Brightness._slider.Value = (DataCenter.Stack_Brightness_value = (CurrentBrightness = G));

                            // byte.TryParse turns a non-numeric field, or one outside 0 to 255,
                            // into 0 for that channel.
                            byte.TryParse(arr[3], out _R);
                            byte.TryParse(arr[4], out _G);
                            byte.TryParse(arr[5], out _B);
                            // Each chained assignment stores the channel in the Stack field and
                            // the current-colour field together.
                            DataCenter.CurrentColorR = DataCenter.Stack_R = _R;
                            DataCenter.CurrentColorG = DataCenter.Stack_G = _G;
                            DataCenter.CurrentColorB = DataCenter.Stack_B = _B;
                            // Chk_Color_0 is the single-colour swatch used by Stack, Breathing,
                            // Steady and Energy; its alpha follows the palette's enabled state, as
                            // in the Meteor case.
                            Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Stack_R, DataCenter.Stack_G, DataCenter.Stack_B));
                        }
                        else
                        {
                            Slider_LightSpeed._slider.Value = (DataCenter.Stack_Light_Speed_value = (CurrentSpeed = 2));
                            Slider_Brightness._slider.Value = (DataCenter.Stack_Brightness_value = (CurrentBrightness = 3));
                            // With nothing stored, the colour defaults to red (255, 0, 0), and
                            // speed and brightness default to 2 and 3 as in the other styles.
                            DataCenter.CurrentColorR = DataCenter.Stack_R = 255;
                            DataCenter.CurrentColorG = DataCenter.Stack_G = 0;
                            DataCenter.CurrentColorB = DataCenter.Stack_B = 0;
                            Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Stack_R, DataCenter.Stack_G, DataCenter.Stack_B));
                        }
                        
						break;
					// Breathing uses the same panel layout and registry field layout as Stack,
					// with its own registry value and DataCenter fields.
					case RdBtnStyleType.Style_Breathing:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 5;
                        // Fields: 1 speed, 2 brightness, 3 to 5 red, green, blue.
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Breathing");
                        if (strMem != string.Empty)
                        {
                            string[] arr = strMem.Split(',');
                            int.TryParse(arr[1], out R);
                            int.TryParse(arr[2], out G);
                            Slider_LightSpeed._slider.Value = (DataCenter.Breathing_Light_Speed_value = (CurrentSpeed = R));
                            Slider_Brightness._slider.Value = (DataCenter.Breathing_Brightness_value = (CurrentBrightness = G));

                            byte.TryParse(arr[3], out _R);
                            byte.TryParse(arr[4], out _G);
                            byte.TryParse(arr[5], out _B);
                            DataCenter.CurrentColorR = DataCenter.Breathing_R = _R;
                            DataCenter.CurrentColorG = DataCenter.Breathing_G = _G;
                            DataCenter.CurrentColorB = DataCenter.Breathing_B = _B;
                            Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Breathing_R, DataCenter.Breathing_G, DataCenter.Breathing_B));
                        }
                        else
                        {
                            // Defaults when the stored string is empty: speed 2, brightness 3,
                            // colour red.
                            Slider_LightSpeed._slider.Value = (DataCenter.Breathing_Light_Speed_value = (CurrentSpeed = 2));
                            Slider_Brightness._slider.Value = (DataCenter.Breathing_Brightness_value = (CurrentBrightness = 3));
                            DataCenter.CurrentColorR = DataCenter.Breathing_R = 255;
                            DataCenter.CurrentColorG = DataCenter.Breathing_G = 0;
                            DataCenter.CurrentColorB = DataCenter.Breathing_B = 0;
                            Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Breathing_R, DataCenter.Breathing_G, DataCenter.Breathing_B));
                        }
                        
						break;
					// Flashing shows the rainbow check-mode picker in place of the single-colour
					// picker and paints its colour into Chk_Color_3.
					case RdBtnStyleType.Style_Flashing:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Hidden;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Visible;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 6;
                        // This string has one extra field: field 3 is a mode flag, so the colour
                        // sits in fields 4 to 6 rather than 3 to 5.
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Flashing");
                        if (strMem != string.Empty)
                        {
                            string[] arr = strMem.Split(',');
                            int.TryParse(arr[1], out R);
                            int.TryParse(arr[2], out G);
                            Slider_LightSpeed._slider.Value = (DataCenter.Flashing_Light_Speed_value = (CurrentSpeed = R));
                            Slider_Brightness._slider.Value = (DataCenter.Flashing_Brightness_value = (CurrentBrightness = G));

                            // Colour channels are read from fields 4, 5 and 6; field 3 is checked
                            // separately below.
                            byte.TryParse(arr[4], out _R);
                            byte.TryParse(arr[5], out _G);
                            byte.TryParse(arr[6], out _B);
                            DataCenter.CurrentColorR = DataCenter.Flashing_R = _R;
                            DataCenter.CurrentColorG = DataCenter.Flashing_G = _G;
                            DataCenter.CurrentColorB = DataCenter.Flashing_B = _B;
                            // Flag "F" checks the single-colour ball button. Any other value,
                            // including a lowercase "f", checks the rainbow ball button. The
                            // swatch gets the stored colour in both cases.
                            if (arr[3] == "F")
                            {
                                Chk_Color_3.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, _R, _G, _B));
                                // Setting IsChecked to true raises that radio button's Checked
                                // event if it was not already checked.
                                RadioButton_Color_Ball_Select.IsChecked = true;
                            }
                            else
                            {
                                Chk_Color_3.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, _R, _G, _B));
                                RadioButton_RainbowColor_Ball_Select.IsChecked = true;
                            }
                        }
                        else
                        {
                            // When the stored string is empty, speed, brightness and colour get
                            // the defaults, but neither ball radio button is changed, so whichever
                            // one was checked stays checked.
                            Slider_LightSpeed._slider.Value = (DataCenter.Flashing_Light_Speed_value = (CurrentSpeed = 2));
                            Slider_Brightness._slider.Value = (DataCenter.Flashing_Brightness_value = (CurrentBrightness = 3));
                            DataCenter.CurrentColorR = DataCenter.Flashing_R = 255;
                            DataCenter.CurrentColorG = DataCenter.Flashing_G = 0;
                            DataCenter.CurrentColorB = DataCenter.Flashing_B = 0;
                            Chk_Color_3.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Flashing_R, DataCenter.Flashing_G, DataCenter.Flashing_B));
                        }
						break;
					// Steady hides the speed slider, so its registry string carries no speed.
					case RdBtnStyleType.Style_Steady:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Hidden;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 7;
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Steady");
                        if (strMem != string.Empty)
                        {
                            // Layout: field 1 brightness, fields 2 to 4 red, green, blue. For
                            // example, "s,5,0,255,0" gives brightness 5 and colour (0, 255, 0).
                            string[] arr = strMem.Split(',');
                            // G is used here as the brightness value, since there is no speed
                            // field to read.
                            int.TryParse(arr[1], out G);  
                            Slider_Brightness._slider.Value = (DataCenter.Steady_Brightness_value = (CurrentBrightness = G));

                            byte.TryParse(arr[2], out _R);
                            byte.TryParse(arr[3], out _G);
                            byte.TryParse(arr[4], out _B);
                            DataCenter.CurrentColorR = DataCenter.Steady_R = _R;
                            DataCenter.CurrentColorG = DataCenter.Steady_G = _G;
                            DataCenter.CurrentColorB = DataCenter.Steady_B = _B;
                            Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Steady_R, DataCenter.Steady_G, DataCenter.Steady_B));
                        }
                        else
                        {
                            // Defaults when nothing is stored: brightness 3 and colour red; speed
                            // is not touched.
                            Slider_Brightness._slider.Value = (DataCenter.Steady_Brightness_value = (CurrentBrightness = 3));
                            DataCenter.CurrentColorR = DataCenter.Steady_R = 255;
                            DataCenter.CurrentColorG = DataCenter.Steady_G = 0;
                            DataCenter.CurrentColorB = DataCenter.Steady_B = 0;
                            Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Steady_R, DataCenter.Steady_G, DataCenter.Steady_B));
                        }          
						break;
                    // CPU temperature hides every other panel, shows only the multi-colour bar,
                    // and loads three colours from the registry.
                    case RdBtnStyleType.Style_CPU_Temperature: 
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_ColorMode_0_Select.Visibility = Visibility.Hidden;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Hidden;
						Grid_Brightness.Visibility = Visibility.Hidden;  
						canCPUTemp_MultiColors.Visibility = Visibility.Visible;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 9;
						// Everything in this case runs inside a try whose catch is empty. A parse
						// exception ends the case with whatever fills were set before it.
						try
						{
							string arr;
                            // The value is expected to hold nine comma-separated numbers, read as
                            // three red, green, blue triples in fields 0-2, 3-5 and 6-8.
                            arr = CRegistry.GetKeyValue("LED", "MultiColorsMB_CPUTemp");
                            if (arr != "")
                            {
                                string[] Arraydata = arr.Split(',');
                                // Each brush runs horizontally from relative point (0,0) to (1,0).
                                // The four rectangles together form one bar: transparent to colour
                                // 0, colour 0 to 1, colour 1 to 2, then colour 2 to transparent.
                                LinearGradientBrush linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
                                // Convert.ToByte throws for text that is not a number or is above
                                // 255, and also when fewer than nine fields exist; any of these
                                // lands in the empty catch below.
                                linearBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(Arraydata[0]), Convert.ToByte(Arraydata[1]), Convert.ToByte(Arraydata[2])), 1));
                                CPUTempMultiColor0.Fill = linearBrush;
                                linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                // Each middle segment starts with the colour that ended the
                                // previous segment, so adjacent rectangles meet without a visible
                                // step.
                                linearBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(Arraydata[0]), Convert.ToByte(Arraydata[1]), Convert.ToByte(Arraydata[2])), 0));
                                linearBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(Arraydata[3]), Convert.ToByte(Arraydata[4]), Convert.ToByte(Arraydata[5])), 1));
                                CPUTempMultiColor1.Fill = linearBrush;
                                linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(Arraydata[3]), Convert.ToByte(Arraydata[4]), Convert.ToByte(Arraydata[5])), 0));
                                linearBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(Arraydata[6]), Convert.ToByte(Arraydata[7]), Convert.ToByte(Arraydata[8])), 1));
                                CPUTempMultiColor2.Fill = linearBrush;
                                linearBrush = new LinearGradientBrush(); 
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(Arraydata[6]), Convert.ToByte(Arraydata[7]), Convert.ToByte(Arraydata[8])), 0));
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 1));
                                CPUTempMultiColor3.Fill = linearBrush;

                                // The byte triples are stored only after all four fills succeed.
                                // If parsing fails earlier, Array_CPUTempMultiColorValue keeps its
                                // previous contents.
                                Array_CPUTempMultiColorValue[0] = new byte[] { Convert.ToByte(Arraydata[0]), Convert.ToByte(Arraydata[1]), Convert.ToByte(Arraydata[2]) };
                                Array_CPUTempMultiColorValue[1] = new byte[] { Convert.ToByte(Arraydata[3]), Convert.ToByte(Arraydata[4]), Convert.ToByte(Arraydata[5]) };
                                Array_CPUTempMultiColorValue[2] = new byte[] { Convert.ToByte(Arraydata[6]), Convert.ToByte(Arraydata[7]), Convert.ToByte(Arraydata[8]) };
                            }
                            else
                            {
                                // With no stored value, the bar uses Colors.Green, Colors.Blue and
                                // Colors.Red in that order.
                                LinearGradientBrush linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Green, 1));
                                CPUTempMultiColor0.Fill = linearBrush;
                                linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Green, 0));
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Blue, 1));
                                CPUTempMultiColor1.Fill = linearBrush;
                                linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Blue, 0));
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Red, 1));
                                CPUTempMultiColor2.Fill = linearBrush;
                                linearBrush = new LinearGradientBrush();
                                linearBrush.StartPoint = new System.Windows.Point(0, 0);
                                linearBrush.EndPoint = new System.Windows.Point(1, 0);
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Red, 0));
                                linearBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 1));
                                CPUTempMultiColor3.Fill = linearBrush;

                                // The stored defaults are (0, 255, 0), (0, 0, 255) and (255, 0, 0)
                                // for the three stops, in the same order as the fills.
                                Array_CPUTempMultiColorValue[0] = new byte[] { 0, 255, 0 };
                                Array_CPUTempMultiColorValue[1] = new byte[] { 0, 0, 255 };
                                Array_CPUTempMultiColorValue[2] = new byte[] { 255, 0, 0 };
                            }
						}catch{}                   
						break;
					// Color Ring, and similarly Planetary, Double Meteor, Clock, Color Shift,
					// Visor and Rainbow Double Flashing, show only speed and brightness and take
					// both from DataCenter fields without reading the registry.
					case RdBtnStyleType.Style_Color_Ring:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						// Style index 13 is the position used later to look up StyleID for this
						// part.
						viewModel.StyleSelectIndex = CurrentStyleIndex = 13;

						Slider_LightSpeed._slider.Value = DataCenter.Color_Ring_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Color_Ring_Brightness_value;
						CurrentSpeed = DataCenter.Color_Ring_Light_Speed_value;
						CurrentBrightness = DataCenter.Color_Ring_Brightness_value;
						break;
					// Planetary has the same layout as Color Ring, with index 14 and its own
					// DataCenter fields.
					case RdBtnStyleType.Style_Planetary:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 14;

						Slider_LightSpeed._slider.Value = DataCenter.Planetary_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Planetary_Brightness_value;
						CurrentSpeed = DataCenter.Planetary_Light_Speed_value;
						CurrentBrightness = DataCenter.Planetary_Brightness_value;
						break;
					// Double Meteor: index 15, with speed and brightness from its DataCenter
					// fields.
					case RdBtnStyleType.Style_Double_Meteor:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 15;

						Slider_LightSpeed._slider.Value = DataCenter.Double_Meteor_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Double_Meteor_Brightness_value;
						CurrentSpeed = DataCenter.Double_Meteor_Light_Speed_value;
						CurrentBrightness = DataCenter.Double_Meteor_Brightness_value;
						break;
					// Energy shows the single-colour picker like Stack, but reads colour, speed
					// and brightness from DataCenter instead of the registry.
					case RdBtnStyleType.Style_Energy:
						Tbk_Color_Setting_Title.Visibility = Visibility.Visible;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_0_Select.Visibility = Visibility.Visible;
						Grid_ColorMode_2_Color_Select.Visibility = Visibility.Hidden;
						Grid_Rainbow_Select_checkmode.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 16;
						// The swatch alpha follows the palette's enabled state (0xff or 60), as in
						// the other colour styles.
						Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? (byte)0xff : (byte)60, DataCenter.Energy_R, DataCenter.Energy_G,DataCenter.Energy_B));
						DataCenter.CurrentColorR = DataCenter.Energy_R;
						DataCenter.CurrentColorG = DataCenter.Energy_G;
						DataCenter.CurrentColorB = DataCenter.Energy_B;
						Slider_LightSpeed._slider.Value = DataCenter.Energy_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Energy_Brightness_value;
						CurrentSpeed = DataCenter.Energy_Light_Speed_value;
						CurrentBrightness = DataCenter.Energy_Brightness_value;
						break;                  
					// Clock: index 17, with speed and brightness from DataCenter.
					case RdBtnStyleType.Style_Clock:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 17;

						Slider_LightSpeed._slider.Value = DataCenter.Clock_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Clock_Brightness_value;
						CurrentSpeed = DataCenter.Clock_Light_Speed_value;
						CurrentBrightness = DataCenter.Clock_Brightness_value;
						break;
					// Color Pulse restores speed and brightness from its registry string, using
					// the same fields 1 and 2 layout as Rainbow.
					case RdBtnStyleType.Style_Color_Pulse:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
                        viewModel.StyleSelectIndex = CurrentStyleIndex = 18;
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Color_Pulse");
                        if (strMem != string.Empty)
                        {
                            string[] arr = strMem.Split(',');
                            int.TryParse(arr[1], out R);
                            int.TryParse(arr[2], out G);
                            Slider_LightSpeed._slider.Value = (DataCenter.Color_Pulse_Light_Speed_value = (CurrentSpeed = R));
                            Slider_Brightness._slider.Value = (DataCenter.Color_Pulse_Brightness_value = (CurrentBrightness = G));
                        }
                        else
                        {
                            // Defaults when nothing is stored: speed 2, brightness 3.
                            Slider_LightSpeed._slider.Value = (DataCenter.Color_Pulse_Light_Speed_value = (CurrentSpeed = 2));
                            Slider_Brightness._slider.Value = (DataCenter.Color_Pulse_Brightness_value = (CurrentBrightness = 3));
                        }
						break;
					// Color Shift: index 19, with speed and brightness from DataCenter.
					case RdBtnStyleType.Style_Color_Shift:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 19;

						Slider_LightSpeed._slider.Value = DataCenter.Color_Shift_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Color_Shift_Brightness_value;
						CurrentSpeed = DataCenter.Color_Shift_Light_Speed_value;
						CurrentBrightness = DataCenter.Color_Shift_Brightness_value;
						break;
					// Color Wave also restores speed and brightness from registry fields 1 and 2,
					// with defaults 2 and 3.
					case RdBtnStyleType.Style_Color_Wave:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 20;
                        strMem = CRegistry.GetKeyValue("LED", "UI_Style_Color_Wave");
                        if (strMem != string.Empty)
                        {
                            string[] arr = strMem.Split(',');
                            int.TryParse(arr[1], out R);
                            int.TryParse(arr[2], out G);
                            Slider_LightSpeed._slider.Value = (DataCenter.Color_Wave_Light_Speed_value = (CurrentSpeed = R));
                            Slider_Brightness._slider.Value = (DataCenter.Color_Wave_Brightness_value = (CurrentBrightness = G));
                        }
                        else
                        {
                            Slider_LightSpeed._slider.Value = (DataCenter.Color_Wave_Light_Speed_value = (CurrentSpeed = 2));
                            Slider_Brightness._slider.Value = (DataCenter.Color_Wave_Brightness_value = (CurrentBrightness = 3));
                        }
						break;
					// Visor: index 21, with speed and brightness from DataCenter.
					case RdBtnStyleType.Style_Visor:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 21;

						Slider_LightSpeed._slider.Value = DataCenter.Visor_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Visor_Brightness_value;
						CurrentSpeed = DataCenter.Visor_Light_Speed_value;
						CurrentBrightness = DataCenter.Visor_Brightness_value;
						break;
					// Rainbow Double Flashing: index 22, with speed and brightness from
					// DataCenter.
					case RdBtnStyleType.Style_Rainbow_Double_Flashing:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Visible;
						Grid_Brightness.Visibility = Visibility.Visible;   
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 22;

						Slider_LightSpeed._slider.Value = DataCenter.Rainbow_Double_Flashing_Light_Speed_value;
						Slider_Brightness._slider.Value = DataCenter.Rainbow_Double_Flashing_Brightness_value;
						CurrentSpeed = DataCenter.Rainbow_Double_Flashing_Light_Speed_value;
						CurrentBrightness = DataCenter.Rainbow_Double_Flashing_Brightness_value;
						break;
					// Weather hides the speed slider and sets only brightness, from DataCenter.
					case RdBtnStyleType.Style_Weather:
						Tbk_Color_Setting_Title.Visibility = Visibility.Hidden;
						Grid_Rainbow_Color_Select.Visibility = Visibility.Hidden;
						Grid_LightSpeed.Visibility = Visibility.Hidden;
						Grid_Brightness.Visibility = Visibility.Visible;  
						canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
						viewModel.StyleSelectIndex = CurrentStyleIndex = 23;
						Slider_Brightness._slider.Value = DataCenter.Weather_Brightness_value;
						CurrentBrightness = DataCenter.Weather_Brightness_value;
						break;
				}
				// Per-device checks run only when AllSync is unchecked; with AllSync checked,
				// nothing past the switch runs.
				if (AllSync.IsChecked.Value == false)
				{
					// A device index at or beyond tempList.Count skips the whole block, including
					// the CheckSupport calls.
					if (viewModel.DeviceSelectIndex < tempList.Count)
					{
						// CurrentPartIndex is set here and used to pick the CLEDParser part entry
						// in the checks that follow.
						CurrentPartIndex = viewModel.DeviceSelectIndex;
						// A part whose Filter_Device is 2 gets ColorPaletteEnable(false)
						// regardless of the style chosen.
						if (CLEDParser.List_PartItem[CurrentPartIndex].Filter_Device == 2)
						{
							ColorPaletteEnable(false);
						}
						else
						{
							// isDisable starts true and turns false only if the part's
							// Filter_Style list contains the StyleID for the current style. For
							// example, Filter_Style {3, 7} with StyleID[CurrentStyleIndex] = 7
							// gives false; with an empty list it stays true.
							bool isDisable = true;
							for (int i = 0; i < CLEDParser.List_PartItem[CurrentPartIndex].Filter_Style.Count; i++)
							{
								// StyleID is indexed by CurrentStyleIndex, which can reach 23
								// here, so each part's StyleID list needs an entry at every index
								// a selectable style can use.
								if (CLEDParser.List_PartItem[CurrentPartIndex].Filter_Style[i] == CLEDParser.List_PartItem[CurrentPartIndex].StyleID[CurrentStyleIndex])
								{
                                    isDisable = false;
                                    break;
								}
							}
							// The search result is passed to ColorPaletteEnable unchanged: true
							// when the style is not in Filter_Style, false when it is found.
							ColorPaletteEnable(isDisable);
							
						}
                        // These calls run after CurrentStyleIndex, CurrentPartIndex and the
                        // palette state have been set, so they read the newly chosen style and
                        // part.
                        CheckSupportSpeedBright();
                        CheckSupportDirection();
                        CheckSupportRainbowSelect();
                        CheckSupportMultiColors();
                        CheckSupportCycleNumber();
					}

				}

			}
		}
	}
}
