/*
 * Reacts to colour-palette input in the main window. One handler fixes the RGB text boxes to pure
 * red and locks them. Another runs when the third palette swatch is clicked: it copies that
 * swatch's stored RGB (DataCenter.ColorPalette3_*) into the current colour and into per-effect
 * colour fields in DataCenter. What the swatch click does depends on App.MBLEDType. With 1 it
 * recolours one preview box and picks the target from the RadioButton_* effect buttons. With 2 it
 * recolours the first checked Chk_MB800_Color_* box and uses that box to choose the effect slot.
 * Any other type changes nothing.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Mystic_Light {
	public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
		private void rdbRed_Checked(object sender, RoutedEventArgs e)
		{
			// The text boxes are changed only once bInited is true. While it is false, checking
			// the red option leaves them as they were.
			if (bInited)
			{
				// Disabling the three boxes stops manual edits while they show the fixed red value
				// of 255, 0, 0.
				tbxColorR.IsEnabled = false;
				tbxColorG.IsEnabled = false;
				tbxColorB.IsEnabled = false;
				tbxColorR.Text = "255";
				tbxColorG.Text = "0";
				tbxColorB.Text = "0";
			}
		}

		private void Grid_UC_ColorPalette3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if (App.MBLEDType == 1) {
				// Alpha is 255 while the palette grid is enabled and 60 while it is disabled. For
				// example, a palette colour of (0,128,255) on a disabled grid becomes
				// ARGB(60,0,128,255). Only the brush gets the alpha; the DataCenter fields below
				// take the plain RGB bytes.
				Chk_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
				// The current colour is updated on every click, even when the effect fields below
				// are skipped because the grid is hidden.
				DataCenter.CurrentColorR = DataCenter.ColorPalette3_R;
				DataCenter.CurrentColorG = DataCenter.ColorPalette3_G;
				DataCenter.CurrentColorB = DataCenter.ColorPalette3_B;
				// Effect colours are written only while the palette grid is visible. The effect
				// radio buttons are tested in a fixed order, and the first checked one gets the
				// colour and ends the handler.
				if (Grid_UC_ColorPalette3.Visibility == Visibility.Visible) {
					// Flame stores the same colour in both of its colour slots, so the two flame
					// colours are always equal on this path.
					if (RadioButton_Flame.IsChecked == true) {
						DataCenter.Flame_color1_R = DataCenter.ColorPalette3_R;
						DataCenter.Flame_color1_G = DataCenter.ColorPalette3_G;
						DataCenter.Flame_color1_B = DataCenter.ColorPalette3_B;
						DataCenter.Flame_color2_R = DataCenter.ColorPalette3_R;
						DataCenter.Flame_color2_G = DataCenter.ColorPalette3_G;
						DataCenter.Flame_color2_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (RadioButton_Meteor.IsChecked == true) {
						DataCenter.Meteror_R = DataCenter.ColorPalette3_R;
						DataCenter.Meteror_G = DataCenter.ColorPalette3_G;
						DataCenter.Meteror_B = DataCenter.ColorPalette3_B;
						// Picking a solid colour for Meteor also clears Meteror_Rainbow_mode.
						DataCenter.Meteror_Rainbow_mode = false;
						return;
					}
					if (RadioButton_Stack.IsChecked == true) {
						DataCenter.Stack_R = DataCenter.ColorPalette3_R;
						DataCenter.Stack_G = DataCenter.ColorPalette3_G;
						DataCenter.Stack_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (RadioButton_Breathing.IsChecked == true) {
						DataCenter.Breathing_R = DataCenter.ColorPalette3_R;
						DataCenter.Breathing_G = DataCenter.ColorPalette3_G;
						DataCenter.Breathing_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (RadioButton_Flashing.IsChecked == true) {
						DataCenter.Flashing_R = DataCenter.ColorPalette3_R;
						DataCenter.Flashing_G = DataCenter.ColorPalette3_G;
						DataCenter.Flashing_B = DataCenter.ColorPalette3_B;
						// As with Meteor, choosing a palette colour for Flashing clears its
						// rainbow flag.
						DataCenter.Flashing_Rainbow_mode = false;
						return;
					}
					if (RadioButton_Steady.IsChecked == true) {
						DataCenter.Steady_R = DataCenter.ColorPalette3_R;
						DataCenter.Steady_G = DataCenter.ColorPalette3_G;
						DataCenter.Steady_B = DataCenter.ColorPalette3_B;
						return;
					}
					// Energy is the last case. If no effect button is checked, nothing past the
					// current colour is stored.
					if (RadioButton_Energy.IsChecked == true) {
						DataCenter.Energy_R = DataCenter.ColorPalette3_R;
						DataCenter.Energy_G = DataCenter.ColorPalette3_G;
						DataCenter.Energy_B = DataCenter.ColorPalette3_B;
					}
				}
			}
			else {
				// Any MBLEDType other than 1 or 2 leaves both the UI and DataCenter untouched.
				if (App.MBLEDType != 2) {
					return;
				}
				// In this else-if chain only the first checked box, in order 0 to 6, is repainted.
				// If none is checked, no box changes, but the current colour below is still
				// updated.
				if (Chk_MB800_Color_0.IsChecked == true) {
					Chk_MB800_Color_0.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
				}
				else {
					if (Chk_MB800_Color_1.IsChecked == true) {
						Chk_MB800_Color_1.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
					}
					else {
						if (Chk_MB800_Color_2.IsChecked == true) {
							Chk_MB800_Color_2.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
						}
						else {
							if (Chk_MB800_Color_3.IsChecked == true) {
								Chk_MB800_Color_3.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
							}
							else {
								if (Chk_MB800_Color_4.IsChecked == true) {
									Chk_MB800_Color_4.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
								}
								else {
									if (Chk_MB800_Color_5.IsChecked == true) {
										Chk_MB800_Color_5.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
									}
									else {
										if (Chk_MB800_Color_6.IsChecked == true) {
											Chk_MB800_Color_6.Background = new SolidColorBrush(Color.FromArgb(Grid_UC_ColorPalette3.IsEnabled ? byte.MaxValue : ((byte)60), DataCenter.ColorPalette3_R, DataCenter.ColorPalette3_G, DataCenter.ColorPalette3_B));
										}
									}
								}
							}
						}
					}
				}
				// These assignments run whichever box was repainted, including when none was.
				DataCenter.CurrentColorR = DataCenter.ColorPalette3_R;
				DataCenter.CurrentColorG = DataCenter.ColorPalette3_G;
				DataCenter.CurrentColorB = DataCenter.ColorPalette3_B;
				// As in the type-1 path, the effect fields are updated only while the palette grid
				// is visible.
				if (Grid_UC_ColorPalette3.Visibility != Visibility.Visible) {
					return;
				}
				// Flame has two colours, tied to boxes 1 and 2. The checked box takes the palette
				// colour, and the other colour is read back from the other box's brush so both
				// fields stay in step with what the boxes show. For example, box 1 checked,
				// palette (255,0,0) and box 2 showing blue give color1 = (255,0,0) and color2 =
				// (0,0,255).
				if (RadioButton_MB800_Flame.IsChecked == true) {
					if (Chk_MB800_Color_1.IsChecked == true) {
						DataCenter.Flame_color1_R = DataCenter.ColorPalette3_R;
						DataCenter.Flame_color1_G = DataCenter.ColorPalette3_G;
						DataCenter.Flame_color1_B = DataCenter.ColorPalette3_B;
						// The cast expects a SolidColorBrush; any other brush type throws here. If
						// Background is null, Flame_color2 keeps its earlier value.
						SolidColorBrush val = (SolidColorBrush)Chk_MB800_Color_2.Background;
						if (val != null) {
							Color color = val.Color;
							DataCenter.Flame_color2_R = color.R;
							DataCenter.Flame_color2_G = color.G;
							DataCenter.Flame_color2_B = color.B;
						}
					}
					else {
						if (Chk_MB800_Color_2.IsChecked == true) {
							// This mirrors the box-1 case: colour 1 is taken from box 1's brush,
							// and only RGB is copied, so a dimmed alpha of 60 does not carry over.
							SolidColorBrush val2 = (SolidColorBrush)Chk_MB800_Color_1.Background;
							if (val2 != null) {
								Color color2 = val2.Color;
								DataCenter.Flame_color1_R = color2.R;
								DataCenter.Flame_color1_G = color2.G;
								DataCenter.Flame_color1_B = color2.B;
							}
							DataCenter.Flame_color2_R = DataCenter.ColorPalette3_R;
							DataCenter.Flame_color2_G = DataCenter.ColorPalette3_G;
							DataCenter.Flame_color2_B = DataCenter.ColorPalette3_B;
						}
					}
					// In Flame mode, a click while a box other than 1 or 2 is checked changes no
					// Flame field.
					return;
				}
				// Boxes 3 to 6 map to Meteor1 to Meteor4 in order. If box 0, 1 or 2 is the checked
				// one, no meteor colour is stored.
				if (RadioButton_MB800_Meteor.IsChecked == true) {
					if (Chk_MB800_Color_3.IsChecked == true) {
						DataCenter.Meteor1_R = DataCenter.ColorPalette3_R;
						DataCenter.Meteor1_G = DataCenter.ColorPalette3_G;
						DataCenter.Meteor1_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_4.IsChecked == true) {
						DataCenter.Meteor2_R = DataCenter.ColorPalette3_R;
						DataCenter.Meteor2_G = DataCenter.ColorPalette3_G;
						DataCenter.Meteor2_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_5.IsChecked == true) {
						DataCenter.Meteor3_R = DataCenter.ColorPalette3_R;
						DataCenter.Meteor3_G = DataCenter.ColorPalette3_G;
						DataCenter.Meteor3_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_6.IsChecked == true) {
						DataCenter.Meteor4_R = DataCenter.ColorPalette3_R;
						DataCenter.Meteor4_G = DataCenter.ColorPalette3_G;
						DataCenter.Meteor4_B = DataCenter.ColorPalette3_B;
						return;
					}
					return;
				}
				// Breathing, Steady and Lightning each have a single colour, so the checked box
				// does not matter for them.
				if (RadioButton_MB800_Breath.IsChecked == true) {
					DataCenter.Breathing_R = DataCenter.ColorPalette3_R;
					DataCenter.Breathing_G = DataCenter.ColorPalette3_G;
					DataCenter.Breathing_B = DataCenter.ColorPalette3_B;
					return;
				}
				if (RadioButton_MB800_Steady.IsChecked == true) {
					DataCenter.Steady_R = DataCenter.ColorPalette3_R;
					DataCenter.Steady_G = DataCenter.ColorPalette3_G;
					DataCenter.Steady_B = DataCenter.ColorPalette3_B;
					return;
				}
				if (RadioButton_MB800_Lightning.IsChecked == true) {
					DataCenter.Lightning_R = DataCenter.ColorPalette3_R;
					DataCenter.Lightning_G = DataCenter.ColorPalette3_G;
					DataCenter.Lightning_B = DataCenter.ColorPalette3_B;
					return;
				}
				// Colour Ring uses the same box-to-slot mapping as Meteor: box 3 maps to ring
				// colour 1, up to box 6 for ring colour 4.
				if (RadioButton_MB800_Color_Ring.IsChecked == true) {
					if (App.MBLEDType == 1) {
						DataCenter.Color_Ring_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Ring_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Ring_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (App.MBLEDType != 2) {
						return;
					}
					if (Chk_MB800_Color_3.IsChecked == true) {
						DataCenter.Color_Ring1_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Ring1_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Ring1_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_4.IsChecked == true) {
						DataCenter.Color_Ring2_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Ring2_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Ring2_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_5.IsChecked == true) {
						DataCenter.Color_Ring3_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Ring3_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Ring3_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_6.IsChecked == true) {
						DataCenter.Color_Ring4_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Ring4_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Ring4_B = DataCenter.ColorPalette3_B;
						return;
					}
					return;
				}
				// Colour Wave also maps boxes 3 to 6 onto wave colours 1 to 4. It is the last
				// effect tested, so if no MB800 effect button is checked, only the repainted box
				// and the current colour change.
				if (RadioButton_MB800_Color_Wave.IsChecked == true) {
					if (Chk_MB800_Color_3.IsChecked == true) {
						DataCenter.Color_Wave1_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Wave1_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Wave1_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_4.IsChecked == true) {
						DataCenter.Color_Wave2_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Wave2_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Wave2_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_5.IsChecked == true) {
						DataCenter.Color_Wave3_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Wave3_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Wave3_B = DataCenter.ColorPalette3_B;
						return;
					}
					if (Chk_MB800_Color_6.IsChecked == true) {
						DataCenter.Color_Wave4_R = DataCenter.ColorPalette3_R;
						DataCenter.Color_Wave4_G = DataCenter.ColorPalette3_G;
						DataCenter.Color_Wave4_B = DataCenter.ColorPalette3_B;
					}
				}
			}
		}
		private void Text_Message_GotFocus(object sender, RoutedEventArgs e) {
		}

		private void Text_Message_LostFocus(object sender, RoutedEventArgs e) {
		}
	}
}
