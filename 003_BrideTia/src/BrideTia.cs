/*
 * Runs as a Windows service driven by three values under one HKLM Service key. OnStart reads
 * IsRunning once, clears Input, and starts three WMI RegistryValueChangeEvent watchers, one for
 * each value. Each watcher event re-reads its value through RegistryReadValue in the 32-bit view
 * and acts on it. IsRunning creates or closes the shared static main loop. IsMSIAPServiceInstalled
 * unpacks and installs, or stops and removes, a helper service through child processes. Input is
 * consumed and routed to the main loop by keyword. OnStop and OnShutdown set IsOnStopShutDown
 * before anything else, so handlers fired during teardown do nothing; then they dispose the
 * watchers and close the main loop.
 */
namespace BrideTia
{
    using System;
    using System.ServiceProcess;
    using System.Threading.Tasks;
    using System.Management;
    using System.Threading;
    using Microsoft.Win32;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// CanShutdown is set in InitializeComponent, so the service control manager calls OnShutdown
    /// at system shutdown as well as OnStop on a normal stop.
    /// </summary>
    public class BrideTia : ServiceBase
    {
        /// <summary>
        /// Last IsRunning value read. Any integer above zero counts as true, so 0 or a negative
        /// value means stopped.
        /// </summary>
        private bool IsRunning = false;
        /// <summary>
        /// Last IsMSIAPServiceInstalled value read, converted the same way as IsRunning: a positive
        /// value selects install and anything else selects uninstall.
        /// </summary>
        private bool IsMSIAPServiceInstalled = false;
        /// <summary>
        /// Set by OnStop and OnShutdown before the watchers are torn down, and checked first by
        /// every EventArrived handler. Late WMI events therefore cannot restart the main loop or
        /// rewrite the registry. Nothing here sets it back to false, so a stopped instance stays
        /// inert.
        /// </summary>
        private bool IsOnStopShutDown = false;
        /// <summary>
        /// Static so the handlers, OnStart and teardown share one instance, and null means no loop
        /// is running. Watcher events may run on threads other than the service thread, which is
        /// why the Input handler copies this into a local before using it.
        /// </summary>
        public static OverwolfMainLoop _overwolfMainLoop;
        /// <summary>
        /// One WMI watcher for each watched registry value. Each is created in OnStart, and is null
        /// before that and after teardown.
        /// </summary>
        ManagementEventWatcher ServiceIsRunningWatcher;
        ManagementEventWatcher ServiceIsMSIAPServiceInstalledWatcher;
        ManagementEventWatcher ServiceDataWatcher;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only sets the service name and shutdown flag; all real work starts in OnStart.
        /// </summary>
        public BrideTia()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Re-reads IsRunning from the registry instead of using the event payload, then brings the
        /// main loop in line with it. A positive value creates a loop only if none exists, so
        /// repeated writes of 1 keep the same instance. Zero closes the loop and drops it. A
        /// missing key or value (a null read) leaves everything unchanged.
        /// </summary>
        void ServiceIsRunningWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            Log.LibLogWriter("ServiceIsRunningWatcher_EventArrived");

            if (!this.IsOnStopShutDown)
            {
                object obj = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "IsRunning", Microsoft.Win32.RegistryView.Registry32);
                if (obj != null)
                {
                    // Example: a DWORD of 2 gives true and 0 gives false; any other positive
                    // number behaves like 1.
                    IsRunning = Convert.ToInt32(obj) > 0 ? true : false;

                    if (IsRunning)
                    {
                        if (_overwolfMainLoop == null)
                        {
                            _overwolfMainLoop = new OverwolfMainLoop();
                        }
                    }
                    else
                    {
                        if (_overwolfMainLoop != null)
                        {
                            // IsClose signals the loop to end. The reference is cleared afterwards
                            // so that a later positive IsRunning builds a new instance instead of
                            // reusing the closing one.
                            _overwolfMainLoop.IsClose = true;
                            _overwolfMainLoop = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Install path: runs FoundationService.exe from the base directory silently to unpack
        /// files, then runs FoundationService\ServiceInstall.exe on a task unless the helper
        /// service already reports Running or Stopped. Uninstall path: stops the helper through its
        /// own exe, then with sc stop and sc delete, and finally deletes the unpacked
        /// FoundationService folder. Each path logs and returns early when its file is missing or
        /// the unpack fails.
        /// </summary>
        void ServiceIsMSIAPServiceInstalledWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            Log.LibLogWriter("ServiceIsMSIAPServiceInstalledWatcher_EventArrived");

            if (!this.IsOnStopShutDown)
            {
                object obj = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "IsMSIAPServiceInstalled", Microsoft.Win32.RegistryView.Registry32);
                if (obj != null)
                {
                    IsMSIAPServiceInstalled = Convert.ToInt32(obj) > 0 ? true : false;

                    if (IsMSIAPServiceInstalled == true) // Install
                    {
                        if (File.Exists(string.Format("{0}\\FoundationService.exe", AppDomain.CurrentDomain.BaseDirectory)))
                        {
                            //unpack
                            try
                            {
                                // Runs synchronously on the event thread. WaitForExit blocks the
                                // handler until the unpacker exits, so the ServiceInstall.exe
                                // check below sees the unpacked files.
                                Process proc = Process.Start(new ProcessStartInfo(string.Format("{0}\\FoundationService.exe", AppDomain.CurrentDomain.BaseDirectory), string.Format("/verysilent /norestart")));
                                proc.WaitForExit();

                                Log.LibLogWriter("FoundationService unpack finish!");
                            }
                            catch (Exception ex)
                            {
                                // If the unpacker cannot be started, the whole install is
                                // abandoned and ServiceInstall.exe is never tried.
                                Log.LibLogWriter("FoundationService unpack failed! " + ex.Message, true);
                                return;
                            }
                        }
                        else
                        {
                            Log.LibLogWriter("FoundationService pack not found!", true);
                            return;
                        }

                        // ServiceInstall.exe only exists after a successful unpack into the
                        // FoundationService subfolder, so its absence ends the install with a log
                        // line.
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\FoundationService\\ServiceInstall.exe"))
                        {
                            #region deal MSIAPService install
                            // Captured by the task's closure and set by the task once the
                            // installer has exited; the polling loop below reads it.
                            bool IsFinish = false;
                            Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    Log.LibLogWriter("Check MSIAPService status.");
                                    // Reading Status for a service name that does not exist throws
                                    // InvalidOperationException. The catch logs it and execution
                                    // falls through to the install, which is how a missing service
                                    // gets installed.
                                    ServiceController MSIAPServiceController = new ServiceController("PELRAVEL Foundation Service");

                                    string status = MSIAPServiceController.Status.ToString();
                                    // Running or Stopped means the service is already registered,
                                    // so the task returns without installing. Any other status,
                                    // such as StartPending, falls through to the install.
                                    if (status == "Running")
                                    {
                                        Log.LibLogWriter("MSIAPService is already running.");

                                        return;
                                    }
                                    if (status == "Stopped")
                                    {
                                        Log.LibLogWriter("MSIAPService is stop.");

                                        return;
                                    }
                                    Log.LibLogWriter("MSIAPService not exit and start install.");
                                }
                                catch (Exception ex)
                                {
                                    Log.LibLogWriter(string.Format("MSIAPService status check failed. {0}", ex.Message), true);
                                }

                                //async install
                                Log.LibLogWriter("MSIAPService install start.");
                                // The installer is started without arguments and awaited. Close
                                // releases the Process handle once it has exited.
                                Process RuntimeInstProcess = new Process();
                                RuntimeInstProcess.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "\\FoundationService\\ServiceInstall.exe";
                                RuntimeInstProcess.Start();
                                RuntimeInstProcess.WaitForExit();
                                RuntimeInstProcess.Close();

                                IsFinish = true;
                                Log.LibLogWriter("MSIAPService install finish.");
                            });

                            // Waits at most about 300 × 10 ms = 3 seconds. A timeout does not
                            // cancel the task, which keeps running in the background while the
                            // handler returns.
                            int timeoutMaxCount = 300;
                            for (int i = 0; i < timeoutMaxCount; ++i)
                            {
                                if (IsFinish)
                                {
                                    break;
                                }

                                Thread.Sleep(10);
                            }

                            if (!IsFinish)
                            {
                                Log.LibLogWriter("MSIAPService install timeout.");
                                return;
                            }
                            #endregion
                        }
                        else
                        {
                            Log.LibLogWriter("MSIAPService file not found.");
                            return;
                        }
                    }
                    else //uninstall
                    {
                        // Presence of ServiceInstall.exe is taken as the sign that the helper was
                        // unpacked; without it, nothing is stopped or deleted.
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\FoundationService\\ServiceInstall.exe"))
                        {
                            #region deal MSIAPService uninstall
                            bool IsFinish = false;
                            // Three independent steps, each in its own try so one failure does not
                            // skip the next. The helper's own stop command runs first, then sc
                            // stop, then sc delete, each with a hidden window and each awaited
                            // before the next starts.
                            Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    Log.LibLogWriter("MSIAPService stop.");
                                    //async stop
                                    Process stopProc = Process.Start(new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + "\\FoundationService\\MSIAPService.exe", "stop")
                                    {
                                        WindowStyle = ProcessWindowStyle.Hidden
                                    });
                                    stopProc.WaitForExit();

                                    stopProc.Close();
                                }
                                catch (Exception ex)
                                {
                                    Log.LibLogWriter(string.Format("MSIAPService stop failed. {0}", ex.Message), true);
                                }

                                try
                                {
                                    Log.LibLogWriter("MSIAPService sc stop.");
                                    //async sc stop
                                    Process stopScProc = Process.Start(new ProcessStartInfo("sc", " stop \"PELRAVEL Foundation Service\"")
                                    {
                                        WindowStyle = ProcessWindowStyle.Hidden
                                    });
                                    stopScProc.WaitForExit();

                                    stopScProc.Close();
                                }
                                catch (Exception ex)
                                {
                                    Log.LibLogWriter(string.Format("MSIAPService sc stop failed. {0}", ex.Message), true);
                                }

                                try
                                {
                                    Log.LibLogWriter("MSIAPService sc delete.");
                                    //async sc delete
                                    Process deleteScProc = Process.Start(new ProcessStartInfo("sc", " delete \"PELRAVEL Foundation Service\"")
                                    {
                                        WindowStyle = ProcessWindowStyle.Hidden
                                    });
                                    deleteScProc.WaitForExit();

                                    deleteScProc.Close();
                                }
                                catch (Exception ex)
                                {
                                    Log.LibLogWriter(string.Format("MSIAPService sc delete failed. {0}", ex.Message), true);
                                }

                                IsFinish = true;
                                Log.LibLogWriter("MSIAPService uninstal finish.");
                            });

                            // Same roughly 3-second wait as the install path. Here a timeout only
                            // logs, and the folder deletion below runs either way.
                            int timeoutMaxCount = 300;
                            for (int i = 0; i < timeoutMaxCount; ++i)
                            {
                                if (IsFinish)
                                {
                                    break;
                                }

                                Thread.Sleep(10);
                            }

                            if (!IsFinish)
                            {
                                Log.LibLogWriter("MSIAPService uninstal timeout.");
                            }
                            #endregion

                            try
                            {
                                // Recursive delete of the unpacked folder. Failures, such as files
                                // still in use, are logged and otherwise ignored.
                                Directory.Delete(string.Format("{0}\\FoundationService\\", AppDomain.CurrentDomain.BaseDirectory), true);
                                Log.LibLogWriter("FoundationService setup file clear finish!");
                            }
                            catch (Exception ex)
                            {
                                Log.LibLogWriter("Delete FoundationService setup failed! " + ex.Message, true);
                            }
                        }
                        else
                        {
                            Log.LibLogWriter("MSIAPService file not found.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Treats Input as a one-slot mailbox: it reads the value, writes an empty string back at
        /// once, then dispatches the text by keyword. The clearing write itself changes Input and
        /// may fire this watcher again. That second event reads an empty string and stops at the
        /// empty check, so a message is handled once.
        /// </summary>
        void ServiceDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (!this.IsOnStopShutDown)
            {
                object obj = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "Input", Microsoft.Win32.RegistryView.Registry32);
                RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "Input", "", RegistryValueKind.String);

                if (obj != null)
                {
                    string str = (string)obj;
                    // Copied to a local so that an IsRunning event nulling the static field
                    // concurrently cannot cause a null dereference between the check and the
                    // calls.
                    OverwolfMainLoop mainLoop = _overwolfMainLoop;
                    if (str != "" && mainLoop != null)
                    {
                        // Keywords are found by case-insensitive substring search in the order
                        // written, and only the first matching branch runs. A message containing
                        // two keywords is handled by the earlier branch, and text with no known
                        // keyword is dropped.
                        if (str.IndexOf("HOTKEYS_REPLAY_CAPTURE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);
                        }
                        else if (str.IndexOf("VIDEO_SETTING_ENABLE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);

                            // Besides forwarding, the same text is parsed off the handler thread,
                            // passed as the task state. The per-game capture flag is updated only
                            // for game ids already present in gameCaptureEnable; unknown ids are
                            // ignored, and parse errors are logged together with the raw text.
                            Task.Factory.StartNew((args) =>
                            {
                                //exception handle
                                try
                                {
                                    TransferData transferData = OverwolfMainLoop.JavaScriptDeserialize<TransferData>((string)args);
                                    if (OverwolfDefine.gameCaptureEnable.ContainsKey(transferData.video_capture_game_id))
                                    {
                                        OverwolfDefine.gameCaptureEnable[transferData.video_capture_game_id] = transferData.video_capture_game_enable;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"VIDEO_SETTING_ENABLE\" ({0}) [{1}]", ex.Message, (string)args), true);
                                }
                            }, str);
                        }
                        //Show Setting Handle
                        else if (str.IndexOf("HOTKEYS_REPLAYHUD_HIDDEN", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);
                        }
                        else if (str.IndexOf("VIDEO_REPLAY_HUD_ENABLE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);
                        }
                        else if (str.IndexOf("VIDEO_SETTING_MAXSIZE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);
                        }
                        else if (str.IndexOf("VIDEO_GETTING_CURRENT_FOLDER_SIZE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);
                        }
                        else if (str.IndexOf("DIR_VIDEO", StringComparison.InvariantCultureIgnoreCase) >= 0 || str.IndexOf("SHARE_VIDEO_YOUTUBE", StringComparison.InvariantCultureIgnoreCase) >= 0 || str.IndexOf("SHARE_VIDEO_TWITTER", StringComparison.InvariantCultureIgnoreCase) >= 0 || str.IndexOf("SHARE_VIDE_GFYCAT", StringComparison.InvariantCultureIgnoreCase) >= 0 || str.IndexOf("SHARE_VIDEO_DISCORD", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.SendToClient(str);
                        }
                        //Client Data Delete
                        else if (str.IndexOf("DELETE_GAME_MATCH_INFO", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            // Delete requests go to dedicated main-loop methods rather than
                            // SendToClient, each receiving the full message text.
                            mainLoop.deleteGameAllMatchInfo(str);
                        }
                        else if (str.IndexOf("DELETE_MATCH_INFO", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.deleteMatchInfo(str);
                        }
                        else if (str.IndexOf("DELETE_VIDEO", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            mainLoop.deleteVideo(str);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The main loop and watchers are set up only when the IsRunning value can be read. If the
        /// key or value is missing, the service starts but stays idle with no watchers. The loop is
        /// created before the watchers start, so the first IsRunning event finds it and does not
        /// create a second one.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            object obj = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "IsRunning", Microsoft.Win32.RegistryView.Registry32);
            if (obj != null)
            {
                IsRunning = Convert.ToInt32(obj) > 0 ? true : false;

                if (IsRunning)
                {
                    // No null check is needed here because OnStop and OnShutdown clear the static
                    // field.
                    _overwolfMainLoop = new OverwolfMainLoop();
                }

                //clear input buffer
                RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "Input", "", RegistryValueKind.String);

                //watcher start
                try
                {
                    #region  IsRunning
                    // WQL string literals need every backslash doubled, hence the escaped KeyPath.
                    // The path names WOW6432Node because the reads use the 32-bit registry view,
                    // which 64-bit Windows stores under that node.
                    WqlEventQuery query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\" + Program.CenterType + @"\\Component\\" + Program.ComponentName + @"\\Service' AND ValueName='IsRunning'");

                    ServiceIsRunningWatcher = new ManagementEventWatcher(query);
                    ServiceIsRunningWatcher.EventArrived += new EventArrivedEventHandler(ServiceIsRunningWatcher_EventArrived);
                    // An exception while creating any watcher jumps to the catch below. Watchers
                    // not yet created stay unstarted, while those already started keep running.
                    ServiceIsRunningWatcher.Start();
                    #endregion

                    #region IsMSIAPServiceInstalled
                    WqlEventQuery queryInst = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\" + Program.CenterType + @"\\Component\\" + Program.ComponentName + @"\\Service' AND ValueName='IsMSIAPServiceInstalled'");

                    ServiceIsMSIAPServiceInstalledWatcher = new ManagementEventWatcher(queryInst);
                    ServiceIsMSIAPServiceInstalledWatcher.EventArrived += new EventArrivedEventHandler(ServiceIsMSIAPServiceInstalledWatcher_EventArrived);
                    ServiceIsMSIAPServiceInstalledWatcher.Start();
                    #endregion

                    #region Input
                    WqlEventQuery queryData = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\" + Program.CenterType + @"\\Component\\" + Program.ComponentName + @"\\Service' AND ValueName='Input'");

                    ServiceDataWatcher = new ManagementEventWatcher(queryData);
                    ServiceDataWatcher.EventArrived += new EventArrivedEventHandler(ServiceDataWatcher_EventArrived);
                    ServiceDataWatcher.Start();
                    #endregion
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(string.Format("Registry Watcher Create Failed! {0}", ex.Message), true);
                }
            }
        }

        /// <summary>
        /// Raises the flag first so that events racing with teardown are ignored. All three
        /// watchers are unsubscribed and disposed inside one try, so an exception on one leaves the
        /// later ones undisposed. The main loop is closed afterwards in every case.
        /// </summary>
        protected override void OnStop()
        {
            Log.LibLogWriter(string.Format("OnStop"));

            this.IsOnStopShutDown = true;

            try
            {
                if (ServiceIsRunningWatcher != null)
                {
                    ServiceIsRunningWatcher.EventArrived -= new EventArrivedEventHandler(ServiceIsRunningWatcher_EventArrived);
                    ServiceIsRunningWatcher.Dispose();
                    ServiceIsRunningWatcher = null;
                }
                if (ServiceIsMSIAPServiceInstalledWatcher != null)
                {
                    ServiceIsMSIAPServiceInstalledWatcher.EventArrived -= new EventArrivedEventHandler(ServiceIsMSIAPServiceInstalledWatcher_EventArrived);
                    ServiceIsMSIAPServiceInstalledWatcher.Dispose();
                    ServiceIsMSIAPServiceInstalledWatcher = null;
                }
                if (ServiceDataWatcher != null)
                {
                    ServiceDataWatcher.EventArrived -= new EventArrivedEventHandler(ServiceDataWatcher_EventArrived);
                    ServiceDataWatcher.Dispose();
                    ServiceDataWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("Watcher stop failed! {0}",ex.Message), true);
            }

            if (_overwolfMainLoop != null)
            {
                _overwolfMainLoop.IsClose = true;
                _overwolfMainLoop = null;
            }
        }

        /// <summary>
        /// Same teardown as OnStop, but each watcher and the main-loop release has its own try, so
        /// one failure does not block the rest.
        /// </summary>
        protected override void OnShutdown()
        {
            Log.LibLogWriter(string.Format("OnShutdown"));

            this.IsOnStopShutDown = true;

            try
            {
                if (ServiceIsRunningWatcher != null)
                {
                    ServiceIsRunningWatcher.EventArrived -= new EventArrivedEventHandler(ServiceIsRunningWatcher_EventArrived);
                    ServiceIsRunningWatcher.Dispose();
                    ServiceIsRunningWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("(OnShutdown  ServiceIsRunningWatcher)Watcher stop failed! {0}", ex.StackTrace), true);
            }

            try
            {
                if (ServiceIsMSIAPServiceInstalledWatcher != null)
                {
                    ServiceIsMSIAPServiceInstalledWatcher.EventArrived -= new EventArrivedEventHandler(ServiceIsMSIAPServiceInstalledWatcher_EventArrived);
                    ServiceIsMSIAPServiceInstalledWatcher.Dispose();
                    ServiceIsMSIAPServiceInstalledWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("(OnShutdown ServiceIsMSIAPServiceInstalledWatcher)Watcher stop failed! {0}", ex.Message), true);
            }

            try
            {
                if (ServiceDataWatcher != null)
                {
                    ServiceDataWatcher.EventArrived -= new EventArrivedEventHandler(ServiceDataWatcher_EventArrived);
                    ServiceDataWatcher.Dispose();
                    ServiceDataWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("(OnShutdown ServiceDataWatcher)Watcher stop failed! {0}", ex.Message), true);
            }

            try
            {
                if (_overwolfMainLoop != null)
                {
                    _overwolfMainLoop.IsClose = true;
                    _overwolfMainLoop = null;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("overwolfMainLoop release failed! {0}", ex.Message), true);
            }

            // Lets ServiceBase finish its own shutdown handling after the local cleanup.
            base.OnShutdown();
        }

        /// <summary>
        /// Opens the hive in the requested view (32-bit by default), opens the subkey read-only and
        /// returns the raw value. It returns null when the subkey or value is missing or any
        /// exception is thrown, and callers treat null as "leave state unchanged".
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey registryKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // The using wraps the following if statement, so the subkey is disposed right
                // after GetValue returns.
                using (registryKey = registryKey.OpenSubKey(sRegPath, false))

                if (registryKey != null)
                {
                    return registryKey.GetValue(sValueName, null);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// CreateSubKey opens the key writable, creating it and any missing parent keys, then
        /// stores the value with the given kind. Every exception, for example access denied, is
        /// swallowed, so callers cannot tell that a write failed.
        /// </summary>
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object sResult, RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey registryKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                using (registryKey = registryKey.CreateSubKey(sRegPath))
                if (registryKey != null)
                {
                    registryKey.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases designer components when disposing, then lets ServiceBase release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// ServiceName must match the name under which the service is installed for the control
        /// manager to dispatch to it, and CanShutdown enables OnShutdown.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanShutdown = true;
            this.ServiceName = "BrideTia";
        }

        #endregion // Component Designer generated code...
    }
}
