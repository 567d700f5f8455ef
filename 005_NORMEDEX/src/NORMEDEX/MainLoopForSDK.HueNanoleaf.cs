/*
 * Manages the Philips Hue bridges and Nanoleaf controllers: it registers them, discovers them,
 * sets their layout and removes them, and reports progress by posting JSON to the local SDK
 * command endpoint on port 1462. The selected device is a position in the library's dictionary,
 * read with ElementAt; the scan methods take it from a registry value, the others from the command
 * object fetched from the same endpoint. Discovery starts the library search, then a background
 * task polls the dictionary once a second for up to 30 seconds. Most changes end by saving the
 * whole dictionary as JSON in a registry value.
 */
using API_Nanoleaf;
using API_PhilipsHue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace NORMEDEX
{
    public partial class MainLoopForSDK : API_Nanoleaf.WebClient
    {
        public static bool bGlobalOnOff = true;

        static MysticLight_AllDevice.Device.AllDevice LightDevice = new MysticLight_AllDevice.Device.AllDevice();
        /// <summary>
        /// These Hue and Nanoleaf library instances are shared by every method in this file, and
        /// each method uses them with no null check, so both must be created before any of these
        /// methods runs.
        /// </summary>
        static Hue PhilipsHue = null;
        static Nanoleaf nanolight = null;

        static string sPhilipsHueIp = "";
        static string sPhilipsHueToken = "";
        static string sPhilipsHueClientKey = "";
        static string sNanoleafIp = "";
        static string sNanoleafToken = "";
        static object initializelocker = new object();
        static object NZoneOtherDeviceLocker = new object();
        static int _lockNZoneOtherDeviceFlag = 0;
        static object philipshueupdatelocker = new object();
        static int _lockPhilipsHueUpdateFlag = 0;
        static object nanoleafupdatelocker = new object();
        static int _lockNanoleafUpdateFlag = 0;
        static object hotkeylocker = new object();
        static object statebarlocker = new object();
        public static Dictionary<string, string> all_switch = new Dictionary<string, string>();
        /// <summary>
        /// Each locker is held by a discovery poll task for its whole loop, so a new discovery call
        /// can wait on it until the previous poll has ended.
        /// </summary>
        static object HueLocker = new object();
        static object NanoLocker = new object();

        /// <summary>
        /// Look up PhilipsHue Ip
        /// </summary>
        public void bt_philips_scan_ip_Click()
        {
            // Ambi_HueSelect is used as a position in dicHueInfos through ElementAt, not as a
            // dictionary key, so it only picks the right bridge while the dictionary order stays
            // the same.
            int HueSelect = System.Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueSelect", ""));
            // When the saved position is not below the bridge count, the method returns without
            // trying to register and posts no status.
            if (PhilipsHue.dicHueInfos.Count > HueSelect)
            {
                // A first Register attempt runs at once. On success the bridge list is saved,
                // status 0 is posted and SetDisplayHueLight(0) flashes a light. That light is on
                // the bridge named by the command's ihue_select, which may differ from HueSelect.
                if (PhilipsHue.Register(PhilipsHue.dicHueInfos.ElementAt(HueSelect).Value.id))
                {
                    if (PhilipsHue.dicHueInfos.Count > 0)
                    {
                        string temp = "";
                        temp = JavaScriptSerialize<Dictionary<string, HueInfo>>(PhilipsHue.dicHueInfos);
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                    }
                    
                    // Each Sleep blocks the calling thread for a second, so the success path adds
                    // about two seconds.
                    System.Threading.Thread.Sleep(1000);
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_connect_message\":0}");
                    System.Threading.Thread.Sleep(1000);
                    SetDisplayHueLight(0);
                }
                else
                {
                    // When the entry is not available, status 5 is posted at once and there is no
                    // retry.
                    if (!PhilipsHue.dicHueInfos.ElementAt(HueSelect).Value.available)
                    {
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_connect_message\":5}");
                    }
                    else
                    {
                        // When the entry is available, status 3 is posted before the retry loop
                        // starts.
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_connect_message\":3}");
                        // The loop calls Register once a second until it succeeds, the entry stops
                        // being available or 30 passes have run, which can block this thread for
                        // about 30 seconds.
                        int icount = 0;
                        do
                        {
                            icount++;
                            System.Threading.Thread.Sleep(1000);
                        } while (!PhilipsHue.Register(PhilipsHue.dicHueInfos.ElementAt(HueSelect).Value.id) && PhilipsHue.dicHueInfos.ElementAt(HueSelect).Value.available && icount < 30);
                        // Register is called once more after the loop to choose what to report, so
                        // a success inside the loop also reaches this branch.
                        if (PhilipsHue.Register(PhilipsHue.dicHueInfos.ElementAt(HueSelect).Value.id))
                        {
                            if (PhilipsHue.dicHueInfos.Count > 0)
                            {
                                string temp = "";
                                temp = JavaScriptSerialize<Dictionary<string, HueInfo>>(PhilipsHue.dicHueInfos);
                                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                            }

                            System.Threading.Thread.Sleep(1000);
                            WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_connect_message\":0}");
                            System.Threading.Thread.Sleep(1000);
                            SetDisplayHueLight(0);
                        }
                        else
                        {
                            // After failed retries, status 4 is posted if the entry is still
                            // available, which means the 30-pass limit ended the loop; status 5 is
                            // posted if it has become unavailable.
                            if (PhilipsHue.dicHueInfos.ElementAt(HueSelect).Value.available)
                            {
                                System.Threading.Thread.Sleep(1000);
                                WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_connect_message\":4}");
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(1000);
                                WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_connect_message\":5}");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check all hue currently exist
        /// </summary>
        public void hue_Discover()
        {
            // Setting this flag makes a poll loop from an earlier call exit at its next check. The
            // empty lock then waits until that task has released HueLocker, so no more than one
            // Hue poll loop runs at a time.
            bCancelHueDiscover = true;
            lock (HueLocker)
            {
                
            }

            // Discover is called on this thread before the poll task starts; the task only reads
            // dicHueInfos and the library's bCancelDiscover.
            PhilipsHue.Discover();
            
            //取得IP List
            Task.Factory.StartNew(() =>
            {
                lock (HueLocker)
                {
                    try
                    {
                        // The flag is cleared only once the lock is held, and by then any older
                        // loop has already exited.
                        bCancelHueDiscover = false;
                        int icount = 0;
                        // Each pass rewrites Ambi_HueInfos with the current dictionary JSON, or an
                        // empty string when no bridge is known, so registry readers see partial
                        // results during the search. The loop stops after 30 passes of one second
                        // each, or sooner when either cancel flag is set.
                        do
                        {
                            icount++;
                            System.Threading.Thread.Sleep(1000);
                            App.LogMessage.WriteErrLog("Hue count: " + PhilipsHue.dicHueInfos.Count);
                            if (PhilipsHue.dicHueInfos.Count > 0)
                            {
                                string temp = "";
                                App.LogMessage.WriteErrLog("Hue start Serialize");
                                temp = JavaScriptSerialize<Dictionary<string, HueInfo>>(PhilipsHue.dicHueInfos);
                                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", "", Microsoft.Win32.RegistryValueKind.String);
                            }
                        } while (icount < 30 && !PhilipsHue.bCancelDiscover && !bCancelHueDiscover);
                    }
                    catch (Exception e)
                    {
                        App.LogMessage.WriteErrLog("Hue catch: " + e.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Run colors when hue have disconnect to connect again
        /// </summary>
        public void ReConnectHue()
        {
            // An empty response means there is no command to read, so no light is refreshed and no
            // mode is reapplied.
            string sCmd = API_PhilipsHue.WebClient.WebRequestGet("http://localhost:1462/sdk/command", 200);
            if (sCmd != "")
            {
                // The command is deserialized before the loop, but only its smode_select is used,
                // after every bridge has been refreshed.
                var jsonArray = JavaScriptDeserialize<CommandSDK>(sCmd);
                // Only bridges whose connection flag is set are sent UpdateAllLights.
                for (int iArrCount = 0; iArrCount < PhilipsHue.dicHueInfos.Count; iArrCount++)
                {
                    if (PhilipsHue.dicHueInfos.ElementAt(iArrCount).Value.connection)
                        PhilipsHue.UpdateAllLights(PhilipsHue.dicHueInfos.ElementAt(iArrCount).Value.id);
                }
                // After a one-second pause, any mode whose smode_select contains "rdb" is
                // reapplied through Set9Mode with CurMode.
                System.Threading.Thread.Sleep(1000);                
                if (jsonArray.smode_select.IndexOf("rdb") > -1)
                    Set9Mode(CurMode);
            }
        }

        /// <summary>
        /// Look up Nanoleaf Ip
        /// </summary>
        public void bt_nanoleaf_scan_ip_Click()
        {
            // This follows the same flow as bt_philips_scan_ip_Click but uses Ambi_NanoleafSelect
            // and inanoleaf_connect_message. A success posts status 0 and does not flash any
            // light.
            int NanoleafSelect = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafSelect", ""));
            if (nanolight.dicNanoleafInfos.Count > NanoleafSelect)
            {
                if (nanolight.Register(nanolight.dicNanoleafInfos.ElementAt(NanoleafSelect).Value.id))
                {
                    if (nanolight.dicNanoleafInfos.Count > 0)
                    {
                        string temp = "";
                        temp = JavaScriptSerialize<Dictionary<string, NanoleafInfo>>(nanolight.dicNanoleafInfos);
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                    }
                    System.Threading.Thread.Sleep(1000);
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"inanoleaf_connect_message\":0}");
                }
                else
                {
                    if (!nanolight.dicNanoleafInfos.ElementAt(NanoleafSelect).Value.available)
                    {
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"inanoleaf_connect_message\":5}");
                    }
                    else
                    {
                        // Status 3 is posted before a retry loop that calls Register once a second
                        // for at most 30 passes, while the entry stays available.
                        WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"inanoleaf_connect_message\":3}");
                        int icount = 0;
                        do
                        {
                            icount++;
                            System.Threading.Thread.Sleep(1000);
                        } while (!nanolight.Register(nanolight.dicNanoleafInfos.ElementAt(NanoleafSelect).Value.id) && nanolight.dicNanoleafInfos.ElementAt(NanoleafSelect).Value.available && icount < 30);
                        // Register is called once more after the loop to choose the result: status
                        // 0 on success, otherwise 4 if the entry is still available and 5 if it is
                        // not.
                        if (nanolight.Register(nanolight.dicNanoleafInfos.ElementAt(NanoleafSelect).Value.id))
                        {
                            if (nanolight.dicNanoleafInfos.Count > 0)
                            {
                                string temp = "";
                                temp = JavaScriptSerialize<Dictionary<string, NanoleafInfo>>(nanolight.dicNanoleafInfos);
                                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                            }
                            System.Threading.Thread.Sleep(1000);
                            WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"inanoleaf_connect_message\":0}");
                        }
                        else
                        {
                            if (nanolight.dicNanoleafInfos.ElementAt(NanoleafSelect).Value.available)
                            {
                                System.Threading.Thread.Sleep(1000);
                                WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"inanoleaf_connect_message\":4}");
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(1000);
                                WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"inanoleaf_connect_message\":5}");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取得Nanoleaf列表
        /// </summary>
        public void nanoleaf_Discover()
        {
            // This uses the same cancel-and-wait handshake as hue_Discover, with NanoLocker and
            // bCancelNanoDiscover.
            bCancelNanoDiscover = true;
            lock (NanoLocker)
            {

            }

            nanolight.Discover();
            
            //取得IP List
            Task.Factory.StartNew(() =>
            {
                lock (NanoLocker)
                {
                    // Any exception ends this poll loop silently, with no log entry, whereas
                    // hue_Discover logs its exceptions.
                    try
                    {
                        bCancelNanoDiscover = false;
                        int icount = 0;
                        // Each of up to 30 one-second passes rewrites Ambi_NanoleafInfos, with an
                        // empty string when no controller is known.
                        do
                        {
                            icount++;
                            System.Threading.Thread.Sleep(1000);
                            App.LogMessage.WriteErrLog("Nano Count : " + nanolight.dicNanoleafInfos.Count);
                            if (nanolight.dicNanoleafInfos.Count > 0)
                            {
                                string temp = "";
                                temp = JavaScriptSerialize<Dictionary<string, NanoleafInfo>>(nanolight.dicNanoleafInfos);
                                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", "", Microsoft.Win32.RegistryValueKind.String);
                            }
                        } while (icount < 30 && !nanolight.bCancelDiscover && !bCancelNanoDiscover);
                    }
                    catch { }
                }
            });
        }

        /// <summary>
        /// Set nanoleaf 3d matrix via index
        /// </summary>
        /// <param name="degree"></param>
        public void SetNanoDegree(int degree)
        {
            // The value -1 means no controller is selected. It stays -1 when the command response
            // is empty, and then no rotation is applied.
            int NanoIndex = -1;
            string sCmd = API_PhilipsHue.WebClient.WebRequestGet("http://localhost:1462/sdk/command", 200);
            if (sCmd != "")
            {
                var jsonArray = JavaScriptDeserialize<CommandSDK>(sCmd);
                NanoIndex = jsonArray.inanoleaf_select;
            }

            // inanoleaf_select is a position in dicNanoleafInfos; values outside 0 to Count-1 are
            // ignored.
            if (NanoIndex > -1 && NanoIndex < nanolight.dicNanoleafInfos.Count)
            {
                // The degree is passed on unchanged, and the whole dictionary is then saved so
                // that the rotation persists in the registry.
                nanolight.SetDegrees(nanolight.dicNanoleafInfos.ElementAt(NanoIndex).Value.id, degree);
                if (nanolight.dicNanoleafInfos.Count > 0)
                {
                    string temp = "";
                    temp = JavaScriptSerialize<Dictionary<string, NanoleafInfo>>(nanolight.dicNanoleafInfos);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Display for selected hue light position
        /// </summary>
        /// <param name="HueIndex"></param>
        public void SetDisplayHueLight(int HueIndex)
        {
            // The bridge comes from the command's ihue_select, and HueIndex is a position in that
            // bridge's lights_index list.
            int HueIndex2 = -1;
            string sCmd = API_PhilipsHue.WebClient.WebRequestGet("http://localhost:1462/sdk/command", 200);
            if (sCmd != "")
            {
                var jsonArray = JavaScriptDeserialize<CommandSDK>(sCmd);
                HueIndex2 = jsonArray.ihue_select;
            }

            // Nothing happens unless the bridge position is in range and HueIndex is below that
            // bridge's lights_index count.
            if (HueIndex2 > -1 && HueIndex2 < PhilipsHue.dicHueInfos.Count && HueIndex < PhilipsHue.dicHueInfos.ElementAt(HueIndex2).Value.lights_index.Count)
            {
                // The black SetColor call comes first, followed by a 100 ms pause before the
                // status post and the flash.
                PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(0, 0, 0), 0, 1, 0, 0, 1);
                System.Threading.Thread.Sleep(100);
                // The index is posted one-based, so HueIndex 0 is sent as 1; SetHueLightLR posts 0
                // once the last light has been given a side.
                WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_select_index\":" + (HueIndex + 1).ToString() + "}");
                // The flash targets the light number lights_index[HueIndex] + 1. For example, with
                // lights_index [2, 5] and HueIndex 1, light 6 flashes orange (255, 128, 0).
                PhilipsHue.SetFlash(new API_PhilipsHue.RGBColor(255, 128, 0), PhilipsHue.dicHueInfos.ElementAt(HueIndex2).Value.lights_index[HueIndex] + 1, 10, 0, 1, 5);
            }
        }

        /// <summary>
        /// Selected Hue light set left and right lamp
        /// </summary>
        /// <param name="HueIndex"></param>
        /// <param name="IsLeft"></param>
        public void SetHueLightLR(int HueIndex, bool IsLeft)
        {
            // The bridge is chosen from ihue_select in the same way as in SetDisplayHueLight; an
            // empty response leaves -1 and nothing is changed.
            int HueIndexTemp = -1;
            string sCmd = API_PhilipsHue.WebClient.WebRequestGet("http://localhost:1462/sdk/command", 200);
            if (sCmd != "")
            {
                var jsonArray = JavaScriptDeserialize<CommandSDK>(sCmd);
                HueIndexTemp = jsonArray.ihue_select;
            }

            if (HueIndexTemp > -1 && HueIndexTemp < PhilipsHue.dicHueInfos.Count)
            {
                // IsLeft true stores side 0 and false stores side 1, for light HueIndex on the
                // selected bridge.
                PhilipsHue.setLeftRightSide(PhilipsHue.dicHueInfos.ElementAt(HueIndexTemp).Value.id, HueIndex, IsLeft == true ? 0 : 1);
                // Assigning a side moves on to the next light. With num_lights 4, HueIndex 0 to 2
                // flash light HueIndex+1 next, while HueIndex 3 or higher ends the walk by posting
                // index 0.
                if (HueIndex >= (PhilipsHue.dicHueInfos.ElementAt(HueIndexTemp).Value.num_lights - 1))
                {
                    PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(0, 0, 0), 0, 5, 0, 0, 1);//range high much flash
                    WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{\"iphilips_select_index\":0}");
                }
                else
                {
                    SetDisplayHueLight(HueIndex + 1);
                }

                // The list is saved after every assignment, so sides already set are kept if the
                // walk stops part way.
                if (PhilipsHue.dicHueInfos.Count > 0)
                {
                    string temp = "";
                    temp = JavaScriptSerialize<Dictionary<string, HueInfo>>(PhilipsHue.dicHueInfos);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Remove selected nanoleaf information
        /// </summary>
        /// <param name="index"></param>
        public void SetRemoveNanoInfo(int index)
        {
            // Only the upper bound is checked. The entry at this position is removed by its id,
            // and then the registry copy is rewritten.
            if (index < nanolight.dicNanoleafInfos.Count)
            {
                nanolight.RemoveInfos(nanolight.dicNanoleafInfos.ElementAt(index).Value.id);

                // Once the last controller is removed, an empty string replaces the JSON, so the
                // registry keeps no removed entry.
                if (nanolight.dicNanoleafInfos.Count > 0)
                {
                    string temp = "";
                    temp = JavaScriptSerialize<Dictionary<string, NanoleafInfo>>(nanolight.dicNanoleafInfos);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", "", Microsoft.Win32.RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Remove selected Hue information
        /// </summary>
        /// <param name="index"></param>
        public void SetRemoveHueInfo(int index)
        {
            // This mirrors SetRemoveNanoInfo for Hue: it removes by id at the given position and
            // then writes JSON, or an empty string when no bridge remains.
            if (index < PhilipsHue.dicHueInfos.Count)
            {
                PhilipsHue.RemoveInfos(PhilipsHue.dicHueInfos.ElementAt(index).Value.id);

                if (PhilipsHue.dicHueInfos.Count > 0)
                {
                    string temp = "";
                    temp = JavaScriptSerialize<Dictionary<string, HueInfo>>(PhilipsHue.dicHueInfos);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_HueInfos", "", Microsoft.Win32.RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// 設定偏移位置
        /// </summary>
        /// <param name="str"></param>
        public void SetControllerOffset(string str)
        {
            // str must be the JSON of a NanoleafInfo, and only its id, x_offset and y_offset are
            // used.
            NanoleafInfo nonostruct = null;
            try
            {
                nonostruct = JavaScriptDeserialize<NanoleafInfo>(str);
            }
            catch
            { }

            // Input that fails to deserialize leaves nonostruct null, so the call is ignored and
            // raises no error.
            if (nonostruct != null)
            {
                nanolight.setControllerOffset(nonostruct.id, nonostruct.x_offset, nonostruct.y_offset);

                // After the offset is applied, the whole controller list is saved so the offsets
                // persist.
                if (nanolight.dicNanoleafInfos.Count > 0)
                {
                    string temp = "";
                    temp = JavaScriptSerialize<Dictionary<string, NanoleafInfo>>(nanolight.dicNanoleafInfos);
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + OS64A + "MSI\\" + project_pathA + "LED", "Ambi_NanoleafInfos", temp, Microsoft.Win32.RegistryValueKind.String);
                }
            }
        }
    }
}
