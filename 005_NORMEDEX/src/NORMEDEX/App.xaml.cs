/*
 * Propagates the LED settings of the focused part to related entries in the shared
 * PellaTia.CLEDParser.List_PartItem list. Targets are chosen by chip type, an item-type substring,
 * the first device name and the selected style. The work runs in fixed stages: a switch on the
 * focused chip type copies or resets style, colour, speed and brightness; a block for ITE3 to ITE6
 * shares speed and brightness with the matching V0 entry and its devices; an Airflow block matches
 * styles by value; an Off block overrides all of these. Static flags kept between calls
 * (bNoSingleType, bITE4AllSyncType and bITE5AllSyncType) record that a group-wide style was
 * applied, so the next switch to another style can undo that change or push it once. The Aura and
 * ITE paths assume a part's related entries sit directly after it in the list.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NORMEDEX
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Carries the focused part's lighting over to linked parts, then saves the sync flag in
        /// the registry. The focused part is List_FocusIndex[0]. Its style, colour, speed and
        /// brightness are the source, and every other part is a target. Whether a part counts as
        /// linked depends on the focused part's first Chipest entry, its style, and each part's
        /// first DeviceName. The method only changes PellaTia.CLEDParser.List_PartItem and the two
        /// sync flags; it sends nothing to hardware.
        /// </summary>
        public static void SynchronizeApplyAllEffectData()
        {
            // Nothing runs, including the registry writes at the end, unless List_FocusIndex holds
            // at least one entry and its first value is a valid position in List_PartItem. Any
            // further entries in List_FocusIndex are never read.
            if (List_FocusIndex.Count > 0 && List_FocusIndex[0] > -1
                && List_FocusIndex[0] < PellaTia.CLEDParser.List_PartItem.Count)
            {
                // The style value the focused part shows, looked up through its StyleSelectIndex
                // in its own Style list. For example, StyleSelectIndex 2 with Style [Off, ON,
                // Breath] gives Breath. It is read once before any writes, so every later
                // comparison uses this value even where a sync loop rewrites the focused part's
                // own index.
                SyncData.EnumStyle CurrentStyle = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Style[
                    PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex];

                // Dispatch uses only the first Chipest entry of the focused part. This and later
                // code assume every part it touches has at least one Chipest and one DeviceName
                // entry. Chip types without a case here, such as ITE3 and ITE6, do nothing in this
                // switch but still reach the speed and brightness block after it.
                switch (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0])
                {
                // Window, Cableguide, Speedmetal and RTX3080Extremet focused parts share one rule
                // set: a listed style turns on sync across M0 parts, and any other style can undo
                // it.
                case SyncData.EnumChipest.Window:
                case SyncData.EnumChipest.Cableguide:
                case SyncData.EnumChipest.Speedmetal:
                case SyncData.EnumChipest.RTX3080Extremet:
                    // A focused part whose first DeviceName is M_I004M, M_I005M, M_I006M, M_I007M
                    // or M_MACHINE skips this group entirely. M_I003M is not excluded as a source
                    // here, although the loops below exclude it as a target.
                    if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I005M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I006M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I007M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_MACHINE)
                    {
                        // Twenty-eight styles start a group-wide sync. Any other style takes the
                        // default branch, which resets other parts only if a sync is currently
                        // recorded.
                        switch (CurrentStyle)
                        {
                        case SyncData.EnumStyle.MusicMode:
                        case SyncData.EnumStyle.FullLightMusic:
                        case SyncData.EnumStyle.MusicRipple:
                        case SyncData.EnumStyle.RIpple:
                        case SyncData.EnumStyle.MusicMeteor:
                        case SyncData.EnumStyle.Flicker:
                        case SyncData.EnumStyle.ON:
                        case SyncData.EnumStyle.Off:
                        case SyncData.EnumStyle.Candent:
                        case SyncData.EnumStyle.CandentMusic:
                        case SyncData.EnumStyle.Breath:
                        case SyncData.EnumStyle.Cosmos:
                        case SyncData.EnumStyle.Spectrum:
                        case SyncData.EnumStyle.SpectrumMusic:
                        case SyncData.EnumStyle.Aurora:
                        case SyncData.EnumStyle.AuroraMusic:
                        case SyncData.EnumStyle.Water:
                        case SyncData.EnumStyle.Sword:
                        case SyncData.EnumStyle.Firework:
                        case SyncData.EnumStyle.FireworkMusic:
                        case SyncData.EnumStyle.Wave:
                        case SyncData.EnumStyle.WaveMusic:
                        case SyncData.EnumStyle.Planet:
                        case SyncData.EnumStyle.PlanetMusic:
                        case SyncData.EnumStyle.Laser:
                        case SyncData.EnumStyle.LaserMusic:
                        case SyncData.EnumStyle.Tornado:
                        case SyncData.EnumStyle.TornadoMusic:
                            // Setting bNoSingleType marks a sync as active, so the next call with
                            // a style outside this list knows to reset the other parts. The flag
                            // persists between calls and is saved as a string at the end.
                            bNoSingleType = true;

                            // A target must have "M0" in its ItemType and a Style list long enough
                            // to hold the focused index. The copy is by position, not by style
                            // value. If the focused part has index 5 selected, a target with six
                            // or more styles gets its own sixth entry, and a target with five or
                            // fewer is skipped. The focused part also passes this filter and
                            // receives its own values.
                            for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                                if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1
                                    && PellaTia.CLEDParser.List_PartItem[i].Style.Count > PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex)
                                    if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I003M
                                        && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                                        && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I005M
                                        && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I006M
                                        && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I007M
                                        && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_MACHINE)
                                    {
                                        // The selected index, all three RGB channels, and slot 1
                                        // of Brightness and Speed are copied. Slot 0 of those
                                        // lists is read elsewhere as the value to restore, and
                                        // this method never writes it.
                                        PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex =
                                                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                        PellaTia.CLEDParser.List_PartItem[i].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                                        PellaTia.CLEDParser.List_PartItem[i].Speed[1]      = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                    }
                            break;
                        default:
                            // The reset runs only while a sync is recorded. If bNoSingleType is
                            // already false, choosing a non-listed style leaves every other part
                            // untouched.
                            if (bNoSingleType)
                            {
                                // The flag is cleared before the loop, so the reset happens once
                                // per switch away from a group style, and the value saved at the
                                // end reads False.
                                bNoSingleType = false;

                                // Each M0 part is judged by the style it currently shows, not by
                                // the focused style. This assumes every M0 part's StyleSelectIndex
                                // is within its Style list. The focused part shows a non-listed
                                // style, so it never matches and keeps its new setting.
                                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                                    if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1)
                                        switch (PellaTia.CLEDParser.List_PartItem[i].Style[
                                                PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex])
                                        {
                                        case SyncData.EnumStyle.MusicMode:
                                        case SyncData.EnumStyle.FullLightMusic:
                                        case SyncData.EnumStyle.MusicRipple:
                                        case SyncData.EnumStyle.RIpple:
                                        case SyncData.EnumStyle.MusicMeteor:
                                        case SyncData.EnumStyle.Flicker:
                                        case SyncData.EnumStyle.ON:
                                        case SyncData.EnumStyle.Off:
                                        case SyncData.EnumStyle.Candent:
                                        case SyncData.EnumStyle.CandentMusic:
                                        case SyncData.EnumStyle.Breath:
                                        case SyncData.EnumStyle.Cosmos:
                                        case SyncData.EnumStyle.Spectrum:
                                        case SyncData.EnumStyle.SpectrumMusic:
                                        case SyncData.EnumStyle.Aurora:
                                        case SyncData.EnumStyle.AuroraMusic:
                                        case SyncData.EnumStyle.Water:
                                        case SyncData.EnumStyle.Sword:
                                        case SyncData.EnumStyle.Firework:
                                        case SyncData.EnumStyle.FireworkMusic:
                                        case SyncData.EnumStyle.Wave:
                                        case SyncData.EnumStyle.WaveMusic:
                                        case SyncData.EnumStyle.Planet:
                                        case SyncData.EnumStyle.PlanetMusic:
                                        case SyncData.EnumStyle.Laser:
                                        case SyncData.EnumStyle.LaserMusic:
                                        case SyncData.EnumStyle.Tornado:
                                        case SyncData.EnumStyle.TornadoMusic:
                                            // These are the same device-name exclusions as in the
                                            // sync loop, so parts the sync never touched are not
                                            // reset either.
                                            if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I003M
                                                && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                                                && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I005M
                                                && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I006M
                                                && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I007M
                                                && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_MACHINE)
                                            {
                                                // The reset state is Monochrome, RGB 255,0,0,
                                                // Speed[1] of 1, and Brightness[1] restored from
                                                // Brightness[0]. When a part's Style list has no
                                                // Monochrome entry, FindIndex returns -1 and that
                                                // value is stored as it is.
                                                PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => (x == SyncData.EnumStyle.Monochrome));
                                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = 255;
                                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 0;
                                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 0;
                                                PellaTia.CLEDParser.List_PartItem[i].Brightness[1] = PellaTia.CLEDParser.List_PartItem[i].Brightness[0];
                                                PellaTia.CLEDParser.List_PartItem[i].Speed[1] = 1;
                                            }
                                            break;
                                        }
                            }
                            break;
                        }
                    }
                    break;
                // MysticBox, MysticLight, Lightbar and Airflow focused parts use a second style
                // list, but they share bNoSingleType with the first group. A sync started from a
                // Window part can therefore be reset from a MysticBox part using this group's
                // rules, and the reverse also holds.
                case SyncData.EnumChipest.MysticBox:
                case SyncData.EnumChipest.MysticLight:
                case SyncData.EnumChipest.Lightbar:
                case SyncData.EnumChipest.Airflow:
                    // These are the same focused-device exclusions as in the first group. An
                    // Airflow focused part with one of these names is handled later by the
                    // value-matching block after the switch.
                    if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I005M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I006M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I007M
                        && PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_MACHINE)
                    {
                        // This list of sixteen styles lacks the first group's ripple, meteor,
                        // firework, wave, planet, laser, tornado, water and sword styles. It adds
                        // DoubleFlashing, Lightning, Marquee, ColorRing, Energy and Clock.
                        switch (CurrentStyle)
                        {
                        case SyncData.EnumStyle.Flicker:
                        case SyncData.EnumStyle.ON:
                        case SyncData.EnumStyle.Off:
                        case SyncData.EnumStyle.Candent:
                        case SyncData.EnumStyle.CandentMusic:
                        case SyncData.EnumStyle.Breath:
                        case SyncData.EnumStyle.Cosmos:
                        case SyncData.EnumStyle.Aurora:
                        case SyncData.EnumStyle.AuroraMusic:
                        case SyncData.EnumStyle.Spectrum:
                        case SyncData.EnumStyle.DoubleFlashing:
                        case SyncData.EnumStyle.Lightning:
                        case SyncData.EnumStyle.Marquee:
                        case SyncData.EnumStyle.ColorRing:
                        case SyncData.EnumStyle.Energy:
                        case SyncData.EnumStyle.Clock:
                            bNoSingleType = true;

                            // Each of the three branches runs the same filter and copies only the
                            // selected index and the RGB channels. Unlike the first group, speed
                            // and brightness keep each target's own values.
                            switch (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0])
                            {
                            case SyncData.EnumChipest.MysticBox:
                            case SyncData.EnumChipest.Lightbar:
                                // A target needs "M0" in its ItemType and a Style list longer than
                                // the focused index. Any part whose first DeviceName is one of the
                                // six excluded names, M_I003M included, is skipped by continue.
                                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                                    if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1
                                        && PellaTia.CLEDParser.List_PartItem[i].Style.Count > PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex)
                                        if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I004M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I005M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I006M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I007M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_MACHINE
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I003M)
                                            continue;
                                        else
                                        {
                                            PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex =
                                                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                        }
                                break;
                            // A focused MysticLight part uses the same target filter and copy as
                            // MysticBox and Lightbar.
                            case SyncData.EnumChipest.MysticLight:
                                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                                    if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1
                                        && PellaTia.CLEDParser.List_PartItem[i].Style.Count > PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex)
                                        if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I004M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I005M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I006M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I007M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_MACHINE
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I003M)
                                            continue;
                                        else
                                        {
                                            PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex =
                                                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                        }
                                break;
                            // A focused Airflow part with a device name outside the excluded set
                            // also uses this filter and copy. Airflow parts with those names are
                            // handled in the block after the switch.
                            case SyncData.EnumChipest.Airflow:
                                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                                    if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1
                                        && PellaTia.CLEDParser.List_PartItem[i].Style.Count > PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex)
                                        if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I004M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I005M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I006M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I007M
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_MACHINE
                                            || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I003M)
                                            continue;
                                        else
                                        {
                                            PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex =
                                                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                            PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                        }
                                break;
                            }
                            break;
                        default:
                            // This is the undo path for this group, entered at most once after
                            // each sync, as in the first group.
                            if (bNoSingleType)
                            {
                                bNoSingleType = false;

                                // An M0 part qualifies when its current style is one of the same
                                // sixteen styles as the sync list. That target's own first Chipest
                                // entry then picks the rule. M0 parts of other chip types, such as
                                // Window, match no case and stay unchanged even if they show one
                                // of these styles.
                                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                                    if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1)
                                        if (PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Off
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.ON
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Cosmos
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Flicker
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Breath
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.DoubleFlashing
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Aurora
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Spectrum
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.AuroraMusic
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Candent
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.CandentMusic
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Lightning
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Marquee
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.ColorRing
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Energy
                                            || PellaTia.CLEDParser.List_PartItem[i].Style[PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex] == SyncData.EnumStyle.Clock
                                            )
                                            switch (PellaTia.CLEDParser.List_PartItem[i].Chipest[0])
                                            {
                                            case SyncData.EnumChipest.MysticBox:
                                            case SyncData.EnumChipest.Lightbar:
                                                // For MysticBox and Lightbar targets, the focused
                                                // part and the six excluded device names are
                                                // skipped.
                                                if (i == List_FocusIndex[0]
                                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I004M
                                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I005M
                                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I006M
                                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I007M
                                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_MACHINE
                                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I003M)
                                                    continue;
                                                else
                                                {
                                                    // The target is set to Monochrome, with a missing
                                                    // entry giving -1 as in the first group's reset. Red
                                                    // is always 255, and bDefaultWhite picks the other
                                                    // two channels: true gives white 255,255,255, false
                                                    // gives red 255,0,0. Unlike the first group's reset,
                                                    // speed and brightness are left as they are.
                                                    PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => (x == SyncData.EnumStyle.Monochrome));
                                                    PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = 255;
                                                    if (bDefaultWhite)
                                                    {
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 255;
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 255;
                                                    }
                                                    else
                                                    {
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 0;
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 0;
                                                    }
                                                }
                                                break;
                                            case SyncData.EnumChipest.MysticLight:
                                                // A MysticLight target is reset only when the
                                                // focused part is not M_I004M, the target is not the
                                                // focused part, and the target's device name is
                                                // outside the excluded set.
                                                if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                                                    && i != List_FocusIndex[0]
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I005M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I006M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I007M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_MACHINE
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I003M)
                                                {
                                                    // This is the same Monochrome reset as for MysticBox
                                                    // and Lightbar, with bDefaultWhite choosing white or
                                                    // red.
                                                    PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => (x == SyncData.EnumStyle.Monochrome));
                                                    PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = 255;
                                                    if (bDefaultWhite)
                                                    {
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 255;
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 255;
                                                    }
                                                    else
                                                    {
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 0;
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 0;
                                                    }
                                                }
                                                break;
                                            case SyncData.EnumChipest.Airflow:
                                                // Airflow targets use the same conditions as
                                                // MysticLight targets before the Monochrome reset.
                                                if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                                                    && i != List_FocusIndex[0]
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I004M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I005M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I006M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I007M
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_MACHINE
                                                    && PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] != SyncData.EnumDeviceName.M_I003M)
                                                {
                                                    PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => (x == SyncData.EnumStyle.Monochrome));
                                                    PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = 255;
                                                    if (bDefaultWhite)
                                                    {
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 255;
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 255;
                                                    }
                                                    else
                                                    {
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 0;
                                                        PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 0;
                                                    }
                                                }
                                                break;
                                            }
                            }
                            break;
                        }
                    }
                    break;
                // An Aura focused part acts only when its ItemType contains "V0". It then writes
                // fixed style indices into the entries two and three places after it. Both
                // positions must lie inside List_PartItem and belong to the same device.
                case SyncData.EnumChipest.Aura:
                    if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ItemType.IndexOf("V0") > -1)
                    {
                        switch (CurrentStyle)
                        {
                        // Four colour styles map to fixed indices, and both following entries get
                        // the same one: PaleYellow 1, Lime 2, Green 3, China 4.
                        case SyncData.EnumStyle.PaleYellow:
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 2].StyleSelectIndex = 1;
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 3].StyleSelectIndex = 1;
                            break;
                        case SyncData.EnumStyle.Lime:
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 2].StyleSelectIndex = 2;
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 3].StyleSelectIndex = 2;
                            break;
                        case SyncData.EnumStyle.Green:
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 2].StyleSelectIndex = 3;
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 3].StyleSelectIndex = 3;
                            break;
                        case SyncData.EnumStyle.China:
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 2].StyleSelectIndex = 4;
                            PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 3].StyleSelectIndex = 4;
                            break;
                        default:
                            // Any other style restores the two entries from the "TRIO FRONT" value
                            // under "LED", split on commas. For example, "3,2" sets the entry two
                            // places on to 3 and the one three places on to 2.
                            String[] Control_ITE5 = PellaTia.CRegistry.GetKeyValue("LED", "TRIO FRONT").Split(',');

                            // Each field is parsed in its own try, so one bad field does not
                            // affect the other. With the value "7", the first entry gets 7, and
                            // reading the missing second field throws, so that entry falls back to
                            // 1. A non-numeric field also falls back to 1.
                            try
                            {
                                PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 2].StyleSelectIndex = Convert.ToInt32(Control_ITE5[0]);
                            }
                            catch
                            {
                                PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 2].StyleSelectIndex = 1;
                            }
                            try
                            {
                                PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 3].StyleSelectIndex = Convert.ToInt32(Control_ITE5[1]);
                            }
                            catch
                            {
                                PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0] + 3].StyleSelectIndex = 1;
                            }
                            break;
                        }
                    }
                    break;
                // indexITE4 is the first int of the focused part's ExtendParameter1, which must be
                // a non-empty List<int>. It selects this controller's slot in bITE4AllSyncType and
                // must be within that array. iv will hold the position of the matching V0 entry.
                case SyncData.EnumChipest.ITE4:
                    int indexITE4 = ((List<int>)PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ExtendParameter1)[0],
                        iv = -1;

                    switch (CurrentStyle)
                    {
                    // These five styles, and Flicker when RGBMode is on, put this controller into
                    // all-sync: the flag is set and the focused settings go to its device entries.
                    case SyncData.EnumStyle.Monochrome:
                    case SyncData.EnumStyle.Cascade:
                    case SyncData.EnumStyle.Meteor:
                    case SyncData.EnumStyle.BadaRRain:
                    case SyncData.EnumStyle.Stack:
                        // The flag stays set across calls. Later changes keep being pushed while a
                        // sync style is chosen, and the first non-sync choice is pushed once
                        // before the flag clears.
                        bITE4AllSyncType[indexITE4] = true;

                        try
                        {
                            // The lookup finds the first entry whose ItemType contains "V0" and
                            // whose ExtendParameter1 starts with indexITE4. The && evaluates the
                            // cast only for V0 entries. If a V0 entry scanned before the match
                            // lacks a non-empty List<int>, the lookup throws, the empty catch
                            // absorbs it, and iv stays -1, so nothing is copied.
                            iv = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITE4));
                        }
                        catch
                        {

                        }

                        // The devices of that V0 entry are the entries directly after it, one per
                        // DeviceName entry. With iv 10 and three names, v runs from 1 to 3 and
                        // entries 11, 12 and 13 are written. A V0 entry with only one name gets
                        // nothing, and all of those following positions must exist.
                        if (iv > -1 && PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count > 1)
                            for (int v = 1; v <= PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count; v++)
                            {
                                // LEDEffect and RGBMode are copied along with the index, colour,
                                // speed and brightness. The M0 sync above copies neither of them.
                                PellaTia.CLEDParser.List_PartItem[iv + v].LEDEffect = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].LEDEffect;
                                PellaTia.CLEDParser.List_PartItem[iv + v].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                PellaTia.CLEDParser.List_PartItem[iv + v].RGBMode = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode;
                                PellaTia.CLEDParser.List_PartItem[iv + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                PellaTia.CLEDParser.List_PartItem[iv + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                            }
                        break;
                    // Flicker depends on RGBMode. With RGBMode on, it behaves like the sync styles
                    // above. With RGBMode off, it behaves like the default branch: it pushes once
                    // if the flag is set, then clears the flag.
                    case SyncData.EnumStyle.Flicker:
                        if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode)
                        {
                            // Flicker with RGBMode on starts or continues all-sync for this
                            // controller, exactly as the five listed styles do.
                            bITE4AllSyncType[indexITE4] = true;


                            try
                            {
                                iv = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITE4));
                            }
                            catch
                            {

                            }

                            if (iv > -1 && PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count > 1)
                                for (int v = 1; v <= PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count; v++)
                                {
                                    PellaTia.CLEDParser.List_PartItem[iv + v].LEDEffect = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].LEDEffect;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBMode = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                                }
                        }
                        else
                            if (bITE4AllSyncType[indexITE4])
                        {
                            try
                            {
                                iv = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITE4));
                            }
                            catch
                            {

                            }

                            if (iv > -1 && PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count > 1)
                                for (int v = 1; v <= PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count; v++)
                                {
                                    PellaTia.CLEDParser.List_PartItem[iv + v].LEDEffect = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].LEDEffect;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBMode = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                                }

                            // After this clear, a later Flicker with RGBMode off copies nothing
                            // until a sync style sets the flag again.
                            bITE4AllSyncType[indexITE4] = false;
                        }
                        break;
                    // Every other style pushes once and clears if the flag is set. Otherwise it
                    // leaves the devices alone.
                    default:
                        if (bITE4AllSyncType[indexITE4])
                        {
                            try
                            {
                                iv = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITE4));
                            }
                            catch
                            {

                            }

                            if (iv > -1 && PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count > 1)
                                for (int v = 1; v <= PellaTia.CLEDParser.List_PartItem[iv].DeviceName.Count; v++)
                                {
                                    PellaTia.CLEDParser.List_PartItem[iv + v].LEDEffect = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].LEDEffect;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].RGBMode = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode;
                                    PellaTia.CLEDParser.List_PartItem[iv + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                    PellaTia.CLEDParser.List_PartItem[iv + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                                }

                            bITE4AllSyncType[indexITE4] = false;
                        }
                        break;
                    }
                    break;
                // ITE5 follows the ITE4 pattern with its own array, bITE5AllSyncType, and nine
                // sync styles. Here Flicker always counts as a sync style, whatever RGBMode is, so
                // there is no separate Flicker branch.
                case SyncData.EnumChipest.ITE5:
                    int indexITE5 = ((List<int>)PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ExtendParameter1)[0],
                        iVGA = -1;

                    switch (CurrentStyle)
                    {
                    case SyncData.EnumStyle.Monochrome:
                    case SyncData.EnumStyle.Flicker:
                    case SyncData.EnumStyle.Cascade:
                    case SyncData.EnumStyle.MusicCascade:
                    case SyncData.EnumStyle.BadaRRain:
                    case SyncData.EnumStyle.Matrix:
                    case SyncData.EnumStyle.Meteor:
                    case SyncData.EnumStyle.MusicBadaRRain:
                    case SyncData.EnumStyle.Stack:
                        // The registry writes at the end of this method cover bITE4AllSyncType but
                        // not this array.
                        bITE5AllSyncType[indexITE5] = true;

                        try
                        {
                            iVGA = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITE5));
                        }
                        catch
                        {

                        }

                        if (iVGA > -1 && PellaTia.CLEDParser.List_PartItem[iVGA].DeviceName.Count > 1)
                            for (int v = 1; v <= PellaTia.CLEDParser.List_PartItem[iVGA].DeviceName.Count; v++)
                            {
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].LEDEffect = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].LEDEffect;
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBMode = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode;
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                PellaTia.CLEDParser.List_PartItem[iVGA + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                            }
                        break;
                    // If the flag is set, a style outside the nine pushes the focused settings to
                    // the devices once and clears the flag. Otherwise the devices are untouched.
                    default:
                        if (bITE5AllSyncType[indexITE5])
                        {
                            try
                            {
                                iVGA = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITE5));
                            }
                            catch
                            {

                            }

                            if (iVGA > -1 && PellaTia.CLEDParser.List_PartItem[iVGA].DeviceName.Count > 1)
                                for (int v = 1; v <= PellaTia.CLEDParser.List_PartItem[iVGA].DeviceName.Count; v++)
                                {
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].LEDEffect = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].LEDEffect;
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].StyleSelectIndex;
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].RGBMode = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBMode;
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                    PellaTia.CLEDParser.List_PartItem[iVGA + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                                }

                            bITE5AllSyncType[indexITE5] = false;
                        }
                        break;
                    }
                    break;
                default:
                    break;
                }

                // After the chip switch, any ITE3, ITE4, ITE5 or ITE6 focused part shares its
                // Speed[1] and Brightness[1] with its V0 entry and that entry's devices, whatever
                // style is chosen and whatever the all-sync flags hold. For ITE3 and ITE6 this is
                // the only effect of the method apart from the Off block and the registry writes.
                if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0] == SyncData.EnumChipest.ITE3
                    || PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0] == SyncData.EnumChipest.ITE4
                    || PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0] == SyncData.EnumChipest.ITE5
                    || PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0] == SyncData.EnumChipest.ITE6)
                {
                    // This uses the same lookup as the ITE cases. A throwing scan leaves iVGA at
                    // -1 and skips the copy.
                    int indexITEs = ((List<int>)PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ExtendParameter1)[0],
                        iVGA = -1;

                    try
                    {
                        iVGA = PellaTia.CLEDParser.List_PartItem.FindIndex(x => (x.ItemType.IndexOf("V0") > -1 && ((List<int>)x.ExtendParameter1)[0] == indexITEs));
                    }
                    catch
                    {

                    }

                    // The loop starts at 0, so the V0 entry itself is included. With iVGA 10 and
                    // two DeviceName entries, entries 10, 11 and 12 get the focused speed and
                    // brightness.
                    if (iVGA > -1 && PellaTia.CLEDParser.List_PartItem[iVGA].DeviceName.Count > 1)
                        for (int v = 0; v <= PellaTia.CLEDParser.List_PartItem[iVGA].DeviceName.Count; v++)
                        {
                            PellaTia.CLEDParser.List_PartItem[iVGA + v].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                            PellaTia.CLEDParser.List_PartItem[iVGA + v].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                        }
                }

                // Airflow focused parts named M_I004M to M_I007M or M_MACHINE, which the MysticBox
                // group skipped, sync here with every M0 part carrying one of those same five
                // names. M_I003M parts are not included.
                if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Chipest[0] == SyncData.EnumChipest.Airflow)
                {
                    switch (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].DeviceName[0])
                    {
                    case SyncData.EnumDeviceName.M_I004M:
                    case SyncData.EnumDeviceName.M_I005M:
                    case SyncData.EnumDeviceName.M_I006M:
                    case SyncData.EnumDeviceName.M_I007M:
                    case SyncData.EnumDeviceName.M_MACHINE:
                        for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                            if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1)
                                if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I004M
                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I005M
                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I006M
                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_I007M
                                    || PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == SyncData.EnumDeviceName.M_MACHINE)
                                {
                                    // Styles are matched by value rather than by index, because
                                    // target lists may be ordered differently. A target with
                                    // [Monochrome, Breath, Off] and CurrentStyle Off gets index 2.
                                    // A target lacking the style gets 0.
                                    int CurrentMatchStyle = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => x == CurrentStyle);

                                    PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = CurrentMatchStyle > -1 ? CurrentMatchStyle : 0;
                                    PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0];
                                    PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1];
                                    PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2];
                                    PellaTia.CLEDParser.List_PartItem[i].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1];
                                    PellaTia.CLEDParser.List_PartItem[i].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1];
                                }
                        break;
                    default:
                        break;
                    }
                }

                // Off is handled last so it overrides whatever the blocks above wrote. For
                // example, a Window part set to Off first copies its index to M0 targets, then
                // this block rewrites every M0 part. The focused part's ItemType decides the
                // scope.
                if (CurrentStyle == SyncData.EnumStyle.Off)
                {
                    // When the focused part is M0, every M0 part is switched off, whatever its
                    // device name or chip type.
                    if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ItemType.IndexOf("M0") > -1)
                    {
                        for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                        {
                            if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("M0") > -1)
                            {
                                int CurrentMatchStyle = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => (x == SyncData.EnumStyle.Off));

                                // Off's position is used only when it is greater than 0. When Off
                                // is at position 0 or missing (-1), index 1 is stored instead. For
                                // example, [Monochrome, Off] gives 1.
                                PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = CurrentMatchStyle > 0 ? CurrentMatchStyle : 1;
                                // Each part turned off gets RGB 255,0,0, and slot 1 of Speed and
                                // Brightness is restored from slot 0.
                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = 255;
                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 0;
                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 0;
                                PellaTia.CLEDParser.List_PartItem[i].Speed[1] = PellaTia.CLEDParser.List_PartItem[i].Speed[0];
                                PellaTia.CLEDParser.List_PartItem[i].Brightness[1] = PellaTia.CLEDParser.List_PartItem[i].Brightness[0];
                            }
                        }
                    }
                    else if (PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ItemType.IndexOf("V") > -1)
                    {
                        for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                        {
                            if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("V") > -1
                                && ((List<int>)PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].ExtendParameter1)[0] == ((List<int>)PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1)[0])
                            {
                                PellaTia.CLEDParser.List_PartItem[i].StyleSelectIndex = PellaTia.CLEDParser.List_PartItem[i].Style.FindIndex(x => (x == SyncData.EnumStyle.Off));
                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[0] = 255;
                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[1] = 0;
                                PellaTia.CLEDParser.List_PartItem[i].RGBValue[2] = 0;
                                PellaTia.CLEDParser.List_PartItem[i].Speed[1] = PellaTia.CLEDParser.List_PartItem[i].Speed[0];
                                PellaTia.CLEDParser.List_PartItem[i].Brightness[1] = PellaTia.CLEDParser.List_PartItem[i].Brightness[0];
                            }
                        }
                    }
                    else
                    {
                        // For any other item type, only the focused part's colour, speed and
                        // brightness are reset. Its StyleSelectIndex already points at Off.
                        PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[0] = 255;
                        PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[1] = 0;
                        PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].RGBValue[2] = 0;
                        PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Speed[0];
                        PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[1] = PellaTia.CLEDParser.List_PartItem[List_FocusIndex[0]].Brightness[0];
                    }
                }

                // Both flags are stored as strings. bool.ToString gives "True" or "False", and the
                // array is joined with commas, for example "True,False,False" for three
                // controllers. The write happens on every call that passes the focus guard, even
                // when nothing above changed.
                PellaTia.CRegistry.SetKeyValue("LED", "NoSingleType", bNoSingleType.ToString(), RegistryValueKind.String);
                PellaTia.CRegistry.SetKeyValue("LED", "bITE4AllSyncType", string.Join(",", bITE4AllSyncType), RegistryValueKind.String);
            }
        }
    }
}
