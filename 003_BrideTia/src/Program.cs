/*
 * Runs as the BrideTia Windows service, or installs or removes it when the installer starts it
 * interactively with -msiinstall or -msiuninstall. Main first sets CenterType and ComponentName
 * from whichever center's registry key exists, and every registry path after that is built from
 * those two fields. On uninstall, SettingsDataSave and SaveDataToTempPath copy registry settings
 * and media data out to files before the service is removed. On install, SettingsDataRestore and
 * RestoreDataFromTempPath write them back. All registry access goes through RegistryReadValue and
 * RegistryWriteValue, which swallow errors, so a missing or unreadable value reads as null and a
 * failed write passes silently.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

using System.Management; // To use windows management instrumantation

using Microsoft.Win32;

namespace BrideTia
{
    /// <summary>
    /// Static holder for the entry point, the JSON shapes of the saved settings and the registry
    /// helpers that all the other methods share.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Shared state: it is the center folder in every
        /// SOFTWARE\PELRAVEL\{CenterType}\Component\{ComponentName} path, so it must be set before
        /// any settings or media method runs.
        /// </summary>
        public static string CenterType = "One Dragon Center";
        /// <summary>
        /// Component subkey paired with CenterType; the two are only changed together, so a path
        /// never mixes one center with the other's component name.
        /// </summary>
        public static string ComponentName = "Game_Summary";

        /// <summary>
        /// Any exception that escapes, including one thrown by the service host, is caught by the
        /// empty catch at the end and the process exits without logging it.
        /// </summary>
        static void Main(string[] args)
        {
            // Main picks the registry root before anything else runs: every later path is built
            // from CenterType and ComponentName. The PELRAVEL Center key wins when both exist; when
            // neither has AppVersion, the One Dragon Center defaults from the field initializers
            // stay in force.
            try
            {
                // Only the existence of AppVersion matters here; its value is never used, and a
                // null result also covers a key that could not be opened.
                object strData = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\Game Highlights", "AppVersion");
                if (strData != null)
                {
                    CenterType = "PELRAVEL Center";
                    ComponentName = "Game Highlights";
                }
                else
                {
                    strData = RegistryReadValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\One Dragon Center\\Component\\Game_Summary", "AppVersion");
                    if (strData != null)
                    {
                        CenterType = "One Dragon Center";
                        ComponentName = "Game_Summary";
                    }
                }

                // Interactive runs come from the installer with a switch and always return here;
                // only a non-interactive start reaches ServiceBase.Run. Arguments are
                // concatenated, so "-pelravel" "install" also matches "-msiinstall", and any other
                // text does nothing.
                if (Environment.UserInteractive)
                {
                    // With no arguments the concatenation is empty, matches no case, and the
                    // interactive run just returns.
                    string parameter = string.Concat(args);
                    switch (parameter)
                    {
                        // Settings are restored before media data, and both run before the service
                        // is installed, so the registry values exist by the time the service first
                        // starts.
                        case "-msiinstall":
                            SettingsDataRestore();
                            RestoreDataFromTempPath();

                            // The assembly path is wrapped in quotes so that a path containing
                            // spaces is passed to the service manager as one executable path.
                            ServiceInstaller.InstallAndStart("BrideTia", "BrideTia", "\"" + System.Reflection.Assembly.GetExecutingAssembly().Location + "\"");
                            break;
                        // Saving runs first, while the registry values are still in place, so the
                        // files written here hold the current settings for a later -msiinstall to
                        // read back.
                        case "-msiuninstall":
                            SettingsDataSave();
                            SaveDataToTempPath();

                            ServiceInstaller.Uninstall("BrideTia");
                            
                            // Resets IsRunning to 0 for the uninstalled service;
                            // RegistryWriteValue creates the Service key if it is missing.
                            RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsRunning", 0, RegistryValueKind.DWord);

                            // The registry returns a DWord as an int, so Convert.ToInt32 accepts
                            // it; any value above 0 counts as installed, and a missing value skips
                            // the whole teardown.
                            strData = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsMSIAPServiceInstalled");
                            if ((strData != null) && (Convert.ToInt32(strData) > 0))
                            {
                                // The presence of ServiceInstall.exe decides whether teardown
                                // runs, while the programs actually launched are MSIAPService.exe
                                // and sc; if the file is absent, only a log line is written and
                                // the flag stays set.
                                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\FoundationService\ServiceInstall.exe"))
                                {
                                    // Set by the background task once all three steps have run and
                                    // polled by this thread below; it is the only link between the
                                    // two.
                                    Boolean IsFinish = false;
                                    // Three steps run in order: stop through MSIAPService.exe,
                                    // then sc stop, then sc delete. Each has its own try, so a
                                    // failure in one still lets the later steps run.
                                    Task.Factory.StartNew(() => 
                                    {
                                        try
                                        {
                                            Log.LibLogWriter("MSIAPService stop.", false);
                                            Process processMSIAPService = Process.Start(new ProcessStartInfo(
                                            AppDomain.CurrentDomain.BaseDirectory + @"\FoundationService\MSIAPService.exe",
                                            "stop"
                                            )
                                            {
                                                WindowStyle = ProcessWindowStyle.Hidden,
                                            });
                                            // Each step waits for its process to exit before the
                                            // next starts, so the service is asked to stop before
                                            // sc tries to delete it.
                                            processMSIAPService.WaitForExit();
                                            processMSIAPService.Close();
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.LibLogWriter(string.Format("MSIAPService stop failed. {0}", ex.Message), true);
                                        }

                                        try
                                        {
                                            Log.LibLogWriter("MSIAPService sc stop.", false);
                                            // sc is found through the PATH and is given the
                                            // service name in quotes, because the name contains
                                            // spaces.
                                            Process process = Process.Start(new ProcessStartInfo(
                                            "sc",
                                            " stop \"PELRAVEL Foundation Service\""
                                            )
                                            {
                                                WindowStyle = ProcessWindowStyle.Hidden,
                                            });
                                            process.WaitForExit();
                                            process.Close();
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.LibLogWriter(string.Format("MSIAPService sc stop failed. {0}", ex.Message), true);
                                        }

                                        try
                                        {
                                            Log.LibLogWriter("MSIAPService sc delete.", false);
                                            // Deletes the service registration once the stop steps
                                            // have finished, whether or not they succeeded.
                                            Process process = Process.Start(new ProcessStartInfo(
                                            "sc",
                                            " delete \"PELRAVEL Foundation Service\""
                                            )
                                            {
                                                WindowStyle = ProcessWindowStyle.Hidden,
                                            });
                                            process.WaitForExit();
                                            process.Close();
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.LibLogWriter(string.Format("MSIAPService sc delete failed. {0}", ex.Message), true);
                                        }

                                        IsFinish = true;
                                        Log.LibLogWriter("MSIAPService uninstal finish.", false);
                                    });

                                    // Waits at most 300 × 10 ms, about 3 seconds. If the task is
                                    // still running by then, uninstall goes on without it and the
                                    // task continues in the background.
                                    for (int i = 0; i < 300; i++)
                                    {
                                        if (IsFinish)
                                        {
                                            break;
                                        }
                                        Thread.Sleep(10);
                                    }

                                    // A timeout is only logged and does not stop the folder
                                    // removal or the flag reset below.
                                    if (!IsFinish)
                                    {
                                        Log.LibLogWriter("MSIAPService uninstal timeout.", false);
                                    }

                                    try
                                    {
                                        // Removes the FoundationService folder and everything in
                                        // it, even if the stop and delete steps are still running;
                                        // a failure, such as a file still in use, is logged.
                                        Directory.Delete(string.Format("{0}\\FoundationService\\", AppDomain.CurrentDomain.BaseDirectory), true);
                                        Log.LibLogWriter("FoundationService setup file clear finish!", false);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.LibLogWriter("Delete FoundationService setup failed! " + ex.Message, true);
                                    }

                                    // The flag is cleared whether or not the folder was deleted,
                                    // so a later uninstall will not try the teardown again.
                                    RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsMSIAPServiceInstalled", 0, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    Log.LibLogWriter("MSIAPService file not found.", false);
                                }
                            }

                            break;
                    }

                    // Interactive runs never reach ServiceBase.Run, whichever switch was given.
                    return;
                }

                // Non-interactive start: hands control to the service host, which runs the
                // BrideTia service until it is stopped.
                ServiceBase[] servicesToRun = new ServiceBase[]{ new BrideTia() };
                ServiceBase.Run(servicesToRun);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// JSON shape written by SettingsDataSave and read by SettingsDataRestore through the
        /// JavaScript serializer; the property names are the JSON keys, so renaming one breaks
        /// files that were already saved.
        /// </summary>
        public class settingsData
        {
            /// <summary>
            /// Keyed by the game's registry subkey name, taken from the Values of
            /// OverwolfDefine.gameDisplayName.
            /// </summary>
            public Dictionary<String, GameInfo> games { get; set; }
            public string manual_capture { get; set; }
            public string show_hide_hud_window { get; set; }
            public Boolean is_enable_hud_window { get; set; }
            public string current_folder_size { get; set; }
            public int folder_size { get; set; }
            public string manage_mode { get; set; }
        }

        /// <summary>
        /// Per-game entry; guid repeats the dictionary key, and game_id holds the GameID registry
        /// value.
        /// </summary>
        public class GameInfo
        {
            public string guid { get; set; }
            public string game_id { get; set; }
            public Boolean is_enable { get; set; }
        }

        /// <summary>
        /// Save configuration data.
        /// </summary>
        public static void SettingsDataSave()
        {
            // games starts as an empty dictionary rather than null, so the saved JSON always has a
            // games object even when the loop below throws early.
            settingsData settings = new settingsData();
            settings.games = new Dictionary<string, GameInfo>();

            try
            {
                object objResult = null;
                // Walks OverwolfDefine.gameDisplayName by index; each Value is the Games subkey
                // name and the dictionary key, and each Key is the fallback GameID.
                for (int i = 0; i < OverwolfDefine.gameDisplayName.Count; i++)
                {
                    GameInfo obj = new GameInfo();
                    obj.guid = OverwolfDefine.gameDisplayName.ElementAt(i).Value;

                    // IsEnable becomes true only for a value above 0; a missing key or value gives
                    // false.
                    objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Games\\{2}", CenterType, ComponentName, OverwolfDefine.gameDisplayName.ElementAt(i).Value), "IsEnable");
                    if(objResult != null)
                    {
                        obj.is_enable = (Convert.ToInt32(objResult) > 0);
                    }
                    else
                    {
                        obj.is_enable = false;
                    }

                    // When no GameID is stored, the map's Key is used, the same default that
                    // SettingsDataRestore writes for a game it has no entry for.
                    objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Games\\{2}", CenterType, ComponentName, OverwolfDefine.gameDisplayName.ElementAt(i).Value), "GameID");
                    if (objResult != null)
                    {
                        obj.game_id = Convert.ToString(objResult);
                    }
                    else
                    {
                        obj.game_id = OverwolfDefine.gameDisplayName.ElementAt(i).Key;
                    }

                    // Add throws on a repeated Value; the catch below then logs it, and the games
                    // after that point and the Capture and Storage values keep their defaults.
                    settings.games.Add(OverwolfDefine.gameDisplayName.ElementAt(i).Value, obj);
                }

                // HUD, folder size and manage mode fall back to false, "0", 2 and "Auto", the same
                // defaults SettingsDataRestore writes when the JSON lacks them.
                objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Capture", CenterType, ComponentName), "IsEnableHUDwindow");
                if (objResult != null)
                {
                    settings.is_enable_hud_window = (Convert.ToInt32(objResult) > 0);
                }
                else
                {
                    settings.is_enable_hud_window = false;
                }

                objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Storage", CenterType, ComponentName), "CurrentFolderSize");
                if (objResult != null)
                {
                    settings.current_folder_size = Convert.ToString(objResult);
                }
                else
                {
                    settings.current_folder_size = "0";
                }

                objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Storage", CenterType, ComponentName), "FolderSize");
                if (objResult != null)
                {
                    settings.folder_size = Convert.ToInt32(objResult);
                }
                else
                {
                    settings.folder_size = 2;
                }

                objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Storage", CenterType, ComponentName), "ManageMode");
                if (objResult != null)
                {
                    settings.manage_mode = Convert.ToString(objResult);
                }
                else
                {
                    settings.manage_mode = "Auto";
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and the second try still writes whatever part of
                // settings was filled in.
                Log.LibLogWriter(string.Format("OverwolfSettings restore failed! {0}", ex.Message), true);
            }

            try
            {
                // Serialized with the same JavaScript serializer that SettingsDataRestore uses to
                // read the file back.
                string sResult = OverwolfMainLoop.JavaScriptSerialize<settingsData>(settings);
                Log.DataWriter(Log.sOverwolfSettingsPath, sResult);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("OverwolfSettings restore failed! {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// Initialization configuration data.
        /// </summary>
        public static void SettingsDataRestore()
        {
            // is running init
            if(RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsRunning") == null)
            {
                // Each of these five Service values is created only when missing, so an existing
                // value from an earlier install is kept; numbers start at 0 and strings start
                // empty.
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsRunning", 0, RegistryValueKind.DWord);
            }

            // is MSIAPService installed init
            if (RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsMSIAPServiceInstalled") == null)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "IsMSIAPServiceInstalled", 0, RegistryValueKind.DWord);
            }

            // input init
            if (RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "Input") == null)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "Input", "", RegistryValueKind.String);
            }

            // output init
            if (RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "Output") == null)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "Output", "", RegistryValueKind.String);
            }

            // output collection update
            if (RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "OutputCollectionUpdate") == null)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Service", CenterType, ComponentName), "OutputCollectionUpdate", "", RegistryValueKind.String);
            }

            // data init
            try
            {
                // Creates an empty StorageData value only if none exists, so media data already in
                // the registry stays in place for RestoreDataFromTempPath.
                if (RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\MediaData", CenterType, ComponentName), "StorageData") == null)
                {
                    RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\MediaData", CenterType, ComponentName), "StorageData", "", RegistryValueKind.String);
                }
            }
            catch { }

            // If the file is missing or fails to parse, this object stays with null and zero
            // fields, and the steps below write the defaults: every game disabled, HUD off, "0", 2
            // and "Auto".
            settingsData settings = new settingsData();
            if (File.Exists(Log.sOverwolfSettingsPath))
            {
                try
                {
                    // The whole file is read at once; invalid JSON is logged and the default
                    // object above stays in use.
                    settings = OverwolfMainLoop.JavaScriptDeserialize<settingsData>(File.ReadAllText(Log.sOverwolfSettingsPath));
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(string.Format("OverwolfSettings restore failed! {0}", ex.Message), true);
                }
            }

            try
            {
                for (int i = 0; i < OverwolfDefine.gameDisplayName.Count; i++)
                {
                    // A games entry is used only when its key matches a current map Value; entries
                    // for games no longer in the map are ignored.
                    if (settings.games != null)
                    {
                        if (settings.games.ContainsKey(OverwolfDefine.gameDisplayName.ElementAt(i).Value))
                        {
                            // Writes the saved enable flag as 1 or 0 and the saved game_id, then
                            // continue skips the default writes below.
                            RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Games\\{2}", CenterType, ComponentName, OverwolfDefine.gameDisplayName.ElementAt(i).Value), "IsEnable", (settings.games[OverwolfDefine.gameDisplayName.ElementAt(i).Value].is_enable == true ? 1 : 0), RegistryValueKind.DWord);
                            RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Games\\{2}", CenterType, ComponentName, OverwolfDefine.gameDisplayName.ElementAt(i).Value), "GameID", settings.games[OverwolfDefine.gameDisplayName.ElementAt(i).Value].game_id, RegistryValueKind.String);
                            continue;
                        }
                    }

                    // Default for a game with no saved entry: disabled, with the map's Key as its
                    // GameID.
                    RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Games\\{2}", CenterType, ComponentName, OverwolfDefine.gameDisplayName.ElementAt(i).Value), "IsEnable", 0, RegistryValueKind.DWord);
                    RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Games\\{2}", CenterType, ComponentName, OverwolfDefine.gameDisplayName.ElementAt(i).Value), "GameID", OverwolfDefine.gameDisplayName.ElementAt(i).Key, RegistryValueKind.String);
                }

                // Convert.ToInt32 turns the bool into 1 or 0 for the DWord.
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Capture", CenterType, ComponentName), "IsEnableHUDwindow", Convert.ToInt32(settings.is_enable_hud_window), RegistryValueKind.DWord);

                if ((settings.current_folder_size == null) || (settings.current_folder_size == ""))
                {
                    settings.current_folder_size = "0";
                }
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Storage", CenterType, ComponentName), "CurrentFolderSize", settings.current_folder_size, RegistryValueKind.String);

                // Only 1 to 99 is kept: a saved 50 stays 50, while 0 (missing in the JSON) or 150
                // becomes 2.
                if ((settings.folder_size <= 0) || (settings.folder_size >= 100))
                {
                    settings.folder_size = 2;
                }
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Storage", CenterType, ComponentName), "FolderSize", settings.folder_size, RegistryValueKind.DWord);

                // A null or empty mode falls back to "Auto", the same default SettingsDataSave
                // uses when the registry value is missing.
                if ((settings.manage_mode == null) || (settings.manage_mode == ""))
                {
                    settings.manage_mode = "Auto";
                }
                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\Settings\\Storage", CenterType, ComponentName), "ManageMode", settings.manage_mode, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("OverwolfSettings restore failed! {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// Copies media data to the file at Log.sOverwolfVideoInfosPath. The file at the
        /// ProgramData path is the preferred source; only when it is absent is the registry
        /// StorageData value used, and that value is then written to both files.
        /// </summary>
        public static void SaveDataToTempPath()
        {
            try
            {
                if (File.Exists(Log.sOverwolfVideoInfosProgramDataPath))
                {
                    // Takes out real line breaks (escaped ones stay) and escapes
                    // "/Date...)/" as "\/Date...)\/" so date values keep the escaped form the
                    // JavaScript serializer uses for dates.
                    string sMediaData = File.ReadAllText(Log.sOverwolfVideoInfosProgramDataPath).Trim().Replace("\r", "").Replace("\n", "").Replace("\"/Date", "\"\\/Date").Replace(")/\"", ")\\/\"");
                    Log.DataWriter(Log.sOverwolfVideoInfosPath, sMediaData);
                }
                else
                {
                    // The registry value is not stripped of line breaks; only the date escaping
                    // below is applied.
                    object objResult = RegistryReadValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\MediaData", CenterType, ComponentName), "StorageData");
                    if (objResult != null)
                    {
                        // The pattern needs a quote right before the slash, so "\"\/Date" that is
                        // already escaped does not match and is not escaped a second time.
                        string sMediaData = Convert.ToString(objResult).Replace("\"/Date", "\"\\/Date").Replace(")/\"", ")\\/\"");
                        Log.DataWriter(Log.sOverwolfVideoInfosPath, sMediaData);
                        Log.DataWriter(Log.sOverwolfVideoInfosProgramDataPath, sMediaData);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("OverwolfObj init failed! " + ex.Message, true);
            }
        }

        /// <summary>
        /// Rebuilds media data from files saved earlier. The file at Log.sOverwolfVideoInfosPath is
        /// tried first; if it is empty or has no closing brace, the system-path file is used
        /// instead, and that file is deleted once its content has been copied.
        /// </summary>
        public static void RestoreDataFromTempPath()
        {
            if (File.Exists(Log.sOverwolfVideoInfosPath))
            {
                try
                {
                    // Line breaks are removed before the check, so content made only of whitespace
                    // becomes empty and is rejected.
                    string sMediaData = File.ReadAllText(Log.sOverwolfVideoInfosPath).Trim().Replace("\r", "").Replace("\n", "");

                    // Content counts only if it is non-empty and has at least one '}'; this is the
                    // sole validity test, and the JSON is never parsed here.
                    if (sMediaData != "" && sMediaData != string.Empty && sMediaData.IndexOf("}") >= 0)
                    {
                        sMediaData = sMediaData.Replace("\"/Date", "\"\\/Date").Replace(")/\"", ")\\/\"");
                        try
                        {
                            // A failed registry write is only logged, and the ProgramData file is
                            // still written, so the two copies can differ.
                            RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\MediaData", CenterType, ComponentName), "StorageData", sMediaData, RegistryValueKind.String);
                        }
                        catch (Exception ex)
                        {
                            Log.LibLogWriter("OverwolfObj init registry write failed! " + ex.Message, true);
                        }
                        // In this branch the source file itself is left in place and is not
                        // deleted.
                        Log.DataWriter(Log.sOverwolfVideoInfosProgramDataPath, sMediaData);
                    }
                    else if (File.Exists(Log.sOverwolfVideoInfosSystemPath))
                    {
                        // Fallback when the first file exists but holds nothing usable; if this
                        // file also fails the check, nothing is written.
                        sMediaData = File.ReadAllText(Log.sOverwolfVideoInfosSystemPath).Trim().Replace("\r", "").Replace("\n", "");
                        if (sMediaData != "" && sMediaData != string.Empty && sMediaData.IndexOf("}") >= 0)
                        {
                            sMediaData = sMediaData.Replace("\"/Date", "\"\\/Date").Replace(")/\"", ")\\/\"");
                            try
                            {
                                RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\MediaData", CenterType, ComponentName), "StorageData", sMediaData, RegistryValueKind.String);
                            }
                            catch (Exception ex)
                            {
                                Log.LibLogWriter("OverwolfObj init registry write failed! " + ex.Message, true);
                            }
                            Log.DataWriter(Log.sOverwolfVideoInfosProgramDataPath, sMediaData);
                            Log.DataWriter(Log.sOverwolfVideoInfosPath, sMediaData);
                            // Deleted only after both file copies have been written; if either
                            // write throws, the outer catch logs it and the file is kept for a
                            // later attempt.
                            File.Delete(Log.sOverwolfVideoInfosSystemPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("OverwolfObj init failed! " + ex.Message, true);
                }
            }
            else if (File.Exists(Log.sOverwolfVideoInfosSystemPath))
            {
                try
                {
                    // Reached only when the first file does not exist at all; the same check,
                    // escaping, writes and delete apply as in the fallback above.
                    string sMediaData = File.ReadAllText(Log.sOverwolfVideoInfosSystemPath).Trim().Replace("\r", "").Replace("\n", "");

                    if (sMediaData != "" && sMediaData != string.Empty && sMediaData.IndexOf("}") >= 0)
                    {
                        sMediaData = sMediaData.Replace("\"/Date", "\"\\/Date").Replace(")/\"", ")\\/\"");
                        try
                        {
                            RegistryWriteValue(RegistryHive.LocalMachine, string.Format("SOFTWARE\\PELRAVEL\\{0}\\Component\\{1}\\MediaData", CenterType, ComponentName), "StorageData", sMediaData, RegistryValueKind.String);
                        }
                        catch (Exception ex)
                        {
                            Log.LibLogWriter("OverwolfObj init registry write failed! " + ex.Message, true);
                        }
                        Log.DataWriter(Log.sOverwolfVideoInfosProgramDataPath, sMediaData);
                        Log.DataWriter(Log.sOverwolfVideoInfosPath, sMediaData);
                        File.Delete(Log.sOverwolfVideoInfosSystemPath);
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("OverwolfObj init failed! " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Read data from register.
        /// </summary>
        /// <param name="hKey">The key to read.</param>
        /// <param name="sRegPath">The path of register.</param>
        /// <param name="sValueName">The name of value to read.</param>
        /// <param name="hKeyView">Select wow view.</param>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            // Null is returned for a missing key, a missing value or any exception such as access
            // denied, so callers cannot tell these cases apart and treat them all as absent.
            try
            {
                // The default Registry32 view means a 64-bit process reads the same 32-bit keys
                // that a 32-bit process would see.
                RegistryKey hKeyValue = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // The subkey is opened read-only and disposed by the using block; for a missing
                // subkey OpenSubKey returns null, and the method returns null.
                using (hKeyValue = hKeyValue.OpenSubKey(sRegPath, false))
                if (hKeyValue != null)
                {
                    return hKeyValue.GetValue(sValueName);
                }
                return null;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Write data from register.
        /// </summary>
        /// <param name="hKey">The key to write.</param>
        /// <param name="sRegPath">The path of register.</param>
        /// <param name="sValueName">The name of value to write.</param>
        /// <param name="hKeyView">Select wow view.</param>
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object sResult, RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
        {
            // Errors are swallowed, so a caller gets no sign that a write failed; a later read
            // just returns the old value or null.
            try
            {
                RegistryKey hKeyValue = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // CreateSubKey creates every missing key along the path and opens it writable, so
                // callers never need to create parent keys first.
                using (hKeyValue = hKeyValue.CreateSubKey(sRegPath))
                if (hKeyValue != null)
                {
                    // The value kind is given explicitly; an int passed with DWord is stored as a
                    // 32-bit number, and a string passed with String is stored as text.
                    hKeyValue.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch (Exception) { }
        }
    }
}
