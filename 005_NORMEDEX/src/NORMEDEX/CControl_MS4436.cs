/*
 * Drives LED lighting for boards, fan controllers and graphics cards, and samples audio for
 * music-reactive effects. A registry-watch handler turns cycle numbers stored under the LED key
 * into channel settings on App.Device_7B10. The apply helpers push one style, colour, speed and
 * brightness to the MS4425 and SR4 devices. SyncThreadSwitch and SetAllThreadStop start and stop
 * the worker threads, moving between one sync thread and per-device threads, and size or release
 * the shared per-part arrays. SetJLED puts each part into an initial dark or off state, and
 * TimerObtainMusicValumn keeps the volume fields current for the colour transforms.
 */
using SyncData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using NAudio.CoreAudioApi;
using System.Threading;

namespace NORMEDEX
{
    partial class CControl
    {
        /// <summary>
        /// Maps curr linearly from the range lower..upper onto low_col..up_col. It multiplies
        /// before it divides, which keeps precision, and integer division truncates toward zero:
        /// lower 30, upper 90, curr 60, low_col 0, up_col 255 gives 255*30/60 = 127. A curr outside
        /// the range is not clamped, so the result goes past the colour bounds. If upper equals
        /// lower, the division throws DivideByZeroException.
        /// </summary>
        public int CPUTempTrans(int lower, int upper, int curr, int low_col, int up_col)
        {
            int lt;
            lt = (up_col - low_col) * (curr - lower) / (upper - lower);
            lt = low_col + lt;

            return lt;
        }

        /// <summary>
        /// Handles a WMI event by applying cycle numbers stored in the registry. CycleNumber gates
        /// the whole handler. CycleNumberIndex chooses between updating every header ("ALL") and
        /// updating one part, given by its index in CLEDParser.List_PartItem. The JCORSAIR_,
        /// JRAINBOW1_ and JRAINBOW2_CycleNumber values supply the numbers.
        /// </summary>
        internal void RegEvent_SDKWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string value = "";

            value = PellaTia.CRegistry.GetKeyValue("LED", "CycleNumber");

            if (value != "")
            {
                // Returning here also skips the clearing of CycleNumberIndex at the end, so the
                // pending request stays in the registry.
                if (App.Device_7B10 == null)
                    return;

                // On these board environments the request is ignored entirely, again without
                // clearing the index.
                if (App.bB915_H410_Enviroment ||
                    App.bB916_Z490_Enviroment ||
                    App.bB931_Z490_Enviroment ||
                    App.bB929_B460_Enviroment)
                    return;

                // A leading '*' is removed and the shortened value is written back, so later reads
                // of CycleNumber see only the number; '*25' becomes '25'.
                if (value.IndexOf("*") == 0)
                {
                    value = value.Substring(1);
                    PellaTia.CRegistry.SetKeyValue("LED", "CycleNumber", value, Microsoft.Win32.RegistryValueKind.String);
                }

                // 10 stays as the value when the text is not a whole number from 0 to 255, because
                // Convert.ToByte throws in both cases and the empty catch keeps the default.
                byte CycleNum = 10;

                try
                {
                    CycleNum = Convert.ToByte(value);
                }
                catch
                {

                }

                // An empty index means no apply is pending. The block below is then skipped and
                // only the index write at the end runs.
                value = PellaTia.CRegistry.GetKeyValue("LED", "CycleNumberIndex");

                if (value != "")
                {
                    // All three header values are read up front; each branch parses only the ones
                    // it needs.
                    string sCorsair = PellaTia.CRegistry.GetKeyValue("LED", "JCORSAIR_CycleNumber");
                    string sRainbow1 = PellaTia.CRegistry.GetKeyValue("LED", "JRAINBOW1_CycleNumber");
                    string sRainbow2 = PellaTia.CRegistry.GetKeyValue("LED", "JRAINBOW2_CycleNumber");

                    // The ALL branch gives channel 2 the Corsair number and gives channels 0 and 1
                    // the two rainbow numbers, in an order that depends on the PID.
                    if (value == "ALL")
                    {
                        // A missing, unparsable or zero Corsair value falls back to 10. Zero has
                        // to be excluded because the speed formula below divides 200 by this
                        // number.
                        try
                        {
                            CycleNum = Convert.ToByte(sCorsair);
                            if (CycleNum == 0)
                                CycleNum = 10;
                        }
                        catch{
                            CycleNum = 10;
                        }

                        App.Device_7B10.Set_CycleNum(2, CycleNum);

                        // Speed is 200 divided by the cycle number, minus one: cycle 10 gives 19
                        // and cycle 40 gives 4. Cycles from 101 to 200 give 0, and Math.Max stops
                        // the result going below zero for cycles above 200 before the byte cast.
                        byte speed = (byte)Math.Max(0, 200 / Convert.ToInt32(CycleNum) - 1);
                        // If the first part's selected style value is 200, speed is forced to 0
                        // whatever the cycle number. This reads List_PartItem[0], so the list must
                        // not be empty here.
                        if ((int)PellaTia.CLEDParser.List_PartItem[0].Style[PellaTia.CLEDParser.List_PartItem[0].StyleSelectIndex] == 200)
                        {
                            speed = 0;
                        }

                        if (speed < 0)
                            speed = 0;

                        App.Device_7B10.Set_DeviceSetting(0, 1, speed, 0);

                        try
                        {
                            // For the device whose PID is 31833, the JRAINBOW2 value drives
                            // channel 0 and JRAINBOW1 drives channel 1. For any other PID the
                            // mapping is reversed, and the second lookup below mirrors it.
                            if (App.Device_7B10.PID == 31833)
                                CycleNum = Convert.ToByte(sRainbow2);
                            else
                                CycleNum = Convert.ToByte(sRainbow1);
                        }
                        catch
                        {
                            // Unparsable or out-of-range text falls back to 100 for the rainbow
                            // channels, unlike the Corsair default of 10.
                            CycleNum = 100;
                        }

                        // Convert.ToByte already rejects values over 255, so this check caps only
                        // the 201 to 255 range at 200.
                        if (CycleNum > 200)
                        {
                            App.Device_7B10.Set_CycleNum(0, 200);
                        }
                        else
                        {
                            try
                            {
                                App.Device_7B10.Set_CycleNum(0, CycleNum);
                            }
                            catch
                            {
                                App.Device_7B10.Set_CycleNum(0, 100);
                            }
                        }

                        try
                        {
                            if (App.Device_7B10.PID == 31833)
                                CycleNum = Convert.ToByte(sRainbow1);
                            else
                                CycleNum = Convert.ToByte(sRainbow2);
                        }
                        catch
                        {
                            CycleNum = 100;
                        }

                        if (CycleNum > 200)
                        {
                            App.Device_7B10.Set_CycleNum(1, 200);
                        }
                        else
                        {
                            try
                            {
                                App.Device_7B10.Set_CycleNum(1, CycleNum);
                            }
                            catch
                            {
                                App.Device_7B10.Set_CycleNum(1, 100);
                            }
                        }
                    }
                    else
                    {
                        // The single-part branch reads the index as a position in List_PartItem. A
                        // non-numeric index leaves -1 and no channel is changed, though the LED
                        // settings are still sent below.
                        int currIndex = -1;

                        try
                        {
                            currIndex = Convert.ToInt32(value);
                        }
                        catch
                        {

                        }

                        if (currIndex > -1)
                        {
                            // Only the part's first device name is checked. Names other than
                            // JCorsair1 and JRAINBOW1 change nothing. The index must lie within
                            // List_PartItem, or the lookup throws.
                            switch (PellaTia.CLEDParser.List_PartItem[currIndex].DeviceName[0])
                            {
                                case EnumDeviceName.JCorsair1:

                                    // With no stored Corsair value, channel 2 is reset to cycle 10
                                    // and speed 19, the same pair the formula gives for cycle 10.
                                    if (string.IsNullOrEmpty(sCorsair))
                                    {
                                        App.Device_7B10.Set_CycleNum(2, 10);
                                        App.Device_7B10.Set_DeviceSetting(0, 1, 19, 0);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            App.Device_7B10.Set_CycleNum(2, Convert.ToByte(sCorsair));
                                            // A style value of 200 forces speed 0, as in the ALL
                                            // branch. A stored '0' passes Convert.ToByte and is
                                            // sent to channel 2. For other styles the division
                                            // then throws, and the catch resets channel 2 to 10
                                            // with speed 19.
                                            if ((int)PellaTia.CLEDParser.List_PartItem[currIndex].Style[PellaTia.CLEDParser.List_PartItem[currIndex].StyleSelectIndex] == 200)
                                                App.Device_7B10.Set_DeviceSetting(0, 1, 0, 0);
                                            else
                                                App.Device_7B10.Set_DeviceSetting(0, 1, (byte)Math.Max(0, 200 / Convert.ToInt32(sCorsair) - 1), 0);
                                        }
                                        catch
                                        {
                                            App.Device_7B10.Set_CycleNum(2, 10);
                                            App.Device_7B10.Set_DeviceSetting(0, 1, 19, 0);
                                        }
                                    }

                                    break;

                                case EnumDeviceName.JRAINBOW1:

                                    // The part's ShowName picks the rainbow header: a name
                                    // containing '1' uses JRAINBOW1 and any other name uses
                                    // JRAINBOW2. The channel follows the same PID swap as the ALL
                                    // branch, and a bad value sends 100.
                                    if (PellaTia.CLEDParser.List_PartItem[currIndex].ShowName.IndexOf("1") > -1)
                                    {
                                        if (App.Device_7B10.PID == 31833)
                                        {
                                            try
                                            {
                                                App.Device_7B10.Set_CycleNum(1, Convert.ToByte(sRainbow1));
                                            }
                                            catch
                                            {
                                                App.Device_7B10.Set_CycleNum(1, 100);
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                App.Device_7B10.Set_CycleNum(0, Convert.ToByte(sRainbow1));
                                            }
                                            catch
                                            {
                                                App.Device_7B10.Set_CycleNum(0, 100);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (App.Device_7B10.PID == 31833)
                                        {
                                            try
                                            {
                                                App.Device_7B10.Set_CycleNum(0, Convert.ToByte(sRainbow2));
                                            }
                                            catch
                                            {
                                                App.Device_7B10.Set_CycleNum(0, 100);
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                App.Device_7B10.Set_CycleNum(1, Convert.ToByte(sRainbow2));
                                            }
                                            catch
                                            {
                                                App.Device_7B10.Set_CycleNum(1, 100);
                                            }
                                        }
                                    }

                                    break;
                            }
                        }
                    }

                    // Set_SendLedSetting pushes the values staged by the Set_ calls above. It runs
                    // whenever an index was present, even when that index matched no part.
                    App.Device_7B10.Set_SendLedSetting(false);
                }

                // Clearing the index marks the request as handled, so the next event with the same
                // CycleNumber skips the apply block.
                PellaTia.CRegistry.SetKeyValue("LED", "CycleNumberIndex", "", Microsoft.Win32.RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Sends one style, colour, brightness and speed to the JRGB1 header and both JFAN headers
        /// of the MS4425 fan controller, then applies them together. JRGB_Style and JFAN_Style are
        /// cast to bytes, so only their low eight bits reach the device.
        /// </summary>
        public void MS4425_Apply_LED(int JRGB_Style, int JFAN_Style, byte r, byte g, byte b, byte speed, byte bright)
        {
            byte RGB_Style = (byte)JRGB_Style;
            byte JAFN1_Style = (byte)JFAN_Style;
            byte JAFN2_Style = (byte)JFAN_Style;

            byte RGB_R = r;
            byte RGB_G = g;
            byte RGB_B = b;
            byte AFN1_R = r;
            byte AFN1_G = g;
            byte AFN1_B = b;
            byte AFN2_R = r;
            byte AFN2_G = g;
            byte AFN2_B = b;

            // Cycle runs opposite to speed: speeds 0, 1 and 2 give cycles 2, 1 and 0. Larger
            // speeds wrap around in the unchecked byte cast; for example, 3 gives 255.
            byte AFN_Cycle1 = (byte)(2 - speed);
            byte AFN_Cycle2 = (byte)(2 - speed);
            byte RGB_Cycle = (byte)(2 - speed);

            byte RGB_Bri = bright;
            byte AFN1_Bri = bright;
            byte AFN2_Bri = bright;

            // All three headers are staged first and Set_Apply sends them in one step. The 10 ms
            // sleep that follows spaces this apply from any later call.
            Device_MS4425_CPUFAN.Set_JRGB1(RGB_Style, RGB_R, RGB_G, RGB_B, RGB_Bri, RGB_Cycle);
            Device_MS4425_CPUFAN.Set_JFAN1(JAFN1_Style, AFN1_R, AFN1_G, AFN1_B, AFN1_Bri, AFN_Cycle1);
            Device_MS4425_CPUFAN.Set_JFAN2(JAFN2_Style, AFN2_R, AFN2_G, AFN2_B, AFN2_Bri, AFN_Cycle2);
            Device_MS4425_CPUFAN.Set_Apply(false);

            Thread.Sleep(10);
        }

        /// <summary>
        /// The lambda captures the arguments, so PATRIOT.SetStyle receives the style and colour
        /// passed here when the dispatcher runs it, even though the caller has already returned.
        /// </summary>
        public void SetStyle(int style, byte valueR, byte valueG, byte valueB)
        {
            //since the below operation will modify the UI value and thus cause an UI's CollectionChanged event be triggered continuously, I use "BeginInvoke" to solve the problem
            //system.windows.application.Current.Dispatcher.BeginInvoke call the sync thread asynchronously, that means won't wait the thread to return results.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                PATRIOT.SetStyle(style, valueR, valueG, valueB, true);
            }));
        }

        /// <summary>
        /// Converts 1-based speed and brightness levels into raw values for the AMD Prism calls on
        /// Device_AMD_Prosm, then makes the call chosen by style.
        /// </summary>
        public void SR4_Apply_LED(byte style, byte r, byte g, byte b, int bright, int speed)
        {
            byte value = 0;
            byte cycle = 0;
            byte times = 0;
            byte interval = 0;

            // Higher speed levels give smaller cycle and interval values, from 60/150 at level 1
            // down to 38/104 at level 5. Any other level, including 0, uses the level 3 pair
            // 49/128.
            switch (speed)
            {
                case 1:
                    cycle = 60;
                    interval = 150;
                    break;
                case 2:
                    cycle = 55;
                    interval = 140;
                    break;
                case 3:
                    cycle = 49;
                    interval = 128;
                    break;
                case 4:
                    cycle = 44;
                    interval = 110;
                    break;
                case 5:
                    cycle = 38;
                    interval = 104;
                    break;
                default:
                    cycle = 49;
                    interval = 128;
                    break;
            }

            // Brightness levels 1, 2 and 3 give value 76, 153 and 255 with times 16, 64 and 127.
            // Any other level is treated as full brightness.
            switch (bright)
            {
                case 1:
                    value = 76;
                    times = 16;
                    break;
                case 2:
                    value = 153;
                    times = 64;
                    break;
                case 3:
                    value = 255;
                    times = 127;
                    break;
                default:
                    value = 255;
                    times = 127;
                    break;
            }

            // Style 0 turns every LED off. Style 1 shows r,g,b statically at the chosen
            // brightness, and style 2 breathes that colour using the speed's cycle. Style 3 runs a
            // colour cycle that ignores r,g,b and uses times and interval instead. Any other style
            // sends nothing.
            switch (style)
            {
                case 0:
                    Device_AMD_Prosm.AMD_Prism_AllLED_OFF(0, 0, 0, 0);
                    break;
                case 1:
                    Device_AMD_Prosm.AMD_Prism_AllLED_Static(r, g, b, value);
                    break;
                case 2:
                    Device_AMD_Prosm.AMD_Prism_AllLED_Breathing(r, g, b, value, cycle);
                    break;
                case 3:
                    Device_AMD_Prosm.AMD_Prism_AllLED_ColorCycle(times, interval);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Aborts each LED, music and sync worker thread that exists and nulls both its Thread and
        /// its ThreadStart, so the null checks in SyncThreadSwitch later create fresh ones. It also
        /// drops the per-part count arrays and the two sync-type arrays; SyncThreadSwitch
        /// reallocates them at the current part count.
        /// </summary>
        public void SetAllThreadStop()
        {
            if (Thread_MB_LED != null)
            {
                Thread_MB_LED.Abort();
                ThreadStart_MB_LED = null;
                Thread_MB_LED = null;
            }
            if (Thread_VGA_LED != null)
            {
                Thread_VGA_LED.Abort();
                ThreadStart_VGA_LED = null;
                Thread_VGA_LED = null;
            }
            if (Thread_TimerNV1_LED != null)
            {
                Thread_TimerNV1_LED.Abort();
                ThreadStart_TimerNV1_LED = null;
                Thread_TimerNV1_LED = null;
            }
            if (Thread_TimerNV2_LED != null)
            {
                Thread_TimerNV2_LED.Abort();
                ThreadStart_TimerNV2_LED = null;
                Thread_TimerNV2_LED = null;
            }
            if (Thread_TimerNV3_LED != null)
            {
                Thread_TimerNV3_LED.Abort();
                ThreadStart_TimerNV3_LED = null;
                Thread_TimerNV3_LED = null;
            }
            if (Thread_TimerNV4_LED != null)
            {
                Thread_TimerNV4_LED.Abort();
                ThreadStart_TimerNV4_LED = null;
                Thread_TimerNV4_LED = null;
            }
            if (Thread_TimerNV5_LED != null)
            {
                Thread_TimerNV5_LED.Abort();
                ThreadStart_TimerNV5_LED = null;
                Thread_TimerNV5_LED = null;
            }
            if (Thread_TimerNV6_LED != null)
            {
                Thread_TimerNV6_LED.Abort();
                ThreadStart_TimerNV6_LED = null;
                Thread_TimerNV6_LED = null;
            }
            if (Thread_TimerNV7_LED != null)
            {
                Thread_TimerNV7_LED.Abort();
                ThreadStart_TimerNV7_LED = null;
                Thread_TimerNV7_LED = null;
            }
            if (Thread_TimerNV8_LED != null)
            {
                Thread_TimerNV8_LED.Abort();
                ThreadStart_TimerNV8_LED = null;
                Thread_TimerNV8_LED = null;
            }
            if (Thread_TimerNVSLI_LED != null)
            {
                Thread_TimerNVSLI_LED.Abort();
                ThreadStart_TimerNVSLI_LED = null;
                Thread_TimerNVSLI_LED = null;
            }
            if (Thread_ThirdParty_LED != null)
            {
                Thread_ThirdParty_LED.Abort();
                ThreadStart_ThirdParty_LED = null;
                Thread_ThirdParty_LED = null;
            }
            if (Thread_TimerMusic != null)
            {
                Thread_TimerMusic.Abort();
                ThreadStart_TimerMusic = null;
                Thread_TimerMusic = null;
            }

            if (Thread_Sync_LED != null)
            {
                Thread_Sync_LED.Abort();
                ThreadStart_Sync_LED = null;
                Thread_Sync_LED = null;
            }
            if (Thread_TimerNBKB_LED != null)
            {
                Thread_TimerNBKB_LED.Abort();
                ThreadStart_TimerNBKB_LED = null;
                Thread_TimerNBKB_LED = null;
            }
            if (Thread_TimerNBECRAM_LED != null)
            {
                Thread_TimerNBECRAM_LED.Abort();
                ThreadStart_TimerNBECRAM_LED = null;
                Thread_TimerNBECRAM_LED = null;
            }
            if (Thread_TimerSPBSIO1_LED != null)
            {
                Thread_TimerSPBSIO1_LED.Abort();
                ThreadStart_TimerSPBSIO1_LED = null;
                Thread_TimerSPBSIO1_LED = null;
            }
            if (Thread_TimerSPBSIO2_LED != null)
            {
                Thread_TimerSPBSIO2_LED.Abort();
                ThreadStart_TimerSPBSIO2_LED = null;
                Thread_TimerSPBSIO2_LED = null;
            }

            // Each array is zeroed before it is released. The next SyncThreadSwitch call allocates
            // new arrays sized to List_PartItem.Count.
            if (Array_DeviceEffectCounts != null)
            {
                Array.Clear(Array_DeviceEffectCounts, 0, Array_DeviceEffectCounts.Length);
                Array_DeviceEffectCounts = null;
            }

            if (Array_DeviceColorCounts != null)
            {
                Array.Clear(Array_DeviceColorCounts, 0, Array_DeviceColorCounts.Length);
                Array_DeviceColorCounts = null;
            }

            if (Array_DeviceRainbowCounts != null)
            {
                Array.Clear(Array_DeviceRainbowCounts, 0, Array_DeviceRainbowCounts.Length);
                Array_DeviceRainbowCounts = null;
            }

            if (bITE4AllSyncType != null)
            {
                Array.Clear(bITE4AllSyncType, 0, bITE4AllSyncType.Length);
                bITE4AllSyncType = null;
            }

            if (bITE5AllSyncType != null)
            {
                Array.Clear(bITE5AllSyncType, 0, bITE5AllSyncType.Length);
                bITE5AllSyncType = null;
            }

            if (Thread_Sync_LED != null)
            {
                Thread_Sync_LED.Abort();
                ThreadStart_Sync_LED = null;
                Thread_Sync_LED = null;
            }

            // This flag is set again only at the end of the per-device branch of SyncThreadSwitch.
            bIsInitialed = false;
        }

        /// <summary>
        /// Switches between sync mode, where one TimerControlSync thread runs, and per-device mode,
        /// where the board, graphics card, third-party and music threads run. Each branch stops the
        /// other mode's threads and turns all LEDs off. It then starts its own threads only where
        /// none is running, so repeated calls with the same flag do not start duplicates.
        /// </summary>
        public void SyncThreadSwitch(bool bSync)
        {
            // The count arrays are created on first use, with one slot per entry of
            // CLEDParser.List_PartItem.
            if (Array_DeviceEffectCounts == null)
                Array_DeviceEffectCounts = new int[PellaTia.CLEDParser.List_PartItem.Count];

            if (Array_DeviceColorCounts == null)
                Array_DeviceColorCounts = new int[PellaTia.CLEDParser.List_PartItem.Count];

            if (Array_DeviceRainbowCounts == null)
                Array_DeviceRainbowCounts = new int[PellaTia.CLEDParser.List_PartItem.Count];

            // WaitLoc counts the parts whose ItemType contains 'V0'. It sets the length of the two
            // sync-type arrays only when they are first created.
            int WaitLoc = 0;

            foreach (PellaTia.PartItem item in PellaTia.CLEDParser.List_PartItem)
            {
                if (item.ItemType.IndexOf("V0") > -1)
                    WaitLoc = WaitLoc + 1;
            }

            if (bITE4AllSyncType == null)
                bITE4AllSyncType = new bool[WaitLoc];

            if (bITE5AllSyncType == null)
                bITE5AllSyncType = new bool[WaitLoc];

            // If the part list has grown or shrunk since the arrays were made, each array is
            // resized to the new count. Array.Resize keeps existing entries and fills new ones
            // with 0 or false. The sync-type arrays are compared with the part count as well, so
            // they take that length whenever it differs from WaitLoc.
            if (PellaTia.CLEDParser.List_PartItem.Count != Array_DeviceEffectCounts.Length)
                Array.Resize(ref Array_DeviceEffectCounts, PellaTia.CLEDParser.List_PartItem.Count);

            if (PellaTia.CLEDParser.List_PartItem.Count != Array_DeviceColorCounts.Length)
                Array.Resize(ref Array_DeviceColorCounts, PellaTia.CLEDParser.List_PartItem.Count);

            if (PellaTia.CLEDParser.List_PartItem.Count != Array_DeviceRainbowCounts.Length)
                Array.Resize(ref Array_DeviceRainbowCounts, PellaTia.CLEDParser.List_PartItem.Count);

            if (PellaTia.CLEDParser.List_PartItem.Count != bITE4AllSyncType.Length)
                Array.Resize(ref bITE4AllSyncType, PellaTia.CLEDParser.List_PartItem.Count);

            if (PellaTia.CLEDParser.List_PartItem.Count != bITE5AllSyncType.Length)
                Array.Resize(ref bITE5AllSyncType, PellaTia.CLEDParser.List_PartItem.Count);

            if (bSync)
            {
                //Kill Other Threads
                if (Thread_MB_LED != null)
                {
                    Thread_MB_LED.Abort();
                    ThreadStart_MB_LED = null;
                    Thread_MB_LED = null;
                }

                if (Thread_VGA_LED != null)
                {
                    Thread_VGA_LED.Abort();
                    ThreadStart_VGA_LED = null;
                    Thread_VGA_LED = null;
                }

                if (Thread_TimerNV1_LED != null)
                {
                    Thread_TimerNV1_LED.Abort();
                    ThreadStart_TimerNV1_LED = null;
                    Thread_TimerNV1_LED = null;
                }

                if (Thread_TimerNV2_LED != null)
                {
                    Thread_TimerNV2_LED.Abort();
                    ThreadStart_TimerNV2_LED = null;
                    Thread_TimerNV2_LED = null;
                }

                if (Thread_TimerNV3_LED != null)
                {
                    Thread_TimerNV3_LED.Abort();
                    ThreadStart_TimerNV3_LED = null;
                    Thread_TimerNV3_LED = null;
                }

                if (Thread_TimerNV4_LED != null)
                {
                    Thread_TimerNV4_LED.Abort();
                    ThreadStart_TimerNV4_LED = null;
                    Thread_TimerNV4_LED = null;
                }

                if (Thread_TimerNV5_LED != null)
                {
                    Thread_TimerNV5_LED.Abort();
                    ThreadStart_TimerNV5_LED = null;
                    Thread_TimerNV5_LED = null;
                }

                if (Thread_TimerNV6_LED != null)
                {
                    Thread_TimerNV6_LED.Abort();
                    ThreadStart_TimerNV6_LED = null;
                    Thread_TimerNV6_LED = null;
                }

                if (Thread_TimerNV7_LED != null)
                {
                    Thread_TimerNV7_LED.Abort();
                    ThreadStart_TimerNV7_LED = null;
                    Thread_TimerNV7_LED = null;
                }

                if (Thread_TimerNV8_LED != null)
                {
                    Thread_TimerNV8_LED.Abort();
                    ThreadStart_TimerNV8_LED = null;
                    Thread_TimerNV8_LED = null;
                }
                if (Thread_TimerNVSLI_LED != null)
                {
                    Thread_TimerNVSLI_LED.Abort();
                    ThreadStart_TimerNVSLI_LED = null;
                    Thread_TimerNVSLI_LED = null;
                }

                if (Thread_ThirdParty_LED != null)
                {
                    Thread_ThirdParty_LED.Abort();
                    ThreadStart_ThirdParty_LED = null;
                    Thread_ThirdParty_LED = null;
                }

                if (Thread_TimerMusic != null)
                {
                    Thread_TimerMusic.Abort();
                    ThreadStart_TimerMusic = null;
                    Thread_TimerMusic = null;
                }
                // bMusicSet is cleared on entering sync mode, after the music thread has been told
                // to abort.
                bMusicSet = false;

                // Every part's effect count is set to -1 here, while per-device mode sets it to 0.
                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                {
                    Array_DeviceEffectCounts[i] = -1;
                }
                SetAllLEDOff();

                // Only the sync thread is started here. The delegates for the keyboard, EC RAM and
                // two SIO threads are created, but this method does not start those threads.
                if (Thread_Sync_LED == null)
                {
                    ThreadStart_Sync_LED = new ThreadStart(TimerControlSync);
                    Thread_Sync_LED = new Thread(ThreadStart_Sync_LED);
                    Thread_Sync_LED.IsBackground = true;
                    Thread_Sync_LED.Start();

                    ThreadStart_TimerNBKB_LED = new ThreadStart(TimerNBKB_LED);
                    ThreadStart_TimerNBECRAM_LED = new ThreadStart(TimerNBECRAM_LED);
                    ThreadStart_TimerSPBSIO1_LED = new ThreadStart(TimerSPBSIO1_LED);
                    ThreadStart_TimerSPBSIO2_LED = new ThreadStart(TimerSPBSIO2_LED);
                }
            }
            else
            {
                // Per-device mode first stops the sync thread and the four helper threads that
                // sync mode may have started.
                if (Thread_Sync_LED != null)
                {
                    Thread_Sync_LED.Abort();
                    ThreadStart_Sync_LED = null;
                    Thread_Sync_LED = null;
                }

                if (Thread_TimerNBKB_LED != null)
                {
                    Thread_TimerNBKB_LED.Abort();
                    ThreadStart_TimerNBKB_LED = null;
                    Thread_TimerNBKB_LED = null;
                }

                if (Thread_TimerNBECRAM_LED != null)
                {
                    Thread_TimerNBECRAM_LED.Abort();
                    ThreadStart_TimerNBECRAM_LED = null;
                    Thread_TimerNBECRAM_LED = null;
                }

                if (Thread_TimerSPBSIO1_LED != null)
                {
                    Thread_TimerSPBSIO1_LED.Abort();
                    ThreadStart_TimerSPBSIO1_LED = null;
                    Thread_TimerSPBSIO1_LED = null;
                }

                if (Thread_TimerSPBSIO2_LED != null)
                {
                    Thread_TimerSPBSIO2_LED.Abort();
                    ThreadStart_TimerSPBSIO2_LED = null;
                    Thread_TimerSPBSIO2_LED = null;
                }

                // LEDs are turned off and the part data reloaded before the effect counts are
                // reset and any thread below is started.
                SetAllLEDOff();
                PellaTia.CLEDParser.LoadData();   // reload data

                for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
                    Array_DeviceEffectCounts[i] = 0;   // array size is depending on partitem numbers.

                // The board thread starts only when runMB is set, and the graphics thread only
                // when runVGA is set. The graphics branch also prepares the NV1 to NV8 and SLI
                // delegates without starting their threads.
                if (runMB && Thread_MB_LED == null)
                {
                    ThreadStart_MB_LED = new ThreadStart(TimerControlMB);
                    Thread_MB_LED = new Thread(ThreadStart_MB_LED);
                    Thread_MB_LED.IsBackground = true;
                    Thread_MB_LED.Start();
                }

                if (runVGA && Thread_VGA_LED == null)
                {
                    ThreadStart_VGA_LED = new ThreadStart(TimerControlVGA);
                    Thread_VGA_LED = new Thread(ThreadStart_VGA_LED);
                    Thread_VGA_LED.IsBackground = true;
                    Thread_VGA_LED.Start();

                    ThreadStart_TimerNV1_LED = new ThreadStart(TimerNV1_LED);
                    ThreadStart_TimerNV2_LED = new ThreadStart(TimerNV2_LED);
                    ThreadStart_TimerNV3_LED = new ThreadStart(TimerNV3_LED);
                    ThreadStart_TimerNV4_LED = new ThreadStart(TimerNV4_LED);
                    ThreadStart_TimerNV5_LED = new ThreadStart(TimerNV5_LED);
                    ThreadStart_TimerNV6_LED = new ThreadStart(TimerNV6_LED);
                    ThreadStart_TimerNV7_LED = new ThreadStart(TimerNV7_LED);
                    ThreadStart_TimerNV8_LED = new ThreadStart(TimerNV8_LED);
                    ThreadStart_TimerNVSLI_LED = new ThreadStart(TimerNVSLI_LED);
                }

                // The third-party and music threads start whenever they are not already running,
                // regardless of runMB and runVGA.
                if (Thread_ThirdParty_LED == null)
                {
                    ThreadStart_ThirdParty_LED = new ThreadStart(TimerControlThirdParty);
                    Thread_ThirdParty_LED = new Thread(ThreadStart_ThirdParty_LED);
                    Thread_ThirdParty_LED.IsBackground = true;
                    Thread_ThirdParty_LED.Start();
                }

                if (Thread_TimerMusic == null)
                {
                    ThreadStart_TimerMusic = new ThreadStart(TimerObtainMusicValumn);
                    Thread_TimerMusic = new Thread(ThreadStart_TimerMusic);
                    Thread_TimerMusic.IsBackground = true;
                    Thread_TimerMusic.Start();
                }

                // The per-device mode is set up: from here on the board apply pushes the headers'
                // cycle numbers.
                bIsInitialed = true;
            }
        }

        /// <summary>
        /// Walks every part and, by its first chipset, sends it an initial dark or off state;
        /// chipsets not listed are left untouched. ExtendParameter1 must hold the type each case
        /// casts it to, because an 'as' cast to a different type gives null and the indexing then
        /// throws.
        /// </summary>
        public void SetJLED()
        {
            for (int i = 0; i < PellaTia.CLEDParser.List_PartItem.Count; i++)
            {
                SyncData.EnumChipest chip = PellaTia.CLEDParser.List_PartItem[i].Chipest[0];

                switch (chip)
                {
                    case EnumChipest.ENE_6k59c:
                    case EnumChipest.ENE_6k59e:
                        // A new outer list is built, but its inner lists are the same objects as
                        // in ExtendParameter1. Changes made through ExtendValue therefore reach
                        // the part data.
                        List<List<int>> ene = new List<List<int>>(PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<List<int>>);

                        // Calling Join on the current thread with a timeout simply waits that
                        // long, which puts a 10 ms pause between consecutive controller calls.
                        Thread.CurrentThread.Join(10);
                        // For the NBMB part, the ENE values are stored in ExtendValue for
                        // SetExtendLED instead of being written now. Any other ENE part gets
                        // colour 255,0,0 using the three values in ene[1], then mode 21 using the
                        // two values in ene[0].
                        if (PellaTia.CLEDParser.List_PartItem[i].DeviceName[0] == EnumDeviceName.NBMB)
                        {
                            mb_control.SetExtendSequence(0);
                            Thread.CurrentThread.Join(10);
                            ExtendValue = ene;
                        }
                        else
                        {
                            mb_control.SetMysticLEDColorV2(ene[1][0], ene[1][1], ene[1][2], 255, 0, 0);
                            Thread.CurrentThread.Join(10);
                            mb_control.LEDMonoControlV2(ene[0][0], ene[0][1], 21);
                            Thread.CurrentThread.Join(10);
                        }
                        break;
                    case EnumChipest.NV1_NVHDR:
                        // Items whose ItemType contains 'V' set one illumination parameter, at the
                        // index held in ExtendParameter1[0]. Any other item sets indices 0 through
                        // 7, passing 1 where the first case passes 0.
                        if (PellaTia.CLEDParser.List_PartItem[i].ItemType.IndexOf("V") > -1)
                        {
                            Class_NDA.NDA_SetIlluminationParm((PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<int>)[0], 0, 100);
                        }
                        else
                        {
                            for (int j = 0; j < 8; j++)
                                Class_NDA.NDA_SetIlluminationParm(j, 1, 100);
                        }
                        break;
                    case EnumChipest.LGT_1605_4CH:
                        Class_ADL.ADL_SetIlluminationParm(
                            (PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<int>)[0], 21, 1,
                                0, 0, 0, 4, 0, 0);//off
                        break;
                    // Both 12-channel chipsets make two calls, 20 ms apart, to the index in
                    // ExtendParameter1[1], which must hold at least two entries. The part ends
                    // with the second call's mode 21.
                    case EnumChipest.LGT_1128_RGB12CH:
                        Class_NDA.NDA_SetIlluminationParmColor_RGB(
                            (PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<int>)[1], 24, 7,
                                0, 0, 0, 4, 0, 0, 32, 32, 32);//DarkMode
                        Thread.CurrentThread.Join(20);

                        Class_NDA.NDA_SetIlluminationParmColor_RGB(
                            (PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<int>)[1], 21, 7,
                            0, 0, 0, 4, 0, 0, 32, 32, 32);//off
                        break;
                    case EnumChipest.LGT_1618_RGB12CH:
                        Class_ADL.ADL_SetIlluminationParm_RGB(
                            (PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<int>)[1], 24, 7,
                                0, 0, 0, 4, 0, 0, 32, 32, 32);//DarkMode
                        Thread.CurrentThread.Join(20);

                        Class_ADL.ADL_SetIlluminationParm_RGB(
                            (PellaTia.CLEDParser.List_PartItem[i].ExtendParameter1 as List<int>)[1], 21, 7,
                            0, 0, 0, 4, 0, 0, 32, 32, 32);//off
                        break;
                }
            }
        }

        /// <summary>
        /// Writes a new colour using the three values in ExtendValue[1]. It relies on ExtendValue
        /// holding at least two lists with three entries in the second, as SetJLED stores for an
        /// NBMB part.
        /// </summary>
        public void SetExtendLED(int r, int g, int b)
        {
            mb_control.SetMysticLEDColorV2(ExtendValue[1][0], ExtendValue[1][1], ExtendValue[1][2], r, g, b);
        }

        /// <summary>
        /// Builds a list with the same shape as value but with every entry 0: {{5,6},{7}} gives
        /// {{0,0},{0}}. Each inner list is new, so the result shares nothing with value, and an
        /// empty value gives an empty list.
        /// </summary>
        List<List<int>> GetDefList(List<List<int>> value)
        {
            List<List<int>> ene = new List<List<int>>();
            List<int> lint = null;

            for (int i = 0; i < value.Count; i++)
            {
                lint = new List<int>();

                for (int j = 0; j < value[i].Count; j++)
                    lint.Add(0);

                ene.Add(lint);
            }

            return ene;
        }

        /// <summary>
        /// Maps a channel peak from 0 to 100 onto 0 to 255 in three linear pieces: 59 gives 177, 60
        /// gives 178 and 96 gives 250, then 97 to 100 give 252 to 255. Inputs above 100 match no
        /// branch and return 0, and negative inputs return a negative value.
        /// </summary>
        private int RenesasMusicValumnTrans(int valumn)
        {
            int lt = 0;

            if (valumn < 60)
                lt = valumn * 3;
            else if (valumn < 97)
                lt = 178 + (valumn - 60) * 2;
            else if (valumn <= 100)
                lt = 252 + (valumn - 97);

            return lt;
        }

        /// <summary>
        /// Turns the current iMusicVolume, which the music thread writes, into a colour. At volume
        /// 10 or below the colour is black. Above that, a random index is drawn that rises with
        /// volume, and r, g and b are each read from a piecewise curve of that index.
        /// </summary>
        private void SIO6685MusicColorTrans(ref int r, ref int g, ref int b)
        {
            if (iMusicVolume <= 10)
            {
                r = 0;
                g = 0;
                b = 0;
            }
            else
            {
                int _IndexMusicColorRandom = 0;
                // Twice the volume sets the index window: volume 30 draws from 60 to 109, and
                // volume 75 or more draws from 150 to 199, because Random.Next excludes its upper
                // bound.
                if (iMusicVolume * 2 >= 150)
                {
                    _IndexMusicColorRandom = crandom.Next(150, 200);
                }
                else
                {
                    _IndexMusicColorRandom = crandom.Next(iMusicVolume * 2, iMusicVolume * 2 + 50);
                }

                #region "r"

                // Red rises from 0 at index 10 to 255 at 60 and falls back to 0 by 75. It stays 0
                // up to 115, climbs to 170 at 135, and is 255 above that.
                if (_IndexMusicColorRandom < 10)
                    r = 0;
                else if (_IndexMusicColorRandom <= 60)
                    r = (int)((_IndexMusicColorRandom - 10) * 5.1);
                else if (_IndexMusicColorRandom <= 75)
                    r = (int)(255 - (_IndexMusicColorRandom - 60) * 17);
                else if (_IndexMusicColorRandom <= 115)
                    r = 0;
                else if (_IndexMusicColorRandom <= 135)
                    r = (int)((_IndexMusicColorRandom - 115) * 8.5);
                else
                    r = 255;
                #endregion

                #region "g"

                // Green is 0 below 80, reaches 255 by 90, holds to 120, drops to 0 by 130 and
                // stays 0 up to 160, then rises by 6.4 per step. Index 85 gives green 127, red 0
                // and blue 255, so the colour is 0,127,255.
                if (_IndexMusicColorRandom < 80)
                    g = 0;
                else if (_IndexMusicColorRandom <= 90)
                    g = (int)((_IndexMusicColorRandom - 80) * 25.5);
                else if (_IndexMusicColorRandom <= 120)
                    g = 255;
                else if (_IndexMusicColorRandom <= 130)
                    g = (int)(255 - (_IndexMusicColorRandom - 120) * 25.5);
                else if (_IndexMusicColorRandom <= 160)
                    g = 0;
                else
                    g = (int)((_IndexMusicColorRandom - 160) * 6.4);
                #endregion

                #region "b"

                // Blue is 255 through index 95, falls by 51 per step to 0 at 100, and stays 0
                // above that.
                if (_IndexMusicColorRandom <= 95)
                    b = 255;
                else if (_IndexMusicColorRandom <= 100)
                    b = 255 - (_IndexMusicColorRandom - 95) * 51;
                else
                    b = 0;
                #endregion
            }

            // These clamps keep each component within 0 to 255 before it is returned through its
            // ref parameter.
            if (r >= 255)
                r = 255;
            if (g >= 255)
                g = 255;
            if (b >= 255)
                b = 255;

            if (r <= 0)
                r = 0;
            if (g <= 0)
                g = 0;
            if (b <= 0)
                b = 0;
        }

        /// <summary>
        /// Runs on the music thread that SyncThreadSwitch starts and keeps the volume fields
        /// current. It finds the default playback device, then samples its peak meters, sleeping
        /// for Interval between passes.
        /// </summary>
        private void TimerObtainMusicValumn()
        {
            // An exception outside the peak sampling ends this loop silently and the thread exits.
            try
            {
                MMDeviceEnumerator audioDevices = new MMDeviceEnumerator();
                while (true)
                {
                    // With no device selected, the loop checks for active render endpoints. If any
                    // exist, it takes the default multimedia one and waits 5 s before sampling;
                    // otherwise it retries after 3 s.
                    if (SelectedDevice == null)
                    {
                        if (audioDevices == null)
                            audioDevices = new MMDeviceEnumerator();

                        if (audioDevices.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active).Count > 0)
                        {
                            SelectedDevice = audioDevices.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                            System.Threading.Thread.Sleep(5000);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(3000);
                        }
                    }
                    else
                    {
                        try
                        {
                        // Peak values range from 0.0 to 1.0, so multiplying by 100 gives 0 to 100.
                        if (!SelectedDevice.AudioEndpointVolume.Mute)
                        {
                            iMusicVolume = Convert.ToInt32(SelectedDevice.AudioMeterInformation.MasterPeakValue * 100);
                            iMusicVolumeL = Convert.ToInt32(SelectedDevice.AudioMeterInformation.PeakValues[0] * 100);
                            // PeakValues[1] requires at least two channels. A mono device throws
                            // here, and then the left value is used for the right.
                            try
                            {
                                iMusicVolumeR = Convert.ToInt32(SelectedDevice.AudioMeterInformation.PeakValues[1] * 100);
                            }
                            catch
                            {
                                iMusicVolumeR = iMusicVolumeL;
                            }

                            // Consecutive silent samples are counted, and any sound resets the
                            // count to zero.
                            if (iMusicVolume == 0)
                            {
                                iMusicVolumeCount += 1;
                            }
                            else
                            {
                                iMusicVolumeCount = 0;
                            }

                            Value = iMusicVolume;
                            // Value becomes a level from 0 to 15 under integer division: volume 0
                            // gives 0, 50 gives 7 and 100 gives 15.
                            Value = (Value + 12) / 7 - 1;

                            // The left and right peaks go through the piecewise curve above, which
                            // maps them to 0 to 255.
                            ValueL = RenesasMusicValumnTrans(iMusicVolumeL);
                            ValueR = RenesasMusicValumnTrans(iMusicVolumeR);

                            // After 100 silent samples in a row, the device is dropped and the
                            // default endpoint is looked up again, so a change of default playback
                            // device is picked up.
                            if (iMusicVolumeCount > 99)
                            {
                                iMusicVolumeCount = 0;
                                SelectedDevice = null;
                            }
                        }
                        else
                        {
                            // A muted device zeroes every output but leaves iMusicVolumeCount
                            // unchanged, so the silence counter never drops it.
                            iMusicVolume = 0;
                            iMusicVolumeL = 0;
                            iMusicVolumeR = 0;
                            Value = 0;
                            ValueL = 0;
                            ValueR = 0;
                        }
                        }
                        catch
                        {
                            // A failed sample drops the device so the default endpoint is looked
                            // up again.
                            SelectedDevice = null;
                        }
                    }

                    // This wait runs on every pass, on top of the 5 s or 3 s wait while no device
                    // is selected.
                    Thread.Sleep(Interval);
                }
            }
            catch
            {

            }
        }
    }
}
