/*
 * Turns one VFXInfo effect request into lighting commands for three outputs: the PhilipsHue and
 * nanolight ambient lights and the LightDevice peripherals. setVFX first handles the reserved ids
 * 255 (restore) and 1 (all off) for any type. It then handles the keyboard-only request of type 0,
 * and finally uses per-type switch tables keyed by vfx_id for types 2 through 7. In those tables
 * the ambient lights are driven on a thread-pool task from colors_ambilight, while LightDevice is
 * called on the caller's thread from colors and profiles, all indexed by current_profile. Nothing
 * waits for the tasks, so ambient and device updates run concurrently and finish in no fixed
 * order.
 */
using System;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Management;
using System.Windows.Threading;

namespace NORMEDEX
{
    public partial class MainLoopForSDK
    {
        /// <summary>
        /// Applies one effect request and returns as soon as any synchronous LightDevice call has
        /// finished and any ambient task has been queued. Nothing is returned, and failures show up
        /// only in the error log. A vfx_id with no case in its type's table, or a type value
        /// outside 0 and 2 through 7, falls through every branch and changes no light. The request
        /// is still recorded in _CurrentVfxInfo in that case.
        /// </summary>
        private void setVFX(VFXInfo _vfxinfo)
        {
            // bGlobalOnOff gates the whole method: when it is false the request is dropped
            // outright, including the _CurrentVfxInfo update, so _CurrentVfxInfo keeps whatever
            // was stored while the switch was last on.
            if (bGlobalOnOff)
            {
                // Stored before any branch is chosen, so it reflects the latest accepted request
                // even when that request matches no case, fails the profile-index guard below or
                // throws inside its case.
                _CurrentVfxInfo = _vfxinfo;
                // Ids 255 and 1 are tested before type, so they keep their meaning for every type
                // value. For example, type 4 with vfx_id 255 takes this restore branch and never
                // reaches the type-4 table.
                if (_vfxinfo.vfx_id == 255)
                {
                    //No IC Fusion Effect:None
                    try
                    {
                        // Clearing the two ambient devices runs on the thread pool, so their calls
                        // do not hold up the caller. The returned task is neither awaited nor
                        // kept, so an exception thrown by SetClear stays inside that task and does
                        // not reach the catch at the end of this branch.
                        Task.Factory.StartNew(() =>
                        {
                            PhilipsHue.SetClear();
                            nanolight.SetClear();
                        });

                        // A second, independent task repaints the non-keyboard devices and then
                        // handles the keyboard. It runs in parallel with the clearing task above,
                        // so the order in which the ambient lights clear and the devices repaint
                        // is not fixed.
                        Task.Factory.StartNew(() =>
                        {
                            // Non-blocking entry gate: CompareExchange writes 1 only if the flag
                            // holds 0 and returns the old value, so only a task that sees 0 goes
                            // in. A task that finds 1 skips the repaint instead of queuing behind
                            // the lock, so two restore requests close together yield one repaint,
                            // not two. The keyboard step further down still runs for a task that
                            // skipped.
                            if (System.Threading.Interlocked.CompareExchange(ref _lockNZoneOtherDeviceFlag, 1, 0) == 0)
                            {
                                // The lock serialises this repaint with any other code that takes
                                // NZoneOtherDeviceLocker, including callers that do not use the
                                // flag above.
                                lock (NZoneOtherDeviceLocker)
                                {
                                    try
                                    {
                                        // Repaints every device except the keyboard with
                                        // DynamicDefaultColor as it is when the task runs, not
                                        // when it was queued. Because the vfx_id 1 branch zeroes
                                        // that color, a restore after a turn-off repaints these
                                        // devices black.
                                        LightDevice.Set_Style_StaticWithOutKeyboard(0, DynamicDefaultColor.r, DynamicDefaultColor.g, DynamicDefaultColor.b);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Only ex.Source is logged, not the message. The catch
                                        // sits inside the lock, so the lock is released normally
                                        // and the flag reset below is still reached after a failed
                                        // repaint.
                                        App.LogMessage.WriteErrLog(string.Format("API Error : {0}", ex.Source));
                                    }
                                }
                                // Brings the flag from 1 back to 0 so the next restore can enter.
                                // It sits inside the if, so only the task that set the flag resets
                                // it, which keeps the flag at 0 or 1; a task that skipped the
                                // repaint never touches it.
                                System.Threading.Interlocked.Decrement(ref _lockNZoneOtherDeviceFlag);
                            }

                            // The keyboard step is outside the gate, so every restore task reaches
                            // it, including one that skipped the repaint because another was in
                            // progress.
                            try
                            {
                                // While IsHotKeyWorking is true the keyboard is left as it is, so
                                // whatever the keyboard shows at that moment is not overwritten by
                                // this restore.
                                if(!LightDevice.IsHotKeyWorking)
                                {
                                    // The keyboard gets all zeros rather than DynamicDefaultColor,
                                    // so after a restore the keyboard is dark while the other
                                    // devices show the default color.
                                    LightDevice.Set_LED_Static_Keyboard_Thread(0, 0, 0, 0);
                                }
                            }
                            catch (Exception ex)
                            {
                                App.LogMessage.WriteErrLog(string.Format("API Error : {0}", ex.Source));
                            }
                        });
                    }
                    catch (Exception)
                    {
                        // Reached only if queuing one of the two tasks throws. Exceptions raised
                        // later inside either task body never arrive here, and the exception
                        // object itself is not logged.
                        App.LogMessage.WriteErrLog(string.Format("API VFX : clear."));
                    }
                }

                else if (_vfxinfo.vfx_id == 1)
                {
                    //No IC Fusion Effect:Turn off all
                    try
                    {
                        // The turn-off for the ambient lights goes to the thread pool. Both
                        // devices receive black with the same trailing arguments, and the task is
                        // not awaited.
                        Task.Factory.StartNew(() =>
                        {
                            // Each ambient API has its own RGBColor type, API_PhilipsHue.RGBColor
                            // here and API_Nanoleaf.RGBColor on the next line, so the same black
                            // is built once per device.
                            PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(0, 0, 0),0,5,0,0,1);
                            nanolight.SetColor(new API_Nanoleaf.RGBColor(0, 0, 0), 0, 5, 0, 0, 1);
                        });

                        // Runs on the calling thread at the same time as the ambient task, so
                        // LightDevice may go dark before or after the ambient lights.
                        LightDevice.Set_Style_Off();
                        // Zeroing DynamicDefaultColor is what makes a later vfx_id 255 restore
                        // repaint the non-keyboard devices black instead of the previous default.
                        // The three channels are written one at a time, so a restore task that
                        // reads them during these writes can see a mix of old and new values.
                        DynamicDefaultColor.r = 0;
                        DynamicDefaultColor.g = 0;
                        DynamicDefaultColor.b = 0;
                    }
                    catch (Exception)
                    {
                        // Logged when scheduling the task or Set_Style_Off throws. If
                        // Set_Style_Off throws, the three DynamicDefaultColor assignments after it
                        // are skipped and the old default color stays in place.
                        App.LogMessage.WriteErrLog(string.Format("API VFX : none (black)."));
                    }
                }

                else if (_vfxinfo.type == 0)
                {
                    // Type 0 only defines vfx_id 2; any other id of type 0 changes nothing. This
                    // keyboard blanking does not consult IsHotKeyWorking the way the restore path
                    // does, and it leaves the ambient lights and other devices untouched.
                    if (_vfxinfo.vfx_id == 2)
                    {
                        //No IC Fusion Effect:keyboard black
                        try
                        {
                            // The same all-zero keyboard call the restore path makes, but run
                            // synchronously on the caller's thread, so a slow keyboard call delays
                            // the return of setVFX.
                            LightDevice.Set_LED_Static_Keyboard_Thread(0, 0, 0, 0);
                        }
                        catch (Exception)
                        {
                            // The exception is discarded and a fixed text is logged, so the log
                            // does not say why the keyboard call failed.
                            App.LogMessage.WriteErrLog(string.Format("API VFX : keyboard black."));
                        }
                    }
                }
                else
                {
                    // current_profile chooses which entry of the parallel per-profile lists
                    // colors, colors_ambilight and profiles applies. Every lookup below uses this
                    // one local, and the lambdas capture the local rather than re-reading
                    // current_profile.
                    int iProfileIndex = _vfxinfo.current_profile;
                    // All three lists must have an entry at iProfileIndex before any type table
                    // runs. Example: with current_profile 2 and colors.Count 2, the test 2 > 2
                    // fails, so the request is dropped without a log entry and no light changes.
                    if (_vfxinfo.colors.Count > iProfileIndex && _vfxinfo.colors_ambilight.Count > iProfileIndex && _vfxinfo.profiles.Count > iProfileIndex)
                    {
                        // Types 2 to 7 each own a switch on vfx_id, and the ids are numbered
                        // separately per type, so vfx_id 4 is a level-up effect in type 2 but a
                        // death effect in type 3. Ids 1 and 255 never get this far because the
                        // earlier branches take them.
                        if (_vfxinfo.type == 2)
                        {
                            // Ids 0, 1, 7 and any value above 27 have no case in this type-2 table
                            // and do nothing; 1 never arrives here anyway.
                            switch (_vfxinfo.vfx_id)
                            {
                                // Each case here has two independent halves: a task drives the
                                // ambient lights from colors_ambilight[iProfileIndex], then
                                // LightDevice gets the first entry of colors[iProfileIndex] plus
                                // profiles[iProfileIndex]. A short ambient list skips only the
                                // ambient effect, and an empty keyboard color list skips only the
                                // LightDevice call.
                                case 2:
                                    //SDK VFX:ACOD/Animus Login
                                    try
                                    {
                                        // The lambda reads _vfxinfo and iProfileIndex when it runs
                                        // on the pool thread, which can be after setVFX has
                                        // returned.
                                        Task.Factory.StartNew(() =>
                                        {
                                            // The breath call reads indices 0, 1 and 2, hence
                                            // Count > 2. With two or fewer ambient colors the
                                            // ambient lights keep whatever they were showing.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                // Both ambient devices receive the same three colors
                                                // and identical trailing arguments, so they run the
                                                // same breath at the same time.
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        // Only entry 0 of the keyboard color list is sent, so one
                                        // color is enough to pass this guard.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // The first color's r, g and b go as separate byte
                                            // arguments, followed by the profile value for the
                                            // selected profile.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        // The bare catch covers task scheduling and the
                                        // synchronous LightDevice call, not the task body. The
                                        // exception is dropped and only vfx_description is logged
                                        // with this type's prefix.
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Case 3 makes exactly the same calls with the same arguments as
                                // case 2, so ids 2 and 3 of this type produce the same effect.
                                case 3:
                                    //SDK VFX:ACOD/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Same three-color requirement as case 2; with fewer
                                            // ambient colors only the keyboard half of this effect
                                            // runs.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same Set_Style_AnimusLogin call as case 2, fed from
                                            // the first keyboard color and the selected profile.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // PhilipsHue gets a double flash and nanolight gets a wave via
                                // SetWaveEx, so the two ambient devices show different animations
                                // built from the same pair of colors.
                                case 4:
                                    //SDK VFX:ACOD/Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both ambient calls read index 1, so two colors are
                                            // required. With one color the ambient half is skipped
                                            // while the keyboard half still runs.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 1, 13, 0, 0, 1);
                                                // SetWaveEx receives the two colors followed by 15,
                                                // 4, 1, 1. The type-2 death case passes the same
                                                // values, while the pulse case uses 6 and 0 in the
                                                // middle positions.
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_LevelUp is shared with case 19 here and
                                            // with the level-up style entries of the other type
                                            // tables, so changing it changes all of them.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Only one ambient color is used: index 0 fills both color slots
                                // of the double flash on both devices. The trailing arguments 5,
                                // 5, 0, 1, 10 match the low-HP case of type 4 and type 7.
                                case 5:
                                    //SDK VFX:ACOD/Low HP
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Count > 0 is enough because only index 0 is read.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 5,5,0,1,10);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 5,5, 0, 1, 10);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_LowHP is used only by the low-HP cases,
                                            // here and in types 4 and 7.
                                            LightDevice.Set_Style_LowHP(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Blends two colors by percentage: entry 0 is the color at 0
                                // percent and entry 1 the color at 100 percent. The ambient side
                                // blends the colors_ambilight pair and the keyboard side blends
                                // the colors pair, both by the same percentage.
                                case 6:
                                    //SDK VFX:ACOD/Normal
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both endpoints of the blend are read, so two ambient
                                            // colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                // from_* hold the start color; keeping them as
                                                // locals lets each formula below use the start value
                                                // twice.
                                                byte from_r = _vfxinfo.colors_ambilight[iProfileIndex][0].r;
                                                byte from_g = _vfxinfo.colors_ambilight[iProfileIndex][0].g;
                                                byte from_b = _vfxinfo.colors_ambilight[iProfileIndex][0].b;
                                                // new = from - (from - to) / 100 * percentage.
                                                // Example: from_r 200, target 0, percentage 40 gives
                                                // 200 - 80 = 120. Between 0 and 100 percent the
                                                // result stays between the two endpoints, so
                                                // Math.Abs only matters above 100: 150 percent of
                                                // 200 towards 0 gives -100, which Abs turns into
                                                // 100.
                                                byte new_r = Convert.ToByte(Math.Abs(from_r - (from_r - _vfxinfo.colors_ambilight[iProfileIndex][1].r) / 100.0 * _vfxinfo.percentage));
                                                // Same formula for green; dividing by 100.0 forces
                                                // double arithmetic, so integer division never
                                                // truncates the step.
                                                byte new_g = Convert.ToByte(Math.Abs(from_g - (from_g - _vfxinfo.colors_ambilight[iProfileIndex][1].g) / 100.0 * _vfxinfo.percentage));
                                                // Example for blue rising: from 0 to 250 at 40
                                                // percent gives 0 - (-250) / 100 * 40 = 100.
                                                // Convert.ToByte rounds to the nearest integer, ties
                                                // to even (127.5 becomes 128), and throws
                                                // OverflowException outside 0 to 255, for example
                                                // 382.5 from 0 to 255 at 150 percent.
                                                byte new_b = Convert.ToByte(Math.Abs(from_b - (from_b - _vfxinfo.colors_ambilight[iProfileIndex][1].b) / 100.0 * _vfxinfo.percentage));
                                                // The blended value is sent as a new RGBColor of
                                                // each ambient API's own type; the Circle case uses
                                                // the same trailing arguments 0, 1, 0, 1, 1.
                                                PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(new_r, new_g, new_b), 0, 1, 0, 1, 1);
                                                nanolight.SetColor(new API_Nanoleaf.RGBColor(new_r, new_g, new_b), 0, 1, 0, 1, 1);
                                            }
                                        });

                                        // The keyboard half also needs two colors. Unlike most
                                        // cases it reads no profile, so a short profiles list does
                                        // not stop it once the outer guard has passed.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 1)
                                        {
                                            // Start color for the keyboard blend, taken from
                                            // colors rather than colors_ambilight.
                                            byte from_r = _vfxinfo.colors[iProfileIndex][0].r;
                                            byte from_g = _vfxinfo.colors[iProfileIndex][0].g;
                                            byte from_b = _vfxinfo.colors[iProfileIndex][0].b;
                                            // Same blend as the ambient half: from 255 to 55 at 50
                                            // percent gives 255 - 100 = 155.
                                            byte new_r = Convert.ToByte(Math.Abs(from_r - (from_r - _vfxinfo.colors[iProfileIndex][1].r) / 100.0 * _vfxinfo.percentage));
                                            byte new_g = Convert.ToByte(Math.Abs(from_g - (from_g - _vfxinfo.colors[iProfileIndex][1].g) / 100.0 * _vfxinfo.percentage));
                                            byte new_b = Convert.ToByte(Math.Abs(from_b - (from_b - _vfxinfo.colors[iProfileIndex][1].b) / 100.0 * _vfxinfo.percentage));
                                            // Set_Style_Static gets the blended color with a
                                            // leading 0, the same leading value the restore and
                                            // breath calls pass.
                                            LightDevice.Set_Style_Static(0, new_r, new_g, new_b);
                                        }
                                    }
                                    catch
                                    {
                                        // An OverflowException from the keyboard blend lands here
                                        // and is logged; the same exception in the ambient blend
                                        // stays inside its task and is not logged.
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Status double flash on both devices with trailing arguments 3,
                                // 3, 0, 0, 1, the same values as the parry case 23.
                                case 8:
                                    //SDK VFX:ACOD/Status | High Level | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors are read, one per flash color,
                                            // hence Count > 1.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_sta_high_lv_npc receives the first
                                            // keyboard color and the selected profile; other type
                                            // tables reuse it for several status entries.
                                            LightDevice.Set_Style_sta_high_lv_npc(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // PhilipsHue flashes between colors 0 and 1, while nanolight gets
                                // color 0 in both slots. The Count > 1 guard is set by the
                                // PhilipsHue call, which is the only one here that reads index 1.
                                case 9:
                                    //SDK VFX:ACOD/Headshot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                // nanolight uses index 0 twice, so it would also
                                                // work with a single ambient color, but the shared
                                                // guard above requires two.
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_HeadShot appears only here and in the
                                            // matching type-7 case.
                                            LightDevice.Set_Style_HeadShot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // A breath with trailing arguments 0, 0, 26, 1, 1, which differ
                                // from the 0, 2, 15, 1, 1 used by the login, burn, poison and
                                // low-oxygen breaths. The keyboard side uses Set_Style_Breath,
                                // which takes no profile value.
                                case 10:
                                    //SDK VFX:ACOD/Breath
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors are needed for the breath,
                                            // hence Count > 2.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // The profiles list is not consulted here because
                                        // Set_Style_Breath takes a leading 0 and a color, with no
                                        // profile argument.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Makes the same calls with the same arguments as case 10, so the
                                // keyboard shows a plain breath in the first keyboard color.
                                case 11:
                                    //SDK VFX:ACOD/Status | Poisoning | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors needed, as in case 10.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            // Same Set_Style_Breath call as case 10, without a
                                            // profile value.
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // The third id in this table, after 10 and 11, that runs the
                                // identical breath on all outputs; the three differ only in the
                                // description written to the log.
                                case 12:
                                    //SDK VFX:ACOD/Status | Attacked | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors needed, as for the other breath
                                            // cases.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            // Identical keyboard call to cases 10 and 11.
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // A single ambient color fills both flash slots, so Count > 0 is
                                // enough. The trailing arguments 3, 5, 0, 1, 5 are the ones the
                                // warrior, assassin and health cases use with two colors.
                                case 13:
                                    //SDK VFX:ACOD/Basic | Hunter
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read by either ambient call.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_basic_hunter gets the first keyboard color
                                            // and the selected profile; the hunter cases in the
                                            // other types call the same routine.
                                            LightDevice.Set_Style_basic_hunter(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Two-color double flash with the 3, 5, 0, 1, 5 arguments shared
                                // with cases 15 and 16; only the keyboard routine tells these
                                // three apart.
                                case 14:
                                    //SDK VFX:ACOD/Basic | Warrior
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Index 1 is read, so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_basic_warrior is shared by the warrior
                                            // cases of types 3 to 7 as well.
                                            LightDevice.Set_Style_basic_warrior(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same ambient call and arguments as case 14; the keyboard side
                                // uses Set_Style_basic_assassin instead.
                                case 15:
                                    //SDK VFX:ACOD/Basic | Assassin
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required, as in case 14.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_basic_assassin is shared with the assassin
                                            // entries of types 3, 4, 5 and 7.
                                            LightDevice.Set_Style_basic_assassin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same ambient double flash as cases 14 and 15; the keyboard side
                                // calls Set_Style_basic_health.
                                case 16:
                                    //SDK VFX:ACOD/Basic | Health
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_basic_health is also called by the type-3
                                            // case 18, the type-4 case 8 and the type-7 case 16.
                                            LightDevice.Set_Style_basic_health(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;

                                // Double flash with trailing arguments 3, 12, 0, 0, 1, the same
                                // values as the portal case 18 and the assassination case 22.
                                case 17:
                                    //SDK VFX:ACOD/Cast |Loot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required for the two flash
                                            // colors.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_cast_loot is shared with case 18, so both
                                            // ids look the same on the keyboard.
                                            LightDevice.Set_Style_cast_loot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Makes exactly the same calls as case 17, including
                                // Set_Style_cast_loot, so ids 17 and 18 produce the same effect.
                                case 18:
                                    //SDK VFX:ACOD/Cast | Portal
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required, as in case 17.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same keyboard routine as case 17.
                                            LightDevice.Set_Style_cast_loot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Double flash with 12 and 3 in the positions where case 17 has 3
                                // and 12. The keyboard side reuses Set_Style_LevelUp like case 4,
                                // but here both ambient devices run a double flash rather than
                                // case 4's flash-plus-wave mix.
                                case 19:
                                    //SDK VFX:ACOD/Cast | Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same Set_Style_LevelUp call as case 4.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // PhilipsHue gets a single-color flash, and nanolight gets a
                                // two-color wave with 6 and 0 in the middle arguments where the
                                // level-up and death waves pass 4 and 1.
                                case 20:
                                    //SDK VFX:ACOD/Animus Pulse
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads only index 0, but the nanolight wave
                                            // reads index 1, so the shared guard still requires
                                            // two ambient colors.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 0, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,6,0,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_AnimusPulse is also used by the pulse
                                            // entries of types 3, 4 and 7.
                                            LightDevice.Set_Style_AnimusPulse(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Scales one color by percentage: the ambient lights get the color
                                // dimmed to that percentage, while the keyboard gets the undimmed
                                // color with the percentage passed as its own argument.
                                case 21:
                                    //SDK VFX:ACOD/Circle
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                // from = channel / 100.0 * percentage. Example: red
                                                // 200 at 40 percent gives 80. Convert.ToByte rounds
                                                // ties to even (255 at 50 percent is 127.5, sent as
                                                // 128) and throws OverflowException above 255, for
                                                // example 255 at 150 percent; that exception stays
                                                // inside the task.
                                                byte from_r = Convert.ToByte((_vfxinfo.colors_ambilight[iProfileIndex][0].r / 100.0) * _vfxinfo.percentage);
                                                byte from_g = Convert.ToByte((_vfxinfo.colors_ambilight[iProfileIndex][0].g / 100.0) * _vfxinfo.percentage);
                                                byte from_b = Convert.ToByte((_vfxinfo.colors_ambilight[iProfileIndex][0].b / 100.0) * _vfxinfo.percentage);

                                                // The scaled color is wrapped in each ambient API's
                                                // own RGBColor type before sending.
                                                PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(from_r, from_g, from_b), 0, 1, 0, 1, 1);
                                                nanolight.SetColor(new API_Nanoleaf.RGBColor(from_r, from_g, from_b), 0, 1, 0, 1, 1);
                                            }
                                        });

                                        // profiles.Count is tested, but the profile value is not
                                        // among the arguments passed below.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // percentage goes to the keyboard as a byte, so
                                            // Convert.ToByte throws for a value outside 0 to 255,
                                            // and a fractional value is rounded. That exception is
                                            // caught and logged by the catch below.
                                            LightDevice.Set_Style_Circle(0, Convert.ToByte(_vfxinfo.percentage), _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Double flash with the 3, 12, 0, 0, 1 arguments of the loot
                                // cases, paired with Set_Style_Assassination on the keyboard.
                                case 22:
                                    //SDK VFX:ACOD/Assassination
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_Assassination is shared with the
                                            // monster-assassination entries of types 3, 5 and 6
                                            // and with the type-7 case 22.
                                            LightDevice.Set_Style_Assassination(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Double flash with 3, 3, 0, 0, 1, identical to the status case 8;
                                // the keyboard routine Set_Style_atk_parry is what differs.
                                case 23:
                                    //SDK VFX:ACOD/Skill Attack Parry
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_atk_parry is shared with the parry entries
                                            // of types 3, 4 and 7.
                                            LightDevice.Set_Style_atk_parry(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Uses the login breath arguments 0, 2, 15, 1, 1 on both ambient
                                // devices. Only the keyboard call distinguishes burn from login,
                                // poison and low oxygen.
                                case 24:
                                    //SDK VFX:ACOD/Burn
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required for the breath.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_Burn is shared with the burn entries of
                                            // types 3, 4 and 7.
                                            LightDevice.Set_Style_Burn(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same ambient breath as burn and login; the keyboard side uses
                                // Set_Style_Poison.
                                case 25:
                                    //SDK VFX:ACOD/Poison
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_Poison is called by the poison entry of
                                            // every type table from 2 to 7.
                                            LightDevice.Set_Style_Poison(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same ambient breath as cases 24 and 25; the keyboard side uses
                                // Set_Style_debuff_low_oxygen.
                                case 26:
                                    //SDK VFX:ACOD/Low Oxygen
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_debuff_low_oxygen is shared with the
                                            // low-oxygen entries of types 3, 4, 5 and 7.
                                            LightDevice.Set_Style_debuff_low_oxygen(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // A PhilipsHue single-color flash with trailing 1, 1, 5 combined
                                // with a nanolight wave with 4, 1 in the middle, compared with 1,
                                // 0, 1 and 6, 0 in the pulse case 20.
                                case 27:
                                    //SDK VFX:ACOD/Death
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads only index 0, but SetWaveEx reads
                                            // index 1, so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_debuff_death is shared with the death
                                            // entries of types 3 to 7.
                                            LightDevice.Set_Style_debuff_death(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACOD VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    // After any case of this table control leaves setVFX; the
                                    // ambient task queued by the case may still be running.
                                    break;
                            }
                        }
                        else if (_vfxinfo.type == 3)
                        {
                            // Type-3 table with ids 2 to 18. It reuses the same ambient patterns
                            // and keyboard routines as type 2 under different ids, and a few
                            // ambient argument lists differ from their type-2 counterparts.
                            switch (_vfxinfo.vfx_id)
                            {
                                // Level-up mix of a PhilipsHue double flash and a nanolight wave,
                                // as in type 2 case 4. Here the PhilipsHue double flash ends 0, 1,
                                // 1 instead of type 2's 0, 0, 1.
                                case 2:
                                    //SDK VFX:TD2/Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both ambient calls read index 1, so two colors are
                                            // required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 1, 13, 0, 1, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 15, 4, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same Set_Style_LevelUp routine as the type-2
                                            // level-up cases.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        // The log prefix differs per type table, which is the only
                                        // way to tell from the log which table failed, since
                                        // vfx_description is the only other value written.
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }
                                    break;
                                // Same calls and arguments as type 2 cases 2 and 3.
                                case 3:
                                    //SDK VFX:TD2/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required for the breath.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_AnimusLogin with the first keyboard color
                                            // and selected profile.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls and arguments as type 2 case 27.
                                case 4:
                                    //SDK VFX:TD2/Death
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash uses index 0 only; the wave needs index 1,
                                            // so the guard requires two ambient colors.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_debuff_death, as in the other death cases.
                                            LightDevice.Set_Style_debuff_death(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same login-style breath and Set_Style_debuff_low_oxygen as type
                                // 2 case 26.
                                case 5:
                                    //SDK VFX:TD2/Low Oxygen
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            LightDevice.Set_Style_debuff_low_oxygen(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Parry double flash ending 0, 1, 1, where type 2 case 23 ends 0,
                                // 0, 1; the keyboard routine is the same Set_Style_atk_parry.
                                case 6:
                                    //SDK VFX:TD2/Skill Attack Parry
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 1, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared parry keyboard routine.
                                            LightDevice.Set_Style_atk_parry(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 24.
                                case 7:
                                    //SDK VFX:TD2/Burn
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared burn keyboard routine.
                                            LightDevice.Set_Style_Burn(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 14.
                                case 8:
                                    //SDK VFX:TD2/Basic | Warrior
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared warrior keyboard routine.
                                            LightDevice.Set_Style_basic_warrior(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 25.
                                case 9:
                                    //SDK VFX:TD2/Poison
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared poison keyboard routine.
                                            LightDevice.Set_Style_Poison(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same ambient double flash as the loot case 11 and the keyboard
                                // Set_Style_Assassination of type 2 case 22.
                                case 10:
                                    //SDK VFX:TD2/Monster Assassination
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassination keyboard routine.
                                            LightDevice.Set_Style_Assassination(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 17.
                                case 11:
                                    //SDK VFX:TD2/Cast | Loot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared Set_Style_cast_loot routine.
                                            LightDevice.Set_Style_cast_loot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same as type 2 case 13: one ambient color fills both flash
                                // slots.
                                case 12:
                                    //SDK VFX:TD2/Basic | Hunter
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared hunter keyboard routine.
                                            LightDevice.Set_Style_basic_hunter(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 15.
                                case 13:
                                    //SDK VFX:TD2/Basic | Assassin
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassin keyboard routine.
                                            LightDevice.Set_Style_basic_assassin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same plain breath as type 2 case 10, with no profile passed to
                                // the keyboard.
                                case 14:
                                    //SDK VFX:TD2/Breath
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // Only the keyboard color list is checked, because
                                        // Set_Style_Breath takes no profile.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 19: a double flash with 12, 3 and the
                                // level-up keyboard routine.
                                case 15:
                                    //SDK VFX:TD2/Cast | Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shares Set_Style_LevelUp with case 2 of this table.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 20.
                                case 16:
                                    //SDK VFX:TD2/Animus Pulse
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; SetWaveEx needs index
                                            // 1, so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 0, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,6,0,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared pulse keyboard routine.
                                            LightDevice.Set_Style_AnimusPulse(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 8.
                                case 17:
                                    //SDK VFX:TD2/Status | High Level | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared Set_Style_sta_high_lv_npc routine.
                                            LightDevice.Set_Style_sta_high_lv_npc(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // The ambient side uses the 3, 5, 0, 1, 5 double flash of the
                                // warrior-style cases, and the keyboard side calls
                                // Set_Style_basic_health, so on the keyboard this id matches the
                                // health cases.
                                case 18:
                                    //SDK VFX:TD2/Status | Attacked | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_basic_health, the routine the health cases
                                            // of types 2, 4 and 7 also call.
                                            LightDevice.Set_Style_basic_health(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("TD2 VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                            }
                        }
                        else if (_vfxinfo.type == 4)
                        {
                            // Type-4 table with ids 2 to 18. It reuses the shared ambient patterns
                            // and keyboard routines, in some cases with trailing arguments
                            // different from the type-2 entry of the same kind.
                            switch (_vfxinfo.vfx_id)
                            {
                                // Pulse mix as in type 2 case 20, but PhilipsHue's flash ends 1, 1
                                // and nanolight's wave ends 6, 1, where type 2 passes 0, 1 and 6,
                                // 0.
                                case 2:
                                    //SDK VFX:MHWorld/Animus Pulse
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,6,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared pulse keyboard routine.
                                            LightDevice.Set_Style_AnimusPulse(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 2.
                                case 3:
                                    //SDK VFX:MHWorld/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared login keyboard routine.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 3 case 2, with the PhilipsHue double flash
                                // ending 0, 1, 1.
                                case 4:
                                    //SDK VFX:MHWorld/Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both ambient calls read index 1, so two colors are
                                            // required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 1, 13, 0, 1, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 15, 4, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared level-up keyboard routine, also used by case
                                            // 14 of this table.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Loot double flash ending 0, 1, 1 instead of type 2's 0, 0, 1,
                                // with Set_Style_cast_loot on the keyboard.
                                case 5:
                                    //SDK VFX:MHWorld/Cast | Loot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 1, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared loot keyboard routine.
                                            LightDevice.Set_Style_cast_loot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same plain breath as type 2 case 10.
                                case 6:
                                    //SDK VFX:MHWorld/Breath
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // No profile check, because Set_Style_Breath takes no
                                        // profile.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 5: index 0 fills both flash slots.
                                case 7:
                                    //SDK VFX:MHWorld/Low HP
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 5, 5, 0, 1, 10);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 5, 5, 0, 1, 10);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared low-HP keyboard routine.
                                            LightDevice.Set_Style_LowHP(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 16.
                                case 8:
                                    //SDK VFX:MHWorld/Basic | Health
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared health keyboard routine.
                                            LightDevice.Set_Style_basic_health(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 15.
                                case 9:
                                    //SDK VFX:MHWorld/Basic | Assassin
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassin keyboard routine.
                                            LightDevice.Set_Style_basic_assassin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 27.
                                case 10:
                                    //SDK VFX:MHWorld/Death
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared death keyboard routine.
                                            LightDevice.Set_Style_debuff_death(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 13: one ambient color in both flash
                                // slots.
                                case 11:
                                    //SDK VFX:MHWorld/Basic | Hunter
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared hunter keyboard routine.
                                            LightDevice.Set_Style_basic_hunter(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 14.
                                case 12:
                                    //SDK VFX:MHWorld/Basic | Warrior
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared warrior keyboard routine.
                                            LightDevice.Set_Style_basic_warrior(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 23, with the double flash ending 0, 0,
                                // 1.
                                case 13:
                                    //SDK VFX:MHWorld/Skill Attack Parry
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared parry keyboard routine.
                                            LightDevice.Set_Style_atk_parry(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Runs the type-2 level-up calls: a PhilipsHue double flash ending
                                // 0, 0, 1, a nanolight wave and Set_Style_LevelUp. It differs from
                                // case 4 of this table only in that PhilipsHue argument.
                                case 14:
                                    //SDK VFX:MHWorld/Status | High Level | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both ambient calls read index 1, so two colors are
                                            // required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 1, 13, 0, 0, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 15, 4, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shares Set_Style_LevelUp with case 4 of this table,
                                            // so the two ids look alike on the keyboard.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 24.
                                case 15:
                                    //SDK VFX:MHWorld/Burn
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared burn keyboard routine.
                                            LightDevice.Set_Style_Burn(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 25.
                                case 16:
                                    //SDK VFX:MHWorld/Poison
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared poison keyboard routine.
                                            LightDevice.Set_Style_Poison(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 26.
                                case 17:
                                    //SDK VFX:MHWorld/Low Oxygen
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared low-oxygen keyboard routine.
                                            LightDevice.Set_Style_debuff_low_oxygen(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Double flash ending 0, 1, 1 on both ambient devices, paired with
                                // Set_Style_sta_high_lv_npc, the same keyboard routine as the
                                // high-level status cases.
                                case 18:
                                    //SDK VFX:MHWorld/Status | Attacked | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 1, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared status keyboard routine.
                                            LightDevice.Set_Style_sta_high_lv_npc(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("MHWorld VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                            }
                        }
                        else if (_vfxinfo.type == 5)
                        {
                            // Type-5 table with ids 2 to 13, assembled from the same shared
                            // ambient patterns and keyboard routines as the other types.
                            switch (_vfxinfo.vfx_id)
                            {
                                // Same calls as type 2 case 25.
                                case 2:
                                    //SDK VFX:GRB/Poison
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared poison keyboard routine.
                                            LightDevice.Set_Style_Poison(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 26.
                                case 3:
                                    //SDK VFX:GRB/Low Oxygen
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared low-oxygen keyboard routine.
                                            LightDevice.Set_Style_debuff_low_oxygen(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same plain breath as type 2 case 10, with no profile passed to
                                // the keyboard.
                                case 4:
                                    //SDK VFX:GRB/Breath
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // Only the keyboard color list is checked, because
                                        // Set_Style_Breath takes no profile.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 27.
                                case 5:
                                    //SDK VFX:GRB/Death
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared death keyboard routine.
                                            LightDevice.Set_Style_debuff_death(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 15.
                                case 6:
                                    //SDK VFX:GRB/Basic | Assassin
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassin keyboard routine.
                                            LightDevice.Set_Style_basic_assassin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 19.
                                case 7:
                                    //SDK VFX:GRB/Cast | Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shares Set_Style_LevelUp with case 9 of this table.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 14.
                                case 8:
                                    //SDK VFX:GRB/Basic | Warrior
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared warrior keyboard routine.
                                            LightDevice.Set_Style_basic_warrior(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Makes exactly the same calls as case 7 of this table, a 12, 3
                                // double flash with Set_Style_LevelUp, rather than the 3, 12 flash
                                // with Set_Style_cast_loot of type 2 case 17; ids 7 and 9 here
                                // therefore produce the same effect.
                                case 9:
                                    //SDK VFX:GRB/Cast | Loot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same Set_Style_LevelUp call as case 7 of this table.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Double flash ending 3, 3, 0, 0, 1 with
                                // Set_Style_sta_high_lv_npc, the calls the high-level status cases
                                // make elsewhere, rather than the 3, 5, 0, 1, 5 flash with
                                // Set_Style_basic_health of type 2 case 16.
                                case 10:
                                    //SDK VFX:GRB/Basic | Health
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared status keyboard routine.
                                            LightDevice.Set_Style_sta_high_lv_npc(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 13: one ambient color in both flash
                                // slots.
                                case 11:
                                    //SDK VFX:GRB/Basic | Hunter
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared hunter keyboard routine.
                                            LightDevice.Set_Style_basic_hunter(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 22.
                                case 12:
                                    //SDK VFX:GRB/Monster Assassination
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassination keyboard routine.
                                            LightDevice.Set_Style_Assassination(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 2.
                                case 13:
                                    //SDK VFX:GRB/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared login keyboard routine.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("GRB VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                            }
                        }
                        else if (_vfxinfo.type == 6)
                        {
                            // Type-6 table with ids 2 to 10, 12 and 13; vfx_id 11 has no case and
                            // does nothing. It adds a territory effect and a plain static color to
                            // the shared patterns.
                            switch (_vfxinfo.vfx_id)
                            {
                                // Same plain breath as type 2 case 10, with no profile passed to
                                // the keyboard.
                                case 2:
                                    //SDK VFX:WDL/Breath
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // Only the keyboard color list is checked, because
                                        // Set_Style_Breath takes no profile.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 27.
                                case 3:
                                    //SDK VFX:WDL/Death
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared death keyboard routine.
                                            LightDevice.Set_Style_debuff_death(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 19.
                                case 4:
                                    //SDK VFX:WDL/Cast | Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared level-up keyboard routine.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 14.
                                case 5:
                                    //SDK VFX:WDL/Basic | Warrior
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared warrior keyboard routine.
                                            LightDevice.Set_Style_basic_warrior(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 8.
                                case 6:
                                    //SDK VFX:WDL/Status | High Level | NPC
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared status keyboard routine.
                                            LightDevice.Set_Style_sta_high_lv_npc(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 25.
                                case 7:
                                    //SDK VFX:WDL/Poison
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared poison keyboard routine.
                                            LightDevice.Set_Style_Poison(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 13: one ambient color in both flash
                                // slots.
                                case 8:
                                    //SDK VFX:WDL/Basic | Hunter
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared hunter keyboard routine.
                                            LightDevice.Set_Style_basic_hunter(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 2.
                                case 9:
                                    //SDK VFX:WDL/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared login keyboard routine.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 22.
                                case 10:
                                    //SDK VFX:WDL/Monster Assassination
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassination keyboard routine.
                                            LightDevice.Set_Style_Assassination(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Uses the death flash on PhilipsHue, 1, 1, 5 after the color, and
                                // a nanolight wave with 0 in the position where the death wave has
                                // 4. The keyboard side calls Set_Style_Territory, shared only with
                                // type 7 case 29.
                                case 12:
                                    //SDK VFX:WDL/Territory
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,0,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_Territory receives the first keyboard
                                            // color and selected profile.
                                            LightDevice.Set_Style_Territory(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // A plain static color: ambient entry 0 goes to SetColor on both
                                // devices, and the first keyboard color goes to Set_Style_Static.
                                case 13:
                                    //SDK VFX:WDL/Static
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                // The stored ambient entry is passed straight to
                                                // SetColor, unlike the Normal and Circle cases,
                                                // which build a fresh RGBColor of each API's type
                                                // from computed bytes.
                                                PhilipsHue.SetColor(_vfxinfo.colors_ambilight[iProfileIndex][0],0,1,0,1,1);
                                                nanolight.SetColor(_vfxinfo.colors_ambilight[iProfileIndex][0],0,1,0,1,1);
                                            }
                                        });

                                        // profiles.Count is tested, but Set_Style_Static takes no
                                        // profile value.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same leading 0 as the other Set_Style_Static call,
                                            // used by the Normal blend.
                                            LightDevice.Set_Style_Static(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("WDL VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                            }
                        }
                        else if (_vfxinfo.type == 7)
                        {
                            // Type-7 table. Its ids follow type 2's numbering, except that ids 11
                            // and 15 have no case and ids 28 and 29 are added; the poisoning
                            // breath sits at id 12 here.
                            switch (_vfxinfo.vfx_id)
                            {
                                // Same calls as type 2 case 2.
                                case 2:
                                    //SDK VFX:ACVA/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared login keyboard routine.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Identical to case 2 of this table, as in type 2, so ids 2 and 3
                                // produce the same effect.
                                case 3:
                                    //SDK VFX:ACVA/Animus Login
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same keyboard call as case 2.
                                            LightDevice.Set_Style_AnimusLogin(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 4, with the PhilipsHue double flash
                                // ending 0, 0, 1.
                                case 4:
                                    //SDK VFX:ACVA/Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both ambient calls read index 1, so two colors are
                                            // required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 1, 13, 0, 0, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared level-up keyboard routine.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 5: index 0 fills both flash slots.
                                case 5:
                                    //SDK VFX:ACVA/Low HP
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 5,5,0,1,10);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 5,5, 0, 1, 10);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared low-HP keyboard routine.
                                            LightDevice.Set_Style_LowHP(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same percentage blend as type 2 case 6, with entry 0 as the 0
                                // percent color and entry 1 as the 100 percent color, on both the
                                // ambient and the keyboard lists.
                                case 6:
                                    //SDK VFX:ACVA/Normal
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Both blend endpoints are read, so two ambient colors
                                            // are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                // Start color of the ambient blend.
                                                byte from_r = _vfxinfo.colors_ambilight[iProfileIndex][0].r;
                                                byte from_g = _vfxinfo.colors_ambilight[iProfileIndex][0].g;
                                                byte from_b = _vfxinfo.colors_ambilight[iProfileIndex][0].b;
                                                // Example: red from 100 towards 200 at 30 percent
                                                // gives 100 - (-100) / 100 * 30 = 130. Results
                                                // outside 0 to 255, possible only above 100 percent,
                                                // make Convert.ToByte throw inside the task, where
                                                // nothing logs it.
                                                byte new_r = Convert.ToByte(Math.Abs(from_r - (from_r - _vfxinfo.colors_ambilight[iProfileIndex][1].r) / 100.0 * _vfxinfo.percentage));
                                                // Green uses the same formula; Math.Abs changes
                                                // nothing while percentage stays within 0 to 100.
                                                byte new_g = Convert.ToByte(Math.Abs(from_g - (from_g - _vfxinfo.colors_ambilight[iProfileIndex][1].g) / 100.0 * _vfxinfo.percentage));
                                                // Blue uses the same formula; ties round to even in
                                                // Convert.ToByte.
                                                byte new_b = Convert.ToByte(Math.Abs(from_b - (from_b - _vfxinfo.colors_ambilight[iProfileIndex][1].b) / 100.0 * _vfxinfo.percentage));
                                                // The blend is wrapped in each ambient API's own
                                                // RGBColor type.
                                                PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(new_r, new_g, new_b), 0, 1, 0, 1, 1);
                                                nanolight.SetColor(new API_Nanoleaf.RGBColor(new_r, new_g, new_b), 0, 1, 0, 1, 1);
                                            }
                                        });

                                        // The keyboard blend needs two colors and reads no
                                        // profile.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 1)
                                        {
                                            // Start color of the keyboard blend, taken from
                                            // colors.
                                            byte from_r = _vfxinfo.colors[iProfileIndex][0].r;
                                            byte from_g = _vfxinfo.colors[iProfileIndex][0].g;
                                            byte from_b = _vfxinfo.colors[iProfileIndex][0].b;
                                            // Same formula: from 0 towards 255 at 100 percent
                                            // gives exactly 255, the top of the byte range.
                                            byte new_r = Convert.ToByte(Math.Abs(from_r - (from_r - _vfxinfo.colors[iProfileIndex][1].r) / 100.0 * _vfxinfo.percentage));
                                            byte new_g = Convert.ToByte(Math.Abs(from_g - (from_g - _vfxinfo.colors[iProfileIndex][1].g) / 100.0 * _vfxinfo.percentage));
                                            byte new_b = Convert.ToByte(Math.Abs(from_b - (from_b - _vfxinfo.colors[iProfileIndex][1].b) / 100.0 * _vfxinfo.percentage));
                                            // Set_Style_Static receives the blended color with a
                                            // leading 0.
                                            LightDevice.Set_Style_Static(0, new_r, new_g, new_b);
                                        }
                                    }
                                    catch
                                    {
                                        // An OverflowException from the keyboard blend is caught
                                        // and logged here; one from the ambient blend is not.
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 8.
                                case 8:
                                    //SDK VFX:ACVA/Status | High Level | NPC 
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared status keyboard routine.
                                            LightDevice.Set_Style_sta_high_lv_npc(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 9: PhilipsHue flashes colors 0 and 1,
                                // while nanolight uses color 0 twice.
                                case 9:
                                    //SDK VFX:ACVA/Headshot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // The Count > 1 guard is set by the PhilipsHue call,
                                            // the only one here that reads index 1.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_HeadShot, shared only with type 2 case 9.
                                            LightDevice.Set_Style_HeadShot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same plain breath as type 2 case 10, with no profile passed to
                                // the keyboard.
                                case 10:
                                    //SDK VFX:ACVA/Breath
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // Only the keyboard color list is checked, because
                                        // Set_Style_Breath takes no profile.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // The same breath calls as case 10 of this table, at id 12 here
                                // where type 2 has them at id 11; type 7 has no case 11.
                                case 12:
                                    //SDK VFX:ACVA/Status | Poisoning | NPC 
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 0, 26, 1, 1);
                                            }
                                        });

                                        // Same Set_Style_Breath call as case 10.
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0)
                                        {
                                            LightDevice.Set_Style_Breath(0, _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 13: one ambient color in both flash
                                // slots.
                                case 13:
                                    //SDK VFX:ACVA/Basic | Hunter
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][0], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared hunter keyboard routine.
                                            LightDevice.Set_Style_basic_hunter(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 14.
                                case 14:
                                    //SDK VFX:ACVA/Basic | Warrior
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared warrior keyboard routine.
                                            LightDevice.Set_Style_basic_warrior(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;

                                // Same calls as type 2 case 16; id 15 is absent from this table,
                                // so a type-7 request with id 15 does nothing.
                                case 16:
                                    //SDK VFX:ACVA/Basic | Health
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 5, 0, 1, 5);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared health keyboard routine.
                                            LightDevice.Set_Style_basic_health(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;

                                // Same calls as type 2 case 17.
                                case 17:
                                    //SDK VFX:ACVA/Cast |Loot
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared Set_Style_cast_loot routine, also used by
                                            // case 18 of this table.
                                            LightDevice.Set_Style_cast_loot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Makes exactly the same calls as case 17 of this table, so ids 17
                                // and 18 produce the same effect.
                                case 18:
                                    //SDK VFX:ACVA/Cast | Portal
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Same keyboard call as case 17.
                                            LightDevice.Set_Style_cast_loot(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 19.
                                case 19:
                                    //SDK VFX:ACVA/Cast | Level Up
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 12, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shares Set_Style_LevelUp with case 4 of this table.
                                            LightDevice.Set_Style_LevelUp(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 20.
                                case 20:
                                    //SDK VFX:ACVA/Animus Pulse
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 0, 1);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,6,0,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared pulse keyboard routine.
                                            LightDevice.Set_Style_AnimusPulse(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same percentage scaling as type 2 case 21: the ambient color is
                                // dimmed, and the keyboard gets the full color plus the
                                // percentage.
                                case 21:
                                    //SDK VFX:ACVA/Circle
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Only index 0 is read, so one ambient color is
                                            // enough.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 0)
                                            {
                                                // Example: green 150 at 60 percent gives 150 / 100.0
                                                // * 60 = 90. A result above 255 throws inside the
                                                // task and is not logged.
                                                byte from_r = Convert.ToByte((_vfxinfo.colors_ambilight[iProfileIndex][0].r / 100.0) * _vfxinfo.percentage);
                                                byte from_g = Convert.ToByte((_vfxinfo.colors_ambilight[iProfileIndex][0].g / 100.0) * _vfxinfo.percentage);
                                                byte from_b = Convert.ToByte((_vfxinfo.colors_ambilight[iProfileIndex][0].b / 100.0) * _vfxinfo.percentage);

                                                // The scaled color is wrapped in each ambient API's
                                                // own RGBColor type.
                                                PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(from_r, from_g, from_b), 0, 1, 0, 1, 1);
                                                nanolight.SetColor(new API_Nanoleaf.RGBColor(from_r, from_g, from_b), 0, 1, 0, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Convert.ToByte on percentage throws for values
                                            // outside 0 to 255, and that exception is logged by
                                            // the catch below.
                                            LightDevice.Set_Style_Circle(0, Convert.ToByte(_vfxinfo.percentage), _vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 22.
                                case 22:
                                    //SDK VFX:ACVA/Assassination
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 12, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared assassination keyboard routine.
                                            LightDevice.Set_Style_Assassination(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 23.
                                case 23:
                                    //SDK VFX:ACVA/Skill Attack Parry
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Two ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                                nanolight.SetDoubleFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 0, 3, 3, 0, 0, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared parry keyboard routine.
                                            LightDevice.Set_Style_atk_parry(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 24.
                                case 24:
                                    //SDK VFX:ACVA/Burn
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared burn keyboard routine.
                                            LightDevice.Set_Style_Burn(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 25.
                                case 25:
                                    //SDK VFX:ACVA/Poison
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });
                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared poison keyboard routine.
                                            LightDevice.Set_Style_Poison(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 26.
                                case 26:
                                    //SDK VFX:ACVA/Low Oxygen
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // Three ambient colors required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 2)
                                            {
                                                PhilipsHue.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                                nanolight.SetBreath(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], _vfxinfo.colors_ambilight[iProfileIndex][2], 0, 2, 15, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared low-oxygen keyboard routine.
                                            LightDevice.Set_Style_debuff_low_oxygen(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 2 case 27.
                                case 27:
                                    //SDK VFX:ACVA/Death
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,4,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Shared death keyboard routine.
                                            LightDevice.Set_Style_debuff_death(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Uses the same ambient flash and wave as the death case 27. Only
                                // the keyboard routine Set_Style_SpecialAttack, which no other
                                // case calls, tells the two apart.
                                case 28:
                                    //SDK VFX:ACVA/SpecialAttack
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1], 15, 4, 1, 1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_SpecialAttack receives the first keyboard
                                            // color and the selected profile.
                                            LightDevice.Set_Style_SpecialAttack(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    break;
                                // Same calls as type 6 case 12: a death-style PhilipsHue flash, a
                                // nanolight wave with 0 in place of 4, and Set_Style_Territory.
                                case 29:
                                    //SDK VFX:ACVA/Territory
                                    try
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            // SetFlash reads index 0 only; the wave needs index 1,
                                            // so two ambient colors are required.
                                            if (_vfxinfo.colors_ambilight[iProfileIndex].Count > 1)
                                            {
                                                PhilipsHue.SetFlash(_vfxinfo.colors_ambilight[iProfileIndex][0], 0, 13, 1, 1, 5);
                                                nanolight.SetWaveEx(_vfxinfo.colors_ambilight[iProfileIndex][0], _vfxinfo.colors_ambilight[iProfileIndex][1],15,0,1,1);
                                            }
                                        });

                                        if (_vfxinfo.colors[iProfileIndex].Count > 0 && _vfxinfo.profiles.Count > 0)
                                        {
                                            // Set_Style_Territory, shared with type 6 case 12.
                                            LightDevice.Set_Style_Territory(_vfxinfo.colors[iProfileIndex][0].r, _vfxinfo.colors[iProfileIndex][0].g, _vfxinfo.colors[iProfileIndex][0].b, _vfxinfo.profiles[iProfileIndex]);
                                        }
                                    }
                                    catch
                                    {
                                        App.LogMessage.WriteErrLog(string.Format("ACVA VFX : {0}.", _vfxinfo.vfx_description));
                                    }

                                    // Last case of the type-7 table. After it setVFX returns
                                    // without waiting for the ambient task, so a new request can
                                    // arrive while that task is still sending commands.
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
