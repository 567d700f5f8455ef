/*
 * Pushes the lighting style chosen in the window into the in-memory profile for one LED zone or
 * for every zone. It records that style's parameters as comma-separated strings under the "LED"
 * registry key, then passes the whole profile on through the registry. Values flow from the view
 * model, the window's speed, brightness and part fields and the static DataCenter colors into
 * ProfileData[0], then into a saved profile, a JSON string in ML_DATA and finally a command in
 * ML_CMD. The profile is synchronized and saved before it is serialized, and ML_DATA is written
 * before ML_CMD.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WF = System.Windows.Forms;
using Drawing = System.Drawing;
using Microsoft.Win32;
using System.Data.SqlTypes;
using CS_CommonAPI;
using PellaTia;

namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Reads the selected style index from viewModel and branches on it. Each branch takes the
        /// matching MB800Mode value as the index into StyleData, rewrites that style's fields and
        /// color list for the target zones, and sets StyleSelectIndex so the zone uses that style.
        /// The target is every entry of CLEDParser.List_PartItem when the select-all switch is on,
        /// otherwise only CurrentPartIndex. After the switch, the same tail runs for all styles:
        /// propagate, save, wait, serialize and signal. All input comes from fields and DataCenter,
        /// and nothing is returned.
        /// </summary>
        private void SynchronizeApplyData_MB800()
        {
            // -1 means no zone is selected. Returning here keeps the later
            // List_PartItem[CurrentPartIndex] lookup and the DeviceData[CurrentPartIndex] writes
            // from indexing with a negative value.
            if (CurrentPartIndex == -1)
            {
                return;
            }

            // Created on first use so the profile writes below have an instance to go through;
            // later calls reuse the same instance and the data already edited in it.
            if (profileFunction == null)
            {
                profileFunction = new ProfileFunction();
            }

            // With the all-sync switch on, the method writes nothing to the profile or the
            // registry and sends no command; only the lazy creation above can have happened.
            if (bAllSyncSwitchChecked == false)
            {
                // Index into StyleData for the chosen effect. It stays 0 if the style index
                // matches no case below; then no zone is changed, but the save and signal steps
                // after the switch still run.
                int iMode = 0;

                // The view model's index is cast straight to the enum, so the radio-button order
                // and the enum values must line up; a value outside the enum simply matches no
                // case.
                RdBtnStyleType_MB800 TypeResult = (RdBtnStyleType_MB800)viewModel.StyleSelectIndex;
                switch (TypeResult)
                {
                    // Breath stores a single color taken from DataCenter's current color and
                    // caches its speed and brightness in DataCenter.
                    case RdBtnStyleType_MB800.Style_Breath:
                        {
                            iMode = (int)MB800Mode.Breath;
                            // Select-all path: loops i from 0 to List_PartItem.Count - 1 and
                            // writes DeviceData[i]. DeviceData therefore needs at least as many
                            // entries as List_PartItem, and each entry's StyleData needs an entry
                            // at iMode. Otherwise an out-of-range exception ends the method before
                            // any registry write or save in this call.
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    // All profile writes in this method go to ProfileData[0];
                                    // CurrentProfileIndex is used only later, when saving.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                    // Breath sets RGBMode to true unconditionally, unlike the
                                    // ring, meteor and wave styles, which take it from a
                                    // setting-mode value.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    // Clearing before adding leaves exactly one color in the list,
                                    // however many entries an earlier apply left, so repeated
                                    // applies do not grow it.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.CurrentColorR,
                                        ColorG = DataCenter.CurrentColorG,
                                        ColorB = DataCenter.CurrentColorB
                                    });
                                }
                            }
                            else
                            {
                                // Single-zone path: writes the same fields as the loop, but only
                                // for the zone at CurrentPartIndex, and leaves the other zones'
                                // style data as it was.
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.CurrentColorR,
                                    ColorG = DataCenter.CurrentColorG,
                                    ColorB = DataCenter.CurrentColorB
                                });
                            }

                            // Caches the applied speed and brightness per style in DataCenter, so
                            // each style keeps its own last values apart from the other styles.
                            DataCenter.Breathing_Light_Speed_value = CurrentSpeed;
                            DataCenter.Breathing_Brightness_value = CurrentBrightness;

                            // Builds "index,speed,brightness,R,G,B". For example, style index 0,
                            // speed 2, brightness 10 and color 255,0,0 give "0,2,10,255,0,0".
                            // Breath and Lightning share this six-field layout.
                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ","
                                + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;

                            // The Apply value is overwritten by whichever style was applied last.
                            // The per-style value below keeps this style's last settings even
                            // after another style is applied.
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Breath", style_value, RegistryValueKind.String);
                        }

                        break;

                    // Color ring fills four colors from the Color_Ring1..4 fields and fixes
                    // CycleNumber at 30.
                    case RdBtnStyleType_MB800.Style_Color_Ring:
                        {
                            iMode = (int)MB800Mode.Color_Ring;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                    // Setting mode 0 clears RGBMode and 1 sets it; any other value
                                    // leaves RGBMode as it already was in the profile. The mode
                                    // itself is still written to the registry string as field
                                    // four.
                                    if (DataCenter.MB800_Color_Ring_Color_Setting_Mode == 0)
                                    {
                                        profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = false;
                                    }
                                    else if (DataCenter.MB800_Color_Ring_Color_Setting_Mode == 1)
                                    {
                                        profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    }

                                    // CycleNumber is the constant 30 for this style in both paths,
                                    // and it is not part of the registry string.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].CycleNumber = 30;
                                    // The list is rebuilt in a fixed order, ring 1 to ring 4, so a
                                    // reader that takes colors by position finds each ring in the
                                    // same slot every time.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Ring1_R,
                                        ColorG = DataCenter.Color_Ring1_G,
                                        ColorB = DataCenter.Color_Ring1_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Ring2_R,
                                        ColorG = DataCenter.Color_Ring2_G,
                                        ColorB = DataCenter.Color_Ring2_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Ring3_R,
                                        ColorG = DataCenter.Color_Ring3_G,
                                        ColorB = DataCenter.Color_Ring3_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Ring4_R,
                                        ColorG = DataCenter.Color_Ring4_G,
                                        ColorB = DataCenter.Color_Ring4_B
                                    });
                                }
                            }
                            else
                            {
                                // Single-zone copy of the loop body above. A change to either path
                                // needs the same change in the other, or select-all and
                                // single-zone applies will store different data.
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                if (DataCenter.MB800_Color_Ring_Color_Setting_Mode == 0)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = false;
                                }
                                else if (DataCenter.MB800_Color_Ring_Color_Setting_Mode == 1)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                }

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].CycleNumber = 30;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Ring1_R,
                                    ColorG = DataCenter.Color_Ring1_G,
                                    ColorB = DataCenter.Color_Ring1_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Ring2_R,
                                    ColorG = DataCenter.Color_Ring2_G,
                                    ColorB = DataCenter.Color_Ring2_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Ring3_R,
                                    ColorG = DataCenter.Color_Ring3_G,
                                    ColorB = DataCenter.Color_Ring3_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Ring4_R,
                                    ColorG = DataCenter.Color_Ring4_G,
                                    ColorB = DataCenter.Color_Ring4_B
                                });
                            }

                            // Ring speed and brightness go into their own DataCenter fields. The
                            // ring colors are only read from DataCenter, not written back.
                            DataCenter.Color_Ring_Light_Speed_value = CurrentSpeed;
                            DataCenter.Color_Ring_Brightness_value = CurrentBrightness;

                            // Sixteen fields: index, speed, brightness, setting mode, then four
                            // R,G,B triples in ring order. For example, index 1, speed 2,
                            // brightness 10, mode 0 and all four rings 255,255,255 give
                            // "1,2,10,0,255,255,255,255,255,255,255,255,255,255,255,255".
                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.MB800_Color_Ring_Color_Setting_Mode + ","
                                + DataCenter.Color_Ring1_R + "," + DataCenter.Color_Ring1_G + "," + DataCenter.Color_Ring1_B + ","
                                + DataCenter.Color_Ring2_R + "," + DataCenter.Color_Ring2_G + "," + DataCenter.Color_Ring2_B + ","
                                + DataCenter.Color_Ring3_R + "," + DataCenter.Color_Ring3_G + "," + DataCenter.Color_Ring3_B + ","
                                + DataCenter.Color_Ring4_R + "," + DataCenter.Color_Ring4_G + "," + DataCenter.Color_Ring4_B;

                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Color_Ring", style_value, RegistryValueKind.String);
                        }

                        break;

                    // Flame stores two colors, Flame_color1 then Flame_color2, with RGBMode set to
                    // true. Unlike Breath, it does not copy speed or brightness into DataCenter
                    // here.
                    case RdBtnStyleType_MB800.Style_Flame:
                        {
                            iMode = (int)MB800Mode.Flame;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Flame_color1_R,
                                        ColorG = DataCenter.Flame_color1_G,
                                        ColorB = DataCenter.Flame_color1_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Flame_color2_R,
                                        ColorG = DataCenter.Flame_color2_G,
                                        ColorB = DataCenter.Flame_color2_B
                                    });
                                }
                            }
                            else
                            {
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Flame_color1_R,
                                    ColorG = DataCenter.Flame_color1_G,
                                    ColorB = DataCenter.Flame_color1_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Flame_color2_R,
                                    ColorG = DataCenter.Flame_color2_G,
                                    ColorB = DataCenter.Flame_color2_B
                                });
                            }

                            // Nine fields: index, speed, brightness, then the two flame color
                            // triples. For example, index 2, speed 1, brightness 8, red then
                            // orange give "2,1,8,255,0,0,255,128,0".
                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ","
                                + DataCenter.Flame_color1_R + "," + DataCenter.Flame_color1_G + "," + DataCenter.Flame_color1_B + ","
                                + DataCenter.Flame_color2_R + "," + DataCenter.Flame_color2_G + "," + DataCenter.Flame_color2_B;

                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Flame", style_value, RegistryValueKind.String);
                        }

                        break;

                    // Lightning uses the same single current color and six-field registry layout
                    // as Breath, and it also leaves DataCenter's speed and brightness fields
                    // untouched.
                    case RdBtnStyleType_MB800.Style_Lightning:
                        {
                            iMode = (int)MB800Mode.Lightning;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.CurrentColorR,
                                        ColorG = DataCenter.CurrentColorG,
                                        ColorB = DataCenter.CurrentColorB
                                    });
                                }
                            }
                            else
                            {
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.CurrentColorR,
                                    ColorG = DataCenter.CurrentColorG,
                                    ColorB = DataCenter.CurrentColorB
                                });
                            }

                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ","
                                + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;

                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Lightning", style_value, RegistryValueKind.String);
                        }

                        break;

                    // Meteor writes the same fields as the color ring — RGBMode from a setting
                    // mode, CycleNumber 30 and four colors from Meteor1..4 — plus a direction
                    // taken from DataCenter.Meteor_Direction_value.
                    case RdBtnStyleType_MB800.Style_Meteor:
                        {
                            iMode = (int)MB800Mode.Meteor;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                    if (DataCenter.MB800_Meteor_Color_Setting_Mode == 0)
                                    {
                                        profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = false;
                                    }
                                    else if (DataCenter.MB800_Meteor_Color_Setting_Mode == 1)
                                    {
                                        profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    }
                                    // The direction is copied as it is; its range is not checked
                                    // here.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Direction = DataCenter.Meteor_Direction_value;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].CycleNumber = 30;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Meteor1_R,
                                        ColorG = DataCenter.Meteor1_G,
                                        ColorB = DataCenter.Meteor1_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Meteor2_R,
                                        ColorG = DataCenter.Meteor2_G,
                                        ColorB = DataCenter.Meteor2_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Meteor3_R,
                                        ColorG = DataCenter.Meteor3_G,
                                        ColorB = DataCenter.Meteor3_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Meteor4_R,
                                        ColorG = DataCenter.Meteor4_G,
                                        ColorB = DataCenter.Meteor4_B
                                    });
                                }
                            }
                            else
                            {
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                if (DataCenter.MB800_Meteor_Color_Setting_Mode == 0)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = false;
                                }
                                else if (DataCenter.MB800_Meteor_Color_Setting_Mode == 1)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                }
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Direction = DataCenter.Meteor_Direction_value;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].CycleNumber = 30;
                                // Same four-color rebuild as the select-all loop, in Meteor1 to
                                // Meteor4 order.
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Meteor1_R,
                                    ColorG = DataCenter.Meteor1_G,
                                    ColorB = DataCenter.Meteor1_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Meteor2_R,
                                    ColorG = DataCenter.Meteor2_G,
                                    ColorB = DataCenter.Meteor2_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Meteor3_R,
                                    ColorG = DataCenter.Meteor3_G,
                                    ColorB = DataCenter.Meteor3_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Meteor4_R,
                                    ColorG = DataCenter.Meteor4_G,
                                    ColorB = DataCenter.Meteor4_B
                                });
                            }

                            DataCenter.Meteor_Light_Speed_value = CurrentSpeed;
                            DataCenter.Meteor_Brightness_value = CurrentBrightness;

                            // Seventeen fields: index, speed, brightness, setting mode, direction,
                            // then four R,G,B triples. The colors therefore start at field six,
                            // one field later than in the color ring string.
                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.MB800_Meteor_Color_Setting_Mode + ","
                                 + DataCenter.Meteor_Direction_value + ","
                                 + DataCenter.Meteor1_R + "," + DataCenter.Meteor1_G + "," + DataCenter.Meteor1_B + ","
                                 + DataCenter.Meteor2_R + "," + DataCenter.Meteor2_G + "," + DataCenter.Meteor2_B + ","
                                 + DataCenter.Meteor3_R + "," + DataCenter.Meteor3_G + "," + DataCenter.Meteor3_B + ","
                                 + DataCenter.Meteor4_R + "," + DataCenter.Meteor4_G + "," + DataCenter.Meteor4_B;

                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Meteor", style_value, RegistryValueKind.String);
                        }

                        break;

                    // Steady has no speed. Only brightness and one color are written, and the
                    // stored Speed in this style's StyleData keeps whatever value it had.
                    case RdBtnStyleType_MB800.Style_Steady:
                        {
                            iMode = (int)MB800Mode.Steady;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.CurrentColorR,
                                        ColorG = DataCenter.CurrentColorG,
                                        ColorB = DataCenter.CurrentColorB
                                    });
                                    // Brightness is assigned after the color here, unlike the
                                    // other styles. The order has no effect because each
                                    // assignment touches a separate field.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                }
                            }
                            else
                            {
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.CurrentColorR,
                                    ColorG = DataCenter.CurrentColorG,
                                    ColorB = DataCenter.CurrentColorB
                                });
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                            }

                            // Only brightness is cached for Steady, since this style writes no
                            // speed.
                            DataCenter.Steady_Brightness_value = CurrentBrightness;

                            // Five fields, without speed: index, brightness, R, G, B. For example,
                            // index 5, brightness 10 and color 0,255,0 give "5,10,0,255,0". A
                            // parser of the Apply value must not expect the speed field that the
                            // other styles put second.
                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentBrightness.ToString() + ","
                               + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;

                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Steady", style_value, RegistryValueKind.String);
                        }

                        break;


                    // Wave matches Meteor: the setting mode controls RGBMode, the direction comes
                    // from Color_Wave_Direction_value and the four colors from Color_Wave1..4. No
                    // CycleNumber is written for this style.
                    case RdBtnStyleType_MB800.Style_Wave:
                        {
                            iMode = (int)MB800Mode.Wave;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = iMode;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                    if (DataCenter.MB800_Color_Wave_Color_Setting_Mode == 0)
                                    {
                                        profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = false;
                                    }
                                    else if (DataCenter.MB800_Color_Wave_Color_Setting_Mode == 1)
                                    {
                                        profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].RGBMode = true;
                                    }
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Direction = DataCenter.Color_Wave_Direction_value;
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Clear();
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Wave1_R,
                                        ColorG = DataCenter.Color_Wave1_G,
                                        ColorB = DataCenter.Color_Wave1_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Wave2_R,
                                        ColorG = DataCenter.Color_Wave2_G,
                                        ColorB = DataCenter.Color_Wave2_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Wave3_R,
                                        ColorG = DataCenter.Color_Wave3_G,
                                        ColorB = DataCenter.Color_Wave3_B
                                    });

                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                    {
                                        ColorR = DataCenter.Color_Wave4_R,
                                        ColorG = DataCenter.Color_Wave4_G,
                                        ColorB = DataCenter.Color_Wave4_B
                                    });
                                }
                            }
                            else
                            {
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = iMode;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Speed = CurrentSpeed;
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Brightness = CurrentBrightness;
                                if (DataCenter.MB800_Color_Wave_Color_Setting_Mode == 0)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = false;
                                }
                                else if (DataCenter.MB800_Color_Wave_Color_Setting_Mode == 1)
                                {
                                    profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].RGBMode = true;
                                }

                                // Direction is set before the color list is rebuilt; the two do
                                // not depend on each other.
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Direction = DataCenter.Color_Wave_Direction_value;

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Clear();
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Wave1_R,
                                    ColorG = DataCenter.Color_Wave1_G,
                                    ColorB = DataCenter.Color_Wave1_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Wave2_R,
                                    ColorG = DataCenter.Color_Wave2_G,
                                    ColorB = DataCenter.Color_Wave2_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Wave3_R,
                                    ColorG = DataCenter.Color_Wave3_G,
                                    ColorB = DataCenter.Color_Wave3_B
                                });

                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleData[iMode].Color.Add(new ColorSetting()
                                {
                                    ColorR = DataCenter.Color_Wave4_R,
                                    ColorG = DataCenter.Color_Wave4_G,
                                    ColorB = DataCenter.Color_Wave4_B
                                });
                            }

                            DataCenter.Color_Wave_Light_Speed_value = CurrentSpeed;
                            DataCenter.Color_Wave_Brightness_value = CurrentBrightness;

                            // Seventeen fields in the same order as Meteor: index, speed,
                            // brightness, setting mode, direction, then four color triples.
                            string style_value = viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.MB800_Color_Wave_Color_Setting_Mode + "," + DataCenter.Color_Wave_Direction_value + ","
                                + DataCenter.Color_Wave1_R + "," + DataCenter.Color_Wave1_G + "," + DataCenter.Color_Wave1_B + ","
                                + DataCenter.Color_Wave2_R + "," + DataCenter.Color_Wave2_G + "," + DataCenter.Color_Wave2_B + ","
                                + DataCenter.Color_Wave3_R + "," + DataCenter.Color_Wave3_G + "," + DataCenter.Color_Wave3_B + ","
                                + DataCenter.Color_Wave4_R + "," + DataCenter.Color_Wave4_G + "," + DataCenter.Color_Wave4_B;

                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", style_value, RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Color_Wave", style_value, RegistryValueKind.String);
                        }

                        break;

                    // Off changes only StyleSelectIndex. Every zone keeps its stored style data,
                    // so the speeds, brightness values and colors of the other styles stay in the
                    // profile.
                    case RdBtnStyleType_MB800.Style_Off:
                        {
                            iMode = (int)MB800Mode.Off;
                            if (bSelectAllSwitchChecked == true)
                            {
                                for (int iPartIndex = 0; iPartIndex < CLEDParser.List_PartItem.Count; iPartIndex++)
                                {
                                    // Uses MB800Mode.Off directly instead of iMode; both hold the
                                    // same value at this point.
                                    profileFunction.profile.ProfileData[0].DeviceData[iPartIndex].StyleSelectIndex = (int)MB800Mode.Off;
                                }
                            }
                            else
                            {
                                profileFunction.profile.ProfileData[0].DeviceData[CurrentPartIndex].StyleSelectIndex = (int)MB800Mode.Off;
                            }

                            // Both keys get the literal "0" rather than a comma list, so a reader
                            // of MB800_UI_Style_Apply sees a single field for Off.
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Apply", "0", RegistryValueKind.String);
                            CRegistry.SetKeyValue("LED", "MB800_UI_Style_Off", "0", RegistryValueKind.String);
                        }

                        break;
                }

                //全部選項時，更新所有需同步同模式的LED
                string CurrentPart = CLEDParser.List_PartItem[CurrentPartIndex].MainDevice + "_" + CLEDParser.List_PartItem[CurrentPartIndex].ShowName;
                // The part name joins MainDevice and ShowName with "_"; for example, MainDevice
                // "A" and ShowName "B" give "A_B". The call goes through MainData.main_window
                // rather than this instance. It runs for every style, including Off, and needs
                // CurrentPartIndex to be a valid index into List_PartItem.
                MainData.main_window.profileFunction.UpdateMBSelectAll(CurrentPart);

                // Records the tag of the page in view under the same "LED" key as the style
                // values.
                CRegistry.SetKeyValue("LED", "CurrentPartPage", CurrentPartTag, RegistryValueKind.String);

                // Saves into the current profile after the select-all propagation above, so the
                // saved profile already holds the synchronized zones.
                profileFunction.SaveProfile(CurrentProfileIndex);

                //大約等待1秒
                Thread.Sleep(1000);

                // Runs after the blocking one-second sleep above; if the caller is the UI thread,
                // the window does not respond during that time. The whole ProfileClass object is
                // serialized, with every ProfileData entry and not only the edited zone, into one
                // JSON string.
                string strProfile = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(profileFunction.profile);

                // ML_DATA is written before ML_CMD, so by the time the command appears the JSON it
                // goes with is already in place.
                CRegistry.SetKeyValue("LED", "ML_DATA", strProfile, RegistryValueKind.String);
                // If an earlier command is still present, the key is emptied and left empty for
                // 100 ms first. ML_CMD then passes through an empty value before the new command,
                // even when the old text was the same command string.
                if (CRegistry.GetKeyValue("LED", "ML_CMD") != string.Empty)
                {
                    CRegistry.SetKeyValue("LED", "ML_CMD", string.Empty, RegistryValueKind.String);  //先清空命令區

                    Thread.Sleep(100);  // 保存100ms
                }
                // Writing the command is the last step, and it happens on every call that gets
                // past the all-sync check. Applying the same style twice therefore writes the
                // command twice.
                CRegistry.SetKeyValue("LED", "ML_CMD", "PreviewEffect_MB800_Save", RegistryValueKind.String);
            }
        }
    }
}
