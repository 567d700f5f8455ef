/*
 * Drives a small display device through App.Device_7B10, with registry values under the LED key
 * serving as a command channel. The constructor fills the per-CPU frequency tables and sends CPU,
 * memory and GPU text. It may also start a GPU polling thread, replays a stored command, and then
 * starts a WMI watcher on the OLED_Function value. When OLED_Function changes, the watcher
 * callback runs OLED_Control with the current OLED_Cammand and clears OLED_Function again. Command
 * "5" runs an upload thread and a progress thread, which share bUploading and sUploadFile.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using System.Management;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Microsoft.Win32;
using PellaTia;

namespace NORMEDEX
{
    class COLED_Handler
    {
        /// <summary>
        /// Static, so every instance shares one watcher. StartWatcher replaces it and StopWatcher
        /// disposes it and sets it back to null.
        /// </summary>
        private static ManagementEventWatcher RegEvent_SDK_Watcher = null;
        /// <summary>
        /// The suite's registry root, the one that CRegistry reads and writes.
        /// </summary>
        public static string MSI_Project_Path { get { return PellaTia.CRegistry.PELRAVEL_Project_Path; } }

        #region --- Thread Processing Initialize ---
        /// <summary>
        /// The ThreadStart delegates are built once in the constructor and reused each time a new
        /// Thread is created for them.
        /// </summary>
        private ThreadStart ThreadStart_UPLOAD = null;
        private Thread Thread_UPLOAD = null;
        private ThreadStart ThreadStart_PROGRESS = null;
        private Thread Thread_PROGRESS = null;
        private ThreadStart ThreadStart_VGA_Monitor = null;
        private Thread Thread_VGA_Monitor = null;
        /// <summary>
        /// Set and cleared by TimerUpload; TimerProgress keeps writing progress only while it is
        /// true.
        /// </summary>
        private bool bUploading = false;
        /// <summary>
        /// Reset to empty at the start of every OLED_Control call, then set by command "5" before
        /// TimerUpload reads it on its own thread.
        /// </summary>
        private string sUploadFile = "";
        #endregion

        #region ---- CPU Game Boost String Variable =====
        /// <summary>
        /// Each list holds eight entries and is indexed by the value left in GameBoostSec. Index 0
        /// is the disabled text, and indexes 1 to 7 are the frequency labels shown on the device.
        /// </summary>
        private List<string> i3_8350K = new List<string>();
        private List<string> i5_8600K = new List<string>();
        private List<string> i7_8700K = new List<string>();
        private List<string> i7_8086K = new List<string>();
        private List<string> i5_9600K = new List<string>();
        private List<string> i7_9700K = new List<string>();
        private List<string> i9_9900K = new List<string>();
        #endregion

        #region --- Public Method ---
        /// <summary>
        /// The steps run in a fixed order: tables, thread delegates, device text, optional GPU
        /// thread, restore of the last command, clearing OLED_Function, and only then the watcher.
        /// The clear comes before the watcher starts, so a value left from earlier does not fire
        /// the callback.
        /// </summary>
        internal COLED_Handler()
        {
            #region ---- CPU Game Boost String Parsing ----
            i3_8350K.Add("GAME BOOST Disabled");
            i3_8350K.Add("4.1 GHz");
            i3_8350K.Add("4.2 GHz");
            i3_8350K.Add("4.3 GHz");
            i3_8350K.Add("4.4 GHz");
            i3_8350K.Add("4.5 GHz");
            i3_8350K.Add("4.6 GHz");
            i3_8350K.Add("4.7 GHz");
            i5_8600K.Add("GAME BOOST Disabled");
            i5_8600K.Add("4.2 ~ 4.4 GHz");
            i5_8600K.Add("4.3 ~ 4.5 GHz");
            i5_8600K.Add("4.4 ~ 4.6 GHz");
            i5_8600K.Add("4.5 ~ 4.7 GHz");
            i5_8600K.Add("4.6 ~ 4.8 GHz");
            i5_8600K.Add("4.7 ~ 4.9 GHz");
            i5_8600K.Add("4.8 ~ 5.0 GHz");
            i7_8700K.Add("GAME BOOST Disabled");
            i7_8700K.Add("4.4 ~ 4.8 GHz");
            i7_8700K.Add("4.5 ~ 4.9 GHz");
            i7_8700K.Add("4.6 ~ 5.0 GHz");
            i7_8700K.Add("4.7 ~ 5.1 GHz");
            i7_8700K.Add("4.8 ~ 5.2 GHz");
            i7_8700K.Add("4.9 ~ 5.3 GHz");
            i7_8700K.Add("5.0 ~ 5.4 GHz");
            i7_8086K.Add("GAME BOOST Disabled");
            i7_8086K.Add("4.4 ~ 5.1 GHz");
            i7_8086K.Add("4.5 ~ 5.2 GHz");
            i7_8086K.Add("4.6 ~ 5.3 GHz");
            i7_8086K.Add("4.7 ~ 5.4 GHz");
            i7_8086K.Add("4.8 ~ 5.5 GHz");
            i7_8086K.Add("4.9 ~ 5.6 GHz");
            i7_8086K.Add("5.0 ~ 5.7 GHz");
            i5_9600K.Add("GAME BOOST Disabled");
            i5_9600K.Add("4.4 ~ 4.7 GHz");
            i5_9600K.Add("4.5 ~ 4.8 GHz");
            i5_9600K.Add("4.6 ~ 4.9 GHz");
            i5_9600K.Add("4.7 ~ 5.0 GHz");
            i5_9600K.Add("4.8 ~ 5.1 GHz");
            i5_9600K.Add("4.9 ~ 5.2 GHz");
            i5_9600K.Add("5.0 ~ 5.3 GHz");
            i7_9700K.Add("GAME BOOST Disabled");
            i7_9700K.Add("4.7 ~ 5.0 GHz");
            i7_9700K.Add("4.8 ~ 5.1 GHz");
            i7_9700K.Add("4.9 ~ 5.2 GHz");
            i7_9700K.Add("5.0 ~ 5.3 GHz");
            i7_9700K.Add("5.1 ~ 5.4 GHz");
            i7_9700K.Add("5.2 ~ 5.5 GHz");
            i7_9700K.Add("5.3 ~ 5.6 GHz");
            i9_9900K.Add("GAME BOOST Disabled");
            i9_9900K.Add("4.8 ~ 5.1 GHz");
            i9_9900K.Add("4.9 ~ 5.2 GHz");
            i9_9900K.Add("5.0 ~ 5.3 GHz");
            i9_9900K.Add("5.1 ~ 5.4 GHz");
            i9_9900K.Add("5.2 ~ 5.5 GHz");
            i9_9900K.Add("5.3 ~ 5.6 GHz");
            i9_9900K.Add("5.4 ~ 5.7 GHz");
            #endregion
            ThreadStart_UPLOAD = new ThreadStart(TimerUpload);
            ThreadStart_PROGRESS = new ThreadStart(TimerProgress);
            ThreadStart_VGA_Monitor = new ThreadStart(TimerVGA_Monitor);

            #region ---- IL Data Default ----
            string tmp_CPU = "";
            string tmp_VGA = "";
            string tmp_MEM = "";
            tmp_CPU = App.CPU_Name;
            tmp_VGA = App.VGA_Name;
            try
            {
                // The memory text is built only when both strings are non-empty. Each part is cut
                // from its first "(" onward, and the parentheses are then stripped.
                if (App.ddrMaxWidth != "" && App.ddrSize != "")
                {
                    // If a Substring throws, the catch keeps whatever was appended so far, so
                    // tmp_MEM may hold just the manu part.
                    tmp_MEM += App.manu + " ";
                    tmp_MEM += App.ddrMaxWidth.Substring(App.ddrMaxWidth.IndexOf("(")) + " ";
                    tmp_MEM += App.ddrSize.Substring(App.ddrMaxWidth.IndexOf("("));
                    tmp_MEM = tmp_MEM.Replace("(", "");
                    tmp_MEM = tmp_MEM.Replace(")", "");
                }
            }
            catch { }

            try
            {
                // All three sends share one try, so a throw in the CPU call skips the memory and
                // VGA messages.
                App.Device_7B10.Set_OLED_CPU_Message(tmp_CPU);
                App.Device_7B10.Set_OLED_Memory_Message(tmp_MEM);
                App.Device_7B10.Set_OLED_VGA_Message(tmp_VGA);
            }
            catch { }

            // The support list and the GPU monitor thread apply only when the device reports
            // PID.OLED.
            if (App.Device_7B10.PID == (int)PID.OLED)
            {
                //---- Load GPU Support List ----
                string[] curData = null;
                // WorkDir is joined straight onto "Data\", so the stored value has to end with a
                // backslash for the file path to be correct.
                string gitpath = App.main_control.GetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\One Dragon Center\Component\SDK\", "WorkDir");
                List<string> gitData = App.GetFileContent_List(gitpath + @"Data\" + "ML_OLED_V.dat");
                bool bFindInRemoteList = false;
                foreach (string line in gitData)
                {
                    // Lines that contain "[" are skipped as headers. Every other line is split on
                    // '|', and its first four fields must match VID, DID, SSID and SVID exactly.
                    if (line.IndexOf("[") > -1)
                    {
                        continue;
                    }
                    else
                    {
                        curData = line.Split(new char[] { '|' });
                        // Lines with fewer than four fields are ignored. A single match anywhere
                        // in the file is enough, and later lines cannot reset the flag.
                        if (curData.Length >= 4 &&
                            curData[0] == App.VGA0_VID &&
                            curData[1] == App.VGA0_DID &&
                            curData[2] == App.VGA0_SSID &&
                            curData[3] == App.VGA0_SVID)
                            bFindInRemoteList = true;
                    }
                }
                // An SVID of "1462" enables monitoring even when no line in the list matched.
                if (@"1462" == App.VGA0_SVID)
                    bFindInRemoteList = true;
                //---- Create GPU Monitor Thread ----
                if (bFindInRemoteList)
                {
                    Thread_VGA_Monitor = new Thread(ThreadStart_VGA_Monitor);
                    // As a background thread it does not keep the process alive, and its endless
                    // loop ends only through OLED_Handler_Close or process exit.
                    Thread_VGA_Monitor.IsBackground = true;
                    Thread_VGA_Monitor.Start();
                }
            }
            #endregion

            #region --- Auto Restore Last OLED Page ---
            // --- Auto Restore Last OLED Page ---
            string OLED_Cmd = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Cammand");
            // An empty or missing stored command replays nothing. Only "0" is replayed as stored;
            // any other value is swapped for "3" or "0" on an OLED device (depending on
            // App.bGlobalState) or "2" on other devices.
            if (!string.IsNullOrEmpty(OLED_Cmd))
            {
                switch (OLED_Cmd)
                {
                    case "0":
                        break;
                    default:
                        if (App.Device_7B10.PID == (int)PID.OLED)
                        {
                            if (App.bGlobalState) OLED_Cmd = "3";
                            else OLED_Cmd = "0";
                        }
                        else OLED_Cmd = "2";
                        break;
                }
                try
                {
                    // A throw from the device call is swallowed, so a failed restore does not stop
                    // the watcher from starting.
                    OLED_Control(OLED_Cmd);
                }
                catch { }
            }
            #endregion

            PellaTia.CRegistry.SetKeyValue("LED", "OLED_Function", "", RegistryValueKind.String);
            StartWatcher(RegEvent_SDKWatcher_EventArrived);
        }

        /// <summary>
        /// Replays the stored command just as the constructor does, but it does not rebuild the
        /// tables, the GPU thread or the watcher.
        /// </summary>
        public void OLED_Handler_Reset()
        {
            #region --- Auto Restore Last OLED Page ---
            // --- Auto Restore Last OLED Page ---
            string OLED_Cmd = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Cammand");
            if (!string.IsNullOrEmpty(OLED_Cmd))
            {
                switch (OLED_Cmd)
                {
                    case "0":
                        break;
                    default:
                        if (App.Device_7B10.PID == (int)PID.OLED)
                        {
                            if (App.bGlobalState) OLED_Cmd = "3";
                            else OLED_Cmd = "0";
                        }
                        else OLED_Cmd = "2";
                        break;
                }
                try
                {
                    OLED_Control(OLED_Cmd);
                }
                catch { }
            }
            #endregion
            PellaTia.CRegistry.SetKeyValue("LED", "OLED_Function", "", RegistryValueKind.String);
        }

        /// <summary>
        /// Aborts whichever of the three threads have been created, checking each for null because
        /// a thread that never started leaves its field null.
        /// </summary>
        public void OLED_Handler_Close()
        {
            if (Thread_PROGRESS != null)
                Thread_PROGRESS.Abort();
            if (Thread_UPLOAD != null)
                Thread_UPLOAD.Abort();
            if (Thread_VGA_Monitor != null)
                Thread_VGA_Monitor.Abort();
        }
        #endregion

        #region ---- OLED Handler Function ----
        /// <summary>
        /// Each command string maps to one set of device calls; "1", "4" and unknown values do
        /// nothing apart from clearing sUploadFile.
        /// </summary>
        private void OLED_Control(string cmd)
        {
            string tmp = "";
            sUploadFile = "";
            switch (cmd)
            {
                // --- Hide, switch GIF From Hide ---
                case "0":
                    App.Device_7B10.Set_OLED_ShowDisable();
                    break;
                // --- Switch GIF ---
                case "1":
                    break;
                // --- Show HWMonitor ---
                case "2":
                    // There are 39 flag slots. OLED_Data holds comma-separated decimal indexes;
                    // for example "2,25,33" sets r[2], r[25] and r[33] to true.
                    bool[] r = new bool[39];
                    for (int i = 0; i < r.Length; i++)
                        r[i] = false;

                    tmp = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Data");
                    string[] hexValuesSplit = tmp.Split(new char[] { ',' });

                    // One try wraps the whole loop, so the first bad token or index above 38 ends
                    // parsing and keeps earlier flags. An empty string splits to one empty token,
                    // which fails to parse and leaves every flag false.
                    try
                    {
                        foreach (string hex in hexValuesSplit)
                            r[Convert.ToInt32(hex)] = true;
                    }
                    catch { }

                    // Flag 25 adds the boost line unless App.Product contains "X570". The first
                    // CPU name match in the chain picks the table.
                    if (r[25] && App.Product.IndexOf("X570") < 0)
                    {
                        int GameBoostSec = 0;
                        MB.GetCPU_GameBoostSec(ref GameBoostSec);
                        if(App.CPU_Name.IndexOf("i3-8350K") > -1)
                        {
                            // GameBoostSec 0 sends mode 0 with no text; otherwise it selects the
                            // label, for example 3 on an i5-8600K gives "4.4 ~ 4.6 GHz".
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i3_8350K[GameBoostSec]);
                        }
                        else if (App.CPU_Name.IndexOf("i5-8600K") > -1)
                        {
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i5_8600K[GameBoostSec]);
                        }
                        else if (App.CPU_Name.IndexOf("i7-8700K") > -1)
                        {
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i7_8700K[GameBoostSec]);
                        }
                        else if (App.CPU_Name.IndexOf("i7-8086K") > -1)
                        {
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i7_8086K[GameBoostSec]);
                        }
                        else if (App.CPU_Name.IndexOf("i5-9600K") > -1)
                        {
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i5_9600K[GameBoostSec]);
                        }
                        else if (App.CPU_Name.IndexOf("i7-9700K") > -1)
                        {
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i7_9700K[GameBoostSec]);
                        }
                        else if (App.CPU_Name.IndexOf("i9-9900K") > -1)
                        {
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, i9_9900K[GameBoostSec]);
                        }
                        else
                        {
                            // CPUs with no table show the max ratio divided by ten instead; a
                            // ratio of 47 becomes "4.7 GHz".
                            if (GameBoostSec == 0)
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)0, "");
                            else
                            {
                                int GameBoostMaxRatio = 0;
                                double Value = 0;
                                MB.GetCPU_MaxRatio(ref GameBoostMaxRatio);
                                try
                                {
                                    Value = Convert.ToDouble(GameBoostMaxRatio) * 0.1;
                                }
                                catch { }
                                App.Device_7B10.Set_OLED_ShowGAMEBOOT((Byte)1, Value.ToString("F1") + " GHz");
                            }
                        }
                    }
                    // The flags array is sent after any boost line, so the boost text reaches the
                    // device before the monitor page.
                    App.Device_7B10.Set_OLED_ShowHWMonitor(r);
                    break;
                // --- Show Profile & HWMonitor ---
                case "3":
                    bool[] p = new bool[39];
                    for (int i = 0; i < p.Length; i++)
                        p[i] = false;

                    tmp = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Data");
                    string[] hexValuesSplit3 = tmp.Split(new char[] { ',' });

                    try
                    {
                        foreach (string hex in hexValuesSplit3)
                            p[Convert.ToInt32(hex)] = true;
                    }
                    catch { }

                    string sValue = "";
                    // Flag 35 sends the stored user message, or a fixed default text when the
                    // value is empty.
                    if (p[35])
                    {
                        sValue = "";
                        try
                        {
                            sValue = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Message");
                            if (!string.IsNullOrEmpty(sValue))
                                App.Device_7B10.Set_OLED_USER_Message(sValue);
                            else
                                App.Device_7B10.Set_OLED_USER_Message("msi Ann, Kim and Lee are the best");
                        }
                        catch { }
                        // Each optional command is followed by a 50 ms pause before the next
                        // device call.
                        Thread.Sleep(50);
                    }
                    // Flag 33 selects the stored GIF number. If the text does not parse as a byte,
                    // the catch sends profile 0 instead.
                    if (p[33])
                    {
                        sValue = "";
                        try
                        {
                            sValue = PellaTia.CRegistry.GetKeyValue("LED", "OLED_GIF_Select");
                            if (!string.IsNullOrEmpty(sValue))
                                App.Device_7B10.Set_OLED_ShowProfile(Convert.ToByte(sValue));
                        }
                        catch
                        {
                            App.Device_7B10.Set_OLED_ShowProfile(0);
                        }
                        Thread.Sleep(50);
                    }
                    App.Device_7B10.Set_OLED_ShowHWMonitor(p);
                    break;
                // --- OffPlayGIF ---
                case "4":
                    break;
                // --- UploadGIF ---
                case "5":
                    // For this command OLED_Data holds the file path to upload rather than a flag
                    // list.
                    sUploadFile = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Data");
                    // Any earlier upload thread is aborted first, so at most one upload runs at a
                    // time through this handler.
                    if (Thread_UPLOAD != null)
                        Thread_UPLOAD.Abort();
                    Thread_UPLOAD = new Thread(ThreadStart_UPLOAD);
                    Thread_UPLOAD.IsBackground = true;
                    Thread_UPLOAD.Start();

                    // The pause gives TimerUpload time to set bUploading. Without it,
                    // TimerProgress could find the flag still false and return at once.
                    Thread.Sleep(50);
                    if (Thread_PROGRESS != null)
                        Thread_PROGRESS.Abort();
                    Thread_PROGRESS = new Thread(ThreadStart_PROGRESS);
                    Thread_PROGRESS.IsBackground = true;
                    Thread_PROGRESS.Start();
                    break;
                // --- Show System Info ---
                case "6":
                    #region --- Toggle & Combine item ---
                    bool[] z = new bool[39];
                    for (int i = 0; i < z.Length; i++)
                        z[i] = false;

                    // The system info page reads its flags from OLED_Data2 instead, with the same
                    // parsing rules as OLED_Data.
                    tmp = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Data2");
                    string[] hexValuesSplit2 = tmp.Split(new char[] { ',' });

                    try
                    {
                        foreach (string hex in hexValuesSplit2)
                            z[Convert.ToInt32(hex)] = true;
                    }
                    catch { }
                    // Slot 29 is forced on whatever OLED_Data2 holds.
                    z[29] = true;
                    App.Device_7B10.Set_OLED_ShowHWMonitor(z);
                    #endregion
                    break;
                // --- Unknown Case ---
                default:
                    break;
            }
        }
        /// <summary>
        /// The profile switch, the FINISH marker and the cleared flag run even when sUploadFile is
        /// empty or the upload throws, so readers of UPLOAD_GIF always see the upload end.
        /// </summary>
        private void TimerUpload()
        {
            bUploading = true;
            try
            {
                if (!string.IsNullOrEmpty(sUploadFile))
                {
                    App.Device_7B10.Set_OLED_UploadGIF(sUploadFile);
                }
            }
            catch { }
            // After the upload, the device is switched to profile 13.
            App.Device_7B10.Set_OLED_ShowProfile(13);
            PellaTia.CRegistry.SetKeyValue("LED", "UPLOAD_GIF", "FINISH", RegistryValueKind.String);
            bUploading = false;
        }

        /// <summary>
        /// Every 2 seconds it publishes GIFLenth and UpdateIndex to the registry, so another
        /// process can compute upload progress from PROGRESS_VALUE over PROGRESS_BASE.
        /// </summary>
        private void TimerProgress()
        {
            while (bUploading)
            {
                // --- Send Progress ---
                PellaTia.CRegistry.SetKeyValue(@"LED", "PROGRESS_BASE", App.Device_7B10.GIFLenth.ToString(), RegistryValueKind.String);

                // --- Send Index ---
                PellaTia.CRegistry.SetKeyValue(@"LED", "PROGRESS_VALUE", App.Device_7B10.UpdateIndex.ToString(), RegistryValueKind.String);
                Thread.Sleep(2000);
            }
        }


        /// <summary>
        /// The GPU library is set up once, depending on VGA0_VID. The loop then reads fan speed and
        /// temperature of GPU 0 every 2 seconds and sends them.
        /// </summary>
        private void TimerVGA_Monitor()
        {
            int FanSpeed = 0;
            int Temperature = 0;
            long Gpus = 0;
            int Adapters = 0;

            if (App.VGA0_VID == "10DE")
            {
                Class_NDA.NDA_Initialize();
                Class_NDA.NDA_GetGPUCounts(out Gpus);
            }
            else if (App.VGA0_VID == "1002")
            {
                Class_ADL.ADL_Initialize();
                Class_ADL.ADL_GetGPUCounts(out Adapters);
            }

            // If the vendor matches neither branch or the GPU count is zero, the starting zeros
            // for fan speed and temperature are sent on every pass.
            while (true)
            {
                if (App.VGA0_VID == "10DE")
                {
                    if (Gpus > 0)
                    {
                        NDA_GraphicsInfo gfxInfo = new NDA_GraphicsInfo();
                        Class_NDA.NDA_GetGraphicsInfo(0, out gfxInfo);
                        // Fan and temperature keep their last read values between passes, because
                        // they are only overwritten when a read occurs.
                        Class_NDA.NDA_GetFanRPM(0, 1, out FanSpeed);
                        Temperature = gfxInfo.GPU_Temperature_Current;
                    }
                }
                else if (App.VGA0_VID == "1002")
                {
                    if (Adapters > 0)
                    {
                        ADL_GraphicsInfo gfxInfo = new ADL_GraphicsInfo();
                        Class_ADL.ADL_GetGraphicsInfo(0, out gfxInfo);
                        Class_ADL.ADL_GetFanSpeed(0, out FanSpeed);
                        Temperature = gfxInfo.GPU_Temperature_Current;
                    }
                }
                App.Device_7B10.Set_OLED_VGA(FanSpeed, Temperature, 0);
                Thread.Sleep(2000);
            }
        }
        #endregion

        #region ---- Registry Change Watcher Control ----
        /// <summary>
        /// This handler runs on each change of OLED_Function, including the change caused by its
        /// own clear. That second event finds the value empty and does nothing, which prevents a
        /// loop.
        /// </summary>
        internal void RegEvent_SDKWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string OSD_Operate = PellaTia.CRegistry.GetKeyValue("LED", "OLED_Function");
            if (!string.IsNullOrEmpty(OSD_Operate))
            {
                try
                {
                    // The command comes from OLED_Cammand, while OLED_Function acts only as the
                    // trigger. OLED_Function is cleared after the command, so a throw in
                    // OLED_Control leaves it set.
                    OLED_Control(PellaTia.CRegistry.GetKeyValue("LED", "OLED_Cammand"));
                    PellaTia.CRegistry.SetKeyValue("LED", "OLED_Function", "", RegistryValueKind.String);
                }
                catch { }
            }
        }

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // The MethodInfo text includes the method name, so a substring test tells which
            // watcher the callback belongs to.
            string CallbackFunName = Convert.ToString(In_CallbackFun.Method);
            // Any existing watcher is stopped first, so repeated calls leave a single active
            // watcher.
            StopWatcher(CallbackFunName);
            if (CallbackFunName.IndexOf("RegEvent_SDKWatcher") > -1)
            {
                // WQL needs each backslash doubled, so a key path "A\B\LED" is written into the
                // query as "A\\B\\LED".
                RegEvent_SDK_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (MSI_Project_Path + "\\LED").Replace(@"\", @"\\") + "' AND ValueName = 'OLED_Function'"));
                RegEvent_SDK_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_SDK_Watcher.Start();
            }
        }

        public static void StopWatcher(string MethodName)
        {
            // The watcher is stopped and disposed when the name holds the prefix and a watcher
            // exists.
            if (MethodName.IndexOf("RegEvent_SDKWatcher") > -1 && RegEvent_SDK_Watcher != null)
            {
                // Setting the field to null afterwards lets later Start or Stop calls treat the
                // watcher as absent.
                RegEvent_SDK_Watcher.Stop();
                RegEvent_SDK_Watcher.Dispose();
                RegEvent_SDK_Watcher = null;
            }
        }            
        #endregion
        /// <summary>
        /// The delegate's signature matches EventArrivedEventHandler, which lets StartWatcher wrap
        /// it in that handler type.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
    }
}
