/*
 * Pushes the lighting settings chosen in the window out to the registry and into the shared part
 * list in CLEDParser when the user applies them. SynchronizeApplyData reads the selected style
 * from viewModel, the speed and brightness from the Current* fields and the colour from
 * DataCenter. It stores speed and brightness into DataCenter per style, and for several styles it
 * also writes a comma-separated style string under UI_Style_Apply and under a per-style key. It
 * then updates either every part in tempList (select-all switch on) or the single part at
 * CurrentPartIndex, clamps speed and brightness to each part's limits, and calls SetCycleNum and
 * CLEDParser.SetSubSyncStatus before setting ML_UI_Apply. The Current* fields and tempList must be
 * filled before the call, and bGK50_CustApply stays true while the work runs.
 */
using Microsoft.Win32;
using PellaTia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using NBC = System.Windows.Forms.Button;
namespace Mystic_Light
{
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Parts the apply works on, given as entries whose Index points into
        /// CLEDParser.List_PartItem. Entry 0 is the reference part for style lookups, chipset
        /// checks and the sync call, so the list must not be empty when an apply reaches those
        /// steps.
        /// </summary>
        public List<PartItem> tempList = new List<PartItem>();
        /// <summary>
        /// Position of the selected part in CLEDParser.List_PartItem. A value of -1 makes
        /// SynchronizeApplyData return at once.
        /// </summary>
        public int CurrentPartIndex;
        /// <summary>
        /// Style position used to look up a style by name in tempList[0]'s Style list, and compared
        /// against that list's Count in the SPD check.
        /// </summary>
        public int CurrentStyleIndex;
        /// <summary>
        /// Requested speed, which is stored in the part's Speed[1] after being capped at that
        /// part's Speed[0].
        /// </summary>
        public int CurrentSpeed;
        /// <summary>
        /// Requested brightness, which is stored in the part's Brightness[1] after being capped at
        /// that part's Brightness[0].
        /// </summary>
        public int CurrentBrightness;
        /// <summary>
        /// Written as-is to the CurrentPartPage registry value on each apply that passes the
        /// guards.
        /// </summary>
        public string CurrentPartTag;
        /// <summary>
        /// Matched case-insensitively, by upper-casing it, in the single-part branch; it must be
        /// non-null when bSelectedLEDHWChanged is true and that branch runs.
        /// </summary>
        private string MBmodel;
        /// <summary>
        /// Applies the current UI selection in one pass; it has no return value and works only
        /// through registry writes, DataCenter and CLEDParser.List_PartItem.
        /// </summary>
        private void SynchronizeApplyData()
        {
            // No part is selected, so nothing is written and bGK50_CustApply keeps its previous
            // value.
            if (this.CurrentPartIndex == -1)
            {
                return;
            }
            // Set before any write and cleared only at the end of the method, so an exception
            // thrown in between leaves the flag set.
            this.bGK50_CustApply = true;
            // With the all-sync switch on, the whole apply is skipped and only the flag is set and
            // then cleared.
            if (!this.bAllSyncSwitchChecked)
            {
                // The view model's integer index is read as a RdBtnStyleType, so the enum's values
                // must line up with the style buttons' indexes.
                RdBtnStyleType styleSelectIndex = (RdBtnStyleType)this.viewModel.StyleSelectIndex;
                switch (styleSelectIndex)
                {
                // Off writes the literal "0" to both the apply key and the Off key, with no speed,
                // brightness or colour fields.
                case RdBtnStyleType.Style_Off:
                    CRegistry.SetKeyValue("LED", "UI_Style_Apply", "0", RegistryValueKind.String);
                    CRegistry.SetKeyValue("LED", "UI_Style_Off", "0", RegistryValueKind.String);
                    break;
                // Rainbow string is "index,speed,brightness"; for example, speed 3 and brightness
                // 8 give the style index followed by ",3,8". It has no colour fields.
                case RdBtnStyleType.Style_Rainbow:
                    DataCenter.Rainbow_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Rainbow_Brightness_value = this.CurrentBrightness;
                    var strStyleValue = this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString();
                    CRegistry.SetKeyValue("LED", "UI_Style_Apply", strStyleValue, RegistryValueKind.String);
                    CRegistry.SetKeyValue("LED", "UI_Style_Rainbow", strStyleValue, RegistryValueKind.String);
                    break;
                // This style, like the other cases that only set DataCenter values, writes no
                // UI_Style_* registry value, so UI_Style_Apply keeps whatever an earlier apply
                // stored.
                case RdBtnStyleType.Style_Flame:
                    DataCenter.Flame_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Flame_Brightness_value = this.CurrentBrightness;
                    break;
                case RdBtnStyleType.Style_Meteor:
                    DataCenter.Meteor_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Meteor_Brightness_value = this.CurrentBrightness;
                    break;
                // Stack string is "lead,speed,brightness,R,G,B", with the colour taken from
                // DataCenter.
                case RdBtnStyleType.Style_Stack:
                    {
                        var strStackStyleValue = string.Empty;

                        DataCenter.Stack_Light_Speed_value = this.CurrentSpeed;
                        DataCenter.Stack_Brightness_value = this.CurrentBrightness;

                        // On IsNU126_Z490_Type the lead field is the fixed literal instead of the
                        // view-model index; for example, speed 2, brightness 5 and colour 255,0,0
                        // give "3,2,5,255,0,0".
                        strStackStyleValue = (IsNU126_Z490_Type) ?
                            "3," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB :
                            this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;
                        CRegistry.SetKeyValue("LED", "UI_Style_Apply", strStackStyleValue, RegistryValueKind.String);
                        CRegistry.SetKeyValue("LED", "UI_Style_Stack", strStackStyleValue, RegistryValueKind.String);
                    }
                    break;
                // Breathing uses the same six-field layout as Stack, with its own fixed lead on
                // IsNU126_Z490_Type.
                case RdBtnStyleType.Style_Breathing:
                    {
                        var strBreathingStyleValue = string.Empty;

                        DataCenter.Breathing_Light_Speed_value = this.CurrentSpeed;
                        DataCenter.Breathing_Brightness_value = this.CurrentBrightness;

                        strBreathingStyleValue = (IsNU126_Z490_Type) ?
                            "4," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB :
                            this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;
                        CRegistry.SetKeyValue("LED", "UI_Style_Apply", strBreathingStyleValue, RegistryValueKind.String);
                        CRegistry.SetKeyValue("LED", "UI_Style_Breathing", strBreathingStyleValue, RegistryValueKind.String);
                    }
                    break;
                case RdBtnStyleType.Style_Flashing:
                    {
                        string strFlashingStyleValue = string.Empty;

                        DataCenter.Flashing_Light_Speed_value = this.CurrentSpeed;
                        DataCenter.Flashing_Brightness_value = this.CurrentBrightness;

                        // Flashing adds a T or F field from Rainbow_Mode_checked between
                        // brightness and colour, giving seven fields; for example, speed 1,
                        // brightness 4, rainbow off and blue give "5,1,4,F,0,0,255" on
                        // IsNU126_Z490_Type.
                        if (IsNU126_Z490_Type)
                        {
                            strFlashingStyleValue = (this.viewModel.Rainbow_Mode_checked) ?
                                "5," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ",T," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB :
                                "5," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ",F," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;
                        }
                        else
                            strFlashingStyleValue = (this.viewModel.Rainbow_Mode_checked) ?
                                this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ",T," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB :
                                this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() + ",F," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;

                        CRegistry.SetKeyValue("LED", "UI_Style_Apply", strFlashingStyleValue, RegistryValueKind.String);
                        CRegistry.SetKeyValue("LED", "UI_Style_Flashing", strFlashingStyleValue, RegistryValueKind.String);
                    }
                    break;
                // Steady has no speed: the string is "index,brightness,R,G,B", and only the
                // brightness is stored in DataCenter.
                case RdBtnStyleType.Style_Steady:
                    {
                        string strSteadyStyleValue = string.Empty;
                        DataCenter.Steady_Brightness_value = this.CurrentBrightness;

                        strSteadyStyleValue = this.viewModel.StyleSelectIndex.ToString() + "," + CurrentBrightness.ToString() + "," + DataCenter.CurrentColorR + "," + DataCenter.CurrentColorG + "," + DataCenter.CurrentColorB;
                        CRegistry.SetKeyValue("LED", "UI_Style_Apply", strSteadyStyleValue, RegistryValueKind.String);
                        CRegistry.SetKeyValue("LED", "UI_Style_Steady", strSteadyStyleValue, RegistryValueKind.String);
                    }
                    break;
                case RdBtnStyleType.Style_Color_Ring:
                    DataCenter.Color_Ring_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Color_Ring_Brightness_value = this.CurrentBrightness;
                    break;
                case RdBtnStyleType.Style_Planetary:
                    DataCenter.Planetary_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Planetary_Brightness_value = this.CurrentBrightness;
                    break;
                case RdBtnStyleType.Style_Double_Meteor:
                    DataCenter.Double_Meteor_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Double_Meteor_Brightness_value = this.CurrentBrightness;
                    break;
                case RdBtnStyleType.Style_Energy:
                    DataCenter.Energy_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Energy_Brightness_value = this.CurrentBrightness;
                    break;
                case RdBtnStyleType.Style_Clock:
                    DataCenter.Clock_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Clock_Brightness_value = this.CurrentBrightness;
                    break;
                // Colour Pulse writes three fields with no colour, and its lead is fixed on
                // IsNU126_Z490_Type.
                case RdBtnStyleType.Style_Color_Pulse:
                    {
                        string strColorPulseStyleValue = string.Empty;
                        DataCenter.Color_Pulse_Light_Speed_value = this.CurrentSpeed;
                        DataCenter.Color_Pulse_Brightness_value = this.CurrentBrightness;

                        strColorPulseStyleValue = (IsNU126_Z490_Type) ? "22," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() :
                            this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString();

                        CRegistry.SetKeyValue("LED", "UI_Style_Apply", strColorPulseStyleValue, RegistryValueKind.String);
                        CRegistry.SetKeyValue("LED", "UI_Style_Color_Pulse", strColorPulseStyleValue, RegistryValueKind.String);
                    }
                    break;
                case RdBtnStyleType.Style_Color_Shift:
                    DataCenter.Color_Shift_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Color_Shift_Brightness_value = this.CurrentBrightness;
                    break;
                // Colour Wave follows the same three-field layout as Colour Pulse, with its own
                // fixed lead on IsNU126_Z490_Type.
                case RdBtnStyleType.Style_Color_Wave:
                    {
                        string strColorWaveStyleValue = string.Empty;
                        DataCenter.Color_Wave_Light_Speed_value = this.CurrentSpeed;
                        DataCenter.Color_Wave_Brightness_value = this.CurrentBrightness;

                        strColorWaveStyleValue = (IsNU126_Z490_Type) ? "24," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString() :
                            this.viewModel.StyleSelectIndex.ToString() + "," + CurrentSpeed.ToString() + "," + CurrentBrightness.ToString();

                        CRegistry.SetKeyValue("LED", "UI_Style_Apply", strColorWaveStyleValue, RegistryValueKind.String);
                        CRegistry.SetKeyValue("LED", "UI_Style_Color_Wave", strColorWaveStyleValue, RegistryValueKind.String);
                    }
                    break;
                case RdBtnStyleType.Style_Visor:
                    DataCenter.Visor_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Visor_Brightness_value = this.CurrentBrightness;
                    break;
                case RdBtnStyleType.Style_Rainbow_Double_Flashing:
                    DataCenter.Rainbow_Double_Flashing_Light_Speed_value = this.CurrentSpeed;
                    DataCenter.Rainbow_Double_Flashing_Brightness_value = this.CurrentBrightness;
                    break;
                // Weather stores brightness only; speed is not kept for this style.
                case RdBtnStyleType.Style_Weather:
                    DataCenter.Weather_Brightness_value = this.CurrentBrightness;
                    break;

                // Other style values change neither DataCenter nor the UI_Style_* registry values.
                default:
                    break;
                }

                // Written on every apply that gets past the guards, whatever the style.
                CRegistry.SetKeyValue("LED", "CurrentPartPage", this.CurrentPartTag, RegistryValueKind.String);

                // Only the listed MainDevice strings set bApplyClick; any other device leaves it
                // at its current value, since it is not cleared here.
                switch (CLEDParser.List_PartItem[this.CurrentPartIndex].MainDevice)
                {
                case "VID_0D22&PID_0D60":
                case "VID_0D22&PID_0D70":
                case "VID_0D22&PID_0D7A":
                case "VID_0D22&PID_0D7B":
                case "VID_0D22&PID_0D7C":
                case "VID_0DB0&PID_0D11":
                case "VID_0DB0&PID_0D30":
                case "VID_0DB0&PID_0D20":
                case "VID_0DB0&PID_0D50":
                    this.bApplyClick = true;
                    break;

                default:
                    break;
                }

                // For the four chipset kinds listed, SettingData is emptied when CurrentStyleIndex
                // does not exceed the Style count of the part tempList[0] points to.
                if (this.tempList[0].Chipest[0] == SyncData.EnumChipest.DDR5 || this.tempList[0].Chipest[0] == SyncData.EnumChipest.DDR5_666 ||
                    this.tempList[0].Chipest[0] == SyncData.EnumChipest.TSOD || this.tempList[0].Chipest[0] == SyncData.EnumChipest.TSOD_888)
                {
                    //SPD
                    if (this.CurrentStyleIndex <= CLEDParser.List_PartItem[this.tempList[0].Index].Style.Count)
                    {
                        CRegistry.SetKeyValue("LED", "SettingData", "", RegistryValueKind.String);
                    }
                }

                // Select-all path: the cycle index is "ALL" and every part in tempList is updated,
                // except on SV items, where only the preceding list entry is updated.
                if (bSelectAllSwitchChecked)
                {
                    CRegistry.SetKeyValue("LED", "CycleNumberIndex", "ALL", RegistryValueKind.String);

                    // For SV items, the entry updated is the one just before tempList[0].Index in
                    // List_PartItem, so that Index must be at least 1.
                    if (this.tempList[0].ItemType.IndexOf("SV") > -1)
                    {
                        //Trio front
                        if (this.tempList[0].Chipest[0] == SyncData.EnumChipest.FixLightSpeed)
                        {
                            // Needs tempList to hold at least three entries; the value is "a,b",
                            // where a and b are the StyleSelectIndex of entries 1 and 2.
                            CRegistry.SetKeyValue("LED", "TRIO FRONT", this.tempList[1].StyleSelectIndex.ToString() + "," + this.tempList[2].StyleSelectIndex.ToString(), RegistryValueKind.String);
                        }

                        // Style, colour and effect settings are copied to the preceding entry, and
                        // RGBMode is turned off even when rainbow mode is checked.
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].LEDEffect = true;
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].StyleSelectIndex = this.CurrentStyleIndex;
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].RGBValue[0] = DataCenter.CurrentColorR;
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].RGBValue[1] = DataCenter.CurrentColorG;
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].RGBValue[2] = DataCenter.CurrentColorB;
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].RGBMode = false;

                        // The key name is "LED DIRECTION" followed by the first element of
                        // ExtendParameter1, which must be usable as an IList with at least one
                        // element.
                        CRegistry.SetKeyValue("LED", "LED DIRECTION" + ((System.Collections.IList)CLEDParser.List_PartItem[this.tempList[0].Index - 1].ExtendParameter1)[0].ToString(), "0", RegistryValueKind.String);

                        // Brightness[0] acts as the part's upper limit and Brightness[1] as the
                        // applied value; for example, with a limit of 10, a request of 12 stores
                        // 10 and a request of 7 stores 7.
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].Brightness[1] = this.CurrentBrightness > CLEDParser.List_PartItem[this.tempList[0].Index - 1].Brightness[0] ?
                            CLEDParser.List_PartItem[this.tempList[0].Index - 1].Brightness[0] :
                            this.CurrentBrightness;

                        // Speed[1] is capped at Speed[0] in the same way as brightness.
                        CLEDParser.List_PartItem[this.tempList[0].Index - 1].Speed[1] = this.CurrentSpeed > CLEDParser.List_PartItem[this.tempList[0].Index - 1].Speed[0] ?
                            CLEDParser.List_PartItem[this.tempList[0].Index - 1].Speed[0] :
                            this.CurrentSpeed;

                        // The select-all paths pass 3 as the status code; the single-part path
                        // passes 3 or 2 depending on the device type.
                        CLEDParser.SetSubSyncStatus(CLEDParser.List_PartItem[this.tempList[0].Index - 1].MainDevice, 3, CLEDParser.List_PartItem[this.tempList[0].Index - 1].Index);
                        CRegistry.SetKeyValue("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                    }
                    else
                    {
                        // Each part in tempList gets the effect turned on, a style, the colour and
                        // capped speed and brightness.
                        for (int i = 0; i < this.tempList.Count; i++)
                        {
                            CLEDParser.List_PartItem[this.tempList[i].Index].LEDEffect = true;

                            if(CLEDParser.List_PartItem[this.tempList[i].Index].DeviceName[0] == SyncData.EnumDeviceName.MS_SpectBW_DRGB)
                            {
                                // The style is matched by value against tempList[0]'s style at
                                // CurrentStyleIndex, because this device's style list can be in a
                                // different order; if there is no match, it falls back to position
                                // 1.
                                int index = CLEDParser.List_PartItem[this.tempList[i].Index].Style.FindIndex(x => x == CLEDParser.List_PartItem[this.tempList[0].Index].Style[this.CurrentStyleIndex]);
                                CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = (index > -1) ? index : 1;
                            }
                            else if (CLEDParser.List_PartItem[this.tempList[i].Index].DeviceName[0] == SyncData.EnumDeviceName.MS_Lite)
                            {
                                // Same lookup as above, but when no match is found the part keeps
                                // its previous StyleSelectIndex.
                                int index = CLEDParser.List_PartItem[this.tempList[i].Index].Style.FindIndex(x => x == CLEDParser.List_PartItem[this.tempList[0].Index].Style[this.CurrentStyleIndex]);
                                if (index > -1) CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = index;
                            }
                            else
                            {
                                if (IsNU126_Z490_Type)
                                {
                                    // On IsNU126_Z490_Type, some view-model indexes are stored
                                    // under different positions (4→3, 5→4, 6→5, 18→22, 20→24), and
                                    // any other index passes through; for example, a view index of
                                    // 5 is stored as 4. The single-part branch repeats the same
                                    // mapping.
                                    switch (this.viewModel.StyleSelectIndex)
                                    {
                                        case 4:
                                            CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = 3;
                                            break;
                                        case 5:
                                            CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = 4;
                                            break;
                                        case 6:
                                            CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = 5;
                                            break;
                                        case 18:
                                            CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = 22;
                                            break;
                                        case 20:
                                            CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = 24;
                                            break;
                                        default:
                                            CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = this.viewModel.StyleSelectIndex;
                                            break;
                                    }
                                }
                                else
                                    CLEDParser.List_PartItem[this.tempList[i].Index].StyleSelectIndex = this.viewModel.StyleSelectIndex;
                            }

                            // The colour is copied and RGBMode cleared for every part before the
                            // rainbow check below can turn RGBMode back on.
                            CLEDParser.List_PartItem[this.tempList[i].Index].RGBValue[0] = DataCenter.CurrentColorR;
                            CLEDParser.List_PartItem[this.tempList[i].Index].RGBValue[1] = DataCenter.CurrentColorG;
                            CLEDParser.List_PartItem[this.tempList[i].Index].RGBValue[2] = DataCenter.CurrentColorB;
                            CLEDParser.List_PartItem[this.tempList[i].Index].RGBMode = false;
                            try
                            {
                                // Here both index 3 and index 6 with rainbow checked turn on
                                // RGBMode. The single-part branch checks only index 6 and skips
                                // the colour copy in that case.
                                if ((this.viewModel.StyleSelectIndex == 3 && this.viewModel.Rainbow_Mode_checked) ||
                                        (this.viewModel.StyleSelectIndex == 6 && this.viewModel.Rainbow_Mode_checked))
                                    CLEDParser.List_PartItem[this.tempList[i].Index].RGBMode = true;
                            }
                            catch (Exception ex)
                            { ex.ToString(); }
                            CLEDParser.List_PartItem[this.tempList[i].Index].Brightness[1] =
                                this.CurrentBrightness > CLEDParser.List_PartItem[this.tempList[i].Index].Brightness[0] ?
                                CLEDParser.List_PartItem[this.tempList[i].Index].Brightness[0] :
                                this.CurrentBrightness;

                            CLEDParser.List_PartItem[this.tempList[i].Index].Speed[1] =
                                this.CurrentSpeed > CLEDParser.List_PartItem[this.tempList[i].Index].Speed[0] ?
                                CLEDParser.List_PartItem[this.tempList[i].Index].Speed[0] :
                                this.CurrentSpeed;
                        }

                        // SetCycleNum runs after every part has been updated and before the sync
                        // call.
                        SetCycleNum();

                        // A single sync call, keyed on tempList[0]'s MainDevice, covers all the
                        // parts just updated.
                        CLEDParser.SetSubSyncStatus(CLEDParser.List_PartItem[this.tempList[0].Index].MainDevice, 3, CLEDParser.List_PartItem[this.tempList[0].Index].Index);
                        CRegistry.SetKeyValue("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                    }
                }
                else
                {
                    // Single-part path: the cycle index is the selected part's position as a
                    // decimal string.
                    CRegistry.SetKeyValue("LED", "CycleNumberIndex", this.CurrentPartIndex.ToString(), RegistryValueKind.String);

                    // Collects a comma-separated list of the part indexes switched on below, with
                    // a trailing comma; for example, parts 2 and 5 give "2,5,".
                    string strCycleItemSwitchStatus = "";
                    // Only when the selected part's effect is currently off are the other tempList
                    // parts switched on alongside it.
                    if (!CLEDParser.List_PartItem[this.CurrentPartIndex].LEDEffect)
                    {
                        foreach (PartItem partItem in this.tempList)
                        {
                            if (partItem.Index != this.CurrentPartIndex)
                            {
                                partItem.LEDEffect = true;
                                strCycleItemSwitchStatus += partItem.Index.ToString() + ",";
                            }
                        }
                        // For an SV1 item, the entry just before tempList[0].Index is switched on
                        // as well.
                        if (CLEDParser.List_PartItem[this.CurrentPartIndex].ItemType == "SV1")
                            CLEDParser.List_PartItem[this.tempList[0].Index - 1].LEDEffect = true;

                        // With a single entry in tempList the switch list stays empty, and neither
                        // the registry write nor SaveData happens.
                        if (this.tempList.Count > 1)
                        {
                            CRegistry.SetKeyValue("LED", "ML_UI_Switch", strCycleItemSwitchStatus, RegistryValueKind.String);
                            CLEDParser.SaveData(true);
                        }
                    }
                    // The selected part is switched on whatever its state was, after the tempList
                    // parts handled above.
                    CLEDParser.List_PartItem[this.CurrentPartIndex].LEDEffect = true;
                    if (IsNU126_Z490_Type)
                    {
                        switch (this.viewModel.StyleSelectIndex)
                        {
                            case 4:
                                CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = 3;
                                break;
                            case 5:
                                CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = 4;
                                break;
                            case 6:
                                CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = 5;
                                break;
                            case 18:
                                CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = 22;
                                break;
                            case 20:
                                CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = 24;
                                break;
                            default:
                                CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = this.viewModel.StyleSelectIndex;
                                break;
                        }
                    }
                    else
                        CLEDParser.List_PartItem[this.CurrentPartIndex].StyleSelectIndex = this.viewModel.StyleSelectIndex;

                    // Rainbow with index 6 turns on RGBMode and keeps the part's stored RGBValue;
                    // any other case copies the current colour and clears RGBMode.
                    if ((this.viewModel.StyleSelectIndex == 6 && this.viewModel.Rainbow_Mode_checked))
                        CLEDParser.List_PartItem[this.CurrentPartIndex].RGBMode = true;
                    else
                    {
                        CLEDParser.List_PartItem[this.CurrentPartIndex].RGBValue[0] = DataCenter.CurrentColorR;
                        CLEDParser.List_PartItem[this.CurrentPartIndex].RGBValue[1] = DataCenter.CurrentColorG;
                        CLEDParser.List_PartItem[this.CurrentPartIndex].RGBValue[2] = DataCenter.CurrentColorB;
                        CLEDParser.List_PartItem[this.CurrentPartIndex].RGBMode = false;
                    }

                    // Brightness and speed are capped against the part's own limits in element 0,
                    // as in the select-all loop.
                    CLEDParser.List_PartItem[this.CurrentPartIndex].Brightness[1] = this.CurrentBrightness > CLEDParser.List_PartItem[this.CurrentPartIndex].Brightness[0] ?
                        CLEDParser.List_PartItem[this.CurrentPartIndex].Brightness[0] :
                        this.CurrentBrightness;

                    CLEDParser.List_PartItem[this.CurrentPartIndex].Speed[1] = this.CurrentSpeed > CLEDParser.List_PartItem[this.CurrentPartIndex].Speed[0] ?
                        CLEDParser.List_PartItem[this.CurrentPartIndex].Speed[0] :
                        this.CurrentSpeed;

                    // SetCycleNum runs after the part is updated and before the sync call, in the
                    // same order as the select-all path.
                    SetCycleNum();

                    // MS_Lite_Single parts sync with code 3 and skip the SettingData clearing;
                    // every other device syncs with code 2.
                    if (CLEDParser.List_PartItem[this.CurrentPartIndex].DeviceName[0] == SyncData.EnumDeviceName.MS_Lite_Single)
                        CLEDParser.SetSubSyncStatus(CLEDParser.List_PartItem[this.CurrentPartIndex].MainDevice, 3, CLEDParser.List_PartItem[this.CurrentPartIndex].Index);
                    else
                    {
                        // When the LED hardware selection has changed on an MS-7D78 board,
                        // SettingData is cleared once, before the sync. The flag is reset so later
                        // applies skip this step. MBmodel is the board's product name.
                        if (bSelectedLEDHWChanged && MBmodel.ToUpper().IndexOf("MS-7D78") > -1)
                        {
                            CRegistry.SetKeyValue("LED", "SettingData", "", RegistryValueKind.String);
                            bSelectedLEDHWChanged = false;
                        }
                        CLEDParser.SetSubSyncStatus(CLEDParser.List_PartItem[this.CurrentPartIndex].MainDevice, 2, CLEDParser.List_PartItem[this.CurrentPartIndex].Index);
                    }
                    // ML_UI_Apply is set after the sync call, as in both select-all paths.
                    CRegistry.SetKeyValue("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                }
                // Blocks the calling thread for 50 ms after the writes; this runs only when the
                // all-sync switch is off and a part is selected.
                Thread.Sleep(50);
            }
            // Cleared here, so the flag is true only while the apply above is running.
            this.bGK50_CustApply = false;
        }
    }
}
